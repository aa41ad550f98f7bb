/*
 * Exposes one MGD unit from the LorsaNor database as an IDevice. Its properties read and write
 * fields of a cached MGDDeviceDef, and its actions drive a NORVIVOCommunications link. The
 * internal constructor registers an object state for the unit and builds an MGDConfiguration from
 * the first device definition found for the unit's site. Every stored-property accessor first
 * calls CheckUpdateStatus, which reloads the definition inside m_transaction when the shared state
 * is flagged NeedsUpdate, rebuilds the configuration and clears the flag. Connect creates the link
 * from that configuration on first use, Disconnect disposes it, and Interrogate needs a link, so
 * it works only between Connect and Disconnect.
 */
using System;

using LorsaNor;

namespace TelnovexAPI
{
    public partial class MGDDevice : IDevice
    {
        /// <summary>
        /// Cached device definition that every stored property reads or writes. CheckUpdateStatus
        /// swaps in a fresh copy from the database whenever m_state reports NeedsUpdate, and values
        /// set on the previous copy are then discarded.
        /// </summary>
        MGDDeviceDef m_mgdDevice;
        Database m_database;
        /// <summary>
        /// Gates writes and reloads. Every setter throws ReadOnlyException while this is null, and
        /// so does any getter that finds a reload pending. Its DatabaseTransaction is the
        /// transaction GetDeviceDefFromDatabase reads through.
        /// </summary>
        Transaction m_transaction;
        /// <summary>
        /// Change-tracking state created by the internal constructor. Its NeedsUpdate flag decides
        /// whether CheckUpdateStatus reloads, and its Metadata supplies the database connection for
        /// that reload. It stays null after the parameterless constructor, and then no reload ever
        /// happens.
        /// </summary>
        IObjectState m_state;
        /// <summary>
        /// Its siteID selects which device definitions GetDeviceDefFromDatabase loads on each
        /// reload.
        /// </summary>
        UnitDef m_unitDef;

        /// <summary>
        /// Configuration handed to NORVIVOCommunications when Connect first creates the link. It is
        /// built in the constructor and rebuilt on every reload; setters change only m_mgdDevice
        /// and leave this object as it was.
        /// </summary>
        Telnovex.MGDIntegration.MGDConfiguration m_mgdConfiguration;
        /// <summary>
        /// Live communications link. It is null until Connect and again after Disconnect.
        /// Interrogate dereferences it through RetrieveDataFromDevice, so that call throws
        /// NullReferenceException outside this window.
        /// </summary>
        Telnovex.NORVIVOIntegration.NORVIVOCommunications m_mgdCommunications;

        #region Construction
        /// <summary>
        /// Binds the instance to the unit in unitDef. The object state is keyed by the unit pointer
        /// cast to MGDDeviceID, and the configuration comes from the site's first device
        /// definition. m_mgdDevice is not assigned here; accessors see a loaded definition once
        /// CheckUpdateStatus has reloaded it.
        /// </summary>
        internal MGDDevice(IObjectMetadata initData, UnitDef unitDef)
        {
            // GetNewObjectState ties this instance to the unit's ID. The NeedsUpdate flag on the
            // returned state is what later triggers reloads in CheckUpdateStatus.
            m_state = initData.GetNewObjectState(typeof(MGDDevice),
                (MGDDeviceID)unitDef.unitPointer);


            // Loads every MGD device definition for the unit's site through the caller's
            // transaction. The query filters by site, not by unit, so a site with several devices
            // yields several entries.
            var deviceDefs = new LorsaNor.MGDDevice(initData.Connection).GetAllMGDDevices(initData.Transaction, unitDef.siteID);
            // Only the first entry is kept, so with several definitions the order returned by
            // GetAllMGDDevices decides which one wins. An empty result makes this indexing throw
            // and the constructor fails.
            var retrievedDeviceDef = deviceDefs[0];

            // Converts that definition into the configuration that Connect later passes to
            // NORVIVOCommunications.
            m_mgdConfiguration = MGDUtilLib.FLConversions.ToMGDConfiguration(retrievedDeviceDef);
        }

        /// <summary>
        /// Leaves every field at its default. With m_state null, CheckUpdateStatus skips its reload
        /// branch. With m_transaction null, every setter throws ReadOnlyException.
        /// </summary>
        public MGDDevice()
        {
        }

        #endregion
        #region Device Properties
        /// <summary>
        /// Sets the pattern for every stored property below. The getter calls
        /// CheckUpdateStatus(false) so a stale definition is reloaded before the read. The setter
        /// calls CheckUpdateStatus(true) so the write is refused before the field is touched when
        /// no transaction is open.
        /// </summary>
        public virtual MGDDeviceID ID
        {
            get
            {
                // Passing false means a plain read needs no transaction unless a reload is due.
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nID;
            }
            set
            {
                // Passing true rejects the write with ReadOnlyException while m_transaction is
                // null. The check also runs any pending reload first, so the assignment lands on
                // the fresh copy instead of being overwritten by that reload afterwards.
                CheckUpdateStatus(true);
                m_mgdDevice.m_nID = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the unit ID stored inside the loaded definition. This is a separate value from
        /// the MGDDeviceID used to key m_state in the constructor.
        /// </summary>
        public virtual UnitID UnitID
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_UnitID;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_UnitID = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The string is passed through exactly as stored, with no trimming, length check or
        /// validation in either direction.
        /// </summary>
        public virtual string FirmwareRevision
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_szFirmwareRevision;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_szFirmwareRevision = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reads and writes the cached definition's serial number string. Like every getter here,
        /// it can throw ReadOnlyException when a reload is pending and no transaction is open.
        /// </summary>
        public virtual string SerialNumber
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_szSerialNumber;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_szSerialNumber = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Stored as a byte, so callers holding a wider value must narrow it first. An unchecked
        /// cast of 300 wraps to 44 (300 - 256) before it ever reaches this setter.
        /// </summary>
        public virtual byte MeterType
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nMeterType;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nMeterType = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the site ID held in the definition. Reloads query by m_unitDef.siteID instead,
        /// so this property does not decide which definition later reloads fetch.
        /// </summary>
        public virtual string SiteID
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_szSiteID;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_szSiteID = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A byte like MeterType, limited to 0 to 255, and read straight from the cached definition
        /// after the usual staleness check.
        /// </summary>
        public virtual byte ConnectType
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nConnectType;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nConnectType = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Plain int read from the definition. Nothing here checks that the port exists or is free,
        /// and the communications link takes its settings from m_mgdConfiguration rather than from
        /// this getter.
        /// </summary>
        public virtual int SerialPort
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nSerialPort;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nSerialPort = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The setter stores the value in m_mgdDevice only. It neither reconfigures nor reopens an
        /// existing communications link, which was built from m_mgdConfiguration when Connect
        /// created it.
        /// </summary>
        public virtual int SerialBaud
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nSerialBaud;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nSerialBaud = value;
            }
        }

        /// <summary>
        /// Same write path as SerialBaud. The new port lands in the cached definition, and a link
        /// already created by Connect keeps the settings it was built with.
        /// </summary>
        public virtual int ModemPort
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nModemPort;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nModemPort = value;
            }
        }

        /// <summary>
        /// Int baud value stored without range checking, so zero or negative values are accepted as
        /// they are.
        /// </summary>
        public virtual int ModemBaud
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nModemBaud;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nModemBaud = value;
            }

        }

        /// <summary>
        /// Byte field. A getter call may first replace the whole cached definition, so two reads in
        /// a row can differ if another party flagged the state for update in between.
        /// </summary>
        public virtual byte ExternalDevice
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nExternalDevice;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nExternalDevice = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The setter stores whatever string is supplied, including null or empty, in the cached
        /// definition.
        /// </summary>
        public virtual string ExternalAddress
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_szExternalAddress;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_szExternalAddress = value;
            }
        }

        /// <summary>
        /// Bool flag read from and written to the cached definition with the standard transaction
        /// check on writes.
        /// </summary>
        public virtual bool FixedBaud
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bFixedBaud;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bFixedBaud = value;
            }
        }

        /// <summary>
        /// Bool flag using the same accessor pattern. The setter changes only the in-memory
        /// definition.
        /// </summary>
        public virtual bool SoftBreak
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bSoftBreak;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bSoftBreak = value;
            }
        }

        /// <summary>
        /// No unit conversion happens here. Changing a unit ID leaves numeric values such as
        /// ForcedDepth or BedLevel exactly as they were.
        /// </summary>
        public virtual DataUnitID FlowRateUnits
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nFlowRateUnits;

            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nFlowRateUnits = value;
            }
        }

        /// <summary>
        /// Returns the DataUnitID stored for velocity. It is independent of FlowRateUnits and the
        /// other unit properties, and nothing keeps them consistent with each other.
        /// </summary>
        public virtual DataUnitID VelocityUnits
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nVelocityUnits;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nVelocityUnits = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Unit identifier read from the cached definition. Any reload triggered by the getter
        /// returns the value as stored in the database.
        /// </summary>
        public virtual DataUnitID LevelUnits
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nLevelUnits;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nLevelUnits = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// DataUnitID passed through unchanged. The getter does not interpret or validate it.
        /// </summary>
        public virtual DataUnitID TemperatureUnits
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nTemperatureUnits;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nTemperatureUnits = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Same unit-ID pass-through as the other unit properties, reading the volume entry of the
        /// definition.
        /// </summary>
        public virtual DataUnitID VolumeUnits
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nVolumeUnits;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nVolumeUnits = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte format code. No set of allowed codes is checked here, so any 0 to 255 value is
        /// returned as stored.
        /// </summary>
        public virtual byte DataFormat
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nDataFormat;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nDataFormat = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Each Data* flag is its own bool field in the definition, so setting one does not clear
        /// or imply another.
        /// </summary>
        public virtual bool DataQVD
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bDataQVD;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bDataQVD = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Independent bool flag following the reload-before-read pattern.
        /// </summary>
        public virtual bool DataVelocity
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bDataVelocity;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bDataVelocity = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The setter writes the flag into the cached definition after the transaction check.
        /// </summary>
        public virtual bool DataCorrelation
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bDataCorrelation;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bDataCorrelation = value;
            }
        }

        /// <summary>
        /// Another independent Data* flag, stored as a plain bool.
        /// </summary>
        public virtual bool DataAmplitude
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bDataAmplitude;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bDataAmplitude = value;
            }
        }

        /// <summary>
        /// Bool stored separately from the other Data* flags. The setter changes only m_mgdDevice.
        /// </summary>
        public virtual bool DataPercentGood
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bDataPercentGood;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bDataPercentGood = value;
            }
        }

        /// <summary>
        /// Independent bool flag, read after any pending reload.
        /// </summary>
        public virtual bool DataHRW
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bDataHRW;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bDataHRW = value;
            }
        }

        /// <summary>
        /// Bool flag. Like the other Data* flags, its value is overwritten by the next reload if it
        /// was changed without being saved.
        /// </summary>
        public virtual bool DataShape
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bDataShape;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bDataShape = value;
            }
        }

        /// <summary>
        /// Bool flag stored in the definition and passed through unchanged.
        /// </summary>
        public virtual bool RecordInternal
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bRecordInternal;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bRecordInternal = value;
            }
        }

        /// <summary>
        /// Bool flag stored separately from RecordInternal; nothing here requires either one to be
        /// set.
        /// </summary>
        public virtual bool OutputSerial
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bOutputSerial;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bOutputSerial = value;
            }
        }

        /// <summary>
        /// Byte interval, so 0 to 255. It is not related to SampleInterval by any check here.
        /// </summary>
        public virtual byte ReducedInterval
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nReducedInterval;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nReducedInterval = value;
            }
        }

        /// <summary>
        /// Short field, limited to -32768 to 32767. A value such as 40000 needs explicit narrowing
        /// first, which in an unchecked context gives -25536 (40000 - 65536).
        /// </summary>
        public virtual short SampleInterval
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nSampleInterval;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nSampleInterval = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Bool flag read from the cached definition after the staleness check.
        /// </summary>
        public virtual bool Mode12
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bMode12;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bMode12 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte value read and written directly. Nothing here updates it automatically when
        /// Interrogate downloads a deployment.
        /// </summary>
        public virtual byte LastDownload
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nLastDownload;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nLastDownload = value;
            }
        }

        /// <summary>
        /// A double despite the field's prefix, passed through with no rounding or unit conversion.
        /// </summary>
        public virtual double ForcedDepth
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nForcedDepth;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nForcedDepth = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Short count field, range -32768 to 32767. Negative values are not rejected here.
        /// </summary>
        public virtual short Pings
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nPings;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nPings = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double read from the definition. No check orders it against ForcedDepth or any other
        /// depth value.
        /// </summary>
        public virtual double MinDepth
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nMinDepth;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nMinDepth = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double passed through unchanged. Zero and negative values are returned as stored.
        /// </summary>
        public virtual double MaxVelocity
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nMaxVelocity;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nMaxVelocity = value;
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Byte code read from the definition with no validation of allowed values.
        /// </summary>
        public virtual byte BatteryType
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBatteryType;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBatteryType = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte code. It is stored separately from SecSpan and SecOffset, which are doubles.
        /// </summary>
        public virtual byte SecSensor
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nSecSensor;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nSecSensor = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// SecSpan and SecOffset are independent doubles, and nothing here combines them into a
        /// derived value.
        /// </summary>
        public virtual double SecSpan
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nSecSpan;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nSecSpan = value;
                throw new NotImplementedException();
            }
        }

        public virtual double SecOffset
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nSecOffset;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nSecOffset = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Bool flag read directly from the cached definition.
        /// </summary>
        public virtual bool ModeShallow
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bModeShallow;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bModeShallow = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Bool flag following the same reload-then-read pattern.
        /// </summary>
        public virtual bool ReverseInstall
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bReverseInstall;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bReverseInstall = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Bool flag. It is stored separately from FishMaxAmp and FishMinAmp, and nothing here
        /// disables those values when it is false.
        /// </summary>
        public virtual bool FishScreen
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bFishScreen;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bFishScreen = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// No check keeps FishMinAmp at or below FishMaxAmp. Both are independent bytes in the
        /// range 0 to 255.
        /// </summary>
        public virtual byte FishMaxAmp
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nFishMaxAmp;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nFishMaxAmp = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte read from the definition. See FishMaxAmp: the pair is never compared here.
        /// </summary>
        public virtual byte FishMinAmp
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nFishMinAmp;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nFishMinAmp = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Int value passed through. It is not tied to BurstSampleAvg or any other averaging field.
        /// </summary>
        public virtual int QSampleAvg
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nQSampleAvg;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nQSampleAvg = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Bool flag stored separately from QDataConfig.
        /// </summary>
        public virtual bool QDataGrid
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bQDataGrid;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bQDataGrid = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Independent bool flag, read after any pending reload.
        /// </summary>
        public virtual bool QDataConfig
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bQDataConfig;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bQDataConfig = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double kept at full precision, with no unit conversion applied.
        /// </summary>
        public virtual double QFCPThickness
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nQFCPThickness;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nQFCPThickness = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte mode code with no validation of allowed values here.
        /// </summary>
        public virtual byte QRecordMode
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nQRecordMode;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nQRecordMode = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Each HADFM property maps to its own field in the definition, and nothing here keeps them
        /// consistent with each other.
        /// </summary>
        public virtual byte HADFMInstallation
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nHADFMInstallation;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nHADFMInstallation = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte code read directly from the cached definition.
        /// </summary>
        public virtual byte HADFMFrequency
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nHADFMFrequency;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nHADFMFrequency = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double offset passed through unchanged. Negative values are allowed.
        /// </summary>
        public virtual double HADFMXOffset
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nHADFMXOffset;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nHADFMXOffset = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte code using the same accessor pattern.
        /// </summary>
        public virtual byte HADFMProfiling
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nHADFMProfiling;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nHADFMProfiling = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Start and stop are separate bytes. Nothing here ensures that start does not exceed stop.
        /// </summary>
        public virtual byte VelocityRangeStart
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nVelocityRangeStart;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nVelocityRangeStart = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte read from the definition. It pairs with VelocityRangeStart, but the two are never
        /// compared here.
        /// </summary>
        public virtual byte VelocityRangeStop
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nVelocityRangeStop;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nVelocityRangeStop = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// VelocityModelA, B and C are three independent doubles. No code here evaluates them
        /// together.
        /// </summary>
        public virtual double VelocityModelA
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nVelocityModelA;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nVelocityModelA = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double read after the standard staleness check.
        /// </summary>
        public virtual double VelocityModelB
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nVelocityModelB;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nVelocityModelB = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double stored and returned exactly as held in the definition.
        /// </summary>
        public virtual double VelocityModelC
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nVelocityModelC;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nVelocityModelC = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Bool flag. Its value does not gate the other Burst* properties here; each remains
        /// readable and writable on its own.
        /// </summary>
        public virtual bool BurstEnable
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_bBurstEnable;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_bBurstEnable = value;
            }
        }

        /// <summary>
        /// Short value, range -32768 to 32767, read from the definition.
        /// </summary>
        public virtual short BurstSampleAvg
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBurstSampleAvg;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBurstSampleAvg = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Short interval field. It is independent of SampleInterval.
        /// </summary>
        public virtual short BurstSampleInterval
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBurstSampleInterval;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBurstSampleInterval = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Enter and exit thresholds are separate doubles. Nothing here orders the enter value
        /// relative to the exit value.
        /// </summary>
        public virtual double BurstFlowEnter
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBurstFlowEnter;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBurstFlowEnter = value;
            }
        }

        /// <summary>
        /// Double threshold. The setter writes only the cached definition after the transaction
        /// check.
        /// </summary>
        public virtual double BurstFlowExit
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBurstFlowExit;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBurstFlowExit = value;
            }
        }

        /// <summary>
        /// Double threshold stored independently of BurstDepthExit.
        /// </summary>
        public virtual double BurstDepthEnter
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBurstDepthEnter;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBurstDepthEnter = value;
            }
        }

        /// <summary>
        /// Double read from the definition. It pairs with BurstDepthEnter, but the two are never
        /// compared here.
        /// </summary>
        public virtual double BurstDepthExit
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBurstDepthExit;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBurstDepthExit = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double threshold passed through unchanged.
        /// </summary>
        public virtual double BurstVelocityEnter
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBurstVelocityEnter;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBurstVelocityEnter = value;
            }
        }

        /// <summary>
        /// Double read after the staleness check.
        /// </summary>
        public virtual double BurstVelocityExit
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBurstVelocityExit;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBurstVelocityExit = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Byte code. Nothing here selects which of the Circ, Rect, Trap or Ellipse dimensions
        /// apply; all of them stay readable whatever this value is.
        /// </summary>
        public virtual byte ChannelType
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nChannelType;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nChannelType = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double passed through without unit conversion.
        /// </summary>
        public virtual double BedLevel
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nBedLevel;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nBedLevel = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double offset. Zero and negative values are returned as stored.
        /// </summary>
        public virtual double ZeroOffset
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nZeroOffset;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nZeroOffset = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double dimension, stored and returned exactly as given.
        /// </summary>
        public virtual double CircDiameter
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nCircDiameter;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nCircDiameter = value;
            }
        }

        /// <summary>
        /// Double width. Its write path changes only the cached definition.
        /// </summary>
        public virtual double RectWidth
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nRectWidth;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nRectWidth = value;
            }
        }

        /// <summary>
        /// Double stored independently of RectWidth. No aspect or positivity check is made.
        /// </summary>
        public virtual double RectHeight
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nRectHeight;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nRectHeight = value;
            }
        }

        /// <summary>
        /// The Trap values are independent doubles, and nothing here checks that they describe a
        /// consistent shape.
        /// </summary>
        public virtual double TrapW1
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nTrapW1;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nTrapW1 = value;
            }
        }

        /// <summary>
        /// Double read from and written to the definition with no validation.
        /// </summary>
        public virtual double TrapW2
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nTrapW2;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nTrapW2 = value;
            }
        }

        /// <summary>
        /// Double dimension passed through unchanged.
        /// </summary>
        public virtual double TrapH2
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nTrapH2;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nTrapH2 = value;
            }
        }

        /// <summary>
        /// Double stored as given by the setter.
        /// </summary>
        public virtual double TrapW3
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nTrapW3;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nTrapW3 = value;
            }
        }

        /// <summary>
        /// Double read after any pending reload.
        /// </summary>
        public virtual double TrapH3
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nTrapH3;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nTrapH3 = value;
            }
        }

        /// <summary>
        /// Each Ellipse R and E value is its own double, stored separately with no cross-checks.
        /// </summary>
        public virtual double EllipseR1
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nEllipseR1;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nEllipseR1 = value;
            }
        }

        /// <summary>
        /// Double stored as given.
        /// </summary>
        public virtual double EllipseE1
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nEllipseE1;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nEllipseE1 = value;
            }
        }

        /// <summary>
        /// Double read from the cached definition.
        /// </summary>
        public virtual double EllipseR2
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nEllipseR2;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nEllipseR2 = value;
            }
        }

        /// <summary>
        /// Double passed through unchanged.
        /// </summary>
        public virtual double EllipseE2
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nEllipseE2;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nEllipseE2 = value;
            }
        }

        /// <summary>
        /// Double read after the standard staleness check.
        /// </summary>
        public virtual double EllipseR3
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nEllipseR3;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nEllipseR3 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double read from the definition.
        /// </summary>
        public virtual double EllipseE3
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nEllipseE3;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nEllipseE3 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Each numbered X and Y property maps to its own m_p field. Nothing here ties the two
        /// halves of a pair together or links them to Multipoints.
        /// </summary>
        public virtual double X1
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX1;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX1 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y1
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY1;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY1 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double read from m_pX2 after the staleness check.
        /// </summary>
        public virtual double X2
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX2;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX2 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y2
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY2;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY2 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X3
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX3;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX3 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y3
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY3;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY3 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X4
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX4;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX4 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y4
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY4;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY4 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X5
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX5;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX5 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y5
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY5;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY5 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double written straight into m_pX6 once the transaction check passes.
        /// </summary>
        public virtual double X6
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX6;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX6 = value;
            }
        }

        public virtual double Y6
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY6;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY6 = value;
            }
        }

        /// <summary>
        /// Double read from and written to m_pX7.
        /// </summary>
        public virtual double X7
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX7;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX7 = value;
            }
        }

        public virtual double Y7
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY7;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY7 = value;
            }
        }

        public virtual double X8
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX8;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX8 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y8
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY8;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY8 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double stored in m_pX9 with no validation.
        /// </summary>
        public virtual double X9
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX9;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX9 = value;
            }
        }

        public virtual double Y9
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY9;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY9 = value;
            }
        }

        public virtual double X10
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX10;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX10 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y10
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY10;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY10 = value;
            }
        }

        /// <summary>
        /// Double read from and written to m_pX11.
        /// </summary>
        public virtual double X11
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX11;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX11 = value;
            }
        }

        public virtual double Y11
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY11;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY11 = value;
            }
        }

        public virtual double X12
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX12;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX12 = value;
            }
        }

        public virtual double Y12
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY12;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY12 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X13
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX13;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX13 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y13
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY13;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY13 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double read from and written to m_pX14.
        /// </summary>
        public virtual double X14
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX14;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX14 = value;
            }
        }

        public virtual double Y14
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY14;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY14 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X15
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX15;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX15 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y15
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY15;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY15 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X16
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX16;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX16 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y16
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY16;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY16 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X17
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX17;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX17 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y17
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY17;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY17 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X18
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX18;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX18 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y18
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY18;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY18 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double X19
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX19;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX19 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y19
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY19;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY19 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Double read from m_pX20, the highest-numbered X property.
        /// </summary>
        public virtual double X20
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pX20;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pX20 = value;
                throw new NotImplementedException();
            }
        }

        public virtual double Y20
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_pY20;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_pY20 = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Int stored on its own. No check here relates it to the X1–X20 and Y1–Y20 properties or
        /// limits it by their number.
        /// </summary>
        public virtual int Multipoints
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_nMultipoints;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_nMultipoints = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// String stored and returned as held in the definition. It is not parsed or checked here.
        /// </summary>
        public virtual string AdvancedCommands
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_AdvancedCommands;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_AdvancedCommands = value;
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns a constant without calling CheckUpdateStatus, so it works even on an instance
        /// built by the parameterless constructor.
        /// </summary>
        public virtual DeviceType Type
        {
            get { return DeviceType.MGD; }
        }

        public virtual bool IsConnected
        {
            get { throw new NotImplementedException(); }
        }

        public virtual ENUM_COMM_PORT_TYPE_EX CommPortType
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual int CommPort
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual int BaudRate
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual string ModemName
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Reads and writes m_szPhoneNumber through the same CheckUpdateStatus pattern. Like the
        /// other setters, it does not update m_mgdConfiguration or an existing link.
        /// </summary>
        public virtual string PhoneNumber
        {
            get
            {
                CheckUpdateStatus(false);
                return m_mgdDevice.m_szPhoneNumber;
            }
            set
            {
                CheckUpdateStatus(true);
                m_mgdDevice.m_szPhoneNumber = value;
            }
        }

        #endregion
        #region Device Actions
        /// <summary>
        /// actionParameters is not read. The communications object is created once and then reused,
        /// so calls after the first only repeat Connect(false) on the same instance.
        /// </summary>
        public virtual void Connect(string actionParameters)
        {
            // Creating and subscribing only while the field is null keeps exactly one
            // MessageReceived handler attached. Subscribing on every call would log each message
            // once per Connect.
            if (m_mgdCommunications == null)
            {
                // The configuration is captured when the link is created. A later reload reaches
                // the link only after Disconnect clears the field and Connect builds a new one.
                m_mgdCommunications = new Telnovex.NORVIVOIntegration.NORVIVOCommunications(m_mgdConfiguration);
                m_mgdCommunications.MessageReceived += OnCommunicationsMessage;
            }
            
            // Runs on every call, including repeats on an existing object. The meaning of the
            // false argument is decided inside NORVIVOCommunications.
            m_mgdCommunications.Connect(false);
        }

        /// <summary>
        /// Does nothing when no link exists, so calling it before Connect or twice in a row has no
        /// effect.
        /// </summary>
        public virtual void Disconnect(string actionParameters)
        {
            if (m_mgdCommunications != null)
            {
                m_mgdCommunications.Disconnect();
                // Disposal follows Disconnect. Clearing the field afterwards means no later call
                // reaches the disposed object and the next Connect creates a new one.
                m_mgdCommunications.Dispose();
                m_mgdCommunications = null;
            }
        }

        /// <summary>
        /// actionParameters is not read. A link must already exist from Connect.
        /// </summary>
        public virtual void Interrogate(string actionParameters)
        {
            // Both arguments are passed as -1. What the retrieval does with them is decided inside
            // RetrieveDataFromDevice.
            RetrieveDataFromDevice(-1, -1);
        }
        #endregion
        #region Private Functions
        /// <summary>
        /// Attached to MessageReceived by Connect. It writes each message to the debug log and
        /// changes no state on the device.
        /// </summary>
        private void OnCommunicationsMessage(object sender, Telnovex.MGDIntegration.MGDCommunicationsEventArgs e)
        {
            // The concatenation calls e.ToString(), so the logged text depends on
            // MGDCommunicationsEventArgs. A null e would log just the prefix.
            Utility.Logger.LogDebug("MGDDevice: communications message " + e);
        }

        /// <summary>
        /// Downloads the given deployment (-1: the current one) from the connected instrument.
        /// </summary>
        private void RetrieveDataFromDevice(int deployment, int ensemble)
        {
            // Dereferences the link without a null check, so this throws NullReferenceException
            // unless Connect ran and Disconnect has not.
            m_mgdCommunications.DownloadDeployment(deployment);
        }

        /// <summary>
        /// Guard that every stored-property accessor calls first. With true it refuses work outside
        /// a transaction. In either mode it refreshes m_mgdDevice and m_mgdConfiguration when
        /// m_state reports NeedsUpdate.
        /// </summary>
        private void CheckUpdateStatus(bool throwIfNotInTransaction)
        {
            // The write check comes first, so a setter without a transaction fails before any
            // reload is attempted.
            if (throwIfNotInTransaction && m_transaction == null)
                throw new System.Data.ReadOnlyException();

            // The null test on m_state lets instances from the parameterless constructor skip
            // reloading entirely.
            if (m_state != null && m_state.NeedsUpdate)
            {
                // A reload reads through m_transaction, so this check turns a
                // stale read outside a transaction into ReadOnlyException instead of a null
                // dereference further down. A getter can therefore throw even though getters never
                // ask for a transaction themselves.
                if (m_transaction == null)
                    throw new System.Data.ReadOnlyException();
                // Replaces the whole cached definition, so values set on the previous copy and not
                // yet stored in the database are lost.
                m_mgdDevice = GetDeviceDefFromDatabase();
                // Rebuilt from the fresh definition so that the next link created by Connect
                // matches it. A link that already exists keeps its old configuration.
                m_mgdConfiguration = MGDUtilLib.FLConversions.ToMGDConfiguration(m_mgdDevice);

                // Cleared only after both assignments succeed. If the load or the conversion
                // throws, the flag stays set and the next accessor retries the reload.
                m_state.ClearNeedsUpdate();
            }
        }

        /// <summary>
        /// Reloads through the connection in m_state's metadata and the current transaction,
        /// filters by m_unitDef's site and keeps the first definition. This is the same selection
        /// rule the constructor uses.
        /// </summary>
        private MGDDeviceDef GetDeviceDefFromDatabase()
        {
            // Needs m_state, m_transaction and m_unitDef to be non-null. CheckUpdateStatus has
            // already checked the first two before calling.
            var deviceDefs = new LorsaNor.MGDDevice(m_state.Metadata.FLDCDatabase.Connection).GetAllMGDDevices(m_transaction.DatabaseTransaction,m_unitDef.siteID);
            // An empty result throws here, and the exception leaves CheckUpdateStatus before
            // NeedsUpdate is cleared.
            return deviceDefs[0];
        }

        #endregion
    }
}
