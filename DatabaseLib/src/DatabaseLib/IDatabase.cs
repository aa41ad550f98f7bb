using System;
using System.Data;
using LorsaNor;

namespace DatabaseLib
{
    /// <summary>
    /// Common contract for the Oracle, SQLite and SQL Server classes; Dispose comes from
    /// IDisposable.
    /// </summary>
    public interface IDatabase : IDisposable
    {
        void Open();
        void Close();

        void BeginTransaction();
        void UseTransaction(IDbTransaction transaction);
        void CommitTransaction();
        void RollbackTransaction();

        //This method will insert a row with only one identity field and returns the value of that identity field.
        // If the table doesn't have a single identity field, this method will throw an exception.
        //statementName - All insert sql statements must have unique names
        //tableName - The name of the table to perform the insert on
        //identityField - The name of the field to return on the insert. If this is empty or null, the signature of this
        // method is the same another InsertNoReturn
        //p - The data to insert. The order of the parameters is as follows: columnName1, columnValue1, columnName2, columnValue2...
        //Note, different database types require different literal syntax(i.e. SQL Server has an "NVarChar", SQLite doesn't)
        void InsertNoReturn(string statementName, string tableName, string identityField, params object[] p);
        /// <summary>
        /// Returns the key of the new row; how the key is found depends on the database.
        /// </summary>
        long Insert(string statementName, string tableName, string identityField, params object[] p);

        //Gets the underlying connection and transaction
        // This is specifically used with table data extensions.  This allows DataDef to use
        // the simple database access object, but still use a database type's proprietary objects

        IDbConnection Connection { get; }
        /// <summary>
        /// Null when no transaction is active.
        /// </summary>
        IDbTransaction Transaction { get; }

        /// <summary>
        /// Applied to each command just before it runs, so a change takes effect on cached commands
        /// as well.
        /// </summary>
        int CommandTimeout { get; set; }
        /// <summary>
        /// Values in p are bound positionally, in the same way as CreateCommand.
        /// </summary>
        IDbCommand GetCommand(string cmdText, params object[] p);

        //Gets the database type...useful for debugging purposes and for Calc's to determine the database
        // type
        DatabaseType DatabaseType { get; }
    }
}
