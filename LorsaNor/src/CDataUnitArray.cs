/*
 * Pairs an array of CDataUnitDataEx records with a separate count field.
 */
using CMLib;

namespace LorsaNor
{
    public struct CDataUnitArray
    {
        public int m_nCount;
        public CDataUnitDataEx [] m_cDataUnitData;
    }
}
