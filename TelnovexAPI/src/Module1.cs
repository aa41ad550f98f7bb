/*
 * Connects managed code to a native layer through one static class. It declares the native entry
 * points and keeps managed objects reachable from native memory by storing GCHandle values in
 * 32-bit slots. It also forwards callback-object calls to dialog pointers held at fixed offsets
 * inside those objects. Native lifetimes are managed by the Release...Ref methods, which decrement
 * a counter at offset 0 and free the payload at offset 4 and then the block itself. The
 * flow-profile helpers append data to renderer arrays while widening the axis limits, then copy
 * the results into a property block. Module startup and shutdown code keeps encoded, growable
 * exit-callback lists under a counted lock and turns load failures into ModuleLoadException.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;

internal unsafe partial class Module1
{
    /// <summary>
    /// End of the app-domain exit list, one slot past the last registered callback. Like the begin
    /// pointer it is stored in encoded form, so it must pass through DecodePointer before use.
    /// _initatexit_app_domain sets it equal to the begin pointer, and equal pointers mean an empty
    /// list.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw value of the GCHandle that GetManagedHandleValue reads. Null means no handle, and in
    /// that case that method returns null instead of a handle. SetManagedHandleValue sets it to
    /// null before a new value is stored.
    /// </summary>
    [FixedAddressValueType]
    internal static void* ManagedHandleSlot;

    /// <summary>
    /// Nesting count shared by EnterManagedLock and ExitManagedLock. It is reset to 0 when a new
    /// lock object is created, and the object is freed when the count drops back to 0, so every
    /// Enter needs exactly one matching Exit.
    /// </summary>
    [FixedAddressValueType]
    internal static int ManagedLockDepth;

    /// <summary>
    /// Capacity of the app-domain exit list in 4-byte slots, not bytes. It starts at 32 for the
    /// 128-byte buffer, and _atexit_helper raises it each time it reallocates that buffer.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Start of the app-domain exit-list buffer, stored encoded. After decoding both pointers,
    /// _atexit_helper counts the registered callbacks as (end - begin) / 4.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// ResetInterrogateProgress clears this to the zero value of b.Progress. CommProgress,
    /// StatusProgress and LogProgress each have a reset method that works the same way.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress InterrogateProgress;

    /// <summary>
    /// One-shot latch for OnDomainUnload. Interlocked.Exchange sets it to 1, and only the caller
    /// that saw the previous value 0 runs the exit callback. Concurrent or repeated unload events
    /// therefore run it at most once, until ResetExitCallbackFlag clears the latch.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitCallbackFlag;

    [FixedAddressValueType]
    internal static b.Progress CommProgress;

    /// <summary>
    /// OnDomainUnload does nothing while this is 0. It then returns without touching
    /// ExitCallbackFlag, the module count or the exit callback.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitCallbackArmed;

    [FixedAddressValueType]
    internal static b.Progress StatusProgress;

    [FixedAddressValueType]
    internal static bool ManagedStateFlag;

    [FixedAddressValueType]
    internal static b.Progress LogProgress;

    /// <summary>
    /// EncodePointer and DecodePointer are the Windows pointer-encoding pair. The exit-list begin
    /// and end fields are written here only through EncodePointer or copied from an encoded value,
    /// so any reader must decode them before dereferencing.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern void* DecodePointer(void* _Ptr);

    /// <summary>
    /// _atexit_helper encodes both list pointers again after every append. A reallocation can move
    /// the buffer, so the new begin and end addresses must both be stored back.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// There are four ConstructString overloads, differing only in the source argument: none, a
    /// narrow sbyte* string, another NativeHandle, or a wide char* string. Each takes the
    /// destination as its first argument and returns it, the same this-call shape used by the
    /// Construct... declarations throughout this class.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* ConstructString(ATL.NativeHandle* p0);

    /// <summary>
    /// AllocateAligned calls this when the padded native allocation returns zero, just before its
    /// own null return.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void free(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowMemoryException();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint GetLastError();

    /// <summary>
    /// Sized release, called with a fixed byte count at each call site. The counts seen here are 8
    /// for reference-count blocks, holders and ConnectionDialog; 12 for Omega connection and
    /// pre-interrogate dialogs and some payloads; 4 for the CSettings in ReleaseSettingsRef; 24 to
    /// 40 for callback objects; and 420 for a COptions.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void delete(void* p0, uint p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    /// <summary>
    /// Plain native allocation. OperatorNew uses it unchanged, AllocateFloatBuffer uses it for
    /// requests under 4096 bytes, and AllocateAligned uses it for the padded block that it then
    /// aligns inside.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void* AllocateNative(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseNativeBuffer(void* p0, uint p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxDetectRethrow(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern COmegaNetwork* ConstructOmegaNetwork(COmegaNetwork* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CSettings* ConstructSettings(CSettings* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyCommPorts(CCommPorts* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CCommPorts* ConstructCommPorts(CCommPorts* p0);

    /// <summary>
    /// DeleteOptions calls DestroyOptions before it frees the 420-byte COptions, so the object's
    /// own teardown runs while its memory is still allocated.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyOptions(COptions* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern COptions* ConstructOptions(COptions* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyDevice(CDevice* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CDevice* ConstructDevice(CDevice* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseStringArgument(ATL.NativeHandle* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* ConstructString(ATL.NativeHandle* p0, sbyte* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern char* GetStackStringBuffer(ATL.aj* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* ConstructString(ATL.NativeHandle* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyString(ATL.NativeHandle* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.aj* ConstructStackString(ATL.aj* p0, ATL.IAtlStringMgr* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.IAtlStringMgr* AfxGetStringManager();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyStackString(ATL.aj* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowInvalidArgException();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern char* GetStackStringText(ATL.aj* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* AssignString(ATL.NativeHandle* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void TransactedFileOperation(char* p0, ATL.CAtlTransactionManager* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ArmRecordMessage(CARM* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FactoryIsReady(FLDCFactory* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern cy* FactoryGetDatabase(FLDCFactory* p0, cy* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int __std_type_info_compare(__std_type_info_data* p0, __std_type_info_data* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool LoadOptions(COptions* p0, std.OwnedPointer* p1, NativeHandleReleaser* p2, [MarshalAs(UnmanagedType.U1)] bool p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.COleDateTimeSpan* ToOleDateTimeSpan(MAOleDateTimeSpan* p0, ATL.COleDateTimeSpan* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetGraphStartTime(NotReallyGraphDoc* p0, ATL.COleDateTime p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetGraphTimeSpan(NotReallyGraphDoc* p0, ATL.COleDateTimeSpan p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetGraphTitle(NotReallyGraphDoc* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CPlot* GetGraphPlot(NotReallyGraphDoc* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetGraphDatabase(NotReallyGraphDoc* p0, ck* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void LoadGraphData(NotReallyGraphDoc* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DeletePlot(CPlot* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyGraphDoc(NotReallyGraphDoc* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern NotReallyGraphDoc* ConstructGraphDoc(NotReallyGraphDoc* p0, NativeHandleReleaser* p1, std.OwnedPointer* p2, COptions* p3, CPlot* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* AssignString(ATL.NativeHandle* p0, ATL.NativeHandle* p1);

    /// <summary>
    /// The settings getters GetSettingsMode, GetSettingsFlag and GetSettingsTimeZone are called in
    /// this class only through the CommParams wrappers, and each of those passes false as the bool
    /// argument.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetSettingsMode(CSettings* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetSettingsFlag(CSettings* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetSettingsTimeZone(CSettings* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ConnectionDialogShow(ConnectionDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool ConnectionDialogIsCancelled(ConnectionDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int ConnectionDialogGetResult(ConnectionDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ConnectionDialogSetup(ConnectionDialog* p0, cf* p1, int p2, uint p3, ATL.NativeHandle* p4, ATL.NativeHandle* p5, ATL.NativeHandle* p6, ushort p7, [MarshalAs(UnmanagedType.U1)] bool p8);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ConnectionDialogSetSiteNames(ConnectionDialog* p0, ATL.NativeHandle* p1, ATL.NativeHandle* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ConnectionDialogSetSiteMgr(ConnectionDialog* p0, CSiteMgr* p1);

    /// <summary>
    /// Both callers in this class follow this call with delete(ptr, 8) to release the 8-byte
    /// ConnectionDialog object.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyConnectionDialog(ConnectionDialog* p0);

    /// <summary>
    /// In this class only DisposeConnectionDialog calls this, and it does so before
    /// DestroyConnectionDialog. ReleaseConnectionDialog destroys the dialog without closing it
    /// first.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int CloseConnectionDialog(ConnectionDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ConnectionDialog* ConstructConnectionDialog(ConnectionDialog* p0, std.OwnedPointer* p1, COmegaNetwork* p2, CDevice* p3, COptions* p4, CSettings* p5, IFLStatusBarCallback* p6, IFLLogCallback* p7, IFLTreeCallback* p8, IFLLoadStringCallback* p9);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CDataSourceDesc* ConstructDataSourceDesc(CDataSourceDesc* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CDataSourceDesc* ConstructDataSourceDesc(CDataSourceDesc* p0, ATL.NativeHandle* p1, NativeRefHandle* p2, ATL.NativeHandle* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetDataSourceName(CDataSourceDesc* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetDataSourceLocation(CDataSourceDesc* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyDataSourceDesc(CDataSourceDesc* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyFactory(FLDCFactory* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void CloseFactory(FLDCFactory* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern FLDCFactory* ConstructFactory(FLDCFactory* p0, CDataSourceDesc* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* ConstructString(ATL.NativeHandle* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyCsvExporter(CSVExporter* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ExportCsv(CSVExporter* p0, ATL.NativeHandle* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CSVExporter* ConstructCsvExporter(CSVExporter* p0, NativeHandleReleaser* p1, std.OwnedPointer* p2, CSettings* p3, CPlot* p4, NotReallyGraphDoc* p5, char* p6);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern FLBitmap* ConstructBitmap(FLBitmap* p0, int p1, int p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CRect* GetBitmapRect(FLBitmap* p0, CRect* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CDC* GetBitmapDC(FLBitmap* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SaveBitmap(FLBitmap* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyBitmap(FLBitmap* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyBeamGraphs(CBeamGraphs* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CFlowProfileProp* ConstructFlowProfileProp(CFlowProfileProp* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyFlowProfileProp(CFlowProfileProp* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint ArchiveRead(CArchive* p0, void* p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowArchiveException(int p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ArchiveWrite(CArchive* p0, void* p1, uint p2);

    /// <summary>
    /// SerializeFlowProfile pairs ArchiveReadCount and ArchiveWriteCount so that an element count
    /// travels ahead of the doubles. A loader must read the count first to size the array before
    /// the data arrives.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint ArchiveReadCount(CArchive* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ArchiveWriteCount(CArchive* p0, uint p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OutputNativeText(sbyte* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int DeleteFileW(char* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WriteCorrelationGraphFromWake(NativeHandleReleaser* p0, std.OwnedPointer* p1, CPlot* p2, int p3, int p4, char* p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WriteAmplitudeGraphFromWake(NativeHandleReleaser* p0, std.OwnedPointer* p1, CPlot* p2, int p3, int p4, char* p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WriteVelocityVectorBeamGraphFromWake(NativeHandleReleaser* p0, std.OwnedPointer* p1, CPlot* p2, int p3, int p4, char* p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WriteVelocityBeamGraphFromWake(NativeHandleReleaser* p0, std.OwnedPointer* p1, CPlot* p2, int p3, int p4, char* p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool PlotIsScatter(CPlot* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WriteScatterGraphFromWake(NativeHandleReleaser* p0, std.OwnedPointer* p1, CPlot* p2, COptions* p3, int p4, int p5, char* p6);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool PlotIsTable(CPlot* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ExportTableGraphFromWake(NativeHandleReleaser* p0, std.OwnedPointer* p1, CPlot* p2, COptions* p3, std.em* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WriteTimeSeriesGraphFromWake(NativeHandleReleaser* p0, std.OwnedPointer* p1, CPlot* p2, COptions* p3, int p4, int p5, char* p6);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void* GetCurrentProcess();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint GetProcessId(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint GetTempPathW(uint p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DrawFlowProfile(CRect* p0, eq* p1, eq* p2, CFlowProfileProp* p3, CDC* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WriteBeamGraphs(CBeamGraphs* p0, uint p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CBeamGraphs* ConstructBeamGraphs(CBeamGraphs* p0, NativeHandleReleaser* p1, std.OwnedPointer* p2, CPlot* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void* AllocateMemory(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseNativeBuffer(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int* _errno();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo();

    /// <summary>
    /// Unsized release, used by FreeObject. The fixed-size objects elsewhere in this class use the
    /// sized overload instead.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void delete(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double GetProfileX(CMGDFlowProfile* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double GetProfileY(CMGDFlowProfile* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetProfilePointCount(CMGDFlowProfile* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double GetProfileZ(CMGDFlowProfile* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetProfileLineCount(CMGDFlowProfile* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double GetProfileValue(CMGDFlowProfile* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetProfileType(CMGDFlowProfile* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetProfileSegmentCount(CMGDFlowProfile* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int LoadFlowProfile(CMGDFlowProfile* p0, CMGDDataReading* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyFlowProfile(CMGDFlowProfile* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CMGDFlowProfile* ConstructFlowProfile(CMGDFlowProfile* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double GetReadingValue(CMGDDataReading* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double GetReadingDepth(CMGDDataReading* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetReadingCount(CMGDDataReading* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetReadingBeamCount(CMGDDataReading* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetReadingCellCount(CMGDDataReading* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyDataSetMGD(CDataSetMGD* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CDataSetMGD* ConstructDataSetMGD(CDataSetMGD* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ObArraySetAt(CObArray* p0, int p1, CObject* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ObArrayRemoveAt(CObArray* p0, int p1, int p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyObArray(CObArray* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CObArray* ConstructObArray(CObArray* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* AssignString(ATL.NativeHandle* p0, sbyte* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int PrintDlgW(tagPDW* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FrameLoadLayout(CMLFrame* p0, NativeLayout* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FrameSaveLayout(CMLFrame* p0, NativeLayout* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FrameHasLayout(CMLFrame* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void CloseArchive(CArchive* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyArchive(CArchive* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CArchive* ConstructArchive(CArchive* p0, CFile* p1, uint p2, int p3, void* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyMemFile(CMemFile* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CMemFile* ConstructMemFile(CMemFile* p0, byte* p1, uint p2, uint p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CPlot* ConstructPlot(CPlot* p0, COptions* p1, NativeObjectReleaser* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetStackStringLength(ATL.aj* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool GetSettingsInterrogateFlag(CSettings* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyStr(CStr* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CStr* ConstructStr(CStr* p0);

    /// <summary>
    /// Both helpers that own an OmegaConnectionDialog call this and then delete(dialog, 12).
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyOmegaConnectionDialog(OmegaConnectionDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaConnectionDialogIsCancelled(OmegaConnectionDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OmegaConnectionDialogSetup(OmegaConnectionDialog* p0, cm* p1, cf* p2, int p3, uint p4, ATL.NativeHandle* p5, ATL.NativeHandle* p6, ATL.NativeHandle* p7, ushort p8);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OmegaConnectionDialogShow(OmegaConnectionDialog* p0, COmegaSiteMgr* p1, [MarshalAs(UnmanagedType.U1)] bool p2, [MarshalAs(UnmanagedType.U1)] bool p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern OmegaConnectionDialog* ConstructOmegaConnectionDialog(OmegaConnectionDialog* p0, std.OwnedPointer* p1, COmegaNetwork* p2, CDevice* p3, COptions* p4, CSettings* p5, [MarshalAs(UnmanagedType.U1)] bool p6, CWnd* p7);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetSiteCommPort(COmegaSite* p0, cf* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern cf* GetSiteCommPort(COmegaSite* p0, cf* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetSiteBaudRate(COmegaSite* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetSiteBaudRate(COmegaSite* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetSiteAddress(COmegaSite* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetSiteAddress(COmegaSite* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetSiteName(COmegaSite* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* GetSiteName(COmegaSite* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetSiteDescription(COmegaSite* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* GetSiteDescription(COmegaSite* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern cm* GetSiteNodeName(COmegaSite* p0, cm* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern COmegaSite* GetCurrentOmegaSite(COmegaSiteMgr* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool StackStringIsEmpty(ATL.aj* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern COmegaSiteMgr* ConstructOmegaSiteMgr(COmegaSiteMgr* p0, std.OwnedPointer* p1, IFLStatusBarCallback* p2, IFLLoadStringCallback* p3, IFLCommParamsCallback* p4, IFLLogCallback* p5, IFLMessageBoxCallback* p6, IFLInterrogateDlgCallback* p7, IFLTreeCallback* p8, IFLInterrogateParamsCallback* p9, IFLWLessDlgCallback* p10, IFLLsBrowseDlgCallback* p11, IFLOmegaConnectionDlgCallback* p12, IFLOmegaInterrogateDlgCallback* p13, IFLOmegaSiteApplyCallback* p14);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaSiteMgrConnect(COmegaSiteMgr* p0, COmegaNetwork* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaSiteMgrDisconnect(COmegaSiteMgr* p0, COmegaNetwork* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int LoadStr(CStr* p0, uint p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaSiteMgrIsConnected(COmegaSiteMgr* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern COmegaSite* GetOmegaSite(COmegaSiteMgr* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaSiteMgrInterrogate(COmegaSiteMgr* p0, cm* p1, NativeHandleReleaser* p2, std.OwnedPointer* p3, COmegaNetwork* p4, [MarshalAs(UnmanagedType.U1)] bool p5, [MarshalAs(UnmanagedType.U1)] bool p6, ENUM_ERR* p7, ATL.NativeHandle* p8, ck* p9);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaSiteMgrApply(COmegaSiteMgr* p0, NativeHandleReleaser* p1, std.OwnedPointer* p2, COmegaNetwork* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyOmegaInterrogateDialog(OmegaInterrogateDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaInterrogateDialogAddReadings(OmegaInterrogateDialog* p0, uint p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OmegaInterrogateDialogSetFieldWizardStatus(OmegaInterrogateDialog* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaInterrogateDialogSetStatus(OmegaInterrogateDialog* p0, uint p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OmegaInterrogateDialogSetSiteName(OmegaInterrogateDialog* p0, ATL.NativeHandle* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OmegaInterrogateDialogSetSiteMgr(OmegaInterrogateDialog* p0, COmegaSiteMgr* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool OmegaInterrogateDialogIsInterrogating(OmegaInterrogateDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern OmegaInterrogateDialog* ConstructOmegaInterrogateDialog(OmegaInterrogateDialog* p0, std.OwnedPointer* p1, COmegaNetwork* p2, CDevice* p3, CWnd* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* OmegaSiteApplyDialogGetAccessText(OmegaSiteApplyDialog* p0, ATL.NativeHandle* p1, CSysProc* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OmegaSiteApplyDialogSetAccessType(OmegaSiteApplyDialog* p0, CSysProc* p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OmegaSiteApplyDialogEnableTimeDate(OmegaSiteApplyDialog* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void OmegaSiteApplyDialogShowTimeZone(OmegaSiteApplyDialog* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyOmegaSiteApplyDialog(OmegaSiteApplyDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern OmegaSiteApplyDialog* ConstructOmegaSiteApplyDialog(OmegaSiteApplyDialog* p0, std.OwnedPointer* p1, COmegaNetwork* p2, COmegaSiteMgr* p3, CDevice* p4, COptions* p5, CSettings* p6, uint p7, ATL.NativeHandle* p8, CWnd* p9);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetDeviceName(CDeviceDef* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* GetDeviceName(CDeviceDef* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetDeviceModel(CDeviceDef* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ATL.NativeHandle* GetDeviceModel(CDeviceDef* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetDeviceCommPort(CDeviceDef* p0, cf* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern cf* GetDeviceCommPort(CDeviceDef* p0, cf* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetDeviceBaudRate(CDeviceDef* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetDeviceBaudRate(CDeviceDef* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetDeviceType(CDeviceDef* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetDeviceType(CDeviceDef* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern am* GetDeviceId(CDeviceDef* p0, am* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CDeviceDef* GetSiteDeviceDef(CSiteMgr* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void NodeManagerAddNode(COmegaNodeManager* p0, NativeHandleReleaser* p1, an* p2, fq* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern an* NodeManagerFindNode(COmegaNodeManager* p0, an* p1, NativeHandleReleaser* p2, ATL.NativeHandle* p3, an* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyNodeManager(COmegaNodeManager* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern COmegaNodeManager* ConstructNodeManager(COmegaNodeManager* p0, std.OwnedPointer* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroySiteMgr(CSiteMgr* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CSiteMgr* ConstructSiteMgr(CSiteMgr* p0, NativeHandleReleaser* p1, std.OwnedPointer* p2, IFLStatusBarCallback* p3, IFLLoadStringCallback* p4, IFLCommParamsCallback* p5, IFLLogCallback* p6, IFLMessageBoxCallback* p7, IFLConnDlgCallback* p8, IFLInterrogateDlgCallback* p9, IFLMatchDlgCallback* p10, IFLWLessDlgCallback* p11, IFLSiteApplDlgCallback* p12, IFLLsBrowseDlgCallback* p13, IFLProfileCallback* p14);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool SiteMgrConnect(CSiteMgr* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool SiteMgrIsConnected(CSiteMgr* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool SiteMgrInterrogate(CSiteMgr* p0, NativeHandleReleaser* p1, std.OwnedPointer* p2, CDevice* p3, COmegaNetwork* p4, [MarshalAs(UnmanagedType.U1)] bool p5, ENUM_ERR* p6, ATL.NativeHandle* p7);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool SiteMgrApply(CSiteMgr* p0, NativeHandleReleaser* p1, std.OwnedPointer* p2, COmegaNetwork* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyPreInterrogateDialog(PreOmegaInterrogateDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool PreInterrogateDialogDatasetsUploaded(PreOmegaInterrogateDialog* p0, ATL.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool PreInterrogateDialogCancelClicked(PreOmegaInterrogateDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool PreInterrogateDialogSetReadingStatus(PreOmegaInterrogateDialog* p0, [MarshalAs(UnmanagedType.U1)] bool p1, int p2, int p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool PreInterrogateDialogGetPartitionData(PreOmegaInterrogateDialog* p0, CPartitionData* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PreInterrogateDialogGetInterrogateTime(PreOmegaInterrogateDialog* p0, ATL.COleDateTime* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool PreInterrogateDialogIsReading(PreOmegaInterrogateDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PreInterrogateDialogSetSiteNames(PreOmegaInterrogateDialog* p0, ATL.NativeHandle* p1, ATL.NativeHandle* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PreInterrogateDialogSetSiteMgr(PreOmegaInterrogateDialog* p0, CSiteMgr* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern PreOmegaInterrogateDialog* ConstructPreInterrogateDialog(PreOmegaInterrogateDialog* p0, CDevice* p1, COptions* p2, std.OwnedPointer* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyPreSiteApply(PreOmegaSiteApply* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern PreOmegaSiteApply* ConstructPreSiteApply(PreOmegaSiteApply* p0, CSiteMgr* p1, int p2, int p3, CDevice* p4, COmegaNetwork* p5, std.OwnedPointer* p6);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern char* GetStackStringChars(ATL.aj* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PrintFlowProfile(eq* p0, eq* p1, CFlowProfileProp* p2, CDC* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CDC* DCFromHandle(HDC__* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PrintTableGraphFromWake(CDC* p0, CPrintInfo* p1, NativeHandleReleaser* p2, std.OwnedPointer* p3, CPlot* p4, COptions* p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GlobalUnlock(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseStackStringBuffer(ATL.aj* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern HDC__* CreateDCW(char* p0, char* p1, char* p2, _devicemodeW* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void* GlobalLock(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PrintCorrelationGraphFromWake(CDC* p0, CPrintInfo* p1, NativeHandleReleaser* p2, std.OwnedPointer* p3, CPlot* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PrintAmplitudeGraphFromWake(CDC* p0, CPrintInfo* p1, NativeHandleReleaser* p2, std.OwnedPointer* p3, CPlot* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PrintVelocityVectorBeamGraphFromWake(CDC* p0, CPrintInfo* p1, NativeHandleReleaser* p2, std.OwnedPointer* p3, CPlot* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetPlotPrinting(CPlot* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PrintVelocityBeamGraphFromWake(CDC* p0, CPrintInfo* p1, NativeHandleReleaser* p2, std.OwnedPointer* p3, CPlot* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void SetPlotMonochrome(CPlot* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PrintScatterGraphFromWake(CDC* p0, CPrintInfo* p1, NativeHandleReleaser* p2, std.OwnedPointer* p3, CPlot* p4, COptions* p5);

    /// <summary>
    /// EndDoc, EndPage, AbortDoc, StartPage and StartDocW are the Windows print-job calls. A job
    /// needs StartDocW before any StartPage/EndPage pair and ends with EndDoc or AbortDoc. The CDC
    /// wrappers EndDocument to StartPrintDocument near the end of this class lead to them.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int EndDoc(HDC__* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int EndPage(HDC__* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void PrintTimeSeriesGraphFromWake(CDC* p0, CPrintInfo* p1, NativeHandleReleaser* p2, std.OwnedPointer* p3, CPlot* p4, COptions* p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int GetDeviceCaps(HDC__* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyPrintInfo(CPrintInfo* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CPrintInfo* ConstructPrintInfo(CPrintInfo* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int AbortDoc(HDC__* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int StartPage(HDC__* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int StartDocW(HDC__* p0, _DOCINFOW* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int AttachDC(CDC* p0, HDC__* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyDC(CDC* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern CDC* ConstructDC(CDC* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DeleteException(CException* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void ArmRecordTransaction(CARM* p0, ATL.NativeHandle* p1, ATL.NativeHandle* p2, ATL.NativeHandle* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern long _time64(long* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void srand(uint p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void DestroyWirelessDialog(PreOmegaWirelessDialog* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern PreOmegaWirelessDialog* ConstructWirelessDialog(PreOmegaWirelessDialog* p0, CWnd* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool WirelessDialogIsActive(PreOmegaWirelessDialog* p0);

    /// <summary>
    /// Takes the port number as a single byte and the baud rate as a 32-bit value.
    /// SetWirelessComPort forwards both unchanged.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WirelessDialogSetPort(PreOmegaWirelessDialog* p0, byte p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void WirelessDialogSetSiteName(PreOmegaWirelessDialog* p0, ATL.NativeHandle* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// FilterNativeException writes the exception record into the slot returned by
    /// __current_exception and the context record into the slot returned by this call. Both slots
    /// therefore name the filtered exception at the moment terminate is called.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void** __current_exception_context();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void** __current_exception();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Returns a block whose address is a multiple of 32, carved out of a larger native allocation.
    /// The 4 bytes just below the returned address hold the original base address, which is the
    /// only place it is recorded. All address arithmetic treats pointers as 32-bit unsigned values.
    /// </summary>
    internal static void* AllocateAligned(uint _Bytes)
    {
        // Adds 35 bytes of padding: up to 31 are lost when rounding up to a 32-byte boundary, and
        // 4 more hold the base address. For example, a request for 100 bytes allocates 135.
        uint num = _Bytes + 35u;
        // A sum no larger than the request means the addition wrapped past 32 bits. For example,
        // 0xFFFFFFF0 + 35 gives 0x13. The request is then rejected through ThrowBadArrayLength
        // instead of allocating a tiny block.
        if (num <= _Bytes)
        {
            ThrowBadArrayLength();
        }
        uint num2 = (uint)AllocateNative(num);
        if (num2 != 0u)
        {
            // Rounds base + 35 down to a multiple of 32. For example, base 0x1004 gives 0x1027,
            // which masks to 0x1020, and the base is stored at 0x101C. The result is always
            // between base + 4 and base + 35, so both the stored address and the caller's bytes
            // fit inside the allocation.
            uint num3 = (num2 + 35u) & 0xFFFFFFE0u;
            *(int*)((byte*)num3 - 4) = (int)num2;
            return (void*)num3;
        }
        // A zero allocation result goes to the invalid-parameter handler, and the null return
        // follows that call.
        _invalid_parameter_noinfo_noreturn();
        return null;
    }

    /// <summary>
    /// Reads the first 8 bytes of the am block as one 64-bit integer and wraps it in a
    /// LorsaNor.DeviceID. No other part of the block is read.
    /// </summary>
    internal static LorsaNor.DeviceID ConvertFldcID(am* idIn)
    {
        return new LorsaNor.DeviceID(*(long*)idIn);
    }

    /// <summary>
    /// Has no effect: it ignores both the application pointer and the network-error flag.
    /// </summary>
    internal static void Application_ClearConsole(Application* application, [MarshalAs(UnmanagedType.U1)] bool userResolveNetworkErrors)
    {
    }

    /// <summary>
    /// The ck slot holds a 32-bit GCHandle value. This frees that handle and writes 0 back, so the
    /// slot no longer names a freed handle. Converting a zero slot back to a GCHandle throws, so a
    /// second call on the same slot fails instead of freeing anything else. The other Free...Handle
    /// methods follow these same steps for their slot types.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDispatchHandle(ck* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Each cf slot filled by CopyDeviceHandle holds its own handle, so each one needs its own call
    /// here.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDeviceHandle(cf* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Allocates a second, independent GCHandle to the same target as source and stores its value
    /// in target; source is left untouched. Both slots then need FreeDeviceHandle separately.
    /// Whatever target held before is overwritten without being freed, so target must not hold a
    /// live handle.
    /// </summary>
    [SpecialName]
    internal static cf* CopyDeviceHandle(cf* target, cf* source)
    {
        nint value = *(int*)source;
        GCHandle gCHandle = (GCHandle)value;
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeSiteHandle(ci* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeCommHandle(cj* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeLogHandle(ch* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeTreeHandle(cg* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// NoOpFreeStringResult calls this, freeing the cm result whatever the success flag says.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeStringHandle(cm* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Same duplication rule as CopyDeviceHandle: target gets a new handle that keeps the shared
    /// string target alive on its own, and that handle needs its own FreeStringHandle.
    /// </summary>
    [SpecialName]
    internal static cm* CopyStringHandle(cm* target, cm* source)
    {
        nint value = *(int*)source;
        GCHandle gCHandle = (GCHandle)value;
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeLoadStringHandle(cl* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Releases the table referenced at offset 4 of the 8-byte holder, and frees the holder itself
    /// only when bit 0 of flags is set. Flags 1 destroys the table and frees the holder; flags 0
    /// destroys the table and leaves the holder's memory to its owner. The holder pointer is
    /// returned in both cases.
    /// </summary>
    internal static void* DestroyTableHolder(ce* holder, uint flags)
    {
        uint table = (uint)(*(int*)((byte*)holder + 4));
        // A null table pointer skips the destructor call, so a holder that never received a table
        // can still be released.
        if (table != 0u)
        {
            InvokeDeletingDestructor((void*)table, 1u);
        }
        if ((flags & 1u) != 0u)
        {
            delete(holder, 8u);
        }
        return holder;
    }

    /// <summary>
    /// Releases a handle made by CreateProfileHandle or CopyProfileHandle. After this, the slot no
    /// longer keeps the transaction object alive.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeProfileHandle(NativeHandleReleaser* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [SpecialName]
    internal static NativeHandleReleaser* CopyProfileHandle(NativeHandleReleaser* target, NativeHandleReleaser* source)
    {
        nint value = *(int*)source;
        GCHandle gCHandle = (GCHandle)value;
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    /// <summary>
    /// Wraps the transaction in a new normal GCHandle, which keeps it reachable for the garbage
    /// collector even while only the native slot refers to it. The slot must later pass through
    /// FreeProfileHandle, or the transaction is never collected.
    /// </summary>
    internal static NativeHandleReleaser* CreateProfileHandle(NativeHandleReleaser* target, LorsaNor.IDatabaseTransaction transaction)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(transaction);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    /// <summary>
    /// Returns the object behind the cy slot, cast to LorsaNor.IDatabase, without freeing the
    /// handle. A null target gives null, and a target of an unrelated type throws
    /// InvalidCastException. GetDatabaseValue below does exactly the same.
    /// </summary>
    [SecuritySafeCritical]
    internal static LorsaNor.IDatabase GetDatabase(cy* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.IDatabase)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal static LorsaNor.IDatabase GetDatabaseValue(cy* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.IDatabase)gCHandle.Target;
    }

    /// <summary>
    /// Ends the handle that GetDatabase and GetDatabaseValue read. Once the slot has been zeroed,
    /// those readers would convert 0 and throw.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDatabaseHandle(cy* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Frees the buffer referenced at offset 4 through FreeBuffer when that pointer is non-null.
    /// The field keeps its old value after the call.
    /// </summary>
    internal static void ReleaseOwnedPointer(std.OwnedPointer* owner)
    {
        uint buffer = (uint)(*(int*)((byte*)owner + 4));
        if (buffer != 0u)
        {
            FreeBuffer((void*)buffer);
        }
    }

    /// <summary>
    /// Drops one reference from the counter at offset 0. The unsigned test is true only when the
    /// count has just become exactly 0. Going from 2 to 1 frees nothing; going from 1 to 0 frees
    /// the options and then the 8-byte block. A count that falls below 0 reads as a large unsigned
    /// number and frees nothing.
    /// </summary>
    internal static void ReleaseOptionsRef(OptionsRefBlock* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            // The payload is released first because DeleteOptions reads its pointer from offset 4
            // of this block, which must still be allocated at that point.
            DeleteOptions(block);
            delete(block, 8u);
        }
    }

    /// <summary>
    /// Counts down exactly like ReleaseOptionsRef. The difference is that the CSettings at offset 4
    /// is released with delete(…, 4) directly, with no destroy call before it.
    /// </summary>
    internal static void ReleaseSettingsRef(SettingsRefBlock* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            uint settings = (uint)(*(int*)((byte*)block + 4));
            if (settings != 0u)
            {
                delete((void*)settings, 4u);
            }
            delete(block, 8u);
        }
    }

    /// <summary>
    /// Destroys and frees the COptions referenced at offset 4, skipping a null pointer. The block
    /// and its counter are left to the caller, which frees the block right afterwards.
    /// </summary>
    internal static void DeleteOptions(OptionsRefBlock* block)
    {
        uint options = (uint)(*(int*)((byte*)block + 4));
        if (options != 0u)
        {
            COptions* pOptions = (COptions*)options;
            DestroyOptions(pOptions);
            delete(pOptions, 420u);
        }
    }

    /// <summary>
    /// Copy counterpart of FreeDispatchHandle: afterwards the two ck slots hold separate handles to
    /// one target, and each must be freed separately.
    /// </summary>
    [SpecialName]
    internal static ck* CopyDispatchHandle(ck* target, ck* source)
    {
        nint value = *(int*)source;
        GCHandle gCHandle = (GCHandle)value;
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    /// <summary>
    /// The callback object keeps a CSettings pointer at offset 8. This wrapper reads it and asks
    /// for the time zone, and CommParamsGetFlag and CommParamsGetMode below read the same field for
    /// their values.
    /// </summary>
    internal static int CommParamsGetTimeZone(CommParamsCallback* callback)
    {
        return GetSettingsTimeZone((CSettings*)*(int*)((byte*)callback + 8), false);
    }

    internal static int CommParamsGetFlag(CommParamsCallback* callback)
    {
        return GetSettingsFlag((CSettings*)*(int*)((byte*)callback + 8), false);
    }

    internal static int CommParamsGetMode(CommParamsCallback* callback)
    {
        return GetSettingsMode((CSettings*)*(int*)((byte*)callback + 8), false);
    }

    /// <summary>
    /// Closes, destroys and frees the dialog referenced at offset 4 of the callback, then clears
    /// that slot. The slot is read again after CloseConnectionDialog, and that fresh value is what
    /// gets destroyed; a null there skips the destroy. If the slot is empty on entry, nothing
    /// happens at all, including the clearing.
    /// </summary>
    internal static void DisposeConnectionDialog(ConnectionDlgCallback* callback)
    {
        uint dialog = (uint)(*(int*)((byte*)callback + 4));
        if (dialog != 0u)
        {
            CloseConnectionDialog((ConnectionDialog*)dialog);
            ConnectionDialog* ptr = (ConnectionDialog*)*(int*)((byte*)callback + 4);
            if (ptr != null)
            {
                DestroyConnectionDialog(ptr);
                delete(ptr, 8u);
            }
            *(int*)((byte*)callback + 4) = 0;
        }
    }

    /// <summary>
    /// Unlike DisposeConnectionDialog, this skips CloseConnectionDialog and clears the slot even
    /// when it was already null. That makes it usable on a callback that never had a dialog.
    /// </summary>
    internal static void ReleaseConnectionDialog(ConnectionDlgCallback* callback)
    {
        ConnectionDialog* ptr = (ConnectionDialog*)*(int*)((byte*)callback + 4);
        if (ptr != null)
        {
            DestroyConnectionDialog(ptr);
            delete(ptr, 8u);
        }
        *(int*)((byte*)callback + 4) = 0;
    }

    /// <summary>
    /// This wrapper and the Get/Is wrappers below pass the slot at offset 4 straight through
    /// without a null check, so a dialog must exist before they run. HasConnectionDialog reports
    /// whether one does. ShowConnectionDialog is the only wrapper in this group that checks for
    /// itself.
    /// </summary>
    internal static void SetConnectionSiteMgr(ConnectionDlgCallback* callback, CSiteMgr* pSiteMgr)
    {
        ConnectionDialogSetSiteMgr((ConnectionDialog*)*(int*)((byte*)callback + 4), pSiteMgr);
    }

    internal static void SetConnectionSiteNames(ConnectionDlgCallback* callback, ATL.NativeHandle* strSiteName, ATL.NativeHandle* strDeviceModel)
    {
        ConnectionDialogSetSiteNames((ConnectionDialog*)*(int*)((byte*)callback + 4), strSiteName, strDeviceModel);
    }

    internal static int GetConnectionResult(ConnectionDlgCallback* callback)
    {
        return ConnectionDialogGetResult((ConnectionDialog*)*(int*)((byte*)callback + 4));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsConnectionCancelled(ConnectionDlgCallback* callback)
    {
        return ConnectionDialogIsCancelled((ConnectionDialog*)*(int*)((byte*)callback + 4));
    }

    internal static void ShowConnectionDialog(ConnectionDlgCallback* callback)
    {
        uint dialog = (uint)(*(int*)((byte*)callback + 4));
        if (dialog != 0u)
        {
            ConnectionDialogShow((ConnectionDialog*)dialog);
        }
    }

    /// <summary>
    /// True exactly when the slot at offset 4 is non-zero. It reflects only whether a pointer is
    /// stored, which DisposeConnectionDialog and ReleaseConnectionDialog reset to 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasConnectionDialog(ConnectionDlgCallback* callback)
    {
        int result;
        if (*(int*)((byte*)callback + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeRefHandle(NativeRefHandle* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [SpecialName]
    internal static NativeRefHandle* CopyRefHandle(NativeRefHandle* target, NativeRefHandle* source)
    {
        nint value = *(int*)source;
        GCHandle gCHandle = (GCHandle)value;
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    /// <summary>
    /// Counts down like ReleaseOptionsRef. When the count reaches 0, the payload at offset 4 is
    /// freed as a 12-byte object with no destroy call, and then the 8-byte block is freed.
    /// ReleaseBufferRef below follows the same steps for its block type.
    /// </summary>
    internal static void ReleaseCallbackRefs(CallbackRefCounterBlock* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            uint buffer = (uint)(*(int*)((byte*)block + 4));
            if (buffer != 0u)
            {
                delete((void*)buffer, 12u);
            }
            delete(block, 8u);
        }
    }

    /// <summary>
    /// Drops the counter by one. At exactly 0, the payload goes to ReleaseOmegaConnectionDlgCB and
    /// then the 8-byte block is freed; the helper must run first because it reads offset 4 of the
    /// block. The other Release...Ref methods down to ReleasePreOmegaSiteApplyRef, apart from
    /// ReleaseBufferRef, differ only in the helper they call.
    /// </summary>
    internal static void ReleaseOmegaConnectionRef(ea* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            ReleaseOmegaConnectionDlgCB(block);
            delete(block, 8u);
        }
    }

    internal static void ReleaseOmegaInterrogateRef(eb* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            ReleaseOmegaInterrogateDlgCB(block);
            delete(block, 8u);
        }
    }

    internal static void ReleaseOmegaSiteApplyRef(ec* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            ReleaseOmegaSiteApplyCB(block);
            delete(block, 8u);
        }
    }

    internal static void ReleaseWirelessDialogRef(ed* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            ReleaseWirelessDialogCB(block);
            delete(block, 8u);
        }
    }

    internal static void ReleaseBufferRef(ee* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            uint buffer = (uint)(*(int*)((byte*)block + 4));
            if (buffer != 0u)
            {
                delete((void*)buffer, 12u);
            }
            delete(block, 8u);
        }
    }

    internal static void ReleasePreOmegaInterrogateRef(ef* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            ReleasePreOmegaInterrogateDlgCB(block);
            delete(block, 8u);
        }
    }

    internal static void ReleaseConnectionDlgRef(eh* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            ReleaseConnectionDlgCB(block);
            delete(block, 8u);
        }
    }

    internal static void ReleasePreOmegaSiteApplyRef(ei* block)
    {
        *(int*)block = *(int*)block - 1;
        if ((uint)(*(int*)block) < 1u)
        {
            ReleasePreOmegaSiteApplyCB(block);
            delete(block, 8u);
        }
    }

    /// <summary>
    /// Destroys and frees the 40-byte callback object referenced at offset 4 of the block; a null
    /// pointer leaves nothing to do. The block's field is not cleared, because the caller frees the
    /// block right after this returns.
    /// </summary>
    internal static void ReleaseOmegaConnectionDlgCB(ea* block)
    {
        uint num = (uint)(*(int*)((byte*)block + 4));
        if (num != 0u)
        {
            OmegaConnectionDlgCB* pCB = (OmegaConnectionDlgCB*)num;
            DestroyOmegaConnectionDlgCB(pCB);
            delete(pCB, 40u);
        }
    }

    /// <summary>
    /// Same steps with a different size per callback type: 24 bytes here, 36 for the site-apply
    /// callback, 8 for the wireless one, and 36 for ConnectionDlgCallback. Each type first goes
    /// through its own Destroy function.
    /// </summary>
    internal static void ReleaseOmegaInterrogateDlgCB(eb* block)
    {
        uint num = (uint)(*(int*)((byte*)block + 4));
        if (num != 0u)
        {
            OmegaInterrogateDlgCB* pCB = (OmegaInterrogateDlgCB*)num;
            DestroyOmegaInterrogateDlgCB(pCB);
            delete(pCB, 24u);
        }
    }

    internal static void ReleaseOmegaSiteApplyCB(ec* block)
    {
        uint num = (uint)(*(int*)((byte*)block + 4));
        if (num != 0u)
        {
            OmegaSiteApplyCB* pCB = (OmegaSiteApplyCB*)num;
            DestroyOmegaSiteApplyCB(pCB);
            delete(pCB, 36u);
        }
    }

    internal static void ReleaseWirelessDialogCB(ed* block)
    {
        uint num = (uint)(*(int*)((byte*)block + 4));
        if (num != 0u)
        {
            WirelessDialogCB* pCB = (WirelessDialogCB*)num;
            DestroyWirelessDialogCB(pCB);
            delete(pCB, 8u);
        }
    }

    /// <summary>
    /// This callback object gets no destroy call. Only the buffer referenced at offset 12 of it (8
    /// + 4) is released through FreeBuffer, skipped when null, before the 28-byte object is
    /// deleted.
    /// </summary>
    internal static void ReleasePreOmegaInterrogateDlgCB(ef* block)
    {
        uint num2 = (uint)(*(int*)((byte*)block + 4));
        if (num2 != 0u)
        {
            PreOmegaInterrogateDlgCB* pCB = (PreOmegaInterrogateDlgCB*)num2;
            uint num = (uint)(*(int*)((byte*)pCB + 8 + 4));
            if (num != 0u)
            {
                FreeBuffer((void*)num);
            }
            delete(pCB, 28u);
        }
    }

    internal static void ReleaseConnectionDlgCB(eh* block)
    {
        uint num = (uint)(*(int*)((byte*)block + 4));
        if (num != 0u)
        {
            ConnectionDlgCallback* pCB = (ConnectionDlgCallback*)num;
            DestroyConnectionDlgCallback(pCB);
            delete(pCB, 36u);
        }
    }

    /// <summary>
    /// Same shape as the pre-interrogate release, but the buffer pointer sits at offset 16 (12 + 4)
    /// and the object is 24 bytes.
    /// </summary>
    internal static void ReleasePreOmegaSiteApplyCB(ei* block)
    {
        uint num2 = (uint)(*(int*)((byte*)block + 4));
        if (num2 != 0u)
        {
            PreOmegaSiteApplyCB* pCB = (PreOmegaSiteApplyCB*)num2;
            uint num = (uint)(*(int*)((byte*)pCB + 12 + 4));
            if (num != 0u)
            {
                FreeBuffer((void*)num);
            }
            delete(pCB, 24u);
        }
    }

    /// <summary>
    /// Places an image on one page, scaled from the page height and centred across the width.
    /// </summary>
    internal static void DrawScaledImage(PDFLib.PDFDocument document, float imageWidth, float imageHeight, string filePath)
    {
        // The height passed to DrawImage is the page height minus 72, and the image's second
        // coordinate is 36.
        float num = document.PageHeight - 72f;
        // The width passed is imageHeight / imageWidth times that height. For example, a page 612
        // wide and 792 high with an image of 1000 by 500 gives a height of 720 and a width of 0.5
        // × 720 = 360.
        float num2 = (float)((double)(float)((double)imageHeight / (double)imageWidth) * (double)num);
        // Centres the image horizontally: in the example, (612 − 360) × 0.5 = 126 is the first
        // coordinate passed to DrawImage.
        float num3 = (float)(((double)document.PageWidth - (double)num2) * 0.5);
        document.DrawImage(num3, 36f, filePath, num2, num);
    }

    internal static void ReleaseFloatVector(std.en* vector)
    {
        DestroyFloatVector(vector);
    }

    internal static void ReleaseTableVector(std.em* vector)
    {
        DestroyTableVector(vector);
    }

    /// <summary>
    /// Stores or loads the double array of an eq block, where offset 4 holds the element pointer
    /// and offset 8 the count. Bit 0 of the archive flags at offset 24 picks the direction: clear
    /// writes the count, set reads it and resizes the array. The pointer and count are read only
    /// after that step, so when loading they already reflect the resized array.
    /// </summary>
    internal static void SerializeFlowProfile(eq* source, CArchive* ar)
    {
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            ArchiveWriteCount(ar, (uint)(*(int*)((byte*)source + 8)));
        }
        else
        {
            uint num = ArchiveReadCount(ar);
            SetArraySize(source, (int)num, -1);
        }
        SerializeDoubleArray(ar, (double*)*(int*)((byte*)source + 4), *(int*)((byte*)source + 8));
    }

    /// <summary>
    /// Treats the first field of the er block as a float vector and destroys it when the field is
    /// non-null. The field itself is not cleared.
    /// </summary>
    internal static void ReleaseVectorStorage(std.er* vector)
    {
        uint first = (uint)(*(int*)vector);
        if (first != 0u)
        {
            DestroyFloatVector((std.en*)first);
        }
    }

    /// <summary>
    /// Gives the vector fresh storage for _Newcapacity floats and leaves it empty. The first and
    /// last pointers both point at the new buffer, and the end-of-capacity pointer lies 4 bytes per
    /// float beyond it; 10 floats put it 40 bytes past the start. The old pointers are overwritten
    /// without being released. A capacity of 0 makes all three null.
    /// </summary>
    internal static void ReserveFloatCapacity(std.en* vector, uint _Newcapacity)
    {
        float* buffer = AllocateFloatBuffer((std.eo*)vector, _Newcapacity);
        *(int*)vector = (int)buffer;
        *(int*)((byte*)vector + 4) = (int)buffer;
        *(int*)((byte*)vector + 8) = (int)((byte*)buffer + _Newcapacity * 4u);
    }

    /// <summary>
    /// Chooses the allocator by byte size: 4096 bytes or more go through AllocateAligned for a
    /// 32-byte aligned block, smaller non-zero sizes through AllocateNative, and 0 gives null. For
    /// example, 1024 floats is exactly 4096 bytes and gets aligned storage, while 1023 floats (4092
    /// bytes) does not.
    /// </summary>
    internal static float* AllocateFloatBuffer(std.eo* allocator, uint _Count)
    {
        // 1073741823 is the largest count whose byte size, count × 4, still fits in 32 bits.
        // 1073741824 floats would wrap to 0 bytes, so larger counts are rejected before the
        // multiplication.
        if (_Count > 1073741823u)
        {
            ThrowBadArrayLength();
        }
        uint bytes = _Count * 4u;
        void* buffer;
        if (bytes >= 4096u)
        {
            buffer = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            buffer = AllocateNative(bytes);
        }
        else
        {
            buffer = null;
        }
        return (float*)buffer;
    }

    /// <summary>
    /// Copies nCount doubles between pElements and the archive, in the direction given by bit 0 of
    /// the flags at offset 24, the same bit SerializeFlowProfile checks. A non-zero count with a
    /// null pointer is rejected up front. A count of 0 does nothing, whatever the pointer.
    /// </summary>
    internal static void SerializeDoubleArray(CArchive* ar, double* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        double* current = pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0u)
            {
                // Chunks are capped at 268435455 elements so that chunk × 8 (2147483640 bytes)
                // fits in the uint byte count. For example, 300000000 doubles move as one chunk of
                // 268435455 and then one of 31564545.
                uint chunk = remaining >= 268435455u ? 268435455u : remaining;
                ArchiveWrite(ar, current, chunk * 8u);
                remaining -= chunk;
                current += chunk;
            }
        }
        else
        {
            while (remaining > 0u)
            {
                uint chunk = remaining >= 268435455u ? 268435455u : remaining;
                uint bytes = chunk * 8u;
                // A read shorter than requested throws an archive exception with code 3 and stops
                // the loop. Elements read before the short chunk remain in the buffer.
                if (ArchiveRead(ar, current, bytes) != bytes)
                {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                remaining -= chunk;
                current += chunk;
            }
        }
    }

    /// <summary>
    /// DestructObject, SerializeObject, AssertObjectValid, DumpObject and DestroyDoubleEntry have
    /// empty bodies, so calling them changes nothing. FreeObject, which sits between them, is the
    /// only one in the group that does anything: an unsized delete of its pointer.
    /// </summary>
    internal static void DestructObject(CObject* obj)
    {
    }

    internal static void FreeObject(void* ptr)
    {
        delete(ptr);
    }

    internal static void SerializeObject(CObject* obj, CArchive* ar)
    {
    }

    internal static void AssertObjectValid(CObject* obj)
    {
    }

    internal static void DumpObject(CObject* obj, CDumpContext* dc)
    {
    }

    internal static void DestroyDoubleEntry(CMGDDoubleArray.CMGDDouble* entry)
    {
    }

    /// <summary>
    /// Attaches a reading and brings the renderer to a starting state. The reading pointer goes to
    /// offset 32, the limits are reset, and four flag bytes are set: 752 and 753 to 0, 750 and 755
    /// to 1. Byte 750 is the flag UpdateFlowProfileExtents checks before equalising the X and Y
    /// spans.
    /// </summary>
    internal static void InitializeFlowProfileRenderer(FlowProfileGraphRenderer* renderer, CMGDDataReading* pMGDDataReading)
    {
        *(int*)((byte*)renderer + 32) = (int)pMGDDataReading;
        // ResetFlowProfileLimits runs before the flag bytes are written, while
        // InitFlowProfileRenderer and ClearFlowProfileLines run after them, with these flags
        // already in place.
        ResetFlowProfileLimits(renderer);
        *(sbyte*)((byte*)renderer + 753) = 0;
        *(sbyte*)((byte*)renderer + 752) = 0;
        *(sbyte*)((byte*)renderer + 755) = 1;
        *(sbyte*)((byte*)renderer + 750) = 1;
        InitFlowProfileRenderer(renderer);
        ClearFlowProfileLines(renderer);
    }

    /// <summary>
    /// Copies the renderer's settings and results into a CFlowProfileProp field by field. The six
    /// doubles at offsets 256 to 296 take, in order, the upper X, Y and Z limits and then the lower
    /// X, Y and Z limits: the fields that UpdateFlowProfileExtents and AddFlowProfileSegment
    /// maintain. The int at renderer offset 796 is written both to offset 0 and to offset 336.
    /// </summary>
    internal static void CopyFlowProfileProperties(FlowProfileGraphRenderer* renderer, CFlowProfileProp* flowProfileProp)
    {
        *(double*)((byte*)flowProfileProp + 256) = *(double*)((byte*)renderer + 696);
        *(double*)((byte*)flowProfileProp + 264) = *(double*)((byte*)renderer + 712);
        *(double*)((byte*)flowProfileProp + 272) = *(double*)((byte*)renderer + 736);
        *(double*)((byte*)flowProfileProp + 280) = *(double*)((byte*)renderer + 704);
        *(double*)((byte*)flowProfileProp + 288) = *(double*)((byte*)renderer + 720);
        *(double*)((byte*)flowProfileProp + 296) = *(double*)((byte*)renderer + 728);
        *(int*)flowProfileProp = *(int*)((byte*)renderer + 796);
        *(double*)((byte*)flowProfileProp + 8) = *(double*)((byte*)renderer + 760);
        *(double*)((byte*)flowProfileProp + 16) = *(double*)((byte*)renderer + 768);
        *(byte*)((byte*)flowProfileProp + 24) = *(byte*)((byte*)renderer + 748);
        *(byte*)((byte*)flowProfileProp + 25) = *(byte*)((byte*)renderer + 749);
        *(byte*)((byte*)flowProfileProp + 26) = *(byte*)((byte*)renderer + 753);
        *(byte*)((byte*)flowProfileProp + 27) = *(byte*)((byte*)renderer + 754);
        *(byte*)((byte*)flowProfileProp + 28) = *(byte*)((byte*)renderer + 752);
        *(int*)((byte*)flowProfileProp + 32) = *(int*)((byte*)renderer + 792);
        *(int*)((byte*)flowProfileProp + 36) = *(int*)((byte*)renderer + 784);
        // Each of the three loops copies 16 ints, which is 64 bytes. Renderer offset 440 goes to
        // property offset 40, 504 to 104, and 568 to 168; on both sides the blocks are contiguous
        // and 64 bytes apart.
        int num = 16;
        int* ptr = (int*)((byte*)renderer + 440);
        int* ptr2 = (int*)((byte*)flowProfileProp + 40);
        do
        {
            *ptr2 = *ptr;
            ptr++;
            ptr2++;
            num--;
        }
        while (num > 0);
        int num2 = 16;
        int* ptr3 = (int*)((byte*)renderer + 504);
        int* ptr4 = (int*)((byte*)flowProfileProp + 104);
        do
        {
            *ptr4 = *ptr3;
            ptr3++;
            ptr4++;
            num2--;
        }
        while (num2 > 0);
        int num3 = 16;
        int* ptr5 = (int*)((byte*)renderer + 568);
        int* ptr6 = (int*)((byte*)flowProfileProp + 168);
        do
        {
            *ptr6 = *ptr5;
            ptr5++;
            ptr6++;
            num3--;
        }
        while (num3 > 0);
        *(int*)((byte*)flowProfileProp + 232) = *(int*)((byte*)renderer + 688);
        *(int*)((byte*)flowProfileProp + 236) = *(int*)((byte*)renderer + 692);
        *(int*)((byte*)flowProfileProp + 240) = *(int*)((byte*)renderer + 680);
        *(int*)((byte*)flowProfileProp + 244) = *(int*)((byte*)renderer + 684);
        *(byte*)((byte*)flowProfileProp + 248) = *(byte*)((byte*)renderer + 755);
        *(int*)((byte*)flowProfileProp + 304) = *(int*)((byte*)renderer + 776);
        *(int*)((byte*)flowProfileProp + 308) = *(int*)((byte*)renderer + 780);
        *(int*)((byte*)flowProfileProp + 312) = *(int*)((byte*)renderer + 804);
        *(int*)((byte*)flowProfileProp + 316) = *(int*)((byte*)renderer + 672);
        // The three strings go through AssignString, while the surrounding fields are copied as
        // raw 4-byte or 1-byte values.
        AssignString((ATL.NativeHandle*)((byte*)flowProfileProp + 320), (ATL.NativeHandle*)((byte*)renderer + 656));
        AssignString((ATL.NativeHandle*)((byte*)flowProfileProp + 324), (ATL.NativeHandle*)((byte*)renderer + 660));
        AssignString((ATL.NativeHandle*)((byte*)flowProfileProp + 328), (ATL.NativeHandle*)((byte*)renderer + 664));
        *(byte*)((byte*)flowProfileProp + 332) = *(byte*)((byte*)renderer + 757);
        *(byte*)((byte*)flowProfileProp + 333) = *(byte*)((byte*)renderer + 756);
        *(int*)((byte*)flowProfileProp + 336) = *(int*)((byte*)renderer + 796);
        *(int*)((byte*)flowProfileProp + 340) = *(int*)((byte*)renderer + 668);
    }

    /// <summary>
    /// Widens the axis limits to include the point (X, Y). The X limits sit at 704 (lower) and 696
    /// (upper), the Y limits at 720 (lower) and 712 (upper). An axis moves only when its tracking
    /// byte is set (744 for X, 745 for Y), and a coordinate equal to −32768.0 never moves a limit.
    /// No step here raises a lower limit or lowers an upper one.
    /// </summary>
    internal static void UpdateFlowProfileExtents(FlowProfileGraphRenderer* renderer, double X, double Y)
    {
        byte trackX = *(byte*)((byte*)renderer + 744);
        // Without the exact flag at byte 747, the new lower limit gets a 10% margin. The factor,
        // 1.1 or 0.9, is picked by sign so the limit always lands below the point: −5 is stored as
        // −5.5 and 20 as 18. With the flag set, X itself is stored.
        if (trackX != 0 && X < *(double*)((byte*)renderer + 704) && X != -32768.0)
        {
            if (*(byte*)((byte*)renderer + 747) != 0)
            {
                *(double*)((byte*)renderer + 704) = X;
            }
            else if (X < 0.0)
            {
                *(double*)((byte*)renderer + 704) = X * 1.1;
            }
            else
            {
                *(double*)((byte*)renderer + 704) = X * 0.9;
            }
        }
        // The upper X margin mirrors this, always landing above the point: 50 becomes 55, and −10
        // becomes −9.
        if (trackX != 0 && X > *(double*)((byte*)renderer + 696) && X != -32768.0)
        {
            if (*(byte*)((byte*)renderer + 747) != 0)
            {
                *(double*)((byte*)renderer + 696) = X;
            }
            else if (X < 0.0)
            {
                *(double*)((byte*)renderer + 696) = X * 0.9;
            }
            else
            {
                *(double*)((byte*)renderer + 696) = X * 1.1;
            }
        }
        byte trackY = *(byte*)((byte*)renderer + 745);
        // Y has no exact flag, so its new limits always get the 10% margin, with the same sign
        // rule as X.
        if (trackY != 0 && Y < *(double*)((byte*)renderer + 720) && Y != -32768.0)
        {
            if (Y < 0.0)
            {
                *(double*)((byte*)renderer + 720) = Y * 1.1;
            }
            else
            {
                *(double*)((byte*)renderer + 720) = Y * 0.9;
            }
        }
        if (trackY != 0 && Y > *(double*)((byte*)renderer + 712) && Y != -32768.0)
        {
            if (Y < 0.0)
            {
                *(double*)((byte*)renderer + 712) = Y * 0.9;
            }
            else
            {
                *(double*)((byte*)renderer + 712) = Y * 1.1;
            }
        }
        // With byte 751 set, a positive lower X limit is pulled to 0. Only if that did not apply
        // is a positive lower Y limit pulled to 0, so one call clamps at most one axis.
        byte includeZero = *(byte*)((byte*)renderer + 751);
        if (includeZero != 0 && *(double*)((byte*)renderer + 704) > 0.0)
        {
            *(double*)((byte*)renderer + 704) = 0.0;
        }
        else if (includeZero != 0 && *(double*)((byte*)renderer + 720) > 0.0)
        {
            *(double*)((byte*)renderer + 720) = 0.0;
        }
        // Equalising raises the upper limit of the axis with the smaller span until both spans
        // match. For example, X from 0 to 100 (span 100) and Y from 0 to 40 (span 40) set the
        // upper Y limit to 100 − 40 + 40 = 100. Equal spans change nothing.
        if (*(byte*)((byte*)renderer + 750) != 0)
        {
            double num = *(double*)((byte*)renderer + 696);
            double num2 = num - *(double*)((byte*)renderer + 704);
            double num3 = *(double*)((byte*)renderer + 712);
            double num4 = num3 - *(double*)((byte*)renderer + 720);
            if (num2 > num4)
            {
                *(double*)((byte*)renderer + 712) = num2 - num4 + num3;
            }
            else if (num2 < num4)
            {
                *(double*)((byte*)renderer + 696) = num4 - num2 + num;
            }
        }
    }

    internal static void AddFlowProfileLinePoint(FlowProfileGraphRenderer* renderer, double X, double Y, int nLine)
    {
        if ((uint)nLine <= 15u)
        {
            CMGDDoubleArray* ptr = (CMGDDoubleArray*)((byte*)renderer + nLine * 24 + 56);
            AddDoubleValue(ptr, X);
            AddDoubleValue(ptr, Y);
            UpdateFlowProfileExtents(renderer, X, Y);
            *(sbyte*)((byte*)renderer + 800) = 0;
        }
    }

    /// <summary>
    /// Appends one segment to the array at offset 632 as five doubles in the order X1, Y1, X2, Y2,
    /// Z. Both endpoints widen the X and Y limits, Z is tracked separately, and byte 800 is cleared
    /// at the end, as in AddFlowProfileLinePoint.
    /// </summary>
    internal static void AddFlowProfileSegment(FlowProfileGraphRenderer* renderer, double X1, double Y1, double X2, double Y2, double Z)
    {
        CMGDDoubleArray* ptr = (CMGDDoubleArray*)((byte*)renderer + 632);
        AddDoubleValue(ptr, X1);
        AddDoubleValue(ptr, Y1);
        AddDoubleValue(ptr, X2);
        AddDoubleValue(ptr, Y2);
        AddDoubleValue(ptr, Z);
        UpdateFlowProfileExtents(renderer, X1, Y1);
        // Z limits (lower at 728, upper at 736) take the exact value with no 10% margin, need
        // tracking byte 746, and ignore −32768.0. Because of the else-if, one call moves at most
        // one of them: with limits 0 to 10, a Z of 12 raises the upper limit and a Z of −3 lowers
        // the lower one.
        byte trackZ = *(byte*)((byte*)renderer + 746);
        if (trackZ != 0 && Z < *(double*)((byte*)renderer + 728) && Z != -32768.0)
        {
            *(double*)((byte*)renderer + 728) = Z;
        }
        else if (trackZ != 0 && Z > *(double*)((byte*)renderer + 736) && Z != -32768.0)
        {
            *(double*)((byte*)renderer + 736) = Z;
        }
        UpdateFlowProfileExtents(renderer, X2, Y2);
        *(sbyte*)((byte*)renderer + 800) = 0;
    }

    /// <summary>
    /// Forwards the size unchanged to AllocateNative, with none of the alignment padding that
    /// AllocateAligned adds.
    /// </summary>
    internal static void* OperatorNew(uint nSize)
    {
        return AllocateNative(nSize);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeLayoutHandle(NativeLayout* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [SpecialName]
    internal static NativeLayout* CopyLayoutHandle(NativeLayout* target, NativeLayout* source)
    {
        nint value = *(int*)source;
        GCHandle gCHandle = (GCHandle)value;
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeObjectHandle(NativeObjectReleaser* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [SpecialName]
    internal static NativeObjectReleaser* CopyObjectHandle(NativeObjectReleaser* target, NativeObjectReleaser* source)
    {
        nint value = *(int*)source;
        GCHandle gCHandle = (GCHandle)value;
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    /// <summary>
    /// The enum value is boxed, and the new GCHandle refers to that boxed copy, so later changes to
    /// the caller's variable are not seen through the handle. FreeObjectHandle is the matching
    /// release.
    /// </summary>
    internal static NativeObjectReleaser* CreateObjectHandle(NativeObjectReleaser* target, Utility.ENUM_TIER_TYPE tierType)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(tierType);
        *(int*)target = intPtr.ToInt32();
        return target;
    }

    /// <summary>
    /// Reads the CSettings pointer from offset 8 of the callback, the same position the CommParams
    /// wrappers use, and passes false as the bool argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetInterrogateParamsFlag(InterrogateParamsCB* callback)
    {
        return GetSettingsInterrogateFlag((CSettings*)*(int*)((byte*)callback + 8), false);
    }

    /// <summary>
    /// The NoOp callbacks do nothing visible, but those that receive a string or a handle still
    /// release it, so ownership of those arguments passes to the callback even when it has no work
    /// to do. This method receives only an enum, so it has nothing to free.
    /// </summary>
    internal static void NoOpSetStatusText(NoOpGUICallbacks* callbacks, IFLStatusBarCallback.eStatusBarText text)
    {
    }

    internal static void NoOpReleaseString(NoOpGUICallbacks* callbacks, ATL.NativeHandle* text)
    {
        DestroyString(text);
    }

    internal static void NoOpClearStatus(NoOpGUICallbacks* callbacks)
    {
    }

    /// <summary>
    /// Frees the ck database handle and answers true. The node and text arguments are not touched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NoOpConfirmAndFree(NoOpGUICallbacks* callbacks, an* node, ATL.NativeHandle* text, ck* database)
    {
        FreeDispatchHandle(database);
        return true;
    }

    /// <summary>
    /// All three NoOpMessageBox overloads answer −1. Only the overload that takes a NativeHandle
    /// string destroys its argument first; the char* text overload leaves its text alone.
    /// </summary>
    internal static int NoOpMessageBox(NoOpGUICallbacks* callbacks, IFLMessageBoxCallback.eMessage message, uint arg1, uint arg2, uint arg3, uint arg4, uint arg5)
    {
        return -1;
    }

    internal static int NoOpMessageBox(NoOpGUICallbacks* callbacks, IFLMessageBoxCallback.eMessage message, char* text, uint arg1, uint arg2)
    {
        return -1;
    }

    internal static int NoOpMessageBox(NoOpGUICallbacks* callbacks, ATL.NativeHandle* text, uint arg1, uint arg2)
    {
        DestroyString(text);
        return -1;
    }

    internal static int NoOpGetSelection(NoOpGUICallbacks* callbacks)
    {
        return -1;
    }

    internal static void NoOpBeginUpdate(NoOpGUICallbacks* callbacks)
    {
    }

    internal static void NoOpEndUpdate(NoOpGUICallbacks* callbacks)
    {
    }

    internal static void NoOpSetText(NoOpGUICallbacks* callbacks, ATL.NativeHandle* text)
    {
    }

    /// <summary>
    /// The cm result handle is freed whether success is true or false.
    /// </summary>
    internal static void NoOpFreeStringResult(NoOpGUICallbacks* callbacks, [MarshalAs(UnmanagedType.U1)] bool success, cm* result)
    {
        FreeStringHandle(result);
    }

    internal static void NoOpSetEnabled(NoOpGUICallbacks* callbacks, [MarshalAs(UnmanagedType.U1)] bool enabled)
    {
    }

    /// <summary>
    /// The status returned by _atexit_m is discarded, so a failed registration goes unreported
    /// here.
    /// </summary>
    internal static void RegisterExitHandler()
    {
        _atexit_m(&OnModuleExit);
    }

    /// <summary>
    /// Forwards to the OmegaConnectionDialog at offset 4 of the callback with no null check.
    /// IsOmegaConnectionCancelled reads the same slot in the same way.
    /// </summary>
    internal static void ShowOmegaConnectionDialog(OmegaConnectionDlgCB* callback, COmegaSiteMgr* pcSiteMgr, [MarshalAs(UnmanagedType.U1)] bool bForceNetRes, [MarshalAs(UnmanagedType.U1)] bool bOnlyFieldWizard)
    {
        OmegaConnectionDialogShow((OmegaConnectionDialog*)*(int*)((byte*)callback + 4), pcSiteMgr, bForceNetRes, bOnlyFieldWizard);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOmegaConnectionCancelled(OmegaConnectionDlgCB* callback)
    {
        return OmegaConnectionDialogIsCancelled((OmegaConnectionDialog*)*(int*)((byte*)callback + 4));
    }

    /// <summary>
    /// Frees the buffer referenced at offset 4 of the fm block when it is non-null, as
    /// ReleaseOwnedPointer does. The pointer stays in place.
    /// </summary>
    internal static void ReleaseVectorBuffer(std.fm* vector)
    {
        uint buffer = (uint)(*(int*)((byte*)vector + 4));
        if (buffer != 0u)
        {
            FreeBuffer((void*)buffer);
        }
    }

    /// <summary>
    /// Reads the dialog pointer from offset 12 of the fn holder; DeleteOmegaConnectionDialog below
    /// reads it from offset 0 of an fo holder. Both skip null, destroy the dialog, free 12 bytes
    /// and leave the holder field unchanged.
    /// </summary>
    internal static void DeleteOwnedOmegaConnectionDialog(std.fn* holder)
    {
        OmegaConnectionDialog* dialog = (OmegaConnectionDialog*)*(int*)((byte*)holder + 12);
        if (dialog != null)
        {
            DestroyOmegaConnectionDialog(dialog);
            delete(dialog, 12u);
        }
    }

    internal static void DeleteOmegaConnectionDialog(std.fo* holder)
    {
        OmegaConnectionDialog* dialog = (OmegaConnectionDialog*)*(int*)holder;
        if (dialog != null)
        {
            DestroyOmegaConnectionDialog(dialog);
            delete(dialog, 12u);
        }
    }

    /// <summary>
    /// Unboxes the handle's target as LorsaNor.ENUM_COMM_PORT_TYPE_EX without freeing the handle. A
    /// null target throws NullReferenceException. GetShiftDirection, GetDataType, GetTimeShift,
    /// GetFunction and GetTimeUnit further down read their enums the same way.
    /// </summary>
    [SecuritySafeCritical]
    internal static LorsaNor.ENUM_COMM_PORT_TYPE_EX GetCommPortType(cf* portType)
    {
        nint value = *(int*)portType;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.ENUM_COMM_PORT_TYPE_EX)gCHandle.Target;
    }

    /// <summary>
    /// This wrapper and the next five forward to the OmegaInterrogateDialog at offset 4 of the
    /// callback and return its answers unchanged. None of them checks the slot for null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInterrogating(OmegaInterrogateDlgCB* callback)
    {
        return OmegaInterrogateDialogIsInterrogating((OmegaInterrogateDialog*)*(int*)((byte*)callback + 4));
    }

    internal static void SetInterrogateSiteMgr(OmegaInterrogateDlgCB* callback, COmegaSiteMgr* pcSiteMgr)
    {
        OmegaInterrogateDialogSetSiteMgr((OmegaInterrogateDialog*)*(int*)((byte*)callback + 4), pcSiteMgr);
    }

    internal static void SetInterrogateSiteName(OmegaInterrogateDlgCB* callback, ATL.NativeHandle* strSiteName, [MarshalAs(UnmanagedType.U1)] bool bFromFieldWizard)
    {
        OmegaInterrogateDialogSetSiteName((OmegaInterrogateDialog*)*(int*)((byte*)callback + 4), strSiteName, bFromFieldWizard);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateInterrogateProgress(OmegaInterrogateDlgCB* callback, uint uiProgress, uint uiFWProgress)
    {
        return OmegaInterrogateDialogSetStatus((OmegaInterrogateDialog*)*(int*)((byte*)callback + 4), uiProgress, uiFWProgress);
    }

    internal static void SetInterrogateFieldWizardStatus(OmegaInterrogateDlgCB* callback, ATL.NativeHandle* label)
    {
        OmegaInterrogateDialogSetFieldWizardStatus((OmegaInterrogateDialog*)*(int*)((byte*)callback + 4), label);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AddInterrogateReadings(OmegaInterrogateDlgCB* callback, uint uiNewReadings)
    {
        return OmegaInterrogateDialogAddReadings((OmegaInterrogateDialog*)*(int*)((byte*)callback + 4), uiNewReadings);
    }

    /// <summary>
    /// The three site-apply wrappers read the OmegaSiteApplyDialog from offset 4 of the callback.
    /// SetSiteApplyEnabled maps to the dialog's time-and-date enable call, not to a general enable.
    /// </summary>
    internal static void SetSiteTimeZone(OmegaSiteApplyCB* callback, int nTimeZone)
    {
        OmegaSiteApplyDialogShowTimeZone((OmegaSiteApplyDialog*)*(int*)((byte*)callback + 4), nTimeZone);
    }

    internal static void SetSiteApplyEnabled(OmegaSiteApplyCB* callback, [MarshalAs(UnmanagedType.U1)] bool bEnable)
    {
        OmegaSiteApplyDialogEnableTimeDate((OmegaSiteApplyDialog*)*(int*)((byte*)callback + 4), bEnable);
    }

    internal static void SetSiteAccessType(OmegaSiteApplyCB* callback, CSysProc* pcSysProc, uint uilAccessType)
    {
        OmegaSiteApplyDialogSetAccessType((OmegaSiteApplyDialog*)*(int*)((byte*)callback + 4), pcSysProc, uilAccessType);
    }

    /// <summary>
    /// Returns the handle's target cast to LorsaNor.NodeDef. For a handle made by
    /// CreateNodeDefHandle, that is null until the target is assigned.
    /// </summary>
    [SecuritySafeCritical]
    internal static LorsaNor.NodeDef GetNodeDef(fq* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.NodeDef)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeNodeDefHandle(fq* handle)
    {
        nint value = *(int*)handle;
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Allocates a handle with no target and stores its value in the slot. FreeNodeDefHandle is the
    /// matching release.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static fq* CreateNodeDefHandle(fq* handle)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)handle = intPtr.ToInt32();
        return handle;
    }

    /// <summary>
    /// Destroys and frees the 12-byte dialog at offset 4 and clears the slot, all inside the
    /// non-null branch. A callback with an empty slot is left as it is.
    /// </summary>
    internal static void DisposePreInterrogateDialog(PreOmegaInterrogateDlgCB* callback)
    {
        uint num = (uint)(*(int*)((byte*)callback + 4));
        if (num != 0u)
        {
            PreOmegaInterrogateDialog* ptr = (PreOmegaInterrogateDialog*)num;
            DestroyPreInterrogateDialog(ptr);
            delete(ptr, 12u);
            *(int*)((byte*)callback + 4) = 0;
        }
    }

    /// <summary>
    /// This wrapper and the Set/Is/Get wrappers below pass the slot at offset 4 without a null
    /// check, so HasPreInterrogateDialog must report true before they are used.
    /// </summary>
    internal static void SetPreInterrogateSiteMgr(PreOmegaInterrogateDlgCB* callback, CSiteMgr* pSiteMgr)
    {
        PreInterrogateDialogSetSiteMgr((PreOmegaInterrogateDialog*)*(int*)((byte*)callback + 4), pSiteMgr);
    }

    internal static void SetPreInterrogateSiteNames(PreOmegaInterrogateDlgCB* callback, ATL.NativeHandle* strSiteName, ATL.NativeHandle* strDeviceModel)
    {
        PreInterrogateDialogSetSiteNames((PreOmegaInterrogateDialog*)*(int*)((byte*)callback + 4), strSiteName, strDeviceModel);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPreInterrogateInProgress(PreOmegaInterrogateDlgCB* callback)
    {
        return PreInterrogateDialogIsReading((PreOmegaInterrogateDialog*)*(int*)((byte*)callback + 4));
    }

    internal static void GetPreInterrogateTime(PreOmegaInterrogateDlgCB* callback, ATL.COleDateTime* odtInterrogated)
    {
        PreInterrogateDialogGetInterrogateTime((PreOmegaInterrogateDialog*)*(int*)((byte*)callback + 4), odtInterrogated);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetPreInterrogatePartitionData(PreOmegaInterrogateDlgCB* callback, CPartitionData* cPartData)
    {
        return PreInterrogateDialogGetPartitionData((PreOmegaInterrogateDialog*)*(int*)((byte*)callback + 4), cPartData);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdatePreInterrogateProgress(PreOmegaInterrogateDlgCB* callback, [MarshalAs(UnmanagedType.U1)] bool bReading, int iCurrentPoints, int iMaxPoints)
    {
        return PreInterrogateDialogSetReadingStatus((PreOmegaInterrogateDialog*)*(int*)((byte*)callback + 4), bReading, iCurrentPoints, iMaxPoints);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPreInterrogateCancelClicked(PreOmegaInterrogateDlgCB* callback)
    {
        return PreInterrogateDialogCancelClicked((PreOmegaInterrogateDialog*)*(int*)((byte*)callback + 4));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ArePreInterrogateDatasetsUploaded(PreOmegaInterrogateDlgCB* callback, ATL.NativeHandle* strDatasetName)
    {
        return PreInterrogateDialogDatasetsUploaded((PreOmegaInterrogateDialog*)*(int*)((byte*)callback + 4), strDatasetName);
    }

    /// <summary>
    /// True for any non-zero value at offset 4. DisposePreInterrogateDialog sets that slot back to
    /// 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPreInterrogateDialog(PreOmegaInterrogateDlgCB* callback)
    {
        int result;
        if (*(int*)((byte*)callback + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    [SecuritySafeCritical]
    internal static LorsaNor.ENUM_SHIFT_DIRECTION_EX GetShiftDirection(gm* propertyIn)
    {
        nint value = *(int*)propertyIn;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.ENUM_SHIFT_DIRECTION_EX)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal static LorsaNor.ENUM_DATATYPE_EX GetDataType(gn* propertyIn)
    {
        nint value = *(int*)propertyIn;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.ENUM_DATATYPE_EX)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal static LorsaNor.ENUM_TIME_SHIFT_EX GetTimeShift(go* propertyIn)
    {
        nint value = *(int*)propertyIn;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.ENUM_TIME_SHIFT_EX)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal static LorsaNor.ENUM_FUNCTION_EX GetFunction(gp* propertyIn)
    {
        nint value = *(int*)propertyIn;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.ENUM_FUNCTION_EX)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal static LorsaNor.ENUM_TIMEUNIT_EX GetTimeUnit(gq* propertyIn)
    {
        nint value = *(int*)propertyIn;
        GCHandle gCHandle = (GCHandle)value;
        return (LorsaNor.ENUM_TIMEUNIT_EX)gCHandle.Target;
    }

    /// <summary>
    /// The document and page wrappers take the device-context handle from offset 4 of the CDC and
    /// return the Windows call's int result unchanged.
    /// </summary>
    internal static int EndDocument(CDC* dc)
    {
        return EndDoc((HDC__*)*(int*)((byte*)dc + 4));
    }

    internal static int EndPageOutput(CDC* dc)
    {
        return EndPage((HDC__*)*(int*)((byte*)dc + 4));
    }

    /// <summary>
    /// Unlike the other print wrappers, this reads the handle at offset 8 of the CDC. Capability
    /// queries can therefore go to a different stored handle from the one that receives pages.
    /// </summary>
    internal static int GetPrinterDeviceCaps(CDC* dc, int nIndex)
    {
        return GetDeviceCaps((HDC__*)*(int*)((byte*)dc + 8), nIndex);
    }

    internal static int AbortPrintDocument(CDC* dc)
    {
        return AbortDoc((HDC__*)*(int*)((byte*)dc + 4));
    }

    internal static int StartPageOutput(CDC* dc)
    {
        return StartPage((HDC__*)*(int*)((byte*)dc + 4));
    }

    internal static int StartPrintDocument(CDC* dc, _DOCINFOW* lpDocInfo)
    {
        return StartDocW((HDC__*)*(int*)((byte*)dc + 4), lpDocInfo);
    }

    /// <summary>
    /// The wireless wrappers read the PreOmegaWirelessDialog from offset 4 of the callback, with no
    /// null check.
    /// </summary>
    internal static void SetWirelessSiteName(WirelessDialogCB* callback, ATL.NativeHandle* strSiteName, [MarshalAs(UnmanagedType.U1)] bool bIsOmegaSite)
    {
        WirelessDialogSetSiteName((PreOmegaWirelessDialog*)*(int*)((byte*)callback + 4), strSiteName, bIsOmegaSite);
    }

    internal static void SetWirelessComPort(WirelessDialogCB* callback, byte uibComPort, uint uilBaudRate)
    {
        WirelessDialogSetPort((PreOmegaWirelessDialog*)*(int*)((byte*)callback + 4), uibComPort, uilBaudRate);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsWirelessDialogActive(WirelessDialogCB* callback)
    {
        return WirelessDialogIsActive((PreOmegaWirelessDialog*)*(int*)((byte*)callback + 4));
    }

    /// <summary>
    /// Rebuilds a GCHandle from the raw slot and returns it boxed as a ValueType. It returns null
    /// when the slot is null, so callers can tell a missing handle from a present one with a null
    /// test.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static ValueType GetManagedHandleValue()
    {
        if (ManagedHandleSlot != null)
        {
            nint value = (nint)ManagedHandleSlot;
            return GCHandle.FromIntPtr(value);
        }
        return null;
    }

    /// <summary>
    /// The slot is set to null before StoreManagedHandle runs, so this method itself discards any
    /// earlier value without freeing it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void SetManagedHandleValue(object value)
    {
        ManagedHandleSlot = null;
        StoreManagedHandle(value);
    }

    /// <summary>
    /// Decides by asking GetManagedLockObject for the lock object rather than by reading
    /// ManagedHandleSlot; a null object means not allocated.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsManagedHandleAllocated()
    {
        int result;
        if (GetManagedLockObject() == null)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Creates the lock object on first use and counts nesting. The first call creates the object,
    /// resets the depth to 0 and raises it to 1; a second call only raises it to 2.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterManagedLock()
    {
        if (!IsManagedHandleAllocated())
        {
            SetManagedHandleValue(new object());
            ManagedLockDepth = 0;
        }
        ManagedLockDepth = ManagedLockDepth + 1;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitManagedLock()
    {
        // From depth 2, the first exit leaves the object in place at depth 1; the second reaches 0
        // and frees the lock object.
        ManagedLockDepth = ManagedLockDepth - 1;
        if (ManagedLockDepth == 0)
        {
            FreeManagedLockObject();
        }
    }

    /// <summary>
    /// Enters the .NET monitor on the shared lock object. It must be balanced by
    /// UnlockManagedMonitor on the same thread, because Monitor.Exit throws when called by a thread
    /// that does not hold the lock.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void LockManagedMonitor()
    {
        Monitor.Enter(GetManagedLockObject());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void UnlockManagedMonitor()
    {
        Monitor.Exit(GetManagedLockObject());
    }

    /// <summary>
    /// Locks only when the lock object exists, and reports whether it did. _atexit_helper uses the
    /// result to decide whether to touch the exit list at all, and pairs it with
    /// TryUnlockManagedMonitor in a finally block.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryLockManagedMonitor()
    {
        bool flag = false;
        if (IsManagedHandleAllocated())
        {
            LockManagedMonitor();
            flag = true;
        }
        return flag;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryUnlockManagedMonitor()
    {
        bool flag = false;
        if (IsManagedHandleAllocated())
        {
            UnlockManagedMonitor();
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Takes one reference through EnterManagedLock, then reports whether the lock object exists.
    /// _initatexit_m and _initatexit_app_domain create their lists only when this returns true.
    /// Each call leaves the depth one higher until ReleaseManagedState lowers it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeManagedState()
    {
        EnterManagedLock();
        return IsManagedHandleAllocated();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseManagedState()
    {
        ExitManagedLock();
    }

    /// <summary>
    /// Appends func to the exit list described by the three pointers and returns 0. It returns −1
    /// when func is null, when the lock object does not exist, or when memory runs out. The list
    /// pointers are stored encoded, so they are decoded on entry and encoded again after the
    /// append.
    /// </summary>
    [SecurityCritical]
    internal static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        if (func == null)
        {
            return -1;
        }
        delegate*<void> registered = null;
        if (TryLockManagedMonitor())
        {
            try
            {
                try
                {
                    delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
                    delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
                    // Bytes in use. Divided by 4, this gives the number of registered callbacks,
                    // each stored as one 4-byte pointer.
                    int used = (int)((byte*)end - (byte*)begin);
                    // Grows only when the list is full. With capacity 32 and all 32 slots used
                    // (128 bytes, 128 >> 2 = 32), 32 − 1 < 32 holds and the buffer grows. With 31
                    // used it does not, and the new entry takes the last free slot.
                    if (*__pexit_list_size - 1u < (uint)used >> 2)
                    {
                        try
                        {
                            // Growth adds the current byte size, capped at 2048 bytes, and the
                            // slot count rises by the matching amount. 32 slots (128 bytes) become
                            // 64 slots (256 bytes). 600 slots (2400 bytes) gain 2048 bytes and 512
                            // slots, ending at 1112 slots in 4448 bytes.
                            uint currentBytes = *__pexit_list_size * 4u;
                            uint growth = currentBytes < 2048u ? currentBytes : 2048u;
                            IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(currentBytes + growth)));
                            // The new end is rebuilt from the new base plus the saved byte count,
                            // because the reallocation may move the buffer, leaving the old end
                            // pointing into released memory.
                            end = (delegate*<void>*)((byte*)grown.ToPointer() + used);
                            begin = (delegate*<void>*)grown.ToPointer();
                            uint size = *__pexit_list_size;
                            *__pexit_list_size = size + (512u < size ? 512u : size);
                        }
                        catch (OutOfMemoryException)
                        {
                            // If the doubling allocation fails, a minimal growth of 16 bytes is
                            // tried instead. The recorded size grows by the same 4 slots, which
                            // matches the spare-slot rule above.
                            IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size * 4u + 16u)));
                            end = (delegate*<void>*)((byte*)grown.ToPointer() + used);
                            begin = (delegate*<void>*)grown.ToPointer();
                            *__pexit_list_size = *__pexit_list_size + 4u;
                        }
                    }
                    *end = func;
                    end++;
                    // registered is set only after the store succeeds, so an out-of-memory failure
                    // anywhere before it leaves registered null and the method returns −1.
                    registered = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
                    *__ponexitend_e = (delegate*<void>*)EncodePointer(end);
                }
                catch (OutOfMemoryException)
                {
                }
            }
            finally
            {
                // The monitor is released in every case, including after an allocation failure
                // that the inner catch absorbed.
                TryUnlockManagedMonitor();
            }
            if (registered != null)
            {
                return 0;
            }
        }
        return -1;
    }

    /// <summary>
    /// Sets up the module exit list. 128 bytes from the HGlobal heap hold 32 four-byte entries, and
    /// begin and end start equal and encoded, meaning no entries. Returns 1 on success, or 0 when
    /// the managed state cannot be set up, in which case the list fields are left untouched.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static int _initatexit_m()
    {
        int result = 0;
        if (InitializeManagedState())
        {
            IntPtr buffer = Marshal.AllocHGlobal(128);
            OnExitBeginModule = (delegate*<void>*)EncodePointer(buffer.ToPointer());
            OnExitEndModule = OnExitBeginModule;
            ExitListSizeModule = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup for the app-domain list, except that it returns 1 even when
    /// InitializeManagedState fails and no list is created.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static int _initatexit_app_domain()
    {
        if (InitializeManagedState())
        {
            IntPtr buffer = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(buffer.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Exception filter that returns 0 for every record except those carrying one specific code.
    /// The EXCEPTION_POINTERS block holds the record pointer at offset 0 and the context pointer at
    /// offset 4, and the code is the record's first field. On a match, the record and context are
    /// published as the current exception and context, and then terminate is called.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true)]
    internal static int FilterNativeException(_EXCEPTION_POINTERS* pExPtrs)
    {
        EHExceptionRecord* record = (EHExceptionRecord*)*(int*)pExPtrs;
        // The code is compared as a signed int against −529697949. Any other value returns 0
        // without touching the current-exception slots.
        if (*(int*)record != -529697949)
        {
            return 0;
        }
        *(int*)__current_exception() = (int)record;
        int context = *(int*)((byte*)pExPtrs + 4);
        *(int*)__current_exception_context() = context;
        terminate();
        return 0;
    }

    /// <summary>
    /// Reports a failure that happened while cleaning up after a failed load, keeping both the
    /// original exception and the cleanup exception. nestedException is null when the cleanup threw
    /// an object that is not an Exception.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// The two overloads build ModuleLoadException either from a message alone or with the
    /// exception that made the load fail as its inner exception.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// ReportUnloadRegistrationFailure passes OnDomainUnload here, so it runs when the registered
    /// unload events fire.
    /// </summary>
    internal static void RegisterUnloadHandler(EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Rebuilds a Guid from the standard 16-byte native layout: a 4-byte first field, two 2-byte
    /// fields at offsets 4 and 6, and eight single bytes at offsets 8 to 15. Each field is read at
    /// its own width, so the multi-byte fields keep their native values.
    /// </summary>
    [SecuritySafeCritical]
    internal static Guid ToManagedGuid(_GUID* guid)
    {
        return new Guid((uint)(*(int*)guid), *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *(byte*)((byte*)guid + 8), *(byte*)((byte*)guid + 9), *(byte*)((byte*)guid + 10), *(byte*)((byte*)guid + 11), *(byte*)((byte*)guid + 12), *(byte*)((byte*)guid + 13), *(byte*)((byte*)guid + 14), *(byte*)((byte*)guid + 15));
    }

    /// <summary>
    /// True only when __scrt_native_dllmain_reason is above 1; the values 0 and 1 give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        int result;
        if (__scrt_native_dllmain_reason > 1u)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    [SecuritySafeCritical]
    internal static int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True in two cases. Either the process is starting and the entry point is not yet
    /// initialised, or a DLL is starting with DllMain not initialised and the native startup state
    /// still uninitialized. &amp;&amp; binds tighter than ||, so all three DLL conditions must hold
    /// together. For example, a starting process whose EntryPointInitialized is already true, with
    /// no DLL starting, gives false.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCurrentStartupNative()
    {
        int result;
        if (IsProcessStarting() && !EntryPointInitialized || IsDllStarting() && !DllMainInitialized && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsModuleInitialized()
    {
        return ModuleInitializedFlag;
    }

    /// <summary>
    /// Clearing this makes OnDomainUnload ignore later unload events until the field is set again.
    /// </summary>
    internal static void ResetExitCallbackArmed()
    {
        ExitCallbackArmed = 0;
    }

    /// <summary>
    /// Clearing this reopens the one-shot latch that OnDomainUnload closes, so a later armed unload
    /// can run the exit callback again.
    /// </summary>
    internal static void ResetExitCallbackFlag()
    {
        ExitCallbackFlag = 0;
    }

    internal static void ResetManagedStateFlag()
    {
        ManagedStateFlag = false;
    }

    internal static void ResetLogProgress()
    {
        LogProgress = (b.Progress)0;
    }

    internal static void ResetStatusProgress()
    {
        StatusProgress = (b.Progress)0;
    }

    internal static void ResetInterrogateProgress()
    {
        InterrogateProgress = (b.Progress)0;
    }

    internal static void ResetCommProgress()
    {
        CommProgress = (b.Progress)0;
    }

    /// <summary>
    /// Stores the message before calling ShutdownAppDomain. From then on GetErrorMessage returns
    /// it, and that is the text InitializeLanguageSupport puts into ModuleLoadException when
    /// loading fails.
    /// </summary>
    [SecuritySafeCritical]
    internal static void ReportDefaultAppDomainFailure(b.LanguageSupport* support)
    {
        SetErrorMessage((df*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ShutdownAppDomain();
    }

    /// <summary>
    /// Same order as ReportDefaultAppDomainFailure: the message is recorded first, then
    /// OnDomainUnload is registered as the unload handler.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReportUnloadRegistrationFailure(b.LanguageSupport* support)
    {
        SetErrorMessage((df*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUnloadHandler(new EventHandler(OnDomainUnload));
    }

    /// <summary>
    /// Gives OnDomainUnload and CleanupAfterLoadFailure one shared call site for
    /// _app_exit_callback.
    /// </summary>
    [SecurityCritical]
    internal static void InvokeAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback, then clears the startup state in a fixed order. EntryPointInitialized
    /// is cleared first. If NativeCrtInitialized is set, the native runtime is shut down through
    /// _cexit, the startup state returns to uninitialized and that flag is cleared.
    /// DllMainInitialized is cleared last. The cookie is not used, and the result is always 0.
    /// </summary>
    [SecurityCritical]
    internal static int RunModuleExitCleanup(void* cookie)
    {
        _exit_callback();
        EntryPointInitialized = false;
        if (NativeCrtInitialized)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            NativeCrtInitialized = false;
        }
        DllMainInitialized = false;
        return 0;
    }

    /// <summary>
    /// Runs the app exit callback at most once, and only while ExitCallbackArmed is set.
    /// DllModuleCount is decremented before the callback, and the domain lock is released after it
    /// only if the count reached 0. With two loaded modules the count goes from 2 to 1 and the lock
    /// stays; the last unload takes it to 0 and releases it.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void OnDomainUnload(object A_0, EventArgs A_1)
    {
        if (ExitCallbackArmed != 0 && Interlocked.Exchange(ref ExitCallbackFlag, 1) == 0)
        {
            bool releaseDomainLock = Interlocked.Decrement(ref DllModuleCount) == 0;
            InvokeAppExitCallback();
            if (releaseDomainLock)
            {
                ReleaseDomainLock();
            }
        }
    }

    /// <summary>
    /// Undoes the module-count increment made by InitializeLanguageSupport and runs the exit
    /// callback, without the armed check and one-shot latch that OnDomainUnload applies. Any
    /// failure during this cleanup is raised as a nested exception carrying both errors, which
    /// replaces the pending load error.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void CleanupAfterLoadFailure(b.LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool releaseDomainLock = Interlocked.Decrement(ref DllModuleCount) == 0;
            InvokeAppExitCallback();
            if (releaseDomainLock)
            {
                ReleaseDomainLock();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Allocates the error-message handle that the other support methods read from offset 0;
    /// DestroyLanguageSupport frees it.
    /// </summary>
    [SecurityCritical]
    internal static b.LanguageSupport* ConstructLanguageSupport(b.LanguageSupport* support)
    {
        AllocErrorMessage((df*)support);
        return support;
    }

    [SecurityCritical]
    internal static void DestroyLanguageSupport(b.LanguageSupport* support)
    {
        FreeErrorMessage((df*)support);
    }

    /// <summary>
    /// Loads the module and turns any failure into ModuleLoadException. A default message is stored
    /// first so there is always text to report; the message read at the moment of failure is the
    /// one used, so any text stored after the default takes its place.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void InitializeLanguageSupport(b.LanguageSupport* support)
    {
        bool decrementModuleCount = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((df*)support, "The C++ module failed to load.\n");
            // The increment sits in the finally block of an empty try, after
            // PrepareConstrainedRegions, so a thread abort cannot split it from setting
            // decrementModuleCount. That flag tells the catch blocks whether there is a count to
            // undo.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref DllModuleCount);
                decrementModuleCount = true;
            }
            LoadModule(support);
        }
        catch (Exception innerException)
        {
            // Cleanup runs only if the count was raised. A failure before that point, such as in
            // SetErrorMessage, goes straight to the throw.
            if (decrementModuleCount)
            {
                CleanupAfterLoadFailure(support, innerException);
            }
            // If CleanupAfterLoadFailure throws its nested exception, this line is not reached and
            // the nested exception propagates instead.
            ThrowModuleLoadException(GetErrorMessage((df*)support), innerException);
        }
        catch
        {
            // Thrown objects that are not Exception instances end up here and produce the same
            // ModuleLoadException, with no inner exception.
            if (decrementModuleCount)
            {
                CleanupAfterLoadFailure(support, null);
            }
            ThrowModuleLoadException(GetErrorMessage((df*)support), (Exception)null);
        }
    }

    /// <summary>
    /// The message store is one 4-byte slot holding a GCHandle whose target is the current message
    /// string. The target is cast to string, so the result is null until a message is set.
    /// </summary>
    [SecuritySafeCritical]
    internal static string GetErrorMessage(df* store)
    {
        nint target = *(int*)store;
        GCHandle gCHandle = (GCHandle)target;
        return (string)gCHandle.Target;
    }

    /// <summary>
    /// Replaces the handle's target in place. The slot value stays the same and no new handle is
    /// allocated, and the previous message is no longer referenced by this store.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static df* SetErrorMessage(df* store, string message)
    {
        nint target = *(int*)store;
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Target = message;
        return store;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot. Any later Get or Set on this store would convert 0 and
    /// throw.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeErrorMessage(df* store)
    {
        nint target = *(int*)store;
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)store = 0;
    }

    /// <summary>
    /// Creates the handle with a null target. This must run before SetErrorMessage or
    /// GetErrorMessage, since both convert the slot back to a GCHandle.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static df* AllocErrorMessage(df* store)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)store = intPtr.ToInt32();
        return store;
    }

    /// <summary>
    /// Identifies this module through the type b.ThisModule, so tokens resolved against the
    /// returned handle refer to this module's metadata.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The incoming value is not called directly. It is cast to int and used as a metadata method
    /// token, resolved in this module, and the resolved method's native entry point is returned. An
    /// invalid token makes ResolveMethodHandle throw.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
