/*
 * Gives a system-processing object its network, config-file and sampler entry points, and provides
 * the low-level helpers behind them. One set works on GC-handle slots, which keep a GCHandle as a
 * 32-bit integer in their first four bytes. Another works on growable arrays of 4-byte elements,
 * with first, last and end pointers at bytes 0, 4 and 8. The rest cover a wide-to-ANSI conversion
 * buffer with a 128-byte inline area and member-wise copies of sensor configuration data. Handle
 * slots go through init or copy, then get or assign, then release, and each release zeroes its
 * slot. Fields are reached by fixed byte offsets, so any change to a native layout must be matched
 * in these offsets.
 */
using System;
using System.Runtime.InteropServices;
using LorsaNor;

unsafe internal partial class Module1 {

  /// <summary>
  /// Always reports success. When the caller passes a flag pointer, it is cleared by writing a
  /// single zero byte, so nothing is reported as pending.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool SysProcSetDataVolume(CSysProc* self, COmegaNetwork* pNetSvr, ENUM_DATA_VOLUME eVolume, bool* pbPending) {
  if (pbPending != null) {
    *(sbyte*)pbPending = 0;
  }
  return true;
}
  [return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool SysProcReadFromNetwork(CSysProc* self, COmegaNetwork* pNetSvr) {
  return false;
}
  /// <summary>
  /// Reports false without writing the output state or the pending flag, so callers must not read
  /// either after this call.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool SysProcGetOutputState(CSysProc* self, COmegaNetwork* pNetSvr, byte* uiOutputState, bool* pbPending) {
  return false;
}
  /// <summary>
  /// Resets the file by passing the config file id to ecf on the object viewed as CSysProcData, and
  /// reports success without checking any result.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool SysProcResetConfigFile(CSysProc* self) {
  ecf((CSysProcData*)self, ENUM_FILE_ID.CFD_FILE_CFG);
  return true;
}
  /// <summary>
  /// Feeds each string of the array, in order, through eed and then bkc with the given file id. It
  /// stops at the first line bkc rejects and returns false, so later lines are not processed. An
  /// empty array returns true.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool SysProcParseLines(CSysProc* self, CStringArray* saLines, ENUM_FILE_ID eFileID) {
  int index;
  int count;
  ATL.bj* line;

  index = 0;
  // The array keeps its element count at byte 8 and a pointer to its block of 4-byte elements at
  // byte 4.
  count = *(int*)((nint)saLines + 8);
  if (0 < count) {
    do {
      // Applies the same bounds rule as StringArrayElementAt before each element is read.
      if ((index < 0) || (count <= index)) {
        AfxThrowInvalidArgException();
        break;
      }
      // The element address is base + index * 4; for example, index 2 with base 0x1000 reads the
      // slot at 0x1008.
      line = (ATL.bj*)(index * 4 + *(int*)((nint)saLines + 4));
      if (!bkc(self, eed((ATL.bk*)line), eFileID)) {
        return false;
      }
      index = index + 1;
      // The count is reloaded after every line, so the loop bound follows the array's current size
      // rather than its size at entry.
      count = *(int*)((nint)saLines + 8);
    } while (index < count);
  }
  return true;
}
/// <summary>
/// Passes the sampler-enable member embedded at byte 284 of the system-processing object, together
/// with the caller's object, to eeg.
/// </summary>
internal static unsafe void SysProcSetSamplerEnable(CSysProc* self, CSamplerEnable* cSamplerEnable) {
  eeg((CSamplerEnable*)((nint)self + 284), cSamplerEnable);
}
/// <summary>
/// Returns the address of the embedded member, not a copy. Writes through it change this object,
/// and the pointer is valid only while the object lives.
/// </summary>
internal static unsafe CSamplerEnable* SysProcGetSamplerEnable(CSysProc* self) {
  return (CSamplerEnable*)((nint)self + 284);
}
/// <summary>
/// Uses the same pattern for the sampler-pacing member at byte 304, which is passed with the
/// caller's object to eef; the getter below returns its address.
/// </summary>
internal static unsafe void SysProcSetSamplerPacing(CSysProc* self, CSamplerPacing* cSamplerPacing) {
  eef((CSamplerPacing*)((nint)self + 304), cSamplerPacing);
}
internal static unsafe CSamplerPacing* SysProcGetSamplerPacing(CSysProc* self) {
  return (CSamplerPacing*)((nint)self + 304);
}
/// <summary>
/// Frees the GCHandle whose 32-bit value sits in the first four bytes of root, then zeroes those
/// bytes so the slot no longer refers to the freed handle. Every other GcRootRelease overload below
/// follows these same steps for its slot type.
/// </summary>
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void GcRootRelease(eb* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
/// <summary>
/// Allocates a new normal GCHandle on the target of other's handle and stores it in root. Both
/// slots then reach the same object through separate handles, and each handle must be released on
/// its own.
/// </summary>
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe eb* GcRootCopy(eb* root, eb* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Frees the converted buffer only when its pointer differs from the inline area starting at byte
/// 4. AnsiBufferInit and ConvAllocMemory use that inline area for results of up to 128 bytes.
/// </summary>
internal static unsafe void AnsiBufferFree(ATL.ed* self) {
  sbyte* buffer;

  buffer = (sbyte*)*(int*)self;
  if ((nint)buffer != (nint)self + 4) {
    free((void*)buffer);
  }
}
/// <summary>
/// Reads the handle value from root and casts its target to IDatabase; the cast throws
/// InvalidCastException if the target is of another type.
/// </summary>
[System.Security.SecuritySafeCritical]
internal static unsafe IDatabase GcRootGetDatabase(dv* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  return (IDatabase)handle.Target;
}
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void GcRootRelease(dv* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
/// <summary>
/// Performs the same lookup, casting the target to DataMapping.
/// </summary>
[System.Security.SecuritySafeCritical]
internal static unsafe DataMapping GcRootGetDataMapping(du* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  return (DataMapping)handle.Target;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void GcRootRelease(du* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
/// <summary>
/// Performs the same lookup, casting the target to IDatabaseTransaction.
/// </summary>
[System.Security.SecuritySafeCritical]
internal static unsafe IDatabaseTransaction GcRootGetTransaction(dt* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  return (IDatabaseTransaction)handle.Target;
}
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void GcRootRelease(dt* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe dt* GcRootCopy(dt* root, dt* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Assigns by value: it reads other's SiteID through GcRootGetSiteId and replaces the target of
/// root's existing handle. Root keeps its own handle and no handle is allocated or freed, so root
/// must already hold a live handle.
/// </summary>
internal static unsafe ea* GcRootAssign(ea* root, ea* other) {
  nint handlePtr;
  SiteID value;
  GCHandle handle;

  value = GcRootGetSiteId(other);
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Target = value;
  return root;
}
/// <summary>
/// Replaces only the target of root's handle; the handle value stored in root does not change.
/// </summary>
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe ea* GcRootAssign(ea* root, SiteID value) {
  nint handlePtr;
  GCHandle handle;

  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Target = value;
  return root;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void GcRootRelease(ea* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe ea* GcRootCopy(ea* root, ea* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Works like the SiteID assignment above, but reads other's NodeID through GcRootGetNodeId.
/// </summary>
internal static unsafe ec* GcRootAssign(ec* root, ec* other) {
  nint handlePtr;
  NodeID value;
  GCHandle handle;

  value = GcRootGetNodeId(other);
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Target = value;
  return root;
}
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe ec* GcRootAssign(ec* root, NodeID value) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Target = value;
  return root;
}
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void GcRootRelease(ec* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe ec* GcRootCopy(ec* root, ec* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Unboxes root's target as ModuleID; the eh assignment below reads its source slot through this
/// method.
/// </summary>
[System.Security.SecuritySafeCritical]
internal static unsafe ModuleID GcRootGetModuleId(eh* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  return (ModuleID)handle.Target;
}
internal static unsafe eh* GcRootAssign(eh* root, eh* other) {
  nint handlePtr;
  ModuleID value;
  GCHandle handle;

  value = GcRootGetModuleId(other);
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Target = value;
  return root;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe eh* GcRootAssign(eh* root, ModuleID value) {
  nint handlePtr;
  GCHandle handle;

  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Target = value;
  return root;
}
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void GcRootRelease(eh* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe eh* GcRootCopy(eh* root, eh* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Passes the pointer held at byte 4 to bmx only when it is non-zero, so an empty holder is left
/// alone.
/// </summary>
internal static unsafe void UniquePtrDestroy(std.dw* self) {
  uint owned;

  owned = (uint)*(int*)((nint)self + 4);
  if (owned != 0u) {
    bmx(owned);
  }
}
/// <summary>
/// Calls eet on each 4-byte slot from first up to last, then sets last back to first. End at byte 8
/// is kept, so the capacity stays and later pushes reuse the same storage.
/// </summary>
internal static unsafe void VectorClear(std.ds* self) {
  ATL.bj* current;
  ATL.bj* last;

  last = (ATL.bj*)*(int*)((nint)self + 4);
  current = (ATL.bj*)*(int*)self;
  if ((nint)current != (nint)last) {
    do {
      eet(current);
      current = (ATL.bj*)((nint)current + 4);
    } while ((nint)current != (nint)last);
  }
  *(int*)((nint)self + 4) = *(int*)self;
}
/// <summary>
/// Does nothing when both vectors are the same object. Otherwise it copies the right-hand range
/// [first, last) through VectorAssignRange with a forward-iterator tag.
/// </summary>
internal static unsafe std.ds* VectorAssign(std.ds* self, std.ds* _Right) {
  if ((nint)self != (nint)_Right) {
    std.forward_iterator_tag tag = default(std.forward_iterator_tag);
    VectorAssignRange(self, (ATL.bj*)*(int*)_Right, (ATL.bj*)*(int*)((nint)_Right + 4), tag);
  }
  return self;
}
/// <summary>
/// When last has not reached end, it builds the item in place at last with eat and advances last by
/// one 4-byte slot. A full vector instead passes the insertion point and the item to bmn.
/// </summary>
internal static unsafe void VectorPushBack(std.ds* self, ATL.bj* item) {
  std.ds* last;
  int lastValue;

  lastValue = *((int*)((nint)self + 4));
  if (lastValue != *(int*)((nint)self + 8)) {
    last = (std.ds*)((nint)self + 4);
    eat(*((int*)last), item);
    *(int*)last = *(int*)last + 4;
  } else {
    bmn(self, (uint)lastValue, item);
  }
}
internal static unsafe void VectorDestroy(std.ds* self) {
  bmf(self);
}
/// <summary>
/// Takes over the right-hand vector's first, last and end pointers and zeroes all three, which
/// leaves the source empty and the storage owned by self.
/// </summary>
internal static unsafe std.ds* VectorMove(std.ds* self, std.ds* _Right) {
  *(int*)self = *(int*)_Right;
  *((int*)((nint)self + 4)) = *(int*)((nint)_Right + 4);
  *((int*)((nint)self + 8)) = *(int*)((nint)_Right + 8);
  *(int*)_Right = 0;
  *(int*)((nint)_Right + 4) = 0;
  *(int*)((nint)_Right + 8) = 0;
  return self;
}
/// <summary>
/// Unboxes root's target as ENUM_SUB_QUAL; a slot made by the no-argument GcRootInit holds a null
/// target.
/// </summary>
[System.Security.SecuritySafeCritical]
internal static unsafe ENUM_SUB_QUAL GcRootGetSubQual(dy* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  return (ENUM_SUB_QUAL)handle.Target;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void GcRootRelease(dy* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe dy* GcRootCopy(dy* root, dy* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Boxes the value into a new normal GCHandle and writes the handle's 32-bit value into root; each
/// init must be paired with one GcRootRelease.
/// </summary>
internal static unsafe dy* GcRootInit(dy* root, ENUM_SUB_QUAL value) {
  IntPtr handle;

  handle = (IntPtr)GCHandle.Alloc(value);
  *(int*)root = (int)handle;
  return root;
}
/// <summary>
/// Allocates a handle with a null target, so root holds a live handle before any value is set.
/// </summary>
[System.Security.SecuritySafeCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe dy* GcRootInit(dy* root) {
  IntPtr handle;
  handle = (IntPtr)GCHandle.Alloc(null);
  *(int*)root = (int)handle;
  return root;
}
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void GcRootRelease(dx* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe dx* GcRootCopy(dx* root, dx* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Performs the same null-target initialisation for a dx slot.
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecuritySafeCritical]
internal static unsafe dx* GcRootInit(dx* root) {
  IntPtr handle;
  handle = (IntPtr)GCHandle.Alloc(null);
  *(int*)root = (int)handle;
  return root;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void GcRootRelease(ei* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe ei* GcRootCopy(ei* root, ei* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Hands the storage pointer at byte 0 to bmf when it is non-zero; the elements themselves are not
/// visited here.
/// </summary>
internal static unsafe void VectorStorageFree(std.em* self) {
  uint storage;

  storage = (uint)*(int*)self;
  if (storage != 0u) {
    bmf(storage);
  }
}
/// <summary>
/// Converts a null-terminated UTF-16 string to the given code page into the buffer whose pointer is
/// kept at byte 0. Results that fit use the 128-byte inline area at byte 4. A null input stores a
/// null pointer and returns.
/// </summary>
internal static unsafe void AnsiBufferInit(ATL.ed* self, char* psz, uint nConvertCodePage) {
  int length;
  int charCount;
  char* end;

  if (psz == null) {
    *(int*)self = 0;
  } else {
    end = psz;
    if (*(short*)psz != 0) {
      do {
        end = (char*)((nint)end + 2);
      } while (*(short*)end != 0);
    }
    // The character count includes the terminator. For "abc", end - psz is 6 bytes, 6 >> 1 = 3,
    // and adding 1 gives 4, so the terminator is converted too.
    charCount = (int)(((nint)end - (nint)psz >> 1) + 1);
    // The first guess is four output bytes per UTF-16 unit. "abc" needs 16 bytes and stays inline,
    // while 40 characters need 41 * 4 = 164 bytes and go to the heap.
    length = charCount << 2;
    ConvAllocMemory((sbyte**)self, length, (sbyte*)((nint)self + 4), 128);
    if (0 == WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, *(int*)self, length, 0, 0)) {
      // 122 is ERROR_INSUFFICIENT_BUFFER. The size-only call, made with a zero output length, asks
      // WideCharToMultiByte for the exact byte count, and the buffer is resized to that count
      // before a second conversion.
      if (GetLastError() == 122u) {
        length = WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, 0, 0, 0, 0);
        ConvAllocMemory((sbyte**)self, length, (sbyte*)((nint)self + 4), 128);
        if (0 != WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, *(int*)self, length, 0, 0)) {
          return;
        }
      }
      // Any other failure, or a failed retry, releases a heap buffer and raises the last Win32
      // error as an HRESULT through ThrowLastWin32.
      ConvFreeMemory((sbyte*)*(int*)self, (sbyte*)((nint)self + 4), 128);
      ThrowLastWin32();
    }
  }
}
/// <summary>
/// Unboxes root's target as SiteID; GcRootAssign for ea reads its source slot through this method.
/// </summary>
[System.Security.SecuritySafeCritical]
internal static unsafe SiteID GcRootGetSiteId(ea* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  return (SiteID)handle.Target;
}
[System.Security.SecuritySafeCritical]
internal static unsafe NodeID GcRootGetNodeId(ec* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  return (NodeID)handle.Target;
}
/// <summary>
/// Allocates room for the given number of 4-byte items, sets first and last to its start, and sets
/// end to start + capacity * 4. The vector is then empty with that capacity; for example, 8 items
/// at 0x2000 give an end of 0x2020.
/// </summary>
internal static unsafe void VectorBuy(std.ds* self, uint _Newcapacity) {
  ATL.bj* items;

  items = AllocateItems((std.en*)self, _Newcapacity);
  *(int*)self = (int)items;
  *(int*)((nint)self + 4) = (int)items;
  *(int*)((nint)self + 8) = (int)((int)_Newcapacity * 4 + (nint)items);
}
/// <summary>
/// Calls eet on each slot in [_First, _Last) but leaves the vector's pointers unchanged, so the
/// caller must move last itself.
/// </summary>
internal static unsafe void VectorDestroyRange(std.ds* self, ATL.bj* _First, ATL.bj* _Last) {
  ATL.bj* current;

  current = _First;
  if ((nint)_First != (nint)_Last) {
    do {
      eet(current);
      current = (ATL.bj*)((nint)current + 4);
    } while ((nint)current != (nint)_Last);
  }
}
/// <summary>
/// Performs the same pointer takeover as VectorMove for an eo vector, without returning anything.
/// </summary>
internal static unsafe void VectorMoveConstruct(std.eo* self, std.eo* _Right) {
  *(int*)self = *(int*)_Right;
  *((int*)((nint)self + 4)) = *(int*)((nint)_Right + 4);
  *((int*)((nint)self + 8)) = *(int*)((nint)_Right + 8);
  *(int*)_Right = 0;
  *(int*)((nint)_Right + 4) = 0;
  *(int*)((nint)_Right + 8) = 0;
}
internal static unsafe ATL.bj* AllocateItems(std.en* self, uint _Count) {
  uint byteCount;
  void* memory;

  if (_Count > 1073741823u) {
    bnb();
  }
  byteCount = _Count * 4u;
  if (byteCount >= 0x1000u) {
    memory = AllocateAligned(byteCount);
  } else {
    if (byteCount != 0) {
      memory = @new(byteCount);
    } else {
      memory = null;
    }
  }
  return (ATL.bj*)memory;
}
/// <summary>
/// Frees pBuff unless it is the inline buffer; the length argument plays no part.
/// </summary>
internal static unsafe void ConvFreeMemory(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength) {
  if ((nint)pBuff != (nint)pszFixedBuffer) {
    free((void*)pBuff);
  }
}
/// <summary>
/// Points *ppBuff at a buffer of at least nLength bytes. Lengths up to nFixedBufferLength use the
/// inline buffer, releasing any heap buffer first. Larger lengths grow a heap buffer with _recalloc
/// or allocate a zero-filled one with calloc. Null pointers or a negative length pass E_INVALIDARG
/// to bfr, and a failed allocation passes E_OUTOFMEMORY.
/// </summary>
internal static unsafe void ConvAllocMemory(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength) {
  sbyte* reallocated;
  sbyte* current;

  if (ppBuff == null) {
    bfr(-2147024809);
  }
  if (nLength < 0) {
    bfr(-2147024809);
  }
  if (pszFixedBuffer == null) {
    bfr(-2147024809);
  }
  current = *ppBuff;
  if ((nint)current != (nint)pszFixedBuffer) {
    if (nLength > nFixedBufferLength) {
      // _recalloc keeps the existing bytes of the heap buffer and zero-fills any bytes it adds.
      reallocated = (sbyte*)_recalloc((void*)current, (uint)nLength, 1u);
      if (reallocated == null) {
        bfr(-2147024882);
      }
      *ppBuff = reallocated;
    } else {
      free((void*)current);
      *ppBuff = pszFixedBuffer;
    }
  } else {
    if (nLength > nFixedBufferLength) {
      *ppBuff = (sbyte*)calloc((uint)nLength, 1u);
    } else {
      *ppBuff = pszFixedBuffer;
    }
  }
  // Catches a failed calloc on the inline-to-heap path.
  if (*ppBuff == null) {
    bfr(-2147024882);
  }
}
/// <summary>
/// Proposes a new capacity of 1.5 times the current one, or _Newsize if that is larger. For
/// example, capacity 10 gives 15, so a request for 11 gets 15 and a request for 20 gets 20.
/// </summary>
internal static unsafe uint VectorCalculateGrowth(std.ds* self, uint _Newsize) {
  uint result;
  uint half;
  uint capacity;
  uint grown;

  capacity = (uint)(*(int*)((nint)self + 8) - *(int*)self >> 2);
  half = capacity >> 1;
  // If adding half would pass the 0x3FFFFFFF item limit, the requested size is returned unchanged
  // instead of a grown one.
  if (capacity > 1073741823u - half) return _Newsize;
  grown = half + capacity;
  if (grown >= _Newsize) {
    result = grown;
  } else {
    result = _Newsize;
  }
  return result;
}
/// <summary>
/// Makes the vector equal to the 4-byte items in [_First, _Last). Live slots are reused through eec
/// before the remaining slots are built or destroyed.
/// </summary>
internal static unsafe void VectorAssignRange(std.ds* self, ATL.bj* _First, ATL.bj* _Last, std.forward_iterator_tag tag) {
  ATL.bj* cursor;
  ATL.bj* assignSource;
  ATL.bj* copySource;
  int first;
  uint newCount;
  ATL.bj* assignTarget;
  ATL.bj* newLast;
  ATL.bj* copyTarget;
  ATL.bj* copyEnd;
  uint oldSize;
  ATL.bj* oldLast;

  newCount = (uint)(int)((nint)_Last - (nint)_First >> 2);
  first = *(int*)self;
  oldSize = (uint)(*(int*)((nint)self + 4) - first >> 2);
  // This branch handles more items than live slots. When even the capacity is too small, bmw
  // replaces the storage and oldSize becomes 0, because the new storage has no live slots to
  // assign over.
  if (newCount > oldSize) {
    if (newCount > (uint)(*(int*)((nint)self + 8) - first >> 2)) {
      bmw(self, newCount);
      oldSize = 0;
    }
    // Assigns over the oldSize live slots, then bms builds the remaining source items after last
    // and returns the new last. For example, 3 live slots and 5 items means 3 are assigned and 2
    // are built.
    copyEnd = (ATL.bj*)((int)(oldSize * 4u) + (nint)_First);
    copyTarget = (ATL.bj*)*(int*)self;
    copySource = _First;
    if ((nint)_First != (nint)copyEnd) {
      do {
        eec(copyTarget, copySource);
        copyTarget = (ATL.bj*)((nint)copyTarget + 4);
        copySource = (ATL.bj*)((nint)copySource + 4);
      } while ((nint)copySource != (nint)copyEnd);
    }
    *(int*)((nint)self + 4) = (int)bms(copyEnd, _Last, (ATL.bj*)*(int*)((nint)self + 4), (std.en*)self);
  } else {
    // This branch handles no more items than live slots: it assigns all the items, then runs eet
    // on the surplus slots from the new last to the old last. For example, 5 live slots and 3
    // items destroy slots 3 and 4.
    newLast = (ATL.bj*)((int)(newCount * 4u) + first);
    assignTarget = (ATL.bj*)first;
    assignSource = _First;
    if ((nint)_First != (nint)_Last) {
      do {
        eec(assignTarget, assignSource);
        assignTarget = (ATL.bj*)((nint)assignTarget + 4);
        assignSource = (ATL.bj*)((nint)assignSource + 4);
      } while ((nint)assignSource != (nint)_Last);
    }
    oldLast = (ATL.bj*)*(int*)((nint)self + 4);
    cursor = newLast;
    if ((nint)newLast != (nint)oldLast) {
      do {
        eet(cursor);
        cursor = (ATL.bj*)((nint)cursor + 4);
      } while ((nint)cursor != (nint)oldLast);
    }
    *(int*)((nint)self + 4) = (int)newLast;
  }
}
/// <summary>
/// Calls eet on each slot between the pointers at bytes 0 and 4; unlike VectorClear, it does not
/// reset last.
/// </summary>
internal static unsafe void DestroyItems(std.er* self) {
  ATL.bj* last;
  ATL.bj* current;

  last = (ATL.bj*)*(int*)((nint)self + 4);
  current = (ATL.bj*)*(int*)self;
  if ((nint)current != (nint)last) {
    do {
      eet(current);
      current = (ATL.bj*)((nint)current + 4);
    } while ((nint)current != (nint)last);
  }
}
/// <summary>
/// Converts GetLastError to an HRESULT and passes it to bfr. Positive codes keep their low 16 bits
/// under 0x80070000, so 5 becomes 0x80070005, while zero or values already negative as int pass
/// through unchanged.
/// </summary>
internal static void ThrowLastWin32() {
  uint error;
  uint hresult;
  error = GetLastError();
  if ((int)error <= 0) {
    hresult = error;
  } else {
    hresult = error & 0xffffu | 0x80070000u;
  }
  bfr((int)hresult);
}
/// <summary>
/// Returns the address of element nIndex in the array's 4-byte element block after checking 0 &lt;=
/// nIndex &lt; count. Out-of-range indexes go to AfxThrowInvalidArgException, and null is returned
/// only if that call comes back.
/// </summary>
internal static unsafe ATL.bj* StringArrayElementAt(CStringArray* self, int nIndex) {
  if ((nIndex >= 0) && (nIndex < *(int*)((nint)self + 8))) return (ATL.bj*)(nIndex * 4 + *(int*)((nint)self + 4));
  AfxThrowInvalidArgException();
  return null;
}
internal static unsafe void delete(void* A_0, void* A_1, e.__clr_placement_new_t A_2) {
}
/// <summary>
/// Over-allocates by 35 bytes so the result can be rounded to a 32-byte boundary with at least 4
/// bytes in front of it, where the raw pointer is stored. For example, raw 0x1004 gives 0x1027
/// &amp; ~31 = 0x1020, and 0x1004 is saved at 0x101C.
/// </summary>
internal static unsafe void* AllocateAligned(uint _Bytes) {
  void* raw;
  void* aligned;
  uint total;

  total = _Bytes + 35u;
  // The addition wraps for sizes within 35 of the 32-bit limit; this comparison detects that case
  // and passes it to bnb.
  if (total <= _Bytes) {
    bnb();
  }
  raw = @new(total);
  if (raw != null) {
    aligned = (void*)((uint)raw + 35u & 0xffffffe0u);
    *(int*)((nint)aligned - 4) = (int)raw;
    return aligned;
  }
  _invalid_parameter_noinfo_noreturn();
  return null;
}
internal static unsafe void RateListDestroy(CRateList* self) {
  ckw(self, false);
}
/// <summary>
/// Copies the base part through bga, then the four 520-byte output sections from byte 72 to byte
/// 2152, then the fields from 2152 to 2168 one by one, and returns self.
/// </summary>
internal static unsafe CSysProcCfgData_Sensor* SensorCfgDataCopy(CSysProcCfgData_Sensor* self, CSysProcCfgData_Sensor* source) {
  CSysProcCfgData_Sensor* section;
  uint remaining;
  int offset;

  bga((CSysProcCfgData*)self, (CSysProcCfgData*)source);
  section = (CSysProcCfgData_Sensor*)((nint)self + 72);
  // Keeping the distance between the two objects lets each section of self find its counterpart in
  // source at the same offset.
  offset = (int)((nint)source - (nint)self);
  remaining = 4u;
  do {
    efn((COutputSection*)section, (COutputSection*)(offset + (nint)section));
    // 72 + 4 * 520 = 2152, which is exactly where the scalar fields after the sections begin.
    section = (CSysProcCfgData_Sensor*)((nint)section + 520);
    remaining = remaining - 1u;
  } while (remaining > 0u);
  *(int*)((nint)self + 2152) = *(int*)((nint)source + 2152);
  *(sbyte*)((nint)self + 2156) = *(sbyte*)((nint)source + 2156);
  efm((CDataType*)((nint)self + 2160), (CDataType*)((nint)source + 2160));
  eec((ATL.bj*)((nint)self + 2164), (ATL.bj*)((nint)source + 2164));
  efl((CElnonoDataLimits*)((nint)self + 2168), (CElnonoDataLimits*)((nint)source + 2168));
  return self;
}
/// <summary>
/// Performs the same member-by-member steps as SensorCfgDataCopy and returns self.
/// </summary>
internal static unsafe CSysProcCfgData_Sensor* SensorCfgDataAssign(CSysProcCfgData_Sensor* self, CSysProcCfgData_Sensor* source) {
  CSysProcCfgData_Sensor* section;
  uint remaining;
  int offset;

  bga((CSysProcCfgData*)self, (CSysProcCfgData*)source);
  section = (CSysProcCfgData_Sensor*)((nint)self + 72);
  offset = (int)((nint)source - (nint)self);
  remaining = 4u;
  do {
    efn((COutputSection*)section, (COutputSection*)(offset + (nint)section));
    section = (CSysProcCfgData_Sensor*)((nint)section + 520);
    remaining = remaining - 1u;
  } while (remaining > 0u);
  *(int*)((nint)self + 2152) = *(int*)((nint)source + 2152);
  *(sbyte*)((nint)self + 2156) = *(sbyte*)((nint)source + 2156);
  efm((CDataType*)((nint)self + 2160), (CDataType*)((nint)source + 2160));
  eec((ATL.bj*)((nint)self + 2164), (ATL.bj*)((nint)source + 2164));
  efl((CElnonoDataLimits*)((nint)self + 2168), (CElnonoDataLimits*)((nint)source + 2168));
  return self;
}
/// <summary>
/// Allocates 2712 bytes and has bnq build a copy of self there. If bnq throws, constructed is still
/// false and the finally block returns the memory. A null allocation yields a null result without
/// freeing anything.
/// </summary>
internal static unsafe CSysProc* SensorSysProcClone(CSensorSysProc* self) {
  CSensorSysProc* clone;
  bool constructed;
  CSensorSysProc* result;

  clone = (CSensorSysProc*)@new(2712u);
  constructed = false;
  try {
    if (clone != null) {
      result = bnq(clone, self);
    } else {
      result = null;
    }
    constructed = true;
  } finally {
    if (!constructed) {
      delete((void*)clone, 2712u);
    }
  }
  return (CSysProc*)result;
}
/// <summary>
/// Reads the byte at 2689 as a flag; any non-zero value counts as true.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool SensorSysProcGetFlag(CSensorSysProc* self) {
  return *(sbyte*)((nint)self + 2689) != 0;
}
/// <summary>
/// Stores the flag as one byte at 2689, the same byte SensorSysProcGetFlag reads.
/// </summary>
internal static unsafe void SensorSysProcSetFlag(CSensorSysProc* self, [MarshalAs(UnmanagedType.U1)] bool flg) {
  *(bool*)((nint)self + 2689) = flg;
}
/// <summary>
/// Reads the byte at 2690 the same way, as a flag where any non-zero value counts as true.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool SensorSysProcGetSecondFlag(CSensorSysProc* self) {
  return *(sbyte*)((nint)self + 2690) != 0;
}
/// <summary>
/// Destroys the object through bnp, viewing it as a CSensorSysProc.
/// </summary>
internal static unsafe void CalculatedSysProcDestroy(CCalculatedSysProc* self) {
  bnp((CSensorSysProc*)self);
}
/// <summary>
/// Copies the 8-byte value stored at 2712 into the caller's value and returns that pointer. Byte
/// 2712 lies just past the 2712 bytes that SensorSysProcClone allocates for a CSensorSysProc.
/// </summary>
internal static unsafe fn* CalculatedSysProcGetValue(CCalculatedSysProc* self, fn* value) {
  *(long*)value = *(long*)((nint)self + 2712);
  return value;
}
/// <summary>
/// Releases for fp, fq, fr, fs, fu and fv slots follow the same free-then-zero steps as every other
/// GcRootRelease.
/// </summary>
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void GcRootRelease(fp* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void GcRootRelease(fq* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void GcRootRelease(fr* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void GcRootRelease(fs* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe fs* GcRootCopy(fs* root, fs* other) {
  nint otherPtr;
  IntPtr copy;
  GCHandle source;
  otherPtr = new System.IntPtr(*(int*)other);
  source = (GCHandle) otherPtr;
  copy = (IntPtr)GCHandle.Alloc(source.Target);
  *(int*)root = (int)copy;
  return root;
}
/// <summary>
/// Boxes the ENUM_SYS_PROC_TYPE_EX value into a new handle stored in root, like the ENUM_SUB_QUAL
/// initialiser for dy.
/// </summary>
internal static unsafe ei* GcRootInit(ei* root, ENUM_SYS_PROC_TYPE_EX value) {
  IntPtr handle;

  handle = (IntPtr)GCHandle.Alloc(value);
  *(int*)root = (int)handle;
  return root;
}
[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void GcRootRelease(fu* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void GcRootRelease(fv* root) {
  nint handlePtr;
  GCHandle handle;
  handlePtr = new System.IntPtr(*(int*)root);
  handle = (GCHandle) handlePtr;
  handle.Free();
  *(int*)root = 0;
}
}
