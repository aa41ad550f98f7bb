/***************************************************
 *  0-DatabaseConversion.cs
 ***************************************************/
using System;
using System.Collections.Generic;
using System.Data;
using LorsaNor;
using Utility;

namespace DatabaseConversion7to8
{
    public partial class DatabaseConversion : IDisposable
    {
        /// <summary>
        /// Sentinel for "not yet read". CheckVersion calls GetVersion only while m_Version still
        /// equals this value, and ConvertSchema sets it back before each run so the version is read
        /// again from the new source.
        /// </summary>
        private const int NULLVALUE = -1;

        private bool m_LogTrace;
        /// <summary>
        /// When set, a site that throws inside ConvertSchema is logged and skipped. When clear, the
        /// exception ends the run.
        /// </summary>
        private bool m_IgnoreProblems;
        /// <summary>
        /// Set by Cancel and polled by ConvertSchema between steps and site iterations. When it is
        /// seen, the run returns false, and an exception raised during a cancelled run is turned
        /// into false instead of being thrown.
        /// </summary>
        private bool m_Cancel;
        /// <summary>
        /// Created by one of the Set*Database methods. ConvertSchema returns false while it is
        /// null, and Dispose(true) disposes it.
        /// </summary>
        private DatabaseProcessorBase databaseProcessor_;
        /// <summary>
        /// Opened by databaseProcessor_.OpenSource at the start of ConvertSchema and closed through
        /// CloseSource in its finally block. Reset also disposes it.
        /// </summary>
        private IDatabaseConnection source_database_;
        /// <summary>
        /// Opened only after the source version check passes, so an unsupported source never opens
        /// a destination.
        /// </summary>
        private IDatabaseConnection destination_database_;
        private bool disposed;

        // Mapping areas
        private readonly Dictionary<SiteID, SiteID> m_OldNewSiteIDPairs = new Dictionary<SiteID, SiteID>();
        /// <summary>
        /// The old-to-new maps link identifiers read from the source to those written to the
        /// destination. ConvertSchema clears every map and list here before a run, so a second run
        /// on the same instance starts empty.
        /// </summary>
        private readonly Dictionary<ModuleID, ModuleID> m_OldNewModuleIDPairs = new Dictionary<ModuleID, ModuleID>();
        private readonly Dictionary<DeviceID, DeviceID> m_OldNewDeviceIDPairs = new Dictionary<DeviceID, DeviceID>();
        private readonly Dictionary<DataTypeID, DataTypeID> m_OldNewEventTypeIDPairs = new Dictionary<DataTypeID, DataTypeID>();
        private readonly Dictionary<UnitID, UnitID> m_ModuleDeviceIDUnitIDPairs = new Dictionary<UnitID, UnitID>();
        private readonly Dictionary<NodeID, NodeID> m_OldNewNodeIDPairs = new Dictionary<NodeID, NodeID>();
        private readonly Dictionary<GraphID, GraphID> m_OldNewGraphIDPairs = new Dictionary<GraphID, GraphID>();
        private readonly Dictionary<SysProcID, SysProcID> m_OldNewSysProcIDPairs = new Dictionary<SysProcID, SysProcID>();
        private readonly Dictionary<DataSetID, DataSetID> m_OldNewDataSetIDPairs = new Dictionary<DataSetID, DataSetID>();
        private readonly Dictionary<PrimaryDeviceID, PrimaryDeviceID> m_OldNewPrimaryDeviceIDPairs = new Dictionary<PrimaryDeviceID, PrimaryDeviceID>();
        private readonly Dictionary<long, long> m_OldNewDataPointsSetsIDPairs = new Dictionary<long, long>();
        private readonly Dictionary<ScheduleTimeID, ScheduleTimeID> m_OldNewScheduledTimeIDPairs = new Dictionary<ScheduleTimeID, ScheduleTimeID>();
        private readonly Dictionary<ScheduleTaskID, ScheduleTaskID> m_OldNewScheduledTaskIDPairs = new Dictionary<ScheduleTaskID, ScheduleTaskID>();
        private readonly Dictionary<ElnonoQuantityID, ElnonoQuantityID> m_OldNewElnonoQuantityIDPairs = new Dictionary<ElnonoQuantityID, ElnonoQuantityID>();
        private readonly Dictionary<GenericQuantityID, GenericQuantityID> m_OldNewGenericQuantityIDPairs = new Dictionary<GenericQuantityID, GenericQuantityID>();
        private readonly Dictionary<DataUnitID, DataUnitID> m_OldNewDataUnitIDPairs = new Dictionary<DataUnitID, DataUnitID>();
        private readonly Dictionary<DataTypeID, KeyValuePair<string, string>> m_DataTypeIDOldNewUnitLabelPairs = new Dictionary<DataTypeID, KeyValuePair<string, string>>();
        private readonly Dictionary<string, GraphID> m_IGDFileNameGraphIDPairs = new Dictionary<string, GraphID>();
        private readonly List<DataTypeDef> m_DataTypesToIdentify = new List<DataTypeDef>();
        private readonly List<CDataSetEx> m_NewSampleEventDatasets = new List<CDataSetEx>();
        private readonly Dictionary<DataTypeID, DataTypeConversionInfo> m_DataTypeConsolidationMap = new Dictionary<DataTypeID, DataTypeConversionInfo>();

        public const int MAX_SAMPLES = 10000;        // Max number of samples allowed in a 5.x SampleEvent
        /// <summary>
        /// Starts at the sentinel. After SetVersion updates exactly one row, it holds the version
        /// that was written.
        /// </summary>
        private short m_Version = NULLVALUE;

        /// <summary>
        /// Unit conversion factors into metres or cubic metres. For example, 12 in × 0.0254 gives
        /// 0.3048 m, which matches M_PER_FT.
        /// </summary>
        private const double M_PER_IN = 0.0254;
        private const double M_PER_MM = 0.001;
        private const double M3_PER_CF = 0.028317;
        private const double M_PER_FT = 0.3048;

        /// <summary>
        /// Cached result of GetSourceDbTableNames, filled lazily by IsSourceDbTableName and emptied
        /// by ConvertSchema.
        /// </summary>
        private List<String> m_SourceDbTableNameList = new List<string>();


        #region Construction, Destruction and Reset

        public DatabaseConversion()
        {
            // On a new instance no connection or processor is set yet, so Reset leaves the object
            // with no source to convert.
            Reset();
        }

        /// <summary>
        /// Free-up unmanaged resources
        /// </summary>
        public void Dispose()
        {
            // Disposes the processor, then suppresses finalization because the finalizer would
            // only repeat Dispose(false).
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Free Memory
        /// </summary>
        /// <param name="disposing">True if we are explicity closing, false if we are destructing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // The processor is disposed only on the explicit path. From the finalizer (disposing
            // false), other managed objects are not touched.
            if (disposing && databaseProcessor_ != null)
                databaseProcessor_.Dispose();
                
            // Marking disposed makes later Dispose calls, or the finalizer, return at once.
            disposed = true;
        }

        /// <summary>
        /// Destructor for class - called when class is destroyed
        /// </summary>
        ~DatabaseConversion()
        {
            // Passes false so that only this object's own state is handled during finalization.
            Dispose(false);
        }

        /// <summary>
        /// Resets all internal data to the known initial state.
        /// </summary>
        public void Reset()
        {
            // Disposes and clears the source connection and drops the processor. Afterwards
            // ConvertSchema returns false until a Set*Database method is called again.
            if (null != source_database_)
            {
                source_database_.Dispose();
                source_database_ = null;
            }

            databaseProcessor_ = null;
        }

        private void AttachDatabaseProcessorHandlers()
        {
            // Routes the processor's four progress events to the matching On* handlers.
            this.databaseProcessor_.UpdateDatabaseEvent += new EventHandler<Progress_EventArgs>(this.OnDatabaseUpdate);
            this.databaseProcessor_.UpdateTypeEvent += new EventHandler<Progress_EventArgs>(this.OnTypeUpdate);
            this.databaseProcessor_.UpdateServerEvent += new EventHandler<Progress_EventArgs>(this.OnServerUpdate);
            this.databaseProcessor_.UpdateStatusEvent += new EventHandler<Progress_EventArgs>(this.OnStatusUpdate);
            // Update is called only after all four handlers are attached, so any events it raises
            // reach them.
            this.databaseProcessor_.Update();
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Only sets the flag. The running conversion stops at its next check of m_Cancel.
        /// </summary>
        public void Cancel()
        {
            m_Cancel = true;
        }

        /// <summary>
        /// Each Set*Database method creates a processor for one kind of source and wires its
        /// events. Calling another one replaces databaseProcessor_.
        /// </summary>
        public void SetZIPDatabase(string databasePath)
        {
            databaseProcessor_ = new ZIPDatabaseProcessor(databasePath);
            AttachDatabaseProcessorHandlers();
        }

        public void SetMDBDatabase(string databasePath)
        {
            this.databaseProcessor_ = new MDBDatabaseProcessor(databasePath);
            AttachDatabaseProcessorHandlers();
        }

        public void SetSDBDatabase(string databasePath)
        {
            databaseProcessor_ = new SDBDatabaseProcessor(databasePath);
            AttachDatabaseProcessorHandlers();
        }

        /// <summary>
        /// The key/value settings are passed unchanged to the processor's constructor.
        /// </summary>
        public void SetSQLServerDatabase(Dictionary<string, string> kvp)
        {
            this.databaseProcessor_ = new SQLServerDatabaseProcessor(kvp);
            AttachDatabaseProcessorHandlers();
        }

        public void SetOracleDatabase(Dictionary<string, string> kvp)
        {
            this.databaseProcessor_ = new OracleDatabaseProcessor(kvp);
            AttachDatabaseProcessorHandlers();
        }


        /// <summary>
        /// Returns false when no processor is set or the run is cancelled, and true after both
        /// transactions finish. Any other failure is rethrown as an Exception whose message is
        /// prefixed with "ConvertSchema - ". The steps are: open the source, check its version,
        /// open the destination, read the site IDs, populate the first tables, process each site,
        /// then handle edited data, the second tables and the version number.
        /// </summary>
        public bool ConvertSchema(bool logTrace, bool ignoreProblems)
        {
            // One variable is reused for the two separate destination transactions.
            TransGuard tg;

            try
            {
                // Logged before the null check. The finally block still logs End and closes
                // connections on every return path.
                LogTraceMessage("********** ConvertSchema - Begin **********");

                if (databaseProcessor_ == null)
                    return false;

                m_LogTrace = logTrace;
                m_IgnoreProblems = ignoreProblems;
                m_Version = NULLVALUE;

                m_OldNewSiteIDPairs.Clear();
                m_OldNewModuleIDPairs.Clear();
                m_OldNewDeviceIDPairs.Clear();
                m_OldNewEventTypeIDPairs.Clear();
                m_ModuleDeviceIDUnitIDPairs.Clear();
                m_OldNewNodeIDPairs.Clear();
                m_OldNewGraphIDPairs.Clear();
                m_OldNewSysProcIDPairs.Clear();
                m_OldNewDataSetIDPairs.Clear();
                m_OldNewPrimaryDeviceIDPairs.Clear();
                m_OldNewDataPointsSetsIDPairs.Clear();
                m_OldNewScheduledTimeIDPairs.Clear();
                m_OldNewScheduledTaskIDPairs.Clear();
                m_OldNewElnonoQuantityIDPairs.Clear();
                m_OldNewGenericQuantityIDPairs.Clear();
                m_OldNewDataUnitIDPairs.Clear();
                m_DataTypeIDOldNewUnitLabelPairs.Clear();
                m_IGDFileNameGraphIDPairs.Clear();

                m_DataTypesToIdentify.Clear();
                m_NewSampleEventDatasets.Clear();

                m_DataTypeConsolidationMap.Clear();
                m_SourceDbTableNameList.Clear();

                // Open all the necessary file handles that we have to operate on
                source_database_ = databaseProcessor_.OpenSource();

                // Accepts versions 5 to 7 inclusive. For example, a source at version 4 or 8
                // throws here, and the message is prefixed again by the outer catch.
                if (!CheckVersion(5, 7))
                    throw new Exception("Cannot convert version " + m_Version + " database to version 8");

                destination_database_ = databaseProcessor_.OpenDestination();

                if (m_Cancel)
                    return false;

                // All site IDs are read into a list first, so the reader is closed before any site
                // is processed.
                List<SiteID> sites = new List<SiteID>();

                // Ascending order means sites are converted from lowest to highest ID.
                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT uilSiteId FROM tblSites ORDER BY uilSiteId ASC").ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        sites.Add(new SiteID(Convert.ToInt64(reader["uilSiteID"])));
                    }
                }

                if (m_Cancel)
                    return false;

                // First destination transaction. makeValid is reached only if PopulateTables1
                // returns without throwing.
                using (tg = new TransGuard(destination_database_))
                {
                    this.PopulateTables1(tg);
                    tg.makeValid();
                }

                if (m_Cancel)
                    return false;

                this.UpdateStatusCtrl("Processing sites");

                // Emptied again right before the site loop, so the loop starts with no site pairs.
                m_OldNewSiteIDPairs.Clear();

                foreach (SiteID site in sites)
                {
                    // A failing site is logged. When m_IgnoreProblems is set it is skipped and the
                    // loop goes on with the next site; otherwise the run fails.
                    try
                    {
                        ProcessSite(null, site);
                        if (m_Cancel)
                            return false;
                    }
                    catch (Exception exc)
                    {
                        Logger.LogError(exc);
                        LogErrorMessage("Failed to convert siteID " + Convert.ToString(site) + " Exception: " + exc.Message);
                        LogTraceMessage("Failed to convert siteID " + Convert.ToString(site) + " Exception: " + exc.Message);
                        // A cancel during a failing site returns false rather than logging on or
                        // rethrowing.
                        if (m_Cancel)
                            return false;
                        if (!m_IgnoreProblems)
                            throw;
                    }
                }

                // Second destination transaction, holding the edited data, the second table pass
                // and the version update.
                using (tg = new TransGuard(destination_database_))
                {
                    this.ProcessEditedData(tg); // We only need to call this once to do our conversion. This is because the edited data items are not 
                    //seperated out by site or module. this is contrary to the way the equivalent SQL Server tables are arranged.

                    this.PopulateTables2(tg);

                    // Writes version number 9 inside this transaction. The bool that SetVersion
                    // returns is not checked here.
                    SetVersion(tg, 9);

                    // A cancel seen here returns before makeValid, so this transaction is not
                    // marked valid.
                    if (m_Cancel)
                        return false;

                    tg.makeValid();
                }
            }
            catch (Exception exc)
            {
                Logger.LogError(exc);
                LogErrorMessage("ConvertSchema - " + exc.Message);

                // If the run was cancelled, any exception becomes a false result. Otherwise a new
                // Exception with the prefixed message is thrown.
                if (m_Cancel)
                    return false;
                else
                    throw new Exception("ConvertSchema - " + exc.Message);
            }
            finally
            {
                // Both connections are closed through the processor, including after early false
                // returns.
                if (databaseProcessor_ != null)
                {
                    databaseProcessor_.CloseSource();
                    databaseProcessor_.CloseDestination();
                }
                LogTraceMessage("********** ConvertSchema - End **********");
            }

            return true;
        }

        #endregion

        #region Version-Related methods

        // Return true if current database version is with the range [MinVersion, MaxVersion]
        private bool CheckVersion(Int16 MinVersion, Int16 MaxVersion)
        {
            // The version is read lazily, once per run, because ConvertSchema resets m_Version to
            // the sentinel.
            if (m_Version == NULLVALUE)
                GetVersion();

            LogTraceMessage("CheckVersion");

            // Both bounds are inclusive. For example, with MinVersion 5 and MaxVersion 7, version
            // 7 gives true and version 8 gives false.
            return (m_Version >= MinVersion && m_Version <= MaxVersion);
        }

        // Set current database version
        private bool SetVersion(TransGuard tg, Int16 NewVersion)
        {
            try
            {
                // The command targets the destination row with uilDatabaseNodeID 1 and runs inside
                // the caller's transaction.
                ISQLCommand cmd = destination_database_.CreateSQLCommand("UPDATE tblDatabases SET uiwVersionNumber = " + NewVersion.ToString() + " WHERE uilDatabaseNodeID = 1");

                // Success requires exactly one affected row. If zero rows are affected, the method
                // returns false and m_Version keeps its earlier value.
                if (1 == Convert.ToInt32(cmd.ExecuteNonQuery(tg.Trans)))
                {
                    m_Version = NewVersion;
                    return true;
                }
                else
                    return false;
            }
            catch (Exception exc)
            {
                throw new Exception("SetVersion - " + exc.Message);
            }
        }

        // Get current database version
        private void GetVersion()
        {
            try
            {
                ISQLCommand cmd = source_database_.CreateSQLCommand("SELECT uiwVersionNumber FROM tblDatabases WHERE uilDatabaseNodeID = 1");
                // Reads from the source, not the destination. Any failure, including a value that
                // cannot convert to Int16, is rethrown with the "GetVersion - " prefix.
                m_Version = Convert.ToInt16(cmd.ExecuteScalar(null));
                return;
            }
            catch (Exception exc)
            {
                throw new Exception("GetVersion - " + exc.Message);
            }
        }

        private List<String> GetSourceDbTableNames()
        {
            try
            {
                LogTraceMessage("GetSourceDbTableNames");
                // Copies the connection's table names into a new list, which becomes the cache.
                return new List<string>(source_database_.GetTables());
            }
            catch (Exception exc)
            {
                throw new Exception("GetSourceDbTableNames - " + exc.Message);
            }
        }

        private bool IsSourceDbTableName(string TableName)
        {
            try
            {
                // The table list is cached after the first lookup. An empty result is queried
                // again on every call. ConvertSchema clears the list at the start of each run.
                if (m_SourceDbTableNameList.Count == 0)
                    m_SourceDbTableNameList = GetSourceDbTableNames();

                // A cancel breaks the loop, and the method then reports false even if the table
                // exists.
                foreach (String tableName in m_SourceDbTableNameList)
                {
                    if (m_Cancel)
                        break;

                    // Both names are upper-cased, so the match ignores case; for example,
                    // "tblSites" matches "TBLSITES".
                    if (tableName.ToUpper().Equals(TableName.ToUpper()))
                        return true;
                }

                return false;
            }
            catch (Exception exc)
            {
                throw new Exception("IsSourceDbTableName - " + exc.Message);
            }
        }

        #endregion

        #region Table Population methods

        /// <summary>
        /// All five steps run in this fixed order inside the single transaction passed in by
        /// ConvertSchema. An exception from any step stops the rest.
        /// </summary>
        private void PopulateTables1(TransGuard tg)
        {
            this.ConvertDataTypes(tg);                  // EventTypes
            this.Populate_EventTypes(tg);
            this.Populate_Units(tg);

            this.Populate_tblSysProcs(tg);
            this.Populate_tblDataSets(tg);
        }
        #endregion
    }
}
