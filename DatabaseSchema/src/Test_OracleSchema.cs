/*
 * Supplies the Oracle DDL to create and remove a TestDataTypes table with one column per basic
 * type.
 */
using System;

namespace DatabaseSchema
{
    public static class Test_OracleSchema
    {
        /// <summary>
        /// The statements must run in this order: the table first, then ALTER TABLE adds the
        /// primary key to it. ID has no auto-numbering in the column itself, so its values come
        /// from TestDataTypes_SEQ, which yields 1, 2, 3. Booleans are stored as NUMBER(1,0).
        /// </summary>
        private static readonly String[] createSchema = new String[]
        {
          @"CREATE TABLE TestDataTypes (ID NUMBER (10,0)  NOT NULL , BOOLFIELD1 NUMBER(1,0)  NULL , BOOLFIELD2 NUMBER(1,0)  NULL , INTFIELD NUMBER (10,0)  NULL , FLOATFIELD FLOAT(24)  NULL , BLOBFIELD BLOB  NULL , DATETIMEFIELD TIMESTAMP(3)  NULL , TEXTSMALLFIELD VARCHAR2(255)  NULL , TEXTBIGFIELD VARCHAR2(4000)  NULL )",
          @"ALTER TABLE TestDataTypes ADD ( CONSTRAINT TestDataTypes_PK PRIMARY KEY ( ID) )",
          @"CREATE SEQUENCE TestDataTypes_SEQ START WITH 1 INCREMENT BY 1"
        };

        /// <summary>
        /// The sequence needs its own DROP because it is a separate Oracle object that dropping the
        /// table leaves in place.
        /// </summary>
        private static readonly String[] dropSchema = new String[]
        {
          @"DROP TABLE TestDataTypes",
          @"DROP SEQUENCE TestDataTypes_SEQ"
        };

        public static String[] CreateSchema
        {
            get { return createSchema; }
        }

        public static String[] DropSchema
        {
            get { return dropSchema; }
        }
    }
}
