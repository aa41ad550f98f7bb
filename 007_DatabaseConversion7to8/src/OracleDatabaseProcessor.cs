using System.Collections.Generic;
using LorsaNor;

namespace DatabaseConversion7to8
{
    /// <summary>
    /// Opens an Oracle schema directly. No working copy is made, so CreateSourceIndices acts on the
    /// server database itself.
    /// </summary>
    class OracleDatabaseProcessor : DatabaseProcessorBase
    {
        Dictionary<string, string> kvp_;
       
        public OracleDatabaseProcessor(Dictionary<string,string> kvp)
        {
            kvp_ = kvp;
        }

        override public void Update()
        {
            // kvp_ must contain "User ID", "Data Source" and "Password". A missing key throws
            // KeyNotFoundException.
            UpdateDatabaseCtrl(kvp_["User ID"]);
            UpdateServerCtrl(kvp_["Data Source"]);
            UpdateTypeCtrl("Oracle");
        }

        override public IDatabaseConnection OpenSource()
        {
            Update();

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

        override public void CloseSource()
        {
            UpdateStatusCtrl(Properties.Resources.IDS_CLOSING_DATABASE);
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
