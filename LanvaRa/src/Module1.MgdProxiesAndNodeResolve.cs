/*
 * Helpers that bridge unmanaged structures and managed objects. The root types each keep a
 * GCHandle as a 32-bit int in their first word. Allocate functions create an empty handle, set
 * functions replace its target, get functions cast the target back, copy functions give the
 * destination its own handle to the same object, and free functions release the handle and zero
 * the word. The remaining helpers handle other work: value-by-value copies and archive
 * serialization of native records, clearing of node-based lists, the connection dialog's status
 * and log calls, and a pass that adds a missing state section to proxy config entries.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using ConfigManagementLib;
using ConfigManagementSPALib;
using LorsaNor;
using Telnovex.MGDIntegration;
using Telnovex.UI;
using ModuleResolutionLib;
using Utility;

internal partial class Module1
{
	/// <summary>
	/// Frees the GCHandle whose value is stored in the root's first word, then zeroes that word so
	/// the root no longer refers to the released handle; calling it again on the zeroed root would
	/// try to free handle 0.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void ilp(ManagedHandleRoot* root)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)root);
		gCHandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and stores its value in the root's first word;
	/// any value already there is overwritten without being freed.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ManagedHandleRoot* ilq(ManagedHandleRoot* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Reads the handle from the root and casts its target; a handle with no target yields null,
	/// and a target of another type throws InvalidCastException. ils below does exactly the same.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe SiteCtrl ilr(SiteCtrlRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (SiteCtrl)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe SiteCtrl ils(SiteCtrlRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (SiteCtrl)gCHandle.Target;
	}

	/// <summary>
	/// Releases the SiteCtrl handle and clears the word, so the root must have been set up by one
	/// of the ilu overloads beforehand.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void ilt(SiteCtrlRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Copying a root allocates a second handle to the same SiteCtrl rather than sharing the
	/// source's handle value, so each root can later be freed on its own without invalidating the
	/// other.
	/// </summary>
	[SpecialName]
	internal static unsafe SiteCtrlRoot* ilu(SiteCtrlRoot* root, SiteCtrlRoot* source)
	{
		IntPtr value = new IntPtr(*(int*)source);
		GCHandle gCHandle = (GCHandle)value;
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Starts a root with an empty handle; a target must be stored in it before ilr or ils returns
	/// anything but null.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe SiteCtrlRoot* ilu(SiteCtrlRoot* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Gets the MGDConfiguration held by the root's handle; ilw is identical. A root whose word is
	/// 0 does not hold a valid handle.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe MGDConfiguration ilv(MgdConfigurationRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (MGDConfiguration)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe MGDConfiguration ilw(MgdConfigurationRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (MGDConfiguration)gCHandle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle instead of allocating a new one, so the root must
	/// already hold an allocated handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe MgdConfigurationRoot* ilx(MgdConfigurationRoot* root, MGDConfiguration target)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = (object)target;
		return root;
	}

	/// <summary>
	/// Frees the configuration handle and zeroes the word, after which the root holds no handle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void ily(MgdConfigurationRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Gives the destination a fresh handle to the source's configuration object, so freeing either
	/// root leaves the other valid.
	/// </summary>
	[SpecialName]
	internal static unsafe MgdConfigurationRoot* ilz(MgdConfigurationRoot* root, MgdConfigurationRoot* source)
	{
		IntPtr value = new IntPtr(*(int*)source);
		GCHandle gCHandle = (GCHandle)value;
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Returns the SiteDef held by the root's handle, or null if the handle has no target.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe SiteDef ima(SiteDefRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (SiteDef)gCHandle.Target;
	}

	/// <summary>
	/// Copy form: allocates a new handle to the object the source already refers to.
	/// </summary>
	[SpecialName]
	internal static unsafe SiteDefRoot* fzm(SiteDefRoot* root, SiteDefRoot* source)
	{
		IntPtr value = new IntPtr(*(int*)source);
		GCHandle gCHandle = (GCHandle)value;
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Wraps a SiteDef in a new handle; a handle already in the root's word is overwritten, not
	/// freed.
	/// </summary>
	internal static unsafe SiteDefRoot* fzm(SiteDefRoot* root, SiteDef target)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(target);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Releases the resource whose value is in the second word, but only when that word is nonzero;
	/// an empty holder is left untouched.
	/// </summary>
	internal static unsafe void imb(NativeResourceHolder* holder)
	{
		uint resource = (uint)(*(int*)((byte*)holder + 4));
		if (resource != 0u)
		{
			fnc(resource);
		}
	}

	/// <summary>
	/// Lazily creates the controller delegate proxy held by the handle at offset 4 of the map: the
	/// first call builds it around the native controller, and later calls return the same proxy.
	/// The handle there must already be allocated (see imp), because imn only sets a target.
	/// </summary>
	internal static unsafe MGDController.delegate_proxy_type imc(ControllerDelegateMap* delegateMap, MGDController* pNativeTarget)
	{
		ControllerProxyRoot* proxyRoot = (ControllerProxyRoot*)((byte*)delegateMap + 4);
		if (imm(proxyRoot) == null)
		{
			imn(proxyRoot, new MGDController.delegate_proxy_type(pNativeTarget));
		}
		return imm(proxyRoot);
	}

	/// <summary>
	/// Returns the UI handler delegate proxy held by the handle; imh is identical.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe MGDUIHandler.delegate_proxy_type img(UiHandlerProxyRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (MGDUIHandler.delegate_proxy_type)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe MGDUIHandler.delegate_proxy_type imh(UiHandlerProxyRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (MGDUIHandler.delegate_proxy_type)gCHandle.Target;
	}

	/// <summary>
	/// Stores a UI handler proxy in the root's existing handle, replacing any earlier target.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe UiHandlerProxyRoot* imi(UiHandlerProxyRoot* root, MGDUIHandler.delegate_proxy_type target)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = (object)target;
		return root;
	}

	/// <summary>
	/// Frees the UI handler proxy handle and zeroes the word.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void imj(UiHandlerProxyRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Allocates an empty handle for a UI handler proxy root.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe UiHandlerProxyRoot* imk(UiHandlerProxyRoot* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Returns the controller delegate proxy from the root's handle; imm is the same and is what
	/// imc uses to test for null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe MGDController.delegate_proxy_type iml(ControllerProxyRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (MGDController.delegate_proxy_type)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe MGDController.delegate_proxy_type imm(ControllerProxyRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (MGDController.delegate_proxy_type)gCHandle.Target;
	}

	/// <summary>
	/// Sets the controller proxy as the target of the root's already-allocated handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ControllerProxyRoot* imn(ControllerProxyRoot* root, MGDController.delegate_proxy_type target)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = (object)target;
		return root;
	}

	/// <summary>
	/// Frees the controller proxy handle and zeroes the word.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void imo(ControllerProxyRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Allocates the empty handle that imc later fills on first use.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ControllerProxyRoot* imp(ControllerProxyRoot* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Destroys the UI handler whose pointer is in the owner's word at offset 12. First iju tears
	/// down the delegate map at the handler's offset 8, then the 20-byte block is deleted. A null
	/// pointer is skipped.
	/// </summary>
	internal static unsafe void ims(UiHandlerOwner* owner)
	{
		MGDUIHandler* handler = (MGDUIHandler*)(*(int*)((byte*)owner + 12));
		if (handler != null)
		{
			iju((UiHandlerDelegateMap*)((byte*)handler + 8));
			delete((void*)handler, 20u);
		}
	}

	/// <summary>
	/// Same teardown as ims, except the handler pointer is the owner's first word.
	/// </summary>
	internal static unsafe void imt(UiHandlerPtr* owner)
	{
		MGDUIHandler* handler = (MGDUIHandler*)(*(int*)owner);
		if (handler != null)
		{
			iju((UiHandlerDelegateMap*)((byte*)handler + 8));
			delete((void*)handler, 20u);
		}
	}

	internal static unsafe void imv(UiHandlerOwner* owner)
	{
	}

	internal static unsafe void delete(void* A_0, void* A_1, __clr_placement_new_t A_2)
	{
	}

	/// <summary>
	/// Passes through the runtime class pointer returned by lew.
	/// </summary>
	internal static unsafe CRuntimeClass* imy()
	{
		return lew();
	}

	/// <summary>
	/// Copies the four doubles at offsets 8, 24, 16 and 32. The version int at offset 40 is not
	/// copied, so the target keeps its own version.
	/// </summary>
	internal static unsafe CManningData* ind(CManningData* target, CManningData* cManningSrc)
	{
		*(double*)((byte*)target + 8) = *(double*)((byte*)cManningSrc + 8);
		*(double*)((byte*)target + 24) = *(double*)((byte*)cManningSrc + 24);
		*(double*)((byte*)target + 16) = *(double*)((byte*)cManningSrc + 16);
		*(double*)((byte*)target + 32) = *(double*)((byte*)cManningSrc + 32);
		return target;
	}

	/// <summary>
	/// Bit 0 of the archive word at offset 24 picks the direction: when clear, flu writes the
	/// values; when set, flt reads them back into the record. Both paths use the same field order,
	/// 8, 24, 16, which keeps stored and loaded data aligned.
	/// </summary>
	internal static unsafe void ine(CManningData* data, CArchive* ar)
	{
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			flu(ar, *(double*)((byte*)data + 8));
			flu(ar, *(double*)((byte*)data + 24));
			flu(ar, *(double*)((byte*)data + 16));
			// The fourth double is only present from version 12 on. A record whose version is 11
			// moves three doubles, and one whose version is 12 moves four, so the version must be
			// set through inf before loading.
			if (*(int*)((byte*)data + 40) >= 12)
			{
				flu(ar, *(double*)((byte*)data + 32));
			}
		}
		else
		{
			flt(ar, (double*)((byte*)data + 8));
			flt(ar, (double*)((byte*)data + 24));
			flt(ar, (double*)((byte*)data + 16));
			if (*(int*)((byte*)data + 40) >= 12)
			{
				flt(ar, (double*)((byte*)data + 32));
			}
		}
	}

	/// <summary>
	/// Sets the version that ine checks to decide whether the fourth double is serialized.
	/// </summary>
	internal static unsafe void inf(CManningData* data, int iVersion)
	{
		*(int*)((byte*)data + 40) = iVersion;
	}

	internal static unsafe CModemInfo* inh(CModemInfo* target, CModemInfo* source)
	{
		return target;
	}

	/// <summary>
	/// Returns the pointer stored in the record's word at offset 72.
	/// </summary>
	internal static unsafe CModuleConnectData* inw(CModuleConnectData* data)
	{
		return (CModuleConnectData*)(*(int*)((byte*)data + 72));
	}

	/// <summary>
	/// Assignment for the list: self-assignment is a no-op, and otherwise the target is emptied by
	/// ioa and then filled from the right-hand list through iod. iny and inz below follow the same
	/// pattern for their list types.
	/// </summary>
	internal static unsafe EqnIndexPairList* inx(EqnIndexPairList* target, EqnIndexPairList* _Right)
	{
		if (target != _Right)
		{
			ioa(target);
			EqnIndexPairList._Copy_tag copyTag = default(EqnIndexPairList._Copy_tag);
			iod(target, _Right, copyTag);
		}
		return target;
	}

	internal static unsafe IntList* iny(IntList* target, IntList* _Right)
	{
		if (target != _Right)
		{
			iob(target);
			IntList._Copy_tag copyTag = default(IntList._Copy_tag);
			ioe(target, _Right, copyTag);
		}
		return target;
	}

	internal static unsafe ULongList* inz(ULongList* target, ULongList* _Right)
	{
		if (target != _Right)
		{
			ioc(target);
			ULongList._Copy_tag copyTag = default(ULongList._Copy_tag);
			iof(target, _Right, copyTag);
		}
		return target;
	}

	/// <summary>
	/// Empties a node list. gaz frees the nodes reachable from the head's link at offset 4. The
	/// head's three link words are then pointed back at the head itself and the count at offset 4
	/// of the list is set to 0, leaving a valid empty list. iob and ioc do the same for their node
	/// types.
	/// </summary>
	internal static unsafe void ioa(EqnIndexPairList* list)
	{
		EqnIndexPairNode* head = (EqnIndexPairNode*)(*(int*)list);
		gaz((EqnIndexPairTreeVal*)list, (EqnIndexPairNodeAllocator*)list, (EqnIndexPairNode*)(*(int*)((byte*)head + 4)));
		*(int*)((byte*)head + 4) = (int)head;
		*(int*)head = (int)head;
		*(int*)((byte*)head + 8) = (int)head;
		*(int*)((byte*)list + 4) = 0;
	}

	internal static unsafe void iob(IntList* list)
	{
		IntNode* head = (IntNode*)(*(int*)list);
		gba((IntTreeVal*)list, (IntNodeAllocator*)list, (IntNode*)(*(int*)((byte*)head + 4)));
		*(int*)((byte*)head + 4) = (int)head;
		*(int*)head = (int)head;
		*(int*)((byte*)head + 8) = (int)head;
		*(int*)((byte*)list + 4) = 0;
	}

	internal static unsafe void ioc(ULongList* list)
	{
		ULongNode* head = (ULongNode*)(*(int*)list);
		gbb((ULongTreeVal*)list, (ULongNodeAllocator*)list, (ULongNode*)(*(int*)((byte*)head + 4)));
		*(int*)((byte*)head + 4) = (int)head;
		*(int*)head = (int)head;
		*(int*)((byte*)head + 8) = (int)head;
		*(int*)((byte*)list + 4) = 0;
	}

	/// <summary>
	/// Frees a subtree. Each pass recurses into the child at offset 8, then moves to the child in
	/// word 0 and deletes the 32-byte node just left. The walk stops at any node whose byte at
	/// offset 13 is nonzero, which marks the end of a branch, so calling it on such a node frees
	/// nothing. iok and iol repeat this for their node types.
	/// </summary>
	internal static unsafe void ioj(EqnIndexPairTreeVal* treeVal, EqnIndexPairNodeAllocator* _Al, EqnIndexPairNode* _Rootnode)
	{
		if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
		{
			do
			{
				ioj(treeVal, _Al, (EqnIndexPairNode*)(*(int*)((byte*)_Rootnode + 8)));
				EqnIndexPairNode* node = _Rootnode;
				_Rootnode = (EqnIndexPairNode*)(*(int*)_Rootnode);
				delete((void*)node, 32u);
			}
			while (*(sbyte*)((byte*)_Rootnode + 13) == 0);
		}
	}

	internal static unsafe void iok(IntTreeVal* treeVal, IntNodeAllocator* _Al, IntNode* _Rootnode)
	{
		if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
		{
			do
			{
				iok(treeVal, _Al, (IntNode*)(*(int*)((byte*)_Rootnode + 8)));
				IntNode* node = _Rootnode;
				_Rootnode = (IntNode*)(*(int*)_Rootnode);
				delete((void*)node, 32u);
			}
			while (*(sbyte*)((byte*)_Rootnode + 13) == 0);
		}
	}

	internal static unsafe void iol(ULongTreeVal* treeVal, ULongNodeAllocator* _Al, ULongNode* _Rootnode)
	{
		if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
		{
			do
			{
				iol(treeVal, _Al, (ULongNode*)(*(int*)((byte*)_Rootnode + 8)));
				ULongNode* node = _Rootnode;
				_Rootnode = (ULongNode*)(*(int*)_Rootnode);
				delete((void*)node, 32u);
			}
			while (*(sbyte*)((byte*)_Rootnode + 13) == 0);
		}
	}

	/// <summary>
	/// Deletes the 32-byte node held in the guard's second word if one is still set; a zero word
	/// means nothing is owned. ioq and ior do the same for other node types.
	/// </summary>
	internal static unsafe void iop(EqnIndexPairNodeGuard* guard)
	{
		uint node = (uint)(*(int*)((byte*)guard + 4));
		if (node != 0u)
		{
			delete((void*)node, 32u);
		}
	}

	internal static unsafe void ioq(IntNodeGuard* guard)
	{
		uint node = (uint)(*(int*)((byte*)guard + 4));
		if (node != 0u)
		{
			delete((void*)node, 32u);
		}
	}

	internal static unsafe void ior(ULongNodeGuard* guard)
	{
		uint node = (uint)(*(int*)((byte*)guard + 4));
		if (node != 0u)
		{
			delete((void*)node, 32u);
		}
	}

	/// <summary>
	/// Self-assignment returns at once; otherwise it copies the two strings at offsets 4 and 8
	/// through lef and the two ints at offsets 12 and 16.
	/// </summary>
	internal static unsafe CModuleEqnNameIndexData* iov(CModuleEqnNameIndexData* target, CModuleEqnNameIndexData* arg)
	{
		if (target == arg)
		{
			return target;
		}
		lef((CString*)((byte*)target + 4), (CString*)((byte*)arg + 4));
		lef((CString*)((byte*)target + 8), (CString*)((byte*)arg + 8));
		*(int*)((byte*)target + 12) = *(int*)((byte*)arg + 12);
		*(int*)((byte*)target + 16) = *(int*)((byte*)arg + 16);
		return target;
	}

	/// <summary>
	/// Reads the enum value from the source root through gki, then stores it boxed in the
	/// destination's existing handle, so both roots end up with separate handles holding equal
	/// values.
	/// </summary>
	internal static unsafe SysProcTypeRoot* ipi(SysProcTypeRoot* root, SysProcTypeRoot* source)
	{
		ENUM_SYS_PROC_TYPE_EX sysProcType = gki(source);
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = (object)sysProcType;
		return root;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe SysProcTypeRoot* ipi(SysProcTypeRoot* root, ENUM_SYS_PROC_TYPE_EX target)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = (object)target;
		return root;
	}

	/// <summary>
	/// Allocates an empty handle that the ipi overloads later fill.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe SysProcTypeRoot* gco(SysProcTypeRoot* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Assignment for the unit array: the target's array at offset 4 is resized to 0 through ipr,
	/// then each 48-byte element of the source is appended with ipn. For example, with a source
	/// count of 3, elements are taken from byte offsets 0, 48 and 96 of the source data.
	/// </summary>
	internal static unsafe CModuleSysProcNameAddrUnitArray* ipm(CModuleSysProcNameAddrUnitArray* target, CModuleSysProcNameAddrUnitArray* arg)
	{
		if (target == arg)
		{
			return target;
		}
		SysProcNameAddrUnitCArray* units = (SysProcNameAddrUnitCArray*)((byte*)target + 4);
		ipr(units, 0, -1);
		int count = *(int*)((byte*)arg + 12);
		int index = 0;
		if (0 < count)
		{
			int offset = 0;
			do
			{
				// A negative offset or an index past the source's size raises an invalid-argument
				// exception through AfxThrowInvalidArgException and ends the copy.
				if (offset < 0 || index >= *(int*)((byte*)arg + 4 + 8))
				{
					AfxThrowInvalidArgException();
					break;
				}
				ipn(units, (CModuleSysProcNameAddrUnit*)(*(int*)((byte*)arg + 4 + 4) + offset));
				index++;
				offset += 48;
			}
			while (index < count);
		}
		return target;
	}

	/// <summary>
	/// Appends one element. The array is grown to size + 1, then iph copies the new element into
	/// the slot at size × 48 bytes from the data pointer. For example, with a size of 3, the array
	/// grows to 4, the element goes at byte 144, and 3 is returned as the new element's index. A
	/// negative size raises an invalid-argument exception.
	/// </summary>
	internal static unsafe int ipn(SysProcNameAddrUnitCArray* array, CModuleSysProcNameAddrUnit* newElement)
	{
		int size = *(int*)((byte*)array + 8);
		if (size < 0)
		{
			AfxThrowInvalidArgException();
		}
		ipr(array, size + 1, -1);
		iph((CModuleSysProcNameAddrUnit*)(size * 48 + *(int*)((byte*)array + 4)), newElement);
		return size;
	}

	/// <summary>
	/// When storing, the element count is written first; when loading, it is read and the array
	/// resized to match before ips fills the data. In both cases the elements then move as raw
	/// 48-byte blocks.
	/// </summary>
	internal static unsafe void ipp(SysProcNameAddrUnitCArray* array, CArchive* ar)
	{
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			lfx(ar, (uint)(*(int*)((byte*)array + 8)));
		}
		else
		{
			uint count = lfw(ar);
			ipr(array, (int)count, -1);
		}
		ips(ar, (CModuleSysProcNameAddrUnit*)(*(int*)((byte*)array + 4)), *(int*)((byte*)array + 8));
	}

	/// <summary>
	/// Moves elements as raw bytes in chunks. A nonzero count with a null buffer raises an
	/// invalid-argument exception.
	/// </summary>
	internal static unsafe void ips(CArchive* ar, CModuleSysProcNameAddrUnit* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		byte* cursor = (byte*)pElements;
		uint remaining = (uint)nCount;
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			while (remaining > 0)
			{
				uint chunk;
				// The chunk is capped at 44739242 elements because 44739242 × 48 = 2147483616, the
				// largest multiple of 48 that still fits in a signed int when added to the cursor.
				if (remaining >= 44739242)
				{
					chunk = 44739242;
				}
				else
				{
					chunk = remaining;
				}
				uint byteCount = chunk * 48;
				lfu(ar, cursor, byteCount);
				remaining -= chunk;
				cursor += (int)byteCount;
			}
		}
		else
		{
			while (remaining > 0)
			{
				uint chunk;
				if (remaining >= 44739242)
				{
					chunk = 44739242;
				}
				else
				{
					chunk = remaining;
				}
				uint byteCount = chunk * 48;
				// A short read raises an archive exception with code 3, so a truncated archive
				// never leaves a partly filled buffer unnoticed.
				if (lft(ar, cursor, byteCount) != byteCount)
				{
					AfxThrowArchiveException(3, 0);
					return;
				}
				remaining -= chunk;
				cursor += (int)byteCount;
			}
		}
	}

	/// <summary>
	/// Member-wise copy: the base part goes through mbw, then the ints, the three flag bytes and
	/// the two strings, and finally the three lists, each through its own assignment helper that
	/// clears and then rebuilds it.
	/// </summary>
	internal static unsafe CNodeResolve* ipv(CNodeResolve* target, CNodeResolve* source)
	{
		mbw((CModuleDef*)target, (CModuleDef*)source);
		*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
		lef((CString*)((byte*)target + 8), (CString*)((byte*)source + 8));
		*(int*)((byte*)target + 12) = *(int*)((byte*)source + 12);
		*(byte*)((byte*)target + 16) = *(byte*)((byte*)source + 16);
		*(byte*)((byte*)target + 17) = *(byte*)((byte*)source + 17);
		*(byte*)((byte*)target + 18) = *(byte*)((byte*)source + 18);
		lef((CString*)((byte*)target + 20), (CString*)((byte*)source + 20));
		inz((ULongList*)((byte*)target + 24), (ULongList*)((byte*)source + 24));
		iny((IntList*)((byte*)target + 32), (IntList*)((byte*)source + 32));
		inx((EqnIndexPairList*)((byte*)target + 40), (EqnIndexPairList*)((byte*)source + 40));
		return target;
	}

	/// <summary>
	/// Assigns from a base-part record only. After copying the base part, the two strings are
	/// emptied through lhy, the int at offset 12 is recomputed by llg from the new base, the flag
	/// at 16 is set to 1 and the flag at 18 to 0, and then ipx runs. The flag at 17 and the three
	/// lists are not set here.
	/// </summary>
	internal static unsafe CNodeResolve* ipv(CNodeResolve* target, CModuleDef* arg)
	{
		if (target == arg)
		{
			return target;
		}
		mbw((CModuleDef*)target, arg);
		lhy((CSimpleString*)((byte*)target + 8));
		*(int*)((byte*)target + 12) = llg((CModuleDef*)target);
		*(sbyte*)((byte*)target + 16) = 1;
		*(sbyte*)((byte*)target + 18) = 0;
		lhy((CSimpleString*)((byte*)target + 20));
		ipx(target);
		return target;
	}

	/// <summary>
	/// When the guard's second word is nonzero, it is passed to gal together with the first word;
	/// iqv and iqw do the same through gak and gaj.
	/// </summary>
	internal static unsafe void iqu(StorageGuardA* guard)
	{
		uint storage = (uint)(*(int*)((byte*)guard + 4));
		if (storage != 0u)
		{
			gal(storage, *(int*)guard);
		}
	}

	internal static unsafe void iqv(StorageGuardB* guard)
	{
		uint storage = (uint)(*(int*)((byte*)guard + 4));
		if (storage != 0u)
		{
			gak(storage, *(int*)guard);
		}
	}

	internal static unsafe void iqw(StorageGuardC* guard)
	{
		uint storage = (uint)(*(int*)((byte*)guard + 4));
		if (storage != 0u)
		{
			gaj(storage, *(int*)guard);
		}
	}

	/// <summary>
	/// Serializes an array of pointers as raw 4-byte values, in the same chunked, direction-by-bit
	/// pattern as ips.
	/// </summary>
	internal static unsafe void iqx(CArchive* ar, CNodeResolve** pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		byte* cursor = (byte*)pElements;
		uint remaining = (uint)nCount;
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			while (remaining > 0)
			{
				uint chunk;
				// 536870911 × 4 = 2147483644, the largest element count whose byte size still fits
				// in a signed int.
				if (remaining >= 536870911)
				{
					chunk = 536870911;
				}
				else
				{
					chunk = remaining;
				}
				lfu(ar, cursor, chunk * 4);
				remaining -= chunk;
				cursor += (int)(chunk * 4);
			}
		}
		else
		{
			while (remaining > 0)
			{
				uint chunk;
				if (remaining >= 536870911)
				{
					chunk = 536870911;
				}
				else
				{
					chunk = remaining;
				}
				uint byteCount = chunk * 4;
				if (lft(ar, cursor, byteCount) != byteCount)
				{
					AfxThrowArchiveException(3, 0);
					return;
				}
				remaining -= chunk;
				cursor += (int)(chunk * 4);
			}
		}
	}

	/// <summary>
	/// Builds the managed address from the record: mdf, mdg and mdh are narrowed to short, and the
	/// value from mdi is passed unchanged.
	/// </summary>
	internal static unsafe SysProcAddress irc(CSysProcAddress* spa)
	{
		return new SysProcAddress((short)mdf(spa), (short)mdg(spa), (short)mdh(spa), mdi(spa));
	}

	/// <summary>
	/// Puts the site name into the dialog control with ID 1993 when that control exists, and logs
	/// it if the byte at offset 315 is set. The return value is the byte at offset 280, read after
	/// the update. Any exception is logged and rethrown.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool irj(COmegaConnectionDlg* dialog, CString* strSite)
	{
		byte connected;
		try
		{
			CWnd* statusWnd = lki((CWnd*)dialog, 1993);
			if (statusWnd != null)
			{
				lkh(statusWnd, len((CSimpleString*)strSite));
				if (*(byte*)((byte*)dialog + 315) != 0)
				{
					Logger.LogDebug("ConnectionLog - site: " + new string(len((CSimpleString*)strSite)));
				}
			}
			connected = *(byte*)((byte*)dialog + 280);
		}
		catch (global::System.Exception ex)
		{
			global::Utility.Logger.LogError(ex.ToString());
			throw;
		}
		return connected != 0;
	}

	/// <summary>
	/// Same as irj, but writes the module name to control 1658 with a module log label.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool irk(COmegaConnectionDlg* dialog, CString* strModule)
	{
		byte connected;
		try
		{
			CWnd* statusWnd = lki((CWnd*)dialog, 1658);
			if (statusWnd != null)
			{
				lkh(statusWnd, len((CSimpleString*)strModule));
				if (*(byte*)((byte*)dialog + 315) != 0)
				{
					Logger.LogDebug("ConnectionLog - module: " + new string(len((CSimpleString*)strModule)));
				}
			}
			connected = *(byte*)((byte*)dialog + 280);
		}
		catch (global::System.Exception ex)
		{
			global::Utility.Logger.LogError(ex.ToString());
			throw;
		}
		return connected != 0;
	}

	/// <summary>
	/// Reports whether the byte at offset 280 is nonzero, with no side effects.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool irm(COmegaConnectionDlg* dialog)
	{
		return *(byte*)((byte*)dialog + 280) != 0;
	}

	/// <summary>
	/// Logs the call when the byte at offset 313 is set, then passes the enable flag to mda for
	/// control 1053.
	/// </summary>
	internal static unsafe void irn(COmegaConnectionDlg* dialog, [MarshalAs(UnmanagedType.U1)] bool bEnable)
	{
		if (*(byte*)((byte*)dialog + 313) != 0)
		{
			Logger.LogDebug("COmegaConnectionDlg::vEnableControls()");
		}
		mda((CPCIBaseDialog*)dialog, 1053, bEnable);
	}

	/// <summary>
	/// Runs the base dialog's data exchange through fmf first, then binds control 1429 to the
	/// string at offset 240.
	/// </summary>
	internal static unsafe void iro(COmegaConnectionDlg* dialog, CDataExchange* pDX)
	{
		if (*(byte*)((byte*)dialog + 313) != 0)
		{
			Logger.LogDebug("COmegaConnectionDlg::DoDataExchange()");
		}
		fmf((CBaseModalDialog*)dialog, pDX);
		DDX_Text(pDX, 1429, (CString*)((byte*)dialog + 240));
	}

	/// <summary>
	/// Returns the message map from irq; the dialog pointer is not used.
	/// </summary>
	internal static unsafe AFX_MSGMAP* irp(COmegaConnectionDlg* dialog)
	{
		return irq();
	}

	/// <summary>
	/// Logs when the byte at offset 313 is set, then passes the dialog to lkg; irt below does the
	/// same through lkf.
	/// </summary>
	internal static unsafe void irs(COmegaConnectionDlg* dialog)
	{
		if (*(byte*)((byte*)dialog + 313) != 0)
		{
			Logger.LogDebug("COmegaConnectionDlg::OnOK()");
		}
		lkg((CDialog*)dialog);
	}

	internal static unsafe void irt(COmegaConnectionDlg* dialog)
	{
		if (*(byte*)((byte*)dialog + 313) != 0)
		{
			Logger.LogDebug("COmegaConnectionDlg::OnCancel()");
		}
		lkf((CDialog*)dialog);
	}

	/// <summary>
	/// Walks every system procedure of every module in the stack. For each proxy that has no
	/// "!SPSTATE" section, it appends a serialized state section built with true and writes the
	/// config file at once. The database stack is updated only once, after the loop, and only if at
	/// least one entry changed, so a stack with nothing to fix causes no database write.
	/// </summary>
	internal static void FixupProxies(ModuleResolution mr, ModuleStack moduleStack)
	{
		bool flag = false;
		foreach (Module item in (global::System.Collections.Generic.IEnumerable<Module>)moduleStack)
		{
			foreach (SysProcBase item2 in (global::System.Collections.Generic.IEnumerable<SysProcBase>)item)
			{
				if (item2.IsProxy && !item2.HasConfigSection("!SPSTATE"))
				{
					// The section text is appended to the existing config text, so the check above
					// is what stops the same section being added twice.
					item2.ConfigFile += new SysProcSection_SPSTATE(true).ToString();
					mr.WriteConfigFile(item, item2);
					flag = true;
				}
			}
		}
		if (flag)
		{
			mr.OmegaDatabase.UpdateStack(moduleStack);
		}
	}

	/// <summary>
	/// Copy form: allocates a new handle to the source's SysProcBase so each root owns its own
	/// handle.
	/// </summary>
	[SpecialName]
	internal static unsafe SysProcBaseRoot* iry(SysProcBaseRoot* root, SysProcBaseRoot* source)
	{
		IntPtr value = new IntPtr(*(int*)source);
		GCHandle gCHandle = (GCHandle)value;
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Wraps a SysProcBase in a new handle; a value already in the root's word is overwritten, not
	/// freed.
	/// </summary>
	internal static unsafe SysProcBaseRoot* iry(SysProcBaseRoot* root, SysProcBase target)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(target);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Copy form for module roots: a new handle to the same Module.
	/// </summary>
	[SpecialName]
	internal static unsafe ModuleRoot* irz(ModuleRoot* root, ModuleRoot* source)
	{
		IntPtr value = new IntPtr(*(int*)source);
		GCHandle gCHandle = (GCHandle)value;
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Wraps a Module in a new handle stored in the root's first word.
	/// </summary>
	internal static unsafe ModuleRoot* irz(ModuleRoot* root, Module target)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(target);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Unboxes the enum held by the handle; a null target throws NullReferenceException and a boxed
	/// value of another type throws InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ENUM_PRIMARY_QUAL isb(PrimaryQualRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (ENUM_PRIMARY_QUAL)gCHandle.Target;
	}

	/// <summary>
	/// Allocates an empty handle and stores its value in the root's first word.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe EmptyHandleRoot* fzi(EmptyHandleRoot* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Boxes the port-type enum into the root's existing handle, replacing any earlier target.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe CommPortTypeRoot* fzo(CommPortTypeRoot* root, ENUM_COMM_PORT_TYPE_EX target)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = (object)target;
		return root;
	}
}
