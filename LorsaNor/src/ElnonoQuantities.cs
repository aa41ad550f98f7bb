using CMLib;

namespace LorsaNor
{
    /// <summary>
    /// m_nCount goes with the array length.
    /// </summary>
    public struct CElnonoQuanDataArray
    {
        public int m_nCount;
        public CElnonoQuanDataEx[] m_cElnonoQuanData;
    }

    public struct CElnonoQuanDataEx
    {
        /// <summary>
        /// Copy constructor. Every field must be assigned for a struct constructor to compile, so a
        /// new field must also be added here.
        /// </summary>
        public CElnonoQuanDataEx(CElnonoQuanDataEx e)
        {
            m_strDescription = e.m_strDescription;
            m_strAbbrDescription = e.m_strAbbrDescription;
            m_nElnonoQuantityID = e.m_nElnonoQuantityID;
            m_nGenericQuantityID = e.m_nGenericQuantityID;
            isPermanent_ = e.isPermanent_;
        }
        public string m_strDescription;
        public string m_strAbbrDescription;
        public ElnonoQuantityID m_nElnonoQuantityID;
        public GenericQuantityID m_nGenericQuantityID;
        public bool isPermanent_;
    }
}
