using System;
using System.Collections.Generic;
using LorsaNor;
using Utility;

namespace DatabaseConversion7to8
{
  /// <summary>
  /// Provides the base class for a specific database processor.
  /// </summary>
  internal abstract class DatabaseProcessorBase : IDisposable
  {
    /// <summary>The source database connection.</summary>
    protected IDatabaseConnection source_;
    /// <summary>The destination database connection.</summary>
    protected IDatabaseConnection destination_;

    /// <summary>
    /// Updates the database.
    /// </summary>
    public abstract void Update();

    /// <summary>
    /// Opens the source database.
    /// </summary>
    /// <returns>The newly opened database connection instance.</returns>
    public abstract IDatabaseConnection OpenSource();
    /// <summary>
    /// Closes the source database.
    /// </summary>
    public abstract void CloseSource();

    /// <summary>
    /// Opens the destination database.
    /// </summary>
    /// <returns>The newly opened database connection instance.</returns>
    public abstract IDatabaseConnection OpenDestination();
    /// <summary>
    /// Closes the destination database.
    /// </summary>
    public abstract void CloseDestination();

    /// <summary>Event for updating database status.</summary>
    public event System.EventHandler<Progress_EventArgs> UpdateDatabaseEvent;

    /// <summary>Event for updating data type status.</summary>
    public event System.EventHandler<Progress_EventArgs> UpdateTypeEvent;

    /// <summary>Event for updating server status.</summary>
    public event System.EventHandler<Progress_EventArgs> UpdateServerEvent;

    /// <summary>Event for updating status.</summary>
    public event System.EventHandler<Progress_EventArgs> UpdateStatusEvent;

    /// <summary>Flag: has Dispose already been called?</summary>
    private bool disposed = false;

    /// <summary>
    /// Disposes the database processor.
    /// </summary>
    public void Dispose()
    {
      // Call our helper method.
      // Specifying "true" signifies that the object is being explicitly disposed.
      this.Dispose(true);

      // Take this object off the finalization queue to prevent finalization code for this object from executing a second time.
      System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the database processor.
    /// </summary>
    /// <param name="disposing">IDisposable Pattern argument</param>
    protected virtual void Dispose(bool disposing)
    {
      // Only dispose once!
      if (this.disposed)
      {
        // Repeated Dispose calls do nothing.
        return;
      }

      // If explicitly disposing,
      if (disposing)
      {
        // Closing goes through the subclass overrides, source first. The flag is set only after
        // both return, so if either throws, a later Dispose runs them again.
        this.CloseSource();
        this.CloseDestination();
      }

      // Set the Dispose flag.
      this.disposed = true;
    }

    /// <summary>
    /// "Destruct" the disposed instance.
    /// </summary>
    ~DatabaseProcessorBase()
    {
      // Passing false skips the close calls, because the connection objects may already have been
      // finalized.
      this.Dispose(false);
    }

    /// <summary>
    /// Creates a database connection.
    /// </summary>
    /// <param name="connectString">Specifies the database connection string.</param>
    /// <param name="type">Specifies the database type.</param>
    /// <returns>The newly created connection.</returns>
    protected IDatabaseConnection CreateConnection(string connectString, DatabaseType type)
    {
      return DatabaseConnectionFactory.CreateConnection(new ConnectionParameters(connectString, type));
    }

    /// <summary>
    /// Opens the newly created destination. The conversion writes version 9 data rows, whose edits
    /// point at their original row through Data.ParentID; the schema 8 tables LorsaNor creates
    /// (version 10) keep edits in the row instead, so the column is added here.
    /// </summary>
    /// <param name="connectString">Specifies the database connection string.</param>
    /// <param name="type">Specifies the database type.</param>
    /// <returns>The newly opened destination connection.</returns>
    protected IDatabaseConnection OpenNewDestination(string connectString, DatabaseType type)
    {
      destination_ = CreateConnection(connectString, type);
      destination_.Open();
      destination_.CreateSQLCommand("ALTER TABLE Data ADD ParentID INTEGER").ExecuteNonQuery(null);
      return destination_;
    }

    /// <summary>
    /// Execute the statements.
    /// </summary>
    /// <param name="c">Specifies the connection to use</param>
    /// <param name="t">Specifies the transaction to use</param>
    /// <param name="statements">Specifies the SQL statements to execute</param>
    protected void ExecuteStatements(IDatabaseConnection c, IDatabaseTransaction t, List<string> statements)
    {
      foreach (string statement in statements)
      {
        try
        {
          // Each statement runs as its own command within transaction t, in list order.
          c.CreateSQLCommand(statement).ExecuteNonQuery(t);
        }
        catch (Exception ex)
        {
          // A failing statement is only logged at debug level; the loop moves on to the next one
          // and the caller gets no exception.
          Utility.Logger.LogDebug("Cannot execute: " + statement + "  Error: " + ex);
        }
      }
    }

    /// <summary>
    /// Creates the indices for the given database.
    /// </summary>
    /// <param name="c">Specifies the database connection to use</param>
    /// <param name="t">Specifies the database transaction to use</param>
    protected void CreateSourceIndices(IDatabaseConnection c, IDatabaseTransaction t)
    {
      // With no matching tables the list stays empty and nothing is executed.
      var statements = new List<string>();
      var tables = c.GetTables();
      foreach (var table in tables)
      {
        // Names are compared in lower case, so "TBLDATA_7" and "tblData_7" both match. Any suffix
        // after "tbldata_" or "tbloriginaldata_" is accepted.
        if (table.ToLower().StartsWith("tbldata_") ||
            table.ToLower().StartsWith("tbloriginaldata_") ||
            table.ToLower() == "tbldata" ||
            table.ToLower() == "tbloriginaldata")
        {
          // The table name forms part of each index name: table "tblData_7" gives indexes
          // "cnvtblData_7A" and "cnvtblData_7B". If a statement fails, for example because the
          // index already exists, ExecuteStatements logs it and carries on.
          statements.Add(string.Format("CREATE INDEX cnv{0}A ON {0} ( uiwDataTypeID, uilSessionID, dtTimeStamp )", table));
          statements.Add(string.Format("CREATE INDEX cnv{0}B ON {0} ( uiwDataTypeID, dtTimeStamp )", table));
        }
      }
      this.ExecuteStatements(c, t, statements);
    }

    /// <summary>
    /// Updates the database control.
    /// </summary>
    /// <param name="message">Specifies the messaage to display</param>
    protected void UpdateDatabaseCtrl(string message)
    {
      // With no subscriber the message goes to the info log with a "Database: " prefix, so
      // progress is still recorded when no UI is attached. The other three Update methods follow
      // the same rule.
      if (this.UpdateDatabaseEvent != null)
      {
        this.UpdateDatabaseEvent(this, new Progress_EventArgs(message));
      }
      else
      {
        Logger.LogInfo("Database: " + message);
      }
    }

    /// <summary>
    /// Updates the type control.
    /// </summary>
    /// <param name="message">Specifies the messaage to display</param>
    protected void UpdateTypeCtrl(string message)
    {
      if (this.UpdateTypeEvent != null)
      {
        this.UpdateTypeEvent(this, new Progress_EventArgs(message));
      }
      else
      {
        Logger.LogInfo("Type: " + message);
      }
    }

    /// <summary>
    /// Updates the server control.
    /// </summary>
    /// <param name="message">Specifies the messaage to display</param>
    protected void UpdateServerCtrl(string message)
    {
      if (this.UpdateServerEvent != null)
      {
        this.UpdateServerEvent(this, new Progress_EventArgs(message));
      }
      else
      {
        Logger.LogInfo("Server: " + message);
      }
    }

    /// <summary>
    /// Updates the status control.
    /// </summary>
    /// <param name="message">Specifies the messaage to display</param>
    protected void UpdateStatusCtrl(string message)
    {
      if (this.UpdateStatusEvent != null)
      {
        this.UpdateStatusEvent(this, new Progress_EventArgs(message));
      }
      else
      {
        Logger.LogInfo("Status: " + message);
      }
    }
  } // End of class DatabaseProcessorBase.
} // End of namespace.
