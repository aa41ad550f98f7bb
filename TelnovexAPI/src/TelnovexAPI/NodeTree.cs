using System;

using LorsaNor;

namespace TelnovexAPI
{
  /// <summary>
  /// This class encapsulates the various node trees in Telnovex.
  /// </summary>
  public class NodeTree
  {
    private IObjectState m_state;

    public Node Root
    { 
      get
      {
        // The root node is always included.
        NodeID nodeID = new COmegaNode(m_state.Metadata.Connection).GetRootNode(m_state.Metadata.Transaction);
        return new Node(m_state.Metadata, nodeID);
      }
    }
    public Node SiteRoot
    {
      get
      {
        // All tree's are included.
        NodeID nodeID = new COmegaNode(m_state.Metadata.Connection).GetNodeID(m_state.Metadata.Transaction, "Sites");
        return new Node(m_state.Metadata, nodeID);
      }
    }
    public Node GraphRoot
    {
      get
      {
        // All tree's are included.
        NodeID nodeID = new COmegaNode(m_state.Metadata.Connection).GetNodeID(m_state.Metadata.Transaction, "Graphs and Tables");
        return new Node(m_state.Metadata, nodeID);
      }
    }
    public Node SchedulesRoot
    {
      get
      {
        // All tree's are included.
        NodeID nodeID = new COmegaNode(m_state.Metadata.Connection).GetNodeID(m_state.Metadata.Transaction, "Schedules");
        return new Node(m_state.Metadata, nodeID);
      }
    }
    public Node LogRoot
    {
      get
      {
        // All tree's are included.
        NodeID nodeID = new COmegaNode(m_state.Metadata.Connection).GetNodeID(m_state.Metadata.Transaction, "Log");
        return new Node(m_state.Metadata, nodeID);
      }
    }

    /// <summary>
    /// Find the child node with the given name under the specific parent node. This method can be 
    /// used to parse multiple generations of nodes, e.g "root::child1::child2::child3"
    /// </summary>
    public Node FindNode(string nodeName, NodeID parentNodeId)
    {
      int colonColonIndex;
      NodeDef node;
      string strLastName;

      COmegaNode nodeEditor = new COmegaNode(m_state.Metadata.Connection);

      // Parse the string.
      do
      {
        // Each pass takes the text before the first "::" and looks it up under the current parent.
        // The found ID then becomes the parent for the next segment, for example "A::B::C"
        // resolves A, then B, then C.
        colonColonIndex = nodeName.IndexOf("::");
        if (colonColonIndex != -1)
        {
          strLastName = nodeName.Substring(0, colonColonIndex);
          // The 2 skips the "::" separator itself.
          nodeName = nodeName.Substring(colonColonIndex + 2);
        }
        else
        {
          // The last segment, or a name with no "::" at all, ends the loop after this lookup.
          strLastName = nodeName;
        }
        parentNodeId = nodeEditor.GetNodeIDOnNodeLevelAndParentID(m_state.Metadata.Transaction, strLastName, parentNodeId);
      } while (colonColonIndex != -1);

      // After the loop, parentNodeId holds the ID of the deepest segment, not of the original
      // parent.
      node = nodeEditor.GetNodeInfo(m_state.Metadata.Transaction, parentNodeId);
      return new Node(m_state.Metadata, node);
    }

    /// <summary>
    /// Find the node with the specified name under the Root node.
    /// </summary>
    public Node FindNode(string nodeName)
    {
      NodeID rootNodeId = new COmegaNode(m_state.Metadata.Connection).GetRootNode(m_state.Metadata.Transaction);
      return FindNode(nodeName, rootNodeId);
    }

    /// <summary>
    /// Find the node with the given id.
    /// </summary>
    public Node FindNode(NodeID nodeId)
    {
      NodeDef nodeDef = new COmegaNode(m_state.Metadata.Connection).GetNodeInfo(m_state.Metadata.Transaction, nodeId);
      return new Node(m_state.Metadata, nodeDef);
    }

    internal NodeTree(IObjectMetadata initData)
    {
      // The tree is a singleton view, keyed by the null node ID rather than by any real node.
      m_state = initData.GetNewObjectState(typeof(NodeTree), NullNodeID.ID);
    }
  }
}
