/*
 * Settable property bag carrying the same event, digest and firmware fields as EventRecordDataV2,
 * with no HaveDigest flag and no constructor defaults.
 */
using System;

namespace LorsaNor {
    public class ExtendedEventInfo {
        public ENUM_DATA_TYPE DataType { get; set; }
        public string EventFileName { get; set; }
        public DateTime EventFileTime { get; set; }
        public byte[] EventContents { get; set; }
        public string DigestFileName { get; set; }
        public DateTime DigestFileTime { get; set; }
        public byte[] DigestContents { get; set; }
        public FirmwareRevision FirmwareRevision { get; set; }
    }
}
