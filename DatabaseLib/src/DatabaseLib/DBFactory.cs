/*
 * Wraps an existing connection in the IDatabaseConnection class that matches its runtime type,
 * checking OLE DB, SQLite, SQL Server and Oracle in turn. Any other type throws ArgumentException.
 */
using System;
using LorsaNor;

namespace DatabaseLib {
  public static class DBFactory {
    /// <summary>
    /// The connection object is handed on unchanged; only its runtime type decides the class.
    /// </summary>
    public static IDatabaseConnection Create(System.Data.IDbConnection connection) {
      if (connection is System.Data.OleDb.OleDbConnection) {
        return new Access_Database((System.Data.OleDb.OleDbConnection)connection);
      }
      if (connection is System.Data.SQLite.SQLiteConnection) {
        return new SQLite_Database((System.Data.SQLite.SQLiteConnection)connection);
      }
      if (connection is System.Data.SqlClient.SqlConnection) {
        return new SQLServer_Database((System.Data.SqlClient.SqlConnection)connection);
      }
      if (connection is System.Data.OracleClient.OracleConnection) {
        return new Oracle_Database((System.Data.OracleClient.OracleConnection)connection);
      }
      throw new ArgumentException("connection is not of an acceptable type");
    }
  }
}
