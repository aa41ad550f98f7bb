/*
 * Holds the low-level container, archive and parser helpers for Module1, all working on raw memory
 * at fixed byte offsets. The SerializeElements overloads move whole element arrays through a
 * CArchive in bounded chunks, and SerializeQuanArray settles the element count before it calls
 * them. The EraseSubtree, CreateHeadNode, AllocateNodes, FreeNode and ReleaseNodeStorage overloads
 * build and tear down linked node trees, while DestroyElements, ReleaseStorage and the handle
 * helpers clean up vectors and dialogs. The CParser helpers share one object: an operator stack
 * and an output stack with parallel token strings, plus a position, a length and an error code
 * that GetFirstToken resets.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
internal partial class Module1
{
	internal unsafe static void SerializeElements(CArchive* ar, CDataStoreSysProc** pElements, int nCount)
	{
		// A null buffer is only rejected when there is something to transfer; nCount 0 with a null
		// pointer passes through and both loops run zero times.
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		uint remaining = (uint)nCount;
		CDataStoreSysProc** current = pElements;
		// Bit 0 of the int at offset 24 of the archive picks the branch: when it is clear, chunks
		// go to lfu; when it is set, they go to lft, whose return is checked.
		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			while (remaining > 0u)
			{
				// 536870911 elements times 4 bytes is 2147483644, so each chunk's byte count stays
				// below 2^31 and the (int) cast on the pointer step does not go negative. For
				// example, nCount 5 gives one pass with chunk 5 and bytes 20.
				uint chunk = remaining >= 536870911u ? 536870911u : remaining;
				uint bytes = chunk * 4u;
				lfu(ar, current, bytes);
				remaining -= chunk;
				current = (CDataStoreSysProc**)((int)bytes + (nint)current);
			}
		}
		else
		{
			while (remaining > 0u)
			{
				uint chunk = remaining >= 536870911u ? 536870911u : remaining;
				uint bytes = chunk * 4u;
				// A short return from lft means the archive supplied fewer bytes than requested,
				// so the loop stops and error code 3 is raised.
				if (lft(ar, current, bytes) != bytes)
				{
					AfxThrowArchiveException(3, 0);
					break;
				}
				remaining -= chunk;
				current = (CDataStoreSysProc**)((int)bytes + (nint)current);
			}
		}
	}
	internal unsafe static void SerializeElements(CArchive* ar, bool* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		uint remaining = (uint)nCount;
		bool* current = pElements;
		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			while (remaining > 0u)
			{
				// Each bool is one byte, so the chunk is itself the byte count, capped at
				// 2147483647 bytes per call.
				uint chunk = remaining >= 2147483647u ? 2147483647u : remaining;
				lfu(ar, current, chunk);
				remaining -= chunk;
				current = (bool*)((int)chunk + (nint)current);
			}
		}
		else
		{
			while (remaining > 0u)
			{
				uint chunk = remaining >= 2147483647u ? 2147483647u : remaining;
				if (lft(ar, current, chunk) != chunk)
				{
					AfxThrowArchiveException(3, 0);
					break;
				}
				remaining -= chunk;
				current = (bool*)((int)chunk + (nint)current);
			}
		}
	}
	internal unsafe static void EraseSubtree(std.adt* tree, std.aeg* allocator, std.ads* node)
	{
		// Recurses into the subtree at offset 8 but walks the pointer at offset 0 in the loop, so
		// the recursion depth grows along only one side. The loop stops at any node whose byte at
		// offset 13 is nonzero, which is how a head node from CreateHeadNode is marked.
		while (*(sbyte*)((nint)node + 13) == 0)
		{
			EraseSubtree(tree, allocator, (std.ads*)(*(int*)((nint)node + 8)));
			std.ads* erased = node;
			node = (std.ads*)(*(int*)node);
			// Each node of this tree is 16 bytes, and the size passed to delete must match that
			// node size.
			delete(erased, 16u);
		}
	}
	internal unsafe static void EraseSubtree(std.adv* tree, std.ael* allocator, std.adu* node)
	{
		while (*(sbyte*)((nint)node + 13) == 0)
		{
			EraseSubtree(tree, allocator, (std.adu*)(*(int*)((nint)node + 8)));
			std.adu* erased = node;
			node = (std.adu*)(*(int*)node);
			// FreeNode cleans up the value stored inside the node before releasing it, unlike the
			// 16-byte overload above.
			FreeNode(allocator, erased);
		}
	}
	internal unsafe static void EraseSubtree(std.adx* tree, std.aem* allocator, std.adw* node)
	{
		while (*(sbyte*)((nint)node + 13) == 0)
		{
			EraseSubtree(tree, allocator, (std.adw*)(*(int*)((nint)node + 8)));
			std.adw* erased = node;
			node = (std.adw*)(*(int*)node);
			FreeNode(allocator, erased);
		}
	}
	internal unsafe static void EraseSubtree(std.adz* tree, std.aeq* allocator, std.ady* node)
	{
		while (*(sbyte*)((nint)node + 13) == 0)
		{
			EraseSubtree(tree, allocator, (std.ady*)(*(int*)((nint)node + 8)));
			std.ady* erased = node;
			node = (std.ady*)(*(int*)node);
			FreeNode(allocator, erased);
		}
	}
	internal unsafe static void EraseSubtree(std.aeb* tree, std.aer* allocator, std.aea* node)
	{
		while (*(sbyte*)((nint)node + 13) == 0)
		{
			EraseSubtree(tree, allocator, (std.aea*)(*(int*)((nint)node + 8)));
			std.aea* erased = node;
			node = (std.aea*)(*(int*)node);
			// These nodes are 24 bytes and hold nothing that needs cleanup before release.
			delete(erased, 24u);
		}
	}
	internal unsafe static ushort** CopyPointers(ushort** first, ushort** last, ushort** dest)
	{
		// The span is measured in bytes, not elements, so it can go straight to memmove; memmove
		// copes with overlapping ranges. The return value points one past the last byte written in
		// dest.
		uint num = (uint)(int)((nint)last - (nint)first);
		memmove(dest, first, num);
		return (ushort**)((int)num + (nint)dest);
	}
	internal unsafe static void DestroyElements(std.agw* vector)
	{
		COmegaSiteMgr.ProxiedDevice* ptr;
		// The vector's begin is at offset 0 and its end at offset 4. Elements are 20 bytes apart,
		// and only the member at offset 8 of each is cleaned up. Neither the storage nor the end
		// pointer is changed here.
		COmegaSiteMgr.ProxiedDevice* ptr2 = (COmegaSiteMgr.ProxiedDevice*)(*(int*)((nint)vector + 4));
		for (ptr = (COmegaSiteMgr.ProxiedDevice*)(*(int*)vector); ptr != ptr2; ptr = (COmegaSiteMgr.ProxiedDevice*)((nint)ptr + 20))
		{
			jjp((std.adr*)((nint)ptr + 8));
		}
	}
	internal unsafe static void DestroyElements(std.agx* vector)
	{
		COmegaSiteMgr.ProxySysProcEx* ptr;
		COmegaSiteMgr.ProxySysProcEx* ptr2 = (COmegaSiteMgr.ProxySysProcEx*)(*(int*)((nint)vector + 4));
		// Elements are 96 bytes wide, and jqx receives each whole element with 0.
		for (ptr = (COmegaSiteMgr.ProxySysProcEx*)(*(int*)vector); ptr != ptr2; ptr = (COmegaSiteMgr.ProxySysProcEx*)((nint)ptr + 96))
		{
			jqx(ptr, 0u);
		}
	}
	internal unsafe static void DestroyElements(std.agy* vector)
	{
		CModbusParameters* ptr;
		CModbusParameters* ptr2 = (CModbusParameters*)(*(int*)((nint)vector + 4));
		// Elements are 16 bytes wide, and mex receives each element in turn.
		for (ptr = (CModbusParameters*)(*(int*)vector); ptr != ptr2; ptr = (CModbusParameters*)((nint)ptr + 16))
		{
			mex(ptr);
		}
	}
	internal unsafe static void ReleaseStorage(std.agz* vector)
	{
		// Both the agz and ahb overloads reuse the aha layout, which keeps its storage pointer at
		// offset 4.
		ReleaseStorage((std.aha*)vector);
	}
	internal unsafe static void ReleaseStorage(std.ahb* vector)
	{
		ReleaseStorage((std.aha*)vector);
	}
	internal unsafe static void ReleaseStorage(std.aha* vector)
	{
		// A zero pointer means no storage was ever allocated, so there is nothing to delete.
		uint storage = (uint)(*(int*)((nint)vector + 4));
		if (storage != 0u)
		{
			delete((void*)storage, 16u);
		}
	}
	internal unsafe static void AllocateCapacity(std.oc* vector, uint newCapacity)
	{
		// All three slots are set from one allocation: first and last both start at the buffer,
		// and the capacity end lies newCapacity * 24 bytes further on. For example, newCapacity 10
		// puts the end 240 bytes after the start.
		CSysProcInfo* ptr = igi((std.op*)vector, newCapacity);
		*(int*)vector = (int)ptr;
		*(int*)((nint)vector + 4) = (int)ptr;
		*(int*)((nint)vector + 8) = (int)((int)newCapacity * 24 + (nint)ptr);
	}
	internal unsafe static void FreeNode(std.ael* allocator, std.adu* node)
	{
		// The stored value begins 16 bytes into the node, and the device inside it begins 4 bytes
		// further on. Its member at offset 8 is cleaned up with jjp, the same call DestroyElements
		// uses, before the 40-byte node is deleted.
		std.ade* value = (std.ade*)((nint)node + 16);
		COmegaSiteMgr.ProxiedDevice* device = (COmegaSiteMgr.ProxiedDevice*)((nint)value + 4);
		jjp((std.adr*)((nint)device + 8));
		delete(node, 40u);
	}
	internal unsafe static void FreeNode(std.aem* allocator, std.adw* node)
	{
		// Cleans up the 80-byte node's value at offset 16 with jqy, then deletes the node.
		jqy((std.acz*)((nint)node + 16), 0u);
		delete(node, 80u);
	}
	internal unsafe static void FreeNode(std.aeq* allocator, std.ady* node)
	{
		// Cleans up the value member with jdg before deleting the 60-byte node.
		std.adi* value = (std.adi*)((nint)node + 16);
		jdg((COmegaSiteMgr.RescanSysProInfo*)((nint)value + 4));
		delete(node, 60u);
	}
	internal unsafe static ushort** MovePointers(ushort** first, ushort** last, ushort** dest)
	{
		uint num = (uint)(int)((nint)last - (nint)first);
		memmove(dest, first, num);
		return (ushort**)((int)num + (nint)dest);
	}
	internal unsafe static void PushBackProxiedDevice(std.agw* vector, COmegaSiteMgr.ProxiedDevice* device)
	{
		// Builds the new element in place at the current end slot, so room for one more 20-byte
		// element must already exist. The 4-byte and 2-byte fields are copied and the member at
		// offset 8 is moved; the end pointer is advanced only after the element is fully built.
		COmegaSiteMgr.ProxiedDevice* ptr = (COmegaSiteMgr.ProxiedDevice*)(*(int*)((nint)vector + 4));
		*(int*)ptr = *(int*)device;
		*(ushort*)((nint)ptr + 4) = *(ushort*)((nint)device + 4);
		MoveConstruct((std.adr*)((nint)ptr + 8), (std.adr*)((nint)device + 8));
		*(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 20;
	}
	/// <summary>
	/// Takes over all three words of the source and then zeroes them, so only the target owns
	/// whatever they point to and cleaning up the source afterwards releases nothing.
	/// </summary>
	internal unsafe static std.adr* MoveConstruct(std.adr* target, std.adr* source)
	{
		*(int*)target = *(int*)source;
		*(int*)((nint)target + 4) = *(int*)((nint)source + 4);
		*(int*)((nint)target + 8) = *(int*)((nint)source + 8);
		*(int*)source = 0;
		*(int*)((nint)source + 4) = 0;
		*(int*)((nint)source + 8) = 0;
		return target;
	}
	internal unsafe static ATL.di* GetStringAt(CStringList* list, __POSITION* position)
	{
		// A null position is rejected before any access. Otherwise the string is read in place, 8
		// bytes into the position node, without walking the list.
		if (position == null)
		{
			AfxThrowInvalidArgException();
		}
		return (ATL.di*)((nint)position + 8);
	}
	internal unsafe static void RemoveAll(CPtrArray* array)
	{
		mla(array, 0, -1);
	}
	internal unsafe static void RemoveAll(CStringArray* array)
	{
		mlf(array, 0, -1);
	}
	internal unsafe static void delete(void* ptr, void* context, ag.__clr_placement_new_t placement)
	{
	}
	internal unsafe static void ReleaseDialogHandle(OmegaConnectionDialog* dialog)
	{
		// The dialog holds its handle holder at offset 4, and the handle is the word 4 bytes into
		// that holder, hence offset 4 + 4. A zero handle is skipped.
		uint handle = (uint)(*(int*)((nint)dialog + 4 + 4));
		if (handle != 0u)
		{
			fnc(handle);
		}
	}
	internal unsafe static OmegaConnectionDialog* CopyAssign(OmegaConnectionDialog* target, OmegaConnectionDialog* source)
	{
		// Copying and moving both act only on the handle holder at offset 4, through nex and jsp
		// respectively.
		nex((std.ahf*)((nint)target + 4), (std.ahf*)((nint)source + 4));
		return target;
	}
	internal unsafe static OmegaConnectionDialog* MoveAssign(OmegaConnectionDialog* target, OmegaConnectionDialog* source)
	{
		jsp((std.ahf*)((nint)target + 4), (std.ahf*)((nint)source + 4));
		return target;
	}
	internal unsafe static void ReleaseHandle(std.ahf* holder)
	{
		// Uses the same holder layout as ReleaseDialogHandle: the handle at offset 4, with zero
		// meaning none is held.
		uint handle = (uint)(*(int*)((nint)holder + 4));
		if (handle != 0u)
		{
			fnc(handle);
		}
	}
	internal unsafe static void Destroy(std.ahg* value)
	{
	}
	internal unsafe static void ReleaseDialogHandle(OmegaInterrogateDialog* dialog)
	{
		uint handle = (uint)(*(int*)((nint)dialog + 4 + 4));
		if (handle != 0u)
		{
			fnc(handle);
		}
	}
	internal unsafe static OmegaInterrogateDialog* CopyAssign(OmegaInterrogateDialog* target, OmegaInterrogateDialog* source)
	{
		nfa((std.ahi*)((nint)target + 4), (std.ahi*)((nint)source + 4));
		return target;
	}
	internal unsafe static OmegaInterrogateDialog* MoveAssign(OmegaInterrogateDialog* target, OmegaInterrogateDialog* source)
	{
		jtj((std.ahi*)((nint)target + 4), (std.ahi*)((nint)source + 4));
		return target;
	}
	internal unsafe static void ReleaseHandle(std.ahi* holder)
	{
		uint handle = (uint)(*(int*)((nint)holder + 4));
		if (handle != 0u)
		{
			fnc(handle);
		}
	}
	internal unsafe static void Destroy(std.ahj* value)
	{
	}
	internal unsafe static COmegaLogicCondition* CopyAssign(COmegaLogicCondition* target, COmegaLogicCondition* source)
	{
		return target;
	}
	internal unsafe static void SetOmegaEquation(COmegaLogicEquationData* equation, ATL.di* strEquation)
	{
		lef((ATL.di*)((nint)equation + 4), strEquation);
	}
	internal unsafe static int GetConditionCount(COmegaLogicEquationData* equation)
	{
		// The count here is fixed at 8, which matches the index range that IsValidConditionIndex
		// accepts.
		return 8;
	}
	internal unsafe static COmegaLogicEquationData* CopyAssign(COmegaLogicEquationData* target, COmegaLogicEquationData* cSourceEquation)
	{
		return target;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsValidConditionIndex(COmegaLogicEquationData* equation, int iIndex)
	{
		// Casting to uint turns negative indices into very large values, so a single compare
		// covers 0..7. For example, -1 becomes 4294967295 and fails, while 7 passes.
		return (uint)iIndex <= 7u;
	}
	internal unsafe static COmegaLogicCondition* Construct(COmegaLogicCondition* condition)
	{
		return condition;
	}
	internal unsafe static void Destroy(COmegaLogicCondition* condition)
	{
	}
	internal unsafe static OmegaSiteApplyDialog* CopyAssign(OmegaSiteApplyDialog* target, OmegaSiteApplyDialog* source)
	{
		// Assignment copies only the handle holder at offset 4, through nfb.
		nfb((std.ahl*)((nint)target + 4), (std.ahl*)((nint)source + 4));
		return target;
	}
	internal unsafe static void ReleaseHandle(std.ahl* holder)
	{
		uint handle = (uint)(*(int*)((nint)holder + 4));
		if (handle != 0u)
		{
			fnc(handle);
		}
	}
	internal unsafe static void Destroy(std.ahm* value)
	{
	}
	internal unsafe static void Tidy(std.ahv* container)
	{
		// Passes the same container pointer under both of its layouts, as the first two arguments
		// of jxk.
		jxk((std.aij*)container, (std.aim*)container);
	}
	internal unsafe static void Tidy(std.ahw* container)
	{
		jxh((std.aih*)container, (std.ail*)container);
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeGcRoot(ahy* root)
	{
		// The slot holds the GCHandle as an int. Freeing it and then zeroing the slot means a zero
		// slot marks a released root.
		GCHandle gCHandle = (GCHandle)(new IntPtr(*(int*)root));
		gCHandle.Free();
		*(int*)root = 0;
	}
	[SpecialName]
	internal unsafe static ahy* CopyGcRoot(ahy* target, ahy* r)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*(int*)r));
		// Allocates a fresh handle to the same managed object instead of sharing r's handle. Each
		// root therefore owns its own handle and must be freed on its own.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)target = (int)intPtr.ToPointer();
		return target;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeGcRoot(ahx* root)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*(int*)root));
		gCHandle.Free();
		*(int*)root = 0;
	}
	[SpecialName]
	internal unsafe static ahx* CopyGcRoot(ahx* target, ahx* r)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*(int*)r));
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)target = (int)intPtr.ToPointer();
		return target;
	}
	internal unsafe static std.ahs* InitIterator(std.ahs* iterator, std.aii* _Pnode, std.aij* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}
	internal unsafe static void ClearTree(std.aif* tree)
	{
		// Erases everything hanging off the head's pointer at offset 4. It then points all three
		// of the head's links back at the head and sets the count at offset 4 of the tree to 0,
		// leaving an empty tree that can be reused.
		std.aii* ptr = (std.aii*)(*(int*)tree);
		EraseSubtree((std.aij*)tree, (std.aim*)tree, (std.aii*)(*(int*)((nint)ptr + 4)));
		*(int*)((nint)ptr + 4) = (int)ptr;
		*(int*)ptr = (int)ptr;
		*(int*)((nint)ptr + 8) = (int)ptr;
		*(int*)((nint)tree + 4) = 0;
	}
	internal unsafe static void SerializeQuanArray(ain* array, CArchive* ar)
	{
		// Uses the same bit-0 test as SerializeElements: when the bit is clear, the count at
		// offset 8 is passed to lfx; otherwise lfw supplies a count, which goes to jyc.
		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			lfx(ar, (uint)(*(int*)((nint)array + 8)));
		}
		else
		{
			uint count = lfw(ar);
			jyc(array, (int)count, -1);
		}
		// The buffer pointer at offset 4 and the count at offset 8 are read only after jyc has
		// run, so the element pass sees whatever jyc left there.
		SerializeElements(ar, (CElnonoQuanData*)(*(int*)((nint)array + 4)), *(int*)((nint)array + 8));
	}
	internal unsafe static std.aig* CreateHeadNode(std.ail* allocator)
	{
		// The head links to itself through all three pointers and sets bytes 12 and 13 to 1. Byte
		// 13 is the flag EraseSubtree stops at, so an empty tree's erase returns at once.
		std.aig* ptr = AllocateNodes(allocator, 1u);
		*(int*)ptr = (int)ptr;
		*(int*)((nint)ptr + 4) = (int)ptr;
		*(int*)((nint)ptr + 8) = (int)ptr;
		*(sbyte*)((nint)ptr + 12) = 1;
		*(sbyte*)((nint)ptr + 13) = 1;
		return ptr;
	}
	internal unsafe static std.aii* CreateHeadNode(std.aim* allocator)
	{
		std.aii* ptr = AllocateNodes(allocator, 1u);
		*(int*)ptr = (int)ptr;
		*(int*)((nint)ptr + 4) = (int)ptr;
		*(int*)((nint)ptr + 8) = (int)ptr;
		*(sbyte*)((nint)ptr + 12) = 1;
		*(sbyte*)((nint)ptr + 13) = 1;
		return ptr;
	}
	internal unsafe static void EraseSubtree(std.aij* tree, std.aim* allocator, std.aii* node)
	{
		while (*(sbyte*)((nint)node + 13) == 0)
		{
			EraseSubtree(tree, allocator, (std.aii*)(*(int*)((nint)node + 8)));
			std.aii* erased = node;
			node = (std.aii*)(*(int*)node);
			delete(erased, 32u);
		}
	}
	internal unsafe static void ReleaseNodeStorage(std.aiq* container)
	{
		ReleaseNodeStorage((std.air*)container);
	}
	internal unsafe static void ReleaseNodeStorage(std.ais* container)
	{
		ReleaseNodeStorage((std.ait*)container);
	}
	internal unsafe static std.aig* AllocateNodes(std.ail* allocator, uint _Count)
	{
		// Nodes are 32 bytes: 134217727 * 32 is 4294967264, which still fits in a uint, but one
		// more node would wrap to 0. Larger counts are sent to fjq before the multiply.
		if (_Count > 134217727u)
		{
			fjq();
		}
		uint size = _Count * 32u;
		void* result;
		// Requests of 4096 bytes or more go through fkq, smaller nonzero ones through @new, and a
		// zero count yields null. For example, one node is 32 bytes and goes to @new.
		if (size >= 4096u)
		{
			result = fkq(size);
		}
		else if (size != 0u)
		{
			result = @new(size);
		}
		else
		{
			result = null;
		}
		return (std.aig*)result;
	}
	internal unsafe static std.aii* AllocateNodes(std.aim* allocator, uint _Count)
	{
		if (_Count > 134217727u)
		{
			fjq();
		}
		uint size = _Count * 32u;
		void* result;
		if (size >= 4096u)
		{
			result = fkq(size);
		}
		else if (size != 0u)
		{
			result = @new(size);
		}
		else
		{
			result = null;
		}
		return (std.aii*)result;
	}
	internal unsafe static void ReleaseNodeStorage(std.aiu* container)
	{
		ReleaseNodeStorage((std.air*)container);
	}
	internal unsafe static void ReleaseNodeStorage(std.aiv* container)
	{
		ReleaseNodeStorage((std.ait*)container);
	}
	internal unsafe static void ReleaseNodeStorage(std.air* container)
	{
		// The storage pointer sits at offset 4; it is deleted as a 32-byte block only when it is
		// nonzero.
		uint storage = (uint)(*(int*)((nint)container + 4));
		if (storage != 0u)
		{
			delete((void*)storage, 32u);
		}
	}
	internal unsafe static void ReleaseNodeStorage(std.ait* container)
	{
		uint storage = (uint)(*(int*)((nint)container + 4));
		if (storage != 0u)
		{
			delete((void*)storage, 32u);
		}
	}
	internal unsafe static void SerializeElements(CArchive* ar, CElnonoQuanData* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		uint remaining = (uint)nCount;
		CElnonoQuanData* current = pElements;
		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			while (remaining > 0u)
			{
				// 67108863 elements times 32 bytes is 2147483616, the largest multiple of 32 that
				// stays below 2^31.
				uint chunk = remaining >= 67108863u ? 67108863u : remaining;
				uint bytes = chunk * 32u;
				lfu(ar, current, bytes);
				remaining -= chunk;
				current = (CElnonoQuanData*)((int)bytes + (nint)current);
			}
		}
		else
		{
			while (remaining > 0u)
			{
				uint chunk = remaining >= 67108863u ? 67108863u : remaining;
				uint bytes = chunk * 32u;
				if (lft(ar, current, bytes) != bytes)
				{
					AfxThrowArchiveException(3, 0);
					break;
				}
				remaining -= chunk;
				current = (CElnonoQuanData*)((int)bytes + (nint)current);
			}
		}
	}
	internal unsafe static void EraseSubtree(std.aih* tree, std.ail* allocator, std.aig* node)
	{
		while (*(sbyte*)((nint)node + 13) == 0)
		{
			EraseSubtree(tree, allocator, (std.aig*)(*(int*)((nint)node + 8)));
			std.aig* erased = node;
			node = (std.aig*)(*(int*)node);
			delete(erased, 32u);
		}
	}
	internal unsafe static void delete(void* ptr, void* context, n.__clr_placement_new_t placement)
	{
	}
	internal unsafe static int GetParsePosition(CParser* parser)
	{
		// A nonzero byte at offset 20 makes the position report -1 whatever the stored values are.
		if (*(byte*)((nint)parser + 20) != 0)
		{
			return -1;
		}
		int position = *(int*)((nint)parser + 8);
		int length = *(int*)((nint)parser + 28);
		int result;
		// Clamps the position at offset 8 to the length at offset 28, so a scan that ran past the
		// end reports the end. For example, position 12 with length 10 returns 10.
		if (position > length)
		{
			result = length;
		}
		else
		{
			result = position;
		}
		return result;
	}
	internal unsafe static ENUM_PARSER_ERROR GetParserError(CParser* parser)
	{
		return (ENUM_PARSER_ERROR)(*(int*)((nint)parser + 24));
	}
	internal unsafe static ENUM_TOKEN_TYPE GetFirstToken(CParser* parser, ATL.di* strStringToParse, ATL.di* strTokenFound)
	{
		// The input is copied into the parser's own string at offset 4 and passed to ldy. The ints
		// at offsets 8 and 12 are then zeroed, so GetParsePosition reports 0 until jyv advances
		// it.
		ATL.di* source = (ATL.di*)((nint)parser + 4);
		lef(source, strStringToParse);
		ldy(source);
		*(int*)((nint)parser + 8) = 0;
		*(int*)((nint)parser + 12) = 0;
		lhy((ATL.dv*)((nint)parser + 16));
		return jyv(parser, strTokenFound);
	}
	internal unsafe static ENUM_CHAR_TYPE GetCharType(CParser* parser, sbyte cSingleCharacter)
	{
		// The digit test comes before the eip comparison, so a digit is never reported as the
		// decimal point.
		if (isdigit((int)cSingleCharacter) != 0)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_DIGIT;
		}
		if (cSingleCharacter == eip)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_DECIMAL_POINT;
		}
		if (isupper((int)cSingleCharacter) != 0 || islower((int)cSingleCharacter) != 0)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_ALPHA;
		}
		// The remaining checks compare ASCII codes: 40 '(', 41 ')', 43 '+', 45 '-', 42 '*', 47
		// '/', 94 '^', 32 space, 9 tab and 124 '|'. Any other character is UNKNOWN.
		if (cSingleCharacter == 40)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_LEFT_PAREN;
		}
		if (cSingleCharacter == 41)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_RIGHT_PAREN;
		}
		if (cSingleCharacter == 43)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_PLUS;
		}
		if (cSingleCharacter == 45)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_MINUS;
		}
		if (cSingleCharacter == 42)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_MULTIPLY;
		}
		if (cSingleCharacter == 47)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_DIVIDE;
		}
		if (cSingleCharacter == 94)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_POWER;
		}
		if (cSingleCharacter == 32 || cSingleCharacter == 9)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_WHITESPACE;
		}
		if (cSingleCharacter == 124)
		{
			return ENUM_CHAR_TYPE.CHAR_TYPE_OR;
		}
		return ENUM_CHAR_TYPE.CHAR_TYPE_UNKNOWN;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsSimpleOutput(CParser* parser)
	{
		// True only when the output stack holds exactly two entries (top index 1), with token
		// value 2 at the bottom and token value 1 above it.
		return *(int*)((nint)parser + 1316) == 1 && *(int*)((nint)parser + 288) == 2 && *(int*)((nint)parser + 292) == 1;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PushOperator(CParser* parser, ENUM_TOKEN_TYPE eToken)
	{
		// The operator stack is an int array at offset 32 whose top index is at offset 1312, with
		// -1 meaning empty. Refusing at 63 limits it to 64 entries, which end exactly at offset
		// 288, where the output stack begins.
		int num = *(int*)((nint)parser + 1312);
		if (num == 63)
		{
			return false;
		}
		int num2 = num + 1;
		*(int*)((nint)parser + 1312) = num2;
		*(int*)(num2 * 4 + (nint)parser + 32) = (int)eToken;
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PopOperator(CParser* parser, ENUM_TOKEN_TYPE* eTop)
	{
		int num = *(int*)((nint)parser + 1312);
		if (num < 0)
		{
			// Returns false instead of reading below the array when the stack is empty.
			return false;
		}
		*(int*)eTop = *(int*)(num * 4 + (nint)parser + 32);
		*(int*)((nint)parser + 1312) = *(int*)((nint)parser + 1312) - 1;
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsOperatorStackEmpty(CParser* parser)
	{
		return *(int*)((nint)parser + 1312) == -1;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PushOutput(CParser* parser, ENUM_TOKEN_TYPE eToken)
	{
		int num = *(int*)((nint)parser + 1316);
		// The output stack starts at offset 288 and its top index is at offset 1316. Refusing at
		// 127 gives 128 entries, which end at offset 800, where the parallel token strings start.
		if (num == 127)
		{
			return false;
		}
		int num2 = num + 1;
		*(int*)((nint)parser + 1316) = num2;
		*(int*)(num2 * 4 + (nint)parser + 288) = (int)eToken;
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PushOutput(CParser* parser, ENUM_TOKEN_TYPE eToken, ATL.di* strToken)
	{
		int num = *(int*)((nint)parser + 1316);
		if (num == 127)
		{
			return false;
		}
		int num2 = num + 1;
		*(int*)((nint)parser + 1316) = num2;
		*(int*)(num2 * 4 + (nint)parser + 288) = (int)eToken;
		// The string slot for index i is at offset 800 + i * 4, so it lines up with token slot 288
		// + i * 4. For example, pushing onto an empty stack fills offsets 288 and 800.
		lef((ATL.di*)(*(int*)((nint)parser + 1316) * 4 + (nint)parser + 800), strToken);
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PopOutput(CParser* parser, ENUM_TOKEN_TYPE* eTop)
	{
		int num = *(int*)((nint)parser + 1316);
		if (num < 0)
		{
			return false;
		}
		*(int*)eTop = *(int*)(num * 4 + (nint)parser + 288);
		*(int*)((nint)parser + 1316) = *(int*)((nint)parser + 1316) - 1;
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsOutputStackEmpty(CParser* parser)
	{
		return *(int*)((nint)parser + 1316) == -1;
	}
	internal unsafe static void ClearStacks(CParser* parser)
	{
		*(int*)((nint)parser + 1316) = -1;
		*(int*)((nint)parser + 1312) = -1;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasPrecedence(CParser* parser, ENUM_TOKEN_TYPE eToken1, ENUM_TOKEN_TYPE eToken2)
	{
		// Power wins whenever it is the first token, even against another power. Multiply and
		// divide as the first token win against anything but power. Plus and minus win only
		// against plus or minus, so HasPrecedence(PLUS, MULTIPLY) is false. Any other first token,
		// such as a parenthesis, returns false.
		if (eToken1 == ENUM_TOKEN_TYPE.TOKEN_TYPE_POWER)
		{
			return true;
		}
		if (eToken2 == ENUM_TOKEN_TYPE.TOKEN_TYPE_POWER)
		{
			return false;
		}
		if (eToken1 == ENUM_TOKEN_TYPE.TOKEN_TYPE_MULTIPLY || eToken1 == ENUM_TOKEN_TYPE.TOKEN_TYPE_DIVIDE)
		{
			return true;
		}
		if (eToken1 == ENUM_TOKEN_TYPE.TOKEN_TYPE_PLUS)
		{
			if (eToken2 == ENUM_TOKEN_TYPE.TOKEN_TYPE_MINUS || eToken2 == ENUM_TOKEN_TYPE.TOKEN_TYPE_PLUS)
			{
				return true;
			}
		}
		else if (eToken1 == ENUM_TOKEN_TYPE.TOKEN_TYPE_MINUS && (eToken2 == ENUM_TOKEN_TYPE.TOKEN_TYPE_MINUS || eToken2 == ENUM_TOKEN_TYPE.TOKEN_TYPE_PLUS))
		{
			return true;
		}
		return false;
	}
	internal unsafe static int GetPrefixedIdIndex(CParser* parser, ATL.di* strID)
	{
		// Subtracting 48, the ASCII code for '0', turns a digit character into its value. When ler
		// does not return 3, the character at index 1 gives 0..9, with 1 as the fallback. When it
		// returns 3, the character at index 2 gives 10..19, with 10 as the fallback; for example,
		// '7' (55) there yields 17.
		if (ler((ATL.dv*)strID) != 3)
		{
			int digit = lhi((ATL.dv*)strID, 1) - 48;
			if (digit >= 0 && digit <= 9)
			{
				return digit;
			}
			return 1;
		}
		int lastDigit = lhi((ATL.dv*)strID, 2) - 48;
		if (lastDigit >= 0 && lastDigit <= 9)
		{
			return 10 + lastDigit;
		}
		return 10;
	}
	internal unsafe static int GetIdIndex(CParser* parser, ATL.di* strID)
	{
		// Uses the same rule as GetPrefixedIdIndex, shifted one position left: index 0 for the
		// single digit, and index 1 when ler returns 3.
		if (ler((ATL.dv*)strID) != 3)
		{
			int digit = lhi((ATL.dv*)strID, 0) - 48;
			if (digit >= 0 && digit <= 9)
			{
				return digit;
			}
			return 1;
		}
		int lastDigit = lhi((ATL.dv*)strID, 1) - 48;
		if (lastDigit >= 0 && lastDigit <= 9)
		{
			return 10 + lastDigit;
		}
		return 10;
	}
}
