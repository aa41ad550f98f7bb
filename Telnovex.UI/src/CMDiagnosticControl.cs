/*
 * Shows a list of diagnostic sections and displays the selected one in the panel beside the list,
 * as text or as a graph, with print and preview of whatever is displayed. The caller hands in the
 * section list at construction. On Load it becomes list items, each carrying its section in Tag.
 * Selecting an item clears the panel and, for a recognised section type, creates one hosted
 * control. The print buttons then act on that control through IPanel. The print dialogs exist only
 * after Load has run.
 */
using System;
using System.Windows.Forms;
using CMLib;
using System.Drawing;
using System.Collections.Generic;
using Diagnostic = CMLib.Diagnostic;

namespace Telnovex.UI
{
    public partial class CMDiagnosticControl : Form
    {
		private PrintPreviewDialog	_dlgPrintPreview;
		private PrintDialog			_dlgPrint;
		private PageSetupDialog		_dlgPageSettings;

        private List<Diagnostic.DiagnosticSection> _diagnosticSections;

        public CMDiagnosticControl(List<Diagnostic.DiagnosticSection> diagnosticSections)
        {
            _diagnosticSections = diagnosticSections;
            InitializeComponent();
        }

		private void CMDiagnosticControl_Load(object sender, System.EventArgs e)
		{
			foreach (Diagnostic.DiagnosticSection diagSection in _diagnosticSections)
			{
				ListViewItem lvi = new ListViewItem();
				// The label is the section ID as four upper-case hex digits, e.g. ID 26 gives
				// "0x001A".
				lvi.Text = "0x" + diagSection.SectionID.ToString("X4");
				lvi.Tag = diagSection;
				// Raw sections are greyed; selecting one leaves the panel empty.
				if (diagSection is Diagnostic.Section_Raw)
				{
					lvi.ForeColor = Color.LightGray;
				}
				listView.Items.Add(lvi);
			}

			_dlgPrintPreview = new PrintPreviewDialog();
			_dlgPageSettings = new PageSetupDialog();
			_dlgPrint = new PrintDialog();
      }

		private void bPrint_Click(object sender, System.EventArgs e)
		{
			// Nothing is printed while the panel is empty, as before any selection or after a raw
			// section is chosen; otherwise the hosted control prints itself through IPanel.
			if (panel.Controls.Count > 0)
			{
				((IPanel)panel.Controls[0]).Print(_dlgPrint);
			}
		}

		private void bPreview_Click(object sender, System.EventArgs e)
		{
			if (panel.Controls.Count > 0)
			{
				((IPanel)panel.Controls[0]).PrintPreview(_dlgPrintPreview);
			}
		}

        private void SetControl(UserControl uc)
        {
            uc.Dock = DockStyle.Fill;
            panel.Controls.Add(uc);
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Deselection also raises this event with no selected items; the previous display is
            // then kept.
            if (listView.SelectedItems.Count == 0)
            {
                return;
            }

            Diagnostic.DiagnosticSection diagSection = listView.SelectedItems[0].Tag as Diagnostic.DiagnosticSection;
            // The old control is removed before a new one is added, so the print handlers find the
            // current display at Controls[0].
            panel.Controls.Clear();
            if (diagSection is Diagnostic.Section_Raw)
            {
                return;
            }

            if (diagSection is Diagnostic.Section_Time)
            {
                TextControl tc = new TextControl();
                SetControl(tc);
                Diagnostic.Section_Time diagSectionTime = diagSection as Diagnostic.Section_Time;
                tc.Contents = diagSectionTime.Time.ToString();
                tc.Redraw();
            }

            if (diagSection is Diagnostic.Section_SensorInfo)
            {
                TextControl tc = new TextControl();
                SetControl(tc);
                Diagnostic.Section_SensorInfo diagSectionSensorInfo = diagSection as Diagnostic.Section_SensorInfo;
                tc.Contents = diagSectionSensorInfo.Text;
                tc.Redraw();
            }

            if (diagSection is Diagnostic.Section_Text)
            {
                TextControl tc = new TextControl();
                SetControl(tc);
                Diagnostic.Section_Text diagSectionText = diagSection as Diagnostic.Section_Text;
                tc.Contents = diagSectionText.Text;
                tc.Redraw();
            }

            if (diagSection is Diagnostic.Section_Tabular)
            {
                GraphControl gc = new GraphControl();
                SetControl(gc);
                Diagnostic.Section_Tabular diagSectionTabular = diagSection as Diagnostic.Section_Tabular;
                gc.ClearData();
                gc.Title = "Sensor Tabular Data";
                // A non-zero periodic sub-qualifier means X values are generated: DataSets[0]
                // holds only Y, and X starts at StartingValue_Periodic and grows by
                // IncrementValue_Periodic per sample, e.g. start 0, increment 15 and three samples
                // plot at x = 0, 15, 30.
                if (diagSectionTabular.LocSubQual_Periodic != 0)
                {
                    double x = diagSectionTabular.StartingValue_Periodic;
                    Diagnostic.Section_Tabular.DataSet datasetY = diagSectionTabular.DataSets[0];

                    for (int i = 0; i < datasetY.Data.Length; i++)
                    {
                        gc.AddPoint(x, datasetY.Data[i]);
                        x += diagSectionTabular.IncrementValue_Periodic;
                    }
                }
                else
                {
                    // Otherwise X and Y come from DataSets[0] and DataSets[1], paired by index;
                    // the loop follows the X length, so the Y set must hold at least that many
                    // values.
                    Diagnostic.Section_Tabular.DataSet datasetX = diagSectionTabular.DataSets[0];
                    Diagnostic.Section_Tabular.DataSet datasetY = diagSectionTabular.DataSets[1];

                    for (int i = 0; i < datasetX.Data.Length; i++)
                    {
                        gc.AddPoint(datasetX.Data[i], datasetY.Data[i]);
                    }
                }
                gc.Redraw();
            }
        }
    }
}
