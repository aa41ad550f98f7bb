/*
 * Holds log entries, each with ID, description, user, type, subtype, time and log type, plus a
 * struct pairing such entries with a count.
 */
using System;
using CMLib;

namespace LorsaNor
{
    public struct CLogDataArray
    {
        public int m_nCount;
        public CLogDataEx[] m_cLogData;
    }
    public struct CLogDataEx
    {
        public LogID m_nLogID;
        public String m_strLogDesc;
        public String m_strUser;
        public ENUM_TYPE_EX m_eType;
        public ENUM_SUB_TYPE_EX m_eSubType;
        public DateTime m_dtLog;
        public ENUM_LOG_TYPE_EX m_eLogType;
    }
}
