/*
 * Draws and routes mouse input to the adorners of a report design view, such as frames, resize
 * handles, snap points, context menus and insert marks. The adorners sit in four ordered layers:
 * markers for every report element, adorners for the current selection, an input layer and a
 * highlight layer. Draw walks the layers bottom to top, while mouse events skip the marker layer
 * and go from the highest layer down. While a drag runs, this class moves the dragged handlers
 * itself and snaps their offsets to edges taken from the marker layer's snap points;
 * StartDraggerei must run before Draggerei, and EndDraggerei resets the state.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer {
    using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
    using Presentation.Designer;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    internal class ReportItemAdornerDrawer
    {
        /// <summary>
        /// Largest gap, in design coordinates, at which FindSnapLocation pulls a moved edge onto a
        /// snap line.
        /// </summary>
        private const float SnapLineTolerance = 1f;

        /// <summary>
        /// The design view whose selection changes rebuild the selection layer and whose adorners
        /// are handed to context menu, tablix and text edit adorners.
        /// </summary>
        private readonly DesignView m_View;

        public IEqualityComparer<IReportItemAdorner> AdornerComparer { get; set; }

        /// <summary>
        /// The order of these values matches the indices of m_Layers, so casting a value to int
        /// selects its list, and later layers are drawn above earlier ones.
        /// </summary>
        public enum LayerNames
        {
            MarkerLayer,
            SelectionLayer,
            InputLayer,
            Highlightlayer
        }

        /// <summary>
        /// Fixed array of four lists indexed by LayerNames; the lists are never replaced, only
        /// cleared, so references handed out by the properties stay valid.
        /// </summary>
        private readonly List<IReportItemAdorner>[] m_Layers =
         {
                new List<IReportItemAdorner>(),
                new List<IReportItemAdorner>(),
                new List<IReportItemAdorner>(),
                new List<IReportItemAdorner>()
         };

        public List<IReportItemAdorner>[] Layers { get { return m_Layers; } }

        public List<IReportItemAdorner> MarkerLayer { get { return m_Layers[0]; } }
        public List<IReportItemAdorner> SelectionLayer { get { return m_Layers[1]; } }
        public List<IReportItemAdorner> InputLayer { get { return m_Layers[2]; } }
        public List<IReportItemAdorner> HighlightLayer { get { return m_Layers[3]; } }
        public bool HelpLines { get; set; }

        /// <summary>
        /// Clears the layer whose index is the numeric value of the given name.
        /// </summary>
        private void ClearLayer(LayerNames ln)
        {
            ClearLayer(m_Layers[(int)ln]);
        }

        /// <summary>
        /// Calls Close on every adorner before dropping it, so each adorner can run its own
        /// teardown while it is still in the list.
        /// </summary>
        private void ClearLayer(List<IReportItemAdorner> layer)
        {
            foreach (var ad in layer)
            {
                ad.Close();
            }
            layer.Clear();
        }

        /// <summary>
        /// Clears every layer from start to the top; for example, passing SelectionLayer keeps the
        /// markers and clears selection, input and highlight.
        /// </summary>
        internal void RemoveAll(LayerNames start = LayerNames.MarkerLayer)
        {
            for (var i = (int)start; i < m_Layers.Length; i++)
            {
                ClearLayer(m_Layers[i]);
            }
        }

        /// <summary>
        /// layer is a raw index into m_Layers, in LayerNames order; an index outside 0 to 3 throws.
        /// </summary>
        internal void Add(int layer, IEnumerable<IReportItemAdorner> item)
        {
            Layers[layer].AddRange(item);
        }

        /// <summary>
        /// Handlers moved by the current drag; the first entry is the one the drag started on and
        /// leads the others.
        /// </summary>
        private readonly List<IReportItemDragHandler> m_DragElements = new List<IReportItemDragHandler>();

        internal ReportItemAdornerDrawer(DesignView view)
        {
            m_View = view;
            m_View.SelectedReportElementsChanged += m_View_SelectedReportElementsChanged;
        }

        /// <summary>
        /// Rebuilds the selection adorners from scratch on every selection change; the input layer
        /// is also cleared because its adorner belongs to the old selection.
        /// </summary>
        private void m_View_SelectedReportElementsChanged(object sender, EventArgs e)
        {
            if (SelectionLayer.Count == 1)
            {
                var count = m_View.SelectedReportElements.Count();
            }

            ClearLayer(SelectionLayer);
            ClearLayer(InputLayer);
            SelectionLayer.AddRange(
                CreateSelectionAdorners(m_View.SelectedReportElements).Distinct(new ReportItemAdornerComparer()));
        }

        /// <summary>
        /// Yields the layers in ascending order, marker layer first, so Draw paints highlights last
        /// and on top.
        /// </summary>
        private IEnumerable<IReportItemAdorner> GetAll()
        {
            foreach (var layer in m_Layers)
            {
                foreach (var el in layer)
                {
                    yield return el;
                }
            }
        }

        /// <summary>
        /// Stops before index 0, so the marker layer never receives mouse down, move or up events.
        /// </summary>
        private IEnumerable<IReportItemAdorner> GetAllWithoutMarker()
        {
            // reversed loop s.t. last layer first
            for (var i = m_Layers.Length - 1; i > 0; i--)
            {
                foreach (var el in m_Layers[i])
                {
                    yield return el;
                }
            }
        }

        /// <summary>
        /// Snap lines are drawn only while a drag is active, as thin dotted green lines on top of
        /// all adorners.
        /// </summary>
        internal virtual void Draw(Graphics gr)
        {
            foreach (var it in GetAll())
            {
                it.Draw(gr);
            }
            if (isDragging)
            {
                using (var pen = new Pen(Color.Green, 0.1f))
                {
                    pen.DashStyle = DashStyle.Dot;
                    GetSnaplines(gr, pen).ForAll(t => gr.DrawLine(pen, t.Item1, t.Item2));
                }
            }
        }

        /// <summary>
        /// Lazy iterator: adorners are created only when the caller enumerates. Report items inside
        /// a tablix cell get a green frame plus an adorner for the owning tablix; lines get a line
        /// adorner and snap points; other report items get resize handles and snap points. Each
        /// report item also gets a context menu. Body and page sections get context menus, page
        /// sections also resize handles, and textboxes also resize handles and a text edit adorner.
        /// </summary>
        internal IEnumerable<IReportItemAdorner> CreateSelectionAdorners(IEnumerable<ReportBase> reporteles)
        {
            foreach (var rpitem in reporteles.OfType<ReportItem>())
            {
                if (rpitem.Parent is CellContents)
                {
                    var rc = new ReportItemAdornerFrame(rpitem) { Width = 0.5f, Color = Color.Green, DashStyle = DashStyle.Solid };
                    yield return rc;
                    var cc = (CellContents)rpitem.Parent;
                    yield return new ReportItemAdornerTablix(m_View, cc.GetTablix());
                }
                // diff Line
                else if (rpitem is Line)
                {
                    yield return new ReportItemAdornerLine(this, rpitem as Line);
                    yield return new ReportItemAdornerSnapPoints(rpitem);
                }
                else
                {
                    // Adorner for resizing
                    yield return new ReportItemAdornerSizeAll(this, rpitem);

                    yield return new ReportItemAdornerSnapPoints(rpitem);
                }
                // Contextmenu for each element
                yield return new ReportItemAdornerContextMenu(m_View, rpitem);
            }
            // d:Body -> contextmenu only
            // PageSection
            foreach (var item in reporteles.Where(rele => rele is Body || rele is PageSection))
            {
                // Contextmenu for each element
                yield return new ReportItemAdornerContextMenu(m_View, (ReportElement)item);
            }
            foreach (var item in reporteles.OfType<PageSection>())
            {
                yield return new ReportItemAdornerContextMenu(m_View, item);
                yield return new ReportItemAdornerSizeAll(this, item);
            }
            foreach (var item in reporteles.OfType<Textbox>())
            {
                yield return new ReportItemAdornerSizeAll(this, item);
                yield return new ReportItemAdornerTextEdit(item, m_View);
            }
        }

        /// <summary>
        /// Every adorner gets the hover call even after one returns true; the result is true if any
        /// of them handled it.
        /// </summary>
        internal bool OnMouseHover(PointF loc)
        {
            var result = false;
            foreach (var it in GetAll())
            {
                result |= it.OnMouseHover(loc);
            }
            return result;
        }

        /// <summary>
        /// ToArray takes a snapshot first, because a handler that clears or fills a layer during
        /// the call would otherwise break the enumeration of that List.
        /// </summary>
        internal bool OnMouseDown(PointF loc, MouseEventArgs e)
        {
            var result = false;

            foreach (var it in GetAllWithoutMarker().ToArray())
            {
                result |= it.OnMouseDown(loc, e);
            }
            return result;
        }

        /// <summary>
        /// During a drag, moves go straight to Draggerei and the adorners do not see them.
        /// </summary>
        internal bool OnMouseMove(PointF loc, MouseEventArgs e)
        {
            if (isDragging)
            {
                Draggerei(loc);
                return true;
            }

            var result = false;
            foreach (var it in GetAllWithoutMarker().ToArray())
            {
                result |= it.OnMouseMove(loc, e);
            }
            return result;
        }

        /// <summary>
        /// A mouse up during a drag commits it by ending the drag with accept set to true.
        /// </summary>
        internal bool OnMouseUp(PointF loc, MouseEventArgs e)
        {
            if (isDragging)
            {
                EndDraggerei(true);
                return true;
            }

            var result = false;
            foreach (var it in GetAllWithoutMarker().ToArray())
            {
                result |= it.OnMouseUp(loc, e);
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the marker layer from all descendants of the report, leaving out the body and
        /// anything nested in a tablix cell. Lines get an invisible frame, tablixes always a
        /// dash-dot frame, other elements a frame only when HelpLines is set. Each report item also
        /// gets snap points, which are the source of all snap line values.
        /// </summary>
        internal void AddAllToMarker(Report report)
        {
            ClearLayer(MarkerLayer);
            //ReportElement
            foreach (var ele in XExtender.ToReports(report.XEle.Descendants()).OfType<ReportElement>())
            {
                // body und Cellcontents ausschließen
                if ((ele is Body) || (ele.Ancestors<CellContents>().Any())) { continue; }

                // diff
                if (ele is Line)
                {
                    MarkerLayer.Add(new ReportItemAdornerFrame(ele) { Color = Color.Transparent });
                }
                else if (ele is Tablix)
                {
                    MarkerLayer.Add(new ReportItemAdornerFrame(ele) { DashStyle = DashStyle.DashDot });
                }
                else
                {
                    if (HelpLines)
                    {
                        MarkerLayer.Add(new ReportItemAdornerFrame(ele) { DashStyle = DashStyle.DashDot });
                    }
                }

                // Helplines/Snappoints
                if (ele is ReportItem)
                {
                    MarkerLayer.Add(new ReportItemAdornerSnapPoints((ReportItem)ele));
                }
            }
        }

        /// <summary>
        /// Only one input adorner exists at a time; the previous one is closed first.
        /// </summary>
        internal void SetInputAdorner(IReportItemAdorner reportItemAdorner)
        {
            ClearLayer(InputLayer);
            InputLayer.Add(reportItemAdorner);
        }

        /// <summary>
        /// Only a tablix gets an insert mark; for any other element the highlight layer is left as
        /// it was.
        /// </summary>
        internal void CreateHighlightAdorners(ReportBase ele, PointF pnt, bool row)
        {
            var tablix = ele as Tablix;
            if (tablix != null)
            {
                var ria = new ReportItemAdornerRowColumnInsertMark(tablix, pnt, row);
                ClearLayer(HighlightLayer);
                HighlightLayer.Add(ria);
            }
        }

        /// <summary>
        /// Hit-tests against the marker layer, so only elements placed there by AddAllToMarker can
        /// be found; adorners without an element are skipped.
        /// </summary>
        internal IEnumerable<ReportElement> GetElements(RectangleF rc)
        {
            foreach (var item in MarkerLayer)
            {
                if (item.Element == null) { continue; }
                var irc = item.Element.GetAbsoluteRect();
                if (rc.IntersectsWith(irc))
                {
                    yield return item.Element;
                }
            }
        }

        #region Snaplines

        /// <summary>
        /// For each selected snap point adorner, collects the snap lines against all marker snap
        /// points for its top, bottom, left and right sides, flattened into one sequence of line
        /// endpoints.
        /// </summary>
        private IEnumerable<Tuple<PointF, PointF>> GetSnaplines(Graphics gr, Pen pen)
        {
            var alle = from item in SelectionLayer.OfType<ReportItemAdornerSnapPoints>()
                       let sublines =
                               item.GetSnapLines(MarkerLayer.OfType<ReportItemAdornerSnapPoints>(), ReportItemAdornerSnapPoints.SnapPointType.Top)
                               .Concat(item.GetSnapLines(MarkerLayer.OfType<ReportItemAdornerSnapPoints>(), ReportItemAdornerSnapPoints.SnapPointType.Bottom))
                               .Concat(item.GetSnapLines(MarkerLayer.OfType<ReportItemAdornerSnapPoints>(), ReportItemAdornerSnapPoints.SnapPointType.Left))
                               .Concat(item.GetSnapLines(MarkerLayer.OfType<ReportItemAdornerSnapPoints>(), ReportItemAdornerSnapPoints.SnapPointType.Right))
                       select sublines;

            return alle.SelectMany(x => x);
        }

        private void DrawSnapLines1(Graphics gr)
        {
            using (var snapPen = new Pen(Color.Green, 0.1f))
            {
                foreach (var item in SelectionLayer.OfType<ReportItemAdornerSnapPoints>())
                {
                    // horizontal
                    {
                        var val = item.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Top);
                        var alle = MarkerLayer.OfType<ReportItemAdornerSnapPoints>().Where(
                             e => e.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Top).Nearby(val, 5f));

                        if (alle.Any())
                        {
                            var start = alle.Min(e => e.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Left));
                            var ende = alle.Max(e => e.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Right));
                            gr.DrawLine(snapPen, start, val, ende, val);

                            var val2 = item.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Bottom);
                            var alle2 = MarkerLayer.OfType<ReportItemAdornerSnapPoints>().Where(
                                 e => e.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Bottom).Nearby(val2, 5f));

                            if (alle2.Any())
                            {
                                var start2 = alle2.Min(e => e.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Left));
                                var ende2 = alle2.Max(e => e.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Right));
                                gr.DrawLine(snapPen, start2, val2, ende2, val2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily filled cache of snap line positions: index 0 holds the Left and Right values of
        /// all marker snap points, index 1 their Top and Bottom values. Null means nothing is
        /// cached yet.
        /// </summary>
        private float[][] m_Snaplines;

        internal void ClearSnapLines()
        {
            m_Snaplines = null;
        }
        /// <summary>
        /// A type that isHorizontal accepts maps to index 0, any other to index 1. Each list is
        /// computed once from the marker layer and reused until ClearSnapLines, so markers added
        /// during a drag do not take part.
        /// </summary>
        private float[] GetSnapLine(ReportItemAdornerSnapPoints.SnapPointType t)
        {
            var index = ReportItemAdornerSnapPoints.isHorizontal(t) ? 0 : 1;
            if (m_Snaplines == null) { m_Snaplines = new float[5][]; }
            if (m_Snaplines[index] == null)
            {
                if (index == 0)
                {
                    m_Snaplines[index] = MarkerLayer.OfType<ReportItemAdornerSnapPoints>().Select(ne => ne.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Left)).
                        Concat(MarkerLayer.OfType<ReportItemAdornerSnapPoints>().Select(ne => ne.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Right))).ToArray();
                }
                else
                {
                    m_Snaplines[index] = MarkerLayer.OfType<ReportItemAdornerSnapPoints>().Select(ne => ne.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Top)).
                       Concat(MarkerLayer.OfType<ReportItemAdornerSnapPoints>().Select(ne => ne.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Bottom))).ToArray();
                }
            }

            return m_Snaplines[index];
        }

        /// <summary>
        /// Holding the Control key switches snapping off, and every CheckSnap method then returns
        /// the offset unchanged.
        /// </summary>
        private bool NoSnapping
        {
            get { return Control.ModifierKeys.HasFlag(Keys.Control); }
        }

        /// <summary>
        /// Snaps a moving point on both axes, the Y offset against the Top list and the X offset
        /// against the Left list.
        /// </summary>
        internal SizeF CheckSnap(PointF pnt, SizeF diff, bool topleft)
        {
            if (NoSnapping) { return diff; }

            var df = diff.ToPointF();
            var diff1 = new PointF
            {
                Y = FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType.Top, pnt.Y, df.Y),
                X = FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType.Left, pnt.X, df.X)
            };

            return new SizeF(diff1);
        }

        /// <summary>
        /// Snaps along one axis only; horz picks the X offset against the Left list, otherwise the
        /// Y offset against the Top list, and the other component passes through.
        /// </summary>
        internal SizeF CheckSnap(float val, SizeF diff, bool horz)
        {
            if (NoSnapping) { return diff; }

            var df = diff.ToPointF();
            var diff1 = new PointF
            {
                X = horz ? FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType.Left, val, df.X) : df.X,
                Y = horz ? df.Y : FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType.Top, val, df.Y)
            };

            return new SizeF(diff1);
        }

        /// <summary>
        /// Tries snapping the rectangle by its top-left edges and by its bottom-right edges, then
        /// keeps whichever result moves the offset less. For example, with offset (5, 5), diff1 (5,
        /// 5.6) lies 0.6 away and diff2 (4.2, 5) lies 0.8 away, so diff1 wins. When neither snaps,
        /// both equal the offset and diff2 is returned.
        /// </summary>
        internal SizeF CheckSnapXX(RectangleF rc, SizeF diff)
        {
            if (NoSnapping) { return diff; }

            var origdiff = diff.ToPointF();
            var diff1 = new PointF
            {
                Y = FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType.Top, rc.Top, diff.Height),
                X = FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType.Left, rc.Left, diff.Width),
            };
            var diff2 = new PointF
            {
                Y = FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType.Bottom, rc.Bottom, diff.Height),
                X = FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType.Right, rc.Right, diff.Width),
            };

            var d1 = PointFEx.Distance(origdiff, diff1);
            var d2 = PointFEx.Distance(origdiff, diff2);

            if (d1 < d2)
            {
                return new SizeF(diff1);
            }
            return new SizeF(diff2);
        }

        /// <summary>
        /// Finds the snap line closest to the moved position val plus diff and returns the offset
        /// that lands exactly on it. For example, with val 10 and diff 3.4 the moved position is
        /// 13.4; if Nearby accepts a line at 14 within SnapLineTolerance, the result is 14 minus
        /// 10, which is 4. Lines Nearby treats as already at the position are excluded, and with no
        /// match the offset is returned unchanged.
        /// </summary>
        private float FindSnapLocation(ReportItemAdornerSnapPoints.SnapPointType spt, float val, float diff)
        {
            var newval = val + diff;
            var snaplines = from float f in GetSnapLine(spt) where f.Nearby(newval, SnapLineTolerance) && !f.Nearby(newval, 0.000001f) select f;
            var arr = (from f in snaplines
                       orderby Math.Abs(newval - f)
                       select f).ToArray();
            if (arr.Any())
            {
                return arr[0] - val;
            }
            return diff;
        }
        #endregion

        #region Dragging ops

        /// <summary>
        /// Fills both snap line caches from the marker layer before the first move. The starter
        /// goes first so that it leads, followed by every other draggable selection adorner.
        /// Calling Draggerei at the start point applies a zero offset straight away.
        /// </summary>
        internal void StartDraggerei(IReportItemDragHandler starter, PointF loc, RectangleFEx.PositionAtEnum pos)
        {
            GetSnapLine(ReportItemAdornerSnapPoints.SnapPointType.Top);
            GetSnapLine(ReportItemAdornerSnapPoints.SnapPointType.Left);

            m_StartDragPoint = loc;
            m_DragPosition = pos;
            m_DragElements.Clear();
            m_DragElements.Add(starter);
            m_DragElements.AddRange(SelectionLayer.OfType<IReportItemDragHandler>().Where(e => e != starter));

            m_DragElements.ForAll(e => e.StartDrag(m_DragPosition));

            Draggerei(m_StartDragPoint);
        }
        /// <summary>
        /// The leader's Drag receives the raw offset from the start point and returns the offset it
        /// actually applied, which may be snapped. The other handlers then follow with that
        /// returned offset, so the whole selection moves together.
        /// </summary>
        private void Draggerei(PointF curpoint)
        {
            var diff = new SizeF(curpoint) - new SizeF(m_StartDragPoint);
            var diff1 = m_DragElements.First().Drag(diff, m_DragPosition, true);

            m_DragElements.Skip(1).ForAll(e => e.Drag(diff1, m_DragPosition, false));
        }

        /// <summary>
        /// Resets the drag position and element list, which makes isDragging false, and empties the
        /// snap line cache so the next drag reads the current markers.
        /// </summary>
        private void EndDraggerei(bool accept)
        {
            m_DragElements.ForAll(e => e.EndDrag(accept));
            m_DragElements.Clear();

            m_StartDragPoint = PointF.Empty;
            m_DragPosition = RectangleFEx.PositionAtEnum.nix;
            ClearSnapLines();
        }
        private PointF m_StartDragPoint;
        private RectangleFEx.PositionAtEnum m_DragPosition = RectangleFEx.PositionAtEnum.nix;

        /// <summary>
        /// A drag is active only while a drag position other than nix is set and at least one
        /// handler is registered.
        /// </summary>
        private bool isDragging { get { return m_DragPosition > RectangleFEx.PositionAtEnum.nix && m_DragElements.Any(); } }

        /// <summary>
        /// Ends any drag without accepting it; with no drag running, the handler list is empty and
        /// only the reset takes effect.
        /// </summary>
        internal void CancelMouseOps()
        {
            EndDraggerei(false);
        }
        #endregion
    }
}
