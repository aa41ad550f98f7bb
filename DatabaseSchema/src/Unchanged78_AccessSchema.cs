namespace DatabaseSchema
{
	/// <summary>
	/// Holds the Jet SQL statements for the tables that schema 7 and schema 8 share, written for
	/// an Access database as Unchanged78_SQLServerSchema writes them for SQL Server. Jet accepts
	/// one statement per command, so the caller runs each entry on its own, in array order.
	/// </summary>
	public static class Unchanged78_AccessSchema
	{
		/// <summary>
		/// Tables come first, then indexes, then foreign keys. Each ADD CONSTRAINT needs both
		/// tables to exist, and every referenced column is its table's primary key, which Jet needs
		/// for a reference.
		/// </summary>
		private static readonly string[] createSchema = {
			"CREATE TABLE tblLog (uilNodeID AUTOINCREMENT  NOT NULL , eType SMALLINT  NOT NULL  DEFAULT 0 , eSubType SMALLINT  NOT NULL  DEFAULT 0 , eLogType SMALLINT  NOT NULL  DEFAULT 0 , sDescription MEMO  NULL  DEFAULT '' , dTimeStamp DATETIME  NOT NULL  DEFAULT date() , sUser TEXT(255)  NULL , PRIMARY KEY ( uilNodeID ))",
			"CREATE TABLE tblAlarmGeneration (eTimeSpan SMALLINT  NOT NULL  DEFAULT 0 , uilSiteID INTEGER  NOT NULL  DEFAULT 0 , bAlarmSent YESNO  NOT NULL  DEFAULT 0 )",
			"CREATE TABLE tblPacketInfo (dtTimeStamp DATETIME  NOT NULL , UnitID INTEGER  NOT NULL , uilNumOfPackets INTEGER  NOT NULL , uilNumOfBytes INTEGER  NOT NULL )",
			"CREATE TABLE tblAuthorization (sUserName TEXT(255)  NULL  DEFAULT '' , sInitials TEXT(255)  NULL  DEFAULT '' , sName TEXT(255)  NULL  DEFAULT '' , eRole SMALLINT  NOT NULL  DEFAULT 0 , sEmail TEXT(255)  NULL  DEFAULT '' , sSMSText TEXT(255)  NULL  DEFAULT '' , eLanguage SMALLINT  NOT NULL  DEFAULT 0 , sPassword TEXT(255)  NULL  DEFAULT '' )",
			"CREATE TABLE tblSchedules (uilScheduleID AUTOINCREMENT  NOT NULL , sScheduleName TEXT(255)  NOT NULL  DEFAULT '' , eRepeatInterval SMALLINT  NOT NULL  DEFAULT 0 , dtStart DATETIME  NOT NULL  DEFAULT date() , eDayOfWeek SMALLINT  NOT NULL  DEFAULT 0 , uiwMinutesAfterHour SMALLINT  NOT NULL  DEFAULT 0 , uibBitMappedDays SMALLINT  NOT NULL  DEFAULT 0 , uiwDayOfMonth SMALLINT  NOT NULL  DEFAULT 0 , uiwRetryCount SMALLINT  NOT NULL  DEFAULT 0 , uiwRetryInterval SMALLINT  NOT NULL  DEFAULT 0 , bContinue YESNO  NOT NULL  DEFAULT 0 , bDisabled YESNO  NOT NULL  DEFAULT 0 , PRIMARY KEY ( uilScheduleID ))",
			"CREATE TABLE tblScheduledItems (uilScheduledItemID AUTOINCREMENT  NOT NULL , bDisabled YESNO  NOT NULL  DEFAULT 0 , eActionType SMALLINT  NOT NULL  DEFAULT 0 , sActionData TEXT(255)  NULL  DEFAULT '' , sActionParameters TEXT(255)  NULL  DEFAULT '' , dtLastRunDateTime DATETIME  NOT NULL  DEFAULT date() , sLastResult TEXT(255)  NULL  DEFAULT '' , PRIMARY KEY ( uilScheduledItemID ))",
			"CREATE TABLE tblPartitions (uilPartitionID AUTOINCREMENT  NOT NULL , uilDeviceID INTEGER  NOT NULL  DEFAULT 0 , uibPartitionNumber SMALLINT  NOT NULL  DEFAULT 0 , sPartitionName TEXT(255)  NULL  DEFAULT '' , eLoggingType SMALLINT  NOT NULL  DEFAULT 0 , uiwDataWidth SMALLINT  NOT NULL  DEFAULT 0 , uiwTimeInterval SMALLINT  NOT NULL  DEFAULT 0 , uiwNumDataBlocks SMALLINT  NOT NULL  DEFAULT 0 , uibDataInputPort SMALLINT  NOT NULL  DEFAULT 0 , uibExtRangeFactor SMALLINT  NOT NULL  DEFAULT 0 , eRecordingMode SMALLINT  NOT NULL  DEFAULT 0 , uibSlateStatus SMALLINT  NOT NULL  DEFAULT 0 , dtLastInterrogationTime DATETIME  NOT NULL  DEFAULT date() , dtLastStorageTime DATETIME  NOT NULL  DEFAULT date() , eReadingType SMALLINT  NOT NULL  DEFAULT 0 , sReadingType TEXT(255)  NULL  DEFAULT '' , dtTimePartitionCreated DATETIME  NOT NULL  DEFAULT date() , dtTimeTriggerEnabled DATETIME  NOT NULL  DEFAULT date() , uiwLastInterrogatedDataBlock SMALLINT  NOT NULL  DEFAULT 0 , dtTimeLastInterrogatedDataBloc DATETIME  NOT NULL  DEFAULT date() , PRIMARY KEY ( uilPartitionID ))",
			"CREATE TABLE tblConfiguration (uilSourceID INTEGER  NOT NULL  DEFAULT 0 , uiwConfigurationNumber SMALLINT  NOT NULL  DEFAULT 0 , sSiteName TEXT(255)  NULL  DEFAULT '' , sModuleName TEXT(255)  NULL  DEFAULT '' , uiwMaxInterval SMALLINT  NOT NULL  DEFAULT 0 , uiwDataTypesCount SMALLINT  NOT NULL  DEFAULT 0 )",
			"CREATE TABLE tblDescriptions (uilDeviceID INTEGER  NOT NULL  DEFAULT 0 , eDescriptionType SMALLINT  NOT NULL  DEFAULT 0 , memoDescription MEMO  NULL  DEFAULT '' )",
			"CREATE TABLE tblDatabases (uilDatabaseNodeID AUTOINCREMENT  NOT NULL , uiwVersionNumber SMALLINT  NOT NULL  DEFAULT 0 , uiwOriginalVersionNumber SMALLINT  NOT NULL  DEFAULT 0 , bIsArchive YESNO  NOT NULL  DEFAULT 0 , dtDatePopulated DATETIME  NOT NULL  DEFAULT date() , dtDateLastMaintenance DATETIME  NOT NULL  DEFAULT date() , sEffectiveBuildNumber TEXT(255)  NULL , sStoredProcNumber TEXT(255)  NULL , PRIMARY KEY ( uilDatabaseNodeID ))",
			"CREATE TABLE tblSysProcs (uilSysProcID AUTOINCREMENT  NOT NULL , UnitID INTEGER  NOT NULL  DEFAULT 0 , uiwOmegaSPID SMALLINT  NOT NULL  DEFAULT 0 , uiwOmegaSPQueueID SMALLINT  NOT NULL  DEFAULT 0 , sSysProcName TEXT(255)  NULL  DEFAULT '' , eSysProcType SMALLINT  NOT NULL  DEFAULT 0 , memoConfigFile LONGBINARY  NULL , memoCalibFile LONGBINARY  NULL , memoAuxDataFile LONGBINARY  NULL , bIsPresent YESNO  NULL  DEFAULT 0 , PrimaryQual INTEGER  NULL  DEFAULT 0 , SubQual INTEGER  NULL  DEFAULT 0 , PRIMARY KEY ( uilSysProcID ))",
			"CREATE TABLE tblDataSets (uilDataSetID AUTOINCREMENT  NOT NULL , uilSysProcID INTEGER  NOT NULL  DEFAULT 0 , uiwDataTypeID SMALLINT  NOT NULL  DEFAULT 0 , Resolution DOUBLE  NOT NULL  DEFAULT 0.001 , SignificantDigits SMALLINT  NOT NULL  DEFAULT 6 , PRIMARY KEY ( uilDataSetID ))",
			"CREATE TABLE tblElnonoQuantities (uilElnonoQuantityID AUTOINCREMENT  NOT NULL , uilGenericQuantityID INTEGER  NOT NULL  DEFAULT 0 , sDescription TEXT(255)  NULL  DEFAULT '' , sAbbrDescription TEXT(255)  NULL  DEFAULT '' , IsPermanent YESNO  NOT NULL  DEFAULT 0 , PRIMARY KEY ( uilElnonoQuantityID ))",
			"CREATE TABLE tblPrimaryDevices (uilPrimaryDeviceID AUTOINCREMENT  NOT NULL , uilSysProcID INTEGER  NOT NULL  DEFAULT 0 , sPrimaryDeviceName TEXT(255)  NULL  DEFAULT '' , eLevelUnits SMALLINT  NOT NULL  DEFAULT 0 , eFlowUnits SMALLINT  NOT NULL  DEFAULT 0 , eVolumeUnits SMALLINT  NOT NULL  DEFAULT 0 , eRainfallUnits SMALLINT  NOT NULL  DEFAULT 0 , eVelocityUnits SMALLINT  NOT NULL  DEFAULT 0 , eTemperatureUnits SMALLINT  NOT NULL  DEFAULT 0 , eDissolvedOUnits SMALLINT  NOT NULL  DEFAULT 0 , eConductivityUnits SMALLINT  NOT NULL  DEFAULT 0 , ePrimaryDevice SMALLINT  NOT NULL  DEFAULT 0 , ePrimaryDeviceType SMALLINT  NOT NULL  DEFAULT 0 , ePrimaryDeviceSize SMALLINT  NOT NULL  DEFAULT 0 , eUserEqLevelUnits SMALLINT  NOT NULL  DEFAULT 0 , eUserEqFlowUnits SMALLINT  NOT NULL  DEFAULT 0 , bDataPointSetFlag YESNO  NOT NULL  DEFAULT 0 , uiwDataPointSetNumber SMALLINT  NOT NULL  DEFAULT 0 , dMaximumHead DOUBLE  NOT NULL  DEFAULT 0 , dMaximumFlowCFS DOUBLE  NOT NULL  DEFAULT 0 , dCrestLength DOUBLE  NOT NULL  DEFAULT 0 , dPercentSlope DOUBLE  NOT NULL  DEFAULT 0 , dPercentRoughness DOUBLE  NOT NULL  DEFAULT 0 , dDiameter DOUBLE  NOT NULL  DEFAULT 0 , dWidth DOUBLE  NOT NULL  DEFAULT 0 , dTopWidth DOUBLE  NOT NULL  DEFAULT 0 , dBottomWidth DOUBLE  NOT NULL  DEFAULT 0 , dCoefficient1 DOUBLE  NOT NULL  DEFAULT 0 , dPower1 DOUBLE  NOT NULL  DEFAULT 0 , dCoefficient2 DOUBLE  NOT NULL  DEFAULT 0 , dPower2 DOUBLE  NOT NULL  DEFAULT 0 , dSiltLevel DOUBLE  NOT NULL  DEFAULT 0 , PRIMARY KEY ( uilPrimaryDeviceID ))",
			"CREATE TABLE tblDataPointsSets (uilDataPointsSetID AUTOINCREMENT  NOT NULL , uilPrimaryDeviceID INTEGER  NOT NULL  DEFAULT 0 , uiwDataPointsSetNumber SMALLINT  NOT NULL  DEFAULT 0 , uiwNumberOfDataPoints SMALLINT  NOT NULL  DEFAULT 0 , bIsLevelToFlow YESNO  NOT NULL  DEFAULT 0 , uilLevelUnitID INTEGER  NOT NULL  DEFAULT 0 , uilDataUnitID INTEGER  NOT NULL  DEFAULT 0 , PRIMARY KEY ( uilDataPointsSetID ))",
			"CREATE TABLE tblDataPoints (uilDataPointsSetID INTEGER  NOT NULL  DEFAULT 0 , dLevelPoint DOUBLE  NOT NULL  DEFAULT 0 , dDataPoint DOUBLE  NOT NULL  DEFAULT 0 )",
			"CREATE TABLE tblErrorCodes (uibErrorCodeID SMALLINT  NOT NULL , sErrorCodeDescription TEXT(255)  NULL  DEFAULT '' , PRIMARY KEY ( uibErrorCodeID ))",
			"CREATE TABLE tblGenericQuantities (uilGenericQuantityID AUTOINCREMENT  NOT NULL , sDescription TEXT(255)  NULL  DEFAULT '' , IsPermanent YESNO  NOT NULL  DEFAULT 0 , PRIMARY KEY ( uilGenericQuantityID ))",
			"CREATE TABLE tblDataUnits (uilDataUnitID AUTOINCREMENT  NOT NULL , uilGenericQuantityID INTEGER  NOT NULL  DEFAULT 0 , bStandard YESNO  NOT NULL  DEFAULT 0 , sUnitsName TEXT(255)  NULL  DEFAULT '' , sAbbrUnitsName TEXT(255)  NULL  DEFAULT '' , dStdUnitMultiplier DOUBLE  NOT NULL  DEFAULT 0 , dStdUnitOffset DOUBLE  NOT NULL  DEFAULT 0 , IsPermanent YESNO  NOT NULL  DEFAULT 0 , PRIMARY KEY ( uilDataUnitID ))",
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
			"ALTER TABLE tblDataSets ADD CONSTRAINT tblDataSets_FK00 FOREIGN KEY ( uilSysProcID ) REFERENCES tblSysProcs ( uilSysProcID )",
			"ALTER TABLE tblElnonoQuantities ADD CONSTRAINT tblElnonoQuantities_FK00 FOREIGN KEY ( uilGenericQuantityID ) REFERENCES tblGenericQuantities ( uilGenericQuantityID )",
			"ALTER TABLE tblDataPointsSets ADD CONSTRAINT tblDataPointsSets_FK00 FOREIGN KEY ( uilPrimaryDeviceID ) REFERENCES tblPrimaryDevices ( uilPrimaryDeviceID )",
			"ALTER TABLE tblDataPoints ADD CONSTRAINT tblDataPoints_FK00 FOREIGN KEY ( uilDataPointsSetID ) REFERENCES tblDataPointsSets ( uilDataPointsSetID )",
			"ALTER TABLE tblDataUnits ADD CONSTRAINT tblDataUnits_FK00 FOREIGN KEY ( uilGenericQuantityID ) REFERENCES tblGenericQuantities ( uilGenericQuantityID )"
		};

		/// <summary>
		/// Returns the shared array itself, not a copy.
		/// </summary>
		public static string[] CreateSchema { get { return createSchema; } }

		/// <summary>
		/// Foreign keys are dropped first, then the indexes (Jet names the owning table in each
		/// DROP INDEX), then the tables.
		/// </summary>
		private static readonly string[] dropSchema = {
			"ALTER TABLE tblDataSets DROP CONSTRAINT tblDataSets_FK00",
			"ALTER TABLE tblElnonoQuantities DROP CONSTRAINT tblElnonoQuantities_FK00",
			"ALTER TABLE tblDataPointsSets DROP CONSTRAINT tblDataPointsSets_FK00",
			"ALTER TABLE tblDataPoints DROP CONSTRAINT tblDataPoints_FK00",
			"ALTER TABLE tblDataUnits DROP CONSTRAINT tblDataUnits_FK00",
			"DROP INDEX tblDevicestblPartitions ON tblPartitions",
			"DROP INDEX idx_tblConfiguration_sid_conf ON tblConfiguration",
			"DROP INDEX IDXDataTypeID ON tblDataSets",
			"DROP INDEX IDXlSystemProcessID ON tblDataSets",
			"DROP INDEX IDXGenericQuantityID_tblElnonoQuantities ON tblElnonoQuantities",
			"DROP INDEX idx_tblPrimaryDevices_uilSysProcID ON tblPrimaryDevices",
			"DROP INDEX idx_tblDataPointsSets_uilPrimaryDeviceID_uiwDataPointsSetNumber ON tblDataPointsSets",
			"DROP INDEX idx_tblDataPointsSets_uilPrimaryDeviceID ON tblDataPointsSets",
			"DROP INDEX idx_tblDataPoints_uilDataPointsSetID ON tblDataPoints",
			"DROP INDEX IDXGenericQuantityID_tblDataUnits ON tblDataUnits",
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
			"DROP TABLE tblDataUnits"
		};

		/// <summary>
		/// Returns the shared array itself, not a copy.
		/// </summary>
		public static string[] DropSchema { get { return dropSchema; } }
	}
}
