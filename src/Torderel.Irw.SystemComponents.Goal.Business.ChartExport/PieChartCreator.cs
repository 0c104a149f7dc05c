/*
 * Builds a single-series pie chart in which each slice gets its own color. Unless value labels are
 * hidden, it then arranges the data labels in two columns beside the pie. PostInitializeChart
 * explodes highlighted slices and shrinks and recenters the plot area. It then either removes the
 * legend and adds labels, or switches every point's label off. Each label's text is a formula
 * written to a helper worksheet and linked to the label: the header cell of the slice's column, a
 * carriage return, then the value text built by the base class. LayoutPieLabels measures the
 * labels with one hidden text box and stacks the left-half and right-half labels so they do not
 * overlap.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

using Excel = Microsoft.Office.Interop.Excel;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
    #region PieChartCreator
    internal sealed class PieChartCreator : ChartCreator
    {
        #region Change Chart Settings

        /// <summary>
        /// Selects which dimension GetDataLabelExtent measures.
        /// </summary>
        enum TextExtent
        {
            Width = 0,
            Height = 1
        }

        internal PieChartCreator(Excel._Worksheet worksheet,
                                 XmlDocument chartDescription,
                                 DataTableAccess dataTableAccess,
                                 ComObjectReleaser globalComObjectReleaser)
            : base(worksheet, chartDescription, dataTableAccess, globalComObjectReleaser)
        {
        }

        protected override bool UseColorPerDataPoint
        {
            get { return true; }
        }

        protected override void PreInitializeChart()
        {
            Chart.ChartType = Excel.XlChartType.xlPie;
        }

        protected override void PostInitializeChart()
        {
            XmlElement pieChartAppearance = (XmlElement)ChartDescription.SelectSingleNode("//PieChartAppearance");
            using (var synchronisationContext = new ComObjectReleaser())
            {
                // Only series 1 is configured, here and in all of the label code below.
                var serie = (Excel.Series)Chart.SeriesCollection(1);
                synchronisationContext.Add(serie);

                // Explosion config
                this.SetDataPointExplosion(serie);

                var plotArea = this.Chart.PlotArea;
                synchronisationContext.Add(plotArea);

                // Shrinks the plot area to 90 percent, centers it horizontally in the chart object
                // and moves it 20 points down. For example, a 400-wide plot area in a 500-wide
                // chart object becomes 360 wide with its left edge at 70.
                plotArea.Width *= 0.90;
                plotArea.Height *= 0.90;
                plotArea.Left = (this.ChartObject.Width - plotArea.Width) / 2;
                plotArea.Top += 20;

                bool hideValueLabels = Convert.ToBoolean(Utility.GetValueOfElement(pieChartAppearance, "HideValueLabels"), CultureInfo.InvariantCulture);
                if (!hideValueLabels)
                {
                    XmlElement valueLabelStyleElement =
                        (XmlElement)ChartDescription.SelectSingleNode("//ValueLabelStyle");
                    // The ValueLabelStyle element must exist whenever labels are shown, because
                    // its text is read without a null check.
                    string valueLabelStyle = valueLabelStyleElement.InnerText;

                    // remove legend if exist
                    if (this.Chart.HasLegend)
                    {
                        var legend = this.Chart.Legend;
                        synchronisationContext.Add(legend);
                        legend.Delete();
                    }

                    // NOTE: Ambiguous bahaviour can occour if a dialog box is opened by
                    //       the flowing code (LayoutPieLabels); therefore ScreenUpdating needs to rest
                    //       to proved behavior.
                    this.Workbook.Application.ScreenUpdating = true;
                    this.Workbook.Application.ScreenUpdating = false;
                    this.AddDataLabels(valueLabelStyle);
                }
                else
                {
                    // disable data labels
                    var points = (IEnumerable)serie.Points(Type.Missing);
                    synchronisationContext.Add(points);
                    foreach (Excel.Point point in points)
                    {
                        synchronisationContext.Add(point);
                        point.HasDataLabel = false;
                    }
                }
            }
        }

        private void AddDataLabels(string valueLabelStyle)
        {
            // The number format for the labels comes from the chart element's valueFormat
            // attribute, converted by Utility.
            var chartElement = (XmlElement)ChartDescription.SelectSingleNode("./Chart");
            string valueFormat = chartElement.GetAttribute("valueFormat");
            valueFormat = Utility.GetNumberFormatFromValueFormat(valueFormat);

            using (var synchContext = new ComObjectReleaser())
            {
                Excel._Workbook workbook = this.Workbook;
                Excel.Sheets workbookSheets = workbook.Sheets;
                synchContext.Add(workbook);
                synchContext.Add(workbookSheets);

                Excel._Worksheet chartLabelWorksheet = null;
                // With more than two sheets, sheet 2 is reused as the label sheet. Otherwise a new
                // sheet named Chart Labels is inserted after the data worksheet.
                if (workbookSheets.Count > 2)
                {
                    chartLabelWorksheet = (Excel._Worksheet)workbookSheets[2];
                }
                else
                {
                    chartLabelWorksheet = (Excel._Worksheet)workbookSheets.Add(Type.Missing, Worksheet, 1);
                    chartLabelWorksheet.Name = "Chart Labels";
                }
                synchContext.Add(chartLabelWorksheet);

                var serie = (Excel.Series)this.Chart.SeriesCollection(1);
                synchContext.Add(serie);
                // Turns on labels that show the value and percentage, with leader lines and
                // without series or category name. The separator is a carriage return, the same
                // character GetDataLabelExtent later splits on.
                serie.ApplyDataLabels(Excel.XlDataLabelsType.xlDataLabelsShowPercent,
                                  Missing.Value,
                                  true,
                                  true,
                                  false,
                                  false,
                                  true,
                                  true,
                                  Missing.Value,
                                  '\r');

                var points = (Excel.Points)serie.Points(Type.Missing);
                synchContext.Add(points);

                // Excel points are 1-based, so slice i uses Item(i + 1), value column
                // GetValueColumn(i) and label-sheet column i + 1. Every value is taken from the
                // first series' value row.
                for (int i = 0; i < points.Count; i++)
                {
                    var point = points.Item(i + 1);
                    synchContext.Add(point);
                    var rangeCell = GetCell(this.DataTableAccess.GetValueRow(0), this.DataTableAccess.GetValueColumn(i));
                    synchContext.Add(rangeCell);
                    // The sum range is one row high and spans the first value row from the first
                    // to the last value column; columns 3 to 7 give a 1 by 5 range.
                    var rangeSum = this.GetRangeByTopLeft(this.DataTableAccess.GetValueRow(0),
                                                this.DataTableAccess.StartValueColumn,
                                                1,
                                                this.DataTableAccess.EndValueColumn - this.DataTableAccess.StartValueColumn + 1);
                    synchContext.Add(rangeSum);
                    string label = this.GetDataLabelString(rangeCell, rangeSum, valueFormat, valueLabelStyle, " ", false);

                    // set formula and hairline color by helper cell
                    Excel.Range labelCell = SharedUtility.GetCell(chartLabelWorksheet, 1, i + 1);
                    synchContext.Add(labelCell);
                    Excel.Font labelFont = labelCell.Font;
                    synchContext.Add(labelFont);

                    SetDataLabelFormular(labelCell, label);
                    labelFont.Color = Utility.GetHairlineColor();

                    // copy formula from helper cell
                    Excel.DataLabel dataLabel = point.DataLabel;
                    synchContext.Add(dataLabel);
                    dataLabel.HorizontalAlignment = Excel.Constants.xlLeft;
                    this.SetDataLabelFont(dataLabel);
                    // The label gets text format, and its text becomes a reference to the helper
                    // cell, so it shows that cell's computed text rather than the automatic text.
                    dataLabel.NumberFormat = "@";
                    string externalReferencePie = GetExternalReference(labelCell);
                    dataLabel.Text = "=" + externalReferencePie;
                    dataLabel.AutoScaleFont = false;
                }
            }

            // layout pie labels
            LayoutPieLabels();
        }

        /// <summary>
        /// Splits the labels into the left and right half of the pie by cumulative value and pins
        /// them to the chart edges. Left labels start 20 points from the left; right labels end 20
        /// points before the chart area's right edge. The total comes from the series' Values, but
        /// each slice's own value is read from the data table's first value row, so the two must
        /// agree for the halves to come out right.
        /// </summary>
        private void LayoutPieLabels()
        {
            using (var synchronisationContext = new ComObjectReleaser())
            {
                Excel.TextBox label = this.CreateDummyLabel();
                synchronisationContext.Add(label);

                var leftDataLabelsList = new System.Collections.Generic.List<Excel.DataLabel>();
                var rightDataLabelsList = new System.Collections.Generic.List<Excel.DataLabel>();

                double completeSumData = 0;
                double currentSumData = 0;

                var serie = (Excel.Series)Chart.SeriesCollection(1);
                synchronisationContext.Add(serie);
                var values = (IEnumerable)serie.Values;
                foreach (double val in values)
                {
                    completeSumData += val;
                }

                int i = 0;
                var chartArea = this.Chart.ChartArea;
                synchronisationContext.Add(chartArea);
                chartArea.Select();
                var points = (IEnumerable)serie.Points(Type.Missing);
                synchronisationContext.Add(points);
                foreach (Excel.Point point in points)
                {
                    synchronisationContext.Add(point);
                    i++;

                    double oldCurrentSumData = currentSumData;
                    double value = this.DataTableAccess.GetValue(0, i - 1);
                    currentSumData += value;
                    // With values 30, 50 and 20, the running sums give slices 0–30, 30–80 and
                    // 80–100. The first slice goes right and the other two go left.
                    if (IsLeftPieSlice(oldCurrentSumData, currentSumData, completeSumData))
                    {
                        var leftDataLabel = point.DataLabel;
                        synchronisationContext.Add(leftDataLabel);
                        leftDataLabelsList.Add(leftDataLabel);
                        leftDataLabel.Left = 20;
                    }
                    else
                    {
                        var rightDataLabel = point.DataLabel;
                        synchronisationContext.Add(rightDataLabel);
                        rightDataLabelsList.Add(rightDataLabel);
                        // Right-aligns the label: chart area left plus width, minus the label's
                        // widest line, minus 20. A 400-wide area at left 0 and a 60-wide label
                        // give a left of 320.
                        rightDataLabel.Left = chartArea.Left + chartArea.Width - GetDataLabelExtent(rightDataLabel, label, TextExtent.Width) - 20;
                    }
                }

                // The vertical pass pushes each label below the one before it, so each list must
                // run top to bottom. Walking the slices in order meets the left-half labels from
                // the bottom up, which is why that list is reversed.
                leftDataLabelsList.Reverse();
                LayoutPieLabelsVertically(leftDataLabelsList, label);
                LayoutPieLabelsVertically(rightDataLabelsList, label);

                // The hidden measuring text box is deleted once all labels are placed.
                label.Delete();
            }
        }

        /// <summary>
        /// Removes overlaps in one column of labels. Tops are kept in an array and written back
        /// only at the end. A downward pass pushes each label below the previous one. An upward
        /// pass then pulls the tail back inside the chart area if the last label runs past its
        /// bottom; the first label is never moved by that pass.
        /// </summary>
        private void LayoutPieLabelsVertically(System.Collections.Generic.List<Excel.DataLabel> dataLabelsList, Excel.TextBox label)
        {
            using (var synchronisationContext = new ComObjectReleaser())
            {
                if (dataLabelsList.Count == 0)
                {
                    return;
                }

                double[] extentArray = new double[dataLabelsList.Count];
                double[] topArray = new double[dataLabelsList.Count];
                Excel.DataLabel[] dataLabelsArray = dataLabelsList.ToArray();

                for (var i = 0; i < dataLabelsArray.Length; i++)
                {
                    Excel.DataLabel dataLabel = dataLabelsArray[i];
                    // Tops larger than one million in magnitude are treated as invalid and reset
                    // to 0, both on the label and in the array.
                    if (Math.Abs(dataLabel.Top) > 1000000)
                    {
                        dataLabel.Top = 0;
                        topArray[i] = 0;
                    }
                    else
                    {
                        topArray[i] = dataLabel.Top;
                    }
                    extentArray[i] = GetDataLabelExtent(dataLabel, label, TextExtent.Height);

                    if (i > 0)
                    {
                        // The previous top may already have been pushed down, so pushes cascade. A
                        // previous top of 10 with extent 30 and a current top of 35 give a
                        // distance of -5, which moves the current label to 40.
                        double distance = GetLabelDistance(topArray[i - 1], extentArray[i - 1], topArray[i]);

                        if (distance < 0)
                        {
                            topArray[i] = topArray[i] - distance;
                        }
                    }
                }

                // Compare with ChartArea and correct gap
                Excel.ChartArea area = this.Chart.ChartArea;
                synchronisationContext.Add(area);
                // Gap is the space left below the last label; a negative gap means it runs past
                // the chart area's bottom. Height 300, last top 290 and extent 30 give -20.
                double gap = area.Height - (topArray[topArray.GetUpperBound(0)] + extentArray[extentArray.GetUpperBound(0)]);

                if (gap < 0)
                {
                    double distance = gap;

                    // Moves labels up by the overflow, starting from the last one. The loop stops
                    // at the first moved label whose distance to its unmoved predecessor is
                    // positive; otherwise the predecessor is moved too on the next round. Index 0
                    // is never shifted.
                    for (int i = topArray.GetUpperBound(0); i >= 1; i--)
                    {
                        topArray[i] = topArray[i] + gap;
                        distance = GetLabelDistance(topArray[i - 1], extentArray[i - 1], topArray[i]);
                        if (distance > 0)
                        {
                            break;
                        }
                    }
                }

                for (int i = 0; i <= topArray.GetUpperBound(0); i++)
                {
                    dataLabelsArray[i].Top = topArray[i];
                }
            }
        }

        private static double GetLabelDistance(double previousTop, double previousHeight, double currentTop)
        {
            // A negative result means the current label starts above the previous label's bottom,
            // that is, the two overlap.
            return currentTop - (previousTop + previousHeight);
        }

        /// <summary>
        /// Measures a label by copying its font name, size and bold into the auto-sized dummy text
        /// box and then setting the box's caption to each line in turn. The caption is split at the
        /// first carriage return into at most two lines; with a single line the second measurement
        /// repeats the first. Height is both line heights plus 5, so 12 and 12 give 29. Width is
        /// the larger of the two line widths.
        /// </summary>
        private static double GetDataLabelExtent(Excel.DataLabel dataLabel, Excel.TextBox label, TextExtent textExtent)
        {
            using (var synchronisationContext = new ComObjectReleaser())
            {
                string[] captions = dataLabel.Caption.Split(new[] { '\r' }, 2);

                var dataLabelFont = dataLabel.Font;
                synchronisationContext.Add(dataLabelFont);
                var labelFont = label.Font;
                synchronisationContext.Add(labelFont);
                labelFont.Name = dataLabelFont.Name;
                labelFont.Size = dataLabelFont.Size;
                labelFont.Bold = dataLabelFont.Bold;
                label.Caption = captions[0];
                double firstTextSize = textExtent == TextExtent.Height ? label.Height : label.Width;

                if (captions.Length > 1)
                {
                    label.Caption = captions[1];
                }
                double secondTextSize = textExtent == TextExtent.Height ? label.Height : label.Width;

                if (textExtent == TextExtent.Height)
                {
                    return firstTextSize + secondTextSize + 5;
                }
                else
                {
                    return firstTextSize > secondTextSize ? firstTextSize : secondTextSize;
                }
            }
        }

        /// <summary>
        /// Picks the side from the slice's midpoint on the cumulative scale. A midpoint at or below
        /// half the total means a right-side slice (false); anything past it means left. With a
        /// total of 100, a slice from 40 to 60 has midpoint 50 and goes right.
        /// </summary>
        private static bool IsLeftPieSlice(double oldCurrentSum, double currentSum, double completeSum)
        {

            // Take the current point as the mean value of the old sum and the current sum
            double pointCenter = (oldCurrentSum + currentSum) / 2;

            // The point have a special position in case of only one point exists
            if (currentSum - oldCurrentSum == 0 && System.Math.Abs(completeSum - (2 * currentSum)) <= 1)
            {
                return true;
            }

            // Check if the point is left to the pie
            if (pointCenter <= completeSum / 2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Puts a reference to the header cell of the value cell's column in front of the base
        /// label formula, joined by a carriage-return string. The label therefore shows the header
        /// on its first line and the base text on its second. Only the header cell is released
        /// here; the value and sum ranges stay with the caller.
        /// </summary>
        protected override string GetDataLabelString(Excel.Range value, Excel.Range sumRange, string numberFormat, string valueLabelStyle, string separator, bool usePercentFromMax)
        {

            string externalReferenceDataLabel = base.GetDataLabelString(value, sumRange, numberFormat, valueLabelStyle, separator, usePercentFromMax);

            // get series name
            Excel.Range headCell = this.GetCell(this.DataTableAccess.HeaderRow, value.Column);
            string seriesHeader = this.GetExternalReference(headCell);
            Marshal.FinalReleaseComObject(headCell);


            return seriesHeader + " & \"\r\" &" + externalReferenceDataLabel + string.Empty;
        }

        /// <summary>
        /// Creates the hidden, auto-sizing text box that GetDataLabelExtent measures with. The
        /// releaser here covers only the TextBoxes collection, so the caller owns the returned box
        /// and has to delete it.
        /// </summary>
        private Excel.TextBox CreateDummyLabel()
        {
            using (var synchronisationContext = new ComObjectReleaser())
            {
                var chartTextBoxes = (Excel.TextBoxes)Chart.TextBoxes(Missing.Value);
                synchronisationContext.Add(chartTextBoxes);
                Excel.TextBox label = chartTextBoxes.Add(0, 0, 10, 10);
                label.Name = "lblDummy";
                label.Visible = false;
                label.AutoSize = true;
                label.Caption = "Dummy";
                return label;
            }
        }

        private void SetDataPointExplosion(Excel.Series series)
        {
            // Each DataPoint element carries a zero-based index, mapped to Excel's 1-based Points.
            // A missing highlighted attribute means not highlighted. A missing index gives an
            // empty string, which Convert.ToInt32 rejects with an exception.
            foreach (XmlElement element in ChartDescription.SelectNodes("//DataPoint"))
            {
                int dataPointIndex = Convert.ToInt32(element.GetAttribute("index"), CultureInfo.InvariantCulture);
                bool highlighted = false;
                if (element.HasAttribute("highlighted"))
                {
                    highlighted = Convert.ToBoolean(element.GetAttribute("highlighted"), CultureInfo.InvariantCulture);
                }
                if (highlighted)
                {
                    var dataPoint = (Excel.Point)series.Points(dataPointIndex + 1);
                    dataPoint.Explosion = 10;
                    Marshal.FinalReleaseComObject(dataPoint);
                }
            }
        }
        #endregion
    }
    #endregion
}
