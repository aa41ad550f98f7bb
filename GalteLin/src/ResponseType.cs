namespace GalteLin
{
    /**
     * The kinds of Response: the server's reply types (parseResponse) and the client's own
     * NotConnected and TimedOut (sendRequest)
     */
    public enum ResponseType
    {
        Success,
        RequestError,
        InternalServerError,
        ResourceNotFoundError,
        ResourceExistsError,
        ResourceInactiveError,
        NotConnected,
        TimedOut
    }
}
