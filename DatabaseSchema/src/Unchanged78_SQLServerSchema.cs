/*
 * Holds two fixed lists of SQL Server statements. One builds a schema of tables, indexes and
 * foreign keys, and the other removes the same objects again. Each entry is a single statement,
 * and the order inside each list is what lets every statement find the objects it needs when the
 * entries run front to back. The lists mirror each other: each of the 19 tables, 10 indexes and 5
 * foreign keys that one list creates, the other drops. Nothing changes at run time, because both
 * arrays are filled once with literal text and only read after that.
 */
namespace DatabaseSchema
{
	/// <summary>
	/// The foreign keys in these lists link the tables in three groups. tblGenericQuantities is the
	/// parent of two tables: tblDataUnits and the other ...Quantities table, both keyed by
	/// uilGenericQuantityID. tblSysProcs is the parent of tblDataSets. tblPrimaryDevices,
	/// tblDataPointsSets and tblDataPoints form a chain, each child keyed by its parent's identity
	/// column. Some columns are indexed but have no foreign key, such as tblPartitions.uilDeviceID
	/// and tblPrimaryDevices.uilSysProcID, so the database does not check that their values match a
	/// row anywhere. The remaining tables stand alone.
	/// </summary>
	public static class Unchanged78_SQLServerSchema
	{
		/// <summary>
		/// Entries come in three blocks: 19 CREATE TABLE statements, then 10 CREATE INDEX, then 5
		/// ALTER TABLE ... ADD CONSTRAINT foreign keys. The keys come last because some tables are
		/// created before the tables they reference; for example, tblGenericQuantities is created
		/// after both of its child tables. An inline reference at that point would fail, but once
		/// every table exists, any key order works. Primary keys are NONCLUSTERED, and the indexes
		/// default to non-clustered, so no table here gets a clustered index. Six tables have no
		/// primary key at all. Identity columns start at 1 and step by 1. Most defaults are 0, ''
		/// or GETDATE(); tblDataSets sets Resolution to 0.001 and SignificantDigits to 6.
		/// </summary>
		private static readonly string[] createSchema = {
						"CREATE TABLE tblLog (uilNodeID INT  IDENTITY (1,1)  NOT NULL , eType SMALLINT  NOT NULL  DEFAULT (0) , eSubType SMALLINT  NOT NULL  DEFAULT (0) , eLogType SMALLINT  NOT NULL  DEFAULT (0) , sDescription NVARCHAR(4000)  NULL  DEFAULT ('') , dTimeStamp DATETIME  NOT NULL  DEFAULT (GETDATE()) , sUser NVARCHAR(255)  NULL CONSTRAINT [tblLog_PK] PRIMARY KEY NONCLUSTERED ( uilNodeID ))",
						"CREATE TABLE tblAlarmGeneration (eTimeSpan SMALLINT  NOT NULL  DEFAULT (0) , uilSiteID INT  NOT NULL  DEFAULT (0) , bAlarmSent BIT  NOT NULL  DEFAULT (0) )",
						"CREATE TABLE tblPacketInfo (dtTimeStamp DATETIME  NOT NULL , UnitID INT  NOT NULL , uilNumOfPackets INT  NOT NULL , uilNumOfBytes INT  NOT NULL )",
						"CREATE TABLE tblAuthorization (sUserName NVARCHAR(255)  NULL  DEFAULT ('') , sInitials NVARCHAR(255)  NULL  DEFAULT ('') , sName NVARCHAR(255)  NULL  DEFAULT ('') , eRole SMALLINT  NOT NULL  DEFAULT (0) , sEmail NVARCHAR(255)  NULL  DEFAULT ('') , sSMSText NVARCHAR(255)  NULL  DEFAULT ('') , eLanguage SMALLINT  NOT NULL  DEFAULT (0) , sPassword NVARCHAR(255)  NULL  DEFAULT ('') )",
						"CREATE TABLE tblSchedules (uilScheduleID INT  IDENTITY (1,1)  NOT NULL , sScheduleName NVARCHAR(255)  NOT NULL  DEFAULT ('') , eRepeatInterval SMALLINT  NOT NULL  DEFAULT (0) , dtStart DATETIME  NOT NULL  DEFAULT (GETDATE()) , eDayOfWeek SMALLINT  NOT NULL  DEFAULT (0) , uiwMinutesAfterHour SMALLINT  NOT NULL  DEFAULT (0) , uibBitMappedDays SMALLINT  NOT NULL  DEFAULT (0) , uiwDayOfMonth SMALLINT  NOT NULL  DEFAULT (0) , uiwRetryCount SMALLINT  NOT NULL  DEFAULT (0) , uiwRetryInterval SMALLINT  NOT NULL  DEFAULT (0) , bContinue BIT  NOT NULL  DEFAULT (0) , bDisabled BIT  NOT NULL  DEFAULT (0) CONSTRAINT [tblSchedules_PK] PRIMARY KEY NONCLUSTERED ( uilScheduleID ))",
						"CREATE TABLE tblScheduledItems (uilScheduledItemID INT  IDENTITY (1,1)  NOT NULL , bDisabled BIT  NOT NULL  DEFAULT (0) , eActionType SMALLINT  NOT NULL  DEFAULT (0) , sActionData NVARCHAR(255)  NULL  DEFAULT ('') , sActionParameters NVARCHAR(255)  NULL  DEFAULT ('') , dtLastRunDateTime DATETIME  NOT NULL  DEFAULT (GETDATE()) , sLastResult NVARCHAR(255)  NULL  DEFAULT ('') CONSTRAINT [tblScheduledItems_PK] PRIMARY KEY NONCLUSTERED ( uilScheduledItemID ))",
						"CREATE TABLE tblPartitions (uilPartitionID INT  IDENTITY (1,1)  NOT NULL , uilDeviceID INT  NOT NULL  DEFAULT (0) , uibPartitionNumber SMALLINT  NOT NULL  DEFAULT (0) , sPartitionName NVARCHAR(255)  NULL  DEFAULT ('') , eLoggingType SMALLINT  NOT NULL  DEFAULT (0) , uiwDataWidth SMALLINT  NOT NULL  DEFAULT (0) , uiwTimeInterval SMALLINT  NOT NULL  DEFAULT (0) , uiwNumDataBlocks SMALLINT  NOT NULL  DEFAULT (0) , uibDataInputPort SMALLINT  NOT NULL  DEFAULT (0) , uibExtRangeFactor SMALLINT  NOT NULL  DEFAULT (0) , eRecordingMode SMALLINT  NOT NULL  DEFAULT (0) , uibSlateStatus SMALLINT  NOT NULL  DEFAULT (0) , dtLastInterrogationTime DATETIME  NOT NULL  DEFAULT (GETDATE()) , dtLastStorageTime DATETIME  NOT NULL  DEFAULT (GETDATE()) , eReadingType SMALLINT  NOT NULL  DEFAULT (0) , sReadingType NVARCHAR(255)  NULL  DEFAULT ('') , dtTimePartitionCreated DATETIME  NOT NULL  DEFAULT (GETDATE()) , dtTimeTriggerEnabled DATETIME  NOT NULL  DEFAULT (GETDATE()) , uiwLastInterrogatedDataBlock SMALLINT  NOT NULL  DEFAULT (0) , dtTimeLastInterrogatedDataBloc DATETIME  NOT NULL  DEFAULT (GETDATE()) CONSTRAINT [tblPartitions_PK] PRIMARY KEY NONCLUSTERED ( uilPartitionID ))",
						"CREATE TABLE tblConfiguration (uilSourceID INT  NOT NULL  DEFAULT (0) , uiwConfigurationNumber SMALLINT  NOT NULL  DEFAULT (0) , sSiteName NVARCHAR(255)  NULL  DEFAULT ('') , sModuleName NVARCHAR(255)  NULL  DEFAULT ('') , uiwMaxInterval SMALLINT  NOT NULL  DEFAULT (0) , uiwDataTypesCount SMALLINT  NOT NULL  DEFAULT (0) )",
						"CREATE TABLE tblDescriptions (uilDeviceID INT  NOT NULL  DEFAULT (0) , eDescriptionType SMALLINT  NOT NULL  DEFAULT (0) , memoDescription NVARCHAR(4000)  NULL  DEFAULT ('') )",
						"CREATE TABLE tblDatabases (uilDatabaseNodeID INT  IDENTITY (1,1)  NOT NULL , uiwVersionNumber SMALLINT  NOT NULL  DEFAULT (0) , uiwOriginalVersionNumber SMALLINT  NOT NULL  DEFAULT (0) , bIsArchive BIT  NOT NULL  DEFAULT (0) , dtDatePopulated DATETIME  NOT NULL  DEFAULT (GETDATE()) , dtDateLastMaintenance DATETIME  NOT NULL  DEFAULT (GETDATE()) , sEffectiveBuildNumber NVARCHAR(255)  NULL , sStoredProcNumber NVARCHAR(255)  NULL CONSTRAINT [tblDatabases_PK] PRIMARY KEY NONCLUSTERED ( uilDatabaseNodeID ))",
						"CREATE TABLE tblSysProcs (uilSysProcID INT  IDENTITY (1,1)  NOT NULL , UnitID INT  NOT NULL  DEFAULT (0) , uiwOmegaSPID SMALLINT  NOT NULL  DEFAULT (0) , uiwOmegaSPQueueID SMALLINT  NOT NULL  DEFAULT (0) , sSysProcName NVARCHAR(255)  NULL  DEFAULT ('') , eSysProcType SMALLINT  NOT NULL  DEFAULT (0) , memoConfigFile IMAGE  NULL , memoCalibFile IMAGE  NULL , memoAuxDataFile IMAGE  NULL , bIsPresent BIT  NULL  DEFAULT (0) , PrimaryQual INT  NULL  DEFAULT (0) , SubQual INT  NULL  DEFAULT (0) CONSTRAINT [tblSysProcs_PK] PRIMARY KEY NONCLUSTERED ( uilSysProcID ))",
						"CREATE TABLE tblDataSets (uilDataSetID INT  IDENTITY (1,1)  NOT NULL , uilSysProcID INT  NOT NULL  DEFAULT (0) , uiwDataTypeID SMALLINT  NOT NULL  DEFAULT (0) , Resolution REAL  NOT NULL  DEFAULT (0.001) , SignificantDigits SMALLINT  NOT NULL  DEFAULT (6) CONSTRAINT [tblDataSets_PK] PRIMARY KEY NONCLUSTERED ( uilDataSetID ))",
						"CREATE TABLE tblElnonoQuantities (uilElnonoQuantityID INT  IDENTITY (1,1)  NOT NULL , uilGenericQuantityID INT  NOT NULL  DEFAULT (0) , sDescription NVARCHAR(255)  NULL  DEFAULT ('') , sAbbrDescription NVARCHAR(255)  NULL  DEFAULT ('') , IsPermanent BIT  NOT NULL  DEFAULT (0) CONSTRAINT [tblElnonoQuantities_PK] PRIMARY KEY NONCLUSTERED ( uilElnonoQuantityID ))",
						"CREATE TABLE tblPrimaryDevices (uilPrimaryDeviceID INT  IDENTITY (1,1)  NOT NULL , uilSysProcID INT  NOT NULL  DEFAULT (0) , sPrimaryDeviceName NVARCHAR(255)  NULL  DEFAULT ('') , eLevelUnits SMALLINT  NOT NULL  DEFAULT (0) , eFlowUnits SMALLINT  NOT NULL  DEFAULT (0) , eVolumeUnits SMALLINT  NOT NULL  DEFAULT (0) , eRainfallUnits SMALLINT  NOT NULL  DEFAULT (0) , eVelocityUnits SMALLINT  NOT NULL  DEFAULT (0) , eTemperatureUnits SMALLINT  NOT NULL  DEFAULT (0) , eDissolvedOUnits SMALLINT  NOT NULL  DEFAULT (0) , eConductivityUnits SMALLINT  NOT NULL  DEFAULT (0) , ePrimaryDevice SMALLINT  NOT NULL  DEFAULT (0) , ePrimaryDeviceType SMALLINT  NOT NULL  DEFAULT (0) , ePrimaryDeviceSize SMALLINT  NOT NULL  DEFAULT (0) , eUserEqLevelUnits SMALLINT  NOT NULL  DEFAULT (0) , eUserEqFlowUnits SMALLINT  NOT NULL  DEFAULT (0) , bDataPointSetFlag BIT  NOT NULL  DEFAULT (0) , uiwDataPointSetNumber SMALLINT  NOT NULL  DEFAULT (0) , dMaximumHead REAL  NOT NULL  DEFAULT (0) , dMaximumFlowCFS REAL  NOT NULL  DEFAULT (0) , dCrestLength REAL  NOT NULL  DEFAULT (0) , dPercentSlope REAL  NOT NULL  DEFAULT (0) , dPercentRoughness REAL  NOT NULL  DEFAULT (0) , dDiameter REAL  NOT NULL  DEFAULT (0) , dWidth REAL  NOT NULL  DEFAULT (0) , dTopWidth REAL  NOT NULL  DEFAULT (0) , dBottomWidth REAL  NOT NULL  DEFAULT (0) , dCoefficient1 REAL  NOT NULL  DEFAULT (0) , dPower1 REAL  NOT NULL  DEFAULT (0) , dCoefficient2 REAL  NOT NULL  DEFAULT (0) , dPower2 REAL  NOT NULL  DEFAULT (0) , dSiltLevel REAL  NOT NULL  DEFAULT (0) CONSTRAINT [tblPrimaryDevices_PK] PRIMARY KEY NONCLUSTERED ( uilPrimaryDeviceID ))",
						"CREATE TABLE tblDataPointsSets (uilDataPointsSetID INT  IDENTITY (1,1)  NOT NULL , uilPrimaryDeviceID INT  NOT NULL  DEFAULT (0) , uiwDataPointsSetNumber SMALLINT  NOT NULL  DEFAULT (0) , uiwNumberOfDataPoints SMALLINT  NOT NULL  DEFAULT (0) , bIsLevelToFlow BIT  NOT NULL  DEFAULT (0) , uilLevelUnitID INT  NOT NULL  DEFAULT (0) , uilDataUnitID INT  NOT NULL  DEFAULT (0) CONSTRAINT [tblDataPointsSets_PK] PRIMARY KEY NONCLUSTERED ( uilDataPointsSetID ))",
						"CREATE TABLE tblDataPoints (uilDataPointsSetID INT  NOT NULL  DEFAULT (0) , dLevelPoint REAL  NOT NULL  DEFAULT (0) , dDataPoint REAL  NOT NULL  DEFAULT (0) )",
						"CREATE TABLE tblErrorCodes (uibErrorCodeID SMALLINT  NOT NULL , sErrorCodeDescription NVARCHAR(255)  NULL  DEFAULT ('') CONSTRAINT [tblErrorCodes_PK] PRIMARY KEY NONCLUSTERED ( uibErrorCodeID ))",
						"CREATE TABLE tblGenericQuantities (uilGenericQuantityID INT  IDENTITY (1,1)  NOT NULL , sDescription NVARCHAR(255)  NULL  DEFAULT ('') , IsPermanent BIT  NOT NULL  DEFAULT (0) CONSTRAINT [tblGenericQuantities_PK] PRIMARY KEY NONCLUSTERED ( uilGenericQuantityID ))",
						"CREATE TABLE tblDataUnits (uilDataUnitID INT  IDENTITY (1,1)  NOT NULL , uilGenericQuantityID INT  NOT NULL  DEFAULT (0) , bStandard BIT  NOT NULL  DEFAULT (0) , sUnitsName NVARCHAR(255)  NULL  DEFAULT ('') , sAbbrUnitsName NVARCHAR(255)  NULL  DEFAULT ('') , dStdUnitMultiplier REAL  NOT NULL  DEFAULT (0) , dStdUnitOffset REAL  NOT NULL  DEFAULT (0) , IsPermanent BIT  NOT NULL  DEFAULT (0) CONSTRAINT [tblDataUnits_PK] PRIMARY KEY NONCLUSTERED ( uilDataUnitID ))",
						"CREATE  INDEX tblDevicestblPartitions ON tblPartitions ( uilDeviceID )",
						"CREATE  INDEX idx_tblConfiguration_sid_conf ON tblConfiguration ( uilSourceID, uiwConfigurationNumber )",
						"CREATE  INDEX IDXDataTypeID ON tblDataSets ( uiwDataTypeID )",
						"CREATE  INDEX IDXlSystemProcessID ON tblDataSets ( uilSysProcID )",
						"CREATE  INDEX IDXGenericQuantityID_tblElnonoQuantities ON tblElnonoQuantities ( uilGenericQuantityID )",
						"CREATE  INDEX idx_tblPrimaryDevices_uilSysProcID ON tblPrimaryDevices ( uilSysProcID )",
						"CREATE  INDEX idx_tblDataPointsSets_uilPrimaryDeviceID_uiwDataPointsSetNumber ON tblDataPointsSets ( uilPrimaryDeviceID, uiwDataPointsSetNumber )",
						"CREATE  INDEX idx_tblDataPointsSets_uilPrimaryDeviceID ON tblDataPointsSets ( uilPrimaryDeviceID )",
						"CREATE  INDEX idx_tblDataPoints_uilDataPointsSetID ON tblDataPoints ( uilDataPointsSetID )",
						"CREATE  INDEX IDXGenericQuantityID_tblDataUnits ON tblDataUnits ( uilGenericQuantityID )",
						"ALTER TABLE tblDataSets ADD CONSTRAINT tblDataSets_FK00 FOREIGN KEY ( [uilSysProcID] ) REFERENCES tblSysProcs ( uilSysProcID )",
						"ALTER TABLE tblElnonoQuantities ADD CONSTRAINT tblElnonoQuantities_FK00 FOREIGN KEY ( [uilGenericQuantityID] ) REFERENCES tblGenericQuantities ( uilGenericQuantityID )",
						"ALTER TABLE tblDataPointsSets ADD CONSTRAINT tblDataPointsSets_FK00 FOREIGN KEY ( [uilPrimaryDeviceID] ) REFERENCES tblPrimaryDevices ( uilPrimaryDeviceID )",
						"ALTER TABLE tblDataPoints ADD CONSTRAINT tblDataPoints_FK00 FOREIGN KEY ( [uilDataPointsSetID] ) REFERENCES tblDataPointsSets ( uilDataPointsSetID )",
						"ALTER TABLE tblDataUnits ADD CONSTRAINT tblDataUnits_FK00 FOREIGN KEY ( [uilGenericQuantityID] ) REFERENCES tblGenericQuantities ( uilGenericQuantityID )",
		};

		/// <summary>
		/// Returns the same array instance on every call, not a copy. The property has no setter,
		/// but the array's elements can still be written: a caller that assigns CreateSchema[0]
		/// changes the text that every later caller of this property reads. None of the statements
		/// checks whether its object already exists. Running the list against a database that
		/// already holds the schema therefore fails at the first entry, because tblLog is already
		/// there, and what happens to the remaining entries depends on how the caller handles that
		/// error.
		/// </summary>
		public static string[] CreateSchema { get { return createSchema; } }

		/// <summary>
		/// The drop order reverses the creation dependencies. Foreign keys go first, then indexes,
		/// then tables. SQL Server refuses to drop a table that a foreign key still references: for
		/// example, DROP TABLE tblGenericQuantities fails while tblDataUnits_FK00 exists, so
		/// removing all five constraints first lets the tables go in any order. Only the constraint
		/// drops are guarded. Each one looks the name up in dbo.sysobjects, checks OBJECTPROPERTY
		/// IsForeignKey = 1, and silently does nothing if the key is absent. Index drops use the
		/// table.index form, and neither they nor the table drops check for existence, so a missing
		/// object makes that one statement fail.
		/// </summary>
		private static readonly string[] dropSchema = {
						"if exists (select * from dbo.sysobjects where id = object_id(N'tblDataSets_FK00') and OBJECTPROPERTY(id, N'IsForeignKey') = 1) ALTER TABLE tblDataSets DROP CONSTRAINT tblDataSets_FK00",
						"if exists (select * from dbo.sysobjects where id = object_id(N'tblElnonoQuantities_FK00') and OBJECTPROPERTY(id, N'IsForeignKey') = 1) ALTER TABLE tblElnonoQuantities DROP CONSTRAINT tblElnonoQuantities_FK00",
						"if exists (select * from dbo.sysobjects where id = object_id(N'tblDataPointsSets_FK00') and OBJECTPROPERTY(id, N'IsForeignKey') = 1) ALTER TABLE tblDataPointsSets DROP CONSTRAINT tblDataPointsSets_FK00",
						"if exists (select * from dbo.sysobjects where id = object_id(N'tblDataPoints_FK00') and OBJECTPROPERTY(id, N'IsForeignKey') = 1) ALTER TABLE tblDataPoints DROP CONSTRAINT tblDataPoints_FK00",
						"if exists (select * from dbo.sysobjects where id = object_id(N'tblDataUnits_FK00') and OBJECTPROPERTY(id, N'IsForeignKey') = 1) ALTER TABLE tblDataUnits DROP CONSTRAINT tblDataUnits_FK00",
						"DROP INDEX tblPartitions.tblDevicestblPartitions",
						"DROP INDEX tblConfiguration.idx_tblConfiguration_sid_conf",
						"DROP INDEX tblDataSets.IDXDataTypeID",
						"DROP INDEX tblDataSets.IDXlSystemProcessID",
						"DROP INDEX tblElnonoQuantities.IDXGenericQuantityID_tblElnonoQuantities",
						"DROP INDEX tblPrimaryDevices.idx_tblPrimaryDevices_uilSysProcID",
						"DROP INDEX tblDataPointsSets.idx_tblDataPointsSets_uilPrimaryDeviceID_uiwDataPointsSetNumber",
						"DROP INDEX tblDataPointsSets.idx_tblDataPointsSets_uilPrimaryDeviceID",
						"DROP INDEX tblDataPoints.idx_tblDataPoints_uilDataPointsSetID",
						"DROP INDEX tblDataUnits.IDXGenericQuantityID_tblDataUnits",
						"DROP TABLE tblLog",
						"DROP TABLE tblAlarmGeneration",
						"DROP TABLE tblPacketInfo",
						"DROP TABLE tblAuthorization",
						"DROP TABLE tblSchedules",
						"DROP TABLE tblScheduledItems",
						"DROP TABLE tblPartitions",
						"DROP TABLE tblConfiguration",
						"DROP TABLE tblDescriptions",
						"DROP TABLE tblDatabases",
						"DROP TABLE tblSysProcs",
						"DROP TABLE tblDataSets",
						"DROP TABLE tblElnonoQuantities",
						"DROP TABLE tblPrimaryDevices",
						"DROP TABLE tblDataPointsSets",
						"DROP TABLE tblDataPoints",
						"DROP TABLE tblErrorCodes",
						"DROP TABLE tblGenericQuantities",
						"DROP TABLE tblDataUnits",
			};
		/// <summary>
		/// Like CreateSchema, this returns the shared array itself, so writes to its elements are
		/// seen by every later reader. The two lists hold 34 entries each, matched one for one by
		/// object. Running DropSchema and then CreateSchema gives the same structure again, but
		/// DROP TABLE discards every row, so all tables come back empty, and identity columns
		/// restart at 1. Tables are dropped in the same order they were created. That order only
		/// works because the foreign-key entries at the top of this list have already cleared every
		/// cross-table reference.
		/// </summary>
		public static string[] DropSchema { get { return dropSchema; } }
	}
}
