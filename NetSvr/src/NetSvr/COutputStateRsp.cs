using System;
using ATL;

namespace NetSvr
{
  unsafe partial struct COutputStateRsp
  {
    #region Copy Constructor Related Functions

    /// <summary>
    /// Copies the base members, then the single state byte at offset 20.
    /// </summary>
    public static COutputStateRsp* operatorAssign(COutputStateRsp* b, COutputStateRsp* l)
    {

      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      *(byte*)((nint)b + 20) = *(byte*)((nint)l + 20);
      return b;
    }

    #endregion //copy related functions
  }
}
