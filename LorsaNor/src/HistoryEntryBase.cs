/*
 * Defines the abstract base shared by every history entry. It stores the entry's timestamp, which
 * is set once in the constructor and only read afterward. It also offers a helper that turns a
 * count of seconds into a localized interval label. Derived entries pass their timestamp to this
 * constructor and call FormatSeconds when building their own text, such as rates and timeouts.
 */
using System;
using LorsaNor;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Base class for all history entries supported by this library.
    /// </summary>
    public abstract class HistoryEntryBase
    {
        /// <summary>
        /// Gets the timestamp of the history entry
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        /// <summary>
        /// Constructs the installation event base class.
        /// </summary>
        /// <param name="timeStamp">timestamp of the event</param>
        public HistoryEntryBase( DateTime timeStamp )
        {
            // TimeStamp has a private setter, so this constructor is the only place it is
            // assigned, and subclasses cannot change it later.
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Translates the specified number of seconds into the appropriate string.
        /// </summary>
        /// <param name="seconds">seconds to format</param>
        /// <returns>BrasaVia.FLStrings.TS_* constant, or seconds if not a constant</returns>
        public string FormatSeconds( int seconds )
        {
            // Only exact matches get a label, so 3600 returns TS_1Hour. A value between two cases,
            // such as 45, falls through to default and comes back as "45".
            switch ( seconds )
            {
                // Zero maps to the Off label rather than to a zero-length duration.
                case 0:
                    return BrasaVia.FLStrings.TS_Off;
                case 15:
                    return BrasaVia.FLStrings.TS_15Seconds;
                case 30:
                    return BrasaVia.FLStrings.TS_30Seconds;
                case 60:
                    return BrasaVia.FLStrings.TS_1Minute;
                case 120:
                    return BrasaVia.FLStrings.TS_2Minutes;
                case 300:
                    return BrasaVia.FLStrings.TS_5Minutes;
                case 900:
                    return BrasaVia.FLStrings.TS_15Minutes;
                case 1800:
                    return BrasaVia.FLStrings.TS_30Minutes;
                case 3600:
                    return BrasaVia.FLStrings.TS_1Hour;
                case 7200:
                    return BrasaVia.FLStrings.TS_2Hours;
                case 14400:
                    return BrasaVia.FLStrings.TS_4Hours;
                case 21600:
                    return BrasaVia.FLStrings.TS_6Hours;
                case 28800:
                    return BrasaVia.FLStrings.TS_8Hours;
                case 43200:
                    return BrasaVia.FLStrings.TS_12Hours;
                case 86400:
                    return BrasaVia.FLStrings.TS_24Hours;
                case 172800:
                    return BrasaVia.FLStrings.TS_2Days;
                case 259200:
                    return BrasaVia.FLStrings.TS_3Days;
                case 345600:
                    return BrasaVia.FLStrings.TS_4Days;
                case 432000:
                    return BrasaVia.FLStrings.TS_5Days;
                case 518400:
                    return BrasaVia.FLStrings.TS_6Days;
                case 604800:
                    return BrasaVia.FLStrings.TS_1Week;
                case 1209600:
                    return BrasaVia.FLStrings.TS_2Weeks;
                case 1814400:
                    return BrasaVia.FLStrings.TS_3Weeks;
                case 2419200:
                    return BrasaVia.FLStrings.TS_4Weeks;
                // -1 is a sentinel outside the range of real durations that selects the Monthly
                // label, so it is never shown as a negative number.
                case -1:
                    return BrasaVia.FLStrings.TS_Monthly;
                // Any unlisted value, including other negatives, is returned as bare digits with
                // no unit; for example, 10 gives "10".
                default:
                    return seconds.ToString();
            }
        }
    }
}
