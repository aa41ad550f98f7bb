/*
 * Wraps one schedule time record together with the tree node that points to it, and works out when
 * that schedule should next run. Records come in ready-made, or by ID; in the second case the node
 * ID is looked up first and the record is then read from the database. Tasks are listed through
 * the node ID. GetNextExecution picks a calculator by repeat interval, and each calculator takes
 * and returns a boxed DateTime that keeps the start time's hour and minute with zero seconds.
 */
using System;
using System.Collections.Generic;

using LorsaNor;

namespace TelnovexAPI
{
  public partial class ScheduledTime
  {
    private IObjectState m_state;
    private CScheduleTimeEx m_scheduleTime = new CScheduleTimeEx();
    private NodeID m_nodeID;

    internal ScheduledTime(IObjectMetadata initData, ref NodeID nodeID, ref CScheduleTimeEx scheduleTimeEx)
    {
      m_state = initData.GetNewObjectState(typeof(ScheduledTime), scheduleTimeEx.m_nScheduleTimeID);
      m_scheduleTime = scheduleTimeEx;
      m_nodeID = nodeID;
    }

    internal ScheduledTime(IObjectMetadata initData, ScheduleTimeID id)
    {
      m_state = initData.GetNewObjectState(typeof(ScheduledTime), id);

      IDatabaseTransaction transaction = m_state.Metadata.Transaction;
      COmegaNode nodeTreeEditor = new COmegaNode(m_state.Metadata.Connection);
      // The node ID is needed for Tasks; when no schedule-time node points at this ID, the
      // constructor throws UnexpectedException.
      bool wasFound = nodeTreeEditor.GetNodeIDOnTypeAndPointer(transaction, ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME, id, ref m_nodeID);
      if (wasFound == false)
      {
        throw new UnexpectedException("Could not get NodeID needed for members of ScheduledTime");
      }
      // The ID is set before the call that reads the record into m_scheduleTime through its ref
      // argument.
      m_scheduleTime.m_nScheduleTimeID = id;
      CSchedules schedules = new CSchedules(m_state.Metadata.Connection);
      schedules.GetScheduleTime(m_state.Metadata.Transaction, ref m_scheduleTime);
    }

    public ScheduledTime()
    {
    }

    public virtual string Name { get { return m_scheduleTime.m_strScheduleName; } }
    public virtual bool Continue { get { return m_scheduleTime.m_bContinue; } }
    public virtual bool Enabled { get { return !m_scheduleTime.m_bDisabled; } }

    #region Days of the week
    public virtual bool OnSunday { get { return m_scheduleTime.m_bSunday; } }
    public virtual bool OnMonday { get { return m_scheduleTime.m_bMonday; } }
    public virtual bool OnTuesday { get { return m_scheduleTime.m_bTuesday; } }
    public virtual bool OnWednesday { get { return m_scheduleTime.m_bWednesday; } }
    public virtual bool OnThursday { get { return m_scheduleTime.m_bThursday; } }
    public virtual bool OnFriday { get { return m_scheduleTime.m_bFriday; } }
    public virtual bool OnSaturday { get { return m_scheduleTime.m_bSaturday; } }
    #endregion

    public virtual ENUM_SCHEDULE_REPEAT_EX RepeatInterval { get { return m_scheduleTime.m_eRepeatInterval; } }
    public virtual short RetryCount { get { return m_scheduleTime.m_sRetryCount; } }
    public virtual short RetryInterval { get { return m_scheduleTime.m_sRetryInterval; } }
    /// <summary>
    /// Converted by numeric value between System.DayOfWeek, where Sunday is 0, and ENUM_DAY_EX.
    /// </summary>
    public virtual DayOfWeek DayOfWeek { get { return (DayOfWeek)m_scheduleTime.m_eDayOfWeek; } set { m_scheduleTime.m_eDayOfWeek = (ENUM_DAY_EX)value; } }
    public virtual short DayOfMonth { get { return m_scheduleTime.m_sDayOfMonth; } set { m_scheduleTime.m_sDayOfMonth = value; } }
    public virtual short MinutesAfterHour { get { return m_scheduleTime.m_sMinutesAfterHour; } set { m_scheduleTime.m_sMinutesAfterHour = value; } }

    public virtual ICollection<ITask> Tasks
    {
      get
      {
        return new TaskCollection(this.m_state.Metadata, ref m_nodeID);
      }
    }

    public virtual ScheduleTimeID ID
    {
      get
      {
        return m_scheduleTime.m_nScheduleTimeID;
      }
    }

    public override bool Equals(object obj)
    {
      // Compares the wrapped records. An argument that is not a ScheduledTime throws
      // InvalidCastException, and null throws NullReferenceException.
      return m_scheduleTime.Equals(((ScheduledTime)obj).m_scheduleTime);
    }

    /// <summary>
    /// For the calculated intervals, now must be a boxed DateTime. Manual returns now unchanged,
    /// and Once returns the start time even if it is already past. An unknown interval trips
    /// Debug.Fail and returns null.
    /// </summary>
    public ValueType GetNextExecution(ValueType now)
    {
      ValueType last = null;
      switch (m_scheduleTime.m_eRepeatInterval)
      {
        case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_MANUAL:
          last = now;
          break;
        case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_ONCE:
          last = m_scheduleTime.m_dtStart;
          break;
        case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_HOURLY:
          last = CalcNextScheduledHour(ref m_scheduleTime, now);
          break;
        case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_DAILY:
          last = CalcNextScheduledDay(ref m_scheduleTime, now);
          break;
        case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_WEEKLY:
          last = CalcNextScheduledWeek(ref m_scheduleTime, now);
          break;
        case ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_MONTHLY:
          last = CalcNextScheduledMonth(ref m_scheduleTime, now);
          break;
        default:
          System.Diagnostics.Debug.Fail("Unsupported repeat interval.");
          break;
      }
      return last;
    }

    private ValueType CalcNextScheduledWeek(ref CScheduleTimeEx scheduleTime, ValueType now)
    {
      bool weekly = (scheduleTime.m_eRepeatInterval == ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_WEEKLY);
      System.Diagnostics.Debug.Assert(weekly);

      CScheduleTimeEx node = scheduleTime;
      DateTime currentDate = (DateTime)now;
      DateTime datetimeNow = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day,
          node.m_dtStart.Hour, node.m_dtStart.Minute, 0);
      DateTime datetimeFuture = datetimeNow;

      DayOfWeek calcDayOfWeek = (DayOfWeek)node.m_eDayOfWeek;    // Day of the week we need to execute on
      // Subtracting the two DayOfWeek values moves to the scheduled weekday of the current week.
      // For example, now Wednesday 10:00 with Monday 09:30 gives -2 days, which is Monday 09:30.
      // That is past, so a week is added. Friday 08:00 would be returned as is.
      datetimeFuture = datetimeFuture.AddDays(calcDayOfWeek - currentDate.DayOfWeek);         // Go back into the past or into the future
      if (datetimeFuture >= currentDate)
      {
        return datetimeFuture;
      }
      return datetimeFuture.AddDays(7.0);
    }

    private ValueType CalcNextScheduledDay(ref CScheduleTimeEx scheduleTime, ValueType now)
    {
      // The first of the days ticked (every day when none is) at the start's hour and minute.
      DateTime currentDate = (DateTime)now;
      // A zero day mask counts as every day; otherwise bit n of the mask is tested for DayOfWeek
      // n, with Sunday as bit 0.
      bool anyDay = scheduleTime.MapDaysToInt16() == 0;
      // Walks forward from today's date. For example, now Tuesday 14:00 with start 09:00 and
      // Tuesday and Thursday ticked skips Tuesday 09:00 as past and Wednesday as unticked, and
      // returns Thursday 09:00.
      for (DateTime day = currentDate.Date; ; day = day.AddDays(1.0))
      {
        DateTime next = new DateTime(day.Year, day.Month, day.Day, scheduleTime.m_dtStart.Hour, scheduleTime.m_dtStart.Minute, 0);
        if (next >= currentDate && (anyDay || (scheduleTime.MapDaysToInt16() & (1 << (int)day.DayOfWeek)) != 0))
        {
          return next;
        }
      }
    }

    private ValueType CalcNextScheduledMonth(ref CScheduleTimeEx scheduleTime, ValueType now)
    {
      // The day of the month (the last day in a shorter month) at the start's hour and minute.
      DateTime currentDate = (DateTime)now;
      for (DateTime month = new DateTime(currentDate.Year, currentDate.Month, 1); ; month = month.AddMonths(1))
      {
        // Clamped to the month's length, so day 31 in a 30-day month runs on the 30th. If now is
        // the 20th and the day is 15, this month is passed and next month's 15th is returned.
        int day = Math.Min((int)scheduleTime.m_sDayOfMonth, DateTime.DaysInMonth(month.Year, month.Month));
        DateTime next = new DateTime(month.Year, month.Month, day, scheduleTime.m_dtStart.Hour, scheduleTime.m_dtStart.Minute, 0);
        if (next >= currentDate)
        {
          return next;
        }
      }
    }

    private ValueType CalcNextScheduledHour(ref CScheduleTimeEx scheduleTime, ValueType now)
    {
      bool hourly = (scheduleTime.m_eRepeatInterval == ENUM_SCHEDULE_REPEAT_EX.SCHEDULE_REPEAT_HOURLY);
      System.Diagnostics.Debug.Assert(hourly);

      DateTime currentDate = (DateTime)now;
      DateTime next15 = new DateTime(currentDate.Year, currentDate.Month,
              currentDate.Day, currentDate.Hour, scheduleTime.m_sMinutesAfterHour, 0);

      // Uses the current hour at MinutesAfterHour, which must be 0 to 59 for the DateTime
      // constructor. At 10:15:30 with 15 minutes, 10:15:00 is past, so 11:15 is returned; at
      // exactly 10:15:00, 10:15 is returned.
      if (currentDate > next15)
      {
        return next15.AddHours(1.0);      // Schedule for the same minutes past the next hour
      }
      return next15;
    }

    internal class Factory
    {
      public static ScheduledTime Create(IObjectMetadata initData, NodeDef key)
      {
        // Reads the node's pointer as a schedule time ID and loads the record through the by-ID
        // constructor.
        return new ScheduledTime(initData, (ScheduleTimeID)key.Pointer);
      }
    }
  }
}
