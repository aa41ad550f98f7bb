/*
 * Carries the same two flags under the "!FLACACHE" header, reusing the FLA parsing, storage and
 * ToString, which picks up the overridden SectionName.
 */
namespace ConfigManagementLib
{
    public class SysProcSection_FLACACHE : SysProcSection_FLA
    {
        /// <summary>
        /// The empty body still runs the base default constructor, which calls Clear, so both flags
        /// start false.
        /// </summary>
        public SysProcSection_FLACACHE()
        {

        }

        public SysProcSection_FLACACHE(bool peakDetectFlag, bool adaptiveFocus)
            : base(peakDetectFlag, adaptiveFocus)
        {

        }

        public override string SectionName
        {
            get { return "!FLACACHE"; }
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_FLACACHE(PeakDetectFlag, AdaptiveFocusFlag);
        }

        public static bool operator ==(SysProcSection_FLACACHE a, SysProcSection_FLACACHE b)
        {
            // Casting to the base type hands null handling and the flag comparison to the FLA
            // operator.
            return ((SysProcSection_FLA)a == (SysProcSection_FLA)b);
        }

        public static bool operator !=(SysProcSection_FLACACHE a, SysProcSection_FLACACHE b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_FLACACHE))
            {
                return false;
            }
            return (this == (SysProcSection_FLACACHE)obj);
        }

        public override int GetHashCode()
        {
            // Uses XOR where the base class adds; both depend only on the two flags.
            return PeakDetectFlag.GetHashCode() ^ AdaptiveFocusFlag.GetHashCode();
        }
    }
}
