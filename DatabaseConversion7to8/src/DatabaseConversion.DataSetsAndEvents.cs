/*
 * Copies one session's measurement samples and events from the source database into the
 * destination database, optionally inside a transaction guard that may be null.
 * ProcessAccessDataSets finds the session's data sets with FindDataSets and hands each one to
 * ProcessAccessDataSet. ProcessDataSet handles one data set: it reads samples with GetData, remaps
 * their data type, converts units with MDataType, maps module device IDs to unit IDs and inserts
 * rows with WriteData. ProcessEvents follows a parallel path: GetEvents and ReadEvents read the
 * events and find or create their data sets, ConvertDataSampleListEventTypes and
 * ConvertDataSampleListModuleDeviceIDs remap them, and WriteEvents inserts them. The methods share
 * the class's ID maps, m_Cancel, which stops loops early, and m_IgnoreProblems, which turns
 * several lookup failures into logged skips instead of exceptions.
 */
using DataTypeLib;
using LorsaNor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;

namespace DatabaseConversion7to8
{
    public partial class DatabaseConversion : IDisposable
    {
        /// <summary>
        /// Returns one CDataSetEx for each distinct row of the join of sessions, system procedures
        /// and data sets, matched on the session ID and its module device ID. Each entry carries
        /// the procedure name as its data set name, plus its data set, data type and procedure IDs.
        /// A second pass fills in the module name. An empty result is logged, not thrown.
        /// </summary>
        private List<CDataSetEx> FindDataSets(int SessionID, UnitID ModuleDeviceID)
        {
            try
            {
                //Create a list to hold the dataset information
                List<CDataSetEx> lstDataSets = new List<CDataSetEx>();

                //Create an arraylist to hold the dataset information read from the source.
                ArrayList alSortedDataSetList = new ArrayList();

                // The three tables are joined by module device ID and procedure ID, and the
                // session and device IDs go into the SQL text through their string form.
                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT DISTINCT tblSysProcs.sSysProcName, tblDataSets.uilDataSetID, "
                                                           + "tblDataSets.uiwDataTypeID, tblSysProcs.uilSysProcID FROM tblSysProcs, "
                                                           + "tblDataSets, tblSessions WHERE tblSessions.uilSessionID = " + SessionID
                                                           + " and tblSessions.uilModuleDeviceID = " + ModuleDeviceID
                                                           + " and tblSessions.uilModuleDeviceID = tblSysProcs.uilModuleDeviceID "
                                                           + " and tblSysProcs.uilSysProcID = tblDataSets.uilSysProcID").ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        if (m_Cancel == true)
                        {
                            break;
                        }
                        //Populate the CDataSetEx objects
                        CDataSetEx sData = new CDataSetEx();

                        // Trim removes padding around the procedure name, which
                        // ProcessAccessDataSets later shows through UpdateSysprocNameCtrl.
                        sData.m_strDataSetName = Convert.ToString(reader["sSysProcName"]).Trim();
                        // Each ID column is read through Convert.ToInt64 and wrapped in its typed
                        // ID. A DBNull value in one of these columns makes Convert throw, and the
                        // outer catch rewraps that exception.
                        sData.m_nDataSetID = new DataSetID(Convert.ToInt64(reader["uilDataSetID"]));
                        sData.m_sDataTypeID = new DataTypeID(Convert.ToInt64(reader["uiwDataTypeID"]));
                        sData.m_nSysProcID = new SysProcID(Convert.ToInt64(reader["uilSysProcID"]));

                        //Add the CDataSetEx objects to the ArrayList.
                        alSortedDataSetList.Add(sData);
                    }
                }

                //Get the module name for each dataset and add it to the List<CDatasetEx>.
                IEnumerator myEnumerator = alSortedDataSetList.GetEnumerator();

                // The module name query depends only on ModuleDeviceID, so the entries get the
                // same name, but it is still run once per data set. If ExecuteScalar returns null,
                // Convert.ToString turns it into an empty string.
                while (myEnumerator.MoveNext() == true)
                {
                    // m_Cancel is also checked before the first entry. A cancel during the read
                    // above therefore leaves the list empty, and it is then logged as "No datasets
                    // found".
                    if (m_Cancel == true)
                    {
                        break;
                    }

                    //Get the current DataSet object.
                    CDataSetEx cDataSet = (CDataSetEx)myEnumerator.Current;

                    //Get the module name.
                    cDataSet.m_strModuleName = Convert.ToString(source_database_.CreateSQLCommand("SELECT sModuleName FROM tblModules WHERE uilModuleDeviceID = " + ModuleDeviceID).ExecuteScalar(null));

                    //Add the datasets to the List collection.
                    lstDataSets.Add(cDataSet);
                }

                // An empty list is a normal outcome here. It is only traced, and
                // ProcessAccessDataSets skips the session when Count is 0.
                if (lstDataSets.Count == 0)
                {
                    string errorMessage = "No datasets found. SessionID: " + SessionID + " ModuleDeviceID: " + ModuleDeviceID;
                    LogTraceMessage(errorMessage);
                }

                return lstDataSets;
            }
            catch (Exception ex)
            {
                // Only the message is kept, prefixed with the method name, so nested failures read
                // like "ProcessAccessDataSets - FindDataSets - ...". The original exception type
                // and stack trace are not carried along.
                throw new Exception("FindDataSets - " + ex.Message);
            }
        }

        /// <summary>
        /// Converts one data set's samples. It reads them with GetData, replaces the data type
        /// through m_DataTypeConsolidationMap, and looks up the standard unit abbreviation in the
        /// source and in the destination. It converts readings when those abbreviations differ,
        /// maps module device IDs to unit IDs and writes the rows with WriteData. With
        /// m_IgnoreProblems set, a missing data type or source unit skips the set, a missing
        /// destination unit lets processing continue, and a failed unit conversion leaves the set
        /// unwritten.
        /// </summary>
        private void ProcessDataSet(TransGuard tg, DataTypeID DTypeID, CSessionDataEx SessionData, DataSetID DSetID)
        {
            try
            {
                LogTraceMessage("ProcessDataSet - DataTypeID: " + Convert.ToString(DTypeID));
                List<DataSample> DataList = GetData(DTypeID, SessionData, DSetID);

                LogTraceMessage("ProcessDataSet - DataList.Count: " + Convert.ToString(DataList.Count));

                // An empty sample list ends the method without touching the maps or the
                // destination, so data sets with no rows never need a consolidation entry.
                if (DataList.Count > 0)
                {
                    // When problems are ignored, a data type with no consolidation map entry is
                    // logged and the data set is skipped.
                    if (!m_DataTypeConsolidationMap.ContainsKey(DTypeID))
                    {
                        LogErrorMessage("ProcessAccessDataSet - DataType not found");
                        if (!m_IgnoreProblems)
                        {
                            throw new Exception("DataType not found");
                        }
                        return;
                    }

                    // For example, with an entry mapping type 12 to type 30, every sample's
                    // dataType becomes 30. An entry that points to the same type leaves the list
                    // untouched.
                    DataTypeID NewDataTypeID = m_DataTypeConsolidationMap[DTypeID].NewDataType;
                    if (DTypeID.value != NewDataTypeID.value)
                    {
                        LogTraceMessage("ProcessDataSet - Converting datatype " + Convert.ToString(DTypeID.value) + " to " + Convert.ToString(NewDataTypeID.value));
                        ConvertDataSampleListDataTypes(ref DataList, NewDataTypeID);
                    }

                    string AbrvUnits = "";

                    // Finds the source unit abbreviation by walking from the data type through its
                    // quantity and generic quantity to the data unit flagged as standard. Only the
                    // first row read is used.
                    using (IDataReader reader = source_database_.CreateSQLCommand("SELECT tblDataUnits.sAbbrUnitsName "
                                                                            + "FROM tblDataTypes, tblElnonoQuantities, tblGenericQuantities, " 
                                                                            + " tblDataUnits WHERE tblDataTypes.uiwDataTypeID = " + DTypeID.value
                                                                            + " and tblDataTypes.uilElnonoQuantityID = tblElnonoQuantities.uilElnonoQuantityID "
                                                                            + "and tblElnonoQuantities.uilGenericQuantityID = tblGenericQuantities.uilGenericQuantityID "
                                                                            + "and tblGenericQuantities.uilGenericQuantityID = tblDataUnits.uilGenericQuantityID "
                                                                            + "and tblDataUnits.bStandard = " + source_database_.FormatBoolean(true)).ExecuteReader(null))
                    {
                        // No row means the source unit is unknown. With problems ignored, the set
                        // is dropped without a log entry, unlike the missing data type case above.
                        if (!reader.Read())
                        {
                            if (!m_IgnoreProblems)
                            {
                                throw new Exception("Source DataUnit not found");
                            }
                            return;
                        }
                        // GetString(0) reads the only selected column, and Trim removes padding so
                        // the comparison below works on the bare text.
                        AbrvUnits = reader.GetString(0).Trim();
                    }

                    LogTraceMessage("ProcessDataSet - SrcUnits: " + AbrvUnits);

                    var cLooks = new CLookUps(destination_database_);
                    CDataUnitDataEx dataUnits = new CDataUnitDataEx();

                    // A null guard passes a null transaction, as the other destination calls here
                    // do.
                    if (!cLooks.FindStandardDataUnitOnDataTypeID((tg == null ? null : tg.Trans), NewDataTypeID, ref dataUnits))
                    {
                        // When the lookup fails and problems are ignored, there is no return. The
                        // code goes on with whatever abbreviation dataUnits holds from its
                        // constructor, and the comparison below then decides whether a conversion
                        // is attempted.
                        if (!m_IgnoreProblems)
                        {
                            throw new Exception("Destination DataUnit not found");
                        }
                    }
                    string strDesiredUnitAbbr = dataUnits.m_strAbbrUnitsName;

                    LogTraceMessage("ProcessDataSet - DstUnits: " + strDesiredUnitAbbr);

                    bool bValidUnitConversion = true;

                    MDataType mdt = null;
                    // A conversion is set up only when the abbreviations differ under the ordinal,
                    // case-sensitive string comparison. Equal abbreviations leave mdt null and the
                    // readings unchanged.
                    if (AbrvUnits != strDesiredUnitAbbr)
                    {
                        mdt = new MDataType(destination_database_);
                        // bSetConversionType gets the new data type, the source abbreviation, the
                        // destination abbreviation and an empty string. Readings are converted in
                        // place only when it succeeds.
                        if (mdt.bSetConversionType((tg == null ? null : tg.Trans), NewDataTypeID, AbrvUnits, strDesiredUnitAbbr, ""))
                        {
                            ConvertDataSampleListData(ref DataList, mdt);
                        }
                        else
                        {
                            // A false value here suppresses the write below. With problems
                            // ignored, the data set is therefore logged and left out of the
                            // destination rather than written in source units.
                            bValidUnitConversion = false;
                            LogErrorMessage("ProcessDataSet - DataTypeLib::MDataType::bSetConversionType failed");
                            if (!m_IgnoreProblems)
                            {
                                throw new Exception("DataTypeLib::MDataType::bSetConversionType failed");
                            }
                        }
                    }  

                    // The ID mapping comes after the unit conversion, and both come before
                    // WriteData, which inserts the samples exactly as the list holds them.
                    if (bValidUnitConversion == true)
                    {
                        ConvertDataSampleListModuleDeviceIDs(ref DataList);
                        WriteData(tg, DataList);
                    }
                }
            }
            catch (Exception ex)
            {
                // For example, a missing data set mapping in GetData surfaces here as
                // "ProcessDataSet - GetData - DataSetID not found".
                throw new Exception("ProcessDataSet - " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the samples of one data type, module device and session from tblOriginalData and
        /// fills the fields the destination needs. It then marks the originals that also appear in
        /// a second query. Any exception in an attempt, including a missing data set mapping, is
        /// traced and followed by a two-second pause and a fresh attempt. After five failed
        /// attempts, the last message is thrown.
        /// </summary>
        private List<DataSample> GetData(DataTypeID DataTypeID, CSessionDataEx SessionData, DataSetID DataSetID)
        {
            LogTraceMessage("GetData - DataTypeID: " + Convert.ToString(DataTypeID) + ", ModuleDeviceID: " + Convert.ToString(SessionData.m_nModuleDeviceID)
                                                            + ", SessionID: " + Convert.ToString(SessionData.m_nSessionID));
            // There are five attempts, with a two-second sleep after each failure including the
            // last, so a persistent error costs about ten seconds before GetData gives up.
            int Retries = 5;
            string exMessage = "";
            while (Retries > 0)
            {
                try
                {
                    //This needs to be two different lists, because in FL7 data was duplicated
                    //between the two tables when data was corrected.
                    List<DataSample> tblOrigList = new List<DataSample>();

                    // Rows are selected by data type, module device and session. No ORDER BY is
                    // given, so the list follows the order the database returns.
                    using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblOriginalData WHERE uiwDataTypeID = " + DataTypeID +
                                                                                " AND uilModuleDeviceID = " + SessionData.m_nModuleDeviceID +
                                                                                " AND uilSessionID = " + SessionData.m_nSessionID).ExecuteReader(null))
                    {
                        DataSample sample;
                        sample = new DataSample();

                        while (reader.Read())
                        {
                            if (m_Cancel == true)
                            {
                                break;
                            }
                            // An ID of -1 marks a value that is not set. For example, WriteData
                            // turns a parentID of -1 into NULL in the insert.
                            sample.id = new DataID(-1);
                            sample.acquisitionTime = Convert.ToDateTime(reader["dtTimeStamp"]);
                            // collectionTime is the session time rather than a column, so all
                            // samples of a session share it.
                            sample.collectionTime = SessionData.m_DtSessionTime;
                            sample.reading = Convert.ToDouble(reader["dReading"]);
                            sample.dataType = new DataTypeID(Convert.ToInt64(reader["uiwDataTypeID"]));
                            sample.errorCode = Convert.ToInt32(reader["uibErrorCode"]);
                            sample.parentID = new DataID(-1);
                            // source starts at 0 and is changed only by the marking pass below.
                            sample.source = 0;
                            sample.unitID = new UnitID(Convert.ToInt64(reader["uilModuleDeviceID"]));

                            //confirm the DataSetID
                            if (!m_OldNewDataSetIDPairs.ContainsKey(DataSetID))
                            {
                                // The mapping check sits inside the row loop, so a session with no
                                // rows never fails on it. The first row of an unmapped set throws,
                                // and the retry loop then repeats the whole read.
                                throw new Exception("DataSetID not found");
                            }

                            // Samples are stored under the destination data set ID, looked up from
                            // the source one.
                            sample.dataSetID = m_OldNewDataSetIDPairs[DataSetID];
                            sample.extendedInfoType = 0;
                            sample.extendedInfoID = new ExtendedInfoID(-1);

                            // Readings of data types listed in m_DataTypeIDOldNewUnitLabelPairs
                            // are passed through ConvertReading with that entry. This happens
                            // before the MDataType conversion in ProcessDataSet.
                            if (m_DataTypeIDOldNewUnitLabelPairs.ContainsKey(sample.dataType))
                            {
                                sample.reading = ConvertReading(sample.reading, m_DataTypeIDOldNewUnitLabelPairs[sample.dataType]);
                            }

                            tblOrigList.Add(sample);
                        }
                    }

                    List<DataSample> tblEditedList = new List<DataSample>();

                    // This query returns only the tblOriginalData rows that have no tblData row
                    // with the same data type, module device and timestamp. The inner query does
                    // not filter on session.
                    using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblOriginalData Original " +
                                                                            "WHERE Original.uiwDataTypeID = " + DataTypeID +
                                                                            " AND Original.uilModuleDeviceID = " + SessionData.m_nModuleDeviceID +
                                                                            " AND Original.uilSessionID = " + SessionData.m_nSessionID +
                                                                            " AND NOT EXISTS " +
                                                                            "(SELECT * FROM tblData Edited " +
                                                                            " WHERE Edited.uiwDataTypeID = " + DataTypeID +
                                                                            " AND Edited.uilModuleDeviceID = " + SessionData.m_nModuleDeviceID +
                                                                            " AND Edited.dtTimeStamp = Original.dtTimeStamp)").ExecuteReader(null))
                    {
                        while (reader.Read())
                        {
                            DataSample sample;
                            sample = new DataSample();

                            sample.id = new DataID(-1);
                            sample.acquisitionTime = Convert.ToDateTime(reader["dtTimeStamp"]);
                            sample.collectionTime = SessionData.m_DtSessionTime;
                            sample.reading = Convert.ToDouble(reader["dReading"]);
                            // Here dataType and unitID come from the arguments instead of the
                            // columns. The WHERE clause restricts rows to those values, so both
                            // reads describe a row with the same values.
                            sample.dataType = DataTypeID;
                            sample.errorCode = Convert.ToInt32(reader["uibErrorCode"]);
                            sample.parentID = new DataID(-1);
                            sample.source = 0;
                            sample.unitID = SessionData.m_nModuleDeviceID;

                            //confirm the DataSetID
                            if (!m_OldNewDataSetIDPairs.ContainsKey(DataSetID))
                            {
                                throw new Exception("DataSetID not found");
                            }

                            sample.dataSetID = m_OldNewDataSetIDPairs[DataSetID];
                            sample.extendedInfoType = 0;
                            sample.extendedInfoID = new ExtendedInfoID(-1);

                            if (m_DataTypeIDOldNewUnitLabelPairs.ContainsKey(sample.dataType))
                            {
                                sample.reading = ConvertReading(sample.reading, m_DataTypeIDOldNewUnitLabelPairs[sample.dataType]);
                            }

                            tblEditedList.Add(sample);
                        }
                    }

                    // With no rows from the second query, nothing is marked and the originals are
                    // returned as read.
                    if (tblEditedList.Count > 0)
                    {
                        for (int i = 0; i < tblOrigList.Count; i++)
                        {
                            // Contains uses DataSample's equality, so a match needs the same
                            // values built from the same row in both reads. For example, if three
                            // originals are read and one of them is also in the second list, that
                            // one gets source ELEVATION_CHANGE and the other two keep 0.
                            if (tblEditedList.Contains(tblOrigList[i]))
                            {
                                DataSample tmp = tblOrigList[i];
                                tmp.source = DataSourceType.ELEVATION_CHANGE; //doing this so there's no conflict with a DataStatus enum.
                                tblOrigList[i] = tmp;
                            }
                        }
                    }
                    return tblOrigList;
                }
                catch (Exception ex)
                {
                    // Each failure is only traced. The kept message is the last one, and it is all
                    // the final exception reports.
                    LogTraceMessage("GetData - " + ex.Message);
                    Retries--;
                    exMessage = ex.Message;
                    Thread.Sleep(2000);
                    continue;
                }
            }
            throw new Exception("GetData - " + exMessage);
        }

        /// <summary>
        /// Inserts each sample as a Data row in the destination, in list order, and shows progress
        /// in the record control. For sample events, it first stores extended info and links the
        /// row to it. A failed insert is logged and throws unless problems are ignored. In that
        /// case the remaining samples are still written and one summary error is logged at the end.
        /// </summary>
        private void WriteData(TransGuard tg, List<DataSample> DataList)
        {
            try
            {
                LogTraceMessage("WriteData");
                // One Data helper serves all the extended info writes of this call.
                Data objData = new Data(destination_database_);
                bool WriteFailed = false;
                for (int i = 0; i < DataList.Count; i++)
                {
                    if (m_Cancel == true)
                    {
                        break;
                    }
                    DataSample tmp = DataList[i];

                    // -1 is the extended info ID stored for every row that is not a sample event.
                    ExtendedInfoID extendedInfoID = new ExtendedInfoID(-1);

                    // Sample events are treated as events. The reading is rounded to an Int32 with
                    // Convert.ToInt32, which rounds halves to even (2.5 becomes 2), and is then
                    // stored as 4 bytes in the machine's byte order. The ID returned for that blob
                    // is written into the Data row.
                    if (tmp.dataType == (long)ENUM_DATA_TYPE.SAMPLE_EVENT) //event type means there is extended event reason text
                    {
                        tmp.extendedInfoType = ExtendedDataInfoType.EVENT;
                        //Convert reading to int; turn it into 4 bytes.  Write those 4 bytes byte[] as the extended info and take the ID it returns and use it in the insert below.
                        byte[] infoBytes = BitConverter.GetBytes(Convert.ToInt32(tmp.reading));

                        extendedInfoID = objData.WriteEventExtendedInfo(tg == null ? null : tg.Trans, infoBytes, 0);
                    }
                    else //all other types have extended information = -1
                        tmp.extendedInfoType = ExtendedDataInfoType.NONE;

                    // Dates and doubles are formatted by the destination's FormatDate and
                    // FormatDouble. Typed IDs and enums go into the text through ToString and
                    // Convert.ToInt32, and a parentID of -1 becomes NULL.
                    IIdentityCommand insertCommand = destination_database_.CreateIdentityCommand("INSERT INTO Data (%ID%, AcquisitionTime, CollectionTime, Reading, DataType, "
                                                                + " ParentID, ErrorCode, Source, UnitID, DataSetID, ExtendedInfoType, "
                                                                + " ExtendedInfoID) VALUES "
                                                                + "(%%, " + destination_database_.FormatDate(tmp.acquisitionTime) + ", "
                                                                + destination_database_.FormatDate(tmp.collectionTime) + ", "
                                                                + destination_database_.FormatDouble(tmp.reading) + ", "
                                                                + tmp.dataType + ", "
                                                                + ((tmp.parentID == -1) ? "NULL" : tmp.parentID.ToString()) + ", "
                                                                + tmp.errorCode + ", "
                                                                + Convert.ToInt32(tmp.source) + ", "
                                                                + tmp.unitID + ", "
                                                                + tmp.dataSetID + ", "
                                                                + Convert.ToInt32(tmp.extendedInfoType) + ", "
                                                                + extendedInfoID + ")");
                    try
                    {
                        // Each insert has its own try, so with problems ignored one bad row does
                        // not stop the rest.
                        insertCommand.ExecuteNoReturn(tg == null ? null : tg.Trans);
                    }
                    catch (Exception ex)
                    {
                        // WriteFailed records that at least one insert failed, so a single summary
                        // can be logged after the loop.
                        WriteFailed = true;
                        LogErrorMessage("WriteData - " + ex.Message);
                        if (!m_IgnoreProblems)
                        {
                            throw new Exception("WriteData - " + ex.Message);
                        }
                    }


                    // numRemaining counts the current sample too. For a list of 250, it is 250 at
                    // i = 0 and 1 at the last sample.
                    int numRemaining = DataList.Count - i;

                    //for large files update the record count display with our progress fewer times since the account will be
                    //out of sync as it is since we execute NextID BEFORE we write the record, so those times will have to accounted for in UI
                    if (((numRemaining > 1000) && (((i + 1) % 100) == 0)) ||
                        ((numRemaining < 1000 && numRemaining > 100) && (((i + 1) % 25) == 0)) ||
                        ((numRemaining < 100 && numRemaining > 10) && (((i + 1) % 10) == 0)) ||
                        (numRemaining < 10))
                    {
                        // With 5000 samples, at i = 99 numRemaining is 4901 and (i + 1) % 100 is
                        // 0, so "100/5000" is shown. Once fewer than 1000 remain, the display
                        // updates every 25 samples, then every 10 below 100, then on each of the
                        // last nine. Unless the run is cancelled, it ends at "5000/5000".
                        UpdateRecordCtrl(Convert.ToString(i + 1) + "/" + Convert.ToString(DataList.Count));
                    }
                }
                // The summary names the first sample's unit, data type and data set. An empty list
                // cannot reach this point with WriteFailed set, because the loop body never runs.
                if (WriteFailed == true)
                {
                    string error = "WriteData - failed to write samples to database. " 
                                + "  UnitID: " + DataList[0].unitID + ", DataTypeID: " + DataList[0].dataType + ", DataSetID: " + DataList[0].dataSetID;
                    LogErrorMessage(error);
                }
            }
            catch (Exception ex)
            {
                // A rethrown insert error is wrapped a second time here, so it reads "WriteData -
                // WriteData - ...".
                throw new Exception("WriteData - " + ex.Message);
            }
        }

        /// <summary>
        /// Inserts event samples the way WriteData does, except that every sample, whatever its
        /// type, first has its rounded reading stored as four-byte extended info. The row's
        /// ExtendedInfoType comes from the sample. There is no per-row catch, so the first failed
        /// insert stops the loop and is thrown, whatever m_IgnoreProblems says.
        /// </summary>
        private void WriteEvents(TransGuard tg, List<DataSample> DataList)
        {
            try
            {
                LogTraceMessage("WriteEvents");
                Data objData = new Data(destination_database_);

                for (int i = 0; i < DataList.Count; i++)
                {
                    if (m_Cancel == true)
                    {
                        break;
                    }
                    DataSample tmp = DataList[i];

                    //Convert reading to int; turn it into 4 bytes.  Write those 4 bytes byte[] as the extended info and take the ID it returns and use it in the insert below.
                    byte[] infoBytes = BitConverter.GetBytes(Convert.ToInt32(tmp.reading));

                    ExtendedInfoID extendedInfoID = objData.WriteEventExtendedInfo(tg == null ? null : tg.Trans, infoBytes, 0);

                    // The insert runs through Execute with the guard's transaction, or null when
                    // no guard is given. Its column order and formatting match WriteData's insert.
                    destination_database_.CreateIdentityCommand("INSERT INTO Data (%ID%, AcquisitionTime, CollectionTime, Reading, DataType, "
                                                                + " ParentID, ErrorCode, Source, UnitID, DataSetID, ExtendedInfoType, "
                                                                + " ExtendedInfoID) VALUES "
                                                                + "(%%, " + destination_database_.FormatDate(tmp.acquisitionTime) + ", "
                                                                + destination_database_.FormatDate(tmp.collectionTime) + ", "
                                                                + destination_database_.FormatDouble(tmp.reading) + ", "
                                                                + tmp.dataType + ", "
                                                                + ((tmp.parentID == -1) ? "NULL" : tmp.parentID.ToString()) + ", "
                                                                + tmp.errorCode + ", "
                                                                + Convert.ToInt32(tmp.source) + ", "
                                                                + tmp.unitID + ", "
                                                                + tmp.dataSetID + ", "
                                                                + Convert.ToInt32(tmp.extendedInfoType) + ", "
                                                                + extendedInfoID + ")")
                                                                .Execute(tg == null ? null : tg.Trans);

                    // The progress bands are the same as in WriteData: every 100 samples while
                    // more than 1000 remain, then every 25, then every 10, and each of the last
                    // nine.
                    int numRemaining = DataList.Count - i;

                    //for large files update the record count display with our progress fewer times since the account will be
                    //out of sync as it is since we execute NextID BEFORE we write the record, so those times will have to accounted for in UI
                    if (((numRemaining > 1000) && (((i + 1) % 100) == 0)) ||
                        ((numRemaining < 1000 && numRemaining > 100) && (((i + 1) % 25) == 0)) ||
                        ((numRemaining < 100 && numRemaining > 10) && (((i + 1) % 10) == 0)) ||
                        (numRemaining < 10))
                    {
                        UpdateRecordCtrl(Convert.ToString(i + 1) + "/" + Convert.ToString(DataList.Count));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("WriteEvents - " + ex.Message);
            }
        }

        /// <summary>
        /// Tells whether Data already holds a row with the sample's acquisition time, data set,
        /// unit and source, with source compared as an Int16. tg must not be null, because tg.Trans
        /// is read directly instead of through a null check.
        /// </summary>
        protected bool DataSampleExists(TransGuard tg, DataSample ds)
        {
            Int32 nResult = Convert.ToInt32(destination_database_.CreateSQLCommand("SELECT COUNT(*) FROM Data " +
                                                                "WHERE AcquisitionTime = " + destination_database_.FormatDate(ds.acquisitionTime) +
                                                                " AND DataSetID = " + ds.dataSetID +
                                                                " AND UnitID = " + ds.unitID +
                                                                " AND Source = " + Convert.ToInt16(ds.source)).ExecuteScalar(tg.Trans));

            if (nResult > 0) return true;


            return false;
        }

        /// <summary>
        /// Sets dataType to NewDataTypeID on each sample by reading the element, changing it and
        /// storing it back at its index. If m_Cancel is set, the rest of the list keeps the old
        /// type.
        /// </summary>
        public void ConvertDataSampleListDataTypes(ref List<DataSample> DataSamples, DataTypeID NewDataTypeID)
        {
            try
            {
                LogTraceMessage("ConvertDataSampleListDataTypes");
                for (int i = 0; i < DataSamples.Count; i++)
                {
                    if (m_Cancel == true)
                    {
                        break;
                    }
                    DataSample tmp = DataSamples[i];
                    tmp.dataType = NewDataTypeID;
                    DataSamples[i] = tmp;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ConvertDataSampleListDataTypes - " + ex.Message);
            }
        }

        /// <summary>
        /// Runs each reading through mdt.dConvert with 0 as the second argument and stores the
        /// result back at its index. A null mdt returns at once.
        /// </summary>
        public void ConvertDataSampleListData(ref List<DataSample> DataSamples, MDataType mdt)
        {
            try
            {
                if (mdt == null)
                {
                    return;//No conversion necessary.
                }

                LogTraceMessage("ConvertDataSampleListData");
                for (int i = 0; i < DataSamples.Count; i++)
                {
                    if (m_Cancel == true)
                    {
                        break;
                    }
                    DataSample tmp = DataSamples[i];
                    tmp.reading = mdt.dConvert(tmp.reading, 0);
                    DataSamples[i] = tmp;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ConvertDataSampleListData - " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces each sample's unitID, which holds a module device ID at this point, with the
        /// unit ID from m_ModuleDeviceIDUnitIDPairs. An unmapped ID throws unless problems are
        /// ignored. In that case it is logged, the sample keeps its module device ID, and the
        /// caller still writes it.
        /// </summary>
        public void ConvertDataSampleListModuleDeviceIDs(ref List<DataSample> DataSamples)
        {
            try
            {
                LogTraceMessage("ConvertDataSampleListModuleDeviceIDs");
                for (int i = 0; i < DataSamples.Count; i++)
                {
                    if (m_Cancel == true)
                    {
                        break;
                    }
                    // Each sample is checked on its own, so a missing ID logs one error for every
                    // sample that carries it.
                    if (!m_ModuleDeviceIDUnitIDPairs.ContainsKey(DataSamples[i].unitID))
                    {
                        LogErrorMessage("ConvertDataSampleListModuleDeviceIDs - UnitID not found");
                        if (!m_IgnoreProblems)
                        {
                            throw new Exception("UnitID not found");
                        }
                    }
                    else
                    {
                        DataSample tmp = DataSamples[i];
                        tmp.unitID = m_ModuleDeviceIDUnitIDPairs[DataSamples[i].unitID];
                        DataSamples[i] = tmp;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ConvertDataSampleListModuleDeviceIDs - " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces each event's old type ID with its new one from m_OldNewEventTypeIDPairs. An
        /// unmapped type throws unless problems are ignored; in that case it is logged and left as
        /// it is.
        /// </summary>
        public void ConvertDataSampleListEventTypes(ref List<DataSample> DataSamples)
        {
            try
            {
                LogTraceMessage("ConvertDataSampleListEventTypes");
                for (int i = 0; i < DataSamples.Count; i++)
                {
                    if (m_Cancel == true)
                    {
                        break;
                    }
                    if (!m_OldNewEventTypeIDPairs.ContainsKey(DataSamples[i].dataType))
                    {
                        LogErrorMessage("ConvertDataSampleListEventTypes - EventType not found");
                        if (!m_IgnoreProblems)
                        {
                            throw new Exception("EventType not found");
                        }
                    }
                    else
                    {
                        DataSample tmp = DataSamples[i];
                        tmp.dataType = m_OldNewEventTypeIDPairs[DataSamples[i].dataType];
                        DataSamples[i] = tmp;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ConvertDataSampleListEventTypes - " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the session's original events of its module device. The samples keep the old
        /// event type and module device ID, which ProcessEvents maps afterwards.
        /// </summary>
        private List<DataSample> GetEvents(TransGuard tg, CSessionDataEx SessionData)
        {
            // The module device and session IDs go in as named parameters formatted by the source
            // database and bound as strings, not concatenated into the SQL. ORDER BY dtTimeStamp
            // returns the events in time order.
            string deviceParam = source_database_.FormatParameter("deviceparam");
            string sessionParam = source_database_.FormatParameter("sessionparam");
            ISQLCommand command = source_database_.CreateSQLCommand("SELECT * FROM tblOriginalEvents WHERE uilModuleDeviceID = " + deviceParam
                + " AND uilSessionID = " + sessionParam + " ORDER BY dtTimeStamp");
            command.AddString(deviceParam, SessionData.m_nModuleDeviceID.ToString());
            command.AddString(sessionParam, SessionData.m_nSessionID.ToString());
            return ReadEvents(tg, SessionData, command);
        }

        /// <summary>
        /// Builds one DataSample for each event row, using the session's time and module device ID,
        /// and resolves a destination data set for it. The data set lookup and the bottle number
        /// check use the mapped type, while sample.dataType still holds the old one. A cancel
        /// returns the events read so far.
        /// </summary>
        private List<DataSample> ReadEvents(TransGuard tg, CSessionDataEx SessionData, ISQLCommand command)
        {
            try
            {
                List<DataSample> DataList = new List<DataSample>();
                // The reader is opened with null, while tg is passed only to GetEventDataSet.
                using (IDataReader reader = command.ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        if (m_Cancel)
                        {
                            break;
                        }
                        DataSample sample = new DataSample();
                        sample.id = new DataID(-1);
                        sample.acquisitionTime = Convert.ToDateTime(reader["dtTimeStamp"]);
                        sample.collectionTime = SessionData.m_DtSessionTime;
                        sample.dataType = new DataTypeID(Convert.ToInt64(reader["uiwEventTypeID"]));
                        sample.parentID = new DataID(-1);
                        // Events are written with source ORIGINAL and extended info type EVENT,
                        // and errorCode is not set here.
                        sample.source = DataSourceType.ORIGINAL;
                        sample.unitID = SessionData.m_nModuleDeviceID;
                        sample.extendedInfoType = ExtendedDataInfoType.EVENT;
                        sample.extendedInfoID = new ExtendedInfoID(-1);

                        // An event type without a mapping keeps its old ID here.
                        // ConvertDataSampleListEventTypes later decides whether that is an error.
                        DataTypeID newType = m_OldNewEventTypeIDPairs.ContainsKey(sample.dataType) ? m_OldNewEventTypeIDPairs[sample.dataType] : sample.dataType;
                        // A sample event carries its bottle number, which WriteEvents stores as the
                        // extended info.
                        string text = Convert.ToString(reader["sEvent"]);
                        // Only text that contains at least one digit goes to GetBottleNumber. For
                        // example, "Bottle 4" qualifies but "Bottle" does not, and its reading
                        // keeps the value new DataSample() gave it.
                        if (newType == (long)ENUM_DATA_TYPE.SAMPLE_EVENT && text.IndexOfAny("0123456789".ToCharArray()) >= 0)
                        {
                            sample.reading = GetBottleNumber(text);
                        }
                        // The data set lookup runs once for each event row, so the destination is
                        // queried once per event.
                        sample.dataSetID = GetEventDataSet(tg, SessionData, newType);
                        DataList.Add(sample);
                    }
                }
                return DataList;
            }
            catch (Exception ex)
            {
                throw new Exception("GetEvents - " + ex.Message);
            }
        }

        /// <summary>
        /// Events go to the data set of their new type on the session's new unit. A unit without
        /// one gets a new data set, listed for AddSampleEventDataSetNodes.
        /// </summary>
        private DataSetID GetEventDataSet(TransGuard tg, CSessionDataEx SessionData, DataTypeID newType)
        {
            // The session's module device ID must already be in m_ModuleDeviceIDUnitIDPairs. When
            // a data set is created, its site must also be in m_OldNewSiteIDPairs. Both are read
            // by indexer with no ContainsKey check.
            IDatabaseTransaction trans = tg == null ? null : tg.Trans;
            UnitID unitID = m_ModuleDeviceIDUnitIDPairs[SessionData.m_nModuleDeviceID];
            CDataSets dataSets = new CDataSets(destination_database_);
            DataSetID dataSetID;
            // An existing data set for this unit and type is reused. A new one is created only
            // when GetDataSetID finds none.
            if (dataSets.GetDataSetID(trans, unitID, newType, out dataSetID))
            {
                return dataSetID;
            }

            CDataSetEx dataSet = new CDataSetEx();
            // The new data set is named after the type's DataLabel in the destination's DataTypes
            // table. If ExecuteScalar returns null, the name is an empty string.
            string typeParam = destination_database_.FormatParameter("typeparam");
            ISQLCommand command = destination_database_.CreateSQLCommand("SELECT DataLabel FROM DataTypes WHERE ID = " + typeParam);
            command.AddString(typeParam, newType.ToString());
            dataSet.m_strDataSetName = Convert.ToString(command.ExecuteScalar(trans));
            dataSet.m_UnitID = unitID;
            dataSet.m_nSiteID = m_OldNewSiteIDPairs[SessionData.m_nSiteID];
            dataSet.m_sDataTypeID = newType;
            // Resolution 1 and six significant digits are the fixed settings for data sets created
            // here.
            dataSet.m_dResolution = 1;
            dataSet.m_sSignificantDigits = 6;
            // CreateDataSet takes dataSet by ref with false as its third argument. The ID returned
            // below is read from dataSet after that call.
            if (!dataSets.CreateDataSet(trans, ref dataSet, false))
            {
                throw new Exception("Failed to create data set " + dataSet.m_strDataSetName);
            }
            m_NewSampleEventDatasets.Add(dataSet);
            return dataSet.m_nDataSetID;
        }

        /// <summary>
        /// Runs the event path for one session: read the events, map their types, map module device
        /// IDs to unit IDs, then write. The type mapping needs the old type IDs still on the
        /// samples, and WriteEvents writes exactly what the list holds, so this order is required.
        /// An empty event list writes nothing.
        /// </summary>
        private void ProcessEvents(TransGuard tg, CSessionDataEx SessionData)
        {
            try
            {
                LogTraceMessage("ProcessEvents");
                List<DataSample> DataList = GetEvents(tg, SessionData);
                if (DataList.Count > 0)
                {
                    ConvertDataSampleListEventTypes(ref DataList);
                    ConvertDataSampleListModuleDeviceIDs(ref DataList);
                    WriteEvents(tg, DataList); 
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ProcessEvents - " + ex.Message);
            }
        }

        /// <summary>
        /// Looks up the session's data sets and passes them to the list overload. With no data sets
        /// nothing more is done, and FindDataSets has already traced that.
        /// </summary>
        private void ProcessAccessDataSets(TransGuard tg, CSessionDataEx SessionData)
        {
            try
            {
                LogTraceMessage("ProcessAccessDataSets");
                List<CDataSetEx> DataSetList = FindDataSets(SessionData.m_nSessionID, SessionData.m_nModuleDeviceID);
               
                if (DataSetList.Count > 0)
                {
                    ProcessAccessDataSets(tg, DataSetList, SessionData);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ProcessAccessDataSets - " + ex.Message);
            }
        }

        /// <summary>
        /// Walks the data sets in order and shows each one's module, procedure and ID fields in the
        /// UI controls before processing it. It then hands the data type, the session and the
        /// source data set ID to ProcessAccessDataSet. m_Cancel stops the loop before the next data
        /// set, and the sets already handled stay processed.
        /// </summary>
        private void ProcessAccessDataSets(TransGuard tg, List<CDataSetEx> DataSetList, CSessionDataEx SessionData)
        {
            try
            {
                LogTraceMessage("ProcessAccessDataSets");
                //process each set
                for (int i = 0; i < DataSetList.Count; i++)
                {
                    if (m_Cancel == true)
                    {
                        break;
                    }
                    LogTraceMessage("ProcessAccessDataSets - DataTypeID: " + Convert.ToString(DataSetList[i].m_sDataTypeID));
                    // The controls are filled before processing, so they show the data set being
                    // converted while it runs.
                    UpdateModuleNameCtrl(DataSetList[i].m_strModuleName);
                    UpdateModuleDeviceIDCtrl(Convert.ToString(SessionData.m_nModuleDeviceID));
                    UpdateSysprocNameCtrl(DataSetList[i].m_strDataSetName);
                    UpdateDatasetIDCtrl(Convert.ToString(DataSetList[i].m_nDataSetID));
                    UpdateSysprocIDCtrl(Convert.ToString(DataSetList[i].m_nSysProcID));
                    UpdateDataTypeIDCtrl(Convert.ToString(DataSetList[i].m_sDataTypeID));

                    DataTypeID DTypeID = DataSetList[i].m_sDataTypeID;
                    ProcessAccessDataSet(tg, DTypeID, SessionData, DataSetList[i].m_nDataSetID);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ProcessAccessDataSets - " + ex.Message);
            }
        }
    }
}
