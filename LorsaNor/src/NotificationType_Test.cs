/*
 * A test notification holding a message and an optional byte payload with its MIME type. It is
 * stored in a details dictionary with the payload as base64 and turned into an email with the
 * subject Test.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System;

namespace LorsaNor
{
    public class NotificationType_Test : NotificationType
    {
        private string _message = "";
        private byte[] _bytes = null;
        private string _bytesType = "";
        private const string MessageKey = "Message", BytesKey = "Bytes", BytesTypeKey = "BytesType";

        // Serialization and Deserialization needs this
        public NotificationType_Test()
        {
        }

        public NotificationType_Test(string message, string bytesType, byte[] bytes)
        {
            _message = message;
            _bytesType = bytesType;
            _bytes = bytes;
        }

        public override string Type
        {
            get { return "Test"; }
        }

        public override NotificationType Deserialize(Dictionary<string, object> details)
        {
            // CheckType throws ArgumentException when details belongs to another type.
            CheckType(details);
            return new NotificationType_Test(
                System.Convert.ToString(details[MessageKey]),
                System.Convert.ToString(details[BytesTypeKey]),
                details[BytesKey] == null ? null : System.Convert.FromBase64String(System.Convert.ToString(details[BytesKey])));
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> d = InitDetails();
            d.Add(MessageKey, _message);
            d.Add(BytesTypeKey, _bytesType);
            // A null _bytes is stored as null, matching ToEmail, which tolerates a null _bytes.
            d.Add(BytesKey, _bytes == null ? null : System.Convert.ToBase64String(_bytes));
            return d;
        }

        public override void ToEmail(ref string subject, ref string body, ref List<Attachment> ac)
        {
            subject = "Test";
            body = _message;
            if (_bytes != null)
            {
                // _bytesType is used as the attachment's content type, so it must parse as a MIME
                // type; ContentType throws on an empty or malformed string.
                Attachment attachment = new Attachment(new MemoryStream(_bytes), new ContentType(_bytesType));
                ContentDisposition disposition = attachment.ContentDisposition;
                // The three dates are read separately, so they can differ by the time between
                // calls.
                disposition.CreationDate = System.DateTime.Now;
                disposition.ModificationDate = System.DateTime.Now;
                disposition.ReadDate = System.DateTime.Now;
                ac.Add(attachment);
            }
        }
    }
}
