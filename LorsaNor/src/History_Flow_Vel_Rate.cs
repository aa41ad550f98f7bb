using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class History_Flow_Vel_Rate which inherits from History_Entry_Base.
    /// </summary>
    public class History_Flow_Vel_Rate : HistoryEntryBase
    {
        /// <summary>
        /// Gets the rate.
        /// </summary>
        public int Rate { get; private set; }

        /// <summary>
        /// Gets the sysprocName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Constructs the History_Flow_Vel_Rate object.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the event</param>
        /// <param name="rate">Rate in seconds of the event</param>
        /// <param name="sysprocName">sysprocName that the event occurred under</param>
        public History_Flow_Vel_Rate( DateTime timeStamp, int rate, string sysprocName ) : base( timeStamp )
        {
            Rate = rate;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the installation event to a string.
        /// </summary>
        /// <returns>the localized string of the event</returns>
        public override string ToString()
        {
            // The rate goes through FormatSeconds, so set intervals show as names and other values
            // as plain seconds.
            return FLStrings.CM_FlowVelRateFormat(FormatSeconds(Rate), SysprocName);
        }
    }
}
