/*
 * Most of these accessors reach native system-processor objects through raw pointers, reading or
 * writing a field at a fixed byte offset from the object's base or handing that field's address to
 * another helper. The modem setters resolve the managed SysProc_Modem through din, which converts
 * the 32-bit handle stored 368 bytes into the object into a GCHandle. After each change they copy
 * that object's ConfigFileIsModified flag into the byte at offset 52. The retrieval accessors
 * index a table of 46-byte records that starts 2 bytes past the buffer pointer at offset 388,
 * bounded by the count at offset 384. Other helpers allocate, read, retarget or free GCHandles
 * whose value sits in the first four bytes of a root struct, or move arrays of 4-byte element
 * pointers through an archive.
 */
using System;
using ATL;
using Utility;

internal partial class Module1
{
	/// <summary>
	/// Sets Port on the managed modem, then mirrors ConfigFileIsModified into byte 52. Any
	/// exception is logged and swallowed, so the caller returns normally and byte 52 may keep its
	/// old value.
	/// </summary>
	internal static unsafe void dhk(CModemSysProc* b, int port)
	{
		try
		{
			// The handle to the managed modem lives 368 bytes into the native object, and every
			// modem accessor below reads it from there through din.
			var modem = (GcRootSysProcModem*)((byte*)b + 368);
			din(modem).Port = port;
			*(sbyte*)((byte*)b + 52) = din(modem).ConfigFileIsModified ? (sbyte)1 : (sbyte)0;
		}
		catch (Exception e)
		{
			Logger.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Unlike the setters this getter has no try/catch, so an exception from din, such as one for a
	/// zero handle slot, reaches the caller.
	/// </summary>
	internal static unsafe int dhl(CModemSysProc* b)
	{
		return din((GcRootSysProcModem*)((byte*)b + 368)).Port;
	}

	internal static unsafe void dhm(CModemSysProc* b, CString* strAPN1)
	{
		try
		{
			var modem = (GcRootSysProcModem*)((byte*)b + 368);
			// The pointer returned by eed is handed to the string constructor, which copies
			// characters up to the terminating null, so the managed object keeps its own copy
			// rather than a pointer into the native CString.
			din(modem).APN_1 = new string(eed((CSimpleString*)strAPN1));
			*(sbyte*)((byte*)b + 52) = din(modem).ConfigFileIsModified ? (sbyte)1 : (sbyte)0;
		}
		catch (Exception e)
		{
			Logger.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Same steps as dhm, applied to APN_2: assign, then refresh byte 52, with exceptions only
	/// logged.
	/// </summary>
	internal static unsafe void dho(CModemSysProc* b, CString* strAPN2)
	{
		try
		{
			var modem = (GcRootSysProcModem*)((byte*)b + 368);
			din(modem).APN_2 = new string(eed((CSimpleString*)strAPN2));
			*(sbyte*)((byte*)b + 52) = din(modem).ConfigFileIsModified ? (sbyte)1 : (sbyte)0;
		}
		catch (Exception e)
		{
			Logger.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Same assign-then-refresh-byte-52 steps, for USR_1.
	/// </summary>
	internal static unsafe void dhq(CModemSysProc* b, CString* strUSR1)
	{
		try
		{
			var modem = (GcRootSysProcModem*)((byte*)b + 368);
			din(modem).USR_1 = new string(eed((CSimpleString*)strUSR1));
			*(sbyte*)((byte*)b + 52) = din(modem).ConfigFileIsModified ? (sbyte)1 : (sbyte)0;
		}
		catch (Exception e)
		{
			Logger.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Same steps, for USR_2.
	/// </summary>
	internal static unsafe void dhs(CModemSysProc* b, CString* strUSR2)
	{
		try
		{
			var modem = (GcRootSysProcModem*)((byte*)b + 368);
			din(modem).USR_2 = new string(eed((CSimpleString*)strUSR2));
			*(sbyte*)((byte*)b + 52) = din(modem).ConfigFileIsModified ? (sbyte)1 : (sbyte)0;
		}
		catch (Exception e)
		{
			Logger.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Same steps, for PWD_1; the text is copied into a managed string like the other string
	/// setters.
	/// </summary>
	internal static unsafe void dhu(CModemSysProc* b, CString* strPWD1)
	{
		try
		{
			var modem = (GcRootSysProcModem*)((byte*)b + 368);
			din(modem).PWD_1 = new string(eed((CSimpleString*)strPWD1));
			*(sbyte*)((byte*)b + 52) = din(modem).ConfigFileIsModified ? (sbyte)1 : (sbyte)0;
		}
		catch (Exception e)
		{
			Logger.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Same steps, for PWD_2.
	/// </summary>
	internal static unsafe void dhw(CModemSysProc* b, CString* strPWD2)
	{
		try
		{
			var modem = (GcRootSysProcModem*)((byte*)b + 368);
			din(modem).PWD_2 = new string(eed((CSimpleString*)strPWD2));
			*(sbyte*)((byte*)b + 52) = din(modem).ConfigFileIsModified ? (sbyte)1 : (sbyte)0;
		}
		catch (Exception e)
		{
			Logger.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Sets TEXT_Interval with the same logging and byte-52 refresh as the string setters.
	/// </summary>
	internal static unsafe void dhy(CModemSysProc* b, ushort interval)
	{
		try
		{
			var modem = (GcRootSysProcModem*)((byte*)b + 368);
			din(modem).TEXT_Interval = interval;
			*(sbyte*)((byte*)b + 52) = din(modem).ConfigFileIsModified ? (sbyte)1 : (sbyte)0;
		}
		catch (Exception e)
		{
			Logger.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Getter paired with dhy; as with dhl, exceptions are not caught here.
	/// </summary>
	internal static unsafe ushort dhz(CModemSysProc* b)
	{
		return din((GcRootSysProcModem*)((byte*)b + 368)).TEXT_Interval;
	}

	/// <summary>
	/// The result of ecf is not looked at, so this returns true whatever happens inside it.
	/// </summary>
	internal static unsafe bool dih(CModemSysProc* b)
	{
		ecf((CSysProcData*)b, ENUM_FILE_ID.CONFIGURATION);
		return true;
	}

	internal static unsafe bool dii(CModemSysProc* b)
	{
		// Same as dih but passes the STATUS file id; the result is again fixed at true.
		ecf((CSysProcData*)b, ENUM_FILE_ID.STATUS);
		return true;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe ConfigManagementLib.EnumICCMMode dij(GcRootICCMMode* b)
	{
		// The root's first four bytes hold the handle as a 32-bit int. Widening it to IntPtr and
		// converting it gives back the GCHandle, and a zero slot makes the conversion throw
		// InvalidOperationException.
		var data = new System.IntPtr(*(int*)b);
		var gcHandle = (System.Runtime.InteropServices.GCHandle)data;
		// This unboxes the handle's target into the enum; a null target throws
		// NullReferenceException.
		return (ConfigManagementLib.EnumICCMMode)gcHandle.Target;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void dik(GcRootICCMMode* b)
	{
		var data = new System.IntPtr(*(int*)b);
		var gcHandle = (System.Runtime.InteropServices.GCHandle)data;
		// Free releases the handle, and zeroing the slot afterwards leaves zero rather than a
		// stale value, so a later read fails at the conversion step instead of using a released
		// handle.
		gcHandle.Free();
		*(int*)b = 0;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe ConfigManagementLib.EnumAMODMMode dil(GcRootAMODMMode* b)
	{
		var data = new System.IntPtr(*(int*)b);
		var gcHandle = (System.Runtime.InteropServices.GCHandle)data;
		return (ConfigManagementLib.EnumAMODMMode)gcHandle.Target;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void dim(GcRootAMODMMode* b)
	{
		// Same release-and-zero sequence as dik, for the AMODM mode root.
		var data = new System.IntPtr(*(int*)b);
		var gcHandle = (System.Runtime.InteropServices.GCHandle)data;
		gcHandle.Free();
		*(int*)b = 0;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe ConfigManagementLib.SysProc_Modem din(GcRootSysProcModem* b)
	{
		// Every modem accessor in this file goes through here, so the slot must hold a live handle
		// whose target is a SysProc_Modem or the cast throws.
		var data = new System.IntPtr(*(int*)b);
		var gcHandle = (System.Runtime.InteropServices.GCHandle)data;
		return (ConfigManagementLib.SysProc_Modem)gcHandle.Target;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe GcRootSysProcModem* dio(GcRootSysProcModem* b, ConfigManagementLib.SysProc_Modem t)
	{
		// Retargets the existing handle instead of allocating a new one, so the slot's integer
		// value stays the same and every reader through din sees t from now on.
		var data = new System.IntPtr(*(int*)b);
		var gcHandle = (System.Runtime.InteropServices.GCHandle)data;
		gcHandle.Target = t;
		return b;
	}

	internal static unsafe ENUM_POWER_UNITS diq(CPowerSysProc* b)
	{
		// The int at offset 2712 is cast to the units enum with no range check, so any stored
		// value comes back as is.
		return (ENUM_POWER_UNITS)(*(int*)((byte*)b + 2712));
	}

	internal static unsafe void diu(CRTCSysProc* b, CTimeCalibData* cTCD)
	{
		// Passes the calibration data embedded at offset 368, together with cTCD, to eiy.
		eiy((CTimeCalibData*)((byte*)b + 368), cTCD);
	}

	internal static unsafe CTimeCalibData* div(CRTCSysProc* b)
	{
		// Returns the embedded calibration data's address, not a copy, so callers can change it in
		// place.
		return (CTimeCalibData*)((byte*)b + 368);
	}

	internal static unsafe COleDateTime* dix(CRTCSysProc* b, COleDateTime* result)
	{
		// epa combines the calibration data at 368 with the date at 436. The conversion writes
		// into the caller's result buffer, and returning that same pointer lets the call be
		// nested.
		odtElnonoToOleTime(result, epa((CTimeCalibData*)((byte*)b + 368), (COleDateTime*)((byte*)b + 436)));
		return result;
	}

	internal static unsafe bool djc(CRTCSysProc* b, COmegaNetwork* pNetSvr)
	{
		// The checks run left to right and stop early, so eoz is never called with a null pNetSvr.
		if (edn((CSysProcData*)b) && pNetSvr != null && eoz(pNetSvr) == ENUM_NETSVR_STATUS.CONNECTED)
		{
			*(sbyte*)((byte*)b + 460) = 1;
			// Byte 460 is set before eoy runs, so it stays 1 even when eoy returns false.
			return eoy(pNetSvr, (CSysProcAddress*)((byte*)b + 252));
		}
		return false;
	}

	internal static unsafe bool dje(CRTCSysProc* b, COmegaNetwork* pNetSvr, COleDateTime* odtSetTime)
	{
		if (edn((CSysProcData*)b) && pNetSvr != null && eoz(pNetSvr) == ENUM_NETSVR_STATUS.CONNECTED)
		{
			// eow has no result to check here; byte 461 is set and true returned once the three
			// checks pass.
			eow(pNetSvr, (CSysProcAddress*)((byte*)b + 252), odtSetTime);
			*(sbyte*)((byte*)b + 461) = 1;
			return true;
		}
		return false;
	}

	internal static unsafe CSysProcAddress* djr(CRainfallSysProc* b)
	{
		return (CSysProcAddress*)((byte*)b + 2716);
	}

	internal static unsafe void* dkr(CFieldWizardSiteData* b, uint flags)
	{
		// byy always runs. Only bit 0 of flags decides whether the 76-byte block is also freed:
		// flags 1 frees it, flags 0 does not. The returned pointer must not be used after a free.
		byy(b);
		if ((flags & 1) != 0)
		{
			delete((void*)b, 76u);
		}
		return (void*)b;
	}

	internal static unsafe COmegaFileID* dkt(CRetrievalSysProc* b)
	{
		try
		{
			// Only returns an address, so the catch-and-rethrow merely logs; throw; keeps the
			// original stack trace.
			return (COmegaFileID*)((byte*)b + 368);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe uint dku(CRetrievalSysProc* b)
	{
		try
		{
			// The record count at 384 is the upper bound that dkw, dkx, dkz and dla check indices
			// against.
			return (uint)(*(int*)((byte*)b + 384));
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe bool dkw(CRetrievalSysProc* b, uint uiIdx, uint* uilTime)
	{
		try
		{
			// Indices at or past the count return false, and the output is then left unwritten.
			if (uiIdx >= (uint)(*(int*)((byte*)b + 384)))
			{
				return false;
			}
			// The buffer pointer is kept as a 32-bit int; adding 2 skips the leading two bytes
			// that dlb also counts in its size.
			SiteFileInfo* info = (SiteFileInfo*)(*(int*)((byte*)b + 388) + 2);
			*uilTime = *(uint*)((byte*)info + (int)(uiIdx * 46) + 38);
			return true;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe bool dkx(CRetrievalSysProc* b, uint uiIdx, ushort* uiwFileId)
	{
		try
		{
			if (uiIdx >= (uint)(*(int*)((byte*)b + 384)))
			{
				return false;
			}
			SiteFileInfo* info = (SiteFileInfo*)(*(int*)((byte*)b + 388) + 2);
			*uiwFileId = *(ushort*)((byte*)info + (int)(uiIdx * 46) + 42);
			return true;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe CFieldWizardSiteData* dkz(CRetrievalSysProc* b, uint uiIdx)
	{
		try
		{
			// Two bounds apply. An index at or past the record count returns null quietly, while
			// an index under that count but outside the pointer array at offset 396 throws.
			if (uiIdx < (uint)*(int*)((byte*)b + 384))
			{
				var siteArray = (byte*)b + 396;
				// Casting to int rejects indices above int.MaxValue. The array's element count is
				// at +8 and its data pointer at +4, with 4-byte entries.
				if ((int)uiIdx >= 0 && (int)uiIdx < *(int*)(siteArray + 8))
				{
					var element = (CFieldWizardSiteData**)(*(int*)(siteArray + 4) + (int)(uiIdx * 4));
					return *element;
				}
				AfxThrowInvalidArgException();
			}
			return null;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe bool dla(CRetrievalSysProc* b, uint uiIdx, ENUM_SITE_FILE_STATE eState)
	{
		try
		{
			if (uiIdx >= (uint)(*(int*)((byte*)b + 384)))
			{
				return false;
			}
			SiteFileInfo* info = (SiteFileInfo*)(*(int*)((byte*)b + 388) + 2);
			// Each known state maps to one byte value, 0 to 3, stored 44 bytes into the record. An
			// unknown state returns false and leaves the byte unchanged.
			switch (eState)
			{
			case ENUM_SITE_FILE_STATE.WAITING:
				{
					*(sbyte*)((byte*)info + (int)(uiIdx * 46) + 44) = 0;
					break;
				}
			case ENUM_SITE_FILE_STATE.REQUEST_SENT:
				{
					*(sbyte*)((byte*)info + (int)(uiIdx * 46) + 44) = 1;
					break;
				}
			case ENUM_SITE_FILE_STATE.RESPONSE_RECEIVED:
				{
					*(sbyte*)((byte*)info + (int)(uiIdx * 46) + 44) = 2;
					break;
				}
			case ENUM_SITE_FILE_STATE.COMPLETE:
				{
					*(sbyte*)((byte*)info + (int)(uiIdx * 46) + 44) = 3;
					break;
				}
			default:
				{
					return false;
				}
			}
			return true;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe void dlb(CRetrievalSysProc* b, byte** ppuibData, uint* puiDataSize)
	{
		try
		{
			// Hands out the raw table, not a copy, so the data stays owned by this object.
			uint data = (uint)(*(int*)((byte*)b + 388));
			if (data != 0 && *(int*)((byte*)b + 384) != 0)
			{
				*(int*)ppuibData = (int)data;
				*(int*)puiDataSize = *(int*)((byte*)b + 384) * 46 + 2;
				return;
			}
			*(int*)ppuibData = 0;
			*(int*)puiDataSize = 0;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// dlk runs only when bjv succeeds, and a false from either gives false.
	/// </summary>
	internal static unsafe bool dli(CRetrievalSysProc* b)
	{
		try
		{
			if (!bjv((CSysProc*)b))
			{
				return false;
			}
			if (!dlk(b))
			{
				return false;
			}
			return true;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe void dln(CFieldWizardSiteDataArray* b, CArchive* ar)
	{
		// Bit 0 of the int 24 bytes into the archive selects the direction. When it is clear the
		// current count is passed to ehy. When it is set, a size from ehx resizes the array
		// through dll before the elements are moved.
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			ehy(ar, (uint)(*(int*)((byte*)b + 8)));
		}
		else
		{
			var nNewSize = (int)ehx(ar);
			dll(b, nNewSize, -1);
		}
		dlp(ar, (CFieldWizardSiteData**)(*(int*)((byte*)b + 4)), *(int*)((byte*)b + 8));
	}

	internal static unsafe void dlp(CArchive* ar, CFieldWizardSiteData** pElements, int nCount)
	{
		// A non-empty count with no array throws; a zero count with a null array is allowed.
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			var remaining = (uint)nCount;
			var current = pElements;
			if ((uint)nCount > 0)
			{
				do
				{
					uint chunk;
					// Chunks are capped at 536870911 elements, so chunk × 4 is at most 2147483644
					// and fits in both uint and int. For example, a count of 10 moves as one
					// 40-byte chunk.
					if (remaining >= 536870911)
					{
						chunk = 536870911;
					}
					else
					{
						chunk = remaining;
					}
					ehv(ar, (void*)current, chunk * 4);
					remaining -= chunk;
					current = (CFieldWizardSiteData**)((byte*)current + (int)(chunk * 4));
				}
				while (remaining > 0);
			}
			return;
		}
		var toRead = (uint)nCount;
		var target = pElements;
		if ((uint)nCount > 0)
		{
			do
			{
				uint chunk;
				if (toRead >= 536870911)
				{
					chunk = 536870911;
				}
				else
				{
					chunk = toRead;
				}
				var nBytes = chunk * 4;
				// A short read from ehu throws an archive exception, so a partly filled array is
				// never returned as if it were complete.
				if (ehu(ar, (void*)target, nBytes) != nBytes)
				{
					AfxThrowArchiveException(3, 0);
					return;
				}
				toRead -= chunk;
				target = (CFieldWizardSiteData**)((byte*)target + (int)(chunk * 4));
			}
			while (toRead > 0);
		}
	}

	internal static unsafe void dlv(CRouterSysProc* b, CString* strNeuronID)
	{
		// Each router string setter hands its embedded CString to eec: the neuron id at offset
		// 380, and the revision, model number and model name at 388 to 400.
		eec((CString*)((byte*)b + 380), strNeuronID);
	}

	internal static unsafe void dlx(CRouterSysProc* b, uint uiNumSysProcs)
	{
		*(uint*)((byte*)b + 384) = uiNumSysProcs;
	}

	internal static unsafe uint dly(CRouterSysProc* b)
	{
		return (uint)*(int*)((byte*)b + 384);
	}

	internal static unsafe void dlz(CRouterSysProc* b, CString* strHardwareRev)
	{
		eec((CString*)((byte*)b + 388), strHardwareRev);
	}

	internal static unsafe void dmb(CRouterSysProc* b, CString* strSoftwareRev)
	{
		eec((CString*)((byte*)b + 392), strSoftwareRev);
	}

	internal static unsafe void dmd(CRouterSysProc* b, CString* strModelNumber)
	{
		eec((CString*)((byte*)b + 396), strModelNumber);
	}

	internal static unsafe void dmf(CRouterSysProc* b, CString* strModelName)
	{
		eec((CString*)((byte*)b + 400), strModelName);
	}

	internal static unsafe void dmh(CRouterSysProc* b, ENUM_CONDITION_TIME_TYPE* eScheduleType)
	{
		*(int*)((byte*)b + 412) = *(int*)eScheduleType;
	}

	internal static unsafe void dmh(CRouterSysProc* b, CString* strScheduleType)
	{
		var text = eed((CSimpleString*)strScheduleType);
		*(int*)((byte*)b + 412) = _wtoi(text);
	}

	internal static unsafe ENUM_CONDITION_TIME_TYPE dmi(CRouterSysProc* b)
	{
		return (ENUM_CONDITION_TIME_TYPE)(*(int*)((byte*)b + 412));
	}

	internal static unsafe void dmo(CRouterSysProc* b, uint* uiDuration)
	{
		*(uint*)((byte*)b + 440) = *uiDuration;
	}

	internal static unsafe uint dmp(CRouterSysProc* b)
	{
		return (uint)*(int*)((byte*)b + 440);
	}

	internal static unsafe void dmq(CRouterSysProc* b, bool* bDirty)
	{
		*((byte*)b + 444) = *(byte*)bDirty;
	}

	internal static unsafe bool dmr(CRouterSysProc* b)
	{
		return *((byte*)b + 444) != 0;
	}

	internal static unsafe void dms(CRouterSysProc* b, int index)
	{
		*(int*)((byte*)b + 448) = index;
	}

	internal static unsafe int dmt(CRouterSysProc* b)
	{
		return *(int*)((byte*)b + 448);
	}

	internal static unsafe bool dnp(CRouterSysProc* b, uint uiDomain, uint uiSubnet, CString* strNewSiteName, CString* strOldSiteName)
	{
		// The base rename in bhm runs first. Returning true only reflects its success, so the
		// own-name update below may or may not have happened.
		if (bhm((CSysProc*)b, uiDomain, uiSubnet, strNewSiteName, strOldSiteName))
		{
			// The stored name at 372 changes only when this router's address at offset 252 matches
			// the domain and subnet. Either ebi must hold for the old name or ebg must report that
			// the stored name equals it. The new name must also differ from the stored one.
			if (edb((CSysProcAddress*)((byte*)b + 252)) == uiDomain && ecz((CSysProcAddress*)((byte*)b + 252)) == uiSubnet)
			{
				if (ebi((CSimpleString*)strOldSiteName) || ebg((CString*)((byte*)b + 372), eed((CSimpleString*)strOldSiteName)) == 0)
				{
					if (ebg((CString*)((byte*)b + 372), eed((CSimpleString*)strNewSiteName)) != 0)
					{
						dlr(b, strNewSiteName);
					}
				}
			}
			return true;
		}
		return false;
	}

	internal static unsafe bool dnq(CRouterSysProc* b, uint uiDomain, uint uiSubnet, uint uiNode, CString* strNewModuleName, CString* strOldModuleName)
	{
		if (bhn((CSysProc*)b, uiDomain, uiSubnet, uiNode, strNewModuleName, strOldModuleName))
		{
			// Same rules as dnp, but the node must also match and the module name stored at 376 is
			// checked; ebg's argument order is swapped for the last comparison.
			if (edb((CSysProcAddress*)((byte*)b + 252)) == uiDomain && ecz((CSysProcAddress*)((byte*)b + 252)) == uiSubnet && ecx((CSysProcAddress*)((byte*)b + 252)) == uiNode)
			{
				if (ebi((CSimpleString*)strOldModuleName) || ebg((CString*)((byte*)b + 376), eed((CSimpleString*)strOldModuleName)) == 0)
				{
					if (ebg(strNewModuleName, eed((CSimpleString*)((byte*)b + 376))) != 0)
					{
						dlt(b, strNewModuleName);
					}
				}
			}
			return true;
		}
		return false;
	}

	internal static unsafe ENUM_SAMPLER_UNITS dog(CSamplerSysProc* b)
	{
		return (ENUM_SAMPLER_UNITS)(*(int*)((byte*)b + 2716));
	}

	internal static unsafe void doh(CSamplerSysProc* b, CSysProcAddress* cSamplerInput)
	{
		// eem runs before ent, and ent receives this object's own address at offset 252.
		var input = (CSysProcAddress*)((byte*)b + 2720);
		eem(input, cSamplerInput);
		ent(input, (CSysProcAddress*)((byte*)b + 252));
	}

	internal static unsafe void doh(CSamplerSysProc* b, CString* strSamplerInput)
	{
		var input = (CSysProcAddress*)((byte*)b + 2720);
		// Same two-step update as the other overload, with eji taking the text form of the input.
		eji(input, strSamplerInput);
		ent(input, (CSysProcAddress*)((byte*)b + 252));
	}

	internal static unsafe CSysProcAddress* doi(CSamplerSysProc* b)
	{
		return (CSysProcAddress*)((byte*)b + 2720);
	}

	internal static unsafe bool dpa(CSamplerSysProc* b, COmegaNetwork* pNetSvr)
	{
		*(sbyte*)((byte*)b + 192) = 0;
		*(sbyte*)((byte*)b + 193) = 0;
		return duz((CSensorSysProc*)b, pNetSvr, default(ENUM_OUTPUT_TYPE), 0);
	}

	internal static unsafe void dpb(CSamplerSysProc* b, bool bIsModified)
	{
		*(sbyte*)((byte*)b + 52) = bIsModified ? (sbyte)1 : (sbyte)0;
	}

	internal static unsafe bool dpc(CSamplerSysProc* b)
	{
		return *((byte*)b + 52) != 0;
	}

	internal static unsafe CSysProcAddress* dpk(CSondeSysProc* b)
	{
		return (CSysProcAddress*)((byte*)b + 368);
	}

	internal static unsafe bool dpm(CSondeSysProc* b, ENUM_FILE_ID eFileID)
	{
		// Ignores both arguments and reports success.
		return true;
	}

	internal static unsafe bool dpn(CSondeSysProc* b, CTransceiver* trans)
	{
		// b is not used; only trans is passed on, to bkz.
		bkz(trans);
		return true;
	}

	internal static unsafe double dqw(CVelocitySysProc* b)
	{
		// Reads through ejj on the data item embedded at offset 2720.
		return ejj((CElnonoDataItem*)((byte*)b + 2720));
	}

	internal static unsafe bool dqy(CVelocitySysProc* b)
	{
		return *((byte*)b + 2768) != 0;
	}

	internal static unsafe bool dra(CVelocitySysProc* b)
	{
		return *((byte*)b + 2769) != 0;
	}

	internal static unsafe bool drc(CVelocitySysProc* b)
	{
		return *((byte*)b + 2770) != 0;
	}

	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe GcRootUtilityObject* bpu(GcRootUtilityObject* b)
	{
		// Allocates a handle with a null target and stores it as a 32-bit int; dio can later set
		// the target, and the handle stays allocated until it is freed.
		var intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(int*)b = intPtr.ToInt32();
		return b;
	}

	/// <summary>
	/// Empty body, so this overload does nothing.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place, __clr_placement_new_t tag)
	{
	}

	internal static unsafe CSysProcAddress* dsv(CVolumeSysProc* b)
	{
		return (CSysProcAddress*)((byte*)b + 2716);
	}

	internal static unsafe uint dsx(CVolumeSysProc* b)
	{
		return (uint)*(int*)((byte*)b + 2748);
	}

	internal static unsafe void dsy(CVolumeSysProc* b, bool bTotal)
	{
		*(sbyte*)((byte*)b + 2752) = bTotal ? (sbyte)1 : (sbyte)0;
	}

	internal static unsafe bool dsz(CVolumeSysProc* b)
	{
		return *((byte*)b + 2752) != 0;
	}

	internal static unsafe void dta(CVolumeSysProc* b, bool bTotal)
	{
		*(sbyte*)((byte*)b + 2753) = bTotal ? (sbyte)1 : (sbyte)0;
	}

	internal static unsafe bool dtb(CVolumeSysProc* b)
	{
		return *((byte*)b + 2753) != 0;
	}

	internal static unsafe void dtc(CVolumeSysProc* b, uint uiMaxUpdateInterval)
	{
		*(uint*)((byte*)b + 2756) = uiMaxUpdateInterval;
		// The interval is stored first, then handed to output section 0 when duk returns one. elb
		// runs only if eko is nonzero and ekz only if ekn is nonzero; with a null section only the
		// stored value changes.
		COutputSection* output = duk((CSensorSysProc*)b, 0);
		if (output != null)
		{
			if (eko(output) != 0)
			{
				elb(output, *(uint*)((byte*)b + 2756));
			}
			if (ekn(output) != 0)
			{
				ekz(output, *(uint*)((byte*)b + 2756));
			}
		}
	}

	internal static unsafe uint dtd(CVolumeSysProc* b)
	{
		return (uint)*(int*)((byte*)b + 2756);
	}

	internal static unsafe ENUM_ROLLOVER_TYPE dth(CVolumeSysProc* b)
	{
		// Both rollover getters read through the section embedded at offset 2760.
		return eqe((CRolloverSection*)((byte*)b + 2760));
	}

	internal static unsafe double dtk(CVolumeSysProc* b)
	{
		return eqd((CRolloverSection*)((byte*)b + 2760));
	}

	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe GcRootUtilityItem* bpy(GcRootUtilityItem* b)
	{
		var intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(int*)b = intPtr.ToInt32();
		return b;
	}

	internal static unsafe void delete(void* pointer, void* place, __clr_placement_new_t2 tag)
	{
	}

	internal static unsafe void dtz(CSensorSysProc* b, bool bSet)
	{
		*(sbyte*)((byte*)b + 2690) = bSet ? (sbyte)1 : (sbyte)0;
	}

	internal static unsafe void duc(CSensorSysProc* b, CAsyncReportData* cReading)
	{
		// ert is called again for the stored value. A valid reading copies its value and fields
		// into the item at 368 and its status into offset 416; an invalid one stores 0.0 with
		// status 1.
		if (bIsValidReading(ert(cReading)))
		{
			var item = (CElnonoDataItem*)((byte*)b + 368);
			emw(item, ert(cReading));
			emt(item, ers(cReading));
			emr(item, err(cReading));
			ems(item, erq(cReading));
			*(int*)((byte*)b + 416) = (int)erp(cReading);
		}
		else
		{
			emw((CElnonoDataItem*)((byte*)b + 368), 0d);
			*(int*)((byte*)b + 416) = 1;
		}
	}

	internal static unsafe bool dud(CSensorSysProc* b, double* dReading, bool bDisplayUnits)
	{
		// The converted value is used only when display units are asked for and ehh holds;
		// otherwise the raw value is written. In both paths true means the status at 416 is 0.
		if (bDisplayUnits)
		{
			var dataType = (CDataType*)((byte*)b + 528);
			if (ehh(dataType))
			{
				*dReading = ehg(dataType, ejj((CElnonoDataItem*)((byte*)b + 368)), 1);
				return *(int*)((byte*)b + 416) == 0;
			}
		}
		*dReading = ejj((CElnonoDataItem*)((byte*)b + 368));
		return *(int*)((byte*)b + 416) == 0;
	}

	internal static unsafe ENUM_ASYNCHRONOUS_STATUS due(CSensorSysProc* b)
	{
		return (ENUM_ASYNCHRONOUS_STATUS)(*(int*)((byte*)b + 416));
	}

	internal static unsafe CElnonoDataLimits* dug(CSensorSysProc* b)
	{
		return (CElnonoDataLimits*)((byte*)b + 424);
	}

	internal static unsafe uint dui(CSensorSysProc* b)
	{
		return (uint)*(int*)((byte*)b + 2632);
	}

	internal static unsafe CDataType* dul(CSensorSysProc* b)
	{
		return (CDataType*)((byte*)b + 528);
	}

	internal static unsafe DataTypeKey* dum(CSensorSysProc* b, DataTypeKey* result)
	{
		*(long*)result = *(long*)((byte*)b + 536);
		return result;
	}

	internal static unsafe void dun(CSensorSysProc* b, bool bHide)
	{
		*(sbyte*)((byte*)b + 544) = bHide ? (sbyte)1 : (sbyte)0;
	}

	internal static unsafe bool duo(CSensorSysProc* b)
	{
		return *((byte*)b + 544) != 0;
	}

	internal static unsafe bool dvd(CSensorSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
	{
		// Only when bis succeeds is byte 2636 cleared and the int at 2652 set to 2; on failure
		// both keep their values.
		if (bis((CSysProc*)b, pNetSvr, pbPending))
		{
			*(sbyte*)((byte*)b + 2636) = 0;
			*(int*)((byte*)b + 2652) = 2;
			return true;
		}
		return false;
	}

	internal static unsafe bool dvg(CSensorSysProc* b)
	{
		// dvr runs only after bjv succeeds, and its result becomes the result here.
		if (bjv((CSysProc*)b))
		{
			return dvr(b);
		}
		return false;
	}
}
