/*
 * Turns LINQ to XML elements of a report definition into typed model objects. Callers pass an
 * element, and optionally the type they expect, to one of the Create overloads, and both go
 * through CreateIntern. CreateIntern deals with a null element, with the value types RDLSize and
 * RDLColor, and with elements already linked to a wrapper; otherwise it asks CreateB to pick a
 * class by the element's local name and falls back to a generic ReportBase. A ReportAnnotation
 * attached to an element works as the per-element cache: an element that carries one is returned
 * as the object stored in it, and no new wrapper is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
       internal class ReportFactory
    {
        /// <summary>
        /// Annotation kept on an XElement. Save holds the model object that CreateIntern returns
        /// for that element, and Tags holds any extra values under string keys.
        /// </summary>
        internal class ReportAnnotation : IDisposable
        {
            public ReportBase Save { get; set; }
            public IDictionary<string, object> Tags { get { return m_Tags; } }

            /// <summary>
            /// Drops the cached object first, then disposes every tag value that implements
            /// IDisposable, then empties the dictionary; values that are not disposable are just
            /// removed. An element that still carries this annotation afterwards makes CreateIntern
            /// return null, because Save is null.
            /// </summary>
            public void Dispose()
            {
                Save = null;
                m_Tags.Values.OfType<IDisposable>().ForAll(d => d.Dispose());
                m_Tags.Clear();
            }

            /// <summary>
            /// Created together with the annotation and never replaced. The Tags property exposes
            /// this same instance, so callers add and remove entries on it directly.
            /// </summary>
            readonly IDictionary<string, object> m_Tags = new Dictionary<string, object>();
        }

        /// <summary>
        /// Maps an element's local name to the model class of the same name and constructs that
        /// class around the element. The namespace plays no part, so a known name from any
        /// namespace is matched. Matching is ordinal and case-sensitive: "Textbox" gives a Textbox,
        /// while "TextBox" falls through to the default and returns null.
        /// </summary>
        private static object CreateB(XElement e)
        {
            // LocalName drops the namespace, so a namespaced Report element and a plain Report
            // element both reach the Report case.
            switch (e.Name.LocalName)
            {

		// Each case constructs the class whose name equals the element name and passes it the
		// element itself. A collection element and its item element have separate cases, so
		// ReportParameters and each ReportParameter inside it are wrapped separately when each is
		// passed in.
		case "Report": return new Report(e);
		case "ReportSections": return new ReportSections(e);
		case "ReportSection": return new ReportSection(e);
		case "Page": return new Page(e);
		case "ReportParameters": return new ReportParameters(e);
		case "ReportParameter": return new ReportParameter(e);
		case "ValidValues": return new ValidValues(e);
		case "DataSetReference": return new DataSetReference(e);
		case "ParameterValues": return new ParameterValues(e);
		case "ParameterValue": return new ParameterValue(e);
		case "DefaultValue": return new DefaultValue(e);
		case "Values": return new Values(e);
		case "DataSets": return new DataSets(e);
		case "DataSet": return new DataSet(e);
		case "SharedDataSet": return new SharedDataSet(e);
		case "Fields": return new Fields(e);
		case "Field": return new Field(e);
		case "Query": return new Query(e);
		case "DataSources": return new DataSources(e);
		case "DataSource": return new DataSource(e);
		case "ConnectionProperties": return new ConnectionProperties(e);
		case "QueryParameters": return new QueryParameters(e);
		case "QueryParameter": return new QueryParameter(e);
		case "CodeModules": return new CodeModules(e);
		case "Classes": return new Classes(e);
		case "Class": return new Class(e);
		// From here on the same one-to-one rule applies to layout elements, down to single text
		// runs. Each name appears only once in the switch, so the order of the cases has no effect
		// on the result.
		case "ReportElement": return new ReportElement(e);
		case "Body": return new Body(e);
		case "PageSection": return new PageSection(e);
		case "PageHeader": return new PageHeader(e);
		case "PageFooter": return new PageFooter(e);
		case "CustomProperties": return new CustomProperties(e);
		case "CustomProperty": return new CustomProperty(e);
		case "EmbeddedImages": return new EmbeddedImages(e);
		case "EmbeddedImage": return new EmbeddedImage(e);
		case "Filters": return new Filters(e);
		case "Filter": return new Filter(e);
		case "FilterValues": return new FilterValues(e);
		case "ReportItems": return new ReportItems(e);
		case "ReportItem": return new ReportItem(e);
		case "ActionInfo": return new ActionInfo(e);
		case "Actions": return new Actions(e);
		case "Action": return new Action(e);
		case "Drillthrough": return new Drillthrough(e);
		case "Visibility": return new Visibility(e);
		case "Line": return new Line(e);
		case "Rectangle": return new Rectangle(e);
		case "Textbox": return new Textbox(e);
		case "Paragraphs": return new Paragraphs(e);
		case "Paragraph": return new Paragraph(e);
		case "TextRuns": return new TextRuns(e);
		case "TextRun": return new TextRun(e);
		case "ToggleImage": return new ToggleImage(e);
		case "UserSort": return new UserSort(e);
		case "Image": return new Image(e);
		case "Subreport": return new Subreport(e);
		case "Parameters": return new Parameters(e);
		case "Parameter": return new Parameter(e);
		case "DataRegion": return new DataRegion(e);
		case "Group": return new Group(e);
		case "GroupExpressions": return new GroupExpressions(e);
		case "PageBreak": return new PageBreak(e);
		case "Variables": return new Variables(e);
		case "Variable": return new Variable(e);
		case "SortExpressions": return new SortExpressions(e);
		case "SortExpression": return new SortExpression(e);
		// ChartGridLines, ChartMajorGridLines and ChartMinorGridLines each have a case of their
		// own, so the three names produce three different types. The tick mark names follow the
		// same pattern.
		case "Chart": return new Chart(e);
		case "ChartAreas": return new ChartAreas(e);
		case "ChartArea": return new ChartArea(e);
		case "ChartElementPosition": return new ChartElementPosition(e);
		case "ChartInnerPlotPosition": return new ChartInnerPlotPosition(e);
		case "ChartAlignType": return new ChartAlignType(e);
		case "ChartBorderSkin": return new ChartBorderSkin(e);
		case "ChartHierarchy": return new ChartHierarchy(e);
		case "ChartSeriesHierarchy": return new ChartSeriesHierarchy(e);
		case "ChartCategoryHierarchy": return new ChartCategoryHierarchy(e);
		case "ChartMembers": return new ChartMembers(e);
		case "ChartMember": return new ChartMember(e);
		case "ChartTitles": return new ChartTitles(e);
		case "ChartTitle": return new ChartTitle(e);
		case "ChartNoDataMessage": return new ChartNoDataMessage(e);
		case "ChartLegends": return new ChartLegends(e);
		case "ChartLegend": return new ChartLegend(e);
		case "ChartLegendTitle": return new ChartLegendTitle(e);
		case "ChartCategoryAxes": return new ChartCategoryAxes(e);
		case "ChartValueAxes": return new ChartValueAxes(e);
		case "ChartAxis": return new ChartAxis(e);
		case "ChartAxisTitle": return new ChartAxisTitle(e);
		case "ChartAxisScaleBreak": return new ChartAxisScaleBreak(e);
		case "ChartStripLines": return new ChartStripLines(e);
		case "ChartStripLine": return new ChartStripLine(e);
		case "ChartData": return new ChartData(e);
		case "ChartSeriesCollection": return new ChartSeriesCollection(e);
		case "ChartSeries": return new ChartSeries(e);
		case "ChartDataPoints": return new ChartDataPoints(e);
		case "ChartDataPoint": return new ChartDataPoint(e);
		case "ChartDataPointValues": return new ChartDataPointValues(e);
		case "ChartEmptyPoints": return new ChartEmptyPoints(e);
		case "ChartItemInLegend": return new ChartItemInLegend(e);
		case "ChartDerivedSeriesCollection": return new ChartDerivedSeriesCollection(e);
		case "ChartDerivedSeries": return new ChartDerivedSeries(e);
		case "ChartFormulaParameters": return new ChartFormulaParameters(e);
		case "ChartFormulaParameter": return new ChartFormulaParameter(e);
		case "ChartDataLabel": return new ChartDataLabel(e);
		case "ChartSmartLabel": return new ChartSmartLabel(e);
		case "ChartNoMoveDirections": return new ChartNoMoveDirections(e);
		case "ChartMarker": return new ChartMarker(e);
		case "ChartThreeDProperties": return new ChartThreeDProperties(e);
		case "ChartGridLines": return new ChartGridLines(e);
		case "ChartMajorGridLines": return new ChartMajorGridLines(e);
		case "ChartMinorGridLines": return new ChartMinorGridLines(e);
		case "ChartTickMarks": return new ChartTickMarks(e);
		case "ChartMajorTickMarks": return new ChartMajorTickMarks(e);
		case "ChartMinorTickMarks": return new ChartMinorTickMarks(e);
		case "ChartCustomPaletteColors": return new ChartCustomPaletteColors(e);
		case "ChartCodeParameters": return new ChartCodeParameters(e);
		case "ChartCodeParameter": return new ChartCodeParameter(e);
		// GaugeScale and GaugePointer have cases next to LinearScale, RadialScale, LinearPointer
		// and RadialPointer. It is the element name that decides which of them is built, not the
		// element's parent.
		case "GaugePanel": return new GaugePanel(e);
		case "GaugeMember": return new GaugeMember(e);
		case "GaugeInputValue": return new GaugeInputValue(e);
		case "MaximumValue": return new MaximumValue(e);
		case "MinimumValue": return new MinimumValue(e);
		case "StartValue": return new StartValue(e);
		case "EndValue": return new EndValue(e);
		case "GaugePanelItem": return new GaugePanelItem(e);
		case "Gauge": return new Gauge(e);
		case "LinearGauges": return new LinearGauges(e);
		case "LinearGauge": return new LinearGauge(e);
		case "RadialGauges": return new RadialGauges(e);
		case "RadialGauge": return new RadialGauge(e);
		case "GaugeScales": return new GaugeScales(e);
		case "GaugeScale": return new GaugeScale(e);
		case "LinearScale": return new LinearScale(e);
		case "RadialScale": return new RadialScale(e);
		case "GaugePointers": return new GaugePointers(e);
		case "GaugePointer": return new GaugePointer(e);
		case "LinearPointer": return new LinearPointer(e);
		case "RadialPointer": return new RadialPointer(e);
		case "ScaleRanges": return new ScaleRanges(e);
		case "ScaleRange": return new ScaleRange(e);
		case "GaugeLabels": return new GaugeLabels(e);
		case "GaugeLabel": return new GaugeLabel(e);
		case "BaseGaugeImage": return new BaseGaugeImage(e);
		case "TopImage": return new TopImage(e);
		case "PointerImage": return new PointerImage(e);
		case "CapImage": return new CapImage(e);
		case "TickMarkImage": return new TickMarkImage(e);
		case "Thermometer": return new Thermometer(e);
		case "PointerCap": return new PointerCap(e);
		case "GaugeTickMarks": return new GaugeTickMarks(e);
		case "GaugeMajorTickMarks": return new GaugeMajorTickMarks(e);
		case "GaugeMinorTickMarks": return new GaugeMinorTickMarks(e);
		case "ScaleLabels": return new ScaleLabels(e);
		case "CustomLabels": return new CustomLabels(e);
		case "CustomLabel": return new CustomLabel(e);
		case "TickMarkStyle": return new TickMarkStyle(e);
		case "ScalePin": return new ScalePin(e);
		case "MaximumPin": return new MaximumPin(e);
		case "MinimumPin": return new MinimumPin(e);
		case "PinLabel": return new PinLabel(e);
		case "BackFrame": return new BackFrame(e);
		case "FrameBackground": return new FrameBackground(e);
		case "FrameImage": return new FrameImage(e);
		// The map layer, rule and template families follow the same rule: a MapPolygonLayer
		// element gives a MapPolygonLayer, never a MapLayer.
		case "Map": return new Map(e);
		case "MapBorderSkin": return new MapBorderSkin(e);
		case "MapLayers": return new MapLayers(e);
		case "MapLayer": return new MapLayer(e);
		case "MapTileLayer": return new MapTileLayer(e);
		case "MapTiles": return new MapTiles(e);
		case "MapTile": return new MapTile(e);
		case "MapVectorLayer": return new MapVectorLayer(e);
		case "MapPolygonLayer": return new MapPolygonLayer(e);
		case "MapPointLayer": return new MapPointLayer(e);
		case "MapLineLayer": return new MapLineLayer(e);
		case "MapSpatialData": return new MapSpatialData(e);
		case "MapShapefile": return new MapShapefile(e);
		case "MapSpatialDataSet": return new MapSpatialDataSet(e);
		case "MapSpatialDataRegion": return new MapSpatialDataRegion(e);
		case "MapSpatialElement": return new MapSpatialElement(e);
		case "MapPolygons": return new MapPolygons(e);
		case "MapPolygon": return new MapPolygon(e);
		case "MapPoints": return new MapPoints(e);
		case "MapPoint": return new MapPoint(e);
		case "MapLines": return new MapLines(e);
		case "MapLine": return new MapLine(e);
		case "MapFieldNames": return new MapFieldNames(e);
		case "MapFieldDefinitions": return new MapFieldDefinitions(e);
		case "MapFieldDefinition": return new MapFieldDefinition(e);
		case "MapFields": return new MapFields(e);
		case "MapField": return new MapField(e);
		case "MapDataRegions": return new MapDataRegions(e);
		case "MapDataRegion": return new MapDataRegion(e);
		case "MapMember": return new MapMember(e);
		case "MapBindingFieldPairs": return new MapBindingFieldPairs(e);
		case "MapBindingFieldPair": return new MapBindingFieldPair(e);
		case "MapSpatialElementTemplate": return new MapSpatialElementTemplate(e);
		case "MapPolygonTemplate": return new MapPolygonTemplate(e);
		case "MapPointTemplate": return new MapPointTemplate(e);
		case "MapCenterPointTemplate": return new MapCenterPointTemplate(e);
		case "MapMarkerTemplate": return new MapMarkerTemplate(e);
		case "MapLineTemplate": return new MapLineTemplate(e);
		case "MapAppearanceRule": return new MapAppearanceRule(e);
		case "MapBuckets": return new MapBuckets(e);
		case "MapBucket": return new MapBucket(e);
		case "MapColorRule": return new MapColorRule(e);
		case "MapColorRangeRule": return new MapColorRangeRule(e);
		case "MapColorPaletteRule": return new MapColorPaletteRule(e);
		case "MapCustomColorRule": return new MapCustomColorRule(e);
		case "MapCustomColors": return new MapCustomColors(e);
		case "MapSizeRule": return new MapSizeRule(e);
		case "MapMarkerRule": return new MapMarkerRule(e);
		case "MapMarkers": return new MapMarkers(e);
		case "MapMarker": return new MapMarker(e);
		case "MapMarkerImage": return new MapMarkerImage(e);
		case "MapPolygonRules": return new MapPolygonRules(e);
		case "MapPointRules": return new MapPointRules(e);
		case "MapCenterPointRules": return new MapCenterPointRules(e);
		case "MapLineRules": return new MapLineRules(e);
		case "MapSubItem": return new MapSubItem(e);
		case "MapDockableSubItem": return new MapDockableSubItem(e);
		case "MapViewport": return new MapViewport(e);
		case "MapLimits": return new MapLimits(e);
		case "MapView": return new MapView(e);
		case "MapCustomView": return new MapCustomView(e);
		case "MapElementView": return new MapElementView(e);
		case "MapDataBoundView": return new MapDataBoundView(e);
		case "MapDistanceScale": return new MapDistanceScale(e);
		case "MapColorScale": return new MapColorScale(e);
		case "MapColorScaleTitle": return new MapColorScaleTitle(e);
		case "MapTitles": return new MapTitles(e);
		case "MapTitle": return new MapTitle(e);
		case "MapLegends": return new MapLegends(e);
		case "MapLegend": return new MapLegend(e);
		case "MapLegendTitle": return new MapLegendTitle(e);
		case "MapGridLines": return new MapGridLines(e);
		case "MapMeridians": return new MapMeridians(e);
		case "MapParallels": return new MapParallels(e);
		case "MapLocation": return new MapLocation(e);
		case "MapSize": return new MapSize(e);
		case "CustomReportItem": return new CustomReportItem(e);
		case "AltReportItem": return new AltReportItem(e);
		case "CustomData": return new CustomData(e);
		case "DataHierarchy": return new DataHierarchy(e);
		case "DataColumnHierarchy": return new DataColumnHierarchy(e);
		case "DataRowHierarchy": return new DataRowHierarchy(e);
		case "DataMembers": return new DataMembers(e);
		case "DataMember": return new DataMember(e);
		case "DataRows": return new DataRows(e);
		case "DataRow": return new DataRow(e);
		case "DataCell": return new DataCell(e);
		case "DataValue": return new DataValue(e);
		// Every level from Tablix down to TablixCell and CellContents has its own case, so a cell
		// element passed on its own comes back as a TablixCell.
		case "Tablix": return new Tablix(e);
		case "TablixCorner": return new TablixCorner(e);
		case "TablixCornerRows": return new TablixCornerRows(e);
		case "TablixCornerRow": return new TablixCornerRow(e);
		case "TablixCornerCell": return new TablixCornerCell(e);
		case "TablixHierarchy": return new TablixHierarchy(e);
		case "TablixRowHierarchy": return new TablixRowHierarchy(e);
		case "TablixColumnHierarchy": return new TablixColumnHierarchy(e);
		case "TablixMembers": return new TablixMembers(e);
		case "TablixMember": return new TablixMember(e);
		case "TablixHeader": return new TablixHeader(e);
		case "CellContents": return new CellContents(e);
		case "TablixBody": return new TablixBody(e);
		case "TablixColumns": return new TablixColumns(e);
		case "TablixColumn": return new TablixColumn(e);
		case "TablixRows": return new TablixRows(e);
		case "TablixRow": return new TablixRow(e);
		case "TablixCells": return new TablixCells(e);
		case "TablixCell": return new TablixCell(e);
		// TopBorder, BottomBorder, LeftBorder and RightBorder get their own classes beside Border.
		case "Style": return new Style(e);
		case "Border": return new Border(e);
		case "TopBorder": return new TopBorder(e);
		case "BottomBorder": return new BottomBorder(e);
		case "LeftBorder": return new LeftBorder(e);
		case "RightBorder": return new RightBorder(e);
		case "BackgroundImage": return new BackgroundImage(e);
                // Any name without a case gives null here, and CreateIntern turns that null into a
                // plain ReportBase. A new model class is only produced once its element name has a
                // case above.
                default: return null;

            }
        }

		/// <summary>
		/// Untyped entry point: the element name alone decides the class. A size-valued element
		/// such as Width therefore becomes a plain ReportBase here, not an RDLSize.
		/// </summary>
		internal static object Create(XElement e)
        {
            return CreateIntern(e, null);
        }

		/// <summary>
		/// The checks run in a fixed order: null element, then the two value types, then the
		/// annotation cache, then the name switch. RDLSize and RDLColor are tested before the
		/// annotation lookup, so they are always built fresh from the element's text and never
		/// cached. For any other t the parameter is not looked at, so the class of the result comes
		/// from the element name, and a caller casting to t must allow for that.
		/// </summary>
		private static object CreateIntern(XElement e, Type t)
        {
            object ret = null;
            // A missing element passes through as null, so callers can hand over the result of
            // XElement.Element, which is null when no such child exists, without checking it
            // first.
            if (e == null)
            {
                return null;
            }
            if (t == typeof(RDLSize))
            {
                // e.Value is the element's text content. For example, a Width element containing
                // 2.5cm passes "2.5cm" to the RDLSize constructor.
                return new RDLSize(e.Value);
            }
            if (t == typeof(RDLColor))
            {
                // Works the same way for colours: a Color element containing Black passes "Black".
                return new RDLColor(e.Value);
            }
            // Annotation<T> returns the first annotation of that type on this element, or null
            // when none has been added.
            var annotation = e.Annotation<ReportAnnotation>();
            if (annotation != null)
            {
                // The stored object is returned as it is; the name switch is never consulted for
                // an annotated element.
                return annotation.Save;
            }

            // CreateB gives null for unknown names. Building a ReportBase in that case means a
            // non-null element only yields null here through the annotation path.
            ret = CreateB(e);
            if (ret == null)
            {
                return new ReportBase(e);
            }
            return ret;
        }


		/// <summary>
		/// Typed entry point. t only matters when it is RDLSize or RDLColor, as in
		/// Create(widthElement, typeof(RDLSize)).
		/// </summary>
		internal static object Create(XElement e, Type t)
        {
            return CreateIntern(e, t);
        }
    }

}
