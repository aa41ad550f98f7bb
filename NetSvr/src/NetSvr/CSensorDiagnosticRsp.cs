/*
 * Sets and reads the diagnostic result, kept as the byte at offset 20 of the response.
 */
using System;
using ATL;
namespace NetSvr
{
  unsafe partial struct CSensorDiagnosticRsp
  {
    public static void SetResult(CSensorDiagnosticRsp* b, byte result)
    {
      *(byte*)((nint)b + 20) = result;
    }

    public static byte GetResult(CSensorDiagnosticRsp* b)
    {
      return *(byte*)((nint)b + 20);
    }

  }
}
