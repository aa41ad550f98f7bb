/*
 * Sets the stored database version number to 10 and keeps the revision and converted flag that
 * were read back.
 */
using System.Data.Common;
using LorsaNor;

using ConfigManagementLib;

namespace DBAnalyzer8Lib
{
    public class Operation_VerifyDatabaseVersion_Fix : OperationBase, IOperation
    {

        public Operation_VerifyDatabaseVersion_Fix() : base("VER", "Update the database version to " + 10.ToString()) { }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            CDatabases mDBs = new CDatabases(conn);

            short version = 0;
            short revision = 0;
            bool converted = false;

            bool ok = mDBs.GetVersionNumbers(null, ref version, ref revision, ref converted);

            // SetVersionNumbers runs only if the read succeeded, so revision and converted are
            // never written from their zero defaults.
            ok = ok && mDBs.SetVersionNumbers(null, (short)10, revision, converted);

            return ok;

        }
    }
}
