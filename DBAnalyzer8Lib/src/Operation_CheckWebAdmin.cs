/*
 * Gives derived operations a check for whether the web_Admin table is absent, judged by the column
 * schema rows the connection returns for that table name.
 */
using System;
using LorsaNor;
using System.Data;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_CheckWebAdmin : OperationBase
    {
        public Operation_CheckWebAdmin(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        protected bool MissingTable(IDatabaseConnection conn, Logger log)
        {
            bool failed = true;
            try
            {
                string[] restrictions = new string[] { null, null, "web_Admin", null };
                DataTable colInfo = conn.GetSchema("Columns", restrictions);
                if (colInfo.Rows.Count == 0)
                {
                    log.Log("web_Admin is missing");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }

            // Reached only when the lookup throws; failed never changes, so an error counts as a
            // missing table, with nothing logged.
            return failed;
        }
    }
}
