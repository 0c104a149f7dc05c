/*
 * Writes a chart's data table into an Excel worksheet from an XML chart description and returns a
 * DataTableAccess that records where the rows landed. CreateDataTable reads layout flags from the
 * first Series and the first DataPoint. For non-DateTime charts it then writes a bold header row.
 * After that, one of two row writers lays out each Series in turn; each writer returns the last
 * row it used, so the next Series starts two rows lower. Each COM object these methods fetch is
 * added to a ComObjectReleaser inside a using block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Xml;
using Excel = Microsoft.Office.Interop.Excel;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
	internal class DataTableCreator
	{
		/// <summary>
		/// Row 3 holds the header row, or for DateTime charts the first Series' time row. Column 2
		/// holds the row captions, and values start in column 3.
		/// </summary>
		private const int TopMostRow = 3;
		private const int LeftMostColumn = 2;

		private XmlDocument m_ChartDescription = null;
		private Microsoft.Office.Interop.Excel._Worksheet m_Worksheet;

		internal DataTableCreator (Excel._Worksheet worksheet, XmlDocument chartDescription)
		{
			m_ChartDescription = chartDescription;
			m_Worksheet = worksheet;
		}

		internal DataTableAccess CreateDataTable ()
		{
			// Holds the starting row of each Series in document order and is handed to
			// DataTableAccess. For DateTime charts this is the values row, and its time row sits
			// one above it.
			List<int> valueRows = new List<int> ();

			int headerRow = TopMostRow;
			// Stays 0 when there is no Series or no DataPoint. Otherwise it is headerRow + the
			// first Series' DataPoint count - 1; for example, 5 points give 3 + 5 - 1 = 7.
			int lastValueRow = 0;

			XmlNodeList seriesNodes = m_ChartDescription.SelectNodes ("//Series");
			bool showText = false;
			bool showSubtext = false;
			bool isDateTimeChart = false;
			if (seriesNodes.Count > 0) {
				// The first Series must carry a type attribute, because the indexer yields null
				// for a missing one and .Value then throws. This first Series alone decides the
				// layout used for every Series.
				string seriesType = seriesNodes [0].Attributes ["type"].Value;
				if (seriesType == "DateTime") {
					isDateTimeChart = true;
				}
				XmlElement firstDataPoint = (XmlElement)m_ChartDescription.SelectSingleNode ("//DataPoint[1]");
				if (firstDataPoint != null) {
					int numberOfValues = m_ChartDescription.SelectNodes ("//Series[1]/DataPoint").Count;
					lastValueRow = headerRow + numberOfValues - 1;
					// The first DataPoint in the document alone switches on the text and subtext
					// rows, which are then written for every Series.
					if (firstDataPoint.HasAttribute ("text")) {
						showText = true;
					}
					if (firstDataPoint.HasAttribute ("subtext")) {
						showSubtext = true;
					}
				}
			}

			// DateTime charts get no header row; each Series writes its time values into its own
			// row above its values.
			if (!isDateTimeChart) {
				CreateHeaderRow ();
			}

			// The document element must be Chart and must carry a valueFormat attribute, because
			// this relative path does not search deeper.
			string valueFormat = m_ChartDescription.SelectSingleNode ("Chart").Attributes ["valueFormat"].Value;
			valueFormat = Utility.GetNumberFormatFromValueFormat (valueFormat);
			// The first Series starts one row under the header. Each writer returns its last row,
			// and adding 2 leaves one blank row between Series. For example, a Series at row 4
			// with text and subtext rows ends at 6, so the next Series starts at 8.
			int valueRow = 4;
			foreach (XmlElement seriesNode in seriesNodes) {
				valueRows.Add (valueRow);
				if (isDateTimeChart) {
					valueRow = CreateNumericTimeSeriesRows (seriesNode, valueFormat, valueRow, GetTimeFormat ()) + 2;
				} else {
					valueRow = CreateNumericSeriesRows (seriesNode, valueFormat, valueRow, showText, showSubtext) + 2;
				}
			}

			using (ComObjectReleaser globalReleaser = new ComObjectReleaser()) {
				// valueRow - 2 is the row the last writer returned, so the right border along the
				// caption column runs from row 3 down to that row.
				Excel.Range tableRange = GetRangeByCells (TopMostRow, LeftMostColumn, valueRow - 2, LeftMostColumn);
				globalReleaser.Add (tableRange);

				Excel.Borders borders = tableRange.Borders;
				globalReleaser.Add (borders);

				Excel.Border border = borders [Excel.XlBordersIndex.xlEdgeRight];
				globalReleaser.Add (border);

				border.LineStyle = Excel.XlLineStyle.xlContinuous;
			}
			return new DataTableAccess (m_Worksheet, valueRows, headerRow, lastValueRow, showText, showSubtext, isDateTimeChart);
		}

		/// <summary>
		/// Writes row 3 as a bold, right-aligned, text-formatted row with a bottom border, one cell
		/// per child element of the first Series starting in column 3; each cell holds that child's
		/// name attribute. Does nothing when there is no Series.
		/// </summary>
		private void CreateHeaderRow ()
		{
			XmlElement firstSeries = (XmlElement)m_ChartDescription.SelectSingleNode ("//Series[1]");
			if (firstSeries == null) {
				return;
			}

			using (ComObjectReleaser globalReleaser = new ComObjectReleaser()) {
				// The range spans column 2 through 2 + child count, so 4 children format columns 2
				// to 6, which matches the cells the loop fills.
				Excel.Range header = GetRangeByCells (TopMostRow, LeftMostColumn, TopMostRow, LeftMostColumn + firstSeries.ChildNodes.Count);
				globalReleaser.Add (header);

				Excel.Font font = header.Font;
				globalReleaser.Add (font);

				Excel.Borders borders = header.Borders;
				globalReleaser.Add (borders);

				Excel.Border border = borders [Excel.XlBordersIndex.xlEdgeBottom];
				globalReleaser.Add (border);

				font.Bold = true;

				header.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
				border.LineStyle = Excel.XlLineStyle.xlContinuous;
				// The Text format "@" keeps Excel from turning the name strings into numbers or
				// dates.
				header.NumberFormat = "@";

				// Iterate over header column
				// Header cell contains name of series
				int column = LeftMostColumn;
				int row = TopMostRow;
				// column is incremented before each write, so the first name lands in column 3 and
				// column 2 stays empty. Every child node must be an element, or the foreach cast
				// throws.
				foreach (XmlElement series in firstSeries.ChildNodes) {
					column++;
					string seriesName = series.GetAttribute ("name");

					Excel.Range headerCell = GetCell (row, column);
					globalReleaser.Add (headerCell);
					headerCell.Value2 = seriesName;
				}
			}
		}

		/// <summary>
		/// Writes a DateTime Series as two rows. Row valueRow - 1 holds the bold name in column 2,
		/// followed by each DataPoint's timeValue. Row valueRow holds each DataPoint's text content
		/// under its time. Returns valueRow + 1, so 4 gives 5 and the caller starts the next Series
		/// at 7.
		/// </summary>
		private int CreateNumericTimeSeriesRows (XmlElement series, string valueFormat, int valueRow, string timeFormat)
		{
			using (ComObjectReleaser globalReleaser = new ComObjectReleaser()) {
				Excel.Range captionCell = GetCell (valueRow - 1, LeftMostColumn);
				globalReleaser.Add (captionCell);

				captionCell.NumberFormat = "@";
				captionCell.Value2 = series.GetAttribute ("name");

				Excel.Font font = captionCell.Font;
				globalReleaser.Add (font);

				font.Bold = true;

				captionCell.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;

				int column = LeftMostColumn + 1;
				foreach (XmlElement dataPoint in series.SelectNodes ("./DataPoint")) {
					Excel.Range timeCell = GetCell (valueRow - 1, column);
					globalReleaser.Add (timeCell);

					timeCell.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
					timeCell.NumberFormat = "m/d/yyyy";
					// A DataPoint without a timeValue attribute gets an empty string here.
					timeCell.Value2 = dataPoint.GetAttribute ("timeValue");

					Excel.Range valueCell = GetCell (valueRow, column);
					globalReleaser.Add (valueCell);

					valueCell.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
					valueCell.NumberFormat = valueFormat;
					valueCell.Value2 = dataPoint.InnerText;
					column++;
				}
			}
			return valueRow + 1;
		}

		/// <summary>
		/// Writes one Series from startRow: the bold name in column 2 and each DataPoint's text
		/// content to its right. Optional rows below carry each DataPoint's text and subtext
		/// attributes under fixed captions. Returns the last row written: startRow, startRow + 1 or
		/// startRow + 2.
		/// </summary>
		private int CreateNumericSeriesRows (XmlElement series, string valueFormat, int startRow, bool showTextRow, bool showSubtextRow)
		{
			int column = LeftMostColumn;
			int row = startRow;

			Thread currentThread = Thread.CurrentThread;
			CultureInfo currentCulture = CultureInfo.CurrentCulture;
			// The thread culture is en-US while the cells are written, and the finally block puts
			// the saved culture back even when a COM call throws.
			currentThread.CurrentCulture = new CultureInfo ("en-US");
			using (ComObjectReleaser globalReleaser = new ComObjectReleaser()) {
				try {
					// Exclude the caption cell
					int lastColumn = column;
					foreach (XmlElement dataPoint1 in series.SelectNodes ("./DataPoint")) {
						lastColumn++;
					}

					// Caption cell
					Excel.Range captionCell = GetCell (row, column);
					globalReleaser.Add (captionCell);

					captionCell.NumberFormat = "@";
					captionCell.Value2 = series.GetAttribute ("name");

					// Make caption bold
					Excel.Font font = captionCell.Font;
					globalReleaser.Add (font);

					font.Bold = true;

					captionCell.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
					column++;
					foreach (XmlElement dataPoint in series.SelectNodes ("./DataPoint")) {
						// Value cell with caption (x value) in the headline
						Excel.Range valueCell = GetCell (row, column);
						globalReleaser.Add (valueCell);
						valueCell.NumberFormat = valueFormat;
						valueCell.Value2 = dataPoint.InnerText;
						column++;
					}

					if (showTextRow) {
						row++;
						column = LeftMostColumn;

						Excel.Range displayedValueRange = GetRangeByCells (row, LeftMostColumn + 1, row, lastColumn);
						globalReleaser.Add (displayedValueRange);

						// The Text format keeps the text attribute values as strings in their
						// cells.
						displayedValueRange.NumberFormat = "@";
						displayedValueRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;

						Excel.Range captionValue = GetCell (row, column);
						globalReleaser.Add (captionValue);
						captionValue.Value2 = "Angezeigter Wert";
						captionValue.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
						column++;
						foreach (XmlElement dataPoint in series.SelectNodes ("./DataPoint")) {
							Excel.Range valueCell = GetCell (row, column);
							globalReleaser.Add (valueCell);
							valueCell.Value2 = dataPoint.GetAttribute ("text");
							column++;
						}
					}

					if (showSubtextRow) {
						row++;
						column = LeftMostColumn;

						Excel.Range displayedValueRange = GetRangeByCells (row, LeftMostColumn + 1, row, lastColumn);
						globalReleaser.Add (displayedValueRange);

						displayedValueRange.NumberFormat = "@";
						displayedValueRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;

						Excel.Range captionValue = GetCell (row, column);
						globalReleaser.Add (captionValue);
						captionValue.Value2 = "Angezeigter Prozentwert";
						Excel.Range centralizedCaption = GetCell (row, column);
						globalReleaser.Add (centralizedCaption);
						centralizedCaption.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
						column++;
						foreach (XmlElement dataPoint in series.SelectNodes ("./DataPoint")) {
							Excel.Range valueCell = GetCell (row, column);
							globalReleaser.Add (valueCell);
							valueCell.Value2 = dataPoint.GetAttribute ("subtext");
							column++;
						}
					}
				} finally {
					currentThread.CurrentCulture = currentCulture;
				}
			}
			return row;
		}

		/// <summary>
		/// Returns the inner XML of the first TimeFormat element in the whole document when a
		/// TimeAxisAppearance exists, otherwise "d". If TimeAxisAppearance exists but no TimeFormat
		/// element does, the result is null.
		/// </summary>
		private string GetTimeFormat ()
		{
			XmlElement timeAxis = (XmlElement)m_ChartDescription.SelectSingleNode ("//TimeAxisAppearance");
			if (timeAxis != null) {
				return Utility.GetValueOfElement (timeAxis, "TimeFormat");
			}
			return "d";
		}

		private Excel.Range GetCell (int row, int column)
		{
			return SharedUtility.GetRangeByTopLeft (m_Worksheet, row, column, 1, 1);
		}

		private Excel.Range GetRangeByCells (int rowCell1, int columnCell1, int rowCell2, int columnCell2)
		{
			return SharedUtility.GetRangeByCells (m_Worksheet, rowCell1, columnCell1, rowCell2, columnCell2);
		}
	}
}
