using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using Utility;

namespace DBConnFileLib
{
    /// <summary>
    /// Wraps CryptoAPI RC4 encryption keyed by an MD5 hash of key_. Only the per-call helpers hold
    /// native handles, so the instance owns no unmanaged state.
    /// </summary>
    public class Crypt : IDisposable
    {
        byte[] key_;

        /// <summary>
        /// Makes sure the user's default key container exists and holds signature and key-exchange
        /// pairs. Each key handle is destroyed once its existence is confirmed.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool Initialize()
        {
            IntPtr hCryptProv = IntPtr.Zero;
            uint dwError, dwSignatureError;
            IntPtr keyPtr = IntPtr.Zero;

// Win32 Comment:
// Attempt to acquire a crypto context.
// If container does not exist then create it.

            if (!Win32.Crypt32.CryptAcquireContext(out hCryptProv, null,
                        "Microsoft Base Cryptographic Provider v1.0",
                        Win32.Crypt32.PROV_RSA_FULL, 0))
            {
// Win32 Comment:
// An error occurred in acquiring the context. This could mean
// that the key container requested does not exist. In this case,
// the function can be called again to attempt to create a new key
// container.

                Logger.LogError("Cannot CryptAcquireContext A: " + 
                    Marshal.GetLastWin32Error().ToString("X"));
                // Second attempt with CRYPT_NEWKEYSET creates the container that the first call
                // may have failed to find.
                if (!Win32.Crypt32.CryptAcquireContext(out hCryptProv, null, 
                         "Microsoft Base Cryptographic Provider v1.0",
                         Win32.Crypt32.PROV_RSA_FULL,
                         Win32.Crypt32.CRYPT_NEWKEYSET))
                {
                    Logger.LogError("Cannot CryptAcquireContext B: " +
                        Marshal.GetLastWin32Error().ToString("X"));
                    // No context was acquired, so there is nothing to release here.
                    return false;
                }
            }
// Win32 Comment:
// Attempt to get handle to signature key. 

            if (!Win32.Crypt32.CryptGetUserKey(hCryptProv,
                    Win32.Crypt32.AT_SIGNATURE, ref keyPtr))
            {
                // Read the error at once, before another API call overwrites it.
                dwSignatureError = (uint)(Marshal.GetLastWin32Error());
                if (dwSignatureError == Win32.Crypt32.NTE_NO_KEY)
                {
// Win32 Comment:
// Create signature key pair.

                    if (!Win32.Crypt32.CryptGenKey(hCryptProv,
                            Win32.Crypt32.AT_SIGNATURE, 0, ref keyPtr))
                    {
                        Logger.LogError("Cannot CryptGenKey (signature): " +
                            Marshal.GetLastWin32Error().ToString("X"));
                        Win32.Crypt32.CryptReleaseContext(hCryptProv, 0);
                        return false;
                    }
                    Win32.Crypt32.CryptDestroyKey(keyPtr);
                }
                else
                {
                    Logger.LogError("Cannot CryptGetUserKey (signature): " +
                        dwSignatureError.ToString("X"));
                    Win32.Crypt32.CryptReleaseContext(hCryptProv, 0);
                    return false;
                }
            }

            // Runs only after the signature key is known to exist, so Initialize returns true only
            // when both key pairs are present.
            if (!Win32.Crypt32.CryptGetUserKey(hCryptProv, Win32.Crypt32.AT_KEYEXCHANGE, ref keyPtr))
            {
                dwError = (uint)(Marshal.GetLastWin32Error());
                if (dwError == Win32.Crypt32.NTE_NO_KEY) 
                {
// Win32 Comment:
// This is the first time a key is being created. 
// Generate new key pair for key exchange.
// This is needed if you are going to encrypt a key for another party.

                    if (!Win32.Crypt32.CryptGenKey(hCryptProv,
                             Win32.Crypt32.AT_KEYEXCHANGE, 0, ref keyPtr))
                    {
                        // Win32 Comment:
                        // Error during key generation. 

                        Logger.LogError("Cannot CryptGenKey (exchange): " +
                            Marshal.GetLastWin32Error().ToString("X"));
                        Win32.Crypt32.CryptReleaseContext(hCryptProv, 0);
                        return false;
                    }
                    Win32.Crypt32.CryptDestroyKey(keyPtr);
                }
                else
                {
// Win32 Comment:
// An error other than NTE_NO_KEY has occurred. 

                    Logger.LogError("Cannot CryptGetUserKey (exchange): " + dwError.ToString("X"));
                    Win32.Crypt32.CryptReleaseContext(hCryptProv, 0);
                    return false;
                }
            }
            // Every path that returns after acquiring the context releases it first.
            Win32.Crypt32.CryptReleaseContext(hCryptProv, 0);
            return true;
        }

        /// <summary>
        /// Decrypt must derive its key exactly as this does (MD5 over pKey, then RC4), or the round
        /// trip fails.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool Encrypt(byte[] pSrc, ref byte[] pDest, byte[] pKey)
        {
// Encrypt the supplied data using the supplied key

            IntPtr hProv = IntPtr.Zero, hHash = IntPtr.Zero;
            IntPtr hKey = IntPtr.Zero;
            // Stays false unless every step succeeds and CryptEncrypt itself reports success.
            bool ret = false;

// Acquire the default provider
            if (Win32.Crypt32.CryptAcquireContext(out hProv, null, null,
                    Win32.Crypt32.PROV_RSA_FULL, 0))
            {
                IntPtr hKeyPtr1 = new IntPtr(0); // dummy argument

// Create a hash value from the password
                if (Win32.Crypt32.CryptCreateHash(hProv, Win32.Crypt32.CALG_MD5,
                        hKeyPtr1, 0, ref hHash))
                {
// Add data to the hash value
                    if (Win32.Crypt32.CryptHashData(hHash, pKey,
                            (uint)pKey.Length, 0))
                    {
// Create a key based on the hash value
                        if (Win32.Crypt32.CryptDeriveKey(hProv,
                                Win32.Crypt32.CALG_RC4, 
                                hHash, 1,
                                ref hKey)) 
                        {
                            uint nSrcLen, nSrcBufLen;
                            IntPtr hKeyPtr = new IntPtr(0);
                            nSrcLen = (uint)pSrc.Length;
                            // The caller's array is replaced by pSrc, and RC4 encrypts that array
                            // in place. The result is the same array as the input.
                            pDest = pSrc;
                            // RC4 is a stream cipher, so the output is exactly as long as the
                            // input and no extra buffer room is needed.
                            nSrcBufLen = nSrcLen;
                            ret = Win32.Crypt32.CryptEncrypt(hKey, hKeyPtr,
                                1, 0, pDest, ref nSrcLen, nSrcBufLen);
// Destroy the key
                            Win32.Crypt32.CryptDestroyKey(hKey);
                        }
                        else
                            Logger.LogError("Failed to derive key");
                    }
                    else
                        Logger.LogError("Failed crypto hash - will not encrypt");
// Destroy the hash
                    Win32.Crypt32.CryptDestroyHash(hHash);
                }
                else
                    Logger.LogError("Failed hash data - will not encrypt");
                
// Release the provider
                Win32.Crypt32.CryptReleaseContext(hProv, 0);
            }
            else
                Logger.LogError("Failed crypto context - will not encrypt");

            return ret;
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool Decrypt(byte[] pSrc, ref byte[] pDest, byte[] pKey)
        {
// Decrypt the supplied data using the supplied key

            IntPtr hProv = new IntPtr(), hHash = new IntPtr();
            bool ret = false;
            IntPtr hKey = IntPtr.Zero;

// Acquire the default provider
            if (Win32.Crypt32.CryptAcquireContext(out hProv, null, null,
                    Win32.Crypt32.PROV_RSA_FULL, 0))
            {

// Create a hash value from the password
                IntPtr hKeyPtr1 = new IntPtr(0);
                if (Win32.Crypt32.CryptCreateHash(hProv,
                        Win32.Crypt32.CALG_MD5, hKeyPtr1,
                        0, ref hHash))
                {
// Add data to the hash value
                    if (Win32.Crypt32.CryptHashData(hHash,
                            pKey, (uint)pKey.Length, 0))
                    {
// Create a key based on the hash value
                        if (Win32.Crypt32.CryptDeriveKey(hProv,
                                Win32.Crypt32.CALG_RC4, hHash,
                                1, ref hKey))
                        {
                            uint nSrcLen;

// Decrypt the data
                            IntPtr hKeyPtr = new IntPtr(0);
                            nSrcLen = (uint)pSrc.Length;
                            // As in Encrypt, the plaintext overwrites pSrc in place, so the
                            // caller's ciphertext array holds plaintext afterwards.
                            pDest = pSrc; 
                            ret = Win32.Crypt32.CryptDecrypt(hKey, hKeyPtr,
                                   1, 0, pDest, ref nSrcLen);
// Destroy the key
                            Win32.Crypt32.CryptDestroyKey(hKey);
                        }
                        else
                            Logger.LogError("Failed to derive key");
                    }
                    else
                        Logger.LogError("Failed crypto data - will not decrypt");
// Destroy the hash
                    Win32.Crypt32.CryptDestroyHash(hHash);
                }
                else
                    Logger.LogError("Can't create hash");
// Release the provider
                Win32.Crypt32.CryptReleaseContext(hProv, 0);
            }
            else
                Logger.LogError("Failed crypto context - will not decrypt");

            return ret;
        }

        /// <summary>
        /// A null key falls back to a built-in default. Data is readable only by an instance built
        /// with the same key.
        /// </summary>
        public Crypt(string key)
        {
            Encoding ascii = Encoding.ASCII;

            // Win32 Comment: this should be stored in a registry key such that
            // only the administrator has access to it.

            if (key == null)
            {
                key_ = ascii.GetBytes("<DEFAULT_ENCRYPTION_KEY>");
            }
            else
            {
                key_ = ascii.GetBytes(key);
            }

            // Construction fails outright rather than leaving an object whose key container was
            // never set up.
            if (!Initialize()) throw new Exception("Cannot initialize");
        }

        public byte[] EncryptString(String str)
        {
            byte[] data, result = null;
            // trim trailing blanks
            String trimmed = str.TrimEnd(new char[] {});
            // Characters outside ASCII become '?', so they do not survive a round trip.
            data = Encoding.ASCII.GetBytes(trimmed);
            // This array is discarded once Encrypt replaces it with the encrypted data array.
            result = new byte[data.Length];
            if (!Encrypt(data, ref result, key_))
                throw new Exception("Unable to encrypt string");
            return result;
        }

        public string DecryptString(byte[] crypt)
        {
            // This array is replaced by crypt inside Decrypt, so the returned string has
            // crypt.Length characters, not one more.
            byte[] data = new byte[crypt.Length + 1];
            if (!Decrypt(crypt, ref data, key_))
                throw new Exception("Unable to decrypt string");
            return Encoding.ASCII.GetString(data);
        }

        /// <summary>
        /// Nothing to release, because native handles never outlive a single Encrypt or Decrypt
        /// call.
        /// </summary>
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool bDisposing)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
