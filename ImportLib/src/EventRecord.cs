/*
 * Holds one imported event file, with an optional digest file, together with the unit, data sets,
 * import time and firmware revision it belongs to. The constructor captures everything except the
 * digest, which AddDigest supplies later, and the getters expose the stored values. AdjustTime
 * keeps event times unique within a shared set by moving a colliding time forward one second at a
 * time.
 */
using System;
using System.Collections.Generic;
using LorsaNor;

namespace ImportLib
{
    public partial class EventRecord
    {
        /// <summary>
        /// Finds the first free whole-second slot at or after eventTime, claims it in times and
        /// writes it back through ref. Example: with 10:00:00 and 10:00:01 already taken, 10:00:00
        /// becomes 10:00:02, and 10:00:02 is added to the set. Callers must pass the same set for
        /// every event whose times must not collide.
        /// </summary>
        void AdjustTime(ref DateTime eventTime, HashSet<DateTime> times)
        {
            DateTime eventTimeTemp = eventTime;
            if (times.Contains(eventTimeTemp))
            {
                while (times.Contains(eventTimeTemp))
                    eventTimeTemp += new TimeSpan(0, 0, 1);
            }

            // The time is added even when it was not shifted, so later events see it as taken.
            times.Add(eventTimeTemp);

            if (eventTime != eventTimeTemp)
            {
                DateTime originalTime = eventTime;
                eventTime = eventTimeTemp;
                // The shift is logged only when import logging was enabled at construction.
                if (_importLogEnabled)
                    Utility.Logger.LogDebug(string.Format("EventRecord::Write():  History event already at {0}, shifting to {1}", originalTime, eventTimeTemp));
            }
        }
  
        public EventRecord(FLICAPI flicAPI, byte firmwareMajor, byte firmwareMinor, ushort firmwareMicro,
                                            ENUM_DATA_TYPE dataTypeID, UnitID unitID, 
                                            Dictionary<int, DataSetID> dataSets, DateTime importTime,
                                            DateTime fileTime, string fileName, byte[] contents, bool importLogEnabled)
        {
            // The digest stays absent until AddDigest sets haveDigest_.
            eventContents_ = null;
            digestContents_ = null;

            _flicAPI = flicAPI;
            haveDigest_ = false;
            dataTypeID_ = dataTypeID;
            unitID_ = unitID;
            dataSets_ = dataSets;
            importTime_ = importTime;
            eventFileTime_ = fileTime;
            eventFileName_ = fileName;
            eventContents_ = contents;
            _importLogEnabled = importLogEnabled;
            _firmwareMajor = firmwareMajor;
            _firmwareMinor = firmwareMinor;
            _firmwareMicro = firmwareMicro;
        }

        /// <summary>
        /// Calling this again replaces the previous digest.
        /// </summary>
        public void AddDigest(DateTime fileTime, string fileName, byte[] contents)
        {
            haveDigest_ = true;
            digestFileTime_ = fileTime;
            digestFileName_ = fileName;
            digestContents_ = contents;
        }

        /// <summary>
        /// The event id is assigned by Write.
        /// </summary>
        public ExtendedInfoID GetEventID() { return eventID_; }
        public ENUM_DATA_TYPE GetDataTypeID() { return dataTypeID_; }
        public DateTime GetEventFileTime() { return eventFileTime_; }
        public byte[] GetEventFileContents() { return eventContents_; }
        public UnitID GetUnitID() { return unitID_; }
        /// <summary>
        /// A new revision object is built on each call from the three stored parts.
        /// </summary>
        public FirmwareRevision GetFirmwareRevision() { return new FirmwareRevision(_firmwareMajor, _firmwareMinor, _firmwareMicro); }

        private bool haveDigest_;
        private ENUM_DATA_TYPE dataTypeID_;
        private Dictionary<int, DataSetID> dataSets_;
        private DateTime eventFileTime_;
        private string eventFileName_;
        private byte[] eventContents_;
        private DateTime digestFileTime_;
        private string digestFileName_;
        private byte[] digestContents_;
        private DateTime importTime_;
        private UnitID unitID_;
        private LorsaNor.ExtendedInfoID eventID_;
        private bool _importLogEnabled;

        private byte _firmwareMajor;
        private byte _firmwareMinor;
        private UInt16 _firmwareMicro;

        private FLICAPI _flicAPI;
    }
}
