/*
 * Copies one asynchronous report-data response into another, field by field. The base response
 * members are copied first, then the fields at offsets 20 through 83, with the nested generic-data
 * member copied through its own assignment.
 */
using System;
using ATL;
namespace NetSvr
{
  unsafe partial struct CAsyncRptDataRsp
  {
    #region Copy Constructor Related Functions

    public static CAsyncRptDataRsp* operatorAssign(CAsyncRptDataRsp* b, CAsyncRptDataRsp* l)
    {
      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      *(int*)((nint)b + 20) = *(int*)((nint)l + 20);
      *(int*)((nint)b + 24) = *(int*)((nint)l + 24);
      *(byte*)((nint)b + 28) = *(byte*)((nint)l + 28);
      *(ushort*)((nint)b + 30) = *(ushort*)((nint)l + 30);
      *(int*)((nint)b + 32) = *(int*)((nint)l + 32);
      *(int*)((nint)b + 36) = *(int*)((nint)l + 36);

      // The generic-data member at offset 40 goes through CGenericData's assignment instead of a
      // raw copy, so that type decides how its contents are copied.
      CGenericData.operatorAssign((CGenericData*)((nint)b + 40), (CGenericData*)((nint)l + 40));

      *(int*)((nint)b + 52) = *(int*)((nint)l + 52);
      *(byte*)((nint)b + 56) = *(byte*)((nint)l + 56);
      *(byte*)((nint)b + 57) = *(byte*)((nint)l + 57);
      *(byte*)((nint)b + 58) = *(byte*)((nint)l + 58);
      // Copies the 18 bytes at offsets 59 through 76 one at a time; bytes 77 to 79 are not
      // written, and the int at 80 follows.
      for( int dwIndex = 0; dwIndex < 18; dwIndex++)
        *(byte*)((nint)b + 59 + dwIndex) = *(byte*)((nint)l + 59 + dwIndex);

      *(int*)((nint)b + 80) = *(int*)((nint)l + 80);

      // Returns the destination so that assignments can be chained.
      return b;
    }

    #endregion //copy related functions
  }
}
