/*
 * Two WinForms helpers: a tool strip item hosting an auto-sizing Panel of at least 250 by 30
 * pixels, and a self-painted track bar.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    /// <summary>
    /// Panel für Property bzw. Variable
    /// </summary>
    internal class ToolStripItemPanelPropertyVar : ToolStripControlHost
    {
        readonly Panel mPanel;

        public ToolStripItemPanelPropertyVar()
            : base(new Panel())
        {
            mPanel = (Panel)this.Control;
            Panel.Dock = DockStyle.Fill;
            Panel.AutoSize = true;
            Panel.MinimumSize = new Size(250, 30);
        }

        internal Panel Panel
        {
            get { return mPanel; }
        }
        
    }
    /// <summary>
    /// Neues Control für Property bzw. Variable.
    /// </summary>
    internal class GeriTrackBarPropertyVar : TrackBar
    {
        public GeriTrackBarPropertyVar() :base()
        {
            this.SetStyle(ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Draws the track over the whole client area, then a thumb inside a 3-pixel inset, with a
        /// width of Value/Maximum of the inset width. Example: client width 206, Maximum 100 and
        /// Value 25 give an inset width of 200 and a thumb width of 50; Value 0 draws no thumb.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = this.ClientRectangle;
            Graphics g = e.Graphics;

            // Render the track
            TrackBarRenderer.DrawHorizontalTrack(g, r);

            // Shrink the rect, because the track has drawn the full rect
            r.Inflate(-3, -3);

            if (Value > 0)
            {
                Rectangle r2 = new Rectangle(r.X, r.Y, (int)System.Math.Round((float)Value / Maximum * r.Width), r.Height);
                TrackBarRenderer.DrawHorizontalThumb(g, r2, System.Windows.Forms.VisualStyles.TrackBarThumbState.Normal);
            }

        }
    }
    
}
