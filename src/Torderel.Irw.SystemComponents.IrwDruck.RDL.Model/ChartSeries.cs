/*
 * Wraps the chart series part of an RDL report definition as typed objects over LINQ to XML
 * elements. Each class derives from ReportBase or ReportCollection, keeps its element reachable as
 * XEle, and reads or writes child values by name through the inherited GetProperty and
 * SetProperty. Where a property is not typed object, the getter casts the result to the property's
 * type. Elements become wrappers through the implicit conversion from XElement, which builds them
 * with ReportFactory.Create, and turn back into elements through XEle. Static Create methods build
 * bare elements named by XmlName, and the GetXxx methods combine these steps to return an existing
 * child or store a new one through SetProperty.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Unlike ChartDataPoints, this wrapper derives from ReportBase rather than ReportCollection
    /// and exposes a single ChartSeries child, read and written under the property name
    /// ChartSeries. ExpandableObjectConverter lets a property grid expand an instance into its
    /// public properties, and every class in this file carries the same attribute.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartSeriesCollection : ReportBase
    {
        /// <summary>
        /// Passes the element straight to ReportBase. Nothing here checks that its name matches
        /// XmlName, so whoever calls this, directly or through ReportFactory, decides which element
        /// is wrapped.
        /// </summary>
        public ChartSeriesCollection(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Runs whenever an XElement is assigned where a ChartSeriesCollection is expected.
        /// Construction goes through ReportFactory.Create with the target type, and the cast throws
        /// InvalidCastException if the factory returns an object that is not a
        /// ChartSeriesCollection.
        /// </summary>
        public static implicit operator ChartSeriesCollection(XElement x)
        {
            return (ChartSeriesCollection)ReportFactory.Create(x, typeof(ChartSeriesCollection));
        }

        /// <summary>
        /// Unwraps by reading XEle, so x must not be null. A null wrapper makes this conversion
        /// throw NullReferenceException instead of yielding a null element.
        /// </summary>
        public static implicit operator XElement(ChartSeriesCollection x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Builds a new element named XmlName with no attributes or children. It is neither wrapped
        /// nor placed in any tree, so callers convert it or pass it to SetProperty themselves.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Qualified element name built from nsRDL and the local name ChartSeriesCollection. Being
        /// a static readonly field, it is initialized before Create first reads it.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "ChartSeriesCollection";

        public ChartSeries ChartSeries
        {
            get
            {
                // A null from GetProperty passes through this reference cast, so the getter can
                // return null, whereas GetChartSeries replaces a null with a new child.
                return (ChartSeries)base.GetProperty("ChartSeries", typeof(ChartSeries));
            }
            set
            {
                // Because of the implicit conversion, value may also be given as an XElement, for
                // example the result of ChartSeries.Create().
                this.SetProperty("ChartSeries", value);
            }
        }

        /// <summary>
        /// Get-or-create accessor. It reads the child the same way the ChartSeries getter does and
        /// returns it if it is non-null; otherwise it builds a bare element, turns it into a
        /// wrapper, stores it with SetProperty and returns that same wrapper. Use this rather than
        /// the getter when the child will be written to.
        /// </summary>
        public ChartSeries GetChartSeries()
        {
            var node = (ChartSeries)base.GetProperty("ChartSeries", typeof(ChartSeries));
            if (node != null)
                return node;

            if (node == null)
            {
                // ChartSeries.Create returns an XElement, and assigning it to node invokes the
                // implicit conversion, so node holds a wrapper built by ReportFactory and not the
                // raw element.
                node = ChartSeries.Create();
                // The name must match the one passed to GetProperty above, so that the child
                // stored here is the one that later reads look up.
                this.SetProperty("ChartSeries", node);
            }
            return node;
        }
    }

    /// <summary>
    /// Wraps one chart series: its Type and Subtype, the Hidden flag, data points, empty-point
    /// settings, style, label, marker, legend entry, custom properties and smart label, plus string
    /// names that link it to a chart area and to value and category axes. Child objects each have a
    /// property and a GetXxx method that creates them on demand, while scalars have a property
    /// only.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartSeries : ReportBase
    {
        /// <summary>
        /// Each member carries an explicit number, so inserting or reordering members does not
        /// shift existing values. The Subtype getter unboxes GetProperty's result to this type.
        /// </summary>
        public enum SubtypeEnum
        {
            Plain = 0
            ,
            Stacked = 1
            ,
            PercentStacked = 2
            ,
            Smooth = 3
            ,
            Stepped = 4
            ,
            Pie = 5
            ,
            ExplodedPie = 6
            ,
            Doughnut = 7
            ,
            Funnel = 8
            ,
            Pyramid = 9
            ,
            Bubble = 10
            ,
            Candlestick = 11
            ,
            Stock = 12
            ,
            Bar = 13
            ,
            Column = 14
            ,
            BoxPlot = 15
            ,
            ErrorBar = 16
            ,
            Radar = 17
        }

        /// <summary>
        /// Numbered explicitly like SubtypeEnum. Type and Subtype are separate properties, and
        /// nothing in this class checks that a pairing such as Column with Pie fits together.
        /// </summary>
        public enum TypeEnum
        {
            Column = 0
            ,
            Bar = 1
            ,
            Line = 2
            ,
            Shape = 3
            ,
            Scatter = 4
            ,
            Area = 5
            ,
            Range = 6
            ,
            Polar = 7
        }

        public ChartSeries(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// This is the conversion behind assigning ChartSeries.Create() to a ChartSeries variable
        /// in GetChartSeries of ChartSeriesCollection and ChartDerivedSeries.
        /// </summary>
        public static implicit operator ChartSeries(XElement x)
        {
            return (ChartSeries)ReportFactory.Create(x, typeof(ChartSeries));
        }

        /// <summary>
        /// As with every wrapper in this file, a null x throws NullReferenceException here.
        /// </summary>
        public static implicit operator XElement(ChartSeries x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartSeries";

        public bool Hidden
        {
            get
            {
                // This cast is an unboxing, so GetProperty must return a boxed bool. A null result
                // throws NullReferenceException and a value boxed as another type throws
                // InvalidCastException; neither reads as false.
                return (bool)base.GetProperty("Hidden", typeof(bool));
            }
            set
            {
                this.SetProperty("Hidden", value);
            }
        }

        public ChartDataPoints ChartDataPoints
        {
            get
            {
                // Returns the collection wrapper, or null when GetProperty yields null. Use
                // GetChartDataPoints when points are to be added.
                return (ChartDataPoints)base.GetProperty("ChartDataPoints", typeof(ChartDataPoints));
            }
            set
            {
                this.SetProperty("ChartDataPoints", value);
            }
        }

        /// <summary>
        /// Follows the same get-or-create sequence as GetChartSeries. A non-null child is returned
        /// at once; otherwise a bare ChartDataPoints element is converted to a wrapper, stored
        /// under ChartDataPoints and returned.
        /// </summary>
        public ChartDataPoints GetChartDataPoints()
        {
            var node = (ChartDataPoints)base.GetProperty("ChartDataPoints", typeof(ChartDataPoints));
            if (node != null)
                return node;

            if (node == null)
            {
                // The new collection starts without any ChartDataPoint children, since Create adds
                // none.
                node = ChartDataPoints.Create();
                this.SetProperty("ChartDataPoints", node);
            }
            return node;
        }

        public ChartSeries.TypeEnum Type
        {
            get
            {
                // Unboxing to the enum accepts a boxed TypeEnum or a boxed int, its underlying
                // type; a null result throws NullReferenceException.
                return (ChartSeries.TypeEnum)base.GetProperty("Type", typeof(ChartSeries.TypeEnum));
            }
            set
            {
                this.SetProperty("Type", value);
            }
        }

        public ChartSeries.SubtypeEnum Subtype
        {
            get
            {
                // Same unboxing rule as Type. For example, a boxed 5 reads as Pie, while a null
                // result throws rather than reading as Plain.
                return (ChartSeries.SubtypeEnum)base.GetProperty("Subtype", typeof(ChartSeries.SubtypeEnum));
            }
            set
            {
                this.SetProperty("Subtype", value);
            }
        }

        public ChartEmptyPoints ChartEmptyPoints
        {
            get
            {
                return (ChartEmptyPoints)base.GetProperty("ChartEmptyPoints", typeof(ChartEmptyPoints));
            }
            set
            {
                this.SetProperty("ChartEmptyPoints", value);
            }
        }

        /// <summary>
        /// Creates the ChartEmptyPoints child when it is missing. The new child has no Style,
        /// ChartMarker or ChartDataLabel of its own; ChartEmptyPoints creates those through its own
        /// GetXxx methods.
        /// </summary>
        public ChartEmptyPoints GetChartEmptyPoints()
        {
            var node = (ChartEmptyPoints)base.GetProperty("ChartEmptyPoints", typeof(ChartEmptyPoints));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartEmptyPoints.Create();
                this.SetProperty("ChartEmptyPoints", node);
            }
            return node;
        }

        public Style Style
        {
            get
            {
                return (Style)base.GetProperty("Style", typeof(Style));
            }
            set
            {
                this.SetProperty("Style", value);
            }
        }

        /// <summary>
        /// Same get-or-create sequence, relying on Style.Create and on the implicit conversion from
        /// XElement to Style that the assignment below needs.
        /// </summary>
        public Style GetStyle()
        {
            var node = (Style)base.GetProperty("Style", typeof(Style));
            if (node != null)
                return node;

            if (node == null)
            {
                // A fresh Style element carries no settings, so the series shows whatever defaults
                // apply until values are written through the returned wrapper.
                node = Style.Create();
                this.SetProperty("Style", node);
            }
            return node;
        }

        public ChartDataLabel ChartDataLabel
        {
            get
            {
                return (ChartDataLabel)base.GetProperty("ChartDataLabel", typeof(ChartDataLabel));
            }
            set
            {
                this.SetProperty("ChartDataLabel", value);
            }
        }

        /// <summary>
        /// Get-or-create for the series-level data label, which is a separate child from the
        /// ChartDataLabel on each ChartDataPoint.
        /// </summary>
        public ChartDataLabel GetChartDataLabel()
        {
            var node = (ChartDataLabel)base.GetProperty("ChartDataLabel", typeof(ChartDataLabel));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartDataLabel.Create();
                this.SetProperty("ChartDataLabel", node);
            }
            return node;
        }

        public ChartMarker ChartMarker
        {
            get
            {
                return (ChartMarker)base.GetProperty("ChartMarker", typeof(ChartMarker));
            }
            set
            {
                this.SetProperty("ChartMarker", value);
            }
        }

        /// <summary>
        /// Get-or-create for the series marker, following the same sequence. The same type also
        /// appears on ChartDataPoint and ChartEmptyPoints, each as its own child.
        /// </summary>
        public ChartMarker GetChartMarker()
        {
            var node = (ChartMarker)base.GetProperty("ChartMarker", typeof(ChartMarker));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartMarker.Create();
                this.SetProperty("ChartMarker", node);
            }
            return node;
        }

        public CustomProperties CustomProperties
        {
            get
            {
                return (CustomProperties)base.GetProperty("CustomProperties", typeof(CustomProperties));
            }
            set
            {
                this.SetProperty("CustomProperties", value);
            }
        }

        /// <summary>
        /// Get-or-create for CustomProperties; the new child comes from CustomProperties.Create and
        /// holds no entries.
        /// </summary>
        public CustomProperties GetCustomProperties()
        {
            var node = (CustomProperties)base.GetProperty("CustomProperties", typeof(CustomProperties));
            if (node != null)
                return node;

            if (node == null)
            {
                node = CustomProperties.Create();
                this.SetProperty("CustomProperties", node);
            }
            return node;
        }

        public string LegendName
        {
            get
            {
                // A null from GetProperty passes through the string cast, so this getter can
                // return null, unlike the bool and enum getters, which throw on null.
                return (string)base.GetProperty("LegendName", typeof(string));
            }
            set
            {
                this.SetProperty("LegendName", value);
            }
        }

        public ChartItemInLegend ChartItemInLegend
        {
            get
            {
                return (ChartItemInLegend)base.GetProperty("ChartItemInLegend", typeof(ChartItemInLegend));
            }
            set
            {
                this.SetProperty("ChartItemInLegend", value);
            }
        }

        /// <summary>
        /// Get-or-create for the legend entry, which exposes LegendText, ToolTip, ActionInfo and
        /// its own Hidden flag.
        /// </summary>
        public ChartItemInLegend GetChartItemInLegend()
        {
            var node = (ChartItemInLegend)base.GetProperty("ChartItemInLegend", typeof(ChartItemInLegend));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartItemInLegend.Create();
                this.SetProperty("ChartItemInLegend", node);
            }
            return node;
        }

        public string ChartAreaName
        {
            get
            {
                // ChartAreaName, ValueAxisName and CategoryAxisName are stored as plain strings,
                // and nothing here checks them against any chart area or axis.
                return (string)base.GetProperty("ChartAreaName", typeof(string));
            }
            set
            {
                this.SetProperty("ChartAreaName", value);
            }
        }

        public string ValueAxisName
        {
            get
            {
                return (string)base.GetProperty("ValueAxisName", typeof(string));
            }
            set
            {
                this.SetProperty("ValueAxisName", value);
            }
        }

        public string CategoryAxisName
        {
            get
            {
                return (string)base.GetProperty("CategoryAxisName", typeof(string));
            }
            set
            {
                this.SetProperty("CategoryAxisName", value);
            }
        }

        public ChartSmartLabel ChartSmartLabel
        {
            get
            {
                return (ChartSmartLabel)base.GetProperty("ChartSmartLabel", typeof(ChartSmartLabel));
            }
            set
            {
                this.SetProperty("ChartSmartLabel", value);
            }
        }

        /// <summary>
        /// Get-or-create for ChartSmartLabel, the last child type this class exposes, following the
        /// same sequence as the other GetXxx methods.
        /// </summary>
        public ChartSmartLabel GetChartSmartLabel()
        {
            var node = (ChartSmartLabel)base.GetProperty("ChartSmartLabel", typeof(ChartSmartLabel));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartSmartLabel.Create();
                this.SetProperty("ChartSmartLabel", node);
            }
            return node;
        }
    }

    /// <summary>
    /// Collection of ChartDataPoint wrappers. All item handling comes from ReportCollection with
    /// ChartDataPoint as its item type; this class adds only the conversions, Create and XmlName.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartDataPoints : ReportCollection<ChartDataPoint>
    {
        public ChartDataPoints(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartDataPoints(XElement x)
        {
            return (ChartDataPoints)ReportFactory.Create(x, typeof(ChartDataPoints));
        }

        public static implicit operator XElement(ChartDataPoints x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            // The element starts empty, so the collection holds no points until items are added.
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartDataPoints";
    }

    /// <summary>
    /// One data point of a series: its values, label, axis label, tooltip, action, style, marker,
    /// data element name and output, legend entry and custom properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartDataPoint : ReportBase
    {
        /// <summary>
        /// Numbered explicitly from 0 to 2. The DataElementOutput getter unboxes to this type, so a
        /// null result throws instead of reading as ContentsOnly.
        /// </summary>
        public enum DataElementOutputEnum
        {
            ContentsOnly = 0
            ,
            Output = 1
            ,
            NoOutput = 2
        }

        public ChartDataPoint(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartDataPoint(XElement x)
        {
            return (ChartDataPoint)ReportFactory.Create(x, typeof(ChartDataPoint));
        }

        public static implicit operator XElement(ChartDataPoint x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartDataPoint";

        public ChartDataPointValues ChartDataPointValues
        {
            get
            {
                return (ChartDataPointValues)base.GetProperty("ChartDataPointValues", typeof(ChartDataPointValues));
            }
            set
            {
                this.SetProperty("ChartDataPointValues", value);
            }
        }

        /// <summary>
        /// X, Y and the other numbers of a point live on this child. A new point therefore needs
        /// this call, or an assignment to ChartDataPointValues, before any of them can be written.
        /// </summary>
        public ChartDataPointValues GetChartDataPointValues()
        {
            var node = (ChartDataPointValues)base.GetProperty("ChartDataPointValues", typeof(ChartDataPointValues));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartDataPointValues.Create();
                this.SetProperty("ChartDataPointValues", node);
            }
            return node;
        }

        public ChartDataLabel ChartDataLabel
        {
            get
            {
                return (ChartDataLabel)base.GetProperty("ChartDataLabel", typeof(ChartDataLabel));
            }
            set
            {
                this.SetProperty("ChartDataLabel", value);
            }
        }

        /// <summary>
        /// Get-or-create for the per-point label, which is separate from the series-level
        /// ChartDataLabel on ChartSeries.
        /// </summary>
        public ChartDataLabel GetChartDataLabel()
        {
            var node = (ChartDataLabel)base.GetProperty("ChartDataLabel", typeof(ChartDataLabel));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartDataLabel.Create();
                this.SetProperty("ChartDataLabel", node);
            }
            return node;
        }

        public object AxisLabel
        {
            get
            {
                // Typed as object, so GetProperty's result is returned uncast and any value can be
                // stored. Callers must check the runtime type themselves.
                return base.GetProperty("AxisLabel", typeof(object));
            }
            set
            {
                this.SetProperty("AxisLabel", value);
            }
        }

        public string ToolTip
        {
            get
            {
                // String by name; null passes through the cast.
                return (string)base.GetProperty("ToolTip", typeof(string));
            }
            set
            {
                this.SetProperty("ToolTip", value);
            }
        }

        public ActionInfo ActionInfo
        {
            get
            {
                return (ActionInfo)base.GetProperty("ActionInfo", typeof(ActionInfo));
            }
            set
            {
                this.SetProperty("ActionInfo", value);
            }
        }

        /// <summary>
        /// Get-or-create for ActionInfo, built from ActionInfo.Create and stored under ActionInfo.
        /// </summary>
        public ActionInfo GetActionInfo()
        {
            var node = (ActionInfo)base.GetProperty("ActionInfo", typeof(ActionInfo));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ActionInfo.Create();
                this.SetProperty("ActionInfo", node);
            }
            return node;
        }

        public Style Style
        {
            get
            {
                return (Style)base.GetProperty("Style", typeof(Style));
            }
            set
            {
                this.SetProperty("Style", value);
            }
        }

        /// <summary>
        /// Get-or-create for the point's own Style, a separate child from the series Style.
        /// </summary>
        public Style GetStyle()
        {
            var node = (Style)base.GetProperty("Style", typeof(Style));
            if (node != null)
                return node;

            if (node == null)
            {
                node = Style.Create();
                this.SetProperty("Style", node);
            }
            return node;
        }

        public ChartMarker ChartMarker
        {
            get
            {
                return (ChartMarker)base.GetProperty("ChartMarker", typeof(ChartMarker));
            }
            set
            {
                this.SetProperty("ChartMarker", value);
            }
        }

        /// <summary>
        /// Same sequence for ChartMarker on this point.
        /// </summary>
        public ChartMarker GetChartMarker()
        {
            var node = (ChartMarker)base.GetProperty("ChartMarker", typeof(ChartMarker));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartMarker.Create();
                this.SetProperty("ChartMarker", node);
            }
            return node;
        }

        public string DataElementName
        {
            get
            {
                return (string)base.GetProperty("DataElementName", typeof(string));
            }
            set
            {
                this.SetProperty("DataElementName", value);
            }
        }

        public ChartDataPoint.DataElementOutputEnum DataElementOutput
        {
            get
            {
                // Unboxes GetProperty's result, so it must be a boxed DataElementOutputEnum or a
                // boxed int.
                return (ChartDataPoint.DataElementOutputEnum)base.GetProperty("DataElementOutput", typeof(ChartDataPoint.DataElementOutputEnum));
            }
            set
            {
                this.SetProperty("DataElementOutput", value);
            }
        }

        public ChartItemInLegend ChartItemInLegend
        {
            get
            {
                return (ChartItemInLegend)base.GetProperty("ChartItemInLegend", typeof(ChartItemInLegend));
            }
            set
            {
                this.SetProperty("ChartItemInLegend", value);
            }
        }

        /// <summary>
        /// Get-or-create for this point's legend entry.
        /// </summary>
        public ChartItemInLegend GetChartItemInLegend()
        {
            var node = (ChartItemInLegend)base.GetProperty("ChartItemInLegend", typeof(ChartItemInLegend));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartItemInLegend.Create();
                this.SetProperty("ChartItemInLegend", node);
            }
            return node;
        }

        public CustomProperties CustomProperties
        {
            get
            {
                return (CustomProperties)base.GetProperty("CustomProperties", typeof(CustomProperties));
            }
            set
            {
                this.SetProperty("CustomProperties", value);
            }
        }

        /// <summary>
        /// Get-or-create for the point's CustomProperties.
        /// </summary>
        public CustomProperties GetCustomProperties()
        {
            var node = (CustomProperties)base.GetProperty("CustomProperties", typeof(CustomProperties));
            if (node != null)
                return node;

            if (node == null)
            {
                node = CustomProperties.Create();
                this.SetProperty("CustomProperties", node);
            }
            return node;
        }
    }

    /// <summary>
    /// Holds a point's numbers as nine float properties, each read and written under its own name.
    /// The class does not tie them to the series Type or Subtype; all nine are stored alike.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartDataPointValues : ReportBase
    {
        public ChartDataPointValues(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartDataPointValues(XElement x)
        {
            return (ChartDataPointValues)ReportFactory.Create(x, typeof(ChartDataPointValues));
        }

        public static implicit operator XElement(ChartDataPointValues x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartDataPointValues";

        public float X
        {
            get
            {
                // Unboxing cast, so GetProperty must return a boxed float. A null result throws
                // NullReferenceException rather than reading as 0.
                return (float)base.GetProperty("X", typeof(float));
            }
            set
            {
                this.SetProperty("X", value);
            }
        }

        public float Y
        {
            get
            {
                // Same rule as X: a boxed 2.5f reads back as 2.5, but a boxed double 2.5 throws
                // InvalidCastException instead of being converted.
                return (float)base.GetProperty("Y", typeof(float));
            }
            set
            {
                this.SetProperty("Y", value);
            }
        }

        public float Size
        {
            get
            {
                // Stored and read like X, under the name Size.
                return (float)base.GetProperty("Size", typeof(float));
            }
            set
            {
                this.SetProperty("Size", value);
            }
        }

        public float High
        {
            get
            {
                // High and Low are independent values, and nothing here keeps High at or above
                // Low.
                return (float)base.GetProperty("High", typeof(float));
            }
            set
            {
                this.SetProperty("High", value);
            }
        }

        public float Low
        {
            get
            {
                // Unboxed like the other values; null throws.
                return (float)base.GetProperty("Low", typeof(float));
            }
            set
            {
                this.SetProperty("Low", value);
            }
        }

        public float Start
        {
            get
            {
                // Start and End are two more independent floats under their own names, with no
                // ordering enforced between them.
                return (float)base.GetProperty("Start", typeof(float));
            }
            set
            {
                this.SetProperty("Start", value);
            }
        }

        public float End
        {
            get
            {
                return (float)base.GetProperty("End", typeof(float));
            }
            set
            {
                this.SetProperty("End", value);
            }
        }

        public float Mean
        {
            get
            {
                // Mean and Median are stored as given; this class computes neither from the other
                // values.
                return (float)base.GetProperty("Mean", typeof(float));
            }
            set
            {
                this.SetProperty("Mean", value);
            }
        }

        public float Median
        {
            get
            {
                return (float)base.GetProperty("Median", typeof(float));
            }
            set
            {
                this.SetProperty("Median", value);
            }
        }
    }

    /// <summary>
    /// Mirrors part of ChartDataPoint: style, marker, label, axis label, tooltip, action and custom
    /// properties, but no values, data element settings or legend entry. It is reached through
    /// ChartEmptyPoints on ChartSeries.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartEmptyPoints : ReportBase
    {
        public ChartEmptyPoints(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartEmptyPoints(XElement x)
        {
            return (ChartEmptyPoints)ReportFactory.Create(x, typeof(ChartEmptyPoints));
        }

        public static implicit operator XElement(ChartEmptyPoints x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartEmptyPoints";

        public Style Style
        {
            get
            {
                return (Style)base.GetProperty("Style", typeof(Style));
            }
            set
            {
                this.SetProperty("Style", value);
            }
        }

        /// <summary>
        /// Get-or-create for this object's own Style, separate from the series Style.
        /// </summary>
        public Style GetStyle()
        {
            var node = (Style)base.GetProperty("Style", typeof(Style));
            if (node != null)
                return node;

            if (node == null)
            {
                node = Style.Create();
                this.SetProperty("Style", node);
            }
            return node;
        }

        public ChartMarker ChartMarker
        {
            get
            {
                return (ChartMarker)base.GetProperty("ChartMarker", typeof(ChartMarker));
            }
            set
            {
                this.SetProperty("ChartMarker", value);
            }
        }

        /// <summary>
        /// Same sequence for ChartMarker.
        /// </summary>
        public ChartMarker GetChartMarker()
        {
            var node = (ChartMarker)base.GetProperty("ChartMarker", typeof(ChartMarker));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartMarker.Create();
                this.SetProperty("ChartMarker", node);
            }
            return node;
        }

        public ChartDataLabel ChartDataLabel
        {
            get
            {
                return (ChartDataLabel)base.GetProperty("ChartDataLabel", typeof(ChartDataLabel));
            }
            set
            {
                this.SetProperty("ChartDataLabel", value);
            }
        }

        /// <summary>
        /// Same sequence for ChartDataLabel.
        /// </summary>
        public ChartDataLabel GetChartDataLabel()
        {
            var node = (ChartDataLabel)base.GetProperty("ChartDataLabel", typeof(ChartDataLabel));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartDataLabel.Create();
                this.SetProperty("ChartDataLabel", node);
            }
            return node;
        }

        public object AxisLabel
        {
            get
            {
                // As on ChartDataPoint, typed object and returned without a cast.
                return base.GetProperty("AxisLabel", typeof(object));
            }
            set
            {
                this.SetProperty("AxisLabel", value);
            }
        }

        public string ToolTip
        {
            get
            {
                return (string)base.GetProperty("ToolTip", typeof(string));
            }
            set
            {
                this.SetProperty("ToolTip", value);
            }
        }

        public ActionInfo ActionInfo
        {
            get
            {
                return (ActionInfo)base.GetProperty("ActionInfo", typeof(ActionInfo));
            }
            set
            {
                this.SetProperty("ActionInfo", value);
            }
        }

        /// <summary>
        /// Get-or-create for ActionInfo.
        /// </summary>
        public ActionInfo GetActionInfo()
        {
            var node = (ActionInfo)base.GetProperty("ActionInfo", typeof(ActionInfo));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ActionInfo.Create();
                this.SetProperty("ActionInfo", node);
            }
            return node;
        }

        public CustomProperties CustomProperties
        {
            get
            {
                return (CustomProperties)base.GetProperty("CustomProperties", typeof(CustomProperties));
            }
            set
            {
                this.SetProperty("CustomProperties", value);
            }
        }

        /// <summary>
        /// Get-or-create for CustomProperties, the last child this class exposes.
        /// </summary>
        public CustomProperties GetCustomProperties()
        {
            var node = (CustomProperties)base.GetProperty("CustomProperties", typeof(CustomProperties));
            if (node != null)
                return node;

            if (node == null)
            {
                node = CustomProperties.Create();
                this.SetProperty("CustomProperties", node);
            }
            return node;
        }
    }

    /// <summary>
    /// Legend entry with text, tooltip, action and a Hidden flag, reached through ChartItemInLegend
    /// on ChartSeries and ChartDataPoint.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartItemInLegend : ReportBase
    {
        public ChartItemInLegend(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartItemInLegend(XElement x)
        {
            return (ChartItemInLegend)ReportFactory.Create(x, typeof(ChartItemInLegend));
        }

        public static implicit operator XElement(ChartItemInLegend x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartItemInLegend";

        public string LegendText
        {
            get
            {
                // String by name; null passes through the cast, so LegendText can read as null.
                return (string)base.GetProperty("LegendText", typeof(string));
            }
            set
            {
                this.SetProperty("LegendText", value);
            }
        }

        public string ToolTip
        {
            get
            {
                return (string)base.GetProperty("ToolTip", typeof(string));
            }
            set
            {
                this.SetProperty("ToolTip", value);
            }
        }

        public ActionInfo ActionInfo
        {
            get
            {
                return (ActionInfo)base.GetProperty("ActionInfo", typeof(ActionInfo));
            }
            set
            {
                this.SetProperty("ActionInfo", value);
            }
        }

        /// <summary>
        /// Get-or-create for the legend entry's ActionInfo.
        /// </summary>
        public ActionInfo GetActionInfo()
        {
            var node = (ActionInfo)base.GetProperty("ActionInfo", typeof(ActionInfo));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ActionInfo.Create();
                this.SetProperty("ActionInfo", node);
            }
            return node;
        }

        public bool Hidden
        {
            get
            {
                // Same unboxing rule as ChartSeries.Hidden, but stored on this legend entry; code
                // in this file does not link the two flags.
                return (bool)base.GetProperty("Hidden", typeof(bool));
            }
            set
            {
                this.SetProperty("Hidden", value);
            }
        }
    }

    /// <summary>
    /// Like ChartSeriesCollection, a ReportBase wrapper with a single child, here a
    /// ChartDerivedSeries under that name.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartDerivedSeriesCollection : ReportBase
    {
        public ChartDerivedSeriesCollection(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartDerivedSeriesCollection(XElement x)
        {
            return (ChartDerivedSeriesCollection)ReportFactory.Create(x, typeof(ChartDerivedSeriesCollection));
        }

        public static implicit operator XElement(ChartDerivedSeriesCollection x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartDerivedSeriesCollection";

        public ChartDerivedSeries ChartDerivedSeries
        {
            get
            {
                return (ChartDerivedSeries)base.GetProperty("ChartDerivedSeries", typeof(ChartDerivedSeries));
            }
            set
            {
                this.SetProperty("ChartDerivedSeries", value);
            }
        }

        /// <summary>
        /// Get-or-create for the ChartDerivedSeries child, using ChartDerivedSeries.Create and the
        /// implicit conversion.
        /// </summary>
        public ChartDerivedSeries GetChartDerivedSeries()
        {
            var node = (ChartDerivedSeries)base.GetProperty("ChartDerivedSeries", typeof(ChartDerivedSeries));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartDerivedSeries.Create();
                this.SetProperty("ChartDerivedSeries", node);
            }
            return node;
        }
    }

    /// <summary>
    /// A series derived from another. SourceChartSeriesName names the source, DerivedSeriesFormula
    /// selects the formula, ChartFormulaParameters holds its inputs, and a nested ChartSeries
    /// carries the full set of series settings. No calculation happens here; the class only stores
    /// these values.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartDerivedSeries : ReportBase
    {
        /// <summary>
        /// Explicit numbers from 0 to 14; DerivedSeriesFormula unboxes to this type.
        /// </summary>
        public enum DerivedSeriesFormulaEnum
        {
            BollingerBands = 0
            ,
            MovingAverage = 1
            ,
            ExponentialMovingAverage = 2
            ,
            TriangularMovingAverage = 3
            ,
            WeightedMovingAverage = 4
            ,
            MACD = 5
            ,
            DetrendedPriceOscillator = 6
            ,
            Envelopes = 7
            ,
            Performance = 8
            ,
            RateOfChange = 9
            ,
            RelativeStrengthIndex = 10
            ,
            StandardDeviation = 11
            ,
            TRIX = 12
            ,
            Mean = 13
            ,
            Median = 14
        }

        public ChartDerivedSeries(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartDerivedSeries(XElement x)
        {
            return (ChartDerivedSeries)ReportFactory.Create(x, typeof(ChartDerivedSeries));
        }

        public static implicit operator XElement(ChartDerivedSeries x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartDerivedSeries";

        public ChartSeries ChartSeries
        {
            get
            {
                return (ChartSeries)base.GetProperty("ChartSeries", typeof(ChartSeries));
            }
            set
            {
                this.SetProperty("ChartSeries", value);
            }
        }

        /// <summary>
        /// Same sequence as ChartSeriesCollection.GetChartSeries, but a ChartSeries created here is
        /// stored under this derived series and not in any collection.
        /// </summary>
        public ChartSeries GetChartSeries()
        {
            var node = (ChartSeries)base.GetProperty("ChartSeries", typeof(ChartSeries));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartSeries.Create();
                this.SetProperty("ChartSeries", node);
            }
            return node;
        }

        public string SourceChartSeriesName
        {
            get
            {
                // Only a name: nothing here resolves it to a series or checks that such a series
                // exists.
                return (string)base.GetProperty("SourceChartSeriesName", typeof(string));
            }
            set
            {
                this.SetProperty("SourceChartSeriesName", value);
            }
        }

        public ChartDerivedSeries.DerivedSeriesFormulaEnum DerivedSeriesFormula
        {
            get
            {
                // Unboxes GetProperty's result; a null throws rather than reading as
                // BollingerBands.
                return (ChartDerivedSeries.DerivedSeriesFormulaEnum)base.GetProperty("DerivedSeriesFormula", typeof(ChartDerivedSeries.DerivedSeriesFormulaEnum));
            }
            set
            {
                this.SetProperty("DerivedSeriesFormula", value);
            }
        }

        public ChartFormulaParameters ChartFormulaParameters
        {
            get
            {
                return (ChartFormulaParameters)base.GetProperty("ChartFormulaParameters", typeof(ChartFormulaParameters));
            }
            set
            {
                this.SetProperty("ChartFormulaParameters", value);
            }
        }

        /// <summary>
        /// Get-or-create for the parameter collection, which starts empty.
        /// </summary>
        public ChartFormulaParameters GetChartFormulaParameters()
        {
            var node = (ChartFormulaParameters)base.GetProperty("ChartFormulaParameters", typeof(ChartFormulaParameters));
            if (node != null)
                return node;

            if (node == null)
            {
                node = ChartFormulaParameters.Create();
                this.SetProperty("ChartFormulaParameters", node);
            }
            return node;
        }
    }

    /// <summary>
    /// Collection of ChartFormulaParameter items. Like ChartDataPoints, all item handling comes
    /// from ReportCollection, and this class adds only the conversions, Create and XmlName.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartFormulaParameters : ReportCollection<ChartFormulaParameter>
    {
        public ChartFormulaParameters(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartFormulaParameters(XElement x)
        {
            return (ChartFormulaParameters)ReportFactory.Create(x, typeof(ChartFormulaParameters));
        }

        public static implicit operator XElement(ChartFormulaParameters x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "ChartFormulaParameters";
    }
}
