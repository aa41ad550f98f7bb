/**
*
* @param ONode.cs
*   This file is used to provide Services for Add/Delete on Nodes of the System
*
**/
using System;
using System.Data;
using System.Collections.Generic;
using Utility;

namespace LorsaNor
{
    /// <summary>
    /// This class contains all methods required for Adding/Deleting and manipulating the Nodes.
    /// </summary>
    public class COmegaNode : DataAccessBase
    {
        //Member variables
        private ENUM_ERR_EX m_eError;
        public ENUM_ERR_EX GetError() { return m_eError; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conn">IDatabaseConnection m_pcConnection is the pointer to the connection object</param>
        public COmegaNode(IDatabaseConnection conn)
            :
            base(conn)
        {

        }

        /// <summary>
        /// This function returns the ID of the Node.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="strNodeName">string strNodeName is the name of the node</param>
        /// <returns>NodeID is the Node ID of the Node</returns>
        public NodeID GetNodeID(IDatabaseTransaction trans, string strNodeName)
        {
            try
            {
                List<NodeDef> matches = Connection.Cache.GetNodesByName(trans, strNodeName);
                if (matches.Count == 0)
                    return new NodeID(Constants.UNKNOWN_VALUE);
                else
                    return matches[0].ID;
            }
            catch (KeyNotFoundException) { return new NodeID(Constants.UNKNOWN_VALUE); }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function returns the ID of the Node.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="strNodeName">string strNodeName is the name of the node</param>
        /// <returns>NodeID is the Node ID of the Node</returns>
        public NodeID GetSiteNodeID(IDatabaseTransaction trans, string strNodeName)
        {
            try
            {
                List<NodeDef> matches = Connection.Cache.GetNodesByName(trans, strNodeName);
                if (matches.Count == 0)
                    return new NodeID(Constants.UNKNOWN_VALUE);

                foreach (NodeDef nodeDef in matches)
                    if (nodeDef.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE)
                        return nodeDef.ID;
                return new NodeID(Constants.UNKNOWN_VALUE);
            }
            catch (KeyNotFoundException) { return new NodeID(Constants.UNKNOWN_VALUE); }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function returns the ID of the Node on Node level of the Node.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="strNodeName">string strNodeName is the name of the node</param>
        /// <param name="nParentID">string nParentID is the parent ID of the Node</param>
        /// <returns>NodeID is the Node ID of the Node</returns>
        public NodeID GetNodeIDOnNodeLevelAndParentID(IDatabaseTransaction trans, string strNodeName, NodeID nParentID)
        {
            try
            {
                List<NodeDef> matches = Connection.Cache.GetNodesByName(trans, strNodeName);
                foreach (NodeDef nodeDef in matches)
                    if (nodeDef.ParentID == nParentID)
                        return nodeDef.ID;
                return new NodeID(Constants.UNKNOWN_VALUE);
            }
            catch (KeyNotFoundException) { return new NodeID(Constants.UNKNOWN_VALUE); }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function retrieves the ID of the Node.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="type">ENUM_NODE_TYPE type is the Node type</param>
        /// <param name="pointer">INodeIDPointer pointer indicates the ID of item associated with Node</param>
        /// <param name="nParentID">NodeID nParentID is the Parent ID of Node. By Default initialized to default constructor
        /// (default constructor of classes derived from NodeID initialize the ID to -1</param>
        /// <param name="nodeID">NodeID nodeID indicates the node ID if node found</param>
        /// <returns>bool indicating the success of the operation</returns>
        public bool GetNodeID(IDatabaseTransaction trans,
                              ENUM_NODE_TYPE_EX type,
                              INodeIDPointer pointer,
                              NodeID nParentID,
                              ref NodeID nodeID)
        {
            try
            {
                using (IDataReader reader = Connection.CreateSQLCommand("SELECT * FROM Nodes WHERE ParentID = " +
                                                                    nParentID.ToString() +
                                                                    " AND Pointer = " +
                                                                    pointer.IDValue.ToString() +
                                                                    " AND Type = " +
                                                                    Convert.ToInt16(type).ToString()).
                                                                    ExecuteReader(trans))
                {
                    while (reader.Read())
                    {
                        nodeID = new NodeID(reader.GetInt32(CNodeRowDef.ID));
                        return true;
                    }
                }
                nodeID = new NodeID(Constants.UNKNOWN_VALUE);
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function retrieves the ID of the Node.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="type">ENUM_NODE_TYPE type is the Node type</param>
        /// <param name="pointer">INodeIDPointer pointer indicates the ID of item associated with Node</param>
        /// <param name="nodeID">NodeID nodeID indicates the node ID if node found</param>
        /// <returns>bool indicating the success of the operation</returns>
        public bool GetNodeIDOnTypeAndPointer(IDatabaseTransaction trans,
                              ENUM_NODE_TYPE_EX type,
                              INodeIDPointer pointer,
                              ref NodeID nodeID)
        {
            try
            {
                List<NodeDef> matching_nodedefs = Connection.Cache.GetNodesByType(trans, type);
                foreach (NodeDef nodeDef in matching_nodedefs)
                {
                    if (nodeDef.Pointer.IDValue == pointer.IDValue)
                    {
                        nodeID = nodeDef.ID;
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function retrieves the list of NodeDef children who have nNodeID as their ParentID.
        /// </summary>
        /// <param name="trans">The current IDatabaseTransaction.</param>
        /// <param name="nNodeID">The NodeID for which child nodes are to be determined.</param>
        /// <returns>A list of NodeDef children whose ParentID field matches the supplied NodeID.</returns>
        public List<NodeDef> GetChildren(IDatabaseTransaction trans, NodeID nNodeID)
        {
            try
            {
                return Connection.Cache.GetNodesByParentID(trans, nNodeID);
            }
            catch (KeyNotFoundException) { return new List<NodeDef>(); }
            catch (Exception ex) { Logger.LogError(ex); throw; }
        }

        /// <summary>
        /// This function is used for adding a Node to the System under the given Parent Node, as its last child.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nParentNodeID">NodeID parentNodeID is the parent ID of the Node</param>
        /// <param name="cNodeData">NodeDef cNodeData is the Node definition, updated with the new Node's data</param>
        public void AddNode(IDatabaseTransaction trans, NodeID nParentNodeID, ref NodeDef cNodeData)
        {
            System.Threading.Semaphore lclSema = null;

            try
            {
                int initialCount = 1;
                int maximumCount = 1;

                // The semaphore is a named system semaphore with an initial and maximum count of
                // 1, so it acts as a mutex shared by every process on this machine. Its name
                // includes the parent ID, so only additions under the same parent wait for each
                // other. The sequence number and unique name below are computed and written while
                // it is held. Without it, two callers could read the same maximum sequence or find
                // the same free name.
                string sLockName = "BriveTor_" + nParentNodeID;
                lclSema = new System.Threading.Semaphore(initialCount, maximumCount, sLockName);
                lclSema.WaitOne();  

                using (TransGuard guard = new TransGuard(Connection, trans))
                {
                    // The next sequence is 1 for a parent with no children, otherwise the current
                    // maximum plus 1. For example, children with sequences 1, 2 and 5 give 6. The
                    // value is narrowed to short to fit NodeDef.Sequence.
                    short nextSequenceNumber = (short)GetNextSequenceNumber(guard.Trans, nParentNodeID);

                    //Generate a Unique Node Name
                    string sNodeName = cNodeData.Name;

                    // A null pointer is replaced before GenerateUniqueNodeName reads
                    // Pointer.NodeType. Its node type decides whether uniqueness is checked across
                    // all sites or among siblings.
                    if (cNodeData.Pointer == null)
                    {
                        cNodeData.Pointer = NonPointingNodeIDs.Unknown;
                    }
                    Boolean bNodeOK = GenerateUniqueNodeName(guard.Trans,
                                                             nParentNodeID,
                                                             ref sNodeName,
                                                             cNodeData.Pointer.NodeType);
                    if (bNodeOK == false)
                    {
                        throw new System.ArgumentException("Cannot generate unique node name");
                    }

                    // The caller's NodeDef is rewritten in place. After a successful call it holds
                    // the final, possibly suffixed, name, the sequence, the parent and the new ID.
                    cNodeData.Name = sNodeName;
                    cNodeData.Sequence = nextSequenceNumber;

                    cNodeData.NodeIsPermanent = false; 
                    cNodeData.ParentID = nParentNodeID;
                    // Create inserts the row with just the name and returns its ID. UpdateNode
                    // then writes the remaining fields of cNodeData, so the ID must be assigned
                    // first.
                    cNodeData.ID = new Node(this.Connection).Create(guard.Trans, sNodeName);
                    this.UpdateNode(guard.Trans, cNodeData);
                    // makeValid is reached only when every step above succeeded. Any exception
                    // skips it and propagates after logging.
                    guard.makeValid();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
            finally
            {
                // The semaphore is released only if it was created. An exception thrown before the
                // constructor returns leaves it null, and there is nothing to release.
                if (lclSema != null)
                    lclSema.Release();
            } 
        }


        public void UpdateNode(IDatabaseTransaction trans, NodeDef cNodeData)
        {
            try
            {
                new Node(this.Connection).Update(trans, cNodeData);
            }
            catch(Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
         }

        /// <summary>
        /// This function is used to generate the Unique Node Name for the Node
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nParentNodeID">NodeID nParentNodeID is the Parent Node</param>
        /// <param name="strNodeName">string strNodeName is the Node Name</param>
        /// <param name="eNodeType">string eNodeType is the Type of the Node</param>
        /// <returns>bool denoting the success of the operation</returns>
        public bool GenerateUniqueNodeName(IDatabaseTransaction trans, NodeID nParentNodeID, ref string strNodeName,
            ENUM_NODE_TYPE_EX eNodeType)
        {
            bool bRetStatus = true;

            try
            {
                //Check if the Node with the Same Name already exists, If so then append the Name
                // with Name(2), check if Name(2) exists, then append with Name(3) and so on

                string strParam = Connection.FormatParameter("param");

                string sCommandText =
                    "SELECT * FROM Nodes WHERE Name = " + strParam + " AND ";

                // Site names are checked against every node of the site type, regardless of
                // parent. All other types are checked only against children of the same parent.
                // The same rule is repeated inside the loop below and must stay identical to it.
                if (ENUM_NODE_TYPE_EX.NODE_TYPE_SITE == eNodeType)
                    sCommandText += "Type";
                else
                    sCommandText += "ParentID";
                sCommandText += " = " +
                    ((ENUM_NODE_TYPE_EX.NODE_TYPE_SITE == eNodeType) ? Convert.ToInt32(eNodeType) : nParentNodeID.IDValue).ToString();

                ISQLCommand cmd = Connection.CreateSQLCommand(sCommandText);
                cmd.AddString(strParam, strNodeName);

                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    // If the requested name is free, it is returned unchanged and strNodeName is
                    // not touched.
                    if (!reader.Read()) // Node name is still free
                        return bRetStatus;
                }

                if (bRetStatus)
                {
                    // Generate the unique name
                    string strUniqueName = strNodeName;
                    // The loop has no limit. It ends only when a free candidate is found, or when
                    // a query throws and the catch below sets the result to false. Each pass feeds
                    // the previous candidate back in, so "Pump" goes to "Pump(1)", then "Pump(2)",
                    // and so on.
                    while (true)
                    {
                        strUniqueName = strGenerateUniqueName(trans, strUniqueName);
                        if (bRetStatus)
                        {
                            //Check if the Unique name exists
                            strParam = Connection.FormatParameter("param");

                            sCommandText = "SELECT * FROM Nodes WHERE Name = " + strParam + " AND ";

                            if (ENUM_NODE_TYPE_EX.NODE_TYPE_SITE == eNodeType)
                                sCommandText += "Type";
                            else
                                sCommandText += "ParentID";
                            sCommandText += " = " +
                                ((ENUM_NODE_TYPE_EX.NODE_TYPE_SITE == eNodeType) ? Convert.ToInt32(eNodeType) : nParentNodeID.IDValue).ToString();

                            ISQLCommand cmd1 = Connection.CreateSQLCommand(sCommandText);
                            cmd1.AddString(strParam, strUniqueName);

                            using (IDataReader reader = cmd1.ExecuteReader(trans))
                            {
                                if (!reader.Read()) // Unique name is free
                                {
                                    // Only here is the ref argument replaced, so callers must read
                                    // the name back from strNodeName.
                                    strNodeName = strUniqueName;
                                    bRetStatus = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any database failure while searching ends as false with
                // ERR_DM_CANT_OPEN_DATABASE set, not as an exception. strNodeName then keeps its
                // original value.
                Logger.LogError(ex);
                bRetStatus = false;
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_DATABASE;
            }

            return bRetStatus;
        }

        /// <summary>
        /// This function is used for generating unique names.(Procedure &lt;4&gt;)
        /// </summary>
        /// <param name="trans">IDatabaseConnection t is the pointer to the Transaction</param>
        /// <param name="strOrigName">string strOrigName is the Original Name</param>
        /// <returns>string returning the Unique name</returns>
        public String strGenerateUniqueName(IDatabaseTransaction trans, String strOrigName)
        {
            // Suffix rule. A name with no ')' gets "(1)". A name ending in "(n)" becomes "(n+1)",
            // and "(0)" becomes "(1)". Examples: "Pump" becomes "Pump(1)", "Pump(1)" becomes
            // "Pump(2)" and "Pump(0)" becomes "Pump(1)".
            long nAddedBy = 1; // By Default Add number 1
            string sCreatedName = strOrigName;

            int nNameLen = strOrigName.Length;
            int nStartingPos = -1;
            int nLastBracket = strOrigName.LastIndexOf(')');
            try
            {
                if (nNameLen > 0 && nLastBracket != -1)
                {
                    //Determine where the number Starts
                    nStartingPos = strOrigName.LastIndexOf('(');
                    // This reads the text between the last '(' and the final character, so it
                    // assumes ')' is the last character. If that text is not a number, Convert
                    // throws. The catch then keeps nAddedBy at 1 while nStartingPos is already
                    // set, so "A(b)" becomes "A(1)".
                    nAddedBy = Convert.ToInt32(strOrigName.Substring(nStartingPos + 1, strOrigName.Length - nStartingPos - 2));
                    if (nAddedBy == 0)
                        nAddedBy = 1;
                    else
                        nAddedBy++;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            // Everything from the last '(' to the end is dropped before the new "(n)" is appended.
            // This stops suffixes stacking as "Pump(1)(2)".
            if (-1 != nStartingPos)
            {
                int nDelRestCount = nNameLen - nStartingPos;
                sCreatedName = sCreatedName.Remove(nStartingPos, nDelRestCount);
            }
            return (string.Format("{0}{1}{2}{3}", sCreatedName, "(", nAddedBy, ")"));
        }

        /// <summary>
        /// This function is used to delete a node. If the node is a Graph or Table node, the corresponding Graphs and Tables
        /// entry is deleted as well.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nodeID">NodeID nodeID is the ID of the Node</param>
        /// <param name="deleteInfo">DeleteInfo mode, controls level of cascading done on delete call.</param>
        /// <returns>bool is TRUE if success, else FALSE</returns>
        public bool RemoveNode(IDatabaseTransaction trans, NodeID nodeID, DeleteInfo deleteInfo)
        {
            // RemoveNode always returns true. A failure inside DeleteNode.Delete reaches the
            // caller only as an exception, and hasChanges is not passed back.
            var op = new DeleteNode(this.Connection, trans, nodeID);
            bool hasChanges = false;

            op.Delete(ref hasChanges, deleteInfo);
            return true;
        }

        /// <summary>
        /// This function is used to Rename the Node ID and updating the Relevant information in Cleanup Flag Set.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">NodeID nNodeID is pointer to the Node ID</param>
        /// <param name="strNewNodeName">strNewNodeName is the new name of the Node</param>
        /// <param name="bCleanup">bool bCleanup is when called from outside is false and RenameNode takes care of complete updation,
        /// however RenameNode also handles updation of Associated information, when called as TRUE</param>
        /// <param name="logError">should errors be logged; defaults to true, but should be false if called for invalid input from UI </param>
        /// <returns> true if success else false </returns>
        public bool RenameNode(IDatabaseTransaction trans, NodeID nNodeID, ref String strNewNodeName, bool bCleanup, bool logError)
        {
            // Empty or all-whitespace names are rejected before any database access. A null
            // strNewNodeName throws here, outside the try below.
            if (string.IsNullOrEmpty(strNewNodeName.Trim()))
            {
                m_eError = ENUM_ERR_EX.ERR_CS_COMMAND_ABORT;
                Logger.LogError("ERR_CS_COMMAND_ABORT");
                return false;
            }

            NodeDef nNode;
            ISQLCommand cmd;
            string strParam;
            CDataSets cDataSetArray;
            CDataSetEx cData;
            CModules cModArray;

            try
            {
                // Names longer than 255 characters are truncated before any comparison. The
                // truncated value is handed back through the ref argument.
                int nodeNameLengthLimit = 255;
                if (strNewNodeName.Length > nodeNameLengthLimit)
                    strNewNodeName = strNewNodeName.Substring(0, nodeNameLengthLimit);

                nNode = Connection.Cache.GetNodeByNodeID(trans, nNodeID);

                //Verify whether the Node is Permanent, if it is, we cannot rename it
                if (nNode.NodeIsPermanent)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_RENAME_NODE;
                    Logger.LogError("ERR_DM_CANT_RENAME_NODE");
                    return false;
                }

                // Renaming to the identical name succeeds with no database write and no cleanup,
                // even when bCleanup is true.
                if (nNode.Name == strNewNodeName)
                    return true;

                //Check whether the node name is duplicate
                if (nNode.Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE
                    && nNode.Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK)
                {
                    strParam = Connection.FormatParameter("stringparam");
                    // For sites the duplicate check ignores case but only looks under the same
                    // parent. Both sides are upper-cased: the column in SQL and the parameter in
                    // .NET.
                    if (nNode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE)
                    {
                        // sites can be under device server and management so can sites with the same name.
                        string sqlCmd = "SELECT COUNT(*) FROM Nodes WHERE UPPER(Name)=" + strParam +
                            " AND Type=" + Convert.ToInt16(nNode.Pointer.NodeType).ToString() +
                            " AND ParentID=" + nNode.ParentID.ToString();
                        // Access uses Ucase instead of UPPER, so the query text differs only in
                        // that function name.
                        if (Connection.DatabaseType == DatabaseType.Access)
                        {
                            sqlCmd = "SELECT COUNT(*) FROM Nodes WHERE Ucase(Name)=" + strParam +
                                " AND Type=" + Convert.ToInt16(nNode.Pointer.NodeType).ToString() +
                                " AND ParentID=" + nNode.ParentID.ToString();
                        }
                        cmd = Connection.CreateSQLCommand(sqlCmd);
                        cmd.AddString(strParam, strNewNodeName.ToUpper());
                    }
                    else
                    {
                        // Other node types need an exact, case-sensitive match of name, type and
                        // parent to count as a duplicate.
                        cmd = Connection.CreateSQLCommand("SELECT COUNT(*) FROM Nodes WHERE Name=" + strParam +
                            " AND Type=" + Convert.ToInt16(nNode.Pointer.NodeType).ToString() +
                            " AND ParentID=" + nNode.ParentID.ToString());
                        cmd.AddString(strParam, strNewNodeName);
                    }
                    // COUNT(*) may come back as different integer types depending on the provider,
                    // so it is widened to Int64 before comparing.
                    if (Convert.ToInt64(cmd.ExecuteScalar(trans)) != 0)
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_DUPLICATE_NODE_NAME;
                        Logger.LogError("ERR_DM_DUPLICATE_NODE_NAME");
                        return false;
                    }
                }

                // Generate Unique name by default
                if (nNode.Name.CompareTo(strNewNodeName) != 0)  //Only when the name was modified.
                    if (!GenerateUniqueNodeName(trans,
                                                nNode.ParentID,
                                                ref strNewNodeName,
                                                nNode.Pointer.NodeType))
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_RENAME_NODE;
                        Logger.LogError("ERR_DM_CANT_RENAME_NODE");
                        return false;
                    }

                if (nNode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH)
                    strNewNodeName.Trim();

                // The node cache is invalidated before the UPDATE. Later cache reads, including
                // those in the cleanup steps below, then reload the new name.
                Connection.Cache.Invalidate_Nodes();
                strParam = Connection.FormatParameter("stringparam2");
                cmd = Connection.CreateSQLCommand("UPDATE Nodes SET Name = " + strParam +
                    " WHERE ID = " + nNode.ID.ToString());
                cmd.AddString(strParam, strNewNodeName);

                // Zero rows affected means no node with this ID was updated. That is reported as a
                // failure.
                if (Convert.ToInt32(cmd.ExecuteNonQuery(trans)) <= 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_NODE;
                    Logger.LogError("ERR_DM_CANT_UPDATE_NODE");
                    return false;
                }

                // We just wanted to rename the node
                if (!bCleanup)
                    return true;

                cDataSetArray = new CDataSets(Connection);
                cData = new CDataSetEx();
                cModArray = new CModules(Connection);
                // Each node type copies the new name into a different field of its backing record.
                // Graph uses filename, dataset uses m_strDataSetName, site uses description,
                // module uses m_strModuleName, MGD uses m_szSiteID and CMDevice uses _moduleName.
                // Other types have nothing to update.
                switch (nNode.Pointer.NodeType)
                {
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH:

                        GraphDef ggd = new GraphDef();
                        var graph = new Graph(Connection);
                        graph.GetGraphByID(trans, (GraphID)nNode.Pointer, ref ggd);
                        ggd.filename = strNewNodeName;
                        graph.Update(trans, ggd);
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET:
                        // A dataset or module whose backing record cannot be found returns false.
                        // The Nodes row has already been renamed by then.
                        if (cDataSetArray.GetDataSetOnDataSetID(trans, (DataSetID)nNode.Pointer, ref cData))
                        {
                            cData.m_strDataSetName = strNewNodeName;
                            cDataSetArray.SetDataSet(trans, (DataSetID)nNode.Pointer, ref cData);
                        }
                        else
                        {
                            m_eError = ENUM_ERR_EX.ERR_DM_CANT_RENAME_NODE;
                            Logger.LogError("ERR_DM_CANT_RENAME_NODE");
                            return false;
                        }
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SITE:
                        SiteDef siteDef = new LorsaNor.UnitOp(Connection).GetSite(trans, (SiteID)nNode.Pointer);
                        siteDef.description = strNewNodeName;
                        siteDef.id = (SiteID)nNode.Pointer;
                        cModArray.SetOmegaSiteData(trans, siteDef, logError);
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                        ModuleDef cModData = new ModuleDef();
                        if (cModArray.GetModuleOnModuleID(trans, (ModuleID)nNode.Pointer, ref cModData))
                        {
                            cModData.m_strModuleName = strNewNodeName;
                            cModArray.SetModuleOnModuleID(trans, (ModuleID)nNode.Pointer, ref cModData, logError);
                        }
                        else
                        {
                            m_eError = ENUM_ERR_EX.ERR_DM_CANT_RENAME_NODE;
                            Logger.LogError("ERR_DM_CANT_RENAME_NODE");
                            return false;
                        }
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                        MGDDevice mgdDevice = new MGDDevice(this.Connection);
                        // Read(...)[0] throws if no device matches the pointer. The catch below
                        // turns that into false with ERR_DM_CANT_FIND_NODE.
                        MGDDeviceDef device = mgdDevice.Read(trans, new QueryProperties(QueryProperty.ID, (MGDDeviceID)nNode.Pointer))[0];
                        device.m_szSiteID = strNewNodeName;
                        mgdDevice.Update(trans, device);
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE:
                        CMDevice cmDevice = new CMDevice(this.Connection);
                        CMDeviceDef cmDeviceDef = cmDevice.Read(trans, new QueryProperties(QueryProperty.ID, (CMDeviceID)nNode.Pointer))[0];
                        cmDeviceDef._moduleName = strNewNodeName;
                        cmDevice.Update(trans, cmDeviceDef);
                        break;
                }
            }
            catch (Exception ex)     // eats exception!!
            {
                // Every exception in the rename path returns false with ERR_DM_CANT_FIND_NODE,
                // whatever its actual cause.
                Logger.LogError(ex);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_NODE;
                return false;
            }

            return true;
        }

        /// <summary>
        /// This Function is used for Inserting a Node relative to another Node(Before/After)
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="cnode">NodeDef cnode is the Node Defition</param>
        /// <param name="nNodeID">NodeID nNodeID is the Node ID of Node to Insert with respect to </param>
        /// <param name="bBefore">bool is TRUE when the insert is (Above) and FALSE for (Below)</param>
        /// <returns>bool is TRUE if Success, otherwise FALSE</returns>
        public bool InsertNode(IDatabaseTransaction trans, ref NodeDef cnode, NodeID nNodeID, bool bBefore)
        {
            bool bSuccess = true;
            try
            {
                IDatabaseConnection conn = this.Connection;
                // Only the reference node's parent is needed. The new node is first added as that
                // parent's last child, then moved next to the reference node.
                ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM Nodes WHERE ID = " + nNodeID.ToString());

                NodeID nParentID = new NodeID(0);
                bool bFound = false;

                //Determine the Parent Node. 
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    while (reader.Read())
                    {
                        bFound = true;
                        nParentID = new NodeID(reader.GetInt32(CNodeRowDef.ParentID));
                    }
                    // If the reference node does not exist, nothing is added.
                    if (!bFound)
                    {
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_NODE;
                        Logger.LogError("ERR_DM_CANT_FIND_NODE");
                        return false;
                    }
                }

                // Add the Node to the parent
                AddNode(trans, nParentID, ref cnode);

                // Get the Node ID.
                NodeID nChildID = GetNodeIDOnNodeLevelAndParentID(trans, cnode.Name, nParentID);
                // If the move fails, the node stays added at the end of the parent's children, and
                // false is returned.
                if (MoveNode(trans, nChildID, nNodeID, bBefore))
                {
                    cnode.ID = nChildID; // Update it.
                    cnode.ParentID = nParentID;
                    bSuccess = true;
                }
                else
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_MOVE_NODE;
                    Logger.LogError("ERR_DM_CANT_MOVE_NODE");
                    bSuccess = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                bSuccess = false;
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_NODES_TABLE;
            }
            return bSuccess;
        }

        /// <summary>
        /// This function is used move the Node from one place to another on the same level of Nodes(Siblings)
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeIDtoMove">NodeID nNodeIDtoMove is the Node which is to be moved</param>
        /// <param name="nReferenceNodeID">NodeID nReferenceNodeID is the sibling Node relative to which nNodeIDtoMove is placed</param>
        /// <param name="bBefore">bool when TRUE the operation is (Above). and when FALSE the operation is (Below)</param>
        /// <returns>bool is TRUE if success, otherwise FALSE</returns>
        public bool MoveNode(IDatabaseTransaction trans, NodeID nNodeIDtoMove, NodeID nReferenceNodeID,
            Boolean bBefore)
        {
            bool bSuccess = true; // Assume Success
            bool bFound = false;
            // The reference node's sequence and parent are read first. The node being moved takes
            // both, so it may also change parent here.
            NodeDef cnReferenceNode = new NodeDef();
            System.Collections.ArrayList rgcnSiblingNodes = new System.Collections.ArrayList();
            try
            {

                // Setup 
                cnReferenceNode = GetNodeInfo(trans, nReferenceNodeID);

                Connection.Cache.Invalidate_Nodes();

                // This might cause a Unique constraint violation, we don't mind it.
                // Eventually the Sequence numbers will get fixed up
                if (Convert.ToInt32(Connection.CreateSQLCommand(
                    "UPDATE Nodes SET Sequence = " +
                    cnReferenceNode.Sequence.ToString() + ", ParentID = " + cnReferenceNode.ParentID.ToString() +
                    " WHERE ID = " + nNodeIDtoMove.ToString()).
                    ExecuteNonQuery(trans)) < 0)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_NODE;
                    Logger.LogError("ERR_DM_CANT_UPDATE_NODE");
                    return false;
                }

                // Get Rest of the Sibling Nodes
                ISQLCommand cmd = Connection.CreateSQLCommand(
                    "SELECT * FROM Nodes WHERE ParentID = " + cnReferenceNode.ParentID.ToString() +
                    " ORDER BY Sequence ASC");

                bFound = false;
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    while (reader.Read())
                    {
                        NodeDef node = new NodeDef();
                        node.ID = new NodeID(reader.GetInt32(CNodeRowDef.ID));
                        node.Sequence = Convert.ToInt16(reader["Sequence"]);
                        node.ParentID = new NodeID(reader.GetInt32(CNodeRowDef.ParentID));
                        rgcnSiblingNodes.Add(node); // add it to Collection
                        bFound = true;
                    }
                }
                if (!bFound)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_NODE;
                    Logger.LogError("ERR_DM_CANT_FIND_NODE");
                    return false;
                }
                // nCurEnd is the position of the current row, starting at 1. bNodeRefWidowAndError
                // records that the reference node has already been passed.
                int nCurEnd = 1;
                bool bNodeRefWidowAndError = false;
                bool bNodeIDtoMoveSeen = false;
                bool bNodeFinished = false;
                int nNewSeqNo = 0;
                System.Collections.IEnumerator itN = rgcnSiblingNodes.GetEnumerator();

                while (itN.MoveNext() && !bNodeFinished)  // we need to go one extra
                {
                    NodeDef cnNode = (NodeDef)itN.Current;

                    // Worked example, moving D before B with siblings A1, B2, C3. D is first set
                    // to sequence 2. If rows arrive as A, B, D, C, then A gets 1, B gets 2+1 = 3,
                    // D gets 3-1 = 2 and C gets 4. If they arrive as A, D, B, C, then A gets 1, D
                    // gets 2, B gets 3 and C gets 4. Both give A, D, B, C.
                    if (cnNode.ID == nNodeIDtoMove)
                    {
                        if (bBefore)
                        {
                            if (bNodeRefWidowAndError)
                                nNewSeqNo = nCurEnd - 1;
                            else
                                nNewSeqNo = nCurEnd;
                        }
                        else if (bNodeRefWidowAndError)
                            nNewSeqNo = nCurEnd;
                        else
                            nNewSeqNo = nCurEnd + 1;

                        bNodeIDtoMoveSeen = true;
                    }
                    else if (cnNode.ID == nReferenceNodeID)
                    {
                        if (bBefore)
                        {
                            if (bNodeIDtoMoveSeen)
                                nNewSeqNo = nCurEnd;
                            else
                                nNewSeqNo = nCurEnd + 1;
                        }
                        else if (bNodeIDtoMoveSeen) //Previous Seq No. -1 as the node has been moved
                            nNewSeqNo = nCurEnd - 1;
                        else
                            nNewSeqNo = nCurEnd;

                        bNodeRefWidowAndError = true;
                    }
                    else
                        nNewSeqNo = nCurEnd;

                    // The cache is invalidated before every write so no read sees stale sequences
                    // in between.
                    Connection.Cache.Invalidate_Nodes();
                    if (Convert.ToInt32(Connection.CreateSQLCommand(
                        "UPDATE Nodes SET Sequence = " + nNewSeqNo.ToString() +
                        " WHERE ID = " + cnNode.ID.ToString()).
                        ExecuteNonQuery(trans)) < 0)
                    {
                        // A failed update stops the renumbering. Siblings already written keep
                        // their new numbers and the rest keep their old ones.
                        bNodeFinished = true;
                        bSuccess = false;
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_UPDATE_NODE;
                        Logger.LogError("ERR_DM_CANT_UPDATE_NODE");
                    }
                    nCurEnd += 1;
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                bSuccess = false;
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_NODES_TABLE;
            }
            return bSuccess;
        }

        /// <summary>
        /// This function is used for retrieving the Root Node.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <returns>NodeID is the ID of the Root Node</returns>
        public NodeID GetRootNode(IDatabaseTransaction trans)
        {
            try
            {
                return Connection.Cache.GetRootNodeID(trans);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function is used for retrieving the Site Node ie. Nodes that pertain to the
        /// 'Sites' subnode of the tree.
        /// </summary>
        /// <param name="t">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <returns>NodeID is the ID of the Site Node</returns>
        public NodeID GetSitesNodeID(IDatabaseTransaction trans)
        {
            try
            {
                // The match is by name only. The first node named "Sites" of any type is returned.
                List<NodeDef> matches = Connection.Cache.GetNodesByName(trans, "Sites");
                if (matches.Count == 0)
                    return new NodeID(Constants.UNKNOWN_VALUE);
                else
                    return matches[0].ID;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function is used for retrieving the Node Information, this is the wrapper over Read function of COmegaNodes
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">NodeID nNodeID is the pointer to Node ID</param>
        /// <returns>NodeDef cNodeData contains all info required</returns>
        public NodeDef GetNodeInfo(IDatabaseTransaction trans, NodeID nNodeID)
        {
            try
            {
                // An unknown ID gives an empty NodeDef instead of throwing. Callers that read
                // Pointer from it depend on what NodeDef's constructor sets.
                return Connection.Cache.GetNodeByNodeID(trans, nNodeID);
            }
            catch (KeyNotFoundException) { return new NodeDef(); }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function is used to return the NodeID of the first child of the given NodeID
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">NodeID nNodeID is the pointer to Node ID</param>
        /// <returns>NodeID nChildNodeID is the first child of this node</returns>
        public NodeID GetFirstChild(IDatabaseTransaction trans, NodeID nNodeID)
        {
            try
            {
                List<NodeDef> matching_nodedefs = Connection.Cache.GetNodesByParentID(trans, nNodeID);
                if (matching_nodedefs.Count == 0)
                    return new NodeID(Constants.UNKNOWN_VALUE);
                else
                    return matching_nodedefs[0].ID;
            }
            catch(KeyNotFoundException)
            { return new NodeID(Constants.UNKNOWN_VALUE);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function is used to return the NodeID of the Next sibling of the given NodeID
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">NodeID nNodeID is the pointer to Node ID</param>
        /// <returns>NodeID nNextNodeID is the next sibling of this node</returns>
        public NodeID GetNextSibling(IDatabaseTransaction trans, NodeID nNodeID)
        {
            try
            {
                // The next sibling is whatever follows in the cache's list for the parent, so the
                // order comes from GetNodesByParentID. The last child and a node missing from that
                // list both give UNKNOWN_VALUE.
                NodeDef myDef = Connection.Cache.GetNodeByNodeID(trans, nNodeID);
                List<NodeDef> siblings = Connection.Cache.GetNodesByParentID(trans, myDef.ParentID);
                for (int i = 0; i < siblings.Count; i++)
                {
                    if (siblings[i].ID == myDef.ID)
                    {
                        if (i == siblings.Count - 1) // there are no more siblings
                            return new NodeID(Constants.UNKNOWN_VALUE);
                        else
                            return siblings[i + 1].ID;
                    }
                }
                return new NodeID(Constants.UNKNOWN_VALUE);
            }
            catch (Exception ex) { Logger.LogError(ex); throw; }
        }

        /// <summary>
        /// This function finds the Child Node given the Parent Node
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="parentNodeID">NodeID parentNodeID is the ID of the Parent</param>
        /// <param name="childPointerID">INodeIDPointer childPointerID is the ChildID Defined on the same Level of Parent</param>
        /// <param name="childNodeID">NodeID childNodeID of the child will be populated in this var when the operation is success</param>
        /// <returns></returns>
        public bool FindChildNodeID(IDatabaseTransaction trans, NodeID parentNodeID, INodeIDPointer childPointerID,
            ref NodeID childNodeID)
        {
            try
            {
                List<NodeDef> matching_nodedefs = Connection.Cache.GetNodesByParentID(trans, parentNodeID);
                foreach (NodeDef nodeDef in matching_nodedefs)
                {
                    // Both the pointer value and the node type must match, because different
                    // tables can reuse the same ID value.
                    if (nodeDef.Pointer.IDValue == childPointerID.IDValue
                            && nodeDef.Pointer.NodeType == childPointerID.NodeType)
                    {
                        childNodeID = nodeDef.ID;
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function finds the Node given the Pointer (or resource id) of the node
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="childPointerID">INodeIDPointer childPointerID is the ChildID Defined on the same Level of Parent</param>
        /// <param name="childNodeID">NodeID childNodeID of the child will be populated in this var when the operation is success</param>
        /// <returns></returns>
        public bool FindChildNodeID(IDatabaseTransaction trans, INodeIDPointer childPointerID,
            ref NodeID childNodeID)
        {
            try
            {
                // This overload searches the whole tree and returns the first match found in cache
                // order.
                List<NodeDef> matching_nodedefs = Connection.Cache.GetAllNodes(trans);
                foreach (NodeDef nodeDef in matching_nodedefs)
                {
                    if (nodeDef.Pointer.IDValue == childPointerID.IDValue
                            && nodeDef.Pointer.NodeType == childPointerID.NodeType)
                    {
                        childNodeID = nodeDef.ID;
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function is used to retrieve the Device Node given the unit pointer.
        /// </summary>
        /// <param name="trans">trans is the current IDatabaseTransaction</param>
        /// <param name="unitPointer">unitPointer is the pointer to the unit</param>
        /// <param name="deviceNodeID">deviceNodeID is populated with the nodeID of the match</param>
        /// <returns>true if match found</returns>
        public bool GetNodeID(IDatabaseTransaction trans, IUnitIDPointer unitPointer, ref NodeID deviceNodeID)
        {
            INodeIDPointer deviceNodePointer = null;

            // Each unit type is mapped to the matching node pointer type, and the node is then
            // found by pointer anywhere in the tree.
            switch (unitPointer.UnitType)
            {
                case UNIT_TYPE.DEVICE:
                    DeviceDef deviceDef = Connection.Cache.GetDeviceByUnitID(trans, new UnitID(unitPointer.IDValue));
                    deviceNodePointer = NodeIDFactory.CreateNodePointer(ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE, deviceDef.m_nDeviceID.IDValue);
                    break;
                case UNIT_TYPE.MODULE:
                    ModuleDef module = Connection.Cache.GetModuleByUnitID(trans, new UnitID(unitPointer.IDValue));
                    deviceNodePointer = NodeIDFactory.CreateNodePointer(ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE, module.m_nModuleID.IDValue);
                    break;
                case UNIT_TYPE.MGD:
                    MGDDeviceDef mgdDevice = Connection.Cache.GetMGDDeviceByUnitID(trans, new UnitID(unitPointer.IDValue));
                    deviceNodePointer = NodeIDFactory.CreateNodePointer(ENUM_NODE_TYPE_EX.NODE_TYPE_MGD, mgdDevice.m_nID.IDValue);
                    break;
                case UNIT_TYPE.CMDEVICE:
                    CMDeviceDef cmDevice = Connection.Cache.GetCMDeviceByUnitID(trans, new UnitID(unitPointer.IDValue));
                    deviceNodePointer = NodeIDFactory.CreateNodePointer(ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE, cmDevice._id.IDValue);
                    break;
            }

            return FindChildNodeID(trans, deviceNodePointer, ref deviceNodeID);
        }

        /// <summary>
        /// This function returns the NodeID of the Site given a Plant ID
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="siteID">SiteID plantID is the ID of the Site</param>
        /// <returns>NodeID is the matching Site Node</returns>
        public NodeID FindSiteNodeID(IDatabaseTransaction trans, SiteID siteID)
        {
            try
            {
                List<NodeDef> matching_nodedefs =
                    Connection.Cache.GetNodesByType(trans, ENUM_NODE_TYPE_EX.NODE_TYPE_SITE);
                foreach (NodeDef nodeDef in matching_nodedefs)
                {
                    if (nodeDef.Pointer.IDValue == siteID)
                        return nodeDef.ID;
                }
                return new NodeID(Constants.UNKNOWN_VALUE);
            }
            catch (KeyNotFoundException) { return new NodeID(Constants.UNKNOWN_VALUE); }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Determines wither a dataset already exists given device node id, dataset name and datatype id
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="deviceNodeID"> the device under which to look for the dataset</param>
        /// <param name="dataSetName"> the name of the dataset</param>
        /// <param name="dataTypeID"> the datatype ID of the dataset</param>
        /// <param name="dataSetID"> if found populated here unless input value is 0</param>
        /// <returns>true if match found else false</returns>
        public bool DataSetExists(IDatabaseTransaction trans, NodeID deviceNodeID,
            string dataSetName, DataTypeID dataTypeID, ref DataSetID dataSetID)
        {
            try
            {
                QueryProperties qp = new QueryProperties(QueryProperty.PARENTID, deviceNodeID);
                qp.Add(QueryProperty.TYPE, ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET);
                NodeDef[] nodeDefs = new Node(Connection).Read(trans, qp);
                CDataSets cDataSetArray = new CDataSets(Connection);

                CDataSetEx dataSet = new CDataSetEx();

                // The search stops at the first dataset node whose record cannot be read and
                // returns false, even if a later sibling would match. Both name and data type must
                // match. The name comparison is case-sensitive.
                foreach (NodeDef nodeDef in nodeDefs)
                {
                    if (!cDataSetArray.GetDataSetOnDataSetID(trans, (DataSetID)nodeDef.Pointer, ref dataSet))
                        return false;

                    if (dataSet.m_strDataSetName == dataSetName && dataSet.m_sDataTypeID == dataTypeID)
                    {
                        dataSetID = dataSet.m_nDataSetID;
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }


        /// <summary>
        /// This function returns the Name of the Node (ONLY FOR NODE AND SITE TYPES,
        /// as they are not used in Expert
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="cNode">NodeDef cNode is the Node</param>
        /// <returns>string is the name</returns>
        private string GetNodeName(IDatabaseTransaction trans, NodeDef cNode)
        {
            string strName;
            ENUM_NODE_TYPE_EX nodeType;

            try
            {
                nodeType = cNode.Pointer.NodeType;
                // Node, device and group-like types use the name stored on the node. Datasets,
                // sites and modules read the name from their own records, so a stale node name
                // does not affect them. An unlisted type gives "" and sets ERR_DM_CANT_FIND_NODE.
                switch (nodeType)
                {
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_ROOT:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_GROUP:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_TABLE:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_ERROR:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_COMPUTED_DATASET:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_INTERROGATION:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE:
                        strName = cNode.Name;
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET:
                        {
                            CDataSets cDataSetArray = new CDataSets(Connection);
                            CDataSetEx cDS = new CDataSetEx();
                            if (cDataSetArray.GetDataSetOnDataSetID(trans, (DataSetID)cNode.Pointer, ref cDS))
                                strName = cDS.m_strDataSetName;
                            else
                                strName = "";
                        }
                        break;

                    case ENUM_NODE_TYPE_EX.NODE_TYPE_SITE:
                        //After validating the node type, we can find the syprocname
                        //from sysproc table.
                        strName = new UnitOp(Connection).GetSiteName(trans, (SiteID)cNode.Pointer);
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                        //After validating the node type, we can find the module name
                        //from sysproc table.
                        CModules cModArray = new CModules(Connection);
                        strName = cModArray.GetModuleNameOnModuleID(trans, (ModuleID)cNode.Pointer);
                        break;
                    default:
                        m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_NODE;
                        Logger.LogError("GetNodeName: Can't find node for cNode.ID=" + cNode.ID.ToString()
                            + " type=" + nodeType.ToString());
                        strName = "";
                        break;
                }
            }
            catch (Exception ex)
            {
                // should never get this
                Logger.LogError(ex);
                throw;
            }
            return strName; // Return Node name
        }

        /// <summary>
        /// This function is used for retrieving the Node Name
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">NodeID nNodeID is the ID Pointer of the Node</param>
        /// <returns>string is the name of the node</returns>
        public string GetNodeName(IDatabaseTransaction trans, NodeID nNodeID)
        {
            try
            {
                NodeDef cNode = GetNodeInfo(trans, nNodeID);
                return GetNodeName(trans, cNode);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function is used to find a node given the Dataset ID
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the transaction object</param>
        /// <param name="nDataSetID">DataSetID nDataSetID is the ID of the dataset for which to search</param>
        /// <returns>NodeID, The ID of the Matched Node else -1</returns>
        public NodeID FindDataSet(IDatabaseTransaction trans, DataSetID nDataSetID)
        {
            try
            {
                QueryProperties qp = new QueryProperties(QueryProperty.TYPE,
                                            Convert.ToInt32(ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET));
                qp.Add(QueryProperty.POINTER, nDataSetID);
                NodeDef nd;
                // Only the first node with this dataset pointer is returned. UNKNOWN_VALUE means
                // none was found.
                if (new Node(Connection).ReadFirst(trans, qp, out nd))
                    return nd.ID;
                return new NodeID(Constants.UNKNOWN_VALUE);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// This function gets all datasets.
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="bSuccess">bool bSuccess is the success of the operation</param>
        /// <returns>CDataSetArray where the datasets are stored NOTE: caller has to call clear on CDataSetArray</returns>
        public CDataSetArray GetAllDataSets(IDatabaseTransaction trans, ref bool bSuccess)
        {
            bSuccess = true;
            CDataSetArray cDataSetArray = new CDataSetArray();
            try
            {
                // Both plain and computed datasets are included, ordered by parent.
                ISQLCommand cmd = Connection.CreateSQLCommand("SELECT * FROM Nodes WHERE Type = " +
                    Convert.ToInt32(ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET).ToString() + " OR Type = " +
                    Convert.ToInt32(ENUM_NODE_TYPE_EX.NODE_TYPE_COMPUTED_DATASET).ToString() +
                    " ORDER BY ParentID ASC");

                // Find Number of Datasets
                int nNumberOfDatasets = 0;
                // The rows are counted first so the array can be sized before it is filled. The
                // second query must use identical text so the count and the IDs line up.
                using (IDataReader reader = cmd.ExecuteReader(trans))
                {
                    while (reader.Read())
                        nNumberOfDatasets++;

                    // No datasets gives bSuccess false and an empty array, with
                    // ERR_DM_DATABASE_FIND_FAILED set.
                    if (0 == nNumberOfDatasets)
                    {
                        bSuccess = false;
                        m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                        Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");

                    }
                }

                if (bSuccess)
                {
                    List<int> nids = new List<int>();

                    using (IDataReader reader = this.Connection.CreateSQLCommand(
                                                "SELECT * FROM Nodes WHERE Type = " +
                                                Convert.ToInt32(ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET).ToString() +
                                                " OR Type = " +
                                                Convert.ToInt32(ENUM_NODE_TYPE_EX.NODE_TYPE_COMPUTED_DATASET).ToString() +
                                                " ORDER BY ParentID ASC").
                                                ExecuteReader(trans))
                    {
                        while (reader.Read())
                            nids.Add(reader.GetInt32(5));
                    }

                    cDataSetArray.m_nCount = nNumberOfDatasets;
                    cDataSetArray.m_cDataSet = new CDataSetEx[nNumberOfDatasets];
                    int nCounter = 0;

                    CDataSets cDS = new CDataSets(this.Connection);
                    foreach (int nid in nids)
                    {
                        var dataSet = new CDataSetEx();
                        // The result of GetDataSetOnDataSetID is not checked. A dataset that
                        // cannot be read still takes a slot, holding whatever the lookup left in
                        // it.
                        cDS.GetDataSetOnDataSetID(trans, new DataSetID(nid), ref dataSet);
                        cDataSetArray.m_cDataSet[nCounter++] = dataSet;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                bSuccess = false;
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_NODES_TABLE;
            }
            return cDataSetArray;
        }

        /// <summary>
        /// This function finds the Dataset node on Specified Plot, (Called from KernelClient only)
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="pszConcatenatedName">string pszConcatenatedName is the Concatenated String for Plot</param>
        /// <param name="ds">CPlotDataSetEX ds contains the info when function succeeds</param>
        /// <returns>bool success of the operation</returns>
        public bool FindDataSetOnPlot(IDatabaseTransaction trans, string pszConcatenatedName, ref CPlotDataSetEX ds)
        {
            bool bSuccess = true;
            string sitename = "";
            string tablename = "";
            string datasetname = "";

            NodeDef tnode = new NodeDef();
            System.Collections.ArrayList matches = new System.Collections.ArrayList();

            try
            {
                // Get Individual strings
                if (!SplitNames(pszConcatenatedName, ref datasetname, ref tablename, ref sitename))
                    return (false);

                //get all nodes in one shot
                //match nodes w/o pointers
                //sinc we wish to be able to specify both site datasets and module datasets using a concatenated
                //name, or one can atleast specify either type.
                foreach (NodeDef nd in Connection.Cache.GetAllNodes(trans))
                {
                    // Dataset names match case-insensitively and are trimmed when copied. The site
                    // and module names compared later must match exactly.
                    if (nd.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET
                            && String.Compare(nd.Name, datasetname, true) == 0)
                        if (nd.ID.IDValue != 0)
                        {
                            NodeDef tmpNd = new NodeDef();
                            tmpNd.Pointer = nd.Pointer;
                            tmpNd.Name = nd.Name.Trim();
                            tmpNd.ParentID = nd.ParentID;
                            matches.Add(tmpNd);
                        }
                }
                //this might be a site dataset (no module name supplied)
                foreach (NodeDef nd in matches)
                {
                    try
                    {
                        // A dataset whose parent is missing from the cache is skipped.
                        tnode = Connection.Cache.GetNodeByNodeID(trans, nd.ParentID);
                    }
                    catch (KeyNotFoundException) { continue; } // Try another one
                    // An empty module part means a dataset sitting directly under a site. The
                    // site's node name must equal sitename.
                    if (tablename.Length == 0 && tnode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE)
                    {
                        if (tnode.Name == sitename)
                        {
                            ds.m_nDatasetID = (DataSetID)nd.Pointer;
                            ds.m_strDataset = nd.Name;
                            ds.m_nModuleID = new ModuleID(0L);
                            ds.m_strModuleName = "";
                            ds.m_nSiteID = (SiteID)tnode.Pointer;
                            ds.m_strSiteName = tnode.Name;
                            return (true);
                        }
                        else
                            continue;
                    }
                    else if ((tnode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE
                            || tnode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE
                            || tnode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE)
                            && tnode.Name == tablename || tnode.Name == sitename)
                    {

                        // Module ID is filled only for module parents. Device and CMDevice parents
                        // report module ID 0 and just their node name.
                        ModuleID id = new ModuleID(0L);
                        if (tnode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE)
                            id = (ModuleID)tnode.Pointer;

                        string modulename = tnode.Name;
                        // The parent's parent is taken as the site and must carry sitename.
                        tnode = Connection.Cache.GetNodeByNodeID(trans, tnode.ParentID);
                        if (tnode.Name == sitename)
                        {
                            ds.m_nDatasetID = (DataSetID)nd.Pointer;
                            ds.m_strDataset = nd.Name;
                            ds.m_nModuleID = id;
                            ds.m_strModuleName = modulename;
                            ds.m_nSiteID = (SiteID)tnode.Pointer;
                            ds.m_strSiteName = tnode.Name;
                            return (true);
                        }
                        else
                            continue;
                    }
                    else if (tnode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_MGD
                            && tnode.Name == tablename)
                    {
                        // For MGD parents, the MGD node's name is reported as the module name,
                        // with module ID 0.
                        string sitename2 = tnode.Name;
                        tnode = Connection.Cache.GetNodeByNodeID(trans, tnode.ParentID);
                        if (tnode.Name == sitename)
                        {
                            ds.m_nDatasetID = (DataSetID)nd.Pointer;
                            ds.m_strDataset = nd.Name;
                            ds.m_nModuleID = new ModuleID(0L);
                            ds.m_strModuleName = sitename2;
                            ds.m_nSiteID = (SiteID)tnode.Pointer;
                            ds.m_strSiteName = tnode.Name;
                            return (true);
                        }
                        else
                            continue;
                    }
                }

                // No dataset with the name, or none whose parents matched
                m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
                Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
                return false; // Not found
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                bSuccess = false;
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_NODES_TABLE;
            }
            return bSuccess;
        }

        /// <summary>
        /// This function is used for Splitting the Plot Name (Called from DataComponent only)
        /// </summary>
        /// <param name="pszConcatenatedName">string pszConcatenatedName (input) is the concatenated name</param>
        /// <param name="strDataSetName">string strDataSetName (output) DataSet Name</param>
        /// <param name="strModuleName">string strModuleName (output) Module Name</param>
        /// <param name="strSiteName">string strSiteName (output) Site Name</param>
        /// <returns>true if success else false</returns>
        public bool SplitNames(string pszConcatenatedName, ref string strDataSetName,
            ref string strModuleName, ref string strSiteName)
        {
            // "::" is tried first, then "\\". Examples: "Site1::Pump::Flow" splits into site
            // "Site1", module "Pump" and dataset "Flow". "Site1\\Flow" splits into site "Site1",
            // module "" and dataset "Flow".
            if (SplitNamesHelper(pszConcatenatedName, ref strDataSetName, ref strModuleName, ref strSiteName, "::"))
                return true;

            return SplitNamesHelper(pszConcatenatedName, ref strDataSetName, ref strModuleName, ref strSiteName, "\\");
        }

        /// <summary>
        /// This function splits the name base on the given separator
        /// </summary>
        /// <param name="pszConcatenatedName">The name to be split.</param>
        /// <param name="strDataSetName">This will be populated.</param>
        /// <param name="strModuleName">This will be populated.</param>
        /// <param name="strSiteName">This will be populated.</param>
        /// <param name="separator">The String to split on.</param>
        /// <returns>true if success else false</returns>
        private bool SplitNamesHelper(string pszConcatenatedName, ref string strDataSetName,
            ref string strModuleName, ref string strSiteName, string separator)
        {

            try
            {
                string fsOrigName = pszConcatenatedName;

                int nFirstSlash = fsOrigName.IndexOf(separator);
                int nNameLen = fsOrigName.Length;
                // A separator at the very end leaves no name after it, so the split fails. For
                // example, "Site1::" has length 7 and the separator at 5, and 5 > 7 - 1 - 2 = 4. A
                // leading separator is accepted and gives an empty site name.
                if (nFirstSlash == -1 || nFirstSlash > nNameLen - 1 - separator.Length)
                    return false; // Wrong Address

                // Name will be left at the right
                int nToDelRestCount = nNameLen - nFirstSlash;
                string strTrimmedAddr = fsOrigName.Remove(nFirstSlash, nToDelRestCount);
                strSiteName = strTrimmedAddr;
                fsOrigName = fsOrigName.Substring((nFirstSlash + separator.Length));

                // Only the first separator after the site is split on. With more than two
                // separators, everything after the second stays in the dataset name, for example
                // "S::M::D::X" gives dataset "D::X".
                nFirstSlash = fsOrigName.IndexOf(separator);
                nNameLen = fsOrigName.Length;

                // if we don't see a second '::' then it's a site dataset
                if (-1 != nFirstSlash)
                {
                    if (nFirstSlash > nNameLen - 1 - separator.Length)
                        return false; // Wrong Address

                    // Name will be left at the right
                    nToDelRestCount = nNameLen - nFirstSlash;

                    // remove what's left and unnecessary
                    strTrimmedAddr = fsOrigName.Remove(nFirstSlash, nToDelRestCount);

                    strModuleName = strTrimmedAddr;
                    strDataSetName = fsOrigName.Substring((nFirstSlash + separator.Length));
                }
                else
                {
                    strModuleName = "";
                    // keep whatever is left and assign it to the dataset name
                    strDataSetName = fsOrigName;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Get the UnitID of a node in the nodes list
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">The id of the node</param>
        /// <returns>UnitID is the UnitID of the node; throws if the node has no unit</returns>
        public UnitID GetUnitID(IDatabaseTransaction trans, NodeID nNodeID)
        {
            //Node id mapped on node defs
            NodeDef nd = new NodeDef();

            try
            {
                nd = GetNodeInfo(trans, nNodeID);

                ENUM_NODE_TYPE_EX nodeType = nd.Pointer.NodeType;

                switch (nodeType)
                {
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
                        // Read(...)[0] throws if the record is missing. The exception is logged
                        // and rethrown like the ArgumentException for unsupported types.
                        return new Device(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer))[0].m_UnitID;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                        return new LorsaNor.Module(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer))[0].m_UnitID;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                        return new MGDDevice(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer))[0].m_UnitID;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET:
                        CSysProcs sysProcs = new CSysProcs(this.Connection);
                        SysProcID procID;
                        CSysProcDataEx data;
                        // A dataset's unit comes from the sysproc that owns it, found in two
                        // lookups. Either one failing throws.
                        if (sysProcs.GetSysProcIDFromDataSetID(trans, (DataSetID)nd.Pointer, out procID) &&
                            sysProcs.GetSysProcBySysProcID(trans, procID, out data))
                            return data.m_UnitID;
                        throw new System.ArgumentException("Cannot GetUnitID for node " + nNodeID);

                    default:
                        throw new System.ArgumentException("Cannot GetUnitID for node " + nNodeID);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Get the UnitName of a node in the nodes list
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">The id of the node</param>
        /// <returns>The UnitName of the node; throws if the node has no unit</returns>
        public string GetUnitName(IDatabaseTransaction trans, NodeID nNodeID)
        {
            //Node id mapped on node defs
            NodeDef nd = new NodeDef();
            try
            {
                nd = GetNodeInfo(trans, nNodeID);

                ENUM_NODE_TYPE_EX nodeType = nd.Pointer.NodeType;
                switch (nodeType)
                {
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
                        return new Device(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer))[0].m_strModelNumber;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                        return new LorsaNor.Module(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer))[0].m_strModuleName;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                        return new MGDDevice(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer))[0].m_szSiteID;
                    default:
                        throw new System.ArgumentException("Cannot GetUnitName for node " + nNodeID);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }
        }

        public void GetUnitIDAndName(IDatabaseTransaction trans, NodeDef nd, ref UnitID unitID, ref string unitName)
        {
            try
            {
                ENUM_NODE_TYPE_EX nodeType = nd.Pointer.NodeType;
                switch (nodeType)
                {
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
                        DeviceDef[] devices = new LorsaNor.Device(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer));
                        unitID = devices[0].m_UnitID;
                        unitName = devices[0].m_strModelNumber;
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                        ModuleDef[] modules = new LorsaNor.Module(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer));
                        unitID = modules[0].m_UnitID;
                        unitName = modules[0].m_strModuleName;
                        break;
                    case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                        List<MGDDeviceDef> mgdDevices = new LorsaNor.MGDDevice(this.Connection).Read(trans, new QueryProperties(QueryProperty.ID, nd.Pointer));
                        unitID = mgdDevices[0].m_UnitID;
                        unitName = mgdDevices[0].m_szSiteID;
                        break;
                    default:
                        throw new System.ArgumentException("Cannot GetUnitIDAndName for node " + nd.ID);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Get the DataTypeID of a node in the nodes list
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">The id of the node</param>
        /// <param name="sDataTypeID">Returns the data type being requested</param>
        /// <returns>true if request succeeds, false if request fails..note: request can fail even if the system state is fine, thus requiring retry</returns>
        public bool GetDataTypeID(IDatabaseTransaction trans, NodeID nNodeID, ref DataTypeID sDataTypeID)
        {
            bool bSuccess = false;
            try
            {
                NodeDef nd = new NodeDef();
                nd = GetNodeInfo(trans, nNodeID);

                // Only plain dataset nodes have a data type. Computed datasets and every other
                // type return false.
                if (nd.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET)
                {
                    CDataSets cDataSets = new CDataSets(Connection);
                    CDataSetEx cData = new CDataSetEx();
                    if (cDataSets.GetDataSetOnDataSetID(trans, (DataSetID)nd.Pointer, ref cData))
                    {
                        sDataTypeID = cData.m_sDataTypeID;
                        bSuccess = true;
                    }
                }
                else
                    Logger.LogError("ERR_DM_CANT_GET_DATATYPE");
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into false, never rethrown.
                Logger.LogError(ex);
            }

            return bSuccess;
        }

        /// <summary>
        /// Get the DataTypeID of a node in the nodes list
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="cNode">The node definition</param>
        /// <param name="sDataTypeID">Returns the data type being requested</param>
        /// <returns>true if request succeeds, false if request fails..note: request can fail even if the system state is fine, thus requiring retry</returns>
        public bool GetDataTypeID(IDatabaseTransaction trans, NodeDef cNode, ref DataTypeID sDataTypeID)
        {
            bool bSuccess = false;
            try
            {
                if (cNode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET)
                {
                    CDataSets cDataSets = new CDataSets(Connection);
                    CDataSetEx cData = new CDataSetEx();
                    if (cDataSets.GetDataSetOnDataSetID(trans, (DataSetID)cNode.Pointer, ref cData))
                    {
                        sDataTypeID = cData.m_sDataTypeID;
                        bSuccess = true;
                    }
                }
                else
                    Logger.LogError("ERR_DM_CANT_GET_DATATYPE");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }

            return bSuccess;
        }

        /// <summary>
        /// Get the DataSetID of a node in the nodes list
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">The id of the node</param>
        /// <param name="sDataSetID">Returns the data type being requested</param>
        /// <returns>true if request succeeds, false if request fails..note: request can fail even if the system state is fine, thus requiring retry</returns>
        public bool GetDataSetID(IDatabaseTransaction trans, NodeID nNodeID, ref DataSetID sDataSetID)
        {
            bool bSuccess = false;
            try
            {
                NodeDef nd = new NodeDef();
                nd = GetNodeInfo(trans, nNodeID);

                if (nd.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET)
                {
                    CDataSets cDataSets = new CDataSets(Connection);
                    CDataSetEx cData = new CDataSetEx();
                    if (cDataSets.GetDataSetOnDataSetID(trans, (DataSetID)nd.Pointer, ref cData))
                    {
                        sDataSetID = cData.m_nDataSetID;
                        bSuccess = true;
                    }
                }
                else
                {
                    Logger.LogError("ERR_DM_CANT_GET_DATASET");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }

            return bSuccess;
        }

        /// <summary>
        /// This function will be used for getting the Data Label by name
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">NodeID nNodeID is the ID of the Node</param>
        /// <param name="strDataLabel">string strDataLabel is the populated Data label (Standard Label)</param>
        /// <returns></returns>
        public bool GetDataLabelOnNodeID(IDatabaseTransaction trans, NodeID nNodeID, ref string strDataLabel)
        {
            try
            {
                bool bSuccess = false; //assume function fails
                DataTypeID sDataTypeID = new DataTypeID(0L);
                // The label is the abbreviated standard unit for the node's data type. It is
                // filled only when both the data type and the lookup succeed.
                if (GetDataTypeID(trans, nNodeID, ref sDataTypeID))
                {
                    CLookUps cLookUp = new CLookUps(Connection);
                    CDataUnitDataEx cDataUnit = new CDataUnitDataEx();
                    if (cLookUp.FindStandardDataUnitOnDataTypeID(trans, sDataTypeID, ref cDataUnit))
                    {
                        strDataLabel = cDataUnit.m_strAbbrUnitsName; // From Lookups Table
                        bSuccess = true;
                    }
                }
                return bSuccess;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// This function will be used to get the Count of all the nodes in the Table
        /// </summary>
        /// <param name="t">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <returns>long is the count</returns>
        public long GetNodeCount(IDatabaseTransaction trans)
        {
            try
            {
                return new Node(Connection).Count(trans, new QueryProperties());
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// This function returns the sequence number of a new Node under Parent Node
        /// </summary>
        /// <param name="t">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nParentNodeID">The id of the parent Node ID</param>
        /// <returns> long nSequenceNo is the sequenceNumber of the new To Be Node</returns>
        private long GetNextSequenceNumber(IDatabaseTransaction trans, NodeID nParentNodeID)
        {
            try
            {
                Node cNode = new Node(Connection);
                QueryProperties qp = new QueryProperties(QueryProperty.PARENTID, nParentNodeID);
                // Counting first avoids taking Max over an empty set, which would have no value to
                // convert.
                if (cNode.Count(trans, qp) == 0)
                    return 1;
                else
                    return Convert.ToInt64(cNode.Max(trans, QueryProperty.SEQUENCE, qp)) + 1;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// This function is a private helper function used for retrieval of Graphs from the Data Base
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nodename">string nodename is the name of the Node which contains the graph</param>
        /// <returns>NodeID of the graph</returns>
        private NodeID GetGraphNodeID(IDatabaseTransaction trans, string nodename)
        {
            try
            {
                Node cNode = new Node(Connection);
                NodeDef nd;
                //Get the Graphs Node
                if (cNode.ReadFirst(trans, new QueryProperties(QueryProperty.NAME, "Graphs and Tables"), out nd))
                {
                    //Get the Children
                    NodeID parentId = nd.ID;
                    QueryProperties qp = new QueryProperties(QueryProperty.NAME, nodename);
                    qp.Add(QueryProperty.PARENTID, parentId);
                    if (cNode.ReadFirst(trans, qp, out nd))
                        return nd.ID;
                }
                return new NodeID(Constants.UNKNOWN_VALUE);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// This function gets the NodeID of the Graph node named "Global" 
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <returns>NodeID of the Graph node which matched "Global"</returns>
        public NodeID GetGlobalNodeID(IDatabaseTransaction trans)
        {
            try
            {
                return GetGraphNodeID(trans, "Global");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// This function returns the Copy of graph node from one place to another
        /// </summary>
        /// <param name="trans">IDatabaseTransaction t is the pointer to the Transaction Object</param>
        /// <param name="nNodeID">NodeID is the ID of Node which is supposed to be copied (Graph Node)</param>
        /// <param name="nParentNodeID">NodeID is the ParentID of the Parent Node</param>
        /// <param name="cNodeData">NodeDef is the Node Definition</param>
        /// <returns>bool for success</returns>
        public bool CopyGraphNode(IDatabaseTransaction trans, NodeID nNodeID, NodeID nParentNodeID,
            ref NodeDef cNodeData)
        {
            bool bSuccess;
            short sSequence;
            NodeDef cNode;
            string strNodeName;

            try
            {
                bSuccess = true;
                sSequence = 1;

                // We need the Source Node name
                cNode = GetNodeInfo(trans, nNodeID);

                // Only graph nodes can be copied. For any other type, ERR_DM_COPY_ONLY_GRAPHS is
                // set and nothing is written.
                if (cNode.Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH)
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_COPY_ONLY_GRAPHS;
                    return false;
                }

                cNodeData.Name = cNode.Name;
                cNodeData.NodeIsPermanent = cNode.NodeIsPermanent;
                using (IDataReader reader = Connection.CreateSQLCommand("SELECT * FROM Nodes WHERE ParentID = " +
                      nParentNodeID.ToString() + " ORDER BY Sequence ASC").ExecuteReader(trans))
                {
                    // The rows come back in sequence order, so this leaves the last sequence plus
                    // 1, or 1 for a parent with no children.
                    while (reader.Read())
                    {
                        sSequence = Convert.ToInt16(reader["Sequence"]);
                        sSequence++;
                    }
                }

                //Generate a Unique Node Name
                strNodeName = cNodeData.Name;
                // Graph names must be unique among the new parent's children, so a copy under the
                // same parent gets a "(n)" suffix.
                if (!GenerateUniqueNodeName(trans, nParentNodeID, ref strNodeName, ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH))
                {
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_INSERT_NODE;
                    Logger.LogError("ERR_DM_CANT_INSERT_NODE");
                    return false;
                }

                cNodeData.Name = strNodeName;

                // Copy Graphs Data
                CopyGraphFile(cNode.Name, cNodeData.Name, true);

                try
                {
                    Connection.Cache.Invalidate_Nodes();
                    String strParam = Connection.FormatParameter("nameParam");
                    // The new row points to -1 instead of the source graph's record, and the
                    // returned NodeDef carries GraphID(-1) to match.
                    IIdentityCommand cmd = Connection.CreateIdentityCommand(
                        "INSERT INTO Nodes (%ID%, Name, Sequence, NodeIsPermanent, Type, Pointer, ParentID) VALUES (%%, " +
                        strParam + ", " + sSequence.ToString() + ", " +
                        Connection.FormatBoolean(false) + ", " + Convert.ToInt32(cNodeData.Pointer.NodeType).ToString() + ", " + (-1).ToString() + ", " + nParentNodeID.ToString() + ")");
                    cmd.AddString(strParam, cNodeData.Name);
                    cmd.ExecuteNoReturn(trans);

                    // The new ID is found by name under the parent, which the unique name above
                    // guarantees is this row.
                    NodeID nChildID = this.GetNodeIDOnNodeLevelAndParentID(trans, cNodeData.Name, nParentNodeID);

                    //Update the in parameter
                    cNodeData.ID = nChildID;
                    cNodeData.ParentID = nParentNodeID;
                    cNodeData.Sequence = sSequence;
                    cNodeData.Pointer = new GraphID(-1);

                    return true;
                }
                catch (Exception ex)
                {
                    // An insert failure returns false with ERR_DM_CANT_INSERT_NODE. Failures
                    // before that point are rethrown.
                    Logger.LogError(ex);
                    m_eError = ENUM_ERR_EX.ERR_DM_CANT_INSERT_NODE;
                    bSuccess = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }
            return bSuccess;
        }

        /// <summary>
        /// This function returns the local host path
        /// </summary>
        /// <returns>String is the host path</returns>
        private String GetLocalGraphPath()
        {
            string strRetStatus = "";
            try
            {
                // The path is built from the connection string. For example, "Data
                // Source=srv;Initial Catalog=db;" gives the installation directory plus
                // "\Local_srv_db\". Both keys must be present and each must be followed by ';',
                // otherwise parsing throws and "" is returned.
                int serverNameStart = Connection.ConnectString.IndexOf("Data Source");
                int equalPos = Connection.ConnectString.IndexOf("=", serverNameStart);
                int semiColonPos = Connection.ConnectString.IndexOf(";", serverNameStart);
                System.Console.WriteLine(serverNameStart.ToString() +
                    " " + equalPos.ToString() + " " + semiColonPos.ToString());
                string strServer = Connection.ConnectString.Substring(equalPos + 1, semiColonPos - equalPos - 1);
                strServer = strServer.Trim();

                //Initial Catalog
                int databaseNameStart = Connection.ConnectString.IndexOf("Initial Catalog");
                equalPos = Connection.ConnectString.IndexOf("=", databaseNameStart);
                semiColonPos = Connection.ConnectString.IndexOf(";", databaseNameStart);
                string strDatabase = Connection.ConnectString.Substring(equalPos + 1, semiColonPos - equalPos - 1);
                strDatabase = strDatabase.Trim();

                strRetStatus = Utility.Registry.InstallationDirectory + "\\Local_" + strServer +
                    "_" + strDatabase + "\\";
            }
            catch (System.Exception)
            {
                strRetStatus = "";
            }
            return strRetStatus;
        }

        /// <summary>
        /// This function copies the graph
        /// </summary>
        /// <param name="strSource">string strSource is the Source from where the Graph is supposed to be Copied</param>
        /// <param name="strDestination">string strDestination is the Destination in the Graphs Directory</param>
        /// <param name="bOverWrite">bool bOverWrite is to be TRUE if overwrite has to be done</param>
        private void CopyGraphFile(string strSource, string strDestination, bool bOverWrite)
        {
            //Generate the Source path
            string strSourcepath = "";
            string strDestinationpath = "";

            //Generate the Source path
            strSourcepath = GetLocalGraphPath();
            strDestinationpath = strSourcepath;
            // Graph files are named after the node with an ".IGD" extension. Renaming or copying a
            // graph node therefore has to keep file names in step.
            strSourcepath = strSourcepath + strSource + ".IGD";
            strDestinationpath = strDestinationpath + strDestination + ".IGD";

            //Copy the Graph File
            if (System.IO.File.Exists(strSourcepath))
            {
                bool bmOverWrite = bOverWrite;
                System.IO.File.Copy(strSourcepath, strDestinationpath, bmOverWrite);
            }
        }
    }
}
