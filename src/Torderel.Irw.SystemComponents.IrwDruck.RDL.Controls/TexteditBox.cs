/*
 * Declares the interface for the variables offered in the context menu, and the main part of the
 * edit box. The main part covers the shared fields, construction and disposal, sizing options and
 * the removal of the formatting toolstrip. The constructor sets Enabled, which builds the context
 * menu, and loads empty HTML; OnLoad rebuilds both menus. The fields here are shared by every part
 * of the class. They include the buffer with its undo stack, the paragraph layout, the layout and
 * result rectangles in millimetres, the pixel scroll offset and the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Name becomes the id and DisplayText the text attribute of the var tag inserted from the
    /// context menu.
    /// </summary>
    public interface IVariablen4Textbox
    {
        /// <summary>
        /// The Text, the user see in the drop down
        /// </summary>
        string DisplayText { get; }

        /// <summary>
        /// The Name of the variable, that is inserted in the textbox
        /// </summary>
        string Name { get; }

        /// <summary>
        /// the text that show in the tooltip
        /// </summary>
        string TooltipText { get; }
    }

    /// <summary>A textedit box.</summary>
    /// <seealso cref="PaintableControl"/>
    /// <seealso cref="IExtendedFocus"/>
    /// <seealso cref="T:INotifyPropertyChanged"/>
    public partial class TexteditBox : PaintableControl, IExtendedFocus, INotifyPropertyChanged
    {
        #region Events
        /// <summary>Event queue for all listeners interested in OnEditExpression events.</summary>
        public event EventHandler<DataEventArgs<int>> OnEditExpression;
        #endregion
        #region member 

        /// <summary>
        /// The paragraphs are built from the buffer by CreateParagraphs. Layout, painting and hit
        /// testing use them.
        /// </summary>
        Paragraphs m_Paragraphs = new Paragraphs();
        private Buffer2Block m_Buffer2Block;
        TexteditBuffer m_TexteditBuffer;
        bool m_Scroll2Cursor;
        bool m_AutoSize; // if AutoSize then resize the height only
        /// <summary>
        /// Undo stack; PushUndo keeps at most the two newest buffer states.
        /// </summary>
        Stack<TexteditBuffer> m_TexteditBufferStack = new Stack<TexteditBuffer>();
        /// <summary>
        /// check4MaxText allows an insert only while the resulting length stays below this value.
        /// </summary>
        int m_MaxTextRaw = Int32.MaxValue;
        bool m_Enabled;
        /// <summary>
        /// Layout rectangle in millimetres. ResizeParagraphs fills it from the padded client area
        /// and sets its height to 10000.
        /// </summary>
        RectangleF m_RC;
        /// <summary>
        /// Size of the laid-out text, placed at m_RC's location. Vertical alignment and mouse
        /// clipping use it.
        /// </summary>
        RectangleF m_ResultRect;
        /// <summary>
        /// Back color to restore when the box is enabled again; null until the box is first
        /// disabled.
        /// </summary>
        Color? m_BaseBackColor = null;
        /// <summary>
        /// Scroll offset in pixels.
        /// </summary>
        Point m_Offset = new Point();
        /// <summary>
        /// Start is the anchor and End the moving end; the two may be in either order.
        /// </summary>
        Range m_SelectionInfo = new Range(0, 0);
        Caret m_Caret;
        /// <summary>
        /// True while UpdateToolStrip writes control values.
        /// </summary>
        bool m_UpdatingToolStrip;
        #endregion
        #region Properties
        public TexteditBox()
        {
            m_RC = new RectangleF(new PointF(20, 20), new SizeF(200, 100));
            AllowDrop = true;
            // Enabled also builds the context menu and clears ReadOnly.
            Enabled = true;
            DisableFormating = false;
            ReadOnly = false;
            SetHTML("");
        }

        protected override void Dispose(bool disposing)
        {
            // Both menus are released before the base control is disposed.
            DestroyContextMenu();
            DestroyToolstrip();
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            m_Buffer2Block = new Buffer2Block();
            this.EnableHScroll = false;
            base.OnLoad(e);
            RecreateToolstripContextmenu();
        }

        /// <summary>Gets or sets the maximum text raw.</summary>
        ///
        /// <value>The maximum text raw.</value>
        public int MaxTextRaw
        {
            get { return m_MaxTextRaw; }
            set { m_MaxTextRaw = value; }
        }

        /// <summary>Gets or sets a value indicating whether the text automatic size.</summary>
        ///
        /// <value>True if text automatic size, false if not.</value>
        public bool TextAutoSize
        {
            get
            {
                return m_AutoSize;
            }
            set
            {
                if (m_AutoSize != value)
                {
                    m_AutoSize = value;
                    // Auto size grows the height to fit the text, so the vertical scroll bar is
                    // turned off.
                    this.EnableVScroll = !m_AutoSize;
                }
            }
        }

        /// <summary>Gets or sets the vertical alignment of the text.</summary>
        ///
        /// <value>The vertical alignment.</value>
        public StringAlignment VerticalAlignment
        {
            get;
            set;
        }
        public bool TextboxInsideEditor { get; set; }

        public Padding TextPadding
        {
            get;
            set;
        }
        #endregion
        #region ToolStrip
        private void DestroyToolstrip()
        {
            if (m_ToolStrip != null)
            {
                // The strip is hidden first. Then the font boxes are disposed and the buttons'
                // click handlers removed.
                m_ToolStrip.Visible = false;
                var fontnamecombobox = m_ToolStrip.Items.OfType<ToolStripFontNameCombobox>().FirstOrDefault();
                if (fontnamecombobox != null)
                {
                    fontnamecombobox.SelectedIndexChanged -= FontFamily_SelectedIndexChanged;
                    fontnamecombobox.DropDownClosed -= FontDropDownClosed;
                    fontnamecombobox.Dispose();
                }
                var fontsizecombobox = m_ToolStrip.Items.OfType<ToolStripFontSizeCombobox>().FirstOrDefault();
                if (fontsizecombobox != null)
                {
                    fontsizecombobox.SelectedIndexChanged -= FontFamily_SelectedIndexChanged;
                    fontsizecombobox.DropDownClosed -= FontDropDownClosed;
                    fontsizecombobox.Dispose();
                }
                m_ToolStrip.Items.OfType<ToolStripButton>().ForEach(tsb =>
                {
                    tsb.Click -= Style_CheckStateChanged;
                });
                m_ToolStrip.Items.OfType<ToolStripButton>().ForEach(tsb =>
                {
                    tsb.Click -= Paragraph_CheckStateChanged;
                });
                // The parent is read before the strip is disposed. If the strip sits in a Form,
                // that form is hidden, closed and disposed as well.
                var par = m_ToolStrip.Parent as Form;
                m_ToolStrip.Hide();
                m_ToolStrip.Dispose();
                if (par != null)
                {
                    par.Hide();
                    par.Close();
                    par.Dispose();
                }
            }
            // The field is cleared in every case, so ShowToolStrip builds a new strip next time.
            m_ToolStrip = null;
        }
        ToolStripDropDown m_ToolStrip = null;
        private bool ToolstripHasFocus()
        {
            if (m_ToolStrip == null)
            {
                return false;
            }
            if (m_ToolStrip.Focused)
            {
                return true;
            }
            // The strip counts as focused if a hosted control has focus, a combo box is dropped
            // down, or a mouse button is held over the strip. OnLostFocus then keeps the
            // selection.
            bool bres = m_ToolStrip.Items.OfType<Control>().Any(ii => ii.Focused);
            bres |= m_ToolStrip.Items.OfType<ToolStripComboBox>().Any(ii => ii.DroppedDown == true);
            bres |= (MouseButtons != MouseButtons.None) && m_ToolStrip.ClientRectangle.Contains(m_ToolStrip.PointToClient(Cursor.Position));
            return bres;
        }
        #endregion

        #region Clipboard
        private void DoSelectAll()
        {
            if (!Enabled)
            {
                return;
            }
            // The selection runs from 0 to the text length. Ctrl+A and the menu item both end
            // here.
            SetSelection(0, m_TexteditBuffer.GetTextLength());
            this.ShowToolstripAfterSelection();
        }

        private void DoUndo()
        {
            // PopUndo toggles between the last two states.
            PopUndo();
        }
        #endregion

        /// <summary>
        /// Plain settable implementation that both SetVariablen overloads create.
        /// </summary>
        public class Variablen4TextboxInt : IVariablen4Textbox
        {
            public string DisplayText
            {
                get;
                set;
            }
            public string Name
            {
                get;
                set;
            }
            public string TooltipText
            {
                get;
                set;
            }
            public Variablen4TextboxInt()
            {
            }
        }
    }
}
