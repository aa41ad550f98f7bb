/*
 * Carries data for alarms tied to a site and a not-connected time span: the people to notify with
 * their email and SMS email addresses, whether the alarm was sent, and a timestamp.
 * CAlarmNotificationEx also carries a notification group and the recipient's previous name. Each
 * array struct pairs an element array with a separate count field, and nothing here keeps the two
 * equal.
 */
using System;
using CMLib;
using Utility;

namespace LorsaNor
{
    public struct CAlarmGenerationEx
    {
        public SiteID m_nSiteID;
        public ENUM_SITE_NOT_CONNECTED_TIME_SPAN_EX m_eTimeSpan;
    }
    public struct CAlarmInfo
    {
        public string m_strSiteName;
        public SiteID m_nSiteID;
        public string m_strName;
        public string m_strEmail;
        public string m_strSMSEmail;
        public bool m_bAlarmSent;
        public ENUM_SITE_NOT_CONNECTED_TIME_SPAN_EX m_eSpan;
    }
    public struct CAlarmNotificationArray
    {
        public int m_nCount;
        public CAlarmNotificationEx[] m_cAlarmNot;
    }
    public struct CAlarmNotificationEx
    {
        public string m_strName;
        public string m_strEmail;
        public string m_strSMSEmail;
        public string m_strOldName;            // Name to be replaced, old name.
        public NotificationGroupID m_notification_group;
    }
    public struct CAlarmsData
    {
        public string m_strSiteName;
        public SiteID m_nSiteID;
        public DateTime m_dtTimeStamp;
        public ENUM_SITE_NOT_CONNECTED_TIME_SPAN_EX m_eTimeSpan;
        public bool m_bAlarmSent;
        public CNames[] m_cUsersInfo;
    }
    public struct CAlarmsDataArray
    {
        public int m_nCount;
        public CAlarmsData[] m_cAlarmsData;
    }
}
