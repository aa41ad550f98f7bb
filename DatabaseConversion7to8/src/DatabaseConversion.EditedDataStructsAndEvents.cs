/*
 * Converts edited measurement data for one module device and data type from the source database
 * into new-format samples, and holds the helper types, unit conversions and progress channels that
 * the conversion uses. GetEditedData reads original and edited rows from the source database and
 * pairs them by acquisition time. It links each changed value to its already-converted original in
 * the destination database through parentID, then appends the results to the caller's list.
 * Progress and status text goes through the Update*Ctrl helpers, which raise an event when a
 * subscriber is attached and otherwise write to the log. The m_Cancel flag is checked inside the
 * loops, so a cancel leaves a partial result rather than an exception.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;

using LorsaNor;
using Utility;


namespace DatabaseConversion7to8
{
    public partial class DatabaseConversion : IDisposable
    {
        #region Edited Data
        /// <summary>
        /// Returns 0 without touching DataList when the data type has no data set for this module,
        /// or when the module has no sessions. Otherwise it appends confirmed edits and then
        /// unmatched edits, and returns DataList.Count, which includes any entries the caller added
        /// beforehand. iterCount and iterMax only feed the percentage in the status text. Every
        /// failure, including the DataSetID and data type lookups, is logged and rethrown as a
        /// plain Exception whose message starts with "GetEditedData - ".
        /// </summary>
        private int GetEditedData(TransGuard tg, UnitID ModuleDeviceID, UnitID UnitID, DataTypeID DataTypeID, ref List<DataSample> DataList, int iterCount, int iterMax)
        {
            string strSQLCmd;
            ISQLCommand command;
            DataSetID origDataSetID;
            string originalTableName, editedTableName;
            DataTypeID newDataType;

            try
            {
                // Finds the data set of this data type that belongs to any of the module's system
                // processes. ExecuteScalar gives null when no row matches, and
                // Convert.ToInt64(null) is 0, which the next check treats as no data.
                strSQLCmd = "SELECT uilDataSetID FROM tblDataSets WHERE tblDataSets.uiwDataTypeID = " + DataTypeID.IDValue.ToString() + " AND tblDataSets.uilSysProcID IN (SELECT uilSysProcID FROM tblSysProcs WHERE uilModuleDeviceID = " + ModuleDeviceID.IDValue.ToString() + ")";
                command = source_database_.CreateSQLCommand(strSQLCmd);
                origDataSetID = new DataSetID(Convert.ToInt64(command.ExecuteScalar(null)));

                if (origDataSetID.IDValue == 0)
                {
                    return 0;
                }

                UpdateDatasetIDCtrl(Convert.ToString(origDataSetID.IDValue));

                // The old-to-new data set map must already hold this set, because every sample
                // built below takes its new dataSetID from it.
                if (!(m_OldNewDataSetIDPairs.ContainsKey(origDataSetID)))
                {
                    string strErr = "DataSetID not found";
                    LogErrorMessage("GetEditedData - " + strErr);
                    throw new Exception(strErr);
                }

                // checking if there were any sessions
                strSQLCmd = "SELECT COUNT(*) FROM tblSessions WHERE uilModuleDeviceID = " + ModuleDeviceID.IDValue.ToString();
                // A module with no sessions in the source returns 0 here, before any data rows are
                // read.
                command = source_database_.CreateSQLCommand(strSQLCmd);
                if (Convert.ToInt64(command.ExecuteScalar(null)) == 0)
                {
                    return 0;
                }

                // Non-Access sources keep all modules in shared tables filtered by
                // uilModuleDeviceID. Access sources use per-module tables, which is why the module
                // filter is appended further down only for non-Access databases.
                originalTableName = "tblOriginalData";
                editedTableName = "tblData";
                if (source_database_.DatabaseType == LorsaNor.DatabaseType.Access)
                {
                    originalTableName =
                        GetAccessDataTableName(DbTableSource.TBLORIGINAL, ModuleDeviceID);
                    editedTableName =
                        GetAccessDataTableName(DbTableSource.TBLEDITED, ModuleDeviceID);
                }

                #region edited database records
                // Samples are stored under the consolidated type, so an old type missing from the
                // map cannot be converted.
                if (!(m_DataTypeConsolidationMap.ContainsKey(DataTypeID)))
                {
                    throw new Exception("Failed to find data type.");
                }

                newDataType = m_DataTypeConsolidationMap[DataTypeID].NewDataType;
                strSQLCmd = "SELECT * FROM " + originalTableName + " WHERE uiwDataTypeID = " + DataTypeID.ToString();
                // For version 7 sources only rows with EditFlag = -1 are read; other versions read
                // every row of the type.
                if (m_Version == 7) strSQLCmd += " AND EditFlag = -1";

                if (source_database_.DatabaseType != LorsaNor.DatabaseType.Access)
                {
                    strSQLCmd += " AND uilModuleDeviceID = " + ModuleDeviceID.ToString();
                }

                // Each original sample gets the new type and data set, has no ID or parent yet
                // (-1), is marked ORIGINAL, and keeps its source session in SessionID. The
                // matching step later overwrites that SessionID with -1 once the row is paired.
                List<DataStruct> original_records = new List<DataStruct>();

                command = source_database_.CreateSQLCommand(strSQLCmd);

                using (IDataReader reader = command.ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        // Cancelling stops reading and leaves a partial list; the method still
                        // runs the later steps on what was read.
                        if (m_Cancel)
                        {
                            break;
                        }

                        DataStruct ds = new DataStruct();

                        ds.Sample.acquisitionTime = Convert.ToDateTime(reader["dtTimeStamp"]);
                        ds.Sample.dataType = newDataType;


                        ds.Sample.errorCode = Convert.ToInt32(reader["uibErrorCode"]);
                        ds.Sample.extendedInfoID = new ExtendedInfoID(-1);
                        ds.Sample.extendedInfoType = 0;

                        ds.Sample.id = new DataID(-1);
                        ds.Sample.parentID = new DataID(-1);

                        object reading = reader["dReading"];
                        // A NULL reading is logged at debug level and stored as 0.0 instead of
                        // failing the conversion.
                        if (reading == null || reading == System.DBNull.Value)
                        {
                            Utility.Logger.LogDebug("GetEditedData(): NULL reading in " + originalTableName + " at " + ds.Sample.acquisitionTime.ToString());
                            reading = 0.0;
                        }
                        ds.Sample.reading = Convert.ToDouble(reading);

                        ds.Sample.source = DataSourceType.ORIGINAL;
                        ds.Sample.unitID = UnitID;
                        ds.Sample.dataSetID = m_OldNewDataSetIDPairs[origDataSetID];
                        // SessionID is kept so that collectionTime can be looked up from
                        // tblSessions at the end.
                        ds.SessionID = Convert.ToInt32(reader["uilSessionID"]);


                        original_records.Add(ds);
                    }

                }

                strSQLCmd = "SELECT * FROM " + editedTableName + " WHERE uiwDataTypeID = " + DataTypeID.ToString();
                if (m_Version == 7) strSQLCmd += " AND EditFlag = -1";

                if (source_database_.DatabaseType != LorsaNor.DatabaseType.Access)
                {
                    strSQLCmd += " AND uilModuleDeviceID = " + ModuleDeviceID.ToString();
                }

                // Edited samples are built the same way but marked EDITED; they are the values
                // that end up in DataList.
                List<DataStruct> edited_records = new List<DataStruct>();

                command = source_database_.CreateSQLCommand(strSQLCmd);

                using (IDataReader reader = command.ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        if (m_Cancel)
                        {
                            break;
                        }

                        DataStruct ds = new DataStruct();

                        ds.Sample.acquisitionTime = Convert.ToDateTime(reader["dtTimeStamp"]);
                        ds.Sample.dataType = newDataType;

                        ds.Sample.errorCode = Convert.ToInt32(reader["uibErrorCode"]);


                        ds.Sample.extendedInfoID = new ExtendedInfoID(-1);
                        ds.Sample.extendedInfoType = 0;

                        ds.Sample.id = new DataID(-1);
                        ds.Sample.parentID = new DataID(-1);

                        object reading = reader["dReading"];
                        if (reading == null || reading == System.DBNull.Value)
                        {
                            Utility.Logger.LogDebug("GetEditedData(): NULL reading in " + editedTableName + " at " + ds.Sample.acquisitionTime.ToString());
                            reading = 0.0;
                        }
                        ds.Sample.reading = Convert.ToDouble(reading);

                        ds.Sample.source = DataSourceType.EDITED;
                        ds.Sample.unitID = UnitID;
                        ds.Sample.dataSetID = m_OldNewDataSetIDPairs[origDataSetID];
                        ds.SessionID = Convert.ToInt32(reader["uilSessionID"]);

                        edited_records.Add(ds);
                    }
                }

                // Holds edited samples whose reading differs from the original at the same time;
                // only these are given a parentID.
                List<DataStruct> confirmed_edits = new List<DataStruct>();

                // Integer percentage of the caller's overall loop, e.g. iterCount 3 of iterMax 8
                // gives 300 / 8 = 37. An iterMax of 0 throws DivideByZeroException, which the
                // catch below rethrows.
                int iterProgress = iterCount * 100 / iterMax;

                UpdateStatusCtrl("Processing edited data " + iterProgress.ToString() + "%");

                // find samples with the same acquisition time.  keep the edited sample.
                for (int i = 0; i < original_records.Count; i++)
                {
                    if (m_Cancel)
                    {
                        break;
                    }

                    // For each original, only the first edited record with the same acquisition
                    // time is paired, because of the break after a match.
                    for (int j = 0; j < edited_records.Count; j++)
                    {

                        if (m_Cancel)
                        {
                            break;
                        }

                        if (original_records[i].Sample.acquisitionTime == edited_records[j].Sample.acquisitionTime)
                        {

                            DataStruct temp = new DataStruct();

                            // A pair becomes a confirmed edit only when the readings differ;
                            // double.Equals counts two NaN readings as equal. The edit keeps the
                            // edited sample but the original's session, so its collectionTime
                            // later comes from the original's session.
                            if (!((original_records[i].Sample.reading).Equals(edited_records[j].Sample.reading)))
                            {
                                temp.Sample = edited_records[j].Sample;
                                temp.SessionID = original_records[i].SessionID;
                                confirmed_edits.Add(temp);
                            }

                            // Both records are marked paired with SessionID -1 whether or not the
                            // values differed, so pairs with equal readings drop out entirely.
                            // DataStruct is a struct and the list indexer returns a copy, so the
                            // change must be written back through the index or it is lost.
                            temp = original_records[i];
                            temp.SessionID = -1;
                            original_records[i] = temp;

                            temp = edited_records[j];
                            temp.SessionID = -1;
                            edited_records[j] = temp;

                            break;
                        }
                    }

                }

                List<DataStruct> remaining_edits = new List<DataStruct>();


                // remove all pairs, since we don't need them for current EDCore required edited data and then compare timestamp of all original data against remaining edited data
                for (int i = 0; i < edited_records.Count; i++)
                {

                    if (m_Cancel)
                    {
                        break;
                    }

                    bool fullMatch = false;

                    // An edited record that is still unpaired (SessionID not -1) is added to
                    // remaining_edits unless an unpaired original shares its acquisition time.
                    if (edited_records[i].SessionID != -1)
                    {
                        for (int j = 0; j < original_records.Count; j++)
                        {
                            if (original_records[j].SessionID != -1)
                            {
                                if (edited_records[i].Sample.acquisitionTime == original_records[j].Sample.acquisitionTime)
                                {
                                    fullMatch = true;
                                    break; //this confirms that the remaining_edits array should NOT contain this ith point, and we should run through the edited_records array again to grab the remainings
                                }
                            }
                        }


                        if (!fullMatch)
                        {
                            DataStruct temp = new DataStruct();
                            temp.Sample = edited_records[i].Sample;
                            // Remaining edits have no original point, so their parentID is -1.
                            temp.Sample.parentID = new DataID(-1);
                            temp.SessionID = edited_records[i].SessionID;
                            remaining_edits.Add(temp);
                        }
                    }

                }

                //find original data point


                String trecords = Convert.ToString(confirmed_edits.Count);

                // Links each confirmed edit to the converted original in the destination Data
                // table, found by new type, new data set, acquisition time and unit. The queries
                // run in tg.Trans, so rows already written under that transaction are visible.
                for (int i = 0; i < confirmed_edits.Count; i++)
                {
                    if (m_Cancel)
                    {
                        break;
                    }
                    UpdateStatusCtrl("Finding edited data - " + Convert.ToString(i + 1) + "/" + trecords);
                    // Stays -1 when no single parent is found; the edit is still appended to
                    // DataList in that case.
                    DataID originalDataId = new DataID(-1);

                    int records;

                    // Counting first separates the outcomes. Exactly one match gives the parent.
                    // Zero or several matches only write a trace message, which appears only when
                    // m_LogTrace is set, and leave parentID at -1.
                    strSQLCmd = "SELECT COUNT(*) FROM Data WHERE DataType = " + newDataType + " AND DataSetID = " + confirmed_edits[i].Sample.dataSetID + " AND AcquisitionTime = " + destination_database_.FormatDate(confirmed_edits[i].Sample.acquisitionTime) + " AND UnitID = " + UnitID;

                    command = destination_database_.CreateSQLCommand(strSQLCmd);

                    records = Convert.ToInt32(command.ExecuteScalar(tg.Trans));

                    if (records != 1)
                    {
                        string err = "Error finding parent of edited record.  ";

                        if (records > 1)
                        {
                            err = "Multiple ParentIDs found.  ";
                        }
                        else if (records < 1)
                        {
                            err = "ParentID not found.  ";
                        }

                        err += "ModuleDeviceID: " + Convert.ToString(ModuleDeviceID) +
                                ", UnitID: " + Convert.ToString(UnitID) +
                                ", DataTypeID: " + Convert.ToString(newDataType) +
                                ", DateSetID: " + Convert.ToString(confirmed_edits[i].Sample.dataSetID);
                        LogTraceMessage(err);
                    }
                    else
                    {
                        strSQLCmd = "SELECT * FROM Data WHERE DataType = " + newDataType + " AND DataSetID = " + confirmed_edits[i].Sample.dataSetID + " AND AcquisitionTime = " + destination_database_.FormatDate(confirmed_edits[i].Sample.acquisitionTime) + " AND UnitID = " + UnitID;

                        command = destination_database_.CreateSQLCommand(strSQLCmd);

                        using (IDataReader reader = command.ExecuteReader(tg.Trans))
                        {
                            // The count reported one row, so an empty read is treated as an error.
                            // With m_IgnoreProblems set, the loop moves on without writing back,
                            // leaving this entry's parentID at the -1 it was read with.
                            if (!reader.Read())
                            {
                                string emsg = "Failed to read record.  ModuleDeviceID: " + Convert.ToString(ModuleDeviceID) +
                                    ", UnitID: " + Convert.ToString(UnitID) +
                                    ", DataTypeID: " + Convert.ToString(newDataType) +
                                    ", DateSetID: " + Convert.ToString(confirmed_edits[i].Sample.dataSetID);
                                LogErrorMessage("GetEditedData - " + emsg);

                                if (m_IgnoreProblems) // ignore the problem
                                {
                                    continue;
                                }
                                else
                                {
                                    throw new Exception(emsg);
                                }
                            }
                            originalDataId = new DataID(Convert.ToInt64(reader["ID"]));
                        }
                    }

                    // Rebuilt and stored back by index because DataStruct is a value type. This
                    // also runs when the count was not 1, with originalDataId still -1.
                    DataStruct temp = new DataStruct();
                    temp.Sample = confirmed_edits[i].Sample;
                    temp.Sample.parentID = originalDataId;
                    temp.SessionID = confirmed_edits[i].SessionID;

                    confirmed_edits[i] = temp;
                }

                for (int i = 0; i < confirmed_edits.Count; i++)
                {
                    if (m_Cancel)
                    {
                        break;
                    }
                    DataSample ds = confirmed_edits[i].Sample;
                    // collectionTime is the dtSessionTime of the stored SessionID, which for
                    // confirmed edits is the original row's session. Convert.ToDateTime(null)
                    // gives DateTime.MinValue if no session row exists. This is one source query
                    // per sample.
                    ds.collectionTime = Convert.ToDateTime(source_database_.CreateSQLCommand("SELECT dtSessionTime FROM tblSessions WHERE uilSessionID = " + confirmed_edits[i].SessionID.ToString()).ExecuteScalar(null));
                    DataList.Add(ds);
                }


                //add remaining edits to list
                for (int i = 0; i < remaining_edits.Count; i++)
                {
                    if (m_Cancel)
                    {
                        break;
                    }

                    DataSample ds = remaining_edits[i].Sample;
                    // Remaining edits take the session time of their own edited row.
                    ds.collectionTime = Convert.ToDateTime(source_database_.CreateSQLCommand("SELECT dtSessionTime FROM tblSessions WHERE uilSessionID = " + remaining_edits[i].SessionID.ToString()).ExecuteScalar(null));
                    DataList.Add(ds);
                }

                #endregion

                // The list is only appended to and never cleared, so this count includes earlier
                // entries as well.
                return DataList.Count;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                // Only the message is kept in the rethrow; the original exception type and stack
                // trace appear only in the log written above.
                throw new Exception("GetEditedData - " + ex.Message);
            }
        }
        #endregion

        #region Unit Conversion
        /// <summary>
        /// Describes one data type's conversion target: the new type, a quantity ID and the source
        /// and destination unit abbreviations.
        /// </summary>
        private class DataTypeConversionInfo
        {
            public DataTypeID NewDataType;
            public long GenericQuantityID;
            public string SourceUnitAbbr;
            public string DestinationUnitsAbbr;
        }

        /// <summary>
        /// Key is the source unit abbreviation and Value is the destination. The match is exact and
        /// case-sensitive, and any pair not listed returns the reading unchanged; e.g. ("in", "m")
        /// is not converted because only "meters" is recognised.
        /// </summary>
        private double ConvertReading(double Reading, KeyValuePair<string, string> OldNewUnitLabel)
        {

            LogTraceMessage("ConvertReading - SourceUnit: " + OldNewUnitLabel.Key + ", DestinationUnit: " + OldNewUnitLabel.Value);

            string strSourceAbbr = OldNewUnitLabel.Key;
            string strDestinationAbbr = OldNewUnitLabel.Value;

            // convert units
            if (strSourceAbbr.Equals("in") && strDestinationAbbr.Equals("meters"))
            {
                Reading = Convert_in_to_m(Reading);
            }
            else if (strSourceAbbr.Equals("mm") && strDestinationAbbr.Equals("meters"))
            {
                Reading = Convert_mm_to_m(Reading);
            }
            else if (strSourceAbbr.Equals("cfs") && strDestinationAbbr.Equals("m3s"))
            {
                // Rates reuse the volume and length factors because the per-second part is the
                // same on both sides. cfs to m3s uses the cubic-feet factor, and ft/s to m/s uses
                // the feet factor.
                Reading = Convert_cf_to_m3(Reading);
            }
            else if (strSourceAbbr.Equals("cf") && strDestinationAbbr.Equals("m3"))
            {
                Reading = Convert_cf_to_m3(Reading);
            }
            else if (strSourceAbbr.Equals("ft/s") && strDestinationAbbr.Equals("m/s"))
            {
                Reading = Convert_ft_to_m(Reading);
            }

            return Reading;
        }


        /// <summary>
        /// Each converter multiplies by one class constant, e.g. 10 inches becomes 10 * M_PER_IN.
        /// </summary>
        private double Convert_in_to_m(double inches)
        {
            return inches * M_PER_IN;
        }



        private double Convert_mm_to_m(double millimeters)
        {
            return millimeters * M_PER_MM;
        }



        private double Convert_cf_to_m3(double cubicfeet)
        {
            return cubicfeet * M3_PER_CF;
        }


        private double Convert_ft_to_m(double feet)
        {
            return feet * M_PER_FT;
        }
        #endregion

        #region Database Structures

        private struct DescriptionStruct
        {
            public DeviceID DeviceID;
            public ENUM_TEXT_DESCRIPTION_EX Type;
            public string Description;
        }

        private struct GraphInfoStruct
        {
            public GraphID NodeID;
            public byte[] GraphData;
        }

        private struct CNodeEx
        {
            public string m_strNodeName; // This can be any, the user will see this one.
            public NodeID m_nNodeID; // This will be used in the algorithm as a unique id.
            public short m_sNodeSequence;
            public bool m_bNodeIsPermanent;
            public ENUM_NODE_TYPE_EX m_eNodeType;
            public NodeID m_nID; // The index # of this node, always starts at zero and uniquely identifies this node.
            public INodeIDPointer m_nNodePointer;
            public NodeID m_nParentID; // By NodeID for algorithm.
        }

        private struct COmegaSiteDataEx
        {
            public string m_strModemName;
            public string m_strPhoneNumber;
            public ENUM_COMM_PORT_TYPE_EX m_eCommPortType; // Includes Modem, COM, TCP/IP.
            public int m_nCommPort;
            public int m_nBaudRate;
        }

        private struct DateTimePair
        {
            public DateTime beg;
            public DateTime end;
        }

        private struct CSessionDataEx
        {
            public string m_strArchiveName;
            public int m_nSessionID;
            public UnitID m_nModuleDeviceID;
            public SiteID m_nSiteID;
            public bool m_bOnline;
            public DateTime m_DtSessionTime;
            public DateTime m_DtDataBegin;
            public DateTime m_DtDataEnd;
        }

        private struct PacketInfoStruct
        {
            public DateTime TimeStamp;
            public UnitID ModuleDeviceID;
            public int NumOfPackets;
            public int NumOfBytes;
        }

        private struct DataPointsSetDef
        {
            public long m_nDataPointsSetID;
            public PrimaryDeviceID m_nPrimaryDeviceID;
            public short m_sDataPointsSetNumber;
            public short m_sNumberOfDataPoints;
            public bool m_bIsLevelToFlow;
            public long m_nLevelUnitID;
            public long m_nDataUnitID;
            public double m_dLevelPoint;
            public double m_dDataPoint;
        }

        struct DataSetDef
        {
            public DataSetID m_DataSetID;
            public SysProcID m_SysProcID;
            public DataTypeID m_DataTypeID;
        }

        /// <summary>
        /// Pairs a sample with the source session it came from. GetEditedData uses SessionID -1 to
        /// mark records already paired. Because this is a struct, list entries must be copied,
        /// changed and written back.
        /// </summary>
        struct DataStruct
        {
            public DataSample Sample;
            public int SessionID;
        }

        /// <summary>
        /// Chooses which per-module Access table GetAccessDataTableName is asked for: TBLORIGINAL
        /// for original readings, TBLEDITED for edited ones.
        /// </summary>
        public enum DbTableSource
        {
            TBLEDITED = 1,
            TBLORIGINAL = 2
        }

        #endregion

        #region UI Event Handlers

        /// <summary>
        /// Each event carries one text message for the UI, with this conversion object as the
        /// sender.
        /// </summary>
        public event EventHandler<Progress_EventArgs> UpdateDatabaseEvent;
        public event EventHandler<Progress_EventArgs> UpdateTypeEvent;
        public event EventHandler<Progress_EventArgs> UpdateServerEvent;
        public event EventHandler<Progress_EventArgs> UpdateStatusEvent;

        public event EventHandler<Progress_EventArgs> UpdateSiteNameEvent;
        public event EventHandler<Progress_EventArgs> UpdateSiteIDEvent;

        public event EventHandler<Progress_EventArgs> UpdateSessionIDEvent;
        public event EventHandler<Progress_EventArgs> UpdateSessionTimeEvent;
        public event EventHandler<Progress_EventArgs> UpdateBeginTimeEvent;
        public event EventHandler<Progress_EventArgs> UpdateEndTimeEvent;

        public event EventHandler<Progress_EventArgs> UpdateModuleNameEvent;
        public event EventHandler<Progress_EventArgs> UpdateModuleDeviceIDEvent;

        public event EventHandler<Progress_EventArgs> UpdateSysProcNameEvent;
        public event EventHandler<Progress_EventArgs> UpdateSysProcIDEvent;

        public event EventHandler<Progress_EventArgs> UpdateDataSetIDEvent;
        public event EventHandler<Progress_EventArgs> UpdateDataTypeIDEvent;
        public event EventHandler<Progress_EventArgs> UpdateRecordEvent;

        /// <summary>
        /// These handlers match EventHandler&lt;Progress_EventArgs&gt;, so they can be attached to
        /// another object's progress events and forward its message into this object's database,
        /// type, server and status channels.
        /// </summary>
        private void OnDatabaseUpdate(object o, Progress_EventArgs args) { UpdateDatabaseCtrl(args.Message); }
        private void OnTypeUpdate(object o, Progress_EventArgs args) { UpdateTypeCtrl(args.Message); }
        private void OnServerUpdate(object o, Progress_EventArgs args) { UpdateServerCtrl(args.Message); }
        private void OnStatusUpdate(object o, Progress_EventArgs args) { UpdateStatusCtrl(args.Message); }

        #endregion

        #region UI Helpers
        /// <summary>
        /// Each helper raises its event only when a subscriber is attached; otherwise the message
        /// goes to the info log with a label, so progress text still has somewhere to go without a
        /// UI.
        /// </summary>
        private void UpdateDatabaseCtrl(string message) { if (UpdateDatabaseEvent != null) { UpdateDatabaseEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Database: " + message); } }
        private void UpdateTypeCtrl(string message) { if (UpdateTypeEvent != null) { UpdateTypeEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Type: " + message); } }
        private void UpdateServerCtrl(string message) { if (UpdateServerEvent != null) { UpdateServerEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Server: " + message); } }
        private void UpdateStatusCtrl(string message) { if (UpdateStatusEvent != null) { UpdateStatusEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Status: " + message); } }

        private void UpdateSiteNameCtrl(string message) { if (UpdateSiteNameEvent != null) { UpdateSiteNameEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Site name: " + message); } }
        private void UpdateSiteIDCtrl(string message) { if (UpdateSiteIDEvent != null) { UpdateSiteIDEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Site ID: " + message); } }

        private void UpdateSessionIDCtrl(string message) { if (UpdateSessionIDEvent != null) { UpdateSessionIDEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Session ID: " + message); } }
        private void UpdateSessionTimeCtrl(string message) { if (UpdateSessionTimeEvent != null) { UpdateSessionTimeEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Session Time: " + message); } }
        private void UpdateBeginTimeCtrl(string message) { if (UpdateBeginTimeEvent != null) { UpdateBeginTimeEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Begin time: " + message); } }
        private void UpdateEndTimeCtrl(string message) { if (UpdateEndTimeEvent != null) { UpdateEndTimeEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("End time: " + message); } }

        private void UpdateModuleNameCtrl(string message) { if (UpdateModuleNameEvent != null) { UpdateModuleNameEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Module name: " + message); } }
        private void UpdateModuleDeviceIDCtrl(string message) { if (UpdateModuleDeviceIDEvent != null) { UpdateModuleDeviceIDEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Module device ID: " + message); } }

        private void UpdateSysprocNameCtrl(string message) { if (UpdateSysProcNameEvent != null) { UpdateSysProcNameEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Sysproc name: " + message); } }
        private void UpdateSysprocIDCtrl(string message) { if (UpdateSysProcIDEvent != null) { UpdateSysProcIDEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Sysproc ID: " + message); } }

        private void UpdateDatasetIDCtrl(string message) { if (UpdateDataSetIDEvent != null) { UpdateDataSetIDEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Dataset ID: " + message); } }
        private void UpdateDataTypeIDCtrl(string message) { if (UpdateDataTypeIDEvent != null) { UpdateDataTypeIDEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Data type ID: " + message); } }
        private void UpdateRecordCtrl(string message) { if (UpdateRecordEvent != null) { UpdateRecordEvent(this, new Progress_EventArgs(message)); } else { Logger.LogInfo("Record: " + message); } }
        #endregion UI Helpers

        /// <summary>
        /// Debug messages are written only when m_LogTrace is set, while LogErrorMessage always
        /// writes.
        /// </summary>
        private void LogTraceMessage(string Message)
        {
            if (m_LogTrace)
            {
                Logger.LogDebug(Message);
            }
        }

        private void LogErrorMessage(string Message)
        {
            Logger.LogError(Message);
        }
    }
}
