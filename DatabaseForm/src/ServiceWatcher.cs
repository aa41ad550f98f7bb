/*
 * Watches one Windows service by name and raises OnServiceStart or OnServiceStop when it reaches
 * the running or stopped state. On Windows NT 5.1.2600 or later it subscribes to WMI service
 * status events; otherwise it polls the ServiceController every 15 seconds with a one-shot timer
 * that re-arms itself after each check. Handlers run on a WMI or timer thread rather than the
 * thread that created the watcher. Dispose releases the WMI watcher, controller and timer once.
 */
using System;
using System.ServiceProcess;
using System.Management;
using System.Timers;

namespace DatabaseForm
{
	public class ServiceWatcher : IDisposable
	{
		private ServiceController m_serviceController;
		private TimeSpan m_pollingInterval = new TimeSpan( 0, 0, 15 );  // 15 seconds
		private ManagementEventWatcher m_managementEventWatcher;
        private System.Timers.Timer m_serviceWatcherTimer;
        /// <summary>
        /// Last state reported by the polling path; it starts false, so a service that is already
        /// running fires OnServiceStart on the first poll, while one that is already stopped fires
        /// nothing.
        /// </summary>
        private bool m_isServiceRunningMode;
		private bool m_disposed;
		
		public event System.EventHandler OnServiceStart;
		public event System.EventHandler OnServiceStop;

		public ServiceWatcher( string serviceName )
		{
			Init( serviceName );
		}

		~ServiceWatcher()
		{
			Dispose();
		}

		public void Dispose()
		{
			// Prevents a second release when Dispose is called explicitly and the finalizer runs
			// later.
			if ( m_disposed ) return;
			m_disposed = true;
			if ( m_managementEventWatcher != null ) m_managementEventWatcher.Dispose();
			if ( m_serviceController != null ) m_serviceController.Dispose();
			if ( m_serviceWatcherTimer != null ) m_serviceWatcherTimer.Dispose();
		}

		public string ServiceName
		{
			get { return m_serviceController.ServiceName; }
			set { m_serviceController.ServiceName = value; }
		}

		public ServiceController Controller
		{
			get { return m_serviceController; }
		}

		private void Init( string serviceName )
		{
			m_serviceController = new ServiceController( serviceName );

			System.Version minVersion = new Version( 5, 1, 2600 ); // XP 
			// Windows 5.1.2600 and later use WMI service events. Older systems, and systems
			// without WMI (Mono on Linux), poll.
			if ( System.Environment.OSVersion.Platform == PlatformID.Win32NT &&
				 System.Environment.OSVersion.Version >= minVersion )
			{	
				// OS supports ManagementEventWatcher
				string query = string.Format( 
					"SELECT * FROM MSFT_NetServiceStatusSuccess WHERE Service=\"{0}\"",
					m_serviceController.ServiceName.Replace( "\\", "\\\\" ).Replace( "\"", "\\\"" )
					);

				// The name is escaped above to fit inside the quoted WQL literal, for example a\b
				// becomes a\\b and each " becomes \".
				WqlEventQuery wqlEventQuery = new WqlEventQuery( query );
				m_managementEventWatcher = new ManagementEventWatcher( wqlEventQuery );
				m_managementEventWatcher.EventArrived += new EventArrivedEventHandler( OnManagementEventArrived );
				m_managementEventWatcher.Start();
			}
			else
			{
				// OS doesn't support ManagementEventWatcher
				m_serviceWatcherTimer = new System.Timers.Timer();
				// One-shot timer: CheckServiceState restarts it at the end, so a slow check never
				// overlaps the next tick.
				m_serviceWatcherTimer.AutoReset = false;
                m_serviceWatcherTimer.Interval = m_pollingInterval.TotalMilliseconds;
				m_serviceWatcherTimer.Elapsed += new ElapsedEventHandler( OnServiceWatcherTimerElapsed );
				m_serviceWatcherTimer.Start();
			}
		}

		private void FireServiceStart()
		{
			if ( OnServiceStart != null ) 
				OnServiceStart( this, System.EventArgs.Empty );
		}

		private void FireServiceStop()
		{
			if ( OnServiceStop != null )
				OnServiceStop( this, System.EventArgs.Empty );
		}
		
		private void OnManagementEventArrived( object sender, EventArrivedEventArgs e )
		{
			// Refreshed so that readers of Controller see the new status.
			m_serviceController.Refresh();

			// Control values other than "running" and "stopped" raise no event.
			string stateString = e.NewEvent[ "Control" ] as string;
			if ( stateString.Equals( "running" ) )
			{ 
				FireServiceStart();
			}
			else if ( stateString.Equals( "stopped" ) )
			{
				FireServiceStop();
			}
		}

		private void OnServiceWatcherTimerElapsed( object sender, ElapsedEventArgs e )
		{
			CheckServiceState();
		}

		private void CheckServiceState()
		{
			// Status keeps a cached value until Refresh is called.
			m_serviceController.Refresh();

			// test for state inconsistency
			if (
				( m_isServiceRunningMode && m_serviceController.Status != ServiceControllerStatus.Running )
				||
				( !m_isServiceRunningMode && m_serviceController.Status != ServiceControllerStatus.Stopped )
				)
			{
				// check current state
				if ( m_serviceController.Status == ServiceControllerStatus.Running ) 
				{		
					// Pending states such as StartPending match neither branch, leave the mode
					// unchanged and are checked again on the next poll.
					m_isServiceRunningMode = true;
					FireServiceStart();
				}
				else if ( m_serviceController.Status == ServiceControllerStatus.Stopped )
				{
					m_isServiceRunningMode = false;
					FireServiceStop();
				}
			}

			// Re-arms the one-shot timer for the next poll.
			m_serviceWatcherTimer.Start();
		}

	}
}
