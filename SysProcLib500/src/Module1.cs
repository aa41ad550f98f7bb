/*
 * Maps a 368-byte system-processor record and a 72-byte configuration record onto fixed byte
 * offsets, and reads, writes, copies and transfers their fields through raw pointers. FieldAt
 * turns a base pointer plus an offset into a field address. Every accessor, copy routine and
 * conversion goes through it, so the offset constants are the one layout both records share.
 * Cloning and config-data creation allocate a raw block, run a constructor call, and free the
 * block if that call throws. The file-time setters derive the need-to-read flags. Every Request
 * method returns false, and every response reader clears the pending flag and returns true.
 */
using ATL;
using LorsaNor;

internal unsafe partial class Module1
{
    private const uint SysProcSize = 368u;
    /// <summary>
    /// Same pairing for CreateSysProcCfgData. The last offset, 68, leaves 4 bytes before the end.
    /// </summary>
    private const uint SysProcCfgDataSize = 72u;

    /// <summary>
    /// Offsets into the configuration record. The gaps give each field's width: the config file id
    /// at 20 runs 16 bytes up to its time at 36, and the calibration id at 40 likewise runs up to
    /// 56.
    /// </summary>
    private const int CfgAssetIdOffset = 4;
    private const int CfgModuleNameOffset = 8;
    private const int CfgSiteIdOffset = 12;
    private const int CfgParentSiteIdOffset = 16;
    private const int CfgConfigFileIdOffset = 20;
    private const int CfgConfigFileTimeOffset = 36;
    private const int CfgCalibFileIdOffset = 40;
    private const int CfgCalibFileTimeOffset = 56;
    private const int CfgCurrentModuleNameOffset = 60;
    private const int CfgHardwareRevisionOffset = 64;
    private const int CfgFirmwareRevisionOffset = 68;

    /// <summary>
    /// Offsets into the system-processor record, whose start is also passed as CSysProcData.
    /// Offsets 36 and 40 are used only by SaveToCfgData and LoadFromCfgData, paired with the
    /// configuration record's hardware revision at 64 and firmware revision at 68.
    /// </summary>
    private const int SysProcHardwareRevisionOffset = 36;
    private const int SysProcSoftwareRevisionOffset = 40;
    private const int SysProcEnabledOffset = 72;
    private const int SysProcConfigFileIdOffset = 76;
    private const int SysProcConfigFileTimeOffset = 92;
    private const int SysProcNeedConfigFileOffset = 96;
    private const int SysProcCalibFileIdOffset = 100;
    private const int SysProcCalibFileTimeOffset = 116;
    private const int SysProcNeedCalibFileOffset = 120;
    private const int SysProcProtoCfgFileIdOffset = 124;
    private const int SysProcSampleCfgFileIdOffset = 140;
    private const int SysProcMeasurementsIgnoredOffset = 156;
    private const int SysProcModelCfgFileIdOffset = 160;
    /// <summary>
    /// Start of a 21-byte run, 176 through 196 inclusive, that CopySysProcHeader copies one byte at
    /// a time. The positional, 16-bit and 32-bit flags at 194, 195 and 196 are its last three
    /// bytes.
    /// </summary>
    private const int SysProcFirstFlagOffset = 176;
    private const int SysProcPositionalTxOffset = 194;
    private const int SysProc16BitOffset = 195;
    private const int SysProc32BitOffset = 196;
    private const int SysProcAssetIdOffset = 200;
    private const int SysProcModuleNameOffset = 204;
    private const int SysProcSiteIdOffset = 208;
    private const int SysProcParentSiteIdOffset = 212;
    private const int SysProcFirstListOffset = 216;
    private const int SysProcSecondListOffset = 220;
    /// <summary>
    /// Spans 12 bytes up to 236. The deque is the one field that CopyFromSysProc and
    /// AssignFromSysProc handle with different calls.
    /// </summary>
    private const int SysProcAddressDequeOffset = 224;
    private const int SysProcExtraTextOffset = 236;
    private const int SysProcResetCountOffset = 240;
    private const int SysProcSensorsOffset = 244;
    private const int SysProcAddressOffset = 252;
    private const int SysProcEnablesOffset = 284;
    private const int SysProcPacingsOffset = 304;
    private const int SysProcValidatedEntriesOffset = 352;
    private const int SysProcDownloadsOffset = 356;
    private const int SysProcSerialNumLookupOffset = 360;

    /// <summary>
    /// Adds a byte offset to a base address with no bounds check. A wrong constant therefore reads
    /// or writes a neighbouring field without any error; for example, FieldAt(b, 195) gives the
    /// 16-bit flag byte.
    /// </summary>
    private static byte* FieldAt(void* data, int offset)
    {
        return (byte*)data + offset;
    }

    internal static void ThrowOleError(int hr)
    {
        // This single HRESULT value goes to AfxThrowMemoryException. Every other value, success
        // codes included, reaches AfxThrowOleException with hr unchanged.
        if (hr == unchecked((int)0x8007000E))
        {
            AfxThrowMemoryException();
        }
        // Reached only when the memory branch is not taken, because the MFC throw helpers do not
        // return.
        AfxThrowOleException(hr);
    }

    internal static UnitID ConvertFldcID(bn* idIn)
    {
        // Reads the first eight bytes at idIn as one long, so idIn must point at eight readable
        // bytes.
        var unitId = new UnitID(*(long*)idIn);
        return unitId;
    }

    /// <summary>
    /// Works in the reverse direction: stores IDValue into the first eight bytes of b and returns b
    /// so the call can be chained.
    /// </summary>
    internal static bq* ConvertFldcID(bq* b, DataTypeID idIn)
    {
        *(long*)b = idIn.IDValue;
        return b;
    }

    /// <summary>
    /// Assigns field by field from A_0 into b and returns b. Name-like fields go through eec and
    /// file ids through een, always target first. The two file times are plain 4-byte copies. Bytes
    /// 0 to 3 of b are not written here.
    /// </summary>
    internal static CSysProcCfgData* AssignSysProcCfgData(CSysProcCfgData* b, CSysProcCfgData* A_0)
    {
        eec((bj*)FieldAt(b, CfgAssetIdOffset), (bj*)FieldAt(A_0, CfgAssetIdOffset));
        eec((bj*)FieldAt(b, CfgModuleNameOffset), (bj*)FieldAt(A_0, CfgModuleNameOffset));
        eec((bj*)FieldAt(b, CfgSiteIdOffset), (bj*)FieldAt(A_0, CfgSiteIdOffset));
        eec((bj*)FieldAt(b, CfgParentSiteIdOffset), (bj*)FieldAt(A_0, CfgParentSiteIdOffset));
        een((COmegaFileID*)FieldAt(b, CfgConfigFileIdOffset), (COmegaFileID*)FieldAt(A_0, CfgConfigFileIdOffset));
        *(int*)FieldAt(b, CfgConfigFileTimeOffset) = *(int*)FieldAt(A_0, CfgConfigFileTimeOffset);
        een((COmegaFileID*)FieldAt(b, CfgCalibFileIdOffset), (COmegaFileID*)FieldAt(A_0, CfgCalibFileIdOffset));
        *(int*)FieldAt(b, CfgCalibFileTimeOffset) = *(int*)FieldAt(A_0, CfgCalibFileTimeOffset);
        eec((bj*)FieldAt(b, CfgCurrentModuleNameOffset), (bj*)FieldAt(A_0, CfgCurrentModuleNameOffset));
        eec((bj*)FieldAt(b, CfgHardwareRevisionOffset), (bj*)FieldAt(A_0, CfgHardwareRevisionOffset));
        eec((bj*)FieldAt(b, CfgFirmwareRevisionOffset), (bj*)FieldAt(A_0, CfgFirmwareRevisionOffset));
        return b;
    }

    internal static CSysProc* CloneSysProc(CSysProc* b)
    {
        // The block is raw memory until bgq returns. Ownership passes to the caller only on
        // success.
        var copy = (CSysProc*)@new(SysProcSize);
        bool constructed = false;
        try
        {
            // If @new yields null, the method returns null without calling bgq, and there is
            // nothing to free. If bgq throws, constructed stays false, so the finally block
            // releases the memory before the exception propagates.
            CSysProc* result = copy != null ? bgq(copy, b) : null;
            constructed = true;
            return result;
        }
        finally
        {
            if (!constructed)
            {
                // The size here must equal the one passed to @new.
                delete((void*)copy, SysProcSize);
            }
        }
    }

    internal static void ReleaseSysProc(CSysProc* b)
    {
    }

    internal static bool IsPositionalTxEnabled(CSysProc* b)
    {
        // Any nonzero byte counts as set, so a byte stored elsewhere as 2 still reads as true.
        return *FieldAt(b, SysProcPositionalTxOffset) != 0;
    }

    internal static bool Is16BitSys(CSysProc* b)
    {
        return *FieldAt(b, SysProc16BitOffset) != 0;
    }

    /// <summary>
    /// Writes a single byte, 1 or 0, which Is16BitSys reads back.
    /// </summary>
    internal static void Set16BitSys(CSysProc* sysProc, bool value)
    {
        *(bool*)FieldAt(sysProc, SysProc16BitOffset) = value;
    }

    internal static bool Is32BitSys(CSysProc* b)
    {
        return *FieldAt(b, SysProc32BitOffset) != 0;
    }

    internal static void Set32BitSys(CSysProc* sysProc, bool value)
    {
        *(bool*)FieldAt(sysProc, SysProc32BitOffset) = value;
    }

    internal static CSysProcAddress* GetSysProcAddress(CSysProc* b)
    {
        return (CSysProcAddress*)FieldAt(b, SysProcAddressOffset);
    }

    /// <summary>
    /// Returns the same address as GetSysProcAddress. Nothing in this method stops writes through
    /// the pointer.
    /// </summary>
    internal static CSysProcAddress* GetSysProcAddressReadOnly(CSysProc* b)
    {
        return (CSysProcAddress*)FieldAt(b, SysProcAddressOffset);
    }

    /// <summary>
    /// Points inside the record itself, so it is valid only while b is.
    /// </summary>
    internal static std.ds* GetAddressDeque(CSysProc* b)
    {
        return (std.ds*)FieldAt(b, SysProcAddressDequeOffset);
    }

    /// <summary>
    /// Holds the first part shared by both copy routines, in this order: the CSysProcData base, the
    /// enabled byte, the file ids with their times and need flags, the 21-byte flag run, four name
    /// fields, and the lists at 216 and 220. Fields from offset 224 on are left to the callers.
    /// </summary>
    private static void CopySysProcHeader(CSysProc* b, CSysProc* A_0)
    {
        eaw((CSysProcData*)b, (CSysProcData*)A_0);
        *FieldAt(b, SysProcEnabledOffset) = *FieldAt(A_0, SysProcEnabledOffset);
        een((COmegaFileID*)FieldAt(b, SysProcConfigFileIdOffset), (COmegaFileID*)FieldAt(A_0, SysProcConfigFileIdOffset));
        *(int*)FieldAt(b, SysProcConfigFileTimeOffset) = *(int*)FieldAt(A_0, SysProcConfigFileTimeOffset);
        *FieldAt(b, SysProcNeedConfigFileOffset) = *FieldAt(A_0, SysProcNeedConfigFileOffset);
        een((COmegaFileID*)FieldAt(b, SysProcCalibFileIdOffset), (COmegaFileID*)FieldAt(A_0, SysProcCalibFileIdOffset));
        *(int*)FieldAt(b, SysProcCalibFileTimeOffset) = *(int*)FieldAt(A_0, SysProcCalibFileTimeOffset);
        *FieldAt(b, SysProcNeedCalibFileOffset) = *FieldAt(A_0, SysProcNeedCalibFileOffset);
        een((COmegaFileID*)FieldAt(b, SysProcProtoCfgFileIdOffset), (COmegaFileID*)FieldAt(A_0, SysProcProtoCfgFileIdOffset));
        een((COmegaFileID*)FieldAt(b, SysProcSampleCfgFileIdOffset), (COmegaFileID*)FieldAt(A_0, SysProcSampleCfgFileIdOffset));
        *FieldAt(b, SysProcMeasurementsIgnoredOffset) = *FieldAt(A_0, SysProcMeasurementsIgnoredOffset);
        een((COmegaFileID*)FieldAt(b, SysProcModelCfgFileIdOffset), (COmegaFileID*)FieldAt(A_0, SysProcModelCfgFileIdOffset));
        // The loop bounds come from the constants, so the bytes from 177 to 193 are copied as
        // well. Moving either constant changes which bytes are covered.
        for (int offset = SysProcFirstFlagOffset; offset <= SysProc32BitOffset; offset++)
        {
            *FieldAt(b, offset) = *FieldAt(A_0, offset);
        }
        eec((bj*)FieldAt(b, SysProcAssetIdOffset), (bj*)FieldAt(A_0, SysProcAssetIdOffset));
        eec((bj*)FieldAt(b, SysProcModuleNameOffset), (bj*)FieldAt(A_0, SysProcModuleNameOffset));
        eec((bj*)FieldAt(b, SysProcSiteIdOffset), (bj*)FieldAt(A_0, SysProcSiteIdOffset));
        eec((bj*)FieldAt(b, SysProcParentSiteIdOffset), (bj*)FieldAt(A_0, SysProcParentSiteIdOffset));
        ebk((dz*)FieldAt(b, SysProcFirstListOffset), (dz*)FieldAt(A_0, SysProcFirstListOffset));
        ebk((dz*)FieldAt(b, SysProcSecondListOffset), (dz*)FieldAt(A_0, SysProcSecondListOffset));
    }

    private static void CopySysProcTail(CSysProc* b, CSysProc* A_0)
    {
        // Both copy routines finish the same way: address, sampler enables, pacings, then the
        // three fields at 352, 356 and 360.
        eem((CSysProcAddress*)FieldAt(b, SysProcAddressOffset), (CSysProcAddress*)FieldAt(A_0, SysProcAddressOffset));
        eeg((CSamplerEnable*)FieldAt(b, SysProcEnablesOffset), (CSamplerEnable*)FieldAt(A_0, SysProcEnablesOffset));
        eef((CSamplerPacing*)FieldAt(b, SysProcPacingsOffset), (CSamplerPacing*)FieldAt(A_0, SysProcPacingsOffset));
        bli((eh*)FieldAt(b, SysProcValidatedEntriesOffset), (eh*)FieldAt(A_0, SysProcValidatedEntriesOffset));
        ble((ec*)FieldAt(b, SysProcDownloadsOffset), (ec*)FieldAt(A_0, SysProcDownloadsOffset));
        blb((ea*)FieldAt(b, SysProcSerialNumLookupOffset), (ea*)FieldAt(A_0, SysProcSerialNumLookupOffset));
    }

    /// <summary>
    /// Runs the header, the deque through blo, the text at 236, the reset count, the sensors
    /// through eud, then the tail. It differs from AssignFromSysProc only in the deque and sensor
    /// calls.
    /// </summary>
    internal static CSysProc* CopyFromSysProc(CSysProc* b, CSysProc* A_0)
    {
        CopySysProcHeader(b, A_0);
        blo((std.ds*)FieldAt(b, SysProcAddressDequeOffset), (std.ds*)FieldAt(A_0, SysProcAddressDequeOffset));
        eec((bj*)FieldAt(b, SysProcExtraTextOffset), (bj*)FieldAt(A_0, SysProcExtraTextOffset));
        *(int*)FieldAt(b, SysProcResetCountOffset) = *(int*)FieldAt(A_0, SysProcResetCountOffset);
        eud((std.dw*)FieldAt(b, SysProcSensorsOffset), (std.dw*)FieldAt(A_0, SysProcSensorsOffset));
        CopySysProcTail(b, A_0);
        return b;
    }

    /// <summary>
    /// Uses the same sequence as CopyFromSysProc, but the deque goes through bmf then bmi, and the
    /// sensors through bll.
    /// </summary>
    internal static CSysProc* AssignFromSysProc(CSysProc* b, CSysProc* A_0)
    {
        CopySysProcHeader(b, A_0);
        var source = (std.ds*)FieldAt(A_0, SysProcAddressDequeOffset);
        var target = (std.ds*)FieldAt(b, SysProcAddressDequeOffset);
        // When b and A_0 are the same record, both addresses match and both deque calls are
        // skipped. Only the deque has this check; every other field is passed through even for
        // self-assignment.
        if (target != source)
        {
            bmf(target);
            bmi((std.eo*)target, (std.eo*)source);
        }
        eec((bj*)FieldAt(b, SysProcExtraTextOffset), (bj*)FieldAt(A_0, SysProcExtraTextOffset));
        *(int*)FieldAt(b, SysProcResetCountOffset) = *(int*)FieldAt(A_0, SysProcResetCountOffset);
        bll((std.dw*)FieldAt(b, SysProcSensorsOffset), (std.dw*)FieldAt(A_0, SysProcSensorsOffset));
        CopySysProcTail(b, A_0);
        return b;
    }

    /// <summary>
    /// Returns the raw byte rather than a bool, so callers see any stored value unchanged.
    /// </summary>
    internal static byte GetEnabled(CSysProc* b)
    {
        return *FieldAt(b, SysProcEnabledOffset);
    }

    internal static bj* GetAssetId(CSysProc* b)
    {
        return (bj*)FieldAt(b, SysProcAssetIdOffset);
    }

    internal static COmegaFileID* GetConfigFileId(CSysProc* b)
    {
        return (COmegaFileID*)FieldAt(b, SysProcConfigFileIdOffset);
    }

    internal static void SetConfigFileId(CSysProc* b, COmegaFileID* cConfigFileID)
    {
        een((COmegaFileID*)FieldAt(b, SysProcConfigFileIdOffset), cConfigFileID);
    }

    /// <summary>
    /// The value is stored as int and cast back, so the bit pattern round-trips: 4294967295 is
    /// stored as -1 and returned as 4294967295.
    /// </summary>
    internal static uint GetConfigFileTime(CSysProc* b)
    {
        return (uint)*(int*)FieldAt(b, SysProcConfigFileTimeOffset);
    }

    internal static void SetConfigFileTime(CSysProc* b, uint uiConfigFileTime)
    {
        // The comparison must run before the store; storing first would always compare equal. The
        // flag turns on only when the time changes and edy on the current config file id is
        // nonzero. Example: stored 100, new 200, edy 1 gives true. A new value of 100 gives false
        // and clears an earlier true.
        bool needToRead = *(int*)FieldAt(b, SysProcConfigFileTimeOffset) != (int)uiConfigFileTime
            && edy((COmegaFileID*)FieldAt(b, SysProcConfigFileIdOffset)) != 0;

        *(bool*)FieldAt(b, SysProcNeedConfigFileOffset) = needToRead;
        *(int*)FieldAt(b, SysProcConfigFileTimeOffset) = (int)uiConfigFileTime;
    }

    internal static bool NeedToReadConfigFile(CSysProc* b)
    {
        return *FieldAt(b, SysProcNeedConfigFileOffset) != 0;
    }

    /// <summary>
    /// Sets the flag directly. The next SetConfigFileTime call overwrites it.
    /// </summary>
    internal static void SetNeedToReadConfigFile(CSysProc* b, bool bNeedToReadConfigFile)
    {
        *(bool*)FieldAt(b, SysProcNeedConfigFileOffset) = bNeedToReadConfigFile;
    }

    internal static void SetNeedToReadCalibrationFile(CSysProc* b, bool bNeedToReadCalibFile)
    {
        *(bool*)FieldAt(b, SysProcNeedCalibFileOffset) = bNeedToReadCalibFile;
    }

    internal static COmegaFileID* GetCalibrationFileId(CSysProc* b)
    {
        return (COmegaFileID*)FieldAt(b, SysProcCalibFileIdOffset);
    }

    internal static void SetCalibrationFileId(CSysProc* b, COmegaFileID* cCalibFileID)
    {
        een((COmegaFileID*)FieldAt(b, SysProcCalibFileIdOffset), cCalibFileID);
    }

    internal static uint GetCalibrationFileTime(CSysProc* b)
    {
        return (uint)*(int*)FieldAt(b, SysProcCalibFileTimeOffset);
    }

    internal static void SetCalibrationFileTime(CSysProc* b, uint uiCalibFileTime)
    {
        // Follows the config-file rule. With 5 stored and 7 passed, the flag follows edy on the
        // calibration id. With 5 passed, the flag is cleared.
        bool needToRead = *(int*)FieldAt(b, SysProcCalibFileTimeOffset) != (int)uiCalibFileTime
            && edy((COmegaFileID*)FieldAt(b, SysProcCalibFileIdOffset)) != 0;

        *(bool*)FieldAt(b, SysProcNeedCalibFileOffset) = needToRead;
        *(int*)FieldAt(b, SysProcCalibFileTimeOffset) = (int)uiCalibFileTime;
    }

    internal static bool NeedToReadCalibrationFile(CSysProc* b)
    {
        return *FieldAt(b, SysProcNeedCalibFileOffset) != 0;
    }

    internal static CSysProcCfgData* CreateSysProcCfgData(CSysProc* b)
    {
        // Same allocate, construct and free-on-throw pattern as CloneSysProc, using 72 bytes and
        // bfy. On null it returns null, and the caller owns a non-null result.
        var cfgData = (CSysProcCfgData*)@new(SysProcCfgDataSize);
        bool constructed = false;
        try
        {
            CSysProcCfgData* result = cfgData != null ? bfy(cfgData) : null;
            constructed = true;
            return result;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)cfgData, SysProcCfgDataSize);
            }
        }
    }

    /// <summary>
    /// Writes b's values into pCfg. The hardware revision at 36 goes to 64, the software revision
    /// at 40 goes to firmware at 68, and the current module name comes from edw on the CSysProcData
    /// base. File ids and need flags are not transferred.
    /// </summary>
    internal static void SaveToCfgData(CSysProc* b, CSysProcCfgData* pCfg)
    {
        eec((bj*)FieldAt(pCfg, CfgAssetIdOffset), (bj*)FieldAt(b, SysProcAssetIdOffset));
        *(int*)FieldAt(pCfg, CfgConfigFileTimeOffset) = *(int*)FieldAt(b, SysProcConfigFileTimeOffset);
        *(int*)FieldAt(pCfg, CfgCalibFileTimeOffset) = *(int*)FieldAt(b, SysProcCalibFileTimeOffset);
        eec((bj*)FieldAt(pCfg, CfgCurrentModuleNameOffset), edw((CSysProcData*)b));
        eec((bj*)FieldAt(pCfg, CfgHardwareRevisionOffset), (bj*)FieldAt(b, SysProcHardwareRevisionOffset));
        eec((bj*)FieldAt(pCfg, CfgFirmwareRevisionOffset), (bj*)FieldAt(b, SysProcSoftwareRevisionOffset));
        eec((bj*)FieldAt(pCfg, CfgModuleNameOffset), (bj*)FieldAt(b, SysProcModuleNameOffset));
        eec((bj*)FieldAt(pCfg, CfgSiteIdOffset), (bj*)FieldAt(b, SysProcSiteIdOffset));
        eec((bj*)FieldAt(pCfg, CfgParentSiteIdOffset), (bj*)FieldAt(b, SysProcParentSiteIdOffset));
    }

    /// <summary>
    /// Reverses SaveToCfgData with the same pairings. The file times are stored directly rather
    /// than through the setters, so the need-to-read flags keep their earlier values.
    /// </summary>
    internal static void LoadFromCfgData(CSysProc* b, CSysProcCfgData* pCfg)
    {
        eec((bj*)FieldAt(b, SysProcAssetIdOffset), (bj*)FieldAt(pCfg, CfgAssetIdOffset));
        *(int*)FieldAt(b, SysProcConfigFileTimeOffset) = *(int*)FieldAt(pCfg, CfgConfigFileTimeOffset);
        *(int*)FieldAt(b, SysProcCalibFileTimeOffset) = *(int*)FieldAt(pCfg, CfgCalibFileTimeOffset);
        // The current module name goes back through edx on the CSysProcData base, not to a fixed
        // offset.
        edx((CSysProcData*)b, (bj*)FieldAt(pCfg, CfgCurrentModuleNameOffset));
        eec((bj*)FieldAt(b, SysProcHardwareRevisionOffset), (bj*)FieldAt(pCfg, CfgHardwareRevisionOffset));
        eec((bj*)FieldAt(b, SysProcSoftwareRevisionOffset), (bj*)FieldAt(pCfg, CfgFirmwareRevisionOffset));
        eec((bj*)FieldAt(b, SysProcModuleNameOffset), (bj*)FieldAt(pCfg, CfgModuleNameOffset));
        eec((bj*)FieldAt(b, SysProcSiteIdOffset), (bj*)FieldAt(pCfg, CfgSiteIdOffset));
        eec((bj*)FieldAt(b, SysProcParentSiteIdOffset), (bj*)FieldAt(pCfg, CfgParentSiteIdOffset));
    }

    internal static bool RenameSite(CSysProc* b, uint uiDomain, uint uiSubnet, bj* strNewSiteName, bj* strOldSiteName)
    {
        // Returns true whatever site names or address parts are passed.
        return true;
    }

    internal static bool RenameModule(CSysProc* b, uint uiDomain, uint uiSubnet, uint uiNode, bj* strNewModuleName, bj* strOldModuleName)
    {
        // Returns true for any node and names.
        return true;
    }

    /// <summary>
    /// Sets the reset count to 0 on every call, whatever the step.
    /// </summary>
    internal static bool ProcessSequenceStep(CSysProc* b, COmegaNetwork* pNetSvr, uint* uiSequenceStep)
    {
        *(int*)FieldAt(b, SysProcResetCountOffset) = 0;
        bool succeeded = true;
        uint step = *uiSequenceStep;
        if (step != 0u)
        {
            // Relies on unsigned wrap. Step 1 gives 0 and step 2 gives 1, so both take this
            // branch. Step 3 gives 2, which goes to the else: any step from 3 up is replaced by 15
            // and the call returns true. Step 0 would wrap to 4294967295, but it is handled first.
            if (step - 1u <= 1u)
            {
                succeeded = bhu(b, pNetSvr);
            }
            else
            {
                *uiSequenceStep = 15;
            }
        }
        else
        {
            // Step 0 runs bhw and continues to bhu only on success. A false from bhw is returned
            // without calling bhu.
            succeeded = bhw(b, pNetSvr);
            if (succeeded)
            {
                succeeded = bhu(b, pNetSvr);
            }
        }

        return succeeded;
    }

    internal static bool RequestNeuronId(CSysProc* b, COmegaNetwork* pNetSvr)
    {
        // Returns false whatever the arguments, as does every Request method below.
        return false;
    }

    internal static bool ReadNeuronIdResponse(CSysProc* b, COmegaNetwork* pNetSvr, bj* strNeuronID, uint* uiNumSysProcs, bool* pbPending)
    {
        // Passes strNeuronID to eeo and then writes 0 to uiNumSysProcs. That pointer is
        // dereferenced without a check and must be non-null; pbPending may be null.
        eeo((bk*)strNeuronID);
        *uiNumSysProcs = 0;
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool ReadNeuronIdResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        // Clears *pbPending only when a pointer is given, then reports success; every response
        // reader in this file ends this way.
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestVersionInfo(CSysProc* b, COmegaNetwork* pNetSvr)
    {
        return false;
    }

    internal static bool ReadVersionInfoResponse(CSysProc* b, COmegaNetwork* pNetSvr, bj* strHardwareRev, bj* strSoftwareRev, bj* strModelNumber, bj* strModelName, bool* pbPending)
    {
        // Passes the four strings to eeo in argument order before clearing the pending flag.
        eeo((bk*)strHardwareRev);
        eeo((bk*)strSoftwareRev);
        eeo((bk*)strModelNumber);
        eeo((bk*)strModelName);
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool ReadVersionInfoResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool ReadValidatedResponse(CSysProc* b, COmegaNetwork* pNetSvr, uint uiValidateKey, bj* strHardwareRev, bj* strSoftwareRev, bj* strModelNumber, bj* strModelName, bool* pbPending)
    {
        // Same sequence as ReadVersionInfoResponse. uiValidateKey does not change the result.
        eeo((bk*)strHardwareRev);
        eeo((bk*)strSoftwareRev);
        eeo((bk*)strModelNumber);
        eeo((bk*)strModelName);
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestValidatedVersionInfo(CSysProc* b, COmegaNetwork* pNetSvr, uint uiDomain, uint uiSubnet, uint uiValidateKey)
    {
        return false;
    }

    internal static bool ReadValidatedResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestValidatedNeuronId(CSysProc* b, COmegaNetwork* pNetSvr, uint uiDomain, uint uiSubnet, uint uiValidateKey)
    {
        return false;
    }

    internal static bool ReadValidatedNeuronIdResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    /// <summary>
    /// Writes the count before calling eeo, the reverse of the neuron-id reader's order. Both end
    /// with the pending flag cleared and true.
    /// </summary>
    internal static bool ReadValidatedResponse(CSysProc* b, COmegaNetwork* pNetSvr, uint uiValidateKey, bj* strNeuronID, uint* uiNumSysProcs, bool* pbPending)
    {
        *uiNumSysProcs = 0;
        eeo((bk*)strNeuronID);
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestSiteName(CSysProc* b, COmegaNetwork* pNetSvr)
    {
        return false;
    }

    internal static bool ReadSiteNameResponse(CSysProc* b, COmegaNetwork* pNetSvr, bj* strNeuronID, bj* strSiteName, bool* pbPending)
    {
        eeo((bk*)strNeuronID);
        eeo((bk*)strSiteName);
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool ReadSiteNameResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestNetworkTime(CSysProc* b, COmegaNetwork* pNetSvr)
    {
        return false;
    }

    /// <summary>
    /// uiwReference is set to 0 without a null check, so callers must pass a valid pointer.
    /// </summary>
    internal static bool ReadNetworkTimeResponse(CSysProc* b, COmegaNetwork* pNetSvr, COleDateTime* odtNetworkTime, ushort* uiwReference, bool* pbPending)
    {
        *uiwReference = 0;
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool ReadNetworkTimeResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool StartAsyncOutput(CSysProc* b, COmegaNetwork* pNetSvr, uint uiAsyncPeriod, ENUM_OUTPUT_TYPE outputType, byte identifier)
    {
        // Returns false for any period, output type and identifier.
        return false;
    }

    internal static bool StopAsyncOutput(CSysProc* b, COmegaNetwork* pNetSvr, ENUM_OUTPUT_TYPE outputType, byte identifier)
    {
        return false;
    }

    internal static bool ReadStartAsyncOutputResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool ReadStopAsyncOutputResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestStatus(CSysProc* b)
    {
        return false;
    }

    internal static bool RequestAddressChange(CSysProc* b, COmegaNetwork* pNetSvr, uint uiDomain, uint uiSubnet, CSysProcAddress* cNewSpaAddr)
    {
        return false;
    }

    internal static bool ReadAddressChangeResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestDiagnostics(CSysProc* b)
    {
        return false;
    }

    internal static bool ReadDiagnosticsResponse(CSysProc* b, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestLoggedData(CSysProc* b, COleDateTime* dtDataStart, uint uiCount)
    {
        return false;
    }

    /// <summary>
    /// Clears the pending flag, then sets progress to 100. uiwFWProgress is written unchecked and
    /// must be non-null.
    /// </summary>
    internal static bool ReadLoggedDataResponse(CSysProc* b, CRTCSysProc* pcRTC, COleDateTime* odtLastReading, ushort* uiwFWProgress, bool bPipeline, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        *uiwFWProgress = 100;
        return true;
    }

    internal static bool RequestSetTime(CSysProc* b, COmegaNetwork* pNetSvr, COleDateTime* odtSetTime)
    {
        return false;
    }

    internal static bool ReadSetTimeResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool RequestIdentify(CSysProc* b, COmegaNetwork* pNetSvr, ENUM_IDENTIFY_TYPE eIdentType, uint uiDuration, uint uiDutyCycle, uint uiBlinkCount)
    {
        return false;
    }

    internal static bool ReadIdentifyResponse(CSysProc* b, COmegaNetwork* pNetSvr, bool* pbPending)
    {
        if (pbPending != null)
        {
            *pbPending = false;
        }

        return true;
    }

    internal static bool SetDataVolume(CSysProc* b, COmegaNetwork* pNetSvr, ENUM_DATA_VOLUME eVolume)
    {
        // Returns false for every volume value.
        return false;
    }
}
