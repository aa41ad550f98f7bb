using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks when there was a bubble system error.
    /// </summary>
    public class History_Bubble_System_Error : HistoryEntryBase
    {
        /// <summary>
        /// This entry carries only its time stamp.
        /// </summary>
        public History_Bubble_System_Error(DateTime timeStamp)
            : base(timeStamp)
        {
        }

        public override string ToString()
        {
            return FLStrings.CM_BubbleSystemError;
        }
    }
}
