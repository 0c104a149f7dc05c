// Stands in for Aspose.Words.Saving and Aspose.Words.Rendering (the Aspose document library's save options and
// page rendering): the options of saving, page images drawn from the layout with GDI+, and the page info.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Layout;
using Aspose.Words.Rendering;
using Aspose.Words.Tables;

namespace Aspose.Words.Saving
{
    /// <summary>Options of saving.</summary>
    public class SaveOptions
    {
        /// <summary>Options for the format.</summary>
        public SaveOptions(SaveFormat saveFormat)
        {
            this.SaveFormat = saveFormat;
        }

        /// <summary>The format saved in.</summary>
        public SaveFormat SaveFormat { get; set; }
    }

    /// <summary>Options of saving pages as images.</summary>
    public class ImageSaveOptions : SaveOptions
    {
        /// <summary>Options for the image format: all pages from the first, at 96 dpi.</summary>
        public ImageSaveOptions(SaveFormat saveFormat)
            : base(saveFormat)
        {
            this.PageCount = int.MaxValue;
            this.Resolution = 96;
            this.JpegQuality = 95;
        }

        /// <summary>The index of the first page saved.</summary>
        public int PageIndex { get; set; }

        /// <summary>The number of pages saved; an image format holds one page, so the first of them is saved.</summary>
        public int PageCount { get; set; }

        /// <summary>The resolution in dots per inch.</summary>
        public float Resolution { get; set; }

        /// <summary>The JPEG quality, 0 to 100.</summary>
        public int JpegQuality { get; set; }
    }
}

namespace Aspose.Words.Rendering
{
    /// <summary>The size and orientation of a page.</summary>
    public class PageInfo
    {
        internal PageInfo(PageSetup pageSetup)
        {
            this.WidthInPoints = (float)pageSetup.PageWidth;
            this.HeightInPoints = (float)pageSetup.PageHeight;
            this.PaperSize = pageSetup.PaperSize;
            this.Landscape = pageSetup.Orientation == Orientation.Landscape;
        }

        /// <summary>The width in points.</summary>
        public float WidthInPoints { get; private set; }

        /// <summary>The height in points.</summary>
        public float HeightInPoints { get; private set; }

        /// <summary>The paper size.</summary>
        public PaperSize PaperSize { get; private set; }

        /// <summary>Whether the page is landscape.</summary>
        public bool Landscape { get; private set; }

    }
}

namespace Aspose.Words
{
    /// <summary>Draws laid out pages with GDI+.</summary>
    internal static class PageRenderer
    {
        internal static void Save(Document document, Stream stream, Saving.ImageSaveOptions options)
        {
            // Only the one page at PageIndex is drawn, and an index past either end moves to the
            // nearest page. PageCount is never read, so no output ever holds more than one page,
            // while Aspose.Words puts several pages into one TIFF.
            LayoutEntity page = document.Layout.Pages[Math.Min(Math.Max(0, options.PageIndex), document.Layout.Pages.Count - 1)];
            float scale = options.Resolution / 72f;
            int width = (int)Math.Ceiling(page.Rectangle.Width * scale);
            int height = (int)Math.Ceiling(page.Rectangle.Height * scale);
            if (options.SaveFormat == SaveFormat.Emf)
            {
                using (var reference = new Bitmap(1, 1))
                using (Graphics referenceGraphics = Graphics.FromImage(reference))
                {
                    IntPtr hdc = referenceGraphics.GetHdc();
                    try
                    {
                        using (var metafile = new Metafile(stream, hdc, new RectangleF(0, 0, page.Rectangle.Width, page.Rectangle.Height), MetafileFrameUnit.Point, EmfType.EmfPlusDual))
                        using (Graphics graphics = Graphics.FromImage(metafile))
                        {
                            graphics.PageUnit = GraphicsUnit.Point;
                            Draw(page, graphics);
                        }
                    }
                    finally
                    {
                        referenceGraphics.ReleaseHdc(hdc);
                    }
                }

                return;
            }

            using (var bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height)))
            {
                bitmap.SetResolution(options.Resolution, options.Resolution);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.PageUnit = GraphicsUnit.Pixel;
                    graphics.ScaleTransform(scale, scale);
                    Draw(page, graphics);
                }

                if (options.SaveFormat == SaveFormat.Jpeg)
                {
                    ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    var parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)options.JpegQuality);
                    bitmap.Save(stream, codec, parameters);
                }
                else
                {
                    // Any format other than BMP, GIF, JPEG and EMF, TIFF included, is encoded as
                    // PNG here, while Aspose.Words writes each image format in its own encoding.
                    bitmap.Save(stream, options.SaveFormat == SaveFormat.Bmp ? ImageFormat.Bmp : options.SaveFormat == SaveFormat.Gif ? ImageFormat.Gif : ImageFormat.Png);
                }
            }
        }

        /// <summary>
        /// Only cell shading and borders, text spans, pictures and the outlines of stroked shapes
        /// are painted. Paragraph borders and shading, shape fills and page borders, which
        /// Aspose.Words renders, never appear.
        /// </summary>
        private static void Draw(LayoutEntity entity, Graphics graphics)
        {
            var cell = entity.Node as Cell;
            if (entity.Type == LayoutEntityType.Cell && cell != null)
            {
                Color back = cell.CellFormat.Shading.BackgroundPatternColor;
                if (!back.IsEmpty && back.A > 0)
                {
                    using (var brush = new SolidBrush(back))
                    {
                        graphics.FillRectangle(brush, entity.Rectangle);
                    }
                }

                DrawBorders(graphics, cell.CellFormat.Borders, entity.Rectangle);
            }

            if (entity.Type == LayoutEntityType.Span)
            {
                DrawSpan(entity, graphics);
            }

            foreach (LayoutEntity child in entity.Children)
            {
                Draw(child, graphics);
            }
        }

        private static void DrawSpan(LayoutEntity span, Graphics graphics)
        {
            var shape = span.Node as Shape;
            if (shape != null)
            {
                // A floating shape is drawn at its Left and Top taken as page coordinates,
                // whatever its relative position settings say. Aspose.Words places it relative to
                // its anchor, margin or page as those settings direct.
                RectangleF bounds = shape.WrapType == WrapType.Inline ? span.Rectangle : new RectangleF((float)shape.Left, (float)shape.Top, (float)shape.Width, (float)shape.Height);
                if (shape.HasImage)
                {
                    using (Image image = shape.ImageData.ToImage())
                    {
                        graphics.DrawImage(image, bounds);
                    }
                }
                else if (shape.Stroked)
                {
                    using (var pen = new Pen(shape.StrokeColor.IsEmpty ? Color.Black : shape.StrokeColor, (float)shape.StrokeWeight))
                    {
                        if (shape.ShapeType == ShapeType.Line || shape.ShapeType == ShapeType.StraightConnector1)
                        {
                            graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
                        }
                        else
                        {
                            graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                        }
                    }
                }

                return;
            }

            if ((span.Kind == "TEXT" || span.Kind == "SPACES") && span.Font != null && !string.IsNullOrEmpty(span.Text))
            {
                using (System.Drawing.Font font = span.Font.ToGdiFont(GraphicsUnit.World))
                using (var brush = new SolidBrush(span.Font.Color.IsEmpty ? Color.Black : span.Font.Color))
                {
                    graphics.DrawString(span.Text, font, brush, span.Rectangle.Location, StringFormat.GenericTypographic);
                }
            }
        }

        private static void DrawBorders(Graphics graphics, BorderCollection borders, RectangleF r)
        {
            DrawBorder(graphics, borders.Top, r.Left, r.Top, r.Right, r.Top);
            DrawBorder(graphics, borders.Bottom, r.Left, r.Bottom, r.Right, r.Bottom);
            DrawBorder(graphics, borders.Left, r.Left, r.Top, r.Left, r.Bottom);
            DrawBorder(graphics, borders.Right, r.Right, r.Top, r.Right, r.Bottom);
        }

        private static void DrawBorder(Graphics graphics, Border border, float x1, float y1, float x2, float y2)
        {
            if (!border.IsVisible)
            {
                return;
            }

            using (var pen = new Pen(border.Color.IsEmpty ? Color.Black : border.Color, (float)Math.Max(0.25, border.LineWidth)))
            {
                graphics.DrawLine(pen, x1, y1, x2, y2);
            }
        }
    }
}
