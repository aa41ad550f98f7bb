/*
 * Holds a scheduled task's action, parameters, last result and last run, and a schedule's timing:
 * start, repeat interval, weekday or day of month, minutes after the hour, retries, and one flag
 * per weekday. The weekday flags are packed into and unpacked from a bit mask, with 0x01 for
 * Sunday up to 0x40 for Saturday.
 */
using System;
using CMLib;
using Utility;

namespace LorsaNor
{
    public struct CScheduleTaskEx
    {
        public string m_strActionData;
        public string m_strActionParameters;
        public string m_strLastResult;
        public ScheduleTaskID m_nScheduleTaskID;
        public bool m_bDisabled;
        public ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX m_eActionType;
        public DateTime m_dtLastRunDateTime;
    }

    public struct CScheduleTimeEx
    {
        public string m_strScheduleName;
        public ScheduleTimeID m_nScheduleTimeID;
        public ENUM_SCHEDULE_REPEAT_EX m_eRepeatInterval;
        public DateTime m_dtStart;
        public ENUM_DAY_EX m_eDayOfWeek;
        public Int16 m_sDayOfMonth;
        public Int16 m_sMinutesAfterHour;
        public bool m_bMonday;
        public bool m_bTuesday;
        public bool m_bWednesday;
        public bool m_bThursday;
        public bool m_bFriday;
        public bool m_bSaturday;
        public bool m_bSunday;
        public Int16 m_sRetryCount;
        public Int16 m_sRetryInterval;
        public bool m_bContinue;
        public bool m_bDisabled;

        /// <summary>
        /// Unpacks a mask; for example, 0x41 sets only Sunday and Saturday. All seven flags are
        /// overwritten, so days missing from the mask become false, and bits above 0x40 are
        /// ignored.
        /// </summary>
        public void MapInt16ToDays(Int16 bDay)
        {
            m_bSunday = ((bDay & 0x01) > 0);
            m_bMonday = ((bDay & 0x02) > 0);
            m_bTuesday = ((bDay & 0x04) > 0);
            m_bWednesday = ((bDay & 0x08) > 0);
            m_bThursday = ((bDay & 0x10) > 0);
            m_bFriday = ((bDay & 0x20) > 0);
            m_bSaturday = ((bDay & 0x40) > 0);
        }

        /// <summary>
        /// Packs the flags back; Monday and Friday give 0x02 | 0x20 = 0x22. The result never
        /// exceeds 0x7F and round-trips through MapInt16ToDays.
        /// </summary>
        public Byte MapDaysToInt16()
        {
            Byte bDay = 0;

            if (m_bSunday) bDay |= 0x01;
            if (m_bMonday) bDay |= 0x02;
            if (m_bTuesday) bDay |= 0x04;
            if (m_bWednesday) bDay |= 0x08;
            if (m_bThursday) bDay |= 0x10;
            if (m_bFriday) bDay |= 0x20;
            if (m_bSaturday) bDay |= 0x40;

            return bDay;
        }
    }
}
