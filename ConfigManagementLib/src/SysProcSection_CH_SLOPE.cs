using System;
using ConfigManagementSPALib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !CH_SLOPE section
    /// </summary>
    public class SysProcSection_CH_SLOPE : SysProcSectionBase
    {
        #region Section Name Constants

        /// <summary>
        /// Section name
        /// </summary>
        public override string SectionName { get { return "!CH_SLOPE"; } }

        #endregion

        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public SysProcSection_CH_SLOPE()
        {
            // The cleared state is a disabled flag with a slope of 0.0.
            Clear();
        }

        /// <summary>
        /// Construction with component values
        /// </summary>
        public SysProcSection_CH_SLOPE(bool enabledFlag, double slopeValue)
        {
            // Stores both values as given, with no range check and without touching the modified
            // flag.
            _enabledFlag = enabledFlag;
            _slopeValue = slopeValue;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Parse !CH_SLOPE section.
        /// Sets internal data from configuration text.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // The data line is the flag, a comma, then the slope. ToString writes the same order
            // through FormatBool and FormatDataValueDouble.
            _enabledFlag = ParseBool(file, ref offset);
            ParseComma(file, ref offset);
            _slopeValue = ParseDataValue(file, ref offset);
            ParseNL(file, ref offset);
        }

        /// <summary>
        /// Make a copy of the object
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            // The copy carries both values but not the modified flag.
            return new SysProcSection_CH_SLOPE(_enabledFlag, _slopeValue);
        }

        /// <summary>
        /// Convert internal data to text for eventual output to file
        /// </summary>
        public override string ToString()
        {
            // Produces two lines: the section name, then the flag and slope separated by a comma.
            return SectionName + "\n" +
                   ConfigFormat.FormatBool(_enabledFlag) + "," + ConfigFormat.FormatDataValueDouble(_slopeValue) + "\n";
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Enabled flag
        /// </summary>
        private bool _enabledFlag;

        /// <summary>
        /// Slope value
        /// </summary>
        private double _slopeValue;

        /// <summary>
        /// Clear internal data
        /// </summary>
        public sealed override void Clear()
        {
            _enabledFlag = false;
            _slopeValue = 0.0;
        }

        /// <summary>
        /// CH_SLOPE.EnabledFlag
        /// </summary>
        public bool EnabledFlag { get { return _enabledFlag; } set { if (value != _enabledFlag) { _enabledFlag = value; IsModified = true; } } }

        /// <summary>
        /// CH_SLOPE.SlopeValue
        /// </summary>
        public double SlopeValue { get { return _slopeValue; } set { if (value != _slopeValue) { _slopeValue = value; IsModified = true; } } }

        #endregion

        #region Operators

        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(SysProcSection_CH_SLOPE a, SysProcSection_CH_SLOPE b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            // The slope is compared exactly with ==, so any difference in the double counts.
            return
                (a._enabledFlag == b._enabledFlag) &&
                (a._slopeValue == b._slopeValue);
        }

        /// <summary>
        /// Compare two objects for inequality (not same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(SysProcSection_CH_SLOPE a, SysProcSection_CH_SLOPE b)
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
            // if parameter cannot be cast to SysProcSection_CH_SLOPE return false:
            if (!(obj is SysProcSection_CH_SLOPE)) return false;

            // else return value based on values, not reference equality
            return this == (SysProcSection_CH_SLOPE)obj;
        }

        /// <summary>
        /// Base class GetHashCode override
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Only the slope feeds the hash. This stays consistent with ==, but an enabled and a
            // disabled section with the same slope share a hash.
            return
                _slopeValue.GetHashCode();
        }

        #endregion       
    }
}
