using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks instances when an alarm is triggered.
    /// </summary>
    public class History_Alarm_Triggered : HistoryEntryBase
    {
        /// <summary>
        /// Gets the alarm number.
        /// </summary>
        /// <value>The alarm number.</value>
        public int AlarmNumber { get; private set; }

        /// <summary>
        /// Builds an entry holding only the number of the alarm that was triggered.
        /// </summary>
        public History_Alarm_Triggered(DateTime timeStamp, int alarmNumber)
            : base(timeStamp)
        {
            AlarmNumber = alarmNumber;
        }

        public override string ToString()
        {
            return FLStrings.CM_AlarmTriggeredFormat(AlarmNumber);
        }
    }
}
