/*
 * Moves one session's measurement data and events from the per-device tables of the source
 * database into the destination database, and gathers edited data for every device and data type.
 * ProcessAccessDataSet counts a data type's rows, splits the session's time range into slices of
 * about 10000 rows, and has GetAccessData read and flag each slice. Each slice is then mapped to
 * its consolidated data type, unit-converted, given new module device IDs and written through the
 * shared TransGuard. ProcessAccessEvents follows a shorter path of read, convert and write. Each
 * method logs a failure and rethrows it with its own name in front of the message.
 */
using System;
using DataTypeLib;
using LorsaNor;
using System.Collections.Generic;
using System.Data;
using Utility;

namespace DatabaseConversion7to8
{
    public partial class DatabaseConversion : IDisposable
    {
        /// <summary>
        /// The caller must have filled m_DataTypeConsolidationMap and m_OldNewDataSetIDPairs,
        /// because slices whose data type or data set is missing from them are skipped or fail.
        /// Returns without writing when the session has no rows for the data type or its time
        /// bounds cannot be read.
        /// </summary>
        private void ProcessAccessDataSet(TransGuard tg, DataTypeID DTypeID, CSessionDataEx SessionData, DataSetID DSetID)
        {
            try
            {
                LogTraceMessage("ProcessAccessDataSet - DataTypeID: " + Convert.ToString(DTypeID));
                UpdateDataTypeIDCtrl(Convert.ToString(DTypeID));
                string AccessDTable = GetAccessDataTableName(DbTableSource.TBLORIGINAL, SessionData.m_nModuleDeviceID);
                // The row count decides below whether the time range is split, and a count of zero
                // ends the method before any other query runs.
                long RecordCount = Convert.ToInt64(source_database_.CreateSQLCommand("SELECT COUNT(*) FROM " + AccessDTable + " WHERE uiwDataTypeID = " + DTypeID.IDValue + " AND uilSessionID = " + SessionData.m_nSessionID).ExecuteScalar(null));
                if (RecordCount == 0)
                {
                    return;
                }
                // If a MIN or MAX query returns no row, the matching bound keeps the DateTime
                // default.
                DateTime BeginTime = new DateTime(), EndTime = new DateTime();
                using (IDataReader Reader = source_database_.CreateSQLCommand("SELECT MIN(dtTimeStamp) FROM " + AccessDTable + " WHERE uiwDataTypeID = " + DTypeID.IDValue + " AND uilSessionID = " + SessionData.m_nSessionID).ExecuteReader(null))
                {
                    if (Reader.Read())
                    {
                        object value = Reader[0];
                        if (value == null || value == DBNull.Value)
                        {
                            LogErrorMessage("ProcessAccessDataSet - failed getting min data");
                            return;
                        }
                        BeginTime = Convert.ToDateTime(Reader[0]);
                    }
                }
                using (IDataReader Reader = source_database_.CreateSQLCommand("SELECT MAX(dtTimeStamp) FROM " + AccessDTable + " WHERE uiwDataTypeID = " + DTypeID.IDValue + " AND uilSessionID = " + SessionData.m_nSessionID).ExecuteReader(null))
                {
                    if (Reader.Read())
                    {
                        object value = Reader[0];
                        if (value == null || value == DBNull.Value)
                        {
                            LogErrorMessage("ProcessAccessDataSet - failed getting max data");
                            return;
                        }
                        EndTime = Convert.ToDateTime(Reader[0]);
                    }
                }
                if (BeginTime > EndTime)
                {
                    LogErrorMessage("ProcessAccessDataSet - start time was larger than the end time");
                    return;
                }
                List<DateTimePair> RangePairs = new List<DateTimePair>();
                // Splits the range into equal time slices so each GetAccessData call reads roughly
                // 10000 rows at most, assuming rows are spread evenly in time. Example: 25000 rows
                // gives 25000 / 10000 + 1 = 3 slices, each a third of the range long. Exactly
                // 10000 rows stays a single slice, while 10001 rows gives 2 slices.
                if (RecordCount > 10000)
                {
                    long ManageableTimeSlices = RecordCount / 10000 + 1;
                    TimeSpan SpanPerSlice = new TimeSpan((EndTime.Ticks - BeginTime.Ticks) / ManageableTimeSlices);
                    long IncrementTicks = SpanPerSlice.Ticks;
                    DateTimePair RangePair = new DateTimePair();
                    for (int i = 0; i < ManageableTimeSlices; i++)
                    {
                        // Slice i starts i increments after BeginTime and ends one tick before the
                        // next slice starts, so no timestamp falls into two slices under the
                        // inclusive bounds used by GetAccessData.
                        RangePair.beg = BeginTime.AddTicks(i * IncrementTicks);
                        if (i + 1 == ManageableTimeSlices)
                        {
                            // The last slice ends exactly at EndTime, which also takes in the
                            // ticks lost to the integer division of the span.
                            RangePair.end = EndTime;
                        }
                        else
                        {
                            RangePair.end = RangePair.beg.AddTicks(IncrementTicks - 1);
                        }
                        RangePairs.Add(RangePair);
                    }
                }
                else
                {
                    DateTimePair RangePair = new DateTimePair();
                    RangePair.beg = BeginTime;
                    RangePair.end = EndTime;
                    RangePairs.Add(RangePair);
                }
                // The raw transaction is passed to the unit lookups. It is null when no guard was
                // given.
                IDatabaseTransaction dt = tg == null ? null : tg.Trans;
                foreach (DateTimePair RangePair in RangePairs)
                {
                    List<DataSample> Data = GetAccessData(RangePair.beg, RangePair.end, DTypeID, SessionData, DSetID);
                    if (Data.Count > 0)
                    {
                        // When m_IgnoreProblems is set, a missing key skips this slice before the
                        // indexer below is reached.
                        if (!m_DataTypeConsolidationMap.ContainsKey(DTypeID))
                        {
                            LogErrorMessage("ProcessAccessDataSet - DataType not found");
                            if (!m_IgnoreProblems)
                            {
                                throw new Exception("DataType not found");
                            }
                            continue;
                        }
                        DataTypeID NewDataTypeID = m_DataTypeConsolidationMap[DTypeID].NewDataType;
                        // Data type IDs are rewritten only when consolidation maps the old type to
                        // a different one.
                        if (DTypeID.value != NewDataTypeID.value)
                        {
                            ConvertDataSampleListDataTypes(ref Data, NewDataTypeID);
                        }
                        string sSourceAbbreviation = "";
                        // Finds the standard unit abbreviation of the old data type in the source
                        // database by joining data type, quantity, generic quantity and unit
                        // tables. Only the first row read is used.
                        using (IDataReader Reader = source_database_.CreateSQLCommand("SELECT tblDataUnits.sAbbrUnitsName FROM tblDataTypes, tblElnonoQuantities, tblGenericQuantities,  tblDataUnits WHERE tblDataTypes.uiwDataTypeID = " + DTypeID.value + " and tblDataTypes.uilElnonoQuantityID = tblElnonoQuantities.uilElnonoQuantityID and tblElnonoQuantities.uilGenericQuantityID = tblGenericQuantities.uilGenericQuantityID and tblGenericQuantities.uilGenericQuantityID = tblDataUnits.uilGenericQuantityID and tblDataUnits.bStandard = " + source_database_.FormatBoolean(true)).ExecuteReader(null))
                        {
                            // If no row is read and m_IgnoreProblems is set, the source
                            // abbreviation stays empty.
                            bool bSourceFound = Reader.Read();
                            if (!bSourceFound && !m_IgnoreProblems)
                            {
                                throw new Exception("Source DataUnit not found");
                            }
                            if (bSourceFound)
                            {
                                sSourceAbbreviation = Reader.GetString(0).Trim();
                            }
                        }
                        CLookUps lookUps = new CLookUps(destination_database_);
                        CDataUnitDataEx Unit = default(CDataUnitDataEx);
                        // The destination's standard unit is looked up for the new data type. When
                        // m_IgnoreProblems is set, a failed lookup does not stop the slice and
                        // Unit keeps its default value.
                        if (!lookUps.FindStandardDataUnitOnDataTypeID(dt, NewDataTypeID, ref Unit) && !m_IgnoreProblems)
                        {
                            throw new Exception("Destination DataUnit not found");
                        }
                        string sDestinationAbbreviation = Unit.m_strAbbrUnitsName;
                        var okay = true;
                        MDataType dataType = null;
                        // Readings are converted only when the two abbreviations differ. Matching
                        // abbreviations leave the values as read.
                        if (sSourceAbbreviation != sDestinationAbbreviation)
                        {
                            dataType = new MDataType(destination_database_);
                            if (dataType.bSetConversionType(dt, NewDataTypeID, sSourceAbbreviation, sDestinationAbbreviation, ""))
                            {
                                ConvertDataSampleListData(ref Data, dataType);
                            }
                            else
                            {
                                okay = false;
                                LogErrorMessage("ProcessAccessDataSet - DataTypeLib::MDataType::bSetConversionType failed");
                                if (!m_IgnoreProblems)
                                {
                                    throw new Exception("DataTypeLib::MDataType::bSetConversionType failed");
                                }
                            }
                        }
                        // A slice whose unit conversion could not be set up is not written when
                        // m_IgnoreProblems is set. Later slices are still processed.
                        if (okay)
                        {
                            ConvertDataSampleListModuleDeviceIDs(ref Data);
                            UpdateBeginTimeCtrl(Convert.ToString(RangePair.beg));
                            UpdateEndTimeCtrl(Convert.ToString(RangePair.end));
                            WriteData(tg, Data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                // Only the message text is carried forward, so nested failures read as a chain of
                // method prefixes, for example "ProcessAccessDataSet - GetAccessData - DataSetID
                // not found".
                throw new Exception("ProcessAccessDataSet - " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the slice's rows from the original table with both time bounds inclusive. Every
        /// sample gets placeholder IDs of -1, the session time as its collection time, the caller's
        /// data type and the mapped new data set ID.
        /// </summary>
        private List<DataSample> GetAccessData(DateTime beg, DateTime end, DataTypeID DataTypeID, CSessionDataEx SessionData, DataSetID DataSetID)
        {
            try
            {
                LogTraceMessage("GetAccessData - DataTypeID: " + Convert.ToString(DataTypeID));
                string AccessDTable = GetAccessDataTableName(DbTableSource.TBLORIGINAL, SessionData.m_nModuleDeviceID);
                List<DataSample> Data = new List<DataSample>();
                using (IDataReader Reader = source_database_.CreateSQLCommand("SELECT * FROM " + AccessDTable + " WHERE uiwDataTypeID = " + DataTypeID + " AND uilSessionID = " + SessionData.m_nSessionID + " AND dtTimeStamp >= " + source_database_.FormatDate(beg) + " AND dtTimeStamp <= " + source_database_.FormatDate(end)).ExecuteReader(null))
                {
                    DataSample Sample = new DataSample();
                    while (Reader.Read())
                    {
                        // On cancellation the read stops early and the rows gathered so far still
                        // go through the flagging and are returned.
                        if (m_Cancel)
                        {
                            break;
                        }
                        Sample.id = new DataID(-1);
                        Sample.acquisitionTime = Convert.ToDateTime(Reader["dtTimeStamp"]);
                        Sample.collectionTime = SessionData.m_DtSessionTime;
                        Sample.reading = Convert.ToDouble(Reader["dReading"]);
                        Sample.dataType = DataTypeID;
                        Sample.errorCode = Convert.ToInt32(Reader["uibErrorCode"]);
                        Sample.parentID = new DataID(-1);
                        Sample.source = DataSourceType.ORIGINAL;
                        Sample.unitID = SessionData.m_nModuleDeviceID;
                        // An unmapped data set ID fails the whole slice on its first row. When the
                        // table has no rows in the range, the check never runs.
                        if (!m_OldNewDataSetIDPairs.ContainsKey(DataSetID))
                        {
                            throw new Exception("DataSetID not found");
                        }
                        Sample.dataSetID = m_OldNewDataSetIDPairs[DataSetID];
                        Sample.extendedInfoType = ExtendedDataInfoType.NONE;
                        Sample.extendedInfoID = new ExtendedInfoID(-1);
                        // Readings whose data type has a unit label pair are converted here,
                        // before any type consolidation done by the caller.
                        if (m_DataTypeIDOldNewUnitLabelPairs.ContainsKey(Sample.dataType))
                        {
                            Sample.reading = ConvertReading(Sample.reading, m_DataTypeIDOldNewUnitLabelPairs[Sample.dataType]);
                        }
                        Data.Add(Sample);
                    }
                }
                string AccessETable = GetAccessDataTableName(DbTableSource.TBLEDITED, SessionData.m_nModuleDeviceID);
                List<DataSample> EditedData = new List<DataSample>();
                // Second pass over the same original table and range. It keeps only rows whose
                // timestamp has no row for this data type in the edited table, whose name is built
                // with TBLEDITED and so lacks the "Original" part. It does not check m_Cancel.
                using (IDataReader Reader = source_database_.CreateSQLCommand("SELECT * FROM " + AccessDTable + " Original WHERE Original.uiwDataTypeID = " + DataTypeID + " AND Original.uilSessionID = " + SessionData.m_nSessionID + " AND Original.dtTimeStamp >= " + source_database_.FormatDate(beg) + " AND Original.dtTimeStamp <= " + source_database_.FormatDate(end) + " AND NOT EXISTS (SELECT * FROM " + AccessETable + " Edited  WHERE Edited.uiwDataTypeID = " + DataTypeID + " AND Edited.dtTimeStamp = Original.dtTimeStamp)").ExecuteReader(null))
                {
                    DataSample Sample = new DataSample();
                    while (Reader.Read())
                    {
                        Sample.id = new DataID(-1);
                        Sample.acquisitionTime = Convert.ToDateTime(Reader["dtTimeStamp"]);
                        Sample.collectionTime = SessionData.m_DtSessionTime;
                        Sample.reading = Convert.ToDouble(Reader["dReading"]);
                        Sample.dataType = DataTypeID;
                        Sample.errorCode = Convert.ToInt32(Reader["uibErrorCode"]);
                        Sample.parentID = new DataID(-1);
                        Sample.source = DataSourceType.ORIGINAL;
                        Sample.unitID = SessionData.m_nModuleDeviceID;
                        if (!m_OldNewDataSetIDPairs.ContainsKey(DataSetID))
                        {
                            throw new Exception("DataSetID not found");
                        }
                        Sample.dataSetID = m_OldNewDataSetIDPairs[DataSetID];
                        Sample.extendedInfoType = ExtendedDataInfoType.NONE;
                        Sample.extendedInfoID = new ExtendedInfoID(-1);
                        if (m_DataTypeIDOldNewUnitLabelPairs.ContainsKey(Sample.dataType))
                        {
                            Sample.reading = ConvertReading(Sample.reading, m_DataTypeIDOldNewUnitLabelPairs[Sample.dataType]);
                        }
                        EditedData.Add(Sample);
                    }
                }
                // Any row of Data that also appears in EditedData is re-flagged as CALCULATED.
                // Both lists come from the same source table with the same conversions, so equal
                // samples match field by field.
                if (EditedData.Count > 0)
                {
                    for (int i = 0; i < Data.Count; i++)
                    {
                        // Matching relies on the equality used by List.Contains for DataSample.
                        // Every field is filled the same way in both passes, so the two samples
                        // built from one row compare by their values.
                        if (EditedData.Contains(Data[i]))
                        {
                            DataSample Sample = Data[i];
                            Sample.source = DataSourceType.CALCULATED;
                            Data[i] = Sample;
                        }
                    }
                }
                return Data;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw new Exception("GetAccessData - " + ex.Message);
            }
        }
        /// <summary>
        /// Sessions without events write nothing. Otherwise event types and module device IDs are
        /// mapped before WriteEvents.
        /// </summary>
        private void ProcessAccessEvents(TransGuard tg, CSessionDataEx SessionData)
        {
            try
            {
                LogTraceMessage("ProcessAccessEvents");
                List<DataSample> Data = GetAccessEvents(tg, SessionData);
                if (Data.Count > 0)
                {
                    ConvertDataSampleListEventTypes(ref Data);
                    ConvertDataSampleListModuleDeviceIDs(ref Data);
                    WriteEvents(tg, Data);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw new Exception("ProcessAccessEvents - " + ex.Message);
            }
        }
        private List<DataSample> GetAccessEvents(TransGuard tg, CSessionDataEx SessionData)
        {
            // The session ID is passed as a string parameter rather than joined into the SQL text.
            // Rows are ordered by timestamp before ReadEvents receives the command.
            string sessionParam = source_database_.FormatParameter("sessionparam");
            ISQLCommand command = source_database_.CreateSQLCommand("SELECT * FROM " + GetAccessEventTableName(DbTableSource.TBLORIGINAL, SessionData.m_nModuleDeviceID)
                + " WHERE uilSessionID = " + sessionParam + " ORDER BY dtTimeStamp");
            command.AddString(sessionParam, SessionData.m_nSessionID.ToString());
            return ReadEvents(tg, SessionData, command);
        }
        /// <summary>
        /// Drops everything before the first digit and parses the rest as an integer, for example
        /// "Bottle12" gives 12. A string with no digit makes IndexOfAny return -1 and Remove throw,
        /// and any non-digit after the first digit makes Convert.ToInt32 throw.
        /// </summary>
        private int GetBottleNumber(string s)
        {
            s = s.Remove(0, s.IndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }));
            return Convert.ToInt32(s);
        }
        private string GetAccessDataTableName(DbTableSource TableSource, UnitID ModuleDeviceID)
        {
            try
            {
                return GetAccessTableName(TableSource, ModuleDeviceID, "Data");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw new Exception("GetAccessDataTableName - " + ex.Message);
            }
        }
        private string GetAccessEventTableName(DbTableSource TableSource, UnitID ModuleDeviceID)
        {
            try
            {
                return GetAccessTableName(TableSource, ModuleDeviceID, "Events");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw new Exception("GetAccessEventTableName - " + ex.Message);
            }
        }
        /// <summary>
        /// Builds the per-device table name from the source kind, the table type and the device ID
        /// left-padded with zeros to 10 characters. For a device whose string form is "42",
        /// original data gives "tblOriginalData_0000000042" and any other source gives
        /// "tblData_0000000042". IDs longer than 10 characters are not cut.
        /// </summary>
        private string GetAccessTableName(DbTableSource TableSource, UnitID ModuleDeviceID, string TableType)
        {
            try
            {
                string TableName = "tbl" + (TableSource == DbTableSource.TBLORIGINAL ? "Original" : "") + TableType + "_";
                string ID = Convert.ToString(ModuleDeviceID);
                ID = ID.PadLeft(10, '0');
                return TableName + ID;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw new Exception("GetAccessTableName - " + ex.Message);
            }
        }
        /// <summary>
        /// Walks every pair of module device and consolidated data type, gathering edited samples
        /// into one list that is written once at the end. The returned counts are summed and logged
        /// as orphaned records.
        /// </summary>
        private void ProcessEditedData(TransGuard tg)
        {
            try
            {
                LogTraceMessage("ProcessEditedData");
                UpdateStatusCtrl("Processing edited data");
                int EditedDataCount = 0;
                List<DataSample> Data = new List<DataSample>();
                UpdateModuleNameCtrl("");
                int iter = 0;
                // Total number of device and data type pairs, passed along with iter to
                // GetEditedData.
                int iterMax = m_ModuleDeviceIDUnitIDPairs.Keys.Count * m_DataTypeConsolidationMap.Keys.Count;
                foreach (UnitID ModuleDeviceID in m_ModuleDeviceIDUnitIDPairs.Keys)
                {
                    UnitID nUnitID = m_ModuleDeviceIDUnitIDPairs[ModuleDeviceID];
                    foreach (DataTypeID DTypeID in m_DataTypeConsolidationMap.Keys)
                    {
                        // Cancellation leaves only the inner loop. Every later device then breaks
                        // at once, and the return below skips writing anything gathered.
                        if (m_Cancel)
                        {
                            break;
                        }
                        UpdateModuleDeviceIDCtrl(Convert.ToString(ModuleDeviceID));
                        UpdateDataTypeIDCtrl(Convert.ToString(DTypeID));
                        // Only version 5 to 7 sources are accepted. Any other version throws on
                        // the first pair, but nothing is thrown if either map is empty.
                        if (m_Version >= 5 && m_Version <= 7)
                        {
                            EditedDataCount += GetEditedData(tg, ModuleDeviceID, nUnitID, DTypeID, ref Data, iter, iterMax);
                        }
                        else
                        {
                            throw new Exception("Cannot convert version " + m_Version + " databases.");
                        }
                        iter++;
                    }
                }
                if (m_Cancel)
                {
                    return;
                }
                if (Data.Count > 0)
                {
                    UpdateStatusCtrl("Writing " + Convert.ToString(Data.Count) + " edited data records");
                    // Every device's and data type's edited samples are written in this one call
                    // inside the caller's transaction.
                    WriteData(tg, Data);
                }
                if (EditedDataCount > 0)
                {
                    LogTraceMessage("ProcessEditedData - " + Convert.ToString(EditedDataCount) + " orphaned edited data records");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw new Exception("ProcessEditedData - " + ex.Message);
            }
        }
    }
}
