using System;
using System.Linq;

namespace ConfigManagementLib
{
    /// <summary>
    /// Blanking (SYS File !BLANK Section)
    /// </summary>
    public class SysProcSection_BLANK : SysProcSectionBase
    {
        /// <summary>
        /// The file holds the minimum distance first and the maximum second.
        /// </summary>
        private double _minBlankDistance;
        private double _maxBlankDistance;

        /// <summary>
        /// Default Constructor (Clears members)
        /// </summary>
        public SysProcSection_BLANK()
        {
            Clear();
        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="minBlankDistance">Minimum Blanking Distance</param>
        /// <param name="maxBlankDistance">Maximum Blanking Distance</param>
        public SysProcSection_BLANK(double minBlankDistance, double maxBlankDistance)
        {
            // Nothing here, in Parse or in the setters requires the minimum to be below the
            // maximum. Both values are stored as given.
            _minBlankDistance = minBlankDistance;
            _maxBlankDistance = maxBlankDistance;
        }
        /// <summary>
        /// Section name: !BLANK
        /// </summary>
        public override string SectionName
        {
            get { return "!BLANK"; }
        }
        /// <summary>
        /// Parse contents of an !BLANK section from SYS file text
        /// </summary>
        /// <param name="file">SYS file text</param>
        /// <param name="offset">Start and finish offset in file text</param>
        internal override void Parse(string file, ref int offset)
        {
            //Section Name
            ParseSectionName(file, ref offset);

            //NL
            ParseNL(file, ref offset);

            //Minimum Distance
            _minBlankDistance = ParseDataValue(file, ref offset);

            //Comma
            ParseComma(file, ref offset);

            //Maximum Distance
            _maxBlankDistance=ParseDataValue(file, ref offset);

            //NL
            ParseNL(file, ref offset);
        }
        /// <summary>
        /// Clone contents of this object
        /// </summary>
        /// <returns>Clone object</returns>
        public override SysProcSectionBase Clone()
        {
            // A clone holds the same two values, so it is == to the source unless a value is NaN.
            return new SysProcSection_BLANK(_minBlankDistance, _maxBlankDistance);
        }
        /// <summary>
        /// Reset all values in data members to defaults
        /// </summary>
        public sealed override void Clear()
        {
            // Defaults are 0.1 for the minimum and 3.75 for the maximum.
            _minBlankDistance = 0.1;
            _maxBlankDistance = 3.75;
        }

        /// <summary>
        /// Minimum Blanking Distance
        /// </summary>
        public double MinimumBlankingDistance
        {
            get { return _minBlankDistance; }
            set
            {
                // Plain double comparison. A NaN value raises IsModified on every assignment.
                if (value != _minBlankDistance)
                {
                    _minBlankDistance = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Maximum Blanking Distance
        /// </summary>
        public double MaximumBlankingDistance
        {
            get { return _maxBlankDistance; }
            set
            {
                if (value != _maxBlankDistance)
                {
                    _maxBlankDistance = value;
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
            // Writes the name line, then the minimum and maximum on one line separated by a comma,
            // the order Parse reads them in.
            return SectionName + "\n" +
                   ConfigFormat.FormatDataValueDouble(_minBlankDistance) + "," +
                   ConfigFormat.FormatDataValueDouble(_maxBlankDistance) + "\n";
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if equal, else false</returns>
        public static bool operator ==(SysProcSection_BLANK a, SysProcSection_BLANK b)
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
            return a._minBlankDistance == b._minBlankDistance && a._maxBlankDistance == b._maxBlankDistance;
        }
        /// <summary>
        /// Not Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if not equal, else false</returns>
        public static bool operator !=(SysProcSection_BLANK a, SysProcSection_BLANK b)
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
            if (!(obj is SysProcSection_BLANK))
                return false;
            // Compares both distances with double ==, so NaN in either field makes the section
            // unequal even to itself.
            return (this == ((SysProcSection_BLANK)obj));
        }
        /// <summary>
        /// Hash function
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // Uses the same two fields that == compares.
            return _minBlankDistance.GetHashCode() ^ _maxBlankDistance.GetHashCode();
        }
    }

}
