/*
 * Holds an unmanaged pointer and a type string, both set at construction, and returns them
 * unchanged; disposal follows the IDisposable pattern, whose virtual step is empty here.
 */
using System;

using System.Runtime.InteropServices;

public class Wrapper : IDisposable
{
    private unsafe void* ptr_;
    private String type_;

    public unsafe Wrapper(void* ptr, string type)
    {  
        ptr_ = ptr;
        type_ = type;
    }
    private void hr()
    {
    }

    /// <summary>
    /// Returns the pointer exactly as passed in; this class never checks or frees it.
    /// </summary>
    public unsafe void* get() { return ptr_; }
   
    public String Type() { return type_; }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
    {
    }
}      
