/*
 * Holds the SQL Server DDL for the whole database as two fixed string arrays. One creates 28
 * tables and then 5 indexes on them. The other drops those 5 indexes and then the same 28 tables.
 * Nothing here runs SQL; callers get the arrays through the CreateSchema and DropSchema
 * properties. Order inside each array matters because each index statement names a table that must
 * exist when it runs, so the statements work when executed one at a time from first to last.
 */
using System;

namespace DatabaseSchema
{
    /// <summary>
    /// The two arrays mirror each other name for name: each index and table created in createSchema
    /// has a matching DROP statement in dropSchema. Adding, renaming or removing a table or index
    /// means changing both lists. Otherwise a drop either leaves the object behind or fails on a
    /// name the database does not have. Both arrays are built once by the static initializers
    /// before the class is first used, and the strings are never changed by code in this class.
    /// </summary>
    public static class Schema8_SQLServerSchema
    {
        /// <summary>
        /// Table statements come first and the five CREATE INDEX statements last, so each index
        /// finds its table. Most tables declare ID INT IDENTITY (1,1) with a NONCLUSTERED primary
        /// key, so the server numbers rows 1, 2, 3 and inserts leave ID out. DataTypes.ID has no
        /// IDENTITY, so its inserts must supply the value. tblAlarmNotification and
        /// NotificationGroup have no key at all and accept duplicate rows. With no clustered index
        /// declared, SQL Server stores these tables as heaps. Columns with a DEFAULT get 0 or an
        /// empty string when an insert omits them.
        /// </summary>
        private static readonly String[] createSchema = new String[] { 
          @"CREATE TABLE Data (ID INT  IDENTITY (1,1)  NOT NULL , AcquisitionTime DATETIME  NOT NULL , CollectionTime DATETIME  NOT NULL , Reading REAL  NOT NULL , DataType SMALLINT  NOT NULL , UnitID INT  NOT NULL , DataSetID INT  NOT NULL , ExtendedInfoType INT  NULL , ExtendedInfoID INT  NULL , ErrorCode INT  NULL  DEFAULT (0) , Source INT  NULL  DEFAULT (0) , EditedAcquisitionTime DATETIME  NULL , EditedAcquisitionTimeCTime DATETIME  NULL , EditedReading REAL  NULL , EditedReadingCTime DATETIME  NULL CONSTRAINT [Data_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE DataTypes (ID INT  NOT NULL , ElnonoQuantityID INT  NOT NULL  DEFAULT (0) , DataLabel NVARCHAR(255)  NULL  DEFAULT ('') , UnitsLabel NVARCHAR(255)  NULL  DEFAULT ('') , Type SMALLINT  NULL  DEFAULT (0) , IsPermanent BIT  NOT NULL  DEFAULT (0) CONSTRAINT [DataTypes_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE Sites (ID INT  IDENTITY (1,1)  NOT NULL , Description NVARCHAR(255)  NULL  DEFAULT ('') , Address NVARCHAR(255)  NULL  DEFAULT ('') , Latitude REAL  NULL  DEFAULT (0) , Longitude REAL  NULL  DEFAULT (0) , Altitude REAL  NULL  DEFAULT (0) , Timezone SMALLINT  NULL  DEFAULT (0) , ManholeNumber NVARCHAR(255)  NULL  DEFAULT ('') , Comments NVARCHAR(4000)  NULL  DEFAULT ('') CONSTRAINT [Sites_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE ExtendedDataInfoMGD (ID INT  IDENTITY (1,1)  NOT NULL , ExtendedInfo IMAGE  NULL , ReferenceCount INT  NOT NULL CONSTRAINT [ExtendedDataInfoMGD_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE ExtendedEventInfo (ID INT  IDENTITY (1,1)  NOT NULL , ExtendedInfo IMAGE  NULL , ReferenceCount INT  NOT NULL CONSTRAINT [ExtendedEventInfo_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE Units (ID INT  IDENTITY (1,1)  NOT NULL , UnitPointer INT  NULL , UnitType INT  NOT NULL , SiteID INT  NULL CONSTRAINT [Units_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE MGDDevices (ID INT  IDENTITY (1,1)  NOT NULL , UnitID INT  NOT NULL , FirmwareRevision NVARCHAR(255)  NULL  DEFAULT ('') , SerialNumber NVARCHAR(255)  NULL  DEFAULT ('') , MeterType INT  NULL  DEFAULT (0) , SiteID NVARCHAR(255)  NULL  DEFAULT ('') , UserComment NVARCHAR(255)  NULL  DEFAULT ('') , ConnectType SMALLINT  NULL  DEFAULT (0) , SerialPort INT  NULL  DEFAULT (0) , SerialBaud INT  NULL  DEFAULT (0) , ModemPort INT  NULL  DEFAULT (0) , ModemBaud INT  NULL  DEFAULT (0) , PhoneNumber NVARCHAR(255)  NULL  DEFAULT ('') , ExternalDevice SMALLINT  NULL  DEFAULT (0) , ExternalAddress NVARCHAR(255)  NULL  DEFAULT ('') , FixedBaud BIT  NULL  DEFAULT (0) , SoftBreak BIT  NULL  DEFAULT (0) , AdvancedCommands NVARCHAR(4000)  NULL  DEFAULT ('') , FlowRateUnits INT  NULL  DEFAULT (0) , VelocityUnits INT  NULL  DEFAULT (0) , LevelUnits INT  NULL  DEFAULT (0) , TemperatureUnits INT  NULL  DEFAULT (0) , VolumeUnits INT  NULL  DEFAULT (0) , DataFormat SMALLINT  NULL  DEFAULT (0) , DataQVD BIT  NULL  DEFAULT (0) , DataVelocity BIT  NULL  DEFAULT (0) , DataCorrelation BIT  NULL  DEFAULT (0) , DataAmplitude BIT  NULL  DEFAULT (0) , DataPercentGood BIT  NULL  DEFAULT (0) , DataHRW BIT  NULL  DEFAULT (0) , DataShape BIT  NULL  DEFAULT (0) , RecordInternal BIT  NULL  DEFAULT (0) , OutputSerial BIT  NULL  DEFAULT (0) , ReducedInterval SMALLINT  NULL  DEFAULT (0) , SampleInterval SMALLINT  NULL  DEFAULT (0) , LastDownload INT  NULL  DEFAULT (0) , ForcedDepth REAL  NULL  DEFAULT (0) , NPings SMALLINT  NULL  DEFAULT (0) , MinDepth REAL  NULL  DEFAULT (0) , MaxVelocity REAL  NULL  DEFAULT (0) , BatteryType SMALLINT  NULL  DEFAULT (0) , HADFMInstallation SMALLINT  NULL  DEFAULT (0) , HADFMFreq SMALLINT  NULL  DEFAULT (0) , HADFMOffset REAL  NULL  DEFAULT (0) , HADFMProfiling SMALLINT  NULL  DEFAULT (0) , VelocityRangeStart SMALLINT  NULL  DEFAULT (0) , VelocityRangeStop SMALLINT  NULL  DEFAULT (0) , VelocityModelA REAL  NULL  DEFAULT (0) , VelocityModelB REAL  NULL  DEFAULT (0) , VelocityModelC REAL  NULL  DEFAULT (0) , QSampleAvg INT  NULL  DEFAULT (0) , QDataGrid BIT  NULL  DEFAULT (0) , QDataConfig BIT  NULL  DEFAULT (0) , QFCPThickness REAL  NULL  DEFAULT (0) , QRecordMode SMALLINT  NULL  DEFAULT (0) , ModeShallow BIT  NULL  DEFAULT (0) , Mode12 BIT  NULL  DEFAULT (0) , ReverseInstall BIT  NULL  DEFAULT (0) , FishScreen BIT  NULL  DEFAULT (0) , FishMaxAmp SMALLINT  NULL  DEFAULT (0) , FishMinAmp SMALLINT  NULL  DEFAULT (0) , BurstEnable BIT  NULL  DEFAULT (0) , BurstSampleAvg SMALLINT  NULL  DEFAULT (0) , BurstSampleInterval SMALLINT  NULL  DEFAULT (0) , BurstFlowEnter REAL  NULL  DEFAULT (0) , BurstFlowExit REAL  NULL  DEFAULT (0) , BurstDepthEnter REAL  NULL  DEFAULT (0) , BurstDepthExit REAL  NULL  DEFAULT (0) , BurstVelocityEnter REAL  NULL  DEFAULT (0) , BurstVelocityExit REAL  NULL  DEFAULT (0) , SecSensor SMALLINT  NULL  DEFAULT (0) , SecSpan REAL  NULL  DEFAULT (0) , SecOffset REAL  NULL  DEFAULT (0) , ChannelType SMALLINT  NULL  DEFAULT (0) , BedLevel REAL  NULL  DEFAULT (0) , ZeroOffset REAL  NULL  DEFAULT (0) , CircDiameter REAL  NULL  DEFAULT (0) , RectWidth REAL  NULL  DEFAULT (0) , RectHeight REAL  NULL  DEFAULT (0) , TrapW1 REAL  NULL  DEFAULT (0) , TrapW2 REAL  NULL  DEFAULT (0) , TrapH2 REAL  NULL  DEFAULT (0) , TrapW3 REAL  NULL  DEFAULT (0) , TrapH3 REAL  NULL  DEFAULT (0) , EllipseR1 REAL  NULL  DEFAULT (0) , EllipseE1 REAL  NULL  DEFAULT (0) , EllipseR2 REAL  NULL  DEFAULT (0) , EllipseE2 REAL  NULL  DEFAULT (0) , EllipseR3 REAL  NULL  DEFAULT (0) , EllipseE3 REAL  NULL  DEFAULT (0) , Area1 REAL  NULL  DEFAULT (0) , Area2 REAL  NULL  DEFAULT (0) , Area3 REAL  NULL  DEFAULT (0) , MultiPointCount INT  NULL  DEFAULT (0) , X1 REAL  NULL  DEFAULT (0) , Y1 REAL  NULL  DEFAULT (0) , X2 REAL  NULL  DEFAULT (0) , Y2 REAL  NULL  DEFAULT (0) , X3 REAL  NULL  DEFAULT (0) , Y3 REAL  NULL  DEFAULT (0) , X4 REAL  NULL  DEFAULT (0) , Y4 REAL  NULL  DEFAULT (0) , X5 REAL  NULL  DEFAULT (0) , Y5 REAL  NULL  DEFAULT (0) , X6 REAL  NULL  DEFAULT (0) , Y6 REAL  NULL  DEFAULT (0) , X7 REAL  NULL  DEFAULT (0) , Y7 REAL  NULL  DEFAULT (0) , X8 REAL  NULL  DEFAULT (0) , Y8 REAL  NULL  DEFAULT (0) , X9 REAL  NULL  DEFAULT (0) , Y9 REAL  NULL  DEFAULT (0) , X10 REAL  NULL  DEFAULT (0) , Y10 REAL  NULL  DEFAULT (0) , X11 REAL  NULL  DEFAULT (0) , Y11 REAL  NULL  DEFAULT (0) , X12 REAL  NULL  DEFAULT (0) , Y12 REAL  NULL  DEFAULT (0) , X13 REAL  NULL  DEFAULT (0) , Y13 REAL  NULL  DEFAULT (0) , X14 REAL  NULL  DEFAULT (0) , Y14 REAL  NULL  DEFAULT (0) , X15 REAL  NULL  DEFAULT (0) , Y15 REAL  NULL  DEFAULT (0) , X16 REAL  NULL  DEFAULT (0) , Y16 REAL  NULL  DEFAULT (0) , X17 REAL  NULL  DEFAULT (0) , Y17 REAL  NULL  DEFAULT (0) , X18 REAL  NULL  DEFAULT (0) , Y18 REAL  NULL  DEFAULT (0) , X19 REAL  NULL  DEFAULT (0) , Y19 REAL  NULL  DEFAULT (0) , X20 REAL  NULL  DEFAULT (0) , Y20 REAL  NULL  DEFAULT (0) CONSTRAINT [MGDDevices_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE Modules (ID INT  IDENTITY (1,1)  NOT NULL , UnitID INT  NOT NULL  DEFAULT (0) , ModuleDomain SMALLINT  NOT NULL  DEFAULT (0) , Subnet SMALLINT  NOT NULL  DEFAULT (0) , Node SMALLINT  NOT NULL  DEFAULT (0) , NeuronID NVARCHAR(255)  NULL  DEFAULT ('') , ModuleName NVARCHAR(255)  NULL  DEFAULT ('') , ModelName NVARCHAR(255)  NULL  DEFAULT ('') , ModelNumber NVARCHAR(255)  NULL  DEFAULT ('') , SoftwareVersion NVARCHAR(255)  NULL  DEFAULT ('') , HardwareVersion NVARCHAR(255)  NULL  DEFAULT ('') , LIFile IMAGE  NULL , IRFile IMAGE  NULL , FWSFile IMAGE  NULL , IsPresent BIT  NOT NULL  DEFAULT (0) , PhoneNumber NVARCHAR(255)  NULL  DEFAULT ('') , CommPort INT  NOT NULL  DEFAULT (0) , CommPortType SMALLINT  NOT NULL  DEFAULT (0) , BaudRate INT  NOT NULL  DEFAULT (0) , ModemName NVARCHAR(255)  NULL  DEFAULT ('') CONSTRAINT [Modules_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE Devices (ID INT  IDENTITY (1,1)  NOT NULL , UnitID INT  NOT NULL  DEFAULT (0) , SerialNumber NVARCHAR(255)  NULL  DEFAULT ('') , ModelNumber NVARCHAR(255)  NULL  DEFAULT ('') , TotalMemory INT  NOT NULL  DEFAULT (0) , AvailableMemory INT  NOT NULL  DEFAULT (0) , MajorSoftwareRevision SMALLINT  NOT NULL  DEFAULT (0) , MinorSoftwareRevision SMALLINT  NOT NULL  DEFAULT (0) , MicroSoftwareRevision SMALLINT  NOT NULL  DEFAULT (0) , NumberOfPartitions SMALLINT  NOT NULL  DEFAULT (0) , MaxNumPartitions SMALLINT  NOT NULL  DEFAULT (0) , DeviceStatus SMALLINT  NOT NULL  DEFAULT (0) , ProbeType SMALLINT  NOT NULL  DEFAULT (0) , DevicePassword INT  NOT NULL  DEFAULT (0) , PhoneNumber NVARCHAR(255)  NULL  DEFAULT ('') , CommPort INT  NOT NULL  DEFAULT (0) , CommPortType SMALLINT  NOT NULL  DEFAULT (0) , BaudRate INT  NOT NULL  DEFAULT (0) , ModemName NVARCHAR(255)  NULL  DEFAULT ('') CONSTRAINT [Devices_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE CMDevices (ID INT  IDENTITY (1,1)  NOT NULL , UnitID INT  NOT NULL  DEFAULT (0) , ModuleName NVARCHAR(255)  NULL  DEFAULT ('') , SerialNumber NVARCHAR(255)  NULL  DEFAULT ('') , ModelNumber NVARCHAR(255)  NULL  DEFAULT ('') , ModelName NVARCHAR(255)  NULL  DEFAULT ('') , MajorSoftwareRevision SMALLINT  NOT NULL  DEFAULT (0) , MinorSoftwareRevision SMALLINT  NOT NULL  DEFAULT (0) , MicroSoftwareRevision INT  NOT NULL  DEFAULT (0) , MajorBootCodeRevision SMALLINT  NOT NULL  DEFAULT (0) , MinorBootCodeRevision SMALLINT  NOT NULL  DEFAULT (0) , MicroBootCodeRevision INT  NOT NULL  DEFAULT (0) , HardwareRev NVARCHAR(255)  NULL  DEFAULT ('') , LastInterrogationTime DATETIME  NULL , CloneFile IMAGE  NULL , PhoneNumber NVARCHAR(255)  NULL  DEFAULT ('') , CommPort INT  NOT NULL  DEFAULT (0) , CommPortType SMALLINT  NOT NULL  DEFAULT (0) , BaudRate INT  NOT NULL  DEFAULT (0) , ModemName NVARCHAR(255)  NULL  DEFAULT ('') , TCPAddress NVARCHAR(255)  NULL  DEFAULT ('') , TCPPort INT  NULL  DEFAULT (0) CONSTRAINT [CMDevices_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE Nodes (ID INT  IDENTITY (1,1)  NOT NULL , Name NVARCHAR(255)  NULL  DEFAULT ('') , Sequence SMALLINT  NOT NULL  DEFAULT (0) , NodeIsPermanent BIT  NOT NULL  DEFAULT (0) , Type INT  NOT NULL  DEFAULT (0) , Pointer INT  NOT NULL  DEFAULT (0) , ParentID INT  NOT NULL  DEFAULT (0) CONSTRAINT [Nodes_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE Graphs (ID INT  IDENTITY (1,1)  NOT NULL , Graph IMAGE  NULL , Filename NVARCHAR(255)  NULL  DEFAULT ('') , Username NVARCHAR(255)  NULL  DEFAULT ('') , IsDefault BIT  NOT NULL  DEFAULT (0) CONSTRAINT [Graphs_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE AccQComs (ID INT  IDENTITY (1,1)  NOT NULL , UnitID INT  NOT NULL CONSTRAINT [AccQComs_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE SiteInfo (ID INT  IDENTITY (1,1)  NOT NULL , SiteID INT  NOT NULL  DEFAULT (0) , Filename NVARCHAR(255)  NULL  DEFAULT ('') , Data IMAGE  NULL CONSTRAINT [SiteInfo_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE DataUnitNames (ID INT  IDENTITY (1,1)  NOT NULL , GroupID INT  NOT NULL , Name NVARCHAR(255)  NOT NULL , PrimaryRepresentation BIT  NOT NULL , IsPermanent BIT  NOT NULL  DEFAULT (0) CONSTRAINT [DataUnitNames_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE RMSConfig (ID INT  IDENTITY (1,1)  NOT NULL , Name NVARCHAR(255)  NOT NULL , ColumnSort NVARCHAR(255)  NOT NULL , IsPermanent BIT  NOT NULL CONSTRAINT [RMSConfig_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE RMSConfigEntry (ID INT  IDENTITY (1,1)  NOT NULL , RMSConfigID INT  NOT NULL , SiteID INT  NOT NULL , UnitID INT  NOT NULL , DataSetID INT  NOT NULL , DataTypeID INT  NOT NULL CONSTRAINT [RMSConfigEntry_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE Alarms (ID INT  IDENTITY (1,1)  NOT NULL , SiteID INT  NOT NULL , alarm_time DATETIME  NOT NULL , alarm_id INT  NOT NULL , notification_group INT  NOT NULL , alarm_message NVARCHAR(255)  NOT NULL , alarm_sent_flg BIT  NOT NULL  DEFAULT (0) CONSTRAINT [Alarms_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE tblAlarmNotification (uilSiteID INT  NOT NULL , notification_group INT  NOT NULL , max_interval INT  NOT NULL )"
    , @"CREATE TABLE NotificationGroup (notification_group INT  NOT NULL , sName NVARCHAR(255)  NULL  DEFAULT ('') , sEmail NVARCHAR(255)  NULL  DEFAULT ('') , sSMSText NVARCHAR(255)  NULL  DEFAULT ('') )"
    , @"CREATE TABLE Notifications (ID INT  IDENTITY (1,1)  NOT NULL , NotificationTime DATETIME  NOT NULL , NotificationGroup INT  NOT NULL , Details IMAGE  NULL CONSTRAINT [Notifications_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE web_GraphTemplates (ID INT  IDENTITY (1,1)  NOT NULL , Name NVARCHAR(255)  NOT NULL , UserID INT  NOT NULL , Details IMAGE  NULL CONSTRAINT [web_GraphTemplates_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE web_Graphs (ID INT  IDENTITY (1,1)  NOT NULL , Name NVARCHAR(255)  NOT NULL , UserID INT  NOT NULL , Details IMAGE  NULL CONSTRAINT [web_Graphs_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE web_Groups (ID INT  IDENTITY (1,1)  NOT NULL , Name NVARCHAR(255)  NOT NULL , Details IMAGE  NULL CONSTRAINT [web_Groups_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE web_Admin (ID INT  IDENTITY (1,1)  NOT NULL , Details IMAGE  NULL CONSTRAINT [web_Admin_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE web_Log (ID INT  IDENTITY (1,1)  NOT NULL , EventTime DATETIME  NOT NULL , EventType INT  NOT NULL , Details IMAGE  NULL CONSTRAINT [web_Log_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE web_Users (ID INT  IDENTITY (1,1)  NOT NULL , Name NVARCHAR(255)  NOT NULL , UserPassword IMAGE  NULL , Salt IMAGE  NULL , Role SMALLINT  NOT NULL , Details IMAGE  NULL CONSTRAINT [web_Users_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE TABLE web_Alarms (ID INT  IDENTITY (1,1)  NOT NULL , SiteID INT  NOT NULL , AlarmID INT  NOT NULL , EventTime DATETIME  NOT NULL , EventType INT  NOT NULL , EventText NVARCHAR(255)  NOT NULL , Acknowledged BIT  NOT NULL , Details IMAGE  NULL CONSTRAINT [web_Alarms_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
    , @"CREATE  INDEX idx_Data_ATimeDataTypeUnitIDDSetIDSource ON Data ( AcquisitionTime, DataType, UnitID, DataSetID, Source )"
    , @"CREATE  INDEX idx_Data_DSetIDATime ON Data ( DataSetID, AcquisitionTime )"
    , @"CREATE  INDEX idx_Units_ID_UnitType ON Units ( UnitPointer, UnitType )"
    , @"CREATE  INDEX idx_Units_SiteID ON Units ( SiteID )"
    , @"CREATE  INDEX idx_Nodes_ParentID ON Nodes ( ParentID )"
    };

        /// <summary>
        /// Indexes go first because the DROP INDEX table.index form names its table and would fail
        /// once that table was gone. The tables then follow in the order they were created; that
        /// order could change freely because the create statements declare no foreign keys between
        /// tables. None of these statements checks for existence. Running the array against a
        /// database that lacks any listed object, such as one where CreateSchema never ran, makes
        /// that statement raise an error.
        /// </summary>
        private static readonly String[] dropSchema = new String[] { 
      @"DROP INDEX Data.idx_Data_ATimeDataTypeUnitIDDSetIDSource"
    , @"DROP INDEX Data.idx_Data_DSetIDATime"
    , @"DROP INDEX Units.idx_Units_ID_UnitType"
    , @"DROP INDEX Units.idx_Units_SiteID"
    , @"DROP INDEX Nodes.idx_Nodes_ParentID"
    , @"DROP TABLE Data"
    , @"DROP TABLE DataTypes"
    , @"DROP TABLE Sites"
    , @"DROP TABLE ExtendedDataInfoMGD"
    , @"DROP TABLE ExtendedEventInfo"
    , @"DROP TABLE Units"
    , @"DROP TABLE MGDDevices"
    , @"DROP TABLE Modules"
    , @"DROP TABLE Devices"
    , @"DROP TABLE CMDevices"
    , @"DROP TABLE Nodes"
    , @"DROP TABLE Graphs"
    , @"DROP TABLE AccQComs"
    , @"DROP TABLE SiteInfo"
    , @"DROP TABLE DataUnitNames"
    , @"DROP TABLE RMSConfig"
    , @"DROP TABLE RMSConfigEntry"
    , @"DROP TABLE Alarms"
    , @"DROP TABLE tblAlarmNotification"
    , @"DROP TABLE NotificationGroup"
    , @"DROP TABLE Notifications"
    , @"DROP TABLE web_GraphTemplates"
    , @"DROP TABLE web_Graphs"
    , @"DROP TABLE web_Groups"
    , @"DROP TABLE web_Admin"
    , @"DROP TABLE web_Log"
    , @"DROP TABLE web_Users"
    , @"DROP TABLE web_Alarms"
    };

        /// <summary>
        /// The last five entries of the returned array are the indexes. Data has one led by
        /// AcquisitionTime over five columns and one on DataSetID then AcquisitionTime, so a lookup
        /// by DataSetID over a time range can seek on the second. A query that does not filter on
        /// AcquisitionTime cannot seek on the first, since a composite index is searched from its
        /// leading column. Units has one on UnitPointer and UnitType and one on SiteID, and Nodes
        /// has one on ParentID.
        /// </summary>
        public static String[] CreateSchema
        {
            // Returns the static array itself, not a copy. A caller that overwrites an element
            // therefore changes the SQL that every later caller receives; readonly only stops the
            // field from pointing at a different array.
            get { return createSchema; }
        }

        /// <summary>
        /// Gives the 33 teardown statements, 5 DROP INDEX followed by 28 DROP TABLE, which remove
        /// exactly the objects CreateSchema builds. Executing them drops the tables together with
        /// their stored rows.
        /// </summary>
        public static String[] DropSchema
        {
            // As with CreateSchema, this hands back the shared field. Each call sees the same
            // array instance, with whatever element values any earlier caller left in it.
            get { return dropSchema; }
        }
    }
}
