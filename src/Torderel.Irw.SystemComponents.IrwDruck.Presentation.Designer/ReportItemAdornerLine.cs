/*
 * Gives a report Line element its designer handles: it draws a green square at each endpoint,
 * hit-tests the pointer against those squares and the line's body, and moves or resizes the line
 * while dragging. GetPos turns a pointer location into a position code, and SetCursor and
 * OnMouseDown act on that code. StartDrag must run before Drag, because Drag does nothing while
 * m_SaveLine is null. EndDrag clears that snapshot again.
 */
using System;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer
{
	class ReportItemAdornerLine : IReportItemAdorner, IReportItemDragHandler
	{
		private Line m_Line;

		private ReportItemAdornerDrawer m_Parent;

		/// <summary>
		/// Equals 0.8 points converted to millimetres. GetRect widens the line's bounds by this
		/// amount on every side for the hover test.
		/// </summary>
		internal static float Distance = (float)RDLSize.ToMM(RDLSize.UnitType.point, 0.8f);
		private static float HandleSize = 2f;

		private RectangleF m_DraggerRect;

		private PointF m_DraggerStart;

		private PointF m_DraggerEnd;

		/// <summary>
		/// This is the clone taken in StartDrag. SetProp adds each offset to this snapshot, so
		/// every Drag call sets values from the original line rather than adding to the previous
		/// step.
		/// </summary>
		private Line m_SaveLine;

		public Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportElement Element
		{
			get { return m_Line; }
		}

		internal ReportItemAdornerLine(ReportItemAdornerDrawer parent, Line ele)
		{
			m_Line = ele;
			m_Parent = parent;
		}

		public void Close()
		{
		}

		private RectangleF GetRect()
		{
			RectangleF rect = m_Line.GetAbsoluteRect();
			rect.Inflate(Distance, Distance);
			return rect;
		}

		public void Draw(Graphics gr)
		{
			RectangleF rc = GetRect();

			var rcs = BuildRects();

			gr.FillRectangles(Brushes.LightGreen, rcs);

			using (Pen pn = new Pen(Color.Green, 0.1f))
			{
				gr.DrawRectangles(pn, rcs);
			}
		}

		private RectangleF[] BuildRects()
		{
			RectangleF hdl = new RectangleF(0, 0, HandleSize, HandleSize);
			SizeF diff;

			RectangleF[] rcs;

			RectangleF rcElement = m_Line.GetAbsoluteRect();
			// Start and End are in the line's own coordinates, and adding the offset between its
			// absolute rect and its own rect places the handles absolutely.
			diff = new SizeF(rcElement.Location) - new SizeF(m_Line.GetRect().Location);

			// When Width is not positive, rcs[0] sits on End instead of Start. Drag undoes this by
			// toggling TopLeft and BottomRight for such lines.
			if (m_Line.Width > 0)
			{
				rcs = new RectangleF[2] { hdl.CenterOn(m_Line.Start + diff), hdl.CenterOn(m_Line.End + diff) };
			}
			else
			{
				rcs = new RectangleF[2] { hdl.CenterOn(m_Line.End + diff), hdl.CenterOn(m_Line.Start + diff) };
			}
			return rcs;
		}

		public bool OnMouseHover(PointF loc)
		{
			var p = RectangleFEx.PositionAt(GetRect(), loc, 2.5f);
			return p != RectangleFEx.PositionAtEnum.nix;
		}

		public bool OnMouseMove(PointF loc, MouseEventArgs e)
		{
			var p = GetPos(loc);
			return SetCursor(p);
		}

		private void SetProp(string name, float diff)
		{
			// The new value is the snapshot value plus diff: a saved Left of 10 with a diff of 3
			// gives 13.
			m_Line.SetProperty(name, m_SaveLine.GetProperty(name, new RDLSize()) + diff);
		}

		private void SetPropA(string name, float val)
		{
			m_Line.SetProperty(name, (RDLSize)val);
		}


		private bool SetCursor(RectangleFEx.PositionAtEnum pos)
		{
			// Top marks a hit on the line body and shows the move cursor; an endpoint hit shows
			// the diagonal resize cursor. The method returns true for any hit.
			if (pos == RectangleFEx.PositionAtEnum.Top)
				Cursor.Current = Cursors.SizeAll;
			else if (pos > RectangleFEx.PositionAtEnum.nix)
				Cursor.Current = Cursors.SizeNWSE;

			return pos > RectangleFEx.PositionAtEnum.nix;
		}

		public bool OnMouseDown(PointF loc, MouseEventArgs e)
		{
			var p = GetPos(loc);
			if (p > RectangleFEx.PositionAtEnum.nix)
			{
				m_Parent.StartDraggerei(this, loc, p);
				return true;
			}
			return false;
		}

		public bool OnMouseUp(PointF loc, MouseEventArgs e)
		{
			return false;
		}

		private RectangleFEx.PositionAtEnum GetPos(PointF loc)
		{
			RectangleF[] rcs = BuildRects();
			// Handles are tested before the body, so a press on an endpoint resizes even though
			// the body passes through it.
			if (RectangleFEx.PositionAt(rcs[0], loc, HandleSize / 2) > RectangleFEx.PositionAtEnum.nix)
			{
				return RectangleFEx.PositionAtEnum.TopLeft;
			}
			if (RectangleFEx.PositionAt(rcs[1], loc, HandleSize / 2) > RectangleFEx.PositionAtEnum.nix)
			{
				return RectangleFEx.PositionAtEnum.BottomRight;
			}

			// The body test strokes a path between the two handle centres with a pen of
			// GetPenWidth and checks whether loc falls on that outline.
			using (System.Drawing.Drawing2D.GraphicsPath pf = new System.Drawing.Drawing2D.GraphicsPath())
			{
				pf.AddLine(rcs[0].Center(), rcs[1].Center());
				using (Pen p = new Pen(Color.Black, GetPenWidth()))
				{
					if (pf.IsOutlineVisible(loc, p))
						return RectangleFEx.PositionAtEnum.Top;
				}
			}

			return RectangleFEx.PositionAtEnum.nix;
		}

		private float GetPenWidth()
		{
			// Keeping the width at 2 or more keeps thin lines clickable. Any exception while
			// reading the border width leaves the default of 2.
			float retval = 2f;
			try
			{
				RDLSize s = m_Line.Style.Border.Width;
				if (s != null)
				{
					retval = Math.Max(2f, s.ToMM());
				}
			}
			catch { }
			return retval;
		}

		public void StartDrag(RectangleFEx.PositionAtEnum pos)
		{
			m_SaveLine = (Line)m_Line.Clone();
			m_DraggerRect = m_Line.GetAbsoluteRect();
			// The start is the line's own Left/Top and the end adds LineSize. Both are then
			// shifted by the parent's absolute location and serve as snap reference points.
			m_DraggerStart = new PointF(m_Line.Left.ToMM(), m_Line.Top.ToMM());
			m_DraggerEnd = m_DraggerStart + m_Line.LineSize;

			ReportElement parent = m_Line.GetParentElement();
			if (parent == null)
				return;

			SizeF diff = new SizeF(parent.GetAbsoluteRect().Location);
			m_DraggerStart += diff;
			m_DraggerEnd += diff;
		}

		public SizeF Drag(SizeF move, RectangleFEx.PositionAtEnum pos, bool isrefele)
		{
			SizeF diff = move;
			if (m_SaveLine != null)
			{
				if (m_SaveLine.Width <= 0)
				{
					if (pos.HasFlag(RectangleFEx.PositionAtEnum.TopLeft) || pos.HasFlag(RectangleFEx.PositionAtEnum.BottomRight))
					{
						// The XOR toggles both the TopLeft and BottomRight bits, matching the
						// handle swap in BuildRects.
						pos ^= RectangleFEx.PositionAtEnum.TopLeft | RectangleFEx.PositionAtEnum.BottomRight;
					}
				}
				switch (pos)
				{
					// Single-side codes, including Top from a body hit, move the whole line. Left
					// and Top both shift by the move, which is snapped first for the reference
					// element.
					case RectangleFEx.PositionAtEnum.Left:
					case RectangleFEx.PositionAtEnum.Right:
					case RectangleFEx.PositionAtEnum.Top:
					case RectangleFEx.PositionAtEnum.Bottom:
						{
							if (isrefele)
							{
								diff = m_Parent.CheckSnap(m_DraggerRect.TopLeft(), move, true);
							}
							SetProp("Left", diff.Width);
							SetProp("Top", diff.Height);
							break;
						}
					default:
						{
							// The Left part moves Left and shrinks Width by the same amount, so
							// the far end stays put. For example, a move of 2 gives Left +2 and
							// Width -2.
							if ((pos & RectangleFEx.PositionAtEnum.Left) == RectangleFEx.PositionAtEnum.Left)
							{
								if (isrefele)
								{
									move = m_Parent.CheckSnap(m_DraggerStart.X, move, true);
								}
								SetProp("Left", move.Width);
								SetProp("Width", -move.Width);
							}
							if ((pos & RectangleFEx.PositionAtEnum.Right) == RectangleFEx.PositionAtEnum.Right)
							{
								if (isrefele)
								{
									move = m_Parent.CheckSnap(m_DraggerEnd.X, move, true);
								}
								SetProp("Width", move.Width);
							}
							if ((pos & RectangleFEx.PositionAtEnum.Top) == RectangleFEx.PositionAtEnum.Top)
							{
								if (isrefele)
								{
									move = m_Parent.CheckSnap(m_DraggerStart.Y, move, false);
								}
								SetProp("Top", move.Height);
								SetProp("Height", -move.Height);
							}
							if ((pos & RectangleFEx.PositionAtEnum.Bottom) == RectangleFEx.PositionAtEnum.Bottom)
							{
								if (isrefele)
								{
									move = m_Parent.CheckSnap(m_DraggerEnd.Y, move, false);
								}
								SetProp("Height", move.Height);
							}
							break;
						}
				}

				if (isrefele)
				{
					SetCursor(pos);
				}
			}
			// The snapped value is returned only for whole-line moves. Endpoint drags snap into
			// move, which leaves diff as the unsnapped input.
			return diff;
		}

		public void EndDrag(bool accept)
		{
			// Both outcomes clear the drag state alike, and the line keeps whatever properties
			// Drag last set.
			m_DraggerRect = RectangleF.Empty;
			m_SaveLine = null;
		}

		private float CheckNeg(float f)
		{
			return FloatEx.Max(f, 0.02f);
		}
	}
}
