using System;
using System.Diagnostics;
using Utility;
using Telnovex.Services.WMIProvider;

namespace Telnovex.Services
{
	/// <summary>
	/// What the ScheduleManager needs from the service: its settings, its published databases and
	/// a place to publish the tasks it queues.
	/// </summary>
	internal interface IScheduleService
	{
		void LogEvent(string message, EventLogEntryType eventLogEntryType);
		TimeSpan PollingInterval { get; }
		PrintSettings PrintSettings { get; }
		WmiProviderList<Telnovex_Database> Databases { get; }
		void PublishQueuedTask(TaskBase newTask);
		bool IsQueuedTaskPublished(TaskBase task);
		void FireScheduleUpdated();
	}
}
