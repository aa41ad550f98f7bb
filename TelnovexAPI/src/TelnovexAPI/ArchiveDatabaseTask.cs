/*
 * Builds a scheduled archive job from a task's comma-separated action data and runs it through
 * DatabaseTransfer. The constructor takes the transaction, the database and an object state from
 * the metadata. FinishConstruction then parses the action string field by field into dataStruct_
 * and wraps any parsing failure in ArchiveDatabaseTaskException, so a malformed string stops
 * construction. Execute later passes the filled structure to PrepareScheduledArchive and
 * RunScheduledArchive and throws when the run reports failure. Enabled reads and flips the
 * disabled flag on the held task record and signals the object state when the value changes.
 */
using System;
using System.Diagnostics;
using LorsaNor;
using DatabaseTransfer;
using Utility;
using BrasaVia;

namespace TelnovexAPI
{
    /// <summary>
    /// Carries each parse error from FinishConstruction, with a message naming the field that
    /// failed, and the failed-run error from Execute.
    /// </summary>
    [Serializable()]
    public class ArchiveDatabaseTaskException : Exception
    {
        public ArchiveDatabaseTaskException(string msg) : base(msg)
        {}
    }

    public class ArchiveDatabaseTask : ITask
    {
        private LorsaNor.IDatabaseTransaction trans_;
        private LorsaNor.IDatabase db_;

        public virtual TaskType Type { get { return TaskType.ArchiveDBTask; } }

        public virtual ScheduleTaskID TaskID { get { return m_task.m_nScheduleTaskID; } }

        public virtual string Description
        {
            get
            {
                // The raw action string, not the parsed fields, is inserted into the localized
                // template.
                return string.Format(FLStrings.ArchiveDatabaseTaskDescription, m_task.m_strActionData);
            }
        }

        public virtual bool Enabled
        {
            get
            {
                if (m_objectState.NeedsUpdate)
                {
                    Debug.Fail("Object needs updating but that functionality is not implemented.");
                }

                return !m_task.m_bDisabled;
            }

            set
            {
                // Comparing through the getter means setting an unchanged value posts no change
                // notification.
                if (Enabled != value)
                {
                    m_task.m_bDisabled = !value;

                    Debug.Fail("Changes are not persisted to the database.");

                    m_objectState.PostDataChanged();
                }
            }
        }

        /// <summary>
        /// db_ must be assigned before FinishConstruction, because that method copies it into
        /// dataStruct_.DB as its last step. The update flag is cleared only after parsing succeeds,
        /// and any parse exception escapes the constructor.
        /// </summary>
        internal ArchiveDatabaseTask(IObjectMetadata initData, CScheduleTaskEx task)
        {
            trans_ = initData.Transaction;
            db_ = initData.FLDCDatabase;

            m_task = task;
            m_objectState = initData.GetNewObjectState(typeof(ArchiveDatabaseTask),
                                                       task.m_nScheduleTaskID);
            FinishConstruction(task);
            m_objectState.ClearNeedsUpdate();
        }

        /// <summary>
        /// Runs the archive the action data describes through DatabaseTransfer.
        /// </summary>
        public virtual void Execute()
        {
            // Not disposed: Dispose would close this task's database, which its caller goes on using.
            DatabaseTransfer.DatabaseTransfer transfer = new DatabaseTransfer.DatabaseTransfer();
            transfer.PrepareScheduledArchive(dataStruct_);
            // RunScheduledArchive reports failure by returning false, which is turned into an
            // ArchiveDatabaseTaskException here.
            if (!transfer.RunScheduledArchive())
            {
                throw new ArchiveDatabaseTaskException("Archive failed");
            }
        }

        // After construction we need to decompose the task's actionData string
        // into our internal data structure.
        private void FinishConstruction(CScheduleTaskEx task)
        {
            // Expected layout: a count, that many site IDs, five one-digit flags
            // (TransferSiteInfo, TransferData, MoveData, Compress, GenerateUniqueFilename), the
            // date range type, begin and end times, an optional global-tables keyword, the
            // database type and then the name. For example the prefix 2,101,102,1,0,1,1,0,AllData,
            // yields sites 101 and 102 and the flags true, false, true, true, false. Each step
            // cuts its field and the following comma off the front of actionData.
            string actionData = task.m_strActionData;
            Logger.LogDebug(string.Format("ArchiveDatabaseTask::FinishConstruction: {0}", actionData));

            // Parse out the number of sites

            int siteCount = 0;
            string buf;
            int i;
            try
            {
                i = actionData.IndexOf(",");
                // Requiring i > 0 rejects an empty leading field. With no comma, or a comma first,
                // siteCount stays 0 and the check below rejects the task. "5,..." gives 5, while
                // "abc,..." fails in Convert.ToInt32 and is wrapped.
                if (i > 0)
                {
                    buf = actionData.Substring(0, i);
                    siteCount = Convert.ToInt32(buf);
                    // Substring(i + 1) yields an empty string when the comma ends the data, so
                    // later fields then see nothing to read.
                    if (actionData.Length > i)
                        actionData = actionData.Substring(i + 1);
                }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read SiteIDArraySize field - " + e.Message);
            }

            if (siteCount <= 0)
            {
                throw new ArchiveDatabaseTaskException("No sites are specified");
            }
        

            try
            {
                // Site fields are read in order. A field that is empty or has no following comma
                // leaves its slot at the default SiteID and consumes nothing, so the next
                // iteration reads the same text again.
                dataStruct_.SiteIDArray = new SiteID[siteCount];
                for (int j = 0; j < siteCount; j++)
                {
                    i = actionData.IndexOf(",");
                    if (i > 0)
                    {
                        buf = actionData.Substring(0, i);
                        dataStruct_.SiteIDArray[j] = new SiteID(Convert.ToInt64(buf));
                        if (actionData.Length > i)
                            actionData = actionData.Substring(i + 1);
                    }
                }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read SiteIDArray field - " + e.Message);
            }

            // DataTransferSettings: TransferSiteInfo

            try
            {
                // A flag must be exactly one character followed by a comma, so the comma must sit
                // at index 1. Through Int16, "0" becomes false and any other digit, such as "1" or
                // "7", becomes true, while a letter throws FormatException. Substring(2) drops the
                // digit and its comma.
                if (actionData.IndexOf(",") != 1) { throw new Exception("Invalid boolean value in string"); }
                buf = actionData.Substring(0, 1);
                dataStruct_.TransferSiteInfo = Convert.ToBoolean(Convert.ToInt16(buf));
                if (actionData.Length > 1) { actionData = actionData.Substring(2); }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read TransferSiteInfo field - " + e.Message);
            }

            // DataTransferSettings: TransferData

            try
            {
                // TransferData, MoveData, Compress and GenerateUniqueFilename follow the same
                // one-digit rule, and each reports its own field name on failure.
                if (actionData.IndexOf(",") != 1) { throw new Exception("Invalid boolean value in string"); }
                buf = actionData.Substring(0, 1);
                dataStruct_.TransferData = Convert.ToBoolean(Convert.ToInt16(buf));
                if (actionData.Length > 1) { actionData = actionData.Substring(2); }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read TransferData field - " + e.Message);
            }

            // ArchiveSettings: MoveData
            
            try
            {
                if (actionData.IndexOf(",") != 1) { throw new Exception("Invalid boolean value in string"); }
                buf = actionData.Substring(0, 1);
                dataStruct_.MoveData = Convert.ToBoolean(Convert.ToInt16(buf));
                if (actionData.Length > 1) { actionData = actionData.Substring(2); }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read MoveData field - " + e.Message);
            }

            // ArchiveSettings: Compress

            try
            {
                if (actionData.IndexOf(",") != 1) { throw new Exception("Invalid boolean value in string"); }
                buf = actionData.Substring(0, 1);
                dataStruct_.Compress = Convert.ToBoolean(Convert.ToInt16(buf));
                if (actionData.Length > 1) { actionData = actionData.Substring(2); }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read Compress field - " + e.Message);
            }
            
            // ArchiveSettings: GenerateUniqueFilename
            
            try
            {
                if (actionData.IndexOf(",") != 1) { throw new Exception("Invalid boolean value in string"); }
                buf = actionData.Substring(0, 1);
                dataStruct_.GenerateUniqueFilename = Convert.ToBoolean(Convert.ToInt16(buf));
                if (actionData.Length > 1) { actionData = actionData.Substring(2); }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read GenerateUniqueFilename field - " + e.Message);
            }
            
            // DataTransferSettings: DateRangeType

            try
            {
                // Only the three exact, case-sensitive names are accepted, and an unknown name
                // throws. An empty field or a missing comma leaves DateRange unset and consumes
                // nothing.
                i = actionData.IndexOf(",");
                if (i > 0)
                {
                    buf = actionData.Substring(0, i);
                    if (string.Compare(buf, "AllData") == 0)
                    { dataStruct_.DateRange = DateRangeType.AllData; }
                    else if (string.Compare(buf, "ByAcquisitionTime") == 0)
                    { dataStruct_.DateRange = DateRangeType.ByAcquisitionTime; }
                    else if (string.Compare(buf, "ByCollectionTime") == 0)
                    { dataStruct_.DateRange = DateRangeType.ByCollectionTime; }
                    else
                    {
                        throw new Exception("Invalid DateRangeType");
                    }
                    if (actionData.Length > i)
                        actionData = actionData.Substring(i + 1);
                }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read DateRange field - " + e.Message);
            }

            // DataTransferSettings: DateTimeBegin
            
            try
            {
                i = actionData.IndexOf(",");
                if (i > 0)
                {
                    buf = actionData.Substring(0, i);
                    // Convert.ToDateTime parses with the current culture, so the same text can
                    // yield a different date under other regional settings. An empty field leaves
                    // the value unset.
                    dataStruct_.DateTimeBegin = Convert.ToDateTime(buf);
                    if (actionData.Length > i)
                        actionData = actionData.Substring(i + 1);
                }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read DateTimeBegin field - " + e.Message);
            }
            
            // DataTransferSettings: DateTimeEnd
            try
            {
                i = actionData.IndexOf(",");
                if (i > 0)
                {
                    buf = actionData.Substring(0, i);
                    dataStruct_.DateTimeEnd = Convert.ToDateTime(buf);
                    if (actionData.Length > i)
                        actionData = actionData.Substring(i + 1);
                }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read DateTimeEnd field - " + e.Message);
            }

            // DataTransferSettings: ArchiveTelnovexGlobalTables
            try
            {
                // This field is optional. When the token is neither keyword, nothing is consumed
                // and the flag keeps its previous value, so the same token is read next as the
                // database type.
                i = actionData.IndexOf(",");
                if (i > 0)
                {
                    buf = actionData.Substring(0, i);
                    if (string.Compare(buf, "ArchiveTelnovexGlobalTables") == 0)
                    {
                        dataStruct_.ArchiveTelnovexGlobalTables = true;
                        if (actionData.Length > i)
                            actionData = actionData.Substring(i + 1);
                    }
                    else if (string.Compare(buf, "DoNotArchiveTelnovexGlobalTables") == 0)
                    {
                        dataStruct_.ArchiveTelnovexGlobalTables = false;
                        if (actionData.Length > i)
                            actionData = actionData.Substring(i + 1);
                    }
                }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read ArchiveTelnovexGlobalTables field - " + e.Message);
            }

            // DataTransferSettings: DatabaseType
            
            bool bPlainString = false;
            try
            {
                // Access, SQLite and CSV take a plain name, while SQL Server and Oracle take a
                // connect string. CSV switches the operation to TelnovexCSV, and the others use
                // Archive. If this field is empty or has no comma, bPlainString stays false and
                // the remainder must be pipe-enclosed.
                i = actionData.IndexOf(",");
                if (i > 0)
                {
                    buf = actionData.Substring(0, i);
                    if (string.Compare(buf, "Access") == 0)
                    {
                        dataStruct_.DatabaseType = LorsaNor.DatabaseType.Access;
                        dataStruct_.Op = DatabaseTransfer.Operation.Archive;
                        bPlainString = true;
                    }
                    else if (string.Compare(buf, "SQLite") == 0)
                    {
                        dataStruct_.DatabaseType = LorsaNor.DatabaseType.SQLite;
                        dataStruct_.Op = DatabaseTransfer.Operation.Archive;
                        bPlainString = true;
                    }
                    else if (string.Compare(buf, "MSSQLServer") == 0)
                    {
                        dataStruct_.DatabaseType = LorsaNor.DatabaseType.SQLServer;
                        dataStruct_.Op = DatabaseTransfer.Operation.Archive;
                        bPlainString = false;
                    }
                    else if (string.Compare(buf, "OracleDB") == 0)
                    {
                        dataStruct_.DatabaseType = LorsaNor.DatabaseType.Oracle;
                        dataStruct_.Op = DatabaseTransfer.Operation.Archive;
                        bPlainString = false;
                    }
                    else if (string.Compare(buf, "CSV") == 0)
                    {
                        dataStruct_.DatabaseType = LorsaNor.DatabaseType.CSV;
                        dataStruct_.Op = DatabaseTransfer.Operation.TelnovexCSV;
                        bPlainString = true;
                    }
                    else
                    {
                        throw new Exception("Invalid DatabaseType");
                    }
                    if (actionData.Length > i)
                        actionData = actionData.Substring(i + 1);
                }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read DatabaseType field - " + e.Message);
            }

            try
            {
                // The name is the whole remainder of the string, so a plain name may not contain a
                // comma.
                if (bPlainString)
                {
                    if (actionData.IndexOf(",") == -1)
                    {
                        dataStruct_.DatabaseName = actionData;
                    }
                    else
                    {
                        throw new ArchiveDatabaseTaskException("Failed to read DatabaseName field - too many commas in " + actionData);
                    }
                }
                else
                {
                    // Connect strings may contain commas, so they are enclosed in '|' characters
                    if (actionData[0] == '|' && actionData[actionData.Length-1] == '|')
                    {
                        // For example |Server=x;Db=y| becomes Server=x;Db=y, and || gives an empty
                        // name. An empty remainder throws on actionData[0], and a lone | throws in
                        // Substring; both errors are wrapped below.
                        dataStruct_.DatabaseName = actionData.Substring(1, actionData.Length - 2);
                    }
                    else
                    {
                        throw new ArchiveDatabaseTaskException("Failed to read DatabaseName field - malformed connect string: " + actionData);
                    }
                }
            }
            catch (Exception e)
            {
                throw new ArchiveDatabaseTaskException("Failed to read DatabaseName field - " + e.Message);
            }

            // Set the database object we are archiving

            dataStruct_.DB = db_;
        }

        // A data structure for packing actionData of the corresponding CScheduleTask object
        private ScheduledArchiveDataStruct dataStruct_;

        /// <summary>
        /// The task record whose action data is parsed and whose disabled flag Enabled reads and
        /// writes.
        /// </summary>
        private CScheduleTaskEx m_task;
        /// <summary>
        /// Object state registered for this task ID; it is used to check and clear the update flag
        /// and to post changes.
        /// </summary>
        private IObjectState m_objectState;
    }
}
