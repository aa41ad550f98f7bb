// Telnovex.Shared.NumericFormat is held by no part of the suite; written here for its callers
// (SysProcSection_CONV, _LBC, _MV), which format a double with a printf-style "%.<n>f" or
// "%.<n>e" pattern.
using System.Globalization;

namespace Telnovex.Shared
{
    public static class NumericFormat
    {
        /// <summary>
        /// Formats the value with the fixed decimals of a "%.<n>f" pattern ("%.5f" gives 1.23457),
        /// or the mantissa decimals and three-digit exponent of a "%.<n>e" pattern ("%.15e" gives
        /// 1.234567800000000e+000), always with '.' as the decimal separator, which is what the
        /// section parsers read.
        /// </summary>
        public static string ConvertDoubleToString(double value, string format)
        {
            string decimals = format.Substring(format.IndexOf('.') + 1);
            string specifier = decimals.EndsWith("e") ? "e" : "F";
            return value.ToString(specifier + decimals.TrimEnd('f', 'e'), CultureInfo.InvariantCulture);
        }
    }
}
