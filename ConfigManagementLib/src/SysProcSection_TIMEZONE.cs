/*
 * Stores a time zone index under "!TIMEZONE". Parse reads it as the integer after the header line,
 * and ToString writes it back the same way. No range is enforced, so if nothing sets the index,
 * the -1 default from Clear is written out as "!TIMEZONE\n-1\n". The setter raises IsModified only
 * on a real change. Equality and hashing use the index alone.
 */
namespace ConfigManagementLib
{
    public class SysProcSection_TIMEZONE : SysProcSectionBase
    {
        /// <summary>
        /// Holds -1 after Clear. The index-taking constructor stores any value as given.
        /// </summary>
        int index_;
        public SysProcSection_TIMEZONE()
        {
            Clear();
        }
        public SysProcSection_TIMEZONE(int index)
        {
            index_ = index;
        }

        public override string SectionName { get { return "!TIMEZONE"; } }

        internal override void Parse(string file, ref int offset)
        {

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // Accepts any integer, including -1.
            index_ = ParseInt(file, ref offset);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_TIMEZONE(index_);
        }

        public sealed override void Clear()
        {
            index_ = -1;    // Invalid as the 0 index base value is a valid time zone value
        }

        public int Index
        {
            get { return index_; }
            set
            {
                if (value != index_)
                {
                    index_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            return SectionName + "\n" + index_.ToString() + "\n";
        }

        public static bool operator ==(SysProcSection_TIMEZONE a, SysProcSection_TIMEZONE b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return (a.index_ == b.index_);
        }
        public static bool operator !=(SysProcSection_TIMEZONE a, SysProcSection_TIMEZONE b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_TIMEZONE)) return false; return this == (SysProcSection_TIMEZONE)obj; }
        public override int GetHashCode()
        {
            return (index_.GetHashCode());
        }
    }
}
