/*
 * Provides accessors and assignment for a network scan response. Bytes at 20 and 21 hold a COM
 * port and a modem type, four CStringA members at 24, 28, 32 and 36 take text from byte strings,
 * and the byte at 40 is a flag. Assignment copies the base response, then each of these fields in
 * offset order, with the strings going through CStringA assignment.
 */
using System;
using ATL;
namespace NetSvr
{
  unsafe partial struct CRequestScanNetRsp
  {
    #region private member access functions
    public static byte GetAutoComPort(CRequestScanNetRsp* b)
    {
      return *(byte*)((nint)b + 20);
    }

    public static void SetAutoComPort(CRequestScanNetRsp* b, byte comPort)
    {
      *(byte*)((nint)b + 20) = comPort;
    }

    public static byte GetModemType(CRequestScanNetRsp* b)
    {
      return *(byte*)((nint)b + 21);
    }

    public static void SetModemType(CRequestScanNetRsp* b, byte type )
    {
      *(byte*)((nint)b + 21) = type;
    }

    /// <summary>
    /// Assigns the byte string into the CStringA member at 24 through CStringA's own assignment;
    /// the model, serial number and software version setters follow the same pattern at 28, 32 and
    /// 36.
    /// </summary>
    public static void SetMfg(CRequestScanNetRsp* b, byte* mfg)
    {
      CStringA.operatorAssign((CStringA*)((nint)b + 24), mfg);
    }

    public static void SetModel(CRequestScanNetRsp* b, byte* model)
    {
      CStringA.operatorAssign((CStringA*)((nint)b + 28), model);
    }

    public static void SetSerialNumber(CRequestScanNetRsp* b, byte* snum)
    {
      CStringA.operatorAssign((CStringA*)((nint)b + 32), snum);
    }

    public static void SetSWVersion(CRequestScanNetRsp* b, byte* sw_ver)
    {
      CStringA.operatorAssign((CStringA*)((nint)b + 36), sw_ver);
    }
    /// <summary>
    /// Any nonzero byte reads as true, so the value written by SetELNONOFlag or copied in by
    /// assignment round-trips.
    /// </summary>
    public static bool GetIsELNONO(CRequestScanNetRsp* b)
    {
      return *(byte*)((nint)b + 40) != 0;
    }

    /// <summary>
    /// Writes a bool into the byte that GetIsELNONO reads.
    /// </summary>
    public static void SetELNONOFlag(CRequestScanNetRsp* b, bool elnono_ready )
    {
      *(bool*)((nint)b + 40) = elnono_ready;
    }
    #endregion private member access functions

    #region Copy Constructor Related Functions
    public static CRequestScanNetRsp * operatorAssign(CRequestScanNetRsp * b, CRequestScanNetRsp * l)
    {
      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      *(byte*)((nint)b + 20) = *(byte*)((nint)l + 20);
      *(byte*)((nint)b + 21) = *(byte*)((nint)l + 21);

      // The strings are assigned through CStringA rather than by copying their 4-byte slots raw.
      CStringA.operatorAssign((CStringA*)((nint)b + 24), (CStringA*)((nint)l + 24));

      CStringA.operatorAssign((CStringA*)((nint)b + 28), (CStringA*)((nint)l + 28));

      CStringA.operatorAssign((CStringA*)((nint)b + 32), (CStringA*)((nint)l + 32));

      CStringA.operatorAssign((CStringA*)((nint)b + 36), (CStringA*)((nint)l + 36));
      *(byte*)((nint)b + 40) = *(byte*)((nint)l + 40);

      return b;
    }
    #endregion //copy related functions

  }
}
