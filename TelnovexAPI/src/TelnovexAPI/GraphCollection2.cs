/*
 * Guards the graph collection: it throws ReadOnlyException when a transaction is demanded but the
 * metadata is not transacted. It then rebuilds the cached key array if the shared object state
 * reports it stale.
 */
namespace TelnovexAPI
{
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using LorsaNor;

    internal abstract partial class GraphCollection2 : ICollection<Graph>
    {
        protected void CheckUpdateStatus([MarshalAs(UnmanagedType.U1)] bool throwIfNotInTransaction)
        {
            if (throwIfNotInTransaction && !m_state.Metadata.IsTransacted)
                throw new ReadOnlyException();

            Debug.Assert(m_state != null);

            if (m_state.NeedsUpdate)
            {
                m_keyArray = GetKeyArray();
                // Clearing the flag after the rebuild lets later calls reuse the array until the
                // state marks it stale again.
                m_state.ClearNeedsUpdate();
            }
        }
    }
}
