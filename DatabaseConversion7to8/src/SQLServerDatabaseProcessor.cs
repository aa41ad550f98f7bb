using System.Collections.Generic;
using LorsaNor;

namespace DatabaseConversion7to8
{
    /// <summary>
    /// Opens a SQL Server catalog directly with admin credentials. There is no working copy, so
    /// CreateSourceIndices changes the server database itself.
    /// </summary>
    class SQLServerDatabaseProcessor : DatabaseProcessorBase
    {
        Dictionary<string, string> kvp_;

        public SQLServerDatabaseProcessor(Dictionary<string,string> kvp)
        {
            kvp_ = kvp;
        }

        override public void Update()
        {
            // kvp_ must contain "Initial Catalog", "Data Source", "Admin User" and "Admin
            // Password". A missing key throws KeyNotFoundException. OpenDestination also reads
            // "User ID" and "Password".
            UpdateDatabaseCtrl(kvp_["Initial Catalog"]);
            UpdateServerCtrl(kvp_["Data Source"]);
            UpdateTypeCtrl("SQLServer");
        }

        override public IDatabaseConnection OpenSource()
        {
            Update();

            string connString =
                "Data Source=" + kvp_["Data Source"] +
                ";User ID=" + kvp_["Admin User"] +
                ";Password=" + kvp_["Admin Password"] +
                ";Initial Catalog=" + kvp_["Initial Catalog"];

            UpdateStatusCtrl(Properties.Resources.IDS_OPENING_SOURCE_DATABASE);
            source_ = CreateConnection(connString, DatabaseType.SQLServer);
            source_.Open();
            CreateSourceIndices(source_, null);
            UpdateStatusCtrl(Properties.Resources.IDS_SOURCE_DATABASE_OPENED);

            return source_;
        }

        override public IDatabaseConnection OpenDestination()
        {
            // The converted database is a new catalog beside the source, e.g. Plant gives Plant_8,
            // created with the admin login and owned by the source's user.
            string newCatalog = kvp_["Initial Catalog"] + "_8";
            new DatabaseManagement().CreateSQLServerDatabase(kvp_["Data Source"], kvp_["Admin User"], kvp_["Admin Password"],
                kvp_["User ID"], kvp_["Password"], newCatalog, Populate.FULL);

            string connString =
                "Data Source=" + kvp_["Data Source"] +
                ";User ID=" + kvp_["User ID"] +
                ";Password=" + kvp_["Password"] +
                ";Initial Catalog=" + newCatalog;

            return OpenNewDestination(connString, DatabaseType.SQLServer);
        }

        override public void CloseSource()
        {
            // Unlike the other processors, this one shows no closing status.
            if (source_ != null)
            {
                source_.Dispose();
                source_ = null;
            }
        }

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
