/*
 * Draws each series of the data table as a step line. It writes helper cells that repeat every
 * value at the next X position and plots those helper ranges instead of the table. For each value
 * row, CreateChartSeriesObjects fills an X helper row and a Y helper row a fixed offset below and
 * adds one series. The first series stays a line chart on a time-scaled category axis; the rest
 * become XY scatter lines. PostInitializeChart resizes the plot area and chart object, puts points
 * on the tick marks and applies line weights. It optionally adds markers on the real data points
 * and vertical gridlines, each switched by the StepLineChartAppearance element.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

using Excel = Microsoft.Office.Interop.Excel;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
    #region LinesChartCreator

    /// <summary>
    /// Creator IRW Lines Chart
    /// </summary>
    internal class StepLineChartCreator : ChartCreator
    {
        #region override base methods

        internal StepLineChartCreator(Excel._Worksheet worksheet,
                                      XmlDocument chartDescription,
                                      DataTableAccess dataTableAccess,
                                      ComObjectReleaser globalComObjectReleaser)
            : base(worksheet, chartDescription, dataTableAccess, globalComObjectReleaser)
        {
        }

        /// <summary>
        /// These overrides tell the base creator: no fill, a legend, one color per series rather
        /// than per point, and series names shown.
        /// </summary>
        protected override bool HasFilling
        {
            get { return false; }
        }

        protected override bool HasLegend
        {
            get { return true; }
        }

        protected override bool UseColorPerDataPoint
        {
            get { return false; }
        }

        protected override bool ShowSeriesName
        {
            get { return true; }
        }

        protected override void PreInitializeChart()
        {
            Chart.ChartType = Excel.XlChartType.xlLine;
        }

        protected override void PostInitializeChart()
        {
            using (var synchronisationContext = new ComObjectReleaser())
            {
                var plotArea = this.Chart.PlotArea;
                synchronisationContext.Add(plotArea);
                // The plot area loses 30 points of height and moves 20 points down, and the chart
                // object becomes 1.5 times as wide.
                plotArea.Height -= 30;
                plotArea.Top += 20;

                ChartObject.Width *= 1.5;

                var axis = (Excel.Axis)Chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
                synchronisationContext.Add(axis);
                // Setting AxisBetweenCategories to false places points on the tick marks rather
                // than between them.
                axis.AxisBetweenCategories = false;
                var tickLabels = axis.TickLabels;
                synchronisationContext.Add(tickLabels);
                var tickLabelFont = tickLabels.Font;
                synchronisationContext.Add(tickLabelFont);
                tickLabelFont.Bold = false;

                XmlElement lineChartAppearanceElement;
                lineChartAppearanceElement = (XmlElement)ChartDescription.SelectSingleNode("//StepLineChartAppearance");

                var seriesCollection = (Excel.SeriesCollection)Chart.SeriesCollection(Type.Missing);
                synchronisationContext.Add(seriesCollection);

                // Line width
                Utility.ApplyLineWeight(ChartDescription, seriesCollection);

                // Show data point icons
                string showdataPointsString = Utility.GetValueOfElement(lineChartAppearanceElement, "ShowDataPointIcons");
                if (Convert.ToBoolean(showdataPointsString, CultureInfo.InvariantCulture))
                {
                    var series = (IEnumerable)Chart.SeriesCollection(Type.Missing);
                    synchronisationContext.Add(series);
                    foreach (Excel.Series serie in series)
                    {
                        synchronisationContext.Add(serie);
                        var border = serie.Border;
                        synchronisationContext.Add(border);
                        serie.MarkerStyle = Excel.XlMarkerStyle.xlMarkerStyleAutomatic;
                        // Markers take the series' border color for both fill and outline.
                        serie.MarkerBackgroundColor = Convert.ToInt32(border.Color, CultureInfo.InvariantCulture);
                        serie.MarkerForegroundColor = Convert.ToInt32(border.Color, CultureInfo.InvariantCulture);

                        int index = 0;
                        var points = (IEnumerable)serie.Points(Type.Missing);
                        synchronisationContext.Add(points);
                        foreach (Excel.Point point in points)
                        {
                            synchronisationContext.Add(point);
                            // Helper ranges put real points at even indexes and the inserted step
                            // corners at odd indexes, so only odd points lose their markers.
                            // Values in columns 3 to 5 give 5 helper points, with markers on
                            // indexes 0, 2 and 4.
                            if (index % 2 != 0)
                            {
                                point.MarkerStyle = Excel.XlMarkerStyle.xlMarkerStyleNone;
                            }
                            index++;
                        }
                    }
                }

                // Show vertical gridlines
                string showVerticalGridlinesString = Utility.GetValueOfElement(lineChartAppearanceElement, "ShowVerticalGridlines");
                if (Convert.ToBoolean(showVerticalGridlinesString, CultureInfo.InvariantCulture))
                {
                    // Vertical gridlines are the category axis' major gridlines, drawn in the
                    // hairline color.
                    axis.HasMajorGridlines = true;
                    var gridLines = axis.MajorGridlines;
                    synchronisationContext.Add(gridLines);
                    var border = gridLines.Border;
                    synchronisationContext.Add(border);
                    border.Color = Utility.GetHairlineColor();
                }
            }
        }

        protected override void CreateChartSeriesObjects()
        {
            using (var synchronisationContext = new ComObjectReleaser())
            {
                var seriesCollection = (Excel.SeriesCollection)Chart.SeriesCollection(Type.Missing);
                synchronisationContext.Add(seriesCollection);

                //--------------------------------------------
                //         Helper Step-Zone Procedure
                //--------------------------------------------
                int helperRowOffset = /* rows below values */ this.DataTableAccess.ValueRowCount
                                      * /* additional rows per value row */ 3
                                      + /* constant offset from base line (2 rows) */ 2;

                // Add help cell rows for display step line in the charts
                for (int seriesIndex = 0; seriesIndex < this.DataTableAccess.ValueRowCount; seriesIndex++)
                {
                    int row = this.DataTableAccess.GetValueRow(seriesIndex);
                    int startColumn = this.DataTableAccess.StartValueColumn;
                    // Each series ends at its own last non-empty column, so value rows may differ
                    // in length.
                    int endColumn = this.GetEndValueColumn(row, startColumn);

                    // Data column c maps to helper column start + 2 * (c - start). That column
                    // gets X from the row above and Y from the value row. Every column but the
                    // last also gets a corner point one helper column further right, with the same
                    // Y and the next column's X. With start 3, end 5 and row 10, helper columns 3
                    // to 7 hold X = x3, x4, x4, x5, x5 and Y = v3, v3, v4, v4, v5.
                    for (int cell = startColumn; cell <= endColumn; cell++)
                    {
                        Excel.Range horizontalXValue = this.GetCell(row + helperRowOffset, cell + (cell - startColumn));
                        synchronisationContext.Add(horizontalXValue);
                        SetDataLabelFormular(horizontalXValue, this.GetExternalReference(row, cell));
                        var horizontalXValueFont = horizontalXValue.Font;
                        synchronisationContext.Add(horizontalXValueFont);
                        // Every helper cell's font is set to the hairline color.
                        horizontalXValueFont.Color = Utility.GetHairlineColor();

                        Excel.Range horizontalYValue = this.GetCell(row - 1 + helperRowOffset, cell + (cell - startColumn));
                        synchronisationContext.Add(horizontalYValue);
                        SetDataLabelFormular(horizontalYValue, this.GetExternalReference(row - 1, cell));
                        var horizontalYValueFont = horizontalYValue.Font;
                        synchronisationContext.Add(horizontalYValueFont);
                        horizontalYValueFont.Color = Utility.GetHairlineColor();

                        if (cell != endColumn)
                        {
                            Excel.Range horizontalXValuePlus = this.GetCell(row + helperRowOffset, cell + (cell - startColumn) + 1);
                            synchronisationContext.Add(horizontalXValuePlus);
                            SetDataLabelFormular(horizontalXValuePlus, this.GetExternalReference(row, cell));
                            var horizontalXValuePlusFont = horizontalXValuePlus.Font;
                            synchronisationContext.Add(horizontalXValuePlusFont);
                            horizontalXValuePlusFont.Color = Utility.GetHairlineColor();

                            Excel.Range horizontalYValuePlus = this.GetCell(row - 1 + helperRowOffset, cell + (cell - startColumn) + 1);
                            synchronisationContext.Add(horizontalYValuePlus);
                            SetDataLabelFormular(horizontalYValuePlus, this.GetExternalReference(row - 1, cell + 1));
                            var horizontalYValuePlusFont = horizontalYValuePlus.Font;
                            synchronisationContext.Add(horizontalYValuePlusFont);
                            horizontalYValuePlusFont.Color = Utility.GetHairlineColor();
                        }
                    }

                    // add step lines zone serie
                    var series = seriesCollection.NewSeries();
                    synchronisationContext.Add(series);

                    // set lines and line stroke
                    if (seriesIndex != 0)
                    {
                        // The first series keeps the line type set in PreInitializeChart. Later
                        // series become scatter lines, which plot against their own XValues.
                        series.ChartType = Excel.XlChartType.xlXYScatterLinesNoMarkers;
                    }

                    // Both helper ranges end at end + (end - start), giving 2n - 1 cells for n
                    // data columns. X comes from the helper row built from the row above the
                    // values, Y from the helper row built from the value row.
                    Excel.Range helpRangeX = this.GetRangeByCells(row - 1 + helperRowOffset, startColumn, row - 1 + helperRowOffset, endColumn + (endColumn - startColumn));
                    synchronisationContext.Add(helpRangeX);
                    series.XValues = helpRangeX;

                    Excel.Range helpRangeY = this.GetRangeByCells(row + helperRowOffset, startColumn, row + helperRowOffset, endColumn + (endColumn - startColumn));
                    synchronisationContext.Add(helpRangeY);
                    series.Values = helpRangeY;

                    if (this.ShowSeriesName)
                    {
                        // The name refers to the series name column in the row above the value
                        // row.
                        series.Name = "=" + this.GetExternalReference(row - 1, this.DataTableAccess.SeriesNameColumn);
                    }
                    else
                    {
                        series.Name = null;
                    }

                    if (seriesIndex == 0)
                    {
                        // set category axis scale
                        var categoryAxis = (Excel.Axis)Chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
                        synchronisationContext.Add(categoryAxis);
                        categoryAxis.CategoryType = Excel.XlCategoryType.xlTimeScale;
                    }
                    else
                    {
                        // put line serie to the primary axis
                        series.AxisGroup = Excel.XlAxisGroup.xlPrimary;
                    }
                }
            }
        }

        /// <summary>
        /// Calculate the end value column by checking, that
        /// every next cell is not empty.
        /// </summary>
        /// <param name="row">The current row.</param>
        /// <param name="startColumn">The start column.</param>
        /// <returns></returns>
        private int GetEndValueColumn(int row, int startColumn)
        {
            // Scanning starts one past the start column and stops at the first cell whose value is
            // null or converts to an empty string. The result is the column before that cell, so
            // it is never less than the start column. With start 3, values in 3 to 5 and column 6
            // empty, it returns 5.
            using (var synchronisationContext = new ComObjectReleaser())
            {
                int i;
                for (i = startColumn + 1; ; i++)
                {
                    var cell = GetCell(row, i);
                    synchronisationContext.Add(cell);
                    if (string.IsNullOrEmpty(Convert.ToString(cell.Value2, CultureInfo.CurrentCulture)))
                    {
                        break;
                    }
                }
                return i - 1;
            }
        }
        #endregion
    }
    #endregion
}
