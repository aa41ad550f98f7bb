/*
 * Builds one checkbox-and-Log-button row for each entry of OperationList.Tests and
 * OperationList.Fixes, and wraps each row in a TestInfo or FixInfo. It runs them against a
 * database chosen through a dialog. Loading the form disables every panel and button, and choosing
 * a database opens a connection and enables them. The run handlers are therefore only reachable
 * once db_ is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DatabaseForm;
using LorsaNor;
using DBAnalyzer8Lib;
using Utility;

namespace DBAnalyzer8g
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Open connection to the chosen database. It is replaced each time a new database is
        /// accepted, after the previous one is closed.
        /// </summary>
        private IDatabase db_ = null;
        /// <summary>
        /// Entry i of each list wraps the row built for operation i, whose checkbox and button
        /// carry tag i.
        /// </summary>
        private List<TestInfo> _tests = new List<TestInfo>();
        private List<FixInfo> _fixes = new List<FixInfo>();

        public MainForm()
        {
            InitializeComponent();
        }

        private void btnRunTests_Click(object sender, EventArgs e)
        {
            // Every entry's Reset is called in a separate first pass, before any Execute, and the
            // three test buttons stay disabled during the run.
            try
            {
                btnRunTests.Enabled = false;
                bSelectAllTests.Enabled = false;
                bDeselectAllTests.Enabled = false;

                foreach (TestInfo test in _tests)
                {
                    test.Reset();
                }
                foreach (TestInfo test in _tests)
                {
                    test.Execute(db_.Connection);
                }

                btnRunTests.Enabled = true;
                bSelectAllTests.Enabled = true;
                bDeselectAllTests.Enabled = true;
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
            }
        }

        private void btnSelectDatabase_Click(object sender, EventArgs e)
        {
            DatabaseFormDialog dlg = new DatabaseFormDialog(new DatabaseConfig(true));
            // Nothing changes unless the dialog returns OK. On OK, the old connection is closed
            // before the new one replaces it, all controls are enabled, and the label shows the
            // database name.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (db_ != null)
                    db_.Close();

                db_ = new Database(dlg.SelectedDatabase.ConnectionString);
                db_.Open();

                _testPanel.Enabled = true;
                _fixPanel.Enabled = true;
                btnRunTests.Enabled = true;
                bSelectAllTests.Enabled = true;
                bDeselectAllTests.Enabled = true;
                btnRunFixes.Enabled = true;
                bSelectAllFixes.Enabled = true;
                bDeselectAllFixes.Enabled = true;

                lDatabase.Text = dlg.SelectedDatabase.Name;
            }

        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (db_ != null)
                db_.Close();

            foreach (TestInfo test in _tests)
            {
                test.Close();
            }
            foreach (FixInfo fix in _fixes)
            {
                fix.Close();
            }
        }

        /// <summary>
        /// Creates one row at height y in panel p and returns its checkbox and Log button through
        /// cb and b, both tagged with the operation's index. y is not changed here, and the caller
        /// advances it by 25 per row. For example, at index 2 y is 50, so the checkbox sits at (5,
        /// 50) and the button at (440, 46), raised 4 pixels because it is 23 high against the
        /// checkbox's 17.
        /// </summary>
        private void AddOperation(IOperation op, int tag, Panel p, ref int y, ref CheckBox cb, ref Button b)
        {
            cb = new CheckBox();
            // Control names join the abbreviation with the panel name, so an abbreviation used in
            // both panels still gives distinct names.
            cb.Name = "cb" + op.Abbreviation + p.Name;
            cb.Text = op.Description;
            cb.Location = new Point(5, y);
            cb.Size = new Size(425, 17);
            cb.UseVisualStyleBackColor = true;
            cb.Tag = tag;
            p.Controls.Add(cb);

            b = new Button();
            b.Name = "log" + op.Abbreviation + p.Name;
            b.Text = "Log";
            b.Location = new Point(440, y - 4);
            b.Size = new Size(75, 23);
            b.UseVisualStyleBackColor = true;
            b.Tag = tag;
            p.Controls.Add(b);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            CheckBox cb = null;
            Button b = null;
            int y = 0;
            for (int i = 0; i < OperationList.Tests.Count; ++i)
            {
                IOperation test = OperationList.Tests[i];
                AddOperation(test, i, _testPanel, ref y, ref cb, ref b);
                _tests.Add(new TestInfo(_testPanel.BackColor, cb, b, test));

                y += 25;
            }

            // y restarts at 0 because fix rows are positioned inside their own panel.
            y = 0;
            for (int i = 0; i < OperationList.Fixes.Count; ++i)
            {
                IOperation fix = OperationList.Fixes[i];
                AddOperation(fix, i, _fixPanel, ref y, ref cb, ref b);
                _fixes.Add(new FixInfo(_fixPanel.BackColor, cb, b, fix));

                y += 25;
            }

            // Everything stays disabled until a database is selected, since the run handlers use
            // db_.Connection.
            lDatabase.Text = "";
            _testPanel.Enabled = false;
            _fixPanel.Enabled = false;
            btnRunTests.Enabled = false;
            bSelectAllTests.Enabled = false;
            bDeselectAllTests.Enabled = false;
            btnRunFixes.Enabled = false;
            bSelectAllFixes.Enabled = false;
            bDeselectAllFixes.Enabled = false;
        }

        private void bSelectAllTests_Click(object sender, EventArgs e)
        {
            foreach (TestInfo test in _tests)
            {
                test.Select(true);
            }
        }

        private void bDeselectAllTests_Click(object sender, EventArgs e)
        {
            foreach (TestInfo test in _tests)
            {
                test.Select(false);
            }
        }

        private void bSelectAllFixes_Click(object sender, EventArgs e)
        {
            foreach (FixInfo fix in _fixes)
            {
                fix.Select(true);
            }
        }

        private void bDeselectAllFixes_Click(object sender, EventArgs e)
        {
            foreach (FixInfo fix in _fixes)
            {
                fix.Select(false);
            }
        }

        private void bRunAllFixes_Click(object sender, EventArgs e)
        {
            // Fixes run only after the user confirms. Answering No returns before any entry is
            // reset.
            if (MessageBox.Show("This will modify the database and cannot be undone.  Do you wish to continue?",
                    "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            try
            {
                btnRunFixes.Enabled = false;
                bSelectAllFixes.Enabled = false;
                bDeselectAllFixes.Enabled = false;

                // Same two passes as the tests: every fix is reset first, then each is executed on
                // the open connection.
                foreach (FixInfo fix in _fixes)
                {
                    fix.Reset();
                }
                foreach (FixInfo fix in _fixes)
                {
                    fix.Execute(db_.Connection);
                }

                btnRunFixes.Enabled = true;
                bSelectAllFixes.Enabled = true;
                bDeselectAllFixes.Enabled = true;
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
            }
        }
    }
}
