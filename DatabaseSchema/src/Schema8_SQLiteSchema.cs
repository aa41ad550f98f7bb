/*
 * Holds the SQLite statements that build and tear down one complete database layout, kept as two
 * fixed string arrays and exposed through read-only static properties. The create list makes 28
 * tables and then 20 indexes over them. The drop list undoes this, removing every index first and
 * then every table, and each of its 48 statements names an object the create list makes. Each
 * string is a single statement, suited to being run as its own command in array order. None uses
 * IF NOT EXISTS or IF EXISTS, so building over an existing layout, or dropping a missing one,
 * makes SQLite report an error for that statement.
 */
namespace DatabaseSchema
{
  /// <summary>
  /// The class is static and holds no state beyond the two arrays, so no instance is made. Nothing
  /// here opens a connection or executes SQL; the statements are plain text for other code to run.
  /// The arrays share the same table and index names, and that shared naming is what lets one list
  /// undo the other.
  /// </summary>
  public static class Schema8_SQLiteSchema
  {
    /// <summary>
    /// Twenty-eight CREATE TABLE statements come first, followed by twenty CREATE INDEX statements;
    /// the tables must come first because creating an index on a table that does not exist fails.
    /// No column has a REFERENCES clause, so columns such as Data.UnitID and
    /// RMSConfigEntry.RMSConfigID are plain integers and SQLite checks no link between tables.
    /// Under SQLite type affinity, VARCHAR(255) becomes TEXT with its length unchecked, so a
    /// 300-character value is stored whole. FLOAT becomes REAL and DATETIME becomes NUMERIC.
    /// AUTOINCREMENT stops deleted IDs from being handed out again. DataTypes.ID lacks it, and
    /// tblAlarmNotification and NotificationGroup have no primary key, so those two accept
    /// duplicate rows.
    /// </summary>
    private static readonly string[]
      createSchema = new string[]
      {
        "CREATE TABLE Data (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , AcquisitionTime DATETIME  NOT NULL , CollectionTime DATETIME  NOT NULL , Reading FLOAT  NOT NULL , DataType INTEGER  NOT NULL , UnitID INTEGER  NOT NULL , DataSetID INTEGER  NOT NULL , ExtendedInfoType INTEGER  NULL , ExtendedInfoID INTEGER  NULL , ErrorCode INTEGER  NULL  DEFAULT (0) , Source INTEGER  NULL  DEFAULT (0) , EditedAcquisitionTime DATETIME  NULL , EditedAcquisitionTimeCTime DATETIME  NULL , EditedReading FLOAT  NULL , EditedReadingCTime DATETIME  NULL )",
        "CREATE TABLE DataTypes (ID INTEGER  NOT NULL  PRIMARY KEY , ElnonoQuantityID INTEGER  NOT NULL  DEFAULT (0) , DataLabel VARCHAR(255)  NULL  DEFAULT ('') , UnitsLabel VARCHAR(255)  NULL  DEFAULT ('') , Type INTEGER  NULL  DEFAULT (0) , IsPermanent INTEGER  NOT NULL  DEFAULT (0) )",
        "CREATE TABLE Sites (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Description VARCHAR(255)  NULL  DEFAULT ('') , Address VARCHAR(255)  NULL  DEFAULT ('') , Latitude FLOAT  NULL  DEFAULT (0) , Longitude FLOAT  NULL  DEFAULT (0) , Altitude FLOAT  NULL  DEFAULT (0) , Timezone INTEGER  NULL  DEFAULT (0) , ManholeNumber VARCHAR(255)  NULL  DEFAULT ('') , Comments VARCHAR(4000)  NULL  DEFAULT ('') )",
        "CREATE TABLE ExtendedDataInfoMGD (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , ExtendedInfo BLOB  NULL , ReferenceCount INTEGER  NOT NULL )",
        "CREATE TABLE ExtendedEventInfo (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , ExtendedInfo BLOB  NULL , ReferenceCount INTEGER  NOT NULL )",
        "CREATE TABLE Units (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , UnitPointer INTEGER  NULL , UnitType INTEGER  NOT NULL , SiteID INTEGER  NULL )",
        "CREATE TABLE MGDDevices (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , UnitID INTEGER  NOT NULL , FirmwareRevision VARCHAR(255)  NULL  DEFAULT ('') , SerialNumber VARCHAR(255)  NULL  DEFAULT ('') , MeterType INTEGER  NULL  DEFAULT (0) , SiteID VARCHAR(255)  NULL  DEFAULT ('') , UserComment VARCHAR(255)  NULL  DEFAULT ('') , ConnectType INTEGER  NULL  DEFAULT (0) , SerialPort INTEGER  NULL  DEFAULT (0) , SerialBaud INTEGER  NULL  DEFAULT (0) , ModemPort INTEGER  NULL  DEFAULT (0) , ModemBaud INTEGER  NULL  DEFAULT (0) , PhoneNumber VARCHAR(255)  NULL  DEFAULT ('') , ExternalDevice INTEGER  NULL  DEFAULT (0) , ExternalAddress VARCHAR(255)  NULL  DEFAULT ('') , FixedBaud INTEGER  NULL  DEFAULT (0) , SoftBreak INTEGER  NULL  DEFAULT (0) , AdvancedCommands VARCHAR(4000)  NULL  DEFAULT ('') , FlowRateUnits INTEGER  NULL  DEFAULT (0) , VelocityUnits INTEGER  NULL  DEFAULT (0) , LevelUnits INTEGER  NULL  DEFAULT (0) , TemperatureUnits INTEGER  NULL  DEFAULT (0) , VolumeUnits INTEGER  NULL  DEFAULT (0) , DataFormat INTEGER  NULL  DEFAULT (0) , DataQVD INTEGER  NULL  DEFAULT (0) , DataVelocity INTEGER  NULL  DEFAULT (0) , DataCorrelation INTEGER  NULL  DEFAULT (0) , DataAmplitude INTEGER  NULL  DEFAULT (0) , DataPercentGood INTEGER  NULL  DEFAULT (0) , DataHRW INTEGER  NULL  DEFAULT (0) , DataShape INTEGER  NULL  DEFAULT (0) , RecordInternal INTEGER  NULL  DEFAULT (0) , OutputSerial INTEGER  NULL  DEFAULT (0) , ReducedInterval INTEGER  NULL  DEFAULT (0) , SampleInterval INTEGER  NULL  DEFAULT (0) , LastDownload INTEGER  NULL  DEFAULT (0) , ForcedDepth FLOAT  NULL  DEFAULT (0) , NPings INTEGER  NULL  DEFAULT (0) , MinDepth FLOAT  NULL  DEFAULT (0) , MaxVelocity FLOAT  NULL  DEFAULT (0) , BatteryType INTEGER  NULL  DEFAULT (0) , HADFMInstallation INTEGER  NULL  DEFAULT (0) , HADFMFreq INTEGER  NULL  DEFAULT (0) , HADFMOffset FLOAT  NULL  DEFAULT (0) , HADFMProfiling INTEGER  NULL  DEFAULT (0) , VelocityRangeStart INTEGER  NULL  DEFAULT (0) , VelocityRangeStop INTEGER  NULL  DEFAULT (0) , VelocityModelA FLOAT  NULL  DEFAULT (0) , VelocityModelB FLOAT  NULL  DEFAULT (0) , VelocityModelC FLOAT  NULL  DEFAULT (0) , QSampleAvg INTEGER  NULL  DEFAULT (0) , QDataGrid INTEGER  NULL  DEFAULT (0) , QDataConfig INTEGER  NULL  DEFAULT (0) , QFCPThickness FLOAT  NULL  DEFAULT (0) , QRecordMode INTEGER  NULL  DEFAULT (0) , ModeShallow INTEGER  NULL  DEFAULT (0) , Mode12 INTEGER  NULL  DEFAULT (0) , ReverseInstall INTEGER  NULL  DEFAULT (0) , FishScreen INTEGER  NULL  DEFAULT (0) , FishMaxAmp INTEGER  NULL  DEFAULT (0) , FishMinAmp INTEGER  NULL  DEFAULT (0) , BurstEnable INTEGER  NULL  DEFAULT (0) , BurstSampleAvg INTEGER  NULL  DEFAULT (0) , BurstSampleInterval INTEGER  NULL  DEFAULT (0) , BurstFlowEnter FLOAT  NULL  DEFAULT (0) , BurstFlowExit FLOAT  NULL  DEFAULT (0) , BurstDepthEnter FLOAT  NULL  DEFAULT (0) , BurstDepthExit FLOAT  NULL  DEFAULT (0) , BurstVelocityEnter FLOAT  NULL  DEFAULT (0) , BurstVelocityExit FLOAT  NULL  DEFAULT (0) , SecSensor INTEGER  NULL  DEFAULT (0) , SecSpan FLOAT  NULL  DEFAULT (0) , SecOffset FLOAT  NULL  DEFAULT (0) , ChannelType INTEGER  NULL  DEFAULT (0) , BedLevel FLOAT  NULL  DEFAULT (0) , ZeroOffset FLOAT  NULL  DEFAULT (0) , CircDiameter FLOAT  NULL  DEFAULT (0) , RectWidth FLOAT  NULL  DEFAULT (0) , RectHeight FLOAT  NULL  DEFAULT (0) , TrapW1 FLOAT  NULL  DEFAULT (0) , TrapW2 FLOAT  NULL  DEFAULT (0) , TrapH2 FLOAT  NULL  DEFAULT (0) , TrapW3 FLOAT  NULL  DEFAULT (0) , TrapH3 FLOAT  NULL  DEFAULT (0) , EllipseR1 FLOAT  NULL  DEFAULT (0) , EllipseE1 FLOAT  NULL  DEFAULT (0) , EllipseR2 FLOAT  NULL  DEFAULT (0) , EllipseE2 FLOAT  NULL  DEFAULT (0) , EllipseR3 FLOAT  NULL  DEFAULT (0) , EllipseE3 FLOAT  NULL  DEFAULT (0) , Area1 FLOAT  NULL  DEFAULT (0) , Area2 FLOAT  NULL  DEFAULT (0) , Area3 FLOAT  NULL  DEFAULT (0) , MultiPointCount INTEGER  NULL  DEFAULT (0) , X1 FLOAT  NULL  DEFAULT (0) , Y1 FLOAT  NULL  DEFAULT (0) , X2 FLOAT  NULL  DEFAULT (0) , Y2 FLOAT  NULL  DEFAULT (0) , X3 FLOAT  NULL  DEFAULT (0) , Y3 FLOAT  NULL  DEFAULT (0) , X4 FLOAT  NULL  DEFAULT (0) , Y4 FLOAT  NULL  DEFAULT (0) , X5 FLOAT  NULL  DEFAULT (0) , Y5 FLOAT  NULL  DEFAULT (0) , X6 FLOAT  NULL  DEFAULT (0) , Y6 FLOAT  NULL  DEFAULT (0) , X7 FLOAT  NULL  DEFAULT (0) , Y7 FLOAT  NULL  DEFAULT (0) , X8 FLOAT  NULL  DEFAULT (0) , Y8 FLOAT  NULL  DEFAULT (0) , X9 FLOAT  NULL  DEFAULT (0) , Y9 FLOAT  NULL  DEFAULT (0) , X10 FLOAT  NULL  DEFAULT (0) , Y10 FLOAT  NULL  DEFAULT (0) , X11 FLOAT  NULL  DEFAULT (0) , Y11 FLOAT  NULL  DEFAULT (0) , X12 FLOAT  NULL  DEFAULT (0) , Y12 FLOAT  NULL  DEFAULT (0) , X13 FLOAT  NULL  DEFAULT (0) , Y13 FLOAT  NULL  DEFAULT (0) , X14 FLOAT  NULL  DEFAULT (0) , Y14 FLOAT  NULL  DEFAULT (0) , X15 FLOAT  NULL  DEFAULT (0) , Y15 FLOAT  NULL  DEFAULT (0) , X16 FLOAT  NULL  DEFAULT (0) , Y16 FLOAT  NULL  DEFAULT (0) , X17 FLOAT  NULL  DEFAULT (0) , Y17 FLOAT  NULL  DEFAULT (0) , X18 FLOAT  NULL  DEFAULT (0) , Y18 FLOAT  NULL  DEFAULT (0) , X19 FLOAT  NULL  DEFAULT (0) , Y19 FLOAT  NULL  DEFAULT (0) , X20 FLOAT  NULL  DEFAULT (0) , Y20 FLOAT  NULL  DEFAULT (0) )",
        "CREATE TABLE Modules (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , UnitID INTEGER  NOT NULL  DEFAULT (0) , ModuleDomain INTEGER  NOT NULL  DEFAULT (0) , Subnet INTEGER  NOT NULL  DEFAULT (0) , Node INTEGER  NOT NULL  DEFAULT (0) , NeuronID VARCHAR(255)  NULL  DEFAULT ('') , ModuleName VARCHAR(255)  NULL  DEFAULT ('') , ModelName VARCHAR(255)  NULL  DEFAULT ('') , ModelNumber VARCHAR(255)  NULL  DEFAULT ('') , SoftwareVersion VARCHAR(255)  NULL  DEFAULT ('') , HardwareVersion VARCHAR(255)  NULL  DEFAULT ('') , LIFile BLOB  NULL , IRFile BLOB  NULL , FWSFile BLOB  NULL , IsPresent INTEGER  NOT NULL  DEFAULT (0) , PhoneNumber VARCHAR(255)  NULL  DEFAULT ('') , CommPort INTEGER  NOT NULL  DEFAULT (0) , CommPortType INTEGER  NOT NULL  DEFAULT (0) , BaudRate INTEGER  NOT NULL  DEFAULT (0) , ModemName VARCHAR(255)  NULL  DEFAULT ('') )",
        "CREATE TABLE Devices (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , UnitID INTEGER  NOT NULL  DEFAULT (0) , SerialNumber VARCHAR(255)  NULL  DEFAULT ('') , ModelNumber VARCHAR(255)  NULL  DEFAULT ('') , TotalMemory INTEGER  NOT NULL  DEFAULT (0) , AvailableMemory INTEGER  NOT NULL  DEFAULT (0) , MajorSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , MinorSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , MicroSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , NumberOfPartitions INTEGER  NOT NULL  DEFAULT (0) , MaxNumPartitions INTEGER  NOT NULL  DEFAULT (0) , DeviceStatus INTEGER  NOT NULL  DEFAULT (0) , ProbeType INTEGER  NOT NULL  DEFAULT (0) , DevicePassword INTEGER  NOT NULL  DEFAULT (0) , PhoneNumber VARCHAR(255)  NULL  DEFAULT ('') , CommPort INTEGER  NOT NULL  DEFAULT (0) , CommPortType INTEGER  NOT NULL  DEFAULT (0) , BaudRate INTEGER  NOT NULL  DEFAULT (0) , ModemName VARCHAR(255)  NULL  DEFAULT ('') )",
        "CREATE TABLE CMDevices (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , UnitID INTEGER  NOT NULL  DEFAULT (0) , ModuleName VARCHAR(255)  NULL  DEFAULT ('') , SerialNumber VARCHAR(255)  NULL  DEFAULT ('') , ModelNumber VARCHAR(255)  NULL  DEFAULT ('') , ModelName VARCHAR(255)  NULL  DEFAULT ('') , MajorSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , MinorSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , MicroSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , MajorBootCodeRevision INTEGER  NOT NULL  DEFAULT (0) , MinorBootCodeRevision INTEGER  NOT NULL  DEFAULT (0) , MicroBootCodeRevision INTEGER  NOT NULL  DEFAULT (0) , HardwareRev VARCHAR(255)  NULL  DEFAULT ('') , LastInterrogationTime DATETIME  NULL , CloneFile BLOB  NULL , PhoneNumber VARCHAR(255)  NULL  DEFAULT ('') , CommPort INTEGER  NOT NULL  DEFAULT (0) , CommPortType INTEGER  NOT NULL  DEFAULT (0) , BaudRate INTEGER  NOT NULL  DEFAULT (0) , ModemName VARCHAR(255)  NULL  DEFAULT ('') , TCPAddress VARCHAR(255)  NULL  DEFAULT ('') , TCPPort INTEGER  NULL  DEFAULT (0) )",
        "CREATE TABLE Nodes (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Name VARCHAR(255)  NULL  DEFAULT ('') , Sequence INTEGER  NOT NULL  DEFAULT (0) , NodeIsPermanent INTEGER  NOT NULL  DEFAULT (0) , Type INTEGER  NOT NULL  DEFAULT (0) , Pointer INTEGER  NOT NULL  DEFAULT (0) , ParentID INTEGER  NOT NULL  DEFAULT (0) )",
        "CREATE TABLE Graphs (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Graph BLOB  NULL , Filename VARCHAR(255)  NULL  DEFAULT ('') , Username VARCHAR(255)  NULL  DEFAULT ('') , IsDefault INTEGER  NOT NULL  DEFAULT (0) )",
        "CREATE TABLE AccQComs (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , UnitID INTEGER  NOT NULL )",
        "CREATE TABLE SiteInfo (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , SiteID INTEGER  NOT NULL  DEFAULT (0) , Filename VARCHAR(255)  NULL  DEFAULT ('') , Data BLOB  NULL )",
        "CREATE TABLE DataUnitNames (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , GroupID INTEGER  NOT NULL , Name VARCHAR(255)  NOT NULL , PrimaryRepresentation INTEGER  NOT NULL , IsPermanent INTEGER  NOT NULL  DEFAULT (0) )",
        "CREATE TABLE RMSConfig (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Name VARCHAR(255)  NOT NULL , ColumnSort VARCHAR(255)  NOT NULL , IsPermanent INTEGER  NOT NULL )",
        "CREATE TABLE RMSConfigEntry (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , RMSConfigID INTEGER  NOT NULL , SiteID INTEGER  NOT NULL , UnitID INTEGER  NOT NULL , DataSetID INTEGER  NOT NULL , DataTypeID INTEGER  NOT NULL )",
        "CREATE TABLE Alarms (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , SiteID INTEGER  NOT NULL , alarm_time DATETIME  NOT NULL , alarm_id INTEGER  NOT NULL , notification_group INTEGER  NOT NULL , alarm_message VARCHAR(255)  NOT NULL , alarm_sent_flg INTEGER  NOT NULL  DEFAULT (0) )",
        "CREATE TABLE tblAlarmNotification (uilSiteID INTEGER  NOT NULL , notification_group INTEGER  NOT NULL , max_interval INTEGER  NOT NULL )",
        "CREATE TABLE NotificationGroup (notification_group INTEGER  NOT NULL , sName VARCHAR(255)  NULL  DEFAULT ('') , sEmail VARCHAR(255)  NULL  DEFAULT ('') , sSMSText VARCHAR(255)  NULL  DEFAULT ('') )",
        "CREATE TABLE Notifications (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , NotificationTime DATETIME  NOT NULL , NotificationGroup INTEGER  NOT NULL , Details BLOB  NULL )",
        "CREATE TABLE web_GraphTemplates (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Name VARCHAR(255)  NOT NULL , UserID INTEGER  NOT NULL , Details BLOB  NULL )",
        "CREATE TABLE web_Graphs (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Name VARCHAR(255)  NOT NULL , UserID INTEGER  NOT NULL , Details BLOB  NULL )",
        "CREATE TABLE web_Groups (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Name VARCHAR(255)  NOT NULL , Details BLOB  NULL )",
        "CREATE TABLE web_Admin (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Details BLOB  NULL )",
        "CREATE TABLE web_Log (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , EventTime DATETIME  NOT NULL , EventType INTEGER  NOT NULL , Details BLOB  NULL )",
        "CREATE TABLE web_Users (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , Name VARCHAR(255)  NOT NULL , UserPassword BLOB  NULL , Salt BLOB  NULL , Role INTEGER  NOT NULL , Details BLOB  NULL )",
        "CREATE TABLE web_Alarms (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , SiteID INTEGER  NOT NULL , AlarmID INTEGER  NOT NULL , EventTime DATETIME  NOT NULL , EventType INTEGER  NOT NULL , EventText VARCHAR(255)  NOT NULL , Acknowledged INTEGER  NOT NULL , Details BLOB  NULL )",
        "CREATE  INDEX idx_Data_ID ON Data ( ID )",
        "CREATE  INDEX idx_Data_ATimeDataTypeUnitIDDSetIDSource ON Data ( AcquisitionTime, DataType, UnitID, DataSetID, Source )",
        "CREATE  INDEX idx_Data_DSetIDATime ON Data ( DataSetID, AcquisitionTime )",
        "CREATE  INDEX idx_DataTypes_ID ON DataTypes ( ID )",
        "CREATE  INDEX idx_Sites_ID ON Sites ( ID )",
        "CREATE  INDEX idx_ExtendedDataInfoMGD_ID ON ExtendedDataInfoMGD ( ID )",
        "CREATE  INDEX idx_ExtendedEventInfo_ID ON ExtendedEventInfo ( ID )",
        "CREATE  INDEX idx_Units_ID_UnitType ON Units ( UnitPointer, UnitType )",
        "CREATE  INDEX idx_Units_SiteID ON Units ( SiteID )",
        "CREATE  INDEX idx_MGDDevices_ID ON MGDDevices ( ID )",
        "CREATE  INDEX idx_Modules_ID ON Modules ( ID )",
        "CREATE  INDEX idx_Devices_ID ON Devices ( ID )",
        "CREATE  INDEX idx_CMDevices_ID ON CMDevices ( ID )",
        "CREATE  INDEX idx_Nodes_ParentID ON Nodes ( ParentID )",
        "CREATE  INDEX idx_Graphs_ID ON Graphs ( ID )",
        "CREATE  INDEX idx_SiteInfo_ID ON SiteInfo ( ID )",
        "CREATE  INDEX idx_DataUnitNames_ID ON DataUnitNames ( ID )",
        "CREATE  INDEX idx_RMSConfig_ID ON RMSConfig ( ID )",
        "CREATE  INDEX idx_RMSConfigEntry ON RMSConfigEntry ( ID )",
        "CREATE  INDEX idx_Alarms_ID ON Alarms ( ID )"
      };

    /// <summary>
    /// Indexes are dropped before tables because SQLite removes a table's indexes along with the
    /// table. If DROP TABLE Data ran before DROP INDEX idx_Data_ID, the index statement would then
    /// fail with no such index. The tables follow the same order as in the create list. No foreign
    /// keys are declared, so the order among the tables does not matter to SQLite. A new table or
    /// index added to the create list needs a matching entry in the matching half of this list;
    /// otherwise a teardown followed by a rebuild fails on the object left behind.
    /// </summary>
    private static readonly string[]
      dropSchema = new string[]
      {
        "DROP INDEX idx_Data_ID",
        "DROP INDEX idx_Data_ATimeDataTypeUnitIDDSetIDSource",
        "DROP INDEX idx_Data_DSetIDATime",
        "DROP INDEX idx_DataTypes_ID",
        "DROP INDEX idx_Sites_ID",
        "DROP INDEX idx_ExtendedDataInfoMGD_ID",
        "DROP INDEX idx_ExtendedEventInfo_ID",
        "DROP INDEX idx_Units_ID_UnitType",
        "DROP INDEX idx_Units_SiteID",
        "DROP INDEX idx_MGDDevices_ID",
        "DROP INDEX idx_Modules_ID",
        "DROP INDEX idx_Devices_ID",
        "DROP INDEX idx_CMDevices_ID",
        "DROP INDEX idx_Nodes_ParentID",
        "DROP INDEX idx_Graphs_ID",
        "DROP INDEX idx_SiteInfo_ID",
        "DROP INDEX idx_DataUnitNames_ID",
        "DROP INDEX idx_RMSConfig_ID",
        "DROP INDEX idx_RMSConfigEntry",
        "DROP INDEX idx_Alarms_ID",
        "DROP TABLE Data",
        "DROP TABLE DataTypes",
        "DROP TABLE Sites",
        "DROP TABLE ExtendedDataInfoMGD",
        "DROP TABLE ExtendedEventInfo",
        "DROP TABLE Units",
        "DROP TABLE MGDDevices",
        "DROP TABLE Modules",
        "DROP TABLE Devices",
        "DROP TABLE CMDevices",
        "DROP TABLE Nodes",
        "DROP TABLE Graphs",
        "DROP TABLE AccQComs",
        "DROP TABLE SiteInfo",
        "DROP TABLE DataUnitNames",
        "DROP TABLE RMSConfig",
        "DROP TABLE RMSConfigEntry",
        "DROP TABLE Alarms",
        "DROP TABLE tblAlarmNotification",
        "DROP TABLE NotificationGroup",
        "DROP TABLE Notifications",
        "DROP TABLE web_GraphTemplates",
        "DROP TABLE web_Graphs",
        "DROP TABLE web_Groups",
        "DROP TABLE web_Admin",
        "DROP TABLE web_Log",
        "DROP TABLE web_Users",
        "DROP TABLE web_Alarms"
      };

    /// <summary>
    /// Returns the array instance held in the field, not a copy. The readonly modifier only stops
    /// the field from being pointed at another array, so a caller who writes to an element changes
    /// the statements that every later caller sees. Running the elements in order creates each
    /// table before the indexes that depend on it. The index named idx_Units_ID_UnitType covers
    /// UnitPointer and UnitType rather than ID, so it serves lookups by that pair of columns.
    /// </summary>
    public static string[] CreateSchema
    {
      // There is no lazy building or locking here. The static field initializer fills the array
      // before the class is first used, so every call returns the same 48 strings in the same
      // order.
      get { return createSchema; }
    }

    /// <summary>
    /// Works the same way as CreateSchema: it returns the shared drop array, which holds 20 DROP
    /// INDEX statements followed by 28 DROP TABLE statements, with no copy made. None of these
    /// statements has IF EXISTS. Against a database where a listed index or table is absent, for
    /// example a layout that was only partly built, that one statement errors, and the error goes
    /// back to whatever code executes it. The remaining statements in the array are unaffected.
    /// </summary>
    public static string[] DropSchema { get { return dropSchema; } }
  }
}
