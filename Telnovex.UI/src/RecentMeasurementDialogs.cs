/*
 * Builds three modal dialogs and a helper that adds their OK and Cancel buttons.
 * SiteConfigurationForm and ConfigurationFilterForm each build a new
 * RecentMeasurementConfigurations from the one passed in. They edit that instance and return it
 * through a property that callers read after OK. MGDAdvancedCommandsDlg shows the configuration's
 * advanced commands as text and returns the edited lines through Commands. It never writes to the
 * configuration.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telnovex.MGDIntegration;

// The dialogs RecentMeasurementForm and MGDMeasurmentsCtrl open, whose source is not in the suite,
// written from those callers: each works on a copy and hands it back on OK.
namespace Telnovex.UI
{
    /// <summary>Picks the data sets of each recent-measurement view: site, unit, data set.</summary>
    public class SiteConfigurationForm : Form
    {
        private RecentMeasurementConfigurations m_configurations;
        private ComboBox m_configurationComboBox = new ComboBox();
        private TreeView m_tree = new TreeView();
        private int m_shown = -1;

        public SiteConfigurationForm(RecentMeasurementConfigurations configurations)
        {
            // Every edit in this form goes to this new instance, which SiteConfigurations returns.
            m_configurations = new RecentMeasurementConfigurations(configurations);
            Text = "Site Configuration";
            ClientSize = new Size(420, 420);
            m_configurationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_configurationComboBox.SetBounds(12, 12, 396, 21);
            m_tree.CheckBoxes = true;
            m_tree.SetBounds(12, 42, 396, 330);
            m_tree.AfterCheck += OnAfterCheck;
            foreach (ConfigurationSelection configuration in m_configurations.Configurations)
            {
                m_configurationComboBox.Items.Add(configuration.ConfigurationName);
            }
            // Hooked after the combo is filled and before SelectedIndex is set, so that assignment
            // builds the tree for the stored selection.
            m_configurationComboBox.SelectedIndexChanged += OnConfigurationChanged;
            Controls.Add(m_configurationComboBox);
            Controls.Add(m_tree);
            DialogButtons.Add(this, 380);
            if (m_configurationComboBox.Items.Count > 0)
            {
                // Selection must be a valid index into Configurations, or setting SelectedIndex
                // throws ArgumentOutOfRangeException.
                m_configurationComboBox.SelectedIndex = (int)m_configurations.Selection;
            }
        }

        public RecentMeasurementConfigurations SiteConfigurations
        {
            get { return m_configurations; }
        }

        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            m_shown = m_configurationComboBox.SelectedIndex;
            // Choosing another configuration also becomes that instance's Selection.
            m_configurations.Selection = (uint)m_shown;
            ConfigurationSelection configuration = m_configurations.Configurations[m_shown];
            // BeginUpdate and EndUpdate stop the tree repainting for every node added.
            m_tree.BeginUpdate();
            m_tree.Nodes.Clear();
            foreach (SiteSelection site in configuration.Sites)
            {
                TreeNode siteNode = m_tree.Nodes.Add(site.SiteName);
                // Setting Checked in code raises AfterCheck with action Unknown, so filling the
                // tree never cascades checks.
                siteNode.Checked = site.IsSiteChecked();
                // A null UnitTypes or DataSets is treated as empty.
                foreach (UnitType unit in site.UnitTypes ?? new UnitType[0])
                {
                    TreeNode unitNode = siteNode.Nodes.Add(unit.UnitName);
                    unitNode.Checked = unit.IsUnitChecked();
                    foreach (IDataSetSelection dataSet in unit.DataSets ?? new IDataSetSelection[0])
                    {
                        TreeNode dataSetNode = unitNode.Nodes.Add(dataSet.DataSetName);
                        // Tag is set before Checked, so the AfterCheck raised next writes the same
                        // value back to Boxed.
                        dataSetNode.Tag = dataSet;
                        dataSetNode.Checked = dataSet.Boxed;
                    }
                }
            }
            m_tree.EndUpdate();
            // Read-only configurations are shown but can't be changed.
            m_tree.Enabled = !configuration.ReadOnly;
        }

        /// <summary>A data set's box follows its node; a site or unit node checks all below it.</summary>
        private void OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            IDataSetSelection dataSet = e.Node.Tag as IDataSetSelection;
            if (dataSet != null)
            {
                dataSet.Boxed = e.Node.Checked;
            }
            // Only a user click cascades. The nested AfterCheck events from CheckBelow arrive with
            // action Unknown, so they update each data set's Boxed without walking again. For
            // example, unchecking a unit unchecks and unboxes each of its data sets.
            if (e.Action != TreeViewAction.Unknown)
            {
                CheckBelow(e.Node, e.Node.Checked);
            }
        }

        /// <summary>
        /// Recurses through the whole subtree; the single walk from the clicked node reaches every
        /// level.
        /// </summary>
        private static void CheckBelow(TreeNode node, bool check)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = check;
                CheckBelow(child, check);
            }
        }
    }

    /// <summary>Filters the selected view by data set name or data type name.</summary>
    public class ConfigurationFilterForm : Form
    {
        private RecentMeasurementConfigurations m_configurations;
        private RadioButton m_byDataSet = new RadioButton();
        private RadioButton m_byDataType = new RadioButton();
        private CheckedListBox m_list = new CheckedListBox();

        public ConfigurationFilterForm(RecentMeasurementConfigurations configurations)
        {
            // Edits go to this new instance, which FilterConfigurations returns.
            m_configurations = new RecentMeasurementConfigurations(configurations);
            Text = "Filter";
            ClientSize = new Size(320, 380);
            m_byDataSet.Text = "Data set";
            m_byDataSet.SetBounds(12, 10, 120, 20);
            m_byDataType.Text = "Data type";
            m_byDataType.SetBounds(140, 10, 120, 20);
            m_list.CheckOnClick = true;
            m_list.SetBounds(12, 38, 296, 300);
            Controls.Add(m_byDataSet);
            Controls.Add(m_byDataType);
            Controls.Add(m_list);
            DialogButtons.Add(this, 345);

            // Uses the stored selection, which must index a configuration that exists.
            ConfigurationSelection configuration = Selected;
            m_byDataType.Checked = configuration.FilteredData == FilteredIdEnum.FILTER_ON_DATA_TYPE;
            m_byDataSet.Checked = !m_byDataType.Checked;
            // Only one radio button is hooked. Switching the filter changes both buttons, so one
            // handler rebuilds the list exactly once.
            m_byDataSet.CheckedChanged += delegate { FillList(); };
            FillList();
            // Read-only configurations keep the list but disable checking.
            m_list.Enabled = !configuration.ReadOnly;
            FormClosing += OnFormClosing;
        }

        public RecentMeasurementConfigurations FilterConfigurations
        {
            get { return m_configurations; }
        }

        private ConfigurationSelection Selected
        {
            // Read on each use, so it always reflects the current Selection.
            get { return m_configurations.Configurations[m_configurations.Selection]; }
        }

        private FilteredIdEnum Filter
        {
            get { return m_byDataType.Checked ? FilteredIdEnum.FILTER_ON_DATA_TYPE : FilteredIdEnum.FILTER_ON_DATA_SET; }
        }

        private void FillList()
        {
            m_list.Items.Clear();
            // The names and their check states come from the selected configuration under the
            // filter now active.
            foreach (string name in Selected.GetFilteredData(Filter))
            {
                m_list.Items.Add(name, Selected.GetFilterBoxed(name, Filter));
            }
        }

        /// <summary>
        /// On OK, each listed name's state is written under the filter active at closing. Checks
        /// made in the other filter's list are lost when the radio switch rebuilds the list.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                for (int i = 0; i < m_list.Items.Count; i++)
                {
                    Selected.SetFilterBoxed((string)m_list.Items[i], Filter, m_list.GetItemChecked(i));
                }
            }
        }
    }

    /// <summary>Edits the advanced commands of a flow-meter configuration, one a line.</summary>
    public class MGDAdvancedCommandsDlg : Form
    {
        private TextBox m_commands = new TextBox();

        public MGDAdvancedCommandsDlg(MGDConfiguration configuration)
        {
            Text = "Advanced Commands";
            ClientSize = new Size(400, 300);
            m_commands.Multiline = true;
            m_commands.ScrollBars = ScrollBars.Vertical;
            m_commands.SetBounds(12, 12, 376, 240);
            // The configuration is read once for its text and not kept.
            m_commands.Text = configuration.GetAdvancedCommandsAsString();
            Controls.Add(m_commands);
            DialogButtons.Add(this, 265);
        }

        public string[] Commands
        {
            // CRLF and LF both end a line, and None keeps empty entries, so "a\r\nb\r\n" gives
            // "a", "b" and "". A lone CR is not a separator.
            get { return m_commands.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None); }
        }
    }

    /// <summary>OK and Cancel at the bottom right of these dialogs.</summary>
    internal static class DialogButtons
    {
        /// <summary>
        /// Must run after ClientSize is set, since the button positions come from it. On a 420-wide
        /// form OK lands at x 248 and Cancel at 333, and top gives their y.
        /// </summary>
        public static void Add(Form form, int top)
        {
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(form.ClientSize.Width - 172, top, 75, 23);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(form.ClientSize.Width - 87, top, 75, 23);
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            // With each button's DialogResult set, Enter and Escape close the modal form with OK
            // or Cancel.
            form.AcceptButton = ok;
            form.CancelButton = cancel;
        }
    }
}
