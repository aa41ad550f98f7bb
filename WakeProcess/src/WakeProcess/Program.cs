/*
 * Runs one scheduled task named on the command line and reports the outcome as an exit code. Main
 * checks the arguments, parses the task ID and calls RunTask. RunTask connects to the database,
 * loads the task and its log, executes the task and disconnects in its finally block. Failures
 * inside RunTask yield 1, and failures in Main itself, such as an unparsable ID, yield -1. If a
 * third argument names a status file, the final code is also written there.
 */
using System;
using System.IO;
using TelnovexAPI;
using LorsaNor;

namespace WakeProcess
{
    class Program
    {
        /// <summary>
        /// args[0] = database connection string
        /// args[1] = ScheduleTaskID long
        /// args[2] = Wake status file name
        /// return int (0) has no error, (1) or (-1) has error
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            int resultSuccess = 0;
            String statusFileName = "";
            // With fewer than two arguments nothing runs and the result is -1. No status file is
            // written, because its name is never read.
            if (args.Length >= 2)
            {
                string databaseConnectString = args[0];
                try
                {
                    // The handler only logs, so it never changes the exit code.
                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
                    Utility.Logger.LogDebug("------------- New Wake process started ----------------");
                    Utility.Logger.LogDebug(string.Format("arg1: {0} \n arg2: {1} \n", args[0], args[1]));
                    // The status file name is read before the ID is parsed. A parse failure
                    // therefore still gets its -1 written to the file.
                    if (args.Length >= 3)
                    {
                        statusFileName = new String(args[2].ToCharArray());
                        Utility.Logger.LogDebug(string.Format("statusFileName: {0}", statusFileName));
                    }

                    ScheduleTaskID scheduleTaskID = new ScheduleTaskID(long.Parse(args[1]));
                    resultSuccess = RunTask(databaseConnectString, scheduleTaskID);
                   }
                catch (Exception e)
                {
                    Utility.Logger.LogError(e);
                    resultSuccess = -1;
                }
            }
            else
            {
                resultSuccess = -1;
            }

             Utility.Logger.LogDebug(string.Format("Return error code: {0}", resultSuccess));

             // Write status file if name passed
             if (!string.IsNullOrEmpty(statusFileName))
             {
                 // Passing false overwrites any existing file, which then holds only the number,
                 // for example "1" after a failed task.
                 using (StreamWriter writer = new StreamWriter(statusFileName, false))
                 {
                     writer.Write(resultSuccess);
                 }
             }
             return resultSuccess;
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Utility.Logger.LogError("Unhandled exception!");
            Utility.Logger.LogError(e.ExceptionObject);
        }

        private static int RunTask(string connectString, ScheduleTaskID scheduleTaskID)
        {
            ITask task = null;
            CLog log = null;
            TelnovexAPI.Database db = null;

            try
            {
                // connect to db
                db = TelnovexAPI.Database.ConnectDatabase(connectString);

                // Get Task and Log objects
                task = db.Model.GetScheduledTask(scheduleTaskID);
                log = db.Model.Log;

                // execute wake task
                task.Execute();
            }
            catch (Exception e)
            {
                Utility.Logger.LogError("TimeSlotExecutionTask.Execute exception: " + e);
                // When the task or the log is missing, for example because connecting failed,
                // there is nowhere to add a schedule entry, so the error only goes to the local
                // log.
                if ((task != null) && (log != null))
                {
                    string taskErrorString;

                    // Library exceptions record their numeric code and message, and task
                    // exceptions record their message. Anything else gets only a generic
                    // internal-error entry, with the details kept in the local log.
                    if (e is TelnovexException)
                    {
                        TelnovexException telnovexException = e as TelnovexException;
                        taskErrorString = string.Format("{0} task failed. Error code {1}: {2}", task.Description, (int)telnovexException.ErrorCode, telnovexException.ErrorMessage);
                        Utility.Logger.LogError(taskErrorString);
                        log.CreateScheduleLog(null, DateTime.Now, taskErrorString);
                    }
                    else if (e is TaskException)
                    {
                        Utility.Logger.LogError(e.ToString());
                        taskErrorString = string.Format("{0} FAILED because: {1}", task.Description, e.Message);
                        log.CreateScheduleLog(null, DateTime.Now, taskErrorString);
                    }
                    else
                    {
                        Utility.Logger.LogError(e.ToString());
                        taskErrorString = string.Format("{0} task failed. Internal error", task.Description);
                        log.CreateScheduleLog(null, DateTime.Now, taskErrorString);
                    }
                }
                else
                {
                    Utility.Logger.LogError(e.ToString());
                }

                // Returning from the catch block still runs finally, so the database is
                // disconnected on failure too.
                return 1;
            }
            finally
            {
                if (db != null)
                {
                    db.Disconnect();
                }
            }
            return 0;
        }
    }
}
