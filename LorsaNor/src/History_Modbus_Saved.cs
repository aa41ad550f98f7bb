using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Modbus_Saved.
    /// </summary>
    public class History_Modbus_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Translate protocol to a string.
        /// </summary>
        public enum Prot
        {
            /// <summary>
            /// ASCII is 0 and RTU is 1, which is what a cast from the event's int relies on.
            /// </summary>
            ASCII,
            RTU
        };

        /// <summary>
        /// Gets the protocol.
        /// </summary>
        public Prot Protocol { get; private set; }

        /// <summary>
        /// Gets the baudRate.
        /// </summary>
        public int BaudRate { get; private set; }

        /// <summary>
        /// Gets the data.
        /// </summary>
        public ComParameters.Data Data { get; private set; }

        /// <summary>
        /// Gets the parity.
        /// </summary>
        public ComParameters.Parity Parity { get; private set; }

        /// <summary>
        /// Gets the stopBits.
        /// </summary>
        public ComParameters.StopBits StopBits { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Construct new History_Modbus_Saved
        /// </summary>
        /// <param name="timeStamp">timestamp</param>
        /// <param name="protocol">protocol</param>
        /// <param name="baudRate">baudRate</param>
        /// <param name="data">data</param>
        /// <param name="parity">parity</param>
        /// <param name="stopBits">stopBits</param>
        /// <param name="name">event name</param>
        public History_Modbus_Saved( DateTime timeStamp, Prot protocol, int baudRate, ComParameters.Data data,
            ComParameters.Parity parity, ComParameters.StopBits stopBits, String name ) : base( timeStamp )
        {
            // The values are stored as given and are not checked against one another.
            Protocol = protocol;
            BaudRate = baudRate;
            Data = data;
            Parity = parity;
            StopBits = stopBits;
            Name = name;
        }

        /// <summary>
        /// Translates the object to the appropiate string.
        /// </summary>
        /// <returns>Localized modbus saved event</returns>
        public override String ToString()
        {
            // The protocol and COM parameters are passed as enums, so their text comes from the
            // string table; Name comes last in the format.
            return FLStrings.CM_ModbusSavedFormat(Protocol, BaudRate, Data, Parity, StopBits, Name);
        }
    }
}
