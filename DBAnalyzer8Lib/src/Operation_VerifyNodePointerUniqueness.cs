using System.Collections.Generic;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    // *********************************************************************************************
    /// <summary>
    /// Verify node pointer uniqueness
    /// </summary>
    public class Operation_VerifyNodePointerUniqueness : OperationBase, IOperation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifyNodePointerUniqueness()
            : base("NVPU", "Verify node pointer uniqueness")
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
            bool isOK = true;

            Dictionary<long, NodeDef> nodes = GetNodes(conn);
            // The key joins node type and pointer ID, for example type NODE_DEVICE and ID 42 give
            // "NODE_DEVICE_42". The same ID under a different type is not a duplicate.
            Dictionary<string, long> pointers = new Dictionary<string, long>();
            foreach (var node in nodes.Values)
            {
                // Pointer ID -1 or int.MaxValue means the node points at nothing, so these nodes
                // are never compared.
                if (node.Pointer.IDValue != -1 && node.Pointer.IDValue != int.MaxValue)
                {
                    string sKey = node.Pointer.NodeType.ToString() + "_" + node.Pointer.IDValue.ToString();
                    if (pointers.ContainsKey(sKey))
                    {
                        // Duplicates with this pointer ID are tolerated and not reported. Only the
                        // first node seen with each key is kept, so the log names the first node,
                        // not every clash.
                        if ( node.Pointer.IDValue != 2147483646L)
                        {
                            log.Log("Node {0} points to the same database element as does node {1}", node.ID, pointers[sKey]);
                            isOK = false;
                        }
                    }
                    else
                    {
                        pointers.Add(sKey, node.ID.IDValue);
                    }
                }
            }
            return isOK;
        }
    }
}
