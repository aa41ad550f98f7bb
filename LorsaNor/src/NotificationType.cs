using System.Net.Mail;
using System.Collections.Generic;

namespace LorsaNor
{
    /// <summary>
    /// Base for notification payloads that round-trip through a details dictionary and can be
    /// rendered as an e-mail.
    /// </summary>
    public abstract class NotificationType
    {
        /// <summary>
        /// Every serialized dictionary carries this key, which NotificationFactory reads to pick
        /// the concrete type.
        /// </summary>
        protected const string TypeKey = "Type";

        public abstract string Type { get; }

        // Serialize and deserialize Notification Types
        public abstract Dictionary<string, object> Serialize();
        /// <summary>
        /// Called on a prototype instance; returns a new object and leaves the prototype unchanged.
        /// </summary>
        public abstract NotificationType Deserialize(Dictionary<string, object> details);

        // Builds an Email that can be sent, with subject, body, and attachments
        abstract public void ToEmail(ref string subject, ref string body, ref List<Attachment> ac);
        protected Dictionary<string, object> InitDetails()
        {
            // Add the type to our dictionary
            var dict = new Dictionary<string, object>();
            dict.Add(TypeKey, Type);
            return dict;
        }
        protected void CheckType(Dictionary<string, object> details)
        {
            // If we can't pull the type out of the dictionary, or if the type doesn't match ours,
            //  then return an error
            var type = System.Convert.ToString(details[TypeKey]);
            // A missing Type key throws KeyNotFoundException before this comparison is reached.
            if (type != Type) throw new System.ArgumentException("Expected " + Type + " but found " + type);
        }
    }
}
