/*
 * Builds a clustered column chart from the chart description XML and the worksheet's data table,
 * as one variant of ChartCreator. PreInitializeChart sets the chart type. PostInitializeChart
 * resizes the plot and binds each point's data label to a formula in a helper cell below the data
 * table. If the description asks for a comparer, it then draws one between two chosen points: two
 * horizontal lines, a pair of vertical arrows and a text label. Last, it recolors highlighted or
 * custom-colored points. Most COM objects fetched along the way are registered with a
 * ComObjectReleaser, which frees them when its using block ends.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing;

using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
    /// <summary>
    /// Represents the necessary methods to create a Excel column chart
    /// </summary>
    internal class ColumnChartCreator : ChartCreator
    {
        internal ColumnChartCreator(Excel._Worksheet worksheet, XmlDocument chartDescription, DataTableAccess dataTableAccess,
                                    ComObjectReleaser globalComObjectReleaser)
            : base(worksheet, chartDescription, dataTableAccess, globalComObjectReleaser)
        { }

        /// <summary>
        /// Fixed to false for column charts, so points get individual colors only through
        /// ApplyDataPointColors.
        /// </summary>
        protected override bool UseColorPerDataPoint
        {
            get { return false; }
        }


        protected override bool ShowSeriesName
        {
            get { return true; }
        }


        /// <summary>
        /// A legend is shown only when a ColumnChartAppearance element exists and its SeriesMode is
        /// anything other than "SingleSeries". A missing element means no legend.
        /// </summary>
        protected override bool HasLegend
        {
            get
            {
                XmlElement columnChartAppearanceElement = (XmlElement)ChartDescription.SelectSingleNode("//ColumnChartAppearance");
                if (columnChartAppearanceElement != null)
                {
                    string seriesMode = Utility.GetValueOfElement(columnChartAppearanceElement, "SeriesMode");
                    return seriesMode != "SingleSeries";
                }
                else
                {
                    return false;
                }                
            }
        }


        protected override void PreInitializeChart()
        {
            ((Excel._Chart)this.Chart).ChartType = Excel.XlChartType.xlColumnClustered;
        }


        protected override void PostInitializeChart()
        {
            using (ComObjectReleaser chartComObjectReleaser = new ComObjectReleaser())
            {
                Excel.PlotArea plotArea = ((Excel._Chart)this.Chart).PlotArea;
                chartComObjectReleaser.Add(plotArea);

                // Makes room around the plot: it loses 30 points of height and moves down 20
                // points. The chart object becomes 1.5 times as wide, for example 400 to 600
                // points.
                plotArea.Height -= 30;
                plotArea.Top += 20;
                this.ChartObject.Width *= 1.5;

                XmlElement columnChartAppearanceElement = (XmlElement)ChartDescription.SelectSingleNode("//ColumnChartAppearance");

                // The value format comes from the valueFormat attribute of the description's first
                // child element. It is converted to an Excel number format used by every label
                // formula below.
                string dataTableValueFormatString = ((XmlElement)ChartDescription.FirstChild).GetAttribute("valueFormat");
                dataTableValueFormatString = Utility.GetNumberFormatFromValueFormat(dataTableValueFormatString);

                string valueLabelStyle = Utility.GetValueOfElement(columnChartAppearanceElement, "ValueLabelStyle");

                // Distance from a value row to its label helper row. The factor is 2, plus one for
                // subtext rows and one for text rows, times the number of value rows, plus 2.
                // Example: subtext rows present, no text rows, 3 value rows gives (2+1+0)*3+2 =
                // 11, so the helper for row 5 sits in row 16.
                int dataLabelHelperRowOffset = (2 + (this.DataTableAccess.HasSubtextRows ? 1 : 0) + (this.DataTableAccess.HasTextRows ? 1 : 0)) * this.DataTableAccess.ValueRowCount + 2;

                Excel.SeriesCollection seriesCollection = (Excel.SeriesCollection)((Excel._Chart)this.Chart).SeriesCollection(Type.Missing);
                chartComObjectReleaser.Add(seriesCollection);

                // Excel series are 1-based, hence Item(index + 1). The zero-based index is what
                // DataTableAccess expects for rows.
                for (int seriesToProcessIndex = 0; seriesToProcessIndex < seriesCollection.Count; seriesToProcessIndex++)
                {
                    // All operations below change the series parameters wich cause Excel to repaint the chart and therefore reindex its series.
                    // This causes the series and point indexes to be irrelevant afterwards. For that reason all points are processed
                    // before calling the operations which cause the series list to be reindexed.

                    Excel.Series seriesToProcess = seriesCollection.Item(seriesToProcessIndex + 1);
                    chartComObjectReleaser.Add(seriesToProcess);

                    // Turns on value labels for the whole series with '\r' as separator, so every
                    // point has a DataLabel that can be rebound below.
                    seriesToProcess.ApplyDataLabels(Excel.XlDataLabelsType.xlDataLabelsShowValue, Type.Missing, Type.Missing, false, false, false, true, true, Type.Missing, '\r');

                    Excel.Points points = (Excel.Points)seriesToProcess.Points(Type.Missing);
                    chartComObjectReleaser.Add(points);

                    for (int pointToProcessIndex = 0; pointToProcessIndex < points.Count; pointToProcessIndex++)
                    {
                        Excel.Point pointToProcess = points.Item(pointToProcessIndex + 1);
                        chartComObjectReleaser.Add(pointToProcess);

                        // The cell holding this point's value: the row comes from the series
                        // index, the column from the point index.
                        Excel.Range valueCell = GetCell(this.DataTableAccess.GetValueRow(seriesToProcessIndex), this.DataTableAccess.GetValueColumn(pointToProcessIndex));
                        chartComObjectReleaser.Add(valueCell);

                        // Get the range from the current data row
                        Excel.Range dataSumRange = GetRangeByTopLeft(this.DataTableAccess.GetValueRow(seriesToProcessIndex), this.DataTableAccess.StartValueColumn, 1, this.DataTableAccess.EndValueColumn - this.DataTableAccess.StartValueColumn + 1);
                        chartComObjectReleaser.Add(dataSumRange);

                        // The helper cell shares the value's column and sits
                        // dataLabelHelperRowOffset rows below it, so each value gets its own
                        // helper cell below the table.
                        int dataLabelHelperRow = this.DataTableAccess.GetValueRow(seriesToProcessIndex) + dataLabelHelperRowOffset;
                        // The label formula is built from the value cell and the whole value row
                        // (start to end value column), with the number format and label style
                        // above. GetDataLabelString decides what text it produces.
                        string dataLabelFormular = GetDataLabelString(valueCell, dataSumRange, dataTableValueFormatString, valueLabelStyle, "\r", true);

                        Excel.Range dataLabelHelperCell = GetCell(dataLabelHelperRow, this.DataTableAccess.GetValueColumn(pointToProcessIndex));
                        chartComObjectReleaser.Add(dataLabelHelperCell);

                        Excel.Font dataLabelHelperCellFont = dataLabelHelperCell.Font;
                        chartComObjectReleaser.Add(dataLabelHelperCellFont);

                        SetDataLabelFormular(dataLabelHelperCell, dataLabelFormular);
                        // The formula is written into the sheet but meant to be read through the
                        // label. The helper cell's font gets Utility's hairline color.
                        dataLabelHelperCellFont.Color = Utility.GetHairlineColor();

                        Excel.DataLabel dataLabel = pointToProcess.DataLabel;
                        chartComObjectReleaser.Add(dataLabel);

                        Excel.Font dataLabelFont = dataLabel.Font;
                        chartComObjectReleaser.Add(dataLabelFont);

                        // Number format "@" keeps Excel from reformatting the label text. Setting
                        // Text to "=" plus an external reference links the label to the helper
                        // cell, so it shows that formula's result.
                        dataLabel.NumberFormat = "@";
                        dataLabel.Text = "=" + GetExternalReference(dataLabelHelperCell);
                        // Font tweaks like the bold setting below only take effect once
                        // AutoScaleFont is off.
                        dataLabel.AutoScaleFont = false; // switch off the auto scale to make ajusting the font properties possible
                        dataLabelFont.Bold = true;
                    }
                }

                // The comparer is optional. Screen updating is switched on only around
                // AddColumnComparer, whose position lookups read point coordinates from the chart
                // through Excel 4 macros, and is switched off again afterwards.
                XmlElement columnComparerElement = (XmlElement)ChartDescription.SelectSingleNode("//ColumnComparer");
                if (columnComparerElement != null)
                {
                    ((Excel._Application)this.Workbook.Application).ScreenUpdating = true;
                    AddColumnComparer(columnComparerElement);
                    ((Excel._Application)this.Workbook.Application).ScreenUpdating = false;
                }

                // Runs last, after labels and any comparer, for every column chart.
                ApplyDataPointColors();
            }
        }


        /// <summary>
        /// Draws a comparer between two data points named in the ColumnComparer element. Each point
        /// gets a horizontal line from its top-left corner to the plot's right edge. Vertical
        /// arrows and a text label sit between the two lines near that edge. Line and text colors
        /// come from CommonAppearance.
        /// </summary>
        private void AddColumnComparer(XmlElement columnComparerElement)
        {
            // GET.CHART.ITEM, used by GetTopLeftOfDataPoint, reads from the active chart, so the
            // chart object is activated before any position is queried.
            ChartObject.Activate();

            XmlElement commonAppearanceElement = (XmlElement)ChartDescription.SelectSingleNode("//CommonAppearance");

            Color lineColor = ColorTranslator.FromHtml(Utility.GetValueOfElement(commonAppearanceElement, "ComparerLineColor"));
            // Each color claims its own workbook palette slot. The line color is also applied
            // directly as RGB below, while the label font uses the text color through its index.
            int lineColorIndex = GetNextFreeColorIndex();
            Workbook.Colors[lineColorIndex] = Utility.GetRGBValueFromColor(lineColor);

            Color textColor = ColorTranslator.FromHtml(Utility.GetValueOfElement(commonAppearanceElement, "ComparerTextColor"));
            int textColorIndex = GetNextFreeColorIndex();
            Workbook.Colors[textColorIndex] = Utility.GetRGBValueFromColor(textColor);

            XmlElement firstDataPointElement = (XmlElement)columnComparerElement.SelectSingleNode("FirstDataPoint");
            // Point positions come from the seriesIndex and dataPointIndex attributes, parsed as
            // invariant integers. They are zero-based here; GetTopLeftOfDataPoint makes them
            // 1-based.
            PointF topLeftOfFirstDataPointPointF = GetTopLeftOfDataPoint(Convert.ToInt32(firstDataPointElement.GetAttribute("seriesIndex"), CultureInfo.InvariantCulture),
                                                                             Convert.ToInt32(firstDataPointElement.GetAttribute("dataPointIndex"), CultureInfo.InvariantCulture));

            XmlElement secondDataPointElement = (XmlElement)columnComparerElement.SelectSingleNode("SecondDataPoint");
            PointF topLeftOfSecondDataPointPointF = GetTopLeftOfDataPoint(Convert.ToInt32(secondDataPointElement.GetAttribute("seriesIndex"), CultureInfo.InvariantCulture),
                                                                              Convert.ToInt32(secondDataPointElement.GetAttribute("dataPointIndex"), CultureInfo.InvariantCulture));

            using (ComObjectReleaser chartShapeComReleaser = new ComObjectReleaser())
            {
                Excel.PlotArea plotArea = ((Excel._Chart)Chart).PlotArea;
                chartShapeComReleaser.Add(plotArea);

                Excel.Shapes shapes = ((Excel._Chart)Chart).Shapes;
                chartShapeComReleaser.Add(shapes);

                // Right edge of the plot area. Both horizontal lines end here, and the label and
                // arrows are placed relative to it.
                float plotAreaRight = (float)plotArea.Width + (float)plotArea.Left;

                // Horizontal line at the first point's top, from its left edge to plotAreaRight.
                Excel.Shape firstLine = shapes.AddLine(topLeftOfFirstDataPointPointF.X, topLeftOfFirstDataPointPointF.Y, plotAreaRight, topLeftOfFirstDataPointPointF.Y);
                chartShapeComReleaser.Add(firstLine);

                Excel.LineFormat firstLineFormat = firstLine.Line;
                chartShapeComReleaser.Add(firstLineFormat);

                Excel.ColorFormat firstLineForeColor = firstLineFormat.ForeColor;
                chartShapeComReleaser.Add(firstLineForeColor);
                firstLineForeColor.RGB = Utility.GetRGBValueFromColor(lineColor);

                Excel.Shape secondLine = shapes.AddLine(topLeftOfSecondDataPointPointF.X, topLeftOfSecondDataPointPointF.Y, plotAreaRight, topLeftOfSecondDataPointPointF.Y);
                chartShapeComReleaser.Add(secondLine);

                Excel.LineFormat secondLineFormat = secondLine.Line;
                chartShapeComReleaser.Add(secondLineFormat);

                Excel.ColorFormat secondLineForeColor = secondLineFormat.ForeColor;
                chartShapeComReleaser.Add(secondLineForeColor);
                secondLineForeColor.RGB = Utility.GetRGBValueFromColor(lineColor);

                // The label starts as a 30 by 10 box at the plot's right edge. AutoSize below lets
                // it grow to fit its text, and PlaceLabel moves it once its final size is known.
                Excel.Shape label = shapes.AddLabel(Office.MsoTextOrientation.msoTextOrientationHorizontal, plotAreaRight, topLeftOfFirstDataPointPointF.Y, 30, 10);
                chartShapeComReleaser.Add(label);

                Excel.TextBox labelTextBox = (Excel.TextBox)label.DrawingObject;
                chartShapeComReleaser.Add(labelTextBox);

                labelTextBox.AutoScaleFont = false;
                labelTextBox.AutoSize = true;
                labelTextBox.VerticalAlignment = Excel.Constants.xlCenter;
                labelTextBox.Text = Utility.GetValueOfElement(columnComparerElement, "Text");

                Excel.Font labelFont = labelTextBox.Font;
                chartShapeComReleaser.Add(labelFont);
                labelFont.ColorIndex = textColorIndex;   
             
                // Shape coordinates grow downward, so smallerTop is the upper line, greatestTop
                // the lower one, and distance the gap between them. Equal tops give a distance of
                // 0.
                float smallerTop = topLeftOfFirstDataPointPointF.Y < topLeftOfSecondDataPointPointF.Y ? topLeftOfFirstDataPointPointF.Y : topLeftOfSecondDataPointPointF.Y;
                float greatestTop = smallerTop == topLeftOfFirstDataPointPointF.Y ? topLeftOfSecondDataPointPointF.Y : topLeftOfFirstDataPointPointF.Y;
                float distance = greatestTop - smallerTop;

                // Arrows run 4 points left of plotAreaRight. In the short layout each arrow is 14
                // points long.
                float endMargin = 4;

                float arrowHeadMargin = 14;
                float arrowLeft = plotAreaRight - endMargin;
                // Smallest gap that fits arrows between the lines: two arrow lengths plus the
                // label height. For example, a label height of 12 gives 40.
                float availableMinSpace = 2 * arrowHeadMargin + label.Height;

                // When the gap is too small, arrows point at the lines from outside. One runs from
                // 14 points above the upper line down to it, the other from 14 points below the
                // lower line up to it.
                if (availableMinSpace > distance)
                {
                    Excel.Shape leftShortArrow = shapes.AddLine(arrowLeft, smallerTop - arrowHeadMargin, arrowLeft, smallerTop);
                    chartShapeComReleaser.Add(leftShortArrow);

                    Excel.LineFormat leftShortArrowFormat = leftShortArrow.Line;
                    chartShapeComReleaser.Add(leftShortArrowFormat);

                    Excel.ColorFormat leftShortArrowForeColor = leftShortArrowFormat.ForeColor;
                    chartShapeComReleaser.Add(leftShortArrowForeColor);
                    leftShortArrowForeColor.RGB = Utility.GetRGBValueFromColor(lineColor);
                    leftShortArrowFormat.EndArrowheadStyle = Office.MsoArrowheadStyle.msoArrowheadTriangle;

                    Excel.Shape rightShortArrow = shapes.AddLine(arrowLeft, greatestTop + arrowHeadMargin, arrowLeft, greatestTop);
                    chartShapeComReleaser.Add(rightShortArrow);

                    Excel.LineFormat rightShortArrowFormat = rightShortArrow.Line;
                    chartShapeComReleaser.Add(rightShortArrowFormat);

                    Excel.ColorFormat rightShortArrowForeColor = rightShortArrowFormat.ForeColor;
                    chartShapeComReleaser.Add(rightShortArrowForeColor);
                    rightShortArrowForeColor.RGB = Utility.GetRGBValueFromColor(lineColor);
                    rightShortArrowFormat.EndArrowheadStyle = Office.MsoArrowheadStyle.msoArrowheadTriangle;

                    float labelTop = 0;
                    // With distance 30 and label height 12, labelTop = smallerTop + 15 - 6 =
                    // smallerTop + 9, centering the label in the gap. If the gap is no taller than
                    // the label, the label goes above the upper arrow instead.
                    if (distance > label.Height)
                    {
                        labelTop = smallerTop + distance / 2 - label.Height / 2;
                    }
                    else
                    {
                        labelTop = smallerTop - arrowHeadMargin - label.Height;
                    }
                    // Left is arrowLeft minus half the label width, which centers the label on the
                    // arrow line.
                    PlaceLabel(label, labelTop, arrowLeft - label.Width / 2);
                }
                else
                {
                    // Long layout: an arrow runs from each line toward the middle, leaving exactly
                    // the label height between their tips. Example: distance 100 and height 12
                    // give lineLength 44, so the tips sit at smallerTop + 44 and greatestTop - 44.
                    // The label top, smallerTop + 50 - 6 = smallerTop + 44, then fills that gap.
                    float lineLength = (distance - label.Height) / 2;

                    Excel.Shape leftLongArrow = shapes.AddLine(arrowLeft, smallerTop, arrowLeft, smallerTop + lineLength);
                    chartShapeComReleaser.Add(leftLongArrow);

                    Excel.LineFormat leftLongArrowFormat = leftLongArrow.Line;
                    chartShapeComReleaser.Add(leftLongArrowFormat);

                    Excel.ColorFormat leftLongArrowForeColor = leftLongArrowFormat.ForeColor;
                    chartShapeComReleaser.Add(leftLongArrowForeColor);
                    leftLongArrowForeColor.RGB = Utility.GetRGBValueFromColor(lineColor);
                    // The end arrowhead sits at the inner end of each arrow, next to the label.
                    leftLongArrowFormat.EndArrowheadStyle = Office.MsoArrowheadStyle.msoArrowheadTriangle;

                    Excel.Shape rightLongArrow = shapes.AddLine(arrowLeft, greatestTop, arrowLeft, greatestTop - lineLength);
                    chartShapeComReleaser.Add(rightLongArrow);

                    Excel.LineFormat rightLongArrowFormat = rightLongArrow.Line;
                    chartShapeComReleaser.Add(rightLongArrowFormat);

                    Excel.ColorFormat rightLongArrowForeColor = rightLongArrowFormat.ForeColor;
                    chartShapeComReleaser.Add(rightLongArrowForeColor);
                    rightLongArrowForeColor.RGB = Utility.GetRGBValueFromColor(lineColor);
                    rightLongArrowFormat.EndArrowheadStyle = Office.MsoArrowheadStyle.msoArrowheadTriangle;

                    PlaceLabel(label, smallerTop + distance / 2 - label.Height / 2, arrowLeft - label.Width / 2);
                }
            }
        }


        /// <summary>
        /// Places a label at a specific position within a chart
        /// </summary>
        /// <param name="label">the label shape</param>
        /// <param name="top">the top value in points</param>
        /// <param name="left">the left value in points</param>
        private static void PlaceLabel(Excel.Shape label, float top, float left)
        {
            // Position is set through the TextBox drawing object. That object is not tracked by a
            // ComObjectReleaser, so it is released here, while the label shape itself stays with
            // the caller's releaser.
            Excel.TextBox textBox = (Excel.TextBox)label.DrawingObject;
            textBox.Left = left;
            textBox.Top = top;

            Marshal.FinalReleaseComObject(textBox);
        }


        /// <summary>
        /// Returns a point's top-left corner in chart coordinates. It queries Excel 4 macro
        /// GET.CHART.ITEM for the chart height and the point's X and Y, then flips Y so it grows
        /// downward like shape coordinates.
        /// </summary>
        private PointF GetTopLeftOfDataPoint(int seriesIndex, int dataPointIndex)
        {
            Excel.Range dataCell = this.GetCell(this.DataTableAccess.GetValueRow(seriesIndex), this.DataTableAccess.GetValueColumn(dataPointIndex));
            // The vertical position is read at position index 1 for non-negative values and 7 for
            // negative ones. The cell value is parsed with the current culture.
            string gt0ValueRowAppendix = "1";
            double cellValue = Convert.ToDouble(dataCell.Value2, CultureInfo.CurrentCulture);
            if (cellValue < 0)
            {
                gt0ValueRowAppendix = "7";
            }
            Marshal.FinalReleaseComObject(dataCell);

            // GET.CHART.ITEM names points as S<series>P<point> with 1-based numbers, so zero-based
            // indices 0 and 2 become "S1P3".
            seriesIndex++;
            dataPointIndex++;

            string pointRange = @"""S" + seriesIndex.ToString(CultureInfo.InvariantCulture) + "P" + dataPointIndex.ToString(CultureInfo.InvariantCulture) + @"""";
            float macroChartTop = Convert.ToSingle(((Excel._Application)this.Workbook.Application).ExecuteExcel4Macro("GET.CHART.ITEM(1, 1, \"Chart\")"), CultureInfo.CurrentCulture);

            float macroChartHeight = Convert.ToSingle(((Excel._Application)this.Workbook.Application).ExecuteExcel4Macro("GET.CHART.ITEM(2, 1, \"Chart\")"), CultureInfo.CurrentCulture);

            float macroPointItemX = Convert.ToSingle(((Excel._Application)this.Workbook.Application).ExecuteExcel4Macro(@"GET.CHART.ITEM(1, 1, " + pointRange + ")"), CultureInfo.CurrentCulture) - 1;
            float macroPointItemY = Convert.ToSingle(((Excel._Application)this.Workbook.Application).ExecuteExcel4Macro(@"GET.CHART.ITEM(2, " + gt0ValueRowAppendix + ", " + pointRange + ")"), CultureInfo.CurrentCulture);
            // Macro Y values count up from the chart's bottom, so they are flipped against the
            // chart height. Example: height 300 and point Y 220 give 300 - 220 - 1 = 79. X is
            // shifted left by 1 on the line above.
            macroPointItemY = (float)macroChartHeight - macroPointItemY - 1;

            return new PointF(macroPointItemX, macroPointItemY);
        }


        /// <summary>
        /// Applies values defined in the data store to some of the chart's data points.
        /// </summary>
        private void ApplyDataPointColors()
        {
            // The highlight color claims one palette slot, shared by every highlighted point.
            XmlElement commonAppearance = (XmlElement)ChartDescription.SelectSingleNode("//Chart/Appearance/CommonAppearance");
            string colorStr = Utility.GetValueOfElement(commonAppearance, "HighlightColor");

            Color highlightColor = ColorTranslator.FromHtml(colorStr);
            int highlightColorValue = Utility.GetRGBValueFromColor(highlightColor);

            int highlightColorIndex = GetNextFreeColorIndex();
            Workbook.Colors[highlightColorIndex] = highlightColorValue;

            // Description series are matched to Excel series by document order. The n-th Series
            // element edits SeriesCollection(n+1), and its n-th DataPoint child edits Points(n+1).
            XmlNodeList seriesList = ChartDescription.SelectNodes("//Series");

            using (ComObjectReleaser chartObjectReleaser = new ComObjectReleaser())
            {
                for (int seriesIndex = 0; seriesIndex < seriesList.Count; seriesIndex++)
                {
                    XmlElement series = (XmlElement)seriesList[seriesIndex];
                    XmlNodeList dataPoints = series.SelectNodes("./DataPoint");

                    for (int dataPointIndex = 0; dataPointIndex < dataPoints.Count; dataPointIndex++)
                    {
                        XmlElement dataPoint = (XmlElement)dataPoints[dataPointIndex];
                        Excel.Point dataPointObject = null;

                        bool hasCustomColor = dataPoint.HasAttribute("customColor");
                        bool highlighted = dataPoint.HasAttribute("highlighted");

                        // Excel point objects are fetched only for points carrying a customColor
                        // or highlighted attribute; all other points are left untouched.
                        if (hasCustomColor || highlighted)
                        {
                            // Point indices in Excel greater than 9 mess up SeriesCollection.Item()
                            // Point numbers greater than 9 lead to this method returning points in order of series (and not in correct order of the points)
                            // The wrong point is selected, if only this approach is used
                            Excel.Series seriesToEdit = (Excel.Series)((Excel._Chart)Chart).SeriesCollection(seriesIndex + 1);
                            chartObjectReleaser.Add(seriesToEdit);

                            dataPointObject = (Excel.Point)seriesToEdit.Points(dataPointIndex + 1);
                            chartObjectReleaser.Add(dataPointObject);
                        }

                        // The sequence if this if-selection is imporant!
                        // The if-conditions can not be accumulated for condition conditions need the first point as condition.
                        if (highlighted)
                        {
                            bool _highlighted = Convert.ToBoolean(dataPoint.GetAttribute("highlighted"), CultureInfo.InvariantCulture);
                            Excel.Interior dataPointInterior = dataPointObject.Interior;
                            chartObjectReleaser.Add(dataPointInterior);

                            Excel.Border dataPointBorder = dataPointObject.Border;
                            chartObjectReleaser.Add(dataPointBorder);

                            // When both attributes exist, highlighting wins and customColor is
                            // ignored. Interior and border both get the highlight index, so the
                            // column has no separate outline color.
                            dataPointInterior.ColorIndex = highlightColorIndex;
                            dataPointBorder.ColorIndex = highlightColorIndex;
                        }
                        else if (hasCustomColor)
                        {
                            Color dataPointColor = ColorTranslator.FromHtml(dataPoint.GetAttribute("customColor"));

                            // Each custom-colored point claims a new palette slot, even when
                            // several points share the same color.
                            int dataPointColorIndex = GetNextFreeColorIndex();
                            Workbook.Colors[dataPointColorIndex] = Utility.GetRGBValueFromColor(dataPointColor);

                            Excel.Interior dataPointInterior = dataPointObject.Interior;
                            chartObjectReleaser.Add(dataPointInterior);

                            Excel.Border dataPointBorder = dataPointObject.Border;
                            chartObjectReleaser.Add(dataPointBorder);

                            dataPointInterior.ColorIndex = dataPointColorIndex;
                            dataPointBorder.ColorIndex = dataPointColorIndex;
                        }
                    }
                }
            }
        }

    }
}
