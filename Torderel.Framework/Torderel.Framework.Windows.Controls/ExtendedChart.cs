using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's chart: it binds a table or list (the first text column gives the categories, each
    ///     numeric column a series), draws it as column, line or pie chart with System.Drawing, describes it as
    ///     XML for the export, and saves its chart type as settings.
    /// </summary>
    public partial class ExtendedChart : Control, ISettingsAware
    {
        private readonly List<string> categories = new List<string>();
        private readonly List<KeyValuePair<string, double[]>> series = new List<KeyValuePair<string, double[]>>();
        private readonly ChartSkinning skinning;
        private readonly List<PieSliceAppearance> slices = new List<PieSliceAppearance>();
        private object dataSource;
        private string dataMember;
        private int freezeCount;

        /// <summary>
        ///     Creates the chart.
        /// </summary>
        public ExtendedChart()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            this.skinning = new ChartSkinning(this);
            this.AutomaticBinding = true;
            this.ChartType = "ColumnChart";
            this.ValueFormat = "#,##0.00";
            this.InputDispatcher = new ChartInputDispatcher();
        }

        /// <summary>Gets the dispatcher of the mouse input on the chart's data items.</summary>
        [Browsable(false)]
        public ChartInputDispatcher InputDispatcher { get; private set; }

        /// <summary>Gets the colours of the chart.</summary>
        [Browsable(false)]
        public ChartSkinning Skinning
        {
            get { return this.skinning; }
        }

        /// <summary>Gets or sets how the chart is drawn.</summary>
        public PaintingMode PaintingMode { get; set; }

        /// <summary>Gets or sets whether setting the data source binds it at once.</summary>
        [DefaultValue(true)]
        public bool AutomaticBinding { get; set; }

        /// <summary>Gets or sets the chart type: ColumnChart, LineChart or PieChart.</summary>
        [DefaultValue("ColumnChart")]
        public string ChartType { get; set; }

        /// <summary>Gets or sets the format of the values.</summary>
        [DefaultValue("#,##0.00")]
        public string ValueFormat { get; set; }

        /// <summary>Gets or sets the bound data: a data table, view or set, or a list.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get
            {
                return this.dataSource;
            }

            set
            {
                this.dataSource = value;
                if (this.AutomaticBinding)
                {
                    this.Bind();
                }
            }
        }

        /// <summary>Gets or sets the table of a data set that is bound.</summary>
        [DefaultValue(null)]
        public string DataMember
        {
            get
            {
                return this.dataMember;
            }

            set
            {
                this.dataMember = value;
                if (this.AutomaticBinding)
                {
                    this.Bind();
                }
            }
        }

        /// <summary>Gets or sets the program name printed with the chart.</summary>
        [DefaultValue(null)]
        public string NameOfProgram { get; set; }

        /// <summary>Gets or sets the identifier (client, year) printed with the chart.</summary>
        [DefaultValue(null)]
        public string NameOfIdentifier { get; set; }

        /// <summary>Gets or sets the result name printed with the chart.</summary>
        [DefaultValue(null)]
        public string NameOfResult { get; set; }

        /// <summary>Gets the key under which the chart's settings are stored (null: made from its name).</summary>
        [DefaultValue(null)]
        public string Key { get; set; }

        /// <summary>Gets the chart as XML: a Chart element (type, valueFormat, titleText, width, height) with its appearance (colours; series mode and value labels of its type) and a Series element per series holding its DataPoints (index; name: the category; text: the value as shown; highlighted: a broken-out pie slice).</summary>
        [Browsable(false)]
        public string ChartDescription
        {
            get
            {
                var document = new XmlDocument();
                XmlElement chart = document.CreateElement("Chart");
                chart.SetAttribute("type", this.ChartType);
                chart.SetAttribute("valueFormat", this.ValueFormat);
                chart.SetAttribute("titleText", this.Text ?? string.Empty);
                chart.SetAttribute("width", this.Width.ToString(CultureInfo.InvariantCulture));
                chart.SetAttribute("height", this.Height.ToString(CultureInfo.InvariantCulture));
                document.AppendChild(chart);
                XmlNode appearance = chart.AppendChild(document.CreateElement("Appearance"));
                XmlNode common = appearance.AppendChild(document.CreateElement("CommonAppearance"));
                XmlNode typed = appearance.AppendChild(document.CreateElement(this.ChartType + "Appearance"));
                typed.AppendChild(document.CreateElement("SeriesMode")).InnerText = this.series.Count > 1 ? "MultiSeries" : "SingleSeries";
                typed.AppendChild(document.CreateElement("ValueLabelStyle")).InnerText = "ValueOnly";
                common.AppendChild(document.CreateElement("TitleColor")).InnerText = ColorTranslator.ToHtml(this.ForeColor);
                common.AppendChild(document.CreateElement("MessageColor")).InnerText = ColorTranslator.ToHtml(this.ForeColor);
                for (int s = 0; s < this.series.Count; s++)
                {
                    common.AppendChild(document.CreateElement("ItemColor")).InnerText = ColorTranslator.ToHtml(this.skinning.SeriesColor(s));
                }

                foreach (KeyValuePair<string, double[]> item in this.series)
                {
                    XmlElement seriesElement = document.CreateElement("Series");
                    seriesElement.SetAttribute("type", "Numeric");
                    seriesElement.SetAttribute("name", item.Key);
                    for (int i = 0; i < item.Value.Length; i++)
                    {
                        XmlElement point = document.CreateElement("DataPoint");
                        point.SetAttribute("index", i.ToString(CultureInfo.InvariantCulture));
                        point.SetAttribute("name", this.categories[i]);
                        if (this.ChartType == "PieChart" && i < this.slices.Count && this.slices[i].Broken)
                        {
                            point.SetAttribute("highlighted", "true");
                        }

                        point.SetAttribute("text", item.Value[i].ToString(this.ValueFormat, CultureInfo.CurrentCulture));
                        point.InnerText = item.Value[i].ToString(CultureInfo.InvariantCulture);
                        seriesElement.AppendChild(point);
                    }

                    chart.AppendChild(seriesElement);
                }

                return document.OuterXml;
            }
        }

        /// <summary>Reads the categories and series from the data source and draws them.</summary>
        public void Bind()
        {
            this.categories.Clear();
            this.series.Clear();
            this.slices.Clear();
            IList rows = this.ResolveRows();
            if (rows != null && rows.Count > 0)
            {
                PropertyDescriptorCollection properties = rows is ITypedList
                    ? ((ITypedList)rows).GetItemProperties(null)
                    : TypeDescriptor.GetProperties(rows[0]);
                List<PropertyDescriptor> all = properties.Cast<PropertyDescriptor>().ToList();
                PropertyDescriptor category = all.FirstOrDefault(p => !IsNumeric(p.PropertyType));
                foreach (object row in rows)
                {
                    this.slices.Add(new PieSliceAppearance());
                    this.categories.Add(category == null ? (this.categories.Count + 1).ToString(CultureInfo.CurrentCulture) : Convert.ToString(category.GetValue(row), CultureInfo.CurrentCulture));
                }

                foreach (PropertyDescriptor property in all.Where(p => IsNumeric(p.PropertyType)))
                {
                    double[] values = rows.Cast<object>().Select(r => ToDouble(property.GetValue(r))).ToArray();
                    this.series.Add(new KeyValuePair<string, double[]>(property.DisplayName, values));
                }
            }

            this.Invalidate();
        }

        /// <summary>Stops the chart drawing until the returned object is disposed.</summary>
        /// <returns>The object that ends the freeze.</returns>
        public IDisposable CreateUpdateFreezer()
        {
            return new UpdateFreezer(this);
        }

        /// <summary>Gets the type of the chart's settings.</summary>
        /// <returns>The type of <see cref="ExtendedChartSettings"/>.</returns>
        public Type GetSettingsType()
        {
            return typeof(ExtendedChartSettings);
        }

        /// <summary>Saves the chart type and value format.</summary>
        /// <param name="control">The chart.</param>
        /// <returns>The settings.</returns>
        public object SaveSettings(Control control)
        {
            return new ExtendedChartSettings { ChartType = this.ChartType, ValueFormat = this.ValueFormat };
        }

        /// <summary>Restores settings saved by <see cref="SaveSettings"/>; null leaves the chart as it is.</summary>
        /// <param name="control">The chart.</param>
        /// <param name="settings">The settings.</param>
        public void LoadSettings(Control control, object settings)
        {
            var chartSettings = settings as ExtendedChartSettings;
            if (chartSettings == null)
            {
                return;
            }

            this.ChartType = string.IsNullOrEmpty(chartSettings.ChartType) ? this.ChartType : chartSettings.ChartType;
            this.ValueFormat = string.IsNullOrEmpty(chartSettings.ValueFormat) ? this.ValueFormat : chartSettings.ValueFormat;
            this.Invalidate();
        }

        /// <summary>Draws the chart into the given area.</summary>
        /// <param name="graphics">Where to draw.</param>
        /// <param name="size">The size of the area.</param>
        public void RenderContent(Graphics graphics, Size size)
        {
            var area = new Rectangle(Point.Empty, size);
            using (var background = new SolidBrush(this.skinning.BackColor))
            {
                graphics.FillRectangle(background, area);
            }

            if (this.series.Count == 0 || this.categories.Count == 0)
            {
                return;
            }

            area.Inflate(-12, -12);
            if (this.ChartType == "PieChart")
            {
                this.DrawPie(graphics, area);
            }
            else
            {
                this.DrawAxes(graphics, area);
            }
        }

        /// <inheritdoc />
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.freezeCount == 0)
            {
                this.RenderContent(e.Graphics, this.ClientSize);
            }
        }

        /// <inheritdoc />
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int index = this.HitCategory(e.Location);
            if (index >= 0)
            {
                this.InputDispatcher.OnDataItemMouseDoubleClick(this, new DataItemEventArgs(index, this.ChartType == "PieChart" ? this.slices[index] : null));
                this.Invalidate();
            }
        }

        private static bool IsNumeric(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(decimal) || type == typeof(double) || type == typeof(float);
        }

        private static double ToDouble(object value)
        {
            return value == null || value == DBNull.Value ? 0d : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        private IList ResolveRows()
        {
            object source = this.dataSource;
            var set = source as DataSet;
            if (set != null)
            {
                source = !string.IsNullOrEmpty(this.dataMember) && set.Tables.Contains(this.dataMember) ? set.Tables[this.dataMember] : (set.Tables.Count > 0 ? set.Tables[0] : null);
            }

            var table = source as DataTable;
            if (table != null)
            {
                return table.DefaultView;
            }

            var listSource = source as IListSource;
            return listSource != null ? listSource.GetList() : source as IList;
        }

        private int HitCategory(Point location)
        {
            if (this.categories.Count == 0)
            {
                return -1;
            }

            int width = Math.Max(1, this.ClientSize.Width - 24);
            int index = (location.X - 12) * this.categories.Count / width;
            return index >= 0 && index < this.categories.Count ? index : -1;
        }

        private void DrawAxes(Graphics graphics, Rectangle area)
        {
            double max = Math.Max(0, this.series.SelectMany(s => s.Value).DefaultIfEmpty(0).Max());
            double min = Math.Min(0, this.series.SelectMany(s => s.Value).DefaultIfEmpty(0).Min());
            double range = max - min == 0 ? 1 : max - min;
            float zeroY = area.Bottom - (float)((0 - min) / range * area.Height);
            graphics.DrawLine(Pens.Gray, area.Left, zeroY, area.Right, zeroY);
            float slot = area.Width / (float)this.categories.Count;
            for (int s = 0; s < this.series.Count; s++)
            {
                using (var brush = new SolidBrush(this.skinning.SeriesColor(s)))
                using (var pen = new Pen(brush, 2))
                {
                    PointF? previous = null;
                    for (int i = 0; i < this.categories.Count; i++)
                    {
                        double value = this.series[s].Value[i];
                        float y = area.Bottom - (float)((value - min) / range * area.Height);
                        if (this.ChartType == "LineChart" || this.ChartType == "StepLineChart")
                        {
                            var point = new PointF(area.Left + (slot * i) + (slot / 2), y);
                            if (previous.HasValue)
                            {
                                graphics.DrawLine(pen, previous.Value, point);
                            }

                            previous = point;
                        }
                        else
                        {
                            float barWidth = slot * 0.8f / this.series.Count;
                            float x = area.Left + (slot * i) + (slot * 0.1f) + (barWidth * s);
                            graphics.FillRectangle(brush, x, Math.Min(y, zeroY), Math.Max(1, barWidth - 1), Math.Abs(zeroY - y));
                        }
                    }
                }
            }

            using (var format = new StringFormat { Alignment = StringAlignment.Center })
            {
                for (int i = 0; i < this.categories.Count; i++)
                {
                    graphics.DrawString(this.categories[i], this.Font, Brushes.Black, new RectangleF(area.Left + (slot * i), area.Bottom - this.Font.Height, slot, this.Font.Height), format);
                }
            }
        }

        private void DrawPie(Graphics graphics, Rectangle area)
        {
            double[] values = this.series[0].Value.Select(Math.Abs).ToArray();
            double total = values.Sum();
            if (total <= 0)
            {
                return;
            }

            int diameter = Math.Min(area.Width, area.Height);
            var pie = new Rectangle(area.Left, area.Top, diameter, diameter);
            float start = 0;
            for (int i = 0; i < values.Length; i++)
            {
                float sweep = (float)(values[i] / total * 360);
                Rectangle slice = pie;
                if (i < this.slices.Count && this.slices[i].Broken)
                {
                    // A broken slice is pulled out along its middle.
                    double middle = (start + (sweep / 2)) * Math.PI / 180;
                    slice.Offset((int)(Math.Cos(middle) * 8), (int)(Math.Sin(middle) * 8));
                }

                using (var brush = new SolidBrush(this.skinning.SeriesColor(i)))
                {
                    graphics.FillPie(brush, slice, start, sweep);
                }

                start += sweep;
            }
        }

        /// <summary>
        ///     Keeps the chart from drawing while it lives.
        /// </summary>
        private sealed class UpdateFreezer : IDisposable
        {
            private ExtendedChart chart;

            public UpdateFreezer(ExtendedChart chart)
            {
                this.chart = chart;
                chart.freezeCount++;
            }

            public void Dispose()
            {
                if (this.chart != null && --this.chart.freezeCount == 0)
                {
                    this.chart.Invalidate();
                }

                this.chart = null;
            }
        }
    }

    /// <summary>
    ///     How a chart is drawn.
    /// </summary>
    public enum PaintingMode
    {
        /// <summary>For the screen.</summary>
        Screen,

        /// <summary>For a printer or a metafile.</summary>
        Print
    }

    /// <summary>
    ///     The colours of a chart.
    /// </summary>
    public class ChartSkinning
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.IndianRed, Color.OliveDrab, Color.Goldenrod, Color.SlateGray, Color.MediumPurple, Color.Teal, Color.Chocolate };
        private readonly Control owner;
        private Color backColor = Color.Empty;

        /// <summary>
        ///     Creates the colours of the chart.
        /// </summary>
        /// <param name="owner">The chart.</param>
        internal ChartSkinning(Control owner)
        {
            this.owner = owner;
        }

        /// <summary>Gets or sets the background colour (the chart's when not set).</summary>
        public Color BackColor
        {
            get
            {
                return this.backColor.IsEmpty ? this.owner.BackColor : this.backColor;
            }

            set
            {
                this.backColor = value;
                this.owner.Invalidate();
            }
        }

        /// <summary>Gets the colour of a series or pie slice.</summary>
        internal Color SeriesColor(int index)
        {
            return Palette[index % Palette.Length];
        }
    }

    /// <summary>
    ///     Reports mouse input on a chart's data items.
    /// </summary>
    public class ChartInputDispatcher
    {
        /// <summary>Raised when a data item is double-clicked.</summary>
        public event EventHandler<DataItemEventArgs> DataItemMouseDoubleClick;

        /// <summary>Raises <see cref="DataItemMouseDoubleClick"/>.</summary>
        internal void OnDataItemMouseDoubleClick(object sender, DataItemEventArgs e)
        {
            EventHandler<DataItemEventArgs> handler = this.DataItemMouseDoubleClick;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }

    /// <summary>
    ///     The data of a chart data item event: the item's position and its appearance.
    /// </summary>
    public class DataItemEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="dataPointIndex">The position of the data item.</param>
        /// <param name="dataItemAppearance">The item's appearance (a pie slice's for a pie chart), or null.</param>
        public DataItemEventArgs(int dataPointIndex, object dataItemAppearance)
        {
            this.DataPointIndex = dataPointIndex;
            this.DataItemAppearance = dataItemAppearance;
        }

        /// <summary>Gets the position of the data item.</summary>
        public int DataPointIndex { get; private set; }

        /// <summary>Gets the item's appearance.</summary>
        public object DataItemAppearance { get; private set; }
    }

    /// <summary>
    ///     The appearance of a pie slice.
    /// </summary>
    public class PieSliceAppearance
    {
        /// <summary>Gets or sets whether the slice is pulled out of the pie.</summary>
        public bool Broken { get; set; }
    }
}
