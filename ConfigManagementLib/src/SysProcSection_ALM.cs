/*
 * Holds one alarm definition of nine values written as a single comma-separated line under the
 * "!ALM" name line. Parse reads the values in a fixed order and ToString writes them in the same
 * order, with strings passed through ConfigFormat.FormatQStr. The label and message are limited to
 * a length of 0 to 32. Four string fields accept only one listed value each, and the constructor,
 * Parse and the matching setters all apply these checks. The default constructor instead fills
 * every field through Clear with zeros and empty strings, without running the checks.
 */
namespace ConfigManagementLib
{
    using System;
    using ConfigManagementSPALib;
    using ConfigManagementCommonCSLib;
    using ConfigManagementValidateLib;

    public class SysProcSection_ALM : SysProcSectionBase
    {
        private Int32 equationID_;
        private String label_;
        /// <summary>
        /// Together with notifyScope_, notifyPriority_ and type_, this field accepts only one
        /// listed value ("A", "G", "S" and "Txt" respectively) when set through the constructor,
        /// Parse or its setter.
        /// </summary>
        private String alarmType_;
        private String notifyScope_;
        private String notifyPriority_;
        /// <summary>
        /// The three integer fields are stored without any range check anywhere in the class.
        /// </summary>
        private Int32 pagerProcNumber_;
        private String type_;
        private String message_;
        private Int32 equationNumber_;

        ///////////////////////////////////////////////////////////////////////////
        //
        // .ctor
        //
        public SysProcSection_ALM()
        {
            // Clear is sealed, so this always runs this class's version. The resulting empty
            // strings are outside the single-value sets, but no check runs on this path.
            Clear();
        }

        public SysProcSection_ALM(
            Int32 equationID,
            String label,
            String alarmType,
            String notifyScope,
            String notifyPriority,
            Int32 pagerProcNumber,
            String type,
            String message,
            Int32 equationNumber
        )
        {
            equationID_ = equationID;
            
            label_ = label;
            // Label length must fall in the range 0 to 32.
            ConfigManagementValidateLib.Validate.CheckRange<int>(label_.Length, 0, 32);

            alarmType_ = alarmType;
            // Each allowed-value array holds exactly one entry, so only that exact string passes.
            string[] alarmTypeVals = new string[] { "A" };
            ConfigManagementValidateLib.Validate.CheckRange<string>(alarmType_, alarmTypeVals);

            notifyScope_ = notifyScope;
            string[] notifyScopeVals = new string[] { "G" };
            ConfigManagementValidateLib.Validate.CheckRange<string>(notifyScope_, notifyScopeVals);

            notifyPriority_ = notifyPriority;
            string[] notifyPriorityVals = new string[] { "S" };
            ConfigManagementValidateLib.Validate.CheckRange<string>(notifyPriority_, notifyPriorityVals);

            // The pager number is stored unchecked.
            pagerProcNumber_ = pagerProcNumber;

            type_ = type;
            string[] typeVals = new string[] { "Txt" };
            ConfigManagementValidateLib.Validate.CheckRange<string>(type_, typeVals);

            message_ = message;
            ConfigManagementValidateLib.Validate.CheckRange<int>(message_.Length, 0, 32);

            equationNumber_ = equationNumber;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public override String SectionName
        {
            get
            {
                return ("!ALM");
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // internal methods
        //
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // Every value after the first is preceded by ParseComma, so the fields must appear in
            // exactly this order: equation ID, label, alarm type, scope, priority, pager number,
            // type, message, equation number.
            equationID_ = ParseInt(file, ref offset);

            ParseComma(file, ref offset);
            // 32 is passed to ParseQStr and the length is checked again below, so the same 0 to 32
            // limit applies on both sides of the read.
            label_ = ParseQStr(file, ref offset, 32);
            ConfigManagementValidateLib.Validate.CheckRange<int>(label_.Length, 0, 32);

            ParseComma(file, ref offset);
            // These single-value strings are read without a length argument and then checked
            // against their one allowed entry.
            alarmType_ = ParseQStr(file, ref offset);
            string[] alarmTypeVals = new string[] { "A" };
            ConfigManagementValidateLib.Validate.CheckRange<string>(alarmType_, alarmTypeVals);

            ParseComma(file, ref offset);
            notifyScope_ = ParseQStr(file, ref offset);
            string[] notifyScopeVals = new string[] { "G" };
            ConfigManagementValidateLib.Validate.CheckRange<string>(notifyScope_, notifyScopeVals);

            ParseComma(file, ref offset);
            notifyPriority_ = ParseQStr(file, ref offset);
            string[] notifyPriorityVals = new string[] { "S" };
            ConfigManagementValidateLib.Validate.CheckRange<string>(notifyPriority_, notifyPriorityVals);

            ParseComma(file, ref offset);
            pagerProcNumber_ = ParseInt(file, ref offset);

            ParseComma(file, ref offset);
            type_ = ParseQStr(file, ref offset);
            string[] typeVals = new string[] { "Txt" };
            ConfigManagementValidateLib.Validate.CheckRange<string>(type_, typeVals);

            ParseComma(file, ref offset);
            // The message takes the same 32 argument and length check as the label.
            message_ = ParseQStr(file, ref offset, 32);
            ConfigManagementValidateLib.Validate.CheckRange<int>(message_.Length, 0, 32);

            ParseComma(file, ref offset);
            // The equation number ends the line; the closing ParseNL consumes its newline.
            equationNumber_ = ParseInt(file, ref offset);
            ParseNL(file, ref offset);
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // public methods
        //
        public override SysProcSectionBase Clone()
        {
            // Fields are copied directly onto a default instance instead of calling the
            // nine-argument constructor. This way the copy is made without re-running that
            // constructor's checks, which the empty values from Clear would not meet.
            SysProcSection_ALM copy = new SysProcSection_ALM();
            copy.equationID_ = equationID_;
            copy.label_ = label_;
            copy.alarmType_ = alarmType_;
            copy.notifyScope_ = notifyScope_;
            copy.notifyPriority_ = notifyPriority_;
            copy.pagerProcNumber_ = pagerProcNumber_;
            copy.type_ = type_;
            copy.message_ = message_;
            copy.equationNumber_ = equationNumber_;
            return copy;
        }

        public sealed override void Clear()
        {
            // Integers reset to 0 and strings to "", so ToString on a cleared section still has
            // non-null strings to format.
            equationID_ = 0;
            label_ = "";
            alarmType_ = "";
            notifyScope_ = "";
            notifyPriority_ = "";
            pagerProcNumber_ = 0;
            type_ = "";
            message_ = "";
            equationNumber_ = 0;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public int EquationID
        {
            get
            {
                return (equationID_);
            }
            set
            {
                if (value != equationID_)
                {
                    equationID_ = value;
                    IsModified = true;
                }
            }
        }

        public String Label
        {
            get
            {
                return (label_);
            }
            set
            {
                // The length check runs before the comparison, so even an unchanged label is
                // validated.
                ConfigManagementValidateLib.Validate.CheckRange<int>(value.Length, 0, 32);
                if (value != label_)
                {
                    label_ = value;
                    IsModified = true;
                }
            }
        }

        public String AlarmType
        {
            get
            {
                return (alarmType_);
            }
            set
            {
                // The allowed set is rebuilt on each assignment; only "A" passes.
                string[] alarmTypeVals = new string[] { "A" };
                ConfigManagementValidateLib.Validate.CheckRange<string>(value, alarmTypeVals);
                if (value != alarmType_)
                {
                    alarmType_ = value;
                    IsModified = true;
                }
            }
        }

        public String NotifyScope
        {
            get
            {
                return (notifyScope_);
            }
            set
            {
                string[] notifyScopeVals = new string[] { "G" };
                ConfigManagementValidateLib.Validate.CheckRange<string>(value, notifyScopeVals);
                if (value != notifyScope_)
                {
                    notifyScope_ = value;
                    IsModified = true;
                }
            }
        }

        public String NotifyPriority
        {
            get
            {
                return (notifyPriority_);
            }
            set
            {
                string[] notifyPriorityVals = new string[] { "S" };
                ConfigManagementValidateLib.Validate.CheckRange<string>(value, notifyPriorityVals);
                if (value != notifyPriority_)
                {
                    notifyPriority_ = value;
                    IsModified = true;
                }
            }
        }

        public int PagerProcNumber
        {
            get
            {
                return (pagerProcNumber_);
            }
            set
            {
                // As with the other setters, IsModified is raised only when the value differs from
                // the stored one.
                if (value != pagerProcNumber_)
                {
                    pagerProcNumber_ = value;
                    IsModified = true;
                }
            }
        }

        public String Type
        {
            get
            {
                return (type_);
            }
            set
            {
                string[] typeVals = new string[] { "Txt" };
                ConfigManagementValidateLib.Validate.CheckRange<string>(value, typeVals);
                if (value != type_)
                {
                    type_ = value;
                    IsModified = true;
                }
            }
        }

        public String Message
        {
            get
            {
                return (message_);
            }
            set
            {
                // Same 0 to 32 length rule as the label.
                ConfigManagementValidateLib.Validate.CheckRange<int>(value.Length, 0, 32);
                if (value != message_)
                {
                    message_ = value;
                    IsModified = true;
                }
            }
        }

        public int EquationNumber
        {
            get
            {
                return (equationNumber_);
            }
            set
            {
                if (value != equationNumber_)
                {
                    equationNumber_ = value;
                    IsModified = true;
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // overrides
        //
        public override string ToString()
        {
            // The output order matches Parse exactly: the name line, then nine comma-separated
            // values ending in "\n". Strings go through FormatQStr, and the three integers are
            // written with ToString.
            String retString = SectionName + "\n";
            retString += equationID_.ToString() + ",";
            retString += ConfigFormat.FormatQStr(label_) + ",";
            retString += ConfigFormat.FormatQStr(alarmType_) + ",";
            retString += ConfigFormat.FormatQStr(notifyScope_) + ",";
            retString += ConfigFormat.FormatQStr(notifyPriority_) + ",";
            retString += pagerProcNumber_.ToString() + ",";
            retString += ConfigFormat.FormatQStr(type_) + ",";
            retString += ConfigFormat.FormatQStr(message_) + ",";
            retString += equationNumber_.ToString() + "\n";

            return (retString);
        }

        public static bool operator ==(SysProcSection_ALM a, SysProcSection_ALM b)
        {
            // ReferenceEquals is required because using == null here would call this operator
            // recursively.
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;

            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            // All nine fields must match; the && chain stops at the first mismatch.
            bool retVal = (a.equationID_ == b.equationID_);
            retVal = retVal && (a.label_ == b.label_);
            retVal = retVal && (a.alarmType_ == b.alarmType_);
            retVal = retVal && (a.notifyScope_ == b.notifyScope_);
            retVal = retVal && (a.notifyPriority_ == b.notifyPriority_);
            retVal = retVal && (a.pagerProcNumber_ == b.pagerProcNumber_);
            retVal = retVal && (a.type_ == b.type_);
            retVal = retVal && (a.message_ == b.message_);
            retVal = retVal && (a.equationNumber_ == b.equationNumber_);

            return (retVal);
        }

        public static bool operator !=(SysProcSection_ALM a, SysProcSection_ALM b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Non-ALM objects and null are rejected before the cast.
            if (!(obj is SysProcSection_ALM))
                return false;

            return (this == (SysProcSection_ALM)obj);
        }

        public override int GetHashCode()
        {
            // XORs the hashes of the same nine fields == compares, so equal alarms hash alike.
            return (equationID_.GetHashCode() ^ label_.GetHashCode() ^ alarmType_.GetHashCode() ^ notifyScope_.GetHashCode() ^ notifyPriority_.GetHashCode() ^ pagerProcNumber_.GetHashCode() ^ type_.GetHashCode() ^ message_.GetHashCode() ^ equationNumber_.GetHashCode());
        }

    }

}
