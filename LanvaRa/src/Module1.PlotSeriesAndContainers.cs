/*
 * Low-level helpers that work directly on raw native memory at fixed byte offsets: allocation of
 * element buffers, teardown of node trees, copying and growth of pointer-sized arrays, boxing
 * values into GCHandle slots, and checks on plot series and time windows. Containers here share
 * one layout, with the first-element pointer at offset 0, the last pointer at offset 4 and the
 * capacity-end pointer at offset 8, or with a data pointer at 4 and a count at 8 for the array
 * types. Tree containers keep a head node whose byte at offset 13 is nonzero, and each teardown
 * walk stops on it. Managed objects are reached through GCHandle values stored as 32-bit ints, so
 * an allocate (kdw, kdy, keb, gdr, kjw) must precede any Target assignment, and kdx or kea release
 * the handle.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;


internal partial class Module1
{
    internal static unsafe py* kbq(std.aey* b, uint _Count)
    {
        if (_Count > 1073741823U)
            Module1.fjq();
        uint num = _Count * 4U;
        void* dst;
        if (num >= 4096U)
            dst = Module1.fkq(num);
        else if (num != 0U)
        {
            dst = Module1.@new(num);
        }
        else
        {
            dst = null;
        }
        return (py*)dst;
    }

    /// <summary>
    /// Empties a tree in place. The head node sits at *b and the root at head+4. Once every node is
    /// gone, the head is relinked to itself and the stored size is set to zero.
    /// </summary>
    internal static unsafe void kbr(std.ajd* b)
    {
        std.ajm* node = (std.ajm*)*(int*)b;
        std.ajm* node2 = (std.ajm*)*(int*)((byte*)node + 4);

        // The byte at offset 13 is set to 1 only on the head, by kce. A root equal to the head
        // means the tree is already empty, so the loop is skipped.
        if (*((sbyte*)node2 + 13) == 0)
        {
            do
            {
                // Frees the subtree at offset 8 recursively, then moves to the node at offset 0
                // before freeing the current node. This keeps recursion depth tied to one side of
                // the tree, and the next pointer is read before kcu releases the memory.
                Module1.kci((std.aji*)b, (std.ajj*)b, (std.ajm*)*(int*)((byte*)node2 + 8));
                std.ajm* node3 = node2;
                node2 = (std.ajm*)*(int*)node2;
                Module1.kcu((std.ajj*)b, node3);
            }
            while (*((sbyte*)node2 + 13) == 0);
        }

        *(int*)((byte*)node + 4) = (int)node;
        *(int*)node = (int)node;
        *(int*)((byte*)node + 8) = (int)node;
        *(int*)((byte*)b + 4) = 0;
    }

    /// <summary>
    /// Same teardown as kbr, for the 32-byte node type. Subtrees go through kcj and nodes are freed
    /// by kcv.
    /// </summary>
    internal static unsafe void kbs(std.aje* b)
    {
        std.ajn* node = (std.ajn*)*(int*)b;
        std.ajn* node2 = (std.ajn*)*(int*)((byte*)node + 4);

        if (*((sbyte*)node2 + 13) == 0)
        {
            do
            {
                Module1.kcj((std.ajk*)b, (std.ajl*)b, (std.ajn*)*(int*)((byte*)node2 + 8));
                std.ajn* node3 = node2;
                node2 = (std.ajn*)*(int*)node2;
                Module1.kcv((std.ajl*)b, node3);
            }
            while (*((sbyte*)node2 + 13) == 0);
        }

        *(int*)((byte*)node + 4) = (int)node;
        *(int*)node = (int)node;
        *(int*)((byte*)node + 8) = (int)node;
        *(int*)((byte*)b + 4) = 0;
    }

    /// <summary>
    /// Array assignment: makes b an element-for-element copy of src's 4-byte items. gdm is given
    /// the source count from offset 8 and -1.
    /// </summary>
    internal static unsafe void kbt(hx* b, hx* src)
    {
        // Self-assignment is skipped. Otherwise resizing b first could disturb the very data about
        // to be read.
        if (b != src)
        {
            Module1.gdm(b, *(int*)((byte*)src + 8), -1);
            int count = *(int*)((byte*)src + 8);
            uint* source = (uint*)*(int*)((byte*)src + 4);
            // The destination pointer is read only after gdm runs, so it sees any buffer gdm
            // replaced.
            uint* dest = (uint*)*(int*)((byte*)b + 4);
            if (count != 0)
            {
                // A nonzero count with a missing buffer on either side is rejected through
                // AfxThrowInvalidArgException before any copy.
                if (dest == null || source == null)
                {
                    Module1.AfxThrowInvalidArgException();
                }
                do
                {
                    count -= 1;
                    *(int*)dest = *(int*)source;
                    dest = (uint*)((byte*)dest + 4);
                    source = (uint*)((byte*)source + 4);
                }
                while (count != 0);
            }
        }
    }

    /// <summary>
    /// Same copy as kbt for arrays of ENUM_SYMBOL. Each element is moved as one 4-byte int, and gxz
    /// does the resize.
    /// </summary>
    internal static unsafe void kbu(hy* b, hy* src)
    {
        if (b != src)
        {
            Module1.gxz(b, *(int*)((byte*)src + 8), -1);
            int count = *(int*)((byte*)src + 8);
            ENUM_SYMBOL* source = (ENUM_SYMBOL*)*(int*)((byte*)src + 4);
            ENUM_SYMBOL* dest = (ENUM_SYMBOL*)*(int*)((byte*)b + 4);
            if (count != 0)
            {
                if (dest == null || source == null)
                {
                    Module1.AfxThrowInvalidArgException();
                }
                do
                {
                    count -= 1;
                    *(int*)dest = *(int*)source;
                    dest = (ENUM_SYMBOL*)((byte*)dest + 4);
                    source = (ENUM_SYMBOL*)((byte*)source + 4);
                }
                while (count != 0);
            }
        }
    }

    /// <summary>
    /// Same copy as kbt for arrays of ENUM_COLOR, resized through gya.
    /// </summary>
    internal static unsafe void kbv(hz* b, hz* src)
    {
        if (b != src)
        {
            Module1.gya(b, *(int*)((byte*)src + 8), -1);
            int count = *(int*)((byte*)src + 8);
            ENUM_COLOR* source = (ENUM_COLOR*)*(int*)((byte*)src + 4);
            ENUM_COLOR* dest = (ENUM_COLOR*)*(int*)((byte*)b + 4);
            if (count != 0)
            {
                if (dest == null || source == null)
                {
                    Module1.AfxThrowInvalidArgException();
                }
                do
                {
                    count -= 1;
                    *(int*)dest = *(int*)source;
                    dest = (ENUM_COLOR*)((byte*)dest + 4);
                    source = (ENUM_COLOR*)((byte*)source + 4);
                }
                while (count != 0);
            }
        }
    }

    /// <summary>
    /// Creates the head node for the 40-byte tree. All three links point back at the node itself,
    /// and bytes 12 and 13 are set to 1. Byte 13 is the marker the teardown loops stop on.
    /// </summary>
    internal static unsafe std.ajm* kce(std.ajj* _Al)
    {
        std.ajm* result = Module1.kcn(_Al, 1U);
        *(int*)result = (int)result;
        *(int*)((byte*)result + 4) = (int)result;
        *(int*)((byte*)result + 8) = (int)result;
        *((sbyte*)result + 12) = 1;
        *((sbyte*)result + 13) = 1;
        return result;
    }


    /// <summary>
    /// Head-node creation for the 32-byte tree. It uses kco for the memory and the same self-links
    /// and flags as kce.
    /// </summary>
    internal static unsafe std.ajn* kcg(std.ajl* _Al)
    {
        std.ajn* result = Module1.kco(_Al, 1U);
        *(int*)result = (int)result;
        *(int*)((byte*)result + 4) = (int)result;
        *(int*)((byte*)result + 8) = (int)result;
        *((sbyte*)result + 12) = 1;
        *((sbyte*)result + 13) = 1;
        return result;
    }

    /// <summary>
    /// Recursive teardown of one subtree, starting at _Rootnode. It stops on any node flagged at
    /// offset 13 and frees each visited node through kcu.
    /// </summary>
    internal static unsafe void kci(std.aji* b, std.ajj* _Al, std.ajm* _Rootnode)
    {
        if (*((sbyte*)_Rootnode + 13) == 0)
        {
            do
            {
                Module1.kci(b, _Al, (std.ajm*)*(int*)((byte*)_Rootnode + 8));
                std.ajm* node = _Rootnode;
                _Rootnode = (std.ajm*)*(int*)_Rootnode;
                Module1.kcu(_Al, node);
            }
            while (*((sbyte*)_Rootnode + 13) == 0);
        }
    }

    /// <summary>
    /// Recursive subtree teardown for the 32-byte node type, freeing nodes through kcv.
    /// </summary>
    internal static unsafe void kcj(std.ajk* b, std.ajl* _Al, std.ajn* _Rootnode)
    {
        if (*((sbyte*)_Rootnode + 13) == 0)
        {
            do
            {
                Module1.kcj(b, _Al, (std.ajn*)*(int*)((byte*)_Rootnode + 8));
                std.ajn* node = _Rootnode;
                _Rootnode = (std.ajn*)*(int*)_Rootnode;
                Module1.kcv(_Al, node);
            }
            while (*((sbyte*)_Rootnode + 13) == 0);
        }
    }


    /// <summary>
    /// Passes the pointer at offset 4 and the int at offset 0 to kcd. A zero pointer skips the
    /// call, so an empty holder needs no release.
    /// </summary>
    internal static unsafe void kcl(std.ajo* b)
    {
        uint num = (uint)*(int*)((byte*)b + 4);
        if (num != 0U)
        {
            Module1.kcd(num, *(int*)b);
        }
    }


    /// <summary>
    /// Same shape as kcl, but the pair goes to kcb.
    /// </summary>
    internal static unsafe void kcm(std.ajp* b)
    {
        uint num = (uint)*(int*)((byte*)b + 4);
        if (num != 0U)
        {
            Module1.kcb(num, *(int*)b);
        }
    }


    /// <summary>
    /// Allocates _Count 40-byte tree nodes. 107374182 × 40 = 4294967280 still fits in 32 bits,
    /// which is why larger counts go to fjq. The 4096 split and the null-on-zero result match kbq.
    /// </summary>
    internal static unsafe std.ajm* kcn(std.ajj* B, uint _Count)
    {
        if (_Count > 107374182U)
            Module1.fjq();
        uint num = _Count * 40U;
        void* dst;
        if (num >= 4096U)
            dst = Module1.fkq(num);
        else if (num != 0U)
        {
            dst = Module1.@new(num);
        }
        else
        {
            dst = null;
        }
        return (std.ajm*)dst;
    }


    /// <summary>
    /// Allocates _Count 32-byte nodes. The bound is 134217727 because 134217727 × 32 = 4294967264,
    /// the largest multiple below 2^32.
    /// </summary>
    internal static unsafe std.ajn* kco(std.ajl* B, uint _Count)
    {
        if (_Count > 134217727U)
            Module1.fjq();
        uint num = _Count * 32U;
        void* dst;
        if (num >= 4096U)
            dst = Module1.fkq(num);
        else if (num != 0U)
        {
            dst = Module1.@new(num);
        }
        else
        {
            dst = null;
        }
        return (std.ajn*)dst;
    }

    /// <summary>
    /// Copies nCount 72-byte CBFCOptions items one at a time through flo.
    /// </summary>
    internal static unsafe void kcp(CBFCOptions* pDest, CBFCOptions* pSrc, int nCount)
    {
        if (nCount != 0)
        {
            if (pDest == null || pSrc == null)
            {
                Module1.AfxThrowInvalidArgException();
            }

            // The distance between the two buffers is computed once, so offset + pSrc always names
            // the destination item that matches the current source. For example, pDest 0x1000 and
            // pSrc 0x2000 give an offset of -0x1000, and the third source item at 0x2090 maps to
            // 0x1090.
            int offset = (int)pDest - (int)pSrc;

            do
            {
                --nCount;
                Module1.flo((CBFCOptions*)(offset + (int)pSrc), pSrc);
                pSrc = (CBFCOptions*)((byte*)pSrc + 72);
            }
            while (nCount != 0);
        }
    }

    /// <summary>
    /// Replaces B's contents with the range [_First, _Last) of 4-byte handle slots. Existing slots
    /// are reused where possible.
    /// </summary>
    internal static unsafe void kcr(std.ado* B, py* _First, py* _Last, std.forward_iterator_tag tag)
    {
        uint count = (uint)(((int)_Last - (int)_First) >> 2);
        int first = *(int*)B;

        uint size = (uint)((*(int*)((byte*)B + 4) - first) >> 2);

        if (count > size)
        {
            // If the new count exceeds capacity ((end - first) / 4), kcx reallocates. size is then
            // treated as 0, so the whole range is built fresh by kcq rather than assigned over old
            // slots.
            if (count > (uint)((*(int*)((byte*)B + 8) - first) >> 2))
            {
                Module1.kcx(B, count);
                size = 0U;
            }

            // The first size items are assigned over existing slots by kda, and the rest are built
            // past the old last by kcq. For example, with size 2 and count 5, two items are
            // assigned and three are appended, and kcq's return value becomes the new last.
            py* middle = (py*)((int)(size * 4U) + (int)_First);
            Module1.kda(_First, middle, (py*)*(int*)B);
            py* last = (py*)*(int*)((byte*)B + 4);
            *(int*)((byte*)B + 4) = (int)Module1.kcq(middle, _Last, last, (std.aey*)B);
        }
        else
        {
            // When the range is no larger than the current size, all items are assigned in place,
            // and gdq runs on each leftover slot from newLast to the old last. For example, size 5
            // and count 3 assign slots 0–2 and run gdq on slots 3 and 4.
            py* newLast = (py*)((int)(count * 4U) + first);
            Module1.kda(_First, _Last, (py*)first);
            py* oldLast = (py*)*(int*)((byte*)B + 4);
            py* item = newLast;
            if (newLast != oldLast)
            {
                do
                {
                    Module1.gdq(item);
                    item = (py*)((byte*)item + 4);
                }
                while (item != oldLast);
            }

            *(int*)((byte*)B + 4) = (int)newLast;
        }
    }

    /// <summary>
    /// Destroys one 40-byte tree node. jjl runs on the container that sits 24 bytes into the node,
    /// then the memory is deleted with its 40-byte size.
    /// </summary>
    internal static unsafe void kcu(std.ajj* _Al, std.ajm* _Ptr)
    {
        std.ajr* value = (std.ajr*)((byte*)_Ptr + 16);
        Module1.jjl((std.ado*)((byte*)value + 8));
        Module1.delete((void*)_Ptr, 40U);
    }

    /// <summary>
    /// Destroys one 32-byte tree node. gdq runs on the handle slot at node+24, then the node is
    /// deleted with its 32-byte size.
    /// </summary>
    internal static unsafe void kcv(std.ajl* _Al, std.ajn* _Ptr)
    {
        std.ajs* value = (std.ajs*)((byte*)_Ptr + 16);
        Module1.gdq((py*)((byte*)value + 8));
        Module1.delete((void*)_Ptr, 32U);
    }

    /// <summary>
    /// Runs gdq on every 4-byte slot between the pointers at offsets 0 and 4. The pointers
    /// themselves are left unchanged.
    /// </summary>
    internal static unsafe void kcw(std.ajq* b)
    {
        py* last = (py*)*(int*)((byte*)b + 4);
        py* item = (py*)*(int*)b;
        if (item != last)
        {
            do
            {
                Module1.gdq(item);
                item = (py*)((byte*)item + 4);
            }
            while (item != last);
        }
    }

    /// <summary>
    /// Picks a new capacity for a 4-byte-element vector. Normal growth is 1.5×, and it never
    /// returns less than _Newsize. For example, capacity 10 gives 15, so a request of 12 yields 15
    /// and a request of 20 yields 20.
    /// </summary>
    internal static unsafe uint kcz(std.ado* b, uint _Newsize)
    {
        uint capacity = (uint)((*(int*)((byte*)b + 8) - *(int*)b) >> 2);
        uint half = capacity >> 1;
        // If capacity plus half would pass 1073741823 (the largest count whose byte size fits in
        // 32 bits), growth is dropped and only the request is returned.
        if (capacity > 1073741823U - half)
        {
            return _Newsize;
        }

        uint grown = half + capacity;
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
    /// Assigns NodeDef objects from source slots into destination slots that already hold handles.
    /// Each slot's Target is replaced; no new handle is allocated. The return value is the
    /// destination just past the last one written, which lets kcr continue from there.
    /// </summary>
    internal static unsafe py* kda(py* _First, py* _Last, py* _Dest)
    {
        if (_First != _Last)
        {
            do
            {
                LorsaNor.NodeDef node = Module1.kdd(_First);
                GCHandle handle = (GCHandle)new IntPtr(*(int*)_Dest);
                handle.Target = node;
                _Dest = (py*)((byte*)_Dest + 4);
                _First = (py*)((byte*)_First + 4);
            }
            while (_First != _Last);
        }
        return _Dest;
    }

    internal static unsafe void kdb(std.aji* b, std.ajj* _Al, std.ajm* _Rootnode)
    {
        if (*((sbyte*)_Rootnode + 13) == 0)
        {
            do
            {
                Module1.kdb(b, _Al, (std.ajm*)*(int*)((byte*)_Rootnode + 8));
                std.ajm* node = _Rootnode;
                _Rootnode = (std.ajm*)*(int*)_Rootnode;
                Module1.kcu(_Al, node);
            }
            while (*((sbyte*)_Rootnode + 13) == 0);
        }
    }

    internal static unsafe void kdc(std.ajk* b, std.ajl* _Al, std.ajn* _Rootnode)
    {
        if (*((sbyte*)_Rootnode + 13) == 0)
        {
            do
            {
                Module1.kdc(b, _Al, (std.ajn*)*(int*)((byte*)_Rootnode + 8));
                std.ajn* node = _Rootnode;
                _Rootnode = (std.ajn*)*(int*)_Rootnode;
                Module1.kcv(_Al, node);
            }
            while (*((sbyte*)_Rootnode + 13) == 0);
        }
    }

    /// <summary>
    /// Turns the int in a slot back into a GCHandle and casts its Target to NodeDef. A target of
    /// another type makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LorsaNor.NodeDef kdd(py* b)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
        return (LorsaNor.NodeDef)handle.Target;
    }

    /// <summary>
    /// Copy of a handle slot. It allocates a new handle to the same managed object, so b and r can
    /// be freed independently without one invalidating the other.
    /// </summary>
    [SpecialName]
    internal static unsafe py* gdr(py* b, py* r)
    {
        GCHandle source = (GCHandle)new IntPtr(*(int*)r);
        IntPtr copy = (IntPtr)GCHandle.Alloc(source.Target);
        *(int*)b = (int)copy.ToPointer();
        return b;
    }

    /// <summary>
    /// Deletes the 32-byte block whose pointer is at offset 4, if any. The size matches the kco
    /// nodes.
    /// </summary>
    internal static unsafe void kdg(std.ajt* B)
    {
        uint num = (uint)*(int*)((byte*)B + 4);
        if (num != 0U)
        {
            Module1.delete((void*)num, 32U);
        }
    }

    /// <summary>
    /// Deletes the 40-byte block whose pointer is at offset 4, if any. The size matches the kcn
    /// nodes.
    /// </summary>
    internal static unsafe void kdh(std.aju* B)
    {
        uint num = (uint)*(int*)((byte*)B + 4);
        if (num != 0U)
        {
            Module1.delete((void*)num, 40U);
        }
    }

    /// <summary>
    /// Bounded copy with C-runtime error codes. A zero _SourceSize returns 0 even when the pointers
    /// are null. A null pointer sets errno and returns 22 (EINVAL), and too small a destination
    /// gives 34 (ERANGE). memmove is used, so overlapping buffers copy correctly.
    /// </summary>
    internal static unsafe int kdl(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
    {
        int result;
        if (_SourceSize == 0U)
        {
            result = 0;
        }
        else
        {
            if (_Destination == null)
            {
                *(int*)Module1._errno() = 22;
                Module1._invalid_parameter_noinfo();
                result = 22;
            }
            else
            {
                if (_Source == null)
                {
                    *(int*)Module1._errno() = 22;
                    Module1._invalid_parameter_noinfo();
                    result = 22;
                }
                else
                {
                    if (_DestinationSize < _SourceSize)
                    {
                        *(int*)Module1._errno() = 34;
                        Module1._invalid_parameter_noinfo();
                        result = 34;
                    }
                    else
                    {
                        Module1.memmove(_Destination, _Source, _SourceSize);
                        result = 0;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Stores iVersion in the static elm. keh does the same for emn.
    /// </summary>
    internal static void kdu(int iVersion)
    {
        Module1.elm = iVersion;
    }

    /// <summary>
    /// Assignment into an existing handle slot: takes the value gts reads from r and boxes it as
    /// b's new Target. b must already hold an allocated handle, as kdw provides.
    /// </summary>
    internal static unsafe mn* kdv(mn* b, mn* r)
    {
        LorsaNor.ENUM_SHIFT_DIRECTION_EX t = Module1.gts(r);
        GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
        handle.Target = t;
        return b;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe mn* kdv(mn* b, LorsaNor.ENUM_SHIFT_DIRECTION_EX t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
        handle.Target = t;
        return b;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe mn* kdw(mn* b)
    {
        // Allocates a handle with a null target so later Target assignments through kdv have a
        // live handle to write to.
        IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)b = (int)intPtr.ToPointer();
        return b;
    }

    /// <summary>
    /// Assignment for sl slots: the value from gtt replaces the Target of b's existing handle.
    /// </summary>
    internal static unsafe sl* gtu(sl* b, sl* r)
    {
        LorsaNor.ENUM_DATATYPE_EX t = Module1.gtt(r);
        GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
        handle.Target = t;
        return b;
    }

    /// <summary>
    /// Releases the slot's handle and zeroes the int. The zero keeps a stale handle value from
    /// being reused by a later read.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void kdx(sl* b)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
        handle.Free();
        *(int*)b = 0;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe sl* kdy(sl* b)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)b = (int)intPtr.ToPointer();
        return b;
    }

    /// <summary>
    /// Assignment for sm slots, using gtv's value from r.
    /// </summary>
    internal static unsafe sm* kdz(sm* b, sm* r)
    {
        LorsaNor.ENUM_TIME_SHIFT_EX t = Module1.gtv(r);
        GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
        handle.Target = t;
        return b;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe sm* kdz(sm* b, LorsaNor.ENUM_TIME_SHIFT_EX t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
        handle.Target = t;
        return b;
    }

    /// <summary>
    /// Frees the sm slot's handle and clears the stored int to 0.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void kea(sm* b)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
        handle.Free();
        *(int*)b = 0;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe sm* keb(sm* b)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)b = (int)intPtr.ToPointer();
        return b;
    }

    internal static void keh(int iVersion)
    {
        emn = iVersion;
    }

    /// <summary>
    /// Reports false when the byte at offset 183 is zero, or when any of the 208-byte entries in
    /// the array at offset 256 has fse returning 0, 1 or 4. A series with no entries passes. For
    /// example, three entries whose second returns 4 give false after two checks.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool kel(CPlotSeries* b)
    {
        if (*((byte*)b + 183) == 0)
        {
            return false;
        }

        int num = 0;
        if (0 < *(int*)((byte*)b + 264))
        {
            int offset = 0;
            do
            {
                // The bound and the loop limit read the same count (256 + 8 = 264). An index
                // outside it raises an invalid-argument exception.
                if (offset < 0 || num >= *(int*)((byte*)b + 256 + 8))
                {
                    Module1.AfxThrowInvalidArgException();
                    break;
                }

                // The ke examined by fse lies 100 bytes into each 208-byte entry.
                ke* dataset = (ke*)(*(int*)((byte*)b + 256 + 4) + offset + 100);
                if ((int)Module1.fse(dataset) == 0 || Module1.fse(dataset) == (LorsaNor.ENUM_FUNCTION_EX)1 || Module1.fse(dataset) == (LorsaNor.ENUM_FUNCTION_EX)4)
                {
                    return false;
                }

                num++;
                offset += 208;
            }
            while (num < *(int*)((byte*)b + 264));
        }
        return true;
    }

    /// <summary>
    /// True when the series has at least one entry and fse on the first entry's ke is efuncCUSUM.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool keu(CPlotSeries* b)
    {
        if (*(int*)((byte*)b + 264) > 0)
        {
            if (0 < *(int*)((byte*)b + 256 + 8))
            {
                return Module1.fse((ke*)(*(int*)((byte*)b + 256 + 4) + 100)) == LorsaNor.ENUM_FUNCTION_EX.efuncCUSUM;
            }
            Module1.AfxThrowInvalidArgException();
        }
        return false;
    }

    /// <summary>
    /// True when the series has at least one entry and its first entry's function is efuncEWMA.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool kev(CPlotSeries* b)
    {
        if (*(int*)((byte*)b + 264) > 0)
        {
            if (0 < *(int*)((byte*)b + 256 + 8))
            {
                return Module1.fse((ke*)(*(int*)((byte*)b + 256 + 4) + 100)) == LorsaNor.ENUM_FUNCTION_EX.efuncEWMA;
            }
            Module1.AfxThrowInvalidArgException();
        }

        return false;
    }

    /// <summary>
    /// True if either kev or keu holds for the series. kev is tested first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool kew(CPlotSeries* b)
    {
        int result;
        if (!Module1.kev(b) && !Module1.keu(b))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }


    /// <summary>
    /// Inserts annotationNew into the annotation array at offset 200 via kfi. The index passed is
    /// the current count, so the new item goes after all existing ones.
    /// </summary>
    internal static unsafe void kez(CPlotSeries* B, CGraphAnnotation* annotationNew)
    {
        Module1.kfi((jh*)((byte*)B + 200), *(int*)((byte*)B + 200 + 8), annotationNew);
    }


    /// <summary>
    /// Serializes the annotation array. When bit 1 of the archive flags at offset 24 is clear, the
    /// array is being stored and its count is written with lfx. When the bit is set, a count is
    /// read with lfw and kfb resizes the array before the raw data is transferred by kfj.
    /// </summary>
    internal static unsafe void kfd(jh* B, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            Module1.lfx(A_0, (uint)(*(int*)((byte*)B + 8)));
        }
        else
        {

            uint num = Module1.lfw(A_0);
            
            Module1.kfb(B, (int)num, -1);
        }
        Module1.kfj(A_0, (CGraphAnnotation*)*(int*)((byte*)B + 4), *(int*)((byte*)B + 8));
    }

    /// <summary>
    /// Moves nCount 40-byte CGraphAnnotation records as raw bytes, in either direction depending on
    /// the archive's bit 1. A nonzero count with a null array is rejected first.
    /// </summary>
    internal static unsafe void kfj(CArchive* ar, CGraphAnnotation* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            Module1.AfxThrowInvalidArgException();
        }

        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            uint remaining = (uint)nCount;
            CGraphAnnotation* item = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    int chunkCount;
                    // Chunks are capped at 53687091 records, since 53687091 × 40 = 2147483640
                    // bytes stays under the signed 32-bit maximum. For example, 100 records go in
                    // one 4000-byte call.
                    if (remaining >= 53687091u)
                    {
                        chunkCount = 53687091;
                    }
                    else
                    {
                        chunkCount = (int)remaining;
                    }
                    uint chunk = (uint)chunkCount;
                    uint bytes = chunk * 40u;
                    Module1.lfu(ar, (void*)item, bytes);
                    remaining -= chunk;
                    item = (CGraphAnnotation*)((byte*)item + bytes);
                }
                while (remaining > 0u);
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            CGraphAnnotation* item = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    int chunkCount;
                    if (remaining >= 53687091u)
                    {
                        chunkCount = 53687091;
                    }
                    else
                    {
                        chunkCount = (int)remaining;
                    }
                    uint chunk = (uint)chunkCount;
                    uint bytes = chunk * 40u;
                    // A short read means the archive ran out of data. AfxThrowArchiveException is
                    // raised with cause 3, and the loop stops.
                    if (Module1.lft(ar, (void*)item, bytes) != bytes)
                    {
                        Module1.AfxThrowArchiveException(3, 0);
                        break;
                    }
                    remaining -= chunk;
                    item = (CGraphAnnotation*)((byte*)item + bytes);
                }
                while (remaining > 0u);
            }
        }
    }

    /// <summary>
    /// Hands the buffer pointer of the member container (member at +4, its pointer at +4 within it)
    /// to fnc, if that pointer is nonzero.
    /// </summary>
    internal static unsafe void kfl(PreOmegaInterrogateDialog* b)
    {
        uint num = (uint)*(int*)((byte*)b + 4 + 4);
        if (num != 0U)
        {
            Module1.fnc(num);
        }
    }

    /// <summary>
    /// Forwards to nfi on the container member at offset 4 of both dialogs and returns b.
    /// </summary>
    internal static unsafe PreOmegaInterrogateDialog* kfn(PreOmegaInterrogateDialog* b, PreOmegaInterrogateDialog* A_0)
    {
        Module1.nfi((std.ajw*)((byte*)b + 4), (std.ajw*)((byte*)A_0 + 4));
        return b;
    }

    /// <summary>
    /// Forwards to kfz on the container members at offset 4 and returns b.
    /// </summary>
    internal static unsafe PreOmegaInterrogateDialog* nfh(PreOmegaInterrogateDialog* b, PreOmegaInterrogateDialog* A_0)
    {
        Module1.kfz((std.ajw*)((byte*)b + 4), (std.ajw*)((byte*)A_0 + 4));
        return b;
    }

    /// <summary>
    /// Passes the container's buffer pointer at offset 4 to fnc, if it is nonzero.
    /// </summary>
    internal static unsafe void kga(std.ajw* B)
    {
        uint num = (uint)*(int*)((byte*)B + 4);
        if (num != 0U)
        {
            Module1.fnc(num);
        }
    }

    internal static unsafe void kgg(std.ajx* b)
    {
    }

    /// <summary>
    /// Same release as kfl, for the container inside PreOmegaSiteApply.
    /// </summary>
    internal static unsafe void kgh(PreOmegaSiteApply* b)
    {
        uint a = (uint)*(int*)((byte*)b + 4 + 4);
        if (a != 0U)
        {
            Module1.fnc(a);
        }
    }

    /// <summary>
    /// Forwards to nfl on the member at offset 4 of both objects and returns b.
    /// </summary>
    internal static unsafe PreOmegaSiteApply* kgj(PreOmegaSiteApply* b, PreOmegaSiteApply* A_0)
    {
        Module1.nfl((std.ajz*)((byte*)b + 4), (std.ajz*)((byte*)A_0 + 4));
        return b;
    }

    /// <summary>
    /// Forwards to kgn on the members at offset 4 and returns b.
    /// </summary>
    internal static unsafe PreOmegaSiteApply* nfk(PreOmegaSiteApply* b, PreOmegaSiteApply* A_0)
    {
        Module1.kgn((std.ajz*)((byte*)b + 4), (std.ajz*)((byte*)A_0 + 4));
        return b;
    }

    /// <summary>
    /// Passes the buffer at offset 4 to fnc when it is nonzero.
    /// </summary>
    internal static unsafe void kgo(std.ajz* B)
    {
        uint num = (uint)*(int*)((byte*)B + 4);
        if (num != 0U)
        {
            Module1.fnc(num);
        }
    }


    internal static unsafe void kgu(std.aka* b)
    {
    }



    /// <summary>
    /// Forwards to nfm on the container members at offset 4 and returns b.
    /// </summary>
    internal static unsafe PreOmegaWirelessDialog* kgw(PreOmegaWirelessDialog* b, PreOmegaWirelessDialog* A_0)
    {
        Module1.nfm((std.akc*)((byte*)b + 4), (std.akc*)((byte*)A_0 + 4));
        return b;
    }


    /// <summary>
    /// Calls kgv with 0 as the second argument.
    /// </summary>
    internal static unsafe void kgx(PreOmegaWirelessDialog* b)
    {
        Module1.kgv(b, 0);
    }

    /// <summary>
    /// Passes the buffer at offset 4 to fnc when it is nonzero.
    /// </summary>
    internal static unsafe void khg(std.akc* B)
    {
        uint num = (uint)*(int*)((byte*)B + 4);
        if (num != 0U)
        {
            Module1.fnc(num);
        }
    }

    internal static unsafe void khm(std.akd* b)
    {
    }

    /// <summary>
    /// Three-way comparison of two triplets read as COleDateTime. It returns -1 when fwa holds and
    /// 1 when gzw holds; fwa is tested first, so it wins if both would hold. Otherwise it returns
    /// 0.
    /// </summary>
    internal static unsafe int kif(triplet* t1, triplet* t2)
    {
        int result;
        if (Module1.fwa((ATL.COleDateTime*)t1, (ATL.COleDateTime*)t2))
        {
            result = -1;
        }
        else
        {
            result = ((!Module1.gzw((ATL.COleDateTime*)t1, (ATL.COleDateTime*)t2)) ? 0 : 1);
        }
        return result;
    }

    /// <summary>
    /// Applies gzv with the span stored at offset 0 to each of the three dates at offsets 12, 24
    /// and 36.
    /// </summary>
    internal static unsafe ResAndStatNew.TimeWindow* kir(ResAndStatNew.TimeWindow* B)
    {
        Module1.gzv((ATL.COleDateTime*)((byte*)B + 12), *(ATL.COleDateTimeSpan*)B);
        Module1.gzv((ATL.COleDateTime*)((byte*)B + 24), *(ATL.COleDateTimeSpan*)B);
        Module1.gzv((ATL.COleDateTime*)((byte*)B + 36), *(ATL.COleDateTimeSpan*)B);
        return B;
    }

    /// <summary>
    /// Applies kdi with the span at offset 0 to the same three dates.
    /// </summary>
    internal static unsafe ResAndStatNew.TimeWindow* kis(ResAndStatNew.TimeWindow* B)
    {
        Module1.kdi((ATL.COleDateTime*)((byte*)B + 12), *(ATL.COleDateTimeSpan*)B);
        Module1.kdi((ATL.COleDateTime*)((byte*)B + 24), *(ATL.COleDateTimeSpan*)B);
        Module1.kdi((ATL.COleDateTime*)((byte*)B + 36), *(ATL.COleDateTimeSpan*)B);
        return B;
    }

    /// <summary>
    /// True when dt passes both tests: fwa or gzy holds for the date at 12 against dt, and gzw or
    /// gzy holds for the date at 24 against dt. The date at 36 is not consulted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool kit(ResAndStatNew.TimeWindow* B, ATL.COleDateTime* dt)
    {
        int result;
        ATL.COleDateTime* start = (ATL.COleDateTime*)((byte*)B + 12);
        if (!Module1.fwa(start, dt) && !Module1.gzy(start, dt))
        {
            result = 0;
        }
        else
        {
            ATL.COleDateTime* end = (ATL.COleDateTime*)((byte*)B + 24);
            if (!Module1.gzw(end, dt) && !Module1.gzy(end, dt))
            {
                result = 0;
            }
            else
            {
                result = 1;
            }
        }
        return result != 0;
    }

    /// <summary>
    /// Calls kjb with a leading 0 and all arguments unchanged. kje, kjg and kjl do the same for
    /// kjd, kjf and kjk.
    /// </summary>
    internal static unsafe void kjc(std.rs* B, int index, int startIndex, int endIndex, ATL.COleDateTime* dataPointTime, std.sg* C, [MarshalAs(UnmanagedType.U1)] bool log)
    {
        Module1.kjb(0, B, index, startIndex, endIndex, dataPointTime, C, log);
    }

    internal static unsafe void kje(std.rs* B, int index, int startIndex, int endIndex, ATL.COleDateTime* dataPointTime, std.sg* C, [MarshalAs(UnmanagedType.U1)] bool log)
    {
        Module1.kjd(0, B, index, startIndex, endIndex, dataPointTime, C, log);
    }

    internal static unsafe void kjg(std.rs* B, int index, int startIndex, int endIndex, ATL.COleDateTime* dataPointTime, std.sg* C, [MarshalAs(UnmanagedType.U1)] bool log)
    {
        Module1.kjf(0, B, index, startIndex, endIndex, dataPointTime, C, log);
    }

    internal static unsafe void kjl(std.rs* B, int index, int startIndex, int endIndex, ATL.COleDateTime* dataPointTime, std.sg* C, [MarshalAs(UnmanagedType.U1)] bool log)
    {
        Module1.kjk(0, B, index, startIndex, endIndex, dataPointTime, C, log);
    }

    /// <summary>
    /// Appends _Val to a vector of 24-byte items. If last differs from end, the item is built in
    /// place by kjq. Otherwise kki takes the current last as its position.
    /// </summary>
    internal static unsafe void kjo(std.akr* b, std.dk* _Val)
    {
        uint num = (uint)(*(int*)((byte*)b + 4));
        if ((int)num != *(int*)((byte*)b + 8))
        {
            Module1.kjq(b, _Val);
        }
        else
        {
            Module1.kki(b, num, _Val);
        }
    }

    /// <summary>
    /// Same append logic as kjo, under a different parameter name.
    /// </summary>
    internal static unsafe void kjp(std.akr* b, std.dk* d)
    {
        uint num = (uint)(*(int*)((byte*)b + 4));
        if ((int)num != *(int*)((byte*)b + 8))
        {
            Module1.kjq(b, d);
        }
        else
        {
            Module1.kki(b, num, d);
        }
    }

    /// <summary>
    /// Builds the item at the last pointer via fki, then advances last by one 24-byte element. The
    /// caller must already have checked that room remains.
    /// </summary>
    internal static unsafe void kjq(std.akr* b, std.dk* d)
    {
        Module1.fki(*(int*)((byte*)b + 4), d);
        *(int*)((byte*)b + 4) = *(int*)((byte*)b + 4) + 24;
    }

    /// <summary>
    /// Delegates to kjx.
    /// </summary>
    internal static unsafe void kjr(std.akr* b)
    {
        Module1.kjx(b);
    }

    /// <summary>
    /// Runs lpq on every 4-byte slot, then sets last back to first. The vector ends up empty but
    /// keeps its capacity.
    /// </summary>
    internal static unsafe void kjs(std.rs* pointer)
    {
        CDataSample* last = (CDataSample*)*(int*)((byte*)pointer + 4);
        CDataSample* item = (CDataSample*)*(int*)pointer;
        if (item != last)
        {
            do
            {
                Module1.lpq(item);
                item = (CDataSample*)((byte*)item + 4);
            }
            while (item != last);
        }
        *(int*)((byte*)pointer + 4) = *(int*)pointer;
    }

    /// <summary>
    /// Passes the int at offset 0 of the holder to ldv.
    /// </summary>
    internal static unsafe void kju(msclr.interop.details.akt* b)
    {
        Module1.ldv(*(int*)b);
    }

    /// <summary>
    /// Copies a handle slot by allocating a new handle to r's target, as gdr does, so each slot
    /// owns its own handle.
    /// </summary>
    [SpecialName]
    internal static unsafe rq* kjw(rq* b, rq* r)
    {
        GCHandle source = (GCHandle)new IntPtr(*(int*)r);
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(source.Target);
        *(int*)b = (int)intPtr.ToPointer();
        return b;
    }

    /// <summary>
    /// Copy-assigns a tree. kkd first empties B, then kkk copies _Right's nodes, using the copy tag
    /// to select that path.
    /// </summary>
    internal static unsafe void kkc(std.sk* B, std.sk* _Right, std.dh allocator)
    {
        Module1.kkd(B);
        std.sk._Copy_tag copyTag = default(std.sk._Copy_tag);
        Module1.kkk(B, _Right, copyTag);
    }

    /// <summary>
    /// Empties the tree: gzf releases everything under the root at head+4. The head's three links
    /// are then pointed back at itself, and the size at offset 4 is zeroed.
    /// </summary>
    internal static unsafe void kkd(std.sk* B)
    {
        std.tj* head = (std.tj*)*(int*)B;
        Module1.gzf((std.ss*)B, (std.su*)B, *(int*)((byte*)head + 4));
        *(int*)((byte*)head + 4) = (int)head;
        *(int*)head = (int)head;
        *(int*)((byte*)head + 8) = (int)head;
        *(int*)((byte*)B + 4) = 0;
    }

    /// <summary>
    /// Writes a string to the stream via kkt. Size is at offset 16 and capacity at offset 20. A
    /// capacity of 16 or more means the text lives on the heap behind the pointer at offset 0;
    /// below that it is stored inline from offset 0. For example, capacity 15 reads the inline
    /// bytes.
    /// </summary>
    internal static unsafe std.dm* kkf(std.dm* _Ostr, std.dk* _Str)
    {
        uint size = (uint)*(int*)((byte*)_Str + 16);
        sbyte* text = (sbyte*)_Str;

        if (16U <= (uint)*(int*)((byte*)_Str + 20))
        {
            text = (sbyte*)*(int*)_Str;
        }
        return Module1.kkt(_Ostr, text, size);
    }

    /// <summary>
    /// Capacity growth for 24-byte elements, following the same 1.5× rule as kcz. 178956970 is the
    /// largest count whose byte size fits in 32 bits; for example, capacity 8 gives 12.
    /// </summary>
    internal static unsafe uint kkn(std.akr* B, uint _Newsize)
    {
        uint num = (uint)((*(int*)((byte*)B + 8) - *(int*)B) / 24);
        uint half = num >> 1;
        uint result;
        if (num > 178956970U - half)
        {
            result = _Newsize;
        }
        else
        {
            uint num2 = half + num;
            uint num3;
            if (num2 >= _Newsize)
            {
                num3 = num2;
            }
            else
            {
                num3 = _Newsize;
            }
            result = num3;
        }
        return result;
    }


    /// <summary>
    /// Allocates _Count 24-byte strings, with the same size split and null-on-zero result as kbq.
    /// 178956970 × 24 = 4294967280 keeps the product in range.
    /// </summary>
    internal static unsafe std.dk* kko(std.aku* B, uint _Count)
    {
        if (_Count > 178956970U)
        {
            Module1.fjq();
        }
        uint num = _Count * 24U;
        void* result;
        if (num >= 4096U)
        {
            result = Module1.fkq(num);
        }
        else if (num != 0U)
        {
            result = Module1.@new(num);
        }
        else
        {
            result = null;
        }
        return (std.dk*)result;
    }

    /// <summary>
    /// Capacity growth for 40-byte elements: 1.5× unless that passes 107374182, and never below
    /// _Newsize.
    /// </summary>
    internal static unsafe uint kkr(std.sg* B, uint _Newsize)
    {
        uint num = (uint)((*(int*)((byte*)B + 8) - *(int*)B) / 40);
        uint half = num >> 1;
        uint result;
        if (num > 107374182U - half)
        {
            result = _Newsize;
        }
        else
        {
            uint num2 = half + num;
            uint num3;
            if (num2 >= _Newsize)
            {
                num3 = num2;
            }
            else
            {
                num3 = _Newsize;
            }
            result = num3;
        }
        return result;
    }

    /// <summary>
    /// Allocates _Count 40-byte DataReading records. The overflow bound and the 4096-byte split are
    /// the same as in kcn.
    /// </summary>
    internal static unsafe ResAndStatNew.DataReading* kks(std.sw* B, uint _Count)
    {
        if (_Count > 107374182U)
        {
            Module1.fjq();
        }
        uint num = _Count * 40U;
        void* result;
        if (num >= 4096U)
        {
            result = Module1.fkq(num);
        }
        else if (num != 0U)
        {
            result = Module1.@new(num);
        }
        else
        {
            result = null;
        }
        return (ResAndStatNew.DataReading*)result;
    }

    internal static unsafe void kkx(std.akw* B)
    {
    }
}
