using System.IO;
using System.Security.Cryptography;

namespace DatabaseForm
{
    /// <summary>
    /// An entry of a database list as kept in the registry: a file database is stored as a string
    /// value (name = connection string); a server database as a binary value holding its
    /// connection string and login, encrypted.
    /// </summary>
    public class DBInfo : IDatabaseInfo
    {
        public string Name { get; private set; }
        public string ConnectionString { get; private set; }
        public bool IsFileDatabase { get; private set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        // A file database.
        public DBInfo(string name, string connectionString)
            : this(name, connectionString, true)
        {
        }

        // A server database read back from EncryptMembersContainingUserNameAndPassword.
        public DBInfo(string name, byte[] encryptedMembers)
        {
            Name = name;
            byte[] plain = ProtectedData.Unprotect(encryptedMembers, null, DataProtectionScope.LocalMachine);
            using (BinaryReader reader = new BinaryReader(new MemoryStream(plain)))
            {
                ConnectionString = reader.ReadString();
                UserName = reader.ReadString();
                Password = reader.ReadString();
            }
        }

        internal DBInfo(string name, string connectionString, bool isFileDatabase)
        {
            Name = name;
            ConnectionString = connectionString;
            IsFileDatabase = isFileDatabase;
            UserName = "";
            Password = "";
        }

        public static DBInfo Copy(IDatabaseInfo databaseInfo)
        {
            DBInfo copy = new DBInfo(databaseInfo.Name, databaseInfo.ConnectionString, databaseInfo.IsFileDatabase);
            copy.UserName = databaseInfo.UserName ?? "";
            copy.Password = databaseInfo.Password ?? "";
            return copy;
        }

        public byte[] EncryptMembersContainingUserNameAndPassword()
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(ConnectionString);
                writer.Write(UserName ?? "");
                writer.Write(Password ?? "");
            }
            return ProtectedData.Protect(stream.ToArray(), null, DataProtectionScope.LocalMachine);
        }
    }
}
