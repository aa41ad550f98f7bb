/*
 * Command taking blob and string parameters, run under a transaction; Execute returns an Int64 and
 * ExecuteNoReturn nothing, each with an optional timeout.
 */
using System;

namespace LorsaNor
{
    public interface IIdentityCommand
    {
        void AddBlob(string paramName, byte[] blob);
        void AddString(string paramName, string s);
        Int64 Execute(IDatabaseTransaction trans);
        void ExecuteNoReturn(IDatabaseTransaction trans);

        Int64 Execute(IDatabaseTransaction trans, int commandTimeout);
        void ExecuteNoReturn(IDatabaseTransaction trans, int commandTimeout);
    }
}
