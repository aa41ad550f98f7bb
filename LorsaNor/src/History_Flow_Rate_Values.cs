using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class track changes in flow conditions by tracking the contribution
    /// of each sensor included in the composite.  If only one sensor exists, the
    /// composite is identical to the sensor. With a composite the variable is the sum of the
    /// contributions from each sensor and the individual contributions are based
    /// on the following equation:  contribution = coefficient * PDepth^power
    /// </summary>
    public class History_Flow_Rate_Values : HistoryEntryBase
    {
        /// <summary>
        /// Gets the flow rate values array.
        /// </summary>
        /// <value>The values.</value>
        public double[] Values { get; private set; }
        /// <summary>
        /// Gets the name of the sysproc.
        /// </summary>
        /// <value>The name of the sysproc.</value>
        public string SysprocName { get; private set; }
        private readonly string[] Units;

        /// <summary>
        /// Five values are always kept; the units array must hold at least five items, since all
        /// five are read when printing.
        /// </summary>
        public History_Flow_Rate_Values(DateTime timeStamp, double v1, double v2, double v3,
            double v4, double v5, string sysprocName, string[] units)
            : base(timeStamp)
        {
            Values = new double[5];

            Values[0] = v1;
            Values[1] = v2;
            Values[2] = v3;
            Values[3] = v4;
            Values[4] = v5;

            Units = units;
            SysprocName = sysprocName;
        }

        public override string ToString()
        {
            // If every value is zero, only the name is shown and the units are never read.
            bool allZeroes = true;
            for (int i = 0; i < Values.Length; i++)
            {
                if (Values[i] != 0)
                {
                    allZeroes = false;
                    break;
                }
            }

            // When any value is nonzero, Units[0] through Units[4] are read, so an array shorter
            // than five throws here.
            if (allZeroes)
                return FLStrings.CM_FlowRateNameFormat(SysprocName);
            else
                return FLStrings.CM_FlowRateValuesFormat(Values[0], Values[1], Values[2], Values[3], Values[4],
                    SysprocName, Units[0], Units[1], Units[2], Units[3], Units[4]);
        }
    }
}
