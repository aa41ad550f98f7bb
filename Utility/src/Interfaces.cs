using System;
using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// Instance (VB.NET) logging API that Logger implements.
    /// </summary>
    public interface ILogger
    {
        void LogCriticalStr(string msg);
        void LogDebugStr(string msg);
        void LogErrorStr(string msg);
        void LogFatalStr(string msg);
        void LogInfoStr(string msg);
        void LogStatusStr(string msg);
        void LogWarningStr(string msg);
        void LogAppNameStr(string app_name);
        void LogSetLogSizeInBytes(long size);
        void LogEventErrorStr(string msg);
        void LogEventWarningStr(string msg);
        void LogEventInfoStr(string msg);
    }

    /// <summary>
    /// Instance registry API that Registry implements.
    /// </summary>
    public interface IRegistry
    {
        string GetRootKeyName();
        string GetRegistryUserName();
    }

    /// <summary>
    /// Interval timer that Timer implements.
    /// </summary>
    public interface ITimer
    {
        void Start();
        void Stop();
        double Elapsed { get; }
        long ElapsedMS { get; }
    }

    /// <summary>
    /// One time zone, as TimeZoneInformation implements it.
    /// </summary>
    public interface ITimeZoneInformation
    {
        string DisplayName { get; }
        int Bias { get; }
        string StandardName { get; }
        SYSTEMTIME StandardDate { get; }
        int StandardBias { get; }
        string DaylightName { get; }
        SYSTEMTIME DaylightDate { get; }
        int DaylightBias { get; }
        DateTime ConvertToUTC(DateTime time);
        DateTime ConvertFromUTC(DateTime time);
    }

    /// <summary>
    /// Parsed command line, as CommandLineArguments implements it.
    /// </summary>
    public interface ICommandLineArguments
    {
        void Parse(string[] args, CommandLineArgumentsStyle style);
        int Count { get; }
        Dictionary<string, List<string>> Options { get; }
        bool ContainsArg(string option);
        bool TryGetValue(string option, out List<string> vals);
        bool TryGetValue(string option, out string val);
        bool TryGetValue(string option, ref int val);
        string[] Try(string option);
    }
}
