using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class for History_Time_Change which inherits from HistoryEntryBase.
    /// </summary>
    public class History_Time_Change : HistoryEntryBase
    {
        /// <summary>
        /// Gets the new time.
        /// </summary>
        public DateTime NewTime { get; private set; }

        /// <summary>
        /// Create new History_Time_Change object.
        /// </summary>
        /// <param name="timeStamp">timeStamp of the object</param>
        /// <param name="newTime">new Time of the object</param>
        public History_Time_Change( DateTime timeStamp, DateTime newTime ) : base( timeStamp )
        {
            NewTime = newTime;
        }

        /// <summary>
        /// Translates the installation event to a string.
        /// </summary>
        /// <returns>text version of the object for specific object type</returns>
        public override string ToString()
        {
            // NewTime is the clock setting that was applied; the base TimeStamp is when the event
            // was recorded.
            return FLStrings.CM_TimeChangeFormat(NewTime);
        }
    }
}
