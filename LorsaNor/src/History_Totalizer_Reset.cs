using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Totalizer_Reset.
    /// </summary>
    public class History_Totalizer_Reset : HistoryEntryBase
    {
        /// <summary>
        ///Whether the total is being provided.
        /// </summary>
        private readonly bool totalProvided;

        /// <summary>
        /// Total.
        /// </summary>
        private readonly double total;

        /// <summary>
        /// Total's units.
        /// </summary>
        private readonly string totalUnits;

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Constructs the object.
        /// </summary>
        /// <param name="timeStamp">timestamp</param>
        /// <param name="name">Name of the object.</param>
        /// <param name="hasTotal">Whether or not the event data contains auto reset total info</param>
        /// <param name="ttl">Total flow</param>
        /// <param name="units">Units of the total flow</param>
        public History_Totalizer_Reset( DateTime timeStamp, string name, bool hasTotal, double ttl, string[] units  ) : base( timeStamp )
        {
            Name = name;
            totalProvided = hasTotal;
            total = ttl;
            // Only index 1 of the units array is used, so the array must hold at least two entries
            // even when no total is given.
            totalUnits = units[1];
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object.</returns>
        public override string ToString()
        {
            string reset = FLStrings.CM_TotalizerResetFormat( Name );
            // The auto-reset total is added only when the event carried one; otherwise total and
            // totalUnits are not shown.
            if ( totalProvided )
            {
                reset += ". " + FLStrings.CM_TotalizerAutoResetTotalFormat( total, totalUnits );
            }

            return reset;
        }
    }
}
