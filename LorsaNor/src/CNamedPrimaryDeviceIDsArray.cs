/*
 * Pairs an array of PrimaryDeviceID values with a separate count field.
 */
using CMLib;
using Utility;

namespace LorsaNor
{
    public struct CNamedPrimaryDeviceIDsArray
    {
        public int m_nCount;
        public PrimaryDeviceID[] m_nArrNamedPrimaryDevices;
    }
}
