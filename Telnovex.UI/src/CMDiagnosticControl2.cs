/*
 * Lays out the diagnostic sections of a site in one column, text sections as text controls and
 * tabular sections as graphs. The graph axes are labelled and converted into display units. Print
 * and preview treat the whole column as one document. On Load the window adds itself to a list of
 * diagnostic windows shared with its creator, and it removes itself on closing. Axis conversion
 * looks units up through a data mapping built on first use. Each print or preview click rebuilds
 * the print document from the table's controls.
 */
using System;
using System.Windows.Forms;
using CMLib;
using System.Collections.Generic;
using LorsaNor;
using BradeTra;
using System.Drawing.Printing;
using System.Drawing;
using Diagnostic = CMLib.Diagnostic;

namespace Telnovex.UI
{
	public partial class CMDiagnosticControl2 : Form
	{
		private PrintPreviewDialog _dlgPrintPreview;
		private PrintDialog _dlgPrint;
		private PageSetupDialog _dlgPageSettings;
		private string _siteName;
		private IDatabaseConnection _conn;
		private bool _logEnabled;

		private List<Diagnostic.DiagnosticSection> _diagnosticSections;
		/// <summary>
		/// Shared with the creator; this form adds itself on Load and removes itself in
		/// FormClosing, so it is listed between those two events.
		/// </summary>
		private List<CMDiagnosticControl2> _activeWindowList;

		/// <summary>
		/// Created on the first AxisConvert call and reused for later ones.
		/// </summary>
		private DataMapping _dm;

		public CMDiagnosticControl2(string siteName, List<Diagnostic.DiagnosticSection> diagnosticSections, IDatabaseConnection conn, ref List<CMDiagnosticControl2> activeWindowList)
		{
			_diagnosticSections = diagnosticSections;
			_siteName = siteName;
			_conn = conn;
			_activeWindowList = activeWindowList;
			// The debug-log switch is read once here, so a later change affects only windows
			// created afterwards.
			_logEnabled = Utility.Registry.GetLogEnabled("Diagnostic");

			InitializeComponent();

			// Any failure reading the executable's icon is ignored and the form keeps the icon it
			// already has.
			try
			{
				this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			}
			catch
			{ }

        }
		
		/// <summary>
		/// Appends one auto-sized row and puts the control in column 0 of that new row, so controls
		/// stack top to bottom in call order; RowCount is kept equal to the number of row styles.
		/// </summary>
		private void AddControl(UserControl c)
		{
			c.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
			tableLayoutPanel.RowStyles.Add(new RowStyle());
			tableLayoutPanel.RowCount = tableLayoutPanel.RowStyles.Count;
			tableLayoutPanel.Controls.Add(c, 0, tableLayoutPanel.RowStyles.Count - 1);
		}

		private void CMDiagnosticControl2_Load(object sender, System.EventArgs e)
		{
			_activeWindowList.Add(this);

			_dlgPrintPreview = new PrintPreviewDialog();
			_dlgPageSettings = new PageSetupDialog();
			_dlgPrint = new PrintDialog();

			// Reset to a single empty column so the rows added below follow the section list in
			// order.
			tableLayoutPanel.Controls.Clear();
			tableLayoutPanel.ColumnCount = 1;
			tableLayoutPanel.RowCount = 0;
			tableLayoutPanel.RowStyles.Clear();
			tableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.AddRows;

			foreach (Diagnostic.DiagnosticSection diagSection in _diagnosticSections)
			{
				// At most one branch runs per section; sections of other types, such as raw ones,
				// add no row.
				if (diagSection is CMLib.Diagnostic.Section_Time)
				{
					TextControl tc = new TextControl();
					AddControl(tc);
					Diagnostic.Section_Time diagSectionTime = diagSection as Diagnostic.Section_Time;
					tc.Contents = diagSectionTime.Time.ToString();
					tc.Redraw();
				}

				else if (diagSection is Diagnostic.Section_SensorInfo)
				{
					TextControl tc = new TextControl();
					AddControl(tc);
					Diagnostic.Section_SensorInfo diagSectionSensorInfo = diagSection as Diagnostic.Section_SensorInfo;
					tc.Contents = diagSectionSensorInfo.Text;
					tc.Redraw();
				}

				else if (diagSection is Diagnostic.Section_Text)
				{
					TextControl tc = new TextControl();
					AddControl(tc);
					Diagnostic.Section_Text diagSectionText = diagSection as Diagnostic.Section_Text;
					tc.Contents = diagSectionText.Text;
					tc.Redraw();
				}

				else if (diagSection is Diagnostic.Section_Tabular)
				{
					GraphControl gc = new GraphControl();
					AddControl(gc);
					Diagnostic.Section_Tabular diagSectionTabular = diagSection as Diagnostic.Section_Tabular;
					gc.ClearData();
					gc.Title = "Sensor Tabular Data";
					if (diagSectionTabular.LocSubQual_Periodic != 0)
					{
						// Periodic data: DataSets[0] holds Y only and X is generated from the
						// start and increment, so the X axis takes its mapping from the section's
						// periodic sub-qualifier and identity.
						Diagnostic.Section_Tabular.DataSet datasetY = diagSectionTabular.DataSets[0];

						if (_logEnabled)
							Utility.Logger.LogDebug("CMDiagnosticControl2.CMDiagnosticControl2_Load(): " + 
								"StartingValue_Periodic=" + diagSectionTabular.StartingValue_Periodic.ToString() +
								"  IncrementValue_Periodic=" + diagSectionTabular.IncrementValue_Periodic.ToString());

						DataTypeLib.MDataType converter;
						string axisLabel;
						// AxisConvert always sets a converter, identity when no mapping is found,
						// so the points below are still plotted when a label lookup fails.
						if (AxisConvert(diagSectionTabular.LocSubQual_Periodic, diagSectionTabular.Identity_Periodic, out converter, out axisLabel))
						{
							gc.XAxisLabel = axisLabel;
						}
						DataTypeLib.MDataType converter2;
						if (AxisConvert(datasetY.LocSubQual, datasetY.Identifier, out converter2, out axisLabel))
						{
							gc.YAxisLabel = axisLabel;
						}
						
						double x = diagSectionTabular.StartingValue_Periodic;

						for (int i = 0; i < datasetY.Data.Length; i++)
						{
							if (_logEnabled)
								Utility.Logger.LogDebug("CMDiagnosticControl2.CMDiagnosticControl2_Load(): " +
									"i=" + i.ToString() +
									"  x=" + x.ToString() +
									"  y=" + datasetY.Data[i].ToString());

							// Each point passes through both converters before plotting; x then
							// advances by the increment, e.g. start 10 and increment 5 give x =
							// 10, 15, 20 for three samples.
							gc.AddPoint(converter.dConvert(x, 0), converter2.dConvert(datasetY.Data[i], 0));
							x += diagSectionTabular.IncrementValue_Periodic;
						}
					}
					else
					{
						// Explicit X and Y sets are paired by index over the X length, so
						// DataSets[1] needs at least as many values as DataSets[0].
						Diagnostic.Section_Tabular.DataSet datasetX = diagSectionTabular.DataSets[0];
						Diagnostic.Section_Tabular.DataSet datasetY = diagSectionTabular.DataSets[1];

						DataTypeLib.MDataType converter;
						string axisLabel;
						if (AxisConvert(datasetX.LocSubQual, datasetX.Identifier, out converter, out axisLabel))
						{
							gc.XAxisLabel = axisLabel;
						}
						DataTypeLib.MDataType converter2;
						if (AxisConvert(datasetY.LocSubQual, datasetY.Identifier, out converter2, out axisLabel))
						{
							gc.YAxisLabel = axisLabel;
						}

						for (int i = 0; i < datasetX.Data.Length; i++)
						{
							if (_logEnabled)
								Utility.Logger.LogDebug("CMDiagnosticControl2.CMDiagnosticControl2_Load(): " +
									"i=" + i.ToString() +
									"  x=" + datasetX.Data[i].ToString() +
									"  y=" + datasetY.Data[i].ToString());

							gc.AddPoint(converter.dConvert(datasetX.Data[i], 0), converter2.dConvert(datasetY.Data[i], 0));
						}
					}
					gc.Redraw();
				}
			}
		}

		/// <summary>
		/// Returns false, with an identity converter and an empty label, when either mapping lookup
		/// misses. A GENERIC sub-qualifier returns the bare label with no conversion. Otherwise the
		/// target units come from the DefaultUnitsFor&lt;type label&gt; setting, defaulting to the
		/// device units. The converter is set to go from database units to those units. A failed
		/// setup is only logged, and the label still gets the units, e.g. "Flow" with "cfs" becomes
		/// "Flow (cfs)".
		/// </summary>
		private bool AxisConvert(byte subQual, byte identifier, out DataTypeLib.MDataType converter, out string axisLabel)
		{
			if (_dm == null)
			{
				_dm = new DataMapping(_conn);
				_dm.Initialize(null, ENUM_RAINFALL_UNITS_EX.ENUM_RAINFALL_UNITS_NULL);
			}

			converter = new DataTypeLib.MDataType(_conn);
			converter.SetIdentityConversion();
			axisLabel = "";

			DataMappingDef dmByQual = new DataMappingDef();
			DataMappingDef dmByQualAndIdentifier = new DataMappingDef();

			if (!_dm.GetDataMappingBySubQual((ENUM_SUB_QUAL)subQual, ref dmByQual))
				return false;

			if (!_dm.GetDataMappingBySubQualAndIdentifier((ENUM_SUB_QUAL)subQual, identifier, ref dmByQualAndIdentifier))
				return false;

			axisLabel = dmByQualAndIdentifier.dataTypeLabel;

			if (subQual == (byte)ENUM_SUB_QUAL.GENERIC)
				return true;

			string destUnitsOfMeasureLabel = Utility.Registry.GetSettingsString(
				"DefaultUnitsFor" + dmByQual.dataTypeLabel,
				dmByQual.deviceUnitsOfMeasureLabel);

			if (!converter.bSetConversionType(null, 
				new DataTypeID(dmByQual.dataTypeID), 
				dmByQual.databaseUnitsOfMeasureLabel, 
				destUnitsOfMeasureLabel, ""))
			{
				Utility.Logger.LogError("CMDiagnosticControl2.AxisConvert(): Cannot set up conversion for data type " + dmByQual.dataTypeID +
					", " + dmByQual.databaseUnitsOfMeasureLabel + 
					" to " + destUnitsOfMeasureLabel);
			}
			axisLabel += " (" + destUnitsOfMeasureLabel + ")";
			return true;
		}

		/// <summary>
		/// A new print document is built on every call, so print and preview reflect the table's
		/// current controls in the order they were added; each control must cast to IPanel, and
		/// only text and graph controls add content.
		/// </summary>
		private void SetPrintDoc()
		{
			_printDoc = new Diagnostic2PrintDocument(_siteName);

			foreach (UserControl uc in tableLayoutPanel.Controls)
			{
				IPanel panel = (IPanel)uc;

				if (panel is TextControl)
				{
					_printDoc.AddText(((TextControl)panel).Contents);
				}
				else if (panel is GraphControl)
				{
					_printDoc.AddGraphic(((GraphControl)panel).Pesgo);
				}
			}
		}

		private void bPrint_Click(object sender, System.EventArgs e)
		{
			SetPrintDoc();
			_dlgPrint.Document = _printDoc;
			if (_dlgPrint.ShowDialog(this) == DialogResult.OK)
			{
				// Repaints the areas the dialog covered before the blocking Print call.
				this.Refresh();
				// StandardPrintController prints without the status dialog that the default print
				// controller shows.
				_printDoc.PrintController = new StandardPrintController();
				this.Cursor = Cursors.WaitCursor;
				_printDoc.Print();
				this.Cursor = Cursors.Default;
			}
		}

		private void bPrintPreview_Click(object sender, System.EventArgs e)
		{
			SetPrintDoc();
			_dlgPrintPreview.UseAntiAlias = true;
			_dlgPrintPreview.Document = _printDoc;
			_dlgPrintPreview.ShowDialog(this);
		}

		private void CMDiagnosticControl2_Resize(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Last document built by SetPrintDoc; the print and preview dialogs both read it.
		/// </summary>
		private Diagnostic2PrintDocument _printDoc;

		private void CMDiagnosticControl2_FormClosing(object sender, FormClosingEventArgs e)
		{
			_activeWindowList.Remove(this);
		}
	}
}
