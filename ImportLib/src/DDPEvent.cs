/*
 * Wraps one event file read from a device, plus an optional digest file, and turns it into a list
 * of tuples, each a time and two integers. parseEvent picks a parser by data type. Program and
 * diagnostic files yield a single tuple at the file time. Summary files yield one tuple per
 * 0x0c-separated segment, with times one second apart, and history files go to parseHistoryEvent.
 * adjustTime moves a time forward until it is unused in a shared set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LorsaNor;
using Utility;

namespace ImportLib
{
    public partial class DDPEvent
    {
	    int _firmwareMajor;
	    int _firmwareMinor;
	    int _firmwareMicro;
	    ENUM_DATA_TYPE _dataType;
	    DateTime _fileTime;
	    string _fileName;
	    byte[] _contents;
	    bool _haveDigest;
	    DateTime _digestFileTime;
	    string _digestFileName;
	    byte[] _digestContents;
	    bool _importLogEnabled;

        /// <summary>
        /// Steps eventTime forward one second at a time until it is absent from times, then records
        /// it so later calls avoid it. Example: with 10:00:00 and 10:00:01 taken, 10:00:00 becomes
        /// 10:00:02. The ref argument is changed, and a debug line written, only when a shift
        /// happened.
        /// </summary>
        void adjustTime ( ref DateTime eventTime, HashSet<DateTime> times )
        {
            DateTime newEventTime = eventTime;
            while (times.Contains(newEventTime))
            {
                TimeSpan add = new TimeSpan(0, 0, 1);
                newEventTime += add;
            }
            times.Add(newEventTime);

            if (eventTime != newEventTime)
            {
                if (_importLogEnabled)
                    Logger.LogDebug(String.Format("ImportLib::DDPEvent::adjustTime():  History event already at {0}, shifting to {1}", eventTime, newEventTime));
                eventTime = newEventTime;
            }
        }

        List<Tuple<DateTime,int,int>> parseSummaryReportEvent ()
        {
            List<Tuple<DateTime,int,int>> events = new List<Tuple<DateTime,int,int>>();
            if (_dataType != ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT)
                return events;

            // Empty contents still yield one tuple, with a fixed date and -1 for both integers.
            if (_contents.Length == 0)
            {
                DateTime eventTime1 = new DateTime(1977, 1, 1);
                events.Add(Tuple.Create(eventTime1, -1, -1));
                return events;
            }

            // sindex is the start of the current segment and offset is the number of seconds added
            // to its time. Example: bytes 41 0C 42 give (fileTime, 0, -1) and (fileTime + 1 s, 2,
            // -1). A trailing 0x0c adds no extra segment, because the loop stops once sindex
            // reaches the length.
            int sindex = 0;
            Int32 offset = 0;
            do
            {
                TimeSpan add = new TimeSpan ( 0,0,offset );
                ++offset;

                DateTime eventTime = _fileTime + add;
                events.Add ( Tuple.Create(eventTime,sindex,-1) );
                // Logged for each segment after the first, since only the first keeps the
                // unshifted file time.
                if (_importLogEnabled && _fileTime != eventTime)
                    Logger.LogDebug(String.Format("ImportLib::DDPEvent::parseSummaryReportEvent():  Summary event already at {0}, shifting to {1}", _fileTime, eventTime));

                while (sindex < _contents.Length && _contents[sindex] != 0x0c)
                {
                    ++sindex;
                }
                ++sindex;
            }
            while (sindex < _contents.Length);

            return events;
        }

        /// <summary>
        /// Program and diagnostic reports are not split: each yields one tuple at the file time,
        /// with start index 0.
        /// </summary>
        List<Tuple<DateTime,int,int>> parseProgramReportEvent ()
        {
            var events = new List<Tuple<DateTime,int,int>>();
            if (_dataType != ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT)
                return events;
            events.Add ( Tuple.Create(_fileTime, 0, -1) );
            return events;
        }

        List<Tuple<DateTime,int,int>> parseDiagnosticReportEvent ()
        {
            var events = new List<Tuple<DateTime,int,int>>();
            if (_dataType != ENUM_DATA_TYPE.DIAGNOSTIC_EVENT)
                return events;
            events.Add(Tuple.Create(_fileTime, 0, -1));
            return events;
        }

        public DDPEvent ( int firmwareMajor, int firmwareMinor, int firmwareMicro, ENUM_DATA_TYPE dataType, DateTime fileTime, string fileName, byte[] contents )
	    {
		    _firmwareMajor = firmwareMajor;
		    _firmwareMinor = firmwareMinor;
		    _firmwareMicro = firmwareMicro;
		    _dataType = dataType;
		    _fileTime = fileTime;
		    _fileName = fileName;
		    _contents = contents;
		    _haveDigest = false;
		    _digestFileName = null;
		    _digestContents = null;
            // Read once per event; it gates the debug logging in adjustTime and
            // parseSummaryReportEvent.
            _importLogEnabled = Registry.GetLogEnabled("Import");
	    }

	    /// <summary>
	    /// Until this is called, HaveDigest is false, the digest name and contents are null, and
	    /// the digest time is the default DateTime.
	    /// </summary>
	    public void addDigest ( DateTime fileTime, String fileName, byte[] contents )
	    {
		    _haveDigest = true;
		    _digestFileTime = fileTime;
		    _digestFileName = fileName;
		    _digestContents = contents;
	    }

	    public int FirmwareMajor
	    {
		    get { return _firmwareMajor; }
	    }

	    public int FirmwareMinor
	    {
		    get { return _firmwareMinor; }
	    }

	    public int FirmwareMicro
	    {
		    get { return _firmwareMicro; }
	    }

	    public ENUM_DATA_TYPE DataType
	    {
		    get { return _dataType; }
	    }

	    public DateTime FileTime
	    {
		    get { return _fileTime; }
	    }

	    public String FileName
	    {
		    get { return _fileName; }
	    }

	    public byte[] Contents
	    {
		    get { return _contents; }
	    }

	    public bool HaveDigest
	    {
		    get { return _haveDigest; }
	    }

	    public DateTime DigestFileTime
	    {
		    get { return _digestFileTime; }
	    }

	    public String DigestFileName
	    {
		    get { return _digestFileName; }
	    }

	    public byte[] DigestContents
	    {
		    get { return _digestContents; }
	    }

        /// <summary>
        /// Dispatches on the type given at construction; any other type yields an empty list.
        /// </summary>
        public List<Tuple<DateTime,int,int>> parseEvent ()
        {
	        switch ( _dataType )
	        {
                case ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT:
		                return parseProgramReportEvent ();
                case ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT:
		                return parseSummaryReportEvent ();
                case ENUM_DATA_TYPE.HISTORY_EVENT:
		                return parseHistoryEvent ();
                case ENUM_DATA_TYPE.DIAGNOSTIC_EVENT:
		                return parseDiagnosticReportEvent ();
	        }

	        return new List<Tuple<DateTime,int,int>>();
        }
    }
}
