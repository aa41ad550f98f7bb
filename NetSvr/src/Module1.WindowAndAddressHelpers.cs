/*
 * Wraps three calls: enabling or disabling the window whose handle is the int at offset 32 of a
 * CWnd, and converting a SysProLink into an Omega address.
 */
using System;
using NetSvr;

unsafe partial class Module1
{
  internal static void EnableWnd(CWnd* b)
  {
    // EnableWindow treats a nonzero second argument as enable, so 1 enables and 0 (in DisableWnd)
    // disables.
    EnableWindow(*(int*)((nint)b + 32), 1);
  }

  internal static void DisableWnd(CWnd* b)
  {
    EnableWindow(*(int*)((nint)b + 32), 0);
  }

  internal static void vSysProLinkToOmegaAddr(SysProLinkStruct* stSysProLinkAddr, COmegaAddress* cOmegaAddr)
  {
    COmegaAddress.FromSysProLink(cOmegaAddr, stSysProLinkAddr);
  }
}
