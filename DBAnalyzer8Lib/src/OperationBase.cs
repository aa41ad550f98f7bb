using System;
using System.Collections.Generic;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// What every test and fix shares: its abbreviation and description, and the node-table reads
    /// the node checks use.
    /// </summary>
    public abstract class OperationBase
    {
        private string abbreviation_;
        private string description_;

        public OperationBase(string abbreviation, string description)
        {
            abbreviation_ = abbreviation;
            description_ = description;
        }

        public string Abbreviation { get { return abbreviation_; } }

        public string Description { get { return description_; } }

        /// <summary>
        /// Every node keyed by its ID, read afresh so changes made by an earlier fix are seen.
        /// </summary>
        protected Dictionary<long, NodeDef> GetNodes(IDatabaseConnection conn)
        {
            conn.Cache.Invalidate_Nodes();
            Dictionary<long, NodeDef> nodes = new Dictionary<long, NodeDef>();
            foreach (NodeDef node in conn.Cache.GetAllNodes(null))
            {
                nodes.Add(node.ID.IDValue, node);
            }
            return nodes;
        }

        /// <summary>
        /// The ID of the first node with this name, or -1 when there is none.
        /// </summary>
        protected long FindNode(Dictionary<long, NodeDef> nodes, string name)
        {
            foreach (NodeDef node in nodes.Values)
            {
                if (node.Name == name)
                {
                    return node.ID.IDValue;
                }
            }
            return -1;
        }

        protected bool RecordExists(IDatabaseConnection conn, long id, string field, string table)
        {
            string param = conn.FormatParameter("id");
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT COUNT(*) FROM " + table + " WHERE " + field + " = " + param);
            cmd.AddString(param, id.ToString());
            return Convert.ToInt64(cmd.ExecuteScalar(null)) > 0;
        }
    }
}
