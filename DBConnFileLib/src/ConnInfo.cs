/*
 * ConnInfo joins a database type, server, database name, user and password into a connection
 * string and a display string. Its getters then read the parts back out of the connection string
 * by finding labels such as "User ID" and skipping fixed character counts, so they rely on the
 * exact spacing the first constructor writes. The type is told from whether "Initial Catalog" is
 * present. Equality, hashing and the == and != operators all compare only the connection string,
 * and ToString returns the display text.
 */
using System;
using System.Runtime.InteropServices;

namespace DBConnFileLib
{
    public class ConnInfo : System.IEquatable<ConnInfo>
    {
        public ConnInfo(string databaseType, string userName, string password, string server, string databaseName)
        {
            // Only the exact text "MSSQLServer" gets an Initial Catalog part. Any other type gets
            // the shorter layout, and its display shows the user name as the database name.
            if (databaseType == "MSSQLServer")
            {
                _connection = "Data Source = " + server + "; Initial Catalog = " + databaseName + 
                    " ; User ID = " + userName + " ; Password = " + password;
                _display = "Database Type = " + databaseType + " ; Server Name = " + server + " ; Database Name = " + databaseName;
            }
            else
            {
                _connection = "Data Source = " + server + " ; User ID = " + userName + " ; Password = " + password;
                _display = "Database Type = " + databaseType + " ; Server Name = " + server + " ; Database Name = " + userName;
            }
        }

        /// <summary>
        /// Both strings are stored as given and not checked. The getters below read them correctly
        /// only if the connection uses the same layout as the first constructor.
        /// </summary>
        public ConnInfo(string display,  string connection)
        {
            _display = display;
            _connection = connection;
        }

        public string Display
        {
            get
            {
                return _display;
            }
        }

        public string Connection
        {
            get
            {
                return _connection;
            }
        }

        public string UserID
        {
            get
            {

                int start, length;

                // The 10 skips "User ID = ". Subtracting 3 drops the " ; " before "Password". With
                // "... ; User ID = u ; Password = p", the slice holds just "u".
                start = _connection.IndexOf("User ID") + 10;
                length = _connection.IndexOf("Password") - 3 - start;
                // If "Password" is missing, IndexOf gives -1, so the length goes negative and the
                // placeholder is returned.
                if (length < 0)
                {
                    return "<UNKNOWN>";
                }
                else
                {
                    return _connection.Substring(start, length).Trim();
                }
            }
        }

        public string Password
        {
            get
            {
                int start;

                // The 11 skips "Password = ", and the password runs to the end of the string.
                start = _connection.IndexOf("Password") + 11;
                return _connection.Substring(start).Trim();
            }
        }

        public string DatabaseType
        {
            get
            {
                return (_connection.IndexOf("Initial Catalog") == -1) ? "ORACLE" : "MSSQLServer";
            }
        }

        public string Server
        {
            get
            {
                int start, length;

                if (_connection.IndexOf("Initial Catalog") != -1)
                {
                    // In "Data Source = srv; Initial Catalog = db ...", start is 14 and the label
                    // sits at 19. The length is 19 - 2 - 14 = 3, which gives "srv".
                    start = _connection.IndexOf("Data Source") + 14;
                    length = _connection.IndexOf("Initial Catalog") - 2 - start;
                    return _connection.Substring(start, length).Trim();
                }
                else
                {
                    start = _connection.IndexOf("Data Source") + 14;
                    length = _connection.IndexOf("User ID") - 3 - start;
                    return _connection.Substring(start, length).Trim();
                }
            }
        }

        public string DatabaseName
        {
            get
            {
                int start, length;

                if (_connection.IndexOf("Initial Catalog") != -1)
                {
                    start = _connection.IndexOf("Initial Catalog") + 18;
                    length = _connection.IndexOf("User ID") - 3 - start;
                    return _connection.Substring(start, length).Trim();
                }
                else
                {
                    // Without an Initial Catalog, the user name stands in as the database name, as
                    // in the display text.
                    return UserID;
                }
            }
        }

        #region IEquatable<ConnInfo> Members

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public virtual bool Equals(ConnInfo other)
        {
            if (ReferenceEquals(other, null)) { return false; }
            return (_connection == other._connection);
        }

        #endregion

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public override bool Equals(object other)
        {
            bool ret = false;

            try
            {
                // The exact type check makes a subclass instance never equal a base ConnInfo.
                // After it passes, the cast below cannot fail.
                if (other == null) { ret = false; }
                else if (this.GetType() != other.GetType()) { ret = false; }
                else if (DBNull.Value.Equals(other)) { ret = false; }
                else
                {
                    if (this.Equals((ConnInfo)other)) { ret = true; }
                    else { ret = false; }
                }
            }
            catch (InvalidCastException)
            {
                ret = false;
            }
            return ret;
        }

        public override int GetHashCode()
        {
            // This matches Equals, because equal connection strings hash alike. A null or empty
            // string hashes to 17.
            return (string.IsNullOrEmpty(_connection) ? 17 : _connection.GetHashCode());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(ConnInfo c1, ConnInfo c2)
        {
            // Two nulls compare equal. A null compared with a non-null is unequal.
            if (ReferenceEquals(c1, null)) { return ReferenceEquals(c2, null); }
            return c1.Equals(c2);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(ConnInfo c1, ConnInfo c2)
        {
            return !(c1 == c2);
        }

        public override string ToString()
        {
            return _display;
        }

        string _display;
        string _connection;
    }
}
