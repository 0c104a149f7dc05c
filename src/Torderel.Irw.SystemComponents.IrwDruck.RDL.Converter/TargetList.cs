/*
 * Provides ITarget implementations. TargetList fans each call out to two or three targets in the
 * order they were passed, while DebugTarget and DebugTargetRecord accept every call and do
 * nothing. A TargetList can therefore pair MinMaxTarget with other targets, so that one drawing
 * pass feeds all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter
{
  public class TargetList : ITarget
  {
    /// <summary>
    /// The order of this list is the call order, and a target that throws stops the call for the
    /// targets after it.
    /// </summary>
    private readonly List<ITarget> m_Liste = new List<ITarget>();

    public TargetList(ITarget t1, ITarget t2)
    {
      m_Liste.Add(t1);
      m_Liste.Add(t2);
    }
    public TargetList(ITarget t1, ITarget t2, ITarget t3)
    {
      m_Liste.Add(t1);
      m_Liste.Add(t2);
      m_Liste.Add(t3);
    }

    /// <summary>
    /// Returns the live list, not a copy, so targets added or removed through it take part in every
    /// later forwarded call.
    /// </summary>
    internal List<ITarget> Liste { get { return m_Liste; } }
    public void Record(EmfPlusRecordType record_type, int flags, int data_size, IntPtr data)
    {
      m_Liste.ForEach(e => e.Record(record_type, flags, data_size, data));
    }
    public void Draw(IEnumerable<RectangleF> rects, Pen pen, Brush brush)
    {
      m_Liste.ForEach(e => { e.Draw(rects, pen, brush); });
    }
    /// <summary>
    /// The same sequence instance goes to each target, so a lazily built sequence is enumerated
    /// once per target.
    /// </summary>
    public void Draw(IEnumerable<PointF> lines, Pen pen, Brush brush)
    {
      m_Liste.ForEach(e => e.Draw(lines, pen, brush));
    }
    public void Draw(string s, Font font, RectangleF rc, Color textColor, StringFormat format)
    {
      m_Liste.ForEach(e => e.Draw(s, font, rc, textColor, format));
    }
    public void Draw(System.Drawing.Image image, IEnumerable<PointF> pnts)
    {
      m_Liste.ForEach(e => e.Draw(image, pnts));
    }
    public void Start(SizeF deviceSizePixel, SizeF deviceSizeMM, RectangleF rcBoundsPixel, RectangleF rcBoundsmm)
    {
      m_Liste.ForEach(e => e.Start(deviceSizePixel, deviceSizeMM, rcBoundsPixel, rcBoundsmm));
    }
    public void End()
    {
      m_Liste.ForEach(e => e.End());
    }
  }


  public class DebugTarget : ITarget
  {
    /// <summary>
    /// Joins each item's ToString result followed by ", ", so items a and b give "a, b, " with a
    /// trailing separator, and an empty sequence gives an empty string.
    /// </summary>
    private string E2S<T>(IEnumerable<T> e) 
    {
      return string.Concat(e.Select(p => p.ToString() + ", "));
    }
    public void Record(EmfPlusRecordType record_type, int flags, int data_size, IntPtr data)
    {
    }
    public void Draw(IEnumerable<RectangleF> rects, Pen pen, Brush brush)
    {
    }
    public void Draw(IEnumerable<PointF> lines, Pen pen, Brush brush)
    {
    }
    public void Draw(string s, Font font, RectangleF rc, Color textColor, StringFormat format)
    {
    }
    public void Draw(System.Drawing.Image image, IEnumerable<PointF> pnts)
    {
    }
    public void Start(SizeF deviceSizePixel, SizeF deviceSizeMM, RectangleF rcBoundsPixel, RectangleF rcBoundsmm)
    {
    }
    public void End() { }
  }


  class DebugTargetRecord : ITarget
  {
    public void Record(EmfPlusRecordType record_type, int flags, int data_size, IntPtr data)
    {
    }
    public void Draw(IEnumerable<RectangleF> rects, Pen pen, Brush brush)
    {
    }
    public void Draw(IEnumerable<PointF> lines, Pen pen, Brush brush)
    {
    }
    public void Draw(string s, Font font, RectangleF rc, Color textColor, StringFormat format)
    {
    }
    public void Draw(System.Drawing.Image image, IEnumerable<PointF> pnts)
    {
    }
    public void Start(SizeF deviceSizePixel, SizeF deviceSizeMM, RectangleF rcBoundsPixel, RectangleF rcBoundsmm)
    {
    }
    public void End() { }
  }
}
