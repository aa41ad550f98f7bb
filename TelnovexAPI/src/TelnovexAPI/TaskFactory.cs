/*
 * Turns a stored scheduled task into the ITask class that matches its action type. The ID overload
 * reads the task record and switches on the action type. The NodeDef overload checks that the node
 * is a scheduled task and passes its pointer on as the task ID. The private constructor leaves
 * only the static methods usable.
 */
using System.Diagnostics;

using LorsaNor;

using TelnovexAPI;

namespace TelnovexAPI
{
  internal partial class TaskFactory
  {
    private TaskFactory() {}

    /// <summary>
    /// Reads the scheduled task and wraps it in the task class of its action type.
    /// </summary>
    public static ITask Create(IObjectMetadata initData, ScheduleTaskID id)
    {
      CScheduleTaskEx task = new CScheduleTaskEx();
      // The ID goes into the empty record before the read, which fills in the rest through the ref
      // argument; a false result throws UnexpectedException naming the ID.
      task.m_nScheduleTaskID = id;
      if (!new CSchedules(initData.Connection).GetScheduleTask(initData.Transaction, ref task))
      {
        throw new UnexpectedException("Could not get scheduled task " + id);
      }
      switch (task.m_eActionType)
      {
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_INTERROGATION: return new InterrogateDeviceTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_PRINTGRAPH: return new PrintGraphTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_RUNPROGRAM: return new RunProgramTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_IMPORT: return new ImportTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_IMPORT_ACCULINK: return new ImportAcculinkTask(initData, task);
        // Plain export and export with summary both map to ExportCSVTask; any action type not
        // listed throws TaskException naming it.
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_EXPORT:
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_EXPORT_WITH_SUMMARY: return new ExportCSVTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_EXPORT_HTML: return new ExportHTMLTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_EXPORT_PDF: return new ExportPDFTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_CALCULATE: return new CalculateDatasetTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_COMPACT_DB: return new CompactDatabaseTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_BACKUP_DB: return new BackupDatabaseTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_ARCHIVE_DB: return new ArchiveDatabaseTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_RESTORE_DB: return new RestoreDatabaseTask(initData, task);
        case ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_TEST: return new TestTask(initData, task);
        default: throw new TaskException("Unsupported task action type " + task.m_eActionType);
      }
    }

    public static ITask Create(IObjectMetadata initData, NodeDef taskNode)
    {
      bool isTask = (taskNode.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK);
      // Debug.Assert stops only debug builds; in release builds the pointer is cast to a task ID
      // whatever its node type.
      Debug.Assert(isTask);

      return Create(initData, (ScheduleTaskID)taskNode.Pointer);
    }
  } // end class
} // end namespace
