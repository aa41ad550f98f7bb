/*
 * Records three points of a datalogger's data push as history entries: start, failure and
 * completion. Each entry keeps the base timestamp and renders itself through ToString using
 * localized text from FLStrings. Only the failure entry holds state, a push status that picks
 * which message is shown and, when a reason applies, how it is worded.
 */
using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks when the datalogger starts pushing the data.
    /// </summary>
    public class History_Data_Push_Started : HistoryEntryBase
    {
        public History_Data_Push_Started(DateTime timeStamp)
            : base(timeStamp)
        {
        }

        public override string ToString()
        {
            return FLStrings.CM_DataPushStarted;
        }
    }

    /// <summary>
    /// This class tracks when the datalogger fails to push the data.
    /// </summary>
    public class History_Data_Push_Failed : HistoryEntryBase
    {
        /// <summary>
        /// This enumeration defines the possible data push status.
        /// </summary>
        public enum DpushStatus
        {
            DPUSH_STATUS_MODEM_LOCKED,
            DPUSH_MODEM_NO_SERVICE,
            DPUSH_STATUS_NO_CONNECT,
            DPUSH_MODEM_NOT_OK,
            DPUSH_BAD_CRC,
            DPUSH_BAD_HEADER,
            DPUSH_BAD_PKT_TYPE,
            DPUSH_BAD_SEQUENCE,
            DPUSH_STATUS_FAILED,
            DPUSH_BAD_CONFIG_NUM,
            DPUSH_FILE_ERROR,
            DPUSH_NO_CARRIER,
            DPUSH_STATUS_OK,
            DPUSH_GOOD_RESPONSE,
            DPUSH_NEW_CONFIG,
            DPUSH_NO_RESPONSE,
            DPUSH_LAST_DATA_PKT,
            DPUSH_ACK_RECEIVED,
            DPUSH_NOT_CONFIGURED
        };

        /// <summary>
        /// The constructor always overwrites this initializer, so the stored status is the caller's
        /// value.
        /// </summary>
        private readonly DpushStatus Status = DpushStatus.DPUSH_STATUS_OK;

        public History_Data_Push_Failed(DateTime timeStamp, DpushStatus status)
            : base(timeStamp)
        {
            Status = status;
        }

        public override string ToString()
        {
            // An OK status carries no reason, so the plain failure text is returned without any
            // detail appended.
            if (Status == DpushStatus.DPUSH_STATUS_OK)
            {
                return FLStrings.CM_DataPushFailed;
            }
            return FLStrings.CM_DataPushFailedReasonFormat(StatusAsString(Status));
        }

        private String StatusAsString(DpushStatus status)
        {
            // Only six statuses have their own localized text; every other status falls through to
            // the enum member name below.
            switch (status)
            {
                case DpushStatus.DPUSH_STATUS_NO_CONNECT:
                    return FLStrings.CM_DPush_Connect_Failed;
                case DpushStatus.DPUSH_BAD_CRC:
                    return FLStrings.CM_DPush_Bad_CRC;
                case DpushStatus.DPUSH_BAD_CONFIG_NUM:
                    return FLStrings.CM_DPush_Bad_Config_Number;
                case DpushStatus.DPUSH_NO_CARRIER:
                    return FLStrings.CM_DPush_No_Carrier;
                case DpushStatus.DPUSH_NOT_CONFIGURED:
                    return FLStrings.CM_DPush_Not_Configured;
                case DpushStatus.DPUSH_NO_RESPONSE:
                    return FLStrings.CM_DPush_No_Response;
            }
            // Here, for example, DPUSH_BAD_HEADER is shown literally as "DPUSH_BAD_HEADER", with
            // no translation.
            return status.ToString();
        }
    }

    /// <summary>
    /// This class tracks when the datalogger completes the data push.
    /// </summary>
    public class History_Data_Push_Completed : HistoryEntryBase
    {
        public History_Data_Push_Completed(DateTime timeStamp)
            : base(timeStamp)
        {
        }

        public override string ToString()
        {
            return FLStrings.CM_DataPushCompleted;
        }
    }
}
