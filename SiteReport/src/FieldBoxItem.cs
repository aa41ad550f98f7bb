/*
 * Pairs a text string with a FieldType tag, both fixed at construction; the enum lists the site
 * fields first, then the per-unit device and version fields.
 */
namespace SiteReport
{
    public enum FieldType
    {
        SITE_NAME,
        MANHOLE_NUMBER,
        COMMENTS,
        ADDRESS,
        LATITUDE,
        LONGITUDE,
        ALTITUDE,
        TIMEZONE,
        DEVICE_NAME,
        MODEL_NUMBER,
        MODEL_NAME,
        SERIAL_NUMBER,
        FIRMWARE,
        HARDWARE,
        BOOTCODE
    }


    public class FieldBoxItem
    {
        public string Text { get; private set; }
        public FieldType FieldType { get; private set; }
        public FieldBoxItem(string text, FieldType fieldType)
        {
            Text = text;
            FieldType = fieldType;
        }

        /// <summary>
        /// Only the text is returned, so anything that renders the item through ToString shows the
        /// text while the tag stays hidden.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
