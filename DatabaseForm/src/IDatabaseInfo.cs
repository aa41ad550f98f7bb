namespace DatabaseForm
{
    /// <summary>
    /// One entry of the database list: the name shown, the connection string, whether it is a
    /// file database (Access or SQLite file, no login) and, for server databases, the login.
    /// </summary>
    public interface IDatabaseInfo
    {
        string Name { get; }
        string ConnectionString { get; }
        bool IsFileDatabase { get; }
        string UserName { get; }
        string Password { get; }
    }
}
