/*
 * Copies rows from a source database into a destination database, translating old ids and type
 * codes into new ones on the way, and reads a sysproc's type from the quoted `!SPN` name in its
 * config text. Each Populate method works in two phases. It reads the whole source table into a
 * list, swapping ids through lookup maps that must already hold the source values. It then writes
 * every kept row to the destination, passing tg.Trans to each write. All reading and writing loops
 * check m_Cancel. Populate_tblDataSets refills m_OldNewDataSetIDPairs, so anything that looks up
 * data set ids must run after it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Security;
using LorsaNor;
using DataTypeLib;
using System.Data.Common;

namespace DatabaseConversion7to8
{
    public partial class DatabaseConversion : System.IDisposable
    {

        #region string build
        /// <summary>
        /// 抽取配置文件的类型
        /// </summary>
        private bool GetSysProcTypeQualifiersByName(ref CSysProcDataEx sysProcData)
        {
            // A null config text returns false and leaves both qualifiers exactly as the caller
            // set them.
            if (sysProcData.m_strConfigFile == null)
                return false;

            string sysProcName = "";
            // The name is the text between the first pair of quotes after the first `!SPN`. If no
            // usable name is found, the method returns false without touching the qualifiers.
            if (!GetSysProcNameFromConfigFile(sysProcData.m_strConfigFile, ref sysProcName))
                return false;

            // Device type sysprocs only
            if (sysProcName == "Router")
            {
                // The name comparisons are exact and case-sensitive. "router" or "Router " with a
                // trailing space falls through to the final else.
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
            }
            else if (sysProcName == "Data Storage")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
            }
            else if (sysProcName == "Modbus")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
            }
            // Reading type sysprocs only
            else if (sysProcName == "Level")
            {
                // Reading-type names share SENSOR_SYS_PRO as the primary qualifier and differ only
                // in the sub qualifier.
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.LEVEL_SENSOR;
            }
            else if (sysProcName == "Velocity")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.VELOCITY_SENSOR;
            }
            else if (sysProcName == "Flow Rate")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.FLOW_SENSOR;
            }
            else if (sysProcName == "Flow Rate 2")
            {
                // "Flow Rate 2" gets the same pair as "Flow Rate", so the qualifiers alone cannot
                // tell the two apart.
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.FLOW_SENSOR;
            }
            else if (sysProcName == "Total Flow")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.VOLUME_SENSOR;
            }
            else if (sysProcName == "Total Flow 2")
            {
                // "Total Flow 2" likewise maps to the same pair as "Total Flow".
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.VOLUME_SENSOR;
            }
            else if (sysProcName == "Input Voltage")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.VOLTAGE_SENSOR;
            }
            else if (sysProcName == "Time")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TIME_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
            }
            // Additional ones for original system
            else if (sysProcName == "Temperature")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TEMP_SENSOR;
            }
            else if (sysProcName == "Files")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.FILE_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
            }
            else if (sysProcName == "EquEval")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
            }

            else if (sysProcName == "Rainfall")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.RAIN_GAUGE;
            }
            else if (sysProcName == "Sample bottle")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SAMPLER_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.SAMPLER_EVENT;
            }
            else if (sysProcName == "Sonde")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SONDE_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
            }
            else if (sysProcName == "YSI SPCond")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.SPECIFIC_COND_SENSOR;
            }
            else if (sysProcName == "YSI D.O.")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.DISSOLVED_O2_SENSOR;
            }
            else if (sysProcName == "YSI pH")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.PH_SENSOR;
            }
            else if (sysProcName == "Wireless Signal")
            {
                sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO;
                sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.WIRELESS_POWER;
            }
            else
            {
                // An unrecognised name still returns true but assigns nothing. So true means a
                // name was found, not that the qualifiers were set.
                return true;
            }

            return true;
        }

        /// <summary>
        /// 提取!SPN中的名字
        /// </summary>
        private bool GetSysProcNameFromConfigFile(string ConfigFile, ref string SysProcName)
        {
            const string cSPNKeyWord = "!SPN";
            // Only the first occurrence of `!SPN` is used. Later `!SPN` entries in the same text
            // are ignored.
            int iIndex = ConfigFile.IndexOf(cSPNKeyWord);
            if (iIndex < 0)
                return false;

            // Move past !SPN
            iIndex += cSPNKeyWord.Length;

            // Look for the opening quote
            iIndex = ConfigFile.IndexOf("\"", iIndex);
            // The opening quote may be anywhere after `!SPN`, not just on the same line. The first
            // quote character that follows counts.
            if (iIndex < 0)
                return false;

            // Move past the quote
            iIndex += 1;

            // Look for the closing quote
            int iEndLocation = ConfigFile.IndexOf("\"", iIndex);
            // Worked example: for `!SPN "Level"`, iIndex moves past `!SPN`, finds the first quote,
            // and steps one past it. iEndLocation lands on the second quote, so the substring is
            // "Level".
            if (iEndLocation < 0)
                return false;

            // An empty name such as `!SPN ""` leaves iIndex equal to iEndLocation, and that is
            // treated as failure rather than returning an empty string.
            if (iIndex >= iEndLocation)
                return false;

            // Extract the string
            SysProcName = ConfigFile.Substring(iIndex, iEndLocation - iIndex);

            // SysProcName is assigned only on this success path, so the caller's value survives
            // every false return.
            return true;
        }
        #endregion
        #region "Train File"
        /// <summary>
        /// Copies tblPacketInfo, replacing each module device id with its mapped unit id. The
        /// destination column is named UnitID rather than uilModuleDeviceID.
        /// </summary>
        private void Populate_tblPacketInfo(LorsaNor.TransGuard tg)
        {
            // Any failure inside, including a missing mapping, is rethrown with the method name
            // prefixed to the message.
            try
            {
                LogTraceMessage("Populate_tblPacketInfo");

                UpdateStatusCtrl("Populating tblPacketInfo");

                // If the source has no tblPacketInfo, the method returns quietly and writes
                // nothing.
                if (!IsSourceDbTableName("tblPacketInfo"))
                {

                    return;
                }

                // Read
                List<PacketInfoStruct> PacketInfoList = new List<PacketInfoStruct>();
                // Source reads pass null where destination writes pass tg.Trans. All source rows
                // are buffered in PacketInfoList before any insert starts.
                using (IDataReader oSQLReader = source_database_.CreateSQLCommand("SELECT * FROM tblPacketInfo").ExecuteReader(null))
                {
                    int CurrentNumOfRecords = 0;
                    while (oSQLReader.Read())
                    {
                        // After a cancel, the write loop below also breaks on its first pass, so
                        // none of the buffered rows are inserted.
                        if (m_Cancel)
                            break;

                        // Progress is reported for each of the first 100 rows and then every
                        // 100th. With CurrentNumOfRecords at 100 the status shows "101", and at
                        // 200 it shows "201".
                        if (CurrentNumOfRecords < 100 || CurrentNumOfRecords % 100 == 0)
                            UpdateStatusCtrl("Reading tblPacketInfo - " + Convert.ToString(CurrentNumOfRecords + 1));
                        CurrentNumOfRecords++;

                        PacketInfoStruct PacketInfo = new PacketInfoStruct();
                        PacketInfo.TimeStamp = Convert.ToDateTime(oSQLReader["dtTimeStamp"]);
                        // The raw id is read as a UnitID so it can serve as the key into
                        // m_ModuleDeviceIDUnitIDPairs.
                        PacketInfo.ModuleDeviceID = new UnitID(Convert.ToInt64(oSQLReader["uilModuleDeviceID"]));
                        PacketInfo.NumOfPackets = Convert.ToInt32(oSQLReader["uilNumOfPackets"]);
                        PacketInfo.NumOfBytes = Convert.ToInt32(oSQLReader["uilNumOfBytes"]);

                        // An unmapped id is logged. It throws unless m_IgnoreProblems is set, in
                        // which case the row is dropped and reading continues.
                        if (!m_ModuleDeviceIDUnitIDPairs.ContainsKey(PacketInfo.ModuleDeviceID))
                        {
                            LogErrorMessage("Populate_tblPacketInfo - Failed to find ModuleDeviceID");
                            if (!m_IgnoreProblems)
                                throw new Exception("Failed to find ModuleDeviceID");
                        }
                        else
                        {
                            // The source id is overwritten by the mapped value, so only translated
                            // ids reach the insert.
                            PacketInfo.ModuleDeviceID = m_ModuleDeviceIDUnitIDPairs[PacketInfo.ModuleDeviceID];

                            PacketInfoList.Add(PacketInfo);
                        }
                    }
                }

                // Populate
                int CurrentNumOfProcesses = 0;
                // Rows are written in the order they were read, one INSERT per row.
                foreach (PacketInfoStruct PacketInfo in PacketInfoList)
                {
                    if (m_Cancel)
                        break;

                    // Same throttling as the read loop, but the total row count is appended, for
                    // example "Updating tblPacketInfo - 101/350".
                    if (CurrentNumOfProcesses < 100 || CurrentNumOfProcesses % 100 == 0)
                        UpdateStatusCtrl("Updating tblPacketInfo - " + Convert.ToString(CurrentNumOfProcesses + 1) + "/" + PacketInfoList.Count.ToString());
                    CurrentNumOfProcesses++;

                    // Values are concatenated into the SQL text. The timestamp goes through the
                    // destination's FormatDate so the literal suits that database type.
                    destination_database_.CreateSQLCommand("INSERT INTO tblPacketInfo ( dtTimeStamp, UnitID, uilNumOfPackets, uilNumOfBytes) VALUES (" +
                        "" + destination_database_.FormatDate(PacketInfo.TimeStamp) + ", " +
                        "" + PacketInfo.ModuleDeviceID + ", " +
                        "" + PacketInfo.NumOfPackets + ", " +
                        "" + PacketInfo.NumOfBytes + ")"
                        ).ExecuteNonQuery(tg.Trans);
                }
            }
            catch (Exception err)
            {
                // Only the inner message is carried into the new exception, for example
                // "Populate_tblPacketInfo - Failed to find ModuleDeviceID".
                throw new Exception("Populate_tblPacketInfo - " + err.Message);
            }
        }
        /// <summary>
        /// Copies tblDataSets. The sysproc id and data type are translated, a new data set id is
        /// generated for each row, and old-to-new data set id pairs are recorded.
        /// </summary>
        private void Populate_tblDataSets(LorsaNor.TransGuard tg)
        {
            try
            {
                LogTraceMessage("Populate_tblDataSets");

                UpdateStatusCtrl("Populating tblDataSets");

                // A missing source table returns early. m_OldNewDataSetIDPairs is then left
                // untouched, since it is only cleared after this check.
                if (!IsSourceDbTableName("tblDataSets"))
                {

                    return;
                }

                // Read
                m_OldNewDataSetIDPairs.Clear();
                // The pair map has just been cleared, so after this method it holds only the data
                // sets inserted in this run.
                List<DataSetDef> DataSetList = new List<DataSetDef>();
                using (IDataReader oSQLReader = source_database_.CreateSQLCommand("SELECT * FROM tblDataSets").ExecuteReader(null))
                {
                    while (oSQLReader.Read())
                    {
                        if (m_Cancel)
                            break;

                        DataSetDef DataSetDef = new DataSetDef();
                        DataSetDef.m_DataSetID = new DataSetID(Convert.ToInt64(oSQLReader["uilDataSetID"]));
                        DataSetDef.m_SysProcID = new SysProcID(Convert.ToInt64(oSQLReader["uilSysProcID"]));

                        // Two lookups must both succeed: the sysproc id first, then the data type.
                        // A row failing either is logged and, when problems are ignored, left out.
                        if (!m_OldNewSysProcIDPairs.ContainsKey(DataSetDef.m_SysProcID))
                        {
                            LogErrorMessage("Populate_tblDataSets - Failed to find SysProcID");
                            if (!m_IgnoreProblems)
                                throw new Exception("Failed to find SysProcID");
                        }
                        else
                        {
                            DataSetDef.m_SysProcID = m_OldNewSysProcIDPairs[DataSetDef.m_SysProcID];
                            // The data type is read only after the sysproc id has been mapped, so
                            // an unmapped sysproc never reaches the data type check.
                            DataSetDef.m_DataTypeID = new DataTypeID(Convert.ToInt64(oSQLReader["uiwDataTypeID"]));
                            if (!m_DataTypeConsolidationMap.ContainsKey(DataSetDef.m_DataTypeID))
                            {
                                LogErrorMessage("Populate_tblDataSets - Failed to find DataTypeID");
                                if (!m_IgnoreProblems)
                                    throw new Exception("Failed to find DataTypeID");
                            }
                            else
                            {
                                // The stored type becomes the NewDataType of the consolidation
                                // entry. All later checks, including the sample event test, see
                                // this new type.
                                DataSetDef.m_DataTypeID = m_DataTypeConsolidationMap[DataSetDef.m_DataTypeID].NewDataType;

                                DataSetList.Add(DataSetDef);
                            }
                        }
                    }
                }

                // Populate
                int CurrentNumOfProcesses = 1;
                // Unlike the packet loop, this one reports progress on every row, counting from 1.
                foreach (DataSetDef DataSetDef in DataSetList)
                {
                    // The destination's data set cache is invalidated before every insert so no
                    // stale entry outlives the table change.
                    destination_database_.Cache.Invalidate_DataSets();

                    if (m_Cancel)
                        break;

                    UpdateStatusCtrl("Populating tblDataSets - " + Convert.ToString(CurrentNumOfProcesses++) + "/" + Convert.ToString(DataSetList.Count));

                    // The `%uilDataSetID%` and `%%` markers are left for the identity command to
                    // handle. Execute returns the key the destination assigned to the new row.
                    IIdentityCommand idCmd = destination_database_.CreateIdentityCommand("INSERT INTO tblDataSets (%uilDataSetID%, uilSysProcID, uiwDataTypeID)" +
                        " " +
                        "VALUES (%%, " + DataSetDef.m_SysProcID + ", " + DataSetDef.m_DataTypeID + ")");
                    // The returned key is converted to a DataSetID and paired with the source id.
                    // Later lookups use this pair to translate old data set ids.
                    DataSetID NewDataSetID = new DataSetID(Convert.ToInt64(idCmd.Execute(tg.Trans)));
                    m_OldNewDataSetIDPairs.Add(DataSetDef.m_DataSetID, NewDataSetID);

                    // Sample event data sets get a Resolution of 1.
                    if (DataSetDef.m_DataTypeID == (long)ENUM_DATA_TYPE.SAMPLE_EVENT)
                    {
                        // Sample event data sets get one more UPDATE after the insert. The cache
                        // is invalidated again because the row changes a second time.
                        destination_database_.Cache.Invalidate_DataSets();
                        destination_database_.CreateSQLCommand("UPDATE tblDataSets SET Resolution = 1" +
                            " " +
                            "WHERE uilDataSetID = " + NewDataSetID).ExecuteNonQuery(tg.Trans);
                    }
                }
            }
            catch (Exception err)
            {
                // Errors are rewrapped with the method name, as in the other Populate methods.
                throw new Exception("Populate_tblDataSets - " + err.Message);
            }
        }
        /// <summary>
        /// Copies tblDescriptions, translating each device id through m_OldNewDeviceIDPairs and
        /// writing the text through CDescriptions.
        /// </summary>
        private void Populate_tblDescriptions(LorsaNor.TransGuard tg)
        {
            try
            {
                LogTraceMessage("Populate_tblDescriptions");

                UpdateStatusCtrl("Populating tblDescriptions");

                // An absent source table ends the method with nothing written.
                if (!IsSourceDbTableName("tblDescriptions"))
                {
                    return;
                }

                // Read
                List<DescriptionStruct> DescriptionList = new List<DescriptionStruct>();
                using (IDataReader oSQLReader = source_database_.CreateSQLCommand("SELECT * FROM tblDescriptions").ExecuteReader(null))
                {
                    while (oSQLReader.Read())
                    {
                        if (m_Cancel)
                            break;

                        DescriptionStruct Desc = new DescriptionStruct();
                        // The raw device id is wrapped as a DeviceID so it can be looked up in the
                        // old-to-new device map.
                        Desc.DeviceID = new DeviceID(Convert.ToInt64(oSQLReader["uilDeviceID"]));
                        if (!m_OldNewDeviceIDPairs.ContainsKey(Desc.DeviceID))
                        {
                            LogErrorMessage("Populate_tblDescriptions - Failed to find DeviceID");
                            if (!m_IgnoreProblems)
                                throw new Exception("Failed to find DeviceID");
                        }
                        else
                        {
                            Desc.DeviceID = m_OldNewDeviceIDPairs[Desc.DeviceID];
                            // The description type is read as a 16-bit value and cast straight to
                            // the enum. A number with no named member is kept as it is.
                            Desc.Type = (ENUM_TEXT_DESCRIPTION_EX)Convert.ToInt16(oSQLReader["eDescriptionType"]);
                            Desc.Description = Convert.ToString(oSQLReader["memoDescription"]);

                            DescriptionList.Add(Desc);
                        }
                    }
                }

                // Populate
                int CurrentNumOfProcesses = 1;
                // One CDescriptions instance over the destination serves every row. Each
                // SetDescription call receives tg.Trans.
                CDescriptions descFactory = new CDescriptions(destination_database_);
                foreach (DescriptionStruct Desc in DescriptionList)
                {
                    if (m_Cancel)
                        break;

                    UpdateStatusCtrl("Populating tblDescriptions - " + Convert.ToString(CurrentNumOfProcesses++) + "/" + Convert.ToString(DescriptionList.Count));

                    // Rows go through SetDescription rather than a direct INSERT, so how the
                    // destination stores them is decided by CDescriptions.
                    descFactory.SetDescription(tg.Trans, Desc.DeviceID, Desc.Type, Desc.Description);

                }
            }
            catch (Exception err)
            {
                // Errors are rewrapped with the method name prefixed.
                throw new Exception("Populate_tblDescriptions - " + err.Message);
            }
        }

        /// <summary>
        /// Copies tblPartitions. It first lists the partition ids, then reads each partition's full
        /// row separately, maps its device id, and creates and updates it in the destination.
        /// </summary>
        private void Populate_tblPartitions(LorsaNor.TransGuard tg)
        {
            try
            {
                LogTraceMessage("Populate_tblPartitions");

                UpdateStatusCtrl("Populating tblPartitions");


                // Read
                List<long> partitionIDs = new List<long>();
                // First pass: only the ids are read. This loop does not check m_Cancel.
                using (IDataReader oSQLReader = source_database_.CreateSQLCommand("SELECT uilPartitionID FROM tblPartitions").ExecuteReader(null))
                {
                    while (oSQLReader.Read())
                    {
                        partitionIDs.Add(Convert.ToInt64(oSQLReader["uilPartitionID"]));
                    }

                }
                List<PartitionDef> PartitionList = new List<PartitionDef>();
                // Second pass: one SELECT per id. The cancel check sits at the top of each
                // iteration.
                foreach (long nPartitionID in partitionIDs)
                {

                    if (m_Cancel)
                        break;
                    PartitionDef prt = new PartitionDef();
                    prt.m_nPartitionID = nPartitionID;
                    // The column list is built per partition because the last column's name
                    // depends on the source database type.
                    string strSQLSelect = "SELECT uilDeviceID, uibPartitionNumber, sPartitionName, eLoggingType, uiwDataWidth, uiwTimeInterval, uiwNumDataBlocks, uibDataInputPort, uibExtRangeFactor, eRecordingMode, uibSlateStatus, dtLastInterrogationTime, dtLastStorageTime, eReadingType, sReadingType, dtTimePartitionCreated, dtTimeTriggerEnabled, uiwLastInterrogatedDataBlock, ";
                    // SQL Server and Oracle sources keep this column under a name one character
                    // shorter, so the column name depends on the source database type.
                    if (source_database_.DatabaseType == DatabaseType.SQLServer || source_database_.DatabaseType == DatabaseType.Oracle)
                        strSQLSelect += "dtTimeLastInterrogatedDataBloc ";
                    else
                        strSQLSelect += "dtTimeLastInterrogatedDataBlock ";

                    // Each query selects exactly one partition by the id collected in the first
                    // pass.
                    strSQLSelect += "FROM tblPartitions WHERE uilPartitionID = " + nPartitionID;
                    using (IDataReader oSQLReader = source_database_.CreateSQLCommand(strSQLSelect).ExecuteReader(null))
                    {
                        // If no row comes back, prt keeps whatever the PartitionDef constructor
                        // set, and the DeviceID lookup below runs on that value.
                        if (oSQLReader.Read())
                        {

                            prt.m_nDeviceID = new DeviceID(Convert.ToInt64(oSQLReader["uilDeviceID"]));
                            // The partition name is trimmed but the reading type text is kept as
                            // stored.
                            prt.m_strPartitionName = Convert.ToString(oSQLReader["sPartitionName"]).Trim();
                            prt.m_strReadingType = Convert.ToString(oSQLReader["sReadingType"]);
                            // Numeric columns are narrowed with Convert.ToInt16, which throws
                            // OverflowException for values above 32767. The outer catch then turns
                            // that into a Populate_tblPartitions error.
                            prt.m_sTimeInterval = Convert.ToInt16(oSQLReader["uiwTimeInterval"]);
                            prt.m_sExtRangeFactor = Convert.ToInt16(oSQLReader["uibExtRangeFactor"]);
                            prt.m_sDataInputPort = Convert.ToInt16(oSQLReader["uibDataInputPort"]);
                            prt.m_sSlateStatus = Convert.ToInt16(oSQLReader["uibSlateStatus"]);
                            prt.m_sDataWidth = Convert.ToInt16(oSQLReader["uiwDataWidth"]);
                            prt.m_sNumDataBlocks = Convert.ToInt16(oSQLReader["uiwNumDataBlocks"]);
                            prt.m_sPartitionNumber = Convert.ToInt16(oSQLReader["uibPartitionNumber"]);
                            prt.m_sLastInterrogatedDataBlock = Convert.ToInt16(oSQLReader["uiwLastInterrogatedDataBlock"]);

                            // objColumn is reused for each nullable date column in turn.
                            Object objColumn = null;
                            if (source_database_.DatabaseType == DatabaseType.SQLServer || source_database_.DatabaseType == DatabaseType.Oracle)
                            {
                                objColumn = oSQLReader["dtTimeLastInterrogatedDataBloc"];
                                // A null date is replaced by the current time.
                                if (objColumn == null || objColumn is System.DBNull)
                                    prt.m_dtTimeLastInterrogatedDataBloc = DateTime.Now;
                                else
                                    prt.m_dtTimeLastInterrogatedDataBloc = Convert.ToDateTime(oSQLReader["dtTimeLastInterrogatedDataBloc"]);
                            }
                            else
                            {
                                // Same null handling as the branch above, reading the longer
                                // column name.
                                objColumn = oSQLReader["dtTimeLastInterrogatedDataBlock"];
                                if (objColumn == null || objColumn is System.DBNull)
                                {
                                    prt.m_dtTimeLastInterrogatedDataBloc = DateTime.Now;
                                }
                                else
                                    prt.m_dtTimeLastInterrogatedDataBloc = Convert.ToDateTime(oSQLReader["dtTimeLastInterrogatedDataBlock"]);
                            }
                            // Each null or DBNull date becomes DateTime.Now, so converted
                            // partitions carry the time of the conversion in place of missing
                            // dates.
                            objColumn = oSQLReader["dtTimePartitionCreated"];
                            if (objColumn == null || objColumn is System.DBNull)
                                prt.m_dtTimePartitionCreated = DateTime.Now;
                            else
                                prt.m_dtTimePartitionCreated = Convert.ToDateTime(oSQLReader["dtTimePartitionCreated"]);
                            objColumn = oSQLReader["dtLastInterrogationTime"];
                            if (objColumn == null || objColumn is System.DBNull)
                                prt.m_dtLastInterrogationTime = DateTime.Now;
                            else
                                prt.m_dtLastInterrogationTime = Convert.ToDateTime(oSQLReader["dtLastInterrogationTime"]);
                            objColumn = oSQLReader["dtLastStorageTime"];
                            if (objColumn == null || objColumn is System.DBNull)
                                prt.m_dtLastStorageTime = DateTime.Now;
                            else
                                prt.m_dtLastStorageTime = Convert.ToDateTime(oSQLReader["dtLastStorageTime"]);
                            objColumn = oSQLReader["dtTimeTriggerEnabled"];
                            if (objColumn == null || objColumn is System.DBNull)
                                prt.m_dtTimeTriggerEnabled = DateTime.Now;
                            else
                                prt.m_dtTimeTriggerEnabled = Convert.ToDateTime(oSQLReader["dtTimeTriggerEnabled"]);

                            // The three enum fields are cast from 16-bit values with no range
                            // check.
                            prt.m_eRecordingMode = (ENUM_PART_RECORDING_MODE_EX)(Convert.ToInt16(oSQLReader["eRecordingMode"]));
                            prt.m_eLoggingType = (ENUM_PART_LOGGING_TYPE_EX)(Convert.ToInt16(oSQLReader["eLoggingType"]));
                            prt.m_eReadingType = (ENUM_PORT_TYPE)(Convert.ToInt16(oSQLReader["eReadingType"]));
                        }
                    }
                    // The device id lookup runs for every partition, whether or not a row was
                    // read. An unmapped id throws unless problems are ignored, in which case the
                    // partition is dropped.
                    if (!m_OldNewDeviceIDPairs.ContainsKey(prt.m_nDeviceID))
                    {
                        LogErrorMessage("Populate_tblPartitions - Failed to find DeviceID");
                        if (!m_IgnoreProblems)
                            throw new Exception("Failed to find DeviceID");
                    }
                    else
                    {
                        prt.m_nDeviceID = m_OldNewDeviceIDPairs[prt.m_nDeviceID];
                        PartitionList.Add(prt);
                    }

                }

                // Populate
                int CurrentNumOfProcesses = 1;
                // A single CPartitions instance over the destination handles every insert and
                // update.
                CPartitions partitionFactory = new CPartitions(destination_database_);
                foreach (PartitionDef Partition in PartitionList)
                {
                    // A local copy is needed because a foreach variable cannot be passed by ref.
                    PartitionDef prt = Partition;
                    // Status is shown before the cancel check, so the last message may name a
                    // partition that was never written.
                    UpdateStatusCtrl("Populating tblPartitions - " + Convert.ToString(CurrentNumOfProcesses++) + "/" + Convert.ToString(PartitionList.Count));
                    if (m_Cancel)
                        break;
                    // CreatePartition takes prt by ref, and UpdatePartition then uses that same
                    // object. Any values the create sets on prt reach the update, so the two calls
                    // must stay in this order.
                    partitionFactory.CreatePartition(tg.Trans, ref prt);
                    partitionFactory.UpdatePartition(tg.Trans, prt);
                }
            }
            catch (Exception err)
            {
                // The inner message is kept and prefixed with the method name.
                throw new Exception("Populate_tblPartitions - " + err.Message);
            }
        }

        #endregion
    }

}
