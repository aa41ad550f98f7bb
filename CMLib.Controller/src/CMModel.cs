/*
 * Holds an in-memory copy of one site record and one device record, plus the settings used to
 * reach the device, and moves them between the database and callers. OpenSite or LoadSite fill the
 * copies from the connection's cache, the wrapper properties edit them in place, and UpdateSite or
 * Close write them back, with UpdateSite creating the site, the device and their tree nodes when
 * their IDs are still zero. The comm settings are kept apart from the device record: OpenSite
 * copies them out of it, and UpdateSite and Close copy them back in before saving. Other methods
 * build a table of rows from stored event data sets, export event contents to read-only files, and
 * import a data file either on the calling thread or on a background thread watched by a progress
 * dialog. SetConnection has to come before any method that touches the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Utility;
using LorsaNor;
using ImportLib;
using ImportUI;

namespace CMLib
{
    public class CMModel
    {
        private IDatabaseConnection _conn;

        #region api-facing data

        /// <summary>
        /// Raised by Import once a file has been handled; the arguments are a FileImportedEventArgs
        /// built from the file name, so handlers must cast the EventArgs to reach it.
        /// </summary>
        public event EventHandler FileImported;

        protected void FileWasImported(string filename)
        {
            // The null check skips raising when no handler is attached; invoking an event with no
            // subscribers would throw NullReferenceException.
            if (FileImported != null) {
                FileImported(this, new FileImportedEventArgs(filename));
            }
        }

        // expected to be set
        public IDatabaseConnection Connection
        {
            // Null until SetConnection is called, since the constructor does not set it.
            get { return _conn; }
        }

        // model configuration
        public ENUM_COMM_PORT_TYPE_EX CommPortType { get; set; }
        /// <summary>
        /// SerialPort and the settings around it are not saved as they are edited; they reach the
        /// device record only when UpdateSite or Close copies them in.
        /// </summary>
        public int SerialPort { get; set; }
        public int BaudRate { get; set; }
        public string TCPAddress { get; set; }
        public ushort TCPPort { get; set; }

        // site data
        public bool SiteLoaded
        {
            // A site ID of 0 means no site is held; UpdateSite then creates one, and Close skips
            // the site write.
            get { return _siteDef.id != new SiteID(0); }
        }
        public bool DeviceLoaded
        {
            // A device ID of 0 means no device record is held, so UpdateSite creates one and
            // SetCloneFile, GetCloneFile and Close skip their device work.
            get { return _deviceDef._id != new CMDeviceID(0); }
        }
        protected NodeID SiteNodeID { get; set; }
        protected NodeID DeviceNodeID { get; set; }

        // expected to be set before import
        public bool FirstInterrogation
        {
            // True while the last interrogation time equals the sentinel stored by the
            // constructor, OpenSite and both ConfigureQuickConnect overloads; any other stored
            // time makes it false.
            get { return _deviceDef._lastInterrogationTime == _uninitializedInterrogationTime; }
        }

        #endregion

        #region local copy of the device

        public string SiteAddress
        {
            // The Site and Device properties read and write fields of the held records directly;
            // edits stay in memory until UpdateSite or Close saves them, and OpenSite, LoadSite
            // and ConfigureQuickConnect discard them by replacing the records.
            get { return _siteDef.address; }
            set { _siteDef.address = value; }
        }
        public string SiteDescription
        {
            get { return _siteDef.description; }
            set { _siteDef.description = value; }
        }
        public double SiteAltitude
        {
            get { return _siteDef.altitude; }
            set { _siteDef.altitude = value; }
        }
        public double SiteLatitude
        {
            get { return _siteDef.latitude; }
            set { _siteDef.latitude = value; }
        }
        public double SiteLongitude
        {
            get { return _siteDef.longitude; }
            set { _siteDef.longitude = value; }
        }
        public int SiteTimeZone
        {
            get { return _siteDef.timezone; }
            set { _siteDef.timezone = value; }
        }
        public string SiteManholeNumber
        {
            get { return _siteDef.manholeNumber; }
            set { _siteDef.manholeNumber = value; }
        }
        public string SiteComments
        {
            get { return _siteDef.comments; }
            set { _siteDef.comments = value; }
        }

        public string DeviceModuleName
        {
            get { return _deviceDef._moduleName; }
            set { _deviceDef._moduleName = value;  }
        }
        public string DeviceModelNumber
        {
            get { return _deviceDef._modelNumber; }
            set { _deviceDef._modelNumber = value; }
        }
        public string DeviceModelName
        {
            get { return _deviceDef._modelName; }
            set { _deviceDef._modelName = value; }
        }
        public string DeviceSerialNumber
        {
            get { return _deviceDef._serialNumber; }
            set { _deviceDef._serialNumber = value; }
        }
        public byte DeviceMajorSoftwareRev
        {
            get { return _deviceDef._majorSoftwareRev; }
            set { _deviceDef._majorSoftwareRev = value; }
        }
        public byte DeviceMinorSoftwareRev
        {
            get { return _deviceDef._minorSoftwareRev; }
            set { _deviceDef._minorSoftwareRev = value; }
        }
        public ushort DeviceMicroSoftwareRev
        {
            get { return _deviceDef._microSoftwareRev; }
            set { _deviceDef._microSoftwareRev = value; }
        }
        public byte DeviceMajorBootCodeRev
        {
            get { return _deviceDef._majorBootCodeRev; }
            set { _deviceDef._majorBootCodeRev = value; }
        }
        public byte DeviceMinorBootCodeRev
        {
            get { return _deviceDef._minorBootCodeRev; }
            set { _deviceDef._minorBootCodeRev = value; }
        }
        public ushort DeviceMicroBootCodeRev
        {
            get { return _deviceDef._microBootCodeRev; }
            set { _deviceDef._microBootCodeRev = value; }
        }
        public string DeviceHardwareRev
        {
            get { return _deviceDef._hardwareRev; }
            set { _deviceDef._hardwareRev = value; }
        }
        public DateTime DeviceLastInterrogationTime
        {
            get { return _deviceDef._lastInterrogationTime; }
            // Storing the sentinel value here makes FirstInterrogation true again.
            set { _deviceDef._lastInterrogationTime = value; }
        }

        /// <summary>
        /// Sentinel stored as the last interrogation time of a device record that has not yet been
        /// given a real one; FirstInterrogation compares against it by value.
        /// </summary>
        private DateTime _uninitializedInterrogationTime = new DateTime(2011, 1, 1);

        private SiteDef _siteDef = new SiteDef();
        private CMDeviceDef _deviceDef = new CMDeviceDef();
        #endregion

        // stores the clone file for the loaded device
        public bool SetCloneFile(IDatabaseTransaction trans, byte[] cloneFile)
        {
            // Without a loaded device there is no ID to store under, so it returns false without
            // touching the database.
            if (!DeviceLoaded) {
                return false;
            }
            try {
                (new CMDevice(_conn)).SetCloneFile(trans, _deviceDef._id, cloneFile);
                return true;
            } catch (Exception e) {
                // Any failure in the store is logged and reported only as false; the exception
                // does not reach the caller.
                Logger.LogError(e);
                return false;
            }
        }

        // reads the clone file of the loaded device
        public bool GetCloneFile(IDatabaseTransaction trans, out byte[] cloneFile)
        {
            // Set before any early return so the out value is null whenever the method returns
            // false.
            cloneFile = null;
            if (!DeviceLoaded) {
                return false;
            }
            try {
                CMDevice device = new CMDevice(_conn);
                cloneFile = device.GetCloneFile(trans, new QueryProperties(default(QueryProperty), _deviceDef._id));
                return true;
            } catch (Exception e) {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// A fresh model reports FirstInterrogation as true; its comm settings default to a direct
        /// port with zero port, baud rate and TCP port and an empty address.
        /// </summary>
        public CMModel()
        {
            SiteNodeID = new NodeID(0);
            DeviceNodeID = new NodeID(0);
            _deviceDef._lastInterrogationTime = _uninitializedInterrogationTime;

            CommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT;
            SerialPort = 0;
            BaudRate = 0;
            TCPAddress = "";
            TCPPort = 0;
        }

        // must be called to prepare LorsaNor for use
        public void SetConnection(IDatabaseConnection conn)
        {
            // Only stores the reference; nothing is opened or checked here. Every database method
            // dereferences _conn, so calling one first throws NullReferenceException, which most
            // of them catch and log.
            _conn = conn;
        }

        /// <summary>
        /// Finds the site by its description rather than its ID and takes the first node with that
        /// name as the site node. Unlike OpenSite it does not clear the records first, so if a
        /// later step fails the earlier assignments stay; it also leaves the comm settings
        /// untouched. A KeyNotFoundException returns false without logging; other failures,
        /// including an empty node list, are logged.
        /// </summary>
        public bool LoadSite(IDatabaseTransaction trans, string siteName, string deviceName)
        {
            try {
                _siteDef = _conn.Cache.GetSiteByDescription(trans, siteName);
                SiteNodeID = _conn.Cache.GetNodesByName(trans, _siteDef.description)[0].ID;

                UnitID unitID = (new UnitOp(_conn)).GetUnitIDFromSiteAndName(trans, _siteDef.id, deviceName);
                _deviceDef = _conn.Cache.GetCMDeviceByUnitID(trans, unitID);
                // If several child nodes point to the unit the last one wins; if none does,
                // DeviceNodeID keeps its previous value.
                foreach (NodeDef def in _conn.Cache.GetNodesByParentID(trans, SiteNodeID)) {
                    if (def.Pointer.IDValue == unitID) {
                        DeviceNodeID = def.ID;
                    }
                }

                return true;
            } catch (KeyNotFoundException) {
                // ignore - expected to happen when site doesn't exist.
            } catch (Exception e) {
                Logger.LogError("CMModel.LoadSite(): " + e);
            }

            return false;
        }

        // Open a site by ID.  Finds the device with the given name (or first device, if none given).
        // Return false if there is no site or no device found.
        public bool OpenSite(IDatabaseTransaction trans, SiteID siteID, string deviceName)
        {
            // clean the slate
            _siteDef = new SiteDef();
            // Clearing first means a failure below cannot leave a device from an earlier open in
            // place.
            _deviceDef = new CMDeviceDef();
            // The fresh device record needs the sentinel again for FirstInterrogation to read
            // true.
            _deviceDef._lastInterrogationTime = _uninitializedInterrogationTime;

            try {
                _siteDef = _conn.Cache.GetSiteBySiteID(trans, siteID);
                // The site node is the first node named after the site description; an empty list
                // makes the index throw, which is caught below and returns false.
                SiteNodeID = _conn.Cache.GetNodesByName(trans, _siteDef.description)[0].ID;
            } catch (Exception e) {
                Logger.LogDebug(e);
                Logger.LogError("CMModel.OpenSite():  Cannot find site " + siteID);
                return false;
            }

            try {
                // find the device in the given site
                UnitID unitID = new UnitID(0);
                IUnitIDPointer unitPointer = null;
                // A null or empty name picks the first unit the cache lists for the site; a site
                // with no units fails the open.
                if (String.IsNullOrEmpty(deviceName)) {
                    List<UnitDef> unitDefs = _conn.Cache.GetUnitsBySiteID(trans, siteID);
                    if (unitDefs.Count == 0) {
                        Logger.LogError("CMModel.OpenSite():  No device found at site " + siteID);
                        return false;
                    }
                    unitID = unitDefs[0].id;
                    unitPointer = unitDefs[0].unitPointer;
                } else {
                    // A named device is resolved to its unit ID and then to its unit record to get
                    // the pointer.
                    unitID = (new UnitOp(_conn)).GetUnitIDFromSiteAndName(trans, siteID, deviceName);
                    unitPointer = _conn.Cache.GetUnitByUnitID(trans, unitID).unitPointer;
                }
                // The device record and its node are looked up for the unit found above, whether or
                // not a device name was given.
                if (unitPointer != null) {
                    // Only a unit whose pointer is of type CMDEVICE fills the device record; any
                    // other type keeps the cleared record with ID 0, yet its node is still looked
                    // up and the method returns true, leaving DeviceLoaded false.
                    if (unitPointer.UnitType == UNIT_TYPE.CMDEVICE) {
                        _deviceDef = _conn.Cache.GetCMDeviceByUnitID(trans, unitID);
                    }
                    // get node for device
                    foreach (NodeDef def in _conn.Cache.GetNodesByParentID(trans, SiteNodeID)) {
                        // The last matching child wins; with no match DeviceNodeID is not changed
                        // by this call.
                        if (def.Pointer.IDValue == unitID) {
                            DeviceNodeID = def.ID;
                        }
                    }
                }
            } catch (Exception e) {
                Logger.LogDebug(e);
                Logger.LogError("CMModel.OpenSite():  Cannot find device " + deviceName + " in site " + _siteDef.description);
                return false;
            }

            // init to device values
            CommPortType = _deviceDef._commPortType;
            // The comm settings are overwritten from the device record, so for a unit of another
            // type they take the values the cleared record holds.
            SerialPort = _deviceDef._commPort;
            BaudRate = _deviceDef._baudRate;
            TCPAddress = _deviceDef._tcpAddress;
            TCPPort = _deviceDef._tcpPort;

            return true;
        }

        // myConn and myCache must be up to date, e.g. with a prior call to myCache.Update()
        // returns false only if there was an exception and so the update could not be finished
        public bool UpdateSite(IDatabaseTransaction trans)
        {
            try {
                // The node helper serves both the new-site and new-device cases and the rename,
                // which runs on every call.
                COmegaNode omega = new COmegaNode(_conn); // still needed...
                Site site = new Site(_conn);


                // see if the site is currently being viewed
                if (!SiteLoaded) {
                    // A new site is created under its current description, then a node pointing at
                    // the new ID is added beneath the sites node; SiteNodeID is read back from
                    // siteNode, which AddNode receives by ref.
                    _siteDef.id = site.Create(trans, SiteDescription);
                    NodeDef siteNode = new NodeDef();
                    siteNode.Name = SiteDescription;
                    siteNode.Pointer = _siteDef.id;
                    omega.AddNode(trans, omega.GetSitesNodeID(trans), ref siteNode);
                    SiteNodeID = siteNode.ID;
                }

                // The whole record is written on every call, so edits made through the Site
                // properties reach the database here.
                site.Update(trans, _siteDef);
                // The rename passes a null transaction rather than trans and takes the description
                // by ref, so this call can write back into the held site record.
                omega.RenameNode(null, SiteNodeID, ref _siteDef.description, true, true);

                // The device is created only after the site exists, because creation needs
                // _siteDef.id; its node goes beneath the site node and is named after the module
                // name.
                if (!DeviceLoaded) {
                    (new FLDCCreate(_conn)).CreateCMDevice(trans, _siteDef.id, ref _deviceDef);
                    NodeDef deviceNode = new NodeDef();
                    deviceNode.Name = _deviceDef._moduleName;
                    deviceNode.Pointer = _deviceDef._id;
                    omega.AddNode(trans, SiteNodeID, ref deviceNode);
                    DeviceNodeID = deviceNode.ID;
                }

                // The comm settings are copied into the record just before the write, since they
                // are kept apart from it while the model is in use.
                _deviceDef._commPortType = CommPortType;
                _deviceDef._commPort = SerialPort;
                _deviceDef._baudRate = BaudRate;
                _deviceDef._tcpAddress = TCPAddress;
                _deviceDef._tcpPort = TCPPort;
                (new CMDevice(_conn)).Update(trans, _deviceDef);


                return true; // everything okay
            } catch (Exception e) {
                // A failure at any step is logged and stops the remaining steps; writes already
                // made through trans are not undone in this method.
                Logger.LogError("CMModel.UpdateSite():  Cannot update site: " + e);
            }
            return false; // everything not okay
        }

        // model will be reset
        public bool ConfigureQuickConnect(int serialPort, int baudRate)
        {
            // Replacing both records discards whatever was loaded or edited; SiteNodeID and
            // DeviceNodeID keep their old values.
            _siteDef = new SiteDef();
            _deviceDef = new CMDeviceDef();
            _deviceDef._lastInterrogationTime = _uninitializedInterrogationTime;

            // Only the serial settings are set; TCPAddress and TCPPort keep their previous values.
            CommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT;
            SerialPort = serialPort;
            BaudRate = baudRate;

            return true; // everything okay
        }

        // model will be reset
        public bool ConfigureQuickConnect(string tcpAddress, ushort port)
        {
            _siteDef = new SiteDef();
            _deviceDef = new CMDeviceDef();
            _deviceDef._lastInterrogationTime = _uninitializedInterrogationTime;

            // Only the TCP settings are set; SerialPort and BaudRate keep their previous values.
            CommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP;
            TCPAddress = tcpAddress;
            TCPPort = port;

            return true; // everything okay
        }

        // save any information that has not been committed
        public bool Close(IDatabaseTransaction trans)
        {
            try {
                // Same test as DeviceLoaded. The device is written before the site, so if the
                // device write throws, the site write is skipped and false is returned.
                if (_deviceDef._id != new CMDeviceID(0)) {
                    _deviceDef._commPortType = CommPortType;
                    _deviceDef._commPort = SerialPort;
                    _deviceDef._baudRate = BaudRate;
                    _deviceDef._tcpAddress = TCPAddress;
                    _deviceDef._tcpPort = TCPPort;

                    CMDevice device = new CMDevice(_conn);
                    device.Update(trans, _deviceDef);
                }
                if (_siteDef.id != new SiteID(0)) {
                    // update site information; fails if it doesn't exist
                    Site site = new Site(_conn);
                    site.Update(trans, _siteDef);
                }
            } catch (Exception e) {
                Logger.LogError("CMModel.Close():  Cannot update model: " + e);
                return false;
            }

            return true;
        }

        // builds a table of the events held in the given data sets
        public CMTable PopulateEventTable(string model, List<DataSetID> dataSetIDs, DateTime from, DateTime to, bool useAcquisitionTime)
        {
            // One CDataSetEx is reused for every data set; GetDataSetOnDataSetID fills it by ref
            // on each pass, and the branch below is chosen from its data type.
            CDataSetEx ds = new CDataSetEx();
            CDataSets cds = new CDataSets(_conn);
            Data data = new Data(_conn);
            CMTable rv = new CMTable();

            // extract bottle number for events in event logs
            foreach (DataSetID datasetID in dataSetIDs) {
                // A data set that cannot be read ends the whole build, returning only the rows
                // gathered from earlier data sets.
                if (!cds.GetDataSetOnDataSetID(null, datasetID, ref ds)) {
                    return rv; // bad!
                }
                List<DataSample> samples = null;
                // The flag picks which time range filters the samples and, in the real rows, which
                // time is shown.
                if (useAcquisitionTime) {
                    samples = data.GetAllDataInAcquisitionTimeRange(null, datasetID, from, to);
                } else {
                    samples = data.GetAllDataInCollectionTimeRange(null, datasetID, from, to);
                }

                foreach (DataSample sample in samples) {
                    // Each sample has its own try, so a failure adds a placeholder row and the
                    // loop goes on with the next sample; every sample handled yields exactly one
                    // row.
                    try {

                        // Event ID is expected to be found in the DataSample reading or the event information itself
                        if (ds.m_sDataTypeID == new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT)) {
                            int number = 0;
                            // When the extended-info ID equals -1 the number is the reading cast
                            // to int; otherwise the first four bytes of the event contents are
                            // joined low byte first, so bytes 0x07, 0x00, 0x00, 0x00 give 7 and
                            // the label "Bottle 7". Contents shorter than four bytes throw and
                            // fall to the catch.
                            if (sample.extendedInfoID == new ExtendedInfoID(-1)) {
                                number =  (int) sample.reading;
                            } else {
                                ExtendedEventInfo ext = _conn.Cache.GetEventInfo(null, sample.extendedInfoID);
                                // Shifting by 24 puts the fourth byte in the top bits, so a fourth
                                // byte of 0x80 or above gives a negative number.
                                number = (ext.EventContents[0])
                                                + (ext.EventContents[1] << 8)
                                                + (ext.EventContents[2] << 16)
                                                + (ext.EventContents[3] << 24);
                            }
                            // Real rows carry the sample's unit, data set, data and extended-info
                            // IDs, which Export later uses to find the event; this branch passes
                            // true for the flag the report branches fill from IsAuthenticated.
                            rv.Rows.Add(new CMTableRow(
                                useAcquisitionTime ?  sample.acquisitionTime : sample.collectionTime,
                                ds.m_sDataTypeID, 
                                sample.unitID, sample.dataSetID, sample.id, sample.extendedInfoID,
                                "Bottle " + number.ToString(), true, null));
                        } else if (ds.m_sDataTypeID == new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT)) {
                            ExtendedEventInfo ext = _conn.Cache.GetEventInfo(null, sample.extendedInfoID);
                            // The parsed sections go along as the row's last argument; the label
                            // only records whether any were found.
                            List<Diagnostic.DiagnosticSection> diags = Diagnostic.Parse(ext.EventContents);
                            
                            rv.Rows.Add(new CMTableRow(
                                useAcquisitionTime ?  sample.acquisitionTime : sample.collectionTime,
                                ds.m_sDataTypeID,
                                sample.unitID, sample.dataSetID, sample.id, sample.extendedInfoID,
                                diags.Count > 0 ? "diagnostic event" : "(no entries)", 
                                true, 
                                diags));
                        } else if (ds.m_sDataTypeID == new DataTypeID(ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT)) {

                            // A reading of -1 gives a placeholder row stamped with the current
                            // time and zero IDs; any other reading is passed to GetEntry on the
                            // summary record.
                            int sumID = (int) sample.reading;
                            if (sumID != -1)
                            {
                                SummaryRecord sum = new SummaryRecord(_conn, sample.extendedInfoID);
                                rv.Rows.Add(new CMTableRow( 
                                    useAcquisitionTime ?  sample.acquisitionTime : sample.collectionTime,
                                    ds.m_sDataTypeID,
                                    sample.unitID, sample.dataSetID, sample.id, sample.extendedInfoID,
                                    sum.GetEntry(null, sumID).ToString(), sum.IsAuthenticated(null), null));
                            } else {
                                rv.Rows.Add(new CMTableRow( System.DateTime.Now,
                                    ds.m_sDataTypeID,
                                    new UnitID(0), new DataSetID(0), new DataID(0), new ExtendedInfoID(0),
                                    "(no entries)", false, null));
                            }
                        } else if (ds.m_sDataTypeID == new DataTypeID(ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT)) {

                            // Program reports take nothing from the reading; the record supplies
                            // its entry as a string.
                            ProgramRecord prg = new ProgramRecord(_conn, sample.extendedInfoID);
                            rv.Rows.Add(new CMTableRow( 
                                useAcquisitionTime ?  sample.acquisitionTime : sample.collectionTime,
                                ds.m_sDataTypeID,
                                sample.unitID, sample.dataSetID, sample.id, sample.extendedInfoID,
                                prg.GetEntry(null), prg.IsAuthenticated(null), null));
                        } else if (ds.m_sDataTypeID == new DataTypeID(ENUM_DATA_TYPE.HISTORY_EVENT)) {
                            // As with summaries, a reading of -1 gives an "(no entries)" row;
                            // other values go to GetEntryByOffset together with the model string.
                            int logID = (int) sample.reading;
                            if (logID != -1) {
                                HistoryRecord his = new HistoryRecord(_conn, sample.extendedInfoID);
                                Console.WriteLine();
                                // eventType and eventID are passed by ref so that, when no entry
                                // comes back, the error row can show what the record reported.
                                HistoryRecord.EventType eventType = default(HistoryRecord.EventType);
                                int eventID = 0;
                                string detail;
                                HistoryEntryBase entry = his.GetEntryByOffset(null, logID, ref eventType, ref eventID, model, out detail);
                                if(entry != null) {
                                    // Here the acquisition-time choice shows the entry's own
                                    // timestamp rather than the sample's acquisition time.
                                    rv.Rows.Add(new CMTableRow( 
                                        useAcquisitionTime ?  entry.TimeStamp : sample.collectionTime,
                                        ds.m_sDataTypeID,
                                        sample.unitID, sample.dataSetID, sample.id, sample.extendedInfoID,
                                        entry.ToString(), his.IsAuthenticated(null), null));
                                } else {
                                    rv.Rows.Add(new CMTableRow( System.DateTime.Now,
                                        ds.m_sDataTypeID,
                                        new UnitID(0), new DataSetID(0), new DataID(0), new ExtendedInfoID(0),
                                        "(error or type not supported: " + eventType.ToString() + " " + eventID.ToString() + ")", false, null));
                                }
                            } else {
                                rv.Rows.Add(new CMTableRow( System.DateTime.Now,
                                    ds.m_sDataTypeID,
                                    new UnitID(0), new DataSetID(0), new DataID(0), new ExtendedInfoID(0),
                                    "(no entries)", false, null));
                            }
                        } else {
                            // Data types outside the handled kinds still get a row per sample,
                            // marked with the false flag and zero IDs.
                            rv.Rows.Add(new CMTableRow( System.DateTime.Now, 
                                ds.m_sDataTypeID,
                                new UnitID(0), new DataSetID(0), new DataID(0), new ExtendedInfoID(0),
                                "(not a 4300 event data type)", false, null));
                        }
                    } catch (Exception ex) {
                        // Errors are logged and shown as "(no entries)", the same text the empty
                        // cases use, with the current time and zero IDs.
                        Logger.LogError(ex);
                        rv.Rows.Add(new CMTableRow( System.DateTime.Now, 
                            ds.m_sDataTypeID,
                            new UnitID(0), new DataSetID(0), new DataID(0), new ExtendedInfoID(0),
                            "(no entries)", false, null));
                    }
                } // samples loop
            } // data sets loop
            return rv;

        } // end PopulateEventTable

        // imports file into system
        public void Import(string ddpFile, ImportProgressDlg ipd, out DateTime mostRecentData)
        {
            // With a dialog the import runs on a background thread; without one it runs here on
            // the caller's thread, and its exceptions propagate and skip the FileImported event.
            if (ipd != null) {
                ipd.TotalFileCount = 1;
                ipd.Show();
                ipd.BringToFront();

                ModelImportProcess process = new ModelImportProcess(_conn, ipd, ddpFile);
                // IsBackground lets the process exit without waiting for this thread.
                Thread thread = new Thread(process.Task);
                thread.IsBackground = true;
                thread.Start();
                // Application.DoEvents pumps window messages so the progress dialog keeps
                // repainting and can deliver a cancel while the worker runs.
                while (thread.IsAlive) {
                    Application.DoEvents();
                }
                // The thread has already ended when the loop exits, so Join returns at once;
                // MostRecentData is read only after that point.
                thread.Join();
                mostRecentData = process.MostRecentData;
            } else {
                // Built with the same arguments Task uses, so both paths import alike apart from
                // progress reporting and cancel.
                DDPImport import = new DDPImport(null, null, _conn, true, false);
                import.Import(ddpFile);
                mostRecentData = import.MostRecentData;
            }
            // Raised on the threaded path even when the import failed, because Task catches its
            // own exceptions.
            FileWasImported(ddpFile);
        }

        // get the event 
        public ExtendedEventInfo GetEvent(IDatabaseTransaction trans, ExtendedInfoID id)
        {
            // Reads through the connection's cache, so the result is whatever the cache holds for
            // that ID.
            return _conn.Cache.GetEventInfo(trans, id);
        }

        // key in the CM3 registry is off of the _exportBase location
        public const string _exportBase = "CMExportBase";
        /// <summary>
        /// The setting is read again on each access, with the Personal folder path as the second
        /// argument; Export does not use this property and writes under the pathPrefix it is given.
        /// </summary>
        public string ExportPath
        {
            get { return Registry.GetSettingsString(_exportBase, Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
        }
        public void Export(IDatabaseTransaction trans, HashSet<CMExport> ids, string pathPrefix)
        {
            // sanity check
            if (ids.Count == 0) {
                return;
            }

            // go through ids
            foreach (CMExport id in ids) {
                // Unlike the name lookups below, a failure here is not caught and ends the export,
                // leaving files from earlier IDs in place.
                ExtendedEventInfo info = GetEvent(trans, id.InfoID);

                // The site and data type names fall back to fixed placeholders when their lookup
                // fails, so a file is still written under a generic name.
                string siteName = "SiteNameUnknown"; 
                try {
                    // get unit row from cmd and submodule
                    UnitDef unitDef = _conn.Cache.GetUnitByUnitID(trans, id.UnitID);
                    // primary key to site table
                    SiteDef siteDef = _conn.Cache.GetSiteBySiteID(trans, unitDef.siteID);

                    siteName = siteDef.description;
                } catch (Exception ex) {
                    Logger.LogError("CMModel.Export(): Cannot determine site name: " + ex);
                }

                string dataTypeName = "DataTypeUnknown";
                try {
                    // DataSet Table - dataset_name
                    CDataSetEx ds = _conn.Cache.GetDataSetByDataSetID(trans, id.DataSetID);

                    dataTypeName = ds.m_strDataSetName;
                } catch (Exception ex) {
                    Logger.LogError("CMModel.Export(): Cannot determine data type name: " + ex);
                }

                // assemble the file name
                string acquisitionTime = info.EventFileTime.ToString("yyyyMMddHHmm");
                // Joins site description, data set name and the event time as twelve digits of
                // year, month, day, hour and minute; two events with the same site, data type and
                // minute map to the same file name.
                string filename = siteName + "_" + dataTypeName + "_" + acquisitionTime;

                try {
                    // Each file is marked read-only after writing; writing over an existing
                    // read-only file makes File.WriteAllBytes throw UnauthorizedAccessException,
                    // so a repeat export of the same name stops with an ExportException.
                    File.WriteAllBytes(Path.Combine(pathPrefix, filename + ".txt"), info.EventContents);
                    File.SetAttributes(Path.Combine(pathPrefix, filename + ".txt"), FileAttributes.ReadOnly);
                    // The .ath file is written only when digest contents exist.
                    if (info.DigestContents != null) {
                        File.WriteAllBytes(Path.Combine(pathPrefix, filename + ".ath"), info.DigestContents);
                        File.SetAttributes(Path.Combine(pathPrefix, filename + ".ath"), FileAttributes.ReadOnly);
                    }
                } catch (UnauthorizedAccessException ex) {
                    // Only access errors are wrapped, naming the path without its extension; other
                    // IO errors, such as a missing directory, leave the method unchanged.
                    Logger.LogError(ex);
                    // some problem writing out the file
                    throw new ExportException(Path.Combine(pathPrefix, filename), ex);
                }
            } // id

        } // end Export


        public SiteDef GetSiteDefFromUnitID(IDatabaseTransaction trans, UnitID unitID)
        {
            // get model site from unit ID
            CModules modules = new CModules(_conn);
            // The site ID comes through CModules rather than the cache; only the site record
            // itself is read from the cache.
            SiteID siteID = modules.GetSiteIDFromUnitID(trans, unitID);

            // from the site, we have its ID
            return _conn.Cache.GetSiteBySiteID(trans, siteID);
        }


        #region Import Thread

        /// <summary>
        /// Carries inputs and the result across the thread boundary: the constructor runs on the
        /// caller's thread, Task on the worker, and Import reads MostRecentData only once the
        /// worker has ended.
        /// </summary>
        public class ModelImportProcess
        {
            public ModelImportProcess(IDatabaseConnection conn, ImportProgressDlg ipd, string ddpFile)
            {
                _conn = conn;
                _ipd = ipd;
                _ddpFile = ddpFile;

                // Fixed early default kept only when the import object could not be created.
                MostRecentData = new DateTime(1970, 1, 1);
            }

            public DateTime MostRecentData { get; private set; }

            // called from thread functionality
            public void Task()
            {
                // Declared outside the try so its result can still be read after a failure,
                // provided construction succeeded.
                DDPImport import = null;

                try {
                    import = new DDPImport(null, null, _conn, true, false);
                    import.Attach(_ipd);
                    // Wiring the dialog's Cancel_ event to import.Cancel lets the user stop the
                    // import; Ready is signalled only after that wiring is in place.
                    _ipd.Cancel_ += import.Cancel;
                    _ipd.Ready();

                    import.Import(_ddpFile);

                    // Flush and the unsubscribe run only on success; after an exception the cancel
                    // handler stays attached.
                    _ipd.Flush();
                    _ipd.Cancel_ -= import.Cancel;
                } catch (Exception e) {
                    // The error is logged and shown in the dialog instead of being rethrown, so
                    // Import never sees it.
                    Logger.LogError(e);
                    _ipd.ShowError(e.Message);
                }

                // Finish runs after both success and failure, once any error has been shown.
                _ipd.Finish();

                if (import != null) {
                    MostRecentData = import.MostRecentData;
                }
            }

            /// <summary>
            /// Set once in the constructor and only read afterwards.
            /// </summary>
            IDatabaseConnection _conn;
            ImportProgressDlg _ipd;
            string _ddpFile;
        }

        #endregion
    }
}
