/*
 * Stores and loads two kinds of records for the caller's transaction: schedule times in
 * tblSchedules and scheduled tasks in tblScheduledItems. The bool methods catch and log exceptions
 * from their database work and return false, keeping the failure reason in m_eError for GetError.
 * Create methods insert through an identity command and hand back the new ID. Get methods fill the
 * passed object from the row whose ID it already holds, Set methods update that row by ID, and
 * Delete methods remove it. Free-text columns are bound as parameters, while IDs, numbers, flags
 * and dates are written into the SQL text itself.
 */
namespace LorsaNor
{
    using System;
    using System.Data;
    using System.Diagnostics;

    using Utility;

    //This class handles operations regarding Schedule times
    public class CSchedules : DataAccessBase 
    {
        /// <summary>
        /// Only failure paths assign this code, so a successful call leaves any earlier code in
        /// place. GetError therefore reports the most recent failure, not the outcome of the last
        /// call.
        /// </summary>
        private ENUM_ERR_EX m_eError;

        public CSchedules( IDatabaseConnection conn ) : base( conn ) {}

        public ENUM_ERR_EX GetError()
        {
            return m_eError;
        }

        // insert a new record into the tblSchedules tables and returns 
        public bool CreateScheduleTimeEx( IDatabaseTransaction trans, CScheduleTimeEx cScheduleTime, 
            ref ScheduleTimeID nScheduleID )
        {
            bool bSuccess = false;
            // The ID is reset to 0 first, so a caller sees 0 whenever the insert throws before an
            // ID comes back.
            nScheduleID = new ScheduleTimeID( 0 );
            try
            {
                // Insert the initial values into the DB.
                IIdentityCommand cmd = conn.CreateIdentityCommand(
                    string.Format("INSERT INTO tblSchedules (" +
                    "%uilScheduleID%" +
                    ", sScheduleName" +
                    ", eRepeatInterval" +
                    ", dtStart" +
                    ", eDayOfWeek" +
                    ", uiwMinutesAfterHour" +
                    ", uibBitMappedDays" +
                    ", uiwDayOfMonth" +
                    ", uiwRetryCount" +
                    ", uiwRetryInterval" +
                    ", bContinue" +
                    ", bDisabled" +
                    " ) " +
                    " VALUES ( %%" +
                    ", '{0}'" +
                    ", {1}" +
                    ", {2}" +
                    ", {3}" +
                    ", {4}" +
                    ", {5}" +
                    ", {6}" +
                    ", {7}" +
                    ", {8}" +
                    ", {9}" +
                    ", {10}" +
                    " )",
                    string.IsNullOrEmpty( cScheduleTime.m_strScheduleName ) ? "dummy" : cScheduleTime.m_strScheduleName.Replace( "'", "''" ),
                    (short)cScheduleTime.m_eRepeatInterval,
                    conn.FormatDate( cScheduleTime.m_dtStart ),
                    (short)cScheduleTime.m_eDayOfWeek,
                    cScheduleTime.m_sMinutesAfterHour,
                    cScheduleTime.MapDaysToInt16(),
                    cScheduleTime.m_sDayOfMonth,
                    cScheduleTime.m_sRetryCount,
                    cScheduleTime.m_sRetryInterval,
                    cScheduleTime.m_bContinue ? 1 : 0,
                    cScheduleTime.m_bDisabled ? 1 : 0 ) );
                // The Execute result is treated as the new row's ID. The %uilScheduleID% column
                // and %% value slot contain no braces, so string.Format passed them through
                // untouched. The name was escaped by doubling single quotes, so it's becomes
                // it''s, and a null or empty name was stored as "dummy"; flags were written as 1
                // or 0.
                nScheduleID = new ScheduleTimeID( Convert.ToInt64( cmd.Execute( trans ) ) );

                // A non-positive ID means no usable row came back and is reported as an insert
                // failure even though nothing threw.
                if ( nScheduleID <= 0 )
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                    Logger.LogError( "ERR_DM_QUERY_FAILED" );
                }
                else
                {
                    bSuccess = true;
                }
            }
            catch ( Exception e )
            {
                Logger.LogError( e );
                // Any exception, including one from formatting or converting the ID, leaves
                // bSuccess false with this code.
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_ADD_SCHEDULE_NODE;
            }
            return bSuccess;
        }

        // delete the schedule time corresponding to the ID
        public bool DeleteScheduleTime( IDatabaseTransaction trans, ScheduleTimeID nScheduleTimeID )
        {
            bool bSuccess = false;
            try
            {
                // The number of deleted rows is ignored, so deleting an ID that does not exist
                // still returns true.
                conn.CreateSQLCommand( "DELETE FROM tblSchedules WHERE uilScheduleID = " + nScheduleTimeID.ToString() ).ExecuteNonQuery( trans );
                bSuccess = true;
            }
            catch ( Exception e )
            {
                Logger.LogError( e );
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_DELETE_SCHEDULE_TIME;
            }

            return bSuccess;
        }
        /// <summary>
        /// Because of the Conditional attribute, calls to this check are compiled only when the
        /// symbol Debug is defined. It sets bSuccess to false and records an error if a row with
        /// the ID still exists.
        /// </summary>
        [Conditional( "Debug" )]
        private void DebugVerifyNoScheduleTimes( IDatabaseTransaction trans, IDatabaseConnection conn, ScheduleTimeID nScheduleTimeID, ref bool bSuccess )
        {
            Int32 nCount = Convert.ToInt32( conn.CreateSQLCommand( "SELECT COUNT(*) FROM tblSchedules WHERE uilScheduleID = " + nScheduleTimeID.ToString() ).ExecuteScalar( trans ) );
            if ( nCount != 0 )
            {
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                Logger.LogError( "ERR_DM_QUERY_FAILED" );
                bSuccess = false;
            }
        }

        // Get the schedule time corresponding to the ID in m_nScheduleTimeID
        public bool GetScheduleTime( IDatabaseTransaction trans, ref CScheduleTimeEx cScheduleTime )
        {
            bool bSuccess = false;
            try
            {
                // The lookup key is the ID already held in cScheduleTime, so the caller must set
                // m_nScheduleTimeID first. Only the first returned row is read.
                using ( IDataReader reader = conn.CreateSQLCommand( "SELECT * FROM tblSchedules WHERE uilScheduleID = " + cScheduleTime.m_nScheduleTimeID.ToString() ).ExecuteReader( trans ) )
                {
                    if ( reader.Read() )
                    {
                        // The row's own ID, read as Int32, replaces the one used for the lookup.
                        cScheduleTime.m_nScheduleTimeID = new ScheduleTimeID( Convert.ToInt32( reader["uilScheduleID"] ) );
                        // Trim strips surrounding spaces from the stored name; a database null
                        // becomes an empty string through Convert.ToString.
                        cScheduleTime.m_strScheduleName = Convert.ToString( reader["sScheduleName"] ).Trim();
                        cScheduleTime.m_eRepeatInterval = (ENUM_SCHEDULE_REPEAT_EX)Convert.ToInt16( reader["eRepeatInterval"] );
                        cScheduleTime.m_dtStart = conn.ParseDateTime( reader, "dtStart" );
                        cScheduleTime.m_eDayOfWeek = (ENUM_DAY_EX)Convert.ToInt16( reader["eDayOfWeek"] );
                        cScheduleTime.m_sMinutesAfterHour = Convert.ToInt16( reader["uiwMinutesAfterHour"] );
                        // The day selections are stored as one Int16 bit map, the value
                        // MapDaysToInt16 produces in the create and update methods, and are
                        // unpacked back into the object here.
                        cScheduleTime.MapInt16ToDays( Convert.ToInt16( reader["uibBitMappedDays"] ) );
                        cScheduleTime.m_sDayOfMonth = Convert.ToInt16( reader["uiwDayOfMonth"] );
                        cScheduleTime.m_sRetryCount = Convert.ToInt16( reader["uiwRetryCount"] );
                        cScheduleTime.m_sRetryInterval = Convert.ToInt16( reader["uiwRetryInterval"] );
                        // Flags written as 1 or 0 are read back through Convert.ToBoolean, which
                        // maps 0 to false and any other number to true.
                        cScheduleTime.m_bContinue = Convert.ToBoolean( reader["bContinue"] );
                        cScheduleTime.m_bDisabled = Convert.ToBoolean( reader["bDisabled"] );

                        bSuccess = true;
                    }
                    else
                    {
                        // A missing row is not an exception; it is reported through this code and
                        // a false return.
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_SCHEDULE_TIME;
                        Logger.LogError( "ERR_DM_CANT_GET_SCHEDULE_TIME" );
                    }
                }
            }
            catch ( Exception e )
            {
                Logger.LogError( e );
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bSuccess;
        }

        // Set the values of the fields of the actual record corresponding to the ID
        public bool SetScheduleTime( IDatabaseTransaction trans, CScheduleTimeEx cScheduleTime )
        {
            bool bSuccess = false;
            try
            {
                // Only the name goes through a parameter. The connection formats the placeholder,
                // and the same string is used both in the SQL text and as the key passed to
                // AddString.
                string detailsPlaceholder = conn.FormatParameter( "nameParam" );

                // Update the DB with the latest values.
                ISQLCommand cmd = conn.CreateSQLCommand( "UPDATE tblSchedules SET sScheduleName = " +
                    detailsPlaceholder +
                    ",eRepeatInterval = " + ((Int16)cScheduleTime.m_eRepeatInterval).ToString() +
                    ", dtStart = " + conn.FormatDate (cScheduleTime.m_dtStart) +
                    ", eDayOfWeek = " + ((Int16)cScheduleTime.m_eDayOfWeek).ToString() +
                    ", uiwMinutesAfterHour = " + cScheduleTime.m_sMinutesAfterHour.ToString() +
                    ", uibBitMappedDays = " + cScheduleTime.MapDaysToInt16().ToString() +
                    ", uiwDayOfMonth = " + cScheduleTime.m_sDayOfMonth.ToString() +
                    ", uiwRetryCount = " + cScheduleTime.m_sRetryCount.ToString() +
                    ", uiwRetryInterval = " + cScheduleTime.m_sRetryInterval.ToString() +
                    ", bContinue = " + (cScheduleTime.m_bContinue ? 1 : 0).ToString() +
                    ", bDisabled = " + (cScheduleTime.m_bDisabled ? 1 : 0).ToString() +
                    " WHERE ( uilScheduleID = " + cScheduleTime.m_nScheduleTimeID.ToString() + " ) "
                );
                {
                    // A null name is replaced with an empty string on the caller's object itself,
                    // not only in the bound value.
                    if ( cScheduleTime.m_strScheduleName == null )
                        cScheduleTime.m_strScheduleName = "";
                    cmd.AddString( detailsPlaceholder, cScheduleTime.m_strScheduleName );

                    // The affected-row count decides the outcome, since an UPDATE that matches
                    // nothing does not throw.
                    Int32 nAffected = Convert.ToInt32( cmd.ExecuteNonQuery( trans ) );
                    if ( nAffected < 0 )
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_SCHEDULE_TIME;
                        Logger.LogError( "ERR_DM_CANT_UPDATE_SCHEDULE_TIME" );
                    }
                    // Zero affected rows means no row has this ID, which is reported as not found.
                    if ( nAffected == 0 )
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_SCHEDULE_TIME;
                        Logger.LogError( "ERR_DM_CANT_FIND_SCHEDULE_TIME" );
                    }
                    else
                    {
                        bSuccess = true;
                    }
                }
            }
            catch ( Exception e  )
            {
                Logger.LogError( e );
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bSuccess;
        }

        // Create a new action in the database
        public bool CreateScheduleTaskEx( IDatabaseTransaction trans, CScheduleTaskEx cScheduleTask,
            ref ScheduleTaskID nScheduleTaskID )
        {
            bool bSuccess = false;
            // The ID is reset to 0 first, so a caller sees 0 if the insert throws.
            nScheduleTaskID = new ScheduleTaskID( 0 );
            try
            {
                // Insert the initial values into the DB.
                IIdentityCommand cmd = conn.CreateIdentityCommand(
                    "INSERT INTO tblScheduledItems ( %uilScheduledItemID%, bDisabled, eActionType, dtLastRunDateTime ) " +
                    "VALUES ( %%, " +
                    (cScheduleTask.m_bDisabled ? 1 : 0).ToString()+ ", " +
                    ( (Int16)cScheduleTask.m_eActionType ).ToString() + ", " +
                    conn.FormatDate( cScheduleTask.m_dtLastRunDateTime ) + ")"
                );
                // The first statement inserts only the flag, action type and last-run date and
                // yields the new ID. The three text columns are filled afterwards by a second
                // UPDATE keyed on that ID.
                nScheduleTaskID = new ScheduleTaskID( Convert.ToInt64( cmd.Execute( trans ) ) );

                // A non-positive ID skips the string update and returns false with an
                // insert-failure code.
                if ( nScheduleTaskID.IDValue <= 0 )
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                    Logger.LogError( "ERR_DM_QUERY_FAILED" );
                }
                else
                {
                    // save the strings separately since we don't know their length
                    string actionDataPlaceholder = conn.FormatParameter( "actionDataParam" );
                    string actionParamPlaceholder = conn.FormatParameter( "actionParamParam" );
                    string actionLastResPlaceholder = conn.FormatParameter( "lastResParam" );
                    // If this UPDATE throws, the inserted row is not removed here. The method
                    // returns false while nScheduleTaskID already holds the new ID, and what the
                    // caller does with the transaction decides whether the row stays.
                    ISQLCommand cmd2 = conn.CreateSQLCommand(
                        "UPDATE tblScheduledItems SET " +
                        "sActionData=" + actionDataPlaceholder +
                        ", sActionParameters=" + actionParamPlaceholder +
                        ", sLastResult=" + actionLastResPlaceholder +
                        " WHERE uilScheduledItemID=" + nScheduleTaskID.ToString() );
                    {
                        // Null strings become empty strings on the caller's object before binding.
                        if ( cScheduleTask.m_strActionData == null )
                            cScheduleTask.m_strActionData = "";
                        if ( cScheduleTask.m_strActionParameters == null )
                            cScheduleTask.m_strActionParameters = "";
                        if ( cScheduleTask.m_strLastResult == null )
                            cScheduleTask.m_strLastResult = "";
                        cmd2.AddString(actionDataPlaceholder, cScheduleTask.m_strActionData);
                        cmd2.AddString(actionParamPlaceholder, cScheduleTask.m_strActionParameters);
                        cmd2.AddString(actionLastResPlaceholder, cScheduleTask.m_strLastResult);
                        cmd2.ExecuteNonQuery(trans);
                    }
 
                    // Success is reported only after both statements have run without throwing.
                    bSuccess = true;
                }
            }
            catch ( Exception e )
            {
                Logger.LogError( e );
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_ADD_SCHEDULE_NODE;
            }
            return bSuccess;
        }

        // delete an actual record from the DB
        public bool DeleteScheduleTask( IDatabaseTransaction trans, ScheduleTaskID nScheduleTaskID )
        {
            bool bSuccess = false;
            try
            {
                // Returns true even when no row had this ID, since the affected count is not
                // checked.
                conn.CreateSQLCommand( "DELETE FROM tblScheduledItems WHERE uilScheduledItemID = " + nScheduleTaskID.ToString() ).ExecuteNonQuery( trans );

                bSuccess = true;
            }
            catch ( Exception e )
            {
                Logger.LogError( e );
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }

            return bSuccess;
        }

        /// <summary>
        /// Compiled into calls only when Debug is defined; it marks failure if a row with the task
        /// ID still exists.
        /// </summary>
        [Conditional( "Debug" )]
        private void DebugVerifyNoScheduledItems( IDatabaseTransaction trans, IDatabaseConnection conn, ScheduleTaskID nScheduleTaskID, ref bool bSuccess)
        {
            Int32 nCount = Convert.ToInt32( conn.CreateSQLCommand( "SELECT COUNT(*) FROM tblScheduledItems WHERE uilScheduledItemID = " + nScheduleTaskID.ToString() ).ExecuteScalar( trans ) );
            if ( nCount != 0 )
            {
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_DELETE_SCHEDULE_TASK;
                Logger.LogError( "ERR_DM_QUERY_FAILED" );
                bSuccess = false;
            }
        }
        // fill in read/write values to a passed our object
        public bool GetScheduleTask( IDatabaseTransaction trans, ref CScheduleTaskEx cScheduleTask )
        {
            bool bSuccess = false;
            try
            {                
                // The lookup key is the ID already held in cScheduleTask, so the caller must set
                // m_nScheduleTaskID first.
                using (IDataReader reader = conn.CreateSQLCommand("SELECT * FROM tblScheduledItems WHERE uilScheduledItemID = " + cScheduleTask.m_nScheduleTaskID.ToString()).ExecuteReader(trans))
                {
                    if (reader.Read())
                    {
                        cScheduleTask.m_nScheduleTaskID = new ScheduleTaskID(Convert.ToInt32(reader["uilScheduledItemID"]));
                        cScheduleTask.m_bDisabled = Convert.ToBoolean(reader["bDisabled"]);
                        cScheduleTask.m_eActionType = (ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX)Convert.ToInt16(reader["eActionType"]);
                        // Each text column is trimmed, and a database null becomes an empty
                        // string.
                        cScheduleTask.m_strActionData = Convert.ToString(reader["sActionData"]).Trim();
                        cScheduleTask.m_strActionParameters = Convert.ToString(reader["sActionParameters"]).Trim();
                        // The connection parses the stored date, so format differences between
                        // database types are handled there.
                        cScheduleTask.m_dtLastRunDateTime = conn.ParseDateTime(reader, "dtLastRunDateTime");
                        cScheduleTask.m_strLastResult = Convert.ToString(reader["sLastResult"]).Trim();

                        bSuccess = true;
                    }
                    else
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_SCHEDULE_TASK;
                        Logger.LogError("ERR_DM_CANT_FIND_SCHEDULE_TASK");
                    }
                }
            }
            catch ( Exception e )
            {
                Logger.LogError( e );
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bSuccess;
        }

        // update a record based on the ID with a new set of parameters
        public bool SetScheduleTask( IDatabaseTransaction trans, CScheduleTaskEx cScheduleTask )
        {
            bool bSuccess = false;
            try
            {
                string actionDataPlaceholder = conn.FormatParameter( "actionDataParam" );
                string actionParamPlaceholder = conn.FormatParameter( "actionParamParam" );
                string actionLastResPlaceholder = conn.FormatParameter( "lastResParam" );
                // Only SQL Server connections get the date clamp; other database types receive the
                // date unchanged.
                if ( conn.DatabaseType == DatabaseType.SQLServer )
                {
                    // SQLServer returns an error when sending a date before 1753
                    DateTime ValidSqlServerMinDate = new DateTime( 1753, 1, 1 );
                    // Example: DateTime.MinValue, in year 1, compares below ValidSqlServerMinDate
                    // and is replaced by it. The replacement is written back into the caller's
                    // object.
                    if ( cScheduleTask.m_dtLastRunDateTime.CompareTo( new DateTime( 1753, 1, 1 ) ) < 0 )
                    {
                        cScheduleTask.m_dtLastRunDateTime = ValidSqlServerMinDate;
                    }
                }
                // The flag, action type, date and ID go into the SQL text, while the three
                // free-text values are bound through their placeholders.
                ISQLCommand cmd = conn.CreateSQLCommand( "UPDATE tblScheduledItems SET bDisabled = " + (cScheduleTask.m_bDisabled ? 1 : 0).ToString() +
                    ", eActionType = " + ((Int16)cScheduleTask.m_eActionType).ToString() +
                    ", sActionData = " + actionDataPlaceholder +
                    ", sActionParameters = " + actionParamPlaceholder +
                    ", dtLastRunDateTime = " + conn.FormatDate( cScheduleTask.m_dtLastRunDateTime ) +
                    ", sLastResult = " + actionLastResPlaceholder +
                    " WHERE ( uilScheduledItemID = " +
                    cScheduleTask.m_nScheduleTaskID.ToString() + " ) "
                );
                {
                    // Null strings become empty strings on the caller's object before binding.
                    if ( cScheduleTask.m_strActionData == null )
                        cScheduleTask.m_strActionData = "";
                    if ( cScheduleTask.m_strActionParameters == null )
                        cScheduleTask.m_strActionParameters = "";
                    if ( cScheduleTask.m_strLastResult == null )
                        cScheduleTask.m_strLastResult = "";
                    cmd.AddString(actionDataPlaceholder, cScheduleTask.m_strActionData);
                    cmd.AddString(actionParamPlaceholder, cScheduleTask.m_strActionParameters);
                    cmd.AddString(actionLastResPlaceholder, cScheduleTask.m_strLastResult);

                    Int32 nAffected = Convert.ToInt32( cmd.ExecuteNonQuery( trans ) );
                    if ( nAffected < 0 )
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_SCHEDULE_TASK;
                        Logger.LogError( "ERR_DM_CANT_UPDATE_SCHEDULE_TASK" );
                    }
                    // Zero affected rows means no task has this ID and is reported as not found.
                    if ( nAffected == 0 )
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_SCHEDULE_TASK;
                        Logger.LogError( "ERR_DM_CANT_FIND_SCHEDULE_TASK" );
                    }
                    else
                    {
                        bSuccess = true;
                    }
                }
            }
            catch ( Exception e) 
            {
                // Any exception, from building the command, binding or executing, is logged and
                // returns false with this code.
                Logger.LogError( e );
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bSuccess;
        }
    }
}
