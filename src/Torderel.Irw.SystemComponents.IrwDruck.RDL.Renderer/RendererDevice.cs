/*
 * Wraps a GDI+ Graphics as the drawing target for Renderer. Draw calls go straight to the
 * Graphics, while Start and End save and restore its state around a render set to pixel units and
 * an identity transform. The EMF subclass swaps the target on each page. PageStart records into a
 * metafile on a memory stream and points the Graphics property at it. PageEnd closes the metafile
 * and passes the bytes or an EMFStream to a callback. GetHdc and ReleaseHdc expose a clipped GDI
 * handle and must be paired.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererDevice :
        IDisposable
    {
        /// <summary>
        /// The DPI is taken once, from the horizontal resolution of the Graphics.
        /// </summary>
        internal RendererDevice(Graphics gr)
        {
            m_Graphics = gr;
            this.Dpi = gr.DpiX;
        }
        
        /// <summary>
        /// Virtual so the EMF device can send every draw call to the open page's metafile.
        /// </summary>
        public virtual Graphics Graphics {get{return m_Graphics;}}
        protected Graphics m_Graphics;

        private Region m_Clip;
        /// <summary>
        /// Created in Start and disposed in End.
        /// </summary>
        private SaveGraphics m_Save;

        public bool DrawStyleDisabled { get; set; }

        private PointF m_Offset = new PointF();
        public PointF Offset
        {
            set { m_Offset = value; }
        }

        private float m_Zoom = 1.0f;
        public float Zoom
        {
            get { return m_Zoom; }
            set { m_Zoom = value; }
        }

        public Region Clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float Dpi { get; private set; }

        internal Point toHDC(PointF pnt)
        {
            return Point.Round(pnt);
        }

        private IntPtr m_HDC;
        internal void ReleaseHdc()
        {
            // Removes the clip region set in GetHdc before returning the handle, so the clip
            // doesn't stay on the DC.
            Win32.SelectClipRgn(m_HDC, IntPtr.Zero);
            Win32.ReleaseHdc(Graphics, m_HDC);
            m_HDC = IntPtr.Zero;

        }
        /// <summary>
        /// Reads the GDI+ clip bounds before taking the handle, then limits GDI drawing to that
        /// rectangle rounded to whole pixels.
        /// </summary>
        internal IntPtr GetHdc()
        {
            RectangleF clip = this.Graphics.ClipBounds;
            Win32.XFORM transform = new Win32.XFORM(this.Graphics.Transform);
            m_HDC = Win32.GetHdc(Graphics);

            //clipping
            Rectangle rclip = Rectangle.Round(clip);
            Win32.IntersectClipRect(m_HDC, rclip.Left, rclip.Top, rclip.Right, rclip.Bottom);

            return m_HDC;
        }

        /// <summary>
        /// Diagnostic: blue lines (500,500) to (500,1000) to (1000,1000) on the handle from GetHdc.
        /// It only works between GetHdc and ReleaseHdc.
        /// </summary>
        public void TestDC()
        {

            IntPtr pen = Win32.CreatePen(EmfConverter.EXTLOGPEN.PenStyle.PS_COSMETIC, 1, Win32.ColorEx.toCOLORREF(Color.Blue));
            IntPtr oldPen = Win32.SelectObject(m_HDC, pen);

            System.Drawing.Point point = toHDC(new Point(500, 500));
            Win32.MoveToEx(m_HDC, point.X, point.Y, IntPtr.Zero);
            Win32.LineTo(m_HDC, point.X, 2 * point.Y);
            Win32.LineTo(m_HDC, 2 * point.X, 2 * point.Y);

            Win32.SelectObject(m_HDC, oldPen);
            Win32.DeleteObject(pen);
        }

        /// <summary>
        /// Saves the caller's state, then forces pixel units, an identity transform and default
        /// quality modes, so coordinates are device pixels whatever the caller had set.
        /// </summary>
        public virtual void Start()
        {
            m_Save = new SaveGraphics(this.Graphics);

            #region Control DPI
            Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            Graphics.PageUnit = GraphicsUnit.Pixel;
            Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
            Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            Graphics.Transform = new System.Drawing.Drawing2D.Matrix();
            #endregion

        }
        public virtual void End()
        {
            m_Save.Dispose(); // renderarea
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Only drops the Graphics reference; the Graphics itself is not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Graphics = null;
            }
        }

        public virtual void DrawLine(Pen pen, PointF p1, PointF p2)
        {
            Graphics.DrawLine(pen, p1, p2);
        }
        /// <summary>
        /// Width and height are p2 minus p1, taking p1 as the top-left corner.
        /// </summary>
        public virtual void DrawRectangle(Pen pen, PointF p1, PointF p2)
        {
            Graphics.DrawRectangle(pen, p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
        }
        public virtual void DrawRectangle(Pen pen, RectangleF rc)
        {
            Graphics.DrawRectangles(pen, new RectangleF[] { rc });
        }

        /// <summary>
        /// The run draws itself against this device.
        /// </summary>
        public virtual void DrawRun(RunBase run, RectangleF rc,
            int startcp, int lencp)
        {
            run.Draw(this, rc, startcp, lencp);
        }

        /// <summary>
        /// Paging hooks that the base device ignores; Renderer calls them only when paginating with
        /// output on.
        /// </summary>
        public virtual void PageStart(int pagenr)
        {
        }
        public virtual void PageEnd(int pagenr)
        {
        }

        /// <summary>
        /// Same pixel-pivot conversion as Renderer.ConvertUnits, using this device's DPI without
        /// zoom.
        /// </summary>
        public float ConvertUnits(float value, GraphicsUnit from_unit, GraphicsUnit to_unit)
        {
            if (from_unit == to_unit) return value;

            switch (from_unit)
            {
                case GraphicsUnit.Document: value = value * (Dpi / 300f); break;
                case GraphicsUnit.Inch: value = value * (Dpi); break;
                case GraphicsUnit.Millimeter: value = value * (Dpi / 25.4f); break;
                case GraphicsUnit.Point: value = value * (Dpi / 72); break;
                case GraphicsUnit.World: break;
                case GraphicsUnit.Display: break;
                case GraphicsUnit.Pixel: break;
            }
            switch (to_unit)
            {
                case GraphicsUnit.Document: value = value / (Dpi / 300f); break;
                case GraphicsUnit.Inch: value = value / (Dpi); break;
                case GraphicsUnit.Millimeter: value = value / (Dpi / 25.4f); break;
                case GraphicsUnit.Point: value = value / (Dpi / 72); break;
                case GraphicsUnit.World: break;
                case GraphicsUnit.Display: break;
                case GraphicsUnit.Pixel: break;
            }
            return value;
        }
    }


    public class RendererDeviceEMF :
        RendererDevice,
        IDisposable
    {

        public RendererDeviceEMF(Graphics gr)
            : base(gr)
        {
        }


        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// Per-page state, all null between pages: the stream, the metafile recorded into it and
        /// the Graphics drawing onto it.
        /// </summary>
        private MemoryStream m_Memory;
        private Metafile m_Metafile;
        private Graphics m_MetafileGraphics;

        /// <summary>
        /// Disposes the metafile Graphics and the metafile first, so recording is complete before
        /// the stream is rewound and handed out. BytesTo wins over PagesTo; if neither is set the
        /// page is dropped.
        /// </summary>
        private void FinalizePage(int pagenr)
        {
            if (m_MetafileGraphics != null)
            {
                m_MetafileGraphics.Dispose();
                m_MetafileGraphics = null;
            }
            if (m_Metafile != null)
            {
                m_Metafile.Dispose();
                m_Metafile = null;
            }

            //make Image from stream 
            if (m_Memory != null)
            {
                m_Memory.Position = 0;
                if (BytesTo != null) //deprecated
                    BytesTo.Invoke(m_Memory.ToArray());
                else if (PagesTo != null)
                    PagesTo.Invoke(EMFStream.Create(m_Memory));
                m_Memory.Dispose();
                m_Memory = null;
            }
        }
        /// <summary>
        /// Records into a fresh memory stream, with the base Graphics' HDC as reference device, and
        /// releases that handle right away. It then copies page scale, unit and quality modes so
        /// drawing on the page matches the settings made in Start.
        /// </summary>
        private void CreateNewPage(int pagenr)
        {
            m_Memory = new MemoryStream();
            m_Metafile = new Metafile(m_Memory, m_Graphics.GetHdc());
            m_Graphics.ReleaseHdc();


            m_MetafileGraphics = Graphics.FromImage(m_Metafile);
            m_MetafileGraphics.PageScale = m_Graphics.PageScale;
            m_MetafileGraphics.PageUnit = m_Graphics.PageUnit;
            m_MetafileGraphics.CompositingMode = m_Graphics.CompositingMode;
            m_MetafileGraphics.PixelOffsetMode = m_Graphics.PixelOffsetMode;
            m_MetafileGraphics.SmoothingMode = m_Graphics.SmoothingMode;
            m_MetafileGraphics.TextRenderingHint = m_Graphics.TextRenderingHint;

        }

        /// <summary>
        /// Receives each finished page as an EMFStream when BytesTo is not set.
        /// </summary>
        public Action<EMFStream> PagesTo { get; set; }

        public Action<byte[]> BytesTo { get; set; }

        public override void PageStart(int pagenr)
        {
            CreateNewPage(pagenr);
            base.PageStart(pagenr);
        }

        public override void PageEnd(int pagenr)
        {
            FinalizePage(pagenr);
            base.PageEnd(pagenr);
        }


        /// <summary>
        /// Disposes a metafile Graphics left open, e.g. when disposed in the middle of a page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_MetafileGraphics != null)
                m_MetafileGraphics.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// While a page is open, all drawing goes into its metafile.
        /// </summary>
        public override Graphics Graphics
        {
            get
            {
                if (m_MetafileGraphics != null) return m_MetafileGraphics;
                return base.Graphics;
            }
        }

    }
}
