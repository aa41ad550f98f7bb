/*
 * Holds the !SLOPE section: a single boolean on the line after the header. It is read with
 * ParseBool and written back with ConfigFormat.FormatBool. The setter marks the section modified
 * only when the flag changes, and equality and hashing use that one flag.
 */
namespace ConfigManagementLib
{
    public class SysProcSection_SLOPE : SysProcSectionBase
    {
        private bool _slopeFlag;

        /// <summary>
        /// Clear makes the default flag false.
        /// </summary>
        public SysProcSection_SLOPE()
        {
            Clear();
        }

        public SysProcSection_SLOPE(bool slopeFlag)
        {
            _slopeFlag = slopeFlag;
        }

        public override string SectionName
        {
            get { return "!SLOPE"; }
        }

        /// <summary>
        /// Expects exactly two lines: the header and the flag.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            _slopeFlag = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            // A copy holds only the flag.
            return new SysProcSection_SLOPE(_slopeFlag);
        }

        public sealed override void Clear()
        {
            _slopeFlag = false;
        }

        public bool SlopeFlag
        {
            get { return _slopeFlag; }
            set
            {
                // Assigning the current value leaves IsModified as it was.
                if (value != _slopeFlag)
                {
                    _slopeFlag = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            // Uses the same two-line layout that Parse reads.
            return SectionName + "\n" + ConfigFormat.FormatBool(_slopeFlag) + "\n";
        }

        public static bool operator ==(SysProcSection_SLOPE a, SysProcSection_SLOPE b)
        {
            // If both are null, return true.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            // If one is null, but not both, return false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            // Compare field values
            return (a._slopeFlag == b._slopeFlag);
        }

        public static bool operator !=(SysProcSection_SLOPE a, SysProcSection_SLOPE b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_SLOPE))
                return false;
            return (this == (SysProcSection_SLOPE)obj);
        }

        public override int GetHashCode()
        {
            return _slopeFlag.GetHashCode();
        }
    }
}
