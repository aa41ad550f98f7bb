/*
 * Wraps an Oracle database behind the same interfaces, with each created command sharing one
 * OracleConnection. Oracle has no autoincrement columns here, so Oracle_IdentityCommand first
 * reads the next value from a sequence named after the table. It then substitutes that value into
 * the INSERT and returns it. The formatting members emit Oracle syntax: TO_DATE literals, ":"
 * parameters, 1/0 booleans and UNISTR escapes for degree units. Indices reads index columns from
 * the schema, restricted to the current user's tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Data.Common;
using Utility;

namespace LorsaNor
{
	class Oracle_SQLCommand : SQLCommandBase, ISQLCommand
	{
		internal Oracle_SQLCommand(string command, OracleConnection connection, bool enableQueryTimingLog) 
		{ 
			this.enableQueryTimingLog = enableQueryTimingLog;
			this.command = new OracleCommand(command, connection);
		}

		/// <summary>
		/// Blob is sized by blob.Length and NVarChar by s.Length; null input throws before the
		/// parameter is added. Both return this for chaining.
		/// </summary>
		public ISQLCommand AddBlob (string paramName, byte[] blob)
		{
			OracleParameter param = new OracleParameter(paramName, OracleType.Blob, blob.Length,
				ParameterDirection.Input,false,0,0,null,DataRowVersion.Current,blob);
			parameters.Add(param);
			return this;
		}

		public ISQLCommand AddString (string paramName, string s)
		{
			OracleParameter param = new OracleParameter(paramName, OracleType.NVarChar, s.Length,
				ParameterDirection.Input,false,0,0,null,DataRowVersion.Current,s);
			parameters.Add(param);
			return this;
		}

		public IDataAdapter GetAdapter ()
		{
			return new OracleDataAdapter((OracleCommand)command);
		}
	}

	/// <summary>
	/// Unlike the Access version, the table and identityField fields are overwritten on every
	/// Execute by GetTable and SequenceSubstitution.
	/// </summary>
	class Oracle_IdentityCommand : IdentityCommandBase, IIdentityCommand
	{
		private string commandText;
		private OracleConnection connection;
		private bool useSplitCommand;
		private string table, identityField, fieldList, valueList;

		internal Oracle_IdentityCommand(string commandText, OracleConnection connection, bool enableQueryTimingLog)
		{
			this.commandText = commandText;
			this.connection = connection;
			useSplitCommand = false;
			this.enableQueryTimingLog = enableQueryTimingLog;
		}

		internal Oracle_IdentityCommand(string table, string identityField, string fieldList,
			string valueList, OracleConnection connection, bool enableQueryTimingLog)
		{
			this.table = table;
			this.identityField = identityField;
			this.fieldList = fieldList;
			this.valueList = valueList;
			this.connection = connection;
			useSplitCommand = true;
			this.enableQueryTimingLog = enableQueryTimingLog;
		}

		public void AddBlob (string paramName, byte[] blob)
		{
			OracleParameter param = new OracleParameter(paramName, OracleType.Blob, blob.Length,
				ParameterDirection.Input,false,0,0,null,DataRowVersion.Current,blob);
			parameters.Add(param);
		}

		public void AddString (string paramName, string s)
		{
			OracleParameter param = new OracleParameter(paramName, OracleType.NVarChar, s.Length,
				ParameterDirection.Input,false,0,0,null,DataRowVersion.Current,s);
			parameters.Add(param);
		}

		public void ExecuteNoReturn (IDatabaseTransaction trans)
		{
			ExecuteNoReturn(trans, -1);
		}

		/// <summary>
		/// Runs the full Execute and drops the key, so a sequence value is still consumed.
		/// </summary>
		public void ExecuteNoReturn (IDatabaseTransaction trans, int commandTimeout)
		{
			Execute(trans, commandTimeout);
		}

		public long Execute (IDatabaseTransaction trans)
		{
			return Execute(trans, -1);
		}

		public long Execute (IDatabaseTransaction trans, int commandTimeout)
		{
			if( useSplitCommand ) {
				// The identity column and its empty value slot are marked with percent signs, and
				// the result is handed to GetTable and SequenceSubstitution as if it were a full
				// statement. commandText is rebuilt from the stored pieces on each call.
				commandText = "INSERT INTO " + table + " (%" + identityField + "%, " + fieldList + ") VALUES (%%, "
						+ valueList + ")";
			}

			//	have to split out the table and fake a "sequence" in Oracle
			long rv=0;
			// The sequence must be named <table>_SEQ; GetTable supplies the table part.
			table = GetTable(commandText);
			using (OracleCommand cmd = new OracleCommand("SELECT "+table+"_SEQ.NEXTVAL from DUAL", connection))
			{
				cmd.Transaction = trans==null?null:(OracleTransaction)trans.Transaction;
				if( commandTimeout>=0 )
					cmd.CommandTimeout = commandTimeout;
				if (enableQueryTimingLog)
					Logger.LogDebug("Execute A: about to execute " + cmd.CommandText);
				Timer t = new Timer();
				t.Start();
				rv = Convert.ToInt64(cmd.ExecuteScalar());
				t.Stop();
				if (enableQueryTimingLog)
					Logger.LogDebug("Execute A: " + t.ElapsedMS + " for " + cmd.CommandText);
			}

			string sql;
			// rv is fetched before the INSERT runs and is the value returned, so the key is known
			// even though the INSERT itself returns nothing.
			SequenceSubstitution(commandText, rv, out sql, out identityField, out table);
			using (OracleCommand cmd = new OracleCommand(sql, connection))
			{
				cmd.Transaction = trans==null?null:(OracleTransaction)trans.Transaction;
				foreach (DbParameter p in parameters)
					cmd.Parameters.Add(p);
				if( commandTimeout>=0 )
					cmd.CommandTimeout = commandTimeout;
				if (enableQueryTimingLog)
					Logger.LogDebug("Execute B: about to execute " + cmd.CommandText);
				Timer t = new Timer();
				t.Start();
				cmd.ExecuteNonQuery();
				t.Stop();
				if (enableQueryTimingLog)
					Logger.LogDebug("Execute B: " + t.ElapsedMS + " for " + cmd.CommandText);
			}
			return rv;
		}

	}

	/// <summary>
	/// Shares one OracleConnection across all commands it creates; Open must precede their use.
	/// </summary>
	public class Oracle_Database: DatabaseBase, IDatabaseConnection, IDisposable
	{
		OracleConnection connection;

		internal Oracle_Database(string connectString)
		{
			this.connectString = connectString;
			this.connection = new OracleConnection(connectString);
		}

		public Oracle_Database(OracleConnection conn)
		{
			this.connection = conn;
		}

		public override void Open ()
		{
			connection.Open();
			GetVersion(null);
		}

		public override void Close ()
		{
			// ClearAllPools empties every Oracle connection pool in the process, not only the one
			// this connection belongs to.
			OracleConnection.ClearAllPools();
			connection.Close();
		}

		public override ISQLCommand CreateSQLCommand (string command)
		{
			return new Oracle_SQLCommand(command, connection, enableQueryTimingLog);
		}

		public override IIdentityCommand CreateIdentityCommand (string command)
		{
			return new Oracle_IdentityCommand(command, connection, enableQueryTimingLog);
		}

		public override IIdentityCommand CreateIdentityCommand (string table, string identityField, string fieldList, string valueList)
		{
			return new Oracle_IdentityCommand(table, identityField, fieldList, valueList, connection, enableQueryTimingLog);
		}

		public override System.Data.Common.DbConnection Connection
		{
			get { return connection; }
			}

		public override System.Data.Common.DbCommand CreateCommand(string command)
		{
			return new OracleCommand(command, connection);
		}

		public override DbParameter GetBlobParameter(string paramName)
		{
			return new OracleParameter(paramName, OracleType.Blob);
		}

		public override DbParameter GetStringParameter (string paramName)
		{
			return new OracleParameter(paramName, OracleType.NVarChar);
		}

		public override DbParameter GetInt16Parameter (string paramName)
		{
			return new OracleParameter(paramName, OracleType.Int16);
			}
		public override DbParameter GetInt32Parameter (string paramName)
		{
			return new OracleParameter(paramName, OracleType.Int32);
		}

		public override DbParameter GetInt64Parameter (string paramName)
		{
			// Int64 values are bound as Oracle Number.
			return new OracleParameter(paramName, OracleType.Number);
		}

		public override DbParameter GetDoubleParameter (string paramName)
		{
			return new OracleParameter(paramName, OracleType.Double);
		}

		public override DbParameter GetDateParameter (string paramName)
		{
			return new OracleParameter(paramName, OracleType.DateTime);
		}

		/// <summary>
		/// Oracle keys come from Oracle_IdentityCommand.Execute, so the caller's default_identity
		/// is returned unchanged.
		/// </summary>
		public override long GetIdentity (IDatabaseTransaction trans, long default_identity)
		{
			return default_identity;
		}

		public override string FormatDate (DateTime dt)
		{
			// Pins both the .NET format and the Oracle mask to month/day/year with a 24-hour clock
			// so the two agree.
			return "TO_DATE('"+dt.ToString("MM/dd/yyyy HH:mm:ss")+"', 'MM/DD/YYYY HH24:MI:SS')";
			}

		public override string FormatDouble (double d)
		{
			return d.ToString(USNumberFormat);
			}

		public override string FormatParameter (string param)
		{
			return ":"+param;
		}

		public override string FormatBoolean (bool bit)
		{
			return bit==true?"1":"0";
		}

		public override string FormatSpecial (string str)
		{
			// Only the exact quoted literals '°C' and '°F' are rewritten to use a UNISTR escape
			// for the degree sign; every other string passes through unchanged.
			if( str=="'°C'" )
				return "UNISTR('\\00B0C')";
			if( str=="'°F'" )
				return "UNISTR('\\00B0F')";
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

		public override void AllowIdentityValueInsert(IDatabaseTransaction trans, string table, bool allow)
		{
		}

		public override bool SupportsForeignKeyRelationships {
			get { return false; }
		}

		public override bool HasFieldLimit {
			get { return false; }
		}
		public override DatabaseType DatabaseType {
			get { return LorsaNor.DatabaseType.Oracle; }
		}

		public override bool IsServerDatabase {
			get { return true; }
		}

		public override List<IndexInfo> Indices {
        	get {
				List<IndexInfo> list = new List<IndexInfo>();
			
				//	bug fix: this code LOOKS like it crawls every table in every user defined table space,
				//				which would be way too slow, but in fact there's apparently no way to abort
				//		        the crawling after you find the one you want. 
				//	So instead, we're going to iterate through the table first, then ask for information about
				//	only those tables.
				List<string> realUserTables = new List<string>();
				// Table names are upper-cased so the Contains check below matches regardless of
				// case.
				using (OracleCommand tableCommand = new OracleCommand("SELECT TABLE_NAME FROM USER_TABLES", connection)) {
					using (IDataReader r = tableCommand.ExecuteReader()) {
						while (r.Read()) {
							realUserTables.Add(Convert.ToString(r["TABLE_NAME"]).ToUpper());
							}
						}
					}

				DataTable schema = connection.GetSchema("IndexColumns");
				DataRow[] selected = schema.Select(null, null, DataViewRowState.CurrentRows);
				foreach(DataRow r in selected) {
					//	NOTE: OWNER (in which this table is defined) is sometimes "SYS" for table
					//	spaces; don't know what this means but fortunately we don't care
					string tableName = Convert.ToString(r["TABLE_NAME"]);
					string indexName = Convert.ToString(r["INDEX_NAME"]);
					string columnName = Convert.ToString(r["COLUMN_NAME"]);
					string indexOwner = Convert.ToString(r["INDEX_OWNER"]);
					// Indices whose names start with BIN$ are skipped along with their columns.
					if (indexName.ToUpper().StartsWith("BIN$")) //	index name can start with these odd characters
						continue;							//	which seem to mean that the index is on the recycle bin.
					if (!realUserTables.Contains(tableName.ToUpper()))
						continue;
					IndexInfo info = null;
					// Rows are grouped by index name alone, using a linear search over the list;
					// each matching row adds one more column to that IndexInfo.
					foreach (IndexInfo i in list) {
						if( i.Name == indexName ) {
							info = i;
							break;
							}
						}
					if (info == null) {
						// The schema rows give no clustered flag, so every Oracle index is
						// recorded as not clustered.
						info = new IndexInfo(tableName, indexName, false);
						list.Add(info);
						}
					info.AddField(columnName);
					}
				return list;
				}
			}
	}
}
