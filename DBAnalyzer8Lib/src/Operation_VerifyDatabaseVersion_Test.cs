/*
 * Passes only when the version numbers can be read and the major version equals 10.
 */
using System.Data.Common;

using LorsaNor;

namespace DBAnalyzer8Lib
{
    public class Operation_VerifyDatabaseVersion_Test : OperationBase, IOperation
    {

        public Operation_VerifyDatabaseVersion_Test() : base("VER", "Check that the database version is " + 10.ToString()) { }


        public bool Run(IDatabaseConnection conn, Logger log)
        {
            CDatabases mDBs = new CDatabases(conn);

            short version = 0;
            short revision = 0;
            bool converted = false;

            bool ok = mDBs.GetVersionNumbers(null, ref version, ref revision, ref converted);

            // Revision and the converted flag are read but do not affect the result.
            return (ok && version == 10);
        }
    }
}
