using System;
using System.Linq;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// Bend Flume (SYS File !BFLUME Section)
    /// </summary>
    public class SysProcSection_BFLUME : SysProcSectionBase
    {
        /// <summary>
        /// L, p and B are used only for RECT. VENTURI and KHAFAGI use b alone.
        /// </summary>
        private EnumBFlumeType _flumeType;
        private double _L;
        private double _p;
        private double _B;
        private double _b;

        /// <summary>
        /// Default Constructor (Clears members)
        /// </summary>
        public SysProcSection_BFLUME()
        {
            Clear();
        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="flumeType">Flume Type (Rectangle)</param>
        /// <param name="L">Throat Length</param>
        /// <param name="p">Downstream Width</param>
        /// <param name="B">Throat Width</param>
        /// <param name="b">Exit Width</param>
        public SysProcSection_BFLUME(EnumBFlumeType flumeType, double L, double p, double B, double b)
        {
            // Stores all four values as given, whatever the type, so a clone keeps L, p and B even
            // for VENTURI and KHAFAGI.
            _flumeType = flumeType;
            _L = L;
            _p = p;
            _B = B;
            _b = b;
        }
        /// <summary>
        /// Section name: !BFLUME
        /// </summary>
        public override string SectionName
        {
            get { return "!BFLUME"; }
        }
        /// <summary>
        /// Parse contents of an !BFLUME section from SYS file text
        /// </summary>
        /// <param name="file">SYS file text</param>
        /// <param name="offset">Start and finish offset in file text</param>
        internal override void Parse(string file, ref int offset)
        {
            // Clear runs first so L, p and B return to 0 when the file gives only one value.
            // Otherwise they would keep the values they held before this parse.
            Clear();
            //Section Name
            ParseSectionName(file, ref offset);

            //NL
            ParseNL(file, ref offset);

            //Cross Section Type
            string flumeType = ParseQStr(file, ref offset);
            // The final else below maps to KHAFAGI, so it depends on this check having rejected
            // any other string.
            Validate.CheckRange(flumeType, new String[] { "RECT", "VENTURI", "KHAFAGI" });
            if (flumeType == "RECT")
                _flumeType = EnumBFlumeType.RECT;                                   //Rectangle has 4 parameters
            else if (flumeType == "VENTURI")
                _flumeType = EnumBFlumeType.VENTURI;                                //Venturi has 1 parameter
            else
                _flumeType = EnumBFlumeType.KHAFAGI;                                //Khafagi has 1 parameter

            //Comma
            ParseComma(file, ref offset);

            // RECT values are read in the order L, p, B, b, the same order ToString writes them.
            if (_flumeType == EnumBFlumeType.RECT)
            {
                //L
                _L = ParseDataValue(file, ref offset);

                //Comma
                ParseComma(file, ref offset);

                //p
                _p = ParseDataValue(file, ref offset);

                //Comma
                ParseComma(file, ref offset);

                //B
                _B = ParseDataValue(file, ref offset);

                //Comma
                ParseComma(file, ref offset);

                //b
                _b=ParseDataValue(file, ref offset);
            }
            else if (_flumeType == EnumBFlumeType.VENTURI)
            {
                // VENTURI and KHAFAGI both read a single value into b. Only the type string tells
                // them apart in the file.
                _b=ParseDataValue(file, ref offset);
            }
            else
            {
                _b = ParseDataValue(file, ref offset);
            }

            //NL
            ParseNL(file, ref offset);
        }
        /// <summary>
        /// Clone contents of this object
        /// </summary>
        /// <returns>Clone object</returns>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_BFLUME(_flumeType, _L, _p, _B, _b);
        }
        /// <summary>
        /// Reset all values in data members to defaults
        /// </summary>
        public sealed override void Clear()
        {
            // After Clear a section writes as RECT with four zero values.
            _flumeType = EnumBFlumeType.RECT;
            _L = 0.0;
            _p = 0.0;
            _B = 0.0;
            _b = 0.0;
        }
        /// <summary>
        /// Flume Type
        /// </summary>
        public EnumBFlumeType FlumeType
        {
            get { return _flumeType; }
            set
            {
                // Changing the type alone leaves L, p and B as they are, so switching back to RECT
                // restores the old values.
                if (value != _flumeType)
                {
                    _flumeType = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Throat Length
        /// </summary>
        public double L
        {
            get { return _L; }
            set
            {
                if (value != _L)
                {
                    _L = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Downstream width
        /// </summary>
        public double p
        {
            get { return _p; }
            set
            {
                if (value != _p)
                {
                    _p = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Throat Width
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
        /// Exit Width
        /// </summary>
        public double b
        {
            get { return _b; }
            set
            {
                if (value != _b)
                {
                    _b = value;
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
            // For RECT the output is the name line, then the quoted type and L, p, B, b separated
            // by commas. The other two types write the type and b only.
            String s = SectionName + "\n";
            if (_flumeType == EnumBFlumeType.RECT)
                s+=ConfigFormat.FormatQStr("RECT");
            else if (_flumeType == EnumBFlumeType.VENTURI)
                s+=ConfigFormat.FormatQStr("VENTURI");
            else
                s+=ConfigFormat.FormatQStr("KHAFAGI");

            s+=",";
            // For non-RECT types L, p and B are not written. Values set through their setters are
            // lost on a save and reload, because Parse resets them to 0.
            if (_flumeType == EnumBFlumeType.RECT)
                s += ConfigFormat.FormatDataValueDouble(_L) + "," + ConfigFormat.FormatDataValueDouble(_p) + "," + ConfigFormat.FormatDataValueDouble(_B) + "," + ConfigFormat.FormatDataValueDouble(_b);
            else if(_flumeType==EnumBFlumeType.VENTURI)
            s += ConfigFormat.FormatDataValueDouble(_b);
            else
            s += ConfigFormat.FormatDataValueDouble(_b);
            s+="\n";
            return s;
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if equal, else false</returns>
        public static bool operator ==(SysProcSection_BFLUME a, SysProcSection_BFLUME b)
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
            return a._flumeType == b._flumeType && a._L == b._L && a._p == b._p && a._B == b._B && a._b == b._b;
        }
        /// <summary>
        /// Not Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if not equal, else false</returns>
        public static bool operator !=(SysProcSection_BFLUME a, SysProcSection_BFLUME b)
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
            if (!(obj is SysProcSection_BFLUME))
                return false;
            // Defers to ==, which includes L, p and B for every type, so two VENTURI sections with
            // the same b can still be unequal.
            return (this == ((SysProcSection_BFLUME)obj));
        }
        /// <summary>
        /// Hash function
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // Uses the same five fields that == compares.
            return _flumeType.GetHashCode() ^ _L.GetHashCode () ^ _p.GetHashCode () ^ _B.GetHashCode () ^ _b.GetHashCode ();
        }
    }
}
