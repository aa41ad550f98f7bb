using System.Linq;

namespace LorsaNor
{
    /// <summary>
    /// A record in the database that has the facility to authenticate itself
    /// </summary>
    public class AuthenticatedRecord
    {
        /// <summary>
        /// Used to make a determination that a record has (or lacks) a
        /// verification error, and cache the result.
        /// </summary>
        private enum AuthenticationState
        {
            UNKNOWN,
            NOT_AUTHENTICATED,
            AUTHENTICATED
        };

        /// <summary>
        /// Stores the database connection used to look up the record
        /// </summary>
        protected IDatabaseConnection _conn;

        /// <summary>
        /// Stores the originating data
        /// </summary>
        protected byte[] _data;

        /// <summary>
        /// Stores the identity of the record. Used only in the case
        /// where _data is empty.
        /// </summary>
        protected ExtendedInfoID _id = new ExtendedInfoID(-1);

        /// <summary>
        /// Stores the authentication state
        /// </summary>
        private AuthenticationState _authenticationState = AuthenticationState.UNKNOWN;

        /// <summary>
        /// Constructs the object from a record ID.
        /// </summary>
        /// <param name="id">The record to obtain</param>
        public AuthenticatedRecord( IDatabaseConnection conn, ExtendedInfoID id )
        {
            _conn = conn;
            _id = id;
        }

        /// <summary>
        /// Constructs an authenticatable object from the data within the object
        /// </summary>
        /// <param name="data">The data to use to obtain the object.</param>
        public AuthenticatedRecord( IDatabaseConnection conn, byte[] data )
        {
            _conn = conn;
            _data = data;
        }

        /// <summary>
        /// Determines whether the record is authenticated
        /// </summary>
        /// <returns>true if authenticated, false if not authenticated</returns>
        public bool IsAuthenticated( IDatabaseTransaction trans )
        {
            // UNKNOWN is only the starting state; after one call the state is either AUTHENTICATED
            // or NOT_AUTHENTICATED and never goes back.
            if ( _authenticationState == AuthenticationState.UNKNOWN )
            {
                // Make the determination and cache the result
                ExtendedEventInfo info = extendedEventInfo(trans);
                // The first call performs the digest check and caches the result, so a later
                // change to the stored data is not seen by this object.
                _authenticationState = (CMLib.Digest.Authenticate(info.EventContents, info.DigestContents))
                    ? AuthenticationState.AUTHENTICATED : AuthenticationState.NOT_AUTHENTICATED;
            }

            // NOT_AUTHENTICATED and UNKNOWN both read as false here, but UNKNOWN cannot remain
            // after the block above.
            return _authenticationState == AuthenticationState.AUTHENTICATED;
        }

        /// <summary>
        /// Based on the type of information available about the stored event. If
        /// there's no event ID, it means we constructed the data structure directly
        /// with read data from the 4300 on a download.
        /// </summary>
        /// <returns>the extended event information of the record</returns>
        protected ExtendedEventInfo extendedEventInfo(IDatabaseTransaction trans)
        {
            // The record is read from the database cache only when no raw event bytes were given;
            // otherwise the bytes passed to the constructor are parsed and _id is ignored.
            if ( _data == null )
            {
                return _conn.Cache.GetEventInfo(trans,_id);
            }

            // This path needs no transaction, because the event contents and digest come from the
            // bytes passed to the constructor.
            return Data.Read4300EventExtendedInfo(_data);
        }
    }
}
