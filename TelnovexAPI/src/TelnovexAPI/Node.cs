/*
 * Wraps one node definition of the tree. It is either given an already loaded NodeDef or reads one
 * by ID through COmegaNode. Parent and Children build fresh objects from the database on every
 * access.
 */
using System.Collections.Generic;

using LorsaNor;

namespace TelnovexAPI
{
  public class Node
  {
    private IObjectState m_state;
    private NodeDef m_nodeDef;

    public NodeDef NodeDef
    {
      get { return m_nodeDef; }
    }

    public Node Parent
    {
      get
      {
        NodeID parentNodeID = m_nodeDef.ParentID;
        // There is no caching: each read of Parent loads the parent definition again.
        return new Node(m_state.Metadata, parentNodeID);
      }
    }
    public ICollection<Node> Children
    {
      get
      {
        NodeID nodeID = m_nodeDef.ID;
        return new NodeCollection(m_state.Metadata, nodeID);
      }
    }

    /// <summary>
    /// Used when the NodeDef is already loaded.
    /// </summary>
    internal Node(IObjectMetadata intiData, NodeDef nodeDef)
    {
      m_state = intiData.GetNewObjectState(typeof(Node), nodeDef.ID);
      m_nodeDef = nodeDef;
    }

    internal Node(IObjectMetadata initData, NodeID nodeID)
    {
      m_state = initData.GetNewObjectState(typeof(Node), nodeID);

      // The read runs within the metadata's current transaction.
      COmegaNode nodeEditor = new COmegaNode(m_state.Metadata.Connection);
      m_nodeDef = nodeEditor.GetNodeInfo(m_state.Metadata.Transaction, nodeID);
    }

  }
}
