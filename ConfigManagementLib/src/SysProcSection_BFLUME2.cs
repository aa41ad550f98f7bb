using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_BFLUME2 : SysProcSection_BFLUME
    {
        #region Public Properties

        public override string SectionName
        {
            // Header that starts this section in the file; Parse reads it back through
            // ParseSectionName.
            get { return "!" + "BFLUME2"; }
        }

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public SysProcSection_BFLUME2()
        {
            Clear();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="flumeType"></param>
        /// <param name="L"></param>
        /// <param name="p"></param>
        /// <param name="B"></param>
        /// <param name="b"></param>
        public SysProcSection_BFLUME2(EnumBFlumeType flumeType,
                        double L,                // Overall length of flume from flume entrance to flume exit. Unit: m [ft] 
                        double p,                // Elevation difference between mid-sections of the flume entrance and the mid-sectional plane of the throat. p = (y1)-(y2). Unit: m [ft]  
                        double B,                // Width occupied by the flume section. Unit: m [ft] 
                        double b)                // Width of the flume throat. Unit: m [ft]
            : base(flumeType, L, p, B, b)
        {
        }

        #endregion //Public

        #region Internal Methods

        internal override void Parse(string file, ref int offset)
        {
            // Resets every field first so values from an earlier parse cannot survive, in
            // particular the fields a KHAFAGI line leaves unset.
            Clear();
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            string type = ParseQStr(file, ref offset);
            // Rejects any type string other than the three listed before it is mapped, which lets
            // the final else branch assume KHAFAGI.
            Validate.CheckRange(type, "RECT", "VENTURI", "KHAFAGI");
            if (type == "RECT")
            {
                FlumeType = EnumBFlumeType.RECT;
            }
            else if (type == "VENTURI")
            {
                FlumeType = EnumBFlumeType.VENTURI;
            }
            else
            {
                FlumeType = EnumBFlumeType.KHAFAGI;
            }
            ParseComma(file, ref offset);

            // Only RECT and VENTURI carry L, p, B and b; KHAFAGI records just the throat width, so
            // L, p and B keep the values Clear() gave them. ToString writes the same per-type
            // field list, so the two must change together.
            if (FlumeType == EnumBFlumeType.RECT || FlumeType == EnumBFlumeType.VENTURI)
            {
                L = ParseDataValue(file, ref offset);   // Overall length of flume from flume entrance to flume exit. 
                ParseComma(file, ref offset);
                p = ParseDataValue(file, ref offset);   // Elevation difference between mid-sections of the flume entrance and the mid-sectional plane of the throat. 
                ParseComma(file, ref offset);
                B = ParseDataValue(file, ref offset);   // Width occupied by the flume section.
                ParseComma(file, ref offset);
                b = ParseDataValue(file, ref offset);   // Width of the flume throat.
            }
            else //KHAFAGI
            {
                b = ParseDataValue(file, ref offset);   // Width of the flume throat.
            }

            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            // Copies all four dimensions whatever the type, so a KHAFAGI clone also carries the
            // unused L, p and B.
            return new SysProcSection_BFLUME2(FlumeType, L, p, B, b);
        }


        public override string ToString()
        {
            string sp = "";
            // Output is the section name line followed by one data line, e.g. "!BFLUME2", then the
            // quoted type, a comma and the values, the same layout Parse reads.
            string buf = SectionName + "\n";

            if (FlumeType == EnumBFlumeType.RECT) sp += ConfigFormat.FormatQStr("RECT");
            else if (FlumeType == EnumBFlumeType.VENTURI) sp += ConfigFormat.FormatQStr("VENTURI");
            else sp += ConfigFormat.FormatQStr("KHAFAGI");
            sp += ",";

            if (FlumeType == EnumBFlumeType.RECT || FlumeType == EnumBFlumeType.VENTURI)
                sp += ConfigFormat.FormatDataValueDouble(L) + "," +
                      ConfigFormat.FormatDataValueDouble(p) + "," +
                      ConfigFormat.FormatDataValueDouble(B) + "," +
                      ConfigFormat.FormatDataValueDouble(b);
            else
                sp += ConfigFormat.FormatDataValueDouble(b);

            buf += sp + "\n";
            return buf;
        }

        public override bool Equals(object obj)
        {
            // Accepts any SysProcSection_BFLUME, not only BFLUME2, and compares through the base
            // type's == operator, so the section name plays no part in equality.
            if (!(obj is SysProcSection_BFLUME))
                return false;
            return (SysProcSection_BFLUME)this == (SysProcSection_BFLUME)obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion //Internal Methods
    }
}
