/*
 * Draws a rectangle container with its style and nested items, and finds the elements under a
 * point within it. A children visual exists only when the rectangle had ReportItems at
 * construction or gains it later through an XML change. Both drawing and hit-testing give children
 * coordinates relative to the rectangle's top-left corner. Edits to nested items enlarge the
 * stored Height or Width so the rectangle keeps covering them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualRectangle : ReportDesignVisualBase
    {
        private Model.Rectangle m_Rectangle;
        private ReportDesignVisualChildren m_Children;

        private ReportDesignVisualStyle m_Style;

        internal ReportDesignVisualRectangle(Model.Rectangle rect) : base(rect)
        {
            m_Rectangle = rect;
            m_Style = new ReportDesignVisualStyle(((Model.ReportElement)m_Rectangle).Style);
            // Without ReportItems, m_Children stays null; Draw, Find and XEle_Changed each check
            // for that.
            if (m_Rectangle.ReportItems != null)
            {
                m_Children = new ReportDesignVisualChildren((XElement)m_Rectangle.ReportItems);
            }
        }

        internal override SizeF Draw(Graphics gr)
        {
            // The base drawing comes first here, so the style and children are painted over it.
            base.Draw(gr);

            m_Style.Draw(gr, Rect);
            
            if(m_Children != null)
			{
				m_Children.Draw(gr, Rect);
			}

            return Rect.Size;
        }

        internal override IEnumerable<Model.ReportBase> Find(PointF pnt, RectangleFEx.PositionAtEnum findmask)
        {
            RectangleF bnd = Rect;
            // PositionAtInside classifies where the point lies relative to the bounds, with 1 as
            // its last argument. nix means no match, and then neither children nor the rectangle
            // are reported.
            RectangleFEx.PositionAtEnum pnta = RectangleFEx.PositionAtInside(bnd, pnt, 1);
            if (pnta != RectangleFEx.PositionAtEnum.nix)
            {
                if (m_Children != null)
                {
					pnt -= new SizeF(Rect.Location);

					foreach (var item in m_Children.Find(pnt, findmask))
                    {
                        yield return item;
                    }
                }
                // The rectangle is yielded after its children, and only when the position found
                // overlaps the requested mask.
                if (((int)(pnta & findmask)) > 0)
                {
                    yield return m_Ele;
                }
            }
        }

        protected override void XEle_Changed(object sender, XObjectChangeEventArgs e)
        {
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

            var collitems = ReportEle.GetProperty<Model.ReportItems>("ReportItems");
            if (collitems == null)
            {
                return;
            }
            // A change directly under ReportItems rebuilds the children visual, which also creates
            // it if it was still null.
            if (collitems.XEle == ele.Parent)
            {
                m_Children = new ReportDesignVisualChildren((XElement)m_Ele.GetProperty<Model.ReportItems>("ReportItems"));
            }
            if (m_Children == null)
            {
                return;
            }
            bool isparent = elenode.Ancestors().Any(ae => ae == m_Ele.XEle);
            if (isparent)
            {
                // Top or Height edits grow Height, and Left or Width edits grow Width, to the
                // children's maximum extent in millimetres. For example, a Width of 50 mm with an
                // item now ending at 65 mm becomes 65 mm. Sizes only grow, and a missing property
                // is not added.
                if (ele.Name == Model.ReportElement.nsRDL + "Top" || ele.Name == Model.ReportElement.nsRDL + "Height")
                {
                    var newsize = m_Children.GetMaxSize();
                    var origsize = m_Ele.GetProperty<Model.RDLSize>("Height");
                    if (origsize != null && newsize.Height > origsize.ToMM())
                    {
                        m_Ele.SetProperty("Height", new Model.RDLSize(newsize.Height, Model.RDLSize.UnitType.mm));
                    }
                }
                else if (ele.Name == Model.ReportElement.nsRDL + "Left" || ele.Name == Model.ReportElement.nsRDL + "Width")
                {
                    var newsize = m_Children.GetMaxSize();
                    var origsize = m_Ele.GetProperty<Model.RDLSize>("Width");
                    if (origsize != null && newsize.Width > origsize.ToMM())
                    {
                        m_Ele.SetProperty("Width", new Model.RDLSize(newsize.Width, Model.RDLSize.UnitType.mm));
                    }
                }
            }
        }
    }
}
