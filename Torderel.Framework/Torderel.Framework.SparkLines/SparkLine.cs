using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Torderel.Framework.SparkLines
{
    /// <summary>
    ///     How a spark line shows its values.
    /// </summary>
    public enum SparkLineType
    {
        /// <summary>A line through the values.</summary>
        Line,
        /// <summary>A column per value, up from the zero line or down from it.</summary>
        Column
    }

    /// <summary>
    ///     The print layout of a spark line in a report: its frame in hundredths of a millimetre and the colour of
    ///     negative values.
    /// </summary>
    public class SparkLinePrintLayout
    {
        /// <summary>Gets or sets the width (hundredths of a millimetre).</summary>
        public float Width { get; set; }

        /// <summary>Gets or sets the height (hundredths of a millimetre).</summary>
        public float Height { get; set; }

        /// <summary>Gets or sets the colour of negative values.</summary>
        public Color NegativeColorSchema { get; set; } = Color.Red;
    }

    /// <summary>
    ///     The values of a spark line (a word-sized chart in a report cell) with its type and print layout.
    /// </summary>
    public class SparkLineData
    {
        /// <summary>Gets or sets how the values are shown.</summary>
        public SparkLineType SparkLineType { get; set; }

        /// <summary>Gets the print layout.</summary>
        public SparkLinePrintLayout PrintLayout { get; } = new SparkLinePrintLayout();

        /// <summary>Gets the values, in order.</summary>
        public IList<double> Values { get; } = new List<double>();
    }

    /// <summary>
    ///     Draws the values of a <see cref="SparkLineData"/> into a rectangle, scaled from the smallest to the
    ///     largest value (zero included).
    /// </summary>
    public class SparkLine
    {
        /// <summary>Gets or sets how the values are shown.</summary>
        public SparkLineType SparkLineType { get; set; }

        /// <summary>Gets or sets the colour of negative values.</summary>
        public Color NegativeColorSchema { get; set; } = Color.Red;

        /// <summary>Gets or sets the values to draw.</summary>
        public SparkLineData Value { get; set; }

        /// <summary>Draws the values into the rectangle.</summary>
        /// <param name="graphics">The surface.</param>
        /// <param name="bounds">The rectangle.</param>
        public void DrawSparkLine(Graphics graphics, Rectangle bounds)
        {
            IList<double> values = this.Value == null ? null : this.Value.Values;
            if (values == null || values.Count == 0 || bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            double min = Math.Min(0, values.Min());
            double max = Math.Max(0, values.Max());
            double range = max - min == 0 ? 1 : max - min;
            Func<double, float> y = v => (float)(bounds.Bottom - ((v - min) / range * bounds.Height));
            float step = (float)bounds.Width / values.Count;
            using (var positive = new SolidBrush(Color.Black))
            using (var negative = new SolidBrush(this.NegativeColorSchema))
            using (var pen = new Pen(Color.Black))
            {
                if (this.SparkLineType == SparkLineType.Column)
                {
                    float zero = y(0);
                    for (int i = 0; i < values.Count; i++)
                    {
                        float top = Math.Min(zero, y(values[i]));
                        graphics.FillRectangle(values[i] < 0 ? negative : positive, bounds.Left + (i * step), top, Math.Max(1, step - 1), Math.Abs(zero - y(values[i])));
                    }

                    return;
                }

                PointF[] points = values.Select((v, i) => new PointF(bounds.Left + (i * step) + (step / 2), y(v))).ToArray();
                if (points.Length > 1)
                {
                    graphics.DrawLines(pen, points);
                }

                for (int i = 0; i < points.Length; i++)
                {
                    if (values[i] < 0)
                    {
                        graphics.FillEllipse(negative, points[i].X - 1.5f, points[i].Y - 1.5f, 3, 3);
                    }
                }
            }
        }
    }
}
