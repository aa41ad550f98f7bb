using System;
using System.Runtime.InteropServices;

namespace Utility.Win32
{
    /// <summary>
    /// GlobalAlloc flags.
    /// </summary>
    [Flags]
    public enum GlobalAllocFlags : uint
    {
        GMEM_MOVEABLE = 0x0002
    }

    /// <summary>
    /// File information filled by Shell32.SHGetFileInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    /// <summary>
    /// STATFLAG values for IStream.Stat.
    /// </summary>
    public enum STATFLAG
    {
        STATFLAG_DEFAULT = 0,
        STATFLAG_NONAME = 1
    }
}
