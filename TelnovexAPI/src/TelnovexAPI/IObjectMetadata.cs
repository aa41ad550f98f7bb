/*
 * Declares the two contracts that link API objects to storage. Metadata gives transaction status,
 * connection, transaction and database handles, and creates new per-object state for a type and
 * ID. Object state carries a needs-update flag and an orphaned flag, and accepts change and delete
 * notices.
 */
namespace TelnovexAPI
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using LorsaNor;

    public interface IObjectMetadata
    {
        bool IsTransacted { [return: MarshalAs(UnmanagedType.U1)] get; }

        IDatabaseConnection Connection { get; }
        IDatabaseTransaction Transaction { get; }
        Database Database { get; }
        IDatabase FLDCDatabase { get; }

        [SpecialName]
        void get_Context(ref RefCountedPointer p0);
        IObjectState GetNewObjectState(Type objectType, IDInt objectId);
    }


    public interface IObjectState
    {
        bool NeedsUpdate {[return: MarshalAs(UnmanagedType.U1)] get; }
        bool IsOrphaned {[return: MarshalAs(UnmanagedType.U1)] get; }
        IObjectMetadata Metadata { get; }

        /// <summary>
        /// The collections call this right after rebuilding their key array, so the flag stays set
        /// only until the next refresh.
        /// </summary>
        void ClearNeedsUpdate();
        void PostDataChanged();
        void PostDataDeleted();
    }
}
