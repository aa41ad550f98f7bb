/*
 * Works on native objects through fixed byte offsets. A data-store object is summarised by walking
 * a block of 31 entries, and the accessors read and write single fields of file, flow, level and
 * Modbus objects. Helper routines handle GCHandle slots, BSTRs and COleDateTime arithmetic and
 * comparisons. Modbus register definitions are 56 bytes each and sit in arrays held as begin, end
 * and capacity-end words inside each device; a Modbus object embeds two such devices at offsets
 * 392 and 420. Device copy clears its own array and appends each source register through dhe, so
 * copy, equality and append routines depend on these layouts staying exactly as the offsets state.
 */
using System;
using System.Runtime.InteropServices;

using std;
using ATL;

using Utility;

namespace SysProcLib500
{
    internal unsafe partial class Module1
    {
        /// <summary>
        /// Counts the entries for which eoc returns true among 31 consecutive 160-byte entries that
        /// start 440 bytes into the object. cxb, cxc and cxg walk the same block, so a layout
        /// change must update all four.
        /// </summary>
        internal static uint cwy(CDataStoreSysProc* b)
        {
            uint remaining;
            CDataStoreSysProc* entry;
            uint count = 0;
            entry = (CDataStoreSysProc*)((byte*)b + 440);
            remaining = 31;
            do
            {
                if (eoc((CDataStoreEntry*)entry))
                {
                    count = count + 1;
                }
                // Stepping by 160 bytes moves to the next entry; after 31 passes the walk stops
                // just before offset 440 + 31 * 160 = 5400.
                entry = (CDataStoreSysProc*)((byte*)entry + 160);
                remaining = remaining - 1;
            } while (remaining > 0);
            return count;
        }

        /// <summary>
        /// Sums enx over the entries that pass eoc. When bIncludeTime is false, an entry is also
        /// skipped unless ejs returns nonzero. For example, take three passing entries with enx
        /// values 4, 5 and 6, where only the second has a zero ejs: the result is 15 with
        /// bIncludeTime true and 10 with it false.
        /// </summary>
        internal static uint cxb(CDataStoreSysProc* b, bool bIncludeTime)
        {
            CDataStoreSysProc* entry;
            uint remaining;
            uint total = 0;
            entry = (CDataStoreSysProc*)((byte*)b + 440);
            remaining = 31;
            do
            {
                if (eoc((CDataStoreEntry*)entry))
                {
                    if (bIncludeTime || ejs((CDataStoreEntry*)entry) != 0)
                    {
                        total = enx((CDataStoreEntry*)entry) + total;
                    }
                }
                entry = (CDataStoreSysProc*)((byte*)entry + 160);
                remaining = remaining - 1;
            } while (remaining > 0);
            return total;
        }

        /// <summary>
        /// Same walk and filter as cxb but adds enw instead of enx, so for a given bIncludeTime
        /// both totals cover the same set of entries.
        /// </summary>
        internal static uint cxc(CDataStoreSysProc* b, bool bIncludeTime)
        {
            CDataStoreSysProc* entry;
            uint remaining;
            uint total = 0;
            entry = (CDataStoreSysProc*)((byte*)b + 440);
            remaining = 31;
            do
            {
                if (eoc((CDataStoreEntry*)entry))
                {
                    if (bIncludeTime || ejs((CDataStoreEntry*)entry) != 0)
                    {
                        total = enw((CDataStoreEntry*)entry) + total;
                    }
                }
                entry = (CDataStoreSysProc*)((byte*)entry + 160);
                remaining = remaining - 1;
            } while (remaining > 0);
            return total;
        }

        /// <summary>
        /// Calls env on each of the 31 entries with no eoc filter, unlike the counting and summing
        /// walks.
        /// </summary>
        internal static void cxg(CDataStoreSysProc* b)
        {
            uint remaining;
            CDataStoreSysProc* entry;
            entry = (CDataStoreSysProc*)((byte*)b + 440);
            remaining = 31;
            do
            {
                env((CDataStoreEntry*)entry);
                entry = (CDataStoreSysProc*)((byte*)entry + 160);
                remaining = remaining - 1;
            } while (remaining > 0);
        }

        /// <summary>
        /// Allocates 5056 bytes, runs cau on them and returns the result as its CSysProcCfgData
        /// base. Nothing here keeps the pointer, so releasing it falls to the caller.
        /// </summary>
        internal static CSysProcCfgData* cxm(CDataStoreSysProc* b)
        {
            CSysProcCfgData_DataStore* result;
            CSysProcCfgData_DataStore* memory = (CSysProcCfgData_DataStore*)@new(5056u);
            bool constructed = false;
            try
            {
                // A null allocation skips cau and makes the method return null.
                if (memory != null)
                {
                    result = cau(memory);
                }
                else
                {
                    result = null;
                }
                // This is set only after cau returns, so the finally block frees the memory only
                // when cau throws; on success the memory must stay allocated.
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)memory, 5056u);
                }
            }
            return (CSysProcCfgData*)result;
        }

        /// <summary>
        /// Reads the int at offset 5488 and casts it to the file-transfer error enum without a
        /// range check.
        /// </summary>
        internal static ENUM_FILE_TRANSFER_ERROR cye(CDataStoreSysProc* b)
        {
            return (ENUM_FILE_TRANSFER_ERROR)(*(int*)((byte*)b + 5488));
        }

        /// <summary>
        /// Returns true only when bjv accepts the object and cyk then also returns true; cyk is not
        /// called when bjv fails.
        /// </summary>
        internal static bool cyg(CDataStoreSysProc* b)
        {
            if (!bjv((CSysProc*)b))
            {
                return false;
            }
            int result;
            if (cyk(b))
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
            return result != 0;
        }

        /// <summary>
        /// cyl and cym share the byte at offset 52: cyl stores the flag, and cym treats any nonzero
        /// byte as set.
        /// </summary>
        internal static void cyl(CDataStoreSysProc* b, bool bIsModified)
        {
            *(bool*)((byte*)b + 52) = bIsModified;
        }

        internal static bool cym(CDataStoreSysProc* b)
        {
            return *((byte*)b + 52) != 0;
        }

        /// <summary>
        /// Frees the GCHandle whose value is kept as a 32-bit int in the slot's first word, then
        /// zeroes that word so the slot no longer names a handle.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal static void cyn(ko* b)
        {
            IntPtr pointer = new IntPtr(*(int*)b);
            GCHandle handle = (GCHandle)pointer;
            handle.Free();
            *(int*)b = 0;
        }

        /// <summary>
        /// Copies a handle slot by allocating a new GCHandle to the same target as r's handle. b
        /// and r then hold distinct handles that are freed separately. Returns b so the call can be
        /// chained.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static ko* cyo(ko* b, ko* r)
        {
            IntPtr source = new IntPtr(*(int*)r);
            GCHandle handle = (GCHandle)source;
            IntPtr copy = (IntPtr)GCHandle.Alloc(handle.Target);
            *(int*)b = copy.ToInt32();
            return b;
        }

        /// <summary>
        /// Same release as cyn, for a kp slot.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static void cyp(kp* b)
        {
            IntPtr pointer = new IntPtr(*(int*)b);
            GCHandle handle = (GCHandle)pointer;
            handle.Free();
            *(int*)b = 0;
        }

        /// <summary>
        /// Same copy as cyo, for kp slots.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static kp* cyq(kp* b, kp* r)
        {
            IntPtr source = new IntPtr(*(int*)r);
            GCHandle handle = (GCHandle)source;
            IntPtr copy = (IntPtr)GCHandle.Alloc(handle.Target);
            *(int*)b = copy.ToInt32();
            return b;
        }

        /// <summary>
        /// Resizes an array of 12-byte COleDateTime elements whose first three words are begin, end
        /// and capacity end. Shrinking only moves the end word back. Growth past capacity goes to
        /// cyu; growth within capacity has cyv build the new elements at the old end and takes
        /// cyv's return as the new end. For example, with begin 1000, end 1036 and capacity end
        /// 1072, size is 3 and capacity 6, so a new size of 5 asks cyv for 2 elements.
        /// </summary>
        internal static void cyt(ik* b, uint _Newsize, _Value_init_tag* _Val)
        {
            uint currentSize;
            int first;
            int last = *(int*)((byte*)b + 4);
            first = *(int*)b;
            currentSize = (uint)((last - first) / 12);
            if (_Newsize < currentSize)
            {
                *(int*)((byte*)b + 4) = (int)_Newsize * 12 + first;
            }
            else if (_Newsize > currentSize)
            {
                // Capacity in elements is (capacity end - begin) / 12.
                if (_Newsize > (uint)((*(int*)((byte*)b + 8) - first) / 12))
                {
                    cyu(b, _Newsize, _Val);
                }
                else
                {
                    COleDateTime* end = (COleDateTime*)last;
                    *(int*)((byte*)b + 4) = (int)cyv(end, _Newsize - currentSize, (ir*)b);
                }
            }
        }

        /// <summary>
        /// Subtracts date from b, writes the difference as the span's double at i and returns i. A
        /// value at or below the small negative threshold is first mapped to 2 * ceiling - value,
        /// so -1.25 becomes -1 - (-1.25 + 1) = -0.75 and -0.5 becomes 0.5; values above the
        /// threshold are used as they are. cza and czb apply the same mapping.
        /// </summary>
        internal static COleDateTimeSpan* cyz(COleDateTime* b, COleDateTimeSpan* i, COleDateTime* date)
        {
            double other;
            double self = *(double*)b;
            double difference, otherCeiling, otherValue, selfCeiling, selfValue;
            if (self > -5.787037037037037e-06)
            {
                selfValue = self;
            }
            else
            {
                selfCeiling = Math.Ceiling(self);
                selfValue = selfCeiling - (self - selfCeiling);
            }
            other = *(double*)date;
            if (other > -5.787037037037037e-06)
            {
                otherValue = other;
            }
            else
            {
                otherCeiling = Math.Ceiling(other);
                otherValue = otherCeiling - (other - otherCeiling);
            }
            difference = selfValue - otherValue;
            *(double*)i = difference;
            *(int*)((byte*)i + 8) = 0;
            // The span's status word at offset 8 starts at 0 and becomes 1 when the difference
            // lies outside plus or minus 3615897.
            if (difference < -3615897.0 || difference > 3615897.0)
            {
                *(int*)((byte*)i + 8) = 1;
            }
            return i;
        }

        /// <summary>
        /// Less-than on two dates. It returns false unless both status words are 0; otherwise it
        /// compares the values after the negative-value mapping of cyz. The mapping can reverse the
        /// raw order: -1.25 maps to -0.75 and -1.5 to -0.5, so cza(-1.25, -1.5) is true.
        /// </summary>
        internal static bool cza(COleDateTime* b, COleDateTime* date)
        {
            if (*(int*)((byte*)b + 8) == 0 && 0 == *(int*)((byte*)date + 8))
            {
                double self = *(double*)b;
                double otherCeiling, otherValue, selfCeiling, selfValue;
                if (self > -5.787037037037037e-06)
                {
                    selfValue = self;
                }
                else
                {
                    selfCeiling = Math.Ceiling(self);
                    selfValue = selfCeiling - (self - selfCeiling);
                }
                double other = *(double*)date;
                if (other > -5.787037037037037e-06)
                {
                    otherValue = other;
                }
                else
                {
                    otherCeiling = Math.Ceiling(other);
                    otherValue = otherCeiling - (other - otherCeiling);
                }
                int result;
                if (selfValue < otherValue)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
                return result != 0;
            }
            return false;
        }

        /// <summary>
        /// Greater-than counterpart of cza with the same status rule, so two dates that are not
        /// both status 0 compare neither less nor greater.
        /// </summary>
        internal static bool czb(COleDateTime* b, COleDateTime* date)
        {
            if (*(int*)((byte*)b + 8) == 0 && 0 == *(int*)((byte*)date + 8))
            {
                double self = *(double*)b;
                double otherCeiling, otherValue, selfCeiling, selfValue;
                if (self > -5.787037037037037e-06)
                {
                    selfValue = self;
                }
                else
                {
                    selfCeiling = Math.Ceiling(self);
                    selfValue = selfCeiling - (self - selfCeiling);
                }
                double other = *(double*)date;
                if (other > -5.787037037037037e-06)
                {
                    otherValue = other;
                }
                else
                {
                    otherCeiling = Math.Ceiling(other);
                    otherValue = otherCeiling - (other - otherCeiling);
                }
                int result;
                if (selfValue > otherValue)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
                return result != 0;
            }
            return false;
        }

        /// <summary>
        /// Releases, with SysFreeString, the BSTR whose handle is the first word of the CComBSTR.
        /// </summary>
        internal static void czc(CComBSTR* b)
        {
            SysFreeString(*(int*)b);
        }

        /// <summary>
        /// Placement counterpart of delete; it does nothing, so no memory is released through it.
        /// </summary>
        internal static void delete(void* A_0, void* A_1, f.__clr_placement_new_t A_2)
        {
        }

        /// <summary>
        /// Equality on two dates; the statuses must match first. With status 0, the raw values,
        /// without the negative mapping, count as equal when they differ by less than the
        /// threshold, so 10.0 and 10.000001 are equal but 10.0 and 10.0001 are not. With any other
        /// shared status, only status 2 compares equal.
        /// </summary>
        internal static bool czd(COleDateTime* b, COleDateTime* date)
        {
            int status = *(int*)((byte*)b + 8);
            if (status == *(int*)((byte*)date + 8))
            {
                if (status == 0)
                {
                    double other;
                    double self = *(double*)b;
                    other = *(double*)date;
                    if (self + 5.787037037037037e-06 > other && self - 5.787037037037037e-06 < other)
                    {
                        return true;
                    }
                    return false;
                }
                return status == 2;
            }
            return false;
        }

        /// <summary>
        /// Returns the address of the member at offset 368, so callers work on it in place.
        /// </summary>
        internal static ij* cze(CFileSysProc* b)
        {
            return (ij*)((byte*)b + 368);
        }

        /// <summary>
        /// Forwards to bhh on the object's CSysProc base.
        /// </summary>
        internal static void czf(CFileSysProc* b, CSysProc* pcSysProcDb)
        {
            bhh((CSysProc*)b, pcSysProcDb);
        }

        /// <summary>
        /// czn and czo share the checksum word at offset 400. The uint and int casts keep the bit
        /// pattern, so any 32-bit value round-trips.
        /// </summary>
        internal static uint czn(CFileSysProc* b)
        {
            return (uint)(*(int*)((byte*)b + 400));
        }

        internal static void czo(CFileSysProc* b, uint cksum)
        {
            *(int*)((byte*)b + 400) = (int)cksum;
        }

        /// <summary>
        /// Returns the address of the CPrimaryDeviceData embedded at offset 2720, not a copy.
        /// </summary>
        internal static CPrimaryDeviceData* dav(CFlowSysProc* b)
        {
            return (CPrimaryDeviceData*)((byte*)b + 2720);
        }

        /// <summary>
        /// daz and dbb read the consecutive words at 2740 and 2744 as unsigned values.
        /// </summary>
        internal static uint daz(CFlowSysProc* b)
        {
            return (uint)(*(int*)((byte*)b + 2740));
        }

        internal static uint dbb(CFlowSysProc* b)
        {
            return (uint)(*(int*)((byte*)b + 2744));
        }

        /// <summary>
        /// dbd through dcd read fourteen doubles placed every 8 bytes from 2752 to 2856. Each
        /// getter is tied to one offset, so the layout must not shift.
        /// </summary>
        internal static double dbd(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2752);
        }

        internal static double dbf(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2760);
        }

        internal static double dbh(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2768);
        }

        internal static double dbj(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2776);
        }

        internal static double dbl(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2784);
        }

        internal static double dbn(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2792);
        }

        internal static double dbp(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2800);
        }

        internal static double dbr(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2808);
        }

        internal static double dbt(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2816);
        }

        internal static double dbv(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2824);
        }

        internal static double dbx(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2832);
        }

        internal static double dbz(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2840);
        }

        internal static double dcb(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2848);
        }

        internal static double dcd(CFlowSysProc* b)
        {
            return *(double*)((byte*)b + 2856);
        }

        /// <summary>
        /// Returns the address of the CDataPointsSet embedded at 2912.
        /// </summary>
        internal static CDataPointsSet* dcj(CFlowSysProc* b)
        {
            return (CDataPointsSet*)((byte*)b + 2912);
        }

        /// <summary>
        /// Reads the 16-bit value at 2946 and widens it to uint, so results stay between 0 and
        /// 65535.
        /// </summary>
        internal static uint dcl(CFlowSysProc* b)
        {
            return *(ushort*)((byte*)b + 2946);
        }

        /// <summary>
        /// Copies the 8 bytes at 2928 into the caller's ft and returns that same pointer so the
        /// result can be used inline; dcq does the same for offset 2936.
        /// </summary>
        internal static ft* dcn(CFlowSysProc* b, ft* i)
        {
            *(long*)i = *(long*)((byte*)b + 2928);
            return i;
        }

        internal static ft* dcq(CFlowSysProc* b, ft* i)
        {
            *(long*)i = *(long*)((byte*)b + 2936);
            return i;
        }

        /// <summary>
        /// dcw and dcy read the words at 3784 and 3820 as unsigned values.
        /// </summary>
        internal static uint dcw(CFlowSysProc* b)
        {
            return (uint)(*(int*)((byte*)b + 3784));
        }

        internal static uint dcy(CFlowSysProc* b)
        {
            return (uint)(*(int*)((byte*)b + 3820));
        }

        /// <summary>
        /// Any nonzero byte at 2948 counts as true.
        /// </summary>
        internal static bool dcz(CFlowSysProc* b)
        {
            return *((byte*)b + 2948) != 0;
        }

        /// <summary>
        /// Allocates a GCHandle with no target and stores its value as a 32-bit int in the slot,
        /// giving the slot a handle before any target is set.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecuritySafeCritical]
        internal static fm* bqa(fm* b)
        {
            IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
            *(int*)b = pointer.ToInt32();
            return b;
        }

        /// <summary>
        /// Does nothing, like the other placement delete.
        /// </summary>
        internal static void delete(void* A_0, void* A_1, k.__clr_placement_new_t A_2)
        {
        }

        /// <summary>
        /// Applies ejj to the CElnonoDataItem embedded at offset 2728 and returns its double.
        /// </summary>
        internal static double dex(CLevelSysProc* b)
        {
            return ejj((CElnonoDataItem*)((byte*)b + 2728));
        }

        /// <summary>
        /// Returns true only when bjw accepts the object and dfh then returns true; dfh runs only
        /// after bjw succeeds.
        /// </summary>
        internal static bool dfd(CLevelSysProc* b)
        {
            if (!bjw((CSysProc*)b))
            {
                return false;
            }
            if (dfh(b))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Initialises a register definition in place. Index, register address and data size become
        /// 1, byte order and unit index become 0, the scale multiplier becomes 1.0 and the scale
        /// offset 0.0. chk then sets up the parameters at offset 40.
        /// </summary>
        internal static CModbusRegDef* chm(CModbusRegDef* b)
        {
            *(int*)b = 1;
            *(int*)((byte*)b + 4) = 1;
            *(int*)((byte*)b + 8) = 1;
            *(int*)((byte*)b + 12) = 0;
            *(int*)((byte*)b + 16) = 0;
            *(double*)((byte*)b + 24) = 1d;
            *(double*)((byte*)b + 32) = 0d;
            chk((CModbusParameters*)((byte*)b + 40));
            return b;
        }

        /// <summary>
        /// Setters dfi through dfo each store one field of the 56-byte definition: index at 0,
        /// register address at 4, data size at 8, byte order at 12, unit index at 16, multiplier at
        /// 24 and offset at 32. The same-named getters further down read those offsets back.
        /// </summary>
        internal static void dfi(CModbusRegDef* b, uint uiIndex)
        {
            *(int*)b = (int)uiIndex;
        }

        internal static void dfj(CModbusRegDef* b, uint uiRegisterAdd)
        {
            *(int*)((byte*)b + 4) = (int)uiRegisterAdd;
        }

        internal static void dfk(CModbusRegDef* b, uint uiDataSize)
        {
            *(int*)((byte*)b + 8) = (int)uiDataSize;
        }

        internal static void dfl(CModbusRegDef* b, uint uiByteOrd)
        {
            *(int*)((byte*)b + 12) = (int)uiByteOrd;
        }

        internal static void dfm(CModbusRegDef* b, uint uiUnitIndex)
        {
            *(int*)((byte*)b + 16) = (int)uiUnitIndex;
        }

        internal static void dfn(CModbusRegDef* b, double dScaleMult)
        {
            *(double*)((byte*)b + 24) = dScaleMult;
        }

        internal static void dfo(CModbusRegDef* b, double dScaleOffset)
        {
            *(double*)((byte*)b + 32) = dScaleOffset;
        }

        /// <summary>
        /// Copies the given parameters into the embedded block at offset 40 through cki rather than
        /// keeping the pointer.
        /// </summary>
        internal static void dfp(CModbusRegDef* b, CModbusParameters* modbusParameters)
        {
            cki((CModbusParameters*)((byte*)b + 40), modbusParameters);
        }

        internal static uint dfi(CModbusRegDef* b)
        {
            return (uint)(*(int*)b);
        }

        internal static uint dfj(CModbusRegDef* b)
        {
            return (uint)(*(int*)((byte*)b + 4));
        }

        internal static uint dfk(CModbusRegDef* b)
        {
            return (uint)(*(int*)((byte*)b + 8));
        }

        internal static uint dfl(CModbusRegDef* b)
        {
            return (uint)(*(int*)((byte*)b + 12));
        }

        internal static uint dfm(CModbusRegDef* b)
        {
            return (uint)(*(int*)((byte*)b + 16));
        }

        internal static double dfn(CModbusRegDef* b)
        {
            return *(double*)((byte*)b + 24);
        }

        internal static double dfo(CModbusRegDef* b)
        {
            return *(double*)((byte*)b + 32);
        }

        /// <summary>
        /// Returns the embedded parameter block's address, so changes made through it alter this
        /// definition.
        /// </summary>
        internal static CModbusParameters* dfp(CModbusRegDef* b)
        {
            return (CModbusParameters*)((byte*)b + 40);
        }

        /// <summary>
        /// Device fields are the address at 0, the retry limit at 8 and the retry interval at 12,
        /// each stored as int and read back as uint; the register array starts at 16.
        /// </summary>
        internal static void dfq(CModbusDev* b, uint uiAddress)
        {
            *(int*)b = (int)uiAddress;
        }

        internal static void dfs(CModbusDev* b, uint uiRetryLimit)
        {
            *(int*)((byte*)b + 8) = (int)uiRetryLimit;
        }

        internal static void dft(CModbusDev* b, uint uiRetryInterval)
        {
            *(int*)((byte*)b + 12) = (int)uiRetryInterval;
        }

        internal static uint dfq(CModbusDev* b)
        {
            return (uint)(*(int*)b);
        }

        internal static uint dfs(CModbusDev* b)
        {
            return (uint)(*(int*)((byte*)b + 8));
        }

        internal static uint dft(CModbusDev* b)
        {
            return (uint)(*(int*)((byte*)b + 12));
        }

        /// <summary>
        /// Empties the register array. cje runs over the range from begin to end, then end is set
        /// back to begin. The capacity-end word is kept, so later appends reuse the storage.
        /// </summary>
        internal static void dfv(CModbusDev* b)
        {
            ii* registers;
            registers = (ii*)((byte*)b + 16);
            cje(registers, *(int*)registers, *(int*)((byte*)registers + 4));
            *(int*)((byte*)registers + 4) = *(int*)registers;
        }

        /// <summary>
        /// Appends a copy of regdef through dhe.
        /// </summary>
        internal static void dfw(CModbusDev* b, CModbusRegDef* regdef)
        {
            dhe((ii*)((byte*)b + 16), regdef);
        }

        /// <summary>
        /// The register count is (end - begin) / 56; for example, begin 5000 and end 5168 give 3.
        /// </summary>
        internal static uint dfy(CModbusDev* b)
        {
            return (uint)((*(int*)((byte*)b + 16 + 4) - *(int*)((byte*)b + 16)) / 56);
        }

        /// <summary>
        /// Copies the register at index into regdef through dgb and returns true. The test index +
        /// 1 &lt;= count accepts 0 to count - 1. With 3 registers, index 2 succeeds, while index 3
        /// logs an error, returns false and leaves regdef untouched.
        /// </summary>
        internal static bool dfz(CModbusDev* b, uint index, CModbusRegDef* regdef)
        {
            iv* vector;
            CModbusDev* registers;
            registers = (CModbusDev*)((byte*)b + 16);
            vector = (iv*)registers;
            if (index + 1 <= (uint)((*(int*)((byte*)vector + 4) - *(int*)vector) / 56))
            {
                dgb(regdef, (CModbusRegDef*)((int)(index * 56) + *(int*)registers));
                return true;
            }
            Utility.Logger.LogError("CModbusDev::GetRegisterDef - Invalid index.");
            return false;
        }

        /// <summary>
        /// Mirror of dfz: overwrites the register at index with regdef, using the same bounds test
        /// and error path.
        /// </summary>
        internal static bool dga(CModbusDev* b, uint index, CModbusRegDef* regdef)
        {
            iv* vector;
            CModbusDev* registers;
            registers = (CModbusDev*)((byte*)b + 16);
            vector = (iv*)registers;
            if (index + 1 <= (uint)((*(int*)((byte*)vector + 4) - *(int*)vector) / 56))
            {
                dgb((CModbusRegDef*)((int)(index * 56) + *(int*)registers), regdef);
                return true;
            }
            Utility.Logger.LogError("CModbusDev::ReplaceRegisterDef - Invalid index.");
            return false;
        }

        /// <summary>
        /// Copy-assigns one definition field by field, with cki copying the parameter block; the
        /// self check skips the work when both pointers are the same.
        /// </summary>
        internal static CModbusRegDef* dgb(CModbusRegDef* b, CModbusRegDef* arg)
        {
            if (b == arg)
            {
                return b;
            }
            *(int*)b = *(int*)arg;
            *(int*)((byte*)b + 4) = *(int*)((byte*)arg + 4);
            *(int*)((byte*)b + 8) = *(int*)((byte*)arg + 8);
            *(int*)((byte*)b + 12) = *(int*)((byte*)arg + 12);
            *(int*)((byte*)b + 16) = *(int*)((byte*)arg + 16);
            *(double*)((byte*)b + 24) = *(double*)((byte*)arg + 24);
            *(double*)((byte*)b + 32) = *(double*)((byte*)arg + 32);
            cki((CModbusParameters*)((byte*)b + 40), (CModbusParameters*)((byte*)arg + 40));
            return b;
        }

        /// <summary>
        /// Copy-assigns a device. The self check matters here: the target's register array is
        /// cleared before the source's registers are appended, so copying a device onto itself
        /// would otherwise empty it.
        /// </summary>
        internal static CModbusDev* dgc(CModbusDev* b, CModbusDev* arg)
        {
            if (b == arg)
            {
                return b;
            }
            *(int*)b = *(int*)arg;
            // The field at offset 4 is copied with eec rather than as a plain word.
            eec((bj*)((byte*)b + 4), (bj*)((byte*)arg + 4));
            *(int*)((byte*)b + 8) = *(int*)((byte*)arg + 8);
            *(int*)((byte*)b + 12) = *(int*)((byte*)arg + 12);
            ii* registers;
            registers = (ii*)((byte*)b + 16);
            cje(registers, *(int*)registers, *(int*)((byte*)registers + 4));
            *(int*)((byte*)registers + 4) = *(int*)registers;
            int offset;
            CModbusDev* source;
            uint index = 0;
            source = (CModbusDev*)((byte*)arg + 16);
            iv* sourceVector;
            sourceVector = (iv*)source;
            // Appends each source register through dhe in order, stepping 56 bytes at a time; the
            // source count is recomputed on each pass.
            if (0 < (uint)((*(int*)((byte*)sourceVector + 4) - *(int*)sourceVector) / 56))
            {
                iv* sourceEnd = (iv*)((byte*)sourceVector + 4);
                offset = 0;
                do
                {
                    dhe((ii*)((byte*)b + 16), (CModbusRegDef*)(*(int*)source + offset));
                    index = index + 1;
                    offset = offset + 56;
                } while (index < (uint)((*(int*)sourceEnd - *(int*)sourceVector) / 56));
            }
            return b;
        }

        /// <summary>
        /// Copy-assigns a Modbus object. It copies the five words from 372 to 388, which the
        /// setters below name protocol type, baud rate, bits per byte, parity and stop bits, then
        /// copies both embedded devices through dgc.
        /// </summary>
        internal static CModbusSysProc* dgd(CModbusSysProc* b, CModbusSysProc* arg)
        {
            if (b == arg)
            {
                return b;
            }
            *(int*)((byte*)b + 372) = *(int*)((byte*)arg + 372);
            *(int*)((byte*)b + 376) = *(int*)((byte*)arg + 376);
            *(int*)((byte*)b + 380) = *(int*)((byte*)arg + 380);
            *(int*)((byte*)b + 384) = *(int*)((byte*)arg + 384);
            *(int*)((byte*)b + 388) = *(int*)((byte*)arg + 388);
            dgc((CModbusDev*)((byte*)b + 392), (CModbusDev*)((byte*)arg + 392));
            dgc((CModbusDev*)((byte*)b + 420), (CModbusDev*)((byte*)arg + 420));
            return b;
        }

        /// <summary>
        /// Field-by-field equality of two definitions. The non-short-circuit &amp; evaluates every
        /// comparison, ckj included, even after a mismatch. Doubles are compared exactly, so 0.1
        /// and 0.1000001 differ and 0.0 equals -0.0. A NaN multiplier or offset makes a definition
        /// unequal to any other, itself included unless both pointers are the same.
        /// </summary>
        internal static bool dge(CModbusRegDef* b, CModbusRegDef* arg)
        {
            if (b == arg)
            {
                return true;
            }
            bool equal = *(int*)b == *(int*)arg;
            bool offsetEqual, multiplierEqual;
            equal = equal & (*(int*)((byte*)b + 4) == *(int*)((byte*)arg + 4));
            equal = equal & (*(int*)((byte*)b + 8) == *(int*)((byte*)arg + 8));
            equal = equal & (*(int*)((byte*)b + 12) == *(int*)((byte*)arg + 12));
            equal = equal & (*(int*)((byte*)b + 16) == *(int*)((byte*)arg + 16));
            if (*(double*)((byte*)b + 24) == *(double*)((byte*)arg + 24))
            {
                multiplierEqual = true;
            }
            else
            {
                multiplierEqual = false;
            }
            equal = equal & multiplierEqual;
            if (*(double*)((byte*)b + 32) == *(double*)((byte*)arg + 32))
            {
                offsetEqual = true;
            }
            else
            {
                offsetEqual = false;
            }
            return ckj((CModbusParameters*)((byte*)b + 40), (CModbusParameters*)((byte*)arg + 40)) & equal & offsetEqual;
        }

        /// <summary>
        /// Device equality: the address, the offset-4 field checked with ebg and eed, both retry
        /// fields and the register counts must all match before the registers are compared in pairs
        /// with dge.
        /// </summary>
        internal static bool dgf(CModbusDev* b, CModbusDev* arg)
        {
            if (b == arg)
            {
                return true;
            }
            bool equal = *(int*)b == *(int*)arg;
            equal = equal & (ebg((bj*)((byte*)b + 4), eed((bk*)((byte*)arg + 4))) == 0);
            equal = equal & (*(int*)((byte*)b + 8) == *(int*)((byte*)arg + 8));
            equal = equal & (*(int*)((byte*)b + 12) == *(int*)((byte*)arg + 12));
            iv* ownVector;
            iv* otherVector;
            ownVector = (iv*)((byte*)b + 16);
            otherVector = (iv*)((byte*)arg + 16);
            equal = equal & ((*(int*)((byte*)ownVector + 4) - *(int*)ownVector) / 56 == (*(int*)((byte*)otherVector + 4) - *(int*)otherVector) / 56);
            // Returning here on any mismatch, including the count, matters, because the loop below
            // indexes both arrays using the source count.
            if (!equal)
            {
                return false;
            }
            uint index;
            index = 0;
            int offset;
            CModbusRegDef* otherRegister;
            iv* otherEnd;
            if (0 < (uint)((*(int*)((byte*)otherVector + 4) - *(int*)otherVector) / 56))
            {
                otherEnd = (iv*)((byte*)otherVector + 4);
                offset = 0;
                do
                {
                    otherRegister = (CModbusRegDef*)(offset + *(int*)((byte*)arg + 16));
                    equal = dge((CModbusRegDef*)(offset + *(int*)((byte*)b + 16)), otherRegister) & equal;
                    index = index + 1;
                    offset = offset + 56;
                } while (index < (uint)((*(int*)otherEnd - *(int*)otherVector) / 56));
            }
            return equal;
        }

        /// <summary>
        /// Modbus object equality: the five settings words and both devices, compared with dgf;
        /// every part is evaluated and the results are combined with &amp;.
        /// </summary>
        internal static bool dgg(CModbusSysProc* b, CModbusSysProc* arg)
        {
            if (b == arg)
            {
                return true;
            }
            bool equal = *(int*)((byte*)b + 372) == *(int*)((byte*)arg + 372);
            bool stopBitsEqual;
            equal = equal & (*(int*)((byte*)b + 376) == *(int*)((byte*)arg + 376));
            equal = equal & (*(int*)((byte*)b + 380) == *(int*)((byte*)arg + 380));
            equal = equal & (*(int*)((byte*)b + 384) == *(int*)((byte*)arg + 384));
            stopBitsEqual = *(int*)((byte*)b + 388) == *(int*)((byte*)arg + 388);
            equal = dgf((CModbusDev*)((byte*)b + 392), (CModbusDev*)((byte*)arg + 392)) & equal & stopBitsEqual;
            return dgf((CModbusDev*)((byte*)b + 420), (CModbusDev*)((byte*)arg + 420)) & equal;
        }

        /// <summary>
        /// dgh, dgi and dgj are the inequality forms, plain negations of dge, dgf and dgg.
        /// </summary>
        internal static bool dgh(CModbusRegDef* b, CModbusRegDef* arg)
        {
            return !dge(b, arg);
        }

        internal static bool dgi(CModbusDev* b, CModbusDev* arg)
        {
            return !dgf(b, arg);
        }

        internal static bool dgj(CModbusSysProc* b, CModbusSysProc* arg)
        {
            return !dgg(b, arg);
        }

        /// <summary>
        /// Setters dgk to dgo store the five settings at offsets 372 through 388. Enum values are
        /// stored as ints, and the same-named getters below cast them back without range checks.
        /// </summary>
        internal static void dgk(CModbusSysProc* b, CModbusSysProc.PROTOCOL_TYPE eProtocolType)
        {
            *(int*)((byte*)b + 372) = (int)eProtocolType;
        }

        internal static void dgl(CModbusSysProc* b, uint iBaudRate)
        {
            *(int*)((byte*)b + 376) = (int)iBaudRate;
        }

        internal static void dgm(CModbusSysProc* b, uint iBitsPerByte)
        {
            *(int*)((byte*)b + 380) = (int)iBitsPerByte;
        }

        internal static void dgn(CModbusSysProc* b, CModbusSysProc.PARITY eParity)
        {
            *(int*)((byte*)b + 384) = (int)eParity;
        }

        internal static void dgo(CModbusSysProc* b, uint iStopBits)
        {
            *(int*)((byte*)b + 388) = (int)iStopBits;
        }

        internal static CModbusSysProc.PROTOCOL_TYPE dgk(CModbusSysProc* b)
        {
            return (CModbusSysProc.PROTOCOL_TYPE)(*(int*)((byte*)b + 372));
        }

        internal static uint dgl(CModbusSysProc* b)
        {
            return (uint)(*(int*)((byte*)b + 376));
        }

        internal static uint dgm(CModbusSysProc* b)
        {
            return (uint)(*(int*)((byte*)b + 380));
        }

        internal static CModbusSysProc.PARITY dgn(CModbusSysProc* b)
        {
            return (CModbusSysProc.PARITY)(*(int*)((byte*)b + 384));
        }

        internal static uint dgo(CModbusSysProc* b)
        {
            return (uint)(*(int*)((byte*)b + 388));
        }

        /// <summary>
        /// Forwards to bhh on the CSysProc base, like czf.
        /// </summary>
        internal static void dgp(CModbusSysProc* b, CSysProc* pcSysProcDb)
        {
            bhh((CSysProc*)b, pcSysProcDb);
        }

        /// <summary>
        /// dhb and dhc run the same dgz check, on the first device at 392 or the second at 420,
        /// passing iLine through.
        /// </summary>
        internal static bool dhb(CModbusSysProc* b, int* iLine)
        {
            return dgz(b, iLine, (CModbusDev*)((byte*)b + 392));
        }

        internal static bool dhc(CModbusSysProc* b, int* iLine)
        {
            return dgz(b, iLine, (CModbusDev*)((byte*)b + 420));
        }

        /// <summary>
        /// Appends a definition. While end differs from capacity end, a chm overload taking the
        /// definition builds the copy in the end slot and end advances by 56. When the array is
        /// full, dhf takes over with the old end and the definition.
        /// </summary>
        internal static void dhe(ii* b, CModbusRegDef* i)
        {
            CModbusRegDef** last;
            uint lastAddress;
            ii* lastField;
            lastField = (ii*)((byte*)b + 4);
            lastAddress = (uint)(*(int*)lastField);
            if ((int)lastAddress != *(int*)((byte*)b + 8))
            {
                last = (CModbusRegDef**)lastField;
                chm((CModbusRegDef*)(*(int*)last), i);
                *(int*)last = *(int*)last + 56;
            }
            else
            {
                dhf(b, lastAddress, i);
            }
        }

        /// <summary>
        /// Picks a new capacity for the 56-byte array: the current capacity grown by half, or
        /// _Newsize when that is larger. For example, capacity 10 grows to 15, so _Newsize 12
        /// yields 15 and _Newsize 20 yields 20.
        /// </summary>
        internal static uint dhi(ii* b, uint _Newsize)
        {
            uint capacity = (uint)((*(int*)((byte*)b + 8) - *(int*)b) / 56);
            uint grown;
            uint half;
            half = capacity >> 1;
            // When capacity plus half would pass 76695844, growth by half is dropped and _Newsize
            // is returned as it is.
            if (capacity > 76695844 - half)
            {
                return _Newsize;
            }
            uint result;
            grown = half + capacity;
            if (grown >= _Newsize)
            {
                result = grown;
            }
            else
            {
                result = _Newsize;
            }
            return result;
        }
    }
}
