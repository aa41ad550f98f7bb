using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Modbus_Device_Saved.
    /// </summary>
    public class History_Modbus_Device_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the address.
        /// </summary>
        public int Address { get; private set; }

        /// <summary>
        /// Gets the retries.
        /// </summary>
        public int Retries { get; private set; }

        /// <summary>
        /// Gets the timeout.
        /// </summary>
        public int Timeout { get; private set; }

        /// <summary>
        /// Gets the device.
        /// </summary>
        public String Device { get; private set; }

        /// <summary>
        /// Construct a History_Modbus_Device_Saved object.
        /// </summary>
        /// <param name="timeStamp">timestamp</param>
        /// <param name="address">address</param>
        /// <param name="retries">retries</param>
        /// <param name="timeout">Timeout</param>
        /// <param name="device">device</param>
        public History_Modbus_Device_Saved( DateTime timeStamp, int address, int retries, int timeout, String device )
            : base( timeStamp )
        {
            Address = address;
            Retries = retries;
            Timeout = timeout;
            Device = device;
        }


        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object</returns>
        public override String ToString()
        {
            // Only the timeout goes through FormatSeconds, so 30 shows as the 30-seconds string
            // and other values as plain digits; the address and retries are shown as numbers.
            return FLStrings.CM_ModbusDeviceSavedFormat( Address, Retries, FormatSeconds( Timeout ), Device );
        }
    }
}
