/*
 * Draws the designer's selection decorations around report elements and handles resizing and
 * moving them with the mouse. ReportItemAdornerSizeAll draws an inflated outline with grab handles
 * and picks a cursor from where the mouse sits. On a press over a handle it hands itself to its
 * parent drawer through StartDraggerei. StartDrag must run before Drag, because Drag rebuilds the
 * geometry from the snapshot StartDrag takes; EndDrag clears that snapshot. ReportItemAdornerFrame
 * only draws a configurable outline and never takes mouse input, and the comparer matches adorners
 * by concrete type and element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;


namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{

    /// <summary>
    /// Two adorners are equal only when they have the same concrete type and their Element values
    /// compare equal with ==, so a size adorner and a frame on one element stay distinct.
    /// </summary>
    internal class ReportItemAdornerComparer : IEqualityComparer<IReportItemAdorner>
    {
        public bool Equals(IReportItemAdorner i1, IReportItemAdorner i2)
        {
            // A null on either side gives false, even when both are null.
            if( i1 == null || i2 == null)
                return false;
            if (i1.GetType() != i2.GetType())
                return false;

            return i1.Element == i2.Element;
        }

        /// <summary>
        /// The hash uses only Element, which agrees with Equals because equal adorners share their
        /// element; adorners of different types on one element collide here but Equals still
        /// separates them.
        /// </summary>
        public int GetHashCode(IReportItemAdorner item)
        {            
            if (item.Element == null)
                return 0;
            return (item.Element).GetHashCode();
        }
    }



    internal class ReportItemAdornerSizeAll : IReportItemAdorner, IReportItemDragHandler
    {
        /// <summary>
        /// Gap between the element and its outline, 0.8 point converted by RDLSize.ToMM, added on
        /// every side in GetRect.
        /// </summary>
        internal static float Distance = RDLSize.ToMM(RDLSize.UnitType.point, 0.8f); 
        /// <summary>
        /// Edge length of each grab handle; half of it is the hit tolerance in OnMouseMove and
        /// OnMouseDown.
        /// </summary>
        static float HandleSize = 2.0f;

        ReportElement m_Ele;
        /// <summary>
        /// Receives the drag start and supplies snapping during Drag.
        /// </summary>
        ReportItemAdornerDrawer m_Parent;

        public ReportElement Element { get { return m_Ele; } }

        internal ReportItemAdornerSizeAll(ReportItemAdornerDrawer parent, ReportElement ele)
        {
            m_Ele = ele;
            m_Parent = parent;            
        }
        public void Close()
        {
        }

        /// <summary>
        /// Drawing and hit-testing both use this inflated rectangle, so the handles drawn and the
        /// handles hit stay in the same place.
        /// </summary>
        System.Drawing.RectangleF GetRect()
        {
            RectangleF rect = m_Ele.GetAbsoluteRect();
            rect.Inflate(Distance, Distance);
            return rect;
        }

        public void Draw(Graphics gr)
        {            
            var rcc = GetRect();
            var rect = BuildRects(rcc);

            using (Pen drawpen = new Pen(Color.Green, 0.1f ) { DashStyle = System.Drawing.Drawing2D.DashStyle.Solid })
            {
                gr.DrawRectangles(drawpen, new RectangleF[] { rcc });
            }
            gr.FillRectangles(Brushes.LightGreen, rect);
            using (Pen drawpen = new Pen(Color.Green, 0.1f))
            {
                gr.DrawRectangles(drawpen, rect);
            }
        }
        /// <summary>
        /// Page header gets one handle at bottom centre and page footer one at top centre, since
        /// only their height can change from that edge; Body gets bottom centre and right centre;
        /// every other element gets eight, clockwise from the top-left corner.
        /// </summary>
        private RectangleF[] BuildRects(RectangleF rect)
        {
            var handle = new RectangleF(0, 0, HandleSize, HandleSize);

            var center = rect.Center();
            if (this.Element is PageHeader)                
                return  new RectangleF[] { handle.CenterOn(new PointF( center.X, rect.Bottom )) };                
            if (this.Element is PageFooter)                
                return new RectangleF[] { handle.CenterOn(new PointF(center.X, rect.Top)) };                
            if (this.Element is Body)                
                return new RectangleF[] { handle.CenterOn(new PointF(center.X, rect.Bottom)), handle.CenterOn(new PointF( rect.Right, center.Y )) };                
            return new RectangleF[] { handle.CenterOn( rect.TopLeft() ),
                                            handle.CenterOn(new PointF( center.X, rect.Top )),
                                            handle.CenterOn(rect.TopRight()),
                                            handle.CenterOn(new PointF( rect.Right, center.Y )),
                                            handle.CenterOn(rect.BottomRight()),
                                            handle.CenterOn(new PointF( center.X, rect.Bottom )),
                                            handle.CenterOn(rect.BottomLeft()),
                                            handle.CenterOn( new PointF( rect.Left, center.Y)) };            
        }

        /// <summary>
        /// Uses a 2.5 tolerance, wider than the 1.0 of HandleSize/2 used by move and down, so
        /// hovering registers slightly before a handle becomes active.
        /// </summary>
        public bool OnMouseHover(PointF loc)
        {
            // include rand pixel into test
            var erg = RectangleFEx.PositionAt(GetRect(), loc, 2.5f);
            return erg != RectangleFEx.PositionAtEnum.Outside;
        }

        /// <summary>
        /// Returns true only when a cursor was set for the position; inside or outside positions,
        /// and for header or footer any edge other than their movable one, leave the cursor alone
        /// and return false.
        /// </summary>
        private bool SetCursor(RectangleFEx.PositionAtEnum erg)
        {
            if (this.Element is PageHeader)
            {
                if (erg == RectangleFEx.PositionAtEnum.Bottom ||
                    erg == RectangleFEx.PositionAtEnum.CenterBottom)
                {
                    Cursor.Current = Cursors.SizeNS;
                    return true;
                }
            }
            else if (this.Element is PageFooter)
            {
                if (erg == RectangleFEx.PositionAtEnum.Top ||
                   erg == RectangleFEx.PositionAtEnum.CenterTop)
                {
                    Cursor.Current = Cursors.SizeNS;
                    return true;
                }
            }
            else
            {                
                switch (erg)
                {
                    case RectangleFEx.PositionAtEnum.TopLeft:
                    case RectangleFEx.PositionAtEnum.BottomRight:
                        Cursor.Current = Cursors.SizeNWSE;
                        return true;
                    case RectangleFEx.PositionAtEnum.BottomLeft:
                    case RectangleFEx.PositionAtEnum.TopRight:
                        Cursor.Current = Cursors.SizeNESW;
                        return true;
                    case RectangleFEx.PositionAtEnum.CenterTop:
                    case RectangleFEx.PositionAtEnum.CenterBottom:
                        Cursor.Current = Cursors.SizeNS;
                        return true;
                    case RectangleFEx.PositionAtEnum.CenterLeft:
                    case RectangleFEx.PositionAtEnum.CenterRight:
                        Cursor.Current = Cursors.SizeWE;
                        return true;                    
                    // Plain edge positions away from a handle show the move cursor; Drag treats
                    // exactly these values as moving the whole element.
                    case RectangleFEx.PositionAtEnum.Left:
                    case RectangleFEx.PositionAtEnum.Top:
                    case RectangleFEx.PositionAtEnum.Right:
                    case RectangleFEx.PositionAtEnum.Bottom:
                        Cursor.Current = Cursors.SizeAll;
                        return true;
                }
            }
            return false;
        }
        public bool OnMouseMove(PointF loc, MouseEventArgs e)
        {
            var erg = RectangleFEx.PositionAt(GetRect(), loc, HandleSize/2 );
            return SetCursor(erg );
        }

        public bool OnMouseDown(PointF loc, MouseEventArgs e)
        {
            var erg = RectangleFEx.PositionAt(GetRect(), loc, HandleSize/2);
            // A drag starts only for positions that carry a bit of CustomMask; otherwise false is
            // returned so the event is not consumed.
            if (erg != RectangleFEx.PositionAtEnum.Outside && (erg & RectangleFEx.PositionAtEnum.CustomMask ) > 0 )
            {
                m_Parent.StartDraggerei(this, loc, erg );
                return true;
            }
            return false;
        }

        public bool OnMouseUp(PointF loc, MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Baseline for a drag: a copy of the element and its absolute rectangle, both taken in
        /// StartDrag.
        /// </summary>
        ReportElement m_SaveEle;
        RectangleF m_DraggerRect;

        public void StartDrag(RectangleFEx.PositionAtEnum pos)
        {
            m_SaveEle = (ReportElement)m_Ele.Clone();
            m_DraggerRect = m_Ele.GetAbsoluteRect();            
        }


        /// <summary>
        /// The move is applied to the saved geometry, not to the result of the previous call. The
        /// method returns the move actually used, after snapping when isrefele is set. In every
        /// CheckSnap call the flag is true for an x coordinate and false for a y coordinate.
        /// </summary>
        public SizeF Drag(SizeF move, RectangleFEx.PositionAtEnum pos, bool isrefele )
        {
            var x = m_SaveEle.GetRect();
            if( this.Element is PageHeader)
            {
                // Page header: only a drag of its bottom edge changes Height, e.g. saved height 20
                // with a move of +5 gives 25, while a move of -30 is clamped to 0.02.
                if( (pos & RectangleFEx.PositionAtEnum.Bottom) == RectangleFEx.PositionAtEnum.Bottom)
                {
                    m_Ele.SetProperty<RDLSize>("Height", (float)CheckNeg(x.Height + move.Height) );
                }
                
            }
            else if( this.Element is PageFooter)
            {
                // Page footer: its top edge moves, so a downward move shrinks it, e.g. 15 with +3
                // gives 12.
                if( (pos & RectangleFEx.PositionAtEnum.Top) == RectangleFEx.PositionAtEnum.Top)
                {
                    m_Ele.SetProperty<RDLSize>("Height", (float)CheckNeg(x.Height - move.Height));
                }
                
            }
            else if( this.Element is Tablix)
            {
                var tablix = (Tablix)this.Element;
                // An exact plain edge value means a move, so Left and Top shift together and the
                // snap tests the top-left corner.
                if (pos == RectangleFEx.PositionAtEnum.Left || pos == RectangleFEx.PositionAtEnum.Right || pos == RectangleFEx.PositionAtEnum.Top || pos == RectangleFEx.PositionAtEnum.Bottom )
                {
                    if( isrefele)
                        move = m_Parent.CheckSnap(m_DraggerRect.TopLeft(), move, true);

                    tablix.Left = (float)CheckNeg(x.Left + move.Width);
                    tablix.Top = (float)CheckNeg(x.Top + move.Height);
                }
                else {
                    // Left edge: Left grows by the x move and Width shrinks by it, keeping the
                    // right edge fixed, e.g. Left 10, Width 50, move +4 gives Left 14, Width 46.
                    // Positions that include several edge flags run each matching block in turn.
                    if ((pos & RectangleFEx.PositionAtEnum.Left) == RectangleFEx.PositionAtEnum.Left)
                    {
                        if (isrefele)
                            move = m_Parent.CheckSnap(m_DraggerRect.X, move, true);

                        tablix.Left = (float)CheckNeg(x.Left + move.Width);
                        tablix.SetWidth( CheckNeg(x.Width - move.Width));
                    }
                    if ((pos & RectangleFEx.PositionAtEnum.Right) == RectangleFEx.PositionAtEnum.Right)
                    {
                        if (isrefele)
                            move = m_Parent.CheckSnap(m_DraggerRect.Right, move, true);

                        tablix.SetWidth(CheckNeg(x.Width + move.Width));
                    }
                    if ((pos & RectangleFEx.PositionAtEnum.Top) == RectangleFEx.PositionAtEnum.Top)
                    {
                        if (isrefele)
                            move = m_Parent.CheckSnap(m_DraggerRect.Top, move, false);

                        // Top edge works like the left one on the vertical axis: Top moves and
                        // Height shrinks by the same amount.
                        tablix.Top = (float)CheckNeg(x.Top + move.Height);
                        tablix.SetHeight(CheckNeg(x.Height - move.Height));

                    }
                    if ((pos & RectangleFEx.PositionAtEnum.Bottom) == RectangleFEx.PositionAtEnum.Bottom)
                    {
                        if (isrefele)
                            move = m_Parent.CheckSnap(m_DraggerRect.Bottom, move, false);

                        tablix.SetHeight(CheckNeg(x.Height + move.Height));
                    }
                }
            }
            else
            {
                // An image in AutoSize mode is switched to Fit before its size is changed.
                if( this.Element is Model.Image && (this.Element as Model.Image).Sizing == Model.Image.SizingEnum.AutoSize )                
                    (this.Element as Model.Image).Sizing = Model.Image.SizingEnum.Fit;

                if (pos == RectangleFEx.PositionAtEnum.Left || pos == RectangleFEx.PositionAtEnum.Right || pos == RectangleFEx.PositionAtEnum.Top || pos == RectangleFEx.PositionAtEnum.Bottom)
                {
                    if (isrefele)
                        move = m_Parent.CheckSnap(m_DraggerRect.TopLeft(), move, true);

                    // Non-Tablix elements are changed through SetProperty, whereas the Tablix
                    // branch uses the Tablix's own Left, Top, SetWidth and SetHeight.
                    m_Ele.SetProperty<RDLSize>("Left", (float)CheckNeg(x.Left + move.Width));
                    m_Ele.SetProperty<RDLSize>("Top", (float)CheckNeg(x.Top + move.Height) ) ;
                }
                else
                {
                    if ((pos & RectangleFEx.PositionAtEnum.Left) == RectangleFEx.PositionAtEnum.Left)
                    {
                        if (isrefele)
                            move = m_Parent.CheckSnap(m_DraggerRect.X, move, true);

                        m_Ele.SetProperty<RDLSize>("Left", (float)CheckNeg(x.Left + move.Width));
                        m_Ele.SetProperty<RDLSize>("Width", (float)CheckNeg(x.Width - move.Width));
                    }
                    if ((pos & RectangleFEx.PositionAtEnum.Right) == RectangleFEx.PositionAtEnum.Right)
                    {
                        if (isrefele)
                            move = m_Parent.CheckSnap(m_DraggerRect.Right, move, true);

                        m_Ele.SetProperty<RDLSize>("Width", (float)CheckNeg(x.Width + move.Width));
                    }
                    if ((pos & RectangleFEx.PositionAtEnum.Top) == RectangleFEx.PositionAtEnum.Top)
                    {
                        if (isrefele)
                            move = m_Parent.CheckSnap(m_DraggerRect.Top, move, false);

                        m_Ele.SetProperty<RDLSize>("Top", (float)CheckNeg(x.Top + move.Height));
                        m_Ele.SetProperty<RDLSize>("Height", (float)CheckNeg(x.Height - move.Height));

                    }
                    if ((pos & RectangleFEx.PositionAtEnum.Bottom) == RectangleFEx.PositionAtEnum.Bottom)
                    {
                        if (isrefele)
                            move = m_Parent.CheckSnap(m_DraggerRect.Bottom, move, false);

                        m_Ele.SetProperty<RDLSize>("Height", (float)CheckNeg(x.Height + move.Height));
                    }
                }
            }

            // Only the reference element refreshes the cursor for the drag position.
            if (isrefele)
                SetCursor(pos);

            return move;
        }

        /// <summary>
        /// Only the snapshot is cleared; the element keeps whatever the last Drag set.
        /// </summary>
        public void EndDrag(bool accept)
        {            
            m_SaveEle = null;
            m_DraggerRect = System.Drawing.Rectangle.Empty;
        }

        /// <summary>
        /// Clamps any position or size to at least 0.02, so a negative result such as -3 becomes
        /// 0.02 and never reaches zero.
        /// </summary>
        private float CheckNeg(float f)
        {
            return FloatEx.Max(f, 0.02f );
        }

                                                            
        /// <summary>
        /// Copies a property from the live element into the snapshot only when the two values
        /// differ.
        /// </summary>
        private void SetnewRect(string property)
        {
            if (m_Ele.GetProperty<RDLSize>(property).Equals(m_SaveEle.GetProperty<RDLSize>(property)))
                return;
            m_SaveEle.SetProperty<RDLSize>(property, m_Ele.GetProperty<RDLSize>(property));
        }
    }


    /// <summary>
    /// Draws only an outline, inflated by Inflate on each side, using the configurable colour,
    /// width and dash style. Defaults are width 0.1, Inflate 0 and the first DashStyle value,
    /// Solid.
    /// </summary>
    internal class ReportItemAdornerFrame : IReportItemAdorner
    {
        ReportElement m_Ele;

        public ReportElement Element { get { return m_Ele; } }
        internal float Inflate { get; set; }
        internal System.Drawing.Drawing2D.DashStyle DashStyle { get; set; }
        internal Color Color { get; set; }
        internal float Width { get; set; }

        internal ReportItemAdornerFrame(ReportElement ele)
        {
            m_Ele = ele;
            Width = 0.1f;
            Color = Color.FromArgb(20, 154, 154);
        }
        public void Close()
        {
        }
        private System.Drawing.RectangleF GetRect()
        {
            RectangleF rect = m_Ele.GetAbsoluteRect();
            rect.Inflate(Inflate, Inflate);
            return rect;
        }

        public void Draw(Graphics gr)
        {
            var rcc = GetRect();
            using (Pen drawpen = new Pen( Color, Width) { DashStyle = DashStyle } )
            {
                gr.DrawRectangles(drawpen, new RectangleF[] { rcc });
            }
        }

        /// <summary>
        /// Every mouse handler returns false, so this adorner never consumes input and events pass
        /// on to others.
        /// </summary>
        public bool OnMouseHover(PointF loc)
        {
            return false;
        }

        public bool OnMouseMove(PointF loc, MouseEventArgs e)
        {
            return false;
        }

        public bool OnMouseDown(PointF loc, MouseEventArgs e)
        {
            return false;
        }
        public bool OnMouseUp(PointF loc, MouseEventArgs e)
        {
            return false;
        }
    }


}
