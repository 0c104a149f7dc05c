/*
 * Moves text between the edit box and the clipboard or a drag source. Copy and cut pack the
 * selection into a DataObject. It always tries to add plain text, and for RDL or HTML buffers it
 * also adds a native form. Paste and drop both go through InsertDataobject. It prefers the native
 * form that matches the current buffer and falls back to plain text. Then it checks the length
 * limit, replaces the given range and rebuilds the layout. While something is dragged over the
 * box, OnDragOver maps the mouse to a character position and paints a gray marker there.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Drawing;
using System.Xml.Linq;
using Torderel.Framework.Interop.WinApi.WindowsMgt;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using Renderer = Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "<Ausstehend>")]
    public partial class TexteditBox
    {
        #region ClipBoard

        #region DragDrop
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // Move is only the first effect. OnDragOver replaces it with Copy or None on every
            // move.
            drgevent.Effect = DragDropEffects.Move;

            base.OnDragEnter(drgevent);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Only data that can be given as UnicodeText (with conversion allowed) is accepted;
            // anything else shows the no-drop cursor.
            bool valid = drgevent.Data.GetFormats(true).Any(s => s == "UnicodeText");
            drgevent.Effect = valid ? DragDropEffects.Copy : DragDropEffects.None;
            if (drgevent.Effect != DragDropEffects.None)
            {
                Point target = new Point(drgevent.X, drgevent.Y);
                // Drag coordinates are screen pixels. They are made client-relative, converted to
                // layout units by toLogical and clipped to the text before the character lookup.
                target = this.PointToClient(target);
                RectangleF rc = ApplyVertAligment(this.m_RC);
                int charpos = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect(toLogical(target)));
                // The marker is redrawn only when the target character changes, not on every mouse
                // move.
                if (m_lastDropPos != charpos)
                {
                    m_lastDropPos = charpos;
                    // Invalidate followed by Update paints at once, wiping the previous marker
                    // before the new one is drawn directly on the window.
                    this.Invalidate(true);
                    this.Update();
                    RectangleF point = m_Paragraphs.GetPosition(rc, charpos);
                    using (Graphics graphics = this.CreateGraphics())
                    {
                        using (Renderer renderer = new Renderer(graphics))
                        {
                            renderer.Zoom = Zoom;
                            renderer.OffsetPixel = m_Offset;
                            renderer.Begin();
                            RectangleF[] recs = new RectangleF[1] { point };
                            // The marker is the rectangle GetPosition returns for the target
                            // character, filled gray. It stays until the next paint.
                            graphics.FillRectangles(Brushes.Gray, recs);
                            renderer.End();
                        }
                    }
                }
            }
            base.OnDragOver(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The drop position is computed again from the final mouse point rather than taken
            // from m_lastDropPos.
            base.OnDragDrop(drgevent);
            Point target = new Point(drgevent.X, drgevent.Y);
            target = this.PointToClient(target);
            RectangleF rc = ApplyVertAligment(this.m_RC);
            int charpos = m_Paragraphs.GetCharPos(rc, ClipMouseposbyResultRect(toLogical(target)));
            IDataObject idataObject = drgevent.Data;
            // The range is empty, so the dropped data is inserted at charpos and nothing is
            // replaced. The source selection of a drag out of this box is left in place.
            InsertDataobject(idataObject, new Range(charpos, 0));
        }

        #endregion

        /// <summary>
        /// Cut puts the selection on the clipboard and then deletes it.
        /// </summary>
        private void DoCut()
        {
            // Nothing happens in a read-only box or when nothing is selected.
            if ((ReadOnly) || (m_SelectionInfo.Length <= 0))
            {
                return;
            }
            // The data object is built from the selection before DeleteSelection removes it; the
            // order matters.
            System.Windows.Forms.Clipboard.Clear();
            System.Windows.Forms.Clipboard.SetDataObject(GetSelAsDataObject());
            DeleteSelection();
        }

        private void DoCopy()
        {
            if (m_SelectionInfo.Length <= 0)
            {
                return;
            }
            System.Windows.Forms.Clipboard.Clear();
            DataObject dao = GetSelAsDataObject();
            System.Windows.Forms.Clipboard.SetDataObject(dao);
            // After a copy, the formatting toolstrip is shown again at the end of the selection.
            this.ShowToolstripAfterSelection();
        }

        private DataObject GetSelAsDataObject()
        {
            // Text is added first, then the native form. Either one may be missing when its branch
            // does not apply.
            DataObject obj = new DataObject();
            this.PutSelAsText(obj);
            this.PutSelAsNative(obj);
            return obj;
        }

        private void PutSelAsNative(DataObject obj)
        {
            try
            {
                if (m_TexteditBuffer is TexteditBufferRDL)
                {
                    // The live textbox is reparsed from its XML into a copy, so the edit does not
                    // touch it. The tail after the selection is cut before the head, so Left still
                    // points at the right place. Example: text of 10 characters, selection 3..7.
                    // Deleting from 7 leaves 7 characters; deleting 3 from 0 then leaves the 4
                    // selected ones.
                    Textbox textboxnative = new Textbox(XElement.Parse(((TexteditBufferRDL)m_TexteditBuffer).Textbox.XEle.ToString()));
                    textboxnative.DeleteText(m_SelectionInfo.Right, int.MaxValue);
                    textboxnative.DeleteText(0, m_SelectionInfo.Left);
                    // The data is stored under the Textbox type key but as an XML string.
                    // InsertDataobject accepts both a Textbox object and this string.
                    obj.SetData(typeof(Textbox), textboxnative.XEle.ToString());
                }
                else if (m_TexteditBuffer is TexteditBufferHtmlTagSoup)
                {
                    var bufferhtml = (TexteditBufferHtmlTagSoup)m_TexteditBuffer;
                    // The same copy-and-trim as for RDL, done on a buffer newly created from the
                    // current HTML.
                    var bf = (TexteditBufferHtmlTagSoup)TexteditBufferHtmlTagSoup.Create(bufferhtml.Html);
                    bf.Delete(m_SelectionInfo.Right, int.MaxValue);
                    bf.Delete(0, m_SelectionInfo.Left);
                    // InsertDataobject looks for this custom format name, and only when the target
                    // is an HTML buffer.
                    obj.SetData("xml/html", bf.Html);
                }
            }
            catch { }
        }

        private void PutSelAsText(DataObject obj)
        {
            try
            {
                if (m_TexteditBuffer is TexteditBufferRDL)
                {
                    Textbox textbox = new Textbox(XElement.Parse(((TexteditBufferRDL)m_TexteditBuffer).Textbox.XEle.ToString()));
                    textbox.DeleteText(m_SelectionInfo.Right, int.MaxValue);
                    textbox.DeleteText(0, m_SelectionInfo.Left);
                    var rdlbuffer = TexteditBufferRDL.Create(textbox);
                    // The characters of the trimmed copy are read from position 0 and joined into
                    // one string.
                    string sres = rdlbuffer.GetPureTextFromWithAlternativeText(0, int.MaxValue).Aggregate("", (s, c) => s + c);
                    obj.SetText(sres);
                }
                else if (m_TexteditBuffer is TexteditBufferHtmlTagSoup)
                {
                    var bufferhtml = (TexteditBufferHtmlTagSoup)m_TexteditBuffer;
                    var bf = (TexteditBufferHtmlTagSoup)TexteditBufferHtmlTagSoup.Create(bufferhtml.Html);
                    bf.Delete(m_SelectionInfo.Right, int.MaxValue);
                    bf.Delete(0, m_SelectionInfo.Left);
                    var bufferres = bf.GetPureTextFromWithAlternativeText(0, int.MaxValue).Aggregate("", (s, c) => s + c);
                    obj.SetText(bufferres);
                }
                else
                {
                    // Other buffers read characters from Left and take Length of them. An empty
                    // result leaves the data object without text.
                    string sres = m_TexteditBuffer.GetPureTextFrom(m_SelectionInfo.Left).Take(m_SelectionInfo.Length).Aggregate("", (s, c) => s + c);
                    ;
                    if (string.IsNullOrEmpty(sres))
                    {
                        return;
                    }
                    obj.SetText(sres);
                }
            }
            catch { }
        }

        private void DoPaste()
        {
            if (this.ReadOnly)
            {
                return;
            }
            // Pasting replaces the current selection; when the selection is empty, it inserts at
            // the caret.
            IDataObject idataObject = System.Windows.Forms.Clipboard.GetDataObject();
            this.InsertDataobject(idataObject, m_SelectionInfo);
        }

        private void InsertDataobject(IDataObject idataObject, Range replace)
        {
            int addlen = 0;
            // An empty range with a negative start is treated as position 0.
            if ((replace.IsEmpty) && (replace.Start < 0))
            {
                var def = new Range(0, 0);
                replace = def;
            }
            // Native RDL data is used only when the current buffer is RDL. Otherwise the HTML or
            // text forms are tried.
            if (idataObject.GetDataPresent(typeof(Textbox)) && (m_TexteditBuffer is TexteditBufferRDL))
            {
                var dataObject = idataObject.GetData(typeof(Textbox));
                Textbox tb = dataObject as Textbox;
                if (tb == null)
                {
                    // Data put there by PutSelAsNative comes back as an XML string, not as a
                    // Textbox, so it is parsed here.
                    tb = new Textbox(XElement.Parse(dataObject.ToString()));
                };
                if (tb != null)
                {
                    // For RDL data the length check is made against the size of the data, and the
                    // added length is measured afterwards as a difference.
                    if (!check4MaxText(TexteditBufferRDL.Create(tb).GetTextLength()))
                    {
                        return;
                    }
                    // The replaced text is deleted before the starting length is read, so addlen
                    // counts only what the insert adds.
                    m_TexteditBuffer.Delete(replace.Left, replace.Length);
                    addlen = m_TexteditBuffer.GetTextLength();
                    ((TexteditBufferRDL)m_TexteditBuffer).Textbox.InsertTextRuns(replace.Left, tb.Descendants<TextRun>());
                    addlen = m_TexteditBuffer.GetTextLength() - addlen;
                }
            }
            else if (idataObject.GetDataPresent("xml/html") && (m_TexteditBuffer is TexteditBufferHtmlTagSoup))
            {
                var html = (string)(idataObject.GetData("xml/html"));
                // For HTML, the limit is checked against the length of the markup, tags included.
                if (!check4MaxText(html.Length))
                {
                    return;
                }
                m_TexteditBuffer.Delete(replace.Left, replace.Length);
                addlen = m_TexteditBuffer.GetTextLength();
                ((TexteditBufferHtmlTagSoup)m_TexteditBuffer).InsertPure(replace.Left, html);
                addlen = m_TexteditBuffer.GetTextLength() - addlen;
            }
            else if (idataObject.GetDataPresent(DataFormats.Text) || idataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                string txt = (string)(idataObject.GetData(typeof(System.String)));
                if (string.IsNullOrEmpty(txt))
                {
                    // An empty or null text is replaced by a fixed placeholder, which is then
                    // inserted.
                    txt = "xxx";
                }
                // Text that starts with '<' and ends with '>' counts as markup. Only an HTML
                // buffer inserts it unparsed through InsertPure.
                var ishtml = (txt.StartsWith("<") && txt.EndsWith(">"));
                if (!check4MaxText(txt.Length))
                {
                    return;
                }
                TexteditBufferHtmlTagSoup bufhtml = m_TexteditBuffer as TexteditBufferHtmlTagSoup;
                if (ishtml && (bufhtml != null))
                {
                    m_TexteditBuffer.Delete(replace.Left, replace.Length);
                    m_TexteditBuffer.InsertPure(replace.Left, txt);
                    // Here addlen is the raw length of the markup, so the caret moves by that many
                    // characters.
                    addlen = txt.Length;
                }
                else
                {
                    addlen = txt.Length;
                    m_TexteditBuffer.Delete(replace.Left, replace.Length);
                    m_TexteditBuffer.Insert(replace.Left, txt);
                }
            }
            if (addlen != 0)
            {
                // The caret goes to the end of the insert. For example, replacing at 5 with addlen
                // 3 gives a caret at 8. A negative difference leaves it at Left. When nothing was
                // added, nothing is rebuilt.
                Recreate(replace.Left + (addlen > 0 ? addlen : 0), 0);
            }
        }
        #endregion
    }
}
