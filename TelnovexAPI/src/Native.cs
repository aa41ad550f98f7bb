// The native half of the mixed TelnovexAPI assembly, as far as the managed files that are built
// call it (Module1.cs itself, whose externs bind to that half, is left out of the build). The
// database factory is written for real over LorsaNor.Database; the native classes of graphs,
// printing, device dialogs and site managers don't exist here: they are opaque records that
// nothing creates, so their handles stay empty and a job that needs one fails there.
// Reference blocks keep the count at offset 0 and the object pointer at offset 4, as the handle
// classes read them; blocks get room for the 8-byte pointers of a 64-bit process.
using System;
using System.Runtime.InteropServices;
using LorsaNor;

/// <summary>The data-source factory: a handle to the LorsaNor database it opens.</summary>
public struct FLDCFactory { internal IntPtr database; }

public struct FactoryRefBlock { }
public struct SettingsRefBlock { }
public struct OptionsRefBlock { }
public struct PlotRefBlock { }
public struct RefCounter { }
public struct CSettings { }
public struct COptions { }
public struct CPlot { }
public struct Application { }
public struct NativeString { }
public struct COmegaSiteMgr { }
public struct CommParamsCallback { }
public struct CSiteMgr { }
public struct ConnectionDlgCallback { }
public struct InterrogateParamsCB { }
public struct OmegaConnectionDlgCB { }
public struct OmegaInterrogateDlgCB { }
public struct OmegaSiteApplyCB { }
public struct PreOmegaInterrogateDlgCB { }
public struct PreOmegaSiteApplyCB { }
public struct WirelessDialogCB { }
public struct HDC__ { }
public struct CRect { public int left, top, right, bottom; }
public struct tagPDW { }

public unsafe struct RefCounterBlock { public int dwRef; public COmegaSiteMgr* pObject; }
public unsafe struct CallbackRefCounterBlock { public int dwRef; public CommParamsCallback* pObject; }
public unsafe struct CSiteMgrRefCounter { public int count; public void* ptr; }
public unsafe struct ConnectionDlgCallbackRefCounter { public int count; public void* ptr; }
public unsafe struct InterrogateParamsCBRefCounter { public int count; public void* ptr; }
public unsafe struct OmegaConnectionDlgCBRefCounter { public int count; public void* ptr; }
public unsafe struct OmegaInterrogateDlgCBRefCounter { public int count; public void* ptr; }
public unsafe struct OmegaSiteApplyCBRefCounter { public int count; public void* ptr; }
public unsafe struct PreOmegaInterrogateDlgCBRefCounter { public int count; public void* ptr; }
public unsafe struct PreOmegaSiteApplyCBRefCounter { public int count; public void* ptr; }
public unsafe struct WirelessDialogCBRefCounter { public int count; public void* ptr; }

internal unsafe partial class Module1
{
    internal static void* AllocateNative(uint size)
    {
        byte* block = (byte*)Marshal.AllocHGlobal((int)size + 8);
        for (uint i = 0; i < size + 8; i++)
            block[i] = 0;
        return block;
    }

    internal static void delete(void* block, uint size)
    {
        if (block != null)
            Marshal.FreeHGlobal((IntPtr)block);
    }

    internal static void FreeMemory(uint address) { }

    /// <summary>Drops one reference of a block; true when it was the last (the block is freed).</summary>
    internal static bool DropReference(void* block)
    {
        if (block == null || --*(int*)block != 0)
            return false;
        delete(block, 8u);
        return true;
    }

    internal static FLDCFactory* ConstructFactory(string connectString)
    {
        FLDCFactory* factory = (FLDCFactory*)AllocateNative((uint)sizeof(FLDCFactory));
        factory->database = GCHandle.ToIntPtr(GCHandle.Alloc(new LorsaNor.Database(connectString)));
        return factory;
    }

    internal static void DestroyFactory(FLDCFactory* factory)
    {
        GCHandle handle = GCHandle.FromIntPtr(factory->database);
        ((IDatabase)handle.Target).Dispose();
        handle.Free();
        delete(factory, (uint)sizeof(FLDCFactory));
    }

    internal static IDatabase FactoryGetDatabase(FLDCFactory* factory)
    {
        return (IDatabase)GCHandle.FromIntPtr(factory->database).Target;
    }

    internal static void OpenDatabase(FLDCFactory* factory) { FactoryGetDatabase(factory).Open(); }

    internal static void CloseDatabase(FLDCFactory* factory) { FactoryGetDatabase(factory).Close(); }

    internal static bool IsDatabaseConnected(FLDCFactory* factory) { return FactoryGetDatabase(factory).IsOpen; }

    internal static CSettings* ConstructSettings(CSettings* settings) { return settings; }

    internal static void ReleaseSettingsReference(SettingsRefBlock* block) { DropReference(block); }

    internal static void ReleaseOptionsReference(OptionsRefBlock* block) { DropReference(block); }

    internal static char* GetStringBuffer(NativeString* text) { throw new NullPointerException(); }

    /// <summary>Graph export, printing and data-set calculation ran in the native graph engine.</summary>
    internal static void ExecuteNativeTask(TelnovexAPI.TaskType type, TelnovexAPI.IObjectMetadata metadata, CScheduleTaskEx task)
    {
        throw new NotSupportedException(type + " runs in the native graph engine of TelnovexAPI, which is not in this build.");
    }

    internal static void DestroyNativeObject(NativeObjectReleaser* nativeObject) { }
    internal static void FreeProfileHandle(NativeHandleReleaser* handle) { }
    internal static void FreeDeviceHandle(DeviceHandle* handle) { }
    internal static void FreeDispatchHandle(DispatchHandle* handle) { }
    internal static void FreeNativeHandle(ATL.NativeHandle* handle) { }
    internal static void FreeStringHandle(StringHandle* handle) { }
}

internal static unsafe class NativeHelpers
{
    internal static void DeleteCSiteMgrRefCounter(CSiteMgrRefCounter* block, uint count) { Module1.delete(block, 8u); }
    internal static void ReleaseConnectionDlgCallbackRefCounter(ConnectionDlgCallbackRefCounter* block) { Module1.DropReference(block); }
    internal static void ReleaseInterrogateParamsCBRefCounter(InterrogateParamsCBRefCounter* block) { Module1.DropReference(block); }
    internal static void ReleaseOmegaConnectionDlgCBRefCounter(OmegaConnectionDlgCBRefCounter* block) { Module1.DropReference(block); }
    internal static void ReleaseOmegaInterrogateDlgCBRefCounter(OmegaInterrogateDlgCBRefCounter* block) { Module1.DropReference(block); }
    internal static void ReleaseOmegaSiteApplyCBRefCounter(OmegaSiteApplyCBRefCounter* block) { Module1.DropReference(block); }
    internal static void ReleasePreOmegaInterrogateDlgCBRefCounter(PreOmegaInterrogateDlgCBRefCounter* block) { Module1.DropReference(block); }
    internal static void ReleasePreOmegaSiteApplyCBRefCounter(PreOmegaSiteApplyCBRefCounter* block) { Module1.DropReference(block); }
    internal static void ReleaseWirelessDialogCBRefCounter(WirelessDialogCBRefCounter* block) { Module1.DropReference(block); }
}

// The last reference of a handle destroys its native object; only the factory has one here.
public sealed unsafe partial class FactoryHandle
{
    private void DeleteReference()
    {
        FLDCFactory* factory = m_pRefCounter != null ? *(FLDCFactory**)((byte*)m_pRefCounter + 4) : null;
        if (Module1.DropReference(m_pRefCounter))
            Module1.DestroyFactory(factory);
        m_pRefCounter = null;
    }
}

public sealed unsafe partial class SettingsHandle { private void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed unsafe partial class OptionsHandle { private void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed unsafe partial class PlotHandle { private void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class RefCountedPointer { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed unsafe partial class OmegaSiteManagerPtr { private void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed unsafe partial class CommParamsCallbackPtr { private void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class CSiteMgrPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class ConnectionDlgCallbackPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class InterrogateParamsCBPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class OmegaConnectionDlgCBPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class OmegaInterrogateDlgCBPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class OmegaSiteApplyCBPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class PreOmegaInterrogateDlgCBPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class PreOmegaSiteApplyCBPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }
public sealed partial class WirelessDialogCBPtr { private unsafe void DeleteReference() { Module1.DropReference(m_pRefCounter); m_pRefCounter = null; } }

namespace TelnovexAPI
{
    /// <summary>The kinds of stored graph the native plot reports; none is read here.</summary>
    public enum GraphType { }
}

/// <summary>
/// The native site managers of the field modules (COmegaSiteMgr, CSiteMgr) talk to a device over
/// a serial port or modem through the native half: with no device here every connection fails.
/// </summary>
internal class NativeSiteManager
{
    internal class CommSettings
    {
        private int m_commPort = 1;
        private int m_baudRate = 9600;
        public int GetCommPort() { return m_commPort; }
        public void SetCommPort(int commPort) { m_commPort = commPort; }
        public int GetBaudRate() { return m_baudRate; }
        public void SetBaudRate(int baudRate) { m_baudRate = baudRate; }
    }

    private readonly CommSettings m_commSettings = new CommSettings();
    public CommSettings GetCommSettings() { return m_commSettings; }
    public bool Connect() { return false; }
    public bool Connect(int siteNum) { return false; }
    public bool Disconnect() { return false; }
    public bool Disconnect(int siteNum) { return false; }
    public bool Interrogate() { return false; }
    public bool Interrogate(int siteNum) { return false; }
}

/// <summary>The application context of the native half: the site number of the open connection.</summary>
internal class NativeApplication { public int m_nSiteNum; }

public sealed unsafe partial class OmegaSiteManagerPtr
{
    private readonly NativeSiteManager m_target = new NativeSiteManager();
    internal NativeSiteManager Target { get { return m_target; } }
}

public sealed partial class CSiteMgrPtr
{
    private readonly NativeSiteManager m_target = new NativeSiteManager();
    internal NativeSiteManager Target { get { return m_target; } }
}

public sealed partial class RefCountedPointer
{
    private static readonly NativeApplication s_application = new NativeApplication();
    internal NativeApplication Target { get { return s_application; } }
}

public sealed unsafe partial class SettingsHandle
{
    public SettingsHandle(CSettings* settings)
    {
        m_pRefCounter = (SettingsRefBlock*)Module1.AllocateNative(8u);
        *(int*)m_pRefCounter = 1;
        *(CSettings**)((byte*)m_pRefCounter + 4) = settings;
    }
}

public sealed unsafe partial class PlotHandle
{
    public PlotHandle() { m_pRefCounter = null; }
}
