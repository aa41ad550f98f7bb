/*
 * Writes time-ordered data samples into a dataset and drives merges between sites, units and
 * datasets of one database. The public Merge sets one database as both source and destination. The
 * protected Merge fills in missing unit and site IDs, picks the merge kind with GetMergeType, and
 * a Merge* method gathers unit and dataset lists for both sides before handing them on. WriteData
 * splits a sample array by the dataset's stored time range into ranges that are inserted outright
 * and a range written in append mode. Each written sample carries its extended info and any edited
 * copy queued under its original ID. Extended info is copied through per-type ID maps held on the
 * instance; the cancel flag, the destination transaction and the progress dialog handle are also
 * shared instance state.
 */
using System;
using System.Collections.Generic;
using LorsaNor;

namespace DatabaseTransfer
{
    public partial class DatabaseTransfer : IDisposable
    {
        /// <summary>
        /// Writes one dataset's samples, choosing per range between plain insertion and append mode
        /// by comparing sample times with the dataset's stored earliest and latest acquisition
        /// times. Per-sample progress counting, extended info and edited copies are handled by the
        /// range overload it calls.
        /// </summary>
        protected void WriteData(IDatabaseTransaction trans, IDatabaseConnection conn,
            DataSample[] DataSampleArray, bool needID, int iTotalPoints, ref int iCurrentPoint, bool newDataset,
            ref Dictionary<DataID, DataSample> editedSamples)
        {
            try
            {
                // An empty array writes nothing and posts no progress.
                if (DataSampleArray.Length == 0)
                    return;

                // A dataset flagged as new has nothing stored to collide with, so the whole array
                // is inserted without existence checks.
                if (newDataset)
                {
                    WriteData(trans, conn, DataSampleArray, needID, 0, DataSampleArray.Length - 1, iTotalPoints, ref iCurrentPoint, DataWriteType.ADD, ref editedSamples);
                    return;
                }

                // The first and last array elements serve as the batch's time bounds, so the array
                // is expected in ascending order of acquisition time.
                DateTime first = DataSampleArray[0].acquisitionTime;
                DateTime last = DataSampleArray[DataSampleArray.Length - 1].acquisitionTime;

                // Get the last acquisition time from database for this dataset.
                LorsaNor.Data data = new LorsaNor.Data(conn);
                DataSetID dataSetID = DataSampleArray[0].dataSetID;
                DateTime latestAcquisitionDate, earliestAcquisitionDate;
                latestAcquisitionDate = new DateTime();
                earliestAcquisitionDate = new DateTime();
                // When the stored date range cannot be obtained (the call returns false), the
                // dataset is treated as holding no data and every sample is inserted.
                if (!data.GetBegEndAcquisitionDates(trans, dataSetID, out earliestAcquisitionDate, out latestAcquisitionDate))
                {
                    WriteData(trans, conn, DataSampleArray, needID, 0, DataSampleArray.Length - 1, iTotalPoints, ref iCurrentPoint, DataWriteType.ADD, ref editedSamples);
                    return;
                }

                // A batch lying wholly inside the stored range may duplicate stored samples, so
                // all of it is written in CHECK_IF_EXISTS mode, which the range overload maps to
                // InsertMode.APPEND.
                if (first >= earliestAcquisitionDate && last <= latestAcquisitionDate)
                {
                    WriteData(trans, conn, DataSampleArray, needID, 0, DataSampleArray.Length - 1, iTotalPoints, ref iCurrentPoint, DataWriteType.CHECK_IF_EXISTS, ref editedSamples);
                    return;
                }

                // The samples to be merged need to be split into the following subsets:
                // - Points that come before the existing earliest sample
                // - Points that come during existing data points
                // - Points that come after the existing latest sample

                int dsIdxBeforeDB = -1;
                // Despite its name, this ends up as the last index of the before-range, and the
                // during-range starts one past it; -1 means no sample precedes the stored data.
                int dsIdxDuringDB = -1;

                // First and last index of the samples later than the stored latest time; both stay
                // -1 when there are none.
                int dsIdxAfterDBBeg = -1;
                int dsIdxAfterDBEnd = -1;

                // Range of samples inside the stored time span, to be written with existence
                // checks; if either bound stays -1, that write is skipped.
                int dsIdxDuringDBBeg = -1;
                int dsIdxDuringDBEnd = -1;

                int iDataSampleArrayLength = DataSampleArray.Length;

                // Because the first sample is earlier than the stored earliest time, the loop
                // counts at least one sample, so dsIdxDuringDB ends at 0 or more. Example: times
                // 1,2,3,10,11 with a stored range of 5..20 give a before-range of 0..2.
                if (first < earliestAcquisitionDate)
                {
                    dsIdxBeforeDB = 0;
                    for (int i = 0; i < iDataSampleArrayLength; ++i)
                    {
                        if (DataSampleArray[i].acquisitionTime >= earliestAcquisitionDate)
                            break;
                        dsIdxDuringDB++;
                    }
                }

                dsIdxAfterDBBeg = dsIdxAfterDBEnd = -1;
                // The scan starts after the before-range and stops at the first sample later than
                // the stored latest time; since the last sample is later, it always stops inside
                // the array. Example: times 1,10,25 with range 5..20 start the scan at index 1 and
                // stop at 2, so the after-range is 2..2.
                if (last > latestAcquisitionDate)
                {
                    dsIdxAfterDBBeg = (dsIdxDuringDB < 0) ? 0 : dsIdxDuringDB + 1;
                    for (; dsIdxAfterDBBeg < iDataSampleArrayLength; ++dsIdxAfterDBBeg)
                    {
                        if (DataSampleArray[dsIdxAfterDBBeg].acquisitionTime > latestAcquisitionDate)
                            break;
                    }
                    dsIdxAfterDBEnd = iDataSampleArrayLength - 1;
                }

                // There is a slim chance that the earliest or latest new sample could overlap the range
                // of the existing data.  This should not be true at this point, but just in case, we'll
                // make some adjustments to the index ranges.
                if (dsIdxDuringDB == -1)
                {
                    dsIdxDuringDBBeg = 0;
                    if (dsIdxAfterDBBeg == -1)
                        dsIdxDuringDBEnd = iDataSampleArrayLength - 1;
                    else
                        dsIdxDuringDBEnd = dsIdxAfterDBBeg - 1;
                }
                else
                {
                    // The during-range exists only if a sample follows the before-range and the
                    // after-range does not start immediately after it. With times 1,10,25 and
                    // range 5..20, it becomes 1..1.
                    if (dsIdxDuringDB + 1 < iDataSampleArrayLength) // Just in case the number of points equals the dsIdxDuringDB index
                    {
                        if (dsIdxAfterDBBeg == -1 || dsIdxAfterDBBeg > dsIdxDuringDB + 1)
                        {
                            dsIdxDuringDBBeg = dsIdxDuringDB + 1;
                            if (dsIdxAfterDBBeg == -1)
                                dsIdxDuringDBEnd = iDataSampleArrayLength - 1;
                            else
                                dsIdxDuringDBEnd = dsIdxAfterDBBeg - 1;
                        }
                    }

                    // A set cancel flag returns here before any of the three range writes.
                    if (m_Cancel == true)
                        return;
                }


                // Ranges are written in time order: before (inserted), during (checked), after
                // (inserted), each advancing iCurrentPoint.
                if (dsIdxBeforeDB >= 0 && dsIdxDuringDB >= 0)
                    WriteData(trans, conn, DataSampleArray, needID, dsIdxBeforeDB, dsIdxDuringDB, iTotalPoints, ref iCurrentPoint, DataWriteType.ADD, ref editedSamples);
                if (dsIdxDuringDBBeg >= 0 && dsIdxDuringDBEnd >= 0)
                    WriteData(trans, conn, DataSampleArray, needID, dsIdxDuringDBBeg, dsIdxDuringDBEnd, iTotalPoints, ref iCurrentPoint, DataWriteType.CHECK_IF_EXISTS, ref editedSamples);
                if (dsIdxAfterDBBeg >= 0 && dsIdxAfterDBEnd >= 0)
                    WriteData(trans, conn, DataSampleArray, needID, dsIdxAfterDBBeg, dsIdxAfterDBEnd, iTotalPoints, ref iCurrentPoint, DataWriteType.ADD, ref editedSamples);

                // A final progress post reports the last sample's time once the ranges are
                // written.
                if (DataSampleArray.Length > 0)
                    PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(iCurrentPoint, iTotalPoints, DataSampleArray[DataSampleArray.Length - 1].acquisitionTime), 20L);
            }
            catch (System.InvalidOperationException e)
            {
                // InvalidOperationException is logged and rethrown as it is. Other exceptions are
                // wrapped with a prefix, so a failure inside the range overload arrives with the
                // prefix twice.
                Utility.Logger.LogError(e);
                throw;
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("WriteData failed - " + e.Message, e);
            }
        }

        /// <summary>
        /// Writes the samples from indexBeg to indexEnd inclusive in the given mode. Each array
        /// element is updated through ref with what the write returns, its extended info is copied,
        /// and any edited copy queued under its original ID is written right after it.
        /// </summary>
        protected void WriteData(IDatabaseTransaction trans, IDatabaseConnection conn,
            DataSample[] DataSampleArray, bool needID, int indexBeg, int indexEnd, int iTotalPoints, ref int iCurrentPoint, DataWriteType writeType,
            ref Dictionary<DataID, DataSample> editedSamples)
        {
            try
            {
                bool blnDataExists = false;
                // Both bounds must be valid array indexes or an exception is thrown; a beginning
                // past the end passes these checks and the loop simply writes nothing.
                if (indexBeg < 0 || indexBeg >= DataSampleArray.Length)
                    throw new Exception("Beginning of data index is out of range.");
                if (indexEnd < 0 || indexEnd >= DataSampleArray.Length)
                    throw new Exception("End of data index is out of range.");

                LorsaNor.Data data = new LorsaNor.Data(conn);

                // Progress is offered before each sample with the count not yet incremented, and
                // iCurrentPoint advances for every index visited, including samples not written.
                for (int i = indexBeg; i <= indexEnd; ++i)
                {
                    PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(iCurrentPoint, iTotalPoints, DataSampleArray[i].acquisitionTime), 20L);
                    iCurrentPoint++;

                    // check that the parent ID for the data sample is
                    // valid, if not skip this entry.
                    if (DataSampleArray[i].parentID < 1L)
                    {
                        // Only samples whose parentID is below 1 reach this block; samples with a
                        // parent ID of 1 or more are counted but not written here. The original ID
                        // and extended-info ID are kept because the write replaces them through
                        // ref.
                        DataID originalSampleID = DataSampleArray[i].id;
                        ExtendedInfoID originalExtendedInfoID = DataSampleArray[i].extendedInfoID;
                        // write the data sample to the database
                        data.WriteDataSample(trans, ref DataSampleArray[i], (writeType == DataWriteType.ADD ? InsertMode.ALWAYS_INSERT : InsertMode.APPEND), out blnDataExists, needID);
                        // The write reports in blnDataExists whether it inserted the sample; that is
                        // passed on as newSample, so extended info is either copied or marked as
                        // already present.
                        WriteExtendedData(trans, conn, blnDataExists, ref DataSampleArray[i], 1);
                        // The new extended-info ID is stored only when it changed and is a real
                        // ID; the ExtendedInfoAlreadyExists marker, set when the write reported no
                        // new sample, is never written back.
                        if (originalExtendedInfoID != DataSampleArray[i].extendedInfoID && DataSampleArray[i].extendedInfoID != ExtendedInfoAlreadyExists)
                            data.UpdateExtendedInfoID(trans, DataSampleArray[i]);
                        // An original ID of -1 is only logged; the sample is already written and
                        // processing continues.
                        if (originalSampleID == new DataID(-1L))
                            Utility.Logger.LogError("DatabaseTransfer.WriteData(): original_id is -1");
                        // An edited copy is re-parented to the base sample's newly written ID and
                        // dataset and written in the same insert mode. Removing the entry means
                        // each queued copy is written once, and entries left in the dictionary
                        // afterwards were never matched.
                        if (editedSamples.ContainsKey(originalSampleID)) {
                            DataSample editedSample = editedSamples[originalSampleID];
                            editedSample.parentID = DataSampleArray[i].id;
                            editedSample.dataSetID = DataSampleArray[i].dataSetID;
                            // Kept so the copy's extended-info ID is written back only when its
                            // write changed it, as for the base sample.
                            ExtendedInfoID oldEditedID = editedSample.extendedInfoID;
                            data.WriteDataSample(trans, ref editedSample, (writeType == DataWriteType.ADD ? InsertMode.ALWAYS_INSERT : InsertMode.APPEND), out blnDataExists, needID);
                            WriteExtendedData(trans, conn, blnDataExists, ref editedSample, 1);
                            if (oldEditedID != editedSample.extendedInfoID && editedSample.extendedInfoID != ExtendedInfoAlreadyExists)
                                data.UpdateExtendedInfoID(trans, editedSample);
                            editedSamples.Remove(originalSampleID);
                        }
                    }

                    // Cancellation is checked after each sample, so the sample in progress is
                    // finished before returning; no exception signals the stop.
                    if (m_Cancel == true)
                        return;
                }
            }
            catch (System.InvalidOperationException e)
            {
                // Same handling as the batch overload: InvalidOperationException passes through
                // unchanged, and anything else is wrapped with the message prefixed.
                Utility.Logger.LogError(e);
                throw;
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("WriteData failed - " + e.Message, e);
            }
        }

        /// <summary>
        /// Reports whether the sample's dataset holds any stored row counted in the range from the
        /// sample's acquisition time to itself, that is, at exactly that time as CountData compares
        /// it.
        /// </summary>
        protected bool DataSampleExists(IDatabaseTransaction trans, IDatabaseConnection conn, DataSample ds)
        {
            LorsaNor.Data data = new LorsaNor.Data(conn);
            if (data.CountData(trans, ds.dataSetID, ds.acquisitionTime, ds.acquisitionTime) > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Resolves one sample's extended-info ID during a copy. For a newly written sample, the
        /// source ID is looked up in IDMap. On a miss, the record is read through readSrcFunc,
        /// written through writeDestFunc with refCount, and the pair is cached, so later samples
        /// sharing that source record reuse the destination ID instead of copying it again. A
        /// sample that was not newly written gets the ExtendedInfoAlreadyExists marker, which
        /// WriteData checks before updating stored IDs.
        /// </summary>
        protected void ProcessExtendedInfo(IDatabaseTransaction src_trans, IDatabaseTransaction dest_trans,
            ref Dictionary<ExtendedInfoID, ExtendedInfoID> IDMap,
            ExtendedInfoReadFunc readSrcFunc, ExtendedInfoWriteFunc writeDestFunc,
            bool newSample, ref DataSample ds, int refCount)
        {
            // The source ID is kept as the map key because ds.extendedInfoID is overwritten below.
            ExtendedInfoID oldID = ds.extendedInfoID;
            if (newSample)
            {
                if (IDMap.ContainsKey(oldID))
                {
                    ds.extendedInfoID = IDMap[oldID];
                }
                else
                {
                    byte[] srcData = readSrcFunc(src_trans, ds.extendedInfoID);
                    ExtendedInfoID newID = writeDestFunc(dest_trans, srcData, refCount);
                    IDMap.Add(oldID, newID);
                    ds.extendedInfoID = newID;
                }
            }
            else
            {
                ds.extendedInfoID = ExtendedInfoAlreadyExists;
            }
        }

        /// <summary>
        /// Copies one sample's extended info between the source and destination databases; samples
        /// with no extended info return at once.
        /// </summary>
        protected void WriteExtendedData(IDatabaseTransaction trans, IDatabaseConnection conn, bool newSample, ref DataSample ds, int refCount)
        {
            if (ds.extendedInfoType == ExtendedDataInfoType.NONE)
                return;

            IDatabaseConnection srcConn = null;
            IDatabaseConnection destConn = null;
            IDatabaseTransaction srcTrans = null;
            IDatabaseTransaction destTrans = null;

            // Writing through the destination connection means reading from the source; otherwise
            // the roles swap. The side reached through the destination connection uses
            // m_TransDest, and the other side passes a null transaction.
            if (conn == m_DBDest.Connection)
            {
                srcConn = m_DBSrc.Connection;
                destConn = m_DBDest.Connection;
                srcTrans = null;
                destTrans = m_TransDest;
            }
            else
            {
                srcConn = m_DBDest.Connection;
                destConn = m_DBSrc.Connection;
                srcTrans = m_TransDest;
                destTrans = null;
            }

            LorsaNor.Data dstData = new LorsaNor.Data(destConn);
            LorsaNor.Data srcData = new LorsaNor.Data(srcConn);

            // MGD and EVENT infos use separate ID maps, so IDs of the two kinds never mix; any
            // other non-NONE type leaves the sample unchanged.
            if (ds.extendedInfoType == ExtendedDataInfoType.MGD)
            {
                ProcessExtendedInfo(srcTrans, destTrans, ref m_extendedInfoMGDIDMap, srcData.ReadMGDExtendedData, dstData.WriteMGDExtendedData, newSample, ref ds, refCount);
            }
            else if (ds.extendedInfoType == ExtendedDataInfoType.EVENT)
            {
                ProcessExtendedInfo(srcTrans, destTrans, ref m_extendedInfoEventIDMap, srcData.ReadEventExtendedInfo, dstData.WriteEventExtendedInfo, newSample, ref ds, refCount);
            }
        }
        /// <summary>
        /// Sends the message type as the window message number, with the text as its parameter, to
        /// the progress dialog window.
        /// </summary>
        protected void SendMessage(UIUpdateMessage MessageType, string MessageText)
        {
            Win32.SendMessage(ProgressDialogHandle, Convert.ToInt32(MessageType), 0, MessageText);
        }

        protected void UpdateUI_DestinationSiteName(string SiteName)
        {
            PostUIUpdate(new UIPrintMessageUpdateEventArgs(SiteName));
        }

        /// <summary>
        /// The dialog's answer to the overwrite prompt comes back as the SendMessage result and is
        /// cast to DataOverwriteType, so the dialog has to reply with values of that enum.
        /// </summary>
        protected DataOverwriteType UpdateUI_MergeDataOverwriteMessageBox(string Message)
        {
            return (DataOverwriteType)(int)Win32.SendMessage(ProgressDialogHandle, Convert.ToInt32(UIUpdateMessage.MergeDataOverwriteMessageBox), 0, Message);
        }

        /// <summary>
        /// As for the data prompt, the dialog's reply is cast to FlowRateDatasetOverwriteType.
        /// </summary>
        protected FlowRateDatasetOverwriteType UpdateUI_MergeFlowRateDatasetOverwriteMessageBox(string Message)
        {
            return (FlowRateDatasetOverwriteType)(int)Win32.SendMessage(ProgressDialogHandle, Convert.ToInt32(UIUpdateMessage.MergeFlowRateDatasetOverwriteMessageBox), 0, Message);
        }

        /// <summary>
        /// Reports a bad data range as one comma-separated string of site, dataset name, begin and
        /// end. Convert.ToString formats the times with the current culture, so the date text
        /// depends on the machine's settings.
        /// </summary>
        protected void UpdateUI_BadData(string SiteName, string DataSetName, DateTime beg, DateTime end)
        {
            String s;
            s = SiteName;
            s += ",";
            s += DataSetName;
            s += ",";
            s += Convert.ToString(beg);
            s += ",";
            s += Convert.ToString(end);
            SendMessage(UIUpdateMessage.BadData, s);
        }

        /// <summary>
        /// Treats two times as equal when they are at most 500 ms apart in either direction.
        /// Example: 10:00:00.000 and 10:00:00.400 are equal; 10:00:00.000 and 10:00:00.600 are not.
        /// </summary>
        private static bool DatesAreEqual(DateTime time1, DateTime time2)
        {
            // Allow a tolerance to account for loss of resolution that different database platforms have
            double diffMilliSeconds = Math.Abs((time1 - time2).TotalMilliseconds);
            return (diffMilliSeconds <= 500);
        }

        #region Merge methods

        /// <summary>
        /// Merges within one database: the same database is set as source and destination, the
        /// whole date range is used, and MoveData is stored before the work is delegated. On
        /// failure the error is wrapped once more, giving messages such as "Merge failed - Merge -
        /// ...".
        /// </summary>
        public bool Merge(MergeDataStruct MergeData, IDatabase DB, bool MoveData)
        {
            try
            {
                m_DateRange = DateRangeType.AllData;
                m_DBDest = DB;
                m_DBSrc = DB;
                m_MoveData = MoveData;
                mode_ = Mode.MERGE;

                return this.Merge(MergeData);
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                // Rollback happens only if a destination transaction is still set when the error
                // arrives. Clearing the field afterwards keeps it from holding a rolled-back
                // transaction.
                if (m_TransDest != null)
                {
                    m_TransDest.Transaction.Rollback();
                    m_TransDest = null;
                }
                throw new System.Exception("Merge failed - " + e.Message, e);
            }
        }

        /// <summary>
        /// Completes the merge request, picks the merge kind and runs it, then purges two
        /// extended-info tables through the destination. Wrapped exceptions carry only the message,
        /// so the original exception and its stack survive only in the log.
        /// </summary>
        protected bool Merge(MergeDataStruct MergeData)
        {
            try
            {
                // Missing IDs are filled upward, dataset to unit and then unit to site, so a
                // request naming only a dataset ends with its unit and site set. Source lookups
                // pass a null transaction; destination lookups use m_TransDest as it stands before
                // it is cleared below.
                if (MergeData.DataSetIDSource != 0 && MergeData.UnitIDSource == 0)
                    MergeData.UnitIDSource = m_DBSrc.Connection.Cache.GetDataSetByDataSetID((IDatabaseTransaction)null, MergeData.DataSetIDSource).m_UnitID;
                if (MergeData.UnitIDSource != 0 && MergeData.SiteIDSource == 0)
                    MergeData.SiteIDSource = m_DBSrc.Connection.Cache.GetUnitByUnitID((IDatabaseTransaction)null, MergeData.UnitIDSource).siteID;
                if (MergeData.DataSetIDDestination != 0 && MergeData.UnitIDDestination == 0)
                    MergeData.UnitIDDestination = m_DBDest.Connection.Cache.GetDataSetByDataSetID(m_TransDest, MergeData.DataSetIDDestination).m_UnitID;
                if (MergeData.UnitIDDestination != 0 && MergeData.SiteIDDestination == 0)
                    MergeData.SiteIDDestination = m_DBDest.Connection.Cache.GetUnitByUnitID(m_TransDest, MergeData.UnitIDDestination).siteID;
                // The source site's description is posted to the UI with the all-data range.
                SiteDef source = m_DBSrc.Connection.Cache.GetSiteBySiteID((IDatabaseTransaction)null, MergeData.SiteIDSource);
                PostUIUpdate(new UIDataRangeUpdateEventArgs(source.description, DateRangeType.AllData));
                m_TransDest = null;
                // Source and destination share one node tree built on the source connection.
                m_srcNodeTree = new FLNodeTree(null, m_DBSrc.Connection);
                m_destNodeTree = m_srcNodeTree;
                // A site source with a unit or dataset destination is rejected, as is unit to
                // dataset. Unknown also results when either site ID is zero.
                switch (GetMergeType(MergeData))
                {
                    case MergeType.Unknown:
                        throw new Exception("Invalid merge combination");
                    case MergeType.SiteToSite:
                        MergeSiteToSite(MergeData);
                        break;
                    case MergeType.SiteToUnit:
                        throw new Exception("Invalid merge combination");
                    case MergeType.SiteToDataset:
                        throw new Exception("Invalid merge combination");
                    case MergeType.UnitToSite:
                        MergeUnitToSite(MergeData);
                        break;
                    case MergeType.UnitToUnit:
                        MergeUnitToUnit(MergeData);
                        break;
                    case MergeType.UnitToDataset:
                        throw new Exception("Invalid merge combination");
                    case MergeType.DatasetToSite:
                        MergeDatasetToSite(MergeData);
                        break;
                    case MergeType.DatasetToUnit:
                        MergeDatasetToUnit(MergeData);
                        break;
                    case MergeType.DatasetToDataset:
                        MergeDatasetToDataset(MergeData);
                        break;
                }
                // After the chosen merge finishes, Purge is called on the ExtendedDataInfoMGD and
                // ExtendedEventInfo tables through the destination connection and transaction.
                LorsaNor.Data data = new LorsaNor.Data(m_DBDest.Connection);
                data.Purge(m_TransDest, "ExtendedDataInfoMGD");
                data.Purge(m_TransDest, "ExtendedEventInfo");
                m_TransDest = null;
                return true;
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("Merge - " + e.Message);
            }
        }

        /// <summary>
        /// Classifies the request by the most specific nonzero ID on each side. The source level is
        /// site when UnitIDSource is 0, unit when only DataSetIDSource is 0, and dataset otherwise;
        /// the destination follows the same rule. Example: source site 3, unit 7, dataset 0 with
        /// destination site 4, unit 0 gives UnitToSite. A dataset ID is not looked at while that
        /// side's unit ID is 0.
        /// </summary>
        protected MergeType GetMergeType(MergeDataStruct MergeData)
        {
            try
            {
                MergeType result = MergeType.Unknown;
                // A zero site on either side cannot be classified, so Unknown is returned.
                if (0L == MergeData.SiteIDSource || 0L == MergeData.SiteIDDestination)
                    return result;
                if (0L == MergeData.UnitIDSource)
                {
                    if (0L == MergeData.UnitIDDestination)
                        result = MergeType.SiteToSite;
                    else if (0L == MergeData.DataSetIDDestination)
                        result = MergeType.SiteToUnit;
                    else
                        result = MergeType.SiteToDataset;
                }
                else if (0L == MergeData.DataSetIDSource)
                {
                    if (0L == MergeData.UnitIDDestination)
                        result = MergeType.UnitToSite;
                    else if (0L == MergeData.DataSetIDDestination)
                        result = MergeType.UnitToUnit;
                    else
                        result = MergeType.UnitToDataset;
                }
                else if (0L == MergeData.UnitIDDestination)
                    result = MergeType.DatasetToSite;
                else if (0L == MergeData.DataSetIDDestination)
                    result = MergeType.DatasetToUnit;
                else
                    result = MergeType.DatasetToDataset;
                return result;
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("GetMergeType - " + e.Message);
            }
        }

        /// <summary>
        /// Merges every unit of one site, each with all its datasets, into another site whose units
        /// and datasets are collected the same way; both lists are handed to the three-argument
        /// Merge.
        /// </summary>
        protected void MergeSiteToSite(MergeDataStruct MergeData)
        {
            try
            {
                // The same source and destination site is refused before any lookups.
                if (MergeData.SiteIDSource == MergeData.SiteIDDestination)
                    throw new Exception("Cannot merge site to itself");
                LorsaNor.UnitDef[] sourceUnitsBySiteId = GetSourceUnitsBySiteID(MergeData.SiteIDSource);
                DatabaseTransfer.MergeSiteData source = new DatabaseTransfer.MergeSiteData();
                source.SiteID = MergeData.SiteIDSource;
                foreach (LorsaNor.UnitDef Unit in sourceUnitsBySiteId)
                {
                    DatabaseTransfer.MergeUnitData mergeUnitData = new DatabaseTransfer.MergeUnitData();
                    mergeUnitData.Unit = Unit;
                    mergeUnitData.DatasetList = this.GetSourceDataSetsByUnitID(Unit.id);
                    source.UnitDataList.Add(mergeUnitData);
                }
                LorsaNor.UnitDef[] destinationUnitsBySiteId = GetDestinationUnitsBySiteID(MergeData.SiteIDDestination);
                DatabaseTransfer.MergeSiteData destination = new DatabaseTransfer.MergeSiteData();
                destination.SiteID = MergeData.SiteIDDestination;
                foreach (UnitDef Unit in destinationUnitsBySiteId)
                {
                    DatabaseTransfer.MergeUnitData mergeUnitData = new DatabaseTransfer.MergeUnitData();
                    mergeUnitData.Unit = Unit;
                    mergeUnitData.DatasetList = this.GetDestinationDataSetsByUnitID(Unit.id);
                    destination.UnitDataList.Add(mergeUnitData);
                }
                Merge(DatabaseTransfer.MergeType.SiteToSite, source, destination);
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("MergeSiteToSite - " + e.Message);
            }
        }

        /// <summary>
        /// Linear search returning the first unit with a matching ID; a miss throws instead of
        /// returning null.
        /// </summary>
        protected LorsaNor.UnitDef GetUnitDef(LorsaNor.UnitDef[] UnitList, LorsaNor.UnitID UnitID)
        {
            foreach (LorsaNor.UnitDef Unit in UnitList)
                if (Unit.id == UnitID)
                    return Unit;
            throw new Exception("UnitDef not found");
        }

        /// <summary>
        /// Merges one unit into a site. The source holds only the chosen unit, found among its
        /// site's units, with all its datasets; the destination lists every unit of the target
        /// site. A dataset lookup that throws KeyNotFoundException is logged and that unit is left
        /// out, so the merge still runs, even with an empty source list. The wrapped error text
        /// includes the full exception, not just its message.
        /// </summary>
        protected void MergeUnitToSite(MergeDataStruct MergeData)
        {
            try
            {
                // Only site IDs are compared, so a unit cannot be merged into its own site.
                if (MergeData.SiteIDSource == MergeData.SiteIDDestination)
                    throw new Exception("Cannot merge unit to itself");
                DatabaseTransfer.MergeSiteData source = new DatabaseTransfer.MergeSiteData();
                source.SiteID = MergeData.SiteIDSource;
                DatabaseTransfer.MergeUnitData UnitData = new DatabaseTransfer.MergeUnitData();
                UnitData.Unit = this.GetUnitDef(GetSourceUnitsBySiteID(MergeData.SiteIDSource), MergeData.UnitIDSource);
                try
                {
                    UnitData.DatasetList = this.GetSourceDataSetsByUnitID(UnitData.Unit.id);
                    source.UnitDataList.Add(UnitData);
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                    Utility.Logger.LogError("Cannot find source data sets for unit ID " + UnitData.Unit.id);
                }
                DatabaseTransfer.MergeSiteData destination = new DatabaseTransfer.MergeSiteData();
                destination.SiteID = MergeData.SiteIDDestination;
                foreach (UnitDef Unit in GetDestinationUnitsBySiteID(MergeData.SiteIDDestination))
                {
                    DatabaseTransfer.MergeUnitData DestUnitData = new DatabaseTransfer.MergeUnitData();
                    DestUnitData.Unit = Unit;
                    try
                    {
                        DestUnitData.DatasetList = GetDestinationDataSetsByUnitID(Unit.id);
                        destination.UnitDataList.Add(DestUnitData);
                    }
                    catch (System.Collections.Generic.KeyNotFoundException)
                    {
                        Utility.Logger.LogError("Cannot find destination data sets for unit ID " + DestUnitData.Unit.id);
                    }
                }
                Merge(DatabaseTransfer.MergeType.UnitToSite, source, destination);
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("MergeUnitToSite - " + e);
            }
        }

        /// <summary>
        /// Merges one unit into another, each side carrying all of that unit's datasets. Refusal
        /// needs both site and unit to match, so two units of the same site may be merged. Unlike
        /// MergeUnitToSite, a failed dataset lookup ends the merge.
        /// </summary>
        protected void MergeUnitToUnit(MergeDataStruct MergeData)
        {
            try
            {
                if (MergeData.SiteIDSource == MergeData.SiteIDDestination && MergeData.UnitIDSource == MergeData.UnitIDDestination)
                    throw new Exception("Cannot merge unit to itself");
                DatabaseTransfer.MergeSiteData source = new DatabaseTransfer.MergeSiteData();
                source.SiteID = MergeData.SiteIDSource;
                DatabaseTransfer.MergeUnitData UnitData1 = new DatabaseTransfer.MergeUnitData();
                UnitData1.Unit = GetUnitDef(GetSourceUnitsBySiteID(MergeData.SiteIDSource), MergeData.UnitIDSource);
                UnitData1.DatasetList = GetSourceDataSetsByUnitID(UnitData1.Unit.id);
                source.UnitDataList.Add(UnitData1);
                DatabaseTransfer.MergeSiteData destination = new DatabaseTransfer.MergeSiteData();
                destination.SiteID = MergeData.SiteIDDestination;
                DatabaseTransfer.MergeUnitData UnitData2 = new DatabaseTransfer.MergeUnitData();
                UnitData2.Unit = GetUnitDef(GetDestinationUnitsBySiteID(MergeData.SiteIDDestination), MergeData.UnitIDDestination);
                UnitData2.DatasetList = GetDestinationDataSetsByUnitID(UnitData2.Unit.id);
                destination.UnitDataList.Add(UnitData2);
                Merge(DatabaseTransfer.MergeType.UnitToUnit, source, destination);
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("MergeUnitToUnit - " + e.Message);
            }
        }

        /// <summary>
        /// Merges a single source dataset into a site: the source unit carries only that dataset,
        /// and the destination lists all units of the target site with all their datasets. An
        /// unknown dataset ID throws before the merge, and the site check refuses any dataset into
        /// its own site.
        /// </summary>
        protected void MergeDatasetToSite(MergeDataStruct MergeData)
        {
            try
            {
                if (MergeData.SiteIDSource == MergeData.SiteIDDestination)
                    throw new Exception("Cannot merge dataset to itself");
                DatabaseTransfer.MergeSiteData source = new DatabaseTransfer.MergeSiteData();
                source.SiteID = MergeData.SiteIDSource;
                DatabaseTransfer.MergeUnitData UnitData1 = new DatabaseTransfer.MergeUnitData();
                UnitData1.Unit = GetUnitDef(GetSourceUnitsBySiteID(MergeData.SiteIDSource), MergeData.UnitIDSource);
                CDataSetEx DataSet = new CDataSetEx();
                if (!GetSourceDataSetByDatasetID(MergeData.DataSetIDSource, ref DataSet))
                    throw new Exception("Invalid DataSetID");
                UnitData1.DatasetList.Add(DataSet);
                source.UnitDataList.Add(UnitData1);
                DatabaseTransfer.MergeSiteData destination = new DatabaseTransfer.MergeSiteData();
                destination.SiteID = MergeData.SiteIDDestination;
                foreach (UnitDef Unit in GetDestinationUnitsBySiteID(MergeData.SiteIDDestination))
                {
                    DatabaseTransfer.MergeUnitData UnitData2 = new DatabaseTransfer.MergeUnitData();
                    UnitData2.Unit = Unit;
                    UnitData2.DatasetList = GetDestinationDataSetsByUnitID(Unit.id);
                    destination.UnitDataList.Add(UnitData2);
                }
                Merge(DatabaseTransfer.MergeType.DatasetToSite, source, destination);
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("MergeDatasetToSite - " + e.Message);
            }
        }

        /// <summary>
        /// Merges a single dataset into a unit, whose datasets are all listed on the destination
        /// side. It is refused only when site and unit both match, and an unknown source dataset ID
        /// throws.
        /// </summary>
        protected void MergeDatasetToUnit(MergeDataStruct MergeData)
        {
            try
            {
                if (MergeData.SiteIDSource == MergeData.SiteIDDestination && MergeData.UnitIDSource == MergeData.UnitIDDestination)
                    throw new Exception("Cannot merge dataset to itself");
                DatabaseTransfer.MergeSiteData source = new DatabaseTransfer.MergeSiteData();
                source.SiteID = MergeData.SiteIDSource;
                DatabaseTransfer.MergeUnitData UnitData1 = new DatabaseTransfer.MergeUnitData();
                UnitData1.Unit = GetUnitDef(GetSourceUnitsBySiteID(MergeData.SiteIDSource), MergeData.UnitIDSource);
                CDataSetEx DataSet = new CDataSetEx();
                if (!GetSourceDataSetByDatasetID(MergeData.DataSetIDSource, ref DataSet))
                    throw new Exception("Invalid DataSetID");
                UnitData1.DatasetList.Add(DataSet);
                source.UnitDataList.Add(UnitData1);
                DatabaseTransfer.MergeSiteData destination = new DatabaseTransfer.MergeSiteData();
                destination.SiteID = MergeData.SiteIDDestination;
                DatabaseTransfer.MergeUnitData UnitData2 = new DatabaseTransfer.MergeUnitData();
                UnitData2.Unit = GetUnitDef(GetDestinationUnitsBySiteID(MergeData.SiteIDDestination), MergeData.UnitIDDestination);
                UnitData2.DatasetList = GetDestinationDataSetsByUnitID(UnitData2.Unit.id);
                destination.UnitDataList.Add(UnitData2);
                Merge(DatabaseTransfer.MergeType.DatasetToUnit, source, destination);
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("MergeDatasetToUnit - " + e.Message);
            }
        }

        /// <summary>
        /// Merges one dataset into another. Each side holds exactly one unit with one dataset, each
        /// looked up by ID and thrown on a miss. Refusal needs site, unit and dataset IDs all
        /// equal.
        /// </summary>
        protected void MergeDatasetToDataset(MergeDataStruct MergeData)
        {
            try
            {
                if (MergeData.SiteIDSource == MergeData.SiteIDDestination && MergeData.UnitIDSource == MergeData.UnitIDDestination && MergeData.DataSetIDSource == MergeData.DataSetIDDestination)
                    throw new Exception("Cannot merge dataset to itself");
                DatabaseTransfer.MergeSiteData source = new DatabaseTransfer.MergeSiteData();
                source.SiteID = MergeData.SiteIDSource;
                DatabaseTransfer.MergeUnitData UnitData1 = new DatabaseTransfer.MergeUnitData();
                UnitData1.Unit = GetUnitDef(GetSourceUnitsBySiteID(MergeData.SiteIDSource), MergeData.UnitIDSource);
                CDataSetEx DataSet1 = new CDataSetEx();
                if (!GetSourceDataSetByDatasetID(MergeData.DataSetIDSource, ref DataSet1))
                    throw new Exception("Invalid DataSetID");
                UnitData1.DatasetList.Add(DataSet1);
                source.UnitDataList.Add(UnitData1);
                DatabaseTransfer.MergeSiteData destination = new DatabaseTransfer.MergeSiteData();
                destination.SiteID = MergeData.SiteIDDestination;
                DatabaseTransfer.MergeUnitData UnitData2 = new DatabaseTransfer.MergeUnitData();
                UnitData2.Unit = GetUnitDef(GetDestinationUnitsBySiteID(MergeData.SiteIDDestination), MergeData.UnitIDDestination);
                CDataSetEx DataSet2 = new CDataSetEx();
                if (!GetDestinationDataSetByDatasetID(MergeData.DataSetIDDestination, ref DataSet2))
                    throw new Exception("Invalid DataSetID");
                UnitData2.DatasetList.Add(DataSet2);
                destination.UnitDataList.Add(UnitData2);
                Merge(DatabaseTransfer.MergeType.DatasetToDataset, source, destination);
            }
            catch (System.Exception e)
            {
                Utility.Logger.LogError(e);
                throw new Exception("MergeDatasetToDataset - " + e.Message);
            }
        }

        #endregion

    }
}
