/*
 * Imports one DDP file. DDPImport2 parses the file, and then, in one transaction, each device gets
 * its site and a found or created unit. Each channel gets a data set: its readings are queued
 * through QueueSample, and its event files are written as EventRecords. WriteDataSampleCallback
 * takes a data type as its state. It tallies per-type counts in dataWritten_ and keeps event
 * samples in _4300Events. The FLIC data sets gathered in _flicDataSets are committed only after
 * the transaction is made valid, and are then cleared.
 */
using System;
using System.Collections.Generic;
using LorsaNor;

namespace ImportLib
{
    public partial class DDPImport
    {
        /// <summary>
        /// Counts what was written per data type and keeps the written event samples.
        /// </summary>
        private void WriteDataSampleCallback(IDatabaseTransaction trans, ref DataSample sample, object state)
        {
            // The state must be a boxed ENUM_DATA_TYPE, or this cast throws.
            ENUM_DATA_TYPE dataType = (ENUM_DATA_TYPE)state;
            uint written;
            // When the type has no entry yet, TryGetValue leaves written at 0, so the first sample
            // of a type stores 1.
            dataWritten_.TryGetValue(dataType, out written);
            dataWritten_[dataType] = written + 1;
            // Only samples whose extended info is EVENT are kept.
            if (sample.extendedInfoType == ExtendedDataInfoType.EVENT)
                _4300Events.Add(sample);
        }

        /// <summary>
        /// Imports one DDP file (read by DDPImport2) in one transaction: the device's site, its
        /// module (a CM device for a model 4300), one data set per channel with its readings, and
        /// each event file with its digest as event samples.
        /// </summary>
        public void Import(string fileName)
        {
            raise_OnCurrentFile(trans_, fileName);
            DDPImport2 reader = new DDPImport2();
            // The file is parsed before any transaction opens, so a parse failure leaves the
            // database untouched.
            reader.Read(fileName);
            // One collection time is shared by every sample and event record from this file.
            DateTime importTime = DateTime.Now;

            using (TransGuard guard = new TransGuard(conn_, trans_))
            {
                IDatabaseTransaction trans = guard.Trans;
                foreach (DDPDevice device in reader.Devices)
                {
                    // The total is readings plus event files over the device's data sets. For
                    // example, sets with 10 readings and 2 events, and with 5 readings, give 17.
                    // Position restarts at 0 for each device.
                    int size = 0;
                    foreach (var dataSet in device.DataSets.Values)
                        size += dataSet.Item2.Count + dataSet.Item3.Count;
                    raise_OnTotalSize(trans, size);

                    NodeID siteNodeID;
                    SiteID siteID = FindSite(trans, device.SiteName, out siteNodeID);
                    _siteIDSet.Add(siteID);
                    UnitID unitID = FindOrCreateUnit(trans, device, siteID, siteNodeID);
                    raise_OnDevice(trans, device.ModuleName);

                    int position = 0;
                    foreach (var entry in device.DataSets)
                    {
                        DataTypeInfo2 info = entry.Value.Item1;
                        DataTypeID dataTypeID = FindDataTypeID(trans, info.DataType);
                        DataSetID dataSetID = new DataSetID(0);
                        // Every DDP data set is made with a fixed resolution of 0.001 and 3
                        // significant digits.
                        if (!new CModules(conn_).MakeDataSetOnUnitID(trans, siteID, info.DataSetName, dataTypeID, unitID, 0.001, 3, ref dataSetID, false))
                            throw new ImportException(ImportError.IE_CANNOT_CREATE_DATA_SET, new object[] { info.DataSetName });
                        raise_OnDataSet(trans, info.DataSetName, entry.Value.Item2.Count + entry.Value.Item3.Count);

                        foreach (DDPDataSample reading in entry.Value.Item2.Values)
                        {
                            DataSample sample = new DataSample();
                            sample.acquisitionTime = reading.Time;
                            sample.collectionTime = importTime;
                            sample.reading = reading.Reading;
                            // The device's status for the reading is stored as the sample's error
                            // code.
                            sample.errorCode = reading.Status;
                            sample.dataType = dataTypeID;
                            sample.parentID = new DataID(-1);
                            sample.unitID = unitID;
                            sample.dataSetID = dataSetID;
                            sample.extendedInfoID = new ExtendedInfoID(-1);
                            sample.source = DataSourceType.ORIGINAL;
                            QueueSample(trans, ref sample, info.DataType);
                            raise_OnCurrentPosition(trans, ++position);
                        }

                        // The set of times is new for each data set and is shared by all of that
                        // data set's event records through Write.
                        HashSet<DateTime> times = new HashSet<DateTime>();
                        foreach (DDPEvent ev in entry.Value.Item3)
                        {
                            // Firmware parts are narrowed by cast to byte and ushort. In an
                            // unchecked context, values above those ranges wrap.
                            EventRecord record = new EventRecord(_flicAPI, (byte)ev.FirmwareMajor, (byte)ev.FirmwareMinor, (ushort)ev.FirmwareMicro,
                                ev.DataType, unitID, new Dictionary<int, DataSetID> { { entry.Key, dataSetID } }, importTime,
                                ev.FileTime, ev.FileName, ev.Contents, _importLogEnabled);
                            if (ev.HaveDigest)
                                record.AddDigest(ev.DigestFileTime, ev.DigestFileName, ev.DigestContents);
                            record.Write(this, dataPtr_, trans, ev.parseEvent(), times);
                            // The map is keyed by event ID, so a later record with the same ID
                            // replaces the earlier one.
                            _eventRecordMap[record.GetEventID()] = record;
                            raise_OnCurrentPosition(trans, ++position);
                        }
                    }
                }
                WriteQueuedDataSamples();
                if (cancelled_)
                    return;
                guard.makeValid();
            }
            // The FLIC commits run after the transaction block and are skipped on cancel because
            // of the earlier return.
            foreach (FLICDataSet flicDataSet in _flicDataSets.Values)
                flicDataSet.commit(false);
            _flicDataSets.Clear();
            raise_OnCurrentFileComplete(trans_, fileName);
        }

        private UnitID FindOrCreateUnit(IDatabaseTransaction trans, DDPDevice device, SiteID siteID, NodeID siteNodeID)
        {
            UnitOp unitOp = new UnitOp(conn_);
            NodeDef node = new NodeDef();
            node.Name = device.ModuleName;
            try
            {
                // Model "4300" is looked up as a CM device and any other model as a module. The
                // same test later picks which kind to create.
                return device.ModelNumber == "4300"
                    ? unitOp.GetCMDeviceUnitIDFromSiteAndName(trans, siteID, device.ModuleName)
                    : unitOp.GetModuleUnitIDFromSiteAndName(trans, siteID, device.ModuleName);
            }
            catch (ArgumentException)
            {
            }
            // Only an ArgumentException from the lookup reaches creation; any other exception
            // propagates.
            UnitID unitID;
            if (device.ModelNumber == "4300")
            {
                CMDeviceDef def = new CMDeviceDef();
                def._moduleName = device.ModuleName;
                new FLDCCreate(conn_).CreateCMDevice(trans, siteID, device.ModelNumber, device.ModelName, device.SerialNumber,
                    (byte)device.FirmwareMajor, (byte)device.FirmwareMinor, (ushort)device.FirmwareMicro, device.HardwareRev,
                    (byte)device.BootcodeMajor, (byte)device.BootcodeMinor, (ushort)device.BootcodeMicro, ref def);
                // The new node points at the created device's or module's ID.
                node.Pointer = def._id;
                unitID = def._unitID;
            }
            else
            {
                ModuleDef def = new ModuleDef();
                def.m_strModuleName = device.ModuleName;
                new FLDCCreate(conn_).CreateModule(trans, siteID, ref def);
                node.Pointer = def.m_nModuleID;
                unitID = def.m_UnitID;
            }
            // A node is added under the site's node only for a newly created unit. A unit that was
            // found keeps its existing place.
            new COmegaNode(conn_).AddNode(trans, siteNodeID, ref node);
            return unitID;
        }
    }
}
