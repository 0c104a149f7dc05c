using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// ************************************************************************* 
    /// <summary>
    /// Page break to signal repeaters and tables to complete the current page 
    /// and begin the next page at that point.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PageBreak : ReportBase
    {
        public enum BreakLocationEnum
        {
            Start,
            End,
            /// <summary>
            /// Must stay distinct from Start and End: the page name is applied only for this
            /// location, so folding it into either loses the name.
            /// </summary>
            StartAndEnd,        // Not reduntant - PageName works only at StartAndEnd
            Between
        }

        /// <summary>
        /// Initializes a new instance of PageBreak
        /// </summary>
        /// <param name="ele"></param>
        public PageBreak(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Conversions go through ReportFactory.Create rather than the constructor, so every
        /// wrapper type follows this same pattern; a new model class needs both operators and its
        /// own XmlName to work with GetProperty and SetProperty.
        /// </summary>
        public static implicit operator PageBreak(XElement x)
        {
            return (PageBreak)ReportFactory.Create(x, typeof(PageBreak));
        }
        /// <summary>
        /// Returns the wrapped element itself, so changes made through the XElement show up in this
        /// wrapper and in the document.
        /// </summary>
        public static implicit operator XElement(PageBreak x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            // The element starts empty; children such as BreakLocation are added only when a
            // property is set.
            return new XElement(PageBreak.XmlName);
        }

        public BreakLocationEnum BreakLocation
        {
            // The value is parsed from the child element's text by name, so the enum member names
            // must match the XML values exactly; renaming a member breaks reading existing
            // reports.
            get { return (BreakLocationEnum)GetProperty("BreakLocation", typeof(BreakLocationEnum)); }
            set { SetProperty("BreakLocation", value); }
        }

        public bool Disabled
        {
            get { return (bool)GetProperty("Disabled", typeof(bool)); }
            set { SetProperty("Disabled", value); }
        }

        public bool ResetPageNumber
        {
            get { return (bool)GetProperty("ResetPageNumber", typeof(bool)); }
            set { SetProperty("ResetPageNumber", value); }
        }

        /// <summary>
        /// Hides the base XmlName with "new"; code that reaches this class through a ReportBase
        /// reference sees the base name, so look it up on the concrete type.
        /// </summary>
        public static new readonly XName XmlName = nsRDL + "PageBreak";
    } // end of class PageBreak 


    /// ************************************************************************* 
    /// <summary>
    /// An element that represents variables collection in the report.
    /// Variables elements are evaluated first when the report is processed 
    /// so they are available for use throughout the report. 
    /// </summary> 
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Variables : ReportCollection<Variable>
    {
        /// <summary>
        /// Initializes a new instance of Variables
        /// </summary>
        /// <param name="ele"></param>
        public Variables(XElement ele)
            : base(ele)
        { }

        public static implicit operator Variables(XElement x)
        {
            return (Variables)ReportFactory.Create(x, typeof(Variables));
        }
        public static implicit operator XElement(Variables x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            // Produces an empty collection element; Variable entries are added as children
            // afterwards.
            return new XElement(Variables.XmlName);
        }

        public static new readonly XName XmlName = nsRDL + "Variables";
    } // end of class Variables


    /// ************************************************************************* 
    /// <summary>
    /// An element that represents variable in the report.
    /// </summary> 
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Variable : ReportBase
    {
        public Variable(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Variable(XElement x)
        {
            return (Variable)ReportFactory.Create(x, typeof(Variable));
        }
        public static implicit operator XElement(Variable x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(Variable.XmlName);
        }

        /// <summary>
        /// Stored as text; an expression or a literal is kept as written and is not evaluated here.
        /// </summary>
        public string Value
        {
            get { return (string)GetProperty("Value", typeof(string)); }
            set { SetProperty("Value", value); }
        }

        public bool Writable
        {
            get { return (bool)GetProperty("Writable", typeof(bool)); }
            set { SetProperty("Writable", value); }
        }

        /// <summary>
        /// Name is read and written through methods rather than a property; the value is handled as
        /// a plain string.
        /// </summary>
        public string GetName()
        {
            return base.GetProperty("Name");
        }

        public void SetName(string name)
        {
            base.SetProperty("Name", name);
        }

        public static new readonly XName XmlName = nsRDL + "Variable";

    } // end of class Variable


    /// <summary>
    /// Collection of SortExpression entries; their order in the element is the order in which keys
    /// are applied.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SortExpressions : ReportCollection<SortExpression>
    {
        public SortExpressions(XElement ele)
            : base(ele)
        { }

        public static implicit operator SortExpressions(XElement x)
        {
            return (SortExpressions)ReportFactory.Create(x, typeof(SortExpressions));
        }
        public static implicit operator XElement(SortExpressions x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(SortExpressions.XmlName);
        }

        public static new readonly XName XmlName = nsRDL + "SortExpressions";
    } // end of class SortExpressions


    /// ************************************************************************* 
    /// <summary>
    /// SortExpressionm contains data information for sorting the lists and groups.
    /// </summary> 
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SortExpression : ReportBase
    {
        /// <summary>
        /// Member names are written to the XML as they stand, so their spelling has to match the
        /// values the report format accepts.
        /// </summary>
        public enum DirectionEnum
        {
            Ascending,
            Descending,
        }

        public SortExpression(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator SortExpression(XElement x)
        {
            return (SortExpression)ReportFactory.Create(x, typeof(SortExpression));
        }
        public static implicit operator XElement(SortExpression x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(SortExpression.XmlName);
        }

        /// <summary>
        /// Typed as object so that an expression string or a constant can be stored; GetProperty is
        /// asked for typeof(object) and does no conversion to a narrower type.
        /// </summary>
        public object Value
        {
            get { return GetProperty("Value", typeof(object)); }
            set { SetProperty("Value", value); }
        }

        public DirectionEnum Direction
        {
            get { return (DirectionEnum)GetProperty("Direction", typeof(DirectionEnum)); }
            set { SetProperty("Direction", value); }
        }

        public static new readonly XName XmlName = nsRDL + "SortExpression";
    } // end of class SortExpression 


    /// ************************************************************************* 
    /// <summary>
    /// The top-most chart element that represents a chart report item definition.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Chart : DataRegion
    {
        /// <summary>
        /// Custom depends on ChartCustomPaletteColors being filled in; the other members are named
        /// palettes and ignore that collection.
        /// </summary>
        public enum PaletteEnum
        {
            Default,
            EarthTones,
            Excel,
            GrayScale,
            Light,
            Pastel,
            SemiTransparent,
            Berry,
            Chocolate,
            Fire,
            SeaGreen,
            BrightPastel,
            Custom,
        } // end of enum PaletteEnum 

        /// <summary>
        /// Default is a real value that is written to the XML, separate from None, so it must not
        /// be treated as a missing setting.
        /// </summary>
        public enum PaletteHatchBehaviorEnum
        {
            Default,
            None,
            Always,
        } // end of enum PaletteHatchBehaviorEnum 

        /// <summary>
        /// Chart derives from DataRegion, so data-region properties are inherited and not repeated
        /// here.
        /// </summary>
        public Chart(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Chart(XElement x)
        {
            return (Chart)ReportFactory.Create(x, typeof(Chart));
        }
        public static implicit operator XElement(Chart x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(Chart.XmlName);
        }

        /// <summary>
        /// The hierarchy of chart series objects.
        /// </summary>
        public ChartSeriesHierarchy ChartSeriesHierarchy
        {
            get { return (ChartSeriesHierarchy)GetProperty("ChartSeriesHierarchy", typeof(ChartSeriesHierarchy)); }
            set { SetProperty("ChartSeriesHierarchy", value); }
        }
        public ChartSeriesHierarchy GetChartSeriesHierarchy()
        {
            // The Get* methods differ from the property getter: when the child element is absent
            // they create an empty one, attach it through SetProperty and return it, so callers
            // can fill it in place. Calling one therefore changes the XML even if nothing is then
            // set on the result.
            ChartSeriesHierarchy ele = (ChartSeriesHierarchy)GetProperty("ChartSeriesHierarchy", typeof(ChartSeriesHierarchy));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                // Create returns an XElement; the cast goes through the implicit operator, which
                // wraps it via ReportFactory.Create before it is stored as the child.
                ele = (ChartSeriesHierarchy)ChartSeriesHierarchy.Create();
                SetProperty("ChartSeriesHierarchy", ele);
            }
            return ele;
        }

        /// <summary>
        /// The hierarchy of chart category objects.
        /// </summary>
        public ChartCategoryHierarchy ChartCategoryHierarchy
        {
            get { return (ChartCategoryHierarchy)GetProperty("ChartCategoryHierarchy", typeof(ChartCategoryHierarchy)); }
            set { SetProperty("ChartCategoryHierarchy", value); }
        }
        public ChartCategoryHierarchy GetChartCategoryHierarchy()
        {
            ChartCategoryHierarchy ele = (ChartCategoryHierarchy)GetProperty("ChartCategoryHierarchy", typeof(ChartCategoryHierarchy));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartCategoryHierarchy)ChartCategoryHierarchy.Create();
                SetProperty("ChartCategoryHierarchy", ele);
            }
            return ele;
        }

        /// <summary>
        /// Contains the data for the chart: datasets, titles and so on.
        /// </summary>
        public ChartData ChartData
        {
            get { return (ChartData)GetProperty("ChartData", typeof(ChartData)); }
            set { SetProperty("ChartData", value); }
        }
        public ChartData GetChartData()
        {
            ChartData ele = (ChartData)GetProperty("ChartData", typeof(ChartData));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartData)ChartData.Create();
                SetProperty("ChartData", ele);
            }
            return ele;
        }

        /// <summary>
        /// Stores information about all chart areas.
        /// </summary>
        public ChartAreas ChartAreas
        {
            get { return (ChartAreas)GetProperty("ChartAreas", typeof(ChartAreas)); }
            set { SetProperty("ChartAreas", value); }
        }
        public ChartAreas GetChartAreas()
        {
            ChartAreas ele = (ChartAreas)GetProperty("ChartAreas", typeof(ChartAreas));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartAreas)ChartAreas.Create();
                SetProperty("ChartAreas", ele);
            }
            return ele;
        }

        /// <summary>
        /// Stores information about all chart legends.
        /// </summary>
        public ChartLegends ChartLegends
        {
            get { return (ChartLegends)GetProperty("ChartLegends", typeof(ChartLegends)); }
            set { SetProperty("ChartLegends", value); }
        }
        public ChartLegends GetChartLegends()
        {
            ChartLegends ele = (ChartLegends)GetProperty("ChartLegends", typeof(ChartLegends));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartLegends)ChartLegends.Create();
                SetProperty("ChartLegends", ele);
            }
            return ele;
        }

        /// <summary>
        /// Stores information about all chart titles.
        /// </summary>
        public ChartTitles ChartTitles
        {
            get { return (ChartTitles)GetProperty("ChartTitles", typeof(ChartTitles)); }
            set { SetProperty("ChartTitles", value); }
        }
        public ChartTitles GetChartTitles()
        {
            ChartTitles ele = (ChartTitles)GetProperty("ChartTitles", typeof(ChartTitles));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartTitles)ChartTitles.Create();
                SetProperty("ChartTitles", ele);
            }
            return ele;
        }

        /// <summary>
        /// Defines the required color palette to be used.
        /// </summary>
        public PaletteEnum Palette
        {
            // An enum getter on a child that is absent relies on GetProperty's default handling;
            // Get* creation does not apply to value-typed properties.
            get { return (PaletteEnum)GetProperty("Palette", typeof(PaletteEnum)); }
            set { SetProperty("Palette", value); }
        }

        /// <summary>
        /// Collection of user-defined colors in case the "Custom" option is selected in the "Palette" property.
        /// </summary>
        public ChartCustomPaletteColors ChartCustomPaletteColors
        {
            // Only used when Palette is Custom, as the summary above says.
            get { return (ChartCustomPaletteColors)GetProperty("ChartCustomPaletteColors", typeof(ChartCustomPaletteColors)); }
            set { SetProperty("ChartCustomPaletteColors", value); }
        }
        public ChartCustomPaletteColors GetChartCustomPaletteColors()
        {
            ChartCustomPaletteColors ele = (ChartCustomPaletteColors)GetProperty("ChartCustomPaletteColors", typeof(ChartCustomPaletteColors));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartCustomPaletteColors)ChartCustomPaletteColors.Create();
                SetProperty("ChartCustomPaletteColors", ele);
            }
            return ele;
        }

        /// <summary>
        /// Specifies if series markers will use hatching to disambiguate intersecting markers as back markers are drawn while overlapping front markers.
        /// </summary>
        public PaletteHatchBehaviorEnum PaletteHatchBehavior
        {
            get { return (PaletteHatchBehaviorEnum)GetProperty("PaletteHatchBehavior", typeof(PaletteHatchBehaviorEnum)); }
            set { SetProperty("PaletteHatchBehavior", value); }
        }

        /// <summary>
        /// An expression that determines the image height when the image is autosized.
        /// </summary>
        public RDLSize DynamicHeight
        {
            // Read with GetPropertyRDLSize, not the generic GetProperty, because the text holds a
            // size with units that needs its own parsing.
            get { return GetPropertyRDLSize("DynamicHeight", typeof(RDLSize)); }
            set { SetProperty("DynamicHeight", value); }
        }

        /// <summary>
        /// An expression that determines the image width when the image is autosized.
        /// </summary>
        public RDLSize DynamicWidth
        {
            get { return GetPropertyRDLSize("DynamicWidth", typeof(RDLSize)); }
            set { SetProperty("DynamicWidth", value); }
        }

        /// <summary>
        /// Contains information about the border skin appearance.
        /// </summary>
        public ChartBorderSkin ChartBorderSkin
        {
            get { return (ChartBorderSkin)GetProperty("ChartBorderSkin", typeof(ChartBorderSkin)); }
            set { SetProperty("ChartBorderSkin", value); }
        }
        public ChartBorderSkin GetChartBorderSkin()
        {
            ChartBorderSkin ele = (ChartBorderSkin)GetProperty("ChartBorderSkin", typeof(ChartBorderSkin));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartBorderSkin)ChartBorderSkin.Create();
                SetProperty("ChartBorderSkin", ele);
            }
            return ele;
        }

        /// <summary>
        /// Defines the chart appearance when no data is available for display.
        /// Contains expressions defining the title and subtitle of the chart.
        /// </summary>
        public ChartNoDataMessage ChartNoDataMessage
        {
            get { return (ChartNoDataMessage)GetProperty("ChartNoDataMessage", typeof(ChartNoDataMessage)); }
            set { SetProperty("ChartNoDataMessage", value); }
        }
        public ChartNoDataMessage GetChartNoDataMessage()
        {
            ChartNoDataMessage ele = (ChartNoDataMessage)GetProperty("ChartNoDataMessage", typeof(ChartNoDataMessage));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartNoDataMessage)ChartNoDataMessage.Create();
                SetProperty("ChartNoDataMessage", ele);
            }
            return ele;
        }

        /// <summary>
        /// Both the series and category hierarchies use ChartHierarchy's members; only the element
        /// name tells them apart.
        /// </summary>
        public static new readonly XName XmlName = nsRDL + "Chart";
    } // end of class Chart


    /// ************************************************************************* 
    /// <summary>
    /// Stores information about all chart areas.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartAreas : ReportCollection<ChartArea>
    {
        /// <summary>
        /// Initializes a new instance of ChartAreas
        /// </summary>
        /// <param name="ele"></param>
        public ChartAreas(XElement ele)
            : base(ele)
        { }

        public static implicit operator ChartAreas(XElement x)
        {
            return (ChartAreas)ReportFactory.Create(x, typeof(ChartAreas));
        }
        public static implicit operator XElement(ChartAreas x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(ChartAreas.XmlName);
        }

        public static new readonly XName XmlName = nsRDL + "ChartAreas";

    } // end of class ChartAreas


    /// ************************************************************************* 
    /// <summary>
    /// Element that represents a chart area. Holds configuration for the plotting window of the chart.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartArea : ReportBase
    {
        /// <summary>
        /// The directions along which this area is aligned with the area named in
        /// AlignWithChartArea; All covers both.
        /// </summary>
        public enum AlignOrientationEnum
        {
            None,
            Vertical,
            Horizontal,
            All,
        }

        /// <summary>
        /// Initializes a new instance of ChartArea
        /// </summary>
        /// <param name="ele"></param>
        public ChartArea(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartArea(XElement x)
        {
            return (ChartArea)ReportFactory.Create(x, typeof(ChartArea));
        }
        public static implicit operator XElement(ChartArea x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(ChartArea.XmlName);
        }

        /// <summary>
        /// Stored as the text of a boolean child element, so the XML must hold a value the bool
        /// parse accepts.
        /// </summary>
        public bool Hidden
        {
            get { return (bool)GetProperty("Hidden", typeof(bool)); }
            set { SetProperty("Hidden", value); }
        }

        /// <summary>
        /// Stores information about all category axes.
        /// </summary>
        public ChartCategoryAxes ChartCategoryAxes
        {
            get { return (ChartCategoryAxes)GetProperty("ChartCategoryAxes", typeof(ChartCategoryAxes)); }
            set { SetProperty("ChartCategoryAxes", value); }
        }
        public ChartCategoryAxes GetChartCategoryAxes()
        {
            ChartCategoryAxes ele = (ChartCategoryAxes)GetProperty("ChartCategoryAxes", typeof(ChartCategoryAxes));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartCategoryAxes)ChartCategoryAxes.Create();
                SetProperty("ChartCategoryAxes", ele);
            }
            return ele;
        }

        /// <summary>
        /// Stores information about all value axes.
        /// </summary>
        public ChartValueAxes ChartValueAxes
        {
            get { return (ChartValueAxes)GetProperty("ChartValueAxes", typeof(ChartValueAxes)); }
            set { SetProperty("ChartValueAxes", value); }
        }
        public ChartValueAxes GetChartValueAxes()
        {
            ChartValueAxes ele = (ChartValueAxes)GetProperty("ChartValueAxes", typeof(ChartValueAxes));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartValueAxes)ChartValueAxes.Create();
                SetProperty("ChartValueAxes", ele);
            }
            return ele;
        }

        /// <summary>
        /// Stores information about chart 3D properties.
        /// </summary>
        public ChartThreeDProperties ChartThreeDProperties
        {
            get { return (ChartThreeDProperties)GetProperty("ChartThreeDProperties", typeof(ChartThreeDProperties)); }
            set { SetProperty("ChartThreeDProperties", value); }
        }
        public ChartThreeDProperties GetChartThreeDProperties()
        {
            ChartThreeDProperties ele = (ChartThreeDProperties)GetProperty("ChartThreeDProperties", typeof(ChartThreeDProperties));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartThreeDProperties)ChartThreeDProperties.Create();
                SetProperty("ChartThreeDProperties", ele);
            }
            return ele;
        }

        /// <summary>
        /// Contains a set of style attributes
        /// </summary>
        public Style Style
        {
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set { SetProperty("Style", value); }
        }
        public Style GetStyle()
        {
            Style ele = (Style)GetProperty("Style", typeof(Style));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (Style)Style.Create();
                SetProperty("Style", ele);
            }
            return ele;
        }

        /// <summary>
        /// Gives the fine control on the chart area position. 
        /// Allows to set visible portion of chart area inside the entire scrollable area.
        /// </summary>
        public AlignOrientationEnum AlignOrientation
        {
            get { return (AlignOrientationEnum)GetProperty("AlignOrientation", typeof(AlignOrientationEnum)); }
            set { SetProperty("AlignOrientation", value); }
        }

        /// <summary>
        /// Specifies positive integer number that represents a type of position alignment between multiple chart areas. 
        /// The number should be treated as collection of 1-bit flags, where each bit corresponds to certain alignment value.
        /// </summary>
        public ChartAlignType ChartAlignType
        {
            // Despite the summary, this is read and written as a child element with four boolean
            // members, not as an integer bit field.
            get { return (ChartAlignType)GetProperty("ChartAlignType", typeof(ChartAlignType)); }
            set { SetProperty("ChartAlignType", value); }
        }
        public ChartAlignType GetChartAlignType()
        {
            ChartAlignType ele = (ChartAlignType)GetProperty("ChartAlignType", typeof(ChartAlignType));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartAlignType)ChartAlignType.Create();
                SetProperty("ChartAlignType", ele);
            }
            return ele;
        }

        /// <summary>
        /// References a name of another chart area with those this chart area should be positionally aligned to.
        /// If this chart area exist in all chart areas collection, but specified chart area wasn't specified, 
        /// it is aligned to neighboring chart area. If AlignWithChartArea references non-existed chart area, the element is ignored.
        /// </summary>
        public string AlignWithChartArea
        {
            // Holds the name of another area in the same collection as plain text; no check that
            // such an area exists is done here.
            get { return (string)GetProperty("AlignWithChartArea", typeof(string)); }
            set { SetProperty("AlignWithChartArea", value); }
        }

        /// <summary>
        /// Gives the fine control on the single chart area position Within the image. 
        /// Allows to set visible portion of chart area inside the entire scrollable area.
        /// </summary>
        public ChartElementPosition ChartElementPosition
        {
            // The inner plot position is a subclass with the same four members but its own element
            // name, so the two cannot be swapped for each other.
            get { return (ChartElementPosition)GetProperty("ChartElementPosition", typeof(ChartElementPosition)); }
            set { SetProperty("ChartElementPosition", value); }
        }
        public ChartElementPosition GetChartElementPosition()
        {
            ChartElementPosition ele = (ChartElementPosition)GetProperty("ChartElementPosition", typeof(ChartElementPosition));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartElementPosition)ChartElementPosition.Create();
                SetProperty("ChartElementPosition", ele);
            }
            return ele;
        }

        /// <summary>
        /// Gives the fine control on the single chart area’s inner plot position within the chart area. 
        /// Allows to set visible portion of the drawing area inside the entire chart area.
        /// </summary>
        public ChartInnerPlotPosition ChartInnerPlotPosition
        {
            get { return (ChartInnerPlotPosition)GetProperty("ChartInnerPlotPosition", typeof(ChartInnerPlotPosition)); }
            set { SetProperty("ChartInnerPlotPosition", value); }
        }
        public ChartInnerPlotPosition GetChartInnerPlotPosition()
        {
            ChartInnerPlotPosition ele = (ChartInnerPlotPosition)GetProperty("ChartInnerPlotPosition", typeof(ChartInnerPlotPosition));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartInnerPlotPosition)ChartInnerPlotPosition.Create();
                SetProperty("ChartInnerPlotPosition", ele);
            }
            return ele;
        }

        /// <summary>
        /// Specifies if chart area should use the same size for axes labels font. 
        /// Element is ignored if axes labels fonts specified at a single axis.
        /// </summary>
        public bool EquallySizedAxesFont
        {
            get { return (bool)GetProperty("EquallySizedAxesFont", typeof(bool)); }
            set { SetProperty("EquallySizedAxesFont", value); }
        }

        public static new readonly XName XmlName = nsRDL + "ChartArea";
    } // end of class ChartArea


    /// ************************************************************************* 
    /// <summary>
    /// Gives the fine control on the single chart area position Within the image.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartElementPosition : ReportBase
    {
        /// <summary>
        /// Initializes a new instance of ChartElementPosition
        /// </summary>
        /// <param name="ele"></param>
        public ChartElementPosition(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartElementPosition(XElement x)
        {
            return (ChartElementPosition)ReportFactory.Create(x, typeof(ChartElementPosition));
        }
        public static implicit operator XElement(ChartElementPosition x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            // Top, Left, Height and Width stay absent until they are set; the getters then fall
            // back on GetProperty's handling of a missing float child.
            return new XElement(ChartElementPosition.XmlName);
        }

        /// <summary>
        /// Top position of the element.
        /// </summary>
        public float Top
        {
            // Stored as a float; Top and Left give the element's origin, Height and Width its
            // extent.
            get { return (float)GetProperty("Top", typeof(float)); }
            set { SetProperty("Top", value); }
        }

        /// <summary>
        /// Left position of the element.
        /// </summary>
        public float Left
        {
            get { return (float)GetProperty("Left", typeof(float)); }
            set { SetProperty("Left", value); }
        }

        /// <summary>
        /// Height of the element.
        /// </summary>
        public float Height
        {
            get { return (float)GetProperty("Height", typeof(float)); }
            set { SetProperty("Height", value); }
        }

        /// <summary>
        /// Width of the element.
        /// </summary>
        public float Width
        {
            get { return (float)GetProperty("Width", typeof(float)); }
            set { SetProperty("Width", value); }
        }

        public static new readonly XName XmlName = nsRDL + "ChartElementPosition";
    } // end of class ChartElementPosition


    /// ************************************************************************* 
    /// <summary>
    /// Gives the fine control on the single chart area’s inner plot position within the chart area.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartInnerPlotPosition : ChartElementPosition
    {
        /// <summary>
        /// Initializes a new instance of ChartInnerPlotPosition
        /// </summary>
        /// <param name="ele"></param>
        public ChartInnerPlotPosition(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartInnerPlotPosition(XElement x)
        {
            return (ChartInnerPlotPosition)ReportFactory.Create(x, typeof(ChartInnerPlotPosition));
        }
        public static implicit operator XElement(ChartInnerPlotPosition x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            // ChartInnerPlotPosition.XmlName is used here, not the base name; using the base name
            // would make this element read back as a ChartElementPosition.
            return new XElement(ChartInnerPlotPosition.XmlName);
        }

        public static new readonly XName XmlName = nsRDL + "ChartInnerPlotPosition";

    } // end of class ChartInnerPlotPosition


    /// ************************************************************************* 
    /// <summary>
    /// Defines what information should be aligned between multiple chart areas.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartAlignType : ReportBase
    {
        /// <summary>
        /// Initializes a new instance of ChartAlignType
        /// </summary>
        /// <param name="ele"></param>
        public ChartAlignType(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartAlignType(XElement x)
        {
            return (ChartAlignType)ReportFactory.Create(x, typeof(ChartAlignType));
        }
        public static implicit operator XElement(ChartAlignType x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(ChartAlignType.XmlName);
        }

        /// <summary>
        /// Specifies if axes end positions should be aligned too, in addition to Position/InnerPlotPosition alignment.
        /// Example: Imagine a situation where 4 chart areas displayed in 2 columns with 2 rows.
        /// The areas have different labels size at left and/or bottom of the chart. 
        /// If only Position and InnerPlotPosition is aligned the inner plot area view of 4 chart areas 
        /// will be aligned to top bottom edges, but their bottom and the left axes will not be: 
        /// - In left column chart areas bottom axis and chart area bottom will be closer than in right column chart areas;
        /// - In left column chart areas left axis and chart area left will be closer than on top left chart area.
        /// If AxesView is aligned then all axes are aligned and the picture looks nicely balanced.
        /// </summary>
        public bool AxesView
        {
            // Only adds to Position and InnerPlotPosition alignment: with 2 x 2 areas whose axis
            // labels differ in size, those two alone align the plot edges but leave the axes
            // offset, and this flag brings the axes into line too.
            get { return (bool)GetProperty("AxesView", typeof(bool)); }
            set { SetProperty("AxesView", value); }
        }

        /// <summary>
        /// Specifies if performed cursor zoom / (scroll inside a scaled view) gesture by user on one chart area 
        /// should be synchronized with another chart area scaled view.
        /// </summary>
        public bool Cursor
        {
            get { return (bool)GetProperty("Cursor", typeof(bool)); }
            set { SetProperty("Cursor", value); }
        }

        /// <summary>
        /// Specifies whether the chart areas should be aligned based on their position set by user 
        /// (see ChartElementPosition).
        /// </summary>
        public bool Position
        {
            // Each flag is its own child element, so any combination of the four can be set at
            // once.
            get { return (bool)GetProperty("Position", typeof(bool)); }
            set { SetProperty("Position", value); }
        }

        /// <summary>
        /// Specifies whether the chart areas should be aligned based on their inner plot positions position 
        /// set by user (see ChartInnerPlotPosition).
        /// </summary>
        public bool InnerPlotPosition
        {
            get { return (bool)GetProperty("InnerPlotPosition", typeof(bool)); }
            set { SetProperty("InnerPlotPosition", value); }
        }

        public static new readonly XName XmlName = nsRDL + "ChartAlignType";

    } // end of class ChartAlignType


    /// ************************************************************************* 
    /// <summary>
    /// Contains information about the border skin appearance.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartBorderSkin : ReportBase
    {
        /// <summary>
        /// The names are written to the XML as they stand; the numbered Frame members are separate
        /// values, not a series to be worked out.
        /// </summary>
        public enum ChartBorderSkinTypeEnum
        {
            None,
            Emboss,
            Raised,
            Sunken,
            FrameThin1,
            FrameThin2,
            FrameThin3,
            FrameThin4,
            FrameThin5,
            FrameThin6,
            FrameTitle1,
            FrameTitle2,
            FrameTitle3,
            FrameTitle4,
            FrameTitle5,
            FrameTitle6,
            FrameTitle7,
            FrameTitle8,
        }

        /// <summary>
        /// Initializes a new instance of ChartBorderSkin
        /// </summary>
        /// <param name="ele"></param>
        public ChartBorderSkin(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ChartBorderSkin(XElement x)
        {
            return (ChartBorderSkin)ReportFactory.Create(x, typeof(ChartBorderSkin));
        }
        public static implicit operator XElement(ChartBorderSkin x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(ChartBorderSkin.XmlName);
        }

        public ChartBorderSkinTypeEnum ChartBorderSkinType
        {
            get { return (ChartBorderSkinTypeEnum)GetProperty("ChartBorderSkinType", typeof(ChartBorderSkinTypeEnum)); }
            set { SetProperty("ChartBorderSkinType", value); }
        }

        /// <summary>
        /// Contains a set of style attributes
        /// </summary>
        public Style Style
        {
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set { SetProperty("Style", value); }
        }
        public Style GetStyle()
        {
            Style ele = (Style)GetProperty("Style", typeof(Style));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (Style)Style.Create();
                SetProperty("Style", ele);
            }
            return ele;
        }

        public static new readonly XName XmlName = nsRDL + "ChartBorderSkin";
    } // end of class ChartBorderSkin



    /// ************************************************************************* 
    /// <summary>
    /// Base element for several hierarchies of element that represents chart data points.
    /// </summary>
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartHierarchy : ReportBase
    {
        /// <summary>
        /// Initializes a new instance of ChartHierarchy
        /// </summary>
        /// <param name="ele"></param>
        public ChartHierarchy(XElement ele)
            : base(ele)
        { }

        public static implicit operator ChartHierarchy(XElement x)
        {
            return (ChartHierarchy)ReportFactory.Create(x, typeof(ChartHierarchy));
        }
        public static implicit operator XElement(ChartHierarchy x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(ChartHierarchy.XmlName);
        }

        /// <summary>
        /// Array of ChartMember each of which is the same level of a hierarchy tree.
        /// </summary>
        public ChartMembers ChartMembers
        {
            // Each ChartMember in the list sits on the same level of the tree; deeper levels hang
            // under the members themselves.
            get { return (ChartMembers)GetProperty("ChartMembers", typeof(ChartMembers)); }
            set { SetProperty("ChartMembers", value); }
        }
        public ChartMembers GetChartMembers()
        {
            ChartMembers ele = (ChartMembers)GetProperty("ChartMembers", typeof(ChartMembers));
            if (ele != null)
                return ele;
            if (ele == null)
            {
                ele = (ChartMembers)ChartMembers.Create();
                SetProperty("ChartMembers", ele);
            }
            return ele;
        }

        public static new readonly XName XmlName = nsRDL + "ChartHierarchy";
    } // end of class ChartHierarchy


    /// ************************************************************************* 
    /// <summary>
    /// Hierarchy of chart series. Each static series is represented as additional level of hierarchy while each dynamic series stands on the same level.
    /// </summary> 
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartSeriesHierarchy : ChartHierarchy
    {
        /// <summary>
        /// Static series add a level to the tree, while dynamic series sit on one level; this
        /// shapes how ChartMembers must be nested.
        /// </summary>
        public ChartSeriesHierarchy(XElement ele)
            : base(ele)
        { }

        public static implicit operator ChartSeriesHierarchy(XElement x)
        {
            return (ChartSeriesHierarchy)ReportFactory.Create(x, typeof(ChartSeriesHierarchy));
        }
        public static implicit operator XElement(ChartSeriesHierarchy x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(ChartSeriesHierarchy.XmlName);
        }

        public static new readonly XName XmlName = nsRDL + "ChartSeriesHierarchy";
    } // end of class ChartSeriesHierarchy


    /// ************************************************************************* 
    /// <summary>
    /// Category hierarchy. Hierarchies of both dynamic and static categories stand on the same level.
    /// </summary> 
    /// ************************************************************************* 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartCategoryHierarchy : ChartHierarchy
    {
        /// <summary>
        /// Unlike the series hierarchy, static and dynamic categories share a level, so the two
        /// trees are nested differently.
        /// </summary>
        public ChartCategoryHierarchy(XElement ele)
            : base(ele)
        { }

        public static implicit operator ChartCategoryHierarchy(XElement x)
        {
            return (ChartCategoryHierarchy)ReportFactory.Create(x, typeof(ChartCategoryHierarchy));
        }
        public static implicit operator XElement(ChartCategoryHierarchy x)
        {
            return x.XEle;
        }
        // Create
        public static new XElement Create()
        {
            return new XElement(ChartCategoryHierarchy.XmlName);
        }

        public static new readonly XName XmlName = nsRDL + "ChartCategoryHierarchy";
    } // end of class ChartCategoryHierarchy

} // end of namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
