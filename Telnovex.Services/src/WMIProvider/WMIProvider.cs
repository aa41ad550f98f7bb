/*
 * Exposes the scheduler to WMI clients through System.Management.Instrumentation. WmiProviderList
 * publishes an item when it enters the list and revokes it when it leaves, so the published set
 * follows the lists. Telnovex_SchedulerService owns the database and queued-task lists and fires
 * the settings and schedule update events. Telnovex_QueuedTask reads its values live from its
 * TaskBase, so status changes show without publishing it again. WMI failures here are logged, not
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Instrumentation;
using DatabaseForm;
using Utility;

namespace Telnovex.Services.WMIProvider
{
	/// <summary>
	/// A list whose items are published to WMI while they are in it.
	/// </summary>
	internal class WmiProviderList<T> : Collection<T>
	{
		protected override void InsertItem(int index, T item)
		{
			// The item is added to the list before it is published, so it stays in the list even
			// if publishing fails.
			base.InsertItem(index, item);
			Publish(item, true);
		}

		protected override void RemoveItem(int index)
		{
			// Revoked before removal, while this[index] still refers to the item.
			Publish(this[index], false);
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			// Revokes each item in turn, because Collection.Clear calls ClearItems rather than
			// RemoveItem.
			foreach (T item in this)
			{
				Publish(item, false);
			}
			base.ClearItems();
		}

		private static void Publish(T item, bool publish)
		{
			try
			{
				if (publish)
					Instrumentation.Publish(item);
				else
					Instrumentation.Revoke(item);
			}
			catch (Exception ex)
			{
				Logger.LogError("Cannot publish to WMI: " + ex);
			}
		}
	}

	/// <summary>
	/// The service as WMI clients (the Wakeup Monitor) see it: its databases and its queued tasks.
	/// </summary>
	internal class Telnovex_SchedulerService
	{
		private readonly WmiProviderList<Telnovex_Database> m_databaseList = new WmiProviderList<Telnovex_Database>();
		private readonly WmiProviderList<Telnovex_QueuedTask> m_queuedTaskList = new WmiProviderList<Telnovex_QueuedTask>();

		public Telnovex_SchedulerService(IScheduleService service)
		{
		}

		internal WmiProviderList<Telnovex_Database> DatabaseList { get { return m_databaseList; } }

		internal WmiProviderList<Telnovex_QueuedTask> QueuedTaskList { get { return m_queuedTaskList; } }

		/// <summary>
		/// Both return snapshot arrays, so WMI callers never enumerate the live lists.
		/// </summary>
		public Telnovex_Database[] Databases { get { return new List<Telnovex_Database>(m_databaseList).ToArray(); } }

		public Telnovex_QueuedTask[] QueuedTasks { get { return new List<Telnovex_QueuedTask>(m_queuedTaskList).ToArray(); } }

		public void FireSettingsUpdated()
		{
			Fire(new Telnovex_SettingsUpdated());
		}

		public void FireScheduleUpdated()
		{
			Fire(new Telnovex_ScheduleUpdated());
		}

		private static void Fire(object wmiEvent)
		{
			try
			{
				Instrumentation.Fire(wmiEvent);
			}
			catch (Exception ex)
			{
				Logger.LogError("Cannot fire from WMI: " + ex);
			}
		}
	}

	/// <summary>
	/// One configured database and, after each poll, the coming execution of its scheduled times.
	/// </summary>
	internal class Telnovex_Database
	{
		public Telnovex_Database(IDatabaseInfo info)
		{
			Info = info;
		}

		internal IDatabaseInfo Info { get; }

		public string ID { get { return Info.Name; } }

		public string Name { get { return Info.Name; } }

		/// <summary>
		/// Stays null until a poll first sets it.
		/// </summary>
		public Telnovex_ScheduledTime[] Schedule { get; internal set; }
	}

	internal class Telnovex_ScheduledTime
	{
		public Telnovex_ScheduledTime(string name, DateTime executionTime)
		{
			Name = name;
			ExecutionTime = executionTime;
		}

		public string Name { get; }

		public DateTime ExecutionTime { get; }
	}

	/// <summary>
	/// A queued task as it stands now.
	/// </summary>
	internal class Telnovex_QueuedTask
	{
		private readonly TaskBase m_task;

		public Telnovex_QueuedTask(TaskBase task)
		{
			m_task = task;
		}

		public string Description { get { return m_task.Name; } }

		public string Database { get { return m_task.DatabaseName; } }

		public string Status { get { return m_task.Status.ToString(); } }

		public string CurrentTask { get { return m_task.ExecutingTaskName; } }
	}

	/// <summary>
	/// Empty event classes: only their type tells a WMI client what happened.
	/// </summary>
	internal class Telnovex_SettingsUpdated
	{
	}

	internal class Telnovex_ScheduleUpdated
	{
	}

	internal class Telnovex_TaskQueued
	{
	}

	internal class Telnovex_TaskStarted
	{
	}

	internal class Telnovex_TaskStatusChanged
	{
	}
}
