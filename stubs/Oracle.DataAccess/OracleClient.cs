// Stands in for Oracle.DataAccess.Client (ODP.NET), used by DatabaseLib.OracleDatabase2.
// No Oracle server can be had here: the connection refuses to open, so every command fails
// the way it would with the server unreachable. Only the members DatabaseLib calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// Imitates the ODP.NET client types that DatabaseLib uses, but nothing here reaches a server:
    /// opening a connection, changing database, beginning a transaction, committing, rolling back
    /// and executing a command all throw InvalidOperationException. Commands, parameters and the
    /// parameter collection are plain in-memory holders.
    /// </summary>
    public enum OracleDbType { Blob, Double, Int16, Int32, Int64, NVarchar2, TimeStamp }

    public class OracleConnection : DbConnection
    {
        private string connectionString_;
        public OracleConnection(string connectionString) { connectionString_ = connectionString; }
        public override string ConnectionString { get { return connectionString_; } set { connectionString_ = value; } }
        public override string Database { get { return ""; } }
        public override string DataSource { get { return ""; } }
        public override string ServerVersion { get { return ""; } }
        public override ConnectionState State { get { return ConnectionState.Closed; } }
        public override void ChangeDatabase(string databaseName) { throw NoServer(); }
        public override void Close() { }
        /// <summary>
        /// Open throws on every call, where ODP.NET would try to open a session with the server
        /// named in the connection string.
        /// </summary>
        public override void Open() { throw NoServer(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw NoServer(); }
        protected override DbCommand CreateDbCommand() { return new OracleCommand("", this); }
        internal static Exception NoServer() { return new InvalidOperationException("No Oracle server is available (Oracle.DataAccess stand-in)"); }
    }

    public class OracleTransaction : DbTransaction
    {
        protected override DbConnection DbConnection { get { return null; } }
        public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
        public override void Commit() { throw OracleConnection.NoServer(); }
        public override void Rollback() { throw OracleConnection.NoServer(); }
    }

    public class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters_ = new OracleParameterCollection();
        public OracleCommand(string commandText, OracleConnection connection) { CommandText = commandText; Connection = connection; }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OracleConnection Connection { get; set; }
        public new OracleTransaction Transaction { get; set; }
        public new OracleParameterCollection Parameters { get { return parameters_; } }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OracleConnection)value; } }
        protected override DbTransaction DbTransaction { get { return Transaction; } set { Transaction = (OracleTransaction)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters_; } }
        public override void Cancel() { }
        public override int ExecuteNonQuery() { throw OracleConnection.NoServer(); }
        public override object ExecuteScalar() { throw OracleConnection.NoServer(); }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw OracleConnection.NoServer(); }
    }

    public class OracleParameter : DbParameter
    {
        public OracleParameter() { }
        public OracleParameter(string parameterName, OracleDbType type, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object obj)
        {
            // The precision and scale arguments are ignored here, unlike ODP.NET, whose
            // constructor sets Precision and Scale from them.
            ParameterName = parameterName; OracleDbType = type; Size = size; Direction = direction; IsNullable = isNullable;
            SourceColumn = srcColumn; SourceVersion = srcVersion; Value = obj;
        }
        public OracleDbType OracleDbType { get; set; }
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { }
    }

    public class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items_ = new List<OracleParameter>();
        public new OracleParameter this[int index] { get { return items_[index]; } set { items_[index] = value; } }
        public OracleParameter Add(OracleParameter param) { items_.Add(param); return param; }
        public override int Count { get { return items_.Count; } }
        public override object SyncRoot { get { return ((ICollection)items_).SyncRoot; } }
        public override int Add(object value) { items_.Add((OracleParameter)value); return items_.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items_.Clear(); }
        public override bool Contains(object value) { return items_.Contains(value as OracleParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items_).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items_.GetEnumerator(); }
        public override int IndexOf(object value) { return items_.IndexOf(value as OracleParameter); }
        public override int IndexOf(string parameterName) { return items_.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items_.Insert(index, (OracleParameter)value); }
        public override void Remove(object value) { items_.Remove(value as OracleParameter); }
        public override void RemoveAt(int index) { items_.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items_.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items_[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items_[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items_[index] = (OracleParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items_[IndexOf(parameterName)] = (OracleParameter)value; }
    }
}
