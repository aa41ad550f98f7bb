using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Report_Saved.
    /// </summary>
    public class History_Report_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the porcess number.
        /// </summary>
        public int ProcessNumber { get; private set; }

        /// <summary>
        /// Gets the interval.
        /// </summary>
        public long Interval { get; private set; }

        /// <summary>
        /// Gets the time.
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        /// Gets the measurement.
        /// </summary>
        public String Measurements { get; private set; }

        /// <summary>
        /// Construct new History_Report_Saved object.
        /// </summary>
        /// <param name="timeStamp">event timestamp</param>
        /// <param name="processNumber">prorcess number</param>
        /// <param name="interval">interval</param>
        /// <param name="time">time</param>
        /// <param name="measurements">measurements</param>
        public History_Report_Saved( DateTime timeStamp, int processNumber, long interval, DateTime time, String measurements  ) : base( timeStamp )
        {
            ProcessNumber = processNumber;
            Interval = interval;
            Time = time;
            Measurements = measurements;
        }

        /// <summary>
        /// Translates the object to a Strng.
        /// </summary>
        /// <returns>String formatted version of the object.</returns>
        public override String ToString()
        {
            // Interval is cast from long to int before formatting. Values above int.MaxValue wrap
            // around, and -1 shows as monthly.
            return FLStrings.CM_ReportSavedFormat(ProcessNumber, FormatSeconds((int)Interval), Time) + ": " + Measurements;
        }
    }
}
