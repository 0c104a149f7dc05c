/*
 * Holds the editing core. Every change to the buffer is followed by Recreate, which parses the
 * buffer into paragraphs, lays them out at the current size and sets the selection.
 * CreateParagraphs also pushes a clone of the buffer onto an undo stack that holds at most two
 * states, so each rebuild is an undo point. Inserts are checked against MaxTextRaw before they
 * happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using Renderer = Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "<Ausstehend>")]
    public partial class TexteditBox
    {
        #region Resize
        private void CreateParagraphs()
        {
            m_Buffer2Block = new Buffer2Block();
            m_TexteditBuffer.Parse(m_Buffer2Block);
            List<Paragraph> paragraphs = m_Buffer2Block.Paragraphs;
            m_Paragraphs = new Paragraphs(paragraphs);
            // Every rebuild becomes an undo point, including style changes and loading new text.
            PushUndo();
        }

        private void ResizeParagraphs()
        {
            // A control with no width has nothing to lay out.
            if (this.ClientRectangle.Width < 1)
            {
                return;
            }
            m_Offset = this.ScrollPosition;
            var rc = (RectangleF)this.ClientRectangle;
            // The client area is converted from pixels to millimetres and padded. The height is
            // then set to 10000, so lines are wrapped only by width.
            rc = RectangleFEx.Multiply(rc, Renderer.FactorDeviceToMM);
            rc = RectangleFEx.Padding(rc, this.TextPadding);
            this.m_RC = rc;
            m_RC.Height = 10000;
            Renderer renderer = Renderer.MeasurementRenderer;
            renderer.RendererDevice.DrawStyleDisabled = !this.Enabled;
            renderer.Zoom = Zoom;
            renderer.OffsetPixel = m_Offset;
            renderer.Begin();
            SizeF result = m_Paragraphs.Layout(renderer, m_RC);
            renderer.End();
            m_ResultRect.Location = m_RC.Location;
            m_ResultRect.Size = result;

            if (hasVScroll)
            {
                // The bar's range runs to the bottom of the text. Its page size is the client
                // height in millimetres.
                m_VScrollBar.Update(null, 0, (int)(Math.Floor(m_ResultRect.Bottom)), (int)(this.ClientRectangle.Height * Renderer.FactorDeviceToMM));
            }
            if (this.TextAutoSize)
            {
                if (!result.IsEmpty)
                {
                    // Auto size only makes the control taller, never shorter.
                    this.Height = (int)Math.Max(Bounds.Height, m_ResultRect.Bottom);
                }
            }
            Invalidate();
        }

        #endregion
        #region Undo
        private void PushUndo()
        {
            // Only the newest two states are kept. For example, a stack of A, B with C pushed
            // keeps B and C, with C on top.
            m_TexteditBufferStack.Push((TexteditBuffer)(m_TexteditBuffer.Clone()));
            if (m_TexteditBufferStack.Count > 2)
            {
                TexteditBuffer tb1 = m_TexteditBufferStack.Pop();
                TexteditBuffer tb2 = m_TexteditBufferStack.Pop();
                m_TexteditBufferStack.Clear();
                m_TexteditBufferStack.Push(tb2);
                m_TexteditBufferStack.Push(tb1);
            }
        }

        private void PopUndo()
        {
            // Undo needs the current state and one before it.
            if (m_TexteditBufferStack.Count < 2)
            {
                return;
            }
            // The top state is put back under the restored one. Because Recreate pushes again, a
            // second undo returns to the first: undo toggles between the last two states.
            TexteditBuffer tbhead = m_TexteditBufferStack.Pop();
            m_TexteditBuffer = m_TexteditBufferStack.Pop();
            m_TexteditBufferStack.Push(tbhead);
            Recreate(m_SelectionInfo.Start, 0);
        }
        #endregion
        #region Mouse&Cursor
        enum MouseState
        {
            NoMouseOp,
            Down,
            DowntoMove,
            Drag,
            ExpandSel,
            ExpandWordSel,
        }

        private bool MousehasMoved(Point p)
        {
            var diff = m_MousedownPos - new Size(p);
            // A move counts once it goes beyond the system drag size on either axis.
            return Math.Abs(diff.X) > SystemInformation.DragSize.Width || Math.Abs(diff.Y) > SystemInformation.DragSize.Height;
        }
        MouseState m_MouseState = MouseState.NoMouseOp;

        int m_lastDropPos = 0;
        #endregion
        #region Edit
        private void Recreate(int start, int len)
        {
            CreateParagraphs();
            ResizeParagraphs();
            SetSelection(start, start + len);
        }

        /// <summary>
        /// Adds a variable.
        /// </summary>
        /// <param name="varid">The id of the variable.</param>
        /// <param name="varname">The text of the variable.</param>
        private void AddVariable(string varid, string varname)
        {
            if (ReadOnly)
            {
                return;
            }
            // The variable goes in as a var tag through InsertPure, so it stays markup. Its full
            // tag length counts against MaxTextRaw.
            string var = string.Format("<var id=\"{0}\" text=\"{1}\" />", varid, varname);
            if (!check4MaxText(var.Length))
            {
                return;
            }
            if (m_SelectionInfo.Length != 0)
            {
                DeleteSelection();
            }
            m_TexteditBuffer.InsertPure(m_SelectionInfo.Left, var);
            // The caret is placed one position past the insertion point.
            Recreate(m_SelectionInfo.Left + 1, 0);
            this.SendTextChanged();
        }

        private bool check4MaxText(int inselen)
        {
            // Adding nothing (zero or less) always passes, as does a box without a buffer.
            if (inselen <= 0)
            {
                return true;
            }
            if (m_TexteditBuffer == null)
            {
                return true;
            }
            var txlen = m_TexteditBuffer.GetTextLength();
            // New length = current - selected + inserted, for example 95 - 5 + 12 = 102. It must
            // stay strictly below MaxTextRaw.
            var newtxlen = txlen - m_SelectionInfo.Length + inselen;
            var isok = (newtxlen < m_MaxTextRaw);
            return isok;
        }

        private void InsertText(string p)
        {
            if (ReadOnly)
            {
                return;
            }
            if (m_SelectionInfo.Length > 0)
            {
                DeleteSelection();
            }
            if (!check4MaxText(p.Length))
            {
                return;
            }
            m_TexteditBuffer.Insert(m_SelectionInfo.Left, p);
            Recreate(m_SelectionInfo.Left + p.Length, 0);

            this.SendTextChanged();
        }

        private void DeleteSelection(bool bleft = false)
        {
            if (ReadOnly)
            {
                return;
            }
            if (m_SelectionInfo.Length == 0)
            {
                // With no selection, Backspace widens the selection one character to the left and
                // Delete one to the right.
                if (bleft)
                {
                    if (m_SelectionInfo.Start > 0)
                    {
                        m_SelectionInfo.Start--;
                    }
                }
                else
                {
                    m_SelectionInfo.End = m_SelectionInfo.Start + 1;
                }
            }
            // Backspace at position 0 leaves the selection empty, so nothing is deleted.
            if (m_SelectionInfo.Length == 0)
            {
                return;
            }
            m_TexteditBuffer.Delete(m_SelectionInfo.Left, m_SelectionInfo.Length);
            Recreate(m_SelectionInfo.Left, 0);

            this.SendTextChanged();
        }

        #endregion
    }
}
