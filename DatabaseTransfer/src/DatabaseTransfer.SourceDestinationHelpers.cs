/*
 * Provides paired source and destination helpers for a database transfer. Each source wrapper
 * reads m_DBSrc with a null transaction, and each destination wrapper uses m_DBDest with
 * m_TransDest; both forward to a shared worker that takes the transaction and connection as
 * parameters. Cache lookups turn KeyNotFoundException into a -1 identifier, an empty string or an
 * empty array, so callers test values instead of catching. Data sets are gathered along a chain:
 * site, then units, then system processes, then data set IDs, then full data set records stamped
 * with their site description. Sample reads and deletes depend on the shared fields m_DateRange,
 * m_DateTimeBegin and m_DateTimeEnd, which must be set before these calls.
 */
using System;
using System.Collections.Generic;
using LorsaNor;


namespace DatabaseTransfer
{
    public partial class DatabaseTransfer : System.IDisposable
    {
        /// <summary>
        /// Only a destination variant exists. The update runs inside m_TransDest, so it becomes
        /// part of whatever that transaction later commits or rolls back.
        /// </summary>
        protected void UpdateDestinationCMDevice(CMDeviceDef dd)
        {
            UpdateCMDevice(m_TransDest, m_DBDest.Connection, dd);
        }

        /// <summary>
        /// A new MGDDevice accessor is built on the given connection for every call, and dd is
        /// applied under trans. Nothing here checks first that the device exists, so what Update
        /// does with an unknown device decides the outcome.
        /// </summary>
        protected void UpdateMGDDevice(IDatabaseTransaction trans, IDatabaseConnection conn, MGDDeviceDef dd)
        {
            MGDDevice DB = new MGDDevice(conn);

            DB.Update(trans, dd);
        }

        /// <summary>
        /// Follows the same pattern as UpdateMGDDevice, but with a CMDevice accessor over the given
        /// connection.
        /// </summary>
        protected void UpdateCMDevice(IDatabaseTransaction trans, IDatabaseConnection conn, CMDeviceDef dd)
        {
            CMDevice DB = new CMDevice(conn);

            DB.Update(trans, dd);
        }

        /// <summary>
        /// Every Source and Destination wrapper pair in this class differs only in its arguments.
        /// Source passes null and m_DBSrc.Connection; Destination passes m_TransDest and
        /// m_DBDest.Connection, so destination reads go through the same transaction object as
        /// destination writes.
        /// </summary>
        protected ModuleID FindSourceModuleID(UnitID UnitID)
        {
            return FindModuleID(null, m_DBSrc.Connection, UnitID);
        }

        protected ModuleID FindDestinationModuleID(UnitID UnitID)
        {
            return FindModuleID(m_TransDest, m_DBDest.Connection, UnitID);
        }

        /// <summary>
        /// Resolves a unit to its module through the connection's cache. Only KeyNotFoundException
        /// is caught; any other exception from the cache propagates to the caller. For example, a
        /// unit with no cached module yields ModuleID(-1).
        /// </summary>
        protected ModuleID FindModuleID(IDatabaseTransaction trans, IDatabaseConnection conn, UnitID unitID)
        {
            try
            {
                ModuleDef mod = conn.Cache.GetModuleByUnitID(trans, unitID);

                return mod.m_nModuleID;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // if that module doesn't exist then return -1
            }

            // This line is reached only after the lookup threw KeyNotFoundException. The value -1
            // is the not-found marker used by every identifier lookup in this class, so callers
            // compare against it.
            return new ModuleID(-1);
        }

        protected DeviceID FindSourceDeviceID(UnitID UnitID)
        {
            return FindDeviceID(null, m_DBSrc.Connection, UnitID);
        }

        protected DeviceID FindDestinationDeviceID(UnitID UnitID)
        {
            return FindDeviceID(m_TransDest, m_DBDest.Connection, UnitID);
        }

        /// <summary>
        /// Works the same way as FindModuleID, but reads the device's m_nDeviceID from the cache
        /// entry for the unit.
        /// </summary>
        protected DeviceID FindDeviceID(IDatabaseTransaction trans, IDatabaseConnection conn, UnitID unitID)
        {
            try
            {
                DeviceDef dev = conn.Cache.GetDeviceByUnitID(trans, unitID);

                return dev.m_nDeviceID;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // if that device doesn't exist then return -1
            }

            // This is the not-found marker for a device, returned only after KeyNotFoundException.
            return new DeviceID(-1);
        }

        protected MGDDeviceID FindSourceMGDDeviceID(UnitID UnitID)
        {
            return FindMGDDeviceID(null, m_DBSrc.Connection, UnitID);
        }

        protected MGDDeviceID FindDestinationMGDDeviceID(UnitID UnitID)
        {
            return FindMGDDeviceID(m_TransDest, m_DBDest.Connection, UnitID);
        }

        /// <summary>
        /// MGD device entries expose their identifier as m_nID rather than m_nDeviceID. A missing
        /// unit still maps to -1.
        /// </summary>
        protected MGDDeviceID FindMGDDeviceID(IDatabaseTransaction trans, IDatabaseConnection conn, UnitID unitID)
        {
            try
            {
                MGDDeviceDef dev = conn.Cache.GetMGDDeviceByUnitID(trans, unitID);

                return dev.m_nID;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // if that device doesn't exist then return -1
            }

            return new MGDDeviceID(-1);
        }

        protected UnitID FindSourceUnitIDByDeviceID(DeviceID ID)
        {
            return FindUnitIDByDeviceID(null, m_DBSrc.Connection, ID);
        }

        protected UnitID FindDestinationUnitIDByDeviceID(DeviceID ID)
        {
            return FindUnitIDByDeviceID(m_TransDest, m_DBDest.Connection, ID);
        }

        protected UnitID FindDestinationUnitIDByCMDeviceID(CMDeviceID ID)
        {
            return FindUnitIDByCMDeviceID(m_TransDest, m_DBDest.Connection, ID);
        }

        /// <summary>
        /// Does the reverse of FindDeviceID, mapping a device identifier back to the owning unit's
        /// m_UnitID. An unknown device identifier gives UnitID(-1).
        /// </summary>
        protected UnitID FindUnitIDByDeviceID(IDatabaseTransaction trans, IDatabaseConnection conn, DeviceID ID)
        {
            try
            {
                DeviceDef dev = conn.Cache.GetDeviceByDeviceID(trans, ID);

                return dev.m_UnitID;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // if that device doesn't exist then return -1
            }

            return new UnitID(-1);
        }

        /// <summary>
        /// Reverse lookup for CM devices. The unit is read from the _unitID field rather than from
        /// m_UnitID, and the not-found case again gives UnitID(-1).
        /// </summary>
        protected UnitID FindUnitIDByCMDeviceID(IDatabaseTransaction trans, IDatabaseConnection conn, CMDeviceID ID)
        {
            try
            {
                CMDeviceDef dev = conn.Cache.GetCMDeviceByDeviceID(trans, ID);

                return dev._unitID;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // if that device doesn't exist then return -1
            }

            return new UnitID(-1);
        }

        protected UnitID FindSourceUnitIDByModuleID(ModuleID ID)
        {
            return FindUnitIDByModuleID(null, m_DBSrc.Connection, ID);
        }

        protected UnitID FindDestinationUnitIDByModuleID(ModuleID ID)
        {
            return FindUnitIDByModuleID(m_TransDest, m_DBDest.Connection, ID);
        }

        /// <summary>
        /// Maps a module back to its unit through the cache. An unknown module gives UnitID(-1)
        /// instead of an exception.
        /// </summary>
        protected UnitID FindUnitIDByModuleID(IDatabaseTransaction trans, IDatabaseConnection conn, ModuleID ID)
        {
            try
            {
                ModuleDef mod = conn.Cache.GetModuleByModuleID(trans, ID);

                return mod.m_UnitID;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // if that module doesn't exist then return -1
            }

            return new UnitID(-1);
        }

        protected UnitID FindSourceUnitIDByMGDDeviceID(MGDDeviceID ID)
        {
            return FindUnitIDByMGDDeviceID(null, m_DBSrc.Connection, ID);
        }

        protected UnitID FindDestinationUnitIDByMGDDeviceID(MGDDeviceID ID)
        {
            return FindUnitIDByMGDDeviceID(m_TransDest, m_DBDest.Connection, ID);
        }

        /// <summary>
        /// Reverse lookup by MGD device identifier, with the same -1 result when
        /// KeyNotFoundException is thrown.
        /// </summary>
        protected UnitID FindUnitIDByMGDDeviceID(IDatabaseTransaction trans, IDatabaseConnection conn, MGDDeviceID ID)
        {
            try
            {
                MGDDeviceDef dev = conn.Cache.GetMGDDeviceByMGDDeviceID(trans, ID);

                return dev.m_UnitID;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // if that device doesn't exist then return -1
            }

            return new UnitID(-1);
        }

        protected UnitID FindSourceUnitIDByMGDDeviceSerialNumber(string SerialNumber)
        {
            return FindUnitIDByMGDDeviceSerialNumber(null, m_DBSrc.Connection, SerialNumber);
        }

        protected UnitID FindDestinationUnitIDByMGDDeviceSerialNumber(string SerialNumber)
        {
            return FindUnitIDByMGDDeviceSerialNumber(m_TransDest, m_DBDest.Connection, SerialNumber);
        }

        /// <summary>
        /// Unlike the keyed lookups above, this one scans every cached MGD device in array order
        /// and compares serial numbers with the string == operator, which is ordinal and
        /// case-sensitive. The first match wins. No exception is caught here, so only a failure of
        /// GetAllMGDDevices itself escapes.
        /// </summary>
        protected UnitID FindUnitIDByMGDDeviceSerialNumber(IDatabaseTransaction trans, IDatabaseConnection conn, string SerialNumber)
        {
            MGDDeviceDef[] AllMGDDevices = conn.Cache.GetAllMGDDevices(trans);

            foreach (MGDDeviceDef currMGDDevice in AllMGDDevices)
            {
                if (currMGDDevice.m_szSerialNumber == SerialNumber)
                {
                    return currMGDDevice.m_UnitID;
                }
            }

            // Reached when no serial number matched, including when the device array is empty. It
            // yields the usual UnitID(-1) marker.
            return new UnitID(-1);
        }

        protected UnitID FindSourceUnitIDByMGDDeviceSiteID(string SiteID)
        {
            return FindUnitIDByMGDDeviceSiteID(null, m_DBSrc.Connection, SiteID);
        }

        protected UnitID FindDestinationUnitIDByMGDDeviceSiteID(string SiteID)
        {
            return FindUnitIDByMGDDeviceSiteID(m_TransDest, m_DBDest.Connection, SiteID);
        }

        /// <summary>
        /// Uses the same linear scan as the serial-number search, keyed on the device's m_szSiteID
        /// string. It is a plain string comparison, not a SiteID lookup, and the first matching
        /// device in array order decides the unit.
        /// </summary>
        protected UnitID FindUnitIDByMGDDeviceSiteID(IDatabaseTransaction trans, IDatabaseConnection conn, string SiteID)
        {
            MGDDeviceDef[] AllMGDDevices = conn.Cache.GetAllMGDDevices(trans);

            foreach (MGDDeviceDef currMGDDevice in AllMGDDevices)
            {
                if (currMGDDevice.m_szSiteID == SiteID)
                {
                    return currMGDDevice.m_UnitID;
                }
            }

            // Reached when no device's site string matched, including an empty device array.
            return new UnitID(-1);
        }
        

        /// <summary>
        /// Writes the unit row to the source database with a null transaction, outside m_TransDest.
        /// </summary>
        protected void UpdateSourceUnitsTable(UnitDef ud)
        {
            UpdateUnitsTable(null, m_DBSrc.Connection, ud);
        }

        protected void UpdateDestinationUnitsTable(UnitDef ud)
        {
            UpdateUnitsTable(m_TransDest, m_DBDest.Connection, ud);
        }

        /// <summary>
        /// Builds a fresh Unit accessor on the given connection and applies ud under trans. No
        /// existence check is made first.
        /// </summary>
        protected void UpdateUnitsTable(IDatabaseTransaction trans, IDatabaseConnection conn, UnitDef ud)
        {
            Unit DB = new Unit(conn);

            DB.Update(trans, ud);
        }



        /// <summary>
        /// Looks up the units for the site on the source side first, then passes that array on.
        /// System processes are therefore found only for units that the source cache lists under
        /// this site.
        /// </summary>
        protected List<CSysProcDataEx> GetSourceSysProcsBySiteID(SiteID SiteID)
        {
            UnitDef[] UnitDefArray = GetSourceUnitsBySiteID(SiteID);

            return GetSysProcsBySiteID(null, m_DBSrc.Connection, UnitDefArray, SiteID);
        }

        /// <summary>
        /// Destination counterpart. Both the unit list and the system process reads go through
        /// m_TransDest.
        /// </summary>
        protected List<CSysProcDataEx> GetDestinationSysProcsBySiteID(SiteID SiteID)
        {
            UnitDef[] UnitDefArray = GetDestinationUnitsBySiteID(SiteID);

            return GetSysProcsBySiteID(m_TransDest, m_DBDest.Connection, UnitDefArray, SiteID);
        }

        /// <summary>
        /// Joins the per-unit lists in the order of UnitDefArray, so the result is grouped by unit.
        /// An empty unit array, or units with no processes, give an empty list rather than null.
        /// </summary>
        protected List<CSysProcDataEx> GetSysProcsBySiteID(IDatabaseTransaction trans, IDatabaseConnection conn, UnitDef[] UnitDefArray, SiteID SiteID)
        {
            List<CSysProcDataEx> SysProcList = new List<CSysProcDataEx>();

            foreach (UnitDef ud in UnitDefArray)
            {
                List<CSysProcDataEx> SysProcs = GetSysProcsByUnitID(trans, conn, ud);

                if (SysProcs.Count > 0)
                {
                    // Inserting at SysProcList.Count appends the unit's processes to the end,
                    // which keeps the earlier units first.
                    SysProcList.InsertRange(SysProcList.Count, SysProcs);
                }
            }
            return SysProcList;
        }

        /// <summary>
        /// Works in two phases. It first fetches summary info for every system process of the unit
        /// and collects their IDs, then loads each process's full data by ID. A process whose full
        /// load returns false is skipped silently, so the result can hold fewer entries than the
        /// info array.
        /// </summary>
        protected List<CSysProcDataEx> GetSysProcsByUnitID(IDatabaseTransaction trans, IDatabaseConnection conn, UnitDef ud)
        {
            List<CSysProcDataEx> SysProcList = new List<CSysProcDataEx>();

            CSysProcs DB = new CSysProcs(conn);

            List<SysProcID> SysProcIDList = new List<SysProcID>();

            bool bRetVal = false;

            CSysProcInfoArray SysProcInfoArray = DB.GetAllSysProcInfoByUnitID(trans, ud.id, out bRetVal);

            // The list is filled only when the call reported success and returned at least one
            // entry. Otherwise the empty list is returned.
            if ((bRetVal == true) && (SysProcInfoArray.m_nCount != 0))
            {
                foreach (CSysProcInfoEx sysprocinfo in SysProcInfoArray.m_cSysProcInfo)
                {
                    SysProcIDList.Add(sysprocinfo.m_nSysProcID);
                }

                // This object is only a starting value. Because sysprocdata is an out argument,
                // each GetSysProcBySysProcID call assigns it again before it is added.
                CSysProcDataEx sysprocdata = new CSysProcDataEx();

                foreach (SysProcID id in SysProcIDList)
                {
                    if (DB.GetSysProcBySysProcID(trans, id, out sysprocdata) == true)
                    {
                        SysProcList.Add(sysprocdata);
                    }
                }
            }
            return SysProcList;
        }

        protected List<SiteDef> GetAllSourceSites(SiteID[] siteIDs)
        {
            return GetAllSites(null, m_DBSrc.Connection, siteIDs);
        }

        protected List<SiteDef> GetAllDestinationSites(SiteID[] siteIDs)
        {
            return GetAllSites(m_TransDest, m_DBDest.Connection, siteIDs);
        }

        /// <summary>
        /// Makes one cache lookup per identifier, in input order, and duplicate identifiers produce
        /// duplicate entries. Nothing is caught here, unlike GetSitesByDescription, so one failing
        /// lookup aborts the whole list.
        /// </summary>
        protected List<SiteDef> GetAllSites(IDatabaseTransaction trans, IDatabaseConnection conn, SiteID[] siteIDs)
        {
            List<SiteDef> SiteDefList = new List<SiteDef>();

            foreach (SiteID siteid in siteIDs)
            {
                SiteDefList.Add(conn.Cache.GetSiteBySiteID(trans, siteid));
            }
            return SiteDefList;
        }

        /// <summary>
        /// Projects site records to their identifiers, keeping the order of the list.
        /// </summary>
        protected List<SiteID> GetSiteIDs(List<SiteDef> SiteDefList)
        {
            List<SiteID> SiteIDList = new List<SiteID>();

            foreach (SiteDef sd in SiteDefList)
            {
                SiteIDList.Add(sd.id);
            }
            return SiteIDList;
        }

        protected SiteDef[] GetSourceSitesByDescription(string description)
        {
            return GetSitesByDescription(null, m_DBSrc.Connection, description);
        }

        protected SiteDef[] GetDestinationSitesByDescription(string description)
        {
            return GetSitesByDescription(m_TransDest, m_DBDest.Connection, description);
        }

        /// <summary>
        /// Returns at most one site: a one-element array when the description is found, and an
        /// empty array on KeyNotFoundException. The array shape lets callers simply loop over the
        /// result.
        /// </summary>
        protected SiteDef[] GetSitesByDescription(IDatabaseTransaction trans, IDatabaseConnection conn, string description)
        {
            List<SiteDef> SiteDefList = new List<SiteDef>();

            try
            {
                SiteDefList.Add(conn.Cache.GetSiteByDescription(trans, description));
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
            }

            // Holds zero or one element, depending on whether the cache lookup succeeded.
            return SiteDefList.ToArray();
        }


        /// <summary>
        /// Reads the source units of the site and keeps only their identifiers, in the cache's
        /// order.
        /// </summary>
        protected List<UnitID> GetSourceUnitIDsBySiteID(SiteID SiteID)
        {
            UnitDef[] UnitDefArray = GetSourceUnitsBySiteID(SiteID);

            return GetUnitIDsBySiteID(UnitDefArray);
        }

        protected List<UnitID> GetDestinationUnitIDsBySiteID(SiteID SiteID)
        {
            UnitDef[] UnitDefArray = GetDestinationUnitsBySiteID(SiteID);

            return GetUnitIDsBySiteID(UnitDefArray);
        }

        /// <summary>
        /// Despite its name, this method does no lookup. It only copies ud.id from each entry of
        /// the given array, in order.
        /// </summary>
        protected List<UnitID> GetUnitIDsBySiteID(UnitDef[] UnitDefArray)
        {
            List<UnitID> UnitIDList = new List<UnitID>();

            foreach (UnitDef ud in UnitDefArray)
            {
                UnitIDList.Add(ud.id);
            }
            return UnitIDList;
        }

        protected UnitDef[] GetSourceUnitsBySiteID(SiteID SiteID)
        {
            return GetUnitsBySiteID(null, m_DBSrc.Connection, SiteID);
        }

        protected UnitDef[] GetDestinationUnitsBySiteID(SiteID SiteID)
        {
            return GetUnitsBySiteID(m_TransDest, m_DBDest.Connection, SiteID);
        }

        /// <summary>
        /// ToArray copies the cache's result into an array, so callers get an array they can index.
        /// </summary>
        protected UnitDef[] GetUnitsBySiteID(IDatabaseTransaction trans, IDatabaseConnection conn, SiteID SiteID)
        {
            return conn.Cache.GetUnitsBySiteID(trans, SiteID).ToArray();
        }


        protected List<DataTypeID> GetSourceDataTypeIDs()
        {
            return GetDataTypeIDs(null, m_DBSrc.Connection);
        }

        protected List<DataTypeID> GetDestinationDataTypeIDs()
        {
            return GetDataTypeIDs(m_TransDest, m_DBDest.Connection);
        }

        /// <summary>
        /// Collects the identifier of every data type the cache returns, in the cache's order. An
        /// empty cache gives an empty list.
        /// </summary>
        protected List<DataTypeID> GetDataTypeIDs(IDatabaseTransaction trans, IDatabaseConnection conn)
        {
            List<DataTypeID> DataTypeIDList = new List<DataTypeID>();

            DataTypeDef[] DataTypeList = conn.Cache.GetAllDataTypes(trans);

            foreach (DataTypeDef dtd in DataTypeList)
            {
                DataTypeIDList.Add(dtd.id);
            }
            return DataTypeIDList;
        }

        protected string GetSourceSiteName(SiteID SiteID)
        {
            return GetSiteName(null, m_DBSrc.Connection, SiteID);
        }

        protected string GetDestinationSiteName(SiteID SiteID)
        {
            return GetSiteName(m_TransDest, m_DBDest.Connection, SiteID);
        }

        /// <summary>
        /// Returns the site's description as its name. A missing site gives an empty string instead
        /// of an exception, so GetDataSets can still stamp m_strSiteName for data sets whose site
        /// is unknown.
        /// </summary>
        protected string GetSiteName(IDatabaseTransaction trans, IDatabaseConnection conn, SiteID SiteID)
        {
            string szSiteName = "";

            try
            {
                szSiteName = conn.Cache.GetSiteBySiteID(trans, SiteID).description;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                szSiteName = "";
            }
            return szSiteName;
        }

        protected SiteID GetSourceSiteID(string SiteName)
        {
            return GetSiteID(null, m_DBSrc.Connection, SiteName);
        }

        protected SiteID GetDestinationSiteID(string SiteName)
        {
            return GetSiteID(m_TransDest, m_DBDest.Connection, SiteName);
        }

        /// <summary>
        /// Does the inverse of GetSiteName, turning a description into an identifier. It returns
        /// SiteID(-1) when the cache throws KeyNotFoundException.
        /// </summary>
        protected SiteID GetSiteID(IDatabaseTransaction trans, IDatabaseConnection conn, string SiteName)
        {
            SiteID ID;

            try
            {
                ID = conn.Cache.GetSiteByDescription(trans, SiteName).id;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                ID = new SiteID(-1);
            }
            return ID;
        }

        /// <summary>
        /// Source pipeline: site, then its system processes through the units, then the cached data
        /// set of each process, then the full records through GetDataSets. A process with no cached
        /// data set is skipped rather than failing the whole call.
        /// </summary>
        protected List<CDataSetEx> GetSourceDataSets(SiteID SiteID)
        {
            List<CSysProcDataEx> SysProcs = GetSourceSysProcsBySiteID(SiteID);

            List<DataSetID> DataSetIDList = new List<DataSetID>();

            foreach (CSysProcDataEx sysprocdata in SysProcs)
            {
                try
                {
                    CDataSetEx ds = m_DBSrc.Connection.Cache.GetDataSetBySysProcID(null, sysprocdata.m_nSysProcID);

                    DataSetIDList.Add(ds.m_nDataSetID);
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                    // if that sysproc doesn't exist then doesn't do anything
                }

            }
            return GetDataSets(null, m_DBSrc.Connection, DataSetIDList);
        }

        /// <summary>
        /// Works like GetSourceDataSets, but starts from the cached system processes of a single
        /// unit instead of every unit of a site.
        /// </summary>
        protected List<CDataSetEx> GetSourceDataSetsByUnitID(UnitID unitID)
        {
            List<CSysProcDataEx> SysProcs = m_DBSrc.Connection.Cache.GetSysProcsByUnitID(null, unitID);

            List<DataSetID> DataSetIDList = new List<DataSetID>();

            foreach (CSysProcDataEx sysprocdata in SysProcs)
            {
                try
                {
                    CDataSetEx ds = m_DBSrc.Connection.Cache.GetDataSetBySysProcID(null, sysprocdata.m_nSysProcID);

                    DataSetIDList.Add(ds.m_nDataSetID);
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                    // if that sysproc doesn't exist then doesn't do anything
                }

            }
            return GetDataSets(null, m_DBSrc.Connection, DataSetIDList);
        }

        /// <summary>
        /// Destination version of the site pipeline. Every cache read and the final load pass
        /// m_TransDest.
        /// </summary>
        protected List<CDataSetEx> GetDestinationDataSets(SiteID SiteID)
        {
            List<CSysProcDataEx> SysProcs = GetDestinationSysProcsBySiteID(SiteID);

            List<DataSetID> DataSetIDList = new List<DataSetID>();

            foreach (CSysProcDataEx sysprocdata in SysProcs)
            {
                try
                {
                    CDataSetEx ds = m_DBDest.Connection.Cache.GetDataSetBySysProcID(m_TransDest, sysprocdata.m_nSysProcID);

                    DataSetIDList.Add(ds.m_nDataSetID);
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                    // if that sysproc doesn't exist then doesn't do anything
                }

            }
            return GetDataSets(m_TransDest, m_DBDest.Connection, DataSetIDList);
        }
        
        protected List<CDataSetEx> GetDestinationDataSetsByUnitID(UnitID unitID)
        {
            // The system process list is read through m_TransDest, like the data set
            // lookups below, so processes added inside the open transaction
            // are seen by this call.
            List<CSysProcDataEx> SysProcs = m_DBDest.Connection.Cache.GetSysProcsByUnitID(m_TransDest, unitID);

            List<DataSetID> DataSetIDList = new List<DataSetID>();

            foreach (CSysProcDataEx sysprocdata in SysProcs)
            {
                try
                {
                    CDataSetEx ds = m_DBDest.Connection.Cache.GetDataSetBySysProcID(m_TransDest, sysprocdata.m_nSysProcID);

                    DataSetIDList.Add(ds.m_nDataSetID);
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                    // if that sysproc doesn't exist then doesn't do anything
                }

            }
            return GetDataSets(m_TransDest, m_DBDest.Connection, DataSetIDList);
        }

        /// <summary>
        /// Loads each data set by identifier through one CDataSets accessor, then fills in its site
        /// name from the same connection and transaction. An identifier whose load returns false is
        /// dropped, so the list can be shorter than DataSetIDList.
        /// </summary>
        protected List<CDataSetEx> GetDataSets(IDatabaseTransaction trans, IDatabaseConnection conn, List<DataSetID> DataSetIDList)
        {
            List<CDataSetEx> DataSetList = new List<CDataSetEx>();

            CDataSets DB = new CDataSets(conn);

            foreach (DataSetID id in DataSetIDList)
            {
                CDataSetEx dse;

                // A new CDataSetEx is created for each identifier before the ref call, so one
                // iteration never starts from the previous record.
                dse = new CDataSetEx();

                if (DB.GetDataSetOnDataSetID(trans, id, ref dse) == true)
                {
                    // Turns m_nSiteID into the site description. An unknown site leaves the name
                    // empty rather than dropping the data set.
                    dse.m_strSiteName = GetSiteName(trans, conn, dse.m_nSiteID);

                    DataSetList.Add(dse);
                }
            }
            return DataSetList;
        }

        /// <summary>
        /// The caller supplies the object to be filled by ref. The return value is the loader's
        /// success flag, and no site name is filled in here, unlike in GetDataSets.
        /// </summary>
        protected bool GetSourceDataSetByDatasetID(DataSetID DatasetID, ref CDataSetEx DataSet)
        {
            CDataSets DB = new CDataSets(m_DBSrc.Connection);

            return DB.GetDataSetOnDataSetID(null, DatasetID, ref DataSet);
        }

        protected bool GetDestinationDataSetByDatasetID(DataSetID DatasetID, ref CDataSetEx DataSet)
        {
            CDataSets DB = new CDataSets(m_DBDest.Connection);

            return DB.GetDataSetOnDataSetID(m_TransDest, DatasetID, ref DataSet);
        }
        
        /// <summary>
        /// Convenience overloads that take the data set record and pass on only its m_nDataSetID.
        /// </summary>
        protected DataSample[] GetSourceData(CDataSetEx DataSet, DataSourceType SourceType)
        {
            return GetSourceData(DataSet.m_nDataSetID, SourceType);
        }

        protected DataSample[] GetDestinationData(CDataSetEx DataSet, DataSourceType SourceType)
        {
            return GetDestinationData(DataSet.m_nDataSetID, SourceType);
        }

        protected DataSample[] GetSourceData(DataSetID DataSetID, DataSourceType SourceType)
        {
            return GetData(null, m_DBSrc.Connection, DataSetID, SourceType);
        }

        protected DataSample[] GetDestinationData(DataSetID DataSetID, DataSourceType SourceType)
        {
            return GetData(m_TransDest, m_DBDest.Connection, DataSetID, SourceType);
        }

        /// <summary>
        /// Returns an empty array, never null, when SourceType is neither ORIGINAL nor EDITED, or
        /// when m_DateRange matches none of the three handled modes. For example, EDITED with
        /// ByAcquisitionTime returns the edited samples between m_DateTimeBegin and m_DateTimeEnd.
        /// </summary>
        protected DataSample[] GetData(IDatabaseTransaction trans, IDatabaseConnection conn, DataSetID DataSetID, DataSourceType SourceType)
        {
            DataSample[] samples = new DataSample[0];

            if ((SourceType == DataSourceType.ORIGINAL) || (SourceType == DataSourceType.EDITED))
            {
                Data DB = new Data(conn);

                // The date range mode decides which overload runs: AllData ignores the window,
                // ByAcquisitionTime passes it to the plain getters, and ByCollectionTime uses
                // the collection-time getters.
                if (m_DateRange == DateRangeType.AllData)
                {
                    if (SourceType == DataSourceType.EDITED)
                    {
                        samples = DB.GetEditedData(trans, DataSetID);
                    }
                    else
                    {
                        samples = DB.GetOriginalData(trans, DataSetID);
                    }
                }
                else if  (m_DateRange == DateRangeType.ByAcquisitionTime)
                {
                    if (SourceType == DataSourceType.EDITED)
                    {
                        samples = DB.GetEditedData(trans, DataSetID, m_DateTimeBegin, m_DateTimeEnd);
                    }
                    else
                    {
                        samples = DB.GetOriginalData(trans, DataSetID, m_DateTimeBegin, m_DateTimeEnd);
                    }
                }
                else if (m_DateRange == DateRangeType.ByCollectionTime)
                {
                    if (SourceType == DataSourceType.EDITED)
                    {
                        samples = DB.GetEditedDataByCollectionTime(trans, DataSetID, m_DateTimeBegin, m_DateTimeEnd);
                    }
                    else
                    {
                        samples = DB.GetOriginalDataByCollectionTime(trans, DataSetID, m_DateTimeBegin, m_DateTimeEnd);
                    }
                }
            }
            return samples;
        }

        /// <summary>
        /// Deletes the data set's samples from the source database with a null transaction. The
        /// window is chosen from the same m_DateRange, m_DateTimeBegin and m_DateTimeEnd fields
        /// that GetData reads.
        /// </summary>
        protected void DeleteOriginalData(CDataSetEx DataSet)
        {
            DeleteData(null, m_DBSrc.Connection, DataSet.m_nDataSetID);
        }

        /// <summary>
        /// Any mode other than AllData or ByAcquisitionTime falls into the collection-time delete,
        /// whereas GetData reads nothing for unhandled modes. Every branch passes true as the final
        /// argument.
        /// </summary>
        protected void DeleteData(IDatabaseTransaction trans, IDatabaseConnection conn, DataSetID DataSetID)
        {
            Data DB = new Data(conn);

            if (m_DateRange == DateRangeType.AllData)
            {
                DB.DeleteDataSamples(trans, DataSetID, true);
            }
            else if (m_DateRange == DateRangeType.ByAcquisitionTime)
            {
                DB.DeleteDataSamples(trans, DataSetID, m_DateTimeBegin, m_DateTimeEnd, true);
            }
            else
            {
                DB.DeleteDataSamplesByCollectionTime(trans, DataSetID, m_DateTimeBegin, m_DateTimeEnd, true);
            }
        }

        /// <summary>
        /// Writes to the source with a null transaction and a new editedSamples dictionary each
        /// call, so nothing is shared between calls. iCurrentPoint is passed by ref, so the value
        /// WriteData leaves in it reaches the caller and can carry into the next call alongside
        /// iTotalPoints.
        /// </summary>
        protected void WriteSourceData(DataSample[] DataSampleArray, bool needID,  int iTotalPoints, ref int iCurrentPoint, bool newDataset)
        {
            Dictionary<DataID, DataSample> editedSamples = new Dictionary<DataID,DataSample>();
            WriteData(null, m_DBSrc.Connection, DataSampleArray, needID, iTotalPoints, ref iCurrentPoint, newDataset, ref editedSamples);
        }

        /// <summary>
        /// Destination write inside m_TransDest. The editedSamples dictionary is local to this
        /// call, so any entries WriteData puts in it are discarded on return.
        /// </summary>
        protected void WriteDestinationData(DataSample[] DataSampleArray, bool needID, int iTotalPoints, ref int iCurrentPoint, bool newDataset)
        {
            Dictionary<DataID, DataSample> editedSamples = new Dictionary<DataID, DataSample>();
            WriteData(m_TransDest, m_DBDest.Connection, DataSampleArray, needID, iTotalPoints, ref iCurrentPoint, newDataset, ref editedSamples);
        }

        /// <summary>
        /// This overload takes the caller's dictionary by ref, so the same editedSamples can be
        /// reused across several writes and the entries from one call stay available to the next.
        /// </summary>
        protected void WriteDestinationData(DataSample[] DataSampleArray, bool needID, int iTotalPoints, ref int iCurrentPoint, bool newDataset, ref Dictionary<DataID, DataSample> editedSamples)
        {
            WriteData(m_TransDest, m_DBDest.Connection, DataSampleArray, needID, iTotalPoints, ref iCurrentPoint, newDataset, ref editedSamples);
        }
    }
}
