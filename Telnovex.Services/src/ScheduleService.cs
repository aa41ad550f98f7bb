/*
 * Runs as a Windows service that drives a ScheduleManager and reports its state through WMI and
 * through an IPC remoting endpoint. StartService creates the schedule manager and the WMI object,
 * publishes the WMI object, opens the remoting channel, copies the settings into both, starts
 * polling and then listens for settings changes; StopService undoes these steps. Tasks passed to
 * PublishQueuedTask are wrapped as WMI queued tasks and tracked in a dictionary, and their status
 * changes become WMI events. Once a task completes it stays in a timer list for one minute, and
 * the expiry removes it from WMI. syncObject guards the dictionary and timer-list edits that task
 * and timer threads make.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management.Instrumentation;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.ServiceProcess;
using System.Security.AccessControl;
using System.Security.Principal;
using Utility;
using DatabaseForm;
using LorsaNor;
using Telnovex.Services.Scheduler.Configuration;
using Telnovex.Services.WMIProvider;

namespace Telnovex.Services
{
	/// <summary>
	/// AP ScheduleService it is the service that
	/// check if the defined schedules are supposed to be executed.
	/// </summary>
	internal class ScheduleService : ServiceBase, IScheduleService
	{
		#region Fields

		/// <summary>
		/// Created in StartService; ResetConfiguration, the settings handlers and the remote
		/// controller all use it, so it must exist before any of them runs.
		/// </summary>
		private ScheduleManager m_scheduleManager;
		private SettingsManager m_settingsManager;
		/// <summary>
		/// Maps each published task to the WMI object added for it, so that the WMI entry can be
		/// found and removed later; Dictionary.Add makes a second publication of the same task
		/// throw.
		/// </summary>
		private Dictionary<TaskBase, Telnovex_QueuedTask> m_queuedTaskDictionary = new Dictionary<TaskBase, Telnovex_QueuedTask>();

        /// <summary>
        /// Holds completed tasks until their removal time; its StaleItem event, hooked in
        /// StartService, drives OnGarbageCollectTasks.
        /// </summary>
        private TimerList<TaskBase> m_garbageTaskList = new TimerList<TaskBase>();
		/// <summary>
		/// One minute (0 hours, 1 minute, 0 seconds): how long a completed task stays visible in
		/// WMI before it is removed.
		/// </summary>
		private TimeSpan m_executedTaskRemovalDelay = new TimeSpan(0,1,0);

		// we use this object to prevent concurrent 'WmiExposedObject.Fire' calls
		private static object syncObject = new object();

		// public service for the service controller app to call this 
		// service and publish their changed settings to it.
		// IPC port name  = 'SchedulerService'
		// end point name = 'Controller'
		private readonly RemoteSchedulerController m_remoteSchedulerController;
		/// <summary>
		/// Kept so that TeardownRemoting unregisters the same channel that SetupRemoting
		/// registered.
		/// </summary>
		private IChannel m_remotingChannel;

        private Telnovex_SchedulerService m_wmiService;

        #endregion

		#region Constructors
		/// <summary>
		/// The controller is built here because the field is readonly; every StartService call
		/// marshals this same instance again.
		/// </summary>
		public ScheduleService()
		{
			m_remoteSchedulerController = new RemoteSchedulerController(this);
			// The handler only logs; it does not stop the runtime from terminating when
			// IsTerminating is true.
			AppDomain.CurrentDomain.UnhandledException += OnUnhandledException; 
		}
		#endregion

		#region Testing Methods

		/// <summary>
		///  Call this to start the service without connecting to the Windows Service Manager.
		///  This is only to be used by the unit tests.
		/// </summary>
		internal SettingsManager SettingsManager
		{
			get { return m_settingsManager; }
		}

		/// <summary>
		/// When autoLoadConfiguration is false, a null settingsManager is replaced by a new
		/// SettingsManager(false) before the service starts.
		/// </summary>
		internal void TestStartService(SettingsManager settingsManager, bool autoLoadConfiguration)
		{
			if (autoLoadConfiguration)
			{
				settingsManager.LoadConfiguration();
			}
			StartService(settingsManager != null ? settingsManager : new SettingsManager(false));
		}

		/// <summary>
		///  Call this to stop the service without connecting to the Windows Service Manager.
		///  This is only to be used by the unit tests.
		/// </summary>
		internal void TestStop()
		{
			StopService();
		}

		#endregion

		#region Private Methods

		protected void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Logger.LogDebug("ScheduleService.OnUnhandledException()");
			Logger.LogDebug("Unhandled exception.");
			Logger.LogDebug("Application terminating: " + e.IsTerminating.ToString());
			Logger.LogDebug(e.ExceptionObject);
		}

        /// <summary>
        /// Restore State to ScheduleService
        /// </summary>
        protected void RestoreState()
        {
        }

		/// <summary>
		///  Called by the Service Control Manager when this service is started.
		/// </summary>
		protected override void OnStart(string[] args)
		{
			StartService(new SettingsManager(true));
		}

		protected override void OnStop()
		{
			StopService();
		}

		/// <summary>
		/// Order matters: ResetConfiguration writes to both the schedule manager and the WMI
		/// object, so both are created first, and the settings-change handlers are attached only
		/// after polling has started. Any failure is written to the event log and then
		/// ServiceBase.Stop is called, which goes through OnStop to StopService.
		/// </summary>
		private void StartService(SettingsManager settingManager)
		{
			m_settingsManager = settingManager;
            m_garbageTaskList.StaleItem += OnGarbageCollectTasks;

			try
			{
                EventLog.Source = "TelnoVex Schedule Service";

                RestoreState();

                m_scheduleManager = new ScheduleManager(this);
                m_wmiService = new Telnovex_SchedulerService(this);

                try
                {
                    // A WMI publish failure is logged and startup goes on, so the service then
                    // runs without being visible in WMI.
                    Instrumentation.Publish(m_wmiService);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Cannot publish to WMI: "+ex);
                }
				
				SetupRemoting();
                ResetConfiguration(m_settingsManager);

                m_scheduleManager.DatabasePolled += OnScheduleMgrDatabasePolled;
                m_scheduleManager.Start();
                // Announces the initial settings to WMI observers once polling is running.
                m_wmiService.FireSettingsUpdated();

				EventLog.WriteEntry(InformationMessages.SchedulerStartedMsg, EventLogEntryType.Information);

				m_settingsManager.DatabasesChanged += OnSettingsChanged;
				m_settingsManager.SettingsChanged += OnSettingsChanged;
			}
			catch (ServiceException ex)
			{
				EventLog.WriteEntry(ex.Message, EventLogEntryType.Error);
				EventLog.WriteEntry(ErrorMessages.UnexpectedErrorStoppingServiceMsg, EventLogEntryType.Error);
				Logger.LogError(ErrorMessages.UnexpectedErrorStoppingServiceMsg);
				Logger.LogError(ex);
				Stop();
			}
			catch (Exception ex)
			{
				EventLog.WriteEntry(ErrorMessages.UnexpectedErrorStoppingServiceMsg, EventLogEntryType.Error);
				Logger.LogError(ErrorMessages.UnexpectedErrorStoppingServiceMsg);
				Logger.LogError(ex);
				Stop();
			}
		}

		/// <summary>
		/// Detaches the handlers and stops polling before the WMI lists are cleared, so settings
		/// events no longer rebuild the database list during teardown. Exceptions are caught and
		/// logged at debug level, so a stop request does not throw, even if startup failed partway.
		/// </summary>
		private void StopService()
		{
			try
			{
				TeardownRemoting();

				m_settingsManager.DatabasesChanged -= OnSettingsChanged;
				m_settingsManager.SettingsChanged -= OnSettingsChanged;

				m_scheduleManager.DatabasePolled -= OnScheduleMgrDatabasePolled;

				m_scheduleManager.Stop();
				m_garbageTaskList.Stop();

				m_wmiService.DatabaseList.Clear();
				m_wmiService.QueuedTaskList.Clear();
				// With the dictionary empty, a later OnGarbageCollectTasks or
				// OnQueuedTaskCompleted call finds no entry and does nothing.
				m_queuedTaskDictionary.Clear();

				m_garbageTaskList.Stop();

                try
                {
                    Instrumentation.Revoke(m_wmiService);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Cannot revoke from WMI: "+ex);
                }
			}
			catch (ServiceException ex)
			{
				Logger.LogDebug(ex);
			}
			catch (Exception ex)
			{
				Logger.LogDebug(ex);
			}
		}
		#endregion

		#region Event Handlers
		/// <summary> Logs that the license is invalid and stops the service. </summary>
		private void OnLicenseExpired()
		{
			EventLog.WriteEntry(ErrorMessages.ErrSchedulerShutdownInvalidLicense, EventLogEntryType.Error);
			Logger.LogInfo(ErrorMessages.ErrSchedulerShutdownInvalidLicense);
			Stop();
		}

		private void OnGarbageCollectTasks(object sender, ItemStaleEventArgs<TaskBase> e)
		{
			lock (syncObject)
			{
				// Checked because StopService can clear the dictionary before the timer fires. If
				// TimerList.Start fires an item that is already due from inside
				// OnQueuedTaskCompleted, this lock is entered again on the same thread, which
				// Monitor allows.
				if (m_queuedTaskDictionary.ContainsKey(e.StaleItem))
				{
					e.StaleItem.StatusChanged -= OnQueuedTaskStatusChanged;
					m_wmiService.QueuedTaskList.Remove(m_queuedTaskDictionary[e.StaleItem]);
					m_queuedTaskDictionary.Remove(e.StaleItem);

					try
					{
						// Fired after the removal, so the WMI queued-task list no longer holds the
						// task when observers are notified.
						Instrumentation.Fire(new Telnovex_TaskStatusChanged());
					}
					catch (Exception ex)
					{
						Logger.LogError("Cannot fire from WMI: "+ex);
					}
				}
			}
		}

		/// <summary>
		/// Handles both DatabasesChanged and SettingsChanged. DatabasePolled is detached while the
		/// configuration is reloaded, errors are reset and the database is polled, so a poll during
		/// the reload does not reach OnScheduleMgrDatabasePolled. FireSettingsUpdated then reports
		/// the new settings, and only after that is the handler attached again.
		/// </summary>
		private void OnSettingsChanged(object sender, EventArgs e)
		{
			try
			{
				m_scheduleManager.DatabasePolled -= OnScheduleMgrDatabasePolled;

				m_settingsManager.LoadConfiguration();
				ResetConfiguration(m_settingsManager);

				m_scheduleManager.ResetErrors();
				m_scheduleManager.PollDatabase();

				m_wmiService.FireSettingsUpdated();

				m_scheduleManager.DatabasePolled += OnScheduleMgrDatabasePolled;
			}
			catch (ServiceException ex)
			{
				Logger.LogDebug(ex);
			}
			catch (Exception ex)
			{
				Logger.LogDebug(ex);
			}
		}
		#endregion 

		#region Configuration

		private void LoadConfiguration()
		{
			m_settingsManager.LoadConfiguration();
			ResetConfiguration(m_settingsManager);
		}

		/// <summary>
		/// Copies the polling interval and rebuilds the WMI database list from scratch: clearing it
		/// first makes removed databases disappear, and each IDatabaseInfo becomes one
		/// Telnovex_Database. For example, three configured databases always give a list of three,
		/// whatever the list held before.
		/// </summary>
		private void ResetConfiguration(SettingsManager settingsManager)
		{
			m_scheduleManager.PollingInterval = settingsManager.PollingInterval;
			m_wmiService.DatabaseList.Clear();
			foreach (IDatabaseInfo info in settingsManager.Databases)
			{
				m_wmiService.DatabaseList.Add(new Telnovex_Database(info));
			}
		}

		/// <summary>
		/// Turns each DatabasePolled event from the schedule manager into a WMI schedule-updated
		/// notification.
		/// </summary>
		private void OnScheduleMgrDatabasePolled(object sender, EventArgs e)
		{
			m_wmiService.FireScheduleUpdated();
		}
		#endregion

		#region Remoting
		private void SetupRemoting()
		{
			// Base our service on the IPC protocol. That's local only
			Hashtable tableProperties = new Hashtable();
			tableProperties["name"] = "ipc";
			tableProperties["portName"] = "SchedulerService";
			tableProperties["exclusiveAddressUse"] = false;

			SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            // Construct a security descriptor and grant a world access rule
			DiscretionaryAcl dacl = new DiscretionaryAcl(false, false, 1);
			dacl.AddAccess(AccessControlType.Allow, sid, -1, InheritanceFlags.None, PropagationFlags.None);
			CommonSecurityDescriptor securityDescriptor = new CommonSecurityDescriptor(false, false, ControlFlags.OwnerDefaulted | ControlFlags.GroupDefaulted | ControlFlags.DiscretionaryAclPresent, null, null, null, dacl);

            // Type.GetType("Mono.Runtime") returns null outside Mono. Only then is the channel
            // built with the security descriptor and registered with ensureSecurity true; under
            // Mono the channel gets neither.
            if (Type.GetType("Mono.Runtime") == null)
            {
                RegisterSecuredChannel(tableProperties, securityDescriptor);
            }
            else
            {
                // Mono: no IPC channel constructor takes a DACL, and its IPC channel (a Unix socket) can't be secured
                m_remotingChannel = new IpcServerChannel(tableProperties, null);
                ChannelServices.RegisterChannel(m_remotingChannel, false);
            }

			// Publishes the single controller instance that every client shares; TeardownRemoting
			// disconnects it before it unregisters the channel.
			RemotingServices.Marshal(m_remoteSchedulerController, "Controller");
		}

		// A method of its own: Mono, which lacks this constructor, fails the method that calls it when compiling it.
		private void RegisterSecuredChannel(Hashtable tableProperties, CommonSecurityDescriptor securityDescriptor)
		{
            // IPC server channel with desired security DACL 
            m_remotingChannel = new IpcServerChannel(tableProperties, null, securityDescriptor);

			ChannelServices.RegisterChannel(m_remotingChannel,true);
		}

		private void TeardownRemoting()
		{
			RemotingServices.Disconnect(m_remoteSchedulerController);
			ChannelServices.UnregisterChannel(m_remotingChannel);
		}

		/// <summary>
		/// Remote controller object. Note : This object does not generate a "distributed garbage collector"
		/// event when it is recycled due to the InitializeLifetimeService() call that returns null
		/// </summary>
		private class RemoteSchedulerController : MarshalByRefObject , ISchedulerController
		{
			private ScheduleService m_outer;

			public RemoteSchedulerController(ScheduleService outer)
			{
				m_outer = outer;
			}

			/// <summary>
			/// Both RunNow overloads pass the call to the schedule manager and replace any failure
			/// with RemoteSchedulerControllerException, so the remote caller gets none of the
			/// original exception's details.
			/// </summary>
			public void RunNow(string connectionString, ScheduleTimeID scheduleTimeID)
			{
				try
				{
					m_outer.m_scheduleManager.RunNow(connectionString, scheduleTimeID);
				}
				catch (Exception)
				{
					throw new RemoteSchedulerControllerException();
				}
			}

			public void RunNow(string connectionString, ScheduleTaskID scheduleTaskID)
			{
				try
				{
					m_outer.m_scheduleManager.RunNow(connectionString, scheduleTaskID);
				}
				catch (Exception)
				{
					throw new RemoteSchedulerControllerException();
				}
			}

			/// <summary>
			/// A null lease means the remoting lease never expires, so the controller stays
			/// connected until TeardownRemoting disconnects it.
			/// </summary>
			public override object InitializeLifetimeService()
			{
				return null;
			}
		}
		#endregion 

		#region IScheduleService Members

		public void LogEvent(string message , EventLogEntryType eventLogEntryType)
		{
		}

        TimeSpan IScheduleService.PollingInterval
        {
            get { return m_settingsManager.PollingInterval; }
        }

        PrintSettings IScheduleService.PrintSettings
        {
            get { return m_settingsManager.PrintSettings; }
        }

        WmiProviderList<Telnovex_Database> IScheduleService.Databases
		{
            get { return m_wmiService.DatabaseList; }
		}

        /// <summary>
        /// Publish a task to wmi so that it can be observed by a remote
        /// application.
        /// </summary>
        void IScheduleService.PublishQueuedTask(TaskBase newTask)
		{
			// If the task is already in the dictionary, Add throws; the outer catch logs the task
			// name and rethrows. Both task event handlers are attached inside the lock, before the
			// WMI entry appears in QueuedTaskList.
			try
			{
				lock (syncObject)
				{
					Telnovex_QueuedTask queuedTask = new Telnovex_QueuedTask(newTask);

					m_queuedTaskDictionary.Add(newTask, queuedTask);
					newTask.StatusChanged += OnQueuedTaskStatusChanged;
					newTask.TaskCompleted += OnQueuedTaskCompleted;
                    m_wmiService.QueuedTaskList.Add(queuedTask);
				}

				try
				{
					// Fired outside the lock; a WMI failure is only logged and does not undo the
					// publication.
					Instrumentation.Fire(new Telnovex_TaskQueued());
				}
				catch (Exception ex)
				{
					Logger.LogError("Cannot fire from WMI: "+ex);
				}
			}
			catch (Exception ex)
			{
                Logger.LogError("Cannot PublishQueuedTask: Name=" + newTask.Name);
                Logger.LogError(ex);
				throw;
			}
		}

        bool IScheduleService.IsQueuedTaskPublished(TaskBase task)
		{
			return m_queuedTaskDictionary.ContainsKey(task);
		}

        void IScheduleService.FireScheduleUpdated()
		{
                m_wmiService.FireScheduleUpdated();
		}

		#endregion

		#region Task event handlers
		/// <summary>
		/// An Executing status is reported as a TaskStarted WMI event and any other status as
		/// TaskStatusChanged. WMI failures are logged here so that they do not reach the task that
		/// raised the event.
		/// </summary>
		private void OnQueuedTaskStatusChanged(object sender, ExecutionStatusChangedEventArgs e)
		{
			try
			{
				if (e.Status == ExecutionStatus.Executing)
				{
					Instrumentation.Fire(new Telnovex_TaskStarted());
				}
				else
				{
					Instrumentation.Fire(new Telnovex_TaskStatusChanged());
				}
			}
			catch (Exception ex)
			{
				Logger.LogError("Cannot fire from WMI: "+ex);
			}
		}

		private void OnQueuedTaskCompleted(object sender, EventArgs e)
		{
			TaskBase task = (sender as TaskBase);

			lock (syncObject)
			{
				if (m_queuedTaskDictionary.ContainsKey(task))
				{
					// TimerList accepts additions only while its timer is stopped, so the timer is
					// stopped, the task is added with an expiry one minute from now, and Start
					// re-arms the timer for the earliest expiry. For example, a task that
					// completes at 12:00:00 is removed by OnGarbageCollectTasks at about 12:01:00.
					// Tasks that are not in the dictionary are ignored.
					m_garbageTaskList.Stop();
					m_garbageTaskList.Add(DateTime.Now + m_executedTaskRemovalDelay, task);
					m_garbageTaskList.Start();
				}
			}
		}
		#endregion
    }
}
