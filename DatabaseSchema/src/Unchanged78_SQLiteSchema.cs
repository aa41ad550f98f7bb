/*
 * Holds two fixed lists of SQLite statements: one builds a schema of 19 tables and 16 indexes, and
 * the other removes those same objects again. Nothing here opens a connection or runs SQL. The two
 * properties hand the arrays to a caller, which runs each string as a single statement, from first
 * to last. The lists are paired by name: each index and table that the first list creates is
 * dropped by the second, so adding, renaming or removing an object means editing both arrays
 * together. No statement uses IF NOT EXISTS or IF EXISTS, so running either list twice in a row
 * fails at its first statement.
 */
namespace DatabaseSchema
{
	/// <summary>
	/// The column types follow SQLite type affinity rather than strict typing. VARCHAR(255) and
	/// VARCHAR(4000) get TEXT affinity, and their lengths are not enforced, so a longer string is
	/// stored whole. FLOAT gets REAL affinity and DATETIME gets NUMERIC affinity. The many INTEGER
	/// flag columns that default to 0 hold 0 or 1 only by convention, because no CHECK clause
	/// limits them. A column declared NULL with no DEFAULT, such as sUser in tblLog, reads back as
	/// NULL when an insert leaves it out, while a column with DEFAULT ('') reads back as an empty
	/// string.
	/// </summary>
	public static class Unchanged78_SQLiteSchema
	{
		/// <summary>
		/// Statements run in array order, so every CREATE TABLE must stay ahead of the CREATE INDEX
		/// statements that name its table. SQLite rejects an index on a table that does not exist
		/// yet. A table may name a table created later in a FOREIGN KEY clause, as
		/// tblElnonoQuantities does with tblGenericQuantities, because SQLite checks that
		/// reference only when rows are written with foreign key enforcement on. Every
		/// AUTOINCREMENT key makes SQLite keep the sqlite_sequence table as well. DATETIME columns
		/// that default to CURRENT_DATE hold only the date as text, such as "2000-01-31", with no
		/// time of day. tblErrorCodes has a plain INTEGER PRIMARY KEY without AUTOINCREMENT, so its
		/// codes are set by whoever inserts the rows.
		/// </summary>
		private static readonly string[] createSchema = 
		{		
			"CREATE TABLE tblLog (uilNodeID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , eType INTEGER  NOT NULL  DEFAULT (0) , eSubType INTEGER  NOT NULL  DEFAULT (0) , eLogType INTEGER  NOT NULL  DEFAULT (0) , sDescription VARCHAR(4000)  NULL  DEFAULT ('') , dTimeStamp DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , sUser VARCHAR(255)  NULL )",
			"CREATE TABLE tblAlarmGeneration (eTimeSpan INTEGER  NOT NULL  DEFAULT (0) , uilSiteID INTEGER  NOT NULL  DEFAULT (0) , bAlarmSent INTEGER  NOT NULL  DEFAULT (0) )",
			"CREATE TABLE tblPacketInfo (dtTimeStamp DATETIME  NOT NULL , UnitID INTEGER  NOT NULL , uilNumOfPackets INTEGER  NOT NULL , uilNumOfBytes INTEGER  NOT NULL )",
			"CREATE TABLE tblAuthorization (sUserName VARCHAR(255)  NULL  DEFAULT ('') , sInitials VARCHAR(255)  NULL  DEFAULT ('') , sName VARCHAR(255)  NULL  DEFAULT ('') , eRole INTEGER  NOT NULL  DEFAULT (0) , sEmail VARCHAR(255)  NULL  DEFAULT ('') , sSMSText VARCHAR(255)  NULL  DEFAULT ('') , eLanguage INTEGER  NOT NULL  DEFAULT (0) , sPassword VARCHAR(255)  NULL  DEFAULT ('') )",
			"CREATE TABLE tblSchedules (uilScheduleID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , sScheduleName VARCHAR(255)  NOT NULL  DEFAULT ('') , eRepeatInterval INTEGER  NOT NULL  DEFAULT (0) , dtStart DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , eDayOfWeek INTEGER  NOT NULL  DEFAULT (0) , uiwMinutesAfterHour INTEGER  NOT NULL  DEFAULT (0) , uibBitMappedDays INTEGER  NOT NULL  DEFAULT (0) , uiwDayOfMonth INTEGER  NOT NULL  DEFAULT (0) , uiwRetryCount INTEGER  NOT NULL  DEFAULT (0) , uiwRetryInterval INTEGER  NOT NULL  DEFAULT (0) , bContinue INTEGER  NOT NULL  DEFAULT (0) , bDisabled INTEGER  NOT NULL  DEFAULT (0) )",
			"CREATE TABLE tblScheduledItems (uilScheduledItemID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , bDisabled INTEGER  NOT NULL  DEFAULT (0) , eActionType INTEGER  NOT NULL  DEFAULT (0) , sActionData VARCHAR(255)  NULL  DEFAULT ('') , sActionParameters VARCHAR(255)  NULL  DEFAULT ('') , dtLastRunDateTime DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , sLastResult VARCHAR(255)  NULL  DEFAULT ('') )",
			"CREATE TABLE tblPartitions (uilPartitionID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , uilDeviceID INTEGER  NOT NULL  DEFAULT (0) , uibPartitionNumber INTEGER  NOT NULL  DEFAULT (0) , sPartitionName VARCHAR(255)  NULL  DEFAULT ('') , eLoggingType INTEGER  NOT NULL  DEFAULT (0) , uiwDataWidth INTEGER  NOT NULL  DEFAULT (0) , uiwTimeInterval INTEGER  NOT NULL  DEFAULT (0) , uiwNumDataBlocks INTEGER  NOT NULL  DEFAULT (0) , uibDataInputPort INTEGER  NOT NULL  DEFAULT (0) , uibExtRangeFactor INTEGER  NOT NULL  DEFAULT (0) , eRecordingMode INTEGER  NOT NULL  DEFAULT (0) , uibSlateStatus INTEGER  NOT NULL  DEFAULT (0) , dtLastInterrogationTime DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , dtLastStorageTime DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , eReadingType INTEGER  NOT NULL  DEFAULT (0) , sReadingType VARCHAR(255)  NULL  DEFAULT ('') , dtTimePartitionCreated DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , dtTimeTriggerEnabled DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , uiwLastInterrogatedDataBlock INTEGER  NOT NULL  DEFAULT (0) , dtTimeLastInterrogatedDataBloc DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) )",
			"CREATE TABLE tblConfiguration (uilSourceID INTEGER  NOT NULL  DEFAULT (0) , uiwConfigurationNumber INTEGER  NOT NULL  DEFAULT (0) , sSiteName VARCHAR(255)  NULL  DEFAULT ('') , sModuleName VARCHAR(255)  NULL  DEFAULT ('') , uiwMaxInterval INTEGER  NOT NULL  DEFAULT (0) , uiwDataTypesCount INTEGER  NOT NULL  DEFAULT (0) )",
			"CREATE TABLE tblDescriptions (uilDeviceID INTEGER  NOT NULL  DEFAULT (0) , eDescriptionType INTEGER  NOT NULL  DEFAULT (0) , memoDescription VARCHAR(4000)  NULL  DEFAULT ('') )",
			"CREATE TABLE tblDatabases (uilDatabaseNodeID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , uiwVersionNumber INTEGER  NOT NULL  DEFAULT (0) , uiwOriginalVersionNumber INTEGER  NOT NULL  DEFAULT (0) , bIsArchive INTEGER  NOT NULL  DEFAULT (0) , dtDatePopulated DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , dtDateLastMaintenance DATETIME  NOT NULL  DEFAULT (CURRENT_DATE) , sEffectiveBuildNumber VARCHAR(255)  NULL , sStoredProcNumber VARCHAR(255)  NULL )",
			"CREATE TABLE tblSysProcs (uilSysProcID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , UnitID INTEGER  NOT NULL  DEFAULT (0) , uiwOmegaSPID INTEGER  NOT NULL  DEFAULT (0) , uiwOmegaSPQueueID INTEGER  NOT NULL  DEFAULT (0) , sSysProcName VARCHAR(255)  NULL  DEFAULT ('') , eSysProcType INTEGER  NOT NULL  DEFAULT (0) , memoConfigFile BLOB  NULL , memoCalibFile BLOB  NULL , memoAuxDataFile BLOB  NULL , bIsPresent INTEGER  NULL  DEFAULT (0) , PrimaryQual INTEGER  NULL  DEFAULT (0) , SubQual INTEGER  NULL  DEFAULT (0) )",
			"CREATE TABLE tblDataSets (uilDataSetID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , uilSysProcID INTEGER  NOT NULL  DEFAULT (0) , uiwDataTypeID INTEGER  NOT NULL  DEFAULT (0) , Resolution FLOAT  NOT NULL  DEFAULT (0.001) , SignificantDigits INTEGER  NOT NULL  DEFAULT (6) , FOREIGN KEY(uilSysProcID) REFERENCES tblSysProcs(uilSysProcID))",
		"CREATE TABLE tblElnonoQuantities (uilElnonoQuantityID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , uilGenericQuantityID INTEGER  NOT NULL  DEFAULT (0) , sDescription VARCHAR(255)  NULL  DEFAULT ('') , sAbbrDescription VARCHAR(255)  NULL  DEFAULT ('') , IsPermanent INTEGER  NOT NULL  DEFAULT (0) , FOREIGN KEY(uilGenericQuantityID) REFERENCES tblGenericQuantities(uilGenericQuantityID))",
		"CREATE TABLE tblPrimaryDevices (uilPrimaryDeviceID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , uilSysProcID INTEGER  NOT NULL  DEFAULT (0) , sPrimaryDeviceName VARCHAR(255)  NULL  DEFAULT ('') , eLevelUnits INTEGER  NOT NULL  DEFAULT (0) , eFlowUnits INTEGER  NOT NULL  DEFAULT (0) , eVolumeUnits INTEGER  NOT NULL  DEFAULT (0) , eRainfallUnits INTEGER  NOT NULL  DEFAULT (0) , eVelocityUnits INTEGER  NOT NULL  DEFAULT (0) , eTemperatureUnits INTEGER  NOT NULL  DEFAULT (0) , eDissolvedOUnits INTEGER  NOT NULL  DEFAULT (0) , eConductivityUnits INTEGER  NOT NULL  DEFAULT (0) , ePrimaryDevice INTEGER  NOT NULL  DEFAULT (0) , ePrimaryDeviceType INTEGER  NOT NULL  DEFAULT (0) , ePrimaryDeviceSize INTEGER  NOT NULL  DEFAULT (0) , eUserEqLevelUnits INTEGER  NOT NULL  DEFAULT (0) , eUserEqFlowUnits INTEGER  NOT NULL  DEFAULT (0) , bDataPointSetFlag INTEGER  NOT NULL  DEFAULT (0) , uiwDataPointSetNumber INTEGER  NOT NULL  DEFAULT (0) , dMaximumHead FLOAT  NOT NULL  DEFAULT (0) , dMaximumFlowCFS FLOAT  NOT NULL  DEFAULT (0) , dCrestLength FLOAT  NOT NULL  DEFAULT (0) , dPercentSlope FLOAT  NOT NULL  DEFAULT (0) , dPercentRoughness FLOAT  NOT NULL  DEFAULT (0) , dDiameter FLOAT  NOT NULL  DEFAULT (0) , dWidth FLOAT  NOT NULL  DEFAULT (0) , dTopWidth FLOAT  NOT NULL  DEFAULT (0) , dBottomWidth FLOAT  NOT NULL  DEFAULT (0) , dCoefficient1 FLOAT  NOT NULL  DEFAULT (0) , dPower1 FLOAT  NOT NULL  DEFAULT (0) , dCoefficient2 FLOAT  NOT NULL  DEFAULT (0) , dPower2 FLOAT  NOT NULL  DEFAULT (0) , dSiltLevel FLOAT  NOT NULL  DEFAULT (0) )",
		"CREATE TABLE tblDataPointsSets (uilDataPointsSetID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , uilPrimaryDeviceID INTEGER  NOT NULL  DEFAULT (0) , uiwDataPointsSetNumber INTEGER  NOT NULL  DEFAULT (0) , uiwNumberOfDataPoints INTEGER  NOT NULL  DEFAULT (0) , bIsLevelToFlow INTEGER  NOT NULL  DEFAULT (0) , uilLevelUnitID INTEGER  NOT NULL  DEFAULT (0) , uilDataUnitID INTEGER  NOT NULL  DEFAULT (0) , FOREIGN KEY(uilPrimaryDeviceID) REFERENCES tblPrimaryDevices(uilPrimaryDeviceID))",
		"CREATE TABLE tblDataPoints (uilDataPointsSetID INTEGER  NOT NULL  DEFAULT (0) , dLevelPoint FLOAT  NOT NULL  DEFAULT (0) , dDataPoint FLOAT  NOT NULL  DEFAULT (0) , FOREIGN KEY(uilDataPointsSetID) REFERENCES tblDataPointsSets(uilDataPointsSetID))",
		"CREATE TABLE tblErrorCodes (uibErrorCodeID INTEGER  NOT NULL  PRIMARY KEY , sErrorCodeDescription VARCHAR(255)  NULL  DEFAULT ('') )",
		"CREATE TABLE tblGenericQuantities (uilGenericQuantityID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , sDescription VARCHAR(255)  NULL  DEFAULT ('') , IsPermanent INTEGER  NOT NULL  DEFAULT (0) )",
		"CREATE TABLE tblDataUnits (uilDataUnitID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , uilGenericQuantityID INTEGER  NOT NULL  DEFAULT (0) , bStandard INTEGER  NOT NULL  DEFAULT (0) , sUnitsName VARCHAR(255)  NULL  DEFAULT ('') , sAbbrUnitsName VARCHAR(255)  NULL  DEFAULT ('') , dStdUnitMultiplier FLOAT  NOT NULL  DEFAULT (0) , dStdUnitOffset FLOAT  NOT NULL  DEFAULT (0) , IsPermanent INTEGER  NOT NULL  DEFAULT (0) , FOREIGN KEY(uilGenericQuantityID) REFERENCES tblGenericQuantities(uilGenericQuantityID))",
			
			"CREATE  INDEX IDXScheduleID ON tblSchedules ( uilScheduleID )",
			"CREATE  INDEX tblDevicestblPartitions ON tblPartitions ( uilDeviceID )",
			"CREATE  INDEX idx_tblConfiguration_sid_conf ON tblConfiguration ( uilSourceID, uiwConfigurationNumber )",
			"CREATE  INDEX idx_tblSysProcs_ID ON tblSysProcs ( uilSysProcID )",
			"CREATE  INDEX idx_tblDataSets_ID ON tblDataSets ( uilDataSetID )",
			"CREATE  INDEX IDXDataTypeID ON tblDataSets ( uiwDataTypeID )",
			"CREATE  INDEX IDXlSystemProcessID ON tblDataSets ( uilSysProcID )",
			"CREATE  INDEX idx_tblElnonoQuantities_ID ON tblElnonoQuantities ( uilElnonoQuantityID )",
			"CREATE  INDEX IDXGenericQuantityID_tblElnonoQuantities ON tblElnonoQuantities ( uilGenericQuantityID )",
			"CREATE  INDEX idx_tblPrimaryDevices_ID ON tblPrimaryDevices ( uilPrimaryDeviceID )",
			"CREATE  INDEX idx_tblPrimaryDevices_uilSysProcID ON tblPrimaryDevices ( uilSysProcID )",
			"CREATE  INDEX idx_tblDataPointsSets_uilPrimaryDeviceID_uiwDataPointsSetNumber ON tblDataPointsSets ( uilPrimaryDeviceID, uiwDataPointsSetNumber )",
			"CREATE  INDEX idx_tblDataPointsSets_uilPrimaryDeviceID ON tblDataPointsSets ( uilPrimaryDeviceID )",
			"CREATE  INDEX idx_tblDataPoints_uilDataPointsSetID ON tblDataPoints ( uilDataPointsSetID )",
			"CREATE  INDEX tblGenericQuantities_ID ON tblGenericQuantities ( uilGenericQuantityID )",
			"CREATE  INDEX IDXGenericQuantityID_tblDataUnits ON tblDataUnits ( uilGenericQuantityID )"
		};
		/// <summary>
		/// Every index is dropped before any table, and that order matters. Dropping a table in
		/// SQLite also removes its indexes, so a DROP INDEX run after its table is gone would fail
		/// with no such index. Each statement fails when its object is missing, for example on a
		/// database where the create list stopped partway. DROP TABLE also discards every row of
		/// the table, so running this list and then the create list gives an empty schema rather
		/// than carrying data across. The array holds 35 strings: 16 DROP INDEX at positions 0 to
		/// 15, then 19 DROP TABLE at 16 to 34.
		/// </summary>
		private static readonly string[] dropSchema = 
		{
			"DROP INDEX IDXScheduleID", 
			"DROP INDEX tblDevicestblPartitions", 
			"DROP INDEX idx_tblConfiguration_sid_conf", 
			"DROP INDEX idx_tblSysProcs_ID", 
			"DROP INDEX idx_tblDataSets_ID", 
			"DROP INDEX IDXDataTypeID", 
			"DROP INDEX IDXlSystemProcessID", 
			"DROP INDEX idx_tblElnonoQuantities_ID", 
			"DROP INDEX IDXGenericQuantityID_tblElnonoQuantities", 
			"DROP INDEX idx_tblPrimaryDevices_ID", 
			"DROP INDEX idx_tblPrimaryDevices_uilSysProcID", 
			"DROP INDEX idx_tblDataPointsSets_uilPrimaryDeviceID_uiwDataPointsSetNumber", 
			"DROP INDEX idx_tblDataPointsSets_uilPrimaryDeviceID", 
			"DROP INDEX idx_tblDataPoints_uilDataPointsSetID", 
			"DROP INDEX tblGenericQuantities_ID", 
			"DROP INDEX IDXGenericQuantityID_tblDataUnits", 
			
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
		/// Returns the create statements in the order they must run. The array holds 35 strings: 19
		/// CREATE TABLE at positions 0 to 18, then 16 CREATE INDEX at 19 to 34. The two-column
		/// indexes, such as the one on tblConfiguration over uilSourceID and
		/// uiwConfigurationNumber, can serve a lookup on the first column alone or on both columns
		/// together, because SQLite uses a multi-column index from its leftmost column onward. A
		/// lookup on uiwConfigurationNumber alone cannot use that index and scans the table
		/// instead.
		/// </summary>
		public static string[] CreateSchema {
			// The getter hands out the field itself, not a copy. readonly only fixes which array
			// the field points to, not the array's contents, so a caller that writes into an
			// element changes the statement that every later caller of CreateSchema receives for
			// the rest of the process.
			get { return createSchema; }
		}

		/// <summary>
		/// Returns the drop statements for removing the whole schema that CreateSchema builds, with
		/// indexes first and tables after. Run against a database built from the create list, it
		/// removes all 35 objects that list made. The sqlite_sequence table, which SQLite adds for
		/// the AUTOINCREMENT keys, is not named in this list, so it stays behind after the tables
		/// are gone.
		/// </summary>
		public static string[] DropSchema {
			// Like CreateSchema, this getter gives out the one shared array rather than a copy, so
			// callers read its elements and leave them unchanged.
			get { return dropSchema; }
		}

	}
}
