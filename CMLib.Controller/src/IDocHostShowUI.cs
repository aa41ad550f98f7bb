using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace CMLib
{
    // An Com interface for IDocHostShowUI
    // Show UI options from the docHost object. More info at:
    // http://msdn.microsoft.com/library/default.asp?url=/workshop/browser/hosting/reference/ifaces/idochostuihandler/idochostuihandler.asp
    [ComImport, Guid("C4D244B0-D43E-11CF-893B-00AA00BDCE1A"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDocHostShowUI
	{
		// show UI options for showing a message bo
		// a href="http://msdn.microsoft.com/workshop/browser/hosting/reference/ifaces/idochostuihandler/showmessage.asp">ShowMessage
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.U4)]
		int ShowMessage(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] string lpstrText, 
			[MarshalAs(UnmanagedType.LPWStr)] string lpstrCaption,
			int dwType,
			[MarshalAs(UnmanagedType.LPWStr)] string lpstrHelpFile,
			int dwHelpContext,
			out int lpResult);

		// show UI options for showing the WinHelp UI.
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.U4)]
		int ShowHelp(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] string pszHelpFile,
			int uCommand,
			int dwData, 
			CMLib.POINT ptMouse,
			[MarshalAs(UnmanagedType.IDispatch)] object pDispatchObjectHit);
	}
}
