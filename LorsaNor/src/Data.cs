using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using System.Data;

namespace LorsaNor
{
    /// <summary>
    /// Data access for the Data table and its extended-info tables. Schema version below 10 keeps
    /// each edit as a separate row with Source EDITED and ParentID pointing at the original;
    /// version 10 and above keeps edits in the Edited* columns of the original row. Most public
    /// methods branch on conn.Version and return the older DataSample shape either way.
    /// </summary>
    public class Data : DataAccessBase
    {
        /// <summary>
        /// Sentinel for "no value" used throughout: a parentID or extendedInfoID of -1 is written
        /// to the database as NULL and read back from NULL as -1.
        /// </summary>
        public const int nullValue = -1;
        /// <summary>
        /// Holds the timing of the last query, or a running sum across the steps of one operation.
        /// Methods that start with '=' reset it, so the value reflects only the most recent public
        /// call.
        /// </summary>
        private long queryTiming_;

        /// <summary>
        /// Deletes over a date range are cut into windows of this size (7 days) so each window runs
        /// as its own statement, and in its own transaction when the caller passes none.
        /// </summary>
        private TimeSpan dateIncrement = new TimeSpan(7, 0, 0, 0);

        public Data(IDatabaseConnection conn)
            : base(conn)
        {
        }

        #region Properties
        public long QueryTiming
        {
            get
            {
                return queryTiming_;
            }
        }
        #endregion

        #region Utility
        /// <summary>
        /// Folds older-shape rows into newer-shape ones. Every non-EDITED row becomes one
        /// DataSample10; an EDITED row whose parentID matches is merged in as its edit. When
        /// several edits share a parent, only the first in input order is used. EDITED rows without
        /// a matching parent in the input are dropped.
        /// </summary>
        private DataSample10[] DataSample9to10(DataSample[] ds9a)
        {
            List<DataSample10> ds10a = new List<DataSample10>();
            foreach(DataSample ds9 in ds9a.Where(ds => ds.source != DataSourceType.EDITED))
            {
                List<DataSample> edits = ds9a.Where(ds => ds.source == DataSourceType.EDITED 
                    && ds.parentID == ds9.id).ToList();
                DataSample10 ds10 = new DataSample10
                {
                    id = ds9.id,
                    acquisitionTime = ds9.acquisitionTime,
                    collectionTime = ds9.collectionTime,
                    reading = ds9.reading,
                    dataType = ds9.dataType,
                    unitID = ds9.unitID,
                    dataSetID = ds9.dataSetID,
                    extendedInfoType = ds9.extendedInfoType,
                    extendedInfoID = ds9.extendedInfoID,
                    errorCode = ds9.errorCode,
                    source = ds9.source,
                    editedAcquisitionTime = null,
                    editedAcquisitionTimeCTime = null,
                    editedReading = null,
                    editedReadingCTime = null,
                };
                // Only the time and reading come from the edit. The edit's collection time is not
                // carried into editedAcquisitionTimeCTime or editedReadingCTime, so those stay
                // null.
                if (edits.Count > 0)
                {
                    ds10.editedAcquisitionTime = edits[0].acquisitionTime;
                    ds10.editedReading = edits[0].reading;
                }
                ds10a.Add(ds10);
            }
            return ds10a.ToArray();
        }

        /// <summary>
        /// Expands one newer-shape row into the older shape: always the original (parentID -1),
        /// plus an EDITED child when an edit exists and withEdit is true. Readers that want
        /// originals only pass false.
        /// </summary>
        private DataSample[] DataSample10to9(DataSample10 ds10, bool withEdit = true)
        {
            List<DataSample> ds9a = new List<DataSample>();
            DataSample org = new DataSample 
            {
                id = ds10.id,
                acquisitionTime = ds10.acquisitionTime,
                collectionTime = ds10.collectionTime,
                reading = ds10.reading,
                dataType = ds10.dataType,
                parentID = new DataID(-1),
                unitID = ds10.unitID,
                dataSetID = ds10.dataSetID,
                extendedInfoType = ds10.extendedInfoType,
                extendedInfoID = ds10.extendedInfoID,
                errorCode = ds10.errorCode,
                source = ds10.source,
            };
            ds9a.Add(org);
            if (withEdit)
            {
                // The child carries the edited time and the edited reading, each falling back to
                // the original when only the other was edited.
                if (ds10.editedAcquisitionTime != null || ds10.editedReading != null)
                {
                    DataSample med = new DataSample
                    {
                        id = ds10.id,
                        reading = (ds10.editedReading != null) ? ds10.editedReading.Value : ds10.reading,
                        acquisitionTime = (ds10.editedAcquisitionTime != null) ? ds10.editedAcquisitionTime.Value : ds10.acquisitionTime,
                        collectionTime = (ds10.editedAcquisitionTime != null) ? ds10.editedAcquisitionTimeCTime.Value : ds10.editedReadingCTime.Value,
                        dataType = ds10.dataType,
                        parentID = ds10.id,
                        unitID = ds10.unitID,
                        dataSetID = ds10.dataSetID,
                        extendedInfoType = ds10.extendedInfoType,
                        extendedInfoID = ds10.extendedInfoID,
                        errorCode = ds10.errorCode,
                        source = DataSourceType.EDITED
                    };
                    ds9a.Add(med);
                }
            }
            return ds9a.ToArray();
        }

        private DataSample[] DataSample10to9(DataSample10[] ds10a, bool withEdit = true)
        {
            List<DataSample> ds9a = new List<DataSample>();
            foreach (DataSample10 ds10 in ds10a)
            {
                ds9a.AddRange(DataSample10to9(ds10, withEdit));
            }
            return ds9a.ToArray();
        }

        /// <summary>
        /// Produces a single sample in which any edit replaces the original values, for callers
        /// that want one value per reading. With no edit it is the original unchanged. With an edit
        /// it is marked EDITED, with parentID equal to its own id.
        /// </summary>
        private DataSample DataSample10to9EditedSupersedesOriginal(DataSample10 ds10)
        {
            DataSample ds9 = new DataSample
            {
                id = ds10.id,
                acquisitionTime = ds10.acquisitionTime,
                collectionTime = ds10.collectionTime,
                reading = ds10.reading,
                dataType = ds10.dataType,
                parentID = new DataID(-1),
                unitID = ds10.unitID,
                dataSetID = ds10.dataSetID,
                extendedInfoType = ds10.extendedInfoType,
                extendedInfoID = ds10.extendedInfoID,
                errorCode = ds10.errorCode,
                source = ds10.source,
            };
            // Both edit blocks can apply. The reading edit runs second, so its collection time
            // wins when both the time and the reading were edited.
            ds9.reading = ds10.reading;
            if (ds10.editedAcquisitionTime != null)
            {
                ds9.acquisitionTime = ds10.editedAcquisitionTime.Value;
                ds9.collectionTime = ds10.editedAcquisitionTimeCTime.Value;
                ds9.source = DataSourceType.EDITED;
                ds9.parentID = ds10.id;
                // An edited sample is reported with no error code. A time edit also drops the
                // extended-info link, while a reading-only edit keeps it.
                ds9.errorCode = 0;
                ds9.extendedInfoID = new ExtendedInfoID(-1);
                ds9.extendedInfoType = ExtendedDataInfoType.NONE;
            }
            if (ds10.editedReading != null)
            {
                ds9.reading = ds10.editedReading.Value;
                ds9.collectionTime = ds10.editedReadingCTime.Value;
                ds9.source = DataSourceType.EDITED;
                ds9.parentID = ds10.id;
                ds9.errorCode = 0;
            }
            return ds9;
        }

        protected void AddParameters(ISQLCommand cmd, Dictionary<string, string> parameters)
        {
            foreach (string key in parameters.Keys)
            {
                cmd.AddString(key, parameters[key]);
            }
        }

        /// <summary>
        /// Keeps the ReferenceCount of the extended-info row in step with the Data rows that point
        /// at it. Purge deletes rows whose count reaches 0 or less. Any type other than EVENT or
        /// MGD, such as NONE, changes nothing.
        /// </summary>
        private void IncrementRefcount(IDatabaseTransaction trans, ExtendedDataInfoType extendedDataInfoType, ExtendedInfoID extendedInfoID)
        {
            ISQLCommand cmd = null;
            if (extendedDataInfoType == ExtendedDataInfoType.EVENT)
            {
                cmd = conn.CreateSQLCommand("UPDATE ExtendedEventInfo SET ReferenceCount = ReferenceCount + 1 WHERE ID = " + extendedInfoID);
            }
            if (extendedDataInfoType == ExtendedDataInfoType.MGD)
            {
                cmd = conn.CreateSQLCommand("UPDATE ExtendedDataInfoMGD SET ReferenceCount = ReferenceCount + 1 WHERE ID = " + extendedInfoID);
            }
            if (cmd != null)
            {
                cmd.ExecuteNonQuery(trans);
                queryTiming_ += cmd.QueryTiming;
            }
        }

        /// <summary>
        /// Counterpart of IncrementRefcount. It must be called once for each reference dropped, or
        /// Purge will never remove the row, or will remove it too early.
        /// </summary>
        private void DecrementRefcount(IDatabaseTransaction trans, ExtendedDataInfoType extendedDataInfoType, ExtendedInfoID extendedInfoID)
        {
            ISQLCommand cmd = null;
            if (extendedDataInfoType == ExtendedDataInfoType.EVENT)
            {
                cmd = conn.CreateSQLCommand("UPDATE ExtendedEventInfo SET ReferenceCount = ReferenceCount - 1 WHERE ID = " + extendedInfoID);
            }
            if (extendedDataInfoType == ExtendedDataInfoType.MGD)
            {
                cmd = conn.CreateSQLCommand("UPDATE ExtendedDataInfoMGD SET ReferenceCount = ReferenceCount - 1 WHERE ID = " + extendedInfoID);
            }
            if (cmd != null)
            {
                cmd.ExecuteNonQuery(trans);
                queryTiming_ += cmd.QueryTiming;
            }
        }

        #endregion
        #region Data On Hands
        /// <summary>
        /// Entry point for writing one sample. It dispatches on schema version. The return value is
        /// a row count or DataSampleUpdateNonQueryRetCode.OK, and wasInserted tells whether a new
        /// reading or edit was added.
        /// </summary>
        public virtual int WriteDataSample(IDatabaseTransaction trans, ref DataSample ds, InsertMode mode,
            out bool wasInserted, bool needID)
        {
            if (conn.Version < 10)
            {
                return WriteDataSample9(trans, ref ds, mode, out wasInserted, needID);
            }
            else
            {
                return WriteDataSample10(trans, ref ds, mode, out wasInserted, needID);
            }
        }

        /// <summary>
        /// Applies an edit on the newer schema to its parent row (ID = parentID) in the data set;
        /// APPEND, which merges copies whose parentID comes from another database, finds the row
        /// by the edit's acquisition time instead.
        /// Each changed field is written into the Edited* columns, and the collection time is
        /// stored as that edit's CTime.
        /// </summary>
        private int UpdateDataSample10(IDatabaseTransaction trans, ref DataSample ds, InsertMode mode, ref bool wasInserted) 
        {
            DataSample? targetDs9 = null;
            DataSample10? targetDs10 = null; 
            string targetRow = mode == InsertMode.APPEND
                ? "AcquisitionTime = " + conn.FormatDate(ds.acquisitionTime) : "ID = " + ds.parentID;
            if (mode != InsertMode.ALWAYS_INSERT)
            {
                ISQLCommand selCmd = conn.CreateSQLCommand("SELECT * FROM Data WHERE " + targetRow
                    + " AND DataSetID = " + ds.dataSetID);
                using (IDataReader selRdr = selCmd.ExecuteReader(trans))
                {
                    // This assignment resets the timing counter for the whole operation, and the
                    // UPDATE at the end is not added to it.
                    queryTiming_ = selCmd.QueryTiming;
                    if (selRdr.Read())
                    {
                        targetDs10 = ReadDataSample10(selRdr);
                        // The edit columns are dropped (false) so the comparison below is made
                        // against the original values, not against an earlier edit.
                        targetDs9 = DataSample10to9(targetDs10.Value, false)[0];
                    }
                }
            }
            bool hasNewTime = false;
            bool hasNewReading = false;
            // The parent row holds the original values, so a time or reading that differs from
            // them is written as an edit.
            if (targetDs9 != null)
            {
                if (targetDs9.Value.acquisitionTime != ds.acquisitionTime)
                {
                    hasNewTime = true;
                }
                if (targetDs9.Value.reading != ds.reading)
                {
                    hasNewReading = true;
                }
            }
            else
            {
                hasNewTime = true;
                hasNewReading = true;
                // With no target row in a non-ALWAYS_INSERT mode, nothing is written and 0 is
                // returned. In ALWAYS_INSERT mode the UPDATE below still runs, and can match no
                // row.
                if (mode != InsertMode.ALWAYS_INSERT)
                {
                    wasInserted = false;
                    return 0;
                }
            }

            wasInserted = hasNewTime || hasNewReading;
            string sql = "";
            if (hasNewTime)
            {
                sql = "EditedAcquisitionTime = " + conn.FormatDate(ds.acquisitionTime) 
                    + ", EditedAcquisitionTimeCTime = " + conn.FormatDate(ds.collectionTime);
                if (targetDs10 != null)
                {
                    DataSample10 tmp = targetDs10.Value;
                    if (tmp.editedAcquisitionTime != null)
                    {
                        // wasInserted false here means an existing edit is being overwritten
                        // rather than a first edit added.
                        wasInserted = false; //this sample has an edit already, don't insert another
                    }
                }
            }
            if (hasNewReading)
            {
                if (hasNewTime) sql += ", ";
                sql += "EditedReading = " + conn.FormatDouble(ds.reading)
                    + ", EditedReadingCTime = " + conn.FormatDate(ds.collectionTime);
                if (targetDs10 != null)
                {
                    DataSample10 tmp = targetDs10.Value;
                    if (tmp.editedReading != null)
                    {
                        wasInserted = false; //this sample has an edit already, don't insert another
                    }
                }
            }
            // APPEND never replaces an existing edit. OVERWRITE goes on and replaces it. An
            // unchanged time and reading write nothing.
            if (!wasInserted && (mode == InsertMode.APPEND || sql == ""))
            {
                return 0; //no need to overwrite existing data
            }
            ISQLCommand cmd = conn.CreateSQLCommand("UPDATE Data SET " + sql
                + " WHERE " + targetRow
                + " AND DataSetID = " + ds.dataSetID);
            if (targetDs9 != null)
            {
                ds.id = targetDs9.Value.id;
            }
            return cmd.ExecuteNonQuery(trans);
        }

        /// <summary>
        /// Writer for the newer schema. An EDITED sample becomes an UPDATE of the parent row's
        /// Edited* columns. Any other sample is inserted with NULL edit columns.
        /// </summary>
        protected int WriteDataSample10(IDatabaseTransaction trans, ref DataSample ds, InsertMode mode,
            out bool wasInserted, bool needID)
        {
            string sql = "";
            wasInserted = false;
            if (mode == InsertMode.ALWAYS_INSERT)
            {
                using (TransGuard t = new TransGuard(conn, trans))
                {
                    // In ALWAYS_INSERT mode the edit is addressed by parentID, not by time. All
                    // four edit columns are set, so the time and the reading are both recorded as
                    // edited even if only one of them changed.
                    if (ds.source == DataSourceType.EDITED)
                    {
                        sql = "UPDATE Data SET EditedReading = " + conn.FormatDouble(ds.reading) 
                            + ", EditedReadingCTime = " + conn.FormatDate(ds.collectionTime)
                            + ", EditedAcquisitionTime = " + conn.FormatDate(ds.acquisitionTime)
                            + ", EditedAcquisitionTimeCTime = " + conn.FormatDate(ds.collectionTime)
                            + " WHERE ID = " + ds.parentID;
                        int sts = conn.CreateSQLCommand(sql).ExecuteNonQuery(t.Trans);
                        // The edit has no row of its own, so its id becomes the parent's id.
                        ds.id = ds.parentID; 
                        wasInserted = sts > 0;
                        t.makeValid();
                        return sts;
                    }

                    IIdentityCommand idCmd = conn.CreateIdentityCommand("Data", "ID",
                        "AcquisitionTime, CollectionTime, Reading, DataType, UnitID,"
                        + " DataSetID, ExtendedInfoType, ExtendedInfoID,"
                        + " ErrorCode, Source"
                        + ", EditedReading, EditedReadingCTime"
                        + ", EditedAcquisitionTime, EditedAcquisitionTimeCTime",
                        conn.FormatDate(ds.acquisitionTime) + ", "
                        + conn.FormatDate(ds.collectionTime) + ", "
                        + conn.FormatDouble(ds.reading) + ", "
                        + ds.dataType + ", "
                        + ds.unitID + ", "
                        + ds.dataSetID + ", "
                        + Convert.ToInt16(ds.extendedInfoType) + ", "
                        + ((ds.extendedInfoID == -1) ? "NULL" : ds.extendedInfoID.ToString()) + ", "
                        + ds.errorCode + ", "
                        + Convert.ToInt16(ds.source)
                        + ", NULL, NULL, NULL, NULL");
                    // -1 is the id reported when needID is false and the generated key is not read
                    // back.
                    ds.id = new DataID(-1);
					if (needID) {
						ds.id = new DataID(idCmd.Execute (t.Trans));
					} 
					else {
                    	idCmd.ExecuteNoReturn(t.Trans);
					}

                    // A new row that references extended info takes one reference on it, inside
                    // the same transaction as the insert.
                    IncrementRefcount(t.Trans, ds.extendedInfoType, ds.extendedInfoID);
                    wasInserted = true;
                    t.makeValid();
                }
                return (int)DataSampleUpdateNonQueryRetCode.OK;
            }

            //OVERWRITE/APPEND Mode
            wasInserted = false;
            // Looked up outside the guard, on the caller's transaction. An empty result means no
            // row exists yet at this time and data set.
            sql = "SELECT * FROM Data WHERE DataSetID = " + ds.dataSetID 
                + " AND AcquisitionTime = " + conn.FormatDate(ds.acquisitionTime);
            DataSample10[] olds10 = ReadDataSamples10(trans, sql);
            // Any mode other than APPEND or OVERWRITE falls through and returns 0 without writing.
            if (mode == InsertMode.APPEND || mode == InsertMode.OVERWRITE)
            {
                using (TransGuard t = new TransGuard(conn, trans))
                {
                    // On OVERWRITE or APPEND, an edit is merged into its parent row.
                    if (ds.source == DataSourceType.EDITED)
                    {
                        int sts = UpdateDataSample10(t.Trans, ref ds, mode, ref wasInserted);
                        t.makeValid();
                        return sts;
                    }
                    else if (olds10.Length == 0)
                    {
                        IIdentityCommand idCmd = conn.CreateIdentityCommand("Data", "ID",
                            "AcquisitionTime, CollectionTime, Reading, DataType, UnitID,"
                            + " DataSetID, ExtendedInfoType, ExtendedInfoID,"
                            + " ErrorCode, Source"
                            + ", EditedReading, EditedReadingCTime"
                            + ", EditedAcquisitionTime, EditedAcquisitionTimeCTime",
                            conn.FormatDate(ds.acquisitionTime) + ", "
                            + conn.FormatDate(ds.collectionTime) + ", "
                            + conn.FormatDouble(ds.reading) + ", "
                            + ds.dataType + ", "
                            + ds.unitID + ", "
                            + ds.dataSetID + ", "
                            + Convert.ToInt16(ds.extendedInfoType) + ", "
                            + ((ds.extendedInfoID == -1) ? "NULL" : ds.extendedInfoID.ToString()) + ", "
                            + ds.errorCode + ", "
                            + Convert.ToInt16(ds.source)
                            + ", NULL, NULL, NULL, NULL");
                        ds.id = new DataID(-1);
						if (needID) {
							ds.id = new DataID(idCmd.Execute(t.Trans));
						}
						else {
							idCmd.ExecuteNoReturn(t.Trans);
						}

                        IncrementRefcount(t.Trans, ds.extendedInfoType, ds.extendedInfoID);
                        wasInserted = true;
                        t.makeValid();
                        return (int)DataSampleUpdateNonQueryRetCode.OK;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Older-schema overwrite check. It returns true if a matching row exists; the caller must
        /// then skip the insert. nRec receives the rows updated.
        /// </summary>
        protected virtual bool UpdateDataSample(IDatabaseTransaction transaction, DataSample ds, InsertMode mode, ref int nRec)
        {
			try { 
	            nRec = 0;
	            using (TransGuard t = new TransGuard(conn, transaction))
	            {
	                bool foundRecord = false;
	                bool foundOriginal = false;
	                ExtendedDataInfoType oldExtendedInfoType = ExtendedDataInfoType.NONE;
	                ExtendedInfoID oldExtendedInfoID = new ExtendedInfoID(0);
	
	                // ORIGINAL and CALCULATED are treated as the same slot, so a calculated value
	                // collides with an original at the same time, and the reverse.
	                string sql = "(Source = " + Convert.ToInt16(ds.source);
	                if (ds.source == DataSourceType.ORIGINAL)
	                {
	                    sql += " OR Source = " + Convert.ToInt16(DataSourceType.CALCULATED);
	                }
	                else if (ds.source == DataSourceType.CALCULATED)
	                {
	                    sql += " OR Source = " + Convert.ToInt16(DataSourceType.ORIGINAL);
	                }
	                sql += ")";
	
	                ISQLCommand cmd = this.conn.CreateSQLCommand("SELECT * FROM Data WHERE AcquisitionTime = " +
	                    this.conn.FormatDate(ds.acquisitionTime) + " AND DataSetID = " + ds.dataSetID + " AND " + sql);
	
	                using (IDataReader r = cmd.ExecuteReader(t.Trans))
	                {
	                    this.queryTiming_ = cmd.QueryTiming;
	                    while (r.Read())
	                    {
	                        foundRecord = true;
	                        oldExtendedInfoType = (ExtendedDataInfoType)Convert.ToInt16(r["ExtendedInfoType"]);
	
	                        object o = r["ExtendedInfoID"];
	                        if (o != null && o != DBNull.Value)
	                        {
	                            oldExtendedInfoID = new ExtendedInfoID(Convert.ToInt64(o));
	                        }
	                        else
	                        {
	                            oldExtendedInfoID = new ExtendedInfoID(-1);
	                        }
	
	                        // foundOriginal is set only when the incoming source is neither
	                        // ORIGINAL nor CALCULATED. It does not depend on the row that was
	                        // read. So only EDITED and HIDDEN samples are overwritten, and an
	                        // original that collides is left as it is.
	                        if (ds.source != DataSourceType.ORIGINAL && ds.source != DataSourceType.CALCULATED)
	                        {
	                            foundOriginal = true;
	                        }
	                    }
	                }
	                int sts = 0;
	                if (foundRecord)
	                {
	                    // The UPDATE targets the EDITED row at this time. With APPEND, the
	                    // existing row is kept and the method still returns true, so no duplicate
	                    // is inserted.
	                    if (foundOriginal && mode == InsertMode.OVERWRITE)
	                    {
	                        cmd = this.conn.CreateSQLCommand("UPDATE Data SET " +
	                            "CollectionTime = " + this.conn.FormatDate(ds.collectionTime) + ", " +
	                            "Reading = " + this.conn.FormatDouble(ds.reading) + ", " +
	                            "ExtendedInfoType = " + Convert.ToInt16(ds.extendedInfoType) + ", " +
	                            "ExtendedInfoID = " + ((ds.extendedInfoID == -1) ? "NULL" : ds.extendedInfoID.ToString()) + ", " +
	                            "ErrorCode = " + ds.errorCode +
	                            " WHERE AcquisitionTime = " + this.conn.FormatDate(ds.acquisitionTime) + " AND DataSetID = " + ds.dataSetID +
	                            " AND Source = " + Convert.ToInt16(DataSourceType.EDITED));
	
	                        sts = cmd.ExecuteNonQuery(t.Trans);
	                        this.queryTiming_ += cmd.QueryTiming;
	
	                        // When the extended-info link changes, the new target gains a
	                        // reference and the old one loses one. The old values are those of the
	                        // last row the reader returned.
	                        if (ds.extendedInfoType != oldExtendedInfoType || ds.extendedInfoID != oldExtendedInfoID)
	                        {
	                            this.IncrementRefcount(t.Trans, ds.extendedInfoType, ds.extendedInfoID);
	                            this.DecrementRefcount(t.Trans, oldExtendedInfoType, oldExtendedInfoID);
	                        }
	                    }
	                    t.makeValid();
	                    nRec = sts;
	                    return true;
	                }
	                t.makeValid();
	            }
				return false;
			}
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        /// <summary>
        /// Older-schema writer. Outside ALWAYS_INSERT it first tries UpdateDataSample, and inserts
        /// a new row only when no row matched.
        /// </summary>
        protected int WriteDataSample9(IDatabaseTransaction transaction, ref DataSample ds, InsertMode mode,
            out bool wasInserted, bool needID)
        {
            int sts = 0;
            // Reset here because UpdateDataSample, and the insert below, add to it.
            queryTiming_ = 0;
            wasInserted = false;
			try {
	            using (TransGuard t = new TransGuard(conn, transaction))
	            {
	                if (mode != InsertMode.ALWAYS_INSERT)
	                {
	                    if (UpdateDataSample(t.Trans, ds, mode, ref sts))
	                    {
	                        t.makeValid();
	                        return sts;
	                    }
	                }
	
	                IIdentityCommand idCmd = conn.CreateIdentityCommand("Data", "ID",
						"AcquisitionTime, CollectionTime, Reading, DataType, ParentID, UnitID,"
						+ " DataSetID, ExtendedInfoType, ExtendedInfoID,"
	                    + " ErrorCode, Source",
	
						conn.FormatDate(ds.acquisitionTime) + ", "
	                    + conn.FormatDate(ds.collectionTime) + ", "
	                    + conn.FormatDouble(ds.reading) + ", "
	                    + ds.dataType + ", "
	                    + ((ds.parentID == -1) ? "NULL" : ds.parentID.ToString()) + ", "
	                    + ds.unitID + ", "
	                    + ds.dataSetID + ", "
	                    + Convert.ToInt16(ds.extendedInfoType) + ", "
	                    + ((ds.extendedInfoID == -1) ? "NULL" : ds.extendedInfoID.ToString()) + ", "
	                    + ds.errorCode + ", "
	                    + Convert.ToInt16(ds.source)
	                );
	
	                ds.id = new DataID(-1);
					if (needID) {
						ds.id = new DataID (idCmd.Execute (t.Trans));
					} 
					else {
	                	idCmd.ExecuteNoReturn(t.Trans);
					}

	                IncrementRefcount(t.Trans, ds.extendedInfoType, ds.extendedInfoID);
	
	                t.makeValid();
	                sts = (int)DataSampleUpdateNonQueryRetCode.OK;
	                wasInserted = true;
	            }
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
            return sts;
        }

        /// <summary>
        /// Same as WriteDataSample9 but never reads back the generated id, so ds.id is left
        /// unchanged. On the newer schema it delegates, with needID passed through to a local copy
        /// of ds.
        /// </summary>
        public virtual int WriteDataSampleV(IDatabaseTransaction transaction, DataSample ds, InsertMode mode,
            out bool wasInserted, bool needID)
        {
            if (conn.Version >= 10)
            {
                return WriteDataSample(transaction, ref ds, mode, out wasInserted, needID);
            }
            int sts = 0;
            wasInserted = false;
			try {
	            using (TransGuard t = new TransGuard(conn, transaction))
	            {
	                if (mode != InsertMode.ALWAYS_INSERT)
	                {
	                    if (UpdateDataSample(t.Trans, ds, mode, ref sts))
	                    {
	                        t.makeValid();
	                        return sts;
	                    }
	                }
	
	                this.conn.CreateIdentityCommand("Data", "ID",
						"AcquisitionTime, CollectionTime, Reading, DataType, ParentID, UnitID,"
						+ " DataSetID, ExtendedInfoType, ExtendedInfoID,"
	                    + " ErrorCode, Source",
	                    conn.FormatDate(ds.acquisitionTime) + ", "
	                    + conn.FormatDate(ds.collectionTime) + ", "
	                    + conn.FormatDouble(ds.reading) + ", "
	                    + ds.dataType + ", "
	                    + ((ds.parentID == -1) ? "NULL" : ds.parentID.ToString()) + ", "
	                    + ds.unitID + ", "
	                    + ds.dataSetID + ", "
	                    + Convert.ToInt16(ds.extendedInfoType) + ", "
	                    + ((ds.extendedInfoID == -1) ? "NULL" : ds.extendedInfoID.ToString()) + ", "
	                    + ds.errorCode + ", "
	                    + Convert.ToInt16(ds.source)).ExecuteNoReturn(t.Trans);
	
	                IncrementRefcount(t.Trans, ds.extendedInfoType, ds.extendedInfoID);
	
	                t.makeValid();
	                sts = (int)DataSampleUpdateNonQueryRetCode.OK;
	                wasInserted = true;
	            }
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
            return sts;
        }

        /// <summary>
        /// Counts every row of ExtendedDataInfoMGD, including rows whose ReferenceCount is 0 and
        /// that have not yet been purged.
        /// </summary>
        public long EnsembleCount(IDatabaseTransaction trans)
		{
			try {
	            return Convert.ToInt64(conn.CreateSQLCommand("SELECT COUNT(*) FROM ExtendedDataInfoMGD").ExecuteScalar(trans));
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

        /// <summary>
        /// Records an edit of ds. On ORIGINAL or CALCULATED input, ds is changed in place into an
        /// EDITED child of itself and written in OVERWRITE mode. The caller's ds therefore comes
        /// back with source EDITED.
        /// </summary>
        public int EditDataSample(IDatabaseTransaction transaction, ref DataSample ds, out bool wasInserted,
            bool needID)
        {
            wasInserted = false;
			try { 
            	if (ds.source == DataSourceType.ORIGINAL || ds.source == DataSourceType.CALCULATED)
	            {
	                ds.parentID = ds.id;
	                ds.source = DataSourceType.EDITED;
	                return WriteDataSample(transaction, ref ds, InsertMode.OVERWRITE, out wasInserted, needID);
	            }
	            else if (ds.source == DataSourceType.HIDDEN)
	            {
	                ds.parentID = ds.id;
	                return WriteDataSample(transaction, ref ds, InsertMode.OVERWRITE, out wasInserted, needID);
	            }
	            else
	            {
	                // An EDITED sample on the older schema is rewritten in place by id.
	                // Extended-info columns and reference counts are not touched.
	                if (conn.Version < 10)
	                {
	                    this.conn.CreateSQLCommand("UPDATE Data SET " +
	                        "AcquisitionTime = " + conn.FormatDate(ds.acquisitionTime) + ", " +
	                        "CollectionTime = " + conn.FormatDate(ds.collectionTime) + ", " +
	                        "Reading = " + conn.FormatDouble(ds.reading) + ", " +
	                        "DataType = " + ds.dataType + ", " +
	                        "ParentID = " + ((ds.parentID == -1) ? "NULL" : ds.parentID.ToString()) + ", " +
	                        "UnitID = " + ds.unitID + ", " +
	                        "DataSetID = " + ds.dataSetID + ", " +
	                        "ErrorCode = " + ds.errorCode + ", " +
	                        "Source = " + Convert.ToInt16(ds.source) +
	                        " WHERE ID = " + ds.id).ExecuteNonQuery(transaction);
	                    return (int)DataSampleUpdateNonQueryRetCode.OK;
	                }
	                else
	                {
	                    // On the newer schema, ALWAYS_INSERT makes UpdateDataSample10 skip the "no
	                    // row" return; the edit is written to the parent row by parentID.
	                    int sts = UpdateDataSample10(transaction, ref ds, InsertMode.ALWAYS_INSERT, ref wasInserted);
	                    // An edit of an existing edit is never reported as an insert.
	                    wasInserted = false;
	                    return sts;
	                }
	            }            	
			}
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        /// <summary>
        /// table is inserted into the SQL as text, so it must be one of the fixed table names used
        /// here.
        /// </summary>
        public void Purge(IDatabaseTransaction transaction, string table)
        {
			try {
	            this.conn.CreateSQLCommand("DELETE FROM " + table + " WHERE ReferenceCount <= 0").ExecuteNonQuery(transaction);
			}
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        /// <summary>
        /// On the newer schema the date filter is applied again after expansion. An EDITED child
        /// whose edited time falls outside the range is dropped, even though its parent row matched
        /// in SQL.
        /// </summary>
        public DataSample[] ReadDataSamples(IDatabaseTransaction trans, UnitID unitID, DataTypeID dataTypeID,
            DateTime startDate, DateTime endDate)
        {
            string super = "SELECT * FROM Data WHERE UnitID = " + unitID
                + " AND DataType = " + dataTypeID
                + " AND AcquisitionTime >= " + conn.FormatDate(startDate) 
                + " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                + " ORDER BY AcquisitionTime";
            if (conn.Version >= 10)
            {
                return DataSample10to9(ReadDataSamples10(trans, super), true)
                    .Where(ds => ds.acquisitionTime >= startDate && ds.acquisitionTime <= endDate).ToArray();
            }
            else
            {
                return ReadDataSamples9(trans, super);
            }
        }

        public DataSample[] ReadDataSamples(IDatabaseTransaction trans, DataSetID dataSetID, DateTime acquisitionTime)
        {
            string super = "SELECT * FROM Data WHERE DataSetID = " + dataSetID
                + " AND AcquisitionTime = " + conn.FormatDate(acquisitionTime)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            if (conn.Version >= 10)
            {
                return DataSample10to9(ReadDataSamples10(trans, super), true)
                    .Where(ds => ds.acquisitionTime == acquisitionTime).ToArray();
            }
            else
            {
                return ReadDataSamples9(trans, super);
            }
        }

        /// <summary>
        /// The older schema excludes edit rows in SQL through ParentID; the newer one does it by
        /// passing withEdit false.
        /// </summary>
        public DataSample[] ReadDataSamplesBefore(IDatabaseTransaction trans, DataSetID dataSetID, DateTime acquisitionTime)
        {
            string super = "SELECT * FROM Data WHERE DataSetID = " + dataSetID
                + " AND AcquisitionTime < " + conn.FormatDate(acquisitionTime)
                + ((conn.Version < 10) ? " AND ParentID IS NULL" : "")
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                + " ORDER BY AcquisitionTime";
            if (conn.Version >= 10)
            {
                return DataSample10to9(ReadDataSamples10(trans, super), false)
                    .Where(ds => ds.acquisitionTime < acquisitionTime).ToArray();
            }
            else
            {
                return ReadDataSamples9(trans, super);
            }
        }

        /// <summary>
        /// On the newer schema an EDITED request matches rows by their original acquisition time.
        /// The final filter then keeps only children whose edited time equals that same time, so a
        /// time edit is not returned.
        /// </summary>
        public DataSample[] ReadDataSamples(IDatabaseTransaction trans, DataSetID dataSetID, DataSourceType source, DateTime acquisitionTime)
        {
            string super = "";
            if (conn.Version < 10)
            {
                super = "SELECT * FROM Data WHERE DataSetID = " + dataSetID
                    + " AND Source = " + Convert.ToInt16(source)
                    + " AND AcquisitionTime = " + conn.FormatDate(acquisitionTime);
                return ReadDataSamples9(trans, super);
            }
            else if (source == DataSourceType.EDITED)
            {
                super = "SELECT * FROM Data WHERE DataSetID = " + dataSetID
                    + " AND AcquisitionTime = " + conn.FormatDate(acquisitionTime)
                    + " AND (EditedReading IS NOT NULL OR EditedAcquisitionTime IS NOT NULL)";
            }
            else
            {
                super = "SELECT * FROM Data WHERE DataSetID = " + dataSetID
                    + " AND AcquisitionTime = " + conn.FormatDate(acquisitionTime);
            }
            return DataSample10to9(ReadDataSamples10(trans, super), true)
                .Where(ds => ds.acquisitionTime == acquisitionTime && ds.source == source).ToArray();
        }

        /// <summary>
        /// The empty prefix means the SELECT must return the plain column names.
        /// </summary>
        protected DataSample[] ReadDataSamples9(IDatabaseTransaction trans, string sql)
        {
			try {
	            ISQLCommand cmd = conn.CreateSQLCommand(sql);
	            using (IDataReader r = cmd.ExecuteReader(trans))
	            {
	                queryTiming_ = cmd.QueryTiming;
	                List<DataSample> dsl = new List<DataSample>();
	                while (r.Read())
	                {
	                    dsl.Add(ReadDataSample9(r, ""));
	                }
	
	                return dsl.ToArray();
	            }
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}

        }

        protected DataSample10[] ReadDataSamples10(IDatabaseTransaction trans, string sql)
        {
			try {
	            ISQLCommand cmd = conn.CreateSQLCommand(sql);
	            using (IDataReader r = cmd.ExecuteReader(trans))
	            {
	                queryTiming_ = cmd.QueryTiming;
	                List<DataSample10> dsl = new List<DataSample10>();
	                while (r.Read())
	                {
	                    dsl.Add(ReadDataSample10(r));
	                }
	
	                return dsl.ToArray();
	            }
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        /// <summary>
        /// The range comes from the data set's own first and last acquisition times, edited times
        /// included on the newer schema. When the set is empty both are a fixed past date, so the
        /// loop runs once over an empty range.
        /// </summary>
        public void DeleteDataSamples(IDatabaseTransaction trans, DataSetID dataSetID, bool includeOriginal)
        {
            DateTime bDate;
            DateTime eDate;
            if (!this.GetBegEndAcquisitionDates(trans, dataSetID, out bDate, out eDate))
            {
                bDate = new DateTime(1977, 1, 1);
                eDate = new DateTime(1977, 1, 1);
            }
            
            DateTime startDate = bDate;
            while (startDate <= eDate)
            {
                // With no caller transaction, every window is committed on its own. A failure
                // part-way leaves the earlier windows deleted.
                IDatabaseTransaction trns = trans;
                if (trans == null)
                {
                    trns = this.conn.BeginTransaction();
                }

                DateTime stDate = startDate;
                // Windows overlap at their borders. For example, days 0..7 and then 7..14. Rows
                // exactly on a border are matched by two statements, and the second finds them
                // already gone.
                DateTime enDate = (startDate + dateIncrement) > eDate ? eDate : startDate + dateIncrement;
                string where = " WHERE Data.DataSetID = " + dataSetID +
                    " AND Data.AcquisitionTime >= " + conn.FormatDate(stDate) +
                    " AND Data.AcquisitionTime <= " + conn.FormatDate(enDate);
                if (conn.Version < 10)
                {
                    DeleteDataSamples9(trns, where, includeOriginal);
                }
                else
                {
                    DeleteDataSamples10(trns, where, includeOriginal);
                }
                if (trans == null)
                {
                    trns.Transaction.Commit();
                }

                startDate += dateIncrement;
            }
        }

        /// <summary>
        /// Deletes one row by id: the whole row when includeOriginal is set, otherwise only its
        /// edits.
        /// </summary>
        public void DeleteDataSamples(IDatabaseTransaction trans, DataID id, bool includeOriginal)
        {
            IDatabaseTransaction trns = trans;
            if (trans == null)
            {
                trns = this.conn.BeginTransaction();
            }
            string where = " WHERE Data.ID = " + id;
            if (conn.Version < 10)
            {
                DeleteDataSamples9(trns, where, includeOriginal);
            }
            else
            {
                DeleteDataSamples10(trns, where, includeOriginal);
            }
            if (trans == null)
            {
                trns.Transaction.Commit();
            }
        }

        public void DeleteDataSamples(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate,
            DateTime endDate, bool includeOriginal)
        {
            DateTime tempDate = startDate;
            while (tempDate <= endDate)
            {
                IDatabaseTransaction trns = trans;
                if (trans == null)
                {
                    trns = this.conn.BeginTransaction();
                }

                DateTime stDate = tempDate;
                DateTime enDate = (tempDate + dateIncrement) > endDate ? endDate : tempDate + dateIncrement;
                string where = " WHERE Data.DataSetID = " + dataSetID +
                    " AND Data.AcquisitionTime >= " + conn.FormatDate(stDate) +
                    " AND Data.AcquisitionTime <= " + conn.FormatDate(enDate);
                if (conn.Version < 10)
                {
                    DeleteDataSamples9(trns, where, includeOriginal);
                }
                else
                {
                    DeleteDataSamples10(trns, where, includeOriginal);
                }
                if (trans == null)
                {
                    trns.Transaction.Commit();
                }

                tempDate += dateIncrement;
            }
        }

        public void DeleteDataSamplesByCollectionTime(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate,
            DateTime endDate, bool includeOriginal)
        {
            DateTime tempDate = startDate;
            while (tempDate <= endDate)
            {
                IDatabaseTransaction trns = trans;
                if (trans == null)
                {
                    trns = this.conn.BeginTransaction();
                }

                DateTime stDate = tempDate;
                DateTime enDate = (tempDate + dateIncrement) > endDate ? endDate : tempDate + dateIncrement;
                string where = " WHERE Data.DataSetID = " + dataSetID +
                    " AND Data.CollectionTime >= " + conn.FormatDate(stDate) +
                    " AND Data.CollectionTime <= " + conn.FormatDate(enDate);
                if (conn.Version < 10)
                {
                    DeleteDataSamples9(trns, where, includeOriginal);
                }
                else
                {
                    DeleteDataSamples10(trns, where, includeOriginal);
                }
                if (trans == null)
                {
                    trns.Transaction.Commit();
                }

                tempDate += dateIncrement;
            }
        }

        /// <summary>
        /// where must end in a form that can take a further condition, such as "WHERE x AND ". It
        /// is used as the filter of the row count and inside the COUNT and EXISTS subqueries.
        /// </summary>
        private void UpdateExtendedInfoReferenceCounts(IDatabaseTransaction trans, string where)
        {
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT COUNT(*) FROM Data " +
                where + " Data.ExtendedInfoType = " + Convert.ToInt16(ExtendedDataInfoType.MGD));
            // The UPDATE is skipped when no matching row references MGD data. Each referenced MGD
            // row loses one reference per matching row that points at it. Jet (Access) takes no
            // subquery in SET, so there it is decremented once, however many rows point at it.
            if (Convert.ToInt64(cmd.ExecuteScalar(trans)) > 0)
            {
                cmd = conn.CreateSQLCommand("UPDATE ExtendedDataInfoMGD SET ReferenceCount = ReferenceCount - " +
                    (conn.DatabaseType == DatabaseType.Access ? "1" : "(SELECT COUNT(*) FROM Data " + where +
                    " ExtendedDataInfoMGD.ID = Data.ExtendedInfoID AND Data.ExtendedInfoType = " +
                    Convert.ToInt16(ExtendedDataInfoType.MGD) + ")") +
                    " WHERE EXISTS (SELECT ID FROM Data " + where + " ExtendedDataInfoMGD.ID = Data.ExtendedInfoID AND " +
                    "Data.ExtendedInfoType = " + Convert.ToInt16(ExtendedDataInfoType.MGD) + ")");
                cmd.ExecuteNonQuery(trans);
                queryTiming_ = cmd.QueryTiming;
            }

            cmd = conn.CreateSQLCommand("SELECT COUNT(*) FROM Data " +
                where + " Data.ExtendedInfoType = " + Convert.ToInt16(ExtendedDataInfoType.EVENT));
            if (Convert.ToInt64(cmd.ExecuteScalar(trans)) > 0)
            {
                cmd = conn.CreateSQLCommand("UPDATE ExtendedEventInfo SET ReferenceCount = ReferenceCount - " +
                    (conn.DatabaseType == DatabaseType.Access ? "1" : "(SELECT COUNT(*) FROM Data " + where +
                    " ExtendedEventInfo.ID = Data.ExtendedInfoID AND Data.ExtendedInfoType = " +
                    Convert.ToInt16(ExtendedDataInfoType.EVENT) + ")") +
                    " WHERE EXISTS (SELECT ID FROM Data " + where + " ExtendedEventInfo.ID = Data.ExtendedInfoID AND " +
                    "Data.ExtendedInfoType = " + Convert.ToInt16(ExtendedDataInfoType.EVENT) + ")");
                cmd.ExecuteNonQuery(trans);
                queryTiming_ += cmd.QueryTiming;
            }
        }

        /// <summary>
        /// Reference counts are lowered before the DELETE, because the subquery needs the Data rows
        /// that still exist. Purge then removes any extended-info row whose count reached 0.
        /// </summary>
        private void DeleteDataSamples9(IDatabaseTransaction trans, string qpWhere, bool includeOriginal)
        {
			try {
	            using (TransGuard t = new TransGuard(conn, trans))
	            {
	                string where = qpWhere;
	                if (where.Length > 0)
	                    where += " AND ";
	                else
	                    where = "WHERE ";
	                // Without includeOriginal only edit rows, those with a ParentID, release their
	                // references.
	                if (!includeOriginal)
	                    where += "Data.ParentID IS NOT NULL AND ";
	
	                UpdateExtendedInfoReferenceCounts(t.Trans, where);
	
	                where = qpWhere;
	                if (!includeOriginal)
	                {
	                    // The row filter for the DELETE also takes rows with Source 1 that have no
	                    // parent. The reference-count step above did not include these rows.
	                    if (where.Length > 0)
	                        where += " AND (Data.ParentID IS NOT NULL OR Data.Source = 1)";
	                    else
	                        where = "WHERE Data.ParentID IS NOT NULL OR Data.Source = 1";
	                }
	                string sql = "DELETE FROM Data " + where;
	                ISQLCommand cmd = conn.CreateSQLCommand(sql);
	                cmd.ExecuteNonQuery(t.Trans);
	                queryTiming_ += cmd.QueryTiming;
	
	                Purge(t.Trans, "ExtendedDataInfoMGD");
	                Purge(t.Trans, "ExtendedEventInfo");
	                t.makeValid();
	            }
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        /// <summary>
        /// Without includeOriginal, rows are kept and only their edit columns are cleared, so
        /// extended-info references are unchanged.
        /// </summary>
        private void DeleteDataSamples10(IDatabaseTransaction trans, string where, bool includeOriginal)
        {
			try {
	            using (TransGuard t = new TransGuard(conn, trans))
	            {
	                if (includeOriginal)
	                {
	                    UpdateExtendedInfoReferenceCounts(t.Trans, where + " AND ");
	                    string sql = "DELETE FROM Data " + where;
	                    ISQLCommand cmd = conn.CreateSQLCommand(sql);
	                    cmd.ExecuteNonQuery(t.Trans);
	                    queryTiming_ += cmd.QueryTiming;
	                    Purge(t.Trans, "ExtendedDataInfoMGD");
	                    Purge(t.Trans, "ExtendedEventInfo");
	                }
	                else
	                {
	                    string sql = "UPDATE Data SET EditedReading = NULL, EditedReadingCTime = NULL, " +
	                        "EditedAcquisitionTime = NULL, EditedAcquisitionTimeCTime = NULL " + where;
	                    ISQLCommand cmd = conn.CreateSQLCommand(sql);
	                    cmd.ExecuteNonQuery(t.Trans);
	                    queryTiming_ += cmd.QueryTiming;
	                }
	                t.makeValid();
	            }
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        /// <summary>
        /// refCount is not used: the row always starts with a ReferenceCount of 1. The blob is
        /// written by a separate parameterised UPDATE after the insert. A null or empty blob leaves
        /// ExtendedInfo NULL.
        /// </summary>
        public ExtendedInfoID WriteMGDExtendedData(IDatabaseTransaction transaction, byte[] extendedInfo, int refCount)
        {
			try {
	            using (TransGuard t = new TransGuard(conn, transaction))
	            {
	                long id = conn.CreateIdentityCommand(
	                    "INSERT INTO ExtendedDataInfoMGD (%ID%, ReferenceCount, ExtendedInfo) VALUES (%%, 1, NULL)").Execute(t.Trans);
	                if (extendedInfo != null && extendedInfo.Length > 0)
	                {
	                    string b = this.conn.FormatParameter("blobparam");
	                    ISQLCommand cmd = this.conn.CreateSQLCommand("UPDATE ExtendedDataInfoMGD SET ExtendedInfo = " +
	                        b + " WHERE ID = " + id);
	                    cmd.AddBlob(b, extendedInfo);
	                    cmd.ExecuteNonQuery(t.Trans);
	                }
	                t.makeValid();
	                return new ExtendedInfoID(id);
	            }
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        public byte[] ReadMGDExtendedData(IDatabaseTransaction trans, ExtendedInfoID id)
        {
			try {
	            ISQLCommand cmd = this.conn.CreateSQLCommand("SELECT ExtendedInfo FROM ExtendedDataInfoMGD WHERE ID = " + id);
	
	            using (IDataReader reader = cmd.ExecuteReader(trans))
	            {
	                this.queryTiming_ = cmd.QueryTiming;
	
	                if (reader.Read())
	                {
	                    if (reader["ExtendedInfo"] == DBNull.Value)
	                    {
	                        return null;
	                    }

	                    // The first GetBytes call with a null buffer returns the field length. The
	                    // second call fills the buffer.
	                    int len = Convert.ToInt32(reader.GetBytes(0, 0, null, 0, 0));
	                    byte[] buf = new byte[len];
	                    reader.GetBytes(0, 0, buf, 0, len);
	                    return buf;
	                }
	            }
	            return null;
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        public void DeleteMGDExtendedData(IDatabaseTransaction transaction, ExtendedInfoID id)
        {
			try {
				conn.CreateSQLCommand("DELETE FROM ExtendedDataInfoMGD WHERE ID = " + id).ExecuteNonQuery(transaction);
			}
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        /// <summary>
        /// Unlike the MGD writer, the starting ReferenceCount is refCount. With 0, the row can be
        /// removed by the next Purge unless a Data row takes a reference on it first.
        /// </summary>
        public ExtendedInfoID WriteEventExtendedInfo(IDatabaseTransaction transaction, byte[] extendedInfo, int refCount)
        {
	        try {
	            using (TransGuard t = new TransGuard(conn, transaction))
	            {
	                long id = conn.CreateIdentityCommand("INSERT INTO ExtendedEventInfo (%ID%, ReferenceCount, ExtendedInfo)" +
	                    " VALUES (%%, " + refCount + ", NULL)").Execute(t.Trans);
	                if (extendedInfo != null && extendedInfo.Length > 0)
	                {
	                    string b = this.conn.FormatParameter("blobparam");
	                    ISQLCommand cmd = this.conn.CreateSQLCommand("UPDATE ExtendedEventInfo SET ExtendedInfo = " +
	                        b + " WHERE ID = " + id);
	                    cmd.AddBlob(b, extendedInfo);
	                    cmd.ExecuteNonQuery(t.Trans);
	                }
	                t.makeValid();
	                return new ExtendedInfoID(id);
	            }
	        }
	        catch (Exception e)
	        {
	            Logger.LogError(e);
	            throw;
	        }
        }

        public byte[] ReadEventExtendedInfo(IDatabaseTransaction trans, ExtendedInfoID id)
        {
			try {
	            using (IDataReader reader = this.conn.CreateSQLCommand("SELECT ExtendedInfo FROM ExtendedEventInfo WHERE ID = " + id).ExecuteReader(trans))
	            {
	                if (reader.Read())
	                {
	                    if (reader["ExtendedInfo"] == DBNull.Value)
	                    {
	                        return null;
	                    }
	
	                    int len = Convert.ToInt32(reader.GetBytes(0, 0, null, 0, 0));
	                    byte[] buf = new byte[len];
	                    reader.GetBytes(0, 0, buf, 0, len);
	                    return buf;
	                }
	            }
	            return null;
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        /// <summary>
        /// Rows whose ExtendedInfo is NULL are skipped. The result is in ID order.
        /// </summary>
        public List<Tuple<long, byte[]>> ReadEventExtendedInfo(IDatabaseTransaction trans)
        {
            List<Tuple<long, byte[]>> retVal = new List<Tuple<long, byte[]>>();
            try
            {
                using (var r = conn.CreateSQLCommand("SELECT ExtendedInfo, ID FROM ExtendedEventInfo ORDER BY ID").ExecuteReader(trans))
                {
                    while (r.Read())
                    {
                        if (r["ExtendedInfo"] != DBNull.Value)
                        {
                            long eiID = Convert.ToInt64(r["ID"]);
                            int len = Convert.ToInt32(r.GetBytes(0, 0, null, 0, 0));
                            byte[] buf = new byte[len];
                            r.GetBytes(0, 0, buf, 0, len);
                            retVal.Add(Tuple.Create(eiID, buf));
                        }
                    }
                }
                return retVal;
            }
            catch(Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        public void DeleteEventExtendedInfo(IDatabaseTransaction transaction, ExtendedInfoID id)
        {
			try {
				this.conn.CreateSQLCommand("DELETE FROM ExtendedEventInfo WHERE ID = " + id).ExecuteNonQuery(transaction);
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        public DataSample[] MostRecentData(IDatabaseTransaction trans)
        {
            if (conn.Version >= 10) return MostRecentData10(trans);
            return MostRecentData9(trans);
        }

        /// <summary>
        /// On SQL Server a single grouped query is used, with MAX on every column. The returned
        /// columns can then come from different rows that share the latest time in a data set.
        /// </summary>
        private DataSample[] MostRecentData9(IDatabaseTransaction trans)
        {
            List<DataSample> dataList;
            string sql;
            ISQLCommand cmd;
            DataSample[] retVal;
            if (conn.DatabaseType == DatabaseType.SQLServer)
            {
                try
                {
                    dataList = new List<DataSample>();
                    sql = "SELECT MAX(ID) AS MaxID, MAX(AcquisitionTime) AS MaxAcquisitionTime, " +
                        "MAX(CollectionTime) AS MaxCollectionTime, MAX(Reading) AS MaxReading, " +
                        "MAX(DataType) AS MaxDataType, MAX(DataSetID) AS MaxDataSetID, " +
                        "MAX(ExtendedInfoType) AS MaxExtendedInfoType, MAX(ExtendedInfoID) AS MaxExtendedInfoID, " +
                        "MAX(ErrorCode) AS MaxErrorCode, MAX(Source) AS MaxSource, " +
                        "MAX(UnitID) AS MaxUnitID, MAX(ParentID) AS MaxParentID " +
                        "FROM Data d " +
                        "WHERE (ParentID IS NULL OR Source = 0 OR Source = 2) " +
                        "AND AcquisitionTime =(SELECT MAX(AcquisitionTime) from Data WHERE DataSetID = d.DataSetID) " +
                        "GROUP BY DataSetID";
                    cmd = this.conn.CreateSQLCommand(sql);
                    using (IDataReader reader = cmd.ExecuteReader(trans))
                    {
                        this.queryTiming_ = cmd.QueryTiming;
                        while (reader.Read())
                        {
                            dataList.Add(ReadDataSample9(reader, "Max"));
                        }
                    }
                    retVal = dataList.ToArray();
                }
                catch (Exception e)
                {
                    Logger.LogError(e);
                    throw;
                }
            }
            else
            {
                try
                {
                    sql = "SELECT DataSetID, MAX(AcquisitionTime) AS MaxAcquisitionTime FROM Data WHERE " +
                        "(ParentID IS NULL OR Source = 0 OR Source = 2) GROUP BY DataSetID";
                    cmd = this.conn.CreateSQLCommand(sql);
                    List<long> dataSetIDs = new List<long>();
                    List<DateTime> aTimes = new List<DateTime>();
                    using (IDataReader reader = cmd.ExecuteReader(trans))
                    {
                        this.queryTiming_ = cmd.QueryTiming;
                        while (reader.Read())
                        {
                            dataSetIDs.Add(Convert.ToInt64(reader["DataSetID"]));
                            aTimes.Add(conn.ParseDateTime(reader, "MaxAcquisitionTime"));
                        }
                    }
                    // The other database types first fetch each data set's latest time, then read
                    // those rows with an OR of conditions. A query is sent at i = 30, 60, ... and
                    // at the last item, so the first batch has 31 conditions and later batches 30.
                    int windowsPerQuery = 30;
                    List<DataSample> dsl = new List<DataSample>();
                    string sql0 = "SELECT * FROM Data WHERE ";
                    sql = sql0;
                    for (int i = 0; i < dataSetIDs.Count; i++)
                    {
                        sql += "(DataSetID = " + dataSetIDs[i] + " AND AcquisitionTime = "
                            + conn.FormatDate(aTimes[i]) + ")";
                        if (((i > 0) && ((i % windowsPerQuery) == 0)) || i == (dataSetIDs.Count - 1))
                        {
                            cmd = this.conn.CreateSQLCommand(sql);
                            using (IDataReader reader = cmd.ExecuteReader(trans))
                            {
                                this.queryTiming_ += cmd.QueryTiming;
                                while (reader.Read())
                                {
                                    dsl.Add(ReadDataSample9(reader, ""));
                                }
                            }
                            sql = sql0;
                        }
                        else
                        {
                            sql += " OR ";
                        }
                    }
                    retVal = dsl.ToArray();
                }
                catch (Exception e)
                {
                    Logger.LogError(e);
                    throw;
                }
            }
            return retVal;
        }

        private DataSample[] MostRecentData10(IDatabaseTransaction trans)
        {
            try
            {
                // Source 0 and 2 are given as raw numbers here. They must stay in step with the
                // DataSourceType values.
                string sql = "SELECT DataSetID, MAX(AcquisitionTime) AS MaxAcquisitionTime FROM Data WHERE " +
                    "(Source = 0 OR Source = 2) GROUP BY DataSetID";
                ISQLCommand cmd = this.conn.CreateSQLCommand(sql);
                List<long> dataSetIDs = new List<long>();
                List<DateTime> aTimes = new List<DateTime>();
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    while (reader.Read())
                    {
                        dataSetIDs.Add(Convert.ToInt64(reader["DataSetID"]));
                        aTimes.Add(conn.ParseDateTime(reader, "MaxAcquisitionTime"));
                    }
                }
                int windowsPerQuery = 30;
                List<DataSample> retVal = new List<DataSample>();
                string sql0 = "SELECT * FROM Data WHERE ";
                sql = sql0;
                for (int i = 0; i < dataSetIDs.Count; i++)
                {
                    sql += "(DataSetID = " + dataSetIDs[i] + " AND AcquisitionTime = " + conn.FormatDate(aTimes[i]) + ")";
                    if (((i > 0) && ((i % windowsPerQuery) == 0)) || i == (dataSetIDs.Count - 1))
                    {
                        cmd = this.conn.CreateSQLCommand(sql);
                        using (IDataReader reader = cmd.ExecuteReader(trans))
                        {
                            this.queryTiming_ += cmd.QueryTiming;
                            while (reader.Read())
                            {
                                retVal.AddRange(DataSample10to9(ReadDataSample10(reader), false));
                            }
                        }
                        sql = sql0;
                    }
                    else
                    {
                        sql += " OR ";
                    }
                }
                return retVal.ToArray();
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        public List<DataSample10> GetAllDataInAcquisitionTimeRangeAs10(IDatabaseTransaction trans, DataSetID id)
        {
            return GetAllDataInAcquisitionTimeRangeAs10(trans, id, DateTime.MinValue, DateTime.MaxValue);
        }

        public List<DataSample10> GetAllDataInAcquisitionTimeRangeAs10(IDatabaseTransaction trans, DataSetID id, 
            DateTime dtBegin, DateTime dtEnd)
        {
            if (conn.Version >= 10)
            {
                return GetAllDataInAcquisitionTimeRange10As10(trans, id, dtBegin, dtEnd);
            }
            return GetAllDataInAcquisitionTimeRange9As10(trans, id, dtBegin, dtEnd);
        }

        private List<DataSample10> GetAllDataInAcquisitionTimeRange10As10(IDatabaseTransaction trans, 
            DataSetID dataSetID, DateTime dtBegin, DateTime dtEnd)
        {
            List<DataSample10> dataList = new List<DataSample10>();
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID
                + " AND AcquisitionTime >= " + conn.FormatDate(dtBegin) + " AND AcquisitionTime <= " + conn.FormatDate(dtEnd)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + " ORDER BY AcquisitionTime";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    dataList.Add(ReadDataSample10(reader));
                }
            }
            return dataList;
        }

        /// <summary>
        /// Rebuilds the newer shape from older rows. Originals are indexed by id first, so an edit
        /// row can be merged whatever the row order.
        /// </summary>
        private List<DataSample10> GetAllDataInAcquisitionTimeRange9As10(IDatabaseTransaction trans, 
            DataSetID dataSetID, DateTime dtBegin, DateTime dtEnd)
        {
            List<DataSample> ds9List = new List<DataSample>();
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID
                + " AND AcquisitionTime >= " + conn.FormatDate(dtBegin) + " AND AcquisitionTime <= " + conn.FormatDate(dtEnd)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + " ORDER BY AcquisitionTime";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    ds9List.Add(ReadDataSample9(reader, ""));
                }
            }
            Dictionary<DataID, DataSample10> dctDs10 = new Dictionary<DataID, DataSample10>();
            foreach (DataSample ds9 in ds9List)
            {
                if (ds9.parentID == -1)
                {
                    DataSample10 ds10 = new DataSample10()
                    {
                        id = ds9.id,
                        acquisitionTime = ds9.acquisitionTime,
                        collectionTime = ds9.collectionTime,
                        reading = ds9.reading,
                        dataType = ds9.dataType,
                        unitID = ds9.unitID,
                        dataSetID = ds9.dataSetID,
                        extendedInfoType = ds9.extendedInfoType,
                        extendedInfoID = ds9.extendedInfoID,
                        errorCode = ds9.errorCode,
                        source = ds9.source,
                        editedAcquisitionTime = null,
                        editedAcquisitionTimeCTime = null,
                        editedReading = null,
                        editedReadingCTime = null
                    };
                    dctDs10.Add(ds10.id, ds10);
                }
            }
            foreach (DataSample ds9 in ds9List)
            {
                if (ds9.parentID != -1 && dctDs10.ContainsKey(ds9.parentID))
                {
                    DataSample10 ds10 = dctDs10[ds9.parentID];
                    // A field is taken as edited only when it differs from the original. An edit
                    // that keeps the same value leaves the edit column null. When several edits
                    // share a parent, the last one read wins for each field.
                    if (ds9.reading != ds10.reading)
                    {
                        ds10.editedReading = ds9.reading;
                        ds10.editedReadingCTime = ds9.collectionTime;
                    }
                    if (ds9.acquisitionTime != ds10.acquisitionTime)
                    {
                        ds10.editedAcquisitionTime = ds9.acquisitionTime;
                        ds10.editedAcquisitionTimeCTime = ds9.collectionTime;
                    }
                    // DataSample10 is a value type: the changed copy has to be stored back into
                    // the dictionary.
                    dctDs10[ds9.parentID] = ds10;
                }
            }
            List<DataSample10> retVal = dctDs10.Values.ToList();
            // The result is re-sorted because Dictionary.Values does not guarantee order.
            retVal.Sort(Comparer<DataSample10>.Create(
                (DataSample10 x, DataSample10 y) => { 
                    return x.acquisitionTime.CompareTo(y.acquisitionTime);
                }
            ));
            return retVal;
        }

        public List<DataSample> GetAllData(IDatabaseTransaction trans, DataSetID id)
        {
            if (conn.Version >= 10) return GetAllData10(trans, id);

            return GetAllData9(trans, id, "", DateTime.MinValue, DateTime.MaxValue);
        }

        public List<DataSample> GetAllDataInAcquisitionTimeRange(IDatabaseTransaction trans, DataSetID id, DateTime dtBegin, DateTime dtEnd)
        {
            if (conn.Version >= 10) return GetAllDataInAcquisitionTimeRange10(trans, id, dtBegin, dtEnd);

            return GetAllData9(trans, id, "AcquisitionTime", dtBegin, dtEnd);
        }

        public List<DataSample> GetAllDataInCollectionTimeRange(IDatabaseTransaction trans, DataSetID id, DateTime dtBegin, DateTime dtEnd)
        {
            if (conn.Version >= 10) return GetAllDataInCollectionTimeRange10(trans, id, dtBegin, dtEnd);

            return GetAllData9(trans, id, "CollectionTime", dtBegin, dtEnd);
        }

        /// <summary>
        /// whereField is inserted into the SQL as text. An empty value disables the time filter.
        /// The second half of the UNION filters edits by their parent's time, so an edit whose own
        /// time is outside the range is still returned.
        /// </summary>
        private List<DataSample> GetAllData9(IDatabaseTransaction trans, DataSetID id, string whereField, DateTime dtBegin, DateTime dtEnd)
        {
			try {
	            string strBeginTime = "";
	            string strBeginTimeOrg = "";
	            if (!string.IsNullOrEmpty(whereField))
	            {
	                strBeginTime = " AND " + whereField + " >= " + conn.FormatDate(dtBegin) +
	                    " AND " + whereField + " <= " + conn.FormatDate(dtEnd) + " ";
	
	                strBeginTimeOrg = " AND Org." + whereField + " >= " + conn.FormatDate(dtBegin) +
	                    " AND Org." + whereField + " <= " + conn.FormatDate(dtEnd) + " ";
	            }
	
	            string sql = "SELECT D.ID AS ID, D.AcquisitionTime AS AcquisitionTime, " +
	            "D.CollectionTime AS CollectionTime, D.Reading AS Reading, D.DataType AS DataType, " +
	            "D.ExtendedInfoType AS ExtendedInfoType, D.ExtendedInfoID AS ExtendedInfoID, " +
	            "D.UnitID AS UnitID, " +
	            "D.DataSetID AS DataSetID, D.ParentID AS ParentID, " +
	            "D.ErrorCode AS ErrorCode, D.Source AS Source" +
	            " FROM Data D " +
	            "WHERE (D.ParentID IS NULL) AND DataSetID = " + id + strBeginTime +
	            " AND D.Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + " " +
	
	            "UNION " +
	
	            "SELECT Md.ID AS ID, Md.AcquisitionTime AS AcquisitionTime, " +
	            "Md.CollectionTime AS CollectionTime, Md.Reading AS Reading, Md.DataType AS DataType, " +
	            "Md.ExtendedInfoType AS ExtendedInfoType, Md.ExtendedInfoID AS ExtendedInfoID, " +
	            "Md.UnitID AS UnitID, " +
	            "Md.DataSetID AS DataSetID, Md.ParentID AS ParentID, " +
	            "Md.ErrorCode AS ErrorCode, Md.Source AS Source" +
	            " FROM Data Md " +
	            "INNER JOIN Data Org ON Md.ParentID = Org.ID WHERE Org.DataSetID = " + id + strBeginTimeOrg +
	            "  AND Md.Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + " ORDER BY AcquisitionTime";
	
	            ISQLCommand cmd = conn.CreateSQLCommand(sql);
	            using (IDataReader r = cmd.ExecuteReader(trans))
	            {
	                this.queryTiming_ = cmd.QueryTiming;
	                List<DataSample> dataList = new List<DataSample>();
	                while (r.Read())
	                {
	                    dataList.Add(ReadDataSample9(r, ""));
	                }
	                return dataList;
	            }
			} 
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }


        /*******************************************************************************
        *  Get all data samples of a data set, original and edited, sorted by time
        *
        * [Arguments:]
        * 	@dataSetID = DataSet ID
        *
        * [Return:]
        *  List<DataSample>
        *******************************************************************************/
        public List<DataSample> GetAllData10(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            List<DataSample> retval = new List<DataSample>();
            retval.AddRange(GetOriginalData10(trans, dataSetID));
            retval.AddRange(GetEditedData10(trans, dataSetID));
            // Originals and edits are merged. On equal acquisition time, collection time decides
            // the order, so an original comes before its reading edit when that edit was collected
            // later.
            retval.Sort(Comparer<DataSample>.Create(
                (DataSample x, DataSample y) =>
                {
                    int order = x.acquisitionTime.CompareTo(y.acquisitionTime);
                    if (order != 0) return order;
                    return x.collectionTime.CompareTo(y.collectionTime);
                }
            ));
            return retval;
        }

        public List<DataSample> GetAllDataInTimeRange10(IDatabaseTransaction trans, DataSetID dataSetID, DateTime dtBegin, DateTime dtEnd)
        {
            List<DataSample> retval = new List<DataSample>();
            retval.AddRange(GetOriginalData10(trans, dataSetID, dtBegin, dtEnd));
            retval.AddRange(GetEditedData10(trans, dataSetID, dtBegin, dtEnd));
            retval.Sort(Comparer<DataSample>.Create(
                (DataSample x, DataSample y) =>
                {
                    int order = x.acquisitionTime.CompareTo(y.acquisitionTime);
                    if (order != 0) return order;
                    return x.collectionTime.CompareTo(y.collectionTime);
                }
            ));
            return retval;
        }

        public List<DataSample> GetAllDataInAcquisitionTimeRange10(IDatabaseTransaction trans, DataSetID dataSetID, 
            DateTime dtBegin, DateTime dtEnd)
        {
            List<DataSample> retval = new List<DataSample>();
            retval.AddRange(GetOriginalData10(trans, dataSetID, dtBegin, dtEnd));
            retval.AddRange(GetEditedData10(trans, dataSetID, dtBegin, dtEnd));
            retval.Sort(Comparer<DataSample>.Create(
                (DataSample x, DataSample y) =>
                {
                    int order = x.acquisitionTime.CompareTo(y.acquisitionTime);
                    if (order != 0) return order;
                    return x.collectionTime.CompareTo(y.collectionTime);
                }
            ));
            return retval;
        }

        public List<DataSample> GetAllDataInCollectionTimeRange10(IDatabaseTransaction trans, DataSetID dataSetID, 
            DateTime dtBegin, DateTime dtEnd)
        {
            List<DataSample> retval = new List<DataSample>();
            retval.AddRange(GetOriginalDataByCollectionTime10(trans, dataSetID, dtBegin, dtEnd));
            retval.AddRange(GetEditedDataByCollectionTime10(trans, dataSetID, dtBegin, dtEnd));
            retval.Sort(Comparer<DataSample>.Create(
                (DataSample x, DataSample y) =>
                {
                    int order = x.acquisitionTime.CompareTo(y.acquisitionTime);
                    if (order != 0) return order;
                    return x.collectionTime.CompareTo(y.collectionTime);
                }
            ));
            return retval;
        }

        public DataSample[] GetOriginalData(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            if (conn.Version >= 10) return GetOriginalData10(trans, dataSetID);
            return GetOriginalData9(trans, dataSetID);
        }

        public DataSample[] GetOriginalData(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            if (conn.Version >= 10) return GetOriginalData10(trans, dataSetID, startDate, endDate);
            return GetOriginalData9(trans, dataSetID, startDate, endDate);
        }

        public DataSample[] GetOriginalDataByCollectionTime(IDatabaseTransaction trans, DataSetID dataSetID, 
            DateTime startDate, DateTime endDate)
        {
            if (conn.Version >= 10) return GetOriginalDataByCollectionTime10(trans, dataSetID, startDate, endDate);
            return GetOriginalDataByCollectionTime9(trans, dataSetID, startDate, endDate);
        }

        private DataSample[] GetOriginalData9(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            try
            {
                string sql = "SELECT D.ID AS OriginalID, D.AcquisitionTime AS OriginalAcquisitionTime, " +
                    "D.CollectionTime AS OriginalCollectionTime, D.Reading AS OriginalReading, D.DataType AS OriginalDataType, " +
                    "D.ExtendedInfoType AS OriginalExtendedInfoType, D.ExtendedInfoID AS OriginalExtendedInfoID, D.ParentID AS OriginalParentID, " +
                    "D.UnitID AS OriginalUnitID, D.DataSetID AS OriginalDataSetID, " +
                    "D.ErrorCode AS OriginalErrorCode, D.Source AS OriginalSource FROM Data D WHERE (D.ParentID IS NULL " +
                    "OR D.Source = " + Convert.ToInt16(DataSourceType.ORIGINAL) + " OR D.Source = " + Convert.ToInt16(DataSourceType.CALCULATED) + ") " +
                    " AND DataSetID = " + dataSetID + " ORDER BY D.AcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Original"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        private DataSample[] GetOriginalData9(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            try
            {
                string sql = "SELECT D.ID AS OriginalID, D.AcquisitionTime AS OriginalAcquisitionTime, " +
                    "D.CollectionTime AS OriginalCollectionTime, D.Reading AS OriginalReading, D.DataType AS OriginalDataType, " +
                    "D.ExtendedInfoType AS OriginalExtendedInfoType, D.ExtendedInfoID AS OriginalExtendedInfoID, D.ParentID AS OriginalParentID, " +
                    "D.UnitID AS OriginalUnitID, D.DataSetID AS OriginalDataSetID, " +
                    "D.ErrorCode AS OriginalErrorCode, D.Source AS OriginalSource FROM Data D WHERE (D.ParentID IS NULL " +
                    "OR D.Source = " + Convert.ToInt16(DataSourceType.ORIGINAL) + " OR D.Source = " + Convert.ToInt16(DataSourceType.CALCULATED) + ") " +
                    " AND D.DataSetID = " + dataSetID + " AND D.AcquisitionTime >= " + conn.FormatDate(startDate) +
                    " AND D.AcquisitionTime <= " + conn.FormatDate(endDate) + " ORDER BY D.AcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Original"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        private DataSample[] GetOriginalDataByCollectionTime9(IDatabaseTransaction trans, DataSetID dataSetID, 
            DateTime startDate, DateTime endDate)
        {
            try
            {
                string sql = "SELECT D.ID AS OriginalID, D.AcquisitionTime AS OriginalAcquisitionTime, " +
                    "D.CollectionTime AS OriginalCollectionTime, D.Reading AS OriginalReading, D.DataType AS OriginalDataType, " +
                    "D.ExtendedInfoType AS OriginalExtendedInfoType, D.ExtendedInfoID AS OriginalExtendedInfoID, D.ParentID AS OriginalParentID, " +
                    "D.UnitID AS OriginalUnitID, D.DataSetID AS OriginalDataSetID, " +
                    "D.ErrorCode AS OriginalErrorCode, D.Source AS OriginalSource FROM Data D WHERE (D.ParentID IS NULL " +
                    "OR D.Source = " + Convert.ToInt16(DataSourceType.ORIGINAL) + " OR D.Source = " + Convert.ToInt16(DataSourceType.CALCULATED) + ") " +
                    " AND D.DataSetID = " + dataSetID + " AND D.CollectionTime >= " + conn.FormatDate(startDate) +
                    " AND D.CollectionTime <= " + conn.FormatDate(endDate) + " ORDER BY D.AcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Original"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        private DataSample[] GetOriginalData10(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND Source <> " 
                + Convert.ToInt16(DataSourceType.HIDDEN) + " ORDER BY AcquisitionTime";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            List<DataSample> retval = new List<DataSample>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    // The edit columns are dropped here: originals only, one sample per row.
                    retval.AddRange(DataSample10to9(ReadDataSample10(reader), false));
                }
            }
            return retval.ToArray();
        }

        private DataSample[] GetOriginalData10(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND AcquisitionTime >= " + conn.FormatDate(startDate)
                + " AND AcquisitionTime <= " + conn.FormatDate(endDate) + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + " ORDER BY AcquisitionTime";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            List<DataSample> retval = new List<DataSample>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    retval.AddRange(DataSample10to9(ReadDataSample10(reader), false));
                }
            }
            return retval.ToArray();
        }

        private DataSample[] GetOriginalDataByCollectionTime10(IDatabaseTransaction trans, DataSetID dataSetID, 
          DateTime startDate, DateTime endDate)
        {
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND CollectionTime >= " + conn.FormatDate(startDate)
                + " AND CollectionTime <= " + conn.FormatDate(endDate) + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + " ORDER BY AcquisitionTime";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            List<DataSample> retval = new List<DataSample>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    retval.AddRange(DataSample10to9(ReadDataSample10(reader), false));
                }
            }
            return retval.ToArray();
        }

        public DataSample[] GetEditedData(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            if (conn.Version >= 10) return GetEditedData10(trans, dataSetID);
            return GetEditedData9(trans, dataSetID);
        }

        public DataSample[] GetEditedData(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            if (conn.Version >= 10) return GetEditedData10(trans, dataSetID, startDate, endDate);
            return GetEditedData9(trans, dataSetID, startDate, endDate);
        }

        public DataSample[] GetEditedDataByCollectionTime(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            // The SQL matches rows on any of the three collection times. The C# filter then keeps
            // only samples whose resulting collection time is in range.
            if (conn.Version >= 10) return GetEditedDataByCollectionTime10(trans, dataSetID, startDate, endDate)
                    .Where(ds => ds.collectionTime >= startDate && ds.collectionTime <= endDate).ToArray();
            return GetEditedDataByCollectionTime9(trans, dataSetID, startDate, endDate);
        }

        private DataSample[] GetEditedData9(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            try
            {
                string sql = "SELECT Md.ID AS EditedID, Md.AcquisitionTime AS EditedAcquisitionTime, " +
                    "Md.CollectionTime AS EditedCollectionTime, Md.Reading AS EditedReading, Md.DataType AS EditedDataType, " +
                    "Md.ExtendedInfoType AS EditedExtendedInfoType, Md.ExtendedInfoID AS EditedExtendedInfoID, Md.ParentID AS EditedParentID, " +
                    "Md.UnitID AS EditedUnitID, Md.DataSetID AS EditedDataSetID, " +
                    "Md.ErrorCode AS EditedErrorCode, Md.Source AS EditedSource FROM Data Md WHERE (Md.Source = " + Convert.ToInt16(DataSourceType.EDITED) +
                    ") " +
                    " AND Md.DataSetID = " + dataSetID + " ORDER BY Md.AcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Edited"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        private DataSample[] GetEditedData9(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            try
            {
                string sql = "SELECT Md.ID AS EditedID, Md.AcquisitionTime AS EditedAcquisitionTime, " +
                    "Md.CollectionTime AS EditedCollectionTime, Md.Reading AS EditedReading, Md.DataType AS EditedDataType, " +
                    "Md.ExtendedInfoType AS EditedExtendedInfoType, Md.ExtendedInfoID AS EditedExtendedInfoID, Md.ParentID AS EditedParentID, " +
                    "Md.UnitID AS EditedUnitID, Md.DataSetID AS EditedDataSetID, " +
                    "Md.ErrorCode AS EditedErrorCode, Md.Source AS EditedSource FROM Data Md WHERE (Md.Source = " + Convert.ToInt16(DataSourceType.EDITED) +
                    ") " +
                    " AND Md.DataSetID = " + dataSetID + " AND Md.AcquisitionTime >= " + conn.FormatDate(startDate) +
                    " AND Md.AcquisitionTime <= " + conn.FormatDate(endDate) + " ORDER BY Md.AcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Edited"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        private DataSample[] GetEditedDataByCollectionTime9(IDatabaseTransaction trans, DataSetID dataSetID, 
            DateTime startDate, DateTime endDate)
        {
            try
            {
                string sql = "SELECT Md.ID AS EditedID, Md.AcquisitionTime AS EditedAcquisitionTime, " +
                    "Md.CollectionTime AS EditedCollectionTime, Md.Reading AS EditedReading, Md.DataType AS EditedDataType, " +
                    "Md.ExtendedInfoType AS EditedExtendedInfoType, Md.ExtendedInfoID AS EditedExtendedInfoID, Md.ParentID AS EditedParentID, " +
                    "Md.UnitID AS EditedUnitID, Md.DataSetID AS EditedDataSetID, " +
                    "Md.ErrorCode AS EditedErrorCode, Md.Source AS EditedSource FROM Data Md WHERE (Md.Source = " + Convert.ToInt16(DataSourceType.EDITED) +
                    ") " +
                    " AND Md.DataSetID = " + dataSetID + " AND Md.CollectionTime >= " + conn.FormatDate(startDate) +
                    " AND Md.CollectionTime <= " + conn.FormatDate(endDate) + " ORDER BY Md.AcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Edited"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Each row that has an edit yields one sample in which the edit replaces the original.
        /// </summary>
        private DataSample[] GetEditedData10(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID 
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                + " AND (EditedReading IS NOT NULL OR EditedAcquisitionTime IS NOT NULL) ORDER BY AcquisitionTime";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            List<DataSample> retval = new List<DataSample>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    retval.Add(DataSample10to9EditedSupersedesOriginal(ReadDataSample10(reader)));
                }
            }
            return retval.ToArray();
        }

        private DataSample[] GetEditedData10(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                + " AND ((AcquisitionTime >= " + conn.FormatDate(startDate) + " AND AcquisitionTime <= " + conn.FormatDate(endDate) +  ") "
                + " OR (EditedAcquisitionTime >= " + conn.FormatDate(startDate) + " AND EditedAcquisitionTime <= " + conn.FormatDate(endDate) + ")) "
                + " AND (EditedReading IS NOT NULL OR EditedAcquisitionTime IS NOT NULL) ORDER BY AcquisitionTime";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            List<DataSample> retval = new List<DataSample>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    DataSample ds9 = this.DataSample10to9EditedSupersedesOriginal(ReadDataSample10(reader));
                    // The SQL takes rows with either the original or the edited time in range.
                    // Only those whose resulting time is in range are kept.
                    if (ds9.acquisitionTime >= startDate && ds9.acquisitionTime <= endDate)
                    {
                        retval.Add(ds9);
                    }
                }
            }
            return retval.ToArray();
        }

        private DataSample[] GetEditedDataByCollectionTime10(IDatabaseTransaction trans, 
            DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                + " AND ((CollectionTime >= " + conn.FormatDate(startDate) + " AND CollectionTime <= " + conn.FormatDate(endDate) + ") "
                + " OR (EditedAcquisitionTimeCTime >= " + conn.FormatDate(startDate) + " AND EditedAcquisitionTimeCTime <= " + conn.FormatDate(endDate) + ") "
                + " OR (EditedReadingCTime >= " + conn.FormatDate(startDate) + " AND EditedReadingCTime <= " + conn.FormatDate(endDate) + ")) "
                + " AND (EditedReading IS NOT NULL OR EditedAcquisitionTime IS NOT NULL) ORDER BY AcquisitionTime";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            List<DataSample> retval = new List<DataSample>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    retval.Add(DataSample10to9EditedSupersedesOriginal(ReadDataSample10(reader)));
                }
            }
            return retval.ToArray();
        }

        public DataSample[] GetDataEditedSupersedesOriginal(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            if (conn.Version >= 10) return GetDataEditedSupersedesOriginal10(trans, dataSetID);
            return GetDataEditedSupersedesOriginal9(trans, dataSetID);
        }

        public DataSample[] GetDataEditedSupersedesOriginal(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            if (conn.Version >= 10) return GetDataEditedSupersedesOriginal10(trans, dataSetID, startDate, endDate);
            return GetDataEditedSupersedesOriginal9(trans, dataSetID, startDate, endDate);
        }

        public DataSample[] GetDataEditedSupersedesOriginalByCollectionTime(IDatabaseTransaction trans, DataSetID dataSetID,
            DateTime startDate, DateTime endDate)
        {
            if (conn.Version >= 10) return GetDataEditedSupersedesOriginalByCollectionTime10(trans, dataSetID, startDate, endDate);
            return GetDataEditedSupersedesOriginalByCollectionTime9(trans, dataSetID, startDate, endDate);
        }

        /// <summary>
        /// Originals that have no child row, together with every edit row. This gives one current
        /// value per reading, provided each original has at most one edit.
        /// </summary>
        private DataSample[] GetDataEditedSupersedesOriginal9(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            try
            {
                string sql1 = "SELECT D.ID AS ModifiedID, D.AcquisitionTime AS ModifiedAcquisitionTime, " +
                    "D.CollectionTime AS ModifiedCollectionTime, D.Reading AS ModifiedReading, D.DataType AS ModifiedDataType, " +
                    "D.ExtendedInfoType AS ModifiedExtendedInfoType, D.ExtendedInfoID AS ModifiedExtendedInfoID, " +
                    "D.UnitID AS ModifiedUnitID, D.DataSetID AS ModifiedDataSetID, D.ParentID AS ModifiedParentID, D.ErrorCode " +
                    "AS ModifiedErrorCode, D.Source AS ModifiedSource " +
                    "FROM Data D WHERE ((D.Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + ") AND (D.ParentID IS NULL OR D.Source = " +
                    Convert.ToInt16(DataSourceType.ORIGINAL) + " OR D.Source = " + Convert.ToInt16(DataSourceType.CALCULATED) + "))   " +
                    "AND D.DataSetID = " + dataSetID +
                    "  AND NOT EXISTS (SELECT * FROM Data WHERE ParentID = D.ID) " +
                    "UNION " +
                    "SELECT Md.ID AS ModifiedID, Md.AcquisitionTime AS ModifiedAcquisitionTime, " +
                    "Md.CollectionTime AS ModifiedCollectionTime, Md.Reading AS ModifiedReading, Md.DataType AS ModifiedDataType, " +
                    "Md.ExtendedInfoType AS ModifiedExtendedInfoType, Md.ExtendedInfoID AS ModifiedExtendedInfoID, " +
                    "Md.UnitID AS ModifiedUnitID, Md.DataSetID AS ModifiedDataSetID, Md.ParentID AS ModifiedParentID, " +
                    "Md.ErrorCode AS ModifiedErrorCode, Md.Source AS ModifiedSource " +
                    "FROM Data Md INNER JOIN Data Org ON Md.ParentID = Org.ID WHERE Md.DataSetID = " + dataSetID + " AND Md.Source <> " +
                    Convert.ToInt16(DataSourceType.HIDDEN) + " ORDER BY ModifiedAcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql1);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Modified"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        private DataSample[] GetDataEditedSupersedesOriginal9(IDatabaseTransaction trans, DataSetID dataSetID,
            DateTime startDate, DateTime endDate)
        {
            try
            {
                string sql1 = "SELECT D.ID AS ModifiedID, D.AcquisitionTime AS ModifiedAcquisitionTime, " +
                    "D.CollectionTime AS ModifiedCollectionTime, D.Reading AS ModifiedReading, D.DataType AS ModifiedDataType, " +
                    "D.ExtendedInfoType AS ModifiedExtendedInfoType, D.ExtendedInfoID AS ModifiedExtendedInfoID, " +
                    "D.UnitID AS ModifiedUnitID, D.DataSetID AS ModifiedDataSetID, D.ParentID AS ModifiedParentID, D.ErrorCode " +
                    "AS ModifiedErrorCode, D.Source AS ModifiedSource " +
                    "FROM Data D WHERE ((D.Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + ") AND (D.ParentID IS NULL OR D.Source = " +
                    Convert.ToInt16(DataSourceType.ORIGINAL) + " OR D.Source = " + Convert.ToInt16(DataSourceType.CALCULATED) + "))   " +
                    "AND D.DataSetID = " + dataSetID + " AND D.AcquisitionTime >= " + conn.FormatDate(startDate) +
                    " AND D.AcquisitionTime <= " + conn.FormatDate(endDate) +
                    "  AND NOT EXISTS (SELECT * FROM Data WHERE ParentID = D.ID) " +
                    "UNION " +
                    "SELECT Md.ID AS ModifiedID, Md.AcquisitionTime AS ModifiedAcquisitionTime, " +
                    "Md.CollectionTime AS ModifiedCollectionTime, Md.Reading AS ModifiedReading, Md.DataType AS ModifiedDataType, " +
                    "Md.ExtendedInfoType AS ModifiedExtendedInfoType, Md.ExtendedInfoID AS ModifiedExtendedInfoID, " +
                    "Md.UnitID AS ModifiedUnitID, Md.DataSetID AS ModifiedDataSetID, Md.ParentID AS ModifiedParentID, " +
                    "Md.ErrorCode AS ModifiedErrorCode, Md.Source AS ModifiedSource " +
                    "FROM Data Md INNER JOIN Data Org ON Md.ParentID = Org.ID WHERE Md.DataSetID = " + dataSetID + " AND Md.Source <> " +
                    Convert.ToInt16(DataSourceType.HIDDEN) + " AND Md.AcquisitionTime >= " + conn.FormatDate(startDate) +
                    " AND Md.AcquisitionTime <= " + conn.FormatDate(endDate) + "ORDER BY ModifiedAcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql1);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Modified"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        private DataSample[] GetDataEditedSupersedesOriginalByCollectionTime9(IDatabaseTransaction trans, DataSetID dataSetID,
            DateTime startDate, DateTime endDate)
        {
            try
            {
                string sql1 = "SELECT D.ID AS ModifiedID, D.AcquisitionTime AS ModifiedAcquisitionTime, " +
                    "D.CollectionTime AS ModifiedCollectionTime, D.Reading AS ModifiedReading, D.DataType AS ModifiedDataType, " +
                    "D.ExtendedInfoType AS ModifiedExtendedInfoType, D.ExtendedInfoID AS ModifiedExtendedInfoID, " +
                    "D.UnitID AS ModifiedUnitID, D.DataSetID AS ModifiedDataSetID, D.ParentID AS ModifiedParentID, D.ErrorCode " +
                    "AS ModifiedErrorCode, D.Source AS ModifiedSource " +
                    "FROM Data D WHERE ((D.Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) + ") AND (D.ParentID IS NULL OR D.Source = " +
                    Convert.ToInt16(DataSourceType.ORIGINAL) + " OR D.Source = " + Convert.ToInt16(DataSourceType.CALCULATED) + "))   " +
                    "AND D.DataSetID = " + dataSetID + " AND D.CollectionTime >= " + conn.FormatDate(startDate) +
                    " AND D.CollectionTime <= " + conn.FormatDate(endDate) +
                    "  AND NOT EXISTS (SELECT * FROM Data WHERE ParentID = D.ID) " +
                    "UNION " +
                    "SELECT Md.ID AS ModifiedID, Md.AcquisitionTime AS ModifiedAcquisitionTime, " +
                    "Md.CollectionTime AS ModifiedCollectionTime, Md.Reading AS ModifiedReading, Md.DataType AS ModifiedDataType, " +
                    "Md.ExtendedInfoType AS ModifiedExtendedInfoType, Md.ExtendedInfoID AS ModifiedExtendedInfoID, " +
                    "Md.UnitID AS ModifiedUnitID, Md.DataSetID AS ModifiedDataSetID, Md.ParentID AS ModifiedParentID, " +
                    "Md.ErrorCode AS ModifiedErrorCode, Md.Source AS ModifiedSource " +
                    "FROM Data Md INNER JOIN Data Org ON Md.ParentID = Org.ID WHERE Md.DataSetID = " + dataSetID + " AND Md.Source <> " +
                    Convert.ToInt16(DataSourceType.HIDDEN) + " AND Md.CollectionTime >= " + conn.FormatDate(startDate) +
                    " AND Md.CollectionTime <= " + conn.FormatDate(endDate) + "ORDER BY ModifiedAcquisitionTime";

                ISQLCommand cmd = conn.CreateSQLCommand(sql1);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<DataSample> dataList = new List<DataSample>();
                    while (reader.Read())
                    {
                        dataList.Add(ReadDataSample9(reader, "Modified"));
                    }
                    return dataList.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        private DataSample[] GetDataEditedSupersedesOriginal10(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            List<DataSample> retval = new List<DataSample>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    retval.Add(DataSample10to9EditedSupersedesOriginal(ReadDataSample10(reader)));
                }
            }
            retval.Sort(Comparer<DataSample>.Create(
                (DataSample x, DataSample y) => { return x.acquisitionTime.CompareTo(y.acquisitionTime); }));
            return retval.ToArray();
        }

        private DataSample[] GetDataEditedSupersedesOriginal10(IDatabaseTransaction trans, 
            DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            List<DataSample> retval = new List<DataSample>();
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND AcquisitionTime >= " + conn.FormatDate(startDate)
                + " AND AcquisitionTime <= " + conn.FormatDate(endDate) + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    retval.Add(this.DataSample10to9EditedSupersedesOriginal(ReadDataSample10(reader)));
                }
            }
            // A second pass adds rows whose edited time is in range but whose original time was
            // not. The id check stops a row from being added twice.
            sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND EditedAcquisitionTime >= " + conn.FormatDate(startDate) +
                " AND EditedAcquisitionTime <= " + conn.FormatDate(endDate) + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    DataSample10 ds10 = ReadDataSample10(reader);
                    // The search over the whole list runs once per row, so the cost grows with the
                    // square of the row count.
                    if (retval.Where(ds => ds.id == ds10.id).Count() == 0)
                    {
                        retval.Add(this.DataSample10to9EditedSupersedesOriginal(ds10));
                    }
                }
            }
            retval.Sort(Comparer<DataSample>.Create(
                (DataSample x, DataSample y) => { return x.acquisitionTime.CompareTo(y.acquisitionTime); }));
            return retval.ToArray();
        }

        private DataSample[] GetDataEditedSupersedesOriginalByCollectionTime10(IDatabaseTransaction trans,
            DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            List<DataSample> retval = new List<DataSample>();
            // The first pass takes only rows that have never been edited. Edited rows come only
            // from the two *CTime passes below.
            string sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND CollectionTime >= " + conn.FormatDate(startDate)
                + " AND CollectionTime <= " + conn.FormatDate(endDate) + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                + " AND EditedAcquisitionTime IS NULL AND EditedReading IS NULL";
            using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    retval.Add(this.DataSample10to9EditedSupersedesOriginal(ReadDataSample10(reader)));
                }
            }
            sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND EditedAcquisitionTimeCTime >= " + conn.FormatDate(startDate) +
                " AND EditedAcquisitionTimeCTime <= " + conn.FormatDate(endDate) + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    DataSample10 ds10 = ReadDataSample10(reader);
                    if (retval.Where(ds => ds.id == ds10.id).Count() == 0)
                    {
                        retval.Add(this.DataSample10to9EditedSupersedesOriginal(ds10));
                    }
                }
            }
            sql = "SELECT * FROM Data WHERE DataSetID = " + dataSetID + " AND EditedReadingCTime >= " + conn.FormatDate(startDate) +
                " AND EditedReadingCTime <= " + conn.FormatDate(endDate) + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    DataSample10 ds10 = ReadDataSample10(reader);
                    if (retval.Where(ds => ds.id == ds10.id).Count() == 0)
                    {
                        retval.Add(this.DataSample10to9EditedSupersedesOriginal(ds10));
                    }
                }
            }
            retval.Sort(Comparer<DataSample>.Create(
                (DataSample x, DataSample y) => { return x.acquisitionTime.CompareTo(y.acquisitionTime); }));
            return retval.ToArray();
        }

        /// <summary>
        /// prefix must match the column aliases of the query, for example "Original" for OriginalID
        /// and so on.
        /// </summary>
        private DataSample ReadDataSample9(IDataReader r, string prefix)
        {
            DataSample ds = new DataSample();
			try { 
	            ds.id = new DataID(Convert.ToInt64(r[prefix + "ID"]));
	            try
	            {
	                ds.acquisitionTime = conn.ParseDateTime(r, prefix + "AcquisitionTime");
	            }
	            catch (Exception)
	            {
                    Logger.LogError("Invalid AcquisitionTime for ID: " + ds.id);
	                throw;
	            }
	            try
	            {
	                ds.collectionTime = conn.ParseDateTime(r, prefix + "CollectionTime");
	            }
	            catch (Exception)
	            {
	                Logger.LogError("Invalid CollectionTime for ID: " + ds.id);
	                throw;
	            }
	            ds.dataType = new DataTypeID(Convert.ToInt64(r[prefix + "DataType"]));
	            ds.parentID = new DataID(-1);
	            object o = r[prefix + "ParentID"];
	            if (o != DBNull.Value)
	            {
	                ds.parentID = new DataID(Convert.ToInt64(o));
	            }
	            ds.unitID = new UnitID(Convert.ToInt64(r[prefix + "UnitID"]));
	            ds.dataSetID = new DataSetID(Convert.ToInt64(r[prefix + "DataSetID"]));
	            ds.extendedInfoType = ExtendedDataInfoType.NONE;
	            o = r[prefix + "ExtendedInfoType"];
	            if (o != DBNull.Value)
	            {
	                ds.extendedInfoType = (ExtendedDataInfoType)Convert.ToInt16(o);
	            }
	            ds.extendedInfoID = new ExtendedInfoID(-1);
	            o = r[prefix + "ExtendedInfoID"];
	            if (o != DBNull.Value)
	            {
	                ds.extendedInfoID = new ExtendedInfoID(Convert.ToInt64(o));
	            }
	            ds.errorCode = Convert.ToInt32(r[prefix + "ErrorCode"]);
	            o = r[prefix + "Source"];
	            ds.source = (DataSourceType)Convert.ToInt16(o);
	            try
	            {
	                ds.reading = Convert.ToDouble(r[prefix + "Reading"]);
	            }
	            catch (ArgumentOutOfRangeException)
	            {
	                ds.reading = 0;
	                ds.errorCode = 1;
	            }
	            return ds;
			}
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }

        private DataSample10 ReadDataSample10(IDataReader r)
        {
            DataSample10 ds = new DataSample10();
			try { 
	            ds.id = new DataID(Convert.ToInt64(r["ID"]));
	            try
	            {
	                ds.acquisitionTime = conn.ParseDateTime(r, "AcquisitionTime");
	            }
	            catch (Exception)
	            {
                    Logger.LogError("Invalid AcquisitionTime for ID: " + ds.id);
	                throw;
	            }
	            try
	            {
	                ds.collectionTime = conn.ParseDateTime(r, "CollectionTime");
	            }
	            catch (Exception)
	            {
	                Logger.LogError("Invalid CollectionTime for ID: " + ds.id);
	                throw;
	            }
	            ds.dataType = new DataTypeID(Convert.ToInt64(r["DataType"]));
	            ds.unitID = new UnitID(Convert.ToInt64(r["UnitID"]));
	            ds.dataSetID = new DataSetID(Convert.ToInt64(r["DataSetID"]));
	            ds.extendedInfoType = ExtendedDataInfoType.NONE;
	            object o = r["ExtendedInfoType"];
	            if (o != DBNull.Value)
	            {
	                ds.extendedInfoType = (ExtendedDataInfoType)Convert.ToInt16(o);
	            }
	            ds.extendedInfoID = new ExtendedInfoID(-1);
	            o = r["ExtendedInfoID"];
	            if (o != DBNull.Value)
	            {
	                ds.extendedInfoID = new ExtendedInfoID(Convert.ToInt64(o));
	            }
	            ds.errorCode = Convert.ToInt32(r["ErrorCode"]);
	            ds.source = (DataSourceType)Convert.ToInt16(r["Source"]);
	            try
	            {
	                ds.reading = Convert.ToDouble(r["Reading"]);
	            }
	            catch (ArgumentOutOfRangeException)
	            {
	                ds.reading = 0;
	                ds.errorCode = 1;
	            }
	            ds.editedReading = null;
	            // Errors in the edit columns are logged and the field is left null, so a bad edit
	            // value never fails the read of the original.
	            try
	            {
	                o = r["EditedReading"];
	                if (o != DBNull.Value)
	                    ds.editedReading = Convert.ToDouble(r["EditedReading"]);
	            }
	            catch (Exception ex)
	            {
	                Logger.LogError(ex);
	            }
	            ds.editedReadingCTime = null;
	            try
	            {
	                o = r["EditedReadingCTime"];
	                if (o != DBNull.Value)
	                    ds.editedReadingCTime = conn.ParseDateTime(r, "EditedReadingCTime");
	            }
	            catch (Exception ex)
	            {
	                Logger.LogError(ex);
	            }
	            ds.editedAcquisitionTime = null;
	            try
	            {
	                o = r["EditedAcquisitionTime"];
	                if (o != DBNull.Value)
	                    ds.editedAcquisitionTime = conn.ParseDateTime(r, "EditedAcquisitionTime");
	            }
	            catch (Exception ex)
	            {
	                Logger.LogError(ex);
	            }
	            ds.editedAcquisitionTimeCTime = null;
	            try
	            {
	                o = r["EditedAcquisitionTimeCTime"];
	                if (o != DBNull.Value)
	                    ds.editedAcquisitionTimeCTime = conn.ParseDateTime(r, "EditedAcquisitionTimeCTime");
	            }
	            catch (Exception ex)
	            {
	                Logger.LogError(ex);
	            }
	            return ds;
			}
			catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
        }
        #endregion

        #region Graphing
        public long CountDataRecords(IDatabaseTransaction trans)
        {
            string sql = "SELECT COUNT(*) FROM Data";
            return Convert.ToInt64(conn.CreateSQLCommand(sql).ExecuteScalar(trans));
        }

        /// <summary>
        /// On the newer schema every edited reading and every edited time counts as one more
        /// sample. A row with both edits counts as 3.
        /// </summary>
        public long CountData(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            string sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            long retval = Convert.ToInt64(cmd.ExecuteScalar(trans));
            if (conn.Version >= 10)
            {
                // The HIDDEN condition is already in sql. The one added again here does not change
                // the result.
                cmd = conn.CreateSQLCommand(sql + " AND EditedReading IS NOT NULL"
                    + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN));
                retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
                cmd = conn.CreateSQLCommand(sql + " AND EditedAcquisitionTime IS NOT NULL"
                    + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN));
                retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
            }
            return retval;
        }

        public long CountData(IDatabaseTransaction trans, UnitID unitID, DataTypeID dataTypeID)
        {
            string sql = "SELECT COUNT(*) FROM Data WHERE UnitID = " +
                unitID + " AND DataType = " + dataTypeID + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            long retval = Convert.ToInt64(cmd.ExecuteScalar(trans));
            if (conn.Version >= 10)
            {
                cmd = conn.CreateSQLCommand(sql + " AND EditedReading IS NOT NULL");
                retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
                cmd = conn.CreateSQLCommand(sql + " AND EditedAcquisitionTime IS NOT NULL");
                retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
            }
            return retval;
        }
        #endregion

        #region Query

        public long CountData(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            string sql = "";
            ISQLCommand cmd = null;
            if (conn.Version <= 9)
            {
                sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                    " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                    " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                    + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                cmd = conn.CreateSQLCommand(sql);
                return Convert.ToInt64(cmd.ExecuteScalar(trans));
            }
            sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            cmd = conn.CreateSQLCommand(sql);
            long retval = Convert.ToInt64(cmd.ExecuteScalar(trans));
            sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                " AND AcquisitionTime <= " + conn.FormatDate(endDate) +
                " AND EditedReading IS NOT NULL "
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            cmd = conn.CreateSQLCommand(sql);
            retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
            // The third count filters on the edited time and never on the original time. A row
            // whose original time is outside the range but whose edited time is inside counts only
            // here.
            sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                " AND EditedAcquisitionTime >= " + conn.FormatDate(startDate) +
                " AND EditedAcquisitionTime <= " + conn.FormatDate(endDate)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            cmd = conn.CreateSQLCommand(sql);
            retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
            return retval;
        }

        public long CountDataByCollectionTime(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            string sql = "";
            ISQLCommand cmd = null;
            if (conn.Version <= 9)
            {
                sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                    " AND CollectionTime >= " + conn.FormatDate(startDate) +
                    " AND CollectionTime <= " + conn.FormatDate(endDate)
                    + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                cmd = conn.CreateSQLCommand(sql);
                return Convert.ToInt64(cmd.ExecuteScalar(trans));
            }
            sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                " AND CollectionTime >= " + conn.FormatDate(startDate) +
                " AND CollectionTime <= " + conn.FormatDate(endDate)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            cmd = conn.CreateSQLCommand(sql);
            long retval = Convert.ToInt64(cmd.ExecuteScalar(trans));
            sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                " AND EditedReadingCTime >= " + conn.FormatDate(startDate) +
                " AND EditedReadingCTime <= " + conn.FormatDate(endDate) + 
                " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            cmd = conn.CreateSQLCommand(sql);
            retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
            sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                " AND EditedAcquisitionTimeCTime >= " + conn.FormatDate(startDate) +
                " AND EditedAcquisitionTimeCTime <= " + conn.FormatDate(endDate) +
                " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            cmd = conn.CreateSQLCommand(sql);
            retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
            return retval;
        }

        public long CountOriginal(IDatabaseTransaction trans, DataSetID dataSetID, DateTime acquisitionTime)
        {
            string sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID +
                " AND AcquisitionTime = " + conn.FormatDate(acquisitionTime)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            if (conn.Version < 10)
            {
                sql += " AND ParentID IS NULL";
            }
            return Convert.ToInt64(conn.CreateSQLCommand(sql).ExecuteScalar(trans));
        }

        public long CountOriginal(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            string sql = "SELECT COUNT(*) FROM Data WHERE DataSetID = " + dataSetID
                + " AND AcquisitionTime >= " + conn.FormatDate(startDate)
                + " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
            if (conn.Version < 10)
            {
                sql += " AND ParentID IS NULL";
            }
            return Convert.ToInt64(conn.CreateSQLCommand(sql).ExecuteScalar(trans));
        }

        public long CountExtendedData(IDatabaseTransaction trans, UnitID unitID, ExtendedDataInfoType type)
        {
            string where = " WHERE UnitID = " + unitID 
                + " AND ExtendedInfoType = " + Convert.ToInt16(type) + " AND Source <> "
                + Convert.ToInt16(DataSourceType.HIDDEN);
            string sql;
            if (conn.DatabaseType != DatabaseType.SQLServer)
            {
                // The non-SQL Server form wraps DISTINCT in a subquery that has no alias.
                sql = "SELECT COUNT(*) FROM (SELECT DISTINCT ExtendedInfoID FROM Data" + where + ")";
            }
            else
            {
                sql = "SELECT COUNT(DISTINCT ExtendedInfoID) FROM Data" + where;
            }
            ISQLCommand cmd = conn.CreateSQLCommand(sql);
            long retval = Convert.ToInt64(cmd.ExecuteScalar(trans));
            if (conn.Version >= 10 && type == ExtendedDataInfoType.MGD)
            {
                // SELECT 1 returns 1 when any row exists, whatever the number of rows, so this
                // adds at most 1. With no row ExecuteScalar gives null, which Convert.ToInt64
                // turns into 0.
                cmd = conn.CreateSQLCommand("SELECT 1 FROM Data WHERE UnitID = " + unitID + " AND EditedAcquisitionTime IS NOT NULL");
                retval += Convert.ToInt64(cmd.ExecuteScalar(trans));
            }
            return retval;
        }
        #endregion

        public List<DataCount> CountOriginalSince(IDatabaseTransaction trans, UnitID unitID, DateTime startDate)
        {
            try
            {
                string sql;
                if (conn.Version >= 10)
                {
                    sql = "SELECT Data.DataSetID AS DataSetID, MAX(Data.DataType) AS DataTypeID, " +
                        "MAX(tblSysProcs.sSysProcName) AS DataTypeLabel, COUNT(Data.DataType) AS TheCount FROM " +
                        "Data, tblSysProcs, tblDataSets WHERE tblDataSets.uilDataSetID = Data.DataSetID AND " +
                        "tblSysProcs.uilSysProcID = tblDataSets.uilSysProcID AND Data.UnitID = " + unitID +
                        " AND Data.AcquisitionTime >= " + conn.FormatDate(startDate)
                         + " AND Data.Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                        + " GROUP BY Data.DataSetID ORDER BY Data.DataSetID";
                }
                else
                {
                    sql = "SELECT Data.DataSetID AS DataSetID, MAX(Data.DataType) AS DataTypeID, " +
                        "MAX(tblSysProcs.sSysProcName) AS DataTypeLabel, COUNT(Data.DataType) AS TheCount FROM " +
                        "Data, tblSysProcs, tblDataSets WHERE (Data.ParentID IS NULL OR Data.Source = " +
                        Convert.ToInt16(DataSourceType.ORIGINAL) + " OR Data.Source = " +
                        Convert.ToInt16(DataSourceType.CALCULATED) + ") " +
                        "AND tblDataSets.uilDataSetID = Data.DataSetID AND " +
                        "tblSysProcs.uilSysProcID = tblDataSets.uilSysProcID AND Data.UnitID = " + unitID +
                        " AND Data.AcquisitionTime >= " + conn.FormatDate(startDate) +
                        " GROUP BY Data.DataSetID ORDER BY Data.DataSetID";
                }
                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                List<DataCount> retval = new List<DataCount>();
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    while (reader.Read())
                    {
                        DataCount dc = new DataCount();
                        dc.dataTypeID = new DataTypeID(Convert.ToInt64(reader["DataTypeID"]));
                        dc.dataSetID = new DataSetID(Convert.ToInt64(reader["DataSetID"]));
                        dc.dataTypeLabel = Convert.ToString(reader["DataTypeLabel"]);
                        dc.count = Convert.ToInt64(reader["TheCount"]);
                        retval.Add(dc);
                    }
                }
                return retval;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Returns false when the query returns no row or either bound is NULL, which is how an
        /// empty table shows up. Both outputs are then default(DateTime).
        /// </summary>
        private bool ParseMinMaxDate(IDatabaseTransaction trans, string sql, out DateTime minDate, out DateTime maxDate)
        {
            try
            {
                minDate = new DateTime();
                maxDate = new DateTime();

                ISQLCommand cmd = conn.CreateSQLCommand(sql);

                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;

                    if (reader.Read())
                    {
                        object o = reader["MinDate"];
                        if (o == null || o == DBNull.Value)
                        {
                            return false;
                        }
                        minDate = conn.ParseDateTime(reader, "MinDate");
                        o = reader["MaxDate"];
                        if (o == null || o == DBNull.Value)
                        {
                            return false;
                        }
                        maxDate = conn.ParseDateTime(reader, "MaxDate");
                        return true;
                    }
                    return false;
                }

            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// On a tie, y is returned.
        /// </summary>
        public static T Max<T> (T x, T y) {
            if (Comparer<T>.Default.Compare (x, y) > 0) return x;
            return y;
        }

        public static T Min<T> (T x, T y) {
            if (Comparer<T>.Default.Compare (x, y) < 0) return x;
            return y;
        }

        /// <summary>
        /// The base query decides success. The edit queries can only widen the range, and an edit
        /// query that finds nothing is ignored.
        /// </summary>
        private bool MinMaxDateEval(IDatabaseTransaction trans, string sql9, string sql10a, string sql10b, out DateTime minDate, out DateTime maxDate)
        {
            if (!ParseMinMaxDate(trans, sql9, out minDate, out maxDate)) return false;
            DateTime newMinDate, newMaxDate;
            if (conn.Version >= 10 && !string.IsNullOrEmpty(sql10a) 
                && ParseMinMaxDate(trans, sql10a, out newMinDate, out newMaxDate))
            {
                minDate = Min<DateTime>(minDate, newMinDate);
                maxDate = Max<DateTime>(maxDate, newMaxDate);
            }
            if (conn.Version >= 10 && !string.IsNullOrEmpty(sql10b) 
                && ParseMinMaxDate(trans, sql10b, out newMinDate, out newMaxDate))
            {
                minDate = Min<DateTime>(minDate, newMinDate);
                maxDate = Max<DateTime>(maxDate, newMaxDate);
            }
            return true;
        }

        public bool GetBegEndAcquisitionDates(IDatabaseTransaction trans, out DateTime minDate, out DateTime maxDate)
        {
            return MinMaxDateEval(trans, "SELECT MIN(AcquisitionTime) AS MinDate, MAX(AcquisitionTime) AS MaxDate FROM Data",
                "SELECT MIN(EditedAcquisitionTime) AS MinDate, MAX(EditedAcquisitionTime) AS MaxDate FROM Data",
                null, out minDate, out maxDate);
        }

        public bool GetBegEndAcquisitionDates(IDatabaseTransaction trans, DataSetID dataSetID, out DateTime minDate, out DateTime maxDate)
        {
            return MinMaxDateEval(trans, "SELECT MIN(AcquisitionTime) AS MinDate, MAX(AcquisitionTime) AS MaxDate FROM Data WHERE DataSetID = " + dataSetID,
                "SELECT MIN(EditedAcquisitionTime) AS MinDate, MAX(EditedAcquisitionTime) AS MaxDate FROM Data WHERE DataSetID = " + dataSetID,
                null, out minDate, out maxDate);
        }

        public bool GetBegEndCollectionDates(IDatabaseTransaction trans, out DateTime minDate, out DateTime maxDate)
        {
            return MinMaxDateEval(trans, "SELECT MIN(CollectionTime) AS MinDate, MAX(CollectionTime) AS MaxDate FROM Data",
                "SELECT MIN(EditedAcquisitionTimeCTime) AS MinDate, MAX(EditedAcquisitionTimeCTime) AS MaxDate FROM Data",
                "SELECT MIN(EditedReadingCTime) AS MinDate, MAX(EditedReadingCTime) AS MaxDate FROM Data", out minDate, out maxDate);
        }

        public bool GetBegEndCollectionDates(IDatabaseTransaction trans, DataSetID dataSetID, out DateTime minDate, out DateTime maxDate)
        {
            return MinMaxDateEval(trans, "SELECT MIN(CollectionTime) AS MinDate, MAX(CollectionTime) AS MaxDate FROM Data WHERE DataSetID = " + dataSetID,
                "SELECT MIN(EditedAcquisitionTimeCTime) AS MinDate, MAX(EditedAcquisitionTimeCTime) AS MaxDate FROM Data WHERE DataSetID = " + dataSetID,
                "SELECT MIN(EditedReadingCTime) AS MinDate, MAX(EditedReadingCTime) AS MaxDate FROM Data WHERE DataSetID = " + dataSetID, out minDate, out maxDate);
        }

        /*******************************************************************************
        *  Get the original data samples by the time between given time
        *
        * [Arguments:]
        * 	@ds1 DataSet ID
        * 	@ds2 DataSet ID
        * 	@startTime, @endTime the given time
        *
        * [Return:]
        *  CommonData[]  acquisitionTime, reading1, errorCode1, reading2, errorCode2, count
        *******************************************************************************/

        public CommonData[] GetOriginalCommonData(IDatabaseTransaction trans, DataSetID ds1, DataSetID ds2, DateTime startTime, DateTime endTime)
        {
            try
            {
                string startText = conn.FormatDate(startTime);
                string endText = conn.FormatDate(endTime);
                // Readings are paired where both data sets share an acquisition time. Pairs with
                // equal readings are grouped, so count is the number of times that pair occurs and
                // acquisitionTime is the latest of them.
                string sql = "SELECT max(t1.AcquisitionTime) AS MaxAcquisitionTime, t1.Reading AS DS1Reading, " +
                    "max(t1.ErrorCode) AS MaxDS1ErrorCode, t2.Reading AS DS2Reading, max(t2.ErrorCode)" +
                    " AS MaxDS2ErrorCode, count(*) AS TheCount FROM " +
                    "(SELECT acquisitionTime, Reading, ErrorCode FROM Data WHERE DataSetID = " +
                    ds1 + " AND (Source = " + Convert.ToInt16(DataSourceType.ORIGINAL) +
                    " OR Source = " + Convert.ToInt16(DataSourceType.CALCULATED) + ") AND AcquisitionTime BETWEEN " + startText + " AND " + endText +
                    ") t1, (SELECT acquisitionTime, Reading, ErrorCode FROM " +
                    "Data WHERE DataSetID = " + ds2 + " AND (Source = " +
                    Convert.ToInt16(DataSourceType.ORIGINAL) + " OR Source = " +
                    Convert.ToInt16(DataSourceType.CALCULATED) + ") AND AcquisitionTime BETWEEN " + startText + " AND " + endText +
                    ") t2 WHERE t1.AcquisitionTime = t2.AcquisitionTime " +
                    "GROUP BY t1.Reading, t2.Reading order by max(t1.AcquisitionTime)";

                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    this.queryTiming_ = cmd.QueryTiming;
                    List<CommonData> retVal = new List<CommonData>();
                    // One CommonData is created before the loop and reused. This works only while
                    // CommonData is a value type, so each Add stores a copy.
                    CommonData aCom = new CommonData();

                    while (reader.Read())
                    {
                        aCom.acquisitionTime = conn.ParseDateTime(reader, "MaxAcquisitionTime");
                        aCom.ds1Reading = Convert.ToDouble(reader["DS1Reading"]);
                        aCom.ds1ErrorCode = Convert.ToInt32(reader["MaxDS1ErrorCode"]);
                        aCom.ds2Reading = Convert.ToDouble(reader["DS2Reading"]);
                        aCom.ds2ErrorCode = Convert.ToInt32(reader["MaxDS2ErrorCode"]);
                        aCom.count = Convert.ToInt64(reader["TheCount"]);

                        retVal.Add(aCom);
                    }
                    return retVal.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, so a failing statement does not stop the caller.
        /// </summary>
        private void ExecuteStatement(IDatabaseTransaction trans, string sql)
        {
            try
            {
                conn.CreateSQLCommand(sql).ExecuteNonQuery(trans);
            }
            catch (Exception e)
            {
                Logger.LogError("Cannot execute: " + sql);
                Logger.LogError(e);
            }
        }

        public List<ExtendedInfoID> GetExtendedInfoIDs(IDatabaseTransaction trans, UnitID unitID, DateTime dtBegin, DateTime dtEnd)
        {
            List<ExtendedInfoID> retVal = new List<ExtendedInfoID>();
            string sql = "SELECT ExtendedInfoID FROM Data WHERE UnitID = " + unitID.ToString() + " AND ExtendedInfoType > 0" +
                    " AND AcquisitionTime >= " + conn.FormatDate(dtBegin) +
                    " AND AcquisitionTime <= " + conn.FormatDate(dtEnd) +
                    " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) +
                    " ORDER BY AcquisitionTime ASC";

            using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    // Rows whose ExtendedInfoID is NULL make Convert.ToInt64 throw. Duplicates are
                    // removed with a linear Contains, keeping the first time each id appears.
                    ExtendedInfoID eiID = new ExtendedInfoID(Convert.ToInt64(reader["ExtendedInfoID"]));
                    if (!retVal.Contains(eiID))
                    {
                        retVal.Add(eiID);
                    }
                }
            }
            return retVal;
        }

        /*******************************************************************************
        * Read the times returned by the query into the list.
        *******************************************************************************/
        private void ReadTime(IDatabaseTransaction trans, string sql, ref List<DateTime> dtl)
        {
            using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    try
                    {
                        // A DBNull value passes this check, and Convert.ToDateTime then throws;
                        // the catch logs the error and skips the row.
                        if (reader["ATime"] != null)
                        {
                            DateTime dtTime = Convert.ToDateTime(reader["ATime"]);
                            dtl.Add(dtTime);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e);
                    }
                }
            }
        }

        public List<DateTime> GetAcquisitionTimes(IDatabaseTransaction trans, DataSetID dataSetID)
        {
            List<DateTime> retVal = new List<DateTime>();
            string sql = "SELECT AcquisitionTime AS ATime FROM Data WHERE DataSetID = " + dataSetID
                + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                + " ORDER BY AcquisitionTime ASC";
            ReadTime(trans, sql, ref retVal);
            if (conn.Version >= 10)
            {
                sql = "SELECT AcquisitionTime AS ATime FROM Data WHERE DataSetID = " + dataSetID
                        + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                        + " AND EditedReading IS NOT NULL";
                ReadTime(trans, sql, ref retVal);
                sql = "SELECT EditedAcquisitionTime AS ATime FROM Data WHERE DataSetID = " + dataSetID
                        + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN)
                        + " AND EditedAcquisitionTime IS NOT NULL";
                ReadTime(trans, sql, ref retVal);
                // Edited times are appended after the originals, so the list is sorted again. A
                // row with an edited reading gives its original time a second time.
                retVal.Sort();
            }
            return retVal;
        }

        public List<DateTime> GetAcquisitionTimes(IDatabaseTransaction trans, DataSetID dataSetID, DateTime dtBegin, DateTime dtEnd)
        {
            List<DateTime> retVal = new List<DateTime>();
            string sql = "SELECT AcquisitionTime AS ATime FROM Data WHERE DataSetID = " + dataSetID.ToString() +
                    " AND AcquisitionTime >= " + conn.FormatDate(dtBegin) +
                    " AND AcquisitionTime <= " + conn.FormatDate(dtEnd) +
                    " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) +
                    " ORDER BY AcquisitionTime ASC";
            ReadTime(trans, sql, ref retVal);
            if (conn.Version >= 10)
            {
                sql = "SELECT AcquisitionTime AS ATime FROM Data WHERE DataSetID = " + dataSetID.ToString() +
                    " AND AcquisitionTime >= " + conn.FormatDate(dtBegin) +
                    " AND AcquisitionTime <= " + conn.FormatDate(dtEnd) +
                    " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) +
                    " AND EditedReading IS NOT NULL";
                ReadTime(trans, sql, ref retVal);
                sql = "SELECT EditedAcquisitionTime AS ATime FROM Data WHERE DataSetID = " + dataSetID.ToString() +
                    " AND EditedAcquisitionTime >= " + conn.FormatDate(dtBegin) +
                    " AND EditedAcquisitionTime <= " + conn.FormatDate(dtEnd) +
                    " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) +
                    " AND EditedAcquisitionTime IS NOT NULL";
                ReadTime(trans, sql, ref retVal);
                retVal.Sort();
            }
            return retVal;
        }

        public List<DateTime> GetCollectionTimes(IDatabaseTransaction trans, DataSetID dataSetID, DateTime dtBegin, DateTime dtEnd)
        {
            List<DateTime> retVal = new List<DateTime>();
            string sql = "SELECT CollectionTime AS ATime FROM Data WHERE DataSetID = " + dataSetID.ToString() +
                    " AND CollectionTime >= " + conn.FormatDate(dtBegin) +
                    " AND CollectionTime <= " + conn.FormatDate(dtEnd) +
                    " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) +
                    " ORDER BY CollectionTime ASC";
            ReadTime(trans, sql, ref retVal);
            if (conn.Version >= 10)
            {
                sql = "SELECT EditedReadingCTime AS ATime FROM Data WHERE DataSetID = " + dataSetID.ToString() +
                    " AND EditedReadingCTime >= " + conn.FormatDate(dtBegin) +
                    " AND EditedReadingCTime <= " + conn.FormatDate(dtEnd) +
                    " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) +
                    " AND EditedReading IS NOT NULL";
                ReadTime(trans, sql, ref retVal);
                sql = "SELECT EditedAcquisitionTimeCTime AS ATime FROM Data WHERE DataSetID = " + dataSetID.ToString() +
                    " AND EditedAcquisitionTimeCTime >= " + conn.FormatDate(dtBegin) +
                    " AND EditedAcquisitionTimeCTime <= " + conn.FormatDate(dtEnd) +
                    " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN) +
                    " AND EditedAcquisitionTime IS NOT NULL";
                ReadTime(trans, sql, ref retVal);
                retVal.Sort();
            }
            return retVal;
        }

        public void UpdateForMerge(IDatabaseTransaction trans, DataSample ds, DataSetID dataSetID)
        {
            string sqlQPDT = "UPDATE Data SET CollectionTime = " + conn.FormatDate(ds.collectionTime) + ", " +
                "Reading = " + conn.FormatDouble(ds.reading) + ", ";

            // Extended-info columns are changed only when the sample carries an id. Otherwise the
            // stored link is kept. Reference counts are not adjusted.
            if (ds.extendedInfoID != -1)
            {
                sqlQPDT += "ExtendedInfoType = " + Convert.ToInt16(ds.extendedInfoType) + ", " +
                    "ExtendedInfoID = " + ((ds.extendedInfoID == -1) ? "NULL" : ds.extendedInfoID.ToString()) + ", ";
            }

            sqlQPDT += "ErrorCode = " + (ds.errorCode) +
                " WHERE AcquisitionTime = " + conn.FormatDate(ds.acquisitionTime) +
                " AND DataSetID = " + dataSetID +
                " AND Source = " + Convert.ToInt16(ds.source);
            conn.CreateSQLCommand(sqlQPDT).ExecuteNonQuery(trans);
        }

        public void UpdateExtendedInfoID(IDatabaseTransaction trans, DataSample ds)
        {
            string sql = "UPDATE Data SET ExtendedInfoID = " + ds.extendedInfoID + " WHERE ID = " + ds.id;
            conn.CreateSQLCommand(sql).ExecuteNonQuery(trans);
        }

        /// <summary>
        /// Layout: one version byte (2) followed by the serialized record. UnformatExtendedInfo and
        /// Read4300EventExtendedInfo depend on that first byte.
        /// </summary>
        public static void FormatExtendedInfo(EventRecordDataV2 rec, out byte[] a)
        {
            byte[] x = null;
            x = Serializer.ObjectToByteArray(rec);
            byte[] retVal = new byte[1 + x.Length];
            retVal[0] = 2; //Version: [uint8(Version), uint8(Blob[])]
            Array.Copy(x, 0, retVal, 1, x.Length);
            a = retVal;
        }
        
        public static void UnformatExtendedInfo(byte[] a, out EventRecordDataV2 rec)
        {
            rec = null;
            // Blobs of any other version give a null record, not an error. An empty array throws
            // IndexOutOfRange.
            if (a[0] != 2) return;
            byte[] x = new byte[a.Length - 1];
            Array.Copy(a, 1, x, 0, x.Length);
            rec = Serializer.ByteArrayToObject(x) as EventRecordDataV2;
        }

        protected ExtendedInfoID WriteEventExtendedInfo(IDatabaseTransaction transaction, EventRecordDataV2 rec, out byte[] a)
        {
            FormatExtendedInfo(rec, out a);
            // The event row starts with a ReferenceCount of 0. The Data row that uses it must take
            // a reference before any Purge runs.
            return WriteEventExtendedInfo(transaction, a, 0);
        }

        public ExtendedEventInfo Read4300EventExtendedInfo(IDatabaseTransaction transaction, ExtendedInfoID id)
        {
            return Read4300EventExtendedInfo(ReadEventExtendedInfo(transaction, id));
        }

        public static ExtendedEventInfo Read4300EventExtendedInfo(byte[] info)
        {
            ExtendedEventInfo eei = new ExtendedEventInfo();
            eei.DataType = ENUM_DATA_TYPE.LAST;
            eei.EventFileName = null;
            eei.EventFileTime = DateTime.MinValue;
            eei.EventContents = null;
            eei.DigestFileName = null;
            eei.DigestFileTime = DateTime.MinValue;
            eei.DigestContents = null;
            eei.FirmwareRevision = new FirmwareRevision(0, 0, 0);
            // A missing blob and a 4-byte blob are both read as a plain sample event. Any longer
            // blob must start with version 1 or 2, or an ArgumentException is thrown.
            if (info == null)
            {
                eei.DataType = ENUM_DATA_TYPE.SAMPLE_EVENT;
                eei.EventContents = null;
            }
            else if (info.Length == 4)
            {
                eei.DataType = ENUM_DATA_TYPE.SAMPLE_EVENT;
                eei.EventContents = info;
            }
            else
            {
                byte formatVersion = info[0];
                if (formatVersion == 1)
                {
                    byte[] recordBytes = new byte[info.Length - 1];
                    Array.Copy(info, 1, recordBytes, 0, info.Length - 1);
                    EventRecordDataV1 rec = (EventRecordDataV1)Serializer.ByteArrayToObject(recordBytes);
                    eei.DataType = rec.DataType;
                    eei.EventFileName = rec.EventFileName;
                    eei.EventFileTime = rec.EventFileTime;
                    eei.EventContents = rec.EventContents;
                    if (rec.HaveDigest)
                    {
                        eei.DigestFileName = rec.DigestFileName;
                        eei.DigestFileTime = rec.DigestFileTime;
                        eei.DigestContents = rec.DigestContents;
                    }
                }
                else if (formatVersion == 2)
                {
                    byte[] recordBytes = new byte[info.Length - 1];
                    Array.Copy(info, 1, recordBytes, 0, info.Length - 1);
                    EventRecordDataV2 rec = (EventRecordDataV2)Serializer.ByteArrayToObject(recordBytes);
                    eei.FirmwareRevision = rec.FirmwareRevision;
                    eei.DataType = rec.DataType;
                    eei.EventFileName = rec.EventFileName;
                    eei.EventFileTime = rec.EventFileTime;
                    eei.EventContents = rec.EventContents;
                    if (rec.HaveDigest)
                    {
                        eei.DigestFileName = rec.DigestFileName;
                        eei.DigestFileTime = rec.DigestFileTime;
                        eei.DigestContents = rec.DigestContents;
                    }
                }
                else
                {
                    throw new ArgumentException("Unsupported version " + formatVersion);
                }
            }
            return eei;
        }

        public ExtendedInfoID WriteEventExtendedInfo(IDatabaseTransaction transaction,
                byte firmwareMajor, byte firmwareMinor, ushort firmwareMicro,
                ENUM_DATA_TYPE dataTypeID, DateTime eventFileTime, string eventFileName, byte[] eventContents,
                DateTime digestFileTime, string digestFileName, byte[] digestContents, out byte[] a)
        {
            return WriteEventExtendedInfo(transaction,
                new EventRecordDataV2(firmwareMajor, firmwareMinor, firmwareMicro, dataTypeID,
                eventFileTime, eventFileName, eventContents, digestFileTime, digestFileName, digestContents), out a);
        }

        public ExtendedInfoID WriteEventExtendedInfo(IDatabaseTransaction transaction,
                byte firmwareMajor, byte firmwareMinor, ushort firmwareMicro,
                ENUM_DATA_TYPE dataTypeID, DateTime eventFileTime, string eventFileName, byte[] eventContents,
                out byte[] a)
        {
            return WriteEventExtendedInfo(transaction, new EventRecordDataV2(firmwareMajor, firmwareMinor, firmwareMicro, dataTypeID, eventFileTime, eventFileName, eventContents), out a);
        }

        #region SumInMesDlg
        public double GetMaxReading(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            try
            {
                // If nothing matches, 0 is returned, the same as a real maximum of 0.
                double retVal = 0;
                string sql = "SELECT MAX(Reading) FROM Data WHERE DataSetID = " + dataSetID +
                    " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                    " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                    + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                object val = cmd.ExecuteScalar(trans);
                if (val != DBNull.Value)
                {
                    retVal = Convert.ToDouble(val);
                }

                // The edited maximum is merged in with Math.Max. The third query reads Reading,
                // the original value, for rows whose edited time is in range.
                if (conn.Version >= 10)
                {
                    sql = "SELECT MAX(EditedReading) FROM Data WHERE DataSetID = " + dataSetID +
                        " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                        " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                        + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                    cmd = conn.CreateSQLCommand(sql);
                    val = cmd.ExecuteScalar(trans);
                    if (val != DBNull.Value)
                    {
                        retVal = Math.Max(retVal, Convert.ToDouble(val));
                    }
                    sql = "SELECT MAX(Reading) FROM Data WHERE DataSetID = " + dataSetID +
                        " AND EditedAcquisitionTime >= " + conn.FormatDate(startDate) +
                        " AND EditedAcquisitionTime <= " + conn.FormatDate(endDate)
                        + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                    cmd = conn.CreateSQLCommand(sql);
                    val = cmd.ExecuteScalar(trans);
                    if (val != DBNull.Value)
                    {
                        retVal = Math.Max(retVal, Convert.ToDouble(val));
                    }
                }
                return retVal;

            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        public double GetMinReading(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            try
            {
                // The start value of 0 takes part in Math.Min. A range whose base query is empty
                // but whose edit queries are not can therefore report 0 instead of the true
                // minimum.
                double retVal = 0;
                string sql = "SELECT MIN(Reading) FROM Data WHERE DataSetID = " + dataSetID +
                    " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                    " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                    + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                object val = cmd.ExecuteScalar(trans);
                if (val != DBNull.Value)
                {
                    retVal = Convert.ToDouble(val);
                }

                if (conn.Version >= 10)
                {
                    sql = "SELECT MIN(EditedReading) FROM Data WHERE DataSetID = " + dataSetID +
                        " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                        " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                        + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                    cmd = conn.CreateSQLCommand(sql);
                    val = cmd.ExecuteScalar(trans);
                    if (val != DBNull.Value)
                        retVal = Math.Min(retVal, Convert.ToDouble(val));
                    sql = "SELECT MIN(Reading) FROM Data WHERE DataSetID = " + dataSetID +
                        " AND EditedAcquisitionTime >= " + conn.FormatDate(startDate) +
                        " AND EditedAcquisitionTime <= " + conn.FormatDate(endDate)
                        + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                    cmd = conn.CreateSQLCommand(sql);
                    val = cmd.ExecuteScalar(trans);
                    if (val != DBNull.Value)
                        retVal = Math.Min(retVal, Convert.ToDouble(val));
                }
                return retVal;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        public double GetSumReading(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            try
            {
                double retVal = 0;
                string sql = "SELECT SUM(Reading) FROM Data WHERE DataSetID = " + dataSetID +
                    " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                    " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                    + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                object val = cmd.ExecuteScalar(trans);
                if (val != DBNull.Value)
                {
                    retVal = Convert.ToDouble(val);
                }
                // Edited readings are added on top of the originals they replace, and readings
                // whose time was edited are counted again. For example, originals 1 and 2, with 2
                // edited to 5, give 8.
                if (conn.Version >= 10)
                {
                    sql = "SELECT SUM(EditedReading) FROM Data WHERE DataSetID = " + dataSetID +
                        " AND AcquisitionTime >= " + conn.FormatDate(startDate) +
                        " AND AcquisitionTime <= " + conn.FormatDate(endDate)
                        + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                    cmd = conn.CreateSQLCommand(sql);
                    val = cmd.ExecuteScalar(trans);
                    if (val != DBNull.Value)
                        retVal += Convert.ToDouble(val);
                    sql = "SELECT SUM(Reading) FROM Data WHERE DataSetID = " + dataSetID +
                        " AND EditedAcquisitionTime >= " + conn.FormatDate(startDate) +
                        " AND EditedAcquisitionTime <= " + conn.FormatDate(endDate)
                        + " AND Source <> " + Convert.ToInt16(DataSourceType.HIDDEN);
                    cmd = conn.CreateSQLCommand(sql);
                    val = cmd.ExecuteScalar(trans);
                    if (val != DBNull.Value)
                        retVal += Convert.ToDouble(val);
                }
                return retVal;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Population standard deviation: squared deviations divided by n, not n - 1. For example,
        /// readings 2 and 4 have mean 3, variance 1 and deviation 1. The input includes both
        /// originals and edits.
        /// </summary>
        public double GetStdDev(IDatabaseTransaction trans, DataSetID dataSetID, DateTime startDate, DateTime endDate)
        {
            DataSample[] dsa = GetAllDataInAcquisitionTimeRange(trans, dataSetID, startDate, endDate).ToArray();
            if (dsa.Length == 0)
            {
                return 0D;
            }
            Double vSum = 0D;
            foreach (DataSample ds in dsa)
            {
                vSum += ds.reading;
            }
            vSum /= dsa.Length;
            double dSum = 0D;
            foreach (DataSample ds in dsa)
            {
                dSum += ((vSum - ds.reading) * ((vSum - ds.reading)));
            }
            dSum /= dsa.Length;
            return Math.Sqrt(dSum);
        }
        #endregion
    }
}
