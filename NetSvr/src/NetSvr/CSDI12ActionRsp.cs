/*
 * Holds an SDI-12 buffer at offset 20 and a result byte at 57; assignment copies the base
 * response, then the 37 buffer bytes, then the result.
 */
using System;
using ATL;


namespace NetSvr
{
  unsafe partial struct CSDI12ActionRsp
  {

    public static void SetOperResult(CSDI12ActionRsp* b, byte uibOperResult)
    {
      *(byte*)((nint)b + 57) = uibOperResult;
    }

    public static byte GetOperResult(CSDI12ActionRsp* b )
    {
      return *(byte*)((nint)b + 57);
    }

    /// <summary>
    /// Returns a pointer into the response itself, so writes through it change the response;
    /// assignment copies 37 bytes from this point.
    /// </summary>
    public static byte* GetSDI12Buffer(CSDI12ActionRsp* b)
    {
      return (byte*)((nint)b + 20);
    }

    #region Copy Constructor Related Functions


    public static CSDI12ActionRsp * operatorAssign( CSDI12ActionRsp* b, CSDI12ActionRsp* l )
    {
      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      for( int i = 0; i < 37; i++)
        *(byte*)((nint)b + 20 + i) = *(byte*)((nint)l + 20 + i);
      *(byte*)((nint)b + 57) = *(byte*)((nint)l + 57);
      return b;
    }

    #endregion //copy related functions
  }
}
