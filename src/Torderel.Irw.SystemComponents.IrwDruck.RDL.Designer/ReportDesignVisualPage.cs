/*
 * Lays out one report page in the designer: the page size in millimetres is inset by the four
 * margins, the header is drawn at the top of that area, the footer at its bottom, and the band
 * between them is kept as the body rectangle. GetBodyRect is only meaningful after Draw has run,
 * because the body band is computed there. Find maps a point into header- and footer-local
 * coordinates with the same margin arithmetic Draw uses, then yields the hits of their child
 * visuals.
 */
using System.Collections.Generic;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
	internal class ReportDesignVisualPage : ReportDesignVisualBase
	{
		/// <summary>
		/// Built from Page.Style; it is drawn over the margin-inset area on each Draw.
		/// </summary>
		private ReportDesignVisualStyle m_Style;
		/// <summary>
		/// Body band from the most recent Draw; it stays an empty rectangle until Draw runs.
		/// </summary>
		private RectangleF m_rcBody;
		public Page Page { get { return (Page)m_Ele; } }
		internal ReportDesignVisualPage(Page page) : base(page)
		{
			if (Page.PageHeader != null)
			{
				Create(Page.PageHeader);
			}
			if (Page.PageFooter != null)
			{
				Create(Page.PageFooter);
			}
			m_Style = new ReportDesignVisualStyle(Page.Style);
		}
		public override RectangleF Rect
		{
			get
			{
				// A missing width or height falls back to a default-constructed RDLSize before
				// conversion to millimetres.
				return new RectangleF(
					0, 
					0, 
					(Page.PageWidth ?? new RDLSize()).ToMM(), 
					(Page.PageHeight ?? new RDLSize()).ToMM());
			}
		}
		internal RectangleF GetBodyRect()
		{
			return m_rcBody;
		}
		/// <summary>
		/// Each Page can have a header and a footer, this will be drawn here
		/// </summary>
		/// <param name="gr"></param>
		internal override SizeF Draw(Graphics gr)
		{
			RectangleF rcPage = Rect;
			rcPage = RectangleFEx.AddMargin(
				rcPage, 
				(Page.LeftMargin ?? new RDLSize()).ToMM(), 
				(Page.TopMargin ?? new RDLSize()).ToMM(), 
				(Page.RightMargin ?? new RDLSize()).ToMM(), 
				(Page.BottomMargin ?? new RDLSize()).ToMM());
			base.Draw(gr);
			m_Style.Draw(gr, rcPage);
			// The header takes its own height from the top of the inset area; without a header the
			// zero size keeps the body starting at the top margin.
			RectangleF rcPH = rcPage;
			if (Page.PageHeader != null)
			{
				rcPH.Height = Page.PageHeader.Height.ToMM();
				using (new SaveGraphics(gr))
				{
					// The header's children are drawn relative to its top-left corner.
					gr.TranslateTransform(rcPH.Left, rcPH.Top);
					ForEachVisual(Page.PageHeader, vis => vis.Draw(gr));
				}
			}
			else
			{
				rcPH.Size=new SizeF(0, 0);
			}
			RectangleF rcPF = rcPage;
			if (Page.PageFooter != null)
			{
				rcPF.Height = Page.PageFooter.Height.ToMM();
				// The footer is anchored to the bottom of the inset area.
				rcPF.Y = rcPage.Bottom - rcPF.Height;
				using (new SaveGraphics(gr))
				{
					gr.TranslateTransform(rcPF.Left, rcPF.Top);
					ForEachVisual(Page.PageFooter, vis => vis.Draw(gr));
				}
			}
			else
			{
				rcPF.Size = new SizeF(0, 0);
			}
			// Example: page height 297, top and bottom margins 10, header 15, footer 20 gives a
			// body top of 25 and a body height of 277 - 20 - 15 = 242.
			m_rcBody = new RectangleF(rcPage.Left, rcPage.Top + rcPH.Height, rcPage.Width, rcPage.Height - rcPF.Height - rcPH.Height);
			return Rect.Size;
		}
		internal override IEnumerable<ReportBase> Find(PointF pnt, RectangleFEx.PositionAtEnum findmask)
		{
			// Moves the point to the margin-inset origin, the same origin the header was
			// translated to in Draw.
			pnt -= new SizeF(
				(Page.LeftMargin ?? new RDLSize()).ToMM(), 
				(Page.TopMargin ?? new RDLSize()).ToMM());
			if (Page.PageHeader != null)
			{
				foreach (var vis in GetVisuals<ReportDesignVisualBase>(Page.PageHeader))
				{
					foreach (var rep in vis.Find(pnt, findmask))
					{
						yield return rep;
					}
				}
			}
			if (Page.PageFooter != null)
			{
				// Moves the point on to the footer's top. Example: height 297, footer 20, margins
				// 10 and 10 subtracts 257 here, so 267 in total, which matches rcPF.Y in Draw.
				pnt.Y -= (Rect.Height - Page.PageFooter.Height.ToMM() - (Page.TopMargin ?? new RDLSize()).ToMM() - (Page.BottomMargin ?? new RDLSize()).ToMM());
				foreach (var vis in GetVisuals<ReportDesignVisualBase>(Page.PageFooter))
				{
					foreach (var rep in vis.Find(pnt, findmask))
					{
						yield return rep;
					}
				}
			}
		}
	}
}
