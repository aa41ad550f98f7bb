using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_FSCK_Started.
    /// </summary>
    public class History_FSCK_Started : HistoryEntryBase
    {
        /// <summary>
        /// Constructs the History_FSCK_Started object.
        /// </summary>
        /// <param name="timeStamp">timeStamp to create the object</param>
        public History_FSCK_Started( DateTime timeStamp ) : base( timeStamp )
        {
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object</returns>
        public override String ToString()
        {
            // This event holds only a timestamp, so the text is fixed.
            return FLStrings.CM_FSCKStarted;
        }
    }

    /// <summary>
    /// History_FSCK_Failed.
    /// </summary>
    public class History_FSCK_Failed : HistoryEntryBase
    {
        /// <summary>
        /// Constructs the History_FSCK_Failed object.
        /// </summary>
        /// <param name="timeStamp">timeStamp to create the object</param>
        public History_FSCK_Failed( DateTime timeStamp ) : base( timeStamp )
        {
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object</returns>
        public override String ToString()
        {
            // The failure event records no details, only a fixed message.
            return FLStrings.CM_FSCKFailed;
        }
    }

    /// <summary>
    /// History_FSCK_Completed.
    /// </summary>
    public class History_FSCK_Completed : HistoryEntryBase
    {
        /// <summary>
        /// Constructs the History_FSCK_Completed.
        /// </summary>
        /// <param name="timeStamp">timeStamp to create the object</param>
        public History_FSCK_Completed( DateTime timeStamp ) : base( timeStamp )
        {
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object</returns>
        public override String ToString()
        {
            // The started, failed and completed events are separate entries; nothing here links
            // them to one run.
            return FLStrings.CM_FSCKCompleted;
        }
    }
}
