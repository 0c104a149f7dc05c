/*
 * Draws and hit-tests a report section in the designer. The page visual is drawn first, which also
 * computes the body rectangle; corner marks around the page follow, and then the body's children
 * are drawn translated to the body origin. Find queries the page's visuals with the unchanged
 * point. It then queries the body's children, but only when the point lies inside that body
 * rectangle, shifted to the body origin. Both paths depend on the body rectangle left by the last
 * page Draw.
 */
using System.Collections.Generic;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
	internal class ReportDesignVisualSection : ReportDesignVisualBase
	{
		public ReportSection Section { get { return (ReportSection)m_Ele; } }
		internal ReportDesignVisualSection(ReportSection r) : base(r)
		{
			// The page visual is always created, while the body visual is created only when a body
			// exists.
			Create(Section.Page);
			if (Section.Body != null)
			{
				Create(Section.Body);
			}
		}
		internal SizeF Draw(Graphics gr, bool justsection)
		{
			// page.Draw has to come before GetBodyRect, which returns the band computed by that
			// call.
			var page=GetVisual<ReportDesignVisualPage>(Section.Page);
			SizeF rc = page.Draw(gr);
			var bodyrc = page.GetBodyRect();
			DrawPageEcken(gr, Section.Page.GetRect());
			using (new SaveGraphics(gr))
			{
				gr.TranslateTransform(bodyrc.Left, bodyrc.Top);
				// With justsection the body's children are skipped, so only the page, its header
				// and footer, and the corner marks appear.
				if (!justsection)
				{
					ForEachVisual(Section.Body, vis => vis.Draw(gr));
				}
			}
			return rc;
		}
		/// <summary>
		/// Area of the layout
		/// </summary>
		/// <param name="gr">Graphic object</param>
		private void DrawPageEcken(Graphics gr, RectangleF pagerc)
		{
			var eckenSize = new SizeF(10, 10);
			using (Pen layoutGaintsboroPen = new Pen(Color.Gainsboro, 0.01f))
			{
				// Each corner of pagerc gets short 10-unit strokes drawn with a thin Gainsboro
				// pen.
				RectangleF rc = new RectangleF(pagerc.TopLeft() - eckenSize, eckenSize);
				gr.DrawLines(layoutGaintsboroPen, new PointF[] { rc.BottomLeft(), rc.BottomRight(), rc.TopRight() });

				rc = new RectangleF(pagerc.TopRight(), new SizeF(10, -10));
				gr.DrawLines(layoutGaintsboroPen, new PointF[] { rc.BottomLeft(), rc.TopLeft(), rc.TopRight() });

				rc = new RectangleF(pagerc.BottomLeft(), new SizeF(-10, 10));
				gr.DrawLines(layoutGaintsboroPen, new PointF[] { rc.TopRight(), rc.TopLeft(), rc.BottomLeft() });

				rc = new RectangleF(pagerc.BottomRight(), eckenSize);
				gr.DrawLines(layoutGaintsboroPen, new PointF[] { rc.BottomLeft(), rc.TopLeft(), rc.TopRight() });
			}
		}
		internal override IEnumerable<ReportBase> Find(PointF pnt,RectangleFEx.PositionAtEnum findmask)
		{
			foreach (var vis in GetVisuals<ReportDesignVisualBase>(Section.Page))
			{
				foreach (var rep in vis.Find(pnt, findmask))
				{
					yield return rep;
				}
			}
			var pgvis = GetVisual<ReportDesignVisualPage>(Section.Page);
			var bodyrc=pgvis.GetBodyRect();
			// This body rectangle is set only by the page visual's Draw.
			var posofpoint = RectangleFEx.PositionAtInside(bodyrc, pnt);
			if (posofpoint.HasFlag(RectangleFEx.PositionAtEnum.Inside))
			{
				// Shifts the point by the body location, matching the translation used when
				// drawing the body.
				pnt -= new SizeF( bodyrc.Location);
				foreach (var vis in GetVisuals<ReportDesignVisualBase>(Section.Body))
				{
					foreach (var rep in vis.Find(pnt,findmask))
					{
						yield return rep;
					}
				}
			}
		}
	}
}
