using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// One database test or fix: what the analyzer window lists (abbreviation, description) and
    /// runs on an open connection, writing what it finds to the log. True when the database passes
    /// (test) or the repair succeeded (fix).
    /// </summary>
    public interface IOperation
    {
        string Abbreviation { get; }
        string Description { get; }
        bool Run(IDatabaseConnection conn, Logger log);
    }
}
