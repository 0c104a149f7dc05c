/*
 * Turns mouse and drag-and-drop input on the report design surface into edits. It handles
 * rubber-band selection inside the body, page header or page footer, and dragging page margins and
 * header or footer heights from the rulers. It also places a pending InsertReportItem on release
 * and accepts dropped rows, fields, text runs, textboxes and datasets. The handlers share state:
 * m_bCapture, m_MousedownPos, m_SelectionSpanning, the clip and previous-frame rectangles, and
 * mPositionAtRulerEnum. OnMouseMove only starts a band or a ruler drag while m_bCapture is set,
 * and OnMouseUp clears it. The ToWorld/ToDevice helpers convert between control pixels and report
 * world coordinates through the transform that SetupGraphics puts on a Graphics.
 */
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Rectangle = System.Drawing.Rectangle;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    public partial class DesignView : PaintableControl, IDesignView
    {
        /// <summary>
        /// Runs in a fixed order. It sets the cursor for a pending insert and redraws the move
        /// feedback. Then exactly one of these happens: an active rubber band is extended, the
        /// adorner drawer consumes the move, or a ruler drag or ruler hover is handled. The early
        /// return while spanning also skips CheckHoverElement at the end.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                System.Drawing.Point pntScreen = MousePos;
                // Stores the world position before the base handler runs, so MouseMove subscribers
                // already see the current pointer position.
                m_CurrentMousPos = ToWorld(null, pntScreen);
                base.OnMouseMove(e);
                PointF mousePoint = ToWorld(null, pntScreen);
                if (InsertReportItem != null)
                {
                    // Cross is shown only when the topmost element under the pointer can hold
                    // report items. Otherwise No is shown, but only while the left button is up;
                    // during a left drag the cursor stays unchanged.
                    if (m_Drawer.FindElement(mousePoint).FirstOrDefault() is ReportElement elem && elem.hasReportItems )
                    {
                        this.Cursor = Cursors.Cross;
                    }
                    else
                    {
                        if (e.Button != MouseButtons.Left)
                        {
                            this.Cursor = Cursors.No;
                        }
                    }
                }

                DrawMouseMove();

                if (m_SelectionSpanning)
                {
                    // The frame is redrawn only while the pointer stays inside the section where
                    // the drag began. Moves outside it leave the last frame on screen, which keeps
                    // the band within that section.
                    if (this.m_DrawReversibleRectClipRect.Contains(e.Location))
                        DrawReversibleRect(this.m_MousedownPos, e.Location);
                    return;
                }
                else
                {

                    // The adorner drawer gets the move first. A true result means it used the move
                    // (for example to move or resize an item), so only a repaint is needed.
                    if (!m_ItemAdornerDrawer.OnMouseMove(mousePoint, e))
                    {
                        mousePoint = (PointF)ScrollPosition;
                        // The world position of the scroll origin, with InternalPadding as its
                        // size, covers the ruler margin. In device pixels, its height gives the
                        // top ruler strip (hscrollRect, full client width) and its width gives the
                        // left ruler strip (vscrollRect, full client height).
                        mousePoint = ToWorld(null, this.ScrollPosition);
                        RectangleF headerFooterScroll = new RectangleF(mousePoint, new SizeF(InternalPadding.Left, InternalPadding.Top));
                        Rectangle headerFooterScreen = ToDevice(null, headerFooterScroll);
                        Rectangle hscrollRect = new Rectangle(0, 0, this.ClientSize.Width, headerFooterScreen.Height);
                        Rectangle vscrollRect = new Rectangle(0, 0, headerFooterScreen.Width, this.ClientSize.Height);
                        if (e.Button == MouseButtons.Left)
                        {
                            if (this.mPositionAtRulerEnum != PositionAtRulerEnum.nix)
                            {
                                this.SetSizesFromRuler(this.mPositionAtRulerEnum, mousePoint);
                            }
                            else if (this.m_bCapture)
                            {
                                // A band starts only after the pointer has moved more than 3
                                // pixels on either axis. For example, from a press at (100,100), a
                                // move to (102,103) does nothing, but a move to (104,100) starts
                                // the band.
                                if ((Math.Abs(m_MousedownPos.X - e.Location.X) > 3) || Math.Abs(m_MousedownPos.Y - e.Location.Y) > 3)
                                {
                                    Rectangle r = new Rectangle();
                                    // Looks for the section that contains the press point: body
                                    // first, then page footer, then page header. A section that
                                    // does not contain the point resets r to empty, so the next
                                    // candidate gets checked.
                                    if (this.m_Drawer.Report.Body != null)
                                    {
                                        r = ToDevice(null, this.m_Drawer.Report.Page.GetBodyRect());
                                        if (!r.Contains(m_MousedownPos))
                                            r = new Rectangle();
                                    }
                                    if (this.m_Drawer.Report.Page.PageFooter != null && r.IsEmpty)
                                    {
                                        r = ToDevice(null, ((ReportElement)this.m_Drawer.Report.Page.PageFooter).GetAbsoluteRect());
                                        if (!r.Contains(m_MousedownPos))
                                            r = new Rectangle();
                                    }
                                    if (this.m_Drawer.Report.Page.PageHeader != null && r.IsEmpty)
                                    {
                                        r = ToDevice(null, ((ReportElement)this.m_Drawer.Report.Page.PageHeader).GetAbsoluteRect());
                                        if (!r.Contains(m_MousedownPos))
                                            r = new Rectangle();
                                    }
                                    // The clip rectangle is stored even when empty. An empty r
                                    // means the press was outside every section and no band is
                                    // started.
                                    this.m_DrawReversibleRectClipRect = r;
                                    if (!r.IsEmpty)
                                    {
                                        DrawReversibleRect(this.m_MousedownPos, e.Location);
                                        m_SelectionSpanning = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With the left button up, the ruler state is reset and probed again
                            // only while no insert is pending and the pointer is over a ruler
                            // strip. OnRulerMouseMove reports which edge is under the pointer; nix
                            // removes the size tool strip and restores the default cursor.
                            this.mPositionAtRulerEnum = PositionAtRulerEnum.nix;
                            if (InsertReportItem == null && (vscrollRect.Contains(e.Location) || hscrollRect.Contains(e.Location)))
                            {
                                this.mPositionAtRulerEnum = this.OnRulerMouseMove(pntScreen.X, pntScreen.Y);
                                if (this.mPositionAtRulerEnum == PositionAtRulerEnum.nix)
                                {
                                    if (this.m_ToolStrip != null)
                                        this.DestroyToolsStrip();
                                    this.Cursor = Cursors.Default;
                                }
                            }
                            else
                            {
                                if (this.m_ToolStrip != null)
                                    DestroyToolsStrip();
                            }
                        }
                    }
                    else
                    {
                        this.Invalidate();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and not rethrown, so a failure while handling a move does
                // not leave the designer's input handling broken.
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
            }
            CheckHoverElement();

        }

        /// <summary>
        /// Draws crosshair markers on both rulers with reversible (XOR) lines. Drawing the new
        /// position and then the old one shows the new marker and erases the previous one. The last
        /// position is kept for the next call.
        /// </summary>
        void DrawReversible()
        {
            Point globRnd = MousePos;
            DrawReversibleV(globRnd, m_ReversiblePoint);
            DrawReversibleH(globRnd, m_ReversiblePoint);

            m_ReversiblePoint = globRnd;
        }

        /// <summary>
        /// Draws a short horizontal tick from x 1 to 21 on the left ruler at the pointer's Y. When
        /// Y has not changed, the marker is already in place and nothing is drawn.
        /// </summary>
        private void DrawReversibleV(Point pnt, Point old)
        {
            if (pnt.Y == old.Y)
                return;
            DrawReversibleLine(new System.Drawing.Point(1, pnt.Y),
                new System.Drawing.Point(21, pnt.Y));

            DrawReversibleLine(new System.Drawing.Point(1, old.Y),
                new System.Drawing.Point(21, old.Y));
        }

        /// <summary>
        /// Does the same as the vertical marker, but on the top ruler: a short vertical tick from y
        /// 1 to 21 at the pointer's X, skipped when X is unchanged.
        /// </summary>
        private void DrawReversibleH(Point pnt, Point old)
        {
            if (pnt.X == old.X)
                return;
            DrawReversibleLine(new System.Drawing.Point(pnt.X, 1),
                new System.Drawing.Point(pnt.X, 21));

            DrawReversibleLine(new System.Drawing.Point(old.X, 1),
                new System.Drawing.Point(old.X, 21));
        }

        private void DrawReversibleLine(System.Drawing.Point pnt1, System.Drawing.Point pnt2)
        {
            // The bounds are the client rectangle moved by (1,1) and then by the padding, keeping
            // their size. Both ends are shifted by the scroll offset. If either end falls outside
            // these bounds the line is not drawn at all, and that applies to the erase pass too.
            var rec = ClientRectangle;
            rec.Offset(new Point(1, 1));
            pnt1 += new System.Drawing.Size(ScrollPosition);
            pnt2 += new System.Drawing.Size(ScrollPosition);
            rec.X += Padding.Left;
            rec.Y += Padding.Top;
            if (!rec.Contains(pnt1) || !rec.Contains(pnt2))
                return;

            // ControlPaint works in screen coordinates, so the client points are converted first.
            // Drawing the same reversible line twice restores the original pixels.
            ControlPaint.DrawReversibleLine(PointToScreen(pnt1), PointToScreen(pnt2), System.Drawing.Color.Green);

        }

        /// <summary>
        /// Normalizes the two corners so that any drag direction gives a positive size. For
        /// example, a press at (50,80) and a pointer at (20,30) give left 20, top 30, width 30,
        /// height 50. The new frame is drawn, and then the previous frame is drawn again to erase
        /// it; an empty previous rectangle makes that second draw do nothing.
        /// </summary>
        private void DrawReversibleRect(Point mouseDownPoint, Point mousePoint)
        {
            System.Drawing.Point screenDownPoint = PointToScreen(mouseDownPoint);
            System.Drawing.Point screenPoint = PointToScreen(mousePoint);
            int top = Math.Min(screenDownPoint.Y, screenPoint.Y);
            int left = Math.Min(screenDownPoint.X, screenPoint.X);
            int bottom = Math.Max(screenDownPoint.Y, screenPoint.Y);
            int right = Math.Max(screenDownPoint.X, screenPoint.X);
            var rect = new Rectangle(left, top, right - left, bottom - top);
            ControlPaint.DrawReversibleFrame(rect, System.Drawing.Color.White,
                FrameStyle.Dashed);
            ControlPaint.DrawReversibleFrame(m_DrawReversibleRectPrevRect, System.Drawing.Color.White,
                FrameStyle.Dashed);
            m_DrawReversibleRectPrevRect = rect;
        }


        /// <summary>
        /// Snap lines are cleared on every release. Everything else runs only for a captured press.
        /// The finally block resets the cursor and pending insert, lowers the undo manager's
        /// CollectMode by one, runs the idle update and repaints, even after an early return.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            ClearSnapLines();
            if (!m_bCapture)
                return;
            try
            {
                m_bCapture = false;

                base.OnMouseUp(e);

                PointF mousePoint = ToWorld(null, MousePos);
                // A pending insert is placed at the release point. Any rubber band is discarded
                // without changing the selection.
                if (InsertReportItem != null)
                {
                    InsertReportItemInto(mousePoint);
                    this.Cursor = Cursors.Default;

                    InsertReportItem = null;
                    StopSelectionSpanning();
                    return;
                }
                else
                {
                    // Without a pending insert, a band in progress is accepted, and the elements
                    // inside it become the selection.
                    this.StopSelectionSpanning(true);
                }

                if (m_ItemAdornerDrawer.OnMouseUp(mousePoint, e))
                    return;

                m_DrawReversibleRectPrevRect = new Rectangle();

                PositionAtRulerEnum erg;
                // The ruler edge is probed at the press position, not the release position. A drag
                // that began on a ruler therefore applies its final size at the release point even
                // if the pointer has left the ruler.
                erg = this.OnRulerMouseMove(this.m_MousedownPos.X, this.m_MousedownPos.Y);

                if (erg != PositionAtRulerEnum.nix)
                    this.SetSizesFromRuler(erg, mousePoint);
            }
            catch (Exception ex)
            {
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                InsertReportItem = null;
                m_UndoManager.CollectMode--;
                this.Application_Idle(null, EventArgs.Empty);
                this.Invalidate();
            }
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            InsertReportItem = null;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Aborts whatever pointer operation is in progress. For a captured press, it simulates a
        /// release with no button at int.MinValue coordinates. It then pops the most recent undo
        /// buffer entry and runs it through ExecuteUndoRedo, and clears the selection and ruler
        /// state. Without a capture, only a focused adorner causes the selection to be cleared.
        /// </summary>
        void CancelMouseOps()
        {
            m_ItemAdornerDrawer.CancelMouseOps();
            if (m_bCapture)
            {
                OnMouseUp(new MouseEventArgs(MouseButtons.None, 0, int.MinValue, int.MinValue, 0));
                IEnumerable<UndoManager.UndoRedoBufferElement> obj = m_UndoManager.Pop();
                m_UndoManager.ExecuteUndoRedo(obj, false, false);
                SelectedReportElements = null;
                this.Cursor = Cursors.Default;
                mPositionAtRulerEnum = PositionAtRulerEnum.nix;
            }
            else if (FocusedAdorner != null)
            {
                SelectedReportElements = null;
            }
            InsertReportItem = null;
            StopSelectionSpanning();
        }

        /// <summary>
        /// Each case builds the world rectangle of the margin or section being dragged. The new
        /// size is the distance from that rectangle's fixed edge to loc, clamped at 0, and stored
        /// as an RDLSize in points. The tool strip text uses the rectangle built before the
        /// assignment, so it shows the size as it was when the call began.
        /// </summary>
        private void SetSizesFromRuler(PositionAtRulerEnum erg, PointF loc)
        {
            RectangleF newsize;
            float rand;
            switch (erg)
            {
                case PositionAtRulerEnum.Top:
                    newsize = new RectangleF(-InternalPadding.Left,
                        0, 6, this.m_Drawer.Report.Page.TopMargin);
                    Cursor.Current = Cursors.SizeNS;
                    // The top margin grows from the page top at 0. With loc.Y = 40 it becomes
                    // 40pt, and with loc.Y = -5 it is clamped to 0.
                    rand = loc.Y - newsize.Top;
                    if (rand < 0) rand = 0;
                    m_Drawer.Report.Page.TopMargin = new RDLSize(rand, RDLSize.UnitType.point);
                    UpdateToolStrip("Rand (oben): " + Math.Round(newsize.Height, 2), new System.Drawing.Point(Convert.ToInt32(loc.X + 2), Convert.ToInt32(loc.Y + 2)));
                    break;
                case PositionAtRulerEnum.Bottom:
                    newsize = new RectangleF(-InternalPadding.Left,
                        this.m_Drawer.Report.Page.PageHeight - this.m_Drawer.Report.Page.BottomMargin,
                        6, this.m_Drawer.Report.Page.BottomMargin);
                    Cursor.Current = Cursors.SizeNS;
                    // The bottom margin is measured up from the page bottom. With PageHeight 842
                    // and BottomMargin 30, the rectangle ends at 842, so loc.Y = 800 gives a 42pt
                    // margin.
                    rand = newsize.Bottom - loc.Y;
                    if (rand < 0) rand = 0;
                    m_Drawer.Report.Page.BottomMargin = new RDLSize(rand, RDLSize.UnitType.point);
                    UpdateToolStrip("Rand (unten): " + Math.Round(newsize.Height, 2), new System.Drawing.Point(Convert.ToInt32(loc.X + 2), Convert.ToInt32(loc.Y + 2)));
                    break;
                case PositionAtRulerEnum.Left:
                    newsize = new RectangleF(0,
                        -InternalPadding.Top,
                        this.m_Drawer.Report.Page.LeftMargin,
                        6);
                    Cursor.Current = Cursors.SizeWE;
                    // The left margin is measured from the page's left edge at X 0.
                    rand = loc.X - newsize.X;
                    if (rand < 0) rand = 0;
                    m_Drawer.Report.Page.LeftMargin = new RDLSize(rand, RDLSize.UnitType.point);
                    UpdateToolStrip("Rand (links): " + Math.Round(newsize.Width, 2), new System.Drawing.Point(Convert.ToInt32(loc.X + 2), Convert.ToInt32(loc.Y + 2)));
                    break;
                case PositionAtRulerEnum.Right:
                    RectangleF temp = new RectangleF(this.m_Drawer.Report.Page.PageWidth - this.m_Drawer.Report.Page.RightMargin,
                        -InternalPadding.Top,
                        this.m_Drawer.Report.Page.RightMargin, 6);
                    // The right margin is measured back from the page's right edge at PageWidth.
                    rand = temp.Right - loc.X;
                    Cursor.Current = Cursors.SizeWE;
                    if (rand < 0) rand = 0;
                    m_Drawer.Report.Page.RightMargin = new RDLSize(rand, RDLSize.UnitType.point);
                    UpdateToolStrip("Rand (rechts): " + Math.Round(temp.Width, 2), new System.Drawing.Point(Convert.ToInt32(loc.X + 2), Convert.ToInt32(loc.Y + 2)));
                    break;
                case PositionAtRulerEnum.Header:
                    RectangleF header = new RectangleF(-InternalPadding.Left,
                        this.m_Drawer.Report.Page.TopMargin,
                        6, (float)this.m_Drawer.Report.Page.PageHeader.Height);
                    Cursor.Current = Cursors.SizeNS;
                    // The header height is measured from its top, which sits at TopMargin. For
                    // example, TopMargin 20 and loc.Y 70 give a 50pt header.
                    rand = loc.Y - header.Top;
                    if (rand < 0) rand = 0;
                    this.m_Drawer.Report.Page.GetPageHeader().Height = new RDLSize(rand, RDLSize.UnitType.point);
                    UpdateToolStrip("Kopfhöhe: " + Math.Round(header.Height, 2), new System.Drawing.Point(Convert.ToInt32(loc.X + 2), Convert.ToInt32(loc.Y + 2)));
                    break;
                case PositionAtRulerEnum.Footer:
                    RectangleF footer = new RectangleF(-InternalPadding.Left,
                        this.m_Drawer.Report.Page.PageHeight - this.m_Drawer.Report.Page.BottomMargin - this.m_Drawer.Report.Page.PageFooter.Height,
                        6, this.m_Drawer.Report.Page.PageFooter.Height);
                    Cursor.Current = Cursors.SizeNS;
                    // The footer height is measured up from its bottom, which sits at PageHeight
                    // minus BottomMargin.
                    rand = footer.Bottom - loc.Y;
                    if (rand < 0) rand = 0;
                    this.m_Drawer.Report.Page.GetPageFooter().Height = new RDLSize(rand, RDLSize.UnitType.point);
                    UpdateToolStrip("Fußhöhe: " + Math.Round(footer.Height, 2), new System.Drawing.Point(Convert.ToInt32(loc.X + 2), Convert.ToInt32(loc.Y + 2)));
                    break;
            }
        }

        /// <summary>
        /// Ends a rubber band and optionally selects what it covers. The last frame is saved and
        /// then erased: drawing a zero-size frame at the press point also XORs the previous frame
        /// away. With accept set, the saved screen rectangle is converted to client and then world
        /// coordinates. The distinct elements found there become the selection, except PageSection
        /// objects.
        /// </summary>
        private void StopSelectionSpanning(bool accept = false)
        {
            if (m_SelectionSpanning)
            {
                m_SelectionSpanning = false;
                Rectangle client = m_DrawReversibleRectPrevRect;
                DrawReversibleRect(m_MousedownPos, m_MousedownPos);
                m_DrawReversibleRectPrevRect = new Rectangle();
                if (accept)
                {
                    client = base.RectangleToClient(client);
                    RectangleF areaToSelect = this.ToWorld(null, client);
                     ReportElement[] elems = m_ItemAdornerDrawer.GetElements(areaToSelect).Distinct().Where(ele => !(ele is PageSection)).ToArray();
                    SelectedReportElements = elems;
                }
            }
            
        }


        /// <summary>
        /// Clearing the capture here makes the release that follows a double click return early in
        /// OnMouseUp.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            this.m_bCapture = false;
            base.OnMouseDoubleClick(e);
            PointF mousePoint = ToWorld(null, e.Location);
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Converts the top-left and bottom-right corners and rebuilds the size from their
        /// difference. For example, if the world transform halved coordinates with no offset,
        /// device (10,10,20,20) would become world (5,5,10,10).
        /// </summary>
        internal RectangleF ToWorld(Graphics gr, Rectangle rc)
        {
            Point[] points = new Point[] { rc.Location, rc.Location + rc.Size };
            PointF[] points2 = ToDeviceWorld(gr, PointFEx.ConvertPoints(points).ToArray(), false);
            return new RectangleF(points2[0], new SizeF(points2[1] - new SizeF(points2[0])));
        }
        internal IEnumerable<RectangleF> ToWorld(Graphics gr, IEnumerable<Rectangle> rce)
        {
            return from rc in rce select this.ToWorld(gr, rc);
        }
        /// <summary>
        /// Converts both corners to device space. The location and the size are each rounded to
        /// whole pixels.
        /// </summary>
        internal Rectangle ToDevice(Graphics gr, RectangleF rc)
        {
            PointF[] points = new PointF[] { rc.Location, rc.Location + rc.Size };
            PointF[] points2 = ToDeviceWorld(gr, points, true);
            return new Rectangle(Point.Round(points2[0]), Size.Round(new SizeF(points2[1] - new SizeF(points2[0]))));
        }
        /// <summary>
        /// The one-element array is transformed in place, so its first entry holds the world point
        /// afterwards.
        /// </summary>
        internal PointF ToWorld(Graphics gr, Point pnt)
        {
            PointF[] tmpPoints = { pnt };
            ToDeviceWorld(gr, tmpPoints, false);
            return (tmpPoints[0]);
        }
        internal Point ToDevice(Graphics gr, PointF pnt)
        {
            return ToDevice(gr, new[] { pnt })[0];
        }
        /// <summary>
        /// Transforms the caller's array in place before converting it to integer points, so the
        /// PointF values passed in are changed.
        /// </summary>
        internal Point[] ToDevice(Graphics gr, PointF[] pnts)
        {
            ToDeviceWorld(gr, pnts, true);
            return PointFEx.ConvertPoints(pnts).ToArray();
        }
        /// <summary>
        /// With no Graphics given, a temporary one is created and set up by SetupGraphics so the
        /// transform matches painting, then disposed. TransformPoints rewrites the array in place,
        /// and the same array is returned.
        /// </summary>
        private PointF[] ToDeviceWorld(Graphics gr, PointF[] pnts, bool toDevice)
        {
            if (gr == null)
            {
                using (Graphics grr = CreateGraphics())
                {
                    SetupGraphics(grr);
                    return ToDeviceWorld(grr, pnts, toDevice);
                }
            }
            else
            {
                if (toDevice)
                    gr.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, pnts);
                else
                    gr.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.World, System.Drawing.Drawing2D.CoordinateSpace.Device, pnts);
                return pnts;
            }
        }
        /// <summary>
        /// The drop position arrives in screen coordinates and is converted to client and then
        /// world coordinates. The data goes through ModifyDataObject before insertion. Afterwards
        /// the drag highlight adorners are removed and the insert state is reset.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            System.Drawing.Point point = base.PointToClient(new System.Drawing.Point(e.X, e.Y));
            PointF relpoint = this.ToWorld(null, point); ;

            InsertDataObject(this.ModifyDataObject(e.Data), relpoint, false);
            m_ItemAdornerDrawer.RemoveAll(ReportItemAdornerDrawer.LayerNames.Highlightlayer);
            this.Invalidate();
            this.InsertReportItem = null;
            this.Cursor = Cursors.Default;

        }
        /// <summary>
        /// Effect starts as None and stays None if no element lies under the pointer. The TablixRow
        /// check stands alone, while the Field check heads an else-if chain. So data carrying both
        /// formats goes through both checks, and the later of them sets the final Effect and
        /// highlight.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            try
            {
                base.OnDragOver(e);
                e.Effect = DragDropEffects.None;
                string[] formatOfDataObject = e.Data.GetFormats(true);
                if (formatOfDataObject.Length > 0)
                {
                    System.Drawing.Point point = base.PointToClient(new System.Drawing.Point(e.X, e.Y));
                    PointF relpoint = this.ToWorld(null, point);
                    var elements= m_Drawer.FindElement(relpoint);
                    ReportElement elementAtTarget = elements.FirstOrDefault() as ReportElement;
                    if (elementAtTarget == null) return;
                    // Rows can only be dropped onto content inside a tablix cell. The owning
                    // tablix is selected, unless it is already the first selected element, and it
                    // is highlighted at the pointer.
                    if (formatOfDataObject.Contains(typeof(TablixRow).FullName) || formatOfDataObject.Contains(typeof(TablixRow[]).FullName))
                    {
                        CellContents cont = elementAtTarget.Parent as CellContents;
                        if (cont != null)
                        {
                            Tablix tablix = cont.GetTablix();
                            e.Effect = DragDropEffects.All;
                            if (SelectedReportElements.Count() > 0)
                            {
                                if (SelectedReportElements[0] != tablix)
                                {
                                    SelectedReportElements = null;
                                    SelectedReportElements = new[] { tablix };
                                }
                            }
                            else SelectedReportElements = new[] { tablix };

                            this.m_ItemAdornerDrawer.CreateHighlightAdorners(tablix, relpoint, true);
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    // Fields are also accepted only inside a tablix cell. They get the same
                    // selection as rows, but the highlight adorners are created with false instead
                    // of true.
                    if (formatOfDataObject.Contains(typeof(Field).FullName))
                    {
                        var data = e.Data.GetData(formatOfDataObject[0]);
                        CellContents cont = elementAtTarget.Parent as CellContents;
                        if (cont != null)
                        {
                            Tablix tablix = cont.GetTablix();
                            e.Effect = DragDropEffects.All;
                            if (SelectedReportElements.Count() > 0)
                            {
                                if (SelectedReportElements[0] != tablix)
                                {
                                    SelectedReportElements = null;
                                    SelectedReportElements = new[] { tablix };
                                }
                            }
                            else SelectedReportElements = new[] { tablix };
                            this.m_ItemAdornerDrawer.CreateHighlightAdorners(tablix, relpoint, false);
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    else if (formatOfDataObject.Contains(typeof(TextRun).FullName))
                    {
                        Textbox textbox = elementAtTarget as Textbox;
                        if (textbox != null)
                        {
                            SelectedReportElements = new[] { elementAtTarget };
                            e.Effect = DragDropEffects.Copy;
                        }
                        else if (elementAtTarget.hasReportItems)
                        {
                            SelectedReportElements = new[] { elementAtTarget };
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    else if (formatOfDataObject.Contains(typeof(Textbox).FullName))
                    {
                        Textbox textbox = elementAtTarget as Textbox;
                        if (textbox != null)
                        {
                            SelectedReportElements = new[] { elementAtTarget };
                            e.Effect = DragDropEffects.Copy;
                        }
                        else if (elementAtTarget.hasReportItems)
                        {
                            SelectedReportElements = new[] { elementAtTarget };
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    else if (formatOfDataObject.Contains(typeof(DataSet).FullName))
                    {
                        // A dataset is accepted only on elements that have no Page ancestor.
                        if (elementAtTarget.Ancestor<Page>() == null)
                        {
                            SelectedReportElements = new[] { elementAtTarget };
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    else if (!formatOfDataObject.Contains(typeof(TablixRow).FullName) && !formatOfDataObject.Contains(typeof(TablixRow[]).FullName))
                    {
                        if (elementAtTarget.hasReportItems)
                            SelectedReportElements = new[] { elementAtTarget };
                        e.Effect = DragDropEffects.Copy;
                    }
                    this.Invalidate();
                }

            }
            catch (Exception ex)
            {
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
            }
        }

        private static void NewMethod(IDataObject e)
        {
            e.SetData("geri", "geri");
        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            base.OnGiveFeedback(gfbevent);

        }

        /// <summary>
        /// Removes the highlight adorners that were created while dragging over the view.
        /// </summary>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            m_ItemAdornerDrawer.RemoveAll(ReportItemAdornerDrawer.LayerNames.Highlightlayer);
            this.Invalidate();
        }
    }

}
