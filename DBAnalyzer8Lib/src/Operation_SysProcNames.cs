/*
 * Loads sysprocs and the Sites, Units, Modules, Devices, MGDDevices and CMDevices tables through
 * the connection's cache readers, then checks every sysproc for a blank name. For each blank one
 * it logs the unit, the owning site and the owning record found through those dictionaries, using
 * "?" for any lookup that misses. In fix mode it also renames the sysproc in tblSysProcs. Each
 * loader reads a whole table into memory, so VerifySysprocNames holds all of them at once while it
 * walks the sysprocs.
 */
using System;
using System.Collections.Generic;
using LorsaNor;
using System.Data;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_SysProcNames : OperationBase
    {
        public Operation_SysProcNames(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        /// <summary>
        /// Returns every tblSysProcs row as read by the cache, in ascending uilSysProcID order; the
        /// using block disposes the reader even if a read throws.
        /// </summary>
        protected List<CSysProcDataEx> LoadSysProcs(IDatabaseConnection conn, Logger log)
        {
            List<CSysProcDataEx> lst = new List<CSysProcDataEx>();

            using (IDataReader dr = conn.CreateSQLCommand("SELECT * FROM tblSysProcs ORDER BY uilSysProcID").ExecuteReader(null))
            {
                while (dr.Read())
                {
                    lst.Add(conn.Cache.ReadSysProc(dr, true));
                }
            }

            return lst;
        }

        /// <summary>
        /// Keys each Units row by its id. Dictionary.Add throws on a repeated id, so a duplicate
        /// key aborts the whole load rather than keeping one of the rows; the same holds for the
        /// other table loaders below.
        /// </summary>
        protected Dictionary<UnitID, UnitDef> LoadUnits(IDatabaseConnection conn, Logger log)
        {
            Dictionary<UnitID, UnitDef> dct = new Dictionary<UnitID, UnitDef>();

            using (IDataReader dr = conn.CreateSQLCommand("SELECT * FROM Units").ExecuteReader(null))
            {
                while (dr.Read())
                {
                    UnitDef d = conn.Cache.ReadUnit(dr);
                    dct.Add(d.id, d);
                }
            }

            return dct;
        }

        /// <summary>
        /// Sites keyed by id; here they serve only to resolve a unit's site description for the
        /// log.
        /// </summary>
        protected Dictionary<SiteID, SiteDef> LoadSites(IDatabaseConnection conn, Logger log)
        {
            Dictionary<SiteID, SiteDef> dct = new Dictionary<SiteID, SiteDef>();

            using (IDataReader dr = conn.CreateSQLCommand("SELECT * FROM Sites").ExecuteReader(null))
            {
                while (dr.Read())
                {
                    SiteDef d = conn.Cache.ReadSite(dr);
                    dct.Add(d.id, d);
                }
            }

            return dct;
        }

        protected Dictionary<ModuleID, ModuleDef> LoadModules(IDatabaseConnection conn, Logger log)
        {
            Dictionary<ModuleID, ModuleDef> dct = new Dictionary<ModuleID, ModuleDef>();

            using (IDataReader dr = conn.CreateSQLCommand("SELECT * FROM Modules").ExecuteReader(null))
            {
                while (dr.Read())
                {
                    ModuleDef d = conn.Cache.ReadModule(dr);
                    dct.Add(d.m_nModuleID, d);
                }
            }

            return dct;
        }

        protected Dictionary<DeviceID, DeviceDef> LoadDevices(IDatabaseConnection conn, Logger log)
        {
            Dictionary<DeviceID, DeviceDef> dct = new Dictionary<DeviceID, DeviceDef>();

            using (IDataReader dr = conn.CreateSQLCommand("SELECT * FROM Devices").ExecuteReader(null))
            {
                while (dr.Read())
                {
                    DeviceDef d = conn.Cache.ReadDevice(dr);
                    dct.Add(d.m_nDeviceID, d);
                }
            }

            return dct;
        }

        protected Dictionary<MGDDeviceID, MGDDeviceDef> LoadMGDDevices(IDatabaseConnection conn, Logger log)
        {
            Dictionary<MGDDeviceID, MGDDeviceDef> dct = new Dictionary<MGDDeviceID, MGDDeviceDef>();

            using (IDataReader dr = conn.CreateSQLCommand("SELECT * FROM MGDDevices").ExecuteReader(null))
            {
                while (dr.Read())
                {
                    MGDDeviceDef d = conn.Cache.ReadMGDDevice(dr);
                    dct.Add(d.m_nID, d);
                }
            }

            return dct;
        }

        /// <summary>
        /// Keyed by _id; VerifySysprocNames calls this inside a try, so a database without
        /// CMDevices still proceeds.
        /// </summary>
        protected Dictionary<CMDeviceID, CMDeviceDef> LoadCMDevices(IDatabaseConnection conn, Logger log)
        {
            Dictionary<CMDeviceID, CMDeviceDef> dct = new Dictionary<CMDeviceID, CMDeviceDef>();

            using (IDataReader dr = conn.CreateSQLCommand("SELECT * FROM CMDevices").ExecuteReader(null))
            {
                while (dr.Read())
                {
                    CMDeviceDef d = conn.Cache.ReadCMDevice(dr);
                    dct.Add(d._id, d);
                }
            }

            return dct;
        }

        /// <summary>
        /// Returns false in check mode when any sysproc name is blank, and in fix mode only when a
        /// rename updated no row. Example: with fix true, two blank names that are both renamed
        /// give true, even though both were reported.
        /// </summary>
        protected bool VerifySysprocNames(IDatabaseConnection conn, Logger log, bool fix)
        {
            // Two flags: sucecss tracks whether blank names were found, and success tracks failed
            // renames; the final branch picks one by fix.
            bool sucecss = true;
            bool success = true;
            // These loads are not guarded, so an error reading any of these tables propagates to
            // the caller.
            List<CSysProcDataEx> sysprocs = LoadSysProcs(conn, log);
            Dictionary<SiteID, SiteDef> sites = LoadSites(conn, log);
            Dictionary<UnitID, UnitDef> units = LoadUnits(conn, log);
            Dictionary<ModuleID, ModuleDef> modules = LoadModules(conn, log);
            Dictionary<DeviceID, DeviceDef> devices = LoadDevices(conn, log);
            Dictionary<MGDDeviceID, MGDDeviceDef> mgdevices = LoadMGDDevices(conn, log);
            // Stays null if loading CMDevices throws; the CMDEVICE case then reports "?".
            Dictionary<CMDeviceID, CMDeviceDef> cmdevices = null;
            try
            {
                //This table may not exist on some systems
                cmdevices = LoadCMDevices(conn, log);
            }
            catch (Exception)
            {}
            
            foreach (CSysProcDataEx sysproc in sysprocs)
            {
                // IsNullOrEmpty treats both null and "" as blank; a name made only of spaces
                // passes.
                if (string.IsNullOrEmpty(sysproc.m_strSysProcName))
                {
                    log.Log("Sysproc {0} has a blank name", sysproc.m_nSysProcID);
                    sucecss = false;

                    // A blank sysproc whose unit is not in Units is only logged; the rename below
                    // runs only inside the else branch.
                    if (!units.ContainsKey(sysproc.m_UnitID))
                    {
                        log.Log("  Unit {0} for sysproc {1} does not exist", sysproc.m_UnitID, sysproc.m_nSysProcID);
                    }
                    else
                    {
                        UnitDef unit = units[sysproc.m_UnitID];
                        // A missing site falls back to "?" so the log line still prints.
                        string sitename = sites.ContainsKey(unit.siteID) ? sites[unit.siteID].description : "?";

                        // The unit pointer's type decides which table holds the owning record.
                        // IDValue is wrapped in that table's ID type for the lookup, and the name
                        // shown differs per type: module name, device serial number, MGD site ID
                        // or CM module name.
                        switch (unit.unitPointer.UnitType)
                        {
                            case UNIT_TYPE.MODULE:
                                string modname = modules.ContainsKey(new ModuleID(unit.unitPointer.IDValue)) ? modules[new ModuleID(unit.unitPointer.IDValue)].m_strModuleName : "?";
                                log.Log("  Sysproc {0} is associated with module {1}: {2}/{3}", sysproc.m_nSysProcID, unit.unitPointer.IDValue, sitename, modname);
                                break;
                            case UNIT_TYPE.DEVICE:
                                string devname = devices.ContainsKey(new DeviceID(unit.unitPointer.IDValue)) ? devices[new DeviceID(unit.unitPointer.IDValue)].m_strSerialNumber : "?";
                                log.Log("  Sysproc {0} is associated with device {1}: {2}/{3}", sysproc.m_nSysProcID, unit.unitPointer.IDValue, sitename, devname);
                                break;
                            case UNIT_TYPE.MGD:
                                string mgdevname = mgdevices.ContainsKey(new MGDDeviceID(unit.unitPointer.IDValue)) ? mgdevices[new MGDDeviceID(unit.unitPointer.IDValue)].m_szSiteID : "?";
                                log.Log("  Sysproc {0} is associated with pulse doppler {1}: {2}/{3}", sysproc.m_nSysProcID, unit.unitPointer.IDValue, sitename, mgdevname);
                                break;
                            case UNIT_TYPE.CMDEVICE:
                                // Nested conditional: "?" when CMDevices failed to load or when
                                // the id is absent from it.
                                string cmdevname = cmdevices != null ? cmdevices.ContainsKey(new CMDeviceID(unit.unitPointer.IDValue)) ? cmdevices[new CMDeviceID(unit.unitPointer.IDValue)]._moduleName : "?" : "?";
                                log.Log("  Sysproc {0} is associated with Signature {1}: {2}/{3}", sysproc.m_nSysProcID, unit.unitPointer.IDValue, sitename, cmdevname);
                                break;
                            default:
                                log.Log("  The device associated with Unit {0} for sysproc {1} has an unknown type of {2}", sysproc.m_UnitID, sysproc.m_nSysProcID, unit.unitPointer.UnitType);
                                break;
                        }

                        if (fix)
                        {
                            if (conn.CreateSQLCommand("UPDATE tblSysProcs SET sSysProcName='FIXME" + sysproc.m_nSysProcID.ToString() + "' WHERE uilSysProcID=" + sysproc.m_nSysProcID.ToString()).ExecuteNonQuery(null) > 0)
                            {
                                log.Log("  Sysproc {0} fixed", sysproc.m_nSysProcID);
                            }
                            else
                            {
                                log.Log("  Sysproc {0} not fixed", sysproc.m_nSysProcID);
                                success = false;
                            }
                        }
                    }
                }
            }
            
            if (fix)
            {
                return success;
            }
            else
            {
                return sucecss;
            }
        }
    }
}
