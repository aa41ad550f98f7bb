namespace TelnovexAPI
{
	using System;
	using System.Diagnostics;
	using System.Security;

	/// <summary>
	/// Represents a custom program that can be executed by the scheduler.
	/// </summary>
	public class RunProgramTask : ITask
	{
		#region Fields

		/*
		 * This the object with which we get or build the scheduled task.
		 */
		private LorsaNor.CScheduleTaskEx m_task;

		private IObjectState m_objectState;

        #endregion Fields

		#region Properties

		public virtual TaskType Type
		{
			get { return TaskType.RunProgramTask; }
		}

		/// <summary>
		/// Returns the ScheduleTask manager task id.
		/// </summary>
        public virtual LorsaNor.ScheduleTaskID TaskID
        {
            get { return this.m_task.m_nScheduleTaskID; }
        }

		/// <summary>
		/// The program that is executed.
		/// </summary>
		public virtual string FileName
		{
			get
			{
				if (this.m_objectState.NeedsUpdate)
				{
					Debug.Fail("Update functionality not implemented");
				}
				return this.m_task.m_strActionData;
			}
			set
			{
				// Equals is called on the current file name, so a null stored value throws here.
				if (this.FileName.Equals(value) == false)
				{
					this.m_task.m_strActionData = value;

					// The change only lives in memory and is still raised to listeners.
					Debug.Fail("Changes are not persisted to the database.");
					this.m_objectState.PostDataChanged();
				}
			}
		}

		/// <summary>
		/// The arguments that are passed to the program call.
		/// </summary>
		public virtual string Arguments
		{
			get
			{
				if (this.m_objectState.NeedsUpdate)
				{
					Debug.Fail("Update functionality not implemented.");
				}
				return this.m_task.m_strActionParameters;
			}
			set
			{
				// The static string.Equals is used, so a null stored value is compared safely.
				if (string.Equals(this.Arguments, value) == false)
				{
					this.m_task.m_strActionParameters = value;

					Debug.Fail("Changes are not persisted to the database.");
					this.m_objectState.PostDataChanged();
				}
			}
		}

		/// <summary>
		/// Intended for displaying to the user.
		/// </summary>
		public virtual string Description
		{
			get { return string.Format(BrasaVia.FLStrings.RunProgramTaskDescription, this.FileName); }
		}

		public virtual bool Enabled
		{
			get
			{
				if (this.m_objectState.NeedsUpdate)
				{
					Debug.Fail("Object needs updating but that functionality is not implemented.");
				}
				return !this.m_task.m_bDisabled;
			}
			set
			{
				if (this.Enabled != value)
				{
					// The stored flag means disabled, so it is the inverse of the enabled value.
					this.m_task.m_bDisabled = !value;

					Debug.Fail("Changes are not persisted to the database.");
					this.m_objectState.PostDataChanged();
				}
			}
		}
		#endregion Properties

		#region Methods

        /// <summary>
        /// Executes this task.
        /// 
        /// This would be used by the scheduler.
        /// </summary>
		public virtual void Execute()
		{
			// Null or empty arguments start the program with no argument string.
			if (string.IsNullOrEmpty(this.Arguments))
			{
				// Process.Start also opens documents through their associated program.
				System.Diagnostics.Process.Start(this.FileName);
			}
			else
			{
				System.Diagnostics.Process.Start(this.FileName, this.Arguments);
			}
		}

		#endregion Methods

		#region Internal Methods

		internal RunProgramTask(IObjectMetadata initData, LorsaNor.CScheduleTaskEx task)
		{
			this.m_task = task;
			this.m_objectState = initData.GetNewObjectState(typeof(RunProgramTask), task.m_nScheduleTaskID);
			this.m_objectState.ClearNeedsUpdate();
		}

		#endregion Internal Methods
	}
}
