/*
 * A Windows Forms dialog for exporting data: the user opens a database through an embedded
 * open-database control, moves nodes from one tree into a selection tree, sets a date and time
 * range, an interval, gap and error handling and output options, then exports through ExportLib.
 * Settings persist through DataExportRegistry. LoadControls runs at construction and after each
 * database is opened, and SaveControls runs before switching databases and on closing.
 * EnableControls recomputes which controls are usable after almost every change, keyed mainly on
 * whether _db holds an open database.
 */
using ExportLib;
using LorsaNor;
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Utility;
using DataExport.Properties;

namespace DataExport
{
    #region MAIN_FORM
    public partial class MainForm : Form
    {
        /// <summary>
        /// Embedded database picker shown inside databasePanel; its SelectedDatabase supplies the
        /// connection string when the open button is clicked.
        /// </summary>
        protected DatabaseForm.OpenDatabaseForm _odf;
        /// <summary>
        /// Null means no database is open; EnableControls disables nearly every input in that
        /// state, and the catch in bOpenDatabase_Click resets it to null on failure.
        /// </summary>
        protected Database _db = null;

        public MainForm()
        {
            InitializeComponent();
            var config = new DatabaseForm.DatabaseConfig(true);
            // The picker fills the panel, replacing whatever the designer placed there.
            _odf = new DatabaseForm.OpenDatabaseForm(config, DatabaseForm.OpenDatabaseForm.ENUM_DB_VERSION_SUPPORT.SUPPORTED_VERSION);

            _odf.Dock = DockStyle.Fill;
            databasePanel.Controls.Clear();
            databasePanel.Controls.Add(_odf);

            // Item order matters: the registry stores the selected index, not the enum value, so
            // reordering or inserting items changes what previously saved settings mean.
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Raw, Resources.RawData));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute1, Resources.Minute1));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute5, Resources.Minute5));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute15, Resources.Minute15));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute30, Resources.Minute30));
            timeInterval.Items.Add(new ListItem<TimeInterval>(TimeInterval.Minute60, Resources.Minute60));
            timeInterval.SelectedIndex = 0;

            gapHandling.Items.Add(new ListItem<GapHandling>(GapHandling.Zero, Resources.ZeroReading));
            gapHandling.Items.Add(new ListItem<GapHandling>(GapHandling.FillForward, Resources.FillForward));
            gapHandling.Items.Add(new ListItem<GapHandling>(GapHandling.FillBackward, Resources.FillBackward));
            gapHandling.Items.Add(new ListItem<GapHandling>(GapHandling.Interpolation, Resources.Interpolation));
            gapHandling.SelectedIndex = 0;

            errorHandling.Items.Add(new ListItem<ErrorHandling>(ErrorHandling.Zero, Resources.ZeroReading));
            errorHandling.Items.Add(new ListItem<ErrorHandling>(ErrorHandling.FillForward, Resources.FillForward));
            errorHandling.Items.Add(new ListItem<ErrorHandling>(ErrorHandling.FillBackward, Resources.FillBackward));
            errorHandling.Items.Add(new ListItem<ErrorHandling>(ErrorHandling.Interpolation, Resources.Interpolation));
            errorHandling.Items.Add(new ListItem<ErrorHandling>(ErrorHandling.Approximated, Resources.Approximated));
            errorHandling.SelectedIndex = 0;

            // At this point _db is still null, so LoadControls restores only the global settings
            // and returns before touching the per-database selection.
            LoadControls();

            EnableControls();
        }

        /// <summary>
        /// Recomputes enabled state from the current data rather than tracking it incrementally.
        /// Export needs an open database, at least one top-level node in selectedData and a
        /// non-empty output path; Remove needs a selected node in selectedData, which RemoveData
        /// relies on.
        /// </summary>
        private void EnableControls()
        {
            bool has_database = _db != null;

            dateStart.Enabled = has_database;
            dateEnd.Enabled = has_database;
            timeStart.Enabled = has_database;
            timeEnd.Enabled = has_database;

            nodeTree.Enabled = has_database;
            selectedData.Enabled = has_database;

            bAddData.Enabled = false;
            bRemoveData.Enabled = false;

            timeInterval.Enabled = has_database;
            gapHandling.Enabled = has_database;
            errorHandling.Enabled = has_database;

            outputFileText.Enabled = has_database;
            outputFileBrowse.Enabled = has_database;
            timeStartClock.Enabled = has_database;
            timeEndClock.Enabled = has_database;
            oneSitePerFile.Enabled = has_database;
            emitDeviceNames.Enabled = has_database;
            emitSiteInfo.Enabled = has_database;
            emitDeviceInfo.Enabled = has_database;

            bAddData.Enabled = has_database && nodeTree.Nodes.Count > 0;
            bRemoveData.Enabled = has_database && selectedData.SelectedNode != null;
            bExport.Enabled = has_database && selectedData.Nodes.Count > 0 && !String.IsNullOrEmpty(outputFileText.Text);

        }

        #region REGISTRY

        /// <summary>
        /// Registry value names. Calls passing a null instance store global settings;
        /// SelectedDataKey alone is stored under a per-database instance name.
        /// </summary>
        private const string OutputKey = "Output";
        private const string StartDateKey = "StartDate";
        private const string StartTimeKey = "StartTime";
        private const string EndDateKey = "EndDate";
        private const string EndTimeKey = "EndTime";
        private const string SelectedDataKey = "SelectedData";
        private const string TimeIntervalKey = "TimeInterval";
        private const string GapHandlingKey = "GapHandling";
        private const string ErrorHandlingKey = "ErrorHandling";
        private const string OneSitePerFileKey = "OneSitePerFile";
        private const string EmitDeviceNamesKey = "EmitDeviceNames";
        private const string EmitSiteInfoKey = "EmitSiteInfo";
        private const string EmitDeviceInfoKey = "EmitDeviceInfo";

        /// <summary>
        /// Restores global settings with defaults of now, index 0 or false when a value is absent,
        /// then, only if a database with a non-empty connect string is open, restores that
        /// database's node selection.
        /// </summary>
        private void LoadControls()
        {
            DateTime now = DateTime.Now;

            outputFileText.Text = DataExport.DataExportRegistry.GetString(null, OutputKey, "");

            dateStart.SelectionStart = DataExport.DataExportRegistry.GetDate(null, StartDateKey, now);
            dateEnd.SelectionStart = DataExport.DataExportRegistry.GetDate(null, EndDateKey, now);

            timeStart.Value = DataExport.DataExportRegistry.GetTime(null, StartTimeKey, now);
            timeEnd.Value = DataExport.DataExportRegistry.GetTime(null, EndTimeKey, now);

            timeInterval.SelectedIndex = DataExport.DataExportRegistry.GetInt(null, TimeIntervalKey, 0);
            gapHandling.SelectedIndex = DataExport.DataExportRegistry.GetInt(null, GapHandlingKey, 0);
            errorHandling.SelectedIndex = DataExport.DataExportRegistry.GetInt(null, ErrorHandlingKey, 0);
            oneSitePerFile.Checked = DataExport.DataExportRegistry.GetBool(null, OneSitePerFileKey, false);

            emitDeviceNames.Checked = DataExport.DataExportRegistry.GetBool(null, EmitDeviceNamesKey, false);
            emitSiteInfo.Checked = DataExport.DataExportRegistry.GetBool(null, EmitSiteInfoKey, false);
            emitDeviceInfo.Checked = DataExport.DataExportRegistry.GetBool(null, EmitDeviceInfoKey, false);

            if (_db == null) return;

            if (String.IsNullOrEmpty(_db.ConnectString)) return;

            // Backslashes become underscores so the connect string works as one instance key name.
            // SaveControls writes the selection under the same transformed name, so both places
            // must change together. Without a matching instance, the selection list is emptied.
            var instances = DataExport.DataExportRegistry.GetInstances().Where(i => i == _db.ConnectString.Replace('\\', '_')).ToList();
            // Database is assigned before FromString so the selection tree can resolve the stored
            // nodes against the open database.
            selectedData.Database = _db;
            if (instances.Count == 0)
            {
                selectedData.FromString("");
                return;
            }

            string instance = instances[0];
            selectedData.FromString(DataExport.DataExportRegistry.GetString(instance, SelectedDataKey, ""));
        }

        /// <summary>
        /// Mirror of LoadControls: writes every global setting, the picker's current connection
        /// string, and, when a database is open, the serialized selection under the
        /// connect-string-derived instance name.
        /// </summary>
        private void SaveControls()
        {
            DataExport.DataExportRegistry.SetString(null, OutputKey, outputFileText.Text);

            DataExport.DataExportRegistry.SetDate(null, StartDateKey, dateStart.SelectionStart);
            DataExport.DataExportRegistry.SetDate(null, EndDateKey, dateEnd.SelectionStart);

            DataExport.DataExportRegistry.SetTime(null, StartTimeKey, timeStart.Value);
            DataExport.DataExportRegistry.SetTime(null, EndTimeKey, timeEnd.Value);

            DataExport.DataExportRegistry.SetInt(null, TimeIntervalKey, timeInterval.SelectedIndex);
            DataExport.DataExportRegistry.SetInt(null, GapHandlingKey, gapHandling.SelectedIndex);
            DataExport.DataExportRegistry.SetInt(null, ErrorHandlingKey, errorHandling.SelectedIndex);
            DataExport.DataExportRegistry.SetBool(null, OneSitePerFileKey, oneSitePerFile.Checked);

            DataExport.DataExportRegistry.SetBool(null, EmitDeviceNamesKey, emitDeviceNames.Checked);
            DataExport.DataExportRegistry.SetBool(null, EmitSiteInfoKey, emitSiteInfo.Checked);
            DataExport.DataExportRegistry.SetBool(null, EmitDeviceInfoKey, emitDeviceInfo.Checked);

            // Saved from the picker even when no database has been opened, so it reflects the last
            // choice in the picker rather than the last successful open.
            if (_odf.SelectedDatabase != null)
            {
                Utility.Registry.SetSettingsString("MainDatabasePath", _odf.SelectedDatabase.ConnectionString);
            }

            if (_db == null) return;

            if (String.IsNullOrEmpty(_db.ConnectString)) return;

            DataExport.DataExportRegistry.SetString(_db.ConnectString.Replace('\\', '_'), SelectedDataKey, selectedData.ToString());
        }

        #endregion

        #region MISC_CONTROLS

        private void outputFileText_TextChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void outputFileBrowse_Click(object sender, EventArgs e)
        {
            // With one site per file the output is a folder, so a folder dialog is used; its start
            // path is the parent of the current text, for example a text of C:\out\data starts the
            // dialog at C:\out.
            if (oneSitePerFile.Checked)
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (!String.IsNullOrEmpty(outputFileText.Text))
                    fbd.SelectedPath = System.IO.Path.GetDirectoryName(outputFileText.Text);

                if (fbd.ShowDialog() != DialogResult.OK) return;

                outputFileText.Text = fbd.SelectedPath;
            }
            else
            {
                // The filter only offers CSV, but a typed path ending in .h still selects the
                // header exporter in bExport_Click.
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = @"CSV files (*.CSV)|*.CSV|All files (*.*)|*.*";

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    outputFileText.Text = sfd.FileName;
                }
            }

            EnableControls();
        }

        /// <summary>
        /// Saving happens before disposal, since SaveControls reads _db.ConnectString to name the
        /// instance key.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveControls();

            if (_db != null)
            {
                _db.Dispose();
            }
        }

        /// <summary>
        /// Builds the export parameters from the controls and dispatches on the output path's
        /// extension; any exception from either exporter is logged and shown rather than
        /// propagated.
        /// </summary>
        private void bExport_Click(object sender, EventArgs e)
        {
            try
            {
                var dataSetIds = selectedData.GetDataSets();
                // Returns silently when the selection yields no data sets, even though the button
                // was enabled.
                if (dataSetIds.Count == 0) return;

                // A path ending in a separator has an empty file name, so for single-file output
                // such a path is rejected with a message.
                if ((!oneSitePerFile.Checked) && String.IsNullOrEmpty(System.IO.Path.GetFileName(outputFileText.Text)))
                {
                    MessageBox.Show(Resources.MustBeFile);
                    return;
                }
                // Comparison is case-insensitive because the extension is upper-cased: "out.h" and
                // "OUT.H" both use ExportCPP, while any other extension, none, or a folder path
                // goes to ExportCSV.
                if (System.IO.Path.GetExtension(outputFileText.Text).ToUpper() == ".H")
                {
                    ExportLib.ExportCPP export = new ExportLib.ExportCPP();

                    // Start and end combine the calendar's selected day with only the time of day
                    // from the picker: a selection at midnight of a day plus a picker showing
                    // 14:30:00 gives 14:30 on that day. The combo items are cast back to their
                    // ListItem types to recover the enum values.
                    export.Export(_db.Connection, null,
                        new Converter(),
                        dataSetIds,
                        dateStart.SelectionStart.AddTicks(timeStart.Value.TimeOfDay.Ticks),
                        dateEnd.SelectionStart.AddTicks(timeEnd.Value.TimeOfDay.Ticks),
                        (this.timeInterval.Items[this.timeInterval.SelectedIndex] as ListItem<TimeInterval>).Value,
                        (this.gapHandling.Items[this.gapHandling.SelectedIndex] as ListItem<GapHandling>).Value,
                        (this.errorHandling.Items[this.errorHandling.SelectedIndex] as ListItem<ErrorHandling>).Value,
                        this.outputFileText.Text,
                        this.oneSitePerFile.Checked,
                        this.emitDeviceNames.Checked,
                        this.emitSiteInfo.Checked,
                        this.emitDeviceInfo.Checked);
                }
                else
                {
                    ExportLib.ExportCSV export = new ExportLib.ExportCSV();

                    export.Export(_db.Connection, null,
                        new Converter(),
                        dataSetIds,
                        dateStart.SelectionStart.AddTicks(timeStart.Value.TimeOfDay.Ticks),
                        dateEnd.SelectionStart.AddTicks(timeEnd.Value.TimeOfDay.Ticks),
                        (this.timeInterval.Items[this.timeInterval.SelectedIndex] as ListItem<TimeInterval>).Value,
                        (this.gapHandling.Items[this.gapHandling.SelectedIndex] as ListItem<GapHandling>).Value,
                        (this.errorHandling.Items[this.errorHandling.SelectedIndex] as ListItem<ErrorHandling>).Value,
                        this.outputFileText.Text,
                        this.oneSitePerFile.Checked,
                        this.emitDeviceNames.Checked,
                        this.emitSiteInfo.Checked,
                        this.emitDeviceInfo.Checked);
                }

                MessageBox.Show(Resources.ExportComplete);

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                MessageBox.Show(string.Format(Resources.ExportFailed, ex.Message));
            }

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
        /// Order matters here: the previous database's selection is saved under its own key before
        /// _db is replaced, then the old connection is disposed, the new one opened, and its
        /// settings loaded before the trees are rebuilt.
        /// </summary>
        private void bOpenDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                SaveControls();

                if (_db != null)
                {
                    _db.Dispose();
                }

                // Any exception here, including one from reading the picker's selection or from
                // Open, lands in the catch below.
                _db = new Database( _odf.SelectedDatabase.ConnectionString );
                _db.Open();

                LoadControls();

                nodeTree.Database = _db;
                selectedData.Database = _db;
                nodeTree.BuildFromDatabase();

            }
            catch (Exception ex)
            {
                // The old instance was already disposed above, so leaving it in _db would let
                // later code use a disposed object.
                _db = null; // Set back to null so indicates not connect to database
                MessageBox.Show("Cannot open the database");
                Logger.LogError(ex);
            }
            finally
            {
                // Runs on both success and failure so the controls match the new value of _db.
                EnableControls();
            }

        }

        #endregion

        #region DATA_SELECTION

        /// <summary>
        /// Adds the node and then recurses depth-first through its children from the connection
        /// cache, so adding a parent brings in its whole subtree. A lookup failure is logged and
        /// stops only that branch; the node itself stays added.
        /// </summary>
        private void AddData(NodeDef nd)
        {
            selectedData.AddNode(nd);

            try
            {
                var childNodeList = _db.Connection.Cache.GetNodesByParentID(null, nd.ID);

                foreach (NodeDef childNodeDef in childNodeList)
                {
                    AddData(childNodeDef);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("MainForm.AddData():  Node " + nd.ID.ToString() + " not found: " + ex);
            }

            // Runs once per recursive call, so a large subtree refreshes the controls many times.
            EnableControls();
        }

        /// <summary>
        /// Relies on the Remove button being enabled only when selectedData has a selected node;
        /// called otherwise, SelectedNode would be null.
        /// </summary>
        private void RemoveData()
        {
            NodeDef nd = (NodeDef)selectedData.SelectedNode.Tag;

            selectedData.DeleteNode(nd);

            EnableControls();
        }
        #endregion

        private void nodeTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The tree's own selection handling runs first so the selection state is up to date
            // before the buttons are re-enabled.
            nodeTree.NTAfterSelect(e);

            EnableControls();
        }

        private void bAddData_Click(object sender, EventArgs e)
        {
            // The tag of each tree node is expected to hold its NodeDef.
            if (nodeTree.SelectedNode == null) return;
            AddData((NodeDef)nodeTree.SelectedNode.Tag);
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

        private void timeStartClock_Click(object sender, EventArgs e)
        {
            // Resets the start time to midnight; only the time-of-day part matters, because
            // bExport_Click takes just TimeOfDay from this picker.
            this.timeStart.Value = new DateTime(2011, 1, 1, 0, 0, 0);
        }

        private void timeEndClock_Click(object sender, EventArgs e)
        {
            // Same reset for the end time, which with the end calendar date gives an end of
            // midnight on that day.
            this.timeEnd.Value = new DateTime(2011, 1, 1, 0, 0, 0);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {

        }
    }

    #endregion

}
