using System;
using Utility;
using LorsaNor;
using BrasaVia;
using System.Diagnostics;
using LanvaRa;
using System.Drawing.Imaging;


namespace TelnovexAPI
{
    /// <summary>
    /// Task to export recent data to PDF file.
    /// </summary>
    public class ExportPDFTask : ITask
    {
        #region Data members

        private CScheduleTaskEx m_task;
        private IObjectState m_objectState;

        ENUM_NODE_TYPE_EX _nodeType;
        long _id;
        string _string;
        string _path;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the type of this task.
        /// </summary>
        public TaskType Type
        {
            get { return TaskType.ExportPDFTask; }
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
                // The description holds only the stored text and adds no other task data.
                return "Export to PDF: " + _string;
            }
        }

        /// <summary>
        /// Gets or sets whether this task is currently enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (m_objectState.NeedsUpdate)
                {
                    Debug.Fail("Object needs updating but that functionality is not implemented.");
                }
                return !m_task.m_bDisabled;
            }
            set
            {
                // State is marked changed only when the value actually differs, so setting the
                // same value does nothing.
                if (this.Enabled != value)
                {
                    // The stored flag means disabled, so it is the inverse of the value passed in.
                    m_task.m_bDisabled = !value;

                    Debug.Fail("Changes are not persisted to the database.");
                    m_objectState.PostDataChanged();
                }
            }
        }
        #endregion

        internal ExportPDFTask(IObjectMetadata initData, CScheduleTaskEx task)
        {
            m_task = task;
            m_objectState = initData.GetNewObjectState(typeof(ExportPDFTask), task.m_nScheduleTaskID);
            m_objectState.ClearNeedsUpdate();
        }

        /// <summary>
        /// Runs in the native graph engine of the mixed assembly.
        /// </summary>
        public virtual void Execute()
        {
            Module1.ExecuteNativeTask(Type, m_objectState.Metadata, m_task);
        }
    } // ExportPDFTask
}
