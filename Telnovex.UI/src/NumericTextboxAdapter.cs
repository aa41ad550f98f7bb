/*
 * Attaches static handlers to a WinForms TextBox so that its text stays a number that can be
 * parsed. The KeyPress handler rejects any keystroke whose result would not convert to a double,
 * and the TextChanged handler replaces empty or sign-only text with a zero placeholder whose digit
 * is selected, so the next keystroke overwrites it. Adapt adds the two handlers and Unadapt
 * removes the same two. Because the handlers are static methods, the removed delegates match the
 * ones that were added. Calling Adapt twice attaches each handler twice.
 */
using System;
using System.Windows.Forms;

namespace Telnovex.UI
{
    public sealed class NumericTextboxAdapter
    {
        public static void Adapt(TextBox textBox)
        {
            textBox.KeyPress += new KeyPressEventHandler(OnKeyPressPreventNonNumber);
            textBox.TextChanged += new EventHandler(OnTextChanged);
        }

        public static void Unadapt(TextBox textBox)
        {
            textBox.KeyPress -= new KeyPressEventHandler(OnKeyPressPreventNonNumber);
            textBox.TextChanged -= new EventHandler(OnTextChanged);
        }

        private static void OnKeyPressPreventNonNumber(object sender, KeyPressEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // Control characters such as backspace are let through without any check.
                if (Char.IsControl(e.KeyChar))
                {
                    return;
                }

                // Start of new number must be either a decimal point or a minus symbol
                if ((e.KeyChar == '.') && (textBox.SelectionStart == 0) && (textBox.SelectionLength > 0))
                {
                    textBox.Text = "0.0";
                    textBox.SelectionStart = 2;
                    textBox.SelectionLength = 1;
                    e.Handled = true;
                    return;
                }

                // In the same way, '-' turns the text into "-0" with the zero selected.
                if ((e.KeyChar == '-') && (textBox.SelectionStart == 0) && (textBox.SelectionLength > 0))
                {
                    textBox.Text = "-0";
                    textBox.SelectionStart = 1;
                    textBox.SelectionLength = 1;
                    e.Handled = true;
                    return;
                }

                // Does the new key form a valid number? Circumvent a few odd cases that throw an exception.
                try
                {
                    Convert.ToDouble(textBox.Text.Insert(textBox.SelectionStart, e.KeyChar.ToString()));
                    // Exponent letters can still form a parseable string (for example, "1e5" from
                    // 'e' typed inside "15"), so they are blocked explicitly.
                    if (e.KeyChar == 'e' || e.KeyChar == 'E')
                    {
                        e.Handled = true;
                    }
                }
                catch
                {
                    e.Handled = true;
                }
            }
        }

        private static void OnTextChanged(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // Empty text becomes "0" with its digit selected, so the next digit replaces it
                // rather than being appended.
                if (textBox.Text == null || textBox.Text.Length == 0)
                {
                    textBox.Text = "0";
                    textBox.SelectionLength = 1;
                    return;
                }

                // A lone minus, for example after deleting the digits of "-5", becomes "-0" with
                // the zero selected.
                if (textBox.Text.Equals("-"))
                {
                    textBox.Text = "-0";
                    textBox.SelectionStart = 1;
                    textBox.SelectionLength = 1;
                    return;
                }

                // "-." becomes "-0.0" with the last zero selected (start 3, length 1).
                if (textBox.Text.Equals("-."))
                {
                    textBox.Text = "-0.0";
                    textBox.SelectionStart = 3;
                    textBox.SelectionLength = 1;
                    return;
                }
            }
        }
    }
}
