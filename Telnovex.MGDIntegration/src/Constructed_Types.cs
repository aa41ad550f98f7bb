public sealed partial class DataReadingHandle : System.IDisposable
{
    /// <summary>
    /// The counter block holds an int reference count at offset 0 and a pointer to the native
    /// object right after it, at offset sizeof(int).
    /// </summary>
    unsafe private DataReadingRefCounter* m_pRefCounter;

    // Destroying reference explicitly by user
    public void Dispose()
    {
        Dispose(true);
        // Dispose has already dropped the reference, so suppressing the finalizer stops the count
        // from being decremented twice.
        System.GC.SuppressFinalize(this);
    }
    
    // Destroying reference implicitly by garbage collector
    ~DataReadingHandle()
    {
        DeleteReference();
    }
    
    /// <summary>
    /// This attribute lets a native fault raised during release reach managed handlers instead of
    /// ending the process.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool KeepState)
    {
        // Both branches call DeleteReference, so the flag changes only the context of the release,
        // not the work done.
        if (KeepState)
        {
            //
            // If explicitly disposed, don't try to finalize by GC.
            //
            DeleteReference();
        }
        else
        {
            //
            // On dispose, we perform the standard finalization procedure.
            // As this is a gc (non-deterministic) finalizer, the destructor may fail and there's nothing we can take care of
            //
            DeleteReference();
        }
    }
    
    /// <summary>
    /// The new handle shares the source's counter block, and the count goes up by one so each
    /// handle releases its own reference.
    /// </summary>
    public DataReadingHandle(DataReadingHandle nativePtr)
    {
        // Copy ref counter from native handle 
        // (by incrementing the Reference Counter). 
        unsafe
        {
            m_pRefCounter = nativePtr.m_pRefCounter;
            // An empty source handle gives an empty copy, and no count is changed.
            if (m_pRefCounter != null)
                *(int*)m_pRefCounter += 1;
        } 
    }

    //
    // Returns a pointer to the native side of the object
    //
    unsafe public CMGDDataReading* Ptr()
    {
        // With a counter of 4 bytes, the native pointer is read at counter address + 4. An empty
        // handle returns null instead.
        if (m_pRefCounter != null)
            return *(CMGDDataReading**)((byte*)m_pRefCounter + sizeof(int));
        return null;
    }

    //
    // Throws NullPointerException if the handle is empty.
    //
    [System.Runtime.CompilerServices.SpecialName]
    unsafe static public CMGDDataReading* op_MemberSelection(DataReadingHandle lhs)
    {
        // Unlike Ptr, member access on an empty handle throws rather than returning null.
        if (lhs.m_pRefCounter != null)
            return *(CMGDDataReading**)((byte*)lhs.m_pRefCounter + sizeof(int));
        throw new System.NullReferenceException();
    }

    private void Xfinalize()
    {
        DeleteReference();
    }
    
    private void XMGCfinalize()
    {
        DeleteReference();
    }
}

public sealed partial class CommunicationsHandle : System.IDisposable
{
    /// <summary>
    /// This uses the same layout as the other handles: an int count, then the native pointer at
    /// offset sizeof(int).
    /// </summary>
    unsafe private CommunicationsRefCounter* m_pRefCounter;

    // Destroying reference explicitly by user
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    // Destroying reference implicitly by garbage collector
    ~CommunicationsHandle()
    {
        DeleteReference();
    }

    /// <summary>
    /// This attribute lets a native fault raised during release reach managed handlers instead of
    /// ending the process.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool KeepState)
    {
        if (KeepState)
        {
            //
            // If explicitly disposed, don't try to finalize by GC.
            //
            DeleteReference();
        }
        else
        {
            //
            // On dispose, we perform the standard finalization procedure.
            //
            DeleteReference();
        }
    }

    //
    // Returns a pointer to the native side of the object
    //
    unsafe public CMGDCommunications* Ptr()
    {
        if (m_pRefCounter != null)
            return *(CMGDCommunications**)((byte*)m_pRefCounter + sizeof(int));
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe public CommunicationsHandle op_Assign(CommunicationsHandle rhs)
    {
        // The old counter is kept so its reference can be dropped before the field is overwritten.
        CommunicationsRefCounter* current = m_pRefCounter;
        if (current == rhs.m_pRefCounter)
            return this;
        if (current != null)
        {
            *(int*)current -= 1;
            // The handle that brings the count to zero deletes the counter block and, with it,
            // ownership of the native object.
            if (*(int*)current == 0)
                Module1.DeleteRefCounter(current, 1u);
        }
        // After assignment both handles share rhs's block, and the increment accounts for this new
        // holder.
        m_pRefCounter = rhs.m_pRefCounter;
        *(int*)m_pRefCounter += 1;
        return this;
    }

    private void Xfinalize()
    {
        DeleteReference();
    }

    private void XMGCfinalize()
    {
        DeleteReference();
    }
}

public sealed partial class EventDisplayHandle : System.IDisposable
{
    unsafe private EventDisplayRefCounter* m_pRefCounter;

    // +--------------------------------------------+
    // | Methods for holding unmanaged code pointer |
    // +--------------------------------------------+
    // Destroying reference explicitly by user
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
    
    // Destroying reference implicitly by garbage collector
    ~EventDisplayHandle()
    {
        DeleteReference();
    }
    
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool KeepState)
    {
        if (KeepState)
        {
            //
            // If explicitly disposed, don't try to finalize by GC.
            //
            DeleteReference();
        }
        else
        {
            //
            // On dispose, we perform the standard finalization procedure.
            // As this is a gc (non-deterministic) finalizer, the destructor may fail and is nothing we can take care of.
            //
            DeleteReference();
        }
    }
    
    //
    // Creates an empty handle
    //
    unsafe public EventDisplayHandle()
    {
        // An empty handle has a null counter, so Ptr returns null and the finalizer has no count
        // to change.
        m_pRefCounter = null;
    }
    
    //
    // Returns a pointer to the native side of the object
    //
    unsafe public NORVIVOEventDisplay* Ptr()
    {
        if (m_pRefCounter != null)
            return *(NORVIVOEventDisplay**)((byte*)m_pRefCounter + sizeof(int));
        return null;
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    unsafe public EventDisplayHandle op_Assign(EventDisplayHandle rhs)
    {
        if (m_pRefCounter == rhs.m_pRefCounter)
            return this;
        // The previous reference is released through the native helper before the handle takes on
        // rhs's counter.
        if (m_pRefCounter != null)
            Module1.ReleaseRef(m_pRefCounter);
        // The shared count is incremented so this handle and rhs each hold their own reference.
        m_pRefCounter = rhs.m_pRefCounter;
        if (m_pRefCounter != null)
            *(int*)m_pRefCounter += 1;
        return this;
    }
    
    private void Xfinalize()
    {
        DeleteReference();
    }
    
    private void XMGCfinalize()
    {
        DeleteReference();
    }
}

/// <summary>
/// The 4-byte sequential layout matches the native int reference count that starts each counter
/// block.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4),
 System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct RefCountHolder
{
    
    /// <summary>
    /// Release is passed on to the native FreeHandle, which works directly on the holder's address.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    unsafe public static void ReleaseRef(RefCountHolder* dst)
    {
        Module1.FreeHandle(dst);
    }
}

public sealed partial class FlowProfileHandle : System.IDisposable
{
    /// <summary>
    /// This uses the same layout as the other handles: an int count, then the native pointer at
    /// offset sizeof(int).
    /// </summary>
    unsafe private FlowProfileRefCounter* m_pRefCounter;

    // +--------------------------------------------+
    // | Methods for holding unmanaged code pointer |
    // +--------------------------------------------+
    // Destroying reference explicitly by user
    public void Dispose()
    {
        Dispose(true);
        // Dispose has already dropped the reference, so suppressing the finalizer stops the count
        // from being decremented twice.
        System.GC.SuppressFinalize(this);
    }
    
    // Destroying reference implicitly by garbage collector
    ~FlowProfileHandle()
    {
        DeleteReference();
    }
    
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool KeepState)
    {
        if (KeepState)
        {
            //
            // If explicitly disposed, don't try to finalize by GC.
            //
            DeleteReference();
        }
        else
        {
            //
            // On dispose, we perform the standard finalization procedure.
            // As this is a gc (non-deterministic) finalizer, the destructor may fail and there's nothing we can take care of.
            //
            DeleteReference();
        }
    }
    
    //
    // Returns a pointer to the native side of the object
    //
    unsafe public CMGDFlowProfile* Ptr()
    {
        // The native flow profile pointer sits right after the int count. An empty handle gives
        // null.
        if (m_pRefCounter != null)
            return *(CMGDFlowProfile**)((byte*)m_pRefCounter + sizeof(int));
        return null;
    }
    
    //
    // Throws NullPointerException if the handle is empty.
    //
    [System.Runtime.CompilerServices.SpecialName]
    unsafe public static CMGDFlowProfile* op_MemberSelection(FlowProfileHandle lhs)
    {
        // Callers that use member access on an empty handle get an exception instead of a null
        // pointer.
        if (lhs.m_pRefCounter != null)
            return *(CMGDFlowProfile**)((byte*)lhs.m_pRefCounter + sizeof(int));
        throw new System.NullReferenceException();
    }

    private void Xfinalize()
    {
        DeleteReference();
    }

    private void XMGCfinalize()
    {
        DeleteReference();
    }
}
