/*
 * Starts the scheduler service in its own mono-service process and checks what the WakeupMonitor
 * main form shows from it. The test puts two daily schedules in a temporary database, saves that
 * database to the service's settings and waits until the service has polled. It then opens the
 * form with a stub model that reports the service as running. After checking the tree and the
 * schedule list, it queues a Run-now over IPC and waits for the queued task to complete. The
 * service is killed and its registry key removed whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DatabaseForm;
using LorsaNor;
using LorsaNor.Tests;
using Microsoft.Win32;
using ROOT.ELNONO;
using Telnovex.Services.Scheduler.Configuration;
using WakeupMonitor;
using Xunit;

public class MainFormTests
{
    private const string SchedulerKey = @"SOFTWARE\Elnono\Elnono Telnovex 5.1\Scheduler";

    /// <summary>
    /// This stub always reports the service as running. Starting and stopping do nothing, and event
    /// handlers are dropped, so the form never sees the service stop.
    /// </summary>
    private class RunningService : IWakeupMonitorModel
    {
        public bool IsServiceRunning { get { return true; } }
        public void StartService() { }
        public void StopService() { }
        public event NoArgEvent ServiceStarted { add { } remove { } }
        public event NoArgEvent ServiceStopped { add { } remove { } }
    }

    private static DateTime Next(TimeSpan at)
    {
        // Finds the next occurrence of a time of day: today if it is still ahead, otherwise
        // tomorrow. At 03:00, 02:30 gives tomorrow at 02:30 and 05:00 gives today at 05:00.
        return DateTime.Today + at > DateTime.Now ? DateTime.Today + at : DateTime.Today.AddDays(1) + at;
    }

    // The service has published its first poll: its database with the coming times.
    private static bool Polled()
    {
        return SchedulerService.GetInstances().Cast<SchedulerService>().Any(s => s.Databases.Any(d => new ROOT.ELNONO.Database(d).Schedule != null));
    }

    // Waits, the windows' messages handled, until the condition holds (30 seconds at most).
    private static void WaitFor(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // A timeout returns silently, so the assertion that follows is the one that fails.
        while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(30))
        {
            // Pumps the form's messages so it can apply updates while the test thread waits.
            Application.DoEvents();
            Thread.Sleep(50);
        }
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
        // Searches child controls recursively. Single throws unless exactly one control has the
        // name.
        return (T)form.Controls.Find(name, true).Single();
    }

    private static string[] Rows(ListView list)
    {
        // Each row is the item text followed by its subitems, all joined with "|".
        return list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
    }

    // The monitor lists what the schedule service, started as its user starts it (mono-service) in
    // a process of its own, publishes: the database of its settings, the coming times of both its
    // schedules, and the task a Run-now queues, followed until WakeProcess has run it.
    [Fact]
    public void Monitor_ListsWhatTheServiceOfAnotherProcessPublishes()
    {
        using (new ServicePortTurn())
        using (TempDatabase t = new TempDatabase())
        {
            // The backup's id is kept for the Run-now further down. The 2021 start date lies in
            // the past, so the list shows the next occurrence that Next computes.
            Schedules.Add(t, "Daily backup", ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_DAILY, new DateTime(2021, 1, 1, 2, 30, 0), out ScheduleTimeID backup);
            Schedules.Add(t, "Daily report", ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_DAILY, new DateTime(2021, 1, 1, 5, 0, 0), out _);
            using (SettingsManager settings = new SettingsManager(true))
            {
                settings.AddDatabase(new DBInfo("Test db", t.Db.ConnectString));
                settings.SaveConfiguration();
            }
            // A unique lock file lets this mono-service instance start even if another run left a
            // lock behind.
            string lockFile = Path.Combine(Path.GetTempPath(), "wakeupmonitor-test-" + Guid.NewGuid().ToString("N") + ".lock");
            // The working directory is the test output folder, so mono-service finds
            // Telnovex.Services.exe by its relative name.
            Process service = Process.Start(new ProcessStartInfo("mono-service", "--debug -l:" + lockFile + " Telnovex.Services.exe") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                // The form is created only after the first poll, so its first load already has the
                // schedule.
                WaitFor(Polled);
                using (MainForm form = new MainForm())
                {
                    form.Model = new RunningService();
                    form.Show();
                    TreeView tree = Find<TreeView>(form, "databasesTreeView");
                    Assert.Equal(new[] { "Test db" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    ListView schedule = Find<ListView>(form, "scheduledTimeListView");
                    string[] times = { "Daily backup|" + Next(new TimeSpan(2, 30, 0)), "Daily report|" + Next(new TimeSpan(5, 0, 0)) };
                    Assert.Equal(times, Rows(schedule));
                    // Rows are grouped under the name of their database.
                    Assert.Equal("Test db", schedule.Items[0].Group.Header);

                    // Selecting the database node leaves the same two rows.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Assert.Equal(times, Rows(schedule));

                    // Run-now through the service's remote controller, as a configuration program calls it.
                    System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(new System.Runtime.Remoting.Channels.Ipc.IpcClientChannel(new System.Collections.Hashtable { { "name", "test client" } }, null), false);
                    ((ISchedulerController)Activator.GetObject(typeof(ISchedulerController), "ipc://SchedulerService/Controller")).RunNow(t.Db.ConnectString, backup);
                    ListView queued = Find<ListView>(form, "queuedTasksListView");
                    // The row appears only after WakeProcess has run the task. Its last column
                    // shows "--".
                    WaitFor(() => Rows(queued).Contains("Daily backup|Test db|Completed|--"));
                    Assert.Equal(new[] { "Daily backup|Test db|Completed|--" }, Rows(queued));
                    form.Close();
                }
            }
            finally
            {
                // mono-service stops the service on SIGTERM.
                Process.Start("kill", service.Id.ToString()).WaitForExit();
                // The key is deleted only after the service has exited. Passing false means a
                // missing key raises no error.
                service.WaitForExit();
                Registry.LocalMachine.DeleteSubKeyTree(SchedulerKey, false);
            }
        }
    }
}
