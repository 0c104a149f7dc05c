/*
 * Puts a TexteditBox control over a report textbox so its text can be edited in place inside a
 * DesignView. A mouse press inside the textbox, with exactly one element selected, creates the
 * editor and places the caret at the click. A press anywhere else closes the editor, as does
 * disposal of the editor control. The insert methods start the editor if needed and place text
 * runs at its caret. The editor control and the view's caret and FocusedAdorner are shared with
 * the DesignView, and Close releases all of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Rectangle = System.Drawing.Rectangle;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    class ReportItemAdornerTextEdit : IReportItemAdorner
    {
        private readonly Textbox m_Textbox;
        private TexteditBox m_TextEditbox;
        private DesignView m_Parent;
        private ReportDesignVisualText m_Visual;


        public ReportElement Element { get { return m_Textbox; } }

        internal ReportItemAdornerTextEdit(Textbox ele, DesignView parent)
        {
            m_Textbox = ele;
            m_Parent = parent;

            m_Visual = ReportDesignVisualBase.GetVisual<ReportDesignVisualText>(ele);
        }

        /// <summary>
        /// Each part is guarded by a null check. Because m_Parent is cleared at the end, later
        /// mouse presses return false at once.
        /// </summary>
        public void Close()
        {
            if (m_TextEditbox != null)
            {
                m_TextEditbox.OnEditExpression -= TextEditbox_OnEditExpression;
                m_TextEditbox.Parent = null;
                m_TextEditbox.Dispose();
                m_TextEditbox = null;
            }
            
            if (m_Parent != null)
            {
                m_Parent.KeyPress -= new KeyPressEventHandler(m_Parent_KeyPress);
                m_Parent.KeyDown -= new KeyEventHandler(m_Parent_KeyDown);

                m_Parent.ClearCaret();

                m_Parent.FocusedAdorner = null;
            }              
             m_Parent = null;
        }

        RectangleF GetRect()
        {
            RectangleF rect = m_Textbox.GetAbsoluteRect();
            return rect;
        }

        public void Draw(Graphics gr)
        {
        }

        #region IReportItemAdorner Members

        public bool OnMouseHover(PointF loc)
        {
            return RectangleFEx.PositionAt(GetRect(), loc, 2.5f) != RectangleFEx.PositionAtEnum.nix;
        }

        public bool OnMouseMove(PointF loc, MouseEventArgs e)
        {
            return true;
        }

        public bool OnMouseDown(PointF loc, MouseEventArgs e)
        {
            if (m_Parent == null) return false;
            RectangleF rect = GetRect();
            // Insetting by 1 lets presses on the textbox's outer edge close the editor instead of
            // being taken.
            rect.Inflate(-1, -1);
            if (m_Parent.SelectedReportElements.Count() == 1 && rect.Contains(loc))
            {
                // The caret position is made relative to the textbox's top-left corner. A press
                // while the editor already exists is claimed without restarting it.
                PointF locForCaret = loc - new SizeF(GetRect().Location);

                if (m_TextEditbox == null)
                    StartTexteditbox(locForCaret);

                return true;
            }
            Close();
            return false;
        }

        public bool OnMouseUp(PointF loc, MouseEventArgs e)
        {
            return false;
        }

        #endregion

        void m_Parent_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        void m_Parent_KeyDown(object sender, KeyEventArgs e)
        {


            bool bShift = e.Shift;
        }


        /// <summary>
        /// Takes a point relative to the textbox, in millimetres, as the later conversion to pixels
        /// shows. When padding exists, both the bounds and the point are reduced by it, so with a
        /// left padding of 2 a point at x = 10 becomes 8 before conversion.
        /// </summary>
        void StartTexteditbox(PointF loc)
        {
            m_TextEditbox = new TexteditBox();
            m_TextEditbox.TextboxInsideEditor = true;
            m_TextEditbox.TextAutoSize = true;
            m_TextEditbox.Parent = m_Parent;

            RectangleF rt = GetRect();


            //Sets the padding to the position of the textbox
            if (m_Textbox.Style != null)
            {
                PaddingF padding = m_Textbox.Style.GetPadding();
               
                rt = rt.Padding(padding);
                loc.X -= padding.Left;
                loc.Y -= padding.Top;
            }

            Rectangle psss = m_Parent.ToDevice(null, rt);
            PointF td = Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Renderer.MeasurementRenderer.ConvertUnits(loc, GraphicsUnit.Millimeter, GraphicsUnit.Pixel);
            m_TextEditbox.Bounds = psss;

            if (m_Textbox.Style != null)
            {
                // Top and any other value leave the editor's default vertical alignment.
                switch (m_Textbox.Style.VerticalAlign)
                {
                    case Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Style.VerticalAlignEnum.Middle:
                        m_TextEditbox.VerticalAlignment = StringAlignment.Center;
                        break;
                    case Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Style.VerticalAlignEnum.Bottom:
                        m_TextEditbox.VerticalAlignment = StringAlignment.Far;
                        break;
                    default:
                        break;
                }               
            }

            if (m_Textbox.Style != null && m_Textbox.Style.BackgroundColor != null)
                m_TextEditbox.BackColor = m_Textbox.Style.BackgroundColor;

            m_TextEditbox.OnEditExpression += TextEditbox_OnEditExpression;
            m_TextEditbox.SetZoomOffset(m_Parent.Zoom, new Point());
            m_TextEditbox.SetRDL(m_Textbox);


            m_TextEditbox.Show();
            m_TextEditbox.BringToFront();

            // Removing the handler before adding it keeps a single Disposed subscription on the
            // editor.
            m_TextEditbox.Disposed -= TextEditbox_Disposed;
            m_TextEditbox.Disposed += new EventHandler(TextEditbox_Disposed);

            // The adorner is registered and focused before Select, and the caret is placed only
            // after that, once the editor has focus.
            m_Parent.SetInputAdorner(this);

            m_Parent.FocusedAdorner = this;
            m_TextEditbox.Select();
            m_TextEditbox.SetSelectionWithMouseDown(td);
        }

        void TextEditbox_OnEditExpression(object sender, Torderel.Framework.EventModel.DataEventArgs<int> e)
        {
            int _;
            // Data above 1000000 selects the run at position 0. Otherwise the run before the given
            // index is used, so Data 5 calls Find(4).
            TextRun rn = m_Textbox.Find(e.Data > 1000000 ? 0 : (e.Data - 1), out _);

            Control ctrl = m_Parent.Parent;
            // Climbs the parent chain to the enclosing DesignerControlView. If none is found, no
            // part opens, but the view is still repainted and the editor reloaded.
            while (!(ctrl is DesignerControlView) && ctrl.Parent != null)
                ctrl = ctrl.Parent;

            DesignerControlView view = ctrl as DesignerControlView;

          if (view != null) 
            view.ShowPropertyDesignerControls("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.AusdruckEditorSmartPart", rn, null, null);

          m_Parent.Invalidate();

          // Reloads the textbox into the editor so changes made through the opened part appear.
          m_TextEditbox.SetRDL(m_Textbox);
        }


        void TextEditbox_Disposed(object sender, EventArgs e)
        {
            Close();
        }

        public void InsertTextRun(PointF loc, TextRun textRun)
        {
            PointF locForCaret = loc - new SizeF(GetRect().Location);

            m_Parent.Invalidate();
            if (m_TextEditbox == null)
                StartTexteditbox(locForCaret);

            // Two spaces go in at the caret and the run at caret + 1, between them. A caret at 3
            // puts spaces at 3 and 4, with the run at 4.
            m_Textbox.InsertText(m_TextEditbox.SelectionInfo.Start, "  ");
            m_Textbox.InsertTextRun(m_TextEditbox.SelectionInfo.Start+1, textRun, true);

            m_TextEditbox.SetRDL(m_Textbox);
        }


        public void InsertTextRuns(PointF loc, IEnumerable<TextRun> textRuns)
        {
            PointF locForCaret = loc - new SizeF(GetRect().Location);

            m_Parent.Invalidate();
            if (m_TextEditbox == null)
                StartTexteditbox(locForCaret);

            // The caret is saved because SetRDL reloads the editor; afterwards the caret is put
            // back at the start of the inserted runs with an empty selection.
            int curSelEnd = m_TextEditbox.SelectionInfo.Start;

            m_Textbox.InsertTextRuns(curSelEnd, textRuns);

            m_TextEditbox.SetRDL(m_Textbox);

            m_TextEditbox.SelectionInfo.Start = curSelEnd;
            m_TextEditbox.SelectionInfo.Length = 0;

        }

        public bool ProcessKey(KeyEventArgs keydata)
        {
            // Returning false leaves every key to the other handlers.
            return false;
        }
    }
}
