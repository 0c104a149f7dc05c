/*
 * Computes a marker line on the row or column boundary of a tablix nearest a given point, and
 * draws it with short perpendicular ticks at both ends. It reacts to no mouse input and reports no
 * element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
  /// <summary>
  /// Marker where a new row or column should be inserted 
  /// </summary>
  class ReportItemAdornerRowColumnInsertMark : IReportItemAdorner
  {
    internal static float Distance = RDLSize.ToMM(RDLSize.UnitType.point, 5);
    private PointF mP1;
    private PointF mP2;
    private SizeF mAnchors;
    private bool mRow;

    public ReportElement Element
    {
      get { return null; }
    }

    /// <summary>
    /// Lazily yields one strip per row or column, laid out from the tablix's top-left corner. Row
    /// heights [5, 10] at y = 20 give full-width strips at y 20–25 and 25–35.
    /// </summary>
    IEnumerable<RectangleF> BuildRects(Tablix tablix)
    {
      RectangleF rel = tablix.GetAbsoluteRect();

      PointF pos = rel.Location;

      if (mRow)
      {
        foreach (float t in tablix.GetRowHeights())
        {
          float r = t;
          yield return new RectangleF(pos, new SizeF(rel.Width, r));
          pos.Y += r;
        }
      }
      else
      {
        foreach (float t in tablix.GetColumnWidths())
        {
          float r = t;
          yield return new RectangleF(pos, new SizeF(r, rel.Height));
          pos.X += r;
        }
      }
    }

    /// <summary>
    /// Picks the strip containing pnt and uses its nearer edge: for rows, the bottom edge when the
    /// point lies below the strip's centre, otherwise the top edge; for columns, the left edge when
    /// the point lies left of the centre. If no strip contains the point, both ends keep their
    /// default value.
    /// </summary>
    internal ReportItemAdornerRowColumnInsertMark(Tablix tablix, PointF pnt, bool row = false)
    {
      mRow = row;

      if (mRow)
      {
        foreach (RectangleF rect in BuildRects(tablix))
        {
          if (rect.Contains(pnt))
          {
            PointF c = rect.Center();
            if (c.Y < pnt.Y)
            {
              mP1 = rect.BottomLeft();
              mP2 = rect.BottomRight();
            }
            else
            {
              mP1 = rect.TopLeft();
              mP2 = rect.TopRight();
            }
            break;
          }
        }
        // The anchor offset lies perpendicular to the line, one unit vertical for a row boundary
        // and one unit horizontal for a column boundary.
        mAnchors = new SizeF(0, 1);
      }
      else
      {
        foreach (RectangleF rect in BuildRects(tablix))
        {
          if (rect.Contains(pnt))
          {
            PointF c = rect.Center();
            if (c.X > pnt.X)
            {
              mP1 = rect.TopLeft();
              mP2 = rect.BottomLeft();
            }
            else
            {
              mP1 = rect.TopRight();
              mP2 = rect.BottomRight();
            }
            break;
          }
        }
        mAnchors = new SizeF(1, 0);

      }
    }

    public void Draw(Graphics gr)
    {
      gr.DrawLine(Pens.DarkGray, mP1, mP2);
      // Each tick runs from endpoint − anchor to endpoint + anchor, so it is two units long and
      // centred on the line's end.
      gr.DrawLine(Pens.DarkGray, mP1 - mAnchors, mP1 + mAnchors);
      gr.DrawLine(Pens.DarkGray, mP2 - mAnchors, mP2 + mAnchors);
    }

    public bool OnMouseHover(PointF loc)
    {
      return false;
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
      return false;
    }

    public void Close()
    {

    }
  }
}
