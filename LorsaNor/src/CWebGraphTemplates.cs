/*
 * Stores and reads graph templates in the web_GraphTemplates table through the connection held by
 * DataAccessBase, each row holding an ID, a name, an owning user ID and a details blob. Inserting
 * takes two statements in the caller's transaction: an identity insert creates the row with a
 * fixed name and yields its ID, then a parameterized update writes the real name and details under
 * that ID. Write methods return false and record an error code for GetError, while read methods
 * log and rethrow. Every read uses the shared SelectData column list, and most map rows through
 * LoadGraphTemplate.
 */
using Utility;
using System;
using System.Collections.Generic;
using System.Data;

namespace LorsaNor
{
    public class CWebGraphTemplates : DataAccessBase
    {
        public CWebGraphTemplates(IDatabaseConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// The code is overwritten only by a failed insert or update and is never cleared on
        /// success, so it describes the last failure, not the last call.
        /// </summary>
        public ENUM_ERR_EX GetError()
        {
            return m_eError;
        }

        /// <summary>
        /// Returns true once both statements ran without an exception. nID stays 0 if the method
        /// fails at or before the identity insert; otherwise it keeps the new row's ID even when
        /// the later update throws and false is returned.
        /// </summary>
        public bool InsertGraphTemplate(IDatabaseTransaction trans, string name, long userID, byte[] details, out long nID)
        {
            String strSQL = "";

            nID = 0;

            try
            {
                // The %ID% and %% markers are left for the identity command to fill. The row
                // starts as 'No Name' for the given user and gets its real name and details from
                // the update below.
                strSQL = "INSERT INTO web_GraphTemplates (%ID%, Name, UserID) VALUES (%%, 'No Name', " + userID.ToString() + ")";
                IIdentityCommand command = conn.CreateIdentityCommand(strSQL);
                // Runs before Execute, so if it throws, the catch reports an insert failure before
                // any row has been written.
                new webuiserialization.CSharpAdapter().deserializeGraphTemplateProperties(details);

                nID = command.Execute(trans);

                // A non-positive ID counts as a failed insert, and the second statement is
                // skipped.
                if (nID <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                    Logger.LogError("ERR_DM_DATABASE_INSERT_FAILED");
                    return false;
                }

                string  blobParam = conn.FormatParameter("blobParam");
                string nameParam = conn.FormatParameter("nameParam");

                // Only the numeric ID is spliced into the text; name and details are bound as
                // parameters. If this update throws, the first row is already written within
                // trans, so removing it is left to the caller's transaction. Its row count is not
                // checked.
                strSQL = "UPDATE web_GraphTemplates SET Name = " + nameParam + ", Details = " + blobParam + " WHERE ID=" + nID.ToString();
                ISQLCommand command2 = conn.CreateSQLCommand(strSQL);
                command2.AddString(nameParam,name);
                if (details == null) details = new byte[0];
                command2.AddBlob(blobParam, details);

                command2.ExecuteNonQuery(trans);
            }
            catch (Exception e)
            {
                Logger.LogError("InsertGraphTemplates: " + strSQL);
                Logger.LogError(e);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same insert, for callers that do not need the new ID.
        /// </summary>
        public bool InsertGraphTemplate(IDatabaseTransaction trans, string name, long userID, byte[] details)
        {
            long nID;
            return InsertGraphTemplate(trans, name, userID, details, out nID);
        }

        /// <summary>
        /// Overwrites name, owner and details of the row with data.ID. Returns false with
        /// ERR_DM_CANT_UPDATE_DATA when no row matched or when any step throws.
        /// </summary>
        public bool UpdateGraphTemplate(IDatabaseTransaction trans, CWebGraphData data)
        {
            String strSQL = "";
            try
            {
                string blobParam = conn.FormatParameter("blobParam");
                string nameParam = conn.FormatParameter("nameParam");

                strSQL = "UPDATE web_GraphTemplates SET Name=" + nameParam + ", UserID=" + data.userID.ToString() + ", Details=" + blobParam + " WHERE ID=" + data.ID.ToString();
                ISQLCommand command = conn.CreateSQLCommand(strSQL);
                // Runs before the statement executes, so an exception here leaves the table
                // unchanged and is reported as an update failure.
                new webuiserialization.CSharpAdapter().deserializeGraphTemplateProperties(data.details);
                command.AddString(nameParam, data.name);
                command.AddBlob(blobParam, data.details);
                if (command.ExecuteNonQuery(trans) <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                    Logger.LogError("ERR_DM_CANT_UPDATE_DATA");
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("UpdateGraphTemplate: " + strSQL);
                Logger.LogError(e);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                return false;
            }

            return true;
        }

		/// <summary>
		/// The column names read by LoadGraphTemplate and SelectGraphTemplate must appear in this
		/// list.
		/// </summary>
		private static string SelectData = "SELECT ID, Name, UserID, Details FROM web_GraphTemplates";

        /// <summary>
        /// Maps the reader's current row, so call it only after Read returned true. A NULL Details
        /// column becomes an empty array, and the name is used as stored, without the trimming
        /// SelectGraphTemplate applies.
        /// </summary>
        public static CWebGraphData LoadGraphTemplate(IDataReader r)
        {
            CWebGraphData data = new CWebGraphData();
            data.ID = Convert.ToInt64(r["ID"]);
            data.name = (string)r["Name"];
            data.userID = Convert.ToInt64(r["UserID"]);
            data.details = r["Details"] == DBNull.Value ? new byte[0] : (byte[])r["Details"];
            return data;
        }

        /// <summary>
        /// Returns every template owned by userID, or an empty array when none match. Errors are
        /// logged and rethrown rather than turned into false.
        /// </summary>
        public CWebGraphData[] GetGraphTemplates(IDatabaseTransaction trans, long userID)
        {
            try
            {
                ISQLCommand command = conn.CreateSQLCommand(SelectData + " WHERE UserID = " + userID.ToString());
                using (IDataReader r = command.ExecuteReader(trans))
                {
                    List<CWebGraphData> data = new List<CWebGraphData>();

                    while (r.Read())
                    {
                        data.Add(LoadGraphTemplate(r));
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
        /// Same as the overload above but without the UserID filter, so every template row is
        /// returned.
        /// </summary>
        public CWebGraphData[] GetGraphTemplates(IDatabaseTransaction trans)
        {
            try
            {
                ISQLCommand command = conn.CreateSQLCommand(SelectData);
                using (IDataReader r = command.ExecuteReader(trans))
                {
                    List<CWebGraphData> data = new List<CWebGraphData>();

                    while (r.Read())
                    {
                        data.Add(LoadGraphTemplate(r));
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
        /// Looks up one template by ID. Returns true with its trimmed name and owner, or false with
        /// an empty name and 0 when no row matches; only the first row read is used.
        /// </summary>
        public bool SelectGraphTemplate(IDatabaseTransaction trans, long id, out string name, out long userID)
        {
            name = "";
            userID = 0;

            try
            {
                ISQLCommand command = conn.CreateSQLCommand(SelectData
                    + " WHERE ID = " + id.ToString());
                using (IDataReader r = command.ExecuteReader(trans))
                {
                    if (r.Read())
                    {
                        name = Convert.ToString(r["Name"]).Trim();
                        userID = Convert.ToInt64(r["UserID"]);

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
