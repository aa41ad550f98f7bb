/*
 * Abstract base for operations on web_GraphTemplates. Its MissingTable reports the table as absent
 * when the connection's Columns schema lists no columns for it.
 */
using LorsaNor;
using System;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_CheckWebGraphTemplates : OperationBase
    {
        public Operation_CheckWebGraphTemplates(string abbreviation, string description)
           : base(abbreviation, description)
        {
        }
        protected bool MissingTable(IDatabaseConnection conn, Logger log)
        {
            bool retVal = true;
            try
            {
                String[] restrictions = {null, null, "web_GraphTemplates", null};
                // Zero column rows means the table does not exist, so it is logged and reported as
                // missing.
                if (conn.GetSchema("Columns", restrictions).Rows.Count == 0)
                {
                    log.Log("web_GraphTemplates is missing");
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
