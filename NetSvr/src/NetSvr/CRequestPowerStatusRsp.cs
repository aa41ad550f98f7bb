/*
 * Reads and writes fields of a power status response. The connection status is a raw byte at
 * offset 33, and three named float fields hold the main battery, backup battery and input
 * voltages.
 */
using System;
using ATL;
namespace NetSvr
{
  unsafe partial struct CRequestPowerStatusRsp
  {
    #region private member access functions

    /// <summary>
    /// The setter and getter share the byte at 33, so a value written here reads back unchanged.
    /// </summary>
    public static void SetConnectionStatus(CRequestPowerStatusRsp* pThis, byte cnnStatus)
    {
      *(byte*)((nint)pThis + 33) = cnnStatus;
    }

    public static byte GetConnectionStatus(CRequestPowerStatusRsp* pThis)
    {
      return *(byte*)((nint)pThis + 33);
    }

    /// <summary>
    /// Stores the float as passed, with no range check or conversion; the other voltage setters
    /// behave the same way.
    /// </summary>
    public static void SetMainBatteryVoltage(CRequestPowerStatusRsp* pThis, float mv)
    {
      pThis->m_fMainBatt_V = mv;
    }

    public static float GetMainBatteryVoltage(CRequestPowerStatusRsp* pThis)
    {
      return pThis->m_fMainBatt_V;
    }

    public static void SetBackupBatteryVoltage(CRequestPowerStatusRsp* pThis, float mv)
    {
      pThis->m_fBkupBatt_V = mv;
    }

    public static float GetBackupBatteryVoltage(CRequestPowerStatusRsp* pThis)
    {
      return pThis->m_fBkupBatt_V;
    }

    public static void SetInputVoltage(CRequestPowerStatusRsp* pThis, float mv)
    {
      pThis->m_fIn_V = mv;
    }

    public static float GetInputVoltage(CRequestPowerStatusRsp* pThis)
    {
      return pThis->m_fIn_V;
    }

    #endregion private member access functions
  }
}
