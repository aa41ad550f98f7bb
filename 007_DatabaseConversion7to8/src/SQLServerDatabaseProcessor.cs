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
            // Password". A missing key throws KeyNotFoundException.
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
