using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks when the datalogger is powered down.
    /// </summary>
    public class History_Powered_Down : HistoryEntryBase
    {
        /// <summary>
        /// This entry carries only its time stamp.
        /// </summary>
        public History_Powered_Down(DateTime timeStamp)
            : base(timeStamp)
        {
        }

        public override string ToString()
        {
            return FLStrings.CM_PoweredDown;
        }
    }
}
