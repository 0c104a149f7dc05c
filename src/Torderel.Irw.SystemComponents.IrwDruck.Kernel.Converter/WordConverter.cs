/*
 * Turns a Word document, given as RTF text or as an already loaded Document, into RDL report XML,
 * building on DocConverter's page building. ConvertToRdl and MergeRtfAndBmpToRDL replace the
 * inherited Report with one made from the document and fill it with editable items through
 * CreateEditPage; MergeRtfAndBmpToRDL then adds a bitmap as an embedded image. The static
 * CreateImagePage instead renders the first page to a picture. For EMF it shifts the picture by
 * the first non-white row and column found by GetTopLeftPixel, then places it in a report the
 * caller supplies. MovetoInPixel draws an image onto a new EMF canvas, offset by a rectangle's
 * location.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Fonts;
using Aspose.Words.Saving;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using RectangleF = System.Drawing.RectangleF;
using Point = System.Drawing.Point;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    public class WordConverter : DocConverter
    {
        public WordConverter(string rtfString)
            : base(rtfString)
        {

        }

        /// <summary>
        /// Used by ConverterBase.FileToRdl with a Document already parsed from a file.
        /// </summary>
        internal WordConverter(Document doc)
            : base(doc)
        {

        }

        /// <summary>
        /// Each call replaces Report with a fresh one, so repeated calls rebuild from the document
        /// instead of adding to earlier output.
        /// </summary>
        public string ConvertToRdl(bool wordSeitenrandVerwenden = true)
        {
            Report = Helper.CreateReport(DocAspose);
            CreateEditPage();
            string res = Report.XEle.ToString();
            return res;

        }

        /// <summary>
        /// Round-trips the XML from ConvertToRdl through a memory stream so Report.Load can parse
        /// it into the model. The writer is flushed and the stream rewound first; otherwise Load
        /// would read an empty or partial stream.
        /// </summary>
        public RDL.Model.Report ConvertToRdlReport(ReportFormat reportFormat, GraphicFormat graphicFormat = GraphicFormat.jpeg, int dpi = 300, bool wordSeitenrandVerwenden = true)
        {
            string res = ConvertToRdl();
            var ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);

            sw.Write(res);
            sw.Flush();
            ms.Position = 0;
            RDL.Model.Report rep = RDL.Model.Report.Load(ms);
            return rep;
        }

        /// <summary>
        /// Builds the editable report as ConvertToRdl does, then adds the bitmap once: as embedded
        /// BMP data and as a body image item that refers to it by the name "Bitmap1".
        /// </summary>
        public string MergeRtfAndBmpToRDL(Stream bmp)
        {
            var ms = new MemoryStream();
            Report = Helper.CreateReport(DocAspose);
            CreateEditPage();
            // Re-encoding as BMP makes the embedded bytes match the image/bmp MIME type, whatever
            // format the input stream held.
            Bitmap b = new Bitmap(bmp);
            b.Save(ms, ImageFormat.Bmp);
            byte[] imagetrans = ms.ToArray();

            RDL.Model.Image img = Report.CreateImage();
            img.Width = new RDLSize(b.Width, RDLSize.UnitType.point);
            // The width in points is converted with ToMM and divided by the resolution factor
            // relative to 96 dpi. Above 180 the width is capped at 180 mm, and fDif keeps the
            // reduction ratio for the height. Example: 1200 px at 96 dpi gives hr 1 and 1200 pt,
            // about 423 mm, so fDif is about 0.425.
            float hr = b.HorizontalResolution / 96F;
            float fh = img.Width.ToMM() / hr;
            float fDif = 1;
            if (fh > 180F)
            {
                img.Width = new RDLSize(180F, RDLSize.UnitType.mm);
                fDif = 180F / fh;
            }
            else
                img.Width = 180F;

            // The height uses the same resolution factor and fDif so proportions are kept.
            // Example: 900 px at 96 dpi with fDif 0.4252 gives 382.7, truncated to 382 points.
            float vr = b.VerticalResolution / 96F;
            float ff = ((float)b.Height / vr) * fDif;
            img.Height = new RDLSize((int)ff, RDLSize.UnitType.point);

            img.Top = new RDLSize(16F, RDLSize.UnitType.mm);
            img.Left = new RDLSize(16F, RDLSize.UnitType.mm);
            img.Source = RDL.Model.Image.SourceEnum.Embedded;
            img.Sizing = RDL.Model.Image.SizingEnum.FitProportional;
            img.Name = "Bitmap1";
            img.Value = img.Name;
            img.MIMEType = "image/bmp";

            // The embedded image's name equals img.Value, which is how the image item finds its
            // data.
            RDL.Model.EmbeddedImage ebimg = Report.CreateEmbeddedImage();
            ebimg.Name = img.Name;
            ebimg.ImageData = System.Convert.ToBase64String(imagetrans);
            ebimg.MIMEType = "image/bmp";
            // Makes sure the EmbeddedImages collection exists before adding to it, as
            // CreateImagePage does when it is null.
            Report.CreateEmbeddedImages();
            Report.EmbeddedImages.Add(ebimg);
            Report.Body.ReportItems.Add(img);
            // Moves one textbox, found by a fixed generated name, to 20 mm from the top and left;
            // if CreateEditPage produced no element with that name, nothing moves.
            var textbox = Report.FindElementByName("Page01_C002Rect0_Page01_C002Body0") as RDL.Model.Textbox;
            if (textbox != null)
            {
                textbox.Left = new RDLSize(20, RDLSize.UnitType.mm);
                textbox.Top = new RDLSize(20, RDLSize.UnitType.mm);
            }
            string res = Report.XEle.ToString();
            return res;
        }

        /// <summary>
        /// Renders only page index 0 (PageCount 1, idx 0), so a multi-page document contributes
        /// just its first page. A dpi of 0 or less falls back to 300. Results are added to
        /// reportIn, and position is adjusted along the way.
        /// </summary>
        public static void CreateImagePage(Document doc, RDL.Model.Report reportIn, GraphicFormat graphicFormat, int dpi, Torderel.Irw.SystemComponents.IrwDruck.RDL.PaddingF position)
        {
            // Sets Aspose's static default font, so the setting also applies to other conversions
            // in the process.
            Aspose.Words.Fonts.FontSettings.DefaultFontName = "Arial";
            var h = new HandleDocumentWarnings();
            // JPEG stays selected when graphicFormat matches none of the cases.
            SaveFormat saveFormat = SaveFormat.Jpeg;
            string mimetype = "image/jpeg";
            switch (graphicFormat)
            {
                case GraphicFormat.emf:
                    {
                        saveFormat = SaveFormat.Emf;
                        mimetype = "image/bmp";
                        break;
                    }
                case GraphicFormat.jpeg:
                    {
                        saveFormat = SaveFormat.Jpeg;
                        mimetype = "image/jpeg";
                        break;
                    }
                case GraphicFormat.png:
                    {
                        saveFormat = SaveFormat.Png;
                        mimetype = "image/png";
                        break;
                    }
                case GraphicFormat.Gif:
                    {
                        saveFormat = SaveFormat.Gif;
                        mimetype = "image/gif";
                        break;
                    }
            }
            var iso = new ImageSaveOptions(saveFormat) { PageCount = 1, Resolution = (dpi <= 0 ? 300 : dpi), JpegQuality = 100 };
            // Created only when missing, so images already embedded in reportIn are kept.
            if (reportIn.EmbeddedImages == null)
                reportIn.CreateEmbeddedImages();
            Point start = new Point();
            int idx = 0;
            var ms = new MemoryStream();
            iso.PageIndex = idx;
            doc.Save(ms, iso);
            // Suche obersten linksten schwarzen Punkt
            byte[] ba;
            // For EMF, the first non-white row and column are located and the metafile is shifted
            // by their negated values, converted to pixels at 96 dpi, so the content starts at the
            // origin. Example: start (20, 15) moves the drawing left by the pixel value of 20 and
            // up by that of 15.
            if (graphicFormat == GraphicFormat.emf)
            {
                var stream = RDL.EMFStream.Create(ms);
                start = GetTopLeftPixel(stream);
                var r = new RectangleF();
                r.Size = stream.Size;
                if (position.Right >= 150 && start.X >= 150)
                    position.Left = 165; // default wenn dieses auf fullpage gestellt wird!
                r.X = (float)RDL.ReportHelper.ToPixels(-start.X, 96);
                r.Y = (float)RDL.ReportHelper.ToPixels(-start.Y, 96);
                var img = stream.MovetoInPixel(r);
                ba = RDL.EMFStream.MetafileToByteArray(img);

                // A negative Top is replaced by the found offset, so the image lands where its
                // content began on the rendered page.
                if (position.Top < 0)
                {
                    position.Top = start.Y;
                    position.Left = start.X;
                }
            }
            else
            {
                // Raster formats are not trimmed: position and start are zeroed, and the rendered
                // bytes are embedded as they are.
                position.Top = 0;
                position.Left = 0;
                start.X = 0;
                start.Y = 0;
                ba = ms.GetBuffer();
            }
            RDL.Model.Image img1 = reportIn.CreateImage();
            // Each size is the smaller of the space left after the requested position and after
            // the found start, within 296 by 209. Example: Top 20 and start.Y 15 give a height of
            // min(276, 281) = 276.
            img1.Height = (RDLSize)(float)Math.Min(296 - position.Top, 296 - start.Y);
            img1.Width = (RDLSize)(float)Math.Min(209 - position.Left, 209 - start.X);
            img1.Top = (RDLSize)(float)position.Top;
            img1.Left = (RDLSize)(float)position.Left;
            // keine skalierung wenn emf oder kein dpi wert gesetzt war, sonst überskalierung durch top & left trans und skalierung!
            img1.Sizing = (graphicFormat == GraphicFormat.emf || dpi == 96) ? RDL.Model.Image.SizingEnum.Clip : RDL.Model.Image.SizingEnum.FitProportional;
            img1.Source = RDL.Model.Image.SourceEnum.Embedded;
            // Since idx is 0 the name is "page1"; the same name links the image item to its
            // embedded data.
            img1.Name = string.Format("page{0}", idx + 1);
            img1.Value = img1.Name;
            img1.MIMEType = mimetype;
            RDL.Model.EmbeddedImage ebimg = reportIn.CreateEmbeddedImage();
            ebimg.Name = img1.Name;

            ebimg.ImageData = Convert.ToBase64String(ba);
            ebimg.MIMEType = mimetype;
            reportIn.EmbeddedImages.Add(ebimg);
            reportIn.Body.ReportItems.Add(img1);
            // Tags the report with the custom property Hintergrunddoc, whose value is the text
            // <Scale>false</Scale>.
            var pro = (RDL.Model.CustomProperty)RDL.Model.CustomProperty.Create();
            pro.SetName("Hintergrunddoc");
            pro.Value = "<Scale>false</Scale>";
            reportIn.GetCustomProperties().Add(pro);
        }

        /// <summary>
        /// Creates an empty EMF+Dual metafile the size of r, using a 1×1 bitmap's device context as
        /// reference, then draws img unscaled at r's location. A negative r.X or r.Y shifts the
        /// content up and left, and anything outside the canvas is cut off. Exceptions are rethrown
        /// unchanged.
        /// </summary>
        public static System.Drawing.Image MovetoInPixel(System.Drawing.Image img, RectangleF r)
        {
            System.Drawing.Image newM = null;
            try
            {
                //Create an EMF metafile
                var refBan = new System.Drawing.Bitmap(1, 1);
                using (Graphics dc = Graphics.FromImage(refBan))
                {
                    IntPtr hdc = dc.GetHdc();
                    newM = new Metafile(hdc, new RectangleF(0.0f, 0.0f, r.Width, r.Height), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                    // The Graphics cannot draw while its HDC is held, so the device context is
                    // released right after the metafile is created.
                    dc.ReleaseHdc();
                }

                //Create a graphics context, set the resolution and translate the origin to the required position
                using (Graphics gr = Graphics.FromImage(newM))
                {
                    gr.PageUnit = GraphicsUnit.Pixel;
                    // DrawImageUnscaled uses only the location of the rounded rectangle and
                    // ignores its size.
                    gr.DrawImageUnscaled(img, System.Drawing.Rectangle.Round(r));
                }
            }
            catch (Exception)
            {
                throw;
            }
            return newM;
        }

        /// <summary>
        /// Rasterizes the image and scans it twice: row by row for the first row holding any pixel
        /// that is not pure white, then column by column for the first such column. Each index is
        /// multiplied by 0.2646 and truncated, and the two hits can come from different pixels.
        /// Example: row 100 and column 57 give (15, 26). An all-white image, or any exception,
        /// gives (0, 0).
        /// </summary>
        static Point GetTopLeftPixel(System.Drawing.Image mf)
        {
            int x, y, top = 0, left = 0;
            try
            {
                Bitmap bmp = new Bitmap(mf);
                bool found = false;
                // The !found check stops the outer loop once the inner loop has broken out on a
                // hit.
                for (y = 0; y < bmp.Height && !found; y++)
                {
                    for (x = 0; x < bmp.Width; x++)
                    {
                        System.Drawing.Color c = bmp.GetPixel(x, y);
                        if (c.R != 255 || c.B != 255 || c.G != 255)
                        {
                            top = (int)(y * 0.2646f);
                            found = true;
                            break;
                        }
                    }
                }
                // found is reset so the column scan runs on its own.
                found = false;
                for (x = 0; x < bmp.Width && !found; x++)
                {
                    for (y = 0; y < bmp.Height; y++)
                    {
                        System.Drawing.Color c = bmp.GetPixel(x, y);
                        if (c.R != 255 || c.B != 255 || c.G != 255)
                        {
                            left = (int)(x * 0.2646f);
                            found = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, e);
                left = 0;
                top = 0;
            }
            return new Point(left, top);
        }
        
        /// <summary>
        /// Same scan as the Image overload, run on the EMFStream's metafile; CreateImagePage calls
        /// this overload.
        /// </summary>
        static Point GetTopLeftPixel(Torderel.Irw.SystemComponents.IrwDruck.RDL.EMFStream mf)
        {
            int x, y, top = 0, left = 0;
            try
            {
                var bmp = new Bitmap(mf.Metafile());
                bool found = false;
                for (y = 0; y < bmp.Height && !found; y++)
                {
                    for (x = 0; x < bmp.Width; x++)
                    {
                        System.Drawing.Color c = bmp.GetPixel(x, y);
                        if (c.R != 255 || c.B != 255 || c.G != 255)
                        {
                            top = (int)(y * 0.2646f);
                            found = true;
                            break;
                        }
                    }
                }
                found = false;
                for (x = 0; x < bmp.Width && !found; x++)
                {
                    for (y = 0; y < bmp.Height; y++)
                    {
                        System.Drawing.Color c = bmp.GetPixel(x, y);
                        if (c.R != 255 || c.B != 255 || c.G != 255)
                        {
                            left = (int)(x * 0.2646f);
                            found = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the point falls back to (0, 0), so CreateImagePage then shifts
                // nothing.
                Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, e);
                left = 0;
                top = 0;
            }
            return new Point(left, top);
        }

    }
}
