/*
 * Lets managed code work on native objects through raw pointers: each helper takes the object as
 * self and reads or writes a field at a fixed byte offset, with pointers held in 4-byte int slots.
 * Enum and device values inside native records live in 4-byte GCHandle slots that Construct
 * allocates, Assign fills, Get reads and Destroy frees. Text conversion keeps a 128-element inline
 * buffer and spills to the heap only for longer strings, while vector and archive helpers copy
 * 20-, 80- and 140-byte records. Module startup and shutdown share the static fields:
 * InitializeLock must succeed before the at-exit lists are created and extended.
 */
#pragma warning disable 109, 114, 219, 429, 168, 162

internal static partial class Module1
{
	/// <summary>
	/// Encoded pointer one past the last registered entry of the app-domain exit list;
	/// _initatexit_app_domain starts it equal to the begin pointer, and _atexit_helper decodes it,
	/// stores the new function there and re-encodes the advanced value.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value read by GetLockHandle, which returns null while this is null;
	/// SetLockObject clears it before handing the new lock object to aix.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe void* lockHandle;

	/// <summary>
	/// Counts InitializeLock calls: AddLockReference resets it to 0 when IsLockInitialized is false
	/// and then increments it, and RemoveLockReference calls aiz when a decrement brings it to
	/// exactly 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int lockRefCount;

	/// <summary>
	/// Capacity of the app-domain exit list in 4-byte entries, not bytes; it starts at 32 to match
	/// the 128-byte block, and _atexit_helper raises it whenever it enlarges the block.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Encoded start of the app-domain exit list block; the block comes from AllocHGlobal and is
	/// moved by ReAllocHGlobal, so this pointer can change on any registration that grows the list.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Progress marker for one startup stage; in the code here it is only written, by
	/// ResetInitializedVtables, which puts it back to NotStarted.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress initializedVtables;

	/// <summary>
	/// Stays 0 until OnDomainUnload first runs its body; that method swaps in 1 with
	/// Interlocked.Exchange so the exit callback and akm run at most once even if the unload event
	/// is raised again. ResetUninitialized sets it back to 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int uninitialized;

	/// <summary>
	/// Progress marker put back to NotStarted by ResetInitializedNative.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress initializedNative;

	/// <summary>
	/// OnDomainUnload does nothing while this is 0, so unload handling is skipped unless a startup
	/// path has set it; ResetInitialized clears it.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int initialized;

	/// <summary>
	/// Progress marker put back to NotStarted by ResetInitializedPerProcess.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress initializedPerProcess;

	/// <summary>
	/// Cleared by ResetIsDefaultDomain.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static bool isDefaultDomain;

	/// <summary>
	/// Progress marker put back to NotStarted by ResetInitializedPerAppDomain.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress initializedPerAppDomain;

	/// <summary>
	/// The exit-list begin and end pointers are kept encoded; every read goes through DecodePointer
	/// and every write through EncodePointer, so a raw assignment to those fields would later be
	/// decoded into a wrong address.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Security.SecurityCritical]
	public static extern unsafe void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Counterpart of DecodePointer; the value passed in is what a later DecodePointer call on the
	/// result gives back.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Security.SecurityCritical]
	public static extern unsafe void* EncodePointer(void* _Ptr);

	/// <summary>
	/// ThisCall passes p0 as the native object the member works on; the string imports below follow
	/// the same pattern, taking the string's storage as their first argument.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringConstruct(ATL.af* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	/// <summary>
	/// Releases the critical section that CompleteInfoConstruct initializes at offset 40 of a
	/// CompleteInfo; CompleteInfoDestroy is the caller here.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DeleteCriticalSection([System.Runtime.InteropServices.Out] _RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// Releases heap buffers created by calloc or _recalloc in the buffer helpers; those helpers
	/// compare against the inline buffer first, so the inline storage at self+4 is never passed
	/// here.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void free([System.Runtime.InteropServices.In] void* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void _CxxThrowException([System.Runtime.InteropServices.In] void* p0, [System.Runtime.InteropServices.In] _s__ThrowInfo* p1);

	/// <summary>
	/// ThrowHResult routes one specific HRESULT here and every other one to AfxThrowOleException.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern void AfxThrowMemoryException();

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern void AfxThrowOleException([System.Runtime.InteropServices.In] int p0);

	/// <summary>
	/// Turns an HRESULT into a native exception. AllocateWideBuffer and AllocateAnsiBuffer call it
	/// both for bad arguments and for allocations that return null, and ThrowLastWin32Error calls
	/// it with a converted Win32 error.
	/// </summary>
	internal static void ThrowHResult(int hr)
	{
		// This is the code the buffer helpers pass after a null allocation; ThrowLastWin32Error
		// also lands here for Win32 error 14, since 14 OR 0x80070000 is 0x8007000E, which is
		// -2147024882 as an int.
		if (hr == -2147024882)
		{
			AfxThrowMemoryException();
		}
		AfxThrowOleException(hr);
	}

	/// <summary>
	/// ConvertToWide, ConvertToAnsi and ThrowLastWin32Error read this straight after the call that
	/// failed, because any call in between could replace the thread's last error value.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern uint GetLastError();

	[System.Security.SuppressUnmanagedCodeSecurity]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	internal static extern unsafe void delete(void* p0, uint p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __std_exception_copy([System.Runtime.InteropServices.In] global::__std_exception_data* p0, [System.Runtime.InteropServices.Out] global::__std_exception_data* p1);

	[System.Security.SuppressUnmanagedCodeSecurity]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	internal static extern unsafe void DeleteArray(void* p0, uint p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __std_exception_destroy(global::__std_exception_data* p0);

	/// <summary>
	/// Three overloads append to the string at p0, taking a byte, a char pointer or an ag pointer
	/// as the appended value.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringAppend(ATL.af* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringAppend(ATL.af* p0, char* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringAppend(ATL.af* p0, ATL.ag* p1);

	/// <summary>
	/// The U2 marshaling returns the character as an unsigned 16-bit value.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
	internal static extern unsafe char StringGetAt(ATL.ag* p0, int p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void AnsiStringDestroy(ATL.cd* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.cd* AnsiStringConstruct(ATL.cd* p0, sbyte* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe sbyte* AnsiStringGetText(ATL.ce* p0);

	/// <summary>
	/// AllocateWideBuffer and AllocateAnsiBuffer use this for the first heap allocation when the
	/// buffer still points at the inline storage; p0 is the element count and p1 the element size,
	/// and the block comes back zero-filled.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void* calloc(uint p0, uint p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringConstruct(ATL.af* p0, char* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void StringArraySetSize(CStringArray* p0, int p1, int p2);

	/// <summary>
	/// The DataPoints imports come in getter and setter pairs for flow values, level values, units,
	/// point count and set type; the units getters take caller-supplied bt or bu storage and return
	/// that type, whose first slot FlowUnitsHandleGet or LevelUnitsHandleGet reads as a GCHandle.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe float* DataPointsGetFlowValues(CDataPoints* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe bt* DataPointsGetFlowUnits(CDataPoints* p0, bt* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe float* DataPointsGetLevelValues(CDataPoints* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe bu* DataPointsGetLevelUnits(CDataPoints* p0, bu* p1);

	/// <summary>
	/// The point count travels as a single byte in both directions, so it is limited to 0 through
	/// 255.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte DataPointsGetPointCount(CDataPoints* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ENUM_DATA_POINTS_SET_TYPE DataPointsGetSetType(CDataPoints* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DataPointsSetFlowUnits(CDataPoints* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DataPointsSetFlowValues(CDataPoints* p0, float* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DataPointsSetLevelUnits(CDataPoints* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DataPointsSetPointCount(CDataPoints* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DataPointsSetLevelValues(CDataPoints* p0, float* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DataPointsSetSetType(CDataPoints* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte DataPointsGetTableIndex(CDataPoints* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringAssign(ATL.af* p0, char* p1);

	/// <summary>
	/// PrimaryDeviceGetParameter takes an int selector and returns a float; the thirteen numbered
	/// Setting getters and thirteen setters below each move a single byte.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe float PrimaryDeviceGetParameter(CPrimaryDevice* p0, int p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe float PrimaryDeviceGetValue(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting1(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting2(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting3(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting4(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting5(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting6(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting7(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting8(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting9(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting10(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting11(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting12(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe byte PrimaryDeviceGetSetting13(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool PrimaryDeviceSetParameter(CPrimaryDevice* p0, float p1, byte p2);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetValue(CPrimaryDevice* p0, float p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting1(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting2(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting3(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting4(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting5(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting6(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting7(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting8(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting9(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting10(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting11(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting12(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PrimaryDeviceSetSetting13(CPrimaryDevice* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool bOleToElnonoTime(ATL.COleDateTime* p0, uint* p1, byte* p2);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.COleDateTime* odtElnonoToOleTime(ATL.COleDateTime* p0, uint p1, int p2);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.COleDateTime* odtConvertTime(ATL.COleDateTime* p0, uint p1, int p2);

	/// <summary>
	/// Logs an error code without text; ComPortSetComPort and ComPortSetBaudRate log
	/// ERR_CS_PORT_OPEN through it and PacketCheckCrc logs ERR_CS_CRC_MISMATCH.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern void vLogError(ENUM_ERR p0);

	/// <summary>
	/// DeviceGetPort calls this for an out-of-range port index, and SerializePartitions and
	/// SerializePorts call it when a nonzero count comes with a null array.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern void AfxThrowInvalidArgException();

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringAssign(ATL.af* p0, sbyte* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringConstruct(ATL.af* p0, sbyte* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void StringEmpty(ATL.ag* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int StringGetLength(ATL.ag* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringAssign(ATL.af* p0, ATL.af* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe char* StringGetBuffer(ATL.ag* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe char* StringGetText(ATL.ag* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringConstruct(ATL.af* p0, ATL.af* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void StringDestroy(ATL.af* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* strGetLastErrorText(ATL.af* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern ENUM_ERR eGetLastErrorCode();

	/// <summary>
	/// PacketFreeBuffers releases the packet header and body blocks through this single-argument
	/// form.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	internal static extern unsafe void DeleteArray(void* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void* AllocateArray(uint p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void vLogError(ENUM_ERR p0, ATL.af* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void OutputDebugStringW(char* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int CloseHandle(void* p0);

	/// <summary>
	/// ComPortWaitForCompletion polls every 100 ms and ComPortAbort every 250 ms with this,
	/// blocking the calling thread between checks.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern void Sleep(uint p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void* CreateEventW(_SECURITY_ATTRIBUTES* p0, int p1, int p2, char* p3);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int _localtime64_s(tm* p0, long* p1);

	/// <summary>
	/// These convert between a SYSTEMTIME and the double day count that a COleDateTime keeps in its
	/// first 8 bytes, the value OleDateTimeSubtract reads directly.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int SystemTimeToVariantTime(_SYSTEMTIME* p0, double* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int VariantTimeToSystemTime(double p0, _SYSTEMTIME* p1);

	/// <summary>
	/// TimeGetCurrent passes null, so only the returned 64-bit seconds value is used.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe long _time64(long* p0);

	/// <summary>
	/// Entered on the critical section whose address a CritSec stores at offset 0; CritSecLeave
	/// releases that same section, so the two calls must pair up on one thread.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// Returns how many bytes were actually read; SerializePartitions and SerializePorts treat any
	/// count below the request as a failed read.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint ArchiveRead(CArchive* p0, void* p1, uint p2);

	/// <summary>
	/// The serializer read loops call this with cause value 3 and no file name when ArchiveRead
	/// comes up short.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void AfxThrowArchiveException(int p0, char* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void ArchiveWrite(CArchive* p0, void* p1, uint p2);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe CPlex* PlexCreate(CPlex** p0, uint p1, uint p2);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void delete(void* p0);

	/// <summary>
	/// PortArraySerialize writes the element count before the port records when storing and reads
	/// it back first when loading, so the loading side can resize before the data arrives.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint ArchiveReadCount(CArchive* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void ArchiveWriteCount(CArchive* p0, uint p1);

	/// <summary>
	/// PartitionListRemoveAll hands the list's block chain from offset 20 to this and then clears
	/// that slot.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PlexFreeChain(CPlex* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool PromTableFindPrimaryDevice(CPromTable* p0, CPrimaryDevice* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool PromTableFindDataPoints(CPromTable* p0, CDataPoints* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DataPointsInitialize(CDataPoints* p0, byte p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DataPointsDestroy(CDataPoints* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe CDataPoints* DataPointsConstruct(CDataPoints* p0);

	/// <summary>
	/// These getters report through the pointer argument and return a one-byte bool;
	/// PrimaryDeviceGetDeviceType takes cy storage whose first slot PrimaryDeviceTypeHandleGet
	/// reads as a GCHandle.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool PrimaryDeviceGetDeviceCode(CPrimaryDevice* p0, byte* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool PrimaryDeviceGetDeviceType(CPrimaryDevice* p0, cy* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool PrimaryDeviceGetAreaVelocityType(CPrimaryDevice* p0, ENUM_AREA_VELOCITY_TYPE* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool PrimaryDeviceGetManningType(CPrimaryDevice* p0, ENUM_MANNING_TYPE* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void PromTableDestroy(CPromTable* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe CPromTable* PromTableConstruct(CPromTable* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe CPrimaryDevice* PrimaryDeviceConstruct(CPrimaryDevice* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void vLogError(ENUM_ERR p0, ATL.cd* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern int __CxxQueryExceptionSize();

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// ComBstrDestroy passes the BSTR held at offset 0 of a CComBSTR.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void SysFreeString(char* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int VarBstrFromDate(double p0, uint p1, uint p2, char** p3);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int StringLoadResource(ATL.af* p0, uint p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void WriteTrace(sbyte* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void StringArraySetAt(CStringArray* p0, int p1, ATL.af* p2);

	/// <summary>
	/// Takes the string storage in p0 and a string manager such as the one AfxGetStringManager
	/// returns.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.ag* SimpleStringConstruct(ATL.ag* p0, ATL.IAtlStringMgr* p1);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void SimpleStringDestroy(ATL.ag* p0);

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// FilterUnhandledException writes the exception record and context into the slots these two
	/// return before it calls terminate.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void** __current_exception_context();

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern void terminate();

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void** __current_exception();

	[System.Security.SuppressUnmanagedCodeSecurity]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	internal static extern void __security_init_cookie();

	internal static unsafe void* AllocateAligned(uint _Bytes)
	{
		void* block;
		void* aligned;
		uint paddedBytes;
		// If adding the padding wraps past 2^32 the sum ends up no larger than _Bytes, for example
		// 0xFFFFFFF0 + 35 = 0x13, and that case goes to lf before any allocation.
		paddedBytes = _Bytes + 35u;
		if (paddedBytes <= _Bytes)
		{
			lf();
		}
		block = @new(paddedBytes);
		if (block != null)
		{
			// Rounds block+35 down to a multiple of 32 with the mask 0xFFFFFFE0: a block at 0x1004
			// gives 0x1027 & 0xFFFFFFE0 = 0x1020, and 0x1004 is written to 0x101C, just below the
			// aligned address, so the original block can be found from the aligned pointer alone.
			aligned = (void*)((uint)block + 35u & 4294967264u);
			*(int*)((nint)aligned - 4L) = (int)block;
			return aligned;
		}
		// A null block goes to _invalid_parameter_noinfo_noreturn; PartitionEntryAllocate, the
		// caller here, does not test the result for null itself.
		_invalid_parameter_noinfo_noreturn();
		return null;
	}

	/// <summary>
	/// Plain allocation used by AllocateAligned for padded blocks and by PartitionEntryAllocate for
	/// entry arrays under 4096 bytes.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe void* @new(uint p0);

	/// <summary>
	/// Layout of a CBlankingVelocity as the accessors below use it: double blanking distance at 0,
	/// double minimum depth at 8, error flag byte at 16 and minimum depth index int at 20. All four
	/// start at zero; bytes 17 to 19 are padding and are not written.
	/// </summary>
	internal static unsafe CBlankingVelocity* BlankingVelocityConstruct(CBlankingVelocity* self)
	{
		*(double*)self = 0;
		*(double*)((nint)self + 8L) = 0;
		*(sbyte*)((nint)self + 16L) = 0;
		*(int*)((nint)self + 20L) = 0;
		return self;
	}

	/// <summary>
	/// Nothing in the object owns memory or handles, so destruction has no work to do.
	/// </summary>
	internal static unsafe void BlankingVelocityDestroy(CBlankingVelocity* self)
	{
	}

	internal static unsafe double BlankingVelocityGetBlankingDistance(CBlankingVelocity* self)
	{
		return *(double*)self;
	}

	internal static unsafe double BlankingVelocityGetMinimumDepth(CBlankingVelocity* self)
	{
		return *(double*)((nint)self + 8L);
	}

	/// <summary>
	/// Any nonzero byte counts as an error, while BlankingVelocitySetError writes the bool as 0 or
	/// 1.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool BlankingVelocityGetError(CBlankingVelocity* self)
	{
		return *(byte*)((nint)self + 16L) != 0;
	}

	/// <summary>
	/// The stored int is cast back to the enum without a range check, so any value written by
	/// native code comes through unchanged.
	/// </summary>
	internal static unsafe ENUM_MINIMUM_DEPTH_INDEX BlankingVelocityGetMinimumDepthIndex(CBlankingVelocity* self)
	{
		return (ENUM_MINIMUM_DEPTH_INDEX)(*(int*)((nint)self + 20L));
	}

	internal static unsafe void BlankingVelocitySetBlankingDistance(CBlankingVelocity* self, double dBlankingDistance)
	{
		*(double*)self = dBlankingDistance;
	}

	internal static unsafe void BlankingVelocitySetMinimumDepth(CBlankingVelocity* self, double dMinimumDepth)
	{
		*(double*)((nint)self + 8L) = dMinimumDepth;
	}

	internal static unsafe void BlankingVelocitySetError(CBlankingVelocity* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bError)
	{
		*(bool*)((nint)self + 16L) = bError;
	}

	internal static unsafe void BlankingVelocitySetMinimumDepthIndex(CBlankingVelocity* self, ENUM_MINIMUM_DEPTH_INDEX eMinimumDepthIndex)
	{
		*(int*)((nint)self + 20L) = (int)eMinimumDepthIndex;
	}

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe ATL.af* StringConstruct(ATL.af* p0, byte* p1);

	/// <summary>
	/// Copies every field into self and returns self so assignments can chain. Layout: equation
	/// string at 0, partition number byte 4, secondary index 5, predefined index 6, condition index
	/// 7, equation type int 8, two ints at 12 and 16 that only this copy touches, minimum sampler
	/// pacing double 24, and true and false pacing intervals as ushorts at 32 and 34. Bytes 20 to
	/// 23 are alignment padding before the double and are skipped.
	/// </summary>
	internal static unsafe CLogicEquation* LogicEquationAssign(CLogicEquation* self, CLogicEquation* other)
	{
		// The string goes through StringAssign rather than a 4-byte copy so the native string
		// assignment manages its buffer; unlike PortAssign there is no check for self and other
		// being the same object.
		_ = StringAssign((ATL.af*)self, (ATL.af*)other);
		*(byte*)((nint)self + 4L) = *(byte*)((nint)other + 4L);
		*(byte*)((nint)self + 5L) = *(byte*)((nint)other + 5L);
		*(byte*)((nint)self + 6L) = *(byte*)((nint)other + 6L);
		*(byte*)((nint)self + 7L) = *(byte*)((nint)other + 7L);
		*(int*)((nint)self + 8L) = *(int*)((nint)other + 8L);
		*(int*)((nint)self + 12L) = *(int*)((nint)other + 12L);
		*(int*)((nint)self + 16L) = *(int*)((nint)other + 16L);
		*(double*)((nint)self + 24L) = *(double*)((nint)other + 24L);
		*(ushort*)((nint)self + 32L) = *(ushort*)((nint)other + 32L);
		*(ushort*)((nint)self + 34L) = *(ushort*)((nint)other + 34L);
		return self;
	}

	/// <summary>
	/// The first 4 bytes of a CCmdDispatcher hold the CComPort pointer; with no port it reports
	/// closed, otherwise it compares the port's state slot with COM_STATE_OPEN.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool CmdDispatcherIsOpen(CCmdDispatcher* self)
	{
		// The port pointer is stored as a 32-bit int, so it is read as int and reinterpreted as an
		// address.
		uint port = (uint)*(int*)self;
		return port != 0 && ComPortGetState((CComPort*)port) == ENUM_COM_STATE.COM_STATE_OPEN;
	}

	/// <summary>
	/// Forwards to ComPortSetModemName only when the byte at offset 8 is nonzero and a port exists;
	/// in every other case the name is dropped with no error and no return value.
	/// </summary>
	internal static unsafe void CmdDispatcherSetModemName(CCmdDispatcher* self, ATL.af* strModemName)
	{
		// The same byte at offset 8 gates CmdDispatcherSetPhoneNumber, while the TCP setters below
		// do not look at it.
		if (*(byte*)((nint)self + 8L) != 0)
		{
			uint port = (uint)*(int*)self;
			if (port != 0)
			{
				ComPortSetModemName((CComPort*)port, strModemName);
			}
		}
	}

	/// <summary>
	/// Same gating as CmdDispatcherSetModemName: it needs the byte at offset 8 set and a port
	/// present, and is silently ignored otherwise.
	/// </summary>
	internal static unsafe void CmdDispatcherSetPhoneNumber(CCmdDispatcher* self, ATL.af* strPhoneNumber)
	{
		if (*(byte*)((nint)self + 8L) != 0)
		{
			uint port = (uint)*(int*)self;
			if (port != 0)
			{
				ComPortSetPhoneNumber((CComPort*)port, strPhoneNumber);
			}
		}
	}

	/// <summary>
	/// Forwards whenever a port exists, with no check of the byte at offset 8, and does nothing
	/// without a port.
	/// </summary>
	internal static unsafe void CmdDispatcherSetTcpAddress(CCmdDispatcher* self, ATL.af* tcpAddress)
	{
		uint port = (uint)*(int*)self;
		if (port != 0)
		{
			ComPortSetTcpAddress((CComPort*)port, tcpAddress);
		}
	}

	/// <summary>
	/// Like CmdDispatcherSetTcpAddress, skipped silently when no port is attached.
	/// </summary>
	internal static unsafe void CmdDispatcherSetTcpPort(CCmdDispatcher* self, ushort tcpPort)
	{
		uint port = (uint)*(int*)self;
		if (port != 0)
		{
			ComPortSetTcpPort((CComPort*)port, tcpPort);
		}
	}

	/// <summary>
	/// Returns false when no port is attached; otherwise returns ComPortSetComPort's result, which
	/// is false, with a logged error, while the port is open.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool CmdDispatcherSetComPort(CCmdDispatcher* self, byte uibComPort)
	{
		uint port = (uint)*(int*)self;
		return port != 0 && ComPortSetComPort((CComPort*)port, uibComPort);
	}

	/// <summary>
	/// Same rules as CmdDispatcherSetComPort: false without a port, and false plus an
	/// ERR_CS_PORT_OPEN log entry if the port is open.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool CmdDispatcherSetBaudRate(CCmdDispatcher* self, uint uilBaudRate)
	{
		uint port = (uint)*(int*)self;
		return port != 0 && ComPortSetBaudRate((CComPort*)port, uilBaudRate);
	}

	/// <summary>
	/// Stores the id at offset 20 of the dispatcher itself, not on the port, so it is kept even
	/// when no port is attached.
	/// </summary>
	internal static unsafe void CmdDispatcherSetSenderId(CCmdDispatcher* self, uint uilSenderID)
	{
		*(int*)((nint)self + 20L) = (int)uilSenderID;
	}

	/// <summary>
	/// The three comm-status queries share oc and differ only in the command code they pass;
	/// CommStat is an out parameter and the string pointer is passed through with it.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool CmdDispatcherGetCommStatusReport(CCmdDispatcher* self, [System.Runtime.InteropServices.Out] TY_COMM_STATUS* CommStat, ATL.af* strReport)
	{
		return oc(self, CommStat, ENUM_DEV_CMDS.DEV_CMD_GET_COMM_STATUS_REPORT, strReport);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool CmdDispatcherGetCommStatusHistory(CCmdDispatcher* self, [System.Runtime.InteropServices.Out] TY_COMM_STATUS* CommStat, ATL.af* strHistory)
	{
		return oc(self, CommStat, ENUM_DEV_CMDS.DEV_CMD_GET_COMM_STATUS_HISTORY, strHistory);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool CmdDispatcherGetCommStatusDescription(CCmdDispatcher* self, [System.Runtime.InteropServices.Out] TY_COMM_STATUS* CommStat, ATL.af* strDescription)
	{
		return oc(self, CommStat, ENUM_DEV_CMDS.DEV_CMD_GET_COMM_STATUS_DESCRIPTION, strDescription);
	}

	/// <summary>
	/// A wide conversion buffer keeps its current data pointer at offset 0 and inline storage at
	/// offset 4; only a pointer that differs from the inline address came from the heap and is
	/// freed. ConvertToWide leaves the pointer null for null input, and free ignores null in the C
	/// runtime.
	/// </summary>
	internal static unsafe void WideBufferDestroy(ATL.br* self)
	{
		char* pInlineData = (char*)*(int*)self;
		if (pInlineData != (char*)((nint)self + 4L))
		{
			free(pInlineData);
		}
	}

	/// <summary>
	/// Same ownership rule as WideBufferDestroy for the 1-byte buffer filled by ConvertToAnsi.
	/// </summary>
	internal static unsafe void AnsiBufferDestroy(ATL.bs* self)
	{
		sbyte* pInlineData = (sbyte*)*(int*)self;
		if (pInlineData != (sbyte*)((nint)self + 4L))
		{
			free(pInlineData);
		}
	}

	/// <summary>
	/// The first 4 bytes of a bt hold a GCHandle as an int; the target is unboxed as the flow units
	/// enum, so a handle still holding a null target throws NullReferenceException here.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_FLOW_UNITS_EX FlowUnitsHandleGet(bt* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_FLOW_UNITS_EX)handle.Target;
	}

	/// <summary>
	/// Frees the GCHandle and zeroes the slot. Afterwards any Get on the same storage converts a
	/// zero IntPtr to a GCHandle, which throws InvalidOperationException, and a second Destroy
	/// fails the same way, so each handle must be destroyed exactly once.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void FlowUnitsHandleDestroy(bt* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Same pattern as FlowUnitsHandleGet for the level units enum held in a bu.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_LEVEL_UNITS_EX LevelUnitsHandleGet(bu* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_LEVEL_UNITS_EX)handle.Target;
	}

	/// <summary>
	/// Frees and zeroes the bu handle slot; like the other Destroy helpers it must run once per
	/// constructed handle.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void LevelUnitsHandleDestroy(bu* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Reads the communication port type enum from the GCHandle in the first slot of a bp; a null
	/// target throws on unboxing.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_COMM_PORT_TYPE_EX CommPortTypeHandleGet(bp* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_COMM_PORT_TYPE_EX)handle.Target;
	}

	/// <summary>
	/// Copies other's value into self's existing handle rather than allocating a new one, so self
	/// must already have been constructed; the value is read through CommPortTypeHandleGet and so
	/// throws if other's target is null.
	/// </summary>
	internal static unsafe bp* CommPortTypeHandleAssign(bp* self, bp* other)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		var value = CommPortTypeHandleGet(other);
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Boxes the enum value and stores it as the target of self's existing handle; the handle, and
	/// so the int in the slot, stays the same.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe bp* CommPortTypeHandleAssign(bp* self, LorsaNor.ENUM_COMM_PORT_TYPE_EX value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, ending the lifetime begun by either
	/// CommPortTypeHandleConstruct overload.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void CommPortTypeHandleDestroy(bp* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and stores its value as an int in the first slot.
	/// Get must not be called until an Assign has stored a value, because a null target cannot be
	/// unboxed.
	/// </summary>
	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe bp* CommPortTypeHandleConstruct(bp* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Reads the recording mode enum from a bv handle slot; throws on a null target like the other
	/// getters.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_PART_RECORDING_MODE_EX RecordingModeHandleGet(bv* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_PART_RECORDING_MODE_EX)handle.Target;
	}

	/// <summary>
	/// Frees and zeroes the bv handle slot.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void RecordingModeHandleDestroy(bv* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Copy construction: allocates a new handle for self that targets the same boxed value as
	/// other. The two handles are independent afterwards, because the Assign helpers replace the
	/// target instead of changing the box, so assigning to one never shows through the other.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe bv* RecordingModeHandleConstruct(bv* self, bv* other)
	{
		var handlePointer = new System.IntPtr(*(int*)other);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
		return self;
	}

	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_PART_LOGGING_TYPE_EX LoggingTypeHandleGet(bw* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_PART_LOGGING_TYPE_EX)handle.Target;
	}

	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void LoggingTypeHandleDestroy(bw* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Copy construction for the logging type handle, with the same independence between the two
	/// handles as RecordingModeHandleConstruct.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe bw* LoggingTypeHandleConstruct(bw* self, bw* other)
	{
		var handlePointer = new System.IntPtr(*(int*)other);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
		return self;
	}

	/// <summary>
	/// Passes the vector itself to px; PartitionEntryVectorHolderDestroy differs by passing the
	/// pointer stored in the holder, and only when that pointer is non-null.
	/// </summary>
	internal static unsafe void PartitionEntryVectorDestroy(std.bx* self)
	{
		px(self);
	}

	[System.Security.SuppressUnmanagedCodeSecurity]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	internal static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// Frees and zeroes the port subtype handle slot.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void PortSubtypeHandleDestroy(bz* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Copy construction of a port subtype handle, allocating a separate handle on the same target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe bz* PortSubtypeHandleConstruct(bz* self, bz* other)
	{
		var handlePointer = new System.IntPtr(*(int*)other);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
		return self;
	}

	[System.Security.SuppressUnmanagedCodeSecurity, System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	internal static extern unsafe int* _errno();

	[System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo();

	/// <summary>
	/// Frees and zeroes the port type handle slot; PortAssign writes through this handle, so it has
	/// to stay allocated for the port's whole lifetime.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void PortTypeHandleDestroy(ca* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Copy construction of a port type handle on the same target as other.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe ca* PortTypeHandleConstruct(ca* self, ca* other)
	{
		var handlePointer = new System.IntPtr(*(int*)other);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
		return self;
	}

	/// <summary>
	/// Reads other's battery type through BatteryTypeHandleGet and stores it in self's existing
	/// handle; both must already be constructed.
	/// </summary>
	internal static unsafe cb* BatteryTypeHandleAssign(cb* self, cb* other)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		var value = BatteryTypeHandleGet(other);
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Frees and zeroes the battery type handle slot.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void BatteryTypeHandleDestroy(cb* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Copy construction of a battery type handle on the same target as other.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe cb* BatteryTypeHandleConstruct(cb* self, cb* other)
	{
		var handlePointer = new System.IntPtr(*(int*)other);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
		return self;
	}

	/// <summary>
	/// Copies the language value into self's existing handle, reading other through
	/// LanguageHandleGet, which throws if other's target is null.
	/// </summary>
	internal static unsafe cc* LanguageHandleAssign(cc* self, cc* other)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		var value = LanguageHandleGet(other);
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Frees and zeroes the language handle slot.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void LanguageHandleDestroy(cc* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe cc* LanguageHandleConstruct(cc* self, cc* other)
	{
		var handlePointer = new System.IntPtr(*(int*)other);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
		return self;
	}

	/// <summary>
	/// The holder keeps a single vector pointer at offset 0; a null pointer means it holds nothing,
	/// and px is not called.
	/// </summary>
	internal static unsafe void PartitionEntryVectorHolderDestroy(std.cf* self)
	{
		uint vector = (uint)*(int*)self;
		if (vector != 0)
		{
			px(vector);
		}
	}

	/// <summary>
	/// Fills a wide buffer from a byte string in code page nCodePage. The slot at offset 0 must
	/// already hold null, the inline address self+4 or a heap block, because AllocateWideBuffer
	/// frees or reallocates whatever non-inline pointer it finds there. Null input just sets the
	/// slot to null. On failure any heap block is freed and an exception is raised from the last
	/// Win32 error.
	/// </summary>
	internal static unsafe void ConvertToWide(ATL.br* self, sbyte* psz, uint nCodePage)
	{
		if (psz == null)
		{
			*(int*)self = 0;
		}
		else
		{
			var psz1 = psz;
			// Walks to the terminating zero byte; psz1 ends at the terminator, or stays at psz for
			// an empty string.
			if (*psz != 0)
			{
				var psz2 = psz;
				do
				{
					psz2++;
				} while (*psz2 != 0);
				psz1 = psz2;
			}
			// The length counts the terminator: for "ab" psz1 - psz is 2 and nLength is 3, and an
			// empty string gives 1, so the converted text always carries a terminator.
			var nLength = (int)((nint)psz1 - (nint)psz + 1);
			// The first attempt sizes the output at one wide character per input byte; if the slot
			// still points at the inline area, lengths up to 128 stay inline and longer ones get a
			// heap block.
			AllocateWideBuffer((char**)self, nLength, (char*)((nint)self + 4), 128);
			// Flags are 0 and the source length includes the terminator, so the output includes a
			// terminating wide zero; a return of 0 means the conversion failed.
			if (0 == MultiByteToWideChar(nCodePage, 0, psz, nLength, (char*)*(int*)self, nLength))
			{
				bool converted = false;
				// For last error 122 the code asks for the required size by passing a null output
				// buffer and 0, resizes to exactly that, and converts again.
				if (GetLastError() == 122)
				{
					var nLength1 = MultiByteToWideChar(nCodePage, 0, psz, nLength, null, 0);
					AllocateWideBuffer((char**)self, nLength1, (char*)((nint)self + 4), 128);
					converted = 0 != MultiByteToWideChar(nCodePage, 0, psz, nLength, (char*)*(int*)self, nLength1);
				}
				// Reached for any other error or when the retry also fails: the heap buffer, if
				// one is in use, is released before ThrowLastWin32Error raises the exception.
				if (!converted)
				{
					FreeWideHeap((char*)*(int*)self, (char*)((nint)self + 4), 128);
					ThrowLastWin32Error();
				}
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

	/// <summary>
	/// Fills a byte buffer from a wide string in code page nConvertCodePage, with the same slot
	/// precondition and null handling as ConvertToWide; the default-character arguments are passed
	/// as null.
	/// </summary>
	internal static unsafe void ConvertToAnsi(ATL.bs* self, char* psz, uint nConvertCodePage)
	{
		if (psz == null)
		{
			*(int*)self = 0;
		}
		else
		{
			var psz1 = psz;
			// Counts 16-bit units up to the terminating zero unit.
			if (*(short*)psz != 0)
			{
				var psz2 = psz;
				do
				{
					psz2++;
				} while (*(short*)psz2 != 0);
				psz1 = psz2;
			}
			// The pointer difference is in bytes, so it is halved to get units and 1 is added for
			// the terminator: for "ab" that is (4 >> 1) + 1 = 3 units.
			var nLength = (int)((((nint)psz1 - (nint)psz) >> 1) + 1);
			// The first attempt allows 4 output bytes per unit, 12 bytes for that example; if the
			// code page needs more, error 122 leads to a size query and a second conversion as in
			// ConvertToWide.
			var nLength1 = nLength << 2;
			// Up to 128 bytes fit in the inline area at offset 4, so a 33-unit input asks for 132
			// bytes and goes to the heap even when its converted text would fit inline.
			AllocateAnsiBuffer((sbyte**)self, nLength1, (sbyte*)((nint)self + 4), 128);
			if (0 == WideCharToMultiByte(nConvertCodePage, 0, psz, nLength, (sbyte*)*(int*)self, nLength1, null, null))
			{
				bool converted = false;
				if (GetLastError() == 122)
				{
					nLength1 = WideCharToMultiByte(nConvertCodePage, 0, psz, nLength, null, 0, null, null);
					AllocateAnsiBuffer((sbyte**)self, nLength1, (sbyte*)((nint)self + 4), 128);
					converted = 0 != WideCharToMultiByte(nConvertCodePage, 0, psz, nLength, (sbyte*)*(int*)self, nLength1, null, null);
				}
				if (!converted)
				{
					FreeAnsiHeap((sbyte*)*(int*)self, (sbyte*)((nint)self + 4), 128);
					ThrowLastWin32Error();
				}
			}
		}
	}

	[System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	/// <summary>
	/// Points a vector at fresh storage for _Newcapacity 20-byte entries: first (offset 0) and last
	/// (offset 4) both become the block, leaving the vector empty, and end (offset 8) becomes block
	/// + capacity*20, for example 0x2000 + 3*20 = 0x203C. Any block the three pointers held before
	/// is not released here.
	/// </summary>
	internal static unsafe void PartitionEntryVectorBuy(std.bx* self, uint _Newcapacity)
	{
		CPartitionEntry* block = PartitionEntryAllocate((std.cg*)self, _Newcapacity);
		*(int*)self = (int)block;
		*(int*)((nint)self + 4L) = (int)block;
		*(int*)((nint)self + 8L) = (int)((int)_Newcapacity * 20 + (nint)block);
	}

	/// <summary>
	/// Placement form of delete: the storage belongs to the caller, so there is nothing to release.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place, d.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Reads the battery type enum from a cb handle; BatteryTypeHandleAssign uses it to read the
	/// source side.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_BATTYPE_EX BatteryTypeHandleGet(cb* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_BATTYPE_EX)handle.Target;
	}

	/// <summary>
	/// Reads the language enum from a cc handle; LanguageHandleAssign uses it to read the source
	/// side.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_LANGUAGE_EX LanguageHandleGet(cc* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_LANGUAGE_EX)handle.Target;
	}

	/// <summary>
	/// Leaves entries in [_First, _Last) untouched, so removing a range does no per-entry cleanup;
	/// PartitionEntryVectorAssignRange likewise only moves last back when it shrinks.
	/// </summary>
	internal static unsafe void PartitionEntryVectorDestroyRange(std.bx* self, CPartitionEntry* _First, CPartitionEntry* _Last)
	{
	}

	internal static unsafe CPartitionEntry* PartitionEntryAllocate(std.cg* self, uint _Count)
	{
		// Counts above 214748364 go to lf; any count that passes multiplies to at most 214748364 *
		// 20 = 4294967280 bytes, so the product below cannot wrap.
		if (_Count > 214748364u)
		{
			lf();
		}
		uint byteCount = _Count * 20u;
		void* block;
		if (byteCount >= 4096u)
		{
			block = AllocateAligned(byteCount);
		}
		else if (byteCount != 0)
		{
			block = @new(byteCount);
		}
		else
		{
			block = null;
		}
		return (CPartitionEntry*)block;
	}

	/// <summary>
	/// Frees only a buffer that is not the inline one, so calling it on a buffer still using inline
	/// storage is harmless.
	/// </summary>
	internal static unsafe void FreeWideHeap(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength)
	{
		if (pBuff != pszFixedBuffer)
		{
			free(pBuff);
		}
	}

	/// <summary>
	/// Same rule as FreeWideHeap for byte buffers.
	/// </summary>
	internal static unsafe void FreeAnsiHeap(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength)
	{
		if (pBuff != pszFixedBuffer)
		{
			free(pBuff);
		}
	}

	/// <summary>
	/// Makes *ppBuff point at storage for nLength wide characters, preferring the inline buffer of
	/// nFixedBufferLength characters. A null ppBuff, negative nLength or null pszFixedBuffer each
	/// raise the same HRESULT through ThrowHResult. The current pointer picks the path: heap and
	/// large uses _recalloc, heap and small frees back to inline, inline and large uses calloc,
	/// inline and small stays put. With a limit of 128, a request for 300 gets a 600-byte zeroed
	/// block, and a later request for 50 frees it and returns to inline.
	/// </summary>
	internal static unsafe void AllocateWideBuffer(char** ppBuff, int nLength, char* pszFixedBuffer, int nFixedBufferLength)
	{
		if (ppBuff == null)
		{
			ThrowHResult(-2147024809);
		}
		if (nLength < 0)
		{
			ThrowHResult(-2147024809);
		}
		if (pszFixedBuffer == null)
		{
			ThrowHResult(-2147024809);
		}
		// The current pointer is read back from the slot as a 32-bit value, as everywhere in this
		// code.
		uint buffer = (uint)*(int*)ppBuff;
		if ((int)buffer != (nint)pszFixedBuffer)
		{
			// _recalloc keeps the existing contents and zero-fills any growth; if it returns null
			// the slot still holds the old pointer when the out-of-memory HRESULT is thrown.
			if (nLength > nFixedBufferLength)
			{
				char* reallocated = (char*)_recalloc((void*)buffer, (uint)nLength, 2);
				if (reallocated == null)
				{
					ThrowHResult(-2147024882);
				}
				*(int*)ppBuff = (int)reallocated;
			}
			else
			{
				// Shrinking to the inline size releases the heap block and switches back to the
				// inline area, so heap memory is held only while the text needs it.
				free((void*)buffer);
				*(int*)ppBuff = (int)pszFixedBuffer;
			}
		}
		else if (nLength > nFixedBufferLength)
		{
			*(int*)ppBuff = (int)calloc((uint)nLength, 2);
		}
		else
		{
			*(int*)ppBuff = (int)pszFixedBuffer;
		}
		// Catches a null from calloc on the inline-to-heap path, which has no check of its own.
		if (*(int*)ppBuff == 0)
		{
			ThrowHResult(-2147024882);
		}
	}

	/// <summary>
	/// Byte version of AllocateWideBuffer with the same checks and paths; element size is 1, so
	/// with a limit of 128 a request for 300 gets a 300-byte zeroed heap block.
	/// </summary>
	internal static unsafe void AllocateAnsiBuffer(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength)
	{
		if (ppBuff == null)
		{
			ThrowHResult(-2147024809);
		}
		if (nLength < 0)
		{
			ThrowHResult(-2147024809);
		}
		if (pszFixedBuffer == null)
		{
			ThrowHResult(-2147024809);
		}
		uint buffer = (uint)*(int*)ppBuff;
		if ((int)buffer != (nint)pszFixedBuffer)
		{
			if (nLength > nFixedBufferLength)
			{
				// Growth of an existing heap block keeps its bytes and zero-fills the rest; a null
				// result throws with the old pointer still in the slot.
				sbyte* reallocated = (sbyte*)_recalloc((void*)buffer, (uint)nLength, 1);
				if (reallocated == null)
				{
					ThrowHResult(-2147024882);
				}
				*(int*)ppBuff = (int)reallocated;
			}
			else
			{
				// Returning to the inline area releases the heap block first.
				free((void*)buffer);
				*(int*)ppBuff = (int)pszFixedBuffer;
			}
		}
		else if (nLength > nFixedBufferLength)
		{
			*(int*)ppBuff = (int)calloc((uint)nLength, 1);
		}
		else
		{
			*(int*)ppBuff = (int)pszFixedBuffer;
		}
		// Catches a null from calloc on the inline-to-heap path.
		if (*(int*)ppBuff == 0)
		{
			ThrowHResult(-2147024882);
		}
	}

	[System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _recalloc(void* p0, uint p1, uint p2);

	/// <summary>
	/// DefaultDomainExitCallback calls this only when kf is set, then resets the native startup
	/// state.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	/// <summary>
	/// Nothing to release, so destruction is empty.
	/// </summary>
	internal static unsafe void ContainerProxyDestroy(std.ch* self)
	{
	}

	/// <summary>
	/// Raises an exception for the thread's last Win32 error, converted to an HRESULT and sent
	/// through ThrowHResult. Values that are 0 or negative as an int pass through unchanged;
	/// positive ones keep their low 16 bits and get 0x80070000 ORed in, so error 5 becomes
	/// 0x80070005 and error 14 becomes 0x8007000E, the value that selects AfxThrowMemoryException.
	/// </summary>
	internal static void ThrowLastWin32Error()
	{
		uint lastError = GetLastError();
		uint hresult;
		// An error of 0 therefore becomes HRESULT 0 and still goes to ThrowHResult.
		if ((int)lastError <= 0)
		{
			hresult = lastError;
		}
		else
		{
			hresult = lastError & 65535u | 2147942400u;
		}
		ThrowHResult((int)hresult);
	}

	/// <summary>
	/// The three timeout setters store their int at offsets 40, 44 and 48 of the port with no range
	/// check and regardless of whether the port is open.
	/// </summary>
	internal static unsafe void ComPortSetCharacterTimeout(CComPort* self, int iCharacterTimeout)
	{
		*(int*)((nint)self + 40L) = iCharacterTimeout;
	}

	internal static unsafe void ComPortSetPacketTimeout(CComPort* self, int iPacketTimeout)
	{
		*(int*)((nint)self + 44L) = iPacketTimeout;
	}

	internal static unsafe void ComPortSetWakeUpTimeout(CComPort* self, int iWakeUpTimeout)
	{
		*(int*)((nint)self + 48L) = iWakeUpTimeout;
	}

	/// <summary>
	/// Refuses to change the port number while the state slot at offset 52 equals COM_STATE_OPEN,
	/// logging ERR_CS_PORT_OPEN and returning false; otherwise stores the number in the byte at
	/// offset 10 and returns true.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ComPortSetComPort(CComPort* self, byte uibComPort)
	{
		bool result;
		if (*(int*)((nint)self + 52L) != (int)ENUM_COM_STATE.COM_STATE_OPEN)
		{
			*(byte*)((nint)self + 10L) = uibComPort;
			result = true;
		}
		else
		{
			result = false;
			vLogError(ENUM_ERR.ERR_CS_PORT_OPEN);
		}

		return result;
	}

	/// <summary>
	/// Same open-state rule as ComPortSetComPort for the baud rate at offset 12; the uint is stored
	/// bit for bit through an int cast.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ComPortSetBaudRate(CComPort* self, uint uilBaudRate)
	{
		bool result;
		if (*(int*)((nint)self + 52L) != (int)ENUM_COM_STATE.COM_STATE_OPEN)
		{
			*(int*)((nint)self + 12L) = (int)uilBaudRate;
			result = true;
		}
		else
		{
			result = false;
			vLogError(ENUM_ERR.ERR_CS_PORT_OPEN);
		}

		return result;
	}

	/// <summary>
	/// The connection setters below write strings at offsets 16, 20 and 24 and a ushort at 28, and
	/// unlike the port number and baud rate they do not check whether the port is open.
	/// </summary>
	internal static unsafe void ComPortSetModemName(CComPort* self, ATL.af* strModemName)
	{
		StringAssign((ATL.af*)((nint)self + 16L), strModemName);
	}

	internal static unsafe void ComPortSetPhoneNumber(CComPort* self, ATL.af* strPhoneNumber)
	{
		StringAssign((ATL.af*)((nint)self + 20L), strPhoneNumber);
	}

	internal static unsafe void ComPortSetTcpAddress(CComPort* self, ATL.af* tcpAddress)
	{
		StringAssign((ATL.af*)((nint)self + 24L), tcpAddress);
	}

	internal static unsafe void ComPortSetTcpPort(CComPort* self, ushort tcpPort)
	{
		*(ushort*)((nint)self + 28L) = tcpPort;
	}

	/// <summary>
	/// Offset 52 is the state slot that ComPortSetComPort and ComPortSetBaudRate test and that the
	/// Close helpers set to 0.
	/// </summary>
	internal static unsafe ENUM_COM_STATE ComPortGetState(CComPort* self)
	{
		return (ENUM_COM_STATE)(*(int*)((nint)self + 52L));
	}

	/// <summary>
	/// Returns a pointer into the port object, not a copy, so the caller sees later changes and
	/// must not use it after the port is gone.
	/// </summary>
	internal static unsafe TY_COMM_ERROR_STATUS* ComPortGetErrorStatus(CComPort* self)
	{
		return (TY_COMM_ERROR_STATUS*)((nint)self + 56L);
	}

	/// <summary>
	/// Loops until sg returns true for the CompleteInfo at offset 108, sleeping 100 ms per round
	/// and sending a CommErrorStatusUpdate message through MessageDispatcher.SendMessage each time.
	/// The result is si's value for that CompleteInfo; if sg is already true on entry, no message
	/// is sent.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ComPortWaitForCompletion(CComPort* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bProcessMessages)
	{
		CompleteInfo* completeInfo = (CompleteInfo*)((nint)self + 108L);
		if (!sg(completeInfo))
		{
			do
			{
				Sleep(100);
				// The first constructor argument is 0 when bProcessMessages is true and 1 when it
				// is false; the second is always 0.
				var statusUpdate = new Telnovex.Messages.CommSvr.CommErrorStatusUpdate((uint)(bProcessMessages ? 0 : 1), 0);
				Telnovex.Messages.MessageDispatcher.SendMessage(statusUpdate);
				// A receiver of the message can set BreakImmediately; the code then sets the byte
				// at offset 30 to 1 and calls sl with true, the same two steps ComPortAbort takes,
				// and keeps polling until sg returns true.
				if (statusUpdate.BreakImmediately)
				{
					*(sbyte*)((nint)self + 30L) = 1;
					sl(completeInfo, true);
				}
			} while (!sg(completeInfo));
		}

		return si(completeInfo);
	}

	/// <summary>
	/// Sets the byte at offset 30 to 1, calls sl with true on the CompleteInfo at offset 108 and
	/// then waits in 250 ms steps until sg returns true, with no time limit; the result is always
	/// true.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ComPortAbort(CComPort* self)
	{
		*(sbyte*)((nint)self + 30L) = 1;
		CompleteInfo* completeInfo = (CompleteInfo*)((nint)self + 108L);
		sl(completeInfo, true);
		if (!sg(completeInfo))
		{
			do
			{
				Sleep(250);
			} while (!sg(completeInfo));
		}
		return true;
	}

	/// <summary>
	/// Stores the flag in the byte at offset 172.
	/// </summary>
	internal static unsafe void ComPortSetMonitored(CComPort* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isMonitored)
	{
		*(bool*)((nint)self + 172L) = isMonitored;
	}

	/// <summary>
	/// Both queries below read the CompleteInfo at offset 108 once, without waiting.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ComPortHasCompleted(CComPort* self)
	{
		return sg((CompleteInfo*)((nint)self + 108L));
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ComPortWasAborted(CComPort* self)
	{
		return sm((CompleteInfo*)((nint)self + 108L));
	}

	/// <summary>
	/// Returns the 64-bit value at offset 32 of the port.
	/// </summary>
	internal static unsafe long ComPortGetLastActivityTime(CComPort* self)
	{
		return *(long*)((nint)self + 32L);
	}

	/// <summary>
	/// Reads the synchronous device object from a ct handle; the cast yields null for a null target
	/// and throws InvalidCastException for an object of another type. SyncDeviceHandleDereference
	/// does the same.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe NodeTalk2.SynchronousCommunicationsDevice SyncDeviceHandleGet(ct* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (NodeTalk2.SynchronousCommunicationsDevice)handle.Target;
	}

	[System.Security.SecuritySafeCritical()]
	internal static unsafe NodeTalk2.SynchronousCommunicationsDevice SyncDeviceHandleDereference(ct* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (NodeTalk2.SynchronousCommunicationsDevice)handle.Target;
	}

	/// <summary>
	/// Frees and zeroes the ct handle slot; a Get afterwards throws InvalidOperationException.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void SyncDeviceHandleDestroy(ct* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe ct* SyncDeviceHandleConstruct(ct* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Stores self minus date into span and returns span. Each operand is first put on a continuous
	/// day scale: values above minus half a second, since 5.787037037037037E-06 days times 86400 is
	/// 0.5 seconds, are kept, and lower values are mirrored around their ceiling as 2*ceiling(v) -
	/// v. For example -1.25 becomes -1 - (-1.25 + 1) = -0.75, and 2.5 minus that gives 3.25.
	/// </summary>
	internal static unsafe ATL.COleDateTimeSpan* OleDateTimeSubtract(ATL.COleDateTime* self, ATL.COleDateTimeSpan* span, ATL.COleDateTime* date)
	{
		var startValue = *(double*)self;
		double start;
		if (startValue > -5.787037037037037E-06)
		{
			start = startValue;
		}
		else
		{
			var ceiling = System.Math.Ceiling(startValue);
			start = ceiling - (startValue - ceiling);
		}
		var endValue = *(double*)date;
		double end;
		if (endValue > -5.787037037037037E-06)
		{
			end = endValue;
		}
		else
		{
			var ceiling = System.Math.Ceiling(endValue);
			end = ceiling - (endValue - ceiling);
		}
		// The status int at offset 8 of the span starts at 0 and becomes 1 when the difference
		// lies outside plus or minus 3615897.
		var difference = start - end;
		*(double*)span = difference;
		*(int*)((nint)span + 8L) = 0;
		if (difference < -3615897.0 || difference > 3615897.0)
		{
			*(int*)((nint)span + 8L) = 1;
		}
		return span;
	}

	/// <summary>
	/// Fills a CTime with the current time from _time64 and returns the same pointer.
	/// </summary>
	internal static unsafe ATL.CTime* TimeGetCurrent(ATL.CTime* self)
	{
		*(long*)self = _time64(null);
		return self;
	}

	[System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int strncpy_s(sbyte* p0, uint p1, sbyte* p2, uint p3);

	/// <summary>
	/// A CritSec holds a pointer to its critical section at offset 0, not the section itself, so
	/// the section must outlive the CritSec and must have been entered on this thread.
	/// </summary>
	internal static unsafe void CritSecLeave(CritSec* self)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)*(int*)self);
	}

	/// <summary>
	/// Zeroes the flag bytes and ints in the first 37 bytes and initializes the critical section
	/// embedded at offset 40. The section has to be initialized before anything enters it, and
	/// CompleteInfoDestroy must run exactly once to delete it.
	/// </summary>
	internal static unsafe CompleteInfo* CompleteInfoConstruct(CompleteInfo* self)
	{
		*(sbyte*)self = 0;
		*(sbyte*)((nint)self + 1L) = 0;
		*(int*)((nint)self + 4L) = 0;
		*(sbyte*)((nint)self + 8L) = 0;
		*(int*)((nint)self + 12L) = 0;
		*(int*)((nint)self + 16L) = 0;
		*(sbyte*)((nint)self + 20L) = 0;
		*(int*)((nint)self + 24L) = 0;
		*(int*)((nint)self + 28L) = 0;
		*(int*)((nint)self + 32L) = 0;
		*(sbyte*)((nint)self + 36L) = 0;
		InitializeCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 40L));
		return self;
	}

	internal static unsafe void CompleteInfoDestroy(CompleteInfo* self)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 40L));
	}

	[System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void InitializeCriticalSection([System.Runtime.InteropServices.Out] _RTL_CRITICAL_SECTION* p0);

	[System.Runtime.InteropServices.DllImport("", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LeaveCriticalSection([System.Runtime.InteropServices.Out] _RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// The device embeds its sub-objects at fixed offsets: status at 8, primary device at 96,
	/// sampler at 212, blanking velocity at 224 and comm status at 256. These getters return
	/// pointers into the device, valid only as long as the device is.
	/// </summary>
	internal static unsafe CStatus* DeviceGetStatus(CDevice* self)
	{
		return (CStatus*)((nint)self + 8L);
	}

	internal static unsafe CPrimaryDevice* DeviceGetPrimaryDevice(CDevice* self)
	{
		return (CPrimaryDevice*)((nint)self + 96L);
	}

	internal static unsafe CSampler* DeviceGetSampler(CDevice* self)
	{
		return (CSampler*)((nint)self + 212L);
	}

	internal static unsafe CBlankingVelocity* DeviceGetBlankingVelocity(CDevice* self)
	{
		return (CBlankingVelocity*)((nint)self + 224L);
	}

	internal static unsafe void DeviceSetPassword(CDevice* self, uint uilPassword)
	{
		*(int*)((nint)self + 248L) = (int)uilPassword;
	}

	/// <summary>
	/// Reads byte 32 of the embedded status, byte 40 of the device, through
	/// StatusGetNumberOfPartitions.
	/// </summary>
	internal static unsafe byte DeviceGetNumberOfPartitions(CDevice* self)
	{
		return StatusGetNumberOfPartitions((CStatus*)((nint)self + 8L));
	}

	/// <summary>
	/// Treats uibPartitionNumber as a position in the partition list at offset 132, not as the
	/// number PartitionGetNumber reports. For an index below the count at 132+12 it starts at the
	/// head node stored at 132+4 and follows the next link in each node's first slot index times,
	/// so index 2 takes two hops; the partition record starts 8 bytes into the node.
	/// </summary>
	internal static unsafe CPartition* DeviceGetPartition(CDevice* self, byte uibPartitionNumber)
	{
		int index = uibPartitionNumber;
		cz.CNode* node;
		if (index < *(int*)((nint)self + 132L + 12L) && index >= 0)
		{
			node = (cz.CNode*)*(int*)((nint)self + 132L + 4L);
			if (index != 0)
			{
				do
				{
					index--;
					node = (cz.CNode*)*(int*)node;
				} while (index != 0);
			}
		}
		else
		{
			node = null;
		}

		return (CPartition*)((nint)node + 8L);
	}

	/// <summary>
	/// Ports form a contiguous array of 80-byte records whose data pointer is at offset 160+4 and
	/// count at 160+8, so index 3 yields data + 240. An index at or beyond the count ends in
	/// AfxThrowInvalidArgException.
	/// </summary>
	internal static unsafe CPort* DeviceGetPort(CDevice* self, byte uibPortNumber)
	{
		int index = uibPortNumber;
		if (index >= 0 && index < *(int*)((nint)self + 160L + 8L))
		{
			return (CPort*)(index * 80 + *(int*)((nint)self + 160L + 4L));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	/// <summary>
	/// The command enum is narrowed to a byte and looked up in the supported-commands bitmap
	/// embedded at offset 180.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool DeviceSupportsCommand(CDevice* self, ENUM_DEV_CMDS eCommand)
	{
		return SupportedCommandsHasOpCode((CSupportedCommands*)((nint)self + 180L), (byte)eCommand);
	}

	internal static unsafe TY_COMM_STATUS* DeviceGetCommStatus(CDevice* self)
	{
		return (TY_COMM_STATUS*)((nint)self + 256L);
	}

	/// <summary>
	/// Reads the primary device type enum from a cy handle; throws on a null target like the other
	/// getters.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_PRIMARY_DEVICE_EX PrimaryDeviceTypeHandleGet(cy* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_PRIMARY_DEVICE_EX)handle.Target;
	}

	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void PrimaryDeviceTypeHandleDestroy(cy* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Allocates the handle with no target; a Get before any value is stored throws.
	/// </summary>
	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe cy* PrimaryDeviceTypeHandleConstruct(cy* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Copy construction of a communication port type handle on the same target as other, unlike
	/// the one-argument overload, which starts with a null target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe bp* CommPortTypeHandleConstruct(bp* self, bp* other)
	{
		var handlePointer = new System.IntPtr(*(int*)other);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
		return self;
	}

	/// <summary>
	/// Reads the port subtype enum from a bz handle; PortSubtypeHandleAssign uses it to read the
	/// source side.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_PORT_SUBTYPE PortSubtypeHandleGet(bz* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_PORT_SUBTYPE)handle.Target;
	}

	/// <summary>
	/// Reads the port type enum from a ca handle; PortTypeHandleAssign uses it to read the source
	/// side.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe LorsaNor.ENUM_PORT_TYPE PortTypeHandleGet(ca* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (LorsaNor.ENUM_PORT_TYPE)handle.Target;
	}

	/// <summary>
	/// Empties the partition list: calls ly on each node's record, following next links from the
	/// head at offset 4, then zeroes the slots at 12, 16, 8 and 4 and passes the block chain at
	/// offset 20 to PlexFreeChain before clearing that slot. An empty list skips the walk but still
	/// resets every slot.
	/// </summary>
	internal static unsafe void PartitionListRemoveAll(cz* self)
	{
		cz.CNode* node = (cz.CNode*)*(int*)((nint)self + 4L);
		if (node != null)
		{
			do
			{
				ly((CPartition*)((nint)node + 8L));
				node = (cz.CNode*)*(int*)node;
			} while (node != null);
		}

		*(int*)((nint)self + 12L) = 0;
		*(int*)((nint)self + 16L) = 0;
		*(int*)((nint)self + 8L) = 0;
		*(int*)((nint)self + 4L) = 0;
		PlexFreeChain((CPlex*)*(int*)((nint)self + 20L));
		*(int*)((nint)self + 20L) = 0;
	}

	/// <summary>
	/// Bit 0 of the archive's int at offset 24 picks the direction: clear means storing, so the
	/// port count at offset 8 is written; set means loading, so a count is read and passed to wi
	/// with -1. The data pointer at offset 4 and the count at 8 are read only after that, so they
	/// reflect the resized array.
	/// </summary>
	internal static unsafe void PortArraySerialize(da* self, CArchive* archive)
	{
		if ((*(int*)((nint)archive + 24L) & 1) == 0)
		{
			ArchiveWriteCount(archive, (uint)*(int*)((nint)self + 8L));
		}
		else
		{
			var count = ArchiveReadCount(archive);
			wi(self, (int)count, -1);
		}

		SerializePorts(archive, (CPort*)*(int*)((nint)self + 4L), *(int*)((nint)self + 8L));
	}

	/// <summary>
	/// Returns a node to the list's free chain: calls ly on its record, links the node in front of
	/// the free list at offset 16 and decrements the count at 12. It does not touch the node's
	/// neighbours, so the caller must already have unlinked it. When the count reaches 0 the whole
	/// list is reset by PartitionListRemoveAll, which also releases the block chain.
	/// </summary>
	internal static unsafe void PartitionListFreeNode(cz* self, cz.CNode* node)
	{
		ly((CPartition*)((nint)node + 8L));
		*(int*)node = *(int*)((nint)self + 16L);
		*(int*)((nint)self + 16L) = (int)node;
		*(int*)((nint)self + 12L) = *(int*)((nint)self + 12L) + -1;
		if (*(int*)((nint)self + 12L) == 0)
		{
			PartitionListRemoveAll(self);
		}
	}

	/// <summary>
	/// Copies nCount 140-byte partition records to or from the archive as raw bytes, in the
	/// direction given by bit 0 of the archive's int at offset 24. A zero count with a null array
	/// is allowed; a nonzero count with a null array throws.
	/// </summary>
	internal static unsafe void SerializePartitions(CArchive* ar, CPartition* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		uint remaining = (uint)nCount;
		CPartition* current = pElements;
		if ((*(int*)((nint)ar + 24L) & 1) == 0)
		{
			while (remaining > 0)
			{
				// Chunks are capped at 15339168 records, which is 2147483520 bytes, so each byte
				// count stays below 2^31 and survives the int cast when the pointer advances; 3
				// records make a single 420-byte chunk.
				uint chunk = remaining >= 15339168u ? 15339168u : remaining;
				uint byteCount = chunk * 140u;
				ArchiveWrite(ar, current, byteCount);
				remaining -= chunk;
				current = (CPartition*)((int)byteCount + (nint)current);
			}
		}
		else
		{
			while (remaining > 0)
			{
				uint chunk = remaining >= 15339168u ? 15339168u : remaining;
				uint byteCount = chunk * 140u;
				// A short read raises an archive exception; the break only matters if that call
				// returns.
				if (ArchiveRead(ar, current, byteCount) != byteCount)
				{
					AfxThrowArchiveException(3, null);
					break;
				}
				remaining -= chunk;
				current = (CPartition*)((int)byteCount + (nint)current);
			}
		}
	}

	/// <summary>
	/// Same raw transfer as SerializePartitions for 80-byte port records.
	/// </summary>
	internal static unsafe void SerializePorts(CArchive* ar, CPort* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		uint remaining = (uint)nCount;
		CPort* current = pElements;
		if ((*(int*)((nint)ar + 24L) & 1) == 0)
		{
			while (remaining > 0)
			{
				// 26843545 records of 80 bytes are 2147483600 bytes, again just under 2^31 per
				// chunk.
				uint chunk = remaining >= 26843545u ? 26843545u : remaining;
				uint byteCount = chunk * 80u;
				ArchiveWrite(ar, current, byteCount);
				remaining -= chunk;
				current = (CPort*)((int)byteCount + (nint)current);
			}
		}
		else
		{
			while (remaining > 0)
			{
				uint chunk = remaining >= 26843545u ? 26843545u : remaining;
				uint byteCount = chunk * 80u;
				// As in SerializePartitions, a read that returns fewer bytes than requested ends
				// in an archive exception.
				if (ArchiveRead(ar, current, byteCount) != byteCount)
				{
					AfxThrowArchiveException(3, null);
					break;
				}
				remaining -= chunk;
				current = (CPort*)((int)byteCount + (nint)current);
			}
		}
	}

	internal static unsafe void ObjectDump(CObject* self, CDumpContext* dc)
	{
	}

	internal static unsafe void ObjectAssertValid(CObject* self)
	{
	}

	internal static unsafe void ObjectDestroy(CObject* self)
	{
	}

	/// <summary>
	/// Returns the seconds part of a span measured in days, rounded to the nearest second. Half a
	/// second in days is added with the span's sign, the total is truncated to whole seconds and to
	/// whole minutes, and the minutes times 60 are removed before % 60. For 0.001 days: 86.4 + 0.5
	/// truncates to 86 seconds, 1.44 plus the bias truncates to 1 minute, and 86 - 60 = 26; the
	/// span -0.001 gives -26 because % keeps the sign.
	/// </summary>
	internal static unsafe int OleDateTimeSpanGetSeconds(ATL.COleDateTimeSpan* self)
	{
		var span = *(double*)self;
		double secondsRounding;
		if (span < 0)
		{
			secondsRounding = -5.787037037037037E-06;
		}
		else
		{
			secondsRounding = 5.787037037037037E-06;
		}

		// The long cast truncates toward zero, which is what turns the half-second bias into
		// rounding to the nearest second for both signs.
		double totalSeconds = (long)((span + secondsRounding) * 86400);

		double minutesRounding;
		if (span < 0)
		{
			minutesRounding = -5.787037037037037E-06;
		}
		else
		{
			minutesRounding = 5.787037037037037E-06;
		}

		return (int)(totalSeconds - (long)((span + minutesRounding) * 1440) * 60d) % 60;
	}

	internal static unsafe void delete(void* pointer, void* place, c.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Closes the serial device held in the handle at offset 200 and then writes 0 to the state
	/// slot at offset 52; if Close throws, the state is left as it was. Otherwise the result is
	/// always true.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool DirectPortClose(CDirectPort* self)
	{
		((NodeTalk2.CommunicationsDevice_SerialBase)SerialDeviceHandleGet((dd*)((nint)self + 200L))).Close();
		*(int*)((nint)self + 52L) = 0;
		return true;
	}

	/// <summary>
	/// Reads the serial device object from a dd handle; a null target gives null, which makes the
	/// Close call in DirectPortClose throw.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe NodeTalk2.CommunicationsDevice_Serial SerialDeviceHandleGet(dd* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (NodeTalk2.CommunicationsDevice_Serial)handle.Target;
	}

	/// <summary>
	/// Identical to SerialDeviceHandleGet.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe NodeTalk2.CommunicationsDevice_Serial SerialDeviceHandleDereference(dd* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (NodeTalk2.CommunicationsDevice_Serial)handle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle, so the handle must have been built by
	/// SerialDeviceHandleConstruct first.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe dd* SerialDeviceHandleAssign(dd* self, NodeTalk2.CommunicationsDevice_Serial value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Frees and zeroes the dd handle slot; a Get afterwards throws InvalidOperationException.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void SerialDeviceHandleDestroy(dd* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe dd* SerialDeviceHandleConstruct(dd* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Replaces the target of the existing ct handle with the given device;
	/// SyncDeviceHandleConstruct must have run first.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe ct* SyncDeviceHandleAssign(ct* self, NodeTalk2.SynchronousCommunicationsDevice value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// The equation setters and getters below use the layout listed at LogicEquationAssign; the
	/// equation text is the string object at offset 0.
	/// </summary>
	internal static unsafe void LogicEquationSetEquation(CLogicEquation* self, ATL.af* strEquation)
	{
		_ = StringAssign((ATL.af*)self, strEquation);
	}

	internal static unsafe void LogicEquationSetPartitionNumber(CLogicEquation* self, byte uibPartitionNumber)
	{
		*(byte*)((nint)self + 4L) = uibPartitionNumber;
	}

	internal static unsafe void LogicEquationSetPredefinedIndex(CLogicEquation* self, byte uibPredefinedIndex)
	{
		*(byte*)((nint)self + 6L) = uibPredefinedIndex;
	}

	internal static unsafe void LogicEquationSetEquationType(CLogicEquation* self, ENUM_LOGIC_EQUATION eEquationType)
	{
		*(int*)((nint)self + 8L) = (int)eEquationType;
	}

	internal static unsafe void LogicEquationSetMinimumSamplerPacing(CLogicEquation* self, double dMinimumSamplerPacing)
	{
		*(double*)((nint)self + 24L) = dMinimumSamplerPacing;
	}

	internal static unsafe void LogicEquationSetTruePacingInterval(CLogicEquation* self, ushort uiwTruePacingInterval)
	{
		*(ushort*)((nint)self + 32L) = uiwTruePacingInterval;
	}

	internal static unsafe void LogicEquationSetFalsePacingInterval(CLogicEquation* self, ushort uiwFalsePacingInterval)
	{
		*(ushort*)((nint)self + 34L) = uiwFalsePacingInterval;
	}

	/// <summary>
	/// Returns the string object inside the equation, not a copy, so changes through it alter the
	/// equation.
	/// </summary>
	internal static unsafe ATL.af* LogicEquationGetEquation(CLogicEquation* self)
	{
		return (ATL.af*)self;
	}

	internal static unsafe byte LogicEquationGetPartitionNumber(CLogicEquation* self)
	{
		return *(byte*)((nint)self + 4L);
	}

	internal static unsafe ENUM_LOGIC_EQUATION LogicEquationGetEquationType(CLogicEquation* self)
	{
		return (ENUM_LOGIC_EQUATION)(*(int*)((nint)self + 8L));
	}

	internal static unsafe byte LogicEquationGetPredefinedIndex(CLogicEquation* self)
	{
		return *(byte*)((nint)self + 6L);
	}

	internal static unsafe byte LogicEquationGetSecondaryIndex(CLogicEquation* self)
	{
		return *(byte*)((nint)self + 5L);
	}

	internal static unsafe byte LogicEquationGetConditionIndex(CLogicEquation* self)
	{
		return *(byte*)((nint)self + 7L);
	}

	internal static unsafe double LogicEquationGetMinimumSamplerPacing(CLogicEquation* self)
	{
		return *(double*)((nint)self + 24L);
	}

	internal static unsafe ushort LogicEquationGetTruePacingInterval(CLogicEquation* self)
	{
		return *(ushort*)((nint)self + 32L);
	}

	internal static unsafe ushort LogicEquationGetFalsePacingInterval(CLogicEquation* self)
	{
		return *(ushort*)((nint)self + 34L);
	}

	/// <summary>
	/// Releases the header buffer at offset 24 and the body at 28 with DeleteArray and zeroes both
	/// slots, so PacketGetHeader and PacketGetBody return null afterwards and a repeated call
	/// passes null pointers.
	/// </summary>
	internal static unsafe void PacketFreeBuffers(CPacket* self)
	{
		DeleteArray((void*)*(int*)((nint)self + 24L));
		*(int*)((nint)self + 24L) = 0;
		DeleteArray((void*)*(int*)((nint)self + 28L));
		*(int*)((nint)self + 28L) = 0;
	}

	/// <summary>
	/// Packet layout as used here: preamble at 0, receiver id 4, sender id 8, opcode ushort 12,
	/// sequence number 14, body length 15, error 16, header buffer pointer 24, body buffer pointer
	/// 28, CRC 32 and a logging flag byte at 36.
	/// </summary>
	internal static unsafe ushort PacketGetOpCode(CPacket* self)
	{
		return *(ushort*)((nint)self + 12L);
	}

	internal static unsafe byte PacketGetBodyLength(CPacket* self)
	{
		return *(byte*)((nint)self + 15L);
	}

	internal static unsafe ENUM_ERR PacketGetError(CPacket* self)
	{
		return (ENUM_ERR)(*(int*)((nint)self + 16L));
	}

	internal static unsafe byte* PacketGetHeader(CPacket* self)
	{
		return (byte*)*(int*)((nint)self + 24L);
	}

	internal static unsafe byte* PacketGetBody(CPacket* self)
	{
		return (byte*)*(int*)((nint)self + 28L);
	}

	/// <summary>
	/// Recomputes the CRC from the header and body buffers and compares it with the value stored at
	/// 32; on a mismatch it writes a debug line only when the byte at 36 is set, always logs
	/// ERR_CS_CRC_MISMATCH, and returns false.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool PacketCheckCrc(CPacket* self)
	{
		var calculatedCrc = PacketCalculateCrc(self);
		var storedCrc = *(uint*)((nint)self + 32L);
		bool result;
		if (calculatedCrc != storedCrc)
		{
			if (*(byte*)((nint)self + 36L) != 0)
			{
				Utility.Logger.LogDebug((object)"CPacket::bCheckCRC(): error ERR_CS_CRC_MISMATCH");
			}
			vLogError(ENUM_ERR.ERR_CS_CRC_MISMATCH);
			result = false;
		}
		else
		{
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Each field setter stores the value in the packet object and then calls zy with the packet,
	/// the field's address, its offset and its size in bytes; PacketSetCrc stores without calling
	/// zy.
	/// </summary>
	internal static unsafe void PacketSetPreamble(CPacket* self, uint uilPreamble)
	{
		*(int*)self = (int)uilPreamble;
		zy(self, self, 0, 4);
	}

	internal static unsafe void PacketSetReceiverId(CPacket* self, uint uilReceiverID)
	{
		CPacket* field = (CPacket*)((nint)self + 4L);
		*(int*)field = (int)uilReceiverID;
		zy(self, field, 4, 4);
	}

	internal static unsafe void PacketSetSenderId(CPacket* self, uint uilSenderID)
	{
		CPacket* field = (CPacket*)((nint)self + 8L);
		*(int*)field = (int)uilSenderID;
		zy(self, field, 8, 4);
	}

	internal static unsafe void PacketSetSequenceNumber(CPacket* self, byte uibSequenceNumber)
	{
		CPacket* field = (CPacket*)((nint)self + 14L);
		*(byte*)field = uibSequenceNumber;
		zy(self, field, 14, 1);
	}

	/// <summary>
	/// Bit 8 is always forced on: opcode 0x05 is stored as 0x0105, and PacketGetOpCode returns the
	/// value with that bit set.
	/// </summary>
	internal static unsafe void PacketSetOpCode(CPacket* self, ushort uiwOpCode)
	{
		CPacket* field = (CPacket*)((nint)self + 12L);
		*(short*)field = (short)((uint)uiwOpCode | 256u);
		zy(self, field, 12, 2);
	}

	internal static unsafe void PacketSetBodyLength(CPacket* self, byte uibBodyLength)
	{
		CPacket* field = (CPacket*)((nint)self + 15L);
		*(byte*)field = uibBodyLength;
		zy(self, field, 15, 1);
	}

	/// <summary>
	/// Stores the given value only; PacketUpdateCrc is the path that stores a freshly computed CRC.
	/// </summary>
	internal static unsafe void PacketSetCrc(CPacket* self, uint uilCRC)
	{
		*(int*)((nint)self + 32L) = (int)uilCRC;
	}

	internal static unsafe uint PacketGetCrc(CPacket* self)
	{
		return (uint)(*(int*)((nint)self + 32L));
	}

	internal static unsafe void PacketUpdateCrc(CPacket* self)
	{
		var crc = PacketCalculateCrc(self);
		*(int*)((nint)self + 32L) = (int)crc;
	}

	/// <summary>
	/// Adds 32-bit words with an end-around carry: the four header words starting 4 bytes into the
	/// header buffer, then bodyLength words of the body buffer, so the body length counts 4-byte
	/// words and the body must hold bodyLength*4 bytes. When a sum wraps, so that it ends below the
	/// word just added, 1 is added back: 0xFFFFFFFF plus 2 wraps to 1 and becomes 2.
	/// </summary>
	internal static unsafe uint PacketCalculateCrc(CPacket* self)
	{
		uint result = 0;
		uint previous = 0;
		uint word;
		byte bodyLength = *(byte*)((nint)self + 15L);
		// Header CRC
		uint* header = (uint*)(*(int*)((nint)self + 24L) + 4);
		for (byte i = 0; i < 4; i++)
		{
			word = header[i];
			result = word + result;
			// With an empty body the first three header additions also add 1 when the sum falls
			// below the previous total; the fourth uses only the comparison with the word.
			if ((bodyLength == 0 && i + 1 < 4 && result < previous) || result < word)
			{
				result++;
			}
			previous = result;
		}
		// Body CRC
		uint* body = (uint*)*(int*)((nint)self + 28L);
		for (byte i = 0; i < bodyLength; i++)
		{
			word = body[i];
			result = word + result;
			// Within the body the carry is applied to every word except the last, whose wrap is
			// not folded back.
			if (i + 1 < bodyLength)
			{
				if (result < previous || result < word)
				{
					result++;
				}
			}
			previous = result;
		}

		return result;
	}

	/// <summary>
	/// The entry vector sits at offset 0 of the partition, so the pointer returned is the partition
	/// itself viewed as a vector with first at 0, last at 4 and end at 8.
	/// </summary>
	internal static unsafe std.bx* PartitionGetEntries(CPartition* self)
	{
		return (std.bx*)self;
	}

	/// <summary>
	/// Entries are 20 bytes: first 0x1000 and last 0x103C give 60 / 20 = 3 entries.
	/// </summary>
	internal static unsafe int PartitionGetEntryCount(CPartition* self)
	{
		return (*(int*)((nint)self + 4L) - *(int*)self) / 20;
	}

	/// <summary>
	/// Partition layout used here: name string 12, number 16, data width 28, time interval 32,
	/// current use block 36, next storage location 38, creation time 40, rollover 52, extended
	/// range factor 53, first data time 56, last data time 68, last retrieval 80, slate stop time
	/// 92, slate stopped 104, slate low power 105, port number 118, size in blocks 120, last query
	/// time 124, last queried block 136.
	/// </summary>
	internal static unsafe ATL.af* PartitionGetName(CPartition* self)
	{
		return (ATL.af*)((nint)self + 12L);
	}

	internal static unsafe byte PartitionGetNumber(CPartition* self)
	{
		return *(byte*)((nint)self + 16L);
	}

	internal static unsafe uint PartitionGetTimeInterval(CPartition* self)
	{
		return (uint)(*(int*)((nint)self + 32L));
	}

	internal static unsafe ushort PartitionGetSizeInBlocks(CPartition* self)
	{
		return *(ushort*)((nint)self + 120L);
	}

	internal static unsafe ushort PartitionGetDataWidthBytes(CPartition* self)
	{
		return *(ushort*)((nint)self + 28L);
	}

	internal static unsafe ushort PartitionGetCurrentUseBlock(CPartition* self)
	{
		return *(ushort*)((nint)self + 36L);
	}

	internal static unsafe byte PartitionGetNextStorageLocation(CPartition* self)
	{
		return *(byte*)((nint)self + 38L);
	}

	internal static unsafe byte PartitionGetExtendedRangeFactor(CPartition* self)
	{
		return *(byte*)((nint)self + 53L);
	}

	internal static unsafe byte PartitionGetPortNumber(CPartition* self)
	{
		return *(byte*)((nint)self + 118L);
	}

	/// <summary>
	/// The date getters return pointers to 12-byte COleDateTime slots inside the partition, not
	/// copies, so writes through them change the partition.
	/// </summary>
	internal static unsafe ATL.COleDateTime* PartitionGetFirstDataTime(CPartition* self)
	{
		return (ATL.COleDateTime*)((nint)self + 56L);
	}

	internal static unsafe ATL.COleDateTime* PartitionGetCreationTime(CPartition* self)
	{
		return (ATL.COleDateTime*)((nint)self + 40L);
	}

	internal static unsafe ATL.COleDateTime* PartitionGetLastDataTime(CPartition* self)
	{
		return (ATL.COleDateTime*)((nint)self + 68L);
	}

	internal static unsafe ATL.COleDateTime* PartitionGetLastRetrievalTime(CPartition* self)
	{
		return (ATL.COleDateTime*)((nint)self + 80L);
	}

	internal static unsafe ATL.COleDateTime* PartitionGetSlateStopTime(CPartition* self)
	{
		return (ATL.COleDateTime*)((nint)self + 92L);
	}

	internal static unsafe ATL.COleDateTime* PartitionGetLastQueryTime(CPartition* self)
	{
		return (ATL.COleDateTime*)((nint)self + 124L);
	}

	internal static unsafe uint PartitionGetLastQueriedBlockNumber(CPartition* self)
	{
		return (uint)(*(int*)((nint)self + 136L));
	}

	/// <summary>
	/// The flags are read as bytes where any nonzero value is true; the setters write the bool as 0
	/// or 1.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool PartitionGetRollover(CPartition* self)
	{
		return *(sbyte*)((nint)self + 52L) != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool PartitionGetSlateStopped(CPartition* self)
	{
		return *(sbyte*)((nint)self + 104L) != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool PartitionGetSlateLowPower(CPartition* self)
	{
		return *(sbyte*)((nint)self + 105L) != 0;
	}

	internal static unsafe void PartitionSetName(CPartition* self, ATL.af* strPartitionName)
	{
		StringAssign((ATL.af*)((nint)self + 12L), strPartitionName);
	}

	internal static unsafe void PartitionSetNumber(CPartition* self, byte uibPartitionNumber)
	{
		*(byte*)((nint)self + 16L) = uibPartitionNumber;
	}

	internal static unsafe void PartitionSetTimeInterval(CPartition* self, uint uilTimeInterval)
	{
		*(int*)((nint)self + 32L) = (int)uilTimeInterval;
	}

	internal static unsafe void PartitionSetSizeInBlocks(CPartition* self, ushort uiwSizeInBlocks)
	{
		*(ushort*)((nint)self + 120L) = uiwSizeInBlocks;
	}

	internal static unsafe void PartitionSetDataWidthBytes(CPartition* self, ushort uiwDataWidthBytes)
	{
		*(ushort*)((nint)self + 28L) = uiwDataWidthBytes;
	}

	internal static unsafe void PartitionSetCurrentUseBlock(CPartition* self, ushort uiwCurrentUseBlock)
	{
		*(ushort*)((nint)self + 36L) = uiwCurrentUseBlock;
	}

	internal static unsafe void PartitionSetNextStorageLocation(CPartition* self, byte uibNextStorageLocation)
	{
		*(byte*)((nint)self + 38L) = uibNextStorageLocation;
	}

	internal static unsafe void PartitionSetExtendedRangeFactor(CPartition* self, byte uibExtendedRangeFactor)
	{
		*(byte*)((nint)self + 53L) = uibExtendedRangeFactor;
	}

	internal static unsafe void PartitionSetPortNumber(CPartition* self, byte uibPortNumber)
	{
		*(byte*)((nint)self + 118L) = uibPortNumber;
	}

	internal static unsafe void PartitionSetLastQueriedBlockNumber(CPartition* self, uint uilLastQueriedBlockNumber)
	{
		*(int*)((nint)self + 136L) = (int)uilLastQueriedBlockNumber;
	}

	internal static unsafe void PartitionSetRollover(CPartition* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bRollover)
	{
		*(bool*)((nint)self + 52L) = bRollover;
	}

	internal static unsafe void PartitionSetSlateStopped(CPartition* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bSlateStopped)
	{
		*(bool*)((nint)self + 104L) = bSlateStopped;
	}

	internal static unsafe void PartitionSetSlateLowPower(CPartition* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bSlateLowPower)
	{
		*(bool*)((nint)self + 105L) = bSlateLowPower;
	}

	/// <summary>
	/// Copies the recording mode from other's handle into self's existing handle.
	/// </summary>
	internal static unsafe bv* RecordingModeHandleAssign(bv* self, bv* other)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		var value = RecordingModeHandleGet(other);
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Boxes the value into self's existing handle; the slot's int does not change.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe bv* RecordingModeHandleAssign(bv* self, LorsaNor.ENUM_PART_RECORDING_MODE_EX value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Allocates the handle with no target; a Get before any Assign throws.
	/// </summary>
	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe bv* RecordingModeHandleConstruct(bv* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Copies the logging type from other's handle into self's existing handle.
	/// </summary>
	internal static unsafe bw* LoggingTypeHandleAssign(bw* self, bw* other)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		var value = LoggingTypeHandleGet(other);
		handle.Target = (object)value;
		return self;
	}

	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe bw* LoggingTypeHandleAssign(bw* self, LorsaNor.ENUM_PART_LOGGING_TYPE_EX value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Allocates the handle with no target; a Get before any Assign throws.
	/// </summary>
	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe bw* LoggingTypeHandleConstruct(bw* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Assigning a vector to itself is skipped; otherwise the right side's [first, last) range goes
	/// to PartitionEntryVectorAssignRange.
	/// </summary>
	internal static unsafe std.bx* PartitionEntryVectorAssign(std.bx* self, std.bx* _Right)
	{
		if ((nint)self != (nint)_Right)
		{
			std.forward_iterator_tag tag = default;
			PartitionEntryVectorAssignRange(self, (CPartitionEntry*)*(int*)_Right, (CPartitionEntry*)*(int*)((nint)_Right + 4L), tag);
		}
		return self;
	}

	/// <summary>
	/// When last has not reached end there is room, so acv is called with the slot at last and the
	/// entry, and last moves on by 20 bytes; a full vector instead goes to acl with the current
	/// last position.
	/// </summary>
	internal static unsafe void PartitionEntryVectorPushBack(std.bx* self, CPartitionEntry* entry)
	{
		std.bx* lastField = (std.bx*)((nint)self + 4L);
		uint last = (uint)*(int*)lastField;
		if ((int)last != *(int*)((nint)self + 8L))
		{
			CPartitionEntry** lastPointer = (CPartitionEntry**)lastField;
			acv((CPartitionEntry*)*(int*)lastPointer, entry);
			*(int*)lastPointer += 20;
		}
		else
		{
			acl(self, last, entry);
		}
	}

	internal static unsafe bz* PortSubtypeHandleAssign(bz* self, bz* other)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		var value = PortSubtypeHandleGet(other);
		handle.Target = (object)value;
		return self;
	}

	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe bz* PortSubtypeHandleAssign(bz* self, LorsaNor.ENUM_PORT_SUBTYPE value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe bz* PortSubtypeHandleConstruct(bz* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	internal static unsafe ca* PortTypeHandleAssign(ca* self, ca* other)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		var value = PortTypeHandleGet(other);
		handle.Target = (object)value;
		return self;
	}

	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe ca* PortTypeHandleAssign(ca* self, LorsaNor.ENUM_PORT_TYPE value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe ca* PortTypeHandleConstruct(ca* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Passes the target slot and the source entry to acv.
	/// </summary>
	internal static unsafe void PartitionEntryConstructAt(std.cg* allocator, CPartitionEntry* _Ptr, CPartitionEntry* source)
	{
		acv(_Ptr, source);
	}

	/// <summary>
	/// Returns the capacity to use when the vector must hold _Newsize entries: normally capacity
	/// plus half of it, or _Newsize if that is larger. Capacity 10 gives 15, so a request for 12
	/// gets 15 and a request for 20 gets 20; capacity 0 gives 0 and so always _Newsize. If growing
	/// by half would pass 214748364, the limit PartitionEntryAllocate also enforces, _Newsize is
	/// returned as is.
	/// </summary>
	internal static unsafe uint PartitionEntryVectorCalculateGrowth(std.bx* self, uint _Newsize)
	{
		uint capacity = (uint)((*(int*)((nint)self + 8L) - *(int*)self) / 20);
		uint half = capacity >> 1;
		if (capacity > 214748364u - half)
		{
			return _Newsize;
		}
		uint geometric = half + capacity;
		uint result;
		if (geometric >= _Newsize)
		{
			result = geometric;
		}
		else
		{
			result = _Newsize;
		}

		return result;
	}

	/// <summary>
	/// Replaces the contents with the 20-byte entries in [_First, _Last). If the new count fits in
	/// the current size, acw is called for each pair of slots and last moves back with no teardown
	/// of the dropped tail. If it is larger, acw covers the existing entries and the rest of the
	/// source goes to qi; when it also exceeds the capacity, acr is called first and oldCount
	/// becomes 0, so the whole range goes to qi. Size 2, capacity 5 and 4 new entries give 2 acw
	/// calls and 2 entries for qi.
	/// </summary>
	internal static unsafe void PartitionEntryVectorAssignRange(std.bx* self, CPartitionEntry* _First, CPartitionEntry* _Last, std.forward_iterator_tag tag)
	{
		uint newCount = (uint)(int)(((nint)_Last - (nint)_First) / 20);
		int first = *(int*)self;
		uint oldCount = (uint)((*(int*)((nint)self + 4L) - first) / 20);
		if (newCount > oldCount)
		{
			if (newCount > (uint)((*(int*)((nint)self + 8L) - first) / 20))
			{
				acr(self, newCount);
				oldCount = 0;
			}
			CPartitionEntry* middle = (CPartitionEntry*)((int)(oldCount * 20u) + (nint)_First);
			CPartitionEntry* destination = (CPartitionEntry*)*(int*)self;
			CPartitionEntry* source = _First;
			while (source != middle)
			{
				acw(destination, source);
				destination = (CPartitionEntry*)((nint)destination + 20);
				source = (CPartitionEntry*)((nint)source + 20);
			}
			// qi receives the remaining source range and the old last, and its result is stored as
			// the new last.
			CPartitionEntry* last = (CPartitionEntry*)*(int*)((nint)self + 4L);
			*(int*)((nint)self + 4L) = (int)qi(middle, _Last, last, (std.cg*)self);
		}
		else
		{
			// The new last is computed before copying, because only first and the count are
			// needed.
			CPartitionEntry* newLast = (CPartitionEntry*)((int)(newCount * 20u) + first);
			CPartitionEntry* destination = (CPartitionEntry*)first;
			CPartitionEntry* source = _First;
			while (source != _Last)
			{
				acw(destination, source);
				destination = (CPartitionEntry*)((nint)destination + 20);
				source = (CPartitionEntry*)((nint)source + 20);
			}
			*(int*)((nint)self + 4L) = (int)newLast;
		}
	}

	/// <summary>
	/// Releases the BSTR stored at offset 0 of the CComBSTR.
	/// </summary>
	internal static unsafe void ComBstrDestroy(ATL.CComBSTR* self)
	{
		SysFreeString((char*)*(int*)self);
	}

	/// <summary>
	/// Port layout in an 80-byte record: number 0, type handle 4, subtype handle 8, error 12, unit
	/// index 16, data width 17, value float 20, signal strength 24, spectrum strength 25, data type
	/// 28, divisor 32, offset 40, minimum 48, maximum 56, significant digits 64, decimal places 65,
	/// data type label string 68 and units string 72.
	/// </summary>
	internal static unsafe byte PortGetNumber(CPort* self)
	{
		return *(byte*)self;
	}

	internal static unsafe ENUM_PORT_ERROR PortGetError(CPort* self)
	{
		return (ENUM_PORT_ERROR)(*(int*)((nint)self + 12L));
	}

	internal static unsafe byte PortGetUnitIndex(CPort* self)
	{
		return *(byte*)((nint)self + 16L);
	}

	internal static unsafe byte PortGetDataWidth(CPort* self)
	{
		return *(byte*)((nint)self + 17L);
	}

	/// <summary>
	/// The value is stored as a float and widened to double on read, so it keeps float precision.
	/// </summary>
	internal static unsafe double PortGetValue(CPort* self)
	{
		return *(float*)((nint)self + 20L);
	}

	internal static unsafe byte PortGetSignalStrength(CPort* self)
	{
		return *(byte*)((nint)self + 24L);
	}

	internal static unsafe byte PortGetSpectrumStrength(CPort* self)
	{
		return *(byte*)((nint)self + 25L);
	}

	internal static unsafe ENUM_PORT_DATA_TYPE PortGetDataType(CPort* self)
	{
		return (ENUM_PORT_DATA_TYPE)(*(int*)((nint)self + 28L));
	}

	internal static unsafe double PortGetDivisor(CPort* self)
	{
		return *(double*)((nint)self + 32L);
	}

	internal static unsafe double PortGetOffset(CPort* self)
	{
		return *(double*)((nint)self + 40L);
	}

	internal static unsafe double PortGetMinimumValue(CPort* self)
	{
		return *(double*)((nint)self + 48L);
	}

	internal static unsafe double PortGetMaximumValue(CPort* self)
	{
		return *(double*)((nint)self + 56L);
	}

	internal static unsafe byte PortGetSignificantDigits(CPort* self)
	{
		return *(byte*)((nint)self + 64L);
	}

	internal static unsafe byte PortGetDecimalPlaces(CPort* self)
	{
		return *(byte*)((nint)self + 65L);
	}

	internal static unsafe void PortSetNumber(CPort* self, byte uibPortNumber)
	{
		*(byte*)self = uibPortNumber;
	}

	/// <summary>
	/// Stores the enum unchanged; the byte overload below maps raw codes.
	/// </summary>
	internal static unsafe void PortSetError(CPort* self, ENUM_PORT_ERROR ePortError)
	{
		*(int*)((nint)self + 12L) = (int)ePortError;
	}

	/// <summary>
	/// Keeps raw codes 0 and 128 as they are and collapses every other code to 1, so 0x05 and 0x7F
	/// both store 1 while 0x80 stores 128.
	/// </summary>
	internal static unsafe void PortSetError(CPort* self, byte uibPortError)
	{
		int portError = uibPortError;
		if (portError == 0 || portError == 128)
		{
			*(int*)((nint)self + 12L) = uibPortError;
		}
		else
		{
			*(int*)((nint)self + 12L) = 1;
		}
	}

	internal static unsafe void PortSetUnitIndex(CPort* self, byte uibUnitIndex)
	{
		*(byte*)((nint)self + 16L) = uibUnitIndex;
	}

	internal static unsafe void PortSetDataWidth(CPort* self, byte uibDataWidth)
	{
		*(byte*)((nint)self + 17L) = uibDataWidth;
	}

	internal static unsafe void PortSetValue(CPort* self, float fPortValue)
	{
		*(float*)((nint)self + 20L) = fPortValue;
	}

	internal static unsafe void PortSetSignalStrength(CPort* self, byte uibSignalStrength)
	{
		*(byte*)((nint)self + 24L) = uibSignalStrength;
	}

	internal static unsafe void PortSetSpectrumStrength(CPort* self, byte uibSpectrumStrength)
	{
		*(byte*)((nint)self + 25L) = uibSpectrumStrength;
	}

	internal static unsafe void PortSetDataType(CPort* self, ENUM_PORT_DATA_TYPE ePortDataType)
	{
		*(int*)((nint)self + 28L) = (int)ePortDataType;
	}

	internal static unsafe void PortSetDivisor(CPort* self, double dDivisor)
	{
		*(double*)((nint)self + 32L) = dDivisor;
	}

	internal static unsafe void PortSetOffset(CPort* self, double dOffset)
	{
		*(double*)((nint)self + 40L) = dOffset;
	}

	internal static unsafe void PortSetMinimumValue(CPort* self, double dMinimumValue)
	{
		*(double*)((nint)self + 48L) = dMinimumValue;
	}

	internal static unsafe void PortSetMaximumValue(CPort* self, double dMaximumValue)
	{
		*(double*)((nint)self + 56L) = dMaximumValue;
	}

	internal static unsafe void PortSetSignificantDigits(CPort* self, byte uibSignificantDigits)
	{
		*(byte*)((nint)self + 64L) = uibSignificantDigits;
	}

	internal static unsafe void PortSetDecimalPlaces(CPort* self, byte uibDecimalPlaces)
	{
		*(byte*)((nint)self + 65L) = uibDecimalPlaces;
	}

	internal static unsafe void PortSetDataTypeLabel(CPort* self, ATL.af* strDataTypeLabel)
	{
		StringAssign((ATL.af*)((nint)self + 68L), strDataTypeLabel);
	}

	internal static unsafe void PortSetDataTypeUnits(CPort* self, ATL.af* strDataTypeUnits)
	{
		StringAssign((ATL.af*)((nint)self + 72L), strDataTypeUnits);
	}

	/// <summary>
	/// Copies every field from Port into self unless both are the same object. The two enum handles
	/// are updated in place through their Assign helpers, so self keeps its own handles, and the
	/// two strings go through StringAssign; everything else is copied as raw values, and self is
	/// returned for chaining.
	/// </summary>
	internal static unsafe CPort* PortAssign(CPort* self, CPort* Port)
	{
		if (self != Port)
		{
			*(byte*)self = *(byte*)Port;
			PortTypeHandleAssign((ca*)((nint)self + 4L), (ca*)((nint)Port + 4L));
			PortSubtypeHandleAssign((bz*)((nint)self + 8L), (bz*)((nint)Port + 8L));
			*(int*)((nint)self + 12L) = *(int*)((nint)Port + 12L);
			*(byte*)((nint)self + 16L) = *(byte*)((nint)Port + 16L);
			*(byte*)((nint)self + 17L) = *(byte*)((nint)Port + 17L);
			*(float*)((nint)self + 20L) = *(float*)((nint)Port + 20L);
			*(byte*)((nint)self + 24L) = *(byte*)((nint)Port + 24L);
			*(byte*)((nint)self + 25L) = *(byte*)((nint)Port + 25L);
			*(int*)((nint)self + 28L) = *(int*)((nint)Port + 28L);
			*(double*)((nint)self + 32L) = *(double*)((nint)Port + 32L);
			*(double*)((nint)self + 40L) = *(double*)((nint)Port + 40L);
			*(double*)((nint)self + 48L) = *(double*)((nint)Port + 48L);
			*(double*)((nint)self + 56L) = *(double*)((nint)Port + 56L);
			*(byte*)((nint)self + 64L) = *(byte*)((nint)Port + 64L);
			*(byte*)((nint)self + 65L) = *(byte*)((nint)Port + 65L);
			_ = StringAssign((ATL.af*)((nint)self + 68L), (ATL.af*)((nint)Port + 68L));
			_ = StringAssign((ATL.af*)((nint)self + 72L), (ATL.af*)((nint)Port + 72L));
		}

		return self;
	}

	/// <summary>
	/// RtdStatus layout: id 0, major revision 4, minor 5, micro revision ushort 6, cell number 8,
	/// cells interrogated 9, free memory 12, 8-byte time value 16, model number string 24, site
	/// description string 28, date and time 32.
	/// </summary>
	internal static unsafe uint RtdStatusGetRtdId(CRTDStatus* self)
	{
		return (uint)(*(int*)self);
	}

	internal static unsafe byte RtdStatusGetMajorRevision(CRTDStatus* self)
	{
		return *(byte*)((nint)self + 4L);
	}

	internal static unsafe byte RtdStatusGetMinorRevision(CRTDStatus* self)
	{
		return *(byte*)((nint)self + 5L);
	}

	internal static unsafe ushort RtdStatusGetMicroRevision(CRTDStatus* self)
	{
		return *(ushort*)((nint)self + 6L);
	}

	internal static unsafe byte RtdStatusGetCellNumber(CRTDStatus* self)
	{
		return *(byte*)((nint)self + 8L);
	}

	internal static unsafe byte RtdStatusGetNumberOfCellsInterrogated(CRTDStatus* self)
	{
		return *(byte*)((nint)self + 9L);
	}

	internal static unsafe uint RtdStatusGetFreeMemoryInBytes(CRTDStatus* self)
	{
		return (uint)(*(int*)((nint)self + 12L));
	}

	/// <summary>
	/// Copies the 8-byte value at offset 16 into the caller's bq and returns that same pointer.
	/// </summary>
	internal static unsafe bq* RtdStatusGetTime(CRTDStatus* self, bq* time)
	{
		*(long*)time = *(long*)((nint)self + 16L);
		return time;
	}

	/// <summary>
	/// The string and date getters return pointers into the status object rather than copies.
	/// </summary>
	internal static unsafe ATL.af* RtdStatusGetModelNumber(CRTDStatus* self)
	{
		return (ATL.af*)((nint)self + 24L);
	}

	internal static unsafe ATL.af* RtdStatusGetSiteDescription(CRTDStatus* self)
	{
		return (ATL.af*)((nint)self + 28L);
	}

	internal static unsafe ATL.COleDateTime* RtdStatusGetDateTime(CRTDStatus* self)
	{
		return (ATL.COleDateTime*)((nint)self + 32L);
	}

	internal static unsafe void RtdStatusSetRtdId(CRTDStatus* self, uint uilRTDID)
	{
		*(int*)self = (int)uilRTDID;
	}

	internal static unsafe void RtdStatusSetMajorRevision(CRTDStatus* self, byte uibMajorRevision)
	{
		*(byte*)((nint)self + 4L) = uibMajorRevision;
	}

	internal static unsafe void RtdStatusSetMinorRevision(CRTDStatus* self, byte uibMinorRevision)
	{
		*(byte*)((nint)self + 5L) = uibMinorRevision;
	}

	internal static unsafe void RtdStatusSetCellNumber(CRTDStatus* self, byte uibCellNumber)
	{
		*(byte*)((nint)self + 8L) = uibCellNumber;
	}

	internal static unsafe void RtdStatusSetNumberOfCellsInterrogated(CRTDStatus* self, byte uibNumberOfCellsInterrogated)
	{
		*(byte*)((nint)self + 9L) = uibNumberOfCellsInterrogated;
	}

	internal static unsafe void RtdStatusSetFreeMemoryInBytes(CRTDStatus* self, uint uilFreeMemoryInBytes)
	{
		*(int*)((nint)self + 12L) = (int)uilFreeMemoryInBytes;
	}

	internal static unsafe void RtdStatusSetModelNumber(CRTDStatus* self, ATL.af* strModelNumber)
	{
		StringAssign((ATL.af*)((nint)self + 24L), strModelNumber);
	}

	internal static unsafe void RtdStatusSetSiteDescription(CRTDStatus* self, ATL.af* strSiteDescription)
	{
		StringAssign((ATL.af*)((nint)self + 28L), strSiteDescription);
	}

	internal static unsafe void RtdStatusSetMicroRevision(CRTDStatus* self, ushort uiwMicroRevision)
	{
		*(ushort*)((nint)self + 6L) = uiwMicroRevision;
	}

	/// <summary>
	/// Sampler layout: disabled byte 0, latched byte 1, panel control int 4, plotter control int 8;
	/// construction zeroes all four and destruction has nothing to release.
	/// </summary>
	internal static unsafe CSampler* SamplerConstruct(CSampler* self)
	{
		*(sbyte*)self = 0;
		*(sbyte*)((nint)self + 1L) = 0;
		*(int*)((nint)self + 4L) = 0;
		*(int*)((nint)self + 8L) = 0;
		return self;
	}

	internal static unsafe void SamplerDestroy(CSampler* self)
	{
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SamplerGetDisabled(CSampler* self)
	{
		return *(byte*)self != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SamplerGetLatched(CSampler* self)
	{
		return *(byte*)((nint)self + 1L) != 0;
	}

	internal static unsafe ENUM_PANEL_CONTROL SamplerGetPanelControl(CSampler* self)
	{
		return (ENUM_PANEL_CONTROL)(*(int*)((nint)self + 4L));
	}

	internal static unsafe ENUM_PLOTTER_CONTROL SamplerGetPlotterControl(CSampler* self)
	{
		return (ENUM_PLOTTER_CONTROL)(*(int*)((nint)self + 8L));
	}

	internal static unsafe void SamplerSetDisabled(CSampler* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisabled)
	{
		*(bool*)self = bDisabled;
	}

	internal static unsafe void SamplerSetLatched(CSampler* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bLatched)
	{
		*(bool*)((nint)self + 1L) = bLatched;
	}

	internal static unsafe void SamplerSetPanelControl(CSampler* self, ENUM_PANEL_CONTROL ePanelControl)
	{
		*(int*)((nint)self + 4L) = (int)ePanelControl;
	}

	internal static unsafe void SamplerSetPlotterControl(CSampler* self, ENUM_PLOTTER_CONTROL ePlotterControl)
	{
		*(int*)((nint)self + 8L) = (int)ePlotterControl;
	}

	/// <summary>
	/// Status layout used here: device model string 0, revisions at 4, 5 and 6, device time 8, site
	/// description 24, device id 28, number of partitions 32, maximum partitions 33, available
	/// blocks 36, total blocks 40, installed ports 44, total flow 48, strings for total flow units
	/// 52, maximum flow 56, percent flow 60 and flow units 64, total flow exponent 68, battery
	/// percentage 76, voltage 78 and flag bytes 80 to 85.
	/// </summary>
	internal static unsafe ATL.af* StatusGetDeviceModel(CStatus* self)
	{
		return (ATL.af*)self;
	}

	internal static unsafe byte StatusGetMajorRevision(CStatus* self)
	{
		return *(byte*)((nint)self + 4L);
	}

	internal static unsafe byte StatusGetMinorRevision(CStatus* self)
	{
		return *(byte*)((nint)self + 5L);
	}

	internal static unsafe ushort StatusGetMicroRevision(CStatus* self)
	{
		return *(ushort*)((nint)self + 6L);
	}

	internal static unsafe ATL.COleDateTime* StatusGetDeviceTime(CStatus* self)
	{
		return (ATL.COleDateTime*)((nint)self + 8L);
	}

	internal static unsafe ATL.af* StatusGetSiteDescription(CStatus* self)
	{
		return (ATL.af*)((nint)self + 24L);
	}

	internal static unsafe uint StatusGetDeviceId(CStatus* self)
	{
		return (uint)(*(int*)((nint)self + 28L));
	}

	internal static unsafe byte StatusGetNumberOfPartitions(CStatus* self)
	{
		return *(byte*)((nint)self + 32L);
	}

	internal static unsafe byte StatusGetMaximumPartitions(CStatus* self)
	{
		return *(byte*)((nint)self + 33L);
	}

	internal static unsafe uint StatusGetAvailableMemoryBlocks(CStatus* self)
	{
		return (uint)(*(int*)((nint)self + 36L));
	}

	internal static unsafe uint StatusGetTotalMemoryBlocks(CStatus* self)
	{
		return (uint)(*(int*)((nint)self + 40L));
	}

	internal static unsafe uint StatusGetInstalledPorts(CStatus* self)
	{
		return (uint)(*(int*)((nint)self + 44L));
	}

	internal static unsafe uint StatusGetTotalFlow(CStatus* self)
	{
		return (uint)(*(int*)((nint)self + 48L));
	}

	internal static unsafe ATL.af* StatusGetTotalFlowUnits(CStatus* self)
	{
		return (ATL.af*)((nint)self + 52L);
	}

	internal static unsafe ATL.af* StatusGetMaximumFlow(CStatus* self)
	{
		return (ATL.af*)((nint)self + 56L);
	}

	internal static unsafe ATL.af* StatusGetPercentFlow(CStatus* self)
	{
		return (ATL.af*)((nint)self + 60L);
	}

	internal static unsafe ATL.af* StatusGetFlowUnits(CStatus* self)
	{
		return (ATL.af*)((nint)self + 64L);
	}

	internal static unsafe byte StatusGetTotalFlowExponent(CStatus* self)
	{
		return *(byte*)((nint)self + 68L);
	}

	internal static unsafe byte StatusGetBatteryPercentage(CStatus* self)
	{
		return *(byte*)((nint)self + 76L);
	}

	/// <summary>
	/// The voltage is kept as a ushort in hundredths: a stored 1234 reads as 12.34.
	/// </summary>
	internal static unsafe double StatusGetBatteryVoltage(CStatus* self)
	{
		return (uint)*(ushort*)((nint)self + 78L) / 100d;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool StatusGetPowerFail(CStatus* self)
	{
		return *(byte*)((nint)self + 80L) != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool StatusGetLocked(CStatus* self)
	{
		return *(byte*)((nint)self + 81L) != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool StatusGetInvalidRomChecksum(CStatus* self)
	{
		return *(byte*)((nint)self + 82L) != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool StatusGetBadRam(CStatus* self)
	{
		return *(byte*)((nint)self + 83L) != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool StatusGetRetrieveError(CStatus* self)
	{
		return *(byte*)((nint)self + 84L) != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool StatusGetAlarm(CStatus* self)
	{
		return *(byte*)((nint)self + 85L) != 0;
	}

	internal static unsafe void StatusSetDeviceModel(CStatus* self, ATL.af* strDeviceModel)
	{
		StringAssign((ATL.af*)self, strDeviceModel);
	}

	internal static unsafe void StatusSetMajorRevision(CStatus* self, byte uibMajorRevision)
	{
		*(byte*)((nint)self + 4L) = uibMajorRevision;
	}

	internal static unsafe void StatusSetMinorRevision(CStatus* self, byte uibMinorRevision)
	{
		*(byte*)((nint)self + 5L) = uibMinorRevision;
	}

	internal static unsafe void StatusSetMicroRevision(CStatus* self, ushort uiwMicroRevision)
	{
		*(ushort*)((nint)self + 6L) = uiwMicroRevision;
	}

	internal static unsafe void StatusSetSiteDescription(CStatus* self, ATL.af* strSiteDescription)
	{
		StringAssign((ATL.af*)((nint)self + 24L), strSiteDescription);
	}

	internal static unsafe void StatusSetDeviceId(CStatus* self, uint uilDeviceID)
	{
		*(int*)((nint)self + 28L) = (int)uilDeviceID;
	}

	internal static unsafe void StatusSetNumberOfPartitions(CStatus* self, byte uibNumberOfPartitions)
	{
		*(byte*)((nint)self + 32L) = uibNumberOfPartitions;
	}

	internal static unsafe void StatusSetMaximumPartitions(CStatus* self, byte uibMaximumPartitions)
	{
		*(byte*)((nint)self + 33L) = uibMaximumPartitions;
	}

	internal static unsafe void StatusSetAvailableMemoryBlocks(CStatus* self, uint uilAvailableMemoryBlocks)
	{
		*(int*)((nint)self + 36L) = (int)uilAvailableMemoryBlocks;
	}

	internal static unsafe void StatusSetTotalMemoryBlocks(CStatus* self, uint uilTotalMemoryBlocks)
	{
		*(int*)((nint)self + 40L) = (int)uilTotalMemoryBlocks;
	}

	internal static unsafe void StatusSetInstalledPorts(CStatus* self, uint uilInstalledPorts)
	{
		*(int*)((nint)self + 44L) = (int)uilInstalledPorts;
	}

	internal static unsafe void StatusSetTotalFlow(CStatus* self, uint uilTotalFlow)
	{
		*(int*)((nint)self + 48L) = (int)uilTotalFlow;
	}

	internal static unsafe void StatusSetTotalFlowUnits(CStatus* self, ATL.af* strTotalFlowUnits)
	{
		StringAssign((ATL.af*)((nint)self + 52L), strTotalFlowUnits);
	}

	internal static unsafe void StatusSetMaximumFlow(CStatus* self, ATL.af* strMaximumFlow)
	{
		StringAssign((ATL.af*)((nint)self + 56L), strMaximumFlow);
	}

	internal static unsafe void StatusSetPercentFlow(CStatus* self, ATL.af* strPercentFlow)
	{
		StringAssign((ATL.af*)((nint)self + 60L), strPercentFlow);
	}

	internal static unsafe void StatusSetFlowUnits(CStatus* self, ATL.af* strFlowUnits)
	{
		StringAssign((ATL.af*)((nint)self + 64L), strFlowUnits);
	}

	internal static unsafe void StatusSetTotalFlowExponent(CStatus* self, byte uibTotalFlowExponent)
	{
		*(byte*)((nint)self + 68L) = uibTotalFlowExponent;
	}

	internal static unsafe void StatusSetBatteryPercentage(CStatus* self, byte uibBatteryPercentage)
	{
		*(byte*)((nint)self + 76L) = uibBatteryPercentage;
	}

	/// <summary>
	/// Takes the raw hundredths value, not volts; StatusGetBatteryVoltage divides it by 100.
	/// </summary>
	internal static unsafe void StatusSetBatteryVoltage(CStatus* self, ushort uiwBatteryVoltage)
	{
		*(ushort*)((nint)self + 78L) = uiwBatteryVoltage;
	}

	internal static unsafe void StatusSetPowerFail(CStatus* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bPowerFail)
	{
		*(bool*)((nint)self + 80L) = bPowerFail;
	}

	internal static unsafe void StatusSetLocked(CStatus* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bLocked)
	{
		*(bool*)((nint)self + 81L) = bLocked;
	}

	internal static unsafe void StatusSetInvalidRomChecksum(CStatus* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInvalidROMChecksum)
	{
		*(bool*)((nint)self + 82L) = bInvalidROMChecksum;
	}

	internal static unsafe void StatusSetBadRam(CStatus* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bBadRam)
	{
		*(bool*)((nint)self + 83L) = bBadRam;
	}

	internal static unsafe void StatusSetRetrieveError(CStatus* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bRetrieveError)
	{
		*(bool*)((nint)self + 84L) = bRetrieveError;
	}

	internal static unsafe void StatusSetAlarm(CStatus* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bAlarm)
	{
		*(bool*)((nint)self + 85L) = bAlarm;
	}

	/// <summary>
	/// Boxes the battery type into self's existing handle.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe cb* BatteryTypeHandleAssign(cb* self, LorsaNor.ENUM_BATTYPE_EX value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Allocates the handle with no target; a Get before any Assign throws.
	/// </summary>
	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe cb* BatteryTypeHandleConstruct(cb* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Boxes the language into self's existing handle.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe cc* LanguageHandleAssign(cc* self, LorsaNor.ENUM_LANGUAGE_EX value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Allocates the handle with no target; a Get before any Assign throws.
	/// </summary>
	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe cc* LanguageHandleConstruct(cc* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Nothing to release.
	/// </summary>
	internal static unsafe void SupportedCommandsDestroy(CSupportedCommands* self)
	{
	}

	/// <summary>
	/// The supported set is a bitmap of 16-bit words at the start of the object: opcode &gt;&gt; 4
	/// picks the word and the low four bits pick the bit. Opcode 0x23 reads the word at byte offset
	/// 4 and tests mask 0x0008; covering all 256 byte values takes 16 words, 32 bytes.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SupportedCommandsHasOpCode(CSupportedCommands* self, byte uibOpCode)
	{
		int supported;
		if ((ushort)(1 << (uibOpCode & 15) & *(ushort*)((uibOpCode >>> 4) * 2 + (nint)self)) == 0)
		{
			supported = 0;
		}
		else
		{
			supported = 1;
		}

		return (byte)supported != 0;
	}

	/// <summary>
	/// Same close sequence as DirectPortClose for the TCP device handle at offset 200: close, then
	/// zero the state slot at 52.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool TcpPortClose(CTCPPort* self)
	{
		TcpDeviceHandleGet((dk*)((nint)self + 200L)).Close();
		*(int*)((nint)self + 52L) = 0;
		return true;
	}

	/// <summary>
	/// Reads the TCP device object from a dk handle; TcpDeviceHandleDereference is identical.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe NodeTalk2.CommunicationsDevice_TCP TcpDeviceHandleGet(dk* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (NodeTalk2.CommunicationsDevice_TCP)handle.Target;
	}

	[System.Security.SecuritySafeCritical()]
	internal static unsafe NodeTalk2.CommunicationsDevice_TCP TcpDeviceHandleDereference(dk* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (NodeTalk2.CommunicationsDevice_TCP)handle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing dk handle, which TcpDeviceHandleConstruct must have
	/// created.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe dk* TcpDeviceHandleAssign(dk* self, NodeTalk2.CommunicationsDevice_TCP value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void TcpDeviceHandleDestroy(dk* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe dk* TcpDeviceHandleConstruct(dk* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Same close sequence for the TAPI device handle at offset 200.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool TapiComPortClose(CTapiComPort* self)
	{
		((NodeTalk2.CommunicationsDevice_SerialBase)TapiDeviceHandleGet((dl*)((nint)self + 200L))).Close();
		*(int*)((nint)self + 52L) = 0;
		return true;
	}

	/// <summary>
	/// Reads the TAPI device object from a dl handle; TapiDeviceHandleDereference is identical.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe NodeTalk2.CommunicationsDevice_TAPI TapiDeviceHandleGet(dl* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (NodeTalk2.CommunicationsDevice_TAPI)handle.Target;
	}

	[System.Security.SecuritySafeCritical()]
	internal static unsafe NodeTalk2.CommunicationsDevice_TAPI TapiDeviceHandleDereference(dl* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (NodeTalk2.CommunicationsDevice_TAPI)handle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing dl handle, which TapiDeviceHandleConstruct must have
	/// created.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe dl* TapiDeviceHandleAssign(dl* self, NodeTalk2.CommunicationsDevice_TAPI value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void TapiDeviceHandleDestroy(dl* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe dl* TapiDeviceHandleConstruct(dl* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Returns the lock's GCHandle boxed as a ValueType, or null while lockHandle is null.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe System.ValueType GetLockHandle()
	{
		if (lockHandle != null)
		{
			var handlePointer = new System.IntPtr(lockHandle);
			return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(handlePointer);
		}

		return null;
	}

	/// <summary>
	/// Clears lockHandle and passes the new object to aix.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void SetLockObject(object value)
	{
		lockHandle = null;
		aix(value);
	}

	/// <summary>
	/// True when aiy returns a non-null object.
	/// </summary>
	[System.Security.SecurityCritical()][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)][System.Diagnostics.DebuggerStepThrough()]
	internal static bool IsLockInitialized()
	{
		int initializedFlag;
		if (aiy() == null)
		{
			initializedFlag = 0;
		}
		else
		{
			initializedFlag = 1;
		}

		return (byte)initializedFlag != 0;
	}

	/// <summary>
	/// The first reference creates the lock object and restarts the count at 0, so after the
	/// increment the count is 1; later calls only increment.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static void AddLockReference()
	{
		if (!IsLockInitialized())
		{
			SetLockObject(new object());
			lockRefCount = 0;
		}

		lockRefCount++;
	}

	/// <summary>
	/// Drops one reference; aiz runs only when the count reaches exactly 0.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static void RemoveLockReference()
	{
		lockRefCount -= 1;
		if (lockRefCount == 0)
		{
			aiz();
		}
	}

	/// <summary>
	/// Monitor.Enter throws ArgumentNullException if aiy returns null, so this needs an initialized
	/// lock; TryEnterLock checks that first.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static void EnterLock()
	{
		System.Threading.Monitor.Enter(aiy());
	}

	/// <summary>
	/// Must run on the thread that entered, or Monitor.Exit throws SynchronizationLockException.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static void ExitLock()
	{
		System.Threading.Monitor.Exit(aiy());
	}

	/// <summary>
	/// Returns true only when the lock existed and was entered, and the caller should exit only in
	/// that case.
	/// </summary>
	[System.Security.SecurityCritical()][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)][System.Diagnostics.DebuggerStepThrough()]
	internal static bool TryEnterLock()
	{
		var entered = false;
		if (IsLockInitialized())
		{
			EnterLock();
			entered = true;
		}
		return entered;
	}

	/// <summary>
	/// Exits only when the lock object exists; _atexit_helper calls it from a finally block after a
	/// successful TryEnterLock.
	/// </summary>
	[System.Security.SecurityCritical()][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)][System.Diagnostics.DebuggerStepThrough()]
	internal static bool TryExitLock()
	{
		var exited = false;
		if (IsLockInitialized())
		{
			ExitLock();
			exited = true;
		}
		return exited;
	}

	/// <summary>
	/// Adds a reference, creating the lock object on the first call, and reports whether the lock
	/// now exists; each call should be matched by one UninitializeLock.
	/// </summary>
	[System.Security.SecurityCritical()][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)][System.Diagnostics.DebuggerStepThrough()]
	internal static bool InitializeLock()
	{
		AddLockReference();
		return IsLockInitialized();
	}

	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static void UninitializeLock()
	{
		RemoveLockReference();
	}

	/// <summary>
	/// Appends func to an exit list given by encoded begin and end pointers and a capacity in
	/// 4-byte entries, returning 0 on success and -1 for a null func, a missing lock or an
	/// allocation failure. All list changes happen while the lock is held, and both pointers are
	/// re-encoded before it is released.
	/// </summary>
	[System.Security.SecurityCritical()]
	internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		bool lockExpected = true;
		delegate*<void> registered = null;
		if (func == null)
		{
			return -1;
		}
		if (TryEnterLock() == lockExpected)
		{
			try
			{
				try
				{
					// Both pointers are decoded before use, because the stored values are encoded.
					var begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
					var end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
					// The byte span of registered entries; dividing it by 4 gives the entry count.
					int usedBytes = (int)((nint)end - (nint)begin);
					// The list is full when the used entries reach the capacity: with capacity 32
					// and 128 bytes used, 31 < 32 holds and the block grows. A capacity of 0 makes
					// the left side wrap to 0xFFFFFFFF, so no growth is attempted.
					if ((uint)(*(int*)__pexit_list_size - 1) < (uint)usedBytes >> 2)
					{
						try
						{
							// Normal growth adds the current byte size up to 2048 bytes and the
							// current capacity up to 512 entries: 32 entries become 64 in 256
							// bytes, while 600 entries become 1112 in 4448 bytes.
							uint currentBytes = (uint)(*(int*)__pexit_list_size * 4);
							uint increment;
							if (currentBytes < 2048u)
							{
								increment = currentBytes;
							}
							else
							{
								increment = 2048u;
							}
							var newSize = new System.IntPtr((int)(currentBytes + increment));
							var oldBlock = new System.IntPtr((void*)begin);
							System.IntPtr newBlock = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(oldBlock, newSize);
							// The end pointer is rebuilt from the byte count taken before the
							// move, because ReAllocHGlobal may return a different address.
							end = (delegate*<void>*)((nint)newBlock.ToPointer() + usedBytes);
							begin = (delegate*<void>*)newBlock.ToPointer();
							uint listSize = (uint)*(int*)__pexit_list_size;
							uint growth;
							if (512u < listSize)
							{
								growth = 512u;
							}
							else
							{
								growth = listSize;
							}
							*(int*)__pexit_list_size = (int)(listSize + growth);
						}
						catch (System.OutOfMemoryException)
						{
							// If the large reallocation runs out of memory, the block grows by
							// just 16 bytes, room for 4 more entries; an out-of-memory here falls
							// to the outer handler, which leaves registered null so -1 is
							// returned.
							var newSize = new System.IntPtr(*(int*)__pexit_list_size * 4 + 16);
							var oldBlock = new System.IntPtr((void*)begin);
							System.IntPtr newBlock = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(oldBlock, newSize);
							end = (delegate*<void>*)((nint)newBlock.ToPointer() - (nint)begin + (nint)end);
							begin = (delegate*<void>*)newBlock.ToPointer();
							*(int*)__pexit_list_size = *(int*)__pexit_list_size + 4;
						}
					}
					*end = func;
					// func went into the first free slot, and end is advanced before both pointers
					// are encoded back.
					end++;
					registered = func;
					*__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
					*__ponexitend_e = (delegate*<void>*)EncodePointer(end);
				}
				catch (System.OutOfMemoryException)
				{
				}
			}
			finally
			{
				// The lock is released even when an exception escapes.
				TryExitLock();
			}
			// registered is set only after func was stored, so it tells success apart from a
			// swallowed out-of-memory failure.
			if (registered != null)
			{
				return 0;
			}
		}

		return -1;
	}

	/// <summary>
	/// Takes the same steps as _initatexit_app_domain but stores the encoded block in jq and ju and
	/// the capacity 32 in jr, and returns 0 instead of 1 when InitializeLock does not yield a lock.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe int _initatexit_m()
	{
		var lockReady = true;
		int result = 0;
		if (InitializeLock() == lockReady)
		{
			// 128 bytes hold 32 four-byte entries, matching the capacity written below.
			var block = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
			jq = (delegate*<void>*)EncodePointer(block.ToPointer());
			ju = jq;
			jr = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Always returns 1; if InitializeLock does not yield a lock the list fields are left
	/// untouched, and later _atexit_helper calls return -1 because TryEnterLock fails.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe int _initatexit_app_domain()
	{
		var lockReady = true;
		if (InitializeLock() == lockReady)
		{
			var block = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(block.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Exception filter: returns 0 for any exception whose code, the first int of the record, is
	/// not -529697949. For that code it publishes the record and context from the pointers
	/// structure to the current-exception slots and calls terminate.
	/// </summary>
	[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode=true), System.Security.SecurityCritical()]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal static unsafe int FilterUnhandledException(_EXCEPTION_POINTERS* pExPtrs)
	{
		EHExceptionRecord* record = (EHExceptionRecord*)*(int*)pExPtrs;
		if (*(int*)record != -529697949)
		{
			return 0;
		}
		*(int*)__current_exception() = (int)record;
		// The context pointer is the second 4-byte slot of the exception pointers structure.
		int context = *(int*)((nint)pExPtrs + 4L);
		*(int*)__current_exception_context() = context;
		terminate();
		return 0;
	}

	/// <summary>
	/// Used when cleanup after a failed load throws as well; both the original and the cleanup
	/// exception are kept in the thrown exception.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
	{
		throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new b.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
	{
		throw new b.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds handler to the module uninitializer's list; InitializeUninitializer registers
	/// OnDomainUnload this way.
	/// </summary>
	internal static void RegisterModuleUninitializer(System.EventHandler handler)
	{
		b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Builds a System.Guid from the native GUID fields: 32-bit value at 0, two 16-bit values at 4
	/// and 6, then the eight bytes at 8 to 15 in order, the same order the Guid constructor takes,
	/// so the result equals the native GUID.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe System.Guid ToGuid(_GUID* guid)
	{
		var result = new System.Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4L), *(ushort*)((nint)guid + 6L), *(byte*)((nint)guid + 8L), *(byte*)((nint)guid + 9L), *(byte*)((nint)guid + 10L), *(byte*)((nint)guid + 11L), *(byte*)((nint)guid + 12L), *(byte*)((nint)guid + 13L), *(byte*)((nint)guid + 14L), *(byte*)((nint)guid + 15L));
		return result;
	}

	/// <summary>
	/// False while __scrt_native_dllmain_reason is 0 or 1 and true for any larger value.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		int safe;
		if (__scrt_native_dllmain_reason > 1u)
		{
			safe = 1;
		}
		else
		{
			safe = 0;
		}

		return safe != 0;
	}

	/// <summary>
	/// Ignores cookie and always returns 0.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe int DefaultDomainCallback(void* cookie)
	{
		System.GC.KeepAlive((object)int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when ajr() holds and kb is false, or when ajs() holds, ki is false and the native
	/// startup state is still uninitialized; false otherwise.
	/// </summary>
	[System.Security.SecuritySafeCritical()][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool NeedsNativeInitialization()
	{
		int needed;
		if ((ajr() && !kb) || (ajs() && !ki && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized))
		{
			needed = 1;
		}
		else
		{
			needed = 0;
		}

		return (byte)needed != 0;
	}

	/// <summary>
	/// Returns jz as is.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsNativeLoaded()
	{
		return jz;
	}

	/// <summary>
	/// Each Reset helper below puts one startup field back to its starting value: 0, false or
	/// NotStarted.
	/// </summary>
	internal static void ResetInitialized()
	{
		initialized = 0;
	}

	internal static void ResetUninitialized()
	{
		uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void ResetInitializedPerAppDomain()
	{
		initializedPerAppDomain = b.Progress.NotStarted;
	}

	internal static void ResetInitializedPerProcess()
	{
		initializedPerProcess = b.Progress.NotStarted;
	}

	internal static void ResetInitializedVtables()
	{
		initializedVtables = b.Progress.NotStarted;
	}

	internal static void ResetInitializedNative()
	{
		initializedNative = b.Progress.NotStarted;
	}

	/// <summary>
	/// The message is set before ajv runs so that, if an exception from it reaches
	/// LanguageSupportInitialize's handlers, ThrowModuleLoadException reports this text.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe void InitializeDefaultAppDomain(b.LanguageSupport* self)
	{
		MessageHandleAssign((dm*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		ajv();
	}

	/// <summary>
	/// Sets the failure text for the registration step, then subscribes OnDomainUnload to the
	/// module uninitializer.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void InitializeUninitializer(b.LanguageSupport* self)
	{
		MessageHandleAssign((dm*)self, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new System.EventHandler(OnDomainUnload));
	}

	[System.Security.SecurityCritical()]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs _exit_callback, clears kb, and when kf is set also calls _cexit, sets the native
	/// startup state back to uninitialized and clears kf; ki is cleared in every case and the
	/// result is always 0.
	/// </summary>
	[System.Security.SecurityCritical()]
	internal static unsafe int DefaultDomainExitCallback(void* cookie)
	{
		_exit_callback();
		kb = false;
		if (kf)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			kf = false;
		}

		ki = false;
		return 0;
	}

	/// <summary>
	/// Runs only when initialized is nonzero and this is the first call to swap uninitialized to 1.
	/// It decrements kc first, runs the app exit callback, and calls akm only if that decrement
	/// reached 0, so akm always runs after the callback.
	/// </summary>
	[System.Runtime.ConstrainedExecution.PrePrepareMethod(), System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success), System.Security.SecurityCritical()]
	internal static void OnDomainUnload(object sender, System.EventArgs e)
	{
		if (initialized != 0 && System.Threading.Interlocked.Exchange(ref uninitialized, 1) == 0)
		{
			var lastReference = System.Threading.Interlocked.Decrement(ref kc) == 0;
			RunAppExitCallback();
			if (lastReference)
			{
				akm();
			}
		}
	}

	/// <summary>
	/// Reverses the increment of kc made by LanguageSupportInitialize: decrements kc, runs the app
	/// exit callback and calls akm if kc reached 0. Any exception during this is rethrown as a
	/// nested load exception carrying innerException, with null as the nested part when the thrown
	/// object is not an Exception.
	/// </summary>
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success), System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void Cleanup(b.LanguageSupport* self, System.Exception innerException)
	{
		try
		{
			var lastReference = System.Threading.Interlocked.Decrement(ref kc) == 0;
			RunAppExitCallback();
			if (lastReference)
			{
				akm();
			}
		}
		catch (System.Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// Allocates the message handle with a null target; MessageHandleAssign and MessageHandleGet
	/// need this to have run, and LanguageSupportDestroy frees it.
	/// </summary>
	[System.Security.SecurityCritical()]
	internal static unsafe b.LanguageSupport* LanguageSupportConstruct(b.LanguageSupport* self)
	{
		MessageHandleConstruct((dm*)self);
		return self;
	}

	[System.Security.SecurityCritical()]
	internal static unsafe void LanguageSupportDestroy(b.LanguageSupport* self)
	{
		MessageHandleDestroy((dm*)self);
	}

	/// <summary>
	/// Runs module initialization through akj. kc is incremented inside the finally of an empty
	/// try, which a thread abort does not interrupt, so referenceAdded is true exactly when the
	/// increment happened. On failure the increment is reversed through Cleanup, and a
	/// ModuleLoadException is thrown with the message stored at that point and the original
	/// exception.
	/// </summary>
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success), System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void LanguageSupportInitialize(b.LanguageSupport* self)
	{
		var referenceAdded = false;
		System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The generic text is set first; later steps can replace it, and whatever is stored
			// when an exception arrives is the message reported.
			MessageHandleAssign((dm*)self, "The C++ module failed to load.\n");
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				System.Threading.Interlocked.Increment(ref kc);
				referenceAdded = true;
			}
			akj(self);
		}
		catch (System.Exception exception)
		{
			// Cleanup runs only if the increment happened, so kc is never decremented without a
			// matching increment.
			if (referenceAdded)
			{
				Cleanup(self, exception);
			}
			ThrowModuleLoadException(MessageHandleGet((dm*)self), exception);
		}
		catch
		{
			if (referenceAdded)
			{
				// Thrown objects that are not Exception instances take this path, with null as the
				// inner exception.
				Cleanup(self, null);
			}
			ThrowModuleLoadException(MessageHandleGet((dm*)self), (System.Exception)null);
		}
	}

	/// <summary>
	/// Returns the stored message; a handle whose target was never assigned gives null.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe string MessageHandleGet(dm* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (string)handle.Target;
	}

	/// <summary>
	/// Replaces the message in the existing handle, which MessageHandleConstruct must have created.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe dm* MessageHandleAssign(dm* self, string value)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = (object)value;
		return self;
	}

	/// <summary>
	/// Frees and zeroes the message handle; a Get afterwards throws InvalidOperationException.
	/// </summary>
	[System.Security.SecurityCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void MessageHandleDestroy(dm* self)
	{
		var handlePointer = new System.IntPtr(*(int*)self);
		var handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(int*)self = 0;
	}

	[System.Security.SecuritySafeCritical()][System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe dm* MessageHandleConstruct(dm* self)
	{
		*(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return self;
	}

	/// <summary>
	/// Registers akx through _atexit_m, passing its address as an unmanaged function pointer.
	/// </summary>
	internal static unsafe void RegisterAtExit()
	{
		_atexit_m(&akx);
	}

	/// <summary>
	/// Returns the handle of the module that defines b.ThisModule.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	internal static System.ModuleHandle GetThisModuleHandle()
	{
		return typeof(b.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer value as a metadata token, truncated to int, resolves it as a method in
	/// this module and returns that method's native entry point.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough(), System.Security.SecurityCritical()]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		var moduleHandle = GetThisModuleHandle();
		var methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		var functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
