using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FLServerCnfg2;
using Xunit;

// The window tests share one X display and the modal-dialog closer: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FLServerCnfg2.Tests
{
    public class FLServerCnfg2Tests
    {
        /// <summary>
        /// Runs action on this thread while a timer closes every modal dialog it opens; returns the
        /// texts of the message boxes shown (Mono's message box keeps its text in msgbox_text).
        /// </summary>
        private static List<string> CloseDialogs(Action action)
        {
            List<string> shown = new List<string>();
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Modal) continue;
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        shown.Add(text != null ? (string)text.GetValue(f) : f.GetType().Name);
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        [Fact]
        public void Start_RefusedWithoutLicence_NoWindowOpens()
        {
            MethodInfo main = typeof(MainForm).Assembly.EntryPoint;
            List<string> shown = CloseDialogs(() => main.Invoke(null, null));
            // Main returned (Application.Run never reached) after the one refusal message.
            Assert.Equal(new[] { "License validation failed." }, shown);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is MainForm);
        }

        [Fact]
        public void ConnectionFile_AddSaveOpenDelete()
        {
            string path = Path.GetTempFileName();
            try
            {
                Controller c = new Controller();
                Assert.True(c.AddDatabase("MSSQLServer", "sa", "secret", "srv1", "Telnovex"));
                Assert.False(c.AddDatabase("MSSQLServer", "sa", "secret", "srv1", "Telnovex"));
                Assert.True(c.AddDatabase("ORACLE", "scott", "tiger", "orcl", ""));
                Assert.True(c.WriteCfgFile(path));

                Controller opened = new Controller();
                Assert.True(opened.ReadCfgFile(path));
                Assert.Equal(c.Databases.Select(d => d.Connection), opened.Databases.Select(d => d.Connection));

                Assert.True(opened.DeleteDatabase("ORACLE", "scott", "tiger", "orcl", ""));
                Assert.False(opened.DeleteDatabase("ORACLE", "scott", "tiger", "orcl", ""));
                Assert.True(opened.WriteCfgFile());       // the path last opened, kept in the registry

                Controller atStart = new Controller();
                Assert.True(atStart.ReadCfgFile(null));   // as the window does when it opens
                Assert.Equal(new[] { "srv1" }, atStart.Databases.Select(d => d.Server));

                Assert.False(atStart.ReadCfgFile(path + ".missing"));
                Assert.Null(atStart.Databases);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // Start on an alarms server row creates its service and starts it: a new row (index 0) the
        // next free number, a row with a service its own. No service control manager here: the
        // start fails and the name it asked for is logged.
        [Theory]
        [InlineData(0, 1)]
        [InlineData(3, 3)]
        public void AlarmsServer_Start_StartsTheRowsService(int index, int number)
        {
            string path = Path.GetTempFileName();
            try
            {
                Controller c = new Controller();
                Assert.True(c.AddDatabase("MSSQLServer", "sa", "secret", "srv1", "Telnovex"));
                Assert.True(c.WriteCfgFile(path));
                Assert.True(c.ReadCfgFile(path));   // the file the window opens at start
                using (MainForm form = new MainForm())
                {
                    MethodInfo handler(string name) => typeof(MainForm).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
                    DataGridView grid = (DataGridView)form.Controls.Find("dgv_as_GridView", true)[0];
                    handler("b_as_Add_Click").Invoke(form, new object[] { null, EventArgs.Empty });
                    DataGridViewRow row = grid.SelectedRows[0];
                    object[] fields = { index, "smtp.example.com", "alarms", "secret", "alarms@example.com", "Site A", c.Databases[0].Connection };
                    for (int i = 0; i < fields.Length; i++)
                        row.Cells[i].Value = fields[i];
                    // The refresh after Start drops a row without a listed service: catch the first cell as it is set.
                    object written = null;
                    grid.CellValueChanged += (s, e) => { if (e.ColumnIndex == 0) written = grid.Rows[e.RowIndex].Cells[0].Value; };
                    string marker = "alarms start " + Guid.NewGuid().ToString("N");
                    Utility.Logger.LogError(marker);

                    CloseDialogs(() => handler("b_as_StartStop_Click").Invoke(form, new object[] { null, EventArgs.Empty }));

                    Assert.Equal(number, written);
                    string log = Directory.GetFiles(Utility.Logger.tempPath(), "*FLLog_*.log").Select(File.ReadAllText).Single(t => t.Contains(marker));
                    Assert.Contains("Cannot start service FLAlarmsServer." + number + " ", log.Substring(log.IndexOf(marker)));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // No server here: the form shows the driver's error (Mono's SqlClient finds no SQL Server,
        // its OracleClient no Oracle client library) instead of the success message.
        [Theory]
        [InlineData(0, "Snix_Connect")]   // MSSQLServer
        [InlineData(1, "libclntsh")]      // ORACLE
        public void CreateDatabase_NoServer_ReportsFailure(int databaseType, string error)
        {
            using (MainForm form = new MainForm())
            {
                Control[] c(string name) => form.Controls.Find(name, true);
                ((ComboBox)c("cb_d_DatabaseType")[0]).SelectedIndex = databaseType;
                c("tb_d_ServerLocation")[0].Text = "127.0.0.1,1";
                c("tb_d_AdminUserName")[0].Text = "sa";
                c("tb_d_AdminUserPassword")[0].Text = "secret";
                c("tb_d_DatabaseName")[0].Text = "Telnovex";
                c("tb_d_DatabaseUserName")[0].Text = "telnovex";
                c("tb_d_DatabaseUserPassword")[0].Text = "secret";
                Button create = (Button)c("b_d_Create")[0];
                Assert.True(create.Enabled);

                MethodInfo click = typeof(MainForm).GetMethod("b_d_Create_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                List<string> shown = CloseDialogs(() => click.Invoke(form, new object[] { create, EventArgs.Empty }));

                Assert.Contains(error, Assert.Single(shown));
            }
        }
    }
}
