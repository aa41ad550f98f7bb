using System;
using ConfigManagementSPALib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !CKSUM section
    /// </summary>
    public class SysProcSection_CKSUM : SysProcSectionBase
    {
        #region Section Name Constants

        /// <summary>
        /// Section name
        /// </summary>
        public override string SectionName { get { return "!CKSUM"; } }

        #endregion

        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public SysProcSection_CKSUM()
        {
            // A cleared section holds a checksum of 0.
            Clear();
        }

        /// <summary>
        /// Construction with component values
        /// </summary>
        public SysProcSection_CKSUM(UInt32 cksum)
        {
            // Stores the value as given, without touching the modified flag.
            cksum_ = cksum;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Parse !CKSUM section.
        /// Sets internal data from configuration text.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // Read as an unsigned 32-bit integer on its own line. This class only stores the
            // value; nothing here computes it or verifies it against the rest of the file.
            cksum_ = ParseUInt(file, ref offset);
            ParseNL(file, ref offset);
        }

        /// <summary>
        /// Make a copy of the object
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_CKSUM(cksum_);
        }

        /// <summary>
        /// Convert internal data to text for eventual output to file
        /// </summary>
        public override string ToString()
        {
            // Written with UInt32.ToString() as plain decimal digits, for example 4294967295 for
            // the largest value.
            return SectionName + "\n" +
                   cksum_.ToString() + "\n";
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Checksum
        /// </summary>
        private UInt32 cksum_;

        /// <summary>
        /// Clear internal data
        /// </summary>
        public sealed override void Clear()
        {
            cksum_ = 0;
        }

        /// <summary>
        /// CKSUM.CheckSum
        /// </summary>
        public UInt32 CheckSum { get { return cksum_; } set { if (value != cksum_) { cksum_ = value; IsModified = true; } } }

        #endregion

        #region Operators

        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(SysProcSection_CKSUM a, SysProcSection_CKSUM b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            // Equality depends on the single checksum field, and the hash below uses the same
            // field.
            return
                (a.cksum_ == b.cksum_);
        }

        /// <summary>
        /// Compare two objects for inequality (not same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(SysProcSection_CKSUM a, SysProcSection_CKSUM b)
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
            // if parameter cannot be cast to SysProcSection_CKSUM return false:
            if (!(obj is SysProcSection_CKSUM)) return false;

            // else return value based on values, not reference equality
            return this == (SysProcSection_CKSUM)obj;
        }

        /// <summary>
        /// Base class GetHashCode override
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return
                cksum_.GetHashCode();
        }

        #endregion        
    }
}
