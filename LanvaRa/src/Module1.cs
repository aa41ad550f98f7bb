/*
 * Native-layout helpers for managed code: each takes raw pointers to structures and reads or
 * writes fixed byte offsets, so every offset here must match the layout of the code that allocates
 * those structures. The groups cover 32-byte-aligned allocation, conversion between 64-bit native
 * ID slots and LorsaNor ID wrappers, construction and copying of curve-fit options, date-time span
 * arithmetic with a status int at offset 8, chunked array transfer through a CArchive,
 * pipe-section area and curve evaluation, and GCHandle slots stored as 32-bit integers. Several
 * methods delegate to others here: span comparisons funnel into fpj, and fps into flo. Changing
 * one changes its callers' results.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Maps an HRESULT to exception calls: the single value compared below goes to
    /// AfxThrowMemoryException, and the AfxThrowOleException call with hr is reached by every value
    /// unless the earlier call leaves the method.
    /// </summary>
    internal static void fji(int hr)
    {
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
    }

    /// <summary>
    /// Reports 0 without doing any work.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }

    internal unsafe static void fkj(std.dx* b)
    {
    }

    /// <summary>
    /// Resets the structure: the first byte to zero, the int at offset 16 to 0 and the int at
    /// offset 20 to 15. Other bytes are left as they were.
    /// </summary>
    internal unsafe static void fkl(std.dk* b)
    {
        *(byte*)b = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 15;
    }

    internal unsafe static void fkm(std.dy._Bxty* b)
    {
    }

    /// <summary>
    /// Returns a fixed limit of int.MaxValue whatever b holds.
    /// </summary>
    internal unsafe static uint fkn(std.dk* b)
    {
        return 2147483647u;
    }

    internal unsafe static void* fkq(uint _Bytes)
    {
        // If adding 35 wraps past the 32-bit range, the sum is no larger than _Bytes, and control
        // goes to fjq before the allocation.
        uint total = _Bytes + 35;
        if (total <= _Bytes)
        {
            fjq();
        }

        // Addresses are handled as 32-bit values throughout this method.
        uint block = (uint)@new(total);
        if (block != 0)
        {
            // Rounds up to a multiple of 32. For block 4096, 4131 & 0xFFFFFFE0 gives 4128, and
            // 4096 is stored at 4124. The gap is always between 4 and 35 bytes, so the stored
            // address fits and _Bytes bytes still end inside the block.
            uint aligned = block + 35 & 0xFFFFFFE0u;
            *(uint*)(aligned - 4) = block;
            return (void*)aligned;
        }

        // Reached only when @new returned 0.
        _invalid_parameter_noinfo_noreturn();
        return null;
    }

    /// <summary>
    /// Each ConvertFldcID pair moves an ID's 64-bit IDValue between the managed wrapper and an
    /// 8-byte native slot. The writing forms return the same slot pointer, so the call can be used
    /// inline as an argument.
    /// </summary>
    internal unsafe static ed* ConvertFldcID(ed* b, LorsaNor.SiteID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    /// <summary>
    /// Reads the 8 bytes at idIn and wraps them; no other field is involved, so any 64-bit pattern
    /// round-trips unchanged.
    /// </summary>
    internal unsafe static LorsaNor.SiteID ConvertFldcID(ed* idIn)
    {
        return new LorsaNor.SiteID(*(long*)idIn);
    }

    internal unsafe static ee* ConvertFldcID(ee* b, LorsaNor.ModuleID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    internal unsafe static LorsaNor.ModuleID ConvertFldcID(ee* idIn)
    {
        return new LorsaNor.ModuleID(*(long*)idIn);
    }

    internal unsafe static LorsaNor.DeviceID ConvertFldcID(ef* idIn)
    {
        return new LorsaNor.DeviceID(*(long*)idIn);
    }

    internal unsafe static eg* ConvertFldcID(eg* b, LorsaNor.UnitID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    internal unsafe static LorsaNor.UnitID ConvertFldcID(eg* idIn)
    {
        return new LorsaNor.UnitID(*(long*)idIn);
    }

    internal unsafe static eh* ConvertFldcID(eh* b, LorsaNor.SysProcID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    internal unsafe static LorsaNor.SysProcID ConvertFldcID(eh* idIn)
    {
        return new LorsaNor.SysProcID(*(long*)idIn);
    }

    internal unsafe static ei* ConvertFldcID(ei* b, LorsaNor.DataSetID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    internal unsafe static ej* ConvertFldcID(ej* b, LorsaNor.DataTypeID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    internal unsafe static ek* ConvertFldcID(ek* b, LorsaNor.ElnonoQuantityID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    internal unsafe static em* ConvertFldcID(em* b, LorsaNor.NodeID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    internal unsafe static LorsaNor.NodeID ConvertFldcID(em* idIn)
    {
        return new LorsaNor.NodeID(*(long*)idIn);
    }

    internal unsafe static LorsaNor.GraphID ConvertFldcID(eo* idIn)
    {
        return new LorsaNor.GraphID(*(long*)idIn);
    }

    internal unsafe static LorsaNor.FolderID ConvertFldcID(ep* idIn)
    {
        return new LorsaNor.FolderID(*(long*)idIn);
    }

    /// <summary>
    /// Returns b without reading anything from source; nef does the same.
    /// </summary>
    internal unsafe static CARM* fkr(CARM* b, CARM* source)
    {
        return b;
    }

    internal unsafe static CARM* nef(CARM* b, CARM* source)
    {
        return b;
    }

    /// <summary>
    /// This placement delete does nothing with pointer or place.
    /// </summary>
    internal unsafe static void delete(void* pointer, void* place, k.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Heap-allocates 72 bytes for a CBFCOptions, constructs it with fln and returns it as a
    /// CObject.
    /// </summary>
    internal unsafe static CObject* flj()
    {
        CBFCOptions* ret = (CBFCOptions*)@new(72u);
        // The flag stays false if fln throws, which lets the finally block release the raw
        // allocation through fly. After a normal return the object is kept.
        bool constructed = false;
        CBFCOptions* result;
        try
        {
            // A null allocation skips construction and yields null.
            result = (ret != null) ? fln(ret) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&fly), ret);
            }
        }

        return (CObject*)result;
    }

    internal unsafe static CRuntimeClass* flk()
    {
        return lew();
    }

    /// <summary>
    /// Copies the byte at offset 4, the ints at 8 and 12 and the double at 16, then delegates the
    /// CManningData at offset 24 to ind. The first 4 bytes of b are not written, so b keeps its own
    /// value there.
    /// </summary>
    internal unsafe static CBFCOptions* flo(CBFCOptions* b, CBFCOptions* cOptSrc)
    {
        *(byte*)((nint)b + 4) = *(byte*)((nint)cOptSrc + 4);
        *(int*)((nint)b + 8) = *(int*)((nint)cOptSrc + 8);
        *(int*)((nint)b + 12) = *(int*)((nint)cOptSrc + 12);
        *(double*)((nint)b + 16) = *(double*)((nint)cOptSrc + 16);
        ind((CManningData*)((nint)b + 24), (CManningData*)((nint)cOptSrc + 24));
        return b;
    }

    internal unsafe static void flr(CObject* b, CDumpContext* dc)
    {
    }

    internal unsafe static void fls(CObject* b)
    {
    }

    internal unsafe static void flv(CObject* b, CArchive* ar)
    {
    }

    internal unsafe static void flw(CObject* b)
    {
    }

    internal unsafe static void* flx(uint nSize)
    {
        return @new(nSize);
    }

    /// <summary>
    /// Used by flj as the cleanup routine when construction fails.
    /// </summary>
    internal unsafe static void fly(void* p)
    {
        delete(p);
    }

    internal unsafe static CRuntimeClass* fma()
    {
        return lff();
    }

    /// <summary>
    /// Forwards data exchange to lfc by treating the dialog as a CPCIBaseModalDialog.
    /// </summary>
    internal unsafe static void fmf(CBaseModalDialog* b, CDataExchange* pDX)
    {
        lfc((CPCIBaseModalDialog*)b, pDX);
    }

    internal unsafe static AFX_MSGMAP* fmg(CBaseModalDialog* b)
    {
        return fmh();
    }

    /// <summary>
    /// Reads the window handle stored as an int at offset 32 of the CWnd and passes it to the Win32
    /// EnableWindow with 1 to enable; fmk passes 0 to disable.
    /// </summary>
    internal unsafe static void fmj(CWnd* pDialog)
    {
        EnableWindow(*(int*)((nint)pDialog + 32), 1);
    }

    internal unsafe static void fmk(CWnd* pDialog)
    {
        EnableWindow(*(int*)((nint)pDialog + 32), 0);
    }

    internal unsafe static void fml(CWnd* pDialog, CDataExchange* pDX)
    {
    }

    /// <summary>
    /// Returns the callback pointer held at offset 24 without checking it for null.
    /// </summary>
    internal unsafe static IFLInterrogateDlgCallback* fmm(CBaseSiteMgr* pBaseSiteMgr)
    {
        return *(IFLInterrogateDlgCallback**)((nint)pBaseSiteMgr + 24);
    }

    /// <summary>
    /// Copies eight 32-bit fields at offsets 4 through 32; the first 4 bytes of b are not copied.
    /// </summary>
    internal unsafe static CBaseSiteMgr* fmo(CBaseSiteMgr* b, CBaseSiteMgr* source)
    {
        *(int*)((nint)b + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)b + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)b + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)b + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)b + 20) = *(int*)((nint)source + 20);
        *(int*)((nint)b + 24) = *(int*)((nint)source + 24);
        *(int*)((nint)b + 28) = *(int*)((nint)source + 28);
        *(int*)((nint)b + 32) = *(int*)((nint)source + 32);
        return b;
    }

    internal unsafe static void fmr(CBaseSiteMgr* pBaseSiteMgr)
    {
    }

    /// <summary>
    /// fms, fmu and fmv report success without inspecting their arguments.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fms(CBaseSiteMgr* b)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fmu(CBaseSiteMgr* b, CDevice* pDevice)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fmv(CBaseSiteMgr* b, CDevice* pDevice)
    {
        return true;
    }

    /// <summary>
    /// The slot holds a GCHandle as a 32-bit int. Freeing it releases the managed object, and
    /// zeroing the slot leaves no stale handle value behind.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fmx(ij* p)
    {
        nint ptr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Instead of sharing r's handle, allocates a new GCHandle to the same target. b and r can then
    /// each be freed once by fmx without affecting the other.
    /// </summary>
    [SpecialName]
    internal unsafe static ij* fmy(ij* b, ij* r)
    {
        nint ptr = new IntPtr(*(int*)r);
        GCHandle handle = (GCHandle)ptr;
        nint pointer = (nint)GCHandle.Alloc(handle.Target);
        *(int*)b = (int)pointer;
        return b;
    }

    /// <summary>
    /// Reads the int at offset 4 and hands it to fnc only when it is non-zero, so an empty slot
    /// needs no call.
    /// </summary>
    internal unsafe static void fmz(std.ik* p)
    {
        uint storage = (uint)(*(int*)((nint)p + 4));
        if (storage != 0)
        {
            fnc(storage);
        }
    }

    internal unsafe static void delete(void* pointer, void* place, ai.__clr_placement_new_t tag)
    {
    }

    internal unsafe static CElnonoGenUtil* fne(CElnonoGenUtil* b, CElnonoGenUtil* source)
    {
        return b;
    }

    /// <summary>
    /// Zero days with status 0, which the comparisons below treat as a valid value.
    /// </summary>
    internal unsafe static MAOleDateTimeSpan* fng(MAOleDateTimeSpan* b)
    {
        *(double*)b = 0.0;
        *(int*)((nint)b + 8) = 0;
        return b;
    }

    /// <summary>
    /// Stores the day count and sets status 1 when it lies outside ±3615897.0; in range the status
    /// stays 0.
    /// </summary>
    internal unsafe static MAOleDateTimeSpan* fng(MAOleDateTimeSpan* b, double span)
    {
        *(double*)b = span;
        *(int*)((nint)b + 8) = 0;
        if (span < -3615897.0 || span > 3615897.0)
        {
            *(int*)((nint)b + 8) = 1;
        }

        return b;
    }

    /// <summary>
    /// The doubles at offset 0 are compared only when both spans have status 0. Otherwise the
    /// answer is false, so no span is ever greater than one with a non-zero status.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fni(MAOleDateTimeSpan* b, ATL.COleDateTimeSpan* dateSpan)
    {
        byte result;
        if (*(int*)((nint)b + 8) == 0 && 0 == *(int*)((nint)dateSpan + 8))
        {
            byte greater = (byte)((*(double*)b > *(double*)dateSpan) ? 1u : 0u);
            result = greater;
        }
        else
        {
            result = 0;
        }

        return result != 0;
    }

    /// <summary>
    /// Less-than, with the same status rule as fni.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnj(MAOleDateTimeSpan* b, ATL.COleDateTimeSpan* dateSpan)
    {
        byte result;
        if (*(int*)((nint)b + 8) == 0 && 0 == *(int*)((nint)dateSpan + 8))
        {
            byte less = (byte)((*(double*)b < *(double*)dateSpan) ? 1u : 0u);
            result = less;
        }
        else
        {
            result = 0;
        }

        return result != 0;
    }

    /// <summary>
    /// fnk, fnl and fnm forward to fpj (equal), fpi (greater or equal) and fph (less or equal) by
    /// reinterpreting the span as ATL.COleDateTimeSpan. This relies on both types having the double
    /// at 0 and the status at 8.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnk(MAOleDateTimeSpan* b, ATL.COleDateTimeSpan* dateSpan)
    {
        return fpj((ATL.COleDateTimeSpan*)b, dateSpan);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnl(MAOleDateTimeSpan* b, ATL.COleDateTimeSpan* dateSpan)
    {
        return fpi((ATL.COleDateTimeSpan*)b, dateSpan);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnm(MAOleDateTimeSpan* b, ATL.COleDateTimeSpan* dateSpan)
    {
        return fph((ATL.COleDateTimeSpan*)b, dateSpan);
    }

    /// <summary>
    /// Same comparison as the overload above, for two MAOleDateTimeSpan values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fni(MAOleDateTimeSpan* b, MAOleDateTimeSpan* dateSpan)
    {
        byte result;
        if (*(int*)((nint)b + 8) == 0 && 0 == *(int*)((nint)dateSpan + 8))
        {
            byte greater = (byte)((*(double*)b > *(double*)dateSpan) ? 1u : 0u);
            result = greater;
        }
        else
        {
            result = 0;
        }

        return result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnj(MAOleDateTimeSpan* b, MAOleDateTimeSpan* dateSpan)
    {
        byte result;
        if (*(int*)((nint)b + 8) == 0 && 0 == *(int*)((nint)dateSpan + 8))
        {
            byte less = (byte)((*(double*)b < *(double*)dateSpan) ? 1u : 0u);
            result = less;
        }
        else
        {
            result = 0;
        }

        return result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnk(MAOleDateTimeSpan* b, MAOleDateTimeSpan* dateSpan)
    {
        return fpj((ATL.COleDateTimeSpan*)b, (ATL.COleDateTimeSpan*)dateSpan);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnl(MAOleDateTimeSpan* b, MAOleDateTimeSpan* dateSpan)
    {
        return fpi((ATL.COleDateTimeSpan*)b, (ATL.COleDateTimeSpan*)dateSpan);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnm(MAOleDateTimeSpan* b, MAOleDateTimeSpan* dateSpan)
    {
        return fph((ATL.COleDateTimeSpan*)b, (ATL.COleDateTimeSpan*)dateSpan);
    }

    /// <summary>
    /// Whole-unit totals: the day count is nudged away from zero by a fixed small offset,
    /// multiplied (24 here, 1440 in fno, 86400 in fnp, 1 in fnq and fnr), then truncated toward
    /// zero by the long cast. 1.5 days yields 36 hours; -1.5 yields -36.
    /// </summary>
    internal unsafe static double fnn(MAOleDateTimeSpan* b)
    {
        double span = *(double*)b;
        // With the nudge, 0.99999999 days gives 24 hours and 1 whole day; without it the same
        // value would truncate to 23 and 0.
        double offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        return (long)((span + offset) * 24.0);
    }

    internal unsafe static double fno(MAOleDateTimeSpan* b)
    {
        double span = *(double*)b;
        double offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        return (long)((span + offset) * 1440.0);
    }

    internal unsafe static double fnp(MAOleDateTimeSpan* b)
    {
        double span = *(double*)b;
        double offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        return (long)((span + offset) * 86400.0);
    }

    internal unsafe static double fnq(MAOleDateTimeSpan* b)
    {
        double span = *(double*)b;
        double offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        return (long)(span + offset);
    }

    internal unsafe static int fnr(MAOleDateTimeSpan* b)
    {
        double span = *(double*)b;
        double offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        // Same whole-day count as fnq, narrowed to int.
        return (int)(long)(span + offset);
    }

    /// <summary>
    /// Builds the span in days as lDays + nHours/24 + nMins/1440 + nSecs/86400, so 1 day and 6
    /// hours gives 1.25; the status is then set as in fng. Components are not range-checked one by
    /// one, so 30 hours simply adds 1.25 days.
    /// </summary>
    internal unsafe static void fnt(MAOleDateTimeSpan* b, int lDays, int nHours, int nMins, int nSecs)
    {
        double span = (double)nHours / 24.0 + (double)lDays + (double)nMins / 1440.0 + (double)nSecs / 86400.0;
        *(double*)b = span;
        *(int*)((nint)b + 8) = 0;
        if (span < -3615897.0 || span > 3615897.0)
        {
            *(int*)((nint)b + 8) = 1;
        }
    }

    /// <summary>
    /// Passes the span to archive helpers: fnv hands a copy of the value to hwo, fnw its address to
    /// hwp. The archive pointer they return is passed through.
    /// </summary>
    internal unsafe static CArchive* fnv(MAOleDateTimeSpan* b, CArchive* os)
    {
        return hwo(os, *(ATL.COleDateTimeSpan*)b);
    }

    internal unsafe static CArchive* fnw(MAOleDateTimeSpan* b, CArchive* os)
    {
        return hwp(os, (ATL.COleDateTimeSpan*)b);
    }

    /// <summary>
    /// Leap-year test on year alone, with b unread: divisible by 4 but not by 100, or divisible by
    /// 400. For 100 the first test fails and 100 mod 400 is not zero, so false; 400 and 8 give
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fnx(MAOleDateTimeSpan* b, int year)
    {
        bool result;
        if (year % 4 == 0 && year - year / 100 * 100 != 0)
        {
            result = true;
        }
        else
        {
            result = year - year / 400 * 400 == 0;
        }

        return result;
    }

    /// <summary>
    /// Copies the 64-bit value at offset 656 of the plot into d and returns d, the slot form read
    /// by the em overload of ConvertFldcID.
    /// </summary>
    internal unsafe static em* fnz(CPlot* b, em* d)
    {
        *(long*)d = *(long*)((nint)b + 656);
        return d;
    }

    /// <summary>
    /// fob, foc and fod share one counter at offset 8.
    /// </summary>
    internal unsafe static void fob(GraphDocHelper* b, int tableCount)
    {
        *(int*)((nint)b + 8) = tableCount;
    }

    internal unsafe static int foc(GraphDocHelper* b)
    {
        return *(int*)((nint)b + 8);
    }

    /// <summary>
    /// Post-increment: with 3 stored, returns 3 and leaves 4.
    /// </summary>
    internal unsafe static int fod(GraphDocHelper* b)
    {
        int current = *(int*)((nint)b + 8);
        int previous = current;
        *(int*)((nint)b + 8) = current + 1;
        return previous;
    }

    /// <summary>
    /// Returns addresses of members embedded in the helper (offset 12 here, 32 in foh), not copies,
    /// so writes through them change the helper.
    /// </summary>
    internal unsafe static jc* fog(GraphDocHelper* b)
    {
        return (jc*)((nint)b + 12);
    }

    internal unsafe static jd* foh(GraphDocHelper* b)
    {
        return (jd*)((nint)b + 32);
    }

    /// <summary>
    /// Moves the array whose element pointer is at offset 4 and count at offset 8. Bit 0 of the
    /// archive's int at offset 24 picks the direction. When clear, the count is sent with lfx. When
    /// set, a count comes from lfw and fox resizes the array first, so the transfer below sees the
    /// new pointer and count.
    /// </summary>
    internal unsafe static void fos(jc* b, CArchive* ar)
    {
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            lfx(ar, (uint)(*(int*)((nint)b + 8)));
        }
        else
        {
            uint count = lfw(ar);
            // Resizing has to come before the pointer and count are read for foz, or the old
            // buffer would be used.
            fox(b, (int)count, -1);
        }

        foz(ar, *(ATL.COleDateTime**)((nint)b + 4), *(int*)((nint)b + 8));
    }

    /// <summary>
    /// Same scheme as fos for an int array, resized with foy and transferred with fpa.
    /// </summary>
    internal unsafe static void fou(jd* b, CArchive* ar)
    {
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            lfx(ar, (uint)(*(int*)((nint)b + 8)));
        }
        else
        {
            uint count = lfw(ar);
            foy(b, (int)count, -1);
        }

        fpa(ar, *(int**)((nint)b + 4), *(int*)((nint)b + 8));
    }

    /// <summary>
    /// Transfers nCount 12-byte elements. A null pointer with a non-zero count goes to
    /// AfxThrowInvalidArgException; zero elements with null is accepted, since the loops never run.
    /// </summary>
    internal unsafe static void foz(CArchive* ar, ATL.COleDateTime* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* current = (byte*)pElements;
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            while (remaining > 0)
            {
                // Caps each chunk at 178956970 elements so its byte size, at most 2147483640,
                // stays below int.MaxValue. Five elements give one chunk of 60 bytes.
                uint chunk = ((remaining < 178956970) ? remaining : 178956970);
                uint bytes = chunk * 12u;
                lfu(ar, current, bytes);
                remaining -= chunk;
                current += bytes;
            }
        }
        else
        {
            while (remaining > 0)
            {
                uint chunk = ((remaining < 178956970) ? remaining : 178956970);
                uint bytes = chunk * 12u;
                // In this direction a short transfer counts as an error: any result other than the
                // full chunk byte count calls AfxThrowArchiveException with 3 and stops.
                if (lft(ar, current, bytes) != bytes)
                {
                    AfxThrowArchiveException(3, 0);
                    return;
                }

                remaining -= chunk;
                current += bytes;
            }
        }
    }

    /// <summary>
    /// Same transfer for 4-byte ints; the cap of 536870911 elements keeps each chunk at most
    /// 2147483644 bytes.
    /// </summary>
    internal unsafe static void fpa(CArchive* ar, int* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* current = (byte*)pElements;
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            while (remaining > 0)
            {
                uint chunk = ((remaining < 536870911) ? remaining : 536870911);
                uint bytes = chunk * 4u;
                lfu(ar, current, bytes);
                remaining -= chunk;
                current += bytes;
            }
        }
        else
        {
            while (remaining > 0)
            {
                uint chunk = ((remaining < 536870911) ? remaining : 536870911);
                uint bytes = chunk * 4u;
                if (lft(ar, current, bytes) != bytes)
                {
                    AfxThrowArchiveException(3, 0);
                    return;
                }

                remaining -= chunk;
                current += bytes;
            }
        }
    }

    internal unsafe static void delete(void* pointer, void* place, ak.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Same component-to-days arithmetic and range status as fnt, applied to an ATL span.
    /// </summary>
    internal unsafe static void fpb(ATL.COleDateTimeSpan* b, int lDays, int nHours, int nMins, int nSecs)
    {
        double span = (double)nHours / 24.0 + (double)lDays + (double)nMins / 1440.0 + (double)nSecs / 86400.0;
        *(double*)b = span;
        *(int*)((nint)b + 8) = 0;
        if (span < -3615897.0 || span > 3615897.0)
        {
            *(int*)((nint)b + 8) = 1;
        }
    }

    /// <summary>
    /// Seconds part: total whole seconds minus total whole minutes times 60, then mod 60. A span of
    /// 3725/86400 days gives 3725 - 62*60 = 5. Truncation and % keep the sign, so -3725 seconds
    /// gives -5.
    /// </summary>
    internal unsafe static int fpc(ATL.COleDateTimeSpan* b)
    {
        double span = *(double*)b;
        double offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        double totalSeconds = (long)((span + offset) * 86400.0);
        offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        return (int)(totalSeconds - (long)((span + offset) * 1440.0) * 60.0) % 60;
    }

    /// <summary>
    /// Minutes part by the same method, total minutes minus total hours times 60; 3725 seconds
    /// gives 62 - 60 = 2.
    /// </summary>
    internal unsafe static int fpd(ATL.COleDateTimeSpan* b)
    {
        double span = *(double*)b;
        double offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        double totalMinutes = (long)((span + offset) * 1440.0);
        offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        return (int)(totalMinutes - (long)((span + offset) * 24.0) * 60.0) % 60;
    }

    /// <summary>
    /// Hours part: total hours minus whole days times 24, mod 24; 3725 seconds gives 1.
    /// </summary>
    internal unsafe static int fpe(ATL.COleDateTimeSpan* b)
    {
        double span = *(double*)b;
        double offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        double totalHours = (long)((span + offset) * 24.0);
        offset = ((!(span < 0.0)) ? 5.787037037037037E-06 : (-5.787037037037037E-06));
        return (int)(totalHours - (long)(span + offset) * 24.0) % 24;
    }

    /// <summary>
    /// Less-or-equal: true at once when both statuses are 0 and b is strictly smaller. Otherwise
    /// the result is fpj's equality test, including its status rule.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fph(ATL.COleDateTimeSpan* b, ATL.COleDateTimeSpan* dateSpan)
    {
        if (*(int*)((nint)b + 8) == 0 && 0 == *(int*)((nint)dateSpan + 8))
        {
            byte less = (byte)((*(double*)b < *(double*)dateSpan) ? 1u : 0u);
            if (less != 0)
            {
                return true;
            }
        }

        return fpj(b, dateSpan);
    }

    /// <summary>
    /// Greater-or-equal, built the same way as fph.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fpi(ATL.COleDateTimeSpan* b, ATL.COleDateTimeSpan* dateSpan)
    {
        if (*(int*)((nint)b + 8) == 0 && 0 == *(int*)((nint)dateSpan + 8))
        {
            byte greater = (byte)((*(double*)b > *(double*)dateSpan) ? 1u : 0u);
            if (greater != 0)
            {
                return true;
            }
        }

        return fpj(b, dateSpan);
    }

    /// <summary>
    /// Statuses must match. With both 0, values are equal when they differ by less than the same
    /// offset used in the totals above, so 1.0 and 1.000001 are equal. With any other matching
    /// status, only status 2 (named isNull) makes them equal, so two status-1 spans are unequal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fpj(ATL.COleDateTimeSpan* b, ATL.COleDateTimeSpan* dateSpan)
    {
        int status = *(int*)((nint)b + 8);
        if (status == *(int*)((nint)dateSpan + 8))
        {
            if (status == 0)
            {
                double value = *(double*)b;
                if (value + 5.787037037037037E-06 > *(double*)dateSpan && value - 5.787037037037037E-06 < *(double*)dateSpan)
                {
                    return true;
                }

                return false;
            }

            byte isNull = (byte)((status == 2) ? 1u : 0u);
            return isNull != 0;
        }

        return false;
    }

    /// <summary>
    /// fpl, fpm and fpn return addresses of three embedded CXYPairs at offsets 4, 28 and 52, 24
    /// bytes apart. fpo reads the storage count that fps writes at offset 76.
    /// </summary>
    internal unsafe static CXYPairs* fpl(CBestFitCurve* b)
    {
        return (CXYPairs*)((nint)b + 4);
    }

    internal unsafe static CXYPairs* fpm(CBestFitCurve* b)
    {
        return (CXYPairs*)((nint)b + 28);
    }

    internal unsafe static CXYPairs* fpn(CBestFitCurve* b)
    {
        return (CXYPairs*)((nint)b + 52);
    }

    internal unsafe static uint fpo(CBestFitCurve* b)
    {
        return (uint)(*(int*)((nint)b + 76));
    }

    /// <summary>
    /// Relative equality: the difference must be within 1e-13 of the mean magnitude. 1.0 and
    /// 1.0+1e-14 pass; at zero the tolerance is zero, so 0 and 1e-300 differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool bIsEqual(double dVal1, double dVal2)
    {
        if (Math.Abs(dVal1 - dVal2) <= Math.Abs((dVal1 + dVal2) * 0.5) * 1E-13)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Copies the options through flo into the block at offset 80, then stores the screen flag at
    /// 192 and the storage count at 76, and returns 1 without validation. The curve type fqa reads
    /// at offset 88 is the int that flo copies from offset 8 of cOptSrc.
    /// </summary>
    internal unsafe static int fps(CBestFitCurve* b, CBFCOptions* cOptSrc, [MarshalAs(UnmanagedType.U1)] bool bScreenOut, uint ulPointsStorage)
    {
        flo((CBFCOptions*)((nint)b + 80), cOptSrc);
        *(bool*)((nint)b + 192) = bScreenOut;
        *(int*)((nint)b + 76) = (int)ulPointsStorage;
        return 1;
    }

    internal unsafe static int fpt(CBestFitCurve* b, [MarshalAs(UnmanagedType.U1)] bool bReverseOrder)
    {
        *(bool*)((nint)b + 152) = bReverseOrder;
        return 1;
    }

    /// <summary>
    /// Cross-section area of a circle of diameter dDiameter filled to depth dLevel, with the
    /// central angle of the wetted part written to pAlpha. At exactly half full it returns π·D²/8
    /// and pAlpha gets 0.
    /// </summary>
    internal unsafe static double fpy(CBestFitCurve* b, int nType, double dLevel, double* pAlpha, double dDiameter)
    {
        double alpha = 0.0;
        double radius = dDiameter * 0.5;
        double area;
        if (Math.Abs(radius - dLevel) <= Math.Abs((radius + dLevel) * 0.5) * 1E-13)
        {
            area = dPow(dDiameter, 2.0) * 3.14159265359 * 0.125;
        }
        else if (radius > dLevel)
        {
            // A zero diameter returns 0 before pAlpha is written.
            if (dDiameter == 0.0)
            {
                return 0.0;
            }

            // Below half full the area is a circular segment: α = 2·acos(1 - 2h/D), area D²α/8 -
            // r·(r - h)·sin(α/2). For D = 2 and h = 0.5, α ≈ 2.0944 and area ≈ 1.0472 - 0.4330 =
            // 0.6142.
            alpha = Math.Acos(1.0 - dLevel * 2.0 / dDiameter) * 2.0;
            area = dPow(dDiameter, 2.0) * alpha * 0.125 - Math.Sin(alpha * 0.5) * ((radius - dLevel) * radius);
        }
        else if (nType == 0)
        {
            if (dDiameter == 0.0)
            {
                return 0.0;
            }

            // Above half full with nType 0, a depth past the top is clamped so the acos argument
            // stays within its domain.
            if (dLevel > dDiameter)
            {
                dLevel = dDiameter;
            }

            // Computes the angle of the empty top segment and subtracts its area from the full
            // circle (0.7853981633975 is π/4). A depth of D gives α = 0 and area π·D²/4.
            alpha = Math.Acos(dLevel * 2.0 / dDiameter - 1.0) * 2.0;
            area = dPow(dDiameter, 2.0) * (0.7853981633975 - alpha * 0.125) + Math.Sin(alpha * 0.5) * ((dLevel - radius) * radius);
        }
        else
        {
            // Any other nType treats the section as a half circle with straight walls of width D
            // above mid-depth, so the area grows linearly: D = 2 and h = 3 give π/2 + 2·2 ≈
            // 5.5708, with pAlpha 0.
            area = dPow(dDiameter, 2.0) * 3.14159265359 * 0.125 + (dLevel - radius) * dDiameter;
        }

        *pAlpha = alpha;
        // Rounds the area to the nearest multiple of 1e-7.
        return Math.Floor(area / 1E-07 + 0.50000000001) * 1E-07;
    }

    /// <summary>
    /// Evaluates the fitted curve at dVal according to the type at offset 88; types other than 0
    /// and 1 leave *dValOut unwritten.
    /// </summary>
    internal unsafe static void fqa(CBestFitCurve* b, double dVal, double* dValOut)
    {
        int curveType = *(int*)((nint)b + 88);
        switch (curveType)
        {
            // Type 0 is a cubic with coefficients at 160, 168, 176 and 184, highest power first.
            // With 1, 0, 0, 0 and dVal 2 the result is 8.
            case 0:
                {
                    double linearPart = *(double*)((nint)b + 160) * dVal;
                    double quadraticPart = linearPart * dVal;
                    *dValOut = quadraticPart * dVal + *(double*)((nint)b + 168) * dVal * dVal + *(double*)((nint)b + 176) * dVal + *(double*)((nint)b + 184);
                    break;
                }
            case 1:
                {
                    // Type 1 clamps negative input to 0 and scales it by the double at 200. It
                    // then passes nType 0 and the doubles at 120, 128 and 136 to fpx, and scales
                    // fpx's result by the double at 208.
                    if (dVal < 0.0)
                    {
                        dVal = 0.0;
                    }

                    double scale = *(double*)((nint)b + 200);
                    *dValOut = fpx(b, scale * dVal, 0, *(double*)((nint)b + 120), *(double*)((nint)b + 128), *(double*)((nint)b + 136)) * *(double*)((nint)b + 208);
                    break;
                }
        }
    }

    internal unsafe static void delete(void* pointer, void* place, aj.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// fqp and fqr store the given pointers at offsets 16 and 24 as they are; nothing is copied.
    /// </summary>
    internal unsafe static void fqp(NotReallyGraphDoc* b, COptions* pOptions)
    {
        *(COptions**)((nint)b + 16) = pOptions;
    }

    internal unsafe static void fqr(NotReallyGraphDoc* b, CSettings* pSettings)
    {
        *(CSettings**)((nint)b + 24) = pSettings;
    }

    /// <summary>
    /// Reads the flag byte at offset 328; fra returns the plot pointer stored at 92.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fqz(NotReallyGraphDoc* b)
    {
        return *(byte*)((nint)b + 328) != 0;
    }

    internal unsafe static CPlot* fra(NotReallyGraphDoc* b)
    {
        return *(CPlot**)((nint)b + 92);
    }

    /// <summary>
    /// Passes the exception object to lep reinterpreted as ATL.di.
    /// </summary>
    internal unsafe static void frg(CSVExporter.Exception* ex)
    {
        lep((ATL.di*)ex);
    }

    /// <summary>
    /// Resolves the slot's GCHandle to its target and casts it to GraphID; the handle stays
    /// allocated after this call.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static LorsaNor.GraphID fru(ka* p)
    {
        nint ptr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)ptr;
        return (LorsaNor.GraphID)handle.Target;
    }

    /// <summary>
    /// frv and frw release the slot's handle and zero the slot, the same steps as fmx.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void frv(ka* p)
    {
        nint ptr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)p = 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void frw(kb* p)
    {
        nint ptr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Copies a kb slot by allocating a second handle to the same target, as fmy does, so each slot
    /// can be freed on its own.
    /// </summary>
    [SpecialName]
    internal unsafe static kb* frx(kb* b, kb* r)
    {
        nint ptr = new IntPtr(*(int*)r);
        GCHandle handle = (GCHandle)ptr;
        nint pointer = (nint)GCHandle.Alloc(handle.Target);
        *(int*)b = (int)pointer;
        return b;
    }
}
