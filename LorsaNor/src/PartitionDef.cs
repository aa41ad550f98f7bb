/*
 * Holds one partition's settings, counters and timestamps as public fields of a struct with no
 * methods or checks.
 */
using System;



namespace LorsaNor
{
   public struct PartitionDef
    {
        public long m_nPartitionID;
        public DeviceID m_nDeviceID;
        public string m_strPartitionName;
        public string m_strReadingType;
        public short m_sTimeInterval;
        public short m_sExtRangeFactor; 
        public short m_sDataInputPort; 
        public short m_sSlateStatus; 
        public short m_sDataWidth; 
        public short m_sNumDataBlocks; 
        public short m_sPartitionNumber; 
        public short m_sLastInterrogatedDataBlock; 
        public System.DateTime m_dtTimeLastInterrogatedDataBloc;
        public System.DateTime m_dtTimePartitionCreated; 
        public System.DateTime m_dtLastInterrogationTime;
        public System.DateTime m_dtLastStorageTime;
        public System.DateTime m_dtTimeTriggerEnabled; 
        /// <summary>
        /// In a default PartitionDef these three enums are 0, which reads as ROLLOVER, TIME and
        /// LEVEL rather than UNINITIALIZED or INVALID, and every DateTime field is
        /// DateTime.MinValue.
        /// </summary>
        public ENUM_PART_RECORDING_MODE_EX m_eRecordingMode; 
        public ENUM_PART_LOGGING_TYPE_EX m_eLoggingType; 
        public ENUM_PORT_TYPE m_eReadingType; 
    }
}
