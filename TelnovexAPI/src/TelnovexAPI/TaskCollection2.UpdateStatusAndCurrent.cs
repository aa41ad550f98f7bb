/*
 * Guards the task collection: it throws ReadOnlyException when a transaction is demanded but the
 * metadata is not transacted, then refreshes the cached key array if the shared state is stale.
 * Its enumerator turns each underlying NodeDef into a task through a factory.
 */
namespace TelnovexAPI
{
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using LorsaNor;

    internal abstract partial class TaskCollection2 : ICollection<ITask>
    {
        protected void CheckUpdateStatus([MarshalAs(UnmanagedType.U1)] bool throwIfNotInTransaction)
        {
            if (throwIfNotInTransaction && !m_state.Metadata.IsTransacted)
                throw new ReadOnlyException();

            Debug.Assert(m_state != null);

            if (m_state.NeedsUpdate)
            {
                // The rebuild runs only while the state is flagged, and the flag is cleared so
                // later calls reuse the array.
                m_keyArray = GetKeyArray();
                m_state.ClearNeedsUpdate();
            }
        }
        private partial class Enumerator : System.Collections.Generic.IEnumerator<ITask>
        {
            public virtual ITask Current
            {
                get
                {
                    Debug.Assert(m_enumerator.Current != null);
                    LorsaNor.NodeDef key = (LorsaNor.NodeDef)m_enumerator.Current;
                    // The factory is called on every read of Current with the enumerator's
                    // metadata and the current key.
                    return TaskFactory.Create(m_objMetadata, key);
                }
            }
        }
    }
}
