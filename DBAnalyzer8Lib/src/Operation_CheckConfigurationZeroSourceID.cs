using System.Data;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Base for the tblConfiguration zero-source-ID check and fix: finds the rows whose
    /// uilSourceID is zero and hands each to OnZeroFound.
    /// </summary>
    public abstract class Operation_CheckConfigurationZeroSourceID : OperationBase
    {
        public Operation_CheckConfigurationZeroSourceID(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        protected virtual void OnZeroFound(IDatabaseConnection conn, Logger log, IDataReader r)
        {
        }

        protected void FindZeroes(IDatabaseConnection conn, Logger log)
        {
            using (IDataReader r = conn.CreateSQLCommand("SELECT sSiteName, sModuleName FROM tblConfiguration WHERE uilSourceID = 0").ExecuteReader(null))
            {
                while (r.Read())
                {
                    OnZeroFound(conn, log, r);
                }
            }
        }
    }
}
