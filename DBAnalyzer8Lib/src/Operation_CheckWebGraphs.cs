/*
 * Abstract base for operations on web_Graphs. Its MissingTable returns true when the Columns
 * schema holds no rows for that table, so derived operations can stop early.
 */
using LorsaNor;
using System;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_CheckWebGraphs : OperationBase
    {
        public Operation_CheckWebGraphs(string abbreviation, string description)
           : base(abbreviation, description)
        {
        }
        protected bool MissingTable(IDatabaseConnection conn, Logger log)
        {
            bool retVal = true;
            try
            {
                // Only the table-name slot is set; the null slots leave the other restrictions
                // open.
                String[] restrictions = {null, null, "web_Graphs", null};
                if (conn.GetSchema("Columns", restrictions).Rows.Count == 0)
                {
                    log.Log("web_Graphs is missing");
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
