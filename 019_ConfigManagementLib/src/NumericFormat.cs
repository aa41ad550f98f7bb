// Telnovex.Shared.NumericFormat is held by no part of the suite; written here for its callers
// (SysProcSection_CONV, _LBC, _MV), which format a double with a printf-style "%.<n>f" pattern.
using System.Globalization;

namespace Telnovex.Shared
{
    public static class NumericFormat
    {
        /// <summary>
        /// Formats the value with the fixed decimals of a "%.<n>f" pattern ("%.5f" gives 1.23457),
        /// always with '.' as the decimal separator, which is what the section parsers read.
        /// </summary>
        public static string ConvertDoubleToString(double value, string format)
        {
            string decimals = format.Substring(format.IndexOf('.') + 1).TrimEnd('f');
            return value.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }
    }
}
