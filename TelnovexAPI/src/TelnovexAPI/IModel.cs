/*
 * Declares the model contract: transaction status, the schedule, ID-indexed site and graph
 * collections, the log and node tree, and lookups for tasks and devices, plus a quick connect by
 * device type.
 */
namespace TelnovexAPI
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using LorsaNor;

    public interface IModel
    {
        bool IsTransaction { [return: MarshalAs(UnmanagedType.U1)] get; }

        Schedule Schedule { get; }

        IIndexedCollection<Site, SiteID> Sites { get; }

        IIndexedCollection<Graph, GraphID> Graphs { get; }

        CLog Log { get; }

        NodeTree NodeTree { get; }

        IDevice DoQuickConnect(DeviceType deviceType);

        ITask GetScheduledTask(ScheduleTaskID id);

        IDevice GetDevice(IDInt id);
    }
}
