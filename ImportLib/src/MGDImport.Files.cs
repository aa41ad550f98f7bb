using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LorsaNor;

namespace ImportLib
{
    /// <summary>
    /// Pulsed-Doppler files. The station file (.stn) is an MFC archive: version (int32), a data
    /// version (int32) when the version is above 0x10, then CStrings: site name, meter name and the
    /// data folder ID. A data file (.nnn) is a run of blocks opened by a two-byte marker and a
    /// little-endian 16-bit length (as Utility.MGD scans them):
    ///   7F 7F: a reading, len + 2 bytes from the marker; after the length: time (uint32 seconds
    ///          since 1970), then flow rate, level, velocity, temperature and input voltage (float32);
    ///   8F 8F: a heartbeat, len bytes from the marker; after the length: bottle number (uint16).
    /// A bottle number below every earlier one starts a deployment: a session whose levels carry a
    /// PD14 bottle and get the PD14 offset.
    /// </summary>
    public partial class MGDImport
    {
        private static string ReadMFCString(BinaryReader br)
        {
            bool unicode = false;
            uint length = br.ReadByte();
            if (length == 0xFF)
            {
                length = br.ReadUInt16();
                if (length == 0xFFFE)
                {
                    unicode = true;
                    length = br.ReadByte();
                    if (length == 0xFF)
                        length = br.ReadUInt16();
                }
                if (length == 0xFFFF)
                    length = br.ReadUInt32();
            }
            byte[] bytes = br.ReadBytes((int)(unicode ? length * 2 : length));
            return unicode ? Encoding.Unicode.GetString(bytes) : Encoding.Default.GetString(bytes);
        }

        /// <summary>
        /// Finds or creates the station's site, meter and data sets; returns the meter's unit.
        /// </summary>
        public UnitID ImportStationFile(string fileName)
        {
            raise_OnCurrentFile(trans_, fileName);
            string siteName, deviceName;
            try
            {
                using (BinaryReader br = new BinaryReader(File.OpenRead(fileName)))
                {
                    if (br.ReadInt32() > 0x10)
                        br.ReadInt32();
                    siteName = ReadMFCString(br);
                    deviceName = ReadMFCString(br);
                    ReadMFCString(br);
                }
            }
            catch (IOException)
            {
                throw new ImportException(ImportError.IE_MGD_CANNOT_LOAD_STATION_FILE, new object[] { fileName });
            }

            UnitID unitID;
            using (TransGuard guard = new TransGuard(conn_, trans_))
            {
                IDatabaseTransaction trans = guard.Trans;
                NodeID siteNodeID;
                SiteID siteID = FindSite(trans, siteName, out siteNodeID);
                try
                {
                    unitID = FindDevice(trans, siteName, deviceName);
                }
                catch (ArgumentException)
                {
                    unitID = new UnitID(-1);
                }
                NodeID deviceNodeID = new NodeID(0);
                if (unitID == new UnitID(-1))
                {
                    MGDDeviceDef def = new MGDDeviceDef();
                    def.m_szSiteID = deviceName;
                    def.m_szFirmwareRevision = def.m_szSerialNumber = def.m_szPhoneNumber = def.m_szExternalAddress = def.m_AdvancedCommands = "";
                    new FLDCCreate(conn_).CreateMGDDevice(trans, siteID, ref def);
                    NodeDef node = new NodeDef();
                    node.Name = deviceName;
                    node.Pointer = def.m_nID;
                    new COmegaNode(conn_).AddNode(trans, siteNodeID, ref node);
                    unitID = def.m_UnitID;
                    deviceNodeID = node.ID;
                }
                raise_OnDevice(trans, deviceName);
                CreateDataSets(trans, siteID, unitID, deviceNodeID);
                guard.makeValid();
            }
            raise_OnCurrentFileComplete(trans_, fileName);
            return unitID;
        }

        /// <summary>
        /// Finds or creates the meter's five data sets.
        /// </summary>
        public void CreateDataSets(IDatabaseTransaction trans, SiteID siteID, UnitID unitID, NodeID deviceNodeID)
        {
            flowRateDataSetID_ = MakeDataSet(trans, siteID, unitID, "Flow Rate", ENUM_DATA_TYPE.FLOW_RATE);
            levelDataSetID_ = MakeDataSet(trans, siteID, unitID, "Level", ENUM_DATA_TYPE.LEVEL);
            velocityDataSetID_ = MakeDataSet(trans, siteID, unitID, "Velocity", ENUM_DATA_TYPE.VELOCITY);
            temperatureDataSetID_ = MakeDataSet(trans, siteID, unitID, "Temperature", ENUM_DATA_TYPE.TEMPERATURE);
            inputVoltageDataSetID_ = MakeDataSet(trans, siteID, unitID, "Input Voltage", ENUM_DATA_TYPE.INPUT_VOLTAGE);
        }

        private DataSetID MakeDataSet(IDatabaseTransaction trans, SiteID siteID, UnitID unitID, string name, ENUM_DATA_TYPE dataType)
        {
            DataSetID dataSetID = new DataSetID(0);
            if (!new CModules(conn_).MakeDataSetOnUnitID(trans, siteID, name, FindDataTypeID(trans, dataType), unitID, 0.001, 3, ref dataSetID, false))
                throw new ImportException(ImportError.IE_CANNOT_CREATE_DATA_SET, new object[] { name });
            raise_OnDataSet(trans, name, 0);
            return dataSetID;
        }

        /// <summary>
        /// Imports the readings of one data file into the data sets of the last station imported
        /// (or of CreateDataSets); with lastSessionOnly, only those of the last deployment.
        /// </summary>
        public void ImportDataFile(string fileName, UnitID unitID, bool lastSessionOnly)
        {
            raise_OnCurrentFile(trans_, fileName);
            byte[] file;
            try
            {
                file = File.ReadAllBytes(fileName);
            }
            catch (IOException)
            {
                throw new ImportException(ImportError.IE_MGD_CANNOT_LOAD_DATA_FILE, new object[] { fileName });
            }

            // Readings as (time, values, in a deployment), and where the last deployment starts.
            var readings = new List<Tuple<DateTime, float[], bool>>();
            int lastSession = 0;
            int minBottle = int.MaxValue;
            bool inDeployment = false;
            DateTime epoch = new DateTime(1970, 1, 1);
            for (int pos = 0; pos + 4 <= file.Length; )
            {
                byte marker = file[pos];
                if ((marker != 0x7f && marker != 0x8f) || file[pos + 1] != marker)
                {
                    ++pos;
                    continue;
                }
                int len = file[pos + 2] | (file[pos + 3] << 8);
                if (marker == 0x7f && pos + 28 <= file.Length)
                {
                    float[] values = new float[5];
                    for (int i = 0; i < 5; ++i)
                        values[i] = BitConverter.ToSingle(file, pos + 8 + 4 * i);
                    readings.Add(Tuple.Create(epoch.AddSeconds(BitConverter.ToUInt32(file, pos + 4)), values, inDeployment));
                }
                else if (marker == 0x8f && pos + 6 <= file.Length)
                {
                    int bottle = file[pos + 4] | (file[pos + 5] << 8);
                    if (bottle < minBottle)
                    {
                        minBottle = bottle;
                        inDeployment = true;
                        lastSession = readings.Count;
                    }
                }
                int next = pos + (marker == 0x7f ? len + 2 : len);
                pos = next > pos ? next : pos + 1;
            }

            using (TransGuard guard = new TransGuard(conn_, trans_))
            {
                IDatabaseTransaction trans = guard.Trans;
                DateTime importTime = DateTime.Now;
                int first = lastSessionOnly ? lastSession : 0;
                raise_OnTotalSize(trans, readings.Count - first);
                DataSetID[] dataSets = { flowRateDataSetID_, levelDataSetID_, velocityDataSetID_, temperatureDataSetID_, inputVoltageDataSetID_ };
                ENUM_DATA_TYPE[] types = { ENUM_DATA_TYPE.FLOW_RATE, ENUM_DATA_TYPE.LEVEL, ENUM_DATA_TYPE.VELOCITY, ENUM_DATA_TYPE.TEMPERATURE, ENUM_DATA_TYPE.INPUT_VOLTAGE };
                for (int r = first; r < readings.Count && !cancelled_; ++r)
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        DataSample sample = new DataSample();
                        sample.acquisitionTime = readings[r].Item1;
                        sample.collectionTime = importTime;
                        sample.reading = readings[r].Item2[i] + (i == 1 && readings[r].Item3 ? PD14Offset_ : 0.0);
                        sample.dataType = FindDataTypeID(trans, types[i]);
                        sample.parentID = new DataID(-1);
                        sample.unitID = unitID;
                        sample.dataSetID = dataSets[i];
                        sample.extendedInfoID = new ExtendedInfoID(-1);
                        sample.source = DataSourceType.ORIGINAL;
                        raise_OnDataSampleRead(trans, ref sample);
                        QueueDataSample(trans, ref sample, delegate { }, null);
                    }
                    flowRateCount_++; levelCount_++; velocityCount_++; temperatureCount_++; inputVoltageCount_++;
                    raise_OnCurrentPosition(trans, r - first + 1);
                }
                WriteQueuedDataSamples();
                if (cancelled_)
                    return;
                guard.makeValid();
            }
            raise_OnCurrentFileComplete(trans_, fileName);
        }
    }
}
