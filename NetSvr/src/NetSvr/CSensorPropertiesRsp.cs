/*
 * Provides accessors and assignment for a sensor properties response. The fields are sub-qualifier
 * result and ID bytes at 20 and 21, a uint property word at 24, a CStringA name at 28 and three
 * flag bytes at 32, 33 and 34. Assignment copies the base response, then each field in offset
 * order, with the name going through CStringA assignment.
 */
using System;
using ATL;
namespace NetSvr
{
  unsafe partial struct CSensorPropertiesRsp
  {
    #region private member access functions

    public static void SetSubQualResult(CSensorPropertiesRsp* pThis, byte subQual)
    {
      *(byte*)((nint)pThis + 20) = subQual;
    }

    public  static byte GetSubQualResult(CSensorPropertiesRsp* pThis)
    {
      return *(byte*)((nint)pThis + 20);
    }

    public  static void SetSubQualID(CSensorPropertiesRsp* pThis, byte subQualID)
    {
      *(byte*)((nint)pThis + 21) = subQualID;
    }

    public static byte GetSubQualID(CSensorPropertiesRsp* pThis)
    {
      return *(byte*)((nint)pThis + 21);
    }

    /// <summary>
    /// Stored as an int and read back as a uint, so the bit pattern round-trips; for example,
    /// 0xFFFFFFFF is held as −1 and returned as 0xFFFFFFFF.
    /// </summary>
    public  static void SetSensorProps(CSensorPropertiesRsp* pThis, uint sensorProps)
    {
      *(int*)((nint)pThis + 24) = (int)sensorProps;
    }

    public static uint GetSensorProps(CSensorPropertiesRsp* pThis)
    {
      return (uint)*(int*)((nint)pThis + 24);
    }

    /// <summary>
    /// The name goes through CStringA assignment into the member at 28; no getter for it is defined
    /// here.
    /// </summary>
    public  static void SetSensorName(CSensorPropertiesRsp* pThis, CStringA* sensorName)
    {
      CStringA.operatorAssign((CStringA*)((nint)pThis + 28), sensorName);
    }

    /// <summary>
    /// Each flag is written as a bool and read back as any nonzero byte, so it round-trips; the
    /// flags at 33 and 34 work the same way.
    /// </summary>
    public  static void SetAutoConfig(CSensorPropertiesRsp* pThis, bool autoConfig )
    {
      *(bool*)((nint)pThis + 32) = autoConfig;
    }

    public static bool GetAutoConfig(CSensorPropertiesRsp * pThis)
    {
      return *(byte*)((nint)pThis + 32) != 0;
    }

    public  static void SetIgnoreConfig(CSensorPropertiesRsp* pThis, bool ignoreConfig)
    {
      *(bool*)((nint)pThis + 33) = ignoreConfig;
    }

    public static bool GetIgnoreConfig(CSensorPropertiesRsp* pThis)
    {
      return *(byte*)((nint)pThis + 33) != 0;
    }

    public  static void SetSetResult(CSensorPropertiesRsp* pThis, bool result)
    {
      *(bool*)((nint)pThis + 34) = result;
    }

    public static bool GetSetResult(CSensorPropertiesRsp* pThis)
    {
      return *(byte*)((nint)pThis + 34) != 0;
    }

    #endregion private member access functions
    #region Copy Constructor Related Functions
    /// <summary>
    /// Copies the fields in offset order after the base members, and returns the destination for
    /// chaining.
    /// </summary>
    public static CSensorPropertiesRsp* operatorAssign(CSensorPropertiesRsp* b, CSensorPropertiesRsp* l)
    {
      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      *(byte*)((nint)b + 20) = *(byte*)((nint)l + 20);
      *(byte*)((nint)b + 21) = *(byte*)((nint)l + 21);
      *(int*)((nint)b + 24) = *(int*)((nint)l + 24);
      // Copies the name through CStringA assignment, not as a raw 4-byte copy.
      CStringA.operatorAssign((CStringA*)((nint)b + 28), (CStringA*)((nint)l + 28));
      *(byte*)((nint)b + 32) = *(byte*)((nint)l + 32);
      *(byte*)((nint)b + 33) = *(byte*)((nint)l + 33);
      *(byte*)((nint)b + 34) = *(byte*)((nint)l + 34);

      return b;
    }
    #endregion //copy related functions
  }
}
