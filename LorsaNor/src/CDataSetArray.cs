/*
 * Pairs an array of CDataSetEx records with a separate count field.
 */
using CMLib;

namespace LorsaNor
{
    public struct CDataSetArray
    {
        public int m_nCount;
        public CDataSetEx[] m_cDataSet;
    }
}
