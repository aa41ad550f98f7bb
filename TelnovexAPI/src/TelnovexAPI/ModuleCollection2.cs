/*
 * Guards the module collection: it throws ReadOnlyException when a transaction is demanded but the
 * metadata is not transacted, then refreshes the cached key array if the shared state is stale.
 * Its enumerator wraps each underlying module definition in a new Module that shares the
 * enumerator's metadata.
 */
namespace TelnovexAPI
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using LorsaNor;

    using ModuleDef = LorsaNor.ModuleDef;

    internal abstract partial class ModuleCollection2 : ICollection<Module>
    {
        protected void CheckUpdateStatus([MarshalAs(UnmanagedType.U1)] bool throwIfNotInTransaction)
        {
            if (throwIfNotInTransaction && !m_state.Metadata.IsTransacted)
                throw new ReadOnlyException();

            Debug.Assert(m_state != null);

            // The rebuild happens only while the state is flagged, and the flag is cleared at once
            // so the next call reuses the array.
            if (m_state.NeedsUpdate)
            {
                m_keyArray = GetKeyArray();
                m_state.ClearNeedsUpdate();
            }
        }

        private partial class Enumerator : IEnumerator<Module>
        {
            public virtual Module Current
            {
                get
                {
                    Debug.Assert(m_enumerator.Current != null);
                    // The cast unboxes the definition, and assigning it to ValueType boxes it
                    // again before it reaches the Module constructor.
                    ValueType moduleDef = (ModuleDef)m_enumerator.Current;
                    // A fresh Module is built on every read of Current.
                    return new Module(m_objMetadata, moduleDef);
                }
            }
        }
    }
}
