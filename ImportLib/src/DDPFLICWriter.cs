/*
 * Pushes a list of parsed DDP devices into the FLIC API in three passes: one site per distinct
 * site name, then one module per device, then each device's data sets. Model 4300 devices are
 * registered through createSignature with a filled device definition, and every other model
 * through createModule. Each data set goes either to per-point events, when its type is one of the
 * event-like types or it carries events, or to a sample data set that is committed after its
 * samples are added. A failed call clears the success flag but never stops the remaining writes,
 * so the return value only says whether everything succeeded.
 */
using System;
using System.Collections.Generic;
using LorsaNor;
using Utility;

namespace ImportLib
{
    public class DDPFLICWriter : DDPWriter
    {
        public DDPFLICWriter(FLICAPI flicAPI)
        {
            _flicAPI = flicAPI;
        }

        /// <summary>
        /// Returns false at once when no API was given; otherwise returns true only if every site,
        /// module, event and sample call reported success.
        /// </summary>
        public override bool write(List<DDPDevice> devices)
        {
            if (_flicAPI == null)
                return false;

            bool success = true;

            // create sites
            Set<string> sites = new Set<string>();
            // The set drops duplicate site names, so each site is created once even when several
            // devices share it, and all sites exist before any module refers to them.
            foreach (DDPDevice device in devices)
                sites.Add(device.SiteName);

            foreach (string site in sites)
                if (!_flicAPI.createSite(site))
                    success = false;

            // create modules
            foreach (DDPDevice device in devices)
            {
                if (device.ModelNumber == "4300")
                {
                    // special-case 4300 (use createSignature)
                    CMDeviceDef cmDeviceDef = default(CMDeviceDef);
                    // Both ids are left at zero; only the descriptive fields below come from the
                    // device.
                    cmDeviceDef._id = new CMDeviceID(0L);
                    cmDeviceDef._unitID = new UnitID(0L);
                    cmDeviceDef._moduleName = device.ModuleName;
                    cmDeviceDef._modelNumber = device.ModelNumber;
                    cmDeviceDef._modelName = device.ModelName;
                    cmDeviceDef._serialNumber = device.SerialNumber;
                    // These casts keep only the low bits, so a firmware major of 260 becomes 4 in
                    // the byte field, and the micro values wrap at 65536.
                    cmDeviceDef._majorSoftwareRev = (byte) device.FirmwareMajor;
                    cmDeviceDef._minorSoftwareRev = (byte) device.FirmwareMinor;
                    cmDeviceDef._microSoftwareRev = (ushort) device.FirmwareMicro;
                    cmDeviceDef._majorBootCodeRev = (byte) device.BootcodeMajor;
                    cmDeviceDef._minorBootCodeRev = (byte) device.BootcodeMinor;
                    cmDeviceDef._microBootCodeRev = (ushort) device.BootcodeMicro;
                    cmDeviceDef._hardwareRev = device.HardwareRev;
                    cmDeviceDef._lastInterrogationTime = DateTime.MinValue;

                    // The signature is created with a null first argument under the device's site,
                    // which the site pass has already created.
                    if (!_flicAPI.createSignature(null, device.SiteName, cmDeviceDef))
                        success = false;
                }
                else
                {
                    if (!_flicAPI.createModule(device.SiteName, device.ModuleName, device.ModelName, device.ModelNumber, null))
                        success = false;
                }

                // Each tuple holds the type info, the samples keyed by time and the event list;
                // the branch below chooses events or samples for each data set.
                foreach (Tuple<DataTypeInfo2, Dictionary<DateTime, DDPDataSample>, List<DDPEvent>> dataSetInfo in device.DataSets.Values)
                {
                    // special-case events
                    if (dataSetInfo.Item1.DataType == ENUM_DATA_TYPE.eBENCH_EVENT ||
                        dataSetInfo.Item1.DataType == ENUM_DATA_TYPE.eDATA_SET_ATTENUATION ||
                        dataSetInfo.Item1.DataType == ENUM_DATA_TYPE.eDATA_SET_AWR_SENSOR_SETTINGS ||
                        dataSetInfo.Item1.DataType == ENUM_DATA_TYPE.eDATA_SET_BIN_SENSOR_SETTINGS ||
                        dataSetInfo.Item1.DataType == ENUM_DATA_TYPE.eDATA_SET_AWR_CRC16_STATUS ||
                        dataSetInfo.Item1.DataType == ENUM_DATA_TYPE.eDATA_SET_CONFIG_CRC16_STATUS ||
                        (dataSetInfo.Item3 != null && dataSetInfo.Item3.Count > 0))
                    {
                        // The listed types take this branch even when they have no events; an
                        // empty event list writes nothing.
                        foreach (DDPEvent ddpEvent in dataSetInfo.Item3)
                        {            
                            EventRecordDataV2 evt;

                            if (ddpEvent.HaveDigest)
                            {
                                evt = new EventRecordDataV2((byte)ddpEvent.FirmwareMajor, (byte)ddpEvent.FirmwareMinor, (ushort)ddpEvent.FirmwareMicro, dataSetInfo.Item1.DataType, ddpEvent.FileTime,
                                        ddpEvent.FileName, ddpEvent.Contents, ddpEvent.DigestFileTime, ddpEvent.DigestFileName, ddpEvent.DigestContents);
                            }
                            else
                            {
                                evt = new EventRecordDataV2((byte)ddpEvent.FirmwareMajor, (byte)ddpEvent.FirmwareMinor, (ushort)ddpEvent.FirmwareMicro, dataSetInfo.Item1.DataType, ddpEvent.FileTime,
                                        ddpEvent.FileName, ddpEvent.Contents);
                            }
              
                            Byte[] extraData = null;
                            // Extended info is formatted once per event, and the same bytes are
                            // passed with every data point parsed from that event.
                            Data.FormatExtendedInfo(evt, out extraData);

                            // Each tuple gives a time and a reading; its third item is not used
                            // here.
                            foreach (Tuple<DateTime, int, int> dataPoint in ddpEvent.parseEvent())
                            {
                                DataSample dataSample = default(DataSample);
                                dataSample.acquisitionTime = dataPoint.Item1;
                                dataSample.reading = dataPoint.Item2;
                                // Every point takes the data set's own type, so all points of one
                                // event share it.
                                dataSample.dataType = new DataTypeID(dataSetInfo.Item1.DataType);

                                if (!_flicAPI.createEvent(device.SiteName, device.ModuleName, device.ModelNumber, dataSample, extraData))
                                    success = false;
                            }
                        }
                    }
                    else
                    {
                        // add or update data set
                        CDataSetEx dataSet = default(CDataSetEx);
                        dataSet.m_strSiteName = device.SiteName;
                        dataSet.m_strModuleName = device.ModuleName;
                        dataSet.m_strDataSetName = dataSetInfo.Item1.DataSetName;
                        dataSet.m_sDataTypeID = new DataTypeID(dataSetInfo.Item1.DataType);
                        // As with createSignature, the first argument is null; the returned handle
                        // collects samples until commit.
                        FLICDataSet dataSetHandle = _flicAPI.createDataSet(null, dataSet);

                        foreach (DDPDataSample sample in dataSetInfo.Item2.Values)
                        {
                            // A rejected sample marks failure, but the remaining samples are still
                            // added.
                            if (!dataSetHandle.addDataSample(sample.Time, sample.Reading, sample.Status))
                                success = false;
                        }

                        // Commit is called with false after the loop, whether or not some samples
                        // were rejected.
                        dataSetHandle.commit(false);
                    }
                }
            }

            return success;
        }

        private FLICAPI _flicAPI;
    }

    /// <summary>
    /// Holds a channel number together with a data type and a data set name; all three are fixed at
    /// construction and exposed read-only.
    /// </summary>
    class DataTypeInfo 
    {
        public DataTypeInfo(int channel, LorsaNor.ENUM_DATA_TYPE dt, string dataSetName)
        {
            channel_ = channel;
            dt_ = dt;
            dataSetName_ = dataSetName;
        }

        public int Channel { get { return channel_; } }
        public LorsaNor.ENUM_DATA_TYPE DataType { get { return dt_; } }
        public string DataSetName { get { return dataSetName_; } }

        private int channel_;
        private LorsaNor.ENUM_DATA_TYPE dt_;
        private string dataSetName_;
    }
}
