/*
 * Holds the sysproc name as one quoted string under "!SPN". Parse reads it as the line after the
 * header, and ToString writes the header line followed by the quoted name. The valued constructor,
 * Parse and the setter all reject a null or empty name with an ArgumentException, and Clear uses
 * "default" instead.
 */
namespace ConfigManagementLib
{
    using System;
    using ConfigManagementValidateLib;

    public class SysProcSection_SPN : SysProcSectionBase
    {
        private string sysProcName_;

        public SysProcSection_SPN()
        {
            Clear();
        }
        public SysProcSection_SPN(string sysProcName)
        {
            if (string.IsNullOrEmpty(sysProcName)) throw new System.ArgumentException("The sysproc name cannot be empty");

            sysProcName_ = sysProcName;
        }
        public override string SectionName { get { return "!SPN"; } }

        internal override void Parse(string file, ref int offset)
        {

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            
            sysProcName_ = ParseQStr(file, ref offset, 37);

            // Checked after reading: an empty quoted name stops Parse before the trailing line
            // break is read.
            if (string.IsNullOrEmpty(sysProcName_)) throw new System.ArgumentException("The sysproc name cannot be empty");

            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_SPN(sysProcName_);
        }
        public sealed override void Clear()
		{
            sysProcName_ = "default";
        }
        public string SysProcName
        {
            get { return sysProcName_; }
            set
            {
                // Throws before the comparison, so neither the name nor IsModified changes on
                // invalid input.
                if (string.IsNullOrEmpty(value)) throw new System.ArgumentException("The sysproc name cannot be empty");

                if (value != sysProcName_)
                {
                    sysProcName_ = value;
                    IsModified = true;
                }
            }
        }
        public override string ToString()
        {
            string sec =    SectionName + "\n" +
                        ConfigFormat.FormatQStr(sysProcName_) + "\n";
            return sec;
        }
        public static bool operator ==(SysProcSection_SPN a, SysProcSection_SPN b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            // Names are compared with ordinal, case-sensitive string equality. GetHashCode uses
            // the same string, so the two stay consistent.
            return (a.sysProcName_ == b.sysProcName_);
        }
        public static bool operator !=(SysProcSection_SPN a, SysProcSection_SPN b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_SPN)) return false; return this == (SysProcSection_SPN)obj; }
        public override int GetHashCode()
        {
            return (sysProcName_.GetHashCode());
        }
    }
}
