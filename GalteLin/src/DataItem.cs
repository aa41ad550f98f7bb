/*
 * Stores one reading as three parallel arrays of timestamp, value and quality. A plain reading
 * holds one element and an edited reading holds two. Index 0 always keeps the reading as given.
 * Index 1 keeps the edited form: any part not edited is copied from index 0, and its quality is
 * set to 0.
 */
using System;

namespace GalteLin
{
    /**
     * This class holds three parallel arrays of timestamps, values, and quality integers,
     * optionally with a second, edited element alongside the original one
     */
    public class DataItem
    {
        public DataItem (DateTime timestamp, double value, int quality)
        {
            this.timestamp = new DateTime[] { timestamp };
            this.value = new double[] { value };
            this.quality = new int[] { quality };
        }

        /// <summary>
        /// Only the time is edited, so the value is repeated: an edit from 10:00 to 10:05 at 2.5
        /// gives timestamps {10:00, 10:05} and values {2.5, 2.5}.
        /// </summary>
        public DataItem (DateTime timestamp, double value, int quality, DateTime editedAcqusitionTime)
        {
            this.timestamp = new DateTime[] { timestamp, editedAcqusitionTime };
            this.value = new double[] { value, value };
            this.quality = new int[] { quality, 0 };
        }

        /// <summary>
        /// Only the value is edited, so the same timestamp is stored at both indexes.
        /// </summary>
        public DataItem (DateTime timestamp, double value, int quality, double editedReading)
        {
            this.timestamp = new DateTime[] { timestamp, timestamp };
            this.value = new double[] { value, editedReading };
            this.quality = new int[] { quality, 0 };
        }

        public DataItem (DateTime timestamp, double value, int quality, DateTime editedAcqusitionTime, double editedReading)
        {
            this.timestamp = new DateTime[] { timestamp, editedAcqusitionTime };
            this.value = new double[] { value, editedReading };
            this.quality = new int[] { quality, 0 };
        }

        public DateTime[] timestamp
        {
            get;
            set;
        }

        public double[] value
        {
            get;
            set;
        }

        public int[] quality
        {
            get;
            set;
        }

        public override string ToString ()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Loops over the quality length and writes x for a missing timestamp or value, since
            // the setters allow arrays of different lengths; an edited item prints as two
            // bracketed groups such as [t 2.5 1][t 3 0].
            for (int i = 0; i < quality.Length; ++i) {
                sb.Append("[");
                if (i < timestamp.Length) {
                    sb.Append(timestamp[i].ToString());
                }
                else {
                    sb.Append("x");
                }
                sb.Append(" ");
                if (i < value.Length) {
                    sb.Append(value[i]);
                }
                else {
                    sb.Append("x");
                }
                sb.Append(" ");
                if (i < quality.Length) {
                    sb.Append(quality[i]);
                }
                sb.Append("]");
            }

            return sb.ToString();
        }
    }
}
