/*
 * Declares the schedule as a collection of scheduled times with lookup by ID.
 */
namespace TelnovexAPI
{
    using System.Collections.Generic;
    using LorsaNor;

    public interface Schedule : ICollection<ScheduledTime>
    {
        ScheduledTime GetScheduledTimeByID(LorsaNor.ScheduleTimeID id);
    }
}
