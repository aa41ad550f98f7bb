/*
 * Holds the SQL that adds and removes nineteen foreign-key constraints on an Access database, as
 * two parallel arrays of single statements. CreateSchema yields ALTER TABLE ... ADD CONSTRAINT
 * statements, and DropSchema yields DROP CONSTRAINT statements that use the same constraint names
 * in the same order. A caller runs each string in turn. The create list needs every referenced
 * table and key column to exist first. The drop list has no existence check, so running it when a
 * constraint is absent makes the database report an error.
 */
namespace DatabaseSchema
{
    public static class Schema7FK_AccessSchema
    {
        /// <summary>
        /// Each entry ties one column to a key column of another table, and seven entries point at
        /// tblModuleDevice.uilModuleDeviceID. Names are the table name plus _FK and two digits.
        /// tblData_FK01 and tblOriginalData_FK01 pair the local uibErrorCode with the differently
        /// named uibErrorCodeID. Adding or renaming an entry here needs the matching change in
        /// dropSchema.
        /// </summary>
        private static readonly string[] createSchema = new string[] { "ALTER TABLE tblDataTypes ADD CONSTRAINT tblDataTypes_FK00 FOREIGN KEY ( uilElnonoQuantityID ) REFERENCES tblElnonoQuantities ( uilElnonoQuantityID )", "ALTER TABLE tblSessions ADD CONSTRAINT tblSessions_FK01 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblModuleDevice ADD CONSTRAINT tblModuleDevice_FK01 FOREIGN KEY ( uilSiteID ) REFERENCES tblSites ( uilSiteID )", "ALTER TABLE tblDevices ADD CONSTRAINT tblDevices_FK00 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblModules ADD CONSTRAINT tblModules_FK00 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK00 FOREIGN KEY ( uiwDataTypeID ) REFERENCES tblDataTypes ( uiwDataTypeID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK01 FOREIGN KEY ( uibErrorCode ) REFERENCES tblErrorCodes ( uibErrorCodeID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK02 FOREIGN KEY ( uilSessionID ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblData ADD CONSTRAINT tblData_FK03 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK00 FOREIGN KEY ( uiwDataTypeID ) REFERENCES tblDataTypes ( uiwDataTypeID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK01 FOREIGN KEY ( uibErrorCode ) REFERENCES tblErrorCodes ( uibErrorCodeID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK02 FOREIGN KEY ( uilSessionID ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblOriginalData ADD CONSTRAINT tblOriginalData_FK03 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK00 FOREIGN KEY ( uiwEventTypeID ) REFERENCES tblEventTypes ( uiwEventTypeID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK01 FOREIGN KEY ( uilSessionID ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblEvents ADD CONSTRAINT tblEvents_FK02 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK00 FOREIGN KEY ( uiwEventTypeID ) REFERENCES tblEventTypes ( uiwEventTypeID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK01 FOREIGN KEY ( uilSessionID ) REFERENCES tblSessions ( uilSessionID )", "ALTER TABLE tblOriginalEvents ADD CONSTRAINT tblOriginalEvents_FK02 FOREIGN KEY ( uilModuleDeviceID ) REFERENCES tblModuleDevice ( uilModuleDeviceID )"     };
        /// <summary>
        /// Entry i drops the constraint that entry i of createSchema adds. Dropping one foreign key
        /// does not depend on any other, so this list can follow the create order rather than
        /// reverse it.
        /// </summary>
        private static readonly string[] dropSchema = new string[] { "ALTER TABLE tblDataTypes DROP CONSTRAINT tblDataTypes_FK00", "ALTER TABLE tblSessions DROP CONSTRAINT tblSessions_FK01", "ALTER TABLE tblModuleDevice DROP CONSTRAINT tblModuleDevice_FK01", "ALTER TABLE tblDevices DROP CONSTRAINT tblDevices_FK00", "ALTER TABLE tblModules DROP CONSTRAINT tblModules_FK00", "ALTER TABLE tblData DROP CONSTRAINT tblData_FK00", "ALTER TABLE tblData DROP CONSTRAINT tblData_FK01", "ALTER TABLE tblData DROP CONSTRAINT tblData_FK02", "ALTER TABLE tblData DROP CONSTRAINT tblData_FK03", "ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK00", "ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK01", "ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK02", "ALTER TABLE tblOriginalData DROP CONSTRAINT tblOriginalData_FK03", "ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK00", "ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK01", "ALTER TABLE tblEvents DROP CONSTRAINT tblEvents_FK02", "ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK00", "ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK01", "ALTER TABLE tblOriginalEvents DROP CONSTRAINT tblOriginalEvents_FK02"     };

        /// <summary>
        /// Returns the stored array itself, not a copy, so writing to an element changes the
        /// statements every later caller sees. The readonly modifier only stops the field from
        /// being reassigned.
        /// </summary>
        public static string[] CreateSchema
        {
            get
            {
                return createSchema;
            }
        }

        /// <summary>
        /// Hands out the stored drop array in the same way, so element writes by a caller persist
        /// for all callers.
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
