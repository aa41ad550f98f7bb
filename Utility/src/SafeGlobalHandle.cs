/*
 * Owns one Windows global-memory block and converts it to and from a byte array, so DEVMODE and
 * DEVNAMES data can be stored as registry binary values. FromBytes allocates a moveable block and
 * copies the bytes in. ToBytes locks the block and copies it out. ReleaseHandle frees the block
 * with GlobalFree when the SafeHandle is released.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Utility.Win32;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;

namespace Utility
{
    public class SafeGlobalHandle : SafeHandle
    {
        private IntPtr m_hGlobal;

        /// <summary>
        /// Construct the safe global handle around the supplied global memory handle.
        /// The memory will be freed when the SafeGlobalHandle is released.
        /// </summary>
        public SafeGlobalHandle(IntPtr hDevMode) :
            base(IntPtr.Zero, true)
        {
            // The base handle stays IntPtr.Zero; IsInvalid and ReleaseHandle look only at
            // m_hGlobal, so a zero argument makes the wrapper invalid.
            m_hGlobal = hDevMode;
        }

        public override bool IsInvalid
        {
            get { return m_hGlobal == IntPtr.Zero; }
        }

        public IntPtr Handle
        {
            get { return m_hGlobal; }
        }

        public byte[] ToBytes()
        {
            // GlobalSize gives the block's size, and GlobalLock pins the moveable block at a fixed
            // address for the copy until GlobalUnlock.
            uint memorySize = (uint)Kernel32.GlobalSize(m_hGlobal);

            byte[] objectBytes = new byte[memorySize];

            IntPtr bytes = Kernel32.GlobalLock(m_hGlobal);

            if (bytes == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error());

            Marshal.Copy(bytes, objectBytes, 0, (int)memorySize);

            Kernel32.GlobalUnlock(m_hGlobal);

            return objectBytes;
        }

        public static SafeGlobalHandle FromBytes(byte[] devModeBytes)
        {
            if(devModeBytes == null)
                return null;

            IntPtr hGlobal = Kernel32.GlobalAlloc(GlobalAllocFlags.GMEM_MOVEABLE,
                (uint)devModeBytes.Length);

            if (hGlobal == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error());

            IntPtr bytes = Kernel32.GlobalLock(hGlobal);

            if (bytes == IntPtr.Zero)
            {
                Kernel32.GlobalFree(hGlobal);
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            Marshal.Copy(devModeBytes, 0, bytes, devModeBytes.Length);

            // GlobalUnlock returns nonzero while the block is still locked, which is treated as a
            // failure.
            if (Kernel32.GlobalUnlock(hGlobal))
                throw new Win32Exception(Marshal.GetLastWin32Error());

            return new SafeGlobalHandle(hGlobal);
        }

        protected override bool ReleaseHandle()
        {
            // GlobalFree returns NULL on success, so any other result reports failure to the
            // SafeHandle.
            if (Kernel32.GlobalFree(m_hGlobal) != IntPtr.Zero)
                return false;

            return true;
        }
    }
}
