/*
 * Abstract base for operations on web_Log. Its MissingTable logs and returns true when no column
 * of that table appears in the connection's Columns schema.
 */
using LorsaNor;
using System;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_CheckWebLog : OperationBase
    {
        public Operation_CheckWebLog(string abbreviation, string description)
           : base(abbreviation, description)
        {
        }
        protected bool MissingTable(IDatabaseConnection conn, Logger log)
        {
            bool retVal = true;
            try
            {
                String[] restrictions = {null, null, "web_Log", null};
                // An empty result means no column of web_Log exists, so the table is treated as
                // missing.
                if (conn.GetSchema("Columns", restrictions).Rows.Count == 0)
                {
                    log.Log("web_Log is missing");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception) { }
            return retVal;
        }
    }
}
