/*
 * Shows a desktop window that monitors a scheduler service through WMI. It displays a tree of the
 * service's databases, the scheduled times of the selected database or of all of them, and the
 * queue of tasks, with buttons to start, stop and configure the service. Data comes from WMI
 * queries wrapped by the ROOT.ELNONO types. Six event watchers started in the constructor call the
 * refresh methods whenever the service reports schedule, settings or task changes, and those
 * callbacks run off the UI thread, so every refresh method first re-invokes itself on the UI
 * thread. Start and stop notifications come from the assigned model, which must be set before the
 * form is shown, and Shutdown, run when the form closes, detaches from the model and releases the
 * watchers.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using System.Runtime.InteropServices;

using ROOT.ELNONO;

namespace WakeupMonitor
{
    /// <summary>
    /// Main form for the wakeup monitor.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        #region Private Members

        /// <summary>
        /// Designer container; it owns the tool tip created in InitializeComponent and is disposed
        /// in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Instance of the wakeup monitor model logic.
        /// </summary>
        private IWakeupMonitorModel m_model;

        /// <summary>
        /// ManagementEventWatcher for the WMI events.
        /// </summary>
        private ManagementEventWatcher m_scheduleUpdatedEventWatcher;

        /// <summary>
        /// ManagementEventWatcher for the WMI events.
        /// </summary>
        private ManagementEventWatcher m_settingsUpdatedWatcher;

        /// <summary>
        /// ManagementEventWatcher for the WMI events.
        /// </summary>
        private ManagementEventWatcher m_taskQueuedWatcher;

        /// <summary>
        /// ManagementEventWatcher for the WMI events.
        /// </summary>
        private ManagementEventWatcher m_taskCompletedWatcher;

        /// <summary>
        /// Watches task status change events; like the other watchers it is created and started in
        /// InitWMIListener and disposed in Shutdown.
        /// </summary>
        private ManagementEventWatcher m_taskStatusChangedWatcher;

        /// <summary>
        /// Watches task started events; each arrival reloads the queued task list.
        /// </summary>
        private ManagementEventWatcher m_taskStartedWatcher;

        /// <summary>
        /// Set only after Shutdown finishes without an exception, so a second call, for example
        /// from FormClosed after an explicit call, does nothing.
        /// </summary>
        private bool shutdown;

        #endregion

        /// <summary>
        /// Constructor sets up the user interface and inits WMI event handling.
        /// </summary>
        public MainForm()
        {
            // Controls must exist before the watchers start, since any event arrival refreshes
            // them.
            InitializeComponent();

            InitWMIListener();
        }

        /// <summary>
        /// Sets the model to use and wires up the event handlers.
        /// </summary>
        public IWakeupMonitorModel Model
        {
            get { return m_model; }
            set
            {
                // Detach from the previous model first so its start and stop events no longer
                // reach this form; removing a freshly created delegate works because delegates for
                // the same target and method compare equal.
                if (m_model != null) 
                {
                    m_model.ServiceStarted -= new NoArgEvent(OnSchedulerServiceStarted);
                    m_model.ServiceStopped -= new NoArgEvent(OnSchedulerServiceStopped);
                }

                m_model = value;

                // The value must not be null, because the subscription dereferences it.
                m_model.ServiceStarted += new NoArgEvent(OnSchedulerServiceStarted);
                m_model.ServiceStopped += new NoArgEvent(OnSchedulerServiceStopped);
            }
        }

        /// <summary>
        /// Mirrors the service state into the two buttons, with exactly one of them enabled; it
        /// reads m_model, so the Model property must be set first.
        /// </summary>
        private void ResetStartStopButtons()
        {
            if (m_model.IsServiceRunning)
            {
                serviceStartButton.Enabled = false;
                serviceStopButton.Enabled = true;
            }
            else
            {
                serviceStartButton.Enabled = true;
                serviceStopButton.Enabled = false;
            }
        }

        /// <summary>
        /// Event shows the initial state.
        /// </summary>
        private void OnMainFormShown(object sender, EventArgs e)
        {
            // Shown fires after Load, so the tree and task list are already loaded when the
            // buttons are set.
            ResetStartStopButtons();
        }

        /// <summary>
        /// Event calls on model to start up the scheduler service.
        /// </summary>
        private void OnServiceStartButtonClick(object sender, EventArgs e)
        {
            try
            {
                // If StartService throws, the buttons keep their previous state and the message is
                // shown under the initialization error title.
                m_model.StartService();
                ResetStartStopButtons();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event calls on model to stop the scheduler service.
        /// </summary>
        private void OnServiceStopButtonClick(object sender, EventArgs e)
        {
            try
            {
                m_model.StopService();
                ResetStartStopButtons();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event shows a modal for configuring TelnoVex Scheduler related settings.
        /// </summary>
        private void OnSelectDbButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Opens a modal configuration dialog from the scheduler's configuration assembly;
                // any error it raises is shown rather than propagated.
                Telnovex.Services.Scheduler.Configuration.Configuration.ShowConfigurationDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event closes this application.
        /// </summary>
        private void OnCloseButtonClick(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which runs Shutdown.
            this.Close();
        }

        /// <summary>
        /// Event handler for SchedulerService started event.
        /// </summary>
        private void OnSchedulerServiceStarted()
        {
            // Model events may arrive on another thread; Invoke runs this same method
            // synchronously on the UI thread, where InvokeRequired is false and the else branch
            // runs.
            if (this.InvokeRequired)
            {
                this.Invoke(new NoArgEvent(this.OnSchedulerServiceStarted));
            }
            else
            {
                this.serviceStopButton.Enabled = true;
                this.serviceStartButton.Enabled = false;
                // Both refreshes run on the UI thread here, so their own InvokeRequired checks
                // pass straight through.
                RefreshSettings();
                RefreshQueuedTasks();
            }
        }

        /// <summary>
        /// Event handler for SchedulerService stopped event.
        /// </summary>
        private void OnSchedulerServiceStopped()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoArgEvent(this.OnSchedulerServiceStopped));
            }
            else
            {
                this.serviceStopButton.Enabled = false;
                this.serviceStartButton.Enabled = true;

                // With the service stopped, the displayed databases and schedules are cleared; the
                // queued task list is left as it is.
                this.databasesTreeView.Nodes.Clear();
                this.scheduledTimeListView.Items.Clear();
                this.scheduledTimeListView.Groups.Clear();
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted WQL string literal.
        /// </summary>
        private static string EscapeWql(string value)
        {
            // Null passes through unchanged.
            if (value == null)
            {
                return null;
            }

            // Backslashes are doubled before quotes are escaped; the reverse order would double
            // the backslash just added before each quote. Example: a\b'c becomes a\\b'c after the
            // first Replace and a\\b\'c after the second.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Refreshes the schedule based on the current node selection.
        /// </summary>
        private void RefreshSchedule()
        {
            // Called from the tree selection event and from the schedule-updated WMI callback,
            // which runs off the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(RefreshSchedule));
                return;
            }

            try
            {
                // The list is emptied first, so it stays empty when no node is selected.
                ClearScheduledTimeListItems();

                TreeNode selectedNode = this.databasesTreeView.SelectedNode;

                if (selectedNode != null)
                {
                    object tag = selectedNode.Tag;

                    // Level 1 nodes are the database nodes added by RefreshSettings, whose Tag
                    // holds the database ID; the cast requires that ID to be a string.
                    if (selectedNode.Level == 1)   // database node selected
                    {
                        // The ID is escaped before it is placed inside the quoted WQL condition,
                        // so a quote or backslash in it cannot end the literal early.
                        SelectQuery selectQuery = new SelectQuery("Telnovex_Database", "ID='" + EscapeWql((string)tag) + "'");
                        ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                            new ManagementScope("root/elnono"),
                            selectQuery);

                        // Only the first matching instance is used; if none matches, the list
                        // stays empty.
                        ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator();
                        enumerator.Reset();

                        if (enumerator.MoveNext())
                        {
                            ManagementBaseObject mo = enumerator.Current;
                            Database database = new Database(mo);
                            // Passing true clears the list again before this database's group is
                            // added.
                            AddScheduledTimesToListView(database, true);
                        }
                    }
                    else if (selectedNode.Level == 0)  // root node selected
                    {
                        // Root node: every database's schedule is appended as its own list group,
                        // so the list is not cleared between databases.
                        ClearScheduledTimeListItems();

                        SelectQuery selectQuery = new SelectQuery("Telnovex_Database");
                        ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                            new ManagementScope("root/elnono"),
                            selectQuery);

                        foreach (ManagementBaseObject db in searcher.Get())
                        {
                            Database database = new Database(db);

                            AddScheduledTimesToListView(database, false);
                        }
                    }
                }
            }
            catch (COMException)
            {
                // don't do anything, the service may not even be running.
            }
            catch (Exception)
            {
                // can get wmi completion routine errors if the service is restarted.
            }

        }

        /// <summary>
        /// Fills in the databases tree with names
        /// </summary>
        private void RefreshSettings(bool warn = false)
        {
            if (this.InvokeRequired)
            {
                // The optional warn flag is captured in the delegate so the call on the UI thread
                // keeps it.
                this.Invoke(new MethodInvoker(delegate { RefreshSettings(warn); }));
                return;
            }

            // Rebuilds the tree from scratch: one root node keyed RootNode, with each database as
            // a child at level 1.
            this.databasesTreeView.Nodes.Clear();
            TreeNode rootNode = this.databasesTreeView.Nodes.Add("RootNode", "Databases");
            
            this.scheduledTimeListView.Items.Clear();
            this.scheduledTimeListView.Groups.Clear();
            
            try
            {
                // Only the first scheduler service instance returned is read.
                System.Collections.IEnumerator results = SchedulerService.GetInstances().GetEnumerator();
                results.Reset();
                if (results.MoveNext())
                {
                    SchedulerService schedulerService = results.Current as SchedulerService;

                    ClearScheduledTimeListItems();

                    foreach (ManagementBaseObject mo in schedulerService.Databases)
                    {
                        Database database = new Database(mo);
                        TreeNode node = rootNode.Nodes.Add(database.Name);
                        // The ID stored in the tag is the value RefreshSchedule later queries by.
                        node.Tag = database.ID;

                        // Passing false appends, so the list ends up with one group per database.
                        AddScheduledTimesToListView(database, false);
                    }
                }
                else
                {
                    // warn is true only for the settings-updated WMI event, so a missing service
                    // instance is reported then but ignored silently during load or after a start
                    // event.
                    if (warn)
                    {
                        MessageBox.Show(Properties.Resources.CouldNotCommunicate, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are always logged; the message box depends on warn.
                Utility.Logger.LogError(ex);
                if (warn)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Reloads the queued task list from the first scheduler service instance, one row per task
        /// with description, database, status and current task in the column order set up in
        /// InitializeComponent. Unlike RefreshSettings it has no warn flag, so a missing instance
        /// or a failure shows a message box on every call, including calls from the four task event
        /// callbacks.
        /// </summary>
        private void RefreshQueuedTasks()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(RefreshQueuedTasks));
                return;
            }

            this.queuedTasksListView.Items.Clear();

            try
            {
                System.Collections.IEnumerator results = SchedulerService.GetInstances().GetEnumerator();
                results.Reset();
                if (results.MoveNext())
                {
                    SchedulerService schedulerService = results.Current as SchedulerService;

                    foreach (ManagementBaseObject mo in schedulerService.QueuedTasks)
                    {
                        QueuedTask queuedTask = new QueuedTask(mo);

                        ListViewItem item = this.queuedTasksListView.Items.Add(queuedTask.Description);
                        item.SubItems.Add(queuedTask.Database);
                        item.SubItems.Add(queuedTask.Status);
                        item.SubItems.Add(queuedTask.CurrentTask);
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.CouldNotCommunicate, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
                MessageBox.Show(ex.Message, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // Load fills the tree, schedules and task list before the form first appears.
            RefreshSettings();
            RefreshQueuedTasks();
        }

        private void OnDatabasesTreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every selection change reloads the schedule list for the new node.
            RefreshSchedule();
        }

        /// <summary>
        /// Shared by the refresh methods; both groups and items are removed so no stale group
        /// headers remain.
        /// </summary>
        private void ClearScheduledTimeListItems()
        {
            this.scheduledTimeListView.Groups.Clear();
            this.scheduledTimeListView.Items.Clear();
        }

        /// <summary>
        /// Appends one list group named after the database, holding one row per scheduled time with
        /// its name and execution time. A database whose Schedule is null adds nothing, not even a
        /// group, and clearItems set to true empties the list first.
        /// </summary>
        private void AddScheduledTimesToListView(Database database, bool clearItems)
        {
            if (clearItems)
            {
                ClearScheduledTimeListItems();
            }

            if (database.Schedule != null)
            {
                ListViewGroup group = new ListViewGroup(database.Name);
                this.scheduledTimeListView.Groups.Add(group);

                foreach (ManagementBaseObject mo in database.Schedule)
                {
                    ScheduledTime scheduledTime = new ScheduledTime(mo);

                    ListViewItem item = this.scheduledTimeListView.Items.Add(scheduledTime.Name);
                    item.SubItems.Add(scheduledTime.ExecutionTime.ToString());
                    item.Group = group;
                    // Each schedule entry is disposed once its name and time have been read into
                    // the row.
                    mo.Dispose();
                }
            }
        }

        /// <summary>
        /// Hooks up event interest to WMI events.
        /// </summary>
        public void InitWMIListener()
        {
            // Each of the six watchers gets its own scope and query, subscribes one handler and
            // starts listening at once, so callbacks can begin as soon as the constructor returns.
            // They run on a non-UI thread and reach controls only through the Invoke checks in the
            // refresh methods.
            WqlEventQuery query = new WqlEventQuery("SELECT * FROM TelnoVex_ScheduleUpdated");
            m_scheduleUpdatedEventWatcher = new ManagementEventWatcher(
                new ManagementScope("root\\elnono"), query);
            m_scheduleUpdatedEventWatcher.EventArrived += new EventArrivedEventHandler(
                this.OnSchedulerServiceScheduleUpdated);
            m_scheduleUpdatedEventWatcher.Start();

            query = new WqlEventQuery("SELECT * FROM TelnoVex_SettingsUpdated");
            m_settingsUpdatedWatcher = new ManagementEventWatcher(
                new ManagementScope("root\\elnono"), query);
            m_settingsUpdatedWatcher.EventArrived += new EventArrivedEventHandler(
                this.OnSchedulerServiceSettingsUpdated);
            m_settingsUpdatedWatcher.Start();

            query = new WqlEventQuery("SELECT * FROM TelnoVex_TaskQueued");
            m_taskQueuedWatcher = new ManagementEventWatcher(
                new ManagementScope("root\\elnono"), query);
            m_taskQueuedWatcher.EventArrived += new EventArrivedEventHandler(
                this.OnTaskQueued);
            m_taskQueuedWatcher.Start();

            query = new WqlEventQuery("SELECT * FROM TelnoVex_TaskCompleted");
            m_taskCompletedWatcher = new ManagementEventWatcher(
                new ManagementScope("root\\elnono"), query);
            m_taskCompletedWatcher.EventArrived += new EventArrivedEventHandler(
                this.OnTaskCompleted);
            m_taskCompletedWatcher.Start();

            query = new WqlEventQuery("SELECT * FROM TelnoVex_TaskStatusChanged");
            m_taskStatusChangedWatcher = new ManagementEventWatcher(
                new ManagementScope("root\\elnono"), query);
            m_taskStatusChangedWatcher.EventArrived += new EventArrivedEventHandler(
                this.OnTaskStatusChanged);
            m_taskStatusChangedWatcher.Start();

            query = new WqlEventQuery("SELECT * FROM TelnoVex_TaskStarted");
            m_taskStartedWatcher = new ManagementEventWatcher(
                new ManagementScope("root\\elnono"), query);
            m_taskStartedWatcher.EventArrived += new EventArrivedEventHandler(
                this.OnTaskStarted);
            m_taskStartedWatcher.Start();
        }

        private void OnSchedulerServiceScheduleUpdated(object sender, EventArrivedEventArgs e)
        {
            // Schedule changes reload only the list for the current selection, not the tree.
            RefreshSchedule();
        }

        private void OnSchedulerServiceSettingsUpdated(object sender, EventArrivedEventArgs e)
        {
            // Settings changes rebuild the tree and report any failure to reach the service.
            RefreshSettings(true);
        }

        private void OnTaskStarted(object sender, EventArrivedEventArgs e)
        {
            // All four task events lead to the same full reload of the queued task list.
            RefreshQueuedTasks();
        }

        private void OnTaskStatusChanged(object sender, EventArrivedEventArgs e)
        {
            RefreshQueuedTasks();
        }

        private void OnTaskCompleted(object sender, EventArrivedEventArgs e)
        {
            RefreshQueuedTasks();
        }

        private void OnTaskQueued(object sender, EventArrivedEventArgs e)
        {
            RefreshQueuedTasks();
        }

        public void Shutdown()
        {
            // Guarded by the shutdown flag. Any exception is swallowed and the flag is then left
            // false, so a later call runs the sequence again.
            if (!shutdown)
            {
                try
                {
                    m_scheduleUpdatedEventWatcher.Stop();
                    m_taskQueuedWatcher.Stop();
                    m_taskCompletedWatcher.Stop();
                    m_taskStatusChangedWatcher.Stop();
                    m_taskStartedWatcher.Stop();

                    // The model must be set by now; a null model throws here and the empty catch
                    // ends the sequence.
                    m_model.ServiceStarted -= new NoArgEvent(OnSchedulerServiceStarted);
                    m_model.ServiceStopped -= new NoArgEvent(OnSchedulerServiceStopped);

                    m_scheduleUpdatedEventWatcher.Dispose();
                    m_settingsUpdatedWatcher.Dispose();
                    m_taskCompletedWatcher.Dispose();
                    m_taskQueuedWatcher.Dispose();
                    m_taskStartedWatcher.Dispose();
                    m_taskStatusChangedWatcher.Dispose();

                    this.shutdown = true;
                }
                catch
                {
                }
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form by any means releases the watchers.
            Shutdown();
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 help is handled the same way as the help button.
            OnHelpButtonClick(sender, hlpevent);
        }

        private void OnHelpButtonClick(object sender, EventArgs e)
        {
            // Opens a compiled help file in the application's startup directory, addressed as a
            // file URL.
            Help.ShowHelp(this, string.Format("file://{0}/wake-english.chm",System.Windows.Forms.Application.StartupPath));
        }


        /// <summary>
        /// Disposes the designer components, which include the tool tip; the WMI watchers are not
        /// among them and are released by Shutdown instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-created controls; their text, size and position come from the form's resource
        /// file through ApplyResources in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Button configureButton;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button formCloseButton;
        private System.Windows.Forms.Button serviceStartButton;
        private System.Windows.Forms.ToolTip schedulerServiceToolTip;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button serviceStopButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView databasesTreeView;
        private System.Windows.Forms.ListView scheduledTimeListView;
        private System.Windows.Forms.ColumnHeader taskColumnHeader;
        private System.Windows.Forms.ColumnHeader scheduledTimeColumnHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView queuedTasksListView;
        private System.Windows.Forms.ColumnHeader databaseColumnHeader;
        private System.Windows.Forms.ColumnHeader taskNameColumnHeader;
        private System.Windows.Forms.ColumnHeader statusColumnHeader;
        private System.Windows.Forms.ColumnHeader scheduleColumnHeader;

        /// <summary>
        /// Builds the control tree with layout suspended, applies localized properties from
        /// resources and wires the events: Load refreshes the data, Shown sets the buttons,
        /// FormClosed runs Shutdown, and tree selection refreshes the schedule. The tree node
        /// loaded from resources is replaced when RefreshSettings clears the tree.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.configureButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.formCloseButton = new System.Windows.Forms.Button();
            this.serviceStartButton = new System.Windows.Forms.Button();
            this.schedulerServiceToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.serviceStopButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.databasesTreeView = new System.Windows.Forms.TreeView();
            this.scheduledTimeListView = new System.Windows.Forms.ListView();
            this.taskColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.scheduledTimeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.queuedTasksListView = new System.Windows.Forms.ListView();
            this.scheduleColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.databaseColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.statusColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.taskNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // configureButton
            // 
            resources.ApplyResources(this.configureButton, "configureButton");
            this.configureButton.Name = "configureButton";
            this.configureButton.UseVisualStyleBackColor = true;
            this.configureButton.Click += new System.EventHandler(this.OnSelectDbButtonClick);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.OnHelpButtonClick);
            // 
            // formCloseButton
            // 
            resources.ApplyResources(this.formCloseButton, "formCloseButton");
            this.formCloseButton.Name = "formCloseButton";
            this.formCloseButton.UseVisualStyleBackColor = true;
            this.formCloseButton.Click += new System.EventHandler(this.OnCloseButtonClick);
            // 
            // serviceStartButton
            // 
            resources.ApplyResources(this.serviceStartButton, "serviceStartButton");
            this.serviceStartButton.Name = "serviceStartButton";
            this.schedulerServiceToolTip.SetToolTip(this.serviceStartButton, resources.GetString("serviceStartButton.ToolTip"));
            this.serviceStartButton.UseVisualStyleBackColor = true;
            this.serviceStartButton.Click += new System.EventHandler(this.OnServiceStartButtonClick);
            // 
            // schedulerServiceToolTip
            // 
            this.schedulerServiceToolTip.ToolTipTitle = "TelnoVex Schedule Service";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.serviceStopButton);
            this.groupBox1.Controls.Add(this.serviceStartButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // serviceStopButton
            // 
            resources.ApplyResources(this.serviceStopButton, "serviceStopButton");
            this.serviceStopButton.Name = "serviceStopButton";
            this.serviceStopButton.UseVisualStyleBackColor = true;
            this.serviceStopButton.Click += new System.EventHandler(this.OnServiceStopButtonClick);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.configureButton);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.helpButton);
            this.panel1.Controls.Add(this.formCloseButton);
            this.panel1.Name = "panel1";
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.queuedTasksListView);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.databasesTreeView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.scheduledTimeListView);
            // 
            // databasesTreeView
            // 
            resources.ApplyResources(this.databasesTreeView, "databasesTreeView");
            this.databasesTreeView.Name = "databasesTreeView";
            this.databasesTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("databasesTreeView.Nodes")))});
            this.databasesTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnDatabasesTreeViewAfterSelect);
            // 
            // scheduledTimeListView
            // 
            this.scheduledTimeListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.taskColumnHeader,
            this.scheduledTimeColumnHeader});
            resources.ApplyResources(this.scheduledTimeListView, "scheduledTimeListView");
            this.scheduledTimeListView.Name = "scheduledTimeListView";
            this.scheduledTimeListView.UseCompatibleStateImageBehavior = false;
            this.scheduledTimeListView.View = System.Windows.Forms.View.Details;
            // 
            // taskColumnHeader
            // 
            resources.ApplyResources(this.taskColumnHeader, "taskColumnHeader");
            // 
            // scheduledTimeColumnHeader
            // 
            resources.ApplyResources(this.scheduledTimeColumnHeader, "scheduledTimeColumnHeader");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // queuedTasksListView
            // 
            this.queuedTasksListView.AllowColumnReorder = true;
            resources.ApplyResources(this.queuedTasksListView, "queuedTasksListView");
            this.queuedTasksListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.scheduleColumnHeader,
            this.databaseColumnHeader,
            this.statusColumnHeader,
            this.taskNameColumnHeader});
            this.queuedTasksListView.Name = "queuedTasksListView";
            this.queuedTasksListView.UseCompatibleStateImageBehavior = false;
            this.queuedTasksListView.View = System.Windows.Forms.View.Details;
            // 
            // scheduleColumnHeader
            // 
            resources.ApplyResources(this.scheduleColumnHeader, "scheduleColumnHeader");
            // 
            // databaseColumnHeader
            // 
            resources.ApplyResources(this.databaseColumnHeader, "databaseColumnHeader");
            // 
            // statusColumnHeader
            // 
            resources.ApplyResources(this.statusColumnHeader, "statusColumnHeader");
            // 
            // taskNameColumnHeader
            // 
            resources.ApplyResources(this.taskNameColumnHeader, "taskNameColumnHeader");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(label2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.OnMainFormShown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
