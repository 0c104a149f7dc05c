/*
 * Shows a scrollable, zoomable preview of metafile pages that it pulls one at a time through the
 * QueryPage event. RenewLayout asks for pages starting at the first offset not yet held, until the
 * handler returns no stream. It stores each page's size, converted to screen DPI, in a
 * LayoutBuffer and marks the layout as stale. On paint, LayoutAllPages places the pages for the
 * zoom mode, picks a draw mode and sets the scroll bars. DoPaint then draws the visible pages.
 * Scrolling, clicks and drags map back to page indices through the stored rectangles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.Kernel;
using System.Drawing.Printing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
   public class EMFMultiPageControl : PaintableControl
   {
      /// <summary>
      /// Space in pixels kept around each page on every side. It holds the drop shadow and the
      /// frame and is subtracted again before the page content is drawn.
      /// </summary>
      const int AllMargin = 10;
      /// <summary>
      /// Filled light cyan over every page after the background image. It starts empty, so nothing
      /// is drawn until it holds rectangles.
      /// </summary>
      RectangleF[] m_Rectangles = new RectangleF[0];
      Image[] m_PageBackGroundImages;
      Image[] m_PageForegroundImages;
      private ZoomMode m_ZoomMode;
      private float m_Zoom = 1.0f;
      PageSettings m_PageSettings;
      PaperSize m_PaperSize;
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Carries a request for the page at Offset. The handler answers by setting Stream, and
      /// leaving it null ends the query loop in QueryNewPages.
      /// </summary>
      public class QueryPageEventArgs : EventArgs 
      {
         public int Offset { get; set; }
         public EMFStream Stream { get; set; }
         public int Count { get; set; }
      }
      public EventHandler<QueryPageEventArgs> QueryPage;
      /// <summary>
      /// Chooses how DoPaint draws. MorePages treats the vertical scroll bar as a page index, while
      /// PartialPage and SmoothPage scroll in pixels. Code compares these values by their numeric
      /// order, so PartialPage must stay after MorePages and HolePage.
      /// </summary>
      enum DrawModeType
      {
         noPages,
         MorePages,
         HolePage,
         PartialPage,
         SmoothPage,
      }
      DrawModeType m_DrawMode;
      public EventHandler CurrentChanged;
      int m_CurrentPage;
      bool m_RenewLayout;
      /// <summary>
      /// Number of pages shown together on one screen, at least 1 after a layout. GetFirstDrawPage
      /// rounds the current page down to a multiple of it.
      /// </summary>
      int m_PageCount;
      /// <summary>
      /// Point where the current left-button drag was last applied, or null when no drag is active.
      /// </summary>
      Point? m_lastPoint;
      bool m_Moving;
      /// <summary>
      /// One entry per queried page, in offset order, so a list index is also the page offset
      /// passed to QueryPage.
      /// </summary>
      List<LayoutBuffer> m_Liste = new List<LayoutBuffer>();
      public MarginsF PrintMargin { get; set; }

      /// <summary>
      /// Holds one page's metafile and its rectangles. OrigRect is the unzoomed size in screen
      /// pixels, DrawRect is the laid-out position including margins, and VisibleRect is the
      /// content area in client coordinates from the last paint.
      /// </summary>
      private class LayoutBuffer
      {
         public EMFStream EMFStream;
         public RectangleF OrigRect = new RectangleF();
         public RectangleF DrawRect = new RectangleF();
         public RectangleF VisibleRect = new RectangleF();
      }
      public EMFMultiPageControl()
      {
         InitializeComponent();
         // Reset also queries the first pages, so a QueryPage handler attached after construction
         // is only asked once Clear or UpdateListe runs.
         Reset();
      }
      public Image[] PageBackgroundImages
      {
         get { return m_PageBackGroundImages; }
         set { m_PageBackGroundImages = value; }
      }
      public Image[] PageForegroundImages
      {
         get { return m_PageForegroundImages; }
         set { m_PageForegroundImages = value; }
      }
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
            components.Dispose();
         base.Dispose(disposing);
         if (m_Liste != null)
         {
            m_Liste.Clear();
            m_Liste = null;
         }
      }
      /// <summary>
      /// Restores full-page zoom and empty margins. It then drops all pages and queries them again
      /// from offset 0.
      /// </summary>
      void Reset()
      {
         PrintMargin = new MarginsF();
         m_ZoomMode = ZoomMode.FullPage;
         m_Zoom = 1.0f;
         m_RenewLayout = true;
         Clear();
      }

      public float Zoom
      {
         get { return m_Zoom; }
         set
         {
            // Values outside the range (0, 5] are ignored silently. Any accepted change switches
            // the zoom mode to Percent.
            if ((value > 0) && (value <= 5))
            {
               if (m_DrawMode == DrawModeType.noPages)
                  m_DrawMode = DrawModeType.MorePages;
               if (m_Zoom != value)
               {
                  m_Zoom = value;
                  m_ZoomMode = ZoomMode.Percent;
                  RenewLayout();
               }
            }
         }
      }
      public ZoomMode ZoomMode
      {
         get
         {
            return m_ZoomMode;
         }
         set
         {
            if (m_ZoomMode == value)
               return;
            m_ZoomMode = value;
            RenewLayout();
         }
      }

      /// <summary>
      /// A null value keeps the previously stored paper size.
      /// </summary>
      public PageSettings PageSettings
      {
         get { return m_PageSettings; }
         set
         {
            m_PageSettings = value;
            if (m_PageSettings != null)
               m_PaperSize = m_PageSettings.PaperSize;
         }
      }

      PaperSize PaperSize
      {
         get { return m_PaperSize; }
      }
      public int CurrentPage
      {
         get
         {
            return (m_CurrentPage);
         }
         set
         {
            // Setting the same value does nothing, so no CurrentChanged event is raised.
            if (m_CurrentPage != value)
            {
               m_CurrentPage = value;
               // An index past the loaded pages first triggers a query for more pages, then is
               // clamped to the last page. For example, 12 requested with 10 pages available gives
               // 9.
               if (m_CurrentPage >= m_Liste.Count)
               {
                  RenewLayout();
                  m_CurrentPage = Math.Min(value, m_Liste.Count - 1);
               }
               if (m_CurrentPage < 0)
                  m_CurrentPage = 0;
               if (CurrentChanged != null)
                  CurrentChanged(this, EventArgs.Empty);
               // In PartialPage mode the vertical scroll bar counts pixels, so it jumps to the
               // page's top edge.
               if (m_DrawMode == DrawModeType.PartialPage)
                  m_VScrollBar.Value = (int)m_Liste[m_CurrentPage].DrawRect.Top;
               Invalidate();
            }
         }
      }

      public void Clear()
      {
         // -1 marks that no page is selected. LayoutAllPages then treats it as page 0.
         m_CurrentPage = -1;
         m_Liste = new List<LayoutBuffer>();
         RenewLayout();
      }
      public void UpdateListe()
      {
         RenewLayout();
         Invalidate(true);
      }
      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         DoPaint(e);
      }

      /// <summary>
      /// Left empty so the background is not erased separately. DoPaint fills the whole client area
      /// with white itself.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs pevent)
      {

      }

      /// <summary>
      /// Uses the control's own Graphics to read the screen DPI that the page sizes are scaled to.
      /// The layout itself is deferred to the next paint through m_RenewLayout.
      /// </summary>
      private void RenewLayout()
      {
         m_RenewLayout = true;
         using (Graphics gr = this.CreateGraphics())
         {
            QueryNewPages(gr.DpiX, gr.DpiY);
         }
         Invalidate();
      }

      private void DoPaint(PaintEventArgs e)
      {
         // Any exception during layout or drawing is swallowed, so a failing page leaves the rest
         // of the frame undrawn rather than ending the paint.
         Graphics gr = e.Graphics;
         try
         {
            LayoutAllPages();
            gr.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            gr.PageUnit = GraphicsUnit.Pixel;
            gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            gr.ResetClip();
            gr.FillRectangle(Brushes.White, this.ClientRectangle);
            int startPage = GetFirstDrawPage();
            if (startPage < 0)
               return;
            switch (m_DrawMode)
            {
               case DrawModeType.HolePage:
                  DrawPage(gr, startPage);
                  break;
               case DrawModeType.MorePages:
                  {
                     // Shifts the first page of the group to the top of the client area. The
                     // vertical offset comes from the page layout, not from the scroll bar, which
                     // holds a page index in this mode.
                     float h = m_Liste[startPage].DrawRect.Top;
                     gr.TranslateTransform(ScrollPosition.X, -h);
                     DrawMorePages(gr, startPage);
                  }
                  break;
               case DrawModeType.SmoothPage:
                  gr.TranslateTransform(ScrollPosition.X, ScrollPosition.Y);
                  DrawMorePages(gr, startPage);
                  break;
               case DrawModeType.PartialPage:
                  gr.TranslateTransform(ScrollPosition.X, ScrollPosition.Y);
                  DrawAllPages(gr);
                  break;
            }
         }
         catch (Exception)
         {
         }
      }
      /// <summary>
      /// In MorePages mode this returns the first page of the screenful that holds the current
      /// page. For example, with 3 pages per screen, page 7 gives (7 / 3) * 3 = 6. The result is
      /// clamped to the last page and is -1 when no page is selected.
      /// </summary>
      int GetFirstDrawPage()
      {
         int first = CurrentPage;
         if (m_DrawMode == DrawModeType.MorePages)
         {
            int page = CurrentPage;
            if (m_PageCount > 0)
               first = (page / m_PageCount) * m_PageCount;
         }
         if (first >= m_Liste.Count)
            first = m_Liste.Count - 1;
         return first;
      }
      /// <summary>
      /// Builds a rectangle with elliptical corners. Each arc's diameter is twice the radius,
      /// capped at the rectangle's size. A radius of zero or less gives a plain rectangle.
      /// </summary>
      public static System.Drawing.Drawing2D.GraphicsPath GetRoundedRect(RectangleF r, float radiusX, float radiusY)
      {
         System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
         gp.StartFigure();
         if ((radiusX <= 0) || (radiusY <= 0))
            gp.AddRectangle(r);
         else
         {
            PointF TopLeft = new PointF(Math.Min(radiusX * 2, r.Width), Math.Min(radiusY * 2, r.Height));
            gp.AddArc(r.X, r.Y, TopLeft.X, TopLeft.Y, 180, 90);
            gp.AddArc(r.Right - TopLeft.X, r.Y, TopLeft.X, TopLeft.Y, 270, 90);
            gp.AddArc(r.Right - TopLeft.X, r.Bottom - TopLeft.Y, TopLeft.X, TopLeft.Y, 0, 90);
            gp.AddArc(r.X, r.Bottom - TopLeft.Y, TopLeft.X, TopLeft.Y, 90, 90);
         }
         gp.CloseFigure();
         return gp;
      }

      /// <summary>
      /// Draws up to m_PageCount pages from startpage, stopping at the first page that does not fit
      /// vertically in the clip. At least startpage is always drawn. For example, with startpage 6,
      /// 3 pages per screen and 8 pages, the loop tests pages 6 and 7. If page 6 already fails, i
      /// ends at 5 and is raised back to 6. The union of the drawn pages is centered in the clip.
      /// </summary>
      private void DrawMorePages(Graphics gr, int startpage)
      {
         if (m_Liste.Count <= startpage)
            return;
         int i = startpage;
         RectangleF clip = gr.VisibleClipBounds;
         RectangleF ur = m_Liste[startpage].DrawRect;
         for (int len = Math.Min(m_Liste.Count, i + m_PageCount); i < len; i++)
         {
            LayoutBuffer l = m_Liste[i];
            if (!(RectangleFEx.ContainsVertical(clip, l.DrawRect)))
               break;
            ur = RectangleF.Union(ur, l.DrawRect);
         }
         i--;
         i = Math.Max(startpage, Math.Min(m_Liste.Count - 1, i));
         ur = RectangleFEx.Center(ur, clip);
         gr.TranslateTransform(ur.Left - clip.Left, ur.Top - clip.Top);
         for (int n = startpage; n <= i; n++)
         {
            LayoutBuffer l = m_Liste[n];
            DrawLayoutBuffer(gr, l, n, m_CurrentPage == n);
         }
      }

      /// <summary>
      /// Centers all pages horizontally when their total width is narrower than the display. It
      /// stops at the first page whose top lies below the clip, since pages are laid out top to
      /// bottom.
      /// </summary>
      private void DrawAllPages(Graphics gr)
      {
         RectangleF clip = gr.VisibleClipBounds;
         RectangleF display = this.DisplayRectangle;
         RectangleF ur = new RectangleF(0, 0, 0, 0);
         for (int i = 0; i < m_Liste.Count; i++)
         {
            ur = RectangleF.Union(ur, m_Liste[i].DrawRect);
         }
         float left = 0;
         if (ur.Width < display.Width)
            left = (display.Width - ur.Width) / 2;
         gr.TranslateTransform(left, 0);
         for (int n = 0; n < m_Liste.Count; n++)
         {
            LayoutBuffer l = m_Liste[n];
            if (clip.Bottom < l.DrawRect.Top)
               return;
            DrawLayoutBuffer(gr, l, n, m_CurrentPage == n);
         }
      }

      private void DrawPage(Graphics gr, int startpage)
      {
         if (m_Liste.Count <= startpage)
            return;
         LayoutBuffer ls = m_Liste[startpage];
         RectangleF dr = RectangleFEx.Center(ls.DrawRect, this.DisplayRectangle);
         DrawLayoutBuffer(gr, ls, startpage, m_CurrentPage == startpage);
      }

      /// <summary>
      /// Draws one page inside its DrawRect with shadow and white paper, then the background image,
      /// the metafile and the foreground image, then a gray frame and, for the current page, an
      /// orange frame one pixel outside it. The content area is further reduced by 2 pixels and by
      /// PrintMargin, scaled by zoom and screen DPI.
      /// </summary>
      private void DrawLayoutBuffer(Graphics gr, LayoutBuffer layoutbuffer, int pagenumber, bool highlight)
      {
         RectangleF dr = layoutbuffer.DrawRect;
         dr.Inflate(-AllMargin, -AllMargin);
         Rectangle rect = Rectangle.Round(dr);
         DrawGlow(gr, dr);
         gr.FillRectangle(Brushes.White, rect);
         dr.Inflate(-2, -2);
         MarginsF margin = (MarginsF)PrintMargin.Clone();
         margin.Scale(Zoom * ReportHelper.ToPixels(1.0, gr.DpiX));
         dr = RectangleFEx.Padding(dr, margin);

         // Background images are picked by page number. Page n uses image n-1, and pages past the
         // end reuse the last one. For example, with 3 images, page 5 uses min(2, 4) = 2. A single
         // image is drawn only on page 0 or 1. Pages marked AdditionalPage get no background
         // image.
         if ((m_PageBackGroundImages != null) && (m_PageBackGroundImages.Length > 0))
         {
            if (!layoutbuffer.EMFStream.AdditionalPage)
            {
               if (layoutbuffer.EMFStream.PageNumber >= 0)
               {
                  int imagenumber = Math.Min(m_PageBackGroundImages.Length - 1, layoutbuffer.EMFStream.PageNumber - 1);
                  if (imagenumber < 0)
                     imagenumber = 0;
                  Image image = null;
                  if (m_PageBackGroundImages.Length == 1)
                  {
                     if ((layoutbuffer.EMFStream.PageNumber == 0) || (layoutbuffer.EMFStream.PageNumber == 1))
                        image = m_PageBackGroundImages[imagenumber];
                  }
                  else
                     image = m_PageBackGroundImages[imagenumber];
                  if (image != null)
                     gr.DrawImage(image, dr);
               }
            }
         }
         if ((m_Rectangles != null) && (m_Rectangles.Any()))
         {
            gr.FillRectangles(Brushes.LightCyan, m_Rectangles);
         }
         // Mono's libgdiplus plays no text of a metafile: there the page's records are drawn themselves.
         if (Type.GetType("Mono.Runtime") != null)
         {
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter.GraphicsTarget.Draw(layoutbuffer.EMFStream, gr, dr);
         }
         else
         {
            Metafile mf = layoutbuffer.EMFStream.Metafile();
            gr.DrawImage(mf, dr);
         }

         // Foreground images follow the same selection as the background images but are also drawn
         // on additional pages.
         if ((m_PageForegroundImages != null) && (m_PageForegroundImages.Length > 0))
         {
            if (layoutbuffer.EMFStream.PageNumber >= 0)
            {
               int imagenumber = Math.Min(m_PageForegroundImages.Length - 1, layoutbuffer.EMFStream.PageNumber - 1);
               if (imagenumber < 0)
                  imagenumber = 0;
               Image image = null;
               if (m_PageForegroundImages.Length == 1)
               {
                  if ((layoutbuffer.EMFStream.PageNumber == 0) || (layoutbuffer.EMFStream.PageNumber == 1))
                     image = m_PageForegroundImages[imagenumber];
               }
               else
                  image = m_PageForegroundImages[imagenumber];
               if (image != null)
                  gr.DrawImage(image, dr);
            }
         }
         gr.DrawRectangle(Pens.DarkGray, rect);
         rect.Inflate(1, 1);
         if (highlight)
            gr.DrawRectangle(Pens.Orange, rect);
         // Stores the content area in client coordinates by adding the current translation.
         // OnMouseClick uses it to turn click positions into page-relative positions.
         dr.Location += new SizeF(gr.Transform.OffsetX, gr.Transform.OffsetY);
         layoutbuffer.VisibleRect = dr;
      }

      internal static void DrawGlow(Graphics gr, RectangleF rc)
      {
         DrawGlow(gr, rc, new SizeF(6, 6), Color.LightGray);
      }
      /// <summary>
      /// Draws a shadow around rc that fades from basecolor to transparent over dist on each side.
      /// FocusScales keeps the original rectangle solid. For example, a 100 x 100 rectangle with
      /// dist 6 becomes 112 wide, and 1 - 12/112 ≈ 0.89 of that width stays solid.
      /// </summary>
      internal static void DrawGlow(Graphics gr, RectangleF rc, SizeF dist, Color basecolor)
      {
         using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
         {
            rc.Inflate(dist);
            gp.AddRectangle(rc);
            System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(gp);
            pgb.CenterColor = basecolor;
            pgb.SurroundColors = new Color[] { Color.Transparent };
            pgb.FocusScales = new PointF(1 - 2 * dist.Width / rc.Width, 1 - 2 * dist.Height / rc.Height);
            gr.FillRectangle(pgb, rc);
         }
      }

      /// <summary>
      /// Builds the shadow from four separate edge strips instead of one gradient rectangle.
      /// </summary>
      internal static void DrawGlow2(Graphics gr, RectangleF rc)
      {
         DrawGlowSide(gr, RectangleFEx.TopLeft(rc), rc.Height, ArrowDirection.Left);
         DrawGlowSide(gr, RectangleFEx.TopLeft(rc), rc.Width, ArrowDirection.Up);
         DrawGlowSide(gr, RectangleFEx.BottomLeft(rc), rc.Width, ArrowDirection.Down);
         DrawGlowSide(gr, RectangleFEx.TopRight(rc), rc.Height, ArrowDirection.Right);
      }
      /// <summary>
      /// Draws an 8 pixel strip along one edge, starting at p1 and extended by 8 so neighbouring
      /// strips overlap at the corners. The gradient center sits on the strip's inner edge, so the
      /// gray fades outward.
      /// </summary>
      internal static void DrawGlowSide(Graphics gr, PointF p1, float length, ArrowDirection dir)
      {
         RectangleF rc = new RectangleF();
         rc.Location = p1;
         float d = 8;
         length += d;
         using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
         {
            switch (dir)
            {
               case ArrowDirection.Left:
                  rc.X -= d;
                  rc.Y -= d / 2;
                  rc.Height = length;
                  rc.Width = d;
                  break;
               case ArrowDirection.Up:
                  rc.Y -= d;
                  rc.X -= d / 2;
                  rc.Width = length;
                  rc.Height = d;
                  break;
               case ArrowDirection.Right:
                  rc.Y -= d / 2;
                  rc.Height = length;
                  rc.Width = d;
                  break;
               case ArrowDirection.Down:
                  rc.X -= d / 2;
                  rc.Width = length;
                  rc.Height = d;
                  break;
            }
            gp.AddRectangle(rc);
            System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(gp);
            float focus = 1 - (2 * d / length);
            float small = 0.2f;
            switch (dir)
            {
               case ArrowDirection.Left:
                  pgb.CenterPoint = new PointF(rc.Right, RectangleFEx.Center(rc).Y);
                  pgb.FocusScales = new PointF(small, focus);
                  break;
               case ArrowDirection.Up:
                  pgb.CenterPoint = new PointF(RectangleFEx.Center(rc).X, rc.Bottom);
                  pgb.FocusScales = new PointF(focus, small);
                  break;
               case ArrowDirection.Right:
                  pgb.CenterPoint = new PointF(rc.Left, RectangleFEx.Center(rc).Y);
                  pgb.FocusScales = new PointF(small, focus);
                  break;
               case ArrowDirection.Down:
                  pgb.CenterPoint = new PointF(RectangleFEx.Center(rc).X, rc.Top);
                  pgb.FocusScales = new PointF(focus, small);
                  break;
            }
            pgb.CenterColor = Color.LightGray;
            pgb.SurroundColors = new Color[] { Color.Transparent };
            gr.FillRectangle(pgb, gp.GetBounds());
         }
      }
      /// <summary>
      /// Continues from the first offset not yet in the list until the handler returns null. Page
      /// sizes are divided by the ratio of metafile DPI to screen DPI. For example, a 600 DPI page
      /// 4960 pixels wide on a 96 DPI screen becomes 4960 / 6.25 ≈ 794 pixels.
      /// </summary>
      private void QueryNewPages(float dpiX, float dpiY)
      {
         int i = m_Liste.Count;
         EMFStream streamEMF;
         using (new TimeNeeded("Query", false))
         {
            while ((streamEMF = Query(i)) != null)
            {
               if (m_Liste.Count <= i)
               {
                  LayoutBuffer lb = new LayoutBuffer();
                  SizeF size = streamEMF.Size;
                  size.Width  /= streamEMF.MetafileHeader.DpiX / dpiX;
                  size.Height /= streamEMF.MetafileHeader.DpiY / dpiY;
   
                  RectangleF rectF = new RectangleF(new PointF(), size);
                  lb.OrigRect = rectF;
                  rectF.Size += new SizeF(AllMargin * 2, AllMargin * 2);
                  lb.EMFStream = streamEMF;
                  m_Liste.Add(lb);
               }
               i++;
            }
         }
      }
      /// <summary>
      /// Runs only once after each RenewLayout, from the paint path, and writes each page's
      /// DrawRect and the scroll bar ranges.
      /// </summary>
      private void LayoutAllPages()
      {
         if (!m_RenewLayout)
            return;
         m_RenewLayout = false;
         if (!m_Liste.Any())
            return;
         if (m_Liste.Count > 5000)
            return;      // Diagramm ... es gibt viele Reports mit wenigen Seiten und einige (Print2Data) mit beliebig vielen.
         int cp = m_CurrentPage < 0 ? 0 : m_CurrentPage;
         try
         {
            DrawModeType oldmode = m_DrawMode;
            float zoom = m_Zoom;
            SizeF sizeF = ClientSize;
            RectangleF fullSizeF = new RectangleF();
            RectangleF rc = ClientRectangle;

            PointF current = new PointF();
            float lastyc = 0;
            m_PageCount = 0;
            // Full page mode fits each page separately into the client area, minus 2 pixels, using
            // the smaller of the width and height ratios, and stacks the pages vertically. For
            // example, an 800 x 600 client and a 794 x 1123 page give min(798/794, 598/1123) ≈
            // 0.53. m_Zoom is overwritten and ends with the last page's value.
            if (m_ZoomMode == ZoomMode.FullPage)
            {
               m_DrawMode = DrawModeType.MorePages;
               m_PageCount = 1;
               foreach (LayoutBuffer l in m_Liste)
               {
                  SizeF sz = l.OrigRect.Size;
                  m_Zoom = (sizeF.Width - 2) / sz.Width;
                  float zoom1 = (sizeF.Height - 2) / sz.Height;
                  if (m_Zoom > zoom1)
                     m_Zoom = zoom1;
                  sz = new SizeF(sz.Width * m_Zoom, sz.Height * m_Zoom);
                  RectangleF rect = new RectangleF(current, sz);
                  l.DrawRect = rect;
                  current.Y = rect.Bottom;
                  fullSizeF = fullSizeF.IsEmpty ? rect : RectangleF.Union(fullSizeF, rect);
               }
            }
            else
            {
               // Page width mode fits the current page's width into the client width minus both
               // margins. For example, a client 820 wide and a page 600 wide give 800/600 ≈ 1.33.
               if (m_ZoomMode == ZoomMode.PageWidth)
               {
                  float currentPageWidth = m_Liste[cp].OrigRect.Width;
                  zoom = (sizeF.Width - (AllMargin * 2)) / currentPageWidth;
               }
               // Pages are placed left to right and wrap to a new row below the tallest page of
               // the previous row when they would pass the right edge. Pages whose height fits in
               // the client area are counted into m_PageCount.
               foreach (LayoutBuffer l in m_Liste)
               {
                  SizeF sz = l.OrigRect.Size;
                  sz = new SizeF(sz.Width * zoom, sz.Height * zoom);
                  sz += new Size(AllMargin, AllMargin);
                  RectangleF rect = new RectangleF(current, sz);
                  if (rect.Height > sizeF.Height)
                     m_DrawMode = DrawModeType.PartialPage;
                  if (rect.Right > sizeF.Width)
                  {
                     current.X = 0;
                     current.Y = lastyc;
                     lastyc = 0;
                     rect = new RectangleF(current, sz);
                  }
                  l.DrawRect = rect;
                  if (RectangleFEx.ContainsVertical(rc, rect))
                     m_PageCount++;
                  fullSizeF = fullSizeF.IsEmpty ? rect : RectangleF.Union(fullSizeF, rect);
                  current.X = rect.Right;
                  lastyc = Math.Max(rect.Bottom, lastyc);
               }
               if (m_PageCount == 0)
                  m_PageCount = 1;
            }
            {
               // True when the draw mode has switched between page-index scrolling and pixel
               // scrolling. Only then is the pixel scroll position reset to the current page's
               // top, otherwise it keeps its value.
               bool update = ((int)oldmode >= (int)DrawModeType.PartialPage) ^ ((int)m_DrawMode >= (int)DrawModeType.PartialPage);
               {
                  int top = (int)m_Liste[cp].DrawRect.Y;
                  switch (m_DrawMode)
                  {
                     case DrawModeType.noPages:
                     case DrawModeType.HolePage:
                        m_VScrollBar.Update(cp, 0, m_Liste.Count - 1, 1);
                        break;
                     case DrawModeType.MorePages:
                        m_VScrollBar.Update(cp, 0, m_Liste.Count - 1, 1);
                        break;
                     case DrawModeType.PartialPage:
                     case DrawModeType.SmoothPage:
                        m_VScrollBar.Update(update ? top : m_VScrollBar.Value, 0, (int)lastyc, (int)rc.Height);
                        break;
                  }
                  m_HScrollBar.Update(null, 0, (int)Math.Round(fullSizeF.Width), (int)Math.Round(sizeF.Width));
               }
            }
         }
         catch (Exception)
         {
         }
      }
      /// <summary>
      /// Raises QueryPage synchronously and returns the stream the handler set. It returns null
      /// when no handler is attached or none supplied a page.
      /// </summary>
      private EMFStream Query(int offset)
      {
         EMFStream emfStream = null;

         QueryPageEventArgs args = new QueryPageEventArgs()
         { 
            Offset = offset
         };

         if (QueryPage != null)
            QueryPage(this, args);

         if (args.Stream != null)
            emfStream = args.Stream;

         return emfStream;
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         base.OnSizeChanged(e);
         RenewLayout();
      }

      /// <summary>
      /// Turns the new vertical scroll position into a current page. SmoothPage takes the page
      /// spanning the scroll offset, and PartialPage takes the last page starting above the bottom
      /// of the visible area. MorePages uses the scroll value itself as the page index.
      /// </summary>
      protected override void OnScroll(ScrollEventArgs se)
      {
         if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            return;
         int scrollpos = -ScrollPosition.Y;
         if (scrollpos < 0)
            scrollpos = 0;
         int activePage = CurrentPage;
         switch (m_DrawMode)
         {
            case DrawModeType.SmoothPage:
               for (int i = 0; i < m_Liste.Count; i++)
               {
                  if (RectangleFEx.ContainsVertical(m_Liste[i].DrawRect, scrollpos))
                  {
                     activePage = i;
                     break;
                  }
               }
               break;
            case DrawModeType.PartialPage:
               for (int i = 0; i < m_Liste.Count; i++)
               {
                  if (m_Liste[i].DrawRect.Top >= ClientSize.Height + scrollpos)
                     break;
                  activePage = i;
               }

               break;
            case DrawModeType.MorePages:
               activePage = scrollpos;
               break;
         }
         CurrentPage = Math.Min(activePage, m_Liste.Count - 1);
         Invalidate();
      }
      protected override void OnMouseClick(MouseEventArgs e)
      {
         base.OnMouseClick(e);
         Focus();
         Point clickpoint = e.Location;
         clickpoint += new Size(ScrollPosition);
         // For non-left buttons the click is converted to millimetres relative to the clicked
         // page's content area, using 96 DPI times the zoom.
         if (e.Button != MouseButtons.Left)
         {
            PointF loc;
            int f = FindLayoutbuffer(clickpoint);
            if (f >= 0)
            {
               LayoutBuffer l = m_Liste[f];
               loc = (PointF)clickpoint - new SizeF(l.VisibleRect.Location);
               loc.X = ReportHelper.ToMillimeters(loc.X, 96 * this.Zoom);
               loc.Y = ReportHelper.ToMillimeters(loc.Y, 96 * this.Zoom);
               loc -= new SizeF(5, 20);
               l.EMFStream.GetEmfStructs().Where(emr => emr.type == EmfPlusRecordType.EmfGdiComment);
            }
            return;
         }
         // A left click selects a page only when several pages are laid out side by side, not in
         // full page mode.
         if (m_DrawMode != DrawModeType.MorePages)
            return;
         if (m_ZoomMode == ZoomMode.FullPage)
            return;
         int pageIndex = FindLayoutbuffer(e.Location);
         if (pageIndex >= 0)
            CurrentPage = pageIndex;
      }

      /// <summary>
      /// With the left button held in a pixel-scrolling mode, the drag pans the view opposite to
      /// the mouse. Panning starts only after the system drag size is exceeded. The reference point
      /// moves only while panning, so small movements before that add up from the press point.
      /// </summary>
      protected override void OnMouseMove(MouseEventArgs e)
      {
         if ((e.Button == MouseButtons.Left) && (m_DrawMode >= DrawModeType.PartialPage))
         {
            if (m_lastPoint != null)
            {
               Size earlierdifference = (Size)e.Location - (Size)m_lastPoint.Value;
               Size dragSize = SystemInformation.DragSize;
               if ((dragSize.Width < Math.Abs(earlierdifference.Width)) || (SystemInformation.DragSize.Height < Math.Abs(earlierdifference.Height)))
                  m_Moving = true;
               if (m_Moving)
               {
                  m_HScrollBar.Value -= earlierdifference.Width;
                  m_VScrollBar.Value -= earlierdifference.Height;
                  this.Invalidate();
                  m_lastPoint = e.Location;
               }
            }
            else
               m_lastPoint = e.Location;
         }
         else
         {
            m_lastPoint = null;
            m_Moving = false;
            base.OnMouseMove(e);
         }
      }

      /// <summary>
      /// Hit-tests a point against the page rectangles after shifting it by the horizontal scroll
      /// position and the first page's top. It returns -1 when nothing is hit, and also when the
      /// list is empty, because the index error is caught.
      /// </summary>
      private int FindLayoutbuffer(Point mousepnt)
      {
         try
         {
            int i = 0;
            float top = m_Liste[i].DrawRect.Top;
            mousepnt += new Size(ScrollPosition.X, (int)top);
            for (int len = m_Liste.Count; i < len; i++)
            {
               LayoutBuffer l = m_Liste[i];
               if (l.DrawRect.Contains(mousepnt))
                  return i;
            }
         }
         catch (Exception)
         {
         }
         return -1;
      }

      protected override void OnMouseDoubleClick(MouseEventArgs e)
      {
         if (e.Button != MouseButtons.Left)
            return;
         if (m_DrawMode == DrawModeType.HolePage)
            return;
         int idx = FindLayoutbuffer(e.Location - (Size)ScrollPosition);
         if (idx >= 0)
         {
            // Resetting m_CurrentPage to -1 first makes the setter see a change, so CurrentChanged
            // fires even when the clicked page was already current.
            m_ZoomMode = ZoomMode.FullPage;
            m_CurrentPage = -1;
            CurrentPage = idx;  
            RenewLayout();
         }
      }
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
      }
   }
}
