/*
 * A notification made of a data type, a list of text parts and a list of JPEG images that
 * round-trips through a details dictionary and becomes an email. Serialize writes the type tag,
 * the data type as a long, the texts, and the images as base64 strings. Deserialize reverses this
 * but expects the dictionary as Json.NET returns it, with the arrays as JArray. ToEmail uses the
 * first text as the body and attaches all other texts and every image.
 */
using System.Net.Mail;
using System.Collections.Generic;
using System.IO;
using System.Net.Mime;
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Utility;

namespace LorsaNor
{
    public class NotificationType_MIMEList : NotificationType
    {
        private const string TextKey = "Text", JPEGKey = "JPEG", DataTypeKey = "DataType";
        private List<string> _text = new List<string>();
        private List<byte[]> _jpg = new List<byte[]>();
        /// <summary>
        /// Stays at this value until SetDataType is called or the constructor taking a data type is
        /// used.
        /// </summary>
        private ENUM_DATA_TYPE _dataType = ENUM_DATA_TYPE.LAST;

        // Serialization needs this
        public NotificationType_MIMEList()
        {
        }

        public NotificationType_MIMEList(ENUM_DATA_TYPE dataType, List<string> text, List<byte[]> jpg)
        {
            _dataType = dataType;
            // The lists are stored as given, so later AddText or AddJPEG calls change the caller's
            // lists too.
            _text = text;
            _jpg = jpg;
        }

        public void AddText(string contents)
        {
            _text.Add(contents);
        }

        public void AddJPEG(byte[] contents)
        {
            _jpg.Add(contents);
        }

        public void SetDataType(ENUM_DATA_TYPE dataType)
        {
            _dataType = dataType;
        }

        public override string Type
        {
            get { return "MIMEList"; }
        }
        public override NotificationType Deserialize(Dictionary<string, object> details)
        {
            CheckType(details);
            // The data type was written as a long, so it is read back through Int64 before the
            // cast to the enum.
            ENUM_DATA_TYPE dataType = (ENUM_DATA_TYPE)(int)System.Convert.ToInt64(details[DataTypeKey]);
            List<string> text = new List<string>();

            // json.net dynamic serialization results in json.net types coming out of the database, not native string types
            JArray arr = (JArray)details[TextKey];
            foreach (JToken t in arr) text.Add(System.Convert.ToString(t));

            // json.net has no way to serialize/deserialize byte[]; base64 encode instead
            JArray arrJpg = (JArray)details[JPEGKey];
            List<string> arrB64Jpg = new List<string>();
            foreach (JToken t in arrJpg) arrB64Jpg.Add(System.Convert.ToString(t));
            List<byte[]> tmpJpg = new List<byte[]>();
            // Each image string is decoded from base64; a malformed entry throws FormatException.
            foreach (string s in arrB64Jpg) tmpJpg.Add(System.Convert.FromBase64String(s));

            return new NotificationType_MIMEList(dataType, text, tmpJpg);
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> a = InitDetails();
            a.Add(DataTypeKey, (long)_dataType);
            // The text list goes in as is; only after a JSON round trip does it become the JArray
            // that Deserialize casts to.
            a.Add(TextKey, _text);
            // json.net has no way to serialize/deserialize byte[]; base64 encode instead
            List<string> tmpJpg = new List<string>();
            foreach (byte[] b in _jpg)
                tmpJpg.Add(System.Convert.ToBase64String(b));
            a.Add(JPEGKey, tmpJpg);
            return a;
        }

        public override void ToEmail(ref string subject, ref string body, ref List<Attachment> ac)
        {
            // The enum name, not its number, becomes the subject.
            subject = _dataType.ToString();
            if (_text.Count > 0) body = _text[0];
            else body = "Please see attachments.";
            DateTime currentDate = DateTime.Now;
            // Starts at 1 because the first text is already the body; with three texts, texts 1
            // and 2 become HTML attachments.
            for (int d = 1; d < _text.Count; d++)
            {
                Attachment attachment = new Attachment(new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(_text[d])), new ContentType(MediaTypeNames.Text.Html));
                ContentDisposition disposition = attachment.ContentDisposition;
                disposition.CreationDate = currentDate;
                disposition.ModificationDate = currentDate;
                disposition.ReadDate = currentDate;
                ac.Add(attachment);
            }
            // Every image becomes a JPEG attachment, whether or not there is any text.
            foreach (byte[] b in _jpg)
            {
                Attachment attachment = new Attachment(new MemoryStream(b), new ContentType(MediaTypeNames.Image.Jpeg));
                ContentDisposition disposition = attachment.ContentDisposition;
                disposition.CreationDate = currentDate;
                disposition.ModificationDate = currentDate;
                disposition.ReadDate = currentDate;
                ac.Add(attachment);
            }
        }
    }
}
