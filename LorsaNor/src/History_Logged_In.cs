using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Logged_In.
    /// </summary>
    public class History_Logged_In : HistoryEntryBase
    {
        /// <summary>
        /// Definition of connection type castable from integer.
        /// </summary>
        public enum Connection_Type
        {
            /// <summary>
            /// Values start at 0 with SERIAL. A raw value that matches no member is not checked
            /// here.
            /// </summary>
            SERIAL,
            MODEM,
            /// <summary>
            /// USB connection, only applies to v3.x
            /// </summary>
            USB,
            /// <summary>
            /// Bluetooth connection, only applies to v5.x
            /// </summary>
            BLUETOOTH
            // array is one based and kept this way due to underlying byte array representation of the data
            // note that we also have (N/A = 4), which is defined in the Data.CONNECTION_TYPE. Though, the
            // CONNECTION_TYPE does not have much use outside of the database parsing, so it is not accessible
        };

        /// <summary>
        /// Private valiable for has connection type.
        /// </summary>
        private readonly bool _hasConnectionType;

        /// <summary>
        /// Private valiable for Connection_Type.
        /// </summary>
        private readonly Connection_Type _type;

        /// <summary>
        /// Constructs the installation event.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the logged in event</param>
        /// <param name="hasConnectionType">Whether or not the event header had an associated connection type</param>
        /// <param name="type">Type of connection</param>
        public History_Logged_In( DateTime timeStamp, bool hasConnectionType, Connection_Type type ) : base( timeStamp )
        {
            _hasConnectionType = hasConnectionType;
            _type = type;
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object</returns>
        public override string ToString()
        {
            // The connection type is shown only when the event header carried one; otherwise _type
            // is ignored, whatever value it holds.
            if ( !_hasConnectionType )
            {
                return FLStrings.CM_LoggedIn;
            }

            // _type is handed to the format as the enum value, so the text shown for it depends on
            // how the string table formats that value.
            return FLStrings.CM_ConnectedFormat(_type);
        }
    }
}
