using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !RGTYPE RainGaugeInfo, RainScalar, DisplayUnits
    /// </summary>
    public class SysProcSection_RGTYPE : SysProcSectionBase
    {
        #region Private

        /// <summary>
        /// The scalar and display units are meaningful only when the gauge type is OTHER, and they
        /// appear in the file only then.
        /// </summary>
        private EnumRainGaugeInfo rainGaugeInfo_;
        private double rainScalar_;
        private string displayUnits_;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs with default values.
        /// </summary>
        public SysProcSection_RGTYPE()
        {
            Clear();
        }

        /// <summary>
        /// Constructs with specified values
        /// </summary>
        /// <param name="rainGaugeInfo">The rain gauge type.</param>
        /// <param name="rainScalar">The rain scalar, used with OTHER.</param>
        /// <param name="displayUnits">The display units, used with OTHER.</param>
        public SysProcSection_RGTYPE(EnumRainGaugeInfo rainGaugeInfo, double rainScalar, string displayUnits)
        {
            rainGaugeInfo_ = rainGaugeInfo;
            rainScalar_ = rainScalar;
            displayUnits_ = displayUnits;
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets the name of this SysProc section.
        /// </summary>
        override public string SectionName
        {
            get
            {
                return "!RGTYPE";
            }
        }
        /// <summary>
        /// Parses sys proc file text and populates this class.
        /// </summary>
        override internal void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // The quoted text is checked against the three accepted strings; the final else takes
            // whatever is left as OTHER.
            string valueString = ParseQStr(file, ref offset);
            Validate.CheckRange(valueString, "0.01 in/tip", "0.1 mm/tip", "OTHER");
            if (valueString == "0.01 in/tip")
            {
                rainGaugeInfo_ = EnumRainGaugeInfo.TIP001IN;
            }
            else if (valueString == "0.1 mm/tip")
            {
                rainGaugeInfo_ = EnumRainGaugeInfo.TIP01MM;
            }
            else
            {
                rainGaugeInfo_ = EnumRainGaugeInfo.OTHER;
            }

            // The scalar and units follow only for OTHER. For the two tip types Parse does not
            // reset them, so both fields keep whatever they held before.
            if (rainGaugeInfo_ == EnumRainGaugeInfo.OTHER)
            {
                ParseComma(file, ref offset);
                rainScalar_ = ParseDataValue(file, ref offset);
                ParseComma(file, ref offset);
                displayUnits_ = ParseQStr(file, ref offset);
            }

            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            return new SysProcSection_RGTYPE(rainGaugeInfo_, rainScalar_, displayUnits_);
        }

        sealed override public void Clear()
        {
            // The default is the 0.01 in/tip gauge, which writes no scalar or units.
            rainGaugeInfo_ = EnumRainGaugeInfo.TIP001IN;
            rainScalar_ = 0.0;
            displayUnits_ = "";
        }


        /// <summary>
        /// Gets or sets the RainGaugeInfo.
        /// </summary>
        public EnumRainGaugeInfo RainGaugeInfo
        {
            get { return rainGaugeInfo_; }
            set
            {
                if (value != rainGaugeInfo_)
                {
                    rainGaugeInfo_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the RainScalar
        /// </summary>
        public double RainScalar
        {
            get { return rainScalar_; }
            set
            {
                if (value != rainScalar_)
                {
                    rainScalar_ = value;
                    IsModified = true;
                }
            }
        }

        public string DisplayUnits
        {
            get { return displayUnits_; }
            set
            {
                if (value != displayUnits_)
                {
                    displayUnits_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Outputs this as a SysProc section.
        /// </summary>
        override public string ToString()
        {
            // Writes the same strings Parse accepts. Any value other than the two tip types writes
            // "OTHER".
            string ret = SectionName + "\n";
            if (rainGaugeInfo_ == EnumRainGaugeInfo.TIP001IN)
            {
                ret += ConfigFormat.FormatQStr("0.01 in/tip");
            }
            else if (rainGaugeInfo_ == EnumRainGaugeInfo.TIP01MM)
            {
                ret += ConfigFormat.FormatQStr("0.1 mm/tip");
            }
            else
            {
                ret += ConfigFormat.FormatQStr("OTHER");
            }

            // The scalar and units are appended only for OTHER, giving "OTHER", scalar, units on
            // one line; the tip types write the quoted type alone.
            if (rainGaugeInfo_ == EnumRainGaugeInfo.OTHER)
            {
                ret += "," + ConfigFormat.FormatDataValueSingle(rainScalar_) + "," +
                    ConfigFormat.FormatQStr(displayUnits_);
            }
            ret += "\n";
            
            return ret;
        }

        #endregion
        #region Overrides of Object

        /// <summary>
        /// Implements operator <see cref="==">==</see>.
        /// </summary>
        public static bool operator==(SysProcSection_RGTYPE a, SysProcSection_RGTYPE b)
        {
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            // The scalar and units are compared for every gauge type, including the ones ToString
            // leaves out, so two tip-type sections that write identical text can still be unequal.
            if (!(a.rainGaugeInfo_ == b.rainGaugeInfo_) )
                return false;
            if (!(a.rainScalar_ == b.rainScalar_) )
                return false;
            if (!(a.displayUnits_ == b.displayUnits_) )
                return false;

            return true;
        }

        /// <summary>
        /// Implements operator <see cref="!=">!=</see>.
        /// </summary>
        public static bool operator !=(SysProcSection_RGTYPE a, SysProcSection_RGTYPE b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this section.
        /// </summary>
        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_RGTYPE))
                return false;

            return this == (SysProcSection_RGTYPE)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, <see cref="GetHashCode">GetHashCode</see> 
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        override public int GetHashCode()
        {
            // displayUnits_ must be non-null here; Clear sets it to an empty string.
            return 
                rainGaugeInfo_.GetHashCode() ^
                rainScalar_.GetHashCode() ^ 
                displayUnits_.GetHashCode();
        }

        #endregion
    }
}
