/*
 * Lets native structures refer to managed enums and objects by storing a GCHandle as a 32-bit int
 * in the first bytes of each slot; each slot follows an Init, then Get or Assign, then Free order.
 * A second group manages a native vector of 44-byte module records, which keeps its first, last
 * and capacity-end addresses at offsets 0, 4 and 8. It also builds and frees three node trees
 * whose 32-byte head nodes link to themselves, and these share one size-limited allocation scheme.
 * Array helpers move an element count and then raw element bytes through an MFC archive, and bit 0
 * of the archive's int at offset 24 picks the direction. Conversion routines turn raw 16-bit or
 * 8-bit readings into a double plus an error byte, mostly scaled by a double at offset 8 of the
 * converter.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

internal partial class Module1
{
    internal static unsafe void DestroyModuleVector(std.ns* vector)
    {
        fzu(vector);
    }

    internal static unsafe void DestroyContainer(std.oc* container)
    {
        fzz(container);
    }

    /// <summary>
    /// Copies the value held by the source slot into the handle already stored in target, so target
    /// must first be set up by an Init overload; no handle is allocated or released here.
    /// </summary>
    internal static unsafe nt* AssignDeviceTypeRoot(nt* target, nt* source)
    {
        LorsaNor.ENUM_DEVICE_TYPE_EX value = GetDeviceTypeRoot(source);
        // The slot's first 4 bytes hold the handle as an int, and converting through IntPtr
        // recovers it; a zeroed slot makes GCHandle.FromIntPtr throw InvalidOperationException.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)target));
        handle.Target = value;
        return target;
    }

    /// <summary>
    /// Releases the handle, then zeroes the slot, so a later Get or Free on this slot fails at
    /// FromIntPtr instead of reaching a released handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeDeviceTypeRoot(nt* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Allocates a second, independent handle to the same object the source handle targets; each
    /// slot then needs its own Free, and freeing one leaves the other usable.
    /// </summary>
    internal static unsafe nt* InitDeviceTypeRoot(nt* target, nt* source)
    {
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = handle.ToInt32();
        return target;
    }

    /// <summary>
    /// Wraps value in a fresh handle and writes it into the slot without reading what the slot held
    /// before.
    /// </summary>
    internal static unsafe nt* InitDeviceTypeRoot(nt* target, LorsaNor.ENUM_DEVICE_TYPE_EX value)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        *(int*)target = handle.ToInt32();
        return target;
    }

    /// <summary>
    /// Returns the object behind the slot's handle, cast to SiteDef; the slot must hold a handle
    /// from InitSiteRoot.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LorsaNor.SiteDef GetSiteRoot(oe* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (LorsaNor.SiteDef)handle.Target;
    }

    /// <summary>
    /// Retargets the existing handle in place, so the int stored in the slot does not change.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe oe* SetSiteRoot(oe* root, LorsaNor.SiteDef site)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = site;
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeSiteRoot(oe* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Starts the slot with a handle whose target is null; until SetSiteRoot runs, GetSiteRoot sees
    /// that null target.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe oe* InitSiteRoot(oe* root)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_COMM_PORT_TYPE_EX GetCommPortTypeRoot(io* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (LorsaNor.ENUM_COMM_PORT_TYPE_EX)handle.Target;
    }

    /// <summary>
    /// Follows the same pattern as AssignDeviceTypeRoot: the handle already in target is retargeted
    /// to the value read from source.
    /// </summary>
    internal static unsafe io* AssignCommPortTypeRoot(io* target, io* source)
    {
        LorsaNor.ENUM_COMM_PORT_TYPE_EX value = GetCommPortTypeRoot(source);
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)target));
        handle.Target = value;
        return target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeCommPortTypeRoot(io* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Gives target its own handle to whatever the source handle targets, independent of the
    /// source's lifetime.
    /// </summary>
    internal static unsafe io* InitCommPortTypeRoot(io* target, io* source)
    {
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = handle.ToInt32();
        return target;
    }

    internal static unsafe io* InitCommPortTypeRoot(io* target, LorsaNor.ENUM_COMM_PORT_TYPE_EX value)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        *(int*)target = handle.ToInt32();
        return target;
    }

    /// <summary>
    /// Gets the source value from fvo and stores it in target's existing handle, so target needs a
    /// handle from InitRainfallUnitsRoot first.
    /// </summary>
    internal static unsafe mk* AssignRainfallUnitsRoot(mk* target, mk* source)
    {
        LorsaNor.ENUM_RAINFALL_UNITS_EX value = fvo(source);
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)target));
        handle.Target = value;
        return target;
    }

    /// <summary>
    /// The allocator pointer is the vector's own address reinterpreted with no offset; nothing is
    /// copied.
    /// </summary>
    internal static unsafe std.nz* GetModuleAllocator(std.ns* vector)
    {
        return (std.nz*)vector;
    }

    /// <summary>
    /// Calls fxa on each 44-byte record from _First up to _Last; equal pointers do nothing, and
    /// _Last must lie a whole number of 44-byte steps past _First for the loop to stop.
    /// </summary>
    internal static unsafe void DestroyModuleRange(std.ns* vector, CModule* _First, CModule* _Last)
    {
        CModule* current = _First;
        while (current != _Last)
        {
            fxa(current);
            current = (CModule*)((byte*)current + 44);
        }
    }

    /// <summary>
    /// Stores only the node pointer in the iterator's first 4 bytes; _Plist is not recorded.
    /// </summary>
    internal static unsafe std.oi* InitThirdTreeIterator(std.oi* iterator, std.og* _Pnode, std.oh* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Like GetModuleAllocator, each tree allocator accessor reinterprets the tree's own address
    /// with no offset.
    /// </summary>
    internal static unsafe std.ok* GetFirstTreeAllocator(std.oa* tree)
    {
        return (std.ok*)tree;
    }

    internal static unsafe std.om* GetSecondTreeAllocator(std.ob* tree)
    {
        return (std.om*)tree;
    }

    internal static unsafe std.oo* GetThirdTreeAllocator(std.od* tree)
    {
        return (std.oo*)tree;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_DEVICE_TYPE_EX GetDeviceTypeRoot(nt* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (LorsaNor.ENUM_DEVICE_TYPE_EX)handle.Target;
    }

    /// <summary>
    /// Record counts come from dividing byte spans by 44, e.g. a first of 1000 and a last of 1220
    /// give 220 / 44 = 5 records.
    /// </summary>
    internal static unsafe void ResizeModuleVector(std.ns* vector, uint _Newsize, std._Value_init_tag* _Val)
    {
        int last = *(int*)((byte*)vector + 4);
        int first = *(int*)vector;
        uint size = (uint)((last - first) / 44);
        // Shrinking destroys the tail; going from 5 to 3 calls fxa on the records at first+132 and
        // first+176, then sets last to first+132.
        if (_Newsize < size)
        {
            CModule* newLast = (CModule*)((int)(_Newsize * 44u) + first);
            CModule* end = (CModule*)last;
            CModule* current = newLast;
            while (current != end)
            {
                fxa(current);
                current = (CModule*)((byte*)current + 44);
            }
            *(int*)((byte*)vector + 4) = (int)newLast;
        }
        else if (_Newsize > size)
        {
            // Growth past capacity, meaning the offset-8 span divided by 44, goes to gay with the
            // requested size. Growth within capacity asks gbd to append _Newsize - size records at
            // last and takes its return as the new last, while equal sizes do nothing.
            if (_Newsize > (uint)((*(int*)((byte*)vector + 8) - first) / 44))
            {
                gay(vector, _Newsize, _Val);
            }
            else
            {
                *(int*)((byte*)vector + 4) = (int)gbd((CModule*)last, _Newsize - size, (std.nz*)vector);
            }
        }
    }

    /// <summary>
    /// The allocator is not used; construction is forwarded to fwq with the destination first and
    /// the source second.
    /// </summary>
    internal static unsafe void ConstructModule(std.nz* allocator, CModule* _Ptr, CModule* source)
    {
        fwq(_Ptr, source);
    }

    /// <summary>
    /// Allocates one 32-byte node and makes it a sentinel: the links at offsets 0, 4 and 8 all
    /// point to itself and bytes 12 and 13 are set to 1. The erase routines stop at a nonzero byte
    /// 13, so they never free this head.
    /// </summary>
    internal static unsafe std.oq* BuyFirstTreeHead(std.ok* _Al)
    {
        std.oq* node = AllocateFirstTreeNodes(_Al, 1u);
        *(int*)node = (int)node;
        *(int*)((byte*)node + 4) = (int)node;
        *(int*)((byte*)node + 8) = (int)node;
        *((byte*)node + 12) = 1;
        *((byte*)node + 13) = 1;
        return node;
    }

    internal static unsafe std.ot* BuySecondTreeHead(std.om* _Al)
    {
        std.ot* node = AllocateSecondTreeNodes(_Al, 1u);
        *(int*)node = (int)node;
        *(int*)((byte*)node + 4) = (int)node;
        *(int*)((byte*)node + 8) = (int)node;
        *((byte*)node + 12) = 1;
        *((byte*)node + 13) = 1;
        return node;
    }

    internal static unsafe std.og* BuyThirdTreeHead(std.oo* _Al)
    {
        std.og* node = AllocateThirdTreeNodes(_Al, 1u);
        *(int*)node = (int)node;
        *(int*)((byte*)node + 4) = (int)node;
        *(int*)((byte*)node + 8) = (int)node;
        *((byte*)node + 12) = 1;
        *((byte*)node + 13) = 1;
        return node;
    }

    /// <summary>
    /// A zero pointer is skipped, and any other value is passed to fzu; the owner's stored field is
    /// left as it is.
    /// </summary>
    internal static unsafe void ReleaseOwnedPointer(std.ou* owner)
    {
        uint pointer = (uint)(*(int*)owner);
        if (pointer != 0u)
        {
            fzu((void*)pointer);
        }
    }

    /// <summary>
    /// Proposes 1.5 times the current capacity but never less than _Newsize; capacity 10 gives half
    /// 5 and grown 15, so _Newsize 12 yields 15 and _Newsize 20 yields 20.
    /// </summary>
    internal static unsafe uint CalculateModuleGrowth(std.ns* vector, uint _Newsize)
    {
        uint capacity = (uint)((*(int*)((byte*)vector + 8) - *(int*)vector) / 44);
        uint half = capacity >> 1;
        // If capacity + half would pass 97612893, the largest count AllocateModules accepts, the
        // requested size is returned rather than the larger sum.
        if (capacity > 97612893u - half)
        {
            return _Newsize;
        }
        uint grown = half + capacity;
        return grown >= _Newsize ? grown : _Newsize;
    }

    /// <summary>
    /// Counts above 97612893 go to fjq first; 97612893 × 44 = 4294967292, which still fits a uint,
    /// so the byte size does not wrap for accepted counts.
    /// </summary>
    internal static unsafe CModule* AllocateModules(std.nz* allocator, uint _Count)
    {
        if (_Count > 97612893u)
        {
            fjq();
        }
        uint size = _Count * 44u;
        void* memory;
        // Byte sizes of 4096 or more go to fkq, smaller nonzero sizes go to @new, and zero returns
        // null; 100 records (4400 bytes) take the fkq path and 50 records (2200 bytes) take @new.
        if (size >= 4096u)
        {
            memory = fkq(size);
        }
        else if (size != 0u)
        {
            memory = @new(size);
        }
        else
        {
            memory = null;
        }
        return (CModule*)memory;
    }

    /// <summary>
    /// Uses the same three-way allocation for 32-byte nodes, where 134217727 × 32 = 4294967264
    /// keeps accepted sizes inside a uint.
    /// </summary>
    internal static unsafe std.oq* AllocateFirstTreeNodes(std.ok* allocator, uint _Count)
    {
        if (_Count > 134217727u)
        {
            fjq();
        }
        uint size = _Count * 32u;
        void* memory;
        if (size >= 4096u)
        {
            memory = fkq(size);
        }
        else if (size != 0u)
        {
            memory = @new(size);
        }
        else
        {
            memory = null;
        }
        return (std.oq*)memory;
    }

    internal static unsafe std.ot* AllocateSecondTreeNodes(std.om* allocator, uint _Count)
    {
        if (_Count > 134217727u)
        {
            fjq();
        }
        uint size = _Count * 32u;
        void* memory;
        if (size >= 4096u)
        {
            memory = fkq(size);
        }
        else if (size != 0u)
        {
            memory = @new(size);
        }
        else
        {
            memory = null;
        }
        return (std.ot*)memory;
    }

    internal static unsafe std.og* AllocateThirdTreeNodes(std.oo* allocator, uint _Count)
    {
        if (_Count > 134217727u)
        {
            fjq();
        }
        uint size = _Count * 32u;
        void* memory;
        if (size >= 4096u)
        {
            memory = fkq(size);
        }
        else if (size != 0u)
        {
            memory = @new(size);
        }
        else
        {
            memory = null;
        }
        return (std.og*)memory;
    }

    /// <summary>
    /// Allocates room for _Newcapacity records and leaves the vector empty, with first and last
    /// both at the storage; the end mark sits _Newcapacity × 44 bytes on, so 4 records put it 176
    /// bytes past first.
    /// </summary>
    internal static unsafe void BuyModuleStorage(std.ns* vector, uint _Newcapacity)
    {
        CModule* storage = AllocateModules((std.nz*)vector, _Newcapacity);
        *(int*)vector = (int)storage;
        *(int*)((byte*)vector + 4) = (int)storage;
        *(int*)((byte*)vector + 8) = (int)_Newcapacity * 44 + (int)storage;
    }

    /// <summary>
    /// Frees a subtree depth first: for each node it recurses on the link at offset 8, then follows
    /// the link at offset 0 and deletes the node it left. A node with a nonzero byte 13, such as
    /// the head built by BuyFirstTreeHead, ends the walk and is not deleted.
    /// </summary>
    internal static unsafe void EraseFirstTree(std.oj* tree, std.ok* _Al, std.oq* _Rootnode)
    {
        while (*((sbyte*)_Rootnode + 13) == 0)
        {
            EraseFirstTree(tree, _Al, (std.oq*)(*(int*)((byte*)_Rootnode + 8)));
            std.oq* node = _Rootnode;
            // The next link is read before delete, so it is never taken from freed memory.
            _Rootnode = (std.oq*)(*(int*)_Rootnode);
            delete((void*)node, 32u);
        }
    }

    /// <summary>
    /// Performs the same walk as EraseFirstTree over the second tree's node type, freeing 32 bytes
    /// per node.
    /// </summary>
    internal static unsafe void EraseSecondTree(std.ol* tree, std.om* _Al, std.ot* _Rootnode)
    {
        while (*((sbyte*)_Rootnode + 13) == 0)
        {
            EraseSecondTree(tree, _Al, (std.ot*)(*(int*)((byte*)_Rootnode + 8)));
            std.ot* node = _Rootnode;
            _Rootnode = (std.ot*)(*(int*)_Rootnode);
            delete((void*)node, 32u);
        }
    }

    /// <summary>
    /// Performs the same walk as EraseFirstTree over the third tree's node type.
    /// </summary>
    internal static unsafe void EraseThirdTree(std.oh* tree, std.oo* _Al, std.og* _Rootnode)
    {
        while (*((sbyte*)_Rootnode + 13) == 0)
        {
            EraseThirdTree(tree, _Al, (std.og*)(*(int*)((byte*)_Rootnode + 8)));
            std.og* node = _Rootnode;
            _Rootnode = (std.og*)(*(int*)_Rootnode);
            delete((void*)node, 32u);
        }
    }

    /// <summary>
    /// Calls fxa on each 44-byte record between the addresses at offsets 0 and 4; those addresses
    /// and the storage are left untouched.
    /// </summary>
    internal static unsafe void DestroyModuleElements(std.oy* vector)
    {
        CModule* last = (CModule*)(*(int*)((byte*)vector + 4));
        CModule* current = (CModule*)(*(int*)vector);
        while (current != last)
        {
            fxa(current);
            current = (CModule*)((byte*)current + 44);
        }
    }

    /// <summary>
    /// Uses the int at offset 32 of the window object as the handle given to PostMessageW and
    /// returns its result, which is nonzero when the message was queued.
    /// </summary>
    internal static unsafe int PostWindowMessage(CWnd* window, uint message, uint wParam, int lParam)
    {
        return PostMessageW(*(int*)((byte*)window + 32), message, wParam, lParam);
    }

    /// <summary>
    /// This placement form of delete has an empty body, because placement construction leaves no
    /// storage to release.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, ae.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Reinterprets both dialogs as std.pk, hands them to nem and returns dialog for chaining.
    /// </summary>
    internal static unsafe ConnectionDialog* CopyConnectionDialog(ConnectionDialog* dialog, ConnectionDialog* source)
    {
        nem((std.pk*)dialog, (std.pk*)source);
        return dialog;
    }

    /// <summary>
    /// Treats the int at offset 4 as a reference-count block and passes it to fnc only when it is
    /// nonzero, so a zero block means nothing is held.
    /// </summary>
    internal static unsafe void DestroyConnectionDialog(ConnectionDialog* dialog)
    {
        uint counter = (uint)(*(int*)((byte*)dialog + 4));
        if (counter != 0u)
        {
            fnc((std._Ref_count_base*)counter);
        }
    }

    internal static unsafe void ReleaseSharedPointer(std.pk* pointer)
    {
        uint counter = (uint)(*(int*)((byte*)pointer + 4));
        if (counter != 0u)
        {
            fnc((std._Ref_count_base*)counter);
        }
    }

    internal static unsafe void DestroyRefCount(std.pl* counter)
    {
    }

    /// <summary>
    /// Always returns null, whatever type is asked for.
    /// </summary>
    internal static unsafe void* GetDeleter(std._Ref_count_base* counter, type_info* type)
    {
        return null;
    }

    internal static unsafe void DestroyRefCountBase(std._Ref_count_base* counter)
    {
    }

    /// <summary>
    /// The slot must hold a live handle whose target is a SysProcBase, or the cast throws
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ConfigManagementLib.SysProcBase GetSysProcRoot(pr* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (ConfigManagementLib.SysProcBase)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeSysProcRoot(pr* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe ConfigManagementLib.Module GetModuleRoot(pq* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (ConfigManagementLib.Module)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeModuleRoot(pq* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeAuxRoot(pw* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Gives target its own handle to the object the source slot refers to, and each of the two
    /// slots is freed separately.
    /// </summary>
    internal static unsafe pw* InitAuxRoot(pw* target, pw* source)
    {
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = handle.ToInt32();
        return target;
    }

    internal static unsafe void DestroyCollection(std.hp* collection)
    {
        gcp(collection);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeSubQualRoot(pv* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    internal static unsafe pv* InitSubQualRoot(pv* target, pv* source)
    {
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = handle.ToInt32();
        return target;
    }

    /// <summary>
    /// Wraps value in a new handle and writes it into the slot; FreeSubQualRoot is the matching
    /// release.
    /// </summary>
    internal static unsafe pv* InitSubQualRoot(pv* target, LorsaNor.ENUM_SUB_QUAL value)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        *(int*)target = handle.ToInt32();
        return target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreePrimaryQualRoot(pu* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    internal static unsafe pu* InitPrimaryQualRoot(pu* target, pu* source)
    {
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = handle.ToInt32();
        return target;
    }

    /// <summary>
    /// Wraps value in a new handle for the slot; FreePrimaryQualRoot releases it.
    /// </summary>
    internal static unsafe pu* InitPrimaryQualRoot(pu* target, LorsaNor.ENUM_PRIMARY_QUAL value)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        *(int*)target = handle.ToInt32();
        return target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeSysProcTypeRoot(ps* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    internal static unsafe ps* InitSysProcTypeRoot(ps* target, ps* source)
    {
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = handle.ToInt32();
        return target;
    }

    /// <summary>
    /// Wraps value in a new handle for the slot; FreeSysProcTypeRoot releases it.
    /// </summary>
    internal static unsafe ps* InitSysProcTypeRoot(ps* target, LorsaNor.ENUM_SYS_PROC_TYPE_EX value)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        *(int*)target = handle.ToInt32();
        return target;
    }

    internal static unsafe void delete(void* pointer, void* place, ah.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Zeroes only selected fields: doubles at offsets 0 and 36, ints at 8, 28 and 44, and a long
    /// at 64. The other bytes of the 72-byte record keep their previous contents.
    /// </summary>
    internal static unsafe triplet* InitTriplet(triplet* value)
    {
        *(double*)value = 0d;
        *(int*)((byte*)value + 8) = 0;
        *(double*)((byte*)value + 36) = 0d;
        *(int*)((byte*)value + 44) = 0;
        *(long*)((byte*)value + 64) = 0L;
        *(int*)((byte*)value + 28) = 0;
        return value;
    }

    /// <summary>
    /// With bit 0 clear, the current count at offset 8 is written first; with it set, a count is
    /// read and gda resizes the array before any elements arrive. SerializeTriplets then uses the
    /// count and data pointer as they stand after the resize.
    /// </summary>
    internal static unsafe void SerializeTripletArray(hu* array, CArchive* archive)
    {
        if ((*(int*)((byte*)archive + 24) & 1) == 0)
        {
            lfx(archive, (uint)(*(int*)((byte*)array + 8)));
        }
        else
        {
            uint count = lfw(archive);
            gda(array, (int)count, -1);
        }
        SerializeTriplets(archive, (triplet*)(*(int*)((byte*)array + 4)), *(int*)((byte*)array + 8));
    }

    /// <summary>
    /// A nonzero count with a null buffer is rejected through AfxThrowInvalidArgException, while a
    /// zero count with null moves no data.
    /// </summary>
    internal static unsafe void SerializeTriplets(CArchive* ar, triplet* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        triplet* current = pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0u)
            {
                // Chunks hold at most 29826161 records, so one transfer is at most 29826161 × 72 =
                // 2147483592 bytes, below int.MaxValue; 10 records move as one 720-byte chunk.
                uint chunk = remaining >= 29826161u ? 29826161u : remaining;
                uint bytes = chunk * 72u;
                lfu(ar, current, bytes);
                remaining -= chunk;
                current = (triplet*)((byte*)current + bytes);
            }
        }
        else
        {
            while (remaining > 0u)
            {
                uint chunk = remaining >= 29826161u ? 29826161u : remaining;
                uint bytes = chunk * 72u;
                // A read returning fewer bytes than requested raises AfxThrowArchiveException with
                // code 3, and the break ends the loop if that call returns.
                if (lft(ar, current, bytes) != bytes)
                {
                    AfxThrowArchiveException(3, null);
                    break;
                }
                remaining -= chunk;
                current = (triplet*)((byte*)current + bytes);
            }
        }
    }

    /// <summary>
    /// Follows the same count-then-data order as SerializeTripletArray, resizing through gdm when
    /// loading.
    /// </summary>
    internal static unsafe void SerializeDwordArray(hx* array, CArchive* archive)
    {
        if ((*(int*)((byte*)archive + 24) & 1) == 0)
        {
            lfx(archive, (uint)(*(int*)((byte*)array + 8)));
        }
        else
        {
            uint count = lfw(archive);
            gdm(array, (int)count, -1);
        }
        SerializeDwords(archive, (uint*)(*(int*)((byte*)array + 4)), *(int*)((byte*)array + 8));
    }

    internal static unsafe void SerializeDwords(CArchive* ar, uint* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        uint* current = pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0u)
            {
                // Chunks hold at most 536870911 values, so one transfer is at most 536870911 × 4 =
                // 2147483644 bytes.
                uint chunk = remaining >= 536870911u ? 536870911u : remaining;
                lfu(ar, current, chunk * 4u);
                remaining -= chunk;
                current = (uint*)((byte*)current + chunk * 4u);
            }
        }
        else
        {
            while (remaining > 0u)
            {
                uint chunk = remaining >= 536870911u ? 536870911u : remaining;
                uint bytes = chunk * 4u;
                if (lft(ar, current, bytes) != bytes)
                {
                    AfxThrowArchiveException(3, null);
                    break;
                }
                remaining -= chunk;
                current = (uint*)((byte*)current + bytes);
            }
        }
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.NodeDef GetNodeRoot(py* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (LorsaNor.NodeDef)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeNodeRoot(py* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Creates a new handle for node and writes it into the slot without reading its old contents;
    /// FreeNodeRoot releases it.
    /// </summary>
    internal static unsafe py* InitNodeRoot(py* target, LorsaNor.NodeDef node)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(node));
        *(int*)target = handle.ToInt32();
        return target;
    }

    /// <summary>
    /// Appends at the current size: with 3 elements it grows the array to 4 through gdw, copies
    /// newElement into slot 3 via lef and returns 3. Slots are 4 bytes apart, starting at the data
    /// pointer read from offset 8's neighbour at offset 4 after the resize.
    /// </summary>
    internal static unsafe int AddStringElement(px* array, ATL.di* newElement)
    {
        int index = *(int*)((byte*)array + 8);
        if (index < 0)
        {
            AfxThrowInvalidArgException();
        }
        gdw(array, index + 1, -1);
        lef((ATL.di*)(index * 4 + *(int*)((byte*)array + 4)), newElement);
        return index;
    }

    /// <summary>
    /// Follows the same count order as SerializeTripletArray, with gdw resizing on load and lnl
    /// moving the elements.
    /// </summary>
    internal static unsafe void SerializeStringArray(px* array, CArchive* archive)
    {
        if ((*(int*)((byte*)archive + 24) & 1) == 0)
        {
            lfx(archive, (uint)(*(int*)((byte*)array + 8)));
        }
        else
        {
            uint count = lfw(archive);
            gdw(array, (int)count, -1);
        }
        lnl(archive, (ATL.di*)(*(int*)((byte*)array + 4)), *(int*)((byte*)array + 8));
    }

    /// <summary>
    /// Grows only when nIndex is at or past the size, to nIndex + 1; with size 2 and nIndex 5 the
    /// array becomes 6 long, slots 2 to 4 keep whatever gdw gives them, and slot 5 is set via lef.
    /// </summary>
    internal static unsafe void SetStringElementAtGrow(px* array, int nIndex, ATL.di* newElement)
    {
        if (nIndex < 0)
        {
            AfxThrowInvalidArgException();
        }
        if (nIndex >= *(int*)((byte*)array + 8))
        {
            gdw(array, nIndex + 1, -1);
        }
        lef((ATL.di*)(nIndex * 4 + *(int*)((byte*)array + 4)), newElement);
    }

    internal static unsafe void delete(void* pointer, void* place, af.__clr_placement_new_t tag)
    {
    }

    internal static unsafe CLimits* CopyLimits(CLimits* limits, CLimits* source)
    {
        return limits;
    }

    internal static unsafe CLimits* AssignLimits(CLimits* limits, CLimits* source)
    {
        return limits;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_PRIMARY_DEVICE_EX GetPrimaryDeviceRoot(mq* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (LorsaNor.ENUM_PRIMARY_DEVICE_EX)handle.Target;
    }

    /// <summary>
    /// Returns the int stored at offset 12 of the data set.
    /// </summary>
    internal static unsafe int GetDataSetCount(CDataSetMGD* dataSet)
    {
        return *(int*)((byte*)dataSet + 12);
    }

    /// <summary>
    /// Readings of 65280 and above are error markers: the result becomes 0 and the low byte is
    /// reported, so 65283 gives code 3. Other readings are divided by 10000, times the byte
    /// multiplier at offset 24 (0 counts as 1), times the double at offset 8; 5000 with multiplier
    /// 0 and factor 2 yields 1.0.
    /// </summary>
    internal static unsafe void ConvertScaledReading(CDevConv* converter, ushort uiwReading, double* dReading, byte* uibErrorCode)
    {
        if (uiwReading >= 65280u)
        {
            *dReading = 0d;
            *uibErrorCode = (byte)uiwReading;
        }
        else
        {
            byte multiplier = *((byte*)converter + 24);
            double scale = multiplier != 0 ? multiplier : 1d;
            double value = uiwReading / 10000d * scale;
            *dReading = *(double*)((byte*)converter + 8) * value;
            *uibErrorCode = 0;
        }
    }

    internal static unsafe void ConvertOffsetThousandths(CDevConv* converter, ushort uiwReading, double* dReading, byte* uibErrorCode)
    {
        if (uiwReading >= 65280u)
        {
            *dReading = 0d;
            *uibErrorCode = (byte)uiwReading;
        }
        else
        {
            // Zero sits at 32511, so 33511 gives 1.0 and 31511 gives -1.0 before the offset-8
            // factor. The subtraction is done in int, so lower readings go negative instead of
            // wrapping.
            double value = (uiwReading - 32511) / 1000d;
            *dReading = *(double*)((byte*)converter + 8) * value;
            *uibErrorCode = 0;
        }
    }

    /// <summary>
    /// No converter factor is applied here: 400 maps to 0, 650 to 25.0 and 0 to -40.0.
    /// </summary>
    internal static unsafe void ConvertOffsetTenths(CDevConv* converter, ushort uiwReading, double* dReading, byte* uibErrorCode)
    {
        if (uiwReading >= 65280u)
        {
            *dReading = 0d;
            *uibErrorCode = (byte)uiwReading;
        }
        else
        {
            *dReading = (uiwReading - 400) / 10d;
            *uibErrorCode = 0;
        }
    }

    /// <summary>
    /// Byte readings of 249 and above pass through as the error code; 125 becomes 12.5 times the
    /// factor at offset 8.
    /// </summary>
    internal static unsafe void ConvertByteTenths(CDevConv* converter, byte uibReading, double* dReading, byte* uibErrorCode)
    {
        if (uibReading >= 249u)
        {
            *dReading = 0d;
            *uibErrorCode = uibReading;
        }
        else
        {
            double value = uibReading / 10d;
            *dReading = *(double*)((byte*)converter + 8) * value;
            *uibErrorCode = 0;
        }
    }

    /// <summary>
    /// Uses the same error range and arithmetic as ConvertByteTenths.
    /// </summary>
    internal static unsafe void ConvertByteTenthsEx(CDevConv* converter, byte uibReading, double* dReading, byte* uibErrorCode)
    {
        if (uibReading >= 249u)
        {
            *dReading = 0d;
            *uibErrorCode = uibReading;
        }
        else
        {
            double value = uibReading / 10d;
            *dReading = *(double*)((byte*)converter + 8) * value;
            *uibErrorCode = 0;
        }
    }

    /// <summary>
    /// 100 becomes 200 times the factor at offset 8, and the error range matches the other 16-bit
    /// converters.
    /// </summary>
    internal static unsafe void ConvertDoubledReading(CDevConv* converter, ushort uiwReading, double* dReading, byte* uibErrorCode)
    {
        if (uiwReading >= 65280u)
        {
            *dReading = 0d;
            *uibErrorCode = (byte)uiwReading;
        }
        else
        {
            double value = uiwReading * 2d;
            *dReading = *(double*)((byte*)converter + 8) * value;
            *uibErrorCode = 0;
        }
    }

    /// <summary>
    /// No error range is checked: every reading, 65283 included, becomes reading / 10 times the
    /// factor at offset 8, with error code 0.
    /// </summary>
    internal static unsafe void ConvertUncheckedTenths(CDevConv* converter, ushort uiwReading, double* dReading, byte* uibErrorCode)
    {
        double value = uiwReading / 10d;
        *dReading = *(double*)((byte*)converter + 8) * value;
        *uibErrorCode = 0;
    }

    /// <summary>
    /// 1234 gives 123.4 times the factor at offset 8, while 65280 and above report their low byte
    /// as the code.
    /// </summary>
    internal static unsafe void ConvertTenths(CDevConv* converter, ushort uiwReading, double* dReading, byte* uibErrorCode)
    {
        if (uiwReading >= 65280u)
        {
            *dReading = 0d;
            *uibErrorCode = (byte)uiwReading;
        }
        else
        {
            double value = uiwReading / 10d;
            *dReading = *(double*)((byte*)converter + 8) * value;
            *uibErrorCode = 0;
        }
    }

    /// <summary>
    /// Retargets the handle already in the slot, so InitRainfallUnitsRoot must have run first.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe mk* AssignRainfallUnitsRoot(mk* root, LorsaNor.ENUM_RAINFALL_UNITS_EX value)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Starts the slot with a null-target handle for AssignRainfallUnitsRoot to fill later.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe mk* InitRainfallUnitsRoot(mk* root)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)root = handle.ToInt32();
        return root;
    }

    internal static unsafe CEqnEvalData* CopyEqnEvalData(CEqnEvalData* data, CEqnEvalData* source)
    {
        return data;
    }
}
