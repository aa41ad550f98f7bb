/*
 * Declares SHGetFileInfo and the flags that select the icon it returns.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Utility.Win32
{
    public sealed class Shell32
    {
        /// <summary>
        /// Combine SHGFI_ICON with SHGFI_SMALLICON; SHGFI_LARGEICON is zero, so leaving the small
        /// flag off gives a large icon.
        /// </summary>
        public const uint SHGFI_ICON = 0x000000100;     // get icon
        public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
        public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon

        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
    }
}
