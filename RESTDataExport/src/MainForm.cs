/*
 * Lets a user open a database, move nodes from a source tree into a selection, choose a data range
 * and which kinds of information to include, and run an export through ExportHandler, shown in a
 * modal ExportProgress dialog. Control values travel through RESTDataExportRegistry: LoadControls
 * fills the controls at construction and after each database open, and SaveControls writes them
 * back before a database switch, before an export and on closing. The node selection is stored per
 * database, under an instance name built from the connect string. EnableControls recomputes which
 * controls are usable whenever the database, the selection or the credential fields change. While
 * checkBox1 is checked, a static one-minute timer counts ticks and calls ExecuteExport once the
 * count reaches the limit set from listBox1 and the stored run window checks pass.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DatabaseForm;
using DataExport;
using LorsaNor;
using RESTDataExportLib;
using ExportLib;
using Utility;
using Timer = System.Timers.Timer;

namespace RESTDataExport
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Database picker hosted in databasePanel; its SelectedDatabase supplies the connection
        /// string opened by bOpenDatabase_Click and saved by SaveControls.
        /// </summary>
        protected OpenDatabaseForm _odf;
        /// <summary>
        /// Null until bOpenDatabase_Click succeeds, and set back to null when opening fails;
        /// EnableControls keys most controls on it being non-null.
        /// </summary>
        protected Database _db = null;
        /// <summary>
        /// Static, so the static tick handlers can reach it; it is created by SetTimer when
        /// checkBox1 is checked and stopped on uncheck and on closing.
        /// </summary>
        private static System.Timers.Timer aTimer;
        /// <summary>
        /// Ticks counted since the last scheduled export or the last interval change; OLDTimedEvent
        /// resets it to 0 when it exports.
        /// </summary>
        private static int iCurrentPassCount = 0;
        /// <summary>
        /// Number of one-minute ticks between scheduled exports, set by
        /// listBox1_SelectedIndexChanged; the starting value of 3 means every third tick.
        /// </summary>
        private static int iMaxPassCount = 3;


        /// <summary>
        /// Setting names for RESTDataExportRegistry; this class passes a null instance for every
        /// key except SelectedDataKey, which is stored under a per-database instance name.
        /// </summary>
        private const string AuthUrlKey = "AuthUrl";
        private const string AuthUserKey = "AuthUser";
        private const string WebsockerUrlKey = "WebSockerUrl";
        private const string StartDateKey = "StartDate";
        private const string StartTimeKey = "StartTime";
        private const string EndDateKey = "EndDate";
        private const string EndTimeKey = "EndTime";
        private const string StartRunDateKey = "StartRunDate";
        private const string StartRunTimeKey = "StartRunTime";
        private const string EndRunDateKey = "EndRunDate";
        private const string EndRunTimeKey = "EndRunTime";
        private const string SelectedDataKey = "SelectedData";
        private const string TimeIntervalKey = "TimeInterval";
        private const string ExportIntervalKey = "ExportInterval";
        private const string GapHandlingKey = "GapHandling";
        private const string ErrorHandlingKey = "ErrorHandling";
        private const string OneSitePerFileKey = "OneSitePerFile";
        private const string EmitDeviceNamesKey = "EmitDeviceNames";
        
        /// <summary>
        /// The four include checkboxes, each read back as true when no value is stored.
        /// </summary>
        private const string EmitSiteInfoKey = "EmitSiteInfo";
        private const string EmitDeviceInfoKey = "EmitDeviceInfo";
        private const string EmitDataInfoKey = "EmitDataInfo";
        private const string EmitEventInfoKey = "EmitEventInfo";

        /// <summary>
        /// The order matters: the picker and interval list must exist before LoadControls assigns
        /// stored indexes to them, and EnableControls runs last so the initial state reflects a
        /// closed database.
        /// </summary>
        public MainForm()
        {

            InitializeComponent();
            DatabaseConfig conf = new DatabaseForm.DatabaseConfig(true);

            // The picker accepts any database version and is docked to fill the panel; the panel
            // is cleared first so the picker is its only child.
            _odf = new OpenDatabaseForm(conf, OpenDatabaseForm.ENUM_DB_VERSION_SUPPORT.ANY_VERSION, null);
            _odf.Dock = DockStyle.Fill;
            databasePanel.Controls.Clear();
            databasePanel.Controls.Add(_odf);
            
            // Items go in the order Raw, 1, 5, 15, 30 and 60 minutes; the selected index is what
            // gets stored under TimeIntervalKey, so reordering these would make saved settings
            // pick a different interval.
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Raw, DataExport.Properties.Resources.RawData));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute1, DataExport.Properties.Resources.Minute1));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute5, DataExport.Properties.Resources.Minute5));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute15, DataExport.Properties.Resources.Minute15));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute30, DataExport.Properties.Resources.Minute30));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute60, DataExport.Properties.Resources.Minute60));
            timeInterval.SelectedIndex = 0;

            // _db is still null here, so LoadControls restores only the shared settings and
            // returns before restoring any selection.
            LoadControls();
            EnableControls();
            checkBox1.Checked = false;
            // Changing checkBox2 to checked runs checkBox2_CheckedChanged, which disables the data
            // range labels and pickers.
            checkBox2.Checked = true;
            // Overrides the index LoadControls restored; when the value changes,
            // listBox1_SelectedIndexChanged resets the pass count, stores 0 and sets the limit to
            // 3.
            listBox1.SelectedIndex = 0;
        }




        /// <summary>
        /// Export needs an open database, at least one root node in the selection, and non-empty
        /// URL, user name and password; for example, with a database open and nodes selected but
        /// the password empty, export stays disabled until typing fires restTextFields_TextChanged.
        /// </summary>
        private void EnableControls()
        {
            bool dbEnabled = _db != null;

            dateDataStart.Enabled = dbEnabled;
            dateDataEnd.Enabled = dbEnabled;
            nodeTree.Enabled = dbEnabled;
            selectedData.Enabled = dbEnabled;
            bAddData.Enabled = false;
            bRemoveData.Enabled = false;
            timeInterval.Enabled = dbEnabled;
            authUrlText.Enabled = dbEnabled;
            authUnameText.Enabled = dbEnabled;
            authPassText.Enabled = dbEnabled;
            emitSiteInfo.Enabled = dbEnabled;
            emitDeviceInfo.Enabled = dbEnabled;
            emitDataInfo.Enabled = dbEnabled;
            emitEventInfo.Enabled = dbEnabled;

            // Adding needs nodes in the source tree; removing needs a node selected in the
            // selection tree.
            bAddData.Enabled = dbEnabled && nodeTree.Nodes.Count > 0;
            bRemoveData.Enabled = dbEnabled && selectedData.SelectedNode != null;
            bExport.Enabled = dbEnabled && selectedData.Nodes.Count > 0 &&
                 !string.IsNullOrEmpty(authUrlText.Text) && !string.IsNullOrEmpty(authUnameText.Text) && !string.IsNullOrEmpty(authPassText.Text);
        }

        /// <summary>
        /// Defaults are the current time for dates and times, 0 for indexes and true for
        /// checkboxes; the selection is restored only when a database is open, its connect string
        /// is non-empty and a matching instance already exists.
        /// </summary>
        private void LoadControls()
        {
            DateTime now = DateTime.Now;

			authUnameText.Text = RESTDataExportRegistry.AuthUser;
			authUrlText.Text = RESTDataExportRegistry.RestApiHost;

            dateDataStart.Value = RESTDataExportRegistry.GetDate(null, StartDateKey, now);
            dateDataEnd.Value = RESTDataExportRegistry.GetDate(null, EndDateKey, now);

            timeDataStart.Value = RESTDataExportRegistry.GetTime(null, StartTimeKey, now);
            timeDataEnd.Value = RESTDataExportRegistry.GetTime(null, EndTimeKey, now);

            dateStartExport.Value = RESTDataExportRegistry.GetDate(null, StartRunDateKey, now);
            dateStopExport.Value = RESTDataExportRegistry.GetDate(null, EndRunDateKey, now);

            timeStartExport.Value = RESTDataExportRegistry.GetTime(null, StartRunTimeKey, now);
            timeStopExport.Value = RESTDataExportRegistry.GetTime(null, EndRunTimeKey, now);

            timeInterval.SelectedIndex = RESTDataExportRegistry.GetInt(null, TimeIntervalKey, 0);
            // Assigning the index runs listBox1_SelectedIndexChanged when it changes, which also
            // sets iMaxPassCount from it.
            listBox1.SelectedIndex = RESTDataExportRegistry.GetInt(null, ExportIntervalKey, 0);


            emitSiteInfo.Checked = RESTDataExportRegistry.GetBool(null, EmitSiteInfoKey, true);
            emitDeviceInfo.Checked = RESTDataExportRegistry.GetBool(null, EmitDeviceInfoKey, true);
            emitDataInfo.Checked = RESTDataExportRegistry.GetBool(null, EmitDataInfoKey, true);
            emitEventInfo.Checked = RESTDataExportRegistry.GetBool(null, EmitEventInfoKey, true);


            if (_db == null)
                return;
            if (string.IsNullOrEmpty(_db.ConnectString))
                return;


            // The instance name is the connect string with each backslash replaced by an
            // underscore, the same rule SaveControls uses, so a connect string such as A\B is
            // matched against the stored name A_B.
            var matchingInstances = RESTDataExportRegistry.GetInstances()
                .Where(i => (i == _db.ConnectString.Replace('\\', '_'))).ToList();
            if (matchingInstances.Count == 0)
                return;

            string instance = matchingInstances[0];
            // The selection tree receives the database before its stored string is parsed into
            // nodes.
            selectedData.Database = _db;
            selectedData.FromString(RESTDataExportRegistry.GetString(instance, SelectedDataKey, ""));

            
        }

        /// <summary>
        /// Writes each value LoadControls reads, plus the picker's connection string under
        /// MainDatabasePath; the password text is not written.
        /// </summary>
        private void SaveControls()
        {
			RESTDataExportRegistry.RestApiHost = authUrlText.Text;
            RESTDataExportRegistry.AuthUser = authUnameText.Text;


            RESTDataExportRegistry.SetDate(null, StartDateKey, dateDataStart.Value);
            RESTDataExportRegistry.SetDate(null, EndDateKey, dateDataEnd.Value);

            RESTDataExportRegistry.SetTime(null, StartTimeKey, timeDataStart.Value);
            RESTDataExportRegistry.SetTime(null, EndTimeKey, timeDataEnd.Value);

            RESTDataExportRegistry.SetDate(null, StartRunDateKey, dateStartExport.Value);
            RESTDataExportRegistry.SetDate(null, EndRunDateKey, dateStopExport.Value);

            RESTDataExportRegistry.SetTime(null, StartRunTimeKey, timeStartExport.Value);
            RESTDataExportRegistry.SetTime(null, EndRunTimeKey, timeStopExport.Value);

            RESTDataExportRegistry.SetInt(null, TimeIntervalKey, timeInterval.SelectedIndex);
            RESTDataExportRegistry.SetInt(null, ExportIntervalKey, listBox1.SelectedIndex);
            RESTDataExportRegistry.SetBool(null, EmitSiteInfoKey, emitSiteInfo.Checked);
            RESTDataExportRegistry.SetBool(null, EmitDeviceInfoKey, emitDeviceInfo.Checked);
            RESTDataExportRegistry.SetBool(null, EmitDataInfoKey, emitDataInfo.Checked);
            RESTDataExportRegistry.SetBool(null, EmitEventInfoKey, emitEventInfo.Checked);

            // With nothing picked the stored database path is left as it was.
            if (_odf.SelectedDatabase != null)
            {
                Registry.SetSettingsString("MainDatabasePath", _odf.SelectedDatabase.ConnectionString);
            }

            // The selection is saved only while a database is open, under the same instance name
            // LoadControls looks up.
            if (_db == null)
                return;
            if (string.IsNullOrEmpty(_db.ConnectString))
                return;

            RESTDataExportRegistry.SetString(_db.ConnectString.Replace('\\', '_'), SelectedDataKey, selectedData.ToString());
        }

        /// <summary>
        /// Wired to all three credential text boxes so the export button follows their content.
        /// </summary>
        private void restTextFields_TextChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveControls();

            // aTimer exists only after checkBox1 has been checked, so stopping it is tied to the
            // checkbox state.
            if (checkBox1.Checked)
            {
                aTimer.Stop();
                aTimer.Dispose();
            }

            if (_db != null)
                _db.Dispose();
        }

        /// <summary>
        /// Public so the static timer handler can call it on the form. The handler takes the auth
        /// URL, user name and data URL from RESTDataExportRegistry but the password from the text
        /// box; each range end is the date picker value plus the time picker's time of day, so a
        /// date value at midnight and a time of 08:30 give 08:30 on that day.
        /// </summary>
        public void ExecuteExport()
        {
            try
            {
                var dataSets = selectedData.GetDataSets();
                // An empty selection returns silently, without a dialog.
                if (dataSets.Count == 0)
                    return;

                


                ExportHandler handler = new ExportHandler(RESTDataExportRegistry.AuthUrl, RESTDataExportRegistry.AuthUser, authPassText.Text, RESTDataExportRegistry.DataUrl, _db);

                // Each unchecked include box sets the matching Skip flag on the handler.
                handler.SkipSites = !emitSiteInfo.Checked;
                handler.SkipDevices = !emitDeviceInfo.Checked;
                handler.SkipData = !emitDataInfo.Checked;
                handler.SkipEvents = !emitEventInfo.Checked;

                ExportProgress progress = new ExportProgress(handler, dataSets, dateDataStart.Value.AddTicks(timeDataStart.Value.TimeOfDay.Ticks), dateDataEnd.Value.AddTicks(timeDataEnd.Value.TimeOfDay.Ticks));

                progress.ShowDialog();

            }
            catch (Exception ex)
            {
                // Any failure while building or running the export is logged and shown using the
                // ExportFailed resource text.
                Logger.LogError(ex);
                MessageBox.Show(string.Format(DataExport.Properties.Resources.ExportFailed, ex.Message));
            }
        }

        private void bExport_Click(object sender, EventArgs e)
        {
            // Saving first makes the user name that ExecuteExport reads from
            // RESTDataExportRegistry match the text box.
            SaveControls();
            ExecuteExport();
        }


        private void dateStart_DateChanged(object sender, DateRangeEventArgs e)
        {
            EnableControls();
        }

        private void dateEnd_DateChanged(object sender, DateRangeEventArgs e)
        {
            EnableControls();
        }

        private void timeStart_ValueChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void timeEnd_ValueChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Saves the current selection under the old database's instance before switching, disposes
        /// the old database, opens the new one, restores its stored selection, then builds the
        /// source tree from it.
        /// </summary>
        private void bOpenDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                SaveControls();
                if (_db != null)
                    _db.Dispose();
                // If nothing is picked or opening throws, the catch sets _db to null and reports
                // the failure.
                _db = new Database(_odf.SelectedDatabase.ConnectionString);
                _db.Open();
                LoadControls();

                nodeTree.Database = _db;
                selectedData.Database = _db;
                nodeTree.BuildFromDatabase();
            }
            catch (Exception ex)
            {
                _db = null;
                MessageBox.Show("Cannot open the database");
                Logger.LogError(ex);
            }
            finally
            {
                textDatabaseStatus.Text = "Database Open";
                // Runs in finally so the enabled state matches _db whether or not the open
                // succeeded.
                EnableControls();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds the node, then recurses depth-first into each child returned by the connection
        /// cache for its ID; a failed child lookup is logged and leaves the nodes already added in
        /// place.
        /// </summary>
        private void AddData(NodeDef nd)
        {
            selectedData.AddNode(nd);

            try
            {
                foreach (NodeDef child in _db.Connection.Cache.GetNodesByParentID(null, nd.ID))
                {
                    AddData(child);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("MainForm.AddData():  Node " + nd.ID.ToString() + " not found: " + ex);
            }

            EnableControls();
        }

        private void RemoveData()
        {
            // The tree item's Tag holds its NodeDef; the remove button is enabled only while a
            // node is selected.
            selectedData.DeleteNode((NodeDef)selectedData.SelectedNode.Tag);
            EnableControls();
        }

        private void nodeTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            nodeTree.NTAfterSelect(e);
            EnableControls();
        }

        /// <summary>
        /// Only the node under the selection is added, together with its descendants through
        /// AddData.
        /// </summary>
        private void bAddData_Click(object sender, EventArgs e)
        {
            if (nodeTree.SelectedNode != null)
            {
                AddData((NodeDef)nodeTree.SelectedNode.Tag);
            }
        }

        private void bRemoveData_Click(object sender, EventArgs e)
        {
            RemoveData();
        }

        private void nodeTree_DoubleClick(object sender, EventArgs e)
        {
        }

        private void selectedData_AfterSelect(object sender, TreeViewEventArgs e)
        {
            selectedData.NTAfterSelect(e);
            EnableControls();
        }

        private void selectedData_DoubleClick(object sender, EventArgs e)
        {
        }
        private void MainForm_Load(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void tabDatabase_Click(object sender, EventArgs e)
        {

        }



        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggles the run window labels and date pickers with checkBox1, without touching the
        /// timer.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                startLabel.Enabled = true;
                endLabel.Enabled = true;
                intervalLabel.Enabled = true;
                dateStartExport.Enabled = true;
                dateStopExport.Enabled = true;
            }
            else
            {
                startLabel.Enabled = false;
                endLabel.Enabled = false;
                intervalLabel.Enabled = false;
                dateStartExport.Enabled = false;
                dateStopExport.Enabled = false;
            }
        }

        /// <summary>
        /// Run window values are written to the settings as soon as they change, because the static
        /// tick handler reads them from there rather than from the controls.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            RESTDataExportRegistry.SetDate(null, StartRunDateKey, dateStartExport.Value);
        }

        private void dateTimePicker2_ValueChanged(object sender, EventArgs e)
        {
            RESTDataExportRegistry.SetDate(null, EndRunDateKey, dateStopExport.Value);
        }

        /// <summary>
        /// Enables the run window controls and starts a new timer when checked; disables them and
        /// stops the timer when unchecked.
        /// </summary>
        private void checkBox1_CheckedChanged_1(object sender, EventArgs e)
        {
            if (checkBox1.Checked == true)
            {
                startLabel.Enabled = true;
                endLabel.Enabled = true;
                dateStartExport.Enabled = true;
                dateStopExport.Enabled = true;
                timeStartExport.Enabled = true;
                timeStopExport.Enabled = true;
                intervalLabel.Enabled = true;
                listBox1.Enabled = true;

                SetTimer(this);

            }
            else
            {

                startLabel.Enabled = false;
                endLabel.Enabled = false;
                dateStartExport.Enabled = false;
                dateStopExport.Enabled = false;
                timeStartExport.Enabled = false;
                timeStopExport.Enabled = false;
                intervalLabel.Enabled = false;
                listBox1.Enabled = false;
                aTimer.Stop();

            }
        }
        /// <summary>
        /// The timer kept in aTimer fires every 60000 ms and repeats because AutoReset is true;
        /// each tick calls the static OnTimedEvent.
        /// </summary>
        private static void SetTimer(MainForm form)
        {
            aTimer = new System.Timers.Timer(300000);
            aTimer = new System.Timers.Timer(60000);//Always do it every minute

            aTimer.Elapsed += OnTimedEvent;

            aTimer.AutoReset = true;
            // Ticks are raised on the window's thread, for the export of the window's selection.
            aTimer.SynchronizingObject = form;
            aTimer.Enabled = true;
        }

        /// <summary>
        /// This is raised by System.Timers.Timer on the window's thread (its SynchronizingObject). Being
        /// static, it has no access to the form's controls and reads its range from the settings
        /// store instead.
        /// </summary>
        public static void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {

            try
            {
                DateTime ldtNow = DateTime.Now;

                DateTime start, stop;
                DateTime start_time;
                DateTime stop_time;


                // The data range is read from the shared settings with the current time as
                // default, and each date is combined with its time by adding the time value's
                // ticks.
                start = RESTDataExportRegistry.GetDate(null, StartDateKey, ldtNow);
                stop = RESTDataExportRegistry.GetDate(null, EndDateKey, ldtNow);
                start_time = RESTDataExportRegistry.GetTime(null, StartTimeKey, ldtNow);
                stop_time = RESTDataExportRegistry.GetTime(null, EndTimeKey, ldtNow);

                start = start.AddTicks(start_time.Ticks);
                stop = stop.AddTicks((stop_time.Ticks));
                // The run window check and the export happen in OLDTimedEvent, which receives the
                // same timer as source.
                OLDTimedEvent(source, e);

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                MessageBox.Show(string.Format(DataExport.Properties.Resources.ExportFailed, ex.Message));
            }

        }



        /// <summary>
        /// The counter rises on every tick, even outside the window, and is reset only when an
        /// export runs. An export needs the current time to be at or after the stored start run
        /// date and start run time, at or before the end run date and end run time, and the counter
        /// to have reached iMaxPassCount.
        /// </summary>
        public static void OLDTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            DateTime ldtNow = DateTime.Now;

            iCurrentPassCount++;

            if (0 <= DateTime.Compare(ldtNow, RESTDataExportRegistry.GetDate(null, StartRunDateKey, ldtNow)))
            {
                if (0 <= DateTime.Compare(ldtNow, RESTDataExportRegistry.GetTime(null, StartRunTimeKey, ldtNow)))
                {
                    if (0 >= DateTime.Compare(ldtNow, RESTDataExportRegistry.GetDate(null, EndRunDateKey, ldtNow)))
                    {
                        if (0 >= DateTime.Compare(ldtNow, RESTDataExportRegistry.GetTime(null, EndRunTimeKey, ldtNow)))
                        {
                            // With a limit of 6, ticks one to five do nothing, and the sixth
                            // exports and resets the count, so exports run every six minutes
                            // inside the window.
                            if (iCurrentPassCount >= iMaxPassCount)
                            {
                                string url = RESTDataExportRegistry.AuthUrl;

                                // The form comes from the SynchronizingObject that SetTimer
                                // assigned, so the export runs on that form's controls and
                                // selection.
                                MainForm mainForm = (MainForm)((Timer)source).SynchronizingObject;
                                iCurrentPassCount = 0;
                                mainForm.ExecuteExport();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When checked, the data range labels and pickers are disabled; when unchecked, they are
        /// enabled again.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox2.Checked == true)
            {
                startDateLabel.Enabled = false;
                endDateLabel.Enabled = false;
                dateDataStart.Enabled = false;
                dateDataEnd.Enabled = false;
                timeDataStart.Enabled = false;
                timeDataEnd.Enabled = false;
            }
            else
            {
                startDateLabel.Enabled = true;
                endDateLabel.Enabled = true;
                dateDataStart.Enabled = true;
                dateDataEnd.Enabled = true;
                timeDataStart.Enabled = true;
                timeDataEnd.Enabled = true;
            }
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stored immediately for the same reason as the run dates: the tick handler reads the run
        /// window only from the settings.
        /// </summary>
        private void timeStartExport_ValueChanged(object sender, EventArgs e)
        {
            RESTDataExportRegistry.SetTime(null, StartRunTimeKey, timeStartExport.Value);
        }

        private void timeStopExport_ValueChanged(object sender, EventArgs e)
        {
            RESTDataExportRegistry.SetTime(null, EndRunTimeKey, timeStopExport.Value);
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Resetting the count makes the new interval start counting from zero.
            iCurrentPassCount = 0;
            RESTDataExportRegistry.SetInt(null, ExportIntervalKey, listBox1.SelectedIndex);

            // Maps the list index to a number of one-minute ticks: 3, 6, 12, 24, 48, 96, 144 or
            // 288, so index 7 exports every 288 minutes; any other index, including -1 for no
            // selection, falls back to 3.
            switch (listBox1.SelectedIndex)
            {
                case 0:
                    iMaxPassCount = 3;
                    break;
                case 1:
                    iMaxPassCount = 6;
                    break;
                case 2:
                    iMaxPassCount = 12;
                    break;
                case 3:
                    iMaxPassCount = 24;
                    break;
                case 4:
                    iMaxPassCount = 48;
                    break;
                case 5:
                    iMaxPassCount = 96;
                    break;
                case 6:
                    iMaxPassCount = 144;
                    break;
                case 7:
                    iMaxPassCount = 288;
                    break;
                default:
                    iMaxPassCount = 3;
                    break;
            }
        }
    }
}
