/*
 * Assigns one ping response to another by copying the base response members first and then the
 * SysPro ping value field.
 */
using ATL;
namespace NetSvr
{
  unsafe partial struct CRequestPingInfoRsp
  {
    #region Copy Constructor Related Functions
    public static CRequestPingInfoRsp* operatorAssign(CRequestPingInfoRsp* b, CRequestPingInfoRsp* l)
    {

      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      b->m_dwSysProPingValue = l->m_dwSysProPingValue;
      return b;
    }

    #endregion //copy related functions

  }
}
