using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The base of the framework's edit controls: an inner WinForms control with a caption beside or above it.
    /// </summary>
    public abstract partial class ExtendedCaptionedControl : UserControl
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
        protected ExtendedCaptionedControl()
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

        /// <summary>Creates the inner control.</summary>
        /// <returns>The inner control.</returns>
        protected abstract Control CreateInnerControl();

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
