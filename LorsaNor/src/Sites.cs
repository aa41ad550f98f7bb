/*
 * Links a site name to a data store ID and a time ID, and pairs arrays of such records with a
 * count field.
 */
using CMLib;
using Utility;

namespace LorsaNor
{
    public struct CSiteDataStoreTimeDataArray
    {
        public int m_nCount;
        public CSiteDataStoreTimeDataEx[] m_cSiteDataStoreTimeData;
    }
    public struct CSiteDataStoreTimeDataEx
    {
        public string m_strSiteName;
        public long m_nDataStoreID;
        public long m_nTimeID;
    }
}
