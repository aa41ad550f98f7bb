/*
 * Holds the SQL that adds and removes nineteen foreign-key constraints on an Oracle database, as
 * two parallel string arrays. The statement text matches the Access lists word for word. Each
 * string is one ALTER TABLE statement for a caller to run in sequence. Creating needs the
 * referenced tables and key columns to be in place, and existing rows must already satisfy each
 * key. Dropping has no guard, so a constraint that is already gone makes that statement fail.
 */
namespace DatabaseSchema
{
    public static class Schema7FK_OracleSchema
    {
        /// <summary>
        /// Oracle folds these unquoted table, column and constraint names to uppercase, so the
        /// names in dropSchema find these constraints whatever case is used. Seven keys reference
        /// tblModuleDevice. The error-code keys join uibErrorCode to uibErrorCodeID, where the two
        /// column names differ.
        /// </summary>
        private static readonly string[] createSchema = new string[] { "ALTER TABLE tblDataTypes ADD CONSTRAINT tblDataTypes_FK00 FOREIGN KEY ( uilElnonoQuantityID ) REFERENCES tblElnonoQuantities ( uilElnonoQuantityID )", "ALTER TABLE tblSessions ADD CONSTRAINT tblSessions_FK01 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblModuleDevice ADD CONSTRAINT tblModuleDevice_FK01 FOREIGN KEY ( uilSiteID ) REFERENCES tblSites ( uilSiteID )", "ALTER TABLE tblDevices ADD CONSTRAINT tblDevices_FK00 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblModules ADD CONSTRAINT tblModules_FK00 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK00 FOREIGN KEY ( uiwDataTypeID ) REFERENCES tblDataTypes ( uiwDataTypeID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK01 FOREIGN KEY ( uibErrorCode ) REFERENCES tblErrorCodes ( uibErrorCodeID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK02 FOREIGN KEY ( uilSessionID ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK03 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK00 FOREIGN KEY ( uiwDataTypeID ) REFERENCES tblDataTypes ( uiwDataTypeID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK01 FOREIGN KEY ( uibErrorCode ) REFERENCES tblErrorCodes ( uibErrorCodeID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK02 FOREIGN KEY ( uilSessionID ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK03 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK00 FOREIGN KEY ( uiwEventTypeID ) REFERENCES tblEventTypes ( uiwEventTypeID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK01 FOREIGN KEY ( uilSessionID ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK02 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK00 FOREIGN KEY ( uiwEventTypeID ) REFERENCES tblEventTypes ( uiwEventTypeID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK01 FOREIGN KEY ( uilSessionID ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK02 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )"     };
        /// <summary>
        /// Position i undoes position i of createSchema. No drop depends on another, so the list
        /// keeps the create order, and an edit to one array needs the matching edit in the other.
        /// </summary>
        private static readonly string[] dropSchema = new string[] { "ALTER TABLE tblDataTypes DROP CONSTRAINT tblDataTypes_FK00", "ALTER TABLE tblSessions DROP CONSTRAINT tblSessions_FK01", "ALTER TABLE tblModuleDevice DROP CONSTRAINT tblModuleDevice_FK01", "ALTER TABLE tblDevices DROP CONSTRAINT tblDevices_FK00", "ALTER TABLE tblModules DROP CONSTRAINT tblModules_FK00", "ALTER TABLE tblData DROP CONSTRAINT tblData_FK00", "ALTER TABLE tblData DROP CONSTRAINT tblData_FK01", "ALTER TABLE tblData DROP CONSTRAINT tblData_FK02", "ALTER TABLE tblData DROP CONSTRAINT tblData_FK03", "ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK00", "ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK01", "ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK02", "ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK03", "ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK00", "ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK01", "ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK02", "ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK00", "ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK01", "ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK02"     };

        /// <summary>
        /// Gives callers the stored array rather than a copy, so any element a caller overwrites
        /// stays changed for the life of the process.
        /// </summary>
        public static string[] CreateSchema
        {
            get
            {
                return createSchema;
            }
        }

        /// <summary>
        /// Like CreateSchema, returns the shared stored array for the drop statements.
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
