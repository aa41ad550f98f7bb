/*
 * Answers lookups that tie units to sites, devices, modules and their display names, working on
 * the Units table and its per-type tables Devices, Modules, MGDDevices and CMDevices. Site and
 * unit records come from conn.Cache, while name-to-unit lookups run parameterized joins of
 * Units.ID against each type table's UnitID, filtered by site. The column each kind is found by
 * matches what GetUnitName returns for it: model number for devices, module name for modules and
 * CM devices, and the SiteID field for MGD devices. A miss shows up differently per method: an
 * ArgumentException, an IndexOutOfRangeException from an empty result, or a SiteID of 0.
 */
using System;
using System.Linq;
using CMLib;
using System.Data;
using Utility;

namespace LorsaNor
{
    public class UnitOp : DataAccessBase
    {
        public UnitOp(IDatabaseConnection conn)
            : base(conn)
        { }

        public string GetSiteName(IDatabaseTransaction trans, SiteID id)
        {
            // Goes through GetSite, so a failed lookup is logged and its exception reaches the
            // caller.
            return this.GetSite(trans, id).description;
        }

        public SiteDef GetSite(IDatabaseTransaction trans, SiteID id)
        {
            try {
                // A failure is logged and rethrown with throw;, which keeps the original stack
                // trace.
                return conn.Cache.GetSiteBySiteID(trans, id);
            } catch (Exception ex) {
                Logger.LogError(ex);
                throw;
            }
        }

        public DeviceID GetDeviceID(IDatabaseTransaction trans, string serial, string model)
        {
            QueryProperties qp = new QueryProperties();
            qp.Add(QueryProperty.SERIAL, serial);
            qp.Add(QueryProperty.MODEL, model);

            Device device = new Device(conn);
            // Takes the first device matching both serial and model; an empty result throws
            // IndexOutOfRangeException.
            return ((DeviceDef[])device.Read(trans, qp))[0].m_nDeviceID;
        }

        public SiteDef[] GetAllSites(IDatabaseTransaction trans)
        {
            // ToArray gives a new array, so callers can change it without touching the cache's
            // collection.
            return conn.Cache.GetAllSites(trans).ToArray();
        }

        public string GetModuleNameFromModuleID(IDatabaseTransaction trans, ModuleID id)
        {
            Module u = new Module(conn);
            // Takes the first module with this ID; none throws IndexOutOfRangeException.
            return ((ModuleDef[])u.Read(trans, new QueryProperties(QueryProperty.ID, id)))[0].m_strModuleName;
        }

        public string GetModuleNameFromUnitID(IDatabaseTransaction trans, UnitID id)
        {
            Module u = new Module(conn);
            // Same as above, filtered by the module's UnitID instead.
            return ((ModuleDef[])u.Read(trans, new QueryProperties(QueryProperty.UNITID, id)))[0].m_strModuleName;
        }

        public UnitID GetMGDDeviceUnitIDFromSiteAndName(IDatabaseTransaction trans, SiteID siteID, string deviceName)
        {
            // The name is bound as a parameter and compared with the MGDDevices.SiteID column
            // rather than a module or model name; a null name is sent as an empty string.
            string paramName = conn.FormatParameter("deviceNameParam");
            ISQLCommand cmd = conn.CreateSQLCommand(
                "SELECT M.UnitID FROM Units U, MGDDevices M WHERE U.SiteID = " + siteID +
                    " AND M.UnitID = U.ID AND M.SiteID=" + paramName);
            cmd.AddString(paramName, deviceName ?? string.Empty);

            using (IDataReader r = cmd.ExecuteReader(trans))
            {
                // Only the first row is used; with no row the method throws ArgumentException.
                if (r.Read())
                {
                    return new UnitID(Convert.ToInt64(r["UnitID"]));
                }

                throw new ArgumentException("Site not found");
            }
        }

        public UnitID GetModuleUnitIDFromSiteAndName(IDatabaseTransaction trans, SiteID siteID, string deviceName)
        {
            // Modify to protect against SQL Injection Attack
            string paramName = conn.FormatParameter("moduleNameParam");
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT Modules.UnitID FROM Units, Modules WHERE Units.SiteID = " + siteID + " AND Modules.UnitID = Units.ID AND Modules.ModuleName=" + paramName);
            // Unlike the MGD lookup, a null name is passed on unchanged.
            cmd.AddString(paramName, deviceName); 

            using (IDataReader r = cmd.ExecuteReader(trans))
            {
                if (r.Read())
                {
                    return new UnitID(Convert.ToInt64(r["UnitID"]));
                }

                throw new ArgumentException("Site not found");
            }
        }

        public UnitID GetCMDeviceUnitIDFromSiteAndName(IDatabaseTransaction trans, SiteID siteID, string deviceName)
        {
            // Modify to protect against SQL Injection Attack
            string paramName = conn.FormatParameter("moduleNameParam");
            // Same pattern as the module lookup, matched against CMDevices.ModuleName.
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT CMDevices.UnitID FROM Units, CMDevices WHERE Units.SiteID = " + siteID + " AND CMDevices.UnitID = Units.ID AND CMDevices.ModuleName=" + paramName);
            cmd.AddString(paramName, deviceName); 

            using (IDataReader r = cmd.ExecuteReader(trans)) {
                if (r.Read()) {
                    return new UnitID(Convert.ToInt64(r["UnitID"]));
                }

                throw new ArgumentException("Site not found");
            }
        }

        /// <summary>
        /// Tries the four unit kinds in a fixed order (Devices by ModelNumber, Modules by
        /// ModuleName, MGDDevices by their SiteID column, CMDevices by ModuleName) and returns the
        /// first hit, so a device whose model number equals a module's name at the same site wins.
        /// Any exception along the way is logged and swallowed, so a database failure and a plain
        /// miss both end in the same ArgumentException.
        /// </summary>
        public UnitID GetUnitIDFromSiteAndName(IDatabaseTransaction trans, SiteID siteID, string deviceName)
        {
            try {
                IDataReader r;

                // Modify to protect against SQL Injection Attack
                string param = conn.FormatParameter("param");
                ISQLCommand cmd = conn.CreateSQLCommand("SELECT Devices.UnitID FROM Units, Devices WHERE Units.SiteID = " + siteID + " AND Devices.UnitID = Units.ID AND Devices.ModelNumber=" + param);
                cmd.AddString(param, deviceName); 
 
                // Each reader is disposed before the next query runs on the same transaction.
                using (r = cmd.ExecuteReader(trans)) {
                    if (r.Read()) {
                        return new UnitID(Convert.ToInt64(r["UnitID"]));
                    }
                }
            
                // Each new command needs its own parameter, so the name is formatted and bound
                // again for every query.
                param = conn.FormatParameter("param");
                cmd = conn.CreateSQLCommand("SELECT Modules.UnitID FROM Units, Modules WHERE Units.SiteID = " + siteID + " AND Modules.UnitID = Units.ID AND Modules.ModuleName=" + param);
                cmd.AddString(param, deviceName); 

                using (r = cmd.ExecuteReader(trans)) {
                    if (r.Read()) {
                        return new UnitID(Convert.ToInt64(r["UnitID"]));
                    }
                }

                param = conn.FormatParameter("param");
                cmd = conn.CreateSQLCommand("SELECT MGDDevices.UnitID FROM Units, MGDDevices WHERE Units.SiteID = " + siteID + " AND MGDDevices.UnitID = Units.ID AND MGDDevices.SiteID=" + param);
                cmd.AddString(param, deviceName); 

                using (r = cmd.ExecuteReader(trans)) {
                    if (r.Read()) {
                        return new UnitID(Convert.ToInt64(r["UnitID"]));
                    }
                }

                param = conn.FormatParameter("param");
                cmd = conn.CreateSQLCommand("SELECT CMDevices.UnitID FROM Units, CMDevices WHERE Units.SiteID = " + siteID + " AND CMDevices.UnitID = Units.ID AND CMDevices.ModuleName=" + param);
                cmd.AddString(param, deviceName); 

                using (r = cmd.ExecuteReader(trans)) {
                    if (r.Read()) {
                        return new UnitID(Convert.ToInt64(r["UnitID"]));
                    }
                }
 
            } catch (Exception e) {
                Logger.LogError(e);
            }
            // Reached after all four queries miss or after a logged exception.
            throw new ArgumentException("Device not found");
        }

        public SiteID GetSiteIDFromMGDDeviceName(IDatabaseTransaction trans, string deviceName)
        {
            string paramName = conn.FormatParameter("deviceNameParam");
            // A null name is sent as an empty string. If ExecuteScalar's value is null,
            // Convert.ToInt64 gives 0 and the result is SiteID 0 rather than an exception.
            ISQLCommand cmd = conn.CreateSQLCommand(
                "SELECT Units.SiteID FROM Units, MGDDevices WHERE Units.ID = MGDDevices.UnitID AND MGDDevices.SiteID=" + paramName);
            cmd.AddString(paramName, deviceName ?? string.Empty);
            return new SiteID(Convert.ToInt64(cmd.ExecuteScalar(trans)));
        }

        public UnitDef[] GetAllUnitsAtASite(IDatabaseTransaction trans, SiteID siteID)
        {
            Unit unit = new Unit(conn);
            // Delegates to Unit.Read, so units come back in ascending ID order, and as an empty
            // array when the site has none.
            return unit.Read(trans, new QueryProperties(QueryProperty.SITEID, siteID));
        }

        public string GetUnitName(IDatabaseTransaction trans, UnitID unitID)
        {
            DatabaseCache cache = conn.Cache;

            // The unit's type, taken from its cached Units row, picks which cached record holds
            // the name; lookup failures are not caught here.
            switch (cache.GetUnitByUnitID(trans, unitID).unitPointer.UnitType) {
                case UNIT_TYPE.DEVICE:
                    return cache.GetDeviceByUnitID(trans, unitID).m_strModelNumber;
                case UNIT_TYPE.MODULE:
                    return cache.GetModuleByUnitID(trans, unitID).m_strModuleName;
                case UNIT_TYPE.MGD: 
                    return cache.GetMGDDeviceByUnitID(trans, unitID).m_szSiteID;
                case UNIT_TYPE.CMDEVICE:
                    return cache.GetCMDeviceByUnitID(trans, unitID)._moduleName;
                default:
                    // Other unit types have no name here and give an empty string.
                    return "";
            }
        }

        public string GetUnitName(IDatabaseTransaction trans, UnitDef unitDef)
        {
            // Only the ID is used; the type is read again from the cache, not from
            // unitDef.unitPointer.
            return this.GetUnitName(trans, unitDef.id);
        }

        public UNIT_TYPE GetUnitType(IDatabaseTransaction trans, UnitID ID)
        {
            try
            {
                // Logged and rethrown with the original stack trace.
                return conn.Cache.GetUnitByUnitID(trans, ID).unitPointer.UnitType;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        public SiteID GetSiteIDFromSysProcID(IDatabaseTransaction trans, SysProcID sysProcID)
        {
            CSysProcs sysProc = new CSysProcs(conn);
            CSysProcDataEx sysProcData = new CSysProcDataEx();

            // SiteID 0 is returned both when the system process is not found and when its unit
            // lookup throws, which is only logged.
            if (sysProc.GetSysProcBySysProcID(trans, sysProcID, out sysProcData)) {
                try
                {
                    return conn.Cache.GetUnitByUnitID(trans, sysProcData.m_UnitID).siteID;
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                }
            }

            return new SiteID(0);
        }
        public UnitID GetUnitIDFromDeviceID(IDatabaseTransaction trans, DeviceID deviceID)
        {
            // UnitPointer is matched together with UnitType DEVICE because a pointer value only
            // identifies a record together with its type, as Unit.Read shows by building pointers
            // from both columns. As in GetSiteIDFromMGDDeviceName, a null scalar converts to
            // UnitID 0.
            return new UnitID(Convert.ToInt64(conn.CreateSQLCommand(
                "SELECT ID FROM Units WHERE UnitPointer = " + deviceID + " AND UnitType = " +
                Convert.ToInt32(UNIT_TYPE.DEVICE)).ExecuteScalar(trans)));
        }
    }
}
