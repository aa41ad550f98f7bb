/*
 * Deletes one node of the tree together with what it points to, inside a TransGuard over the
 * caller's transaction. The constructor loads the node once. The ranged Delete stores a date range
 * and then runs the plain Delete, which returns early for permanent nodes. Data-set nodes lose
 * their samples (in the range or all of them), and the data set, its node and any calc sysproc are
 * removed only when no samples remain. Other node types go to DeleteHelper, which switches on the
 * node type. Folders recurse through a fresh DeleteNode per child. makeValid is reached only after
 * every step has succeeded, and errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;

namespace LorsaNor
{
    public class DeleteNode
    {
        IDatabaseConnection conn_;
        IDatabaseTransaction trans_;
        /// <summary>
        /// Set only by the ranged Delete and never cleared. A later plain Delete on the same
        /// instance therefore reuses the last range.
        /// </summary>
        bool haveDateRange_;
        NodeDef selectedNode_;
        DateTime startDate_;
        DateTime endDate_;

        /// <summary>
        /// The node is read here once. Later Delete calls act on this snapshot, even if the node
        /// changes in between.
        /// </summary>
        public DeleteNode(IDatabaseConnection conn, IDatabaseTransaction trans, NodeID nodeID)
        {
            try
            {
                conn_ = conn;
                trans_ = trans;
                selectedNode_ = (new COmegaNode(conn)).GetNodeInfo(trans, nodeID);
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Stores the range in fields and then runs the common path, which chooses ranged sample
        /// deletion because haveDateRange_ is now true.
        /// </summary>
        public void Delete(DateTime startDate, DateTime endDate, ref bool allDeleted, DeleteInfo deleteInfo)
        {
            haveDateRange_ = true;
            startDate_ = startDate;
            endDate_ = endDate;
            Delete(ref allDeleted, deleteInfo);
        }

        /// <summary>
        /// allDeleted is written only on the data-set path. It becomes false after samples are
        /// deleted and true once the data set itself is gone. Permanent nodes and other node types
        /// leave it as it was.
        /// </summary>
        public void Delete(ref bool allDeleted, DeleteInfo deleteInfo)
        {
            try
            {
                if (selectedNode_.NodeIsPermanent)
                    return;

                // All work uses g.Trans, so every step is part of the one guarded transaction.
                using (TransGuard g = new TransGuard(conn_, trans_))
                {
                    if (selectedNode_.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET)
                    {
                        // Delete the data. Handles both cases 
                        Data data = new Data(conn_);
                        DataSetID dataSetID = (DataSetID)selectedNode_.Pointer;

                        if (haveDateRange_)
                        {
                            data.DeleteDataSamples(g.Trans, dataSetID, startDate_, endDate_, true);
                        }
                        else
                        {
                            data.DeleteDataSamples(g.Trans, dataSetID, true);
                        }

                        // If the parent lookups fail, "?" is kept and the error is only logged, so
                        // the log entry is still written. The data set's parent is named as the
                        // device, and the device's parent as the site.
                        string device = "?";
                        string site = "?";
                        try
                        {
                            NodeDef dev = conn_.Cache.GetNodeByNodeID(g.Trans, selectedNode_.ParentID);
                            device = dev.Name;
                            site = conn_.Cache.GetNodeByNodeID(g.Trans, dev.ParentID).Name;
                        }
                        catch (Exception ex) { Utility.Logger.LogError(ex); }
                        deleteInfo.Log(conn_, g.Trans, "Delete data set " + selectedNode_.Name + " from device " + device + " in site " + site);

                        allDeleted = false;

                        // A ranged delete that leaves samples outside the range keeps the data set
                        // and its node, and allDeleted stays false. Only an empty data set is
                        // removed.
                        if (data.CountData(g.Trans, dataSetID) == 0)
                        {

                            new FLDCDelete(conn_).DeleteDataSetByID(g.Trans, dataSetID);
                            new Node(conn_).Delete(g.Trans, new QueryProperties(QueryProperty.ID, selectedNode_.ID));

                            SysProcID sysProcID;
                            CSysProcs sysProcs = new CSysProcs(conn_);
                            CSysProcDataEx sysProcData;

                            // The conditions short-circuit. The code throws only when a sysproc
                            // exists for the data set, it loads, it is a calc-data-set type, and
                            // DeleteSysProc returns false. If no sysproc is found, the code moves
                            // on.
                            if (sysProcs.GetSysProcIDFromDataSetID(g.Trans, dataSetID, out sysProcID) &&
                                sysProcs.GetSysProcBySysProcID(g.Trans, sysProcID, out sysProcData) &&
                                ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_CALC_DATASET == sysProcData.m_eSysProcType &&
                                !sysProcs.DeleteSysProc(g.Trans, sysProcID))
                            {
                                throw new Exception("Cannot delete CalcFlow sysproc for dataSetID " + dataSetID);
                            }
                            allDeleted = true;
                        }

                        // Reached only after every step above has succeeded. An exception skips
                        // it.
                        g.makeValid();

                    }
                    else
                    {
                        DeleteHelper(g, selectedNode_, deleteInfo);
                        g.makeValid();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Invalidates the node cache before any deletion. A node type that no case handles does
        /// nothing here, but the caller still calls makeValid.
        /// </summary>
        private void DeleteHelper(TransGuard g, NodeDef nd, DeleteInfo deleteInfo)
        {
            try
            {
                FLDCDelete dl = new FLDCDelete(conn_);
                conn_.Cache.Invalidate_Nodes();
                switch (nd.Pointer.NodeType)
                {
                    // Child task nodes are deleted before the time they belong to. Children of any
                    // other type are not touched here.
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME:
                        {
                            // First delete the child nodes
                            List<NodeDef> children = (new COmegaNode(conn_)).GetChildren(g.Trans, nd.ID);
                            CSchedules schedules = new CSchedules(conn_);
                            // Each child is checked for the task type. Its pointer is cast to a
                            // task ID and that task is deleted.
                            foreach(NodeDef child in children)
                            {
                                if (child.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK)
                                {
                                    schedules.DeleteScheduleTask(g.Trans, (ScheduleTaskID)child.Pointer);
                                }
                            }
                            new CSchedules(conn_).DeleteScheduleTime(g.Trans, (ScheduleTimeID)nd.Pointer);
                            new Node(conn_).Delete(g.Trans, new QueryProperties(QueryProperty.ID, nd.ID));
                        }
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK:
                        new CSchedules(conn_).DeleteScheduleTask(g.Trans, (ScheduleTaskID)nd.Pointer);
                        new Node(conn_).Delete(g.Trans, new QueryProperties(QueryProperty.ID, nd.ID));
                        break;
                    // The graph row whose ID equals the node's pointer is deleted, then the node
                    // itself.
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH:
                        new Graph(conn_).Delete(g.Trans, new QueryProperties(QueryProperty.ID, nd.Pointer));
                        new Node(conn_).Delete(g.Trans, new QueryProperties(QueryProperty.ID, nd.ID));
                        break;

                    // Each child is deleted through its own DeleteNode on the same transaction.
                    // These child instances have no date range, so child data sets lose all their
                    // samples. The folder node is deleted whatever the children's all_deleted
                    // result.
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER:
                        {
                            List<NodeDef> children = (new COmegaNode(conn_)).GetChildren(g.Trans, nd.ID);
                            bool all_deleted = false;
                            foreach (NodeDef child in children)
                            {
                                DeleteNode dn = new DeleteNode(conn_, g.Trans, child.ID);
                                dn.Delete(ref all_deleted, deleteInfo);
                            }
                            new Node(conn_).Delete(g.Trans, new QueryProperties(QueryProperty.ID, nd.ID));
                        }
                        break;

                    // In this case and the ones below, FLDCDelete does the removal. There is no
                    // Node.Delete call in these cases.
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SITE:
                        deleteInfo.Log(conn_, g.Trans, "Delete site " + nd.Name);
                        dl.DeleteSiteByID(g.Trans, (SiteID)nd.Pointer, deleteInfo);
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                        // The site name is looked up from the node's parent.
                        deleteInfo.Log(conn_, g.Trans, "Delete module " + nd.Name + " from site " + GetSiteName(g.Trans, nd.ID));
                        dl.DeleteModuleByID(g.Trans, (ModuleID)nd.Pointer);
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
                        deleteInfo.Log(conn_, g.Trans, "Delete module " + nd.Name + " from site " + GetSiteName(g.Trans, nd.ID));
                        dl.DeleteDeviceByID(g.Trans, (DeviceID)nd.Pointer);
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                        deleteInfo.Log(conn_, g.Trans, "Delete pulse doppler device " + nd.Name + " from site " + GetSiteName(g.Trans, nd.ID));
                        dl.DeleteMGDDeviceByID(g.Trans, (MGDDeviceID)nd.Pointer);
                        break;
                    
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE:
                        deleteInfo.Log(conn_, g.Trans, "Delete 4300 " + nd.Name + " from site " + GetSiteName(g.Trans, nd.ID));
                        dl.DeleteCMDeviceByID(g.Trans, (CMDeviceID)nd.Pointer);
                        break;
                }
            }
            catch (Exception ex) { Utility.Logger.LogError(ex); throw ex; }
        }

        /// <summary>
        /// Returns the name of the node's parent, or "?" if either lookup throws. The error is
        /// logged and not rethrown.
        /// </summary>
        private string GetSiteName(IDatabaseTransaction trans, NodeID deviceNodeID)
        {
            string result = "?";
            try
            {
                NodeDef n1 = conn_.Cache.GetNodeByNodeID(trans, deviceNodeID);
                result = conn_.Cache.GetNodeByNodeID(trans, n1.ParentID).Name;
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
            }
            return result;
        }
    }
}
