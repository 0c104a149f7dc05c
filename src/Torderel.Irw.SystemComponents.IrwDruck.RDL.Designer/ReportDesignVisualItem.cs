/*
 * Draws a generic report item: the base drawing first, then the style's background and border over
 * its rectangle; the rectangle's size is returned.
 */
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualItem : ReportDesignVisualBase
    {
        private Model.ReportItem m_ReportItem;
        private ReportDesignVisualStyle m_Style;

        internal ReportDesignVisualItem(Model.ReportItem reportitem) : base(reportitem)
        {
            m_ReportItem = reportitem;
            m_Style = new ReportDesignVisualStyle(m_ReportItem.Style);
        }

        internal override SizeF Draw(Graphics gr)
        {
            base.Draw(gr);
            m_Style.Draw(gr, Rect);
            return Rect.Size;
        }
    }
}
