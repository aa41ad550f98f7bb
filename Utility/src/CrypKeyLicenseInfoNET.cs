/*
 * Wraps a pointer to native licence data and reads its licence type, level, remaining count and
 * authorization error through native calls. Each getter throws InvalidOperationException when the
 * pointer is null, which is the state the parameterless constructor leaves. Dispose(true) frees
 * the native block through tt.
 */
using System;

namespace Utility
{
    public class CrypKeyLicenseInfoNET : IDisposable
    {
        /// <summary>
        /// This field is the owned native block, or null for an empty wrapper; the getters read it
        /// and tt frees it.
        /// </summary>
        public unsafe CrypKeyLicenseInfo* _crypKeyLicenseInfo;
        /// <summary>
        /// Native integer results are cast straight to these enums, so member order sets the
        /// mapping: LIT_UNLICENSED is 0 and LIT_RUNLIMITED is 4.
        /// </summary>
        public enum LicenseType
        {
            LIT_UNLICENSED,
            LIT_EXPIRED,
            LIT_UNLIMITED,
            LIT_TIMELIMITED,
            LIT_RUNLIMITED
        }
        public enum LevelType
        {
            LET_UNLICENSED,
            LET_LE,
            LET_5,
            LET_PRO
        }
        /// <summary>
        /// Takes the address as given, and this wrapper then frees it on disposal.
        /// </summary>
        public unsafe CrypKeyLicenseInfoNET(IntPtr crypKeyLicenseInfo)
        {
            _crypKeyLicenseInfo = (CrypKeyLicenseInfo*)crypKeyLicenseInfo.ToPointer();
        }
        public unsafe CrypKeyLicenseInfoNET()
        {
            _crypKeyLicenseInfo = null;
        }
        /// <summary>
        /// A null pointer is skipped, so an empty wrapper disposes without any native call.
        /// </summary>
        private unsafe void tt()
        {
            CrypKeyLicenseInfo* ptr = _crypKeyLicenseInfo;
            if (ptr != null)
                CrypKeyNative.Delete((void*)ptr, 20u);
        }
        public unsafe CrypKeyLicenseInfoNET.LicenseType GetLicenseType()
        {
            var ptr = _crypKeyLicenseInfo;
            if (ptr == null)
                throw new InvalidOperationException("_crypKeyLicenseInfo is NULL");
            return (LicenseType)CrypKeyNative.GetLicenseType(ptr);
        }
        public unsafe CrypKeyLicenseInfoNET.LevelType GetLevel()
        {
            var ptr = _crypKeyLicenseInfo;
            if (ptr == null)
                throw new InvalidOperationException("_crypKeyLicenseInfo is NULL");
            return (LevelType)CrypKeyNative.GetLevel(ptr);
        }
        public unsafe int GetRemaining()
        {
            var ptr = _crypKeyLicenseInfo;
            if (ptr == null)
                throw new InvalidOperationException("_crypKeyLicenseInfo is NULL");
            return CrypKeyNative.GetRemaining(ptr);
        }
        public unsafe int GetAuthorizationError()
        {
            var ptr = _crypKeyLicenseInfo;
            if (ptr == null)
                throw new InvalidOperationException("_crypKeyLicenseInfo is NULL");
            return CrypKeyNative.GetAuthorizationError(ptr);
        }

        /// <summary>
        /// Native memory is released only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                tt();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
