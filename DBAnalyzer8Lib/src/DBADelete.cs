/*
 * Removes a site, its units and the rows that depend on them through an IDatabaseConnection,
 * mostly by building SQL text from ID values and running it. A unit is removed by dispatching on
 * its type to a per-type routine. That routine clears data sets, system processes and (for modules
 * and devices) primary devices with their data points, then the type-specific row, the Units row
 * and finally the matching node tree. Each step reads the IDs it needs before the rows holding
 * them are deleted, and the connection cache for data sets, system processes, primary devices,
 * units and nodes is invalidated around the deletes that touch them.
 */
using System;
using System.Collections.Generic;
using LorsaNor;
using System.Data;

namespace DBAnalyzer8Lib
{
    class DBADelete
    {
        /// <summary>
        /// Deletes every Alarms row for the site; any exception is caught and dropped, so the call
        /// returns even when the statement fails.
        /// </summary>
        static void DeleteAlarm(IDatabaseConnection conn, SiteID siteID)
        {
            try { conn.CreateSQLCommand("DELETE FROM Alarms WHERE SiteID = " + siteID.ToString()).ExecuteNonQuery(null); }
            catch (Exception) { }
        }

        /// <summary>
        /// This and DeleteAlarmNotification follow the same pattern against the uilSiteID column of
        /// their tables, also discarding any failure.
        /// </summary>
        static void DeleteAlarmGeneration(IDatabaseConnection conn, SiteID siteID)
        {
            try { conn.CreateSQLCommand("DELETE FROM tblAlarmGeneration WHERE uilSiteID = " + siteID.ToString()).ExecuteNonQuery(null); }
            catch (Exception) { }
        }

        static void DeleteAlarmNotification(IDatabaseConnection conn, SiteID siteID)
        {
            try { conn.CreateSQLCommand("DELETE FROM tblAlarmNotification WHERE uilSiteID = " + siteID.ToString()).ExecuteNonQuery(null); }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes the site record through Site.Delete with an ID query; only the delete sits
        /// inside the try, so a failure while constructing Site still propagates.
        /// </summary>
        static void DeleteSite(IDatabaseConnection conn, SiteID siteID)
        {
            Site site = new Site(conn);
            try
            {
                QueryProperties qp = new QueryProperties(QueryProperty.ID, siteID.IDValue);
                site.Delete(null, qp);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reads every unit of the site and hands each to DeleteUnitByUnitDef; an empty array
        /// leaves nothing deleted.
        /// </summary>
        static void DeleteUnit(IDatabaseConnection conn, SiteID siteID)
        {
            Unit unit = new Unit(conn);
            QueryProperties qp = new QueryProperties(QueryProperty.SITEID, siteID.IDValue);
            UnitDef[] unitdefs = unit.Read(null, qp);

            foreach (UnitDef unitdef in unitdefs)
            {
                DeleteUnitByUnitDef(conn, unitdef);
            }
        }

        /// <summary>
        /// Same walk as the site overload, but the unit query is filtered by unit ID instead of
        /// site ID.
        /// </summary>
        static void DeleteUnit(IDatabaseConnection conn, UnitID unitID)
        {
            Unit unit = new Unit(conn);
            QueryProperties qp = new QueryProperties(QueryProperty.UNITID, unitID.IDValue);
            UnitDef[] unitdefs = unit.Read(null, qp);

            foreach (UnitDef unitdef in unitdefs)
            {
                DeleteUnitByUnitDef(conn, unitdef);
            }
        }

        /// <summary>
        /// Picks the removal routine from the unit's type (device, module, MGD or CM device); any
        /// other type matches no case and nothing is deleted.
        /// </summary>
        static void DeleteUnitByUnitDef(IDatabaseConnection conn, UnitDef unitdef)
        {
            switch (unitdef.unitPointer.UnitType)
            {
                case UNIT_TYPE.DEVICE:
                    DeleteDeviceByUnitID(conn, unitdef.id);
                    break;
                case UNIT_TYPE.MODULE:
                    DeleteModuleByUnitID(conn, unitdef.id);
                    break;
                case UNIT_TYPE.MGD:
                    DeleteMGDDeviceByUnitID(conn, unitdef.id);
                    break;
                case UNIT_TYPE.CMDEVICE:
                    DeleteCMDeviceByUnitID(conn, unitdef.id);
                    break;
            }
        }

        /// <summary>
        /// Collects the uilSysProcID of every tblSysProcs row whose UnitID matches, returning an
        /// empty list when none do. The reader is disposed before returning, so callers can run
        /// further commands on the connection.
        /// </summary>
        static List<SysProcID> GetSysProcIDs(IDatabaseConnection conn, UnitID unitID)
        {
            List<SysProcID> sysprocids = new List<SysProcID>();
            using (IDataReader reader = conn.CreateSQLCommand("SELECT * FROM tblSysProcs WHERE UnitID = " + unitID.ToString()).ExecuteReader(null))
            {
                while (reader.Read())
                {
                    sysprocids.Add(new SysProcID(Convert.ToInt64(reader["uilSysProcID"])));
                }
            }
            return sysprocids;
        }

        /// <summary>
        /// Invalidates the data-set cache and deletes one tblDataSets row; unlike
        /// DeleteDataByUnitID it leaves Data and extended-info rows in place.
        /// </summary>
        static void DeleteDataSetByID(IDatabaseConnection conn, DataSetID id)
        {
            conn.Cache.Invalidate_DataSets();
            conn.CreateSQLCommand("DELETE FROM tblDataSets WHERE uilDataSetID = " + id.ToString()).ExecuteNonQuery(null);
        }

        /// <summary>
        /// The cache is invalidated once before the loop, so an empty list only invalidates and
        /// deletes nothing.
        /// </summary>
        static void DeleteSysProcsBySysProcID(IDatabaseConnection conn, List<SysProcID> sysprocids)
        {
            conn.Cache.Invalidate_tblSysProcs();
            foreach (SysProcID sysprocid in sysprocids)
            {
                conn.CreateSQLCommand("DELETE FROM tblSysProcs WHERE uilSysProcID = " + sysprocid.ToString()).ExecuteNonQuery(null);
            }
        }

        /// <summary>
        /// Works in passes so each lookup runs before the rows it reads are deleted: primary device
        /// IDs for the given system processes, then data-point-set IDs for those devices, then the
        /// deletes. Example: two system processes with one primary device each, each device owning
        /// two sets, give four set IDs, eight data-point statements and then two primary device
        /// deletes.
        /// </summary>
        static void DeletePrimaryDevicesBySysProcID(IDatabaseConnection conn, List<SysProcID> sysprocids)
        {
            List<PrimaryDeviceID> PrimaryDevIDList = new List<PrimaryDeviceID>();
            foreach (SysProcID sysprocid in sysprocids)
            {
                using (IDataReader reader = conn.CreateSQLCommand("SELECT uilPrimaryDeviceID FROM tblPrimaryDevices WHERE uilSysProcID = " + sysprocid.ToString()).ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        PrimaryDevIDList.Add(new PrimaryDeviceID(Convert.ToInt64(reader["uilPrimaryDeviceID"])));
                    }
                }
            }

            List<long> dataPointSetIDList = new List<long>();

            foreach (PrimaryDeviceID primarydevicesID in PrimaryDevIDList)
            {
                using (IDataReader reader = conn.CreateSQLCommand("SELECT uilDataPointsSetID FROM tblDataPointsSets WHERE uilPrimaryDeviceID = " + primarydevicesID.ToString()).ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        dataPointSetIDList.Add(Convert.ToInt64(reader["uilDataPointsSetID"]));
                    }
                }
            }

            // Data points go before their set, and all sets before the primary devices, so child
            // rows are removed ahead of the rows they reference.
            foreach (int uilDataPointsSetID in dataPointSetIDList)
            {
                conn.CreateSQLCommand("DELETE FROM tblDataPoints WHERE uilDataPointsSetID = " + uilDataPointsSetID.ToString()).ExecuteNonQuery(null);
                conn.CreateSQLCommand("DELETE FROM tblDataPointsSets WHERE uilDataPointsSetID = " + uilDataPointsSetID.ToString()).ExecuteNonQuery(null);
            }

            conn.Cache.Invalidate_tblPrimaryDevices();
            foreach (PrimaryDeviceID primarydevicesID in PrimaryDevIDList)
            {
                conn.CreateSQLCommand("DELETE FROM tblPrimaryDevices WHERE uilPrimaryDeviceID = " + primarydevicesID.ToString()).ExecuteNonQuery(null);
            }
        }

        /// <summary>
        /// Removes a module unit; if no module row matches the unit ID it returns at once, leaving
        /// the Units row and node untouched. Only the first module definition supplies the node
        /// pointer.
        /// </summary>
        static void DeleteModuleByUnitID(IDatabaseConnection conn, UnitID unitID)
        {
            Module module = new Module(conn);
            QueryProperties qp = new QueryProperties(QueryProperty.UNITID, unitID);
            ModuleDef[] moduledefs = module.Read(null, qp);

            if (moduledefs.Length == 0)
                return;

            ModuleDef moduledef = moduledefs[0];

            // Must run before the system processes are deleted: its query joins tblDataSets to
            // tblSysProcs on the unit ID and would find no data sets once those rows are gone.
            DeleteDataByUnitID(conn, unitID);

            // The IDs are captured first; primary device removal still works after the
            // system-process rows are gone because it queries tblPrimaryDevices by these saved
            // IDs.
            List<SysProcID> sysprocids = GetSysProcIDs(conn, unitID);
            DeleteSysProcsBySysProcID(conn, sysprocids);
            DeletePrimaryDevicesBySysProcID(conn, sysprocids);

            module.Delete(null, qp);

            conn.Cache.Invalidate_Units();
            new Unit(conn).Delete(null, new QueryProperties(LorsaNor.QueryProperty.ID, unitID));

            // Last step removes the module's node and, recursively, every node below it.
            DeleteNode(conn, moduledef.m_nModuleID, true);
        }

        /// <summary>
        /// Same sequence as module removal, plus the device's tblPartitions and tblDescriptions
        /// rows keyed by the device ID, which are cleared first.
        /// </summary>
        static void DeleteDeviceByUnitID(IDatabaseConnection conn, UnitID unitID)
        {
            Device device = new Device(conn);
            QueryProperties qp = new QueryProperties(QueryProperty.UNITID, unitID);
            DeviceDef[] devicedefs = device.Read(null, qp);

            if (devicedefs.Length == 0)
                return;

            DeviceDef devicedef = devicedefs[0];

            conn.CreateSQLCommand("DELETE FROM tblPartitions WHERE uilDeviceID = " + devicedef.m_nDeviceID.ToString()).ExecuteNonQuery(null);
            conn.CreateSQLCommand("DELETE FROM tblDescriptions WHERE uilDeviceID = " + devicedef.m_nDeviceID.ToString()).ExecuteNonQuery(null);
            
            DeleteDataByUnitID(conn, unitID);

            List<SysProcID> sysprocids = GetSysProcIDs(conn, unitID);
            DeleteSysProcsBySysProcID(conn, sysprocids);
            DeletePrimaryDevicesBySysProcID(conn, sysprocids);

            device.Delete(null, qp);

            conn.Cache.Invalidate_Units();
            new Unit(conn).Delete(null, new QueryProperties(LorsaNor.QueryProperty.ID, unitID));

            DeleteNode(conn, devicedef.m_nDeviceID, true);
        }

        /// <summary>
        /// Follows the module sequence without a primary-device pass; the node pointer comes from
        /// m_nID.
        /// </summary>
        static void DeleteMGDDeviceByUnitID(IDatabaseConnection conn, UnitID unitID)
        {
            MGDDevice mgdDevice = new MGDDevice(conn);
            QueryProperties qp = new QueryProperties(QueryProperty.UNITID, unitID);
            List<MGDDeviceDef> mgddevicedefs = mgdDevice.Read(null, qp);

            if (mgddevicedefs.Count == 0)
                return;

            MGDDeviceDef mgddevicedef = mgddevicedefs[0];

            DeleteDataByUnitID(conn, unitID);

            List<SysProcID> sysprocids = GetSysProcIDs(conn, unitID);
            DeleteSysProcsBySysProcID(conn, sysprocids);

            mgdDevice.Delete(null, qp);

            conn.Cache.Invalidate_Units();
            new Unit(conn).Delete(null, new QueryProperties(LorsaNor.QueryProperty.ID, unitID));

            DeleteNode(conn, mgddevicedef.m_nID, true);
        }

        /// <summary>
        /// Matches MGD removal, taking the node pointer from _id.
        /// </summary>
        static void DeleteCMDeviceByUnitID(IDatabaseConnection conn, UnitID unitID)
        {
            CMDevice cmDevice = new CMDevice(conn);
            QueryProperties qp = new QueryProperties(QueryProperty.UNITID, unitID);
            CMDeviceDef[] cmdevicedefs = cmDevice.Read(null, qp);

            if (cmdevicedefs.Length == 0)
                return;

            CMDeviceDef cmdevicedef = cmdevicedefs[0];

            DeleteDataByUnitID(conn, unitID);

            List<SysProcID> sysprocids = GetSysProcIDs(conn, unitID);
            DeleteSysProcsBySysProcID(conn, sysprocids);

            cmDevice.Delete(null, qp);

            conn.Cache.Invalidate_Units();
            new Unit(conn).Delete(null, new QueryProperties(QueryProperty.ID, unitID));

            DeleteNode(conn, cmdevicedef._id, true);
        }

        /// <summary>
        /// Finds the unit's data sets through their system processes, then for each data set
        /// removes MGD and event extended info, its Data rows and the data-set row itself.
        /// </summary>
        static void DeleteDataByUnitID(IDatabaseConnection conn, UnitID unitID)
        {
            List<DataSetID> datasetids = new List<DataSetID>();
            using (IDataReader reader = conn.CreateSQLCommand("SELECT tblDataSets.uilDataSetID AS DataSetID FROM tblDataSets, tblSysProcs WHERE tblDataSets.uilSysProcID = tblSysProcs.uilSysProcID AND tblSysProcs.UnitID = " + unitID.ToString()).ExecuteReader(null))
            {
                while (reader.Read())
                {
                    datasetids.Add(new DataSetID(Convert.ToInt64(reader["DataSetID"])));
                }
            }

            conn.Cache.Invalidate_DataSets();
            foreach (DataSetID datasetid in datasetids)
            {
                // Extended-info rows are deleted while the Data rows still exist, because both
                // subqueries select ExtendedInfoID from Data; the enum values are written as their
                // 16-bit numeric value.
                conn.CreateSQLCommand("DELETE FROM ExtendedDataInfoMGD WHERE ID IN (SELECT ExtendedInfoID FROM Data WHERE DataSetID = " + datasetid.ToString() + " AND ExtendedInfoType = " + Convert.ToInt16(ExtendedDataInfoType.MGD).ToString() + ")").ExecuteNonQuery(null);
                conn.CreateSQLCommand("DELETE FROM ExtendedEventInfo WHERE ID IN (SELECT ExtendedInfoID FROM Data WHERE DataSetID = " + datasetid.ToString() + " AND ExtendedInfoType = " + Convert.ToInt16(ExtendedDataInfoType.EVENT).ToString() + ")").ExecuteNonQuery(null);
                conn.CreateSQLCommand("DELETE FROM Data WHERE DataSetID = " + datasetid.ToString()).ExecuteNonQuery(null);
                conn.CreateSQLCommand("DELETE FROM tblDataSets WHERE uilDataSetID = " + datasetid.ToString()).ExecuteNonQuery(null);
                conn.Cache.Invalidate_DataSets();
            }
        }

        /// <summary>
        /// Deletes a node identified by type and pointer. With deleteChildren it first looks up the
        /// node's ID, collects the type and pointer of each row whose ParentID is that ID, and
        /// recurses on them, so a tree goes from the leaves up: node A with child B and grandchild
        /// C deletes C, then B, then A. The child list is filled and the reader disposed before
        /// recursing, so no reader is open while nested commands run.
        /// </summary>
        static void DeleteNode(IDatabaseConnection conn, INodeIDPointer nodePtr, bool deleteChildren)
        {
            conn.Cache.Invalidate_Nodes();
            if (deleteChildren)
            {
                long id = Convert.ToInt64(conn.CreateSQLCommand("SELECT ID FROM Nodes WHERE Type = " + Convert.ToInt16(nodePtr.NodeType).ToString() + " AND Pointer = " + nodePtr).ExecuteScalar(null));
                List<INodeIDPointer> children = new List<INodeIDPointer>();
                using (IDataReader reader = conn.CreateSQLCommand("SELECT Type, Pointer FROM Nodes WHERE ParentID = " + id.ToString()).ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        children.Add(NodeIDFactory.CreateNodePointer((ENUM_NODE_TYPE_EX)Convert.ToInt16(reader["Type"]), Convert.ToInt64(reader["Pointer"])));
                    }
                }
                foreach (INodeIDPointer child in children)
                {
                    DeleteNode(conn, child, deleteChildren);
                }
            }
            conn.CreateSQLCommand("DELETE FROM Nodes WHERE Type = " + Convert.ToInt16(nodePtr.NodeType).ToString() + " AND Pointer = " + nodePtr).ExecuteNonQuery(null);
        }
    }
}
