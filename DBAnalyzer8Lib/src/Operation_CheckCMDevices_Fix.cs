/*
 * Rebuilds the CMDevices table when the inherited MissingTable check returns true. It returns true
 * when nothing needs doing or when creation succeeds. Run first drops any table of that name and
 * ignores a failure there. It then issues the CREATE TABLE for the connection's database dialect;
 * Oracle needs further statements afterwards for its primary key, a sequence and the column
 * defaults. sSQLStatement always holds the statement last attempted, so a failure is logged with
 * the exact SQL that broke and Run returns false.
 */
using LorsaNor;
using System;
using Utility;

namespace DBAnalyzer8Lib {
  public class Operation_CheckCMDevices_Fix : Operation_CheckCMDevices, IOperation {

    public Operation_CheckCMDevices_Fix()
      : base("CCM", "Create the CMDevices table if it is missing") { }

    public bool Run(IDatabaseConnection conn, Logger log) {

      // A false result means the table is judged present, so the fix reports success without
      // touching the database.
      if (! MissingTable(conn, log) )
        return true;

      //Drop the table
      try {
        // Clears any leftover table with this name so the CREATE TABLE below cannot clash with it;
        // when no such table exists the DROP fails, and that error is only logged while execution
        // continues.
        conn.CreateSQLCommand("DROP TABLE CMDevices").ExecuteNonQuery(null);
      }
      catch( Exception ex ) {
        // Drop errors go to the static Utility.Logger, not to the log parameter that the creation
        // step below writes to.
        Utility.Logger.LogError(ex);
      }

      // Create the CMDevices table

      string sSQLStatement = "";
      // Nothing here wraps the steps in a transaction, so if a later statement throws, earlier
      // ones stay applied; for Oracle that can leave the table created without its key, its
      // sequence or some of its defaults.
      try {
        // A DatabaseType with no case here runs no statement, and Run still returns true with the
        // table not created.
        switch (conn.DatabaseType) {
          // Access uses AUTOINCREMENT for ID and declares the primary key inline; CloneFile is
          // LONGBINARY, where the other dialects use BLOB or IMAGE.
          case DatabaseType.Access:
            sSQLStatement = "CREATE TABLE CMDevices (ID AUTOINCREMENT  NOT NULL , UnitID INTEGER  NOT NULL  DEFAULT 0 , ModuleName TEXT(255)  NULL  DEFAULT '' , SerialNumber TEXT(255)  NULL  DEFAULT '' , ModelNumber TEXT(255)  NULL  DEFAULT '' , ModelName TEXT(255)  NULL  DEFAULT '' , MajorSoftwareRevision SMALLINT  NOT NULL  DEFAULT 0 , MinorSoftwareRevision SMALLINT  NOT NULL  DEFAULT 0 , MicroSoftwareRevision INTEGER  NOT NULL  DEFAULT 0 , MajorBootCodeRevision SMALLINT  NOT NULL  DEFAULT 0 , MinorBootCodeRevision SMALLINT  NOT NULL  DEFAULT 0 , MicroBootCodeRevision INTEGER  NOT NULL  DEFAULT 0 , HardwareRev TEXT(255)  NULL  DEFAULT '' , LastInterrogationTime DATETIME  NULL , CloneFile LONGBINARY  NULL , PhoneNumber TEXT(255)  NULL  DEFAULT '' , CommPort INTEGER  NOT NULL  DEFAULT 0 , CommPortType SMALLINT  NOT NULL  DEFAULT 0 , BaudRate INTEGER  NOT NULL  DEFAULT 0 , ModemName TEXT(255)  NULL  DEFAULT '' , TCPAddress TEXT(255)  NULL  DEFAULT '' , TCPPort INTEGER  NULL  DEFAULT 0 , PRIMARY KEY ( ID ))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);
            break;
          case DatabaseType.Oracle:
            // Oracle's CREATE carries no DEFAULT clauses and no key; the statements that follow
            // add both and must run after this one because they alter the new table.
            sSQLStatement = "CREATE TABLE CMDevices (ID NUMBER (10,0)  NOT NULL , UnitID NUMBER (10,0)  NOT NULL , ModuleName VARCHAR2(255)  NULL , SerialNumber VARCHAR2(255)  NULL , ModelNumber VARCHAR2(255)  NULL , ModelName VARCHAR2(255)  NULL , MajorSoftwareRevision NUMBER (5,0)  NOT NULL , MinorSoftwareRevision NUMBER (5,0)  NOT NULL , MicroSoftwareRevision NUMBER (10,0)  NOT NULL , MajorBootCodeRevision NUMBER (5,0)  NOT NULL , MinorBootCodeRevision NUMBER (5,0)  NOT NULL , MicroBootCodeRevision NUMBER (10,0)  NOT NULL , HardwareRev VARCHAR2(255)  NULL , LastInterrogationTime TIMESTAMP(3)  NULL , CloneFile BLOB  NULL , PhoneNumber VARCHAR2(255)  NULL , CommPort NUMBER (10,0)  NOT NULL , CommPortType NUMBER (5,0)  NOT NULL , BaudRate NUMBER (10,0)  NOT NULL , ModemName VARCHAR2(255)  NULL , TCPAddress VARCHAR2(255)  NULL , TCPPort NUMBER (10,0)  NULL )";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices ADD ( CONSTRAINT CMDevices_PK PRIMARY KEY ( ID) )";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            // The sequence starts at 1 and steps by 1, but nothing here ties it to ID, which is
            // NOT NULL with no default, so every insert has to supply ID itself.
            sSQLStatement = "CREATE SEQUENCE CMDevices_SEQ START WITH 1 INCREMENT BY 1";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            // Each MODIFY gives one column the default the other dialects declare inline, 0 for
            // numbers and an empty string for text; LastInterrogationTime and CloneFile get none,
            // as in every other dialect.
            sSQLStatement = "ALTER TABLE CMDevices MODIFY (UnitID DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (ModuleName DEFAULT (''))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (SerialNumber DEFAULT (''))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (ModelNumber DEFAULT (''))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (ModelName DEFAULT (''))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (MajorSoftwareRevision DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (MinorSoftwareRevision DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (MicroSoftwareRevision DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (MajorBootCodeRevision DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (MinorBootCodeRevision DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (MicroBootCodeRevision DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (HardwareRev DEFAULT (''))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (PhoneNumber DEFAULT (''))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (CommPort DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (CommPortType DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (BaudRate DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (ModemName DEFAULT (''))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (TCPAddress DEFAULT (''))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            sSQLStatement = "ALTER TABLE CMDevices MODIFY (TCPPort DEFAULT (0))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);

            break;
          case DatabaseType.SQLite:
            // SQLite's INTEGER PRIMARY KEY AUTOINCREMENT makes ID the row key and keeps it from
            // reusing values freed by deleted rows.
            sSQLStatement = "CREATE TABLE CMDevices (ID INTEGER  NOT NULL  PRIMARY KEY  AUTOINCREMENT , UnitID INTEGER  NOT NULL  DEFAULT (0) , ModuleName VARCHAR(255)  NULL  DEFAULT ('') , SerialNumber VARCHAR(255)  NULL  DEFAULT ('') , ModelNumber VARCHAR(255)  NULL  DEFAULT ('') , ModelName VARCHAR(255)  NULL  DEFAULT ('') , MajorSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , MinorSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , MicroSoftwareRevision INTEGER  NOT NULL  DEFAULT (0) , MajorBootCodeRevision INTEGER  NOT NULL  DEFAULT (0) , MinorBootCodeRevision INTEGER  NOT NULL  DEFAULT (0) , MicroBootCodeRevision INTEGER  NOT NULL  DEFAULT (0) , HardwareRev VARCHAR(255)  NULL  DEFAULT ('') , LastInterrogationTime DATETIME  NULL , CloneFile BLOB  NULL , PhoneNumber VARCHAR(255)  NULL  DEFAULT ('') , CommPort INTEGER  NOT NULL  DEFAULT (0) , CommPortType INTEGER  NOT NULL  DEFAULT (0) , BaudRate INTEGER  NOT NULL  DEFAULT (0) , ModemName VARCHAR(255)  NULL  DEFAULT ('') , TCPAddress VARCHAR(255)  NULL  DEFAULT ('') , TCPPort INTEGER  NULL  DEFAULT (0) )";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);
            break;
          case DatabaseType.SQLServer:
            // IDENTITY(1,1) numbers ID from 1 upward by 1 per row; the key gets the same
            // CMDevices_PK name as the Oracle constraint but is declared NONCLUSTERED.
            sSQLStatement = "CREATE TABLE CMDevices (ID INT  IDENTITY (1,1)  NOT NULL , UnitID INT  NOT NULL  DEFAULT (0) , ModuleName NVARCHAR(255)  NULL  DEFAULT ('') , SerialNumber NVARCHAR(255)  NULL  DEFAULT ('') , ModelNumber NVARCHAR(255)  NULL  DEFAULT ('') , ModelName NVARCHAR(255)  NULL  DEFAULT ('') , MajorSoftwareRevision SMALLINT  NOT NULL  DEFAULT (0) , MinorSoftwareRevision SMALLINT  NOT NULL  DEFAULT (0) , MicroSoftwareRevision INT  NOT NULL  DEFAULT (0) , MajorBootCodeRevision SMALLINT  NOT NULL  DEFAULT (0) , MinorBootCodeRevision SMALLINT  NOT NULL  DEFAULT (0) , MicroBootCodeRevision INT  NOT NULL  DEFAULT (0) , HardwareRev NVARCHAR(255)  NULL  DEFAULT ('') , LastInterrogationTime DATETIME  NULL , CloneFile IMAGE  NULL , PhoneNumber NVARCHAR(255)  NULL  DEFAULT ('') , CommPort INT  NOT NULL  DEFAULT (0) , CommPortType SMALLINT  NOT NULL  DEFAULT (0) , BaudRate INT  NOT NULL  DEFAULT (0) , ModemName NVARCHAR(255)  NULL  DEFAULT ('') , TCPAddress NVARCHAR(255)  NULL  DEFAULT ('') , TCPPort INT  NULL  DEFAULT (0) CONSTRAINT [CMDevices_PK] PRIMARY KEY NONCLUSTERED ( ID ))";
            conn.CreateSQLCommand(sSQLStatement).ExecuteNonQuery(null);
            break;
        }
      }
      catch (Exception ex) {
        // sSQLStatement still holds the statement that threw, for example one of the Oracle
        // ALTERs, so the message shows how far creation got.
        log.Log(String.Format("Cannot execute: {0} [{1}]",sSQLStatement,ex.Message));
        return false;
      }
      return true;
    }
  }
}
