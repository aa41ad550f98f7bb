using System;
using System.Collections.Generic;
using Microsoft.Win32;

using Utility;
using DBConnFileLib;

namespace DatabaseForm
{
    /// <summary>
    /// The list of databases the open-database control offers, kept per user in the registry
    /// under RootKeyName\Databases in the same form as the scheduler's list: file databases as
    /// string values, server databases as encrypted binary values (see DBInfo).
    /// </summary>
    public class DatabaseConfig
    {
        private const string DatabasesKeyName = "Databases";

        private List<IDatabaseInfo> m_databases = new List<IDatabaseInfo>();

        public DatabaseConfig(bool serverDBsEnabled)
        {
            ServerDBsEnabled = serverDBsEnabled;
            LoadDatabases();
        }

        public bool ServerDBsEnabled { get; private set; }

        public List<IDatabaseInfo> Databases
        {
            get { return m_databases; }
        }

        // Replaces the server databases with those of a database config file (.cfg) as
        // FLServerCnfg2 writes it.
        public void ImportConfigFile(string fileName)
        {
            List<ConnInfo> servers = DBConnFile.Read(fileName);
            m_databases.RemoveAll(db => !db.IsFileDatabase);
            foreach (ConnInfo server in servers)
            {
                m_databases.Add(new DBInfo(server.Display, server.Connection, false));
            }
        }

        // Only file databases are removed; returns whether one was.
        public bool RemoveLocalDatabase(IDatabaseInfo databaseInfo)
        {
            return databaseInfo != null && databaseInfo.IsFileDatabase && m_databases.Remove(databaseInfo);
        }

        // The entry of a database file, added at the end of the list when not yet listed.
        public IDatabaseInfo RetrieveLocalDatabase(string fileName)
        {
            IDatabaseInfo databaseInfo = m_databases.Find(db => db.IsFileDatabase &&
                string.Equals(db.ConnectionString, fileName, StringComparison.OrdinalIgnoreCase));
            if (databaseInfo == null)
            {
                databaseInfo = new DBInfo(fileName, fileName);
                m_databases.Add(databaseInfo);
            }
            return databaseInfo;
        }

        public IDatabaseInfo GetDatabaseByConnectionString(string connectionString)
        {
            return m_databases.Find(db =>
                string.Equals(db.ConnectionString, connectionString, StringComparison.OrdinalIgnoreCase));
        }

        public void SaveDatabases()
        {
            using (RegistryKey dbKey = Utility.Registry.RootHiveRW.CreateSubKey(DatabasesKeyName))
            {
                foreach (string valueName in dbKey.GetValueNames())
                {
                    dbKey.DeleteValue(valueName);
                }
                foreach (IDatabaseInfo databaseInfo in m_databases)
                {
                    DBInfo database = DBInfo.Copy(databaseInfo);
                    if (database.IsFileDatabase)
                        dbKey.SetValue(database.Name, database.ConnectionString, RegistryValueKind.String);
                    else
                        dbKey.SetValue(database.Name, database.EncryptMembersContainingUserNameAndPassword(), RegistryValueKind.Binary);
                }
            }
        }

        private void LoadDatabases()
        {
            using (RegistryKey dbKey = Utility.Registry.RootHiveRW.CreateSubKey(DatabasesKeyName))
            {
                foreach (string valueName in dbKey.GetValueNames())
                {
                    // A bad entry is logged and skipped.
                    try
                    {
                        RegistryValueKind kind = dbKey.GetValueKind(valueName);
                        if (kind == RegistryValueKind.String)
                            m_databases.Add(new DBInfo(valueName, dbKey.GetValue(valueName) as string));
                        else if (kind == RegistryValueKind.Binary)
                            m_databases.Add(new DBInfo(valueName, dbKey.GetValue(valueName) as byte[]));
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e);
                    }
                }
            }
        }
    }
}
