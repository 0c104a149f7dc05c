/*
 * Wraps report model elements in design-time visuals that draw them onto a Graphics surface and
 * find the elements under a point. Create picks a concrete visual from the element's model type.
 * The base constructor stores the first visual of each visual type in the element's Tags
 * dictionary, keyed by type name, and subscribes it to the element's XML Changed event. GetVisuals
 * and GetVisual therefore return that stored instance and only call Create when none of the wanted
 * type exists. The table visual builds visuals for its cell items up front and again after edits
 * to cell contents, columns or rows. It draws its cells by shifting the graphics origin, and Find
 * checks the cell under the point before it returns the table itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    /// <summary>
    /// Abstrakte Basisklasse zum Rendern und finden von Modellreports 
    /// </summary>
    internal abstract class ReportDesignVisualBase : IDisposable
    {
        /// <summary>
        /// Passed as the tolerance argument to RectangleFEx.PositionAtInside in every base hit
        /// test.
        /// </summary>
        protected const float SideFindTolerance = 1.0f;
        /// <summary>
        /// The wrapped model element; its Tags hold the registered visual and its XEle raises the
        /// Changed event this visual listens to.
        /// </summary>
        protected ReportBase m_Ele;
        /// <summary>
        /// Explicit bounds that override the model's own rectangle; an empty value means the getter
        /// falls back to the model.
        /// </summary>
        private RectangleF m_Rect;

        public ReportBase ReportEle
        {
            get { return m_Ele; }
        }

        protected ReportDesignVisualBase(ReportBase r)
        {
            m_Ele = r;
            object tag;
            // The tag key is the concrete visual type name, so each model element keeps at most
            // one registered visual per visual type. A second instance of the same type is not
            // added to Tags and does not subscribe to Changed.
            m_Ele.Tags.TryGetValue(GetType().Name, out tag);
            if (tag == null)
            {
                // VisualElement im Model durch das logische Objekt zum Rendern speichern,
                // um mehrere VisualElemente für ein ReportItem zu verhindern
                m_Ele.Tags.Add(GetType().Name, this);
                // Only the registered instance subscribes, so only it reacts to XML edits; Dispose
                // on an instance that never subscribed removes nothing.
                m_Ele.XEle.Changed += XEle_Changed;
            }
        }

        /// <summary>
        /// Does nothing by default. XObject change events are also raised on ancestors, so an
        /// override gets edits made anywhere below this element, with sender set to the changed
        /// node.
        /// </summary>
        protected virtual void XEle_Changed(object sender, XObjectChangeEventArgs e)
        {
            
        }

        /// <summary>
        /// löscht optional die Visuals eines Tablix im ModelReport
        /// </summary>
        internal virtual void RemoveVisuals()
        {}

        /// <summary>
        /// zeichnet das Element
        /// </summary>
        /// <param name="gr"></param>
        /// <returns>belegte Größe</returns>
        internal virtual SizeF Draw(Graphics gr)
        {
            // The base visual paints nothing and reports an empty size; subclasses override this
            // to draw.
            return default(SizeF);
        }

        /// <summary>
        /// finde ReportItem an definierter Position (PointF), maskiert mit findmask 
        /// und liefere Sequenz von ReportItems und bei Tablix vom Typ TablixCell
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="findmask"></param>
        /// <returns></returns>
        internal virtual IEnumerable<ReportBase> Find(PointF pnt, RectangleFEx.PositionAtEnum findmask)
        {
            // PositionAtInside returns position flags, which are masked with findmask; any flag
            // left over yields just this element, otherwise the sequence is empty.
            if ((RectangleFEx.PositionAtInside(Rect, pnt, SideFindTolerance) & findmask) > 0)
            {
                yield return m_Ele;
                yield break;
            }
        }

        public virtual RectangleF Rect
        {
            get
            {
                // RectangleF.IsEmpty is true when width or height is zero or less. A rect set with
                // width 0 therefore falls back to ReportElement.GetRect, and other element types
                // get an empty rect.
                if (!m_Rect.IsEmpty)
                    return m_Rect;

                ReportElement re = m_Ele as ReportElement;
                if (re != null)
                {
                    return re.GetRect();
                }

                return new RectangleF();
            }
            set { m_Rect = value; }
        }


        private ReportDesignVisualBase GetParentVisual()
        {
            // Resolves the parent model node that owns a visual, skipping a ReportItems container
            // in between. Create builds a new instance on each call, and only the first one per
            // element and type gets registered.
            var parentRe = ReportEle.Parent;
            if (parentRe is ReportItems)
            {
                // ReportsItems sind Zwischenknoten, die Elternrendervisual direkt davor holen
                parentRe = parentRe.Parent;
            }

            // das Render-Visual des Elternknotens liefern
            var parentVisual = Create(parentRe);

            return parentVisual;
        }

        /// <summary>
        /// gibt Designzeitrepräsentation eines ModelReports wrappend (Pages, Items, etc.) zurück
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        internal static ReportDesignVisualBase Create(ReportBase ele)
        {
            //Section oder Seite
            var reportSection = ele as ReportSection;
            // The checks run in a fixed order and the first match wins, so the closing ReportItem
            // case gets only items that none of the earlier casts matched.
            if (reportSection != null)
            {
                return new ReportDesignVisualSection(reportSection);
            }
            
            var page = ele as Page;
            if (page != null)
            {
                return new ReportDesignVisualPage(page);
            }

            // Page headers and footers share one visual type; they are separate model elements, so
            // each gets its own Tags entry.
            var reportCtlPageHeader = ele as PageHeader;
            if (reportCtlPageHeader != null)
            {
                return new ReportDesignVisualPageHeaderFooter(reportCtlPageHeader);
            }

            var reportCtlPageFooter = ele as PageFooter;
            if (reportCtlPageFooter != null)
            {
                return new ReportDesignVisualPageHeaderFooter(reportCtlPageFooter);
            }

            var reportCtlBody = ele as Body;
            if (reportCtlBody != null)
            {
                return new ReportDesignVisualBody(reportCtlBody);
            }
            var line = ele as Line;
            if (line != null)
            {
                return new ReportDesignVisualLine(line);
            }

            var rectangle = ele as Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle;
            if (rectangle != null)
            {
                return new ReportDesignVisualRectangle(rectangle);
            }

            var image = ele as Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Image;
            if (image != null)
            {
                return new ReportDesignVisualImage(image);
            }

            var textbox = ele as Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Textbox;
            if (textbox != null)
            {
                return new ReportDesignVisualText(textbox);
            }

            var tablix = ele as Tablix;
            if (tablix != null)
            {
                return new ReportDesignVisualTable(tablix);
            }

            var reportItem = ele as ReportItem;
            if (reportItem != null)
            {
                return new ReportDesignVisualItem(reportItem);
            }

            // Unknown element types yield no visual. GetVisuals then returns an empty sequence for
            // such an element, because Create registers nothing.
            return null;
        }

        /// <summary>
        /// liefert alle Visuals eines Modelreports
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="rb"></param>
        /// <returns></returns>
        internal static IEnumerable<T> GetVisuals<T>(ReportBase rb) where T : ReportDesignVisualBase
        {
            // A null element gives an empty sequence and creates nothing.
            if (rb != null)
            {
                // Collects every Tags value that is a T or derives from it. With T =
                // ReportDesignVisualBase, that includes every registered visual, whatever its key,
                // and skips non-visual tags.
                var l = new List<T>();

                // alle Tags durchschauen, welche dieses Model-Element mit einem Design-Element verbinden
                foreach (T value in rb.Tags.Values.Where(value => value is T))
                {
                    l.Add(value as T);
                }
                // The lookup returns existing visuals without creating any. Otherwise Create
                // registers a new visual in Tags through the constructor, and the second lookup
                // finds it.
                if (l.Any())
                    return l;

                //die gewünschten Visuals gibt es noch nicht, daher ein Instanz ansteuern
                ReportDesignVisualBase.Create(rb);
                //nun wieder versuche, die Visuals zu holen
                return rb.Tags.Values.OfType<T>().ToList();
            }
            return Enumerable.Empty<T>();
        }

        internal static T GetVisual<T>(ReportBase rb) where T : ReportDesignVisualBase
        {
            // Returns null when no visual of type T exists and Create makes none. For example,
            // asking for a ReportDesignVisualTable on a Textbox registers a ReportDesignVisualText
            // and still finds nothing.
            var visuals = GetVisuals<T>(rb);
            return visuals.FirstOrDefault();
        }

        internal static void ForEachVisual(ReportBase ele, Action<ReportDesignVisualBase> func)
        {
            // Calls func on the element's existing visuals, or on the one that GetVisuals creates
            // first.
            foreach (var visual in GetVisuals<ReportDesignVisualBase>(ele))
            {
                func(visual);
            }
        }     
        
        private void CreateVisuals(ReportItems reportItems)
        {
            // Depth first: each child gets a visual, then any nested ReportItems it exposes is
            // handled the same way. The foreach cast requires every child to be a ReportItem, or
            // an InvalidCastException is thrown.
            foreach (ReportItem ele in reportItems.Children)
            {
                ReportDesignVisualBase.Create(ele);
                var t = ele.GetProperty<ReportItems>("ReportItems");
                if (t != null)
                {
                    CreateVisuals(t);
                }
            }
        }

        internal static void RemoveVisuals(ReportItems reportItems)
        {
            // The null check ends the recursion for items that have no nested ReportItems
            // property.
            if (reportItems == null)
                return;

            foreach (ReportItem ele in reportItems.Children)
            {
                var t = ele.GetProperty<ReportItems>("ReportItems");
                if (t != null)
                {
                    RemoveVisuals(t);
                }
            }
        }

        public void Dispose()
        {
            // Detaches the handler that the constructor attached.
            m_Ele.XEle.Changed -= XEle_Changed;
        }
    }


    /// <summary>
    /// ReportDesignerVisualTable: zeichnet eine rechteckige Tabelle und liefert durch Find()-Methode auf Mausposition 
    /// wahlweise: Tablix, TablixCell oder TablixDataCell (ReportBase)
    /// </summary>
    internal class ReportDesignVisualTable : ReportDesignVisualBase
    {
        /// <summary>
        /// The same model object as m_Ele, typed for the tablix-specific size and cell queries.
        /// </summary>
        private Tablix m_Tablix;
        /// <summary>
        /// Draws the tablix's own style inside its rectangle before the cells are painted over it.
        /// </summary>
        private ReportDesignVisualStyle m_Style;

        internal ReportDesignVisualTable(Tablix tablix) : base(tablix)
        {
            // The base constructor has already run at this point, so this visual is registered
            // before its cell visuals are created.
            m_Tablix = tablix;
            m_Style = new ReportDesignVisualStyle(m_Tablix.Style);
            CreateVisuals();
        }

        internal void CreateVisuals()
        {
            // Each CellContents yielded by Descendants gets a visual for its report item; items
            // that already have one keep it, because the base constructor registers only the
            // first.
            foreach (var cell
                in m_Tablix.Descendants<CellContents>())
            {
                CreateVisualCellContent(cell);
            }
        }

        private void CreateVisualCellContent(CellContents cc)
        {
            if (cc != null && cc.ReportItem != null)
            {
                ReportDesignVisualBase.Create(cc.ReportItem);
            }
        }

        /// <summary>
        /// Draws the style, then every cell in grid order, then dashed lines that separate the
        /// header areas from the body.
        /// </summary>
        internal override SizeF Draw(Graphics gr)
        {
            try
            {
                base.Draw(gr);
                var r = Rect; // Rect des Tablix
                // Called before any size queries, so the widths and heights below come from a
                // freshly reset tablix.
                m_Tablix.Prepare(false); // Items reset

                    m_Style.Draw(gr, r);

                var columnWidths = m_Tablix.GetColumnWidths().ToArray();
                var rowHeights = m_Tablix.GetRowHeights().ToArray();
                var bodyColumnWidths = m_Tablix.GetBodyColumnWidths().ToArray();
                var bodyRowHeights = m_Tablix.GetBodyRowHeights().ToArray();
                var columnCount = m_Tablix.GetColumnCount();
                var rowCount = m_Tablix.GetRowCount();
                // The outer scope moves the origin to the tablix corner. Each row's column shifts
                // sit inside their own scope, so each row starts again at x = 0 before moving down
                // by its height. With column widths 30 and 50 and row heights 10 and 20, cell
                // (1,1) is drawn at offset (30, 10).
                using (new SaveGraphics(gr))
                {
                    gr.TranslateTransform(r.Left, r.Top);
                    for (var row=0; row<rowCount; row++)
                    {
                        using (new SaveGraphics(gr))
                        {
                            for (var column = 0; column < columnCount; column++)
                            {
                                var cellSize = m_Tablix.GetCellContentSize(row, column);
                                var cell = cellSize.Item1;
                                var rect = cellSize.Item2;
                                if (cell != null && cell.ReportItem != null)
                                {
                                    var rdVisual = ReportDesignVisualBase.GetVisual<ReportDesignVisualBase>(cell.ReportItem);
                                    // The origin already sits at the cell's corner, so the cell
                                    // visual gets local bounds at (0,0). This override persists
                                    // and is what Find later tests cell-local points against.
                                    rdVisual.Rect = new RectangleF(0, 0, rect.Width, rect.Height);
                                    rdVisual.Draw(gr);                                    
                                }
                                // Moves right by the column width, whatever rectangle the cell
                                // itself reported.
                                gr.TranslateTransform(columnWidths[column], 0);
                            }
                        }
                        gr.TranslateTransform(0, rowHeights[row]);
                    }
                }

                using (var p = new Pen(SystemColors.ControlDark, .2f))
                {
                    // The corner where the header area ends and the body begins. With column
                    // widths 20, 30, 40 and 2 body columns, Take(1) gives x = 20. With row heights
                    // 10, 15, 15 and 2 body rows, y = 10.
                    var pnt = new PointF(
                        columnWidths.Take(columnCount - bodyColumnWidths.Length).Sum(),
                        rowHeights.Take(rowCount - bodyRowHeights.Length).Sum());
                    // PointF.IsEmpty is true only when both X and Y are 0, which means no header
                    // rows or columns, so no separator lines are drawn.
                    if (!pnt.IsEmpty)
                    {
                        pnt = PointF.Add(pnt, new SizeF(r.Location));
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        // r1 spans from the tablix corner to the split point and r2 from the split
                        // point to the bottom right. r3 runs from r1's top right to the tablix's
                        // right edge, and r4 from r1's bottom left to the tablix's bottom edge.
                        var r1 = RectangleFEx.FromPoints(r.Location, pnt);
                        var r2 = RectangleFEx.FromPoints(pnt, RectangleFEx.BottomRight(r));
                        var r3 = RectangleFEx.FromPoints(
                            RectangleFEx.TopRight(r1),
                            new PointF(r.Right, r1.Bottom));
                        var r4 = RectangleFEx.FromPoints(
                            RectangleFEx.BottomLeft(r1),
                            new PointF(r1.Right, r.Bottom));

                        // Inflating by -0.15 shrinks each rectangle by 0.3 in width and height.
                        // Empty rectangles are left as they are, so they do not get negative
                        // sizes.
                        var ofs = -.15f;
                        if (!r1.IsEmpty) r1.Inflate(ofs, ofs);
                        if (!r2.IsEmpty) r2.Inflate(ofs, ofs);
                        if (!r3.IsEmpty) r3.Inflate(ofs, ofs);
                        if (!r4.IsEmpty) r4.Inflate(ofs, ofs);
                        gr.DrawRectangles(p, new[] { r1, r3, r4, r2 });
                    }
                }
                // Always reports the full tablix rectangle size, whatever the cells drew.
                var sz = Rect.Size;
                return sz;
            }
            catch (Exception)
            {
                // Any exception during drawing ends it quietly, with an empty size as the result.
                return default(SizeF);
            }
        }

        /// <summary>
        /// gibt Sequenz der gefundenen Items auf gegebenem Punkt zurück
        /// </summary>
        /// <returns></returns>
        internal override IEnumerable<ReportBase> Find(PointF pnt, RectangleFEx.PositionAtEnum findmask)
        {
            // Uses the same tolerance and mask as the base test; a point outside the tablix
            // returns no elements, not even the tablix.
            if (!base.Find(pnt, findmask).Any())
                yield break;

            // Converts the point to tablix-local coordinates so it can be compared with cell
            // rectangles that start at (0,0).
            pnt = PointF.Subtract(pnt, new SizeF(Rect.Location));
            var columnWidths = m_Tablix.GetColumnWidths().ToArray();
            var rowHeights = m_Tablix.GetRowHeights().ToArray();
            var columnCount = m_Tablix.GetColumnCount();
            var rowCount = m_Tablix.GetRowCount();
            var start = new PointF();
            for (var row=0; row<rowCount; row++)
            {
                start.X = 0;
                for (var column = 0; column < columnCount; column++)
                {
                    var cellsize = m_Tablix.GetCellContentSize(row, column);
                    var cellcontent = cellsize.Item1;
                    if (cellcontent != null)
                    {
                        var size = cellsize.Item2;
                        if (!size.IsEmpty)
                        {
                            // Cell rectangles start at the running offset, which advances by
                            // column widths and row heights, the same way Draw moves its origin.
                            var r = new RectangleF(start, size);
                            if (r.Contains(pnt))
                            {
                                if (cellcontent.ReportItem != null)
                                {
                                    var visual = ReportDesignVisualBase.GetVisual<ReportDesignVisualBase>(cellcontent.ReportItem);
                                    // The point is passed in cell-local coordinates, which match
                                    // the (0,0)-based Rect that Draw gave the cell visual.
                                    foreach (ReportBase eTemp in visual.Find(PointF.Subtract(pnt, new SizeF(start)), findmask))
                                    {
                                        yield return eTemp;
                                    }
                                }
                            }
                        }
                    }
                    start.X += columnWidths[column];
                }
                start.Y += rowHeights[row];
            }

            // falls ganz auf Tablix, soll es das Tablix liefern, aber erst am Schluss, 
            // damit die anderen Items vorgezogen werden beim auswählen.
            yield return m_Ele;
        }
        protected override void XEle_Changed(object sender, XObjectChangeEventArgs e)
        {
            // Attribute and text edits arrive with a non-XElement sender and are ignored. An
            // edited element counts only if its parent is a CellContents, TablixColumns or
            // TablixRows node, and then the cell visuals are created again for any new items.
            var element = sender as XElement;
            if (element != null && element.Parent != null)
            {
                var flag = element.Parent.Name == CellContents.XmlName;
                flag = flag || element.Parent.Name == TablixColumns.XmlName;
                flag = flag || element.Parent.Name == TablixRows.XmlName;
                if (flag)
                {
                    CreateVisuals();
                }
            }
        }
    }
}
