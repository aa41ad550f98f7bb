/*
 * Persists alarm events in the web_Alarms table: site, alarm identifier, event time, type, text,
 * acknowledged flag and a binary details blob. Inserts take two steps on the caller's transaction:
 * an identity insert writes the scalar columns with placeholder text and returns the new row ID,
 * then an UPDATE fills EventText and Details through parameters. Dates and booleans are formatted
 * by the connection, and LoadAlarm, shared by the select and list methods, maps a reader row back
 * into a record. Insert and update failures are logged, recorded in m_eError and returned as
 * false, while read failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using Utility;
using System.Data;

namespace LorsaNor
{
    public class CWebAlarms : DataAccessBase
    {
        /// <summary>
        /// Last failure code; set only on failure paths and never reset, so GetError still shows an
        /// old error after a later success.
        /// </summary>
        private ENUM_ERR_EX m_eError;

	    /// <summary>
	    /// Stored in EventType as its integer value, so Timeout is 0 and Standard is 1; reordering
	    /// or inserting members would change how existing rows are read back.
	    /// </summary>
	    public enum AlarmType
	    {
		    Timeout,
		    Standard
	    };

        /// <summary>
        /// Shared column list: SelectAlarm appends a WHERE clause, GetAlarms uses it unchanged, and
        /// LoadAlarm reads these columns by name.
        /// </summary>
        private static string SelectData = "SELECT ID, SiteID, AlarmID, EventTime, EventType, EventText, Acknowledged, Details FROM web_Alarms";

        public CWebAlarms(IDatabaseConnection conn)
            : base(conn)
        {
        }

        public ENUM_ERR_EX GetError()
        {
            return m_eError;
        }

        //********************************** InsertAlarm() **********************
        public bool InsertAlarm(
            IDatabaseTransaction trans,
            SiteID nSiteID,
            DateTime dtTimestamp,
            AlarmID alarmID,
            bool standard,
            string message,
            bool acknowledged,
            byte[] details,     // I
            out long nID)       // O
        {
            string strSQL = "";
            nID = 0;

            try
            {
                AlarmType type;
                // The flag maps to the enum: true gives Standard, written as 1, and false gives
                // Timeout, written as 0.
                if (standard)
                    type = AlarmType.Standard;
                else
                    type = AlarmType.Timeout;

                // Only scalar values are placed directly in the SQL text; the message starts as
                // the literal '<no message>' and is replaced by the parameterized update below.
                strSQL = "INSERT INTO web_Alarms (%ID%, SiteID, AlarmID, EventTime, EventType, EventText, Acknowledged) VALUES (%%, " +
                     nSiteID.ToString() + ", " +
                     alarmID.ToString() + ", " +
                     conn.FormatDate(dtTimestamp) + ", " +
                     ((int)type).ToString() + ", '<no message>', " + conn.FormatBoolean(acknowledged) + " )";

                IIdentityCommand cmd = conn.CreateIdentityCommand(strSQL);
                nID = cmd.Execute(trans);

                // A non-positive identity means the insert failed; this path records
                // ERR_DM_CANT_ADD_ALARMS, whereas an exception records
                // ERR_DM_DATABASE_INSERT_FAILED.
                if (nID <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_ADD_ALARMS;
                    Logger.LogError("ERR_DM_CANT_ADD_ALARMS");
                    return false;
                }

                string detailsParam = conn.FormatParameter("blobParam");
                string messageParam = conn.FormatParameter("messageParam");

                strSQL = "UPDATE web_Alarms SET EventText = " + messageParam + ", Details = " + detailsParam +
                    " WHERE ID=" + nID.ToString();

                ISQLCommand cmdUpdateBlob = conn.CreateSQLCommand(strSQL);
                cmdUpdateBlob.AddString(messageParam, message);
                if (details == null)
                    details = new byte[0];
                cmdUpdateBlob.AddBlob(detailsParam, details);
                // If this message and blob update throws, the alarm row from the first step still
                // exists with the placeholder text until the caller rolls back the transaction.
                cmdUpdateBlob.ExecuteNonQuery(trans);
            }
            catch (Exception ex)
            {
                Logger.LogError("InsertAlarm: " + strSQL);
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                return false;
            }

            return true;
        }

        //********************************** InsertAlarm() **********************
        public bool InsertAlarm(
            IDatabaseTransaction trans,
            SiteID nSiteID,
            DateTime dtTimestamp,
            AlarmID alarmID,
            bool standard,
            string message,
            bool acknowledged,
            byte[] details     // I
            )
        {
            long nID;
            return InsertAlarm(trans, nSiteID, dtTimestamp, alarmID, standard, message, acknowledged, details, out nID);
        }

        //********************************** UpdateAlarm() **********************
        public bool UpdateAlarm(
            IDatabaseTransaction trans,
            CWebAlarmsData data
            )
        {
            string strSQL = "";

            try
            {
                string messageParam = conn.FormatParameter("messageParam");
                string detailsParam = conn.FormatParameter("blobParam");

                // Every column except ID and Acknowledged is rewritten, so the acknowledged flag
                // keeps its stored value after this update.
                strSQL = "UPDATE web_Alarms SET SiteID=" + data.siteID.ToString() + ", " +
                    "AlarmID=" + data.alarmID.ToString() + ", " +
                    "EventTime=" + conn.FormatDate(data.dateTime) + ", " +
                    "EventType=" + ((int)data.type).ToString() + ", " +
                    "EventText=" + messageParam + ", " +
                    "Details=" + detailsParam +
                    " WHERE ID=" + data.ID.ToString();

                ISQLCommand cmdUpdateBlob = conn.CreateSQLCommand(strSQL);
                // A null blob is replaced on the caller's data object itself, so after the call
                // data.details is an empty array rather than null.
                if (data.details == null)
                    data.details = new byte[0];
                cmdUpdateBlob.AddString(messageParam, data.message);
                cmdUpdateBlob.AddBlob(detailsParam, data.details);
                if (cmdUpdateBlob.ExecuteNonQuery(trans) <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                    Logger.LogError("ERR_DM_CANT_UPDATE_DATA");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("UpdateAlarm: " + strSQL);
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA;
                return false;
            }

            return true;
        }

        //********************************** SelectAlarm() **********************
        public bool SelectAlarm(
            IDatabaseTransaction trans,
            AlarmID id,
            out SiteID nSiteID,
            out DateTime dtTimestamp,
            out AlarmID alarmID,
            out AlarmType type,
            out string message,
            out byte[] details)
        {
            CWebAlarmsData data;
            // Delegates to the record-returning overload; exceptions it rethrows pass through this
            // method unchanged.
            bool result = SelectAlarm(trans, id, out data);
            if (result)
            {
                nSiteID = data.siteID;
                dtTimestamp = data.dateTime;
                alarmID = data.alarmID;
                type = data.type;
                message = data.message;
                details = data.details;
            }
            else
            {
                // On a miss every output gets a fixed default, including the current local time
                // for the timestamp, so callers must rely on the result flag and not on these
                // values.
                nSiteID = new SiteID(0);
                dtTimestamp = DateTime.Now;
                alarmID = new AlarmID(0);
                type = AlarmType.Standard;
                message = "";
                details = new byte[0];
            }
            return result;
        }

        //********************************** SelectAlarm() **********************
        public bool SelectAlarm(
            IDatabaseTransaction trans,
            AlarmID id,
            out CWebAlarmsData data)
        {
            // Assigned before the query so the out parameter holds an empty record when no row
            // matches.
            data = new CWebAlarmsData();

            try
            {
                // Matches on the AlarmID column, not the row ID, and loads only the first row if
                // several share the same alarm ID.
                using (IDataReader r = conn.CreateSQLCommand(SelectData + " WHERE AlarmID = " + id.ToString())
                    .ExecuteReader(trans))
                {
                    if (r.Read())
                    {
                        data = LoadAlarm(conn, r);
                        return true;
                    }
                    else
                        return false;
                }                
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        //********************************** LoadAlarm() **********************
        public static CWebAlarmsData LoadAlarm(
            IDatabaseConnection conn,
            IDataReader r
            )
        {
            // Takes the connection as well as the reader because ParseDateTime is a connection
            // method. The stored EventType integer is cast back to AlarmType, e.g. 1 becomes
            // Standard and 0 becomes Timeout; the text is trimmed, and a NULL Details becomes an
            // empty array.
            return new CWebAlarmsData()
            {
                ID = Convert.ToInt64(r["ID"]),
                siteID = new SiteID(Convert.ToInt64(r["SiteID"])),
                dateTime = conn.ParseDateTime(r, "EventTime"),
                alarmID = new AlarmID(Convert.ToInt64(r["AlarmID"])),
                type = (AlarmType)Convert.ToInt64(r["EventType"]),
                message = Convert.ToString(r["EventText"]).Trim(),
                acknowledged = Convert.ToBoolean(r["Acknowledged"]),
                details = r["Details"] == DBNull.Value ? new byte[0] : (byte[])r["Details"],
            };
        }

        //********************************** GetAlarms() **********************
        public CWebAlarmsData[] GetAlarms(
            IDatabaseTransaction trans
            )
        {
            try
            {
                using (IDataReader r =
                    conn.CreateSQLCommand(SelectData).ExecuteReader(trans))
                {
                    List<CWebAlarmsData> list = new List<CWebAlarmsData>();
                    while (r.Read())
                    {
                        list.Add(LoadAlarm(conn, r));
                    }
                    return list.ToArray();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                // Returns every alarm row without a filter; failures are logged and rethrown to
                // the caller.
                throw ex;
            }
        }

    }
}
