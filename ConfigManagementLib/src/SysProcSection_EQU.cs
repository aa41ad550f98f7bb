/*
 * Holds one equation entry for the "!EQU" section: an equation number and three quoted strings
 * (condition ID, active evaluation and restart evaluation) on one comma-separated line under the
 * section name. Parse and ToString use the same field order. Setters flag only real changes, and
 * equality and hashing cover all four fields.
 */
using ConfigManagementValidateLib;
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_EQU : SysProcSectionBase
    {
        #region Private Vars
        int equationNumber_;
        string conditionID_;
        string evalActive_;
        string evalRestart_;
        #endregion

        #region Public Methods
        public SysProcSection_EQU()
        {
            Clear();
        }
        /// <summary>
        /// Values are stored as given, with no check on the number or the strings, and Clear is not
        /// called.
        /// </summary>
        public SysProcSection_EQU(int equationNumber, string conditionID, string evalActive, string evalRestart)
        {
            equationNumber_ = equationNumber;
            conditionID_ = conditionID;
            evalActive_ = evalActive;
            evalRestart_ = evalRestart;
        }
        #endregion
        #region SysProcSectionBase Implementation
        public override string SectionName
        {
            get { return "!EQU"; }
        }
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // No validation follows, so any integer and any quoted strings are accepted as read.
            equationNumber_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            conditionID_ = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);
            evalActive_ = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);
            evalRestart_ = ParseQStr(file, ref offset);
            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_EQU(equationNumber_, conditionID_, evalActive_, evalRestart_);
        }
        public sealed override void Clear()
        {
            // The defaults are equation 0, condition "A" and "Auto" for both evaluation settings.
            // A cleared section therefore writes 0 followed by those three quoted defaults.
            equationNumber_ = 0;
            conditionID_ = "A";
            evalActive_ = "Auto";
            evalRestart_ = "Auto";
        }
        #endregion

        #region Properties
        public int EquationNumber
        {
            get
            {
                return equationNumber_;
            }
            set
            {
                // Any integer is accepted; there is no range check on the equation number.
                if (value != equationNumber_)
                {
                    equationNumber_ = value;
                    IsModified = true;
                }
            }
        }
        public string ConditionID
        {
            get
            {
                return conditionID_;
            }
            set
            {
                if (value != conditionID_)
                {
                    conditionID_ = value;
                    IsModified = true;
                }
            }
        }
        public string EvalActive
        {
            get
            {
                return evalActive_;
            }
            set
            {
                // Compared by string content, ordinal and case-sensitive, so "auto" differs from
                // "Auto" and raises the flag.
                if (value != evalActive_) { evalActive_ = value; IsModified = true; }
            }
        }
        public string EvalRestart
        {
            get
            {
                return evalRestart_;
            }
            set
            {
                if (value != evalRestart_) { evalRestart_ = value; IsModified = true; }
            }
        }
        #endregion

        #region Operators
        public override string ToString()
        {
            // For the defaults this writes "!EQU", a newline, then 0 and the quoted "A", "Auto"
            // and "Auto" separated by commas, and a final newline.
            return SectionName + "\n" +
                equationNumber_.ToString() + "," +
                ConfigFormat.FormatQStr(conditionID_) + "," +
                ConfigFormat.FormatQStr(evalActive_) + "," +
                ConfigFormat.FormatQStr(evalRestart_) + "\n";
        }

        public static bool operator ==(SysProcSection_EQU a, SysProcSection_EQU b)
        {
            if (ReferenceEquals(a, null) &&
                ReferenceEquals(b, null))
            {
                return true;
            }
            if (ReferenceEquals(a, null) ||
                ReferenceEquals(b, null))
            {
                return false;
            }
            // All four fields must match; the modified flag is ignored.
            return a.equationNumber_ == b.equationNumber_ &&
                a.conditionID_ == b.conditionID_ &&
                a.evalActive_ == b.evalActive_ &&
                a.evalRestart_ == b.evalRestart_;
        }
        public static bool operator !=(SysProcSection_EQU a, SysProcSection_EQU b)
        {
            return !(a == b);
        }
        #endregion
        #region Object Methods
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_EQU)) { return false; }
            return (this == (SysProcSection_EQU)obj);
        }
        public override int GetHashCode()
        {
            // XOR of the four field hashes, so equal sections hash alike.
            return equationNumber_.GetHashCode() ^
                conditionID_.GetHashCode() ^
                evalActive_.GetHashCode() ^
                evalRestart_.GetHashCode();
        }
        #endregion
    }
}
