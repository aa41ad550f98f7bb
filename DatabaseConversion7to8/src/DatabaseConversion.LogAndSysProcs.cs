/*
 * Copies log entries and system-processor records from the source database into the destination
 * through the caller's transaction, and settles which data type each consolidated data type maps
 * to. Populate_tblLog inserts each log row with placeholder text and then sets its description and
 * user through bound parameters. Populate_tblSysProcs reads every source sysproc ID, loads each
 * row, swaps its module device ID for a destination unit ID via m_ModuleDeviceIDUnitIDPairs, and
 * assigns qualifiers by type or by name. It then creates the destination rows, records old-to-new
 * IDs in m_OldNewSysProcIDPairs, and fills m_DataTypeConsolidationMap through
 * GetDataTypeBySubQual, creating a data type for each entry still marked -1. Both populate methods
 * stop early when m_Cancel is set and expect the unit and quantity ID maps to be filled before
 * they run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LorsaNor;
using Utility;

namespace DatabaseConversion7to8
{
    public partial class DatabaseConversion : IDisposable
    {
        #region tblLog functions

        /// <summary>
        /// Runs inside the caller's transaction; any failure comes back as a plain Exception whose
        /// message is prefixed with the method name, so the caller decides whether the work done so
        /// far is kept.
        /// </summary>
        private void Populate_tblLog(TransGuard tg)
        {
            try
            {
                LogTraceMessage("Populate_tblLog");
                UpdateStatusCtrl("Populating tblLog");

                // A source database without tblLog is not an error; the method simply writes
                // nothing.
                if (!IsSourceDbTableName("tblLog"))
                    return;

                // Starts at 1 because the counter is shown before it is incremented, so 250
                // entries report "1/250" through "250/250".
                int nPos = 1;
                CLog log = new CLog(source_database_);

                // Loads every source entry into memory at once, which is also what gives the total
                // shown in the progress text.
                CLogDataEx[] log_entries = log.GetLogEntries(null);
                foreach (CLogDataEx cLogData in log_entries)
                {
                    // Cancelling stops at the next entry; rows already inserted stay in the
                    // transaction.
                    if (m_Cancel)
                        break;

                    UpdateStatusCtrl("Populating tblLog - " +
                        Convert.ToString(nPos++) + "/" +
                        Convert.ToString(log_entries.Length));

                    // Inserts the row with the description as NULL and the user as an empty
                    // string, keeping only numeric and date values in the SQL text; the returned
                    // identity is the key that the UPDATE below uses to find this row again.
                    long lNodeID = destination_database_.CreateIdentityCommand("INSERT INTO tblLog (" +
                        " %uilNodeID%" +
                        ", eType" +
                        ", eSubType" +
                        ", eLogType" +
                        ", sDescription" +
                        ", dTimeStamp" +
                        ", sUser" +
                        ") VALUES (" +
                        "%%" +
                        ", " + ((int)cLogData.m_eType).ToString() +
                        ", " + ((int)cLogData.m_eSubType).ToString() +
                        ", " + ((int)cLogData.m_eLogType).ToString() +
                        ", NULL" +
                        ", " + destination_database_.FormatDate(cLogData.m_dtLog) +
                        ", ''" +
                        ")").Execute(tg.Trans);

                    // Named parameter markers are produced by the destination database so their
                    // syntax matches its provider.
                    string paramDesc = destination_database_.FormatParameter("stringparam");
                    string paramUser = destination_database_.FormatParameter("userparam");

                    // Description and user text are bound as parameters rather than spliced into
                    // the statement, so quotes or other special characters in the text cannot
                    // alter the SQL.
                    ISQLCommand desc_command = destination_database_.CreateSQLCommand(
                        "UPDATE tblLog SET " +
                        "sDescription = " + paramDesc +
                        ", sUser = " + paramUser +
                        " WHERE uilNodeID =" + lNodeID.ToString());

                    desc_command.AddString(paramDesc, cLogData.m_strLogDesc);
                    // A null user is written as an empty string, matching the value the INSERT
                    // above put in.
                    desc_command.AddString(paramUser, cLogData.m_strUser ?? "");
                    desc_command.ExecuteNonQuery(tg.Trans);
                }

            }
            catch (Exception err)
            {
                // Only the message is carried over, so the original exception type and stack trace
                // are not kept.
                throw new Exception("Populate_tblLog - " + err.Message);
            }
        }

        #endregion

        /// <summary>
        /// Works in three passes: read all source IDs, build the destination records in memory,
        /// then create them; a final pass creates missing data types. Errors are rewrapped with the
        /// method name prefixed.
        /// </summary>
        private void Populate_tblSysProcs(TransGuard tg)
        {
            try
            {
                LogTraceMessage("Populate_tblSysProcs");
                UpdateStatusCtrl("Populating tblSysProcs");

                // Cleared first so that after this call the map holds only the pairs created by
                // this run.
                m_OldNewSysProcIDPairs.Clear();

                // Get the tblSysProcs entries in the source database

                int nPos = 0;
                List<SysProcID> old_sysproc_ids = new List<SysProcID>();
                string sql_command = "SELECT uilSysProcID FROM tblSysProcs";
                using (IDataReader reader = source_database_.CreateSQLCommand(
                    sql_command).ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        if (m_Cancel)
                            break;

                        // Throttles status updates: the first 100 rows each report, then only
                        // every hundredth, so nPos 0 to 99 show "1" to "100", and after that nPos
                        // 100 and 200 show "101" and "201".
                        if (nPos < 100 || nPos % 100 == 0)
                            UpdateStatusCtrl("Reading tblSysProcs - " + Convert.ToString(nPos + 1));
                        nPos++;

                        // IDs are collected before any row is loaded so that the reader is closed
                        // before the per-ID queries below open their own readers.
                        old_sysproc_ids.Add(new SysProcID(Convert.ToInt64(reader["uilSysProcID"])));
                    }
                }

                // Build up some meta-info about the sysprocs.

                // Maps old_sysproc_id -> old_data_type_id
                Dictionary<SysProcID, DataTypeID> sysproc_id_datatype_type_mapping = new Dictionary<SysProcID, DataTypeID>();
                // The sysproc-to-data-type map is only needed when some data types must be
                // identified, so tblDataSets is read only in that case.
                if (m_DataTypesToIdentify.Count > 0)
                {
                    sql_command = "SELECT * FROM tblDataSets";
                    using (IDataReader reader = source_database_.CreateSQLCommand(sql_command).ExecuteReader(null))
                    {
                        while (reader.Read())
                        {
                            SysProcID dataSetSysProcID = new SysProcID(Convert.ToInt64(reader["uilSysProcID"]));
                            DataTypeID dataTypeID = new DataTypeID(Convert.ToInt64(reader["uiwDataTypeID"]));
                            // Dictionary.Add throws if two data sets share a uilSysProcID, and the
                            // catch below turns that into a failure of the whole method.
                            sysproc_id_datatype_type_mapping.Add(dataSetSysProcID, dataTypeID);
                        }
                    }
                }


                // Collect a list of SysProcs from tblSysProcs to be created.

                List<CSysProcDataEx> sysprocs_to_create = new List<CSysProcDataEx>();
                // Same throttle as the reading loop, now showing a total, for example "101/2500".
                nPos = 0;
                foreach (SysProcID nSysProcID in old_sysproc_ids)
                {

                    if (m_Cancel)
                        break;

                    if (nPos < 100 || nPos % 100 == 0)
                        UpdateStatusCtrl("Reading tblSysProcs - " + Convert.ToString(nPos + 1) + "/" + old_sysproc_ids.Count.ToString());
                    nPos++;

                    CSysProcDataEx cSysProcData;

                    // Fills cSysProcData from the source row; at this point m_UnitID holds the
                    // source uilModuleDeviceID, not a destination unit.
                    GetSourceSysProcBySysProcID(null, nSysProcID, out cSysProcData);

                    // A module device with no mapped unit stops the whole conversion unless
                    // m_IgnoreProblems is set, in which case the error is logged and only this
                    // sysproc is skipped.
                    if (!m_ModuleDeviceIDUnitIDPairs.ContainsKey(cSysProcData.m_UnitID))
                    {
                        LogErrorMessage("Populate_tblSysProcs - Failed to find ModuleDeviceID");
                        if (!m_IgnoreProblems)
                            throw new Exception("Failed to find ModuleDeviceID");
                        continue;
                    }
                    // Replaces the source module device ID with the destination unit ID that
                    // CreateSysProcOnUnitID needs below.
                    cSysProcData.m_UnitID = m_ModuleDeviceIDUnitIDPairs[cSysProcData.m_UnitID];

                    // Query sysprocs get their qualifiers from their name; every other type is
                    // mapped from its sysproc type by the switch in
                    // GetSysProcTypeQualifiersByType.
                    if (cSysProcData.m_eSysProcType == ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_QUERY)
                        GetSysProcTypeQualifiersByName(ref cSysProcData);
                    else
                        GetSysProcTypeQualifiersByType(ref cSysProcData);

                    sysprocs_to_create.Add(cSysProcData);
                }

                // Placeholder value; CreateSysProcOnUnitID overwrites it through its out parameter
                // on every iteration.
                SysProcID sysProcID = new SysProcID(0);
                CSysProcs sysprocs = new CSysProcs(destination_database_);
                nPos = 0;

                // Create new SysProcs.

                foreach (CSysProcDataEx cSysProcData in sysprocs_to_create)
                {
                    if (m_Cancel)
                        break;

                    // Same throttle as above; a sysproc skipped for a missing unit is not counted,
                    // so the total here can be lower than the reading total.
                    if (nPos < 100 || nPos % 100 == 0)
                        UpdateStatusCtrl("Updating tblSysProcs - " + Convert.ToString(nPos + 1) + "/" + sysprocs_to_create.Count.ToString());
                    nPos++;

                    CSysProcDataEx cSysProcDataEx = cSysProcData;

                    // Creates the destination row on the mapped unit and returns its new ID, which
                    // must exist before SetSysProc can write the remaining fields.
                    sysprocs.CreateSysProcOnUnitID(tg.Trans, cSysProcDataEx.m_UnitID, out sysProcID);

                    // Records the pair from the source ID to the new ID; a duplicate source ID
                    // would make Add throw, which the catch turns into a method failure.
                    m_OldNewSysProcIDPairs.Add(cSysProcData.m_nSysProcID, sysProcID);

                    // The record is given its new ID before SetSysProc writes it to the
                    // destination.
                    cSysProcDataEx.m_nSysProcID = sysProcID;

                    sysprocs.SetSysProc(tg.Trans, sysProcID, ref cSysProcDataEx);


                    // Update the DataType mapping with the new sysproc id.

                    if (m_DataTypesToIdentify.Count > 0 &&
                        sysproc_id_datatype_type_mapping.ContainsKey(cSysProcData.m_nSysProcID))
                    {
                        // Check to see if this sys proc is using one of the data types
                        // we need to remap.

                        bool bUsingDataType = false;
                        // The data type used by this sysproc's data set in the source database.
                        DataTypeID dataTypeID = sysproc_id_datatype_type_mapping[cSysProcData.m_nSysProcID];
                        // Checks whether that data type is one of those listed in
                        // m_DataTypesToIdentify.
                        foreach (DataTypeDef dataTypeDef in m_DataTypesToIdentify)
                        {
                            if (dataTypeDef.id == dataTypeID)
                            {
                                bUsingDataType = true;
                                break;
                            }
                        }

                        if (bUsingDataType)
                        {
                            // Yep, it's using one of the data types that will be remapped,
                            // so update the map with our new sysproc id for this sysproc.

                            foreach (KeyValuePair<DataTypeID, DataTypeConversionInfo> kvp 
                                in m_DataTypeConsolidationMap)
                            {
                                // Finds the consolidation entry for this data type;
                                // DataTypeConversionInfo must be a class, since its field is
                                // changed through kvp.Value.
                                if (kvp.Key == dataTypeID)
                                {
                                    // Only an unset value of 0 is replaced, so the first sysproc
                                    // met for a data type decides its target; GetDataTypeBySubQual
                                    // returns -1 for sub-qualifiers it does not handle, which the
                                    // pass below treats as needing a new data type.
                                    if (kvp.Value.NewDataType == 0)
                                        kvp.Value.NewDataType = GetDataTypeBySubQual(cSysProcData.m_eSubQualifier);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Create any datatypes we need to.

                if (m_DataTypesToIdentify.Count > 0)
                {
                    // Runs after every sysproc has been created, so each NewDataType has been set
                    // by the loop above wherever a sysproc could supply one.
                    DataType dataTypeManager = new DataType(destination_database_);
                    foreach (KeyValuePair<DataTypeID, DataTypeConversionInfo> kvp 
                        in m_DataTypeConsolidationMap)
                    {
                        // Always create any data type that was mapped to a non-existant
                        // data type.

                        if (kvp.Value.NewDataType == -1)
                        {
                            bool found = false;
                            DataTypeDef dataTypeDef = new DataTypeDef();

                            // Reads the source definition of the data type being consolidated,
                            // keyed by its old ID.
                            string sql_statement = "SELECT * FROM tblDataTypes WHERE uiwDataTypeID = " + kvp.Key.ToString();
                            using (IDataReader reader = source_database_.CreateSQLCommand(
                                sql_statement).ExecuteReader(null))
                            {
                                if (reader.Read())
                                {
                                    dataTypeDef.elnonoQuantityID_ = new ElnonoQuantityID(Convert.ToInt64(reader["uilElnonoQuantityID"]));
                                    // The data type is only rebuilt when its quantity has a
                                    // destination counterpart; otherwise found stays false and the
                                    // entry keeps -1.
                                    if (m_OldNewElnonoQuantityIDPairs.ContainsKey(dataTypeDef.elnonoQuantityID_))
                                    {
                                        dataTypeDef.elnonoQuantityID_ = m_OldNewElnonoQuantityIDPairs[dataTypeDef.elnonoQuantityID_];
                                        // The definition keeps the old data type ID, label and
                                        // units label; only the quantity ID is switched to its
                                        // destination value.
                                        dataTypeDef.id = new DataTypeID(Convert.ToInt64(reader["uiwDataTypeID"]));
                                        dataTypeDef.dataLabel = Convert.ToString(reader["sDataLabel"]);
                                        dataTypeDef.unitsLabel = Convert.ToString(reader["sOriginalUnitsLabel"]);
                                        dataTypeDef.type_ = DataTypeType.DATA;
                                        found = true;
                                    }
                                }
                            }

                            if (found)
                            {
                                // The ID returned by Create replaces the -1, so later stages can
                                // map the old data type to this new one.
                                kvp.Value.NewDataType = dataTypeManager.Create(tg.Trans, ref dataTypeDef);
                            }
                        }

                    }
                }

            }
            catch (Exception err)
            {
                throw new Exception("Populate_tblSysProcs - " + err.Message);
            }

        }

        /// <summary>
        /// Maps a sub-qualifier to the data type ID it produces; any value without a case falls
        /// through to -1, which callers read as no matching data type.
        /// </summary>
        public DataTypeID GetDataTypeBySubQual(ENUM_SUB_QUAL subQual)
        {
            switch (subQual)
            {
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_LOOK_BIN:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_LOOK_BIN);

                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SAMPLE_TIME:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SAMPLE_TIME);

                case ENUM_SUB_QUAL.VELOCITY_SENSOR:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_TRAIN_SPEED);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SOLAR_ANGLE:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_TRAIN_SPEED);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SKY_DIFFUSE:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_TRAIN_SPEED);

                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_ALTITUDE:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_ALTITUDE);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SERIAL_NUMBER:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SERIAL_NUMBER);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_RAIN_WATER_DEPTH:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_RAIN_WATER_DEPTH);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SNOW_WATER_DEPTH:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SNOW_WATER_DEPTH);

                case ENUM_SUB_QUAL.TEMP_SENSOR:
                    return new DataTypeID(ENUM_DATA_TYPE.TEMPERATURE);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_VIBRATION_LEVEL:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_VIBRATION_LEVEL);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_AT_LIMIT:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_AT_LIMIT);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_OUT_OF_LIMIT:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_OUT_OF_LIMIT);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_INSIDE_LIMIT:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_INSIDE_LIMIT);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_DISCRETE:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_DISCRETE);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_GPS_NORTHING:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_GPS_NORTHING);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_LOGGING_RATE:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_LOGGING_RATE);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_RECORD_SPEED:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_RECORD_SPEED);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_ON:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_ON);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_OFF:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_OFF);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_ASF_ON:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_ASF_ON);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_ASF_OFF:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_ASF_OFF);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SPEED:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SPEED);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_EDC_TOP_ON:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_EDC_TOP_ON);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_EDC_TOP_OFF:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_EDC_TOP_OFF);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_EDC_BOT_ON:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_EDC_BOT_ON);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_EDC_BOT_OFF:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_EDC_BOT_OFF);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXP_DATA_COLLECTION_STATUS:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXP_DATA_COLLECTION_STATUS);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SMS_ROTATIONAL_SPEED:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SMS_ROTATIONAL_SPEED);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SMS_NOZZLE_SPEED:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SMS_NOZZLE_SPEED);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SMS_NOZZLE_LOGGING_INTERVAL:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SMS_NOZZLE_LOGGING_INTERVAL);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SMS_NOZZLE_LOGGING_INTERVAL_ON:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SMS_NOZZLE_LOGGING_INTERVAL_ON);
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SMS_NOZZLE_POSITION:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_SMS_NOZZLE_POSITION);

                // temperature subquals all go to the same datatype
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_FAST_TEMP_AVG:
                // All sixteen fast, slow and internal temperature sub-qualifiers share the
                // TEMPERATURE data type, the same one TEMP_SENSOR maps to.
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_FAST_TEMP_RMS:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_FAST_TEMP_MAX:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_FAST_TEMP_MIN:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_FAST_TEMP_PEAK_TO_PEAK:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_FAST_TEMP_STD_DEV:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_FAST_TEMP_VARIANCE:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SLOW_TEMP_AVG:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SLOW_TEMP_RMS:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SLOW_TEMP_MAX:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SLOW_TEMP_MIN:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SLOW_TEMP_PEAK_TO_PEAK:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SLOW_TEMP_STD_DEV:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_SLOW_TEMP_VARIANCE:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_INTERNAL_TEMP_AVG:
                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_INTERNAL_TEMP_RMS:
                    return new DataTypeID(ENUM_DATA_TYPE.TEMPERATURE);

                case ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXPERIMENTAL_EVENT:
                    return new DataTypeID(ENUM_DATA_TYPE.DATA_TYPE_EXPERIMENTAL_EVENT);
            }

            // Reached for every sub-qualifier not listed, for example NO_SUB_TYPE, giving -1.
            return new DataTypeID(-1);
        }

        /// <summary>
        /// Reads one source tblSysProcs row into a new record; returns true when the row exists and
        /// false when it does not, in which case the out record is left as freshly constructed.
        /// </summary>
        private bool GetSourceSysProcBySysProcID(
            IDatabaseTransaction trans,
            SysProcID ID,
            out CSysProcDataEx cSysProcData)
        {
            // Assigned before the query so the out parameter is set on every path, including the
            // not-found path.
            cSysProcData = new CSysProcDataEx();

            try
            {
                // The ID is formatted directly into the SQL; the caller passes a null transaction,
                // so the read runs outside any transaction.
                using (IDataReader reader = source_database_.CreateSQLCommand(
                    "SELECT * FROM tblSysProcs WHERE uilSysProcID = " + ID.ToString()).ExecuteReader(trans))
                {
                    if (reader.Read())
                    {
                        cSysProcData.m_nSysProcID = new SysProcID(Convert.ToInt64(reader["uilSysProcID"]));
                        cSysProcData.m_UnitID = new UnitID(Convert.ToInt64(reader["uilModuleDeviceID"]));
                        // Convert.ToInt16 throws OverflowException if the stored value does not
                        // fit in 16 bits, which the catch rewraps with this method's name.
                        cSysProcData.m_sOmegaSPID = Convert.ToInt16(reader["uiwOmegaSPID"]);
                        cSysProcData.m_sOmegaSPQueueID = Convert.ToInt16(reader["uiwOmegaSPQueueID"]);
                        // Trimmed so that padded names from fixed-width columns compare cleanly.
                        cSysProcData.m_strSysProcName = Convert.ToString(reader["sSysProcName"]).Trim();
                        cSysProcData.m_eSysProcType = (ENUM_SYS_PROC_TYPE_EX)Convert.ToInt16(reader["eSysProcType"]);

                        string sConfigFile = Convert.ToString(reader["memoConfigFile"]).Trim();
                        // A config text that is empty after trimming is stored as null, so " " and
                        // "" both become null; the same rule applies to the calibration and
                        // auxiliary data files below.
                        cSysProcData.m_strConfigFile = sConfigFile.Length > 0 ? sConfigFile : null;

                        string sCalibFile = Convert.ToString(reader["memoCalibFile"]).Trim();
                        cSysProcData.m_strCalibFile = sCalibFile.Length > 0 ? sCalibFile : null;

                        string sAuxDataFile = Convert.ToString(reader["memoAuxDataFile"]).Trim();
                        cSysProcData.m_strAuxDataFile = sAuxDataFile.Length > 0 ? sAuxDataFile : null;

                        cSysProcData.m_bIsPresent = Convert.ToBoolean(reader["bIsPresent"]);
                        return true;
                    }
                }
            }
            catch (Exception err)
            {
                // Only the message is kept, prefixed with this method's name; Populate_tblSysProcs
                // then prefixes its own name as well.
                throw new Exception("GetSourceSysProcBySysProcID - " + err.Message);
            }

            return false;
        }

        /// <summary>
        /// Sets the primary and sub qualifiers from the sysproc type; every path returns true, so
        /// the result never signals failure.
        /// </summary>
        private bool GetSysProcTypeQualifiersByType(ref CSysProcDataEx sysProcData)
        {
            switch (sysProcData.m_eSysProcType)
            {
                // Types with no qualifying meaning get TYPE_SYS_PROC_NONE and NO_SUB_TYPE, which
                // GetDataTypeBySubQual maps to -1.
                case ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_UNKNOWN:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_FFT:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_FFT;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_TRIGGER:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TRIGGER_SYS_PRO;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_ORDER:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_ORDER;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_ORDERTRACK:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_LOOKPERIOD:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_CHARACTERISTIC;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_LOOKBIN:
                    // Look-bin and waveform types both become waveform sysprocs; their
                    // sub-qualifiers later map to the LOOK_BIN and SAMPLE_TIME data types.
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_WAVEFORM;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_LOOK_BIN;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_WAVEFORM:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_WAVEFORM;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_SAMPLE_TIME;
                    break;
                case ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_VELOCITY:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_WAVEFORM;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.VELOCITY_SENSOR;
                    break;
                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_FAST_TEMPERATURE:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_WAVEFORM;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_RAIN_WATER_DEPTH;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_LOOKANGLE:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_VECTORSPEED_ACCELERATION:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_VECTOR_TAMI_TIMESTAMP:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_QUERY:
                    // Query sysprocs are left unchanged here; Populate_tblSysProcs sends them to
                    // GetSysProcTypeQualifiersByName instead.
                    return true; // look up names

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_EXTERNAL_FFT:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_ORDER;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_VELOCITY_SPECTRUM;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_EXTERNAL_FFT_PRESSURE:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_ORDER;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_FFT_ACCELERATION;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_LOOKVECTOR:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_VECTOR;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_SCALARLOOK:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_SCALAR;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_LOOKSTATUS:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_DISCRETE:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_DISCRETE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_SCALARSAMPLESPEC:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_WAVEFORM;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_FAST_TEMP_AVG;
                    break;
                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_SCALARSAMPLETIME:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;
                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_VECTORTRAJECTORY:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;
                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_VECTORSPEED:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_VECTORSPEED;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;
                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_GPS:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_GPS;
                    // GPS gets its own primary and sub qualifier pair.
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_GPS;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_SCALARSPEED:
                    // The SPEED sub-qualifier set here later maps to DATA_TYPE_SPEED in
                    // GetDataTypeBySubQual.
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_LOOKAMOUNT;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_SPEED;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_LOOKLOGGING_RATE:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_WAVEFORM;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_LOGGING_RATE;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_EXPERIMENTAL_EVENT:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_WAVEFORM;
                    // Matches the EXPERIMENTAL_EVENT case in GetDataTypeBySubQual, so these
                    // sysprocs resolve to the experimental event data type.
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.TYPE_SUB_QUAL_EXPERIMENTAL_EVENT;
                    break;

                case ENUM_SYS_PROC_TYPE_EX.TYPE_SYS_PROC_SCALARTAMI_TIMESTAMP:
                    sysProcData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.TYPE_SYS_PROC_NONE;
                    sysProcData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                    break;

                default:
                    // Unlisted types keep whatever qualifiers the record already had, which for a
                    // freshly loaded record are the defaults from its constructor.
                    return true; // Just drop it

            }
            return true;
        }

    }
}
