/*
 * P/Invoke declarations for the kernel32 global memory functions, plus a GlobalAlloc overload that
 * takes GlobalAllocFlags and a 32-bit byte count.
 */
using System;
using System.Runtime.InteropServices;

namespace Utility.Win32
{
    public sealed class Kernel32
    {
        /// <summary>
        /// SetLastError lets callers read Marshal.GetLastWin32Error after a failed call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GlobalAlloc(uint uFlags, UIntPtr dwBytes);

        /// <summary>DllImport for GlobalFree</summary>
        [DllImport("Kernel32.dll", SetLastError = true)]    
        public static extern IntPtr GlobalFree(IntPtr hMem);

        /// <summary>DllImport for GlobalLock</summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
        public static extern IntPtr GlobalLock(IntPtr hGlobal);

        [DllImport("Kernel32.dll")]
        public static extern UIntPtr GlobalSize(IntPtr hMem);

        [DllImport("Kernel32.dll", SetLastError = true)]
        public static extern bool GlobalUnlock(IntPtr hGlobal);

        public static IntPtr GlobalAlloc(GlobalAllocFlags flags, uint bytes)
        {
            // Casts the flags to their raw uint value and widens the count to UIntPtr for the
            // native call.
            return GlobalAlloc((uint)flags, new UIntPtr(bytes));
        }
    }
}
