/*
 * Clones and assigns native system-processor objects held as raw memory, reaching every member by
 * a fixed byte offset. Each clone routine gets a fixed-size block from @new and passes it with the
 * source to a per-type builder. It frees the block only if that builder throws. Most assignment
 * routines copy the base part through a shared helper, then each embedded member through its own
 * helper, then plain scalars by direct reads and writes, and return the destination so calls
 * chain. Many types have two assignment routines that share every offset and scalar copy but call
 * different helpers for the base and some members. The modem routines keep a managed object behind
 * a GCHandle stored as an int inside the native object, and cid releases that handle.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// Copies only the int at offset 4 from A_0 into A. The first four bytes of A keep their old
	/// value. Returns A so the call can be chained like an assignment.
	/// </summary>
	internal unsafe static CNotificationProc* ccn(CNotificationProc* A, CNotificationProc* A_0)
	{
		*(int*)((nint)A + 4) = *(int*)((nint)A_0 + 4);
		CNotificationProc* result = A;
		return result;
	}

	/// <summary>
	/// Passes the CSvrGroup to eet as an ATL.bj, so the group's layout must begin with that of
	/// ATL.bj. ccz, cdd and cdf do the same for their own types.
	/// </summary>
	internal unsafe static void ccr(CSvrGroup* A)
	{
		eet((ATL.bj*)A);
	}

	/// <summary>
	/// Assignment through eat, destination first and source second, returning the destination. cda,
	/// cde and cdg follow the same shape for CTrigID, CNotifyID and CAlarmMsg.
	/// </summary>
	[SpecialName]
	internal unsafe static CSvrGroup* ccs(CSvrGroup* A, CSvrGroup* A_0)
	{
		eat((ATL.bj*)A, (ATL.bj*)A_0);
		return A;
	}

	internal unsafe static void ccz(CTrigID* A)
	{
		eet((ATL.bj*)A);
	}

	[SpecialName]
	internal unsafe static CTrigID* cda(CTrigID* A, CTrigID* A_0)
	{
		eat((ATL.bj*)A, (ATL.bj*)A_0);
		return A;
	}

	internal unsafe static void cdd(CNotifyID* A)
	{
		eet((ATL.bj*)A);
	}

	[SpecialName]
	internal unsafe static CNotifyID* cde(CNotifyID* A, CNotifyID* A_0)
	{
		eat((ATL.bj*)A, (ATL.bj*)A_0);
		return A;
	}

	internal unsafe static void cdf(CAlarmMsg* A)
	{
		eet((ATL.bj*)A);
	}

	[SpecialName]
	internal unsafe static CAlarmMsg* cdg(CAlarmMsg* A, CAlarmMsg* A_0)
	{
		eat((ATL.bj*)A, (ATL.bj*)A_0);
		return A;
	}

	/// <summary>
	/// Reads the first byte of the CDOAlarm as a flag. Any nonzero value gives true, so a stored 2
	/// reads the same as 1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cdh(CDOAlarm* A)
	{
		byte* ptr = (byte*)A;
		return *ptr != 0;
	}

	/// <summary>
	/// Setter overload of cdh. It writes the flag into the same first byte the getter tests for
	/// nonzero.
	/// </summary>
	internal unsafe static void cdh(CDOAlarm* A, [MarshalAs(UnmanagedType.U1)] bool b)
	{
		bool* ptr = (bool*)A;
		*ptr = b;
	}

	/// <summary>
	/// Copies the leading int, then passes the CDOAlarm that starts at offset 4 on each side to
	/// cdj. The flag byte that cdh reads therefore sits at offset 4 of a CAlarmConfig.
	/// </summary>
	[SpecialName]
	internal unsafe static CAlarmConfig* cdk(CAlarmConfig* A, CAlarmConfig* A_0)
	{
		*(int*)A = *(int*)A_0;
		cdj((CDOAlarm*)((nint)A + 4), (CDOAlarm*)((nint)A_0 + 4));
		return A;
	}

	/// <summary>
	/// Clone for CDOAlarmsRev5SysProc. It allocates 752 bytes, which covers the last field cdo
	/// copies (the byte at 745), and builds the copy there through cdn.
	/// </summary>
	internal unsafe static CSysProc* cdl(CDOAlarmsRev5SysProc* A)
	{
		void* pointer = @new(752u);
		bool flag = false;
		CDOAlarmsRev5SysProc* result;
		try
		{
			// A null block from @new gives a null result without calling cdn. The flag is still
			// set, so nothing is freed.
			if (pointer != null)
			{
				result = cdn((CDOAlarmsRev5SysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			// The flag becomes true only after cdn returns. If cdn throws, the finally block sees
			// false and releases the block with the same 752 it was allocated with, and the
			// exception continues to the caller.
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 752u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// Writes the byte at offset 745, the same byte cdo copies last.
	/// </summary>
	internal unsafe static void cdm(CDOAlarmsRev5SysProc* i, [MarshalAs(UnmanagedType.U1)] bool b)
	{
		*(bool*)((byte*)i + 745) = b;
	}

	/// <summary>
	/// Copies the CSysProc base through bgr, then the COmegaAlarmData at 368, one byte at 528, four
	/// CAlarmConfig entries, and finally the bytes at 744 and 745.
	/// </summary>
	internal unsafe static CDOAlarmsRev5SysProc* cdo(CDOAlarmsRev5SysProc* A, CDOAlarmsRev5SysProc* A_0)
	{
		bgr((CSysProc*)A, (CSysProc*)A_0);
		ejb((COmegaAlarmData*)((nint)A + 368), (COmegaAlarmData*)((nint)A_0 + 368));
		*(byte*)((nint)A + 528) = *(byte*)((nint)A_0 + 528);
		byte* ptr = (byte*)A + 536;
		// ptr walks the destination entries. ptr2 is the distance from destination to source, so
		// ptr2 + ptr always points at the matching source entry without a second pointer.
		nint ptr2 = (nint)A_0 - (nint)A;
		// There are four entries of 52 bytes at offsets 536, 588, 640 and 692. The last one ends
		// at 744, where the byte copies resume.
		uint num = 4u;
		// The count must start above zero: in a do-while on a uint, a start of 0 would wrap around
		// instead of skipping the body.
		do
		{
			cva((CAlarmConfig*)ptr, (CAlarmConfig*)(ptr2 + (nint)ptr));
			ptr += 52;
			num--;
		}
		while (num > 0);
		*(byte*)((nint)A + 744) = *(byte*)((nint)A_0 + 744);
		*(byte*)((nint)A + 745) = *(byte*)((nint)A_0 + 745);
		return A;
	}

	/// <summary>
	/// Clone for CFileSysProc in a 408-byte block. The layout cdt copies ends with the int at 400,
	/// which finishes at byte 404.
	/// </summary>
	internal unsafe static CSysProc* cdq(CFileSysProc* A)
	{
		void* pointer = @new(408u);
		bool flag = false;
		CFileSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = cds((CFileSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 408u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// Copies the CSysProc base, the std.ij at 368, the COmegaFileID at 380, the two bytes at 396
	/// and 397, and the int at 400.
	/// </summary>
	internal unsafe static CFileSysProc* cdt(CFileSysProc* A, CFileSysProc* A_0)
	{
		bgr((CSysProc*)A, (CSysProc*)A_0);
		cig((std.ij*)((nint)A + 368), (std.ij*)((nint)A_0 + 368));
		een((COmegaFileID*)((nint)A + 380), (COmegaFileID*)((nint)A_0 + 380));
		*(byte*)((nint)A + 396) = *(byte*)((nint)A_0 + 396);
		*(byte*)((nint)A + 397) = *(byte*)((nint)A_0 + 397);
		*(int*)((nint)A + 400) = *(int*)((nint)A_0 + 400);
		return A;
	}

	/// <summary>
	/// Uses the same offsets and scalar copies as cdt. Only the helpers for the base (euc) and for
	/// the member at 368 (exc) differ, so a layout change must be made in both routines.
	/// </summary>
	internal unsafe static CFileSysProc* evp(CFileSysProc* A, CFileSysProc* A_0)
	{
		euc((CSysProc*)A, (CSysProc*)A_0);
		exc((std.ij*)((nint)A + 368), (std.ij*)((nint)A_0 + 368));
		een((COmegaFileID*)((nint)A + 380), (COmegaFileID*)((nint)A_0 + 380));
		*(byte*)((nint)A + 396) = *(byte*)((nint)A_0 + 396);
		*(byte*)((nint)A + 397) = *(byte*)((nint)A_0 + 397);
		*(int*)((nint)A + 400) = *(int*)((nint)A_0 + 400);
		return A;
	}

	/// <summary>
	/// The sensor configuration base fills the first 2272 bytes, followed by the fm member at 2272
	/// and the CPrimaryDeviceData at 2280. evr differs only in using eug and exj.
	/// </summary>
	internal unsafe static CSysProcCfgData_Flow* cdx(CSysProcCfgData_Flow* A, CSysProcCfgData_Flow* A_0)
	{
		bni((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		buw((fm*)((nint)A + 2272), (fm*)((nint)A_0 + 2272));
		eez((CPrimaryDeviceData*)((nint)A + 2280), (CPrimaryDeviceData*)((nint)A_0 + 2280));
		return A;
	}

	internal unsafe static CSysProcCfgData_Flow* evr(CSysProcCfgData_Flow* A, CSysProcCfgData_Flow* A_0)
	{
		eug((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		buw((fm*)((nint)A + 2272), (fm*)((nint)A_0 + 2272));
		exj((CPrimaryDeviceData*)((nint)A + 2280), (CPrimaryDeviceData*)((nint)A_0 + 2280));
		return A;
	}

	internal unsafe static CSysProc* cdz(CFlowSysProc* A)
	{
		void* pointer = @new(3824u);
		bool flag = false;
		CFlowSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = ceb((CFlowSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 3824u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// The sensor base copied by bnr fills the bytes below 2712, which is where every
	/// CSensorSysProc-derived assignment in this file starts its own members.
	/// </summary>
	internal unsafe static CFlowSysProc* cec(CFlowSysProc* A, CFlowSysProc* A_0)
	{
		bnr((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		buw((fm*)((nint)A + 2712), (fm*)((nint)A_0 + 2712));
		eez((CPrimaryDeviceData*)((nint)A + 2720), (CPrimaryDeviceData*)((nint)A_0 + 2720));
		eff((CDataPointsSet*)((nint)A + 2912), (CDataPointsSet*)((nint)A_0 + 2912));
		// The address at 3752 is followed by its int at 3784, 32 bytes later. The second pair, at
		// 3788 and 3820, repeats that spacing.
		eem((CSysProcAddress*)((nint)A + 3752), (CSysProcAddress*)((nint)A_0 + 3752));
		*(int*)((nint)A + 3784) = *(int*)((nint)A_0 + 3784);
		eem((CSysProcAddress*)((nint)A + 3788), (CSysProcAddress*)((nint)A_0 + 3788));
		*(int*)((nint)A + 3820) = *(int*)((nint)A_0 + 3820);
		return A;
	}

	/// <summary>
	/// Mirrors cec, with eui and exj in place of bnr and eez. Its offsets must stay identical to
	/// cec's.
	/// </summary>
	internal unsafe static CFlowSysProc* evt(CFlowSysProc* A, CFlowSysProc* A_0)
	{
		eui((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		buw((fm*)((nint)A + 2712), (fm*)((nint)A_0 + 2712));
		exj((CPrimaryDeviceData*)((nint)A + 2720), (CPrimaryDeviceData*)((nint)A_0 + 2720));
		eff((CDataPointsSet*)((nint)A + 2912), (CDataPointsSet*)((nint)A_0 + 2912));
		eem((CSysProcAddress*)((nint)A + 3752), (CSysProcAddress*)((nint)A_0 + 3752));
		*(int*)((nint)A + 3784) = *(int*)((nint)A_0 + 3784);
		eem((CSysProcAddress*)((nint)A + 3788), (CSysProcAddress*)((nint)A_0 + 3788));
		*(int*)((nint)A + 3820) = *(int*)((nint)A_0 + 3820);
		return A;
	}

	/// <summary>
	/// Forwards to bnp with the object viewed as its CSensorSysProc base. cgp does the same for
	/// CWPCSysProc.
	/// </summary>
	internal unsafe static void cef(CPowerSysProc* A)
	{
		bnp((CSensorSysProc*)A);
	}

	/// <summary>
	/// Copies the base through bnr plus the single int at 2712, the first byte past the sensor
	/// base. evv repeats this with eui.
	/// </summary>
	internal unsafe static CPowerSysProc* ceh(CPowerSysProc* A, CPowerSysProc* A_0)
	{
		bnr((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		*(int*)((nint)A + 2712) = *(int*)((nint)A_0 + 2712);
		return A;
	}

	internal unsafe static CPowerSysProc* evv(CPowerSysProc* A, CPowerSysProc* A_0)
	{
		eui((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		*(int*)((nint)A + 2712) = *(int*)((nint)A_0 + 2712);
		return A;
	}

	/// <summary>
	/// cej, cek and ceq repeat the allocate, build and free-on-throw pattern with 424, 456 and 464
	/// bytes and builders dkp, cen and ces. Each size must fit its type's layout.
	/// </summary>
	internal unsafe static CSysProc* cej(CRetrievalSysProc* A)
	{
		void* pointer = @new(424u);
		bool flag = false;
		CRetrievalSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = dkp((CRetrievalSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 424u);
			}
		}
		return (CSysProc*)result;
	}

	internal unsafe static CSysProc* cek(CRouterSysProc* A)
	{
		void* pointer = @new(456u);
		bool flag = false;
		CRouterSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = cen((CRouterSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 456u);
			}
		}
		return (CSysProc*)result;
	}

	internal unsafe static CSysProc* ceq(CRTCSysProc* A)
	{
		void* pointer = @new(464u);
		bool flag = false;
		CRTCSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = ces((CRTCSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 464u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// Copies the sensor configuration base, then the fy member at 2272. ewb is the same but uses
	/// eug for the base.
	/// </summary>
	internal unsafe static CSysProcCfgData_Velocity* cex(CSysProcCfgData_Velocity* A, CSysProcCfgData_Velocity* A_0)
	{
		bni((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		cio((fy*)((nint)A + 2272), (fy*)((nint)A_0 + 2272));
		return A;
	}

	internal unsafe static CSysProcCfgData_Velocity* ewb(CSysProcCfgData_Velocity* A, CSysProcCfgData_Velocity* A_0)
	{
		eug((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		cio((fy*)((nint)A + 2272), (fy*)((nint)A_0 + 2272));
		return A;
	}

	/// <summary>
	/// Allocates a 2776-byte block. The last byte cfc copies is at 2770, so it falls inside the
	/// block.
	/// </summary>
	internal unsafe static CSysProc* cez(CVelocitySysProc* A)
	{
		void* pointer = @new(2776u);
		bool flag = false;
		CVelocitySysProc* result;
		try
		{
			if (pointer != null)
			{
				result = cfb((CVelocitySysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 2776u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// After the base, copies the fy at 2712, the CElnonoDataItem at 2720 and three single bytes at
	/// 2768–2770. ewd matches this except that it uses eui.
	/// </summary>
	internal unsafe static CVelocitySysProc* cfc(CVelocitySysProc* A, CVelocitySysProc* A_0)
	{
		bnr((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		cio((fy*)((nint)A + 2712), (fy*)((nint)A_0 + 2712));
		efh((CElnonoDataItem*)((nint)A + 2720), (CElnonoDataItem*)((nint)A_0 + 2720));
		*(byte*)((nint)A + 2768) = *(byte*)((nint)A_0 + 2768);
		*(byte*)((nint)A + 2769) = *(byte*)((nint)A_0 + 2769);
		*(byte*)((nint)A + 2770) = *(byte*)((nint)A_0 + 2770);
		return A;
	}

	internal unsafe static CVelocitySysProc* ewd(CVelocitySysProc* A, CVelocitySysProc* A_0)
	{
		eui((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		cio((fy*)((nint)A + 2712), (fy*)((nint)A_0 + 2712));
		efh((CElnonoDataItem*)((nint)A + 2720), (CElnonoDataItem*)((nint)A_0 + 2720));
		*(byte*)((nint)A + 2768) = *(byte*)((nint)A_0 + 2768);
		*(byte*)((nint)A + 2769) = *(byte*)((nint)A_0 + 2769);
		*(byte*)((nint)A + 2770) = *(byte*)((nint)A_0 + 2770);
		return A;
	}

	/// <summary>
	/// Copies ga at 2272, the CRolloverSection at 2280, a CSysProcAddress at 2352 and an int at
	/// 2384. The rollover member therefore spans 72 bytes.
	/// </summary>
	internal unsafe static CSysProcCfgData_Volume* cfg(CSysProcCfgData_Volume* A, CSysProcCfgData_Volume* A_0)
	{
		bni((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		cip((ga*)((nint)A + 2272), (ga*)((nint)A_0 + 2272));
		eiw((CRolloverSection*)((nint)A + 2280), (CRolloverSection*)((nint)A_0 + 2280));
		eem((CSysProcAddress*)((nint)A + 2352), (CSysProcAddress*)((nint)A_0 + 2352));
		*(int*)((nint)A + 2384) = *(int*)((nint)A_0 + 2384);
		return A;
	}

	internal unsafe static CSysProcCfgData_Volume* ewf(CSysProcCfgData_Volume* A, CSysProcCfgData_Volume* A_0)
	{
		eug((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		cip((ga*)((nint)A + 2272), (ga*)((nint)A_0 + 2272));
		eiw((CRolloverSection*)((nint)A + 2280), (CRolloverSection*)((nint)A_0 + 2280));
		eem((CSysProcAddress*)((nint)A + 2352), (CSysProcAddress*)((nint)A_0 + 2352));
		*(int*)((nint)A + 2384) = *(int*)((nint)A_0 + 2384);
		return A;
	}

	/// <summary>
	/// 2832 is 2760, where cfl's CRolloverSection starts, plus the 72 bytes that section spans in
	/// cfg's layout.
	/// </summary>
	internal unsafe static CSysProc* cfi(CVolumeSysProc* A)
	{
		void* pointer = @new(2832u);
		bool flag = false;
		CVolumeSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = cfk((CVolumeSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 2832u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// The copy order does not follow offset order: the CRolloverSection at 2760 is handled last,
	/// after the scalars at 2748–2756. The members do not overlap, so the order doesn't change the
	/// result.
	/// </summary>
	internal unsafe static CVolumeSysProc* cfl(CVolumeSysProc* A, CVolumeSysProc* A_0)
	{
		bnr((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		cip((ga*)((nint)A + 2712), (ga*)((nint)A_0 + 2712));
		eem((CSysProcAddress*)((nint)A + 2716), (CSysProcAddress*)((nint)A_0 + 2716));
		*(int*)((nint)A + 2748) = *(int*)((nint)A_0 + 2748);
		*(byte*)((nint)A + 2752) = *(byte*)((nint)A_0 + 2752);
		*(byte*)((nint)A + 2753) = *(byte*)((nint)A_0 + 2753);
		*(int*)((nint)A + 2756) = *(int*)((nint)A_0 + 2756);
		eiw((CRolloverSection*)((nint)A + 2760), (CRolloverSection*)((nint)A_0 + 2760));
		return A;
	}

	internal unsafe static CVolumeSysProc* ewh(CVolumeSysProc* A, CVolumeSysProc* A_0)
	{
		eui((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		cip((ga*)((nint)A + 2712), (ga*)((nint)A_0 + 2712));
		eem((CSysProcAddress*)((nint)A + 2716), (CSysProcAddress*)((nint)A_0 + 2716));
		*(int*)((nint)A + 2748) = *(int*)((nint)A_0 + 2748);
		*(byte*)((nint)A + 2752) = *(byte*)((nint)A_0 + 2752);
		*(byte*)((nint)A + 2753) = *(byte*)((nint)A_0 + 2753);
		*(int*)((nint)A + 2756) = *(int*)((nint)A_0 + 2756);
		eiw((CRolloverSection*)((nint)A + 2760), (CRolloverSection*)((nint)A_0 + 2760));
		return A;
	}

	/// <summary>
	/// The gb member at 2272 is followed by a CSysProcAddress at 2276, which implies gb takes 4
	/// bytes.
	/// </summary>
	internal unsafe static CSysProcCfgData_Rainfall* cfp(CSysProcCfgData_Rainfall* A, CSysProcCfgData_Rainfall* A_0)
	{
		bni((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		brk((gb*)((nint)A + 2272), (gb*)((nint)A_0 + 2272));
		eem((CSysProcAddress*)((nint)A + 2276), (CSysProcAddress*)((nint)A_0 + 2276));
		return A;
	}

	internal unsafe static CSysProcCfgData_Rainfall* ewj(CSysProcCfgData_Rainfall* A, CSysProcCfgData_Rainfall* A_0)
	{
		eug((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		brk((gb*)((nint)A + 2272), (gb*)((nint)A_0 + 2272));
		eem((CSysProcAddress*)((nint)A + 2276), (CSysProcAddress*)((nint)A_0 + 2276));
		return A;
	}

	/// <summary>
	/// Allocates 2768 bytes. cfx's last member is a gb at 2764, which ends exactly there given gb's
	/// 4-byte size in cfp.
	/// </summary>
	internal unsafe static CSysProc* cft(CRainfallSysProc* A)
	{
		void* pointer = @new(2768u);
		bool flag = false;
		CRainfallSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = cfw((CRainfallSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 2768u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// After the base, copies the gb, the CSysProcAddress at 2716, and three members passed to eec
	/// as ATL.bj at 4-byte steps (2748, 2752, 2756). It then copies an int at 2760 and a second gb
	/// at 2764.
	/// </summary>
	internal unsafe static CRainfallSysProc* cfx(CRainfallSysProc* A, CRainfallSysProc* A_0)
	{
		bnr((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		brk((gb*)((nint)A + 2712), (gb*)((nint)A_0 + 2712));
		eem((CSysProcAddress*)((nint)A + 2716), (CSysProcAddress*)((nint)A_0 + 2716));
		eec((ATL.bj*)((nint)A + 2748), (ATL.bj*)((nint)A_0 + 2748));
		eec((ATL.bj*)((nint)A + 2752), (ATL.bj*)((nint)A_0 + 2752));
		eec((ATL.bj*)((nint)A + 2756), (ATL.bj*)((nint)A_0 + 2756));
		*(int*)((nint)A + 2760) = *(int*)((nint)A_0 + 2760);
		brk((gb*)((nint)A + 2764), (gb*)((nint)A_0 + 2764));
		return A;
	}

	internal unsafe static CRainfallSysProc* ewl(CRainfallSysProc* A, CRainfallSysProc* A_0)
	{
		eui((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		brk((gb*)((nint)A + 2712), (gb*)((nint)A_0 + 2712));
		eem((CSysProcAddress*)((nint)A + 2716), (CSysProcAddress*)((nint)A_0 + 2716));
		eec((ATL.bj*)((nint)A + 2748), (ATL.bj*)((nint)A_0 + 2748));
		eec((ATL.bj*)((nint)A + 2752), (ATL.bj*)((nint)A_0 + 2752));
		eec((ATL.bj*)((nint)A + 2756), (ATL.bj*)((nint)A_0 + 2756));
		*(int*)((nint)A + 2760) = *(int*)((nint)A_0 + 2760);
		brk((gb*)((nint)A + 2764), (gb*)((nint)A_0 + 2764));
		return A;
	}

	/// <summary>
	/// Copies an int at 2272, then a CSysProcAddress at 2276. ewn is the same but uses eug.
	/// </summary>
	internal unsafe static CSysProcCfgData_Sampler* cgb(CSysProcCfgData_Sampler* A, CSysProcCfgData_Sampler* A_0)
	{
		bni((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		*(int*)((nint)A + 2272) = *(int*)((nint)A_0 + 2272);
		eem((CSysProcAddress*)((nint)A + 2276), (CSysProcAddress*)((nint)A_0 + 2276));
		return A;
	}

	internal unsafe static CSysProcCfgData_Sampler* ewn(CSysProcCfgData_Sampler* A, CSysProcCfgData_Sampler* A_0)
	{
		eug((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		*(int*)((nint)A + 2272) = *(int*)((nint)A_0 + 2272);
		eem((CSysProcAddress*)((nint)A + 2276), (CSysProcAddress*)((nint)A_0 + 2276));
		return A;
	}

	/// <summary>
	/// Allocates 2752 bytes. cgg's CSysProcAddress at 2720, plus its 32 bytes, ends exactly there.
	/// </summary>
	internal unsafe static CSysProc* cgd(CSamplerSysProc* A)
	{
		void* pointer = @new(2752u);
		bool flag = false;
		CSamplerSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = cgf((CSamplerSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 2752u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// Copies a byte at 2712, an int at 2716 and an address at 2720. Bytes 2713–2715 are not
	/// copied.
	/// </summary>
	internal unsafe static CSamplerSysProc* cgg(CSamplerSysProc* A, CSamplerSysProc* A_0)
	{
		bnr((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		*(byte*)((nint)A + 2712) = *(byte*)((nint)A_0 + 2712);
		*(int*)((nint)A + 2716) = *(int*)((nint)A_0 + 2716);
		eem((CSysProcAddress*)((nint)A + 2720), (CSysProcAddress*)((nint)A_0 + 2720));
		return A;
	}

	internal unsafe static CSamplerSysProc* ewp(CSamplerSysProc* A, CSamplerSysProc* A_0)
	{
		eui((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		*(byte*)((nint)A + 2712) = *(byte*)((nint)A_0 + 2712);
		*(int*)((nint)A + 2716) = *(int*)((nint)A_0 + 2716);
		eem((CSysProcAddress*)((nint)A + 2720), (CSysProcAddress*)((nint)A_0 + 2720));
		return A;
	}

	/// <summary>
	/// Clone for CSondeSysProc in 408 bytes. The member cgm copies at 400 is the last one.
	/// </summary>
	internal unsafe static CSysProc* cgi(CSondeSysProc* A)
	{
		void* pointer = @new(408u);
		bool flag = false;
		CSondeSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = cgl((CSondeSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 408u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// Copies the CSysProc base, the CSysProcAddress at 368 and the ATL.bj-typed member at 400 via
	/// eec. The gap from 368 to 400 matches the 32-byte address spacing seen elsewhere.
	/// </summary>
	internal unsafe static CSondeSysProc* cgm(CSondeSysProc* A, CSondeSysProc* A_0)
	{
		bgr((CSysProc*)A, (CSysProc*)A_0);
		eem((CSysProcAddress*)((nint)A + 368), (CSysProcAddress*)((nint)A_0 + 368));
		eec((ATL.bj*)((nint)A + 400), (ATL.bj*)((nint)A_0 + 400));
		return A;
	}

	internal unsafe static CSondeSysProc* ewr(CSondeSysProc* A, CSondeSysProc* A_0)
	{
		euc((CSysProc*)A, (CSysProc*)A_0);
		eem((CSysProcAddress*)((nint)A + 368), (CSysProcAddress*)((nint)A_0 + 368));
		eec((ATL.bj*)((nint)A + 400), (ATL.bj*)((nint)A_0 + 400));
		return A;
	}

	internal unsafe static void cgp(CWPCSysProc* A)
	{
		bnp((CSensorSysProc*)A);
	}

	/// <summary>
	/// CWPCSysProc copies nothing beyond its sensor base. cgr and ewt differ only in calling bnr
	/// versus eui.
	/// </summary>
	internal unsafe static CWPCSysProc* cgr(CWPCSysProc* A, CWPCSysProc* A_0)
	{
		bnr((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		return A;
	}

	internal unsafe static CWPCSysProc* ewt(CWPCSysProc* A, CWPCSysProc* A_0)
	{
		eui((CSensorSysProc*)A, (CSensorSysProc*)A_0);
		return A;
	}

	/// <summary>
	/// Copies the gb at 2272 after the sensor configuration base. ewv is the same but uses eug.
	/// </summary>
	internal unsafe static CSysProcCfgData_Level* cgv(CSysProcCfgData_Level* A, CSysProcCfgData_Level* A_0)
	{
		bni((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		brk((gb*)((nint)A + 2272), (gb*)((nint)A_0 + 2272));
		return A;
	}

	internal unsafe static CSysProcCfgData_Level* ewv(CSysProcCfgData_Level* A, CSysProcCfgData_Level* A_0)
	{
		eug((CSysProcCfgData_Sensor*)A, (CSysProcCfgData_Sensor*)A_0);
		brk((gb*)((nint)A + 2272), (gb*)((nint)A_0 + 2272));
		return A;
	}

	/// <summary>
	/// Allocates 2776 bytes and builds the copy through cgz.
	/// </summary>
	internal unsafe static CSysProc* cgx(CLevelSysProc* A)
	{
		void* pointer = @new(2776u);
		bool flag = false;
		CLevelSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = cgz((CLevelSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 2776u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// chd and che return true whatever the object holds; A is never read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool chd(CADFMSysProc* A)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool che(CADFMSysProc* A)
	{
		return true;
	}

	/// <summary>
	/// Forwards to bgp on the CSysProc base.
	/// </summary>
	internal unsafe static void chf(CADFMSysProc* A)
	{
		bgp((CSysProc*)A);
	}

	/// <summary>
	/// Copies three ints at 368, 372 and 376 after the base. ewz is the same but uses euc.
	/// </summary>
	internal unsafe static CADFMSysProc* chh(CADFMSysProc* A, CADFMSysProc* A_0)
	{
		bgr((CSysProc*)A, (CSysProc*)A_0);
		*(int*)((nint)A + 368) = *(int*)((nint)A_0 + 368);
		*(int*)((nint)A + 372) = *(int*)((nint)A_0 + 372);
		*(int*)((nint)A + 376) = *(int*)((nint)A_0 + 376);
		return A;
	}

	internal unsafe static CADFMSysProc* ewz(CADFMSysProc* A, CADFMSysProc* A_0)
	{
		euc((CSysProc*)A, (CSysProc*)A_0);
		*(int*)((nint)A + 368) = *(int*)((nint)A_0 + 368);
		*(int*)((nint)A + 372) = *(int*)((nint)A_0 + 372);
		*(int*)((nint)A + 376) = *(int*)((nint)A_0 + 376);
		return A;
	}

	/// <summary>
	/// Copies five ints at 0–16, two doubles at 24 and 32, then the CModbusParameters at 40 via
	/// chk. Bytes 20–23, between the last int and the first double, are not copied.
	/// </summary>
	[SpecialName]
	internal unsafe static CModbusRegDef* chm(CModbusRegDef* A, CModbusRegDef* A_0)
	{
		*(int*)A = *(int*)A_0;
		*(int*)((nint)A + 4) = *(int*)((nint)A_0 + 4);
		*(int*)((nint)A + 8) = *(int*)((nint)A_0 + 8);
		*(int*)((nint)A + 12) = *(int*)((nint)A_0 + 12);
		*(int*)((nint)A + 16) = *(int*)((nint)A_0 + 16);
		*(double*)((nint)A + 24) = *(double*)((nint)A_0 + 24);
		*(double*)((nint)A + 32) = *(double*)((nint)A_0 + 32);
		chk((CModbusParameters*)((nint)A + 40), (CModbusParameters*)((nint)A_0 + 40));
		return A;
	}

	/// <summary>
	/// Allocates 448 bytes and builds the copy through chw.
	/// </summary>
	internal unsafe static CSysProc* chp(CModbusSysProc* A)
	{
		void* pointer = @new(448u);
		bool flag = false;
		CModbusSysProc* result;
		try
		{
			if (pointer != null)
			{
				result = chw((CModbusSysProc*)pointer, A);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pointer, 448u);
			}
		}
		return (CSysProc*)result;
	}

	/// <summary>
	/// chr and chs return true without reading A.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool chr(CModbusSysProc* A)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool chs(CModbusSysProc* A)
	{
		return true;
	}

	/// <summary>
	/// Returns a pointer into A itself, not a copy, to the CModbusDev embedded at 392. The pointer
	/// stays valid only while A lives. chu returns the one at 420.
	/// </summary>
	internal unsafe static CModbusDev* cht(CModbusSysProc* A)
	{
		return (CModbusDev*)((byte*)A + 392);
	}

	internal unsafe static CModbusDev* chu(CModbusSysProc* A)
	{
		return (CModbusDev*)((byte*)A + 420);
	}

	/// <summary>
	/// Setter overload that passes the embedded device at 392, together with dev, to dgc. chu's
	/// setter uses 420, so the two devices sit 28 bytes apart.
	/// </summary>
	internal unsafe static void cht(CModbusSysProc* A, CModbusDev* dev)
	{
		dgc((CModbusDev*)((byte*)A + 392), dev);
	}

	internal unsafe static void chu(CModbusSysProc* A, CModbusDev* dev)
	{
		dgc((CModbusDev*)((byte*)A + 420), dev);
	}

	internal unsafe static CModemSysProc* cib(CModemSysProc* A, CModemSysProc* A_0)
	{
		bgr((CSysProc*)A, (CSysProc*)A_0);
		IntPtr intPtr = default(IntPtr);
		// The managed modem object is not shared between the two copies. ciu builds a
		// SysProc_Modem from the source's slot at 368, and that object becomes the Target of the
		// destination's own handle.
		ConfigManagementLib.SysProc_Modem sysProc_Modem = ciu((ih*)((nint)A_0 + 368));
		// The int at 368 holds a GCHandle value. The destination must already hold a live handle
		// there, because the conversion rejects zero and setting Target on a freed handle throws.
		intPtr = new IntPtr(*(int*)((nint)A + 368));
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = sysProc_Modem;
		*(short*)((nint)A + 372) = *(short*)((nint)A_0 + 372);
		return A;
	}

	/// <summary>
	/// Same as cib except that the base is copied through euc instead of bgr.
	/// </summary>
	internal unsafe static CModemSysProc* exb(CModemSysProc* A, CModemSysProc* A_0)
	{
		euc((CSysProc*)A, (CSysProc*)A_0);
		IntPtr intPtr = default(IntPtr);
		ConfigManagementLib.SysProc_Modem sysProc_Modem = ciu((ih*)((nint)A_0 + 368));
		intPtr = new IntPtr(*(int*)((nint)A + 368));
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = sysProc_Modem;
		*(short*)((nint)A + 372) = *(short*)((nint)A_0 + 372);
		return A;
	}

	/// <summary>
	/// Frees the GCHandle whose value is stored in the int at A, then zeroes that int so it no
	/// longer names a freed handle. A second call would pass zero to the GCHandle conversion, which
	/// throws, so this must run once per handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cid(ih* A)
	{
		IntPtr intPtr = default(IntPtr);
		intPtr = new IntPtr(*(int*)A);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(int*)A = 0;
	}
}
