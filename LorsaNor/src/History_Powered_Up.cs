using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks when the datalogger is powered up.
    /// </summary>
    public class History_Powered_Up : HistoryEntryBase
    {
        /// <summary>
        /// This entry carries only its time stamp.
        /// </summary>
        public History_Powered_Up(DateTime timeStamp)
            : base(timeStamp)
        {
        }

        public override string ToString()
        {
            return FLStrings.CM_PoweredUp;
        }
    }
}
