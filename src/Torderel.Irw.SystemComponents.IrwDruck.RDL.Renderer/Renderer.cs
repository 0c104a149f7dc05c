/*
 * Wraps a RendererDevice and adds unit conversion, font caching, selection tracking, pagination
 * and a two-pass prepare/draw scheme for RendererVertical trees. A render is bracketed by Begin
 * and End, usually through Using. Begin resets the page counter, the character position, the
 * header rows and the block stack, hands the offset and zoom to the device and opens the first
 * page. Draw calls pass through the NoOutput flag, so Prepare can lay out without painting, while
 * Draw forces output on and restores the previous flag afterwards. PositionOnPage takes a layout
 * position and a renderer object, collects repeated header rows, and starts new pages on explicit
 * breaks or when an object crosses a page boundary. GetHdc and ReleaseHdc hand out the native
 * device context and must be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using static Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.Layouter;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class Renderer : IDisposable
    {
        /// <summary>
        /// Millimetres per inch; the other unit constants are derived from it and from 72 points
        /// per inch.
        /// </summary>
        public const float Inch2MM = 25.4F;

        /// <summary>
        /// Inches per millimetre, about 0.03937.
        /// </summary>
        public const float MMToInch = (1 / Inch2MM);

        public const float PointToInch = 1 / 72F;

        public const float InchToPoint = 72F;

        /// <summary>
        /// Points per millimetre: 72 / 25.4 ≈ 2.835.
        /// </summary>
        public const float MMToPoint = InchToPoint * MMToInch;

        /// <summary>
        /// Millimetres per point: 25.4 / 72 ≈ 0.353.
        /// </summary>
        public const float PointToMM = PointToInch * Inch2MM;

        /// <summary>
        /// The device that receives all drawing; SetRendererDevice disposes the previous device
        /// before replacing it.
        /// </summary>
        private RendererDevice m_RendererDevice;

        /// <summary>
        /// Copied to the device in Begin, and used by DeviceToMM, which adds its X and subtracts
        /// its Y.
        /// </summary>
        private System.Drawing.PointF m_Offset = new System.Drawing.PointF();

        /// <summary>
        /// Write-only; the device only sees a new value at the next Begin.
        /// </summary>
        public PointF Offset
        {
            set { m_Offset = value; }
        }

        #region Zoom

        /// <summary>
        /// Multiplied into DPI, so DpMM and the mm/device conversions change immediately, but the
        /// device only receives it in Begin.
        /// </summary>
        private float m_Zoom = 1.0f;
        public float Zoom
        {
            get { return m_Zoom; }
            set { m_Zoom = value; }
        }

        #endregion

        #region DPI
        /// <summary>
        /// Effective horizontal resolution: device DPI times zoom, e.g. 96 dpi at zoom 2 gives 192.
        /// </summary>
        internal float DPI
        {
            get { return m_DPI.X * Zoom; }
        }

        /// <summary>
        /// Device pixels per millimetre, e.g. 96 dpi at zoom 1 gives 96 / 25.4 ≈ 3.78.
        /// </summary>
        internal float DpMM
        {
            get { return DPI * MMToInch; }
        }
        #endregion

        /// <summary>
        /// When true, draw calls return without painting and page start/end is not sent to the
        /// device, so layout can run as a pure measuring pass.
        /// </summary>
        private bool m_NoOutput;
        public bool NoOutput
        {
            get { return m_NoOutput; }
            set { m_NoOutput = value; }
        }

        /// <summary>
        /// set Offset using pixel
        /// </summary>
        public Point OffsetPixel
        {
            // Stores the integer point through Point's implicit conversion to PointF; no unit
            // conversion happens here.
            set { m_Offset = value; }
        }

        /// <summary>
        /// 混合ユニットが混在しているとサイズ計算を間違うことがあるから、単位を統一すること
        /// </summary>
        public static float FactorMMtoDevice = 1f;
        public static float FactorDeviceToMM { get { return 1f / FactorMMtoDevice; } }

        /// <summary>
        /// Captured in SetRendererDevice with the same value on both axes; only X is read by the
        /// conversions.
        /// </summary>
        private PointF m_DPI;

        /// <summary>
        /// The returned object calls Begin now and End when disposed, so a using block brackets
        /// exactly one render pass; text labels the TimerHelper base.
        /// </summary>
        public System.IDisposable Using(string text = "undef")
        {
            return new InternalRendererUsing(this, text);
        }

        /// <summary>
        /// Resets per-render state before starting the device. The page counter goes to -1, so the
        /// first PerformPageStart makes it page 0. Offset and zoom are pushed to the device before
        /// Start so the device has them when it sets up.
        /// </summary>
        public void Begin()
        {
            m_CurrentPage = -1;
            m_CurrentCharPos = 0;
            this.RendererDevice.Offset = m_Offset;
            this.RendererDevice.Zoom = Zoom;
            this.RendererDevice.Start();
            m_Headers.Clear();
            m_BlockStack.Clear();
            // Opens the first page only when Paginate is set.
            PerformPageStart();
        }

        /// <summary>
        /// Closes the current page before the device ends, so the last page is finished while the
        /// device is still set up.
        /// </summary>
        public void End()
        {
            PerformPageEnd();
            this.RendererDevice.End();
        }

        /// <summary>
        /// Object returned by Using: construction begins the render and disposal ends it.
        /// </summary>
        private class InternalRendererUsing :
            TimerHelper
            , IDisposable
        {
            private readonly Renderer m_Renderer;
            internal InternalRendererUsing(Renderer r, string text)
                : base(text)
            {
                m_Renderer = r;
                m_Renderer.Begin();
            }

            #region IDisposable Members
            /// <summary>
            /// Declared with new and re-implementing IDisposable, so disposing through the
            /// IDisposable returned by Using reaches this method and runs End before the base timer
            /// disposal.
            /// </summary>
            new public void Dispose()
            {
                m_Renderer.End();
                base.Dispose(); // call base class for dumping render result.
            }
            #endregion
        }

        #region Measurement
        /// <summary>
        /// Created lazily on first access and shared by all callers; it draws into a 1x1 bitmap, so
        /// it serves for measuring, not visible output.
        /// </summary>
        static Renderer m_MeasurementRenderer;
        public static Renderer MeasurementRenderer
        {
            get
            {
                if (m_MeasurementRenderer == null)
                    m_MeasurementRenderer = new Renderer(Graphics.FromImage(new Bitmap(1, 1)));
                return m_MeasurementRenderer;
            }
        }
        #endregion

        /// <summary>
        /// Wraps the Graphics in a plain RendererDevice, whose DPI comes from the Graphics.
        /// </summary>
        public Renderer(System.Drawing.Graphics gr)
        {
            this.SetRendererDevice(new RendererDevice(gr));
            this.ConvertUnits(1f, System.Drawing.GraphicsUnit.Millimeter, System.Drawing.GraphicsUnit.Pixel);
        }

        public Renderer(RendererDevice rd)
        {
            this.SetRendererDevice(rd);

        }
        /// <summary>
        /// The renderer owns its device: any previous device is disposed before the new one is
        /// taken. The DPI is cached on both axes for the conversions.
        /// </summary>
        internal void SetRendererDevice(RendererDevice rendererdevice)
        {
            if (m_RendererDevice != null)
            {
                ((IDisposable)m_RendererDevice).Dispose();
            }

            m_RendererDevice = rendererdevice;
            m_DPI = new PointF(m_RendererDevice.Dpi, m_RendererDevice.Dpi);
        }

        #region IDisposable Members

        /// <summary>
        /// Only clears the device reference; the device itself is not disposed here.
        /// </summary>
        public void Dispose()
        {
            m_RendererDevice = null;
        }

        #endregion

        public RendererDevice RendererDevice { get { return m_RendererDevice; } }
        /// <summary>
        /// Forwards to the device, which for an EMF device returns the open page's metafile
        /// Graphics.
        /// </summary>
        public System.Drawing.Graphics Graphics { get { return m_RendererDevice.Graphics; } }

        /// <summary>
        /// Rounds to the nearest whole pixel for GDI calls.
        /// </summary>
        internal Point toHDC(PointF pnt)
        {
            return Point.Round(pnt);
        }


        /// <summary>
        /// Non-zero only between GetHdc and ReleaseHdc.
        /// </summary>
        IntPtr m_Hdc = IntPtr.Zero;
        /// <summary>
        /// Takes the GDI handle once and returns the cached one on later calls until ReleaseHdc. On
        /// first use it saves the DC state and switches to advanced graphics mode, which world
        /// transforms need. It then applies the Graphics transform so GDI output lines up with GDI+
        /// output.
        /// </summary>
        public IntPtr GetHdc()
        {
            if (m_Hdc == IntPtr.Zero)
            {
                // The transform is read before the handle is taken, because the Graphics object is
                // locked while its HDC is out.
                System.Drawing.Drawing2D.Matrix m = this.RendererDevice.Graphics.Transform;
                Win32.XFORM transform = new Win32.XFORM(m);

                m_Hdc = Win32.GetHdc(m_RendererDevice.Graphics);

                Win32.SaveDC(m_Hdc);
                Win32.SetGraphicsMode(m_Hdc, Win32.GM_ADVANCED);
                Win32.SetWorldTransform(m_Hdc, ref transform); //! sets the transformation of the DC
            }

            return m_Hdc;
        }

        /// <summary>
        /// Diagnostic drawing straight onto the cached handle: a blue L-shaped line and three text
        /// strings in an Arial RunFont. It uses m_Hdc as is, so GetHdc must be called first.
        /// </summary>
        public void TestDC()
        {
            IntPtr pen = Win32.CreatePen(EmfConverter.EXTLOGPEN.PenStyle.PS_COSMETIC, 1, Win32.ColorEx.toCOLORREF(Color.Blue));
            IntPtr oldPen = Win32.SelectObject(m_Hdc, pen);

            // (50,50) gives lines from (50,50) to (50,100) to (100,100).
            System.Drawing.Point point = toHDC(new Point(50, 50));
            Win32.MoveToEx(m_Hdc, point.X, point.Y, IntPtr.Zero);
            Win32.LineTo(m_Hdc, point.X, 2 * point.Y);
            Win32.LineTo(m_Hdc, 2 * point.X, 2 * point.Y);

            Win32.SelectObject(m_Hdc, oldPen);
            Win32.DeleteObject(pen);

            // The SetBkMode function sets the background mix mode of the specified device context. 
            Win32.SetBkMode(m_Hdc, 0);

            // The SetBkColor function sets the current background color to the specified color value, 
            // or to the nearest physical color if the device cannot represent the specified color value.
            Win32.SetBkColor(m_Hdc, Win32.ColorEx.toCOLORREF(Color.Red));

            Win32.SetTextColor(m_Hdc, Win32.ColorEx.toCOLORREF(Color.Blue));

            // The SetTextAlign function sets the text-alignment flags for the specified device context.
            Win32.SetTextAlign(m_Hdc, 8u);

            IntPtr oldFont = Win32.SelectObject(m_Hdc, new RunFont("Arial", 12f, FontStyle.Regular).FontHandle);

            Win32.DrawText(m_Hdc, "Win32.DrawText", new Rectangle(0, point.Y, 50000, 50000),
                256u);

            Rectangle rect = new Rectangle(0, point.Y, 50000, 50000);
            Win32.RECT r = Win32.RECT.FromRectangle(rect);
            Win32.ExtTextOut(m_Hdc, 0, point.Y + 20, 0u, ref r,
                "Win32.ExtTextOut", 14u, IntPtr.Zero);

            Win32.RECT empty = new Win32.RECT();
            Win32.ExtTextOut(m_Hdc, 20, 20, 0u, ref empty, "Test Test", 9, IntPtr.Zero);

            Win32.SelectObject(m_Hdc, oldFont);
        }

        /// <summary>
        /// Undoes GetHdc: pops the state saved there, resets the world transform to identity and
        /// returns the handle to the Graphics. Does nothing when no handle is held.
        /// </summary>
        public void ReleaseHdc()
        {
            if (m_Hdc != IntPtr.Zero)
            {
                // The RestoreDC function restores a device context to the specified state. 
                // The DC is restored by popping state information off a stack created by earlier 
                // calls to the SaveDC function.
                Win32.RestoreDC(m_Hdc, -1);
                Win32.XFORM transform = Win32.XFORM.Identity;
                Win32.SetWorldTransform(m_Hdc, ref transform); //! sets the transformation of the DC
                Win32.ReleaseHdc(Graphics, m_Hdc);
                m_Hdc = IntPtr.Zero;
            }

        }

        /// <summary>
        /// Keyed by RunFont equality, so requests that compare equal share one created font for the
        /// renderer's lifetime.
        /// </summary>
        private readonly Dictionary<RunFont, RunFont> m_FontCache = new Dictionary<RunFont, RunFont>();

        /// <summary>
        /// Builds a probe font. On a miss the probe itself is created against the current device
        /// and cached. On a hit the probe is discarded uncreated. Cached fonts stay bound to the
        /// device that was current at the first request.
        /// </summary>
        internal RunFont GetFont(string FontFamily, float SizeInMM, FontStyle Style)
        {
            RunFont rtmp = new RunFont(FontFamily, SizeInMM, Style);
            RunFont r;
            if (!m_FontCache.TryGetValue(rtmp, out r))
            {
                rtmp.Create(m_RendererDevice);
                m_FontCache.Add(rtmp, rtmp);
                r = rtmp;
            }
            return r;
        }

        #region SelectionInfo
        private SelectionInfo m_SelectionInfo = new SelectionInfo();
        public SelectionInfo SelectionInfo
        {
            get { return m_SelectionInfo; }
            set { m_SelectionInfo = value; }
        }


        /// <summary>
        /// Global character index of the run being drawn; Begin resets it to 0, and the selection
        /// helpers measure against it.
        /// </summary>
        private int m_CurrentCharPos;
        public int CurrentCharPos
        {
            get { return m_CurrentCharPos; }
            set { m_CurrentCharPos = value; }
        }

        /// <summary>
        /// Returns where the selection starts inside the run [CurrentCharPos, CurrentCharPos +
        /// length), or -1 if it starts outside. E.g. position 10, length 5: Left 12 gives 2, Left
        /// 15 gives -1.
        /// </summary>
        public int SelectionStarts(int length)
        {
            if (m_SelectionInfo.Left >= m_CurrentCharPos && m_SelectionInfo.Left < (m_CurrentCharPos + length))
                return m_SelectionInfo.Left - m_CurrentCharPos;

            return -1;
        }

        /// <summary>
        /// Intersects the selection [Left, Right) with the run and returns the overlap relative to
        /// the run start. E.g. position 10, length 5, selection 12..20: overlap 12..15, giving
        /// start 2, length 3. With no overlap it returns the empty range (0,0).
        /// </summary>
        public CharacterRange SelectionIntersect(int length)
        {
            int len = Math.Max(m_CurrentCharPos, m_SelectionInfo.Left);
            int r = Math.Min(m_CurrentCharPos + length, m_SelectionInfo.Right);
            if (r >= len)
                return new CharacterRange(len - m_CurrentCharPos, r - len); // world to local

            return new CharacterRange();
        }
        #endregion SelectionInfo

        #region OnCaretDraw
        #region Events

        /// <summary>
        /// Payload for the caret event: the position and the renderer raising it.
        /// </summary>
        public class EventArgsCaretDraw : EventArgs
        {
            public System.Drawing.PointF Pos { get; set; }

            public Renderer Renderer { get; set; }
        }

        internal event EventHandler<EventArgsCaretDraw> OnCaretDraw;
        /// <summary>
        /// The renderer object is the sender; nothing happens without subscribers.
        /// </summary>
        internal void FireOnCaretDraw(RendererObject obj, PointF pos)
        {
            if (this.OnCaretDraw != null)
                this.OnCaretDraw(obj, new EventArgsCaretDraw { Renderer = this, Pos = pos });
        }
        #endregion
        #endregion OnCaretDraw

        #region Draw methods

        /// <summary>
        /// Each draw method forwards to the device unless NoOutput is set.
        /// </summary>
        internal void DrawLine(System.Drawing.Pen p, PointF point1, PointF point2)
        {
            if (!NoOutput)
                m_RendererDevice.DrawLine(p, point1, point2);
        }

        internal void DrawRectangle(System.Drawing.Pen p, PointF p1, PointF p2)
        {
            if (NoOutput)
                return;

            m_RendererDevice.DrawRectangle(p, p1, p2);
        }

        internal void DrawRectangle(System.Drawing.Pen p, RectangleF rc)
        {
            if (NoOutput) return;

            m_RendererDevice.DrawRectangle(p, rc);
        }

        /// <summary>
        /// The defaults 0 and -1 are passed unchanged to the device, which hands them to the run.
        /// </summary>
        internal void DrawRun(RunBase run, RectangleF rc,
            int startcp = 0, int lencp = -1)
        {
            if (NoOutput) return;

            m_RendererDevice.DrawRun(run, rc, startcp, lencp);
        }
        #endregion

        #region Measure Methods

        /// <summary>
        /// Measures against the device regardless of NoOutput, so measuring works in prepare
        /// passes.
        /// </summary>
        public void Measure(RunBase rb)
        {
            rb.Measure(m_RendererDevice);
        }
        #endregion

        /// <summary>
        /// Uses the unzoomed DPI: at 96 dpi, 96 px gives 25.4 mm.
        /// </summary>
        public float P2M(float f)
        {
            return ConvertUnits(f, GraphicsUnit.Pixel, GraphicsUnit.Millimeter);
        }

        /// <summary>
        /// Uses zoomed pixels per mm and truncates toward zero, e.g. 10 mm at 96 dpi gives 37.79,
        /// returned as 37.
        /// </summary>
        public float MMToDevice(float f)
        {
            return (int)(f * DpMM);
        }
        /// <summary>
        /// No scaling: only truncates each component to an integer.
        /// </summary>
        public Size MMToDevice(SizeF s)
        {
            return s.ToSize();
        }
        /// <summary>
        /// Zoomed and not rounded: 37 px at 96 dpi gives about 9.79 mm.
        /// </summary>
        public float DeviceToMM(int f)
        {
            return f / DpMM;
        }
        public SizeF DeviceToMM(Size s)
        {
            return new SizeF(DeviceToMM(s.Width), DeviceToMM(s.Height));
        }

        /// <summary>
        /// Rounds only; no scaling.
        /// </summary>
        public Point MMToDevice(PointF p)
        {
            return Point.Round(p);
        }
        /// <summary>
        /// Scales by the zoomed DPI, then adds the offset's X and subtracts its Y.
        /// </summary>
        public PointF DeviceToMM(Point p)
        {
            return new PointF(p.X / DpMM + m_Offset.X, p.Y / DpMM - m_Offset.Y);
        }

        /// <summary>
        /// Pivots through device pixels at the unzoomed DPI. The source unit is scaled to pixels,
        /// then pixels to the target unit. Document is 1/300 inch and Point 1/72 inch; World,
        /// Display and Pixel are left unscaled. At 96 dpi, 10 mm gives 37.8 px, which gives 37.8 /
        /// (96 / 72) ≈ 28.35 pt.
        /// </summary>
        public float ConvertUnits(float value, GraphicsUnit from_unit, GraphicsUnit to_unit)
        {
            if (from_unit == to_unit) return value;

            switch (from_unit)
            {
                case GraphicsUnit.Document: value = value * (m_DPI.X / 300f); break;
                case GraphicsUnit.Inch: value = value * (m_DPI.X); break;
                case GraphicsUnit.Millimeter: value = value * (m_DPI.X / 25.4f); break;
                case GraphicsUnit.Point: value = value * (m_DPI.X / 72); break;
                case GraphicsUnit.World: break;
                case GraphicsUnit.Display: break;
                case GraphicsUnit.Pixel: break;
            }
            switch (to_unit)
            {
                case GraphicsUnit.Document: value = value / (m_DPI.X / 300f); break;
                case GraphicsUnit.Inch: value = value / (m_DPI.X); break;
                case GraphicsUnit.Millimeter: value = value / (m_DPI.X / 25.4f); break;
                case GraphicsUnit.Point: value = value / (m_DPI.X / 72); break;
                case GraphicsUnit.World: break;
                case GraphicsUnit.Display: break;
                case GraphicsUnit.Pixel: break;
            }
            return value;
        }
        /// <summary>
        /// Converts each component separately.
        /// </summary>
        public SizeF ConvertUnits(SizeF value, GraphicsUnit from_unit, GraphicsUnit to_unit)
        {
            return new SizeF(ConvertUnits(value.Width, from_unit, to_unit),
                ConvertUnits(value.Height, from_unit, to_unit));
        }

        public PointF ConvertUnits(PointF value, GraphicsUnit from_unit, GraphicsUnit to_unit)
        {
            return new PointF(ConvertUnits(value.X, from_unit, to_unit),
                ConvertUnits(value.Y, from_unit, to_unit));
        }
        public RectangleF ConvertUnits(RectangleF value, GraphicsUnit from_unit, GraphicsUnit to_unit)
        {
            return new RectangleF(ConvertUnits(value.X, from_unit, to_unit),
                ConvertUnits(value.Y, from_unit, to_unit),
                ConvertUnits(value.Width, from_unit, to_unit),
                ConvertUnits(value.Height, from_unit, to_unit));
        }

        #region Prepare, Draw

        /// <summary>
        /// Lays out with output off and restores the earlier flag, so a prepare nested inside a
        /// draw pass leaves drawing enabled afterwards.
        /// </summary>
        internal void Prepare(RendererVertical rows, PointF point, SizeF size)
        {
            bool noutputsave = NoOutput;
            NoOutput = true;
            rows.Prepare(this, point, size);
            NoOutput = noutputsave;
        }
        /// <summary>
        /// Forces output on for the draw pass and restores the previous setting.
        /// </summary>
        internal void Draw(RendererVertical rows, PointF point, SizeF size)
        {
            bool noutputsave = NoOutput;
            NoOutput = false;
            rows.Draw(this, point, size);
            NoOutput = noutputsave;
        }
        #endregion

        #region StartBlock, EndBlock
        /// <summary>
        /// Flags for the directions in which a block is kept together; both combines them.
        /// </summary>
        [Flags]
        internal enum Keep
        {
            no = 0,
            horizontal = 1,
            vertical = 2,
            both = horizontal | vertical
        }


        class Block
        {
            public PointF Location { get; set; }

            public Keep Keep { get; set; }

            public SizeF Size { get; set; }

            public SizeF Offset { get; set; }
        }
        /// <summary>
        /// Pushes a block that EndBlock pops; Begin clears any that are left over.
        /// </summary>
        internal void StartBlock(PointF location, SizeF size, Keep keep)
        {
            m_BlockStack.Push(new Block { Location = location, Size = size, Keep = keep });
        }
        /// <summary>
        /// Pops the innermost block; without a matching StartBlock, Peek throws on the empty stack.
        /// </summary>
        internal void EndBlock(PointF location)
        {
            Block b = m_BlockStack.Peek();

            m_BlockStack.Pop();
        }

        Stack<Block> m_BlockStack = new Stack<Block>();
        #endregion


        #region paging
        /// <summary>
        /// Header rows collected from page-start repeat objects during drawing. They are redrawn at
        /// the top of each page opened by an overflow, and cleared on explicit page breaks and in
        /// Begin.
        /// </summary>
        RendererVertical m_Headers = new RendererVertical();
        RendererVertical m_Footers = new RendererVertical();

        #region accessor
        /// <summary>
        /// Same units as the positions passed to PositionOnPage; an empty size turns paging off
        /// there.
        /// </summary>
        public SizeF PageSize { get; set; }
        public bool Paginate { get; set; }
        #endregion accessor

        /// <summary>
        /// Set while headers or footers are laid out, so repeat objects inside them aren't added to
        /// m_Headers again.
        /// </summary>
        bool m_isheaderfooter = false;
        /// <summary>
        /// Zero-based page index, -1 before the first PerformPageStart.
        /// </summary>
        int m_CurrentPage;
        /// <summary>
        /// Advances the page counter whenever paginating, even with NoOutput. Only with output on
        /// does it notify the device and draw a short yellow mark 2 units right of the page width.
        /// </summary>
        void PerformPageStart()
        {
            if (!Paginate) return;

            ++m_CurrentPage;

            if (NoOutput == false)
            {
                this.RendererDevice.PageStart(m_CurrentPage);

                DrawLine(Pens.Yellow, new PointF(PageSize.Width + 2f, 0),
                    new PointF(PageSize.Width + 2f, 2));
            }
        }

        /// <summary>
        /// Lays out or draws the header rows at the page origin, depending on NoOutput. It returns
        /// their size, whose height PositionOnPage uses as the top of the content on the new page.
        /// </summary>
        private SizeF DrawPageHeaders()
        {
            m_isheaderfooter = true;

            #region repeated rows on top
            if (NoOutput)
            {
                m_Headers.Prepare(this, new PointF(0, 0), PageSize);
            }
            else
            {
                m_Headers.Draw(this, new PointF(0, 0), PageSize);
            }
            #endregion repeated rows on top

            m_isheaderfooter = false;
            return m_Headers.Size;
        }
        /// <summary>
        /// Same as DrawPageHeaders, for the footer rows.
        /// </summary>
        private SizeF DrawPageFooters()
        {
            m_isheaderfooter = true;

            #region repeated rows at the bottom
            if (NoOutput)
            {
                m_Footers.Prepare(this, new PointF(0, 0), PageSize);
            }
            else
            {
                m_Footers.Draw(this, new PointF(0, 0), PageSize);
            }
            #endregion repeated rows at the bottom

            m_isheaderfooter = false;
            return m_Footers.Size;
        }
        /// <summary>
        /// Tells the device the page is done, only when paginating with output on.
        /// </summary>
        void PerformPageEnd()
        {
            if (!Paginate) return;

            if (NoOutput == false)
            {
                this.RendererDevice.PageEnd(m_CurrentPage);
            }
        }
        /// <summary>
        /// Ends the old page before starting the new one, so an EMF device finishes one metafile
        /// before creating the next.
        /// </summary>
        void PerformPageChange()
        {
            PerformPageEnd();
            PerformPageStart();
        }

        /// <summary>
        /// Maps a layout position onto paged output and triggers page changes; it returns p as is
        /// when paging is off or the page size is empty. While drawing outside headers and footers,
        /// page-start repeats are recorded as headers, and page-end repeats return at once. A page
        /// break opens a new page, drops the headers and returns y 0.
        /// </summary>
        internal PointF PositionOnPage(PointF p, RendererObject ro)
        {
            SizeF ps = PageSize;

            if (ps.IsEmpty || !Paginate) return p;

            if (!m_isheaderfooter && !this.NoOutput && (ro is RendererRepeat))
            {
                RendererRepeat repeat = (RendererRepeat)ro;
                if (repeat.RepeatType == RepeatType.PageStart)
                {
                    m_Headers.Add(ro);
                }
                else if (repeat.RepeatType == RepeatType.PageEnd)
                {
                    return p;
                }
            }

            #region pagebreak
            if (ro is RendererPageBreak)
            {
                PerformPageChange();
                m_Headers.Clear();

                return new PointF(p.X, 0);
            }
            #endregion pagebreak

            SizeF s = ro.Size;

            float x1 = p.X / PageSize.Width;
            float x2 = (p.X + s.Width) / PageSize.Width;
            // Page band index by integer division. With page height 100, an object at Y 90 of
            // height 20 gives y1 0 and y2 1, so it moves to the next page. One at Y 80 of height
            // 20 ends exactly on the boundary, gives y2 1 and also moves. One spanning two or more
            // boundaries (y2 ≥ y1 + 2) stays in place.
            int y1 = (int)(p.Y / PageSize.Height);
            int y2 = (int)((p.Y + s.Height) / PageSize.Height);

            if (y1 + 1 == y2)
            {
                PerformPageChange();

                SizeF ss = DrawPageHeaders();

                // Keeps X and places the object just below the headers in the new page's
                // coordinates.
                return new PointF(p.X, ss.Height);
            }

            return p;
        }
        #endregion paging


    }
}
