/*
 * Stores web user accounts in web_Users: name, password and salt as byte blobs, a role kept as a
 * short, and a details blob. Creating a user runs an identity insert that carries only the role
 * and a fixed name, then a parameterized update that fills name, password, salt and details under
 * the returned ID, both in the caller's transaction. Writes return false and set an error code for
 * GetError; reads log and rethrow. LoadUser turns a row into CWebUserData, while SelectUser
 * returns password and salt as Base64 text instead of bytes.
 */
using Utility;
using System;
using System.Collections.Generic;
using System.Data;

namespace LorsaNor
{
    public class CWebUsers : DataAccessBase
    {
        public CWebUsers(IDatabaseConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// Set only on failure and never reset, so it reflects the last failed insert or update.
        /// </summary>
        public ENUM_ERR_EX GetError()
        {
            return m_eError;
        }

        /// <summary>
        /// Returns true once both statements complete. nID is 0 if the identity insert fails;
        /// otherwise it holds the new ID even when the second statement throws.
        /// </summary>
        public bool InsertUser(IDatabaseTransaction trans, string name, byte[] password, byte[] salt, ENUM_ROLE_EX role, byte[] details, out long nID)
        {
            String strSQL = "";

            nID = 0;

            try
            {
                // The role enum is written as its short value, which matches the Convert.ToInt16
                // read in LoadUser and SelectUser.
                strSQL = "INSERT INTO web_Users (%ID%, Name, Role) VALUES (%%, 'Name', " + (short)role + ")";
                IIdentityCommand command = conn.CreateIdentityCommand(strSQL);
                // Runs before Execute, so an exception here is reported as an insert failure
                // before any row exists.
                new webuiserialization.CSharpAdapter().deserializeUserProperties(details);

                nID = command.Execute(trans);

                if (nID <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                    Logger.LogError("ERR_DM_DATABASE_INSERT_FAILED");
                    return false;
                }

                string nameParam = conn.FormatParameter("nameParam");
                string passwordParam = conn.FormatParameter("passwordParam");
                string saltParam = conn.FormatParameter("saltParam");
                string  blobParam = conn.FormatParameter("blobParam");

                // Only the numeric ID is concatenated; name and the three blobs are bound as
                // parameters. The row count of this update is not inspected.
                strSQL = "UPDATE web_Users SET Name = " + nameParam + ", UserPassword=" + passwordParam + ", Salt = " + saltParam + ", Details = " + blobParam + " WHERE ID=" + nID.ToString();
                ISQLCommand command2 = conn.CreateSQLCommand(strSQL);
                command2.AddString(nameParam, name);
                command2.AddBlob(passwordParam, password);
                command2.AddBlob(saltParam, salt);
                // Only details gets a null replacement here; password and salt are bound exactly
                // as passed.
                if (details == null) details = new byte[0];
                command2.AddBlob(blobParam, details);

                command2.ExecuteNonQuery(trans);
            }
            catch (Exception e)
            {
                Logger.LogError("InsertUser: " + strSQL);
                Logger.LogError(e);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                return false;
            }

            return true;
        }

        public bool InsertUser(IDatabaseTransaction trans, string name, byte[] password, byte[] salt, ENUM_ROLE_EX role, byte[] details)
        {
            long nID;
            return InsertUser(trans, name, password, salt, role, details, out nID);
        }


        /// <summary>
        /// Rewrites every column of the row with data.ID, including role, password and salt.
        /// Callers must therefore supply the current values of any field they do not mean to
        /// change.
        /// </summary>
        public bool UpdateUser(IDatabaseTransaction trans, CWebUserData data)
        {
            String strSQL = "";
            try
            {
                string nameParam = conn.FormatParameter("nameParam");
                string passwordParam = conn.FormatParameter("passwordParam");
                string saltParam = conn.FormatParameter("saltParam");
                string blobParam = conn.FormatParameter("blobParam");

                strSQL = "UPDATE web_Users SET Name=" + nameParam + ", UserPassword=" + passwordParam + ", Salt=" + saltParam + ", Role=" + ((short)data.role).ToString() + ", Details=" + blobParam + " WHERE ID=" + data.ID.ToString();
                ISQLCommand command = conn.CreateSQLCommand(strSQL);
                // Called before binding and executing, so an exception leaves the row unchanged
                // and returns false with ERR_DM_CANT_UPDATE_DATA.
                new webuiserialization.CSharpAdapter().deserializeUserProperties(data.details);
                command.AddString(nameParam, data.name);
                command.AddBlob(passwordParam, data.password);
                command.AddBlob(saltParam, data.salt);
                command.AddBlob(blobParam, data.details);
                // Runs as a plain SQL command. No updated row counts as failure.
                if (command.ExecuteNonQuery(trans) <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                    Logger.LogError("ERR_DM_CANT_UPDATE_DATA");
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("UpdateUser: " + strSQL);
                Logger.LogError(e);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The column names read by LoadUser and SelectUser must appear in this list.
        /// </summary>
        private static string SelectData = "SELECT ID, Name, UserPassword, Salt, Role, Details FROM web_Users";

        /// <summary>
        /// Reads the current row after a successful Read. A NULL password, salt or details value
        /// comes back as an empty array, the name is trimmed, and Role is read as a 16-bit integer
        /// before the enum cast.
        /// </summary>
        public static CWebUserData LoadUser(IDataReader r)
        {
            CWebUserData data = new CWebUserData();
            data.ID = Convert.ToInt64(r["ID"]);
            data.name = Convert.ToString(r["Name"]).Trim();
            data.password = r["UserPassword"] == DBNull.Value ? new byte[0] : (byte[])r["UserPassword"];
            data.salt = r["Salt"] == DBNull.Value ? new byte[0] : (byte[])r["Salt"];
            data.role = (ENUM_ROLE_EX)Convert.ToInt16(r["Role"]);
            data.details = r["Details"] == DBNull.Value ? new byte[0] : (byte[])r["Details"];
            return data;
        }

        /// <summary>
        /// Returns all users, or an empty array when the table has none.
        /// </summary>
        public CWebUserData[] GetUsers(IDatabaseTransaction trans)
        {
            try
            {
                ISQLCommand command = conn.CreateSQLCommand(SelectData);
                using (IDataReader r = command.ExecuteReader(trans))
                {
                    List<CWebUserData> data = new List<CWebUserData>();

                    while (r.Read())
                    {
                        data.Add(LoadUser(r));
                    }

                    return data.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw e;
            }
        }


        /// <summary>
        /// The out values are set before the query so they are assigned on every path. When no row
        /// has this ID the method returns false with empty strings. Unlike LoadUser, the name is
        /// not trimmed here.
        /// </summary>
        public bool SelectUser(IDatabaseTransaction trans, long id, out string name, out string password, out string salt, out ENUM_ROLE_EX role)
        {
            name = "";
            password = "";
            salt = "";
            role = ENUM_ROLE_EX.ADMIN;

            try
            {
                ISQLCommand command = conn.CreateSQLCommand(SelectData
                    + " WHERE ID = " + id.ToString());
                using (IDataReader r = command.ExecuteReader(trans))
                {
                    if (r.Read())
                    {
                        // Password and salt are stored as bytes and come back as Base64 text.
                        name = (string)r["Name"];
                        // For example, the two stored bytes 0x01 0x02 come back as the text
                        // "AQI=".
                        password = Convert.ToBase64String((byte[])r["UserPassword"]);
                        salt = Convert.ToBase64String((byte[])r["Salt"]);
                        role = (ENUM_ROLE_EX)Convert.ToInt16(r["Role"]);

                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }

            return false;
        }

        private ENUM_ERR_EX m_eError;
    }
} 
