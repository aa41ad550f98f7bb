using System;
using System.Data;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Base for the CMDevices check and its fix: whether the CMDevices table exists.
    /// </summary>
    public abstract class Operation_CheckCMDevices : OperationBase
    {
        public Operation_CheckCMDevices(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        /// <summary>
        /// True when CMDevices has no columns in the schema, and also when the schema query throws.
        /// </summary>
        protected bool MissingTable(IDatabaseConnection conn, Logger log)
        {
            try
            {
                DataTable colInfo = conn.GetSchema("Columns", new string[] { null, null, "CMDevices", null });
                if (colInfo.Rows.Count == 0)
                {
                    log.Log("CMDevices is missing");
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
            }
            return true;
        }
    }

    /// <summary>
    /// The check the CMDevices fix repairs: passes when the table exists.
    /// </summary>
    public class Operation_CheckCMDevices_Test : Operation_CheckCMDevices, IOperation
    {
        public Operation_CheckCMDevices_Test()
            : base("CCM", "Confirm that the CMDevices table exists") { }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            return !MissingTable(conn, log);
        }
    }
}
