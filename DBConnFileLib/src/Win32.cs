/*
 * Declares advapi32 CryptoAPI entry points and constants for P/Invoke. A caller acquires a
 * provider context first, creates hashes and keys from it, frees each handle with CryptDestroyHash
 * or CryptDestroyKey, and releases the context last. Every import sets SetLastError, so
 * Marshal.GetLastWin32Error gives the cause after a false return.
 */
using System;
using System.Runtime.InteropServices;

namespace DBConnFileLib.Win32
{
    /// <summary>
    /// The CryptoAPI functions and constants of advapi32.dll that Crypt calls.
    /// </summary>
    internal static class Crypt32
    {
        public const uint PROV_RSA_FULL = 1;
        public const uint CRYPT_NEWKEYSET = 0x8;
        public const uint AT_KEYEXCHANGE = 1;
        public const uint AT_SIGNATURE = 2;
        /// <summary>
        /// CryptGetUserKey reports this code through GetLastError when the container holds no key
        /// of the requested spec. The constant is a uint, so cast GetLastWin32Error to uint before
        /// comparing.
        /// </summary>
        public const uint NTE_NO_KEY = 0x8009000D;
        public const uint CALG_MD5 = 0x8003;
        public const uint CALG_RC4 = 0x6801;

        /// <summary>
        /// The A entry point is bound with CharSet.Ansi, so the container and provider names are
        /// marshalled as ANSI strings.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CryptAcquireContextA", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CryptAcquireContext(out IntPtr phProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptGetUserKey(IntPtr hProv, uint dwKeySpec, ref IntPtr phUserKey);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptGenKey(IntPtr hProv, uint Algid, uint dwFlags, ref IntPtr phKey);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptDestroyKey(IntPtr hKey);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptCreateHash(IntPtr hProv, uint Algid, IntPtr hKey, uint dwFlags, ref IntPtr phHash);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptHashData(IntPtr hHash, byte[] pbData, uint dwDataLen, uint dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptDestroyHash(IntPtr hHash);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptDeriveKey(IntPtr hProv, uint Algid, IntPtr hBaseData, uint dwFlags, ref IntPtr phKey);

        /// <summary>
        /// pdwDataLen carries the plaintext length in and the encrypted length out, and dwBufLen is
        /// the capacity of pbData. Final is a BOOL: nonzero for the last block.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptEncrypt(IntPtr hKey, IntPtr hHash, int Final, uint dwFlags, byte[] pbData, ref uint pdwDataLen, uint dwBufLen);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptDecrypt(IntPtr hKey, IntPtr hHash, int Final, uint dwFlags, byte[] pbData, ref uint pdwDataLen);
    }
}
