/*
 * Static helpers connect native-layout structs with managed objects. Most structs keep a 32-bit
 * GCHandle value in their first Int32 slot, and matching Get, Set, Copy, Free and CreateEmpty
 * helpers read that slot, resolve it with GCHandle.FromIntPtr and act on the target. Sample
 * vectors are treated as three 32-bit words (first, last, end of capacity) over 4-byte elements,
 * and the resize, growth, allocation and clear routines work on those words. ID converters move a
 * 64-bit value between ID structs and LorsaNor ID types, and the CDataType helpers forward their
 * calls to the MDataType held in the handle. A slot must hold a live handle before any Get or Set
 * call, and each Copy creates a separate handle that needs its own Free.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DataTypeLib;

internal unsafe partial class Module1
{
    /// <summary>
    /// Placement form of allocation. _Size is ignored and the caller's address comes back
    /// unchanged, so the object is built in memory the caller already owns.
    /// </summary>
    internal static void* PlacementNew(uint _Size, void* _Where)
    {
        return (_Where);
    }

    /// <summary>
    /// Turns an HRESULT into an exception. E_OUTOFMEMORY goes to AfxThrowMemoryException and every
    /// other value goes to AfxThrowOleException. hr is not tested for success here, so the method
    /// should only be reached with a failing code.
    /// </summary>
    internal static void ThrowOnHResult(int hr)
    {
        // 0x8007000E is the standard out-of-memory HRESULT. The unchecked cast keeps its bit
        // pattern as a negative int, so it compares directly with hr.
        const int E_OUTOFMEMORY = unchecked((int)0x8007000E);

        if (hr == E_OUTOFMEMORY)
        {
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
        return;
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Requests _Bytes plus 35 spare bytes and returns a 32-byte-aligned address inside that block.
    /// The raw block address is stored in the Int32 just before the aligned address, so it can be
    /// found again. Example: block 0x1000 gives (0x1000 + 35) &amp; ~31 = 0x1020, and 0x1000 is
    /// written at 0x101C.
    /// </summary>
    internal static void* AllocateAligned(uint _Bytes)
    {
        void* _Ptr = null;
        uint _Block_size;

        // If adding 35 wraps around in 32 bits, the sum is not larger than _Bytes. Such a request
        // reaches pt before any allocation is tried.
        if (unchecked(_Bytes + 35) <= _Bytes)
            pt();
        // Pointers are handled as 32-bit values here. A zero result from @new takes the
        // _invalid_parameter_noinfo_noreturn path instead of being aligned.
        if ((_Block_size = (uint)(@new(_Bytes + 35))) != 0)
        {
            // Adding 35 and clearing the low five bits picks the first 32-byte boundary at least 4
            // bytes past the block start. This leaves room for the Int32 header before the address
            // and _Bytes after it, since the result is at most block + 35.
            _Ptr = (void*)((_Block_size + 35) & ~31u);
            *((int*)_Ptr - 1) = (int)_Block_size;
        }
        else
            _invalid_parameter_noinfo_noreturn();

        return (_Ptr);
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Writes the 64-bit IDValue of idIn into the first eight bytes of idOut and returns idOut. The
    /// SiteID reader below reads the same eight bytes back, so a value round-trips unchanged.
    /// </summary>
    internal static SiteIdPointer* ConvertFldcID(SiteIdPointer* idOut, LorsaNor.SiteID idIn)
    {
        *((Int64*)(idOut)) = idIn.IDValue;

        return (idOut);
    }

    /// <summary>
    /// Reads the first eight bytes of the struct as an Int64 and wraps them in a new SiteID. The
    /// struct must begin with the 64-bit ID value.
    /// </summary>
    internal static LorsaNor.SiteID ConvertFldcID(SiteIdPointer* idIn)
    {
        return (new LorsaNor.SiteID(*((Int64*)(idIn))));
    }

    /// <summary>
    /// Same eight-byte read as the SiteID reader, wrapped as a UnitID.
    /// </summary>
    internal static LorsaNor.UnitID ConvertFldcID(UnitIdPointer* idIn)
    {
        return (new LorsaNor.UnitID(*((Int64*)(idIn))));
    }

    /// <summary>
    /// Same eight-byte read, wrapped as a DataSetID.
    /// </summary>
    internal static LorsaNor.DataSetID ConvertFldcID(DataSetIdPointer* idIn)
    {
        return (new LorsaNor.DataSetID(*((Int64*)(idIn))));
    }

    /// <summary>
    /// Same eight-byte read, wrapped as a DataTypeID.
    /// </summary>
    internal static LorsaNor.DataTypeID ConvertFldcID(DataTypeIdPointer* idIn)
    {
        return (new LorsaNor.DataTypeID(*((Int64*)(idIn))));
    }

    /// <summary>
    /// Node counterpart of the SiteID writer: the 64-bit IDValue goes into the first eight bytes of
    /// idOut, and idOut is returned.
    /// </summary>
    internal static NodeIdPointer* ConvertFldcID(NodeIdPointer* idOut, LorsaNor.NodeID idIn)
    {
        *((Int64*)(idOut)) = idIn.IDValue;

        return (idOut);
    }

    /// <summary>
    /// Reads back what the NodeID writer stored, so write-then-read gives an equal IDValue.
    /// </summary>
    internal static LorsaNor.NodeID ConvertFldcID(NodeIdPointer* idIn)
    {
        return (new LorsaNor.NodeID(*((Int64*)(idIn))));
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Clears the record's fields in place and returns the same pointer. The eight bytes starting
    /// at m_fievPointer are cleared with one 64-bit write.
    /// </summary>
    internal static doublet_ext* ZeroDoubleRecord(doublet_ext* cdBlob)
    {
        cdBlob->m_dValue = 0.0;
        cdBlob->m_dSampleTime = 0.0;
        cdBlob->m_dHealth = 0.0;
        cdBlob->m_pdeHealthState = 0;
        cdBlob->m_enDataSource = 0;
        (*((Int64*)(&(cdBlob->m_fievPointer)))) = 0;
        cdBlob->m_bOriginal = 0;

        return (cdBlob);
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Walks the vector from its first word to its last word in 4-byte steps. Each sample with
    /// nonzero flags gets flags 0 and value 0.0. Samples already at flag 0 are not written, and an
    /// empty vector (first equals last) does nothing.
    /// </summary>
    internal static void ResetSampleList(SampleVector* samples)
    {
        // The bounds are the vector's first two 32-bit words. The range is half-open, so the
        // element at the last address is never touched.
        for (CDataSample* i = *((CDataSample**)(samples)); i != *((CDataSample**)(((UInt32*)(samples)) + 1)); i = (CDataSample*)(((UInt32)(i)) + 4))
        {
            if (GetSampleFlags(i) != 0)
            {
                SetSampleFlags(i, 0);
                SetSampleValue(i, 0.0);
            }
        }
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Resolves the Int32 handle value at the start of a and casts its target to
    /// IDatabaseTransaction. The slot must hold a live handle: FromIntPtr throws on zero, and a
    /// target of another type fails the cast.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.IDatabaseTransaction GetTransactionFromHandle(NativeThunk04* a)
    {
        return ((LorsaNor.IDatabaseTransaction)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Frees the GCHandle in the slot and writes 0 back, so the slot no longer refers to a freed
    /// handle. A second call reaches FromIntPtr with zero, which throws.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeTransactionHandle(NativeThunk04* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Allocates a second, independent GCHandle to the target of rhs and stores it in a. a and rhs
    /// must then be freed separately. Any handle value a held before is overwritten without being
    /// freed.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk04* CopyTransactionHandle(NativeThunk04* a, NativeThunk04* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// Same free-then-zero sequence as FreeTransactionHandle, for NativeThunk03 slots.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeTransactionHandleB(NativeThunk03* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Same independent-copy rule as CopyTransactionHandle, for NativeThunk03 slots.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk03* CopyTransactionHandleB(NativeThunk03* a, NativeThunk03* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// Free-then-zero for NativeThunk02 slots.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeValueHandleB(NativeThunk02* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Independent copy for NativeThunk02 slots; each copy needs its own FreeValueHandleB.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk02* CopyValueHandleB(NativeThunk02* a, NativeThunk02* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// Returns the target as ValueType. A null target yields null, and a reference-type target
    /// throws InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static ValueType GetValueFromHandle(NativeThunk01* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for NativeThunk01 slots; pairs with CopyValueHandle, whose result needs its
    /// own call.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeValueHandle(NativeThunk01* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Independent copy for NativeThunk01 slots.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk01* CopyValueHandle(NativeThunk01* a, NativeThunk01* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// Resolves the slot and casts its target to IDatabase; the same live-handle rule applies.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.IDatabase GetDatabaseFromHandle(DatabaseHandle* a)
    {
        return ((LorsaNor.IDatabase)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Frees the database handle and zeroes the slot so it can't be resolved again.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeDatabaseHandle(DatabaseHandle* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Reads the second 32-bit word of the storage. It is passed to su only when nonzero, so a zero
    /// word leads to no call.
    /// </summary>
    internal static void ReleaseSampleStorage(SampleStorage* this_)
    {
        UInt32 Data;

        if ((Data = (*(((UInt32*)(this_)) + 1))) != 0)
            su(Data);
    }

    /// <summary>
    /// Makes the element count equal _Newsize. Shrinking clears the dropped tail and moves the last
    /// word back. Growing within capacity calls sk and stores its result as the new last; growing
    /// past capacity goes to sj. Equal sizes change nothing. Example: first 0x1000 and last 0x1010
    /// give old size 4, and _Newsize 2 clears 0x1008 and 0x100C, then sets last to 0x1008.
    /// </summary>
    internal static void ResizeSamples(SampleVector* this_, UInt32 _Newsize, std._Value_init_tag* _Val)
    {
        CDataSample* _Mylast = *((CDataSample**)(((UInt32*)(this_)) + 1));
        CDataSample* _Myfirst = *((CDataSample**)(this_));
        // The byte distance from first to last divided by 4 gives the element count; 4 bytes is
        // the step every routine here uses.
        UInt32 _Oldsize = (((UInt32)(_Mylast)) - ((UInt32)(_Myfirst))) >> 2;

        if (_Newsize < _Oldsize)
        {
            // The tail samples are cleared before the last word moves, so every element past the
            // new end has been cleared.
            CDataSample* _Newlast = (CDataSample*)((_Newsize * 4) + ((UInt32)(_Myfirst)));

            for (CDataSample* _Last = _Newlast; _Last != _Mylast; _Last = (CDataSample*)(((UInt32)(_Last)) +
                4)) ClearSample(_Last);

            *(((UInt32*)(this_)) + 1) = (UInt32)_Newlast;
        }
        else if (_Newsize > _Oldsize)
        {
            // Capacity is (third word − first) >> 2. A _Newsize equal to capacity still fits and
            // takes the sk path.
            if (_Newsize > ((*(((UInt32*)(this_)) + 2)) - ((UInt32)(_Myfirst))) >> 2)
                sj(this_, _Newsize, _Val);
            else
                *(((UInt32*)(this_)) + 1) = (UInt32)sk(_Mylast, _Newsize - _Oldsize,
                    (SampleAllocator*)(this_));
        }
    }

    /// <summary>
    /// Clears each sample in the half-open range [_First, _Last) in 4-byte steps; an empty range
    /// clears nothing.
    /// </summary>
    internal static void DestroySampleRange(SampleVector* this_, CDataSample* _First, CDataSample* _Last)
    {
        for (CDataSample* i = _First; i != _Last; i = (CDataSample*)(((UInt32)(i)) +
                4)) ClearSample(i);
    }

    /// <summary>
    /// The allocator is viewed at the vector's own address, so only the pointer type changes.
    /// </summary>
    internal static SampleAllocator* AsSampleAllocator(SampleVector* this_)
    {
        return ((SampleAllocator*)(this_));
    }

    /// <summary>
    /// Clears every sample between the range's first and second words. Unlike ResizeSamples, it
    /// leaves both words as they were.
    /// </summary>
    internal static void DestroyAllSamples(SampleRange* this_)
    {
        CDataSample* _Last = *((CDataSample**)(((UInt32*)(this_)) + 1));

        for (CDataSample* _First = *((CDataSample**)(this_)); _First != _Last; _First = (CDataSample*)(((UInt32)(_First)) + 4))
            ClearSample(_First);
    }

    /// <summary>
    /// Picks a new capacity: the current capacity (in 4-byte elements) grown by half, or _Newsize
    /// if that is larger. Example: capacity 10 grows to 15, so _Newsize 12 yields 15 and _Newsize
    /// 20 yields 20. Capacity 0 grows to 0, so _Newsize is returned.
    /// </summary>
    internal static UInt32
    GrowSampleCapacity(SampleVector* this_, UInt32 _Newsize)
    {
        UInt32 _Size = ((*(((UInt32*)(this_)) + 2)) - (*((UInt32*)(this_)))) >> 2;
        // 1073741823 × 4 = 4294967292, the largest multiple of 4 that fits in a UInt32, so byte
        // sizes of counts up to this limit never wrap.
        const UInt32 _Max_size
            = 1073741823;

        // The test means _Size + _Size / 2 would pass _Max_size. In that case growth by half is
        // skipped and _Newsize is returned as given.
        if (_Max_size - (_Size >> 1) < _Size)
            return (_Newsize);
        UInt32 _Grow = _Size + (_Size >> 1)
        ;
        return ((_Grow >= _Newsize) ? _Grow : _Newsize);
    }

    internal static CDataSample* AllocateSamples(SampleAllocator* this_, UInt32 _Count)
    {
        // The count is checked before multiplying because 1073741824 × 4 would wrap to 0 bytes in
        // a UInt32.
        if (_Count > 1073741823)
            pt();
        UInt32 _Bytes = _Count * 4;
        void* _Ptr = null;

        if (_Bytes >= 4096)
            _Ptr = AllocateAligned(_Bytes);
        else if (_Bytes != 0)
            _Ptr = @new(_Bytes);
        else
            _Ptr = null;
        return ((CDataSample*)(_Ptr));
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Matches the placement form of new: the memory belongs to the caller, so nothing is released.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, ClrPlacementNewTags.__clr_placement_new_t A_2)
    {
        return;
    }
}

partial class Module1
{
    /// <summary>
    /// Copies element by element into a new array of the same length, so later changes to the copy
    /// don't reach cArray. An empty input gives an empty array; a null input throws
    /// NullReferenceException at cArray.Length.
    /// </summary>
    internal static byte[] CloneBytes(byte[] cArray)
    {
        int i;
        byte[] cArrayReturn = new byte[cArray.Length];

        for (i = 0; i < cArray.Length; i++)
        {
            cArrayReturn[i] = cArray[i];
        }

        return (cArrayReturn);
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Disposes the device target when it implements IDisposable. A null or non-disposable target
    /// is skipped by as and ?. Since the target is already boxed, Dispose runs on the object the
    /// handle holds, not on a copy. The handle stays allocated.
    /// </summary>
    internal static void DisposeDevice(CDeviceDef* cDeviceDef)
    {
        (GetDeviceTargetB((NativeThunk05*)cDeviceDef) as IDisposable)?.Dispose();
    }

    /// <summary>
    /// Only disposes the target; the handle stays allocated, and FreeDeviceHandle is the helper
    /// that frees it.
    /// </summary>
    internal static void DestroyDevice(CDeviceDef* cProbeDef)
    {
        DisposeDevice(cProbeDef);
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Same dispose-if-disposable step as DisposeDevice, for the module target; the handle is not
    /// freed.
    /// </summary>
    internal static void DisposeModule(CModuleDef* cModuleDef)
    {
        (GetModuleTargetB((NativeThunk07*)cModuleDef) as IDisposable)?.Dispose();
    }

    /// <summary>
    /// Forwards to DisposeModule, which leaves the handle allocated.
    /// </summary>
    internal static void DestroyModule(CModuleDef* cModuleDef)
    {
        DisposeModule(cModuleDef);
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Dispose-if-disposable for the data type definition target; the handle stays allocated.
    /// </summary>
    internal static void DisposeDataTypeDef(CDataTypeDef* cDataTypeDef)
    {
        (GetDataTypeTargetB((NativeThunk08*)cDataTypeDef) as IDisposable)?.Dispose();
    }

    /// <summary>
    /// Forwards to DisposeDataTypeDef.
    /// </summary>
    internal static void DestroyDataTypeDef(CDataTypeDef* cDataTypeDef)
    {
        DisposeDataTypeDef(cDataTypeDef);
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Dispose-if-disposable for the unit target; a null target is skipped.
    /// </summary>
    internal static void DisposeUnit(CUnitDef* cUnitDef)
    {
        (GetUnitTargetB((NativeThunk10*)cUnitDef) as IDisposable)?.Dispose();
    }

    /// <summary>
    /// When the pointers differ, the old target is disposed first, then abw and abx run on cDst in
    /// that order. Assigning a unit to itself returns cDst untouched, so its target isn't disposed
    /// while still in use.
    /// </summary>
    internal static CUnitDef* AssignUnit(CUnitDef* cDst, CUnitDef* cSrc)
    {
        if (cDst != cSrc)
        {
            DisposeUnit(cDst);
            abw(cDst);
            abx(cDst, cSrc);
        }

        return (cDst);
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Dispose-if-disposable for the graph target; the handle stays allocated.
    /// </summary>
    internal static void DisposeGraph(CGraphDef* cGraphDef)
    {
        (GetGraphTargetB((NativeThunk11*)cGraphDef) as IDisposable)?.Dispose();
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Disposes cDst's current MDataType, then stores a new MDataType built from the source's
    /// object in cDst's existing handle; no new handle is allocated. The self-check keeps a
    /// self-assignment from disposing the object and then building the copy from that disposed
    /// instance.
    /// </summary>
    internal static CDataType* AssignDataType(CDataType* cDst, CDataType* cSrcDataType)
    {
        if (cDst != cSrcDataType)
        {
            (GetDataTypeObjectCopy((DataTypeObjectHandle*)cDst) as IDisposable)?.Dispose();
            SetDataTypeObject((DataTypeObjectHandle*)cDst, new MDataType(GetDataTypeObjectCopy((DataTypeObjectHandle*)cSrcDataType)));
        }

        return (cDst);
    }

    /// <summary>
    /// Sets an identity conversion on the MDataType the handle holds; the change is made on that
    /// shared instance, not on a copy.
    /// </summary>
    internal static void ApplyIdentityConversion(CDataType* cDataType)
    {
        GetDataTypeObject((DataTypeObjectHandle*)cDataType).SetIdentityConversion();
    }

    /// <summary>
    /// Writes the quantity ID's 64-bit IDValue into the first eight bytes of GQID and returns GQID,
    /// using the same layout as the ConvertFldcID writers.
    /// </summary>
    internal static QuantityIdPointer* GetQuantityId(CDataType* cDataType, QuantityIdPointer* GQID)
    {
        LorsaNor.GenericQuantityID cGQID = GetDataTypeObject((DataTypeObjectHandle*)cDataType).GetGenericQuantityID();

        *((Int64*)(GQID)) = cGQID.IDValue;
        return (GQID);
    }

    /// <summary>
    /// MarshalAs U1 makes the result cross to native code as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDataTypeValid(CDataType* cDataType)
    {
        return (GetDataTypeObject((DataTypeObjectHandle*)cDataType).bIsValid());
    }

    /// <summary>
    /// Passes dSrcValue and iFlags to dConvert unchanged; ReverseConvertValue makes the opposite
    /// call, dReverseConvert.
    /// </summary>
    internal static double ConvertValue(CDataType* cDataType, double dSrcValue, int iFlags)
    {
        return (GetDataTypeObject((DataTypeObjectHandle*)cDataType).dConvert(dSrcValue, iFlags));
    }

    internal static double ReverseConvertValue(CDataType* cDataType, double dDstValue, int iFlags)
    {
        return (GetDataTypeObject((DataTypeObjectHandle*)cDataType).dReverseConvert(dDstValue, iFlags));
    }

    /// <summary>
    /// All three resolution arguments go through unchanged; the bool is marshalled as one byte.
    /// </summary>
    internal static void SetUserResolution(CDataType* cDataType, [MarshalAs(UnmanagedType.U1)] bool bDefaultResolution,
        UInt32 uilUserSigDigits,
        double dUserResolution)
    {
        GetDataTypeObject((DataTypeObjectHandle*)cDataType).vSetUserResolution(bDefaultResolution,
        uilUserSigDigits,
        dUserResolution);
    }

    /// <summary>
    /// Each of these four getters returns one conversion factor (source or destination multiplier
    /// or offset) from the held MDataType.
    /// </summary>
    internal static double GetSrcMultiplier(CDataType* cDataType)
    {
        return (GetDataTypeObject((DataTypeObjectHandle*)cDataType).dGetSrcConversionMultiplier());
    }

    internal static double GetSrcOffset(CDataType* cDataType)
    {
        return (GetDataTypeObject((DataTypeObjectHandle*)cDataType).dGetSrcConversionOffset());
    }

    internal static double GetDstMultiplier(CDataType* cDataType)
    {
        return (GetDataTypeObject((DataTypeObjectHandle*)cDataType).dGetDstConversionMultiplier());
    }

    internal static double GetDstOffset(CDataType* cDataType)
    {
        return (GetDataTypeObject((DataTypeObjectHandle*)cDataType).dGetDstConversionOffset());
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// GetGraphTargetA and GetGraphTargetB run the same code. An empty handle returns null, and a
    /// reference-type target fails the cast.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static ValueType GetGraphTargetA(NativeThunk11* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    [System.Security.SecuritySafeCritical]
    internal static ValueType GetGraphTargetB(NativeThunk11* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Replaces the target of the handle already in the slot instead of allocating one, so the slot
    /// must hold a live handle. Handles made earlier by CopyGraphHandle keep the old target.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static NativeThunk11* SetGraphTarget(NativeThunk11* a, ValueType t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Target = t;
        return (a);
    }

    /// <summary>
    /// Free-then-zero for graph slots.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeGraphHandle(NativeThunk11* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Independent copy for graph slots; each copy needs its own FreeGraphHandle.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk11* CopyGraphHandle(NativeThunk11* a, NativeThunk11* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// GetUnitTargetA and GetUnitTargetB are the same resolve-and-cast to ValueType.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static ValueType GetUnitTargetA(NativeThunk10* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    [System.Security.SecuritySafeCritical]
    internal static ValueType GetUnitTargetB(NativeThunk10* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for unit slots.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeUnitHandle(NativeThunk10* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Independent copy for unit slots; freeing one copy leaves the other valid.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk10* CopyUnitHandle(NativeThunk10* a, NativeThunk10* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// Resolves the slot and casts the target to DataTypeType.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.DataTypeType GetDataTypeTypeFromHandle(NativeThunk09* a)
    {
        return ((LorsaNor.DataTypeType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for DataTypeType slots.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeDataTypeTypeHandle(NativeThunk09* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Independent copy for DataTypeType slots.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk09* CopyDataTypeTypeHandle(NativeThunk09* a, NativeThunk09* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// GetDataTypeTargetA and GetDataTypeTargetB are the same resolve-and-cast; an empty handle
    /// from CreateEmptyDataTypeHandle returns null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static ValueType GetDataTypeTargetA(NativeThunk08* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    [System.Security.SecuritySafeCritical]
    internal static ValueType GetDataTypeTargetB(NativeThunk08* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Writes a new target into the existing handle; the slot must already hold one, for example
    /// from CreateEmptyDataTypeHandle.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static NativeThunk08* SetDataTypeTarget(NativeThunk08* a, ValueType t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Target = t;
        return (a);
    }

    /// <summary>
    /// Free-then-zero for data type slots.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeDataTypeHandle(NativeThunk08* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Independent copy for data type slots.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk08* CopyDataTypeHandle(NativeThunk08* a, NativeThunk08* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// Allocates a GCHandle with a null target and stores it in the slot, so SetDataTypeTarget can
    /// fill it later. Until then the Get helpers return null.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static NativeThunk08* CreateEmptyDataTypeHandle(NativeThunk08* ptrHandle)
    {
        IntPtr i = (IntPtr)GCHandle.Alloc(null);

        (*((Int32*)(ptrHandle))) = (Int32)i.ToPointer();
        return (ptrHandle);
    }

    /// <summary>
    /// GetModuleTargetA and GetModuleTargetB are the same resolve-and-cast to ValueType.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static ValueType GetModuleTargetA(NativeThunk07* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    [System.Security.SecuritySafeCritical]
    internal static ValueType GetModuleTargetB(NativeThunk07* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Replaces the module target inside the existing handle; copies made earlier keep the old
    /// target.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static NativeThunk07* SetModuleTarget(NativeThunk07* a, ValueType t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Target = t;
        return (a);
    }

    /// <summary>
    /// Free-then-zero for module slots.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeModuleHandle(NativeThunk07* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Independent copy for module slots.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk07* CopyModuleHandle(NativeThunk07* a, NativeThunk07* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// Resolves the slot and casts its target to ENUM_PROBE_TYPE_EX.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.ENUM_PROBE_TYPE_EX GetProbeTypeFromHandle(ProbeTypeHandle* a)
    {
        return ((LorsaNor.ENUM_PROBE_TYPE_EX)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for probe type slots.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeProbeTypeHandle(ProbeTypeHandle* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Resolves the slot and casts its target to ENUM_BATTYPE_EX.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.ENUM_BATTYPE_EX GetBatTypeFromHandle(BatTypeHandle* a)
    {
        return ((LorsaNor.ENUM_BATTYPE_EX)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for battery type slots.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeBatTypeHandle(BatTypeHandle* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Resolves the slot and casts its target to ENUM_COMM_PORT_TYPE_EX.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.ENUM_COMM_PORT_TYPE_EX GetCommPortTypeFromHandle(NativeThunk06* a)
    {
        return ((LorsaNor.ENUM_COMM_PORT_TYPE_EX)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for comm port slots.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeCommPortHandle(NativeThunk06* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// GetDeviceTargetA and GetDeviceTargetB are the same resolve-and-cast; DisposeDevice uses the
    /// B form.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static ValueType GetDeviceTargetA(NativeThunk05* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    [System.Security.SecuritySafeCritical]
    internal static ValueType GetDeviceTargetB(NativeThunk05* a)
    {
        return ((ValueType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Replaces the device target inside the existing handle; the slot must already hold a live
    /// handle.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static NativeThunk05* SetDeviceTarget(NativeThunk05* a, ValueType t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Target = t;
        return (a);
    }

    /// <summary>
    /// Free-then-zero for device slots; DestroyDevice does not call this.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeDeviceHandle(NativeThunk05* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Independent copy for device slots.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeThunk05* CopyDeviceHandle(NativeThunk05* a, NativeThunk05* rhs)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(rhs))));
        IntPtr i = (IntPtr)GCHandle.Alloc(gcHandle.Target);

        (*((Int32*)(a))) = (Int32)i.ToPointer();
        return (a);
    }

    /// <summary>
    /// GetDataTypeObject and GetDataTypeObjectCopy both return the MDataType instance the handle
    /// holds; neither makes a copy, which is why AssignDataType builds one with new MDataType(...).
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static MDataType GetDataTypeObject(DataTypeObjectHandle* a)
    {
        return ((MDataType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    [System.Security.SecuritySafeCritical]
    internal static MDataType GetDataTypeObjectCopy(DataTypeObjectHandle* a)
    {
        return ((MDataType)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Stores t as the target of the existing handle. AssignDataType relies on this to keep cDst's
    /// handle while swapping the object.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static DataTypeObjectHandle* SetDataTypeObject(DataTypeObjectHandle* a, MDataType t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Target = t;
        return (a);
    }

    /// <summary>
    /// Free-then-zero for data type object slots.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeDataTypeObjectHandle(DataTypeObjectHandle* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Allocates a GCHandle with a null target. It must exist before SetDataTypeObject or
    /// AssignDataType, which both write through an existing handle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static DataTypeObjectHandle* CreateEmptyDataTypeObjectHandle(DataTypeObjectHandle* ptrHandle)
    {
        IntPtr i = (IntPtr)GCHandle.Alloc(null);

        (*((Int32*)(ptrHandle))) = (Int32)i.ToPointer();
        return (ptrHandle);
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Second placement counterpart, for the other tag type; it also releases nothing.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, ClrPlacementNewTagsJ.__clr_placement_new_t A_2)
    {
        return;
    }
}

unsafe partial class Module1
{
    /// <summary>
    /// Resolves the slot and casts its target to UnitIDPointer.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.UnitIDPointer GetUnitIdPointer(UnitIdPointerHandle* a)
    {
        return ((LorsaNor.UnitIDPointer)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for UnitIDPointer slots.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeUnitIdPointerHandle(UnitIdPointerHandle* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Resolves the slot and casts its target to UNIT_TYPE.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.UNIT_TYPE GetUnitType(UnitTypeHandle* a)
    {
        return ((LorsaNor.UNIT_TYPE)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for UNIT_TYPE slots.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeUnitTypeHandle(UnitTypeHandle* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Resolves the slot and casts its target to IUnitIDPointer; a target that doesn't implement it
    /// fails the cast.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static LorsaNor.IUnitIDPointer GetUnitIdInterface(UnitIdInterfaceHandle* a)
    {
        return ((LorsaNor.IUnitIDPointer)GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a)))).Target);
    }

    /// <summary>
    /// Free-then-zero for IUnitIDPointer slots.
    /// </summary>
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeUnitIdInterfaceHandle(UnitIdInterfaceHandle* a)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Free();
        (*((Int32*)(a))) = 0;
    }

    /// <summary>
    /// Replaces the unit target inside the existing handle. Copies from CopyUnitHandle keep the old
    /// target, and the slot must already hold a live handle.
    /// </summary>
    [DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static NativeThunk10* SetUnitTarget(NativeThunk10* a, ValueType t)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*((Int32*)(a))));

        gcHandle.Target = t;
        return (a);
    }
}
