/*
 * Shows the most recent data samples for the selected recent-measurement configuration in a
 * read-only grid, with buttons for sorting, printing, preview, refresh and the site configuration
 * and filter dialogs. The constructor loads configuration definitions, splits their ids into
 * permanent and other lists, and loads the matching entry definitions. It then builds a
 * RecentMeasurementConfigurations from both lists and fills the grid. DisplayMeasurementTable
 * matches each entry of the selected configuration against the latest samples and formats readings
 * through FormatData. Sort state lives in sortedColumn_ and sortOrder_ and is exchanged with the
 * stored configuration as a five-letter string of N, A and D, one letter per column. On OK, a
 * dialog's result replaces the configurations object, SaveConfigEntryDefs rewrites the stored
 * entries, and the grid is redrawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;

using DataTypeLib;
using LorsaNor;
using Utility;

namespace Telnovex.UI
{
    public partial class RecentMeasurementForm : Form
    {
        /// <summary>
        /// Holds the configurations and which one is selected. Every display, sort save and close
        /// reads Configurations[Selection], so this must be built before DisplayMeasurementTable
        /// runs.
        /// </summary>
        private RecentMeasurementConfigurations m_recentMeasurementConfigurations;
        /// <summary>
        /// Supplies the connection for every read and is the target of each configuration Update
        /// call.
        /// </summary>
        private IDatabase m_database;

        /// <summary>
        /// Reads configuration definitions; m_RMSConfigEntry reads, deletes and creates the entries
        /// that belong to them.
        /// </summary>
        private RMSConfig m_RMSConfig;
        private RMSConfigEntry m_RMSConfigEntry;

        private List<QueryProperties> m_configQueryProps;
        /// <summary>
        /// Ids of non-permanent configurations, whose stored entries SaveConfigEntryDefs deletes
        /// and rewrites, and ids of permanent ones, whose entries are only read.
        /// </summary>
        private List<long> m_configEntryQueryProps, m_readOnlyConfigEntryQueryProps;

        private List<RMSConfigDef> m_configDefsList;
        /// <summary>
        /// Entry definitions currently in effect. DisplayMeasurementTable builds rows from this
        /// list, and SaveConfigEntryDefs replaces it.
        /// </summary>
        private List<RMSConfigEntryDef> m_configEntryDefsList;

        private PrintDocument m_printDocument;
        private PrintDialog m_printDialog;
        /// <summary>
        /// Built fresh by SetupPrintView before each print or preview; HandlePrintPageEvent draws
        /// pages through it.
        /// </summary>
        private DataGridViewPrinter m_dataGridViewPrinter;

        private Dictionary<DataTypeID, MDataType> dataConversions_;

        #region Constructor
        /// <summary>
        /// Order matters here. InitializeQueries must fill the id lists before
        /// RetrieveConfigEntryDefs filters entries by them, and the configurations object must
        /// exist before DisplayMeasurementTable reads its selection. Debug timings are logged only
        /// when the RMS log flag is on.
        /// </summary>
        public RecentMeasurementForm(IDatabase database)
        {
            bool log = Registry.GetLogEnabled("RMS");
            Utility.Timer timer = new Utility.Timer();
            timer.Start();

            m_recentMeasurementConfigurations = null;
            m_database = database;

            m_configDefsList = new List<RMSConfigDef>();
            m_configEntryDefsList = new List<RMSConfigEntryDef>();

            m_RMSConfig = new RMSConfig(m_database.Connection);
            m_RMSConfigEntry = new RMSConfigEntry(m_database.Connection);

            m_configQueryProps = new List<QueryProperties>();
            m_configEntryQueryProps = new List<long>();
            m_readOnlyConfigEntryQueryProps = new List<long>();

            dataConversions_ = new Dictionary<DataTypeID, MDataType>();

            InitializeQueries();

            // Required for Windows Form Designer support
            InitializeComponent();
            dataGridRecentMeasurement.AutoSize = true;

            Utility.Timer timer2 = new Utility.Timer();
            timer2.Start();

            // Loads entry definitions for the ids just gathered, with permanent configurations
            // first.
            RetrieveConfigEntryDefs();

            timer2.Stop();
                
            if (log)
            {
                Logger.LogDebug("RetrieveConfigEntryDefs: " + timer2.ElapsedMS.ToString());
            }

            timer2.Start();

            // Built from the two lists just filled, with no transaction.
            m_recentMeasurementConfigurations = new RecentMeasurementConfigurations(m_database.Connection, null, m_configDefsList, m_configEntryDefsList);
            
            timer2.Stop();

            if (log)
            {
                Logger.LogDebug("new RecentMeasurementConfigurations: " + timer2.ElapsedMS.ToString());
            }

            timer2.Start();

            // An exception rethrown by SortGrid at the end of this call is not caught here, so it
            // leaves the constructor.
            DisplayMeasurementTable(m_database.Connection, null);
            
            timer2.Stop();

            if (log)
            {
                Logger.LogDebug("DisplayMeasurementTable: " + timer2.ElapsedMS.ToString());
            }

            // The print document is created after the grid is filled and before
            // SetPrintDocumentSettings, which writes into it.
            m_printDocument = new PrintDocument();
            m_printDocument.PrintPage += new PrintPageEventHandler(HandlePrintPageEvent);
            m_printDocument.DocumentName = "Most Recent Measurements";

            // Seeds the document with a fresh dialog's default settings, so Print Preview has
            // settings before the user has ever opened the print dialog.
            InitializePrintDialog();
            SetPrintDocumentSettings(m_printDialog);

            timer.Stop();

            // The flag is read from the registry again here. When it is set, the total open time
            // is logged and also shown in a message box.
            if (Registry.GetLogEnabled("RMS"))
            {
                string MCSmsg;

                MCSmsg = "RMS: " + timer.ElapsedMS + " ms to open";
                Logger.LogDebug(MCSmsg);
                MessageBox.Show(MCSmsg);
            }
        }

        /// <summary>
        /// Reads every configuration definition with no filter. Each id goes into exactly one of
        /// the two id lists according to isPermanent, and every definition is kept in
        /// m_configDefsList.
        /// </summary>
        private void InitializeQueries()
        {
            RMSConfigDef[] configDefs = m_RMSConfig.Read(null, null);
            foreach (RMSConfigDef configDef in configDefs)
            {
                m_configDefsList.Add(configDef);

                if (configDef.isPermanent)
                {
                    m_readOnlyConfigEntryQueryProps.Add(configDef.id);
                }
                else
                {
                    m_configEntryQueryProps.Add(configDef.id);
                }
            }
        }
        #endregion

        #region Display Table Functions
        /// <summary>
        /// Rebuilds the grid for the selected configuration. An entry that names a unit and data
        /// set gives at most one row, from the first matching sample. A wildcard entry, with zero
        /// site and unit ids and an empty data set name, gives one row per sample of its data type,
        /// with names looked up in the cache. Errors are reported per entry, so one bad entry does
        /// not stop the rest.
        /// </summary>
        private void DisplayMeasurementTable(IDatabaseConnection conn, IDatabaseTransaction trans)
        {
            // Preallocate table columns
            dataGridRecentMeasurement.ColumnCount = 0;
            // Dropping to zero columns first discards the previous layout before the five named
            // columns are recreated for this display.
            dataGridRecentMeasurement.ColumnCount = 5;
            dataGridRecentMeasurement.Columns[0].Name = BradeTra.Properties.Resources.RecentMeasurementSites;
            dataGridRecentMeasurement.Columns[1].Name = BradeTra.Properties.Resources.RecentMeasurementModuleName;
            dataGridRecentMeasurement.Columns[2].Name = BradeTra.Properties.Resources.RecentMeasurementParameter;
            dataGridRecentMeasurement.Columns[3].Name = BradeTra.Properties.Resources.RecentMeasurementValue;
            dataGridRecentMeasurement.Columns[4].Name = BradeTra.Properties.Resources.RecentMeasurementTimeStamp;

            // Clear any current binding
            dataGridRecentMeasurement.DataSource = null;

            for (int i = 0; i < dataGridRecentMeasurement.ColumnCount; i++)
            {
                // Programmatic mode stops the grid from sorting itself on a header click.
                // dataGridRecentMeasurement_ColumnHeaderMouseClick and SortGrid do the sorting and
                // set the glyphs instead.
                dataGridRecentMeasurement.Columns[i].SortMode = DataGridViewColumnSortMode.Programmatic;
                dataGridRecentMeasurement.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
            }

            // No column counts as sorted until SortGrid applies the stored order at the end.
            sortedColumn_ = -1;
            sortOrder_ = SortOrder.None;

            try
            {
                Data data = new Data(m_database.Connection);
                DataSample[] dataSample = data.MostRecentData(null);

                #region Get dataset_id -> node name map
                // Maps data set ids to their nodes, used to name wildcard rows. Dictionary.Add
                // throws on a repeated key and the empty catch swallows that, so the first node
                // seen for an id is kept.
                Dictionary<DataSetID, NodeDef> nodeList = new Dictionary<DataSetID, NodeDef>();
                foreach(NodeDef node in conn.Cache.GetAllNodes(null))
                {
                    if(node.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET)
                    {
                        try 
                        {
                            nodeList.Add((DataSetID)node.Pointer, node);
                        }
                        catch {}
                    }
                }
                #endregion
                
                foreach (RMSConfigEntryDef currEntry in m_configEntryDefsList)
                {
                    try
                    {
                        // Entries of other configurations are skipped, so only the selected
                        // configuration is shown.
                        if (currEntry.rmsConfigID ==
                            m_recentMeasurementConfigurations.Configurations[m_recentMeasurementConfigurations.Selection].ConfigurationID)
                        {
                            foreach (DataSample currData in dataSample)
                            {
                                // On an exact unit and data set match, the row uses the names
                                // stored in the entry, and the break limits it to one row per
                                // entry.
                                if (currData.unitID == currEntry.unitID &&
                                    currData.dataSetID == currEntry.dataSetID)
                                {
                                    String readingString = FormatData(data, currData);
                                    
                                    dataGridRecentMeasurement.Rows.Add(new Object[] { currEntry.siteName,
                                                                                      currEntry.unitName,
                                                                                      currEntry.dataSetName,
                                                                                      readingString,
                                                                                      currData.acquisitionTime });
                                    break;
                                }
                                else if (0 == currEntry.siteID && 0 == currEntry.unitID &&
                                        "" == currEntry.dataSetName && currData.dataType == currEntry.dataTypeID)
                                {
                                    // Wildcard branch: there is no break, so every sample of the
                                    // entry's data type adds a row. Each name starts as Unknown
                                    // and stays so if its lookup throws, and the row is still
                                    // added.
                                    String dataSetName = "Unknown";
                                    try
                                    {
                                        // A data set id missing from nodeList throws
                                        // KeyNotFoundException. It is logged and shown, and the
                                        // name stays Unknown.
                                        dataSetName = nodeList[currData.dataSetID].Name;
                                    }
                                    catch (Exception err)
                                    {
                                        Logger.LogError(err.ToString());
                                        MessageBox.Show(err.Message);
                                    }

                                    String moduleName = "Unknown";
                                    String siteName = "Unknown"; ;

                                    String readingString = "Unknown";

                                    try
                                    {
                                        UnitDef unit = conn.Cache.GetUnitByUnitID(trans, currData.unitID);
                                        // Each unit type takes its module text from a different
                                        // cache lookup and field. Types not listed leave it
                                        // Unknown.
                                        switch (unit.unitPointer.UnitType)
                                        {
                                            case UNIT_TYPE.DEVICE:
                                                moduleName = conn.Cache.GetDeviceByDeviceID(
                                                    trans, (DeviceID)unit.unitPointer).m_strModelNumber;
                                                break;
                                            case UNIT_TYPE.MGD:
                                                moduleName = conn.Cache.GetMGDDeviceByMGDDeviceID(
                                                    trans, (MGDDeviceID)unit.unitPointer).m_szSiteID;
                                                break;
                                            case UNIT_TYPE.MODULE:
                                                moduleName = conn.Cache.GetModuleByModuleID(
                                                    trans, (ModuleID)unit.unitPointer).m_strModuleName;
                                                break;
                                            case UNIT_TYPE.CMDEVICE:
                                                moduleName = conn.Cache.GetCMDeviceByDeviceID(
                                                   trans, (CMDeviceID)unit.unitPointer)._moduleName;
                                                break;
                                        }

                                        siteName = conn.Cache.GetSiteBySiteID(trans, unit.siteID).description;

                                        // Formatted last, so a failed unit or site lookup also
                                        // leaves the reading as Unknown.
                                        readingString = FormatData(data, currData);
                                    }
                                    catch (Exception err)
                                    {
                                        Logger.LogError(err.ToString());
                                        MessageBox.Show(err.Message);
                                    }
                                    
                                    dataGridRecentMeasurement.Rows.Add(new Object[] { siteName,
                                                                                      moduleName,
                                                                                      dataSetName,
                                                                                      readingString,
                                                                                      currData.acquisitionTime });
                                }
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        // Reports the failure for this entry, then carries on with the next one.
                        Logger.LogError(err.ToString());
                        MessageBox.Show(err.Message);
                    }
                }
            }
            catch (Exception err)
            {
                // Reached when reading samples or building nodeList fails; rows added before the
                // failure stay in the grid.
                Logger.LogError(err.ToString());
                MessageBox.Show(err.Message);
            }

            // Runs even after an error, so the columns are sized and the stored sort is applied to
            // whatever rows exist.
            SizeColumns();
            SortGrid(m_recentMeasurementConfigurations.Configurations[m_recentMeasurementConfigurations.Selection].ColumnSort);
        }
       
        /// <summary>
        /// Turns one sample into display text. An HVAC instant state sample carrying HVAC state
        /// info shows an integer built from the first four extended bytes. Every other sample is
        /// converted by the MDataType from GetConversion and shown with three decimals and the
        /// destination units. Any exception, including fewer than four extended bytes, returns the
        /// raw reading in angle brackets, such as &lt;12.345&gt;.
        /// </summary>
        private string FormatData(Data d, DataSample ds)
        {
            try
            {
                if (ds.dataType == new DataTypeID(ENUM_DATA_TYPE.TYPE_MS_HVAC_INSTANT_STATE) &&
                    ds.extendedInfoType == ExtendedDataInfoType.HVAC_STATE_INFO)
                {
                    byte[] stateInfo = d.ReadEventExtendedInfo(null, ds.extendedInfoID);
                    // Little-endian assembly: bytes 0x02, 0x01, 0x00, 0x00 give 2 + 256 = 258.
                    int state = stateInfo[0] + (stateInfo[1] << 8) + (stateInfo[2] << 16) + (stateInfo[3] << 24);
                    return state.ToString();
                }
                else
                {
                    MDataType conversion = GetConversion(d.Connection, ds.dataType);
                    // A converted value of 21.5 becomes 21.500, followed by a space and the unit
                    // text.
                    return conversion.dConvert(ds.reading, 1).ToString("F3") + " " + conversion.strGetDestinationUnits(true);
                }
            }
            catch (Exception err)
            {
                Logger.LogError(err.ToString());
                return "<" + ds.reading.ToString("F3") + ">";
            }
        }

        /// <summary>
        /// Applies a five-letter sort string such as NNNDN. Only the first A or D counts: its
        /// position picks the column and the letter picks the direction, so NNNDN sorts the value
        /// column descending. A string with neither letter leaves rows in the order they were
        /// added, with no glyph. The position must be a valid column index. Any exception is logged
        /// and rethrown.
        /// </summary>
        private void SortGrid(string sort)
        {
            try
            {
                for (int i = 0; i < dataGridRecentMeasurement.ColumnCount; i++)
                {
                    // All glyphs are cleared first, so only the newly sorted column shows one.
                    dataGridRecentMeasurement.Columns[i].SortMode = DataGridViewColumnSortMode.Programmatic;
                    dataGridRecentMeasurement.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
                }

                char[] sortChar = { 'A', 'D' };
                int sortIndex = sort.IndexOfAny(sortChar);

                if (-1 == sortIndex)
                {
                    return;
                }

                ListSortDirection direction = (sort[sortIndex] == 'A') ?
                    ListSortDirection.Ascending : ListSortDirection.Descending;


                // The value and timestamp columns use their own comparers. Value cells hold
                // formatted strings, which a plain column sort would compare as text.
                if (3 == sortIndex) // Value column
                {
                    dataGridRecentMeasurement.Sort(new DataReadingComparer(direction));
                }
                else if(4 == sortIndex) // TimeStamp
                {
                    dataGridRecentMeasurement.Sort(new DataAcquisitionComparer(direction));
                }
                else
                {
                    dataGridRecentMeasurement.Sort(dataGridRecentMeasurement.Columns[sortIndex], direction);
                }
                dataGridRecentMeasurement.Columns[sortIndex].HeaderCell.SortGlyphDirection =
                    (direction == ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending;

                // Recorded so GetSortOrder can later rebuild the same string.
                sortedColumn_ = sortIndex;
                sortOrder_ = dataGridRecentMeasurement.Columns[sortIndex].HeaderCell.SortGlyphDirection;
            }
            catch (Exception err)
            {
                Logger.LogError(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// Inverse of SortGrid. It returns NNNNN when nothing is sorted; otherwise it puts A or D
        /// at the sorted column, so column 4 descending gives NNNND. The array length matches the
        /// five grid columns, and sortedColumn_ must be below five.
        /// </summary>
        private String GetSortOrder()
        {
            try
            {
                char[] sort = { 'N', 'N', 'N', 'N', 'N' };
                if (-1 != sortedColumn_)
                {
                    switch (sortOrder_)
                    {
                        case SortOrder.Ascending:
                            sort[sortedColumn_] = 'A';
                            break;

                        case SortOrder.Descending:
                            sort[sortedColumn_] = 'D';
                            break;

                        default:
                            break;
                    }
                }
                StringBuilder sortOrder = new StringBuilder();
                sortOrder.Append(sort);
                return sortOrder.ToString();
            }
            catch (Exception err)
            {
                Logger.LogError(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// Auto-sizes every column to its content. It then spreads any spare width (grid width
        /// minus 4, less the row header and column widths) across the columns. With 23 spare pixels
        /// and five columns, each column gains 4, and the remaining 3 go one each to columns 0 to
        /// 2, which gain 5. If the content is already wider, the columns keep their auto sizes.
        /// </summary>
        private void SizeColumns()
        {
            int totalWidth = dataGridRecentMeasurement.RowHeadersWidth;
            for (int i = 0; i < dataGridRecentMeasurement.ColumnCount; i++)
            {
                dataGridRecentMeasurement.AutoResizeColumn(i);
                totalWidth += dataGridRecentMeasurement.Columns[i].Width;
            }

            int width = dataGridRecentMeasurement.Size.Width - 4;

            if (width > totalWidth)
            {
                int extendEach = (width - totalWidth) / dataGridRecentMeasurement.ColumnCount;
                int extraExtend = (width - totalWidth) % dataGridRecentMeasurement.ColumnCount;

                totalWidth = dataGridRecentMeasurement.RowHeadersWidth;

                for (int i = 0; i < dataGridRecentMeasurement.ColumnCount; i++)
                {
                    dataGridRecentMeasurement.Columns[i].Width += extendEach + ((i < extraExtend) ? 1 : 0);
                    totalWidth += dataGridRecentMeasurement.Columns[i].Width;
                }
            }

        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Saves the current sort into the selected configuration and the database before the
        /// dialog opens, so the sort is kept even if the dialog is cancelled. On OK, the dialog's
        /// configurations replace the current ones, their entries are rewritten, and the grid is
        /// redrawn. Errors are logged and rethrown.
        /// </summary>
        private void OnSiteConfigClicked(object sender, EventArgs e)
        {
            try
            {
                //save sort order in current config
                string sort = GetSortOrder();
                m_recentMeasurementConfigurations.Configurations[m_recentMeasurementConfigurations.Selection].ColumnSort = sort;
                m_recentMeasurementConfigurations.Configurations[m_recentMeasurementConfigurations.Selection].Update(m_database);
      
                SiteConfigurationForm form = new SiteConfigurationForm(m_recentMeasurementConfigurations);

                if (DialogResult.OK == form.ShowDialog())
                {
                    m_recentMeasurementConfigurations = form.SiteConfigurations;
                    SaveConfigEntryDefs();

                    DisplayMeasurementTable(m_database.Connection, null);
                }
            }
            catch (Exception err)
            {
                Logger.LogError(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// Re-reads the latest samples only; the entry definitions in memory are reused, and the
        /// grid takes the stored sort again.
        /// </summary>
        private void OnRefreshClicked(object sender, EventArgs e)
        {
            DisplayMeasurementTable(m_database.Connection, null);
        }

        /// <summary>
        /// Same OK flow as the site configuration button, but the current sort is not saved first.
        /// After redrawing, the grid takes the stored sort of whichever configuration is selected.
        /// Cancel changes nothing.
        /// </summary>
        private void OnFilterClicked(object sender, EventArgs e)
        {
            ConfigurationFilterForm form = new ConfigurationFilterForm(m_recentMeasurementConfigurations);

            if (DialogResult.OK == form.ShowDialog())
            {
                m_recentMeasurementConfigurations = form.FilterConfigurations;
                SaveConfigEntryDefs();
                DisplayMeasurementTable(m_database.Connection, null);
            }
        }

        /// <summary>
        /// Reads all entries once, then keeps only those of known configurations: permanent ones
        /// first, then the others, each group in id-list order. Entries whose configuration id is
        /// in neither list are dropped.
        /// </summary>
        private void RetrieveConfigEntryDefs()
        {
            m_configEntryDefsList.Clear();

            RMSConfigEntryDef[] configEntryDefs = m_RMSConfigEntry.Read(null, null);

            foreach (long id in m_readOnlyConfigEntryQueryProps)
            {
                RetrieveConfigEntryDefs(configEntryDefs, id);
            }

            foreach (long id in m_configEntryQueryProps)
            {
                RetrieveConfigEntryDefs(configEntryDefs, id);
            }
        }

        private void RetrieveConfigEntryDefs(RMSConfigEntryDef[] configEntryDefs, long id)
        {
            for (int j = 0; j < configEntryDefs.Length; j++)
            {
                if (configEntryDefs[j].rmsConfigID == id)
                {
                    RMSConfigEntryDef configEntryDef = configEntryDefs[j];

                    // Null names become empty strings, so the wildcard test on an empty data set
                    // name in DisplayMeasurementTable and the grid cells see text rather than
                    // null.
                    if (null == configEntryDef.siteName)
                    {
                        configEntryDef.siteName = "";
                    }
                    if (null == configEntryDef.unitName)
                    {
                        configEntryDef.unitName = "";
                    }
                    if (null == configEntryDef.dataSetName)
                    {
                        configEntryDef.dataSetName = "";
                    }
                    
                    m_configEntryDefsList.Add(configEntryDef);
                }
            }
        }

        /// <summary>
        /// Deletes the stored entries of every configuration id gathered as non-permanent in
        /// InitializeQueries or added here from non-ReadOnly configurations, then recreates entries
        /// only for configurations that are not ReadOnly.
        /// Permanent configurations are never deleted here. An entry whose configuration id is not
        /// found in Configurations counts as read-only and is not written.
        /// </summary>
        private void SaveConfigEntryDefs()
        {
            // The dialog's entries become the in-memory list that the next DisplayMeasurementTable
            // reads.
            List<RMSConfigEntryDef> configEntryDefsList = m_recentMeasurementConfigurations.GetConfigurationEntryDefs();

            m_configEntryDefsList = configEntryDefsList;

            foreach (IConfigurationSelection currSelection in m_recentMeasurementConfigurations.Configurations)
            {
                // Newly seen editable configurations are tracked, so their stored entries are
                // deleted on this save and on later ones. Ids already in either list are not added
                // twice.
                if (!currSelection.ReadOnly &&
                    !m_configEntryQueryProps.Contains(currSelection.ConfigurationID) &&
                    !m_readOnlyConfigEntryQueryProps.Contains(currSelection.ConfigurationID))
                {
                    m_configEntryQueryProps.Add(currSelection.ConfigurationID);
                }
            }

            // Deleting before creating means stored entries for tracked configurations are
            // replaced, not appended to.
            foreach (long id in m_configEntryQueryProps)
            {
                QueryProperties queryProp = new QueryProperties(QueryProperty.RMSCONFIGID, id);
                m_RMSConfigEntry.Delete(null, queryProp);
            }

            foreach (RMSConfigEntryDef configEntryDef in m_configEntryDefsList)
            {
                bool isReadOnly = true;
                foreach (IConfigurationSelection currSelection in m_recentMeasurementConfigurations.Configurations)
                {
                    if (configEntryDef.rmsConfigID == currSelection.ConfigurationID)
                    {
                        isReadOnly = currSelection.ReadOnly;
                        break;
                    }
                }
                if (!isReadOnly)
                {
                    // Only the ids and the data type are passed; the def's name fields are not
                    // part of this call.
                    m_RMSConfigEntry.Create(null, configEntryDef.rmsConfigID, configEntryDef.siteID, configEntryDef.unitID,
                                                             configEntryDef.dataSetID, configEntryDef.dataTypeID);
                }
            }
        }

        /// <summary>
        /// Nothing prints if the print dialog is cancelled. Otherwise a new grid printer is built,
        /// and PrintDocument raises PrintPage until HandlePrintPageEvent reports no more pages.
        /// </summary>
        private void OnPrintClicked(object sender, EventArgs e)
        {
            if (GetPrintSettings())
            {
                SetupPrintView();
                m_printDocument.Print();
            }
        }
        #endregion

        #region Print Functions
        /// <summary>
        /// Creates a new dialog limited to whole-document printing, with no page range, selection,
        /// print-to-file, help or network button.
        /// </summary>
        private void InitializePrintDialog()
        {
            m_printDialog = new PrintDialog();
            m_printDialog.AllowCurrentPage = false;
            m_printDialog.AllowPrintToFile = false;
            m_printDialog.AllowSelection = false;
            m_printDialog.AllowSomePages = false;
            m_printDialog.PrintToFile = false;
            m_printDialog.ShowHelp = false;
            m_printDialog.ShowNetwork = false;
        }

        /// <summary>
        /// Recreates the dialog each time, so the dialog does not preselect earlier choices. It
        /// returns false on anything but OK and then leaves the document settings unchanged.
        /// </summary>
        private bool GetPrintSettings()
        {
            InitializePrintDialog();

            if (DialogResult.OK != m_printDialog.ShowDialog())
            {
                return false;
            }
            SetPrintDocumentSettings(m_printDialog);

            return true;
        }

        private void SetPrintDocumentSettings(PrintDialog printDialog)
        {
            // Set the printer settings and page settings to the print documents settings.
            m_printDocument.PrinterSettings = printDialog.PrinterSettings;
            m_printDocument.DefaultPageSettings = printDialog.PrinterSettings.DefaultPageSettings;
            // PrintDocument margins are in hundredths of an inch, so 40 gives 0.4 inch on each
            // side.
            m_printDocument.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
        }

        private void SetupPrintView()
        {
            // A new printer object is built for every print and preview, from the grid and the
            // shared print document, with the title in 18 point bold Arial.
            m_dataGridViewPrinter = new DataGridViewPrinter(this.dataGridRecentMeasurement, m_printDocument, true, true,
                                            "Most Recent Measurements", new Font("Arial", 18, FontStyle.Bold, GraphicsUnit.Point),
                                            Color.Black, true);
        }

        private void HandlePrintPageEvent(object sender, PrintPageEventArgs e)
        {
            // PrintDocument keeps raising PrintPage while this is true, so DrawDataGridView's
            // result decides whether another page follows. SetupPrintView must have run first.
            e.HasMorePages = m_dataGridViewPrinter.DrawDataGridView(e.Graphics);
        }

        /// <summary>
        /// Uses the document's current settings without showing the print dialog. Until the user
        /// prints, these are the defaults set in the constructor.
        /// </summary>
        private void OnPrintPreviewClicked(object sender, EventArgs e)
        {
            SetupPrintView();
            PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
            printPreviewDialog.Document = m_printDocument;
            printPreviewDialog.Size = new Size(700, 900);
            printPreviewDialog.ShowDialog();
        }
#endregion

        /// <summary>
        /// Stores the current sort in the selected configuration and the database, so
        /// DisplayMeasurementTable restores it when the form is opened again.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            //save sort order in current config
            string sort = GetSortOrder();
            m_recentMeasurementConfigurations.Configurations[m_recentMeasurementConfigurations.Selection].ColumnSort = sort;
            m_recentMeasurementConfigurations.Configurations[m_recentMeasurementConfigurations.Selection].Update(m_database);
        }

        /// <summary>
        /// Cycles the clicked column between ascending and descending, clears any other sorted
        /// column, then lets SortGrid apply the result. From NNANN, clicking column 4 gives NNNNA
        /// (timestamp ascending), and a second click gives NNNND. A D goes back to A, never to
        /// unsorted.
        /// </summary>
        private void dataGridRecentMeasurement_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //convert sort to string
            string sortOrder = GetSortOrder();
            StringBuilder sort = new StringBuilder(sortOrder);
            // Only one letter may be other than N, because SortGrid uses the first A or D it
            // finds.
            if (-1 != sortedColumn_ && sortedColumn_ != e.ColumnIndex)
            {
                dataGridRecentMeasurement.Columns[sortedColumn_].HeaderCell.SortGlyphDirection = SortOrder.None;
                sort[sortedColumn_] = 'N';
            }

            if (sort[e.ColumnIndex] == 'N' || sort[e.ColumnIndex] == 'D')
            {
                sort[e.ColumnIndex] = 'A';
            }
            else if (sort[e.ColumnIndex] == 'A')
            {
                sort[e.ColumnIndex] = 'D';
            }

            sortOrder = sort.ToString();

            SortGrid(sortOrder);
        }
    }
}
