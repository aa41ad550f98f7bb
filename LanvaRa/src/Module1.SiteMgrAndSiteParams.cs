/*
 * Small helpers over native object layouts reached by fixed byte offsets, with pointers held as
 * 32-bit ints, so these layouts only work in a 32-bit process. They cover tree, string, vector and
 * list teardown or growth, GCHandle-held enum values, CSiteMgr state fields, site-parameter
 * serialisation, dotted version comparison and title-tip window handling. Managed values live in
 * native memory as GCHandle integers: Get* unboxes the target, Assign* replaces the target of a
 * handle that already exists, CopyHandle allocates a second handle to the same target, and
 * FreeHandle frees the handle and zeroes the slot. Several CSiteMgr helpers share one slot: the
 * flagged port index at 5572 is reset by ResetPortIndices, set once by UpdateFlaggedPortIndex and
 * read by HasFlaggedPort and GetFlaggedPortIndex.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Frees a subtree of 128-byte nodes. It recurses into the child pointer at offset 8, then
    /// steps to the child at offset 0 and frees the node it left. A nonzero byte at offset 13 marks
    /// the end node, which stops the walk and is never freed. Passing that end node as rootNode
    /// frees nothing.
    /// </summary>
    internal static unsafe void EraseTree(std.ss* tree, std.su* allocator, std.tj* rootNode)
    {
        if (*(sbyte*)((nint)rootNode + 13) == 0)
        {
            do
            {
                // The subtree at offset 8 is freed before this node, because deleting the node
                // first would lose the pointer to it.
                EraseTree(tree, allocator, (std.tj*)*(int*)((nint)rootNode + 8));
                std.tj* node = rootNode;
                // The offset-0 child is read before the delete, so the loop can go on without
                // touching freed memory.
                rootNode = (std.tj*)*(int*)rootNode;
                delete((void*)node, 128u);
            } while (*(sbyte*)((nint)rootNode + 13) == 0);
        }
    }

    internal static unsafe void FreeBuffer(std.aky* container)
    {
        // The buffer pointer sits at offset 4. A zero pointer means nothing is allocated, so
        // nothing is deleted.
        uint buffer = (uint)(*(int*)((nint)container + 4));
        if (buffer != 0u)
        {
            delete(buffer, 128u);
        }
    }

    /// <summary>
    /// Applies mmi to the stream with fixed arguments and returns the same pointer so the call can
    /// be chained.
    /// </summary>
    internal static unsafe std.ios_base* SetFixedFormat(std.ios_base* iosBase)
    {
        mmi(iosBase, 8192, 12288);
        return iosBase;
    }

    /// <summary>
    /// Resizes a string whose length is at offset 16 and capacity at offset 20. Shrinking or
    /// keeping the size is done in place. Growing passes only the extra count, newSize - length, to
    /// kld together with the fill character.
    /// </summary>
    internal static unsafe void ResizeString(std.dk* str, uint newSize, sbyte fill)
    {
        sbyte* buffer;
        uint length = (uint)(*(int*)((nint)str + 16));
        if (newSize <= length)
        {
            *(int*)((nint)str + 16) = (int)newSize;
            buffer = (sbyte*)str;
            int usesHeap;
            // With a capacity below 16 the characters are stored inline at offset 0. From 16
            // upward, offset 0 holds a pointer to a heap buffer.
            if (16u > (uint)(*(int*)((nint)str + 20)))
            {
                usesHeap = 0;
            }
            else
            {
                usesHeap = 1;
            }
            if ((byte)usesHeap != 0)
            {
                // Example: with capacity 31 the text is reached through the pointer at offset 0.
                // With capacity 15 it stays at str itself.
                buffer = (sbyte*)*(int*)str;
            }
            *(sbyte*)((nint)buffer + (int)newSize) = 0;
        }
        else
        {
            // Example: length 10 and newSize 14 pass 4 to kld. Length 10 and newSize 4 take the
            // branch above instead: the length becomes 4 and a zero is written at index 4.
            kld(str, newSize - length, fill);
        }
    }

    internal static unsafe void delete(void* A_0, void* A_1, al.__clr_placement_new_t A_2)
    {
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_NODE_TYPE_EX GetNodeType(acf* root)
    {
        // The first int of root is a GCHandle value. Unboxing its target to the enum throws if the
        // target is null or of another type.
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        return (LorsaNor.ENUM_NODE_TYPE_EX)handle.Target;
    }

    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(alc* root)
    {
        // FreeHandle frees the handle and zeroes the slot, so the slot no longer refers to a freed
        // handle.
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)root = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe alc* CopyHandle(alc* root, alc* other)
    {
        // The copy gets its own newly allocated handle to the same target object. Freeing one
        // handle leaves the other valid, and each must be freed separately.
        IntPtr sourcePointer = new IntPtr(*(int*)other);
        IntPtr copyPointer;
        GCHandle sourceHandle = (GCHandle)sourcePointer;
        copyPointer = (IntPtr)GCHandle.Alloc((object)sourceHandle.Target);
        *(int*)root = (int)copyPointer.ToPointer();
        return root;
    }

    internal static unsafe void DestroyVariant(boost.akz* variant)
    {
        // A negative stored index encodes the active alternative as -1 - stored. For example, -3
        // decodes to 2, and 0 through 3 are kept as they are.
        int storedWhich = *(int*)variant;
        int which;
        if ((byte)(storedWhich < 0 ? 1 : 0) != 0)
        {
            which = -1 - storedWhich;
        }
        else
        {
            which = storedWhich;
        }
        switch (which)
        {
        case 0:
        case 1:
        case 2:
        case 3:
            // Only the negative (encoded) form owns a separately allocated 8-byte block, whose
            // pointer is at offset 8. That block is deleted here. Non-negative forms free nothing.
            if (storedWhich < 0)
            {
                delete(*(int*)((nint)variant + 8), 8u);
            }
            break;
        default:
            // Decoded indices outside 0..3 call ForcedReturn, which does nothing.
            ForcedReturn();
            break;
        }
    }

    internal static unsafe void ReleaseVariantStorage(boost.ale* variant)
    {
    }

    internal static void ForcedReturn()
    {
    }

    internal static unsafe em* GetEmptyPointer(em* owner)
    {
        return null;
    }

    internal static unsafe void delete(void* A_0, void* A_1, q.__clr_placement_new_t A_2)
    {
    }

    internal static unsafe void RecalcBestFit(CScatterGraph* graph, [MarshalAs(UnmanagedType.U1)] bool recalc)
    {
        // The best-fit curve is embedded in the graph at offset 176, so recalc is forwarded to
        // that embedded object, not to a separate allocation.
        fpt((CBestFitCurve*)((int)graph + 176), recalc);
    }

    internal static unsafe CBestFitCurve* GetBestFitCurve(CScatterGraph* graph)
    {
        return (CBestFitCurve*)((int)graph + 176);
    }

    internal static unsafe void ClearSeries(CScatterGraph* graph)
    {
        // The object pointed to at offset 4 holds five members 20 bytes apart, starting at offset
        // 668. Each one is passed the same arguments, 0 and -1.
        gdm(*(int*)((nint)graph + 4) + 668, 0, -1);
        gdm(*(int*)((nint)graph + 4) + 688, 0, -1);
        gxz(*(int*)((nint)graph + 4) + 708, 0, -1);
        gya(*(int*)((nint)graph + 4) + 728, 0, -1);
        gyb(*(int*)((nint)graph + 4) + 748, 0, -1);
    }

    /// <summary>
    /// Resets the list header: the fields at offsets 4, 8, 12 and 16 become zero. The block pointer
    /// at offset 20 is handed to lqw and then cleared, so it is not handed over a second time.
    /// </summary>
    internal static unsafe void RemoveAllNodes(aln* list)
    {
        aln.CNode* node = (aln.CNode*)*(int*)((nint)list + 4);
        if (node != null)
        {
            do
            {
                node = (aln.CNode*)*(int*)node;
            } while (node != null);
        }
        *(int*)((nint)list + 12) = 0;
        *(int*)((nint)list + 16) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 4) = 0;
        lqw(*(int*)((nint)list + 20));
        *(int*)((nint)list + 20) = 0;
    }

    internal static unsafe void delete(void* A_0, void* A_1, ad.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Appends one 4-byte element. The field at offset 4 is the end of the used space and offset 8
    /// is the end of the storage.
    /// </summary>
    internal static unsafe void PushBack(std.ado* vector, py* value)
    {
        py** last;
        uint lastAddress;
        std.ado* lastField = (std.ado*)((nint)vector + 4);
        lastAddress = (uint)(*(int*)lastField);
        // When spare room remains, gdr builds the element in place and the end pointer moves
        // forward 4 bytes. When full, koq gets the current end address and handles the growth.
        if ((int)lastAddress != *(int*)((nint)vector + 8))
        {
            last = (py**)lastField;
            gdr(*(int*)last, value);
            *(int*)last = *(int*)last + 4;
        }
        else
        {
            koq(vector, lastAddress, value);
        }
    }

    internal static unsafe std.als* MakeListIterator(std.als* iterator, std.ajm* node, std.aji* list)
    {
        *(int*)iterator = (int)node;
        return iterator;
    }

    /// <summary>
    /// Copies each 4-byte element from first up to last into the GCHandle slots starting at dest.
    /// Each value comes from kdd and replaces the target of a handle that already exists. The
    /// return value is the position just past the last slot written, and an empty range returns
    /// dest unchanged.
    /// </summary>
    internal static unsafe py* CopyNodeDefs(py* first, py* last, py* dest)
    {
        if ((int)first != (int)last)
        {
            do
            {
                IntPtr pointer;
                LorsaNor.NodeDef nodeDef = kdd(first);
                pointer = new IntPtr(*(int*)dest);
                GCHandle handle = (GCHandle)pointer;
                // Setting Target needs a live handle in the destination slot. This call does not
                // allocate one.
                handle.Target = (object)nodeDef;
                dest = (py*)((int)dest + 4);
                first = (py*)((int)first + 4);
            } while ((int)first != (int)last);
        }
        return dest;
    }

    internal static unsafe void DestroyVector(std.amd* vector)
    {
        kdg((std.ajt*)vector);
    }

    internal static unsafe void DestroyVector(std.ame* vector)
    {
        kdh((std.aju*)vector);
    }

    internal static unsafe void SiteApplyDoDataExchange(CSiteApply* dialog, CDataExchange* pDX)
    {
        fmf((CBaseModalDialog*)dialog, pDX);
    }

    internal static unsafe AFX_MSGMAP* SiteApplyGetMessageMap(CSiteApply* dialog)
    {
        return kpk();
    }

    internal static unsafe int SiteApplyOnInitDialog(CSiteApply* dialog)
    {
        // Base dialog initialisation runs first. Then a message is posted to the dialog's own
        // window, whose handle is at offset 32. Because PostMessage only queues it, the message is
        // handled after this method returns.
        fmi((CBaseModalDialog*)dialog);
        PostMessageW(*(int*)((nint)dialog + 32), 32969u, 0u, 0);
        // Returning nonzero from OnInitDialog leaves focus placement to the default handling.
        return 1;
    }

    /// <summary>
    /// Sets the counter at offset 5536 to 0 and each port index slot from 5540 to 5572 to -1. A
    /// negative value reads as "none", as HasFlaggedPort shows for 5572.
    /// </summary>
    internal static unsafe void ResetPortIndices(CSiteMgr* siteMgr)
    {
        *(int*)((nint)siteMgr + 5536) = 0;
        *(int*)((nint)siteMgr + 5540) = -1;
        *(int*)((nint)siteMgr + 5544) = -1;
        *(int*)((nint)siteMgr + 5548) = -1;
        *(int*)((nint)siteMgr + 5556) = -1;
        *(int*)((nint)siteMgr + 5552) = -1;
        *(int*)((nint)siteMgr + 5560) = -1;
        *(int*)((nint)siteMgr + 5564) = -1;
        *(int*)((nint)siteMgr + 5568) = -1;
        *(int*)((nint)siteMgr + 5572) = -1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFirstFlagSet(CSiteMgr* siteMgr)
    {
        return *(byte*)((nint)siteMgr + 5524) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasTimestamp(CSiteMgr* siteMgr)
    {
        int hasValue;
        // Only a strictly positive 64-bit value counts as set. Zero and negative values return
        // false.
        if (*(long*)((nint)siteMgr + 5488) > 0L)
        {
            hasValue = 1;
        }
        else
        {
            hasValue = 0;
        }
        return (byte)hasValue != 0;
    }

    internal static unsafe int GetItemCount(CSiteMgr* siteMgr)
    {
        return *(int*)((nint)siteMgr + 5528);
    }

    internal static unsafe void IncrementItemCount(CSiteMgr* siteMgr)
    {
        *(int*)((nint)siteMgr + 5528) = *(int*)((nint)siteMgr + 5528) + 1;
    }

    internal static unsafe void DecrementItemCount(CSiteMgr* siteMgr)
    {
        *(int*)((nint)siteMgr + 5528) = *(int*)((nint)siteMgr + 5528) + -1;
    }

    internal static unsafe void MarkAllItems(CSiteMgr* siteMgr)
    {
        int remaining;
        CSiteMgr* item;
        // The item count at 5528 is also changed by IncrementItemCount and DecrementItemCount.
        // Zero or a negative count marks nothing.
        int count = *(int*)((nint)siteMgr + 5528);
        if (0 < count)
        {
            // Item records start at offset 376 and are 108 bytes apart. Example: a count of 3
            // writes 2 into the ints at offsets 376, 484 and 592.
            item = (CSiteMgr*)((nint)siteMgr + 376);
            remaining = count;
            do
            {
                *(int*)item = 2;
                item = (CSiteMgr*)((nint)item + 108);
                remaining = remaining - 1;
            } while ((uint)remaining > 0u);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDeviceSupported(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        // Accepts every device, whatever the arguments.
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckDevice(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        bool result = false;
        bool checkResult;
        // The result is simply kub's result: true when kub succeeds, false otherwise.
        if (!kub(siteMgr, pDevice))
        {
            checkResult = result;
        }
        else
        {
            checkResult = true;
        }
        result = checkResult;
        return result;
    }

    internal static unsafe void UpdateFlaggedPortIndex(CSiteMgr* siteMgr, CPort* Port, int iPortIndex)
    {
        // Only the first qualifying port is recorded. Once the slot is non-negative, later calls
        // change nothing until ResetPortIndices puts -1 back.
        if (*(int*)((nint)siteMgr + 5572) < 0)
        {
            byte secondFlags;
            byte firstFlags = mqr(Port);
            secondFlags = mqq(Port);
            // A port qualifies when either flag byte has its high bit set. Example: flags 0x81 and
            // 0x00 qualify, while 0x7F and 0x01 do not.
            if ((byte)((uint)firstFlags & 128u) != 0 || (byte)((uint)secondFlags & 128u) != 0)
            {
                *(int*)((nint)siteMgr + 5572) = iPortIndex;
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckPart(CSiteMgr* siteMgr, CDevice* pDevice, int iPartNum)
    {
        return ktc(siteMgr, pDevice, iPartNum, true);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDeviceAllowed(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UpdateDevice(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        // kud gets the device and the value mnh reads from the device definition embedded at
        // offset 40. The result depends only on the state field at 5580 afterwards: false when it
        // equals 3, true otherwise.
        kud(siteMgr, pDevice, (uint)mnh((CDeviceDef*)((nint)siteMgr + 40)));
        int result;
        if (*(int*)((nint)siteMgr + 5580) == 3)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    internal static unsafe ed* GetTimestamp(CSiteMgr* siteMgr, ed* time)
    {
        *(long*)time = *(long*)((nint)siteMgr + 5488);
        return time;
    }

    internal static unsafe ef* GetSecondTimestamp(CSiteMgr* siteMgr, ef* time)
    {
        *(long*)time = *(long*)((nint)siteMgr + 5496);
        return time;
    }

    internal static unsafe void SetValueFlag(CSiteMgr* siteMgr, [MarshalAs(UnmanagedType.U1)] bool bSetValue)
    {
        *(bool*)((nint)siteMgr + 5584) = bSetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsCommand(CSiteMgr* siteMgr, CDevice* pDevice, ENUM_DEV_CMDS eCmd)
    {
        return mpi(pDevice, eCmd);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsCommands45And46(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        // Both commands must be supported. The second query is skipped when the first fails. The
        // methods below follow the same pattern for other command pairs.
        if (mpi(pDevice, ((ENUM_DEV_CMDS)45)) && mpi(pDevice, ((ENUM_DEV_CMDS)46)))
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsCommands32And33(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        if (mpi(pDevice, ((ENUM_DEV_CMDS)32)) && mpi(pDevice, ((ENUM_DEV_CMDS)33)))
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsCommands51And52(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        if (mpi(pDevice, ((ENUM_DEV_CMDS)51)) && mpi(pDevice, ((ENUM_DEV_CMDS)52)))
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsCommand5(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        return mpi(pDevice, ((ENUM_DEV_CMDS)5));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsCommands42And43(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        if (mpi(pDevice, ((ENUM_DEV_CMDS)42)) && mpi(pDevice, ((ENUM_DEV_CMDS)43)))
        {
            return true;
        }
        return false;
    }

    internal static unsafe void SetPartitionNumber(CSiteMgr* siteMgr, int iPartitionNumber)
    {
        *(int*)((nint)siteMgr + 5532) = iPartitionNumber;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsCommand53(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        return mpi(pDevice, ((ENUM_DEV_CMDS)53));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasFlaggedPort(CSiteMgr* siteMgr)
    {
        int hasPort;
        // Any negative index, including the -1 from ResetPortIndices, means no flagged port.
        if (*(int*)((nint)siteMgr + 5572) < 0)
        {
            hasPort = 0;
        }
        else
        {
            hasPort = 1;
        }
        return (byte)hasPort != 0;
    }

    internal static unsafe int GetFlaggedPortIndex(CSiteMgr* siteMgr)
    {
        return *(int*)((nint)siteMgr + 5572);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsCommand64(CSiteMgr* siteMgr, CDevice* pDevice)
    {
        return mpi(pDevice, ((ENUM_DEV_CMDS)64));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSecondFlagSet(CSiteMgr* siteMgr)
    {
        return *(byte*)((nint)siteMgr + 5525) != 0;
    }

    /// <summary>
    /// SetForceNew and IsForceNew share the byte at offset 8968.
    /// </summary>
    internal static unsafe void SetForceNew(CSiteMgr* siteMgr, [MarshalAs(UnmanagedType.U1)] bool bForceNew)
    {
        *(bool*)((nint)siteMgr + 8968) = bForceNew;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsForceNew(CSiteMgr* siteMgr)
    {
        return *(byte*)((nint)siteMgr + 8968) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsThirdFlagSet(CSiteMgr* siteMgr)
    {
        // The flag bytes sit at 5524, 5525 and 5527. Only this third flag has a clearing helper
        // here.
        return *(byte*)((nint)siteMgr + 5527) != 0;
    }

    internal static unsafe void ClearThirdFlag(CSiteMgr* siteMgr)
    {
        *(sbyte*)((nint)siteMgr + 5527) = 0;
    }

    internal static unsafe void SetTimeZone(CSiteMgr* siteMgr, int nTimeZone)
    {
        *(int*)((nint)siteMgr + 9036) = nTimeZone;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_TEXT_DESCRIPTION_EX GetTextDescription(amn* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        return (LorsaNor.ENUM_TEXT_DESCRIPTION_EX)handle.Target;
    }

    [System.Diagnostics.DebuggerStepThrough, System.Security.SecurityCritical]
    internal static unsafe void FreeHandle(amn* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Allocates a new handle that boxes t and writes it into the slot, overwriting whatever the
    /// slot held. The new handle stays allocated until something frees it.
    /// </summary>
    internal static unsafe rq* CreateExtendedDataInfoHandle(rq* root, LorsaNor.ExtendedDataInfoType t)
    {
        IntPtr pointer = (IntPtr)GCHandle.Alloc(t);
        *(int*)root = (int)pointer.ToPointer();
        return root;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_PROBE_TYPE_EX GetProbeType(il* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        return (LorsaNor.ENUM_PROBE_TYPE_EX)handle.Target;
    }

    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(il* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)root = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe il* CopyHandle(il* root, il* other)
    {
        IntPtr sourcePointer = new IntPtr(*(int*)other);
        IntPtr copyPointer;
        GCHandle sourceHandle = (GCHandle)sourcePointer;
        copyPointer = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)root = (int)copyPointer.ToPointer();
        return root;
    }

    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(im* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)root = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe im* CopyHandle(im* root, im* other)
    {
        IntPtr sourcePointer = new IntPtr(*(int*)other);
        IntPtr copyPointer;
        GCHandle sourceHandle = (GCHandle)sourcePointer;
        copyPointer = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)root = (int)copyPointer.ToPointer();
        return root;
    }

    internal static unsafe mo* AssignPortSubtype(mo* root, mo* other)
    {
        IntPtr pointer;
        // The value is read from other and stored as the new target of root's existing handle. The
        // two slots keep separate handles that hold equal values.
        LorsaNor.ENUM_PORT_SUBTYPE value = fva(other);
        pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = (object)value;
        return root;
    }

    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(mo* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)root = 0;
    }

    internal static unsafe of* AssignPartLoggingType(of* root, of* other)
    {
        IntPtr pointer;
        LorsaNor.ENUM_PART_LOGGING_TYPE_EX value = GetPartLoggingType(other);
        pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = (object)value;
        return root;
    }

    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(of* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)root = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe of* CopyHandle(of* root, of* other)
    {
        IntPtr sourcePointer = new IntPtr(*(int*)other);
        IntPtr copyPointer;
        GCHandle sourceHandle = (GCHandle)sourcePointer;
        copyPointer = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)root = (int)copyPointer.ToPointer();
        return root;
    }

    internal static unsafe mp* AssignPartRecordingMode(mp* root, mp* other)
    {
        IntPtr pointer;
        LorsaNor.ENUM_PART_RECORDING_MODE_EX value = hvw(other);
        pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = (object)value;
        return root;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe mp* CopyHandle(mp* root, mp* other)
    {
        IntPtr sourcePointer = new IntPtr(*(int*)other);
        IntPtr copyPointer;
        GCHandle sourceHandle = (GCHandle)sourcePointer;
        copyPointer = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)root = (int)copyPointer.ToPointer();
        return root;
    }

    internal static unsafe ml* AssignPortType(ml* root, ml* other)
    {
        IntPtr pointer;
        LorsaNor.ENUM_PORT_TYPE value = fvc(other);
        pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = (object)value;
        return root;
    }

    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ml* AssignPortType(ml* root, LorsaNor.ENUM_PORT_TYPE t)
    {
        // Replaces the target of the handle already in root. No handle is allocated or freed.
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = (object)t;
        return root;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_CONDUCTIVITY_UNITS_EX GetConductivityUnits(mi* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        return (LorsaNor.ENUM_CONDUCTIVITY_UNITS_EX)handle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_DISSOLVED_OXYGEN_UNITS_EX GetDissolvedOxygenUnits(mh* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        return (LorsaNor.ENUM_DISSOLVED_OXYGEN_UNITS_EX)handle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_PART_LOGGING_TYPE_EX GetPartLoggingType(of* root)
    {
        IntPtr pointer = new IntPtr(*(int*)root);
        GCHandle handle = (GCHandle)pointer;
        return (LorsaNor.ENUM_PART_LOGGING_TYPE_EX)handle.Target;
    }

    internal static unsafe void SerializeArray(amp* array, CArchive* archive)
    {
        // Bit 0 of the archive field at offset 24 selects the direction. When it is clear, the
        // element count at offset 8 is written. When it is set, the count is read first and kxi
        // resizes the array to it.
        if (((uint)(*(int*)((nint)archive + 24)) & 1u) == 0)
        {
            lfx(archive, (uint)(*(int*)((nint)array + 8)));
        }
        else
        {
            uint size = lfw(archive);
            kxi(array, (int)size, -1);
        }
        // This runs after the resize, so on the reading side the data pointer at offset 4 and the
        // count at offset 8 already describe the resized array.
        gdn(archive, *(int*)((nint)array + 4), *(int*)((nint)array + 8));
    }

    internal static unsafe void RemoveAllNodes(amo* list)
    {
        amo.CNode* node = (amo.CNode*)*(int*)((nint)list + 4);
        if (node != null)
        {
            do
            {
                node = (amo.CNode*)*(int*)node;
            } while (node != null);
        }
        *(int*)((nint)list + 12) = 0;
        *(int*)((nint)list + 16) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 4) = 0;
        lqw(*(int*)((nint)list + 20));
        *(int*)((nint)list + 20) = 0;
    }

    internal static unsafe void delete(void* A_0, void* A_1, ac.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Allocates 72 bytes and constructs a site parameter in them. A null allocation yields null.
    /// If construction throws, the finally block frees the raw memory through the unwind helper.
    /// The constructed flag keeps a successful object from being freed.
    /// </summary>
    internal static unsafe CObject* CreateSiteParam()
    {
        CSiteParam* memory = (CSiteParam*)@new(72u);
        bool constructed = false;
        CSiteParam* result;
        try
        {
            if (memory != null)
            {
                result = kxq(memory);
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&fly), (void*)memory);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetSiteParamRuntimeClass()
    {
        return lew();
    }

    internal static unsafe CObject* CreateSiteSerialisation()
    {
        // Same pattern as CreateSiteParam, with a 156-byte object and kya as the constructor.
        CSiteSerialisation* memory = (CSiteSerialisation*)@new(156u);
        bool constructed = false;
        CSiteSerialisation* result;
        try
        {
            if (memory != null)
            {
                result = kya(memory);
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&fly), (void*)memory);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetSiteSerialisationRuntimeClass()
    {
        return lew();
    }

    /// <summary>
    /// Copies nCount raw 72-byte records to or from the archive, using bit 0 at offset 24 to choose
    /// the direction as SerializeArray does. A zero count does no I/O. A nonzero count with null
    /// elements throws first.
    /// </summary>
    internal static unsafe void SerializeSiteParams(CArchive* ar, CSiteParam* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if (((uint)(*(int*)((nint)ar + 24)) & 1u) == 0)
        {
            uint remaining = (uint)nCount;
            CSiteParam* current = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    int chunk;
                    // The chunk limit keeps each byte count below 2^31: 29,826,161 × 72 =
                    // 2,147,483,592. Example: 30,000,000 records go as 29,826,161 and then
                    // 173,839.
                    if (remaining >= 29826161u)
                    {
                        chunk = 29826161;
                    }
                    else
                    {
                        chunk = (int)remaining;
                    }
                    uint count = (uint)chunk;
                    uint bytes = count * 72u;
                    lfu(ar, (void*)current, bytes);
                    remaining = remaining - count;
                    // The pointer moves forward by the bytes just handled, so the next chunk
                    // starts right after them.
                    current = (CSiteParam*)((int)bytes + (nint)current);
                } while (remaining > 0u);
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            CSiteParam* current = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    int chunk;
                    if (remaining >= 29826161u)
                    {
                        chunk = 29826161;
                    }
                    else
                    {
                        chunk = (int)remaining;
                    }
                    uint count = (uint)chunk;
                    uint bytes = count * 72u;
                    // A short read ends loading with an archive exception. The break only matters
                    // if that call returns.
                    if (lft(ar, (void*)current, bytes) != bytes)
                    {
                        AfxThrowArchiveException(3, 0);
                        break;
                    }
                    remaining = remaining - count;
                    current = (CSiteParam*)((int)bytes + (nint)current);
                } while (remaining > 0u);
            }
        }
    }

    internal static unsafe void vSetCase(ATL.di* strIn, ENUM_CASE eCase)
    {
        // Case 1 goes to ldy and case 2 to mye. Any other value leaves the string unchanged.
        if (eCase == ((ENUM_CASE)1))
        {
            ldy(strIn);
        }
        else if (eCase == ((ENUM_CASE)2))
        {
            mye(strIn);
        }
    }

    /// <summary>
    /// Compares dotted version strings and returns true when lhs is at least rhs. The first two
    /// parts are compared as integers. If either string has no '.', the result is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsVersionAtLeast(ATL.di* lhs, ATL.di* rhs)
    {
        // lhg's result is used as the character index of a '.'. A negative value means there is
        // none.
        int lhsDot = lhg(lhs, '.', 0);
        if (lhsDot >= 0)
        {
            char* lhsText = leq((ATL.dv*)lhs);
            // _wtoi reads leading digits and stops at the first non-digit, so "10.4" gives 10
            // here.
            int lhsMajor = _wtoi(lhsText);
            int rhsDot = lhg(rhs, '.', 0);
            if (rhsDot >= 0)
            {
                char* rhsText = leq((ATL.dv*)rhs);
                int rhsMajor = _wtoi(rhsText);
                if (lhsMajor > rhsMajor)
                {
                    return true;
                }
                if (lhsMajor == rhsMajor)
                {
                    // Each character is 2 bytes, so dot * 2 + 2 points just past the dot. Example:
                    // "2.10" against "2.9" gives 10 > 9, so the result is true.
                    int lhsMinor = _wtoi((char*)(lhsDot * 2 + (nint)lhsText + 2));
                    int rhsMinor = _wtoi((char*)(rhsDot * 2 + (nint)rhsText + 2));
                    if (lhsMinor > rhsMinor)
                    {
                        return true;
                    }
                    if (lhsMinor == rhsMinor)
                    {
                        int lhsSecondDot = lhg(lhs, '.', lhsDot + 1);
                        int rhsSecondDot = lhg(rhs, '.', rhsDot + 1);
                        // When the minor parts tie, a third part on lhs alone counts as newer
                        // ("1.2.3" vs "1.2" is true). A third part on rhs alone makes lhs older
                        // ("1.2" vs "1.2.3" is false). With both present, the third parts are
                        // compared numerically.
                        if (lhsSecondDot >= 0)
                        {
                            if (rhsSecondDot < 0)
                            {
                                return true;
                            }
                            return _wtoi((char*)(lhsSecondDot * 2 + (nint)lhsText + 2)) >= _wtoi((char*)(rhsSecondDot * 2 + (nint)rhsText + 2));
                        }
                        // Reached only when lhs has no third part. The result is true just when
                        // rhs has none either, for example "1.2" vs "1.2".
                        return lhsSecondDot == -1 && rhsSecondDot == -1;
                    }
                }
            }
        }
        return false;
    }

    internal static unsafe AFX_MSGMAP* TitleTipGetMessageMap(CTitleTip* titleTip)
    {
        return kzi();
    }

    internal static unsafe int DestroyTitleTip(CTitleTip* titleTip)
    {
        *(int*)((nint)titleTip + 172) = 0;
        return lwf((CWnd*)titleTip);
    }

    /// <summary>
    /// Does nothing unless the window handle at offset 32 names an existing window. A null titleTip
    /// gives handle 0, which fails that check.
    /// </summary>
    internal static unsafe void HideTitleTip(CTitleTip* titleTip)
    {
        int windowHandle;
        if (titleTip == null)
        {
            windowHandle = 0;
        }
        else
        {
            windowHandle = *(int*)((nint)titleTip + 32);
        }
        if (IsWindow(windowHandle) != 0)
        {
            HWND__* ownHandle;
            CWnd* captureWindow = lwb(GetCapture());
            int captureHandle;
            if (captureWindow == null)
            {
                captureHandle = 0;
            }
            else
            {
                captureHandle = *(int*)((nint)captureWindow + 32);
            }
            if (titleTip == null)
            {
                ownHandle = null;
            }
            else
            {
                ownHandle = (HWND__*)*(int*)((nint)titleTip + 32);
            }
            // Mouse capture is released only when this window holds it, so capture held by another
            // window is left alone.
            if ((nint)(nuint)(uint)captureHandle == (nint)ownHandle)
            {
                ReleaseCapture();
            }
            // lkj is called with 0 on this window, whether or not capture was released.
            lkj((CWnd*)titleTip, 0);
        }
    }

    internal static unsafe CWnd* GetWindowFromPoint(tagPOINT point)
    {
        return lwb(WindowFromPoint(point));
    }

    internal static unsafe void ConvertClientToScreen(CWnd* window, tagPOINT* lpPoint)
    {
        // Uses the window handle at offset 32. The point is converted in place.
        ClientToScreen(*(int*)((nint)window + 32), lpPoint);
    }

    internal static unsafe void SetSiteInfo(CWirelessInitDlg* dialog, ATL.di* strSiteName, [MarshalAs(UnmanagedType.U1)] bool bIsOmegaSite)
    {
        // The site name is assigned into the string member at offset 200 through lef. The flag is
        // stored in the byte at offset 204.
        lef((ATL.di*)((nint)dialog + 200), strSiteName);
        *(bool*)((nint)dialog + 204) = bIsOmegaSite;
    }
}
