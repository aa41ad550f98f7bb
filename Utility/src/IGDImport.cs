using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Utility.Win32;

namespace Utility
{
    /// <summary>
    /// Imports deployment data from an IGD file.
    /// </summary>
    public class IGDImport
    {
        const uint STG_E_PATHNOTFOUND = 0x80030003;
        const uint S_OK = 0;

        /// <summary>
        /// Imports deployment data from an IGD file.
        /// </summary>
        /// <param name="fileName">Name of deployment .IGD file being opened.</param>
        /// <returns>Deployment data imported from an IGD file.</returns>
        public static byte[] ImportCompoundFile(string fileName)
        {
            Ole32.IStorage spStorage;

            // Open the IGD file as an OLE docfile.
            int hr = Ole32.StgOpenStorage(
                            fileName, null, Ole32.STGM.STGM_SHARE_EXCLUSIVE, IntPtr.Zero, 0,
                            out spStorage);
            // A failed open throws with the HRESULT in hex, for example "StgOpenStorage:
            // 80030003".
            if (hr != S_OK)
            {   //failed
                throw new Exception(String.Format("StgOpenStorage: {0:X8}", hr));
            }

            // Access the "Contents" stream.
            Ole32.IStream spStream;
            // A failed OpenStream is thrown as a COMException by interop, and spStorage is then
            // never released; the same holds for Stat and Read below.
            spStorage.OpenStream(
                            "Contents", IntPtr.Zero,
                            (uint)(Ole32.STGM.STGM_SHARE_EXCLUSIVE | Ole32.STGM.STGM_READ), 0,
                            out spStream);



            System.Runtime.InteropServices.ComTypes.STATSTG info;
            spStream.Stat(out info, (int)STATFLAG.STATFLAG_NONAME);

            // The cast to uint truncates streams of 4 GB or more.
            uint streamSize = (uint)info.cbSize;
            byte[] buffer = new byte[streamSize];
            uint bytesRead;
            spStream.Read(buffer, streamSize, out bytesRead);

            // Release method instead of Close method should be called here, const correctness does not exist for interops thus release calls not available
            Marshal.ReleaseComObject(spStream);
            Marshal.ReleaseComObject(spStorage);

            // A short read is checked only after both COM objects have been released, so the
            // exception leaks nothing.
            if ((long)(bytesRead) != buffer.Length)
            {
                throw new Exception(String.Format("spStream.Read: {0} bytes read, but expected {1} bytes",
                            bytesRead, buffer.Length));
            }
            return buffer;
        }
    }
}
