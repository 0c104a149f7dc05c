/*
 * Aligns a WinForms label by the framework's alignments and can draw a caption in front of its
 * text. Each alignment setter calls ApplyAlignment, which folds the horizontal and vertical values
 * into one ContentAlignment on the base label. Setting the caption or its width calls
 * ApplyCaptionSpace, which reserves a strip of that width as left padding and repaints. OnPaint
 * lets the base label draw the text beside that strip and then draws the caption inside the strip.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's label: a <see cref="Label"/> aligned by the framework's alignments, with an optional
    ///     caption drawn in front of its text.
    /// </summary>
    public class ExtendedLabel : Label
    {
        /// <summary>
        /// These defaults map to TopLeft, which is also the Label's own default alignment.
        /// </summary>
        private Alignment textAlign = Alignment.Left;
        private VerticalAlignment verticalAlign = VerticalAlignment.Top;
        private string caption;
        private int captionWidth;

        /// <summary>Gets or sets the horizontal alignment of the text.</summary>
        public new Alignment TextAlign
        {
            get
            {
                return this.textAlign;
            }

            set
            {
                this.textAlign = value;
                this.ApplyAlignment();
            }
        }

        /// <summary>Gets or sets the vertical alignment of the text.</summary>
        public VerticalAlignment VerticalAlign
        {
            get
            {
                return this.verticalAlign;
            }

            set
            {
                this.verticalAlign = value;
                this.ApplyAlignment();
            }
        }

        /// <summary>Gets or sets a caption drawn in front of the text.</summary>
        [DefaultValue(null)]
        public string Caption
        {
            get
            {
                return this.caption;
            }

            set
            {
                this.caption = value;
                this.ApplyCaptionSpace();
            }
        }

        /// <summary>Gets or sets the width kept free for the caption (0: as wide as the caption's text).</summary>
        public int CaptionWidth
        {
            get
            {
                return this.captionWidth;
            }

            set
            {
                this.captionWidth = value;
                this.ApplyCaptionSpace();
            }
        }

        /// <inheritdoc />
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!string.IsNullOrEmpty(this.caption))
            {
                // The strip is exactly the left padding that ApplyCaptionSpace reserved and spans
                // the full client height, so the caption sits left of the text the base label
                // drew.
                var area = new Rectangle(0, 0, this.Padding.Left, this.ClientSize.Height);
                TextRenderer.DrawText(e.Graphics, this.caption, this.Font, area, this.ForeColor, TextFormatFlags.Left | ToVerticalFlags(this.verticalAlign));
            }
        }

        private static TextFormatFlags ToVerticalFlags(VerticalAlignment alignment)
        {
            // Every value other than Top centers the caption vertically.
            return alignment == VerticalAlignment.Top ? TextFormatFlags.Top : TextFormatFlags.VerticalCenter;
        }

        private void ApplyCaptionSpace()
        {
            // Caption "Name:" with CaptionWidth 0 or negative takes its measured text width, while
            // CaptionWidth 80 gives 80. A null or empty caption gives 0, which removes the strip.
            int width = string.IsNullOrEmpty(this.caption) ? 0 : (this.captionWidth > 0 ? this.captionWidth : TextRenderer.MeasureText(this.caption, this.Font).Width);
            // The other sides of the padding are kept, but any left padding set elsewhere is
            // replaced whenever the caption or its width changes.
            this.Padding = new Padding(width, this.Padding.Top, this.Padding.Right, this.Padding.Bottom);
            this.Invalidate();
        }

        private void ApplyAlignment()
        {
            // TopRight forces top alignment whatever VerticalAlign says. For example, MiddleRight
            // with a non-Top vertical value gives MiddleRight, but TopRight gives TopRight.
            bool top = this.verticalAlign == VerticalAlignment.Top || this.textAlign == Alignment.TopRight;
            switch (this.textAlign)
            {
                case Alignment.Center:
                case Alignment.MiddleCenter:
                    base.TextAlign = top ? ContentAlignment.TopCenter : ContentAlignment.MiddleCenter;
                    break;
                case Alignment.Right:
                case Alignment.MiddleRight:
                case Alignment.TopRight:
                    base.TextAlign = top ? ContentAlignment.TopRight : ContentAlignment.MiddleRight;
                    break;
                // Left and any other value fall back to the left column.
                default:
                    base.TextAlign = top ? ContentAlignment.TopLeft : ContentAlignment.MiddleLeft;
                    break;
            }
        }
    }
}
