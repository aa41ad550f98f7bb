/*
 * Turns a stored details dictionary back into a notification type. It matches the dictionary's
 * "Type" entry against one registered prototype per type and lets that prototype build the
 * instance.
 */
using System.Net.Mail;
using System.Collections.Generic;
using System;

namespace LorsaNor
{
    public class NotificationFactory
    {
        private static List<NotificationType> _notificationTypes;

        static NotificationFactory()
        {
            _notificationTypes = new List<NotificationType>();
            _notificationTypes.Add(new NotificationType_Test());
            _notificationTypes.Add(new NotificationType_MIMEList());
        }

        static public NotificationType Deserialize(Dictionary<string, object> details)
        {
            var type = System.Convert.ToString(details["Type"]);

            foreach (var n in _notificationTypes)
            {
                // No match returns null; a missing Type key throws from the dictionary indexer.
                if (n.Type == type) return n.Deserialize(details);
            }

            return null;
        }
    }
}
