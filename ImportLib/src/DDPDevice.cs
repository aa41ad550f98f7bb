/*
 * Holds everything read for one device: identity and revision fields, raw sections and per-channel
 * data sets. Each data set, keyed by channel number, bundles a DataTypeInfo2, the samples keyed by
 * reading time, and the events attached to that channel. Channels that take samples are registered
 * up front by setNeededDataTypes, and samples for any other channel are refused. Events are routed
 * by addEvent to fixed channels from 10000 to 10006, whose data sets createDataSet makes on first
 * use.
 */
using System;
using System.Collections.Generic;
using LorsaNor;
using Utility;

namespace ImportLib
{
    public class DDPDevice
    {
	    private string _siteName;
	    private string _moduleName;
	    private string _modelName;
	    private string _modelNumber;
	    private string _serialNumber;
	    private int _firmwareMajor;
	    private int _firmwareMinor;
	    private int _firmwareMicro;
	    private string _hardwareRev;
	    private int _bootcodeMajor;
	    private int _bootcodeMinor;
	    private int _bootcodeMicro;
	    /// <summary>
	    /// Tuple is a reference type, so adding to Item2 or Item3 of a fetched tuple changes the
	    /// stored data set directly.
	    /// </summary>
	    private readonly Dictionary<int,Tuple<DataTypeInfo2,Dictionary<DateTime,DDPDataSample>,List<DDPEvent>>> _dataSets;
        readonly List<DDPSection> _sections = new List<DDPSection>();

        /// <summary>
        /// Makes the channel's data set on first use, with the given name; later calls keep that
        /// first DataTypeInfo2 and only append. Each call builds a new DDPEvent, so one input can
        /// yield several distinct event objects.
        /// </summary>
        private DDPEvent createDataSet(int channel_number, string channelName, int firmwareMajor, int firmwareMinor, int firmwareMicro, ENUM_DATA_TYPE dataType, DateTime fileTime, string fileName, byte[] contents)
        {
            if (!_dataSets.ContainsKey(channel_number))
            {
                _dataSets[channel_number] = Tuple.Create(
                    new DataTypeInfo2(channel_number, dataType, channelName),
                    new Dictionary<DateTime, DDPDataSample>(),
                    new List<DDPEvent>());
            }

            var ev = new DDPEvent(firmwareMajor, firmwareMinor, firmwareMicro, dataType, fileTime, fileName, contents);
            var t = _dataSets[channel_number];
            t.Item3.Add(ev);
            _dataSets[channel_number] = t;
            return ev;
        }

	    public DDPDevice ( string siteName, string moduleName, string modelName, string modelNumber
		    , string serialNumber, int firmwareMajor, int firmwareMinor, int firmwareMicro
		    , string hardwareRev, int bootcodeMajor, int bootcodeMinor, int bootcodeMicro
		    , List<DataTypeInfo2> neededDataTypes
		    )
	    {
		    _siteName = siteName;
		    _moduleName = moduleName;
		    _modelName = modelName;
		    _modelNumber = modelNumber;
		    _serialNumber = serialNumber;
		    _firmwareMajor = firmwareMajor;
		    _firmwareMinor = firmwareMinor;
		    _firmwareMicro = firmwareMicro;
		    _hardwareRev = hardwareRev;
		    _bootcodeMajor = bootcodeMajor;
		    _bootcodeMinor = bootcodeMinor;
		    _bootcodeMicro = bootcodeMicro;

		    _dataSets = new Dictionary<int, Tuple<DataTypeInfo2, Dictionary<DateTime, DDPDataSample>, List<DDPEvent>>>();

		    setNeededDataTypes(neededDataTypes);
	    }

	    /// <summary>
	    /// Each listed channel gets fresh, empty sample and event containers, replacing any data
	    /// set already held for it. If the list repeats a channel, the last entry wins. Null leaves
	    /// the data sets unchanged.
	    /// </summary>
	    public void setNeededDataTypes ( List<DataTypeInfo2> neededDataTypes )
	    {
		    if (neededDataTypes != null)
		    {
			    foreach (var dataTypeInfo in neededDataTypes)
			    {
                    _dataSets[dataTypeInfo.Channel] = Tuple.Create(
                        dataTypeInfo, new Dictionary<DateTime, DDPDataSample>(), new List<DDPEvent>());
			    }
		    }
	    }

	    public string SiteName
	    {
		    get { return _siteName; }
	    }

	    public string ModuleName
	    {
		    get { return _moduleName; }
	    }

	    public string ModelName
	    {
		    get { return _modelName; }
	    }

	    public string ModelNumber
	    {
		    get { return _modelNumber; }
	    }

	    public string SerialNumber
	    {
		    get { return _serialNumber; }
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

	    public string HardwareRev
	    {
		    get { return _hardwareRev; }
	    }

	    public int BootcodeMajor
	    {
		    get { return _bootcodeMajor; }
	    }

	    public int BootcodeMinor
	    {
		    get { return _bootcodeMinor; }
	    }

	    public int BootcodeMicro
	    {
		    get { return _bootcodeMicro; }
	    }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made by callers affect this
        /// device.
        /// </summary>
        public Dictionary<int, Tuple<DataTypeInfo2, Dictionary<DateTime, DDPDataSample>, List<DDPEvent>>> DataSets
        {
            get { return _dataSets; }
        }

        public List<DDPSection> Sections
        {
            get { return _sections; }
        }

	    /// <summary>
	    /// Returns false without storing when the channel was never registered. Samples are keyed
	    /// by time, so a second sample at the same time on the same channel makes Dictionary.Add
	    /// throw ArgumentException.
	    /// </summary>
	    public bool addDataSample(int channel_number, DateTime readingTime, double reading, int reading_status)
	    {
		    if (!_dataSets.ContainsKey(channel_number))
			    return false;

            var t = _dataSets[channel_number];
            t.Item2.Add(readingTime, new DDPDataSample(readingTime, reading, reading_status));
            _dataSets[channel_number] = t;

		    return true;
	    }

        /// <summary>
        /// Maps the event type to fixed channels: program to 10000; summary to 10004 or 10005
        /// depending on the file name; history to 10001, 10002 and 10003; diagnostic to 10006. Each
        /// returned event is also stored in its channel's data set. Any other data type adds
        /// nothing and returns an empty list.
        /// </summary>
        public List<DDPEvent> addEvent(int firmwareMajor, int firmwareMinor, int firmwareMicro, ENUM_DATA_TYPE dataType, DateTime fileTime, string fileName, byte[] contents)
	    {
            var events = new List<DDPEvent>();

		    switch (dataType)
		    {
                case ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT:
                    events.Add(createDataSet(10000, "Program", firmwareMajor, firmwareMinor, firmwareMicro, dataType, fileTime, fileName, contents));
				    break;
                case ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT:
                    // The file name must equal INTERVAL0 or INTERVAL1 exactly, including case; any
                    // other summary file is skipped and the result is empty.
                    if (String.Compare(fileName, "INTERVAL0") == 0)
                    {
                        events.Add(createDataSet(10004, "Report1", firmwareMajor, firmwareMinor, firmwareMicro, dataType, fileTime, fileName, contents));
				    }
                    else if (String.Compare(fileName, "INTERVAL1") == 0)
                    {
                        events.Add(createDataSet(10005, "Report2", firmwareMajor, firmwareMinor, firmwareMicro, dataType, fileTime, fileName, contents));
				    }
				    break;
                case ENUM_DATA_TYPE.HISTORY_EVENT:
                    events.Add(createDataSet(10001, "History", firmwareMajor, firmwareMinor, firmwareMicro, dataType, fileTime, fileName, contents));
                    // One history record is fanned out to three channels, each getting its own
                    // DDPEvent built from the same contents.
                    events.Add(createDataSet(10002, "User Action", firmwareMajor, firmwareMinor, firmwareMicro, dataType, fileTime, fileName, contents));
                    events.Add(createDataSet(10003, "Meter Action", firmwareMajor, firmwareMinor, firmwareMicro, dataType, fileTime, fileName, contents));
				    break;
                case ENUM_DATA_TYPE.DIAGNOSTIC_EVENT:
                    events.Add(createDataSet(10006, "Diagnostic", firmwareMajor, firmwareMinor, firmwareMicro, dataType, fileTime, fileName, contents));
				    break;
		    }

            return events;
	    }

        /// <summary>
        /// Sections are kept in the order they are added, and Sections returns this same list.
        /// </summary>
        public void addSection ( int spid, int ftype, string contents )
        {
            _sections.Add(new DDPSection(spid, ftype, contents ));
        }
    }
}
