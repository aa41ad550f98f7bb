using System;

using g = global::Module1;

using System.Runtime.InteropServices;

using LorsaNor;

internal partial class Module1
{
    /// <summary>
    /// Resets a logic-equation record to its empty state. Owned condition objects are released
    /// before their pointer fields are cleared, so no reference is dropped while its object is
    /// still alive.
    /// </summary>
    internal static unsafe void idj(CLogicEquationData* equation)
    {
        *(double*)equation = 0;
        *(int*)((nint)equation + 8) = 0;
        *(int*)((nint)equation + 12) = 0;
        *(sbyte*)((nint)equation + 16) = 0;

        CConditionTimeData* timeData;

        // The pointer field is read as a 32-bit int, which ties this record layout to a 32-bit
        // process.
        CConditionData* conditionData = (CConditionData*)*(int*)((nint)equation + 20);
        // A null pointer means nothing is owned, so nothing is released. The field is still
        // cleared afterwards either way.
        if (conditionData != null)
        {
            idh(conditionData, 3);
        }

        *(int*)((nint)equation + 20) = 0;
        // The time-condition pointer is handled the same way as the condition pointer above:
        // release it if non-null, then clear the field.
        timeData = (CConditionTimeData*)*(int*)((nint)equation + 24);
        if (timeData != null)
        {
            idi(timeData, 3);
        }

        *(int*)((nint)equation + 24) = 0;
        *(int*)((nint)equation + 28) = 0;
        *(int*)((nint)equation + 32) = 0;
        // The two text members at offsets 36 and 40 are emptied in place rather than zeroed,
        // because they manage their own storage.
        lhy((ATL.dv*)((nint)equation + 36));
        lhy((ATL.dv*)((nint)equation + 40));
        *(sbyte*)((nint)equation + 44) = 0;
    }

    /// <summary>
    /// True only when the text at offset 36 is exactly the single character '1'. Empty text or a
    /// longer string returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool idp(CLogicEquationData* equation)
    {
        int result;

        CLogicEquationData* text = (CLogicEquationData*)((nint)equation + 36);
        // The length check comes first so that character 0 is read only when the text is known to
        // have one.
        if (ler((ATL.dv*)text) == 1 && lhi((ATL.dv*)text, 0) == '1')
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return (byte)result != 0;
    }

    /// <summary>
    /// True when the text at offset 36 is empty or is exactly "0". Any other content returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool idr(CLogicEquationData* equation)
    {
        CLogicEquationData* text = (CLogicEquationData*)((nint)equation + 36);
        // Empty text counts the same as "0", so an unset value is treated like an explicit "0".
        if (!lhz((ATL.dv*)text))
        {
            if (ler((ATL.dv*)text) != 1 || lhi((ATL.dv*)text, 0) != '0')
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True when the text at offset 40 is not empty.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool idy(CLogicEquationData* equation)
    {
        return (byte)(!lhz((ATL.dv*)((nint)equation + 40)) ? 1 : 0) != 0;
    }

    /// <summary>
    /// True for an index from 0 up to, but not including, the count stored at offset 28. A negative
    /// index, or any index when the count is zero, returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool iej(CLogicEquationData* equation, int iIndex)
    {
        int result;

        if (iIndex >= 0 && iIndex < *(int*)((nint)equation + 28))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return (byte)result != 0;
    }

    /// <summary>
    /// Reads or writes a list through an archive in one routine. The direction comes from bit 0 of
    /// the archive's mode flags at offset 24.
    /// </summary>
    internal static unsafe void ien(xt* list, CArchive* archive)
    {
        // Bit 0 clear means storing: the element count at offset 8 is written first.
        if ((*(int*)((nint)archive + 24) & 1) == 0)
        {
            lfx(archive, (uint)(*(int*)((nint)list + 8)));
        }
        else
        {
            // Bit 0 set means loading: the count is read first and the list is resized to it, so
            // the buffer at offset 4 is large enough before the bulk transfer below.
            uint count = lfw(archive);
            iek(list, (int)count, -1);
        }

        // The block at offset 4 is transferred in both directions using the count at offset 8. The
        // count has to come before the block in the stream, and the order of the steps above must
        // not change.
        lnl(archive, *(int*)((nint)list + 4), *(int*)((nint)list + 8));
    }

    /// <summary>
    /// <para>Stores a managed value of type LorsaNor.ENUM_CONDUCTIVITY_UNITS_EX</para>
    /// <para>in the GC handle held by a native handle.</para>
    /// </summary>
    /// <param name='value'>The value to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe mi* ifr(mi* native, LorsaNor.ENUM_CONDUCTIVITY_UNITS_EX value)
    {
        // The slot stores the handle as a 32-bit int. The enum value is boxed when it is assigned
        // as the target, and the handle itself is not reallocated.
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Stores a managed value of type LorsaNor.ENUM_DISSOLVED_OXYGEN_UNITS_EX</para>
    /// <para>in the GC handle held by a native handle.</para>
    /// </summary>
    /// <param name='value'>The value to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe mh* ifs(mh* native, LorsaNor.ENUM_DISSOLVED_OXYGEN_UNITS_EX value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Stores a managed value of type LorsaNor.ENUM_TEMPERATURE_UNITS_EX</para>
    /// <para>in the GC handle held by a native handle.</para>
    /// </summary>
    /// <param name='value'>The value to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe mg* ift(mg* native, LorsaNor.ENUM_TEMPERATURE_UNITS_EX value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Stores a managed value of type LorsaNor.ENUM_VELOCITY_UNITS_EX</para>
    /// <para>in the GC handle held by a native handle.</para>
    /// </summary>
    /// <param name='value'>The value to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe mf* ifu(mf* native, LorsaNor.ENUM_VELOCITY_UNITS_EX value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Stores a managed value of type LorsaNor.ENUM_VOLUME_UNITS_EX</para>
    /// <para>in the GC handle held by a native handle.</para>
    /// </summary>
    /// <param name='value'>The value to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe mj* ifv(mj* native, LorsaNor.ENUM_VOLUME_UNITS_EX value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Stores a managed value of type LorsaNor.ENUM_FLOW_UNITS_EX</para>
    /// <para>in the GC handle held by a native handle.</para>
    /// </summary>
    /// <param name='value'>The value to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe md* ifw(md* native, LorsaNor.ENUM_FLOW_UNITS_EX value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Stores a managed value of type LorsaNor.ENUM_LEVEL_UNITS_EX</para>
    /// <para>in the GC handle held by a native handle.</para>
    /// </summary>
    /// <param name='value'>The value to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe mc* ifx(mc* native, LorsaNor.ENUM_LEVEL_UNITS_EX value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// Replaces the target of the GC handle already held in the native slot with the given
    /// ENUM_PRIMARY_DEVICE_EX value. The slot must already hold an allocated handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe mq* ify(mq* native, LorsaNor.ENUM_PRIMARY_DEVICE_EX value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// Picks the new capacity for a vector of 24-byte elements: 1.5 times the current capacity, or
    /// the requested size if that is larger. The result is never below _Newsize.
    /// </summary>
    internal static unsafe uint igh(std.oc* vector, uint _Newsize)
    {
        // Capacity in elements is the byte distance from the start pointer (offset 0) to the
        // end-of-storage pointer (offset 8), divided by the 24-byte element size. Both pointers
        // are read as 32-bit values, so this layout assumes a 32-bit process.
        uint capacity = (uint)((*(int*)((nint)vector + 8) - *(int*)vector) / 24);
        uint grown;

        uint half = capacity >> 1;
        // 178956970 is the largest element count whose byte size, at 24 bytes each, still fits in
        // 32 bits (178956970 * 24 = 4294967280). If growing by half would pass that limit, the
        // requested size is returned unchanged.
        if (capacity > 178956970u - half)
        {
            return _Newsize;
        }

        // Growth is by half the current capacity. For example, a capacity of 10 grows to 15, so a
        // request for 12 gets 15 and a request for 20 gets 20.
        grown = half + capacity;
        uint result;
        if (grown >= _Newsize)
        {
            result = grown;
        }
        else
        {
            result = _Newsize;
        }

        return result;
    }

    /// <summary>
    /// Allocates raw storage for _Count 24-byte elements without constructing them.
    /// </summary>
    internal static unsafe CSysProcInfo* igi(std.op* allocator, uint _Count)
    {
        // This check must come before the multiplication below, because a larger count would wrap
        // the 32-bit product and ask for too few bytes.
        if (_Count > 178956970u)
        {
            fjq();
        }

        uint bytes;
        bytes = _Count * 24u;
        void* memory;

        // Blocks of 4096 bytes or more go through fkq and smaller ones through the plain
        // allocator, so memory from each path has to be released by its matching path.
        if (bytes >= 4096u)
        {
            memory = fkq(bytes);
        }
        else if (bytes != 0u)
        {
            memory = @new(bytes);
        }
        else
        {
            // A zero count allocates nothing and returns null, so callers must accept a null
            // result for an empty request.
            memory = null;
        }

        return (CSysProcInfo*)memory;
    }

    internal static unsafe void igk(std.ya* allocator) { }

    internal static unsafe void delete(void* pointer, void* place, g.__clr_placement_new_t tag)
    { }

    /*
     *      Function:  void  MGDController.ApplyChanges()
     */
    internal static unsafe void ihn(MGDController* controller)
    {
        // The managed controller is reached through the handle at offset 32. ApplyChanges is
        // called on whatever that handle resolves to.
        ils((ye*)((nint)controller + 32)).ApplyChanges();
    }

    /// <summary>
    /// <para>function:  void  MGDController.CancelChanges()</para>
    /// </summary>
    internal static unsafe void iho(MGDController* controller)
    {
        // Uses the same handle at offset 32 as ApplyChanges.
        ils((ye*)((nint)controller + 32)).CancelChanges();
    }

    /*
     *      Function:  void  MGDController.CountMGDDevices()
     */
    internal static unsafe void iik(MGDController* controller)
    {
        // The communications object sits at offset 88 of the controller.
        MGDController* communications = (MGDController*)((nint)controller + 88);
        // mbm runs before the count is read, and maw runs only when may reports at least one
        // device. With a count of zero, maw is never called.
        mbm((CMGDCommunications*)communications);
        if (may((CMGDCommunications*)communications) > 0)
        {
            maw((CMGDCommunications*)communications);
        }
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (LorsaNor::DataSample).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type LorsaNor::DataSample.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DataSample ijf(yp* native)
    {
        // The returned reference is null if the handle was allocated with no target. The cast
        // throws if the target is of another type.
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (DataSample)handle.Target;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (LorsaNor::DataSample). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ijg(yp* native)
    {
        // After the handle is freed the slot is set to zero, which marks it as holding no handle.
        // A zero slot must not be passed back to Free.
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /// <summary>
    /// Makes the destination slot hold its own new handle to the same object as the source. The two
    /// slots then have to be freed separately, and the source is left unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe yp* ijh(yp* native, yp* source)
    {
        IntPtr sourcePtr = new System.IntPtr(*(int*)source);
        IntPtr copyPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        // A new handle is allocated instead of copying the int. If both slots shared one handle,
        // freeing one of them would leave the other pointing at a freed handle.
        copyPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)native = (int)copyPtr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (LorsaNor::DataTypeID).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type LorsaNor::DataTypeID.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DataTypeID iji(yn* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (DataTypeID)handle.Target;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (LorsaNor::DataTypeID). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void ijj(yn* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe yn* ijk(yn* native, yn* source)
    {
        IntPtr sourcePtr = new System.IntPtr(*(int*)source);
        IntPtr copyPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        copyPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)native = (int)copyPtr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (LorsaNor::UnitID).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type LorsaNor::UnitID.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe UnitID ijl(ym* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (UnitID)handle.Target;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (LorsaNor::UnitID). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ijm(ym* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ym* ijn(ym* native, ym* source)
    {
        IntPtr sourcePtr = new System.IntPtr(*(int*)source);
        IntPtr copyPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        copyPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)native = (int)copyPtr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (LorsaNor::MGDDeviceDef).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type LorsaNor::MGDDeviceDef.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe MGDDeviceDef ijo(yl* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (MGDDeviceDef)handle.Target;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (LorsaNor::MGDDeviceDef). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ijp(yl* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe yl* ijq(yl* native, yl* source)
    {
        IntPtr sourcePtr = new System.IntPtr(*(int*)source);
        IntPtr copyPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        copyPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)native = (int)copyPtr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::MGDIntegration::MGDMeterType).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::MGDIntegration::MGDMeterType.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.MGDIntegration.MGDMeterType ijr(yj* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.MGDIntegration.MGDMeterType)handle.Target;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::MGDIntegration::MGDMeterType). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ijs(yj* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /*
     *      Function:  proxy_type  ScanCB<new_target_type>.get_delegate()
     */
    internal static unsafe MGDUIHandler.delegate_proxy_type ijt(msclr.delegate_map.@internal.yq* proxy, MGDUIHandler* pNativeTarget)
    {
        // The delegate is kept in the handle slot at offset 4 of the proxy. It is created on first
        // use and the same instance is returned afterwards.
        msclr.delegate_map.@internal.yq* delegateHandle = (msclr.delegate_map.@internal.yq*)((nint)proxy + 4);
        // Creating the delegate only when the slot is empty means repeated calls do not replace a
        // delegate that native code may already hold.
        if (imh((yz*)delegateHandle) == null)
        {
            imi((yz*)delegateHandle, new MGDUIHandler.delegate_proxy_type(pNativeTarget));
        }

        return imh((yz*)delegateHandle);
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::SynchDeviceTimeInvokedArgs).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::SynchDeviceTimeInvokedArgs.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.SynchDeviceTimeInvokedArgs ijv(yh* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.SynchDeviceTimeInvokedArgs)handle.Target;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::UI::SynchDeviceTimeInvokedArgs). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void ijw(yh* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe yh* ijx(yh* native, yh* source)
    {
        IntPtr sourcePtr = new System.IntPtr(*(int*)source);
        IntPtr copyPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        copyPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)native = (int)copyPtr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::UI::OutputParametersInvokedArgs). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ijy(yg* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe yg* ijz(yg* native, yg* source)
    {
        IntPtr sourcePtr = new System.IntPtr(*(int*)source);
        IntPtr copyPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        copyPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)native = (int)copyPtr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::UI::MGDDownloadComplete2InvokedArgs). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ika(yf* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe yf* ikb(yf* native, yf* source)
    {
        IntPtr sourcePtr = new System.IntPtr(*(int*)source);
        IntPtr copyPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        copyPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)native = (int)copyPtr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (String).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type String.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe string ikc(kb* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (string)handle.Target;
    }

    /// <summary>
    /// <para>Stores a managed value of type String</para>
    /// <para>in the GC handle held by a native handle.</para>
    /// </summary>
    /// <param name='value'>The value to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe kb* ikd(kb* native, string value)
    {
        // The string replaces the handle's current target. A null value leaves the handle
        // allocated with no target.
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (LorsaNor::SiteID).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type LorsaNor::SiteID.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SiteID ike(pw* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (SiteID)handle.Target;
    }

    /// <summary>
    /// Copies the SiteID target from source into the handle the destination already holds. No new
    /// handle is allocated, so the destination must have been initialised first, for example by
    /// gch.
    /// </summary>
    internal static unsafe pw* ikf(pw* native, pw* source)
    {
        IntPtr ptr;
        SiteID siteId = ike(source);
        ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = siteId;
        return native;
    }

    /// <summary>
    /// <para>Allocates a new GCHandle and stores it in a native handle.</para>
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe pw* gch(pw* native)
    {
        // Allocates a handle with no target, so the slot is valid to read or store through before
        // any object has been assigned to it.
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(int*)native = (int)ptr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::Adjust_Level).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::Adjust_Level.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.Adjust_Level ikg(yr* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.Adjust_Level)handle.Target;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::Adjust_Level).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::Adjust_Level.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.Adjust_Level ikh(yr* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.Adjust_Level)handle.Target;
    }

    /// <summary>
    /// <para>Marshals a GC reference from managed object of type Telnovex::UI::Adjust_Level to</para>
    /// <para>a native handle (pointer to void).</para>
    /// </summary>
    /// <param name='value'>The object to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe yr* iki(yr* native, Telnovex.UI.Adjust_Level value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::UI::Adjust_Level). Note that it is an error to call this method if</para>
    /// <para>the native handle holds a default GCHandle.</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void ikj(yr* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /// <summary>
    /// <para>Allocates a new GCHandle and stores it in a native handle.</para>
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe yr* ikk(yr* native)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(int*)native = (int)ptr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::MGDDeviceConnectionDialog).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::MGDDeviceConnectionDialog.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.MGDDeviceConnectionDialog ikl(ys* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.MGDDeviceConnectionDialog)handle.Target;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::MGDDeviceConnectionDialog).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::MGDDeviceConnectionDialog.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.MGDDeviceConnectionDialog ikm(ys* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.MGDDeviceConnectionDialog)handle.Target;
    }

    /// <summary>
    /// <para>Marshals a GC reference from managed object of type Telnovex::UI::MGDDeviceConnectionDialog to</para>
    /// <para>a native handle (pointer to void).</para>
    /// </summary>
    /// <param name='value'>The object to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ys* ikn(ys* native, Telnovex.UI.MGDDeviceConnectionDialog value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::UI::MGDDeviceConnectionDialog).</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void iko(ys* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /// <summary>
    /// <para>Allocates a new GCHandle and stores it in a native handle.</para>
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe ys* ikp(ys* native)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(int*)native = (int)ptr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (LorsaNor::DisplayUnitsMap).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type LorsaNor::DisplayUnitsMap.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DisplayUnitsMap ikq(yt* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (DisplayUnitsMap)handle.Target;
    }

    /// <summary>
    /// <para>Marshals a GC reference from managed object of type LorsaNor::DisplayUnitsMap to</para>
    /// <para>a native handle (pointer to void).</para>
    /// </summary>
    /// <param name='value'>The object to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe yt* ikr(yt* native, DisplayUnitsMap value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (LorsaNor::DisplayUnitsMap).</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void iks(yt* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        // Freeing is shared by every type in this file. The handle is freed and the slot is set to
        // zero, so code that checks the slot sees it as empty.
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /// <summary>
    /// <para>Allocates a new GCHandle and stores it in a native handle.</para>
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe yt* ikt(yt* native)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(int*)native = (int)ptr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (LorsaNor::DataSetID).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type LorsaNor::DataSetID.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DataSetID iku(yo* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (DataSetID)handle.Target;
    }

    /// <summary>
    /// Same as ikf for DataSetID: the destination's existing handle is reused and only its target
    /// changes.
    /// </summary>
    internal static unsafe yo* ikv(yo* native, yo* source)
    {
        IntPtr ptr;
        DataSetID dataSetId = iku(source);
        ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = dataSetId;
        return native;
    }

    /// <summary>
    /// <para>Marshals a GC reference from managed object of type LorsaNor::DataSetID to</para>
    /// <para>a native handle (pointer to void).</para>
    /// </summary>
    /// <param name='value'>The object to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe yo* ikv(yo* native, DataSetID value)
    {
        // Stores a DataSetID value directly into the slot's existing handle. This overload differs
        // from the one above, which copies from another slot.
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (LorsaNor::DataSetID).</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void ikw(yo* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /// <summary>
    /// <para>Allocates a new GCHandle and stores it in a native handle.</para>
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe yo* ikx(yo* native)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(int*)native = (int)ptr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::AccQMinDataCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::AccQMinDataCtrl.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.AccQMinDataCtrl iky(yu* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.AccQMinDataCtrl)handle.Target;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::AccQMinDataCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::AccQMinDataCtrl.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.AccQMinDataCtrl ikz(yu* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.AccQMinDataCtrl)handle.Target;
    }

    /// <summary>
    /// <para>Marshals a GC reference from managed object of type Telnovex::UI::AccQMinDataCtrl to</para>
    /// <para>a native handle (pointer to void).</para>
    /// </summary>
    /// <param name='value'>The object to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe yu* ila(yu* native, Telnovex.UI.AccQMinDataCtrl value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::UI::AccQMinDataCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ilb(yu* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::MGDMeasurmentsCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::MGDMeasurmentsCtrl.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.MGDMeasurmentsCtrl ilc(yi* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.MGDMeasurmentsCtrl)handle.Target;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::MGDMeasurmentsCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::MGDMeasurmentsCtrl.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.MGDMeasurmentsCtrl ild(yi* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.MGDMeasurmentsCtrl)handle.Target;
    }

    /// <summary>
    /// <para>Marshals a GC reference from managed object of type Telnovex::UI::MGDMeasurmentsCtrl to</para>
    /// <para>a native handle (pointer to void).</para>
    /// </summary>
    /// <param name='value'>The object to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe yi* ile(yi* native, Telnovex.UI.MGDMeasurmentsCtrl value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::UI::MGDMeasurmentsCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ilf(yi* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /// <summary>
    /// Copy overload: allocates a separate handle for the destination that points at the source's
    /// object.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe yi* ilg(yi* native, yi* source)
    {
        IntPtr sourcePtr = new System.IntPtr(*(int*)source);
        IntPtr copyPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        copyPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)native = (int)copyPtr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Allocates a new GCHandle and stores it in a native handle.</para>
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe yi* ilg(yi* native)
    {
        // Overload taking only the slot: stores a new handle with no target.
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(int*)native = (int)ptr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::MGDDeviceTabCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::MGDDeviceTabCtrl.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.MGDDeviceTabCtrl ilh(yv* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.MGDDeviceTabCtrl)handle.Target;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::MGDDeviceTabCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::MGDDeviceTabCtrl.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.MGDDeviceTabCtrl ili(yv* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.MGDDeviceTabCtrl)handle.Target;
    }

    /// <summary>
    /// <para>Marshals a GC reference from managed object of type Telnovex::UI::MGDDeviceTabCtrl to</para>
    /// <para>a native handle (pointer to void).</para>
    /// </summary>
    /// <param name='value'>The object to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe yv* ilj(yv* native, Telnovex.UI.MGDDeviceTabCtrl value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }

    /// <summary>
    /// <para>Frees the GCHandle in a native handle (pointer to void) to a</para>
    /// <para>managed object (Telnovex::UI::MGDDeviceTabCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void ilk(yv* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)native = 0;
    }

    /// <summary>
    /// <para>Allocates a new GCHandle and stores it in a native handle.</para>
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe yv* ill(yv* native)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(int*)native = (int)ptr.ToPointer();
        return native;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::SiteInfoCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::SiteInfoCtrl.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.SiteInfoCtrl ilm(yw* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.SiteInfoCtrl)handle.Target;
    }

    /// <summary>
    /// <para>Unmarshals a GC reference from a native handle (IntPtr) to</para>
    /// <para>a managed object (Telnovex::UI::SiteInfoCtrl).</para>
    /// </summary>
    /// <param name='native'>Native handle (IntPtr).</param>
    /// <returns>Managed reference to the object of type Telnovex::UI::SiteInfoCtrl.</returns>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Telnovex.UI.SiteInfoCtrl iln(yw* native)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        return (Telnovex.UI.SiteInfoCtrl)handle.Target;
    }

    /// <summary>
    /// <para>Marshals a GC reference from managed object of type Telnovex::UI::SiteInfoCtrl to</para>
    /// <para>a native handle (pointer to void).</para>
    /// </summary>
    /// <param name='value'>The object to store.</param>
    /// <param name='native'>Native handle (pointer to void).</param>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe yw* ilo(yw* native, Telnovex.UI.SiteInfoCtrl value)
    {
        IntPtr ptr = new System.IntPtr(*(int*)native);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = value;
        return native;
    }
}
