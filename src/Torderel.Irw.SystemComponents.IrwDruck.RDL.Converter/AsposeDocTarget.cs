/*
 * Turns a stream of page-drawing calls, given in millimetres, into floating Aspose.Words shapes
 * positioned on the page, all hung off the first paragraph of the builder's current section body.
 * Start opens a page, the Draw overloads add content, and End finishes it. Rectangles and images
 * are appended as soon as they are drawn. Line segments and text are buffered per page and only
 * written in End, where touching horizontal or vertical segments are merged and adjoining text
 * pieces are grouped into shared text boxes. A static helper can afterwards place full-page
 * background images into the section headers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Drawing;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter
{
	/// <summary>
	/// Expects, for each page, one Start call, then any Draw calls, then End. Start clears the
	/// buffers, so anything not written by End before the next Start is lost.
	/// </summary>
	internal class AsposeDocTarget : ITarget
	{
		private const bool m_DontCombine = false;
		/// <summary>
		/// Target document; every shape created here belongs to it.
		/// </summary>
		private Document m_Doc;
		/// <summary>
		/// Used for page setup, for page and section breaks, and to reach the current section that
		/// receives all shapes.
		/// </summary>
		private DocumentBuilder m_Builder;
		/// <summary>
		/// True until the first Start, which sets up the page instead of inserting a break.
		/// </summary>
		private bool m_bFirst;
		/// <summary>
		/// Set by SetNextSection; the next Start then inserts a section break instead of a page
		/// break, and clears the flag.
		/// </summary>
		private bool m_DoNextSection;
		/// <summary>
		/// Corner-matching tolerance used by RectFollowsRect. It is in points, because text
		/// rectangles are converted before they are buffered.
		/// </summary>
		private static float RectFollowsRectTolerance = 0.2f;

		/// <summary>
		/// Line shapes from the current page, already in points, waiting for merging in End.
		/// </summary>
		private List<Shape> m_LineSave = new List<Shape>();
		/// <summary>
		/// Text pieces from the current page in drawing order; End groups them into text boxes.
		/// </summary>
		private List<TextSave> m_TextSave = new List<TextSave>();

		public AsposeDocTarget(Document doc)
		{
			m_Doc = doc;
			m_Builder = new DocumentBuilder(m_Doc);
			m_bFirst = true;
		}

		/// <summary>
		/// Intentionally empty: raw EMF+ records produce no output; only the typed Draw calls do.
		/// </summary>
		public void Record(EmfPlusRecordType record_type, int flags, int data_size, IntPtr data)
		{
		}

		/// <summary>
		/// Converts each edge separately, so width and height are scaled along with the position.
		/// </summary>
		private static RectangleF MillimeterToPoint(RectangleF rc)
		{
			return RectangleF.FromLTRB((float) ConvertUtil.MillimeterToPoint(rc.Left), (float) ConvertUtil.MillimeterToPoint(rc.Top),
				(float) ConvertUtil.MillimeterToPoint(rc.Right), (float) ConvertUtil.MillimeterToPoint(rc.Bottom));
		}

		private PointF MillimeterToPoint(PointF p)
		{
			return new PointF((float) ConvertUtil.MillimeterToPoint(p.X), (float) ConvertUtil.MillimeterToPoint(p.Y));
		}

		public void Draw(IEnumerable<RectangleF> rects, Pen pen, Brush brush)
		{
			rects.ForAll(rc =>
			{
				Shape shape = new Shape(m_Doc, ShapeType.Rectangle);
				// Normalizing first gives Aspose non-negative sizes even when the caller passes a
				// rectangle with negative width or height.
				rc = rc.Normalize();
				rc = MillimeterToPoint(rc);
				shape.Bounds = rc;
				shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
				shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;

				if (pen != null)
				{
					// The pen width is used directly as the stroke weight, whereas polyline pens
					// are converted from millimetres.
					shape.StrokeWeight = (double)pen.Width;
					shape.StrokeColor = pen.Color;
				}
				else
				{
					shape.StrokeWeight = 1;
					shape.StrokeColor = Color.Black;
				}

				if (brush != null)
				{
					shape.FillColor = ((SolidBrush)brush).Color;
					shape.Filled = true;
				}

				// Without a brush the rectangle keeps Aspose's default fill.
				m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(shape);
			});
		}

		/// <summary>
		/// With a brush, fills only the bounding box of the points rather than the polygon. With a
		/// pen, buffers one line shape for each consecutive pair of points. For an empty sequence
		/// combined with a brush, Min throws InvalidOperationException.
		/// </summary>
		public void Draw(IEnumerable<PointF> lines, Pen pen, Brush brush)
		{
			// cur holds the previous point. Each later point yields a segment from cur to that
			// point, and cur then moves on to it.
			PointF cur = lines.FirstOrDefault();

			if (brush != null)
			{
				// Problem mit Pfaden und eigenen Pinseln 
				// einfacher/bei weitem performater als ein Polygon darzustellen 
				RectangleF boundsf = RectangleF.FromLTRB(
					lines.Select(l => l.X).Min(),
					lines.Select(l => l.Y).Min(),
					lines.Select(l => l.X).Max(),
					lines.Select(l => l.Y).Max());

				// bei Aspose ist die Füllfarbe im Stroke und FillColor gelagert
				// Das kann nicht sein. Deshalb wird hier auf einen ShapeLine verzichtet
				// und statdessen der FillColor verwendet
				Shape shapeFill = new Shape(m_Doc, ShapeType.Rectangle);
				shapeFill.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
				shapeFill.RelativeVerticalPosition = RelativeVerticalPosition.Page;
				// Example: the points (10,10), (30,10), (30,20) fill the millimetre box from 10,10
				// to 30,20.
				shapeFill.Bounds = MillimeterToPoint(boundsf);
				shapeFill.FillColor = ((SolidBrush)brush).Color;
				shapeFill.Filled = true;
				shapeFill.Stroked = false;
				m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(shapeFill);
			}

			if (pen != null)
			{
				// The first point only serves as the starting point, so n points give n-1
				// segments.
				var skipped = lines.Skip(1);

				skipped.ForAll(p =>
				{
					Shape shape = new Shape(m_Doc, ShapeType.Line);
					RectangleF bounds = RectangleF.FromLTRB((float) ConvertUtil.MillimeterToPoint(cur.X), (float) ConvertUtil.MillimeterToPoint(cur.Y),
						(float) ConvertUtil.MillimeterToPoint(p.X), (float) ConvertUtil.MillimeterToPoint(p.Y));
					// Normalizing keeps only the box of the segment. End relies on a height of 0
					// for horizontal segments and a width of 0 for vertical ones.
					bounds = bounds.Normalize();
					shape.Bounds = bounds;
					shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
					shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
					shape.Stroked = (pen == null) ? false : true;

					if (pen != null)
					{
						// Here the pen width is treated as millimetres and converted to points.
						shape.StrokeWeight = ConvertUtil.MillimeterToPoint((double)pen.Width);
						shape.StrokeColor = pen.Color;
					}
					else
					{
						shape.StrokeWeight = 1;
						shape.StrokeColor = Color.Black;
					}
					if (brush != null)
					{
						shape.FillColor = ((SolidBrush)brush).Color;
					}

					// Not attached yet: End decides whether this shape is written as it is or
					// absorbed into a longer line.
					m_LineSave.Add(shape);
					cur = p;
				});
			}
		}

		/// <summary>
		/// Only records the text, converting its rectangle to points now; End does the layout. The
		/// font is captured as a RunFont when the call is made.
		/// </summary>
		public void Draw(string s, System.Drawing.Font font, RectangleF rc, Color textColor, StringFormat format)
		{
			m_TextSave.Add(new TextSave { Text = s, Font = new RunFont(font), Rect = MillimeterToPoint(rc), TextColor = textColor, Format = format });
		}

		private Paragraph CreateParagraph(Shape parent)
		{
			Paragraph paragraph = new Paragraph(parent.Document);
			parent.AppendChild(paragraph);
			return paragraph;
		}

		/// <summary>
		/// Builds a borderless, transparent, non-wrapping text box with zero internal margins,
		/// placed at rc in page coordinates, and attaches it immediately.
		/// </summary>
		private Shape CreateTextboxShape(RectangleF rc)
		{
			Shape parent = new Shape(m_Doc, ShapeType.TextBox);
			TextBox textbox = parent.TextBox;
			m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(parent);
			// One extra point of width and height leaves room so text that exactly fills rc is not
			// cut off.
			parent.Width = rc.Width + 1;
			parent.Height = rc.Height + 1;
			parent.Top = rc.Top;
			parent.Left = rc.Left;
			parent.DistanceBottom = 0;
			parent.DistanceTop = 0;
			parent.DistanceRight = 0;
			parent.DistanceLeft = 0;
			parent.AllowOverlap = true;
			parent.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
			parent.RelativeVerticalPosition = RelativeVerticalPosition.Page;
			parent.FillColor = Color.Transparent;
			textbox.InternalMarginBottom = 0;
			textbox.InternalMarginTop = 0;
			textbox.InternalMarginLeft = 0;
			textbox.InternalMarginRight = 0;

			parent.WrapType = WrapType.None;
			textbox.TextBoxWrapMode = TextBoxWrapMode.None;
			parent.Stroke.On = false;
			return parent;
		}

		/// <summary>
		/// The first point is the top-left corner. The far corner comes from folding all points
		/// with Max. For example, the points (0,0), (40,0), (0,30) give a 40 by 30 mm image.
		/// </summary>
		public void Draw(Image image, IEnumerable<PointF> pnts)
		{
			PointF p0 = pnts.FirstOrDefault();
			SizeF ext = new SizeF(pnts.Aggregate((current, p) => current.Max(p)));
			SizeF sz = ext - new SizeF(p0);
			Shape shape = new Shape(m_Doc, ShapeType.Image);
			RectangleF rcImage = new RectangleF(p0, sz);
			rcImage = MillimeterToPoint(rcImage);
			rcImage = rcImage.Normalize();
			shape.Bounds = rcImage;
			shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
			shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
			shape.ImageData.SetImage(image);
			m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(shape);
		}

		/// <summary>
		/// The device and pixel arguments are not used. Only rcBoundsmm affects the first page's
		/// orientation.
		/// </summary>
		public void Start(SizeF deviceSizePixel, SizeF deviceSizeMM, RectangleF rcBoundsPixel, RectangleF rcBoundsmm)
		{
			m_LineSave.Clear();
			m_TextSave.Clear();
			PageSetup pageSetup = m_Builder.PageSetup;

			// The first page needs no break. It configures A4 paper, 5 mm margins and zero header
			// and footer distances on the builder's current section.
			if (m_bFirst)
			{
				pageSetup.PaperSize = PaperSize.A4;
				// A square bounding box gives landscape, because only a strictly taller box is
				// portrait.
				pageSetup.Orientation = rcBoundsmm.Height > rcBoundsmm.Width ? Orientation.Portrait : Orientation.Landscape;
				double margin = ConvertUtil.MillimeterToPoint(5);
				pageSetup.TopMargin = margin;
				pageSetup.BottomMargin = margin;
				pageSetup.LeftMargin = margin;
				pageSetup.RightMargin = margin;
				pageSetup.HeaderDistance = 0;
				pageSetup.FooterDistance = 0;
				m_bFirst = false;
				return;
			}

			// Later sections inherit the page setup made on the first call.
			m_Builder.InsertBreak(m_DoNextSection ? BreakType.SectionBreakNewPage : BreakType.PageBreak);
			m_DoNextSection = false;
		}

		/// <summary>
		/// Serves as both the grouping key and its own comparer. yint holds the scaled Y for
		/// horizontal lines and the scaled X for vertical ones.
		/// </summary>
		private class grouplines : IEqualityComparer<grouplines>
		{
			public int yint;
			public Color color;
			public int weight;

			public bool Equals(grouplines x, grouplines y)
			{
				if (x.yint != y.yint)
				{
					return false;
				}

				if (x.color != y.color)
				{
					return false;
				}

				if (x.weight != y.weight)
				{
					return false;
				}

				return true;
			}

			public int GetHashCode(grouplines obj)
			{
				// Keys that are equal have equal fields, so they get equal sums, which keeps the
				// hash consistent with Equals.
				return yint + color.ToArgb() + weight;
			}
		}

		/// <summary>
		/// optimiere Linien:
		/// - Linien auf gleicher Höhe/gleichem X-Wert gleiche Größe, gleiche Farbe zusammenfügen
		/// </summary>
		public void End()
		{
			if (m_LineSave.Any())
			{
				// Horizontal segments are grouped by Y times 100, truncated, plus colour and
				// truncated weight. Y values 12.341 and 12.349 both give 1234 and can therefore
				// merge.
				var h = m_LineSave.Where(s => s.Bounds.Height == 0)
					.GroupBy(s => new grouplines { yint = (int)(100 * s.Bounds.Y), color = s.StrokeColor, weight = (int)s.StrokeWeight }, new grouplines());

				foreach (var lineGroup in h)
				{
					Shape shape = null;
					RectangleF rc = new RectangleF();

					// Sorting by start X lets a single pass grow a run while each next segment
					// begins inside it.
					var ordered = from s in lineGroup orderby (int)(100 * s.Bounds.X) select s;

					foreach (Shape s in ordered)
					{
						// The first shape of each run is kept and widened. Segments absorbed into
						// it are never attached.
						if (shape == null)
						{
							shape = s;
							rc = shape.Bounds;
							continue;
						}
						// Wenn aktuelles Rect an das erste mit Toleranz angrenzt, dann Rect vergrößern
						if (s.Bounds.Left.Between(rc.Left, rc.Right, dist:0.99f))
						{
							if (rc.Right < s.Bounds.Right)
							{
								rc = RectangleF.FromLTRB(rc.Left, rc.Top, s.Bounds.Right, rc.Bottom);
							}
						}
						else
						{
							// A gap ends the run: the kept shape is written with the merged bounds
							// and the current segment starts a new run. Example: 0–10, 5–20 and
							// 30–40 at the same Y become 0–20 and 30–40.
							shape.Bounds = rc;
							m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(shape);
							shape = s;
							rc = shape.Bounds;
						}
					}
					// Writes the last open run of the group.
					if (shape != null)
					{
						shape.Bounds = rc;
						m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(shape);
					}
				}
				// Same merging for vertical segments: grouped by X, sorted by Y, and extended
				// downwards.
				var v = m_LineSave.Where(s => s.Bounds.Width == 0)
					.GroupBy(s => new grouplines { yint = (int)(100 * s.Bounds.X), color = s.StrokeColor, weight = (int)s.StrokeWeight }, new grouplines());

				foreach (var lineGroup in v)
				{
					Shape shape = null;
					RectangleF rc = new RectangleF();

					var ordered = from s in lineGroup orderby (int)(100 * s.Bounds.Y) select s;

					foreach (Shape s in ordered)
					{
						if (shape == null)
						{
							shape = s;
							rc = shape.Bounds;
							continue;
						}
						// Wenn aktuelles Rect an das erste mit Toleranz angrenzt, dann Rect vergrößern
						if (s.Bounds.Top.Between(rc.Top, rc.Bottom, dist: 0.99f))
						{
							if (rc.Bottom < s.Bounds.Bottom)
							{
								rc = RectangleF.FromLTRB(rc.Left, rc.Top, rc.Right, s.Bounds.Bottom);
							}
						}
						else
						{
							shape.Bounds = rc;
							m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(shape);
							shape = s;
							rc = shape.Bounds;
						}
					}
					if (shape != null)
					{
						shape.Bounds = rc;
						m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(shape);
					}
				}

				// Diagonal segments cannot be merged and are attached unchanged.
				var other = from s in m_LineSave
									 where s.Bounds.Height != 0
												&& s.Bounds.Width != 0
									 select s;

				foreach (var s in other)
				{
					m_Builder.CurrentSection.Body.FirstParagraph.AppendChild(s);
				}
			}

			if (m_TextSave.Any())
			{
				// rcPrec is the area covered by the paragraph currently being filled. It starts
				// empty, and paragraph starts null, so the first piece always opens a text box.
				RectangleF rcPrec = new RectangleF();
				Paragraph paragraph = null;
				foreach (TextSave ts in m_TextSave)
				{
					// Pieces are compared only with the previous piece, in the order they were
					// drawn.
					RectFollowsRectEnum follows = RectFollowsRect(rcPrec, ts.Rect);

					// Text that does not adjoin the previous piece gets its own text box.
					if (follows == RectFollowsRectEnum.nix || paragraph == null)
					{
						paragraph = CreateParagraph(CreateTextboxShape(ts.Rect));
						paragraph.AppendChild(ts.toRun(m_Doc));
						rcPrec = ts.Rect;
					}
					else
					{
						Run run = ts.toRun(m_Doc);
						Shape shape = paragraph.ParentNode as Shape;
						Guard.ArgumentMatchesCondition(shape != null, "ParentNode not a Shape");
						// Text directly below starts a new paragraph in the same box. Text
						// directly to the right joins the current paragraph.
						if (follows == RectFollowsRectEnum.vertikal)
						{
							paragraph = CreateParagraph(shape);
							rcPrec = ts.Rect;
						}
						else
						{
							// The horizontal case widens the covered area up to the new piece's
							// right edge.
							rcPrec = RectangleF.FromLTRB(rcPrec.Left, rcPrec.Top, ts.Rect.Right, rcPrec.Bottom);
						}
						paragraph.AppendChild(run);
						RectangleF shapeBounds = shape.Bounds;
						// Grows the box only to the right and downwards, so that it covers
						// everything appended so far.
						if (rcPrec.Right > shapeBounds.Right)
						{
							shapeBounds = RectangleF.FromLTRB(shapeBounds.Left, shapeBounds.Top, rcPrec.Right, shapeBounds.Bottom);
						}
						if (rcPrec.Bottom > shapeBounds.Bottom)
						{
							shapeBounds = RectangleF.FromLTRB(shapeBounds.Left, shapeBounds.Top, shapeBounds.Right, rcPrec.Bottom);
						}
						shapeBounds.Width += 1.0f;
						shapeBounds.Height += 1.0f;

						shape.Bounds = shapeBounds;
					}
				}
			}
		}

		private enum RectFollowsRectEnum
		{
			nix,
			horizontal,
			vertikal
		}

		/// <summary>
		/// Returns vertikal when rc2 starts at rc1's bottom-left corner, and horizontal when rc2's
		/// left edge matches rc1's right edge at both top and bottom (same height, side by side).
		/// Otherwise it returns nix. All corner tests use RectFollowsRectTolerance.
		/// </summary>
		private static RectFollowsRectEnum RectFollowsRect(RectangleF rc1, RectangleF rc2)
		{
			// The Left|Top result is taken to mean that the given point sits at rc2's top-left
			// corner.
			RectangleFEx.PositionAtEnum posBorn = rc2.PositionAt(rc1.BottomLeft(), RectFollowsRectTolerance);

			if (posBorn == (RectangleFEx.PositionAtEnum.Left | RectangleFEx.PositionAtEnum.Top))
			{
				return RectFollowsRectEnum.vertikal;
			}

			RectangleFEx.PositionAtEnum posDown = rc2.PositionAt(rc1.TopRight(), RectFollowsRectTolerance);
			if (posDown == (RectangleFEx.PositionAtEnum.Left | RectangleFEx.PositionAtEnum.Top))
			{
				// A matching top alone is not enough: the bottom-right corner must also meet rc2's
				// bottom-left.
				posDown = rc2.PositionAt(rc1.BottomRight(), RectFollowsRectTolerance);

				if (posDown == (RectangleFEx.PositionAtEnum.Left | RectangleFEx.PositionAtEnum.Bottom))
				{
					return RectFollowsRectEnum.horizontal;
				}
			}
			return RectFollowsRectEnum.nix;
		}

		/// <summary>
		/// Affects only the next Start call, which starts a new section rather than just a new
		/// page.
		/// </summary>
		internal void SetNextSection()
		{
			m_DoNextSection = true;
		}

		/// <summary>
		/// Inserts background images into the page headers of all sections of the specified document.
		/// </summary>
		/// <param name="doc">Document to process.</param>
		internal static void InsertPageBackgroundImage(Document doc, Image image1, Image image2)
		{
			// Each image is wrapped once in a paragraph that serves as a template; every header
			// receives its own clone.
			Paragraph watermarkPara = null;
			Paragraph watermarkParaDef = null;
			if (image1 != null)
			{
				Shape watermarkShape = CreateWatermark(doc, image1);
				watermarkPara = new Paragraph(doc);
				watermarkPara.AppendChild(watermarkShape);
			}

			if (image2 != null)
			{
				Shape watermarkShapeDef = CreateWatermark(doc, image2);
				watermarkParaDef = new Paragraph(doc);
				watermarkParaDef.AppendChild(watermarkShapeDef);
			}

			// Without image1 nothing is inserted, even when image2 is given.
			if (watermarkPara == null)
			{
				return;
			}

			foreach (Section sect in doc.Sections)
			{
				// Turning on separate first-page and odd/even headers lets image1 appear only on
				// each section's first page and image2 on all other pages.
				sect.PageSetup.DifferentFirstPageHeaderFooter = true;
				sect.PageSetup.OddAndEvenPagesHeaderFooter = true;
				InsertWatermarkIntoHeader(watermarkPara, sect, HeaderFooterType.HeaderFirst);
				if (watermarkParaDef != null)
				{
					InsertWatermarkIntoHeader(watermarkParaDef, sect, HeaderFooterType.HeaderEven);
					InsertWatermarkIntoHeader(watermarkParaDef, sect, HeaderFooterType.HeaderPrimary);
				}
			}
		}

		private static Shape CreateWatermark(Document doc, Image image)
		{
			Shape watermark = new Shape(doc, ShapeType.Image);

			// Setup buildIn formatting properties.
			watermark.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
			watermark.RelativeVerticalPosition = RelativeVerticalPosition.Page;
			watermark.WrapType = WrapType.None;

			watermark.VerticalAlignment = VerticalAlignment.Center;
			watermark.HorizontalAlignment = HorizontalAlignment.Center;

			// The size comes from the first section's page. Sections with a different page size
			// still get this size, centred.
			RectangleF pageRect = new RectangleF(0, 0, (float)doc.FirstSection.PageSetup.PageWidth, (float)doc.FirstSection.PageSetup.PageHeight);
			watermark.Bounds = pageRect;
			watermark.ImageData.SetImage(image);

			return watermark;
		}

		/// <summary>
		/// Insert a copy of the specified paragraph into the specified header/footer type of a section.
		/// </summary>
		private static void InsertWatermarkIntoHeader(Paragraph watermarkPara, Section sect,
														HeaderFooterType headerType)
		{
			// A header that already exists is kept, and the watermark is appended after its
			// current content.
			HeaderFooter header = sect.HeadersFooters[headerType];

			if (header == null)
			{
				// There is no header of the specified type in the current section, create it.
				header = new HeaderFooter(sect.Document, headerType);
				sect.HeadersFooters.Add(header);
			}

			// Insert a clone of the watermark into the header.
			header.AppendChild(watermarkPara.Clone(true));
		}

		/// <summary>
		/// Buffered text piece. Rect is already in points. Format is stored, but toRun does not
		/// apply it.
		/// </summary>
		private class TextSave
		{
			internal string Text { get; set; }
			internal RunFont Font { get; set; }
			internal RectangleF Rect { get; set; }
			internal Color TextColor { get; set; }
			internal StringFormat Format { get; set; }

			internal Run toRun(DocumentBase doc)
			{
				Run run = new Run(doc);
				run.Text = Text;
				run.Font.Name = Font.Name;
				// The height in points becomes the font size. The underline maps only to single or
				// none.
				run.Font.Size = Font.HeightinPoints;
				run.Font.Bold = Font.Bold;
				run.Font.Italic = Font.Italic;
				run.Font.StrikeThrough = Font.StrikeOut;
				run.Font.Underline = Font.Underline ? Underline.Single : Underline.None;
				run.Font.Color = TextColor;
				return run;
			}
		}
	}
}
