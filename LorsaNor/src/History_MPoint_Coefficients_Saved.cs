using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks the values of the coefficients used for averaging measurements.
    /// </summary>
    public class History_MPoint_Coefficients_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the coefficient1.
        /// </summary>
        /// <value>The coefficient1.</value>
        public double Coefficient1 { get; private set; }
        /// <summary>
        /// Gets the coefficient2.
        /// </summary>
        /// <value>The coefficient2.</value>
        public double Coefficient2 { get; private set; }
        /// <summary>
        /// Gets the coefficient3.
        /// </summary>
        /// <value>The coefficient3.</value>
        public double Coefficient3 { get; private set; }
        /// <summary>
        /// Gets the spectral averages.
        /// </summary>
        /// <value>The spectral averages.</value>
        public int SpectralAverages { get; private set; }
        /// <summary>
        /// Gets the re home count.
        /// </summary>
        /// <value>The re home count.</value>
        public int ReHomeCount { get; private set; }
        /// <summary>
        /// Gets the name of the sysproc.
        /// </summary>
        /// <value>The name of the sysproc.</value>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Builds an entry holding the averaging coefficients and counts for one sysproc.
        /// </summary>
        public History_MPoint_Coefficients_Saved(DateTime timeStamp, double coefficient1,
            double coefficient2, double coefficient3, int spectralAverages, int reHomeCount, string sysprocName)
            : base(timeStamp)
        {
            Coefficient1 = coefficient1;
            Coefficient2 = coefficient2;
            Coefficient3 = coefficient3;
            SpectralAverages = spectralAverages;
            ReHomeCount = reHomeCount;
            SysprocName = sysprocName;
        }

        public override string ToString()
        {
            // The name comes first in the format, unlike the constructor, which takes it last.
            return FLStrings.CM_MPointCoefficientsSavedFormat(SysprocName, Coefficient1, Coefficient2, Coefficient3, SpectralAverages, ReHomeCount);
        }
    }

}
