using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Level_Adjust_Time.
    /// </summary>
    public class History_Level_Adjust_Time : HistoryEntryBase
    {
        /// <summary>
        /// Gets the sysprocName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the time.
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        /// Construct new History_Level_Adjust_Time object.
        /// </summary>
        /// <param name="timeStamp">event timestamp</param>
        /// <param name="time">duration</param>
        /// <param name="sysprocName">sysproc name</param>
        public History_Level_Adjust_Time( DateTime timeStamp, DateTime time, string sysprocName ) : base( timeStamp )
        {
            // Time holds a duration stored as a DateTime, so only its time-of-day part has
            // meaning.
            Time = time;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>String formatted version of the object</returns>
        public override String ToString()
        {
            return FLStrings.CM_LevelAdjustTimeFormat(Time, SysprocName);
        }
    }
}
