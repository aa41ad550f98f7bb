using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class for History_Level_Adjust_Offset which inherits from History_Entry_Base.
    /// </summary>
    public class History_Level_Adjust_Offset : HistoryEntryBase
    {
        /// <summary>
        /// Private string of offset units.
        /// </summary>
        private readonly string OffsetUnits;

        /// <summary>
        /// Private string of AdjustedUnits; 
        /// </summary>
        private readonly string AdjustedUnits;

        /// <summary>
        /// Private string of Level Units.
        /// </summary>
        private readonly string LevelUnits;

        /// <summary>
        /// Gets the sysprocName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the Offset.
        /// </summary>
        public double Offset { get; private set; }

        /// <summary>
        /// Gets Adjusted.
        /// </summary>
        public double Adjusted { get; private set; }

        /// <summary>
        /// Gets Level
        /// </summary>
        public double Level { get; private set; }

        /// <summary>
        /// Construct the History_Level_Adjust object.
        /// </summary>
        /// <param name="timeStamp">timestamp</param>
        /// <param name="offset">offset</param>
        /// <param name="adjusted">adjusted</param>
        /// <param name="level">level</param>
        /// <param name="sysprocName">sysProc name</param>
        /// <param name="units">array of units</param>
        public History_Level_Adjust_Offset( DateTime timeStamp, double offset, double adjusted, double level, string sysprocName, string[] units ) : base( timeStamp )
        {
            Offset = offset;
            Adjusted = adjusted;
            Level = level;
            // The units array must hold at least three entries, in the order offset, adjusted,
            // level.
            OffsetUnits = units[0];
            AdjustedUnits = units[1];
            LevelUnits = units[2];
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>the localized string</returns>
        public override String ToString()
        {
            // When both the adjusted value and the level are zero, the event is treated as a plain
            // offset change and the short message is used; an adjustment that really results in
            // zero is shown the same way.
            if ( Adjusted == 0 && Level == 0 )
            {
                return FLStrings.CM_LevelAdjustOffsetFormat(Offset, SysprocName, OffsetUnits);
            }

            return FLStrings.CM_LevelAdjustOffset2Format(SysprocName, Offset, OffsetUnits, Adjusted, AdjustedUnits, Level, LevelUnits);
        }
    }
}
