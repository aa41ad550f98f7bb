/*
 * Base for operations on the notification tables; its helper MissingTable returns true unless the
 * connection's column schema lists at least one column for a table named Notifications.
 */
using System;
using System.Data;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_CheckNotifications : OperationBase
    {
        public Operation_CheckNotifications(string abbreviation, string description) : base(abbreviation, description) { }

        #region Check&correct notify system tables

        protected bool MissingTable(IDatabaseConnection conn)
        {
            bool retval = true;
            try
            {
                DataTable dt = conn.GetSchema("Columns", new string[] { null, null, "Notifications", null });
                if (dt.Rows.Count != 0)
                {
                    retval = false;
                }
            }
            catch (Exception)
            {
            }
            // A schema query that throws leaves retval true, so the table counts as missing.
            return retval;
        }

        #endregion
    }
}
