namespace LorsaNor
{
	using System;

	/// <summary>
	/// Class that helps create new database connections.
	/// </summary>
	public class DatabaseConnectionFactory
	{
		/// <summary>
		/// Uilizes connection parameters to determine what type of database connection should be made
		/// and returns the corresponding implementation of the IDatabaseConnection interface.
		/// </summary>
		/// <param name="parameters">The connection parameters. </param>
		/// <returns>An IDatabaseConnection implementation. </returns>
		public static IDatabaseConnection CreateConnection(ConnectionParameters parameters)
		{
			// Checked before the switch, because reading DatabaseType from a null reference would
			// throw a NullReferenceException instead of an argument error.
			if (parameters == null)
			{
				throw new ArgumentNullException("ConnectionParameters cannot be null", "parameters");
			}

			switch (parameters.DatabaseType)
			{
				// The connection string goes to the chosen class as given; it is never checked or
				// parsed here.
				case DatabaseType.Oracle:
					return new Oracle_Database(parameters.ConnectionString);
				case DatabaseType.SQLite:
					return new SQLite_Database(parameters.ConnectionString);
				case DatabaseType.SQLServer:
					return new SQLServer_Database(parameters.ConnectionString);
				case DatabaseType.Access:
					return new Access_Database(parameters.ConnectionString);
				// Any value without a case, including integers cast to DatabaseType, ends here.
				default:
					throw new ArgumentException("Database type " + parameters.DatabaseType + " not supported", "parameters.DatabaseType");
			}
		}
	}
}
