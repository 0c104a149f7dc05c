using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Forms.Visualizers
{
    /// <summary>
    ///     A label without background, drawn over whatever lies behind it, with a chosen text rendering.
    /// </summary>
    public class TransparentLabel : Label
    {
        /// <summary>
        ///     Creates the label.
        /// </summary>
        public TransparentLabel()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.Transparent;
            this.RenderingHint = TextRenderingHint.SystemDefault;
        }

        /// <summary>Gets or sets how the text is rendered.</summary>
        public TextRenderingHint RenderingHint { get; set; }

        /// <inheritdoc />
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = this.RenderingHint;
            using (var brush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
            using (var format = new StringFormat())
            {
                format.Alignment = this.RightToLeft == RightToLeft.Yes ? StringAlignment.Far : StringAlignment.Near;
                e.Graphics.DrawString(this.Text, this.Font, brush, this.ClientRectangle, format);
            }
        }
    }
}
