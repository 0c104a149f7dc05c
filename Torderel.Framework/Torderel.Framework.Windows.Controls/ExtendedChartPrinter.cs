using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Draws a chart that is not shown on screen, for printing: into a graphics or a metafile.
    /// </summary>
    public sealed class ExtendedChartPrinter : IDisposable
    {
        /// <summary>
        ///     Creates the printer with its own chart.
        /// </summary>
        public ExtendedChartPrinter()
        {
            this.ExtendedChart = new ExtendedChart { PaintingMode = PaintingMode.Print };
        }

        /// <summary>Gets the chart that is printed.</summary>
        public ExtendedChart ExtendedChart { get; private set; }

        /// <summary>Draws the chart into the graphics.</summary>
        /// <param name="graphics">Where to draw.</param>
        /// <param name="size">The size of the area.</param>
        public void RenderContent(Graphics graphics, Size size)
        {
            this.ExtendedChart.RenderContent(graphics, size);
        }

        /// <summary>Draws the chart into a new metafile of the given size.</summary>
        /// <param name="size">The size in pixels.</param>
        /// <param name="paintingMode">How the chart is drawn.</param>
        /// <returns>The metafile.</returns>
        public Metafile CreateMetafile(Size size, PaintingMode paintingMode)
        {
            this.ExtendedChart.PaintingMode = paintingMode;
            using (var reference = new Bitmap(1, 1))
            using (Graphics referenceGraphics = Graphics.FromImage(reference))
            {
                IntPtr hdc = referenceGraphics.GetHdc();
                Metafile metafile;
                try
                {
                    metafile = new Metafile(hdc, new Rectangle(Point.Empty, size), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                }
                finally
                {
                    referenceGraphics.ReleaseHdc(hdc);
                }

                using (Graphics graphics = Graphics.FromImage(metafile))
                {
                    this.ExtendedChart.RenderContent(graphics, size);
                }

                return metafile;
            }
        }

        /// <summary>Releases the chart.</summary>
        public void Dispose()
        {
            this.ExtendedChart.Dispose();
        }
    }
}
