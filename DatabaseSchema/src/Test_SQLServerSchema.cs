/*
 * Holds the SQL Server DDL that creates and drops a TestDataTypes table with one column per basic
 * type.
 */
using System;

namespace DatabaseSchema
{
    public static class Test_SQLServerSchema
    {
        /// <summary>
        /// Same nine columns as the Access, Oracle and SQLite versions, mapped to BIT, REAL, IMAGE
        /// and NVARCHAR. IDENTITY (1,1) numbers ID from 1, and the primary key is NONCLUSTERED.
        /// </summary>
        private static readonly String[] createSchema = new String[]
        {
          @"CREATE TABLE TestDataTypes (ID INT  IDENTITY (1,1)  NOT NULL , BOOLFIELD1 BIT  NULL , BOOLFIELD2 BIT  NULL , INTFIELD INT  NULL , FLOATFIELD REAL  NULL , BLOBFIELD IMAGE  NULL , DATETIMEFIELD DATETIME  NULL , TEXTSMALLFIELD NVARCHAR(255)  NULL , TEXTBIGFIELD NVARCHAR(4000)  NULL CONSTRAINT [TestDataTypes_PK] PRIMARY KEY NONCLUSTERED ( ID ))"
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
