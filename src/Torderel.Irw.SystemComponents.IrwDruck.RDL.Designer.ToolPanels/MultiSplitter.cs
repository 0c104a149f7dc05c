/*
 * Stacks the child controls vertically, in the order of Controls, as rows that fill the width, and
 * lets the user drag the gaps between rows to resize them. LayoutControls is the one place that
 * positions children. It runs on handle creation, on resize, on layout passes raised for this
 * control and after each drag step. A mouse press picks the row above the pressed gap and captures
 * the mouse. Mouse moves then change that row's height, and with ShrinkCu the next row's, by the
 * vertical movement. Mouse up or any key ends the drag, and m_CurrentPos and m_StartMousePosition
 * carry the drag state between these events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ToolPanels
{
    public class MultiSplitter : ScrollableControl
    {

        /// <summary>
        /// Horizontal margin: each child's left edge sits this far in from the control's left edge.
        /// </summary>
        const int c_MarginHorz = 3;
        /// <summary>
        /// LayoutControls puts this amount both below one row and above the next, so rows end up 6
        /// pixels apart; that band is what GetSplitterRects returns.
        /// </summary>
        const int c_MarginVert = 3;

        /// <summary>
        /// When true, a drag trades height with the row below the dragged one instead of pushing
        /// all lower rows down.
        /// </summary>
        public bool ShrinkCu { get; set; }
        public MultiSplitter()
        {
            Init();
        }

        void Init()
        {
            this.AutoScroll = true;

            AutoScrollMargin = new Size(c_MarginHorz, c_MarginVert);            
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (this.Controls.Count > 0)
            { 
                // Each pass clears the Tag of the last child and disposes it; the loop ends only
                // because a disposed child drops out of Controls.
                while (this.Controls.Count != 0)
                {
                    Control c=this.Controls[this.Controls.Count-1];
                    if (c!=null) c.Tag = null;
                    this.Controls[this.Controls.Count - 1].Dispose();
                }
            }
        }

        
        /// <summary>
        /// Fenster erstmals erzeugt
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            
            // AutoScrollMinSize
                        
            Size sz= new Size(0,0);
            // Every row is reset to its minimum height; the scroll extent is the sum of those
            // heights plus 2*c_MarginVert per row, e.g. minimums 100 and 50 give 162.
            foreach (Control c in GetControls())
            {
                c.Height = c.MinimumSize.Height;
                sz.Height += c.Height + c_MarginVert * 2;
            }

            if (GetControls().Any())
            {
                // Width is the widest minimum width plus both side margins; with no children
                // AutoScrollMinSize is left unchanged.
                sz.Width = GetControls().Max(c=>c.MinimumSize.Width) + c_MarginHorz * 2;
                this.AutoScrollMinSize = sz;            
            }
            
            LayoutControls();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Bestimmen, welches Toolpanel
            // Platz 0 - erstes Toolpanel
            m_StartMousePosition = e.Location;

            // TakeWhile counts the gaps lying wholly above the cursor and stops at the first that
            // doesn't, giving the index of the row directly above the pressed gap: a press in the
            // first gap gives 0, a press below the last row gives the last index.
            var wSplitterrects = GetSplitterRects()
                                 .TakeWhile(rc => m_StartMousePosition.Y > rc.Bottom);

            int cont = wSplitterrects.Count();

            // There are Count-1 gaps, so this holds whenever at least one child exists; with none,
            // no drag starts.
            if (cont < this.Controls.Count)
            {
                m_CurrentPos = cont;
                this.Capture = true;            
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        IEnumerable<Control> GetControls()
        {
            // Keeps the order of Controls, which is also the top-to-bottom order used by layout.
            return from Control c in this.Controls select c;
        }

        IEnumerable<Rectangle> GetControlRects()
        {
            return from c in GetControls() select c.Bounds;
        }


        int RowCount
        {
            get { return this.Controls.Count; }
        }

        IEnumerable<Rectangle> GetSplitterRects()
        {
            // Yields RowCount-1 rectangles, one per adjacent pair, each spanning from the upper
            // row's bottom to the lower row's top and taking the lower row's X and width.
            for (int i = 1; i < RowCount; i++)            
            {
                Rectangle wUpperRect = this.Controls[i - 1].Bounds;
                Rectangle wBelowRect = this.Controls[i].Bounds;

                int vMarginHeight = wBelowRect.Top - wUpperRect.Bottom;
                wBelowRect.Y = wUpperRect.Bottom;
                wBelowRect.Height = vMarginHeight;

                yield return wBelowRect;

            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            this.SuspendLayout();

            this.ResumeLayout(true);
            // A "Bounds" layout on this control passes the OnLayout filter and restacks the rows.
            this.PerformLayout(this, "Bounds");
        }



        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);



           

            // Near the left or right edge, or vertically outside the control, the cursor reverts
            // and no resizing happens.
            if (e.X <= c_MarginHorz || e.X > this.Right - c_MarginHorz || e.Y < 0 || e.Y > this.Height)
            {
                this.Cursor = Cursors.Default;
                return;
            }


            this.Cursor = Cursors.HSplit;

            if (this.Capture)
            {
                // This is the movement since the previous event, not since the press, because the
                // start point is advanced on every move.
                Point vDiff = e.Location - new Size(m_StartMousePosition);
                m_StartMousePosition = e.Location;

                if (vDiff.Y != 0)
                {
                    this.SuspendLayout();

                    Control vUpperControl = this.Controls[m_CurrentPos];
                    Control vBelowControl = null;
                    if (m_CurrentPos + 1 < this.Controls.Count && ShrinkCu)
                    {
                        vBelowControl = this.Controls[m_CurrentPos + 1];
                    }

                    int vUpperHeight = vUpperControl.Height;
                    int vBelowHeight = vBelowControl == null ? 0 : vBelowControl.Height;

                    // Keeps the dragged row at or above its minimum height: a height of 100 with
                    // minimum 80 dragged up by 30 becomes a change of -20.
                    if (vUpperHeight + vDiff.Y < vUpperControl.MinimumSize.Height)
                        vDiff.Y = vUpperControl.MinimumSize.Height - vUpperHeight;

                    vUpperControl.Height += vDiff.Y;


                    // The row below shrinks by the same amount, clamped to its own minimum, so the
                    // stack's total height is kept when neither minimum is hit.
                    if (vBelowControl != null && ShrinkCu)
                    {
                        if (vBelowHeight - vDiff.Y < vBelowControl.MinimumSize.Height)
                            vDiff.Y = vBelowHeight - vBelowControl.MinimumSize.Height;
                        vBelowControl.Height -= vDiff.Y;
                    }




                    // Restack so the rows below follow the changed heights.
                    LayoutControls();
                    this.ResumeLayout(true);
                    this.PerformLayout(this, "Bounds");

                }
            }


        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            Stop();
        }

        /// <summary>
        /// Ends a drag by releasing the mouse and resetting the reference point.
        /// </summary>
        void Stop()
        {
            this.Capture = false;
            m_StartMousePosition = new Point();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Any key press aborts a drag.
            Stop();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            LayoutControls();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {

            // Only layout passes raised for this control itself, and only once a handle exists,
            // restack the rows; passes raised for children are ignored.
            if (levent.AffectedControl == this && this.IsHandleCreated)
            {
                LayoutControls();

            }


            base.OnLayout(levent);
        }

        public void LayoutControls()
        {
            // DisplayRectangle.Top follows the scroll offset, so the rows move with scrolling; the
            // first row lands at Top + 6.
            int vTop = c_MarginVert + DisplayRectangle.Top;
            foreach (Control c in GetControls())
            {
                c.Left = c_MarginHorz;
                // The width leaves room for the left margin, a vertical scroll bar and a fixed
                // 5-pixel gap.
                c.Width = this.Width - c_MarginHorz - 
                          SystemInformation.VerticalScrollBarWidth -
                          // Freier Rand 5
                          5;
                c.Top = vTop + c_MarginVert;
                // vTop becomes the bottom + 3, and the next Top adds another 3; e.g. a 100-high
                // row at 6 puts the next row at 112.
                vTop = c.Bottom + c_MarginVert;
            }
        }

        /// <summary>
        /// Index of the row whose height the current drag changes.
        /// </summary>
        int m_CurrentPos;
        /// <summary>
        /// Last mouse point seen during a drag.
        /// </summary>
        Point m_StartMousePosition = new Point();

        int m_LastPanel=0;
    }
}
