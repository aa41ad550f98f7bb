/*
 * Base for scheduled tasks that adds status tracking, change notification and a text form of the
 * task. Derived classes implement Execute and set Status, Name, DatabaseName and ExecutingTaskName
 * through protected setters. Setting Status raises StatusChanged, and FireTaskCompleted raises
 * TaskCompleted for subscribers such as ScheduleService.
 */
using System;
using System.Runtime.InteropServices;

namespace Telnovex.Services
{
	/// <summary>
	/// Base class for tasks. Derived from ITask, but provides properties for notifying on status change.
	/// </summary>
	[ComVisible(false)]
	internal abstract class TaskBase : ITask
	{
		public abstract bool Execute();

		#region Fields
		private string m_name = "";
        /// <summary>
        /// DatabaseName and ExecutingTaskName start as NO_VALUE_STRING ("--"), while Name starts
        /// empty.
        /// </summary>
        private string m_dbName = NO_VALUE_STRING;
		private string m_excutingTaskName = NO_VALUE_STRING;

        protected static string NO_VALUE_STRING = "--";


        #endregion

		#region Events
		public event EventHandler<ExecutionStatusChangedEventArgs> StatusChanged;

		public event EventHandler TaskCompleted;
		#endregion 

		#region Properties
		public ExecutionStatus Status
		{
			get
			{
				return m_status;
			}
            // Raises StatusChanged only on a real change; assigning the current status again fires
            // nothing.
            protected set
			{
				if ( m_status != value )
				{
					m_status = value;
					FireStatusChanged();		
				}
			}
		}

		public string DatabaseName
        {
            get    
            {
                return m_dbName;
            }
            protected set   
            {
                m_dbName = value;
            }
        }

		public string Name
        {
            get    
            {
                return m_name;
            }
            protected set   
            {
                m_name = value;
            }
        }

		public string ExecutingTaskName
        {
            get    
            {
                return m_excutingTaskName;
            }
            protected set   
            {
                m_excutingTaskName = value;
            }
        }

        private ExecutionStatus m_status;

		#endregion 

        #region Persistence
        /// <summary>
        /// Joins name, database name and executing task name with tabs, for example
        /// "Backup\tSales\t--". The values are not escaped, so a tab inside a value adds an extra
        /// field.
        /// </summary>
        public virtual string SerializeState()
        {
            return String.Format("{0}\t{1}\t{2}", m_name, m_dbName, m_excutingTaskName);
        }

		#endregion




		#region Protected methods
		protected void FireStatusChanged()
		{
			if ( StatusChanged != null )
			{
				StatusChanged(this,new ExecutionStatusChangedEventArgs(m_status));
			}
		}

		protected void FireTaskCompleted()
		{
			if ( TaskCompleted != null )
			{
				TaskCompleted(this,EventArgs.Empty);
			}
		}
		#endregion
	}
}
