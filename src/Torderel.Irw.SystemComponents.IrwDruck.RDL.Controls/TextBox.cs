/*
 * Shows text held in a TexteditBuffer and lets the user select and edit it when ReadOnly is off.
 * ParseTexteditBuffer turns the buffer into a tree under m_RenderElement. Prepare measures that
 * tree with the shared MeasurementRenderer, and DoPaint draws it with a new Renderer on each
 * paint. Mouse and key handlers change m_SelectionInfo. Edits go to the buffer, and InvalText then
 * re-parses, re-measures and repaints. The caret is placed from the renderer's OnCaretDraw
 * callback during painting, and m_TexteditBuffer must be set through SetHTMLText or
 * SetHTMLTextSoup before anything parses, edits or looks up words.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Test für Textverarbeitung
    /// </summary>
    public class TextBox : PaintableControl
    {
        /// <summary>
        /// Starts read-only and without scrollbars; the base constructor has already enabled both
        /// scroll flags, but while WithScrollbars is false Prepare never sets ScrollSize, so the
        /// scroll maxima stay at 0.
        /// </summary>
        public TextBox()
        {
            ReadOnly = true;
            WithScrollbars = false;
        }

        /// <summary>
        /// When true, mouse selection, editing keys, typed characters and the caret are all
        /// skipped, and key handling falls through to the base scroll and zoom keys.
        /// </summary>
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Prepare copies the measured content size into ScrollSize only when this is true.
        /// </summary>
        public bool WithScrollbars { get; set; }

        /// <summary>
        /// Assigned only by SetHTMLText and SetHTMLTextSoup; parsing, editing and word and line
        /// lookups all read it.
        /// </summary>
        TexteditBuffer m_TexteditBuffer;

        public void SetHTMLText(string htmltext)
        {
            m_TexteditBuffer = TexteditBufferHtml.Create(htmltext);
            ParseNew();
        }
       
        public void SetHTMLTextSoup(string htmlsoup)
        {
            m_TexteditBuffer = TexteditBufferHtmlTagSoup.Create(htmlsoup);
            ParseNew();
        }

       
        /// <summary>
        /// Parsing must come before Prepare, because Prepare measures the tree that parsing
        /// rebuilds.
        /// </summary>
        private void ParseNew()
        {
            ParseTexteditBuffer();
            Prepare();
        }

        private void ParseTexteditBuffer()
        {
            // Clearing first keeps elements from the previous text out of the tree, since the
            // Textedit2Renderer adds into its Base.
            m_RenderElement.Clear();
            var r = new Textedit2Renderer
                        {Base = m_RenderElement};
          
            m_TexteditBuffer.Parse(r);
            // On every parse a red line and a red rectangle are appended after the parsed content,
            // so they are also measured and drawn.
            m_RenderElement.Add(new RendererLine { Color = Color.Red, Size = new SizeF(60, 10) });
            m_RenderElement.Add(new RendererRectangle { Size = new SizeF(60, 20), Color = Color.Red});
        }

        /// <summary>
        /// Root container that is refilled by ParseTexteditBuffer, measured by Prepare, drawn by
        /// DoPaint and hit-tested by the mouse handlers.
        /// </summary>
        Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.RendererVertical m_RenderElement = new RendererVertical() ;

        /// <summary>
        /// The base OnCreateControl calls this after creating the scroll handlers, so ScrollSize
        /// set in Prepare can reach them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Prepare();
        }

        /// <summary>
        /// The base updates the scroll steps and invalidates; measuring again is needed because the
        /// available width comes from ClientSize.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Prepare();
        }

        private void Prepare()
        {
            if (m_RenderElement == null)
                return;

            // An empty client area gives nothing to lay out against, so measuring waits until the
            // control has a size.
            if (ClientSize.IsEmpty)
                return;
            using(new TimerHelper("measure"))
            {
            
            var r = Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer.MeasurementRenderer;
            // The measurement renderer is shared, so the current zoom is set on it before every
            // use.
            r.Zoom = Zoom;

            using (r.Using("Prepare"))
            {
                var psize = r.DeviceToMM(ClientSize);
                var ulc = new PointF(0, 0);

                // Only the width of the client area is passed on; the height is replaced by a
                // fixed 10000.
                var psizex = new RectangleF(0, 0, psize.Width, 10000);
              

                m_RenderElement.Prepare(r, ulc, psizex.Size);
                var retsize = m_RenderElement.Size;

                // The measured size is in millimetres and is converted back to device units for
                // the scroll range.
                var d = r.MMToDevice(retsize);
                if (WithScrollbars)
                    ScrollSize = d;
            }
            Invalidate();
            }
        }

        /// <summary>Hilfsfunktion zum Zeichnen der Seite</summary>
        /// <param name="gr">Grafikobjekt</param>
        private void DoPaint(Graphics gr)
        {
            var r = new Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer(gr);
            // ScrollPosition is the negated scroll values, so a vertical scroll value of 120 gives
            // an offset of (0, -120) and moves the content up.
            r.OffsetPixel = ScrollPosition;
            r.Zoom = Zoom;
            // The caret handler is attached to this paint's renderer only, so the caret is
            // repositioned each time the control paints.
            if(!ReadOnly)
                r.OnCaretDraw += (sender, args) => UpdateCaret(sender as RendererObject, args);

            using (r.Using("Paint"))
            {
                r.SelectionInfo = m_SelectionInfo;
                var psize = new SizeF(100, 100);
                var ulc = new PointF(0, 0);

                // Draw gets the origin and a fixed 100 by 100 size, not the client size.
                var psizex = new RectangleF(0, 0, psize.Width, psize.Height);

                m_RenderElement.Draw(r, ulc, psizex.Size);
            }
        }

        /// <summary>
        /// Start is the anchor and End the moving side: key navigation moves End and copies it to
        /// Start unless Shift is held; (-1, -1) marks no selection after a click outside any text
        /// run.
        /// </summary>
        Layouter.SelectionInfo m_SelectionInfo = new Layouter.SelectionInfo();

        
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            DoPaint(pe.Graphics);
        }

        protected override void OnZoomChanged(EventArgs e)
        {
            base.OnZoomChanged(e);
            // The base raises ZoomChanged and invalidates; the content must be measured again
            // because its device size depends on the zoom.
            Prepare();
        }

        void SetSelection(int start, int end)
        {
            var selinfo = new Layouter.SelectionInfo {Start = start, End = end};
            SetSelection(selinfo);
        }

        void SetSelection(Layouter.SelectionInfo selinfo)
        {
            // Comparing first avoids a repaint when nothing changed; the reference is replaced, so
            // callers pass a clone rather than the current object.
            if (m_SelectionInfo.Equals(selinfo))
                return;
            m_SelectionInfo = selinfo;
            Invalidate();
        }


        private PointF m_MousedownPos;
        private int m_MouseClicks;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            
            if (ReadOnly)
                return;
            var r = Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer.MeasurementRenderer;
            r.Zoom = Zoom;
            r.OffsetPixel = ScrollPosition;

            
            using (r.Using("MouseDown"))
            {
                // The click point is converted to millimetres with the current zoom and scroll
                // offset, the same space the hit test uses.
                m_MousedownPos = r.DeviceToMM(e.Location);
                m_MouseClicks = e.Clicks;
                var hit = m_RenderElement.HitTest(r, new PointF(), new SizeF(),
                                                                     m_MousedownPos , (rend, inx, htp) =>
                                                                         {
                                                                             var rendri = rend as RendererRun;
                                                                             if( rendri!= null)
                                                                             {
                                                                                 var sel = (Layouter.SelectionInfo)m_SelectionInfo.Clone();
                                                                                 if(m_MouseClicks==1)
                                                                                 {
                                                                                     // A single click moves End to the clicked index and
                                                                                     // collapses Start onto it, unless Shift is held,
                                                                                     // which extends the existing selection.
                                                                                     sel.End = inx;
                                                                                     if (ModifierKeys != Keys.Shift)
                                                                                         sel.Start = sel.End;
                                                                                 }
                                                                                 else if(m_MouseClicks==2)
                                                                                 {
                                                                                     // A double click first arrives as a single click
                                                                                     // that already moved End to the clicked index, so
                                                                                     // the word is looked up there; End is Item2 + 1,
                                                                                     // treating Item2 as the word's last index.
                                                                                     var x = m_TexteditBuffer.WordFromPos(sel.End, false);
                                                                                     sel.Start = x.Item1;
                                                                                     sel.End = x.Item2 + 1;
                                                                                 }
                                                                                 SetSelection(sel);
                                                                                 return true;
                                                                             }

                                                                             return false;
                                                                         });
                // A click that hits no run clears the selection to (-1, -1), which InsertText then
                // refuses as a position.
                if (!hit)
                    SetSelection(-1, -1);

            }

            Invalidate();

        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ReadOnly)
                return;
            // Dragging changes the selection only after a mouse-down has recorded a position and
            // while a selection exists.
            if (m_MousedownPos.IsEmpty)
                return;
            if (m_SelectionInfo.IsEmpty)
                return;
            if (e.Button == MouseButtons.Left)
            {
           
                var r = Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer.MeasurementRenderer;
                r.Zoom = Zoom;
                r.OffsetPixel = ScrollPosition;

                using (r.Using("MouseMove"))
                {
                    var mcp = r.DeviceToMM(e.Location);
                    // Movements of 1 millimetre or less from the press point are ignored, so small
                    // jitter during a click leaves the selection alone.
                    if (PointFEx.Distance(m_MousedownPos, mcp) > 1)
                    {
                        m_RenderElement.HitTest(r, new PointF(),
                                                new SizeF(),
                                                mcp, (rend, inx, htp) =>
                                                    {
                                                        var rendri = rend as RendererRun;
                                                        if (rendri != null)
                                                        {
                                                            var sel = (Layouter.SelectionInfo)m_SelectionInfo.Clone();
                                                            if (m_MouseClicks == 1)
                                                            {
                                                                // In a single-click drag Start stays at the press
                                                                // point and End follows the pointer.
                                                                sel.End = inx;
                                                            }
                                                            else if (m_MouseClicks == 2)
                                                            {
                                                                var x = m_TexteditBuffer.WordFromPos(inx, false);
                                                                // In a double-click drag the selection only grows
                                                                // forward, by whole words, when the pointer is past
                                                                // the current End.
                                                                if (inx > sel.End)
                                                                    sel.End = x.Item2 + 1;
                                                            }
                                                           
                                                            SetSelection(sel);
                                                            return true;
                                                        }
                                                        return false;
                                                    });
                    }
             
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
        }

        /// <summary>
        /// For non Control Keys
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (ReadOnly)
                return;
            // Keys that ProcessKey handles return true from ProcessCmdKey and so produce no
            // KeyPress; this path only sees ordinary characters.
            InsertText(e.KeyChar.ToString(CultureInfo.InvariantCulture));
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (ReadOnly)
                return base.ProcessCmdKey(ref msg, keyData);

            // Keys that ProcessKey leaves alone, such as Ctrl+Add, still reach the base zoom
            // handling; arrow, Home, End and page keys that it handles no longer scroll.
            if(ProcessKey(new KeyEventArgs(keyData)))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        internal bool ProcessKey(KeyEventArgs keydata)
        {
            // Changes are made on a clone; editing commands return early, while navigation cases
            // break to the shared clamping and Shift handling at the end.
            var selinfo = (Layouter.SelectionInfo) m_SelectionInfo.Clone();
             switch (keydata.KeyCode)
            {
                case Keys.A:
                    if (!keydata.Control)
                        return false;
                    selinfo.End = m_TexteditBuffer.GetTextLength();
                    selinfo.Start = 0;
                    SetSelection(selinfo);
                    return true;
                 case Keys.C:
                    if (!keydata.Control)
                        return false;
                    Copy();
                    return true;
                 case Keys.V:
                    if (!keydata.Control)
                        return false;
                    Paste();
                    return true;
                    
                 case Keys.X:
                     if (!keydata.Control)
                         return false;
                     Cut();
                     return true;
 
                case Keys.Left:
                    // With no selection, or with Shift, End moves one left or to the previous word
                    // with Ctrl; otherwise the selection collapses to its left edge.
                    if(selinfo.Length==0 || keydata.Shift)
                    {
                        if (keydata.Control)
                            selinfo.End = m_TexteditBuffer.PrevWord(m_SelectionInfo.End);
                        else if (selinfo.End > 0)
                        {
                            selinfo.End -= 1;
                        }
                    }
                    else
                    {
                        selinfo.End = selinfo.Start = selinfo.Left;
                    }
                    break;
                case Keys.Right:
                    if (selinfo.Length == 0 || keydata.Shift)
                    {
                        if (keydata.Control)
                            selinfo.End = m_TexteditBuffer.NextWord(m_SelectionInfo.End);
                        else
                            selinfo.End += 1;
                    }
                    else
                    {
                        selinfo.End = selinfo.Start = selinfo.Right;
                    }
                    break;
                case Keys.Up:
                    var ul = m_TexteditBuffer.LineFromPos(m_SelectionInfo.End);
                       
                    if (ul.Item1 < ul.Item2) // has prev line
                    {
                        // Keeps the column when moving up: with Item1 = 0, Item2 = 9, Item3 = 10
                        // and End = 14, End becomes min(9, 0 + 4) = 4.
                        selinfo.End = Math.Min
                                (
                                ul.Item2
                                , ul.Item1 + m_SelectionInfo.End - ul.Item3
                                );
                    }
                    break;
                case Keys.Down:
                    var dl = m_TexteditBuffer.LineFromPos(m_SelectionInfo.End);
                    // Same column arithmetic moving down: with Item3 = 10, End = 14, Item5 = 25
                    // and Item6 = 30, End becomes min(30, 29) = 29.
                    selinfo.End = Math.Min
                        (
                        dl.Item6
                        , dl.Item5 + (m_SelectionInfo.End - dl.Item3)
                        );
                    break;
                case Keys.Home:
                    if(keydata.Control)
                        selinfo.End = 0;
                    else
                    {
                         var hl = m_TexteditBuffer.LineFromPos(m_SelectionInfo.End);
                         selinfo.End = hl.Item3;
                    }
                    break;
                case Keys.End:
                    // Int32.MaxValue is cut down to the text length by the clamp below.
                    if(keydata.Control)
                       selinfo.End = Int32.MaxValue;
                    else
                    {
                        var hl = m_TexteditBuffer.LineFromPos(m_SelectionInfo.End);
                        selinfo.End = hl.Item4;
                    }
                    break;
                case Keys.Delete:
                    DeleteSelection();
                    return true;
                case Keys.Back:
                    DeleteSelection(true);
                    return true;
                case Keys.Return:
                    InsertText("\n");
                    return true;

                case Keys.Escape:
                    return true;

                default:
                    // Other control characters are consumed so they are not inserted as text.
                    if ((int)keydata.KeyCode < 32)
                        return true;
                    return false;
            }
             // Keeps End in 0 to text length; with length 5, pressing Right at 5 gives 6, which is
             // clamped back to 5.
             selinfo.End = Math.Min(selinfo.End, m_TexteditBuffer.GetTextLength());
             selinfo.End = Math.Max(selinfo.End, 0);

             // Without Shift the move collapses the selection onto the new End.
             if (!keydata.Shift)
                 selinfo.Start = selinfo.End;
             
             SetSelection(selinfo);
            return true;
        }

        void Copy()
        {
            
        }

        void Cut()
        {
            Copy();
            DeleteSelection();
        }

        void DeleteSelection(bool bleft=false)
        {
            // An empty selection is widened in place to one character: Backspace moves Start left,
            // Delete moves End to Start + 1.
            if(m_SelectionInfo.Length==0)
            {
                if(bleft)
                {
                    if(m_SelectionInfo.Start>0)
                    {
                        m_SelectionInfo.Start -= 1;
                    }
                }
                else
                    m_SelectionInfo.End = m_SelectionInfo.Start + 1;
            }
               
            // Still empty only for Backspace at position 0, where nothing is deleted.
            if (m_SelectionInfo.Length == 0)
                return;
            m_TexteditBuffer.Delete(m_SelectionInfo.Left, m_SelectionInfo.Length);
            // After deleting, the caret sits at the old left edge, and the whole text is parsed
            // and measured again.
            SetSelection(m_SelectionInfo.Left, m_SelectionInfo.Left);
            InvalText();
        }

        void InsertText(string text)
        {
            int pos = m_SelectionInfo.Start;
            // A negative Start means no selection, so there is no place to insert.
            if (pos < 0)
                return;
            m_TexteditBuffer.Insert(pos,text);
            SetSelection(m_SelectionInfo.Start + 1, m_SelectionInfo.Start + 1);
            InvalText();
        }

        void InvalText()
        {
            ParseTexteditBuffer();
            Prepare();
            // Prepare returns without invalidating when the client size is empty, so the repaint
            // is requested here as well.
            Invalidate();
        }

        void Paste()
        {
           
        }

        #region Caret
        /// <summary>
        /// lost focus -> clear caret
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            ClearCaret();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Repainting lets the caret callback during DoPaint create the caret again after focus
            // returns.
            Invalidate();
        }

        void ClearCaret()
        {
            if (m_Caret != null)
            {
                // Disposing and clearing the field makes the next SetCaretPos create a new caret.
                m_Caret.Dispose();
                m_Caret = null;
            }
        }

        void SetCaretPos(Rectangle rc, int height)
        {
            if (!Focused || ReadOnly)
                return;

            // A rectangle at the origin with zero size counts as no position.
            if(rc.Location.IsEmpty)
            { if (rc.Size.IsEmpty)
                   return;
            }
            
            if (m_Caret == null)
            {
                m_Caret = new Caret(this);
            }
            Point orgace = rc.Location;
            // The caret is moved and resized only when its location changes; it is 3 pixels wide
            // and as tall as the run.
            if (m_Caret.Location != orgace)
            {
                m_Caret.Size = new Size(3, rc.Height);
                m_Caret.Location = orgace;
                m_Caret.Visible = true;
            }
        }

        void UpdateCaret(RendererObject obj, Renderer.Renderer.EventArgsCaretDraw args)
        {
            // Only text runs place the caret; an empty Pos removes it.
            var robj = obj as RendererRun;
            if (robj == null)
                return;

            if(args.Pos.IsEmpty)
            {
                ClearCaret();
                return;
            }
            
            // Position and run height come in millimetres and are converted to device pixels for
            // the caret.
            Point ret = args.Renderer.MMToDevice(args.Pos);

            var rc = new Rectangle(ret, new Size(0, (int)args.Renderer.MMToDevice(robj.Height)));

            SetCaretPos(rc, rc.Height);
        }


        /// <summary>
        /// Null whenever no caret exists; created on demand in SetCaretPos and disposed when focus
        /// is lost.
        /// </summary>
        private Caret m_Caret;
        #endregion
        
    }
}
