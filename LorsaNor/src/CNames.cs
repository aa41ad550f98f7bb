/*
 * Holds one notification recipient: group, name, email and SMS email address.
 */
using CMLib;

namespace LorsaNor
{
    public struct CNames
    {
        public NotificationGroupID notification_group;
        public string m_strName;
        public string m_strEmail;
        public string m_strSMSEmail;
    }
}
