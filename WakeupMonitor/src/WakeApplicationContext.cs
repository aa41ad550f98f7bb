/*
 * Runs a tray-icon application around a Windows service: a notify icon's context menu opens the
 * main form, opens the scheduler configuration dialog, starts or stops the service, and exits. A
 * ServiceController bound to the service name is refreshed before each status read, so menu
 * enabling and IsServiceRunning reflect the service's current state. The main form is created on
 * demand, given this object as its model, and dropped when closed so the next request builds a new
 * one. ServiceStarted and ServiceStopped move onto the menu strip's UI thread, update the menu
 * items, and raise the matching interface events.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.ServiceProcess;
using System.Windows.Forms;
using Telnovex.Services.Scheduler.Configuration;

namespace WakeupMonitor
{
	class WakeApplicationContext : ApplicationContext, IWakeupMonitorModel
	{
		/// <summary>
		/// If no service with this name is installed, reading the controller's Status throws
		/// InvalidOperationException, which InitComponents and the menu-opening handler catch by
		/// disabling both service items.
		/// </summary>
		private const string m_serviceName = "TelnoVex Schedule Service";

		private MainForm m_mainForm;
		private NotifyIcon m_wakeNotifyIcon;
		private ContextMenuStrip m_wakeMenuStrip;
		private ToolStripMenuItem m_startServiceMenuItem;
		private ToolStripMenuItem m_stopServiceMenuItem;
		
		private ServiceController m_serviceController;
		private WqlEventQuery m_wmiQuery;
		private ManagementEventWatcher m_managementEventWatcher;

		/// <summary>
		/// Cached so ServiceStarted and ServiceStopped can pass themselves to Invoke when called
		/// off the UI thread.
		/// </summary>
		private MethodInvoker m_serviceStartedDelegate;
		private MethodInvoker m_serviceStoppedDelegate;
		/// <summary>
		/// Backing delegates for the explicit interface events; they stay null until a handler is
		/// added, hence the null checks before invoking.
		/// </summary>
		private NoArgEvent m_serviceStoppedEventDelegate;
		private NoArgEvent m_serviceStartedEventDelegate;

		private bool m_isServiceRunningMode;

		public WakeApplicationContext()
		{
			
			try
			{
				m_serviceStartedDelegate = ServiceStarted;
				m_serviceStoppedDelegate = ServiceStopped;
				Application.ApplicationExit += OnApplicationExit;
				InitComponents();
			}
			
			catch (Exception e)
			{
				Utility.Logger.LogError(e);
				// Any setup failure is logged and replaced by InitializationException, so the
				// caller sees one exception type while the original survives only in the log.
				throw new InitializationException();
			}
		}

		

		/// <summary>
		/// Show the main form.
		/// </summary>
		public void ShowUI()
		{
			try
			{
				// True on the first request and again after OnFormClosed clears the field.
				if (null == m_mainForm)
				{
					m_mainForm = new MainForm();
					m_mainForm.Model = this;
					// OnFormClosed nulls the field, so a closed form is never shown again.
					m_mainForm.Closed += OnFormClosed;
				}

				if (!m_mainForm.Visible)
					m_mainForm.Show();
				else
				{
					try
					{
						if (null == m_mainForm)
						{
							m_mainForm = new MainForm();
							m_mainForm.Model = this;
							m_mainForm.Closed += OnFormClosed;
						}

						if (!m_mainForm.Visible)
							m_mainForm.Show();
						else
						{
							// An already visible form is raised instead of opening a second one.
							m_mainForm.BringToFront();
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(Properties.Resources.CouldNotShowMainFormUnexpected);
						Utility.Logger.LogError("Error creating main form.");
						Utility.Logger.LogDebug(ex);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(Properties.Resources.CouldNotShowMainFormUnexpected);
				Utility.Logger.LogError("Error creating main form because of the following reason:\n" + ex.Message);
				Utility.Logger.LogDebug(ex);
			}

			
		}
		
		/// <summary>
		/// Runs on every menu open; Refresh discards the controller's cached Status. Running
		/// enables only Stop, and any other state, such as StartPending, enables only Start.
		/// </summary>
		private void OnWakeMenuStripOpening(object sender, CancelEventArgs e)
		{
			try
			{
				m_serviceController.Refresh();
				if (m_serviceController.Status == ServiceControllerStatus.Running)
				{
					m_startServiceMenuItem.Enabled = false;
					m_stopServiceMenuItem.Enabled = true;
				}
				else
				{
					m_startServiceMenuItem.Enabled = true;
					m_stopServiceMenuItem.Enabled = false;
				}
			}
			catch (InvalidOperationException)
			{
				// Reached when the service is not installed, so neither action is offered.
				m_startServiceMenuItem.Enabled = false;
				m_stopServiceMenuItem.Enabled = false;
			}

		}
		private void InitComponents()
		{
			try
			{
				m_serviceController = new ServiceController(m_serviceName);
				m_wakeMenuStrip = new ContextMenuStrip();
				ToolStripMenuItem openMainFormMenuItem = new ToolStripMenuItem("Open Wakeup Monitor");
				openMainFormMenuItem.Click += OnOpenWakeupMonitorMenuItemClick;
				m_wakeMenuStrip.Items.Add(openMainFormMenuItem);

				ToolStripMenuItem configureSchedulerMenuItem = new ToolStripMenuItem("Configure Scheduler Service");
				configureSchedulerMenuItem.Click += OnConfigureSchedulerMenuItemClick;
				m_wakeMenuStrip.Items.Add(configureSchedulerMenuItem);

				m_wakeMenuStrip.Items.Add(new ToolStripSeparator());

               
				m_startServiceMenuItem = new ToolStripMenuItem("Start Scheduler Service");
				m_startServiceMenuItem.Click += OnStartServiceMenuItemClick;
				m_wakeMenuStrip.Items.Add(m_startServiceMenuItem);

				m_stopServiceMenuItem = new ToolStripMenuItem("Stop Scheduler Service");
				m_stopServiceMenuItem.Click += OnStopServiceMenuItemClick;
				m_wakeMenuStrip.Items.Add(m_stopServiceMenuItem);

				m_wakeMenuStrip.Items.Add(new ToolStripSeparator());
				// Add the Exit option to the menu.
				ToolStripMenuItem exitMenuItem = new ToolStripMenuItem("Exit Wakeup Monitor");
				exitMenuItem.Click += OnExitMenuItemClick;
				m_wakeMenuStrip.Items.Add(exitMenuItem);

				m_wakeMenuStrip.Opening += OnWakeMenuStripOpening;

				m_wakeNotifyIcon = new NotifyIcon();
				m_wakeNotifyIcon.DoubleClick += OnWakeNotifyIconDoubleClick;
				m_wakeNotifyIcon.ContextMenuStrip = m_wakeMenuStrip;
				m_wakeNotifyIcon.Text = "Wakeup Monitor";
				m_wakeNotifyIcon.Icon = Properties.Resources.AlarmClk;
				// The icon is made visible before the status checks, so it appears even when the
				// service is missing.
				m_wakeNotifyIcon.Visible = true;

				// The two checks are independent: Stop stays enabled only when Running, Start only
				// when Stopped. For example, StartPending disables both until the next menu open.
				m_serviceController.Refresh();
				if (m_serviceController.Status != ServiceControllerStatus.Running)
				{
					m_stopServiceMenuItem.Enabled = false;
				}

				m_serviceController.Refresh();
				if (m_serviceController.Status != ServiceControllerStatus.Stopped)
				{
					m_startServiceMenuItem.Enabled = false;
				}
			}
			catch (InvalidOperationException e)
			{
				Utility.Logger.LogError("VelneRio is not installed: " + e);
				m_stopServiceMenuItem.Enabled = false;
				m_startServiceMenuItem.Enabled = false;

			}
		}

		protected void ServiceStopped()
		{
			// Calls may come from a worker thread; Invoke reruns this method on the menu strip's
			// thread, and the return keeps the body from running twice.
			if (m_wakeMenuStrip.InvokeRequired)
			{
				m_wakeMenuStrip.Invoke(m_serviceStoppedDelegate);
				return;
			}

			m_stopServiceMenuItem.Enabled = false;
			m_startServiceMenuItem.Enabled = true;
			m_isServiceRunningMode = false;
			if (null != m_serviceStoppedEventDelegate)
				m_serviceStoppedEventDelegate();
		}

		protected void ServiceStarted()
		{
			if (m_wakeMenuStrip.InvokeRequired)
			{
				m_wakeMenuStrip.Invoke(m_serviceStartedDelegate);
				return;
			}

			m_stopServiceMenuItem.Enabled = true;
			m_startServiceMenuItem.Enabled = false;
			m_isServiceRunningMode = true;
			if (null != m_serviceStartedEventDelegate)
				m_serviceStartedEventDelegate();

		}

		void OnWakeNotifyIconDoubleClick(object sender, EventArgs e)
		{
			ShowUI();
		}

		void OnExitMenuItemClick(object sender, EventArgs e)
		{
			if (null != m_mainForm)
			{
				// Close raises Closed, so OnFormClosed shuts the form down before ExitThread ends
				// this context's message loop.
				m_mainForm.Close();
				m_mainForm = null;
			}

			ExitThread();
		}

		void OnOpenWakeupMonitorMenuItemClick(Object sender, EventArgs e)
		{
			ShowUI();
		}

		void OnConfigureSchedulerMenuItemClick(Object sender, EventArgs e)
		{
			try
			{
				Configuration.ShowConfigurationDialog();
			}
			catch (Exception ex)
			{
				// Any error from the dialog is reported in a message box, with its message shown
				// under the initialization error title.
				MessageBox.Show(ex.Message, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		private void OnStopServiceMenuItemClick(Object sender, EventArgs e)
		{
			StopService();
		}

		private void OnStartServiceMenuItemClick(Object sender, EventArgs e)
		{
			StartService();
		}

		void OnApplicationExit(Object sender, EventArgs e)
		{
			if (null != m_mainForm)
			{
				m_mainForm.Shutdown();
				m_mainForm = null;
			}

			// Hides the icon so it does not linger in the tray after the process ends.
			m_wakeNotifyIcon.Visible = false;
		}

		void OnFormClosed(Object sender, EventArgs e)
		{
			if (null != m_mainForm)
			{
				m_mainForm.Shutdown();
				m_mainForm = null;
			}
		}

		#region IWakeupMonitorModel Members

		/// <summary>
		/// Refreshes on every read; the Status read is not guarded here, so a missing service
		/// throws InvalidOperationException to the caller.
		/// </summary>
		public bool IsServiceRunning
		{
			get
			{
				m_serviceController.Refresh();
				return m_serviceController.Status == ServiceControllerStatus.Running;
			}
		}

		/// <summary>
		/// Acts only when the status is Stopped, and any other state returns silently. Start
		/// returns without waiting for Running; state changes reach the menu through ServiceStarted
		/// or the next menu open.
		/// </summary>
		public void StartService()
		{
			m_serviceController.Refresh();
			if (m_serviceController.Status == ServiceControllerStatus.Stopped)
			{
				try
				{
					m_serviceController.Start();
					m_serviceController.Refresh();
				}
				catch (InvalidOperationException e)
				{
					// InvalidOperationException is logged in full, while other exceptions log only
					// their message.
					MessageBox.Show(Properties.Resources.CouldNotStartService);
					Utility.Logger.LogError(e);
				}
			    catch (Exception e)
			    {
			        MessageBox.Show(Properties.Resources.CouldNotStartService);
			        Utility.Logger.LogError(e.Message);
			    }
			}
		}

		/// <summary>
		/// Mirrors StartService but acts only when Running, and shows the exception's own message
		/// rather than a resource string.
		/// </summary>
		public void StopService()
		{
			m_serviceController.Refresh();
			if (m_serviceController.Status == ServiceControllerStatus.Running)
			{
				try
				{
					m_serviceController.Stop();
					m_serviceController.Refresh();
				}
				catch (InvalidOperationException e)
				{
					MessageBox.Show(e.Message);
					Utility.Logger.LogError(e);
				}
			    catch (Exception e)
			    {
			        MessageBox.Show(e.Message);
			        Utility.Logger.LogError(e.Message);
			    }
			}
		}

		#endregion

		#region IWakeupMonitorModel Members

		/// <summary>
		/// Explicit implementation, reachable only through IWakeupMonitorModel; handlers are
		/// combined into the delegate that ServiceStopped invokes.
		/// </summary>
		event NoArgEvent IWakeupMonitorModel.ServiceStopped
		{
			add { m_serviceStoppedEventDelegate += value; }
			remove { m_serviceStoppedEventDelegate -= value; }
		}

		event NoArgEvent IWakeupMonitorModel.ServiceStarted
		{
			add { m_serviceStartedEventDelegate += value; }
			remove { m_serviceStartedEventDelegate -= value; }
		}

		#endregion
	}
}
