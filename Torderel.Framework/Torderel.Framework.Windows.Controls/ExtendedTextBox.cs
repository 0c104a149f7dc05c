using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's text box: a <see cref="TextBox"/> with caption, input character filter, format string and
    ///     a date or single-line type.
    /// </summary>
    public partial class ExtendedTextBox : MetaDataControlBase, IDynamicControl
    {
        private TextBoxTypes textBoxType;
        private bool built;

        /// <summary>
        ///     The kinds of text box.
        /// </summary>
        public enum TextBoxTypes
        {
            /// <summary>A single-line text.</summary>
            Line,

            /// <summary>A date (and time), shown with the format string.</summary>
            DateTime
        }

        /// <summary>
        ///     Creates the text box.
        /// </summary>
        public ExtendedTextBox()
        {
            this.AutoSetFormatString = true;
            this.AutoSetFormatType = true;
            this.TextBox.KeyPress += this.OnTextBoxKeyPress;
            this.TextBox.Leave += this.OnTextBoxLeave;
        }

        /// <summary>Gets the selected text of the text box.</summary>
        public string SelectedText
        {
            get { return this.TextBox.SelectedText; }
        }

        /// <summary>Gets or sets the kind of text box.</summary>
        public TextBoxTypes TextBoxType
        {
            get { return this.textBoxType; }
            set { this.textBoxType = value; }
        }

        /// <summary>Gets or sets whether the text can not be edited.</summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return this.TextBox.ReadOnly; }
            set { this.TextBox.ReadOnly = value; }
        }

        /// <summary>Gets or sets the maximum text length.</summary>
        public int MaxLength
        {
            get { return this.TextBox.MaxLength; }
            set { this.TextBox.MaxLength = value; }
        }

        /// <summary>Gets or sets the horizontal alignment of the text.</summary>
        public Alignment TextAlign
        {
            get
            {
                return this.textAlign;
            }

            set
            {
                this.textAlign = value;
                this.TextBox.TextAlign = value == Alignment.Center || value == Alignment.MiddleCenter
                    ? HorizontalAlignment.Center
                    : (value == Alignment.Right || value == Alignment.MiddleRight || value == Alignment.TopRight ? HorizontalAlignment.Right : HorizontalAlignment.Left);
            }
        }

        private Alignment textAlign;

        /// <summary>Gets or sets the kind of value shown: a number is right-aligned and takes only numeric input.</summary>
        public FormatType TorderelFormatType
        {
            get
            {
                return this.formatType;
            }

            set
            {
                this.formatType = value;
                if (value == FormatType.Numeric)
                {
                    this.TextAlign = Alignment.Right;
                }
            }
        }

        private FormatType formatType;

        /// <summary>Gets the number of selected characters.</summary>
        [Browsable(false)]
        public int SelectionLength
        {
            get { return this.TextBox.SelectionLength; }
        }

        /// <summary>Moves the selected text to the clipboard.</summary>
        public void Cut()
        {
            this.TextBox.Cut();
        }

        /// <summary>Copies the selected text to the clipboard.</summary>
        public void Copy()
        {
            this.TextBox.Copy();
        }

        /// <summary>Replaces the selected text by the clipboard's text.</summary>
        public void Paste()
        {
            this.TextBox.Paste();
        }

        /// <summary>Gets or sets the characters the user may type (null or empty: all).</summary>
        [DefaultValue(null)]
        public string InputChars { get; set; }

        /// <summary>Gets or sets whether the format string is taken from the bound data element.</summary>
        public bool AutoSetFormatString { get; set; }

        /// <summary>Gets or sets whether the format type is taken from the bound data element.</summary>
        public bool AutoSetFormatType { get; set; }

        /// <summary>Gets or sets the id of the data element the text box edits.</summary>
        public long DataElementId { get; set; }

        /// <summary>Gets or sets the key of the project inventory holding the data element.</summary>
        [DefaultValue(null)]
        public string DEProjectInventoryKey { get; set; }

        /// <summary>Gets or sets the culture with which bound values are converted.</summary>
        public RefreshModeConverterContextType RefreshModeConverterContext { get; set; }

        /// <summary>Gets the inner text box.</summary>
        protected TextBox TextBox
        {
            get { return (TextBox)this.InnerControl; }
        }

        /// <inheritdoc />
        protected override Control CreateInnerControl()
        {
            return new TextBox();
        }

        /// <inheritdoc />
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!this.built)
            {
                this.built = true;
                this.BuildUpControl();
            }
        }

        /// <summary>Completes the control once it is created: a line box stays single-line, a date box is formatted.</summary>
        protected virtual void BuildUpControl()
        {
            this.TextBox.Multiline = false;
            this.FormatDate();
        }

        private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar))
            {
                return;
            }

            if (this.formatType == FormatType.Numeric && !char.IsDigit(e.KeyChar) && "+-.,".IndexOf(e.KeyChar) < 0)
            {
                e.Handled = true;
            }
            else if (!string.IsNullOrEmpty(this.InputChars) && this.InputChars.IndexOf(e.KeyChar) < 0)
            {
                e.Handled = true;
            }
        }

        private void OnTextBoxLeave(object sender, EventArgs e)
        {
            this.FormatDate();
        }

        private void FormatDate()
        {
            DateTime date;
            if (this.textBoxType == TextBoxTypes.DateTime && !string.IsNullOrEmpty(this.FormatString) && DateTime.TryParse(this.TextBox.Text, out date))
            {
                this.TextBox.Text = date.ToString(this.FormatString);
            }
        }
    }
}
