using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The base of the framework's edit controls: an inner WinForms control with a caption beside or above it,
    ///     whose Text binding converts between the shown text and the bound value.
    /// </summary>
    public abstract partial class MetaDataControlBase : ExtendedControlBase
    {
        private readonly Label captionLabel;
        private readonly Control innerControl;
        private CaptionAlignment captionAlign;
        private int captionWidth;
        private int captionPaddingX = 3;
        private int captionPaddingY;

        /// <summary>
        ///     Creates the control with its caption and inner control.
        /// </summary>
        protected MetaDataControlBase()
        {
            this.captionLabel = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft, Visible = false };
            this.innerControl = this.CreateInnerControl();
            this.innerControl.Dock = DockStyle.Fill;
            this.innerControl.TextChanged += (sender, e) => this.OnTextChanged(e);
            this.innerControl.KeyDown += (sender, e) => this.OnKeyDown(e);
            this.innerControl.KeyUp += (sender, e) => this.OnKeyUp(e);
            this.innerControl.KeyPress += (sender, e) => this.OnKeyPress(e);
            this.Controls.Add(this.innerControl);
            this.Controls.Add(this.captionLabel);
            this.DataBindings.CollectionChanged += this.OnDataBindingsCollectionChanged;
            this.Height = this.innerControl.PreferredSize.Height;
            this.LayoutCaption();
        }

        /// <summary>Gets the inner WinForms control.</summary>
        [Browsable(false)]
        public Control InnerControl
        {
            get { return this.innerControl; }
        }

        /// <summary>Gets or sets the caption; an empty caption is not shown.</summary>
        [DefaultValue(null)]
        public string Caption
        {
            get
            {
                return this.captionLabel.Text;
            }

            set
            {
                this.captionLabel.Text = value;
                this.LayoutCaption();
            }
        }

        /// <summary>Gets or sets where the caption stands.</summary>
        public CaptionAlignment CaptionAlign
        {
            get
            {
                return this.captionAlign;
            }

            set
            {
                this.captionAlign = value;
                this.LayoutCaption();
            }
        }

        /// <summary>Gets or sets the width of a caption on the left (0: as wide as its text).</summary>
        public int CaptionWidth
        {
            get
            {
                return this.captionWidth;
            }

            set
            {
                this.captionWidth = value;
                this.LayoutCaption();
            }
        }

        /// <summary>Gets or sets the space between a left caption and the inner control.</summary>
        public int CaptionPaddingX
        {
            get
            {
                return this.captionPaddingX;
            }

            set
            {
                this.captionPaddingX = value;
                this.LayoutCaption();
            }
        }

        /// <summary>Gets or sets the space between a top caption and the inner control.</summary>
        public int CaptionPaddingY
        {
            get
            {
                return this.captionPaddingY;
            }

            set
            {
                this.captionPaddingY = value;
                this.LayoutCaption();
            }
        }

        /// <summary>Gets or sets the text of the inner control.</summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return this.innerControl.Text; }
            set { this.innerControl.Text = value; }
        }

        /// <summary>Gets the width the caption takes: the set width, or the width of its text.</summary>
        /// <returns>The width in pixels; 0 without a caption.</returns>
        public int CalculateCaptionWidth()
        {
            if (string.IsNullOrEmpty(this.Caption) || this.captionAlign == CaptionAlignment.Top || this.captionAlign == CaptionAlignment.TopLeft)
            {
                return 0;
            }

            return this.captionWidth > 0 ? this.captionWidth : TextRenderer.MeasureText(this.Caption, this.Font).Width;
        }

        /// <summary>
        ///     Formats a bound value for the Text binding: with <see cref="FormatString"/> when the value can be
        ///     formatted, else as its text; null and DBNull give an empty text.
        /// </summary>
        /// <param name="sender">The binding.</param>
        /// <param name="e">The value, replaced by its text.</param>
        public void FormatConversionEventHandler(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType != typeof(string))
            {
                return;
            }

            var formattable = e.Value as IFormattable;
            if (e.Value == null || e.Value == DBNull.Value)
            {
                e.Value = string.Empty;
            }
            else if (formattable != null && !string.IsNullOrEmpty(this.FormatString))
            {
                e.Value = formattable.ToString(this.FormatString, System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        ///     Parses the text of the Text binding into the bound property's type; an empty text gives null
        ///     (DBNull for a data row) and a text that does not parse is left for the binding to reject.
        /// </summary>
        /// <param name="sender">The binding.</param>
        /// <param name="e">The text, replaced by the value.</param>
        public void ParseConversionEventHandler(object sender, ConvertEventArgs e)
        {
            var text = e.Value as string;
            if (text == null || e.DesiredType == null || e.DesiredType == typeof(string))
            {
                return;
            }

            if (text.Trim().Length == 0)
            {
                var binding = sender as Binding;
                e.Value = binding != null && binding.DataSource is System.Data.DataTable ? (object)DBNull.Value : null;
                return;
            }

            Type target = Nullable.GetUnderlyingType(e.DesiredType) ?? e.DesiredType;
            TypeConverter converter = TypeDescriptor.GetConverter(target);
            if (converter.CanConvertFrom(typeof(string)))
            {
                try
                {
                    e.Value = converter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, text.Trim());
                }
                catch (Exception ex) when (ex is FormatException || ex.InnerException is FormatException)
                {
                    // Left as text: the binding reports the value it can not take.
                }
            }
        }

        /// <summary>Gets or sets the format string the bound value is shown with.</summary>
        [DefaultValue(null)]
        public string FormatString { get; set; }

        /// <summary>Creates the inner control.</summary>
        /// <returns>The inner control.</returns>
        protected abstract Control CreateInnerControl();

        private void OnDataBindingsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            var binding = e.Element as Binding;
            if (e.Action == CollectionChangeAction.Add && binding != null && binding.PropertyName == "Text")
            {
                binding.FormattingEnabled = true;
                binding.Format -= this.FormatConversionEventHandler;
                binding.Format += this.FormatConversionEventHandler;
                binding.Parse -= this.ParseConversionEventHandler;
                binding.Parse += this.ParseConversionEventHandler;
            }
        }

        private void LayoutCaption()
        {
            bool visible = !string.IsNullOrEmpty(this.captionLabel.Text);
            this.captionLabel.Visible = visible;
            if (!visible)
            {
                return;
            }

            if (this.captionAlign == CaptionAlignment.Top || this.captionAlign == CaptionAlignment.TopLeft)
            {
                this.captionLabel.Dock = DockStyle.Top;
                this.captionLabel.Height = TextRenderer.MeasureText(this.captionLabel.Text, this.Font).Height + this.captionPaddingY;
                this.captionLabel.Padding = Padding.Empty;
            }
            else
            {
                this.captionLabel.Dock = DockStyle.Left;
                this.captionLabel.Width = this.CalculateCaptionWidth() + this.captionPaddingX;
                this.captionLabel.Padding = new Padding(0, 0, this.captionPaddingX, 0);
            }
        }
    }
}
