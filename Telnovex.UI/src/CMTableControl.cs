/*
 * Shows a site's event records in a sortable grid and lets the user open, print, copy or export
 * the selected rows. The constructor restores the date range, the lock-to-now flag and the time
 * mode from saved settings, and Init must then supply the controller before any data is loaded.
 * DrawTable rebuilds the grid from the CMTable that GetData caches in _table. Date changes and
 * DropDataset clear that cache so the next draw runs a new query. Each grid row keeps its
 * CMTableRow in Tag, and every handler reads the record from there rather than from the cell text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections;
using System.IO;

using LorsaNor;
using BrasaVia;
using CMLib;

namespace Telnovex.UI
{
	public class CMTableControl : UserControl
	{
		/// <summary>
		/// Public and static, so it is shared by every instance. It is always used as the Name of
		/// the date column, even when the header shows the download-time label, and
		/// dataGridView_SortCompare finds that column by this name.
		/// </summary>
		public static string _eventTimeColumnLabel = BradeTra.Properties.Resources.CMTableEventTimeColumn;
		public static string _lastDownloadTimeColumnLabel = BradeTra.Properties.Resources.CMTableLastDownloadTimeColumn;

		private CMController _controller = null;
		private CMTable _table = null;
		private PrintPreviewDialog _dlgPrintPreview = null;
		private PrintDialog _dlgPrint = null;
		private PageSetupDialog _dlgPageSettings = null;
		private CMEventPrintDocument _printDoc;

		/// <summary>
		/// Data sets to query. OpenTable and DropDataset add to it, and nothing here removes
		/// entries.
		/// </summary>
		private List<DataSetID> _dataSetIDs = new List<DataSetID>();

		private Image _imageAuth;
		private Image _imageNoAuth;
		private Image _imageProgram;
		private Image _imageHistory;
		private Image _imageReport;
		private Image _imageDiagnostic;
		private Image _imageBottle;
		private const string _startDate = "CMTableStartDate";
		private const string _endDate = "CMTableEndDate";
		private const string _lockToCurrentDateTime = "CMTableLockToCurrentDateTime";
        public const string _eventTimeType = "CMTableEventTimeType";
        public const int _eventTime = 0;
		public const int _lastDownloadTime = 1;
		/// <summary>
		/// Either _eventTime or _lastDownloadTime. It is read from settings in the constructor,
		/// picks which time PopulateEventTable filters on, and sets the date column header.
		/// </summary>
		private int _whichTime;
		private ContextMenu _contextMenu = new ContextMenu();
		/// <summary>
		/// Set on every right-click over the grid. The context-menu handlers read its RowIndex to
		/// find the row that was clicked.
		/// </summary>
		private DataGridView.HitTestInfo _hitTestInfo;		// have to save this, since it will be gone during the context menu events
		private string _typeColumnLabel = BradeTra.Properties.Resources.CMTableTypeColumn;
		private string _eventSummaryColumnLabel = BradeTra.Properties.Resources.CMTableEventSummaryColumn;
		private string _authColumnLabel = BradeTra.Properties.Resources.CMTableAuthColumn;

		/// <summary>
		/// Passed by ref to each CMDiagnosticControl2 opened from OpenEvent. Close disposes
		/// whatever it holds.
		/// </summary>
		private List<CMDiagnosticControl2> _activeWindowList = new List<CMDiagnosticControl2>();	// keep a list of running windows to close when the data goes down

		private System.ComponentModel.IContainer components = null;
		private DataGridView dataGridView;
		private Button bPrint;
		private Button bPrintPreview;
		private DateTimePicker dtFrom;
		private DateTimePicker dtTo;
		private GroupBox groupBox;
		private Label toLabel;
		private Button bExport;
		private CheckBox bLockToCurrentDateTime;
		private Button bHelp;

		public CMTableControl()
		{
			try
			{
                InitializeComponent();

				// load all these up here so that it'll be sure to have them during Click events once we're disconnected
				_imageAuth = BradeTra.Properties.Resources.imageAuth;
				_imageNoAuth = BradeTra.Properties.Resources.imageNoAuth;
				_imageProgram = BradeTra.Properties.Resources.imageProgram;
				_imageHistory = BradeTra.Properties.Resources.imageHistory;
				_imageReport = BradeTra.Properties.Resources.imageSummary;
				_imageDiagnostic = BradeTra.Properties.Resources.imageDiagnostic;
				_imageBottle = BradeTra.Properties.Resources.imageBottle;

				// Defaults to 30 days before now when no start date is saved. A saved value that
				// fails to parse is logged, and the picker keeps its prior value.
				DateTime defaultDTFrom = DateTime.Now.Subtract( new TimeSpan( 30,0,0,0 ) );
				string sDTFrom = Utility.Registry.GetSettingsString(_startDate, defaultDTFrom.ToString());
				try
				{
					// Setting Value can raise dtFrom_ValueChanged, which saves the setting. It
					// draws nothing yet because _controller is still null.
					dtFrom.Value = DateTime.Parse(sDTFrom);
				}
				catch (Exception ex)
				{
					Utility.Logger.LogError(string.Format("Error with table start date '{0}': {1}", sDTFrom, ex));
				}
				// The start is cut back to midnight so the first day is included in full.
				dtFrom.Value = new DateTime(dtFrom.Value.Year, dtFrom.Value.Month, dtFrom.Value.Day, 0, 0, 0);

				bLockToCurrentDateTime.Checked = Utility.Registry.GetSettingsInt(_lockToCurrentDateTime, 0) == 1;
				if (bLockToCurrentDateTime.Checked)
				{
					dtTo.Value = DateTime.Now;
					dtTo.Enabled = false;
				}
				else
				{
					DateTime defaultDTTo = DateTime.Now;
					string sDTTo = Utility.Registry.GetSettingsString(_endDate, defaultDTTo.ToString());
					try
					{
						dtTo.Value = DateTime.Parse(sDTTo);
					}
					catch (Exception ex)
					{
						Utility.Logger.LogError(string.Format("Error with table end date '{0}': {1}", sDTTo, ex));
					}
					dtTo.Enabled = true;
				}
				// The end always becomes 23:59:59 of its day, including when it is locked to now,
				// so the whole last day is covered.
				dtTo.Value = new DateTime(dtTo.Value.Year, dtTo.Value.Month, dtTo.Value.Day, 23, 59, 59);

				_whichTime = Utility.Registry.GetSettingsInt(_eventTimeType, _eventTime);
			}
			catch (Exception ex)
			{
				Utility.Logger.LogError(ex);
			}
		}

		/// <summary>
		/// Must run before OpenTable, DropDataset or any button, because those use _controller,
		/// _printDoc and the dialogs created here.
		/// </summary>
		public void Init( CMController controller )
		{
			_controller = controller;

			_dlgPrintPreview = new PrintPreviewDialog();
			_dlgPageSettings = new PageSetupDialog();
			_printDoc = new CMEventPrintDocument();
			_dlgPrint = new PrintDialog();

			_contextMenu.MenuItems.Add(BradeTra.Properties.Resources.CMTableOpen, new System.EventHandler(OpenHandler));
			_contextMenu.MenuItems.Add(BradeTra.Properties.Resources.CMTableExport, new System.EventHandler(ExportSingleRowHandler));
			_contextMenu.MenuItems.Add(BradeTra.Properties.Resources.Copy, new System.EventHandler(CopyHandler));

            this.MinimumSize = new Size(200, 100);
		}


		/// <summary>
		/// Queries only when no table is cached. Code that changes the query inputs sets _table to
		/// null first. The last argument is true only in event-time mode.
		/// </summary>
		private void GetData()
		{
			if (_table == null)
			{
			    _table = _controller.Model.PopulateEventTable(_controller.Model.DeviceModelNumber, 
                                                              _dataSetIDs, 
                                                              dtFrom.Value, 
                                                              dtTo.Value, 
                                                              _whichTime == _eventTime);
			}
		}

		/// <summary>
		/// Rebuilds everything from scratch in this column order: auth image (0), type image (1),
		/// date (2), summary (3). The Cells[0] and Cells[3] indexes below depend on that order.
		/// </summary>
		private void DrawTable()
		{
			dataGridView.Columns.Clear();
			dataGridView.Rows.Clear();
			dataGridView.AllowUserToAddRows = false;

			DataGridViewImageColumn col = new DataGridViewImageColumn();
			col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col.ImageLayout = DataGridViewImageCellLayout.Normal;
			col.Frozen = false;
			col.Name = _authColumnLabel;
			col.HeaderText = _authColumnLabel;
			col.DisplayIndex = 0;
			col.Image = _imageNoAuth;
			col.Width = 50;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			dataGridView.Columns.Add(col);

			col = new DataGridViewImageColumn();
			col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col.ImageLayout = DataGridViewImageCellLayout.Normal;
			col.Frozen = false;
			col.Name = _typeColumnLabel;
			col.HeaderText = _typeColumnLabel;
			col.DisplayIndex = 0;
			col.Image = _imageHistory;
			col.Width = 34;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			dataGridView.Columns.Add(col);

			int dateColumnIndex = dataGridView.Columns.Add(_eventTimeColumnLabel, _whichTime == _eventTime ? _eventTimeColumnLabel : _lastDownloadTimeColumnLabel);
            dataGridView.Columns[dataGridView.Columns.Count - 1].Width = 120;
   			dataGridView.Columns[dataGridView.Columns.Count-1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

			dataGridView.Columns.Add(_eventSummaryColumnLabel, _eventSummaryColumnLabel);
			dataGridView.Columns[dataGridView.Columns.Count-1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dataGridView.Columns[dataGridView.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;


			GetData();

			foreach ( CMTableRow row in _table.Rows )
			{
				// Type image order: program, history, diagnostic, sample (bottle), and the report
				// image for any other type. The summary cell swaps CRLF for two spaces so each row
				// stays on one line. The full text goes into the tooltip.
				int rowIndex = dataGridView.Rows.Add(new object[] { 
					row.Authenticated ? _imageAuth : _imageNoAuth,
					row.DataType == new DataTypeID(ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT) ? _imageProgram : 
						row.DataType == new DataTypeID(ENUM_DATA_TYPE.HISTORY_EVENT) ? _imageHistory : 
						row.DataType == new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT) ? _imageDiagnostic :
						row.DataType == new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT) ? _imageBottle : _imageReport,
					row.Date.ToString(),							
					row.Text.Replace("\r\n", "  ")  });
				dataGridView.Rows[rowIndex].DefaultCellStyle.ForeColor = row.Authenticated ? Color.Black : Color.Red;
				dataGridView.Rows[rowIndex].Cells[0].ToolTipText = row.Authenticated ? BradeTra.Properties.Resources.RecordAuthenticated : BradeTra.Properties.Resources.RecordNotAuthenticated;
				dataGridView.Rows[rowIndex].Cells[3].ToolTipText = row.Text;
				// Handlers recover the record from Tag, so this must be set on every row.
				dataGridView.Rows[rowIndex].Tag = row;
			}
			// Newest first. Because the date cell holds a string, the comparison is done in
			// dataGridView_SortCompare.
			dataGridView.Sort(dataGridView.Columns[dateColumnIndex], System.ComponentModel.ListSortDirection.Descending);
		}

		/// <summary>
		/// Adds the data set and opens the site before drawing. Any table already cached in _table
		/// is reused as it is.
		/// </summary>
		public void OpenTable(LorsaNor.SiteID siteID, LorsaNor.DataSetID dataSetID)
		{
			_dataSetIDs.Add(dataSetID);
			_controller.OpenSite(siteID, "");
			_printDoc.SiteName = _controller.Model.SiteDescription;
			DrawTable();
		}

		/// <summary>
		/// An exception thrown while disposing one window is swallowed so the rest still close. The
		/// controller is closed last.
		/// </summary>
		public void Close()
		{
			// make sure to close all the running MMDs started from this control
			foreach (CMDiagnosticControl2 diag in _activeWindowList)
			{
				try
				{
					diag.Dispose();
				}
				catch (Exception)
				{
				}
			}
			_activeWindowList.Clear();

			_controller.Close();
		}

		private void bPrint_Click(object sender, System.EventArgs e)
		{
			// Only rows selected in the grid are printed. With no selection, the print document
			// gets an empty list.
			GetData();
			_printDoc.Rows = new List<CMTableRow>();
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.Selected)
				{
					_printDoc.Rows.Add( (CMTableRow)row.Tag );
				}
			}

			_dlgPrint.Document = _printDoc;
			if (_dlgPrint.ShowDialog(this) == DialogResult.OK)
			{
				// without this, the title bar gets stuck during a long print
				// These lines force it to paint.
				this.Refresh();
		
				// StandardPrintController prints without the default status dialog.
				_printDoc.PrintController = new StandardPrintController();
				this.Cursor = Cursors.WaitCursor;
				_printDoc.Print();
				this.Cursor = Cursors.Default;
			}
		}

		private void bPrintPreview_Click(object sender, System.EventArgs e)
		{
			GetData();
			_printDoc.Rows = new List<CMTableRow>();
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.Selected)
				{
					_printDoc.Rows.Add( (CMTableRow)row.Tag );
				}
			}
			_dlgPrintPreview.UseAntiAlias = true;
			_dlgPrintPreview.Document = _printDoc;
			_dlgPrintPreview.ShowDialog(this);
		}

		/// <summary>
		/// The setting is saved even before Init. The redraw waits until a controller exists, which
		/// keeps the constructor's own Value assignments from querying.
		/// </summary>
		private void dtFrom_ValueChanged(object sender, System.EventArgs e)
		{
			Utility.Registry.SetSettingsString(_startDate, dtFrom.Value.ToString());
			if (_controller == null)
				return;

			_table = null;
			DrawTable();
		}

		private void dtTo_ValueChanged(object sender, System.EventArgs e)
		{
			Utility.Registry.SetSettingsString(_endDate, dtTo.Value.ToString());
			if (_controller == null)
				return;

			_table = null;
			DrawTable();
		}

		/// <summary>
		/// Writes the sample-event rows itself and returns the other rows for the general export.
		/// Rows are grouped as site, then module, then date. Each group is appended to
		/// basePath/site/module/&lt;today as ddMMMyy in upper case&gt;/SampleEvents.txt, one line
		/// per event, oldest first.
		/// </summary>
		private List<CMTableRow> ExportSampleEvents(IDatabaseTransaction trans, List<CMTableRow> rows, string basePath)
		{
			List<CMTableRow> sampleEventRows = new List<CMTableRow>();
			List<CMTableRow> remainingRows = new List<CMTableRow>();
			foreach (CMTableRow row in rows)
			{
				if (row.DataType == new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT)) // sample events
				{
					sampleEventRows.Add(row);
				}
				else
				{
					remainingRows.Add(row);
				}
			}
			if (sampleEventRows.Count > 0)
			{
				Dictionary<string, Dictionary<string, SortedList<DateTime, CMTableRow>>> siteToUnitToRows = new Dictionary<string, Dictionary<string, SortedList<DateTime, CMTableRow>>>();
				foreach (CMTableRow row in sampleEventRows)
				{
					// The data set is looked up with the transaction the caller passed in, which
					// is null from Export.
					CDataSetEx ds = _controller.Model.Connection.Cache.GetDataSetByDataSetID(trans, row.DataSetID);
					if (!siteToUnitToRows.ContainsKey(ds.m_strSiteName))
					{
						siteToUnitToRows.Add(ds.m_strSiteName, new Dictionary<string, SortedList<DateTime, CMTableRow>>());
					}
					if (!siteToUnitToRows[ds.m_strSiteName].ContainsKey(ds.m_strModuleName))
					{
						siteToUnitToRows[ds.m_strSiteName].Add(ds.m_strModuleName, new SortedList<DateTime, CMTableRow>());
					}
					// SortedList.Add throws on a duplicate key. Two sample rows with the same Date
					// in one module therefore abort this method, and Export reports the error.
					siteToUnitToRows[ds.m_strSiteName][ds.m_strModuleName].Add(row.Date, row);
				}
				foreach(string siteName in siteToUnitToRows.Keys)
				{
					string sitePath = Path.Combine(basePath, siteName);
					if (!Directory.Exists(sitePath))
					{
						Directory.CreateDirectory(sitePath);
					}
					foreach (string unitName in siteToUnitToRows[siteName].Keys)
					{
						string unitPath = Path.Combine(sitePath, unitName);
						if (!Directory.Exists(unitPath))
						{
							Directory.CreateDirectory(unitPath);
						}

						string dayPath = System.DateTime.Now.ToString("ddMMMyy").ToUpper();
						string subType = Path.Combine(unitPath, dayPath);
						if (!Directory.Exists(subType))
						{
							Directory.CreateDirectory(subType);
						}

						string filePath = Path.Combine(subType, "SampleEvents.txt");
						// Creates an empty file first, so the append below always has a file to
						// open.
						if (!File.Exists(filePath))
						{
							using (StreamWriter fs = File.CreateText(filePath)) { };
						}

						using (StreamWriter sw = File.AppendText(filePath))
						{
							foreach (KeyValuePair<DateTime, CMTableRow> row in siteToUnitToRows[siteName][unitName])
							{
								sw.WriteLine(row.Value.Date.ToString() + " " + row.Value.Text);
							}
						}
					}
				}
			}
			return remainingRows;
		}

		/// <summary>
		/// Returns true only when Model.Export finishes. selectedPath is empty unless the folder
		/// dialog returned OK. Cancelling or a dialog error returns false before anything is
		/// written.
		/// </summary>
		private bool Export(List<CMTableRow> rows, out string selectedPath)
		{
            selectedPath = "";

			FolderBrowserDialog dlg;

			try
			{
				dlg = new FolderBrowserDialog();
				dlg.Description = BradeTra.Properties.Resources.SelectExportDirectory;
				dlg.SelectedPath = _controller.Model.ExportPath;
				if (dlg.ShowDialog() != DialogResult.OK)
					return false;

                selectedPath = dlg.SelectedPath;
			}
			catch (Exception e)
			{
				Utility.Logger.LogError(e);
				return false;
			}

			try
			{
				// Export sample event rows using new code that puts each event in a separate row in SampleEvents.txt.  
				// All other rows are passed through to the old CMLib code.
				rows = ExportSampleEvents(null, rows, selectedPath);
			}
			catch (Exception ex)
			{
				Utility.Logger.LogError(ex);
				MessageBox.Show(BradeTra.Properties.Resources.CMTableExportFailed + ex);
			}


			// Only authenticated rows are exported. An unauthenticated diagnostic row is dropped
			// without triggering the warning below, while any other unauthenticated row asks the
			// user whether to continue.
			HashSet<CMExport> exportList = new HashSet<CMExport>();

			bool allAuthenticated = true;
			foreach (CMTableRow row in rows)
			{
				if (row.Authenticated)
					exportList.Add(new CMExport(row.DataType, row.UnitID, row.DataSetID, row.InfoID));
				else if (row.DataType != new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT))		// diagnostics are us - always authenticated.
					allAuthenticated = false;
			}

			bool cancel = false;

			if (!allAuthenticated)
				cancel = MessageBox.Show(BradeTra.Properties.Resources.CMExportNotAuthenticated ,"", MessageBoxButtons.OKCancel) == DialogResult.Cancel;

			if (!cancel)
			{
				try
				{
					// An ExportException reports the file it names. Any other error is logged and
					// shown.
					_controller.Model.Export(null, exportList, selectedPath);
					return true;
				}
				catch (ExportException e)
				{
					MessageBox.Show(FLStrings.EventExportAuthorizationError + Environment.NewLine + Environment.NewLine + e.File);
				}
				catch (Exception e)
				{
					Utility.Logger.LogError(e);
					MessageBox.Show(BradeTra.Properties.Resources.CMTableExportFailed + e);
				}
			}
			return false;
		}

		/// <summary>
		/// Exports the selected rows, plus the right-clicked row when it is not among them. Rows
		/// are matched by their Tag reference.
		/// </summary>
		private void ExportSingleRowHandler(object sender, EventArgs e)
		{
			if (_table == null)
				return;

			// The saved hit row may no longer exist if the table was rebuilt after the menu
			// opened.
			if (_hitTestInfo.RowIndex >= _table.Rows.Count)
				return;		// can happen if uploading additional data while doing a table export

			bool exportingHitTestRow = false;
			List<CMTableRow> rows = new List<CMTableRow>();
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
			{
				if (row.Tag == dataGridView.Rows[_hitTestInfo.RowIndex].Tag)
				{
					exportingHitTestRow = true;
				}
				rows.Add((CMTableRow)row.Tag);
			}

			if (!exportingHitTestRow)
			{
				// if there are selected rows, then export the current one, too.  If not, then just export the single one we clicked.
				CMTableRow clickedRow = (CMTableRow)(dataGridView.Rows[_hitTestInfo.RowIndex].Tag);
				if (clickedRow != null)
				{
					rows.Add(clickedRow);
				}
			}

			string selectedPath;
			if (Export(rows, out selectedPath))
				MessageBox.Show(BradeTra.Properties.Resources.CMTableExportCompleteFormat(selectedPath));
		}

		private void OpenHandler(object sender, EventArgs e)
		{
			if (_table == null)
				return;

			if (_hitTestInfo.RowIndex >= _table.Rows.Count)
				return;		// can happen if uploading additional data while doing a table export

			CMTableRow row = (CMTableRow)(dataGridView.Rows[_hitTestInfo.RowIndex].Tag);
			if (row != null)
			{
				OpenEvent(row);
			}
		}

		private void dataGridView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// The context menu opens only over a cell, so the handlers can rely on RowIndex
				// pointing at a data row.
				_hitTestInfo = dataGridView.HitTest(e.X, e.Y);

                if( _hitTestInfo.Type == DataGridViewHitTestType.Cell )
				    _contextMenu.Show(dataGridView, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// The title defaults to "Details" when no site description is found for the unit.
		/// Diagnostic rows open a CMDiagnosticControl2 built from the section list in row.Tag.
		/// Every other type opens a CMMessageBox showing the date and the full text.
		/// </summary>
		private void OpenEvent(CMTableRow row)
		{
			string desc = "Details";
			try
			{
				desc = _controller.Model.GetSiteDefFromUnitID(null, row.UnitID).description;
			}
			catch (Exception ex)
			{
				Utility.Logger.LogError(ex);
			}

			if (row.DataType == new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT))	// mmd helper file
			{
				CMDiagnosticControl2 diag = new CMDiagnosticControl2(desc, row.Tag as List<CMLib.Diagnostic.DiagnosticSection>, _controller.Model.Connection, ref _activeWindowList);
				diag.Show();
			}
			else
			{
				string msg = row.Date.ToString() + "\n" + row.Text;

				CMMessageBox dlg = new CMMessageBox(desc, row.Authenticated, row.DataType, msg);
				dlg.Show();
			}

		}

		private void dataGridView_CellContentDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (e.RowIndex > _table.Rows.Count)
			{
				return;		// can happen if uploading additional data while doing a table export
			}
			CMTableRow row = (CMTableRow)(dataGridView.Rows[e.RowIndex].Tag);
			if (row != null)
			{
				OpenEvent(row);
			}
		}

		public void DropDataset(DataSetID dataSetID)
		{
			_dataSetIDs.Add(dataSetID);
			_table = null;
			DrawTable();
		}

		/// <summary>
		/// Rank used to break ties between rows with equal times: program 1, history 2, report 3,
		/// diagnostic 4, and anything else (the bottle image included) 5. Images are matched by
		/// reference, so this works only with the instances loaded in the constructor.
		/// </summary>
		private int ImageOrder(Image i)
		{
			if (i == _imageProgram)
				return 1;
			else if (i == _imageHistory)
				return 2;
			else if (i == _imageReport)
				return 3;
			else if (i == _imageDiagnostic)
				return 4;
			else
				return 5;
		}

		/// <summary>
		/// Handles only the date column and leaves other columns to the default comparison. The
		/// cell text is parsed back to a DateTime, so times compare at the precision
		/// DateTime.ToString keeps. Equal times fall back to ImageOrder. For example, a program row
		/// (1) sorts before a diagnostic row (4) in ascending order, and the grid reverses that for
		/// the descending sort.
		/// </summary>
		private void dataGridView_SortCompare(object sender, System.Windows.Forms.DataGridViewSortCompareEventArgs e)
		{
			if (e.Column.Name != _eventTimeColumnLabel)
				return;

			e.SortResult = DateTime.Compare(Convert.ToDateTime(e.CellValue1), Convert.ToDateTime(e.CellValue2));
			if (e.SortResult == 0)
			{	// the same, so sort by data type
				int image1Order = ImageOrder((Image)dataGridView.Rows[e.RowIndex1].Cells[_typeColumnLabel].Value);
				int image2Order = ImageOrder((Image)dataGridView.Rows[e.RowIndex2].Cells[_typeColumnLabel].Value);
				e.SortResult = image1Order < image2Order ? -1 : image1Order == image2Order ? 0 : 1;
			}

			e.Handled = true;
		}

		/// <summary>
		/// Does nothing when no row is selected. Unlike the context-menu export, there is no
		/// clicked row to add.
		/// </summary>
		private void bExport_Click(object sender, System.EventArgs e)
		{
			if (dataGridView.SelectedRows.Count == 0)
				return;

			List<CMTableRow> rows = new List<CMTableRow>();
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
			{
				rows.Add((CMTableRow)row.Tag);
			}

			string selectedPath;
			if (Export(rows, out selectedPath))
				MessageBox.Show(BradeTra.Properties.Resources.CMTableExportCompleteFormat(selectedPath));
		}

		/// <summary>
		/// Locking sets the end date to now, which raises dtTo_ValueChanged and so redraws once a
		/// controller exists. Unlocking only re-enables the picker and keeps its current value.
		/// </summary>
		private void bLockToCurrentDateTime_CheckedChanged(object sender, EventArgs e)
		{
			Utility.Registry.SetSettingsInt(_lockToCurrentDateTime, bLockToCurrentDateTime.Checked ? 1 : 0);
			if (bLockToCurrentDateTime.Checked)
			{
				dtTo.Value = DateTime.Now;
				dtTo.Enabled = false;
			}
			else
			{
				dtTo.Enabled = true;
			}
		}


		/// <summary>
		/// Enter opens only the first entry in SelectedRows. KeyDown sets only Handled and not
		/// SuppressKeyPress, so this KeyPress still arrives.
		/// </summary>
		private void dataGridView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (dataGridView.SelectedRows.Count == 0)
					return;

				CMTableRow row = (CMTableRow)(dataGridView.SelectedRows[0].Tag);
				if (row != null)
				{
					OpenEvent(row);
				}
			}
		}

		private void bHelp_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(this, Utility.TelnovexHelpFile.GetName(), "4300_Data.htm");		
		}

		private void dataGridView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;		// disable the [enter] key event in the dataGridView!  Slows everything down.
			}
		}

		/// <summary>
		/// KeyValue 'C' with Control held is Ctrl+C.
		/// </summary>
		private void dataGridView_KeyUp(object sender, KeyEventArgs e)
		{
			if ((char)e.KeyValue == 'C' && e.Control)
			{
				CopyToClipboard();
			}
		}

		/// <summary>
		/// The clipboard is cleared even when nothing is selected. Each line is the date, a tab and
		/// the full text, in SelectedRows order, and line endings are converted to CRLF for pasting
		/// into other programs.
		/// </summary>
		private void CopyToClipboard()
		{
			System.Windows.Forms.Clipboard.Clear();

			if (dataGridView.SelectedRows.Count == 0)
				return;

			List<CMTableRow> rows = new List<CMTableRow>();
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
			{
				rows.Add((CMTableRow)row.Tag);
			}

			string out_string = "";
			foreach (CMTableRow r in rows)
			{
				out_string += r.Date.ToString() + "\t" + r.Text + "\n";
			}
			System.Windows.Forms.Clipboard.SetData(System.Windows.Forms.DataFormats.Text, out_string.Replace("\n", "\r\n"));
		}

		private void CopyHandler(object sender, EventArgs e)
		{
			CopyToClipboard();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout comes from the resource file. Besides building the controls, this wires the
		/// grid's sort, key, mouse and double-click events and each button's Click to the handlers
		/// above.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMTableControl));
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.bPrint = new System.Windows.Forms.Button();
			this.bPrintPreview = new System.Windows.Forms.Button();
			this.dtFrom = new System.Windows.Forms.DateTimePicker();
			this.dtTo = new System.Windows.Forms.DateTimePicker();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.bLockToCurrentDateTime = new System.Windows.Forms.CheckBox();
			this.toLabel = new System.Windows.Forms.Label();
			this.bExport = new System.Windows.Forms.Button();
			this.bHelp = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridView
			// 
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellContentDoubleClick);
			this.dataGridView.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridView_SortCompare);
			this.dataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyDown);
			this.dataGridView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dataGridView_KeyPress);
			this.dataGridView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyUp);
			this.dataGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridView_MouseUp);
			// 
			// bPrint
			// 
			resources.ApplyResources(this.bPrint, "bPrint");
			this.bPrint.Name = "bPrint";
			this.bPrint.UseVisualStyleBackColor = true;
			this.bPrint.Click += new System.EventHandler(this.bPrint_Click);
			// 
			// bPrintPreview
			// 
			resources.ApplyResources(this.bPrintPreview, "bPrintPreview");
			this.bPrintPreview.Name = "bPrintPreview";
			this.bPrintPreview.UseVisualStyleBackColor = true;
			this.bPrintPreview.Click += new System.EventHandler(this.bPrintPreview_Click);
			// 
			// dtFrom
			// 
			resources.ApplyResources(this.dtFrom, "dtFrom");
			this.dtFrom.Name = "dtFrom";
			this.dtFrom.ValueChanged += new System.EventHandler(this.dtFrom_ValueChanged);
			// 
			// dtTo
			// 
			resources.ApplyResources(this.dtTo, "dtTo");
			this.dtTo.Name = "dtTo";
			this.dtTo.ValueChanged += new System.EventHandler(this.dtTo_ValueChanged);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.bLockToCurrentDateTime);
			this.groupBox.Controls.Add(this.dtTo);
			this.groupBox.Controls.Add(this.toLabel);
			this.groupBox.Controls.Add(this.dtFrom);
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// bLockToCurrentDateTime
			// 
			resources.ApplyResources(this.bLockToCurrentDateTime, "bLockToCurrentDateTime");
			this.bLockToCurrentDateTime.Name = "bLockToCurrentDateTime";
			this.bLockToCurrentDateTime.UseVisualStyleBackColor = true;
			this.bLockToCurrentDateTime.CheckedChanged += new System.EventHandler(this.bLockToCurrentDateTime_CheckedChanged);
			// 
			// toLabel
			// 
			resources.ApplyResources(this.toLabel, "toLabel");
			this.toLabel.Name = "toLabel";
			// 
			// bExport
			// 
			resources.ApplyResources(this.bExport, "bExport");
			this.bExport.Name = "bExport";
			this.bExport.UseVisualStyleBackColor = true;
			this.bExport.Click += new System.EventHandler(this.bExport_Click);
			// 
			// bHelp
			// 
			resources.ApplyResources(this.bHelp, "bHelp");
			this.bHelp.Name = "bHelp";
			this.bHelp.UseVisualStyleBackColor = true;
			this.bHelp.Click += new System.EventHandler(this.bHelp_Click);
			// 
			// CMTableControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.bHelp);
			this.Controls.Add(this.bExport);
			this.Controls.Add(this.bPrintPreview);
			this.Controls.Add(this.bPrint);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.groupBox);
			this.Name = "CMTableControl";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
