/*
 * Holds one event file's name, time and raw bytes, optionally paired with a digest file, as
 * read-only serializable records, and the V2 record adds a firmware revision stored as three
 * numbers. Each class offers three constructors: an empty one, one without a digest and one with a
 * digest. HaveDigest is decided only by which constructor is called, not by whether the digest
 * arguments hold data. Field-based serializers write and read the private fields, so renaming or
 * retyping them changes that stored form.
 */
using System;

namespace LorsaNor
{
    /// <summary>
    /// The byte arrays are stored and returned by reference with no copy, so a caller that changes
    /// EventContents or DigestContents changes the record itself.
    /// </summary>
    [Serializable]
    public class EventRecordDataV1
    {
        private bool haveDigest_;
        private ENUM_DATA_TYPE dataTypeID_;
        private DateTime eventFileTime_;
        private string eventFileName_;
        private byte[] eventContents_;
        private DateTime digestFileTime_;
        private string digestFileName_;
        private byte[] digestContents_;

        public bool HaveDigest { get { return haveDigest_; } }
        public ENUM_DATA_TYPE DataType { get { return dataTypeID_; } }
        public DateTime EventFileTime { get { return eventFileTime_; } }
        public string EventFileName { get { return eventFileName_; } }
        public byte[] EventContents { get { return eventContents_; } }
        public DateTime DigestFileTime { get { return digestFileTime_; } }
        public string DigestFileName { get { return digestFileName_; } }
        public byte[] DigestContents { get { return digestContents_; } }

        // Creates a new uninitialized record.
        public EventRecordDataV1() {
            // ENUM_DATA_TYPE.LAST and DateTime.MinValue act as the unset markers here, and file
            // names are empty strings rather than null while the contents stay null.
            haveDigest_ = false;
            dataTypeID_ = ENUM_DATA_TYPE.LAST;
            eventFileTime_ = DateTime.MinValue;
            eventFileName_ = "";
            eventContents_ = null;
            digestFileTime_ = DateTime.MinValue;
            digestFileName_ = "";
            digestContents_ = null;
        }

        // Creates a record with no digest
        public EventRecordDataV1(ENUM_DATA_TYPE dataTypeID, DateTime eventFileTime, string eventFileName, byte[] eventContents) {
            // The digest fields get the same unset values as the parameterless constructor, so
            // DigestContents is null and DigestFileName is empty.
            haveDigest_ = false;
            dataTypeID_ = dataTypeID;
            eventFileTime_ = eventFileTime;
            eventFileName_ = eventFileName;
            eventContents_ = eventContents;
            digestFileTime_ = DateTime.MinValue;
            digestFileName_ = "";
            digestContents_ = null;
        }

        // Creates a record with digest
        public EventRecordDataV1(ENUM_DATA_TYPE dataTypeID, DateTime eventFileTime, string eventFileName, byte[] eventContents, 
                               DateTime digestFileTime, string digestFileName, byte[] digestContents ) {
            // HaveDigest becomes true whenever this overload is used, even if digestContents is
            // passed as null.
            haveDigest_ = true;
            dataTypeID_ = dataTypeID;
            eventFileTime_ = eventFileTime;
            eventFileName_ = eventFileName;
            eventContents_ = eventContents;
            digestFileTime_ = digestFileTime;
            digestFileName_ = digestFileName;
            digestContents_ = digestContents;
        }
    }

    /// <summary>
    /// This has the same fields as V1 plus three firmware parts. It is a separate class rather than
    /// a subclass, so a V1 record cannot be used where V2 is expected.
    /// </summary>
    [Serializable]
    public class EventRecordDataV2 {
        private bool haveDigest_;
        private ENUM_DATA_TYPE dataTypeID_;
        private DateTime eventFileTime_;
        private string eventFileName_;
        private byte[] eventContents_;
        private DateTime digestFileTime_;
        private string digestFileName_;
        private byte[] digestContents_;
        private byte _firmwareMajor;
        private byte _firmwareMinor;
        private ushort _firmwareMicro;

        public bool HaveDigest { get { return haveDigest_; } }
        public ENUM_DATA_TYPE DataType { get { return dataTypeID_; } }
        public DateTime EventFileTime { get { return eventFileTime_; } }
        public string EventFileName { get { return eventFileName_; } }
        public byte[] EventContents { get { return eventContents_; } }
        public DateTime DigestFileTime { get { return digestFileTime_; } }
        public string DigestFileName { get { return digestFileName_; } }
        public byte[] DigestContents { get { return digestContents_; } }
        /// <summary>
        /// A new FirmwareRevision is built from the three stored parts on every read, and for the
        /// parameterless constructor the parts are 0, 0 and 0.
        /// </summary>
        public FirmwareRevision FirmwareRevision { get { return new FirmwareRevision(_firmwareMajor, _firmwareMinor, _firmwareMicro); } }

        // Creates a new uninitialized record.
        public EventRecordDataV2() {
            haveDigest_ = false;
            dataTypeID_ = ENUM_DATA_TYPE.LAST;
            eventFileTime_ = DateTime.MinValue;
            eventFileName_ = "";
            eventContents_ = null;
            digestFileTime_ = DateTime.MinValue;
            digestFileName_ = "";
            digestContents_ = null;
            _firmwareMajor = 0;
            _firmwareMinor = 0;
            _firmwareMicro = 0;
        }

        // Creates a record with no digest
        public EventRecordDataV2(byte firmwareMajor, byte firmwareMinor, ushort firmwareMicro, ENUM_DATA_TYPE dataTypeID, DateTime eventFileTime, string eventFileName, byte[] eventContents) {
            haveDigest_ = false;
            dataTypeID_ = dataTypeID;
            eventFileTime_ = eventFileTime;
            eventFileName_ = eventFileName;
            eventContents_ = eventContents;
            digestFileTime_ = DateTime.MinValue;
            digestFileName_ = "";
            digestContents_ = null;
            _firmwareMajor = firmwareMajor;
            _firmwareMinor = firmwareMinor;
            _firmwareMicro = firmwareMicro;
        }

        // Creates a record with digest
        public EventRecordDataV2(byte firmwareMajor, byte firmwareMinor, ushort firmwareMicro, ENUM_DATA_TYPE dataTypeID, DateTime eventFileTime, string eventFileName, byte[] eventContents, 
                               DateTime digestFileTime, string digestFileName, byte[] digestContents ) {
            // Apart from the firmware parts, this sets the same values as V1's digest constructor.
            haveDigest_ = true;
            dataTypeID_ = dataTypeID;
            eventFileTime_ = eventFileTime;
            eventFileName_ = eventFileName;
            eventContents_ = eventContents;
            digestFileTime_ = digestFileTime;
            digestFileName_ = digestFileName;
            digestContents_ = digestContents;
            _firmwareMajor = firmwareMajor;
            _firmwareMinor = firmwareMinor;
            _firmwareMicro = firmwareMicro;
        }
    }
}
