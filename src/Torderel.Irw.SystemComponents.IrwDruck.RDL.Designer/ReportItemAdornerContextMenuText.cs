using System;
using System.Drawing;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
  /// <summary>
  /// Adorner that shows an edit menu for a text box on a right click inside it or near its edges.
  /// </summary>
  internal class ReportItemAdornerContextMenuText : IReportItemAdorner
  {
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

      if (e.Button == MouseButtons.Right)
      {
        // A hit in the shrunk interior takes priority and is recorded as InsideFilled.
        bool inside = GetRect().Contains(loc);
        if (inside)
        {
            m_lastPos = loc;
            m_CurrentPos = RectangleFEx.PositionAtEnum.InsideFilled;
          return true;
        }
        m_lastPos = PointF.Empty;
        // State is cleared before the edge test so that a miss leaves no stale position for
        // OnMouseUp.
        m_CurrentPos = RectangleFEx.PositionAtEnum.nix;

            RectangleFEx.PositionAtEnum pos = RectangleFEx.PositionAt(GetRect(), loc, HandleSize);
            // Any value above zero counts as a hit, so NotSet is taken to be zero or below.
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

        // Resetting before showing the menu means each right click opens at most one menu.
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
    /// Whichever item is clicked, the style of the run found at index 1 is cloned, its font size
    /// doubled, and the result applied from 1 to 2.
    /// </summary>
    void cm_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        int idx;
        Style sty = (Style)m_Textbox.Find(1, out idx).Style.Clone();
        sty.FontSize *= 2;
        m_Textbox.SetNewStyle(1, 2, sty);
    }

    #endregion
  }
}
