using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using LorsaNor;
using Utility;

namespace Telnovex.Services
{
	/// <summary>
	/// The tasks of one scheduled time (or one task run now), run one after the other, each by
	/// WakeProcess.exe (installed beside the service) in its own process.
	/// </summary>
	internal class TimeSlotExecutionTask : TaskBase, ISerializableTask
	{
		private readonly string m_connectionString;
		private readonly List<ScheduleTaskID> m_taskIDs = new List<ScheduleTaskID>();

		public TimeSlotExecutionTask(string connectionString, string databaseName, string name, List<ScheduleTaskID> taskIDs)
		{
			m_connectionString = connectionString;
			DatabaseName = databaseName;
			Name = name;
			m_taskIDs = taskIDs;
		}

		/// <summary>
		/// Rebuilds a task from the line SerializeState wrote.
		/// </summary>
		public TimeSlotExecutionTask(string initString)
		{
			string[] parameters = initString.Split('\t');
			m_connectionString = parameters[1];
			DatabaseName = parameters[2];
			Name = parameters[3];
			foreach (string id in parameters[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				m_taskIDs.Add(new ScheduleTaskID(long.Parse(id)));
			}
		}

		internal static string WakeProcessPath
		{
			get { return Path.Combine(Path.GetDirectoryName(typeof(TimeSlotExecutionTask).Assembly.Location), "WakeProcess.exe"); }
		}

		public override string SerializeState()
		{
			return string.Join("\t", GetType().Name, m_connectionString, DatabaseName, Name, string.Join(",", m_taskIDs));
		}

		/// <summary>
		/// WakeProcess exits 0 when its task ran; any other exit, or no WakeProcess, fails this task.
		/// </summary>
		public override bool Execute()
		{
			Status = ExecutionStatus.Executing;
			bool success = true;
			foreach (ScheduleTaskID taskID in m_taskIDs)
			{
				ExecutingTaskName = taskID.ToString();
				try
				{
					ProcessStartInfo startInfo = new ProcessStartInfo(WakeProcessPath, "\"" + m_connectionString + "\" " + taskID);
					startInfo.UseShellExecute = false;
					startInfo.CreateNoWindow = true;
					using (Process wakeProcess = Process.Start(startInfo))
					{
						wakeProcess.WaitForExit();
						if (wakeProcess.ExitCode != 0)
						{
							success = false;
							Logger.LogError(string.Format("TimeSlotExecutionTask.Execute(): task {0} of '{1}' failed, WakeProcess exit code {2}", taskID, Name, wakeProcess.ExitCode));
						}
					}
				}
				catch (Exception ex)
				{
					success = false;
					Logger.LogError(string.Format("TimeSlotExecutionTask.Execute(): cannot run {0} for task {1} of '{2}': {3}", WakeProcessPath, taskID, Name, ex.Message));
				}
			}
			ExecutingTaskName = NO_VALUE_STRING;
			Status = success ? ExecutionStatus.Completed : ExecutionStatus.Failed;
			FireTaskCompleted();
			return success;
		}
	}
}
