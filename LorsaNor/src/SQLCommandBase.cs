using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;

using Utility;

namespace LorsaNor
{
    /// <summary>
    /// Wraps a DbCommand with shared setup, timeout handling and timing. Queued parameters are only
    /// attached to the command when it executes.
    /// </summary>
    internal class SQLCommandBase
    {
        /// <summary>
        /// Internal db command object.
        /// </summary>
        protected DbCommand command;

        /// <summary>
        /// Internal db parameters.
        /// </summary>
        protected ArrayList parameters = new ArrayList();

        /// <summary>
        /// Query timing log flag.
        /// </summary>
        protected bool enableQueryTimingLog = false;

        /// <summary>
        /// Database query timing measurement
        /// </summary>
        protected long queryTiming_ = 0;

        /// <summary>
        /// Perform common command setup
        /// </summary>
        /// <param name="trans"></param>
        private void PrepareCommand(IDatabaseTransaction trans, Int32 commandTimeout)
        {
            // Set Transaction
            command.Transaction = (trans == null ? null : (DbTransaction)trans.Transaction);

            // Set CommandTimeout
            if (commandTimeout >= 0)
            {
                // A zero timeout is passed straight through; in ADO.NET, zero means wait without
                // limit.
                command.CommandTimeout = commandTimeout;
            }
            else
            {
                // A negative timeout, which is what the overloads without a timeout pass, selects
                // the "CommandTimeout" setting. That setting falls back to 120 seconds.
                command.CommandTimeout = Registry.GetSettingsInt("CommandTimeout", 120);
            }

            // Prepare parameters
            foreach (DbParameter p in parameters)
            {
                command.Parameters.Add(p);
            }
        }

        /// <summary>
        /// Get/set command text
        /// </summary>
        public string CommandText
        {
            get
            {
                return command.CommandText;
            }

            set
            {
                command.CommandText = value;
            }
        }

        /// <summary>
        /// Execute command that does not return a value.
        /// </summary>
        /// <param name="trans">Database transaction reference.</param>
        /// <returns></returns>
        public virtual int ExecuteNonQuery(IDatabaseTransaction trans)
        {
            return ExecuteNonQuery(trans, -1);
        }

        /// <summary>
        /// Execute command that returns a scalar value.
        /// </summary>
        /// <param name="trans">Database transaction reference.</param>
        /// <returns></returns>
        public virtual object ExecuteScalar(IDatabaseTransaction trans)
        {
            return ExecuteScalar(trans, -1);
        }

        /// <summary>
        /// Execute command that returns a data reader.
        /// </summary>
        /// <param name="trans">Database transaction reference.</param>
        /// <returns></returns>
        public virtual IDataReader ExecuteReader(IDatabaseTransaction trans)
        {
            return ExecuteReader(trans, -1);
        }

        /// <summary>
        /// Execute command that does not return a value.
        /// </summary>
        /// <param name="trans">Database transaction reference.</param>
        /// <param name="commandTimeout">Query timeout in seconds.</param>
        /// <returns></returns>
        public virtual int ExecuteNonQuery(IDatabaseTransaction trans, Int32 commandTimeout)
        {
            try
            {
                // Perform common command setup
                PrepareCommand(trans, commandTimeout);

                if (enableQueryTimingLog)
                {
                    Logger.LogDebug("ExecuteNonQuery: about to execute " + command.CommandText);
                }
                // The timer covers only the database call, not the setup or the logging.
                Timer timer = new Timer();
                timer.Start();

                int rowcount = command.ExecuteNonQuery();

                timer.Stop();
                // QueryTiming keeps the elapsed milliseconds of the last run even when timing logs
                // are off.
                queryTiming_ = timer.ElapsedMS;
                if (enableQueryTimingLog)
                {
                    Logger.LogDebug("ExecuteNonQuery: " + timer.ElapsedMS + " for " + command.CommandText);
                }
                // The command is disposed only on success; if the execute throws, it is not
                // disposed here.
                command.Dispose();
                return rowcount;
            }
            catch (InvalidOperationException ioe)
            {

                // Only InvalidOperationException is logged here, and it is rethrown with its
                // original stack. Other exceptions propagate without being logged.
                Logger.LogError("SQLCommandBase.ExecuteNonQuery(): " + ioe);
                throw;
            }

        }

        /// <summary>
        /// Execute command that returns a scalar value.
        /// </summary>
        /// <param name="trans">Database transaction reference.</param>
        /// <param name="commandTimeout">Query timeout in seconds.</param>
        /// <returns></returns>
        public virtual object ExecuteScalar(IDatabaseTransaction trans, Int32 commandTimeout)
        {
            try
            {
                // Perform common command setup
                PrepareCommand(trans, commandTimeout);

                if (enableQueryTimingLog)
                {
                    Logger.LogDebug("ExecuteScalar: about to execute " + command.CommandText);
                }
                Timer timer = new Timer();
                timer.Start();

                object rowcount = command.ExecuteScalar();

                timer.Stop();
                queryTiming_ = timer.ElapsedMS;
                if (enableQueryTimingLog)
                {
                    Logger.LogDebug("ExecuteScalar: " + timer.ElapsedMS + " for " + command.CommandText);
                }
                command.Dispose();
                return rowcount;
            }
            catch (InvalidOperationException ioe)
            {

                Logger.LogError("SQLCommandBase.ExecuteScalar(): " + ioe);
                throw;
            }
        }

        /// <summary>
        /// Execute command that returns a data reader.
        /// </summary>
        /// <param name="trans">Database transaction reference.</param>
        /// <param name="commandTimeout">Query timeout in seconds.</param>
        /// <returns></returns>
        public virtual IDataReader ExecuteReader(IDatabaseTransaction trans, Int32 commandTimeout)
        {
            try
            {
                // Perform common command setup
                PrepareCommand(trans, commandTimeout);

                if (enableQueryTimingLog)
                {
                    Logger.LogDebug("ExecuteReader: about to execute " + command.CommandText);
                }
                Timer timer = new Timer();
                timer.Start();

                // The command is not disposed here. The wrapper receives it along with the reader,
                // so callers must dispose the returned reader.
                IDataReader r = new DataReaderWrapper(this.command, command.ExecuteReader());

                timer.Stop();
                // For a reader, the time covers opening the result only, not reading the rows.
                queryTiming_ = timer.ElapsedMS;
                if (enableQueryTimingLog)
                {
                    Logger.LogDebug("ExecuteReader: " + timer.ElapsedMS + " for " + command.CommandText);
                }
                return r;
            }
            catch (InvalidOperationException ioe)
            {

                Logger.LogError("SQLCommandBase.ExecuteReader(): " + ioe);
                throw;
            }
        }
        /// <summary>
        /// Get query timing value.
        /// </summary>
        public long QueryTiming
        {
            get
            {
                // Stays 0 until the first execute.
                return queryTiming_;
            }
        }
    }
}
