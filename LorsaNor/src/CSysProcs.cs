using System;
using System.Collections.Generic;
using System.Data;
using Utility;
namespace LorsaNor
{
    /// <summary>
    /// This class handles all SysProc Table operations.
    /// </summary>
    public class CSysProcs : DataAccessBase
    {
        private ENUM_ERR_EX m_eError; 

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="conn">The connection handle.</param>
        public CSysProcs(IDatabaseConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// Gets the last error.
        /// </summary>
        /// <returns>The last error.</returns>
        public ENUM_ERR_EX GetError()
        {
            // Holds only the last failure; successful calls never clear it.
            return m_eError;
        }

        /// <summary>
        /// Creates a record on the unit that owns the module; if the module does not exist, nothing
        /// is inserted.
        /// </summary>
        public bool CreateSysProcOnModuleID(IDatabaseTransaction trans, ModuleID nModuleID, out SysProcID nSysProcID)
        {
            UnitID unitID = new UnitID(0);
            nSysProcID = new SysProcID(0);
            try
            {
                using (IDataReader r = conn.CreateSQLCommand("SELECT UnitID FROM Modules WHERE ID = " + nModuleID).ExecuteReader(trans))
                {
                    if (r.Read())
                        unitID = new UnitID(r.GetInt32(0));
                    else
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_MODULE_NOT_FOUND;
                        Logger.LogError("ERR_DM_MODULE_NOT_FOUND");
                        return false;
                    }
                }
                // The cache is cleared before the insert so that no later read can return a list
                // without the new row.
                conn.Cache.Invalidate_tblSysProcs();
                IIdentityCommand comm = conn.CreateIdentityCommand("INSERT INTO tblSysProcs (%uilSysProcID%, UnitID) " +
                    "VALUES (%%, " + unitID + ")");
                // The identity command fills the %% slot with the new key and returns it; a value
                // of zero or less is treated as a failed insert and the out ID is reset to 0.
                nSysProcID = new SysProcID(Convert.ToInt64(comm.Execute(trans)));
                if (nSysProcID <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_QUERY_FAILED");
                    nSysProcID = new SysProcID(0);
                    return false;
                }
                return true; 
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_SYSPROC;
                return false;
            }
        }

        /// <summary>
        /// Same as CreateSysProcOnModuleID, except that the unit ID is not checked against the
        /// Modules table.
        /// </summary>
        public bool CreateSysProcOnUnitID(IDatabaseTransaction trans, UnitID unitID, out SysProcID nSysProcID)
        {
            nSysProcID = new SysProcID(0);
            try
            {
                conn.Cache.Invalidate_tblSysProcs();
                IIdentityCommand comm = conn.CreateIdentityCommand("INSERT INTO tblSysProcs (%uilSysProcID%, UnitID) " +
                    "VALUES (%%, " + unitID + ")");
                nSysProcID = new SysProcID(Convert.ToInt64(comm.Execute(trans)));
                if (nSysProcID <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_QUERY_FAILED");
                    nSysProcID = new SysProcID(0);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_SYSPROC;
                return false;
            }
        }

        /// <summary>
        /// Gets the omega address of a sys proc.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="cSysProcData">Input sys proc data to get the address.</param>
        /// <param name="cSPAdd">The sys proc etc is returned here</param>
        /// <returns>True if operation succeeds.</returns>
        public bool GetSysProcAddress(IDatabaseTransaction trans, CSysProcDataEx cSysProcData, out CSysProcAddressEx cSPAdd)
        {
            cSPAdd = new CSysProcAddressEx();

            CModules myModule = new CModules(conn);

            ModuleDef thisModule = new ModuleDef();
            // Fails when no module is found for the record's unit, leaving cSPAdd at its defaults.
            if (myModule.GetModuleOnUnitID(trans, cSysProcData.m_UnitID, ref thisModule))
            {
                // The address mode, forward flag and priority are always fixed values; only the
                // domain, node, subnet, process ID and queue vary.
                cSPAdd.m_nAddressMode = 0;
                cSPAdd.m_nDomain = thisModule.m_sDomain;
                cSPAdd.m_nNode = thisModule.m_sNode;
                cSPAdd.m_nSubnet = thisModule.m_sSubnet;
                cSPAdd.m_nSystemProcessID = cSysProcData.m_sOmegaSPID;
                cSPAdd.m_nQueue = cSysProcData.m_sOmegaSPQueueID;
                cSPAdd.m_bForward = false;
                cSPAdd.m_nPriority = 0;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the sys proc data for a given sys proc name.
        /// </summary>
        /// <param name="trans">The transaction.</param>
        /// <param name="unitID">ID of unit sys proc belongs to.</param>
        /// <param name="sysProcName">Name of sys proc.</param>
        /// <param name="cSysProcData">Returned cSysProcData for that name</param>
        /// <returns>True if operation succeeds.</returns>
        public bool GetSysProcBySysProcName(IDatabaseTransaction trans, UnitID unitID, string sysProcName, 
            out CSysProcDataEx cSysProcData)
        {
            string nameParam = conn.FormatParameter("sysProcNameParam");
            // The name is passed as a parameter and null is sent as an empty string; only the
            // first matching row is returned.
            return GetSysProcByWhereClause(trans, "UnitID = " + unitID + " AND sSysProcName = " +
                nameParam, nameParam, sysProcName ?? "", out cSysProcData);
        }

        /// <summary>
        /// returns the sys proc data for a given name
        /// </summary>
        public CSysProcDataEx GetSysProcOmegaSPID(IDatabaseTransaction trans, string SiteName, string sysProcName, string ModuleName, out bool bSuccess)
        {
            CSysProcDataEx result = new CSysProcDataEx();

            // Create the strings so we can use string parameterization.
            string strSite = conn.FormatParameter("siteNameParam");
            string strProcName = conn.FormatParameter("sysProcNameParam");
            string strModName = conn.FormatParameter("moduleNameParam");
            
            //Map all fields into the CSysProcData struct
            result.m_nSysProcID = new SysProcID(Convert.ToInt64(0));
            result.m_UnitID = new UnitID(Convert.ToInt64(0));
            result.m_sOmegaSPID = Convert.ToInt16(0);
            result.m_sOmegaSPQueueID = Convert.ToInt16(0);
            result.m_strSysProcName = Convert.ToString(" ").Trim();
            result.m_eSysProcType = (ENUM_SYS_PROC_TYPE_EX)Convert.ToInt16(0);
            result.m_ePrimaryQualifier = (ENUM_PRIMARY_QUAL)Convert.ToInt16(0);
            result.m_eSubQualifier = (ENUM_SUB_QUAL)Convert.ToInt16(0);
            result.m_strConfigFile = "";
            result.m_strCalibFile = "";
            result.m_strAuxDataFile = "";
            result.m_bIsPresent = false;

            string sqlstr = "";
            // Only units of UnitType 1 in the named site are searched, and the record must sit on
            // the same unit as the named module.
            sqlstr = "SELECT SP.uilSysProcID AS uilSysProcID, SP.UnitID AS UnitID, SP.uiwOmegaSPID AS uiwOmegaSPID, SP.uiwOmegaSPQueueID AS uiwOmegaSPQueueID, SP.sSysProcName AS sSysProcName, SP.eSysProcType AS eSysProcType, SP.memoConfigFile AS memoConfigFile, SP.memoCalibFile AS memoCalibFile, SP.memoAuxDataFile AS memoAuxDataFile, SP.PrimaryQual AS PrimaryQual, SP.SubQual AS SubQual, SP.bIsPresent AS bIsPresent " +
                "FROM tblSysProcs SP, Modules M  WHERE (SP.UnitID IN " +
                "    (SELECT ID from Units " +
                "     WHERE SiteID IN " +
                "      (SELECT ID FROM Sites " +
                "        WHERE Description = " + strSite + " ) " +
                "      AND UnitType=1 ))" +
                "  AND SP.sSysProcName = " + strProcName + 
                "  AND M.ModuleName = " + strModName +
                "  AND SP.UnitID = M.UnitID";

            ISQLCommand command = conn.CreateSQLCommand(sqlstr);

            command.AddString(strSite, SiteName);
            command.AddString(strProcName, sysProcName);
            command.AddString(strModName, ModuleName);     
            
            using (IDataReader r = command.ExecuteReader(trans))
            {
                // Unlike the other lookups, errors here are not caught, so they reach the caller.
                bSuccess = false;
                if (r.Read())
                {
                    ReadSysProc(r, out result);
                    bSuccess = true;
                }
                return result;
            }
        }

        /// <summary>
        /// Only changes a row whose current ID equals oldSysProcID, so a call with a stale old
        /// value updates nothing and reports nothing.
        /// </summary>
        public void PutSysProcOmegaSPID(IDatabaseTransaction trans, UnitID unitID, string sysProcName, Int16 oldSysProcID, Int16 newSysProcID)
        {
            string sSQLStr = "";

            try
            {
                // This is logged at error level even though it is a normal update.
                Logger.LogError("IPListener: CSysProcs.cs updating DB with new SPID = " + newSysProcID.ToString()); 

                conn.Cache.Invalidate_tblSysProcs();
                string sysprocparam = conn.FormatParameter("stringparam");

                sSQLStr = "UPDATE tblSysProcs " +
                    " SET uiwOmegaSPID = " + newSysProcID.ToString() + 
                    " WHERE uiwOmegaSPID = " + oldSysProcID.ToString() +
                    " AND sSysProcName = " + sysprocparam + 
                    " AND UnitID = " + unitID;

                ISQLCommand command = conn.CreateSQLCommand(sSQLStr);
                command.AddString(sysprocparam, sysProcName);
                command.ExecuteNonQuery(trans);

            }
            catch (Exception e)
            {
                Logger.LogError(e);
                // The exception is rethrown after logging, unlike the bool-returning methods in
                // this class.
                throw;
            }

        }

        /// <summary>
        /// Gets the sys proc data for a given sys proc ID.
        /// </summary>
        /// <param name="nSysProcID">ID of sys proc.</param>
        /// <param name="cSysProcData">The sys proc data is returned here.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool GetSysProcBySysProcID(IDatabaseTransaction trans, SysProcID nSysProcID, out CSysProcDataEx cSysProcData)
        {
            try
            {
                // Reads go through the shared cache rather than the table; any failure in the
                // cache, such as an unknown ID, is logged and returned as false.
                cSysProcData = conn.Cache.GetSysProcBySysProcID(trans, nSysProcID);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE; 
            }
            cSysProcData = new CSysProcDataEx(); 
            return false;
        }

        /// <summary>
        /// Gets the sys proc data for a given unit ID.
        /// </summary>
        /// <param name="unitID">ID of unit sys proc belongs to.</param>
        /// <returns>The sys proc data for that unit.</returns>
        public CSysProcDataEx[] GetSysProcsByUnitID(IDatabaseTransaction trans, UnitID unitID)
        {
            List<CSysProcDataEx> results = new List<CSysProcDataEx>();
            try
            {
                // The cache throws KeyNotFoundException for a unit with no records, which is
                // turned into an empty array here.
                results = conn.Cache.GetSysProcsByUnitID(trans, unitID);
            }
            catch (KeyNotFoundException)
            { }
            return results.ToArray();
        }

        /// <summary>
        /// Read a sys proc record.
        /// </summary>
        /// <param name="r">The record containing the data about the sys proc.</param>
        /// <param name="cSysProcData">The returned sys proc data.</param>
        private void ReadSysProc(IDataReader r, out CSysProcDataEx cSysProcData)
        {
            cSysProcData = new CSysProcDataEx(); 
            cSysProcData.m_nSysProcID = new SysProcID(Convert.ToInt64(r["uilSysProcID"]));
            cSysProcData.m_UnitID = new UnitID(Convert.ToInt64(r["UnitID"]));
            cSysProcData.m_sOmegaSPID = Convert.ToInt16(r["uiwOmegaSPID"]);
            cSysProcData.m_sOmegaSPQueueID = Convert.ToInt16(r["uiwOmegaSPQueueID"]);
            cSysProcData.m_strSysProcName = Convert.ToString(r["sSysProcName"]).Trim();
            cSysProcData.m_eSysProcType = (ENUM_SYS_PROC_TYPE_EX)Convert.ToInt16(r["eSysProcType"]);
            cSysProcData.m_ePrimaryQualifier = (ENUM_PRIMARY_QUAL)Convert.ToInt16(r["PrimaryQual"]);
            cSysProcData.m_eSubQualifier = (ENUM_SUB_QUAL)Convert.ToInt16(r["SubQual"]);
            // Columns 6, 7 and 8 are read by ordinal, so they must stay memoConfigFile,
            // memoCalibFile and memoAuxDataFile in that order in every SELECT passed to this
            // method; GetSysProcOmegaSPID and GetSysProcByWhereClause both keep that order.
            if (!r.IsDBNull(6))
            {      
                // A null buffer makes GetBytes return the full field length, so the array can be
                // sized exactly before the second call copies the data.
                long dataLength6 = r.GetBytes(6, 0, null, 0, int.MaxValue);
                // A NULL or zero-length blob leaves the string field at whatever default
                // CSysProcDataEx gives it.
                if(dataLength6 > 0)
                {
                    byte[] bytes = new byte[dataLength6];
                    r.GetBytes(6, 0, bytes, 0, bytes.Length);
                    cSysProcData.m_strConfigFile = Utility.StringConvert.ToString(bytes).Trim();
                }
            }
            if (!r.IsDBNull(7))
            {
                long dataLength7 = r.GetBytes(7, 0, null, 0, int.MaxValue);
                if(dataLength7 > 0)
                {
                    byte[] bytes = new byte[dataLength7];
                    r.GetBytes(7, 0, bytes, 0, bytes.Length);
                    cSysProcData.m_strCalibFile = Utility.StringConvert.ToString(bytes).Trim();
                }
            }
            if (!r.IsDBNull(8))
            {
                long dataLength8 = r.GetBytes(8, 0, null, 0, int.MaxValue);
                if(dataLength8 > 0)
                {
                    byte[] bytes = new byte[dataLength8];
                    r.GetBytes(8, 0, bytes, 0, bytes.Length);
                    cSysProcData.m_strAuxDataFile = Utility.StringConvert.ToString(bytes).Trim();
                }
            }
            cSysProcData.m_bIsPresent = Convert.ToBoolean(r["bIsPresent"]);
        }

        /// <summary>
        /// Gets the sys proc data for a given where clause.
        /// </summary>
        /// <param name="whereClause">Where clause for query.</param>
        /// <param name="paramName">Name of the string parameter used in the where clause, or null.</param>
        /// <param name="paramValue">Value of the string parameter.</param>
        /// <param name="cSysProcData">The returned sys proc data.</param>
        /// <returns>True if operation succeeds.</returns>
        private bool GetSysProcByWhereClause(IDatabaseTransaction trans, string whereClause, string paramName, string paramValue, out CSysProcDataEx cSysProcData)
        {
            try
            {
                ISQLCommand command = conn.CreateSQLCommand("SELECT uilSysProcID, UnitID, uiwOmegaSPID, uiwOmegaSPQueueID, sSysProcName, " +
                    "eSysProcType, memoConfigFile, memoCalibFile, memoAuxDataFile, bIsPresent, PrimaryQual, SubQual FROM tblSysProcs WHERE " + whereClause);
                if (paramName != null)
                    command.AddString(paramName, paramValue);
                // Only the first row is read, even if the where clause matches several.
                using (IDataReader r = command.ExecuteReader(trans))
                {
                    if (r.Read())
                    {
                        ReadSysProc(r, out cSysProcData);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            cSysProcData = new CSysProcDataEx(); 
            return false;
        }

        /// <summary>
        /// Sets a sys proc.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="cSysProcData">Sys proc data to set.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool SetSysProc(IDatabaseTransaction trans, CSysProcDataEx cSysProcData)
        {
            // Updates the row whose ID is already held in the data.
            return SetSysProc(trans, cSysProcData.m_nSysProcID, ref cSysProcData);
        }

        /// <summary>
        /// Sets a sys proc.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="nSysProcID">ID of sys proc.</param>
        /// <param name="cSysProcData">Sys proc data to set.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool SetSysProc(IDatabaseTransaction trans, SysProcID nSysProcID, ref CSysProcDataEx cSysProcData)
        {
            string strSQLStr = "";
            try
            {
                // Two !DEVICES sections in the aux data are only logged; the update still goes
                // ahead with the text as given.
                if ((cSysProcData.m_strAuxDataFile != null) && cSysProcData.m_strAuxDataFile.Contains("!DEVICES") && (cSysProcData.m_strAuxDataFile.IndexOf("!DEVICES") != cSysProcData.m_strAuxDataFile.LastIndexOf("!DEVICES")))
                {
                    Logger.LogError("CSysProcs.SetSysProc(): Error - two !DEVICES sections found");
                }

                // Parameter strings for string parameterization.
                string sysprocparam = conn.FormatParameter("sysProcNameParam");
                string configfileparam = conn.FormatParameter("blobparam1");
                string calibfileparam = conn.FormatParameter("blobparam2");
                string auxdatafileparam = conn.FormatParameter("blobparam3");

                // Create complete strings for commands.
                // Null Blob substitution
                string configfileString = (cSysProcData.m_strConfigFile == null) ? "NULL" : configfileparam; 
                string calibfileString = (cSysProcData.m_strCalibFile == null) ? "NULL" : calibfileparam; 
                string auxdatafileString = (cSysProcData.m_strAuxDataFile == null) ? "NULL" : auxdatafileparam; 

                conn.Cache.Invalidate_tblSysProcs();
                strSQLStr = "UPDATE tblSysProcs " +
                    "SET UnitID = " + cSysProcData.m_UnitID + ", " +
                    "uiwOmegaSPID = " + cSysProcData.m_sOmegaSPID + ", " +
                    "uiwOmegaSPQueueID = " + cSysProcData.m_sOmegaSPQueueID + ", " +
                    "sSysProcName = " + sysprocparam + ", " +
                    "eSysProcType = " + Convert.ToInt16(cSysProcData.m_eSysProcType) + ", " +
                    "memoConfigFile = " + configfileString + ", " +
                    "memoCalibFile = " + calibfileString + ", " +
                    "memoAuxDataFile = " + auxdatafileString + ", " +
                    "bIsPresent = " + Convert.ToInt32(cSysProcData.m_bIsPresent) + ", " +
                    "PrimaryQual = " + Convert.ToInt16(cSysProcData.m_ePrimaryQualifier) + ", " +
                    "SubQual = " + Convert.ToInt16(cSysProcData.m_eSubQualifier) +
                    " WHERE uilSysProcID = " + nSysProcID;

                // Perform command.
                ISQLCommand sqlcommand = conn.CreateSQLCommand(strSQLStr);

                sqlcommand.AddString(sysprocparam, cSysProcData.m_strSysProcName);
                if (cSysProcData.m_strConfigFile != null)
                    sqlcommand.AddBlob(configfileparam, Utility.StringConvert.ToByteArray(cSysProcData.m_strConfigFile));
                if (cSysProcData.m_strCalibFile != null)
                    sqlcommand.AddBlob(calibfileparam, Utility.StringConvert.ToByteArray(cSysProcData.m_strCalibFile));
                if (cSysProcData.m_strAuxDataFile != null)
                    sqlcommand.AddBlob(auxdatafileparam, Utility.StringConvert.ToByteArray(cSysProcData.m_strAuxDataFile));

                // The SQL text is taken back from the command so that the catch block logs the
                // text that was actually run.
                strSQLStr = sqlcommand.CommandText;
                Int32 nModified = Convert.ToInt32(sqlcommand.ExecuteNonQuery(trans));

                // A negative count sets an error and then falls through to the else branch, so the
                // method still returns true in that case.
                if (nModified < 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                }
                // Zero rows means no record has this ID; only when a row changed is the ID copied
                // back into the caller's data.
                if (nModified == 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_SYS_PROCS_NOT_FOUND;
                    Logger.LogError("ERR_DM_SYSPROC_NOT_FOUND");
                }
                else
                {
                    cSysProcData.m_nSysProcID = nSysProcID;
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                Logger.LogError(strSQLStr);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            return false;
        }

        /// <summary>
        /// Marks all sys procs as not present.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="unitID">ID of unit whose sys procs to mark as not present.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool SetSysProcsNotPresent(IDatabaseTransaction trans, UnitID unitID)
        {
            string strSQLStr = "";
            try
            {
                conn.Cache.Invalidate_tblSysProcs();
                ISQLCommand sqlcommand = conn.CreateSQLCommand("UPDATE tblSysProcs SET bIsPresent = 0 WHERE UnitID = " + unitID);
                strSQLStr = sqlcommand.CommandText;
                // Finding no matching rows is not an error; the method still returns true.
                if (Convert.ToInt32(sqlcommand.ExecuteNonQuery(trans)) == 0)
                {
                    Logger.LogDebug("No sysprocs found for unit " + unitID);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                Logger.LogError(strSQLStr);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            return false;
        }

        /// <summary>
        /// Marks a sys proc as not present.
        /// </summary>
        /// <param name="nSysProcID">ID of sys proc to mark as not present.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool SetSysProcNotPresent(IDatabaseTransaction trans, UnitID unitID, SysProcID sysProcID)
        {
            string strSQLStr = "";
            try
            {
                conn.Cache.Invalidate_tblSysProcs();
                ISQLCommand sqlcommand = conn.CreateSQLCommand("UPDATE tblSysProcs SET bIsPresent = 0 WHERE UnitID = " + unitID +
                    " AND uilSysProcID = " + sysProcID);
                strSQLStr = sqlcommand.CommandText;
                if (Convert.ToInt32(sqlcommand.ExecuteNonQuery(trans)) == 0)
                {
                    Logger.LogDebug("No sysprocs found for unit " + unitID + " and sysprocid " + sysProcID);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                Logger.LogError(strSQLStr);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            return false;
        }

        /// <summary>
        /// Sets a sys proc sub qualifier.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="unitID">Unit ID for this sys proc.</param>
        /// <param name="sysProcID">ID of sys proc whose sub qualifier to set.</param>
        /// <param name="subQual">Sys proc sub qualifier to set.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool SetSubQualifier(IDatabaseTransaction trans, UnitID unitID, SysProcID sysProcID, ENUM_SUB_QUAL subQual)
        {
            string strSQLStr = "";
            try
            {
                conn.Cache.Invalidate_tblSysProcs();
                ISQLCommand sqlcommand = conn.CreateSQLCommand("UPDATE tblSysProcs SET SubQual =  " +
                    Convert.ToInt16(subQual) + " WHERE UnitID = " + unitID + " AND uilSysProcID = " +
                    sysProcID);
                strSQLStr = sqlcommand.CommandText;
                if (Convert.ToInt32(sqlcommand.ExecuteNonQuery(trans)) == 0)
                {
                    Logger.LogDebug("No sysprocs found for unit " + unitID + " and sysprocid " + sysProcID);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                Logger.LogError(strSQLStr);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            return false;
        }

        /// <summary>
        /// Gets a sys proc name.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="nSysProcID">ID of sys proc whose name to get.</param>
        /// <param name="strSysProcName">The sys proc name is returned here.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool GetSysProcName(IDatabaseTransaction trans, SysProcID nSysProcID, out string strSysProcName)
        {
            strSysProcName = "";
            try
            {
                CSysProcDataEx cSysProcData = conn.Cache.GetSysProcBySysProcID(trans, nSysProcID);
                strSysProcName = cSysProcData.m_strSysProcName;
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            return false;
        }

        /// <summary>
        /// Gets a sys proc type.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="nSysProcID">ID of sys proc whose type to get.</param>
        /// <param name="eSysProcType">The sys proc type is returned here.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool GetSysProcType(IDatabaseTransaction trans, SysProcID nSysProcID, out ENUM_SYS_PROC_TYPE_EX eSysProcType)
        {
            eSysProcType = ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_UNKNOWN;
            try
            {
                CSysProcDataEx cSysProcData = conn.Cache.GetSysProcBySysProcID(trans, nSysProcID);
                eSysProcType = cSysProcData.m_eSysProcType;
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            return false;
        }

        /// <summary>
        /// Deletes a sys proc.
        /// </summary>
        /// <param name="trans">The transaction.</param>
        /// <param name="nSysProcID">ID of sys proc to delete.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool DeleteSysProc(IDatabaseTransaction trans, SysProcID nSysProcID)
        {
            bool res = false;
            CPrimaryDevices primaryDevices = new CPrimaryDevices(conn);
            try
            {
                // Primary device rows go first so that nothing is left pointing at the record once
                // it is removed.
                primaryDevices.DeletePrimaryDevice(trans, nSysProcID);
                conn.Cache.Invalidate_tblSysProcs();
                conn.CreateSQLCommand("DELETE FROM tblSysProcs WHERE uilSysProcID = " + nSysProcID).ExecuteNonQuery(trans);
                // The delete counts as successful only if a count made afterwards finds no row
                // with this ID; the delete's own row count is not used.
                if (Convert.ToInt32(conn.CreateSQLCommand("SELECT COUNT(*) FROM tblSysProcs WHERE uilSysProcID = " + 
                    nSysProcID).ExecuteScalar(trans)) != 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                    Logger.LogError("ERR_DM_QUERY_FAILED");
                }
                else
                {
                    res = true;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            return res;
        }

        /// <summary>
        /// Gets all sys proc info by unit ID.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="unitID">ID of unit whose sys procs to get.</param>
        /// <param name="bSuccess">True if operation succeeds.</param>
        /// <returns>Sys proc information.</returns>
        public CSysProcInfoArray GetAllSysProcInfoByUnitID(IDatabaseTransaction trans, UnitID unitID, out bool bSuccess)
        {
            bSuccess = false;
            CSysProcInfoArray cArray = new CSysProcInfoArray();
            cArray.m_nCount = 0;
            List<CSysProcInfoEx> sysproclist = new List<CSysProcInfoEx>(); 
            try
            {
                foreach (CSysProcDataEx data in conn.Cache.GetSysProcsByUnitID(trans, unitID))
                {
                    CSysProcInfoEx sysproc = new CSysProcInfoEx();
                    sysproc.m_nSysProcID = data.m_nSysProcID;
                    sysproc.m_sOmegaSPID = data.m_sOmegaSPID;
                    sysproc.m_eSysProcType = data.m_eSysProcType;
                    sysproclist.Add(sysproc); 
                }
                bSuccess = true;
            }
            catch (KeyNotFoundException)
            { }
            catch (Exception e)
            {
                // Other failures are only logged at debug level, yet still report not found below.
                Logger.LogDebug(e); 
            }
            if (bSuccess)
            {
                int nRows = sysproclist.Count;
                // With no rows, m_cSysProcInfo is left unset, so callers must check m_nCount
                // before reading the array.
                if (nRows > 0)
                {
                    cArray.m_nCount = nRows;
                    cArray.m_cSysProcInfo = new CSysProcInfoEx[nRows];
                    sysproclist.CopyTo(cArray.m_cSysProcInfo);
                }
            }
            else
            {
                m_eError = ENUM_ERR_EX.ERR_DM_SYS_PROCS_NOT_FOUND;
                cArray.m_nCount = 0;
                Logger.LogError("ERR_DM_SYS_PROCS_NOT_FOUND");
                return cArray;
            }
            return cArray;
        }

        /// <summary>
        /// Gets all sys proc info by module ID.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="nID">ID of module whose sys procs to get.</param>
        /// <param name="bSuccess">True if operation succeeds.</param>
        /// <returns>Sys proc information.</returns>
        public CSysProcInfoArray GetAllSysProcInfoByModuleID(IDatabaseTransaction trans, ModuleID nID, out bool bSuccess)
        {
            bSuccess = false;
            CModules myModule = new CModules(conn);
            UnitID unitID = new UnitID(0);
            try
            {
                ModuleDef thisModule = new ModuleDef();
                if (myModule.GetModuleOnModuleID(trans, nID, ref thisModule))
                {
                    unitID = thisModule.m_UnitID;
                    // bSuccess and m_eError are set by the by-unit lookup on this path.
                    return GetAllSysProcInfoByUnitID(trans, unitID, out bSuccess);
                }
                bSuccess = false;
                m_eError = ENUM_ERR_EX.ERR_DM_NO_MODULES_FOUND;
                Logger.LogError("ERR_DM_NO_MODULE_FOUND");
                return new CSysProcInfoArray();
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                bSuccess = false;
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_SYS_PROCS_TABLE;
            }
            return new CSysProcInfoArray();
        }

        /// <summary>
        /// Gets the sys proc ID for a given dataset ID.
        /// </summary>
        /// <param name="trans">Transaction for this operation.</param>
        /// <param name="nDataSetID">ID of dataset whose sys proc ID you want.</param>
        /// <param name="nSysProcID">The sys prod ID is returned here.</param>
        /// <returns>True if operation succeeds.</returns>
        public bool GetSysProcIDFromDataSetID(IDatabaseTransaction trans, DataSetID nDataSetID, out SysProcID nSysProcID)
        {
            nSysProcID = new SysProcID(0);
            try
            {
                using (IDataReader r = conn.CreateSQLCommand("SELECT uilSysProcID FROM tblDatasets WHERE uilDatasetID = " + 
                    nDataSetID).ExecuteReader(trans))
                {
                    if (r.Read())
                    {
                        // GetInt32 needs the column to be a 32-bit integer; a wider column type
                        // throws and is reported as ERR_DM_CANT_FIND_DATA_SET.
                        nSysProcID = new SysProcID(r.GetInt32(0));
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e); 
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
            }
            return false;
        }

        public CSysProcDataEx[] GetAllSysProcs(IDatabaseTransaction trans)
        {
            // No try/catch here, so cache errors reach the caller.
            return conn.Cache.GetAllSysProcs(trans); 
        }
    }
}
