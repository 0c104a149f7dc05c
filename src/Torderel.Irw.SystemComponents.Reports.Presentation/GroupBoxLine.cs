namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// The group of the property views: a group box without a frame that shows its caption
    /// followed by a single line. Caption and line colours come from the skin's
    /// "ExtendedGroupBox" style.
    /// </summary>
    public class GroupBoxLine : ExtendedGroupBox
    {
        private Color m_CaptionForeColor = SystemColors.ControlText;
        private Color m_BorderLineColor = SystemColors.ControlDark;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupBoxLine"/> class.
        /// </summary>
        public GroupBoxLine()
        {
            this.BorderStyle = ExtendedGroupBoxBorderStyle.None;
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Gets or sets the colour of the caption.
        /// </summary>
        [Category("Appearance")]
        public Color CaptionForeColor
        {
            get { return m_CaptionForeColor; }
            set
            {
                m_CaptionForeColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the line after the caption.
        /// </summary>
        [Category("Appearance")]
        public Color BorderLineColor
        {
            get { return m_BorderLineColor; }
            set
            {
                m_BorderLineColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Draws the caption and, vertically centred on it, the line up to the right edge.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            Size textSize = TextRenderer.MeasureText(e.Graphics, this.Text, this.Font);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Point(0, 0), this.Enabled ? m_CaptionForeColor : SystemColors.GrayText);
            int y = textSize.Height / 2;
            int x = string.IsNullOrEmpty(this.Text) ? 0 : textSize.Width + 2;
            if (x < this.Width)
            {
                using (Pen pen = new Pen(m_BorderLineColor))
                {
                    e.Graphics.DrawLine(pen, x, y, this.Width - 1, y);
                }
            }
        }
    }
}
