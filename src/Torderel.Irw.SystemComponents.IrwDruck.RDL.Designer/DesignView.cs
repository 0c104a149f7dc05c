/*
 * A report designer surface that paints a report page in a zoomed, scrolled, millimetre-based
 * coordinate system, with item adorners and hover highlighting drawn over it. Assigning Report
 * hooks the report's XML Changing/Changed events, clears undo history, resizes the view and
 * selects the report root. State changes from the page drawer are not painted at once; they
 * schedule a single Invalidate on the next application idle. OnPaint fills the page white, draws
 * the hover highlight, the page, the adorners and an optional faint background image, then the
 * mouse-move highlight, and finally updates ScrollSize from the extent the drawer returned.
 * Helpers at the end draw ruler ticks and numbers, thinning them out as the zoom changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Framework.EventModel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    public partial class DesignView : PaintableControl, IDesignView
    {
        #region ControlAttributes

        /// <summary>
        /// Renders the page and owns the current report, which the Report property reads and
        /// writes; its State_Changed event drives the deferred repaint in DrawerStateChanged.
        /// </summary>
        readonly ReportPageDrawer m_Drawer;
        readonly ReportItemAdornerDrawer m_ItemAdornerDrawer;

        /// <summary>
        /// Fixed inset of 8 added to Padding both in the drawing origin (SetupGraphics) and in the
        /// ScrollSize computed after painting.
        /// </summary>
        private Padding InternalPadding = new Padding(8);
        private RDLSizeConverter rdlconverter = new RDLSizeConverter();

        const int ReversibleLinestart = 1;
        /// <summary>
        /// Returned by GetRulerDistfromZoomX for zoom below 0.5, which is the value that makes the
        /// ruler helpers skip ticks and odd numbers.
        /// </summary>
        const int ReversibleLineLenght = 20;
        /// <summary>
        /// Win32 clipboard format number for enhanced metafiles, for use with the clipboard
        /// functions imported below.
        /// </summary>
        const int CF_ENHMETAFILE = 14;
        const float dist = 3f;
        Point m_ReversiblePoint;
        /// <summary>
        /// Extent of the last painted page; holds 100 x 100 only until the first successful
        /// DrawPage.
        /// </summary>
        SizeF m_DrawSize = new SizeF(100, 100);
        Caret m_Caret;

        /// <summary>
        /// Starts as an empty array rather than null, so the selection can be read before any
        /// report is assigned.
        /// </summary>
        Model.ReportBase[] m_SelectedReportElements = new Model.ReportBase[0];
        bool m_SelectionSpanning;
        Point m_MousedownPos = new Point();
        PointF m_CurrentMousPos;
        /// <summary>
        /// Set when the control is left, so the next selection step does not rely on a stale mouse
        /// position.
        /// </summary>
        bool m_DontUseMousePosForSelection;

        List<ReportBase> m_AllEleAtPoint = new List<ReportBase>();
        object m_InsertReportItem;

        private Rectangle m_DrawReversibleRectPrevRect = new Rectangle();
        private Rectangle m_DrawReversibleRectClipRect = new Rectangle();

        private PositionAtRulerEnum mPositionAtRulerEnum;

        ToolStripEx m_ToolStrip;
        bool m_bCapture;
        ReportItemAdornerTextEdit m_FocusedAdorner;
        Image m_PageBackgroundImage;
        float[][] m_Snaplines;
        Model.ReportElement m_HoverItem;
        Model.ReportElement m_OldHoverReportElement;
        Color m_BackColorFromHoverReportElement;
        Model.Border m_BorderFromHoverReportElement;
        private IContainer components;

        /// <summary>
        /// Undo history for the current report; it gets a back-reference to this view in the
        /// constructor and is cleared whenever a new report is assigned.
        /// </summary>
        internal UndoManager m_UndoManager = new UndoManager();

        #endregion

        /// <summary>
        /// Win32 clipboard functions from user32, declared for direct clipboard access.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "CloseClipboard")]
        private static extern long CloseClipboard();

        [DllImport("user32.dll", EntryPoint = "OpenClipboard")]
        private static extern int OpenClipboard(IntPtr hwnd);

        [DllImport("user32.dll", EntryPoint = "IsClipboardFormatAvailable")]
        private static extern int IsClipboardFormatAvailable(int wFormat);

        [DllImport("user32.dll", EntryPoint = "GetClipboardData")]
        private static extern IntPtr GetClipboardData(int wFormat);

        /// <summary>
        /// The drawer is created before its State_Changed event is hooked, and the adorner drawer
        /// receives this view so it can draw against it.
        /// </summary>
        public DesignView()
            : base()
        {
            InitializeComponent();
            AllowDrop = true; // let the control handle drag/drop
            this.BackColor = SystemColors.ButtonFace;
            m_Drawer = new ReportPageDrawer();
            m_Drawer.State_Changed += new EventHandler(DrawerStateChanged);
            m_ItemAdornerDrawer = new ReportItemAdornerDrawer(this);

            m_UndoManager.IDesignView = this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Guards against running the detach-and-dispose sequence a second time on an
                // already disposed control.
                if (!this.IsDisposed)
                {
                    if (m_AllEleAtPoint != null)
                    {
                        m_AllEleAtPoint.Clear();
                    }

                    // Detaching from the drawer, the report's Changing event and Application.Idle
                    // stops callbacks into this control after disposal.
                    if (m_Drawer != null)
                    {
                        m_Drawer.State_Changed -= DrawerStateChanged;
                        if (m_Drawer.Report != null)
                            m_Drawer.Report.XEle.Changing -= XEle_Changing;
                    }
                    System.Windows.Forms.Application.Idle -= Application_IdleInval;

                    m_AllEleAtPoint.DisposeIDisposable();
                    m_AllEleAtPoint = null;

                    m_BorderFromHoverReportElement.DisposeIDisposable();
                    m_BorderFromHoverReportElement = null;

                    m_Caret.DisposeIDisposable();
                    m_Caret = null;

                    m_DrawSize.DisposeIDisposable();

                    m_Drawer.DisposeIDisposable();

                    m_FocusedAdorner.DisposeIDisposable();
                    m_FocusedAdorner = null;

                    m_HoverItem.DisposeIDisposable();
                    m_HoverItem = null;

                    m_InsertReportItem.DisposeIDisposable();
                    m_InsertReportItem = null;

                    m_ItemAdornerDrawer.DisposeIDisposable();

                    m_OldHoverReportElement.DisposeIDisposable();
                    m_OldHoverReportElement = null;

                    m_SelectedReportElements.DisposeIDisposable();
                    m_SelectedReportElements = null;

                    m_ToolStrip.DisposeIDisposable();
                    m_ToolStrip = null;

                    m_UndoManager.DisposeIDisposable();
                    m_UndoManager = null;
                }
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Called whether or not disposing is true, so the caret is released on both dispose
            // paths.
            ClearCaret();
            base.Dispose(disposing);
        }

        internal bool hasChanges { get; set; }

        public object InsertReportItem
        {
            get
            {
                return m_InsertReportItem;
            }
            // Clearing the insert item restores the default cursor; a non-null value leaves the
            // current cursor unchanged.
            set
            {
                m_InsertReportItem = value;
                if (m_InsertReportItem == null)
                    this.Cursor = this.DefaultCursor;
            }
        }

        public Model.Report Report
        {
            get
            {
                return m_Drawer.Report;
            }
            // The old report's handlers are removed before the new ones are added so only the new
            // report notifies this view. Undo history is cleared because it belongs to the
            // previous document. The new value is dereferenced for event hookup, so it must not be
            // null. Selection resets to the report root and hasChanges becomes false.
            set
            {
                if (m_Drawer.Report != null)
                {
                    m_Drawer.Report.XEle.Changing -= XEle_Changing;
                    m_Drawer.Report.XEle.Changed -= XEle_Changed;
                }
                m_UndoManager.Clear();
                m_Drawer.Report = value;
                m_Drawer.Report.XEle.Changed += XEle_Changed;
                m_Drawer.Report.XEle.Changing += XEle_Changing;
                SetNewSizeOrZoom();
                m_ItemAdornerDrawer.AddAllToMarker(value);
                SelectedReportElements = new Model.ReportBase[] { m_Drawer.Report };
                hasChanges = false;
            }
        }

        public bool HelpLines
        {
            get
            {
                return m_ItemAdornerDrawer != null && m_ItemAdornerDrawer.HelpLines;
            }
            set
            {
                if (m_ItemAdornerDrawer != null)
                    m_ItemAdornerDrawer.HelpLines = value;
            }
        }

        public PointF CurrentMousPos
        {
            get { return m_CurrentMousPos; }
        }

        public PointF MousDownPos
        {
            // Converts the stored mouse-down point from control pixels to world coordinates using
            // ToWorld with no Graphics.
            get { return ToWorld((Graphics)null, m_MousedownPos); }
        }

        public event EventHandler<DataEventArgs<List<object>>> OnmView_ShowImageSetup;

        public string DialogResultImageSetupView { get; set; }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // While the mouse is captured, invalidations skip re-marking the report items for the
            // adorner drawer.
            if (m_bCapture)
                return;
            if (m_Drawer == null || m_Drawer.Report == null)
                return;
            m_ItemAdornerDrawer.AddAllToMarker(m_Drawer.Report);
        }
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
        }
        protected override void OnLeave(EventArgs e)
        {
            // Invalidating removes the hover highlight, and the flag set afterwards stops the
            // mouse position from being used for the next selection.
            Invalidate();           // remove hilight
            CancelMouseOps();
            m_DontUseMousePosForSelection = true;
            base.OnLeave(e);
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            // While a text-edit adorner is focused, the focus loss is ignored completely, so mouse
            // operations and the caret survive in-place editing.
            if (FocusedAdorner == null)
            {
                CancelMouseOps();
                base.OnLostFocus(e);
                ClearCaret();
            }
        }
        /// <summary>
        /// Exceptions from disposing the caret are traced instead of thrown, since this also runs
        /// from Dispose.
        /// </summary>
        public void ClearCaret()
        {
            try
            {
                if (m_Caret != null)
                {
                    m_Caret.Dispose();
                    m_Caret = null;
                }
            }
            catch (Exception ex)
            {
                Helper.TraceException(Torderel.Irw.SystemComponents.IrwDruck.ReportsOpcodes.PresentationErrors, ex);
            }
        }
        public void SetCaretPos(RectangleF rc, int height)
        {
            // The caret is shown only while focused, and a rectangle with empty location and size
            // is ignored.
            if (!Focused)
                return;
            if (rc.Location.IsEmpty && rc.Size.IsEmpty)
                return;

            if (m_Caret == null)
            {
                m_Caret = new Caret(this);
            }
            // The caret goes at the rounded top-right corner of rc, 2 pixels wide and as tall as
            // rc; e.g. rc (10.4, 5.6, 20, 12.7) gives location (30, 6) and size 2 x 12. It is
            // moved only when hidden or at another position.
            Point insertPoint = Point.Round(rc.TopRight());
            if (m_Caret.Visible == false || m_Caret.Location != insertPoint)
            {
                m_Caret.Size = new Size(2, (int)rc.Height);	// Dimension after font changes unknown
                m_Caret.Location = insertPoint;
                m_Caret.Visible = true;
            }
        }

        void DrawerStateChanged(object sender, EventArgs e)
        {
            // Removing the handler twice and adding it once keeps at most one Idle subscription,
            // so any number of state changes before idle cause a single repaint.
            System.Windows.Forms.Application.Idle -= Application_IdleInval;
            System.Windows.Forms.Application.Idle -= Application_IdleInval;
            System.Windows.Forms.Application.Idle += Application_IdleInval;
        }

        void Application_IdleInval(object sender, EventArgs e)
        {
            // Unsubscribes before invalidating, so the handler runs once per batch of drawer state
            // changes.
            System.Windows.Forms.Application.Idle -= Application_IdleInval;
            System.Windows.Forms.Application.Idle -= Application_IdleInval;
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                base.OnPaint(pe);
                Graphics g = pe.Graphics;
                using (SaveGraphics outerSaveGr = new SaveGraphics(g))
                {
                    SizeF newDrawSize = new SizeF();
                    // A negative rendering origin skips painting entirely.
                    if (g.RenderingOrigin.X < 0)
                        return;

                    // first take care of the controls own area, outside the scroll area
                    using (new SaveGraphics(g))
                    {
                        g.PageUnit = GraphicsUnit.Millimeter;
                        SetupGraphics(g);
                        PointF loc = ToDevice(g, new PointF(InternalPadding.Left, InternalPadding.Top));
                        RectangleF rect = new RectangleF(loc, ClientRectangle.Size);
                    }

                    SizeF tempNewDrawSize = default(SizeF);
                    try
                    {
                        try
                        {
                            // Report events are switched off while drawing and switched back on in
                            // the finally block, even if drawing throws.
                            this.Report.EnableEvents = false;
                            using (SaveGraphics sg = new SaveGraphics(g))
                            {
                                g.PageUnit = GraphicsUnit.Millimeter;

                                // setup a useful coordinate system
                                SetupGraphics(g);
                                // The clip is set after the transform, so its rectangle is offset
                                // by the negative scroll position in transformed coordinates.
                                g.SetClip(new Rectangle(new Point(-ScrollPosition.X, -ScrollPosition.Y), ClientRectangle.Size));
                                // the report page size
                                RectangleF rect = new RectangleF(0, 0, (float)(m_Drawer.Report.Page.PageWidth ?? (RDLSize)50f), (float)(m_Drawer.Report.Page.PageHeight ?? (RDLSize)50f));
                                // An unset page width or height falls back to 50 in each dimension
                                // before the page area is filled white.
                                g.FillRectangle(Brushes.White, rect);

                                // draw first highlight moved element(s)
                                HighlightHover(g);

                                // draw the page
                                tempNewDrawSize = m_Drawer.DrawPage(g, false);
                                // The extent returned by DrawPage is kept both for later use
                                // (m_DrawSize) and for the ScrollSize update after painting.
                                newDrawSize = tempNewDrawSize;
                                m_DrawSize = newDrawSize;
                                m_ItemAdornerDrawer.Draw(g);

                                // Draw Background Image if set
                                if (m_PageBackgroundImage != null)
                                {
                                    System.Drawing.Imaging.ColorMatrix clrMatrix = new System.Drawing.Imaging.ColorMatrix();
                                    // Identity for red, green and blue, with alpha scaled to 0.2,
                                    // so the background image is drawn at 20 percent opacity.
                                    clrMatrix.Matrix00 = clrMatrix.Matrix11 = clrMatrix.Matrix22 = clrMatrix.Matrix44 = 1.0f;
                                    clrMatrix.Matrix33 = 0.2f;
                                    using (System.Drawing.Imaging.ImageAttributes imgAttributes = new System.Drawing.Imaging.ImageAttributes())
                                    {
                                        imgAttributes.SetColorMatrix(clrMatrix);
                                        GraphicsUnit gu = GraphicsUnit.Millimeter;
                                        RectangleF srcRect = m_PageBackgroundImage.GetBounds(ref gu);
                                        // The destination size comes from converting the image
                                        // bounds with ReportHelper.ToMillimeters using the fixed
                                        // argument 192, and is placed at the page origin.
                                        var destRect = new RectangleF(0, 0, ReportHelper.ToMillimeters(srcRect.Width, 192d), ReportHelper.ToMillimeters(srcRect.Height, 192d));
                                        g.DrawImage(m_PageBackgroundImage, Rectangle.Round(destRect), 0, 0, srcRect.Width, srcRect.Height, gu, imgAttributes);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    finally
                    {
                        // Runs even when drawing fails, so the report never stays with events
                        // disabled.
                        this.Report.EnableEvents = true;
                    }
                    // hilight the report item(s) under the mouse pointer (must be outside the using Save Block ...)
                    DrawMouseMove(g, true, true);

                    // when size changes inform the parent;
                    if (!newDrawSize.IsEmpty)
                        this.ScrollSize = Size.Round(newDrawSize + (SizeF)Padding.Size + new SizeF(InternalPadding.Size));
                }
            }

            catch (Exception ex)
            {
                Helper.TraceException(Torderel.Irw.SystemComponents.IrwDruck.ReportsOpcodes.PresentationErrors, ex);
            }
        }
        /// <summary>
        /// The whole clip rectangle is filled with the button face colour without calling the base
        /// implementation.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            pevent.Graphics.FillRectangle(SystemBrushes.ButtonFace, pevent.ClipRectangle);
        }
        void SetupGraphics(Graphics gr)
        {
            // Uses the current scroll position and applies zoom.
            SetupGraphics(gr, this.ScrollPosition.X, this.ScrollPosition.Y);
        }
        /// <summary>
        /// Starts from a fresh transform in millimetres, optionally scaled by Zoom. The translation
        /// is prepended, so it is applied before scaling; the padding term is divided by Zoom so it
        /// lands at its full size after scaling. For example, with Zoom 2, Padding.Left 0,
        /// InternalPadding.Left 8 and ScrollX -10, the X translation is -10 + 8 / 2 = -6.
        /// </summary>
        void SetupGraphics(Graphics gr, int ScrollX, int ScrollY, bool withZoom = true)
        {
            // Setup a coordinate system for the entire drawing,
            // using the International system in millimeters
            gr.ResetTransform();
            gr.PageUnit = GraphicsUnit.Millimeter;
            if (withZoom)
                gr.ScaleTransform(Zoom, Zoom);

            // set origin for the draw to the position of the 1. child
            gr.TranslateTransform(ScrollX + ((Padding.Left + InternalPadding.Left) * 1.0f / Zoom), ScrollY + ((Padding.Top + InternalPadding.Top) * 1.0f / Zoom));
        }

        void DrawLine(Graphics gr, Pen pen, float loc, float offset, bool horz)
        {
            // At zoom below 0.5 the ruler distance is 20, so no tick lines are drawn; otherwise
            // the tick length grows with zoom as Zoom * 5 + offset.
            if (this.GetRulerDistfromZoomX() > 10)
                return;
            Tuple<PointF, PointF> points = CreatePointTuple(loc, horz, Zoom * 5 + offset);
            gr.DrawLine(pen, points.Item1, points.Item2);
        }
        void DrawRulerNumber(Graphics gr, Pen pen, int loc, float offset, bool horz)
        {
            // Zero is never labelled, and at zoom below 0.5 odd numbers are skipped, so for
            // example 3 is omitted while 4 is drawn.
            if (loc == 0)
                return;
            if (this.GetRulerDistfromZoomX() > 10 && loc % 2 == 1)
                return;
            Tuple<PointF, PointF> points = CreatePointTuple(loc, horz, 0f + offset);
            RectangleF rect = new RectangleF(points.Item1, new SizeF(points.Item2.X - points.Item1.X, points.Item2.Y - points.Item1.Y));
            // Numbers are centred both ways in the rectangle spanned by the two points from
            // CreatePointTuple.
            StringFormat format = new StringFormat(StringFormatFlags.DirectionRightToLeft)
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            this.DrawRulerText(gr, loc.ToString(CultureInfo.CurrentCulture), rect, horz, Brushes.Black, SystemFonts.DialogFont, format);
        }
        void DrawRulerText(Graphics gr, string text, RectangleF rc, bool horz, Brush brush, Font font, StringFormat stringFormat)
        {
            // The rectangle is grown more along the ruler direction: by 3 x 2 for horizontal text
            // and 2 x 3 for vertical text.
            if (horz)
                rc.Inflate(3f, 2f);
            else
                rc.Inflate(2f, 3f);
            // The graphics state is saved here and restored after drawing so the rotations below
            // do not leak into later drawing.
            GraphicsState graphicsState = gr.Save();
            // Vertical ruler text is rotated -90 degrees about the rectangle centre, and the
            // rectangle is re-centred on the new origin.
            if (!horz)
            {
                gr.TranslateTransform(rc.Center().X, rc.Center().Y);
                gr.RotateTransform(-90f);
                SizeF size = rc.Size;
                rc.Location = new PointF(-size.Width / 2f, -rc.Size.Height / 2f);
            }

            // Horizontal text whose flags are exactly NoWrap together with DirectionVertical is
            // turned 180 degrees about its centre.
            if (horz && stringFormat.FormatFlags == (StringFormatFlags.NoWrap | StringFormatFlags.DirectionVertical))
            {
                gr.TranslateTransform(rc.Center().X, rc.Center().Y);
                gr.RotateTransform(-180f);
                SizeF size = rc.Size;
                rc.Location = new PointF(-size.Width / 2f, -rc.Size.Height / 2f);
            }

            gr.DrawString(text, font, brush, rc, stringFormat);
            gr.Restore(graphicsState);

        }

        /// <summary>
        /// Maps zoom to a ruler spacing: below 0.5 gives 20, above 1.5 gives 5, and anything in
        /// between, e.g. zoom 1, gives 10.
        /// </summary>
        int GetRulerDistfromZoomX()
        {
            if (Zoom < 0.5)
                return ReversibleLineLenght;
            if (Zoom > 1.5)
                return 5;
            return 10;
        }
    }
}
