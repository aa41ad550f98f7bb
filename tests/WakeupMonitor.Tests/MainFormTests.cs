using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DatabaseForm;
using LorsaNor;
using LorsaNor.Tests;
using Telnovex.Services;
using Telnovex.Services.Scheduler.Configuration;
using WakeupMonitor;
using Xunit;

public class MainFormTests
{
    private class RunningService : IWakeupMonitorModel
    {
        public bool IsServiceRunning { get { return true; } }
        public void StartService() { }
        public void StopService() { }
        public event NoArgEvent ServiceStarted { add { } remove { } }
        public event NoArgEvent ServiceStopped { add { } remove { } }
    }

    private static ScheduleTimeID AddSchedule(TempDatabase t, string name, ENUM_SCHEDULE_REPEAT_EX repeat, DateTime start)
    {
        CSchedules schedules = new CSchedules(t.Conn);
        COmegaNode nodes = new COmegaNode(t.Conn);
        ScheduleTimeID timeID = new ScheduleTimeID(0);
        Assert.True(schedules.CreateScheduleTimeEx(null, new CScheduleTimeEx { m_strScheduleName = name, m_eRepeatInterval = repeat, m_dtStart = start }, ref timeID));
        NodeDef timeNode = new NodeDef { Name = name, Pointer = timeID };
        nodes.AddNode(null, nodes.GetNodeID(null, "Schedules"), ref timeNode);
        return timeID;
    }

    private static bool Completed()
    {
        return new System.Management.ManagementObjectSearcher(new System.Management.ManagementScope("root\\ELNONO"), new System.Management.SelectQuery("Telnovex_QueuedTask", "Status='Completed'")).Get().Cast<object>().Any();
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    private static string[] Rows(ListView list)
    {
        return list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
    }

    // The monitor lists what the scheduler service publishes: its databases, their coming
    // scheduled times (all, or the selected database's), and the queued tasks.
    [Fact]
    public void Monitor_ListsDatabasesSchedulesAndQueuedTasks()
    {
        using (new ServicePortTurn())
        using (TempDatabase t = new TempDatabase())
        {
            AddSchedule(t, "Daily backup", ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_DAILY, new DateTime(2021, 1, 1, 2, 30, 0));
            ScheduleTimeID manual = AddSchedule(t, "On request", ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_MANUAL, DateTime.Now);
            SettingsManager settings = new SettingsManager(false);
            settings.PollingInterval = TimeSpan.FromHours(1);
            settings.AddDatabase(new DBInfo("Test db", t.Db.ConnectString));
            ScheduleService service = new ScheduleService();
            service.TestStartService(settings, false);
            try
            {
                // A Run-now of a time with no task under it: it completes and stays listed for a minute.
                System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(new System.Runtime.Remoting.Channels.Ipc.IpcClientChannel(new System.Collections.Hashtable { { "name", "test client" } }, null), false);
                ((ISchedulerController)Activator.GetObject(typeof(ISchedulerController), "ipc://SchedulerService/Controller")).RunNow(t.Db.ConnectString, manual);
                Stopwatch watch = Stopwatch.StartNew();
                while (!Completed() && watch.Elapsed < TimeSpan.FromSeconds(20))
                    Thread.Sleep(100);

                using (MainForm form = new MainForm())
                {
                    form.Model = new RunningService();
                    form.Show();
                    TreeView tree = Find<TreeView>(form, "databasesTreeView");
                    Assert.Equal("Databases", tree.Nodes[0].Text);
                    Assert.Equal(new[] { "Test db" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                    DateTime next = DateTime.Today.AddHours(2.5) > DateTime.Now ? DateTime.Today.AddHours(2.5) : DateTime.Today.AddDays(1).AddHours(2.5);
                    ListView schedule = Find<ListView>(form, "scheduledTimeListView");
                    Assert.Equal(new[] { "Daily backup|" + next }, Rows(schedule));
                    Assert.Equal("Test db", schedule.Items[0].Group.Header);

                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Assert.Equal(new[] { "Daily backup|" + next }, Rows(schedule));

                    Assert.Equal(new[] { "On request|Test db|Completed|--" }, Rows(Find<ListView>(form, "queuedTasksListView")));
                    form.Close();
                }
            }
            finally
            {
                service.TestStop();
            }
        }
    }
}
