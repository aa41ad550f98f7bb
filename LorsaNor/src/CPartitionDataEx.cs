/*
 * Describes one partition of recorded data: its name and reading type, input port and range
 * factor, the time span and sample count, the width and number of data blocks with the last one
 * interrogated, the reading interval, when it was created, last read, last interrogated and
 * trigger-enabled, and its port type, recording mode and logging type.
 */
using CMLib;
using System;
using Utility;

namespace LorsaNor
{
    public struct CPartitionDataEx
    {
        public String m_strPartitionName;						// char[50]
        public String m_strReadingType;							// char[50]
        public Int16 m_sExtRangeFactor;
        public Int16 m_sDataInputPort;
        public int m_nTimeSpanDays;
        public int m_nTimeSpanHours;
        public int m_nNumberOfSamples;
        public Int16 m_sDataWidth;
        public Int16 m_sNumDataBlocks;
        public Int16 m_sLastInterrogatedDataBlock;
        public Int16 m_sReadingInterval;
        public DateTime m_dtTimeLastInterrogatedDataBlock;
        public DateTime m_dtTimePartitionCreated;
        public DateTime m_dtTimeOfLastReading;
        public DateTime m_dtTimeOfLastInterrogation;
        public DateTime m_dtTimeTriggerEnabled;
        public ENUM_PORT_TYPE m_eReadingType;
        public ENUM_PART_RECORDING_MODE_EX m_eRecordingMode;
        public ENUM_PART_LOGGING_TYPE_EX m_eLoggingType;
    }
}
