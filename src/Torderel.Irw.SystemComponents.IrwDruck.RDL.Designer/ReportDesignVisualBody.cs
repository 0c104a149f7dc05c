/*
 * Draws the report body on the design surface and finds which report elements lie under a point.
 * The constructor makes sure a ReportItems child exists, then wraps it in a children visual and
 * the body style in a style visual, which Draw and Find use. The body's size comes from the body
 * area of the enclosing page, and its location stays at the origin. XML edits rebuild the children
 * visual or enlarge the stored Height.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Drawing;
using System.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualBody : ReportDesignVisualBase
    {
        private ReportDesignVisualChildren m_ReportDesignVisualChildren;
        private ReportDesignVisualStyle m_ReportDesignVisualStyle;

        internal ReportDesignVisualBody(Model.Body header)
            : base(header)
        {
            Create();
        }

        private void Create()
        {
            // A body without ReportItems first gets an empty collection added to its XML, so the
            // children visual below has an element to wrap.
            var coll = m_Ele.GetProperty<Model.ReportItems>("ReportItems");
            if (coll == null)
            {
                m_Ele.XEle.Add(Model.ReportItems.Create());
            }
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
            
            // The parent is either a page or a report section, and for a section the page is taken
            // from it. With neither, an empty rectangle is returned, so the body draws and
            // hit-tests at zero size.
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
            if (page == null)
            {
                return result;
            }
            result.Size = page.GetBodyRect().Size;
            return result;
        }

        internal override SizeF Draw(Graphics gr)
        {
            RectangleF bnd = GetRect();

            m_ReportDesignVisualStyle.Draw(gr, bnd);

            var coll = ReportEle.GetProperty<Model.ReportItems>("ReportItems");
            // With no report items, a gray centred hint is drawn instead of the children, inset 40
            // horizontally and 20 vertically from the body bounds.
            if (coll != null && coll.Any())
            {
                m_ReportDesignVisualChildren.Draw(gr, bnd);
            }
            else
            {
                using (Font fnt = new Font(SystemFonts.DefaultFont.FontFamily, 24f))
                {
                    RectangleF rc = bnd;
                    rc.Inflate(-40f, -20f);
                    gr.DrawString("Hier verfügbare Elemente einfügen", fnt, Brushes.Gray, rc, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                }
            }

            base.Draw(gr);

            return bnd.Size;
        }

        internal override IEnumerable<Model.ReportBase> Find(PointF pnt, RectangleFEx.PositionAtEnum findmask)
        {
            // GetRect keeps the location at the origin, so this shift is by zero. Child hits are
            // yielded before the body itself.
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

        protected override void XEle_Changed(object sender, XObjectChangeEventArgs e)
        {
            // ele becomes the changed element itself or, for a changed text or other node, the
            // element that contains it. Changes with no such element are ignored.
            XNode elenode = sender as XNode;
            XElement ele = sender as XElement;
            if (ele == null)
            {
                if (elenode == null)
                {
                    return;
                }
                ele = elenode.Parent;
                if (ele == null)
                {
                    return;
                }
            }
            var coll = ReportEle.GetProperty<Model.ReportItems>("ReportItems");
            if (coll == null)
            {
                return;
            }
            // When the changed element sits directly under ReportItems, an item was added, removed
            // or replaced, so the children visual is rebuilt.
            if (coll.XEle == ele.Parent)
            {
                m_ReportDesignVisualChildren = new ReportDesignVisualChildren((XElement)m_Ele.GetProperty<Model.ReportItems>("ReportItems"));
            }
            bool ischild = elenode.Ancestors().Any(ae => ae == m_Ele.XEle);
            if (ischild)
            {
                // For example, if the items now reach 120 mm and the stored Height is 100 mm, the
                // page body height decides. At 150 the Height becomes 120 mm; at 110 nothing
                // changes.
                if (ele.Name == Model.ReportElement.nsRDL + "Top" || ele.Name == Model.ReportElement.nsRDL + "Height")
                {
                    var newsize = m_ReportDesignVisualChildren.GetMaxSize();
                    var origsize = m_Ele.GetProperty<Model.RDLSize>("Height");
                    if (origsize != null && newsize.Height > origsize.ToMM())
                    {
                        float origheight = GetRect().Height;
                        if (origheight < newsize.Height)
                        {
                            return;
                        }
                        m_Ele.SetProperty("Height", new Model.RDLSize(newsize.Height, Model.RDLSize.UnitType.mm));
                    }
                }
            }
        }
    }
}
