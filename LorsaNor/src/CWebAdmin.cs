/*
 * Stores serialized admin settings as binary blobs in the web_Admin table, one row per ID.
 * Inserting is a two-step sequence on the caller's transaction: an identity insert creates the row
 * with a NULL Details column and yields the new ID, then a parameterized UPDATE writes the blob
 * into that row. Before anything is written, the payload goes through CSharpAdapter's
 * admin-property deserializer, so a payload it throws on ends in the catch block before any row is
 * created. Reading maps each row through LoadAdmin.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Utility;
using webuiserialization;

namespace LorsaNor
{
    public class CWebAdmin : DataAccessBase
    {
        private static string SelectData = "SELECT ID, Details FROM web_Admin";

        /// <summary>
        /// Holds the most recent failure code; it is set only on failure paths and never cleared on
        /// success, so GetError reports the last error even after later calls succeed.
        /// </summary>
        private ENUM_ERR_EX m_eError;

        public CWebAdmin(IDatabaseConnection conn)
            : base(conn)
        {
        }

        public ENUM_ERR_EX GetError()
        {
            return m_eError;
        }

        //********************************** InsertAdmin() **********************
        public bool InsertAdmin(
            IDatabaseTransaction trans,
            byte[] details,    // [I]
            out long nID)       // [O]
        {
            string strSQL = "";
            nID = 0;

            try
            {
                // The %ID% and %% markers are left in the text for CreateIdentityCommand to
                // handle; Details starts as NULL and is filled by the UPDATE below once the new ID
                // is known.
                strSQL = "INSERT INTO web_Admin (%ID%, Details) VALUES (%%, NULL)";

                IIdentityCommand cmd = conn.CreateIdentityCommand(strSQL);
                CSharpAdapter csAdapter = new CSharpAdapter();
                csAdapter.deserializeAdminProperties(details);
                nID = cmd.Execute(trans);

                // A non-positive ID means no row was created, so the blob step is skipped and
                // false is returned.
                if (nID <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                    Logger.LogError("ERR_DM_DATABASE_INSERT_FAILED");
                    return false;
                }

                string detailsParam = conn.FormatParameter("blobParam");

                strSQL = "UPDATE web_Admin SET Details = " + detailsParam +
                    " WHERE ID=" + nID.ToString();

                ISQLCommand cmdUpdateBlob = conn.CreateSQLCommand(strSQL);

                // A null payload is stored as an empty blob rather than NULL; the deserializer
                // above was still given the original value.
                if (details == null)
                    details = new byte[0];
                cmdUpdateBlob.AddBlob(detailsParam, details);
                // The affected-row count of this update is not checked; if it throws, the row from
                // the first step remains in the transaction and the caller decides whether to roll
                // back.
                cmdUpdateBlob.ExecuteNonQuery(trans);
            }
            catch (Exception ex)
            {
                Logger.LogError("InsertAdmin: " + strSQL);
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                return false;
            }

            return true;
        }

        //********************************** InsertAdmin() **********************
        public bool InsertAdmin(
            IDatabaseTransaction trans,
            byte[] details     // I
            )
        {
            long nID;
            return InsertAdmin(trans, details, out nID);
        }

        //********************************** UpdateAdmin() **********************
        public bool UpdateAdmin(
            IDatabaseTransaction trans,
            CWebAdminData data
            )
        {
            string strSQL = "";

            try
            {
                string detailsParam = conn.FormatParameter("blobParam");

                strSQL = "UPDATE web_Admin SET Details=" + detailsParam +
                    " WHERE ID=" + data.ID.ToString();

                ISQLCommand cmd = conn.CreateSQLCommand(strSQL);
                CSharpAdapter csAdapter = new CSharpAdapter();
                csAdapter.deserializeAdminProperties(data.details);
                cmd.AddBlob(detailsParam, data.details);

                // No row with data.ID means zero rows updated, reported as
                // ERR_DM_CANT_UPDATE_DATA.
                if (cmd.ExecuteNonQuery(trans) <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                    Logger.LogError("ERR_DM_CANT_UPDATE_DATA");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("UpdateAdmin: " + strSQL);
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                return false;
            }

            return true;
        }

        //********************************** LoadAdmin() **********************
        public static CWebAdminData LoadAdmin(
            IDataReader r
            )
        {
            // A NULL Details column, for example on a row whose blob update never ran, comes back
            // as an empty array rather than null.
            return new CWebAdminData()
            {
                ID = Convert.ToInt64(r["ID"]),
                details = r["Details"] == DBNull.Value ? new byte[0] : (byte[])r["Details"],
            };
        }

        //********************************** GetAdmins() **********************
        public CWebAdminData[] GetAdmins(
            IDatabaseTransaction trans
            )
        {
            try
            {
                using (IDataReader r =
                    conn.CreateSQLCommand(SelectData).ExecuteReader(trans))
                {
                    List<CWebAdminData> list = new List<CWebAdminData>();
                    while (r.Read())
                    {
                        list.Add(LoadAdmin(r));
                    }
                    return list.ToArray();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                // Unlike the insert and update methods, read failures are logged and then thrown
                // to the caller instead of becoming a false result.
                throw ex;
            }
        }

    }
}
