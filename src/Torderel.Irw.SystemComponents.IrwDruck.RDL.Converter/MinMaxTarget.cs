/*
 * Tracks the extent of everything drawn through ITarget: rectangles, line points, text boxes and
 * image points widen a running minimum and maximum, which Min and Max report scaled by 72/96.
 * Record, End and Start leave that extent unchanged, so it keeps growing across Start calls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter
{
  public class MinMaxTarget : ITarget
  {

    /// <summary>
    /// Scales the stored values by 72/96, so a stored X of 200 is reported as 150.
    /// </summary>
    public PointF Max { get { return new PointF(m_Max.X * 72 / 96, m_Max.Y * 72 / 96); } }
    public PointF Min { get { return new PointF(m_Min.X * 72 / 96, m_Min.Y * 72 / 96); } }
    /// <summary>
    /// Each axis widens on its own, so Min and Max need not be corners of one drawn shape. With
    /// nothing drawn, Min stays at 10000,10000 above Max at 0,0, and Max never drops below 0.
    /// </summary>
    private void toMinMax(PointF f)
    {
      if (m_Max.X < f.X) m_Max.X = f.X;
      if (m_Max.Y < f.Y) m_Max.Y = f.Y;

      if (m_Min.X > f.X) m_Min.X = f.X;
      if (m_Min.Y > f.Y) m_Min.Y = f.Y;
    }
    private void toMinMax(RectangleF f)
    {
      toMinMax(f.TopLeft());
      toMinMax(f.BottomRight());
    }

    public void Record(EmfPlusRecordType record_type, int flags, int data_size, System.IntPtr data)
    {
    }
    public void Draw(IEnumerable<RectangleF> rects, Pen pen, Brush brush)
    {
      rects.ForAll(toMinMax);
    }
    public void Draw(IEnumerable<PointF> lines, Pen pen, Brush brush)
    {

      // A fill-only shape with a transparent solid brush does not count toward the extent. Any
      // pen, or another brush type, lets it count.
      if (pen == null)
      {
        SolidBrush solidBrush = brush as SolidBrush;
        if (solidBrush != null)
          if (solidBrush.Color == Color.Transparent)
            return;
      }
      lines.ForAll(toMinMax);
    }
    public void Draw(string s, Font font, RectangleF rc, Color textColor, StringFormat format)
    {
      toMinMax(rc);
    }
    public void Draw(System.Drawing.Image image, IEnumerable<PointF> pnts)
    {
      pnts.ForAll(toMinMax);
    }
    public void Start(SizeF deviceSizePixel, SizeF deviceSizeMM, RectangleF rcBoundsPixel, RectangleF rcBoundsmm)
    {
      float f = 2.540e-1f;
      m_UsedRect = RectangleF.FromLTRB(rcBoundsPixel.X * f, rcBoundsPixel.Y * f, rcBoundsPixel.Right * f, rcBoundsPixel.Bottom * f);

      f = 1e-2f;
      m_UsedRect = RectangleF.FromLTRB(rcBoundsmm.X * f + 0.1f, rcBoundsmm.Y * f + 0.1f, rcBoundsmm.Right * f, rcBoundsmm.Bottom * f);

      m_UsedRect = new RectangleF();
    }
    public void End() { }
    private PointF m_Max = new PointF(0, 0);
    private PointF m_Min = new PointF(10000, 10000);
    private RectangleF m_UsedRect = new RectangleF();
  }
}
