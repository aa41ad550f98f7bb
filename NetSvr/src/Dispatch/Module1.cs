/*
 * Reads and writes fields of native command, response and network blocks at fixed byte offsets,
 * and forwards network requests to lower-level helpers. Most COmegaNetwork wrappers run their work
 * inside a try block whose catch logs the exception text and rethrows it. The worker thread id
 * stored at offset 88 of COmegaNetwork is the shared gate: methods that talk to the thread check
 * that it is nonzero first. Responses are pulled from two lists inside the network block, at
 * offsets 236 and 300. Commands are allocated and constructed through a null-checked pattern that
 * releases the memory if construction throws.
 */
using System;

namespace Dispatch;

internal unsafe partial class Module1
{
    /// <summary>
    /// drg and drh share the byte at offset 32 of a CRequestPowerStatusRsp, and drj copies the same
    /// byte.
    /// </summary>
    internal static void drg(CRequestPowerStatusRsp* b, byte bank) => *(byte*)((nint)b + 32) = bank;

    internal static byte drh(CRequestPowerStatusRsp* b) => *(byte*)((nint)b + 32);

    /// <summary>
    /// Copies the base part through eay, then the three floats at offsets 20, 24 and 28 and the
    /// bytes at 32 and 33. It returns b so calls can be chained. When A_0 equals b, eay returns
    /// early and the field copies write each value back onto itself, so nothing changes.
    /// </summary>
    internal static CRequestPowerStatusRsp* drj(CRequestPowerStatusRsp* b, CRequestPowerStatusRsp* A_0)
    {
        eay((COmegaRsp*)b, (COmegaRsp*)A_0);
        *(float*)((nint)b + 20) = *(float*)((nint)A_0 + 20);
        *(float*)((nint)b + 24) = *(float*)((nint)A_0 + 24);
        *(float*)((nint)b + 28) = *(float*)((nint)A_0 + 28);
        *(byte*)((nint)b + 32) = *(byte*)((nint)A_0 + 32);
        *(byte*)((nint)b + 33) = *(byte*)((nint)A_0 + 33);
        return b;
    }

    /// <summary>
    /// The CParameterConfigCmd setters write single bytes at offsets 244 to 248 and hand the ATL.bp
    /// at 252 to exn. Bytes 249 to 251 are not written by any setter in this file.
    /// </summary>
    internal static void drl(CParameterConfigCmd* b, byte param) => *(byte*)((nint)b + 244) = param;

    /// <summary>
    /// With U1 marshalling the bool occupies exactly one byte, so writing it at offset 245 does not
    /// touch offset 246, which drn sets.
    /// </summary>
    internal static void drm(CParameterConfigCmd* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool param) => *(bool*)((nint)b + 245) = param;

    internal static void drn(CParameterConfigCmd* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool param) => *(bool*)((nint)b + 246) = param;

    internal static void dro(CParameterConfigCmd* b, byte param) => *(byte*)((nint)b + 247) = param;

    internal static void drp(CParameterConfigCmd* b, byte param) => *(byte*)((nint)b + 248) = param;

    /// <summary>
    /// The ATL.bp field at offset 252 goes through exn together with param rather than being
    /// overwritten byte by byte; dsj, dsk, dsl and drv use the same approach.
    /// </summary>
    internal static void drq(CParameterConfigCmd* b, ATL.bp* param) => exn((ATL.bp*)((nint)b + 252), param);

    internal static void drr(CParameterConfigRsp* b, byte param) => *(byte*)((nint)b + 20) = param;

    internal static byte drs(CParameterConfigRsp* b) => *(byte*)((nint)b + 20);

    internal static void drt(CParameterConfigRsp* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool param) => *(bool*)((nint)b + 21) = param;

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dru(CParameterConfigRsp* b) => 0 != *(byte*)((nint)b + 21);

    internal static void drv(CParameterConfigRsp* b, ATL.bp* param) => exn((ATL.bp*)((nint)b + 24), param);

    /// <summary>
    /// Follows the same copy order as drj. The base part goes through eay first, then the bytes at
    /// 20 and 21, and finally the ATL.bp at 24 through exn.
    /// </summary>
    internal static CParameterConfigRsp* dry(CParameterConfigRsp* b, CParameterConfigRsp* A_0)
    {
        eay((COmegaRsp*)b, (COmegaRsp*)A_0);
        *(byte*)((nint)b + 20) = *(byte*)((nint)A_0 + 20);
        *(byte*)((nint)b + 21) = *(byte*)((nint)A_0 + 21);
        exn((ATL.bp*)((nint)b + 24), (ATL.bp*)((nint)A_0 + 24));
        return b;
    }

    /// <summary>
    /// Returns a pointer into b at offset 92 rather than a copy, so the result is valid only while
    /// b is. The pointer arithmetic cannot throw by itself; the try block only keeps the logging
    /// pattern the other wrappers use.
    /// </summary>
    internal static COmegaAddress* dsd(COmegaNetwork* b)
    {
        COmegaAddress* result;
        try
        {
            result = (COmegaAddress*)((nint)b + 92);
        }
        catch (Exception ex)
        {
            // A bare throw rethrows the same exception with its stack trace intact after the text
            // is logged. The wrappers below repeat this pattern, so callers still see the original
            // failure.
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result;
    }

    /// <summary>
    /// Passes the History block at offset 104, together with asHistory, to cpm.
    /// </summary>
    internal static void dse(COmegaNetwork* b, CStringArray* asHistory)
    {
        try
        {
            cpm((History*)((nint)b + 104), asHistory);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// A thread id of zero at offset 88 means there is no thread to notify. In that case the call
    /// does nothing and logs nothing.
    /// </summary>
    internal static void dsf(COmegaNetwork* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisplay)
    {
        try
        {
            // The stored int is reinterpreted as uint without a range check; only the zero test
            // matters here.
            uint threadId = (uint)*(int*)((nint)b + 88);
            if (threadId != 0)
            {
                den(threadId, bDisplay);
            }
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Unlike dsf, a zero thread id is reported through vLogError before false is returned. This
    /// lets a caller tell an uninitialized network apart by the logged error.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dsg(COmegaNetwork* b)
    {
        byte result;
        try
        {
            uint threadId = (uint)*(int*)((nint)b + 88);
            if (threadId != 0)
            {
                result = (byte)(deo(threadId) ? 1 : 0);
            }
            else
            {
                vLogError(ENUM_ERR.WNETWORKNOTINITIALIZED); // WNETWORKNOTINITIALIZED(5121)
                result = 0;
            }
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// dsh, dsi, dsj, dsk, dsl, dsm, dsn and dsp write offsets 9, 12, 36, 40, 48, 52, 6 and 8 of
    /// the network block. None of them forwards the change to the thread at offset 88 the way dso
    /// does.
    /// </summary>
    internal static void dsh(COmegaNetwork* b, byte uibComPort) => *(byte*)((nint)b + 9) = uibComPort;

    /// <summary>
    /// The baud rate is stored as an int bit for bit; for example, 115200 is written unchanged.
    /// </summary>
    internal static void dsi(COmegaNetwork* b, uint uilBaudRate) => *(int*)((nint)b + 12) = (int)uilBaudRate;

    internal static void dsj(COmegaNetwork* b, ATL.bp* strPhoneNumber) => exn((ATL.bp*)((nint)b + 36), strPhoneNumber);

    internal static void dsk(COmegaNetwork* b, ATL.bp* strModemName) => exn((ATL.bp*)((nint)b + 40), strModemName);

    internal static void dsl(COmegaNetwork* b, ATL.bp* tcpAddress) => exn((ATL.bp*)((nint)b + 48), tcpAddress);

    internal static void dsm(COmegaNetwork* b, ushort tcpPort) => *(ushort*)((nint)b + 52) = tcpPort;

    internal static void dsn(COmegaNetwork* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bSelectAutobaud) => *(bool*)((nint)b + 6) = bSelectAutobaud;

    /// <summary>
    /// The flag at offset 7 is stored before the thread check, so it is kept even when no thread
    /// exists. When a thread does exist, deu receives the same value.
    /// </summary>
    internal static void dso(COmegaNetwork* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bByteSwapIAMs)
    {
        try
        {
            *(bool*)((nint)b + 7) = bByteSwapIAMs;
            uint threadId = (uint)*(int*)((nint)b + 88);
            if (threadId != 0)
            {
                deu(threadId, bByteSwapIAMs);
            }
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    internal static void dsp(COmegaNetwork* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bWirelessConnect) => *(bool*)((nint)b + 8) = bWirelessConnect;

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dsq(COmegaNetwork* b) => 0 != *(byte*)((nint)b + 8);

    /// <summary>
    /// Each negative argument leaves its field as it was, so a caller can change one setting and
    /// pass -1 for the rest. For example, (500, -1, …, -1) updates only offset 16 to 500. Zero is a
    /// valid value and is stored.
    /// </summary>
    internal static void dsr(COmegaNetwork* b, int iPacketDelay, int iNetworkLimit, int iNetworkTimeout, int iRetryCount, int iSpaceErrorRetryLimit, int iHistoryLimit, int iFileTransferLimit, int iInterPacketTimeout, int iFILEOKRetryLimit, int iFILEOKTimeout, int iBackgroundFrequency, int iInterrogationRecordCount)
    {
        try
        {
            if (iPacketDelay >= 0)
            {
                *(int*)((nint)b + 16) = iPacketDelay;
            }
            if (iNetworkLimit >= 0)
            {
                *(int*)((nint)b + 20) = iNetworkLimit;
            }
            if (iNetworkTimeout >= 0)
            {
                *(int*)((nint)b + 24) = iNetworkTimeout;
            }
            if (iRetryCount >= 0)
            {
                *(int*)((nint)b + 28) = iRetryCount;
            }
            if (iSpaceErrorRetryLimit >= 0)
            {
                *(int*)((nint)b + 32) = iSpaceErrorRetryLimit;
            }
            if (iHistoryLimit >= 0)
            {
                *(int*)((nint)b + 60) = iHistoryLimit;
            }
            if (iFileTransferLimit >= 0)
            {
                *(int*)((nint)b + 64) = iFileTransferLimit;
            }
            if (iInterPacketTimeout >= 0)
            {
                *(int*)((nint)b + 68) = iInterPacketTimeout;
            }
            if (iFILEOKRetryLimit >= 0)
            {
                *(int*)((nint)b + 72) = iFILEOKRetryLimit;
            }
            if (iFILEOKTimeout >= 0)
            {
                *(int*)((nint)b + 76) = iFILEOKTimeout;
            }
            if (iBackgroundFrequency >= 0)
            {
                *(int*)((nint)b + 80) = iBackgroundFrequency;
            }
            if (iInterrogationRecordCount >= 0)
            {
                *(int*)((nint)b + 84) = iInterrogationRecordCount;
            }
            // esh receives the current retry count (28), network timeout (24), space error retry
            // limit (32) and inter-packet timeout (68). These are read after the updates, so it
            // gets stored values even for arguments that were skipped.
            esh(*(int*)((nint)b + 28), *(int*)((nint)b + 24), *(int*)((nint)b + 32), *(int*)((nint)b + 68));
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// dss and dst read back offsets 80 and 84, which dsr writes only when given a non-negative
    /// value.
    /// </summary>
    internal static int dss(COmegaNetwork* b) => *(int*)((nint)b + 80);

    internal static int dst(COmegaNetwork* b) => *(int*)((nint)b + 84);

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dsx(COmegaNetwork* b) => 0 != *(byte*)((nint)b + 4);

    /// <summary>
    /// Calls ebg on both response lists, the one at 236 that dxd drains and the one at 300 that dxi
    /// drains.
    /// </summary>
    internal static void dtb(COmegaNetwork* b)
    {
        try
        {
            ebg((COmegaRsps*)((nint)b + 236));
            ebg((COmegaRsps*)((nint)b + 300));
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// dtf, dth and dts differ only in the ENUM_NODE_INFO_REQUEST_TYPE they pass to dvx.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dtf(COmegaNetwork* b, CSysProcAddress* cSpaAddr)
    {
        byte result;
        try
        {
            result = (byte)(dvx(b, cSpaAddr, ENUM_NODE_INFO_REQUEST_TYPE.NODE_INFO_DISPLAY) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dth(COmegaNetwork* b, CSysProcAddress* cSpaAddr)
    {
        byte result;
        try
        {
            result = (byte)(dvx(b, cSpaAddr, ENUM_NODE_INFO_REQUEST_TYPE.NODE_INFO_VALIDATE) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// dtk and dto forward the domain, subnet, ATL.bp and key unchanged to dtj, choosing DISPLAY or
    /// VALIDATE respectively.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dtk(COmegaNetwork* b, uint uiDomain, uint uiSubnet, ATL.bp* strNeuronID, uint uiValidateKey)
    {
        byte result;
        try
        {
            result = (byte)(dtj(b, uiDomain, uiSubnet, strNeuronID, ENUM_NODE_INFO_REQUEST_TYPE.NODE_INFO_DISPLAY, uiValidateKey) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dto(COmegaNetwork* b, uint uiDomain, uint uiSubnet, ATL.bp* strNeuronID, uint uiValidateKey)
    {
        byte result;
        try
        {
            result = (byte)(dtj(b, uiDomain, uiSubnet, strNeuronID, ENUM_NODE_INFO_REQUEST_TYPE.NODE_INFO_VALIDATE, uiValidateKey) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// dtq, dtv and dtw all call dtx and differ only in the literal they pass: 4, 1 and 2
    /// respectively.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dtq(COmegaNetwork* b, uint uiDomain, uint uiSubnet, ATL.bp* strNeuronID, uint uiValidateKey)
    {
        byte result;
        try
        {
            result = (byte)(dtx(b, uiDomain, uiSubnet, strNeuronID, 4, uiValidateKey) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// There is no try/catch here, so an exception from dvx reaches the caller without being
    /// logged.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dts(COmegaNetwork* b, CSysProcAddress* cSpaAddr) => dvx(b, cSpaAddr, ENUM_NODE_INFO_REQUEST_TYPE.NODE_INFO_WINK);

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dtv(COmegaNetwork* b, uint uiDomain, uint uiSubnet, ATL.bp* strNeuronID, uint uiValidateKey)
    {
        byte result;
        try
        {
            result = (byte)(dtx(b, uiDomain, uiSubnet, strNeuronID, 1, uiValidateKey) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dtw(COmegaNetwork* b, uint uiDomain, uint uiSubnet, ATL.bp* strNeuronID, uint uiValidateKey)
    {
        byte result;
        try
        {
            result = (byte)(dtx(b, uiDomain, uiSubnet, strNeuronID, 2, uiValidateKey) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// due, dug and dui call dvy with 1u, 2u and 5u. Only dui passes through its own byte argument;
    /// the other two pass 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool due(COmegaNetwork* b, CSysProcAddress* cSpaAddr)
    {
        byte result;
        try
        {
            result = (byte)(dvy(b, cSpaAddr, 1u, 0) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dug(COmegaNetwork* b, CSysProcAddress* cSpaAddr)
    {
        byte result;
        try
        {
            result = (byte)(dvy(b, cSpaAddr, 2u, 0) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dui(COmegaNetwork* b, CSysProcAddress* cSpaAddr, byte __unnamed001)
    {
        byte result;
        try
        {
            result = (byte)(dvy(b, cSpaAddr, 5u, __unnamed001) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// Turns strFile into two values, fci's result as a pointer and fch's result as a uint, and
    /// forwards them to the five-argument dun overload.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dun(COmegaNetwork* b, CSysProcAddress* cSpaAddr, int iFileID, ATL.ey* strFile)
    {
        byte result;
        try
        {
            result = (byte)(dun(b, cSpaAddr, iFileID, (void*)fci((ATL.ez*)strFile), (uint)fch((ATL.ez*)strFile)) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// dux and duy both send DATA_LOG_LOG_SNAPSHOT, through dwb and dwc. duy also passes pbPending,
    /// so dwc can report back through it.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dux(COmegaNetwork* b, CSysProcAddress* cSpaAddr, ATL.COleDateTime* odtNodeStartTime, uint uiCount)
    {
        byte result;
        try
        {
            result = (byte)(dwb(b, cSpaAddr, ENUM_DB_REQUEST_TYPE.DATA_LOG_LOG_SNAPSHOT, odtNodeStartTime, uiCount) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool duy(COmegaNetwork* b, CSysProcAddress* cSpaAddr, COmegaFileID* cDataFile, ATL.COleDateTime* odtEndTime, bool* pbPending)
    {
        byte result;
        try
        {
            result = (byte)(dwc(b, cSpaAddr, ENUM_DB_REQUEST_TYPE.DATA_LOG_LOG_SNAPSHOT, cDataFile, odtEndTime, pbPending) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// Forwards all four values unchanged to dvz.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dvn(COmegaNetwork* b, uint uiDomain, uint uiSubnet, uint uiNode, int iNumberExpected)
    {
        byte result;
        try
        {
            result = (byte)(dvz(b, uiDomain, uiSubnet, uiNode, iNumberExpected) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// dwa receives 0u as its third argument, between uiDomain and uilKey.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dvp(COmegaNetwork* b, uint uiDomain, uint uilKey, int iTimeout, int iNumberExpected)
    {
        byte result;
        try
        {
            result = (byte)(dwa(b, uiDomain, 0u, uilKey, iTimeout, iNumberExpected) ? 1 : 0);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// Returns false without logging when the thread id is zero, unlike dsg.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dwd(COmegaNetwork* b)
    {
        byte result;
        try
        {
            uint threadId = (uint)*(int*)((nint)b + 88);
            if (threadId != 0)
            {
                result = (byte)(dfy(threadId) ? 1 : 0);
            }
            else
            {
                result = 0;
            }
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
        return result != 0;
    }

    /// <summary>
    /// The network block b is not used; the flag goes straight to eek.
    /// </summary>
    internal static void dwe(COmegaNetwork* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisplay)
    {
        try
        {
            eek(bDisplay);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The network block b is not used; eei stores dwThreadId and uiMsg in bkm.
    /// </summary>
    internal static void dwf(COmegaNetwork* b, uint dwThreadId, uint uiMsg)
    {
        try
        {
            eei(dwThreadId, uiMsg);
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Repeatedly takes a response matching eau()'s runtime class from the list at offset 236 and
    /// appends it to the caller's list. The loop stops at the first null from ebm, so an empty list
    /// adds nothing.
    /// </summary>
    internal static void dxd(COmegaNetwork* b, COmegaRsps** m_pResponseList)
    {
        try
        {
            COmegaRsp* response;
            while (true)
            {
                response = ebm((COmegaRsps*)((nint)b + 236), eau());
                if (response == null)
                {
                    break;
                }
                // m_pResponseList is dereferenced as an int and that value is handed to ebf, so
                // the caller's list pointer must already be set.
                ebf(*(int*)m_pResponseList, response);
            }
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Same loop as dxd, but it drains the list at offset 300 into the list that m_pCorruptList
    /// points to.
    /// </summary>
    internal static void dxi(COmegaNetwork* b, COmegaRsps** m_pCorruptList)
    {
        try
        {
            COmegaRsp* response;
            while (true)
            {
                response = ebm((COmegaRsps*)((nint)b + 300), eau());
                if (response == null)
                {
                    break;
                }
                ebf(*(int*)m_pCorruptList, response);
            }
        }
        catch (Exception ex)
        {
            Utility.Logger.LogError(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Copies the int at offset 4 of the parameters into offset 244 of the command. Those are the
    /// last four of the 248 bytes that eai allocates for a CRequestBankSwitchCmd.
    /// </summary>
    internal static void dzc(e.BankSwitchParameters* b, CRequestBankSwitchCmd* cmd) => *(int*)((nint)cmd + 244) = *(int*)((nint)b + 4);

    /// <summary>
    /// dzd and dzj both copy the byte at offset 20 of the response into the parameters block, at
    /// offset 8 and 4 respectively.
    /// </summary>
    internal static void dzd(e.BankSwitchParameters* b, CRequestBankSwitchRsp* rsp) => *(byte*)((nint)b + 8) = *(byte*)((nint)rsp + 20);

    internal static void dzj(e.CloneParameters* b, CRequestCloneInstallRsp* rsp) => *(byte*)((nint)b + 4) = *(byte*)((nint)rsp + 20);

    internal static void dzo(e.CreateCloneParameters* b, CRequestCreateCloneCmd* A_0)
    {
    }

    /// <summary>
    /// The six runtime-class getters for jw, jv and ju ignore b and return cev/cem, ccv/ccl and
    /// can/cad.
    /// </summary>
    internal static CRuntimeClass* dzu(COmegaNetwork.jw* b) => cev();

    internal static CRuntimeClass* dzv(COmegaNetwork.jw* b) => cem();

    /// <summary>
    /// Allocates 0xF4, which is 244 bytes, through dlg and constructs a CRequestCreateCloneCmd in
    /// place with ceo. A null from dlg yields a null result without calling the constructor.
    /// </summary>
    internal static COmegaCmd* dzw(COmegaNetwork.jw* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool logEnabled)
    {
        void* mem = dlg(0xF4u);
        bool initialized = false;
        CRequestCreateCloneCmd* v;
        try
        {
            if (mem != null)
            {
                v = ceo((CRequestCreateCloneCmd*)mem, logEnabled);
                // initialized is set only after ceo returns. If ceo throws, the flag stays false
                // and the finally block releases mem.
                initialized = true;
            }
            else
            {
                v = null;
                initialized = true;
            }
        }
        finally
        {
            if (!initialized)
            {
                // Runs only on the exception path and passes dlh together with the raw block to
                // ___CxxCallUnwindDelDtor. Once construction has succeeded, the object belongs to
                // the caller.
                ___CxxCallUnwindDelDtor(&dlh, mem);
            }
        }
        return (COmegaCmd*)v;
    }

    internal static CRuntimeClass* eaa(COmegaNetwork.jv* b) => ccv();

    internal static CRuntimeClass* eab(COmegaNetwork.jv* b) => ccl();

    internal static COmegaCmd* eac(COmegaNetwork.jv* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool logEnabled)
    {
        // 0xF8 is 248 bytes, constructed with ccn; otherwise this follows the same null and unwind
        // handling as dzw.
        void* mem = dlg(0xF8u);
        bool initialized = false;
        CRequestCloneInstallCmd* v;
        try
        {
            if (mem != null)
            {
                v = ccn((CRequestCloneInstallCmd*)mem, logEnabled);
                initialized = true;
            }
            else
            {
                v = null;
                initialized = true;
            }
        }
        finally
        {
            if (!initialized)
            {
                ___CxxCallUnwindDelDtor(&dlh, mem);
            }
        }
        return (COmegaCmd*)v;
    }

    internal static CRuntimeClass* eag(COmegaNetwork.ju* b) => can();

    internal static CRuntimeClass* eah(COmegaNetwork.ju* b) => cad();

    internal static COmegaCmd* eai(COmegaNetwork.ju* b, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool logEnabled)
    {
        // Also 248 bytes, constructed with caf. dzc later fills the int at offset 244 of this
        // block.
        void* mem = dlg(0xF8u);
        bool initialized = false;
        CRequestBankSwitchCmd* v;
        try
        {
            if (mem != null)
            {
                v = caf((CRequestBankSwitchCmd*)mem, logEnabled);
                initialized = true;
            }
            else
            {
                v = null;
                initialized = true;
            }
        }
        finally
        {
            if (!initialized)
            {
                ___CxxCallUnwindDelDtor(&dlh, mem);
            }
        }
        return (COmegaCmd*)v;
    }

    /// <summary>
    /// Treats the first int at b as a GCHandle and replaces that handle's target with the boxed
    /// enum value. The handle itself stays the same, so every holder of that handle sees the new
    /// value.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static jx* eal(jx* b, LorsaNor.ENUM_SYS_PROC_TYPE_EX t)
    {
        var gch = new System.IntPtr(*(int*)b);
        var gcHandle = (System.Runtime.InteropServices.GCHandle)gch;
        gcHandle.Target = t;
        return b;
    }

    internal static ex* cda(ex* b, ex* r)
    {
        // The value is read from r before b is written, so passing the same block as b and r still
        // works.
        LorsaNor.ENUM_SUB_QUAL value = ccz(r);
        var gch = new System.IntPtr(*(int*)b);
        var gcHandle = (System.Runtime.InteropServices.GCHandle)gch;
        gcHandle.Target = value;
        return b;
    }

    /// <summary>
    /// Allocates a new GCHandle for r's target and stores it in b. Afterwards b and r hold separate
    /// handles to the same object, and retargeting one later does not affect the other.
    /// </summary>
    internal static ex* eam(ex* b, ex* r)
    {
        var gch = new System.IntPtr(*(int*)r);
        var gcHandle = (System.Runtime.InteropServices.GCHandle)gch;
        var overwritten = (nint)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)b = (int)overwritten;
        return b;
    }

    internal static ew* cdd(ew* b, ew* r)
    {
        // Same pattern as cda, reading the value through cdc.
        LorsaNor.ENUM_PRIMARY_QUAL value = cdc(r);
        var gch = new System.IntPtr(*(int*)b);
        var gcHandle = (System.Runtime.InteropServices.GCHandle)gch;
        gcHandle.Target = value;
        return b;
    }

    /// <summary>
    /// Same as eam for ew: b ends up with its own new handle to r's target.
    /// </summary>
    internal static ew* ean(ew* b, ew* r)
    {
        var gch = new System.IntPtr(*(int*)r);
        var gcHandle = (System.Runtime.InteropServices.GCHandle)gch;
        var overwritten = (nint)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)b = (int)overwritten;
        return b;
    }

    /// <summary>
    /// eat and eaz both return fcf().
    /// </summary>
    internal static CRuntimeClass* eat() => fcf();

    /// <summary>
    /// Returning early when the two pointers are equal avoids copying a block onto itself.
    /// </summary>
    internal static COmegaRsp* eay(COmegaRsp* b, COmegaRsp* cAddr)
    {
        if ((nint)cAddr == (nint)b)
        {
            return b;
        }
        // Copies the COmegaAddress at offset 8 through dcp and the byte at offset 4. The first
        // four bytes of b are left as they are.
        dcp((COmegaAddress*)((nint)b + 8), (COmegaAddress*)((nint)cAddr + 8));
        *(byte*)((nint)b + 4) = *(byte*)((nint)cAddr + 4);
        return b;
    }

    internal static CRuntimeClass* eaz() => fcf();

    internal static void ebo(ef* b)
    {
        ef.CNode* item = (ef.CNode*)*(int*)((nint)b + 4);
        if (item != null)
        {
            do
            {
                item = (ef.CNode*)*(int*)item;
            }
            while (item != null);
        }
        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 8) = 0;
        *(int*)((nint)b + 4) = 0;
        // The value at offset 20 goes to fbe and is then zeroed, so a second call passes 0 to fbe.
        // Offsets 4, 8, 12 and 16 are cleared first.
        fbe(*(int*)((nint)b + 20));
        *(int*)((nint)b + 20) = 0;
    }

    /// <summary>
    /// Moves nCount four-byte pointers between the archive and pElements, in chunks. A null array
    /// is accepted only when nCount is 0.
    /// </summary>
    internal static void ebu(CArchive* ar, COmegaRsp** pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        // Bit 0 of the int at offset 24 of the archive picks the branch. When it is clear, the
        // chunks go to fbc; when it is set, they go to fbb and the returned length is checked.
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            var remaining = (uint)nCount;
            var ptr = pElements;
            if ((uint)nCount > 0)
            {
                do
                {
                    // Each chunk is capped at 0x1FFFFFFF elements, so chunk * 4 stays at or below
                    // 0x7FFFFFFC and fits an int. For example, nCount 3 gives a single chunk of 12
                    // bytes.
                    int chunkInt = (remaining >= 0x1FFFFFFF) ? 0x1FFFFFFF : (int)remaining;
                    uint chunk = (uint)chunkInt;
                    fbc(ar, ptr, chunk * 4);
                    remaining -= chunk;
                    ptr = (COmegaRsp**)((int)(chunk * 4) + (nint)ptr);
                }
                while (remaining > 0);
            }
            return;
        }
        var remaining2 = (uint)nCount;
        var ptr2 = pElements;
        if ((uint)nCount > 0)
        {
            do
            {
                int chunkInt = (remaining2 >= 0x1FFFFFFF) ? 0x1FFFFFFF : (int)remaining2;
                uint chunk = (uint)chunkInt;
                uint bytes = chunk * 4;
                // If fbb returns fewer bytes than requested, AfxThrowArchiveException(3, 0) is
                // raised and the loop stops.
                if (fbb(ar, ptr2, bytes) != bytes)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining2 -= chunk;
                ptr2 = (COmegaRsp**)((int)(chunk * 4) + (nint)ptr2);
            }
            while (remaining2 > 0);
        }
    }

    internal static CRuntimeClass* ebw() => dlj();

    internal static CRuntimeClass* ecd() => eau();

    /// <summary>
    /// ech and eci read and write the byte at offset 20 of a COutputStateRsp.
    /// </summary>
    internal static byte ech(COutputStateRsp* b) => *(byte*)((nint)b + 20);

    internal static void eci(COutputStateRsp* b, byte uiwLogicalState) => *(byte*)((nint)b + 20) = uiwLogicalState;

    internal static CRuntimeClass* eck() => dlj();

    /// <summary>
    /// ecp and ecr forward to dnc and dne with the codes 135 and 136, passing the key or the pIAM
    /// pointer through unchanged.
    /// </summary>
    internal static void ecp(CParameterConfigCmd* b, ushort uiwKey) => dnc((COmegaCmd*)b, 135, uiwKey);

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ecr(CParameterConfigCmd* b, ELNONO_AppMsg* pIAM) => dne((COmegaCmd*)b, 136, pIAM);

    internal static CRuntimeClass* ecu() => eau();

    internal static CRuntimeClass* edb() => dlj();

    /// <summary>
    /// The echo data round-trips through an int bit for bit. For example, 0xFFFFFFFF is stored as
    /// -1 and edh returns 4294967295.
    /// </summary>
    internal static void edg(CRequestPingInfoCmd* b, uint uilEchoData) => *(int*)((nint)b + 244) = (int)uilEchoData;

    internal static uint edh(CRequestPingInfoCmd* b) => (uint)(*(int*)((nint)b + 244));

    internal static CRuntimeClass* edk() => eau();

    /// <summary>
    /// The response keeps its echo data at offset 20, while the command keeps it at 244.
    /// </summary>
    internal static uint edo(CRequestPingInfoRsp* b) => (uint)(*(int*)((nint)b + 20));

    internal static void edp(CRequestPingInfoRsp* b, uint uilEchoData) => *(int*)((nint)b + 20) = (int)uilEchoData;

    internal static CRuntimeClass* edr() => dlj();

    internal static CRuntimeClass* edy() => eau();

    /// <summary>
    /// Stores the thread id and message at offsets 180 and 184 of bkm. When bkm is null, nothing is
    /// recorded.
    /// </summary>
    internal static void eei(uint dwThreadId, uint uiMsg)
    {
        if (bkm != null)
        {
            *(int*)((nint)bkm + 180) = (int)dwThreadId;
            *(int*)((nint)bkm + 184) = (int)uiMsg;
        }
    }

    /// <summary>
    /// Zeroes the same two fields that eei sets, again only when bkm is non-null.
    /// </summary>
    internal static void eej()
    {
        if (bkm != null)
        {
            *(int*)((nint)bkm + 180) = 0;
            *(int*)((nint)bkm + 184) = 0;
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool eel()
    {
        // Returns true only when bkm is set and bit 0x10000000 of fbp's result for bkm is set.
        if (bkm != null && (fbp((CWnd*)bkm) & 0x10000000) != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Passes the dialog, cast to CMLBaseDialog, to fbx together with pDX.
    /// </summary>
    internal static void een(CPromptHistoryDlg* b, CDataExchange* pDX) => fbx((CMLBaseDialog*)b, pDX);

    /// <summary>
    /// Ignores b and returns whatever eep() returns.
    /// </summary>
    internal static AFX_MSGMAP* eeo(CPromptHistoryDlg* b) => eep();
}
