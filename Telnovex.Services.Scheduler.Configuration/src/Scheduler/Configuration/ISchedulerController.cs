/*
 * Starts a scheduler run immediately against a connection string, chosen by schedule time or task
 * ID.
 */
using LorsaNor;

namespace Telnovex.Services.Scheduler.Configuration {
    public interface ISchedulerController{
        void RunNow(string connectionString, LorsaNor.ScheduleTimeID scheduleTimeID);
        void RunNow(string connectionString, LorsaNor.ScheduleTaskID scheduleTaskID);
    }
}
