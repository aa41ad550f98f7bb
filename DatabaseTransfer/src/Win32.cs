/*
 * Exposes User32 SendMessage and PostMessage so managed code can send window messages, with window
 * handles passed as int.
 */
using System;
using System.Runtime.InteropServices;

namespace DatabaseTransfer
{
    public class Win32
    {
        [ DllImport( "User32.dll" ) ]
        public static extern IntPtr SendMessage( int    handle,
                                                 int    MSG,
                                                 int    wParam,
                                                 string lParam );

        /// <summary>
        /// The zero defaults for wParam and lParam let callers post a bare message ID.
        /// </summary>
        [ DllImport( "User32.dll" ) ]
        public static extern IntPtr PostMessage( int handle,          int MSG,
                                                 int wParam = 0,      int lParam = 0);
    }
}
