/*
 * Reproduces the GDI calls of the renderer on top of System.Drawing. Handles come from one
 * counter, and two locked dictionaries map them to per-context state (DeviceContext) and to
 * managed objects such as fonts and pens. Setters such as SelectObject, SetTextColor or SaveDC
 * only change the DeviceContext. Drawing calls go through Draw, which applies the stored world
 * transform and clip to the real Graphics, draws and restores it. A context must be taken with
 * GetHdc and given back with ReleaseHdc; on an unknown handle, calls return a failure value and
 * draw nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    /// <summary>
    /// The GDI calls of the renderer (device context, fonts, pens, text output, world transform),
    /// kept with their Win32 signatures and carried out through System.Drawing, so the renderer
    /// draws the same under Mono as on Windows. A device context is a handle onto the Graphics it
    /// was taken from (<see cref="GetHdc"/>); objects (fonts, pens) are handles onto managed objects.
    /// </summary>
    public static class Win32
    {
        #region constants and structures

        /// <summary>
        /// Mode values for SetGraphicsMode; only GM_ADVANCED lets SetWorldTransform change the
        /// transform.
        /// </summary>
        public const int GM_COMPATIBLE = 1;
        public const int GM_ADVANCED = 2;

        /// <summary>Text alignment flags of SetTextAlign.</summary>
        private const uint TA_UPDATECP = 1, TA_RIGHT = 2, TA_CENTER = 6, TA_BOTTOM = 8, TA_BASELINE = 24;

        /// <summary>DrawText format flags used here.</summary>
        private const uint DT_CENTER = 1, DT_RIGHT = 2, DT_VCENTER = 4, DT_BOTTOM = 8, DT_WORDBREAK = 16, DT_SINGLELINE = 32, DT_NOCLIP = 256;

        /// <summary>
        /// SetBkMode accepts only these two values.
        /// </summary>
        public enum BK_MODE
        {
            TRANSPARENT = 1,
            OPAQUE = 2
        }

        [Flags]
        public enum ExtTextOutFlags : uint
        {
            None = 0,
            ETO_OPAQUE = 2,
            ETO_CLIPPED = 4
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// Right and Bottom come from Rectangle.Right and Bottom: a rectangle at (10,20) sized
            /// 30x40 gives Right 40 and Bottom 60, and ToRectangle turns them back through
            /// FromLTRB.
            /// </summary>
            public static RECT FromRectangle(Rectangle r)
            {
                return new RECT { Left = r.Left, Top = r.Top, Right = r.Right, Bottom = r.Bottom };
            }

            public Rectangle ToRectangle()
            {
                return Rectangle.FromLTRB(Left, Top, Right, Bottom);
            }
        }

        /// <summary>World transform of a device context (eM11..eDy as in GDI).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct XFORM
        {
            public float eM11;
            public float eM12;
            public float eM21;
            public float eM22;
            public float eDx;
            public float eDy;

            public XFORM(Matrix m)
            {
                // Matrix.Elements returns m11, m12, m21, m22, dx, dy in that order, which maps one
                // to one onto the XFORM fields.
                float[] e = m.Elements;
                eM11 = e[0];
                eM12 = e[1];
                eM21 = e[2];
                eM22 = e[3];
                eDx = e[4];
                eDy = e[5];
            }

            public static XFORM Identity
            {
                // Fields not named in the initializer stay 0, giving scale 1 on both axes with no
                // shear and no offset.
                get { return new XFORM { eM11 = 1, eM22 = 1 }; }
            }

            public Matrix ToMatrix()
            {
                return new Matrix(eM11, eM12, eM21, eM22, eDx, eDy);
            }

            public bool IsIdentity
            {
                // Exact float comparison: a transform that is only nearly identity counts as
                // non-identity, and Draw then applies it.
                get { return eM11 == 1 && eM12 == 0 && eM21 == 0 && eM22 == 1 && eDx == 0 && eDy == 0; }
            }
        }

        /// <summary>Metrics of the font selected into a device context, in device units.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TEXTMETRIC
        {
            public int tmHeight;
            public int tmAscent;
            public int tmDescent;
            public int tmInternalLeading;
            public int tmExternalLeading;
            public int tmAveCharWidth;
            public int tmMaxCharWidth;
            public int tmWeight;
        }

        /// <summary>Conversion of colours to the GDI COLORREF (0x00BBGGRR).</summary>
        public static class ColorEx
        {
            public static int toCOLORREF(Color c)
            {
                // Red goes to the low byte and blue to the third: Color.Red (255,0,0) gives
                // 0x0000FF and Color.Blue gives 0xFF0000; alpha is dropped.
                return c.R | (c.G << 8) | (c.B << 16);
            }

            public static Color fromCOLORREF(int colorref)
            {
                // FromArgb with three arguments gives an opaque colour; bits above the blue byte
                // are ignored, so 0xFFFFFF is white and 0 is black.
                return Color.FromArgb(colorref & 0xFF, (colorref >> 8) & 0xFF, (colorref >> 16) & 0xFF);
            }
        }

        /// <summary>
        /// Selects an object into a device context for the lifetime of the handle and selects the
        /// previous object back on dispose (optionally deleting the selected one).
        /// </summary>
        public sealed class HDCSelectSafeHandle : IDisposable
        {
            private readonly IntPtr m_Hdc;
            private readonly IntPtr m_Object;
            private readonly IntPtr m_Previous;
            private readonly bool m_Restore;

            /// <summary>
            /// Selects obj at once and keeps the handle SelectObject returned as the previous one;
            /// meant for a using block around the drawing that needs obj.
            /// </summary>
            public HDCSelectSafeHandle(IntPtr hdc, IntPtr obj, bool restore)
            {
                m_Hdc = hdc;
                m_Object = obj;
                m_Restore = restore;
                m_Previous = SelectObject(hdc, obj);
            }

            public void Dispose()
            {
                // Without restore, obj stays selected after Dispose.
                if (m_Restore)
                {
                    SelectObject(m_Hdc, m_Previous);
                }
            }
        }

        #endregion

        #region device contexts and objects

        /// <summary>State of one device context.</summary>
        private sealed class DeviceContext
        {
            internal Graphics Graphics;
            /// <summary>
            /// Font and Pen hold handles into s_Objects, not the objects themselves; a handle with
            /// no registered object makes drawing fall back to SystemFonts.DefaultFont or
            /// Pens.Black.
            /// </summary>
            internal IntPtr Font;
            internal IntPtr Pen;
            internal int TextColor;
            /// <summary>
            /// Defaults are a white background in opaque mode, so text gets a filled background
            /// until SetBkMode sets TRANSPARENT; the text colour starts as 0, black.
            /// </summary>
            internal int BkColor = 0xFFFFFF;
            internal int BkMode = (int)BK_MODE.OPAQUE;
            internal uint TextAlign;
            internal int GraphicsMode = GM_COMPATIBLE;
            internal XFORM Transform = XFORM.Identity;
            /// <summary>
            /// Null means the context sets no clip of its own; the clip the Graphics already has
            /// still applies.
            /// </summary>
            internal RectangleF? Clip;
            internal PointF Position;
            /// <summary>
            /// Snapshots pushed by SaveDC and popped by RestoreDC.
            /// </summary>
            internal readonly Stack<DeviceContext> Saved = new Stack<DeviceContext>();

            internal DeviceContext Copy()
            {
                // MemberwiseClone is shallow: value fields and handles are captured, while the
                // Graphics and the Saved stack are the same objects as in the original.
                var copy = (DeviceContext)MemberwiseClone();
                return copy;
            }
        }

        /// <summary>
        /// One lock guards both dictionaries.
        /// </summary>
        private static readonly object s_Lock = new object();
        private static readonly Dictionary<IntPtr, DeviceContext> s_DeviceContexts = new Dictionary<IntPtr, DeviceContext>();
        private static readonly Dictionary<IntPtr, object> s_Objects = new Dictionary<IntPtr, object>();
        /// <summary>
        /// Contexts and objects share this counter, so they never get the same handle;
        /// Interlocked.Increment returns the new value, so the first handle is 0x1001 and
        /// IntPtr.Zero is never issued.
        /// </summary>
        private static long s_NextHandle = 0x1000;

        private static IntPtr NewHandle()
        {
            return new IntPtr(System.Threading.Interlocked.Increment(ref s_NextHandle));
        }

        /// <summary>
        /// Takes a device context onto <paramref name="graphics"/>: what is drawn through it lands
        /// on that Graphics. Pair with <see cref="ReleaseHdc"/>.
        /// </summary>
        public static IntPtr GetHdc(Graphics graphics)
        {
            // The handle is unique before the lock is taken, so Add cannot meet a duplicate key.
            IntPtr hdc = NewHandle();
            lock (s_Lock)
            {
                s_DeviceContexts.Add(hdc, new DeviceContext { Graphics = graphics });
            }
            return hdc;
        }

        /// <summary>Gives back a device context taken by <see cref="GetHdc"/>.</summary>
        public static void ReleaseHdc(Graphics graphics, IntPtr hdc)
        {
            lock (s_Lock)
            {
                // Once removed, the handle is unknown and every later call with it returns its
                // failure value; removing an unknown handle does nothing.
                s_DeviceContexts.Remove(hdc);
            }
        }

        private static DeviceContext DC(IntPtr hdc)
        {
            lock (s_Lock)
            {
                DeviceContext dc;
                // TryGetValue leaves dc null for an unknown handle, which the callers treat as
                // failure.
                s_DeviceContexts.TryGetValue(hdc, out dc);
                return dc;
            }
        }

        /// <summary>The Graphics behind a device context, or null for an unknown handle.</summary>
        internal static Graphics GraphicsOf(IntPtr hdc)
        {
            return DC(hdc)?.Graphics;
        }

        /// <summary>Registers a managed GDI object (font, pen) and returns its handle.</summary>
        internal static IntPtr AddObject(object obj)
        {
            // Each registered object gets a fresh handle; the table keeps a reference until
            // DeleteObject removes it.
            IntPtr handle = NewHandle();
            lock (s_Lock)
            {
                s_Objects.Add(handle, obj);
            }
            return handle;
        }

        internal static object GetObject(IntPtr handle)
        {
            lock (s_Lock)
            {
                object obj;
                // Null for an unknown handle, including IntPtr.Zero.
                s_Objects.TryGetValue(handle, out obj);
                return obj;
            }
        }

        /// <summary>The font currently selected into a device context.</summary>
        internal static Font SelectedFont(IntPtr hdc)
        {
            DeviceContext dc = DC(hdc);
            // Null when the context is unknown, nothing is selected, or the selected handle is not
            // a Font.
            return dc == null ? null : GetObject(dc.Font) as Font;
        }

        public static IntPtr SelectObject(IntPtr hdc, IntPtr obj)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                return IntPtr.Zero;
            }
            object o = GetObject(obj);
            IntPtr previous;
            // Only a registered Pen goes into the pen slot; any other handle, IntPtr.Zero and
            // unregistered ones included, replaces the font. The previous handle of that slot is
            // returned so it can be selected back.
            if (o is Pen)
            {
                previous = dc.Pen;
                dc.Pen = obj;
            }
            else
            {
                previous = dc.Font;
                dc.Font = obj;
            }
            return previous;
        }

        public static bool DeleteObject(IntPtr obj)
        {
            object o;
            lock (s_Lock)
            {
                // An unknown or already deleted handle returns false and disposes nothing.
                if (!s_Objects.TryGetValue(obj, out o))
                {
                    return false;
                }
                s_Objects.Remove(obj);
            }
            (o as IDisposable)?.Dispose();
            return true;
        }

        public static IntPtr CreatePen(EmfConverter.EXTLOGPEN.PenStyle penStyle, int width, int colorref)
        {
            // A width below 1 becomes 1, so width 0 draws a one-unit pen; the colour comes from
            // the COLORREF, for example 0x0000FF for red.
            return AddObject(new Pen(ColorEx.fromCOLORREF(colorref), Math.Max(1, width)));
        }

        public static int SaveDC(IntPtr hdc)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                return 0;
            }
            // The return value counts the saves: the first SaveDC returns 1, the second 2.
            dc.Saved.Push(dc.Copy());
            return dc.Saved.Count;
        }

        public static bool RestoreDC(IntPtr hdc, int savedDC)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null || dc.Saved.Count == 0)
            {
                return false;
            }
            // -1 is the last saved state; a positive number is the state SaveDC returned.
            int pops = savedDC < 0 ? -savedDC : dc.Saved.Count - savedDC + 1;
            DeviceContext state = null;
            for (int i = 0; i < pops && dc.Saved.Count > 0; i++)
            {
                state = dc.Saved.Pop();
            }
            // Copies the fields one by one instead of replacing dc, so the live context keeps its
            // Graphics and its Saved stack.
            dc.Font = state.Font;
            dc.Pen = state.Pen;
            dc.TextColor = state.TextColor;
            dc.BkColor = state.BkColor;
            dc.BkMode = state.BkMode;
            dc.TextAlign = state.TextAlign;
            dc.GraphicsMode = state.GraphicsMode;
            dc.Transform = state.Transform;
            dc.Clip = state.Clip;
            dc.Position = state.Position;
            return true;
        }

        public static int SetGraphicsMode(IntPtr hdc, int mode)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                return 0;
            }
            int previous = dc.GraphicsMode;
            // Any value is stored; SetWorldTransform then succeeds only if this equals
            // GM_ADVANCED, so that mode must be set first.
            dc.GraphicsMode = mode;
            return previous;
        }

        /// <summary>Sets the world transform; like GDI, only in the advanced graphics mode.</summary>
        public static bool SetWorldTransform(IntPtr hdc, ref XFORM transform)
        {
            DeviceContext dc = DC(hdc);
            // In any other mode the call fails and the previous transform stays.
            if (dc == null || dc.GraphicsMode != GM_ADVANCED)
            {
                return false;
            }
            // The stored transform takes effect only when Draw applies it.
            dc.Transform = transform;
            return true;
        }

        public static int IntersectClipRect(IntPtr hdc, int left, int top, int right, int bottom)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                return 0;
            }
            // The clip only shrinks: (0,0,100,100) with (50,50,200,200) leaves (50,50,100,100).
            // Disjoint rectangles leave an empty clip and result 1, otherwise the result is 2.
            RectangleF r = RectangleF.FromLTRB(left, top, right, bottom);
            dc.Clip = dc.Clip.HasValue ? RectangleF.Intersect(dc.Clip.Value, r) : r;
            return dc.Clip.Value.IsEmpty ? 1 : 2;
        }

        /// <summary>Selects a clip region; IntPtr.Zero removes the clip.</summary>
        public static int SelectClipRgn(IntPtr hdc, IntPtr hrgn)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                return 0;
            }
            Region region = GetObject(hrgn) as Region;
            // Only the region's bounding rectangle is kept, in the Graphics' current coordinates;
            // a handle that is not a registered Region, IntPtr.Zero included, clears the clip.
            dc.Clip = region == null ? (RectangleF?)null : region.GetBounds(dc.Graphics);
            return 1;
        }

        public static int SetBkMode(IntPtr hdc, int mode)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                return 0;
            }
            // Like GDI, a mode other than TRANSPARENT or OPAQUE fails and leaves the mode as it is.
            if (mode != (int)BK_MODE.TRANSPARENT && mode != (int)BK_MODE.OPAQUE)
            {
                return 0;
            }
            int previous = dc.BkMode;
            dc.BkMode = mode;
            return previous;
        }

        public static int SetBkColor(IntPtr hdc, int colorref)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                // -1 for an unknown context; otherwise the previous COLORREF, as SetTextColor does
                // below.
                return -1;
            }
            int previous = dc.BkColor;
            dc.BkColor = colorref;
            return previous;
        }

        public static int SetTextColor(IntPtr hdc, int colorref)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                return -1;
            }
            int previous = dc.TextColor;
            dc.TextColor = colorref;
            return previous;
        }

        public static uint SetTextAlign(IntPtr hdc, uint align)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                // uint.MaxValue for an unknown context.
                return uint.MaxValue;
            }
            uint previous = dc.TextAlign;
            // The flags are not checked here; only TextOut reads them.
            dc.TextAlign = align;
            return previous;
        }

        #endregion

        #region drawing

        /// <summary>
        /// Runs <paramref name="draw"/> on the Graphics of the device context with its clip and
        /// world transform applied, and puts the Graphics back afterwards.
        /// </summary>
        private static bool Draw(IntPtr hdc, Action<DeviceContext, Graphics> draw)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null || dc.Graphics == null)
            {
                // draw is not called at all when the context or its Graphics is missing.
                return false;
            }
            Graphics g = dc.Graphics;
            // Saving before the transform and clip change, and restoring in finally, keeps the
            // settings of one call out of the next, even when draw throws.
            GraphicsState state = g.Save();
            try
            {
                if (!dc.Transform.IsIdentity)
                {
                    using (Matrix m = dc.Transform.ToMatrix())
                    {
                        // MultiplyTransform prepends by default, so the world transform acts on
                        // the coordinates first and the Graphics' own transform after it.
                        g.MultiplyTransform(m);
                    }
                }
                if (dc.Clip.HasValue)
                {
                    // Intersects with the clip the Graphics already has and never widens it.
                    g.SetClip(dc.Clip.Value, CombineMode.Intersect);
                }
                draw(dc, g);
            }
            finally
            {
                g.Restore(state);
            }
            return true;
        }

        public static bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lpPoint)
        {
            DeviceContext dc = DC(hdc);
            if (dc == null)
            {
                return false;
            }
            // Only moves the current position; LineTo starts its line here.
            dc.Position = new PointF(x, y);
            return true;
        }

        public static bool LineTo(IntPtr hdc, int x, int y)
        {
            return Draw(hdc, (dc, g) =>
            {
                // With no Pen selected the line uses Pens.Black, a shared pen that is not
                // disposed.
                Pen pen = GetObject(dc.Pen) as Pen ?? Pens.Black;
                PointF to = new PointF(x, y);
                g.DrawLine(pen, dc.Position, to);
                // Moving the position to the end point lets a chain of LineTo calls draw a
                // connected polyline.
                dc.Position = to;
            });
        }

        /// <summary>StringFormat for GDI-like text output: no padding, trailing blanks measured.</summary>
        internal static StringFormat TextFormat()
        {
            // Cloned because GenericTypographic is a shared instance; the caller owns the clone
            // and disposes it. MeasureTrailingSpaces makes "A " wider than "A", and NoWrap keeps
            // one line.
            StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return format;
        }

        /// <summary>
        /// Draws <paramref name="text"/> at (x, y) with the selected font and text colour, the
        /// point read by the text alignment (top, baseline or bottom; left, centre or right).
        /// </summary>
        private static void TextOut(DeviceContext dc, Graphics g, float x, float y, string text, RectangleF? opaque)
        {
            Font font = GetObject(dc.Font) as Font ?? SystemFonts.DefaultFont;
            using (StringFormat format = TextFormat())
            {
                // Measured with the same format as the DrawString below, so width and height match
                // the output.
                SizeF size = g.MeasureString(text, font, PointF.Empty, format);
                // TA_BASELINE (24) contains the TA_BOTTOM bit (8), so baseline is tested first. It
                // lifts y by the ascent: a 10-unit font whose family has ascent 1800 of em height
                // 2000 moves y up by 9.
                if ((dc.TextAlign & TA_BASELINE) == TA_BASELINE)
                {
                    y -= font.Size * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetEmHeight(font.Style);
                }
                else if ((dc.TextAlign & TA_BOTTOM) == TA_BOTTOM)
                {
                    y -= size.Height;
                }
                // TA_CENTER (6) contains the TA_RIGHT bit (2), so centre is tested first; a text
                // 40 wide at x 100 starts at 80 when centred and at 60 when right-aligned.
                if ((dc.TextAlign & TA_CENTER) == TA_CENTER)
                {
                    x -= size.Width / 2;
                }
                else if ((dc.TextAlign & TA_RIGHT) == TA_RIGHT)
                {
                    x -= size.Width;
                }
                // A rectangle passed in by ExtTextOut with ETO_OPAQUE is filled even in
                // TRANSPARENT mode; otherwise, in OPAQUE mode, the text's own box is filled with
                // the background colour.
                if (dc.BkMode == (int)BK_MODE.OPAQUE || opaque.HasValue)
                {
                    using (Brush back = new SolidBrush(ColorEx.fromCOLORREF(dc.BkColor)))
                    {
                        g.FillRectangle(back, opaque ?? new RectangleF(x, y, size.Width, size.Height));
                    }
                }
                using (Brush brush = new SolidBrush(ColorEx.fromCOLORREF(dc.TextColor)))
                {
                    g.DrawString(text, font, brush, x, y, format);
                }
                if ((dc.TextAlign & TA_UPDATECP) == TA_UPDATECP)
                {
                    // With TA_UPDATECP the current position moves to the end of the drawn text and
                    // keeps its Y.
                    dc.Position = new PointF(x + size.Width, dc.Position.Y);
                }
            }
        }

        private static string Cut(string text, uint count)
        {
            if (text == null)
            {
                return string.Empty;
            }
            // "Hello" with count 3 gives "Hel"; a count at or above the length keeps the whole
            // text.
            return count < text.Length ? text.Substring(0, (int)count) : text;
        }

        public static bool ExtTextOut(IntPtr hdc, int x, int y, uint options, IntPtr lprect, string text, uint count, IntPtr lpDx)
        {
            // There is no rectangle here, so only the context's background mode decides whether a
            // fill is drawn.
            return Draw(hdc, (dc, g) => TextOut(dc, g, x, y, Cut(text, count), null));
        }

        public static bool ExtTextOut(IntPtr hdc, int x, int y, uint options, ref RECT lprect, string text, uint count, IntPtr lpDx)
        {
            // A ref parameter cannot be captured by a lambda, so the rectangle is copied into a
            // local first.
            RECT rect = lprect;
            return Draw(hdc, (dc, g) =>
            {
                RectangleF r = rect.ToRectangle();
                // A rectangle with zero or negative width or height counts as absent: no extra
                // clip and no opaque fill.
                bool hasRect = r.Width > 0 && r.Height > 0;
                if (hasRect && (options & (uint)ExtTextOutFlags.ETO_CLIPPED) != 0)
                {
                    // This clip adds to the one Draw set and is undone by Draw's restore.
                    g.SetClip(r, CombineMode.Intersect);
                }
                TextOut(dc, g, x, y, Cut(text, count), hasRect && (options & (uint)ExtTextOutFlags.ETO_OPAQUE) != 0 ? r : (RectangleF?)null);
            });
        }

        /// <summary>Draws text into a rectangle with the DT_* alignment, line and clip flags.</summary>
        public static int DrawText(IntPtr hdc, string text, Rectangle rect, uint format)
        {
            // Stays 0 if Draw fails, so an unknown context yields height 0.
            int height = 0;
            Draw(hdc, (dc, g) =>
            {
                Font font = GetObject(dc.Font) as Font ?? SystemFonts.DefaultFont;
                using (StringFormat sf = TextFormat())
                using (Brush brush = new SolidBrush(ColorEx.fromCOLORREF(dc.TextColor)))
                {
                    if ((format & DT_WORDBREAK) != 0 && (format & DT_SINGLELINE) == 0)
                    {
                        // Wrapping is turned on only with DT_WORDBREAK and without DT_SINGLELINE;
                        // otherwise NoWrap from TextFormat stays on.
                        sf.FormatFlags &= ~StringFormatFlags.NoWrap;
                    }
                    if ((format & DT_NOCLIP) == 0)
                    {
                        g.SetClip(rect, CombineMode.Intersect);
                    }
                    // DT_RIGHT is tested before DT_CENTER, so with both set the text is
                    // right-aligned.
                    sf.Alignment = (format & DT_RIGHT) != 0 ? StringAlignment.Far : (format & DT_CENTER) != 0 ? StringAlignment.Center : StringAlignment.Near;
                    // Vertical alignment counts only with DT_SINGLELINE:
                    // DT_CENTER|DT_VCENTER|DT_SINGLELINE (37) centres both ways, while DT_VCENTER
                    // alone stays at the top; DT_BOTTOM wins over DT_VCENTER.
                    sf.LineAlignment = (format & DT_SINGLELINE) == 0 ? StringAlignment.Near
                        : (format & DT_BOTTOM) != 0 ? StringAlignment.Far : (format & DT_VCENTER) != 0 ? StringAlignment.Center : StringAlignment.Near;
                    g.DrawString(text, font, brush, rect, sf);
                    // Measured with rect.Width as layout width and rounded up, so 23.2 becomes 24;
                    // this is the text's height and can exceed rect.
                    height = (int)Math.Ceiling(g.MeasureString(text, font, rect.Width, sf).Height);
                }
            });
            return height;
        }

        #endregion
    }
}
