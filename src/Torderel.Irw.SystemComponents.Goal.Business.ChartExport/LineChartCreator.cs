/*
 * Builds a line chart from the chart description and worksheet data as a ChartCreator variant.
 * PreInitializeChart sets the line chart type. PostInitializeChart resizes the plot, puts category
 * points on the tick marks and optionally adds a data table. It then gives each series markers in
 * its own line color and finally applies line weights from the description. COM objects fetched in
 * PostInitializeChart are registered with a ComObjectReleaser and freed when its using block ends.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

using Excel = Microsoft.Office.Interop.Excel;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
    /// <summary>
    /// Represents the necessary methods to create a Excel line chart
    /// </summary>
    internal class LineChartCreator : ChartCreator
    {
        internal LineChartCreator(Excel._Worksheet worksheet, XmlDocument chartDescription, DataTableAccess dataTableAccess,
                                  ComObjectReleaser globalComObjectReleaser)
            : base(worksheet, chartDescription, dataTableAccess, globalComObjectReleaser)
        { }

        protected override bool UseColorPerDataPoint
        {
            get { return false; }
        }


        protected override bool ShowSeriesName
        {
            get { return true; }
        }


        protected override bool HasFilling
        {
            get { return false; }
        }


        /// <summary>
        /// Line charts always get a legend, whatever the description says.
        /// </summary>
        protected override bool HasLegend
        {
            get { return true; }
        }


        protected override void PreInitializeChart()
        {
            ((Excel._Chart)this.Chart).ChartType = Excel.XlChartType.xlLine;
        }


        protected override void PostInitializeChart()
        {
            using (ComObjectReleaser chartComObjectReleaser = new ComObjectReleaser())
            {
                Excel.PlotArea plotArea = ((Excel._Chart)this.Chart).PlotArea;
                chartComObjectReleaser.Add(plotArea);

                // Same plot area adjustment as the column chart: 30 points less height, 20 points
                // lower, and the chart object 1.5 times as wide.
                plotArea.Height -= 30;
                plotArea.Top += 20;
                this.ChartObject.Width *= 1.5;

                Excel.Axis xAxis = (Excel.Axis)((Excel._Chart)Chart).Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
                chartComObjectReleaser.Add(xAxis);
                // False puts points on the category tick marks instead of between them, so the
                // lines reach the plot's left edge.
                xAxis.AxisBetweenCategories = false;

                XmlElement lineChartAppearanceElement = (XmlElement)ChartDescription.SelectSingleNode("//LineChartAppearance");

                // ShowValueTable is parsed as an invariant boolean. Text other than "true" or
                // "false" throws a FormatException.
                bool showValueTable = Convert.ToBoolean(Utility.GetValueOfElement(lineChartAppearanceElement, "ShowValueTable"), CultureInfo.InvariantCulture);
                if (showValueTable)
                {
                    ((Excel._Chart)Chart).HasDataTable = true;
                    Excel.DataTable dataTable = ((Excel._Chart)Chart).DataTable;
                    chartComObjectReleaser.Add(dataTable);

                    Excel.Border dataTableBorder = dataTable.Border;
                    chartComObjectReleaser.Add(dataTableBorder);

                    Excel.Interior plotAreaInterior = plotArea.Interior;
                    chartComObjectReleaser.Add(plotAreaInterior);

                    // The table border takes the plot area's interior color, so it matches the
                    // background. Legend keys inside the table are turned off.
                    dataTableBorder.Color = plotAreaInterior.Color;
                    dataTable.AutoScaleFont = false;
                    dataTable.ShowLegendKey = false;
                }

                Excel.SeriesCollection seriesCollection = (Excel.SeriesCollection)((Excel._Chart)this.Chart).SeriesCollection(Type.Missing);
                chartComObjectReleaser.Add(seriesCollection);

                for (int seriesIndex = 0; seriesIndex < seriesCollection.Count; seriesIndex++)
                {
                    Excel.Series series = seriesCollection.Item(seriesIndex + 1);
                    chartComObjectReleaser.Add(series);

                    Excel.Border seriesBorder = series.Border;
                    chartComObjectReleaser.Add(seriesBorder);

                    series.MarkerStyle = Excel.XlMarkerStyle.xlMarkerStyleAutomatic;
                    
                    // Marker fill and outline both copy the series border color, so each marker
                    // matches its line.
                    series.MarkerBackgroundColor = Convert.ToInt32(seriesBorder.Color, CultureInfo.InvariantCulture);
                    series.MarkerForegroundColor = Convert.ToInt32(seriesBorder.Color, CultureInfo.InvariantCulture);
                }

                // ApplyLineWeight
                Utility.ApplyLineWeight(this.ChartDescription, seriesCollection);
            }
        }
    }
}
