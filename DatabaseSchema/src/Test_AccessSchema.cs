/*
 * Provides the Microsoft Access DDL that creates and drops a single TestDataTypes table holding
 * one column of each basic type, exposed through two properties that return the shared static
 * arrays.
 */
using System;

namespace DatabaseSchema
{
    public static class Test_AccessSchema
    {
        /// <summary>
        /// AUTOINCREMENT numbers ID from 1, and the separate PRIMARY KEY clause makes it the key;
        /// YESNO, LONGBINARY and MEMO are the Access boolean, binary and long-text types.
        /// </summary>
        private static readonly String[] createSchema = new String[]
        {
          @"CREATE TABLE TestDataTypes (ID AUTOINCREMENT  NOT NULL , BOOLFIELD1 YESNO  NULL , BOOLFIELD2 YESNO  NULL , INTFIELD INTEGER  NULL , FLOATFIELD DOUBLE  NULL , BLOBFIELD LONGBINARY  NULL , DATETIMEFIELD DATETIME  NULL , TEXTSMALLFIELD TEXT(255)  NULL , TEXTBIGFIELD MEMO  NULL , PRIMARY KEY ( ID ))",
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
