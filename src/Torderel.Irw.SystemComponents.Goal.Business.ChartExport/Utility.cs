/*
 * Static helpers for the chart export: Excel cell positions and references, colour values, XML
 * lookups, line-thickness-to-border-weight mapping, and number-format conversion.
 * GetNumberFormatFromValueFormat turns the description's valueFormat into an Excel number format,
 * and AnalyseNumberFormat splits such a format into its parts. Both methods treat the same four
 * characters . , # 0 as format characters.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;
using Microsoft.VisualBasic;
using Excel = Microsoft.Office.Interop.Excel;
using MSO = Microsoft.Office.Core;
using System.Globalization;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
	internal static class Utility
	{
		/// <summary>
		/// Returns the cell's left and top position in points. The finally block releases the cell
		/// after both values are read.
		/// </summary>
		public static PointF GetTopLeftFromCell (Excel._Worksheet worksheet, int row, int column)
		{
			Excel.Range cell = SharedUtility.GetCell (worksheet, row, column);
			try {
				return new PointF ((float)(double)cell.Left, (float)(double)cell.Top);
			} finally {
				Marshal.FinalReleaseComObject (cell);
			}
		}

		/// <summary>
		/// The alpha channel is dropped; Information.RGB packs the value as red + green*256 +
		/// blue*65536.
		/// </summary>
		public static int GetRGBValueFromColor (Color color)
		{
			return Information.RGB (color.R, color.G, color.B);
		}

		/// <summary>
		/// Ignores where startElement sits: it searches from the owner document's root for the
		/// first element with this name and returns its inner XML, or null if there is none.
		/// </summary>
		public static string GetValueOfElement (XmlElement startElement, string name)
		{
				XPathNavigator nav = null;
			nav = startElement.OwnerDocument.CreateNavigator ();
			XPathNavigator textChildNavigator = nav.SelectSingleNode ("//" + name);
			if (textChildNavigator != null) {
				return textChildNavigator.InnerXml;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Builds an R1C1 reference, such as "=Data!R3C2" for row 3, column 2 on sheet Data. The
		/// numbers are formatted with the invariant culture.
		/// </summary>
		public static string GetCellReference (Excel._Worksheet worksheet, int row, int column)
		{
			return "=" + worksheet.Name + "!R" + ((int)row).ToString (CultureInfo.InvariantCulture) + "C" + ((int)column).ToString (CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Light grey: 220 + 220*256 + 220*65536 = 14474460.
		/// </summary>
		public static int GetHairlineColor ()
		{
			return Information.RGB (220, 220, 220);
		}

		/// <summary>
		/// The i-th Series element in document order is matched to chart series i + 1, because the
		/// collection is 1-based. Series without a thickness attribute are skipped but still
		/// advance the index, which keeps the pairing aligned.
		/// </summary>
		public static void ApplyLineWeight (XmlDocument document, Excel.SeriesCollection seriesCollection)
		{
			// Set the bordering (line) of series.
			XmlNodeList nodeList = document.SelectNodes ("//Series");
			for (int i = 0; i < nodeList.Count; i++) {
				XmlElement series = (XmlElement)nodeList [i];
				if (series.HasAttribute ("thickness")) {
					Excel.Series chartSeries = seriesCollection.Item (i + 1);
					// Non-numeric thickness throws. A thickness of 1 gives thin, 2 or 3 give
					// medium, and every other value, including 0 and negatives, gives thick.
					int lineWeight = Convert.ToInt32 (series.GetAttribute ("thickness"), CultureInfo.InvariantCulture);
					Excel.Border border = chartSeries.Border;

					switch (lineWeight) {
						case 1:
							border.Weight = Excel.XlBorderWeight.xlThin;
							break;
						case 2:
						case 3:
							border.Weight = Excel.XlBorderWeight.xlMedium;
							break;
						default:
							border.Weight = Excel.XlBorderWeight.xlThick;
							break;
					}

					Marshal.FinalReleaseComObject (chartSeries);
					Marshal.FinalReleaseComObject (border);
				}
			}
		}

		/// <summary>
		/// Needs a non-empty string, because index 0 is read. A leading letter gives #,##0.
		/// Otherwise the characters . , 0 # stay, letters are escaped with a backslash, spaces
		/// become a backslash and space, and any other character is dropped; for example, #,##0.00
		/// EUR becomes #,##0.00\ \E\U\R.
		/// </summary>
		internal static string GetNumberFormatFromValueFormat (string valueFormat)
		{
			if (Char.IsLetter (valueFormat [0])) {
				return "#,##0";
			}
			string numberFormat = ".,0#";

			string result = "";
			foreach (char curChar in valueFormat.ToCharArray ()) {
				if (numberFormat.Contains (curChar.ToString ())) {
					result += curChar.ToString ();
				} else if (Char.IsLetter (curChar)) {
					result += "\\" + curChar.ToString ();
				} else if (Char.IsWhiteSpace (curChar)) {
					result += "\\ ";
				}
			}
			return result;
		}

		/// <summary>
		/// For #,##0.00\ \E\U\R this yields a thousands separator, decimalPointPosition 2 and
		/// leadingText " EUR". The count covers zeros right after the first dot and stops at any
		/// other character, so 0.0# gives 1. leadingText is the text after the last . , # or 0 with
		/// its backslashes removed, or empty when none of those characters occurs.
		/// </summary>
		internal static void AnalyseNumberFormat (string numberFormat, out bool hasThousandsSeparator, out int decimalPointPosition, out string leadingText)
		{
			hasThousandsSeparator = false;
			decimalPointPosition = 0;
			leadingText = "";

			// check if number has a thousands separator
			if (numberFormat.Contains (",")) {
				hasThousandsSeparator = true;
			}
			// check how many places should be displayed after the decimal point
			if (numberFormat.Contains (".")) {
				bool decimalPointSeparatorFound = false;
				foreach (char curChar in numberFormat.ToCharArray ()) {
					if (curChar == '.') {
						if (!decimalPointSeparatorFound) {
							decimalPointSeparatorFound = true;
						}
						continue;
					} else if (decimalPointSeparatorFound) {
						if (curChar != '0') {
							break;
						}
                        decimalPointPosition++;
					}
				}
			}

			// find appendix. Its the text which should be displayed as appenidix after the value.
			char[] chars = numberFormat.ToCharArray ();
			string format = ".,#0";
			for (int i = chars.Length - 1; i >= 0; i--) {
				char curChar = chars [i];
				if (format.Contains (curChar.ToString ())) {
					leadingText = numberFormat.Substring (i + 1, chars.Length - i - 1);
					leadingText = leadingText.Replace ("\\", "");
					break;
				}
			}
           
		}


	}
}
