/*
 * Guards the node collection: it throws ReadOnlyException when a transaction is demanded but the
 * metadata is not transacted, then rebuilds the cached key array if the shared state is stale. Its
 * enumerator turns each underlying NodeDef into a new Node.
 */
namespace TelnovexAPI
{
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using LorsaNor;

    internal abstract partial class NodeCollection2 : ICollection<Node>
    {
        protected void CheckUpdateStatus([MarshalAs(UnmanagedType.U1)] bool throwIfNotInTransaction)
        {
            if (throwIfNotInTransaction && !m_state.Metadata.IsTransacted)
                throw new ReadOnlyException();

            Debug.Assert(m_state != null);

            if (m_state.NeedsUpdate)
            {
                // The array is rebuilt only while the state is flagged, and the flag is cleared so
                // later calls reuse it.
                m_keyArray = GetKeyArray();
                m_state.ClearNeedsUpdate();
            }
        }
        private partial class Enumerator : System.Collections.Generic.IEnumerator<Node>
        {
            public virtual Node Current
            {
                get
                {
                    Debug.Assert(m_enumerator.Current != null);
                    LorsaNor.NodeDef key = (LorsaNor.NodeDef)m_enumerator.Current;
                    // Each read constructs a new Node from the shared metadata and the current
                    // key.
                    return new Node(m_objMetadata, key);
                }
            }
        }
    }
}
