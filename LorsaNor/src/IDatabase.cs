/*
 * Opens and closes a database, exposing its connection, connect string, type and state.
 */
using System;


namespace LorsaNor
{
	public interface  IDatabase : IDisposable
	{
		void Open();

		void Close();

	    bool VerifyVersionIs8OrHigher();

		IDatabaseConnection Connection { get; }

		string ConnectString { get; }

		DatabaseType DatabaseType { get; }

		bool IsOpen { get; }
	}
}
