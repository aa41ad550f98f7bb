using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

using Utility;
using LorsaNor;

namespace ImportLib
{
    //////////////////////////////////////////////////////////////////////////////////////
    // ImportBase
    /// 
    /// <summary>
    /// Base import class
    /// </summary>
    abstract public class ImportBase
    {
        protected ImportBase(IDatabaseTransaction trans, IDatabaseConnection conn, bool overwrite, bool getDataSampleID)
        {
            trans_ = trans;
            conn_ = conn;
            overwrite_ = overwrite;
            _getDataSampleID = getDataSampleID;
            dataPtr_ = new Data(conn);
            _dataMapping = new DataMapping(conn);
            _dataMapping.Initialize(trans, ENUM_RAINFALL_UNITS_EX.RAINFALL_UNITS_P01_INCHES);
            dataSamples_ = new Dictionary<UnitID, Dictionary<DataSetID, Dictionary<DateTime, DataSampleItem>>>();
            _importLogEnabled = Registry.GetLogEnabled("Import");
        }

        /// <summary>
        /// Sends every notification of this import to one callback object (the progress dialog).
        /// </summary>
        public void Attach(ImportCallback cb)
        {
            OnSite += cb.SiteHandler;
            OnDevice += cb.DeviceHandler;
            OnDataSampleRead += cb.DataSampleReadHandler;
            OnDataSampleWritten += cb.DataSampleWrittenHandler;
            OnDataSet += cb.DataSetHandler;
            OnTotalSize += cb.TotalSizeHandler;
            OnCurrentPosition += cb.CurrentPositionHandler;
            OnCurrentFile += cb.CurrentFileHandler;
            OnCurrentFileComplete += cb.CurrentFileCompleteHandler;
        }

        /// <summary>
        /// Finds the site by name, or creates it with its node under the sites node.
        /// </summary>
        protected SiteID FindSite(IDatabaseTransaction trans, string siteName, out NodeID siteNodeID)
        {
            SiteID siteID = new SiteID(0);
            COmegaNode nodes = new COmegaNode(conn_);
            if (new CModules(conn_).GetSiteIDFromSiteName(trans, siteName, ref siteID))
            {
                siteNodeID = nodes.FindSiteNodeID(trans, siteID);
            }
            else
            {
                siteID = new Site(conn_).Create(trans, siteName);
                NodeDef node = new NodeDef();
                node.Name = siteName;
                node.Pointer = siteID;
                nodes.AddNode(trans, nodes.GetSitesNodeID(trans), ref node);
                siteNodeID = node.ID;
            }
            raise_OnSite(trans, siteName);
            return siteID;
        }

        /// <summary>
        /// Writes the queued samples of each unit and data set in time order, then empties the queue.
        /// </summary>
        internal void WriteQueuedDataSamples()
        {
            foreach (var unit in dataSamples_.Values)
            {
                foreach (var dataSet in unit.Values)
                {
                    List<DataSampleItem> samples = new List<DataSampleItem>(dataSet.Values);
                    samples.Sort();
                    WriteDataSamples(samples, 0, samples.Count - 1);
                }
            }
            dataSamples_.Clear();
        }

        public event SiteHandler OnSite;
        protected void raise_OnSite(IDatabaseTransaction trans, String siteName)
        {
            // Copying the event to a local before the null check keeps a handler removed on
            // another thread from causing a null call between check and invoke; the other raise
            // methods follow the same pattern.
            SiteHandler handler = OnSite;
            if (handler != null)
                handler(trans, siteName);
        }

        public event DeviceHandler OnDevice;
        protected void raise_OnDevice(IDatabaseTransaction trans, String deviceName)
        {
            DeviceHandler handler = OnDevice;
            if (handler != null)
                handler(trans, deviceName);
        }

        public event DataSampleHandler OnDataSampleRead;
        /// <summary>
        /// The sample is passed by reference, so a handler may change it and the change reaches the
        /// caller's variable.
        /// </summary>
        protected void raise_OnDataSampleRead(IDatabaseTransaction trans, ref DataSample sample)
        {
            DataSampleHandler handler = OnDataSampleRead;
            if (handler != null)
                handler(trans, ref sample);
        }

        public event DataSampleHandler OnDataSampleWritten;
        protected void raise_OnDataSampleWritten(IDatabaseTransaction trans, ref DataSample sample)
        {
            DataSampleHandler handler = OnDataSampleWritten;
            if (handler != null)
                handler(trans, ref sample);
        }

        public event DataSetHandler OnDataSet;
        protected void raise_OnDataSet(IDatabaseTransaction trans, String dataSetName, int count)
        {
            DataSetHandler handler = OnDataSet;
            if (handler != null)
                handler(trans, dataSetName, count);
        }

        public event TotalSizeHandler OnTotalSize;
        protected void raise_OnTotalSize(IDatabaseTransaction trans, int size)
        {
            TotalSizeHandler handler = OnTotalSize;
            if (handler != null)
                handler(trans, size);
        }

        public event CurrentPositionHandler OnCurrentPosition;
        protected void raise_OnCurrentPosition(IDatabaseTransaction trans, int pos)
        {
            CurrentPositionHandler handler = OnCurrentPosition;
            if (handler != null)
                handler(trans, pos);
        }

        public event CurrentFileHandler OnCurrentFile;
        protected void raise_OnCurrentFile(IDatabaseTransaction trans, String fileName)
        {
            CurrentFileHandler handler = OnCurrentFile;
            if (handler != null)
                handler(trans, fileName);
        }

        public event CurrentFileCompleteHandler OnCurrentFileComplete;
        protected void raise_OnCurrentFileComplete(IDatabaseTransaction trans, String fileName)
        {
            CurrentFileCompleteHandler handler = OnCurrentFileComplete;
            if (handler != null)
                handler(trans, fileName);
        }

        /// <summary>
        /// Returns the data mapping associated with the specified data type
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        internal DataTypeDef GetDataType(ENUM_DATA_TYPE dt)
        {
            DataMappingDef map = new DataMappingDef();
            // An enum with no mapping entry stops the import with IE_INVALID_DATA_TYPE instead of
            // returning an empty definition.
            if (!_dataMapping.GetDataMappingByEnum(dt, ref map))
            {
                // Unknown datatype
                throw new ImportException(ImportError.IE_INVALID_DATA_TYPE);
            }
            //
            DataTypeDef def = new DataTypeDef();
            def.id = map._id;
            def.elnonoQuantityID_ = map.elnonoQuantityID_;
            def.dataLabel = map.dataTypeLabel;
            def.unitsLabel = map.deviceUnitsOfMeasureLabel;
            def.type_ = map._type;
            return def;
        }

        /// <summary>
        /// Queues a data sample to be written to the database later.
        /// Currently to be started 
        /// samples will be sorted by time so they can be inserted into the database in the preferred order
        /// </summary>
        internal void QueueDataSample(IDatabaseTransaction trans, ref DataSample sample,
                                     DelegateWriteDataSampleCallback cb, object state)
        {
            // Keep track of latest data sample
            if (sample.acquisitionTime > _mostRecentData)
            {
                // Updated for every queued sample, including those later dropped as duplicates, so
                // MostRecentData reflects the newest time seen in the file.
                _mostRecentData = sample.acquisitionTime;
            }
            /////////
            // Organize samples dictionary
            if (dataSamples_.ContainsKey(sample.unitID) == false)
            {
                // New unit
                dataSamples_.Add(sample.unitID, new Dictionary<DataSetID,
                    Dictionary<DateTime, DataSampleItem>>());
            }
            // Samples are grouped by unit, then data set, then acquisition time; the innermost key
            // makes time unique within one unit and data set.
            if (dataSamples_[sample.unitID].ContainsKey(sample.dataSetID) == false)
            {
                // New dataset for current unit
                dataSamples_[sample.unitID].Add(sample.dataSetID,
                    new Dictionary<DateTime, DataSampleItem>());
            }
            // Finally, add the data sample.  Note that if a data sample has the *exact same 
            // acquisition time* - which would happen if you were to sample off the same device, 
            // channel, dataset (e.g. select both Temperature and Conductivity [each of which is 
            // set up for data set #1]) - the newest sample could overwrite the one you might have 
            // wanted between the two.  We, therefore, check to ensure the sample doesn't already
            // exist before adding it.
            if (dataSamples_[sample.unitID][sample.dataSetID].ContainsKey(sample.acquisitionTime) == false)
            {
                // The first sample at a given time wins; later ones with the same unit, data set
                // and time are dropped, never merged or replaced.
                dataSamples_[sample.unitID][sample.dataSetID].Add(sample.acquisitionTime,
                    new DataSampleItem(trans, ref sample, cb, state));
            }
            else
            {
                // Name lookups touch the cache and database, so they run only when the import log
                // is on; with it off, duplicates are dropped silently.
                if (_importLogEnabled)//minimize expense on large imports
                {
                    // If any lookup fails, the duplicate is still logged, using raw IDs instead of
                    // names, and the import carries on.
                    try
                    {
                        UnitDef device = conn_.Cache.GetUnitByUnitID(trans, sample.unitID);
                        SiteDef site = new SiteDef(conn_.Cache.GetSiteBySiteID(trans, device.siteID));
                        CDataSetEx dataSet = conn_.Cache.GetDataSetByDataSetID(trans, sample.dataSetID);

                        string sitename = site.description;
                        string unitname = new UnitOp(conn_).GetUnitName(trans, sample.unitID);
                        string datasetname = dataSet.m_strDataSetName;

                        Logger.LogDebug(String.Format(
                            "ImportBase::QueueDataSample(): " +
                            "Duplicated data point in data file for site {0}, unit {1}, data set {2} " +
                            "at acquisition time {3}",
                            sitename, unitname, datasetname, sample.acquisitionTime));
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("ImportBase::QueueDataSample(): Cannot determine names: " + ex);
                        Logger.LogDebug(String.Format(
                            "ImportBase::QueueDataSample(): " +
                            "Duplicated data point in data file for unit {0}, data set {1} " +
                            "at acquisition time {2}",
                            sample.unitID, sample.dataSetID, sample.acquisitionTime));
                    }
                }
                // new data sample does not replace already queued one
            }
        }

        /// <summary>
        /// Inserts sample's values that fits between index_start and index_end
        /// </summary>
        internal void WriteDataSamples(List<DataSampleItem> samples, int index_start, int index_end)
        {
            // An empty range does nothing. Callers must pass a range already sorted by time and
            // all from one unit, data set and transaction, since those are read from the first
            // item only.
            if (index_start > index_end) return;

            var unitID = samples[index_start].Unit_ID;
            var dataSetID = samples[index_start].Sample.dataSetID;
            var trans = samples[index_start].Trans;

            // count is one less than the number of items: a range of 3..7 gives count 4 for five
            // samples.
            int count = index_end - index_start;

            // Up to five items are checked one by one, one existence query each, and only those
            // not yet in the database are written.
            if (count < 5)
            {
                //the amortized cost of the recursive techniques favors linear insert for small sets
                for (int i = index_start; i <= index_end && !cancelled_; ++i)
                {
                    var time = samples[i].AcquisitionTime;
                    // A sample is written only when no original value exists at its exact time in
                    // this data set.
                    if (dataPtr_.CountOriginal(trans, dataSetID, time) == 0)
                    {
                        samples[i].Write(dataPtr_, _getDataSampleID);
                        ref var ds = ref samples[i].Sample;
                        DataSampleHandler dataSampleWrittenHandler = OnDataSampleWritten;
                        if (dataSampleWrittenHandler != null)
                            dataSampleWrittenHandler(trans, ref ds);
                    }
                    else if (_importLogEnabled)
                    {
                        try
                        {
                            //assignments involving transactions are slow and ugly. This should be rare 
                            //so we're wasting the tiny extera time to make the code just this once at 
                            //guard time to behave well in this case
                            UnitDef device = conn_.Cache.GetUnitByUnitID(trans, unitID);
                            SiteDef site = new SiteDef(conn_.Cache.GetSiteBySiteID(trans, device.siteID));
                            CDataSetEx dataSet = conn_.Cache.GetDataSetByDataSetID(trans, dataSetID);

                            string sitename = site.description;
                            string unitname = new UnitOp(conn_).GetUnitName(trans, unitID);
                            string datasetname = dataSet.m_strDataSetName;

                            Logger.LogDebug(String.Format(
                                "ImportBase::WriteDataSamples(): Data point already in database for " +
                                "site {0}, unit {1}, data set {2} at acquisition time {3}",
                                sitename, unitname, datasetname, samples[i].AcquisitionTime));
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("ImportBase::QueueDataSample(): Cannot determine names: " + ex);
                            Logger.LogDebug(String.Format(
                                "ImportBase::WriteDataSamples(): Data point already in database for " +
                                "unit {0}, data set {1} at acquisition time {2}", unitID,
                                dataSetID, samples[i].AcquisitionTime));
                        }
                    }
                } 
            }
            else
            {

                // For larger ranges one query counts existing rows between the first and last
                // times, which is why the list must be sorted by time.
                var end = samples[index_end].AcquisitionTime;
                var start = samples[index_start].AcquisitionTime;
                long sub_count = dataPtr_.CountOriginal(trans, dataSetID, start, end);

                // When the database already holds as many rows in the time span as there are
                // samples and each sample's time is found, the whole range is skipped, with only a
                // log entry. Example: indices 10..19 give count 9, so 10 existing rows at those
                // times skip all ten.
                if (count + 1 == sub_count && AllOriginalsExist(samples, index_start, index_end))
                {
                    if (_importLogEnabled)//minimize expense on large imports
                    {
                        try
                        {
                            UnitDef device = conn_.Cache.GetUnitByUnitID(trans, unitID);
                            SiteDef site = new SiteDef(conn_.Cache.GetSiteBySiteID(trans, device.siteID));
                            CDataSetEx dataSet = conn_.Cache.GetDataSetByDataSetID(trans, dataSetID);

                            string sitename = site.description;
                            string unitname = new UnitOp(conn_).GetUnitName(trans, unitID);
                            string datasetname = dataSet.m_strDataSetName;

                            Logger.LogDebug(String.Format(
                                "ImportBase::WriteDataSamples(): All data points already in database for " +
                                "site {0}, unit {1}, data set {2} at acquisition time ranging from {3} to {4}",
                                sitename, unitname, datasetname, samples[index_start].AcquisitionTime,
                                samples[index_end].AcquisitionTime));
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("ImportBase::QueueDataSample(): Cannot determine names: " + ex);
                            Logger.LogDebug(String.Format(
                                "ImportBase::WriteDataSamples(): All data points already in database for " +
                                "unit {0}, data set {1} at acquisition time ranging from {2} to {3}",
                                unitID, dataSetID, samples[index_start].AcquisitionTime,
                                samples[index_end].AcquisitionTime));
                        }
                    }
                }
                else if (sub_count != 0 && !cancelled_)
                {
                    int index_middle = (index_start + index_end) / 2;
                    WriteDataSamples(samples, index_start, index_middle);
                    WriteDataSamples(samples, index_middle + 1, index_end);
                }
                else
                {
                    // No rows in the span means every sample is new, so all are written without
                    // further checks; the loop stops at index_end or when cancelled.
                    for (int i = index_start; !cancelled_; ++i)
                    {
                        samples[i].Write(dataPtr_, _getDataSampleID);
                        ref var ds = ref samples[i].Sample;
                        DataSampleHandler dataSampleWrittenHandler = OnDataSampleWritten;
                        if (dataSampleWrittenHandler != null)
                            dataSampleWrittenHandler(trans, ref ds);
                        if (i == index_end)
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// True when an original value exists at the time of every sample in the range
        /// </summary>
        private bool AllOriginalsExist(List<DataSampleItem> samples, int index_start, int index_end)
        {
            var dataSetID = samples[index_start].Sample.dataSetID;
            var trans = samples[index_start].Trans;
            for (int i = index_start; i <= index_end; ++i)
            {
                if (dataPtr_.CountOriginal(trans, dataSetID, samples[i].AcquisitionTime) == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Cancels current operation
        /// </summary>
        public void Cancel()
        {
            // Only sets a flag; writing loops check it between samples, so a sample already being
            // written finishes.
            cancelled_ = true;
        }

        /// <summary>
        /// True when operation was cancelled
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsCancelled()
        {
            return cancelled_;
        }

        /// <summary>
        /// Translates a data type id dependent on the file type
        /// </summary>
        public ENUM_DATA_TYPE ConvertDataTypeID(byte id)
        {
            // Zero and any value at or above the UNKNOWN member map to UNKNOWN; values in between
            // are cast as they are. Example: 0 gives UNKNOWN.
            if (id > 0 && id < Convert.ToInt16(ENUM_DATA_TYPE.LAST))
            {
                return (ENUM_DATA_TYPE)id;
            }
            return ENUM_DATA_TYPE.LAST;
        }

        /// <summary>
        /// Finds a datatype based on its original label and its units label - returns a pointer to
        /// the datatype
        /// </summary>
        public DataTypeDef FindDataType(IDatabaseTransaction trans, String originalLabel, String originalUnitsLabel)
        {
            DataTypeDef dt = new DataTypeDef();
            dt.dataLabel = originalLabel;
            dt.unitsLabel = originalUnitsLabel;

            CLookUps lookups = new CLookUps(conn_);
            // The label pair is looked up first; a new data type is created only when none is
            // found, and a failed create stops the import.
            if (!lookups.FindDataType(trans, ref dt, false))
            {
                // Couldn't find it - create new data type
                if (!lookups.CreateDataType(trans, ref dt))
                    throw new ImportException(ImportError.IE_CANNOT_CREATE_DATA_TYPE);
            }

            return dt;
        }

        /// <summary>
        /// Returns datatype id based on internal type id - if it does not exist, then it will try to create it.
        /// </summary>
        public DataTypeID FindDataTypeID(IDatabaseTransaction trans, ENUM_DATA_TYPE type)
        {
            if (type == ENUM_DATA_TYPE.LAST)
            {
                throw new ImportException(ImportError.IE_INVALID_DATA_TYPE);
            }

            // A mapping that already carries a non-zero ID is returned without touching the
            // database.
            var dataType_ = GetDataType(type).id;
            if (dataType_ != new DataTypeID(0L))
            {
                return dataType_;
            }

            CLookUps lookups = new CLookUps(conn_);

            var dt = GetDataType(type);
            // A new definition is fetched before the create so the create starts from the mapping
            // values, not from what the failed lookup may have left in dt.
            if (!lookups.FindDataType(trans, ref dt, false))
            {
                // Couldn't find it - create new data type
                var dt2 = GetDataType(type);
                if (!lookups.CreateDataType(trans, ref dt2))
                    throw new ImportException(ImportError.IE_CANNOT_CREATE_DATA_TYPE);
            }

            // Re-reads the mapping after the lookup or create and returns its ID; this relies on
            // those calls updating the mapping entry, otherwise the value may still be zero.
            return GetDataType(type).id;
        }

        /// <summary>
        /// Returns datatype id based on datatype label and the units label - if it does not exist, then it will try to create it. 
        /// </summary>
        public DataTypeID FindDataTypeID(IDatabaseTransaction trans, String originalLabel, String originalUnitsLabel)
        {
            DataTypeDef dt = FindDataType(trans, originalLabel, originalUnitsLabel);
            return dt.id;
        }

        /// <summary>
        /// Get most recent sample time
        /// </summary>
        public DateTime MostRecentData
        {
            get
            {
                return _mostRecentData;
            }
        }
        /// <summary>
        /// true if monitorChange was set to true, originalData is at original and at least one sample needed changing. 
        /// </summary>
        protected bool overwrite_;
        /// <summary>
        /// True when the operation was cancelled
        /// </summary>
        protected bool cancelled_;
        /// <summary>
        /// Database connection
        /// </summary>
        protected IDatabaseConnection conn_;
        /// <summary>
        /// Database transaction
        /// </summary>
        protected IDatabaseTransaction trans_;
        /// <summary>
        /// Data interface
        /// </summary>
        protected Data dataPtr_;
        /// <summary>
        /// Most recent sample time in import file
        /// </summary>
        protected DateTime _mostRecentData;
        /// <summary>
        /// Data mapping 
        /// </summary>
        protected readonly DataMapping _dataMapping;
        /// <summary>
        /// Importing log
        /// </summary>
        protected bool _importLogEnabled;

        /// <summary>
        /// Dataset to queue of data samples
        /// </summary>
        internal readonly Dictionary<UnitID, Dictionary<DataSetID, Dictionary<DateTime, DataSampleItem>>> dataSamples_;
        /// <summary>
        /// When true, samples are written by reference so the database ID is put back into each
        /// sample before the written callbacks run.
        /// </summary>
        protected bool _getDataSampleID;
    }
}
