/*
 * Walks an EMF stream record by record, replays a small part of the GDI drawing state, and reports
 * shapes and text to Target in millimetres. Convert resets the state, then reads each record's
 * type and size and passes the payload after that 8-byte prefix to Record. Record either updates
 * the shared state (object table, selected font, pen and brush, text colour and alignment, current
 * position, world transform and its save stack) or emits a drawing call. Points go through ToMM,
 * which uses the scale taken from the header, so drawing records are scaled correctly only after a
 * header. EMF+ records inside comments are forwarded one at a time through unmanaged copies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter
{
    /// <summary>
    /// Reads a recorded page (an EMF stream, as the renderer's EMF device writes it) record by
    /// record and hands what is drawn on it to the <see cref="Target"/> in millimetres: the page
    /// (Start/End), text, lines, polygons and rectangles of the GDI records, and the EMF+ records
    /// embedded in comments (Record).
    /// </summary>
    public class EmfConverter
    {
        #region record types and structures

        /// <summary>
        /// EMF record type numbers; Record's switch ignores every other type.
        /// </summary>
        private const int EMR_HEADER = 1, EMR_POLYLINE = 4, EMR_EOF = 14, EMR_SETTEXTALIGN = 22, EMR_SETTEXTCOLOR = 24,
            EMR_MOVETOEX = 27, EMR_SAVEDC = 33, EMR_RESTOREDC = 34, EMR_SETWORLDTRANSFORM = 35, EMR_MODIFYWORLDTRANSFORM = 36,
            EMR_SELECTOBJECT = 37, EMR_CREATEPEN = 38, EMR_CREATEBRUSHINDIRECT = 39, EMR_DELETEOBJECT = 40,
            EMR_RECTANGLE = 43, EMR_LINETO = 54, EMR_COMMENT = 70, EMR_EXTCREATEFONTINDIRECTW = 82, EMR_EXTTEXTOUTW = 84,
            EMR_POLYGON16 = 86, EMR_POLYLINE16 = 87, EMR_POLYLINETO16 = 89, EMR_EXTCREATEPEN = 95;

        private const int EmfPlusSignature = 0x2B464D45; // "EMF+"
        /// <summary>
        /// TA_BASELINE (24) contains the TA_BOTTOM bit (8), so TextOut must test baseline first.
        /// </summary>
        private const uint TA_BASELINE = 24, TA_BOTTOM = 8;

        /// <summary>The extended logical pen of EMR_EXTCREATEPEN.</summary>
        public static class EXTLOGPEN
        {
            /// <summary>
            /// The low values are alternatives rather than bits, and PS_COSMETIC and PS_SOLID are
            /// both zero, so Enum.HasFlag reports those two for every style.
            /// </summary>
            [Flags]
            public enum PenStyle
            {
                PS_COSMETIC = 0x00000000,
                PS_SOLID = 0x00000000,
                PS_DASH = 0x00000001,
                PS_DOT = 0x00000002,
                PS_DASHDOT = 0x00000003,
                PS_DASHDOTDOT = 0x00000004,
                PS_NULL = 0x00000005,
                PS_GEOMETRIC = 0x00010000
            }
        }

        #endregion

        /// <summary>Receives the drawing of the converted pages.</summary>
        public ITarget Target { get; set; }

        /// <summary>
        /// Millimetres per device pixel; the default of 25.4/96, about 0.2646, stands until a
        /// header supplies the device size.
        /// </summary>
        private float m_MMPerPixelX;
        private float m_MMPerPixelY;
        /// <summary>
        /// Keyed by the handle index of create records; a value is a Font, a Pen, a Brush, or null
        /// for a brush that fills nothing.
        /// </summary>
        private readonly Dictionary<int, object> m_Objects = new Dictionary<int, object>();
        /// <summary>
        /// Only transform copies are saved, so RestoreDC does not bring back pens, brushes, fonts
        /// or text settings.
        /// </summary>
        private readonly Stack<Matrix> m_Saved = new Stack<Matrix>();
        private Matrix m_Transform = new Matrix();
        private Font m_Font;
        private Pen m_Pen;
        private Brush m_Brush;
        private Color m_TextColor;
        private uint m_TextAlign;
        /// <summary>
        /// Held in logical units; the transform is applied only when something is drawn.
        /// </summary>
        private PointF m_Position;

        /// <summary>Converts one EMF stream, from its header to its EOF record.</summary>
        public void Convert(BinaryReader reader)
        {
            // Resetting first lets one converter handle several streams without state carried over
            // from the last one.
            Reset();
            Stream stream = reader.BaseStream;
            // A record needs at least 8 bytes for its type and size fields.
            while (stream.Position + 8 <= stream.Length)
            {
                long start = stream.Position;
                int type = reader.ReadInt32();
                int size = reader.ReadInt32();
                // Size includes the 8-byte prefix, so a size under 8 or one reaching past the
                // stream ends the conversion.
                if (size < 8 || start + size > stream.Length)
                {
                    break;
                }
                // This makes every payload offset in Record 8 less than the matching offset in the
                // record.
                byte[] data = reader.ReadBytes(size - 8);
                Record(type, data);
                if (type == EMR_EOF)
                {
                    break;
                }
                // Seeking to start plus size keeps the next read aligned on a record boundary.
                stream.Position = start + size;
            }
        }

        private void Reset()
        {
            m_Objects.Clear();
            m_Saved.Clear();
            m_Transform = new Matrix();
            m_Font = new Font("Arial", 10f);
            m_Pen = new Pen(Color.Black, 0.1f);
            m_Brush = null;
            m_TextColor = Color.Black;
            m_TextAlign = 0;
            m_Position = PointF.Empty;
            m_MMPerPixelX = m_MMPerPixelY = 25.4f / 96f;
        }

        private void Record(int type, byte[] d)
        {
            switch (type)
            {
                case EMR_HEADER:
                    {
                        // Payload offsets for the device size are 64 (pixels) and 72
                        // (millimetres). For example, 2480 by 3508 pixels over 210 by 297 mm gives
                        // about 0.0847 mm per pixel.
                        RectangleF boundsPixel = Rect(d, 0);
                        RectangleF frame = Rect(d, 16); // 0.01 mm
                        SizeF devicePixel = new SizeF(I(d, 64), I(d, 68));
                        SizeF deviceMM = new SizeF(I(d, 72), I(d, 76));
                        // A zero device size keeps the previous scale rather than dividing by
                        // zero.
                        if (devicePixel.Width > 0 && devicePixel.Height > 0)
                        {
                            m_MMPerPixelX = deviceMM.Width / devicePixel.Width;
                            m_MMPerPixelY = deviceMM.Height / devicePixel.Height;
                        }
                        // The frame is stored in hundredths of a millimetre, so 21000 becomes 210
                        // mm.
                        var frameMM = RectangleF.FromLTRB(frame.Left / 100f, frame.Top / 100f, frame.Right / 100f, frame.Bottom / 100f);
                        Target?.Start(devicePixel, deviceMM, boundsPixel, frameMM);
                        break;
                    }
                case EMR_EOF:
                    Target?.End();
                    break;
                case EMR_COMMENT:
                    Comment(d);
                    break;
                case EMR_SETTEXTALIGN:
                    m_TextAlign = (uint)I(d, 0);
                    break;
                case EMR_SETTEXTCOLOR:
                    m_TextColor = ColorRef(I(d, 0));
                    break;
                case EMR_SAVEDC:
                    // A clone is needed because MODIFYWORLDTRANSFORM multiplies m_Transform in
                    // place, which would otherwise change the saved copy too.
                    m_Saved.Push(m_Transform.Clone());
                    break;
                case EMR_RESTOREDC:
                    // Always pops exactly one level; an unmatched restore changes nothing.
                    if (m_Saved.Count > 0)
                    {
                        m_Transform = m_Saved.Pop();
                    }
                    break;
                case EMR_SETWORLDTRANSFORM:
                    m_Transform = XForm(d, 0);
                    break;
                case EMR_MODIFYWORLDTRANSFORM:
                    // The mode field follows the 24-byte transform.
                    ModifyTransform(XForm(d, 0), I(d, 24));
                    break;
                case EMR_CREATEPEN:
                    // Handle at 0, width at 8 in logical units, colour at 16. For example, width 3
                    // at 0.0847 mm per pixel gives about 0.254 mm, and width 0 gives the 0.1 mm
                    // minimum.
                    m_Objects[I(d, 0)] = new Pen(ColorRef(I(d, 16)), Math.Max(0.1f, I(d, 8) * m_MMPerPixelX));
                    break;
                case EMR_EXTCREATEPEN:
                    // The extended pen keeps its width at 24 and its colour at 32, scaled as
                    // above.
                    m_Objects[I(d, 0)] = new Pen(ColorRef(I(d, 32)), Math.Max(0.1f, I(d, 24) * m_MMPerPixelX));
                    break;
                case EMR_CREATEBRUSHINDIRECT:
                    // Style 1 is BS_NULL: nothing is filled.
                    m_Objects[I(d, 0)] = I(d, 4) == 1 ? null : new SolidBrush(ColorRef(I(d, 8)));
                    break;
                case EMR_EXTCREATEFONTINDIRECTW:
                    // The logical font starts right after the 4-byte handle.
                    m_Objects[I(d, 0)] = CreateFont(d, 4);
                    break;
                case EMR_SELECTOBJECT:
                    Select(I(d, 0));
                    break;
                case EMR_DELETEOBJECT:
                    m_Objects.Remove(I(d, 0));
                    break;
                case EMR_MOVETOEX:
                    m_Position = new PointF(I(d, 0), I(d, 4));
                    break;
                case EMR_LINETO:
                    {
                        var to = new PointF(I(d, 0), I(d, 4));
                        // Lines are passed with a null brush, so they are never filled.
                        Target?.Draw(ToMM(new[] { m_Position, to }), m_Pen, null);
                        m_Position = to;
                        break;
                    }
                case EMR_RECTANGLE:
                    {
                        RectangleF r = Rect(d, 0);
                        // Only two corners are transformed, so under rotation the result is the
                        // axis-aligned rectangle between them.
                        PointF[] corners = ToMM(new[] { r.Location, new PointF(r.Right, r.Bottom) });
                        Target?.Draw(new[] { RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y) }, m_Pen, m_Brush);
                        break;
                    }
                case EMR_POLYLINE:
                    // After the 16-byte bounds come a 32-bit count at 16 and then 32-bit point
                    // pairs.
                    Target?.Draw(ToMM(Points(d, 16, I(d, 16), false)), m_Pen, null);
                    break;
                case EMR_POLYLINE16:
                case EMR_POLYLINETO16:
                case EMR_POLYGON16:
                    {
                        var points = new List<PointF>();
                        // PolylineTo starts from the current position, so that position is added
                        // as the first point.
                        if (type == EMR_POLYLINETO16)
                        {
                            points.Add(m_Position);
                        }
                        points.AddRange(Points(d, 16, I(d, 16), true));
                        if (type == EMR_POLYGON16 && points.Count > 0)
                        {
                            // Repeating the first point closes the outline; only polygons receive
                            // the brush.
                            points.Add(points[0]);
                        }
                        if (points.Count > 0)
                        {
                            // The last point becomes the current position for all three record
                            // types.
                            m_Position = points[points.Count - 1];
                        }
                        Target?.Draw(ToMM(points.ToArray()), m_Pen, type == EMR_POLYGON16 ? m_Brush : null);
                        break;
                    }
                case EMR_EXTTEXTOUTW:
                    TextOut(d);
                    break;
            }
        }

        /// <summary>Hands the EMF+ records of a comment to the target.</summary>
        private void Comment(byte[] d)
        {
            // Only comments whose identifier at payload offset 4 matches the EMF+ signature are
            // forwarded, and only when there is a Target.
            if (Target == null || d.Length < 8 || I(d, 4) != EmfPlusSignature)
            {
                return;
            }
            int dataSize = I(d, 0);
            int pos = 8;
            // The data size counts from offset 4 and includes the identifier, so the data ends at
            // 4 plus the size, capped at the array length.
            int end = Math.Min(d.Length, 4 + dataSize);
            // Each EMF+ record begins with a 12-byte header: a 16-bit type, 16-bit flags, a 32-bit
            // size and a 32-bit data size.
            while (pos + 12 <= end)
            {
                var recordType = (EmfPlusRecordType)BitConverter.ToUInt16(d, pos);
                int flags = BitConverter.ToUInt16(d, pos + 2);
                int size = I(d, pos + 4);
                int recordDataSize = I(d, pos + 8);
                // The size includes the header; a record that is too small or runs past the end
                // stops the loop.
                if (size < 12 || pos + size > end)
                {
                    break;
                }
                // At least 1 byte is allocated so a record with no data still gets a pointer. The
                // memory is freed once Record returns, so the target must not keep the pointer.
                IntPtr data = Marshal.AllocHGlobal(Math.Max(1, recordDataSize));
                try
                {
                    // The copy is capped at what the record really holds.
                    Marshal.Copy(d, pos + 12, data, Math.Min(recordDataSize, size - 12));
                    Target.Record(recordType, flags, recordDataSize, data);
                }
                finally
                {
                    Marshal.FreeHGlobal(data);
                }
                pos += size;
            }
        }

        private void TextOut(byte[] d)
        {
            // EMREXTTEXTOUTW: bounds(16) graphicsmode exScale eyScale, then EMRTEXT from offset 28.
            var reference = new PointF(I(d, 28), I(d, 32));
            int chars = I(d, 36);
            // For example, an offset of 76 in the record means 68 in d.
            int offString = I(d, 40) - 8; // offsets count from the start of the record
            // Empty strings and strings past the payload are skipped.
            if (chars <= 0 || offString < 0 || offString + chars * 2 > d.Length)
            {
                return;
            }
            string text = Encoding.Unicode.GetString(d, offString, chars * 2);
            // The text box is used only for the width.
            RectangleF box = Rect(d, 48);

            PointF[] origin = ToMM(new[] { reference });
            // Points to millimetres: for example, 12 pt gives about 4.23 mm.
            float heightMM = m_Font.SizeInPoints * 25.4f / 72f;
            float y = origin[0].Y;
            // With baseline alignment the top is raised by the ascent's share of the height, with
            // bottom alignment by the full height, and with top alignment (0) it stays as given.
            if ((m_TextAlign & TA_BASELINE) == TA_BASELINE)
            {
                y -= heightMM * m_Font.FontFamily.GetCellAscent(m_Font.Style) / m_Font.FontFamily.GetEmHeight(m_Font.Style);
            }
            else if ((m_TextAlign & TA_BOTTOM) == TA_BOTTOM)
            {
                y -= heightMM;
            }
            // Without a box the width is estimated at half the height per character. For example,
            // 10 characters at 4.23 mm give about 21.2 mm.
            float widthMM = box.Width > 0 ? box.Width * m_MMPerPixelX : heightMM * text.Length / 2f;
            // Cloning matters because the using block disposes the format, and GenericTypographic
            // returns a shared instance.
            using (var format = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                Target?.Draw(text, m_Font, new RectangleF(origin[0].X, y, widthMM, heightMM), m_TextColor, format);
            }
        }

        private Font CreateFont(byte[] d, int o)
        {
            // Negative heights are treated like positive ones.
            int height = Math.Abs(I(d, o));
            // A weight of 600 or more counts as bold. The italic, underline and strikeout bytes
            // sit at 20 to 22, and the face name at 28 is read as up to 32 UTF-16 characters, cut
            // at the first NUL.
            int weight = I(d, o + 16);
            FontStyle style = (weight >= 600 ? FontStyle.Bold : FontStyle.Regular)
                | (d[o + 20] != 0 ? FontStyle.Italic : FontStyle.Regular)
                | (d[o + 21] != 0 ? FontStyle.Underline : FontStyle.Regular)
                | (d[o + 22] != 0 ? FontStyle.Strikeout : FontStyle.Regular);
            string face = Encoding.Unicode.GetString(d, o + 28, Math.Min(64, d.Length - o - 28)).Split('\0')[0];
            // Logical height to points through millimetres. For example, 50 units at 0.0847 mm per
            // pixel give about 4.24 mm, or 12 pt, with a minimum of 1 pt.
            float points = Math.Max(1f, height * m_MMPerPixelY * 72f / 25.4f);
            return new Font(string.IsNullOrEmpty(face) ? "Arial" : face, points, style, GraphicsUnit.Point);
        }

        private void Select(int handle)
        {
            // Negative handles are stock objects with the high bit set. Values 0 to 5 are brushes,
            // 6 to 8 are pens, and anything above 8 changes nothing.
            if (handle < 0)
            {
                // Stock objects: NULL_BRUSH (5) and NULL_PEN (8) draw nothing; the others are black/white.
                int stock = handle & 0x7FFFFFFF;
                if (stock <= 5)
                {
                    m_Brush = stock == 5 ? null : new SolidBrush(stock == 0 ? Color.White : Color.Black);
                }
                else if (stock <= 8)
                {
                    m_Pen = stock == 8 ? null : new Pen(stock == 6 ? Color.White : Color.Black, 0.1f);
                }
                return;
            }
            object o;
            if (!m_Objects.TryGetValue(handle, out o))
            {
                return;
            }
            // A stored null (a brush that fills nothing) reaches the last branch, where "as" sets
            // m_Brush to null.
            if (o is Font)
            {
                m_Font = (Font)o;
            }
            else if (o is Pen)
            {
                m_Pen = (Pen)o;
            }
            else
            {
                m_Brush = o as Brush;
            }
        }

        private void ModifyTransform(Matrix m, int mode)
        {
            switch (mode)
            {
                // Mode 1 resets to identity, 2 multiplies on the left (Prepend), 3 on the right
                // (Append), and 4 replaces the transform; any other mode leaves it unchanged.
                case 1: m_Transform = new Matrix(); break;
                case 2: m_Transform.Multiply(m, MatrixOrder.Prepend); break;
                case 3: m_Transform.Multiply(m, MatrixOrder.Append); break;
                case 4: m_Transform = m; break;
            }
        }

        /// <summary>Logical points to millimetres: world transform, then device pixels to mm.</summary>
        private PointF[] ToMM(PointF[] points)
        {
            // The caller's array is left unchanged, because TransformPoints writes into its
            // argument.
            var result = (PointF[])points.Clone();
            m_Transform.TransformPoints(result);
            for (int i = 0; i < result.Length; i++)
            {
                // The transformed values are treated as device pixels.
                result[i] = new PointF(result[i].X * m_MMPerPixelX, result[i].Y * m_MMPerPixelY);
            }
            return result;
        }

        private static PointF[] Points(byte[] d, int o, int count, bool shorts)
        {
            var points = new PointF[Math.Max(0, count)];
            for (int i = 0; i < points.Length; i++)
            {
                // Count at o, points from o+4: 16-bit pairs take 4 bytes, 32-bit pairs take 8.
                points[i] = shorts
                    ? new PointF(BitConverter.ToInt16(d, o + 4 + i * 4), BitConverter.ToInt16(d, o + 6 + i * 4))
                    : new PointF(I(d, o + 4 + i * 8), I(d, o + 8 + i * 8));
            }
            return points;
        }

        private static Matrix XForm(byte[] d, int o)
        {
            // Six floats in Matrix constructor order: m11, m12, m21, m22, dx, dy.
            return new Matrix(F(d, o), F(d, o + 4), F(d, o + 8), F(d, o + 12), F(d, o + 16), F(d, o + 20));
        }

        private static RectangleF Rect(byte[] d, int o)
        {
            // Left, top, right and bottom as 32-bit integers.
            return RectangleF.FromLTRB(I(d, o), I(d, o + 4), I(d, o + 8), I(d, o + 12));
        }

        private static Color ColorRef(int c)
        {
            // The low byte is red and the high byte is blue, so 0x0000FF is red and 0xFF0000 is
            // blue, always opaque.
            return Color.FromArgb(c & 0xFF, (c >> 8) & 0xFF, (c >> 16) & 0xFF);
        }

        private static int I(byte[] d, int o)
        {
            // Reads past the end return 0, so a short record gives zero fields instead of an
            // exception.
            return o + 4 <= d.Length ? BitConverter.ToInt32(d, o) : 0;
        }

        private static float F(byte[] d, int o)
        {
            return o + 4 <= d.Length ? BitConverter.ToSingle(d, o) : 0f;
        }
    }
}
