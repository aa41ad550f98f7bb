// Native side of the mixed DataMgrLib assembly that the GCHandle/boost glue in Module1.cs and
// Module1.RecordHandles.cs names. No managed job runs through it: the types are opaque and the functions are
// the native routines, declared as the decompiled code declares Module1.delete.
using System.Runtime.CompilerServices;
using System.Security;

/// <summary>
/// These fieldless structs serve only as pointer targets for the native declarations below. The
/// managed side can hold and pass pointers to them, but cannot read the native objects or size
/// them. sizeof gives 1 for each, not the native object's size, so no pointer arithmetic or
/// allocation may be based on it.
/// </summary>
internal struct BatTypeHandle { }
internal struct CDataSample { }
internal struct CDataType { }
internal struct CDataTypeDef { }
internal struct CDeviceDef { }
internal struct CGraphDef { }
internal struct CMGDDeviceDef { }
internal struct CModuleDef { }
internal struct COmegaDatabaseManager { }
internal struct COmegaNodeManager { }
internal struct CUnitDef { }
internal struct ConfigurationDataHandle { }
internal struct DataPointsSetHandle { }
internal struct DataSetHandle { }
internal struct DataSetIdPointer { }
internal struct DataTypeIdPointer { }
internal struct DataTypeObjectHandle { }
internal struct DataUnitDataHandle { }
internal struct DatabaseHandle { }
internal struct ElnonoQuanDataHandle { }
internal struct ElnonoQuantityHandle { }
internal struct GenericQuantityHandle { }
internal struct LevelUnits { }
internal struct NativeThunk01 { }
internal struct NativeThunk02 { }
internal struct NativeThunk03 { }
internal struct NativeThunk04 { }
internal struct NativeThunk05 { }
internal struct NativeThunk06 { }
internal struct NativeThunk07 { }
internal struct NativeThunk08 { }
internal struct NativeThunk09 { }
internal struct NativeThunk10 { }
internal struct NativeThunk11 { }
internal struct NativeThunk12 { }
internal struct NativeThunk13 { }
internal struct NativeThunk14 { }
internal struct NativeThunk15 { }
internal struct NativeThunk16 { }
internal struct NativeThunk18 { }
internal struct NativeThunk20 { }
internal struct NativeThunk21 { }
internal struct NodeIdPointer { }
internal struct NotificationGroupHandle { }
internal struct PartitionDataHandle { }
internal struct PrimaryDeviceDataHandle { }
internal struct ProbeTypeHandle { }
internal struct QuantityIdPointer { }
internal struct SampleAllocator { }
internal struct SampleRange { }
internal struct SampleStorage { }
internal struct SampleVector { }
internal struct ScheduleTaskHandle { }
internal struct ScheduleTimeHandle { }
internal struct SiteIdPointer { }
internal struct UnitIdInterfaceHandle { }
internal struct UnitIdPointer { }
internal struct UnitIdPointerHandle { }
internal struct UnitTypeHandle { }
internal struct UserDataHandle { }
/// <summary>
/// Two separate outer types keep their nested __clr_placement_new_t tags distinct types. A
/// signature taking one of these tags does not accept the other.
/// </summary>
internal struct ClrPlacementNewTags { internal struct __clr_placement_new_t { } }
internal struct ClrPlacementNewTagsJ { internal struct __clr_placement_new_t { } }

namespace std
{
    /// <summary>
    /// This is a distinct type from the global SampleStorage. sb and bub take pointers to this one,
    /// so the std qualification matters when passing storage to them.
    /// </summary>
    internal struct SampleStorage { }
    /// <summary>
    /// sj takes a pointer to this tag as its value argument, so callers need such a pointer even
    /// though the type holds nothing.
    /// </summary>
    internal struct _Value_init_tag { }
}

namespace boost
{
    /// <summary>
    /// Like the std types, these boost types carry no data and exist only so the pointer and nested
    /// type names resolve.
    /// </summary>
    internal struct VariantBuffer { }
    internal struct VariantHolder { internal struct has_fallback_type_ { } }
}

namespace boost.mpl
{
    internal struct ElementType { }
    internal struct TypeList { }
}

namespace boost.detail.variant
{
    internal struct StorageA { }
    internal struct StorageB { }
    internal struct StorageC { }
    internal struct StorageD { }
    internal struct VariantVisitor { }
    internal struct VisitorState { }
    internal struct apply_visitor_unrolled { }
}

unsafe partial class Module1
{
    /// <summary>
    /// MethodImplOptions.Unmanaged marks each declaration below as native code of the mixed
    /// assembly with no managed body. PreserveSig keeps the return type as declared.
    /// SuppressUnmanagedCodeSecurity skips the code-access stack walk on every call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowMemoryException();
    /// <summary>
    /// hr is a signed HRESULT, so failure codes above 0x7FFFFFFF must be passed with an unchecked
    /// cast to int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowOleException(int hr);
    /// <summary>
    /// As the CRT routine it names, this does not return to its caller, so code placed after a call
    /// to it is never reached.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void pt();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void su(uint block);
    /// <summary>
    /// The sample functions take raw CDataSample pointers with no marshalling or pinning, so the
    /// pointer must stay valid for the whole call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern int GetSampleFlags(CDataSample* sample);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void SetSampleFlags(CDataSample* sample, int flags);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void SetSampleValue(CDataSample* sample, double value);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void ClearSample(CDataSample* sample);
    /// <summary>
    /// Sizes and counts here are uint, so a negative int cast on the way in becomes a very large
    /// value rather than an error.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void sj(SampleVector* samples, uint newSize, std._Value_init_tag* value);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern CDataSample* sk(CDataSample* last, uint count, SampleAllocator* allocator);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void abw(CUnitDef* unit);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void abx(CUnitDef* dst, CUnitDef* src);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void aed(CMGDDeviceDef* device);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void sb(std.SampleStorage* a, std.SampleStorage* b);
    /// <summary>
    /// Parameters run destination then source, as in abx. Both have the same pointer type, so
    /// swapping them still compiles.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern void bub(std.SampleStorage* dst, std.SampleStorage* src);
}
