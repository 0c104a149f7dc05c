/*
 * Receives drawing output. Record takes raw EMF+ records as a pointer plus a size, and the Draw
 * overloads take rectangles, point sequences, text and images. Start takes the device size and
 * bounds in both pixels and millimetres; End takes no arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter
{
    public interface ITarget
    {
        void Record(EmfPlusRecordType record_type, int flags, int data_size, IntPtr data);
        void Draw(IEnumerable<RectangleF> rects, Pen pen, Brush brush);
        /// <summary>
        /// Differs from the rectangle overload above only by its element type, PointF instead of
        /// RectangleF.
        /// </summary>
        void Draw(IEnumerable<PointF> lines, Pen pen, Brush brush);
        void Draw(string s, Font font, RectangleF rc, Color textColor, StringFormat format);
        void Draw(Image image, IEnumerable<PointF> pnts);

        void Start(SizeF deviceSizePixel, SizeF deviceSizeMM, RectangleF rcBoundsPixel, RectangleF rcBoundsmm);
        void End();
    }
}
