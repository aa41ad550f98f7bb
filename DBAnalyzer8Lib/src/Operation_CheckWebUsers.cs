/*
 * Abstract base for operations on web_Users. Its MissingTable asks the Columns schema for that
 * table's columns and treats no rows as a missing table.
 */
using LorsaNor;
using System;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_CheckWebUsers : OperationBase
    {
        public Operation_CheckWebUsers(string abbreviation, string description)
           : base(abbreviation, description)
        {
        }
        protected bool MissingTable(IDatabaseConnection conn, Logger log)
        {
            bool retVal = true;
            try
            {
                String[] restrictions = {null, null, "web_Users", null};
                // A count of zero is the only case that logs the message before returning true.
                if (conn.GetSchema("Columns", restrictions).Rows.Count == 0)
                {
                    log.Log("web_Users is missing");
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
