/*
 * Sends imported data samples to the base importer's write queue. When a FLICAPI is supplied, it
 * also sends each sample there: event samples become FLIC events, and other samples are added to a
 * FLICDataSet kept for each data set. The importer disposes the FLICAPI it was given, along with
 * any disposable event records, when Dispose is called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalteLin;
using LorsaNor;
using Utility;

// alias some namespaces so they don't conflict with each other internally
using ModuleDef = LorsaNor.ModuleDef;  

namespace ImportLib
{
    public partial class DDPImport : ImportBase , IDisposable
    {
        private enum DeviceType {DT_OMEGA, DT_4300};

        private readonly Dictionary<ENUM_DATA_TYPE, uint> dataWritten_ = new  Dictionary<ENUM_DATA_TYPE, uint>();
        private readonly DataMapping dataMapping_;
        private readonly Dictionary<ExtendedInfoID, EventRecord> _eventRecordMap = new Dictionary<ExtendedInfoID,EventRecord>();
        private readonly Set<SiteID> _siteIDSet = new Set<SiteID>();
        private readonly List<DataSample> _4300Events = new List<DataSample>();
        private FLICAPI _flicAPI;
        private readonly Dictionary<DataSetID, FLICDataSet> _flicDataSets;
        private readonly Dictionary<DataSetID, GalteLin.Quantity> _flicEvents;

        // translates data type from t4300 into DataMapping equivalent
        ENUM_DATA_TYPE ConvertDataTypeIDFromSubQual(byte id)
        {
            DataMappingDef mapping_def = new DataMappingDef();
            // The byte is cast straight to ENUM_SUB_QUAL. A sub-qualifier with no mapping row
            // gives ENUM_DATA_TYPE.LAST, so LAST means "unmapped".
            if (dataMapping_.GetDataMappingBySubQual((ENUM_SUB_QUAL)id, ref mapping_def) == true)
                return mapping_def.dataTypeID;
            return ENUM_DATA_TYPE.LAST;
        }

        /// <summary>
        /// flicAPI may be null, in which case samples are only queued and nothing goes to FLIC.
        /// dataMapping_ uses the same connection that is handed to the base importer.
        /// </summary>
        public DDPImport(FLICAPI flicAPI, IDatabaseTransaction trans, IDatabaseConnection conn, [MarshalAs(UnmanagedType.U1)] bool overwrite, [MarshalAs(UnmanagedType.U1)] bool getDataSampleID)
            : base(trans, conn, overwrite, getDataSampleID)
        {
            dataMapping_ = new DataMapping(conn);
            _flicAPI = flicAPI;
            _flicDataSets = new Dictionary<DataSetID, FLICDataSet>();
            _flicEvents = new Dictionary<DataSetID, GalteLin.Quantity>();
        }

        private void disposeFLICAPI()
        {
            // Only event records that implement IDisposable are disposed, and they go before the
            // FLICAPI.
            foreach (ExtendedInfoID key in _eventRecordMap.Keys)
            {
                if (_eventRecordMap[key] is IDisposable)
                    (_eventRecordMap[key] as IDisposable).Dispose();
            }

            FLICAPI flicAPI = _flicAPI;
            if (flicAPI != null)
            {   
                // The FLICAPI passed to the constructor is disposed here, so the caller should not
                // use it after this importer is disposed.
                flicAPI.Dispose();
            }
        }

        public void QueueSample(IDatabaseTransaction trans, ref DataSample sample, ENUM_DATA_TYPE dataTypeID)
        {
            // The sample goes by ref, so whatever raise_OnDataSampleRead and QueueDataSample leave
            // in it is what FLIC receives below.
            raise_OnDataSampleRead(trans, ref sample);
            QueueDataSample(trans, ref sample, new DelegateWriteDataSampleCallback(WriteDataSampleCallback), dataTypeID);
            FLICAPI flicAPI = _flicAPI;
            
            if (flicAPI != null)
            {
                if (sample.extendedInfoType == ExtendedDataInfoType.EVENT)
                {
                    flicAPI.createEvent(trans, sample);
                }
                else
                {
                    // The cache lookup and data set creation run once per data set ID. Later
                    // samples for that ID reuse the stored FLICDataSet.
                    if (!_flicDataSets.ContainsKey(sample.dataSetID))
                    {
                        CDataSetEx dataSetEx = conn_.Cache.GetDataSetByDataSetID(trans, sample.dataSetID);
                        _flicDataSets[sample.dataSetID] = _flicAPI.createDataSet(trans, dataSetEx);
                    }

                    _flicDataSets[sample.dataSetID].addDataSample(sample.acquisitionTime, sample.reading, sample.errorCode);
                }
            }
        }
        
        /// <summary>
        /// These getters return the internal collections themselves, not copies, so a caller's
        /// changes affect this importer.
        /// </summary>
        public List<DataSample> Get4300Events() { return _4300Events; }
        
        public Dictionary<ExtendedInfoID, EventRecord> Get4300EventRecords() { return _eventRecordMap; }
        
        public Set<SiteID> GetSiteIDs() { return _siteIDSet; }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the explicit Dispose path releases anything; Dispose(false) does nothing.
            if (disposing)
            {
                disposeFLICAPI();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
