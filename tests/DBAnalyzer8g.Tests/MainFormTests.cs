/*
 * Drives the DBAnalyzer8g main window on a test database whose version is set to 9, so the version
 * test fails. It opens the database through the modal open dialog, runs all tests and reads the
 * index test's log. Then it runs only the version fix, confirms its warning, and runs the tests
 * again. Pass and fail are read from the checkbox colors.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorsaNor;
using Xunit;

public class MainFormTests
{
    // Runs the action while a timer finds the form titled `title` and acts on it once.
    static void WithForm(string title, Action<Form> act, Action action)
    {
        // A Windows Forms timer ticks on the UI thread, so it fires inside the modal dialog's
        // message loop while action is still blocked in it.
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == title);
                if (f == null) return;
                // Stopping before act keeps a later tick from acting on the same form a second
                // time.
                timer.Stop();
                act(f);
            };
            timer.Start();
            action();
        }
    }

    [Fact]
    public void RunsTheTestsOnTheSelectedDatabase_AndTheConfirmedFixRepairsWhatOneFound()
    {
        using (TestDatabase t = new TestDatabase("Site A"))
        {
            using (Database db = new Database("Data Source=" + t.Path_, DatabaseType.SQLite))
            {
                db.Open();
                // Setting version 9 makes the VER test fail later; this connection is closed again
                // before the form opens the file.
                Assert.True(new CDatabases(db.Connection).SetVersionNumbers(null, 9, 0, false));
            }
            using (DBAnalyzer8g.MainForm form = new DBAnalyzer8g.MainForm())
            {
                form.Show();
                Button runTests = TestDatabase.Get<Button>(form, "btnRunTests");
                Assert.False(runTests.Enabled);
                // The open-database dialog: pick the file as its Open File button does, then OK.
                WithForm("Open Database", dialog =>
                {
                    // Calls the dialog's non-public AddFileDatabase with the path a file picker
                    // would otherwise supply.
                    TestDatabase.Call(dialog.Controls.OfType<DatabaseForm.OpenDatabaseForm>().Single(), "AddFileDatabase", t.Path_);
                    ((Button)dialog.AcceptButton).PerformClick();
                }, () => TestDatabase.Get<Button>(form, "btnSelectDatabase").PerformClick());
                Assert.True(runTests.Enabled);

                Panel tests = TestDatabase.Get<Panel>(form, "_testPanel");
                Panel fixes = TestDatabase.Get<Panel>(form, "_fixPanel");
                // Each operation adds two controls to its panel, a checkbox and a Log button, so
                // 18 tests give 36 and 10 fixes give 20.
                Assert.Equal(18 * 2, tests.Controls.Count);
                Assert.Equal(10 * 2, fixes.Controls.Count);
                TestDatabase.Get<Button>(form, "bSelectAllTests").PerformClick();
                runTests.PerformClick();
                // LightCoral marks a failed operation and LightGreen a passed one.
                Assert.Equal(Color.LightCoral, tests.Controls["cbVER_testPanel"].BackColor);
                Assert.Equal(Color.LightGreen, tests.Controls["cbCDT_testPanel"].BackColor);

                // The Log button shows what the index test wrote.
                ((Button)tests.Controls["logIDX_testPanel"]).PerformClick();
                Form log = Application.OpenForms.OfType<DBAnalyzer8g.LogForm>().Single();
                Assert.StartsWith("Cannot find an index on table 'Data'", TestDatabase.Get<ListView>(log, "listView").Items[0].Text);
                log.Close();

                // Only the version fix, confirmed with Yes; then the version test passes.
                TestDatabase.Get<Button>(form, "bDeselectAllFixes").PerformClick();
                ((CheckBox)fixes.Controls["cbVER_fixPanel"]).Checked = true;
                WithForm("Warning", box => box.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick(),
                    () => TestDatabase.Get<Button>(form, "btnRunFixes").PerformClick());
                Assert.Equal(Color.LightGreen, fixes.Controls["cbVER_fixPanel"].BackColor);
                // A fix that was not run keeps the default control color.
                Assert.Equal(SystemColors.Control, fixes.Controls["cbCDT_fixPanel"].BackColor);
                runTests.PerformClick();
                Assert.Equal(Color.LightGreen, tests.Controls["cbVER_testPanel"].BackColor);
            }
        }
    }
}
