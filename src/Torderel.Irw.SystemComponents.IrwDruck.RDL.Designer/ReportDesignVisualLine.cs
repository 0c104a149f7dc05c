/*
 * Draws a line report item from its start point to its end point with a pen built from its border,
 * and hit-tests against the stroke rather than the whole rectangle. Rect passes the base rectangle
 * through Normalize, because the start point may lie right of or below the end point.
 */
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualLine : ReportDesignVisualBase
    {
        private Model.Line m_Line;
        private ReportDesignVisualStyle m_Style;

        internal ReportDesignVisualLine(Model.Line line) : base(line)
        {
            m_Line = line;
            m_Style = new ReportDesignVisualStyle(m_Line.Style);
        }

        internal override SizeF Draw(Graphics gr)
        {
            base.Draw(gr);
            // CreatePen4Line lets an unrecognized border style still draw solid. A None style
            // gives no pen, so nothing is drawn.
            using (Pen p = m_Style.Border.CreatePen4Line())
            {
                if (p != null)
                {
                    gr.DrawLine(p, m_Line.Start, m_Line.End);
                }
            }
            return Rect.Size;
        }

        public override RectangleF Rect
        {
            get
            {
                return base.Rect.Normalize();
            }
        }

        /// <summary>
        /// findmask is not used. A point is a hit only if it lies on the stroke outline when the
        /// stroke is widened to GetPenWidth, so even thin lines can be picked. The line model is
        /// yielded at most once.
        /// </summary>
        internal override IEnumerable<ReportBase> Find(PointF pnt, RectangleFEx.PositionAtEnum findmask)
        {
            if (base.Find(pnt, RectangleFEx.PositionAtEnum.Inside) != null)
            {
                using (GraphicsPath gp = new GraphicsPath())
                {
                    gp.AddLine(m_Line.Start, m_Line.End);
                    using (Pen p = new Pen(Color.Black, GetPenWidth()))
                        if (gp.IsOutlineVisible(pnt, p))
                            yield return m_Line;
                }
            }
        }

        /// <summary>
        /// Example: a border width of 0.5 converts to 0.5 and is raised to 2, while a width of 3
        /// stays 3. A missing width or any exception while reading it gives 2.
        /// </summary>
        private float GetPenWidth()
        {
            try
            {
                RDLSize penwidth = m_Line.Style.Border.Width;
                if (penwidth != null)
                    return System.Math.Max(2, penwidth.ToMM());
            }
            catch { }
            return 2;
        }
    }
}
