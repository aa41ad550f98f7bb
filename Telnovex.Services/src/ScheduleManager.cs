/*
 * Turns each configured database's scheduled times into queued TimeSlotExecutionTask runs and into
 * that database's list of coming executions. PollDatabase reads every enabled schedule-time node
 * and calls NextExecution twice: once from the previous poll, to find what fell due, and once from
 * now, to fill Telnovex_Database.Schedule. RunNow finds a node by its type and pointer and sends
 * it through the same CreateTask and Queue path at once. Polls share m_lastPoll under m_pollLock,
 * so a timer poll and a Start poll can't interleave. Finished tasks come back through
 * OnTaskCompleted, which only logs failures.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LorsaNor;
using Utility;
using Telnovex.Services.WMIProvider;

namespace Telnovex.Services
{
	/// <summary>
	/// Polls the schedules of the service's databases every PollingInterval: each scheduled time
	/// that came due since the last poll (and each Run-now) is queued as a TimeSlotExecutionTask,
	/// published, and run one at a time. Each poll publishes every database's coming executions.
	/// </summary>
	internal class ScheduleManager
	{
		private readonly IScheduleService m_service;
		private readonly TaskExecutionQueue m_taskQueue = new TaskExecutionQueue("ScheduleManager");
		private readonly System.Timers.Timer m_pollTimer = new System.Timers.Timer();
		/// <summary>
		/// Holds the names of databases whose poll failure is already logged. It has its own lock,
		/// so ResetErrors doesn't wait for a poll in progress.
		/// </summary>
		private readonly HashSet<string> m_failedDatabases = new HashSet<string>();
		private readonly object m_pollLock = new object();
		/// <summary>
		/// Marks the start of the window (m_lastPoll, now] that a poll checks for due times. Each
		/// poll moves it to that poll's now, so a time falling exactly on a boundary is queued in
		/// one window only.
		/// </summary>
		private DateTime m_lastPoll = DateTime.Now;

		public event EventHandler DatabasePolled;

		public ScheduleManager(IScheduleService service)
		{
			m_service = service;
			// Until PollingInterval is set, the timer keeps the System.Timers.Timer default of 100
			// ms.
			m_pollTimer.Elapsed += delegate { PollDatabase(); };
			m_taskQueue.TaskCompleted += OnTaskCompleted;
		}

		public TimeSpan PollingInterval
		{
			get { return TimeSpan.FromMilliseconds(m_pollTimer.Interval); }
			set { m_pollTimer.Interval = value.TotalMilliseconds; }
		}

		/// <summary>
		/// Polls at once (publishing the schedule), then every PollingInterval.
		/// </summary>
		public void Start()
		{
			// Resetting the window here means times that came due while the manager was stopped
			// are not queued.
			m_lastPoll = DateTime.Now;
			PollDatabase();
			m_pollTimer.Start();
		}

		public void Stop()
		{
			m_pollTimer.Stop();
			m_taskQueue.Stop();
		}

		/// <summary>
		/// A database that can't be read is reported once; after this it is reported again.
		/// </summary>
		public void ResetErrors()
		{
			lock (m_failedDatabases)
			{
				m_failedDatabases.Clear();
			}
		}

		public void PollDatabase()
		{
			lock (m_pollLock)
			{
				DateTime now = DateTime.Now;
				// Enumerates a copy, so the service's database list can change during a long poll
				// without breaking the loop.
				foreach (Telnovex_Database database in new List<Telnovex_Database>(m_service.Databases))
				{
					try
					{
						List<Telnovex_ScheduledTime> schedule = new List<Telnovex_ScheduledTime>();
						using (Database db = new Database(database.Info.ConnectionString))
						{
							db.Open();
							COmegaNode nodes = new COmegaNode(db.Connection);
							CSchedules schedules = new CSchedules(db.Connection);
							foreach (NodeDef timeNode in nodes.GetChildren(null, nodes.GetNodeID(null, "Schedules")))
							{
								if (!(timeNode.Pointer is ScheduleTimeID))
									continue;
								CScheduleTimeEx time = new CScheduleTimeEx { m_nScheduleTimeID = (ScheduleTimeID)timeNode.Pointer };
								if (!schedules.GetScheduleTime(null, ref time) || time.m_bDisabled)
									continue;
								// Example for an hourly time at minute 3, with the last poll at
								// 10:00 and now 10:05: due is 10:03, which is at or before now, so
								// it is queued; next is 11:03, which is published.
								DateTime? due = NextExecution(time, m_lastPoll);
								if (due.HasValue && due.Value <= now)
								{
									Queue(CreateTask(database.Info.ConnectionString, nodes, timeNode));
								}
								DateTime? next = NextExecution(time, now);
								if (next.HasValue)
								{
									schedule.Add(new Telnovex_ScheduledTime(time.m_strScheduleName, next.Value));
								}
							}
						}
						// Replaced only after a full read, so a database that throws keeps the
						// schedule from its last good poll.
						database.Schedule = schedule.ToArray();
					}
					catch (Exception ex)
					{
						bool firstFailure;
						lock (m_failedDatabases)
						{
							// HashSet.Add returns false for a name already in the set, so each
							// failing database is logged once until ResetErrors clears the set.
							firstFailure = m_failedDatabases.Add(database.Name);
						}
						if (firstFailure)
						{
							string message = "Cannot poll the schedule of database '" + database.Name + "': " + ex.Message;
							Logger.LogError(message);
							m_service.LogEvent(message, EventLogEntryType.Error);
						}
					}
				}
				// Moves forward even when some databases failed, so due times in this window for
				// those databases are not looked at again.
				m_lastPoll = now;
			}

			// Raised after m_pollLock is released, so handlers never run while the lock is held.
			if (DatabasePolled != null)
			{
				DatabasePolled(this, EventArgs.Empty);
			}
		}

		public void RunNow(string connectionString, ScheduleTimeID scheduleTimeID)
		{
			RunNow(connectionString, ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME, scheduleTimeID);
		}

		public void RunNow(string connectionString, ScheduleTaskID scheduleTaskID)
		{
			RunNow(connectionString, ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK, scheduleTaskID);
		}

		private void RunNow(string connectionString, ENUM_NODE_TYPE_EX nodeType, INodeIDPointer pointer)
		{
			using (Database db = new Database(connectionString))
			{
				db.Open();
				COmegaNode nodes = new COmegaNode(db.Connection);
				NodeID nodeID = new NodeID(0);
				// A node that can't be found throws to the caller, and nothing is queued.
				if (!nodes.GetNodeIDOnTypeAndPointer(null, nodeType, pointer, ref nodeID))
				{
					throw new ArgumentException("No schedule node points at " + nodeType + " " + pointer.IDValue);
				}
				Queue(CreateTask(connectionString, nodes, nodes.GetNodeInfo(null, nodeID)));
			}
		}

		/// <summary>
		/// A scheduled time runs the tasks below its node; a task node runs itself.
		/// </summary>
		private TimeSlotExecutionTask CreateTask(string connectionString, COmegaNode nodes, NodeDef node)
		{
			List<ScheduleTaskID> taskIDs = new List<ScheduleTaskID>();
			// A task node runs itself; a scheduled-time node adds only the task nodes among its
			// children.
			if (node.Pointer is ScheduleTaskID)
			{
				taskIDs.Add((ScheduleTaskID)node.Pointer);
			}
			foreach (NodeDef child in nodes.GetChildren(null, node.ID))
			{
				if (child.Pointer is ScheduleTaskID)
					taskIDs.Add((ScheduleTaskID)child.Pointer);
			}

			// Falls back to the connection string when no configured database matches; when
			// several match, the last one wins.
			string databaseName = connectionString;
			foreach (Telnovex_Database database in new List<Telnovex_Database>(m_service.Databases))
			{
				if (database.Info.ConnectionString == connectionString)
					databaseName = database.Name;
			}
			return new TimeSlotExecutionTask(connectionString, databaseName, node.Name, taskIDs);
		}

		private void Queue(TimeSlotExecutionTask task)
		{
			// Published first, so the service sees every status change of the task.
			m_service.PublishQueuedTask(task);
			m_taskQueue.Add(task);
		}

		private void OnTaskCompleted(TaskCompletedEventArgs eventArgs)
		{
			// Only a boxed true counts as success, so a null or false ReturnValue is logged as a
			// failure as well.
			if (eventArgs.Exception != null || !true.Equals(eventArgs.ReturnValue))
			{
				string message = "Scheduled task '" + eventArgs.Task.Name + "' failed.";
				Logger.LogError(message);
				m_service.LogEvent(message, EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// The first execution of the scheduled time after 'after', or null when it has none (manual,
		/// or once and already past). Daily times run on the days ticked (every day when none is).
		/// </summary>
		internal static DateTime? NextExecution(CScheduleTimeEx time, DateTime after)
		{
			switch (time.m_eRepeatInterval)
			{
				case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_ONCE:
					// For a time set to run once, the result is null once the start time is at or
					// before 'after'.
					return time.m_dtStart > after ? time.m_dtStart : null;
				case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_HOURLY:
					// Example: minute 15 with after at 10:20 gives 10:15, which is not later than
					// after, so the result is 11:15; with after at 10:10 the result is 10:15.
					DateTime hour = new DateTime(after.Year, after.Month, after.Day, after.Hour, 0, 0).AddMinutes(time.m_sMinutesAfterHour);
					return hour > after ? hour : hour.AddHours(1);
				case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_DAILY:
				case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_WEEKLY:
				case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_MONTHLY:
					// Bit n of the mask stands for DayOfWeek n (Sunday is bit 0), as the test
					// below uses it.
					bool anyDay = time.MapDaysToInt16() == 0;
					// The search covers 63 days from after's date and returns null if no day
					// matches. A monthly day past the month's end is clamped, so day 31 runs on
					// the 28th of a 28-day February.
					for (DateTime day = after.Date; day < after.Date.AddDays(63); day = day.AddDays(1))
					{
						DateTime candidate = day + time.m_dtStart.TimeOfDay;
						bool onDay;
						if (time.m_eRepeatInterval == ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_DAILY)
							onDay = anyDay || (time.MapDaysToInt16() & (1 << (int)day.DayOfWeek)) != 0;
						else if (time.m_eRepeatInterval == ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_WEEKLY)
							onDay = (int)day.DayOfWeek == (int)time.m_eDayOfWeek;
						else
							onDay = day.Day == Math.Min(time.m_sDayOfMonth, DateTime.DaysInMonth(day.Year, day.Month));
						// On after's own date, a time of day at or before after is skipped, and
						// the search moves on to a later day.
						if (onDay && candidate > after)
							return candidate;
					}
					return null;
				default:
					return null;
			}
		}
	}
}
