/*
 * Converts an Oracle schema by reading it in place and writing to a new user created beside it,
 * using connection values supplied as key/value pairs. OpenSource calls Update, connects as the
 * source user and calls CreateSourceIndices on that connection, while OpenDestination creates the
 * new user with the admin login and connects as it. No file or working copy is involved, so both
 * Close methods only dispose their connection.
 */
using System.Collections.Generic;
using LorsaNor;

namespace DatabaseConversion7to8
{
    class OracleDatabaseProcessor : DatabaseProcessorBase
    {
        /// <summary>
        /// Held by reference, so changes the caller later makes to the dictionary are seen by every
        /// method here.
        /// </summary>
        Dictionary<string, string> kvp_;
       
        public OracleDatabaseProcessor(Dictionary<string,string> kvp)
        {
            kvp_ = kvp;
        }

        override public void Update()
        {
            // kvp_ must contain "User ID", "Data Source" and "Password". A missing key throws
            // KeyNotFoundException. OpenDestination also reads "Admin User" and "Admin Password".
            UpdateDatabaseCtrl(kvp_["User ID"]);
            UpdateServerCtrl(kvp_["Data Source"]);
            UpdateTypeCtrl("Oracle");
        }

        override public IDatabaseConnection OpenSource()
        {
            Update();

            // Values go into the string as given, e.g. Data Source=ORCL;User
            // ID=PLANT;Password=...;Persist Security Info=True;Unicode=True.
            string connString =
                "Data Source=" + kvp_["Data Source"] +
                ";User ID=" + kvp_["User ID"] +
                ";Password=" + kvp_["Password"] +
                ";Persist Security Info=True;Unicode=True";

            UpdateStatusCtrl(Properties.Resources.IDS_OPENING_SOURCE_DATABASE);
            source_ = CreateConnection(connString, DatabaseType.Oracle);
            source_.Open();
            CreateSourceIndices(source_, null);
            UpdateStatusCtrl(Properties.Resources.IDS_SOURCE_DATABASE_OPENED);

            return source_;
        }

        override public IDatabaseConnection OpenDestination()
        {
            // The converted database is a new user (and tablespace) beside the source, e.g. PLANT
            // gives PLANT_8 with the same password, created with the admin login.
            string newUser = kvp_["User ID"] + "_8";
            new DatabaseManagement().CreateOracleDatabase(kvp_["Data Source"], kvp_["Admin User"], kvp_["Admin Password"],
                newUser, kvp_["Password"], newUser, Populate.FULL);

            string connString =
                "Data Source=" + kvp_["Data Source"] +
                ";User ID=" + newUser +
                ";Password=" + kvp_["Password"] +
                ";Persist Security Info=True;Unicode=True";

            return OpenNewDestination(connString, DatabaseType.Oracle);
        }

        override public void CloseSource()
        {
            // The closing status is posted even when no source was open.
            UpdateStatusCtrl(Properties.Resources.IDS_CLOSING_DATABASE);
            if (source_ != null)
            {
                source_.Dispose();
                source_ = null;
            }
        }

        /// <summary>
        /// Unlike CloseSource, this posts no status.
        /// </summary>
        override public void CloseDestination()
        {
            if (destination_ != null)
            {
                destination_.Dispose();
                destination_ = null;
            }
        }
    }
}
