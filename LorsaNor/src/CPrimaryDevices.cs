/*
 * Reads and writes primary-device rows in tblPrimaryDevices and their data point sets in
 * tblDataPointsSets and tblDataPoints, using the connection held by DataAccessBase. A primary
 * device is reached either through its sys proc (uilSysProcID), which in turn is found from a
 * device, unit or site, or, for named devices, by its own ID on rows whose uilSysProcID is 0. Most
 * methods return a bool, log any exception and store an error code in m_eError, which GetError
 * exposes; success never clears that code. Single-device reads go through conn.Cache, and every
 * write to tblPrimaryDevices first invalidates that cache. Every command runs on the caller's
 * transaction, so multi-step work such as replacing a data point set shares it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Utility;

namespace LorsaNor
{
/// <summary>
/// One instance keeps one m_eError value across calls, so an instance shared between callers also
/// shares the last error code.
/// </summary>
public class CPrimaryDevices: DataAccessBase
{
    public CPrimaryDevices(IDatabaseConnection conn) : base(conn)
    {
    }
    /// <summary>
    /// Returns the code left by the most recent failing call on this instance. Since no method
    /// resets m_eError on success, the value is only meaningful right after a method has returned
    /// false.
    /// </summary>
    public ENUM_ERR_EX GetError()
    {
        return m_eError;
    }

    public bool CreatePrimaryDeviceOnSysProcID(IDatabaseTransaction trans, SysProcID sysProcID, out PrimaryDeviceID id)
    {
        // Preset to -1 so that the out value is defined even when the insert throws and false is
        // returned.
        id = new PrimaryDeviceID(-1);
        try
        {
            // Every write to tblPrimaryDevices in this class is preceded by this call, so reads
            // made through conn.Cache, such as GetPrimaryDeviceBySysProcID, are not answered from
            // data gathered before the write.
            conn.Cache.Invalidate_tblPrimaryDevices();
            // The %uilPrimaryDeviceID% and %% markers are passed to CreateIdentityCommand
            // unchanged; the value returned by Execute is then taken as the new row's ID. The row
            // gets device type 1 and the placeholder name 'dummy', to be replaced later by the Set
            // methods.
            var cmd = (conn.CreateIdentityCommand("INSERT INTO tblPrimaryDevices " +
                                              "( %uilPrimaryDeviceID%, uilSysProcID, " +
                                              "ePrimaryDeviceType, " +
                                              "sPrimaryDeviceName ) " +
                                              "VALUES ( %%, " + sysProcID +
                                              ", " + ((short)1).ToString() +
                                              ", 'dummy')"));
            id = new PrimaryDeviceID(cmd.Execute(trans));
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
            return false;
        }
    }

    /// <summary>
    /// Looks up the sys proc of type code 11 on the device's unit and inserts the new row against
    /// it. If no such sys proc exists, false is returned, m_eError already holds the lookup failure
    /// and id stays -1.
    /// </summary>
    public bool CreatePrimaryDeviceOnDeviceID(IDatabaseTransaction trans, DeviceID deviceID, out PrimaryDeviceID id)
    {
        id = new PrimaryDeviceID(-1);
        SysProcID sysProcID;
        if (!GetSysProcIDOnDeviceID(trans, deviceID, out sysProcID))
        {
            return false;
        }
        return CreatePrimaryDeviceOnSysProcID(trans, sysProcID, out id);
    }
        
    /// <summary>
    /// Makes sure the device's unit has a sys proc of type SYS_PROC_TYPE_FAKE_PRIMDEV, creating one
    /// if necessary, and then adds a primary device for the device.
    /// </summary>
    public bool CreatePrimaryDeviceWithSysProcOnDeviceID(IDatabaseTransaction trans, DeviceID nDeviceID, out PrimaryDeviceID id)
    {
        id = new PrimaryDeviceID(-1);
        bool bSuccess = true;

        CModules cMod = new CModules(conn);
        // The device is read only to learn its unit, since sys procs are listed and created per
        // unit.
        UnitID         nUnitID  = cMod.GetDevice(trans, nDeviceID).m_UnitID;
        CSysProcs        cSysProcs = new CSysProcs(conn);
        
        bool breturn=true;
        CSysProcInfoArray cSysProcInfoArray = cSysProcs.GetAllSysProcInfoByUnitID(trans, nUnitID, out breturn);
        SysProcID sysProcID = new SysProcID(-1);
        // Takes the first sys proc of the unit that has the FAKE_PRIMDEV type. If none matches,
        // sysProcID keeps its -1 sentinel, and that sentinel triggers the creation branch below.
        if(cSysProcInfoArray.m_nCount > 0) {
            foreach(CSysProcInfoEx info in cSysProcInfoArray.m_cSysProcInfo) {
                if(info.m_eSysProcType == ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_FAKE_PRIMDEV) {
                    sysProcID = info.m_nSysProcID;
                    break;
                }
            }
        }
        if(sysProcID.IDValue == -1) {	
            // Creates the sys proc, reads it back, fills in its type and placeholder names and
            // writes it again. bSuccess is overwritten by each of these three calls, so at the
            // check below it holds only the result of SetSysProc.
            bSuccess = cSysProcs.CreateSysProcOnUnitID(trans, nUnitID, out sysProcID);
            CSysProcDataEx cSysProcData = new CSysProcDataEx();
            bSuccess = cSysProcs.GetSysProcBySysProcID(trans, sysProcID, out cSysProcData);
            cSysProcData.m_eSysProcType = ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_FAKE_PRIMDEV;
            cSysProcData.m_strSysProcName = "dummy";
            cSysProcData.m_strConfigFile = "dummy";
            cSysProcData.m_strAuxDataFile = "dummy";
            cSysProcData.m_strCalibFile = "dummy";
            bSuccess = cSysProcs.SetSysProc(trans, sysProcID, ref cSysProcData);
        }       
        if (!bSuccess)
        {
            return false;
           
        }
        // The row is not inserted on the sysProcID found or created above.
        // CreatePrimaryDeviceOnDeviceID looks up the sys proc again from the device's unit, using
        // type code 11.
        bSuccess = CreatePrimaryDeviceOnDeviceID(trans, nDeviceID, out id);

        if (!bSuccess)
        {
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
            Logger.LogError("ERR_DM_QUERY_FAILED");
        }
        return bSuccess;
    }

    /// <summary>
    /// Thin wrapper around CreatePrimaryDeviceOnSysProcID. On failure it replaces the specific
    /// error code with ERR_DM_DATABASE_INSERT_FAILED and logs a second time.
    /// </summary>
    public bool CreatePrimaryDeviceWithSysProcOnSysProcID(IDatabaseTransaction trans, SysProcID nSysProcID, out PrimaryDeviceID id)
    {
        bool bSuccess = CreatePrimaryDeviceOnSysProcID(trans, nSysProcID, out id);
        
        if (!bSuccess)
        {
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
            Logger.LogError("ERR_DM_QUERY_FAILED");
        }
        return bSuccess;
    }

    /// <summary>
    /// Appends the unit IDs of the site, taken from conn.Cache, to the caller's list without
    /// clearing it first, so any entries already in the list are kept ahead of the new ones.
    /// </summary>
    private  bool GetUnitsOnSiteID(IDatabaseTransaction trans, SiteID siteID,ref List<UnitID> arrUnitIDs)
    {
        try
        {
            foreach(UnitDef unit in conn.Cache.GetUnitsBySiteID(trans, siteID )) {
                arrUnitIDs.Add(unit.id);
            }

            return true;

        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            return false;
        }
    }


    /// <summary>
    /// Renames the primary device of every unit on the site. The first unit that has no sys proc of
    /// type 8 or 11 stops the loop with false, even if earlier units were already renamed within
    /// the transaction. Units whose sys proc has no primary device row are skipped without error.
    /// </summary>
    public bool SetPrimaryDeviceNameOnSiteID(IDatabaseTransaction trans, SiteID nSiteID, String strDeviceName, bool logError)
    {
        bool bSuccess = false;

        try
        {
            List<UnitID> arrUnitIDs = new   List<UnitID>();
            CPrimaryDeviceDataEx cPrimDevData = new CPrimaryDeviceDataEx();
            if (!(GetUnitsOnSiteID(trans,nSiteID,ref arrUnitIDs)))
            {
                return false;
            }
            SysProcID nSysProcID;
            foreach (UnitID nUnitID in arrUnitIDs )
            {
                if (!GetSysProcIDOnUnitID(trans, nUnitID, out nSysProcID, logError))
                {
                    return false;
                }
                // The helper above already returns false for a zero ID, so this only guards
                // against negative values.
                if ((nSysProcID > 0))
                {
                    if (GetPrimaryDeviceOnSysProcID(trans, nSysProcID, ref cPrimDevData, true))
                    {

                        //strip off the unit or device name and replace it with the new name
                        //g 238     default device  DEV 238 : DOWNSTRM_MAIN.GSAE
                        //g NVG_2                   NVG_2 : DOWNSTRM_MAIN.GSAE
                        //a standard evt Unit 53: 1= 2 devices
                        //a 132     0371.001 : SL01_Sump_pump
                        //a 132     0371.002 : SL03_High_Level.SBEB
                        //a 132     0371.003 : Q01_Fan_Run

                        var strNew = cPrimDevData.m_strPrimaryDeviceName;
                        // Keeps the text from the colon onward and swaps in the new name before
                        // it. Example: the stored name "OLD : TAIL" has offset 4, and 4 + 2 = 6 <
                        // 10, so the new name X gives "X: TAIL". A name without a colon, or with
                        // fewer than two characters after it (for example "OLD :"), is replaced
                        // entirely by X.
                        int offset = strNew.IndexOf(":");
                        if (offset == -1 || (offset + 2) >= strNew.Length)
                            strNew = strDeviceName;
                        else
                            strNew = strDeviceName + strNew.Substring(offset);

						// The cache is reset before the UPDATE; the read above has already taken
						// its data from the cache.
						conn.Cache.Invalidate_tblPrimaryDevices();
                        // The name is sent as a parameter rather than spliced into the SQL text,
                        // so quotes in it need no escaping. A null name is stored as an empty
                        // string.
                        string nameParam = conn.FormatParameter("nameParam");
                        ISQLCommand cmd = conn.CreateSQLCommand("UPDATE tblPrimaryDevices " +
                                                            "SET sPrimaryDeviceName" + '\t' +
                                                            "= " + nameParam +
                                                            " WHERE uilSysProcID = " + nSysProcID);
                        cmd.AddString(nameParam, strNew ?? String.Empty);
                        // Only a negative row count counts as failure. Zero updated rows still
                        // sets bSuccess for this unit.
                        if (cmd.ExecuteNonQuery(trans) < 0)
                        {
                            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                            Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                        }
                        else
                        {
                            bSuccess = true;
                        }
                    }
                }
            }
            // The result is true when at least one unit's row was updated. Otherwise the not-found
            // code is stored, even when the loop ran over no units at all.
            if (bSuccess) return true;
            m_eError = ENUM_ERR_EX.ERR_DM_PRIMARY_DEVICE_NOT_FOUND;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return false;
    }

    /// <summary>
    /// Renames the single unit's primary device, but unlike the site version it keeps the part up
    /// to and including the colon and the character after it, and replaces the tail.
    /// </summary>
    public bool SetPrimaryDeviceNameOnUnitID(IDatabaseTransaction trans, UnitID unitID, String strDeviceName, bool logError)
    {
        bool bSuccess = false;

        try
        {
            CPrimaryDeviceDataEx cPrimDevData = new CPrimaryDeviceDataEx();
            
            SysProcID nSysProcID;
            if (!GetSysProcIDOnUnitID(trans, unitID, out nSysProcID, logError))
            {
                return false;
            }
            if ((nSysProcID > 0))
            {
                if (GetPrimaryDeviceOnSysProcID(trans, nSysProcID, ref cPrimDevData, true))
                {
                    //strip off the unit or device name and replace it with the new name
                    //g 238     default device  DEV 238 : DOWNSTRM_MAIN.GSAE
                    //g NVG_2                   NVG_2 : DOWNSTRM_MAIN.GSAE
                    //a standard evt Unit 53: 1= 2 devices
                    //a 132     0371.001 : SL01_Sump_pump
                    //a 132     0371.002 : SL03_High_Level.SBEB
                    //a 132     0371.003 : Q01_Fan_Run

                    var strNew = cPrimDevData.m_strPrimaryDeviceName;
                    // Example: for "OLD : TAIL", offset is 4 and Substring(0, 6) is "OLD : ", so
                    // the new name X gives "OLD : X". The same fallback to the bare new name
                    // applies when there is no colon or no text after ": ".
                    int offset = strNew.IndexOf(":");
                    if (offset == -1 || (offset + 2) >= strNew.Length)
                        strNew = strDeviceName;
                    else
                        strNew = strNew.Substring(0, offset + 2) + strDeviceName;

                    conn.Cache.Invalidate_tblPrimaryDevices();
                    string nameParam = conn.FormatParameter("nameParam");
                    ISQLCommand cmd = conn.CreateSQLCommand("UPDATE tblPrimaryDevices " +
                                                        "SET sPrimaryDeviceName" + '\t' +
                                                        "= " + nameParam +
                                                        " WHERE uilSysProcID = " + nSysProcID);
                    cmd.AddString(nameParam, strNew ?? String.Empty);
                    if (cmd.ExecuteNonQuery(trans) < 0)
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                        Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                    }
                    else
                    {
                        bSuccess = true;
                    }
                }
            }
            if (bSuccess) return true;
            // This is reached both when the unit has no primary device row and when the UPDATE
            // returned a negative count, so the specific find-failed code set above is overwritten
            // here.
            m_eError = ENUM_ERR_EX.ERR_DM_PRIMARY_DEVICE_NOT_FOUND;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return false;
    }

    /// <summary>
    /// Removes the primary device on this sys proc together with all its data point sets. When no
    /// device is found, nothing is deleted and the method still returns true.
    /// </summary>
    public bool DeletePrimaryDevice(IDatabaseTransaction trans, SysProcID nSysProcID)
    {
        bool bSuccess = true;

        try
        {
            PrimaryDeviceID nPrimaryDeviceID = new PrimaryDeviceID(0);
            if (GetPrimaryDeviceIDOnSysProcID(trans, nSysProcID, ref nPrimaryDeviceID))
            {
                // The sets are removed first and are keyed by uilPrimaryDeviceID, so the ID has to
                // be read before the device row goes. The boolean result of the delete is not
                // checked.
                DeleteDataPointsSet(trans, nPrimaryDeviceID);

				conn.Cache.Invalidate_tblPrimaryDevices();
				// Deletes every row carrying this sys proc ID, not only the one whose ID was read
				// above.
				conn.CreateSQLCommand("DELETE FROM tblPrimaryDevices WHERE uilSysProcID = " + nSysProcID).ExecuteNonQuery(trans);
                bSuccess = true;
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            bSuccess = false;
        }
        return bSuccess;
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are compiled in only when the
    /// symbol Debug is defined. It counts the remaining rows for the sys proc and turns bSuccess
    /// false if any are left.
    /// </summary>
    [Conditional("Debug")] 
    // ReSharper disable once UnusedParameter.Local
    void DebugVerifyNoPrimaryDevice(IDatabaseTransaction trans, IDatabaseConnection conn, SysProcID nSysProcID, ref bool bSuccess)
    {
        if (Convert.ToInt32(conn.CreateSQLCommand("SELECT COUNT(*) FROM tblPrimaryDevices WHERE uilSysProcID = " + nSysProcID).ExecuteScalar(trans)) != 0)
        {
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            Logger.LogError("ERR_DM_QUERY_FAILED");
            bSuccess = false;
        }
    }

    public bool CreateNamedPrimaryDevice(IDatabaseTransaction trans,ref  PrimaryDeviceID nPrimaryDeviceID)
    {
        bool bSuccess = true;
        // Preset to 0, which the check below treats as failure.
        nPrimaryDeviceID = new PrimaryDeviceID(0);

        try
        {
			conn.Cache.Invalidate_tblPrimaryDevices();
            // Named devices are marked by uilSysProcID 0. The other Named methods and
            // GetAllNamedPrimaryDevices all select on that value, so it must stay 0 for the row to
            // be found again.
            IIdentityCommand cmd = conn.CreateIdentityCommand("INSERT INTO tblPrimaryDevices " +
                    "( %uilPrimaryDeviceID%, uilSysProcID, " +
                    "sPrimaryDeviceName ) " +
                    "VALUES ( %%, 0, 'dummy')");
            nPrimaryDeviceID = new PrimaryDeviceID(Convert.ToInt64(cmd.Execute(trans)));
            bSuccess =  true;
            // A non-positive ID returned by the identity insert counts as a failed insert, even
            // though no exception was thrown.
            if (nPrimaryDeviceID <= 0)
            {
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
                Logger.LogError("ERR_DM_QUERY_FAILED");
                bSuccess = false;
            }

        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
            bSuccess = false;
        }
        return bSuccess;
    }

    /// <summary>
    /// The extra uilSysProcID = 0 condition means a device ID that belongs to a sys proc row is
    /// left untouched. Success is reported whether or not a row was deleted.
    /// </summary>
    public bool DeleteNamedPrimaryDevice(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID)
    {
        bool bSuccess = true;

        try
        {
			conn.Cache.Invalidate_tblPrimaryDevices();
			conn.CreateSQLCommand("DELETE FROM tblPrimaryDevices WHERE uilPrimaryDeviceID = " + nPrimaryDeviceID +
                    " and " +
                    "      uilSysProcID = 0").ExecuteNonQuery(trans);
            bSuccess = true;

        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            bSuccess = false;
        }
        return bSuccess;
    }
    // the following function is perfromed only in debug mode
    [Conditional("Debug")] 
    // ReSharper disable once UnusedParameter.Local
    void DebugVerifyNoNamedPrimaryDevice(IDatabaseTransaction trans, IDatabaseConnection conn, PrimaryDeviceID nPrimaryDeviceID, ref bool bSuccess)
    {
        // Debug-only check that the named device row is gone after a delete; any remaining row
        // sets the find-failed code and clears bSuccess.
        if (Convert.ToInt32(conn.CreateSQLCommand("SELECT COUNT(*) FROM tblPrimaryDevices WHERE uilPrimaryDeviceID = " + nPrimaryDeviceID +
                " and uilSysProcID = 0").ExecuteScalar(trans)) != 0)
        {
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            Logger.LogError("ERR_DM_QUERY_FAILED");
            bSuccess = false;
        }

    }

    /// <summary>
    /// Finds a sys proc of type code 8 or 11 on the unit. When several rows match, ExecuteScalar
    /// returns the first, and which one that is depends on the database's row order.
    /// </summary>
    private bool GetSysProcIDOnUnitID(IDatabaseTransaction trans, UnitID unitID, out SysProcID nSysProcID, bool logError)
    {
        bool bSuccess = false;
        nSysProcID = new SysProcID(0);

        try
        {
            var cmd = conn.CreateSQLCommand("SELECT uilSysProcID " +
                                                        "FROM   tblSysProcs " +
                                                        "WHERE  UnitID = " + unitID +
                                                        " and       (eSysProcType = " + ((short)8).ToString() +
                                                        " or        eSysProcType = " + ((short)11).ToString() + ")");
            // ExecuteScalar returns null when no row matches, and Convert.ToInt64(null) is 0, so
            // "not found" arrives here as ID 0.
            nSysProcID = new SysProcID(Convert.ToInt64(cmd.ExecuteScalar(trans)));

            if (nSysProcID == 0)
            {
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                // logError only silences logging. m_eError is set in both failure paths either
                // way.
                if (logError)
                {
                    Logger.LogError("ERR_DM_QUERY_FAILED");
                }
                return false;
            }
            bSuccess = true;
        }
        catch (Exception ex)
        {
            if (logError)
            {
                Logger.LogError(ex);
            }
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return bSuccess;
    }

    /// <summary>
    /// Joins Devices to tblSysProcs through the unit and accepts only type code 11. A unit whose
    /// sys proc has type 8 is found by GetSysProcIDOnUnitID but not here.
    /// </summary>
    private bool GetSysProcIDOnDeviceID(IDatabaseTransaction trans, DeviceID nID, out SysProcID nSysProcID)
    {
        bool bSuccess = false;
        nSysProcID = new SysProcID(0);

        try
        {
            var cmd = conn.CreateSQLCommand("SELECT uilSysProcID " +
                                                        "FROM   Devices D, tblSysProcs P " +
                                                        "WHERE  D.ID = " + nID +
                                                        " and       D.UnitID = P.UnitID " +
                                                        " and       P.eSysProcType = " + ((short)11).ToString());
            nSysProcID = new SysProcID(Convert.ToInt64(cmd.ExecuteScalar(trans)));

            // Zero, coming from a missing row, and negative IDs both count as not found. The
            // device ID is logged so the failing lookup can be traced.
            if (nSysProcID <= 0)
            {
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                Logger.LogError("ERR_DM_QUERY_FAILED for DeviceID " + nID);
                return false;
            }
            bSuccess = true;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return bSuccess;
    }

    /// <summary>
    /// Two-step lookup: device to sys proc, then the cached primary device on that sys proc.
    /// Reporting of a missing device is always switched on.
    /// </summary>
    public bool GetPrimaryDeviceOnDeviceID(IDatabaseTransaction trans, DeviceID nID,ref CPrimaryDeviceDataEx cPrimDevData )
    {
        bool bSuccess = false;

        try
        {
            SysProcID nSysProcID;
            if (!GetSysProcIDOnDeviceID(trans, nID, out nSysProcID))
            {
                return false;
            }
            return GetPrimaryDeviceOnSysProcID(trans, nSysProcID, ref cPrimDevData, true);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return bSuccess;
    }

    /// <summary>
    /// Returns the first cached device for the sys proc and replaces the caller's object reference
    /// with it. An empty list returns false without setting m_eError. missingPrimDevIsError only
    /// controls logging and the error code when the cache lookup throws.
    /// </summary>
    public bool GetPrimaryDeviceOnSysProcID(IDatabaseTransaction trans, SysProcID nSysProcID,ref CPrimaryDeviceDataEx cPrimDevData, bool missingPrimDevIsError)
    {
        try
        {
            List<CPrimaryDeviceDataEx> devices = conn.Cache.GetPrimaryDeviceBySysProcID(trans, nSysProcID);
            if(devices.Count == 0) {
                return false;
            }

            cPrimDevData = devices[0];
            return true;
        }
        catch (Exception ex)
        {
            if(missingPrimDevIsError) {
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_PRIMARY_DEVICE_NOT_FOUND;
                Logger.LogError("ERR_DM_PRIMARY_DEVICE_NOT_FOUND");
            }
            return false;
        }
    }

	/// <summary>
	/// Copies one tblPrimaryDevices row into the given object field by field. The object must
	/// already exist, because only its fields are assigned. A DBNull in any column makes the
	/// Convert call throw, which the caller's catch then handles.
	/// </summary>
	private static void FillCPrimaryDeviceDataEx(IDataReader reader, ref CPrimaryDeviceDataEx cPrimDevData)
	{
		cPrimDevData.m_dBottomWidth		  = Convert.ToDouble(reader["dBottomWidth"]);
		cPrimDevData.m_dCoeff1			  = Convert.ToDouble(reader["dCoefficient1"]);
		cPrimDevData.m_dCoeff2			  = Convert.ToDouble(reader["dCoefficient2"]);
		cPrimDevData.m_dCrestLength		  = Convert.ToDouble(reader["dCrestLength"]);
		cPrimDevData.m_dDiameter			  = Convert.ToDouble(reader["dDiameter"]);
		cPrimDevData.m_dMaxFlowRate		   = Convert.ToDouble(reader["dMaximumFlowCFS"]);
		cPrimDevData.m_dMaxLevel			  = Convert.ToDouble(reader["dMaximumHead"]);
		cPrimDevData.m_dPercentRoughness  = Convert.ToDouble(reader["dPercentRoughness"]);
		cPrimDevData.m_dPercentSlope		 = Convert.ToDouble(reader["dPercentSlope"]);
		cPrimDevData.m_dPower1			   = Convert.ToDouble(reader["dPower1"]);
		cPrimDevData.m_dPower2			   = Convert.ToDouble(reader["dPower2"]);
		cPrimDevData.m_dSiltLevel		  = Convert.ToDouble(reader["dSiltLevel"]);
		cPrimDevData.m_dTopWidth			  = Convert.ToDouble(reader["dTopWidth"]);
		cPrimDevData.m_dWidth			 = Convert.ToDouble(reader["dWidth"]);
		// Unit and type enums are stored as small integers and are cast back from Int16, the
		// inverse of the (short) casts in ExecutePrimaryDeviceUpdateSQLCommand.
		cPrimDevData.m_eConductivityUnits = (ENUM_CONDUCTIVITY_UNITS_EX)Convert.ToInt16(reader["eConductivityUnits"]);
		cPrimDevData.m_eDissolvedOxygenUnits = (ENUM_DISSOLVED_OXYGEN_UNITS_EX)Convert.ToInt16(reader["eDissolvedOUnits"]);
		cPrimDevData.m_eFlowUnits		 = (ENUM_FLOW_UNITS_EX)Convert.ToInt16(reader["eFlowUnits"]);
		cPrimDevData.m_eLevelUnits		= (ENUM_LEVEL_UNITS_EX)Convert.ToInt16(reader["eLevelUnits"]);
		cPrimDevData.m_ePrimaryDevice	 = (ENUM_PRIMARY_DEVICE_EX)Convert.ToInt16(reader["ePrimaryDevice"]);
		cPrimDevData.m_eRainfallUnits	= (ENUM_RAINFALL_UNITS_EX)Convert.ToInt16(reader["eRainfallUnits"]);
		cPrimDevData.m_eTemperatureUnits = (ENUM_TEMPERATURE_UNITS_EX)Convert.ToInt16(reader["eTemperatureUnits"]);
		cPrimDevData.m_eUserEqFlowUnits  = (ENUM_FLOW_UNITS_EX)Convert.ToInt16(reader["eUserEqFlowUnits"]);
		cPrimDevData.m_eUserEqLevelUnits = (ENUM_LEVEL_UNITS_EX)Convert.ToInt16(reader["eUserEqLevelUnits"]);
		cPrimDevData.m_eVelocityUnits	 = (ENUM_VELOCITY_UNITS_EX)Convert.ToInt16(reader["eVelocityUnits"]);
		cPrimDevData.m_eVolumeUnits	   = (ENUM_VOLUME_UNITS_EX)Convert.ToInt16(reader["eVolumeUnits"]);
		cPrimDevData.m_nPrimaryDeviceID  = new PrimaryDeviceID(Convert.ToInt64(reader["uilPrimaryDeviceID"]));
		cPrimDevData.m_nPrimaryDeviceSize = Convert.ToInt32(reader["ePrimaryDeviceSize"]);
		cPrimDevData.m_nPrimaryDeviceType = Convert.ToInt32(reader["ePrimaryDeviceType"]);
		cPrimDevData.m_nSysProcID		  = new SysProcID(Convert.ToInt64(reader["uilSysProcID"]));
		cPrimDevData.m_strPrimaryDeviceName  = Convert.ToString(reader["sPrimaryDeviceName"]);
		cPrimDevData.m_bDataPointSetFlag	= Convert.ToBoolean(reader["bDataPointSetFlag"]);
		cPrimDevData.m_sDataPointSetNumber   = Convert.ToInt16(reader["uiwDataPointSetNumber"]);
	}

	/// <summary>
	/// Overwrites every stored field of the device's primary device, found through its type-11 sys
	/// proc, with the values in cPrimDevData, including the name and the data point set fields.
	/// </summary>
	public bool SetPrimaryDeviceOnDeviceID(IDatabaseTransaction trans, DeviceID nID, CPrimaryDeviceDataEx cPrimDevData)
	{
		bool bSuccess = false;
		try
		{
			SysProcID nSysProcID;
            if (!GetSysProcIDOnDeviceID(trans, nID, out nSysProcID))
			{
				return false;
			}
			if ((nSysProcID > 0))
			{
				string strWhere = " WHERE ( uilSysProcID = " + nSysProcID + " ) ";   
				int nRetVal = ExecutePrimaryDeviceUpdateSQLCommand(trans, conn, strWhere, cPrimDevData);
				// A count of zero already fails here, so zero updated rows means that no primary
				// device row exists for the sys proc.
				if ((nRetVal <= 0))
				{
					m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
					Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
				}
				else
				{
					if ((nRetVal == 0))
					{
						m_eError = ENUM_ERR_EX.ERR_DM_PRIMARY_DEVICE_NOT_FOUND;
						Logger.LogError("ERR_DM_PRIMARY_DEVICE_NOT_FOUND ");
					}
					else
					{
						bSuccess = true;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			bSuccess = false;
		}
		return bSuccess;
	}

	/// <summary>
	/// Same update as SetPrimaryDeviceOnDeviceID, but keyed directly by the sys proc. A
	/// non-positive ID skips the update and returns false without setting m_eError.
	/// </summary>
	public bool SetPrimaryDeviceOnSysProcID(IDatabaseTransaction trans, SysProcID nSysProcID, CPrimaryDeviceDataEx cPrimDevData)
	{
		bool bSuccess = false;

		try
		{
			if ((nSysProcID > 0))
			{
				string strWhere = " WHERE ( uilSysProcID = " + nSysProcID + " ) "; 
				int nRetVal = ExecutePrimaryDeviceUpdateSQLCommand(trans, conn, strWhere, cPrimDevData);
				if ((nRetVal <= 0))
				{
					m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
					Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
				}
				else
				{
					if ((nRetVal == 0))
					{
						m_eError = ENUM_ERR_EX.ERR_DM_PRIMARY_DEVICE_NOT_FOUND;
						Logger.LogError("ERR_DM_PRIMARY_DEVICE_NOT_FOUND");
					}
					else
					{
						bSuccess = true;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			bSuccess = false;
		}
		return bSuccess;
	}

    /// <summary>
    /// Builds one UPDATE that sets every column that FillCPrimaryDeviceDataEx reads, except the ID
    /// and sys proc columns, and then appends the caller's WHERE clause. It returns the number of
    /// affected rows. The cache is reset first because this runs for both sys proc rows and named
    /// rows.
    /// </summary>
    static protected int ExecutePrimaryDeviceUpdateSQLCommand(IDatabaseTransaction trans, IDatabaseConnection conn, string where, CPrimaryDeviceDataEx cPrimDevData)
    {
		conn.Cache.Invalidate_tblPrimaryDevices();
        string nameParam = conn.FormatParameter("nameParam");

        // The SET list ends with the data point set number and no trailing space, so the caller's
        // where string has to begin with a space. Doubles go through conn.FormatDouble, enums are
        // written as their short values, and the flag is written as 1 or 0.
        var cmd = conn.CreateSQLCommand(String.Concat("UPDATE tblPrimaryDevices ",
					"SET dBottomWidth = ", conn.FormatDouble(cPrimDevData.m_dBottomWidth), ", dCoefficient1 = ", conn.FormatDouble(cPrimDevData.m_dCoeff1), ", dCoefficient2 = ", conn.FormatDouble(cPrimDevData.m_dCoeff2), ", ",
					"dCrestLength = ", conn.FormatDouble(cPrimDevData.m_dCrestLength), ", ",
					"dDiameter = ", conn.FormatDouble(cPrimDevData.m_dDiameter), ", ",
					"dMaximumFlowCFS = ", conn.FormatDouble(cPrimDevData.m_dMaxFlowRate), ", ",
					"dMaximumHead = ", conn.FormatDouble(cPrimDevData.m_dMaxLevel), ", ",
					"dPercentRoughness = ", conn.FormatDouble(cPrimDevData.m_dPercentRoughness), ", ",
					"dPercentSlope = ", conn.FormatDouble(cPrimDevData.m_dPercentSlope), ", ",
					"dPower1 = ", conn.FormatDouble(cPrimDevData.m_dPower1), ", ",
					"dPower2 = ", conn.FormatDouble(cPrimDevData.m_dPower2), ", ",
					"dSiltLevel = ", conn.FormatDouble(cPrimDevData.m_dSiltLevel), ", ",
					"dTopWidth = ", conn.FormatDouble(cPrimDevData.m_dTopWidth), ", ",
					"dWidth = ", conn.FormatDouble(cPrimDevData.m_dWidth), ", ",
					"eConductivityUnits = ", ((short)cPrimDevData.m_eConductivityUnits).ToString(), ", ",
					"eDissolvedOUnits = ", ((short)cPrimDevData.m_eDissolvedOxygenUnits).ToString(), ", ",
					"eFlowUnits = ", ((short)cPrimDevData.m_eFlowUnits).ToString(), ", ",
					"eLevelUnits = ", ((short)cPrimDevData.m_eLevelUnits).ToString(), ", ",
					"ePrimaryDevice = ", ((short)cPrimDevData.m_ePrimaryDevice).ToString(), ", ",
					"eRainfallUnits = ", ((short)cPrimDevData.m_eRainfallUnits).ToString(), ", ",
					"eTemperatureUnits = ", ((short)cPrimDevData.m_eTemperatureUnits).ToString(), ", ",
					"eUserEqFlowUnits = ", ((short)cPrimDevData.m_eUserEqFlowUnits).ToString(), ", ",
					"eUserEqLevelUnits = ", ((short)cPrimDevData.m_eUserEqLevelUnits).ToString(), ", ",
					"eVelocityUnits = ", ((short)cPrimDevData.m_eVelocityUnits).ToString(), ", ",
					"eVolumeUnits = ", ((short)cPrimDevData.m_eVolumeUnits).ToString(), ", ",
					"ePrimaryDeviceSize = ", cPrimDevData.m_nPrimaryDeviceSize.ToString(), ", ",
					"ePrimaryDeviceType = ", cPrimDevData.m_nPrimaryDeviceType.ToString(), ", ",
					"sPrimaryDeviceName = ", nameParam, ", ",
					"bDataPointSetFlag = ", (cPrimDevData.m_bDataPointSetFlag ? 1 : 0), ", ",
					"uiwDataPointSetNumber = ", cPrimDevData.m_sDataPointSetNumber.ToString(),
					where));
		// Unlike the name updates above, a null name is passed on here without being replaced by
		// an empty string.
		cmd.AddString(nameParam, cPrimDevData.m_strPrimaryDeviceName);
		return Convert.ToInt32(cmd.ExecuteNonQuery(trans));
    }

	/// <summary>
	/// True only when the device's unit has a type-11 sys proc and the cache holds at least one
	/// primary device for it. A false result does not show which of the two lookups failed.
	/// </summary>
	public bool HasPrimaryDeviceOnDeviceID(IDatabaseTransaction trans, DeviceID nID)
	{
		bool bSuccess = false;
		try
		{
			SysProcID nSysProcID;
            if (!GetSysProcIDOnDeviceID(trans, nID, out nSysProcID))
			{
				return false;
			}
			return HasPrimaryDeviceOnSysProcID(trans, nSysProcID);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
		}
		return bSuccess;
	}

	/// <summary>
	/// A KeyNotFoundException from the cache is treated as "no device": it sets the error code but
	/// is not logged, while any other exception is logged.
	/// </summary>
	public bool HasPrimaryDeviceOnSysProcID(IDatabaseTransaction trans, SysProcID nSysProcID)
	{
		try
		{
			return conn.Cache.GetPrimaryDeviceBySysProcID(trans, nSysProcID).Count > 0;
		}
		catch(KeyNotFoundException)
		{
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			return false;
		}
		catch(Exception ex)
		{
			Logger.LogError(ex);
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			return false;
		}
	}

	/// <summary>
	/// Resolves the device to its sys proc and returns the first cached primary device ID for it.
	/// nPrimaryDeviceID is left unchanged when false is returned.
	/// </summary>
	public bool GetPrimaryDeviceIDOnDeviceID(IDatabaseTransaction trans, DeviceID nID, ref PrimaryDeviceID nPrimaryDeviceID)
	{
        
		try
		{
			SysProcID nSysProcID;
            if (!GetSysProcIDOnDeviceID(trans, nID, out nSysProcID))
			{
				return false;
			}
            return GetPrimaryDeviceIDOnSysProcID(trans, nSysProcID, ref nPrimaryDeviceID);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			return false;
		}
	}

    public bool GetPrimaryDeviceIDOnSysProcID(IDatabaseTransaction trans, SysProcID nSysProcID, ref PrimaryDeviceID nPrimaryDeviceID)
    {
        try
        {
            if (conn.Cache.GetPrimaryDeviceBySysProcID(trans, nSysProcID).Count == 0)
            {
                return false;
            }

            // The cache is queried a second time, and element 0 is taken, matching
            // GetPrimaryDeviceOnSysProcID.
            nPrimaryDeviceID = conn.Cache.GetPrimaryDeviceBySysProcID(trans, nSysProcID)[0].m_nPrimaryDeviceID;
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            return false;
        }
    }
    
	/// <summary>
	/// Takes the device from the cache by its own ID and does not check that uilSysProcID is 0, so
	/// it also returns sys proc devices. A missing ID surfaces only as an exception from the cache.
	/// </summary>
	public bool GetNamedPrimaryDeviceOnPrimaryDeviceID(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID,ref CPrimaryDeviceDataEx cPrimDevData)
	{
		try
		{
			cPrimDevData = conn.Cache.GetPrimaryDeviceByPrimaryDeviceID(trans, nPrimaryDeviceID);
			return true;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			return false;
		}
	}

    /// <summary>
    /// Matches on the exact stored name and reads the database directly rather than the cache. Only
    /// the first returned row is used when several share the name, and uilSysProcID is not checked.
    /// </summary>
    public bool GetNamedPrimaryDeviceOnName(IDatabaseTransaction trans, String strPrimaryDeviceName,ref CPrimaryDeviceDataEx cPrimDevData)
    {
        bool bSuccess = false;

        try
        {
            string nameParam = conn.FormatParameter("nameParam");
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM tblPrimaryDevices " +
                    "WHERE sPrimaryDeviceName = " + nameParam);
            cmd.AddString(nameParam, strPrimaryDeviceName ?? String.Empty);
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                if (reader.Read())
                {
                    // cPrimDevData has to be a non-null instance here, since the Fill method
                    // assigns its fields rather than creating a new object.
                    FillCPrimaryDeviceDataEx(reader, ref cPrimDevData);
                    bSuccess = true;
                }
                else
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_PRIMARY_DEVICE_NOT_FOUND;
                    Logger.LogError("ERR_DM_PRIMARY_DEVICE_NOT_FOUND for primary device '" + strPrimaryDeviceName + "'");
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return bSuccess;
    }

	/// <summary>
	/// Same full-row update as the sys proc variants, restricted to named rows (uilSysProcID 0), so
	/// a sys proc device ID matches nothing and returns false.
	/// </summary>
	public bool SetNamedPrimaryDevice(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID,CPrimaryDeviceDataEx cPrimDevData)
	{
		bool bSuccess = false;

		try
		{
			string strWhere = " WHERE ( uilPrimaryDeviceID = " + nPrimaryDeviceID + " and uilSysProcID = 0 )";
			int nRetVal =  ExecutePrimaryDeviceUpdateSQLCommand(trans, conn, strWhere, cPrimDevData);
			if ((nRetVal <= 0))
			{
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
				Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
			}
			else
			{
				if ((nRetVal == 0))
				{
					m_eError = ENUM_ERR_EX.ERR_DM_PRIMARY_DEVICE_NOT_FOUND;
					Logger.LogError("ERR_DM_PRIMARY_DEVICE_NOT_FOUND");
				}
				else
				{
					bSuccess = true;
				}
			}
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			bSuccess = false;
		}
		return bSuccess;
	}

    /// <summary>
    /// Collects the IDs of all rows with uilSysProcID 0. The count and array on the result are
    /// filled only when at least one row was read, so otherwise they keep whatever values a new
    /// CNamedPrimaryDeviceIDsArray starts with.
    /// </summary>
    public CNamedPrimaryDeviceIDsArray GetAllNamedPrimaryDevices(IDatabaseTransaction trans,ref  bool bSuccess)
    {
        bSuccess = true;
        CNamedPrimaryDeviceIDsArray cNamedPrimaryDeviceIDs = new CNamedPrimaryDeviceIDsArray();

        try
        {
            List<PrimaryDeviceID> arrNamedPrimaryDeviceIDs = new List<PrimaryDeviceID>();
   

            // No named device leaves bSuccess false and the array empty. Callers cannot tell that
            // case from a query error without calling GetError.
            using (IDataReader reader = conn.CreateSQLCommand("SELECT uilPrimaryDeviceID " +
                    "FROM   tblPrimaryDevices " +
                    "WHERE  uilSysProcID = 0").ExecuteReader(trans))
            {
                // Set false only once the query has run, so each row read flips it back to true.
                bSuccess = false;
                while (reader.Read())
                {
                    arrNamedPrimaryDeviceIDs.Add(new PrimaryDeviceID(Convert.ToInt64(reader["uilPrimaryDeviceID"])));
                    bSuccess = true;
                }
            }

            if (bSuccess)
            {
                cNamedPrimaryDeviceIDs.m_nCount = arrNamedPrimaryDeviceIDs.Count;
                cNamedPrimaryDeviceIDs.m_nArrNamedPrimaryDevices = arrNamedPrimaryDeviceIDs.ToArray();
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            bSuccess = false;
            cNamedPrimaryDeviceIDs.m_nCount = 0;
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return cNamedPrimaryDeviceIDs;
    }

    /// <summary>
    /// Reads the flag straight from the table, bypassing the cache. No matching row gives a null
    /// scalar and a false result, and bDataPointSetFlag is left unchanged in that case.
    /// </summary>
    public bool GetPrimaryDeviceDataPointSetFlag(IDatabaseTransaction trans,PrimaryDeviceID nPrimaryDeviceID, ref bool bDataPointSetFlag)
    {
        bool bSuccess = false;

        try
        {
            
            object cmdValue = conn.CreateSQLCommand("SELECT bDataPointSetFlag " +
                    "FROM   tblPrimaryDevices " +
                    "WHERE  uilPrimaryDeviceID = " + nPrimaryDeviceID).ExecuteScalar(trans);
            if (cmdValue != null)
            {
                bDataPointSetFlag = Convert.ToBoolean(cmdValue);
                bSuccess = true;
            }
            else
            {
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                Logger.LogError("ERR_DM_QUERY_FAILED");
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return bSuccess;
    }

    /// <summary>
    /// Writes the flag as 1 or 0. An ID with no row updates zero rows and still returns true,
    /// because only a negative count is treated as an error.
    /// </summary>
    public bool SetPrimaryDeviceDataPointSetFlag(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID, bool bDataPointSetFlag)
    {
        bool bSuccess = false;

        try
        {
			conn.Cache.Invalidate_tblPrimaryDevices();
			int nRetVal =   Convert.ToInt32(conn.CreateSQLCommand("UPDATE tblPrimaryDevices " +
                    "SET bDataPointSetFlag = " +
                        (bDataPointSetFlag ? 1:0).ToString() +
                    " WHERE uilPrimaryDeviceID = " + nPrimaryDeviceID).ExecuteNonQuery(trans));

            if (nRetVal < 0)
            {
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
            }
            else
            {
                bSuccess = true;
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return bSuccess;
    }

	/// <summary>
	/// Same pattern as the flag getter. The stored value is converted to short, so a value above
	/// 32767 would make Convert.ToInt16 throw and go to the catch.
	/// </summary>
	public bool GetPrimaryDeviceDataPointSetNumber(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID, ref short sDataPointSetNumber)
	{
		bool bSuccess = false;
		try
		{
			object cmdValue = conn.CreateSQLCommand("SELECT uiwDataPointSetNumber " +
					"FROM   tblPrimaryDevices " +
					"WHERE  uilPrimaryDeviceID = " + nPrimaryDeviceID).ExecuteScalar(trans);
            if (cmdValue != null)
            {
                sDataPointSetNumber = Convert.ToInt16(cmdValue);
                bSuccess = true;
            }
            else
            {
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                Logger.LogError("ERR_DM_QUERY_FAILED");
            }
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
			m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
		}
		return bSuccess;
	}

    /// <summary>
    /// Zero updated rows again counts as success. No range check is made here, unlike
    /// SetDataPointsSet, which limits set numbers to 0 through 3.
    /// </summary>
    public bool SetPrimaryDeviceDataPointSetNumber(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID, short sDataPointSetNumber)
    {
        bool bSuccess = false;

        try
        {
			conn.Cache.Invalidate_tblPrimaryDevices();
			int nRetVal =   Convert.ToInt32(conn.CreateSQLCommand("UPDATE tblPrimaryDevices " +
                    "SET uiwDataPointSetNumber = " + sDataPointSetNumber.ToString() +
                    " WHERE uilPrimaryDeviceID = " + nPrimaryDeviceID).ExecuteNonQuery(trans));
            if (nRetVal < 0)
            {
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
            }
            else
            {
                bSuccess = true;
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
        }
        return bSuccess;
    }

    /// <summary>
    /// Lists the set numbers stored for the device and loads each set in full. Sets whose load
    /// fails are left out of the list without a failure result, though m_eError records the last
    /// failure.
    /// </summary>
    public List<CDataPointsSetEx> GetAllDataPointsSets(IDatabaseTransaction trans, PrimaryDeviceID id)
    {
        ISQLCommand cmd = conn.CreateSQLCommand(@"SELECT uiwDataPointsSetNumber FROM tblDataPointsSets WHERE uilPrimaryDeviceID = " + id.ToString());

        List<Int16> sets = new List<Int16>();
        // The set numbers are collected first and this reader is disposed before GetDataPointsSet
        // opens its own readers, so no two readers are open on the connection at once.
        using(IDataReader reader = cmd.ExecuteReader(trans))
            while(reader.Read())
                sets.Add(Convert.ToInt16(reader["uiwDataPointsSetNumber"]));

        List<CDataPointsSetEx> ret = new List<CDataPointsSetEx>();
        foreach(Int16 i in sets) {
            CDataPointsSetEx pointsSet = new CDataPointsSetEx();
            pointsSet.m_nPrimaryDeviceID = id;
            pointsSet.m_sDataPointsSetNumber = i;
            if(GetDataPointsSet(trans, ref pointsSet))
                ret.Add(pointsSet);
        }

        return ret;
    }

	/// <summary>
	/// Fills the given object from the header row found by device ID and set number, then from its
	/// point rows. The caller sets those two key fields beforehand.
	/// </summary>
	public bool GetDataPointsSet(IDatabaseTransaction trans, ref CDataPointsSetEx cDataPointsSet)
    {
        try
        {
            int nDataPointsSetNo = 0;

            using (IDataReader reader = conn.CreateSQLCommand("SELECT * " +
                    "FROM   tblDataPointsSets " +
                    "WHERE uilPrimaryDeviceID = " + cDataPointsSet.m_nPrimaryDeviceID +
                    " and " +
                    "      uiwDataPointsSetNumber = " + cDataPointsSet.m_sDataPointsSetNumber).ExecuteReader(trans))
            {
                if (reader.Read())
                {
                    // The row's own uilDataPointsSetID, not the set number, is the key that the
                    // point rows are stored under.
                    nDataPointsSetNo       = Convert.ToInt32(reader["uilDataPointsSetID"]);
                    cDataPointsSet.m_nPrimaryDeviceID = new PrimaryDeviceID(Convert.ToInt64(reader["uilPrimaryDeviceID"]));
                    cDataPointsSet.m_sDataPointsSetNumber = Convert.ToInt16(reader["uiwDataPointsSetNumber"]);
                    cDataPointsSet.m_sNumberOfDataPoints = Convert.ToInt16(reader["uiwNumberOfDataPoints"]);
                    cDataPointsSet.m_bIsLevelToFlow = Convert.ToBoolean(reader["bIsLevelToFlow"]);
                    cDataPointsSet.m_nLevelUnitID = new DataUnitID(Convert.ToInt64(reader["uilLevelUnitID"]));
                    cDataPointsSet.m_nDataUnitID = new DataUnitID(Convert.ToInt64(reader["uilDataUnitID"]));
                }
                else
                {
                    return false;
                }
            }

            // A set declaring zero points succeeds without allocating the level and data arrays,
            // so they keep whatever the object held before.
            if (cDataPointsSet.m_sNumberOfDataPoints == 0)
            {
                return true;
            }

            // The arrays always have 50 slots, matching the 50-point ceiling that SetDataPointsSet
            // enforces, whatever count the header declares.
            cDataPointsSet.m_adLevel = new double[50];
            cDataPointsSet.m_adDataPoint = new double[50];
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM tblDataPoints " +
                                                  "WHERE  uilDataPointsSetID = " + nDataPointsSetNo);
            bool bDataPointFound = false;
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                int i = 0;
                // At most 50 rows are copied, in the order the query returns them, since the query
                // has no ORDER BY. The header's point count does not limit how many rows are read.
                while (reader.Read() && i < 50)
                {
                    cDataPointsSet.m_adLevel[i] = Convert.ToDouble(reader["dLevelPoint"]);
                    cDataPointsSet.m_adDataPoint[i++] = Convert.ToDouble(reader["dDataPoint"]);
                    bDataPointFound = true;
                }

                // initilize the unset data points with 0.0, if any of the data points are set
                for (; i < 50; i++)
                {
                    // Example: with 3 point rows read, i ends at 3 and slots 3 to 49 of both
                    // arrays are set to 0.0.
                    cDataPointsSet.m_adLevel[i] = cDataPointsSet.m_adDataPoint[i] = 0.0;
                }

                // A header that declares points but has no point rows is reported as a failure,
                // even though the header fields have already been copied into the object.
                if (!bDataPointFound)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_GET_DATA_POINTS;
                    Logger.LogError("ERR_DM_QUERY_FAILED");
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);

            // The arrays are cleared only when the header count is positive; for a zero count they
            // were never allocated above.
            if (cDataPointsSet.m_sNumberOfDataPoints > 0)
            {
                for (int i = 0; i < 50; i++)
                {
                    cDataPointsSet.m_adLevel[i] = cDataPointsSet.m_adDataPoint[i] = 0.0;
                }
            }
            m_eError = ENUM_ERR_EX.ERR_DM_CANT_GET_DATA_POINTS;
            Logger.LogError("ERR_DM_DATA_POINTS_SET_NOT_FOUND");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Replaces the set by deleting any existing set with the same number and then inserting the
    /// header and its points. The delete runs before validation, so a rejected call also leaves no
    /// set at that number.
    /// </summary>
    public bool SetDataPointsSet(IDatabaseTransaction trans, ref CDataPointsSetEx cDataPointsSet)
    {
        try
        {
            if (!DeleteDataPointsSetEx(trans, cDataPointsSet.m_nPrimaryDeviceID, cDataPointsSet.m_sDataPointsSetNumber))
            {
                return false;
            }

            // Allowed ranges are 0 to 50 points and set numbers 0 to 3. The four numbers match
            // those removed by DeleteDataPointsSet.
            if (cDataPointsSet.m_sNumberOfDataPoints < 0 ||
                cDataPointsSet.m_sNumberOfDataPoints > 50 ||
                cDataPointsSet.m_sDataPointsSetNumber < 0 ||
                cDataPointsSet.m_sDataPointsSetNumber > 3)
            {
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_ADD_DATA_POINTS;
                Logger.LogError("ERR_DM_ILLEGAL_DATA_POINTS");
                return false;
            }

            // The header insert returns the new uilDataPointsSetID, which each point row below is
            // then keyed on. Both unit IDs are written as given, without any check.
            IIdentityCommand cmd = conn.CreateIdentityCommand("INSERT INTO tblDataPointsSets " +
                    "( %uilDataPointsSetID%, uilPrimaryDeviceID, uiwDataPointsSetNumber, uiwNumberOfDataPoints, bIsLevelToFlow, uilLevelUnitID, uilDataUnitID ) " +
                    "VALUES ( %%, " +
                    cDataPointsSet.m_nPrimaryDeviceID + ", " +
                    cDataPointsSet.m_sDataPointsSetNumber.ToString() + ", " +
                    cDataPointsSet.m_sNumberOfDataPoints.ToString() + ", " +
                    (Convert.ToBoolean(cDataPointsSet.m_bIsLevelToFlow) ? 1 : 0).ToString() + ", " +
                    cDataPointsSet.m_nLevelUnitID + ", " +
                    cDataPointsSet.m_nDataUnitID + ")");

            int nDataPointsSetNo = Convert.ToInt32(cmd.Execute(trans));
            if (nDataPointsSetNo <= 0)
            {
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_ADD_DATA_POINTS;
                Logger.LogError("ERR_DM_QUERY_FAILED");
                return false;
            }

            if (cDataPointsSet.m_sNumberOfDataPoints == 0)
            {
                return true;
            }

            // One INSERT per point, taking the first m_sNumberOfDataPoints entries of both arrays.
            // The arrays must therefore hold at least that many elements, or indexing throws and
            // the catch removes the set.
            for (int i = 0; i < cDataPointsSet.m_sNumberOfDataPoints; i++)
            {
                String strQuery = "INSERT INTO tblDataPoints ( uilDataPointsSetID, dLevelPoint, dDataPoint ) " +
                        "VALUES ( " + nDataPointsSetNo + ", " +
                        conn.FormatDouble(cDataPointsSet.m_adLevel[i]) + ", " +
                        conn.FormatDouble(cDataPointsSet.m_adDataPoint[i]) + ")";
                int nRetVal = conn.CreateSQLCommand(strQuery).ExecuteNonQuery(trans);
                if (nRetVal <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_ADD_DATA_POINTS;
                    Logger.LogError("ERR_DM_CANT_ADD_DATA_POINTS");
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            // Removes the partly written header and points so that a failed insert does not leave
            // a set with fewer points than its header declares.
            DeleteDataPointsSetEx(trans, cDataPointsSet.m_nPrimaryDeviceID, cDataPointsSet.m_sDataPointsSetNumber);
            m_eError = ENUM_ERR_EX.ERR_DM_CANT_ADD_DATA_POINTS;
            return false;
        }
        return true;
    }

    /******************************************************
    DataPointsSetEx has three parameters... use this to delete only the DPS at the sent number - DPS 0 has the legacy data point set...
   ******************************************************/
    public bool DeleteDataPointsSetEx(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID, short sDataPointsSetNumber)
    {
        // Unlike most methods, an exception here is logged but m_eError is not set.
        bool bSuccess = false;
        try
        {
            // DeleteDataPointSetExImpl returns true whenever it does not throw, so false here
            // means an exception was caught.
            bSuccess = DeleteDataPointSetExImpl(trans, conn, nPrimaryDeviceID, sDataPointsSetNumber);
        }

        catch (Exception ex)
        {
            Logger.LogError(ex);
        }
        return bSuccess;
    }

    bool DeleteDataPointSetExImpl(IDatabaseTransaction trans, IDatabaseConnection conn, PrimaryDeviceID nPrimaryDeviceID, short sDataPointsSetNumber)
    {
        //delete the points sets individual part
        conn.CreateSQLCommand("DELETE FROM tblDataPoints " +
                           "WHERE uilDataPointsSetID = " +
                             "   (SELECT uilDataPointsSetID FROM " +
                             " tblDataPointsSets " +
                             "    WHERE uilPrimaryDeviceID = " + nPrimaryDeviceID + " and " +
                               "          uiwDataPointsSetNumber = " + sDataPointsSetNumber + ")").ExecuteNonQuery(trans);

        //delete the datasets combined part
        conn.CreateSQLCommand("DELETE FROM tblDataPointsSets " +
                           "WHERE uilPrimaryDeviceID = " + nPrimaryDeviceID + " and " +
                           "      uiwDataPointsSetNumber = " + sDataPointsSetNumber).ExecuteNonQuery(trans);
        // The point rows are deleted before the header because their subquery finds the set ID
        // through the header row. In the reverse order the subquery would match nothing and the
        // points would remain. Deleting a set that does not exist affects no rows and still
        // returns true.
        return true;
    }

    // the following function is perfromed only in debug mode
    [Conditional("Debug")] 
    // ReSharper disable once UnusedParameter.Local
    void DebugVerifyNoDataPointsSets(IDatabaseTransaction trans, IDatabaseConnection conn, PrimaryDeviceID nPrimaryDeviceID, short sDataPointsSetNumber, ref bool bSuccess)
    {
        // Debug-only check that no header row remains for the device and set number after a
        // delete.
        if (Convert.ToInt32(conn.CreateSQLCommand("SELECT COUNT(*) " +
                "FROM   tblDataPointsSets " +
                "WHERE uilPrimaryDeviceID = " + nPrimaryDeviceID + " and " +
                     "      uiwDataPointsSetNumber = " + sDataPointsSetNumber).ExecuteScalar(trans)) != 0)
        {
            m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
            Logger.LogError("ERR_DM_QUERY_FAILED");
            bSuccess = false;
        }
    }

    /******************************************************
    deletes ALL the DatapointsSets including the one with ID 0 representing the legacy data
    ******************************************************/
    public bool DeleteDataPointsSet(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID)
    {
        bool bSuccess = false;
        try
        {
            // Set numbers 0 to 3 cover the full range that SetDataPointsSet accepts. The chain
            // stops at the first exception, leaving later numbers undeleted and returning false.
            bSuccess = DeleteDataPointSetExImpl(trans, conn, nPrimaryDeviceID, 0);
            if(bSuccess)
                bSuccess = DeleteDataPointSetExImpl(trans, conn, nPrimaryDeviceID, 1);
            if(bSuccess)
                bSuccess = DeleteDataPointSetExImpl(trans, conn, nPrimaryDeviceID, 2);
            if(bSuccess)
                bSuccess = DeleteDataPointSetExImpl(trans, conn, nPrimaryDeviceID, 3);
        }

        catch (Exception ex)
        {
            Logger.LogError(ex);
        }
        return bSuccess;
    }

    /// <summary>
    /// Lists the set numbers stored for the device. bSuccess starts true and is not reset, so a
    /// device with no sets returns true with a count of 0 and an empty array. Only an exception
    /// makes it false, and that path does not set m_eError.
    /// </summary>
    public CDataPointNumberArray GetDataPointsSetNumber(IDatabaseTransaction trans, PrimaryDeviceID nPrimaryDeviceID,ref bool bSuccess)
    {
        bSuccess = true;
        CDataPointNumberArray datapoints = new CDataPointNumberArray();
        try
        {
            List<Int16> arrDataPointsSetNumber= new  List<Int16>(); 

            using (IDataReader reader = conn.CreateSQLCommand("SELECT uiwDataPointsSetNumber " +
                    "FROM   tblDataPointsSets " +
                    "WHERE uilPrimaryDeviceID = " + nPrimaryDeviceID).ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    // The number is read as Int16, matching the short set numbers that
                    // SetDataPointsSet writes.
                    Int16 wDatasetID = Convert.ToInt16(reader["uiwDataPointsSetNumber"]);
                    arrDataPointsSetNumber.Add(wDatasetID);
                    bSuccess = true;
                }
            }

            if (bSuccess)
			{
                datapoints.m_nCount = arrDataPointsSetNumber.Count;
                datapoints.m_sDataPoint = arrDataPointsSetNumber.ToArray();
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            bSuccess = false;
            datapoints.m_nCount = 0;
        }
        return datapoints;
    }

    /*******************
    Member Variables
    *******************/
    private ENUM_ERR_EX       m_eError;
};
}
