using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's link label: a <see cref="LinkLabel"/> with an image in front of its text, a hint shown as
    ///     tool tip, and an activated (current) state drawn in bold.
    /// </summary>
    public class ExtendedLinkLabel : LinkLabel
    {
        private readonly ToolTip hint = new ToolTip();
        private Image imageContent;
        private bool useDefaultImageContent;
        private DefaultImageType defaultImageType = DefaultImageType.Info;
        private bool activated;

        /// <summary>
        ///     Creates the link label.
        /// </summary>
        public ExtendedLinkLabel()
        {
            this.ImageAlign = ContentAlignment.MiddleLeft;
            this.TextAlign = ContentAlignment.MiddleLeft;

            // The link takes the size of its image and text (a navigator sets a height of 10 and lets its row grow).
            this.AutoSize = true;
        }

        /// <summary>Gets or sets the link text.</summary>
        [DefaultValue(null)]
        public string TextContent
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>Gets or sets the font of the link text.</summary>
        public Font TextContentFont
        {
            get { return this.Font; }
            set { this.Font = value; }
        }

        /// <summary>Gets or sets the image in front of the text.</summary>
        [DefaultValue(null)]
        public Image ImageContent
        {
            get
            {
                return this.imageContent;
            }

            set
            {
                this.imageContent = value;
                this.ApplyImage();
            }
        }

        /// <summary>Gets or sets whether the default image stands in front of the text when no image is set.</summary>
        public bool UseDefaultImageContent
        {
            get
            {
                return this.useDefaultImageContent;
            }

            set
            {
                this.useDefaultImageContent = value;
                this.ApplyImage();
            }
        }

        /// <summary>Gets or sets which default image is used.</summary>
        public DefaultImageType DefaultImageType
        {
            get
            {
                return this.defaultImageType;
            }

            set
            {
                this.defaultImageType = value;
                this.ApplyImage();
            }
        }

        /// <summary>Gets or sets the hint shown when the mouse rests on the label.</summary>
        [DefaultValue(null)]
        public string HintContent
        {
            get { return this.hint.GetToolTip(this); }
            set { this.hint.SetToolTip(this, value); }
        }

        /// <summary>Gets or sets whether the label can take the focus.</summary>
        public bool Selectable
        {
            get { return this.TabStop; }
            set { this.TabStop = value; }
        }

        /// <summary>Gets or sets whether the link is the current one; it is then drawn in bold.</summary>
        public bool Activated
        {
            get
            {
                return this.activated;
            }

            set
            {
                this.activated = value;
                FontStyle style = value ? this.Font.Style | FontStyle.Bold : this.Font.Style & ~FontStyle.Bold;
                if (style != this.Font.Style)
                {
                    this.Font = new Font(this.Font, style);
                }
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.hint.Dispose();
            }

            base.Dispose(disposing);
        }

        private void ApplyImage()
        {
            Image image = this.imageContent;
            if (image == null && this.useDefaultImageContent && this.defaultImageType == DefaultImageType.Info)
            {
                image = SystemIcons.Information.ToBitmap();
            }

            this.Image = image == null ? null : new Bitmap(image, new Size(16, 16));
            this.Padding = new Padding(image == null ? 0 : 18, this.Padding.Top, this.Padding.Right, this.Padding.Bottom);
        }
    }
}
