/*
 * Assigns one locate response to another. It copies the base members, then the single bytes and
 * the ushort at offsets 28 to 37, and last the SysProLink at 20 and the Omega address at 24, each
 * through its own assignment.
 */
using System;
using ATL;
namespace NetSvr
{
  unsafe partial struct CLocateSysProRsp
  {

    #region Copy Constructor Related Functions

    public static CLocateSysProRsp* operatorAssign(CLocateSysProRsp * b, CLocateSysProRsp * l)
    {

      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      *(byte*)((nint)b + 28) = *(byte*)((nint)l + 28);
      *(byte*)((nint)b + 29) = *(byte*)((nint)l + 29);
      *(ushort*)((nint)b + 30) = *(ushort*)((nint)l + 30);
      *(byte*)((nint)b + 32) = *(byte*)((nint)l + 32);
      *(byte*)((nint)b + 33) = *(byte*)((nint)l + 33);

      *(byte*)((nint)b + 34) = *(byte*)((nint)l + 34);
      *(byte*)((nint)b + 35) = *(byte*)((nint)l + 35);
      *(byte*)((nint)b + 36) = *(byte*)((nint)l + 36);

      *(byte*)((nint)b + 37) = *(byte*)((nint)l + 37);

      // The two nested members are copied after the plain fields, and the pointers returned by
      // their assignments are ignored.
      SysProLinkStruct.operatorAssign((SysProLinkStruct*)((nint)b + 20), (SysProLinkStruct*)((nint)l + 20));
      COmegaAddress.operatorAssign((COmegaAddress*)((nint)b + 24), (COmegaAddress*)((nint)l + 24));
      // Returns the destination for chaining.
      return b;
    }

    #endregion //copy related functions
  }
}
