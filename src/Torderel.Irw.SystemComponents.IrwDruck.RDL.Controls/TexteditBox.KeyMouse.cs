/*
 * Turns keyboard, mouse and focus input into selection changes, caret placement and edits. A mouse
 * point goes through toLogical from device pixels into layout units. ClipMouseposbyResultRect then
 * keeps it within the laid-out text, and m_Paragraphs.GetCharPos turns it into a character index.
 * m_MouseState decides whether a left-button drag selects, pans the view, extends by words or
 * starts drag-and-drop. ProcessKey moves a clone of the selection for navigation keys, clamps its
 * end to the text length and commits it through SetSelection. SetSelection then decides whether
 * the caret or the formatting toolstrip is shown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using Renderer = Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "<Ausstehend>")]
    public partial class TexteditBox
    {
        #region Mou
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Layout needs a window handle. Before it exists, size changes are passed to the base
            // class but nothing is laid out.
            if (!this.IsHandleCreated)
            {
                return;
            }
            ResizeParagraphs();
        }


        protected override void OnZoomChanged(EventArgs e)
        {
            // Unlike size changes, a zoom change without a handle skips the base handler as well.
            if (!this.IsHandleCreated)
            {
                return;
            }
            base.OnZoomChanged(e);
            ResizeParagraphs();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            if (!this.IsHandleCreated)
            {
                return;
            }
            // The scroll position becomes the pixel offset that toLogical, toDevice and OnPaint
            // subtract or add.
            m_Offset = this.ScrollPosition;
            base.OnScroll(se);
        }

        #endregion
        #region Mouse&Cursor

        private PointF LocMousePosition
        {
            get
            {
                PointF mp = Cursor.Position;
                // The screen cursor position is scaled by zoom and the device-to-millimetre
                // factor, then m_Offset is added unchanged.
                return new PointF((float)(Zoom * Renderer.FactorDeviceToMM * mp.X), (float)(Zoom * Renderer.FactorDeviceToMM * mp.Y)) + new SizeF(this.m_Offset);
            }
        }
        private PointF toLogical(PointF p)
        {
            // The pixel scroll offset is removed first, then the point is converted to layout
            // units. Zoom is not applied here, unlike in toDevice.
            p -= new SizeF(m_Offset);
            return new PointF((float)(1.0f * (Renderer.FactorDeviceToMM) * p.X), (float)(1.0f * (Renderer.FactorDeviceToMM) * p.Y)); ;
        }
        private PointF ClipMouseposbyResultRect(PointF p)
        {
            // The clip area starts from the text's result rectangle, aligned vertically. It is
            // widened to at least the layout width and extended down to at least the result
            // bottom. It is then shrunk by 1 before the point is clipped, so a click outside the
            // text still maps to a character.
            var rc = ApplyVertAligment(this.m_ResultRect);
            rc = RectangleFEx.Right(rc, Math.Max(this.m_RC.Right, m_ResultRect.Right));
            rc = RectangleFEx.Bottom(rc, Math.Max(rc.Bottom, m_ResultRect.Bottom));
            var res = RectangleFEx.ClipPoint(RectangleFEx.Shrink(rc, 1.0f), p);
            return res;
        }

        private PointF toDevice(PointF p)
        {
            // Reverse direction to toLogical, with zoom: layout units times zoom, divided by the
            // factor, then the pixel offset is added.
            PointF rc = new PointF((float)(1.0f * Zoom / (Renderer.FactorDeviceToMM) * p.X), (float)(1.0f * Zoom / (Renderer.FactorDeviceToMM) * p.Y));
            rc += new SizeF(m_Offset);
            return rc;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }
            RectangleF rc = ApplyVertAligment(this.m_RC);
            if (e.Button == MouseButtons.Right)
            { //right
                // A right click only moves the caret; the context menu opening is left to the base
                // handling.
                int charpos = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect(toLogical(e.Location)));
                if (charpos >= 0)
                {
                    // A right click inside the current selection keeps it, so the context menu can
                    // act on it. Outside the selection, the caret moves to the click.
                    if (!m_SelectionInfo.Contains(charpos))
                    { //set cursor to right click pos
                        SetSelection(charpos, charpos);
                    }
                }
                //else do nothing, e.g. click in mid of a big text raw

                base.OnMouseDown(e);
                return;
            }

            // e.Clicks separates single from double clicks. Any other count only reaches the base
            // handler.
            switch (e.Clicks)
            {
                case 1:
                    {
                        // Each new press releases capture and resets the state before a new one is
                        // chosen.
                        Capture = false;
                        m_MouseState = MouseState.NoMouseOp;
                        m_MousedownPos = m_lastMousePos = e.Location;
                        // A press with exactly Alt held pans the view instead of selecting.
                        // Capture keeps move events coming when the mouse leaves the control.
                        if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Alt)
                        {
                            m_MouseState = MouseState.DowntoMove;
                            Capture = true;
                        }
                        else
                        {
                            // Whether this press becomes a selection or a drag is decided on the
                            // first move.
                            m_MouseState = MouseState.Down;
                        }
                    }
                    break;
                case 2:
                    {
                        // A double click selects a word only when OnMouseMove has already moved
                        // the state from Down to ExpandSel after the first press. Otherwise it
                        // does nothing here.
                        if (m_MouseState == MouseState.ExpandSel)
                        {
                            m_MouseState = MouseState.ExpandWordSel;
                            int cp = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect(toLogical(e.Location)));
                            if (cp < 0)
                                return;
                            // false selects the whole word around cp, from StartWord to EndWord.
                            MarkWord(cp, false);
                        }
                    }
                    break;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }
            try
            {
                RectangleF rc = ApplyVertAligment(this.m_RC);
                if (e.Button == MouseButtons.Left)
                {
                    int charpos = -1;
                    switch (m_MouseState)
                    {
                        case MouseState.DowntoMove:
                            {
                                // Panning adds the pixel distance since the last move event;
                                // m_lastMousePos is updated in the finally block.
                                m_Offset += new Size(e.Location) - new Size(m_lastMousePos);
                                this.Invalidate();
                            }
                            break;
                        case MouseState.Down:
                            {
                                charpos = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect(toLogical(e.Location)));
                                if (charpos < 0)
                                    return;

                                // Pressing inside the selection and then moving beyond the system
                                // drag size starts drag-and-drop of the selection. Smaller moves
                                // are ignored.
                                if (m_SelectionInfo.Contains(charpos))
                                {
                                    if (!MousehasMoved(e.Location))
                                    {
                                        return;
                                    }
                                    m_MouseState = MouseState.Drag;
                                    // DoDragDrop runs its own message loop and returns only when
                                    // the drop ends.
                                    DoDragDrop(GetSelAsDataObject(), DragDropEffects.All);
                                }
                                else
                                {
                                    // Shift extends the selection from its existing anchor.
                                    // Otherwise a new empty selection starts at the mouse point.
                                    if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
                                    {
                                        SetSelection(m_SelectionInfo.Start, charpos);

                                    }
                                    else
                                    {
                                        SetSelection(charpos, charpos);
                                    }
                                    // From now on, moves extend the selection from its Start.
                                    m_MouseState = MouseState.ExpandSel;
                                }
                            }
                            break;
                        case MouseState.ExpandSel:
                            {
                                charpos = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect(toLogical(e.Location)));
                                if (charpos < 0)
                                    return;
                                // Start stays as the anchor and End follows the mouse, so End may
                                // lie before Start.
                                SetSelection(m_SelectionInfo.Start, charpos);
                            }
                            break;
                        case MouseState.ExpandWordSel:
                            {
                                charpos = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect(toLogical(e.Location)));
                                if (charpos < 0)
                                    return;
                                // true extends the selection by whole words toward charpos.
                                MarkWord(charpos, true);
                            }
                            break;
                    }
                }
            }
            finally
            {
                // This runs on every path, including the early returns, so pan distances are
                // always measured from the previous event.
                m_lastMousePos = e.Location;
                base.OnMouseMove(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                if (!this.Enabled)
                {
                    return;
                }
                base.OnMouseUp(e);
                Capture = false;
                RectangleF rc = ApplyVertAligment(this.m_RC);
                switch (m_MouseState)
                {
                    case MouseState.Down:
                        {
                            if (m_Paragraphs != null)
                            {
                                if (m_TexteditBuffer != null)
                                {
                                    // A press released without a drag: a point on no character
                                    // puts the caret at the end of the text, and with Shift the
                                    // anchor is kept.
                                    int charpos = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect(toLogical(e.Location)));
                                    if (charpos < 0)
                                        charpos = m_TexteditBuffer.GetTextLength();
                                    SetSelection((System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift) ? m_SelectionInfo.Start : charpos, charpos);
                                }
                            }
                        }
                        break;
                    default:
                        {
                            // Other states apply the current selection again. Now that the buttons
                            // are released, SetSelection may show the toolstrip.
                            SetSelection(m_SelectionInfo);
                        }
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }
            try
            {
            }
            finally
            {
                base.OnMouseDoubleClick(e);

            }
        }
        #endregion
        #region Cursor
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // If focus moved into the toolstrip, the selection, caret and toolstrip stay, so
            // formatting can still be applied to the selection.
            if (!ToolstripHasFocus())
            {
                // In every other case, losing focus replaces the selection with a new Range.
                m_SelectionInfo = new Range();
            }
            else
            {
                return;
            }
            ClearCaret();
            DestroyToolstrip();
            this.Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }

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
            catch (Exception)
            {

                //do nothing
            }

        }

        public void SetCaretPos(RectangleF rc)
        {
            // The caret exists only while the box has focus; without focus, any caret is removed.
            if (!Focused)
            {
                this.ClearCaret();
                return;
            }
            if (!Enabled)
                return;
            // A rectangle that is empty in both location and size carries no position and is
            // ignored.
            if (rc.Location.IsEmpty)
            {
                if (rc.Size.IsEmpty)
                {
                    return;
                }
            }
            if (m_Caret == null)
            {
                m_Caret = new Caret(this);
            }
            // The top-left corner is rounded to whole pixels and moved down by one.
            Point pt = Point.Round(rc.TopLeft());
            pt.Y += 1;
            // The caret is resized only when its position changes: first to 1x1 and shown, then 2
            // pixels wide and as tall as the line.
            if (this.m_Caret.Location != pt)
            {
                this.m_Caret.Size = new Size(1, 1);
                this.m_Caret.Visible = true;
                m_Caret.Size = new Size(2, (int)rc.Height);
                m_Caret.Location = pt;
            }
        }

        public Range SelectionInfo
        {
            get { return m_SelectionInfo; }
        }

        public void SetSelection(PointF loc)
        {
            var renderer = Renderer.MeasurementRenderer;//renderer with zoom and raster only for measurement
            RectangleF rc = ApplyVertAligment(this.m_RC);
            // The measurement renderer converts millimetres to pixels. Zoom is then applied to X
            // and Y by hand, and the point goes to clipping without toLogical.
            var pt = renderer.ConvertUnits(loc, GraphicsUnit.Millimeter, GraphicsUnit.Pixel);//convert from RDL to Device in zoom factor
            pt.X *= Zoom;
            pt.Y *= Zoom;//only for clipping to result    m_ResultRect
            int charpos = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect((pt)));
            // A point that maps to no character puts the caret after the last character.
            if (charpos < 0)
                charpos = m_TexteditBuffer.GetTextLength();
            SetSelection(charpos, charpos);
        }

        public void SetSelectionWithMouseDown(PointF loc)
        {
            // The method gives the box focus and then feeds a left press and a move at the current
            // cursor position. A selection drag therefore starts just as if the mouse had been
            // pressed there.
            this.Select();
            PointF ptf = this.PointToClient(Cursor.Position);
            Capture = true;
            this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, (int)ptf.X, (int)ptf.Y, 1));
            this.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 1, (int)ptf.X, (int)ptf.Y, 1));
        }

        private void SetSelection(int start, int end)
        {
            // Start is the anchor and End the moving end; Start may be larger than End. Left,
            // Right and Length give the ordered view of the range.
            Layouter.SelectionInfo tmp = new Layouter.SelectionInfo();
            tmp.Start = start;
            tmp.End = end;
            SetSelection(tmp);
        }

        private void SetSelection(Range selinfo)
        {
            m_SelectionInfo = selinfo;
            // The upper bound keeps very large selections away from the toolstrip. An example is
            // SelectText's default, which sets the end to int.MaxValue.
            if ((m_SelectionInfo.Length > 0) && (m_SelectionInfo.Length < 2000000000))
            {
                ClearCaret();
                // The toolstrip appears only when no key or mouse button is held and the context
                // menu is closed. OnMouseUp applies the selection again after release, and OnKeyUp
                // shows the toolstrip once Shift is let go.
                if ((ModifierKeys == Keys.None) && (MouseButtons == MouseButtons.None) && (this.ContextMenuStrip.Visible == false))
                {
                    this.ShowToolstripAfterSelection();
                }
            }
            else
            {
                // An empty selection removes the toolstrip, unless the context menu is open; the
                // menu shows the toolstrip itself.
                if ((ContextMenuStrip != null) && (this.ContextMenuStrip.Visible == false))
                {
                    this.DestroyToolstrip();
                }
            }
            Invalidate();
        }

        private void MarkWord(int i, bool expand)
        {
            if (expand)
            {
                // Extending forward keeps the left edge and ends at EndWord(i). Extending backward
                // anchors at the right edge and ends at PrevWord(i). When i equals Start, nothing
                // changes.
                if (m_SelectionInfo.Start < i)
                {
                    SetSelection(m_SelectionInfo.Left, m_TexteditBuffer.EndWord(i));
                    return;
                }
                if (m_SelectionInfo.Start > i)
                {
                    SetSelection(m_SelectionInfo.Right, m_TexteditBuffer.PrevWord(i));
                    return;
                }
            }
            else
            {
                SetSelection(m_TexteditBuffer.StartWord(i), m_TexteditBuffer.EndWord(i));
            }

        }
        #endregion
        #region Key
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (ReadOnly)
            {
                return;
            }
            // Only characters from a space upward are typed here. Control characters such as Enter
            // and Backspace are handled in ProcessKey.
            if (e.KeyChar >= ' ')
            {
                InsertText(e.KeyChar.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Releasing Shift after a keyboard selection shows the toolstrip that SetSelection
            // held back while the key was down.
            if ((e.KeyCode == Keys.ShiftKey) && (m_SelectionInfo.Length > 0))
            {
                this.ShowToolstripAfterSelection();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // ProcessCmdKey runs before normal key dispatch. Keys that ProcessKey handles, such as
            // arrows, Tab and Return, never reach the usual key handling.
            if (ProcessKey(new KeyEventArgs(keyData)))
            {
                return true;
            }
            return false;
        }

        internal bool ProcessKey(KeyEventArgs keydata)
        {
            if (m_TexteditBuffer == null)
            {
                return false;
            }
            int textlength = m_TexteditBuffer.GetTextLength();
            // Navigation keys edit a clone, so m_SelectionInfo changes only through the
            // SetSelection call at the end.
            Range curselectioninfo = (Range)m_SelectionInfo.Clone();
            // Any key that gets this far asks the next paint to scroll the caret into view.
            m_Scroll2Cursor = true;
            if (keydata.Alt == true)
            {
                return false;
            }
            switch (keydata.KeyCode)
            {
                case Keys.Tab:
                    // Tab moves focus into a visible toolstrip. Otherwise it is swallowed, so
                    // focus does not leave the box.
                    if (m_ToolStrip != null)
                    {
                        if (m_ToolStrip.Visible == true)
                        {
                            m_ToolStrip.Focus();
                            return true;
                        }
                    }
                    return true;
                case Keys.Return:
                    InsertText("\n");
                    return true;
                case Keys.Back:
                    // Backspace deletes to the left of the caret (bleft is true).
                    DeleteSelection(true);
                    return true;
                case Keys.Escape:
                    if (m_ToolStrip != null)
                    {
                        if (m_ToolStrip.Visible == true)
                        {
                            DestroyToolstrip();
                            return true;
                        }
                    }
                    // schliesst quasi das Textedit im ConditionsEditor
                    if (TextboxInsideEditor)
                    {
                        // Returning false lets the form go on processing Escape after the box is
                        // disposed.
                        this.Dispose();
                        return false;
                    }
                    return true;

                case Keys.A:
                    if (keydata.Control == false)
                    {
                        return false;
                    }
                    DoSelectAll();
                    return true;
                case Keys.C:
                    if (keydata.Control == false)
                    {
                        return false;
                    }
                    DoCopy();
                    return true;
                case Keys.V:
                    if (keydata.Control == false)
                    {
                        return false;
                    }
                    DoPaste();
                    return true;
                case Keys.X:
                    if (keydata.Control == false)
                    {
                        return false;
                    }

                    DoCut();
                    return true;
                case Keys.Z:
                    if (keydata.Control == false)
                    {
                        return false;
                    }

                    DoUndo();
                    return true;
                case Keys.Insert:
                    // Shift+Insert pastes and Ctrl+Insert copies, besides the Ctrl+V and Ctrl+C
                    // shortcuts.
                    if (keydata.Shift == true)
                    {
                        DoPaste();
                        return true;
                    }
                    if (keydata.Control == true)
                    {
                        DoCopy();
                        return true;
                    }
                    return false;
                case Keys.Delete:
                    // Shift+Delete cuts. Plain Delete removes the selection, or the character
                    // after the caret when nothing is selected.
                    if (keydata.Shift == true)
                    {
                        DoCut();
                        return true;
                    }
                    DeleteSelection();
                    return true;
                case Keys.Left:
                    // With no selection, or with Shift held, Left moves the end by one (stopping
                    // at 0), or to PrevWord with Ctrl. With a selection and no Shift, the
                    // selection collapses to its left edge.
                    if ((curselectioninfo.Length == 0) || (keydata.Shift == true))
                    {
                        if (keydata.Control == true)
                        {
                            curselectioninfo.End = m_TexteditBuffer.PrevWord(m_SelectionInfo.End);
                        }
                        else if (curselectioninfo.End > 0)
                        {
                            curselectioninfo.End--;
                        }
                    }
                    else
                    {
                        curselectioninfo.End = curselectioninfo.Start = curselectioninfo.Left;
                    }
                    break;
                case Keys.Right:
                    // Right works the same way: one step or NextWord with Ctrl, or it collapses to
                    // the right edge. Overshooting the text is clamped below.
                    if ((curselectioninfo.Length == 0) || (keydata.Shift == true))
                    {
                        if (keydata.Control == true)
                        {
                            curselectioninfo.End = m_TexteditBuffer.NextWord(m_SelectionInfo.End);
                        }
                        else
                        {
                            curselectioninfo.End++;
                        }
                    }
                    else
                    {
                        curselectioninfo.End = curselectioninfo.Start = curselectioninfo.Right;
                    }
                    break;
                case Keys.Up:
                    {
                        var lsMinus2size = GetLineOnRange(m_SelectionInfo);
                        if (lsMinus2size == null) break;
                        Range pos = (this.m_Paragraphs.GetCharOnLine(this.m_RC.Size)).FirstOrDefault(x => x.Contains(lsMinus2size.Start - 1));
                        if (pos == null)
                            pos = (this.m_Paragraphs.GetCharOnLine(this.m_RC.Size)).FirstOrDefault(x => x.Contains(lsMinus2size.Start - 2)); ;
                        if (pos != null)
                            curselectioninfo.End = pos.Trim(curselectioninfo.End - pos.Length);
                    }
                    break;
                case Keys.Down:
                    {
                        var lsMinus2size = GetLineOnRange(m_SelectionInfo);
                        if (lsMinus2size == null) break;
                        // Down adds the current line's length to End and looks for the line that
                        // holds the current line's End. If no line is found, the caret goes to the
                        // end of the text.
                        int newpos = m_SelectionInfo.End + lsMinus2size.Length;
                        var pos = (this.m_Paragraphs.GetCharOnLine(this.m_RC.Size)).FirstOrDefault(x => x.Contains(lsMinus2size.End));
                        if (pos != null)
                            curselectioninfo.End = pos.Trim(newpos);
                        else
                        {
                            curselectioninfo.End = textlength;
                        }
                    }
                    break;
                case Keys.Home:
                    if (keydata.Control == true)
                    {
                        // Ctrl+Home goes to the start of the text; plain Home goes to the start of
                        // the current line.
                        curselectioninfo.End = 0;
                        break;
                    }
                    var lsMinus = GetLineOnRange(m_SelectionInfo);
                    if (lsMinus == null) break;
                    curselectioninfo.End = lsMinus.Start;
                    break;
                case Keys.End:
                    if (keydata.Control == true)
                    {
                        curselectioninfo.End = int.MaxValue;
                        break;
                    }
                    var lineinfo = GetLineOnRange(m_SelectionInfo);
                    if (lineinfo == null) break;
                    // On any line but the last, End stops at lineinfo.End - 1. On the last line,
                    // int.MaxValue is clamped to the text length below.
                    if (lineinfo.End < textlength)
                        curselectioninfo.End = lineinfo.End - 1;
                    else
                        curselectioninfo.End = int.MaxValue;
                    break;
                default:
                    return false;
            }

            // End is clamped to 0..textlength. For example, Right at the end of a 12-character
            // text gives 13, which is clamped back to 12.
            curselectioninfo.End = Math.Min(curselectioninfo.End, textlength);
            curselectioninfo.End = Math.Max(curselectioninfo.End, 0);
            if (keydata.Shift == false)
            {
                // Without Shift the selection collapses to an empty range at the new end.
                curselectioninfo.Start = curselectioninfo.End;
            }
            SetSelection(curselectioninfo);
            return true;
        }

        private Range GetLineOnRange(Range inp)
        {
            // When no line range contains the position, the last line is used.
            var lsMinus = (this.m_Paragraphs.GetCharOnLine(this.m_RC.Size)).FirstOrDefault(x => x.Contains(inp.End));
            if (lsMinus == null)
                lsMinus = (this.m_Paragraphs.GetCharOnLine(this.m_RC.Size)).LastOrDefault();
            return lsMinus;
        }

        #endregion
    }
}
