/*
 * Checks that each node's pointer fits its node type: root, group, folder and error nodes must
 * hold a null pointer, while the other listed types must point at an existing row in a table and
 * key column chosen per type. FindBadNodes loads all nodes once through the inherited GetNodes and
 * then checks each one in turn. Each reference check calls the inherited RecordExists with the
 * same connection. Problems go to the supplied Logger instead of being thrown, and the returned
 * boolean tells whether any node failed.
 */
using System.Collections.Generic;

using LorsaNor;

namespace DBAnalyzer8Lib
{
    public class Operation_VerifyNodePointers : OperationBase
    {
        #region construction

        public Operation_VerifyNodePointers(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        #endregion

        #region private and protected methods

        /// <summary>
        /// Either -1 or int.MaxValue counts as the null marker, so a root, group, folder or error
        /// node passes with either value, although the log text mentions only -1.
        /// </summary>
        private bool IsNullPointer(NodeDef n)
        {
            return ( n.Pointer.IDValue == -1 ||
                     n.Pointer.IDValue == int.MaxValue );
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns true only when no node fails its check; with no nodes the loop never runs and
        /// the result is true. A failure is logged and the loop goes on, so one call reports every
        /// bad node instead of stopping at the first one. Each reference check is a separate
        /// RecordExists call for that node.
        /// </summary>
        public bool FindBadNodes(IDatabaseConnection conn, Logger log)
        {
            // Starts true and is only ever set to false, so a single failing node makes the whole
            // result false.
            bool success = true;

            Dictionary<long, NodeDef> nodes = GetNodes(conn);

            foreach (NodeDef nodedef in nodes.Values)
            {
                // The case is chosen from Pointer.NodeType, the type carried by the pointer
                // itself.
                switch (nodedef.Pointer.NodeType)
                {
                    // Root, group, folder and error nodes share the same null-pointer check and
                    // differ only in the label that is logged.
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_ROOT:
                        if (!IsNullPointer(nodedef))
                        {
                            log.Log("Root node, Node ID {0}, must have pointer of -1, not {1}", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_GROUP:
                        if (!IsNullPointer(nodedef))
                        {
                            log.Log("Group node, Node ID {0}, must have pointer of -1, not {1}", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER:
                        if (!IsNullPointer(nodedef))
                        {
                            log.Log("Folder node, Node ID {0}, must have pointer of -1, not {1}", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_ERROR:
                        if (!IsNullPointer(nodedef))
                        {
                            log.Log("Error node, Node ID {0}, must have pointer of -1, not {1}", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    // The reference checks have no null exemption: a pointer of -1 is passed to
                    // RecordExists like any other ID. For example, a site node with IDValue 42
                    // passes only if Sites holds a row whose ID is 42.
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SITE:
                        if (!RecordExists(conn, nodedef.Pointer.IDValue, "ID", "Sites"))
                        {
                            log.Log("Site node, Node ID {0}, points to site with ID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH:

                        // int.MaxValue - 1 marks a graph that was never saved. It is tested first,
                        // so that value gets its own message and is never looked up in Graphs.
                        if (nodedef.Pointer.IDValue == int.MaxValue - 1)
                        {
                            log.Log("Graph node, Node ID {0}, points to a graph which had not been saved, so no graph data exists", nodedef.ID);
                            success = false;
                        }
                        else if (!RecordExists(conn, nodedef.Pointer.IDValue, "ID", "Graphs"))
                        {
                            log.Log("Graph node, Node ID {0}, points to graph with ID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }

                        break;

                    // Data sets, schedules and scheduled tasks are looked up by their own key
                    // columns (uilDataSetID, uilScheduleID, uilScheduledItemID) instead of ID.
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET:
                        if (!RecordExists(conn, nodedef.Pointer.IDValue, "uilDataSetID", "tblDataSets"))
                        {
                            log.Log("Data set node, Node ID {0}, points to data set with uilDataSetID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
                        if (!RecordExists(conn, nodedef.Pointer.IDValue, "ID", "Devices"))
                        {
                            log.Log("Device node, Node ID {0}, points to device with ID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                        if (!RecordExists(conn, nodedef.Pointer.IDValue, "ID", "Modules"))
                        {
                            log.Log("Module node, Node ID {0}, points to module with ID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                        if (!RecordExists(conn, nodedef.Pointer.IDValue, "ID", "MGDDevices"))
                        {
                            log.Log("Pulse doppler device node, Node ID {0}, points to pulse doppler device with ID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE:
                        if (!RecordExists(conn, nodedef.Pointer.IDValue, "ID", "CMDevices"))
                        {
                            log.Log("Signature device node, Node ID {0}, points to Signature device with ID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME:
                        if (!RecordExists(conn, nodedef.Pointer.IDValue, "uilScheduleID", "tblSchedules"))
                        {
                            log.Log("Schedule node, Node ID {0}, points to schedule with uilScheduleID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK:
                        if (!RecordExists(conn, nodedef.Pointer.IDValue, "uilScheduledItemID", "tblScheduledItems"))
                        {
                            log.Log("Scheduled task node, Node ID {0}, points to scheduled task with uilScheduledItemID {1}, which doesn't exist", nodedef.ID, nodedef.Pointer.IDValue);
                            success = false;
                        }
                        break;

                    // Any NodeType value without a case above is logged with its raw value and
                    // makes the result false.
                    default:
                        log.Log("Node ID {0} has an unknown node type of {1}", nodedef.ID, nodedef.Pointer.NodeType);
                        success = false;
                        break;
                }
            }

            return success;
        }

        #endregion
    }
}
