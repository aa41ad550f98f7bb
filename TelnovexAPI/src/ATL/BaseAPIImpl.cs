/*
 * Wraps native handles and a counted Application pointer for managed callers. Each of the four
 * 4-byte handle structs releases itself by passing its own address to the matching Module1 free
 * function. RefCountedPointer holds a pointer to a shared counter block. Copying it increments the
 * count in place, Ptr and member access read the Application pointer stored beside the count, and
 * Dispose hands the reference to DeleteReference.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct DeviceHandle
{
    [SpecialName]
    public static unsafe void ReleaseHandle(DeviceHandle* handle)
    {
        Module1.FreeDeviceHandle(handle);
    }
}


public sealed partial class RefCountedPointer : IDisposable
{
    /// <summary>
    /// Points at a shared block whose first int is the reference count and whose next 4 bytes hold
    /// the Application pointer; null means the wrapper holds nothing.
    /// </summary>
    private unsafe RefCounter* m_pRefCounter;
    public unsafe Application* Ptr()
    {
        if (this.m_pRefCounter != null)
        {
            return *(Application**)((byte*)this.m_pRefCounter + 4);
        }
        return null;
    }

    [SpecialName]
    public static unsafe Application* op_MemberSelection(RefCountedPointer lhs)
    {
        if (lhs.m_pRefCounter != null)
        {
            return *(Application**)((byte*)lhs.m_pRefCounter + 4);
        }
        // Ptr returns null for an empty wrapper, but member access throws NullPointerException
        // instead.
        throw new NullPointerException();
    }
    public unsafe RefCountedPointer(RefCountedPointer nativePtr)
    {
        RefCounter* local = nativePtr.m_pRefCounter;
        this.m_pRefCounter = local;
        // The copy shares the source's counter block and raises its count by one; copying an empty
        // wrapper leaves both wrappers empty.
        if (local != null)
        {
            *(int*)local = *(int*)local + 1;
        }
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // Both the explicit and the finalizer path give up the reference through DeleteReference.
        if (disposing)
        {
            this.DeleteReference();
            return;
        }
        this.DeleteReference();
    }
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
    public unsafe RefCountedPointer()
    {
        this.m_pRefCounter = null;
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct DispatchHandle
{
    [SpecialName]
    public static unsafe void ReleaseHandle(DispatchHandle* handle)
    {
        Module1.FreeDispatchHandle(handle);
    }
}


namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct NativeHandle
    {
        [SpecialName]
        public static unsafe void ReleaseHandle(NativeHandle* handle)
        {
            Module1.FreeNativeHandle(handle);
        }
    }
}


[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct StringHandle
{
    [SpecialName]
    public static unsafe void ReleaseHandle(StringHandle* handle)
    {
        Module1.FreeStringHandle(handle);
    }
}
