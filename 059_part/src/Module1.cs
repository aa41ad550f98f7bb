using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;

internal partial class Module1
{
    // === OBJECTS ===
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Raw GCHandle pointer to the object that the module's Monitor lock uses; it is null until the
    /// lock is set up. FixedAddressValueType keeps each of these statics at one address for the
    /// life of the application domain, so native code can keep pointers to them.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;
    /// <summary>
    /// Number of outstanding InitializeLock calls. AddLockReference resets it to 0 when it creates
    /// the lock object and then adds 1; ReleaseLockReference subtracts 1 and calls abz when the
    /// count reaches 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount;
    /// <summary>
    /// Capacity of the app-domain exit list, counted in entries rather than bytes. _atexit_helper
    /// multiplies it by 4 to get the block size, and _initatexit_app_domain starts it at 32 for a
    /// 128-byte block.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit list, stored only in EncodePointer form. It must be passed
    /// through DecodePointer before it is used as an address, and re-encoded after every change.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Progress markers for separate initialisation stages. Each one is put back to NotStarted
    /// independently by its own Reset method near the end of the class.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress vtablesProgress;
    /// <summary>
    /// The first DomainUnload call sets this to 1 through Interlocked.Exchange, so the exit
    /// callbacks run at most once even if unload is signalled again.
    /// </summary>
    [FixedAddressValueType]
    internal static int exitStarted;
    [FixedAddressValueType]
    internal static b.Progress nativeProgress;
    /// <summary>
    /// DomainUnload does nothing while this is 0; ResetModuleEntered puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int moduleEntered;
    [FixedAddressValueType]
    internal static b.Progress perProcessProgress;
    [FixedAddressValueType]
    internal static bool runtimeFlag;
    [FixedAddressValueType]
    internal static b.Progress appDomainProgress;

    // === FUNCTIONS ===

    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public static extern unsafe void * DecodePointer(void * _Ptr);

    /// <summary>
    /// Paired with DecodePointer. The exit-list begin and end pointers are stored only in encoded
    /// form, so _atexit_helper decodes both before doing arithmetic on them and encodes the new
    /// values before storing them back.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Security.SecurityCritical]
    public static extern unsafe void * EncodePointer(void * _Ptr);

    /// <summary>
    /// Declared extern without DllImport and marked Unmanaged, so the call goes straight to native
    /// code; PreserveSig passes its uint result through unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [STAThread]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern uint _wWinMainCRTStartup();

    /// <summary>
    /// Imports using CallingConvention.ThisCall take the native object pointer as their first
    /// parameter, called self here. Every call must therefore pass a pointer to a live native
    /// object with the expected layout, and the result is whatever that member function returns.
    /// </summary>
    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* CStringConstruct(ATL.af* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* memory);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowMemoryException();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowOleException(int result);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern uint GetLastError();

    /// <summary>
    /// Sized delete: callers pass the byte count they allocated. FreeNode and FreeHeadNode pass 24
    /// for a tree node, and RegisterFacet passes 8 for a facet list node.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* memory, uint size);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* source, __std_exception_data* destination);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint size);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteArray(void* memory, uint size);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* data);

    /// <summary>
    /// Booleans marked U1 are read as a single byte, which matches a native one-byte bool rather
    /// than a four-byte BOOL; treating the result as four bytes would pick up stray upper bytes.
    /// </summary>
    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IosFail(std.ios_base* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CStrDestruct(CStr* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cm* StreamTellg(std.cr* self, std.cm* result);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cr* StreamSeekg(std.cr* self, long offset, int origin);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long StreamGcount(std.cr* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cr* StreamRead(std.cr* self, sbyte* buffer, long count);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringLeft(ATL.af* self, ATL.af* result, int count);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringRight(ATL.af* self, ATL.af* result, int count);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringMid(ATL.af* self, ATL.af* result, int start);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringTrim(ATL.af* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringFind(ATL.af* self, char* text, int start);

    /// <summary>
    /// This overload marshals the search character as U2, so it crosses as one 16-bit code unit and
    /// not as a byte or an int.
    /// </summary>
    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringFind(ATL.af* self, [MarshalAs(UnmanagedType.U2)] char character, int start);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringAppend(ATL.af* self, byte value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringAppend(ATL.af* self, sbyte* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringAppend(ATL.af* self, char* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringAppend(ATL.af* self, ATL.ai* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.cu* AnsiStringLeft(ATL.cu* self, ATL.cu* result, int count);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.cu* AnsiStringMid(ATL.cu* self, ATL.cu* result, int start);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AnsiStringFind(ATL.cu* self, sbyte* text, int start);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.cu* AnsiStringAssign(ATL.cu* self, sbyte* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.cu* AnsiStringCopy(ATL.cu* self, ATL.cu* source);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AnsiStringDestruct(ATL.cu* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.cu* AnsiStringConstruct(ATL.cu* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* AnsiStringGetString(ATL.cv* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringCompare(ATL.af* self, char* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* NativeStrstr(sbyte* text, sbyte* pattern);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStr* CStrAssign(CStr* self, ATL.af* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStr* CStrAssign(CStr* self, CStr* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStr* CStrConstruct(CStr* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateMemory(uint size);

    /// <summary>
    /// Standard Win32 conversion from UTF-16 to a multibyte code page. When multiByteLength is 0,
    /// the call returns the required size in bytes instead of writing output, which allows a
    /// size-then-convert sequence.
    /// </summary>
    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideCharToMultiByte(uint codePage, uint flags, char* wideText, int wideLength, sbyte* multiByteText, int multiByteLength, sbyte* defaultChar, int* usedDefaultChar);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStr* CStrConstruct(CStr* self, ATL.af* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ExceptionDelete(CException* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* storage, int rethrow);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildCatchObject);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint milliseconds);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _localtime64_s(tm* result, long* time);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long _time64(long* time);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWinThread* AfxGetThread();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SendMessageW(HWND__* window, uint message, uint wParam, int lParam);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringAssign(ATL.af* self, ATL.af* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int isprint(int character);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SystemTimeToVariantTime(_SYSTEMTIME* systemTime, double* variantTime);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VariantTimeToSystemTime(double variantTime, _SYSTEMTIME* systemTime);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringAssign(ATL.af* self, sbyte* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* CStringConstruct(ATL.af* self, sbyte* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DispatchMessageW(tagMSG* message);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int TranslateMessage(tagMSG* message);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int PeekMessageW(tagMSG* message, HWND__* window, uint filterMin, uint filterMax, uint removeFlags);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* SimpleStringGetString(ATL.ai* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringDestruct(ATL.af* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SimpleStringDestruct(ATL.ai* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SimpleStringGetLength(ATL.ai* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* SimpleStringGetBuffer(ATL.ai* self);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteArray(void* memory);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* CStringConstruct(ATL.af* self, char* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint LocaleIdValue(std.locale.id* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool CodecvtAlwaysNoconv(std.codecvt_base* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DirSelectDlgDestruct(SECDirSelectDlg* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void InputStreamDestruct(std.cr* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void IosDestruct(std.cs* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long StreambufGetN(std.co* self, sbyte* buffer, long count);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long StreambufPutN(std.co* self, sbyte* buffer, long count);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StreambufDestruct(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char SimpleStringGetAt(ATL.ai* self, int index);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cr* InputStreamConstruct(std.cr* self, std.co* buffer, [MarshalAs(UnmanagedType.U1)] bool isStandard, int virtualBase);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cs* IosConstruct(std.cs* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void IosSetState(std.cs* self, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void IosClear(std.cs* self, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long StreambufGetAvailable(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* StreambufPptr(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StreambufPbump(std.co* self, int offset);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long StreambufPutAvailable(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* StreambufPninc(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* StreambufGndec(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* StreambufGninc(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StreambufGbump(std.co* self, int offset);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* StreambufEgptr(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* StreambufEpptr(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* StreambufGptr(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* StreambufEback(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CodecvtIn(std.ct* self, _Mbstatet* state, sbyte* sourceFirst, sbyte* sourceLast, sbyte** sourceNext, sbyte* destinationFirst, sbyte* destinationLast, sbyte** destinationNext);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CodecvtOut(std.ct* self, _Mbstatet* state, sbyte* sourceFirst, sbyte* sourceLast, sbyte** sourceNext, sbyte* destinationFirst, sbyte* destinationLast, sbyte** destinationNext);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* StringGetManager(ATL.af* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* CStringConstruct(ATL.af* self, sbyte* text, ATL.IAtlStringMgr* manager);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* CStringConstruct(ATL.af* self, ATL.IAtlStringMgr* manager);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SimpleStringConcatenate(ATL.ai* result, char* firstText, int firstLength, char* secondText, int secondLength);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StreambufInit(std.co* self, sbyte** getFirst, sbyte** getNext, int* getCount, sbyte** putFirst, sbyte** putNext, int* putCount);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StreambufInit(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StreambufSetg(std.co* self, sbyte* first, sbyte* next, sbyte* last);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.locale* StreambufGetloc(std.co* self, std.locale* result);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.co* StreambufConstruct(std.co* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CodecvtUnshift(std.ct* self, _Mbstatet* state, sbyte* first, sbyte* last, sbyte** next);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint CodecvtGetcat(std.locale.facet** facet, std.locale* locale);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcscpy_s(char* destination, uint size, char* source);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void RaiseLengthError(sbyte* message);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf* OpenFileStream(char* fileName, int mode, int protection);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fclose(_iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _get_stream_buffer_pointers(_iobuf* stream, sbyte*** bufferBase, sbyte*** bufferPointer, int** bufferCount);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _lock_file(_iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _unlock_file(_iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint fread(void* buffer, uint size, uint count, _iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint fwrite(void* buffer, uint size, uint count, _iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fgetpos(_iobuf* stream, long* position);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _fseeki64(_iobuf* stream, long offset, int origin);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fsetpos(_iobuf* stream, long* position);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int setvbuf(_iobuf* stream, sbyte* buffer, int mode, uint size);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fflush(_iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DialogOnOK(CDialog* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wstat64i32(char* path, _stat64i32* status);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ListBoxGetText(CListBox* self, int index, ATL.af* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int iAfxMessageBox(uint promptId, uint type, uint helpId);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WindowShow(CWnd* self, int command);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int UpdateWindow(HWND__* window);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStr* CStrAssign(CStr* self, char* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void BeginWaitCursor(CCmdTarget* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void EndWaitCursor(CCmdTarget* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStr* CStrConstruct(CStr* self, char* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* FileFindGetFilePath(CFileFind* self, ATL.af* result);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FileFindNext(CFileFind* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FileFindStart(CFileFind* self, char* pattern, uint flags);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStr* CStrConstruct(CStr* self, CStr* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FileFindDestruct(CFileFind* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CFileFind* FileFindConstruct(CFileFind* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WindowEnable(CWnd* self, int enable);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DirSelectDlgGetPath(SECDirSelectDlg* self, ATL.af* path);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DirSelectDlgDoModal(SECDirSelectDlg* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe SECDirSelectDlg* DirSelectDlgConstruct(SECDirSelectDlg* self, ushort flags, char* title, char* initialDirectory, CWnd* parent);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wchdir(char* path);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WindowUpdateData(CWnd* self, int saveAndValidate);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DialogOnCancel(CDialog* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DrawIcon(HDC__* deviceContext, int x, int y, HICON__* icon);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetClientRect(HWND__* window, tagRECT* rect);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int GetSystemMetrics(int index);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void PaintDCDestruct(CPaintDC* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CPaintDC* PaintDCConstruct(CPaintDC* self, CWnd* window);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int IsIconic(HWND__* window);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WindowDefaultHandler(CWnd* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WindowSetText(CWnd* self, char* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* AppGetProfileString(CWinApp* self, ATL.af* result, char* section, char* entry, char* defaultValue);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CommPortsCount(CCommPorts* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWnd* WindowGetDlgItem(CWnd* self, int id);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int BaseDialogOnInitDialog(CMLBaseDialog* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetEvent(void* eventHandle);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* CreateEventW(_SECURITY_ATTRIBUTES* attributes, int manualReset, int initialState, char* name);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern uint GetCurrentProcessId();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CommPortsGetPort(CCommPorts* self, int index);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DDX_CBIndex(CDataExchange* exchange, int controlId, int* index);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool CommPortsTryGetPort(CCommPorts* self, int index, int* port);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DDX_Radio(CDataExchange* exchange, int controlId, int* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DDX_Check(CDataExchange* exchange, int controlId, int* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DDX_Control(CDataExchange* exchange, int controlId, CWnd* control);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int iAfxMessageBox(char* text, uint type, uint helpId);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CloseHandle(void* handle);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CStrLoadString(CStr* self, uint id, [MarshalAs(UnmanagedType.U1)] bool flag);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AFX_MODULE_STATE* AfxGetModuleState();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HICON__* LoadIconW(HINSTANCE__* instance, char* name);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* AfxFindResourceHandle(char* name, char* type);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint AppGetProfileInt(CWinApp* self, char* section, char* entry, int defaultValue);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ComboBoxDestruct(CComboBox* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ProgressCtrlDestruct(CProgressCtrl* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ListBoxDestruct(CListBox* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StaticDestruct(CStatic* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWnd* WindowConstruct(CWnd* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WindowDestruct(CWnd* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ButtonDestruct(CButton* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DDX_Text(CDataExchange* exchange, int controlId, ATL.af* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void BaseDialogDoDataExchange(CMLBaseDialog* self, CDataExchange* exchange);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void BaseDialogDestruct(CMLBaseDialog* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CMLBaseDialog* BaseDialogConstruct(CMLBaseDialog* self, uint templateId, CWnd* parent);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WindowDefaultProc(CWnd* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.ai* SimpleStringConstruct(ATL.ai* self, ATL.IAtlStringMgr* manager);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SimpleStringEmpty(ATL.ai* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringLoadString(ATL.af* self, uint id);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* StringAssign(ATL.af* self, char* value);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* memory);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int EnableWindow(HWND__* window, int enable);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DialogDoModal(CDialog* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ungetc(int character, _iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fputc(int character, _iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fgetc(_iobuf* stream);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.locale._Locimp* LocaleGetGlobal();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LockitDestruct(std._Lockit* self);

    /// <summary>
    /// A Lockit takes a library-wide lock of the given kind when it is constructed and releases it
    /// when it is destroyed. Each LockitConstruct must be matched by a LockitDestruct on the same
    /// storage, or the lock stays held.
    /// </summary>
    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std._Lockit* LockitConstruct(std._Lockit* self, int kind);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* destination, void* source, uint count);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void RaiseOutOfRange(sbyte* message);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideToInt(char* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AppExitInstance(CWinApp* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void CoUninitialize();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* _wcsdup(char* text);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af* strGetInstallationDirectory(ATL.af* result);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool FrameInitialize(CMLFrame* self, ed* settings);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool FrameIsReady(CMLFrame* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AppSetRegistryKey(CWinApp* self, char* key);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CoInitialize(void* reserved);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AfxEnableControlContainer(COccManager* manager);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CommPortsDestruct(CCommPorts* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CCommPorts* CommPortsConstruct(CCommPorts* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AppDestruct(CWinApp* self);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWinApp* AppConstruct(CWinApp* self, char* appName);

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    /// <summary>
    /// The _Init_thread_lock, _Init_thread_unlock, _Init_thread_wait and _Init_thread_notify
    /// declarations coordinate one-time initialisation across threads. They are bound without
    /// DllImport and marked Unmanaged, so they are called as native code with their declared
    /// signatures.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_wait(uint timeout);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_notify();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_unlock();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_lock();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception_context();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("", EntryPoint="", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Turns a failing HRESULT into an MFC exception. The out-of-memory code gets the dedicated
    /// memory exception, and every other code becomes an OLE exception that carries hr.
    /// </summary>
    internal static void ThrowComError(int hr)
    {
        // 0x8007000e is the standard E_OUTOFMEMORY HRESULT. AfxThrowMemoryException throws, so
        // execution does not reach the OLE branch for this value.
        if (hr == unchecked((int)0x8007000e)) {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }
    /// <summary>
    /// Computes an 8-bit additive checksum over the 128 bytes at offsets 3 through 130 of the
    /// packet and stores it at offset 131. Bytes 0 to 2 are not included. Because every sum is cast
    /// to byte it wraps modulo 256; for example, 128 data bytes each equal to 2 give 256, which
    /// stores 0.
    /// </summary>
    internal static unsafe void ComputeXmodemChecksum(CDirectPort.TY_XMODEM_PACKET* packet)
    {
        *(byte*)((nint)packet + 131) = 0;
        // The cursor starts at offset 4 and each pass reads cursor-1 through cursor+2. The first
        // pass therefore covers offsets 3 to 6, the second 7 to 10, and so on.
        CDirectPort.TY_XMODEM_PACKET* cursor;
        byte sum = 0;
        // 32 passes of 4 bytes each make the 128 data bytes. Changing either number changes which
        // bytes are summed.
        uint remaining = 32;
        cursor = (CDirectPort.TY_XMODEM_PACKET*)((nint)packet + 4);
        do {
            // Every partial sum is written to offset 131 right away, so the field holds a running
            // total during the loop and the final total when the loop ends. Only that final value
            // matters to readers of the packet.
            sum = (byte)(*(byte*)((nint)cursor - 1) + sum);
            *(byte*)((nint)packet + 131) = sum;
            byte thirdSum;
            byte secondSum = (byte)(*(byte*)cursor + sum);
            *(byte*)((nint)packet + 131) = secondSum;
            thirdSum = (byte)(*(byte*)((nint)cursor + 1) + secondSum);
            *(byte*)((nint)packet + 131) = thirdSum;
            sum = (byte)(*(byte*)((nint)cursor + 2) + thirdSum);
            *(byte*)((nint)packet + 131) = sum;
            // Moves to the next 4-byte group; after the 32nd pass the cursor sits at offset 132,
            // one byte past the checksum field.
            cursor = (CDirectPort.TY_XMODEM_PACKET*)((nint)cursor + 4);
            remaining = remaining - 1;
        } while (remaining > 0);
    }
    /// <summary>
    /// Configures and opens the serial device held behind the GCHandle slot at offset 8, using the
    /// port number byte at offset 0 and the baud rate at offset 4. On success it stores 1 in the
    /// state field at offset 16. The port number and baud rate must be set first, through
    /// SetComPort and SetBaudRate.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConnectPort(CDirectPort* port)
    {
        cq* serialHandle = (cq*)((nint)port + 8);
        // Serial logging is turned on or off from the registry setting looked up under the
        // "Serial" name each time the port is connected, so a change takes effect at the next
        // connect.
        _sCommPort(serialHandle).EnableSerialLog = Utility.Registry.GetLogEnabled("Serial");
        // Builds the device name from the stored port number; a stored byte of 3 gives "COM3". A
        // byte of 0 would give "COM0".
        _sCommPort(serialHandle).Port = string.Format("COM{0}", *(byte*)port);
        // The baud rate is stored as a signed int at offset 4 and reinterpreted as uint for the
        // device; SetBaudRate writes the same field.
        _sCommPort(serialHandle).BaudRate = (uint)(*(int*)((nint)port + 4));
        _sCommPort(serialHandle).RTSControl = true;
        _sCommPort(serialHandle).DTRControl = true;
        _sCommPort(serialHandle).Parity = false;
        // When Open fails, the state field at offset 16 is left as it was, an error is logged and
        // false is returned.
        if (!_sCommPort(serialHandle).Open()) {
            Utility.Logger.LogError("CDirectPort::bConnect(): Cannot open communications device");
            return false;
        }
        *(int*)((nint)port + 16) = 1;
        return true;
    }
    /// <summary>
    /// Closes the serial device and sets the state field to 0 whatever it was before, then reports
    /// success. ResetConnection calls this before clearing the dialog's own flags.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DisconnectPort(CDirectPort* port)
    {
        _sCommPort((cq*)((nint)port + 8)).Close();
        *(int*)((nint)port + 16) = 0;
        return true;
    }
    /// <summary>
    /// Changes the stored port number only while not connected (state is not 1), so the open device
    /// never disagrees with the stored number. It returns true when the number was stored and false
    /// when a connection is active; the new number takes effect at the next ConnectPort.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetComPort(CDirectPort* port, byte uibComPort)
    {
        if (*(int*)((nint)port + 16) != 1) {
            *(byte*)port = uibComPort;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Unlike SetComPort, this applies even while connected. It sets the baud rate on the live
    /// device and also updates the copy at offset 4, so a later ConnectPort reuses it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetBaudRate(CDirectPort* port, uint uilBaudRate)
    {
        _sCommPort((cq*)((nint)port + 8)).BaudRate = uilBaudRate;
        *(int*)((nint)port + 4) = (int)uilBaudRate;
        return true;
    }
    /// <summary>
    /// Casts the raw state field at offset 16 to the enum; ConnectPort writes 1 and DisconnectPort
    /// writes 0.
    /// </summary>
    internal static unsafe ENUM_COM_STATE GetComState(CDirectPort* port)
    {
        return (ENUM_COM_STATE)(*(int*)((nint)port + 16));
    }
    /// <summary>
    /// Calls Clear on the synchronous device whose GCHandle slot is at offset 12 of the port
    /// object.
    /// </summary>
    internal static unsafe void ClearSyncPort(CDirectPort* port)
    {
        _sSyncPort((cp*)((nint)port + 12)).Clear();
    }
    /// <summary>
    /// Reads the managed synchronous device held by a slot. The slot stores a GCHandle pointer
    /// truncated to 32 bits, so this scheme relies on a 32-bit process. The slot must have been
    /// filled by _sCreateSyncPort and not yet freed by _sRemSyncPort.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe NodeTalk2.SynchronousCommunicationsDevice _sSyncPort(cp* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (NodeTalk2.SynchronousCommunicationsDevice)gcHandle.Target;
    }
    /// <summary>
    /// Replaces the target of an existing handle instead of allocating a new one. The slot keeps
    /// its value and the previous target becomes unreachable through it.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe cp* _sAddSyncPort(cp* handle, NodeTalk2.SynchronousCommunicationsDevice device)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Target = device;
        return handle;
    }
    /// <summary>
    /// Frees the GCHandle and zeroes the slot. The zero marks the slot as empty; it has to be
    /// created again before any other accessor is used on it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void _sRemSyncPort(cp* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Allocates a handle whose target is null and stores its pointer in the slot. This must run
    /// before _sAddSyncPort or _sSyncPort touch the slot; reading the target right after creation
    /// returns null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe cp* _sCreateSyncPort(cp* handle)
    {
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(int*)handle = (int)pointer.ToPointer();
        return handle;
    }
    /// <summary>
    /// Reads the managed serial device held by a slot. ConnectPort, DisconnectPort and SetBaudRate
    /// use it on the slot at offset 8 of the port object.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe NodeTalk2.CommunicationsDevice_Serial _sCommPort(cq* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (NodeTalk2.CommunicationsDevice_Serial)gcHandle.Target;
    }
    /// <summary>
    /// Behaves the same as _sCommPort; both return the handle's current target cast to the serial
    /// device type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe NodeTalk2.CommunicationsDevice_Serial _sCommPortValue(cq* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (NodeTalk2.CommunicationsDevice_Serial)gcHandle.Target;
    }
    /// <summary>
    /// Sets the serial device object for a slot that _sCreateCommPort has already created. The
    /// handle is reused and only its target changes.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe cq* _sAddCommPort(cq* handle, NodeTalk2.CommunicationsDevice_Serial device)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Target = device;
        return handle;
    }
    /// <summary>
    /// Frees the serial device handle and zeroes the slot; after this only _sCreateCommPort may use
    /// the slot.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void _sRemCommPort(cq* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Allocates an empty GCHandle for a serial device slot and stores its 32-bit pointer.
    /// _sAddCommPort must follow before _sCommPort returns a usable object.
    /// </summary>
    [SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe cq* _sCreateCommPort(cq* handle)
    {
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(int*)handle = (int)pointer.ToPointer();
        return handle;
    }
    /// <summary>
    /// Forwards to the native strstr binding, so the result is a pointer into _String where the
    /// substring first occurs, as that function returns it.
    /// </summary>
    internal static unsafe sbyte* strstr(sbyte* _String, sbyte* _SubString)
    {
        return NativeStrstr(_String, _SubString);
    }
    /// <summary>
    /// Subtracts two OLE dates held as doubles and writes the span in days to result, along with a
    /// status int at offset 8. Status 0 means the span is within range and 1 means it is outside
    /// plus or minus 3,615,897 days. Each date is first turned into a linear day count, because the
    /// OLE format stores negative dates with a positive time fraction.
    /// </summary>
    internal static unsafe ATL.COleDateTimeSpan* SubtractDates(ATL.COleDateTime* self, ATL.COleDateTimeSpan* result, ATL.COleDateTime* date)
    {
        double right;
        double left = *(double*)self;
        double span, rightCeiling, rightValue, leftCeiling, leftValue;
        // The threshold is half a second expressed in days (0.5 / 86400). Values above it are
        // already linear, which covers every non-negative date.
        if (left > -5.787037037037037e-06) {
            leftValue = left;
        } else {
            leftCeiling = Math.Ceiling(left);
            // Mirrors the fractional part around the day boundary. For example, -1.25 (day -1 at
            // 06:00) has ceiling -1 and becomes -1 - (-0.25) = -0.75, which is its true position
            // on the linear scale.
            leftValue = leftCeiling - (left - leftCeiling);
        }
        right = *(double*)date;
        if (right > -5.787037037037037e-06) {
            rightValue = right;
        } else {
            rightCeiling = Math.Ceiling(right);
            rightValue = rightCeiling - (right - rightCeiling);
        }
        // With self 2.5 and date -1.25, the linear values are 2.5 and -0.75, so the span is 3.25
        // days.
        span = leftValue - rightValue;
        *(double*)result = span;
        *(int*)((nint)result + 8) = 0;
        // The status is set after the span is stored, so an out-of-range result still holds the
        // computed value; only the status marks it.
        if (span < -3.615897e+06 || span > 3.615897e+06) {
            *(int*)((nint)result + 8) = 1;
        }
        return result;
    }
    /// <summary>
    /// Returns the constant 2147483647 (2^31 - 1) and ignores self.
    /// </summary>
    internal static unsafe uint MaxStringSize(std.ah* self)
    {
        return 2147483647u;
    }
    internal static unsafe void* AllocateAligned(uint _Bytes)
    {
        uint allocation;
        void* aligned;
        // Adds 31 for alignment slack plus 4 for the stored pointer. If _Bytes is above 0xFFFFFFDC
        // the sum wraps; for example, 0xFFFFFFF0 + 35 becomes 0x13, which is not greater than
        // _Bytes, so up is called.
        uint size = _Bytes + 35;
        if (size <= _Bytes) {
            up();
        }
        allocation = (uint)@new(size);
        if (allocation != 0) {
            // Rounds down to a multiple of 32 after adding 35, so the result always leaves at
            // least 4 bytes before it inside the block. For allocation 0x1000: 0x1023 & 0xFFFFFFE0
            // = 0x1020, and the original pointer is written at 0x101C.
            aligned = (void*)((allocation + 35) & 0xFFFFFFE0u);
            *(int*)((nint)aligned - 4) = (int)allocation;
            return aligned;
        }
        // A null result from @new goes to _invalid_parameter_noinfo_noreturn; the null return
        // after it is reached only if that call returns.
        _invalid_parameter_noinfo_noreturn();
        return null;
    }
    /// <summary>
    /// The body is empty, so calling this leaves self unchanged.
    /// </summary>
    internal static unsafe void ReleaseBufferUnion(std.ak._Bxty* self)
    {
    }
    /// <summary>
    /// The body is empty, so calling this leaves self unchanged.
    /// </summary>
    internal static unsafe void ReleaseStringValue(std.aj* self)
    {
    }
    /// <summary>
    /// Puts a narrow string object into its empty short form: length 0 at offset 16, capacity 15 at
    /// offset 20, and a terminating zero in the inline buffer at offset 0. StringPointer relies on
    /// a capacity below 16 meaning the text is stored inline.
    /// </summary>
    internal static unsafe void InitEmptyString(std.ah* self)
    {
        *(int*)((nint)self + 16) = 0;
        *(int*)((nint)self + 20) = 15;
        *(sbyte*)self = 0;
    }
    /// <summary>
    /// Returns self unchanged; the object acts as its own string manager.
    /// </summary>
    internal static unsafe CStrMgr* GetStringManager(CStrMgr* self)
    {
        return self;
    }
    /// <summary>
    /// Runs the base dialog's exchange first, so the base controls are handled before this dialog's
    /// own field. Then it links control 1494 with the string at offset 176; the direction depends
    /// on the flag in pDX.
    /// </summary>
    internal static unsafe void AboutDlgDoDataExchange(CAboutDlg* self, CDataExchange* pDX)
    {
        BaseDialogDoDataExchange((CMLBaseDialog*)self, pDX);
        DDX_Text(pDX, 1494, (ATL.af*)((nint)self + 176));
    }
    internal static unsafe AFX_MSGMAP* AboutDlgGetMessageMap(CAboutDlg* self)
    {
        return wi();
    }
    internal static unsafe void ClearDeviceMap(std.dl* self)
    {
        zv((std.dp*)self, (std.dr*)self);
    }
    internal static unsafe AFX_MSGMAP* UpdateDlgGetMessageMap(CUpdateSWDlg* self)
    {
        return wq();
    }
    /// <summary>
    /// Ignores nID and lParam and passes the current message to the default window procedure, so
    /// system commands get standard handling.
    /// </summary>
    internal static unsafe void UpdateDlgOnSysCommand(CUpdateSWDlg* self, uint nID, int lParam)
    {
        WindowDefaultProc((CWnd*)self);
    }
    /// <summary>
    /// Sends the current message on to the window's default handler.
    /// </summary>
    internal static unsafe void UpdateDlgDefaultHandler(CUpdateSWDlg* self)
    {
        WindowDefaultHandler((CWnd*)self);
    }
    /// <summary>
    /// Returns the icon handle stored at offset 936 of the dialog object.
    /// </summary>
    internal static unsafe HICON__* UpdateDlgGetIcon(CUpdateSWDlg* self)
    {
        return *(HICON__**)((nint)self + 936);
    }
    /// <summary>
    /// Recomputes which dialog controls are enabled from the state bytes and ints in the dialog
    /// object. A nonzero byte at offset 890 disables the whole listed set and skips the rest.
    /// Otherwise the controls are first all enabled and then narrowed by the mode at offset 864,
    /// the bytes at 891 and 892, the int at 860 and whether the list at offset 464 has a selection.
    /// The order matters, because later calls override earlier ones.
    /// </summary>
    internal static unsafe void UpdateControlStates(CUpdateSWDlg* self)
    {
        // enable is true only when the byte at offset 890 is 0. The fourteen calls below apply
        // that single value to every listed control before any finer rules run.
        bool enable = *(byte*)((nint)self + 890) == 0;
        WindowEnable(WindowGetDlgItem((CWnd*)self, 1003), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 1009), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 1010), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 1002), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 1000), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 3), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 4), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 8), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 1011), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 5), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 7), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 57670), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 9), enable ? 1 : 0);
        WindowEnable(WindowGetDlgItem((CWnd*)self, 1008), enable ? 1 : 0);
        // The finer rules run only in the enabled state; when offset 890 is nonzero every control
        // above stays disabled.
        if (*(byte*)((nint)self + 890) == 0) {
            CUpdateSWDlg* flag;
            // Mode 0 at offset 864 chooses among three patterns for controls 4, 8 and 1011, based
            // on the bytes at 891 and 892. Any other mode turns 8 off and leaves 4 and 1011
            // enabled only while byte 891 is 0.
            if (*(int*)((nint)self + 864) == 0) {
                flag = (CUpdateSWDlg*)((nint)self + 891);
                // Byte 891 takes priority over byte 892: when both are set, the first pattern
                // applies (4 and 1011 off, 8 on).
                if (*(byte*)flag != 0) {
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 4), 0);
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 8), 1);
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 1011), 0);
                } else if (*(byte*)((nint)self + 892) != 0) {
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 4), 1);
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 8), 0);
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 1011), 0);
                } else {
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 4), 1);
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 8), 1);
                    WindowEnable(WindowGetDlgItem((CWnd*)self, 1011), 1);
                }
            } else {
                WindowEnable(WindowGetDlgItem((CWnd*)self, 8), 0);
                flag = (CUpdateSWDlg*)((nint)self + 891);
                enable = *(byte*)flag == 0;
                WindowEnable(WindowGetDlgItem((CWnd*)self, 4), enable ? 1 : 0);
                WindowEnable(WindowGetDlgItem((CWnd*)self, 1011), enable ? 1 : 0);
            }
            int startEnabled;
            // Control 5 is enabled when byte 891, byte 892 or the int at 860 is set and the list
            // at offset 464 has a selection. Message 392 is LB_GETCURSEL, which returns -1 when
            // nothing is selected. The flag test comes first, so the message is sent only when a
            // flag is set.
            if ((*(byte*)flag != 0 || *(byte*)((nint)self + 892) != 0 || *(int*)((nint)self + 860) != 0) && SendMessageW(*(HWND__**)((nint)self + 464), 392, 0, 0) != -1) {
                startEnabled = 1;
            } else {
                startEnabled = 0;
            }
            WindowEnable(WindowGetDlgItem((CWnd*)self, 5), startEnabled);
            // A nonzero int at offset 860, which OnCheckToggled sets from the check box, comes
            // last and so overrides the earlier rules: controls 4, 8, 1009 and 1010 end up
            // disabled.
            if (*(int*)((nint)self + 860) != 0) {
                WindowEnable(WindowGetDlgItem((CWnd*)self, 4), 0);
                WindowEnable(WindowGetDlgItem((CWnd*)self, 8), 0);
                WindowEnable(WindowGetDlgItem((CWnd*)self, 1009), 0);
                WindowEnable(WindowGetDlgItem((CWnd*)self, 1010), 0);
            }
        }
    }
    /// <summary>
    /// Returns true as soon as any of the seven predicates accepts the file name, and false only if
    /// all reject it. The || chain stops at the first match, so later predicates are not called
    /// once one returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsKnownFile(CUpdateSWDlg* self, CStr* cstrFileName)
    {
        if (!xf(self, cstrFileName) && !xc(self, cstrFileName) && !xe(self, cstrFileName) && !xi(self, cstrFileName) && !xh(self, cstrFileName) && !xg(self, cstrFileName) && !xd(self, cstrFileName)) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Copies the banner text into the string at offset 820, then pushes member values to the
    /// controls (UpdateData with 0), so the new banner shows at once.
    /// </summary>
    internal static unsafe void SetBanner(CUpdateSWDlg* self, char* lpszBanner)
    {
        CStrAssign((CStr*)((nint)self + 820), lpszBanner);
        WindowUpdateData((CWnd*)self, 0);
    }
    /// <summary>
    /// Chooses between xq and xs based on the int at offset 860, the value OnCheckToggled stores
    /// from check box 1011.
    /// </summary>
    internal static unsafe void StartUpdate(CUpdateSWDlg* self)
    {
        if (*(int*)((nint)self + 860) != 0) {
            xq(self);
        } else {
            xs(self);
        }
    }
    /// <summary>
    /// Just runs UpdateControlStates; it adds no checks of its own.
    /// </summary>
    internal static unsafe void RefreshControls(CUpdateSWDlg* self)
    {
        UpdateControlStates(self);
    }
    /// <summary>
    /// Progress message handler. It repaints the window, shows the child at offset 560 (5 is
    /// SW_SHOW), hides the child at 688 (0 is SW_HIDE), loads string resource 1200 into one field
    /// and a resource picked by lParam into another, then pushes the members to the controls. It
    /// always returns 0.
    /// </summary>
    internal static unsafe int OnTransferProgress(CUpdateSWDlg* self, uint wParam, int lParam)
    {
        UpdateWindow(*(HWND__**)((nint)self + 32));
        WindowShow((CWnd*)((nint)self + 560), 5);
        WindowShow((CWnd*)((nint)self + 688), 0);
        CStrLoadString((CStr*)((nint)self + 836), 1200, true);
        // The resource id is the base at offset 884 plus lParam; with a base of 2000 and lParam 3,
        // resource 2003 is loaded.
        CStrLoadString((CStr*)((nint)self + 828), (uint)(*(int*)((nint)self + 884) + lParam), true);
        WindowUpdateData((CWnd*)self, 0);
        return 0;
    }
    /// <summary>
    /// Reads the controls into the members and resets the connection only when the port index at
    /// offset 816 actually changed. Picking the same port again keeps the current connection.
    /// </summary>
    internal static unsafe void OnPortChanged(CUpdateSWDlg* self)
    {
        // The old value has to be saved before UpdateData(1) overwrites the field, or the
        // comparison below could never detect a change.
        int previousPort = *(int*)((nint)self + 816);
        WindowUpdateData((CWnd*)self, 1);
        if (previousPort != *(int*)((nint)self + 816)) {
            ResetConnection(self);
        }
    }
    /// <summary>
    /// Tears down the stream part that starts at offset 112. yt runs first and the ios base
    /// destructor second, which is the reverse of construction order.
    /// </summary>
    internal static unsafe void DestroyFileStream(std.cl* self)
    {
        std.cl* stream = (std.cl*)((nint)self + 112);
        yt(stream);
        IosDestruct((std.cs*)stream);
    }
    /// <summary>
    /// The body is empty, so handling this command changes nothing.
    /// </summary>
    internal static unsafe void OnUnusedCommand(CUpdateSWDlg* self)
    {
    }
    internal static unsafe void OnUnusedNotify(CUpdateSWDlg* self)
    {
    }
    /// <summary>
    /// OK and close both finish the dialog through the MFC OnOK path, so closing the window also
    /// behaves like OK.
    /// </summary>
    internal static unsafe void OnDialogOk(CUpdateSWDlg* self)
    {
        DialogOnOK((CDialog*)self);
    }
    internal static unsafe void OnDialogClose(CUpdateSWDlg* self)
    {
        DialogOnOK((CDialog*)self);
    }
    /// <summary>
    /// Like OnPortChanged, but for the mode at offset 864. A real change both resets the connection
    /// and calls wy; choosing the same mode does neither.
    /// </summary>
    internal static unsafe void OnModeChanged(CUpdateSWDlg* self)
    {
        int previousMode = *(int*)((nint)self + 864);
        WindowUpdateData((CWnd*)self, 1);
        if (previousMode != *(int*)((nint)self + 864)) {
            ResetConnection(self);
            wy(self);
        }
    }
    /// <summary>
    /// Always pulls control values into the members, calls wy and refreshes enable states, without
    /// checking whether anything changed.
    /// </summary>
    internal static unsafe void OnSettingChanged(CUpdateSWDlg* self)
    {
        WindowUpdateData((CWnd*)self, 1);
        wy(self);
        UpdateControlStates(self);
    }
    /// <summary>
    /// Returns the dialog to a disconnected state. It closes the direct port at offset 912, clears
    /// the five state bytes that UpdateControlStates reads, restores the default strings, pushes
    /// them to the controls, empties the list, and then recomputes control states and calls wy.
    /// Clearing the bytes before UpdateControlStates matters, because that method reads them.
    /// </summary>
    internal static unsafe void ResetConnection(CUpdateSWDlg* self)
    {
        DisconnectPort((CDirectPort*)((nint)self + 912));
        *(sbyte*)((nint)self + 890) = 0;
        *(sbyte*)((nint)self + 889) = 0;
        *(sbyte*)((nint)self + 888) = 0;
        *(sbyte*)((nint)self + 892) = 0;
        *(sbyte*)((nint)self + 891) = 0;
        // Resource 4007 is loaded into both the banner field at 820 and the ATL string at 876, so
        // they hold the same text after a reset.
        CStrLoadString((CStr*)((nint)self + 820), 4007, true);
        StringLoadString((ATL.af*)((nint)self + 876), 4007);
        CStrLoadString((CStr*)((nint)self + 828), 1116, true);
        WindowUpdateData((CWnd*)self, 0);
        // Message 388 is LB_RESETCONTENT, which removes every item from the list whose handle is
        // at offset 464. After this the selection test in UpdateControlStates fails until new
        // items are added and one is selected.
        SendMessageW(*(HWND__**)((nint)self + 464), 388, 0, 0);
        UpdateControlStates(self);
        wy(self);
    }
    /// <summary>
    /// Stores the check state of control 1011 as 0 or 1 in the int at offset 860, then recomputes
    /// control states and calls wy. Offset 32 of the control object holds its window handle.
    /// </summary>
    internal static unsafe void OnCheckToggled(CUpdateSWDlg* self)
    {
        int isChecked;
        // Message 240 is BM_GETCHECK. Any nonzero result, including the indeterminate state 2, is
        // stored as 1.
        if (SendMessageW(*(HWND__**)((nint)WindowGetDlgItem((CWnd*)self, 1011) + 32), 240, 0, 0) != 0) {
            isChecked = 1;
        } else {
            isChecked = 0;
        }
        int checkState = isChecked;
        *(int*)((nint)self + 860) = checkState;
        UpdateControlStates(self);
        wy(self);
    }
    /// <summary>
    /// Gets the codecvt facet from the locale and caches it at offset 56 only when it actually
    /// converts. When the facet reports always_noconv, 0 is stored, and the put-back and file paths
    /// take their no-conversion branch. StreambufInit runs only in the converting case, resetting
    /// the stream buffer pointers.
    /// </summary>
    internal static unsafe void FileBufInitCvt(std.cn* self, std.locale* _Loc)
    {
        std.ct* converter = zr(_Loc);
        if (CodecvtAlwaysNoconv((std.codecvt_base*)converter)) {
            *(int*)((nint)self + 56) = 0;
        } else {
            *(int*)((nint)self + 56) = (int)converter;
            StreambufInit((std.co*)self);
        }
    }
    /// <summary>
    /// Sets the CRT buffering of the open file: a null buffer with count 0 asks for unbuffered mode
    /// (4 is _IONBF), and anything else asks for full buffering (0 is _IOFBF) with the given buffer
    /// and size. It returns self only when a file is open and setvbuf succeeds, after
    /// re-initialising the file buffer through zi; otherwise it returns null.
    /// </summary>
    internal static unsafe std.co* FileBufSetBuffer(std.cn* self, sbyte* _Buffer, long _Count)
    {
        uint file;
        int mode;
        if (_Buffer == null && _Count == 0) {
            mode = 4;
        } else {
            mode = 0;
        }
        // Offset 76 holds the CRT FILE pointer; 0 means no file is open, and then nothing is
        // attempted.
        file = (uint)(*(int*)((nint)self + 76));
        if (file != 0 && setvbuf((_iobuf*)file, _Buffer, mode, (uint)_Count) == 0) {
            // Re-initialisation runs only after setvbuf succeeds, so a failed call leaves the
            // stream buffer pointers untouched.
            zi(self, (_iobuf*)*(int*)((nint)self + 76), std.cn._Initfl._Openfl);
            return (std.co*)self;
        }
        return null;
    }
    /// <summary>
    /// Puts one character back into the input. It first tries to step back inside the current get
    /// area, then to push the character into the CRT file, and finally to use the one-character
    /// buffer at offset 60. It returns the character, or 0 when _Meta is -1 and a step back
    /// happened, and -1 when no method works.
    /// </summary>
    internal static unsafe int FileBufPutBack(std.cn* self, int _Meta)
    {
        // A step back needs a get area with at least one character before the current position,
        // meaning eback is below gptr.
        if (StreambufGptr((std.co*)self) != null && (nuint)(nint)StreambufEback((std.co*)self) < (nuint)(nint)StreambufGptr((std.co*)self)) {
            // Stepping back is allowed when _Meta is -1, in which case no value is checked, or
            // when the previous byte equals _Meta. For example, if 'A' (65) was just read and
            // _Meta is 65, gptr moves back over it and 65 is returned.
            if (-1 == _Meta || (byte)*(sbyte*)((nint)StreambufGptr((std.co*)self) - 1) == _Meta) {
                StreambufGndec((std.co*)self);
                int result;
                if (_Meta == -1) {
                    result = 0;
                } else {
                    result = _Meta;
                }
                return result;
            }
        }
        std.cn* charBuffer;
        uint file = (uint)(*(int*)((nint)self + 76));
        // Putting back -1 is only possible through the step-back path above; here it always fails.
        if (file != 0 && -1 != _Meta) {
            // Direct ungetc is tried only when no converter is cached at offset 56. With a
            // converter, the FILE holds encoded bytes and a decoded character cannot be pushed
            // into it.
            if (*(int*)((nint)self + 56) == 0) {
                _iobuf* stream = (_iobuf*)file;
                int pushed;
                // The value is passed as an unsigned byte, so a character 0xFF reaches ungetc as
                // 255 and is not mistaken for -1.
                if (ungetc((byte)_Meta, stream) == -1) {
                    pushed = 0;
                } else {
                    pushed = 1;
                }
                if (pushed != 0) {
                    return _Meta;
                }
            }
            charBuffer = (std.cn*)((nint)self + 60);
            // The one-character buffer can be used only when gptr is not already pointing at it.
            // If it is, that buffer already holds a pending put-back and the call returns -1.
            if ((nint)StreambufGptr((std.co*)self) != (nint)charBuffer) {
                *(sbyte*)charBuffer = (sbyte)_Meta;
                // FileBufSetBack saves the real get area before switching input to the one-byte
                // buffer, so FileBufResetBack can restore it once that character has been read.
                FileBufSetBack(self);
                return _Meta;
            }
            return -1;
        }
        return -1;
    }
    /// <summary>
    /// Releases the CRT lock on the file when one is open; with no file it does nothing. It must
    /// pair with an earlier FileBufLock on the same object.
    /// </summary>
    internal static unsafe void FileBufUnlock(std.cn* self)
    {
        uint file = (uint)(*(int*)((nint)self + 76));
        if (file != 0) {
            _unlock_file((_iobuf*)file);
        }
    }
    /// <summary>
    /// Takes the CRT lock on the open file, so a sequence of stream operations is not interleaved
    /// with other threads using the same FILE.
    /// </summary>
    internal static unsafe void FileBufLock(std.cn* self)
    {
        uint file = (uint)(*(int*)((nint)self + 76));
        if (file != 0) {
            _lock_file((_iobuf*)file);
        }
    }
    /// <summary>
    /// Returns the managed device section object held behind a GCHandle slot, using the same 32-bit
    /// slot scheme as the serial device helpers.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ConfigManagementLib.SysProcSection_DEVICES GetDevices(dm* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (ConfigManagementLib.SysProcSection_DEVICES)gcHandle.Target;
    }
    /// <summary>
    /// Behaves the same as GetDevices.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ConfigManagementLib.SysProcSection_DEVICES GetDevicesValue(dm* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (ConfigManagementLib.SysProcSection_DEVICES)gcHandle.Target;
    }
    /// <summary>
    /// Replaces the target of the slot's existing handle; the slot must already hold a live handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe dm* SetDevices(dm* handle, ConfigManagementLib.SysProcSection_DEVICES devices)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Target = devices;
        return handle;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot; after this the slot holds no handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeDevices(dm* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Frees every node of a tree whose header holds the head node pointer at offset 0 and the
    /// element count at offset 4. It then links the head node back to itself and sets the count to
    /// 0, so the tree is empty but still usable. The head node itself is not freed.
    /// </summary>
    internal static unsafe void ClearTree(std.dn* tree)
    {
        std.dq* node;
        std.dq* head = *(std.dq**)tree;
        // The head's parent link (offset 4) points to the root. A nonzero byte at offset 13 marks
        // the head sentinel, so an empty tree skips the loop.
        node = *(std.dq**)((nint)head + 4);
        if (*(sbyte*)((nint)node + 13) == 0) {
            do {
                // Each node's right subtree (offset 8) is erased recursively, then the loop
                // follows the left link (offset 0), so recursion depth grows only along right
                // links.
                EraseSubtree((std.dp*)tree, (std.dr*)tree, *(std.dq**)((nint)node + 8));
                std.dq* current = node;
                // The left link is read before FreeNode releases the node, because the node's
                // memory cannot be read afterwards.
                node = *(std.dq**)node;
                FreeNode((std.dr*)tree, current);
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
        *(std.dq**)((nint)head + 4) = head;
        *(std.dq**)head = head;
        *(std.dq**)((nint)head + 8) = head;
        *(int*)((nint)tree + 4) = 0;
    }
    /// <summary>
    /// Redirects the get area to the one-byte put-back buffer at offset 60. First it saves the
    /// current eback and egptr at offsets 80 and 84, unless the get area already is that buffer.
    /// Skipping the save in that case keeps the real area from being overwritten with the buffer's
    /// own pointers.
    /// </summary>
    internal static unsafe void FileBufSetBack(std.cn* self)
    {
        std.cn* charBuffer = (std.cn*)((nint)self + 60);
        if ((nint)StreambufEback((std.co*)self) != (nint)charBuffer) {
            *(sbyte**)((nint)self + 80) = StreambufEback((std.co*)self);
            *(sbyte**)((nint)self + 84) = StreambufEgptr((std.co*)self);
        }
        // The new get area spans offsets 60 to 61, exactly one character, with gptr at its start,
        // so the next read returns the put-back character.
        StreambufSetg((std.co*)self, (sbyte*)charBuffer, (sbyte*)charBuffer, (sbyte*)((nint)self + 61));
    }
    /// <summary>
    /// Undoes FileBufSetBack: only when eback is the one-byte buffer, it restores the get area from
    /// the pointers saved at offsets 80 and 84, with gptr at the saved start.
    /// </summary>
    internal static unsafe void FileBufResetBack(std.cn* self)
    {
        if ((nint)StreambufEback((std.co*)self) == (nint)self + 60) {
            sbyte* savedBack = *(sbyte**)((nint)self + 80);
            StreambufSetg((std.co*)self, savedBack, savedBack, *(sbyte**)((nint)self + 84));
        }
    }
    /// <summary>
    /// Returns the character data of a narrow string. When the capacity at offset 20 is 16 or more,
    /// offset 0 holds a pointer to heap text; otherwise the text lies inline from offset 0. An
    /// empty string from InitEmptyString (capacity 15) returns the inline buffer.
    /// </summary>
    internal static unsafe sbyte* StringPointer(std.ah* self)
    {
        sbyte* text = (sbyte*)self;
        if (16u <= (uint)(*(int*)((nint)self + 20))) {
            text = *(sbyte**)self;
        }
        return text;
    }
    /// <summary>
    /// Copies with a fixed limit of 255 wide characters, including the terminator. The destination
    /// must therefore have room for 255 characters, and a longer source makes wcscpy_s report an
    /// error instead of writing past the end.
    /// </summary>
    internal static unsafe int CopyWideString(a.ds* _Destination, char* _Source)
    {
        return wcscpy_s((char*)_Destination, 255, _Source);
    }
    /// <summary>
    /// Frees _Rootnode and everything below it without rebalancing or updating any count. Right
    /// children are handled by recursion and left children by the loop. It stops at a node whose
    /// byte 13 is set, which is the sentinel. ClearTree resets the header afterwards.
    /// </summary>
    internal static unsafe void EraseSubtree(std.dp* self, std.dr* _Al, std.dq* _Rootnode)
    {
        if (*(sbyte*)((nint)_Rootnode + 13) == 0) {
            do {
                EraseSubtree(self, _Al, *(std.dq**)((nint)_Rootnode + 8));
                std.dq* current = _Rootnode;
                _Rootnode = *(std.dq**)_Rootnode;
                FreeNode(_Al, current);
            } while (*(sbyte*)((nint)_Rootnode + 13) == 0);
        }
    }
    /// <summary>
    /// Creates the sentinel node of an empty tree: its left, parent and right links all point to
    /// itself, byte 12 is set to 1 and byte 13 (the sentinel marker that the erase loops test) is
    /// set to 1.
    /// </summary>
    internal static unsafe std.dq* BuildHeadNode(std.dr* _Al)
    {
        std.dq* node = AllocateNodes(_Al, 1);
        *(std.dq**)node = node;
        *(std.dq**)((nint)node + 4) = node;
        *(std.dq**)((nint)node + 8) = node;
        *(sbyte*)((nint)node + 12) = 1;
        *(sbyte*)((nint)node + 13) = 1;
        return node;
    }
    internal static unsafe std.dq* AllocateNodes(std.dr* self, uint _Count)
    {
        // 178956970 is the largest count whose size, count times 24, still fits in 32 bits
        // (178956970 × 24 = 4294967280); a larger count calls up before the multiplication.
        if (_Count > 178956970) {
            up();
        }
        uint size = _Count * 24;
        void* memory;
        if (size >= 4096) {
            memory = AllocateAligned(size);
        } else if (size != 0) {
            memory = @new(size);
        } else {
            memory = null;
        }
        return (std.dq*)memory;
    }
    /// <summary>
    /// Delegates to FreeHeadNode on the same object.
    /// </summary>
    internal static unsafe void ReleaseHead(std.dw* self)
    {
        FreeHeadNode((std.dv*)self);
    }
    /// <summary>
    /// Deletes the 24-byte head node stored at offset 4 when that pointer is non-zero, so an object
    /// without a head node is left alone. The pointer field itself is not cleared.
    /// </summary>
    internal static unsafe void FreeHeadNode(std.dv* self)
    {
        uint head = (uint)(*(int*)((nint)self + 4));
        if (head != 0) {
            delete((void*)head, 24);
        }
    }
    /// <summary>
    /// Destroys the ATL string at offset 20 of the node (offset 4 inside the stored value that
    /// starts at offset 16) before releasing the 24-byte node. Freeing first would leak the
    /// string's buffer.
    /// </summary>
    internal static unsafe void FreeNode(std.dr* _Al, std.dq* _Ptr)
    {
        std.ea* value = (std.ea*)((nint)_Ptr + 16);
        StringDestruct((ATL.af*)((nint)value + 4));
        delete((void*)_Ptr, 24);
    }
    /// <summary>
    /// The CObject hooks below, and the window data exchange, have empty bodies, so calling them
    /// has no effect.
    /// </summary>
    internal static unsafe void ObjectSerialize(CObject* self, CArchive* archive)
    {
    }
    internal static unsafe void ObjectAssertValid(CObject* self)
    {
    }
    internal static unsafe void ObjectDump(CObject* self, CDumpContext* dumpContext)
    {
    }
    internal static unsafe void WindowDoDataExchange(CWnd* self, CDataExchange* pDX)
    {
    }
    /// <summary>
    /// Disables the window through its handle at offset 32, bypassing any MFC-level bookkeeping.
    /// </summary>
    internal static unsafe void DisableWindowHandle(CWnd* self)
    {
        EnableWindow(*(HWND__**)((nint)self + 32), 0);
    }
    /// <summary>
    /// Re-enables the window through the handle at offset 32.
    /// </summary>
    internal static unsafe void EnableWindowHandle(CWnd* self)
    {
        EnableWindow(*(HWND__**)((nint)self + 32), 1);
    }
    internal static unsafe AFX_MSGMAP* AppGetMessageMap(CUpdateSWApp* self)
    {
        return abd();
    }
    /// <summary>
    /// Uninitialises COM before running the base ExitInstance and returns that method's exit code.
    /// </summary>
    internal static unsafe int OnAppExit(CUpdateSWApp* self)
    {
        CoUninitialize();
        return AppExitInstance((CWinApp*)self);
    }
    /// <summary>
    /// Frees the frame's GCHandle and zeroes its slot. Every slot filled by CopyFrameHandle needs
    /// its own call, because each copy owns a separate handle.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeFrameHandle(ed* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Copy operation for a frame handle slot: it allocates a new GCHandle that refers to the same
    /// managed object as source and stores it in target. The two slots then point to one object
    /// through two handles. Any value already in target is overwritten without being freed.
    /// </summary>
    [SpecialName]
    internal static unsafe ed* CopyFrameHandle(ed* target, ed* source)
    {
        IntPtr sourcePointer = new IntPtr(*(int*)source);
        IntPtr copy;
        GCHandle sourceHandle = (GCHandle)sourcePointer;
        copy = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)target = (int)copy.ToPointer();
        return target;
    }
    /// <summary>
    /// The methods below ignore self and return constants: 5000, null and 0.
    /// </summary>
    internal static unsafe uint GetWaitTime(CWinApp* self)
    {
        return 5000;
    }
    internal static unsafe void* GetNullHandle(CWinApp* self)
    {
        return null;
    }
    internal static unsafe uint GetZeroValue(CWinApp* self)
    {
        return 0;
    }
    /// <summary>
    /// The six flag tests return the masked bit value itself, not 0 or 1. With 0x24 at offset 172,
    /// IsFlag32Set returns 32, IsFlag4Set returns 4 and IsFlag1Set returns 0.
    /// </summary>
    internal static unsafe int IsFlag32Set(CWinApp* self)
    {
        return *(int*)((nint)self + 172) & 32;
    }
    internal static unsafe int IsFlag16Set(CWinApp* self)
    {
        return *(int*)((nint)self + 172) & 16;
    }
    internal static unsafe int IsFlag8Set(CWinApp* self)
    {
        return *(int*)((nint)self + 172) & 8;
    }
    internal static unsafe int IsFlag4Set(CWinApp* self)
    {
        return *(int*)((nint)self + 172) & 4;
    }
    internal static unsafe int IsFlag2Set(CWinApp* self)
    {
        return *(int*)((nint)self + 172) & 2;
    }
    internal static unsafe int IsFlag1Set(CWinApp* self)
    {
        return *(int*)((nint)self + 172) & 1;
    }
    /// <summary>
    /// Placement delete with an empty body; it releases nothing.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, c.__clr_placement_new_t A_2)
    {
    }
    /// <summary>
    /// Returns the lock's GCHandle boxed as a ValueType, or null when lockHandle has not been set.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetLockObject()
    {
        if (lockHandle != null) {
            IntPtr pointer = new IntPtr(lockHandle);
            return GCHandle.FromIntPtr(pointer);
        }
        return null;
    }
    /// <summary>
    /// Clears lockHandle first and then hands the new object to abx.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void SetLockObject(object value)
    {
        lockHandle = null;
        abx(value);
    }
    /// <summary>
    /// The lock counts as initialised whenever aby returns a non-null object. TryEnterLock and
    /// TryExitLock use this test to decide whether to touch the Monitor.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        int initialized;
        if (aby() == null) {
            initialized = 0;
        } else {
            initialized = 1;
        }
        return initialized != 0;
    }
    /// <summary>
    /// On first use (no lock object yet), it creates a fresh object and restarts the count at 0
    /// before adding 1. A first call therefore leaves the count at 1, and each later call adds 1.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void AddLockReference()
    {
        if (!IsLockInitialized()) {
            SetLockObject(new object());
            lockRefCount = 0;
        }
        lockRefCount = lockRefCount + 1;
    }
    /// <summary>
    /// Each call undoes one AddLockReference. When the count falls to 0, abz runs, so calls must be
    /// balanced, or the teardown either never happens or happens too early.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseLockReference()
    {
        lockRefCount = lockRefCount - 1;
        if (lockRefCount == 0) {
            abz();
        }
    }
    /// <summary>
    /// Monitor.Enter on the object from aby. Callers must check IsLockInitialized first, as
    /// TryEnterLock does, and pair the call with ExitLock on the same thread.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void EnterLock()
    {
        Monitor.Enter(aby());
    }
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        Monitor.Exit(aby());
    }
    /// <summary>
    /// Enters the lock only when it exists, returning whether it did. _atexit_helper skips
    /// registration entirely when this returns false.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool entered = false;
        if (IsLockInitialized()) {
            EnterLock();
            entered = true;
        }
        return entered;
    }
    /// <summary>
    /// Mirror of TryEnterLock. _atexit_helper calls it in a finally block, so the Monitor is
    /// released even when registration throws.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool exited = false;
        if (IsLockInitialized()) {
            ExitLock();
            exited = true;
        }
        return exited;
    }
    /// <summary>
    /// Adds one lock reference (creating the lock on first use) and reports whether the lock object
    /// now exists. Both exit-list initialisers call it before allocating their blocks.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        AddLockReference();
        return IsLockInitialized();
    }
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseLock()
    {
        ReleaseLockReference();
    }
    /// <summary>
    /// Appends func to an exit list described by three caller-owned values: the capacity in entries
    /// and the encoded begin and end pointers. Under the module lock it grows the block when full,
    /// writes func at end, advances end by one 4-byte entry and stores both pointers encoded again.
    /// It returns 0 on success and -1 for a null func, when the lock is not initialised, or when
    /// memory could not be obtained.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        delegate*<void> registered = null;
        if (func == null) {
            return -1;
        }
        if (TryEnterLock()) {
            try {
                try {
                    delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
                    delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
                    // The distance in bytes between the decoded pointers; shifting it right by 2
                    // gives the number of 4-byte entries in use.
                    int usedBytes = (int)((nint)end - (nint)begin);
                    // Grows when entries in use reach capacity. With capacity 32, 31 entries (124
                    // bytes) give 31 < 31, which is false, but 32 entries give 31 < 32 and trigger
                    // growth.
                    if (*__pexit_list_size - 1 < ((uint)usedBytes >> 2)) {
                        try {
                            uint currentBytes = *__pexit_list_size * 4;
                            uint growBytes;
                            // Growth at most doubles the block and adds no more than 2048 bytes
                            // (512 entries) at a time: 128 bytes grow to 256, while 8192 bytes
                            // grow to 10240.
                            if (currentBytes < 2048) {
                                growBytes = currentBytes;
                            } else {
                                growBytes = 2048;
                            }
                            IntPtr newBlock = Marshal.ReAllocHGlobal(new IntPtr((void*)begin), new IntPtr((int)(currentBytes + growBytes)));
                            // end is rebuilt from the new block plus the saved byte count, because
                            // the reallocation may move the data and the old end would then point
                            // into freed memory.
                            end = (delegate*<void>*)((nint)newBlock.ToPointer() + usedBytes);
                            begin = (delegate*<void>*)newBlock.ToPointer();
                            uint currentSize = *__pexit_list_size;
                            uint growSize;
                            if (512 < currentSize) {
                                growSize = 512;
                            } else {
                                growSize = currentSize;
                            }
                            *__pexit_list_size = currentSize + growSize;
                        } catch (OutOfMemoryException) {
                            // When the larger reallocation runs out of memory, it retries with
                            // room for just 4 more entries (16 bytes). If that also fails, the
                            // outer catch swallows the error, nothing is registered and the call
                            // returns -1.
                            IntPtr newBlock = Marshal.ReAllocHGlobal(new IntPtr((void*)begin), new IntPtr((int)*__pexit_list_size * 4 + 16));
                            end = (delegate*<void>*)((nint)newBlock.ToPointer() - (nint)begin + (nint)end);
                            begin = (delegate*<void>*)newBlock.ToPointer();
                            *__pexit_list_size = *__pexit_list_size + 4;
                        }
                    }
                    *end = func;
                    end = (delegate*<void>*)((nint)end + 4);
                    registered = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
                    *__ponexitend_e = (delegate*<void>*)EncodePointer(end);
                } catch (OutOfMemoryException) {
                }
            } finally {
                // Releases the lock on every path, including the swallowed out-of-memory case, so
                // a failed registration does not leave the Monitor held.
                TryExitLock();
            }
            // registered is set only after func has been written and both pointers re-encoded, so
            // 0 is returned only for a complete append.
            if (registered != null) {
                return 0;
            }
        }
        return -1;
    }
    /// <summary>
    /// Sets up an exit list with a 128-byte block, room for 32 four-byte entries, when the lock can
    /// be initialised. rg and rk receive the same encoded pointer and rh receives 32, matching the
    /// three assignments in _initatexit_app_domain. It returns 1 on success and 0 when the lock is
    /// unavailable.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int initialized = 0;
        if (InitializeLock()) {
            IntPtr block = Marshal.AllocHGlobal(128);
            rg = (delegate*<void>*)EncodePointer(block.ToPointer());
            rk = rg;
            rh = 32;
            initialized = 1;
        }
        return initialized;
    }
    /// <summary>
    /// Sets up the app-domain exit list: a 128-byte block whose encoded address becomes both begin
    /// and end, which makes the list empty, with capacity 32. It returns 1 even when the lock could
    /// not be initialised; in that case the list fields stay as they were.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
        if (InitializeLock()) {
            IntPtr block = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(block.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }
        return 1;
    }
    /// <summary>
    /// Exception filter that ends the process for C++ exceptions. Records with code 0xE06D7363, the
    /// code used for C++ throw with this runtime, are made the current exception together with
    /// their context, and terminate is called. Any other code returns 0, so the search moves on to
    /// the next handler.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true)]
    internal static unsafe int TerminateFilter(_EXCEPTION_POINTERS* pExPtrs)
    {
        // The first field of the exception pointers structure is the exception record, and its
        // first int is the exception code.
        EHExceptionRecord* record = *(EHExceptionRecord**)pExPtrs;
        if (*(int*)record != unchecked((int)0xE06D7363)) {
            return 0;
        }
        *__current_exception() = record;
        // The second field of the pointers structure is the context record. Both are stored before
        // terminate, so a terminate handler can still see which exception caused it.
        void* context = *(void**)((nint)pExPtrs + 4);
        *__current_exception_context() = context;
        terminate();
        return 0;
    }
    /// <summary>
    /// Throws a module load exception carrying both the exception that made loading fail and the
    /// one raised while cleaning up. Cleanup uses it so the first error is not lost.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load." +
            "\n", innerException, nestedException);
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
    /// Adds the handler to the module uninitializer's list; InitializeUninitializer registers
    /// DomainUnload this way.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }
    /// <summary>
    /// Builds a managed Guid from a native GUID laid out as a 4-byte Data1, two 2-byte fields and
    /// eight single bytes, reading each part at its fixed offset.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Guid ToGuid(_GUID* guid)
    {
        Guid result = new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
        return result;
    }
    /// <summary>
    /// Returns true only when the recorded DllMain reason is greater than 1, so reasons 0 and 1
    /// report false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        return ((__scrt_native_dllmain_reason > 1) ? 1 : 0) != 0;
    }
    /// <summary>
    /// Keeps int.MaxValue alive (a no-op for the collector) and returns 0, whatever the cookie.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }
    /// <summary>
    /// Returns true when either condition set holds: acr() is true while rr is false, or acs() is
    /// true while ry is false and the native start-up state is still uninitialized.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        int needed;
        if (acr() && !rr || acs() && !ry && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized) {
            needed = 1;
        } else {
            needed = 0;
        }
        return needed != 0;
    }
    /// <summary>
    /// Returns the stored flag rp.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetInitializedFlag()
    {
        return rp;
    }
    /// <summary>
    /// The Reset methods below each put one piece of module state back to its starting value,
    /// independently of the others.
    /// </summary>
    internal static void ResetModuleEntered()
    {
        moduleEntered = 0;
    }
    internal static void ResetExitStarted()
    {
        exitStarted = 0;
    }
    internal static void ResetRuntimeFlag()
    {
        runtimeFlag = false;
    }
    internal static void ResetAppDomainProgress()
    {
        appDomainProgress = b.Progress.NotStarted;
    }
    internal static void ResetPerProcessProgress()
    {
        perProcessProgress = b.Progress.NotStarted;
    }
    internal static void ResetVtablesProgress()
    {
        vtablesProgress = b.Progress.NotStarted;
    }
    internal static void ResetNativeProgress()
    {
        nativeProgress = b.Progress.NotStarted;
    }
    /// <summary>
    /// Records the default-appdomain stage text before calling acv. If acv throws, the message that
    /// InitializeLanguageSupport reports names this stage.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(b.LanguageSupport* support)
    {
        SetMessage((eg*)support, "The C++ module failed to load while attempting to initialize the default appdomain." +
            "\n");
        acv();
    }
    /// <summary>
    /// Records the unload-registration stage text, then registers DomainUnload with the module
    /// uninitializer, so unload runs the exit callbacks.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(b.LanguageSupport* support)
    {
        SetMessage((eg*)support, "The C++ module failed to load during registration for the unload events." +
            "\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }
    /// <summary>
    /// Runs _app_exit_callback; DomainUnload and Cleanup both call it before the optional adn step.
    /// </summary>
    [SecurityCritical]
    internal static void RunAppExitCallbacks()
    {
        _app_exit_callback();
    }
    /// <summary>
    /// Native exit path. It runs _exit_callback and clears rr. When rv is set, it also runs _cexit,
    /// marks the native start-up state uninitialized and clears rv. It then clears ry and returns
    /// 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int NativeExitCallback(void* cookie)
    {
        _exit_callback();
        rr = false;
        if (rv) {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            rv = false;
        }
        ry = false;
        return 0;
    }
    /// <summary>
    /// Unload handler. It acts only when the module was entered, and Interlocked.Exchange on
    /// exitStarted lets just the first caller in. That caller decrements rs, runs the app-exit
    /// callbacks, and calls adn only if its decrement reached 0.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [PrePrepareMethod]
    internal static void DomainUnload(object A_0, EventArgs A_1)
    {
        if (moduleEntered != 0 && Interlocked.Exchange(ref exitStarted, 1) == 0) {
            // Whether this is the last decrement is decided before the callbacks run, so adn
            // depends on the counter value at this moment.
            bool isLast = Interlocked.Decrement(ref rs) == 0;
            RunAppExitCallbacks();
            if (isLast) {
                adn();
            }
        }
    }
    /// <summary>
    /// Cleanup after a failed load: it undoes the increment made by InitializeLanguageSupport and
    /// runs the exit callbacks. Any exception raised here is rethrown as a nested module load
    /// exception that also carries innerException.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(b.LanguageSupport* support, System.Exception innerException)
    {
        try {
            bool isLast = Interlocked.Decrement(ref rs) == 0;
            RunAppExitCallbacks();
            if (isLast) {
                adn();
            }
        } catch (System.Exception nestedException) {
            ThrowNestedModuleLoadException(innerException, nestedException);
        } catch {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }
    /// <summary>
    /// Creates the empty message handle slot that SetMessage and GetMessage use. It must run before
    /// any stage text is recorded, and DestructLanguageSupport frees the slot.
    /// </summary>
    [SecurityCritical]
    internal static unsafe b.LanguageSupport* ConstructLanguageSupport(b.LanguageSupport* support)
    {
        CreateMessage((eg*)support);
        return support;
    }
    [SecurityCritical]
    internal static unsafe void DestructLanguageSupport(b.LanguageSupport* support)
    {
        FreeMessage((eg*)support);
    }
    /// <summary>
    /// Main load sequence. It records a general failure message, increments rs inside a constrained
    /// region, then runs adk. Any exception runs Cleanup if the increment happened, and is rethrown
    /// as a module load exception using whatever stage message was last recorded.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void InitializeLanguageSupport(b.LanguageSupport* support)
    {
        bool incremented = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try {
            SetMessage((eg*)support, "The C++ module failed to load." +
                "\n");
            // The increment sits in a finally block after an empty try, inside a prepared
            // constrained region, so a thread abort cannot land between the increment and setting
            // incremented. That keeps the counter and the flag consistent for Cleanup.
            RuntimeHelpers.PrepareConstrainedRegions();
            try {
            } finally {
                Interlocked.Increment(ref rs);
                incremented = true;
            }
            adk(support);
        } catch (System.Exception exception) {
            if (incremented) {
                Cleanup(support, exception);
            }
            // GetMessage returns the latest stage text, so a failure inside adk is reported with
            // the message of the stage that was running.
            ThrowModuleLoadException(GetMessage((eg*)support), exception);
        } catch {
            if (incremented) {
                Cleanup(support, null);
            }
            ThrowModuleLoadException(GetMessage((eg*)support), null);
        }
    }
    /// <summary>
    /// Returns the message string held behind the handle slot; it is null until SetMessage stores
    /// text.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string GetMessage(eg* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (string)gcHandle.Target;
    }
    /// <summary>
    /// Stores new text in the existing handle, replacing the previous message; the slot must
    /// already have been created by CreateMessage.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe eg* SetMessage(eg* handle, string message)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Target = message;
        return handle;
    }
    /// <summary>
    /// Frees the message handle and zeroes the slot; after this GetMessage must not be called on
    /// it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMessage(eg* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Allocates a message handle with a null target and stores its 32-bit pointer in the slot.
    /// </summary>
    [SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe eg* CreateMessage(eg* handle)
    {
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(int*)handle = (int)pointer.ToPointer();
        return handle;
    }
    /// <summary>
    /// Registers ady with _atexit_m, so it runs at module exit.
    /// </summary>
    internal static unsafe void RegisterFacetCleanup()
    {
        _atexit_m(&ady);
    }
    /// <summary>
    /// Pushes the facet onto the front of the list whose head is sk. An 8-byte node holds the
    /// previous head at offset 0 and the facet at offset 4, and sk is then updated to the new node.
    /// The node is deleted in the finally block only if the try block did not complete.
    /// </summary>
    internal static unsafe void RegisterFacet(std._Facet_base* _This)
    {
        std._Fac_node* node = (std._Fac_node*)@new(8);
        bool completed = false;
        std._Fac_node* result;
        try {
            if (node != null) {
                *(std._Fac_node**)node = sk;
                *(std._Facet_base**)((nint)node + 4) = _This;
                result = node;
            } else {
                result = null;
            }
            completed = true;
        } finally {
            if (!completed) {
                delete((void*)node, 8);
            }
        }
        sk = result;
    }
    /// <summary>
    /// Returns the handle of the module that defines b.ThisModule, which ResolveMethodPointer uses
    /// to look up method tokens.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static ModuleHandle GetModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }
    /// <summary>
    /// Treats the value passed in as a metadata method token rather than a real address. It
    /// resolves that token in this module and returns the method's native entry point as a function
    /// pointer. A token that does not belong to this module makes ResolveMethodHandle throw.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        IntPtr functionPointer;
        RuntimeMethodHandle methodHandle;
        ModuleHandle moduleHandle = GetModuleHandle();
        methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
