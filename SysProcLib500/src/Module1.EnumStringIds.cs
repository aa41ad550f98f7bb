/*
 * Provides small conversion helpers that map codes, reach managed objects from unmanaged memory,
 * stream records through an archive and look up string resource ids. dvs maps an output section to
 * a slot index, and dvw maps a data type id to a sub-qualifier number. Paired getter, free,
 * retarget and allocate methods work on managed objects whose GCHandle is kept as a 32-bit int
 * inside unmanaged memory, so a slot may be read only while the handle stored in it is live. dwi
 * and dwl stream an array of fixed-size CDataUnitData records through a CArchive: first the
 * element count, then the raw element bytes, with the direction taken from a flag bit in the
 * archive. The iGetStringID overloads turn configuration enum values into numeric string resource
 * ids; most send unrecognised values to the shared fallback 10242, four send them to 0, and the
 * two pushed-data interval overloads send them to their DEFAULT id.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Windows.Forms;
internal static partial class Module1
{
    /// <summary>
    /// Turns an output section into a zero-based slot by a plain switch: Output1 gives 0 and
    /// Output4 gives 3, so Output3 traces to index 2. Every other ENUM_SECTION_TYPE value falls to
    /// the default, so a caller that indexes an array with the result must check for the negative
    /// value first.
    /// </summary>
    internal unsafe static int dvs(CSensorSysProc* pThis, ENUM_SECTION_TYPE eOutputSection)
    {
        int index;
        switch (eOutputSection)
        {
            case ENUM_SECTION_TYPE.Output1:
                {
                    index = 0;
                    break;
                }
            case ENUM_SECTION_TYPE.Output2:
                {
                    index = 1;
                    break;
                }
            case ENUM_SECTION_TYPE.Output3:
                {
                    index = 2;
                    break;
                }
            case ENUM_SECTION_TYPE.Output4:
                {
                    index = 3;
                    break;
                }
            // -1 is the only negative result and marks a section that has no output slot.
            default:
                {
                    index = -1;
                    break;
                }
        }
        return index;
    }

    /// <summary>
    /// Maps a raw data type id to the integer value of its sub-qualifier through
    /// LorsaNor.DataMapping.GetSubQualByDataTypeID. The result takes one of three forms: 0 for id
    /// 0, -1 when the lookup reports failure, otherwise the sub-qualifier's numeric value.
    /// </summary>
    internal static int dvw(uint DataType)
    {
        int result;
        // Zero is handled before the cast to ENUM_DATA_TYPE, so the lookup is never asked about id
        // 0 and id 0 always returns 0.
        if (DataType != 0)
        {
            // The ref argument starts at the enum default and is read only when the lookup returns
            // true.
            LorsaNor.ENUM_SUB_QUAL subQual = default(LorsaNor.ENUM_SUB_QUAL);
            if (!LorsaNor.DataMapping.GetSubQualByDataTypeID((LorsaNor.ENUM_DATA_TYPE)DataType, ref subQual))
            {
                result = -1;
            }
            else
            {
                // The sub-qualifier written by a successful lookup is cast straight to int with no
                // range check; for example, a sub-qualifier whose underlying value is 5 returns 5.
                result = (int)subQual;
            }
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Recovers the DataSourceType object behind an unmanaged handle slot. The slot's first 32 bits
    /// hold the IntPtr form of a GCHandle; converting that back and reading Target gives the object
    /// the handle was allocated for. The explicit cast throws InvalidCastException if the handle
    /// targets another type, and the slot must still hold a live handle, so this must not be called
    /// on a slot after dvy has released it.
    /// </summary>
    [SecuritySafeCritical()]
    internal unsafe static LorsaNor.DataSourceType dvx(fl* pHandle)
    {
        // Only 32 bits are read from the slot, so the slot must hold a handle value stored as an
        // int, the way dwf stores it through ToInt32.
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        return (LorsaNor.DataSourceType)handle.Target;
    }

    /// <summary>
    /// Releases the GCHandle kept in a DataSourceType slot and then writes 0 into the slot. After
    /// this the object is no longer kept alive through this handle, and the slot must receive a new
    /// handle before any getter reads it again.
    /// </summary>
    [DebuggerStepThrough(), SecurityCritical()]
    internal unsafe static void dvy(fl* pHandle)
    {
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        // Free has to run before the slot is overwritten, because the zeroed slot no longer names
        // the handle to release; converting that zero back into a GCHandle throws
        // InvalidOperationException, so a stale read fails rather than reaching a released handle.
        handle.Free();
        *(int*)pHandle = 0;
    }

    /// <summary>
    /// Works like dvx, but for an ExtendedDataInfoType slot: the 32-bit slot value is turned back
    /// into a GCHandle and its Target is cast to ExtendedDataInfoType, which throws if the handle
    /// holds another type.
    /// </summary>
    [SecuritySafeCritical()]
    internal unsafe static LorsaNor.ExtendedDataInfoType dvz(fk* pHandle)
    {
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        return (LorsaNor.ExtendedDataInfoType)handle.Target;
    }

    /// <summary>
    /// Counterpart of dvy for ExtendedDataInfoType slots: it releases the handle first and then
    /// zeroes the slot, so that the slot no longer names the released handle.
    /// </summary>
    [DebuggerStepThrough(), SecurityCritical()]
    internal unsafe static void dwa(fk* pHandle)
    {
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)pHandle = 0;
    }

    /// <summary>
    /// Reads the DatabaseLib.IDatabase held behind a handle slot; the cast succeeds for any target
    /// object that implements that interface and throws InvalidCastException otherwise.
    /// </summary>
    [SecuritySafeCritical()]
    internal unsafe static DatabaseLib.IDatabase dwb(ee* pHandle)
    {
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        return (DatabaseLib.IDatabase)handle.Target;
    }

    /// <summary>
    /// Releases the handle in a database slot and then clears the slot to 0; the order matters
    /// because the handle value cannot be recovered once the slot is zeroed.
    /// </summary>
    [DebuggerStepThrough(), SecurityCritical()]
    internal unsafe static void dwc(ee* pHandle)
    {
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)pHandle = 0;
    }

    /// <summary>
    /// Reads the SysProcSection_DDU section object behind a handle slot; the slot must hold a live
    /// handle whose target is of that type.
    /// </summary>
    [SecuritySafeCritical()]
    internal unsafe static ConfigManagementLib.SysProcSection_DDU dwd(fs* pHandle)
    {
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        return (ConfigManagementLib.SysProcSection_DDU)handle.Target;
    }

    /// <summary>
    /// Replaces the object held by an existing SysProcSection_DDU handle in place. The slot keeps
    /// the same handle value and only the handle's Target changes, so any other place holding that
    /// same handle value also sees the new section. No handle is allocated or freed, so the slot
    /// must already hold a live handle. It returns pHandle unchanged so that the call can serve as
    /// the value of an assignment.
    /// </summary>
    [DebuggerStepThrough(), SecurityCritical()]
    internal unsafe static fs* dwe(fs* pHandle, ConfigManagementLib.SysProcSection_DDU section)
    {
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = section;
        return pHandle;
    }

    /// <summary>
    /// Makes pHandle hold a second, separate GCHandle whose target is the object behind pSource's
    /// handle. Both slots then keep that object alive independently, and each handle has to be
    /// freed on its own; freeing one leaves the other valid.
    /// </summary>
    [SpecialName()]
    internal unsafe static du* dwf(du* pHandle, du* pSource)
    {
        IntPtr sourcePtr = new IntPtr(*(int*)pSource);
        IntPtr newPtr;
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        // GCHandle.Alloc without a type argument creates a Normal handle, which keeps the target
        // from being collected until Free is called on that handle.
        newPtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)pHandle = newPtr.ToInt32();
        return pHandle;
    }

    /// <summary>
    /// Wraps a DataMapping in a new Normal GCHandle and stores the handle in the 32-bit slot at
    /// pHandle, so the mapping stays reachable from unmanaged memory until that handle is freed; it
    /// returns pHandle for use as an assignment value.
    /// </summary>
    internal unsafe static du* dwf(du* pHandle, LorsaNor.DataMapping mapping)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(mapping);
        *(int*)pHandle = ptr.ToInt32();
        return pHandle;
    }

    /// <summary>
    /// Reads the LorsaNor.IDatabaseTransaction behind a handle slot by the same GCHandle round trip
    /// as the other getters; it throws if the target does not implement that interface.
    /// </summary>
    [SecuritySafeCritical()]
    internal unsafe static LorsaNor.IDatabaseTransaction dwg(dt* pHandle)
    {
        IntPtr ptr = new IntPtr(*(int*)pHandle);
        GCHandle handle = (GCHandle)ptr;
        return (LorsaNor.IDatabaseTransaction)handle.Target;
    }

    /// <summary>
    /// Serializes an array record through an archive in two steps: first the element count, then
    /// the elements through dwl. Bit 0 of the int at byte offset 24 of the archive selects the
    /// direction. When the bit is clear, the count at offset 8 of the array goes to ehy and the
    /// existing elements are written. When it is set, the count comes from ehx and is passed to dwk
    /// with -1 before any element is read, and dwl then fills the elements.
    /// </summary>
    internal unsafe static void dwi(ld* pArray, CArchive* A_0)
    {
        if ((*(int*)((IntPtr)A_0 + 24) & 1) == 0)
        {
            ehy(A_0, (uint)*(int*)((IntPtr)pArray + 8));
        }
        else
        {
            uint count = ehx(A_0);
            dwk(pArray, (int)count, -1);
        }
        // The element pointer at offset 4 and the count at offset 8 are read only here, after the
        // dwk call on the read path, so the element pass uses whatever buffer and count the array
        // holds after that call rather than the values it held on entry.
        dwl(A_0, (CDataUnitData*)*(int*)((IntPtr)pArray + 4), *(int*)((IntPtr)pArray + 8));
    }

    /// <summary>
    /// Moves nCount CDataUnitData records between memory and the archive as raw bytes, 56 bytes per
    /// record, in chunks of at most 38347922 records. The direction is chosen by the same archive
    /// flag bit as in dwi. A nonzero count with a null pointer is rejected through
    /// AfxThrowInvalidArgException before any byte moves; a zero count moves nothing and accepts a
    /// null pointer.
    /// </summary>
    internal unsafe static void dwl(CArchive* ar, CDataUnitData* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint remainingRead, remainingWrite;
        CDataUnitData* readPos, writePos;
        uint expectedBytes, readBytes, readChunk;
        // Bit 0 clear takes the write branch through ehv; bit 0 set takes the read branch through
        // ehu.
        if ((*(int*)((IntPtr)ar + 24) & 1) == 0)
        {
            remainingWrite = (uint)nCount;
            writePos = pElements;
            if ((uint)nCount > 0)
            {
                do
                {
                    int writeChunkSize;
                    // The chunk cap keeps each byte count inside int range: 38347922 × 56 =
                    // 2147483632, just under int.MaxValue (2147483647), so the (int) cast used to
                    // advance the pointer stays positive. For example, 40,000,000 records go out
                    // as one chunk of 38347922 records and a second of 1652078.
                    if (remainingWrite >= 38347922)
                    {
                        writeChunkSize = 38347922;
                    }
                    else
                    {
                        writeChunkSize = (int)remainingWrite;
                    }
                    uint writeBytes;
                    uint writeChunk = (uint)writeChunkSize;
                    // This is the byte size of the current chunk; a final chunk of 100 records is
                    // 5600 bytes.
                    writeBytes = writeChunk * 56;
                    ehv(ar, (void*)writePos, writeBytes);
                    remainingWrite = remainingWrite - writeChunk;
                    // Advancing by the bytes just written leaves writePos on the first record of
                    // the next chunk, so the records stay contiguous and in order.
                    writePos = (CDataUnitData*)((IntPtr)writePos + (int)writeBytes);
                } while (remainingWrite > 0);
            }
        }
        else
        {
            remainingRead = (uint)nCount;
            readPos = pElements;
            if ((uint)nCount > 0)
            {
                do
                {
                    int readChunkSize;
                    // The read path uses the same chunk cap as the write path, so the same limit
                    // keeps each requested byte count inside int range.
                    if (remainingRead >= 38347922)
                    {
                        readChunkSize = 38347922;
                    }
                    else
                    {
                        readChunkSize = (int)remainingRead;
                    }
                    readChunk = (uint)readChunkSize;
                    readBytes = readChunk * 56;
                    expectedBytes = readBytes;
                    // A read that returns fewer bytes than requested counts as a failure and
                    // raises AfxThrowArchiveException(3, 0); records from earlier chunks stay in
                    // the buffer, and the break ends the loop if control returns.
                    if (ehu(ar, (void*)readPos, expectedBytes) != expectedBytes)
                    {
                        AfxThrowArchiveException(3, 0);
                        break;
                    }
                    remainingRead = remainingRead - readChunk;
                    // The read position moves by exactly the number of bytes requested, which the
                    // check above has just confirmed were delivered.
                    readPos = (CDataUnitData*)((IntPtr)readPos + (int)readBytes);
                } while (remainingRead > 0);
            }
        }
    }

    /// <summary>
    /// The body is empty, so calling it releases nothing, whatever A_0 and A_1 point to.
    /// </summary>
    internal unsafe static void delete(void* A_0, void* A_1, g.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns the numeric string resource id for a flume type. The seven named types take the
    /// consecutive ids 4807 to 4813 in case order; Parshall, for example, gives 4808. Any value not
    /// listed, including an integer cast to the enum, falls to 10242, and because most overloads
    /// here share that fallback, a 10242 result does not reveal which enum was looked up.
    /// </summary>
    internal static int iGetStringID(ENUM_FLUME_TYPE eFlumeType)
    {
        int stringId;
        switch (eFlumeType)
        {
            case ENUM_FLUME_TYPE.PalmerBowlus:
                {
                    stringId = 4807;
                    break;
                }
            case ENUM_FLUME_TYPE.Parshall:
                {
                    stringId = 4808;
                    break;
                }
            case ENUM_FLUME_TYPE.Cutthroat:
                {
                    stringId = 4809;
                    break;
                }
            case ENUM_FLUME_TYPE.HFlume:
                {
                    stringId = 4810;
                    break;
                }
            case ENUM_FLUME_TYPE.LeopoldLagco:
                {
                    stringId = 4811;
                    break;
                }
            case ENUM_FLUME_TYPE.Trapezoidal:
                {
                    stringId = 4812;
                    break;
                }
            case ENUM_FLUME_TYPE.CustomFlume:
                {
                    stringId = 4813;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The fifteen Parshall sizes map in case order to 4814 through 4828, continuing straight after
    /// the flume-type ids; _1_5FT, for example, gives 4818. A new size cannot simply take the next
    /// number, because 4829 already belongs to the Palmer-Bowlus sizes.
    /// </summary>
    internal static int iGetStringID(ENUM_PARSHALL_SIZE eParshallSize)
    {
        int stringId;
        switch (eParshallSize)
        {
            case ENUM_PARSHALL_SIZE._3IN:
                {
                    stringId = 4814;
                    break;
                }
            case ENUM_PARSHALL_SIZE._6IN:
                {
                    stringId = 4815;
                    break;
                }
            case ENUM_PARSHALL_SIZE._9IN:
                {
                    stringId = 4816;
                    break;
                }
            case ENUM_PARSHALL_SIZE._1FT:
                {
                    stringId = 4817;
                    break;
                }
            case ENUM_PARSHALL_SIZE._1_5FT:
                {
                    stringId = 4818;
                    break;
                }
            case ENUM_PARSHALL_SIZE._2FT:
                {
                    stringId = 4819;
                    break;
                }
            case ENUM_PARSHALL_SIZE._3FT:
                {
                    stringId = 4820;
                    break;
                }
            case ENUM_PARSHALL_SIZE._4FT:
                {
                    stringId = 4821;
                    break;
                }
            case ENUM_PARSHALL_SIZE._5FT:
                {
                    stringId = 4822;
                    break;
                }
            case ENUM_PARSHALL_SIZE._6FT:
                {
                    stringId = 4823;
                    break;
                }
            case ENUM_PARSHALL_SIZE._8FT:
                {
                    stringId = 4824;
                    break;
                }
            case ENUM_PARSHALL_SIZE._10FT:
                {
                    stringId = 4825;
                    break;
                }
            case ENUM_PARSHALL_SIZE._15FT:
                {
                    stringId = 4826;
                    break;
                }
            case ENUM_PARSHALL_SIZE._20FT:
                {
                    stringId = 4827;
                    break;
                }
            case ENUM_PARSHALL_SIZE._25FT:
                {
                    stringId = 4828;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The twelve Palmer-Bowlus sizes take 4829 through 4840 in case order; _12X10IN traces to
    /// 4833. Unlisted values return 10242.
    /// </summary>
    internal static int iGetStringID(ENUM_PALMER_BOWLUS_SIZE ePalmerBowlusSize)
    {
        int stringId;
        switch (ePalmerBowlusSize)
        {
            case ENUM_PALMER_BOWLUS_SIZE._6X4IN:
                {
                    stringId = 4829;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._8X6IN:
                {
                    stringId = 4830;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._10X8IN:
                {
                    stringId = 4831;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._12X8IN:
                {
                    stringId = 4832;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._12X10IN:
                {
                    stringId = 4833;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._15X12IN:
                {
                    stringId = 4834;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._18X12IN:
                {
                    stringId = 4835;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._18X15IN:
                {
                    stringId = 4836;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._24X15IN:
                {
                    stringId = 4837;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._24X18IN:
                {
                    stringId = 4838;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._30X21IN:
                {
                    stringId = 4839;
                    break;
                }
            case ENUM_PALMER_BOWLUS_SIZE._36X24IN:
                {
                    stringId = 4840;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The eight sizes take 4841 through 4848; the first case is the single member _2_4_6IN, which
    /// has one id.
    /// </summary>
    internal static int iGetStringID(ENUM_H_FLUME_SIZE eHFlumeSize)
    {
        int stringId;
        switch (eHFlumeSize)
        {
            case ENUM_H_FLUME_SIZE._2_4_6IN:
                {
                    stringId = 4841;
                    break;
                }
            case ENUM_H_FLUME_SIZE._1FT:
                {
                    stringId = 4842;
                    break;
                }
            case ENUM_H_FLUME_SIZE._2FT:
                {
                    stringId = 4843;
                    break;
                }
            case ENUM_H_FLUME_SIZE._4FT:
                {
                    stringId = 4844;
                    break;
                }
            case ENUM_H_FLUME_SIZE._7FT:
                {
                    stringId = 4845;
                    break;
                }
            case ENUM_H_FLUME_SIZE._10FT:
                {
                    stringId = 4846;
                    break;
                }
            case ENUM_H_FLUME_SIZE._15FT:
                {
                    stringId = 4847;
                    break;
                }
            case ENUM_H_FLUME_SIZE._25FT:
                {
                    stringId = 4848;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The ten sizes take 4849 through 4858, with the inch sizes first, so _1FT is the eighth case
    /// and gives 4856.
    /// </summary>
    internal static int iGetStringID(ENUM_LEOPOLD_LAGCO_SIZE eLeopoldLagcoSize)
    {
        int stringId;
        switch (eLeopoldLagcoSize)
        {
            case ENUM_LEOPOLD_LAGCO_SIZE._1IN:
                {
                    stringId = 4849;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._2IN:
                {
                    stringId = 4850;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._3IN:
                {
                    stringId = 4851;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._4IN:
                {
                    stringId = 4852;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._6IN:
                {
                    stringId = 4853;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._8IN:
                {
                    stringId = 4854;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._10IN:
                {
                    stringId = 4855;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._1FT:
                {
                    stringId = 4856;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._2FT:
                {
                    stringId = 4857;
                    break;
                }
            case ENUM_LEOPOLD_LAGCO_SIZE._3FT:
                {
                    stringId = 4858;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The three fixed sizes use 4859 to 4861, while Other uses 4898 rather than 4862, an id the HS
    /// flume sizes already use.
    /// </summary>
    internal static int iGetStringID(ENUM_TRAPEZOIDAL_SIZE eTrapezoidalSize)
    {
        int stringId;
        switch (eTrapezoidalSize)
        {
            case ENUM_TRAPEZOIDAL_SIZE._5FT:
                {
                    stringId = 4859;
                    break;
                }
            case ENUM_TRAPEZOIDAL_SIZE._10FT:
                {
                    stringId = 4860;
                    break;
                }
            case ENUM_TRAPEZOIDAL_SIZE._15FT:
                {
                    stringId = 4861;
                    break;
                }
            case ENUM_TRAPEZOIDAL_SIZE.Other:
                {
                    stringId = 4898;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The four sizes take 4862 through 4865 in case order; _8IN gives 4864.
    /// </summary>
    internal static int iGetStringID(ENUM_HS_FLUME_SIZE eHSFlumeSize)
    {
        int stringId;
        switch (eHSFlumeSize)
        {
            case ENUM_HS_FLUME_SIZE._4IN:
                {
                    stringId = 4862;
                    break;
                }
            case ENUM_HS_FLUME_SIZE._6IN:
                {
                    stringId = 4863;
                    break;
                }
            case ENUM_HS_FLUME_SIZE._8IN:
                {
                    stringId = 4864;
                    break;
                }
            case ENUM_HS_FLUME_SIZE._10IN:
                {
                    stringId = 4865;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// Only _5FT has a string, id 4866; every other value, including any future size, returns 10242
    /// until a branch is added.
    /// </summary>
    internal static int iGetStringID(ENUM_HL_FLUME_SIZE eHLFlumeSize)
    {
        int stringId;
        if (eHLFlumeSize == ENUM_HL_FLUME_SIZE._5FT)
        {
            stringId = 4866;
        }
        else
        {
            stringId = 10242;
        }
        return stringId;
    }

    /// <summary>
    /// VNotch through Cipolletti take 4867 to 4870, and Thelmar takes 4891, because 4871 onward
    /// already belong to the V-notch sizes and the lists after them.
    /// </summary>
    internal static int iGetStringID(ENUM_WEIR_TYPE eWeirType)
    {
        int stringId;
        switch (eWeirType)
        {
            case ENUM_WEIR_TYPE.VNotch:
                {
                    stringId = 4867;
                    break;
                }
            case ENUM_WEIR_TYPE.HalfRound:
                {
                    stringId = 4868;
                    break;
                }
            case ENUM_WEIR_TYPE.Rectangular:
                {
                    stringId = 4869;
                    break;
                }
            case ENUM_WEIR_TYPE.Cipolletti:
                {
                    stringId = 4870;
                    break;
                }
            case ENUM_WEIR_TYPE.Thelmar:
                {
                    stringId = 4891;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The six values, Other included, take 4871 through 4876 in case order; _45DEG gives 4873.
    /// </summary>
    internal static int iGetStringID(ENUM_VNOTCH_WEIR_SIZE eVNotchWeirSize)
    {
        int stringId;
        switch (eVNotchWeirSize)
        {
            case ENUM_VNOTCH_WEIR_SIZE._22_5DEG:
                {
                    stringId = 4871;
                    break;
                }
            case ENUM_VNOTCH_WEIR_SIZE._30DEG:
                {
                    stringId = 4872;
                    break;
                }
            case ENUM_VNOTCH_WEIR_SIZE._45DEG:
                {
                    stringId = 4873;
                    break;
                }
            case ENUM_VNOTCH_WEIR_SIZE._60DEG:
                {
                    stringId = 4874;
                    break;
                }
            case ENUM_VNOTCH_WEIR_SIZE._90DEG:
                {
                    stringId = 4875;
                    break;
                }
            case ENUM_VNOTCH_WEIR_SIZE.Other:
                {
                    stringId = 4876;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The five Thelmar sizes take 4892 through 4896, directly after the Thelmar weir-type id 4891.
    /// </summary>
    internal static int iGetStringID(ENUM_THELMAR_WEIR_SIZE eThelmarWeirSize)
    {
        int stringId;
        switch (eThelmarWeirSize)
        {
            case ENUM_THELMAR_WEIR_SIZE._6IN:
                {
                    stringId = 4892;
                    break;
                }
            case ENUM_THELMAR_WEIR_SIZE._9IN:
                {
                    stringId = 4893;
                    break;
                }
            case ENUM_THELMAR_WEIR_SIZE._12IN:
                {
                    stringId = 4894;
                    break;
                }
            case ENUM_THELMAR_WEIR_SIZE._15IN:
                {
                    stringId = 4895;
                    break;
                }
            case ENUM_THELMAR_WEIR_SIZE._18IN:
                {
                    stringId = 4896;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The four Manning calculation types take 4877 through 4880; DynamicVaried, the last case,
    /// gives 4880.
    /// </summary>
    internal static int iGetStringID(ENUM_MANNING_TYPE eManningType)
    {
        int stringId;
        switch (eManningType)
        {
            case ENUM_MANNING_TYPE.Fixed:
                {
                    stringId = 4877;
                    break;
                }
            case ENUM_MANNING_TYPE.FixedVaried:
                {
                    stringId = 4878;
                    break;
                }
            case ENUM_MANNING_TYPE.Dynamic:
                {
                    stringId = 4879;
                    break;
                }
            case ENUM_MANNING_TYPE.DynamicVaried:
                {
                    stringId = 4880;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// Ids follow case order: PipePercentFull 4881, Trapezoidal_Cross_Section 4882, Pipe 4883 and
    /// PercentFull 4884. Other jumps to 4897, outside that run.
    /// </summary>
    internal static int iGetStringID(ENUM_AREA_VELOCITY_TYPE eAreaVelocityType)
    {
        int stringId;
        switch (eAreaVelocityType)
        {
            case ENUM_AREA_VELOCITY_TYPE.PipePercentFull:
                {
                    stringId = 4881;
                    break;
                }
            case ENUM_AREA_VELOCITY_TYPE.Trapezoidal_Cross_Section:
                {
                    stringId = 4882;
                    break;
                }
            case ENUM_AREA_VELOCITY_TYPE.Pipe:
                {
                    stringId = 4883;
                    break;
                }
            case ENUM_AREA_VELOCITY_TYPE.PercentFull:
                {
                    stringId = 4884;
                    break;
                }
            case ENUM_AREA_VELOCITY_TYPE.Other:
                {
                    stringId = 4897;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// V_Notch is tested first and gives 4885, SutronWeir gives 4886, and anything else gives
    /// 10242; the nested if yields the same three outcomes as a switch would.
    /// </summary>
    internal static int iGetStringID(ENUM_FLOW_INSERT_TYPE eFlowInsertType)
    {
        int stringId;
        if (eFlowInsertType != ENUM_FLOW_INSERT_TYPE.V_Notch)
        {
            int id;
            if (eFlowInsertType == ENUM_FLOW_INSERT_TYPE.SutronWeir)
            {
                id = 4886;
            }
            else
            {
                id = 10242;
            }
            stringId = id;
        }
        else
        {
            stringId = 4885;
        }
        return stringId;
    }

    /// <summary>
    /// The four insert angles take 4887 through 4890 in case order; _60DEG gives 4889.
    /// </summary>
    internal static int iGetStringID(ENUM_FLOW_INSERT_SIZE eFlowInsertSize)
    {
        int stringId;
        switch (eFlowInsertSize)
        {
            case ENUM_FLOW_INSERT_SIZE._30DEG:
                {
                    stringId = 4887;
                    break;
                }
            case ENUM_FLOW_INSERT_SIZE._45DEG:
                {
                    stringId = 4888;
                    break;
                }
            case ENUM_FLOW_INSERT_SIZE._60DEG:
                {
                    stringId = 4889;
                    break;
                }
            case ENUM_FLOW_INSERT_SIZE._90DEG:
                {
                    stringId = 4890;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// bAbbr chooses between the full and the abbreviated string for the same unit: PH gives 5258
    /// in full or 5294 abbreviated, and MILLIVOLTS gives 62682 or 62683. bAbbr is marshaled as a
    /// one-byte value, so native callers pass it as a single byte.
    /// </summary>
    internal static int iGetStringID(ENUM_PH_UNITS ePHUnits, [MarshalAs(UnmanagedType.U1)]bool bAbbr)
    {
        int stringId;
        switch (ePHUnits)
        {
            case ENUM_PH_UNITS.PH:
                {
                    if (!bAbbr)
                    {
                        stringId = 5258;
                    }
                    else
                    {
                        stringId = 5294;
                    }
                    break;
                }
            case ENUM_PH_UNITS.MILLIVOLTS:
                {
                    if (!bAbbr)
                    {
                        stringId = 62682;
                    }
                    else
                    {
                        stringId = 62683;
                    }
                    break;
                }
            default:
                {
                    // The fallback ignores bAbbr, so both forms return 10242 for an unlisted unit.
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// VOLTS gives 5300 in full or 5301 abbreviated, and PERCENT gives 5302 or 5303; in this
    /// overload the abbreviated id is always the full id plus one.
    /// </summary>
    internal static int iGetStringID(ENUM_POWER_UNITS ePowerUnits, [MarshalAs(UnmanagedType.U1)]bool bAbbr)
    {
        int stringId;
        switch (ePowerUnits)
        {
            case ENUM_POWER_UNITS.VOLTS:
                {
                    if (!bAbbr)
                    {
                        stringId = 5300;
                    }
                    else
                    {
                        stringId = 5301;
                    }
                    break;
                }
            case ENUM_POWER_UNITS.PERCENT:
                {
                    if (!bAbbr)
                    {
                        stringId = 5302;
                    }
                    else
                    {
                        stringId = 5303;
                    }
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// Only MILLILITERS has strings, and here the order is reversed: the full form is 10267 and the
    /// abbreviated form is 10266. Every other unit returns 10242 whatever bAbbr is.
    /// </summary>
    internal static int iGetStringID(ENUM_SAMPLER_UNITS eSamplerUnits, [MarshalAs(UnmanagedType.U1)]bool bAbbr)
    {
        int stringId;
        if (eSamplerUnits != ENUM_SAMPLER_UNITS.MILLILITERS)
        {
            stringId = 10242;
        }
        else
        {
            int id;
            if (!bAbbr)
            {
                id = 10267;
            }
            else
            {
                id = 10266;
            }
            stringId = id;
        }
        return stringId;
    }

    /// <summary>
    /// PERCENT gives 5259 in full or 5295 abbreviated. Each sits one above the matching pH id (5258
    /// and 5294), so both the full and the abbreviated lists keep the same gap of 36.
    /// </summary>
    internal static int iGetStringID(ENUM_PERCENT_UNITS ePercentUnits, [MarshalAs(UnmanagedType.U1)]bool bAbbr)
    {
        int stringId;
        if (ePercentUnits != ENUM_PERCENT_UNITS.PERCENT)
        {
            stringId = 10242;
        }
        else
        {
            int id;
            if (!bAbbr)
            {
                id = 5259;
            }
            else
            {
                id = 5295;
            }
            stringId = id;
        }
        return stringId;
    }

    /// <summary>
    /// The twenty named colors take 5647 to 5666 in case order, with Black at 5647 and LimeGreen at
    /// 5666. AutoAssign uses 61889, outside that run, and unlisted values return 10242.
    /// </summary>
    internal static int iGetStringID(ENUM_COLOR eColor)
    {
        int stringId;
        switch (eColor)
        {
            case ENUM_COLOR.Black:
                {
                    stringId = 5647;
                    break;
                }
            case ENUM_COLOR.White:
                {
                    stringId = 5648;
                    break;
                }
            case ENUM_COLOR.Red:
                {
                    stringId = 5649;
                    break;
                }
            case ENUM_COLOR.Blue:
                {
                    stringId = 5650;
                    break;
                }
            case ENUM_COLOR.Green:
                {
                    stringId = 5651;
                    break;
                }
            case ENUM_COLOR.Yellow:
                {
                    stringId = 5652;
                    break;
                }
            case ENUM_COLOR.Purple:
                {
                    stringId = 5653;
                    break;
                }
            case ENUM_COLOR.DarkBlue:
                {
                    stringId = 5654;
                    break;
                }
            case ENUM_COLOR.LightBlue:
                {
                    stringId = 5655;
                    break;
                }
            case ENUM_COLOR.VeryLightBlue:
                {
                    stringId = 5656;
                    break;
                }
            case ENUM_COLOR.Orange:
                {
                    stringId = 5657;
                    break;
                }
            case ENUM_COLOR.DarkGray:
                {
                    stringId = 5658;
                    break;
                }
            case ENUM_COLOR.LightGray:
                {
                    stringId = 5659;
                    break;
                }
            case ENUM_COLOR.Mange:
                {
                    stringId = 5660;
                    break;
                }
            case ENUM_COLOR.DarkGreen:
                {
                    stringId = 5661;
                    break;
                }
            case ENUM_COLOR.Brown:
                {
                    stringId = 5662;
                    break;
                }
            case ENUM_COLOR.SteelBlue:
                {
                    stringId = 5663;
                    break;
                }
            case ENUM_COLOR.OrangeRed:
                {
                    stringId = 5664;
                    break;
                }
            case ENUM_COLOR.LightSalmon:
                {
                    stringId = 5665;
                    break;
                }
            case ENUM_COLOR.LimeGreen:
                {
                    stringId = 5666;
                    break;
                }
            case ENUM_COLOR.AutoAssign:
                {
                    stringId = 61889;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// NONE maps to 5706 even though it is the first case. The drawn symbols take 5667 (CIRCLE)
    /// through 5678 (HOLLOW_TRIANGLE), right after the color ids.
    /// </summary>
    internal static int iGetStringID(ENUM_SYMBOL eSymbol)
    {
        int stringId;
        switch (eSymbol)
        {
            case ENUM_SYMBOL.NONE:
                {
                    stringId = 5706;
                    break;
                }
            case ENUM_SYMBOL.CIRCLE:
                {
                    stringId = 5667;
                    break;
                }
            case ENUM_SYMBOL.SQUARE:
                {
                    stringId = 5668;
                    break;
                }
            case ENUM_SYMBOL.DIAMOND:
                {
                    stringId = 5669;
                    break;
                }
            case ENUM_SYMBOL.TRIANGLE:
                {
                    stringId = 5670;
                    break;
                }
            case ENUM_SYMBOL.FTRIANGLE:
                {
                    stringId = 5671;
                    break;
                }
            case ENUM_SYMBOL.STAR:
                {
                    stringId = 5672;
                    break;
                }
            case ENUM_SYMBOL.CROSS:
                {
                    stringId = 5673;
                    break;
                }
            case ENUM_SYMBOL.XCROSS:
                {
                    stringId = 5674;
                    break;
                }
            case ENUM_SYMBOL.HOLLOW_CIRCLE:
                {
                    stringId = 5675;
                    break;
                }
            case ENUM_SYMBOL.HOLLOW_SQUARE:
                {
                    stringId = 5676;
                    break;
                }
            case ENUM_SYMBOL.HOLLOW_DIAMOND:
                {
                    stringId = 5677;
                    break;
                }
            case ENUM_SYMBOL.HOLLOW_TRIANGLE:
                {
                    stringId = 5678;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The four series operations take 15731 through 15734 in case order; None is the third case
    /// and gives 15733.
    /// </summary>
    internal static int iGetStringID(ENUM_SERIESOP eSeriesOperation)
    {
        int stringId;
        switch (eSeriesOperation)
        {
            case ENUM_SERIESOP.Copy:
                {
                    stringId = 15731;
                    break;
                }
            case ENUM_SERIESOP.Special:
                {
                    stringId = 15732;
                    break;
                }
            case ENUM_SERIESOP.None:
                {
                    stringId = 15733;
                    break;
                }
            case ENUM_SERIESOP.Variable:
                {
                    stringId = 15734;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// There is no default branch: stringId starts at 0, so any value other than the three listed
    /// returns 0 instead of the 10242 fallback most overloads use. LinesSymbols, Lines and Symbols
    /// give 5679 to 5681.
    /// </summary>
    internal static int iGetStringID(ENUM_PLOTTYPE ePlotType)
    {
        int stringId = 0;
        switch (ePlotType)
        {
            case ENUM_PLOTTYPE.LinesSymbols:
                {
                    stringId = 5679;
                    break;
                }
            case ENUM_PLOTTYPE.Lines:
                {
                    stringId = 5680;
                    break;
                }
            case ENUM_PLOTTYPE.Symbols:
                {
                    stringId = 5681;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The ten line styles take 5707 through 5716, directly after the symbol NONE id 5706. As in
    /// the plot-type overload, an unmatched value returns 0.
    /// </summary>
    internal static int iGetStringID(ENUM_LINETYPE eLineType)
    {
        int stringId = 0;
        switch (eLineType)
        {
            case ENUM_LINETYPE.SOLID:
                {
                    stringId = 5707;
                    break;
                }
            case ENUM_LINETYPE.DASH:
                {
                    stringId = 5708;
                    break;
                }
            case ENUM_LINETYPE.DOT:
                {
                    stringId = 5709;
                    break;
                }
            case ENUM_LINETYPE.DASH_DOT:
                {
                    stringId = 5710;
                    break;
                }
            case ENUM_LINETYPE.DASH_DOT_DOT:
                {
                    stringId = 5711;
                    break;
                }
            case ENUM_LINETYPE.SHORT_DASH:
                {
                    stringId = 5712;
                    break;
                }
            case ENUM_LINETYPE.SHORT_DOT:
                {
                    stringId = 5713;
                    break;
                }
            case ENUM_LINETYPE.SHORT_DASH_DOT:
                {
                    stringId = 5714;
                    break;
                }
            case ENUM_LINETYPE.LONG_DASH:
                {
                    stringId = 5715;
                    break;
                }
            case ENUM_LINETYPE.LONG_DASH_DOT:
                {
                    stringId = 5716;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// NONE, TOP, BOTTOM and BUTTOM take 5689 to 5692, each with its own id; any other value
    /// returns the initial 0.
    /// </summary>
    internal static int iGetStringID(ENUM_PANE ePanes)
    {
        int stringId = 0;
        switch (ePanes)
        {
            case ENUM_PANE.NONE:
                {
                    stringId = 5689;
                    break;
                }
            case ENUM_PANE.TOP:
                {
                    stringId = 5690;
                    break;
                }
            case ENUM_PANE.BOTTOM:
                {
                    stringId = 5691;
                    break;
                }
            case ENUM_PANE.BUTTOM:
                {
                    stringId = 5692;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// Ids run from 5702 to 5705 in the order TOP, RIGHT, BOTTOM, LEFT, and any other value returns
    /// 0.
    /// </summary>
    internal static int iGetStringID(ENUM_AXIS_POSITION eAxisPosition)
    {
        int stringId = 0;
        switch (eAxisPosition)
        {
            case ENUM_AXIS_POSITION.TOP:
                {
                    stringId = 5702;
                    break;
                }
            case ENUM_AXIS_POSITION.RIGHT:
                {
                    stringId = 5703;
                    break;
                }
            case ENUM_AXIS_POSITION.BOTTOM:
                {
                    stringId = 5704;
                    break;
                }
            case ENUM_AXIS_POSITION.LEFT:
                {
                    stringId = 5705;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The sixteen condition periods take 5441 through 5456 in case order; _1MIN is the twelfth
    /// case and gives 5452. Unlisted values return 10242.
    /// </summary>
    internal static int iGetStringID(ENUM_CONDITION_PERIOD eConditionPeriod)
    {
        int stringId;
        switch (eConditionPeriod)
        {
            case ENUM_CONDITION_PERIOD.NONE:
                {
                    stringId = 5441;
                    break;
                }
            case ENUM_CONDITION_PERIOD.OFF:
                {
                    stringId = 5442;
                    break;
                }
            case ENUM_CONDITION_PERIOD.ON:
                {
                    stringId = 5443;
                    break;
                }
            case ENUM_CONDITION_PERIOD.POINT1SEC:
                {
                    stringId = 5444;
                    break;
                }
            case ENUM_CONDITION_PERIOD.POINT2SEC:
                {
                    stringId = 5445;
                    break;
                }
            case ENUM_CONDITION_PERIOD.POINT5SEC:
                {
                    stringId = 5446;
                    break;
                }
            case ENUM_CONDITION_PERIOD._1SEC:
                {
                    stringId = 5447;
                    break;
                }
            case ENUM_CONDITION_PERIOD._2SEC:
                {
                    stringId = 5448;
                    break;
                }
            case ENUM_CONDITION_PERIOD._5SEC:
                {
                    stringId = 5449;
                    break;
                }
            case ENUM_CONDITION_PERIOD._10SEC:
                {
                    stringId = 5450;
                    break;
                }
            case ENUM_CONDITION_PERIOD._30SEC:
                {
                    stringId = 5451;
                    break;
                }
            case ENUM_CONDITION_PERIOD._1MIN:
                {
                    stringId = 5452;
                    break;
                }
            case ENUM_CONDITION_PERIOD._5MIN:
                {
                    stringId = 5453;
                    break;
                }
            case ENUM_CONDITION_PERIOD._10MIN:
                {
                    stringId = 5454;
                    break;
                }
            case ENUM_CONDITION_PERIOD._30MIN:
                {
                    stringId = 5455;
                    break;
                }
            case ENUM_CONDITION_PERIOD._60MIN:
                {
                    stringId = 5456;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// OFF, _10CU and _100CU take 5462, 5463 and 5464.
    /// </summary>
    internal static int iGetStringID(ENUM_VOLUME_TOTALIZER eVolumeTotalizer)
    {
        int stringId;
        switch (eVolumeTotalizer)
        {
            case ENUM_VOLUME_TOTALIZER.OFF:
                {
                    stringId = 5462;
                    break;
                }
            case ENUM_VOLUME_TOTALIZER._10CU:
                {
                    stringId = 5463;
                    break;
                }
            case ENUM_VOLUME_TOTALIZER._100CU:
                {
                    stringId = 5464;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// Min, Max and Warning take 61901, 61902 and 61903; any other limit type returns 10242.
    /// </summary>
    internal static int iGetStringID(ENUM_LIMIT_TYPE eLimitType)
    {
        int stringId;
        switch (eLimitType)
        {
            case ENUM_LIMIT_TYPE.Min:
                {
                    stringId = 61901;
                    break;
                }
            case ENUM_LIMIT_TYPE.Max:
                {
                    stringId = 61902;
                    break;
                }
            case ENUM_LIMIT_TYPE.Warning:
                {
                    stringId = 61903;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// SMALL, REGULAR and LARGE take 61985 through 61987 in that order.
    /// </summary>
    internal static int iGetStringID(ENUM_POINT_SIZE ePointSize)
    {
        int stringId;
        switch (ePointSize)
        {
            case ENUM_POINT_SIZE.SMALL:
                {
                    stringId = 61985;
                    break;
                }
            case ENUM_POINT_SIZE.REGULAR:
                {
                    stringId = 61986;
                    break;
                }
            case ENUM_POINT_SIZE.LARGE:
                {
                    stringId = 61987;
                    break;
                }
            default:
                {
                    stringId = 10242;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// The twelve intervals map to 62079 through 62090 in case order. Unlike most overloads, the
    /// default repeats the DEFAULT id 62079 instead of 10242, so an unrecognised interval returns
    /// the same id as DEFAULT.
    /// </summary>
    internal static int iGetStringID(ENUM_PUSHED_DATA_INTERVAL enInterval)
    {
        int stringId;
        switch (enInterval)
        {
            case ENUM_PUSHED_DATA_INTERVAL.DEFAULT:
                {
                    stringId = 62079;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.FiveMin:
                {
                    stringId = 62080;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.FifteenMin:
                {
                    stringId = 62081;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.ThirtyMin:
                {
                    stringId = 62082;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.OneHour:
                {
                    stringId = 62083;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.TwoHour:
                {
                    stringId = 62084;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.ThreeHour:
                {
                    stringId = 62085;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.FourHour:
                {
                    stringId = 62086;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.SixHour:
                {
                    stringId = 62087;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.EightHour:
                {
                    stringId = 62088;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.TwelveHour:
                {
                    stringId = 62089;
                    break;
                }
            case ENUM_PUSHED_DATA_INTERVAL.TwentyFourHour:
                {
                    stringId = 62090;
                    break;
                }
            default:
                {
                    stringId = 62079;
                    break;
                }
        }
        return stringId;
    }

    /// <summary>
    /// Uses the same ids as the pushed-data interval overload: each config value returns the id of
    /// the interval with the same name, so OneHour gives 62083. There are no cases for the
    /// intervals under one hour, so this overload never returns 62080 to 62082, and its default
    /// also falls back to 62079.
    /// </summary>
    internal static int iGetStringID(ENUM_PUSHED_DATA_CONFIG_INTERVAL PushDataConfigInterval)
    {
        int stringId;
        switch (PushDataConfigInterval)
        {
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.DEFAULT:
                {
                    stringId = 62079;
                    break;
                }
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.OneHour:
                {
                    stringId = 62083;
                    break;
                }
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.TwoHour:
                {
                    stringId = 62084;
                    break;
                }
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.ThreeHour:
                {
                    stringId = 62085;
                    break;
                }
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.FourHour:
                {
                    stringId = 62086;
                    break;
                }
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.SixHour:
                {
                    stringId = 62087;
                    break;
                }
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.EightHour:
                {
                    stringId = 62088;
                    break;
                }
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.TwelveHour:
                {
                    stringId = 62089;
                    break;
                }
            case ENUM_PUSHED_DATA_CONFIG_INTERVAL.TwentyFourHour:
                {
                    stringId = 62090;
                    break;
                }
            default:
                {
                    stringId = 62079;
                    break;
                }
        }
        return stringId;
    }

}
