/*
 * Gives the SQLite DDL to create and drop a TestDataTypes table with one column per basic type.
 */
using System;

namespace DatabaseSchema
{
    public static class Test_SQLiteSchema
    {
        /// <summary>
        /// INTEGER PRIMARY KEY AUTOINCREMENT makes ID the SQLite row id and stops a deleted ID from
        /// being reused. Booleans are plain INTEGER columns, and SQLite does not enforce the
        /// VARCHAR lengths.
        /// </summary>
        private static readonly String[] createSchema = new String[]
        {
          @"CREATE TABLE TestDataTypes (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , BOOLFIELD1 INTEGER  NULL , BOOLFIELD2 INTEGER  NULL , INTFIELD INTEGER  NULL , FLOATFIELD FLOAT  NULL , BLOBFIELD BLOB  NULL , DATETIMEFIELD DATETIME  NULL , TEXTSMALLFIELD VARCHAR(255)  NULL , TEXTBIGFIELD VARCHAR(4000)  NULL )"
        };

        private static readonly String[] dropSchema = new String[]
        {
          @"DROP TABLE TestDataTypes"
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
