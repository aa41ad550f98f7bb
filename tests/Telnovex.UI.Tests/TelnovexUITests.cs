using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DataMgrLib;
using LorsaNor;
using LorsaNor.Tests;
using MGDMeter;
using Telnovex.MGDIntegration;
using Telnovex.NORVIVOIntegration;
using Telnovex.UI;
using Xunit;

// The windows are driven on one thread, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telnovex.UI.Tests
{
    public class TelnovexUITests
    {
        static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        static object Scalar(IDatabaseConnection conn, string sql)
        {
            return conn.CreateSQLCommand(sql).ExecuteScalar(null);
        }

        // The data unit names tab: Add writes a row, an edited cell is written back, Delete removes
        // the row; a value that is not an integer fails the group field's check.
        [Fact]
        public void TableEditor_AddsEditsAndDeletesRows()
        {
            using (var db = new TempDatabase())
            using (var form = new TableEditTab(db.Conn, null))
            {
                form.Show();
                Find<TabControl>(form, "tabControl1").SelectedTab = Find<TabPage>(form, "tabDataUnitNames");
                Application.DoEvents();
                DataGridView grid = Find<DataGridView>(form, "dataGridViewDataUnitNames");
                long before = Convert.ToInt64(Scalar(db.Conn, "SELECT COUNT(*) FROM DataUnitNames"));

                Find<Button>(form, "addDataUnitNames").PerformClick();
                Assert.Equal(before + 1, Convert.ToInt64(Scalar(db.Conn, "SELECT COUNT(*) FROM DataUnitNames")));
                long id = Convert.ToInt64(Scalar(db.Conn, "SELECT MAX(ID) FROM DataUnitNames"));
                DataGridViewRow row = grid.SelectedRows.Cast<DataGridViewRow>().Single();
                Assert.Equal(id, Convert.ToInt64(row.Cells["ID"].Value));
                Assert.Equal("<text>", row.Cells["Name"].Value);

                row.Cells["Name"].Value = "gallons per fortnight";
                Assert.Equal("gallons per fortnight", Scalar(db.Conn, "SELECT Name FROM DataUnitNames WHERE ID = " + id));

                Find<Button>(form, "deleteDataUnitNames").PerformClick();
                Assert.Equal(0L, Convert.ToInt64(Scalar(db.Conn, "SELECT COUNT(*) FROM DataUnitNames WHERE ID = " + id)));
                Assert.Equal(before, grid.Rows.Count);

                var ex = Assert.Throws<TableEdit.ValidateException>(() => new TableEdit.ValidateIntegerField().Validate(db.Conn, null, "12a", null, null));
                Assert.Equal("The field must contain an integer.", ex.Message);
            }
        }

        // New offset = measured depth - level + existing offset, checked against -0.5 .. 3.0 m for
        // the ultrasonic sensor; Apply hands the new offset on. A reading without a level shows
        // "Invalid Value".
        [Fact]
        public void LevelAdjust_ComputesAndChecksTheNewOffset()
        {
            using (var db = new TempDatabase())
            using (var config = new MGDConfiguration(MGDMeterType.ADFM))
            using (var communications = new NORVIVOCommunications(config))
            using (var form = new Adjust_Level())
            {
                form.DisplayUnitsMap = new DisplayUnitsMap(db.Conn);
                form.Configuration = config;
                form.Communications = communications;
                form.Show();
                TextBox measured = Find<TextBox>(form, "MeasuredDepthTextBox");
                TextBox newOffset = Find<TextBox>(form, "UltraNewOffsetTextBox");
                Button apply = Find<Button>(form, "UltraApplyButton");
                Assert.Equal("m", Find<Label>(form, "MesuredDepthUnitLabel").Text);
                Assert.Equal("n/a", Find<TextBox>(form, "SecondaryNewOffsetTextBox").Text);

                measured.Text = "1.25";
                Assert.Equal("1.25", newOffset.Text);
                Assert.True(apply.Enabled);

                measured.Text = "5";
                Assert.Equal("5", newOffset.Text);
                Assert.False(apply.Enabled);

                measured.Text = "2.5";
                // The host writes the offered offset into the configuration, as it would program the meter.
                int applied = 0;
                form.UltraApply += (s, e) => { applied++; config.ZeroOffset = form.UltraOffset; };
                apply.PerformClick();
                Assert.Equal(1, applied);
                Assert.Equal(2.5, config.ZeroOffset, 9);
                Assert.Equal("2.5", Find<TextBox>(form, "UltraOffsetTextBox").Text);

                var time = new DateTime(2021, 6, 30, 12, 15, 42);
                using (var reading = new NORVIVODataReading())
                {
                    reading.Data = MGDMeterStandIn.Ensemble(1, time, new short[4]);
                    communications.RealTimeData.AddDataReading(reading);
                }
                communications.raise_MessageReceived(communications, new MGDCommunicationsEventArgs(CommunicationsMessages.MonitoringEventRecdMessage, 1));
                Assert.Equal("Data Received @ " + time, Find<TextBox>(form, "ReadingTextBox").Text);
                Assert.Equal("Invalid Value", Find<TextBox>(form, "UltraDepthTextBox").Text);
                Assert.Equal(0, communications.RealTimeData.Count);
            }
        }

        // CalcFlow on level samples, reporting to the progress window: the label follows the
        // state and the bar ends at the number of flows written.
        [Fact]
        public void CalcFlowProgress_FollowsTheFlowCalculation()
        {
            using (var db = new TempDatabase())
            using (var progress = new CalcFlowProgress())
            {
                IDatabaseConnection conn = db.Conn;
                SiteID siteID = new Site(conn).Create(null, "Flume");
                var module = new ModuleDef();
                new FLDCCreate(conn).CreateModule(null, siteID, ref module);
                DataSetID level = new DataSetID(0), flow = new DataSetID(0);
                var modules = new CModules(conn);
                modules.MakeDataSetOnUnitID(null, siteID, "Level", new DataTypeID(ENUM_DATA_TYPE.LEVEL), module.m_UnitID, 0.001, 3, ref level, false);
                modules.MakeDataSetOnUnitID(null, siteID, "Flow", new DataTypeID(ENUM_DATA_TYPE.FLOW_RATE), module.m_UnitID, 0.001, 3, ref flow, false);
                SysProcID sysProc = CalcFlowUtil.GetSysProcID(conn, null, flow);
                var devices = new CPrimaryDevices(conn);
                PrimaryDeviceID deviceID;
                devices.CreatePrimaryDeviceOnSysProcID(null, sysProc, out deviceID);
                var device = new CPrimaryDeviceDataEx();
                devices.GetPrimaryDeviceOnSysProcID(null, sysProc, ref device, true);
                device.m_ePrimaryDevice = ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_FLUME;
                device.m_nPrimaryDeviceType = 0;
                device.m_nPrimaryDeviceSize = 2;   // Parshall 3 in: Q = 0.992 H^1.547 cfs, H in ft
                device.m_eLevelUnits = ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_FEET;
                device.m_eFlowUnits = ENUM_FLOW_UNITS_EX.FLOW_UNITS_CFS;
                devices.SetPrimaryDeviceOnSysProcID(null, sysProc, device);
                var t0 = new DateTime(2021, 3, 1, 8, 0, 0);
                for (int i = 0; i < 3; i++)
                {
                    var ds = new DataSample
                    {
                        acquisitionTime = t0.AddMinutes(i), collectionTime = t0.AddMinutes(i), reading = 0.1524 * (i + 1),
                        dataType = new DataTypeID(ENUM_DATA_TYPE.LEVEL), parentID = new DataID(-1),
                        unitID = module.m_UnitID, dataSetID = level, source = DataSourceType.ORIGINAL
                    };
                    bool inserted;
                    new Data(conn).WriteDataSample(null, ref ds, InsertMode.APPEND, out inserted, false);
                }

                progress.Show();
                Label state = Find<Label>(progress, "state");
                ProgressBar bar = Find<ProgressBar>(progress, "progressBar");
                var texts = new List<string>();
                var calc = new CalcFlow(conn);
                calc.OnStateChanged += progress.SetState;
                calc.OnStateChanged += (s, v1, v2) => texts.Add(state.Text);

                Assert.Equal(3, calc.Calculate(null, level, new DataSetID(0), flow, t0, t0.AddHours(1)));
                Assert.Equal(new[] { "Starting the flow calculation...", "Reading level data...", "Writing flow data..." }, texts.Distinct().Skip(1).ToArray());
                Assert.Equal(3, bar.Maximum);
                Assert.Equal(3, bar.Value);
                DataSample[] flows = new Data(conn).GetDataEditedSupersedesOriginal(null, flow, t0, t0.AddHours(1));
                Assert.Equal(0.992 * 0.028316847, flows.OrderBy(f => f.acquisitionTime).ElementAt(1).reading, 6);   // 0.3048 m = 1 ft
            }
        }

        // The log book lists each log entry with its time, type text and description.
        [Fact]
        public void LogForm_ShowsTheLogEntries()
        {
            using (var db = new TempDatabase())
            {
                var log = new CLog(db.Conn);
                log.CreateScheduleLog(null, new DateTime(2021, 3, 1, 9, 0, 0), "Nightly export ran");
                log.CreateAlarmsLog(null, "Weir", "Operator", "op@example.com", "", "Level high");
                int count = log.GetLogEntries(null).Length;

                using (var form = new LogForm(db.Db))
                {
                    form.Show();
                    DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                    Assert.Equal(new[] { "Date/Time", "Type", "Description" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name).ToArray());
                    Assert.Equal(count, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                    var rows = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[1].Value + "|" + r.Cells[2].Value).ToList();
                    Assert.Contains(rows, r => r.StartsWith("Schedules|") && r.Contains("Nightly export ran"));
                    Assert.Contains(rows, r => r.StartsWith("Alarms|") && r.Contains("Level high"));
                    Assert.Equal("Log Book", form.Text);
                }
            }
        }
    }
}
