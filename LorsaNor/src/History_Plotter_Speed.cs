using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Plotter_Speed.
    /// </summary>
    public class History_Plotter_Speed : HistoryEntryBase
    {
        /// <summary>
        /// Private variable for units.
        /// </summary>
        private readonly string Units;

        /// <summary>
        /// Gets sysprocName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets speed.
        /// </summary>
        public double Speed { get; private set; }

        /// <summary>
        /// Construct new History_Plotter_Speed object.
        /// </summary>
        /// <param name="timeStamp">timestamp</param>
        /// <param name="speed">double of speed</param>
        /// <param name="sysprocName">sysproc name</param>
        /// <param name="units">string array of units</param>
        public History_Plotter_Speed( DateTime timeStamp, double speed, string sysprocName, string[] units )
            : base( timeStamp )
        {
            Speed = speed;
            SysprocName = sysprocName;
            // Only the first entry of the units array is used, so the array must hold at least one
            // item or an IndexOutOfRangeException is thrown.
            Units = units[0];
        }

        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>string of the object type</returns>
        public override string ToString()
        {
            // Speed is passed as a raw double, so any rounding is left to the format string.
            return FLStrings.CM_PlotterSpeedFormat(SysprocName, Speed, Units);
        }
    }
}
