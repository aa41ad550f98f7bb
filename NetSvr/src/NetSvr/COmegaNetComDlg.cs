/*
 * Drives a communications dialog through a raw pointer. Managed objects (a link layer, a
 * cancellation token and a queue mutex) are reached through GCHandle values stored as ints at
 * fixed offsets, while connection settings and results are plain fields in the same block.
 * AttachIncomingHandler records the calling thread and the dialog in Module1 and subscribes
 * Module1.OnIncomingIAM to incoming link-layer messages. Queued application messages are taken off
 * under the mutex, and each notification bumps its own counter and posts a message to the window.
 */
using System;
using System.Runtime.InteropServices;
using ATL;

namespace NetSvr
{
  unsafe partial struct COmegaNetComDlg
  {
    /// <summary>
    /// Win32 visible-style bit, tested against the result of CWnd.GetStyle.
    /// </summary>
    private const uint WS_VISIBLE = 0x10000000u;

    /// <summary>
    /// Combined with NOMOVE and NOZORDER, these flags make SetWindowPos change only visibility.
    /// </summary>
    private const uint SWP_NOSIZE = 0x0001u;
    private const uint SWP_NOMOVE = 0x0002u;
    private const uint SWP_NOZORDER = 0x0004u;
    private const uint SWP_SHOWWINDOW = 0x0040u;
    private const uint SWP_HIDEWINDOW = 0x0080u;

    /// <summary>
    /// First of eight consecutive messages; NotifyEvent1 through NotifyEvent8 post this value plus
    /// 0 through 7.
    /// </summary>
    private const uint WM_NETCOM_EVENT1 = 0x80A3u;

    #region managed handle access

    /// <summary>
    /// Rebuilds a GCHandle from the int stored at the offset and returns its target, so that int
    /// must hold a live handle value.
    /// </summary>
    private static object GetHandleTarget(COmegaNetComDlg* b, int offset)
    {
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((nint)b + offset)));
      return handle.Target;
    }

    /// <summary>
    /// The link layer, token and mutex handles sit at offsets 176, 180 and 300; a target of any
    /// other type makes the cast throw.
    /// </summary>
    private static NodeTalk2.SLTA GetLinkLayer(COmegaNetComDlg* b)
    {
      return (NodeTalk2.SLTA)GetHandleTarget(b, 176);
    }

    private static NodeTalk2.CancellationToken GetCancellationToken(COmegaNetComDlg* b)
    {
      return (NodeTalk2.CancellationToken)GetHandleTarget(b, 180);
    }

    private static System.Threading.Mutex GetQueueMutex(COmegaNetComDlg* b)
    {
      return (System.Threading.Mutex)GetHandleTarget(b, 300);
    }

    #endregion managed handle access

    /// <summary>
    /// Fills Module1's thread id and dialog pointer before subscribing, so the handler finds them
    /// set; every call adds another subscription.
    /// </summary>
    public static void AttachIncomingHandler(COmegaNetComDlg* b)
    {
      Module1.netComDlgThreadId_ = Module1.GetCurrentThreadId();
      Module1.netComDlg_ = b;
      GetLinkLayer(b).messageIncomingEvent += new EventHandler<NodeTalk2.Message_EventArgs>(Module1.OnIncomingIAM);
    }

    public static void CancelAndHide(COmegaNetComDlg* b)
    {
      NodeTalk2.CancellationToken token = GetCancellationToken(b);
      // A handle whose target is null yields a null token, so cancelling is skipped but the dialog
      // is still hidden.
      if (token != null)
        token.Cancel();
      ShowDialog(b, false);
    }

    public static bool IsConnected(COmegaNetComDlg* b)
    {
      return *(byte*)((nint)b + 185) != 0;
    }

    #region connection settings

    /// <summary>
    /// The settings setters only store values at fixed offsets; nothing here applies them to a
    /// connection.
    /// </summary>
    public static void SetComPort(COmegaNetComDlg* b, byte uibComPort)
    {
      *(byte*)((nint)b + 189) = uibComPort;
    }

    public static void SetBaudRate(COmegaNetComDlg* b, uint uilBaudRate)
    {
      *(int*)((nint)b + 204) = (int)uilBaudRate;
    }

    public static void SetWirelessConnect(COmegaNetComDlg* b, bool bWirelessConnect)
    {
      *(bool*)((nint)b + 187) = bWirelessConnect;
    }

    /// <summary>
    /// Both strings go through CStringA assignment into the members at 212 and 216.
    /// </summary>
    public static void SetModemInfo(COmegaNetComDlg* b, CStringA* strModemName, CStringA* strPhoneNumber)
    {
      CStringA.operatorAssign((CStringA*)((nint)b + 212), strModemName);
      CStringA.operatorAssign((CStringA*)((nint)b + 216), strPhoneNumber);
    }

    public static void SetSelectAutobaud(COmegaNetComDlg* b, bool bSelectAutobaud)
    {
      *(bool*)((nint)b + 184) = bSelectAutobaud;
    }

    #endregion connection settings

    /// <summary>
    /// Unlike CancelAndHide, this leaves the window alone and sets the byte at 186 to 1 after
    /// cancelling.
    /// </summary>
    public static void CancelOperation(COmegaNetComDlg* b)
    {
      NodeTalk2.CancellationToken token = GetCancellationToken(b);
      if (token != null)
        token.Cancel();
      *(byte*)((nint)b + 186) = 1;
    }

    #region connection results

    /// <summary>
    /// The results are read from offsets 190 to 204, and GetBaudRate reads the same int that
    /// SetBaudRate writes.
    /// </summary>
    public static byte GetResultComPort(COmegaNetComDlg* b)
    {
      return *(byte*)((nint)b + 190);
    }

    public static byte GetResultAddress(COmegaNetComDlg* b)
    {
      return *(byte*)((nint)b + 191);
    }

    public static byte GetResultModemType(COmegaNetComDlg* b)
    {
      return *(byte*)((nint)b + 192);
    }

    /// <summary>
    /// Returns a pointer into the dialog itself, so later writes to the name show through it.
    /// </summary>
    public static CStringA* GetResultName(COmegaNetComDlg* b)
    {
      return (CStringA*)((nint)b + 196);
    }

    public static byte GetResultStatus(COmegaNetComDlg* b)
    {
      return *(byte*)((nint)b + 200);
    }

    public static uint GetBaudRate(COmegaNetComDlg* b)
    {
      return (uint)*(int*)((nint)b + 204);
    }

    #endregion connection results

    /// <summary>
    /// Holds the queue mutex for the whole using block, including the early return. It returns null
    /// when the count at 284 is zero; otherwise it removes the head of the list at 272.
    /// </summary>
    public static ELNONO_AppMsg* GetNextAppMsg(COmegaNetComDlg* b)
    {
      using (new NodeTalk2.MutexLock(GetQueueMutex(b), -1))
      {
        if (*(int*)((nint)b + 284) == 0)
          return null;
        return AppMsgList.RemoveHead((AppMsgList*)((nint)b + 272));
      }
    }

    public static bool IsReady(COmegaNetComDlg* b)
    {
      return true;
    }

    #region window display

    /// <summary>
    /// Acts only when the current visibility differs from the request, so repeated calls with the
    /// same value do nothing.
    /// </summary>
    public static void ShowDialog(COmegaNetComDlg* b, bool bDisplay)
    {
      if ((CWnd.GetStyle((CWnd*)b) & WS_VISIBLE) != 0u)
      {
        if (!bDisplay)
          CWnd.SetWindowPos((CWnd*)b, null, 0, 0, 0, 0, SWP_HIDEWINDOW | SWP_NOZORDER | SWP_NOMOVE | SWP_NOSIZE);
      }
      else if (bDisplay)
      {
        CWnd.SetWindowPos((CWnd*)b, null, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOZORDER | SWP_NOMOVE | SWP_NOSIZE);
      }
    }

    public static bool IsDisplayed(COmegaNetComDlg* b)
    {
      return (CWnd.GetStyle((CWnd*)b) & WS_VISIBLE) != 0u;
    }

    #endregion window display

    #region event notifications

    /// <summary>
    /// Increments the int at counterOffset, then posts the message to the window handle at offset
    /// 32 with zero parameters; PostMessageW queues the message and does not wait for it to be
    /// handled.
    /// </summary>
    private static void PostCountedMessage(COmegaNetComDlg* b, int counterOffset, uint message)
    {
      *(int*)((nint)b + counterOffset) = *(int*)((nint)b + counterOffset) + 1;
      Module1.PostMessageW(*(int*)((nint)b + 32), message, 0u, 0);
    }

    /// <summary>
    /// Event n uses counter 232 + 4·(n−1) and message WM_NETCOM_EVENT1 + (n−1); for example,
    /// NotifyEvent3 bumps the int at 240.
    /// </summary>
    public static void NotifyEvent1(COmegaNetComDlg* b)
    {
      PostCountedMessage(b, 232, WM_NETCOM_EVENT1);
    }

    public static void NotifyEvent2(COmegaNetComDlg* b)
    {
      PostCountedMessage(b, 236, WM_NETCOM_EVENT1 + 1u);
    }

    public static void NotifyEvent3(COmegaNetComDlg* b)
    {
      PostCountedMessage(b, 240, WM_NETCOM_EVENT1 + 2u);
    }

    public static void NotifyEvent4(COmegaNetComDlg* b)
    {
      PostCountedMessage(b, 244, WM_NETCOM_EVENT1 + 3u);
    }

    public static void NotifyEvent5(COmegaNetComDlg* b)
    {
      PostCountedMessage(b, 248, WM_NETCOM_EVENT1 + 4u);
    }

    public static void NotifyEvent6(COmegaNetComDlg* b)
    {
      PostCountedMessage(b, 252, WM_NETCOM_EVENT1 + 5u);
    }

    public static void NotifyEvent7(COmegaNetComDlg* b)
    {
      PostCountedMessage(b, 256, WM_NETCOM_EVENT1 + 6u);
    }

    public static void NotifyEvent8(COmegaNetComDlg* b)
    {
      PostCountedMessage(b, 260, WM_NETCOM_EVENT1 + 7u);
    }

    #endregion event notifications
  }
}
