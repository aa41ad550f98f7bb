using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Hw_Scan_Started.
    /// </summary>
    public class History_Hw_Scan_Started : HistoryEntryBase
    {
        /// <summary>
        /// Constructs the History_Hw_Scan_Started.
        /// </summary>
        /// <param name="timeStamp">timeStamp to create the object</param>
        public History_Hw_Scan_Started( DateTime timeStamp ) : base( timeStamp )
        {
        }

        /// <summary>
        /// Translates the saved event to a string.
        /// </summary>
        /// <returns>The localized string</returns>
        public override string ToString()
        {
            // This event carries no data beyond its timestamp, so the text is a fixed string.
            return FLStrings.CM_HwScanStarted;
        }
    }

    /// <summary>
    /// History_Hw_Scan_Failed.
    /// </summary>
    public class History_Hw_Scan_Failed : HistoryEntryBase
    {
        /// <summary>
        /// Constructs the History_Hw_Scan_Failed object.
        /// </summary>
        /// <param name="timeStamp">timeStamp to create the object</param>
        public History_Hw_Scan_Failed( DateTime timeStamp ) : base( timeStamp )
        {
        }

        /// <summary>
        /// Translates the pass fail to a string.
        /// </summary>
        /// <returns>The localized string</returns>
        public override string ToString()
        {
            // A failed scan records no reason, so only the fixed failure text can be shown.
            return FLStrings.CM_HwScanFailed;
        }
    }

    /// <summary>
    /// History_Hw_Scan_Completed.
    /// </summary>
    public class History_Hw_Scan_Completed : HistoryEntryBase
    {
        /// <summary>
        /// Constructs the History_Hw_Scan_Completed.
        /// </summary>
        /// <param name="timeStamp">timeStamp of the object</param>
        public History_Hw_Scan_Completed( DateTime timeStamp ) : base( timeStamp )
        {
        }

        /// <summary>
        /// Translates the pass fail to a string.
        /// </summary>
        /// <returns>The localized string</returns>
        public override string ToString()
        {
            // The completed event, like the started and failed events, has a timestamp only; the
            // three are matched up only by their order in the log.
            return FLStrings.CM_HwScanCompleted;
        }
    }
}
