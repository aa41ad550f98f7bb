using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Logged_Out.
    /// </summary>
    public class History_Logged_Out : HistoryEntryBase
    {
        /// <summary>
        /// Whether or not has connection type.
        /// </summary>
        private readonly bool _hasConnectionType;

        /// <summary>
        /// Constructs the history for logged out.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the logged out event</param>
        /// <param name="hasConnectionType">Whether or not the event header has an associated connection type</param>
        public History_Logged_Out( DateTime timeStamp, bool hasConnectionType ) : base( timeStamp )
        {
            _hasConnectionType = hasConnectionType;
        }

        /// <summary>
        /// Translates the installation event to a string.
        /// </summary>
        /// <returns>text version of the object for specific object type</returns>
        public override string ToString()
        {
            // Events whose header has a connection type say "disconnected"; older events without
            // one say "logged out".
            if ( !_hasConnectionType )
            {
                return FLStrings.CM_LoggedOut;
            }

            return FLStrings.CM_Disconnected;
        }
    }
}
