/*
 * This class creates a representation of the node tree.
 */

using System.Collections.Generic;
using System;
using LorsaNor;
using Utility;

namespace DatabaseTransfer
{
	/// <summary>
	/// Summary description for FLNodeTree.
	/// </summary>
	public class FLNodeTree
	{
        /// <summary>
        /// Helper class to store Nodedef and parent/child pointers.
        /// </summary>
        public class NodeTree
        {
            /// <summary>
            /// Null only for the root of a tree; AddChild sets it on every child.
            /// </summary>
            private NodeTree m_parent;
            private NodeDef m_node;
            private List<NodeTree> m_children = new List<NodeTree>();

            public void SetParent( NodeTree parent )
            {
                m_parent = parent;
            }
            public NodeTree GetParent()
            {
                return m_parent;
            }

            public void SetNode( NodeDef node )
            {
                m_node = node;
            }
            public NodeDef GetNode()
            {
                return m_node;
            }

            /// <summary>
            /// Sets the child's parent as it is added, so a node must be added under one parent
            /// only.
            /// </summary>
            public void AddChild( NodeTree child )
            {
                child.SetParent( this );
                m_children.Add( child );
            }
            public List<NodeTree> GetChildren()
            {
                return m_children;
            }
        }

        private IDatabaseTransaction trans;
        private IDatabaseConnection conn;

        /// <summary>
        /// Built by Populate in the constructor; Log, Schedules and Graphs and Tables are optional
        /// children, Sites is required.
        /// </summary>
        private NodeTree rootNode = new NodeTree();
        private NodeTree sitesNode = new NodeTree();

		public FLNodeTree(IDatabaseTransaction trans, IDatabaseConnection conn)
		{
            this.trans = trans;
            this.conn = conn;

            // Reads the whole tree once; nodes added later through AddNode are kept in step with
            // the database.
            Populate();
		}

        /// <summary>
        /// Returns the node pointer to the given site, based on the SiteID.
        /// </summary>
        /// <param name="siteID">The unique SiteID of the site node to find.</param>
        /// <returns>A NodeTree object that has the information regarding the node.</returns>
        public NodeTree GetSiteNode(SiteID siteID)
        {
            return GetSiteNode(sitesNode, siteID);
        }

        /// <summary>
        /// Walks the tree looking for the site with the given SiteID.
        /// </summary>
        /// <param name="root">The node at which to start the walk.</param>
        /// <param name="siteID">The unique to the database for the given site.</param>
        /// <returns>A NodeTree object that contains the information regarding the node.  If the
        /// site is not found, null is returned.</returns>
        public NodeTree GetSiteNode(NodeTree root, SiteID siteID)
        {
            foreach (NodeTree subNode in root.GetChildren())
            {
                // Matches on both ID and type, because different node kinds can share an IDValue.
                if (subNode.GetNode().Pointer.IDValue == siteID.IDValue &&
                    subNode.GetNode().Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE)
                    return subNode;

                // Descends into every child, sites and units included, not only groups.
                NodeTree site = GetSiteNode(subNode, siteID);
                if (site != null)
                    return site;
            }

            return null;
        }

        /// <summary>
        /// Checks to see if a site has a unit with a particular name.
        /// </summary>
        /// <param name="SiteID">The SiteID of the site in question.</param>
        /// <param name="Name">The name to be find in the list of the sites units.</param>
        /// <returns>True if the unit name is found, otherwise false.</returns>
        public bool SiteHasUnit(SiteID SiteID, string Name)
        {
            bool success = false;

            // Find the site node
            NodeTree siteNode = FindNode( sitesNode, SiteID, ref success );
            // FindNode returns an empty NodeTree on a miss, so success must be checked before
            // siteNode is used.
            if (success)
            {
                foreach (NodeTree subNode in siteNode.GetChildren())
                {
                    if (subNode.GetNode().Name == Name)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a unit name based on the UnitPointer and SiteID.
        /// </summary>
        /// <param name="SiteID">The SiteID of the site the unit exists on.</param>
        /// <param name="UnitPointer">A type determined pointer to the the 
        /// unit.</param>
        /// <returns>A string that is the name of the given unit.</returns>
        public string GetUnitName( SiteID SiteID, IUnitIDPointer UnitPointer )
        {
            bool success = false;

            NodeTree siteNode = FindNode(sitesNode, SiteID, ref success);
            if (success)
            {
                // Unit types that are not mapped here stay NODE_TYPE_UNKNOWN and match no child.
                ENUM_NODE_TYPE_EX NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_UNKNOWN;

                if (UnitPointer.UnitType == UNIT_TYPE.MODULE)
                    NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE;
                else if (UnitPointer.UnitType == UNIT_TYPE.DEVICE)
                    NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE;
                else if (UnitPointer.UnitType == UNIT_TYPE.MGD)
                    NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_MGD;
                else if (UnitPointer.UnitType == UNIT_TYPE.CMDEVICE)
                    NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE;

                foreach (NodeTree node in siteNode.GetChildren())
                {
                    if (node.GetNode().Pointer.IDValue == UnitPointer.IDValue
                        && node.GetNode().Pointer.NodeType == NodeType)
                    {
                        return node.GetNode().Name;
                    }
                }
            }

            // An unknown site or unit gives an empty string, never null.
            return "";
        }  

        /// <summary>
        /// Retrieves the UnitID by using the name.
        /// </summary>
        /// <param name="SiteID">The SiteID of the site selected.</param>
        /// <param name="Type">The type of the unit selected.</param>
        /// <param name="UnitName">The name of the unit selected.</param>
        /// <returns>The UnitID of the selected unit.</returns>
        public IUnitIDPointer GetUnitID( SiteID SiteID, UNIT_TYPE Type, string UnitName )
        {
            ENUM_NODE_TYPE_EX NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_UNKNOWN;

            if (Type == UNIT_TYPE.MODULE)
                NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE;
            else if (Type == UNIT_TYPE.DEVICE)
                NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE;
            else if (Type == UNIT_TYPE.MGD)
                NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_MGD;
            else if (Type == UNIT_TYPE.CMDEVICE)
                NodeType = ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE;

            bool success = false;

            NodeTree siteNode = FindNode( sitesNode, SiteID, ref success );
            if ( success )
            {
                foreach (NodeTree node in siteNode.GetChildren())
                {
                    if (node.GetNode().Pointer.NodeType == NodeType &&
                        node.GetNode().Name == UnitName)
                    {
                        return node.GetNode().Pointer as IUnitIDPointer;
                    }
                }
            }

            // Returned when the site or the named unit of that type is not found.
            return UnitIDPointer.Unknown;
        }

        /// <summary>
        /// Retrieves dataset name for a given site and unit IDs.
        /// </summary>
        /// <param name="SiteID">The unique SiteID.</param>
        /// <param name="unitPointer">The unique UnitID.</param>
        /// <param name="DatasetID">A dataset number.</param>
        /// <returns>The dataset name for a dataset in the unit.</returns>
        public string GetDatasetName( SiteID           SiteID,
                                      IUnitIDPointer unitPointer,
                                      DataSetID        DatasetID )
        {
            bool success = false;
            NodeTree siteNode = FindNode(sitesNode, SiteID, ref success);
            if (success)
            {
                foreach (NodeTree node in siteNode.GetChildren())
                {
                    // Only the first unit matching the pointer is searched; the break stops after
                    // it even if no dataset matches.
                    if (node.GetNode().Pointer.Equals(unitPointer))
                    {
                        foreach (NodeTree rec in node.GetChildren())
                        {
                            if (rec.GetNode().Pointer.Equals(DatasetID))
                                return rec.GetNode().Name;
                        }

                        break;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Walk the tree, looking for the node with the SiteID.
        /// </summary>
        /// <param name="siteID">The unique SiteID of the site to find.</param>
        /// <returns>A NodeTree object that has the information on the node.</returns>
        public NodeTree FindSiteNode( SiteID siteID )
        {
            return FindSiteNode(siteID, sitesNode);
        }

        /// <summary>
        /// This walks the tree starting at the given node, looking for the SiteID.
        /// </summary>
        /// <param name="siteID">The SiteID to look for.</param>
        /// <param name="node">The node to look at now.  This method is recursive.</param>
        /// <returns>A NodeTree object for the found node.  If the node is not found, null is returned.</returns>
        public NodeTree FindSiteNode( SiteID siteID, NodeTree node )
        {
            foreach (NodeTree subNode in node.GetChildren())
            {
                // Unlike GetSiteNode, only group nodes are descended into, so sites under a site
                // or unit are not reached.
                if (subNode.GetNode().Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE &&
                    subNode.GetNode().Pointer.IDValue == siteID.IDValue)
                {
                    return subNode;
                }
                else if (subNode.GetNode().Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER)
                {
                    NodeTree site = FindSiteNode(siteID, subNode);
                    if (site != null)
                        return site;
                }
            }

            return null;
        }

        /// <summary>
        /// This adds the groupID and site node definitions to the NodeTree and the database.
        /// </summary>
        /// <param name="node">The parent to which we will add the group.</param>
        /// <param name="siteID">The SiteID of the site being added.</param>
        /// <returns>A NodeTree object with the included node.</returns>
        public bool AddSiteNode( NodeTree node, SiteID siteID )
        {
            if (node == null)
                return false;

            // Copies the chain of group names above the source node, outermost group ending up
            // first.
            NodeTree groupNode = null;
            NodeTree parent = node;
            while (parent.GetParent() != null)
            {
                // Created on the first step only; this starts as a node with no NodeDef, which
                // marks the end of the chain.
                if (groupNode == null)
                    groupNode = new NodeTree();

                parent = parent.GetParent();
                // Stops at the first ancestor that is not a group, such as the source Sites node.
                if (parent.GetNode().Pointer.NodeType != ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER)
                    break;

                NodeDef groupNodeDef = new NodeDef();
                groupNodeDef.Name = parent.GetNode().Name;

                NodeTree groupNodeTree = new NodeTree();
                groupNodeTree.SetNode(groupNodeDef);

                groupNode.SetParent(groupNodeTree);
                groupNodeTree.AddChild(groupNode);
                groupNode = groupNodeTree;
            }

            NodeTree currNode = sitesNode;

            // If node has no parent, groupNode is still null here and this dereference throws.
            while (groupNode.GetNode() != null)
            {
                bool found = false;
                foreach ( NodeTree child in currNode.GetChildren() )
                {
                    // Reuses an existing group with the same name; otherwise the group is created,
                    // so repeated calls do not duplicate folders.
                    if(child.GetNode().Name == groupNode.GetNode().Name &&
                        child.GetNode().Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER)
                    {
                        currNode = child;
                        found = true;
                        break;
                    }
                }
                // The node has not beed found.  Add the node to the tree.
                if (!found)
                {
                    currNode = AddNode(currNode, groupNode.GetNode().Name,
                       default(FolderID));
                }

                // Every copied group has exactly one child, so index 0 walks down the chain to the
                // empty terminator.
                groupNode = groupNode.GetChildren()[0];
            }
            
            // The site is placed under the deepest matched or created group, keeping the source
            // folder path.
            AddNode(currNode, node.GetNode().Name, siteID);

            return true;
        }

        /// <summary>
        /// Adds a dataset node to the Node table and the NodeTree.
        /// </summary>
        /// <param name="def">The DataSetDef defining the dataset that we are going to add.</param>
        /// <param name="unitIDPointer"></param>
        /// A unit pointer that holds the sourceID and the unit_type for the dataset.
        /// <returns>True if the node is added, otherwise false.</returns>
        public bool AddDatasetNode( CDataSetEx def, IUnitIDPointer unitIDPointer )
        {
            NodeTree siteNode = FindSiteNode( def.m_nSiteID );
            if (siteNode != null)
            {
                bool success = false;
                NodeTree unitNode = FindNode( siteNode,
                    (INodeIDPointer)unitIDPointer, ref success );
                if (success)
                {
                    AddNode( unitNode, def.m_strDataSetName, def.m_nDataSetID );

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a module node to the Node table and the NodeTree.
        /// </summary>
        /// <param name="def">The defines the module that we are going to add.</param>
        /// <param name="siteID"></param>
        /// <returns>True if the node is added, otherwise false.</returns>
        public bool AddModuleNode(ModuleDef def, SiteID siteID)
        {
            NodeTree siteNode = FindSiteNode(siteID);
            if (siteNode != null)
            {
                AddNode(siteNode, def.m_strModuleName, def.m_nModuleID);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a CM device to the Node table and the NodeTree.
        /// </summary>
        /// <param name="def">The defines the device that we are going to add.</param>
        /// <param name="siteID"></param>
        /// <returns>True if the node is added, otherwise false.</returns>
        public bool AddCMDeviceNode(CMDeviceDef def, SiteID siteID)
        {
            NodeTree siteNode = FindSiteNode(siteID);
            if (siteNode != null)
            {
                AddNode(siteNode, def._moduleName, def._id);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a device to the Node table and the NodeTree.
        /// </summary>
        /// <param name="def">The defines the device that we are going to add.</param>
        /// <param name="name">The name of the device we are adding.</param>
        /// <param name="siteID"></param>
        /// <returns>True if the node is added, otherwise false.</returns>
        public bool AddDeviceNode(DeviceDef def, string name, SiteID siteID)
        {
            NodeTree siteNode = FindSiteNode(siteID);
            if (siteNode != null)
            {
                AddNode(siteNode, name, def.m_nDeviceID);

                return true;
            }

            return false;
        }

        public bool AddDeviceNode(DeviceDef def, SiteID srcSiteID, SiteID destSiteID)
        {
            QueryProperties qp = new QueryProperties();
            qp.Add(QueryProperty.ID, srcSiteID);
            SiteDef[] siteDefs = new Site(conn).Read(trans, qp);

            // Exactly one site must match the source SiteID; none or several throws.
            if (siteDefs.Length != 1)
                throw new Exception("Failed to find site associated with device.");

            NodeTree siteNode = FindSiteNode(destSiteID);
            if (siteNode != null)
            {
                // The device node is named after the source site's description, not after the
                // device.
                AddNode(siteNode, siteDefs[0].description, def.m_nDeviceID);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a multigraph device to the Node table and the NodeTree.
        /// </summary>
        /// <param name="def">The defines the multigraph device that we are going to add.</param>
        /// <param name="siteID"></param>
        /// <returns>True if the node is added, otherwise false.</returns>
        public bool AddMGDDeviceNode(MGDDeviceDef def, SiteID siteID)
        {
            NodeTree siteNode = FindSiteNode(siteID);
            if (siteNode != null)
            {
                // Falls back to the site ID text when the serial number is empty.
                string nodeName = def.m_szSerialNumber.Length > 0 ? def.m_szSerialNumber : def.m_szSiteID;
                AddNode(siteNode, nodeName, def.m_nID);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a node to the database and the node tree.
        /// </summary>
        /// <param name="parent">The parent node.</param>
        /// <param name="description">The name of the node to add.</param>
        /// <param name="id">The ID of the node read from the database that is 
        /// referenced to build the node tree.</param>
        /// <returns>The node that was added.</returns>
        private NodeTree AddNode(NodeTree parent, string description, INodeIDPointer id)
        {
            NodeDef node = new NodeDef();

            // Create this nodes id
            node.Sequence = GetNextNodeSeq(parent.GetNode().ID);
            node.Name = description;
            Node n = new Node(conn);
            // Create stores the name and returns the new ID; Update below fills the rest, so ID
            // must be set first.
            node.ID = n.Create(trans, node.Name);
            node.NodeIsPermanent = false;
            node.ParentID = parent.GetNode().ID;
            node.Pointer = id;

            // This will cascade down to the IUnitIDHolder and update all the info.
            n.Update(trans, node);

            // Need to create a NodeTree
            NodeTree t = new NodeTree();
            t.SetNode(node);
            parent.AddChild(t);

            return t;
        }

        /// <summary>
        /// This walks the tree looking for the id.
        /// </summary>
        /// <param name="nodeTree">The NodeTree in which to look.  It is initially the rootNode.</param>
        /// <param name="pointer">The given id to look for.</param>
        /// <param name="success">A value indicating if the id was found or not.</param>
        /// <returns>NodeTree object for the found id.</returns>
        private NodeTree FindNode( NodeTree            nodeTree,
                                   INodeIDPointer pointer,
                                   ref bool       success )
        {
            foreach (NodeTree child in nodeTree.GetChildren())
            {
                // Group children are searched before the child itself is compared, giving a
                // depth-first search.
                if (child.GetNode().Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER)
                {
                    NodeTree node = FindNode( child, pointer, ref success );
                    if (success)
                        return node;
                }

                if (child.GetNode().Pointer.IDValue == pointer.IDValue
                    && child.GetNode().Pointer.NodeType
                    == pointer.NodeType)
                {
                    success = true;
                    return child;
                }
            }

            // On a miss this returns an empty NodeTree with success left unchanged, so callers
            // must start success at false.
            return new NodeTree();
        }

        /// <summary>
        /// Retrieves the next node sequence number to add a node to the given parent node.
        /// </summary>
        /// <param name="parentID">The parents node id.</param>
        /// <returns>The sequence number to add the node to the parent.</returns>
        protected short GetNextNodeSeq(LorsaNor.NodeID parentID)
        {
            // Reads through the cache, so children added in this transaction count only if the
            // cache holds them.
            List<NodeDef> nodes = conn.Cache.GetNodesByParentID(trans, parentID);
            short maxSequence = 0;

            foreach (NodeDef node in nodes)
            {
                if (node.Sequence > maxSequence)
                    maxSequence = node.Sequence;
            }

            // With no children this gives 1; a parent whose children reach short.MaxValue wraps to
            // a negative value.
            return maxSequence += 1;
        }
        
        private void Populate()
        {
            try
            {
                // The root is the node with parent ID -1 and name ROOT; without it the tree cannot
                // be built.
                rootNode.SetNode(conn.Cache.GetNodeByParentIDAndName(trans, new LorsaNor.NodeID(-1L), "ROOT"));
            }
            catch (KeyNotFoundException) { throw new Exception("Node tree has no ROOT node."); }

            // Retrieve log node
            try
            {
                NodeTree logNode = new NodeTree();
                logNode.SetNode(conn.Cache.GetNodeByParentIDAndName(trans, rootNode.GetNode().ID, "Log"));
                rootNode.AddChild(logNode);
            }
            catch (KeyNotFoundException) { }

            // Retrieve schedules node
            try
            {
                NodeTree scheduleNode = new NodeTree();
                scheduleNode.SetNode(conn.Cache.GetNodeByParentIDAndName(trans, rootNode.GetNode().ID, "Schedules"));
                rootNode.AddChild(scheduleNode);
            }
            catch (KeyNotFoundException) { }

            // Retrieve Graphs and Tables node
            try
            {
                NodeTree graphNode = new NodeTree();
                graphNode.SetNode(conn.Cache.GetNodeByParentIDAndName(trans, rootNode.GetNode().ID, "Graphs and Tables"));
                rootNode.AddChild(graphNode);
            }
            catch (KeyNotFoundException) { }

            // Retrieve Sites node
            try
            {
                // Sites is required, since every site lookup and insert starts from sitesNode.
                sitesNode.SetNode(conn.Cache.GetNodeByParentIDAndName(trans, rootNode.GetNode().ID, "Sites"));
                rootNode.AddChild(sitesNode);
            }
            catch (KeyNotFoundException) { throw new Exception("ROOT/Sites node not found."); }

            // Retrieve the rest of the Site tree
            AddSiteNodes(ref sitesNode);
        }

        /// <summary>
        /// Loads groups at any depth, but under a site only two levels: units and their datasets.
        /// </summary>
        private void AddSiteNodes(ref NodeTree sitesNode)
        {
            Node n = new Node(conn);
            List<NodeDef> children = conn.Cache.GetNodesByParentID(trans, sitesNode.GetNode().ID);
            foreach (NodeDef child in children)
            {
                NodeTree node = new NodeTree();
                node.SetNode(child);

                // Walk recursively up the tree, building group and site nodes.
                if (child.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER)
                {
                    // A group is filled in before being attached to its parent.
                    AddSiteNodes(ref node);
                    sitesNode.AddChild(node);
                }
                // Add site branches under this site node.
                // Retrieve the child sites which are the different units under the site
                // such as 910's, 640's, etc.
                else if (child.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE)
                {
                    List<NodeDef> siteNodes = conn.Cache.GetNodesByParentID(trans, node.GetNode().ID);

                    // Loop through the BMM, flowmeters, and other node types under the site node
                    foreach (NodeDef siteNode in siteNodes)
                    {
                        NodeTree subNode = new NodeTree();
                        subNode.SetNode(siteNode);

                        // Retrieve the datasets under the units
                        List<NodeDef> subSiteNodes = conn.Cache.GetNodesByParentID(trans, subNode.GetNode().ID);
                        foreach (NodeDef subSiteNode in subSiteNodes)
                        {
                            NodeTree subSiteNodeTree = new NodeTree();
                            subSiteNodeTree.SetNode(subSiteNode);

                            subNode.AddChild(subSiteNodeTree);
                        }

                        node.AddChild(subNode);
                    }

                    sitesNode.AddChild(node);
                }
            }
        }
	} 
}
