using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_ADFM_Saved.
    /// </summary>
    public class History_ADFM_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets baud rate.
        /// </summary>
        public int BaudRate { get; private set; }

        /// <summary>
        /// Gets data.
        /// </summary>
        public ComParameters.Data Data { get; private set; }

        /// <summary>
        /// Gets parity.
        /// </summary>
        public ComParameters.Parity Parity { get; private set; }

        /// <summary>
        /// Gets Stop Bits.
        /// </summary>
        public ComParameters.StopBits StopBits { get; private set; }

        /// <summary>
        /// Constructs the object.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the logged in event</param>
        /// <param name="baudRate">Baud rate (number)</param>
        /// <param name="data">Data bits.</param>
        /// <param name="parity">COM parity bits.</param>
        /// <param name="stopBits">STOP bits.</param>
        public History_ADFM_Saved( DateTime timeStamp, int baudRate, ComParameters.Data data,
            ComParameters.Parity parity, ComParameters.StopBits stopBits ) : base( timeStamp )
        {
            // BaudRate is kept as a plain number and is not checked against standard rates.
            BaudRate = baudRate;
            Data = data;
            Parity = parity;
            StopBits = stopBits;
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object</returns>
        public override string ToString()
        {
            // The COM parameters are passed as enum values, so their text depends on how the
            // string table formats them.
            return FLStrings.CM_ADFMSavedFormat(BaudRate,
                Data,
                Parity,
                StopBits);
        }
    }
}
