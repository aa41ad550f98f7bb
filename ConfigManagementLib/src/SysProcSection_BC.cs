using System;
using System.Linq;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// Blanking Criteria (SYS File !BC Section)
    /// </summary>
    public class SysProcSection_BC : SysProcSectionBase
    {
        /// <summary>
        /// Valid values are 0 to 3 inclusive. The constructor, Parse and the setter all check this
        /// range.
        /// </summary>
        private int bcLevel_;

        /// <summary>
        /// Default Constructor (Clears members)
        /// </summary>
        public SysProcSection_BC()
        {
            Clear();
        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="bcLevel">Blanking Criteria Level</param>
        public SysProcSection_BC(int bcLevel)
        {
            bcLevel_ = bcLevel;
            // Same range check as Parse and the setter, so a clone of a valid section passes it.
            Validate.CheckRange(bcLevel_, 0, 3);
        }
        /// <summary>
        /// Section name: !BC
        /// </summary>
        public override string SectionName
        {
            get { return "!BC"; }
        }
        /// <summary>
        /// Parse contents of an !BC section from SYS file text
        /// </summary>
        /// <param name="file">SYS file text</param>
        /// <param name="offset">Start and finish offset in file text</param>
        internal override void Parse(string file, ref int offset)
        {
            //Section Name
            ParseSectionName(file, ref offset);

            //NL
            ParseNL(file, ref offset);

            //BC
            bcLevel_ = ParseInt(file, ref offset);
            // Checked only after the integer is read. An out-of-range value in the file is stopped
            // here, before the trailing newline is parsed.
            Validate.CheckRange(bcLevel_, 0, 3);

            //NL
            ParseNL(file, ref offset);
        }
        /// <summary>
        /// Clone contents of this object
        /// </summary>
        /// <returns>Clone object</returns>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_BC(bcLevel_);
        }
        /// <summary>
        /// Reset all values in data members to defaults
        /// </summary>
        public sealed override void Clear()
        {
            // Zero is the low end of the 0 to 3 range, so the default passes validation.
            bcLevel_ = 0;
        }
        /// <summary>
        /// Blanking Criteria Level
        /// </summary>
        public int BCLevel
        {
            get { return bcLevel_; }
            set
            {
                // Validates before comparing. If CheckRange throws, both the field and IsModified
                // are left untouched.
                ConfigManagementValidateLib.Validate.CheckRange(value, 0, 3);
                if (value != bcLevel_)
                {
                    bcLevel_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Get Section as string suitable for output to a SYS file
        /// </summary>
        /// <returns>Section as formatted string</returns>
        public override string ToString()
        {
            // Writes e.g. "!BC", a newline, "2", a newline. An int has no decimal or grouping
            // marks to round trip.
            return SectionName + "\n" + bcLevel_.ToString()+"\n";
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if equal, else false</returns>
        public static bool operator ==(SysProcSection_BC a, SysProcSection_BC b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null) && (System.Object.ReferenceEquals(b, null)))
            {
                return (true);
            }

            // If one is null, but not both, return false.
            if ((System.Object.ReferenceEquals(a, null)) || (System.Object.ReferenceEquals(b, null)))
            {
                return false;
            }

            // Return true if the fields match:
            return a.bcLevel_ == b.bcLevel_ ;
        }
        /// <summary>
        /// Not Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if not equal, else false</returns>
        public static bool operator !=(SysProcSection_BC a, SysProcSection_BC b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>true if equal, else false</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_BC))
                return false;
            return (this == ((SysProcSection_BC)obj));
        }
        /// <summary>
        /// Hash function
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            return bcLevel_.GetHashCode();
        }
    }
}
