/*
 * Paints the laid-out paragraphs with the selection highlighted and places the caret. It also
 * holds the calls that load or read the text as HTML or RDL. OnPaint gives m_Paragraphs.Draw two
 * break callbacks. The one at the selection's left edge turns selection drawing on. The one at the
 * right edge turns it off and records the caret rectangle. Both record the selection end's
 * rectangle, which Application_Idle later uses to scroll it into view when a key asked for that.
 * Loading text clears the undo stack and creates a new buffer. Once a handle exists, loading also
 * rebuilds the layout, selection and menus.
 */
using System;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Drawing;
using System.ComponentModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using Renderer = Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "<Ausstehend>")]
    public partial class TexteditBox
    {
        #region Paint
        protected override void OnPaint(PaintEventArgs e)
        {
            // The layout rectangle is shifted by the scroll offset and aligned vertically. SelMode
            // is reset, so drawing starts unselected.
            RectangleF rc = this.m_RC;
            rc.Offset(this.m_Offset);
            if (m_Paragraphs != null) m_Paragraphs.SelMode = false;
            rc = ApplyVertAligment(rc);
            using (Renderer renderer = new Renderer(e.Graphics))
            {
                renderer.RendererDevice.DrawStyleDisabled = !this.Enabled;
                renderer.Zoom = Zoom;
                renderer.Offset = m_Offset;
                renderer.Begin();
                float zoom = 1;
                // The default caret sits at the text's top-left. It is 12 points tall when no
                // caret exists yet, or as tall as the current caret. The right-edge break replaces
                // it.
                RectangleF caretpos = new RectangleF(renderer.MMToDevice(rc.Location),
                            new SizeF(2, zoom * (this.m_Caret == null ? renderer.ConvertUnits(12, GraphicsUnit.Point, GraphicsUnit.Pixel) : this.m_Caret.Size.Height)));
                if (m_Paragraphs != null)
                {
                    m_Paragraphs.Draw(renderer, rc, new Paragraph.Breaks []{ new Paragraph.Breaks()
            {
                CharPos = m_SelectionInfo.Left,
                BreakProc = (thisp, thisrb, cp, rcp) => {
                    // The rectangle at whichever edge equals End is recorded, so Application_Idle
                    // can scroll it into view.
                    if (m_SelectionInfo.Left == m_SelectionInfo.End)
                    {
                        m_SelectionEndRect = new RectangleF(rcp.Location, rcp.Size);
                    }
                    // An empty selection turns no highlighting on.
                    if (m_SelectionInfo.Length == 0)
                    {
                        return;
                    }
                    thisp.SelMode = true;
                    this.m_Paragraphs.SelMode = true;
                }
            },
            new Paragraph.Breaks()
            {
                CharPos = m_SelectionInfo.Right,
                BreakProc = (thisp, thisrb, cp, rcp) => {
                    if (m_SelectionInfo.Right == m_SelectionInfo.End)
                    {
                        m_SelectionEndRect = new RectangleF(rcp.Location, rcp.Size);
                    }
                    thisp.SelMode = false;
                    this.m_Paragraphs.SelMode = false;
                    // For an empty selection both breaks fall on the same position, so this
                    // rectangle becomes the caret.
                    caretpos = new RectangleF(rcp.Location, new SizeF(2, zoom * rcp.Height));
                }
            }});
                }
                renderer.End();
                // The caret is placed only when nothing is selected; SetSelection hides it
                // otherwise.
                if (m_SelectionInfo.Length == 0)
                {
                    SetCaretPos(caretpos);
                }
            }
            // Any earlier subscription is removed first, so after a paint the scroll check is
            // subscribed at most once.
            System.Windows.Forms.Application.Idle -= Application_Idle;
            System.Windows.Forms.Application.Idle -= Application_Idle;
            if (m_Scroll2Cursor)
            {
                System.Windows.Forms.Application.Idle += Application_Idle;
            }
        }

        /// <summary>
        /// Gives the text block the control's height and moves its top for vertical alignment.
        /// Example: height 100, text 40 with Center gives Y + 30; with Far, Y + 60.
        /// </summary>
        private RectangleF ApplyVertAligment(RectangleF rc)
        {
            rc.Height = this.Height;
            if (this.VerticalAlignment == StringAlignment.Center)
            {
                float diff = (rc.Height - m_ResultRect.Height) / 2.0f;
                rc.Y += diff;
            }
            else if (this.VerticalAlignment == StringAlignment.Far)
            {
                float _y = rc.Height - m_ResultRect.Height;
                rc.Y += _y;
            }
            return rc;
        }

        /// <summary>Application idle.</summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event information to send to registered event handlers.</param>
        void Application_Idle(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= Application_Idle;
            System.Windows.Forms.Application.Idle -= Application_Idle;
            System.Windows.Forms.Application.Idle -= Application_Idle;
            // Scrolling happens only with a vertical bar and only when an end rectangle was
            // recorded.
            if (hasVScroll)
            {
                if (!m_SelectionEndRect.Location.IsEmpty)
                {
                    if (m_SelectionEndRect.Y < 0)
                    {
                        // When the end is above the view, the negative Y is added to the bar
                        // value. Y = -15 scrolls up by 15.
                        this.m_VScrollBar.Value += (int)m_SelectionEndRect.Y;
                        ResizeParagraphs();
                    }
                    else if (m_SelectionEndRect.Bottom > this.ClientSize.Height + 2)
                    {
                        // When the end is below the view (with 2 pixels of slack), the bar scrolls
                        // down by the overshoot. A bottom of 310 in a client height of 300 adds
                        // 10.
                        this.m_VScrollBar.Value += (int)m_SelectionEndRect.Bottom - this.ClientSize.Height;
                        ResizeParagraphs();
                    }
                }
            }
            // Both values are reset, so the next idle does nothing unless a key asks again.
            m_Scroll2Cursor = false;
            m_SelectionEndRect = new RectangleF();
        }

        private PointF cv(Renderer renderer, PointF p)
        {
            return renderer.ConvertUnits(p, GraphicsUnit.Millimeter, GraphicsUnit.Pixel);
        }
        #endregion
        #region HTML
        /// <summary>Sets the text as HTML.</summary>
        ///
        /// <param name="html">The HTML.</param>
        public void SetHTML(string html)
        {
            // The undo history belonged to the old text and is dropped.
            m_TexteditBufferStack.Clear();
            m_TexteditBuffer = TexteditBufferHtmlTagSoup.Create(html);
            // Without a handle only the buffer is replaced.
            if (this.IsHandleCreated)
            {
                // CreateParagraphs also pushes the new text as the first undo state.
                CreateParagraphs();
                SetSelection(0, 0);
                ResizeParagraphs();
                RecreateToolstripContextmenu();
            }
        }

        public string GetHTML()
        {
            var htmlbuffer = m_TexteditBuffer as TexteditBufferHtmlTagSoup;
            if (htmlbuffer != null)
            {
                return htmlbuffer.Html;
            }
            // Buffers other than HTML read as an empty string, so Text is empty for RDL content.
            return "";
        }

        #endregion
        #region RDL

        public void SetRDL(Textbox rdltextbox)
        {
            m_TexteditBufferStack.Clear();
            m_TexteditBuffer = TexteditBufferRDL.Create(rdltextbox);
            if (this.IsHandleCreated)
            {
                CreateParagraphs();
                SetSelection(0, 0);
                ResizeParagraphs();
                RecreateToolstripContextmenu();
            }
        }

        public Textbox GetRDLTextbox()
        {
            TexteditBufferRDL tebr = m_TexteditBuffer as TexteditBufferRDL;
            if (tebr != null)
            {
                return tebr.Textbox;
            }
            return null;
        }

        public string GetRDLasString()
        {
            var textbox = GetRDLTextbox();
            if (textbox != null)
            {
                return textbox.XEle.ToString();
            }
            return "";
        }

        #endregion

        #region Text GenericHandler
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return GetHTML();
            }
            set
            {
                // Setting the same HTML again does nothing, so the selection and undo history are
                // kept.
                if (Text != value)
                {
                    SetHTML(value);
                }
            }
        }

        #endregion
        /// <summary>Gets or sets a value indicating whether this object is read only.</summary>
        ///
        /// <value>True if read only, false if not.</value>
        public bool ReadOnly
        {
            get;
            set;
        }
        public bool DisableFormating
        {
            get;
            set;
        }
        /// <summary>Gets or sets a value indicating whether this IrwTextedit is enabled.</summary>
        ///
        /// <value>True if enabled, false if not.</value>
        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                // Disabling also makes the box read-only, and enabling clears ReadOnly.
                this.ReadOnly = !m_Enabled;
                if (m_Enabled)
                {
                    if (this.m_BaseBackColor.HasValue)
                    {
                        // The back color saved when the box was disabled is restored.
                        this.BackColor = this.m_BaseBackColor.Value;
                    }
                    CreateContextmenu();
                }
                else
                {
                    this.m_BaseBackColor = this.BackColor;
                    // A disabled box gets a light gray background and loses its context menu.
                    this.BackColor = Color.FromArgb(240, 240, 240);
                    this.ContextMenuStrip = null;
                }
            }
        }

        #region zoom
        RectangleF m_SelectionEndRect = new RectangleF();
        Point m_MousedownPos = new Point();
        Point m_lastMousePos = new Point();
        public void SetZoomOffset(float zoom, Point point)
        {
            this.Zoom = zoom;
            this.m_Offset = point;
        }
        #endregion
    }
}
