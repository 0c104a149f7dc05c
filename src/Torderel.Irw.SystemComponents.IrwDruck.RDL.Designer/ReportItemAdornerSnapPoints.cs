/*
 * Tracks one report item's absolute rectangle so the designer can align items. Each snap point
 * type maps to an edge of that rectangle, and helpers find other items whose edges lie within one
 * unit and build guide lines spanning them. The rectangle is read at construction and refreshed on
 * Draw and OnMouseMove, so values reflect the last refresh. Each mouse handler returns false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
	class ReportItemAdornerSnapPoints : IReportItemAdorner
	{
		/// <summary>
		/// Tolerance passed to FloatEx.Nearby when comparing edge positions.
		/// </summary>
		private const float SnapLinesDistance = 1;

		internal enum SnapPointType
		{
			Top = 0,
			Bottom,
			Left,
			Right,
			Baseline,
			/// <summary>
			/// GetValue has no case for Length, so it yields 0.
			/// </summary>
			Length
		}

		Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportItem m_Ele;
		RectangleF m_Rect;

		/// <summary>
		/// Left and Right are x positions, so a "horizontal" type produces a vertical guide line at
		/// a fixed x in GetSnapLines.
		/// </summary>
		internal static bool isHorizontal(SnapPointType t)
		{
			return (t == SnapPointType.Left || t == SnapPointType.Right);
		}

		internal float GetValue(SnapPointType t)
		{
			switch (t)
			{
				case SnapPointType.Top:
					return m_Rect.Top;
				case SnapPointType.Left:
					return m_Rect.Left;
				case SnapPointType.Bottom:
					return m_Rect.Bottom;
				case SnapPointType.Right:
					return m_Rect.Right;
				// Baseline reuses the bottom edge, so it always equals Bottom.
				case SnapPointType.Baseline:
					return m_Rect.Bottom;
			}
			return 0;
		}

		internal ReportItemAdornerSnapPoints(Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportItem ele)
		{
			m_Ele = ele;
			// If GetAbsoluteRect throws here, m_Rect keeps its default until Draw or OnMouseMove
			// refreshes it.
			try
			{
				m_Rect = m_Ele.GetAbsoluteRect();
			}
			catch
			{
			}
		}

		public Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportElement Element
		{
			get { return m_Ele; }
		}
		public void Draw(Graphics gr)
		{
			m_Rect = m_Ele.GetAbsoluteRect();
		}

		public bool OnMouseHover(PointF loc)
		{
			return false;
		}

		public bool OnMouseMove(PointF loc, System.Windows.Forms.MouseEventArgs e)
		{
			m_Rect = m_Ele.GetAbsoluteRect();
			return false;
		}

		public bool OnMouseDown(PointF loc, System.Windows.Forms.MouseEventArgs e)
		{
			return false;
		}

		public bool OnMouseUp(PointF loc, System.Windows.Forms.MouseEventArgs e)
		{
			return false;
		}

		public void Close()
		{
		}

		/// <summary>
		/// An x value matches either the Left or the Right edge, and a y value matches Top, Bottom
		/// or Baseline, so a left edge can align with another item's right edge.
		/// </summary>
		bool Nearby(SnapPointType t, float f)
		{
			if(isHorizontal(t))
				return FloatEx.Nearby(f, GetValue(SnapPointType.Left), SnapLinesDistance) || FloatEx.Nearby(f, GetValue(SnapPointType.Right), SnapLinesDistance);
			return FloatEx.Nearby(f, GetValue(SnapPointType.Top), SnapLinesDistance) || FloatEx.Nearby(f, GetValue(SnapPointType.Bottom), SnapLinesDistance) || FloatEx.Nearby(f, GetValue(SnapPointType.Baseline), SnapLinesDistance);
		}

		internal IEnumerable<ReportItemAdornerSnapPoints> GetNearestElements(IEnumerable<ReportItemAdornerSnapPoints> source, SnapPointType t)
		{
			float f = this.GetValue(t);
			// Skips this item, then sorts by distance on the same edge type: with f=10 and
			// candidates at 10.5 and 9.2, 10.5 comes first (0.5 < 0.8).
			IEnumerable<ReportItemAdornerSnapPoints> res = source.Where<ReportItemAdornerSnapPoints>(e => e.Element != this.Element && e.Nearby(t, f));
			res = res.OrderBy(e => Math.Abs(f - e.GetValue(t)));
			return res;
		}

		internal IEnumerable<Tuple<PointF, PointF>> GetSnapLines(IEnumerable<ReportItemAdornerSnapPoints> snappoints, SnapPointType tfind)
		{
			float f = this.GetValue(tfind);
			bool horz = isHorizontal(tfind);

			// This does not skip this item, so when the source contains it the item counts toward
			// the two-match minimum.
			ReportItemAdornerSnapPoints[] near = snappoints.Where((Func<ReportItemAdornerSnapPoints, bool>)(e => e.Nearby(tfind, f))).ToArray<ReportItemAdornerSnapPoints>();
			if (near.Count<ReportItemAdornerSnapPoints>() > 1)
			{
				// With a vertical guide at x=f and matched items spanning y 5–20 and 30–40, the
				// line runs from (f,5) to (f,40).
				float min = near.Min((Func<ReportItemAdornerSnapPoints, float>)(e => e.GetValue(horz ? SnapPointType.Top : SnapPointType.Left)));
				float max = near.Max((Func<ReportItemAdornerSnapPoints, float>)(e => e.GetValue(horz ? SnapPointType.Bottom : SnapPointType.Right)));
				if (horz)
					yield return new Tuple<PointF, PointF>(new PointF(f, min), new PointF(f, max));
				else
					yield return new Tuple<PointF, PointF>(new PointF(min, f), new PointF(max, f));
			}
			yield break;
		}

		
		/// <summary>
		/// Gathers the edge positions of every other item: left and right edges for x, or top,
		/// bottom and baseline for y. Bottom values therefore appear twice.
		/// </summary>
		IEnumerable<float> GetAllValues(IEnumerable<ReportItemAdornerSnapPoints> source, bool horz)
		{
            ReportItemAdornerSnapPoints[] snap = source.Where((Func<ReportItemAdornerSnapPoints, bool>)(e => e.Element != Element)).ToArray<RDL.Designer.ReportItemAdornerSnapPoints>();

			if (horz)
				return snap.Select((Func<ReportItemAdornerSnapPoints, float>)(e => e.GetValue(SnapPointType.Left))).Concat<float>(snap.Select((Func<ReportItemAdornerSnapPoints, float>)(e => e.GetValue(SnapPointType.Right))));
			else
				return snap.Select((Func<ReportItemAdornerSnapPoints, float>)(e => e.GetValue(SnapPointType.Top))).Concat<float>(snap.Select((Func<ReportItemAdornerSnapPoints, float>)(e => e.GetValue(SnapPointType.Bottom)))).Concat<float>(snap.Select((Func<ReportItemAdornerSnapPoints, float>)(e => e.GetValue(SnapPointType.Baseline))));
		}
	}
}
