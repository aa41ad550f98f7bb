/*
 * Main window that turns an HTML template into a report for a date range read from a database. The
 * embedded database selector supplies the connection string, and the form supplies the template
 * path, output path and the start and end dates. Any change to the path boxes or the calendars
 * recomputes whether Generate is enabled. Generation reads the template, opens the database,
 * passes the connection, both dates and the template text to ReportParser.Parse, and writes the
 * result to the output file. Settings are read from Registry at construction and written back on
 * closing. Every help request opens the same help file.
 */
using System;
using System.Windows.Forms;
using Utility;
using ReportLib;
using System.IO;
using LorsaNor;
using DatabaseForm;
using BribeNor.Properties;

namespace BribeNor
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Database selector hosted in databasePanel; its SelectedDatabase provides the connection
        /// string used for generation and saved on close.
        /// </summary>
        public OpenDatabaseForm _odf;

        #region Constructor
        public MainForm()
        {
            // Must run first so that databasePanel exists before the selector is added to it.
            InitializeComponent();
            DatabaseConfig config = new DatabaseConfig(true);
            this._odf = new OpenDatabaseForm(config, OpenDatabaseForm.ENUM_DB_VERSION_SUPPORT.SUPPORTED_VERSION, null);
            this._odf.Dock = DockStyle.Fill;
            // Help requested inside the selector goes to the same handler as the form's own help.
            this._odf.HelpRequested += new HelpEventHandler(this.OnHelpRequested);
            databasePanel.Controls.Clear();
            databasePanel.Controls.Add(this._odf);

            // Disabled before LoadControls runs, because setting the saved paths raises
            // TextChanged, which re-enables the button only if both paths are non-empty.
            generateReportButton.Enabled = false;
            this.LoadControls();
        }
        #endregion

        #region Enabling
        #region EnableControls
        private void EnableControls()
        {
            // Only the two paths decide this, not the dates; for example, a template path with an
            // empty output path leaves the button disabled.
            generateReportButton.Enabled = (!string.IsNullOrEmpty(selectTemplateText.Text) && !string.IsNullOrEmpty(outputFileText.Text));
        }
        #endregion
        #endregion

        #region Handling registry
        #region LoadControls
        const string TemplateKey = "ReportGenTemplate";
        const string OutputKey = "ReportGenOutput";
        const string StartDateKey = "ReportGenStartDate";
        const string EndDateKey = "ReportGenEndDate";
        private void LoadControls()
        {
            selectTemplateText.Text = Registry.GetSettingsString(TemplateKey, "");
            outputFileText.Text = Registry.GetSettingsString(OutputKey, "");
            // Dates are stored as short date strings in the current culture and default to today;
            // ToDateTime parses them back with the same culture.
            startDateCalendar.SelectionStart = Convert.ToDateTime(Registry.GetSettingsString(StartDateKey, DateTime.Now.ToShortDateString()));
            endDateCalendar.SelectionStart = Convert.ToDateTime(Registry.GetSettingsString(EndDateKey, DateTime.Now.ToShortDateString()));
        }
        #endregion

        #region SaveControls
        private void SaveControls()
        {
            Registry.SetSettingsString(TemplateKey, selectTemplateText.Text);
            Registry.SetSettingsString(OutputKey, outputFileText.Text);
            Registry.SetSettingsString(StartDateKey, startDateCalendar.SelectionStart.ToShortDateString());
            Registry.SetSettingsString(EndDateKey, endDateCalendar.SelectionStart.ToShortDateString());
            // Also stores the selected database's connection string under a fixed key.
            Registry.SetSettingsString(@"MainDatabasePath", this._odf.SelectedDatabase.ConnectionString);
        }
        #endregion
        #endregion

        #region Controls event handlers
        #region startDateCalendar_DateChanged
        /// <summary>
        /// Date changes re-run the check, though the dates do not affect its result.
        /// </summary>
        private void startDateCalendar_DateChanged(object sender, DateRangeEventArgs e)
        {
            EnableControls();
        }
        #endregion

        #region endDateCalendar_DateChanged
        private void endDateCalendar_DateChanged(object sender, DateRangeEventArgs e)
        {
            EnableControls();
        }
        #endregion

        #region selectTemplateText_TextChanged
        private void selectTemplateText_TextChanged(object sender, EventArgs e)
        {
            EnableControls();
        }
        #endregion

        #region outputFileText_TextChanged
        private void outputFileText_TextChanged(object sender, EventArgs e)
        {
            EnableControls();
        }
        #endregion
        #endregion

        #region Click event handlers
        #region selectTemplateBrowse_Click
        private void selectTemplateBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = @"html files (*.html)|*.html|All files (*.*)|*.*";
            openFileDialog.Multiselect = false;
            // Cancelling the dialog keeps the existing path.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                selectTemplateText.Text = openFileDialog.FileName;
            }
        }
        #endregion

        #region outputFileBrowse_Click
        private void outputFileBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = @"html files (*.html)|*.html|All files (*.*)|*.*";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                outputFileText.Text = saveFileDialog.FileName;
            }
        }
        #endregion

        #region generateReportButton_Click
        private void generateReportButton_Click(object sender, EventArgs e)
        {
            // Disabled during generation so it cannot be clicked again; the finally block
            // re-enables it even if reading, opening the database or writing throws, and the
            // exception then skips the message box.
            generateReportButton.Enabled = false;
            string result = "";
            try
            {
                string template = "";
                using (StreamReader sr = File.OpenText(selectTemplateText.Text))
                {
                    template = sr.ReadToEnd();
                }
                using (Database database = new Database(this._odf.SelectedDatabase.ConnectionString))
                {
                    database.Open();
                    // Only the first selected day of each calendar is used, since each allows a
                    // single-day selection.
                    result = ReportParser.Parse(database.Connection, startDateCalendar.SelectionStart, endDateCalendar.SelectionStart, template);
                }
                using (TextWriter tw = new StreamWriter(outputFileText.Text))
                {
                    tw.Write(result);
                }
            }
            finally
            {
                generateReportButton.Enabled = true;
            }
            // An empty result counts as failure and shows ReportParser.Error; any other result
            // shows the completion message.
            System.Windows.Forms.MessageBox.Show(
                string.IsNullOrEmpty(result)? ReportLib.ReportParser.Error :
                BribeNor.Properties.Resources.GenerationComplete);
        }
        #endregion
        #endregion

        #region FormClosing event handler
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved on every close, whatever the close reason.
            this.SaveControls();
        }
		#endregion
		void helpButton_Click(object sender, EventArgs e)
		{
			// The help file is opened as a file URL in the application's startup directory.
			Help.ShowHelp(this, string.Format("file://{0}/ReportGenerator-English.chm", Application.StartupPath));
		}

        private void MainForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Forwards to the help button handler so the title-bar help button and F1 behave
            // alike.
            this.helpButton_Click(sender, e);
        }

        private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            this.helpButton_Click(sender, hlpevent);
        }
	}
}
