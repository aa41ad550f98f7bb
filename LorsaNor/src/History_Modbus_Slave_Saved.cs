using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks properties of the Modbus slave device.
    /// </summary>
    public class History_Modbus_Slave_Saved : HistoryEntryBase
    {
        /// <summary>
        /// This enumeration defines the possible Modbus protocols.
        /// </summary>
        public enum Prot
        {
            /// <summary>
            /// This value represents the ASCII protocol.
            /// </summary>
            ASCII = 0,
            /// <summary>
            /// This value represents the RTU protocol.
            /// </summary>
            RTU = 1
        };

        /// <summary>
        /// Gets the device identifier.
        /// </summary>
        /// <value>The device identifier.</value>
        public int DeviceID { get; private set; }
        /// <summary>
        /// Gets the Modbus slave protocol.
        /// </summary>
        /// <value>The protocol.</value>
        public Prot Protocol { get; private set; }
        /// <summary>
        /// Gets the baud rate.
        /// </summary>
        /// <value>The baud rate.</value>
        public int BaudRate { get; private set; }
        /// <summary>
        /// Gets the modbus slave data byte type.
        /// </summary>
        /// <value>The data.</value>
        public ComParameters.Data Data { get; private set; }
        /// <summary>
        /// Gets the modbus slave parity type.
        /// </summary>
        /// <value>The parity.</value>
        public ComParameters.Parity Parity { get; private set; }
        /// <summary>
        /// Gets the modbus slave stop bit type.
        /// </summary>
        /// <value>The stop bits.</value>
        public ComParameters.StopBits StopBits { get; private set; }

        /// <summary>
        /// Builds an entry from the full serial setup of the Modbus slave; the baud rate is stored
        /// without a check.
        /// </summary>
        public History_Modbus_Slave_Saved(DateTime timeStamp, int deviceID, Prot protocol, int baudRate,
            ComParameters.Data data, ComParameters.Parity parity, ComParameters.StopBits stopBits)
            : base(timeStamp)
        {
            DeviceID = deviceID;
            Protocol = protocol;
            BaudRate = baudRate;
            Data = data;
            Parity = parity;
            StopBits = stopBits;
        }

        public override string ToString()
        {
            // The arguments follow the constructor order: ID, protocol, baud, then data, parity
            // and stop bits.
            return FLStrings.CM_ModbusSlaveSavedFormat(DeviceID, Protocol, BaudRate, Data, Parity, StopBits);
        }
    }
}
