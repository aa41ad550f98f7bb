using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks instances of a low battery.
    /// </summary>
    public class History_Low_Battery_Detected : HistoryEntryBase
    {
        /// <summary>
        /// This entry carries only its time stamp.
        /// </summary>
        public History_Low_Battery_Detected(DateTime timeStamp)
            : base(timeStamp)
        {
        }

        public override string ToString()
        {
            return FLStrings.CM_LowBatteryDetected;
        }
    }
}
