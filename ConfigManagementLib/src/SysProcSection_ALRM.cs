/*
 * Shared base for alarm-style sections whose section name is supplied by the derived class through
 * a constructor argument. Each section is three lines: the name, then trigger address, trigger ID
 * and notify ID separated by commas, then a quoted alarm message. The notify ID must lie in the
 * range 1 to 4 and the message length in the range 0 to 32. These checks run in the full
 * constructor, after Parse and in the NotifyID and AlarmMsg setters. Equality and hashing use the
 * four data fields but not the name.
 */
namespace ConfigManagementLib
{
    using System;
    using System.Xml.Serialization;
    using ConfigManagementSPALib;
    using ConfigManagementCommonCSLib;
    using ConfigManagementValidateLib;

    public abstract class SysProcSection_ALRM : SysProcSectionBase
    {
        /// <summary>
        /// Set only by the constructors, and not part of == or GetHashCode.
        /// </summary>
        private String sectionName_;

        protected SysProcAddress triggerQualifier_;
        protected Int32 trigID_;
        protected Int32 notifyID_;
        protected String alarmMsg_;

        public SysProcSection_ALRM(String sectionName)
        {
            sectionName_ = sectionName;
            // The name is stored before Clear, which is sealed so this class's version runs and
            // leaves the name untouched.
            Clear();
        }

        public SysProcSection_ALRM(
            String sectionName,
            SysProcAddress triggerQualifier,
            Int32 trigID,
            Int32 notifyID,
            String alarmMsg
        )
        {
            sectionName_ = sectionName;
            triggerQualifier_ = triggerQualifier;
            trigID_ = trigID;
            notifyID_ = notifyID;
            alarmMsg_ = alarmMsg;
            // The full constructor clears the base class's modified flag through its field
            // directly.
            isModified_ = false;
            ConfigManagementValidateLib.Validate.CheckRange<int>(alarmMsg_.Length, 0, 32);
            ConfigManagementValidateLib.Validate.CheckRange<int>(notifyID_, 1, 4);
        }

        public override String SectionName
        {
            get
            {
                return (sectionName_);
            }
        }

        /// <summary>
        /// Values are read first and validated only after the whole section has been consumed, so
        /// offset is already past the section when a check runs.
        /// </summary>
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            triggerQualifier_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);
            trigID_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            notifyID_ = ParseInt(file, ref offset);
            ParseNL(file, ref offset);
            // The message sits on its own line after the numeric line.
            alarmMsg_ = ParseQStr(file, ref offset);
            ParseNL(file, ref offset);
            ConfigManagementValidateLib.Validate.CheckRange<int>(notifyID_, 1, 4);
            ConfigManagementValidateLib.Validate.CheckRange<int>(alarmMsg_.Length, 0, 32);
        }

        public sealed override void Clear()
        {
            triggerQualifier_ = new SysProcAddress();
            trigID_ = 0;
            // The default notify ID is 1, the lowest value the 1 to 4 check accepts; 0 would fall
            // outside it.
            notifyID_ = 1;
            alarmMsg_ = "";
            isModified_ = false;
        }

        public SysProcAddress TriggerQualifier
        {
            get
            {
                return (triggerQualifier_);
            }
            set
            {
                // Replacing the address marks the section modified only when != reports a
                // difference.
                if (value != triggerQualifier_)
                {
                    triggerQualifier_ = value;
                    IsModified = true;
                }
            }
        }

        public Int32 TrigID
        {
            get
            {
                return (trigID_);
            }
            set
            {
                if (value != trigID_)
                {
                    trigID_ = value;
                    IsModified = true;
                }
            }
        }

        public Int32 NotifyID
        {
            get
            {
                return (notifyID_);
            }
            set
            {
                // Values outside 1 to 4 go to the check before any comparison or assignment.
                ConfigManagementValidateLib.Validate.CheckRange<int>(value, 1, 4);

                if (value != notifyID_)
                {
                    notifyID_ = value;
                    IsModified = true;
                }
            }
        }

        public String AlarmMsg
        {
            get
            {
                return (alarmMsg_);
            }
            set
            {
                // The length limit is checked before comparing with the stored message.
                ConfigManagementValidateLib.Validate.CheckRange<int>(value.Length, 0, 32);

                if (value != alarmMsg_)
                {
                    alarmMsg_ = value;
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
            // Example: trigger ID 7 and notify ID 2 yield the formatted address, then ",7,2\n",
            // and then the quoted message on its own line, matching the newline Parse expects
            // after the notify ID.
            String retString = SectionName + "\n";
            retString += ConfigFormat.FormatSysProcAddress(triggerQualifier_) + ",";
            retString += trigID_.ToString() + ",";
            retString += (notifyID_).ToString() + "\n";
            retString += ConfigFormat.FormatQStr(alarmMsg_) + "\n";

            return (retString);
        }

        public static bool operator ==(SysProcSection_ALRM a, SysProcSection_ALRM b)
        {
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;

            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            // sectionName_ is not compared, so instances of two different derived classes with the
            // same four values compare equal.
            bool retVal = (a.triggerQualifier_ == b.triggerQualifier_);
            retVal = retVal && (a.trigID_ == b.trigID_);
            retVal = retVal && (a.notifyID_ == b.notifyID_);
            retVal = retVal && (a.alarmMsg_ == b.alarmMsg_);

            return (retVal);
        }

        public static bool operator !=(SysProcSection_ALRM a, SysProcSection_ALRM b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // The is test accepts any derived alarm type, consistent with == ignoring the name.
            if (!(obj is SysProcSection_ALRM))
                return false;

            return (this == (SysProcSection_ALRM)obj);
        }

        public override int GetHashCode()
        {
            // Built from the same four fields as ==, so the name plays no part in the hash either.
            return (triggerQualifier_.GetHashCode() ^ trigID_.GetHashCode() ^ notifyID_.GetHashCode() ^ alarmMsg_.GetHashCode());
        }

    }

}
