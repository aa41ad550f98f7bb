using System;
using System.Diagnostics;
using System.IO;
using BitFactory.Logging;
using Utility.Win32;

namespace Utility
{
    /// <summary>
    /// Implemntation of the ILogger interface using DLLs licensed to Elnono.
    /// Setups up a file rollover logger with hardcoded setttings. Provides a static API
    /// and a VB.NET API. Also logs information to the event log. The App Name can be set
    /// for logging from the VB.NET API.
    /// </summary>
    public class Logger : ILogger
    {
        /// <summary>
        /// The compositie logger that contains the file roll over logger logic.
        /// </summary>
        private static CompositeLogger m_logger = null;

        /// <summary>
        /// The event log logger logic.
        /// </summary>
        private static EventLogLogger m_eventLogger = null;

        /// <summary>
        /// The log file name if non null.
        /// </summary>
        private static string m_logFileName = null;

        /// <summary>
        /// The application name if non null.
        /// </summary>
        private static string m_appName = null;

        /// <summary>
        /// The log file size, can be set from the VB.NET API with the LogSetLogSizeInBytes call.
        /// </summary>
        private static long m_logSizeInBytes = 5 * 1024 * 1024;

        /// <summary>
        /// Sets the application name.
        /// </summary>
        /// <param name="appName">Application name.</param>
        public static void SetAppName(string appName)
        {
            m_appName = appName;
        }

		/// <summary>
		/// Gets the FL_TEMP environment variable path of the Temp folder
		/// </summary>
		/// <returns>FL_TEMP path</returns>
		public static string tempPath()
		{
            string tempdef;

            tempdef = System.IO.Path.GetTempPath();
            
            // The registry setting "TempPath" overrides the system temp folder.
            return Utility.Registry.GetSettingsString("TempPath", tempdef);
		}

        /// <summary>
        /// Initializes the file logger and event log logger.
        /// </summary>
        private static void Init()
        {
            // Logging to event viwer. Always log there
            string source = GetAppName();

            // Set log file name to location
            try
            {
                // If the name is "App", this gives "<temp>\FLLog_App_{0}.log".
                m_logFileName = tempPath();
                m_logFileName += @"\FLLog_";
                m_logFileName += source;
                m_logFileName += @"_{0}.log";
                // This runs before the new logger opens, so older roll-over files are pruned at
                // startup.
                DeleteOldFiles(m_logFileName);
                m_logger = new CompositeLogger();
                // Size changes from LogSetLogSizeInBytes take effect only if made before the first
                // log call.
                m_logger.AddLogger(
                    "RollFile",
                    RollingFileLogger.NewRollingSizeFileLogger(m_logFileName, m_logSizeInBytes));
                m_logger.LogInfo(source + " Startup - Logger Initialized");
            }
            catch (Exception)
            {
            }

            // Log to event log
            try
            {
                // Failures are swallowed; m_eventLogger then stays null, and the LogEvent methods
                // catch the resulting exception.
                m_eventLogger = new EventLogLogger(new System.Diagnostics.EventLog() { Source = source } );
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets the application name. Name using the user name parameter if set otherwise
        /// uses the first parameter on the command line if it exists and returns that. If
        /// none of the above returns the string 'Elnono'.
        /// </summary>
        /// <returns>Application name string.</returns>
        private static string GetAppName()
        {
            // Set app source name
            if (null != m_appName)
            {   // Set by user use that
                return m_appName;
            }

            string appName = "Elnono";
            try
            {
                // Without an explicit name, the name of the running executable becomes both the
                // log file name part and the event source.
                appName = System.IO.Path.GetFileNameWithoutExtension(System.Environment.GetCommandLineArgs()[0]);
            }
            catch (Exception)
            {
            }

            return appName;
        }

        /// <summary>
        /// Gets the file logger if non null otherwise calls the initializer and returns the
        /// file logger.
        /// </summary>
        private static CompositeLogger Log
        {
            get
            {
                // If Init fails to create the file logger, it runs again on every log call, and
                // each failed call returns null.
                if (null == m_logger)
                {
                    Init();
                }
                return m_logger;
            }
        }

        /// <summary>
        /// Gets the event logger, running the initializer first if it has not run yet.
        /// </summary>
        private static EventLogLogger EventLogger
        {
            get
            {
                if (null == m_eventLogger)
                {
                    CompositeLogger log = Log;
                }
                return m_eventLogger;
            }
        }

        /// <summary>
        /// Creates the log line to output.
        /// </summary>
        /// <param name="obj">Log object. Usually a message string.</param>
        /// <returns>Log line.</returns>
        private static string CreateLogEntry(object obj)
        {
            string s = "";
            try
            {
                // Frame 2 skips CreateLogEntry and the public Log method, so the entry names that
                // method's caller.
                StackFrame stackFrame = new StackFrame(2, true);
                System.Reflection.MethodBase method = stackFrame.GetMethod();

                string methodName = method != null ? method.Name : "unknown";
                string sourceFile = stackFrame.GetFileName();
                if(sourceFile != null)
                {
                    sourceFile = Path.GetFileName(sourceFile);
                }
                else
                {
                    sourceFile = "unknown";
                }
                // The line number is 0 when no PDB is available.
                int lineNum = stackFrame.GetFileLineNumber();
                int procNum = System.Diagnostics.Process.GetCurrentProcess().Id;
                int thrdNum = System.Threading.Thread.CurrentThread.ManagedThreadId;

                s += "[" + AutoVer.CUtilityAutoVer.AutoVer + ": " + procNum.ToString() + "," + thrdNum.ToString() + "] ";
                s += sourceFile;
                s += "(";
                s += lineNum.ToString();
                s += ") - ";
                s += methodName;
                s += " - ";
                s += obj != null ? obj.ToString() : "unknown";
            }
            catch (Exception)
            {
                // Something went terribly wrong try using default 
                s = "unknown(0) - unknown - unknown";
            }
            
            return s;
        }

        /// <summary>
        /// Logs a critical message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogCritical(object obj)
        {
            // Logging never throws to the caller; any failure is dropped without notice.
            try
            {
                Log.LogCritical(CreateLogEntry(obj));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogDebug(object obj)
        {
            try
            {
                Log.LogDebug(CreateLogEntry(obj));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogError(object obj)
        {
            try
            {
                Log.LogError(CreateLogEntry(obj));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a fatal message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogFatal(object obj)
        {
            try
            {
                Log.LogFatal(CreateLogEntry(obj));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an informational message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogInfo(object obj)
        {
            try
            {
                Log.LogInfo(CreateLogEntry(obj));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a status message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogStatus(object obj)
        {
            try
            {
                Log.LogStatus(CreateLogEntry(obj));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogWarning(object obj)
        {
            try
            {
                Log.LogWarning(CreateLogEntry(obj));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an event error message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogEventError(object obj)
        {
            // The event logger is created only by Init, which these calls trigger if it has not
            // run yet.
            try
            {
                EventLogger.LogError(obj);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an event warning message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogEventWarning(object obj)
        {
            try
            {
                EventLogger.LogWarning(obj);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an event informational message.
        /// </summary>
        /// <param name="obj">Log object.</param>
        public static void LogEventInfo(object obj)
        {
            try
            {
                EventLogger.LogInfo(obj);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a critical message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogCriticalStr(string msg)
        {
            try
            {
                Log.LogCritical(CreateLogEntry(msg));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogDebugStr(string msg)
        {
            try
            {
                Log.LogDebug(CreateLogEntry(msg));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogErrorStr(string msg)
        {
            try
            {
                Log.LogError(CreateLogEntry(msg));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a fatal message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogFatalStr(string msg)
        {
            try
            {
                Log.LogFatal(CreateLogEntry(msg));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an informational message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogInfoStr(string msg)
        {
            try
            {
                Log.LogInfo(CreateLogEntry(msg));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a status message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogStatusStr(string msg)
        {
            try
            {
                Log.LogStatus(CreateLogEntry(msg));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogWarningStr(string msg)
        {
            try
            {
                Log.LogWarning(CreateLogEntry(msg));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the application name.
        /// </summary>
        /// <param name="app_name">Application name.</param>
        public void LogAppNameStr(string app_name)
        {
            m_appName = app_name;
        }

        /// <summary>
        /// Sets the log size in bytes
        /// </summary>
        /// <param name="size">Log size in bytes.</param>
        public void LogSetLogSizeInBytes(long size)
        {
            // This only affects a logger created after the call.
            m_logSizeInBytes = size;
        }

        /// <summary>
        /// Logs an event error message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogEventErrorStr(string msg)
        {
            try
            {
                EventLogger.LogError(msg);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an event warning message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogEventWarningStr(string msg)
        {
            try
            {
                EventLogger.LogWarning(msg);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs an event informational message.
        /// </summary>
        /// <param name="msg">Log object string.</param>
        public void LogEventInfoStr(string msg)
        {
            try
            {
                EventLogger.LogInfo(msg);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes old log files from the temp directory.
        /// </summary>
        /// <param name="logFileName">Log file name.</param>
        public static void DeleteOldFiles(string logFileName)
        {
            try
            {
                // Build search pattern
                string filename = Path.GetFileName(logFileName);

                // Get List of log files
                DirectoryInfo logDirInfo = new DirectoryInfo(Path.GetDirectoryName(logFileName));
                FileInfo fileInfo = null;
                if (logDirInfo.Exists)
                {
                    // "{0}" is replaced by "*" for the file search, and the regex then accepts
                    // only digits in that place.
                    FileInfo[] logFiles = logDirInfo.GetFiles(string.Format(filename, "*"));
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^" + filename.Replace("{0}", "([\\d]+)") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    foreach (FileInfo file in logFiles)
                    {
                        if (r.Match(file.Name).Success)
                        {
                            // Only the newest matching file is kept; every older one is deleted as
                            // soon as a newer file is found.
                            if (null == fileInfo)
                            {
                                fileInfo = file;
                            }
                            else
                            {
                                // Two files with the same LastWriteTime are both kept.
                                if (file.LastWriteTime > fileInfo.LastWriteTime)
                                {
                                    fileInfo.Delete();
                                    fileInfo = file;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
