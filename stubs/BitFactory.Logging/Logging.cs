// Stand-in for the BitFactory.Logging library (not served by any registry): the loggers that
// Utility.Logger and Utility.FileLogger use - a composite logger, a rolling size file logger with
// its roll-over strategy, and an event log logger - with the Log calls they make.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace BitFactory.Logging
{
    public enum LogSeverity { Debug, Info, Status, Warning, Error, Critical, Fatal }

    /// <summary>Base of every logger: each Log call turns into one entry for WriteEntry.</summary>
    public abstract class Logger
    {
        public void LogDebug(object obj) { Log(LogSeverity.Debug, obj); }
        public void LogInfo(object obj) { Log(LogSeverity.Info, obj); }
        public void LogStatus(object obj) { Log(LogSeverity.Status, obj); }
        public void LogWarning(object obj) { Log(LogSeverity.Warning, obj); }
        public void LogError(object obj) { Log(LogSeverity.Error, obj); }
        public void LogCritical(object obj) { Log(LogSeverity.Critical, obj); }
        public void LogFatal(object obj) { Log(LogSeverity.Fatal, obj); }

        public virtual void Log(LogSeverity severity, object obj)
        {
            WriteEntry(severity, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + severity + "] " + obj);
        }

        protected abstract void WriteEntry(LogSeverity severity, string entry);
    }

    /// <summary>Hands every entry on to each logger added.</summary>
    public class CompositeLogger : Logger
    {
        private readonly Dictionary<string, Logger> m_loggers = new Dictionary<string, Logger>();

        public void AddLogger(string name, Logger logger)
        {
            lock (m_loggers) m_loggers[name] = logger;
        }

        public override void Log(LogSeverity severity, object obj)
        {
            lock (m_loggers)
                foreach (Logger logger in m_loggers.Values)
                    logger.Log(severity, obj);
        }

        protected override void WriteEntry(LogSeverity severity, string entry) { }
    }

    /// <summary>Decides which file a rolling logger writes to.</summary>
    public abstract class RollOverStrategy
    {
        /// <summary>File to write the next entry of the given byte length to.</summary>
        public abstract string GetFileName(int entryBytes);
    }

    /// <summary>
    /// Files named by a format with {0} for the roll-over index (e.g. "Log_{0}.log"). Writing goes
    /// on in the highest-numbered file found; when an entry would take it past the maximum size,
    /// the index goes up by one and a new file is started.
    /// </summary>
    public class RollOverSizeStrategy : RollOverStrategy
    {
        private readonly string m_fileNameFormat;
        private readonly long m_maxSize;
        private int m_index = -1;

        public RollOverSizeStrategy(string fileNameFormat, long maxSize)
        {
            m_fileNameFormat = fileNameFormat;
            m_maxSize = maxSize;
        }

        public override string GetFileName(int entryBytes)
        {
            if (m_index < 0)
                m_index = FindHighestIndex();
            FileInfo file = new FileInfo(string.Format(m_fileNameFormat, m_index));
            if (file.Exists && file.Length > 0 && file.Length + entryBytes > m_maxSize)
                m_index++;
            return string.Format(m_fileNameFormat, m_index);
        }

        private int FindHighestIndex()
        {
            int highest = 0;
            string dir = Path.GetDirectoryName(m_fileNameFormat);
            string name = Path.GetFileName(m_fileNameFormat);
            if (string.IsNullOrEmpty(dir)) dir = ".";
            if (!Directory.Exists(dir)) return highest;
            Regex r = new Regex("^" + Regex.Escape(name).Replace(Regex.Escape("{0}"), "(\\d+)") + "$", RegexOptions.IgnoreCase);
            foreach (string path in Directory.GetFiles(dir))
            {
                Match m = r.Match(Path.GetFileName(path));
                if (m.Success)
                    highest = Math.Max(highest, int.Parse(m.Groups[1].Value));
            }
            return highest;
        }
    }

    /// <summary>Appends each entry as a line to the file its roll-over strategy names.</summary>
    public class RollingFileLogger : Logger
    {
        private readonly RollOverStrategy m_strategy;

        public RollingFileLogger(RollOverStrategy strategy)
        {
            m_strategy = strategy;
        }

        public static RollingFileLogger NewRollingSizeFileLogger(string fileNameFormat, long maxSize)
        {
            return new RollingFileLogger(new RollOverSizeStrategy(fileNameFormat, maxSize));
        }

        protected override void WriteEntry(LogSeverity severity, string entry)
        {
            string line = entry + Environment.NewLine;
            lock (this)
                File.AppendAllText(m_strategy.GetFileName(System.Text.Encoding.UTF8.GetByteCount(line)), line);
        }
    }

    /// <summary>Writes each entry to the given event log.</summary>
    public class EventLogLogger : Logger
    {
        private readonly EventLog m_eventLog;

        public EventLogLogger(EventLog eventLog)
        {
            m_eventLog = eventLog;
        }

        protected override void WriteEntry(LogSeverity severity, string entry)
        {
            EventLogEntryType type = severity >= LogSeverity.Error ? EventLogEntryType.Error
                : severity == LogSeverity.Warning ? EventLogEntryType.Warning : EventLogEntryType.Information;
            m_eventLog.WriteEntry(entry, type);
        }
    }
}
