/*
 * Deletes a site and everything beneath it. DeleteSiteByID reads the site and writes one log entry
 * through DeleteInfo. It then sends each of the site's units to a delete path chosen by unit type.
 * That path removes the unit's data sets, sysprocs and, for modules and devices, primary devices,
 * followed by the typed row, the unit row and the node subtree. The site's configuration and alarm
 * rows, the site row and its node go last. Every step runs inside a TransGuard on the caller's
 * transaction and calls makeValid only after its own work finishes. Cache invalidation comes
 * before the deletes on the matching tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace LorsaNor {
   /// <summary>
   /// Carries the user name for the delete log and a flag saying whether to log. Because Log clears
   /// the flag after writing, one instance writes at most one entry however deep the cascade goes.
   /// </summary>
   public class DeleteInfo {
      public string User { get; set; }
      public bool ShouldLog { get; set; }
      public DeleteInfo(string user, bool shouldLog) {
         User = user;
         ShouldLog = shouldLog;
      }
      /// <summary>
      /// Copies the user and the current flag, so a copy made before Log has run can still write
      /// its own entry.
      /// </summary>
      public DeleteInfo(DeleteInfo di) {
         User = di.User;
         ShouldLog = di.ShouldLog;
      }

      /// <summary>
      /// Writes nothing when ShouldLog is false. After the first successful write the flag is
      /// false, so later calls on the same instance do nothing.
      /// </summary>
      public void Log(IDatabaseConnection conn, IDatabaseTransaction trans, string msg) {
         if (ShouldLog) {
            CLog clog = new CLog(conn);
            clog.DeleteLog(trans, msg, User);
            ShouldLog = false;
         }
      }
   }

   public class FLDCDelete {
      IDatabaseConnection conn_;
      public FLDCDelete(IDatabaseConnection conn) {
         conn_ = conn;
      }

      /// <summary>
      /// When no site has this ID, the guard is made valid and the method returns without logging
      /// or deleting anything.
      /// </summary>
      public void DeleteSiteByID(IDatabaseTransaction transaction, SiteID siteID, DeleteInfo deleteInfo) {
         using(TransGuard tg = new TransGuard(conn_, transaction)) {
            Site site = new Site(conn_);
            QueryProperties qp = new QueryProperties(QueryProperty.ID, siteID.IDValue);
            SiteDef[] defs = site.Read(tg.Trans, qp);
            if (defs.Length == 0) {
               tg.makeValid();
               return;
            }
            // Only the first matching row is used. Its description is both the log text and the
            // key for the tblConfiguration delete below.
            SiteDef sdef = defs[0];
            deleteInfo.Log(conn_, tg.Trans, "Deleted site " + sdef.description);

            // Delete units for site
            Unit u = new Unit(conn_);
            // Each unit row for the site is sent to the type-specific delete, which also removes
            // that unit's node subtree.
            UnitDef[] udefs = u.Read(tg.Trans, new QueryProperties(QueryProperty.SITEID, siteID.IDValue));
            foreach (UnitDef udef in udefs) {
               DeleteUnitByUnitDef(tg.Trans, udef);
            }

            // delete tblConfiguration entries
            try {
               // The site description is bound as a string parameter rather than pasted into the
               // SQL. Each of the four table deletes has its own try/catch, so a failure is only
               // logged and the cascade goes on to delete the site row.
               string sParam = this.conn_.FormatParameter("stringparam");
               ISQLCommand configCmd = this.conn_.CreateSQLCommand("DELETE FROM tblConfiguration WHERE sSiteName = " + sParam);
               configCmd.AddString(sParam, sdef.description);
               configCmd.ExecuteNonQuery(tg.Trans);
            } catch (Exception ex) {
               Utility.Logger.LogError("Cannot delete tblConfiguration entry: " + ex);
            }

            try {
               // Alarms, tblAlarmGeneration and tblAlarmNotification are cleared by the site ID
               // written into the SQL text.
               this.conn_.CreateSQLCommand("DELETE FROM Alarms WHERE SiteID = " + siteID.ToString())
                         .ExecuteNonQuery(tg.Trans);
            } catch (Exception ex) {
               Utility.Logger.LogError("Cannot delete Alarms table: " + ex);
            }

            try {
               this.conn_.CreateSQLCommand("DELETE FROM tblAlarmGeneration WHERE uilSiteID = " + siteID.ToString())
                         .ExecuteNonQuery(tg.Trans);
            } catch (Exception ex) {
               Utility.Logger.LogError("Cannot delete tblAlarmGeneration entry: " + ex);
            }

            try {
               this.conn_.CreateSQLCommand("DELETE FROM tblAlarmNotification WHERE uilSiteID = " + siteID.ToString())
                  .ExecuteNonQuery(tg.Trans);
            } catch (Exception ex) {
               Utility.Logger.LogError("Cannot delete tblAlarmNotification entry: " + ex);
            }

            // Reuses the same ID query that found the site.
            site.Delete(tg.Trans, qp); // Delete site itself from database

            // Passing false removes only the site's own Nodes row. The unit nodes beneath it were
            // already deleted, with their children, by the per-unit paths.
            DeleteNode(tg.Trans, siteID, false);

            tg.makeValid();
         }
      }

      /// <summary>
      /// Invalidates the node cache first. When deleteChildren is true, it looks up this node's ID
      /// by Type and Pointer, reads every child row into a list, and recurses depth first before
      /// deleting its own row. For example, a module node with two children, each holding one
      /// child, loses the two grandchildren, then the two children, then itself. The reader is
      /// closed before recursing because each recursive call issues new commands on the same
      /// transaction.
      /// </summary>
      private void DeleteNode(IDatabaseTransaction transaction, INodeIDPointer nodePtr, bool deleteChildren) {
         conn_.Cache.Invalidate_Nodes();
         if (deleteChildren) {
            long nodeID = Convert.ToInt64(conn_.CreateSQLCommand("SELECT ID FROM Nodes WHERE Type = " + Convert.ToInt16(nodePtr.NodeType).ToString()
                                                             + " AND Pointer = " + nodePtr).ExecuteScalar(transaction));
            List<NodeInfo> info = new List<NodeInfo>();
            using (IDataReader rdr = this.conn_.CreateSQLCommand("SELECT Type, Pointer FROM Nodes WHERE ParentID = " + nodeID).ExecuteReader(transaction)) {
               while (rdr.Read()) {
                  // Type is stored as a 16-bit value and cast back to the node type. NodeIDFactory
                  // rebuilds a typed pointer from it, so the recursive call can form the same
                  // Type/Pointer filter.
                  info.Add(new NodeInfo((ENUM_NODE_TYPE_EX)Convert.ToInt16(rdr["Type"]), Convert.ToInt64(rdr["Pointer"])));
               }
            }

            foreach (NodeInfo node in info) {
               DeleteNode(transaction, NodeIDFactory.CreateNodePointer(node.NodeType, node.NodePtr), deleteChildren);
            }
         }

         // The row is matched by the 16-bit type code together with the pointer's string form.
         conn_.CreateSQLCommand("DELETE FROM Nodes WHERE Type = "
            + Convert.ToInt16(nodePtr.NodeType).ToString() + " AND Pointer = " + nodePtr)
            .ExecuteNonQuery(transaction);
      }

      /// <summary>
      /// Uses the caller's transaction directly with no guard of its own. If no unit has this ID,
      /// udefs[0] throws IndexOutOfRangeException.
      /// </summary>
      public void DeleteUnitByUnitID(IDatabaseTransaction transaction, UnitID unitID) {
         Unit u = new Unit(conn_);
         UnitDef[] udefs = u.Read(transaction, new QueryProperties(QueryProperty.ID, unitID.IDValue));
         UnitDef udef = udefs[0];
         DeleteUnitByUnitDef(transaction, udef);
      }
         
      /// <summary>
      /// Turns the module ID into its unit ID and reuses the by-unit path, so the unit row and node
      /// go as well. No match makes mdefs[0] throw.
      /// </summary>
      public void DeleteModuleByID(IDatabaseTransaction transaction, ModuleID id) {
         Module m = new Module(conn_);
         ModuleDef[] mdefs = m.Read(transaction, new QueryProperties(QueryProperty.ID, id.IDValue));
         ModuleDef mdef = mdefs[0];
         DeleteModuleByUnitID(transaction, mdef.m_UnitID);
      }

      /// <summary>
      /// Same pattern as the module case: it finds the unit ID and delegates, and throws on an
      /// empty result.
      /// </summary>
      public void DeleteDeviceByID(IDatabaseTransaction transaction, DeviceID id) {
         Device d = new Device(conn_);
         DeviceDef[] ddefs = d.Read(transaction, new QueryProperties(QueryProperty.ID, id.IDValue));
         DeviceDef ddef = ddefs[0];
         DeleteDeviceByUnitID(transaction, ddef.m_UnitID);
      }

      /// <summary>
      /// Read returns a List here, so an empty result throws ArgumentOutOfRangeException instead of
      /// IndexOutOfRangeException.
      /// </summary>
      public void DeleteMGDDeviceByID(IDatabaseTransaction transaction, MGDDeviceID id) {
         MGDDevice m = new MGDDevice(conn_);
         List<MGDDeviceDef> mdefs = m.Read(transaction, new QueryProperties(QueryProperty.ID, id.IDValue));
         MGDDeviceDef mdef = mdefs[0];
         DeleteMGDDeviceByUnitID(transaction, mdef.m_UnitID);
      }

      /// <summary>
      /// Resolves the unit through _unitID and delegates to the CM device path.
      /// </summary>
      public void DeleteCMDeviceByID(IDatabaseTransaction transaction, CMDeviceID id) {
         CMDevice d = new CMDevice(conn_);
         CMDeviceDef[] ddefs = d.Read(transaction, new QueryProperties(QueryProperty.ID, id.IDValue));
         CMDeviceDef ddef = ddefs[0];
         DeleteCMDeviceByUnitID(transaction, ddef._unitID);
      }

      // Since no other tables point to the Unit table,
      // all we need to do is delete anything the Unit points to
      private void DeleteUnitByUnitDef(IDatabaseTransaction transaction, UnitDef unitdef) {
         using(TransGuard tg = new TransGuard(conn_, transaction)) {
            // The unit's pointer type picks the typed delete path. An unknown type throws before
            // makeValid is reached.
            UNIT_TYPE type = unitdef.unitPointer.UnitType;

            switch (type) {
               case UNIT_TYPE.DEVICE:
                  DeleteDeviceByUnitID(tg.Trans, unitdef.id);
                  break;

               case UNIT_TYPE.MODULE:
                  DeleteModuleByUnitID(tg.Trans, unitdef.id);
                  break;

               case UNIT_TYPE.MGD:
                  DeleteMGDDeviceByUnitID(tg.Trans, unitdef.id);
                  break;

               case UNIT_TYPE.CMDEVICE:
                  DeleteCMDeviceByUnitID(tg.Trans, unitdef.id);
                  break;

               default:
                  throw new IndexOutOfRangeException("Cannot delete a unit of type " + unitdef.unitPointer.UnitType.ToString());
            }

            tg.makeValid();
         }
      }

      /// <summary>
      /// Gathers the unit's sysproc IDs into a list first, so the reader is closed before the
      /// callers issue deletes with them.
      /// </summary>
      private List<SysProcID> GetSysProcIDs(IDatabaseTransaction transaction, UnitID unitID) {
         List<SysProcID> retVal = new List<SysProcID>();
         using (IDataReader sysprocrdr = conn_.CreateSQLCommand("SELECT * FROM tblSysProcs WHERE UnitID = " + unitID).ExecuteReader(transaction)) {
            while (sysprocrdr.Read()) {
               retVal.Add(new SysProcID(Convert.ToInt64(sysprocrdr["uilSysProcID"])));
            }
         }
         return retVal;
      }

      /// <summary>
      /// Removes only the tblDataSets row, after invalidating the data-set cache.
      /// </summary>
      public void DeleteDataSetByID(IDatabaseTransaction transaction, DataSetID id) {
         conn_.Cache.Invalidate_DataSets();
         conn_.CreateSQLCommand("DELETE FROM tblDataSets WHERE uilDataSetID = " + id).ExecuteNonQuery(transaction);
      }

      /// <summary>
      /// Issues one DELETE per ID. With an empty list it only invalidates the cache.
      /// </summary>
      private void DeleteSysProcsBySysProcID(IDatabaseTransaction transaction, List<SysProcID> sysprocids) {
         conn_.Cache.Invalidate_tblSysProcs();
         foreach (SysProcID sysprocid in sysprocids) {
            conn_.CreateSQLCommand("DELETE FROM tblSysProcs WHERE uilSysProcID = " + sysprocid).ExecuteNonQuery(transaction);
         }
      }

      /// <summary>
      /// Works in three passes. It collects primary device IDs per sysproc, then data-points-set
      /// IDs per primary device, then deletes points, sets and finally the primary devices, so
      /// child rows always go before their parents. The lookup uses tblPrimaryDevices' own
      /// uilSysProcID column, so it still finds rows after the tblSysProcs rows are gone.
      /// </summary>
      private void DeletePrimaryDevicesBySysProcID(IDatabaseTransaction transaction, List<SysProcID> sysprocids) {
         List<PrimaryDeviceID> primarydeviceids = new List<PrimaryDeviceID>();
         foreach (SysProcID sysprocid in sysprocids) {
            using (IDataReader primary = conn_.CreateSQLCommand("SELECT uilPrimaryDeviceID FROM tblPrimaryDevices WHERE uilSysProcID = " + sysprocid).ExecuteReader(transaction)) {
               while (primary.Read()) {
                  primarydeviceids.Add(new PrimaryDeviceID(Convert.ToInt64(primary["uilPrimaryDeviceID"])));
               }
            }
         }

         List<long> datapointssetids = new List<long>();
         foreach (PrimaryDeviceID id in primarydeviceids) {
            using (IDataReader datapointsset = conn_.CreateSQLCommand("SELECT uilDataPointsSetID FROM tblDataPointsSets WHERE uilPrimaryDeviceID = " + id).ExecuteReader(transaction)) {
               while (datapointsset.Read()) {
                  datapointssetids.Add(Convert.ToInt64(datapointsset["uilDataPointsSetID"]));
               }
            }
         }

         // Points are deleted before their set, set by set.
         foreach (long id in datapointssetids) {
            int ID = (int)id;
            conn_.CreateSQLCommand("DELETE FROM tblDataPoints WHERE uilDataPointsSetID = " + ID).ExecuteNonQuery(transaction);
            conn_.CreateSQLCommand("DELETE FROM tblDataPointsSets WHERE uilDataPointsSetID = " + ID).ExecuteNonQuery(transaction);
         }

         conn_.Cache.Invalidate_tblPrimaryDevices();

         foreach (PrimaryDeviceID id in primarydeviceids) {
            conn_.CreateSQLCommand("DELETE FROM tblPrimaryDevices WHERE uilPrimaryDeviceID = " + id).ExecuteNonQuery(transaction);
         }
      }

      /// <summary>
      /// Returns quietly when no module belongs to the unit. Otherwise the order is data sets,
      /// sysprocs, primary devices, module row, unit row, node subtree.
      /// </summary>
      private void DeleteModuleByUnitID(IDatabaseTransaction transaction, UnitID unitID) {
         using(TransGuard tg = new TransGuard(conn_, transaction)) {
            Module m = new Module(conn_);
            QueryProperties mqp = new QueryProperties(QueryProperty.UNITID, unitID);
            ModuleDef[] defs = m.Read(tg.Trans, mqp);
            if (defs.Length == 0) {
               tg.makeValid();
               return;
            }
            ModuleDef mdef = defs[0];
            // DeleteDataByUnitID finds data sets by joining through tblSysProcs. It must therefore
            // run before DeleteSysProcsBySysProcID, or those data sets would no longer be found.
            DeleteDataByUnitID(tg.Trans, unitID);

            List<SysProcID> sysprocids = GetSysProcIDs(tg.Trans, unitID);
            DeleteSysProcsBySysProcID(tg.Trans, sysprocids);
            DeletePrimaryDevicesBySysProcID(tg.Trans, sysprocids);

            m.Delete(tg.Trans, mqp);
            // The units cache is invalidated just before the unit row is deleted.
            conn_.Cache.Invalidate_Units();
            Unit u = new Unit(conn_);
            u.Delete(tg.Trans, new QueryProperties(QueryProperty.ID, unitID));
            // The node pointer is the module ID. Passing true removes the whole node subtree under
            // it.
            DeleteNode(tg.Trans, mdef.m_nModuleID, true);

            tg.makeValid();
         }
      }

      /// <summary>
      /// Follows the module path, but first clears tblPartitions and tblDescriptions by device ID.
      /// Like the module path, it also removes primary devices.
      /// </summary>
      private void DeleteDeviceByUnitID(IDatabaseTransaction transaction, UnitID unitID) {
         using(TransGuard tg = new TransGuard(conn_, transaction)) {
            Device d = new Device(conn_);
            QueryProperties dqp = new QueryProperties(QueryProperty.UNITID, unitID);
            DeviceDef[] defs = d.Read(tg.Trans, dqp);
            if (defs.Length == 0) {
               tg.makeValid();
               return;
            }
            DeviceDef ddef = defs[0];

            conn_.CreateSQLCommand("DELETE FROM tblPartitions WHERE uilDeviceID = " + ddef.m_nDeviceID)
               .ExecuteNonQuery(tg.Trans);
            conn_.CreateSQLCommand("DELETE FROM tblDescriptions WHERE uilDeviceID = " + ddef.m_nDeviceID)
               .ExecuteNonQuery(tg.Trans);
            DeleteDataByUnitID(tg.Trans, unitID);

            List<SysProcID> sysprocids = GetSysProcIDs(tg.Trans, unitID);
            DeleteSysProcsBySysProcID(tg.Trans, sysprocids);
            DeletePrimaryDevicesBySysProcID(tg.Trans, sysprocids);

            d.Delete(tg.Trans, dqp);
            conn_.Cache.Invalidate_Units();
            Unit u = new Unit(conn_);
            u.Delete(tg.Trans, new QueryProperties(QueryProperty.ID, unitID));
            DeleteNode(tg.Trans, ddef.m_nDeviceID, true);

            tg.makeValid();
         }
      }

      /// <summary>
      /// Same sequence as the device path, except that no primary devices, partitions or
      /// descriptions are deleted.
      /// </summary>
      private void DeleteMGDDeviceByUnitID(IDatabaseTransaction transaction, UnitID unitID) {
         using (TransGuard tg = new TransGuard(conn_, transaction)) {
            MGDDevice d = new MGDDevice(conn_);
            QueryProperties dqp = new QueryProperties(QueryProperty.UNITID, unitID);
            List<MGDDeviceDef> defs = d.Read(tg.Trans, dqp);
            if (defs.Count == 0) {
               tg.makeValid();
               return;
            }
            MGDDeviceDef ddef = defs[0];

            DeleteDataByUnitID(tg.Trans, unitID);

            List<SysProcID> sysprocids = GetSysProcIDs(tg.Trans, unitID);
            DeleteSysProcsBySysProcID(tg.Trans, sysprocids);

            d.Delete(tg.Trans, dqp);
            conn_.Cache.Invalidate_Units();
            Unit u = new Unit(conn_);
            u.Delete(tg.Trans, new QueryProperties(QueryProperty.ID, unitID));
            // The node pointer for an MGD device is its m_nID.
            DeleteNode(tg.Trans, ddef.m_nID, true);
            tg.makeValid();
         }
      }

      /// <summary>
      /// Mirrors the MGD path, using the CM device's _id as the node pointer.
      /// </summary>
      private void DeleteCMDeviceByUnitID(IDatabaseTransaction transaction, UnitID unitID) {
         using (TransGuard tg = new TransGuard(conn_, transaction)) {
            CMDevice d = new CMDevice(conn_);
            QueryProperties dqp = new QueryProperties(QueryProperty.UNITID, unitID);
            CMDeviceDef[] defs = d.Read(tg.Trans, dqp);
            if (defs.Length == 0) {
               tg.makeValid();
               return;
            }
            CMDeviceDef ddef = defs[0];

            DeleteDataByUnitID(tg.Trans, unitID);

            List<SysProcID> sysprocids = GetSysProcIDs(tg.Trans, unitID);
            DeleteSysProcsBySysProcID(tg.Trans, sysprocids);

            d.Delete(tg.Trans, dqp);
            conn_.Cache.Invalidate_Units();
            Unit u = new Unit(conn_);
            u.Delete(tg.Trans, new QueryProperties(QueryProperty.ID, unitID));
            DeleteNode(tg.Trans, ddef._id, true);
            tg.makeValid();
         }
      }

      /// <summary>
      /// Finds the unit's data sets by joining tblDataSets to tblSysProcs on uilSysProcID. For each
      /// set, it deletes the extended-info rows, then the Data rows, then the set row itself. For
      /// example, a unit whose sysprocs own sets 20 and 21 runs four DELETEs per set, eight in all.
      /// </summary>
      private void DeleteDataByUnitID(IDatabaseTransaction transaction, UnitID unitID) {
         List<DataSetID> datasetids = new List<DataSetID>();
         using (IDataReader rdr = conn_.CreateSQLCommand("SELECT tblDataSets.uilDataSetID AS DataSetID FROM tblDataSets, tblSysProcs WHERE tblDataSets.uilSysProcID = tblSysProcs.uilSysProcID AND tblSysProcs.UnitID = " + unitID).ExecuteReader(transaction)) {
            while(rdr.Read()) {
               datasetids.Add(new DataSetID(Convert.ToInt64(rdr["DataSetID"])));
            }
         }

         conn_.Cache.Invalidate_DataSets();

         foreach (DataSetID id in datasetids) {
            // The extended-info deletes must run before the Data delete, because their IN
            // subqueries read ExtendedInfoID from the Data rows. Each subquery picks only Data
            // rows whose ExtendedInfoType matches its own table, MGD or EVENT.
            conn_.CreateSQLCommand("DELETE FROM ExtendedDataInfoMGD WHERE ID IN (SELECT ExtendedInfoID FROM Data WHERE DataSetID = " + id + " AND ExtendedInfoType = " + Convert.ToInt16(ExtendedDataInfoType.MGD) + ")").ExecuteNonQuery(transaction);
            conn_.CreateSQLCommand("DELETE FROM ExtendedEventInfo WHERE ID IN (SELECT ExtendedInfoID FROM Data WHERE DataSetID = " + id + " AND ExtendedInfoType = " + Convert.ToInt16(ExtendedDataInfoType.EVENT) + ")").ExecuteNonQuery(transaction);
            conn_.CreateSQLCommand("DELETE FROM Data WHERE DataSetID = " + id).ExecuteNonQuery(transaction);
            conn_.CreateSQLCommand("DELETE FROM tblDataSets WHERE uilDataSetID = " + id).ExecuteNonQuery(transaction);
            // The data-set cache is invalidated once before the loop and again after each set is
            // removed.
            conn_.Cache.Invalidate_DataSets();
         }
      }

      /// <summary>
      /// Holds the raw Type and Pointer values read from Nodes. This lets DeleteNode close its
      /// reader before recursing into the children.
      /// </summary>
      private class NodeInfo {
         private ENUM_NODE_TYPE_EX nodeType;
         private long nodePtr;
         public NodeInfo(ENUM_NODE_TYPE_EX nodeType, long nodePtr) {
            this.nodeType = nodeType;
            this.nodePtr = nodePtr;
         }

         public ENUM_NODE_TYPE_EX NodeType {
            get {
               return nodeType;
            }
         }

         public long NodePtr {
            get {
               return nodePtr;
            }
         }
      }
   }
}
