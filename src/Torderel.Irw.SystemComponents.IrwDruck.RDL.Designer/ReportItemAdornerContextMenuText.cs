/*
 * Adorner for a textbox that opens a context menu offering cut, copy, paste and a font choice. A
 * right-button press inside the inset rectangle, or in an edge zone found by PositionAt, records
 * the position and zone. The next mouse-up opens the menu and clears that state, and
 * cm_ItemClicked then carries out the chosen entry.
 */
using System;
using System.Drawing;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
  internal class ReportItemAdornerContextMenuText : IReportItemAdorner
  {
    /// <summary>
    /// The hit rectangle is the textbox inset by this amount on each side, and the same value
    /// serves as the edge tolerance in OnMouseDown.
    /// </summary>
    const int HandleSize = 4;

        private Textbox m_Textbox;
        private DesignView m_View;
    private PointF m_lastPos;
    private RectangleFEx.PositionAtEnum m_CurrentPos;

    public ReportElement Element { get { return m_Textbox; } }

    internal ReportItemAdornerContextMenuText(DesignView view, Textbox ele)
    {
      m_View = view;
      m_Textbox = ele;
    }

    public void Close()
    {
    }

    RectangleF GetRect()
    {
      RectangleF rect = m_Textbox.GetAbsoluteRect();
      rect.Inflate(-HandleSize, -HandleSize);
      return rect;
    }

    public void Draw(Graphics gr)
    {
      RectangleF r = GetRect();
     
    }

    #region IReportItemAdorner Members

    public bool OnMouseHover(PointF loc)
    {
     return RectangleFEx.PositionAt(GetRect(), loc, 2.5f) != RectangleFEx.PositionAtEnum.nix;
    }

    public bool OnMouseMove(PointF loc, MouseEventArgs e)
    {
      return false;
    }

    public bool OnMouseDown(PointF loc, MouseEventArgs e)
    {

      // Only the right button arms the menu, so left clicks fall through to other adorners.
      if (e.Button == MouseButtons.Right)
      {
        bool inside = GetRect().Contains(loc);
        if (inside)
        {
            m_lastPos = loc;
            m_CurrentPos = RectangleFEx.PositionAtEnum.InsideFilled;
          return true;
        }
        m_lastPos = PointF.Empty;
        m_CurrentPos = RectangleFEx.PositionAtEnum.nix;

            // A point outside the inset rectangle can still arm the menu when PositionAt places it
            // in a zone whose enum value is above zero.
            RectangleFEx.PositionAtEnum pos = RectangleFEx.PositionAt(GetRect(), loc, HandleSize);
            if (pos > 0)
            {
                m_lastPos = loc;
                m_CurrentPos = pos;
                return true;
            }
      }

      return false;
    }

    public bool OnMouseUp(PointF loc, MouseEventArgs e)
    {
        if (m_CurrentPos == RectangleFEx.PositionAtEnum.nix)
            return false;

        // Clearing the state here means a second mouse-up without a new right-button press returns
        // false.
        m_lastPos = PointF.Empty;
        m_CurrentPos = RectangleFEx.PositionAtEnum.nix;
        ContextMenuStrip ctx = new ContextMenuStrip();
        ctx.Items.Add("Ausschneiden");
        ctx.Items.Add("Kopieren");
        ctx.Items.Add("Einfügen");
        ctx.Items.Add("Schriftart...");
        ctx.Show(m_View, e.Location);
        ctx.ItemClicked += cm_ItemClicked;
        return true; 
    
    }


    /// <summary>
    /// Cut, copy and paste act on the view's selection, as its keys do. For the font, the style of
    /// the first run is cloned, set to the font chosen in the font dialog, and applied to the
    /// whole text.
    /// </summary>
    void cm_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        switch (e.ClickedItem.Text)
        {
            case "Ausschneiden": if (m_View.CanDelete) { m_View.Copy(); m_View.Delete(); } return;
            case "Kopieren": if (m_View.CanCopy) { m_View.Copy(); } return;
            case "Einfügen": if (m_View.CanPaste) { m_View.Paste(); } return;
        }
        int idx;
        // Takes the run at character 0. A textbox without any run leaves the font entry doing
        // nothing.
        TextRun run = m_Textbox.Find(0, out idx);
        if (run == null)
            return;
        // The style is cloned, so cancelling the dialog leaves the run's own style untouched.
        Style sty = (Style)run.GetStyle().Clone();
        using (FontDialog dlg = new FontDialog { Font = sty.CreateFont() })
        {
            if (dlg.ShowDialog(m_View) != DialogResult.OK)
                return;
            RDLStyleFontConverter.ModifyStyle(sty, dlg.Font);
        }
        // The new style covers the range from 0 to CharCount, so every run takes the chosen font.
        m_Textbox.SetNewStyle(0, m_Textbox.CharCount, sty);
    }

    #endregion
  }
}
