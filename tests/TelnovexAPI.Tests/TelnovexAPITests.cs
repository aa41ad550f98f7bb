using System;
using System.IO;
using System.Linq;
using LorsaNor;
using LorsaNor.Tests;
using TelnovexAPI;
using Xunit;

public class TelnovexAPITests
{
    internal static ScheduleTaskID AddTask(TempDatabase t, ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX type, string data, string parameters)
    {
        ScheduleTaskID id = new ScheduleTaskID(0);
        Assert.True(new CSchedules(t.Conn).CreateScheduleTaskEx(null, new CScheduleTaskEx { m_eActionType = type, m_strActionData = data, m_strActionParameters = parameters, m_strLastResult = "" }, ref id));
        return id;
    }

    // Connect a database and list its model: sites and the node tree's roots.
    [Fact]
    public void ConnectDatabase_ListsTheModel()
    {
        using (TempDatabase t = new TempDatabase())
        {
            new LorsaNor.Site(t.Conn).Create(null, "Site A");
            using (TelnovexAPI.Database db = TelnovexAPI.Database.ConnectDatabase(t.Db.ConnectString))
            {
                Assert.True(db.IsConnected);
                Assert.Equal(DatabaseType.SQLite, db.Type);
                Assert.Contains("Site A", db.Model.Sites.Select(s => s.Descrition));
                Assert.Equal("Schedules", db.Model.NodeTree.SchedulesRoot.NodeDef.Name);
                db.Disconnect();
                Assert.False(db.IsConnected);
            }
        }
    }

    // A backup task run through the API zips the database file.
    [Fact]
    public void BackupTask_ZipsTheDatabase()
    {
        using (TempDatabase t = new TempDatabase())
        {
            string zip = Path.Combine(Path.GetTempPath(), "api_" + Guid.NewGuid().ToString("N") + ".zip");
            ScheduleTaskID id = AddTask(t, ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_BACKUP_DB, zip, "");
            using (TelnovexAPI.Database db = TelnovexAPI.Database.ConnectDatabase(t.Db.ConnectString))
            {
                ITask task = db.Model.GetScheduledTask(id);
                Assert.Equal(TaskType.BackupDBTask, task.Type);
                task.Execute();
                Assert.True(db.IsConnected);
            }
            Assert.True(File.Exists(zip));
            File.Delete(zip);
        }
    }

    // Graph export runs in the native graph engine, which this build lacks.
    [Fact]
    public void ExportCSVTask_FailsWithoutTheNativeGraphEngine()
    {
        using (TempDatabase t = new TempDatabase())
        {
            ScheduleTaskID id = AddTask(t, ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_EXPORT_WITH_SUMMARY, "Flow (1)", "out.csv");
            using (TelnovexAPI.Database db = TelnovexAPI.Database.ConnectDatabase(t.Db.ConnectString))
            {
                ITask task = db.Model.GetScheduledTask(id);
                Assert.Equal(TaskType.ExportCSVTask, task.Type);
                Assert.Throws<NotSupportedException>(() => task.Execute());
            }
        }
    }

    // The next execution of daily, weekly and monthly schedules.
    [Fact]
    public void ScheduledTime_NextExecution()
    {
        using (TempDatabase t = new TempDatabase())
        {
            CSchedules schedules = new CSchedules(t.Conn);
            COmegaNode nodes = new COmegaNode(t.Conn);
            DateTime start = new DateTime(2024, 1, 1, 8, 30, 0);
            var times = new[] {
                new CScheduleTimeEx { m_strScheduleName = "daily", m_eRepeatInterval = ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_DAILY, m_dtStart = start, m_bMonday = true },
                new CScheduleTimeEx { m_strScheduleName = "monthly", m_eRepeatInterval = ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_MONTHLY, m_dtStart = start, m_sDayOfMonth = 31 },
            };
            foreach (CScheduleTimeEx time in times)
            {
                ScheduleTimeID timeID = new ScheduleTimeID(0);
                Assert.True(schedules.CreateScheduleTimeEx(null, time, ref timeID));
                NodeDef node = new NodeDef { Name = time.m_strScheduleName, Pointer = timeID };
                nodes.AddNode(null, nodes.GetNodeID(null, "Schedules"), ref node);
            }
            using (TelnovexAPI.Database db = TelnovexAPI.Database.ConnectDatabase(t.Db.ConnectString))
            {
                // Enumerated: the collection's CopyTo copies NodeDef keys and fails on a ScheduledTime[].
                var schedule = new System.Collections.Generic.List<ScheduledTime>();
                foreach (ScheduledTime time in db.Model.Schedule)
                    schedule.Add(time);
                DateTime now = new DateTime(2024, 2, 7, 12, 0, 0); // a Wednesday
                Assert.Equal(new DateTime(2024, 2, 12, 8, 30, 0), schedule.Single(s => s.Name == "daily").GetNextExecution(now));
                Assert.Equal(new DateTime(2024, 2, 29, 8, 30, 0), schedule.Single(s => s.Name == "monthly").GetNextExecution(now));
            }
        }
    }
}
