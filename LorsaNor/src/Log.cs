/*
 * Records web event log entries in web_Log, each with an event time, an event type stored as an
 * integer and a details blob. InsertLog writes time and type through an identity insert, then
 * stores the details with a separate parameterized update on the returned ID, both within the
 * caller's transaction. Dates pass through the connection's FormatDate on the way in and
 * ParseDateTime on the way out, so LoadLog takes the connection as an argument. Writes return
 * false and set an error code for GetError; reads log and rethrow, and the tuple-style SelectLog
 * is built on the one returning CWebLogData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Utility;


namespace LorsaNor
{    public class CWebLog : DataAccessBase
    {
        public CWebLog(IDatabaseConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// The code changes only when a write fails, so it describes the last failure.
        /// </summary>
        public ENUM_ERR_EX GetError()
        {
            return m_eError;
        }

        /// <summary>
        /// Returns true after both statements complete. nID is 0 unless the identity insert
        /// returned a positive ID, and it keeps that ID even if the details update then throws.
        /// </summary>
        public bool InsertLog(IDatabaseTransaction trans, DateTime dtTimestamp, ENUM_WEB_LOG_TYPE_EX eventType, byte[] details, out long nID)
        {
            String strSQL = "";
            IIdentityCommand command;

            nID = 0;

            try
            {
                // The timestamp goes in as the text produced by the connection's FormatDate, and
                // the event type as its int value.
                strSQL = "INSERT INTO web_Log (%ID%, EventTime, EventType) VALUES (%%, " + conn.FormatDate(dtTimestamp) + ", " + (int)eventType + ")";

                command = conn.CreateIdentityCommand(strSQL);

                nID = command.Execute(trans);

                if (nID <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                    Logger.LogError("ERR_DM_DATABASE_INSERT_FAILED");
                    return false;
                }

                string blobParam = conn.FormatParameter("blobParam");

                // Only the details blob is set here; a null array is replaced by an empty one just
                // below. The row count of this update is not checked.
                strSQL = "UPDATE web_Log SET Details = " + blobParam + " WHERE ID=" + nID.ToString();
                ISQLCommand command2 = conn.CreateSQLCommand(strSQL);
                if (details == null) details = new byte[0];
                command2.AddBlob(blobParam, details);

                command2.ExecuteNonQuery(trans);
            }
            catch (Exception e)
            {
                Logger.LogError("InsertLog: " + strSQL);
                Logger.LogError(e);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                return false;
            }

            return true;
        }

        public bool InsertLog(IDatabaseTransaction trans, DateTime dtTimestamp, ENUM_WEB_LOG_TYPE_EX eventType, byte[] details)
        {
            long nID;
            return InsertLog(trans, dtTimestamp, eventType, details, out nID);
        }

        /// <summary>
        /// Replaces the time, type and details of the row with data.ID. A null data.details is also
        /// replaced on the caller's own object with an empty array.
        /// </summary>
        public bool UpdateLog(IDatabaseTransaction trans, CWebLogData data)
        {
            String strSQL = "";
            try
            {
                string blobParam = conn.FormatParameter("blobParam");

                strSQL = "UPDATE web_Log SET EventTime=" + conn.FormatDate(data.dateTime) + ", EventType=" + (int)data.type + ", Details=" + blobParam + " WHERE ID=" + data.ID.ToString();
                ISQLCommand command = conn.CreateSQLCommand(strSQL);
                if (data.details == null) data.details = new byte[0];
                command.AddBlob(blobParam, data.details);
                // No matching ID means zero affected rows, and the method returns false with
                // ERR_DM_CANT_UPDATE_DATA.
                if (command.ExecuteNonQuery(trans) <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                    Logger.LogError("ERR_DM_CANT_UPDATE_DATA");
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("UpdateLog: " + strSQL);
                Logger.LogError(e);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                return false;
            }

            return true;
        }

        private static string SelectData = "SELECT ID, EventTime, EventType, Details FROM web_Log";

        /// <summary>
        /// EventTime is read through the connection's ParseDateTime. EventType is read as a 64-bit
        /// integer and then cast to the enum, and a NULL Details column becomes an empty array.
        /// </summary>
        public static CWebLogData LoadLog(IDatabaseConnection conn, IDataReader r)
        {
            CWebLogData data = new CWebLogData();
            data.ID = Convert.ToInt64(r["ID"]);
            data.dateTime = conn.ParseDateTime(r, "EventTime");
            data.type = (ENUM_WEB_LOG_TYPE_EX)Convert.ToInt64(r["EventType"]);
            data.details = r["Details"] == DBNull.Value ? new byte[0] : (byte[])r["Details"];
           
            return data;
        }

        /// <summary>
        /// Returns all entries in the order the reader yields them, or an empty array when there
        /// are none.
        /// </summary>
        public CWebLogData[] GetLogs(IDatabaseTransaction trans)
        {
            try
            {
                ISQLCommand command = conn.CreateSQLCommand(SelectData);
                using (IDataReader r = command.ExecuteReader(trans))
                {
                    List<CWebLogData> data = new List<CWebLogData>();

                    while (r.Read())
                    {
                        data.Add(LoadLog(conn, r));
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
        /// data is a new, empty CWebLogData when no row has this ID and false is returned.
        /// Exceptions are logged and rethrown.
        /// </summary>
        public bool SelectLog(IDatabaseTransaction trans, long id, out CWebLogData data)
        {
            data = new CWebLogData();

            try
            {
                ISQLCommand command = conn.CreateSQLCommand(SelectData
                    + " WHERE ID = " + id.ToString());
                using (IDataReader r = command.ExecuteReader(trans))
                {
                    if (r.Read())
                    {
                        data = LoadLog(conn, r);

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

        /// <summary>
        /// On a miss, the out values receive fallbacks: the current local time, FAILEDLOGIN and an
        /// empty array. Callers must check the return value before using them.
        /// </summary>
        public bool SelectLog(IDatabaseTransaction trans, long id, out DateTime dtTimestamp, out ENUM_WEB_LOG_TYPE_EX eventType, out byte[] details)
        {
            CWebLogData data;
            bool ret = SelectLog(trans, id, out data);

            if (ret)
            {
                dtTimestamp = data.dateTime;
                eventType = data.type;
                details = data.details;
                return ret;
            }

            dtTimestamp = DateTime.Now;
            eventType = ENUM_WEB_LOG_TYPE_EX.FAILEDLOGIN;
            details = new byte[0];

            return ret;
        }

        private ENUM_ERR_EX m_eError;
    }
}
