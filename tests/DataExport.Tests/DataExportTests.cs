/*
 * Opens a two-site test database in the DataExport window and picks data sets in the site tree. It
 * exports one hour either side of TestDatabase.T0 at a 1-minute interval, once to CSV and once to
 * a header file. A second database then shows that the selection starts empty for a database with
 * none saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class DataExportTests
{
    [Fact]
    public void ExportsTheSelectedDataSetsToCsv_AndToAHeaderWhenTheNameEndsInH()
    {
        using (TestDatabase t = new TestDatabase("Site A", "Site B"))
        using (DataExport.MainForm form = new DataExport.MainForm())
        {
            form.Show();
            // Pick the file in the open-database panel as its Open File button does, then open it.
            TestDatabase.Call(TestDatabase.Get<DatabaseForm.OpenDatabaseForm>(form, "_odf"), "AddFileDatabase", t.Path_);
            TestDatabase.Get<Button>(form, "bOpenDatabase").PerformClick();

            // Sites > Site A and Site B: adding a site adds its module and data set; Remove takes Site
            // B's data set off again, and with it the module and site left empty.
            TestDatabase.Get<TabControl>(form, "tabControl").SelectedIndex = 2;
            TreeView nodeTree = TestDatabase.Get<TreeView>(form, "nodeTree");
            foreach (string site in new[] { "Site A", "Site B" })
            {
                // Each site is found by its text among the children of the first root node, the
                // Sites node.
                nodeTree.SelectedNode = nodeTree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == site);
                TestDatabase.Get<Button>(form, "bAddData").PerformClick();
            }
            TreeView selected = TestDatabase.Get<TreeView>(form, "selectedData");
            selected.SelectedNode = selected.Nodes[0].Nodes[1].Nodes[0].Nodes[0]; // Sites > Site B > module > Level
            TestDatabase.Get<Button>(form, "bRemoveData").PerformClick();
            // Removing Site B's only data set also takes its now empty module and site out of the
            // selection.
            Assert.Equal(new[] { "Site A" }, selected.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            // Both calendars select T0's day; the time pickers then narrow the window to an hour
            // on either side of T0.
            TestDatabase.Get<MonthCalendar>(form, "dateStart").SelectionStart = TestDatabase.T0.Date;
            TestDatabase.Get<MonthCalendar>(form, "dateEnd").SelectionStart = TestDatabase.T0.Date;
            TestDatabase.Get<DateTimePicker>(form, "timeStart").Value = TestDatabase.T0.AddHours(-1);
            TestDatabase.Get<DateTimePicker>(form, "timeEnd").Value = TestDatabase.T0.AddHours(1);
            TestDatabase.Get<ComboBox>(form, "timeInterval").SelectedIndex = 1; // 1 minute
            TextBox output = TestDatabase.Get<TextBox>(form, "outputFileText");
            Button export = TestDatabase.Get<Button>(form, "bExport");

            output.Text = Path.Combine(t.Dir, "out.csv");
            // ClosingMessageBoxes closes each message box the export shows and returns their
            // texts, here only the completion notice.
            Assert.Equal(new[] { "Export Complete!" }, TestDatabase.ClosingMessageBoxes(() => export.PerformClick()));
            string[] lines = File.ReadAllLines(output.Text);
            Assert.Equal("Site Name,Site A", lines[0]);
            // The data rows follow the first blank line, and their second column holds the four
            // readings 1 to 4.
            Assert.Equal(new[] { "1", "2", "3", "4" }, lines.Skip(Array.IndexOf(lines, "") + 1).Select(l => l.Split(',')[1]));

            output.Text = Path.Combine(t.Dir, "out.h");
            Assert.Equal(new[] { "Export Complete!" }, TestDatabase.ClosingMessageBoxes(() => export.PerformClick()));
            // The header is written under a name that begins with out_ rather than as out.h
            // itself, so it is found by pattern.
            string header = File.ReadAllText(Directory.GetFiles(t.Dir, "out_*.h").Single());
            Assert.Contains("_dataSetName = \"Level\";", header);
            // Splitting on the push_back call gives one more piece than there are calls, so 5
            // pieces mean 4 samples.
            Assert.Equal(4, header.Split(new[] { "_data.push_back(" }, StringSplitOptions.None).Length - 1);

            // Another database, with no selection saved for it: the selection starts empty.
            using (TestDatabase other = new TestDatabase("Site C"))
            {
                TestDatabase.Get<TabControl>(form, "tabControl").SelectedIndex = 0;
                TestDatabase.Call(TestDatabase.Get<DatabaseForm.OpenDatabaseForm>(form, "_odf"), "AddFileDatabase", other.Path_);
                TestDatabase.Get<Button>(form, "bOpenDatabase").PerformClick();
                Assert.Empty(selected.Nodes);
            }
        }
    }
}
