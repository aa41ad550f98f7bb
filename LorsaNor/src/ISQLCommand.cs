/*
 * Wraps one SQL statement. AddBlob and AddString return an ISQLCommand so parameter calls chain.
 * The non-query, scalar and reader executes each run under a transaction, optionally with a
 * timeout, and QueryTiming exposes a timing figure.
 */
using System;
using System.Data;

namespace LorsaNor
{
    public interface ISQLCommand
    {
        string CommandText { get; set; }
        ISQLCommand AddBlob(string paramName, byte[] blob);
        ISQLCommand AddString(string paramName, string s);
        Int32 ExecuteNonQuery(IDatabaseTransaction trans);
        object ExecuteScalar(IDatabaseTransaction trans);
        IDataReader ExecuteReader(IDatabaseTransaction trans);
        
        Int32 ExecuteNonQuery(IDatabaseTransaction trans, int commandTimeout);
        object ExecuteScalar(IDatabaseTransaction trans, int commandTimeout);
        IDataReader ExecuteReader(IDatabaseTransaction trans, int commandTimeout);

        IDataAdapter GetAdapter();
        long QueryTiming { get; }
    }
}
