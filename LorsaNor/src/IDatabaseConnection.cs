/*
 * Contract for one database connection. It opens and closes, creates SQL and identity commands,
 * and starts transactions. It formats dates, doubles, booleans and parameter names as strings for
 * its engine. It reads schema, tables and indices, and hands out typed DbParameter objects for its
 * DbCommand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


namespace LorsaNor
{
	public interface IDatabaseConnection : IDisposable
	{
		void Open();

		void Close();

		DatabaseCache Cache { get;  }

		/// <summary>
		/// Current database version
		/// </summary>
		short Version { get;  }
		ISQLCommand CreateSQLCommand(string command);
		IIdentityCommand CreateIdentityCommand(string command);

		/// <summary>
		/// Create the identity command without the RETURN_IDENTITY string in the command
		/// </summary>
		IIdentityCommand CreateIdentityCommand(string table, string identityField, string fieldList, string valueList);
		IDatabaseTransaction BeginTransaction();

		string FormatDate(DateTime dt);
		 
		string FormatDouble(double d);
		 
		string FormatParameter(string param);
		 
		string FormatBoolean(bool bit);
		 
		string FormatSpecial(string str);
		 
		/// <summary>
		/// parameters is passed by ref, so the method may add entries to the caller's dictionary or
		/// replace the reference with a new instance; read it back after the call.
		/// </summary>
		string FormatElement(object o, ref Dictionary<string, string> parameters);
		 
		DateTime ParseDateTime(IDataReader r, string field);

        void AllowIdentityValueInsert(string table, bool allow);
        void AllowIdentityValueInsert(IDatabaseTransaction trans, string table, bool allow);

		bool SupportsForeignKeyRelationships { get; }

		bool HasFieldLimit { get; }
		/// <summary>
		/// Same ref contract for parameters as FormatElement; the string is built from p and attrs.
		/// </summary>
		string BuildWhere(QueryProperties p, QueryAttr[] attrs, ref Dictionary<string,string> parameters);

		string ConnectString { get; }

		string DataSource { get; }

		DatabaseType DatabaseType { get; }

		bool IsServerDatabase { get; }

		DataTable GetSchema();

		DataTable GetSchema(string s);

		DataTable GetSchema(string s, string[] sa);

		string[] GetTables();

		short GetVersion(IDatabaseTransaction trans);

		List<IndexInfo> Indices { get; }

		DbConnection Connection { get; }

		DbCommand CreateCommand(string command);

		DbParameter GetBlobParameter(string paramName);

		DbParameter GetStringParameter(string paramName);

		DbParameter GetInt16Parameter(string paramName);

		DbParameter GetInt32Parameter(string paramName);

		DbParameter GetInt64Parameter(string paramName);

		DbParameter GetDoubleParameter(string paramName);

		DbParameter GetDateParameter(string paramName);
        long GetIdentity(IDatabaseTransaction trans, long default_identity);
		bool EnableQueryTimingLog { get; }
	}
}
