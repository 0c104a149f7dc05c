/*
 * Provides the design-surface adorner for one tablix. It paints a selector strip above the
 * columns, one left of the rows and a corner square, and draws orange brackets beside grouped row
 * and column members. It also turns mouse input into selection, border dragging and a column
 * context menu. OnMouseDown stores the press position, the border under it (m_LastMouseLogical)
 * and the pressed strip cell (m_Highlight); OnMouseMove reads them while m_bCapture is set to
 * resize columns and rows, and OnMouseUp clears them. Incoming absolute positions are shifted by
 * the tablix's absolute top-left before being compared with widths and heights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Rectangle = System.Drawing.Rectangle;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    /// <summary>
    /// Geometry is recomputed from the tablix on every call, so only the mouse fields carry state
    /// from one call to the next.
    /// </summary>
    class ReportItemAdornerTablix : IReportItemAdorner
    {

        #region member
        private Tablix m_Tablix;

        /// <summary>
        /// Nearest DesignerControlView ancestor found by the constructor; null when the parent
        /// chain holds none, which the right-click code checks.
        /// </summary>
        private DesignerControlView m_ParentDesignerControlView;
        private DesignView m_Parent;
        /// <summary>
        /// Last pointer position relative to the tablix's top-left; PointF.Empty after mouse-up,
        /// which OnMouseMove reads as no previous position.
        /// </summary>
        private PointF m_lastPos;
        /// <summary>
        /// Set when a press lands on the tablix or its strips; OnMouseMove only resizes while it is
        /// true.
        /// </summary>
        private bool m_bCapture;
        /// <summary>
        /// Per axis, the GetLoc result at the press: -2 nothing, -1 selector strip, 0 left or top
        /// edge, k &gt; 0 the far border of column or row k-1. -3 is the reset value meaning no
        /// press.
        /// </summary>
        private Point m_LastMouseLogical = new Point(-3, -3);
        /// <summary>
        /// Index of the pressed column strip cell (X) and row strip cell (Y); -1 when that strip
        /// was missed, -2 on both when the corner square was hit.
        /// </summary>
        private Point m_Highlight = new Point(-3, -3);
        /// <summary>
        /// Thickness of the selector strips and of the hit zone outside the tablix, in the same
        /// units as the column widths it is added to.
        /// </summary>
        internal static float Distance = RDLSize.ToMM(RDLSize.UnitType.inch, 5 / 96f); // 5 pixels at 96 dpi
        #endregion

        public ReportElement Element { get { return m_Tablix; } }
        /// <summary>
        /// Copied once in the constructor, so later group changes in the tablix are not reflected
        /// here.
        /// </summary>
        public bool TablixhasGroups { get; set; }


        #region init
        internal ReportItemAdornerTablix(DesignView parent, Tablix ele)
        {
            m_Tablix = ele;
            m_Parent = parent;
            TablixhasGroups = m_Tablix.hasGroups;
            Control c = m_Parent;
            // Climbs parents until a DesignerControlView or the topmost control is reached; the
            // as-cast below then yields null if that top control is of another type.
            while (c.Parent != null && !(c is DesignerControlView))
            {
                c = c.Parent;
            }
            if (c != null)
            {
                m_ParentDesignerControlView = c as DesignerControlView;
            }
        }
        #endregion

        #region IReportItemAdorner memebers
        public void Close()
        {
        }
        #endregion

        private RectangleF GetRect()
        {
            var r = m_Tablix.GetAbsoluteRect();
            return r;
        }

        #region draw
        public void Draw(Graphics gr)
        {


            var rectInGroup = m_Tablix.GetAbsoluteRect();
            var rectInPage = GetRect();
            rectInGroup.Location -= new SizeF(rectInPage.Location);

            BuildRects(rectInGroup);
            using (SaveGraphics c = new SaveGraphics(gr))
            {
                // Everything drawn after this is relative to the tablix's top-left corner, which
                // is why DrawSelectors zeroes its rectangle's location.
                gr.TranslateTransform(rectInPage.Left, rectInPage.Top);
                DrawSelectors(gr);
                // Body row heights and column widths are the leaf sizes DrawGroups consumes in
                // order through bodycount.
                float[] heights = m_Tablix.GetBodyRowHeights().ToArray();
                float[] widths = m_Tablix.GetBodyColumnWidths().ToArray();
                var bodyloc = m_Tablix.GetBodyLocation();
                // For rows the bracket walk starts at the body's top with X at the tablix's left
                // edge; header sizes then push X further right at each nesting level.
                var loc = bodyloc;
                
                //wird für Rows nicht gebraucht
                loc.X = 0;
                int bodycount = 0;
                int groupcount = 0;
                DrawGroups(gr, true, m_Tablix.TablixRowHierarchy.TablixMembers, heights, ref loc, ref bodycount,ref groupcount);


                // Columns restart from the body location, this time starting at the top edge and
                // walking along X.
                loc = bodyloc;

                //wird für Columns nicht gebraucht
                loc.Y = 0;
                bodycount = 0;
                groupcount = 0;
                DrawGroups(gr, false, m_Tablix.TablixColumnHierarchy.TablixMembers, widths, ref loc, ref bodycount, ref groupcount);
            }

        }

        /// <summary>
        /// Walks the member tree depth first, advancing loc along the axis (Y for rows, X for
        /// columns) and bracketing each member that has a group. A null collection is a leaf: it
        /// adds the body size at bodycount and steps bodycount, so leaves must appear in body
        /// order. Example for rows: a grouped member at Y = 10 whose two leaf children have heights
        /// 5 and 7 ends at Y = 22, so its bracket runs from Y 10 to 22 at its own X and the next
        /// sibling starts at 22.
        /// </summary>
        private void DrawGroups(Graphics gr, bool row, TablixMembers tablixmembers, float[] bodyheightsorwidth, ref PointF loc, ref int bodycount, ref int groupcount)
        {
            if (tablixmembers == null)
            {
                if (row)
                {
                    loc.Y += bodyheightsorwidth[bodycount];
                }
                else
                {
                    loc.X += bodyheightsorwidth[bodycount];
                }
                bodycount++;
                return;
            }
            foreach (var tm in tablixmembers)
            {
                var g = tm.Group;
                if (g != null)
                    groupcount++;
                var th = tm.TablixHeader;
                var groupsize = new RDLSize();

                // loc2 is shifted across the axis by this member's header size so nested groups
                // draw their brackets further in.
                var loc2 = loc;
                if (th != null)
                {
                    groupsize = th.Size;
                    if (row)
                        loc2.X += groupsize.ToMM();
                    else
                        loc2.Y += groupsize.ToMM();

                }
                DrawGroups(gr, row, tm.TablixMembers, bodyheightsorwidth, ref loc2, ref bodycount, ref groupcount);
                // loc3 keeps this member's cross-axis position but takes the along-axis end its
                // children reached.
                var loc3 = loc;
                if (row)
                    loc3.Y = loc2.Y;
                else
                    loc3.X = loc2.X;

                if (g != null)
                {


                    var offset = new SizeF(row ? 2 : 0, row ? 0 : 2);
                    using (var p = new Pen(Color.Orange, 1.0f))
                    {
                        // Polyline of a short tick, the line along the member's extent and a
                        // closing tick, both ticks reaching 2 units toward the body.
                        gr.DrawLines(p, new[] { loc + offset, loc, loc3, loc3 + offset });
                    }
                }
                // The next sibling starts where this member ended.
                loc = loc3;

            }
        }

        /// <summary>
        /// Paints all column strip cells, then all row strip cells, then the corner; only a cell
        /// whose index equals m_Highlight on its axis is drawn selected, so -1, -2 and -3 select
        /// none.
        /// </summary>
        void DrawSelectors(Graphics gr)
        {
            var r = GetRect();
            // Zero location because Draw has already translated the graphics to the tablix's
            // top-left.
            r.Location = new PointF();

            int i = 0;
            foreach (var rcCell in BuildColumnRects(r))
            {
                DrawSelector(gr, rcCell, i == m_Highlight.X);
                i++;
            }

            i = 0;
            foreach (var rcCell in BuildRowRects(r))
            {
                DrawSelector(gr, rcCell, i == m_Highlight.Y);
                i++;
            }
            foreach (var rcCell in BuildTableRects(r))
            {
                DrawSelector(gr, rcCell, false);
            }


        }


        /// <summary>
        /// Shades the strip cell named by m_Highlight, preferring the column strip when both are
        /// set; ElementAtOrDefault gives an empty rectangle past the last cell, which DrawSelector
        /// skips.
        /// </summary>
        void DrawSelection(Graphics gr)
        {
            // the Cell
            var widths = m_Tablix.GetColumnWidths().ToArray();
            var heights = m_Tablix.GetRowHeights().ToArray();
            RectangleF rcCell = new RectangleF();

            if (m_Highlight.X >= 0)
                rcCell = BuildColumnRects(new RectangleF(new PointF(), GetRect().Size)).ElementAtOrDefault(m_Highlight.X);
            else if (m_Highlight.Y >= 0)
                rcCell = BuildRowRects(new RectangleF(new PointF(), GetRect().Size)).ElementAtOrDefault(m_Highlight.Y);
            DrawSelector(gr, rcCell, true);
            gr.FillRectangle(SystemBrushes.ControlDark, rcCell);


        }

        /// <summary>
        /// Fills with ControlDark when selected and Control otherwise, then outlines in
        /// ControlLight with a 0.2-unit pen; an empty rectangle draws nothing.
        /// </summary>
        private void DrawSelector(Graphics gr, RectangleF rc, bool selected)
        {
            if (rc.IsEmpty)
                return;

            var left = rc.Left;
            var top = rc.Top;
            var right = rc.Right;
            var bottom = rc.Bottom;


            if (selected)
            {
                using (SolidBrush b = new SolidBrush(SystemColors.ControlDark))
                {

                    gr.FillRectangle(b, left, top, right - left, bottom - top);
                }
                using (Pen p = new Pen(SystemColors.ControlLight, 0.2f))
                {

                    gr.DrawRectangles(p, new[] { rc });
                }
            }
            else
            {
                using (SolidBrush b = new SolidBrush(SystemColors.Control))
                {

                    gr.FillRectangle(b, left, top, right - left, bottom - top);
                }
                using (Pen p = new Pen(SystemColors.ControlLight, 0.2f))
                {

                    gr.DrawRectangles(p, new[] { rc });
                }
            }

        }

        /// <summary>
        /// Draws a beveled cell in device pixels: the frame is converted with m_Parent.ToDevice and
        /// PageUnit is switched to Pixel, then set back at the end. Selected cells get dark
        /// top-left lines and light bottom-right lines for a pressed look; unselected cells get the
        /// reverse.
        /// </summary>
        private void DrawSelector1(Graphics g, Rectangle rcframe, bool selected)
        {
            // define a selector
            var old = g.PageUnit;
            g.PageUnit = GraphicsUnit.Pixel;
            var rc = m_Parent.ToDevice(g, rcframe);
            var left = rc.Left;
            var top = rc.Top;
            var right = rc.Right;
            var bottom = rc.Bottom;

            if (selected)
            {
                using (SolidBrush b = new SolidBrush(SystemColors.ControlDarkDark))
                {

                    // The +1 makes the fill reach the Right and Bottom pixel lines that the edge
                    // lines below are drawn on.
                    g.FillRectangle(b, left, top, right - left + 1, bottom - top + 1);
                }


                // highlight
                g.DrawLine(SystemPens.ControlDark, left, top, left, bottom);
                g.DrawLine(SystemPens.ControlDarkDark, left + 1, top + 1, left + 1, bottom - 1);
                g.DrawLine(SystemPens.ControlDark, left, top, right, top);
                g.DrawLine(SystemPens.ControlDarkDark, left + 1, top + 1, right - 1, top + 1);

                // shadow
                g.DrawLine(SystemPens.ControlDark, right, top, right, bottom);
                g.DrawLine(SystemPens.ControlLight, right - 1, top + 1, right - 1, bottom - 1);
                g.DrawLine(SystemPens.ControlDark, left, bottom, right, bottom);
                g.DrawLine(SystemPens.ControlLight, left + 1, bottom - 1, right - 1, bottom - 1);
            }
            else
            {
                g.FillRectangle(SystemBrushes.Control, left, top, right - left + 1, bottom - top + 1);

                // shadow
                g.DrawLine(SystemPens.ControlDarkDark, right, top, right, bottom);
                g.DrawLine(SystemPens.ControlDarkDark, left, bottom, right, bottom);

                // highlight
                g.DrawLine(SystemPens.ControlDark, left, top, left, bottom);
                g.DrawLine(SystemPens.ControlLightLight, left + 1, top + 1, left + 1, bottom - 1);
                g.DrawLine(SystemPens.ControlDark, left, top, right, top);
                g.DrawLine(SystemPens.ControlLightLight, left + 1, top + 1, right - 1, top + 1);

            }
            g.PageUnit = old;
        }
        #endregion

        #region mousemessages

        #region cell rect builder
        /// <summary>
        /// Lazily yields one cell per column, Distance high, in a band just above rc starting at
        /// its left; widths are re-read from the tablix on every enumeration.
        /// </summary>
        private IEnumerable<RectangleF> BuildColumnRects(RectangleF rc)
        {
            PointF cur = rc.Location;
            cur.Y -= Distance;
            foreach (var w in m_Tablix.GetColumnWidths())
            {
                yield return new RectangleF(cur, new SizeF(w, Distance));
                cur.X += w;
            }
        }
        /// <summary>
        /// Same as the column strip but down the left side, one Distance-wide cell per row height.
        /// </summary>
        private IEnumerable<RectangleF> BuildRowRects(RectangleF rc)
        {
            PointF cur = rc.Location;
            cur.X -= Distance;
            foreach (var h in m_Tablix.GetRowHeights())
            {
                yield return new RectangleF(cur, new SizeF(Distance, h));
                cur.Y += h;
            }
        }
        /// <summary>
        /// Single Distance-sized square diagonally above and left of rc, where the two strips meet.
        /// </summary>
        private IEnumerable<RectangleF> BuildTableRects(RectangleF rc)
        {
            var loc = rc.Location;
            loc -= new SizeF(Distance, Distance);
            var cornerrect = new RectangleF(loc, new SizeF(Distance, Distance));
            yield return cornerrect;

        }
        /// <summary>
        /// Yields the corner, then the column cells, then the row cells.
        /// </summary>
        private IEnumerable<RectangleF> BuildRects(RectangleF rc)
        {
            var r1 = BuildTableRects(rc);
            var r2 = BuildColumnRects(rc);
            var r3 = BuildRowRects(rc);


            foreach (var item in r1)
                yield return item; //ecke

            foreach (var item in r2)
                yield return item; //Columns


            foreach (var item in r3)
                yield return item; //Row



        }
        #endregion

        /// <summary>
        /// Maps a tablix-relative position to a border index per axis, using the codes described at
        /// m_LastMouseLogical. A coordinate FloatEx.Nearby to 0 with tolerance 1.0f gives 0;
        /// otherwise widths are summed, and the first sum near the coordinate gives its column
        /// count. Example: widths 20 and 30 with X = 50.4 give 2, the right border of the second
        /// column. A coordinate between -Distance and 0.5 then overrides this with -1; anything
        /// else stays -2. Rows work the same way with heights.
        /// </summary>
        private Point GetLoc(PointF loc)
        {
            var pt = new Point(-2, -2);
            float left = 0;
            float[] widths = m_Tablix.GetColumnWidths().ToArray();
            float[] heights = m_Tablix.GetRowHeights().ToArray();

            if (FloatEx.Nearby(0, loc.X, 1.0f))
            {
                pt.X = 0;
            }
            else
            {
                for (int i = 0; i < widths.Length; i++)
                {
                    var w = widths[i];
                    left += w;
                    if (FloatEx.Nearby(left, loc.X, 1.0f))
                    {
                        pt.X = i + 1;
                        break;
                    }
                }
                if (-Distance < loc.X && loc.X < 0.5f)
                    pt.X = -1;
            }

            left = 0;
            if (FloatEx.Nearby(0, loc.Y, 1.0f))
            {
                pt.Y = 0;
            }
            else
            {
                for (int i = 0; i < heights.Length; i++)
                {
                    var h = heights[i];
                    left += h;
                    if (FloatEx.Nearby(left, loc.Y, 1.0f))
                    {
                        pt.Y = i + 1;
                        break;
                    }
                }
                if (-Distance < loc.Y && loc.Y < 0.5f)
                    pt.Y = -1;
            }

            return pt;
        }

        /// <summary>
        /// Decides capture, records the press, then acts by button; returns true when the adorner
        /// consumed the press.
        /// </summary>
        public bool OnMouseDown(PointF locfull, MouseEventArgs e)
        {
            try
            {
                var rc = GetRect();

                // Tablix-relative position for GetLoc; the strip hit tests below compare the
                // absolute locfull with strips built from the absolute rc.
                var loc = locfull - new SizeF(rc.Location);

                // forms tightly around the table
                var rectTable = new RectangleF(-Distance,
                                           -Distance,
                                           rc.Width + Distance,
                                           rc.Height + Distance);
                // The capture zone is the tablix plus the Distance-wide band above and to its
                // left.
                m_bCapture = rectTable.Contains(loc);
                if (m_bCapture)
                {
                    m_lastPos = loc;
                    m_LastMouseLogical = GetLoc(loc);
                    // IndexOf yields -1 when no strip cell contains the point; a corner hit then
                    // overwrites both indices with -2.
                    m_Highlight.X = IndexOf(BuildColumnRects(rc), rrr => rrr.Contains(locfull));
                    m_Highlight.Y = IndexOf(BuildRowRects(rc), rrr => rrr.Contains(locfull));
                    if (BuildTableRects(rc).FirstOrDefault().Contains(locfull))
                        m_Highlight.Y = m_Highlight.X = -2;
                    

                    if (e.Button == MouseButtons.Left) //alle Selektieren
                    {
                        SetCursor(m_LastMouseLogical);
                        // Off every border, a press in a strip cell selects that row's or column's
                        // textboxes, and a press in the corner selects the tablix itself; both
                        // release capture so no drag follows.
                        if (m_LastMouseLogical.X < 0 && m_LastMouseLogical.Y < 0)
                        {
                            if (m_Highlight.X >= 0 || m_Highlight.Y >= 0)
                            {

                                m_bCapture = false;
                                SelectallTextboxes(m_Highlight);
                                return true;
                            }

                        }
                        if (m_LastMouseLogical.X < 0 && m_LastMouseLogical.Y < 0 && m_Highlight.X == -2 && m_Highlight.Y == -2)
                        {
                            m_bCapture = false;
                            m_Parent.SelectedReportElements = new ReportBase[] { m_Tablix };
                            return true;
                        }
                        // Otherwise the press counts as handled if it is near an edge, a border or
                        // a strip on either axis, and capture stays set so OnMouseMove can resize.
                        return m_LastMouseLogical.X > -2 || m_LastMouseLogical.Y > -2;

                    }
                    else if (e.Button == MouseButtons.Right) //ContextMenü
                    {
                        // Items are added only for a column strip press; row and corner presses
                        // can still switch the view's own menu further down.
                        ContextMenuStrip cm = new ContextMenuStrip();
                        var dropDown = new ToolStripDropDownButton();
                        var InvisibleColumns = new ToolStripDropDown();
                        
                        if (m_Highlight.X >= 0)
                        {
                            var column = m_Highlight.X;
                            var totalcolumns = m_Tablix.GetColumnCount();
                            var visiblecolumns = m_Tablix.TablixBody.TablixColumns.Count;
                            // Group header columns come before body columns, so indices below
                            // totalgroupcolumns belong to groups.
                            var totalgroupcolumns = totalcolumns - visiblecolumns;

                            // Example: 5 columns with 3 in the body leave 2 group columns, so
                            // column 1 may be removed because 2 > 1; with a single body column,
                            // that column gets no remove entry.
                            bool longenough = (column < totalgroupcolumns && totalgroupcolumns > 1) //wenn die angeklickte Spalte zu den Gruppenspalten gehört, dann gibts höchstens eine spalte weniger als es gruppenspalten gibt, es muss darauf geachtet werden, dass diese zwischen den Gruppen nicht gelöscht werden
                                || (column >= totalgroupcolumns && visiblecolumns > 1);
                            if (longenough)
                            {
                                var itemDelRow = cm.Items.Add("Spalte entfernen");
                                // These handlers read m_Highlight.X when clicked, not when the
                                // menu is built.
                                itemDelRow.Click += (object sender, EventArgs s) => DeleteColumn(m_Highlight.X);
                            }
                            var itemAddEmptyRow = cm.Items.Add("Leerspalte hinzufügen");
                            itemAddEmptyRow.Click += (object sender, EventArgs s) => InsertColumn(m_Highlight.X);


                            var itemInvisible = cm.Items.Add("Spalte ausblenden");
                            itemInvisible.Click += (object sender, EventArgs s) => SetColumnInvisible(m_Highlight.X);

                            ((DesignerControlView)m_Parent.Parent.Parent.Parent).m_CommandBarHost.DetachContextMenu(m_Parent);
                            // The view's own context menu is detached while this menu is open and
                            // reattached in cm_Closed; here the view is reached as m_Parent's
                            // third ancestor cast to DesignerControlView.
                            cm.Closed += new ToolStripDropDownClosedEventHandler(cm_Closed);

                            dropDown.Text = "Spalten einblenden";
                            dropDown.DropDown = InvisibleColumns;
                            dropDown.ShowDropDownArrow = false;
                            dropDown.DropDownDirection = ToolStripDropDownDirection.Right;
                            // Fills the submenu with one entry per hidden column; the submenu
                            // joins the menu only when at least one entry exists.
                            GetInvisibleColumns(InvisibleColumns.Items);



                            if (InvisibleColumns.Items != null && InvisibleColumns.Items.Count > 0)
                            {
                                dropDown.ShowDropDownArrow = true;
                                cm.Items.Add(dropDown);
                            }
                        }
                        if (m_ParentDesignerControlView != null)
                        {
                            // A strip press suppresses the view's own menu; any other press
                            // attaches the "RDLViewMenue" menu again.
                            if (m_Highlight.Y >= 0 || m_Highlight.X >= 0)
                            {
                                m_ParentDesignerControlView.m_CommandBarHost.DetachContextMenu(m_Parent);
                            }
                            else
                            {
                                m_ParentDesignerControlView.m_CommandBarHost.AttachContextMenu(m_Parent, "RDLViewMenue");
                            }
                        }
                        if (cm.Items.Count > 0)
                            cm.Show(m_Parent, e.Location);

                        return (m_Highlight.X >= 0 || m_Highlight.Y >= 0);
                    }
                }
            }
            catch (Exception x)
            {
                // Any exception is traced and the press is reported as not handled.
                Helper.TraceException(ReportsOpcodes.PresentationErrors, x);
            }
            return false;
        }
        void cm_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            ((DesignerControlView)m_Parent.Parent.Parent.Parent).m_CommandBarHost.AttachContextMenu(m_Parent, "RDLViewMenue");
        }
        /// <summary>
        /// The row index is tested first and wins when both are set; column textboxes are filtered
        /// for null, row textboxes are not.
        /// </summary>
        private void SelectallTextboxes(Point highlight)
        {
            if (highlight.Y >= 0)
            {
                m_Parent.SelectedReportElements = m_Tablix.GetRowTextboxes(highlight.Y).ToArray();


            }
            else if (highlight.X >= 0)
            {
                m_Parent.SelectedReportElements = m_Tablix.GetColumnTextboxes(highlight.X).Where(tb => tb != null).ToArray();
            }
        }
        /// <summary>
        /// Reports a hover whenever RectangleFEx.PositionAt, with tolerance 2.5, places the point
        /// anywhere other than PositionAtEnum.nix relative to the tablix rectangle.
        /// </summary>
        public bool OnMouseHover(PointF loc)
        {
            var pos = RectangleFEx.PositionAt(GetRect(), loc, 2.5f);
            return pos != RectangleFEx.PositionAtEnum.nix;
        }

        /// <summary>
        /// While captured, resizes using the border stored at the press; otherwise it only updates
        /// the cursor inside the tablix grown by Distance on every side. Returns the capture state,
        /// so moves are consumed only during a drag.
        /// </summary>
        public bool OnMouseMove(PointF loc, MouseEventArgs e)
        {

            var rcLayer = GetRect();
            rcLayer.Inflate(Distance, Distance);
            if (m_bCapture)
            {
                loc -= new SizeF(GetRect().TopLeft());
                var bMouseLoc = m_LastMouseLogical;
                SetCursor(m_LastMouseLogical);

                // Example: with border X = 2 stored and the mouse moved 3 units right,
                // AtColumnWidth(1, 3) widens column 1 by 3; borders 0 and -1 resize nothing.
                SizeF diff = new SizeF(loc) - new SizeF(m_lastPos);
                // An Empty m_lastPos applies no change; a press exactly at the tablix origin also
                // stores Empty, so the first move then only records its position.
                if (!diff.IsEmpty && m_lastPos != PointF.Empty)
                {
                    if (bMouseLoc.X > 0)
                    {
                        m_Tablix.AtColumnWidth(bMouseLoc.X - 1, diff.Width);
                    }
                    if (bMouseLoc.Y > 0)
                    {
                        m_Tablix.AtRowHeight(bMouseLoc.Y - 1, diff.Height);
                    }
                }
                m_lastPos = loc;
                // Called after every drag step, as the hide and show handlers also do after
                // changing a width.
                m_Tablix.AdjustHeightWidth();



            }
            else
            {

                if (!rcLayer.Contains(loc))
                    return false;
                loc -= new SizeF(GetRect().TopLeft());
                SetCursor(GetLoc(loc));
            }
            return m_bCapture;
        }


        /// <summary>
        /// Ends any drag and resets the stored border to -3; always returns false.
        /// </summary>
        public bool OnMouseUp(PointF loc, MouseEventArgs e)
        {
            m_lastPos = PointF.Empty;
            m_bCapture = false;
            m_LastMouseLogical = new Point(-3, -3);
            return false;
        }

        #endregion

        #region mousepointer
        /// <summary>
        /// Y &gt; 0 (a row border) sets the north-south cursor and X &gt; 0 the west-east one; the
        /// second test runs last, so at a crossing of both borders west-east wins. -3 on one axis
        /// blocks the other axis's cursor, which GetLoc results never do.
        /// </summary>
        private void SetCursor(Point loc)
        {
            Point bd = loc;

            if (bd.X > -3 && bd.Y > 0)
                System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
            if (bd.Y > -3 && bd.X > 0)
                System.Windows.Forms.Cursor.Current = Cursors.SizeWE;

        }
        #endregion

        /// <summary>
        /// Adds a details row after the given row through TablixCreator, then repaints.
        /// </summary>
        private void InsertRow(int afterrow)
        {
            TablixCreator.AddTablixDetailsRow(m_Tablix, afterrow);
            m_Parent.Invalidate();
        }
        private void DeleteRow(int row)
        {
            TablixCreator.RemoveRow(m_Tablix, row);
            m_Parent.Invalidate();
        }
        /// <summary>
        /// Records an undo step for the tablix's XML element before changing it, and turns report
        /// events off around the insert and back on after it. Removing the Application.Idle handler
        /// before adding it keeps repeated calls from stacking subscriptions.
        /// </summary>
        private void InsertColumn(int aftercol)
        {
            m_Parent.m_UndoManager.DoUndo(this.m_Tablix.XEle, System.Xml.Linq.XObjectChangeEventArgs.Value);
            this.m_Tablix.GetReport().EnableEvents = false;
            m_Tablix.InsertColumn(aftercol, false, (Field)null);
            this.m_Tablix.GetReport().EnableEvents = true;
            m_Parent.hasChanges = true;
            m_Parent.Invalidate();
            System.Windows.Forms.Application.Idle -= new EventHandler(m_Parent.Application_Idle);
            System.Windows.Forms.Application.Idle += new EventHandler(m_Parent.Application_Idle);
        }
        /// <summary>
        /// Same sequence as InsertColumn, removing the column at an index that counts group columns
        /// first.
        /// </summary>
        private void DeleteColumn(int col)
        {
            m_Parent.m_UndoManager.DoUndo(this.m_Tablix.XEle, System.Xml.Linq.XObjectChangeEventArgs.Value);
            this.m_Tablix.GetReport().EnableEvents = false;
            m_Tablix.RemoveColumn(col);
            this.m_Tablix.GetReport().EnableEvents = true;
            m_Parent.hasChanges = true;
            m_Parent.Invalidate();
            System.Windows.Forms.Application.Idle -= new EventHandler(m_Parent.Application_Idle);
            System.Windows.Forms.Application.Idle += new EventHandler(m_Parent.Application_Idle);
        }

        /// <summary>
        /// Hides by setting the width to 0, which GetInvisibleColumns later picks up.
        /// </summary>
        private void SetColumnInvisible(int col)
        {
            m_Tablix.SetColumnWidth(col, 0);
            m_Tablix.AdjustHeightWidth();
            m_Parent.Invalidate();
        }

        /// <summary>
        /// Adds one item per hidden column, labeled with the body column's DisplayName (empty for
        /// group columns) followed by the overall index, for example "Name4"; the index goes into
        /// Tag for SetColumnVisible.
        /// </summary>
        private void GetInvisibleColumns(ToolStripItemCollection Items)
        {
            var widths = m_Tablix.GetColumnWidths().ToArray();
            var groupcolumns = m_Tablix.GetColumnCount() - m_Tablix.TablixBody.TablixColumns.Count;
            for (int i = 0; i < widths.Length; i++)
            {
                // TablixColumns holds body columns only, so the index is shifted down by the group
                // column count.
                var name = i >= groupcolumns ? m_Tablix.TablixBody.TablixColumns[i - groupcolumns].DisplayName : string.Empty;
                // A column narrower than 1 mm counts as hidden. "Spalte ausblenden" sets the
                // width to exactly 0.
                if (Math.Abs(widths[i]) < 1.0f)
                {
                    var itemNewColumnAtRight = Items.Add(name + i);
                    itemNewColumnAtRight.Tag = i;
                    itemNewColumnAtRight.Click += SetColumnVisible;
                }
            }
            m_Parent.Invalidate();
        }
        /// <summary>
        /// Shows the column again at a width of 30 in GetColumnWidths units, whatever width it had
        /// before it was hidden.
        /// </summary>
        private void SetColumnVisible(object sender, EventArgs e)
        {
            int number = (int)((ToolStripItem)sender).Tag;
            m_Tablix.SetColumnWidth(number, 30);
            m_Tablix.AdjustHeightWidth();
        }
        /// <summary>
        /// Returns the index of the first item matching predicate, or -1; enumeration stops at the
        /// match, which suits the lazy rectangle builders.
        /// </summary>
        public static int IndexOf<TSource>(IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return index;
                }
                index += 1;
            }
            return -1;
        }
    }

}
