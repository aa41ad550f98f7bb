/*
 * Runs the WakeProcess program's entry point in this process against a temporary database and
 * checks both its exit code and the code it leaves in the status file. AddTestTask stores a
 * test-type schedule task whose action parameters hold the outcome that running it should report.
 * The tests then pass that task's id to Main.
 */
using System;
using System.IO;
using System.Reflection;
using LorsaNor;
using LorsaNor.Tests;
using Xunit;

public class WakeProcessTests
{
    static int Main(params string[] args)
    {
        MethodInfo main = Assembly.Load("WakeProcess").GetType("WakeProcess.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        // The string array is wrapped in an object array so that Invoke passes it as the single
        // parameter. Passed unwrapped, the covariant string[] would be read as the argument list
        // itself.
        return (int)main.Invoke(null, new object[] { args });
    }

    static ScheduleTaskID AddTestTask(TempDatabase t, string outcome)
    {
        ScheduleTaskID id = new ScheduleTaskID(0);
        // The outcome ends up in the task's action parameters, and the tests use "0" and "1" for
        // it. CreateScheduleTaskEx fills id by ref and must report success.
        Assert.True(new CSchedules(t.Conn).CreateScheduleTaskEx(null, new CScheduleTaskEx { m_eActionType = ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX.SCHEDULE_ITEM_ACTION_TYPE_TEST, m_strActionData = "test", m_strActionParameters = outcome, m_strLastResult = "" }, ref id));
        return id;
    }

    // One scheduled task run by id: 0 when it ran, 1 when it failed; the code is also in the status file.
    [Fact]
    public void RunsTheTask_AndWritesItsExitCode()
    {
        using (TempDatabase t = new TempDatabase())
        {
            string status = Path.GetTempFileName();
            Assert.Equal(0, Main(t.Db.ConnectString, AddTestTask(t, "0").ToString(), status));
            Assert.Equal("0", File.ReadAllText(status));
            Assert.Equal(1, Main(t.Db.ConnectString, AddTestTask(t, "1").ToString(), status));
            Assert.Equal("1", File.ReadAllText(status));
            // No task has id 999, so the run fails with 1.
            Assert.Equal(1, Main(t.Db.ConnectString, "999", status));
            File.Delete(status);
        }
    }

    // Too few arguments or a task id that is no number: -1.
    [Fact]
    public void BadArguments_ExitMinusOne()
    {
        string status = Path.GetTempFileName();
        // This call has only one argument and no status file, so there is no file to check.
        Assert.Equal(-1, Main("Data Source=x.sdb"));
        Assert.Equal(-1, Main("Data Source=x.sdb", "abc", status));
        Assert.Equal("-1", File.ReadAllText(status));
        File.Delete(status);
    }
}
