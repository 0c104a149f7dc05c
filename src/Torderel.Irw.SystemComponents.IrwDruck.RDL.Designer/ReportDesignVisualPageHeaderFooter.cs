/*
 * Draws a page header or page footer on the design surface and finds the report elements under a
 * point inside it. Both constructors share Create, which wraps the ReportItems element in a
 * children visual and the element's style in a style visual. The height comes from the element's
 * own Height property, and the width comes from the page visual's body width. When nested items
 * move or grow vertically, the stored Height is enlarged to fit them.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Drawing;
using System.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualPageHeaderFooter : ReportDesignVisualBase
    {
        private ReportDesignVisualChildren m_ReportDesignVisualChildren;
        private ReportDesignVisualStyle m_ReportDesignVisualStyle;

        internal ReportDesignVisualPageHeaderFooter(Model.PageHeader header)
            : base(header)
        {
            Create();
        }

        internal ReportDesignVisualPageHeaderFooter(Model.PageFooter footer)
            : base(footer)
        {
            Create();
        }

        private void Create()
        {
            m_ReportDesignVisualChildren = new ReportDesignVisualChildren((XElement)m_Ele.GetProperty<Model.ReportItems>("ReportItems"));
            m_ReportDesignVisualStyle = new ReportDesignVisualStyle(((Model.ReportElement)m_Ele).Style);
        }

        public override RectangleF Rect
        {
            get { return GetRect(); }
        }

        private RectangleF GetRect()
        {
            RectangleF result = new RectangleF();

            // A missing Height falls back to a default-constructed RDLSize before it is converted
            // to millimetres.
            result.Height = (m_Ele.GetProperty<Model.RDLSize>("Height") ?? new Model.RDLSize()).ToMM();

            // The page is the direct parent or, when the parent is a report section, that
            // section's page; the page's visual supplies the width.
            Model.ReportBase parent = m_Ele.Parent;
            Model.Page page = parent as Model.Page;
            if (page == null)
            {
                Model.ReportSection section = parent as Model.ReportSection;
                if (section != null)
                {
                    page = section.Page;
                }
            }

            result.Width = GetVisual<ReportDesignVisualPage>(page).GetBodyRect().Width;
            return result;
        }

        internal override SizeF Draw(Graphics gr)
        {
            RectangleF bnd = GetRect();

            m_ReportDesignVisualStyle.Draw(gr, bnd);

            m_ReportDesignVisualChildren.Draw(gr, bnd);

            base.Draw(gr);

            return bnd.Size;
        }

        internal override IEnumerable<Model.ReportBase> Find(PointF pnt, RectangleFEx.PositionAtEnum findmask)
        {
            // Nothing is searched unless the base Find yields at least one hit for this point.
            // After that, child hits come before the header or footer itself, with coordinates
            // relative to its top-left corner.
            if (base.Find(pnt, findmask).Any())
            {
                pnt -= new SizeF(RectangleFEx.TopLeft(GetRect()));

                foreach (var uu in m_ReportDesignVisualChildren.Find(pnt, findmask))
                {
                    yield return uu;
                }

                if ((findmask & RectangleFEx.PositionAtEnum.Inside) > 0)
                {
                    yield return m_Ele;
                }
            }
        }

        protected override void XEle_Changed(object sender, XObjectChangeEventArgs e)
        {
            XNode elenode = sender as XNode;
            XElement ele = sender as XElement;
            if (elenode == null)
            {
                return;
            }
            // Unlike the body, a change with no containing element does not return at once. ele
            // stays null, and the rebuild and resize checks below are skipped.
            if (ele == null)
            {
                ele = elenode.Parent;
            }

            var collitems = ReportEle.GetProperty<Model.ReportItems>("ReportItems");
            if (collitems == null)
            {
                return;
            }
            if (ele != null && collitems.XEle == ele.Parent)
            {
                m_ReportDesignVisualChildren = new ReportDesignVisualChildren((XElement)m_Ele.GetProperty<Model.ReportItems>("ReportItems"));
            }
            bool isparent = ele != null && elenode.Ancestors().Any(ae => ae == m_Ele.XEle);
            if (isparent)
            {
                // Vertical edits of descendants grow Height to the items' maximum extent. For
                // example, Height goes from 30 mm to 42 mm when the lowest item ends at 42 mm.
                // Height never shrinks here, and a missing Height is left alone.
                if (ele.Name == Model.ReportElement.nsRDL + "Top" || ele.Name == Model.ReportElement.nsRDL + "Height")
                {
                    var newsize = m_ReportDesignVisualChildren.GetMaxSize();
                    var origsize = m_Ele.GetProperty<Model.RDLSize>("Height");
                    if (origsize != null && newsize.Height > origsize.ToMM())
                    {
                        m_Ele.SetProperty("Height", new Model.RDLSize(newsize.Height, Model.RDLSize.UnitType.mm));
                    }
                }
            }
        }
    }
}
