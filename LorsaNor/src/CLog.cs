/*
 * Writes and reads application log rows in tblLog through the inherited connection and a
 * transaction the caller supplies. CreateLog is the common write path. It inserts a row with type,
 * subtype, severity and timestamp, then uses the ID returned by the insert to update that row with
 * the description and user initials, both as bound parameters. The other Create...Log helpers and
 * DeleteLog build a message and pass it to CreateLog with fixed type values. GetLogEntries and
 * GetLogEntry read rows through ReadLogEntry, and two methods delete rows, by description pattern
 * or by ID. CreateLog and the delete methods catch exceptions, log them and return false, while
 * the read methods let exceptions through.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Utility;
using System.Diagnostics; // Class StackFrame
using System.Reflection;  // Class MethodBase

/****************************************************************************
**
**  This class deals with Log operations on the database
**
****************************************************************************/

namespace LorsaNor
{
    public class CLog : DataAccessBase
    {
        public CLog(IDatabaseConnection conn) : base(conn) { }
        /// <summary>
        /// Returns the initial for the current user
        /// </summary>
        private string GetInitial(IDatabaseTransaction trans)
        {
            // Looks up the user named by Registry.UserName through CUsers under trans. If the
            // lookup does not succeed, a single space is returned.
            string strUserName = Registry.UserName; 

            CUsers cUser = new CUsers(conn);        
            CUserDataEx sUser = new CUserDataEx();
            sUser.m_strUserName = strUserName;
            string strInitial = " ";

            // sUser is passed by ref, so the found record brings its initials back. They are used
            // only when GetUser's result converts to true.
            if (Convert.ToBoolean(cUser.GetUser(trans, ref sUser)))
            {
                strInitial = sUser.m_strInitials;
            }

            return strInitial;
        }

        /// <summary>
        /// Gets the stack frame that called the current stackframe.
        /// </summary>
        private StackFrame GetCallingStackFrame()
        {
            const int FramesToSkip = 2; // Two for this method and the logger that called this.

            StackFrame callingStackFrame = null;
            // Skips this method's frame and its caller's, keeping file information. It then
            // returns the first frame whose declaring type is in this class's namespace, is not
            // the runtime type from GetType(), and is not an interface. It returns null if no
            // frame matches.
            StackTrace stackTrace = new StackTrace(FramesToSkip, true);
            Type thisType = GetType();

            foreach (StackFrame stackFrame in stackTrace.GetFrames())
            {
                Type t = stackFrame.GetMethod().DeclaringType;

                if (t != thisType && t.Namespace == thisType.Namespace && !t.IsInterface)
                {
                    callingStackFrame = stackFrame;
                    break;
                }
            }
            return callingStackFrame;
        }


        /************************* Public Member Functions ***********************/

        /// <summary>
        ///This function creates a log entry for the 
        ///application
        /// </summary>
        public bool CreateLog(IDatabaseTransaction trans, ENUM_TYPE_EX eType, ENUM_SUB_TYPE_EX eSubType,
                              ENUM_LOG_TYPE_EX eLogType, string strMsg, DateTime dtLog, string strInitials)
        {
            try
            {
                // The insert text carries %uilNodeID% and %% markers that CreateIdentityCommand
                // processes. Execute returns the ID used by the UPDATE below. The enum values are
                // written as ints, and the connection formats dtLog for its database type.
                long id = conn.CreateIdentityCommand("INSERT INTO tblLog ( %uilNodeID%, eType, eSubType, eLogType, dTimeStamp) VALUES (%%, " +
                                                                  ((int)eType).ToString() + ", " +
                                                                  ((int)eSubType).ToString() + ", " +
                                                                  ((int)eLogType).ToString() + ", " +
                                                                  conn.FormatDate(dtLog) + ")"
                                                                 ).Execute(trans);

                string sDescParam = conn.FormatParameter("descParam");
                string sUserParam = conn.FormatParameter("userParam");
                // A second statement fills in the description and the user as bound parameters. It
                // targets the row just inserted and runs under the same trans.
                ISQLCommand cmd = conn.CreateSQLCommand("UPDATE tblLog SET sDescription=" + sDescParam + ", " +
                                                                      "sUser=" + sUserParam + " " +
                                                                      "WHERE uilNodeID =" + id);
                // For example, on a machine named HOST the message "Backup done" is stored as
                // "[HOST] Backup done". DeleteServerLog matches against this stored form.
                cmd.AddString(sDescParam, "[" + System.Environment.MachineName + "] " + strMsg);
                cmd.AddString(sUserParam, strInitials);

                // The affected row count is not checked, so an UPDATE that matches nothing still
                // returns true.
                cmd.ExecuteNonQuery(trans);

                return true;
            }
            catch (Exception e)
            {
                // Any exception, including one from the insert, is logged and gives false. A row
                // already inserted before a failing UPDATE is not removed here.
                Logger.LogError(e);
                return false;
            }

        }

        public void DeleteLog(IDatabaseTransaction trans, string msg, string user)
        {
            // Records an informational database-modification entry with user as the initials.
            // CreateLog's result is discarded.
            CreateLog(trans, ENUM_TYPE_EX.DATABASE, ENUM_SUB_TYPE_EX.DB_MODIFICATION, ENUM_LOG_TYPE_EX.INFORMATION, msg, DateTime.Now, user);
        }

        /// <summary>
        /// This function gets all the Log entries in the DB
        /// </summary>
        public CLogDataEx[] GetLogEntries(IDatabaseTransaction trans)
        {
            List<CLogDataEx> result = new List<CLogDataEx>();

            // Rows come back oldest timestamp first. An empty table gives an empty array.
            using (IDataReader r = conn.CreateSQLCommand("SELECT * FROM tblLog ORDER BY dTimeStamp").ExecuteReader(trans))
            {
                while (r.Read())
                {
                    CLogDataEx sLogData = new CLogDataEx();
                    ReadLogEntry(r, ref sLogData);
                    result.Add(sLogData);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// This function gets a Log entry for the specified ID
        /// </summary>
        public CLogDataEx GetLogEntry(IDatabaseTransaction trans, LogID LogID)
        {
            // If no row has the ID, the freshly constructed CLogDataEx is returned rather than
            // null.
            CLogDataEx sLogData = new CLogDataEx();
            using (IDataReader r = conn.CreateSQLCommand("SELECT * FROM tblLog WHERE uilNodeID = " + LogID.ToString()).ExecuteReader(trans))
            {
                if (r.Read())
                {
                    ReadLogEntry(r, ref sLogData);
                }
            }
            return sLogData;
        }

        /***************************** Protected Member Functions ***********************/

        /// <summary>
        /// This function reads a Log entry from the
        /// SQL statement
        /// </summary>
        protected void ReadLogEntry(IDataReader r, ref CLogDataEx LogData)
        {
            // The column names match those CreateLog writes. Enum columns are read as Int16 and
            // cast back, and the connection parses the timestamp for its own date format.
            LogData.m_nLogID = new LogID(Convert.ToInt64(r["uilNodeID"]));
            LogData.m_eType = (ENUM_TYPE_EX)Convert.ToInt16(r["eType"]);
            LogData.m_eSubType = (ENUM_SUB_TYPE_EX)Convert.ToInt16(r["eSubType"]);
            LogData.m_eLogType = (ENUM_LOG_TYPE_EX)Convert.ToInt16(r["eLogType"]);
            // Convert.ToString gives an empty string for a null description or user.
            LogData.m_strLogDesc = Convert.ToString(r["sDescription"]);
            LogData.m_dtLog = conn.ParseDateTime(r, "dTimeStamp");
            LogData.m_strUser = Convert.ToString(r["sUser"]);
        }

        /// <summary>
        /// This funcion will create a Log entry for
        /// the Global import point for the DB
        /// </summary>
        public bool CreateDBImportServerLog(IDatabaseTransaction trans, string strSiteName, string strModuleName, string strDataTypeName, long nTotalPoints, string strInitials)
        {
            // For example, site North, module M1, type Flow, 120 points and initials XY give "Site
            // : North,Module : M1,Data Type :Flow,Total Points : 120,Means Of Entry : CSV,Initial
            // :XY", stamped with DateTime.Now.
            string _strLog = "Site : " + strSiteName +
                             ",Module : " + strModuleName +
                             ",Data Type :" + strDataTypeName +
                             ",Total Points : " + nTotalPoints.ToString() +
                             ",Means Of Entry : CSV,Initial :" + strInitials;
            return CreateLog(trans, ENUM_TYPE_EX.DATABASE, ENUM_SUB_TYPE_EX.DB_MODIFICATION, ENUM_LOG_TYPE_EX.INFORMATION, _strLog, DateTime.Now, strInitials);
        }

        /// <summary>
        /// This funcion will create a Log entry for
        /// the Global edit point for the DB
        /// </summary>
        public bool CreateDBEditServerLog(IDatabaseTransaction trans, string strSiteName, string strModuleName, string strDataTypeName, int nTotalPoints, string strInitials)
        {
            // Same layout as the CSV import message, but with "Manual" as the means of entry and a
            // space after "Initial :".
            string _strLog = "Site : " + strSiteName +
                             ",Module : " + strModuleName +
                             ",Data Type :" + strDataTypeName +
                             ",Total Points : " + nTotalPoints.ToString() +
                             ",Means Of Entry : Manual,Initial : " + strInitials;
            return CreateLog(trans, ENUM_TYPE_EX.DATABASE, ENUM_SUB_TYPE_EX.DB_MODIFICATION, ENUM_LOG_TYPE_EX.INFORMATION, _strLog, DateTime.Now, strInitials);
        }

        /// <summary>
        /// This funcion will create a Log entry for
        /// Restoring from archive.
        /// </summary>
        public bool CreateDBRestoreFromArchiveLog(IDatabaseTransaction trans, string strSiteName, string strModuleName, string strDataTypeName, UnitID unitID, DataTypeID sDataTypeID, string strInitials, long nTotalPoints)
        {
            // Same layout again, with "Restore From Archive" as the means of entry. The initials
            // are stored both in the text and in the sUser column.
            string _strLog = "Site : " + strSiteName +
                             ",Module : " + strModuleName +
                             ",Data Type :" + strDataTypeName +
                             ",Total Points : " + nTotalPoints.ToString() +
                             ",Means Of Entry : Restore From Archive,Initial :" + strInitials;
            return CreateLog(trans, ENUM_TYPE_EX.DATABASE, ENUM_SUB_TYPE_EX.DB_MODIFICATION, ENUM_LOG_TYPE_EX.INFORMATION, _strLog, DateTime.Now, strInitials);
        }

        /// <summary>
        /// This funcion will create a Log entry for
        /// using Fieldlogger to download data from field unit
        /// </summary>
        public bool CreateDBConnectionLog(IDatabaseTransaction trans, UnitID unitID, DateTime startDate, string strInitials)
        {
            // The site, the counts and the unit name are looked up outside any try block, so their
            // exceptions reach the caller. The counts are per data type, taken since startDate.
            Data cData = new Data(conn);
            Site cSite = new Site(conn);
            UnitOp cUnit = new UnitOp(conn);

            SiteDef siteDef = cSite.GetSiteFromUnitID(trans, unitID);
            List<DataCount> dataCounts = cData.CountOriginalSince(trans, unitID, startDate);
            string sUnitName = cUnit.GetUnitName(trans, unitID);

            bool bOK = true;
            // Writes one log row per counted data type. An empty count list writes nothing and
            // returns true.
            foreach (DataCount dataCount in dataCounts)
            {
                string _strLog = "Site : " + siteDef.description +
                                ",Unit : " + sUnitName +
                                ",Data Type :" + dataCount.dataTypeLabel +
                                ",Total Points : " + dataCount.count +
                                ",Means Of Entry : PULL,Initial :" + strInitials;

                // A failed write marks the result false, and the loop goes on with the remaining
                // data types.
                if (!CreateLog(trans, ENUM_TYPE_EX.DATABASE, ENUM_SUB_TYPE_EX.DB_MODIFICATION, ENUM_LOG_TYPE_EX.INFORMATION, _strLog, DateTime.Now, strInitials))
                {
                    bOK = false;
                }
            }
            return bOK;
        }
        /// <summary>
        /// This function creates the device connection log
        /// </summary>
        public bool CreateDeviceConnectionLog(IDatabaseTransaction trans, string strSiteName, DateTime dtCurrentDateTime)
        {
            // The message text carries DateTime.Now, while the row's timestamp is
            // dtCurrentDateTime. The user is fixed as "FL".
            string strMessage = "Site : " + strSiteName + ",Date Time : " + DateTime.Now.ToString();
            return CreateLog(trans, ENUM_TYPE_EX.DEVICE, ENUM_SUB_TYPE_EX.DEVICE_CONNECTION, ENUM_LOG_TYPE_EX.INFORMATION, strMessage, dtCurrentDateTime, "FL");
        }


        public bool CreateScheduleLog(IDatabaseTransaction trans, DateTime dtLogTime, string strMessage)
        {
            string _strLog = dtLogTime.ToString() + " " + strMessage;
            // Filed with SCHEDULES and SCHEDULE_INFO at ERROR severity. dtLogTime is both the
            // message prefix and the row timestamp.
            return CreateLog(trans, ENUM_TYPE_EX.SCHEDULES, ENUM_SUB_TYPE_EX.SCHEDULE_INFO, ENUM_LOG_TYPE_EX.ERROR, _strLog, dtLogTime, "FL");
        }

        /// <summary>
        /// This function is used to create a log entry in
        /// the database for Alarms that have been generated
        /// </summary>
        public bool CreateAlarmsLog(IDatabaseTransaction trans, string strSiteName, string strContactName, string strEMailID, string strEMailForSMS, string strTextSent)
        {
            // Joins site, contact, both e-mail fields and the event text into one message. It is
            // filed as an informational ALARMS entry with the user "FL".
            string strMessage = "Site : " + strSiteName + ",Contact Name :" + strContactName +
                                ",E-Mail : " + strEMailID + ",E-Mail For SMS : " + strEMailForSMS + ",Event :" + strTextSent;
            return CreateLog(trans, ENUM_TYPE_EX.ALARMS, ENUM_SUB_TYPE_EX.ALARMS_INFO, ENUM_LOG_TYPE_EX.INFORMATION, strMessage, DateTime.Now, "FL");
        }

        /// <summary>
        /// This function deletes all entries in the database
        /// which have the sDescription matching the specified string
        /// </summary>
        public bool DeleteServerLog(IDatabaseTransaction trans, string sDescription)
        {
            try
            {
                // sDescription is used as a LIKE pattern, so % and _ inside it act as wildcards.
                // On Access and SQL Server, "[" opens a character class, so it becomes "[[]" to
                // match a literal bracket, as needed for the "[machine]" prefix CreateLog adds.
                // For example, "[HOST] x" becomes "[[]HOST] x".
                if (conn.DatabaseType == DatabaseType.Access || conn.DatabaseType == DatabaseType.SQLServer)
                {   //In access and SQLserver the string needs to be escaped
                    sDescription = sDescription.Replace("[", "[[]");
                }
    
                string sDescParam = conn.FormatParameter("descParam");
                ISQLCommand cmd = conn.CreateSQLCommand("DELETE FROM tbllog WHERE sDescription LIKE " + sDescParam);
                cmd.AddString(sDescParam, sDescription);
                // Returns true however many rows were deleted, including none.
                cmd.ExecuteNonQuery(trans);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public bool DeleteServerLogByID(IDatabaseTransaction trans, LogID id)
        {
            try
            {
                // A missing ID is not an error and still returns true.
                conn.CreateSQLCommand("DELETE FROM tbllog WHERE uilNodeID=" + id.ToString()).ExecuteNonQuery(trans);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }
    }//class
}//namespace
