using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks saved alarm properties.
    /// </summary>
    public class History_Alarm_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The identifier.</value>
        public int ID { get; private set; }
        /// <summary>
        /// Gets the retry interval.
        /// </summary>
        /// <value>The retry interval.</value>
        public int RetryInterval { get; private set; }
        /// <summary>
        /// Gets the number of retries.
        /// </summary>
        /// <value>The number of retries.</value>
        public int NumberOfRetries { get; private set; }
        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        /// <value>The name of the trigger.</value>
        public string TriggerName { get; private set; }
        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; private set; }

        /// <summary>
        /// The retry interval is whole seconds; it is turned into text only when the entry is
        /// printed.
        /// </summary>
        public History_Alarm_Saved(DateTime timeStamp, int id, int retryInterval,
            int numberOfRetries, string triggerName, string message)
            : base(timeStamp)
        {
            ID = id;
            RetryInterval = retryInterval;
            NumberOfRetries = numberOfRetries;
            TriggerName = triggerName;
            Message = message;
        }

        public override string ToString()
        {
            // Only the retry interval goes through FormatSeconds; the number of retries is shown
            // as a plain count.
            return FLStrings.CM_AlarmSavedFormat(ID, FormatSeconds(RetryInterval), NumberOfRetries, TriggerName, Message);
        }
    }

    /// <summary>
    /// This class tracks alarms sent to the server.
    /// </summary>
    public class History_Alarm_Server_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the alarm identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int ID { get; private set; }
        /// <summary>
        /// Gets the group number.
        /// </summary>
        /// <value>The group number.</value>
        public int GroupNumber { get; private set; }

        /// <summary>
        /// Builds an entry recording which server group an alarm is sent to.
        /// </summary>
        public History_Alarm_Server_Saved(DateTime timeStamp, int id, int groupNumber)
            : base(timeStamp)
        {
            ID = id;
            GroupNumber = groupNumber;
        }

        public override string ToString()
        {
            return FLStrings.CM_AlarmServerSavedFormat(ID, GroupNumber);
        }
    }

    /// <summary>
    /// This class tracks alarms conveyed through SMS.
    /// </summary>
    public class History_Alarm_SMS_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the alarm identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int ID { get; private set; }
        /// <summary>
        /// Gets the phone numbers that will receive the alarm.
        /// </summary>
        /// <value>The phone numbers.</value>
        public string[] PhoneNumbers { get; private set; }

        /// <summary>
        /// The phone number array is kept by reference, not copied, and must not be null when the
        /// entry is printed.
        /// </summary>
        public History_Alarm_SMS_Saved(DateTime timeStamp, int id, string[] phoneNumbers)
            : base(timeStamp)
        {
            ID = id;
            PhoneNumbers = phoneNumbers;
        }

        public override string ToString()
        {
            // Each number is followed by a single space, so the list ends with a trailing space
            // and an empty array gives an empty string.
            String numbers = "";
            foreach (String s in PhoneNumbers)
                numbers += s + " ";

            // The joined numbers go to the format as a single string.
            return FLStrings.CM_AlarmSMSSavedFormat(ID, numbers);
        }
    }

    /// <summary>
    /// This class tracks alarms conveyed through TAP.
    /// </summary>
    public class History_Alarm_Tap_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the alarm identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int ID { get; private set; }
        /// <summary>
        /// The serial settings are kept as the enum values passed in.
        /// </summary>
        public ComParameters.Data Data { get; private set; }
        public ComParameters.Parity Parity { get; private set; }
        public ComParameters.StopBits StopBits { get; private set; }
        public String[] PhoneNumbers { get; private set; }

        /// <summary>
        /// The phone number array is kept by reference and must not be null when the entry is
        /// printed.
        /// </summary>
        public History_Alarm_Tap_Saved(DateTime timeStamp, int id, ComParameters.Data data, ComParameters.Parity parity, ComParameters.StopBits stopBits, String[] phoneNumbers)
            : base(timeStamp)
        {
            ID = id;
            this.Data = data;
            Parity = parity;
            StopBits = stopBits;
            PhoneNumbers = phoneNumbers;
        }

        public override string ToString()
        {
            // Each number is followed by one space, as in the SMS entry, so a trailing space
            // remains.
            String numbers = "";
            foreach (String s in PhoneNumbers)
                numbers += s + " ";

            return FLStrings.CM_AlarmTAPSavedFormat(ID, Data, Parity, StopBits, numbers);
        }
    }
}
