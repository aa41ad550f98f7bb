/*
 * Declares the kinds of schedulable task and the task contract. A task exposes its kind,
 * description, schedule ID and a settable enabled flag, and is run through Execute.
 */
namespace TelnovexAPI
{
    using System;
    using System.Runtime.InteropServices;

    public enum TaskType
    {
        InterrogateTask,
        PrintTask,
        RunProgramTask,
        ImportTask,
        SaveFileTask,
        CalculateTask,
        BackupDBTask,
        CompactDBTask,
        ArchiveDBTask,
        RestoreDBTask,
        ExportHTMLTask,
        ExportPDFTask,
        ExportCSVTask,
        TestTask
    }


    public interface ITask
    {
        TaskType Type { get; }
        string Description { get; }

        LorsaNor.ScheduleTaskID TaskID { get; }

        /// <summary>
        /// Both accessors marshal the flag as one byte.
        /// </summary>
        bool Enabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        void Execute();
    }
}
