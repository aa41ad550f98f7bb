namespace LorsaNor
{
    /// <summary>
    /// EMPTY has value 0 and is the default, which creates a database with no tables.
    /// </summary>
    public enum Populate
    {
        EMPTY,  // Database will be created with no tables.
        SCHEMA, // Database will be created with empty tables.
        FULL    // Database will be populated with the contents of Database 8.0.
    }
}
