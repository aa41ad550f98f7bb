/*
 * Abstract base for database connections: subclasses supply the provider connection, commands,
 * typed parameters and literal formatting, while the base builds WHERE clauses, lists schema
 * tables, caches the schema version and handles disposal. BuildWhere turns query properties into a
 * WHERE string and calls FormatElement for each value. String values become named parameters added
 * to the caller's dictionary rather than inline literals. GetVersion reads the version once and
 * keeps it in _version, which Version then returns without querying, and Cache is created on first
 * access.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;

namespace LorsaNor
{
	public abstract class DatabaseBase : IDatabaseConnection, System.IDisposable
	{
		public DatabaseCache Cache {
			get {
				if (cache_ == null)
				{
					cache_ = new DatabaseCache(this);
				}
				return cache_;
			}
		}

		public bool EnableQueryTimingLog {
			get 
				{ 
					return enableQueryTimingLog; 
				}
		}

		protected string connectString;
		protected System.IFormatProvider USDateTimeFormat = new System.Globalization.CultureInfo("en-US").DateTimeFormat;
		/// <summary>
		/// The en-US number format keeps numeric literals with a '.' decimal separator whatever the
		/// current culture is.
		/// </summary>
		protected System.IFormatProvider USNumberFormat = new System.Globalization.CultureInfo("en-US").NumberFormat;
		protected bool enableQueryTimingLog;
		protected DatabaseCache cache_;
		/// <summary>
		/// A value of -1 means the version has not been read; it stays -1 if the table is absent or
		/// the read fails, so later GetVersion calls try again.
		/// </summary>
		protected short _version = -1;
		/// <summary>
		/// Shared by all FormatElement calls on this instance and never reset, so parameter names
		/// stay distinct across successive BuildWhere calls.
		/// </summary>
		private int paramCount = 0;

		public abstract System.Data.Common.DbConnection Connection { get; }
		public string ConnectString { get { return connectString; } }
		public string DataSource 
		{ 
			get 
			{
				// Captures the text after "Data Source =" up to the next semicolon or line break,
				// including any trailing spaces; for example "Data Source = srv1;User=x" yields
				// "srv1".
				System.Text.RegularExpressions.Regex regex = 
					new System.Text.RegularExpressions.Regex("Data Source[\\s]*[=][\\s]*([^;\\f\\n\\r]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				System.Text.RegularExpressions.Match m = regex.Match(connectString);

				if (!m.Success)
					return "";

				return m.Groups[1].Value;
			} 
		}

		public DatabaseBase() 
		{ 
			enableQueryTimingLog = Utility.Registry.GetLogEnabled("Query"); 
		}

		public short GetVersion(IDatabaseTransaction trans)
		{
			// Check to make sure the TblDatabase table exists, if it does
			// then read the version
			if (_version == -1)
			{
				// Any exception during the check or read is swallowed, leaving _version at -1.
				try
				{
					// Table names are compared upper-cased, so a table named "tblDatabases" is
					// also found.
					if (GetTables().Select(x => x.ToUpper()).Contains("TBLDATABASES"))
					{
						CDatabases db = new CDatabases(this);
						db.GetVersionNumber(trans, ref _version);
					}
				}
				catch (Exception)
				{}
			}
			return _version;
		}

		/// <summary>
		/// Returns only the cached value, which is -1 until GetVersion has read it successfully.
		/// </summary>
		public short Version { get { return _version; } }

		public abstract void Open();
		public abstract void Close();

		public abstract void AllowIdentityValueInsert(string table, bool allow);
		public abstract void AllowIdentityValueInsert(IDatabaseTransaction trans, string table, bool allow);

		public abstract DbCommand CreateCommand(string command);

		public abstract DbParameter GetBlobParameter(string paramName);
		public abstract DbParameter GetStringParameter(string paramName);
		public abstract DbParameter GetInt16Parameter(string paramName);
		public abstract DbParameter GetInt32Parameter(string paramName);
		public abstract DbParameter GetInt64Parameter(string paramName);
		public abstract DbParameter GetDoubleParameter(string paramName);
		public abstract DbParameter GetDateParameter(string paramName);

		/// <summary>
		/// Gets the identity associated with the transaction. If the transaction ends without a commit, or 
		/// a commit that did not take place all the way to disk (particularly true of PostgreSQL) then this 
		/// identity is no longer valid, this means an identity cannot be used outside the transaction.
		/// </summary>
		/// <param name="trans"></param>
		/// <returns></returns>
		public abstract long GetIdentity(IDatabaseTransaction trans, long default_identity);
		public abstract ISQLCommand CreateSQLCommand(string command);
		public abstract IIdentityCommand CreateIdentityCommand(string command);
		public abstract IIdentityCommand CreateIdentityCommand(string table, string identityField, string fieldList, string valueList);

		public abstract string FormatDate(DateTime dt);
		public abstract string FormatDouble(double d);
		public abstract string FormatParameter(string param);
		public abstract string FormatBoolean(bool bit);
		public abstract string FormatSpecial(string str);

		public abstract DateTime ParseDateTime(IDataReader r, string field);

		public abstract bool SupportsForeignKeyRelationships 
		{
			get;
		}

		public abstract bool HasFieldLimit
		{
			get;
		}

		public abstract DatabaseType DatabaseType 
		{
			get;
		}

		public abstract bool IsServerDatabase 
		{
			get;
		}

		/// <summary>
		/// Returns a string that represents a given property the appropriate format for this dbase.
		/// </summary>
		/// <param name="o">object to format as a string</param>
		/// <param name="parameters">If o is null or a string, the string is formatted as a parameter, for use as a parameter
		/// in a sql command like string the output by by this and the type passed in to BuildWhere</param>
		/// <returns></returns>
		public string FormatElement(object o, ref Dictionary<string, string> parameters)
		{
			string retStr;
			// o must be non-null, because GetType is called on it.
			Type t = o.GetType();
			if (t == typeof(bool))
			{
				retStr = FormatBoolean(Convert.ToBoolean(o));
			}
			else if (t == typeof(DateTime))
			{
				retStr = FormatDate(Convert.ToDateTime(o));
			}
			else if (t == typeof(string))
			{
				// If paramCount is 3, the name is FormatParameter("param3") and the count becomes
				// 4; the raw string goes into the dictionary and only the name goes into the SQL.
				string param = FormatParameter("param" + (paramCount++));
				parameters.Add(param, Convert.ToString(o));
				retStr = param;
			}
			else if (t.IsEnum)
			{
				// Enums are written as their numeric value; Convert.ToInt16 throws for values
				// outside the short range.
				retStr = Convert.ToString(Convert.ToInt16(o));
			}
			else
			{
				// Remaining types, such as numbers, use the en-US format, so the double 1.5
				// becomes "1.5".
				retStr = Convert.ToString(o, USNumberFormat);
			}
			return retStr;
		}

		public string BuildWhere(QueryProperties p, QueryAttr[] attrs, ref Dictionary<string, string> parameters)
		{
			// build the WHERE statement for the given properties
			string s = "";		
			foreach (KeyValuePair<QueryProperty, object> pair in p.Properties)
			{
				foreach (QueryAttr attr in attrs)
				{
					// Only properties that match an attribute's var contribute; a property that
					// matches several attributes adds a condition for each of them.
					if (pair.Key == attr.@var)
					{
						if (s.Length > 0)
						{
							s += " AND ";
						}
						// A null value always produces "field IS NULL", whatever the attribute's
						// expression is.
						string expr = "IS NULL";
						if (pair.Value != null) 
						{
							if (pair.Value.GetType().IsArray)
							{									
								Array array = (Array)pair.Value;
								// An empty array leaves expr empty, so only the bare field name is
								// appended.
								expr = "";
								if (array.Length > 0) 
								{
									// For example, the array {1, 2} becomes "IN (1, 2) " and the
									// attribute's expr is ignored.
									expr = "IN (";
									int i = 0;
									foreach (object o in array)
									{
										expr += FormatElement(o, ref parameters);
										if (i < array.Length - 1) 
										{
											expr += ", ";
										}
										i++;
									}
									expr += ") ";
								}
							}
							else
							{
								string strPair = FormatElement(pair.Value, ref parameters);
								// The '%' in the attribute expression is replaced by the formatted
								// value; for example "= %" with 5 gives "= 5".
								expr = attr.expr.Replace("%", strPair);
							}
						}
						s += (attr.@field + " " + expr);
					}
				}
			}
			if (s.Length > 0)
			{
				// The result begins with a space, for example " WHERE a = 5 AND b IS NULL", and is
				// empty when nothing matched.
				s = " WHERE " + s;
			}
			return s;
		}

        public string[] GetTables()
        {
			List<string> tables = new List<string>();
            // Reads the provider's "Tables" schema collection and takes TABLE_NAME from each
            // current row; GetVersion relies on this list.
            foreach (DataRow row in Connection.GetSchema("Tables").Select(null, null, DataViewRowState.CurrentRows))
            {
                tables.Add((string)row["TABLE_NAME"]);
            }
			string[] t = new string[tables.Count];
			tables.CopyTo(t);
			return t;
        }

		public virtual IDatabaseTransaction BeginTransaction()
		{
			return new DatabaseTransaction(this, this.Connection.BeginTransaction());
		}

        public DataTable GetSchema()
        {
            return Connection.GetSchema();
        }

        public DataTable GetSchema(string s)
        {
            return Connection.GetSchema(s);
        }

        public DataTable GetSchema(string s, string[] sa)
        {
            return Connection.GetSchema(s, sa);
        }

		private bool disposed = false;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag makes repeated calls do nothing.
			if (disposed) return;

			// Close and Connection.Dispose run only on explicit disposal, not from the finalizer,
			// where other managed objects may already have been finalized.
			if (disposing)
			{
				Close();
                Connection.Dispose();
			}

			disposed = true;
		}

		~DatabaseBase()
		{
			Dispose(false);
		}

		public abstract System.Collections.Generic.List<IndexInfo> Indices { get; }
	}
}
