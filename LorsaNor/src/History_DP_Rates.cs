using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_DP_Rates
    /// </summary>
    public class History_DP_Rates : HistoryEntryBase
    {
        /// <summary>
        /// Time Sync Options
        /// </summary>
        /// <remarks>
        /// Int cast'able.
        /// </remarks>
        public enum SyncType
        {
            UNSET = -1,
            DISABLED = 0,
            ENABLED
        };

        /// <summary>
        /// Gets sysprocName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the primary rate.
        /// </summary>
        public int PrimaryRate { get; private set; }

        /// <summary>
        /// Gets the secondary rate.
        /// </summary>
        public int SecondaryRate { get; private set; }

        /// <summary>
        /// Gets the syncType.
        /// </summary>
        public SyncType SyncTime { get; private set; }

        /// <summary>
        /// Construct the History_DP_Rates object.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the object</param>
        /// <param name="primaryRate">Primary rate in seconds</param>
        /// <param name="secondaryRate">Secondary rate in seconds</param>
        /// <param name="compressed">Deprecated parameter that is no longer needed</param>
        /// <param name="sync">Whether or not the sync flag is set in the event</param>
        /// <param name="sysprocName">The sysprocName that this event occurred under</param>
        public History_DP_Rates( DateTime timeStamp, int primaryRate, int secondaryRate, bool compressed,
            SyncType sync, string sysprocName ) : base( timeStamp )
        {
            // The compressed argument is accepted but never stored or shown.
            PrimaryRate = primaryRate;
            SecondaryRate = secondaryRate;
            SyncTime = sync;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the installation event to a string.
        /// </summary>
        /// <returns>the localized string</returns>
        public override string ToString()
        {
            // Should only ever be enabled or disabled
            string returnString = FLStrings.CM_DPRatesFormat(FormatSeconds(PrimaryRate),
                FormatSeconds(SecondaryRate),
                SysprocName);

            // UNSET leaves out the synchronize-time clause, so events that carry no sync flag show
            // only the rates.
            if ( SyncTime != SyncType.UNSET )
            {
                // Only DISABLED or ENABLED reach this line, and the clause is joined to the rates
                // text with a full stop.
                returnString += ".  " + FLStrings.CM_DPSynchronizeTimeFormat(SyncTime);
            }

            return returnString;
        }
    }
}
