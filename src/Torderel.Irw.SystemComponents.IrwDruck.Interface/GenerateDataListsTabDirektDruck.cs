/*
 * Builds the two data sources used to print a grid table. One is a lookup table with one row per
 * visible group-by row, plus an optional total row, each keyed by a path string and carrying group
 * descriptions and summary texts. The other is a list of print records, one per visible data row,
 * carrying that row's formatting. Both read the grid and the group/sort settings from the
 * IrwDruckGenerateRdlTabDirektDruck instance passed to the constructor. GenerateLookupGroupRecord
 * also writes m_ExtraDescriptionKey back to that instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using Torderel.Framework.Windows.Controls;
using SystemWindowsForms = System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	/// <summary>
	/// Datenlisten für den Ausdruck einer Spontantabelle
	/// </summary>
	public class GenerateDataListsTabDirektDruck
	{
		#region Member

		/// <summary>
		/// Lookup table column names in column order: Key, Description, ExtraDescription,
		/// MergeDescription, then one per summary key of the rows that created the table. Null
		/// until GenerateLookupGroup first creates the table.
		/// </summary>
		internal String[] m_LookupGroupFieldNames;

		/// <summary>
		/// Supplies the grid and the group/sort settings, and receives m_ExtraDescriptionKey.
		/// </summary>
		private readonly IrwDruckGenerateRdlTabDirektDruck irwDruckGenerateRdlTabDirektDruck;

		#endregion


		#region Constructors

		/// <summary>
		/// Datenlisten für den Ausdruck einer Spontantabelle
		/// </summary>
		/// <param name="irwDruckGenerateRdlTabDirektDruck"></param>
		public GenerateDataListsTabDirektDruck(IrwDruckGenerateRdlTabDirektDruck irwDruckGenerateRdlTabDirektDruck)
		{
			this.irwDruckGenerateRdlTabDirektDruck = irwDruckGenerateRdlTabDirektDruck;
		}

		#endregion


		#region Methods

		/// <summary>
		/// Generieren einer Gruppen-Nachschlagetabelle für den Ausdruck (Kopieren aus irwDruckGenerateRdlTabDirektDruck)
		/// </summary>
		/// <returns>Datentabelle mit Sortiergruppen</returns>
		public DataTable GenerateLookupGroupRecord()
		{
			// Clears the extra-description state before generating rows. GenerateLookupGroup sets
			// the key again if a summary text contains ":"; this class never sets the size.
			irwDruckGenerateRdlTabDirektDruck.m_ExtraDescriptionKey = "";
			irwDruckGenerateRdlTabDirektDruck.m_ExtraDescriptionMaxLength.Width  = 0;
			irwDruckGenerateRdlTabDirektDruck.m_ExtraDescriptionMaxLength.Height = 0;

			// Returned as null when the grid is not an ExtendedGrid over an UltraGrid, or when
			// there are neither sums nor groups. Otherwise the first GenerateLookupGroup call
			// creates it.
			DataTable dataTable = null;

			ExtendedGrid extGrid = irwDruckGenerateRdlTabDirektDruck.m_extGrid as ExtendedGrid;
			if (extGrid != null)
			{
				UltraGrid grid = extGrid.PlatformObject as UltraGrid;
				if (grid != null)
				{
					String keyStringGesamt = String.Empty;
					if (irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasSums)
					{
						// The total row's key "T*" also prefixes every group key, so with sums a
						// first-level group "Berlin" gets the key "T*Berlin*".
						keyStringGesamt = "T*";

						GenerateLookupGroup(ref dataTable, ((UltraGridBase) grid).DisplayLayout.Grid.Rows, keyStringGesamt,
																"Gesamt ", "Gesamt ");
					}

					if (irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
					{
						String descriptionMergeString = String.Empty;

						// The recursive method increments the index before using it. With sums,
						// first-level groups therefore read GroupInformationList[1], leaving index
						// 0 for the total; without sums they read index 0.
						var groupIndex = irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasSums ? 0 : -1;
						GenerateLookupGroupRecursive(ref dataTable, ((UltraGridBase) grid).DisplayLayout.Grid.Rows,
                                                keyStringGesamt, groupIndex,
                                                descriptionMergeString);
					}
				}
			}
			return dataTable;
		}

		private void GenerateLookupGroupRecursive(ref DataTable dataTable, RowsCollection rows, String obBisher, int groupIndex, String descriptionMerge)
		{
			// Level index for the rows in this call; all siblings share it and their children get
			// it plus one.
			groupIndex++;

			foreach (UltraGridRow dataRow in rows)
			{
				// A collapsed group row and its whole subtree produce no lookup rows.
				if (dataRow.IsGroupByRow && dataRow.VisibleIndex >= 0)		// VisibleIndex is negativ when row is collapsed!
				{
					UltraGridGroupByRow groupByRow = (UltraGridGroupByRow)dataRow;
					String contentGroup = "";
					// The group value is taken from the first data row below the group.
					UltraGridRow[] rowsNonGroupByRow = groupByRow.Rows.GetAllNonGroupByRows();
					if (rowsNonGroupByRow[0].IsDataRow)
					{
						// Date columns use the displayed cell text, so the key holds the formatted
						// date rather than the raw value.
						if (groupByRow.Column.DataType.Name.StartsWith("Date"))
						{
							contentGroup = rowsNonGroupByRow[0].GetCellText(groupByRow.Column);
						}
						else
						{
							object content = rowsNonGroupByRow[0].GetExportValue(groupByRow.Column);
							if (content != null)
							{
								contentGroup = content.ToString();
								if (groupByRow.Column.DataType.Name == "Decimal")
								{
									Type contentType = content.GetType();

									if (contentType.Name == "String")
									{
										// A Decimal exported as a string loses every dot, e.g.
										// "1.234" becomes "1234".
										contentGroup = contentGroup.Replace(".", "");
									}
								}
								else if (groupByRow.Column.DataType.Name.StartsWith("Nullable"))
								{
									Type contentType = content.GetType();
									// Nullable columns holding a date value also use the displayed
									// cell text.
									if (contentType.Name.StartsWith("Date"))
									{
										contentGroup = rowsNonGroupByRow[0].GetCellText(groupByRow.Column);
									}
								}
							}
						}
					}

					// Extends the parent key by this group's value, e.g. "T*" + "Berlin" gives
					// "T*Berlin*", and a subgroup "2020" below it gives "T*Berlin*2020*".
					String keyString = obBisher + contentGroup + "*";
					String descriptionMergeString = "";
					// descriptionMerge carries the combined text down to child levels.
					// descriptionMergeString is what this row stores in MergeDescription.
					if (irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasMergeGroups)
					{
						// A level that starts a merge, or takes part in none, restarts the
						// combined text. A groupIndex at or past AnzGroupsAllWithTotal falls
						// through to the last branch.
						if (groupIndex < irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.AnzGroupsAllWithTotal &&
							(irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[groupIndex].MergeFirstOfGroups ||
									(!irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[groupIndex].MergeWithPreviousGroup &&
									!irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[groupIndex].MergeFirstOfGroups &&
									!irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[groupIndex].MergeLastOfGroups)))
						{
							// Description - wenn bei den Datumswerten der volle oder halbe Monat gewählt wurde, steht in Description nur ein Datum,
							//          "Januar 2020" oder "1. Halbmonat Januar 2020). Nur wenn in der Gruppierung ein einzelnes Datum verwendet wird,
							//			enthält Description auch den Hinweis auf 1 Eintrag (und Summe).
							if (groupByRow.Description.EndsWith(" Eintrag)") || groupByRow.Description.EndsWith(" Einträge)"))
							{
								// Drops the trailing entry count, e.g. "Ort : Berlin (3 Einträge)"
								// becomes "Ort : Berlin". This row itself still stores the full
								// Description.
								int indexOf = groupByRow.Description.LastIndexOf(" (");
								descriptionMerge = groupByRow.Description.Substring(0, indexOf);
							}
							else
							{
								descriptionMerge = groupByRow.Description;
							}

							descriptionMergeString = groupByRow.Description;
						}
						else if (groupIndex < irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.AnzGroupsAllWithTotal &&
							irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[groupIndex].MergeLastOfGroups)
						{
							int indexOf = groupByRow.Description.IndexOf(" : ");
							// The substring starts at the space after the colon. So "Jahr : 2020"
							// appended to "Ort : Berlin" gives "Ort : Berlin, 2020", with any
							// entry-count suffix kept.
							descriptionMerge = descriptionMerge + "," + groupByRow.Description.Substring(indexOf+2);

							descriptionMergeString = descriptionMerge;
						}
						else if (groupIndex < irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.AnzGroupsAllWithTotal &&
							irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[groupIndex].MergeWithPreviousGroup)
						{
							// Middle level of a merge: appends like the last level, but removes
							// the entry count first.
							String strTmp = groupByRow.Description;
							if (groupByRow.Description.EndsWith(" Eintrag)") || groupByRow.Description.EndsWith(" Einträge)"))
							{
								int indexOfTmp = strTmp.LastIndexOf(" (");
								strTmp = strTmp.Substring(0, indexOfTmp);
							}

							int indexOf = strTmp.IndexOf(" : ");
							descriptionMerge = descriptionMerge + "," + strTmp.Substring(indexOf + 2);

							descriptionMergeString = descriptionMerge;
						}
						else
						{
							// Levels with no matching flag, or outside the list, append like the
							// last level.
							int indexOf = groupByRow.Description.IndexOf(" : ");
							descriptionMerge = descriptionMerge + "," + groupByRow.Description.Substring(indexOf + 2);

							descriptionMergeString = descriptionMerge;
						}
					}
					else
					{
						// Without merge groups, MergeDescription equals Description and
						// descriptionMerge is passed down unchanged.
						descriptionMergeString = groupByRow.Description;
					}

					// The parent row is added before its children, so the table lists groups in
					// depth-first order.
					GenerateLookupGroup(ref dataTable, groupByRow.Rows, keyString, groupByRow.Description, descriptionMergeString);

					// Children start from this group's key and this group's combined text.
					GenerateLookupGroupRecursive(ref dataTable, groupByRow.Rows, keyString, groupIndex, descriptionMerge);
				}
			}
		}

		private void GenerateLookupGroup(ref DataTable dataTable, RowsCollection rows, String keyStringGesamt, String description, String descriptionMerge)
		{
			int colIndex = 0;

			if (dataTable == null)
			{
				// The column set comes from the summary values of the first rows passed in. Later
				// calls size their row arrays by their own summary count.
				m_LookupGroupFieldNames = new string[rows.SummaryValues.Count + 4];

				dataTable = new DataTable("LookupGroup");

				DataColumn primaryCol = dataTable.Columns.Add("Key");
				m_LookupGroupFieldNames[0] = "Key";

				dataTable.Columns.Add("Description");
				m_LookupGroupFieldNames[1] = "Description";

				dataTable.Columns.Add("ExtraDescription");
				m_LookupGroupFieldNames[2] = "ExtraDescription";

				dataTable.Columns.Add("MergeDescription");
				m_LookupGroupFieldNames[3] = "MergeDescription";

				colIndex = 4;
				foreach (SummaryValue summaryValue in rows.SummaryValues)
				{
					dataTable.Columns.Add(summaryValue.Key);
					m_LookupGroupFieldNames[colIndex] = summaryValue.Key;

					colIndex++;
				}

				// Key is the primary key, so every group path must give a distinct key string;
				// Rows.Add throws on a duplicate.
				dataTable.PrimaryKey = new[] { primaryCol };
			}

			{
				// A new array for each call; entries not set below stay null.
				object[] row = new object[rows.SummaryValues.Count + 4];
				colIndex = 4;
				foreach (SummaryValue summaryValue in rows.SummaryValues)
				{
					// A summary text containing ":" goes into the ExtraDescription column, its own
					// column is left empty, and its key is stored on the shared instance. If
					// several match, the last one wins in both places.
					if (summaryValue.SummaryText.Contains(":"))
					{
						// Extended Grouping in den Spalten WERT1, WERT2, WERT3
						row[2] = summaryValue.SummaryText;
						row[colIndex] = "";
						irwDruckGenerateRdlTabDirektDruck.m_ExtraDescriptionKey = summaryValue.Key;
						colIndex++;
					}
					else
					{
						row[colIndex] = summaryValue.SummaryText;
						colIndex++;
					}
				}

				row[0] = keyStringGesamt;
				row[1] = description;
				row[3] = descriptionMerge;

				dataTable.Rows.Add(row);
			}
		}

		/// <summary>
		/// Generieren der DataRecords Record fpr den Ausdruck
		/// </summary>
		/// <param name="dataSource"></param>
		/// <returns>List Datarecord</returns>
		public IList<PrintDataRecord> GeneratePrintDataRecord(IList dataSource)
		{
			var printDataRecordList = new List<PrintDataRecord>();

			var printDataRecordManager = new PrintDataRecordManager();
			// MakeGridBands decides which bands are printed; the data rows of each band are
			// enumerated separately.
			IEnumerable bandInfo = IrwDruckGenerateRdlTabDirektDruck.MakeGridBands(irwDruckGenerateRdlTabDirektDruck.m_extGrid);

			ExtendedGrid extGrid = irwDruckGenerateRdlTabDirektDruck.m_extGrid as ExtendedGrid;
			UltraGrid grid = (UltraGrid)extGrid.PlatformObject;

			foreach (UltraGridBand band in bandInfo)
			{
				int nRows = 0;

				// With the same band given as first and last band, only that band's data rows are
				// enumerated, including those nested under group-by rows.
				foreach (UltraGridRow dataRow in grid.Rows.GetRowEnumerator(GridRowType.DataRow, grid.DisplayLayout.Bands[band.Index], grid.DisplayLayout.Bands[band.Index]))
				{
					// Rows resolved as hidden get no print record.
					if (!dataRow.HiddenResolved)
					{
						// ListIndex maps the grid row back to its item, so dataSource must be the
						// list that the grid rows index into.
						var data = dataSource[dataRow.ListIndex];
						var printDataRecord = new PrintDataRecord(printDataRecordManager, data, dataSource as ITypedList);

						GridRow gridRow = GridElementGenerator.GetGridRow(dataRow);

						BorderStyle borderStyle = gridRow.BorderStyle;
						// Only Single, Double and Dash borders are exported; any other style
						// writes no border fields.
						if (borderStyle == BorderStyle.Single || borderStyle == BorderStyle.Double || borderStyle == BorderStyle.Dash)
						{
							String lineBorderStyle;
							// Double is written as fixed text; Single and Dash use their enum
							// names.
							if (borderStyle == BorderStyle.Double)
							{
								lineBorderStyle = "Double";
							}
							else
							{
								lineBorderStyle = borderStyle.ToString();
							}
							printDataRecord["FormatRow_AttrGrid_BorderStyle"] = lineBorderStyle;

							RDLColor color = new RDLColor();
							color = (RDLColor)gridRow.BorderColor;
							String strColor = color.Value;
							printDataRecord["FormatRow_AttrGrid_BorderColor"] = strColor;

							SystemWindowsForms.Border3DSide borderArea = gridRow.BorderArea;
							// Only Top or Bottom sets a border-area field; any other side sets
							// neither.
							if (borderArea == SystemWindowsForms.Border3DSide.Top)
							{
								printDataRecord["FormatRow_AttrGrid_BorderAreaTop"] = "true";
							}
							else if (borderArea == SystemWindowsForms.Border3DSide.Bottom)
							{
								printDataRecord["FormatRow_AttrGrid_BorderAreaBottom"] = "true";
							}
						}

						// Style fields are written only when true, so an absent field means the
						// style is off.
						if (gridRow.Bold)
						{
							printDataRecord["FormatRow_AttrGrid_Bold"] = "true";
						}
						if (gridRow.Italic)
						{
							printDataRecord["FormatRow_AttrGrid_Italic"] = "true";
						}
						if (gridRow.Underline)
						{
							printDataRecord["FormatRow_AttrGrid_Underline"] = "true";
						}

						if (gridRow.BackColor.Name != "0")		// transparent hat .toArgb()=0
						{
							RDLColor colorNew = new RDLColor();
							colorNew = (RDLColor)gridRow.BackColor;
							String newBackColor = colorNew.Value;
							// Written only for non-transparent colours; otherwise the field is
							// absent.
							printDataRecord["FormatRow_AttrGrid_BackColor"] = newBackColor;
						}
						nRows++;

						// nRows restarts for each band, so this block runs on the first printed
						// row of each band.
						if (nRows == 1)
						{
							// Adds an empty value for each group field to that first record.
							if (irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList != null &&
									irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList.Count > 0)
							{
								foreach (GroupInformation groupInformation in irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList)
								{
									// This total field name already has the "Sort_AttrGrid_"
									// prefix and is used as is; every other group field gets the
									// prefix added.
									if (groupInformation.NameField == "Sort_AttrGrid_TotalCol99")
									{
										String namefieldIndex = groupInformation.NameField;
										printDataRecord[namefieldIndex] = "";
									}
									else
									{
										String namefieldIndex = "Sort_AttrGrid_" + groupInformation.NameField;
										printDataRecord[namefieldIndex] = "";
									}
								}
							}

							if (irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.SortInformationList != null && irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.SortInformationList.Count > 0)
							{
								// Sort fields also get empty values, always with the prefix.
								foreach (SortInformation sortInformation in irwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.SortInformationList)
								{
									String namefieldIndex = "Sort_AttrGrid_" + sortInformation.NameField;
									printDataRecord[namefieldIndex] = "";
								}
							}
						}

						printDataRecordList.Add(printDataRecord);
					}
				}
			}

			// Records come in band order, then in grid row order within each band.
			return printDataRecordList;
		}
		#endregion
	}
}
