/*
 * Holds the Transact-SQL that adds and removes nineteen foreign-key constraints on a SQL Server
 * database, as two parallel arrays. Create statements match the other databases' lists except that
 * each local column name sits in square brackets. Each drop statement is wrapped in an existence
 * test, so the drop list can be run against a database where some or all of the keys are missing.
 * A caller runs the strings one by one. The create list still fails if a referenced table or
 * column is absent or if a constraint name is already taken.
 */
namespace DatabaseSchema
{
    public static class Schema7FK_SQLServerSchema
    {
        /// <summary>
        /// Only the column in FOREIGN KEY ( ... ) is bracketed, and the referenced column after
        /// REFERENCES is not. Both forms name the same column, since brackets only delimit an
        /// identifier. For example, tblData_FK01 makes tblData.uibErrorCode refer to
        /// tblErrorCodes.uibErrorCodeID. Seven entries refer to tblModuleDevice.uilModuleDeviceID.
        /// Constraint names here must stay identical to the names tested and dropped in dropSchema.
        /// </summary>
        private static readonly string[] createSchema = new string[] { "ALTER TABLE tblDataTypes ADD CONSTRAINT tblDataTypes_FK00 FOREIGN KEY ( [uilElnonoQuantityID] ) REFERENCES tblElnonoQuantities ( uilElnonoQuantityID )", "ALTER TABLE tblSessions ADD CONSTRAINT tblSessions_FK01 FOREIGN KEY ( [uilModuleDeviceID] ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblModuleDevice ADD CONSTRAINT tblModuleDevice_FK01 FOREIGN KEY ( [uilSiteID] ) REFERENCES tblSites ( uilSiteID )", "ALTER TABLE tblDevices ADD CONSTRAINT tblDevices_FK00 FOREIGN KEY ( [uilModuleDeviceID] ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblModules ADD CONSTRAINT tblModules_FK00 FOREIGN KEY ( [uilModuleDeviceID] ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK00 FOREIGN KEY ( [uiwDataTypeID] ) REFERENCES tblDataTypes ( uiwDataTypeID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK01 FOREIGN KEY ( [uibErrorCode] ) REFERENCES tblErrorCodes ( uibErrorCodeID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK02 FOREIGN KEY ( [uilSessionID] ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK03 FOREIGN KEY ( [uilModuleDeviceID] ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK00 FOREIGN KEY ( [uiwDataTypeID] ) REFERENCES tblDataTypes ( uiwDataTypeID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK01 FOREIGN KEY ( [uibErrorCode] ) REFERENCES tblErrorCodes ( uibErrorCodeID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK02 FOREIGN KEY ( [uilSessionID] ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK03 FOREIGN KEY ( [uilModuleDeviceID] ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK00 FOREIGN KEY ( [uiwEventTypeID] ) REFERENCES tblEventTypes ( uiwEventTypeID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK01 FOREIGN KEY ( [uilSessionID] ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK02 FOREIGN KEY ( [uilModuleDeviceID] ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK00 FOREIGN KEY ( [uiwEventTypeID] ) REFERENCES tblEventTypes ( uiwEventTypeID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK01 FOREIGN KEY ( [uilSessionID] ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK02 FOREIGN KEY ( [uilModuleDeviceID] ) REFERENCES tblModuleDevice ( uilModuleDeviceID )"     };
        /// <summary>
        /// Each entry looks the constraint name up in dbo.sysobjects through object_id. It drops
        /// the constraint only if a row exists and OBJECTPROPERTY marks that object as a foreign
        /// key. For example, when tblData_FK02 is absent, object_id returns NULL, the exists test
        /// is false, and the ALTER TABLE is skipped without error. The N prefix makes the names
        /// Unicode literals, and the backslash-quote pairs are just C# escapes for single quotes.
        /// Entry i undoes entry i of createSchema, in the same order.
        /// </summary>
        private static readonly string[] dropSchema = new string[] { "if exists (select * from dbo.sysobjects where id = object_id(N\'tblDataTypes_FK00\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblDataTypes DROP CONSTRAINT tblDataTypes_FK00", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblSessions_FK01\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblSessions DROP CONSTRAINT tblSessions_FK01", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblModuleDevice_FK01\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblModuleDevice DROP CONSTRAINT tblModuleDevice_FK01", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblDevices_FK00\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblDevices DROP CONSTRAINT tblDevices_FK00", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblModules_FK00\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblModules DROP CONSTRAINT tblModules_FK00", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblData_FK00\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblData DROP CONSTRAINT tblData_FK00", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblData_FK01\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblData DROP CONSTRAINT tblData_FK01", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblData_FK02\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblData DROP CONSTRAINT tblData_FK02", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblData_FK03\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblData DROP CONSTRAINT tblData_FK03", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblOriginalData_FK00\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK00", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblOriginalData_FK01\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK01", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblOriginalData_FK02\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK02", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblOriginalData_FK03\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK03", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblEvents_FK00\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK00", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblEvents_FK01\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK01", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblEvents_FK02\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK02", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblOriginalEvents_FK00\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK00", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblOriginalEvents_FK01\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK01", "if exists (select * from dbo.sysobjects where id = object_id(N\'tblOriginalEvents_FK02\') and OBJECTPROPERTY(id, N\'IsForeignKey\') = 1) ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK02"     };

        /// <summary>
        /// Returns the stored array itself, so a caller that overwrites an element changes the
        /// statements for every later caller.
        /// </summary>
        public static string[] CreateSchema
        {
            get
            {
                return createSchema;
            }
        }

        /// <summary>
        /// Returns the shared guarded drop array in the same way, with no copy made.
        /// </summary>
        public static string[] DropSchema
        {
            get
            {
                return dropSchema;
            }
        }
    }
}
