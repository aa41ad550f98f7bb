/*
 * Holds a module's configuration record: site and module names, source ID, configuration number,
 * maximum interval and data type count.
 */
using System;
using CMLib;
using Utility;

namespace LorsaNor
{
    public struct CConfigurationDataEx
    {
        public String m_strSiteName;
        public String m_strModuleName;
        public int m_nSourceID;
        public Int16 m_sConfigNumber;
        public Int16 m_sMaxInterval;
        public Int16 m_sDataTypesCount;
    }
}
