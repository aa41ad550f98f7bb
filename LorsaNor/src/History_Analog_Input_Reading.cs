using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Analog_Input_Reading.
    /// </summary>
    public class History_Analog_Input_Reading : HistoryEntryBase
    {
        /// <summary>
        /// Gets the sysprocName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the reading at 100%.
        /// </summary>
        public double ReadingAt100 { get; private set; }

        /// <summary>
        /// Gets the reading at 0%.
        /// </summary>
        public double ReadingAt0 { get; private set; }

        /// <summary>
        /// Constructs History_Analog_Input_Reading object.
        /// </summary>
        /// <param name="timeStamp">Timestamp</param>
        /// <param name="readingAt100">The Reading at 100 percent in mA.</param>
        /// <param name="readingAt0">The Reading at 0 percent in mA.</param>
        /// <param name="sysprocName">The sysprocName that this event occurred under.</param>
        public History_Analog_Input_Reading( DateTime timeStamp, double readingAt100, double readingAt0, string sysprocName ) : base( timeStamp )
        {
            // Both readings are current values in mA.
            ReadingAt100 = readingAt100;
            ReadingAt0 = readingAt0;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the saved event to a string.
        /// </summary>
        /// <returns>the localized string</returns>
        public override string ToString()
        {
            // The format takes the 100% reading before the 0% reading, in the same order as the
            // constructor arguments.
            return FLStrings.CM_AnalogInputReadingFormat(SysprocName, ReadingAt100, ReadingAt0);
        }
    }
}
