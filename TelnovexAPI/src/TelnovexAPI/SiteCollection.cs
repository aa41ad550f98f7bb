/*
 * Guards the site collection: it throws ReadOnlyException when a transaction is demanded but the
 * metadata is not transacted, then rebuilds the cached key array if the shared state is stale. Its
 * enumerator wraps each underlying SiteDef in a new Site.
 */
namespace TelnovexAPI
{
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using LorsaNor;


    /// <summary>Represents a <see cref="Site"/> container.</summary>
    internal abstract partial class SiteCollection : ICollection<Site>
    {
        protected void CheckUpdateStatus([MarshalAs(UnmanagedType.U1)] bool throwIfNotInTransaction)
        {
            if (throwIfNotInTransaction && !m_state.Metadata.IsTransacted)
                throw new ReadOnlyException();

            Debug.Assert(m_state != null);

            if (m_state.NeedsUpdate)
            {
                // The array is rebuilt only while the state is flagged, and clearing the flag lets
                // later calls reuse it.
                m_keyArray = GetKeyArray();
                m_state.ClearNeedsUpdate();
            }
        }
        private partial class Enumerator : System.Collections.Generic.IEnumerator<Site>
        {
            public virtual Site Current
            {
                get
                {
                    Debug.Assert(m_enumerator.Current != null);
                    LorsaNor.SiteDef key = (LorsaNor.SiteDef)m_enumerator.Current;
                    // A new Site sharing the enumerator's metadata is built on every read of
                    // Current.
                    return new Site(m_objMetadata, key);
                }
            }
        }
    }
}
