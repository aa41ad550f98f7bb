using System;
using Utility;
using LorsaNor;
using BrasaVia;

namespace TelnovexAPI
{
    /// <summary>
    /// Task to export recent data to CSV file.
    /// </summary>
    public class ExportCSVTask : ITask
    {
        #region Data members
        private CScheduleTaskEx m_task;
        private IObjectState m_objectState;
        private bool m_withSummary;
        #endregion

        #region Properties

        /// <summary>
        /// Returns the type of this task.
        /// </summary>
        public TaskType Type
        {
            get { return TaskType.ExportCSVTask; }
        }

        /// <summary>
        /// Returns the task's ID.
        /// </summary>
        public ScheduleTaskID TaskID
        {
            get { return m_task.m_nScheduleTaskID; }
        }

        /// <summary>
        /// Returns the description of this task.
        /// </summary>
        public string Description
        {
            get
            {
                // The action data is stored encoded; decoding it gives the text shown in the
                // description.
                StringEncoder encoder = new StringEncoder(m_task.m_strActionData);
                string description = encoder.String;
                // Anything from the last opening parenthesis onward is dropped, so "Station A
                // (daily)" becomes "Station A ". With no parenthesis the whole text is kept.
                int i = description.LastIndexOf('(');
                if (i > -1)
                {
                    description = description.Substring(0, i);
                }

                return string.Format(
                    FLStrings.ExportCSVTaskDescription,
                    description);
            }
        }

        /// <summary>
        /// Gets or sets whether this task is currently enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return !m_task.m_bDisabled;
            }
            set
            {
                // The stored flag means disabled, so it is the inverse of the value passed in.
                m_task.m_bDisabled = !value;
                // Every assignment marks the object as changed, even when the value is the same.
                m_objectState.PostDataChanged();
            }
        }

        #endregion

        internal ExportCSVTask(IObjectMetadata initData, CScheduleTaskEx task)
        {
            m_task = task;
            m_objectState = initData.GetNewObjectState(typeof(ExportCSVTask), task.m_nScheduleTaskID);
            m_withSummary = task.m_eActionType == ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_EXPORT_WITH_SUMMARY;
            m_objectState.ClearNeedsUpdate();
        }

        /// <summary>
        /// Runs in the native graph engine of the mixed assembly.
        /// </summary>
        public virtual void Execute()
        {
            Module1.ExecuteNativeTask(Type, m_objectState.Metadata, m_task);
        }
    } // ExportCSVTask
}
