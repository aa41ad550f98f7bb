/*
 * Defines paired test and fix operations for two database checks: the data types, and the
 * Notifications table. Each pair shares one code ("CDT" or "CNO") and hands the real work to its
 * base class. The data-type pair calls the inherited Verify, and the Notifications pair calls the
 * inherited MissingTable. Each Run returns true on success and false on failure.
 */
using System;

using LorsaNor;
using Utility;

namespace DBAnalyzer8Lib
{
    // This checks that the database has proper data types

    public class Operation_CheckDataTypes_Test : Operation_CheckDataTypes, IOperation
    {
        public Operation_CheckDataTypes_Test()
            : base("CDT", "Confirm that database contains all Elnono data types")
        {
        }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            try
            {
                // This differs from the fix run only in passing true as the third argument to
                // Verify.
                return Verify(conn, log, true);
            }
            catch (Exception x)
            {
                // The short message goes to the operation's log, and the full exception goes to
                // the static Utility.Logger.
                log.Log("Error: " + x.Message);
                Utility.Logger.LogError(x);
                return false;
            }
        }
    }

    // This fixes database data types

    public class Operation_CheckDataTypes_Fix : Operation_CheckDataTypes, IOperation
    {
        public Operation_CheckDataTypes_Fix()
            : base("CDT", "Add missing Elnono data types")
        {
        }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            try
            {
                // Passing false to Verify is the only difference from the test run.
                return Verify(conn, log, false);
            }
            catch (Exception x)
            {
                log.Log("Error: " + x.Message);
                Utility.Logger.LogError(x);
                return false;
            }
        }
    }

    // This checks that the Notifications table exists

    public class Operation_CheckNotifications_Test : Operation_CheckNotifications, IOperation
    {
        public Operation_CheckNotifications_Test()
            : base("CNO", "Confirm that the Notifications table exists")
        {
        }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            // There is no try/catch here, so an exception from MissingTable reaches the caller
            // instead of becoming false.
            return !this.MissingTable(conn);
        }
    }

    // This creates the Notification table if it doesn't exist

    public class Operation_CheckNotifications_Fix : Operation_CheckNotifications, IOperation
    {
        public Operation_CheckNotifications_Fix()
            : base("CNO", "If missing, add the Notifications table")
        {
        }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            // A table that already exists counts as success, so running the fix again issues no
            // second CREATE.
            if (!this.MissingTable(conn))
            {
                return true;
            }

            // The statement text is kept outside the try so the catch can report which statement
            // failed.
            string createCommand = "";
            try
            {
                // A database type with no case below runs no statement, and the method still
                // returns true.
                switch (conn.DatabaseType)
                {
                    case DatabaseType.SQLServer:
                        createCommand = "CREATE TABLE Notifications (ID INT  IDENTITY (1,1)  NOT NULL , NotificationTime DATETIME  NOT NULL , NotificationGroup INT  NOT NULL , Details IMAGE  NULL CONSTRAINT [Notifications_PK] PRIMARY KEY NONCLUSTERED ( ID ))";
                        conn.CreateSQLCommand(createCommand).ExecuteNonQuery(null);
                        break;

                    case DatabaseType.SQLite:
                        createCommand = "CREATE TABLE Notifications (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , NotificationTime DATETIME  NOT NULL , NotificationGroup INTEGER  NOT NULL , Details BLOB  NULL )";
                        conn.CreateSQLCommand(createCommand).ExecuteNonQuery(null);
                        break;

                    case DatabaseType.Access:
                        createCommand = "CREATE TABLE Notifications (ID AUTOINCREMENT  NOT NULL , NotificationTime DATETIME  NOT NULL , NotificationGroup INTEGER  NOT NULL , Details LONGBINARY  NULL , PRIMARY KEY ( ID ))";
                        conn.CreateSQLCommand(createCommand).ExecuteNonQuery(null);
                        break;

                    // Oracle gets no auto-increment column here: the primary key is added in a
                    // second statement, and IDs come from the separate Notifications_SEQ sequence.
                    // If a later statement fails, the earlier ones have already run.
                    case DatabaseType.Oracle:
                        createCommand = "CREATE TABLE Notifications (ID NUMBER (10,0)  NOT NULL , NotificationTime TIMESTAMP(3)  NOT NULL , NotificationGroup NUMBER (10,0)  NOT NULL , Details BLOB  NULL )";
                        conn.CreateSQLCommand(createCommand).ExecuteNonQuery(null);
                        createCommand = "ALTER TABLE Notifications ADD ( CONSTRAINT Notifications_PK PRIMARY KEY ( ID) )";
                        conn.CreateSQLCommand(createCommand).ExecuteNonQuery(null);
                        createCommand = "CREATE SEQUENCE Notifications_SEQ START WITH 1 INCREMENT BY 1";
                        conn.CreateSQLCommand(createCommand).ExecuteNonQuery(null);
                        break;

                }
            }
            catch (Exception x)
            {
                // Unlike the data-type operations, this logs only to the operation's log, and the
                // message includes the statement that failed.
                log.Log("Cannot execute: " + createCommand + " [" + x.Message + "]");
                return false;
            }

            return true;
        }
    }
}
