/*
 * Builds an RDL report definition for printing a grid as a table and writes it into the "Report"
 * node of the layout navigator passed to GenerateRdl. GenerateRdl drives the work in a fixed
 * order: data source and fields, tablix columns and rows, the column and row hierarchies, page
 * size and margins, page header and footer, and finally an optional merge with a logo template.
 * Every helper appends XML through AddElement into the shared m_doc, in the 2010 report definition
 * namespace. Some state passes between steps: GenerateFieldsDataSource sets the m_FormatRow flags
 * that detail-cell styling reads later, and GenerateLogo sets the logo size that the page header
 * uses. The group header and footer row builders also set HideHeader and HideFooter on the group
 * list before the row hierarchy reads them, so these calls must keep their order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Torderel.Irw.Basis;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Infragistics.Win.UltraWinGrid;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	/// <summary>
	/// Class zum generieren eines Rdl-documentes für den Tabellen-Direktdruck
	/// </summary>
	public class GenerateRdlDocTabDirektDruck
	{
		/// <summary>
		/// Source of almost everything this class reads: page and font settings (m_SettingsTDD),
		/// the ordered column list (m_ColumnsFinal), group and sort information, row heights and
		/// the job variables. The group row builders also write HideHeader and HideFooter back into
		/// its group list.
		/// </summary>
		private IrwDruckGenerateRdlTabDirektDruck m_IrwDruckGenerateRdlTabDirektDruck;
		/// <summary>
		/// Replaced by a new document on every GenerateRdl call. AddElement always creates elements
		/// through the parent's OwnerDocument, so every element built during one call belongs to
		/// this document.
		/// </summary>
		private XmlDocument m_doc;
		/// <summary>
		/// Its value is written as the CommandText of the main data set and of the lookup data set.
		/// When it is null, AddElement creates the CommandText element with no text.
		/// </summary>
		private string m_commandText;
		/// <summary>
		/// Logo size in the units of RDLSize. GenerateLogo sets it, and GeneratePageHeaderOrFooter
		/// then adds 3 to each side, shifts the left header column by the width, and uses the
		/// height as the minimum header height.
		/// </summary>
		private RDLSize m_LogoHeight;
		private RDLSize m_LogoWidth;
		/// <summary>
		/// These six flags start false and become true only when GenerateFieldsDataSource finds the
		/// matching FormatRow_AttrGrid_ field name. The detail style writers read them to add
		/// per-row expressions. Nothing resets them, so a second GenerateRdl on the same instance
		/// keeps any flag set by the first.
		/// </summary>
		private bool m_FormatRowBold;
		private bool m_FormatRowItalic;
		private bool m_FormatRowUnderline;
		private bool m_FormatRowBackColor;
		private bool m_FormatRowBorderAreaTop;
		private bool m_FormatRowBorderAreaBottom;
		private bool m_AllNegativValuesInRed;
		private bool m_HideDataRows;
		private bool m_HideTotalRow;
		/// <summary>
		/// Folder prefix that GenerateLogo puts in front of "//OnlyLogo.rdl" when it asks the job's
		/// server for the logo template file.
		/// </summary>
		private string m_ReportApplicationOnlyIfNotIRW = "Common";
		/// <summary>
		/// When this is null or empty, no images are placed below the tablix and the body height
		/// estimate gets no image share.
		/// </summary>
		private List<ImageInformation> m_ImageInformationList;

		/// <summary>
		/// Keeps the owning generator. Every method of this class reads its settings and column
		/// data through this reference.
		/// </summary>
		public GenerateRdlDocTabDirektDruck(IrwDruckGenerateRdlTabDirektDruck irwDruckGenerateRdlTabDirektDruck)
		{
			m_IrwDruckGenerateRdlTabDirektDruck = irwDruckGenerateRdlTabDirektDruck;
		}

		/// <summary>
		/// Read only by WriteTextBoxDetail. There, only columns whose DataType name is Decimal,
		/// Float or Double get the red-if-negative color expression.
		/// </summary>
		public bool AllNegativValuesInRed
		{
			get
			{
				return m_AllNegativValuesInRed;
			}
			set
			{
				m_AllNegativValuesInRed = value;
			}
		}
		/// <summary>
		/// When true, the Details member is hidden, group footer rows are not generated, and group
		/// footers lose their forced solid bottom border.
		/// </summary>
		public bool HideDataRows
		{
			get
			{
				return m_HideDataRows;
			}
			set
			{
				m_HideDataRows = value;
			}
		}
		/// <summary>
		/// Only affects the case where the first group field is "Sort_AttrGrid_TotalCol99". It then
		/// hides that group's header row and footer row.
		/// </summary>
		public bool HideTotalRow
		{
			get
			{
				return m_HideTotalRow;
			}
			set
			{
				m_HideTotalRow = value;
			}
		}
		/// <summary>
		/// Wert aus Job wenn ein anderes Appl-Verzeichnis geladen werden soll wenn nicht IRW_GmbH ist
		/// </summary>
		public string ReportApplicationOnlyIfNotIRW
		{
			get
			{
				return m_ReportApplicationOnlyIfNotIRW;
			}
			set
			{
				m_ReportApplicationOnlyIfNotIRW = value;
			}
		}
		/// <summary>
		/// Liste mit Bilddateinformationen die in den Report in den unteren Abschnitt angehängt werden sollen
		/// </summary>
		public List<ImageInformation> ImageInformationList
		{
			get
			{
				return m_ImageInformationList;
			}
			set
			{
				m_ImageInformationList = value;
			}
		}

		/// <summary>
		/// Generiert das RDL-Doc
		/// </summary>
		/// <param name="navEngineLayout">Navigator mit Linienoptionen</param>
		/// <param name="grprinterWork">Grafikobject des Printers</param>
		public void GenerateRdl(XPathNavigator navEngineLayout, Graphics grprinterWork)
		{
			// The whole generation runs inside a TimerHelper scope. Its Dispose runs when the
			// block ends, also when an exception leaves it.
			using (new TimerHelper("GenerateRdl"))
			{
				// Daten von IRW
				const string dataSetName = "DataSet1";
				// Running sum of the heights of every tablix row written below. Each height string
				// goes back through SizeToDouble, so the sum matches what is written. The images
				// are later placed at this offset, below the table.
				double heightLoop = 0;

				m_doc = new XmlDocument();

				//1. Report

				const string beginReport =
					@"<Report xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""></Report>";
				// The root element carries the report definition namespace. AddElement creates
				// every child in that same namespace, so the whole tree stays in one namespace
				// without repeated xmlns attributes.
				m_doc.Load(new StringReader(beginReport));
				XmlElement eleReport = m_doc.DocumentElement;

				AddElement(eleReport, "AutoRefresh", "0");
				AddElement(eleReport, "ConsumeContainerWhitespace", "true");

				//2.DataSources

				XmlAttribute attrData;

				// One data source named DataSourceIRW. Both data sets refer to it by this exact
				// name in DataSourceName.
				XmlElement eleDataSources = AddElement(eleReport, "DataSources", null);
				XmlElement eleDataSource = AddElement(eleDataSources, "DataSource", null);
				attrData = eleDataSource.Attributes.Append(m_doc.CreateAttribute("Name"));
				attrData.Value = "DataSourceIRW";
				XmlElement eleConnectionProperties = AddElement(eleDataSource, "ConnectionProperties", null);
				AddElement(eleConnectionProperties, "DataProvider", "System.Data.DataSet");
				AddElement(eleConnectionProperties, "ConnectString", "/* Local Connection */");

				//3.DataSets

				XmlElement eleDataSets = AddElement(eleReport, "DataSets", null);

				// The data set name is reused as the tablix DataSetName. The literal "DataSet1"
				// also appears in HideDuplicates and in RowNumber inside WriteTextBoxDetail and
				// WriteBorderStyleDetail, so a rename must change all of them.
				XmlElement eleDataSet = AddElement(eleDataSets, "DataSet", null);
				attrData = eleDataSet.Attributes.Append(m_doc.CreateAttribute("Name"));
				attrData.Value = dataSetName;

				XmlElement eleQuery = AddElement(eleDataSet, "Query", null);
				AddElement(eleQuery, "DataSourceName", "DataSourceIRW");
				AddElement(eleQuery, "CommandText", m_commandText);
				AddElement(eleQuery, "Timeout", "30");

				// Besides writing the Fields list, this call sets the m_FormatRow flags. It must
				// run before GenerateFieldsDetailTablix, which reads them.
				GenerateFieldsDataSource(eleDataSet, navEngineLayout);

				// Dataset für Lookup group
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups && m_IrwDruckGenerateRdlTabDirektDruck.m_groupArtLookupGroup)
				{
					// The second data set "LookupGroup" exists only for grouped output in lookup
					// mode. The Lookup expressions in group rows name it as their scope and match
					// on its Key field. Its fields come from m_LookupGroupFieldNames, not from the
					// grid.
					eleDataSet = AddElement(eleDataSets, "DataSet", null);
					attrData = eleDataSet.Attributes.Append(m_doc.CreateAttribute("Name"));
					attrData.Value = "LookupGroup";

					eleQuery = AddElement(eleDataSet, "Query", null);
					AddElement(eleQuery, "DataSourceName", "DataSourceIRW");
					AddElement(eleQuery, "CommandText", m_commandText);
					AddElement(eleQuery, "Timeout", "30");

					XmlElement eleFields = AddElement(eleDataSet, "Fields", null);

					foreach (string fieldName in m_IrwDruckGenerateRdlTabDirektDruck.GenerateDataListsTabDirektDruck.m_LookupGroupFieldNames)
					{
						XmlElement eleField = AddElement(eleFields, "Field", null);
						attrData = eleField.Attributes.Append(eleField.OwnerDocument.CreateAttribute("Name"));
						attrData.Value = fieldName;
						AddElement(eleField, "DataField", fieldName);
					}
				}

				//4.ReportSection

				XmlElement eleReportSections;
				XmlElement eleReportSection;
				XmlElement eleBody;
				XmlElement eleReportItems;
				XmlElement eleTablix;
				XmlElement eleTablixBody;
				XmlElement eleTablixRows;

				eleReportSections = AddElement(eleReport, "ReportSections", null);
				eleReportSection = AddElement(eleReportSections, "ReportSection", null);
				// The report language is the current culture name, so number and date formats
				// inside the rendered report follow the culture of the machine that generates it.
				AddElement(eleReport, "Language", CultureInfo.CurrentCulture.Name);//"de-DE"

				//4.1 Body

				eleBody = AddElement(eleReportSection, "Body", null);
				float headerRowFactor;
				// The factor doubles the header share of the body height when an extra
				// header-group row sits above the column headers.
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_HasHeaderGroup)
				{
					headerRowFactor = 2;
				}
				else
				{
					headerRowFactor = 1;
				}


				double heightReportItems = 0;
				if (m_ImageInformationList != null && m_ImageInformationList.Count > 0)
				{
					// This first call passes a null parent. GenerateImages then only sums the
					// heights (4 per image plus each image height) and writes no Image elements.
					heightReportItems = GenerateImages(null, 0);
				}
				// The body height is estimated from the detail row height rather than from
				// heightLoop. Example: detail height 5, header group present (factor 2), no
				// images, AnzGroupsAllWithTotal 2 gives 5*2 + 5 + 0 + 5*2*2 = 35, which
				// GetValueMMString then formats.
				AddElement(eleBody, "Height", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_heightTablixDetailRow * headerRowFactor + m_IrwDruckGenerateRdlTabDirektDruck.m_heightTablixDetailRow + heightReportItems + m_IrwDruckGenerateRdlTabDirektDruck.m_heightTablixDetailRow * m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.AnzGroupsAllWithTotal * 2));

				eleReportItems = AddElement(eleBody, "ReportItems", null);

				//eleTablix
				eleTablix = AddElement(eleReportItems, "Tablix", null);
				attrData = eleTablix.Attributes.Append(m_doc.CreateAttribute("Name"));
				attrData.Value = "Tablix1"; //zielkonform

				//4.1.4.1 TablixBody

				eleTablixBody = AddElement(eleTablix, "TablixBody", null);
				// Writes one TablixColumn per column, plus a leading group column when groups
				// exist. Every TablixRow below must supply cells, counting ColSpan, for exactly
				// this number of columns.
				GenerateFieldsTablixColumn(eleTablixBody);

				eleTablixRows = AddElement(eleTablixBody, "TablixRows", null);

				// The header height string is shared by the header-group row, the column header
				// row and every group header and footer row.
				string heightHeader = IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow);

				XmlElement eleTablixRow;
				XmlElement eleTablixCells;
				//4.1.4.1.0
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_HasHeaderGroup)
				{
					// The header-group row exists only with m_HasHeaderGroup. The row hierarchy
					// later adds a matching leaf member, either in the non-group block below or
					// through GenerateGroupRowHierarchyHeader.
					eleTablixRow = AddElement(eleTablixRows, "TablixRow", null);
					AddElement(eleTablixRow, "Height", heightHeader);
					heightLoop += IrwDruckGenerateRdlTabDirektDruck.SizeToDouble(heightHeader);

					eleTablixCells = AddElement(eleTablixRow, "TablixCells", null);
					GenerateHeaderGroupFieldsTablix(eleTablixCells);
				}

				//4.1.4.1.1
				eleTablixRow = AddElement(eleTablixRows, "TablixRow", null);
				AddElement(eleTablixRow, "Height", heightHeader);
				heightLoop += IrwDruckGenerateRdlTabDirektDruck.SizeToDouble(heightHeader);

				eleTablixCells = AddElement(eleTablixRow, "TablixCells", null);
				GenerateFieldsHeaderTablix(eleTablixCells);


				//4.1.4.1.n
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
				{
					// Adds one header row per group, in group list order, and returns their summed
					// height.
					heightLoop += GenerateGroupFieldsHeaderRows(eleTablixRows, heightHeader);
				}


				//4.1.4.1.n+1
				eleTablixRow = AddElement(eleTablixRows, "TablixRow", null);

				string heightDetail;

				// A detail height of 0 falls back to m_heightTablixHeaderRow, so the detail row
				// never gets a zero height.
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_heightTablixDetailRow != 0)
				{
					heightDetail = IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_heightTablixDetailRow);
				}
				else
				{
					heightDetail = IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_heightTablixHeaderRow);
				}
				AddElement(eleTablixRow, "Height", heightDetail);
				heightLoop += IrwDruckGenerateRdlTabDirektDruck.SizeToDouble(heightDetail);

				eleTablixCells = AddElement(eleTablixRow, "TablixCells", null);
				GenerateFieldsDetailTablix(eleTablixCells);

				// Gruppen-Summen im Footer
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups
					 && m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasSums
					 && m_IrwDruckGenerateRdlTabDirektDruck.m_groupSumInFooter
					 && !m_HideDataRows)
				{
					// GenerateGroupRowHierarchy adds the footer members under the same four
					// conditions. If one test changes without the other, rows and hierarchy
					// members stop matching.
					heightLoop += GenerateGroupFieldsFooterRows(eleTablixRows, heightHeader);
				}

				//4.1.5 ReportItems

				//Datevbild unten aufs Blatt drucken
				if (m_ImageInformationList != null && m_ImageInformationList.Count > 0)
				{
					// The images go below the table. The first image's Top is heightLoop + 4, and
					// the returned height extends heightLoop.
					heightLoop += GenerateImages(eleReportItems, heightLoop);
				}

				//4.1.5
				XmlElement eleTablixColumnHierarchy = AddElement(eleTablix, "TablixColumnHierarchy", null);

				//4.1.5.1
				XmlElement eleTablixMembers = null;
				// The column hierarchy gets one empty TablixMember per TablixColumn, including the
				// leading group column.
				eleTablixMembers = AddElement(eleTablixColumnHierarchy, "TablixMembers", null);
				GenerateTablixMemberHierarchy(eleTablixMembers);

				//4.1.5.2
				XmlElement eleTablixRowHierarchy = AddElement(eleTablix, "TablixRowHierarchy", null);
				XmlElement eleTablixMembersHigh = null;
				eleTablixMembersHigh = AddElement(eleTablixRowHierarchy, "TablixMembers", null);

				// Gruppen in die Rows schreiben
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
				{
					// With groups, GenerateGroupRowHierarchy builds every row member: the header
					// chains, the group members, Details and the footers. The two blocks below
					// cover only the case without groups.
					GenerateGroupRowHierarchy(eleTablixMembersHigh);
				}

				//4.1.5.3 Details

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_HasHeaderGroup && !m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
				{
					// This member pairs with the header-group row. KeepWithGroup After together
					// with RepeatOnNewPage repeats that row on each page.
					XmlElement eleTablixMember = AddElement(eleTablixMembersHigh, "TablixMember", null);
					AddElement(eleTablixMember, "KeepWithGroup", "After");
					AddElement(eleTablixMember, "RepeatOnNewPage", "true");
				}

				if (!m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
				{
					// Without groups, the leaf order here is the column header member, then the
					// Details group. It matches the row order written above: the optional header
					// group row, the column header row, then the detail row.
					XmlElement eleTablixMember = AddElement(eleTablixMembersHigh, "TablixMember", null);
					AddElement(eleTablixMember, "KeepWithGroup", "After");
					AddElement(eleTablixMember, "RepeatOnNewPage", "true");

					eleTablixMember = AddElement(eleTablixMembersHigh, "TablixMember", null);
					XmlElement eleGroup = AddElement(eleTablixMember, "Group", null);
					attrData = eleGroup.Attributes.Append(m_doc.CreateAttribute("Name"));
					attrData.Value = "Details";

					//Sortierung
					GenerateSortAll(eleTablixMember);

					if (m_HideDataRows)
					{
						WriteHidden(eleTablixMember);
					}
				}

				//RDLC

				AddElement(eleTablix, "DataSetName", dataSetName);

				// Border-Style der Tablix
				WriteBorderStyleTablix(eleTablix);

				AddElement(eleReportSection, "Width", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport));

				XmlElement elePage;
				elePage = AddElement(eleReportSection, "Page", null);

				// GenerateLogo must run before the page header is generated, because it sets
				// m_LogoWidth and m_LogoHeight, which the header layout reads.
				Report rdlReportPageHeaderOnlyLogo = GenerateLogo();

				// Header and footer are each skipped completely when their setting is off, and
				// then no PageHeader or PageFooter element exists.
				GeneratePageHeaderOrFooter(elePage, "PageHeader", grprinterWork);
				GeneratePageHeaderOrFooter(elePage, "PageFooter", grprinterWork);

				AddElement(elePage, "PageHeight", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.PageHeight));
				AddElement(elePage, "PageWidth", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.PageWidth));
				AddElement(elePage, "TopMargin", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.TopMargin));
				AddElement(elePage, "BottomMargin", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.BottomMargin));
				AddElement(elePage, "LeftMargin", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.LeftMargin));
				AddElement(elePage, "RightMargin", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.RightMargin));

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.HasLogo && rdlReportPageHeaderOnlyLogo != null)
				{
					// The finished XML is loaded into the Report model so that
					// MergeReportHeaderFooter can merge in the page header of the logo template.
					// m_doc is then reloaded from the merged XML and replaces the tree built so
					// far.
					Report rdlReportAll = Report.Load(eleReport.CreateNavigator().ReadSubtree());
					ReportCreator.MergeReportHeaderFooter(rdlReportAll, rdlReportPageHeaderOnlyLogo, true);
					m_doc.LoadXml(rdlReportAll.XEle.ToString());
				}
				// Rdl-Bericht in den Nav schreiben
				XPathNavigator navNew = navEngineLayout.SelectSingleNode("Report");
				// The caller receives the result through the inner XML of the "Report" child of
				// navEngineLayout. If that node is missing, navNew is null and this assignment
				// throws a NullReferenceException.
				navNew.InnerXml = m_doc.InnerXml;
			}
		}

		/// <summary>
		/// Generiert die Row-Gruppe im Body des Reports
		/// </summary>
		/// <param name="tablixRows">Parent für die Gruppen-Row</param>
		///<param name="HeightHeader">Gruppen Header Size der Row</param>
		///<returns>Größe der Gruppenfelder</returns>
		private double GenerateGroupFieldsHeaderRows(XmlElement tablixRows, string HeightHeader)
		{
			// Counts groups in list order. It feeds the textbox names, the lookup key and
			// GetGroupText, so each group row gets unique names.
			int indexGroup = 0;
			XmlElement eleTablixRow;
			XmlElement eleTablixCells;
			XmlElement eleTablixCell;
			XmlElement eleCellContents;
			string formulaCalculate = string.Empty;
			string lookupGroupKey = "";
			double heightLoop = 0;



			// Nulltotal nur im Header oder Footer ausgeben
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[0].NameField == "Sort_AttrGrid_TotalCol99")
			{
				// This reads GroupInformationList[0], so the list must not be empty; the caller
				// only calls this when HasGroups is true. The total group's header is hidden when
				// header sums are off or the total row is hidden.
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_groupSumInHeader == false || m_HideTotalRow)
				{
					m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[0].HideHeader = true;
				}
			}

			// Runs before the loop because WriteBorderStyleGroup reads GroupShowIndex to indent
			// each group's first cell.
			m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.SetGroupShowIndex();

			foreach (GroupInformation groupInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList)
			{
				//Parent-Tablixrow
				eleTablixRow = AddElement(tablixRows, "TablixRow", null);
				AddElement(eleTablixRow, "Height", HeightHeader);
				// Each group adds one row of header height. The returned sum becomes part of
				// heightLoop in GenerateRdl.
				heightLoop += IrwDruckGenerateRdlTabDirektDruck.SizeToDouble(HeightHeader);

				//Parent-TablixCell
				eleTablixCells = AddElement(eleTablixRow, "TablixCells", null);
				eleTablixCell = AddElement(eleTablixCells, "TablixCell", null);

				//XmlElement
				eleCellContents = AddElement(eleTablixCell, "CellContents", null);

				//Gruppenaggregate 
				lookupGroupKey = GenerateLookupGroupKey(indexGroup);
				// GetGroupText builds the expression for the first cell of the group row from the
				// group, its index, the composite lookup key, the area and the lookup and sum
				// flags.
				formulaCalculate = m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GetGroupText(groupInfo, indexGroup, lookupGroupKey, TabDirektDruckConstants.TypInRdl.Header, m_IrwDruckGenerateRdlTabDirektDruck.m_groupArtLookupGroup, m_IrwDruckGenerateRdlTabDirektDruck.m_groupSumInHeader);

				// Expression erstellen
				XmlElement eleTextbox1 = WriteTextBox(eleCellContents, "GroupFieldHeader" + indexGroup,
					 formulaCalculate, 0, 0, 0, 0, RDL.Model.Style.TextAlignEnum.Left,
					 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, true, null, true);

				// typeCol 1 makes WriteBorderStyleGroup indent the left padding by 5 per
				// GroupShowIndex, which produces the stepped look of nested groups.
				WriteBorderStyleGroup(eleTextbox1, groupInfo.GroupShowIndex, 1, TabDirektDruckConstants.TypInRdl.Header);


				// Counts how many leading columns have no header formula. Example: columns Name,
				// Ort and Betrag, where only Betrag has a header formula, give 2.
				int anzfreieFelderForColSpan = CheckFreeFieldsGroupForColSpan(TabDirektDruckConstants.TypInRdl.Header);
				if (anzfreieFelderForColSpan > 0)
				{
					// The span is the free columns plus one, because the first cell also covers
					// the group column. The loop then adds an empty TablixCell for each covered
					// column, so the cell count still equals the column count.
					AddElement(eleCellContents, "ColSpan", (anzfreieFelderForColSpan + 1).ToString());
					for (int iCell = 0; iCell < anzfreieFelderForColSpan; iCell++)
					{
						eleTablixCell = AddElement(eleTablixCells, "TablixCell", null);
					}
				}

				// group fields
				GenerateGroupFieldsHeaderOrFooterTablix(eleTablixCells, indexGroup, anzfreieFelderForColSpan, TabDirektDruckConstants.TypInRdl.Header, lookupGroupKey);

				indexGroup++;
			}

			return heightLoop;
		}

		/// <summary>
		/// Generiert die Row-Gruppe im Body des Reports
		/// </summary>
		/// <param name="tablixRows">Parent für die Gruppen-Row</param>
		///<param name="HeightHeader">Gruppen Footer Size der Row</param>
		///<returns>Größe der Gruppenfelder</returns>
		private double GenerateGroupFieldsFooterRows(XmlElement tablixRows, string HeightHeader)
		{
			XmlElement eleTablixRow;
			XmlElement eleTablixCells;
			XmlElement eleTablixCell;
			XmlElement eleCellContents;
			string formulaCalculate;
			string lookupGroupKey = "";
			double heightLoop = 0;

			// Nulltotal nur im Header oder Footer ausgeben
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[0].NameField == "Sort_AttrGrid_TotalCol99")
			{
				// The total group's footer is hidden only by HideTotalRow. The footer sum setting
				// is checked by the caller.
				if (m_HideTotalRow)
				{
					m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[0].HideFooter = true;
				}
			}

			// The result depends only on the columns and the footer formulas, so it is computed
			// once and used for every group.
			int anzfreieFelderForColSpan = CheckFreeFieldsGroupForColSpan(TabDirektDruckConstants.TypInRdl.Footer);

			// Runs in reverse, so the innermost group's footer comes first and the outermost comes
			// last. This matches the order in which GenerateGroupRowHierarchy nests the footer
			// members.
			for (int indexGrp = m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList.Count - 1; indexGrp >= 0; indexGrp--)
			{
				//Parent-Tablixrow
				eleTablixRow = AddElement(tablixRows, "TablixRow", null);
				AddElement(eleTablixRow, "Height", HeightHeader);
				heightLoop += IrwDruckGenerateRdlTabDirektDruck.SizeToDouble(HeightHeader);

				//Parent-TablixCell
				eleTablixCells = AddElement(eleTablixRow, "TablixCells", null);
				eleTablixCell = AddElement(eleTablixCells, "TablixCell", null);

				//XmlElement
				eleCellContents = AddElement(eleTablixCell, "CellContents", null);

				//Gruppenaggregate
				GroupInformation groupInfo = m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[indexGrp];
				// The key is built for the same index as in the header, so header and footer
				// lookups for a group match the same LookupGroup row.
				lookupGroupKey = GenerateLookupGroupKey(indexGrp);
				formulaCalculate = m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GetGroupText(groupInfo, indexGrp, lookupGroupKey, TabDirektDruckConstants.TypInRdl.Footer, m_IrwDruckGenerateRdlTabDirektDruck.m_groupArtLookupGroup, m_IrwDruckGenerateRdlTabDirektDruck.m_groupSumInFooter);

				// Expression erstellen
				XmlElement eleTextbox1 = WriteTextBox(eleCellContents, "GroupFieldFooter" + indexGrp,
					 formulaCalculate, 0, 0, 0, 0, RDL.Model.Style.TextAlignEnum.Left,
					 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, true, null, true);

				// Footer cells are indented like header cells, by GroupShowIndex.
				WriteBorderStyleGroup(eleTextbox1, groupInfo.GroupShowIndex, 1, TabDirektDruckConstants.TypInRdl.Footer);
				if (anzfreieFelderForColSpan > 0)
				{
					AddElement(eleCellContents, "ColSpan", (anzfreieFelderForColSpan + 1).ToString());
					for (int iCell = 0; iCell < anzfreieFelderForColSpan; iCell++)
					{
						eleTablixCell = AddElement(eleTablixCells, "TablixCell", null);
					}
				}


				// group fields
				GenerateGroupFieldsHeaderOrFooterTablix(eleTablixCells, indexGrp, anzfreieFelderForColSpan, TabDirektDruckConstants.TypInRdl.Footer, lookupGroupKey);
			}

			return heightLoop;
		}
		/// <summary>
		/// Generiert Keyausdruck für den Lookup in Rdl
		/// </summary>
		/// <param name="indexGroup">Index der Gruppe</param>
		/// <returns>Key expression</returns>
		private string GenerateLookupGroupKey(int indexGroup)
		{
			GroupInformation groupInfo;
			string groupExpression = "";
			// Joins the fields of all groups up to indexGroup, each followed by "*". Example:
			// groups A and B with index 1 give Cstr(trim(Fields!A.Value & "*" & Fields!B.Value &
			// "*")).
			for (int indexGrp = 0; indexGrp <= indexGroup; indexGrp++)
			{
				groupInfo = m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[indexGrp];
				groupExpression += "Fields!" + groupInfo.NameField + ".Value";
				groupExpression += " & \"*\"";

				if (indexGrp != indexGroup)
				{
					groupExpression += " & ";
				}
			}

			string lookupGroupKey = string.Format("Cstr(trim({0}))", groupExpression);
			return lookupGroupKey;
		}

		/// <summary>
		/// Generiert die Rows unter der Tablix im Body des Reports
		/// </summary>
		/// <param name="tablixMembersHigh">Parent für die Gruppen-Rows</param>
		private void GenerateGroupRowHierarchy(XmlElement tablixMembersHigh)
		{
			// Two header chains can come before the groups: one for the header-group row when
			// present, and one always for the column header row. Different name prefixes keep
			// their textbox names unique.
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_HasHeaderGroup)
			{
				GenerateGroupRowHierarchyHeader(tablixMembersHigh, true);
			}
			GenerateGroupRowHierarchyHeader(tablixMembersHigh, false);

			// Row-Header-Informationen
			int indexRowGroupHeader = 0;
			// Counts the groups that can take a page break. "FormatRow_AttrGrid_TotalCol" and
			// groups merged with the previous one do not count. Example: PageBreakGroup 1 and
			// groups A, B (merged), C give counts 1, 1, 2, so only A and B get a PageBreak.
			int indexGroupHide = 0;
			XmlAttribute attrGrp;
			XmlElement eleTablixMember = null;
			XmlElement eleGroup = null;
			XmlElement eleTablixMembers = null;
			XmlElement eleGroupExpressions = null;
			XmlElement elePageBreak = null;
			XmlElement eleTablixHeader = null;
			XmlElement eleCellContents;

			foreach (GroupInformation groupInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList)
			{
				eleTablixMember = AddElement(tablixMembersHigh, "TablixMember", null);
				eleGroup = AddElement(eleTablixMember, "Group", null);
				attrGrp = eleGroup.Attributes.Append(eleGroup.OwnerDocument.CreateAttribute("Name"));
				attrGrp.Value = groupInfo.NameField;
				eleGroupExpressions = AddElement(eleGroup, "GroupExpressions", null);
				// The GroupExpressions parent makes GenerateGroupSortExpression write a
				// GroupExpression element rather than a Value.
				GenerateGroupSortExpression(eleGroupExpressions, groupInfo.NameField, groupInfo.DataType, groupInfo.HasStandardValuesSupport);

				// Gruppen nur einzeln gruppiert sein dürfen, die FormatRow_AttrGrid_TotalCol_{0} sollen im normalen Rahmen bleiben
				if (groupInfo.NameField != "FormatRow_AttrGrid_TotalCol" && !groupInfo.MergeWithPreviousGroup)
				{
					indexGroupHide++;
				}
				// A break between group instances only, so no blank page comes before the first or
				// after the last instance.
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.PageBreakGroup > 0 && indexGroupHide <= m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.PageBreakGroup)
				{
					elePageBreak = AddElement(eleGroup, "PageBreak", null);
					AddElement(elePageBreak, "BreakLocation", "Between");
				}

				//Gruppierung
				GenerateSortForGru(eleTablixMember, groupInfo);

				// Each group adds a chain of AnzGroupsAllWithTotal minus its index headers.
				// Together with one header from each outer group, every leaf path crosses the same
				// number of headers as the header chains, which have one header per group.
				for (int j = 0; j < m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.AnzGroupsAllWithTotal - indexRowGroupHeader; j++)
				{
					string eleTableInvisibleText = "";
					// The comparison is true only for j == 0. Only the group's outermost header
					// shows the field value, and the deeper headers stay empty.
					if (indexRowGroupHeader == indexRowGroupHeader + j)
					{
						eleTableInvisibleText = "=Fields!" + groupInfo.NameField + ".Value";
					}
					eleTablixHeader = AddElement(eleTablixMember, "TablixHeader", null);
					AddElement(eleTablixHeader, "Size", m_IrwDruckGenerateRdlTabDirektDruck.m_LengthInvisibleGruwe);
					eleCellContents = AddElement(eleTablixHeader, "CellContents", null);
					WriteTextBox(eleCellContents, "GroupFieldInvisible" + indexRowGroupHeader.ToString() + "_" + j, eleTableInvisibleText, 0, 0, 0, (float)10, RDL.Model.Style.TextAlignEnum.Center,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize);

					eleTablixMembers = AddElement(eleTablixMember, "TablixMembers", null);
					if (j == 0)
					{
						// After the first header, tablixMembersHigh points into this group's own
						// TablixMembers, so the next group's member is nested inside this group.
						tablixMembersHigh = eleTablixMembers;
					}

					eleTablixMember = AddElement(eleTablixMembers, "TablixMember", null);
					// A hidden leaf here hides this group's header row, which is paired with that
					// leaf.
					if (groupInfo.HideHeader)
					{
						WriteHidden(eleTablixMember);
					}
				}

				indexRowGroupHeader++;
			}

			// Details is appended to the innermost TablixMembers, right after the last group's
			// header-row leaf, so it pairs with the detail row.
			eleTablixMember = AddElement(eleTablixMembers, "TablixMember", null);
			eleGroup = AddElement(eleTablixMember, "Group", null);
			attrGrp = eleGroup.Attributes.Append(m_doc.CreateAttribute("Name"));
			attrGrp.Value = "Details";
			GenerateSortAll(eleTablixMember);

			if (m_HideDataRows)
			{
				WriteHidden(eleTablixMember);
			}

			// Tablix-Footer-Informationen
			indexRowGroupHeader = 0;
			int indexGroupFooter;
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups
					  && m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasSums
					  && m_IrwDruckGenerateRdlTabDirektDruck.m_groupSumInFooter
					  && !m_HideDataRows)
			{
				// Footers run from the innermost group outward. Example with 2 groups: group 1's
				// footer gets no extra header and group 0's footer gets one, so every footer path
				// has 2 headers, like the other leaves.
				indexRowGroupHeader = m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.AnzGroupsAllWithTotal - 1;
				for (int i = indexRowGroupHeader; i >= 0; i--)
				{
					eleTablixMember = AddElement(eleTablixMembers, "TablixMember", null);
					GroupInformation groupInfo = m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList[i];
					if (groupInfo.HideFooter)
					{
						WriteHidden(eleTablixMember);
					}
					int hilf = 0;
					// hilf marks the first header. It sits on the footer member itself, and each
					// further header goes on a new nested member.
					for (indexGroupFooter = i; indexGroupFooter < m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.AnzGroupsAllWithTotal - 1; indexGroupFooter++)
					{
						if (hilf > 0)
						{
							XmlElement eleTablixMembersFooter = AddElement(eleTablixMember, "TablixMembers", null);
							eleTablixMember = AddElement(eleTablixMembersFooter, "TablixMember", null);

							eleTablixHeader = AddElement(eleTablixMember, "TablixHeader", null);
						}
						else
						{
							eleTablixHeader = AddElement(eleTablixMember, "TablixHeader", null);
						}
						AddElement(eleTablixHeader, "Size", m_IrwDruckGenerateRdlTabDirektDruck.m_LengthInvisibleGruwe);
						eleCellContents = AddElement(eleTablixHeader, "CellContents", null);
						WriteTextBox(eleCellContents, "GroupFieldFooter" + i.ToString() + "_" + indexGroupFooter, "", 0, 0, 0, (float)10, RDL.Model.Style.TextAlignEnum.Center,
															 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize);
						hilf++;
					}

					// Climbing two parents (TablixMembers, then its TablixMember) moves to the
					// enclosing group's level, so the outer group's footer comes after all of its
					// nested content.
					eleTablixMembers = (XmlElement)eleTablixMembers.ParentNode.ParentNode;
				}
			}
		}

		/// <summary>
		/// Schreibt eine Row des Headers der Gruppen
		/// </summary>
		/// <param name="tablixMembersHigh">Parent element</param>
		/// <param name="isHeaderGroup">True = wenn es eine Headergruppe ist.</param>
		private void GenerateGroupRowHierarchyHeader(XmlElement tablixMembersHigh, bool isHeaderGroup)
		{
			int indexGroupShow = 0;
			XmlElement eleTablixMembers;
			XmlElement eleTablixMember = null;
			XmlElement eleTablixMemberlast = null;
			XmlElement eleTablixHeader;
			XmlElement eleCellContents;
			string eleTableInvisibleText;
			string namePrefix;
			foreach (GroupInformation groupInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.GroupInformationList)
			{
				// The members nest one level per group. Only the first goes directly into
				// tablixMembersHigh and is kept for KeepWithGroup.
				if (indexGroupShow > 0)
				{
					eleTablixMembers = AddElement(eleTablixMember, "TablixMembers", null);
					eleTablixMember = AddElement(eleTablixMembers, "TablixMember", null);
				}
				else
				{
					eleTablixMember = AddElement(tablixMembersHigh, "TablixMember", null);
					eleTablixMemberlast = eleTablixMember;
				}
				eleTablixHeader = AddElement(eleTablixMember, "TablixHeader", null);
				AddElement(eleTablixHeader, "Size", m_IrwDruckGenerateRdlTabDirektDruck.m_LengthInvisibleGruwe);
				eleCellContents = AddElement(eleTablixHeader, "CellContents", null);
				// The header shows the group's NameHeader as a quoted string literal expression.
				eleTableInvisibleText = "=\"" + groupInfo.NameHeader + "\"";
				if (isHeaderGroup)
				{
					// Textbox names must be unique in a report. The prefix separates the
					// header-group chain from the column-header chain, and indexGroupShow
					// separates the levels.
					namePrefix = "HeaderHeaderGroupGroupField";
				}
				else
				{
					namePrefix = "HeaderGroupField";
				}
				XmlElement eletextbox = WriteTextBox(eleCellContents, namePrefix + indexGroupShow.ToString(), eleTableInvisibleText, 0, 0, 0, (float)10, RDL.Model.Style.TextAlignEnum.Center,
					m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize);
				WriteBorderStyleGroup(eletextbox, groupInfo.GroupShowIndex, 0, TabDirektDruckConstants.TypInRdl.Header);
				indexGroupShow++;
			}

			// The leaf member without a header is the one paired with the header row. Only the
			// outermost member repeats on every page and stays with the group that follows.
			eleTablixMembers = AddElement(eleTablixMember, "TablixMembers", null);
			eleTablixMember = AddElement(eleTablixMembers, "TablixMember", null);
			AddElement(eleTablixMemberlast, "KeepWithGroup", "After");
			AddElement(eleTablixMemberlast, "RepeatOnNewPage", "true");
		}

		/// <summary>
		/// Schreibt  eine Row Sortieranweisungen
		/// </summary>
		/// <param name="tablixMember">Parent</param>
		/// <param name="groupInfo">Gruppeninformation</param>
		private void GenerateSortForGru(XmlElement tablixMember, GroupInformation groupInfo)
		{
			// Each group member gets exactly one sort expression. It uses the same expression as
			// its grouping, so groups are ordered by the value they group on.
			XmlElement eleSortExpressions = AddElement(tablixMember, "SortExpressions", null);
			XmlElement eleSortExpression = AddElement(eleSortExpressions, "SortExpression", null);
			GenerateGroupSortExpression(eleSortExpression, groupInfo.NameField, groupInfo.DataType, groupInfo.HasStandardValuesSupport);
			AddElement(eleSortExpression, "Direction", groupInfo.SortIndicator.ToString());
		}

		/// <summary>
		/// Schreibt alle Sortieranwesiungen
		/// </summary>
		/// <param name="tablixMember">Parent</param>
		private void GenerateSortAll(XmlElement tablixMember)
		{
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.SortInformationList == null)
			{
				return;
			}

			int j = 0;
			XmlElement eleSortExpressions = null;
			foreach (SortInformation sortInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.SortInformationList)
			{
				j++;
				// SortExpressions is created only on the first entry, so an empty list writes no
				// empty SortExpressions element.
				if (j == 1)
				{
					eleSortExpressions = AddElement(tablixMember, "SortExpressions", null);
				}

				// Sortierung
				XmlElement eleSortExpression = AddElement(eleSortExpressions, "SortExpression", null);
				GenerateGroupSortExpression(eleSortExpression, sortInfo.NameField, sortInfo.DataType, sortInfo.HasStandardValuesSupport);
				AddElement(eleSortExpression, "Direction", sortInfo.SortIndicator.ToString());
			}
		}

		/// <summary>
		/// Schreibt die Sortieranweisungen
		/// </summary>
		/// <param name="eleGroupSortExpression">Parent-Element</param>
		/// <param name="nameField">Feldname</param>
		/// <param name="datatyp">DatenTyp</param>
		/// <param name="hasStandardValuesSupport">Feld unterstützt Standardwerte</param>
		private void GenerateGroupSortExpression(XmlElement eleGroupSortExpression, string nameField, Type datatyp, bool hasStandardValuesSupport)
		{
			string exprTyp;
			// The element name of the parent selects the child: SortExpression gets a Value, and a
			// GroupExpressions parent gets a GroupExpression.
			if (eleGroupSortExpression.Name == "SortExpression")
			{
				exprTyp = "Value";
			}
			else
			{
				exprTyp = "GroupExpression";
			}

			Type targetType = IrwDruckGenerateRdlTabDirektDruck.GetTargetType(datatyp);
			bool hideDuplicates = false;
			string valueList = "";
			// Only the first column with a matching NameField is used. Integer and Char columns
			// with a value list get the iif chain from GetExpressionFromValueList instead of the
			// raw field.
			foreach (ColumnInfo colInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetValueList())
			{
				if (colInfo.NameField == nameField)
				{
					hideDuplicates = colInfo.ColHideDuplicates;
					if (targetType != null && (targetType.Name.StartsWith("Int") || targetType.Name == "Char"))
					{
						valueList = GetExpressionFromValueList(colInfo);
						break;
					}
					break;
				}
			}

			// Order of choice: a value list expression first, then the raw field for the total
			// column or for standard-value fields without hidden duplicates, then the
			// Sort_AttrGrid_ shadow field for strings, unknown types or hidden duplicates, then
			// CDate for Date types and Val for all other types.
			if (!string.IsNullOrEmpty(valueList))
			{
				AddElement(eleGroupSortExpression, exprTyp, valueList);
			}
			else if (nameField == "Sort_AttrGrid_TotalCol99"
						|| hasStandardValuesSupport && !hideDuplicates)
			{
				AddElement(eleGroupSortExpression, exprTyp, "=Fields!" + nameField + ".Value");
			}
			else if (targetType == null || targetType.Name == "String" || hideDuplicates)
			{
				// For strings, or when duplicates are hidden, sorting and grouping use the field
				// prefixed with Sort_AttrGrid_ instead of the displayed field.
				string temp = "Sort_AttrGrid_" + nameField;

				AddElement(eleGroupSortExpression, exprTyp, "=Fields!" + temp + ".Value");
			}
			else if (targetType.Name.StartsWith("Date"))
			{
				AddElement(eleGroupSortExpression, exprTyp, "=CDate(Fields!" + nameField + ".Value)");
			}
			else
			{
				AddElement(eleGroupSortExpression, exprTyp, "=Val(Fields!" + nameField + ".Value)");
			}
		}

		/// <summary>
		/// Generiert ein RDL für den PageHeader-Bereich (Logo)
		/// </summary>
		/// <returns>Report object</returns>
		private Report GenerateLogo()
		{
			Report rdlReportPageHeaderOnlyLogo = null;
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.HasLogo)
			{
				// Loads the logo template OnlyLogo.rdl from the folder named by
				// m_ReportApplicationOnlyIfNotIRW. The template's page header items are then
				// adjusted and returned for the merge in GenerateRdl.
				string fileName = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Server.GetReportFile(m_ReportApplicationOnlyIfNotIRW + "//OnlyLogo.rdl");
				rdlReportPageHeaderOnlyLogo = Report.Load(fileName);
				foreach (ReportItem ri in rdlReportPageHeaderOnlyLogo.Page.PageHeader.ReportItems)
				{
					RDL.Model.Image aktImage = ri as RDL.Model.Image;
					if (aktImage != null)
					{
						// An external image shows the optional custom logo file. An embedded image
						// shows the built-in logo. The settings choose which of the two stays
						// visible.
						if (aktImage.Source == RDL.Model.Image.SourceEnum.External)
						{
							if (aktImage.Visibility == null)
							{
								// Visibility is created when missing so that Hidden can be set
								// below without a null check.
								aktImage.Visibility = Visibility.Create();
							}

							if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.OtherLogo)
							{
								if (!string.IsNullOrEmpty(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FilenameOtherLogo)
									 && File.Exists(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FilenameOtherLogo))
								{
									System.Drawing.Image imageLoaded = Helper.LoadImage(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FilenameOtherLogo);
									// Pixels divided by DPI give inches, and times 100 times 0.254
									// gives millimetres. Example: 300 px at 96 DPI is 3.125 in,
									// which is 79.375 mm.
									m_LogoWidth = (RDLSize)((imageLoaded.Width / imageLoaded.HorizontalResolution) * 100 * (0.254f));
									m_LogoHeight = (RDLSize)((imageLoaded.Height / imageLoaded.VerticalResolution) * 100 * (0.254f));
									float maxKantenlaenge = 40;
									// Keeps the aspect ratio and caps the longer side at 40.
									// Example: 79.375 by 39.6875 gives factor 0.5, so the size
									// becomes 40 by 20.
									if ((float)m_LogoWidth > maxKantenlaenge || (float)m_LogoHeight > maxKantenlaenge)
									{

										float faktor = 1;
										if ((float)m_LogoWidth > (float)m_LogoHeight)
										{
											faktor = (float)m_LogoHeight / (float)m_LogoWidth;
											m_LogoHeight = (RDLSize)(maxKantenlaenge * faktor);
											m_LogoWidth = (RDLSize)maxKantenlaenge;
										}
										else
										{
											faktor = (float)m_LogoWidth / (float)m_LogoHeight;
											m_LogoWidth = (RDLSize)(maxKantenlaenge * faktor);
											m_LogoHeight = (RDLSize)maxKantenlaenge;
										}
									}

									aktImage.Sizing = RDL.Model.Image.SizingEnum.FitProportional;
									aktImage.Width = m_LogoWidth;
									aktImage.Height = m_LogoHeight;
								}
								else
								{
									// Without a readable file, the size falls back to 11 by 11, so
									// the header still reserves room for the logo.
									m_LogoWidth = (RDLSize)11f;
									m_LogoHeight = (RDLSize)11f;
								}

								//Bug 11820 Absolut unter Windows und sollte so auch nur bei der Direkttabelle eingesetzt werden...
								aktImage.Value = "File:" + m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FilenameOtherLogo;
								aktImage.Visibility.Hidden = false;
							}
							else
							{
								aktImage.Visibility.Hidden = true;
							}
						}

						if (aktImage.Source == RDL.Model.Image.SourceEnum.Embedded)
						{
							if (aktImage.Visibility == null)
							{
								aktImage.Visibility = Visibility.Create();
							}

							if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.TorderelLogo)
							{
								aktImage.Visibility.Hidden = false;
							}
							else
							{
								aktImage.Visibility.Hidden = true;
							}
							// For an embedded image, the logo size always comes from the
							// template's own Height and Width, whether or not it is shown.
							m_LogoHeight = aktImage.Height;
							m_LogoWidth = aktImage.Width;
						}
					}
				}
			}

			return rdlReportPageHeaderOnlyLogo;
		}

		/// <summary>
		/// Fügt dem XmlDocument ein neues Element hinzu
		/// </summary>
		private XmlElement AddElement(XmlElement parent, string name, string value)
		{
			// Every element is created in the report definition namespace, and an empty value
			// leaves the element without text.
			XmlElement ele = parent.OwnerDocument.CreateElement(name, "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition");

			parent.AppendChild(ele);

			if (value != null)
			{
				ele.InnerText = value;
			}
			return ele;
		}

		/// <summary>
		/// Ausgabe der Felder in der SQL-Abfrage.
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="navEngineLayout">Navigator mit Feldmaerkmalen</param>
		private void GenerateFieldsDataSource(XmlElement parent, XPathNavigator navEngineLayout)
		{
			XmlAttribute attrData;
			XmlElement eleFields = AddElement(parent, "Fields", null);

			XPathNavigator navdf = navEngineLayout.SelectSingleNode("DataFields");
			if (navdf != null)
			{
				// The field list is a semicolon-separated attribute. Each entry becomes a Field
				// and DataField of the same name, and the known FormatRow_AttrGrid_ names also set
				// the style flags.
				string dataFieldsStr = navdf.GetAttribute("AttrGrid_Fields", "");
				if (!string.IsNullOrEmpty(dataFieldsStr))
				{
					string[] aktStrArray = dataFieldsStr.Split(';');
					foreach (string aktStr in aktStrArray)
					{
						XmlElement eleField = AddElement(eleFields, "Field", null);
						attrData = eleField.Attributes.Append(eleField.OwnerDocument.CreateAttribute("Name"));
						attrData.Value = aktStr;
						AddElement(eleField, "DataField", aktStr);

						if (aktStr == "FormatRow_AttrGrid_Bold")
						{
							m_FormatRowBold = true;
						}
						if (aktStr == "FormatRow_AttrGrid_Italic")
						{
							m_FormatRowItalic = true;
						}
						if (aktStr == "FormatRow_AttrGrid_Underline")
						{
							m_FormatRowUnderline = true;
						}
						if (aktStr == "FormatRow_AttrGrid_BackColor")
						{
							m_FormatRowBackColor = true;
						}
						if (aktStr == "FormatRow_AttrGrid_BorderAreaTop")
						{
							m_FormatRowBorderAreaTop = true;
						}
						if (aktStr == "FormatRow_AttrGrid_BorderAreaBottom")
						{
							m_FormatRowBorderAreaBottom = true;
						}
					}
				}
			}

			// Then every grid column whose data type is a value type or string becomes a field
			// named by its Key. Columns of other reference types get no field.
			foreach (UltraGridBand band in IrwDruckGenerateRdlTabDirektDruck.MakeGridBands(m_IrwDruckGenerateRdlTabDirektDruck.m_extGrid))
			{
				foreach (UltraGridColumn column in band.Columns)
				{
					bool IsCol = true;
					if (IsCol)
					{
						if (column.DataType.IsValueType || column.DataType == typeof(string))
						{
							XmlElement eleField = AddElement(eleFields, "Field", null);
							attrData = eleField.Attributes.Append(eleField.OwnerDocument.CreateAttribute("Name"));
							attrData.Value = column.Key;
							AddElement(eleField, "DataField", column.Key);
						}
					}
				}
			}
		}

		/// <summary>
		/// Schreibt die Felder für die Breite der Tabelle
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		private void GenerateFieldsTablixColumn(XmlElement parent)
		{
			XmlElement eleTablixColumns = AddElement(parent, "TablixColumns", null);
			XmlElement eleTablixColumn;
			// The leading group column exists only with groups. Its width is the preformatted
			// m_LengthColForVisibleGruwe, and the other widths come from each column's
			// SizeMax.Width in millimetres.
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
			{
				eleTablixColumn = AddElement(eleTablixColumns, "TablixColumn", null);
				AddElement(eleTablixColumn, "Width", m_IrwDruckGenerateRdlTabDirektDruck.m_LengthColForVisibleGruwe);
			}

			foreach (ColumnInfo colInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetValueList())
			{
				eleTablixColumn = AddElement(eleTablixColumns, "TablixColumn", null);
				AddElement(eleTablixColumn, "Width", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(colInfo.SizeMax.Width));
			}
		}

		/// <summary>
		/// Schreibt die Felder für die eine Row der Tabelle
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		private void GenerateFieldsHeaderTablix(XmlElement parent)
		{
			XmlElement eleTablixCell;
			XmlElement eleCellContents;
			XmlElement eleTextBox;

			// The empty first header cell fills the group column, so the header row has as many
			// cells as there are TablixColumns.
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
			{
				eleTablixCell = AddElement(parent, "TablixCell", null);
				eleCellContents = AddElement(eleTablixCell, "CellContents", null);

				eleTextBox = WriteTextBox(eleCellContents, "HeaderGroupAll",
					 "", 0, 0, 0, 0, RDL.Model.Style.TextAlignEnum.Center,
					 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize);
				WriteBorderStyleHeader(eleTextBox);
			}

			foreach (ColumnInfo colInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetValueList())
			{
				eleTablixCell = AddElement(parent, "TablixCell", null);
				eleCellContents = AddElement(eleTablixCell, "CellContents", null);

				// Header textbox names come from DisplayIndex padded to three digits, for example
				// Header007, which keeps them unique per column.
				eleTextBox = WriteTextBox(eleCellContents, name: string.Format("Header{0:000}", colInfo.DisplayIndex), value: colInfo.NameHeader, top: 0, left: 0, height: 0, width: 0, alignment: colInfo.CaptionAlignment,
											fontFamily: m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, fontSize: m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, canGrow: colInfo.CanGrowHeader);
				WriteBorderStyleHeader(eleTextBox);
			}
		}

		/// <summary>
		/// Schreibt die Felder für die Header der Tabelle für Gruppen
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		private void GenerateHeaderGroupFieldsTablix(XmlElement parent)
		{
			const string colGroupName = "HeaderGroup";
			string colNameLast = "";
			XmlElement eleTablixCell;
			XmlElement eleCellContents = null;
			// The empty first cell fills the group column. Because colNameLast is still empty at
			// the first change, no ColSpan is written for this cell.
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
			{
				eleTablixCell = AddElement(parent, "TablixCell", null);
				eleCellContents = AddElement(eleTablixCell, "CellContents", null);

				XmlElement eleTextBox = WriteTextBox(eleCellContents, "HeaderHeaderGroupGroupAll",
					 "", 0, 0, 0, 0, RDL.Model.Style.TextAlignEnum.Center,
					 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize);
				WriteBorderStyleHeader(eleTextBox);
			}

			int colSpanCount = 0;
			foreach (ColumnInfo colInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetValueList())
			{
				// Neighbouring columns with the same KeyGroupHeader share one cell. Example: keys
				// A, A, B give a cell A with ColSpan 2, an empty covered cell, then a cell B whose
				// ColSpan of 1 is written after the loop.
				if (colNameLast != colInfo.KeyGroupHeader)
				{
					if (!string.IsNullOrEmpty(colNameLast))
					{
						AddElement(eleCellContents, "ColSpan", colSpanCount.ToString());
					}
					colSpanCount = 1;
					colNameLast = colInfo.KeyGroupHeader; ;
					eleTablixCell = AddElement(parent, "TablixCell", null);
					eleCellContents = AddElement(eleTablixCell, "CellContents", null);
					XmlElement eleTextBox = WriteTextBox(name: string.Format(colGroupName + "{0}", colInfo.DisplayIndex), value: colInfo.NameGroupHeader, top: 0, left: 0, height: 0, width: 0, alignment: colInfo.CaptionAlignment,
						parent: eleCellContents,
						fontFamily: m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, fontSize: m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, canGrow: colInfo.CanGrowHeader, format: null, bold: colInfo.BoldGroupHeader);
					//Border
					WriteBorderStyleHeader(eleTextBox);
				}
				else
				{
					// Each covered column still gets an empty TablixCell, so the cell count
					// matches the columns.
					eleTablixCell = AddElement(parent, "TablixCell", null);
					colSpanCount++;
				}
			}

			//Zum Schluß
			AddElement(eleCellContents, "ColSpan", colSpanCount.ToString());
		}

		/// <summary>
		/// Schreibt die Felder für die Details
		/// </summary>
		/// <param name="parent">Parent</param>
		private void GenerateFieldsDetailTablix(XmlElement parent)
		{
			string expression;

			XmlElement eleTablixCell;
			XmlElement eleCellContents;
			XmlElement eleTextBox;

			// A leading empty cell for the group column. Its border uses the first column's
			// settings taken from GetByIndex(0).
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups || m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasSums)
			{
				eleTablixCell = AddElement(parent, "TablixCell", null);
				eleCellContents = AddElement(eleTablixCell, "CellContents", null);

				eleTextBox = WriteTextBox(eleCellContents, "GroupFieldDetail",
					 "", 0, 0, 0, 0, RDL.Model.Style.TextAlignEnum.Center,
					 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize);
				WriteBorderStyleDetail(eleTextBox, (ColumnInfo)m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetByIndex(0));
			}

			foreach (ColumnInfo colInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetValueList())
			{
				eleTablixCell = AddElement(parent, "TablixCell", null);
				eleCellContents = AddElement(eleTablixCell, "CellContents", null);

				// Spacer columns whose names start with SpaceFieldTorderel show nothing. A
				// column-specific RDL expression comes before every derived expression.
				if (colInfo.NameField.StartsWith("SpaceFieldTorderel"))
				{
					expression = "";
				}
				else if (colInfo.SpecificColProp != null && !string.IsNullOrEmpty(colInfo.SpecificColProp.RdlExprData))
				{
					expression = colInfo.SpecificColProp.RdlExprData;
				}
				else
				{
					// The default is the raw field. A value list expression replaces it when one
					// exists; otherwise Byte and Boolean columns become check marks.
					expression = "=Fields!" + colInfo.NameDataField + ".Value";
					string temp = "";
					temp = GetExpressionFromValueList(colInfo);
					if (temp != null)
					{
						expression = temp;
					}
					else if (colInfo.DataType != null && colInfo.DataType.Name == "Byte")
					{
						string fieldValue = "Fields!" + colInfo.NameDataField + ".Value";
						// Byte "1" prints X and "0" prints empty; any other value prints as it is.
						// Boolean does the same with a case-insensitive "true" or "false".
						expression = string.Format(@"=iif({0} = ""1"", ""X"", iif({1} = ""0"", """", {2}))", fieldValue, fieldValue, fieldValue);
					}
					else if (colInfo.DataType != null && colInfo.DataType.Name == "Boolean")
					{
						string fieldValue = "Fields!" + colInfo.NameDataField + ".Value";
						expression = string.Format(@"=iif(LCase({0}) = ""true"", ""X"", iif(LCase({1}) = ""false"", """", {2}))", fieldValue, fieldValue, fieldValue);
					}
				}

				// The detail textbox is named after NameField. Its style expressions come from the
				// column and the row format flags.
				eleTextBox = WriteTextBoxDetail(eleCellContents, colInfo, expression);
				WriteBorderStyleDetail(eleTextBox, colInfo);
			}
		}

		///<summary>
		/// Generiert die Definition der Gruppen in  der Tablix
		/// </summary>
		/// <param name="parent">Parent</param>
		private void GenerateTablixMemberHierarchy(XmlElement parent)
		{
			// One member for the group column when groups exist, then one per column, matching
			// GenerateFieldsTablixColumn.
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasGroups)
			{
				AddElement(parent, "TablixMember", null);
			}

			foreach (object itemObject in m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetValueList())
			{
				ColumnInfo colInfo = (ColumnInfo)itemObject;
				AddElement(parent, "TablixMember", null);
			}
		}

		/// <summary>
		/// Erzeugt eine RDL-Image-Tags unter dem Tablix
		/// <returns>Höhe der Bilddatei</returns>
		/// </summary>
		/// <param name="reportItems">Xmlparent</param>
		/// <param name="top">Wert für Top ak. Eigenschaft</param>
		private double GenerateImages(XmlElement reportItems, double top)
		{
			double height = 0;
			// Each image is preceded by a gap of 4. Example: images 20 and 30 high with top 40 are
			// placed at 44 and 68, and the method returns 4+20+4+30 = 58.
			int beginTop = 4;
			int index = 0;

			XmlAttribute attrData;

			foreach (ImageInformation ImageInfo in m_ImageInformationList)
			{
				index++;

				height += beginTop;

				// With a null parent, only heights are summed. GenerateRdl uses that first pass to
				// size the body before any image is written.
				if (reportItems != null)
				{
					top += beginTop;

					XmlElement eleImage;
					eleImage = AddElement(reportItems, "Image", null);
					attrData = eleImage.Attributes.Append(m_doc.CreateAttribute("Name"));
					attrData.Value = "TorderelImage" + index.ToString();
					AddElement(eleImage, "Source", @"External");
					AddElement(eleImage, "Value", @"file://" + ImageInfo.Filename);
					AddElement(eleImage, "Sizing", @"FitProportional");

					AddElement(eleImage, "Top", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(top));
					AddElement(eleImage, "Left", "0mm");

					AddElement(eleImage, "Height", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(ImageInfo.Height));
					// A width of 0, or a width wider than the report, is replaced by WidthReport,
					// so an image never exceeds the report width.
					if (ImageInfo.Width != 0)
					{
						if (ImageInfo.Width > m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport)
						{
							AddElement(eleImage, "Width", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport));
						}
						else
						{
							AddElement(eleImage, "Width", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(ImageInfo.Width));
						}
					}
					else
					{
						AddElement(eleImage, "Width", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport));
					}
					AddElement(eleImage, "ZIndex", index.ToString());

					top += ImageInfo.Height;
				}

				height += ImageInfo.Height;
			}

			return height;
		}

		/// <summary>
		/// Check, ob es freie Felder nach den Gruppenfelder gibt für den ColSpan
		/// </summary>
		/// <param name="typInRdl">Typ des Bereiches</param>
		/// <returns>Anzahl der freien Felder</returns>
		private int CheckFreeFieldsGroupForColSpan(TabDirektDruckConstants.TypInRdl typInRdl)
		{
			int countField = 0;

			foreach (ColumnInfo colInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetValueList())
			{
				// Stops at the first column that has a formula for this area or ends a page.
				// Example: a footer formula on the third column returns 2.
				if ((typInRdl == TabDirektDruckConstants.TypInRdl.Header && !string.IsNullOrEmpty(colInfo.FormulaCalculateGroupHeader))
					 || (typInRdl == TabDirektDruckConstants.TypInRdl.Footer && !string.IsNullOrEmpty(colInfo.FormulaCalculateGroupFooter))
					 || colInfo.LastFieldOnPage)
				{
					break; // Es wird noch eine Gruppe eingeblendet
				}

				countField++;
			}

			return countField;
		}


		/// <summary>
		/// Schreibt die Fielder für die Gruppen in Header oder Footer de Tablix
		/// </summary>
		/// <param name="parent">Parent</param>
		/// <param name="indexGroup">Index der Gruppe</param>
		/// <param name="colSpan">Anzahl der Felder bis zur nächsten Gruppe</param>
		/// <param name="typInRdl">Header oder Footer</param>
		/// <param name="lookupGroupKey">Ausdruck für das Name des zusammengesetzten Keys</param>
		private void GenerateGroupFieldsHeaderOrFooterTablix(XmlElement parent, int indexGroup, int colSpan, TabDirektDruckConstants.TypInRdl typInRdl, string lookupGroupKey)
		{
			string expression = "";
			XmlElement eleTablixCell;
			XmlElement eleCellContents;
			XmlElement eleTextBox;
			int j = 0;
			string formatTxt;

			foreach (ColumnInfo colInfo in m_IrwDruckGenerateRdlTabDirektDruck.m_ColumnsFinal.GetValueList())
			{
				j++;

				// The first colSpan columns are already covered by the spanning first cell, so
				// only the remaining columns get cells here.
				if (j > colSpan)
				{
					expression = "";
					formatTxt = colInfo.FormatStringGrid;

					// Formel anführen
					if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasSums && m_IrwDruckGenerateRdlTabDirektDruck.m_groupSumInHeader && typInRdl == TabDirektDruckConstants.TypInRdl.Header)
					{
						// Header formulas apply only when sums are shown in the header. In lookup
						// mode the value is taken from the LookupGroup data set through the
						// composite key, and the format is cleared.
						expression = colInfo.FormulaCalculateGroupHeader;
						if (!string.IsNullOrEmpty(expression))
						{
							if (m_IrwDruckGenerateRdlTabDirektDruck.m_groupArtLookupGroup)
							{
								expression = string.Format("=Lookup({0}, Fields!Key.Value, Fields!{1}.Value, \"LookupGroup\")", lookupGroupKey, colInfo.FormulaCalculateGroupHeader);
								formatTxt = "";
							}
							else
							{
								// Without lookup mode, the formula is used directly with its own
								// group header format string.
								formatTxt = colInfo.FormatStringCalculateGroupHeader;
							}
						}
					}
					else if (m_IrwDruckGenerateRdlTabDirektDruck.m_GroupSortInformation.HasSums && m_IrwDruckGenerateRdlTabDirektDruck.m_groupSumInFooter && typInRdl == TabDirektDruckConstants.TypInRdl.Footer)
					{
						// Footer formulas follow the same rules with the footer format and
						// formula.
						expression = colInfo.FormulaCalculateGroupFooter;
						if (!string.IsNullOrEmpty(expression))
						{
							if (m_IrwDruckGenerateRdlTabDirektDruck.m_groupArtLookupGroup)
							{
								expression = string.Format("=Lookup({0} , Fields!Key.Value, Fields!{1}.Value, \"LookupGroup\")", lookupGroupKey, colInfo.FormulaCalculateGroupFooter);
								formatTxt = "";
							}
							else
							{
								formatTxt = colInfo.FormatStringCalculateGroupFooter;
							}
						}
					}

					eleTablixCell = AddElement(parent, "TablixCell", null);
					eleCellContents = AddElement(eleTablixCell, "CellContents", null);

					// Expression erstellen
					eleTextBox = WriteTextBox(eleCellContents, colInfo.NameField + "_" + typInRdl + indexGroup.ToString(),
						 expression, 0, 0, 0, 0, colInfo.DataAlignment,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, true, formatTxt, true);

					// Typ 0 keeps the plain left padding, so only the first cell of a group row is
					// indented.
					WriteBorderStyleGroup(eleTextBox, indexGroup, 0, typInRdl);
				}
			}
		}

		/// <summary>
		/// Schreibt die Header bzw. Footer der Seiten
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="pageKind">Seitenart (Header oderFooter)</param>
		/// <param name="grprinterWork">Graphik-Objekt für Printer</param>
		private void GeneratePageHeaderOrFooter(XmlElement parent, string pageKind, Graphics grprinterWork)
		{
			// Returns early when the matching setting is off. No element is then added to the
			// page.
			if (pageKind == "PageHeader" && !m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Header)
			{
				return;
			}
			if (pageKind == "PageFooter" && !m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Footer)
			{
				return;
			}

			XmlElement elePageHeaderFooter = null;
			XmlElement eleReportItems = null;

			float top = 0;
			string valueTxt;
			string nameTxt = pageKind + "Row";

			elePageHeaderFooter = AddElement(parent, pageKind, null);
			AddElement(elePageHeaderFooter, "PrintOnFirstPage", "true");
			AddElement(elePageHeaderFooter, "PrintOnLastPage", "true");

			eleReportItems = AddElement(elePageHeaderFooter, "ReportItems", null);

			int logoMar = 0;

			// In the header only, 3 is added to each logo side as a margin, and logoMar moves the
			// left-column text to the right of the logo.
			if (pageKind == "PageHeader" && m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.HasLogo)
			{
				m_LogoWidth += 3;
				m_LogoHeight += 3;
				logoMar = (int)(float)m_LogoWidth;
			}

			// Three overlapping columns. Example: WidthReport 270 and logoMar 23 give a left box
			// at 23 width 85, a center box at 81 width 108 and a right box at 162 width 108, which
			// ends at 270.
			float widthTextbox = m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport / 3;
			float abstandSpalte2 = widthTextbox * 0.2f;
			float abstandSpalte1 = logoMar;
			float abstandSpalteLeft = widthTextbox - (abstandSpalte2 / 2);
			float abstandSpalteRight = (widthTextbox * 2) - abstandSpalte2;
			float abstandSpalteMidleLeft = widthTextbox - logoMar + abstandSpalte2;
			float abstandSpalteMidleRight = widthTextbox + abstandSpalte2;
			float widthMidle = widthTextbox + abstandSpalte2;

			if (pageKind == "PageHeader")
			{
				Font aktFont = new Font(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize);

				bool hasRow = false;

				// 1.Link: Berater-Nr./Mandanten-Nr.
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Ordnungsbegriff)
				{
					// For the Kost component, the line adds KostSystem and the business year.
					// KostSystem must be set then, because ToString is called on it.
					if (m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["Component"] as string == "Kost")
					{
						object identFinanzauskunft = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["KostSystem"];

						string bjString = identFinanzauskunft.ToString();

						valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["BerNr"] 
									  + "/" + m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["MandNr"] 
									  + "/" + bjString 
									  + "/" + m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["Wirtschaftsjahr"];
					}
					else
					{
						// In other components, the business year is appended only when the
						// variable exists.
						if (m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["Wirtschaftsjahr"] == null)
						{
							valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["BerNr"] + "/" +
										  m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["MandNr"];
						}
						else
						{
							valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["BerNr"] + "/" +
										  m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["MandNr"] + "/" +
										  m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["Wirtschaftsjahr"];
						}
					}
					// The left text starts after the logo margin and has no CanGrow, so it keeps
					// the row height.
					WriteTextBox(eleReportItems, nameTxt + "1Left", valueTxt, top, abstandSpalte1, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, abstandSpalteMidleLeft, RDL.Model.Style.TextAlignEnum.Left,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);
					hasRow = true;
				}

				// ProgrammName
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.ProgramName)
				{
					valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["ProductName"] + " " + m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["ComponentProductVersion"];

					WriteTextBox(eleReportItems, nameTxt + "1Center", valueTxt, top, abstandSpalteLeft, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, abstandSpalteMidleRight, RDL.Model.Style.TextAlignEnum.Center,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);

					hasRow = true;
				}

				// Datum
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Date)
				{
					// Both the date and the time box show DateTime.Now; the standard format "d"
					// shows the short date here, and "t" further down shows the short time.
					valueTxt = "=System.DateTime.Now()";

					WriteTextBox(eleReportItems, nameTxt + "1Right", valueTxt, top, abstandSpalteRight, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, widthMidle, RDL.Model.Style.TextAlignEnum.Right,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false, "d");
					hasRow = true;
				}
				if (hasRow)
				{
					// top grows only when at least one box was written in this line, so empty
					// lines take no space.
					top += m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow;
				}

				// 2.Link: Auswertungstitel
				bool has2Row = false;

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Ordnungsbegriff == true)
				{
					valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["Name"] as string;
					//mit Platzhalter
					WriteTextBox(eleReportItems, nameTxt + "2Left", valueTxt, top, abstandSpalte1, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, abstandSpalteMidleLeft, RDL.Model.Style.TextAlignEnum.Left,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);
					has2Row = true;
				}

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Auswertungstitel == true)
				{
					float leftnew;
					// The title starts after the measured width of the name text plus 1, but never
					// further than the left column width. The width WidthReport - 2*leftnew keeps
					// it centered. Example: name 40 and no logo give left 41 and width 188 of 270.
					if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Ordnungsbegriff == true)
					{
						valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["Name"] as string;
						SizeF sizeHeadeRow1 = grprinterWork.MeasureString(valueTxt, aktFont);
						leftnew = sizeHeadeRow1.Width * 0.254f;
						leftnew++;
						if (abstandSpalteMidleLeft < leftnew)
						{
							leftnew = abstandSpalteMidleLeft;
						}
					}
					else
					{
						leftnew = 1;
					}

					leftnew += abstandSpalte1;
					// A negative width is set to 0, because very long left text could push leftnew
					// beyond half the report.
					float widthnew = m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport - (2 * leftnew);
					if (widthnew < 0)
					{
						widthnew = 0;
					}

					valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["Titel"] as string;
					WriteTextBox(eleReportItems, nameTxt + "2Center", valueTxt, top, leftnew, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, widthnew, RDL.Model.Style.TextAlignEnum.Center,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false, null, true);
					has2Row = true;
				}

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Time)
				{
					valueTxt = "=System.DateTime.Now()";

					WriteTextBox(eleReportItems, nameTxt + "2Right", valueTxt, top, abstandSpalteRight, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, widthMidle, RDL.Model.Style.TextAlignEnum.Right,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false, "t");
					has2Row = true;
				}
				if (has2Row)
				{
					top += m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow;
				}

				// 3.Link: Bereich
				bool has3Row = false;

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.Bereich)
				{
					valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["BereichForAndruck"] as string;

					WriteTextBox(eleReportItems, nameTxt + "3Left", valueTxt, top, abstandSpalte1, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, abstandSpalteMidleLeft, RDL.Model.Style.TextAlignEnum.Left,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);
					has3Row = true;
				}

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.PageCountHeader)
				{
					// The page formula depends on how many pages one row of output spans
					// horizontally.
					valueTxt = GetPageFormel();

					WriteTextBox(eleReportItems, nameTxt + "3Right", valueTxt, top, abstandSpalteRight, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, widthMidle, RDL.Model.Style.TextAlignEnum.Right,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);
					has3Row = true;
				}
				if (has3Row)
				{
					top += m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow;
				}

				// The extra lines start below the logo, never beside it.
				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.HasLogo && top < (float)m_LogoHeight)
				{
					top = (float)m_LogoHeight;
				}

				// The extra lines come from job variables and add their own height to top.
				float topExtra = GeneratePageHeaderExtra(eleReportItems, top, grprinterWork);
				top += topExtra;
			}
			else
			{
				// 1.Link: User-Messagefield|PageCount
				bool hasRow = false;

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.PageCountFooter)
				{
					valueTxt = GetPageFormel();
					hasRow = true;
					WriteTextBox(eleReportItems, nameTxt + "1Right", valueTxt, top, abstandSpalteRight, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, widthMidle, RDL.Model.Style.TextAlignEnum.Right,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);
				}

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.UserName)
				{
					valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen["NukoUser"] as string;
					hasRow = true;
					WriteTextBox(eleReportItems, nameTxt + "1Center", valueTxt, top, abstandSpalteLeft, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, abstandSpalteMidleRight, RDL.Model.Style.TextAlignEnum.Center,
						 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);
				}
				if (hasRow)
				{
					top += m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow;
				}
			}

			// When nothing was written, one blank textbox of header row height is added, so the
			// area has content and a height above 0.
			if (top == 0)
			{
				valueTxt = " ";
				WriteTextBox(eleReportItems, nameTxt + "Dummy", valueTxt, top, 0, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport, RDL.Model.Style.TextAlignEnum.Center,
					 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);
				top += m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow;
			}

			// Höhe des Headers/Footers
			AddElement(elePageHeaderFooter, "Height", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(top));
			AddElement(elePageHeaderFooter, "Style", null); //Objektvariable nicht auf 'nichts' festgelegt.
		}

		/// <summary>
		/// Gebe den Ausdruck zurück
		/// </summary>
		private string GetPageFormel()
		{
			string valueTxt;
			// With one horizontal page this is plain "Seite n von m". Otherwise each number
			// becomes vertical-horizontal. Example with 3 horizontal pages: page 4 gives
			// Int(6/3)=2 and 6 Mod 3 + 1 = 1, so "2-1"; 6 total pages give "von 2-3".
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_SeitenAnzahlHorizontal == 1)
			{
				valueTxt = "=\"Seite \"&CStr(Globals!PageNumber)&\" von \"&CStr(Globals!TotalPages)";
			}
			else
			{
				valueTxt = string.Format(@"=""Seite "" & CStr(Int((Globals!PageNumber + {0}) / {1})) & ""-"" & ((Globals!PageNumber + {2}) Mod {3}) + 1 & "" von "" & CStr(Int((Globals!TotalPages + {4}) / {5})  & ""-"" & {6})", 
								  m_IrwDruckGenerateRdlTabDirektDruck.m_SeitenAnzahlHorizontal - 1, m_IrwDruckGenerateRdlTabDirektDruck.m_SeitenAnzahlHorizontal,
								  m_IrwDruckGenerateRdlTabDirektDruck.m_SeitenAnzahlHorizontal - 1, m_IrwDruckGenerateRdlTabDirektDruck.m_SeitenAnzahlHorizontal,
								  m_IrwDruckGenerateRdlTabDirektDruck.m_SeitenAnzahlHorizontal - 1, m_IrwDruckGenerateRdlTabDirektDruck.m_SeitenAnzahlHorizontal,
								  m_IrwDruckGenerateRdlTabDirektDruck.m_SeitenAnzahlHorizontal);
			}
			return valueTxt;
		}

		/// <summary>
		/// Schreibt die Page-Extra-Zeile in den Header
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="top">Position des Headers</param>
		/// <param name="grprinterWork">Graphik-Objekt für Printer</param>
		private float GeneratePageHeaderExtra(XmlElement parent, float top, Graphics grprinterWork)
		{
			float left;
			string valueTxt;
			SizeF sizeText;

			SizeF text1Left1 = new SizeF();
			SizeF text1Left2 = new SizeF();

			SizeF text1Center1 = new SizeF();
			SizeF text1Center2 = new SizeF();

			SizeF text1Right1 = new SizeF();
			SizeF text1Right2 = new SizeF();

			string nameTxt = "PageHeaderExtraRow";

			FontStyle aktStyle = FontStyle.Regular;
			aktStyle = FontStyle.Bold;

			Font aktFontBold = new Font(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, aktStyle);
			Font aktFontNormal = new Font(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize);

			// The first pass measures, over the five lines, the widest text of each of the six
			// slots. Values ending in 1 use the normal font and values ending in 2 use bold.
			// Non-empty texts get 1 extra (Right2 gets 0.5).
			for (int i = 1; i <= 5; i++)
			{
				valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Left1", i)] as string;
				sizeText = grprinterWork.MeasureString(valueTxt, aktFontNormal);
				// The factor 0.254 turns the measured width, taken as hundredths of an inch, into
				// millimetres, like elsewhere in this class.
				left = sizeText.Width * 0.254f;
				if (left > 0)
				{
					left++;
				}
				if (left > text1Left1.Width)
				{
					text1Left1.Width = left;
				}

				valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Left2", i)] as string;
				sizeText = grprinterWork.MeasureString(valueTxt, aktFontBold);
				left = sizeText.Width * 0.254f;
				if (left > 0)
				{
					left++;
				}

				if (left > text1Left2.Width)
				{
					text1Left2.Width = left;
				}

				valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Center1", i)] as string;
				sizeText = grprinterWork.MeasureString(valueTxt, aktFontNormal);
				left = sizeText.Width * 0.254f;
				if (left > 0)
				{
					left++;
				}
				if (left > text1Center1.Width)
				{
					text1Center1.Width = left;
				}

				valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Center2", i)] as string;
				sizeText = grprinterWork.MeasureString(valueTxt, aktFontBold);
				left = sizeText.Width * 0.254f;
				if (left > 0)
				{
					left++;
				}

				if (left > text1Center2.Width)
				{
					text1Center2.Width = left;
				}

				valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Right1", i)] as string;
				sizeText = grprinterWork.MeasureString(valueTxt, aktFontNormal);
				left = sizeText.Width * 0.254f;
				if (left > 0)
				{
					left++;
				}
				if (left > text1Right1.Width)
				{
					text1Right1.Width = left;
				}

				valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Right2", i)] as string;
				sizeText = grprinterWork.MeasureString(valueTxt, aktFontBold);
				left = sizeText.Width * 0.254f;
				if (left > 0)
				{
					left += 0.5f;
				}

				if (left > text1Right2.Width)
				{
					text1Right2.Width = left;
				}
			}

			bool cutTextLeft = false;
			bool cutTextRight = false;
			float topNew = 0;

			// The right block ends at the report's right edge, and the center block is centered on
			// the report. Example: width 270, right widths 30+20 and center widths 40+20 give
			// posCenter 220 and posLeft 105.
			float posCenter = (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport - text1Right1.Width) - text1Right2.Width;
			float posLeft = m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport / 2 - ((text1Center1.Width + text1Center2.Width) / 2);
			// With no center text, the center position sits 1 left of the right block. A negative
			// position falls back to 5 past the Left1 width.
			if ((text1Center1.Width + text1Center2.Width) == 0)
			{
				posLeft = posCenter - 1;

			}
			if (posLeft < 0)
			{
				posLeft = text1Left1.Width + 5;
			}

			//Cut Left
			if ((text1Left1.Width + text1Left2.Width) > posLeft)
			{
				// Left texts that reach into the center are shortened. Example: Left1 60, Left2 50
				// and posLeft 105 give Left2 105-60-1 = 44, and the Left2 texts are cut to fit.
				if (text1Left1.Width > posLeft)
				{
					text1Left1.Width = posLeft;
					cutTextLeft = true;
				}

				text1Left2.Width = posLeft - text1Left1.Width - 1;
				cutTextRight = true;
				if (text1Left2.Width < 0)
				{
					text1Left2.Width = 0;
				}
			}

			// The second pass writes each line. A FullCanGrow text replaces the six slots with
			// wrapped full-width lines, and other lines appear only if one slot has text.
			for (int i = 1; i <= 5; i++)
			{
				valueTxt = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}FullCanGrow", i)] as string;
				if (!string.IsNullOrEmpty(valueTxt))
				{
					object fontStyleObject = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}FullCanGrowFontStyle", i)];
					FontStyle fontStyle = FontStyle.Regular;
					// Only a real FontStyle value is used. Any other object in the variable leaves
					// the style Regular.
					if (fontStyleObject != null && fontStyleObject.GetType() == typeof(FontStyle))
					{
						fontStyle = (FontStyle)fontStyleObject;
					}
					float heightAdded = GeneratePageHeaderExtraFullCanGrow(parent, top + topNew, grprinterWork, i, valueTxt, fontStyle);
					topNew += heightAdded;
				}
				else
				{
					string valueLeft = (m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Left1", i)] as string)
										  + m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Left2", i)];
					string valueCenter = (m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Center1", i)] as string)
										  + m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Center2", i)];
					string valueRight = (m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Right1", i)] as string)
										  + m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Right2", i)];

					if (!string.IsNullOrEmpty(valueLeft) || !string.IsNullOrEmpty(valueCenter) || !string.IsNullOrEmpty(valueRight))
					{
						//left1
						string indiName = string.Format(nameTxt + "{0}", i);
						string valueTxt1 = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Left1", i)] as string;
						// Texts are cut only when the first pass shrank that slot's width, so
						// normal lines keep their full text.
						if (cutTextLeft)
						{
							valueTxt1 = CutTextField(valueTxt1, grprinterWork, aktFontNormal, text1Left1);
						}
						WriteTextBox(parent, indiName + "Left1", valueTxt1, top + topNew, 0, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, text1Left1.Width,
							 RDL.Model.Style.TextAlignEnum.Left,
							 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);

						//left2
						string valueTxt2 = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Left2", i)] as string;
						if (cutTextRight)
						{
							valueTxt2 = CutTextField(valueTxt2, grprinterWork, aktFontBold, text1Left2);
						}
						// Left2 starts right after Left1, and Center2 and Right2 follow their
						// first parts the same way, with bold text.
						WriteTextBox(parent, indiName + "Left2", valueTxt2, top + topNew, text1Left1.Width, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, text1Left2.Width,
							 RDL.Model.Style.TextAlignEnum.Left,
							 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false, null, true);

						//Center1
						string valueTxt3 = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Center1", i)] as string;
						WriteTextBox(parent, indiName + "Center1", valueTxt3, top + topNew, posLeft, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, text1Center1.Width,
							 RDL.Model.Style.TextAlignEnum.Left,
							 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);

						//Center2
						string valueTxt4 = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Center2", i)] as string;
						WriteTextBox(parent, indiName + "Center2", valueTxt4, top + topNew, posLeft + text1Center1.Width, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, text1Center2.Width,
							 RDL.Model.Style.TextAlignEnum.Left,
							 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false, null, true);

						//Right1
						string valueTxt5 = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Right1", i)] as string;
						WriteTextBox(parent, indiName + "Right1", valueTxt5, top + topNew, posCenter, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, text1Right1.Width,
							 RDL.Model.Style.TextAlignEnum.Left,
							 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false);

						//Right2
						string valueTxt6 = m_IrwDruckGenerateRdlTabDirektDruck.m_JobDefinition.Variablen[string.Format(nameTxt + "{0}Right2", i)] as string;
						WriteTextBox(parent, indiName + "Right2", valueTxt6, top + topNew, posCenter + text1Right1.Width, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, text1Right2.Width,
							 RDL.Model.Style.TextAlignEnum.Left,
							 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false, null, true);

						// Each written line advances by one header row height, and the sum is
						// returned as the added height.
						topNew += m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow;
					}
				}
			}

			aktFontNormal.Dispose();
			aktFontBold.Dispose();

			return topNew;
		}

		/// <summary>
		/// Schreibt die Page-Extra-Zeile mit FullCanGrow in den Header
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="top">Position des Headers</param>
		/// <param name="grprinterWork">Graphik-Objekt für Printer</param>
		/// <param name="i">Index=Nr. der Zeile</param>
		/// <param name="valueTxt">Name des Textes</param>
		/// <param name="fontStyle">Teils definiert mit 'Font Style' an Ausdruck</param>
		private float GeneratePageHeaderExtraFullCanGrow(XmlElement parent, float top, Graphics grprinterWork, int i, string valueTxt, FontStyle fontStyle)
		{
			Font aktFont = new Font(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, fontStyle);

			// The text is wrapped to the full report width, and each resulting line becomes its
			// own textbox.
			List<string> valueSplit = GetSplitTextAtLineEnd(grprinterWork, valueTxt, aktFont, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport);

			int count = 0;
			float topNew = 0;
			bool bold = false;
			bool itallic = false;
			bool underline = false;
			// The FontStyle bits are mapped to the textbox flags. Example: Bold|Underline gives
			// bold and underline but not italic.
			if ((fontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				bold = true;
			}
			if ((fontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				itallic = true;
			}
			if ((fontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				underline = true;
			}

			string nameTxt = "PageHeaderExtraRow";
			foreach (string valueLoop in valueSplit)
			{
				count++;

				string nameTxtExtra = string.Format(nameTxt + "{0}{1}", i, count);
				WriteTextBox(parent, nameTxtExtra + "FullCanGrow", valueLoop, top + topNew, 0, m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.WidthReport,
					 RDL.Model.Style.TextAlignEnum.Left,
					 m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily, m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize, false, null, bold, itallic, underline);

				topNew += m_IrwDruckGenerateRdlTabDirektDruck.m_heightHeaderRow;
			}

			valueSplit = null;

			return topNew;
		}


		/// <summary>
		/// Aufgesplittete Zeilen im Header am Zeilenende
		/// </summary>
		/// <param name="grprinterWork">Graphik-Objekt für Printer</param>
		/// <param name="valueTxt">Wert des Textes</param>
		/// <param name="fontAkt">Aktueller Font</param>
		/// <param name="widthReport">Max. Breite für den Text</param>
		private List<string> GetSplitTextAtLineEnd(Graphics grprinterWork, string valueTxt, Font fontAkt, float widthReport)
		{
			int lastCutEnd = 0;
			int lastCut = 0;
			int lastCutEndOld = 0;
			string valueTxtTemp;
			SizeF size;
			float width;
			List<string> textList = new List<string>();

			// Erzeuge ein Array mit den Zeilen des Textes
			for (int i = 0; i <= valueTxt.Length; i++)
			{
				// i jumps to the next space. After the loop increment, the search goes on behind
				// it, and -1 means no space is left.
				i = valueTxt.IndexOf(' ', i, valueTxt.Length - i);
				if (i < 0)
				{
					// The rest of the text is measured. If it is too wide, it is split once more
					// at the last space that fit, and the remainder is added even if it is still
					// too wide.
					valueTxtTemp = valueTxt.SubstringS(lastCutEnd, valueTxt.Length - lastCutEndOld);
					valueTxtTemp = valueTxtTemp.TrimStart(' ');
					// wert mit Schriftart unten messen
					size = grprinterWork.MeasureString(valueTxtTemp, fontAkt);
					width = size.Width * 0.254f;
					//wenn über die 100% raus, dann wieder die letzte
					if (width > widthReport)
					{
						valueTxtTemp = valueTxt.SubstringS(lastCutEnd, lastCut - lastCutEnd);
						valueTxtTemp = valueTxtTemp.TrimStart(' ');
						//speichere die letzte valid Cut im Temp ab
						lastCutEnd = lastCut;
						//Wert rein
						if (valueTxtTemp != String.Empty)
						{
							textList.Add(valueTxtTemp);
						}

						//neuer Wert soll der Rest vom Text sein
						valueTxtTemp = valueTxt.SubstringS(lastCutEnd, valueTxt.Length - lastCutEnd);
						valueTxtTemp = valueTxtTemp.TrimStart(' ');
					}
					//Text einfügen
					textList.Add(valueTxtTemp);
					break;
				}
				else
				{
					// The text from the last line start up to this space is measured. While it
					// fits, lastCut remembers this space as the latest good break.
					valueTxtTemp = valueTxt.SubstringS(lastCutEnd, i - lastCutEnd);
					valueTxtTemp = valueTxtTemp.TrimStart(' ');
					// wert mit Schriftart unten messen
					size = grprinterWork.MeasureString(valueTxtTemp, fontAkt);
					width = size.Width * 0.254f;
					//wenn über die 100% raus, dann wieder die letzte
					if (width > widthReport)
					{
						// When a piece gets too wide, the text up to the last good break becomes a
						// line, and the next line starts at that break.
						valueTxtTemp = valueTxt.SubstringS(lastCutEnd, lastCut - lastCutEnd);
						valueTxtTemp = valueTxtTemp.TrimStart(' ');
						//speichere die letzte valid Cut im Temp ab
						lastCutEnd = lastCut;
						lastCutEndOld = lastCut;
						//Wert rein
						textList.Add(valueTxtTemp);
					}
					else
					{
						lastCut = i;
					}
				}
			}

			return textList;
		}

		/// <summary>
		/// Schreibt die Row für alle Tablix, die im Body des Reports vorhanden sind.
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="name">Name des Elementes</param>
		/// <param name="value">Wert im Text</param>
		/// <param name="top">Position der Textbox</param>
		/// <param name="left">Position der Textbox  nach links</param>
		/// <param name="height">Größe</param>
		/// <param name="width">Größe</param>
		/// <param name="alignment">Ausrichtung</param>
		/// <param name="fontFamily">Schriftfamilie</param>
		/// <param name="fontSize">Schriftgröße</param>
		/// <param name="canGrow">Textbox wächst mit an sich</param>
		/// <param name="format">Anzeigeformat des Wertes</param>
		/// <returns>XmlElement of Textbox</returns>
		private XmlElement WriteTextBox(XmlElement parent, string name, string value, float top, float left,
			 float height, float width, RDL.Model.Style.TextAlignEnum alignment, string fontFamily
			, float fontSize, bool canGrow = true, string format = null, bool bold = false, bool italic = false, bool underline = false)
		{
			// Negative positions and widths are raised to 0 before they are written.
			if (left < 0)
			{
				left = 0;
			}
			if (width < 0)
			{
				width = 0;
			}

			XmlAttribute attrData;
			XmlElement textBox = AddElement(parent, "Textbox", null);
			attrData = textBox.Attributes.Append(textBox.OwnerDocument.CreateAttribute("Name"));
			attrData.Value = name;
			// CanGrow is written in lowercase because RDL booleans are "true" and "false".
			AddElement(textBox, "CanGrow", canGrow.ToString().ToLower());
			AddElement(textBox, "KeepTogether", "true");

			//5.21 Paragraphs
			XmlElement eleParagraphs = AddElement(textBox, "Paragraphs", null);
			//5.21.1 Paragraph
			XmlElement eleParagraph = AddElement(eleParagraphs, "Paragraph", null);
			//5.21.1.1 TextRuns
			XmlElement eleTextRuns = AddElement(eleParagraph, "TextRuns", null);
			//5.21.1.1.1 TextRun
			XmlElement eleTextRun = AddElement(eleTextRuns, "TextRun", null);
			// Value
			AddElement(eleTextRun, "Value", value);

			// Textboxes inside tablix cells take their size from the tablix, so only free-standing
			// boxes in the page header and footer get Top, Left, Height and Width.
			if (parent.Name != "CellContents")
			{
				//Di größe und Position der Textbox
				AddElement(textBox, "Top", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(top));
				AddElement(textBox, "Left", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(left));
				AddElement(textBox, "Height", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(height));
				AddElement(textBox, "Width", IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(width));
			}

			//5.21.1.1.1.1 Style
			XmlElement eleStyleRuns = AddElement(eleTextRun, "Style", null);
			if (italic)
			{
				AddElement(eleStyleRuns, "FontStyle", "Italic");
			}
			else
			{
				AddElement(eleStyleRuns, "FontStyle", "Normal");
			}

			AddElement(eleStyleRuns, "FontFamily", fontFamily);
			// The font size is written in points with a dot decimal separator, through
			// GetFontSizeString.
			AddElement(eleStyleRuns, "FontSize", GetFontSizeString(fontSize));
			if (bold)
			{
				AddElement(eleStyleRuns, "FontWeight", "Bold");
			}
			else
			{
				AddElement(eleStyleRuns, "FontWeight", "Normal");
			}

			if (underline)
			{
				AddElement(eleStyleRuns, "TextDecoration", "Underline");
			}

			if (!String.IsNullOrEmpty(format))
			{
				AddElement(eleStyleRuns, "Format", format);
			}

			//5.21.1.1 Style
			XmlElement eleStyle = AddElement(eleParagraph, "Style", null);
			// Ausrichtung
			AddElement(eleStyle, "TextAlign", alignment.ToString());

			return textBox;
		}

		/// <summary>
		/// Schreibt die Row für die Details in Tablix im Body des Reports
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="columnInfo">ColumnInfo-Informationen-Informationen</param>
		/// <param name="value">Wert des Textes</param>
		/// <returns>Textboxteil der Rdl-Datei</returns>
		private XmlElement WriteTextBoxDetail(XmlElement parent, ColumnInfo columnInfo, string value)
		{
			bool negativValueInRed = false;
			// Red for negative values applies only when the setting is on and the column's type
			// name is Decimal, Float or Double.
			if (m_AllNegativValuesInRed && columnInfo.DataType != null)
			{
				if (columnInfo.DataType.Name == "Decimal" || columnInfo.DataType.Name == "Float" || columnInfo.DataType.Name == "Double")
				{
					negativValueInRed = true;
				}
			}

			XmlAttribute attrData;
			XmlElement textBox = AddElement(parent, "Textbox", null);
			attrData = textBox.Attributes.Append(textBox.OwnerDocument.CreateAttribute("Name"));
			attrData.Value = columnInfo.NameField;
			// CanGrow
			AddElement(textBox, "CanGrow", columnInfo.CanGrowData.ToString().ToLower());

			//Identisch dann HideDuplicates.
			if (columnInfo.ColHideDuplicates)
			{
				// Repeated equal values are hidden within the scope of the "DataSet1" data set.
				AddElement(textBox, "HideDuplicates", "DataSet1");
			}

			AddElement(textBox, "KeepTogether", "true");

			//5.21 Paragraphs
			XmlElement eleParagraphs = AddElement(textBox, "Paragraphs", null);

			//5.21.1 Paragraph
			XmlElement eleParagraph = AddElement(eleParagraphs, "Paragraph", null);
			//5.21.1.1 TextRuns
			XmlElement eleTextRuns = AddElement(eleParagraph, "TextRuns", null);
			//5.21.1.1.1 TextRun
			XmlElement eleTextRun = AddElement(eleTextRuns, "TextRun", null);
			AddElement(eleTextRun, "Value", value);

			//5.21.1.1.1.1 Style
			XmlElement eleStyleRuns = AddElement(eleTextRun, "Style", null);
			// Weight, style and decoration come first in the run style, each as a fixed value or
			// an IIf expression.
			WriteDataConditionBold(columnInfo, eleStyleRuns);
			WriteDataConditionItalic(columnInfo, eleStyleRuns);
			WriteDataConditionUnderline(columnInfo, eleStyleRuns);

			AddElement(eleStyleRuns, "FontFamily", m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontFamily);
			AddElement(eleStyleRuns, "FontSize", GetFontSizeString(m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.FontSize));

			if (!String.IsNullOrEmpty(columnInfo.FormatStringGrid))
			{
				AddElement(eleStyleRuns, "Format", columnInfo.FormatStringGrid);
			}

			// A column-specific color expression comes first. Otherwise red for negatives applies,
			// but only when the value expression is longer than 2, so empty expressions of spacer
			// columns are skipped.
			if (columnInfo.SpecificColProp != null && !string.IsNullOrEmpty(columnInfo.SpecificColProp.RdlExprColor))
			{
				string conditionBackgroundColor = columnInfo.SpecificColProp.RdlExprColor;
				AddElement(eleStyleRuns, "Color", conditionBackgroundColor);
			}
			else if (negativValueInRed && value.Length > 2)
			{
				string conditionBackgroundColor =
					 "=IIf(Left(CStr({0}),1) = \"-\",\"Red\",\"Default\")";
				// The leading "=" is removed to nest the value. Example: "=Fields!Betrag.Value"
				// gives =IIf(Left(CStr(Fields!Betrag.Value),1) = "-","Red","Default").
				conditionBackgroundColor = string.Format(conditionBackgroundColor, value.Substring(1));
				AddElement(eleStyleRuns, "Color", conditionBackgroundColor);
			}

			//5.21.1.1 Style
			XmlElement eleStyle = AddElement(eleParagraph, "Style", null);
			// Ausrichtung
			AddElement(eleStyle, "TextAlign", columnInfo.DataAlignment.ToString());

			return textBox;
		}

		/// <summary>
		/// Weist den Font im TextBox im Body des Reports zu für die Details
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="columnInfo">ColumnInfo-Informationen-Informationen</param>
		private void WriteDataConditionBold(ColumnInfo columnInfo, XmlElement parent)
		{
			string conditionValue;
			// A fixed column flag comes first. Otherwise, when the data has a row bold field, the
			// row value decides and the column expression, without its "=", is the fallback.
			// Otherwise the column expression or Default is used.
			if (columnInfo.ColBold)
			{
				conditionValue = "Bold";
			}
			else if (m_FormatRowBold)
			{
				string conditionExpr = "=IIf(Fields!FormatRow_AttrGrid_Bold.Value = \"true\",\"Bold\",{0})";
				if (columnInfo.SpecificColProp == null || string.IsNullOrEmpty(columnInfo.SpecificColProp.RdlExprBold))
				{
					conditionValue = string.Format(conditionExpr, "\"Default\"");
				}
				else
				{
					conditionValue = string.Format(conditionExpr, columnInfo.SpecificColProp.RdlExprBold.Substring(1));
				}
			}
			else
			{
				if (columnInfo.SpecificColProp == null || string.IsNullOrEmpty(columnInfo.SpecificColProp.RdlExprBold))
				{
					conditionValue = "Default";
				}
				else
				{
					conditionValue = columnInfo.SpecificColProp.RdlExprBold;
				}
			}

			AddElement(parent, "FontWeight", conditionValue);
		}

		/// <summary>
		/// Weist den Font im TextBox im Body des Reports zu für die Details
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="columnInfo">ColumnInfo-Informationen-Informationen</param>
		private void WriteDataConditionItalic(ColumnInfo columnInfo, XmlElement parent)
		{
			string conditionValue;
			// Same precedence as the bold writer, with the FormatRow_AttrGrid_Italic field.
			if (columnInfo.ColItalic)
			{
				conditionValue = "Italic";
			}
			else if (m_FormatRowItalic)
			{
				string conditionExpr = "=IIf(Fields!FormatRow_AttrGrid_Italic.Value = \"true\",\"Italic\",{0})";
				if (columnInfo.SpecificColProp == null || string.IsNullOrEmpty(columnInfo.SpecificColProp.RdlExprItalic))
				{
					conditionValue = string.Format(conditionExpr, "\"Default\"");
				}
				else
				{
					conditionValue = string.Format(conditionExpr, columnInfo.SpecificColProp.RdlExprItalic.Substring(1));
				}
			}
			else
			{
				if (columnInfo.SpecificColProp == null || string.IsNullOrEmpty(columnInfo.SpecificColProp.RdlExprItalic))
				{
					conditionValue = "Default";
				}
				else
				{
					conditionValue = columnInfo.SpecificColProp.RdlExprItalic;
				}
			}

			AddElement(parent, "FontStyle", conditionValue);
		}

		/// <summary>
		/// Weist den Font im TextBox im Body des Reports zu für die Details
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="columnInfo">ColumnInfo-Informationen</param>
		private void WriteDataConditionUnderline(ColumnInfo columnInfo, XmlElement parent)
		{
			string conditionValue;
			// Same precedence as the bold writer, with the FormatRow_AttrGrid_Underline field.
			if (columnInfo.ColUnderline)
			{
				conditionValue = "Underline";
			}
			else if (m_FormatRowUnderline)
			{
				string conditionExpr = "=IIf(Fields!FormatRow_AttrGrid_Underline.Value = \"true\",\"Underline\",{0})";
				if (columnInfo.SpecificColProp == null || string.IsNullOrEmpty(columnInfo.SpecificColProp.RdlExprUnderline))
				{
					conditionValue = string.Format(conditionExpr, "\"Default\"");
				}
				else
				{
					conditionValue = string.Format(conditionExpr, columnInfo.SpecificColProp.RdlExprUnderline.Substring(1));
				}
			}
			else
			{
				if (columnInfo.SpecificColProp == null || string.IsNullOrEmpty(columnInfo.SpecificColProp.RdlExprUnderline))
				{
					conditionValue = "Default";
				}
				else
				{
					conditionValue = columnInfo.SpecificColProp.RdlExprUnderline;
				}
			}

			AddElement(parent, "TextDecoration", conditionValue);
		}

		/// <summary>
		/// Schreibt den Border Style für den Body
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		private void WriteBorderStyleTablix(XmlElement parent)
		{
			XmlElement eleStyle = AddElement(parent, "Style", null);
			XmlElement eleBorder = AddElement(eleStyle, "Border", null);
			// The tablix as a whole always has a solid border.
			AddElement(eleBorder, "Style", Border.StyleEnum.Solid.ToString());

			WriteBorderStylePadding(eleStyle, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingLeft, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingRight, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingTop, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingBottom);
		}

		/// <summary>
		/// Schreibt den Border Style für die Details
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="mCI">Feld für eine Spalte</param>
		private void WriteBorderStyleDetail(XmlElement parent, ColumnInfo mCI)
		{
			// Background-Color
			string conditionBackgroundColor;
			// A fixed column back color comes first. Otherwise "{0}" placeholders stack the
			// layers: the column expression, then the row back color field, then alternating row
			// colors. Any placeholder still left becomes "Default".
			if (!string.IsNullOrEmpty(mCI.ColBackColor))
			{
				conditionBackgroundColor = mCI.ColBackColor;
			}
			else
			{
				if (mCI.SpecificColProp != null && !string.IsNullOrEmpty(mCI.SpecificColProp.RdlExprBackColor))
				{
					conditionBackgroundColor = mCI.SpecificColProp.RdlExprBackColor;
					// The Default and Normal values of the column expression become the
					// placeholder, so the next layer fills them in.
					conditionBackgroundColor = conditionBackgroundColor.Replace("\"Default\"", "{0}");
					conditionBackgroundColor = conditionBackgroundColor.Replace("\"Normal\"", "{0}");
				}
				else
				{
					conditionBackgroundColor = "={0}";
				}

				if (m_FormatRowBackColor)
				{
					// Example with the row field and alternating colors: the result is
					// =IIf(not(String.IsNullOrEmpty(Fields!FormatRow_AttrGrid_BackColor.Value)),Fields!FormatRow_AttrGrid_BackColor.Value,IIF((RowNumber("DataSet1")
					// mod 2)=0,...)).
					conditionBackgroundColor = string.Format(conditionBackgroundColor, "IIf(not(String.IsNullOrEmpty(Fields!FormatRow_AttrGrid_BackColor.Value)),Fields!FormatRow_AttrGrid_BackColor.Value,{0})");
				}

				if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.LeseLinien)
				{
					string conditionRow = string.Format("IIF((RowNumber(\"DataSet1\") mod 2)=0,\"{0}\",\"{1}\")", new object[] { m_IrwDruckGenerateRdlTabDirektDruck.m_RowAlternateBackColor, m_IrwDruckGenerateRdlTabDirektDruck.m_RowBackColor });
					conditionBackgroundColor = string.Format(conditionBackgroundColor, conditionRow);
				}

				// When no layer applied, the placeholder is all that is left. The value becomes
				// null and no BackgroundColor is written.
				if (conditionBackgroundColor == "={0}")
				{
					conditionBackgroundColor = null;
				}
				else if (conditionBackgroundColor.Contains("{0}"))
				{
					conditionBackgroundColor = conditionBackgroundColor.Replace("{0}", "\"Default\"");
				}
			}


			WriteBorderStyleDetail100(parent, conditionBackgroundColor, mCI);
		}

		/// <summary>
		/// Schreibt den Border Style für die Details
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		/// <param name="conditionBackgroundColor">Ausdruck für die Hintergrundfarbe</param>
		/// <param name="mCI">Feld für eine Spalte</param>
		private void WriteBorderStyleDetail100(XmlElement parent, string conditionBackgroundColor, ColumnInfo mCI)
		{
			// Border-Style
			Border.StyleEnum rowBorderStyle = Border.StyleEnum.None;
			Border.StyleEnum bottomBorderStyle = Border.StyleEnum.None;
			Border.StyleEnum leftBorderStyle = Border.StyleEnum.None;
			Border.StyleEnum rightBorderStyle = Border.StyleEnum.None;

			// With column separator lines, every cell gets a solid left border. Otherwise only
			// fixed-column ends and explicit column borders are drawn.
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.SpaltentrennLinien)
			{
				leftBorderStyle = Border.StyleEnum.Solid;
			}
			else
			{
				if (mCI.LastFixedCol)
				{
					rightBorderStyle = Border.StyleEnum.Solid;
				}
				if (mCI.ColBorderStyleLeft != Border.StyleEnum.None)
				{
					leftBorderStyle = mCI.ColBorderStyleLeft;
				}
				if (mCI.ColBorderStyleRight != Border.StyleEnum.None)
				{
					rightBorderStyle = mCI.ColBorderStyleRight;
				}
			}

			XmlElement eleStyle = AddElement(parent, "Style", null);

			if (conditionBackgroundColor != null
				 || conditionBackgroundColor == String.Empty)
			{
				AddElement(eleStyle, "BackgroundColor", conditionBackgroundColor);
			}

			//Std leer
			XmlElement eleBorder = AddElement(eleStyle, "Border", null);
			AddElement(eleBorder, "Style", Border.StyleEnum.None.ToString());

			//Top
			eleBorder = AddElement(eleStyle, "TopBorder", null);
			// The top border comes from the row border fields when the data has
			// FormatRow_AttrGrid_BorderAreaTop, and is None otherwise.
			if (!m_FormatRowBorderAreaTop)
			{
				AddElement(eleBorder, "Style", rowBorderStyle.ToString());
			}
			else
			{
				WriteBorderStyleRowExpression(rowBorderStyle, eleBorder);
			}

			//Bottom
			eleBorder = AddElement(eleStyle, "BottomBorder", null);
			// Bottom border precedence: row separator lines, then plain None when neither the row
			// field nor a column expression exists, then the row expression, then the column
			// expression with its color.
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.ZeilentrennLinien)
			{
				bottomBorderStyle = Border.StyleEnum.Solid;
				AddElement(eleBorder, "Style", bottomBorderStyle.ToString());
				AddElement(eleBorder, "Color", "Black");
				AddElement(eleBorder, "Width", "1pt");
			}
			else if (!m_FormatRowBorderAreaBottom
						&& (mCI.SpecificColProp == null || mCI.SpecificColProp.RdlExprBorderAreaBottom == null))
			{
				AddElement(eleBorder, "Style", bottomBorderStyle.ToString());
				if (bottomBorderStyle != Border.StyleEnum.None)
				{
					AddElement(eleBorder, "Color", "Black");
					AddElement(eleBorder, "Width", "1pt");
				}
			}
			else if (mCI.SpecificColProp == null || mCI.SpecificColProp.RdlExprBorderAreaBottom == null)
			{
				WriteBorderStyleRowExpression(bottomBorderStyle, eleBorder);
			}
			else
			{
				if (string.IsNullOrEmpty(mCI.SpecificColProp.RdlExprBorderAreaBottomColor))
				{
					AddElement(eleBorder, "Color", "Black");
				}
				else
				{
					AddElement(eleBorder, "Color", mCI.SpecificColProp.RdlExprBorderAreaBottomColor);
				}
				AddElement(eleBorder, "Style", mCI.SpecificColProp.RdlExprBorderAreaBottom);
				AddElement(eleBorder, "Width", "1pt");
			}
			//Left
			eleBorder = AddElement(eleStyle, "LeftBorder", null);
			// Left and right borders are written with a color and a 1pt width only when drawn. The
			// column border color is used, or black when it is empty.
			if (leftBorderStyle == Border.StyleEnum.None)
			{
				AddElement(eleBorder, "Style", leftBorderStyle.ToString());
			}
			else
			{
				if (string.IsNullOrEmpty(mCI.ColBorderColor))
				{
					AddElement(eleBorder, "Color", "Black");
				}
				else
				{
					AddElement(eleBorder, "Color", mCI.ColBorderColor);
				}
				AddElement(eleBorder, "Style", leftBorderStyle.ToString());
				AddElement(eleBorder, "Width", "1pt");
			}
			//Right
			eleBorder = AddElement(eleStyle, "RightBorder", null);
			if (rightBorderStyle == Border.StyleEnum.None)
			{
				AddElement(eleBorder, "Style", rightBorderStyle.ToString());
			}
			else
			{
				if (string.IsNullOrEmpty(mCI.ColBorderColor))
				{
					AddElement(eleBorder, "Color", "Black");
				}
				else
				{
					AddElement(eleBorder, "Color", mCI.ColBorderColor);
				}
				AddElement(eleBorder, "Style", rightBorderStyle.ToString());
				AddElement(eleBorder, "Width", "1pt");
			}

			WriteBorderStylePadding(eleStyle, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingLeft, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingRight, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingTop, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingBottom);
		}

		/// <summary>
		/// Schreibt den Border Style für die Gruppen
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		private void WriteBorderStyleGroup(XmlElement parent, int indexGroupShow, int typeCol, TabDirektDruckConstants.TypInRdl typInRdl)
		{
			XmlElement eleStyle = AddElement(parent, "Style", null);
			AddElement(eleStyle, "Border", null);

			// Border-Style

			Border.StyleEnum topBorderStyle = Border.StyleEnum.None;
			Border.StyleEnum bottomBorderStyle = Border.StyleEnum.None;
			Border.StyleEnum leftBorderStyle = Border.StyleEnum.None;
			Border.StyleEnum rightBorderStyle = Border.StyleEnum.None;
			// Column separator lines give group cells a solid left border. Row separator lines, or
			// footers while data rows are visible, give a solid bottom border.
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.SpaltentrennLinien)
			{
				leftBorderStyle = Border.StyleEnum.Solid;
			}
			if (m_IrwDruckGenerateRdlTabDirektDruck.m_SettingsTDD.ZeilentrennLinien)
			{
				bottomBorderStyle = Border.StyleEnum.Solid;
			}
			else if (typInRdl == TabDirektDruckConstants.TypInRdl.Footer && !m_HideDataRows)
			{
				bottomBorderStyle = Border.StyleEnum.Solid;
			}

			// PaddingLeft anpassen
			double paddingWidthFactor;
			// The first cell of a group row is indented by 5 per level. Example: a base padding of
			// 1 and GroupShowIndex 2 give 11.
			if (typeCol == 1)
			{
				paddingWidthFactor = IrwDruckGenerateRdlTabDirektDruck.SizeToDouble(m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingLeft) + indexGroupShow * 5;
			}
			else
			{
				paddingWidthFactor = IrwDruckGenerateRdlTabDirektDruck.SizeToDouble(m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingLeft);
			}

			// Border setzen
			WriteBorderStyleBorder(eleStyle, topBorderStyle, bottomBorderStyle, leftBorderStyle, rightBorderStyle);
			WriteBorderStylePadding(eleStyle, IrwDruckGenerateRdlTabDirektDruck.GetValueMMString(paddingWidthFactor), m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingRight, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingTop, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingBottom);
		}

		/// <summary>
		/// Schreibt den Border Style für die Header
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		private void WriteBorderStyleHeader(XmlElement parent)
		{
			XmlElement eleStyle = AddElement(parent, "Style", null);
			AddElement(eleStyle, "Border", null);

			// Border-Style
			Border.StyleEnum topBorderStyle = Border.StyleEnum.None;
			// Header cells always have a solid bottom and left border and a Gainsboro background,
			// and their left padding is 0mm.
			Border.StyleEnum bottomBorderStyle = Border.StyleEnum.Solid;
			Border.StyleEnum leftBorderStyle = Border.StyleEnum.None;
			Border.StyleEnum rightBorderStyle = Border.StyleEnum.None;

			leftBorderStyle = Border.StyleEnum.Solid;

			WriteBorderStyleBorder(eleStyle, topBorderStyle, bottomBorderStyle, leftBorderStyle, rightBorderStyle);
			AddElement(eleStyle, "BackgroundColor", "Gainsboro");
			WriteBorderStylePadding(eleStyle, "0mm", m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingRight, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingTop, m_IrwDruckGenerateRdlTabDirektDruck.m_AttrPaddingBottom);
		}

		/// <summary>
		/// Schreibt den Inner/Padding der Style
		/// </summary>
		private void WriteBorderStylePadding(XmlElement style, string left, string right, string top, string bottom)
		{
			// The four paddings are written in this order in every style block.
			AddElement(style, "PaddingLeft", left);
			AddElement(style, "PaddingRight", right);
			AddElement(style, "PaddingTop", top);
			AddElement(style, "PaddingBottom", bottom);
		}

		/// <summary>
		/// Schreibt den Border Style für die einzelnen Borders
		/// </summary>
		private void WriteBorderStyleBorder(XmlElement style, Border.StyleEnum topBorderStyle, Border.StyleEnum bottomBorderStyle, Border.StyleEnum leftBorderStyle, Border.StyleEnum rightBorderStyle)
		{
			// Each of the four sides gets its own element, with only its style set.
			XmlElement eleBorder = AddElement(style, "TopBorder", null);
			AddElement(eleBorder, "Style", topBorderStyle.ToString());
			eleBorder = AddElement(style, "BottomBorder", null);
			AddElement(eleBorder, "Style", bottomBorderStyle.ToString());
			eleBorder = AddElement(style, "LeftBorder", null);
			AddElement(eleBorder, "Style", leftBorderStyle.ToString());
			eleBorder = AddElement(style, "RightBorder", null);
			AddElement(eleBorder, "Style", rightBorderStyle.ToString());
		}

		/// <summary>
		///  Setzte ein Element unsichtbar
		/// </summary>
		/// <param name="parent">Parent-Element</param>
		private void WriteHidden(XmlElement parent)
		{
			// Hides the element for every row by a fixed Hidden value of true.
			XmlElement eleVisibility = AddElement(parent, "Visibility", null);
			AddElement(eleVisibility, "Hidden", "true");
		}

		/// <summary>
		/// Schreibt eine Expression für den Rahmen
		/// </summary>
		/// <param name="normalBorderStyle">Standard-Rahmenstil</param>
		/// <param name="border">Border-Element</param>
		private void WriteBorderStyleRowExpression(Border.StyleEnum normalBorderStyle, XmlElement border)
		{
			// The row's BorderStyle field decides: if it is empty, the border is black with the
			// given style; otherwise the row's BorderColor and BorderStyle are used.
			AddElement(border, "Color", "=IIf(String.IsNullOrEmpty(Fields!FormatRow_AttrGrid_BorderStyle.Value),\"Black\",Fields!FormatRow_AttrGrid_BorderColor.Value)");
			string temp = string.Format("=IIf(String.IsNullOrEmpty(Fields!FormatRow_AttrGrid_BorderStyle.Value),\"{0}\",Fields!FormatRow_AttrGrid_BorderStyle.Value)", normalBorderStyle.ToString());
			AddElement(border, "Style", temp);
			AddElement(border, "Width", "=IIf(String.IsNullOrEmpty(Fields!FormatRow_AttrGrid_BorderStyle.Value),\"1pt\",\"1pt\")");
		}

		/// <summary>
		/// Kürzt den Wert wenn zu lang im Body des Reports
		/// </summary>
		/// <param name="valueTxt">Wert im Text</param>
		/// <param name="grprinterWork">Graphik-Objekt für Printer</param>
		/// <param name="font">Schriftart für das Textfeld</param>
		/// <param name="size">Skalierung</param>
		private static string CutTextField(string valueTxt, Graphics grprinterWork, Font font, SizeF size)
		{
			// A null text is treated as empty. A text whose measured width is below the target
			// width is returned unchanged.
			if (string.IsNullOrEmpty(valueTxt))
			{
				valueTxt = "";
			}

			SizeF valueLine;

			valueLine = new SizeF();

			float valueWidth = 0;
			int count = 0;

			valueLine = grprinterWork.MeasureString(valueTxt, font);
			valueWidth = valueLine.Width * 0.254f;
			if (valueWidth < size.Width)
			{
				return valueTxt;
			}

			// Texts of three characters or fewer are returned as they are, even if they are too
			// wide.
			if (valueTxt.Length > 3)
			{
				do
				{
					// The last character is dropped and the text is measured again until it fits.
					// An empty string measures 0 and ends the loop.
					valueTxt = valueTxt.Substring(0, valueTxt.Length - 1);
					valueLine = grprinterWork.MeasureString(valueTxt, font);
					valueWidth = valueLine.Width * 0.254f;

					count++;
				} while (valueWidth > size.Width);

				if (string.IsNullOrEmpty(valueTxt))
				{
					return valueTxt;
				}

				// The ellipsis is added only when more than two characters were removed.
				if (!string.IsNullOrEmpty(valueTxt) && count > 2)
				{
					valueTxt += "...";
				}
				else
				{
					valueTxt += "\"";
				}
			}

			return valueTxt;
		}

		/// <summary>
		/// Erzeugt ein Ausdruck für die ValueListe für RDL-Datei
		/// </summary>
		/// <param name="mCI">Feld für eine Spalte</param>
		/// <returns>Ausdruck als String</returns>
		private static string GetExpressionFromValueList(ColumnInfo mCI)
		{
			string exprValueList = null;


			//nullable unterstuetzen
			Type valueType = mCI.DataType;
			// Nullable types are reduced to their underlying type, so a bool? column is compared
			// case-insensitively like a bool column.
			if (mCI.DataType != null && mCI.DataType.IsGenericType && mCI.DataType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
			{
				valueType = Nullable.GetUnderlyingType(mCI.DataType);
			}

			// Returns null without a value list. Otherwise the result is a nested iif chain ending
			// in the raw field. Example: keys 1 and 2 mapped to Ja and Nein give
			// =iif(CStr(Fields!X.Value)="1","Ja",iif(CStr(Fields!X.Value)="2","Nein",Fields!X.Value)).
			if (mCI.ValueList != null && mCI.ValueList.Count > 0)
			{
				int count = 0;
				string exprPart = "="; ;
				exprValueList = exprPart;
				foreach (KeyValuePair<object, string> item in mCI.ValueList)
				{
					string value = "";
					// Entries with a null key write no iif and do not raise count, so every
					// closing parenthesis matches an iif.
					if (item.Key != null)
					{
						//tausch Bug 11817 replace "Bauten mit "" in der Rdl-Datei zu "\", "" sonst fehler...
						string dispValue = null;
						if (item.Value != null)
						{
							// Quotes in the display text are doubled, because they sit inside a
							// quoted string literal of the expression.
							dispValue = item.Value.Replace("\"", "\"\"");
						}

						// Boolean keys are compared in lowercase on both sides, so True, true and
						// TRUE all match.
						if (valueType == typeof(bool))
						{
							value = item.Key.ToString().ToLower();
							exprPart = string.Format(CultureInfo.InvariantCulture, "iif(LCase(CStr(Fields!{0}.Value))=LCase(\"{1}\"),\"{2}\",", mCI.NameDataField, value, dispValue);
							exprValueList += exprPart;
						}
						else
						{
							value = item.Key.ToString();
							exprPart = string.Format(CultureInfo.InvariantCulture, "iif(CStr(Fields!{0}.Value)=\"{1}\",\"{2}\",", mCI.NameDataField, value, dispValue);
							exprValueList += exprPart;
						}
						count++;
					}
				}
				// nehme den letzten Value und packe die Anzahl der Ekammern davon
				exprPart = string.Format(CultureInfo.InvariantCulture, "Fields!{0}.Value", mCI.NameDataField);
				// One closing parenthesis per iif written. count equals the number of entries with
				// a non-null key.
				for (int i = 0; i < count; i++)
				{
					exprPart += ")";
				}
				exprValueList += exprPart;
			}

			return exprValueList;
		}

		/// <summary>
		/// Generiert die richtige Fontgröße im RDL-Format (z.B. 15pt) anhand eines Floats
		/// </summary>
		/// <param name="fontSize">Gesetzte Font-Größe im Float-Format</param>
		private static string GetFontSizeString(float fontSize)
		{
			string fontSizeString = string.Format("{0}pt", fontSize);

			// The size is formatted with the current culture, so a comma decimal separator is
			// replaced. Example: 8.5 under de-DE gives "8,5pt", which becomes "8.5pt".
			fontSizeString = fontSizeString.Replace(',', '.');
			return fontSizeString;
		}


	}
}
