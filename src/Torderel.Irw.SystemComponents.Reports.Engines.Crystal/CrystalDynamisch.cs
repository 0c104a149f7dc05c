/*
 * Lays out a prepared report template at run time from a bound data list and XML layout nodes.
 * MakeDynReport reads column indexes and group columns from a node. It measures the formatted text
 * of each chosen column over every row and shares the report width among detail and header fields
 * in proportion to those lengths. MakeFlexReport filters and sorts the list through Select and
 * Sort, maps the schema's columns onto the list's properties in a ColumnBinding, and sets groups,
 * formulas, captions, widths and visibility from Group, Formula and Binding children. Both write
 * formula text through WriteFormula, which checks each formula it finds and throws when the check
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml.XPath;

using TORDEREL.Crystal.Interop.CRAXDRT11;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using DRT = TORDEREL.Crystal.Interop.CRAXDRT11;

using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Interop;
using Torderel.Framework.Windows.Controls;
using System.Collections;
using System.Data;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
	/// <summary>Engine für Crystal</summary>
	static public class CrystalDynamisch
	{
		/// <summary>Erstellt einen dynamischen Bericht</summary>
		/// <param name="bindingList">Datenquelle für Bericht</param>
		/// <param name="navDynamisch">Datenknoten für Bericht</param>
		/// <param name="oneReport">Bericht</param>
		/// <param name="withReportWithoutMargin">Breite des Reports ohne Rand</param>
		static public void MakeDynReport(IBindingList bindingList, XPathNavigator navDynamisch, DRT.Report oneReport, int withReportWithoutMargin, IDataelementManager dataelementManager)
		{
			#region Sicherstellung der Bindinglist TypedList

			// The item properties are found in this order: from ITypedList, from the list's first
			// generic type argument, from the first item, or from a freshly added item. If none of
			// these applies, properties stays null.
			PropertyDescriptorCollection properties = null;
			ITypedList typedList = bindingList as ITypedList;
			if (typedList != null)
			{ properties = typedList.GetItemProperties(null); }
			else
			{
				// The first generic argument stands for the item type, so a generic list yields
				// its properties even when it is empty. The AddNew branch below adds an item to
				// the list only to get an object to inspect.
				if (bindingList.GetType().IsGenericType)
				{
					Type type = bindingList.GetType().GetGenericArguments()[0];
					properties = TypeDescriptor.GetProperties(type);
				}
				else if (bindingList.Count > 0)
				{ properties = TypeDescriptor.GetProperties(bindingList[0]); }
				else if (bindingList.AllowNew)
				{ properties = TypeDescriptor.GetProperties(bindingList.AddNew()); }
			}

			#endregion bindingList zu TypedList konvertieren

			// Only the static default manager is checked here, while the measuring below uses the
			// dataelementManager parameter. Without a default manager no layout work starts.
			if (DataelementValueTypeConverter.DefaultDataelementManager == null)
			{ throw new Exception("MakeDynReport_Der DefaultDataelementManager ist null"); }

			#region auf 2008

			// GetAttribute returns an empty string for a missing attribute, so absent GroupBy
			// attributes lead to suppressed group sections further down.
			string columns = String.Empty;
			string groupBy1 = String.Empty;
			string groupBy2 =	String.Empty;

			if (navDynamisch != null)
			{
				// BESCHREIBUNG DES DYNAMISCHEN KNOTENS:
				// Name der Spalten									{3,2,1-3,2,1,All}
				columns = navDynamisch.GetAttribute("Columns", "");

				// Gruppe Eins											{Spaltennummer}
				groupBy1 = navDynamisch.GetAttribute("GroupBy1", "");

				// Gruppe Zwei											{Spaltennummer}
				groupBy2 = navDynamisch.GetAttribute("GroupBy2", "");
			}
			//Alle Schlüssel Informationen holen
			int index = 0;
			// "All" expands to consecutive numbers starting at 0, one for each browsable property.
			// For example, three browsable properties give "0,1,2". Non-browsable properties are
			// skipped in the count, but the numbers are still used as positions in the full
			// collection.
			if (columns == "All")
			{
				StringBuilder cols = new StringBuilder(30);
				foreach (PropertyDescriptor pDes in properties)
				{
					if (pDes.IsBrowsable)
					{
						cols.Append(index.ToString() + ",");
						index++;
					}
				}
				// Removes the trailing comma that the loop leaves after the last number.
				StringBuilder sb = cols.Remove(cols.Length - 1, 1);
				columns = sb.ToString();
			}
			// Each entry is a property position in text form. The entries are parsed with
			// Convert.ToInt32 in both loops below.
			string[] sSt = columns.Split(',');
			int colCounter = 0;
			int refDDelId;
			PropertyDescriptor oDes;
			/*
			 * Jetzt die Total-Maximalen Längen in Relation zueinander setzen 
			 * (es könnten mehr Felder ausgewählt sein als verfügbar)
			 */
			/*
			 * colMaxWidth[]	beinhaltet die Breite für jede mögliche Col im Report
			 * colCount			zählt die realen Felder
			 * colLetterCount	Anzahl der Buchstaben, die maximal je Feld dargestellt werden sollen
			 * colCounter		Anzahl der realen Felder die im Report verwendet werden sollen
			 * colWapp			soll der Wappen - bzw: Freiraum zwischen den Feldern sein
			 * invGapWidth		die Summe der Wappen
			 * leftField		X-Koordinate eines zu bearbeitenden Feldes
			 */

			int colCount = ((DRT.IReportObjects)((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["DetailSection1"]).ReportObjects).Count;
			// The number of columns used is the smaller of the template's detail object count and
			// the number requested. For example, 8 detail objects and 10 requested columns give 8.
			if (colCount < sSt.Length)
			{ colCounter = colCount; }
			else
			{ colCounter = sSt.Length; }

			const int colWapp = 50;
			// The gaps lie only between fields. Four columns need three gaps of 50, which makes
			// 150.
			int invGapWidth = (colCounter - 1) * colWapp;
			int leftField = 0;
			index = 0;

			int colLetterCount;
			int colMaxLetterCount = 0;
			int slLen;
			// This array is indexed by the order of processing, not by property position. The
			// layout loop reads it through colIndex in the same order.
			int[] colMaxWidth = new int[sSt.Length];
			//maximale Länge suchen
			foreach (string colInd in sSt)
			{
				// Measuring stops at the first position beyond the property count, or once
				// colCounter columns have been measured.
				refDDelId = Convert.ToInt32(colInd);
				if (refDDelId >= properties.Count) { break; }      // Die erste ist die letzte nummer zählt also 0 - n
				// The minimum of 1 keeps width nonzero, because width later divides
				// colMaxLetterCount*10000.
				colLetterCount = 1;
				oDes = properties[refDDelId];
				for (int i = 0; i < bindingList.Count; i++)
				{
					// A data element assigned to this row and property supplies the format string.
					// Without one, a default format for the property's type is used.
					IDataelement cDDe = dataelementManager.GetAssignedDataelement(bindingList[i], oDes);
					string cFormat;
					if (cDDe != null) { cFormat = cDDe[CommonExtensionNodeNames.format]; }
					else { cFormat = TypeFormatter.GetFormatString(oDes.PropertyType); }
					object cv = oDes.GetValue(bindingList[i]);
					if (cv == null) { cv = ""; }
					// An int property whose data element declares DateTime is read as the decimal
					// digits YYYYMMDD: iv / 10000 gives the year, the middle two digits give the
					// month and the last two the day. Digits that do not form a valid date make
					// the DateTime constructor throw.
					if (oDes.PropertyType == typeof(int) && cDDe != null && cDDe.DotNetFrameworkType == typeof(DateTime))
					{
						//Aus IRW-Deidatum letztes Jahr umrechnen. Andere Formate wie YYMM können nicht behandelt werden.
						int iv = (int)cv;
						DateTime cvdt = new DateTime(iv / 10000 % 10000, iv / 100 % 100, iv % 100);
						cv = cvdt;
					}
					String cs;
					// A format such as "N2" becomes "{0:N2}", which uses the current culture, so
					// the measured length can change with the culture.
					if (cFormat == null) { cs = cv.ToString(); }
					else { cs = String.Format("{0:" + cFormat + "}", cv); }
					// The length is measured in characters, not in rendered width.
					slLen = cs.Length;
					//maximale Länge feile festlegen
					if (slLen > colLetterCount) { colLetterCount = slLen; }
				}
				//Länge des Caption mit einbeziehen
				if (oDes.DisplayName.Length > colLetterCount) { colLetterCount = oDes.DisplayName.Length; }
				//Fieldbreite ablegen
				colMaxWidth[index] = colLetterCount;
				// This sum of the widest lengths of all measured columns is the denominator for
				// sharing out the width.
				colMaxLetterCount += colLetterCount;
				index++;
				// Requested columns beyond colCounter are ignored, so the measured columns match
				// the template's detail objects.
				if (index >= colCounter)
				{ break; }
			}
			
			int width;
			int invRelCalc;
			int fieldRelWidth;
			Alignment cColFldAlign;
			//berechnen und in Report übertragen
			foreach (DRT.IReportObject rOb in ((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["PageHeaderSection3"]).ReportObjects)
			{
				// The title spans the full usable width. The page-number object and the objects
				// whose names start with XMLRTFHTMLKopf1 are placed 3010 units from the right
				// edge.
				if (rOb.Name == "SKBerichtsName1") { rOb.Width = withReportWithoutMargin; }
				if (rOb.Name == "SeiteNvonM1")
				{
					rOb.Left = withReportWithoutMargin - 3010;
					rOb.Width = 3000;
				}
				if (rOb.Name.StartsWith("XMLRTFHTMLKopf1"))
				{
					rOb.Left = withReportWithoutMargin - 3010;
					rOb.Width = withReportWithoutMargin;
				}
			}
			// invRelCalc is the width left for fields once every gap has been subtracted.
			invRelCalc = withReportWithoutMargin - invGapWidth;
			int colIndex = 0;
			foreach (string colKey in sSt)
			{
				refDDelId = Convert.ToInt32(colKey);
				if (refDDelId >= properties.Count) { break; }
				// The field width is roughly invRelCalc * width / colMaxLetterCount in integer
				// arithmetic. Example: with a usable width of 10000 and three columns, invRelCalc
				// is 9900. Letter counts of 10, 20 and 30 sum to 60. The first column gives
				// 60*10000/10 = 60000 and 99000000/60000 = 1650; the others give 3300 and 4950.
				// invRelCalc*10000 is computed as an int, so it only stays in range while
				// invRelCalc is at most 214748.
				width = colMaxWidth[colIndex];
				/*
				 * invRelCalc		Der kumulierten Arbeitsplatz für die Daten					= Ges. Sichtbaren Bereich mit  - gerundeten Wappen
				 * colMaxLetterCount	die Summe der zu schreibenden Zeichen
				 * width			die Zeichenbreite eines Feldes
				 * fieldRelWidth	die Feldbreite eines einzelnen Feldes
				 * colIndex			das wievielte Feld es ist im Zählvorgang
				 */
				fieldRelWidth = invRelCalc * 10000 / (colMaxLetterCount * 10000 / width);
				int PropDescr = refDDelId;
				oDes = properties[PropDescr];
				// colIndex is raised before use, so the first column maps to "Detail1", "SK1" and
				// report object position 1.
				colIndex++;
				string colIndexString = "Detail" + colIndex.ToString();
				// The detail formula points at the data field Table01.Col<n>_Format_Col, where n
				// is the property position, not the column's order.
				WriteFormula(oneReport, colIndexString, "{Table01.Col" + refDDelId.ToString() + "_Format_Col}");
				DRT.IReportObject crOb = ((DRT.IReportObjects)((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["DetailSection1"]).ReportObjects)[colIndex] as DRT.IReportObject;
				crOb.Left = leftField;
				crOb.Width = fieldRelWidth;
				DRT.IFieldObject rOField = crOb as DRT.IFieldObject;
				if (rOField != null)
				{
					// Passing null as the item asks for the data element by property alone. Its
					// .NET type decides the alignment before the property type does.
					IDataelement ddeel = dataelementManager.GetAssignedDataelement(null, oDes);
					if (ddeel != null)
					{ cColFldAlign = TypeFormatter.GetFormatAlignment(ddeel.DotNetFrameworkType); }
					else
					{ cColFldAlign = TypeFormatter.GetFormatAlignment(oDes.PropertyType); }
					// Defaultwert = links
					rOField.HorAlignment = CRAlignment.crLeftAlign;
					if (cColFldAlign == Alignment.Right)
					{ rOField.HorAlignment = CRAlignment.crRightAlign; }
				}
				colIndexString = "SK" + colIndex.ToString();
				// The header caption is written as a quoted literal of the property's display
				// name.
				WriteFormula(oneReport, colIndexString, "\"" + oDes.DisplayName + "\"");
				crOb = ((DRT.IReportObjects)((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["PageHeaderSection1"]).ReportObjects)[colIndex] as DRT.IReportObject;
				crOb.Left = leftField;
				crOb.Width = fieldRelWidth;

				rOField = crOb as DRT.IFieldObject;
				if (rOField != null)
				{
					// Header captions are always centred and underlined twice, whatever the detail
					// alignment is.
					rOField.HorAlignment = CRAlignment.crHorCenterAlign;
					rOField.BottomLineStyle = CRLineStyle.crLSDoubleLine;
				}
				// Continuing the example above: the fields start at 0, 1700 and 5050, because each
				// start adds the previous width plus the 50 gap.
				leftField += fieldRelWidth + colWapp;

				if (colIndex >= colCounter)
				{ break; }
			}
			//Colsfelder mit groupBy1-Bezeichnung versehen
			if (groupBy1.Length != 0)
			{
				WriteFormula(oneReport, "GroupBy1", "{Table01.Col" + groupBy1.ToString() + "_Format_Col}");
				((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["GroupHeaderSection1"]).Suppress = false;
				((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["GroupFooterSection1"]).Suppress = false;
			}
			else
			{
				((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["GroupHeaderSection1"]).Suppress = true;
				((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["GroupFooterSection1"]).Suppress = true;
			}
			// Group two works like group one but refers to the field Table01.Col<n>_Col.
			if (groupBy2.Length != 0)
			{
				WriteFormula(oneReport, "GroupBy2", "{Table01.Col" + groupBy2.ToString() + "_Col}");
				((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["GroupHeaderSection2"]).Suppress = false;
				((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["GroupFooterSection2"]).Suppress = false;
			}
			else
			{
				((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["GroupHeaderSection2"]).Suppress = true;
				((DRT.ISection)((DRT.ISections)((DRT.IReport)oneReport).Sections)["GroupFooterSection2"]).Suppress = true;
			}

			#endregion
		}

		/// <summary>
		/// Filtert eine IBindingList
		/// Beispiel eines Filterausdruck: Name StartsWith 'Max' AND Count LessThanOrEqualTo '4'
		/// Das Element enthält keinen Datentyp. Eine Verwendung bei Datums/Zeitstempel ist nicht zulässig.
		/// Kann nicht auf des Element zugreifen, das zwei Customer verknüpft. 
		/// </summary>
		/// <param name="bindingList"></param>
		/// <param name="filterExpression"></param>
		/// <returns></returns>
		private static IBindingList Select(IBindingList bindingList, string filterExpression)
		{
			// An empty or null expression yields no subfilters, so the input list is returned
			// unchanged.
			IBindingList ret = bindingList;

			#region Split nach 'AND' in die einzelnen Filter, einschließlich der 'Klammer'
			List<string> subfilter = new List<string>();
			if (!String.IsNullOrEmpty(filterExpression))
			{
				// Every occurrence of the uppercase letters AND counts as a separator. Skipping "
				// AND".Length (four characters) from the A also drops the following space. "Name
				// StartsWith 'Max' AND Count LessThanOrEqualTo '4'" splits into "Name StartsWith
				// 'Max'" and "Count LessThanOrEqualTo '4'".
				int andIndex = filterExpression.IndexOf("AND");
				while (andIndex != -1)
				{
					subfilter.Add(filterExpression.Substring(0, andIndex).Trim());
					filterExpression = filterExpression.Substring(andIndex + " AND".Length);
					andIndex = filterExpression.IndexOf("AND");
				}
				// The last piece is kept untrimmed. Parsing below relies on the first two spaces,
				// so a leading space would shift the fields.
				subfilter.Add(filterExpression);
			}

			#endregion
			if (subfilter.Count > 0)
			{
				// A generic list of reference types already satisfies IEnumerable<object>. Any
				// other list is wrapped through Cast<object>.
				IEnumerable<object> enData = bindingList as IEnumerable<object>;
				if (enData == null)
				{ enData = ((IEnumerable)bindingList).Cast<object>(); }
				// gibt es ein gültiges Schema
				PropertyDescriptorCollection props = null;
				//Es wird nur darüber filterung ermöglicht, zum Beispiel Konten_Nr, nicht aber AccountReference.Customer.Konten_Nr
				ITypedList typedList = bindingList as ITypedList;
				// Without an ITypedList there are no descriptors, so no column is ever treated as
				// isKtoNr.
				if (typedList != null)
				{ props = typedList.GetItemProperties(null); }

				if (enData != null)
				{
					foreach (string filter in subfilter)
					{
						// Each subfilter is split at its first two spaces into column, operator
						// and value. "Count LessThanOrEqualTo '4'" gives "Count",
						// "LessThanOrEqualTo" and "4". Everything after the second space is the
						// value, so values may contain spaces. Quotes are trimmed and the value is
						// lowercased.
						int idxFirstSpace = filter.IndexOf(' ');
						int idxSecondSpace = filter.IndexOf(' ', idxFirstSpace + 1);
						string colKey = filter.Substring(0, idxFirstSpace).Trim();
						string sComp = filter.Substring(idxFirstSpace, idxSecondSpace - idxFirstSpace).Trim();
						string filterValue = filter.Substring(idxSecondSpace).Trim(' ', '\'');
						filterValue = filterValue.ToLower();

						bool isKtoNr = false;
						if (props != null)
						{
							object cProp = props[colKey];
							// The descriptor is read dynamically for a DataElement member. A data
							// element whose ProjectDeid is 262 forces string comparison for every
							// operator.
							IDataelement ddel = ((dynamic)cProp).DataElement;
							if (ddel != null)
							{
								if (ddel.ProjectDeid == 262) { isKtoNr = true; }
							}
						}

						decimal? fVal = null;
						decimal d;
						// A value that parses as a decimal in the current culture is compared
						// numerically, unless the column is isKtoNr.
						if (decimal.TryParse(filterValue, out d))
						{
							fVal = d;
						}

						Func<object, bool> func = null;
						// Each operator picks the numeric comparer when the value parsed and the
						// column is not isKtoNr, and the string comparer otherwise. An unknown
						// operator leaves func null, and that subfilter is dropped.
						switch (sComp)
						{
							case "StartsWith":

								if (isKtoNr == false && fVal != null)
								{ func = NumericCompare.MakeCompare(NumericCompare.StartsWith, colKey, fVal); }
								else
								{
									func = StringCompare.MakeCompare(StringCompare.StartsWith, colKey, filterValue, isKtoNr);
								}
								break;
							case "Contains":
								if (isKtoNr == true || fVal == null)
								{ func = StringCompare.MakeCompare(StringCompare.Contains, colKey, filterValue, isKtoNr); }
								else
								{
									func = NumericCompare.MakeCompare(NumericCompare.Contains, colKey, fVal);
								}
								break;

							case "Equals":
								if (isKtoNr == true || fVal == null)
								{ func = StringCompare.MakeCompare(StringCompare.Equals, colKey, filterValue, isKtoNr); }
								else
								{
									func = NumericCompare.MakeCompare(NumericCompare.Equals, colKey, fVal);
								}
								break;
							case "GreaterThan":
								if (isKtoNr == false && fVal != null)
								{ func = NumericCompare.MakeCompare(NumericCompare.GreaterThan, colKey, fVal); }
								else
								{
									func = StringCompare.MakeCompare(StringCompare.GreaterThan, colKey, filterValue, isKtoNr);
								}
								break;
							case "GreaterThanOrEqualTo":
								if (isKtoNr == false && fVal != null)
								{ func = NumericCompare.MakeCompare(NumericCompare.GreaterThanOrEqualTo, colKey, fVal); }
								else
								{
									func = StringCompare.MakeCompare(StringCompare.GreaterThanOrEqualTo, colKey, filterValue, isKtoNr);
								}
								break;
							case "LessThan":
								if (isKtoNr == false && fVal != null)
								{ func = NumericCompare.MakeCompare(NumericCompare.LessThan, colKey, fVal); }
								else
								{
									func = StringCompare.MakeCompare(StringCompare.LessThan, colKey, filterValue, isKtoNr);
								}
								break;
							case "LessThanOrEqualTo":
								if (isKtoNr == false && fVal != null)
								{
									func = NumericCompare.MakeCompare(NumericCompare.LessThanOrEqualTo, colKey, fVal);
								}
								else
								{
									func = StringCompare.MakeCompare(StringCompare.LessThanOrEqualTo, colKey, filterValue, isKtoNr);
								}
								break;
							case "NotEquals":
								if (isKtoNr == false && fVal != null)
								{ func = NumericCompare.MakeCompare(NumericCompare.NotEquals, colKey, fVal); }
								else
								{
									func = StringCompare.MakeCompare(StringCompare.NotEquals, colKey, filterValue, isKtoNr);
								}
								break;

							default:
								break;
						}
						// Chaining Where makes every subfilter a condition that must hold.
						// Evaluation is deferred until the filtered rows are copied into the new
						// list below, so comparison errors surface at that point.
						if (func != null)
						{ enData = enData.Where(func); }
					}

					//das Bindingsele mit gefilteten Zeilen füllen;
					ret = new TypedList<object>(bindingList as ITypedList, new List<object>(enData));
				}
			}
			// The result is either the original list or a new TypedList that carries the original
			// descriptors and list name.
			return ret;
		}

		/// <summary>
		/// Sortiert eine IBindingList
		/// Im Sortstring muss angegeben werden "ColName [ASC oder DESC][,ColName [ASC|DESC]]"
		/// Das Element enthält keinen Datentyp. Eine Verwendung bei Datums/Zeitstempel ist nicht zulässig.
		/// Kann nicht auf des Element zugreifen, das zwei Customer verknüpft. 
		/// Die Kontonummern haben die XMLRTF-Formate und jede Zahl hat die min Laenge.
		/// </summary>
		/// <param name="bindingList"></param>
		/// <param name="orderBy"></param>
		/// <returns></returns>
		private static IBindingList Sort(IBindingList bindingList, string orderBy)
		{
			// A null list returns null, and an empty list is returned as is before any key is
			// parsed.
			if (bindingList == null)
				return null;
			IEnumerable<object> enData = bindingList as IEnumerable<object>;
			if (enData == null)
			{ enData = ((IEnumerable)bindingList).Cast<object>(); }
			if (enData == null)
				return bindingList;
			// Each comma-separated part is "ColName [ASC|DESC]". The first recognised part starts
			// the ordering and later parts refine it with ThenBy.
			string[] pts = orderBy.Split(',');
			IOrderedEnumerable<object> oen = null;
			if (bindingList.Count == 0)
				return bindingList;

			PropertyDescriptorCollection props = null;
			//Es wird nur darüber sortiert, zum Beispiel Konten_Nr, nicht aber AccountReference.Customer.Konten_Nr
			ITypedList typedList = bindingList as ITypedList;
			if (typedList != null)
			{ props = typedList.GetItemProperties(null); }

			foreach (string colName in pts)
			{
				string[] popts = colName.Trim().Split(' ');
				string colKey = popts[0].Trim();
				string order = (popts.Length > 1 ? popts[1].Trim() : "");
				bool isFieldNumber = false;
				bool isFieldString = false;
				// The data element's business type decides the sort key. Integer, quantity and
				// date fields with DateTime format sort by decimal value. Textual, time, timestamp
				// and other date fields sort by display text, and so do properties without a data
				// element. Without descriptors, or for other business types, neither flag is set
				// and that part is skipped.
				if (props != null)
				{
					object cProp = props[colKey];
					IDataelement ddel = ((dynamic)cProp).DataElement;
					if (ddel != null)
					{
						if (ddel.BusinessDatatype == BusinessDatatypes.BigIntegerField
							|| ddel.BusinessDatatype == BusinessDatatypes.HugeIntegerField
							|| ddel.BusinessDatatype == BusinessDatatypes.LargeIntegerField
							|| ddel.BusinessDatatype == BusinessDatatypes.QuantityField)
						{
							isFieldNumber = true;
						}
						else if (ddel.BusinessDatatype == BusinessDatatypes.TextualField
							|| ddel.BusinessDatatype == BusinessDatatypes.TimeField
							|| ddel.BusinessDatatype == BusinessDatatypes.TimestampField)
						{
							isFieldString = true;
						}
						else if (ddel.BusinessDatatype == BusinessDatatypes.DateField)
						{
							if (ddel.BusinessFormat == BusinessFormats.DateTime)
							{ isFieldNumber = true; }
							else
							{ isFieldString = true; }
						}
					}
					else
					{
						// alles wird nach dem Anzeigetext sortiert
						isFieldString = true;
					}
				}

				if (isFieldString)
				{
					// Text keys use the UI value, so they sort by what is shown. Null and DBNull
					// become "" and sort first in ascending order.
					Func<object, string> func = delegate(object to)
					{
						object val = ((dynamic)to).GetValueForUI(colKey);

						if (val == null || val == System.DBNull.Value)
							return "";

						return val.ToString();
					};

					// Only an empty direction or "ASC" in any case sorts ascending. Every other
					// word, such as "desc", sorts descending.
					if (String.IsNullOrEmpty(order) || order.ToUpper() == "ASC")
					{
						oen = oen == null
							? enData.OrderBy(func)
							: oen.ThenBy(func);
					}
					else
					{
						oen = oen == null
							? enData.OrderByDescending(func)
							: oen.ThenByDescending(func);
					}
				}
				else if (isFieldNumber)
				{
					// Numeric keys use the item's indexer, not the UI text. Null and DBNull become
					// a null decimal, which sorts before every number in ascending order.
					Func<object, decimal?> func = delegate(object to)
					{
						object val = ((dynamic)to)[colKey];

						if (val == null || val == System.DBNull.Value)
							return null;

						return Convert.ToDecimal(val);
					};

					if (String.IsNullOrEmpty(order) || order.ToUpper() == "ASC")
					{
						oen = oen == null
							? enData.OrderBy(func)
							: oen.ThenBy(func);
					}
					else
					{
						oen = oen == null
							? enData.OrderByDescending(func)
							: oen.ThenByDescending(func);
					}
				}
			}

			// If no part produced a key, oen stays null and the list is returned unsorted.
			if (oen != null)
				bindingList = new TypedList<object>(bindingList as ITypedList, new List<object>(oen));

			return bindingList;
		}

		/// <summary>Erstellt einen Flexiblen Bericht</summary>
		/// <param name="bindingList">Die Datenquelle</param>
		/// <param name="navFlex">Datenknoten des Berichts</param>
		/// <param name="oneReport">Bericht</param>
		/// <param name="fullSchemaPathName"></param>
		/// <returns>Attributmenge</returns>
		public static IBindingList MakeFlexReport(IBindingList bindingList, XPathNavigator navFlex, DRT.Report oneReport, string fullSchemaPathName)
		{
			#region sorting und filtering

			// Filtering runs before sorting, using the Name attributes of the Filter and Sort
			// child nodes. Any failure in either step, including deferred comparison errors, is
			// rethrown as one ApplicationException.
			if (navFlex != null)
			{
				try
				{
					// Filteranweisung für die bindingList bereitstellen
					// Format der Filteranweisung: 'Property operator value' [[ 'operator ( Property operator value ) [operator ( Property operator value)]']]

					XPathNavigator navFlexFilter = navFlex.SelectSingleNode("./Filter/@Name");
					string filterExpression = (navFlexFilter != null) ? navFlexFilter.Value : string.Empty;

					XPathNavigator navFlexOrderBy = navFlex.SelectSingleNode("./Sort/@Name");
					string orderBy = (navFlexOrderBy != null) ? navFlexOrderBy.Value : string.Empty;

					// Sortierung der BindingList vornehmen
					if (filterExpression != string.Empty)
						bindingList = Select(bindingList, filterExpression);
					if (orderBy != string.Empty)
						bindingList = Sort(bindingList, orderBy);
				}
				catch (Exception ex)
				{
					string sMsg = "unable to set filterexpression";
					throw new ApplicationException(sMsg, ex);
				}
			}

			// Wenn der Bericht ohne vereinbarte Auswertung ausgegeben werden soll...
			if (bindingList == null)
			{
				// A null list is replaced by an empty table view with a single Description column,
				// so the schema mapping below still has a list to bind.
				DataTable dt = new DataTable("Leer");
				dt.Columns.Add("Description");
				bindingList = dt.DefaultView;
			}

			#endregion sorting und filtering

			#region Sicherstellung der Bindinglist TypedList

			// Same derivation as in MakeDynReport, except that properties starts as an empty
			// collection, so later lookups by name return null instead of failing on null.
			ITypedList typedList = bindingList as ITypedList;
			PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);

			PropertyDescriptorCollection pdcs = new PropertyDescriptorCollection(null);
			if (typedList != null)
			{ properties = typedList.GetItemProperties(null); }
			else
			{
				if (bindingList.GetType().IsGenericType)
				{
					Type type = bindingList.GetType().GetGenericArguments()[0];
					properties = TypeDescriptor.GetProperties(type);
				}
				else if (bindingList.Count > 0)
				{ properties = TypeDescriptor.GetProperties(bindingList[0]); }
				else if (bindingList.AllowNew)
				{ properties = TypeDescriptor.GetProperties(bindingList.AddNew()); }
			}

			#endregion bindingList zu TypedList konvertieren

			#region Transfer Columns Properties into PropertyDescriptorCollection

			// The first table of the XML schema file defines every report column to bind, whether
			// or not the list has a matching property.
			DataSet cSchema = new DataSet("Schema");
			cSchema.ReadXmlSchema(fullSchemaPathName);
			DataColumnCollection columns = cSchema.Tables[0].Columns;

			foreach (DataColumn cDCl in columns)
			{
				try
				{
					string cName = cDCl.ColumnName;
					// A column name is split at its last underscore: "Row3_String" gives binding
					// name "Row3" and type "String". A name without an underscore makes Substring
					// throw, and the catch wraps that error.
					int indPos = cName.LastIndexOf('_');
					string cType;
					string bindingName = cName.Substring(0, indPos);
					string funcType = cName.Substring(indPos + 1);
					// A Binding node matching both Name and Typ wins. Otherwise a StaticBinding
					// node with the same attributes is used.
					XPathNavigator navBinding = (navFlex != null) ? navFlex.SelectSingleNode("./Binding[@Name='" + bindingName + "' and @Typ='" + funcType + "' ]") : null;
					if (navBinding == null && navFlex != null)
					{ navBinding = navFlex.SelectSingleNode("./StaticBinding[@Name='" + bindingName + "' and @Typ='" + funcType + "' ]"); }
					if (navBinding != null)
					{
						// Source names the list property. If the property exists, the schema
						// column reads it. If not, a non-empty Source gets Visible set to false in
						// the XML, which the layout loop later reads to suppress the field and
						// leave it out of the positioning; a placeholder descriptor keeps the
						// column present.
						cType = navBinding.GetAttribute("Source", "");
						PropertyDescriptor cProp = properties[cType];
						if (cProp != null)
						{ pdcs.Add(new CrystalPropertyDescriptor(cType, cName, cProp)); }
						else
						{
							if (cType != String.Empty && navBinding != null)
							{
								if (navBinding.MoveToAttribute("Visible", ""))
								{ navBinding.SetValue("false"); }
								else
								{
									navBinding.CreateAttribute("", "Visible", "", "false");
								}
							}
							pdcs.Add(new CrystalPropertyDescriptorAdd(cName));
						}
					}
					else
					{
						// dies wird wohl nicht mehr ausgelöst; es gibt jetzt ein eigenen Element <StaticBinding .../>
						pdcs.Add(new CrystalPropertyDescriptorAdd(cName));
					}
				}
				catch (Exception ex)
				{
					string errorMessage = String.Format("Error in 'MakeFlexReport': binding {0}", cDCl);
					throw new ApplicationException(errorMessage, ex);
				}
			}

			// This wrapper, which exposes the schema columns over the filtered and sorted list, is
			// what the method returns.
			ColumnBinding newList = new ColumnBinding(bindingList, pdcs);

			// All group areas and all caption, row and sum fields are hidden first. Only what the
			// Group and Binding nodes switch on below becomes visible again.
			foreach (DRT.Area cArea in ((DRT.IReport)oneReport).Areas)
			{
				if (cArea.Name.StartsWith("Group"))
					cArea.Suppress = true;
			}
			foreach (Section cSection in ((DRT.IReport)oneReport).Sections)
			{
				foreach (IReportObject o in cSection.ReportObjects)
				{
					IFieldObject fo = o as IFieldObject;
					if (fo != null)
					{
						if (fo.Name.StartsWith("Caption") || fo.Name.StartsWith("Row") || fo.Name.StartsWith("Summevon") || fo.Name.StartsWith("SHOWSumme"))
						{
							fo.Suppress = true;
						}
					}
				}
			}
			string colName = "";
			int colLeftMargin = 0;
			int colLeftMarginCaps = 0;
			string oldColName = "";
			string caption;
			string sValue = "";
			// grundsätzlich wird der Default im XSLT mitgeliefert. Wird dieser nicht angegeben, wird die Position des
			// Reports nicht verändert.
			if (navFlex != null)
			{
				// Each Group node writes its formula named by Name. If Wert matches a Binding's
				// Source, it is replaced by that Binding's Name. A "Row" name becomes a field
				// reference, so Row3 yields "{Table01.Row3_String}". Any other non-empty text is
				// used as formula text.
				XPathNodeIterator navFlexGroupIter = navFlex.CreateNavigator().Select("./Group");
				string groupSortingIndicator = "";
				foreach (XPathNavigator cXPN in navFlexGroupIter)
				{
					try
					{
						string refToColFormula = "";
						groupSortingIndicator = cXPN.GetAttribute("Name", "");
						caption = cXPN.GetAttribute("Wert", "");
						caption = caption.Trim();

						string groupSorting = cXPN.GetAttribute("Sortierung", "");
						string groupFootVisible = cXPN.GetAttribute("FootVisible", "");

						if (caption != string.Empty)
						{
							XPathNavigator navBinding = navFlex.SelectSingleNode("./Binding[@Source='" + caption + "']") as XPathNavigator;
							if (navBinding != null)
							{
								caption = navBinding.GetAttribute("Name", "");
							}
						}
						if (caption.StartsWith("Row"))
						{ refToColFormula = "{Table01." + caption + "_String}"; }
						else if (caption == string.Empty)
						{ refToColFormula = ""; }
						else
						{ refToColFormula = caption; }
						WriteFormula(oneReport, groupSortingIndicator, refToColFormula);

						// Sortierung "0" or "1" writes the group's sort-order formula. Any other
						// value leaves that formula untouched.
						if (groupSorting == "0")
							refToColFormula = "crAscendingOrder";
						else if (groupSorting == "1")
							refToColFormula = "crDescendingOrder";
						else
							refToColFormula = "";

						if (refToColFormula != string.Empty)
						{
							WriteFormula(oneReport, groupSortingIndicator + "Sortierung", refToColFormula);
						}

						if (caption != string.Empty)
						{
							// The group name's last character picks the area, so "GroupBy2" shows
							// GH2 and GF2. The footer is shown unless FootVisible is exactly
							// "false".
							string certainGroupDigit = groupSortingIndicator.Substring(groupSortingIndicator.Length - 1, 1);
							((DRT.IArea)((DRT.IAreas)((DRT.IReport)oneReport).Areas)["GH" + certainGroupDigit]).Suppress = false;
							if (groupFootVisible != "false")
							{
								((DRT.IArea)((DRT.IAreas)((DRT.IReport)oneReport).Areas)["GF" + certainGroupDigit]).Suppress = false;
							}
						}

					}
					catch (Exception ex)
					{
						string errorMessage = String.Format("Error in 'MakeFlexReport': creating groups {0}", groupSortingIndicator);
						throw new ApplicationException(errorMessage, ex);
					}
				}
			}

			if (navFlex != null)
			{
				// Formula nodes are written verbatim in document order, so a later node with the
				// same Name overwrites an earlier one.
				XPathNodeIterator navFlexFormulaIter = navFlex.CreateNavigator().Select("./Formula");
				string formulaName = "";
				foreach (XPathNavigator cXPN in navFlexFormulaIter)
				{
					formulaName = cXPN.GetAttribute("Name", "");
					sValue = cXPN.GetAttribute("Wert", "");
					WriteFormula(oneReport, formulaName, sValue);
				}
			}
			//Diese Felder werden gezählt.
			int cColWidth = 0;
			int cColWidthLbl = 0;
			if (navFlex != null)
			{
				XPathNodeIterator navFlexBindingIter = navFlex.CreateNavigator().Select("./Binding");
				foreach (XPathNavigator cXPN in navFlexBindingIter)
				{
					try
					{
						colName = cXPN.GetAttribute("Name", "");
						string funcType = cXPN.GetAttribute("Typ", "");
						caption = cXPN.GetAttribute("Caption", "");
						string formatStr = cXPN.GetAttribute("Format", "");
						string colWidth = cXPN.GetAttribute("Width", "");
						// The data width starts from Width or the default "5". A non-empty Width
						// under DetailLayout replaces the data width, and one under HeaderLayout
						// replaces the caption width.
						if (colWidth == string.Empty) { colWidth = "5"; }
						string colWidthLbl = colWidth;
						string colWidthDataUnconverted = colWidth;
						XPathNavigator nvDetLay = cXPN.CreateNavigator().SelectSingleNode("./DetailLayout");
						if (nvDetLay != null)
						{
							colWidth = nvDetLay.GetAttribute("Width", "");
							if (colWidth != string.Empty)
							{
								colWidthDataUnconverted = nvDetLay.GetAttribute("Width", "");
							}
						}
						XPathNavigator nvHeadLay = cXPN.CreateNavigator().SelectSingleNode("./HeaderLayout");
						if (nvHeadLay != null)
						{
							colWidth = nvHeadLay.GetAttribute("Width", "");
							if (colWidth != string.Empty)
							{
								colWidthLbl = nvHeadLay.GetAttribute("Width", "");
							}
						}
						// Widths are scaled by 5668/100 in integer arithmetic. A width of 5 gives
						// 283 and a width of 10 gives 566.
						if (colWidthDataUnconverted != string.Empty)
						{ cColWidth = Convert.ToInt32(colWidthDataUnconverted) * 5668 / 100; }
						if (colWidthLbl != string.Empty)
						{ cColWidthLbl = Convert.ToInt32(colWidthLbl) * 5668 / 100; }

						string visible = cXPN.GetAttribute("Visible", "");
						string sumVisible = cXPN.GetAttribute("SummeVisible", "");
						string cType = cXPN.GetAttribute("Source", "");
						// The prefix is the text before "Col": "Row1Col2" gives "Row1". A new
						// prefix resets both margins to 0, so each prefix lays out from the left.
						// Bindings sharing a prefix therefore need to be adjacent to continue one
						// line. A name without "Col" throws, and the catch wraps that error.
						string colPrefix = colName.Substring(0, colName.IndexOf("Col"));
						visible = visible.ToLower();
						sumVisible = sumVisible.ToLower();
						if (colPrefix != oldColName)
						{
							oldColName = colPrefix;
							colLeftMargin = 0;
							colLeftMarginCaps = 0;
						}
						string captionAlignment = cXPN.GetAttribute("CaptionAlignment", "").ToLower();
						string alignment = cXPN.GetAttribute("Alignment", "").ToLower();
						foreach (Section cSection in ((DRT.IReport)oneReport).Sections)
						{
							foreach (IReportObject o in cSection.ReportObjects)
							{
								IFieldObject fo = o as IFieldObject;
								if (fo != null)
								{
									string subName = "Caption" + colName;
									string borderName = colName + funcType;
									string subSumName = "Summevon" + colName + funcType;
									string sumVisName = "SHOWSumme" + colName;

									if (fo.Name.StartsWith(subName))
									{
										// Wenn kein caption gefunden wird versuch die Ermittlung der Kontobezeichnungen in den 
										// Colnamen zu finden
										if (caption == string.Empty && properties[cType] != null)
										{ caption = properties[cType].DisplayName; }
										WriteFormula(oneReport, subName, "\"" + caption + "\"");
										fo.Width = cColWidthLbl;
										fo.Left = colLeftMarginCaps;
										if (captionAlignment == "left")
										{
											fo.HorAlignment = CRAlignment.crLeftAlign;
										}
										else if (captionAlignment == "center")
										{
											fo.HorAlignment = CRAlignment.crHorCenterAlign;
										}
										else if (captionAlignment == "right")
										{
											fo.HorAlignment = CRAlignment.crRightAlign;
										}
										if (visible == "false")
										{
											fo.Suppress = true;
										}
										else
										{
											fo.Suppress = false;
										}
									}
									// Sum fields take the data width and data margin. They are
									// shown only when SummeVisible is "true" in any case.
									if (fo.Name.StartsWith(subSumName) || fo.Name.StartsWith(sumVisName))
									{
										fo.Width = cColWidth;
										fo.Left = colLeftMargin;
										if (sumVisible == "true")
										{ fo.Suppress = false; }
										else
										{ fo.Suppress = true; }
										// hacky: currency funktioniert leider nicht im XML-Template. 
										if (formatStr == "c")
										{
											fo.CurrencyPositionType = CRCurrencyPositionType.crTrailingCurrencyOutsideNegative;
											fo.CurrencySymbol = " €";
											fo.CurrencySymbolType = CRCurrencySymbolType.crCSTFloatingSymbol;
										}
									}
									// Data fields are named by column plus type, for example
									// "Row1Col2String". They follow Alignment, while captions
									// follow CaptionAlignment.
									if (fo.Name.StartsWith(borderName))
									{
										if (alignment == "left")
										{
											fo.HorAlignment = CRAlignment.crLeftAlign;
										}
										else if (alignment == "center")
										{
											fo.HorAlignment = CRAlignment.crHorCenterAlign;
										}
										else if (alignment == "right")
										{
											fo.HorAlignment = CRAlignment.crRightAlign;
										}
										if (formatStr == "c")
										{
											fo.CurrencyPositionType = CRCurrencyPositionType.crTrailingCurrencyOutsideNegative;
											fo.CurrencySymbol = " €";
											fo.CurrencySymbolType = CRCurrencySymbolType.crCSTFloatingSymbol;
										}
										fo.Width = cColWidth;
										fo.Left = colLeftMargin;
										if (visible == "false")
										{
											fo.Suppress = true;
										}
										else
										{
											fo.Suppress = false;
										}
									}
								}
							}
						}
						// Hidden bindings do not advance the margins, so the next visible column
						// takes their place. Two visible columns of width 283 start at 0 and 566.
						if (visible != "false")
						{
							colLeftMargin = colLeftMargin + cColWidth + 283; // ca. 0,5 cm Abstand zum nächsten Feld
							colLeftMarginCaps = colLeftMarginCaps + cColWidthLbl + 283;
						}
					}
					catch (Exception ex)
					{
						string errorMessage = String.Format("Error in 'MakeFlexReport': creating Reports {0}", colName);
						throw new ApplicationException(errorMessage, ex);
					}
				}
			}
			// The ColumnBinding is returned, not the filtered list, so callers bind the report to
			// the schema columns.
			return newList;
			#endregion
		}

		/// <summary>Schreibt einen Bericht in einen Berichtsknoten</summary>
		/// <param name="oneReport">Bericht</param>
		/// <param name="formulaName">Formulanamen</param>
		/// <param name="formulaWert">Wert</param>
		static public void WriteFormula(DRT.Report oneReport, string formulaName, string formulaWert)
		{
			DRT.FormulaFieldDefinition cFormFldDefC = null;
			try
			{
				// A missing formula name throws here and is only traced. The caller continues and
				// no check runs.
				cFormFldDefC = ((DRT.IFormulaFieldDefinitions)((DRT.IReport)oneReport).FormulaFields).GetItemByName(formulaName);
				// Die Format-Option Zeichenumbruch helfen leider nix, zumindest nicht bis 
				string cFormString = null;
				// das sind jetzt die Feldnamen, die im Report bekannt sind wie {Table01.Row3_String}
				if (((DRT.IReport)oneReport).ReportTitle.ToLower() == "berichte" && formulaWert.Contains("\n"))
				{
					cFormString = formulaWert.Replace("\n", "\\n");
					cFormString = string.Format("Replace({0},\"\\n\",chr(13))", cFormString);
				}
				else
				{ cFormString = formulaWert; }

				((DRT.IFormulaFieldDefinition)cFormFldDefC).Text = cFormString;
			}
			catch (Exception ex)
			{
				Kernel.Helper.TraceError(ReportsOPCodes.EnginesCommon, ex);
				Kernel.Helper.TraceInfo(ReportsOPCodes.EnginesCommon, string.Format("Error write Formula: Name: {0}  Wert: {1}", formulaName, formulaWert));
			}
			// wichtig bspw: ClosingReseource: Dann gibt es zwar keine Exception, aber das Check stiebt ehrlich dumm...
			if (cFormFldDefC != null)
			{
				string failreason;
				bool blStatus;
				((DRT.IFormulaFieldDefinition)cFormFldDefC).Check(out blStatus, out failreason);
				if (!blStatus)
				{
					string errorMessage = string.Format("Fehler in Formula: Name: {0}  Wert: {1} Ursache:{2}", formulaName, formulaWert, failreason);
					throw new ApplicationException(errorMessage);
				}
			}
		}

		#region Inner classes

		/// <summary>
		/// Hilfsklasse für Stringvergleiche
		/// </summary>
		internal class StringCompare
		{
			/// <summary>
			/// The first argument is the cell text and the second the filter value. MakeCompare
			/// passes both lowercased and without spaces.
			/// </summary>
			internal delegate bool Comp(string sVal, string val);

			#region vergleichsinternationale und case-insensitive Stringvergleiche

			internal static bool StartsWith(string sVal, string val)
			{
				// The string overload of StartsWith and String.Compare compare by the current
				// culture, while Contains and Equals compare ordinally.
				return sVal.StartsWith(val);
			}

			internal static bool Contains(string sVal, string val)
			{
				return sVal.Contains(val);
			}

			internal static bool Equals(string sVal, string val)
			{
				// The tokens "(nichtleer)" and "(leer)" test for non-empty and empty text instead
				// of comparing. NotEquals inverts both.
				if (val.Equals("(nichtleer)"))
				{
					return !String.IsNullOrEmpty(sVal);
				}
				else if (val.Equals("(leer)"))
				{
					return String.IsNullOrEmpty(sVal);
				}
				else
				{
					return sVal.Equals(val);
				}
			}

			internal static bool GreaterThan(string sVal, string val)
			{
				return String.Compare(sVal, val) > 0;
			}

			internal static bool GreaterThanOrEqualTo(string sVal, string val)
			{
				return String.Compare(sVal, val) >= 0;
			}

			internal static bool LessThan(string sVal, string val)
			{
				return String.Compare(sVal, val) < 0;
			}

			internal static bool LessThanOrEqualTo(string sVal, string val)
			{
				return String.Compare(sVal, val) <= 0;
			}

			internal static bool NotEquals(string sVal, string val)
			{
				if (val.Equals("(nichtleer)"))
				{
					return String.IsNullOrEmpty(sVal);
				}
				else if (val.Equals("(leer)"))
				{
					return !String.IsNullOrEmpty(sVal);
				}
				else
				{
					return !sVal.Equals(val);
				}
			}

			/// <summary>
			/// Returns null for null or DBNull so MakeCompare can treat the cell as empty. Any
			/// other value is converted to lowercase text.
			/// </summary>
			internal static string GetAsString(Object to, string colKey)
			{
				object valueFactor = ((dynamic)to).GetValueForUI(colKey);
				if (valueFactor == null || valueFactor == System.DBNull.Value)
				{ return null; }
				return Convert.ToString(valueFactor).ToLower();
			}

			internal static Func<object, bool> MakeCompare(Comp comp, string colKey, string fVal, bool isKtoNr)
			{
				return delegate(Object to)
				{
					string s = GetAsString(to, colKey);
					// An empty cell matches only the token "(leer)", or "(nichtleer)" under NotEquals.
					if (s == null) { return fVal == null || (comp == (Comp)NotEquals ? fVal == "(nichtleer)" : fVal == "(leer)"); }
					// From here on, both sides lose all spaces before comparing. A cell "AB 12"
					// and a filter "ab12" both become "ab12" and are equal under Equals.
					if (fVal == null) { return false; }
					fVal = fVal.Replace(" ", "");
					s = s.Replace(" ", "");
					return comp(s.ToLower(), fVal);
				};
			}
			#endregion
		}

		/// <summary>
		/// Hilfsklasse für Zahlenvergleiche
		/// </summary>
		internal class NumericCompare
		{
			internal delegate bool Comp(decimal sVal, decimal val);

			#region zahlen-vergleiche

			/// <summary>
			/// StartsWith and Contains compare the decimal texts. A cell 1234 starts with 12, and a
			/// decimal's scale is kept, so 12.0 prints as "12.0".
			/// </summary>
			internal static bool StartsWith(decimal val1, decimal val2)
			{
				return val1.ToString().StartsWith(val2.ToString());
			}

			internal static bool Contains(decimal val1, decimal val2)
			{
				return val1.ToString().Contains(val2.ToString());
			}

			internal static bool Equals(decimal val1, decimal val2)
			{
				return val1 == val2;
			}

			internal static bool GreaterThan(decimal val1, decimal val2)
			{
				return val1 > val2;
			}

			internal static bool GreaterThanOrEqualTo(decimal val1, decimal val2)
			{
				return val1 >= val2;
			}

			internal static bool LessThan(decimal val1, decimal val2)
			{
				return val1 < val2;
			}

			internal static bool LessThanOrEqualTo(decimal val1, decimal val2)
			{
				return val1 <= val2;
			}

			internal static bool NotEquals(decimal val1, decimal val2)
			{
				return val1 != val2;
			}

			internal static Func<object, bool> MakeCompare(Comp comp, string colKey, decimal? fVal)
			{
				return delegate(Object to)
				{
					// The UI value is compared, not the raw one. An empty cell matches only when
					// there is no filter number. Convert.ToDecimal accepts numbers or numeric text
					// in the current culture; other text throws FormatException.
					object s = ((dynamic)to).GetValueForUI(colKey);

					if (s == null || s == System.DBNull.Value || s.ToString() == string.Empty)
					{
						return !fVal.HasValue;
					}
					else if (!fVal.HasValue)
					{
						return false;
					}
					else
					{
						decimal svalue = Convert.ToDecimal(s);
						return comp(svalue, fVal.Value);
					}
				};
			}

			#endregion
		}

		/// <summary>
		/// A BindingList over the given items that reports the descriptors and list name of the
		/// source ITypedList, captured once at construction. With a null source, both return null.
		/// </summary>
		internal class TypedList<T> : BindingList<T>, ITypedList
		{
			private readonly PropertyDescriptorCollection _propertyDescriptorCollection;

			private readonly string _listName;

			internal TypedList(ITypedList tl, IList<T> source)
				: base(source)
			{
				if (tl != null)
				{
					_propertyDescriptorCollection = tl.GetItemProperties(null);
					_listName = tl.GetListName(null);
				}
			}

			PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
			{
				return _propertyDescriptorCollection;
			}

			string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
			{
				return _listName;
			}
		}
		#endregion
	}
}
