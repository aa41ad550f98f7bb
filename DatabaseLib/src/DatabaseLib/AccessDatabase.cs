/*
 * Wraps an OLE DB connection to an Access database file, turning SQL text and loose argument
 * arrays into OleDbCommand objects with typed parameters. CreateCommand and ApplyParameters serve
 * the shared base class. InsertNoReturn builds insert commands, caches them in commands_ by
 * statement name and reruns them. Insert then calls GetIdentity straight away on the same
 * connection and transaction, since @@IDENTITY reports the last identity generated there.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace DatabaseLib {
  public class AccessDatabase : DatabaseBase, IDatabase {
    public LorsaNor.DatabaseType DatabaseType {
      get { return LorsaNor.DatabaseType.Access; }
    }

    public AccessDatabase(string databaseName) {
      string connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + databaseName;
      this.connection_ = new OleDbConnection(connectionString);
      // ownConnection_ is true here because this object created the connection itself.
      this.ownConnection_ = true;
    }

    /// <summary>
    /// Wraps a connection the caller already holds; ownership stays with the caller unless
    /// ownConnection is passed as true.
    /// </summary>
    public AccessDatabase(OleDbConnection connection, bool ownConnection = false) {
      this.connection_ = connection;
      this.ownConnection_ = ownConnection;
    }

    protected override IDbCommand CreateCommand(string sql, params object[] p) {
      bool replaced = ReplaceParameters(ref sql, FormatParameter("param"), p);
      OleDbCommand command = new OleDbCommand(sql, (OleDbConnection)this.connection_, (OleDbTransaction)transaction_);
      command.CommandTimeout = CommandTimeout;
      if (replaced) {
        for (int i = 0; i < p.Length; i++) {
          AddParameter(command, FormatParameter("param") + i, p[i]);
        }
      }
      return command;
    }

    /// <summary>
    /// Refills an existing command by position after checking the counts match. NullValue markers
    /// become DBNull.Value, written back into p as well. Values whose type lies outside the System
    /// namespace may become a long through InvokeIDValue; anything else is stored as given.
    /// </summary>
    protected override void ApplyParameters(IDbCommand idbCommand, params object[] p) {
      OleDbCommand command = (OleDbCommand) idbCommand;
      if (command.Parameters.Count != p.Length) {
        throw new System.ArgumentException("The command expects " + command.Parameters.Count +
                                           " parameters, but " + p.Length + " were provided");
      }
      for (int i = 0; i < p.Length; i++) {
        var type = p[i].GetType();
        if (type == typeof(NullValue)) {
          p[i] = DBNull.Value;
        }
        else if (type.Namespace != "System") {
          long value = 0;
          if (InvokeIDValue(p[i], ref value)) {
            command.Parameters[i].Value = value;
            continue;
          }
        }
        command.Parameters[i].Value = p[i];
      }
    }

    public void InsertNoReturn(string statementName, string tableName, string identityField, params object[] p) {
      OleDbCommand command = null;
      if (commands_.ContainsKey(statementName)) {
        command = (OleDbCommand)commands_[statementName];
        int index = 0;
        for (int i = 1; i < p.Length; i += 2) {
          var type = p[i].GetType();
          if (type == typeof(NullValue)) {
            p[i] = DBNull.Value;
          }
          else if (type.Namespace != "System") {
            long value = 0;
            if (InvokeIDValue(p[i], ref value)) {
              command.Parameters[index++].Value = value;
              continue;
            }
          }
          command.Parameters[index++].Value = p[i];
        }
      }
      else {
        // An empty string goes where the Oracle version passes identityField.
        command = new OleDbCommand(
          CreateInsertStatement(tableName, string.Empty, FormatParameter("param"), p), (OleDbConnection)connection_);
        int parameterCounter = 1;
        for (int i = 1; i < p.Length; i += 2) {
          AddParameter(command, FormatParameter("param") + parameterCounter++, p[i]);
        }
        commands_.Add(statementName, command);
      }

      // Transaction and timeout are reassigned on every call because the cached command object is
      // shared between calls.
      command.Transaction = (OleDbTransaction)transaction_;
      command.CommandTimeout = CommandTimeout;
      command.ExecuteNonQuery();
    }

    long GetIdentity() {
      OleDbCommand command = null;
      if (commands_.ContainsKey(identityCommand_)) {
        command = (OleDbCommand)commands_[identityCommand_];
      }
      else {
        command = new OleDbCommand("SELECT @@IDENTITY", (OleDbConnection)connection_);
        commands_.Add(identityCommand_, command);
      }

      command.Transaction = (OleDbTransaction)transaction_;
      command.CommandTimeout = CommandTimeout;
      return System.Convert.ToInt64(command.ExecuteScalar());
    }

    public long Insert(string statementName, string tableName, string identityField, params object[] p) {
      InsertNoReturn(statementName, tableName, identityField, p);
      return GetIdentity();
    }

    protected string FormatParameter(string paramName) {
      return "@" + paramName;
    }

    /// <summary>
    /// Picks the OleDbType from the exact CLR type of o, so types such as float or decimal reach
    /// the last branch and throw unless InvokeIDValue yields a long. A null o fails at GetType, so
    /// nulls must come as NullValue.INT64 or NullValue.BYTEARRAY, which bind DBNull.Value with a
    /// column type.
    /// </summary>
    protected void AddParameter(OleDbCommand command, string paramName, object o) {
      OleDbParameter param = null;
      var type = o.GetType();
      if (type == typeof(NullValue)) {
        switch ((NullValue)o) {
          case NullValue.INT64:
            param = new OleDbParameter(paramName, OleDbType.BigInt, 0, ParameterDirection.Input, false,
                                        0, 0, null, DataRowVersion.Current, DBNull.Value);
            break;
          case NullValue.BYTEARRAY:
            param = new OleDbParameter(paramName, OleDbType.Binary, 0, ParameterDirection.Input, false,
                                        0, 0, null, DataRowVersion.Current, DBNull.Value);
            break;
        }
      }
      else if (type == typeof(byte[])) {
        // The size is left unset so it is taken from each value; when a cached command is reused,
        // only Value is replaced.
        param = new OleDbParameter(paramName, OleDbType.Binary, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (byte[])o);
      }
      else if (type == typeof(string)) {
        // Strings are bound as LongVarChar with size 0.
        param = new OleDbParameter(paramName, OleDbType.LongVarChar, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (string)o);
      }
      else if (type == typeof(short)) {
        param = new OleDbParameter(paramName, OleDbType.SmallInt, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (short)o);
      }
      else if (type == typeof(int)) {
        param = new OleDbParameter(paramName, OleDbType.Integer, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (int)o);
      }
      else if (type == typeof(long)) {
        param = new OleDbParameter(paramName, OleDbType.BigInt, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (long)o);
      }
      else if (type == typeof(double)) {
        param = new OleDbParameter(paramName, OleDbType.Double, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (double)o);
      }
      else if (type == typeof(DateTime)) {
        param = new OleDbParameter(paramName, OleDbType.DBTimeStamp, 0, ParameterDirection.Input, false,
                                   0, 0, null, DataRowVersion.Current, (DateTime)o);
      }
      else {
        // The -1 is bound only if InvokeIDValue returns true.
        long value = -1;
        if (InvokeIDValue(o, ref value)) {
          param = new OleDbParameter(paramName, OleDbType.BigInt, 0, ParameterDirection.Input, false,
                                     0, 0, null, DataRowVersion.Current, value);
        }
        else {
          throw new System.ArgumentException("Unknown type for parameter " + paramName + ": " + type);
        }
      }
      command.Parameters.Add(param);
    }
  }
}
