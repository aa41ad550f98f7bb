/*
 * Wraps a Microsoft Access database reached through OLE DB behind the shared connection, command
 * and parameter interfaces. Access_Database creates commands that all share its single
 * OleDbConnection, and formats dates, booleans and parameter names in Access SQL syntax.
 * Access_SQLCommand collects typed parameters and hands its command to a data adapter.
 * Access_IdentityCommand runs an INSERT and then works out the new autoincrement key. With
 * parameters it compares the table's full key list before and after the insert; without them it
 * asks SELECT @@IDENTITY. Open must be called before any command is executed.
 */
using System;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using ADODB;
using ADOX;
using System.Data.Common;
using Utility;

namespace LorsaNor
{
	class Access_SQLCommand : SQLCommandBase, ISQLCommand
	{
		internal Access_SQLCommand(string command, OleDbConnection connection, bool enableQueryTimingLog) 
		{ 
			this.command = new OleDbCommand(command, connection);
			this.enableQueryTimingLog = enableQueryTimingLog;
		}

		/// <summary>
		/// Sizes the Binary parameter from blob.Length, so a null blob throws before anything is
		/// added; returns this so calls can be chained.
		/// </summary>
		public ISQLCommand AddBlob (string paramName, byte[] blob)
		{
			OleDbParameter param = new OleDbParameter(paramName, OleDbType.Binary, blob.Length,
				ParameterDirection.Input,false,0,0,null,DataRowVersion.Current,blob);
			parameters.Add(param);
			return this;
		}

		/// <summary>
		/// Uses LongVarChar with the string's length as size; a null string throws on s.Length.
		/// </summary>
		public ISQLCommand AddString (string paramName, string s)
		{
			OleDbParameter param = new OleDbParameter(paramName, OleDbType.LongVarChar, s.Length,
				ParameterDirection.Input,false,0,0,null,DataRowVersion.Current,s);
			parameters.Add(param);
			return this;
		}

		public IDataAdapter GetAdapter ()
		{
			return new OleDbDataAdapter((OleDbCommand)command);
		}
	}

	/// <summary>
	/// Either holds a whole INSERT statement (commandText) or its pieces (table, identityField,
	/// fieldList, valueList); useSplitCommand records which constructor was used, and every execute
	/// path branches on it.
	/// </summary>
	class Access_IdentityCommand : IdentityCommandBase, IIdentityCommand
	{
		private string commandText;
		private OleDbConnection connection;
		private bool useSplitCommand;
		private string table, identityField, fieldList, valueList;

		internal Access_IdentityCommand(string commandText, OleDbConnection connection, bool enableQueryTimingLog)
		{
			this.commandText = commandText;
			this.connection = connection;
			useSplitCommand = false;
			this.enableQueryTimingLog = enableQueryTimingLog;
		}

		internal Access_IdentityCommand(string table, string identityField, string fieldList,
			string valueList, OleDbConnection connection, bool enableQueryTimingLog)
		{
			this.table = table;
			this.identityField = identityField;
			this.fieldList =fieldList;
			this.valueList = valueList;
			this.connection = connection;
			this.useSplitCommand = true;
			this.enableQueryTimingLog = enableQueryTimingLog;
		}

		public void AddBlob (string paramName, byte[] blob)
		{
			OleDbParameter param = new OleDbParameter(paramName, OleDbType.Binary, blob.Length,
				ParameterDirection.Input,false,0,0,null,DataRowVersion.Current,blob);
			parameters.Add(param);
		}

		public void AddString (string paramName, string s)
		{
			OleDbParameter param = new OleDbParameter(paramName, OleDbType.LongVarChar, s.Length,
				ParameterDirection.Input,false,0,0,null,DataRowVersion.Current,s);
			parameters.Add(param);
		}

		/// <summary>
		/// A timeout of -1 leaves the provider's default CommandTimeout in place.
		/// </summary>
		public void ExecuteNoReturn (IDatabaseTransaction trans)
		{
			ExecuteNoReturn(trans, -1);
		}

		public void ExecuteNoReturn (IDatabaseTransaction trans, int commandTimeout)
		{
			//	execute the command w/o the select id business
			string sql;
			// The split form needs no parsing, so the INSERT is assembled directly from the stored
			// pieces.
			if( useSplitCommand )
				sql = "INSERT INTO "+table+" ("+fieldList+") VALUES ("+valueList+")";
			else {
				//	have to deconstruct it and reconstruct it
				string table;
				// These locals hide the fields of the same name; the table and identity field
				// produced by AutoincrementSubstitution are discarded and only sql is used.
				string identityField;
				AutoincrementSubstitution(commandText, out sql, out table, out identityField);
				}
			using (OleDbCommand cmd = new OleDbCommand(sql, connection))
			{
				cmd.Transaction = trans==null?null:(OleDbTransaction)trans.Transaction;
				// Parameters are attached in the order they were registered through AddBlob and
				// AddString.
				foreach (DbParameter p in parameters)
					cmd.Parameters.Add(p);
				if( commandTimeout>=0 )
					cmd.CommandTimeout = commandTimeout;
				if (enableQueryTimingLog)
					Logger.LogDebug("ExecuteNoReturn: about to execute " + cmd.CommandText);
				Timer t = new Timer();
				t.Start();
				cmd.ExecuteNonQuery();
				t.Stop();
				if (enableQueryTimingLog)
					Logger.LogDebug("ExecuteNoReturn: " + t.ElapsedMS + " for " + cmd.CommandText);
			}
		}

		/// <summary>
		/// Returns false only when GetGroups cannot take the full statement apart; the split form
		/// always succeeds. trans is not used here.
		/// </summary>
		bool GetQueryFields (IDatabaseTransaction trans, out string identity, out string table)
		{
			identity = "";
			table = "";

			if (useSplitCommand) {
				identity = identityField;
				table = this.table;
				return true;
			}

			GroupCollection rFields;
			GroupCollection vFields;
			return GetGroups(commandText, out table, out rFields, out vFields, out identity);
		}

		List<long> GetIDs (IDatabaseTransaction trans)
		{
			return GetIDs(trans, -1);
		}

		/// <summary>
		/// Reads every value of the identity column in the table, converted to long. If the
		/// statement cannot be parsed, the returned list is empty.
		/// </summary>
		List<long> GetIDs (IDatabaseTransaction trans, int commandTimeout)
		{
			List<long> list = new List<long>();
			string identity;
			string table;
			if( !GetQueryFields(trans, out identity, out table) )
				return list;
			using (OleDbCommand cmd = new OleDbCommand("SELECT " + identity + " FROM " + table, connection))
			{
				cmd.Transaction = trans==null?null:(OleDbTransaction)trans.Transaction;
				if( commandTimeout>=0 )
					cmd.CommandTimeout = commandTimeout;
				if (enableQueryTimingLog)
					Logger.LogDebug("GetIDs: about to execute " + cmd.CommandText);
				Timer t = new Timer();
				t.Start();
				using (IDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						list.Add(Convert.ToInt64(r[0]));
					}
				}
				t.Stop();
				if (enableQueryTimingLog)
					Logger.LogDebug("GetIDs: " + t.ElapsedMS + " for " + cmd.CommandText);				
			}
			return list;
		}

		public long Execute (IDatabaseTransaction trans)
		{
			return Execute(trans, -1);
		}

		public long Execute (IDatabaseTransaction trans, int commandTimeout)
		{
			//	OleDB will *not* return the primary row ID key .. dig this!  to get
			//	the "true" value, we have to grab all records, execute, and then
			//	see which new records there are.  this is clumsy as HELL but there's no other choice
			List<long> oldKeys = null;
			List<long> newKeys = null;

            // The before-snapshot runs under the default timeout, not the commandTimeout passed
            // in.
            if((parameters.Count)>0)
                oldKeys = GetIDs(trans);
			ExecuteNoReturn(trans, commandTimeout);


            if((parameters.Count)>0)
            {
                newKeys = GetIDs(trans);

                // Exactly one row must have appeared; any other count, including an empty list
                // from an unparsable statement, throws instead of returning a key.
                if (newKeys.Count != (oldKeys.Count + 1))
                    throw new ArgumentException("Autoincremented ID not found");

                // RemoveAt(IndexOf(v)) removes one occurrence per old key, so the single remaining
                // element is the new key.
                foreach (long v in oldKeys)
                    newKeys.RemoveAt(newKeys.IndexOf(v));
                return newKeys[0];
            }


            else
            {
                using (OleDbCommand cmd = new OleDbCommand("SELECT @@IDENTITY", connection))
                {
                    cmd.Transaction = trans == null ? null : (OleDbTransaction)trans.Transaction;
                    if (commandTimeout >= 0)
                        cmd.CommandTimeout = commandTimeout;
                    if (enableQueryTimingLog)
                        Logger.LogDebug("GetIdentity: about to execute " + cmd.CommandText);
                    Timer t = new Timer();
                    t.Start();
                    long rv = Convert.ToInt64(cmd.ExecuteScalar());
                    t.Stop();
                    if (enableQueryTimingLog)
                        Logger.LogDebug("GetIdentity: " + t.ElapsedMS + " for " + cmd.CommandText);
                    return rv;
                }
            }
		}
	}

	/// <summary>
	/// Holds one OleDbConnection that every command it creates shares, so those commands must not
	/// be used after Close.
	/// </summary>
	public class Access_Database: DatabaseBase, IDatabaseConnection, IDisposable
	{
		OleDbConnection connection;

		internal Access_Database(string connectString)
		{
			this.connectString = connectString;
			this.connection = new OleDbConnection(connectString);
		}

		/// <summary>
		/// Wraps an existing connection; connectString is not set on this path.
		/// </summary>
		public Access_Database(OleDbConnection conn)
		{
			this.connection = conn;
		}

		public override void Open ()
		{
			// GetVersion runs only after the connection has opened. Any failure is logged and then
			// rethrown to the caller.
			try {
				connection.Open();
				GetVersion(null);
			}
			catch(Exception ex) {
				Logger.LogError("Access database open: "+ex);
				throw;
				}
		}

		public override void Close ()
		{
			// An InvalidOperationException from Close is ignored, so closing twice does not throw.
			try {
				connection.Close();
			}
			catch(System.InvalidOperationException) {	}

			// Two full collections with a finalizer wait between them, so objects queued for
			// finalization are finalized before Close returns.
			System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
		}

		public override ISQLCommand CreateSQLCommand (string command)
		{
			return new Access_SQLCommand(command, connection, enableQueryTimingLog);
		}

		public override IIdentityCommand CreateIdentityCommand (string command)
		{
			return new Access_IdentityCommand(command, connection, enableQueryTimingLog);
		}

		public override IIdentityCommand CreateIdentityCommand (string table, string identityField, string fieldList, string valueList)
		{
			return new Access_IdentityCommand(table, identityField, fieldList, valueList, connection, enableQueryTimingLog);
		}

		public override System.Data.Common.DbConnection Connection
		{
			get { return connection; }
			}

		public override System.Data.Common.DbCommand CreateCommand(string command)
		{
			return new OleDbCommand(command, connection);
		}

		public override DbParameter GetBlobParameter(string paramName)
		{
			return new OleDbParameter(paramName, OleDbType.Binary);
		}

		public override DbParameter GetStringParameter (string paramName)
		{
			return new OleDbParameter(paramName, OleDbType.LongVarChar);
		}

		public override DbParameter GetInt16Parameter (string paramName)
		{
			return new OleDbParameter(paramName, OleDbType.SmallInt);
		}
		public override DbParameter GetInt32Parameter (string paramName)
		{
			return new OleDbParameter(paramName, OleDbType.Integer);
		}

		public override DbParameter GetInt64Parameter (string paramName)
		{
			return new OleDbParameter(paramName, OleDbType.BigInt);
		}

		public override DbParameter GetDoubleParameter (string paramName)
		{
			return new OleDbParameter(paramName, OleDbType.Double);
		}

		public override DbParameter GetDateParameter (string paramName)
		{
			return new OleDbParameter(paramName, OleDbType.DBTimeStamp);
		}

		public override long GetIdentity (IDatabaseTransaction trans, long default_identity)
		{
			using (OleDbCommand cmd = new OleDbCommand("SELECT @@IDENTITY", connection))
			{
				cmd.Transaction = trans==null?null:(OleDbTransaction)trans.Transaction;
				if (enableQueryTimingLog)
					Logger.LogDebug("GetIdentity: about to execute " + cmd.CommandText);
				Timer t = new Timer();
				t.Start();
				long rv = Convert.ToInt64(cmd.ExecuteScalar());
				t.Stop();
				if (enableQueryTimingLog)
					Logger.LogDebug("GetIdentity: " + t.ElapsedMS + " for " + cmd.CommandText);
				return rv;
			}
		}

		/// <summary>
		/// Produces an Access date literal wrapped in #, with zero-padded fields, year-month-day
		/// and 24-hour time, and no fractional seconds.
		/// </summary>
		public override string FormatDate (DateTime dt)
		{
			return String.Format("#{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}#", 
				dt.Year, dt.Month, dt.Day,
				dt.Hour, dt.Minute, dt.Second);
		}

		public override string FormatDouble (double d)
		{
			return d.ToString(USNumberFormat);
			}

		public override string FormatParameter (string param)
		{
			return "@"+param;
		}

		public override string FormatBoolean (bool bit)
		{
			// Access stores true as -1, so true becomes "-1" and false becomes "0".
			return bit==true?"-1":"0";
		}

		public override string FormatSpecial (string str)
		{
			return str;
		}

		public override DateTime ParseDateTime(IDataReader r, string field)
		{
			return Convert.ToDateTime(r[field]);
		}

		public override void AllowIdentityValueInsert(string table, bool allow)
		{
			AllowIdentityValueInsert(null, table, allow);
		}

		/// <summary>
		/// Does nothing for Access, so any call with either allow value has no effect.
		/// </summary>
		public override void AllowIdentityValueInsert(IDatabaseTransaction trans, string table, bool allow)
		{
		}

		public override bool SupportsForeignKeyRelationships {
			get { return false; }
		}

		public override bool HasFieldLimit {
			get { return true; }
		}
		public override DatabaseType DatabaseType {
			get { return LorsaNor.DatabaseType.Access; }
		}

		public override bool IsServerDatabase {
			get { return false; }
		}

		public override List<IndexInfo> Indices {
        	get {
				List<IndexInfo> list = new List<IndexInfo>();
				// ADOX opens its own ADO connection from the connection string rather than using
				// the open OleDbConnection.
				ADOX.Catalog catalog = new ADOX.Catalog();
				catalog.ActiveConnection = connection.ConnectionString;
				foreach (ADOX.Table t in catalog.Tables)
				{
					foreach (ADOX.Index i in t.Indexes)
					{
						// One IndexInfo is created per table index, with its clustered flag and
						// its columns in ADOX order.
						IndexInfo info = new IndexInfo(t.Name, i.Name, i.Clustered);
						foreach (ADOX.Column c in i.Columns)
						{
							info.AddField(c.Name);
						}
						list.Add(info);
					}
				}
				// Closes the connection ADOX opened so that the catalog does not leave it open.
				ADODB.Connection activeConnection = (ADODB.Connection)catalog.ActiveConnection;
				if (activeConnection != null)
					activeConnection.Close();
				return list;
			}
		}
	}
}
