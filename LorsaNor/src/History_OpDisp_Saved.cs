using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_OpDisp_Saved.
    /// </summary>
    public class History_OpDisp_Saved : HistoryEntryBase
    {
        /// <summary>
        /// 0x00 = measure, 0x01 = graph.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// The members start at 1, so Measure is 1 and Graph is 2, although the summary above
            /// lists 0 and 1.
            /// </summary>
            Measure = 1,
            Graph
        }

        /// <summary>
        /// Gets the operator display mode.
        /// </summary>
        public Mode DisplayMode { get; private set; }

        /// <summary>
        /// Gets the measurement.
        /// </summary>
        public String Measurements { get; private set; }

        /// <summary>
        /// Construct new History_OpDisp_Saved object.
        /// </summary>
        /// <param name="timeStamp">timestamp</param>
        /// <param name="mode">Mode of display.</param>
        /// <param name="measurements">Measurements</param>
        public History_OpDisp_Saved( DateTime timeStamp, Mode mode, String measurements ) : base ( timeStamp )
        {
            DisplayMode = mode;
            Measurements = measurements;
        }

        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>Localized string</returns>
        public override String ToString()
        {
            // The measurements text is added after the localized mode with ": ", outside the
            // format string.
            return FLStrings.CM_OpDispSavedFormat(DisplayMode) + ": " + Measurements;
        }
    }
}
