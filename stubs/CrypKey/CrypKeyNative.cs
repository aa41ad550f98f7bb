// Stand-in for the native CrypKey licensing library (and the native structs) that the CrypKey
// wrappers of 046 Utility (CrypKeyManagerNET, CrypKeyLicenseInfoNET) call. There is no licence
// server here: the stand-in ALWAYS refuses (unlicensed, no level, nothing remaining, an
// authorization error).
using System;
using System.Runtime.InteropServices;

/// <summary>Native CrypKey manager object; the first byte is nonzero once CrypKey was started.</summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
public struct CrypKeyManager
{
    public byte Started;
}

/// <summary>Native licence info object (20 bytes).</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
public struct CrypKeyLicenseInfo
{
    public int LicenseType;
    public int Level;
    public int Remaining;
    public int AuthorizationError;
    public int Reserved;
}

public static unsafe class CrypKeyNative
{
    /// <summary>Authorization error reported for every request: no licence can be had.</summary>
    public const int ERR_NOT_AUTHORIZED = 1;

    public static void* New(uint size)
    {
        IntPtr p = Marshal.AllocHGlobal((int)size);
        byte* b = (byte*)p.ToPointer();
        for (uint i = 0; i < size; i++) b[i] = 0;
        return b;
    }

    public static void Delete(void* p, uint size)
    {
        Marshal.FreeHGlobal(new IntPtr(p));
    }

    /// <summary>CrypKey is never started, so the manager's first byte stays 0.</summary>
    public static CrypKeyManager* ConstructCrypKeyManager(CrypKeyManager* manager)
    {
        manager->Started = 0;
        return manager;
    }

    public static void EndCrypkey()
    {
    }

    /// <summary>A new licence info object that refuses: unlicensed, no level, an authorization error.</summary>
    public static CrypKeyLicenseInfo* GetLicenseInfo(CrypKeyManager* manager)
    {
        CrypKeyLicenseInfo* info = (CrypKeyLicenseInfo*)New(20u);
        info->AuthorizationError = ERR_NOT_AUTHORIZED;
        return info;
    }

    public static int GetLicenseType(CrypKeyLicenseInfo* info) { return info->LicenseType; }

    public static int GetLevel(CrypKeyLicenseInfo* info) { return info->Level; }

    public static int GetRemaining(CrypKeyLicenseInfo* info) { return info->Remaining; }

    public static int GetAuthorizationError(CrypKeyLicenseInfo* info) { return info->AuthorizationError; }
}
