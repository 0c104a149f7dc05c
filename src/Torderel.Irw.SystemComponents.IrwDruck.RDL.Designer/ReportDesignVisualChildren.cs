/*
 * Collects the report items stored as child elements of one XML element, and drives drawing, hit
 * testing and size calculation over them. Items are sorted ascending by ZIndex, so drawing paints
 * from back to front, while Find walks the reverse order so the topmost item is reported first.
 * Each call re-reads the XML, so changes to the element appear on the next pass.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualChildren
    {
        private readonly XElement m_Parent;

        internal ReportDesignVisualChildren(XElement parent)
        {
            m_Parent = parent;
        }

        private IEnumerable<ReportItem> ReportChilds()
        {
            // Child elements that are not report items are dropped by OfType. A null parent yields
            // an empty sequence.
            if (m_Parent != null)
                return new ReportEnumeratorFromXElement(m_Parent.Elements()).OfType<ReportItem>().OrderBy(re => re.ZIndex);//reportItem muss sortiert sein
            return new ReportItem[] { };//empty
        }

        internal void Draw(Graphics gr, RectangleF rect)
        {
            using (new SaveGraphics(gr))
            {
                // Child rectangles are relative to the top-left corner of rect, so the origin is
                // moved there before any child is drawn.
                gr.TranslateTransform(rect.Left, rect.Top);

                foreach (ReportItem reportchild in ReportChilds())
                {
                    ReportDesignVisualBase.ForEachVisual(reportchild, vis => vis.Draw(gr));
                }
            }
        }

        /// <summary>
        /// Ermittelt="selektierte" Items
        /// </summary>
        internal IEnumerable<ReportBase> Find(PointF pnt, RectangleFEx.PositionAtEnum findmask)
        {
            // Results are yielded lazily, topmost item first, and each visual of an item is asked
            // in turn.
            foreach (var reportitem in ReportChilds().Reverse())
            {
                foreach (var directUiReportItem in ReportDesignVisualBase.GetVisuals<ReportDesignVisualBase>(reportitem))
                {
                    var found = directUiReportItem.Find(pnt, findmask);
                    foreach (var item in found)
                    {
                        yield return item;
                    }
                }
            }
        }

        internal SizeF GetMaxSize()
        {
            // Starts from an empty size, so with no children the result is 0 by 0. Otherwise each
            // child's bottom-right corner is merged in through Max.
            SizeF t = new SizeF();
            foreach (ReportItem vis in ReportChilds().OfType<ReportItem>())
            {
                SizeF size = new SizeF(vis.GetRect().BottomRight());
                t = t.Max(size);
            }
            return t;
        }
    }
}
