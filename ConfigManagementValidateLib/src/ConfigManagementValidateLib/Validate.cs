/*
 * Static guards that return silently when a value is acceptable and otherwise throw
 * ArgumentOutOfRangeException, for an expected value, an inclusive range, or an allowed set.
 */
using System;

namespace ConfigManagementValidateLib
{
    public class Validate
    {
        public static void CheckValue<T>(T val, T eq) where T : IComparable
        {
            if (val.CompareTo(eq) != 0)
                throw new System.ArgumentOutOfRangeException(val.ToString() + " must be equal to " + eq?.ToString());
        }
        public static void CheckRange<T>(T val, T min, T max) where T : IComparable
        {
            // Both bounds are inclusive: with min 1 and max 10, val 10 passes and 11 throws.
            if ((val.CompareTo(min) < 0) || (val.CompareTo(max) > 0))
                throw new System.ArgumentOutOfRangeException(val.ToString() + " out of the allowed range of " + min?.ToString()
                    + " to " + max?.ToString());
        }
        /// <summary>
        /// Matches with Equals, so no IComparable is needed; an empty allowedVals always throws.
        /// </summary>
        public static void CheckRange<T>(T val, params T[] allowedVals)
        {
            foreach (var item in allowedVals)
            {
                if (val.Equals(item))
                    return;
            }
            string vals = "";
            // Joins allowed values with commas, so 1, 2, 3 gives "(1,2,3)"; null entries become
            // empty text.
            for (int i = 0; i < allowedVals.Length; i++)
            {
                vals += allowedVals[i]?.ToString();
                if (i < allowedVals.Length - 1)
                    vals += ",";
            }
            throw new System.ArgumentOutOfRangeException(val.ToString() + " out of the allowed set of (" + vals
                + ")");
        }
    }
}
