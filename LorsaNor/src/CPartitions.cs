/*
 * Stores and reads partition rows of tblPartitions, each tied to a device ID and a partition
 * number, by building SQL text and running it through the connection under a transaction the
 * caller supplies. Creation first checks that the device and number pair has no row, then inserts
 * it; one overload copies the new identity back into the caller's definition. Reads come in two
 * shapes, CPartitionDataEx keyed by device and number and PartitionDef keyed by partition ID, and
 * the updates follow the same split. SetPartition and SetPartitionInterrogation write separate
 * column sets of the same row. Every public method catches its own exceptions, logs them, and
 * reports failure through a bool or a list plus the shared m_eError field that GetError exposes.
 */
#region Using directives

using System;
using System.Data;
using System.Collections.Generic;
using Utility;
using System.Linq;

#endregion

namespace LorsaNor
{
	/// <summary>
	/// Data-access class for partitions that keeps no cached rows, so each call goes to the
	/// database; the only state kept between calls is the last error code.
	/// </summary>
	public class CPartitions : DataAccessBase
	{
		/// <summary>
		/// Last error code set by a failing method. No method here resets it on success, so it can
		/// still hold an older failure after a later call succeeds; read it only right after a call
		/// returned false. Before any failure it holds the enum's default value.
		/// </summary>
		ENUM_ERR_EX m_eError;

        /// <summary>
        /// Returns m_eError as it stands, which may come from any earlier failed call on this
        /// instance.
        /// </summary>
        public ENUM_ERR_EX GetError()
        {
            return m_eError;
        }

        /// <summary>
        /// Passes the connection to DataAccessBase; the methods below build every command from conn
        /// and run it under the transaction each call receives.
        /// </summary>
        public CPartitions(IDatabaseConnection conn)
            : base(conn)
        { }
        #region tblPartitions Table

        #region Insert Query
        /// <summary>
        /// Inserts a row for the device and partition number and returns true when the identity
        /// command gives a positive ID. The new ID itself is dropped here, unlike in the
        /// PartitionDef overload. Only the two key columns are written.
        /// </summary>
        public bool CreatePartition(IDatabaseTransaction trans, DeviceID nDeviceID, int sPartitionNumber)
        {
            bool bRet = false;

            try
            {
                // IsCreatePartition returns false both when a row already exists and when its own
                // query throws, so either case ends here as ERR_DM_PARTITION_EXISTS and no insert
                // runs.
                if (IsCreatePartition(trans, nDeviceID, sPartitionNumber))
                {
                    // Execute's long result is treated as the new row's identity; a positive value
                    // means the insert produced an ID.
                    long nIDEntity = conn.CreateIdentityCommand("INSERT INTO tblPartitions (%uilPartitionID%, uilDeviceID,uibPartitionNumber) " +
                                            "VALUES (%%, " + nDeviceID.ToString() + ", " + sPartitionNumber.ToString() + ")").Execute(trans);

                    // A zero or negative ID is reported with the find-failed code, not with the
                    // insert-failed code that the catch sets for exceptions.
                    if (nIDEntity <= 0)
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                        Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                    }
                    else
                    {
                        bRet = true;
                    }
                }
                else
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_PARTITION_EXISTS;
                    Logger.LogError("ERR_DM_PARTITION_EXISTS");
                }
            }
            catch (Exception ex)
            {
                // Exceptions from building or running the insert land here; those from the
                // existence query were already caught inside IsCreatePartition and never reach
                // this catch.
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
            }
            return bRet;
        }

        /// <summary>
        /// Puts partition into a database if the device + partition number combination does not yet exist. Otherwise returns false.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="cPartDef">Partition definition</param>
        /// <returns></returns>
        public bool CreatePartition(IDatabaseTransaction trans, ref PartitionDef cPartDef)
        {
            bool bRet = false;

            try
            {
                // Same check-then-insert as the other overload, keyed by the definition's device
                // ID and partition number; only those two fields are stored, and the rest of
                // cPartDef is not written.
                if (IsCreatePartition(trans, cPartDef.m_nDeviceID, cPartDef.m_sPartitionNumber))
                {
                    long nIDEntity = conn.CreateIdentityCommand("INSERT INTO tblPartitions (%uilPartitionID%, uilDeviceID,uibPartitionNumber) " +
                                            "VALUES (%%, " + cPartDef.m_nDeviceID.ToString() + ", " + cPartDef.m_sPartitionNumber.ToString() + ")").Execute(trans);
                                
                    if (nIDEntity <= 0)
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                        Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                    }
                    else
                    {
                        // Copying the identity into the ref parameter lets the caller pass
                        // cPartDef straight on to UpdatePartition or to the ID-based GetPartition,
                        // both of which key on m_nPartitionID.
                        cPartDef.m_nPartitionID = nIDEntity;
                        bRet = true;
                    }
                }
                else
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_PARTITION_EXISTS;
                    Logger.LogError("ERR_DM_PARTITION_EXISTS");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
            }
            return bRet;
        }

        #endregion

        #region Find Query
        /// <summary>
        /// Returns true only when no row matches the device and partition number, meaning a new
        /// partition may be created. It sets no error code itself; a query exception is logged and
        /// yields false, the same result as an existing row.
        /// </summary>
        private bool IsCreatePartition(IDatabaseTransaction trans, DeviceID nDeviceID, int sPartitionNumber)
        {

            bool bRet = false;

            try
            {

                using (IDataReader dbRead = conn.CreateSQLCommand("SELECT * FROM tblPartitions WHERE uilDeviceID = "
                                                + nDeviceID.ToString() + " and uibPartitionNumber = " + sPartitionNumber.ToString()).ExecuteReader(trans))
                {

                    // Only the presence of a first row matters, and the selected columns are never
                    // read. Two or more matching rows give the same false result as one.
                    if (dbRead.Read() == false)
                    {
                        bRet = true;
                    }
                }
                if (bRet == false)
                {
                    Logger.LogError("ERR_DM_PARTITION_NOT_FOUND");
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            return bRet;
        }
        #endregion

        #region Delete Query
        /// <summary>
        /// Deletes every row for the device and partition number, then counts what remains under
        /// the same transaction. Success means zero rows are left, so deleting a partition that
        /// never existed also returns true.
        /// </summary>
        public bool DeletePartition(IDatabaseTransaction trans, DeviceID nDeviceID, int sPartitionNumber)
        {

            bool bRet = false;
            try
            {

                conn.CreateSQLCommand("DELETE FROM tblPartitions WHERE uilDeviceID = "
                                                + nDeviceID.ToString() + " and uibPartitionNumber = " + sPartitionNumber.ToString()).ExecuteNonQuery(trans);

                // The recount confirms the delete, and ExecuteNonQuery's affected-row count is not
                // used. A nonzero count, for example 1 row left after the delete, is reported as
                // ERR_DM_DATABASE_FIND_FAILED.
                if (Convert.ToInt32(conn.CreateSQLCommand("SELECT COUNT(*) FROM tblPartitions WHERE uilDeviceID = "
                                                + nDeviceID.ToString() + " and uibPartitionNumber = " + sPartitionNumber.ToString()).ExecuteScalar(trans)) != 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_QUERY_FAILED");
                }
                else
                {
                    bRet = true;
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bRet;
        }

        #endregion

        #region Find Query
        /// <summary>
        /// Counts the device's rows into nNumPartitions, which is zeroed first so it reads 0 on
        /// every failure path. A device with no partitions is not a failure: the method logs a
        /// warning and returns true with a count of 0.
        /// </summary>
        public bool GetNumPartitions(IDatabaseTransaction trans, DeviceID nDeviceID, ref int nNumPartitions)
        {
            bool bRet = false;
            nNumPartitions = 0;

            try
            {
                ISQLCommand dCmd = conn.CreateSQLCommand("SELECT COUNT(*) FROM tblPartitions WHERE uilDEviceID = " + nDeviceID.ToString());
                // Convert.ToInt32 throws on a non-numeric scalar, and the catch reports that as a
                // find failure. A negative count is handled below as an error too.
                nNumPartitions = Convert.ToInt32(dCmd.ExecuteScalar(trans));
                if (nNumPartitions < 0)
                {
                    nNumPartitions = 0;
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_QUERY_FAILED for DeviceID " + nDeviceID.ToString());
                }
                else if (nNumPartitions == 0)
                {
                    Logger.LogError("WRN_DM_PARTTIONS_NOT_FOUND for DeviceID " + nDeviceID.ToString());
                    bRet = true;
                }
                else
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                nNumPartitions = 0;
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bRet;
        }
        #endregion

        #region Find Query

        /// <summary>
        /// Fills an existing CPartitionDataEx from the first row for the device and partition
        /// number. uilPartitionID, uilDeviceID, uibPartitionNumber and uibSlateStatus are selected
        /// but not copied, so this method sets nothing from them.
        /// </summary>
        public bool GetPartition(IDatabaseTransaction trans, DeviceID nDeviceID, int sPartitionNumber, ref CPartitionDataEx cPartitionData)
        {

            bool bRet = false;

            try
            {
                using (IDataReader dbRead = conn.CreateSQLCommand("SELECT uilPartitionID, uilDeviceID, uibPartitionNumber, sPartitionName, eLoggingType, uiwDataWidth, uiwTimeInterval, uiwNumDataBlocks, uibDataInputPort, uibExtRangeFactor, eRecordingMode, uibSlateStatus, dtLastInterrogationTime, dtLastStorageTime, eReadingType, sReadingType, dtTimePartitionCreated, dtTimeTriggerEnabled, uiwLastInterrogatedDataBlock, dtTimeLastInterrogatedDataBloc FROM tblPartitions WHERE uilDeviceID = " + nDeviceID.ToString() + " and uibPartitionNumber = " + sPartitionNumber.ToString()).ExecuteReader(trans))
                    {

                        if (dbRead.Read())
                        {
                            // Convert.ToString turns a NULL column's DBNull into an empty string,
                            // so Trim does not throw on a NULL name.
                            cPartitionData.m_strPartitionName = Convert.ToString(dbRead["sPartitionName"]).Trim();
                            // Numeric columns go through Convert.ToInt16, which throws on DBNull
                            // or on a value outside -32768..32767, for example 40000. The
                            // exception skips the remaining assignments, leaves the fields already
                            // assigned in place, and ends in the catch as a find failure.
                            cPartitionData.m_eLoggingType = (ENUM_PART_LOGGING_TYPE_EX)Convert.ToInt16(dbRead["eLoggingType"]);
                            cPartitionData.m_sDataWidth = Convert.ToInt16(dbRead["uiwDataWidth"]);
                            // uiwTimeInterval maps to m_sReadingInterval here, while the
                            // PartitionDef methods use m_sTimeInterval for the same column.
                            cPartitionData.m_sReadingInterval = Convert.ToInt16(dbRead["uiwTimeInterval"]);
                            cPartitionData.m_sNumDataBlocks = Convert.ToInt16(dbRead["uiwNumDataBlocks"]);
                            cPartitionData.m_sDataInputPort = Convert.ToInt16(dbRead["uibDataInputPort"]);
                            cPartitionData.m_sExtRangeFactor = Convert.ToInt16(dbRead["uibExtRangeFactor"]);
                            cPartitionData.m_eRecordingMode = (ENUM_PART_RECORDING_MODE_EX)Convert.ToInt16(dbRead["eRecordingMode"]);
                            cPartitionData.m_dtTimeOfLastInterrogation = conn.ParseDateTime(dbRead, "dtLastInterrogationTime");
                            // dtLastStorageTime fills m_dtTimeOfLastReading, and SetPartition
                            // writes that field back to the same column.
                            cPartitionData.m_dtTimeOfLastReading = conn.ParseDateTime(dbRead, "dtLastStorageTime");
                            cPartitionData.m_eReadingType = (ENUM_PORT_TYPE)Convert.ToInt16(dbRead["eReadingType"]);
                            cPartitionData.m_strReadingType = (Convert.ToString(dbRead["sReadingType"])).Trim();
                            cPartitionData.m_dtTimePartitionCreated = conn.ParseDateTime(dbRead, "dtTimePartitionCreated");
                            cPartitionData.m_dtTimeTriggerEnabled = conn.ParseDateTime(dbRead, "dtTimeTriggerEnabled");
                            cPartitionData.m_sLastInterrogatedDataBlock = Convert.ToInt16(dbRead["uiwLastInterrogatedDataBlock"]);
                            cPartitionData.m_dtTimeLastInterrogatedDataBlock = conn.ParseDateTime(dbRead, "dtTimeLastInterrogatedDataBloc");
                            bRet = true;

                        }
                        else
                        {
                            // When no row matches, cPartitionData is left untouched and the code
                            // is ERR_DM_PARTITION_NOT_FOUND, which callers can tell apart from the
                            // find-failed code set on exceptions.
                            m_eError = ENUM_ERR_EX.ERR_DM_PARTITION_NOT_FOUND;
                            Logger.LogError("ERR_DM_PARTITION_NOT_FOUND");
                        }

                    }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex); 
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bRet;
        }

        /// <summary>
        /// Gets information about partition from the database, using ID to identify the row
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="cPartDef">Partition definition, with filled in m_nPartitionID</param>
        /// <returns></returns>
        public bool GetPartition(IDatabaseTransaction trans, ref PartitionDef cPartDef)
        {

            bool bRet = false;

            try
            {
                // Looks up the row by m_nPartitionID alone and overwrites the other column-backed
                // fields of cPartDef from the first row, including device ID and partition number.
                // m_nPartitionID itself is not reselected and stays as passed.
                using (IDataReader dbRead = conn.CreateSQLCommand("SELECT uilDeviceID, uibPartitionNumber, sPartitionName, eLoggingType, uiwDataWidth, uiwTimeInterval, uiwNumDataBlocks, uibDataInputPort, uibExtRangeFactor, eRecordingMode, uibSlateStatus, dtLastInterrogationTime, dtLastStorageTime, eReadingType, sReadingType, dtTimePartitionCreated, dtTimeTriggerEnabled, uiwLastInterrogatedDataBlock, dtTimeLastInterrogatedDataBloc FROM tblPartitions WHERE uilPartitionID = " + cPartDef.m_nPartitionID.ToString()).ExecuteReader(trans))
                    {

                        if (dbRead.Read())
                        {
                            // The stored value is converted to Int64 and wrapped in a new
                            // DeviceID, so m_nDeviceID is replaced rather than modified.
                            cPartDef.m_nDeviceID = new DeviceID(Convert.ToInt64(dbRead["uilDeviceID"]));
                            cPartDef.m_strPartitionName = Convert.ToString(dbRead["sPartitionName"]).Trim();
                            // This reads the sReadingType column, so m_strReadingType holds the
                            // reading type's name here.
                            cPartDef.m_strReadingType = Convert.ToString(dbRead["sReadingType"]).Trim();
                            // The same Int16 rule applies here: a NULL or out-of-range numeric
                            // column throws and leaves cPartDef partly overwritten with the fields
                            // assigned before it.
                            cPartDef.m_sTimeInterval = Convert.ToInt16(dbRead["uiwTimeInterval"] ); 
                            cPartDef.m_sExtRangeFactor = Convert.ToInt16(dbRead["uibExtRangeFactor"]); 
                            cPartDef.m_sDataInputPort = Convert.ToInt16(dbRead["uibDataInputPort"] ); 
                            cPartDef.m_sSlateStatus = Convert.ToInt16(dbRead["uibSlateStatus"] ); 
                            cPartDef.m_sDataWidth = Convert.ToInt16(dbRead["uiwDataWidth"]);
                            cPartDef.m_sNumDataBlocks = Convert.ToInt16(dbRead["uiwNumDataBlocks"]);
                            cPartDef.m_sPartitionNumber = Convert.ToInt16(dbRead["uibPartitionNumber"]);
                            cPartDef.m_sLastInterrogatedDataBlock = Convert.ToInt16(dbRead["uiwLastInterrogatedDataBlock"]);
                            cPartDef.m_dtTimeLastInterrogatedDataBloc = conn.ParseDateTime(dbRead, "dtTimeLastInterrogatedDataBloc");
                            cPartDef.m_dtTimePartitionCreated = conn.ParseDateTime(dbRead, "dtTimePartitionCreated");
                            cPartDef.m_dtLastInterrogationTime = conn.ParseDateTime(dbRead, "dtLastInterrogationTime");
                            cPartDef.m_dtLastStorageTime = conn.ParseDateTime(dbRead, "dtLastStorageTime");
                            cPartDef.m_dtTimeTriggerEnabled = conn.ParseDateTime(dbRead, "dtTimeTriggerEnabled");
                            // Enum columns are cast from Int16 without a range check, so a stored
                            // number outside the enum's defined members still becomes that enum
                            // value.
                            cPartDef.m_eRecordingMode = (ENUM_PART_RECORDING_MODE_EX)Convert.ToInt16(dbRead["eRecordingMode"]);
                            cPartDef.m_eLoggingType = (ENUM_PART_LOGGING_TYPE_EX)Convert.ToInt16(dbRead["eLoggingType"]);
                            cPartDef.m_eReadingType = (ENUM_PORT_TYPE)Convert.ToInt16(dbRead["eReadingType"]);
                            bRet = true;

                        }
                        else
                        {
                            m_eError = ENUM_ERR_EX.ERR_DM_PARTITION_NOT_FOUND;
                            Logger.LogError("ERR_DM_PARTITION_NOT_FOUND");
                        }

                    }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bRet;
        }
        
        #endregion

        #region Update Query

        /// <summary>
        /// Updates a partition, based on its ID.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="cPartDef">Partition definition, with partition id set</param>
        /// <returns></returns>
        public bool UpdatePartition(IDatabaseTransaction trans, PartitionDef cPartDef)
        {

            bool bRet = false;
            try
            {
                // The two strings go in as named parameters through FormatParameter and AddString,
                // while every numeric, enum and date value is written into the SQL text. The names
                // built here must be the same ones used in the text and in the AddString calls.
                string partitionNameParam = conn.FormatParameter("partitionNameParam");
                string readingTypeParam = conn.FormatParameter("readingTypeParam");
                int nRecordsUpdated = 0;

                // Writes every column except the ID, so the row can be moved to another device or
                // partition number. The existence check that CreatePartition makes is not run
                // here.
                ISQLCommand cmd = conn.CreateSQLCommand(
                    "UPDATE tblPartitions SET " +
                    "uilDeviceID = " + cPartDef.m_nDeviceID.ToString() + ", " +
                    "sPartitionName = " + partitionNameParam + ", " +
                    "sReadingType = " + readingTypeParam + ", " +
                    "uiwTimeInterval = " + cPartDef.m_sTimeInterval.ToString() + ", " +
                    "uibExtRangeFactor = " + cPartDef.m_sExtRangeFactor.ToString() + ", " +
                    "uibDataInputPort = " + cPartDef.m_sDataInputPort.ToString() + ", " +
                    "uibSlateStatus = " + cPartDef.m_sSlateStatus.ToString() + ", " +
                    "uiwDataWidth = " + cPartDef.m_sDataWidth.ToString() + ", " +
                    "uiwNumDataBlocks = " + cPartDef.m_sNumDataBlocks.ToString() + ", " +
                    "uibPartitionNumber = " + cPartDef.m_sPartitionNumber.ToString() + ", " +
                    "uiwLastInterrogatedDataBlock = " + cPartDef.m_sLastInterrogatedDataBlock.ToString() + ", " +
                    "dtTimeLastInterrogatedDataBloc = " + conn.FormatDate(cPartDef.m_dtTimeLastInterrogatedDataBloc) + ", " +
                    "dtTimePartitionCreated = " + conn.FormatDate(cPartDef.m_dtTimePartitionCreated) + ", " +
                    "dtLastInterrogationTime = " + conn.FormatDate(cPartDef.m_dtLastInterrogationTime) + ", " +
                    "dtLastStorageTime = " + conn.FormatDate(cPartDef.m_dtLastStorageTime) + ", " +
                    "dtTimeTriggerEnabled = " + conn.FormatDate(cPartDef.m_dtTimeTriggerEnabled) + ", " +
                    "eRecordingMode = " + Convert.ToInt32(cPartDef.m_eRecordingMode).ToString() + ", " +
                    "eLoggingType = " + Convert.ToInt32(cPartDef.m_eLoggingType).ToString() + ", " +
                    "eReadingType = " + Convert.ToInt32(cPartDef.m_eReadingType).ToString() + " " +
                    "WHERE uilPartitionID = " + cPartDef.m_nPartitionID.ToString());
                // Null strings are replaced with empty strings in the definition itself before
                // binding, so a null name is stored as an empty string and the field stays empty
                // after the call.
                if (cPartDef.m_strPartitionName == null) cPartDef.m_strPartitionName = "";
                if (cPartDef.m_strReadingType == null) cPartDef.m_strReadingType = "";
                cmd.AddString(partitionNameParam, cPartDef.m_strPartitionName);
                cmd.AddString(readingTypeParam, cPartDef.m_strReadingType);

                // The affected-row count decides the result: 0 means no row has this
                // m_nPartitionID and gives ERR_DM_PARTITION_NOT_FOUND, any positive count is
                // success, and a negative count is reported as a find failure.
                nRecordsUpdated = cmd.ExecuteNonQuery(trans);
                if (nRecordsUpdated < 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                }
                else if (nRecordsUpdated == 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_PARTITION_NOT_FOUND;
                    Logger.LogError("ERR_DM_PARTITION_NOT_FOUND");
                }
                else
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex); 
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bRet;
        }

        /// <summary>
        /// Sets partition data, which is identified by two numbers - device number and partition number
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="nDeviceID">Device identifier</param>
        /// <param name="sPartitionNumber">Partition number</param>
        /// <param name="cPartData">Other data about partition which is writted down</param>
        /// <returns></returns>
        public bool SetPartition(IDatabaseTransaction trans, DeviceID nDeviceID, int sPartitionNumber, CPartitionDataEx cPartData)
        {

            bool bRet = false;
            try
            {
                int nRecordsUpdated = 0;
                string partitionNameParam = conn.FormatParameter("partitionNameParam");
                string readingTypeParam = conn.FormatParameter("readingTypeParam");
                // Updates the configuration and timing columns of the row keyed by device and
                // partition number. The key comes from the arguments, not from cPartData, so this
                // method cannot change it. The interrogation columns and uibSlateStatus are not
                // touched, so this method and SetPartitionInterrogation do not overwrite each
                // other's columns.
                ISQLCommand cmd = conn.CreateSQLCommand(
                    "UPDATE tblPartitions SET " +
                    "sPartitionName = " + partitionNameParam + ", " + 
                    "eLoggingType = " + Convert.ToInt32(cPartData.m_eLoggingType).ToString() + ", " +
                    "uiwDataWidth = " + cPartData.m_sDataWidth.ToString() + ", " +
                    "uiwTimeInterval = " + cPartData.m_sReadingInterval.ToString() + ", " +
                    "uiwNumDataBlocks = " + cPartData.m_sNumDataBlocks.ToString() + ", " +
                    "uibDataInputPort = " + cPartData.m_sDataInputPort.ToString() + ", " +
                    "uibExtRangeFactor = " + cPartData.m_sExtRangeFactor.ToString() + ", " +
                    "eRecordingMode = " + Convert.ToInt32(cPartData.m_eRecordingMode).ToString() + ", " +
                    "eReadingType = " + Convert.ToInt32(cPartData.m_eReadingType).ToString() + ", " +
                    "sReadingType = " + readingTypeParam + ", " +
                    "dtLastStorageTime = " + conn.FormatDate(cPartData.m_dtTimeOfLastReading) + ", " +
                    "dtTimePartitionCreated = " + conn.FormatDate(cPartData.m_dtTimePartitionCreated) + ", " +
                    "dtTimeTriggerEnabled = " + conn.FormatDate(cPartData.m_dtTimeTriggerEnabled) + " " +
                    "WHERE uilDeviceID = " + nDeviceID.ToString() + " and uibPartitionNumber = " + sPartitionNumber.ToString());
                // As in UpdatePartition, null strings are set to empty strings in cPartData before
                // they are bound.
                if (cPartData.m_strPartitionName == null) cPartData.m_strPartitionName = "";
                if (cPartData.m_strReadingType == null) cPartData.m_strReadingType = "";
                cmd.AddString(partitionNameParam, cPartData.m_strPartitionName);
                cmd.AddString(readingTypeParam, cPartData.m_strReadingType);

                // Any positive affected-row count returns true; 0 means no row exists for this
                // device and number.
                nRecordsUpdated = cmd.ExecuteNonQuery(trans);
                if (nRecordsUpdated < 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                }
                else if (nRecordsUpdated == 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_PARTITION_NOT_FOUND;
                    Logger.LogError("ERR_DM_PARTITION_NOT_FOUND");
                }
                else
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bRet;
        }

        /// <summary>
        /// Sets partition interrogation info
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="nDeviceID">Device identifier</param>
        /// <param name="sPartitionNumber">Partition number</param>
        /// <param name="cPartData">Partition data</param>
        /// <returns></returns>
        public bool SetPartitionInterrogation(IDatabaseTransaction trans, DeviceID nDeviceID, int sPartitionNumber, CPartitionDataEx cPartData)
        {

            bool bRet = false;
            try
            {
                int nRecordsUpdated = 0;
                        
                // Writes only the last interrogated block, its time and the last interrogation
                // time, all placed straight into the SQL text with no bound parameters.
                nRecordsUpdated = conn.CreateSQLCommand(
                    "UPDATE tblPartitions SET " +
                    "uiwLastInterrogatedDataBlock = " + cPartData.m_sLastInterrogatedDataBlock.ToString() + ", " +
                    "dtTimeLastInterrogatedDataBloc = " + conn.FormatDate(cPartData.m_dtTimeLastInterrogatedDataBlock) + ", " +
                    "dtLastInterrogationTime = " + conn.FormatDate(cPartData.m_dtTimeOfLastInterrogation) + " " +
                    "WHERE uilDeviceID = " + nDeviceID.ToString() + " and uibPartitionNumber = " + sPartitionNumber.ToString()).ExecuteNonQuery(trans);

                // Same mapping as SetPartition: 0 rows gives ERR_DM_PARTITION_NOT_FOUND, and a
                // positive count gives true.
                if (nRecordsUpdated < 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                }
                else if (nRecordsUpdated == 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_PARTITION_NOT_FOUND;
                    Logger.LogError("ERR_DM_PARTITION_NOT_FOUND");
                }
                else
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            return bRet;
        }

        #endregion

        #endregion

        /// <summary>
        /// Finds the stored reading-type name for a port type among all partitions of the devices
        /// that belong to unitID. strReadingName is cleared first, so it reads empty whenever the
        /// method returns false.
        /// </summary>
        public bool GetPartitionReadingNameOnUnitID(IDatabaseTransaction trans, UnitID unitID, ENUM_PORT_TYPE ePortType, ref string strReadingName)
        {

            bool bRet = false;
            strReadingName = "";
            
            try
            {
                // Devices is joined to tblPartitions on DS.ID = PS.uilDeviceID, and the port type
                // is compared in C#, not in the WHERE clause, so partition rows are read until one
                // matches. With no ORDER BY the row order is up to the database, so which name is
                // returned is not fixed when several partitions share the port type.
                using (IDataReader dbRead = conn.CreateSQLCommand("SELECT  PS.eReadingType AS ReadingType, PS.sReadingType AS strReadingType FROM Devices DS, tblPartitions PS " +
                        "WHERE DS.UnitID = " + unitID.ToString() + " and DS.ID = PS.uilDeviceID").ExecuteReader(trans))
                    {
                        while (dbRead.Read())
                        {
                            // The first matching row wins and the loop stops. For example, rows
                            // with types 2, 5, 5 and ePortType 5 return the name of whichever
                            // type-5 row the reader yields first.
                            if (Convert.ToInt16(dbRead["ReadingType"]) == (int)ePortType)
                            {
                                strReadingName = Convert.ToString(dbRead["strReadingType"]).Trim();
                                bRet = true;
                                break;
                            }
                            
                        }
                    }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex); 
                // Finding no match is not an error here: the method returns false without touching
                // m_eError. Only an exception sets ERR_DM_DEVICE_NOT_FOUND.
                m_eError = ENUM_ERR_EX.ERR_DM_DEVICE_NOT_FOUND;
            }

            return bRet;
        }

       #region Parameter Settings

        /// <summary>
        /// Reads every row of tblPartitions into a new list of PartitionDef, one per row, in the
        /// order the reader returns them. An empty table gives an empty list.
        /// </summary>
        public List<PartitionDef> GetAllPartitions(IDatabaseTransaction trans)
        {

            List<PartitionDef> partitions = new List<PartitionDef>();

            try
            {
                using (IDataReader dbRead = conn.CreateSQLCommand("SELECT uilPartitionID, uilDeviceID, uibPartitionNumber, sPartitionName, eLoggingType, uiwDataWidth, uiwTimeInterval, uiwNumDataBlocks, uibDataInputPort, uibExtRangeFactor, eRecordingMode, uibSlateStatus, dtLastInterrogationTime, dtLastStorageTime, eReadingType, sReadingType, dtTimePartitionCreated, dtTimeTriggerEnabled, uiwLastInterrogatedDataBlock, dtTimeLastInterrogatedDataBloc FROM tblPartitions").ExecuteReader(trans))
                    {

                        while (dbRead.Read())
                        {
                            // Each row gets its own PartitionDef instance before it is added to
                            // the list.
                            PartitionDef partition = new PartitionDef();
                            // Unlike the ID-based GetPartition, this read fills m_nPartitionID, so
                            // each listed definition can be passed on to UpdatePartition.
                            partition.m_nPartitionID = Convert.ToInt64(dbRead["uilPartitionID"]);
                            partition.m_nDeviceID = new DeviceID(Convert.ToInt64(dbRead["uilDeviceID"]));
                            partition.m_sPartitionNumber = Convert.ToInt16(dbRead["uibPartitionNumber"]);
                            partition.m_strPartitionName = Convert.ToString(dbRead["sPartitionName"]).Trim();
                            partition.m_eLoggingType = (ENUM_PART_LOGGING_TYPE_EX)Convert.ToInt16(dbRead["eLoggingType"]);
                            partition.m_sDataWidth = Convert.ToInt16(dbRead["uiwDataWidth"]);
                            partition.m_sTimeInterval = Convert.ToInt16(dbRead["uiwTimeInterval"]);
                            partition.m_sNumDataBlocks = Convert.ToInt16(dbRead["uiwNumDataBlocks"]);
                            partition.m_sDataInputPort = Convert.ToInt16(dbRead["uibDataInputPort"]);
                            partition.m_sExtRangeFactor = Convert.ToInt16(dbRead["uibExtRangeFactor"]);
                            partition.m_eRecordingMode = (ENUM_PART_RECORDING_MODE_EX)Convert.ToInt16(dbRead["eRecordingMode"]);
                            partition.m_sSlateStatus = Convert.ToInt16(dbRead["uibSlateStatus"]);
                            partition.m_dtLastInterrogationTime = conn.ParseDateTime(dbRead, "dtLastInterrogationTime");
                            partition.m_dtLastStorageTime = conn.ParseDateTime(dbRead, "dtLastStorageTime");
                            partition.m_eReadingType = (ENUM_PORT_TYPE)Convert.ToInt16(dbRead["eReadingType"]);
                            partition.m_strReadingType = (Convert.ToString(dbRead["sReadingType"])).Trim();
                            partition.m_dtTimeTriggerEnabled = conn.ParseDateTime(dbRead, "dtTimeTriggerEnabled");
                            partition.m_sLastInterrogatedDataBlock = Convert.ToInt16(dbRead["uiwLastInterrogatedDataBlock"]);
                            
                            // The null checks fill an unset date from the current time, so every
                            // listed partition carries five set dates; the earlier reads into
                            // these fields are overwritten here.
                            object dbDate = dbRead["dtTimeLastInterrogatedDataBloc"];
                            // The substitute is DateTime.Now taken at the moment each row is read,
                            // so two partitions read in one call can get slightly different times,
                            // and a substitute cannot be told apart from a real stored time.
                            if (dbDate == null || dbDate == DBNull.Value)
                                partition.m_dtTimeLastInterrogatedDataBloc = DateTime.Now;
                            else
                                partition.m_dtTimeLastInterrogatedDataBloc = Convert.ToDateTime(dbDate);

                            dbDate = dbRead["dtTimePartitionCreated"];
                            if (dbDate == null || dbDate == DBNull.Value)
                                partition.m_dtTimePartitionCreated = DateTime.Now;
                            else
                                partition.m_dtTimePartitionCreated = Convert.ToDateTime(dbDate);
                            
                            dbDate = dbRead["dtLastInterrogationTime"];
                            if (dbDate == null || dbDate == DBNull.Value)
                                partition.m_dtLastInterrogationTime = DateTime.Now;
                            else
                                partition.m_dtLastInterrogationTime = Convert.ToDateTime(dbDate);

                            dbDate = dbRead["dtLastStorageTime"];
                            if (dbDate == null || dbDate == DBNull.Value)
                                partition.m_dtLastStorageTime = DateTime.Now;
                            else
                                partition.m_dtLastStorageTime = Convert.ToDateTime(dbDate);

                            dbDate = dbRead["dtTimeTriggerEnabled"];
                            if (dbDate == null || dbDate == DBNull.Value)
                                partition.m_dtTimeTriggerEnabled = DateTime.Now;
                            else
                                partition.m_dtTimeTriggerEnabled = Convert.ToDateTime(dbDate);

                            partitions.Add(partition);
                        }

                    }
            }
            catch (Exception ex)
            {
                // An exception, such as a NULL or out-of-range numeric column, ends the loop, and
                // the rows read before it are still returned. The caller can notice the shortened
                // list only through GetError.
                Logger.LogError(ex); 
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            }
            // Returns the list built so far in every case, whether full, partial or empty; it is
            // never null.
            return partitions;
        }

       #endregion Parameter Settings
    }
}
