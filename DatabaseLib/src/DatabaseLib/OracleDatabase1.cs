/*
 * Wraps an Oracle connection, building OracleCommand objects whose parameter names carry a colon
 * prefix. CreateCommand and ApplyParameters serve the base class. Inserts go through InsertHelper,
 * which first draws the next key from a per-table sequence via GetIdentity and then binds it with
 * the row values. Insert commands are cached in commands_ by statement name, and sequence queries
 * by identityCommand_ plus the table name. Later calls only swap in values by position.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Linq;

namespace DatabaseLib {
  public class OracleDatabase1 : DatabaseBase, IDatabase {
    public LorsaNor.DatabaseType DatabaseType {
      get { return LorsaNor.DatabaseType.Oracle; }
    }

    public OracleDatabase1(string dataSource, string user, string password) {
      string connectionString = "Data Source=" + dataSource + ";User ID=" + user + ";Password=" + password + ";Persist Security Info=True;Unicode=True";
      this.connection_ = new OracleConnection(connectionString);
    }

    public OracleDatabase1(OracleConnection connection, bool ownConnection = false) {
      this.connection_ = connection;
      this.ownConnection_ = ownConnection;
    }

    /// <summary>
    /// When ReplaceParameters rewrites sql using :param, the parameters :param0, :param1, ... are
    /// added in the order of p. The transaction is attached after construction.
    /// </summary>
    protected override IDbCommand CreateCommand(string sql, params object[] p) {
      bool replaced = ReplaceParameters(ref sql, FormatParameter("param"), p);
      OracleCommand command = new OracleCommand(sql, (OracleConnection)connection_);
      command.CommandTimeout = CommandTimeout;
      command.Transaction = (OracleTransaction)transaction_;
      if (replaced) {
        for (int i = 0; i < p.Length; i++) {
          AddParameter(command, FormatParameter("param") + i, p[i]);
        }
      }
      return command;
    }

    /// <summary>
    /// Checks the count, then assigns each value by position. NullValue markers are replaced by
    /// DBNull.Value in p itself, and types outside the System namespace may become a long through
    /// InvokeIDValue.
    /// </summary>
    protected override void ApplyParameters(IDbCommand idbCommand, params object[] p) {
      OracleCommand command = (OracleCommand)idbCommand;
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


    /// <summary>
    /// Draws the next value of the sequence named after the table, so table ORDERS queries
    /// ORDERS_SEQ.NEXTVAL. Each table gets its own cached command, and each call consumes one
    /// sequence value.
    /// </summary>
    long GetIdentity(string tableName) {
      IDbCommand command = null;
      if (commands_.ContainsKey(identityCommand_ + tableName)) {
        command = commands_[identityCommand_ + tableName];
      }
      else {
        command = new OracleCommand("SELECT " + tableName + "_SEQ.NEXTVAL from DUAL", (OracleConnection)connection_);
        commands_.Add(identityCommand_ + tableName, command);
      }
      command.CommandTimeout = CommandTimeout;
      command.Transaction = (OracleTransaction)transaction_;
      return System.Convert.ToInt64(command.ExecuteScalar());
    }

    /// <summary>
    /// The key is drawn before the insert and bound first as :paramIdentity. It is followed by the
    /// values at the odd positions of p as :param1, :param2, ..., so a p of length 4 yields three
    /// parameters. A cached command is refilled only by position, so a statementName must always
    /// come with the same table, layout and value types.
    /// </summary>
    void InsertHelper(string statementName, string tableName, string identityField, ref long identity, params object[] p) {
      identity = GetIdentity(tableName);
      OracleCommand command = null;
      if (commands_.ContainsKey(statementName)) {
        command = (OracleCommand)commands_[statementName];
        // Slot 0 always holds the identity, so value slots start at index 1.
        command.Parameters[0].Value = identity;
        int index = 1;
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
        command = new OracleCommand(
          CreateInsertStatement(tableName, identityField, FormatParameter("param"), p), (OracleConnection)connection_);
        AddParameter(command, FormatParameter("paramIdentity"), identity);
        int parameterCounter = 1;
        for (int i = 1; i < p.Length; i += 2) {
          AddParameter(command, FormatParameter("param") + parameterCounter++, p[i]);
        }
        commands_.Add(statementName, command);
      }

      // Transaction and timeout are reassigned on every call since the cached command object is
      // shared between calls.
      command.Transaction = (OracleTransaction)transaction_;
      command.CommandTimeout = CommandTimeout;
      command.ExecuteNonQuery();
    }

    /// <summary>
    /// GetIdentity still runs here, so a sequence value is consumed even though it is not returned.
    /// </summary>
    public void InsertNoReturn(string statementName, string tableName, string identityField, params object[] p) {
      long identity = 0;
      InsertHelper(statementName, tableName, identityField, ref identity, p);
    }

    public long Insert(string statementName, string tableName, string identityField, params object[] p) {
      long identity = 0;
      InsertHelper(statementName, tableName, identityField, ref identity, p);
      return identity;
    }

    protected string FormatParameter(string paramName) {
      return ":" + paramName;
    }

    /// <summary>
    /// Picks the OracleType from the exact CLR type of o, and long values and id objects both map
    /// to Number. A null o fails at GetType, so nulls must come as NullValue markers. A type that
    /// matches no branch and yields no long through InvokeIDValue throws.
    /// </summary>
    protected void AddParameter(OracleCommand command, string paramName, object o) {
      OracleParameter param = null;
      var type = o.GetType();
      if (type == typeof(NullValue)) {
        switch ((NullValue)o) {
          case NullValue.INT64:
            param = new OracleParameter(paramName, OracleType.Number, 0, ParameterDirection.Input, false,
                                        0, 0, null, DataRowVersion.Current, DBNull.Value);
            break;
          case NullValue.BYTEARRAY:
            param = new OracleParameter(paramName, OracleType.Blob, 0, ParameterDirection.Input, false,
                                        0, 0, null, DataRowVersion.Current, DBNull.Value);
            break;
        }
      }
      else if (type == typeof(byte[])) {
        // Unlike strings, the size here is set from this array's length.
        param = new OracleParameter(paramName, OracleType.Blob, ((byte[])o).Length, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (byte[])o);
      }
      else if (type == typeof(string)) {
        // The size is left unset so it is taken from each value when the cache is reused with
        // longer strings.
        param = new OracleParameter(paramName, OracleType.NVarChar, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (string)o);
      }
      else if (type == typeof(short)) {
        param = new OracleParameter(paramName, OracleType.Int16, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (short)o);
      }
      else if (type == typeof(int)) {
        param = new OracleParameter(paramName, OracleType.Int32, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (int)o);
      }
      else if (type == typeof(long)) {
        param = new OracleParameter(paramName, OracleType.Number, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (long)o);
      }
      else if (type == typeof(double)) {
        param = new OracleParameter(paramName, OracleType.Double, 0, ParameterDirection.Input, false,
                                    0, 0, null, DataRowVersion.Current, (double)o);
      }
      else if (type == typeof(DateTime)) {
        param = new OracleParameter(paramName, OracleType.DateTime, 0, ParameterDirection.Input, false,
                                   0, 0, null, DataRowVersion.Current, (DateTime)o);
      }
      else {
        long value = -1;
        if (InvokeIDValue(o, ref value)) {
          param = new OracleParameter(paramName, OracleType.Number, 0, ParameterDirection.Input, false,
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
