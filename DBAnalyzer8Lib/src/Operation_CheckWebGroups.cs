/*
 * Abstract base for operations on web_Groups. Its MissingTable checks whether the Columns schema
 * returns any column of that table.
 */
using LorsaNor;
using System;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_CheckWebGroups : OperationBase
    {
        public Operation_CheckWebGroups(string abbreviation, string description)
           : base(abbreviation, description)
        {
        }
        protected bool MissingTable(IDatabaseConnection conn, Logger log)
        {
            bool retVal = true;
            try
            {
                // The nulls leave the other restrictions open, so any column of a table named
                // web_Groups counts.
                String[] restrictions = {null, null, "web_Groups", null};
                if (conn.GetSchema("Columns", restrictions).Rows.Count == 0)
                {
                    log.Log("web_Groups is missing");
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
