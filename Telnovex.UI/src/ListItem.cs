/*
 * Pairs a value with display text, and ToString returns the text so list controls show the text
 * while the value stays reachable.
 */
namespace Telnovex.UI
{
    public class ListItem<T>
    {
        public T Value { get; private set; }

        public string Text { get; private set; }

        public ListItem(T value, string text)
        {
            this.Value = value;
            this.Text = text;
        }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
