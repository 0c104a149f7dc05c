using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's group box: a <see cref="GroupBox"/> that can leave out its frame and show only its caption.
    /// </summary>
    public class ExtendedGroupBox : GroupBox
    {
        private ExtendedGroupBoxBorderStyle borderStyle;

        /// <summary>Gets or sets whether the frame is drawn.</summary>
        public ExtendedGroupBoxBorderStyle BorderStyle
        {
            get
            {
                return this.borderStyle;
            }

            set
            {
                this.borderStyle = value;
                this.Invalidate();
            }
        }

        /// <inheritdoc />
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.borderStyle != ExtendedGroupBoxBorderStyle.None)
            {
                base.OnPaint(e);
                return;
            }

            e.Graphics.Clear(this.BackColor);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Point(0, 0), this.Enabled ? this.ForeColor : SystemColors.GrayText);
        }
    }
}
