/*
 * Creates, seeds, copies and serializes the application's database schema for Access, SQLite, SQL
 * Server and Oracle. The Create* methods first set up the store: a file, a server database with
 * its login and user, or an Oracle tablespace with its owning user. They then pass a connection
 * string to PrepareDatabase, which runs the engine's schema arrays and, for FULL, the seed rows of
 * PopulateDatabase in one guarded transaction. CopyTable and CopyDatabase move rows between two
 * open connections. SerializeTable and DeSerializeTable write and read the same rows as a
 * BinaryFormatter stream of four objects per table, and TableDataBinder limits which types can be
 * read back. After rows with explicit identity values go into Oracle, the matching sequences are
 * moved past each table's maximum key.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using ADOX;
using ADODB;

using DatabaseSchema;
using Utility;


namespace LorsaNor
{
	/// <summary>
	/// Methods that take a connection string open and dispose their own connections. Methods that
	/// take an IDatabaseConnection use it as given and do not dispose it.
	/// CreateInMemorySQLiteDatabase returns its connection still open.
	/// </summary>
	public class DatabaseManagement
	{
		// RegExes needed to get Oracle sequence info from schema arrays

		static Regex seqRegex = new Regex(@"([\w]+)[_][S][E][Q]");
		/// <summary>
		/// seqRegex captures the word characters before an uppercase "_SEQ": "CREATE SEQUENCE
		/// Alarms_SEQ" gives "Alarms", and "Foo_Bar_SEQ" gives "Foo_Bar" because \w includes the
		/// underscore. keyRegex captures the single column inside "KEY ( col )", so "PRIMARY KEY
		/// (ID)" gives "ID". Both are case-sensitive and are applied only to the Oracle schema
		/// arrays.
		/// </summary>
		static Regex keyRegex = new Regex(@"[K][E][Y][\s]*\([\s]*([\w]+)[\s]*\)");

		// Tables in dependency order

		private string[] schema8Tables = new string[] {
			"tblAlarmGeneration",
			"tblAlarmNotification",
			"tblAuthorization",
			"tblConfiguration",
			"tblDatabases",
			"tblDescriptions",
			"tblErrorCodes",
			"tblGenericQuantities",
			"tblLog",
			"tblPacketInfo",
			"tblPartitions",
			"tblPrimaryDevices",
			"tblScheduledItems",
			"tblSchedules",
			"tblSysProcs",
			"Data",
			"Sites",
			"ExtendedDataInfoMGD",
			"Units",
			"MGDDevices",
			"Modules",
			"DataTypes",
			"Nodes",
			"Devices",
			"Graphs",
			"tblDataSets",
			"tblDataPoints",
			"tblDataPointsSets",
			"tblElnonoQuantities",
			"tblDataUnits"
		};

		// Oracle creates a sequence whenever you create a table with an automatically generated primary key.
		// This class stores info about one of the sequences.

		private class OracleSequenceInfo {
			/// <summary>
			/// Primary-key column taken from keyRegex; GetMaxFieldValue reads MAX of this column.
			/// </summary>
			private string identityField;
			/// <summary>
			/// Text captured before "_SEQ". It is used both as the table queried for the maximum
			/// and, with "_SEQ" appended, as the sequence name, so an entry only fits where the
			/// sequence is named after its table.
			/// </summary>
			private string table;

			public OracleSequenceInfo(string identityField, string table) {
				this.identityField = identityField;
				this.table = table;
			}

			public string IdentityField {
				get {return identityField;}
			}

			public string Table {
				get {return table;}
			}
		}

		// Only lets the types written by SerializeTable()/SerializeDatabase() be read back.

		private sealed class TableDataBinder : SerializationBinder {

			/// <summary>
			/// Resolves the name from the stream together with its assembly. With throwOnError
			/// false an unknown name yields null, and both that and a type rejected by IsAllowed
			/// stop deserialization with a SerializationException.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName) {
				Type type = Type.GetType(typeName + ", " + assemblyName, false);

				if(type == null || !IsAllowed(type)) {
					throw new SerializationException("Unexpected type in table data: " + typeName);
				}

				return type;
			}

			/// <summary>
			/// Arrays and List&lt;T&gt; are judged by their element type, recursively.
			/// List&lt;List&lt;object&gt;&gt; passes because object does, and byte[] passes because
			/// byte is primitive. The allowed leaf types are primitives, object, string, decimal,
			/// DateTime, TimeSpan, Guid, DBNull and the UnitySerializationHolder through which
			/// BinaryFormatter writes DBNull.Value.
			/// </summary>
			private static bool IsAllowed(Type type) {
				if(type.IsArray) return IsAllowed(type.GetElementType());
				if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsAllowed(type.GetGenericArguments()[0]);

				return type.IsPrimitive || type == typeof(object) || type == typeof(string) || type == typeof(decimal)
					|| type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(DBNull)
					|| type.FullName == "System.UnitySerializationHolder";
			}
		}

		/// <summary>
		/// Populate.EMPTY returns before any connection is made. FULL runs the schema and then the
		/// seed rows; any other value runs the schema only. Everything runs in one TransGuard
		/// transaction, and makeValid is reached only if no statement threw.
		/// </summary>
		private void PrepareDatabase(string connectString, DatabaseType dt, Populate populate) {

			if(populate == Populate.EMPTY) return;

			// Each "password=" value is masked up to the next ';', case-insensitively and with
			// spaces allowed before '='. For example, "User ID=u;Password=p;X=1" is logged as
			// "User ID=u;Password=*****;X=1". A null string is logged as empty.
			Logger.LogDebug("connectString='" + Regex.Replace(connectString ?? "", @"(?i)(password\s*=)[^;]*", "$1*****") + "'");

			using(IDatabaseConnection conn = DatabaseConnectionFactory.CreateConnection(new ConnectionParameters(connectString, dt))) {

				conn.Open();

				using(TransGuard transGuard = new TransGuard(conn)) {

					// CreateSchema8 has to come first because the seed inserts target the tables
					// it creates.
					CreateSchema8(conn, transGuard.Trans, dt);
					if(populate == Populate.FULL) PopulateDatabase(conn, transGuard.Trans);
					transGuard.makeValid();
				}
			}
		}

		/// <summary>
		/// Runs one statement in trans. On failure it logs the statement text and the message, then
		/// uses a bare throw so the caller gets the original exception and stack.
		/// </summary>
		private void ExecuteStatement(IDatabaseConnection conn, IDatabaseTransaction trans, string statement) {

			try {
				conn.CreateSQLCommand(statement).ExecuteNonQuery(trans);
			}
			catch(Exception e) {
				Logger.LogError("Cannot execute: " + statement);
				Logger.LogError(e.Message);
				throw;
			}
		}

		/// <summary>
		/// Runs the array in order and stops at the first failing statement, leaving the rest
		/// unrun.
		/// </summary>
		private void ExecuteStatements(IDatabaseConnection conn, IDatabaseTransaction trans, string[] statements) {

			foreach(string statement in statements) {
				ExecuteStatement(conn, trans, statement);
			}
		}

		/// <summary>
		/// Tokens placed unquoted in the DataUnit and DataType tuples. PopulateDatabase replaces
		/// each one with conn.FormatSpecial of the matching quoted degree literal before executing.
		/// FormatSpecialDeg ends in an underscore, so it never matches inside the DegC or DegF
		/// tokens, and the three replacements can run in any order.
		/// </summary>
		public static string FormatSpecialDegC = "FORMATSPECIALDEGC";
		public static string FormatSpecialDegF = "FORMATSPECIALDEGF";
		public static string FormatSpecialDeg = "FORMATSPECIALDEG_";

		/// <summary>
		/// Picks the engine's Schema8 array before connecting, so an unknown DatabaseType throws
		/// ArgumentException without opening anything. The drop and the selected create statements
		/// then run in one transaction.
		/// </summary>
		private void CreateAlarmsTable(string connectString, DatabaseType dt) {
			string[] schema = null;

			switch(dt) {
				case DatabaseType.Access: schema = Schema8_AccessSchema.CreateSchema; break;
				case DatabaseType.Oracle: schema = Schema8_OracleSchema.CreateSchema; break;
				case DatabaseType.SQLite: schema = Schema8_SQLiteSchema.CreateSchema; break;
				case DatabaseType.SQLServer: schema = Schema8_SQLServerSchema.CreateSchema; break;
				default: throw new ArgumentException("Invalid database type!");
			}

			using(IDatabaseConnection conn = DatabaseConnectionFactory.CreateConnection(new ConnectionParameters(connectString, dt))) {

				conn.Open();

				using(TransGuard transGuard = new TransGuard(conn)) {

					// Drop the current alarms table 
					
					ExecuteStatement(conn, transGuard.Trans, "DROP TABLE tblAlarmNotification");

					// Create the new alarms table

					foreach(string statement in schema) {
						// Statements are chosen by case-sensitive StartsWith and run in their
						// order within the schema array, so the table statements run wherever that
						// array places them. Being a prefix test, "CREATE TABLE Alarms" also
						// matches any longer table name that starts with it. If the DROP above
						// fails, ExecuteStatement rethrows and nothing here runs.
						if(
							statement.StartsWith("CREATE TABLE Alarms")
							||
							statement.StartsWith("ALTER TABLE Alarms")
							||
							statement.StartsWith("CREATE SEQUENCE Alarms_SEQ")
							||
							statement.StartsWith("CREATE TABLE tblAlarmNotification")
							||
							statement.StartsWith("CREATE TABLE NotificationGroup")
						) {
							ExecuteStatement(conn, transGuard.Trans, statement);
						}
					}

					// Reached only when the drop and every selected statement succeeded.
					transGuard.makeValid();

				}  // end of using TransGuard

			}   // end of using IDatabaseConnection

		}   // end of CreateAlarmsTable()

		/// <summary>
		/// A missing file is not an error. File.Delete still throws when the file exists but is
		/// read-only or in use.
		/// </summary>
		private void DeleteIfExists(string path) {

			if(File.Exists(path)) {
				File.Delete(path);
			}
		}

		/// <summary>
		/// ADOX Catalog.Create makes the database file at path. PrepareDatabase then fills it over
		/// a separate connection built from the same connect string. The catalog's ActiveConnection
		/// is closed only after PrepareDatabase returns.
		/// </summary>
		public void CreateAccessDatabase(string path, Populate populate) {
			ADOX.Catalog cat = new ADOX.CatalogClass();
			ADODB.Connection cn;

			string connectString = "Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + path;

			cat.Create(connectString);
			PrepareDatabase(connectString, DatabaseType.Access, populate);

			cn = (ADODB.Connection)cat.ActiveConnection;

			if(cn != null) {
				cn.Close();
			}
		}

		/// <summary>
		/// Only removes the file; no connection is opened and nothing is checked inside it.
		/// </summary>
		public void DropAccessDatabase(string path) {

			DeleteIfExists(path);
		}

		/// <summary>
		/// Uses the same Jet connect string as CreateAccessDatabase, so path must already hold a
		/// database made there.
		/// </summary>
		public void AddAlarmsAccess(string path) {
			string connectStr = "Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + path;
			CreateAlarmsTable(connectStr, DatabaseType.Access);
		}

		/// <summary>
		/// The first open and close touches the file before PrepareDatabase runs. With
		/// Populate.EMPTY, where PrepareDatabase returns at once, that open is the only step taken.
		/// </summary>
		public void CreateSQLiteDatabase(string path, Populate populate) {
			using(IDatabaseConnection conn = DatabaseConnectionFactory.CreateConnection(new ConnectionParameters("Data Source=" + path, DatabaseType.SQLite))) {
				conn.Open();
			}

			PrepareDatabase("Data Source=" + path, DatabaseType.SQLite, populate);
		}

		/// <summary>
		/// The caller owns the returned connection and must dispose it. An in-memory SQLite
		/// database lives only while its connection is open, so this connection is not wrapped in
		/// using. The schema and seed rows go through one TransGuard as in PrepareDatabase.
		/// GetVersion is called in that transaction only for FULL, and its result is discarded.
		/// </summary>
		public IDatabaseConnection CreateInMemorySQLiteDatabase(Populate populate) {

			IDatabaseConnection conn = DatabaseConnectionFactory.CreateConnection(
				new ConnectionParameters("Data source=:memory:", DatabaseType.SQLite)
			);
			conn.Open();

			if(populate != Populate.EMPTY) {
				using(TransGuard transGuard = new TransGuard(conn)) {

					CreateSchema8(conn, transGuard.Trans, DatabaseType.SQLite);
					if(populate == Populate.FULL) {
						PopulateDatabase(conn, transGuard.Trans);
						conn.GetVersion(transGuard.Trans);
					}
					transGuard.makeValid();
				}
			}

			return conn;
		}

		public void DropSQLiteDatabase(string path) {

			DeleteIfExists(path);
		}

		public void AddAlarmsSQLite(string path) {
			CreateAlarmsTable("Data Source=" + path, DatabaseType.SQLite);
		}

		/// <summary>
		/// Wraps a SQL Server identifier in brackets and doubles any ']': "my]db" becomes
		/// "[my]]db]", and null becomes "[]".
		/// </summary>
		private static string QuoteSQLServerName(string name) {
			return "[" + (name ?? "").Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Doubles single quotes for a T-SQL string literal: "it's" becomes "it''s", and null
		/// becomes "".
		/// </summary>
		private static string EscapeSQLString(string value) {
			return (value ?? "").Replace("'", "''");
		}

		/// <summary>
		/// For major version 9 and above, the login is made with CREATE LOGIN inside trans, with
		/// the password embedded as an escaped literal. Below 9, sp_addlogin is called with name
		/// and password as parameters and no transaction set. This matches CreateSQLServerUser,
		/// which passes a null transaction for those versions.
		/// </summary>
		private void CreateSQLServerDatabaseServerUser(SqlConnection cn, SqlTransaction trans, string user, string password, int version) {
			if(version >= 9) {
				using(SqlCommand loginCmd = new SqlCommand("CREATE LOGIN " + QuoteSQLServerName(user) + " WITH PASSWORD = '" + EscapeSQLString(password) + "'", cn)) {
					loginCmd.Transaction = trans;
					loginCmd.ExecuteNonQuery();
				}
			}
			else {
				using(SqlCommand loginCmd = new SqlCommand("sp_addlogin", cn)) {
					loginCmd.CommandType = CommandType.StoredProcedure;
					loginCmd.Parameters.Add("@loginame", SqlDbType.NVarChar).Value = user;
					loginCmd.Parameters.Add("@passwd", SqlDbType.NVarChar).Value = password;
					loginCmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Maps the login of the same name to a database user and then issues each entry of the
		/// version's permission set as "&lt;rights&gt; TO [user]". Version 9 and above uses CREATE
		/// USER ... FOR LOGIN. Older versions use sp_grantdbaccess, which runs without trans set.
		/// </summary>
		private void CreateSQLServerDatabaseUser(SqlConnection cn, SqlTransaction trans, string user, string password, int version) {
			string[] permissions = null;

			if(version >= 9) {
				using(SqlCommand cmd = new SqlCommand("CREATE USER " + QuoteSQLServerName(user) + " FOR LOGIN " + QuoteSQLServerName(user), cn)) {
					cmd.Transaction = trans;
					cmd.ExecuteNonQuery();
				}

				// Each string is completed with " TO [user]" in the loop below, so no entry may
				// carry its own grantee.
				permissions  = new string[] {"GRANT BACKUP DATABASE", "GRANT BACKUP LOG", "GRANT CONTROL"};
			}
			else {
				using(SqlCommand cmd = new SqlCommand("sp_grantdbaccess", cn)) {
					cmd.CommandType = CommandType.StoredProcedure;
					cmd.Parameters.Add("@loginame", SqlDbType.NVarChar).Value = user;
					cmd.ExecuteNonQuery();
				}

				permissions = new string[] {"GRANT BACKUP DATABASE", "GRANT CREATE TABLE", "GRANT ALL"};
			}

			foreach(string rights in permissions) {
				using(SqlCommand cmd = new SqlCommand(rights + " TO " + QuoteSQLServerName(user), cn)) {
					cmd.Transaction = trans;
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Returns true only if a connection to master opens with these credentials. Any exception,
		/// whatever its cause, gives false.
		/// </summary>
		private bool TestSQLServerUserLogin(string server, string user, string password) {

			try {
				string connStr = "Data Source=" + server + ";User ID=" + user + ";Password=" + password + ";Database=master";
				using(SqlConnection cn = new SqlConnection(connStr)) {
					cn.Open();
				}
				return true;
			}
			catch(Exception) {
				return false;
			}
		}

		/// <summary>
		/// Counts matching rows in master.dbo.syslogins, with the name passed as a parameter rather
		/// than placed in the SQL text. A null user is sent as DBNull.
		/// </summary>
		private bool SQLServerDatabaseServerUserExists(SqlConnection cn, SqlTransaction trans, string user) {

			using(SqlCommand cmd = new SqlCommand("SELECT COUNT(loginname) FROM master.dbo.syslogins WHERE loginname = @user", cn)) {
				cmd.Transaction = trans;
				cmd.Parameters.Add("@user", SqlDbType.NVarChar).Value = (object)user ?? DBNull.Value;
				return Convert.ToInt64(cmd.ExecuteScalar()) != 0;
			}
		}

		/// <summary>
		/// Connects to the target database as the admin and creates the login only when no login of
		/// that name exists, so repeating the call for the same user does nothing. A transaction is
		/// opened only for version 9 and above. On failure the error is logged, any transaction is
		/// rolled back, and the exception is rethrown; the finally block disposes the transaction.
		/// </summary>
		private void CreateSQLServerUser(string server, string adminUser, string adminPassword, string user, string password, string databaseName, int version) {
			string connStr = "Data Source=" + server + ";User ID=" + adminUser + ";Password=" + adminPassword + ";Database=" + databaseName;

			using(SqlConnection cn = new SqlConnection(connStr)) {
				cn.Open();

				SqlTransaction trans = null;

				if(version >= 9) {
					trans = cn.BeginTransaction();
				}

				try {
					if(!SQLServerDatabaseServerUserExists(cn, trans, user)) {
						CreateSQLServerDatabaseServerUser(cn, trans, user, password, version);
					}

					if(trans != null) {
						trans.Commit();
					}
				}
				catch(Exception e) {
					Logger.LogError(e);
					if(trans != null) {
						trans.Rollback();
					}
					throw;
				}
				finally {
					if(trans != null) {
						trans.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Reads version, level and edition from one SERVERPROPERTY row. All outputs are first set
		/// to 0 or "", so they stay defined if no row comes back. The version is split on '.', so
		/// "8.00.2042" gives major 8, minor 0 and build 2042. A version with fewer than three parts
		/// throws at the indexing, and a non-numeric part throws in Convert.ToInt32.
		/// </summary>
		public void GetSQLServerVersion(SqlConnection cn, out int majorVersion, out int minorVersion, out int build, out string productLevel, out string edition) {
			string cmdText = "SELECT CAST(SERVERPROPERTY('productversion') AS VARCHAR) AS ProductVersion, CAST(SERVERPROPERTY('productlevel') AS VARCHAR) AS ProductLevel, CAST(SERVERPROPERTY('edition') AS VARCHAR) AS Edition";
			using(SqlCommand cmd = new SqlCommand(cmdText, cn)) {
				majorVersion = 0;
				minorVersion = 0;
				build = 0;
				productLevel = "";
				edition = "";

				using(IDataReader rdr = cmd.ExecuteReader()) {
					if(rdr.Read()) {
						string v = Convert.ToString(rdr["ProductVersion"]);
						productLevel = Convert.ToString(rdr["ProductLevel"]);
						edition = Convert.ToString(rdr["Edition"]);

						string[] sv = v.Split('.');

						// 8.00.2042
						majorVersion = Convert.ToInt32(sv[0]);
						minorVersion = Convert.ToInt32(sv[1]);
						build = Convert.ToInt32(sv[2]);
					}
				}
			}
		}

		/// <summary>
		/// Passes an empty createExt, so the CREATE DATABASE text ends in a single trailing space.
		/// </summary>
		public void CreateSQLServerDatabase(string server, string adminUser, string adminPassword, string user, string password, string databaseName, Populate populate) {
			CreateSQLServerDatabase(server, adminUser, adminPassword, user, password, databaseName, populate, "");
		}

		/// <summary>
		/// Runs in order: create the database from master; set SIMPLE recovery, where a
		/// SqlException is only logged; read the major version; create the login if missing; make
		/// the user owner in the new database; build the schema as the new user. createExt is
		/// appended after the bracketed name as given. Any other failure is logged and rethrown,
		/// and objects made by earlier steps are left in place.
		/// </summary>
		public void CreateSQLServerDatabase(string server, string adminUser, string adminPassword, string user, string password, string databaseName, Populate populate, string createExt) {

			string cmdText = null;

			try {
				//########## Create the databse ###########

				string connStr = "Data Source=" + server + ";User ID=" + adminUser + ";Password=" + adminPassword + ";Database=master";
				using(SqlConnection cn = new SqlConnection(connStr)) {
					cn.Open();
					// Only the database name is quoted here; createExt goes into the statement
					// text unchanged.
					cmdText = "CREATE DATABASE " + QuoteSQLServerName(databaseName) + " " + createExt;

					using(SqlCommand cmd = new SqlCommand(cmdText, cn)) {
						cmd.ExecuteNonQuery();
					}
				}

				//########## Alter the database ###########

				try {
					using(SqlConnection cn = new SqlConnection(connStr)) {
						cn.Open();
						cmdText = "ALTER DATABASE " + QuoteSQLServerName(databaseName) + " SET RECOVERY SIMPLE";

						using(SqlCommand cmd = new SqlCommand(cmdText, cn)) {
							cmd.ExecuteNonQuery();
						}
					}
				}
				catch(SqlException e) {
					Logger.LogError("Cannot alter database: " + e);
				}

				//######### Create the user login ##########

				int version;
				// Only the major version decides the paths below; minor, build, level and edition
				// are read but not used in this method.
				int minorVersion;
				int build;
				string productLevel;
				string edition;

				using(SqlConnection cn = new SqlConnection(connStr)) {
					cn.Open();
					GetSQLServerVersion(cn, out version, out minorVersion, out build, out productLevel, out edition);
				}

				// The same major version chooses both how the login is created and, below, how the
				// user is made owner.
				CreateSQLServerUser(server, adminUser, adminPassword, user, password, databaseName, version);

				//######### Add the user to the database ##########

				connStr = "Data Source=" + server + ";User ID=" + adminUser + ";Password=" + adminPassword + ";Database=" + databaseName;

				using(SqlConnection cn = new SqlConnection(connStr)) {
					cn.Open();

					// Version 9 and above creates a database user for the login and adds it to
					// db_owner through sp_addrolemember. Older versions call sp_changedbowner to
					// make the login the database owner.
					if(version >= 9) {
						cmdText = "CREATE USER " + QuoteSQLServerName(user) + " FOR LOGIN " + QuoteSQLServerName(user);

						using(SqlCommand cmd = new SqlCommand(cmdText, cn)) {
							cmd.ExecuteNonQuery();
						}

						using(SqlCommand roleCmd = new SqlCommand("sp_addrolemember", cn)) {
							roleCmd.CommandType = CommandType.StoredProcedure;
							roleCmd.Parameters.Add("@rolename", SqlDbType.NVarChar).Value = "db_owner";
							roleCmd.Parameters.Add("@membername ", SqlDbType.NVarChar).Value = user;
							roleCmd.ExecuteNonQuery();
						}
					}
					else {
						using(SqlCommand cmd = new SqlCommand("sp_changedbowner", cn)) {
							cmd.CommandType = CommandType.StoredProcedure;
							cmd.Parameters.Add("@loginame", SqlDbType.NVarChar).Value = user;
									cmd.ExecuteNonQuery();
						}
					}
				}

				//####################################

				string cnStr = "Data Source=" + server + ";User ID=" + user + ";Password=" + password + ";Initial Catalog=" + databaseName;
				// Logs in as the new user with Initial Catalog set to the new database, so
				// PrepareDatabase creates the schema objects under that user.
				PrepareDatabase(cnStr, DatabaseType.SQLServer, populate);
			}
			catch(Exception e) {
					Logger.LogError(e);
					throw;
			}
		}

		/// <summary>
		/// Connects to master. The existence check passes the name as a parameter, while the DROP
		/// uses the bracket-quoted name, so a database that does not exist is skipped without
		/// error.
		/// </summary>
		public void DropSQLServerDatabase(string server, string username, string password, string dbname) {
			string connStr = "Server=" + server + ";User ID=" + username + ";Password=" + password + ";Database=master";

			using(SqlConnection cn = new SqlConnection(connStr)) {
				cn.Open();
				string cmdText = "IF EXISTS (SELECT name FROM master.dbo.sysdatabases WHERE name = @dbname) DROP DATABASE " + QuoteSQLServerName(dbname);
				using(SqlCommand cmd = new SqlCommand(cmdText, cn)) {
					cmd.Parameters.Add("@dbname", SqlDbType.NVarChar).Value = (object)dbname ?? DBNull.Value;
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Uses the admin credentials against the existing database, then replaces the alarm tables
		/// there via CreateAlarmsTable.
		/// </summary>
		public void AddAlarmsSQLServer(string server, string databaseName, string adminUser, string adminPassword) {
			string cnStr = "Data Source=" + server + ";User ID=" + adminUser + ";Password=" + adminPassword + ";Initial Catalog=" + databaseName;
			CreateAlarmsTable(cnStr, DatabaseType.SQLServer);
		}

		/// <summary>
		/// For each statement containing "&lt;name&gt;_SEQ", finds the first statement that
		/// contains &lt;name&gt; and "PRIMARY KEY" and whose KEY clause keyRegex can read, then
		/// records (key column, name). For example, a "CREATE SEQUENCE Alarms_SEQ" statement plus a
		/// statement with "Alarms ... PRIMARY KEY (ID)" adds ("ID", "Alarms"). The name test is a
		/// substring Contains. A sequence with no readable key adds nothing. The ref list is
		/// appended to, not replaced.
		/// </summary>
		private void GetOracleSequenceInfo(string[] SQL, ref List<OracleSequenceInfo> sequenceInfoList) {

			foreach(string s in SQL) {

				Match m = seqRegex.Match(s);

				if(m.Success) {
					string sequence = m.Groups[1].Value;
					foreach(string s2 in SQL) {
						if(s2.Contains(sequence) && s2.Contains("PRIMARY KEY")) {
							m = keyRegex.Match(s2);
							if(m.Success) {
								sequenceInfoList.Add(new OracleSequenceInfo(m.Groups[1].Value, sequence));
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false with max at 0 when the table has no rows or the column holds only NULLs,
		/// since MAX then yields DBNull. Otherwise max is MAX(field) converted to long. Both names
		/// go into the SQL text as given.
		/// </summary>
		private bool GetMaxFieldValue(IDatabaseConnection conn, IDatabaseTransaction trans, string table, string field, out long max) {
			max = 0;

			using(IDataReader rdr = conn.CreateSQLCommand("SELECT MAX(" + field + ") AS TheMax FROM " + table).ExecuteReader(trans)) {
				if(rdr.Read()) {
					object o = rdr["TheMax"];
					if(o != DBNull.Value) {
						max = Convert.ToInt64(o);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Moves &lt;table&gt;_SEQ so that its next value lies past val. Suppose the sequence would
		/// return 5 and val is 20: the first NEXTVAL uses 5, inc is 15, the NEXTVAL under increment
		/// 15 returns 20, the increment goes back to 1, and the last NEXTVAL uses 21, so the next
		/// insert gets 22. If the first NEXTVAL already equals val, the method returns and the next
		/// value is val + 1.
		/// </summary>
		private void ResetOracleSequence(IDatabaseConnection conn, IDatabaseTransaction trans, string table, long val) {

			// Get the next sequence number

			long OldLevel = Convert.ToInt64(conn.CreateSQLCommand("SELECT " + table + "_SEQ.NEXTVAL FROM DUAL").ExecuteScalar(trans));

			// Get how much we have to adjust the sequence

			long inc = val - OldLevel;

			// inc is computed before this test; when there is nothing to adjust, no ALTER SEQUENCE
			// is issued.
			if(val == OldLevel) return;

			conn.CreateSQLCommand("ALTER SEQUENCE " + table + "_SEQ INCREMENT BY " + inc).ExecuteNonQuery(trans);

			// Get the actual level after the increment

			OldLevel = Convert.ToInt64(conn.CreateSQLCommand("SELECT " + table + "_SEQ.NEXTVAL FROM DUAL").ExecuteScalar(trans));

			// Set the incrment back to 1

			conn.CreateSQLCommand("ALTER SEQUENCE " + table + "_SEQ INCREMENT BY 1").ExecuteNonQuery(trans);

			// Get the sequence number once so that the sequence increments

			OldLevel = Convert.ToInt64(conn.CreateSQLCommand("SELECT " + table + "_SEQ.NEXTVAL FROM DUAL").ExecuteScalar(trans));
		}

		/// <summary>
		/// Builds a new list from both Oracle schema arrays, Schema8 first and then Unchanged78, so
		/// the result never carries entries from an earlier call.
		/// </summary>
		private void GetAllOracleSequences(out List<OracleSequenceInfo> sequenceInfoList) {

			sequenceInfoList = new List<OracleSequenceInfo>();

			// Get a list of all the tables with identity fields

			GetOracleSequenceInfo(Schema8_OracleSchema.CreateSchema, ref sequenceInfoList);
			GetOracleSequenceInfo(Unchanged78_OracleSchema.CreateSchema, ref sequenceInfoList);

		}

		/// <summary>
		/// Only tables that hold at least one non-NULL key value are reset; the sequence of an
		/// empty table is left as it is.
		/// </summary>
		private void ResetOracleSequences(IDatabaseConnection conn, IDatabaseTransaction trans, List<OracleSequenceInfo> sequenceInfoList) {

			long max;

			foreach(OracleSequenceInfo sequenceInfo in sequenceInfoList) {

				if(GetMaxFieldValue(conn, trans, sequenceInfo.Table, sequenceInfo.IdentityField, out max)) {
					ResetOracleSequence(conn, trans, sequenceInfo.Table, max);
				}
			}
		}

		/// <summary>
		/// Opens its own Oracle connection and resets every known sequence in one TransGuard
		/// transaction.
		/// </summary>
		private void ResetOracleSequences(string connectString) {

			List<OracleSequenceInfo> sequenceInfoList;

			GetAllOracleSequences(out sequenceInfoList);

			using(IDatabaseConnection conn = DatabaseConnectionFactory.CreateConnection(new ConnectionParameters(connectString, DatabaseType.Oracle))) {
				conn.Open();

				using(TransGuard transGuard = new TransGuard(conn)) {
					ResetOracleSequences(conn, transGuard.Trans, sequenceInfoList);
					transGuard.makeValid();
				}
			}
		}

		/// <summary>
		/// Resets every sequence found in the Oracle schema arrays inside the caller's transaction.
		/// PopulateDatabase uses this after its explicit-ID inserts.
		/// </summary>
		private void ResetOracleSequences(IDatabaseConnection conn, IDatabaseTransaction trans) {
			List<OracleSequenceInfo> sequenceInfoList;

			GetAllOracleSequences(out sequenceInfoList);

			ResetOracleSequences(conn, trans, sequenceInfoList);
		}

		/// <summary>
		/// Runs on the admin connection, in order: the user must exist before the grants and the
		/// quota that follow. User, password and tablespace name go into the SQL text unquoted, and
		/// the temporary tablespace is fixed as "temp". Each command executes at once, so a failing
		/// grant throws and leaves the user and the earlier grants in place.
		/// </summary>
		private void CreateOracleUser(OracleConnection cn, string user, string password, string tablespaceName) {
			new OracleCommand("CREATE USER " + user + " IDENTIFIED BY " + password + " DEFAULT TABLESPACE " + tablespaceName + " TEMPORARY TABLESPACE temp", cn).ExecuteNonQuery();

			string[] grants = {
                              "GRANT CREATE CLUSTER TO ",
                              "GRANT CREATE DATABASE LINK TO ", 
                              "GRANT CREATE DIMENSION TO ", 
                              "GRANT CREATE INDEXTYPE TO ", 
                              "GRANT CREATE JOB TO ", 
                              "GRANT CREATE MATERIALIZED VIEW TO ", 
                              "GRANT CREATE OPERATOR TO ", 
                              "GRANT CREATE PROCEDURE TO ", 
                              "GRANT CREATE SEQUENCE TO ", 
                              "GRANT ALTER SESSION TO ", 
                              "GRANT CREATE SESSION TO ", 
                              "GRANT CREATE SYNONYM TO ", 
                              "GRANT CREATE TABLE TO ", 
                              "GRANT CREATE TRIGGER TO ", 
                              "GRANT CREATE TYPE TO ", 
                              "GRANT CREATE VIEW TO ", 
                              "GRANT SELECT ON DUAL TO "};

			// Every grant string already ends in "TO ", so appending the user name completes it.
			foreach(string s in grants) {
				new OracleCommand(s + user, cn).ExecuteNonQuery();
			}

			new OracleCommand("ALTER USER " + user + " QUOTA UNLIMITED ON " + tablespaceName, cn).ExecuteNonQuery();
		}

		/// <summary>
		/// As admin, creates a tablespace whose datafile is named after it (4M to start, growing by
		/// 5M with no maximum), then the user that owns it. It then reconnects as that user so
		/// PrepareDatabase builds the schema under the user's own account.
		/// </summary>
		public void CreateOracleDatabase(string dataSource, string adminUser, string adminPassword, string user, string password, string tablespaceName, Populate populate) {

			// Create the server connection

			using(OracleConnection cn = new OracleConnection("Data Source=" + dataSource + ";User ID=" + adminUser + ";Password=" + adminPassword + ";Persist Security Info=True;Unicode=True")) {
				cn.Open();

				// Create the tablespace

				new OracleCommand("CREATE TABLESPACE " + tablespaceName + " LOGGING DATAFILE '" + tablespaceName + ".dbf' SIZE 4M REUSE AUTOEXTEND ON NEXT 5M MAXSIZE UNLIMITED", cn).ExecuteNonQuery();

				CreateOracleUser(cn, user, password, tablespaceName);
			}

			// Create the database tables
			
			string connStr = "Data Source=" + dataSource + ";User ID=" + user + ";Password=" + password + ";Persist Security Info=True;Unicode=True";
			PrepareDatabase(connStr, DatabaseType.Oracle, populate);
		}

		/// <summary>
		/// Builds an Oracle connection string from the data source and the given credentials, then
		/// replaces the alarm tables through CreateAlarmsTable.
		/// </summary>
		public void AddAlarmsOracle(string dataSourceStr, string adminUser, string adminPassword, string tablespaceName) {
			string connStr = "Data Source=" + dataSourceStr + ";User ID=" + adminUser + ";Password=" + adminPassword + ";Persist Security Info=True;Unicode=True";
			CreateAlarmsTable(connStr, DatabaseType.Oracle);
		}

		/// <summary>
		/// Drops the user with CASCADE first, then the tablespace including its contents. Oracle
		/// error code 1918 from the first drop and 959 from the second are ignored. Any other
		/// OracleException is logged and rethrown, and other exception types propagate without
		/// logging.
		/// </summary>
		public void DropOracleDatabase(string dataSource, string adminUser, string adminPassword, string user, string tablespaceName) {

			using(OracleConnection cn = new OracleConnection("Data Source=" + dataSource + ";User ID=" + adminUser + ";Password=" + adminPassword + ";Persist Security Info=True;Unicode=True")) {
				cn.Open();

				// Drop the user

				try {
					new OracleCommand("DROP USER " + user + " CASCADE", cn).ExecuteNonQuery();
				}
				catch(OracleException e) {
					if(e.Code != 1918) {
						Logger.LogError(e);
						throw;
					}
				}

				// Drop the tablespace

				try {
					new OracleCommand("DROP TABLESPACE " + tablespaceName + " INCLUDING CONTENTS", cn).ExecuteNonQuery();
				}
				catch(OracleException e) {
					if(e.Code != 959) {
						Logger.LogError(e);
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Copies every row of table from conn_src into conn_dest inside trans_dest, one INSERT per
		/// row, keeping the source's identity values. Column names and CLR type names come from the
		/// reader's schema table. Each value is then rendered by type: booleans and dates through
		/// the destination's formatters, strings and byte arrays as named parameters, and anything
		/// else as an invariant-culture literal. For an Oracle destination, the table's sequence is
		/// then moved past its new maximum.
		/// </summary>
		public void CopyTable(IDatabaseTransaction trans_dest, IDatabaseConnection conn_dest, IDatabaseTransaction trans_src, IDatabaseConnection conn_src, string table) {

			// Create the SQL command to query all rows in the src table.

			ISQLCommand cmdQuerySrc = conn_src.CreateSQLCommand("SELECT * FROM " + table);

			// Turn off identity field checking

			conn_dest.AllowIdentityValueInsert(trans_dest, table, true);

			string stmtInsert = "";
			List<string> fieldNames = new List<string>();
			List<string> fieldTypes = new List<string>();

			// Get a data reader for the rows of the src table.

			using(IDataReader rdrSrc = cmdQuerySrc.ExecuteReader(trans_src)) {

				// Build our insert statement prefix

				// Only once...

				if(stmtInsert == "") {
					string fieldList = "";
					// Builds the column list and the parallel fieldNames and fieldTypes lists in
					// schema order. fieldTypes holds CLR type names such as "System.String" that
					// the row loop compares against. Columns ID and Name give "INSERT INTO T (ID,
					// Name) VALUES (".
					foreach(DataRow row in rdrSrc.GetSchemaTable().Select(null, null, DataViewRowState.CurrentRows)) {

						// Add to our comma seperated list of field names

						if(fieldList != "") fieldList += ", ";

						string columnName = Convert.ToString(row["ColumnName"]);

						fieldList += columnName;

						// Save the field names

						fieldNames.Add(columnName);

						// Save the field types

						fieldTypes.Add(Convert.ToString(row["DataType"]));
					}

					stmtInsert = "INSERT INTO " + table + " (" + fieldList + ") VALUES (";
				}

				// For each row in the src table...

				while(rdrSrc.Read()) {

					// Create dictionaries in case we have String and/or Byte[] values

					// Need to send these to the command separately, and we don't know the types until run-time
					// so just hang onto the data until we create the SQLCommand.

                    Dictionary<string, string> stringValues = new Dictionary<string, string>();
                    // Keys are the destination's formatted names for "param" + column index, so
                    // each column gets a distinct name within a row. New dictionaries are made per
                    // row because each row gets its own command.
                    Dictionary<string, byte[]> bytesValues = new Dictionary<string, byte[]>();

					// Build the values for the insert prepared statement

					string stmtValues = "";

					// For each column in the src table...

					for(int i = 0; i < fieldTypes.Count; i++) {

						object valueSrc = rdrSrc[i];

                        if (stmtValues != "") stmtValues += ", ";

                        // A NULL in a DateTime column is written as the current time in the
                        // destination's date format, not as NULL. NULLs of every other type become
                        // the literal NULL.
                        if (valueSrc == null || valueSrc == DBNull.Value) {

							// If a NULL value for a DateTime column, use Now instead (only for ApplicationLog, but we've always 
							// done it, and there is a potential hazard (POCO barfing on an unexpected NULL), so keep doing it).
							
							if(fieldTypes[i] == "System.DateTime") {
								stmtValues += conn_dest.FormatDate(DateTime.Now);
							}
							else {
								stmtValues += "NULL";
							}
						}
						else {
							if(fieldTypes[i] == "System.Byte[]") {

								// Send the Byte[] contents to the command instead of the value returned by the data reader because
								// the SQLServer driver doesn't recognize VARBINARY or IMAGE and just sends a string (doesn't work).

								// Just store the name of the Byte[]s in the command; the blobs are added to the command
								// once it has been created.
									
								if(!rdrSrc.IsDBNull(i)) {
									// GetBytes with a null buffer returns the field's total
									// length, which sizes the array; the second call copies the
									// whole blob from offset 0.
									int size = Convert.ToInt32(rdrSrc.GetBytes(i, 0, null, 0, 0)); // get size of blob

									byte[] ar = new byte[size];
									rdrSrc.GetBytes(i, 0, ar, 0, size);

									string s = conn_dest.FormatParameter("param" + i);
									bytesValues[s] = ar;
									stmtValues += s;
								}
								else {
									stmtValues += "NULL";
								}
							}
							else {

								if(fieldTypes[i] == "System.Boolean") {
									stmtValues += conn_dest.FormatBoolean(Convert.ToBoolean(valueSrc));
								}
								else if(fieldTypes[i] == "System.DateTime") {

									// The date is read again through conn_src.ParseDateTime by
									// column name instead of using valueSrc, then formatted for
									// the destination.
									stmtValues += conn_dest.FormatDate(conn_src.ParseDateTime(rdrSrc, fieldNames[i]));
								}
								else if(fieldTypes[i] == "System.String") {

									// Save the string in the command instead of the value returned by the data reader because
									// the PocketPC database has a case sensitive column named MaxVelocity which the SQLServer driver does
									// not recognize (reports no such column MaxVelocity).

									string s = conn_dest.FormatParameter("param" + i);
									stringValues[s] = Convert.ToString(valueSrc);
									stmtValues += s;
								}
								else {
									// InvariantCulture keeps '.' as the decimal point, so 2.5 is
									// written "2.5". Under a culture that writes "2,5", the comma
									// would otherwise split one value into two in the VALUES list.
									stmtValues += Convert.ToString(valueSrc, CultureInfo.InvariantCulture);
								}
							}
						}
					}

					// Execute the insert command for the src table one row at a time

					ISQLCommand cmdInsert = conn_dest.CreateSQLCommand(stmtInsert + stmtValues + ")");

					// Add the strings
					
					foreach(string s in stringValues.Keys) {
						// Parameters are attached only once the command text exists, one AddString
						// per placeholder named in it.
						cmdInsert.AddString(s, stringValues[s]);
					}

					// Add the blobs

					foreach(string s in bytesValues.Keys) {
						cmdInsert.AddBlob(s, bytesValues[s]);
					}
					
					// Execute the insert

					cmdInsert.ExecuteNonQuery(trans_dest);
				}
			}

			// Turn identity field checking back on

			conn_dest.AllowIdentityValueInsert(trans_dest, table, false);

			// Keeps the first entry whose Table equals table (case-sensitive) and resets only that
			// sequence; a table with no entry is not reset. This runs after the inserts so that
			// MAX includes the copied keys.
			if(conn_dest.DatabaseType == DatabaseType.Oracle) {

				List<OracleSequenceInfo> sequenceInfoList, ourSequenceInfoList = new List<OracleSequenceInfo>();

				GetAllOracleSequences(out sequenceInfoList);

				// Only keep the sequence we're interested in (speed). The call to ResetOracleSequences() will keep resetting every sequence, 
				// which is the same as the tables we keep. We only need one.

				foreach(OracleSequenceInfo sequenceInfo in sequenceInfoList) {

					if(sequenceInfo.Table == table) {
						ourSequenceInfoList.Add(sequenceInfo);
						break;
					}
				}

				ResetOracleSequences(conn_dest, trans_dest, ourSequenceInfoList);
			}
		}

		/// <summary>
		/// Writes four BinaryFormatter objects to fs_dest in a fixed order: the table name, a
		/// List&lt;string&gt; of column names, a List&lt;string&gt; of CLR type names, and a
		/// List&lt;List&lt;object&gt;&gt; of rows. DeSerializeTable reads them back in that order.
		/// Every row is held in memory and serialized in one call once the reader is exhausted.
		/// </summary>
		public void SerializeTable(Stream fs_dest, IDatabaseTransaction trans_src, IDatabaseConnection conn_src, string table) {

			BinaryFormatter formatter = new BinaryFormatter();

            formatter.Serialize(fs_dest, table);

			// Create the SQL command to query all rows in the src table.

			ISQLCommand cmdQuerySrc = conn_src.CreateSQLCommand("SELECT * FROM " + table);

			// Get a data reader for the rows of the src table.

			using(IDataReader rdrSrc = cmdQuerySrc.ExecuteReader(trans_src)) {

				List<string> fieldNames = new List<string>();
				List<string> fieldTypes = new List<string>();

				// Get our field names and types

				foreach(DataRow row in rdrSrc.GetSchemaTable().Select(null, null, DataViewRowState.CurrentRows)) {

					fieldNames.Add(Convert.ToString(row["ColumnName"]));
					fieldTypes.Add(Convert.ToString(row["DataType"]));
				}

                formatter.Serialize(fs_dest, fieldNames);
                formatter.Serialize(fs_dest, fieldTypes);

                List<List<object>> recordData = new List<List<object>>();

				// For each row in the src table...

				while(rdrSrc.Read()) {
					
					List<object> recordValues = new List<object>();

					// For each column in the src table...

					for(int i = 0; i < fieldNames.Count; i++) {

						// Byte arrays are read in full through GetBytes, and a NULL blob is stored
						// as null. NULLs in other columns keep whatever the reader returns.
						if(fieldTypes[i] == "System.Byte[]") {

							if(!rdrSrc.IsDBNull(i)) {
								int size = Convert.ToInt32(rdrSrc.GetBytes(i, 0, null, 0, 0)); // get size of blob
								byte[] ar = new byte[size];
								rdrSrc.GetBytes(i, 0, ar, 0, size);
								recordValues.Add(ar);
							}
							else {
								recordValues.Add(null);
							}
						}
						else {
							// Values are read by column name and stored as the source provider
							// returns them. Their types must be ones TableDataBinder accepts, or
							// reading the stream back fails.
							recordValues.Add(rdrSrc[fieldNames[i]]);
						}

					}

					recordData.Add(recordValues);
					
				}

				formatter.Serialize(fs_dest, recordData);
			}
		}

		/// <summary>
		/// Ordinal, case-insensitive membership test used to match table and column names against
		/// those of the destination.
		/// </summary>
		private static bool ContainsIgnoreCase(IEnumerable<string> names, string name) {
			foreach(string n in names) {
				if(string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) return true;
			}
			return false;
		}

		/// <summary>
		/// True only for boxed integral, floating-point and decimal values. bool, char, DateTime,
		/// Guid and string give false, which sends them down the parameter path in
		/// DeSerializeTable.
		/// </summary>
		private static bool IsNumericValue(object value) {
			return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is float || value is double || value is decimal;
		}

		/// <summary>
		/// Reads one table in the order SerializeTable wrote it, through TableDataBinder. The table
		/// must exist in conn_dest and every field name must be one of its columns, both compared
		/// case-insensitively, before any name goes into SQL. Otherwise a SerializationException is
		/// thrown before any insert. Rows are then inserted one command each inside trans_dest.
		/// </summary>
		public void DeSerializeTable(IDatabaseTransaction trans_dest, IDatabaseConnection conn_dest, Stream fs_src) {

			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new TableDataBinder();

            // An object of the wrong type becomes null through "as", and the check below then
            // rejects the stream.
            string table = formatter.Deserialize(fs_src) as string;
            List<string> fieldNames = formatter.Deserialize(fs_src) as List<string>;
            List<string> fieldTypes = formatter.Deserialize(fs_src) as List<string>;
            List<List<object>> recordData = formatter.Deserialize(fs_src) as List<List<object>>;

			if(table == null || fieldNames == null || fieldTypes == null || recordData == null || !ContainsIgnoreCase(conn_dest.GetTables(), table)) {
				throw new SerializationException("Unexpected table in table data: " + table);
			}

			// The field names must be columns of the destination table

			List<string> destColumns = new List<string>();

			// WHERE 1 = 0 returns no rows, so this reader only supplies the destination's column
			// schema.
			using(IDataReader rdrDest = conn_dest.CreateSQLCommand("SELECT * FROM " + table + " WHERE 1 = 0").ExecuteReader(trans_dest)) {
				foreach(DataRow row in rdrDest.GetSchemaTable().Select(null, null, DataViewRowState.CurrentRows)) {
					destColumns.Add(Convert.ToString(row["ColumnName"]));
				}
			}

			foreach(string fieldName in fieldNames) {
				if(fieldName == null || !ContainsIgnoreCase(destColumns, fieldName)) {
					throw new SerializationException("Unexpected field in table data: " + fieldName);
				}
			}
			
			// Turn off identity field checking

			bool ok = true;
			// If the destination refuses the identity-insert switch, rows are still inserted; ok
			// then skips the matching switch-off at the end.
			try {
				conn_dest.AllowIdentityValueInsert(trans_dest, table, true);
			} catch(Exception) {
				ok = false;
			}

			// Create the SQL command to the insert all rows in the src table.

			string stmtInsert = "INSERT INTO " + table + " (";

			// Builds the column list from the field names validated above, so "ID", "Name" gives
			// "INSERT INTO T (ID, Name) VALUES (".
			for(int i = 0; i < fieldNames.Count; i++) {

				stmtInsert += fieldNames[i];

				if(i < fieldNames.Count - 1) {
					stmtInsert += ", ";
				}
			}

			stmtInsert += ") VALUES (";

			// For each row in the src table...

			foreach(List<object> recordValues in recordData) {

                Dictionary<string, string> stringValues = new Dictionary<string, string>();
                Dictionary<string, byte[]> bytesValues = new Dictionary<string, byte[]>();

				// Build the values for the insert prepared statement

				string stmtValues = "";

				// For each column in the src table...

				for(int i = 0; i < fieldNames.Count; i++) {

					// Each row must hold at least fieldNames.Count values, or
					// ArgumentOutOfRangeException is thrown partway through the data. Unlike
					// CopyTable, a NULL date stays NULL here.
					object value = recordValues[i];
					
					if(stmtValues != "") stmtValues += ", ";

					if(value == null || value == DBNull.Value) {
						stmtValues += "NULL";
					}
					else if(fieldTypes[i] == "System.Byte[]") {
						// A value that is not a byte array becomes null through "as", and that
						// null is what AddBlob receives.
						byte[] b = value as byte[];

						string s = conn_dest.FormatParameter("param" + i);
						bytesValues[s] = b;
						stmtValues += s;
					}
					else if(fieldTypes[i] == "System.Boolean") {
						stmtValues += conn_dest.FormatBoolean(Convert.ToBoolean(value));
					}
					else if(fieldTypes[i] == "System.DateTime") {
						stmtValues += conn_dest.FormatDate(Convert.ToDateTime(value));
					}
					else if(fieldTypes[i] == "System.String" || !IsNumericValue(value)) {

						// Strings, and any value that is not a boxed number whatever its declared
						// type, are bound as string parameters; a Guid, for example, goes in as
						// its ToString text. Numbers take the invariant-culture literal path
						// below.
						string s = conn_dest.FormatParameter("param" + i);
						stringValues[s] = Convert.ToString(value);
						stmtValues += s;
					}
					else {
						stmtValues +=  Convert.ToString(value, CultureInfo.InvariantCulture);
					}
				}
				
				// Execute the insert command for the src table one row at a time

				ISQLCommand cmdInsert = conn_dest.CreateSQLCommand(stmtInsert + stmtValues + ")");

				// Add the strings
				
				foreach(string s in stringValues.Keys) {
					cmdInsert.AddString(s, stringValues[s]);
				}

				// Add the blobs

				foreach(string s in bytesValues.Keys) {
					cmdInsert.AddBlob(s, bytesValues[s]);
				}

				cmdInsert.ExecuteNonQuery(trans_dest);
			}

			// Turn identity field checking back on

			if(ok) {
				conn_dest.AllowIdentityValueInsert(trans_dest, table, false);
			}

			// Same single-sequence reset as in CopyTable, run after the inserts so that MAX covers
			// the new keys.
			if(conn_dest.DatabaseType == DatabaseType.Oracle) {

				List<OracleSequenceInfo> sequenceInfoList;

				List<OracleSequenceInfo> ourSequenceInfoList = new List<OracleSequenceInfo>();

				GetAllOracleSequences(out sequenceInfoList);

				// Only keep the sequence we're interested in (speed). The call to ResetOracleSequences() will keep resetting every sequence, 
				// which is the same as the tables we keep. We only need one.

				foreach(OracleSequenceInfo sequenceInfo in sequenceInfoList) {

					if(sequenceInfo.Table == table) {
						ourSequenceInfoList.Add(sequenceInfo);
						break;
					}
				}

				ResetOracleSequences(conn_dest, trans_dest, ourSequenceInfoList);
			}
		}

		/// <summary>
		/// Copies, in schema8Tables order, each listed table that the source reports, matching
		/// names case-sensitively. A source table missing from schema8Tables, such as
		/// DataUnitNames, is never copied. Reads from conn_src pass a null transaction. Every
		/// insert goes into one destination transaction, and makeValid is reached only after the
		/// last table.
		/// </summary>
		public void CopyDatabase(IDatabaseConnection conn_dest, IDatabaseConnection conn_src) {

			List<string> src_tables = new List<string>(conn_src.GetTables());

				IDatabaseTransaction trans_src = null;
				// We can't use a single transaction for the destination database because Oracle won't
				// allow creating sequences inside of a transaction

				using(TransGuard transGuard_dest = new TransGuard(conn_dest)) {

					IDatabaseTransaction trans_dest = transGuard_dest.Trans;
					foreach(string s in schema8Tables) {
						if(src_tables.Contains(s)) {
							CopyTable(trans_dest, conn_dest, trans_src, conn_src, s);
						}
					}

					transGuard_dest.makeValid();
				}
		}

		/// <summary>
		/// Writes an int table count and then each selected table through SerializeTable, in
		/// schema8Tables order, so DeSerializeDatabase replays the inserts in the same order.
		/// Source tables that are not in schema8Tables are not written.
		/// </summary>
		public void SerializeDatabase(Stream fs_dest, IDatabaseTransaction trans_src, IDatabaseConnection conn_src) {
			List<string> src_tables = new List<string>(conn_src.GetTables());
			List<string> ourTables = new List<string>();

			// Put them in dependency order

			foreach(string s in schema8Tables) {
				if(src_tables.Contains(s)) {
					ourTables.Add(s);
				}
			}

			BinaryFormatter formatter = new BinaryFormatter();

			int count = ourTables.Count;

			formatter.Serialize(fs_dest, count);

			foreach(string table in ourTables) {
				SerializeTable(fs_dest, trans_src, conn_src, table);
			}
		}

		/// <summary>
		/// Reads the count written by SerializeDatabase, then that many tables. Each
		/// DeSerializeTable call makes its own formatter, and all of them continue from the
		/// stream's current position. A count larger than the number of tables in the stream makes
		/// the next Deserialize fail at end of stream.
		/// </summary>
		public void DeSerializeDatabase(IDatabaseTransaction trans_dest, IDatabaseConnection conn_dest, Stream fs_src) {
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new TableDataBinder();

			// How many tables?

			int count = Convert.ToInt32(formatter.Deserialize(fs_src));

			for(int i = 0; i < count; i++) {
				DeSerializeTable(trans_dest, conn_dest, fs_src);
			}
		}
		
		/// <summary>
		/// Runs the engine's Schema8 statements and then its Unchanged78 statements in the caller's
		/// transaction. A DatabaseType not listed runs nothing and raises no error, unlike
		/// CreateAlarmsTable.
		/// </summary>
		public void CreateSchema8(IDatabaseConnection conn, IDatabaseTransaction trans, DatabaseType dt) {
	
			switch(dt) {
				case DatabaseType.Access: {

					ExecuteStatements(conn, trans, Schema8_AccessSchema.CreateSchema);
					ExecuteStatements(conn, trans, Unchanged78_AccessSchema.CreateSchema);

					break;
				}
				case DatabaseType.Oracle: {

					ExecuteStatements(conn, trans, Schema8_OracleSchema.CreateSchema);
					ExecuteStatements(conn, trans, Unchanged78_OracleSchema.CreateSchema);

					break;
				}
				case DatabaseType.SQLite: {

					ExecuteStatements(conn, trans, Schema8_SQLiteSchema.CreateSchema);
					ExecuteStatements(conn, trans, Unchanged78_SQLiteSchema.CreateSchema);

					break;
				}
				case DatabaseType.SQLServer: {

					ExecuteStatements(conn, trans, Schema8_SQLServerSchema.CreateSchema);
					ExecuteStatements(conn, trans, Unchanged78_SQLServerSchema.CreateSchema);

					break;
				}
				default: {
					break;
				}
			}
		}

		/// <summary>
		/// For the given engine, runs the Schema7FK drop statements before the Schema7 ones. A
		/// DatabaseType not listed does nothing.
		/// </summary>
		public void DropSchema7(IDatabaseConnection conn, IDatabaseTransaction trans, DatabaseType dt) {
	
			switch(dt) {
				case DatabaseType.Access: {

					ExecuteStatements(conn, trans, Schema7FK_AccessSchema.DropSchema);
					ExecuteStatements(conn, trans, Schema7_AccessSchema.DropSchema);

					break;
				}
				case DatabaseType.Oracle: {

					ExecuteStatements(conn, trans, Schema7FK_OracleSchema.DropSchema);
					ExecuteStatements(conn, trans, Schema7_OracleSchema.DropSchema);

					break;
				}
				case DatabaseType.SQLite: {

					ExecuteStatements(conn, trans, Schema7FK_SQLiteSchema.DropSchema);
					ExecuteStatements(conn, trans, Schema7_SQLiteSchema.DropSchema);

					break;
				}
				case DatabaseType.SQLServer: {

					ExecuteStatements(conn, trans, Schema7FK_SQLServerSchema.DropSchema);
					ExecuteStatements(conn, trans, Schema7_SQLServerSchema.DropSchema);

					break;
				}
				default: {
					break;
				}
			}
		}

		/// <summary>
		/// Column list for the GenericQuantity tuples; the prefix followed by one tuple forms a
		/// complete INSERT with an explicit ID.
		/// </summary>
		public static string GenericQuantityInsertPrefix {
			get {
				return "INSERT INTO tblGenericQuantities (uilGenericQuantityID, sDescription, IsPermanent) VALUES ";
			}
		}

		/// <summary>
		/// Each get builds a new array. The IDs are explicit and not contiguous (13 to 16 are
		/// absent), and the ElnonoQuantity and DataUnit tuples refer to them.
		/// </summary>
		public static string[] GenericQuantityInsertStatements {
			get {
				return new string[] {
					"(1, 'Distance', 1)",
					"(2, 'Flow Rate', 1)",
					"(3, 'Volume', 1)",
					"(4, 'Speed', 1)",
					"(5, 'Conductivity', 1)",
					"(6, 'Concentration', 1)",
					"(7, 'Temperature', 1)",
					"(8, 'pH', 1)",
					"(9, 'Area', 1)",
					"(10, 'Voltage', 1)",
					"(11, 'Ratio', 1)",
					"(12, 'None', 1)",
					"(17, 'Concentration m/v', 1)",
					"(18, 'Concentration v/v', 1)",
					"(19, 'Concentration v/m', 1)",
					"(20, '1/m', 1)",
					"(21, 'NTU', 1)",
					"(22, 'Load', 1)",
					"(23, 'Sample Event', 1)",
					"(24, 'Rain Intensity', 1)",
					"(25, 'Hazen Unit', 1)",
					"(26, 'Alkalinity', 1)",
					"(27, 'Degrees', 1)",
					"(28, 'Atmospheric Pressure', 1)",
					"(29, 'Radiation', 1)",
					"(30, 'Resistivity', 1)",
					"(31, 'Pressure', 1)",
					"(32, 'RFU', 1)",
					"(33, 'area/time', 1)",
					"(34, 'Program Report Event', 1)",
					"(35, 'Summary Report Event', 1)",
					"(36, 'History Event', 1)",
					"(37, 'Diagnostic Event', 1)",
					"(38, 'Current', 1)",
					"(39, 'Generic', 1)",
					"(40, 'Angle', 1)",
					"(41, 'Flag', 1)",
					"(42, 'Frequency', 1)",
					"(43, 'Elapsed Time', 1)",
					"(44, 'Flag Event', 1)",
					"(45, 'Mass', 1)"
			};
		}
		}

		/// <summary>
		/// The second value of each ElnonoQuantity tuple is a uilGenericQuantityID from the generic
		/// list.
		/// </summary>
		public static string ElnonoQuantityInsertPrefix {
			get {
				return "INSERT INTO tblElnonoQuantities (uilElnonoQuantityID, uilGenericQuantityID, sDescription, sAbbrDescription, IsPermanent) VALUES ";
			}
		}

		/// <summary>
		/// For example, "(14, 17, 'Phosphate', ...)" ties Phosphate to generic quantity 17,
		/// 'Concentration m/v'. ID 76 is absent, and the same IDs return as the ElnonoQuantityID of
		/// the DataType rows.
		/// </summary>
		public static string[] ElnonoQuantityInsertStatements {
			get {
				return new string[] {
				"(1, 2, 'Flow Rate', 'Flow', 1)",
				"(2, 1, 'Level', 'Lev', 1)",
				"(3, 1, 'Rainfall', 'Rain', 1)",
				"(4, 5, 'Conductivity', 'Cond', 1)",
				"(5, 6, 'Dissolved Oxygen', 'D.O.', 1)",
				"(6, 7, 'Temperature', 'Temp', 1)",
				"(7, 8, 'pH', 'pH', 1)",
				"(8, 11, 'Percent', 'Perc', 1)",
				"(9, 12, 'Event', 'Event', 1)",
				"(10, 4, 'Velocity', 'Vel', 1)",
				"(11, 3, 'Volume', 'Vol', 1)",
				"(12, 6, 'Total Dissolved Solids', 'T.D.S.', 1)",
				"(13, 6, 'Salinity', 'Sal', 1)",
				"(14, 17, 'Phosphate', 'PO4-P', 1)",
				"(15, 17, 'Ammonia', 'NH4-N', 1)",
				"(16, 17, 'Nitrate', 'NO3-N', 1)",
				"(17, 17, 'TOC', 'TOC', 1)",
				"(18, 17, 'COD', 'COD', 1)",
				"(19, 18, 'Total Suspended  Solids', 'TS', 1)",
				"(20, 19, 'Sludge Index', 'SI', 1)",
				"(21, 18, 'Sludge Volume', 'SV', 1)",
				"(22, 20, 'SAC', 'SAC', 1)",
				"(23, 21, 'Turbidity', 'Turbid', 1)",
				"(24, 22, 'Load', 'LD', 1)",
				"(25, 10, 'Input Voltage', 'Input Voltage', 1)",
				"(26, 11, 'Wireless Signal', 'Wireless Signal', 1)",
				"(27, 24, 'Rainfall Intensity', 'Rainfall Intensity', 1)",
				"(28, 23, 'Sample Event', 'Sample Event', 1)",
				"(29, 5, 'Specific Conductance', 'Spec Cond', 1)",
				"(30, 17, 'Chloride', 'Chloride', 1)",
				"(31, 17, 'Chlorophyll', 'Chlorophyll', 1)",
				"(32, 10, 'O.R.P.', 'O.R.P.', 1)",
				"(33, 17, 'Ammonium', 'NH4', 1)",
				"(34, 30, 'Resistivity', 'Resist', 1)",
				"(35, 31, 'Pressure', 'Pressure', 1)",
				"(36, 32, 'Fluorescence', 'Fluor', 1)",
				"(37, 3, 'Total Displaced Gas', 'TDG', 1)",
				"(38, 29, 'Photosynthesis Radiation', 'Photo Rad', 1)",
				"(39, 33, 'Transmissivity', 'Trans', 1)",
				"(40, 25, 'Color', 'Color', 1)",
				"(41, 26, 'Alkalinity', 'Alky', 1)",
				"(42, 17, 'Sodium', 'Na', 1)",
				"(43, 17, 'Potassium', 'K', 1)",
				"(44, 17, 'Manganese', 'Mn', 1)",
				"(45, 17, 'Calcium', 'Ca', 1)",
				"(46, 17, 'Magnesium', 'Mg', 1)",
				"(47, 17, 'Lead', 'Pb',  1)",
				"(48, 17, 'Mercury', 'Hg', 1)",
				"(49, 17, 'BOD', 'BOD',  1)",
				"(50, 4,  'Wind Speed', 'WSpd', 1)",
				"(51, 27, 'Wind Direction', 'WDir', 1)",
				"(52, 28, 'Barometric Pressure', 'PBar', 1)",
				"(53, 11, 'Relative Humidity', 'HumR', 1)",
				"(54, 29, 'Solar Radiation', 'SolRa', 1)",
				"(55, 17, 'Ozone', 'O3', 1)",
				"(56, 17, 'Suspended Particulates', 'Partic', 1)",
				"(57, 17, 'Carbon Monoxide', 'CO', 1)",
				"(58, 17, 'Sulfur Dioxide', 'SO2', 1)",
				"(59, 17, 'Nitric Oxide', 'NO', 1)",
				"(60, 17, 'Nitrogen Dioxide', 'NO2', 1)",
				"(61, 17, 'NOx', 'NOx', 1)",
				"(62, 17, 'Chlorine', 'Cl', 1)",
				"(63, 17, 'Total Organic Carbon', 'TOC', 1)",
				"(64, 34, 'Program Report Event', 'Program Report Event', 1)",
				"(65, 35, 'Summary Report Event', 'Summary Report Event', 1)",
				"(66, 36, 'History Event', 'History Event', 1)",
				"(67, 37, 'Diagnostic Event', 'Diagnostic Event', 1)",
				"(68, 38, 'Current', 'A', 1)",
				"(69, 39, 'Generic', 'Gen', 1)",
				"(70, 40, 'Angle', 'Deg', 1)",
				"(71, 41, 'Flag', 'Flag', 1)",
				"(72, 42, 'Frequency', 'Hz', 1)",
				"(73, 43, 'Elapsed Time', 'Sec', 1)",
				"(74, 10, 'Battery Voltage', 'Battery Voltage', 1)",
				"(75, 44, 'Flag Event', 'Flag Event', 1)",
				"(77, 45, 'Mass', 'Mass', 1)"
			};
			}
		}

		/// <summary>
		/// Column order for the DataUnit tuples, ending with the multiplier, offset and IsPermanent
		/// values.
		/// </summary>
		public static string DataUnitInsertPrefix {
			get {
				return "INSERT INTO tblDataUnits (uilDataUnitID, uilGenericQuantityID, bStandard, sUnitsName, sAbbrUnitsName, dStdUnitMultiplier, dStdUnitOffset, IsPermanent) VALUES ";
			}
		}
		/// <summary>
		/// The second value is a generic quantity ID; tuple 4, 'feet', belongs to 1 'Distance' with
		/// multiplier 0.3048. Tuples 12, 13 and 59 hold a FormatSpecial token instead of a quoted
		/// abbreviation, so they are not valid SQL until PopulateDatabase replaces the token.
		/// </summary>
		public static string[] DataUnitInsertStatements {
			get {
				return new string[] { 
				"(1, 1, 1, 'meters', 'm', 1, 0, 1)",
				"(2, 1, 0, 'millimeters', 'mm', 0.001, 0, 1)",
				"(3, 1, 0, 'inches', 'in', 0.0254, 0, 1)",
				"(4, 1, 0, 'feet', 'ft', 0.3048, 0, 1)",
				"(5, 4, 1, 'meters/second', 'm/s', 1, 0, 1)",
				"(6, 4, 0, 'feet/second', 'ft/s', 0.3048, 0, 1)",
				"(7, 6, 1, 'parts/million', 'ppm', 1, 0, 1)",
				"(8, 6, 0, 'milligrams/liter', 'mg/l', 1, 0, 1)",
				"(9, 6, 0, 'grams/liter', 'g/l', 1000, 0, 1)",
				"(10, 6, 0, 'parts/thousand', 'ppt', 1000, 0, 1)",
				"(11, 8, 1, 'pH', 'pH', 1, 0, 1)",
				"(12, 7, 1, 'degrees Celsius', " + FormatSpecialDegC + ", 1, 0, 1)",
				"(13, 7, 0, 'degrees Fahrenheit', " + FormatSpecialDegF + ", 0.5555555555555555, -32, 1)",
				"(14, 5, 1, 'microSiemens/centimeter', 'uS/cm', 1, 0, 1)",
				"(15, 5, 0, 'milliSiemens/centimeter', 'mS/cm', 1000, 0, 1)",
				"(16, 11, 1, 'percent', '%', 1, 0, 1)",
				"(17, 2, 1, 'cubic meters/second', 'm3s', 1, 0, 1)",
				"(18, 2, 0, 'gallons/minute', 'gpm', 0.000063090197, 0, 1)",
				"(19, 2, 0, 'gallons/second', 'gps', 0.0037854118, 0, 1)",
				"(20, 2, 0, 'gallons/hour', 'gph', 0.0000010515033, 0, 1)",
				"(21, 2, 0, 'million gallons/day', 'mgd', 0.043812637, 0, 1)",
				"(22, 2, 0, 'liters/second', 'l/s', 0.001, 0, 1)",
				"(23, 2, 0, 'cubic meters/minute', 'm3m', 0.016666667, 0, 1)",
				"(24, 2, 0, 'cubic meters/hour', 'm3h', 0.00027777778, 0, 1)",
				"(25, 2, 0, 'cubic meters/day', 'm3d', 0.000011574074, 0, 1)",
				"(26, 2, 0, 'cubic feet/second', 'cfs', 0.028316847, 0, 1)",
				"(27, 2, 0, 'cubic feet/minute', 'cfm', 0.00047194745, 0, 1)",
				"(28, 2, 0, 'cubic feet/hour', 'cfh', 0.0000078657908, 0, 1)",
				"(29, 2, 0, 'cubic feet/day', 'cfd', 0.00000032774128, 0, 1)",
				"(30, 2, 0, 'acre-feet/day', 'afd', 0.01427641, 0, 1)",
				"(31, 3, 1, 'cubic meters', 'm3', 1, 0, 1)",
				"(32, 3, 0, 'acre-feet', 'af', 1233.4818, 0, 1)",
				"(33, 3, 0, 'cubic feet', 'cf', 0.028316847, 0, 1)",
				"(34, 3, 0, 'gallons', 'gal', 0.0037854118, 0, 1)",
				"(35, 3, 0, 'liters', 'l', 0.001, 0, 1)",
				"(36, 3, 0, 'million gallons', 'mgal', 3785.4118, 0, 1)",
				"(37, 17, 1, 'milligrams/liter', 'mg/l', 1, 0, 1)",
				"(38, 17, 0, 'grams/liter', 'g/l', 1000, 0, 1)",
				"(39, 18, 1, 'milliliters/liters', 'ml/L', 1, 0, 1)",
				"(40, 19, 1, 'milliliters/g', 'ml/g', 1000, 0, 1)",
				"(41, 20, 1, 'm^1', 'm^1', 1000, 0, 1)",
				"(42, 21, 1, 'NTU', 'NTU', 1, 0, 1)",
				"(43, 22, 1, 'Kilograms/hour', 'Kg/h', 1000, 0, 1)",
				"(44, 22, 0, 'Pounds/hour', 'lbs/h', 0.45359237, 0, 1)",
				"(45, 22, 0, 'Liters/Hour', 'l/h', 0.000000277778, 0, 1)",
				"(46, 22, 0, 'Liters/Minute', 'l/m', 0.0000167, 0, 1)",
				"(47, 10, 1, 'volts', 'volts', 1.0, 0, 1)",
				"(48, 23, 1, 'Sample Units', 'SU', 1, 0, 1)",
				"(49, 17, 0, 'micrograms/liter', 'ug/l', 0.001, 0, 1)",
				"(50, 10, 0, 'millivolts', 'mV', 0.001, 0, 1)",
				"(51, 12, 1, 'none', 'none', 1, 0, 1)",
				"(52, 20, 1, '1/m', '1/m', 1, 0, 1)",
				"(53, 24, 0, 'inches/hour', 'in/hr', 0.0254, 0, 1)",
				"(54, 24, 0, 'millimeters/hour', 'mm/hr', 0.001, 0, 1)",
				"(55, 17, 0, 'parts/million', 'ppm', 1, 0, 1)",
				"(56, 17, 0, 'micrograms/cubic meter', 'ug/m3', 1, 0, 1)",
				"(57, 25, 1, 'Hazen Unit', 'HU', 1, 0, 1)",
				"(58, 26, 1, 'milli-equivalent/liter', 'mEq/L', 1, 0, 1)",
				"(59, 27, 1, 'Degrees', " + FormatSpecialDeg + ", 1, 0, 1)",
				"(60, 28, 1, 'bar', 'bar', 1, 0, 1)",
				"(61, 29, 1, 'Watts/square meter', 'W/m2', 1, 0, 1)",
				"(62, 30, 1, 'Ohm-meter', 'Ohm-m', 1, 0, 1)",
				"(63, 31, 1, 'Pa', 'Pa', 1, 0, 1)",
				"(64, 32, 1, 'RFU', 'RFU', 1, 0, 1)",
				"(65, 33, 1, 'square meters/day', 'm2/day', 1, 0, 1)",
				"(66, 34, 1, 'Program Report Units', 'PRU', 1, 0, 1)",
				"(67, 35, 1, 'Summary Report Units', 'SRU', 1, 0, 1)",
				"(68, 36, 1, 'History Units', 'HU', 1, 0, 1)",
				"(69, 37, 1, 'Diagnostic Units', 'DU', 1, 0, 1)",
				"(70, 38, 1, 'Amps', 'A', 1, 0, 1)",
				"(71, 39, 1, 'Generic', 'Gen', 1, 0, 1)",
				"(72, 40, 1, 'Degrees', 'Deg', 1, 0, 1)",
				"(73, 41, 1, 'Flag', 'Flag', 1, 0, 1)",
				"(74, 42, 1, 'Hertz', 'Hz', 1, 0, 1)",
				"(75, 43, 1, 'Seconds', 's', 1, 0, 1)",
				"(76, 38, 0, 'Milliamps', 'mA', 0.001, 0, 1)",
				"(77, 44, 1, 'Flag Event', 'Flag Event', 1, 0, 1)",
				"(78, 45, 1, 'Kilograms', 'Kg', 1, 0, 1)",
				"(79, 8, 0, 'pH', 'mV', 7, 0.016903313, 1)",
				"(80, 17, 0, 'micrograms/liter', 'ug/l', 0, 0.001, 1)",
				"(81, 31, 0, 'PSI (absolute)', 'psia', 6894.75728, 0, 1)",
				"(82, 31, 0, 'PSI (gauge)', 'psig', 6894.75728, 0, 1)",
				"(83, 31, 0, 'PSI (relative)', 'psir', 6894.75728, 0, 1)",
				"(84, 24, 1, 'meters/hour', 'm/hr', 1, 0, 1)",
			};
			}
		}

		/// <summary>
		/// Column order for the DataType tuples; in every tuple below, ID equals ElnonoQuantityID.
		/// </summary>
		public static string DataTypeInsertPrefix {
			get {
				return "INSERT INTO DataTypes (ID, ElnonoQuantityID, DataLabel, UnitsLabel, Type, IsPermanent) VALUES ";
			}
		}

		/// <summary>
		/// Type is 1 only in the Sample Event tuple. Tuples 6 and 51 carry FormatSpecial tokens as
		/// UnitsLabel, and there is no tuple 76, matching the ElnonoQuantity IDs.
		/// </summary>
		public static string[] DataTypeInsertStatements {
			get {
				return new string[] { 
				"(1, 1, 'Flow Rate', 'm3s', 0, 1)",
				"(2, 2, 'Level', 'meters', 0, 1)",
				"(3, 3, 'Rainfall', 'meters', 0, 1)",
				"(4, 4, 'Conductivity', 'uS/cm', 0, 1)",
				"(5, 5, 'Dissolved Oxygen', 'mg/l', 0, 1)",
				"(6, 6, 'Temperature', " + FormatSpecialDegC + ", 0, 1)",
				"(7, 7, 'pH', 'pH', 0, 1)",
				"(8, 8, 'Analog Percent', 'percent', 0, 1)",
				"(9, 9, 'Event', 'none', 0, 1)",
				"(10, 10, 'Velocity', 'm/s', 0, 1)",
				"(11, 11, 'Volume', 'm3', 0, 1)",
				"(12, 12, 'Total Dissolved Solids', 'mg/l', 0, 1)",
				"(13, 13, 'Salinity', 'mg/l', 0, 1)",
				"(14, 14, 'Phosphate', 'mg/l', 0, 1)",
				"(15, 15, 'Ammonia', 'mg/l', 0, 1)",
				"(16, 16, 'Nitrate', 'mg/l', 0, 1)",
				"(17, 17, 'TOC', 'mg/l', 0, 1)",
				"(18, 18, 'COD', 'mg/l', 0, 1)",
				"(19, 19, 'Total Suspended Solids', 'ml/l', 0, 1)",
				"(20, 20, 'Sludge Index', 'ml/g', 0, 1)",
				"(21, 21, 'Sludge Volume', 'ml/l', 0, 1)",
				"(22, 22, 'SAC', '1/m', 0, 1)",
				"(23, 23, 'Turbidity', 'NTU', 0, 1)",
				"(24, 24, 'Load', 'Kg/h', 0, 1)",
				"(25, 25, 'Input Voltage', 'volts', 0, 1)",
				"(26, 26, 'Percent', 'percent', 0, 1)",
				"(27, 27, 'Rainfall Intensity', 'meters/hour', 0, 1)",
				"(28, 28, 'Sample Event', 'SU', 1, 1)",
				"(29, 29, 'Specific Conductance', 'uS/cm', 0, 1)",
				"(30, 30, 'Chloride', 'mg/l', 0, 1)",
				"(31, 31, 'Chlorophyll', 'mg/l', 0, 1)",
				"(32, 32, 'O.R.P.', 'volts', 0, 1)",
				"(33, 33, 'Ammonium', 'mg/l', 0, 1)",
				"(34, 34, 'Resistivity', 'Ohm-meter', 0, 1)",
				"(35, 35, 'Pressure', 'Pa', 0, 1)",
				"(36, 36, 'Fluorescence', 'RFU', 0, 1)",
				"(37, 37, 'Total Displaced Gas', 'm3', 0, 1)",
				"(38, 38, 'Photosynthesis Radiation', 'W/m2', 0, 1)",
				"(39, 39, 'Transmissivity', 'm2/day', 0, 1)",
				"(40, 40, 'Color', 'HU', 0, 1)",
				"(41, 41, 'Alkalinity', 'mEq/L', 0, 1)",
				"(42, 42, 'Sodium', 'mg/l', 0, 1)",
				"(43, 43, 'Potassium', 'mg/l', 0, 1)",
				"(44, 44, 'Manganese', 'mg/l', 0, 1)",
				"(45, 45, 'Calcium', 'mg/l', 0, 1)",
				"(46, 46, 'Magnesium', 'mg/l', 0, 1)",
				"(47, 47, 'Lead', 'mg/l', 0, 1)",
				"(48, 48, 'Mercury', 'mg/l', 0, 1)",
				"(49, 49, 'BOD', 'mg/l', 0, 1)",
				"(50, 50, 'Wind Speed', 'm/s', 0, 1)",
				"(51, 51, 'Wind Direction', " + FormatSpecialDeg + ", 0, 1)",
				"(52, 52, 'Barometric Pressure', 'bar', 0, 1)",
				"(53, 53, 'Relative Humidity', 'percent', 0, 1)",
				"(54, 54, 'Solar Radiation', 'W/m2', 0, 1)",
				"(55, 55, 'Ozone', 'ppm', 0, 1)",
				"(56, 56, 'Suspended Particulates', 'ug/m3', 0, 1)",
				"(57, 57, 'Carbon Monoxide', 'ppm', 0, 1)",
				"(58, 58, 'Sulfur Dioxide', 'ppm', 0, 1)",
				"(59, 59, 'Nitric Oxide', 'ppm', 0, 1)",
				"(60, 60, 'Nitrogen Dioxide', 'ppm', 0, 1)",
				"(61, 61, 'NOx', 'ppm', 0, 1)",
				"(62, 62, 'Chlorine', 'ppm', 0, 1)",
				"(63, 63, 'Total Organic Carbon', 'ppm', 0, 1)",
				"(64, 64, 'Program Report Event', 'PRU', 0, 1)",
				"(65, 65, 'Summary Report Event', 'SRU', 0, 1)",
				"(66, 66, 'History Event', 'HU', 0, 1)",
				"(67, 67, 'Diagnostic Event', 'DU', 0, 1)",
				"(68, 68, 'Current', 'A', 0, 1)",
				"(69, 69, 'Generic', 'GU', 0, 1)",
				"(70, 70, 'Angle', 'Deg', 0, 1)",
				"(71, 71, 'Flag', 'Flag', 0, 1)",
				"(72, 72, 'Frequency', 'Hz', 0, 1)",
				"(73, 73, 'Elapsed Time', 's', 0, 1)",
				"(74, 74, 'Battery Voltage', 'volts', 0, 1)",
				"(75, 75, 'Flag Event', 'Flag Event', 0, 1)",
				"(77, 77, 'Mass', 'Kg', 0, 1)",
			};
			}

		}

		/// <summary>
		/// Inserts fixed seed rows in the caller's transaction. Generic quantities go first, then
		/// the quantities, units and data types that refer to them, then lookup, tree and
		/// configuration rows. For Oracle, every known sequence is finally moved past its table's
		/// maximum. Any failure is logged and rethrown, and the fate of the transaction is left to
		/// the caller.
		/// </summary>
		public void PopulateDatabase(IDatabaseConnection conn, IDatabaseTransaction trans) {

			try {
				//###########################################################################
				// tblGenericQuantities
				//###########################################################################

				conn.AllowIdentityValueInsert(trans, "tblGenericQuantities", true);

				// Each tuple is appended to the shared prefix and run as its own statement; the
				// first failure ends the method through ExecuteStatement's rethrow.
				foreach(string insertStatement in GenericQuantityInsertStatements) {
					ExecuteStatement(conn, trans, GenericQuantityInsertPrefix + insertStatement);
				}

				// Each table's identity switch is turned off before the next table's is turned on.
				conn.AllowIdentityValueInsert(trans, "tblGenericQuantities", false);

				//###########################################################################
				// tblElnonoQuantities
				//###########################################################################

				conn.AllowIdentityValueInsert(trans, "tblElnonoQuantities", true);

				foreach(string insertStatement in ElnonoQuantityInsertStatements) {

					ExecuteStatement(conn, trans, ElnonoQuantityInsertPrefix + insertStatement);
				}

				conn.AllowIdentityValueInsert(trans, "tblElnonoQuantities", false);

				//###########################################################################
				// tblDataUnits
				//###########################################################################

				conn.AllowIdentityValueInsert(trans, "tblDataUnits", true);

				// Tokens are swapped for the destination's own rendering of the degree literal
				// before execution, so FORMATSPECIALDEGC becomes whatever
				// conn.FormatSpecial("'°C'") returns.
				foreach(string insk in DataUnitInsertStatements) {
					string s = insk.Replace(FormatSpecialDegC, conn.FormatSpecial("'°C'"))
						.Replace(FormatSpecialDegF, conn.FormatSpecial("'°F'"))
						.Replace(FormatSpecialDeg, conn.FormatSpecial("'°'"));
					ExecuteStatement(conn, trans, DataUnitInsertPrefix + s);
				}

				conn.AllowIdentityValueInsert(trans, "tblDataUnits", false);

				//###########################################################################
				// DataTypes
				//###########################################################################

				foreach(string insk in DataTypeInsertStatements) {
					// Same token replacement as for the DataUnit tuples, applied to the UnitsLabel
					// position.
					string s = insk.Replace(FormatSpecialDegC, conn.FormatSpecial("'°C'"))
						.Replace(FormatSpecialDegF, conn.FormatSpecial("'°F'"))
						.Replace(FormatSpecialDeg, conn.FormatSpecial("'°'"));
					ExecuteStatement(conn, trans, DataTypeInsertPrefix + s);
				}

				//###########################################################################
				// DataUnitNames
				//###########################################################################

				conn.AllowIdentityValueInsert(trans, "DataUnitNames", true);

				// GroupID gathers alternative spellings of one unit, and in each group exactly one
				// row has PrimaryRepresentation 1. Unlike the other seeded tables, every row here
				// has IsPermanent 0.
				string DataUnitNamesInsertPrefix = "INSERT INTO DataUnitNames (ID, GroupID, Name, PrimaryRepresentation, IsPermanent) VALUES ";

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(1, 0, 'm3/s', 1, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(2, 0, 'm3s', 0, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(3, 0, 'cubic meters per second', 0, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(4, 1, 'm', 1, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(5, 1, 'meters', 0, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(6, 1, 'meter', 0, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(7, 1, 'm^1', 0, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(8, 1, 'M', 0, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(9, 2, '%', 1, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(10, 2, 'percent', 0, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(11, 3, 'ml/L', 1, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(12, 3, 'ml/l', 0, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(13, 5, 'gpm', 1, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(14, 5, 'g/m', 0, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(15, 6, 'SU', 0, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(16, 6, 'Sample Event', 1, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(17, 7, " + conn.FormatSpecial("'°C'") + ", 1, 0)");
				// The second row in groups 7, 8 and 9 passes another literal through
				// FormatSpecial, so each of those groups holds two spellings.
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(18, 7, " + conn.FormatSpecial("'ｰC'") + ", 0, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(19, 8, " + conn.FormatSpecial("'°F'") + ", 1, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(20, 8, " + conn.FormatSpecial("'ｰF'") + ", 0, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(21, 9, " + conn.FormatSpecial("'°'") + ", 1, 0)");
				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(22, 9, " + conn.FormatSpecial("'ｰ'") + ", 0, 0)");

				ExecuteStatement(conn, trans, DataUnitNamesInsertPrefix + "(23, 6, 'none', 0, 0)");

				conn.AllowIdentityValueInsert(trans, "DataUnitNames", false);

				//###########################################################################
				// Error Codes
				//###########################################################################

				string ErrorCodesInsertPrefix = "INSERT INTO tblErrorCodes VALUES ";

				// The prefix has no column list, so each tuple must match both the column order
				// and the column count of tblErrorCodes.
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(0, 'No error.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(1, 'No initial values.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(2, 'One input updated.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(3, 'Previous value used.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(4, 'Undefined error 1.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(5, 'Undefined error 2.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(6, 'Undefined error 3.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(7, 'Undefined error 4.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(248, 'Velocity error.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(249, 'Data not measured.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(250, 'Data overflow.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(251, 'Record gap error.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(252, 'Record deleted.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(253, 'Reserved.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(254, 'Power fail.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(247, 'Level below minimum.')");
				ExecuteStatement(conn, trans, ErrorCodesInsertPrefix + "(255, 'Clock changed.')");

				//###########################################################################
				// Nodes
				//###########################################################################

				conn.AllowIdentityValueInsert(trans, "Nodes", true);

				// ParentID forms a tree: 1 'ROOT' has -1, 2 to 5 sit under 1, 7 under 3 and 9
				// under 5. IDs 6 and 8 are not used.
				string NodesInsertPrefix = "INSERT INTO Nodes (ID, Name, Sequence, NodeIsPermanent, Type, Pointer, ParentID) VALUES ";

				ExecuteStatement(conn, trans, NodesInsertPrefix + "(1, 'ROOT', 1, 1, 1, -1, -1)");
				ExecuteStatement(conn, trans, NodesInsertPrefix + "(2, 'Sites', 1, 1, 2, -1, 1)");
			    ExecuteStatement(conn, trans, NodesInsertPrefix + "(3, 'Graphs and Tables', 2, 1, 2, -1, 1)");
                ExecuteStatement(conn, trans, NodesInsertPrefix + "(4, 'Schedules', 3, 1, 2, -1, 1)");     
                ExecuteStatement(conn, trans, NodesInsertPrefix + "(5, 'Log', 4, 1, 2, -1, 1)");
                ExecuteStatement(conn, trans, NodesInsertPrefix + "(7, 'Global', 1, 1, 3, -1, 3)");  
				ExecuteStatement(conn, trans, NodesInsertPrefix + "(9, 'Server Log', 1, 1, 9, -1, 5)");
				conn.AllowIdentityValueInsert(trans, "Nodes", false);

				//###########################################################################
				// tblDatabases
				//###########################################################################

				conn.AllowIdentityValueInsert(trans, "tblDatabases", true);

				string tblDatabasesInsertPrefix = "INSERT INTO tblDatabases (uilDatabaseNodeID, uiwVersionNumber, uiwOriginalVersionNumber, bIsArchive, dtDatePopulated, dtDateLastMaintenance, sEffectiveBuildNumber, sStoredProcNumber) VALUES ";
				// Dates pass through conn.FormatDate so each engine receives its own date literal;
				// the two build strings are plain quoted text.
				ExecuteStatement(conn, trans, tblDatabasesInsertPrefix + "(1, 10, 3, 0, " + conn.FormatDate(new DateTime(1998, 4, 2, 12, 35, 0)) + ", " + conn.FormatDate(new DateTime(2004, 10, 5, 15, 12, 10)) + ", '5.04.007', '5.04.007')");

				conn.AllowIdentityValueInsert(trans, "tblDatabases", false);

				//###########################################################################
				// tblAuthorization
				//###########################################################################

				string tblAuthorizationInsertPrefix = "INSERT INTO tblAuthorization (sUserName, sInitials, sName, eRole, sEmail, sSMSText, eLanguage, sPassword) VALUES ";

				ExecuteStatement(conn, trans, tblAuthorizationInsertPrefix + "( 'SQLAdmin', 'SA', 'sysadmin', 1, 'sa@mail.example', 'sa@mail.example', 0, '<SQLADMIN_PASSWORD>')");
				ExecuteStatement(conn, trans, tblAuthorizationInsertPrefix + "( 'ElnonoFL', 'fl', 'fladmin', 1, 'fl@mail.example', 'fl@mail.example', 0, '<FLADMIN_PASSWORD>')");

				//###########################################################################
				// RMSConfig
				//###########################################################################

				conn.AllowIdentityValueInsert(trans, "RMSConfig", true);

				string RMSConfigInsertPrefix = "INSERT INTO RMSConfig (ID, Name, ColumnSort, IsPermanent) VALUES ";

				// IsPermanent goes through conn.FormatBoolean because engines spell boolean
				// literals differently. The first two configurations are permanent, and the four
				// user configurations are not.
				ExecuteStatement(conn, trans, RMSConfigInsertPrefix + "(1, 'Voltage Report', 'NNNAN', " + conn.FormatBoolean(true) + ")");
				ExecuteStatement(conn, trans, RMSConfigInsertPrefix + "(2, 'All Sites Report', 'ANNNN', " + conn.FormatBoolean(true) + ")");
				ExecuteStatement(conn, trans, RMSConfigInsertPrefix + "(3, 'User Configuration 1', 'NNNNN', " + conn.FormatBoolean(false) + ")");
				ExecuteStatement(conn, trans, RMSConfigInsertPrefix + "(4, 'User Configuration 2', 'NNNNN', " + conn.FormatBoolean(false) + ")");
				ExecuteStatement(conn, trans, RMSConfigInsertPrefix + "(5, 'User Configuration 3', 'NNNNN', " + conn.FormatBoolean(false) + ")");
				ExecuteStatement(conn, trans, RMSConfigInsertPrefix + "(6, 'User Configuration 4', 'NNNNN', " + conn.FormatBoolean(false) + ")");

				conn.AllowIdentityValueInsert(trans, "RMSConfig", false);

				//###########################################################################
				// RMSConfigEntry
				//###########################################################################

				conn.AllowIdentityValueInsert(trans, "RMSConfigEntry", true);

				string RMSConfigEntryInsertPrefix = "INSERT INTO RMSConfigEntry (ID, RMSConfigID, SiteID, UnitID, DataSetID, DataTypeID) VALUES ";

				// Entry 1 links configuration 1 to DataTypeID 25, 'Input Voltage' in the DataType
				// list; entry 2 links configuration 2 with all other IDs set to 0.
				ExecuteStatement(conn, trans, RMSConfigEntryInsertPrefix + "(1, 1, 0, 0, 0, 25)");
				ExecuteStatement(conn, trans, RMSConfigEntryInsertPrefix + "(2, 2, 0, 0, 0, 0)");

				conn.AllowIdentityValueInsert(trans, "RMSConfigEntry", false);
				//###########################################################################

				if(conn.DatabaseType == DatabaseType.Oracle) {
					// Must come after every explicit-ID insert. Each sequence is moved past MAX of
					// its key column, so keys generated later start above the seeded ones.
					ResetOracleSequences(conn, trans);
				}
			} catch(Exception e) {
				Logger.LogError(e);
				throw;
			}
		}
	}
}
