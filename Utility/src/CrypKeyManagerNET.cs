/*
 * Owns a native manager object that the constructor allocates and constructs, and hands out
 * licence wrappers for it. GetLicenseInfo throws CrypKeyExceptionNET when the native call yields
 * null. Disposal may end the native session and then frees the object. Each returned licence
 * wrapper has to be disposed on its own.
 */
using System;

namespace Utility
{
    public class CrypKeyManagerNET : IDisposable
    {
        private unsafe CrypKeyManager* _crypKeyManager;
        public unsafe CrypKeyManagerNET()
        {
            var ptr = (CrypKeyManager*)CrypKeyNative.New(1u);
            // flag is set only after construction returns, so a throwing constructor leaves it
            // false and the finally block frees the raw allocation. A null allocation leaves the
            // manager null.
            bool flag = false;
            CrypKeyManager* manager;
            try
            {
                manager = ptr != null ? CrypKeyNative.ConstructCrypKeyManager(ptr) : null;
                flag = true;
            }
            finally
            {
                if (!flag)
                    CrypKeyNative.Delete((void*)ptr, 1u);
            }
            _crypKeyManager = manager;
        }
        private unsafe void tu()
        {
            CrypKeyManager* ptr = _crypKeyManager;
            if (ptr != null)
            {
                // The first byte of the native object decides whether EndCrypkey runs before the
                // memory is freed.
                if (*(byte*)ptr != 0)
                    CrypKeyNative.EndCrypkey();
                CrypKeyNative.Delete((void*)ptr, 1u);
            }
        }
        /// <summary>
        /// Asks CrypKey for the licence of this product; the caller owns (disposes) the result.
        /// </summary>
        public unsafe CrypKeyLicenseInfoNET GetLicenseInfo()
        {
            CrypKeyLicenseInfo* info = CrypKeyNative.GetLicenseInfo(_crypKeyManager);
            if (info == null)
                throw new CrypKeyExceptionNET("CrypKey returned no licence information");
            return new CrypKeyLicenseInfoNET(new IntPtr(info));
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                tu();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
