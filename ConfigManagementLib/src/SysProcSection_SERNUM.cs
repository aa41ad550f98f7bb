/*
 * Holds the !SERNUM section: a single quoted serial number string on the line after the header.
 * Parse reads it with ParseQStr, passing a length argument of 37, and ToString writes it back with
 * FormatQStr. Equality and hashing use the string alone.
 */
namespace ConfigManagementLib
{
    public class SysProcSection_SERNUM : SysProcSectionBase
    {
        private string serialNumber_;

        /// <summary>
        /// Clear sets the empty string, so the default instance has a non-null value for ==,
        /// ToString and GetHashCode.
        /// </summary>
        public SysProcSection_SERNUM()
        {
            Clear();
        }

        /// <summary>
        /// Stores the argument without a length check; only Parse passes the length argument.
        /// </summary>
        public SysProcSection_SERNUM(string serialNumber)
        {
            serialNumber_ = serialNumber;
        }

        public override string SectionName
        {
            get { return "!SERNUM"; }
        }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            serialNumber_ = ParseQStr(file, ref offset, 37);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_SERNUM(serialNumber_);
        }

        public sealed override void Clear()
        {
            serialNumber_ = "";
        }

        public string SerialNumber
        {
            get { return serialNumber_; }
            set
            {
                // String != is an ordinal, case-sensitive comparison, so changing only the letter
                // case still marks the section modified.
                if (value != serialNumber_)
                {
                    serialNumber_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            return SectionName + "\n" + ConfigFormat.FormatQStr(serialNumber_) + "\n";
        }

        /// <summary>
        /// Equal only when the serial numbers match exactly, letter case included.
        /// </summary>
        public static bool operator ==(SysProcSection_SERNUM a, SysProcSection_SERNUM b)
        {
            // If both are null, return true.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            // If one is null, but not both, return false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            // Compare field values
            return (a.serialNumber_ == b.serialNumber_);
        }

        public static bool operator !=(SysProcSection_SERNUM a, SysProcSection_SERNUM b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_SERNUM))
                return false;
            return (this == (SysProcSection_SERNUM)obj);
        }

        public override int GetHashCode()
        {
            return serialNumber_.GetHashCode();
        }
    }
}
