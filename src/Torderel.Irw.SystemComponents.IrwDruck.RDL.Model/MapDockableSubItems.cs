/*
 * Wraps the RDL map decoration elements (color scale, titles, legends, meridian and parallel grid
 * lines, location and size) as typed objects over their XML elements. Each class reads and writes
 * its children by name through the GetProperty and SetProperty of its base. Each converts
 * implicitly to and from XElement, with the inbound direction going through ReportFactory with the
 * target type, and builds new empty elements through a static Create named by its XmlName. Nested
 * title and Style children also get GetX methods that create and attach an empty child when none
 * exists. MapColorScale, MapTitle and MapLegend share the MapDockableSubItem base, MapMeridians
 * and MapParallels inherit every grid-line setting from MapGridLines, and MapTitles and MapLegends
 * are typed collections.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// ExpandableObjectConverter makes a PropertyGrid show these settings as an expandable node
    /// under whatever property holds the object; every class in this file carries it.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapColorScale : MapDockableSubItem
    {
        public static readonly XName XmlName = nsRDL + "MapColorScale";
        /// <summary>
        /// Members keep declaration order as underlying values, so Alternate is 0, Top is 1 and
        /// Bottom is 2, and Alternate is the enum's default.
        /// </summary>
        public enum LabelPlacementEnum
        {
            Alternate, Top, Bottom
        }
        /// <summary>
        /// Auto is declared first, so it is the default value 0, and ShowBorderValue is 2.
        /// </summary>
        public enum LabelBehaviorEnum
        {
            Auto, ShowMiddleValue, ShowBorderValue
        }

        public MapColorScale(XElement ele)
            : base(ele)
        {
        }
        /// <summary>
        /// Wraps via ReportFactory; the cast throws InvalidCastException if the factory returns
        /// something other than a MapColorScale.
        /// </summary>
        public static implicit operator MapColorScale(XElement x)
        {
            return (MapColorScale)ReportFactory.Create(x, typeof(MapColorScale));
        }
        /// <summary>
        /// Returns the wrapped XEle itself, so changes through either view reach the same tree; a
        /// null argument throws NullReferenceException.
        /// </summary>
        public static implicit operator XElement(MapColorScale x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Hides the base Create; a call made through the MapDockableSubItem type gets the base
        /// method and its element instead.
        /// </summary>
        public new static XElement Create()
        {
            return new XElement(MapColorScale.XmlName);
        }

        public MapColorScaleTitle MapColorScaleTitle
        {
            get
            {
                return (MapColorScaleTitle)GetProperty("MapColorScaleTitle", typeof(MapColorScaleTitle));
            }
            set
            {
                SetProperty<MapColorScaleTitle>("MapColorScaleTitle", value);
            }
        }
        /// <summary>
        /// Get-or-create: an existing title is returned as is. Otherwise an empty
        /// MapColorScaleTitle element is made, wrapped through its implicit operator, attached with
        /// SetProperty and returned.
        /// </summary>
        public MapColorScaleTitle GetMapColorScaleTitle()
        {
            MapColorScaleTitle res = (MapColorScaleTitle)GetProperty("MapColorScaleTitle", typeof(MapColorScaleTitle));
            if (res != null)
            {
                return res;
            }
            // Always true here, since a non-null result has already returned.
            if (res == null)
            {
                res = (MapColorScaleTitle)MapColorScaleTitle.Create();
                // Attaching makes the new title part of this scale; without it, edits to the
                // returned object would reach only a parentless element.
                SetProperty<MapColorScaleTitle>("MapColorScaleTitle", res);
            }
            return res;
        }

        /// <summary>
        /// Sizes are read through GetPropertyRDLSize rather than a cast of GetProperty, as are
        /// TextShadowOffset and MinFontSize below.
        /// </summary>
        public RDLSize TickMarkLength
        {
            get { return GetPropertyRDLSize("TickMarkLength", typeof(RDLSize)); }
            set { SetProperty("TickMarkLength", value); }
        }
        /// <summary>
        /// Colors get no helper: the cast from GetProperty's object result succeeds only when it
        /// hands back an RDLColor.
        /// </summary>
        public RDLColor ColorBarBorderColor
        {
            get { return (RDLColor)GetProperty("ColorBarBorderColor", typeof(RDLColor)); }
            set { SetProperty("ColorBarBorderColor", value); }
        }
        /// <summary>
        /// Unboxing cast: GetProperty must return a boxed int here, because a null would throw
        /// NullReferenceException. The same holds for the bool, float and enum properties in this
        /// file.
        /// </summary>
        public int LabelInterval
        {
            get { return (int)GetProperty("LabelInterval", typeof(int)); }
            set { SetProperty<int>("LabelInterval", value); }
        }
        public string LabelFormat
        {
            get { return (string)GetProperty("LabelFormat", typeof(string)); }
            set { SetProperty("LabelFormat", value); }
        }
        /// <summary>
        /// The enum comes back by unboxing, so a boxed string from GetProperty would throw
        /// InvalidCastException.
        /// </summary>
        public LabelPlacementEnum LabelPlacement
        {
            get { return (LabelPlacementEnum)GetProperty("LabelPlacement", typeof(LabelPlacementEnum)); }
            set { SetProperty<LabelPlacementEnum>("LabelPlacement", value); }
        }
        public LabelBehaviorEnum LabelBehavior
        {
            get { return (LabelBehaviorEnum)GetProperty("LabelBehavior", typeof(LabelBehaviorEnum)); }
            set { SetProperty<LabelBehaviorEnum>("LabelBehavior", value); }
        }
        public bool HideEndLabels
        {
            get { return (bool)GetProperty("HideEndLabels", typeof(bool)); }
            set { SetProperty<bool>("HideEndLabels", value); }
        }
        public RDLColor RangeGapColor
        {
            get { return (RDLColor)GetProperty("RangeGapColor", typeof(RDLColor)); }
            set { SetProperty("RangeGapColor", value); }
        }
        public string NoDataText
        {
            get { return (string)GetProperty("NoDataText", typeof(string)); }
            set { SetProperty("NoDataText", value); }
        }
    }

    /// <summary>
    /// Title block of a color scale: caption text plus an optional Style child.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapColorScaleTitle : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "MapColorScaleTitle";

        public MapColorScaleTitle(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapColorScaleTitle(XElement x)
        {
            return (MapColorScaleTitle)ReportFactory.Create(x, typeof(MapColorScaleTitle));
        }
        public static implicit operator XElement(MapColorScaleTitle x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapColorScaleTitle.XmlName);
        }

        public string Caption
        {
            get { return (string)GetProperty("Caption", typeof(string)); }
            set { SetProperty("Caption", value); }
        }
        public Style Style
        {
            get
            {
                return (Style)GetProperty("Style", typeof(Style));
            }
            set
            {
                SetProperty<Style>("Style", value);
            }
        }
        /// <summary>
        /// Get-or-create for the Style child, with the same steps as GetMapColorScaleTitle; the new
        /// element's name is whatever Style.Create gives.
        /// </summary>
        public Style GetStyle()
        {
            Style res = (Style)GetProperty("Style", typeof(Style));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (Style)Style.Create();
                SetProperty<Style>("Style", res);
            }
            return res;
        }
    }

    /// <summary>
    /// Typed collection of MapTitle entries; it adds only the element name, creation and the
    /// conversions to ReportCollection.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapTitles : ReportCollection<MapTitle>
    {
        public static readonly XName XmlName = nsRDL + "MapTitles";

        public MapTitles(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapTitles(XElement x)
        {
            return (MapTitles)ReportFactory.Create(x, typeof(MapTitles));
        }
        public static implicit operator XElement(MapTitles x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapTitles.XmlName);
        }
    }

    /// <summary>
    /// A text title with rotation angle and text shadow offset, plus whatever it inherits from
    /// MapDockableSubItem.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapTitle : MapDockableSubItem
    {
        public static readonly XName XmlName = nsRDL + "MapTitle";

        public MapTitle(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapTitle(XElement x)
        {
            return (MapTitle)ReportFactory.Create(x, typeof(MapTitle));
        }
        public static implicit operator XElement(MapTitle x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapTitle.XmlName);
        }

        public string Text
        {
            get { return (string)GetProperty("Text", typeof(string)); }
            set { SetProperty("Text", value); }
        }
        /// <summary>
        /// Float read by unboxing; a boxed double would throw InvalidCastException, since unboxing
        /// needs the exact type.
        /// </summary>
        public float Angle
        {
            get { return (float)GetProperty("Angle", typeof(float)); }
            set { SetProperty<float>("Angle", value); }
        }
        /// <summary>
        /// Read through GetPropertyRDLSize, like the other sizes in this file.
        /// </summary>
        public RDLSize TextShadowOffset
        {
            get { return GetPropertyRDLSize("TextShadowOffset", typeof(RDLSize)); }
            set { SetProperty("TextShadowOffset", value); }
        }
    }

    /// <summary>
    /// Typed collection of MapLegend entries over ReportCollection.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapLegends : ReportCollection<MapLegend>
    {
        public static readonly XName XmlName = nsRDL + "MapLegends";

        public MapLegends(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapLegends(XElement x)
        {
            return (MapLegends)ReportFactory.Create(x, typeof(MapLegends));
        }
        public static implicit operator XElement(MapLegends x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapLegends.XmlName);
        }
    }

    /// <summary>
    /// Legend settings: layout, an optional title, and text-fitting and row options.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapLegend : MapDockableSubItem
    {
        public static readonly XName XmlName = nsRDL + "MapLegend";
        /// <summary>
        /// Declaration order gives AutoTable 0 through TallTable 4 as underlying values, so
        /// AutoTable is the default.
        /// </summary>
        public enum LayoutEnum
        {
            AutoTable, Column, Row, WideTable, TallTable
        }

        public MapLegend(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapLegend(XElement x)
        {
            return (MapLegend)ReportFactory.Create(x, typeof(MapLegend));
        }
        public static implicit operator XElement(MapLegend x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapLegend.XmlName);
        }

        public LayoutEnum Layout
        {
            get { return (LayoutEnum)GetProperty("Layout", typeof(LayoutEnum)); }
            set { SetProperty<LayoutEnum>("Layout", value); }
        }

        public MapLegendTitle MapLegendTitle
        {
            get
            {
                return (MapLegendTitle)GetProperty("MapLegendTitle", typeof(MapLegendTitle));
            }
            set
            {
                SetProperty<MapLegendTitle>("MapLegendTitle", value);
            }
        }
        /// <summary>
        /// Same get-or-create steps as MapColorScale.GetMapColorScaleTitle, here for the legend
        /// title.
        /// </summary>
        public MapLegendTitle GetMapLegendTitle()
        {
            MapLegendTitle res = (MapLegendTitle)GetProperty("MapLegendTitle", typeof(MapLegendTitle));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (MapLegendTitle)MapLegendTitle.Create();
                SetProperty<MapLegendTitle>("MapLegendTitle", res);
            }
            return res;
        }

        public bool AutoFitTextDisabled
        {
            get { return (bool)GetProperty("AutoFitTextDisabled", typeof(bool)); }
            set { SetProperty<bool>("AutoFitTextDisabled", value); }
        }
        /// <summary>
        /// Font size is stored as an RDLSize and read through GetPropertyRDLSize.
        /// </summary>
        public RDLSize MinFontSize
        {
            get { return GetPropertyRDLSize("MinFontSize", typeof(RDLSize)); }
            set { SetProperty("MinFontSize", value); }
        }
        public bool InterlacedRows
        {
            get { return (bool)GetProperty("InterlacedRows", typeof(bool)); }
            set { SetProperty<bool>("InterlacedRows", value); }
        }
        public RDLColor InterlacedRowsColor
        {
            get { return (RDLColor)GetProperty("InterlacedRowsColor", typeof(RDLColor)); }
            set { SetProperty("InterlacedRowsColor", value); }
        }
        public bool EquallySpacedItems
        {
            get { return (bool)GetProperty("EquallySpacedItems", typeof(bool)); }
            set { SetProperty<bool>("EquallySpacedItems", value); }
        }
        /// <summary>
        /// Nothing in this class checks the range; the setter passes the value straight to
        /// SetProperty.
        /// </summary>
        public int TextWrapThreshold
        {
            get { return (int)GetProperty("TextWrapThreshold", typeof(int)); }
            set { SetProperty<int>("TextWrapThreshold", value); }
        }
    }

    /// <summary>
    /// Title block of a legend: caption, separator kind and color, and a Style child.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapLegendTitle : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "MapLegendTitle";
        /// <summary>
        /// None is first, so it is the default value 0; GradientLine is 6 and ThickGradientLine is
        /// 7.
        /// </summary>
        public enum TitleSeparatorEnum
        {
            None, Line, ThickLine, DoubleLine, DashLine, DotLine, GradientLine, ThickGradientLine
        }

        public MapLegendTitle(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapLegendTitle(XElement x)
        {
            return (MapLegendTitle)ReportFactory.Create(x, typeof(MapLegendTitle));
        }
        public static implicit operator XElement(MapLegendTitle x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapLegendTitle.XmlName);
        }

        public string Caption
        {
            get { return (string)GetProperty("Caption", typeof(string)); }
            set { SetProperty("Caption", value); }
        }
        public TitleSeparatorEnum TitleSeparator
        {
            get { return (TitleSeparatorEnum)GetProperty("TitleSeparator", typeof(TitleSeparatorEnum)); }
            set { SetProperty<TitleSeparatorEnum>("TitleSeparator", value); }
        }
        public RDLColor TitleSeparatorColor
        {
            get { return (RDLColor)GetProperty("TitleSeparatorColor", typeof(RDLColor)); }
            set { SetProperty("TitleSeparatorColor", value); }
        }
        public Style Style
        {
            get
            {
                return (Style)GetProperty("Style", typeof(Style));
            }
            set
            {
                SetProperty<Style>("Style", value);
            }
        }
        /// <summary>
        /// Get-or-create for Style, with the same steps as MapColorScaleTitle.GetStyle.
        /// </summary>
        public Style GetStyle()
        {
            Style res = (Style)GetProperty("Style", typeof(Style));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (Style)Style.Create();
                SetProperty<Style>("Style", res);
            }
            return res;
        }
    }

    /// <summary>
    /// Grid-line settings shared by meridians and parallels; the base class also has an element
    /// name of its own.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapGridLines : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "MapGridLines";
        /// <summary>
        /// Near is 0 and Far is 4, with OneQuarter, Center and ThreeQuarters between them in
        /// declaration order.
        /// </summary>
        public enum LabelPositionEnum
        {
            Near, OneQuarter, Center, ThreeQuarters, Far
        }

        public MapGridLines(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapGridLines(XElement x)
        {
            return (MapGridLines)ReportFactory.Create(x, typeof(MapGridLines));
        }
        public static implicit operator XElement(MapGridLines x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapGridLines.XmlName);
        }

        public bool Hidden
        {
            get { return (bool)GetProperty("Hidden", typeof(bool)); }
            set { SetProperty<bool>("Hidden", value); }
        }
        public Style Style
        {
            get
            {
                return (Style)GetProperty("Style", typeof(Style));
            }
            set
            {
                SetProperty<Style>("Style", value);
            }
        }
        /// <summary>
        /// Creates and attaches an empty Style when missing; on a MapMeridians or MapParallels
        /// object, the Style goes under that object's own element.
        /// </summary>
        public Style GetStyle()
        {
            Style res = (Style)GetProperty("Style", typeof(Style));
            if (res != null)
            {
                return res;
            }
            if (res == null)
            {
                res = (Style)Style.Create();
                SetProperty<Style>("Style", res);
            }
            return res;
        }
        /// <summary>
        /// Float spacing value read by unboxing; this class does no check against zero or negative
        /// values.
        /// </summary>
        public float Interval
        {
            get { return (float)GetProperty("Interval", typeof(float)); }
            set { SetProperty<float>("Interval", value); }
        }
        public bool ShowLabels
        {
            get { return (bool)GetProperty("ShowLabels", typeof(bool)); }
            set { SetProperty<bool>("ShowLabels", value); }
        }
        public LabelPositionEnum LabelPosition
        {
            get { return (LabelPositionEnum)GetProperty("LabelPosition", typeof(LabelPositionEnum)); }
            set { SetProperty<LabelPositionEnum>("LabelPosition", value); }
        }
    }

    /// <summary>
    /// Inherits every grid-line property from MapGridLines. Only XmlName and Create differ, so new
    /// meridians get the MapMeridians element name.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapMeridians : MapGridLines
    {
        public static readonly XName XmlName = nsRDL + "MapMeridians";

        public MapMeridians(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapMeridians(XElement x)
        {
            return (MapMeridians)ReportFactory.Create(x, typeof(MapMeridians));
        }
        public static implicit operator XElement(MapMeridians x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Hides MapGridLines.Create; calling it through the base type makes a MapGridLines element
        /// instead.
        /// </summary>
        public new static XElement Create()
        {
            return new XElement(MapMeridians.XmlName);
        }
    }

    /// <summary>
    /// Parallel counterpart of MapMeridians, with the same inherited settings and its own element
    /// name.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapParallels : MapGridLines
    {
        public static readonly XName XmlName = nsRDL + "MapParallels";

        public MapParallels(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapParallels(XElement x)
        {
            return (MapParallels)ReportFactory.Create(x, typeof(MapParallels));
        }
        public static implicit operator XElement(MapParallels x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapParallels.XmlName);
        }
    }

    /// <summary>
    /// Position of a map sub-item, given as Left and Top floats plus the unit they are in.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapLocation : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "MapLocation";
        /// <summary>
        /// A separate type from MapSize.UnitEnum even though the members are the same. Both give
        /// Percentage 0 and Pica 5, but converting between them needs an explicit cast.
        /// </summary>
        public enum UnitEnum
        {
            Percentage, Inch, Point, Centimeter, Millimeter, Pica
        }

        public MapLocation(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapLocation(XElement x)
        {
            return (MapLocation)ReportFactory.Create(x, typeof(MapLocation));
        }
        public static implicit operator XElement(MapLocation x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapLocation.XmlName);
        }

        /// <summary>
        /// Left and Top carry no unit of their own, so they are only meaningful together with Unit.
        /// </summary>
        public float Left
        {
            get { return (float)GetProperty("Left", typeof(float)); }
            set { SetProperty<float>("Left", value); }
        }
        public float Top
        {
            get { return (float)GetProperty("Top", typeof(float)); }
            set { SetProperty<float>("Top", value); }
        }
        public UnitEnum Unit
        {
            get { return (UnitEnum)GetProperty("Unit", typeof(UnitEnum)); }
            set { SetProperty<UnitEnum>("Unit", value); }
        }
    }

    /// <summary>
    /// Extent of a map sub-item, given as Width and Height in the chosen Unit.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapSize : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "MapSize";
        /// <summary>
        /// Its own nested enum, not shared with MapLocation.UnitEnum.
        /// </summary>
        public enum UnitEnum
        {
            Percentage, Inch, Point, Centimeter, Millimeter, Pica
        }

        public MapSize(XElement ele)
            : base(ele)
        {
        }
        public static implicit operator MapSize(XElement x)
        {
            return (MapSize)ReportFactory.Create(x, typeof(MapSize));
        }
        public static implicit operator XElement(MapSize x)
        {
            return x.XEle;
        }

        public new static XElement Create()
        {
            return new XElement(MapSize.XmlName);
        }

        public float Width
        {
            get { return (float)GetProperty("Width", typeof(float)); }
            set { SetProperty<float>("Width", value); }
        }
        public float Height
        {
            get { return (float)GetProperty("Height", typeof(float)); }
            set { SetProperty<float>("Height", value); }
        }
        /// <summary>
        /// A single Unit applies to both Width and Height.
        /// </summary>
        public UnitEnum Unit
        {
            get { return (UnitEnum)GetProperty("Unit", typeof(UnitEnum)); }
            set { SetProperty<UnitEnum>("Unit", value); }
        }
    }
}
