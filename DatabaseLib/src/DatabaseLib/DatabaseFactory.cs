/*
 * Builds an IDatabase implementation either from an enum value plus connection settings, or from
 * the runtime type of an existing connection. Both paths throw NotImplementedException for
 * anything they do not match.
 */
using System;
using System.Data;

namespace DatabaseLib {
  public static class DatabaseFactory {
    public enum Type {
      ACCESS,
      SQLSERVER,
      SQLITE,
      ORACLE1,
      ORACLE2,
    }

    /// <summary>
    /// Each case takes only the settings it needs: Access and SQLite use database alone, and SQL
    /// Server uses all four. Both Oracle variants use server as the data source and ignore
    /// database.
    /// </summary>
    public static IDatabase Create(Type type, string database, string server, string username, string password) {
      switch (type) {
        case Type.ACCESS:
          return new AccessDatabase(database);
        case Type.SQLITE:
          return new SQLiteDatabase(database);
        case Type.SQLSERVER:
          return new SQLServerDatabase(server, database, username, password);
        case Type.ORACLE1:
          return new OracleDatabase1(server, username, password);
        case Type.ORACLE2:
          return new OracleDatabase2(server, username, password);

      }
      // Also reached for a cast integer that names no enum member.
      throw new NotImplementedException("Type " + type.ToString() + " not supported");
    }

    /// <summary>
    /// Oracle connections always get OracleDatabase1. The one-argument calls leave ownConnection at
    /// false for the Access and Oracle classes.
    /// </summary>
    public static IDatabase Create(IDbConnection conn) {
      if (conn is System.Data.OleDb.OleDbConnection) {
        return new AccessDatabase((System.Data.OleDb.OleDbConnection)conn);
      }
      if (conn is System.Data.SQLite.SQLiteConnection) {
        return new SQLiteDatabase((System.Data.SQLite.SQLiteConnection)conn);
      }
      if (conn is System.Data.SqlClient.SqlConnection) {
        return new SQLServerDatabase((System.Data.SqlClient.SqlConnection)conn);
      }
      if (conn is System.Data.OracleClient.OracleConnection) {
        return new OracleDatabase1((System.Data.OracleClient.OracleConnection)conn);
      }

      throw new NotImplementedException("Type " + conn.GetType().Name + " not supported");
    }
  }
}
