/*
 * Names the kinds of database error as an enumeration of four values.
 */
namespace TelnovexAPI
{
    using LorsaNor;

    public enum DatabaseErrorType
    {
        ConnectionFailure,
        AlreadyConnected,
        WrongVersion,
        Unspecified,
    }
}
