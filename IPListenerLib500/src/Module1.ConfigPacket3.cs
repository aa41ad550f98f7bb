/*
 * Keeps managed objects reachable from native-layout structs and manages native-layout vectors of
 * configuration records. Many small structs hold only a 32-bit GCHandle in their first word, and
 * paired functions allocate, copy, read, retarget and free those handles; reading or freeing needs
 * a live handle, and retargeting needs one already allocated. Vectors are three 32-bit words
 * (begin, end, capacity end) with element strides of 36 bytes for Module, 32 for SysProc, 28 for
 * File and 1 for raw bytes, served by append, move, range-assign and capacity-growth helpers. The
 * Site, Module, SysProc and File assignment functions build on these, assigning strings through
 * cep and moving or copying the nested vectors. A SysProc lookup by ID, a quoting helper, a CRC-16
 * step, inert persistence methods and a mutex release complete the set.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Frees the GCHandle whose 32-bit value sits in self's first word, then zeroes that word to
    /// mark the slot empty; brr, brt, bsp, bsq, bss, bus, buu, buw, bvg, bvi, bzf, bzh and bzo
    /// follow the same free-then-zero pattern. Calling it again on a zeroed slot converts zero back
    /// into a GCHandle, which throws InvalidOperationException.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void brp(kw* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Initializes self with a freshly allocated handle whose Target is null, so later code such as
    /// bzk can set the Target through that handle without allocating one. Whatever self held before
    /// is overwritten, so self should not hold a live handle yet.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe kw* brq(kw* self)
    {
        var handle = GCHandle.Alloc(null);
        *(int*)self = (int)GCHandle.ToIntPtr(handle);
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void brr(kv* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Copy-constructs a handle slot: reads other's handle and allocates a second, independent
    /// handle to the same Target, so each slot can be freed on its own. bru, but, buv, bux, bvh,
    /// bvj, bzd, bzg, bzi and bzj have the same shape; self's previous contents are overwritten
    /// without being freed.
    /// </summary>
    internal static unsafe kv* brs(kv* self, kv* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void brt(ku* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe ku* bru(ku* self, ku* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    internal static unsafe void delete(void* pointer, void* place, o.__clr_placement_new_t tag) { }

    /// <summary>
    /// Reads the single byte at offset 40 of the packet and returns whatever int bmy derives from
    /// it.
    /// </summary>
    internal static unsafe int bsk(CConfigPacket* self)
    {
        return bmy(*(byte*)((IntPtr)self + 40));
    }

    /// <summary>
    /// Reads the handle in self's first word and casts its Target to SiteDef; bso does the same. A
    /// zeroed slot makes the GCHandle conversion throw, and a Target of another type makes the cast
    /// throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LorsaNor.SiteDef bsn(lg* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.SiteDef)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.SiteDef bso(lg* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.SiteDef)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void bsp(lg* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void bsq(lh* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.CSysProcDataEx bsr(li* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.CSysProcDataEx)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void bss(li* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe void delete(void* pointer, void* place, u.__clr_placement_new_t tag) { }

    /// <summary>
    /// Wraps the characters obtained through ceo in double quotes, so the text abc becomes "abc"
    /// with the quote marks included; quotes already inside the text are not escaped.
    /// </summary>
    internal static unsafe string str(ATL.cf* s)
    {
        return string.Format("\"{0}\"", new string(ceo((ATL.dj*)s)));
    }

    /// <summary>
    /// Linear search for spID over the array of 24-byte CSysProcInfo records whose begin and end
    /// pointers sit at offsets 80 and 84 of the packet, counting (end - begin) / 24 records. The
    /// first record whose ID from ciy matches is passed to cjx with sysproc and true is returned,
    /// so with duplicate IDs only the earliest counts. An empty array or no match returns false
    /// without calling cjx.
    /// </summary>
    internal static unsafe bool bui(CConfigPacket3* self, ushort spID, CSysProcInfo* sysproc)
    {
        std.kf* sysProcs = (std.kf*)((IntPtr)self + 80);
        for (uint index = 0; index < (uint)((*(int*)((IntPtr)sysProcs + 4) - *(int*)sysProcs) / 24); index++)
        {
            CSysProcInfo* info = (CSysProcInfo*)(*(int*)((IntPtr)self + 80) + (int)(index * 24u));
            if (spID == ciy(info))
            {
                cjx(sysproc, (int)(index * 24u) + *(int*)((IntPtr)self + 80));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Assigns a Site: the string at offset 0 goes through cep and the vector at offset 4 is moved
    /// by bva, so the source Site's vector is empty afterwards.
    /// </summary>
    internal static unsafe CConfigPacket3.Site* bun(CConfigPacket3.Site* self, CConfigPacket3.Site* source)
    {
        cep((ATL.cf*)self, (ATL.cf*)source);
        bva((std.jn*)((IntPtr)self + 4), (std.jn*)((IntPtr)source + 4));
        return self;
    }

    /// <summary>
    /// Assigns a Module field by field: six strings at offsets 0 to 20 through cep, then the
    /// SysProc vector at offset 24 is moved by bvc, which leaves it empty in source.
    /// </summary>
    internal static unsafe CConfigPacket3.Module* bup(CConfigPacket3.Module* self, CConfigPacket3.Module* source)
    {
        cep((ATL.cf*)self, (ATL.cf*)source);
        cep((ATL.cf*)((IntPtr)self + 4), (ATL.cf*)((IntPtr)source + 4));
        cep((ATL.cf*)((IntPtr)self + 8), (ATL.cf*)((IntPtr)source + 8));
        cep((ATL.cf*)((IntPtr)self + 12), (ATL.cf*)((IntPtr)source + 12));
        cep((ATL.cf*)((IntPtr)self + 16), (ATL.cf*)((IntPtr)source + 16));
        cep((ATL.cf*)((IntPtr)self + 20), (ATL.cf*)((IntPtr)source + 20));
        bvc((std.jo*)((IntPtr)self + 24), (std.jo*)((IntPtr)source + 24));
        return self;
    }

    /// <summary>
    /// Assigns a SysProc: the int at 0 and byte at 16 are copied directly, the handles at 4 and 8
    /// are retargeted by bvn and bvl (so self must already hold allocated handles there), the
    /// string at 12 goes through cep, and the File vector at 20 is moved by cpf, emptying it in
    /// source.
    /// </summary>
    internal static unsafe CConfigPacket3.SysProc* bur(CConfigPacket3.SysProc* self, CConfigPacket3.SysProc* source)
    {
        *(int*)self = *(int*)source;
        bvn((js*)((IntPtr)self + 4), (js*)((IntPtr)source + 4));
        bvl((jr*)((IntPtr)self + 8), (jr*)((IntPtr)source + 8));
        cep((ATL.cf*)((IntPtr)self + 12), (ATL.cf*)((IntPtr)source + 12));
        *(byte*)((IntPtr)self + 16) = *(byte*)((IntPtr)source + 16);
        cpf((std.jp*)((IntPtr)self + 20), (std.jp*)((IntPtr)source + 20));
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void bus(lr* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe lr* but(lr* self, lr* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void buu(lq* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe lq* buv(lq* self, lq* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void buw(lo* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe lo* bux(lo* self, lo* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    [SecuritySafeCritical]
    internal static unsafe DDPHolder buy(hu* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (DDPHolder)handle.Target;
    }

    /// <summary>
    /// Appends a Module. When the end word at offset 4 differs from the capacity end at offset 8
    /// there is room, so bms constructs the element in place at end and end advances by the 36-byte
    /// stride; when they are equal the vector is full and bvp takes the growth path with the
    /// current end.
    /// </summary>
    internal static unsafe void buz(std.jn* self, CConfigPacket3.Module* module)
    {
        int* dest = (int*)((IntPtr)self + 4);
        uint size = (uint)*dest;
        if ((int)size != *(int*)((IntPtr)self + 8))
        {
            bms(*dest, module);
            *dest += 36;
        }
        else
        {
            bvp(self, size, module);
        }
    }

    /// <summary>
    /// Move-assigns a Module vector: unless self and _Right are the same object, blo runs on self
    /// first, then self takes over all three words and _Right's are zeroed, leaving it empty.
    /// Without the identity check, self-assignment would zero the only copy of the buffer pointers.
    /// </summary>
    internal static unsafe std.jn* bva(std.jn* self, std.jn* _Right)
    {
        if ((IntPtr)self != (IntPtr)_Right)
        {
            blo(self);
            *(int*)self = *(int*)_Right;
            *(int*)((IntPtr)self + 4) = *(int*)((IntPtr)_Right + 4);
            *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)_Right + 8);
            *(int*)_Right = 0;
            *(int*)((IntPtr)_Right + 4) = 0;
            *(int*)((IntPtr)_Right + 8) = 0;
        }
        return self;
    }

    /// <summary>
    /// Move-constructs: the three words are taken and _Right is zeroed, but nothing in self is
    /// released first, so self must be storage that holds no buffer; cox, coy and coz do the same
    /// for the other vector types.
    /// </summary>
    internal static unsafe std.jn* cow(std.jn* self, std.jn* _Right)
    {
        *(int*)self = *(int*)_Right;
        *(int*)((IntPtr)self + 4) = *(int*)((IntPtr)_Right + 4);
        *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)_Right + 8);
        *(int*)_Right = 0;
        *(int*)((IntPtr)_Right + 4) = 0;
        *(int*)((IntPtr)_Right + 8) = 0;
        return self;
    }

    /// <summary>
    /// Same append pattern as buz for SysProc elements with a 32-byte stride, constructing through
    /// bmt and falling back to bvq when end equals capacity end.
    /// </summary>
    internal static unsafe void bvb(std.jo* self, CConfigPacket3.SysProc* sysProc)
    {
        int* dest = (int*)((IntPtr)self + 4);
        uint size = (uint)*dest;
        if ((int)size != *(int*)((IntPtr)self + 8))
        {
            bmt(*dest, sysProc);
            *dest += 32;
        }
        else
        {
            bvq(self, size, sysProc);
        }
    }

    /// <summary>
    /// Move-assign for SysProc vectors, mirroring bva with blq run on the destination first.
    /// </summary>
    internal static unsafe std.jo* bvc(std.jo* self, std.jo* _Right)
    {
        if ((IntPtr)self != (IntPtr)_Right)
        {
            blq(self);
            *(int*)self = *(int*)_Right;
            *(int*)((IntPtr)self + 4) = *(int*)((IntPtr)_Right + 4);
            *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)_Right + 8);
            *(int*)_Right = 0;
            *(int*)((IntPtr)_Right + 4) = 0;
            *(int*)((IntPtr)_Right + 8) = 0;
        }
        return self;
    }

    internal static unsafe std.jo* cox(std.jo* self, std.jo* _Right)
    {
        *(int*)self = *(int*)_Right;
        *(int*)((IntPtr)self + 4) = *(int*)((IntPtr)_Right + 4);
        *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)_Right + 8);
        *(int*)_Right = 0;
        *(int*)((IntPtr)_Right + 4) = 0;
        *(int*)((IntPtr)_Right + 8) = 0;
        return self;
    }

    /// <summary>
    /// Copy-assigns a File vector by passing _Right's begin-to-end range to bwb; self-assignment is
    /// skipped, since bwb would otherwise read and write the same elements.
    /// </summary>
    internal static unsafe std.jp* bvd(std.jp* self, std.jp* _Right)
    {
        if ((IntPtr)self != (IntPtr)_Right)
        {
            var tag = new std.forward_iterator_tag();
            bwb(self, (CConfigPacket3.File*)*(int*)_Right, (CConfigPacket3.File*)*(int*)((IntPtr)_Right + 4), tag);
        }
        return self;
    }

    /// <summary>
    /// Forwards to bvf unchanged.
    /// </summary>
    internal static unsafe void bve(std.jp* self, CConfigPacket3.File* _Val) { bvf(self, _Val); }

    /// <summary>
    /// Appends a File with a 28-byte stride in the same way as buz, constructing in place through
    /// cpc and calling bvr when the vector is full.
    /// </summary>
    internal static unsafe void bvf(std.jp* self, CConfigPacket3.File* file)
    {
        int* dest = (int*)((IntPtr)self + 4);
        uint size = (uint)*dest;
        if ((int)size != *(int*)((IntPtr)self + 8))
        {
            cpc(*dest, file);
            *dest += 28;
        }
        else
        {
            bvr(self, size, file);
        }
    }

    /// <summary>
    /// Move-assign for File vectors, same as bva with bls run on the destination first.
    /// </summary>
    internal static unsafe std.jp* cpf(std.jp* self, std.jp* _Right)
    {
        if ((IntPtr)self != (IntPtr)_Right)
        {
            bls(self);
            *(int*)self = *(int*)_Right;
            *(int*)((IntPtr)self + 4) = *(int*)((IntPtr)_Right + 4);
            *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)_Right + 8);
            *(int*)_Right = 0;
            *(int*)((IntPtr)_Right + 4) = 0;
            *(int*)((IntPtr)_Right + 8) = 0;
        }
        return self;
    }

    internal static unsafe std.jp* coy(std.jp* self, std.jp* _Right)
    {
        *(int*)self = *(int*)_Right;
        *(int*)((IntPtr)self + 4) = *(int*)((IntPtr)_Right + 4);
        *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)_Right + 8);
        *(int*)_Right = 0;
        *(int*)((IntPtr)_Right + 4) = 0;
        *(int*)((IntPtr)_Right + 8) = 0;
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void bvg(gv* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe gv* bvh(gv* self, gv* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    /// <summary>
    /// Overload that puts an EventRecord into a newly allocated handle instead of copying another
    /// slot's handle; self's earlier value is overwritten.
    /// </summary>
    internal static unsafe gv* bvh(gv* self, ImportLib.EventRecord value)
    {
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(value));
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void bvi(gu* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe gu* bvj(gu* self, gu* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_SUB_QUAL bvk(jr* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.ENUM_SUB_QUAL)handle.Target;
    }

    /// <summary>
    /// Unlike the copy functions, this keeps self's existing handle and only changes its Target to
    /// other's value, so self must already hold an allocated handle; nothing is allocated or freed.
    /// bvn does the same for the primary qualifier.
    /// </summary>
    internal static unsafe jr* bvl(jr* self, jr* other)
    {
        var value = bvk(other);
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = value;
        return self;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_PRIMARY_QUAL bvm(js* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.ENUM_PRIMARY_QUAL)handle.Target;
    }

    internal static unsafe js* bvn(js* self, js* other)
    {
        var value = bvm(other);
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = value;
        return self;
    }

    /// <summary>
    /// Computes the new capacity, in elements, for a 36-byte vector that must hold _Newsize
    /// elements. Capacity grows by half, so 10 becomes 15, and the larger of that and _Newsize
    /// wins: a request of 12 gets 15, a request of 20 gets 20. When current plus half would pass
    /// 119304647, growth is skipped and exactly _Newsize is returned.
    /// </summary>
    internal static unsafe uint bvu(std.jn* self, uint _Newsize)
    {
        uint current = (uint)((*(int*)((IntPtr)self + 8) - *(int*)self) / 36);
        uint half = current >> 1;
        uint newCap;
        if (current > 119304647U - half)
            return _Newsize;
        newCap = half + current;
        return newCap >= _Newsize ? newCap : _Newsize;
    }

    /// <summary>
    /// Same growth rule for 32-byte elements; the element count is the byte span shifted right by
    /// 5, and growth stops at 2^27 - 1.
    /// </summary>
    internal static unsafe uint bvx(std.jo* self, uint _Newsize)
    {
        uint current = (uint)((*(int*)((IntPtr)self + 8) - *(int*)self) >> 5);
        uint half = current >> 1;
        uint newCap;
        if (current > (1U << 27) - 1U - half)
            return _Newsize;
        newCap = half + current;
        return newCap >= _Newsize ? newCap : _Newsize;
    }

    /// <summary>
    /// Same growth rule for 28-byte File elements, with 153391689 as the limit on growth.
    /// </summary>
    internal static unsafe uint bwa(std.jp* self, uint _Newsize)
    {
        uint current = (uint)((*(int*)((IntPtr)self + 8) - *(int*)self) / 28);
        uint half = current >> 1;
        uint newCap;
        if (current > 153391689U - half)
            return _Newsize;
        newCap = half + current;
        return newCap >= _Newsize ? newCap : _Newsize;
    }

    internal static unsafe std.jq* coz(std.jq* self, std.jq* _Right)
    {
        *(int*)self = *(int*)_Right;
        *(int*)((IntPtr)self + 4) = *(int*)((IntPtr)_Right + 4);
        *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)_Right + 8);
        *(int*)_Right = 0;
        *(int*)((IntPtr)_Right + 4) = 0;
        *(int*)((IntPtr)_Right + 8) = 0;
        return self;
    }

    /// <summary>
    /// Range-assigns Files [_First, _Last) into self, reusing live elements where it can. A longer
    /// range is assigned over the existing elements and the rest constructed by bmj from the old
    /// end: with size 3, capacity 8 and 5 incoming, 3 are assigned and 2 constructed. A range no
    /// longer than size is assigned entirely and the surplus tail destroyed: with size 3 and 2
    /// incoming, one element goes through bmn.
    /// </summary>
    internal static unsafe void bwb(std.jp* self, CConfigPacket3.File* _First, CConfigPacket3.File* _Last, std.forward_iterator_tag tag)
    {
        uint count = (uint)(int)(((byte*)_Last - (byte*)_First) / 28);
        int start = *(int*)self;
        uint size = (uint)((*(int*)((IntPtr)self + 4) - start) / 28);
        if (count > size)
        {
            // When the range exceeds capacity, bwf is called with count and size is reset to 0, so
            // the assign loop is skipped and bmj builds every element from the end word as bwf
            // left it.
            if (count > (uint)((*(int*)((IntPtr)self + 8) - start) / 28))
            {
                bwf(self, count);
                size = 0u;
            }
            CConfigPacket3.File* middle = (CConfigPacket3.File*)((byte*)_First + (int)(size * 28u));
            // Begin is read from self again rather than reusing start, so any change bwf made to
            // it is picked up.
            CConfigPacket3.File* dest = (CConfigPacket3.File*)*(int*)self;
            CConfigPacket3.File* src = _First;
            if (_First != middle)
            {
                do
                {
                    bwg(dest, src);
                    dest = (CConfigPacket3.File*)((IntPtr)dest + 28);
                    src = (CConfigPacket3.File*)((IntPtr)src + 28);
                } while (src != middle);
            }
            // bmj constructs the remaining [middle, _Last) elements starting at the current end
            // and returns the new end, which is stored as the end word.
            CConfigPacket3.File* oldEnd = (CConfigPacket3.File*)*(int*)((IntPtr)self + 4);
            *(int*)((IntPtr)self + 4) = (int)bmj(middle, _Last, oldEnd, (std.jz*)self);
        }
        else
        {
            CConfigPacket3.File* newEnd = (CConfigPacket3.File*)(start + (int)(count * 28u));
            CConfigPacket3.File* dest = (CConfigPacket3.File*)start;
            CConfigPacket3.File* src = _First;
            if (_First != _Last)
            {
                do
                {
                    bwg(dest, src);
                    dest = (CConfigPacket3.File*)((IntPtr)dest + 28);
                    src = (CConfigPacket3.File*)((IntPtr)src + 28);
                } while (src != _Last);
            }
            // Elements between the new end and the old end are no longer part of the vector, so
            // each is released through bmn before end is moved back.
            CConfigPacket3.File* current = (CConfigPacket3.File*)*(int*)((IntPtr)self + 4);
            CConfigPacket3.File* stale = newEnd;
            if (newEnd != current)
            {
                do
                {
                    bmn(stale);
                    stale = (CConfigPacket3.File*)((IntPtr)stale + 28);
                } while (stale != current);
            }
            *(int*)((IntPtr)self + 4) = (int)newEnd;
        }
    }

    /// <summary>
    /// Assigns a File: strings at 0, 4 and 12 through cep, the byte at 8 directly, and the byte
    /// vector at 16 through bwh, which copies rather than moves, so source keeps its bytes.
    /// </summary>
    internal static unsafe CConfigPacket3.File* bwg(CConfigPacket3.File* self, CConfigPacket3.File* source)
    {
        cep((ATL.cf*)self, (ATL.cf*)source);
        cep((ATL.cf*)((IntPtr)self + 4), (ATL.cf*)((IntPtr)source + 4));
        *(byte*)((IntPtr)self + 8) = *(byte*)((IntPtr)source + 8);
        cep((ATL.cf*)((IntPtr)self + 12), (ATL.cf*)((IntPtr)source + 12));
        bwh((std.jq*)((IntPtr)self + 16), (std.jq*)((IntPtr)source + 16));
        return self;
    }

    internal static unsafe std.jq* bwh(std.jq* self, std.jq* _Right)
    {
        if ((IntPtr)self != (IntPtr)_Right)
        {
            var tag = new std.forward_iterator_tag();
            bwi(self, (byte*)*(int*)_Right, (byte*)*(int*)((IntPtr)_Right + 4), tag);
        }
        return self;
    }

    /// <summary>
    /// Replaces the byte vector's contents with [_First, _Last): bwj is called only when the length
    /// exceeds the capacity span, then memmove copies the bytes to begin and end becomes begin plus
    /// length. memmove tolerates overlapping ranges, and an empty range leaves end equal to begin.
    /// </summary>
    internal static unsafe void bwi(std.jq* self, byte* _First, byte* _Last, std.forward_iterator_tag tag)
    {
        int length = (int)(_Last - _First);
        uint size = (uint)length;
        IntPtr destEnd = (IntPtr)self + 4;
        if (size > (uint)(((*(int*)((IntPtr)self + 8)) - (*(int*)self))))
        {
            bwj(self, size);
        }
        sbyte* dest = (sbyte*)*(int*)self;
        uint count = (uint)length;
        memmove(dest, _First, count);
        *(int*)destEnd = (int)(count + (uint)dest);
    }

    /// <summary>
    /// Growth rule for the byte vector, counted in bytes; growth by half stops at 2147483647.
    /// </summary>
    internal static unsafe uint bwl(std.jq* self, uint _Newsize)
    {
        uint current = (uint)(((*(int*)((IntPtr)self + 8)) - (*(int*)self)));
        uint half = current >> 1;
        uint newCap;
        if (current > 2147483647U - half)
            return _Newsize;
        newCap = half + current;
        return newCap >= _Newsize ? newCap : _Newsize;
    }

    internal static unsafe void delete(void* pointer, void* place, j.__clr_placement_new_t tag) { }

    /// <summary>
    /// One step of a bitwise CRC-16: the byte is XORed into the high 8 bits of crc, then for 8
    /// rounds crc shifts left one bit and, if its top bit was set before the shift, is XORed with
    /// 4129. For data 0x01 and crc 0, seven shifts carry the bit to 0x8000 and the eighth round
    /// yields 0x1021. A buffer is covered by feeding each byte with the previous result as crc.
    /// </summary>
    internal static ushort gen_crc(byte data, ushort crc)
    {
        crc = (ushort)((data << 8) ^ crc);
        for (byte i = 0; i < 8; i = (byte)(i + 1))
        {
            if ((crc & 0x8000u) != 0)
                crc = (ushort)((crc << 1) ^ 4129U);
            else
                crc = (ushort)(crc << 1);
        }
        return crc;
    }

    internal static unsafe void bwp(std.lu* self) { bwq(self); }

    /// <summary>
    /// These IPersistence methods store nothing: bwu only frees the record's handle through bvg,
    /// bwv, bww and bwx do nothing, and bwz and bxa return true and false whatever their input.
    /// </summary>
    internal static unsafe void bwu(IPersistence* self, uint id, gv* record) { bvg(record); }

    internal static unsafe void bwv(IPersistence* self, uint id, HostAddr* address, ushort port) { }

    internal static unsafe void bww(IPersistence* self, uint id) { }

    internal static unsafe void bwx(IPersistence* self, uint id) { }

    /// <summary>
    /// True when the byte at offset 4 of self is zero.
    /// </summary>
    internal static unsafe bool bwy(IPersistence* self) { return *(byte*)((IntPtr)self + 4) == 0; }

    internal static unsafe bool bwz(IPersistence* self, byte flag) { return true; }

    internal static unsafe bool bxa(IPersistence* self) { return false; }

    /// <summary>
    /// Releases and closes the mutex whose handle is in the first word only when the int at offset
    /// 8 equals 1; any other value leaves the handle untouched.
    /// </summary>
    internal static unsafe void bxe(DBCriticalSection* self)
    {
        if (*(int*)((IntPtr)self + 8) == 1)
        {
            ReleaseMutex(*(int*)self);
            CloseHandle(*(int*)self);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.NotificationGroupID bza(kv* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.NotificationGroupID)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.AlarmID bzb(ku* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.AlarmID)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.DataSample bzc(it* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.DataSample)handle.Target;
    }

    internal static unsafe it* bzd(it* self, it* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_NODE_TYPE_EX bze(mc* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.ENUM_NODE_TYPE_EX)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void bzf(mc* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe mc* bzg(mc* self, mc* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    internal static unsafe mc* bzg(mc* self, LorsaNor.ENUM_NODE_TYPE_EX value)
    {
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(value));
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void bzh(mb* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe mb* bzi(mb* self, mb* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    internal static unsafe kq* bzj(kq* self, kq* other)
    {
        var targetHandle = (GCHandle)new IntPtr(*(int*)other);
        *(int*)self = (int)GCHandle.ToIntPtr(GCHandle.Alloc(targetHandle.Target));
        return self;
    }

    /// <summary>
    /// Sets the Target of self's existing handle to value without allocating, so self must already
    /// hold a handle, for example one made by brq with a null Target.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe kw* bzk(kw* self, System.ValueType value)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = value;
        return self;
    }

    /// <summary>
    /// bzl and bzm both return self's Target cast to DataMapping, throwing on a zeroed slot or a
    /// Target of another type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LorsaNor.DataMapping bzl(md* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.DataMapping)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.DataMapping bzm(md* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        return (LorsaNor.DataMapping)handle.Target;
    }

    /// <summary>
    /// Retargets self's existing handle to value, as bzk does, so self must already hold an
    /// allocated handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe md* bzn(md* self, LorsaNor.DataMapping value)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = value;
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void bzo(md* self)
    {
        var handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }
}
