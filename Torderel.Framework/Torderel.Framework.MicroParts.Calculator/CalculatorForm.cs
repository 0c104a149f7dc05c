/*
 * Runs a small calculator window whose buttons and typed keys all go through Press. Digits and the
 * separator build up the display text. Each operator key folds the shown number into the
 * accumulator, using the operator pending from before, and then becomes the new pending operator;
 * so 2 + 3 * 4 = gives 20, not 14. The take button first presses "=" and then raises ResultTaken
 * with the display text.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.MicroParts.Calculator
{
    /// <summary>
    ///     The calculator window: digits, the four basic operations (worked off from left to right), clear and
    ///     a button that takes the shown value as result.
    /// </summary>
    internal sealed class CalculatorForm : Form
    {
        /// <summary>
        /// Lists the keys in row order, four per row, and a key's index picks its grid cell.
        /// OnKeyPress checks typed characters against the same list.
        /// </summary>
        private static readonly string[] Keys =
        {
            "7", "8", "9", "/",
            "4", "5", "6", "*",
            "1", "2", "3", "-",
            "0", ",", "=", "+"
        };

        private readonly TextBox display;
        /// <summary>
        /// The running result that each operator applies the shown number to.
        /// </summary>
        private decimal accumulator;
        /// <summary>
        /// '\0' means no operator is pending, so the next Calculate just loads the shown number.
        /// </summary>
        private char pendingOperator;
        /// <summary>
        /// When true, the next digit or separator replaces the display instead of extending it.
        /// </summary>
        private bool startNewNumber = true;

        /// <summary>
        ///     Creates the window.
        /// </summary>
        public CalculatorForm()
        {
            this.Text = "Rechner";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            // Four 44-pixel columns and six 36-pixel rows plus margins give 184 by 228.
            this.ClientSize = new Size(4 * 44 + 8, 6 * 36 + 12);
            // KeyPreview lets OnKeyPress see typed keys even while a button has the focus.
            this.KeyPreview = true;

            this.display = new TextBox { ReadOnly = true, TextAlign = HorizontalAlignment.Right, Text = "0", Bounds = new Rectangle(4, 4, 4 * 44, 24) };
            this.Controls.Add(this.display);
            for (int i = 0; i < Keys.Length; i++)
            {
                string key = Keys[i];
                // Index i goes to column i % 4 and row i / 4 below the display. For example, "6"
                // at index 6 sits at x 92, y 72.
                var button = new Button { Text = key, Bounds = new Rectangle(4 + ((i % 4) * 44), 36 + ((i / 4) * 36), 40, 32) };
                // key is a per-iteration local, so each lambda presses its own button's text.
                button.Click += (sender, e) => this.Press(key);
                this.Controls.Add(button);
            }

            // The fifth row, at y 180, holds the clear and take buttons, each two columns wide.
            var clear = new Button { Text = "C", Bounds = new Rectangle(4, 36 + (4 * 36), 84, 32) };
            clear.Click += (sender, e) => this.Clear();
            var take = new Button { Text = "Übernehmen", Bounds = new Rectangle(92, 36 + (4 * 36), 84, 32) };
            take.Click += (sender, e) => this.TakeResult();
            this.Controls.Add(clear);
            this.Controls.Add(take);
        }

        /// <summary>Raised when the user takes the shown value.</summary>
        public event EventHandler<CalculatorEventArgs> ResultTaken;

        /// <summary>Handles a key: a digit, the decimal comma, an operator or "=".</summary>
        /// <param name="key">The key's text.</param>
        public void Press(string key)
        {
            char c = key[0];
            if (char.IsDigit(c) || c == ',')
            {
                // The comma key stands for the current culture's decimal separator, so Calculate
                // can parse the display with the same culture.
                string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                string part = c == ',' ? separator : key;
                if (this.startNewNumber)
                {
                    // A number started with the separator gets a "0" in front of it.
                    this.display.Text = c == ',' ? "0" + separator : part;
                    this.startNewNumber = false;
                }
                else if (c != ',' || !this.display.Text.Contains(separator))
                {
                    // A second separator in one number is ignored, and a lone "0" is replaced by
                    // the next digit rather than kept in front of it; "0" then "5" shows "5".
                    this.display.Text = this.display.Text == "0" && c != ',' ? part : this.display.Text + part;
                }

                return;
            }

            // Any other key is an operator or "=". The pending operation runs first; then "="
            // clears the pending operator, and any other key takes its place.
            this.Calculate();
            this.pendingOperator = c == '=' ? '\0' : c;
            this.startNewNumber = true;
        }

        /// <inheritdoc />
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // A typed point counts as the comma key. Enter presses "=" and Escape (27) clears.
            char c = e.KeyChar == '.' ? ',' : e.KeyChar;
            if (Array.IndexOf(Keys, c.ToString()) >= 0)
            {
                this.Press(c.ToString());
                e.Handled = true;
            }
            else if (c == '\r')
            {
                this.Press("=");
                e.Handled = true;
            }
            else if (c == (char)27)
            {
                this.Clear();
                e.Handled = true;
            }
        }

        private void Calculate()
        {
            decimal value;
            // A display that does not parse, like the division error text, leaves the accumulator
            // and the display untouched.
            if (!decimal.TryParse(this.display.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                return;
            }

            switch (this.pendingOperator)
            {
                case '+':
                    this.accumulator += value;
                    break;
                case '-':
                    this.accumulator -= value;
                    break;
                case '*':
                    this.accumulator *= value;
                    break;
                case '/':
                    // Dividing by zero shows an error text and resets the accumulator, instead of
                    // letting decimal division throw DivideByZeroException.
                    if (value == 0)
                    {
                        this.display.Text = "Fehler";
                        this.accumulator = 0;
                        return;
                    }

                    this.accumulator /= value;
                    break;
                default:
                    // With no pending operator the shown number simply becomes the accumulator, so
                    // pressing "=" again changes nothing.
                    this.accumulator = value;
                    break;
            }

            this.display.Text = this.accumulator.ToString(CultureInfo.CurrentCulture);
        }

        private void Clear()
        {
            this.accumulator = 0;
            this.pendingOperator = '\0';
            this.startNewNumber = true;
            this.display.Text = "0";
        }

        private void TakeResult()
        {
            // Pressing "=" first applies any pending operator, so the event carries the final
            // value as culture-formatted text.
            this.Press("=");
            EventHandler<CalculatorEventArgs> handler = this.ResultTaken;
            if (handler != null)
            {
                handler(this, new CalculatorEventArgs(this.display.Text));
            }
        }
    }
}
