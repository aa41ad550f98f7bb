/*
 * Exercises the TelnovexAPI facade over a temporary SQLite database. Each test first seeds sites,
 * readings or schedule rows directly through the LorsaNor classes. It then opens the same file
 * with Database.ConnectDatabase and checks what the API's model exposes, or what a scheduled task
 * does when executed. AddTask is the shared helper that stores a task row and returns its new ID,
 * which tests then resolve through Model.GetScheduledTask. Files written outside a TempDatabase
 * are deleted by the test itself.
 */
using System;
using System.IO;
using System.Linq;
using LorsaNor;
using LorsaNor.Tests;
using TelnovexAPI;
using Xunit;
using static DatabaseTransfer.Tests.SiteData;

public class TelnovexAPITests
{
    /// <summary>
    /// Stores a task with the given action type, data and parameters and returns the ID it was
    /// assigned. The ID starts at 0 and is filled through the ref argument. The test fails at once
    /// if creation returns false. LastResult is set to an empty string rather than left unset.
    /// </summary>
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
            // The site is written before connecting, so it is already in the database when the API
            // reads its model.
            new LorsaNor.Site(t.Conn).Create(null, "Site A");
            using (TelnovexAPI.Database db = TelnovexAPI.Database.ConnectDatabase(t.Db.ConnectString))
            {
                Assert.True(db.IsConnected);
                Assert.Equal(DatabaseType.SQLite, db.Type);
                Assert.Contains("Site A", db.Model.Sites.Select(s => s.Descrition));
                Assert.Equal("Schedules", db.Model.NodeTree.SchedulesRoot.NodeDef.Name);
                // A node found by name leads on to its parent.
                Assert.Equal(db.Model.NodeTree.Root.NodeDef.ID, db.Model.NodeTree.FindNode("Schedules").Parent.NodeDef.ID);
                // A site and a child node are found in their collections.
                Assert.True(db.Model.Sites.Contains(db.Model.Sites.Single()));
                Assert.True(db.Model.NodeTree.Root.Children.Contains(db.Model.NodeTree.SchedulesRoot));
                // Disconnect is called inside the using block so IsConnected can still be checked
                // before the object is disposed.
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
            // A GUID-named path in the temp folder keeps repeated runs from sharing a zip file.
            // The backup task receives this path as its action data.
            string zip = Path.Combine(Path.GetTempPath(), "api_" + Guid.NewGuid().ToString("N") + ".zip");
            ScheduleTaskID id = AddTask(t, ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_BACKUP_DB, zip, "");
            using (TelnovexAPI.Database db = TelnovexAPI.Database.ConnectDatabase(t.Db.ConnectString))
            {
                ITask task = db.Model.GetScheduledTask(id);
                Assert.Equal(TaskType.BackupDBTask, task.Type);
                task.Execute();
                // Executing the task must leave the API's connection open.
                Assert.True(db.IsConnected);
            }
            // The zip is checked only after the API database is disposed, then deleted by the
            // test.
            Assert.True(File.Exists(zip));
            File.Delete(zip);
        }
    }

    // The scheduled archive of two sites into a new file, then the scheduled restore of that file
    // into an empty database: every reading of both sites comes back, and the database each task
    // was given stays open for its caller.
    [Fact]
    public void ArchiveAndRestoreTasks_BringBackEveryReadingOfTwoSites()
    {
        string archive = Path.Combine(Path.GetTempPath(), "api_" + Guid.NewGuid().ToString("N") + ".sdb");
        // Both sites get a unit for each of these two data types, and the final comparison walks
        // the same list.
        ENUM_DATA_TYPE[] types = { ENUM_DATA_TYPE.LEVEL, ENUM_DATA_TYPE.VELOCITY };
        using (TempDatabase src = new TempDatabase())
        using (TempDatabase dest = new TempDatabase())
        {
            UnitID a, b;
            SiteID siteA = MakeSite(src.Conn, "Site A", out a, types);
            SiteID siteB = MakeSite(src.Conn, "Site B", out b, types);
            // Readings differ per site and type in both count and values. A restore that swapped
            // units or types would therefore not compare equal.
            Write(src.Conn, a, ENUM_DATA_TYPE.LEVEL, new[] { 0, 1, 2 }, new[] { 1.0, 2.0, 3.0 });
            Write(src.Conn, a, ENUM_DATA_TYPE.VELOCITY, new[] { 0, 1 }, new[] { 0.5, 0.6 });
            Write(src.Conn, b, ENUM_DATA_TYPE.LEVEL, new[] { 0, 5 }, new[] { 10.0, 20.0 });
            Write(src.Conn, b, ENUM_DATA_TYPE.VELOCITY, new[] { 3 }, new[] { 0.7 });

            // The archive is a new file, so its sites take the same IDs in the same order.
            string data = "2," + siteA + "," + siteB + ",1,1,0,0,0,AllData,2000-01-01,2100-01-01,ArchiveTelnovexGlobalTables,SQLite," + archive;
            // The same action data string drives both runs. First the archive task on the source
            // writes the archive file, then the restore task on the empty destination reads it
            // back. Each run stores its own task row in the database it runs against.
            foreach (var run in new[] { Tuple.Create(src, ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_ARCHIVE_DB),
                                        Tuple.Create(dest, ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_RESTORE_DB) })
            {
                ScheduleTaskID id = AddTask(run.Item1, run.Item2, data, "");
                using (TelnovexAPI.Database db = TelnovexAPI.Database.ConnectDatabase(run.Item1.Db.ConnectString))
                {
                    db.Model.GetScheduledTask(id).Execute();
                    // Checked inside the using block: the task must not close the connection it
                    // was given.
                    Assert.True(db.IsConnected);
                }
            }

            // Sites are looked up by description in each database, so the comparison does not rely
            // on matching IDs.
            foreach (string site in new[] { "Site A", "Site B" })
                foreach (ENUM_DATA_TYPE type in types)
                    Assert.Equal(Readings(src.Conn, src.Conn.Cache.GetSiteByDescription(null, site).id, type),
                                 Readings(dest.Conn, dest.Conn.Cache.GetSiteByDescription(null, site).id, type));
        }
        // Clearing the SQLite pools releases pooled connections that may still hold the archive
        // file, so the delete can succeed.
        System.Data.SQLite.SQLiteConnection.ClearAllPools();
        File.Delete(archive);
    }

    // Graph export runs in the native graph engine, which this build lacks.
    [Fact]
    public void ExportCSVTask_FailsWithoutTheNativeGraphEngine()
    {
        using (TempDatabase t = new TempDatabase())
        {
            // The test checks only that this action type maps to ExportCSVTask and that Execute
            // throws NotSupportedException.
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
            // Both schedules start at 8:30, and the expected next executions keep that time of
            // day.
            DateTime start = new DateTime(2024, 1, 1, 8, 30, 0);
            var times = new[] {
                new CScheduleTimeEx { m_strScheduleName = "daily", m_eRepeatInterval = ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_DAILY, m_dtStart = start, m_bMonday = true },
                new CScheduleTimeEx { m_strScheduleName = "monthly", m_eRepeatInterval = ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_MONTHLY, m_dtStart = start, m_sDayOfMonth = 31 },
            };
            // Each schedule time is stored, then hung under the Schedules node with the node's
            // Pointer holding the time's ID. The node name is what the test later matches on.
            foreach (CScheduleTimeEx time in times)
            {
                ScheduleTimeID timeID = new ScheduleTimeID(0);
                Assert.True(schedules.CreateScheduleTimeEx(null, time, ref timeID));
                NodeDef node = new NodeDef { Name = time.m_strScheduleName, Pointer = timeID };
                nodes.AddNode(null, nodes.GetNodeID(null, "Schedules"), ref node);
            }
            using (TelnovexAPI.Database db = TelnovexAPI.Database.ConnectDatabase(t.Db.ConnectString))
            {
                var schedule = db.Model.Schedule.ToList();
                DateTime now = new DateTime(2024, 2, 7, 12, 0, 0); // a Wednesday
                // The daily schedule allows only Monday, so from a Wednesday noon the next run is
                // the following Monday at 8:30. The monthly schedule asks for day 31, which
                // February lacks, and the expected result is that month's last day, the 29th.
                Assert.Equal(new DateTime(2024, 2, 12, 8, 30, 0), schedule.Single(s => s.Name == "daily").GetNextExecution(now));
                Assert.Equal(new DateTime(2024, 2, 29, 8, 30, 0), schedule.Single(s => s.Name == "monthly").GetNextExecution(now));
            }
        }
    }
}
