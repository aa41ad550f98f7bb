// The native records of the mixed assembly, written from the code that reads them: named fields
// where Module1 and the wrappers name them, at the offsets Module1 reads by number (CopyConfiguration,
// InitGeometry, Module1.EnsembleReadersAndFlowProfile.cs). The layout is the 32-bit one the
// decompiled code assumes: pointers held in int fields point into the low native heap of
// Module1.Heap.cs.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 872)]
public unsafe struct CMGDConfiguration
{
    [FieldOffset(8)] public long dopOriginalId;
    [FieldOffset(16)] public long unitId;
    [FieldOffset(32)] public sbyte nAdcpType;
    // CString slots (each holds the address of a Module1.Heap string block, 0 when empty).
    [FieldOffset(36)] public int szFirmwareRevision;
    /// <summary>
    /// Like every CString slot, change it only through SetCString, which frees the previous block.
    /// A plain int write would leak the block or leave it to be freed twice.
    /// </summary>
    [FieldOffset(40)] public int szSerialNumber;
    [FieldOffset(44)] public int szSiteID;
    /// <summary>
    /// Two bytes placed between the unnamed CString slots at 48 and 56, which DestroyConfiguration
    /// also frees. A wider write here would overwrite the slot at 56.
    /// </summary>
    [FieldOffset(52)] public short nSampleTime;
    [FieldOffset(60)] public byte nRecording;
    [FieldOffset(64)] public int nStartPort;
    [FieldOffset(68)] public int nStartBaud;
    [FieldOffset(72)] public int nRecordPort;
    [FieldOffset(76)] public int nRecordBaud;
    [FieldOffset(80)] public int szPhoneNumber;
    [FieldOffset(84)] public byte nDisplayType;
    [FieldOffset(88)] public int szExternalAddress;
    [FieldOffset(92)] public int bFixedFormat;
    [FieldOffset(96)] public int bSoftBreak;
    [FieldOffset(100)] public byte nFormat;
    [FieldOffset(104)] public int bQVDFormat;
    [FieldOffset(108)] public int bVelocity;
    [FieldOffset(112)] public int bCorrelation;
    [FieldOffset(116)] public int bAmplitude;
    [FieldOffset(120)] public int bPercentGood;
    [FieldOffset(124)] public int bHRW;
    [FieldOffset(128)] public int bShape;
    [FieldOffset(132)] public int bRecord;
    [FieldOffset(136)] public int bOutput;
    [FieldOffset(140)] public byte nReduced;
    [FieldOffset(142)] public short nSampleInterval;
    [FieldOffset(144)] public int bMode12;
    [FieldOffset(148)] public byte nDeployment;
    [FieldOffset(152)] public double nDepth;
    [FieldOffset(160)] public short nIceDepthAvgPings;
    [FieldOffset(168)] public double nIceDepth;
    [FieldOffset(176)] public double nVelocity;
    [FieldOffset(184)] public byte nBarCorrType;
    [FieldOffset(185)] public byte nBarCorrSensor;
    [FieldOffset(192)] public double nBarCorrSpan;
    [FieldOffset(200)] public double nBarCorrOffset;
    [FieldOffset(208)] public int bShallow;
    [FieldOffset(212)] public int bReverse;
    [FieldOffset(216)] public int bFish;
    [FieldOffset(220)] public byte nConsecutivePings;
    [FieldOffset(221)] public byte nMinimumPercentGood;
    [FieldOffset(222)] public ushort nNumberAverageIntervals;
    [FieldOffset(224)] public int bGrid;
    [FieldOffset(228)] public int bConfigCells;
    [FieldOffset(232)] public double nIceThickness;
    [FieldOffset(240)] public byte nComposition;
    [FieldOffset(241)] public byte nInstallation;
    [FieldOffset(242)] public byte nFrequency;
    [FieldOffset(248)] public double nDepthOffset;
    [FieldOffset(256)] public byte nMode;
    [FieldOffset(257)] public byte nStartAddress;
    [FieldOffset(258)] public byte nStopAddress;
    [FieldOffset(264)] public double nA;
    [FieldOffset(272)] public double nB;
    [FieldOffset(280)] public double nC;
    [FieldOffset(288)] public int nBurst;
    [FieldOffset(292)] public short nAverage;
    [FieldOffset(294)] public short nInterval;
    [FieldOffset(296)] public double nHighFlowEnter;
    [FieldOffset(304)] public double nHighFlowExit;
    [FieldOffset(312)] public double nAvgCellHighEnter;
    [FieldOffset(320)] public double nAvgCellHighExit;
    [FieldOffset(328)] public double nDepthHighEnter;
    [FieldOffset(336)] public double nDepthHighExit;
    [FieldOffset(344)] public long nVICold;
    [FieldOffset(352)] public long nVIRough;
    [FieldOffset(360)] public long nVIPipe;
    [FieldOffset(368)] public long nVISolid;
    [FieldOffset(376)] public long nVIOther;
    [FieldOffset(384)] public byte nAvgCellHighSelect;
    [FieldOffset(392)] public double nManSLDepth;
    [FieldOffset(400)] public double nManSLDepthOffset;
    [FieldOffset(408)] public double nManSLCircDiameter;
    [FieldOffset(416)] public double nManSLRectWidth;
    [FieldOffset(424)] public double nManSLRectHeight;
    /// <summary>
    /// Three doubles at 432, 456, 480 and 504 for the four segment arrays, each reached 1-based.
    /// GetTrapWidth(c, 1) reads element 0. Index 0 becomes -1, and cast to uint that exceeds 2, so
    /// the getter gives -1.0; index 4 also gives -1.0.
    /// </summary>
    [FieldOffset(432)] public fixed double nManSLEllipArrayWidth[3];
    [FieldOffset(456)] public fixed double nManSLEllipArrayHeight[3];
    [FieldOffset(480)] public fixed double nManSLEllipArrayMJR[3];
    [FieldOffset(504)] public fixed double nManSLEllipArrayAngle[3];
    /// <summary>
    /// Twenty X values fill 528 to 687, and the Y array follows at 688 to 847. GetPointX and
    /// GetPointY accept indices 1 to 20 and give -1.0 otherwise.
    /// </summary>
    [FieldOffset(528)] public fixed double nManSLPolyArrayX[20];
    [FieldOffset(688)] public fixed double nManSLPolyArrayY[20];
    /// <summary>
    /// The point getters do not check this count; a count above 20 still yields -1.0 for points
    /// past 20.
    /// </summary>
    [FieldOffset(848)] public int nManSLPolyArrayCount;
    // CStringArray of advanced commands at 852: data block at 856, size at 860, capacity at 864.
}

/// <summary>
/// One instrument ensemble: the raw bytes (buffer at 4) and the offsets of its sections within
/// them (0 when the ensemble has no such section).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 132)]
public unsafe struct CMGDDataReading
{
    /// <summary>
    /// Heap address of the raw ensemble bytes, nCapacity bytes long. ClearReading frees it and
    /// zeroes every byte from offset 4 on. CopyReading gives the copy its own buffer of nData
    /// bytes, so the two readings never share one.
    /// </summary>
    [FieldOffset(4)] public int pData;
    /// <summary>
    /// Set once the fourth byte arrives, as the 16-bit field at offset 2 plus the two checksum
    /// bytes: a field of 16 gives 18. A total below 8 restarts the search for the 7F 7F header.
    /// </summary>
    [FieldOffset(8)] public int nLength;
    /// <summary>
    /// Bytes stored so far. It falls back to 0 while the first two bytes are not 7F. Once it
    /// reaches nLength, AddReadingByte ignores further bytes.
    /// </summary>
    [FieldOffset(12)] public int nData;
    /// <summary>
    /// Written once, when the last byte arrives: 1 from ValidateReading, otherwise 0.
    /// </summary>
    [FieldOffset(16)] public int valid;
    /// <summary>
    /// Grows by doubling from 64 bytes. The old buffer is copied and then freed.
    /// </summary>
    [FieldOffset(20)] public int nCapacity;
    [FieldOffset(28)] public int nSystemPowerUp;
    /// <summary>
    /// Section offsets are filled when the ensemble completes. Byte 5 counts the sections, and
    /// their offsets sit at 6, 8, 10 and so on. An offset whose id would overlap the last two bytes
    /// is skipped, and 0 means the section is absent.
    /// </summary>
    [FieldOffset(32)] public int zda;
    [FieldOffset(36)] public int pa1;
    /// <summary>
    /// When this is 0, ReadReadingNumber gives -32768 and GetReadingTime gives DateTime.MinValue.
    /// Example: a low word of 5 and byte +11 of 1 give ensemble number 65541.
    /// </summary>
    [FieldOffset(40)] public int nVariableLeader;
    [FieldOffset(44)] public int gga;
    [FieldOffset(48)] public int dbtbase;
    [FieldOffset(52)] public int pVelocity;
    [FieldOffset(56)] public int pCorrelation;
    [FieldOffset(60)] public int pAmplitude;
    [FieldOffset(64)] public int pPercentGood;
    [FieldOffset(68)] public int nr1;
    [FieldOffset(80)] public int pModelChannelRecord;
    [FieldOffset(88)] public int vtg;
    /// <summary>
    /// Set to 1 when any section id in the table matches none of the known ids. Nothing clears it
    /// short of ClearReading.
    /// </summary>
    [FieldOffset(92)] public int unknown;
    [FieldOffset(108)] public int gsb;
    [FieldOffset(116)] public int ter;
    [FieldOffset(120)] public int pModelFlowRecord;
    [FieldOffset(128)] public int pGridProfile;
}

/// <summary>A CObArray of readings at 4: data block at 8, size at 12, capacity at 16.</summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct CMGDDataSet
{
}

/// <summary>
/// The communications object: configuration at 8, display list (CPtrArray) at 16, the two data
/// sets at 40 and 64, the abort flag at 104.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 168)]
public unsafe struct CMGDCommunications
{
    /// <summary>
    /// Each 24-byte data set holds a CObArray at its own +4. This one therefore spans 40 to 63,
    /// with its data-block pointer at 48, and realtimeData spans 64 to 87.
    /// </summary>
    [FieldOffset(40)] public CMGDDataSet downloadedData;
    [FieldOffset(64)] public CMGDDataSet realtimeData;
    [FieldOffset(96)] public int downloadSize;
    [FieldOffset(100)] public int downloadReceived;
}

/// <summary>
/// These records have no fields. Code reaches them only through pointers and numeric offsets, so
/// Size alone fixes their sizeof.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 472)] public struct CMGDFlowProfile { }
[StructLayout(LayoutKind.Sequential, Size = 80)] public struct CMGDProfileSettings { }
[StructLayout(LayoutKind.Sequential, Size = 456)] public struct CMGDGeometry { }
[StructLayout(LayoutKind.Sequential, Size = 4120)] public struct CMGDSocket { }
[StructLayout(LayoutKind.Sequential, Size = 1044)] public struct CMGDYModemBlock { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMGDCommunicationsDevice { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMGDCommunicationsDisplay { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMGDCommunicationsLog { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMGDCommunicationsSerial { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMGDCommunicationsSerialSim { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CMGDStringParser { }
/// <summary>A display: message count at 4, the GCHandle of its communications object at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct NORVIVOEventDisplay { }
/// <summary>
/// An array stores a CObject pointer as a 4-byte int element, as ObArraySetAtGrow does.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CObject { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CException { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CArchive { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CDumpContext { }
/// <summary>
/// The shared array helpers read the data block at +4, the size at +8 and the capacity at +12.
/// CMGDDataSet's 24 bytes are 4 plus these 20.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CObArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CPtrArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CStringArray { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct VariantValue { }
/// <summary>
/// A single CString slot. ConstructElement sets it to 0 before copying text in, so it must not
/// already own a block; DestroyElement frees the block.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct ElementRef { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct LongValueA { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct LongValueB { }
[StructLayout(LayoutKind.Sequential, Size = 6)] public struct CRC_TYPE { }
/// <summary>
/// Holds three 4-byte addresses: first at 0, last at 4 and end at 8. InsertWithGrowth takes the
/// count from last minus first, shifted right by 2, so 12 bytes means 3 elements.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct PointerVector { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct PointerList { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct ArrayAllocator { }
[StructLayout(LayoutKind.Sequential)] public struct __clr_placement_new_t { }

internal static class f
{
    [StructLayout(LayoutKind.Sequential)] public struct __clr_placement_new_t { }
}

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct COleDateTimeSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CComBSTR { }
}

/// <summary>A small buffer with inline storage; Indirection points at Inline0 until it is grown.</summary>
public unsafe struct CharBuffer
{
    public byte* Indirection;
    public byte Inline0;
}

public unsafe struct ByteBuffer
{
    public byte* Indirection;
    public byte Inline0;
}

// Reference-counter blocks of the handles: the count at 0, the native object after it.
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct DataReadingRefCounter { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CommunicationsRefCounter { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct EventDisplayRefCounter { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct FlowProfileRefCounter { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ConfigurationRefCounter { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ProfileSettingsRefCounter { }
