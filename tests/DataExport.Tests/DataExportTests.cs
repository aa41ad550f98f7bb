using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class DataExportTests
{
    [Fact]
    public void ExportsADataSetToCsv_AndToAHeaderWhenTheNameEndsInH()
    {
        using (TestDatabase t = new TestDatabase("Site A"))
        using (DataExport.MainForm form = new DataExport.MainForm())
        {
            form.Show();
            // Pick the file in the open-database panel as its Open File button does, then open it.
            TestDatabase.Call(TestDatabase.Get<DatabaseForm.OpenDatabaseForm>(form, "_odf"), "AddFileDatabase", t.Path_);
            TestDatabase.Get<Button>(form, "bOpenDatabase").PerformClick();

            // Sites > Site A: adding the site adds its module and data set.
            TestDatabase.Get<TabControl>(form, "tabControl").SelectedIndex = 2;
            TreeView nodeTree = TestDatabase.Get<TreeView>(form, "nodeTree");
            nodeTree.SelectedNode = nodeTree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Site A");
            TestDatabase.Get<Button>(form, "bAddData").PerformClick();

            TestDatabase.Get<MonthCalendar>(form, "dateStart").SelectionStart = TestDatabase.T0.Date;
            TestDatabase.Get<MonthCalendar>(form, "dateEnd").SelectionStart = TestDatabase.T0.Date;
            TestDatabase.Get<DateTimePicker>(form, "timeStart").Value = TestDatabase.T0.AddHours(-1);
            TestDatabase.Get<DateTimePicker>(form, "timeEnd").Value = TestDatabase.T0.AddHours(1);
            TestDatabase.Get<ComboBox>(form, "timeInterval").SelectedIndex = 1; // 1 minute
            TextBox output = TestDatabase.Get<TextBox>(form, "outputFileText");
            Button export = TestDatabase.Get<Button>(form, "bExport");

            output.Text = Path.Combine(t.Dir, "out.csv");
            Assert.Equal(new[] { "Export Complete!" }, TestDatabase.ClosingMessageBoxes(() => export.PerformClick()));
            string[] lines = File.ReadAllLines(output.Text);
            Assert.Equal("Site Name,Site A", lines[0]);
            Assert.Equal(new[] { "1", "2", "3", "4" }, lines.Skip(Array.IndexOf(lines, "") + 1).Select(l => l.Split(',')[1]));

            output.Text = Path.Combine(t.Dir, "out.h");
            Assert.Equal(new[] { "Export Complete!" }, TestDatabase.ClosingMessageBoxes(() => export.PerformClick()));
            string header = File.ReadAllText(Directory.GetFiles(t.Dir, "out_*.h").Single());
            Assert.Contains("_dataSetName = \"Level\";", header);
            Assert.Equal(4, header.Split(new[] { "_data.push_back(" }, StringSplitOptions.None).Length - 1);
        }
    }
}
