// Stands in for Microsoft.Office.Interop.Excel's charts and drawing objects (the Excel automation library): the
// chart model (chart objects, series, points, data labels, axes, titles, plot and chart area, legend, data table,
// text boxes, lines and labels) that the project's chart export sets up on a worksheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>A colour of a drawing format.</summary>
    public class ColorFormat
    {
        /// <summary>The colour as BGR integer.</summary>
        public int RGB { get; set; }
    }

    /// <summary>The line of a drawing object.</summary>
    public class LineFormat
    {
        private readonly ColorFormat foreColor = new ColorFormat();

        /// <summary>The line colour.</summary>
        public ColorFormat ForeColor
        {
            get { return this.foreColor; }
        }

        /// <summary>The weight in points.</summary>
        public float Weight { get; set; }

        /// <summary>The arrowhead at the start.</summary>
        public MsoArrowheadStyle BeginArrowheadStyle { get; set; }

        /// <summary>The arrowhead at the end.</summary>
        public MsoArrowheadStyle EndArrowheadStyle { get; set; }
    }

    /// <summary>The fill of a chart element.</summary>
    public class ChartFillFormat
    {
        /// <summary>Sets a pattern fill.</summary>
        public void Patterned(MsoPatternType Pattern)
        {
            this.Pattern = Pattern;
        }

        /// <summary>The pattern.</summary>
        public MsoPatternType Pattern { get; private set; }
    }

    /// <summary>A text box on a chart.</summary>
    public class TextBox
    {
        private readonly Font font = new Font();

        /// <summary>The text.</summary>
        public object Text { get; set; }

        /// <summary>The text, as <see cref="Text" />.</summary>
        public string Caption
        {
            get { return Convert.ToString(this.Text, CultureInfo.CurrentCulture); }
            set { this.Text = value; }
        }

        /// <summary>The font.</summary>
        public Font Font
        {
            get { return this.font; }
        }

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>Whether the box is shown.</summary>
        public bool Visible { get; set; } = true;

        /// <summary>The vertical alignment of the text.</summary>
        public object VerticalAlignment { get; set; }

        /// <summary>Whether the font scales with the chart.</summary>
        public object AutoScaleFont { get; set; }

        /// <summary>Whether the box fits its text.</summary>
        public object AutoSize { get; set; }

        /// <summary>Left edge in points.</summary>
        public double Left { get; set; }

        /// <summary>Top edge in points.</summary>
        public double Top { get; set; }

        /// <summary>Width in points: about the text's width in the font.</summary>
        public double Width
        {
            get { return this.width ?? this.Caption.Split('\n').Max(l => l.Length) * this.FontSize() * 0.55; }
            set { this.width = value; }
        }

        /// <summary>Height in points: about the text's line count times the line height.</summary>
        public double Height
        {
            get { return this.height ?? this.Caption.Split('\n').Length * this.FontSize() * 1.2; }
            set { this.height = value; }
        }

        private double? width;
        private double? height;

        /// <summary>Whether it has a frame.</summary>
        public Border Border { get; } = new Border();

        /// <summary>Removes the box.</summary>
        public object Delete()
        {
            if (this.Owner != null)
            {
                this.Owner.Remove(this);
            }

            return true;
        }

        internal List<TextBox> Owner { get; set; }

        private double FontSize()
        {
            return this.font.Size == null ? 10 : Convert.ToDouble(this.font.Size, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The text boxes of a chart.</summary>
    public class TextBoxes
    {
        private readonly List<TextBox> items = new List<TextBox>();

        /// <summary>The number of boxes.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Adds a box.</summary>
        public TextBox Add(double Left, double Top, double Width, double Height)
        {
            var box = new TextBox { Left = Left, Top = Top, Owner = this.items };
            this.items.Add(box);
            return box;
        }
    }

    /// <summary>A drawing object: a line or a label.</summary>
    public class Shape
    {
        private readonly LineFormat line = new LineFormat();

        /// <summary>The line format.</summary>
        public LineFormat Line
        {
            get { return this.line; }
        }

        /// <summary>The text box of a label.</summary>
        public object DrawingObject { get; internal set; }

        /// <summary>Left edge in points.</summary>
        public float Left { get; set; }

        /// <summary>Top edge in points.</summary>
        public float Top { get; set; }

        /// <summary>Width in points.</summary>
        public float Width { get; set; }

        /// <summary>Height in points.</summary>
        public float Height { get; set; }
    }

    /// <summary>The drawing objects of a chart or sheet.</summary>
    public class Shapes : IEnumerable
    {
        private readonly List<Shape> items = new List<Shape>();

        /// <summary>The number of objects.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Adds a line.</summary>
        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY)
        {
            var shape = new Shape { Left = Math.Min(BeginX, EndX), Top = Math.Min(BeginY, EndY), Width = Math.Abs(EndX - BeginX), Height = Math.Abs(EndY - BeginY) };
            this.items.Add(shape);
            return shape;
        }

        /// <summary>Adds a label.</summary>
        public Shape AddLabel(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            var shape = new Shape { Left = Left, Top = Top, Width = Width, Height = Height, DrawingObject = new TextBox { Left = Left, Top = Top, Width = Width, Height = Height } };
            this.items.Add(shape);
            return shape;
        }

        /// <summary>Enumerates the objects.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>A data label.</summary>
    public class DataLabel
    {
        private readonly Font font = new Font();

        /// <summary>The text.</summary>
        public object Text { get; set; }

        /// <summary>The text, as <see cref="Text" />.</summary>
        public string Caption
        {
            get { return Convert.ToString(this.Text, CultureInfo.CurrentCulture); }
            set { this.Text = value; }
        }

        /// <summary>The font.</summary>
        public Font Font
        {
            get { return this.font; }
        }

        /// <summary>Left edge in points.</summary>
        public double Left { get; set; }

        /// <summary>Top edge in points.</summary>
        public double Top { get; set; }

        /// <summary>What the label shows.</summary>
        public object Type { get; set; }

        /// <summary>Whether the legend key is shown.</summary>
        public bool ShowLegendKey { get; set; }

        /// <summary>Whether the font scales with the chart.</summary>
        public object AutoScaleFont { get; set; }

        /// <summary>The horizontal alignment.</summary>
        public object HorizontalAlignment { get; set; }

        /// <summary>The number format.</summary>
        public object NumberFormat { get; set; }

        /// <summary>The orientation.</summary>
        public object Orientation { get; set; }
    }

    /// <summary>A data point of a series.</summary>
    public class Point
    {
        private readonly Interior interior = new Interior();
        private readonly Border border = new Border();
        private readonly DataLabel dataLabel = new DataLabel();
        private readonly ChartFillFormat fill = new ChartFillFormat();

        /// <summary>The marker style.</summary>
        public XlMarkerStyle MarkerStyle { get; set; }

        /// <summary>How far a pie slice is pulled out, in percent of the radius.</summary>
        public int Explosion { get; set; }

        /// <summary>Whether the point shows its label.</summary>
        public bool HasDataLabel { get; set; }

        /// <summary>The label.</summary>
        public DataLabel DataLabel
        {
            get { return this.dataLabel; }
        }

        /// <summary>The fill.</summary>
        public Interior Interior
        {
            get { return this.interior; }
        }

        /// <summary>The pattern fill.</summary>
        public ChartFillFormat Fill
        {
            get { return this.fill; }
        }

        /// <summary>The outline.</summary>
        public Border Border
        {
            get { return this.border; }
        }

        /// <summary>Shows the value or percentage as label.</summary>
        public object ApplyDataLabels(XlDataLabelsType Type, object LegendKey = null, object AutoText = null, object HasLeaderLines = null, object ShowSeriesName = null, object ShowCategoryName = null, object ShowValue = null, object ShowPercentage = null, object ShowBubbleSize = null, object Separator = null)
        {
            this.HasDataLabel = true;
            this.dataLabel.Type = Type;
            return true;
        }

        /// <summary>Left edge in points.</summary>
        public double Left { get; set; }

        /// <summary>Top edge in points.</summary>
        public double Top { get; set; }
    }

    /// <summary>The points of a series.</summary>
    public class Points : IEnumerable
    {
        private readonly List<Point> items;

        internal Points(List<Point> items)
        {
            this.items = items;
        }

        /// <summary>The number of points.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>The point at the 1-based index.</summary>
        public Point Item(object Index)
        {
            return this.items[Convert.ToInt32(Index, CultureInfo.InvariantCulture) - 1];
        }

        /// <summary>Enumerates the points.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>A data series of a chart.</summary>
    public class Series
    {
        private readonly List<Point> points = new List<Point>();
        private readonly Border border = new Border();
        private readonly Interior interior = new Interior();
        private object values;

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>The values: set as a range or an array (each value is a point), read as the array of the numbers.</summary>
        public object Values
        {
            get
            {
                var range = this.values as Range;
                return range == null ? this.values : range.Cast<Range>().Select(c => (object)_Chart.ToDouble(c.Value)).ToArray();
            }
            set
            {
                this.values = value;
                int count = value is Range ? ((Range)value).Count : value is Array ? ((Array)value).Length : 0;
                while (this.points.Count < count)
                {
                    this.points.Add(new Point());
                }
            }
        }

        /// <summary>The category values.</summary>
        public object XValues { get; set; }

        /// <summary>The chart type of the series.</summary>
        public XlChartType ChartType { get; set; }

        /// <summary>The axis group.</summary>
        public XlAxisGroup AxisGroup { get; set; }

        /// <summary>The marker style.</summary>
        public XlMarkerStyle MarkerStyle { get; set; }

        /// <summary>The marker outline colour.</summary>
        public int MarkerForegroundColor { get; set; }

        /// <summary>The marker fill colour.</summary>
        public int MarkerBackgroundColor { get; set; }

        /// <summary>The line or outline.</summary>
        public Border Border
        {
            get { return this.border; }
        }

        /// <summary>The fill.</summary>
        public Interior Interior
        {
            get { return this.interior; }
        }

        /// <summary>The pattern fill.</summary>
        public ChartFillFormat Fill { get; } = new ChartFillFormat();

        /// <summary>Shows the values or percentages as labels on all points.</summary>
        public object ApplyDataLabels(XlDataLabelsType Type, object LegendKey = null, object AutoText = null, object HasLeaderLines = null, object ShowSeriesName = null, object ShowCategoryName = null, object ShowValue = null, object ShowPercentage = null, object ShowBubbleSize = null, object Separator = null)
        {
            foreach (Point point in this.points)
            {
                point.ApplyDataLabels(Type, LegendKey, AutoText, HasLeaderLines);
            }

            return true;
        }

        internal List<Point> PointList
        {
            get { return this.points; }
        }

        /// <summary>The points, or the point at the 1-based index.</summary>
        public object Points(object Index = null)
        {
            var all = new Points(this.points);
            return Index == null || Index == Type.Missing ? (object)all : all.Item(Index);
        }
    }

    /// <summary>The series of a chart.</summary>
    public class SeriesCollection : IEnumerable
    {
        private readonly List<Series> items = new List<Series>();

        /// <summary>The number of series.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>The series at the 1-based index.</summary>
        public Series Item(object Index)
        {
            return this.items[Convert.ToInt32(Index, CultureInfo.InvariantCulture) - 1];
        }

        /// <summary>Adds an empty series.</summary>
        public Series NewSeries()
        {
            var series = new Series();
            this.items.Add(series);
            return series;
        }

        /// <summary>Enumerates the series.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>A title of a chart or axis.</summary>
    public class ChartTitle
    {
        // Excel gives a title the chart's default font size (10 pt) until one is set.
        private readonly Font font = new Font { Size = 10.0 };

        /// <summary>The text.</summary>
        public string Text { get; set; }

        /// <summary>The text, as <see cref="Text" />.</summary>
        public string Caption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>The font.</summary>
        public Font Font
        {
            get { return this.font; }
        }

        /// <summary>The orientation.</summary>
        public object Orientation { get; set; }

        /// <summary>Left edge in points.</summary>
        public double Left { get; set; }

        /// <summary>Top edge in points.</summary>
        public double Top { get; set; }

        /// <summary>The horizontal alignment.</summary>
        public object HorizontalAlignment { get; set; }

        /// <summary>Whether the font scales with the chart.</summary>
        public object AutoScaleFont { get; set; }

        /// <summary>A part of the title text.</summary>
        public Characters get_Characters(object Start, object Length)
        {
            string text = this.Text ?? string.Empty;
            int start = Math.Max(0, Convert.ToInt32(Start, CultureInfo.InvariantCulture) - 1);
            int length = Math.Min(Convert.ToInt32(Length, CultureInfo.InvariantCulture), Math.Max(0, text.Length - start));
            return new Characters { Text = start < text.Length ? text.Substring(start, length) : string.Empty };
        }
    }

    /// <summary>A title of an axis.</summary>
    public class AxisTitle : ChartTitle
    {
    }

    /// <summary>The tick labels of an axis.</summary>
    public class TickLabels
    {
        private readonly Font font = new Font();

        /// <summary>The font.</summary>
        public Font Font
        {
            get { return this.font; }
        }

        /// <summary>The number format.</summary>
        public string NumberFormat { get; set; }

        /// <summary>The orientation.</summary>
        public object Orientation { get; set; }

        /// <summary>Whether the font scales with the chart.</summary>
        public object AutoScaleFont { get; set; }
    }

    /// <summary>Grid lines of an axis.</summary>
    public class Gridlines
    {
        private readonly Border border = new Border();

        /// <summary>The line.</summary>
        public Border Border
        {
            get { return this.border; }
        }
    }

    /// <summary>An axis of a chart.</summary>
    public class Axis
    {
        private readonly AxisTitle axisTitle = new AxisTitle();
        private readonly TickLabels tickLabels = new TickLabels();
        private readonly Gridlines majorGridlines = new Gridlines();
        private readonly Border border = new Border();

        /// <summary>Whether the axis has a title.</summary>
        public bool HasTitle { get; set; }

        /// <summary>The title.</summary>
        public AxisTitle AxisTitle
        {
            get { return this.axisTitle; }
        }

        /// <summary>The tick labels.</summary>
        public TickLabels TickLabels
        {
            get { return this.tickLabels; }
        }

        /// <summary>Where the tick labels are.</summary>
        public XlTickLabelPosition TickLabelPosition { get; set; }

        /// <summary>Major tick marks.</summary>
        public XlTickMark MajorTickMark { get; set; }

        /// <summary>Minor tick marks.</summary>
        public XlTickMark MinorTickMark { get; set; }

        /// <summary>Whether major grid lines are shown.</summary>
        public bool HasMajorGridlines { get; set; }

        /// <summary>The major grid lines.</summary>
        public Gridlines MajorGridlines
        {
            get { return this.majorGridlines; }
        }

        /// <summary>The category axis type.</summary>
        public XlCategoryType CategoryType { get; set; }

        /// <summary>The scale type.</summary>
        public XlScaleType ScaleType { get; set; }

        /// <summary>The lowest value shown.</summary>
        public double MinimumScale { get; set; }

        /// <summary>The highest value shown.</summary>
        public double MaximumScale { get; set; }

        /// <summary>Whether the lowest value is chosen automatically.</summary>
        public bool MinimumScaleIsAuto { get; set; }

        /// <summary>Whether the highest value is chosen automatically.</summary>
        public bool MaximumScaleIsAuto { get; set; }

        /// <summary>The distance of major tick marks.</summary>
        public double MajorUnit { get; set; }

        /// <summary>Whether the major unit is chosen automatically.</summary>
        public bool MajorUnitIsAuto { get; set; }

        /// <summary>Whether a display unit label is shown.</summary>
        public bool HasDisplayUnitLabel { get; set; }

        /// <summary>Whether the value axis crosses between categories.</summary>
        public bool AxisBetweenCategories { get; set; }

        /// <summary>The axis line.</summary>
        public Border Border
        {
            get { return this.border; }
        }

        /// <summary>Left edge in points.</summary>
        public double Left { get; set; }

        /// <summary>Top edge in points.</summary>
        public double Top { get; set; }

        /// <summary>Width in points.</summary>
        public double Width { get; set; }

        /// <summary>Height in points.</summary>
        public double Height { get; set; }
    }

    /// <summary>An area of a chart (the whole chart or its plot).</summary>
    public class ChartAreaBase
    {
        private readonly Font font = new Font();
        private readonly Interior interior = new Interior();
        private readonly Border border = new Border();

        /// <summary>The font.</summary>
        public Font Font
        {
            get { return this.font; }
        }

        /// <summary>The fill.</summary>
        public Interior Interior
        {
            get { return this.interior; }
        }

        /// <summary>The outline.</summary>
        public Border Border
        {
            get { return this.border; }
        }

        /// <summary>Whether fonts scale with the chart.</summary>
        public object AutoScaleFont { get; set; }

        /// <summary>Selects the area.</summary>
        public object Select()
        {
            return true;
        }

        /// <summary>Whether it has a shadow.</summary>
        public bool Shadow { get; set; }

        /// <summary>Left edge in points.</summary>
        public double Left { get; set; }

        /// <summary>Top edge in points.</summary>
        public double Top { get; set; }

        /// <summary>Width in points.</summary>
        public double Width { get; set; }

        /// <summary>Height in points.</summary>
        public double Height { get; set; }

        /// <summary>Left edge of the inside in points.</summary>
        public double InsideLeft
        {
            get { return this.Left; }
        }

        /// <summary>Top edge of the inside in points.</summary>
        public double InsideTop
        {
            get { return this.Top; }
        }

        /// <summary>Width of the inside in points.</summary>
        public double InsideWidth
        {
            get { return this.Width; }
        }

        /// <summary>Height of the inside in points.</summary>
        public double InsideHeight
        {
            get { return this.Height; }
        }
    }

    /// <summary>The whole chart area.</summary>
    public class ChartArea : ChartAreaBase
    {
    }

    /// <summary>The plot area.</summary>
    public class PlotArea : ChartAreaBase
    {
    }

    /// <summary>The legend.</summary>
    public class Legend : ChartAreaBase
    {
        internal _Chart Chart { get; set; }

        /// <summary>Removes the legend from its chart.</summary>
        public object Delete()
        {
            if (this.Chart != null)
            {
                this.Chart.HasLegend = false;
            }

            return true;
        }

        /// <summary>Where the legend is.</summary>
        public object Position { get; set; }
    }

    /// <summary>The data table under a chart.</summary>
    public class DataTable : ChartAreaBase
    {
        /// <summary>Whether the legend keys are shown.</summary>
        public bool ShowLegendKey { get; set; }
    }

    /// <summary>A chart.</summary>
    public class _Chart
    {
        private readonly SeriesCollection seriesCollection = new SeriesCollection();
        private readonly ChartTitle chartTitle = new ChartTitle();
        private readonly ChartArea chartArea = new ChartArea();
        private readonly PlotArea plotArea = new PlotArea();
        private readonly Legend legend;
        private readonly DataTable dataTable = new DataTable();
        private readonly TextBoxes textBoxes = new TextBoxes();
        private readonly Shapes shapes = new Shapes();
        private readonly Dictionary<XlAxisType, Axis> axes = new Dictionary<XlAxisType, Axis> { { XlAxisType.xlCategory, new Axis() }, { XlAxisType.xlValue, new Axis() } };

        internal _Chart(ChartObject parent)
        {
            this.Parent = parent;
            this.legend = new Legend { Chart = this };
        }

        /// <summary>
        /// The x (1) or y (2, measured from the chart's bottom) coordinate of the chart area ("Chart") or of point m of
        /// series n ("SnPm", columns spread evenly over the plot area, heights by value against the largest value).
        /// </summary>
        internal double ChartItemCoordinate(int xy, int pointIndex, string item)
        {
            if (item == "Chart")
            {
                return xy == 1 ? (pointIndex == 1 ? this.chartArea.Left : this.chartArea.Left + this.chartArea.Width) : (pointIndex == 1 ? this.chartArea.Height : 0);
            }

            var match = System.Text.RegularExpressions.Regex.Match(item, @"^S(\d+)P(\d+)$");
            if (!match.Success)
            {
                throw new System.Runtime.InteropServices.COMException("Unbekanntes Diagrammelement: " + item);
            }

            Series series = this.seriesCollection.Item(int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture));
            int index = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            int count = Math.Max(1, series.PointList.Count);
            double slot = this.plotArea.Width / count;
            if (xy == 1)
            {
                return this.plotArea.Left + (index - 1) * slot + (pointIndex == 1 ? slot * 0.25 : slot * 0.75);
            }

            List<double> values = SeriesValues(series);
            double max = values.Count == 0 ? 1 : Math.Max(1e-9, values.Max(Math.Abs));
            double value = index - 1 < values.Count ? values[index - 1] : 0;
            double bottom = this.chartArea.Height - (this.plotArea.Top + this.plotArea.Height);
            return pointIndex == 1 ? bottom + this.plotArea.Height * Math.Abs(value) / max : bottom;
        }

        private static List<double> SeriesValues(Series series)
        {
            var raw = series.Values as Array;
            var values = new List<double>();
            if (raw != null)
            {
                foreach (object value in raw)
                {
                    values.Add(ToDouble(value));
                }
            }

            return values;
        }

        /// <summary>A cell's value as a number (0 where it is none).</summary>
        internal static double ToDouble(object value)
        {
            double number;
            return value != null && double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        /// <summary>The chart object holding the chart.</summary>
        public object Parent { get; private set; }

        /// <summary>The chart type.</summary>
        public XlChartType ChartType { get; set; }

        /// <summary>Whether the chart has a title.</summary>
        public bool HasTitle { get; set; }

        /// <summary>The title.</summary>
        public ChartTitle ChartTitle
        {
            get { return this.chartTitle; }
        }

        /// <summary>Whether the chart has a legend.</summary>
        public bool HasLegend { get; set; }

        /// <summary>The legend.</summary>
        public Legend Legend
        {
            get { return this.legend; }
        }

        /// <summary>Whether the data table is shown.</summary>
        public bool HasDataTable { get; set; }

        /// <summary>The data table.</summary>
        public DataTable DataTable
        {
            get { return this.dataTable; }
        }

        /// <summary>The chart area.</summary>
        public ChartArea ChartArea
        {
            get { return this.chartArea; }
        }

        /// <summary>The plot area.</summary>
        public PlotArea PlotArea
        {
            get { return this.plotArea; }
        }

        /// <summary>The drawing objects.</summary>
        public Shapes Shapes
        {
            get { return this.shapes; }
        }

        /// <summary>The series, or the series at the 1-based index.</summary>
        public object SeriesCollection(object Index = null)
        {
            return Index == null || Index == Type.Missing ? (object)this.seriesCollection : this.seriesCollection.Item(Index);
        }

        /// <summary>The axis.</summary>
        public object Axes(object Type, XlAxisGroup AxisGroup)
        {
            return this.axes[(XlAxisType)Type];
        }

        /// <summary>The text boxes.</summary>
        public object TextBoxes(object Index)
        {
            return this.textBoxes;
        }

        /// <summary>Places the chart; only as an object on its sheet.</summary>
        public _Chart Location(XlChartLocation Where, object Name)
        {
            return this;
        }

        /// <summary>Redraws the chart.</summary>
        public void Refresh()
        {
            ChartObject parent = (ChartObject)this.Parent;
            this.chartArea.Width = parent.Width;
            this.chartArea.Height = parent.Height;
        }
    }

    /// <summary>A chart as the type library names it.</summary>
    public class Chart : _Chart
    {
        internal Chart(ChartObject parent)
            : base(parent)
        {
        }
    }

    /// <summary>An embedded chart on a sheet.</summary>
    public class ChartObject
    {
        internal ChartObject(_Worksheet sheet, double left, double top, double width, double height)
        {
            this.Parent = sheet;
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
            this.Chart = new Chart(this);
            this.Chart.ChartArea.Width = width;
            this.Chart.ChartArea.Height = height;
            this.Chart.PlotArea.Width = width;
            this.Chart.PlotArea.Height = height;
        }

        /// <summary>The sheet.</summary>
        public object Parent { get; private set; }

        /// <summary>The chart.</summary>
        public Chart Chart { get; private set; }

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>Left edge in points.</summary>
        public double Left { get; set; }

        /// <summary>Top edge in points.</summary>
        public double Top { get; set; }

        /// <summary>Width in points.</summary>
        public double Width { get; set; }

        /// <summary>Height in points.</summary>
        public double Height { get; set; }

        /// <summary>How the chart moves with the cells.</summary>
        public object Placement { get; set; }

        /// <summary>The cell under the chart's bottom right corner (rows of 12.75 points, columns of 48 points).</summary>
        public Range BottomRightCell
        {
            get { return new Range((_Worksheet)this.Parent, (int)((this.Top + this.Height) / 12.75) + 1, (int)((this.Left + this.Width) / 48) + 1, 1, 1); }
        }

        /// <summary>Activates the chart; the chart macros then refer to it.</summary>
        public object Activate()
        {
            ((_Worksheet)this.Parent).Application.ActiveChart = this.Chart;
            return true;
        }

        /// <summary>Selects (activates) the chart.</summary>
        public object Select(object Replace = null)
        {
            return this.Activate();
        }
    }

    /// <summary>The embedded charts of a sheet.</summary>
    public class ChartObjects : IEnumerable
    {
        private readonly List<ChartObject> items = new List<ChartObject>();
        private readonly _Worksheet sheet;

        internal ChartObjects(_Worksheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>The number of charts.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Adds a chart.</summary>
        public ChartObject Add(double Left, double Top, double Width, double Height)
        {
            var chart = new ChartObject(this.sheet, Left, Top, Width, Height) { Name = "Diagramm " + (this.items.Count + 1) };
            this.items.Add(chart);
            return chart;
        }

        /// <summary>The chart at the 1-based index or with the name.</summary>
        public object Item(object Index)
        {
            string name = Index as string;
            return name != null ? this.items.First(c => c.Name == name) : this.items[Convert.ToInt32(Index, CultureInfo.InvariantCulture) - 1];
        }

        /// <summary>Enumerates the charts.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }
}
