/*
 * Checks the Nodes tree against a fixed layout, logs each break it finds, and returns false if
 * there are any. Run first asks the database for nodes whose parent ID matches no node. It then
 * loads every node into a dictionary keyed by ID and looks up the required named nodes: ROOT; then
 * Sites, Graphs and Tables, Schedules and Log as children of ROOT; Server Log under Log; and
 * Global and each Local folder under Graphs and Tables. A missing required node ends the run at
 * once, because later steps index the dictionary by its ID. Last, each node of a checked type has
 * its parent, or its chain of folder parents, compared with what that type allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Verify node hierarchy
    /// </summary>
    public class Operation_VerifyNodeHierarchy : OperationBase, IOperation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifyNodeHierarchy()
            : base("NVH", "Verify node hierarchy")
        {

        }

        /// <summary>
        /// I implement the interface
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public bool Run(IDatabaseConnection conn, Logger log)
        {
            // Starts true and is only ever set false, so most problems are logged and the run goes
            // on; only a missing required node makes it return early.
            bool isOK = true;

            // First see if any node references a non-existent parent
            string sql = "SELECT ID from Nodes WHERE ParentID NOT IN (SELECT ID FROM Nodes) AND ParentID<>-1";
            // Parent ID -1 marks a node with no parent, so the query leaves it out; any other
            // parent ID that is absent from Nodes.ID is reported here, before the dictionary is
            // loaded.
            using (var rs = conn.CreateSQLCommand(sql).ExecuteReader(null))
            {
                while (rs.Read())
                {
                    long nNodeID = Convert.ToInt64(rs["ID"]);
                    log.Log("Node ID {0} references a parent node that does not exist", nNodeID);
                    isOK = false;
                }
            }

            // Every later lookup goes through this dictionary by node ID, so a parent ID with no
            // entry makes the indexer throw a KeyNotFoundException.
            Dictionary<long, NodeDef> nodes = GetNodes(conn);

            // Check if we have a root node
            long nRootNodeID = FindNode(nodes, "ROOT");
            // FindNode reports a missing name as -1; the run returns here because every check
            // below depends on the root ID.
            if (nRootNodeID == -1)
            {
                log.Log("ROOT node not found, but it must exist");
                isOK = false;
                return isOK;
            }
            // Only the root may have -1 as its parent; a wrong parent is logged but the run
            // carries on.
            if (nodes[nRootNodeID].ParentID != -1)
            {
                log.Log("Root node, Node ID {0}, must have parent ID of -1, not {1}", nRootNodeID, nodes[nRootNodeID].ParentID.IDValue);
                isOK = false;
            }

            // Check if the Sites node exists
            long nSitesNodeID = FindNode(nodes, "Sites");
            if (nSitesNodeID == -1)
            {
                log.Log("Sites node node found, but it must exist");
                isOK = false;
                // The Sites ID is the stopping point of every site walk below, so without it the
                // run cannot go on.
                return isOK;
            }
            if (nodes[nSitesNodeID].ParentID != nRootNodeID)
            {
                // In these messages {1} is the parent the node has and {2} the parent it must
                // have, so the arguments are not in placeholder order.
                log.Log("Sites node, Node ID {0}, must have parent ID of {2}, not {1}", nSitesNodeID, nodes[nSitesNodeID].ParentID.IDValue, nRootNodeID);
                isOK = false;
            }

            // Check if the Graphs and tables node exists
            long nGTNodeID = FindNode(nodes, "Graphs and Tables");
            if (nGTNodeID == -1)
            {
                log.Log("Graphs and Tables node not found, but it must exist");
                isOK = false;
                // Graphs and Tables is the expected parent of Global and of every Local folder, so
                // the run cannot go on without it.
                return isOK;
            }
            if (nodes[nGTNodeID].ParentID != nRootNodeID)
            {
                log.Log("Graphs and Tables node, Node ID {0}, must have parent ID of {2}, not {1}", nGTNodeID, nodes[nGTNodeID].ParentID.IDValue, nRootNodeID);
                isOK = false;
            }

            // Check if the Schedules node exists
            long nSchedulesNodeID = FindNode(nodes, "Schedules");
            if (nSchedulesNodeID == -1)
            {
                log.Log("Schedules node not found, but it must exist");
                isOK = false;
                // Each schedule time node's parent ID must match this Schedules ID.
                return isOK;
            }
            if (nodes[nSchedulesNodeID].ParentID != nRootNodeID)
            {
                log.Log("Schedules node, Node ID {0}, must have parent ID of {2}, not {1}", nSchedulesNodeID, nodes[nSchedulesNodeID].ParentID.IDValue, nRootNodeID);
                isOK = false;
            }

            // Check if the Log node exists
            long nLogNodeID = FindNode(nodes, "Log");
            if (nLogNodeID == -1)
            {
                log.Log("Log node not found, but it must exist");
                isOK = false;
                // Log must exist before Server Log's parent can be checked against it.
                return isOK;
            }
            if (nodes[nLogNodeID].ParentID != nRootNodeID)
            {
                log.Log("Log node, Node ID {0}, must have parent ID of {2}, not {1}", nLogNodeID, nodes[nLogNodeID].ParentID.IDValue, nRootNodeID);
                isOK = false;
            }

            // Check if the server log node exists
            long nServerLogNodeID = FindNode(nodes, "Server Log");
            if (nServerLogNodeID == -1)
            {
                log.Log("Server Log node not found, but it must exist");
                isOK = false;
                return isOK;
            }
            if (nodes[nServerLogNodeID].ParentID != nLogNodeID)
            {
                log.Log("Server Log node, Node ID {0}, must have parent ID of {2}, not {1}", nServerLogNodeID, nodes[nServerLogNodeID].ParentID.IDValue, nLogNodeID);
                isOK = false;
            }

            // Check if the Global node exists
            long nGlobalNodeID = FindNode(nodes, "Global");
            if (nGlobalNodeID == -1)
            {
                log.Log("Global node not found, but it must exist");
                isOK = false;
                // The Global ID is where graph walks stop, so the run cannot go on without it.
                return isOK;
            }
            if (nodes[nGlobalNodeID].ParentID != nGTNodeID)
            {
                log.Log("Global node, Node ID {0}, must have parent ID of {2}, not {1}", nGlobalNodeID, nodes[nGlobalNodeID].ParentID.IDValue, nGTNodeID);
                isOK = false;
            }

            // Check if the local nodes nodes exists
            List<long> localNodeIDs = new List<long>();
            foreach (var node in nodes.Values)
            {
                // Any folder whose name begins with "Local" counts, so "Local" and "Local 2" both
                // match; StartsWith here is case-sensitive, so "local" does not.
                if (node.Name.StartsWith("Local") && node.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER)
                {
                    localNodeIDs.Add(node.ID.IDValue);
                }
            }

            // At least one Local folder is required, and this list also supplies extra stopping
            // points for the graph walk below.
            if (localNodeIDs.Count == 0)
            {
                log.Log("No local node found, but at least one must exist");
                isOK = false;
                return isOK;
            }
            foreach (long localNodeID in localNodeIDs)
            {
                if (nodes[localNodeID].ParentID != nGTNodeID)
                {
                    log.Log("Local node, Node ID {0}, must have parent ID of {2}, not {1}", localNodeID, nodes[localNodeID].ParentID.IDValue, nGTNodeID);
                    isOK = false;
                }
            }

            // Iterate over all node and verify that they have a proper parent
            long nCurNodeID = 0;
            foreach (var node in nodes.Values)
            {
                try
                {
                    // Node types with no case here are not checked at all.
                    switch (node.Pointer.NodeType)
                    {
                        case ENUM_NODE_TYPE_EX.NODE_TYPE_SITE:
                            nCurNodeID = node.ParentID.IDValue;
                            // Walks up from the site's parent until it reaches Sites, and every
                            // node passed on the way must be a folder. For example, with site S
                            // under folder F under Sites: cur = F (a folder, so go on), then cur =
                            // Sites, and the loop ends with nothing logged. A chain that never
                            // meets Sites ends either at a non-folder node, which is logged, or at
                            // a parent ID with no entry, whose lookup throws into the catch.
                            while (nCurNodeID != nSitesNodeID)
                            {
                                if (nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER)
                                {
                                    log.Log("Site node, Node ID {0}, is not under the Sites node, Node ID {1}, or a folder under the Sites node", node.ID, nSitesNodeID);
                                    isOK = false;
                                    // This break leaves only the while loop, not the switch; the
                                    // case's own break follows it.
                                    break;
                                }
                                nCurNodeID = nodes[nCurNodeID].ParentID.IDValue;
                            }
                            break;

                        case ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET:
                            nCurNodeID = node.ParentID.IDValue;
                            // A data set must sit directly under a device, module or MGD node;
                            // only the immediate parent is checked, not any node further up.
                            if (nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE &&
                                    nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE &&
                                    nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_MGD)
                            {
                                isOK = false;
                                log.Log("Data set node, Node ID {0}, is not under a device-style node", node.ID);
                            }
                            break;

                        case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
                            nCurNodeID = node.ParentID.IDValue;
                            // Device nodes, and the module and MGD nodes in the next two cases,
                            // must have a site as their direct parent.
                            if (nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_SITE)
                            {
                                isOK = false;
                                log.Log("Device node, Node ID {0}, is not under a site node", node.ID);
                            }
                            break;

                        case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                            nCurNodeID = node.ParentID.IDValue;
                            if (nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_SITE)
                            {
                                isOK = false;
                                log.Log("Module node, Node ID {0}, is not under a site node", node.ID);
                            }
                            break;

                        case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                            nCurNodeID = node.ParentID.IDValue;
                            if (nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_SITE)
                            {
                                isOK = false;
                                log.Log("Pulse doppler node, Node ID {0}, is not under a site node", node.ID);
                            }
                            break;

                        case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME:
                            // The parent is looked up in the dictionary before its ID is compared,
                            // so a missing parent throws into the catch rather than failing the
                            // comparison.
                            nCurNodeID = node.ParentID.IDValue;
                            // This compares the parent's node ID against the Schedules node ID.
                            if (nodes[nCurNodeID].ID.IDValue != nSchedulesNodeID)
                            {
                                log.Log("Schedule time node, Node ID {0}, is not under the Schedules node, Node ID {1}", node.ID, nSchedulesNodeID);
                                isOK = false;
                            }
                            break;

                        case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK:
                            nCurNodeID = node.ParentID.IDValue;
                            // A scheduled task's direct parent must be a schedule time node, so
                            // when both checks pass the task sits two levels below Schedules.
                            if (nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME)
                            {
                                log.Log("Scheduled task node, Node ID {0}, is not under a schedule time node", node.ID);
                                isOK = false;
                            }
                            break;

                        case ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH:
                            nCurNodeID = node.ParentID.IDValue;
                            // Walks up from the graph's parent and stops without error at Global
                            // or at any Local folder; every node passed before that must be a
                            // folder. For example, with graph G under folder F under Local folder
                            // L: cur = F is not a Local folder but is a folder, so the walk goes
                            // on; then cur = L is found in localNodeIDs and the walk breaks.
                            while (nCurNodeID != nGlobalNodeID)
                            {
                                bool ok = false;
                                // Linear search of the Local IDs; the ok flag is needed because a
                                // break here exits only the foreach, not the outer while.
                                foreach (long localNodeID in localNodeIDs)
                                {
                                    if (nCurNodeID == localNodeID)
                                    {
                                        ok = true;
                                        break;
                                    }
                                }
                                if (ok)
                                {
                                    // Leaves the while and accepts the graph as valid.
                                    break;
                                }
                                if (nodes[nCurNodeID].Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER)
                                {
                                    log.Log("Graph node, Node ID {0}, is not under the Global node, Node ID {1}, a local node, or a folder under either", node.ID, nGlobalNodeID);
                                    isOK = false;
                                    break;
                                }
                                nCurNodeID = nodes[nCurNodeID].ParentID.IDValue;
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                    // Any exception in the checks lands here. A lookup of a parent ID with no
                    // dictionary entry is one source, and nCurNodeID then holds that ID; the loop
                    // then moves on to the next node.
                    log.Log("Cannot find parent node ID {0}, for Node ID {1}", nCurNodeID, node.ID);
                    isOK = false;
                }
            }
            return isOK;
        }
    }
}
