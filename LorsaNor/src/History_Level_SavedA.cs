using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Partial save by user. Other values are obtained from History_Level_SavedB.
    /// </summary>
    public class History_Level_SavedA : HistoryEntryBase
    {
        /// <summary>
        /// Gets the PurgeInterval.
        /// </summary>
        public int PurgeInterval { get; private set; }

        /// <summary>
        /// Gets the SysproccName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Constructs the object obtained from the event.
        /// </summary>
        /// <param name="timeStamp">timeStamp of the object.</param>
        /// <param name="purgeInterval">Purge interval (used only for sites using velocity)</param>
        /// <param name="sysprocName">sysprocName of the event.</param>
        public History_Level_SavedA( DateTime timeStamp, int purgeInterval, string sysprocName ) : base( timeStamp )
        {
            // The purge interval applies only to sites that use velocity, but it is stored for
            // every site.
            PurgeInterval = purgeInterval;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object.</returns>
        public override string ToString()
        {
            // PurgeInterval is passed as a raw count and is not run through FormatSeconds, unlike
            // the logging rates.
            return FLStrings.CM_LevelSavedAFormat(PurgeInterval, SysprocName);
        }
    }
}
