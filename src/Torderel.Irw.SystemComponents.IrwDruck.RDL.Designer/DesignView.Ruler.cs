/*
 * Paints the design surface's rulers and handles the ruler and selection side of mouse input.
 * DrawMouseMove() double-buffers the top and left strips. For each strip, DrawMouseMove(gr, ...)
 * clips and translates the graphics in millimetres. DrawRuler then paints the margin, header and
 * footer bands with ticks, DrawRulerMouse adds the cursor marker and DrawRulerSelectionElements
 * adds the selection's snap edges. OnRulerMouseMove hit-tests those band edges and returns a
 * PositionAtRulerEnum flag, showing a size tooltip held in m_ToolStrip. Size and zoom changes
 * reset scrollbar page sizes, and mouse-down updates the selection, which raises
 * SelectedReportElementsChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Rectangle = System.Drawing.Rectangle;

#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
	public partial class DesignView : PaintableControl, IDesignView
	{
		/// <summary>
		/// Draws in world millimetres scaled by Zoom; callers set PageUnit and the translation
		/// first. The ruler band lies at negative coordinates (-InternalPadding.Top or
		/// -InternalPadding.Left) and is 6 units thick. Major ticks every 10 * Zoom start after the
		/// left margin on the horizontal ruler, and after the top margin plus header on the
		/// vertical ruler.
		/// </summary>
		private void DrawRuler(Graphics gr, SizeF pagesize, bool horz, bool vert)
		{
			// Added to a tick's start point, this pushes it 1 unit toward the page, so minor ticks
			// come out shorter than major ones.
			var small = new SizeF(0.0f, 1.0f);
			var dimension = new SizeF(pagesize.Width * Zoom, pagesize.Height * Zoom);
			var rulerdist = this.GetRulerDistfromZoomX();
			using (var rulerpen = new Pen(Color.Black, 0.01f))
			using (var format1 = new StringFormat(StringFormatFlags.DirectionVertical | StringFormatFlags.NoWrap)
			{
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center
			})
			using (var format2 = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip)
			{
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center
			})
			using (var font = new Font("Arial", 10f, FontStyle.Bold))
			{
				if (horz)
				{
					float leftPageBorder = 0;
					float rightPageBorder = 0;
					// Null margins count as zero width, so no margin band or label is drawn for
					// them.
					if (this.m_Drawer.Report.Page.LeftMargin != null) leftPageBorder = (float)this.m_Drawer.Report.Page.LeftMargin * Zoom;
					if (this.m_Drawer.Report.Page.RightMargin != null) rightPageBorder = (float)this.m_Drawer.Report.Page.RightMargin * Zoom;
					var rectangleF1 = new RectangleF(0.0f, -InternalPadding.Top, leftPageBorder, 6f);
					var rectangleF2 = new RectangleF(Zoom * (float)this.m_Drawer.Report.Page.PageWidth - rightPageBorder, -InternalPadding.Top, rightPageBorder, 6f);
					gr.FillRectangles(Brushes.LightGray, new[] { new RectangleF(0.0f, -InternalPadding.Top, dimension.Width, 6f) });
					using (var brush = new SolidBrush(Color.FromArgb(130, 130, 130)))
					{
						gr.FillRectangles(brush, new[] { rectangleF1, rectangleF2 });

						// Labels are inset 3 units at each end, which is why 6 is taken off the
						// width.
						if (rectangleF1.Width > 0)
							this.DrawRulerText(gr, "Rand (links)", new RectangleF(3f, -InternalPadding.Top, leftPageBorder - 6f, 6f), true, Brushes.White, font, format2);
						if (rectangleF2.Width > 0)
							this.DrawRulerText(gr, "Rand (rechts)", new RectangleF(Zoom * (float)this.m_Drawer.Report.Page.PageWidth - rightPageBorder + 3f, -InternalPadding.Top, rightPageBorder - 6f, 6f), true, Brushes.White, font, format2);
					}

					var rangeWithMarginsX = dimension.Width - rightPageBorder - leftPageBorder;
					// Gives one major tick per 10 mm of printable width, plus the tick at zero.
					// Example: a 210 mm page at Zoom 1 with 20 mm margins leaves 170, so 1 + 17 =
					// 18 ticks. All() is used only as a loop: the lambda always returns true, so
					// every index is visited.
					Enumerable.Range(0, 1 + (int)(rangeWithMarginsX / (Zoom * 10f)))
						.All(ii =>
						{
							this.DrawLine(gr, rulerpen, ii, leftPageBorder, true);
							// Minor ticks at 2.5 and 7.5 mm are drawn only when
							// GetRulerDistfromZoomX reports a distance below 10.
							if (rulerdist < 10)
							{
								var positionTwo = this.CreatePointTuple(ii, true, leftPageBorder + Zoom * 2.5f);
								gr.DrawLine(rulerpen, positionTwo.Item1 + small, positionTwo.Item2);
								positionTwo = this.CreatePointTuple(ii, true, leftPageBorder + Zoom * 7.5f);
								gr.DrawLine(rulerpen, positionTwo.Item1 + small, positionTwo.Item2);
							}
							this.DrawRulerNumber(gr, rulerpen, ii, leftPageBorder, true);
							return true;
						});
				}
				var headerheight = 0.0f;
				if (vert)
				{
					float topPageBorder = 0;
					float bottomPageBorder = 0;
					if (this.m_Drawer.Report.Page.TopMargin != null) topPageBorder = (float)this.m_Drawer.Report.Page.TopMargin * Zoom;
					if (this.m_Drawer.Report.Page.BottomMargin != null) bottomPageBorder = (float)this.m_Drawer.Report.Page.BottomMargin * Zoom;
					var footerdHeight = 0.0f;
					if (this.m_Drawer.Report.Page.PageHeader != null)
						headerheight = this.m_Drawer.Report.Page.PageHeader.Height.ToMM() * Zoom;
					if (this.m_Drawer.Report.Page.PageFooter != null)
						footerdHeight = this.m_Drawer.Report.Page.PageFooter.Height.ToMM() * Zoom;
					// The body band is whatever height is left after the header, footer and both
					// margins are taken off the page height.
					var rangeWithMarginsY = dimension.Height - headerheight - footerdHeight - bottomPageBorder - topPageBorder;
					var header = new RectangleF(-InternalPadding.Left, topPageBorder, 6f, headerheight);
					var footer = new RectangleF(-InternalPadding.Left, dimension.Height - bottomPageBorder - footerdHeight, 6f, footerdHeight);
					var body = new RectangleF(-InternalPadding.Left, headerheight + topPageBorder, 6f, rangeWithMarginsY);
					var topMargin = new RectangleF(-InternalPadding.Left, 0, 6f, topPageBorder);
					var bottomMargin = new RectangleF(-InternalPadding.Left, dimension.Height - bottomPageBorder, 6f, bottomPageBorder);
					using (var brush = new SolidBrush(Color.FromArgb(170, 170, 170)))
					{
						// Header and footer bands use a lighter grey than the margin bands and are
						// painted first. A missing header or footer gives a zero-height band and
						// no label.
						gr.FillRectangles(brush, new[] { header, footer });
						if (header.Height > 0)
							this.DrawRulerText(gr, "Kopf", new RectangleF(-InternalPadding.Left, topPageBorder + 3f, 6f, headerheight - 6f), true, Brushes.White, font, format1);
						if (footer.Height > 0)
							this.DrawRulerText(gr, "Fuß", new RectangleF(-InternalPadding.Left, dimension.Height - bottomPageBorder - footerdHeight + 3f, 6f, footerdHeight - 6f), true, Brushes.White, font, format1);
					}
					using (var brush = new SolidBrush(Color.FromArgb(130, 130, 130)))
					{
						gr.FillRectangles(brush, new[] { topMargin, bottomMargin });
						if (topMargin.Height > 0)
							this.DrawRulerText(gr, "Rand (oben)", new RectangleF(-InternalPadding.Left, 3f, 6f, topPageBorder - 6f), true, Brushes.White, font, format1);

						if (bottomMargin.Height > 0)
							this.DrawRulerText(gr, "Rand (unten)", new RectangleF(-InternalPadding.Left, dimension.Height - bottomPageBorder + 3f, 6f, bottomPageBorder - 6f), true, Brushes.White, font, format1);
					}
					gr.FillRectangles(Brushes.LightGray, new[] { body });
					Enumerable.Range(0, 1 + (int)(rangeWithMarginsY / (Zoom * 10f)))
						.All(ii =>
						{
							this.DrawLine(gr, rulerpen, ii, headerheight + topPageBorder, false);
							if (rulerdist < 10)
							{
								var positionTwo = this.CreatePointTuple(ii, true, headerheight + topPageBorder + Zoom * 2.5f);
								gr.DrawLine(rulerpen, positionTwo.Item1 + small, positionTwo.Item2);
								positionTwo = this.CreatePointTuple(ii, true, headerheight + topPageBorder + Zoom * 7.5f);
								gr.DrawLine(rulerpen, positionTwo.Item1 + small, positionTwo.Item2);
							}
							this.DrawRulerNumber(gr, rulerpen, ii, headerheight + topPageBorder, false);
							return true;
						});
				}
			}
			// Resets m_ReversiblePoint after every ruler repaint.
			this.m_ReversiblePoint = new Point();
		}

		/// <summary>
		/// Repaints only the two ruler strips outside OnPaint. Each strip goes to its own buffer,
		/// is filled with ButtonFace, and is drawn with only its own orientation before being
		/// rendered to the screen.
		/// </summary>
		private void DrawMouseMove()
		{
			using (var graphics = this.CreateGraphics())
			{
			var header = new RectangleF(new PointF(), new SizeF(this.InternalPadding.Left, this.InternalPadding.Top));
			// The page unit is set to millimetres before the padding rectangle is passed to
			// ToDevice.
			graphics.PageUnit = GraphicsUnit.Millimeter;
			var rectangle = this.ToDevice(graphics, header);
			// The top strip spans the full client width and the left strip the full client height.
			// The two overlap in the corner.
			var clipRectangle1 = new Rectangle(0, 0, base.ClientSize.Width, rectangle.Height);
			var clipRectangle2 = new Rectangle(0, 0, rectangle.Width, base.ClientSize.Height);
			var current = BufferedGraphicsManager.Current;
			using (var buffer = current.Allocate(graphics, clipRectangle1))
			{
				buffer.Graphics.FillRectangle(SystemBrushes.ButtonFace, clipRectangle1);
				this.DrawMouseMove(buffer.Graphics, true, false);
				buffer.Render(graphics);
			}
			using (var buffer = current.Allocate(graphics, clipRectangle2))
			{
				buffer.Graphics.FillRectangle(SystemBrushes.ButtonFace, clipRectangle2);
				this.DrawMouseMove(buffer.Graphics, false, true);
				buffer.Render(graphics);
			}
			}
		}
        /// <summary>
        /// Marks the cursor position on the rulers, only where the world coordinate is positive.
        /// While the mouse is captured on a margin or width handle, a dashed green guide crosses
        /// the whole page. Otherwise a 2-unit black tick is drawn on the ruler edge.
        /// </summary>
        private void DrawRulerMouse(Graphics gr, bool horz, bool vert)
		{
			var width = 2;
			var world = this.ToWorld(gr, this.MousePos);
			if (vert && world.Y > 0.0)
			{
                if (this.m_bCapture && (mPositionAtRulerEnum & PositionAtRulerEnum.MARGINS) > 0)
                {
				    using (var pen = new Pen(Color.LightGreen, 0.01f){ DashStyle = DashStyle.DashDotDot})
				        gr.DrawLine(pen, -InternalPadding.Left, world.Y, (float)(m_Drawer.Report.Page.PageWidth ?? (RDLSize)200f), world.Y);
                }
                else
                {
	                using (var pen = new Pen(Color.Black, 0.01f))
		                gr.DrawLine(pen, -InternalPadding.Left, world.Y, -InternalPadding.Left + width, world.Y);
                }
			}
            if (horz && world.X > 0.0)
            {
                if (this.m_bCapture && (mPositionAtRulerEnum & PositionAtRulerEnum.WIDTHS) > 0)
                {
	                using (var pen = new Pen(Color.LightGreen, 0.01f){ DashStyle = DashStyle.DashDotDot })
						gr.DrawLine(pen, world.X, -InternalPadding.Top, world.X, (float)(m_Drawer.Report.Page.PageHeight ?? (RDLSize)290f));
                }
                else
                {
					using (var pen = new Pen(Color.Black, 0.01f))
						gr.DrawLine(pen, world.X, -InternalPadding.Top, world.X, -InternalPadding.Top + width);
                }
			}
		}

		/// <summary>
		/// Can be called repeatedly; the field is set to null even when there was no strip.
		/// </summary>
		void DestroyToolsStrip()
		{
			if (m_ToolStrip != null)
			{
				m_ToolStrip.Visible = false;
				m_ToolStrip.Dispose();
			}
			m_ToolStrip = null;
		}
	/// <summary>
	/// Does nothing until DrawToolTipp has created the strip. It only rewrites the first item's
	/// text, adding " mm", and moves the strip to the device point of newLocation.
	/// </summary>
	void UpdateToolStrip(string labelText, Point newLocation )
		{
			if (this.m_ToolStrip == null)
				return;
		    

			this.m_ToolStrip.Items[0].Text = labelText + " mm";
			var point = ToDevice( null, newLocation);
			this.m_ToolStrip.Location = (Point)point;
		}
		/// <summary>
		/// Creates the tooltip strip only when none exists. Later calls leave the text and position
		/// unchanged, so changes must go through UpdateToolStrip.
		/// </summary>
		void DrawToolTipp(string toolTippText, float x, float y)
		{
			if (this.m_ToolStrip == null)
			{
				var toolbar = m_ToolStrip = new ToolStripEx();
				var toolStripLabel = new ToolStripLabel
				{
					Text = toolTippText + " mm",
					Font = new Font("Arial", 8f),
					Anchor = AnchorStyles.Bottom,
					BackColor = Color.Khaki,
				};
				toolbar.Items.Add(toolStripLabel);
				toolbar.GripMargin = new Padding(10);
				toolbar.LayoutStyle = ToolStripLayoutStyle.Flow;
				toolbar.GripStyle = ToolStripGripStyle.Hidden;
				toolbar.BackColor = Color.FromArgb(255, 255, 225);
				toolbar.Dock = DockStyle.None;
				toolbar.AutoSize = true;

				// The strip's maximum width is derived from x, so it grows the further right the
				// cursor is.
				var toolStripSize = new RectangleF(x + 4f, y + 4f, x + 115f, 50f);
				toolbar.MaximumSize = new Size(Convert.ToInt32(toolStripSize.Size.Width), Convert.ToInt32(toolStripSize.Size.Height));
				
				// Assigning Parent adds the strip to this control's child controls, so it is laid
				// out in client coordinates and offset 4 units from the cursor.
				toolbar.Parent = this;

				toolbar.Location = new Point( Convert.ToInt32(x + 4f),  Convert.ToInt32(y + 4f));
				toolbar.Show();
			}
		}

	

	/// <summary>
	/// For every snap-point adorner in the selection layer, draws green ticks at its top and bottom
	/// edges in the vertical ruler and at its left and right edges in the horizontal ruler. Adorner
	/// values are multiplied by Zoom here. Both rulers are drawn each time; the clip set in
	/// DrawMouseMove decides which marks are visible.
	/// </summary>
	private void DrawRulerSelectionElements(Graphics gr, bool horz,bool vert)
	{
		using (var pen = new Pen(Color.Green, 0.01f))
		{
			foreach (
				var reportItemAdornerSnapPoint in
					this.m_ItemAdornerDrawer.SelectionLayer.OfType<ReportItemAdornerSnapPoints>())
			{
				gr.PageUnit = GraphicsUnit.Millimeter;

					gr.DrawLine(pen, (float)(-InternalPadding.Left + 0.2), Zoom* reportItemAdornerSnapPoint.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Top), (float)(-InternalPadding.Left + 5.6), Zoom * reportItemAdornerSnapPoint.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Top));
					gr.DrawLine(pen, (float)(-InternalPadding.Left + 0.2), Zoom * reportItemAdornerSnapPoint.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Bottom), (float)(-InternalPadding.Left + 5.6), Zoom * reportItemAdornerSnapPoint.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Bottom));

					gr.DrawLine(pen, Zoom * reportItemAdornerSnapPoint.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Left), -InternalPadding.Top, Zoom *reportItemAdornerSnapPoint.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Left), -InternalPadding.Top + 6);
					gr.DrawLine(pen, Zoom * reportItemAdornerSnapPoint.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Right), -InternalPadding.Top, Zoom * reportItemAdornerSnapPoint.GetValue(ReportItemAdornerSnapPoints.SnapPointType.Right), -InternalPadding.Top + 6);
			}
		}
	}


	/// <summary>
	/// Order matters: the ruler background goes first, then the cursor marker and selection ticks
	/// on top. The SaveGraphics scope wraps the clip, transform and page-unit changes made for each
	/// strip.
	/// </summary>
	private void DrawMouseMove(Graphics gr, bool horz, bool vert)
		{
			if (horz)
			{
				using (new SaveGraphics(gr))
				{
					gr.PageUnit = GraphicsUnit.Millimeter;
					// Clips to the top strip, right of the corner square, 1000 mm wide. The
					// translation adds Zoom * ScrollPosition.X so the ruler scrolls with the page
					// horizontally, while the vertical offset stays fixed.
					gr.Clip = new Region(new RectangleF(Padding.Left + InternalPadding.Left, 0f, 1000f, Padding.Top + InternalPadding.Top));
					gr.TranslateTransform(Zoom * base.ScrollPosition.X + Padding.Left + InternalPadding.Left, Padding.Top + InternalPadding.Top);
					this.DrawRuler(gr, m_DrawSize, true, false);
					this.DrawRulerMouse(gr, true, false);
					this.DrawRulerSelectionElements(gr, true, false);
				}
			}

			if (vert)
			{
				using (new SaveGraphics(gr))
				{
					gr.PageUnit = GraphicsUnit.Millimeter;
					// Mirrors the horizontal case: clips to the left strip below the corner, and
					// only the vertical scroll position moves the origin.
					gr.Clip = new Region(new RectangleF(0.0f, Padding.Top + InternalPadding.Top, Padding.Left + InternalPadding.Left, 1000f));
					gr.TranslateTransform(Padding.Left + InternalPadding.Left, Padding.Top + InternalPadding.Top + Zoom * base.ScrollPosition.Y);
					this.DrawRuler(gr, m_DrawSize, false, true);
					this.DrawRulerMouse(gr, false, true);
					this.DrawRulerSelectionElements(gr,false,true);
				}
			}
		}

		/// <summary>
		/// Hit-tests x and y, which are compared against device-pixel rectangles, with a tolerance
		/// under 4 pixels. The order is left margin edge, right margin edge, then, inside the left
		/// ruler's width, top margin, bottom margin, footer top and header bottom. The first match
		/// shows its tooltip, sets a resize cursor and returns that flag. With no match, nix is
		/// returned and the cursor and tooltip stay as they are.
		/// </summary>
		private PositionAtRulerEnum OnRulerMouseMove(float x, float y)
		{
			var leftArea = new RectangleF(0f, -InternalPadding.Top, (float)this.m_Drawer.Report.Page.LeftMargin, 6f);
		
			var dxrec2 = new RectangleF((float)this.m_Drawer.Report.Page.PageWidth - (float)this.m_Drawer.Report.Page.RightMargin,
				-InternalPadding.Top, (float)this.m_Drawer.Report.Page.RightMargin, 6f);
			var position = PositionAtRulerEnum.nix;
			var rectangle1 = this.ToDevice(null, leftArea);
			// Only the top ruler's height is checked here, so the left margin's right edge counts
			// anywhere along the top strip.
			if (y <= rectangle1.Height && Math.Abs(x - rectangle1.Right) < 4)
			{
				DrawToolTipp("Rand (links): "+Math.Round(leftArea.Width,2), x,y);
                Cursor = Cursors.SizeWE;
				return position | PositionAtRulerEnum.Left;
			}
			rectangle1 = this.ToDevice(null, dxrec2);
			if (y <= rectangle1.Height && Math.Abs(x - rectangle1.Left) < 4)
			{
				DrawToolTipp("Rand (rechts): " + Math.Round(dxrec2.Width, 2), x, y);
                Cursor = Cursors.SizeWE;
				return position | PositionAtRulerEnum.Right;
			}
			var rectangle2 = new RectangleF(-InternalPadding.Left, 0.0f, 6f,
				(float)this.m_Drawer.Report.Page.TopMargin);
			var rectangle3 = new RectangleF(-InternalPadding.Left,
				(float)this.m_Drawer.Report.Page.PageHeight - (float)this.m_Drawer.Report.Page.BottomMargin, 6f,
				(float)this.m_Drawer.Report.Page.BottomMargin);
			rectangle1 = this.ToDevice(null, rectangle2);
			if (x <= rectangle1.Width)
			{
				if (Math.Abs(y - rectangle1.Bottom) < 4)
				{
					DrawToolTipp("Rand (oben): " + Math.Round(rectangle2.Height, 2), x, y);
                    Cursor = Cursors.SizeNS;
					return position | PositionAtRulerEnum.Top;
				}
				rectangle1 = this.ToDevice(null, rectangle3);
				if (x <= rectangle1.Width && Math.Abs(y - rectangle1.Top) < 4)
				{
					DrawToolTipp("Rand (unten): " + Math.Round(rectangle3.Height, 2), x, y);
                    Cursor = Cursors.SizeNS;
					return position | PositionAtRulerEnum.Bottom;
				}
				var pageFooter = this.m_Drawer.Report.Page.PageFooter;
				if (pageFooter != null)
				{
					// The footer's grab edge is its top, which lies the bottom margin plus the
					// footer height above the page bottom.
					var rectangle4 = new RectangleF(-InternalPadding.Left,
						(float)this.m_Drawer.Report.Page.PageHeight - (float)this.m_Drawer.Report.Page.BottomMargin - (float)pageFooter.Height,
						6f, (float)pageFooter.Height);
					rectangle1 = this.ToDevice(null, rectangle4);
					if (Math.Abs(y - rectangle1.Top) < 4)
					{
						DrawToolTipp("Fußhöhe: " + Math.Round(rectangle4.Height, 2), x, y);
                        Cursor = Cursors.SizeNS;
						return position | PositionAtRulerEnum.Footer;
					}
				}
				var pageHeader = this.m_Drawer.Report.Page.PageHeader;
				if (pageHeader != null)
				{
					// The header's grab edge is its bottom, just below the top margin.
					var rectangle4 = new RectangleF(-InternalPadding.Left, (float)this.m_Drawer.Report.Page.TopMargin,
						6f, (float)pageHeader.Height);
					rectangle1 = this.ToDevice(null, rectangle4);
					if (Math.Abs(y - rectangle1.Bottom) < 4)
					{
						DrawToolTipp("Kopfhöhe: " + Math.Round(rectangle4.Height, 2), x, y);
                        Cursor = Cursors.SizeNS;
						return position | PositionAtRulerEnum.Header;
					}
				}
			}
			return position;
		}

		/// <summary>
		/// Builds a tick segment 2 units long, from -6 to -4, inside the ruler band. Its position
		/// along the ruler is 10 * Zoom * i + offset; for example, Zoom 1.5, i 3 and offset 20 give
		/// 65. For the horizontal ruler the segment is vertical; otherwise the coordinates are
		/// swapped, giving a horizontal segment.
		/// </summary>
		private Tuple<PointF, PointF> CreatePointTuple(float i, bool horz, float offset)
		{
			var num1 = 10f * Zoom * i + offset;
			float num2 = -6;
			var num3 = 2f;
			var point1 = new PointF(num1, num2);
			var point2 = new PointF(num1, num2 + num3);
			return horz ? new Tuple<PointF, PointF>(point1, point2) : new Tuple<PointF, PointF>(new PointF(num2, num1), new PointF(num2 + num3, num1));
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			this.SetNewSizeOrZoom();
		}

		/// <summary>
		/// Converts the client size from device pixels into zoomed millimetres and uses the result
		/// as each scrollbar's LargeChange, so one page-scroll moves by the visible area. Example:
		/// 800 px at 96 dpi is about 211.7 mm, and at Zoom 2 that gives LargeChange 105.
		/// </summary>
		void SetNewSizeOrZoom()
		{
			using (var graphics = this.CreateGraphics())
			{
				graphics.PageUnit = GraphicsUnit.Millimeter;
				graphics.ScaleTransform(this.Zoom, this.Zoom);
				PointF[] destination = { new PointF(base.ClientRectangle.Size.Width, (float)base.ClientRectangle.Size.Height) };
				graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, destination);
				if (m_VScrollBar != null)
					this.m_VScrollBar.LargeChange = (int)destination[0].Y;
				if (m_HScrollBar != null)
					this.m_HScrollBar.LargeChange = (int)destination[0].X;
			}
			// Invalidate(true) also repaints child controls.
			this.Invalidate(true);
		}

		internal void SetZoom(float p)
		{
			this.Zoom = p;
			this.SetNewSizeOrZoom();
		}

		/// <summary>
		/// Forwards subscriptions to the private m_SelectedReportElementsChanged delegate.
		/// </summary>
		public event EventHandler SelectedReportElementsChanged
		{
			add { m_SelectedReportElementsChanged += value; }
			remove { m_SelectedReportElementsChanged -= value; }
		}

		public ReportBase[] SelectedReportElements
		{
			get
			{
				return m_SelectedReportElements;
			}

			// Null becomes an empty array and also clears m_HoverItem. Every assignment raises the
			// event and repaints, even when the same elements are set again.
			set
			{
				if (value == null)
				{
					value = new ReportBase[0];
					m_HoverItem = null;
				}

				m_SelectedReportElements = value;
				m_SelectedReportElementsChanged?.Invoke(this, EventArgs.Empty);
				this.Invalidate();
			}
		}

		/// <summary>
		/// Reads the cursor's position at the moment of the call, converted to client coordinates,
		/// not the position stored in a mouse event.
		/// </summary>
		private Point MousePos
		{
			get
			{
				var point = PointToClient(Control.MousePosition);
				return point;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			m_DontUseMousePosForSelection = false;
			// Only single clicks increment CollectMode, so the second click of a double click adds
			// no further increment.
			if (e.Clicks == 1)
				m_UndoManager.CollectMode++;

			// Any exception below, including from the adorner drawer or from selection handlers,
			// is passed to Helper.TraceException and not rethrown.
			try
			{
				m_MousedownPos = e.Location;
				base.OnMouseDown(e);

				var world = this.ToWorld(null, e.Location);
				// Capture starts here. The full list of elements under the point is kept in
				// m_AllEleAtPoint for later use.
				m_bCapture = true;
				m_AllEleAtPoint = m_Drawer.FindElement(world).ToList();
				// A right click on an element that is already selected returns early, keeping a
				// multi-selection intact.
				if (e.Button == MouseButtons.Right && this.HoveredReportElement != null)
				{
					var selectedReportElements = SelectedReportElements;
					if (selectedReportElements.Any(reportEle => reportEle == HoveredReportElement))
						return;
				}

				// The adorner drawer gets the first chance to handle the click; when it does, the
				// selection is left unchanged.
				if (this.m_ItemAdornerDrawer.OnMouseDown(world, e))
				{
					this.Invalidate();
				}
				else
				{
					var c = m_AllEleAtPoint.FirstOrDefault();
					if (c != null)
					{
						// Only Control exactly, with no other modifier, adds to the selection.
						// Otherwise the selection is replaced by the first element found. An
						// element that is already selected is added again, not toggled.
						if (ModifierKeys == Keys.Control)
						{
							var temporarySelection = new List<ReportBase>(SelectedReportElements) { c };
							SelectedReportElements = temporarySelection.ToArray();
						}
						else
						{
							this.SelectedReportElements = new ReportBase[] { c };
						}
					}
					else
					{
						// Clicking on no element selects the report itself, so the selection is
						// never left empty by a click.
						this.SelectedReportElements = new ReportBase[] { this.m_Drawer.Report };
					}
				}
			}
			catch (Exception ex) { Helper.TraceException(ReportsOpcodes.PresentationErrors, ex); }
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
		}
	}
}
