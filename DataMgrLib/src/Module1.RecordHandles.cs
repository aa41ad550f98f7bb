/*
 * Lets native-layout records hold managed objects by storing a GCHandle in their first
 * pointer-sized slot, and releases the raw storage those records own. Each wrapped type gets a
 * getter that resolves the stored handle and casts its target, and a Free that releases the handle
 * and zeroes the slot. Most also get a Copy that allocates a fresh handle to the same target, and
 * many get an Assign that allocates a handle for a given object. The remaining helpers decode a
 * signed variant discriminator, free heap blocks referenced from storage structs, and move, swap
 * or copy manager records made of two 32-bit fields.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using LorsaNor;

internal partial class Module1
{
  /// <summary>
  /// Frees with Marshal.FreeHGlobal and ignores size, so the pointer must come from an allocation
  /// FreeHGlobal can release; every pointer freed in this file passes through here.
  /// </summary>
  internal static unsafe void delete(void* ptr, uint size) => Marshal.FreeHGlobal((IntPtr)ptr);

  internal unsafe static void ReleaseVariant(boost.VariantHolder* a)
  {
    // The first int of the holder is a signed discriminator; a negative value n stands for index
    // -1 - n, so -1 maps to 0 and -3 maps to 2, while non-negative values map to themselves.
    int index = *(int*) a;
    int top;
    if (index < 0)
      top = -1 - index;
    else
      top = index;
    // The raw sign is kept separately because only negative discriminators mean the slot at offset
    // 8 holds a pointer that must be freed.
    int num = index;
    switch (top)
    {
      // Cases 0 through 3 act the same: a negative discriminator frees the pointer stored 8 bytes
      // into the holder, and a non-negative one frees nothing. Example: discriminator -2 gives
      // index 1 and frees that pointer, while discriminator 1 also gives index 1 but frees
      // nothing.
      case 0:
        if (num < 0)
          Module1.delete(*(void**) ((nint) a + 8), 8u);
        break;
      case 1:
        if (num < 0)
          Module1.delete(*(void**) ((nint) a + 8), 8u);
        break;
      case 2:
        if (num < 0)
          Module1.delete(*(void**) ((nint) a + 8), 8u);
        break;
      case 3:
        if (num < 0)
          Module1.delete(*(void**) ((nint) a + 8), 8u);
        break;
      // Indexes above 3 release nothing.
      default:
        Module1.NoOp();
        break;
    }
  }

  internal unsafe static void DestroyBuffer(boost.VariantBuffer* a)
  {
  }

  /// <summary>
  /// Uses the same decoding as ReleaseVariant and returns only the index, dropping the sign: 5
  /// gives 5, -1 gives 0, -4 gives 3.
  /// </summary>
  internal unsafe static int GetWhichIndex(boost.VariantHolder* a) => *(int*) a >= 0 ? *(int*) a : -1 - *(int*) a;

  /// <summary>
  /// The buffer's storage begins at offset zero, so its own address is the storage address.
  /// </summary>
  internal unsafe static void* GetBufferAddress(boost.VariantBuffer* a) => (void*) a;

  internal static void NoOp()
  {
  }

  /// <summary>
  /// None of the visitor, storage, index or fallback arguments is read; the result is null for any
  /// input.
  /// </summary>
  internal unsafe static UnitTypeHandle* VisitUnrolled(
    UnitTypeHandle* a,
    int internalWhich,
    boost.detail.variant.VariantVisitor* visitor,
    void* storage,
    boost.detail.variant.apply_visitor_unrolled* unrolled,
    boost.VariantHolder.has_fallback_type_ fallback,
    int logicalWhich)
  {
    Module1.ClearVisitResult(a);
    return null;
  }

  /// <summary>
  /// Like VisitUnrolled, returns null for any arguments without reading them.
  /// </summary>
  internal unsafe static UnitTypeHandle* VisitUnrolledWithTypes(
    UnitTypeHandle* a,
    int internalWhich,
    int logicalWhich,
    boost.detail.variant.VariantVisitor* visitor,
    void* storage,
    boost.mpl.ElementType element,
    boost.VariantHolder.has_fallback_type_ fallback,
    boost.mpl.TypeList* types,
    boost.detail.variant.VisitorState* state)
  {
    Module1.ClearVisitResult(a);
    return null;
  }

  /// <summary>
  /// The first pointer-sized field of the storage is the heap block it owns; this and the three
  /// helpers below differ only in the struct type they accept.
  /// </summary>
  internal unsafe static void ReleaseStorageA(boost.detail.variant.StorageA* a) => Module1.delete(*(void**) a, 8u);

  internal unsafe static void ReleaseStorageB(boost.detail.variant.StorageB* a) => Module1.delete(*(void**) a, 8u);

  internal unsafe static void ReleaseStorageC(boost.detail.variant.StorageC* a) => Module1.delete(*(void**) a, 8u);

  internal unsafe static void ReleaseStorageD(boost.detail.variant.StorageD* a) => Module1.delete(*(void**) a, 8u);

  internal static long GetZeroOffset() => 0L;

  /// <summary>
  /// Returns null and writes nothing through a.
  /// </summary>
  internal unsafe static UnitTypeHandle* ClearVisitResult(UnitTypeHandle* a) => null;

  /// <summary>
  /// The LevelUnits record is read as a handle slot, so its first field must be the GCHandle that
  /// FreeLevelUnitsHandle releases.
  /// </summary>
  internal unsafe static void ReleaseLevelUnits(LevelUnits* ptr) => Module1.FreeLevelUnitsHandle((NativeThunk13*) ptr);

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeObjectHandle(NativeThunk12* thisInst)
  {
    // The slot holds the raw GCHandle value; after Free it is set to zero so the record no longer
    // names a released handle. A second Free on the zeroed slot would build an unallocated
    // GCHandle, which Free rejects with InvalidOperationException.
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static NativeThunk12* CopyObjectHandle(NativeThunk12* pthis, NativeThunk12* other)
  {
    // Allocates a new Normal handle to the same target rather than reusing the source's, so each
    // slot owns its own handle and both must be freed separately. Any handle already in pthis is
    // overwritten without release, so pthis is expected to be empty. Returns pthis so the call can
    // be used in an expression.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeObjectHandleCopy(NativeThunk14* thisInst)
  {
    // Same release sequence as FreeObjectHandle, for the NativeThunk14 slot.
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static NativeThunk14* CopyObjectHandleCopy(NativeThunk14* pthis, NativeThunk14* other)
  {
    // Same copy as CopyObjectHandle: the new slot gets its own handle to the shared target.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static ENUM_LEVEL_UNITS_EX GetLevelUnits(NativeThunk13* ptr) => (ENUM_LEVEL_UNITS_EX) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeLevelUnitsHandle(NativeThunk13* thisInst)
  {
    // Also reached through ReleaseLevelUnits.
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static NativeThunk13* CopyLevelUnitsHandle(NativeThunk13* pthis, NativeThunk13* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static void DisposeDevice(CMGDDeviceDef* ptr)
  {
    // The device record is read as a value-type handle slot; the target is a boxed object, so
    // Dispose runs on the box the handle holds. Targets that do not implement IDisposable are
    // skipped.
    IDisposable disposable = Module1.GetValueType((NativeThunk15*) ptr) as IDisposable;
    if (disposable != null)
      disposable.Dispose();
  }

  internal unsafe static void DestroyDevice(CMGDDeviceDef* ptr)
  {
    // Disposal runs first, while the slot still resolves to its target; only then is ptr passed to
    // aed.
    Module1.DisposeDevice(ptr);
    Module1.aed(ptr);
  }

  /// <summary>
  /// Returns the array object the handle refers to, not a duplicate; changes made through it are
  /// seen by every holder of that handle.
  /// </summary>
  [SecuritySafeCritical]
  internal unsafe static byte[] GetByteArray(NativeThunk18* ptr) => (byte[]) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  /// <summary>
  /// Identical to GetByteArray: it returns the same array instance, not a copy.
  /// </summary>
  [SecuritySafeCritical]
  internal unsafe static byte[] GetByteArrayCopy(NativeThunk18* ptr) => (byte[]) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeByteArrayHandle(NativeThunk18* thisInst)
  {
    // Releases the byte array's handle; the array stays alive only while other references to it
    // exist.
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SecuritySafeCritical]
  internal unsafe static DataUnitID GetDataUnitId(NativeThunk16* ptr) => (DataUnitID) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeDataUnitIdHandle(NativeThunk16* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static NativeThunk16* CopyDataUnitIdHandle(NativeThunk16* pthis, NativeThunk16* other)
  {
    // The copy gets an independent handle to the same DataUnitID target.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static ValueType GetValueTypeCopy(NativeThunk15* ptr) => (ValueType) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecuritySafeCritical]
  internal unsafe static ValueType GetValueType(NativeThunk15* ptr) => (ValueType) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static NativeThunk15* SetValueType(NativeThunk15* thisInst, ValueType t)
  {
    // GCHandle is a struct wrapping the handle value, so setting Target on this local copy still
    // retargets the handle stored in the slot; no new handle is allocated and the slot is
    // unchanged. The handle must already be allocated, or setting Target throws
    // InvalidOperationException.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) thisInst);
    gcHandle.Target = t;
    return thisInst;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeValueTypeHandle(NativeThunk15* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static NativeThunk15* CopyValueTypeHandle(NativeThunk15* pthis, NativeThunk15* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static void ReleaseDatabaseManager(COmegaDatabaseManager* ptr)
  {
    // The second 32-bit field, 4 bytes in, is what the manager holds; zero means nothing is held
    // and su is not called.
    uint nodeManager = *(uint*) ((nint) ptr + 4);
    if (nodeManager != 0U)
      Module1.su(nodeManager);
  }

  /// <summary>
  /// Moves ownership: both fields are copied into pDest and then cleared in pSource, so only pDest
  /// refers to the held value and a later ReleaseDatabaseManager on pSource does nothing. Whatever
  /// pDest held before is overwritten without release, so pDest is expected to be empty.
  /// </summary>
  internal unsafe static COmegaDatabaseManager* MoveDatabaseManager(
    COmegaDatabaseManager* pDest,
    COmegaDatabaseManager* pSource)
  {
    *(int*) pDest = 0;
    *(int*) ((nint) pDest + 4) = 0;
    *(int*) pDest = *(int*) pSource;
    *(int*) ((nint) pDest + 4) = *(int*) ((nint) pSource + 4);
    *(int*) pSource = 0;
    *(int*) ((nint) pSource + 4) = 0;
    return pDest;
  }

  internal unsafe static COmegaDatabaseManager* SwapDatabaseManager(
    COmegaDatabaseManager* pthis,
    COmegaDatabaseManager* other)
  {
    // Hands the whole record to sb, read as a SampleStorage.
    Module1.sb((std.SampleStorage*) pthis, (std.SampleStorage*) other);
    return pthis;
  }

  internal unsafe static COmegaDatabaseManager* CopyDatabaseManager(
    COmegaDatabaseManager* pDest,
    COmegaDatabaseManager* pSource)
  {
    // Delegates the field copy to bub with both records read as SampleStorage.
    Module1.bub((std.SampleStorage*) pDest, (std.SampleStorage*) pSource);
    return pDest;
  }

  internal unsafe static COmegaNodeManager* SwapNodeManager(COmegaNodeManager* pthis, COmegaNodeManager* other)
  {
    // Only the part starting 4 bytes in is passed to sb, so the first 32-bit field of each node
    // manager keeps its value.
    Module1.sb((std.SampleStorage*) ((nint) pthis + 4), (std.SampleStorage*) ((nint) other + 4));
    return pthis;
  }

  [SpecialName]
  internal unsafe static NativeThunk18* CopyByteArrayHandle(NativeThunk18* pthis, NativeThunk18* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static NativeThunk18* AssignByteArray(NativeThunk18* pthis, byte[] t)
  {
    // Allocates a new Normal handle for t and writes it into the slot without releasing any handle
    // already there; the slot must later go through FreeByteArrayHandle, or the handle and the
    // array it keeps alive remain allocated.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CConfigurationDataEx GetConfigurationData(ConfigurationDataHandle* ptr) => (CConfigurationDataEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecuritySafeCritical]
  internal unsafe static NotificationGroupID GetNotificationGroupId(NotificationGroupHandle* ptr) => (NotificationGroupID) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeNotificationGroupHandle(NotificationGroupHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeUserDataHandle(UserDataHandle* thisInst)
  {
    // Releases the handle for user data and zeroes the slot, matching the other Free helpers.
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static UserDataHandle* CopyUserDataHandle(UserDataHandle* pthis, UserDataHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static UserDataHandle* AssignUserData(UserDataHandle* pthis, CUserDataEx t)
  {
    // Each Assign allocates a separate handle, so assigning the same object twice yields two
    // handles that must each be freed.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CDataPointsSetEx GetDataPointsSet(DataPointsSetHandle* ptr) => (CDataPointsSetEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeDataPointsSetHandle(DataPointsSetHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static DataPointsSetHandle* CopyDataPointsSetHandle(DataPointsSetHandle* pthis, DataPointsSetHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static DataPointsSetHandle* AssignDataPointsSet(DataPointsSetHandle* pthis, CDataPointsSetEx t)
  {
    // Overwrites the slot with a fresh handle to t; pair it with FreeDataPointsSetHandle.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CDataSetEx GetDataSet(DataSetHandle* ptr) => (CDataSetEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeDataSetHandle(DataSetHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static DataSetHandle* CopyDataSetHandle(DataSetHandle* pthis, DataSetHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    // The data set copy holds its own handle, so freeing the source leaves this slot valid.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static DataSetHandle* AssignDataSet(DataSetHandle* pthis, CDataSetEx t)
  {
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CScheduleTaskEx GetScheduleTask(ScheduleTaskHandle* ptr) => (CScheduleTaskEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeScheduleTaskHandle(ScheduleTaskHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static ScheduleTaskHandle* CopyScheduleTaskHandle(ScheduleTaskHandle* pthis, ScheduleTaskHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static ScheduleTaskHandle* AssignScheduleTask(ScheduleTaskHandle* pthis, CScheduleTaskEx t)
  {
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CScheduleTimeEx GetScheduleTime(ScheduleTimeHandle* ptr) => (CScheduleTimeEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeScheduleTimeHandle(ScheduleTimeHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static ScheduleTimeHandle* CopyScheduleTimeHandle(ScheduleTimeHandle* pthis, ScheduleTimeHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static ScheduleTimeHandle* AssignScheduleTime(ScheduleTimeHandle* pthis, CScheduleTimeEx t)
  {
    // As with the other Assign helpers, the previous slot contents are not released first.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CElnonoQuanDataEx GetElnonoQuanData(ElnonoQuanDataHandle* ptr) => (CElnonoQuanDataEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeElnonoQuanDataHandle(ElnonoQuanDataHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static ElnonoQuanDataHandle* CopyElnonoQuanDataHandle(ElnonoQuanDataHandle* pthis, ElnonoQuanDataHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static ElnonoQuanDataHandle* AssignElnonoQuanData(ElnonoQuanDataHandle* pthis, CElnonoQuanDataEx t)
  {
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static ElnonoQuantityID GetElnonoQuantityId(ElnonoQuantityHandle* ptr) => (ElnonoQuantityID) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeElnonoQuantityHandle(ElnonoQuantityHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static ElnonoQuantityHandle* CopyElnonoQuantityHandle(ElnonoQuantityHandle* pthis, ElnonoQuantityHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CDataUnitDataEx GetDataUnitData(DataUnitDataHandle* ptr) => (CDataUnitDataEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeDataUnitDataHandle(DataUnitDataHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static DataUnitDataHandle* CopyDataUnitDataHandle(DataUnitDataHandle* pthis, DataUnitDataHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    // The copied slot refers to the same CDataUnitDataEx object, so changes through either slot
    // are visible through both.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static DataUnitDataHandle* AssignDataUnitData(DataUnitDataHandle* pthis, CDataUnitDataEx t)
  {
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static GenericQuantityID GetGenericQuantityId(GenericQuantityHandle* ptr) => (GenericQuantityID) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeGenericQuantityHandle(GenericQuantityHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static GenericQuantityHandle* CopyGenericQuantityHandle(GenericQuantityHandle* pthis, GenericQuantityHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CPrimaryDeviceDataEx GetPrimaryDeviceData(PrimaryDeviceDataHandle* ptr) => (CPrimaryDeviceDataEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreePrimaryDeviceDataHandle(PrimaryDeviceDataHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static PrimaryDeviceDataHandle* CopyPrimaryDeviceDataHandle(PrimaryDeviceDataHandle* pthis, PrimaryDeviceDataHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static PrimaryDeviceDataHandle* AssignPrimaryDeviceData(PrimaryDeviceDataHandle* pthis, CPrimaryDeviceDataEx t)
  {
    // Allocates the primary device data handle; FreePrimaryDeviceDataHandle releases it.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CPartitionDataEx GetPartitionData(PartitionDataHandle* ptr) => (CPartitionDataEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreePartitionDataHandle(PartitionDataHandle* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static PartitionDataHandle* CopyPartitionDataHandle(PartitionDataHandle* pthis, PartitionDataHandle* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static PartitionDataHandle* AssignPartitionData(PartitionDataHandle* pthis, CPartitionDataEx t)
  {
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CSysProcAddressEx GetSysProcAddress(NativeThunk21* ptr) => (CSysProcAddressEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeSysProcAddressHandle(NativeThunk21* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static NativeThunk21* CopySysProcAddressHandle(NativeThunk21* pthis, NativeThunk21* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static NativeThunk21* AssignSysProcAddress(NativeThunk21* pthis, CSysProcAddressEx t)
  {
    // Allocates a handle for t in the NativeThunk21 slot without freeing any earlier one.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  [SecuritySafeCritical]
  internal unsafe static CSysProcDataEx GetSysProcData(NativeThunk20* ptr) => (CSysProcDataEx) GCHandle.FromIntPtr(new IntPtr(*(void**) ptr)).Target;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeSysProcDataHandle(NativeThunk20* thisInst)
  {
    IntPtr thisInst1 = new IntPtr(*(void**) thisInst);
    ((GCHandle) thisInst1).Free();
    *(void**) thisInst = (void*) (IntPtr) 0;
  }

  [SpecialName]
  internal unsafe static NativeThunk20* CopySysProcDataHandle(NativeThunk20* pthis, NativeThunk20* other)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(void**) other);
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }

  internal unsafe static NativeThunk20* AssignSysProcData(NativeThunk20* pthis, CSysProcDataEx t)
  {
    // Allocates a new handle for t in the NativeThunk20 slot; FreeSysProcDataHandle releases it
    // and zeroes the slot.
    IntPtr thisInst = (IntPtr) GCHandle.Alloc(t);
    *(void**) pthis = (void*) thisInst;
    return pthis;
  }
}
