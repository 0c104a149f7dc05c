/*
 * Adorner for a report element that, on mouse-up, offers a context menu for creating a new
 * textbox, rectangle, image or line inside that element at the remembered position.
 */
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
  internal class ReportItemAdornerContextMenu : IReportItemAdorner
  {
    /// <summary>
    /// GetRect shrinks the element's absolute rectangle by this amount on every side, so a 100 x 50
    /// element gives a 92 x 42 hit area.
    /// </summary>
    const int HandleSize = 4;

        private ReportElement m_Ele;
        private DesignView m_View;
    private PointF m_lastPos;
    private RectangleFEx.PositionAtEnum m_CurrentPos;

    public ReportElement Element
    {
        get
        {
            return m_Ele;
        }
    }

    internal ReportItemAdornerContextMenu(DesignView view, ReportElement ele)
    {
      m_View = view;
      m_Ele = ele;
    }

    public void Close()
    {
    }

    RectangleF GetRect()
    {
      RectangleF rect = m_Ele.GetAbsoluteRect();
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
      // Hover counts only when PositionAt, with a tolerance of 2.5, places the point in some zone
      // of the inner rectangle other than nix.
      return RectangleFEx.PositionAt(GetRect(), loc, 2.5f) != RectangleFEx.PositionAtEnum.nix;

    }

    public bool OnMouseMove(PointF loc, MouseEventArgs e)
    {
      return false;

    }

    public bool OnMouseDown(PointF loc, MouseEventArgs e)
    {
      return false;
    }

    public bool OnMouseUp(PointF loc, MouseEventArgs e)
    {
        // Acts only while m_CurrentPos holds a zone other than nix. The position is copied before
        // the fields are reset, because the click handler reads it later.
        if (m_CurrentPos == RectangleFEx.PositionAtEnum.nix)
            return false;

        PointF posreal = m_lastPos;
        m_lastPos = PointF.Empty;
        m_CurrentPos = RectangleFEx.PositionAtEnum.nix;

        ReportItems ri = m_Ele.GetProperty<ReportItems>("ReportItems");

        ContextMenuStrip ctx = new ContextMenuStrip();
        ctx.Items.Add("neue Textbox");
        ctx.Items.Add("neues Rechteck");
        ctx.Items.Add("neues Bild");
        ctx.Items.Add("neue Linie");
        // Show does not block, so the handler attached after it is in place before any item can be
        // clicked.
        ctx.Show(m_View, e.Location);

        ctx.ItemClicked += (sender, tse) => 
        {
            // The clicked item's text is passed on as the kind of element to create, so these four
            // labels are what AddCreateElement receives.
            m_View.AddCreateElement(m_Ele, posreal, tse.ClickedItem.Text);
        };

        return true; 
    
    }

    #endregion
  }
}
