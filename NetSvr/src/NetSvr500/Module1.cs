/*
 * Reads and writes fields of native objects at fixed byte offsets. The constants define the
 * layouts that every accessor relies on, and they assume 4-byte pointers and handles. The methods
 * cover command and response objects, an asynchronous report record, a vector of 2-byte elements,
 * GCHandle slots that hold boxed enums, critical-section locking, and byte-to-enum conversions.
 * Vector assignment runs AssignVector, then AssignVectorRange, then bzf or bzk, while allocation
 * runs AllocateElements and then AllocateAligned for large blocks. No static state is kept, and
 * each method works only on the pointers it is given.
 */
using System;


using System.Diagnostics;

using System.Runtime.InteropServices;
using System.Security;



namespace NetSvr500
{
    internal unsafe partial class Module1
    {
        /// <summary>
        /// HRESULT value that ThrowHResultException sends to AfxThrowMemoryException rather than to
        /// AfxThrowOleException.
        /// </summary>
        const int E_OUTOFMEMORY = unchecked((int)0x8007000E);

        /// <summary>
        /// Element ceiling used by GetMaxSize, AllocateElements and CalculateGrowth. Because it is
        /// at most 2^31-1, count * 2 in AllocateElements stays within uint.
        /// </summary>
        const uint MaxVectorElements = 2147483647u;
        /// <summary>
        /// 32 bytes of alignment slack plus enough room that at least 4 bytes always sit between
        /// the raw block and the aligned address. The saved raw pointer is written into those 4
        /// bytes.
        /// </summary>
        const uint AlignedAllocPadding = 35u;
        /// <summary>
        /// Clears the low five bits, so aligned addresses are multiples of 32.
        /// </summary>
        const uint AlignedAllocMask = 0xFFFFFFE0u;
        const uint BigAllocationThreshold = 4096u;

        /// <summary>
        /// Vector header layout: first, last and end pointers, each 4 bytes wide. Element counts
        /// are byte differences shifted right by one because each element is VectorElementSize
        /// bytes.
        /// </summary>
        const int VectorFirstOffset = 0;
        const int VectorLastOffset = 4;
        const int VectorEndOffset = 8;
        const uint VectorElementSize = 2;

        /// <summary>
        /// Byte offsets into command objects and the linked list that holds them. The count at +16
        /// bounds GetCommandAt, and each node's first 4 bytes point to the next node.
        /// </summary>
        const int CommandKeyOffset = 94;
        const int CommandListHeadOffset = 8;
        const int CommandListCountOffset = 16;
        const int ListNodeDataOffset = 8;

        /// <summary>
        /// A file ID is compared as 10 raw bytes starting 4 bytes into the object.
        /// </summary>
        const int FileIdOffset = 4;
        const int FileIdLength = 10;

        /// <summary>
        /// Response result byte, shared by the replace-sensors, bank-switch, cal-out and
        /// clone-install responses. The command parameter slot at 244 is likewise reused by several
        /// command types.
        /// </summary>
        const int RspResultOffset = 20;
        const int CmdParamOffset = 244;
        const int CalTimeoutOffset = 248;
        const int CalOutputPercentOffset = 252;

        /// <summary>
        /// Int fields in the network object: the router value, and a station ID that HasStationID
        /// tests against zero.
        /// </summary>
        const int NetworkRouterOffset = 24;
        const int NetworkStationIdOffset = 88;

        /// <summary>
        /// Layout of the asynchronous report record. Ints run from 4 to 20, single bytes from 24 to
        /// 30, ushorts at 32 and 34, ints from 36 to 48, a float at 52, then the units and value
        /// objects. AssignAsyncReportData's loops depend on this exact ordering.
        /// </summary>
        const int AsyncLogicalStateOffset = 4;
        const int AsyncOutputTypeOffset = 8;
        const int AsyncStatusOffset = 12;
        const int AsyncDataTypeOffset = 16;
        const int AsyncDisplayModeOffset = 20;
        /// <summary>
        /// Flag byte set to 1 by SetDatabaseDataType. SetDoubleValue refuses to write while it is
        /// zero.
        /// </summary>
        const int AsyncDataTypeSetOffset = 24;
        const int AsyncSigDigitsOffset = 25;
        const int AsyncWholeOffset = 26;
        const int AsyncMantissaOffset = 27;
        const int AsyncIdentifierOffset = 28;
        const int AsyncIncrementalOffset = 29;
        const int AsyncConditionOffset = 30;
        const int AsyncReferenceOffset = 32;
        const int AsyncTransmitCountOffset = 34;
        const int AsyncIntervalMeasurementOffset = 36;
        const int AsyncIntervalTransmitOffset = 40;
        const int AsyncTimeOffset = 44;
        const int AsyncChangeIntervalOffset = 48;
        const int AsyncHysteresisOffset = 52;
        const int AsyncUnitsOffset = 56;
        const int AsyncValueOffset = 60;

        /// <summary>
        /// The Win32 critical section sits 8 bytes into the lock object.
        /// </summary>
        const int CriticalSectionOffset = 8;

        /// <summary>
        /// Layout of the corrupt-response object, filled by ReadCorruptRsp and copied by
        /// AssignCorruptRspFactory.
        /// </summary>
        const int CorruptRspStateOffset = 4;
        const int CorruptRspAddressOffset = 8;
        const int CorruptRspErrorOffset = 20;
        const int CorruptRspErrorCodeOffset = 24;
        const int CorruptRspMsgTypeOffset = 28;
        const int CorruptRspFlagsOffset = 29;

        /// <summary>
        /// Layout of the incoming application message: type and flags bytes, the link structure at
        /// 10, and payload data from 18.
        /// </summary>
        const int AppMsgTypeOffset = 8;
        const int AppMsgFlagsOffset = 9;
        const int AppMsgLinkOffset = 10;
        const int AppMsgDataOffset = 18;
        /// <summary>
        /// Message type for which ReadCorruptRsp converts the first data byte into an error code.
        /// </summary>
        const byte AppMsgErrorType = 11;

        /// <summary>
        /// Sends out-of-memory to the memory-exception path and every other HRESULT to the
        /// OLE-exception path. Both MFC helpers throw, so the second call is only reached for other
        /// codes.
        /// </summary>
        static public void ThrowHResultException(int hr)
        {
            if (hr == E_OUTOFMEMORY)
            {
                AfxThrowMemoryException();
            }
            AfxThrowOleException(hr);
        }

        /// <summary>
        /// Always reports 0.
        /// </summary>
        static public int _AfxInitManaged()
        {
            return ((int)(0));
        }

        static public void DestructStdObject(std.bx* b)
        {
        }

        static public void DestructStringBuffer(std.bz._Bxty* b)
        {
        }

        /// <summary>
        /// Ignores its argument and returns the fixed element limit.
        /// </summary>
        static public uint GetMaxSize(std.bq* b)
        {
            return MaxVectorElements;
        }

        /// <summary>
        /// Over-allocates by 35 bytes, rounds up to a 32-byte boundary, and stores the raw block
        /// address in the uint just before the aligned address. For example, a block at 0x101C
        /// gives (0x101C+35)&amp;~31 = 0x1020, and the raw pointer is stored at 0x101C.
        /// </summary>
        static public void* AllocateAligned(uint byteCount)
        {
            // If byteCount is near uint.MaxValue the sum wraps, making blockSize no larger than
            // byteCount. That case goes to bwd.
            uint blockSize = byteCount + AlignedAllocPadding;
            if (blockSize <= byteCount)
                bwd();

            void* block = @new(blockSize);
            if (block != null)
            {
                // The address is cast through uint, so this arithmetic assumes 32-bit pointers.
                void* aligned = (void*)(((uint)block + AlignedAllocPadding) & AlignedAllocMask);
                *((uint*)aligned - 1) = (uint)block;
                return aligned;
            }
            // Reached only when @new returns null.
            _invalid_parameter_noinfo_noreturn();
            return null;
        }

        static public ushort GetCommandKey(COmegaCmd* cmd)
        {
            return *(ushort*)((byte*)cmd + CommandKeyOffset);
        }

        /// <summary>
        /// Walks the singly linked command list i steps from the head, then returns the command
        /// pointer stored 8 bytes into that node. Index 0 returns the head's data, and indexes 0
        /// through count-1 pass the range check.
        /// </summary>
        static public COmegaCmd* GetCommandAt(COmegaCmds* cmds, int i)
        {
            byte* node = null;
            if (i < *(int*)((byte*)cmds + CommandListCountOffset) && i >= 0)
            {
                node = *(byte**)((byte*)cmds + CommandListHeadOffset);
                for (int left = i; left != 0; --left)
                {
                    // The first field of each node is the next-node pointer.
                    node = *(byte**)node;
                }
            }
            return *(COmegaCmd**)(node + ListNodeDataOffset);
        }

        /// <summary>
        /// Byte-wise comparison of the 10-byte ID that stops at the first mismatch. Two IDs
        /// differing only in their last byte walk all 10 positions before returning false.
        /// </summary>
        static public bool FileIDEquals(COmegaFileID* b, COmegaFileID* other)
        {
            byte* left = (byte*)b + FileIdOffset;
            byte* right = (byte*)other + FileIdOffset;
            for (int idx = 0; idx < FileIdLength; ++idx)
            {
                if (left[idx] != right[idx])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the caller's index vector into the vector embedded at the command parameter
        /// offset, using AssignVector's self-assignment guard and 2-byte element copy.
        /// </summary>
        static public void SetReplaceSensorsChannels(CRequestReplaceSensorsCmd* vectors, std.eb* channelIndexes)
        {
            AssignVector((std.eb*)((byte*)vectors + CmdParamOffset), channelIndexes);
        }

        static public void SetReplaceSensorsResult(CRequestReplaceSensorsRsp* rhsResp, byte result)
        {
            *((byte*)rhsResp + RspResultOffset) = result;
        }

        static public byte GetReplaceSensorsResult(CRequestReplaceSensorsRsp* rhsResp)
        {
            return *((byte*)rhsResp + RspResultOffset);
        }

        /// <summary>
        /// Copies the base response through eay, then the single result byte. Other response types
        /// follow the same pattern.
        /// </summary>
        static public CRequestReplaceSensorsRsp* AssignReplaceSensorsRsp(CRequestReplaceSensorsRsp* rhsResp, CRequestReplaceSensorsRsp* copyReq)
        {
            eay((COmegaRsp*)rhsResp, (COmegaRsp*)copyReq);
            *((byte*)rhsResp + RspResultOffset) = *((byte*)copyReq + RspResultOffset);
            return rhsResp;
        }

        /// <summary>
        /// True for any nonzero station ID value.
        /// </summary>
        static public bool HasStationID(COmegaNetwork* omega_mod)
        {
            return *(int*)((byte*)omega_mod + NetworkStationIdOffset) != 0;
        }

        static public int GetNetworkRouter(COmegaNetwork* omega_mod)
        {
            return *(int*)((byte*)omega_mod + NetworkRouterOffset);
        }

        /// <summary>
        /// Field-by-field copy that follows the layout constants. Plain ints, bytes, ushorts and
        /// the float are copied directly, while units and value go through exn and coo. Copying a
        /// record onto itself returns at once.
        /// </summary>
        static public CAsyncReportData* AssignAsyncReportData(CAsyncReportData* data, CAsyncReportData* ad)
        {
            if (ad == data)
                return data;

            byte* dst = (byte*)data;
            byte* src = (byte*)ad;

            // Copies the five ints at offsets 4, 8, 12, 16 and 20: logical state, output type,
            // status, data type and display mode.
            for (int offset = AsyncLogicalStateOffset; offset <= AsyncDisplayModeOffset; offset += sizeof(int))
            {
                *(int*)(dst + offset) = *(int*)(src + offset);
            }
            // Copies bytes 24 through 30, which carries the data-type-set flag along with the
            // digit, identifier, incremental and condition bytes.
            for (int offset = AsyncDataTypeSetOffset; offset <= AsyncConditionOffset; ++offset)
            {
                dst[offset] = src[offset];
            }
            *(ushort*)(dst + AsyncReferenceOffset) = *(ushort*)(src + AsyncReferenceOffset);
            *(ushort*)(dst + AsyncTransmitCountOffset) = *(ushort*)(src + AsyncTransmitCountOffset);
            // Copies the four ints at offsets 36, 40, 44 and 48, which include the raw time and
            // change interval.
            for (int offset = AsyncIntervalMeasurementOffset; offset <= AsyncChangeIntervalOffset; offset += sizeof(int))
            {
                *(int*)(dst + offset) = *(int*)(src + offset);
            }
            *(float*)(dst + AsyncHysteresisOffset) = *(float*)(src + AsyncHysteresisOffset);
            // Units and value are copied with exn and coo rather than raw bytes.
            exn((ATL.bp*)(dst + AsyncUnitsOffset), (ATL.bp*)(src + AsyncUnitsOffset));
            coo((CGenericData*)(dst + AsyncValueOffset), (CGenericData*)(src + AsyncValueOffset));
            return data;
        }

        static public ENUM_LOGICAL_STATE GetLogicalState(CAsyncReportData* data)
        {
            return (ENUM_LOGICAL_STATE)(*(int*)((byte*)data + AsyncLogicalStateOffset));
        }

        static public ENUM_ASYNCHRONOUS_STATUS GetAsyncStatus(CAsyncReportData* data)
        {
            return (ENUM_ASYNCHRONOUS_STATUS)(*(int*)((byte*)data + AsyncStatusOffset));
        }

        static public ushort GetReference(CAsyncReportData* data)
        {
            return *(ushort*)((byte*)data + AsyncReferenceOffset);
        }

        static public uint GetTime(CAsyncReportData* data)
        {
            return *(uint*)((byte*)data + AsyncTimeOffset);
        }

        /// <summary>
        /// Converts the stored 32-bit time through odtElnonoToOleTime into the caller's buffer, and
        /// returns that same buffer.
        /// </summary>
        static public ATL.COleDateTime* GetOleTime(CAsyncReportData* data, ATL.COleDateTime* f)
        {
            odtElnonoToOleTime(f, *(uint*)((byte*)data + AsyncTimeOffset));
            return f;
        }

        static public ENUM_OUTPUT_TYPE GetOutputType(CAsyncReportData* data)
        {
            return (ENUM_OUTPUT_TYPE)(*(int*)((byte*)data + AsyncOutputTypeOffset));
        }

        static public ENUM_DATABASE_DATA_TYPE GetDatabaseDataType(CAsyncReportData* data)
        {
            return (ENUM_DATABASE_DATA_TYPE)(*(int*)((byte*)data + AsyncDataTypeOffset));
        }

        static public ENUM_DISPLAY_MODE GetDisplayMode(CAsyncReportData* data)
        {
            return (ENUM_DISPLAY_MODE)(*(int*)((byte*)data + AsyncDisplayModeOffset));
        }

        static public byte GetSigDigits(CAsyncReportData* data)
        {
            return *((byte*)data + AsyncSigDigitsOffset);
        }

        static public byte GetWhole(CAsyncReportData* data)
        {
            return *((byte*)data + AsyncWholeOffset);
        }

        static public byte GetMantissa(CAsyncReportData* data)
        {
            return *((byte*)data + AsyncMantissaOffset);
        }

        static public byte GetIdentifier(CAsyncReportData* data)
        {
            return *((byte*)data + AsyncIdentifierOffset);
        }

        static public int GetIntervalMeasurement(CAsyncReportData* data)
        {
            return *(int*)((byte*)data + AsyncIntervalMeasurementOffset);
        }

        /// <summary>
        /// Returns the embedded value object itself, not a copy, so changes through the pointer
        /// change the record.
        /// </summary>
        static public CGenericData* GetValue(CAsyncReportData* data)
        {
            return (CGenericData*)((byte*)data + AsyncValueOffset);
        }

        /// <summary>
        /// Reads the value through the getter that matches the stored data type and widens it to
        /// double, with boolean mapped to 1.0 or 0.0. Unknown types give 0.0. The data-type-set
        /// flag is not consulted here.
        /// </summary>
        static public double GetDoubleValue(CAsyncReportData* data)
        {
            CGenericData* value = (CGenericData*)((byte*)data + AsyncValueOffset);
            switch ((ENUM_DATABASE_DATA_TYPE)(*(int*)((byte*)data + AsyncDataTypeOffset)))
            {
                case ENUM_DATABASE_DATA_TYPE.DB_BOOLEAN:
                    return cop(value) ? 1.0 : 0.0;

                case ENUM_DATABASE_DATA_TYPE.DB_CHAR:
                    return coq(value);

                case ENUM_DATABASE_DATA_TYPE.DB_UCHAR:
                    return cor(value);

                case ENUM_DATABASE_DATA_TYPE.DB_SHORT:
                    return cos(value);

                case ENUM_DATABASE_DATA_TYPE.DB_USHORT:
                    return cot(value);

                case ENUM_DATABASE_DATA_TYPE.DB_INT:
                    return cou(value);

                case ENUM_DATABASE_DATA_TYPE.DB_UINT:
                    return cov(value);

                case ENUM_DATABASE_DATA_TYPE.DB_FLOAT:
                    return cow(value);

                case ENUM_DATABASE_DATA_TYPE.DB_DOUBLE:
                    return cox(value);

                default:
                    return 0.0;
            }
        }

        static public ATL.bp* GetUnits(CAsyncReportData* data)
        {
            return (ATL.bp*)((byte*)data + AsyncUnitsOffset);
        }

        static public byte GetIncremental(CAsyncReportData* data)
        {
            return *((byte*)data + AsyncIncrementalOffset);
        }

        static public byte GetCondition(CAsyncReportData* data)
        {
            return *((byte*)data + AsyncConditionOffset);
        }

        static public ushort GetTransmitCount(CAsyncReportData* data)
        {
            return *(ushort*)((byte*)data + AsyncTransmitCountOffset);
        }

        static public int GetIntervalTransmit(CAsyncReportData* data)
        {
            return *(int*)((byte*)data + AsyncIntervalTransmitOffset);
        }

        static public uint GetChangeInterval(CAsyncReportData* data)
        {
            return *(uint*)((byte*)data + AsyncChangeIntervalOffset);
        }

        static public ATL.COleDateTime* GetOleChangeInterval(CAsyncReportData* data, ATL.COleDateTime* f)
        {
            odtElnonoToOleTime(f, *(uint*)((byte*)data + AsyncChangeIntervalOffset));
            return f;
        }

        static public float GetPercentHysteresis(CAsyncReportData* data)
        {
            return *(float*)((byte*)data + AsyncHysteresisOffset);
        }

        static public void SetLogicalState(CAsyncReportData* data, ENUM_LOGICAL_STATE eLogicalState)
        {
            *(int*)((byte*)data + AsyncLogicalStateOffset) = (int)eLogicalState;
        }

        static public void SetAsyncStatus(CAsyncReportData* data, ENUM_ASYNCHRONOUS_STATUS eStatus)
        {
            *(int*)((byte*)data + AsyncStatusOffset) = (int)eStatus;
        }

        static public void SetReference(CAsyncReportData* data, ushort uiwReference)
        {
            *(ushort*)((byte*)data + AsyncReferenceOffset) = uiwReference;
        }

        static public void SetTime(CAsyncReportData* data, uint uilTime)
        {
            *(uint*)((byte*)data + AsyncTimeOffset) = uilTime;
        }

        /// <summary>
        /// Returns the result of bOleToElnonoTime, which writes directly into the time field.
        /// </summary>
        static public bool SetOleTime(CAsyncReportData* data, ATL.COleDateTime* odtTime)
        {
            return bOleToElnonoTime(odtTime, (uint*)((byte*)data + AsyncTimeOffset));
        }

        static public void SetOutputType(CAsyncReportData* data, ENUM_OUTPUT_TYPE eOutputType)
        {
            *(int*)((byte*)data + AsyncOutputTypeOffset) = (int)eOutputType;
        }

        /// <summary>
        /// Writing the type is the only step here that sets the flag byte SetDoubleValue checks
        /// first.
        /// </summary>
        static public void SetDatabaseDataType(CAsyncReportData* data, ENUM_DATABASE_DATA_TYPE eDatabaseDataType)
        {
            *(int*)((byte*)data + AsyncDataTypeOffset) = (int)eDatabaseDataType;
            *((byte*)data + AsyncDataTypeSetOffset) = 1;
        }

        static public void SetDisplayMode(CAsyncReportData* data, ENUM_DISPLAY_MODE eDisplayMode)
        {
            *(int*)((byte*)data + AsyncDisplayModeOffset) = (int)eDisplayMode;
        }

        static public void SetSigDigits(CAsyncReportData* data, byte uibSigDidits)
        {
            *((byte*)data + AsyncSigDigitsOffset) = uibSigDidits;
        }

        static public void SetWhole(CAsyncReportData* data, byte uibWhole)
        {
            *((byte*)data + AsyncWholeOffset) = uibWhole;
        }

        static public void SetMantissa(CAsyncReportData* data, byte uibMantissa)
        {
            *((byte*)data + AsyncMantissaOffset) = uibMantissa;
        }

        static public void SetIdentifier(CAsyncReportData* data, byte uibIdentifier)
        {
            *((byte*)data + AsyncIdentifierOffset) = uibIdentifier;
        }

        static public void SetIntervalMeasurement(CAsyncReportData* data, int ilIntervalMeasurement)
        {
            *(int*)((byte*)data + AsyncIntervalMeasurementOffset) = ilIntervalMeasurement;
        }

        static public void SetUnits(CAsyncReportData* data, ATL.bp* strUnits)
        {
            exn((ATL.bp*)((byte*)data + AsyncUnitsOffset), strUnits);
        }

        static public void SetValue(CAsyncReportData* data, CGenericData* cValue)
        {
            coo((CGenericData*)((byte*)data + AsyncValueOffset), cValue);
        }

        /// <summary>
        /// Narrows the double to the stored data type and writes it through the matching setter.
        /// The result is false only when no data type has been set, and true otherwise, including
        /// for unknown types.
        /// </summary>
        static public bool SetDoubleValue(CAsyncReportData* data, double dValue)
        {
            if (*((byte*)data + AsyncDataTypeSetOffset) == 0)
                return false;

            CGenericData* value = (CGenericData*)((byte*)data + AsyncValueOffset);
            switch ((ENUM_DATABASE_DATA_TYPE)(*(int*)((byte*)data + AsyncDataTypeOffset)))
            {
                case ENUM_DATABASE_DATA_TYPE.DB_BOOLEAN:
                    {
                        // Only exactly zero gives false. Any other value, NaN included since NaN
                        // == 0 is false, gives true.
                        if (dValue == 0)
                            coy(value, false);
                        else
                            coy(value, true);
                    }
                    break;

                case ENUM_DATABASE_DATA_TYPE.DB_CHAR:
                    // Integer conversions truncate toward zero before narrowing, so -1.9 becomes
                    // -1 and 2.9 becomes 2.
                    coz(value, (sbyte)(int)dValue);
                    break;

                case ENUM_DATABASE_DATA_TYPE.DB_UCHAR:
                    cpa(value, (byte)(uint)dValue);
                    break;

                case ENUM_DATABASE_DATA_TYPE.DB_SHORT:
                    cpb(value, (Int16)(int)dValue);
                    break;

                case ENUM_DATABASE_DATA_TYPE.DB_USHORT:
                    cpc(value, (UInt16)(uint)dValue);
                    break;

                case ENUM_DATABASE_DATA_TYPE.DB_INT:
                    cpd(value, (Int32)(dValue));
                    break;

                case ENUM_DATABASE_DATA_TYPE.DB_UINT:
                    cpe(value, (UInt32)(dValue));
                    break;

                case ENUM_DATABASE_DATA_TYPE.DB_FLOAT:
                    cpf(value, (float)(dValue));
                    break;

                case ENUM_DATABASE_DATA_TYPE.DB_DOUBLE:
                    cpg(value, dValue);
                    break;

                // Unknown types are written with the same setter as DB_DOUBLE.
                default:
                    cpg(value, dValue);
                    break;
            }
            return true;
        }

        static public void SetIncremental(CAsyncReportData* data, byte uibIncremental)
        {
            *((byte*)data + AsyncIncrementalOffset) = uibIncremental;
        }

        static public void SetCondition(CAsyncReportData* data, byte uibCondition)
        {
            *((byte*)data + AsyncConditionOffset) = uibCondition;
        }

        static public void SetTransmitCount(CAsyncReportData* data, ushort uiwTransmitCount)
        {
            *(ushort*)((byte*)data + AsyncTransmitCountOffset) = uiwTransmitCount;
        }

        static public void SetIntervalTransmit(CAsyncReportData* data, int ilIntervalTransmit)
        {
            *(int*)((byte*)data + AsyncIntervalTransmitOffset) = ilIntervalTransmit;
        }

        static public void SetChangeInterval(CAsyncReportData* data, uint uilChangeInterval)
        {
            *(uint*)((byte*)data + AsyncChangeIntervalOffset) = uilChangeInterval;
        }

        /// <summary>
        /// Like SetOleTime, but targets the change-interval field at offset 48.
        /// </summary>
        static public bool SetOleChangeInterval(CAsyncReportData* data, ATL.COleDateTime* odtChangeInterval)
        {
            return bOleToElnonoTime(odtChangeInterval, (uint*)((byte*)data + AsyncChangeIntervalOffset));
        }

        static public void SetPercentHysteresis(CAsyncReportData* data, float fPercentHysteresis)
        {
            *(float*)((byte*)data + AsyncHysteresisOffset) = fPercentHysteresis;
        }

        /// <summary>
        /// Assigning a vector to itself returns without touching it. Otherwise the source's first
        /// and last pointers feed AssignVectorRange.
        /// </summary>
        static public std.eb* AssignVector(std.eb* b, std.eb* right)
        {
            if (b != right)
            {
                // The tag value carries no data and only fills AssignVectorRange's parameter.
                std.forward_iterator_tag tag = default(std.forward_iterator_tag);
                AssignVectorRange(b, *(std.ej**)((byte*)right + VectorFirstOffset), *(std.ej**)((byte*)right + VectorLastOffset), tag);
            }
            return b;
        }

        /// <summary>
        /// The int at rrr holds a GCHandle as a 32-bit value. The handle's target is replaced by
        /// the boxed port type read from arg's handle, so arg keeps its own handle.
        /// </summary>
        static public ec* AssignCommPortTypeHandle(ec* rrr, ec* arg)
        {
            LorsaNor.ENUM_COMM_PORT_TYPE_EX t = GetCommPortType(arg);
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            handle.Target = (object)t;
            return rrr;
        }

        /// <summary>
        /// Frees the handle and zeroes the slot. GCHandle.FromIntPtr throws on zero, so getters
        /// called on the slot after this fail rather than reading a freed handle.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        static public void FreeCommPortTypeHandle(ec* rrr)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            handle.Free();
            *(int*)rrr = 0;
        }

        /// <summary>
        /// Allocates a fresh normal handle to the same target object and writes it into rrr. The
        /// new handle is independent and must be freed on its own.
        /// </summary>
        static public ed* CopyHandle(ed* rrr, ed* arg)
        {
            GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(int*)arg));
            IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
            *(int*)rrr = copy.ToInt32();
            return rrr;
        }

        [SecuritySafeCritical]
        static public LorsaNor.ENUM_COMM_PORT_TYPE_EX GetCommPortType(ec* rrr)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            return (LorsaNor.ENUM_COMM_PORT_TYPE_EX)handle.Target;
        }

        /// <summary>
        /// Overwrites b with the 2-byte elements from first to last. When growing past capacity,
        /// bzf reallocates and every element goes through bzk. Otherwise existing slots are
        /// overwritten and only the surplus goes through bzk. When shrinking or keeping the same
        /// size, all elements are overwritten in place and last is moved back.
        /// </summary>
        static public void AssignVectorRange(std.eb* b, std.ej* first, std.ej* last, std.forward_iterator_tag tag)
        {
            // Byte distance halved gives the element count, so a 10-byte range is 5 elements.
            uint newSize = (uint)(((byte*)last - (byte*)first) >> 1);
            byte* oldFirst = *(byte**)((byte*)b + VectorFirstOffset);
            uint oldSize = (uint)((*(byte**)((byte*)b + VectorLastOffset) - oldFirst) >> 1);

            if (newSize > oldSize)
            {
                // Capacity is measured from first to end.
                uint capacity = (uint)((*(byte**)((byte*)b + VectorEndOffset) - oldFirst) >> 1);
                if (newSize > capacity)
                {
                    // After reallocation there are no live elements to overwrite, so zeroing
                    // oldSize sends the whole source through bzk.
                    bzf(b, newSize);
                    oldSize = 0;
                }

                // Example: old size 3, capacity 4, new size 4. Three elements are copied here and
                // bzk handles the remaining one.
                byte* mid = (byte*)first + oldSize * VectorElementSize;
                // Re-read first from b because bzf may have replaced the storage that oldFirst
                // pointed to.
                byte* dst = *(byte**)((byte*)b + VectorFirstOffset);
                for (byte* src = (byte*)first; src != mid; src += VectorElementSize, dst += VectorElementSize)
                {
                    dst[0] = src[0];
                    dst[1] = src[1];
                }
                // bzk receives the uncopied tail and the current last, and its return becomes the
                // new last.
                std.ej* oldLast = *(std.ej**)((byte*)b + VectorLastOffset);
                *(std.ej**)((byte*)b + VectorLastOffset) = bzk((std.ej*)mid, last, oldLast, (std.ee*)b);
            }
            else
            {
                // Example: old size 5, new size 2. Two elements are copied and last becomes first
                // + 4 bytes.
                byte* newLast = oldFirst + newSize * VectorElementSize;
                byte* dst = oldFirst;
                for (byte* src = (byte*)first; src != (byte*)last; src += VectorElementSize, dst += VectorElementSize)
                {
                    dst[0] = src[0];
                    dst[1] = src[1];
                }
                *(byte**)((byte*)b + VectorLastOffset) = newLast;
            }
        }

        /// <summary>
        /// Leaves b empty with room for newCapacity elements: first and last point to the new
        /// storage and end is 2 * newCapacity bytes past it. A capacity of 0 leaves all three equal
        /// to what AllocateElements returns for zero.
        /// </summary>
        static public void AllocateVector(std.eb* b, uint newCapacity)
        {
            std.ej* storage = AllocateElements((std.ee*)b, newCapacity);
            *(std.ej**)((byte*)b + VectorFirstOffset) = storage;
            *(std.ej**)((byte*)b + VectorLastOffset) = storage;
            *(byte**)((byte*)b + VectorEndOffset) = (byte*)storage + newCapacity * VectorElementSize;
        }

        /// <summary>
        /// Grows capacity by half, or uses newSize when that is larger. Capacity 10 proposes 15, so
        /// a request for 12 gets 15 and a request for 20 gets 20. If adding half would pass the
        /// element limit, newSize is returned unchanged.
        /// </summary>
        static public uint CalculateGrowth(std.eb* b, uint newSize)
        {
            uint oldCapacity = (uint)((*(byte**)((byte*)b + VectorEndOffset) - *(byte**)((byte*)b + VectorFirstOffset)) >> 1);
            uint half = oldCapacity >> 1;
            if (oldCapacity > MaxVectorElements - half)
                return newSize;

            uint geometric = half + oldCapacity;
            return (geometric >= newSize) ? geometric : newSize;
        }

        static public std.ej* AllocateElements(std.ee* b, uint count)
        {
            if (count > MaxVectorElements)
                bwd();

            uint byteCount = count * VectorElementSize;
            void* storage;
            if (byteCount >= BigAllocationThreshold)
                storage = AllocateAligned(byteCount);
            else if (byteCount != 0)
                storage = @new(byteCount);
            else
                storage = null;
            return (std.ej*)storage;
        }

        static public void DestructVectorValue(std.ek* b)
        {
        }

        static public void SerializeObject(CObject* b, CArchive* ar)
        {
        }

        static public void AssertValidObject(CObject* b)
        {
        }

        static public void DumpObject(CObject* b, CDumpContext* dc)
        {
        }

        /// <summary>
        /// Both lock overloads enter the embedded critical section and return 1. The timeout
        /// overload ignores dwTimeout and waits without limit.
        /// </summary>
        static public int LockCriticalSection(CCriticalSection* b)
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)b + CriticalSectionOffset));
            return 1;
        }

        static public int LockCriticalSection(CCriticalSection* b, uint dwTimeout)
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)b + CriticalSectionOffset));
            return 1;
        }

        /// <summary>
        /// Does nothing and reports 1.
        /// </summary>
        static public int UnlockSyncObject(CSyncObject* b, int lCount, int* lpPrevCount)
        {
            return 1;
        }

        /// <summary>
        /// Leaves the critical section entered by LockCriticalSection, so calls must pair on the
        /// same object.
        /// </summary>
        static public int UnlockCriticalSection(CCriticalSection* b)
        {
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)b + CriticalSectionOffset));
            return 1;
        }

        static public void DeletePointer(void* p)
        {
            delete(p);
        }

        static public void SetBankSwitchBank(CRequestBankSwitchCmd* t, uint bank)
        {
            *(uint*)((byte*)t + CmdParamOffset) = bank;
        }

        static public bool GetBankSwitchResult(CRequestBankSwitchRsp* rhsResp)
        {
            return *((byte*)rhsResp + RspResultOffset) != 0;
        }

        static public void SetBankSwitchResult(CRequestBankSwitchRsp* rhsResp, bool result)
        {
            *((byte*)rhsResp + RspResultOffset) = (byte)(result ? 1 : 0);
        }

        static public CRequestBankSwitchRsp* AssignBankSwitchRsp(CRequestBankSwitchRsp* rhsResp, CRequestBankSwitchRsp* copyReq)
        {
            eay((COmegaRsp*)rhsResp, (COmegaRsp*)copyReq);
            *((byte*)rhsResp + RspResultOffset) = *((byte*)copyReq + RspResultOffset);
            return rhsResp;
        }

        static public CRuntimeClass* GetBankSwitchRspBaseClass()
        {
            return dlj();
        }

        /// <summary>
        /// Starts the command with constant 139 and the caller's key through dnc.
        /// ParseBankSwitchReply checks replies with 140 through dne.
        /// </summary>
        static public void InitBankSwitchCmd(CRequestBankSwitchCmd* t, ushort uiwKey)
        {
            dnc((COmegaCmd*)t, 139, uiwKey);
        }

        /// <summary>
        /// The bank is stored as a uint but only its low byte is sent, so bank 0x1FF is sent as
        /// 0xFF.
        /// </summary>
        static public void FillBankSwitchMsg(CRequestBankSwitchCmd* t, ELNONO_AppMsg* pIAM)
        {
            *((byte*)pIAM + AppMsgDataOffset) = (byte)(*(int*)((byte*)t + CmdParamOffset));
        }

        static public bool ParseBankSwitchReply(CRequestBankSwitchCmd* t, ELNONO_AppMsg* pIAM)
        {
            return dne((COmegaCmd*)t, 140, pIAM);
        }

        static public CRuntimeClass* GetBankSwitchCmdBaseClass()
        {
            return eau();
        }

        static public CRuntimeClass* GetCorruptRspFactoryBaseClass()
        {
            return eau();
        }

        /// <summary>
        /// Self-copy returns unchanged. Otherwise eay copies the base response, and then the error,
        /// error code, message type, flags and state fields are copied. The address field is not
        /// copied here.
        /// </summary>
        static public CCorruptRspFactory* AssignCorruptRspFactory(CCorruptRspFactory* rhsResp, CCorruptRspFactory* copyReq)
        {
            if (copyReq == rhsResp)
                return rhsResp;

            eay((COmegaRsp*)rhsResp, (COmegaRsp*)copyReq);
            byte* dst = (byte*)rhsResp;
            byte* src = (byte*)copyReq;
            *(int*)(dst + CorruptRspErrorOffset) = *(int*)(src + CorruptRspErrorOffset);
            *(int*)(dst + CorruptRspErrorCodeOffset) = *(int*)(src + CorruptRspErrorCodeOffset);
            dst[CorruptRspMsgTypeOffset] = src[CorruptRspMsgTypeOffset];
            dst[CorruptRspFlagsOffset] = src[CorruptRspFlagsOffset];
            dst[CorruptRspStateOffset] = src[CorruptRspStateOffset];
            return rhsResp;
        }

        /// <summary>
        /// A null message leaves the response untouched.
        /// </summary>
        static public void ReadCorruptRsp(CCorruptRspFactory* rhsResp, ELNONO_AppMsg* pIAM)
        {
            if (pIAM != null)
            {
                byte* rsp = (byte*)rhsResp;
                byte* msg = (byte*)pIAM;
                // Only error-type messages have their first data byte converted into the error
                // code. A conversion failure is logged as an unknown error code.
                if (msg[AppMsgTypeOffset] == AppMsgErrorType
                    && !bConvertErrorCode(msg[AppMsgDataOffset], (ENUM_ERROR_CODE*)(rsp + CorruptRspErrorCodeOffset)))
                {
                    vLogError(ENUM_ERR.ERR_UNKNOWN_ERROR_CODE);
                }
                *(int*)(rsp + CorruptRspErrorOffset) = (int)eGetLastErrorCode();
                rsp[CorruptRspFlagsOffset] = msg[AppMsgFlagsOffset];
                rsp[CorruptRspMsgTypeOffset] = msg[AppMsgTypeOffset];
                // The link structure at message offset 10 becomes the response's address at offset
                // 8.
                vSysProLinkToOmegaAddr((SysProLinkStruct*)(msg + AppMsgLinkOffset), (COmegaAddress*)(rsp + CorruptRspAddressOffset));
            }
        }

        static public ENUM_ERR GetCorruptRspError(CCorruptRspFactory* rhsResp)
        {
            return (ENUM_ERR)(*(int*)((byte*)rhsResp + CorruptRspErrorOffset));
        }

        static public ENUM_ERROR_CODE GetCorruptRspErrorCode(CCorruptRspFactory* rhsResp)
        {
            return (ENUM_ERROR_CODE)(*(int*)((byte*)rhsResp + CorruptRspErrorCodeOffset));
        }

        static public byte GetCorruptRspMsgType(CCorruptRspFactory* rhsResp)
        {
            return *((byte*)rhsResp + CorruptRspMsgTypeOffset);
        }

        static public byte GetCorruptRspFlags(CCorruptRspFactory* rhsResp)
        {
            return *((byte*)rhsResp + CorruptRspFlagsOffset);
        }

        static public COmegaAddress* GetCorruptRspAddress(CCorruptRspFactory* rhsResp)
        {
            return (COmegaAddress*)((byte*)rhsResp + CorruptRspAddressOffset);
        }

        static public void SetCalOutResult(CRequestCalOutRsp* rhsResp, byte uibOperResult)
        {
            *((byte*)rhsResp + RspResultOffset) = uibOperResult;
        }

        static public CRequestCalOutRsp* AssignCalOutRsp(CRequestCalOutRsp* rhsResp, CRequestCalOutRsp* copyReq)
        {
            eay((COmegaRsp*)rhsResp, (COmegaRsp*)copyReq);
            *((byte*)rhsResp + RspResultOffset) = *((byte*)copyReq + RspResultOffset);
            return rhsResp;
        }

        static public CRuntimeClass* GetCalOutRspBaseClass()
        {
            return dlj();
        }

        /// <summary>
        /// The cal type shares the parameter slot at 244. Timeout and output percent follow at 248
        /// and 252.
        /// </summary>
        static public void SetCalType(CRequestCalOutCmd* dest, ENUM_CAL_TYPE eCalType)
        {
            *(int*)((byte*)dest + CmdParamOffset) = (int)eCalType;
        }

        static public ENUM_CAL_TYPE GetCalType(CRequestCalOutCmd* V_A0)
        {
            return (ENUM_CAL_TYPE)(*(int*)((byte*)V_A0 + CmdParamOffset));
        }

        static public void SetCalTimeout(CRequestCalOutCmd* ty, uint uiCalTimeout)
        {
            *(uint*)((byte*)ty + CalTimeoutOffset) = uiCalTimeout;
        }

        static public uint GetCalTimeout(CRequestCalOutCmd* V_A0)
        {
            return *(uint*)((byte*)V_A0 + CalTimeoutOffset);
        }

        static public void SetOutputPercent(CRequestCalOutCmd* ty, ushort uiwOutputPercent)
        {
            *(ushort*)((byte*)ty + CalOutputPercentOffset) = uiwOutputPercent;
        }

        static public ushort GetOutputPercent(CRequestCalOutCmd* V_A0)
        {
            return *(ushort*)((byte*)V_A0 + CalOutputPercentOffset);
        }

        static public CRuntimeClass* GetCalOutCmdBaseClass()
        {
            return eau();
        }

        static public byte GetCalOutResult(CRequestCalOutRsp* V_A0)
        {
            return *((byte*)V_A0 + RspResultOffset);
        }

        static public byte GetCloneInstallResult(CRequestCloneInstallRsp* V_A0)
        {
            return *((byte*)V_A0 + RspResultOffset);
        }

        static public void SetCloneInstallResult(CRequestCloneInstallRsp* V_A0, byte status)
        {
            *((byte*)V_A0 + RspResultOffset) = status;
        }

        static public CRequestCloneInstallRsp* AssignCloneInstallRsp(CRequestCloneInstallRsp* rhsResp, CRequestCloneInstallRsp* copyReq)
        {
            eay((COmegaRsp*)rhsResp, (COmegaRsp*)copyReq);
            *((byte*)rhsResp + RspResultOffset) = *((byte*)copyReq + RspResultOffset);
            return rhsResp;
        }

        static public CRuntimeClass* GetCloneInstallRspBaseClass()
        {
            return dlj();
        }

        /// <summary>
        /// Uses constant 143 to start the command and 144 to check replies, following the
        /// bank-switch pattern.
        /// </summary>
        static public void InitCloneInstallCmd(CRequestCloneInstallCmd* t, ushort uiwKey)
        {
            dnc((COmegaCmd*)t, 143, uiwKey);
        }

        static public bool ParseCloneInstallReply(CRequestCloneInstallCmd* t, ELNONO_AppMsg* pIAM)
        {
            return dne((COmegaCmd*)t, 144, pIAM);
        }

        static public CRuntimeClass* GetCloneInstallCmdBaseClass()
        {
            return eau();
        }

        /// <summary>
        /// Maps wire bytes 0 to 3 onto the four named ID types and casts any other byte straight to
        /// the enum.
        /// </summary>
        static public void vConvertIDType(byte uibIDType, ENUM_ID_TYPE* eIDType)
        {
            switch (uibIDType)
            {
                case 0:
                    *eIDType = ENUM_ID_TYPE.GENERIC_ID_TYPE;
                    break;

                case 1:
                    *eIDType = ENUM_ID_TYPE.OMEGAHUB_ID;
                    break;

                case 2:
                    *eIDType = ENUM_ID_TYPE.BOOM_ID;
                    break;

                case 3:
                    *eIDType = ENUM_ID_TYPE.RPM_ID;
                    break;

                default:
                    *eIDType = (ENUM_ID_TYPE)uibIDType;
                    break;
            }
        }

        /// <summary>
        /// Inverse of the overload above. Unnamed enum values are cast to byte.
        /// </summary>
        static public void vConvertIDType(ENUM_ID_TYPE eIDType, byte* uibIDType)
        {
            switch (eIDType)
            {
                case ENUM_ID_TYPE.GENERIC_ID_TYPE:
                    *uibIDType = 0;
                    break;

                case ENUM_ID_TYPE.OMEGAHUB_ID:
                    *uibIDType = 1;
                    break;

                case ENUM_ID_TYPE.BOOM_ID:
                    *uibIDType = 2;
                    break;

                case ENUM_ID_TYPE.RPM_ID:
                    *uibIDType = 3;
                    break;

                default:
                    *uibIDType = (byte)eIDType;
                    break;
            }
        }

        /// <summary>
        /// Accepts only bytes 1, 2 and 3. Any other byte, including 0, returns false and leaves
        /// *ePromptType as it was.
        /// </summary>
        static public bool bConvertPromptType(byte uibPromptType, ENUM_PROMPT_TYPE* ePromptType)
        {
            switch (uibPromptType)
            {
                case 1:
                    *ePromptType = ENUM_PROMPT_TYPE.PROMPT_FULL_SCALE;
                    break;
                case 2:
                    *ePromptType = ENUM_PROMPT_TYPE.PROMPT_MV;
                    break;
                case 3:
                    *ePromptType = ENUM_PROMPT_TYPE.PROMPT_MA;
                    break;

                default:
                    return false;

            }
            return true;
        }

        /// <summary>
        /// The sub-qualifier and primary-qualifier methods follow the same GCHandle pattern as the
        /// port type. The slot's int is a handle, Set replaces the boxed target, and Free releases
        /// the handle and zeroes the slot.
        /// </summary>
        [SecuritySafeCritical]
        static public LorsaNor.ENUM_SUB_QUAL GetSubQual(ex* rrr)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            return (LorsaNor.ENUM_SUB_QUAL)handle.Target;
        }

        [SecurityCritical]
        [DebuggerStepThrough]
        static public ex* SetSubQual(ex* rrr, LorsaNor.ENUM_SUB_QUAL qual)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            handle.Target = (object)qual;
            return rrr;
        }

        [DebuggerStepThrough]
        [SecurityCritical]
        static public void FreeSubQualHandle(ex* rrr)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            handle.Free();
            *(int*)rrr = 0;
        }

        [SecuritySafeCritical]
        static public LorsaNor.ENUM_PRIMARY_QUAL GetPrimaryQual(ew* rrr)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            return (LorsaNor.ENUM_PRIMARY_QUAL)handle.Target;
        }

        [DebuggerStepThrough]
        [SecurityCritical]
        static public ew* SetPrimaryQual(ew* rrr, LorsaNor.ENUM_PRIMARY_QUAL qual)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            handle.Target = (object)qual;
            return rrr;
        }

        [SecurityCritical]
        [DebuggerStepThrough]
        static public void FreePrimaryQualHandle(ew* rrr)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)rrr));
            handle.Free();
            *(int*)rrr = 0;
        }
    }



}
