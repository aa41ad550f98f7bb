/*
 * Filters key presses in a text box so that only digits and the current culture's number
 * characters can be typed, and parses the text as a number on demand.
 */
using System;
using System.Windows.Forms;

namespace Telnovex.UI
{
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Comparing against the culture strings means that in en-US "." and "," pass, while in
        /// de-DE "," is the decimal separator and "." the group separator. Key code 8 is backspace.
        /// Setting Handled stops any other key from reaching the text.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            System.Globalization.NumberFormatInfo numberFormatInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;

            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string groupSeparator   = numberFormatInfo.NumberGroupSeparator;
            string negativeSign     = numberFormatInfo.NegativeSign;

            string keyInput  = e.KeyChar.ToString();

            if (Char.IsDigit(e.KeyChar))
            {
                // Digits are OK
            }
            else if (keyInput.Equals(decimalSeparator) || keyInput.Equals(groupSeparator) ||
                    keyInput.Equals(negativeSign) || e.KeyChar == 8 )// Backspace
            {
                // Separators, sign and backspace are OK
            }
            else if ( ( allowSpace ) && ( e.KeyChar == ' ' ) ) //Space
            {

            }
            else
            {
                // Consume this invalid key
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each getter parses Text with the current culture every time it is read, so empty text or
        /// text that does not parse throws.
        /// </summary>
        public int IntValue { get { return int.Parse(Text); } }
        public double DoubleValue { get { return double.Parse(Text); } }
        public decimal DecimalValue { get { return decimal.Parse(Text); } }

        private bool allowSpace = false;
        public bool AllowSpace { get { return allowSpace; } set { allowSpace = value; } }
    }
}
