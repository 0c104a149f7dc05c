using System;
using System.Globalization;
using System.Windows.Forms;


namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// This custom subclass will only allow numeric input
    /// on the textbox.  It also demonstrates how you can
    /// extend the behavior of the standard .NET controls.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Leerzeichen erlaubt
        /// </summary>
        private bool allowSpace;
        /// <summary>
        /// Override OnKeyPress
        /// </summary>
        /// <param name="e">KeyPressEventArgs</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The base handler runs first so KeyPress subscribers see the key before it is
            // filtered.
            base.OnKeyPress(e);

            // Get the "decimal separator" from the current culture/locale
            // info.
            // This tells us what character is used as the decimal place.
            NumberFormatInfo numberFormatInfo =
                CultureInfo.CurrentCulture.NumberFormat;
            // These culture separators and the sign are read but never decide which keys pass.
            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string groupSeparator = numberFormatInfo.NumberGroupSeparator;
            string negativeSign = numberFormatInfo.NegativeSign;

            string keyInput = e.KeyChar.ToString();

            // Char.IsDigit also accepts digits from other scripts, which the parse methods below
            // may reject.
            if (Char.IsDigit(e.KeyChar))
            {
                // Digits are OK
            }
            else if (e.KeyChar == (char)8)
            {
                // Backspace key is OK
            }
                // Allow a space character?
            else if (this.allowSpace && e.KeyChar == ' ')
            {
                // Space is OK
            }
            else
            {
                // Notify the KeyPress event that this
                // character is not handled...
                e.Handled = true;
            }
        }

        /// <summary>
        /// returns an intvalue of the text for the current culture
        /// </summary>
        public int IntValue
        {
            get
            {
                // Throws FormatException on empty text, on spaces allowed by AllowSpace between
                // digits, or on non-Latin digits; values above Int32.MaxValue overflow.
                return Int32.Parse(Text, NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// returns an decimalvalue of the text for the current culture
        /// </summary>
        public decimal DecimalValue
        {
            get
            {
                // NumberStyles.Integer accepts no decimal point, so this only reads whole numbers,
                // though as decimal and therefore beyond the Int32 range.
                return decimal.Parse(Text, NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Gibt an, ob Leerzeichen erlaubt sind
        /// </summary>
        public bool AllowSpace
        {

            get { return this.allowSpace; }
            set { this.allowSpace = value; }
        }
    }
}
