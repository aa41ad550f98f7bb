using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Partial save by site index, which saved all the known values.
    /// </summary>
    public class History_Level_SavedB : HistoryEntryBase
    {
        /// <summary>
        /// Private variable for minimum units.
        /// </summary>
        private readonly string MinUnits;

        /// <summary>
        /// Private variable for maximum units.
        /// </summary>
        private readonly string MaxUnits;

        /// <summary>
        /// Gets the sysprocName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the blanking distance minimum.
        /// </summary>
        public double BlankingDistanceMinimum { get; private set; }

        /// <summary>
        /// Gets the blanking distance maximum.
        /// </summary>
        public double BlankingDistanceMaximum { get; private set; }

        /// <summary>
        /// Constructs the event.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the object.</param>
        /// <param name="blankingDistanceMinimum">Minimum blanking distance</param>
        /// <param name="blankingDistanceMaximum">Maximum blanking distance</param>
        /// <param name="sysprocName">sysprocName of the event.</param>
        /// <param name="units">Array of units</param>
        public History_Level_SavedB( DateTime timeStamp, double blankingDistanceMinimum,
            double blankingDistanceMaximum, string sysprocName, string[] units ) : base( timeStamp )
        {
            BlankingDistanceMinimum = blankingDistanceMinimum;
            BlankingDistanceMaximum = blankingDistanceMaximum;
            // Indexes 1 and 2 of the shared units array are read, so the array needs at least
            // three entries; index 0 is not used here.
            MinUnits = units[1];
            MaxUnits = units[2];
            SysprocName = sysprocName;
        }


        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object.</returns>
        public override string ToString()
        {
            // The minimum and maximum are passed with their own units, so the two values may be in
            // different units.
            return FLStrings.CM_LevelSavedBFormat(BlankingDistanceMinimum,
                BlankingDistanceMaximum,
                SysprocName,
                MinUnits,
                MaxUnits);
        }
    }
}
