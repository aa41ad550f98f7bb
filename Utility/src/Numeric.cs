using System;
using System.Globalization;

namespace Utility
{
    /// <summary>
    /// Provides locally significant formatting for single/double to string conversions.
    /// </summary>
    public class Numeric
    {
        /// <summary>
        /// Truncates the value to the specified decimal precision and checks whether
        /// the result is a whole number.
        /// </summary>
        /// <param name="v">The value to examine.</param>
        /// <param name="precision">The decimal precision to examine for.</param>
        /// <returns>true if the value truncated to the specified precision is a whole
        /// number, otherwise false.</returns>
        public static bool IsInteger(double v, long precision)
        {
            decimal v2 = Convert.ToDecimal(v);
            decimal precision2 = Convert.ToDecimal(precision);
            // With v = 2.00000001 and precision 10^7, truncating gives 2, so the value counts as
            // whole.
            decimal rounded = decimal.Truncate(v2 * precision2) / precision2;

            return (rounded == decimal.Truncate(rounded));
        }

        /// <summary>
        /// Formats a single precision floating point number to string with single
        /// precision rounding.
        /// </summary>
        /// <param name="v">The value to round.</param>
        /// <returns>The rounded single precision floating point as a string.</returns>
        public static string FormatSingle(double v)
        {
            // A precision of 10^7 gives 7 significant digits through the "G7" format; double
            // precision uses 10^16, which gives "G16".
            return Format(v, 10000000);
        }

        /// <summary>
        /// Formats a double precision floating point number to string with double
        /// precision rounding.
        /// </summary>
        /// <param name="v">The value to round.</param>
        /// <returns>The rounded double precision floating point as a string.</returns>
        public static string FormatDouble(double v)
        {
            return Format(v, 10000000000000000);
        }

        /// <summary>
        /// Formats the double to string, during the formatting process, it will also round
        /// within the bounds of the specified decimal precision.
        /// </summary>
        /// <param name="v">The value to format.</param>
        /// <param name="precision">The decimal precision to examine for and to
        /// round too.</param>
        /// <returns>The formatted value as a string.</returns>
        public static string Format(double v, long precision)
        {
            CultureInfo enUs = new CultureInfo("en-US");
            try
            {
                string locStr;

                if (IsInteger(v, precision))
                {
                    // Convert.ToDecimal throws OverflowException for values beyond decimal's
                    // range, and NaN or infinity also end up in the fallback below.
                    double rounded = Convert.ToDouble( decimal.Truncate(Convert.ToDecimal(v) * Convert.ToDecimal(precision)) / Convert.ToDecimal(precision));
                    return String.Format(enUs, "{0:F0}", rounded);
                }
                // The format is always en-US, so the decimal separator is '.' whatever the
                // culture.
                locStr = "{0:G" + ((int)Math.Log10(precision)).ToString() + "}";
                return String.Format(enUs, locStr, v);
            }
            catch (Exception ex)
            {
                Logger.LogDebug(String.Format("v={0}  precision={1}  e={2}", v, precision, ex));
            }
            return String.Format(enUs, "{0}", v);
        }
    }
}
