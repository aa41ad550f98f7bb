/*
 * Wraps a connection string with the kind of database it targets, compares two such pairs by
 * value, and lets each subclass build the connection string for one backend from a few parts. Two
 * instances are equal only when both their strings and their database types match, so objects
 * built separately from the same inputs count as the same connection.
 */
using System;
using System.Data.SQLite;
using System.Data.OleDb;

namespace LorsaNor
{
	public class ConnectionParameters
	{
		private string _connectionString;
		private DatabaseType _databaseType;

		public ConnectionParameters(string connectionString, DatabaseType databaseType)
		{
			_connectionString = connectionString;
			_databaseType = databaseType;
		}

		public string ConnectionString
		{
			get
			{
				return _connectionString;
			}
		}

		public DatabaseType DatabaseType
		{
			get
			{
				return _databaseType;
			}
		}

		/// <summary>
		/// Reference equality is checked first, so two nulls are equal; a single null is never
		/// equal. The string test is ordinal and case-sensitive, so "Data Source=a" and "data
		/// source=a" differ.
		/// </summary>
		private static bool Compare(ConnectionParameters p1, ConnectionParameters p2)
		{
			if ((object)p1 == (object)p2)
				return true;
			if ((object)p1 == null)
				return false;
			if ((object)p2 == null)
				return false;
			return (String.Compare(p1.ConnectionString, p2.ConnectionString, StringComparison.Ordinal) == 0) && (p1.DatabaseType == p2.DatabaseType);
		}

		public static bool operator ==(ConnectionParameters p1, ConnectionParameters p2)
		{
			return Compare(p1, p2);
		}

		public static bool operator !=(ConnectionParameters p1, ConnectionParameters p2)
		{
			return !Compare(p1, p2);
		}

		/// <summary>
		/// Defers to the == operator so both forms of comparison agree; null or any other type
		/// gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is ConnectionParameters))
				return false;
			return this == (ConnectionParameters)obj;
		}

		/// <summary>
		/// XOR of both hashes keeps equal instances, which share string and type, on equal hash
		/// codes.
		/// </summary>
		public override int GetHashCode()
		{
			return _connectionString.GetHashCode() ^ _databaseType.GetHashCode();
		}
	}

	public class AccessConnectionParameters : ConnectionParameters
	{
		/// <summary>
		/// The fixed Jet provider prefix comes first, and databaseName becomes the Data Source
		/// value.
		/// </summary>
		public AccessConnectionParameters(string databaseName)
			: base("Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + databaseName, DatabaseType.Access)
		{
		}
	}

	public class SQLiteConnectionParameters : ConnectionParameters
	{
		public SQLiteConnectionParameters(string databaseName)
			: base("Data Source=" + databaseName, DatabaseType.SQLite)
		{
		}
	}

	public class SQLServerConnectionParameters : ConnectionParameters
	{
		/// <summary>
		/// Parts are joined in a fixed key order: server, user, password, then catalog.
		/// </summary>
		public SQLServerConnectionParameters(string server, string user, string password, string databaseName)
			: base("Data Source=" + server + ";User ID=" + user + ";Password=" + password + ";Initial Catalog=" + databaseName,
				DatabaseType.SQLServer)
		{
		}
	}

	public class OracleConnectionParameters : ConnectionParameters
	{
		public OracleConnectionParameters(string dataSource, string user, string password)
			: base("Data Source=" + dataSource + ";User ID=" + user + ";Password=" + password + ";Persist Security Info=True;Unicode=True",
				DatabaseType.Oracle)
		{
		}
	}
}
