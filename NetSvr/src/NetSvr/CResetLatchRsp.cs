/*
 * Assigning one reset-latch response to another copies only the base response members and returns
 * the destination.
 */
using ATL;
namespace NetSvr
{
  unsafe partial struct CResetLatchRsp
  {
    #region Copy Constructor Related Functions

    public static CResetLatchRsp* operatorAssign(CResetLatchRsp* b, CResetLatchRsp* l)
    {
      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      return b;
    }

    #endregion //copy related functions

  }
}
