/*
 * Holds the !SN section: one quoted site name on the line after the header. It is read with
 * ParseQStr, passing a length argument of 37, and written back with FormatQStr. The setter flags a
 * change only when the new name differs. Equality and hashing use the name alone.
 */
namespace ConfigManagementLib
{
    public class SysProcSection_SN : SysProcSectionBase
    {
        private string siteName_;

        public SysProcSection_SN()
        {
            // Clear sets the empty string, so the default instance has a non-null name.
            Clear();
        }

        public SysProcSection_SN(string siteName)
        {
            // Stores the name as given; only Parse passes a length argument.
            siteName_ = siteName;
        }

        public override string SectionName
        {
            get { return "!SN"; }
        }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            siteName_ = ParseQStr(file, ref offset, 37);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_SN(siteName_);
        }

        public sealed override void Clear()
        {
            siteName_ = "";
        }

        public string SiteName
        {
            get { return siteName_; }
            set
            {
                // The comparison is ordinal and case-sensitive, so changing only the letter case
                // still counts as a change.
                if (value != siteName_)
                {
                    siteName_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            return SectionName + "\n" + ConfigFormat.FormatQStr(siteName_) + "\n";
        }

        /// <summary>
        /// Names must match exactly, letter case included.
        /// </summary>
        public static bool operator ==(SysProcSection_SN a, SysProcSection_SN b)
        {
            // If both are null, return true.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            // If one is null, but not both, return false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            // Compare field values
            return (a.siteName_ == b.siteName_);
        }

        public static bool operator !=(SysProcSection_SN a, SysProcSection_SN b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_SN))
                return false;
            return (this == (SysProcSection_SN)obj);
        }

        public override int GetHashCode()
        {
            return siteName_.GetHashCode();
        }
    }
}
