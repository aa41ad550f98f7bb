using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class for History_Rainfall which inherits from History_Entry_Base.
    /// </summary>
    public class History_Rainfall : HistoryEntryBase
    {
        /// <summary>
        /// Options for the unit.
        /// </summary>
        public enum Unit
        {
            /// <summary>
            /// Only inches and millimetres are defined; a raw value outside 0 and 1 is not checked.
            /// </summary>
            IN, MM
        }

        /// <summary>
        /// Gets the sysProcName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public double Value { get; private set; }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        public Unit Units { get; private set; }

        /// <summary>
        /// Gets the rollover hour.
        /// </summary>
        public int RolloverHour { get; private set; }

        /// <summary>
        /// Gets the rollover minute;
        /// </summary>
        public int RolloverMinute { get; private set; }

        /// <summary>
        /// Constructs the History_Rainfall object.
        /// </summary>
        /// <param name="timeStamp">Timestamp</param>
        /// <param name="value">rainfall value</param>
        /// <param name="units">units</param>
        /// <param name="rolloverHour">hour when the rainfall daily total resets</param>
        /// <param name="rolloverMinute">minute of the rain reset</param>
        /// <param name="sysprocName">sysprocName that the event occurred under</param>
        public History_Rainfall( DateTime timeStamp, double value, Unit units, int rolloverHour, int rolloverMinute, string sysprocName ) : base( timeStamp )
        {
            // Value is the rainfall setting measured in Units.
            Value = value;
            Units = units;
            RolloverHour = rolloverHour;
            RolloverMinute = rolloverMinute;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the saved event to a string.
        /// </summary>
        /// <returns>localized string</returns>
        public override string ToString()
        {
            // The hour and minute are passed separately and are not range-checked. For example 7
            // and 30 stand for a daily rollover at 07:30.
            return FLStrings.CM_Rainfall2Format(Value, Units, RolloverHour, RolloverMinute, SysprocName);
        }
    }
}
