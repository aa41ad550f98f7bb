/*
 * Lets managed code open an OLE compound file and read or write its streams, through the
 * StgOpenStorage call and the IStorage and IStream interop interfaces. StgOpenStorage returns its
 * HRESULT as an int, so the caller must check it. The interface methods return void, so the
 * interop layer turns a failing HRESULT into an exception. A storage opened by StgOpenStorage
 * hands out its streams through IStorage.OpenStream or CreateStream.
 */
using System;
using System.Runtime.InteropServices;

namespace Utility.Win32
{
    /// <summary>
    /// Structured storage (OLE compound file) calls.
    /// </summary>
    public sealed class Ole32
    {
        [Flags]
        public enum STGM : uint
        {
            /// <summary>
            /// STGM_READ is 0, so it only names the default access; READ | SHARE_EXCLUSIVE equals
            /// 0x10.
            /// </summary>
            STGM_READ = 0x00000000,
            STGM_SHARE_EXCLUSIVE = 0x00000010
        }

        /// <summary>
        /// ppstgOpen is only usable when the returned HRESULT is 0 (S_OK).
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int StgOpenStorage(
            [MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgPriority, STGM grfMode,
            IntPtr snbExclude, uint reserved, out IStorage ppstgOpen);

        /// <summary>IStorage, declared in vtable order up to the last method called.</summary>
        [ComImport, Guid("0000000b-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IStorage
        {
            /// <summary>
            /// Methods must stay in vtable order; inserting or reordering one makes calls land on
            /// the wrong slot.
            /// </summary>
            void CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStream ppstm);
            /// <summary>
            /// grfMode is a plain uint here, so callers cast STGM values to it.
            /// </summary>
            void OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IStream ppstm);
        }

        /// <summary>IStream, declared in vtable order up to the last method called.</summary>
        [ComImport, Guid("0000000c-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IStream
        {
            /// <summary>
            /// SizeParamIndex = 1 makes cb the array length; pcbRead can be below cb at the end of
            /// the stream.
            /// </summary>
            void Read([Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pv, uint cb, out uint pcbRead);
            void Write([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pv, uint cb, out uint pcbWritten);
            /// <summary>
            /// dwOrigin follows STREAM_SEEK: 0 from start, 1 from current, 2 from end.
            /// </summary>
            void Seek(long dlibMove, uint dwOrigin, out long plibNewPosition);
            void SetSize(long libNewSize);
            void CopyTo(IStream pstm, long cb, out long pcbRead, out long pcbWritten);
            void Commit(uint grfCommitFlags);
            void Revert();
            void LockRegion(long libOffset, long cb, uint dwLockType);
            void UnlockRegion(long libOffset, long cb, uint dwLockType);
            /// <summary>
            /// Passing STATFLAG_NONAME skips filling pwcsName.
            /// </summary>
            void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag);
        }
    }
}
