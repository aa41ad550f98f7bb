/*
 * Assigns one report-data response to another by copying the base response members, then the
 * single byte at offset 20.
 */
using System;
using ATL;

namespace NetSvr
{
  unsafe partial struct CRequestRptDataRsp
  {
    #region Copy Constructor Related Functions

    public static CRequestRptDataRsp* operatorAssign(CRequestRptDataRsp* b, CRequestRptDataRsp* l)
    {
      //start with the base class members
      COmegaRsp.operatorAssign( (COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      *(byte*)((nint)b + 20) = *(byte*)((nint)l + 20);
      return b;
    }

    #endregion //copy related functions
  }
}
