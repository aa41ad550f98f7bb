/*
 * Gives derived operations a check for whether the web_Alarms table is absent: it logs and returns
 * true when the connection's column schema for that table has no rows, and returns false
 * otherwise.
 */
using LorsaNor;
using System.Data;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_CheckWebAlarms : OperationBase
    {
        public Operation_CheckWebAlarms(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        protected bool MissingTable(IDatabaseConnection conn, Logger log)
        {
            try
            {
                string[] restrictions = new string[] { null, null, "web_Alarms", null };
                DataTable colInfo = conn.GetSchema("Columns", restrictions);
                if (colInfo.Rows.Count == 0)
                {
                    log.Log("web_Alarms is missing");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch 
            {
            }

            // Reached only after an exception, which counts as a missing table with nothing
            // logged.
            return true;
        }
    }
}
