using System;
using System.Linq;

namespace ConfigManagementLib
{
    /// <summary>
    /// Area Velocity Coefficient (SYS File !AVCOEFF Section)
    /// </summary>
    public class SysProcSection_AVCOEFF : SysProcSectionBase
    {
        /// <summary>
        /// Coefficients appear in the file as A, B, C in that order on one line.
        /// </summary>
        private double _A;
        private double _B;
        private double _C;

        /// <summary>
        /// Default Constructor (Clears members)
        /// </summary>
        public SysProcSection_AVCOEFF()
        {
            Clear();
        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="A">A Polynomial Coefficient</param>
        /// <param name="B">B Polynomial Coefficient</param>
        /// <param name="C">C Polynomial Coefficient</param>
        public SysProcSection_AVCOEFF(double A, double B, double C)
        {
            // No range check. Any double, including NaN or infinity, is stored as given.
            _A = A;
            _B = B;
            _C = C;
        }
        /// <summary>
        /// Section name: !AVCOEFF
        /// </summary>
        public override string SectionName
        {
            get { return "!AVCOEFF"; }
        }
        /// <summary>
        /// Parse contents of an !AVCOEFF section from SYS file text
        /// </summary>
        /// <param name="file">SYS file text</param>
        /// <param name="offset">Start and finish offset in file text</param>
        internal override void Parse(string file, ref int offset)
        {
            //Section Name
            ParseSectionName(file, ref offset);

            //NL
            ParseNL(file, ref offset);

            //A Coefficient
            _A = ParseDataValue(file, ref offset);

            //Comma
            ParseComma(file, ref offset);

            //B Coefficient
            _B = ParseDataValue(file, ref offset);

            //Comma
            ParseComma(file, ref offset);

            //C Coefficient
            _C = ParseDataValue(file, ref offset);

            //NL
            ParseNL(file, ref offset);
        }
        /// <summary>
        /// Clone contents of this object
        /// </summary>
        /// <returns>Clone object</returns>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_AVCOEFF(_A, _B, _C);
        }
        /// <summary>
        /// Reset all values in data members to defaults
        /// </summary>
        public sealed override void Clear()
        {
            // Defaults are A = 0, B = 1, C = 0.
            _A = 0.0;
            _B = 1.0;
            _C = 0.0;
        }
        /// <summary>
        /// A Polynomial Coefficient
        /// </summary>
        public double A
        {
            get { return _A; }
            set
            {
                // Plain double comparison. NaN never equals itself, so assigning NaN raises
                // IsModified every time, even when the field already holds NaN.
                if (value != _A)
                {
                    _A = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// B Polynomial Coefficient
        /// </summary>
        public double B
        {
            get { return _B; }
            set
            {
                if (value != _B)
                {
                    _B = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// C Polynomial Coefficient
        /// </summary>
        public double C
        {
            get { return _C; }
            set
            {
                if (value != _C)
                {
                    _C = value;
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
            // Writes the name line, then the three values comma separated, e.g. the defaults give
            // 0, 1 and 0 on one line in the form FormatDataValueDouble produces. Parse reads them
            // back in the same order.
            return SectionName + "\n" +
                   String.Format("{0},{1},{2}\n", ConfigFormat.FormatDataValueDouble(_A),
                                ConfigFormat.FormatDataValueDouble(_B), ConfigFormat.FormatDataValueDouble(_C));
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if equal, else false</returns>
        public static bool operator ==(SysProcSection_AVCOEFF a, SysProcSection_AVCOEFF b)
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
            return a._A == b._A && a._B == b._B && a._C == b._C ;
        }
        /// <summary>
        /// Not Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if not equal, else false</returns>
        public static bool operator !=(SysProcSection_AVCOEFF a, SysProcSection_AVCOEFF b)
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
            if (!(obj is SysProcSection_AVCOEFF))
                return false;
            // Compares with double ==, so a section holding NaN in any coefficient is not equal to
            // itself or to its clone.
            return (this == ((SysProcSection_AVCOEFF)obj));
        }
        /// <summary>
        /// Hash function
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // Uses the same three fields that == compares.
            return _A.GetHashCode() ^ _B.GetHashCode() ^ _C.GetHashCode();
        }
    }
}
