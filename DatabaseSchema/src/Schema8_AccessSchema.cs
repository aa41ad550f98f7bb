/*
 * Holds, as two fixed arrays of SQL text in Microsoft Access (Jet) DDL, the statements that build
 * and remove one database layout of twenty-eight tables and five indexes. The build list creates
 * every table first and its indexes last. The removal list drops the five indexes first and the
 * tables after them, so each list can run in order from top to bottom in a single pass. Both
 * arrays are static fields filled once by their initializers and handed out whole through
 * read-only properties. No SQL runs here; a caller walks an array and runs each element as one
 * statement.
 */
namespace DatabaseSchema {
    /// <summary>
    /// Being static, the class has no instances and no per-object state. Its only data are the two
    /// arrays, built once when the type is first used and then shared by every caller in the
    /// process. The DDL declares no REFERENCES or foreign-key clauses, so link columns such as
    /// UnitID, SiteID, DataSetID, RMSConfigID and ParentID are plain integers the database does not
    /// check. Keeping them pointing at existing rows is up to the code that writes the data, and no
    /// constraint forces the order of tables within either list.
    /// </summary>
    public static class Schema8_AccessSchema {
        /// <summary>
        /// Thirty-three statements: twenty-eight CREATE TABLE entries followed by five CREATE INDEX
        /// entries, each string a single statement with no terminator. The indexes come last
        /// because each names a table that must already exist. Most tables use an AUTOINCREMENT ID
        /// as primary key. DataTypes instead uses a plain INTEGER ID that the inserter must supply.
        /// tblAlarmNotification and NotificationGroup declare no key at all, so the schema accepts
        /// duplicate rows there. NOT NULL columns without a DEFAULT make an INSERT that omits them
        /// fail. Examples are ReferenceCount in ExtendedDataInfoMGD and ExtendedEventInfo, and
        /// Reading and DataSetID in Data.
        /// </summary>
        private static readonly string[] createSchema = {
            "CREATE TABLE Data (ID AUTOINCREMENT  NOT NULL , AcquisitionTime DATETIME  NOT NULL , CollectionTime DATETIME  NOT NULL , Reading DOUBLE  NOT NULL , DataType SMALLINT  NOT NULL , UnitID INTEGER  NOT NULL , DataSetID INTEGER  NOT NULL , ExtendedInfoType INTEGER  NULL , ExtendedInfoID INTEGER  NULL , ErrorCode INTEGER  NULL  DEFAULT 0 , Source INTEGER  NULL  DEFAULT 0 , EditedAcquisitionTime DATETIME  NULL , EditedAcquisitionTimeCTime DATETIME  NULL , EditedReading DOUBLE  NULL , EditedReadingCTime DATETIME  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE DataTypes (ID INTEGER  NOT NULL , ElnonoQuantityID INTEGER  NOT NULL  DEFAULT 0 , DataLabel TEXT(255)  NULL  DEFAULT '' , UnitsLabel TEXT(255)  NULL  DEFAULT '' , Type SMALLINT  NULL  DEFAULT 0 , IsPermanent YESNO  NOT NULL  DEFAULT 0 , PRIMARY KEY ( ID ))",

            "CREATE TABLE Sites (ID AUTOINCREMENT  NOT NULL , Description TEXT(255)  NULL  DEFAULT '' , Address TEXT(255)  NULL  DEFAULT '' , Latitude DOUBLE  NULL  DEFAULT 0 , Longitude DOUBLE  NULL  DEFAULT 0 , Altitude DOUBLE  NULL  DEFAULT 0 , Timezone SMALLINT  NULL  DEFAULT 0 , ManholeNumber TEXT(255)  NULL  DEFAULT '' , Comments MEMO  NULL  DEFAULT '' , PRIMARY KEY ( ID ))",

            "CREATE TABLE ExtendedDataInfoMGD (ID AUTOINCREMENT  NOT NULL , ExtendedInfo LONGBINARY  NULL , ReferenceCount INTEGER  NOT NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE ExtendedEventInfo (ID AUTOINCREMENT  NOT NULL , ExtendedInfo LONGBINARY  NULL , ReferenceCount INTEGER  NOT NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE Units (ID AUTOINCREMENT  NOT NULL , UnitPointer INTEGER  NULL , UnitType INTEGER  NOT NULL , SiteID INTEGER  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE MGDDevices (ID AUTOINCREMENT  NOT NULL , UnitID INTEGER  NOT NULL , FirmwareRevision TEXT(255)  NULL  DEFAULT '' , SerialNumber TEXT(255)  NULL  DEFAULT '' , MeterType INTEGER  NULL  DEFAULT 0 , SiteID TEXT(255)  NULL  DEFAULT '' , UserComment TEXT(255)  NULL  DEFAULT '' , ConnectType SMALLINT  NULL  DEFAULT 0 , SerialPort INTEGER  NULL  DEFAULT 0 , SerialBaud INTEGER  NULL  DEFAULT 0 , ModemPort INTEGER  NULL  DEFAULT 0 , ModemBaud INTEGER  NULL  DEFAULT 0 , PhoneNumber TEXT(255)  NULL  DEFAULT '' , ExternalDevice SMALLINT  NULL  DEFAULT 0 , ExternalAddress TEXT(255)  NULL  DEFAULT '' , FixedBaud YESNO  NULL  DEFAULT 0 , SoftBreak YESNO  NULL  DEFAULT 0 , AdvancedCommands MEMO  NULL  DEFAULT '' , FlowRateUnits INTEGER  NULL  DEFAULT 0 , VelocityUnits INTEGER  NULL  DEFAULT 0 , LevelUnits INTEGER  NULL  DEFAULT 0 , TemperatureUnits INTEGER  NULL  DEFAULT 0 , VolumeUnits INTEGER  NULL  DEFAULT 0 , DataFormat SMALLINT  NULL  DEFAULT 0 , DataQVD YESNO  NULL  DEFAULT 0 , DataVelocity YESNO  NULL  DEFAULT 0 , DataCorrelation YESNO  NULL  DEFAULT 0 , DataAmplitude YESNO  NULL  DEFAULT 0 , DataPercentGood YESNO  NULL  DEFAULT 0 , DataHRW YESNO  NULL  DEFAULT 0 , DataShape YESNO  NULL  DEFAULT 0 , RecordInternal YESNO  NULL  DEFAULT 0 , OutputSerial YESNO  NULL  DEFAULT 0 , ReducedInterval SMALLINT  NULL  DEFAULT 0 , SampleInterval SMALLINT  NULL  DEFAULT 0 , LastDownload INTEGER  NULL  DEFAULT 0 , ForcedDepth DOUBLE  NULL  DEFAULT 0 , NPings SMALLINT  NULL  DEFAULT 0 , MinDepth DOUBLE  NULL  DEFAULT 0 , MaxVelocity DOUBLE  NULL  DEFAULT 0 , BatteryType SMALLINT  NULL  DEFAULT 0 , HADFMInstallation SMALLINT  NULL  DEFAULT 0 , HADFMFreq SMALLINT  NULL  DEFAULT 0 , HADFMOffset DOUBLE  NULL  DEFAULT 0 , HADFMProfiling SMALLINT  NULL  DEFAULT 0 , VelocityRangeStart SMALLINT  NULL  DEFAULT 0 , VelocityRangeStop SMALLINT  NULL  DEFAULT 0 , VelocityModelA DOUBLE  NULL  DEFAULT 0 , VelocityModelB DOUBLE  NULL  DEFAULT 0 , VelocityModelC DOUBLE  NULL  DEFAULT 0 , QSampleAvg INTEGER  NULL  DEFAULT 0 , QDataGrid YESNO  NULL  DEFAULT 0 , QDataConfig YESNO  NULL  DEFAULT 0 , QFCPThickness DOUBLE  NULL  DEFAULT 0 , QRecordMode SMALLINT  NULL  DEFAULT 0 , ModeShallow YESNO  NULL  DEFAULT 0 , Mode12 YESNO  NULL  DEFAULT 0 , ReverseInstall YESNO  NULL  DEFAULT 0 , FishScreen YESNO  NULL  DEFAULT 0 , FishMaxAmp SMALLINT  NULL  DEFAULT 0 , FishMinAmp SMALLINT  NULL  DEFAULT 0 , BurstEnable YESNO  NULL  DEFAULT 0 , BurstSampleAvg SMALLINT  NULL  DEFAULT 0 , BurstSampleInterval SMALLINT  NULL  DEFAULT 0 , BurstFlowEnter DOUBLE  NULL  DEFAULT 0 , BurstFlowExit DOUBLE  NULL  DEFAULT 0 , BurstDepthEnter DOUBLE  NULL  DEFAULT 0 , BurstDepthExit DOUBLE  NULL  DEFAULT 0 , BurstVelocityEnter DOUBLE  NULL  DEFAULT 0 , BurstVelocityExit DOUBLE  NULL  DEFAULT 0 , SecSensor SMALLINT  NULL  DEFAULT 0 , SecSpan DOUBLE  NULL  DEFAULT 0 , SecOffset DOUBLE  NULL  DEFAULT 0 , ChannelType SMALLINT  NULL  DEFAULT 0 , BedLevel DOUBLE  NULL  DEFAULT 0 , ZeroOffset DOUBLE  NULL  DEFAULT 0 , CircDiameter DOUBLE  NULL  DEFAULT 0 , RectWidth DOUBLE  NULL  DEFAULT 0 , RectHeight DOUBLE  NULL  DEFAULT 0 , TrapW1 DOUBLE  NULL  DEFAULT 0 , TrapW2 DOUBLE  NULL  DEFAULT 0 , TrapH2 DOUBLE  NULL  DEFAULT 0 , TrapW3 DOUBLE  NULL  DEFAULT 0 , TrapH3 DOUBLE  NULL  DEFAULT 0 , EllipseR1 DOUBLE  NULL  DEFAULT 0 , EllipseE1 DOUBLE  NULL  DEFAULT 0 , EllipseR2 DOUBLE  NULL  DEFAULT 0 , EllipseE2 DOUBLE  NULL  DEFAULT 0 , EllipseR3 DOUBLE  NULL  DEFAULT 0 , EllipseE3 DOUBLE  NULL  DEFAULT 0 , Area1 DOUBLE  NULL  DEFAULT 0 , Area2 DOUBLE  NULL  DEFAULT 0 , Area3 DOUBLE  NULL  DEFAULT 0 , MultiPointCount INTEGER  NULL  DEFAULT 0 , X1 DOUBLE  NULL  DEFAULT 0 , Y1 DOUBLE  NULL  DEFAULT 0 , X2 DOUBLE  NULL  DEFAULT 0 , Y2 DOUBLE  NULL  DEFAULT 0 , X3 DOUBLE  NULL  DEFAULT 0 , Y3 DOUBLE  NULL  DEFAULT 0 , X4 DOUBLE  NULL  DEFAULT 0 , Y4 DOUBLE  NULL  DEFAULT 0 , X5 DOUBLE  NULL  DEFAULT 0 , Y5 DOUBLE  NULL  DEFAULT 0 , X6 DOUBLE  NULL  DEFAULT 0 , Y6 DOUBLE  NULL  DEFAULT 0 , X7 DOUBLE  NULL  DEFAULT 0 , Y7 DOUBLE  NULL  DEFAULT 0 , X8 DOUBLE  NULL  DEFAULT 0 , Y8 DOUBLE  NULL  DEFAULT 0 , X9 DOUBLE  NULL  DEFAULT 0 , Y9 DOUBLE  NULL  DEFAULT 0 , X10 DOUBLE  NULL  DEFAULT 0 , Y10 DOUBLE  NULL  DEFAULT 0 , X11 DOUBLE  NULL  DEFAULT 0 , Y11 DOUBLE  NULL  DEFAULT 0 , X12 DOUBLE  NULL  DEFAULT 0 , Y12 DOUBLE  NULL  DEFAULT 0 , X13 DOUBLE  NULL  DEFAULT 0 , Y13 DOUBLE  NULL  DEFAULT 0 , X14 DOUBLE  NULL  DEFAULT 0 , Y14 DOUBLE  NULL  DEFAULT 0 , X15 DOUBLE  NULL  DEFAULT 0 , Y15 DOUBLE  NULL  DEFAULT 0 , X16 DOUBLE  NULL  DEFAULT 0 , Y16 DOUBLE  NULL  DEFAULT 0 , X17 DOUBLE  NULL  DEFAULT 0 , Y17 DOUBLE  NULL  DEFAULT 0 , X18 DOUBLE  NULL  DEFAULT 0 , Y18 DOUBLE  NULL  DEFAULT 0 , X19 DOUBLE  NULL  DEFAULT 0 , Y19 DOUBLE  NULL  DEFAULT 0 , X20 DOUBLE  NULL  DEFAULT 0 , Y20 DOUBLE  NULL  DEFAULT 0 , PRIMARY KEY ( ID ))",

            "CREATE TABLE Modules (ID AUTOINCREMENT  NOT NULL , UnitID INTEGER  NOT NULL  DEFAULT 0 , ModuleDomain SMALLINT  NOT NULL  DEFAULT 0 , Subnet SMALLINT  NOT NULL  DEFAULT 0 , Node SMALLINT  NOT NULL  DEFAULT 0 , NeuronID TEXT(255)  NULL  DEFAULT '' , ModuleName TEXT(255)  NULL  DEFAULT '' , ModelName TEXT(255)  NULL  DEFAULT '' , ModelNumber TEXT(255)  NULL  DEFAULT '' , SoftwareVersion TEXT(255)  NULL  DEFAULT '' , HardwareVersion TEXT(255)  NULL  DEFAULT '' , LIFile LONGBINARY  NULL , IRFile LONGBINARY  NULL , FWSFile LONGBINARY  NULL , IsPresent YESNO  NOT NULL  DEFAULT 0 , PhoneNumber TEXT(255)  NULL  DEFAULT '' , CommPort INTEGER  NOT NULL  DEFAULT 0 , CommPortType SMALLINT  NOT NULL  DEFAULT 0 , BaudRate INTEGER  NOT NULL  DEFAULT 0 , ModemName TEXT(255)  NULL  DEFAULT '' , PRIMARY KEY ( ID ))",

            "CREATE TABLE Devices (ID AUTOINCREMENT  NOT NULL , UnitID INTEGER  NOT NULL  DEFAULT 0 , SerialNumber TEXT(255)  NULL  DEFAULT '' , ModelNumber TEXT(255)  NULL  DEFAULT '' , TotalMemory INTEGER  NOT NULL  DEFAULT 0 , AvailableMemory INTEGER  NOT NULL  DEFAULT 0 , MajorSoftwareRevision SMALLINT  NOT NULL  DEFAULT 0 , MinorSoftwareRevision SMALLINT  NOT NULL  DEFAULT 0 , MicroSoftwareRevision SMALLINT  NOT NULL  DEFAULT 0 , NumberOfPartitions SMALLINT  NOT NULL  DEFAULT 0 , MaxNumPartitions SMALLINT  NOT NULL  DEFAULT 0 , DeviceStatus SMALLINT  NOT NULL  DEFAULT 0 , ProbeType SMALLINT  NOT NULL  DEFAULT 0 , DevicePassword INTEGER  NOT NULL  DEFAULT 0 , PhoneNumber TEXT(255)  NULL  DEFAULT '' , CommPort INTEGER  NOT NULL  DEFAULT 0 , CommPortType SMALLINT  NOT NULL  DEFAULT 0 , BaudRate INTEGER  NOT NULL  DEFAULT 0 , ModemName TEXT(255)  NULL  DEFAULT '' , PRIMARY KEY ( ID ))",

            "CREATE TABLE CMDevices (ID AUTOINCREMENT  NOT NULL , UnitID INTEGER  NOT NULL  DEFAULT 0 , ModuleName TEXT(255)  NULL  DEFAULT '' , SerialNumber TEXT(255)  NULL  DEFAULT '' , ModelNumber TEXT(255)  NULL  DEFAULT '' , ModelName TEXT(255)  NULL  DEFAULT '' , MajorSoftwareRevision SMALLINT  NOT NULL  DEFAULT 0 , MinorSoftwareRevision SMALLINT  NOT NULL  DEFAULT 0 , MicroSoftwareRevision INTEGER  NOT NULL  DEFAULT 0 , MajorBootCodeRevision SMALLINT  NOT NULL  DEFAULT 0 , MinorBootCodeRevision SMALLINT  NOT NULL  DEFAULT 0 , MicroBootCodeRevision INTEGER  NOT NULL  DEFAULT 0 , HardwareRev TEXT(255)  NULL  DEFAULT '' , LastInterrogationTime DATETIME  NULL , CloneFile LONGBINARY  NULL , PhoneNumber TEXT(255)  NULL  DEFAULT '' , CommPort INTEGER  NOT NULL  DEFAULT 0 , CommPortType SMALLINT  NOT NULL  DEFAULT 0 , BaudRate INTEGER  NOT NULL  DEFAULT 0 , ModemName TEXT(255)  NULL  DEFAULT '' , TCPAddress TEXT(255)  NULL  DEFAULT '' , TCPPort INTEGER  NULL  DEFAULT 0 , PRIMARY KEY ( ID ))",

            "CREATE TABLE Nodes (ID AUTOINCREMENT  NOT NULL , Name TEXT(255)  NULL  DEFAULT '' , Sequence SMALLINT  NOT NULL  DEFAULT 0 , NodeIsPermanent YESNO  NOT NULL  DEFAULT 0 , Type INTEGER  NOT NULL  DEFAULT 0 , Pointer INTEGER  NOT NULL  DEFAULT 0 , ParentID INTEGER  NOT NULL  DEFAULT 0 , PRIMARY KEY ( ID ))",

            "CREATE TABLE Graphs (ID AUTOINCREMENT  NOT NULL , Graph LONGBINARY  NULL , Filename TEXT(255)  NULL  DEFAULT '' , Username TEXT(255)  NULL  DEFAULT '' , IsDefault YESNO  NOT NULL  DEFAULT 0 , PRIMARY KEY ( ID ))",

            "CREATE TABLE AccQComs (ID AUTOINCREMENT  NOT NULL , UnitID INTEGER  NOT NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE SiteInfo (ID AUTOINCREMENT  NOT NULL , SiteID INTEGER  NOT NULL  DEFAULT 0 , Filename TEXT(255)  NULL  DEFAULT '' , Data LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE DataUnitNames (ID AUTOINCREMENT  NOT NULL , GroupID INTEGER  NOT NULL , Name TEXT(255)  NOT NULL , PrimaryRepresentation YESNO  NOT NULL , IsPermanent YESNO  NOT NULL  DEFAULT 0 , PRIMARY KEY ( ID ))",

            "CREATE TABLE RMSConfig (ID AUTOINCREMENT  NOT NULL , Name TEXT(255)  NOT NULL , ColumnSort TEXT(255)  NOT NULL , IsPermanent YESNO  NOT NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE RMSConfigEntry (ID AUTOINCREMENT  NOT NULL , RMSConfigID INTEGER  NOT NULL , SiteID INTEGER  NOT NULL , UnitID INTEGER  NOT NULL , DataSetID INTEGER  NOT NULL , DataTypeID INTEGER  NOT NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE Alarms (ID AUTOINCREMENT  NOT NULL , SiteID INTEGER  NOT NULL , alarm_time DATETIME  NOT NULL , alarm_id INTEGER  NOT NULL , notification_group INTEGER  NOT NULL , alarm_message TEXT(255)  NOT NULL , alarm_sent_flg YESNO  NOT NULL  DEFAULT 0 , PRIMARY KEY ( ID ))",

            "CREATE TABLE tblAlarmNotification (uilSiteID INTEGER  NOT NULL , notification_group INTEGER  NOT NULL , max_interval INTEGER  NOT NULL )",

            "CREATE TABLE NotificationGroup (notification_group INTEGER  NOT NULL , sName TEXT(255)  NULL  DEFAULT '' , sEmail TEXT(255)  NULL  DEFAULT '' , sSMSText TEXT(255)  NULL  DEFAULT '' )",

            "CREATE TABLE Notifications (ID AUTOINCREMENT  NOT NULL , NotificationTime DATETIME  NOT NULL , NotificationGroup INTEGER  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE web_GraphTemplates (ID AUTOINCREMENT  NOT NULL , Name TEXT(255)  NOT NULL , UserID INTEGER  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE web_Graphs (ID AUTOINCREMENT  NOT NULL , Name TEXT(255)  NOT NULL , UserID INTEGER  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE web_Groups (ID AUTOINCREMENT  NOT NULL , Name TEXT(255)  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE web_Admin (ID AUTOINCREMENT  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE web_Log (ID AUTOINCREMENT  NOT NULL , EventTime DATETIME  NOT NULL , EventType INTEGER  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE web_Users (ID AUTOINCREMENT  NOT NULL , Name TEXT(255)  NOT NULL , UserPassword LONGBINARY  NULL , Salt LONGBINARY  NULL , Role SMALLINT  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE TABLE web_Alarms (ID AUTOINCREMENT  NOT NULL , SiteID INTEGER  NOT NULL , AlarmID INTEGER  NOT NULL , EventTime DATETIME  NOT NULL , EventType INTEGER  NOT NULL , EventText TEXT(255)  NOT NULL , Acknowledged YESNO  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))",

            "CREATE  INDEX idx_Data_ATimeDataTypeUnitIDDSetIDSource ON Data ( AcquisitionTime, DataType, UnitID, DataSetID, Source )",

            "CREATE  INDEX idx_Data_DSetIDATime ON Data ( DataSetID, AcquisitionTime )",

            "CREATE  INDEX idx_Units_ID_UnitType ON Units ( UnitPointer, UnitType )",

            "CREATE  INDEX idx_Units_SiteID ON Units ( SiteID )",

            "CREATE  INDEX idx_Nodes_ParentID ON Nodes ( ParentID )"
    };

        /// <summary>
        /// Returns the build statements in the order a caller must run them: all tables, then the
        /// five indexes. Two indexes cover Data. One leads with AcquisitionTime, followed by
        /// DataType, UnitID, DataSetID and Source. The other leads with DataSetID, then
        /// AcquisitionTime, which suits filtering one data set over a time range.
        /// idx_Units_ID_UnitType covers UnitPointer and UnitType, not the ID column its name
        /// mentions. Further indexes cover Units.SiteID and Nodes.ParentID. No statement checks for
        /// existing objects, so any statement naming a table or index already in the database
        /// raises an error.
        /// </summary>
        public static string[] CreateSchema {
            // Hands back the field itself rather than a copy, so every call returns the same array
            // instance. The readonly modifier only stops the field from being reassigned; the
            // array elements stay writable. A caller that edits an entry therefore changes the
            // statements every later caller receives. Treat the result as read-only, and copy it
            // first, for instance with Clone or ToArray, before altering any statement.
            get { return createSchema; }
        }

        /// <summary>
        /// Thirty-three statements mirroring createSchema. The five DROP INDEX entries come first,
        /// in the Jet form that names the owning table after ON. Then comes one DROP TABLE for each
        /// of the twenty-eight created tables, in the order they were created. The indexes must go
        /// first because each DROP INDEX names its table, and once that table is dropped the
        /// statement would fail. Every name here must match createSchema exactly. Adding a table or
        /// index to one array without the same change in the other leaves objects behind or makes a
        /// drop fail on a missing object.
        /// </summary>
        private static readonly string[] dropSchema = new string[] { "DROP INDEX idx_Data_ATimeDataTypeUnitIDDSetIDSource ON Data",

                                                                     "DROP INDEX idx_Data_DSetIDATime ON Data",

                                                                     "DROP INDEX idx_Units_ID_UnitType ON Units",

                                                                     "DROP INDEX idx_Units_SiteID ON Units",

                                                                     "DROP INDEX idx_Nodes_ParentID ON Nodes",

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

                                                                     "DROP TABLE web_Alarms" };

        /// <summary>
        /// Returns the removal statements, indexes before tables, for running in array order. No
        /// statement has an IF EXISTS guard, so the list assumes the full layout from CreateSchema
        /// is present. Against a database missing some table or index, the statement for it raises
        /// an error. What happens to the remaining statements then depends on how the caller
        /// handles that error. Dropping a table discards all its rows, so the Data entry removes
        /// every stored reading along with any edited values.
        /// </summary>
        public static string[] DropSchema {
            // Like CreateSchema, this returns the shared array instance itself, so the same
            // caution applies: modifying an element alters the drop list for the rest of the
            // process. Both arrays are built by static initializers before first use. This getter
            // and the one above therefore never return null, and each returns exactly thirty-three
            // entries. A caller can rely on that when reporting progress. For example, step 6 of
            // 33 here is the first DROP TABLE, the one for Data.
            get { return dropSchema; }
        }
    }
}
