/*
 * Sets the operation-result byte of a set-time response, and assigns one response to another: base
 * members, then the byte at 20, the uint at 24 and the ushort at 28.
 */
using System;
using ATL;
namespace NetSvr
{
  unsafe partial struct CRequestSetTimeRsp
  {
    public static void SetOperResult( CRequestSetTimeRsp* b, byte uibOperResult )
    {
      *(byte*)((nint)b + 20) = uibOperResult;
    }

    public static CRequestSetTimeRsp* operatorAssign(CRequestSetTimeRsp* b, CRequestSetTimeRsp* l)
    {
      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      *(byte*)((nint)b + 20) = *(byte*)((nint)l + 20);
      *(uint*)((nint)b + 24) = *(uint*)((nint)l + 24);
      *(ushort*)((nint)b + 28) = *(ushort*)((nint)l + 28);

      return b;
    }
  }
}
