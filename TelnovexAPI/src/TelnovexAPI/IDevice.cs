/*
 * Declares the device kinds and a device contract whose connect, disconnect and interrogate
 * operations each take a string of action parameters. It also holds part of the device collection:
 * a guard that enforces transactions and refreshes stale keys, and an enumerator that turns each
 * underlying item into a device through a factory.
 */
namespace TelnovexAPI
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Data;
    using System.Runtime.InteropServices;
    using LorsaNor;

    public enum DeviceType
    {
        PreOmega,
        Omega,
        MGD,
        FieldWizard,
        Signature,
    }
    public interface IDevice
    {
        void Connect(string actionParameters);
        void Disconnect(string actionParameters);
        void Interrogate(string actionParameters);
    }

    /// <summary>Represents an <see cref="IDevice"/> container.</summary>
    internal abstract partial class DeviceCollection : ICollection<IDevice>
    {
        protected void CheckUpdateStatus([MarshalAs(UnmanagedType.U1)] bool throwIfNotInTransaction)
        {
            // Passing false skips the transaction check, so only the staleness refresh runs.
            if (throwIfNotInTransaction && !m_state.Metadata.IsTransacted)
                throw new ReadOnlyException();

            Debug.Assert(m_state != null);

            // The key array is rebuilt only when the shared state flags it stale, and the flag is
            // cleared right after so repeated calls do no extra work.
            if (m_state.NeedsUpdate)
            {
                m_keyArray = GetKeyArray();
                m_state.ClearNeedsUpdate();
            }
        }
        private partial class Enumerator : System.Collections.Generic.IEnumerator<IDevice>
        {
            public virtual IDevice Current
            {
                get
                {
                    Debug.Assert(m_enumerator.Current != null);
                    IDevice key = (IDevice)m_enumerator.Current;
                    // The factory is called on every read of Current rather than the result being
                    // cached, and it gets the enumerator's metadata together with the current
                    // item.
                    return DeviceFactory.Create(m_objMetadata, key);
                }
            }
        }
    }
}
