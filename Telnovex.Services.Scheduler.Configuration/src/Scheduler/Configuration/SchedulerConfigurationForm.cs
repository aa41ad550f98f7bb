/*
 * Edits a settings model through a dialog with several parts. Text boxes and a check box are
 * data-bound to the model. A list box is kept in step with the model's database list. Start and
 * stop buttons drive the scheduler service through the watcher's Controller. The chosen printer is
 * stored as global handles. The start and stop buttons are first set from the controller's status,
 * then updated by watcher events marshalled onto the UI thread. OK and Apply call
 * SaveConfiguration, and closing the form disposes the watcher.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.ServiceProcess;

using Utility;

using DatabaseForm;
using LorsaNor;

namespace Telnovex.Services.Scheduler.Configuration
{
    /// <summary>
    /// The main configuration form for interacting with the TelnoVex Services Configurations. 
    /// </summary>
    public partial class SchedulerConfigurationForm : Form
    {
        /// <summary>
        /// Shared by the bindings, the database list and the printer settings; the form holds it
        /// for its whole lifetime.
        /// </summary>
        private SettingsManager m_model;

        /// <summary>
        /// Created in Init and disposed in the FormClosed handler, so its events stop once the form
        /// is gone.
        /// </summary>
        private ServiceWatcher m_serviceWatcher;

        /// <summary>
        /// Creates and initializes a new SchedulerConfigurationForm.
        /// </summary>
        /// <param name="settingsManager">a SchedulerConfigurationManager to model the window </param>
        public SchedulerConfigurationForm(SettingsManager settingsManager)
        {
            // The model is stored before Init runs, because Init binds controls to it.
            m_model = settingsManager;
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            m_serviceWatcher = new ServiceWatcher("TelnoVex Schedule Service");

            // OnValidation pushes typed text into the model only when the control validates, such
            // as on leaving it. Formatting is enabled, so text is converted to the property's
            // type.
            taskRemovalTimeTextBox.DataBindings.Add("Text", m_model, "TaskRemovalTime", 
                true, DataSourceUpdateMode.OnValidation);
            pollingIntervalTextBox.DataBindings.Add("Text", m_model, "PollingInterval", 
                true, DataSourceUpdateMode.OnValidation);
            serviceStartupCheckBox.DataBindings.Add("Checked", m_model, "StartOnBoot", 
                false, DataSourceUpdateMode.OnValidation);
            taskExecutionTimeoutTextBox.DataBindings.Add("Text", m_model, "TaskExecutionTimeout",
                true, DataSourceUpdateMode.OnValidation);

            // Start is enabled only from Stopped and stop only from Running. A pending state such
            // as StartPending disables both until a watcher event arrives.
            if (m_serviceWatcher.Controller.Status != ServiceControllerStatus.Stopped)
            {
                startServiceButton.Enabled = false;
            }
            
            if (m_serviceWatcher.Controller.Status != ServiceControllerStatus.Running)
            {
                stopServiceButton.Enabled = false;
            }

            // These handlers are attached after the initial status check, so a change before this
            // point shows only when the next event arrives.
            m_serviceWatcher.OnServiceStart += new EventHandler(OnServiceStartEvent);
            m_serviceWatcher.OnServiceStop += new EventHandler(OnServiceStopEvent);
        }

        #region event handlers

        private void OnBindingComplete(object sender, BindingCompleteEventArgs e)
        {
        }
        
        private void OnServiceStopEvent(object o, EventArgs args)
        {
            // Watcher events may be raised off the UI thread; Invoke runs the update on the thread
            // that owns the buttons.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnServiceStop));
                return;
            }
            
            OnServiceStop();
        }
        
        private void OnServiceStop()
        {
            startServiceButton.Enabled = true;
            stopServiceButton.Enabled = false;
        }
    
        private void OnServiceStartEvent(object o, EventArgs args)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnServiceStart));
                return;
            }

            OnServiceStart();
        }
        
        private void OnServiceStart()
        {
            stopServiceButton.Enabled = true;
            startServiceButton.Enabled = false;
        }
        
        /// <summary>
        /// The OK button's DialogResult closes the form after this save. Cancel has no click
        /// handler, so it never calls SaveConfiguration.
        /// </summary>
        private void OnOkButtonClick(object sender, EventArgs e)
        {
            m_model.SaveConfiguration();
        }
    
        private void OnApplyButtonClick(object sender, EventArgs e)
        {
            m_model.SaveConfiguration();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate suppress redraws while items are added. The list keeps the
            // model's order, and the remove handler relies on that order.
            databasesListBox.BeginUpdate();
            if (m_model != null && m_model.Databases != null)
            {
                foreach (IDatabaseInfo db in m_model.Databases)
                {
                    databasesListBox.Items.Add(db.Name);
                }
            }
            databasesListBox.EndUpdate();
        }

        private void OnRemoveButtonClick(object sender, EventArgs e)
        {
            // The list-box position is used as an index into m_model.Databases, which assumes both
            // lists are in the same order.
            int index = databasesListBox.SelectedIndex;
            m_model.RemoveDatabase(m_model.Databases[index]);
            databasesListBox.Items.Remove(databasesListBox.SelectedItem);
        }

        private void OnDatabaseListBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // A SelectedIndex of -1 means no selection, and remove is enabled only while an item
            // is selected.
            if ((sender as ListBox).SelectedIndex > -1)
			{
				// An item is selected.
				removeDatabaseButton.Enabled = true;
			}
			else
			{
				// No item is selected.
				removeDatabaseButton.Enabled = false;
			}	
        }
	
        private void OnAddDatabaseButtonClick(object sender, EventArgs eventArgs)
        {
            DatabaseConfig loadConfig = null;
            
            // Retrieve the Database load settings from the registry
            try
            {
                // If the registry read throws, loadConfig stays null and the dialog below is still
                // shown with it.
                loadConfig = new DatabaseConfig(true); 
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString(), "Unable to access Registry.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            DatabaseFormDialog loadDialog = new DatabaseFormDialog(loadConfig, OpenDatabaseForm.ENUM_DB_VERSION_SUPPORT.SUPPORTED_VERSION);
            if (loadDialog.ShowDialog(this) == DialogResult.OK && loadDialog.SelectedDatabase != null)
            {
                IDatabaseInfo info = loadDialog.SelectedDatabase;
                // File databases are added without credentials. Any other kind is added with the
                // user name and password typed in the dialog.
                if (info.IsFileDatabase)
                    m_model.AddDatabase(info);
                else
                    m_model.AddDatabase(info, loadDialog.UserName, loadDialog.Password);
                databasesListBox.Items.Add(info.Name);
            }
        }

        private void OnStartServiceButtonClick(object sender, EventArgs e)
        {
            // The buttons are switched before the service is asked to start, so the UI changes
            // even when Start is skipped.
            startServiceButton.Enabled = false;
            stopServiceButton.Enabled = true;
            // ServiceController caches Status until Refresh, so without this call the check would
            // read a stale value.
            m_serviceWatcher.Controller.Refresh();
            if (m_serviceWatcher.Controller.Status == ServiceControllerStatus.Stopped)
            {
                m_serviceWatcher.Controller.Start();
            }
        }
    
        private void OnStopServiceButtonClick(object sender, EventArgs e)
        {
            stopServiceButton.Enabled = false;
            startServiceButton.Enabled = true;
            m_serviceWatcher.Controller.Refresh();
            // Stop is skipped when the service is Stopped, StopPending or StartPending. For
            // example, Running or Paused leads to Stop.
            if (m_serviceWatcher.Controller.Status != ServiceControllerStatus.Stopped
                && m_serviceWatcher.Controller.Status != ServiceControllerStatus.StopPending
                && m_serviceWatcher.Controller.Status != ServiceControllerStatus.StartPending)
            {
                m_serviceWatcher.Controller.Stop();
            }
        }

        private void OnConfigurePrinterClick(object sender, EventArgs e)
        {
            // This local dialog is used in place of the designer's printDialog field.
            PrintDialog printDialog = new PrintDialog();
            printDialog.AllowSomePages = true;
            printDialog.ShowHelp = true;
            printDialog.Document = new PrintDocument();
            printDialog.PrinterSettings = new PrinterSettings();

            if ((m_model.PrintSettings.DevNames != null) && (!m_model.PrintSettings.DevNames.IsInvalid))
            {
                try
                {
                    if ((m_model.PrintSettings.DevNames != null) && (!m_model.PrintSettings.DevNames.IsInvalid))
                    {
                        // The saved DEVNAMES and DEVMODE handles preselect the printer. If
                        // applying them throws, fresh default settings replace any partial state.
                        printDialog.PrinterSettings.SetHdevnames(m_model.PrintSettings.DevNames.Handle);
                        printDialog.PrinterSettings.SetHdevmode(m_model.PrintSettings.DevMode.Handle);
                    }
                }
                catch
                {
                    printDialog.PrinterSettings = new PrinterSettings();
                }
            }

            //show the print page
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                // GetHdevnames and GetHdevmode allocate new global memory blocks. These are
                // wrapped in SafeGlobalHandle so the model owns them.
                m_model.PrintSettings.DevNames = new SafeGlobalHandle(printDialog.PrinterSettings.GetHdevnames());
                m_model.PrintSettings.DevMode = new SafeGlobalHandle(printDialog.PrinterSettings.GetHdevmode());
            }

        }
        #endregion

        private void OnServiceStartTypeChanged(object sender, EventArgs e)
        {
        }

        private void SchedulerConfigurationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_serviceWatcher.Dispose();
        }
    }
}
