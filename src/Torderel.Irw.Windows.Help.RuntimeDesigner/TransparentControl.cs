/*
 * Draws a coloured outline and an optional name label over a marked item. It erases no background
 * and adds a transparent window style, so whatever lies beneath stays visible. Mouse enter and
 * leave set a hover flag and repaint at once. The SimulateSelected property also repaints when
 * set. The Paint handler picks its pen and brush from these two flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    /// <summary>
    /// Ein Pseudo-Button, der eigentlich keiner ist, sondern nur das Rechteck des markierten Items zeichnet.
    /// </summary>
    [RuntimeDesignSupport(false, false)]
    class TransparentControl : UserControl
    {
        /// <summary>
        /// One 6.5 pt Arial font per instance, reused by every paint call for the name label.
        /// </summary>
        readonly Font font = new Font("Arial", 6.5f, FontStyle.Regular, GraphicsUnit.Point, 0); 
        private string controlName = string.Empty;

        /// <summary>
        /// True from MouseEnter until MouseLeave; it selects the hover colour when the item is not
        /// selected.
        /// </summary>
        private bool entered = false;

        /// <summary>
        /// With transparent set to false, BackColor keeps its default; an empty or null name draws
        /// no label.
        /// </summary>
        public TransparentControl(bool transparent, string controlName)
        {
            Init(transparent, controlName);
        }

        private bool simulateSelected;

        /// <summary>
        /// While true, the outline is dark blue and 7 wide whether the mouse is over the control or
        /// not.
        /// </summary>
        public bool SimulateSelected
        {
            get { return simulateSelected; }
            set { simulateSelected = value; Refresh(); }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Ors in 0x20, the Win32 WS_EX_TRANSPARENT extended style, and keeps the base
                // style bits.
                cp.ExStyle = cp.ExStyle | 0x20;
                return cp;
            }
        }

        private void Init(bool transparent, string name)
        {
            controlName = name;
            SetStyle(ControlStyles.UserPaint, true);
            // Must be set before BackColor becomes Color.Transparent, which WinForms otherwise
            // rejects with an ArgumentException.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            if (transparent)
            {
                BackColor = Color.Transparent;
            }

            MouseEnter += TransparentButtonMouseEnter;
            MouseLeave += TransparentButtonMouseLeave;
            Paint += TransparentButtonPaint;
        }

        private void TransparentButtonPaint(object sender, PaintEventArgs e)
        {
            // The label is drawn 3 pixels right and down from the client origin, so at (3,3) when
            // that origin is (0,0).
            Point simpleTextLocation = ClientRectangle.Location;
            simpleTextLocation.X = simpleTextLocation.X + 3;
            simpleTextLocation.Y = simpleTextLocation.Y + 3;

            // Selected wins over hover: selected gives dark blue width 7, hover alone gives blue
            // width 4, and neither gives cyan width 4.
            if (entered && simulateSelected)
            {
                var p = new Pen(Color.DarkBlue, 7);
                try
                {
					e.Graphics.DrawRectangle(p, ClientRectangle);
                    if (!string.IsNullOrEmpty(controlName))
                    {
						e.Graphics.DrawString(controlName, font, Brushes.DarkBlue, simpleTextLocation);
                    }
                }
                finally
                {
                    // The pen is released in finally, so it is freed even if drawing throws.
                    p.Dispose();
                }
            }

            else if (entered && !simulateSelected)
            {
                var p = new Pen(Color.Blue, 4);
                try
                {
					e.Graphics.DrawRectangle(p, ClientRectangle);
                    if (!string.IsNullOrEmpty(controlName))
                    {
						e.Graphics.DrawString(controlName, font, Brushes.Blue, simpleTextLocation);
                    }
                   
                }
                finally
                {
                    p.Dispose();
                }
            }

            else if (!entered && !simulateSelected)
            {
                var p = new Pen(Color.Cyan, 4);
                try
                {
					e.Graphics.DrawRectangle(p, ClientRectangle);
                    if (!string.IsNullOrEmpty(controlName))
                    {
						e.Graphics.DrawString(controlName, font, Brushes.Cyan, simpleTextLocation);
                    }
                }
                finally
                {
                    p.Dispose();
                }
                
            }

            else if (!entered && simulateSelected)
            { 
                // This case draws the same as the selected-and-hovered branch above.
                var p = new Pen(Color.DarkBlue, 7);
                try
                {
					e.Graphics.DrawRectangle(p, ClientRectangle);
                    if (!string.IsNullOrEmpty(controlName))
                    {
						e.Graphics.DrawString(controlName, font, Brushes.DarkBlue, simpleTextLocation);
                    }
                }
                finally
                {
                    p.Dispose();
                }
            }
        }

        private void TransparentButtonMouseEnter(object sender, EventArgs e)
        {
            entered = true;
            // Refresh invalidates and repaints at once, so the hover colour shows without waiting
            // for the next paint.
            Refresh();
        }

        private void TransparentButtonMouseLeave(object sender, EventArgs e)
        {
            entered = false;
            Refresh();
        }

        /// <summary>
        /// Left empty so no BackColor fill covers the content beneath; only the outline and label
        /// drawn in Paint appear.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
