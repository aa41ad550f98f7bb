/*
 * Guards the scheduled-time collection: it throws ReadOnlyException when a transaction is demanded
 * but the metadata is not transacted, then refreshes the cached key array if the shared state is
 * stale. Its enumerator builds each scheduled time through a factory.
 */
namespace TelnovexAPI
{
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using LorsaNor;

    internal abstract partial class ScheduledTimeCollection :
        ICollection<ScheduledTime>
    {
        protected void CheckUpdateStatus([MarshalAs(UnmanagedType.U1)] bool throwIfNotInTransaction)
        {
            if (throwIfNotInTransaction && !m_state.Metadata.IsTransacted)
                throw new ReadOnlyException();

            Debug.Assert(m_state != null);

            if (m_state.NeedsUpdate)
            {
                // The rebuild happens only while the state is flagged, and the flag is cleared
                // right after.
                m_keyArray = GetKeyArray();
                m_state.ClearNeedsUpdate();
            }
        }
        private partial class Enumerator : System.Collections.Generic.IEnumerator<ScheduledTime>
        {
            public virtual ScheduledTime Current
            {
                get
                {
                    Debug.Assert(m_enumerator.Current != null);
                    // Items are cast to NodeDef, the same key type the node collection enumerates.
                    LorsaNor.NodeDef key = ((LorsaNor.NodeDef)m_enumerator.Current);
                    // The factory is called on every read of Current with the enumerator's
                    // metadata and the current key.
                    return ScheduledTime.Factory.Create(m_objMetadata, key);
                }
            }
        }
    }
}
