/*
 * Specialises the shared points section for flow rates. The base class keeps level and calculated
 * values with their unit strings, and this layer converts those strings to and from two enums,
 * limits the calculated units to fourteen flow codes and exposes the calculated data under flow
 * names. Parse lets the base read the section, then checks both unit strings against their allowed
 * lists. Each enum property reads and writes through the stored strings, so the strings remain the
 * only stored state, and equality is handed to the base section's comparison.
 */
using ConfigManagementValidateLib;
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_DPOINTS : SysProcSection_POINTS
    {
        /// <summary>
        /// Order matters here. The rhs constructor falls back to element 0, "m3s", and
        /// CalculatedUnits hands this same array to Parse's check, so editing it changes both.
        /// </summary>
        public static readonly string[] ValidFlowUnits = { "m3s","gps","gpm","gph","mgd","cfs","cfm","cfh","cfd","afd","l/s","m3m","m3h","m3d" };

        /// <summary>
        /// Any string other than "m", "ft" or "mm" maps to IN, including null or "". For example,
        /// "yd" reads back as IN and is then written as "in".
        /// </summary>
        static EnumDPointsLevelUnits GetLevelUnits(string units)
        {
            if (units == "m") { return EnumDPointsLevelUnits.M; }
            if (units == "ft") { return EnumDPointsLevelUnits.FT; }
            if (units == "mm") { return EnumDPointsLevelUnits.MM; }
            return EnumDPointsLevelUnits.IN;
        }
        static string GetLevelUnits(EnumDPointsLevelUnits units)
        {
            switch(units)
            {
                case EnumDPointsLevelUnits.M: return "m"; 
                case EnumDPointsLevelUnits.FT: return "ft";
                case EnumDPointsLevelUnits.MM: return "mm";
                default: return "in";
            }
        }
        /// <summary>
        /// The tests run in order as exact, case-sensitive matches. An unmatched string such as
        /// "M3S" or "" falls through to M3D.
        /// </summary>
        static EnumDPointsFlowRateUnits GetFlowUnits(string units)
        {
            if (units == "m3s") { return EnumDPointsFlowRateUnits.M3S; }
            if (units == "gps") { return EnumDPointsFlowRateUnits.GPS; }
            if (units == "gpm") { return EnumDPointsFlowRateUnits.GPM; }
            if (units == "gph") { return EnumDPointsFlowRateUnits.GPH; }
            if (units == "mgd") { return EnumDPointsFlowRateUnits.MGD; }
            if (units == "cfs") { return EnumDPointsFlowRateUnits.CFS; }
            if (units == "cfm") { return EnumDPointsFlowRateUnits.CFM; }
            if (units == "cfh") { return EnumDPointsFlowRateUnits.CFH; }
            if (units == "cfd") { return EnumDPointsFlowRateUnits.CFD; }
            if (units == "afd") { return EnumDPointsFlowRateUnits.AFD; }
            if (units == "l/s") { return EnumDPointsFlowRateUnits.L_S; }
            if (units == "m3m") { return EnumDPointsFlowRateUnits.M3M; }
            if (units == "m3h") { return EnumDPointsFlowRateUnits.M3H; }
            return EnumDPointsFlowRateUnits.M3D;
        }
        /// <summary>
        /// This is the inverse of the string overload. Every enum value without its own case, M3D
        /// included, yields "m3d".
        /// </summary>
        static string GetFlowUnits(EnumDPointsFlowRateUnits units)
        {
            switch(units)
            {
                case EnumDPointsFlowRateUnits.M3S: return "m3s";
                case EnumDPointsFlowRateUnits.GPS: return "gps";
                case EnumDPointsFlowRateUnits.GPM: return "gpm";
                case EnumDPointsFlowRateUnits.GPH: return "gph";
                case EnumDPointsFlowRateUnits.MGD: return "mgd";
                case EnumDPointsFlowRateUnits.CFS: return "cfs";
                case EnumDPointsFlowRateUnits.CFM: return "cfm";
                case EnumDPointsFlowRateUnits.CFH: return "cfh";
                case EnumDPointsFlowRateUnits.CFD: return "cfd";
                case EnumDPointsFlowRateUnits.AFD: return "afd";
                case EnumDPointsFlowRateUnits.L_S: return "l/s";
                case EnumDPointsFlowRateUnits.M3M: return "m3m";
                case EnumDPointsFlowRateUnits.M3H: return "m3h";
                default: return "m3d";
            }
        }

        /// <summary>
        /// Starts from Clear, so a new section holds the base defaults plus "m" level units and
        /// "m3s" flow units.
        /// </summary>
        public SysProcSection_DPOINTS()
        {
            Clear();
        }
        /// <summary>
        /// Both enums become their strings before the base constructor stores them.
        /// </summary>
        public SysProcSection_DPOINTS(DataItem levelPoint1, DataItem flowRate1, EnumDPointsLevelUnits levelUnits, EnumDPointsFlowRateUnits flowRateUnits, ModifiedList<double> levelPoints, ModifiedList<double> flowRates)
            : base(levelPoint1, flowRate1, GetLevelUnits(levelUnits), GetFlowUnits(flowRateUnits), levelPoints, flowRates)
        {
        }
        /// <summary>
        /// Special constructor to make it compatible with EPOINTS
        /// </summary>
        /// <param name="rhs"></param>
        public SysProcSection_DPOINTS(SysProcSection_POINTS rhs)
            : base(rhs.LevelPoint1, rhs.Calculated1, rhs.LevelUnitsStr, rhs.CalculatedUnitsStr, rhs.LevelPoints, rhs.Calculated)
        {
            // The base data is copied as it is, and then the calculated unit string is forced into
            // the flow list: a source holding "ft3", for instance, ends up with "m3s". The level
            // unit string is carried over without a check.
            bool isValidUnit = false;
            foreach (string str in ValidFlowUnits)
            {
                if (this.CalculatedUnitsStr == str)
                {
                    isValidUnit = true;
                    break;
                }
            }
            if (!isValidUnit)
            {
                this.CalculatedUnitsStr = ValidFlowUnits[0];
            }
        }
        public override string SectionName
        {
            get { return "!DPOINTS"; }
        }
        public override string[] CalculatedUnits
        {
            get
            {
                return ValidFlowUnits;
            }
        }
        /// <summary>
        /// Base parsing runs first and fills LevelUnitsStr and CalculatedUnitsStr. Only then are
        /// they checked: level units against the four literal codes and flow units against
        /// ValidFlowUnits.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            base.Parse(file, ref offset);
            Validate.CheckRange(LevelUnitsStr, "m", "ft", "mm", "in");
            Validate.CheckRange(CalculatedUnitsStr, CalculatedUnits);
        }
        /// <summary>
        /// Rebuilds through the enum constructor, so each unit string makes a round trip through
        /// GetLevelUnits and GetFlowUnits. A recognised string comes back unchanged.
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_DPOINTS(LevelPoint1, Calculated1, GetLevelUnits(LevelUnitsStr), GetFlowUnits(CalculatedUnitsStr), LevelPoints, Calculated);
        }
        /// <summary>
        /// Sealed, so the call from the default constructor cannot reach a further override.
        /// base.Clear runs first, and the two unit defaults are applied after it.
        /// </summary>
        public sealed override void Clear()
        {
            base.Clear();
            LevelUnitsStr  = "m";
            CalculatedUnitsStr = "m3s";
        }

        #region Properties
        /// <summary>
        /// Alias for the base Calculated1. The modified flag is raised only when the new item
        /// differs by !=.
        /// </summary>
        public DataItem FlowRate1 
        {
            get { return Calculated1; }
            set
            {
                if (value != Calculated1)
                {
                    Calculated1 = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Both accessors convert on every call. The setter compares enums, not strings, so a
        /// stored unrecognised string, which reads as IN, is left alone with no flag raised when IN
        /// is assigned.
        /// </summary>
        public EnumDPointsLevelUnits LevelUnits { get { return GetLevelUnits(LevelUnitsStr); }
            set
            {
                if (value != GetLevelUnits(LevelUnitsStr))
                {
                    LevelUnitsStr = GetLevelUnits(value);
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Same pattern as LevelUnits, except that unrecognised strings read as M3D.
        /// </summary>
        public EnumDPointsFlowRateUnits FlowRateUnits {
            get { return GetFlowUnits(CalculatedUnitsStr); }
            set
            {
                if (value != GetFlowUnits(CalculatedUnitsStr))
                {
                    CalculatedUnitsStr = GetFlowUnits(value);
                    IsModified = true;
                }
            }
        }
        public ModifiedList<double> FlowRates
        {
            get { return Calculated; }
            set
            {
                if (value != Calculated) { Calculated = value; IsModified = true; }
            }
        }
        #endregion
        #region Operators
        public static bool operator ==(SysProcSection_DPOINTS a, SysProcSection_DPOINTS b)
        {
            if (ReferenceEquals(a, null) &&
                ReferenceEquals(b, null))
            {
                return true;
            }
            if (ReferenceEquals(a, null) ||
                ReferenceEquals(b, null))
            {
                return false;
            }
            // The casts select the base class's operator. Comparing a and b as DPOINTS here would
            // call this operator again without end.
            return (SysProcSection_POINTS)a == (SysProcSection_POINTS)b;
        }
        public static bool operator !=(SysProcSection_DPOINTS a, SysProcSection_DPOINTS b)
        {
            return !(a == b);
        }
        #endregion
        #region Object Methods
        public override bool Equals(object obj)
        {
            // Returns false for null and for any object that is not a DPOINTS section, a plain
            // POINTS section included.
            if (!(obj is SysProcSection_DPOINTS)) { return false; }
            return (this == (SysProcSection_DPOINTS)obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
