/*
 * Lists the schedule times stored as children of the "Schedules" node, and loads a single one by
 * ID through the ScheduledTime constructor that reads it from the database.
 */
using System;
using System.Collections.Generic;

using LorsaNor;

namespace TelnovexAPI
{
  internal class ScheduleImpl : ScheduledTimeCollection, Schedule
  {
    protected override NodeDef[] GetKeyArray()
    {
      COmegaNode nodeEditor = new COmegaNode(Metadata.Connection);

      NodeID schedulesNodeID = nodeEditor.GetNodeID(Metadata.Transaction, "Schedules");
      List<NodeDef> daNodes = nodeEditor.GetChildren(Metadata.Transaction, schedulesNodeID);
      // Copied into an array because the base class keeps its keys as one.
      NodeDef[] nodes = new NodeDef[daNodes.Count];
      daNodes.CopyTo(nodes);
      return nodes;
    }

    #region Schedule Members
    public virtual ScheduledTime GetScheduledTimeByID(ScheduleTimeID id)
    {
      return new ScheduledTime(Metadata, id); ;
    }
    #endregion

    internal ScheduleImpl(IObjectMetadata initData) : base(initData.GetNewObjectState(typeof(ScheduleImpl), NullTaskID.ID))
    {
    }
  }
}
