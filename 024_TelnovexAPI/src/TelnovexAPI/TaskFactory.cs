using System.Diagnostics;

using LorsaNor;

using TelnovexAPI;

namespace TelnovexAPI
{
  internal partial class TaskFactory
  {
    private TaskFactory() {}

    public static ITask Create(IObjectMetadata initData, NodeDef taskNode)
    {
      // Only schedule-task nodes are valid here. In release builds other node types reach the cast
      // unchecked.
      bool isTask = (taskNode.Pointer.NodeType == ENUM_NODE_TYPE_EX.SITE_SCHEDULE_TASK);
      Debug.Assert(isTask);

      return Create(initData, (ScheduleTaskID)taskNode.Pointer);
    }
  } // end class
} // end namespace
