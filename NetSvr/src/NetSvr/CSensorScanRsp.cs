/*
 * Sets and reads the scan result byte at offset 20; the setter and the getter use the same byte,
 * so values round-trip unchanged.
 */
using System;
using ATL;

namespace NetSvr
{
  unsafe partial struct CSensorScanRsp
  {
    #region private member access functions

    public static void SetResult(CSensorScanRsp* hThis, byte result)
    {
      *(byte*)((nint)hThis + 20) = result;
    }

    public static byte GetResult(CSensorScanRsp* pThis)
    {
      return *(byte*)((nint)pThis + 20);
    }

    #endregion private member access functions
  }
}
