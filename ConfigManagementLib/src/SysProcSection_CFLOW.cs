using System;
using ConfigManagementSPALib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !CFLOW section
    /// </summary>
    public class SysProcSection_CFLOW : SysProcSectionBase
    {
        #region Section Name Constants

        /// <summary>
        /// Section name
        /// </summary>
        public override string SectionName { get { return "!CFLOW"; } }

        #endregion

        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public SysProcSection_CFLOW()
        {
            // Both addresses start as new SysProcAddress() instances rather than being left
            // unassigned.
            Clear();
        }

        /// <summary>
        /// Construction with component values
        /// </summary>
        public SysProcSection_CFLOW(SysProcAddress primary,
                                    SysProcAddress secondary)
        {
            // Stores both addresses as passed, with no check and without touching the modified
            // flag.
            primary_ = primary;
            secondary_ = secondary;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Parse !CFLOW section.
        /// Sets internal data from configuration text.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // The data line holds the primary address, a comma, then the secondary address. This
            // is the same order ToString writes.
            primary_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);
            secondary_ = ParseSysProcAddress(file, ref offset);
            ParseNL(file, ref offset);
        }

        /// <summary>
        /// Make a copy of the object
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            // The copy receives the same address values; the modified flag is not passed along.
            return new SysProcSection_CFLOW(primary_, secondary_);
        }

        /// <summary>
        /// Convert internal data to text for eventual output to file
        /// </summary>
        public override string ToString()
        {
            // Produces two lines: the section name, then primary and secondary separated by a
            // comma, ending in "\n".
            return SectionName + "\n" +
                   ConfigFormat.FormatSysProcAddress(primary_) + "," +
                   ConfigFormat.FormatSysProcAddress(secondary_) + "\n";
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Primary SPA
        /// </summary>
        private SysProcAddress primary_;

        /// <summary>
        /// Secondary SPA
        /// </summary>
        private SysProcAddress secondary_;
  
        /// <summary>
        /// Clear internal data
        /// </summary>
        public sealed override void Clear()
        {
            primary_ = new SysProcAddress();
            secondary_ = new SysProcAddress();
        }

        /// <summary>
        /// CFLOW.Primary
        /// </summary>
        public SysProcAddress PrimarySPA { get { return primary_; } set { if (value != primary_) { primary_ = value; IsModified = true; } } }

        /// <summary>
        /// CFLOW.Secondary
        /// </summary>
        public SysProcAddress SecondarySPA { get { return secondary_; } set { if (value != secondary_) { secondary_ = value; IsModified = true; } } }

        #endregion

        #region Operators

        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(SysProcSection_CFLOW a, SysProcSection_CFLOW b)
        {
            // Same null rules as the other sections: two nulls are equal, and exactly one null is
            // unequal.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            // Each address is compared with SysProcAddress's own == operator.
            return
                (a.primary_ == b.primary_) &&
                (a.secondary_ == b.secondary_);
        }

        /// <summary>
        /// Compare two objects for inequality (not same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(SysProcSection_CFLOW a, SysProcSection_CFLOW b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Base class equals override
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(System.Object obj)
        {
            // if parameter cannot be cast to SysProcSection_CFLOW return false:
            if (!(obj is SysProcSection_CFLOW)) return false;

            // else return value based on values, not reference equality
            return this == (SysProcSection_CFLOW)obj;
        }

        /// <summary>
        /// Base class GetHashCode override
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Combines the two hashes with a sum rather than XOR. Swapping primary and secondary
            // gives the same hash even though == reports the sections as different, which a hash
            // code allows.
            return
                primary_.GetHashCode() +
                secondary_.GetHashCode();
        }

        #endregion       
    }
}
