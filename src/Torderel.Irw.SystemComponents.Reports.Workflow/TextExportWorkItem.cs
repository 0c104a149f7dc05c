/*
 * Exports a report job's data to a file, choosing the output form in OnRunStarted from the job
 * type of the injected job definition. The forms are a grid sheet handed to an extended grid
 * exporter (Excel, MinDaten, template), a composite-format text file (Graphic), a
 * semicolon-separated Windows-1252 text file (Online), or an XML file. Every path reads its
 * settings from the job definition's XML node, mostly from the Engine element whose JobType names
 * the job, and pulls rows through ListBinding lists resolved against the work item's state. The
 * grid path fills m_Spalten in CreateDefinition and then writes rows from it in CreateSheetDoc, so
 * the two must run in that order. The Online path writes each row as one line, built either from
 * bound properties or by reshaping the row's string form, with optional multi-line headers padded
 * to a fixed column count.
 */
using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torderel.Framework.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
	/// <summary>
	/// The attributes on this class's members mark which values come from the work item's state and
	/// which are service dependencies.
	/// </summary>
	[WorkItem("Torderel.Irw.SystemComponents.Reports.TextExportWorkItem")]
	public class TextExportWorkItem : WorkItemBase
	{
		/// <summary>
		/// Backing field of JobDefinition. GetDOL, CreateSheetDoc, ExportWithVorlage and ExportXML
		/// read it directly. Export, ExportWithVorlage, ExportOnline and ExportXML also fetch the
		/// definition again from State under the same key, into a local of the same name.
		/// </summary>
		private IJobDefinition m_JobDefinition;

		/// <summary>
		/// Bound to the state entry with this key. OnRunStarted reads its Job value to choose the
		/// export, so it must be set before the run starts.
		/// </summary>
		[State("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
		public IJobDefinition JobDefinition
		{
			get { return m_JobDefinition; }
			set { m_JobDefinition = value; }
		}

		/// <summary>
		/// Used only by ExportWithVorlage, together with EnvServ, to build the caption handed to
		/// the exporter.
		/// </summary>
		[ServiceDependency(Type = typeof(IGridHelper))]
		public IGridHelper GridHelper { get; set; }

		[ServiceDependency(Type = typeof(ISpecificEnvironmentService))]
		public ISpecificEnvironmentService EnvServ { get; set; }

		/// <summary>
		/// Describes one output column of the grid export: the bound property, title text, format,
		/// text for missing values and value type. CreateDefinition creates one per output column,
		/// and CreateSheetDoc reads them for every row.
		/// </summary>
		private class Spalten
		{
			public int Nr
			{
				get;
				set;
			}

			public string Name
			{
				get;
				set;
			}

			public string Bezeichnung
			{
				get;
				set;
			}

			/// <summary>
			/// Null when the column names no property of the list. CreateSheetDoc then writes an
			/// empty cell for it in every data row.
			/// </summary>
			public PropertyDescriptor PropertyDesc
			{
				get;
				set;
			}

			public bool UseTypeConverter
			{
				get;
				set;
			}

			/// <summary>
			/// Set only when the Spalte definition carries a Format attribute. When set,
			/// CreateSheetDoc puts it on the cell and writes the raw value as invariant text;
			/// otherwise ListBinding.FormatValue formats the value.
			/// </summary>
			public string FormatString
			{
				get;
				set;
			}

			/// <summary>
			/// Null when no NullText attribute was given. Only a non-null value replaces null
			/// values, and with a FormatString also empty or "0" texts; an empty NullText still
			/// counts as set.
			/// </summary>
			public string NullText
			{
				get;
				set;
			}

			/// <summary>
			/// Resolved with Type.GetType from a full type name without an assembly name, which
			/// searches only the calling assembly and mscorlib. Other types resolve to null, and
			/// the result is passed to ListBinding.GetValue for every cell.
			/// </summary>
			public Type DataType
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Column list shared by CreateDefinition, which appends to it, and CreateSheetDoc, which
		/// reads it. It is never cleared, so a second Spalten block in one export adds its columns
		/// after the first block's, and the later block's rows use the combined list.
		/// </summary>
		List<Spalten> m_Spalten = new List<Spalten>();

        /// <summary>
        /// Filled by injection when the service exists. Export2Excel and ExportWithVorlage fall
        /// back to Services.Get while it is still null and keep the result here.
        /// </summary>
        private IExtendedGridExportService m_ExtendedGridExportService = null;

        [ServiceDependency(Type = typeof(IExtendedGridExportService))]
        public IExtendedGridExportService ExtendedGridExportService
        {
            get { return this.m_ExtendedGridExportService; }
            set { this.m_ExtendedGridExportService = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextExportWorkItem"/> class.
        /// </summary>
        [InjectionConstructor] 
		public TextExportWorkItem()
		{
		}

		/// <summary>
		/// Releases all bound resources.
		/// </summary>
		/// <param name="disposing">true if called from Dispose()</param>
		protected override void Dispose(bool disposing)
		{
			// call WorkItemBase.Dispose()
			base.Dispose(disposing);
		}

		/// <summary>
		/// Set by ExportOnline when no SpaltenSatzArt definitions exist, which switches row output
		/// from BuildOuputFormat to OutputStringFromProperties. Being a field that is not reset, it
		/// stays set for later runs of this instance.
		/// </summary>
		bool bReadProperties = false;

		protected override void OnRunStarted()
		{
			base.OnRunStarted();

			// Excel and MinDaten share one path and differ only in the last argument passed to the
			// exporter. A job type not listed here ends the run without output.
			if (JobDefinition.Job == JobTypes.Graphic)
			{
				Export();
			}
			else if (JobDefinition.Job == JobTypes.Excel || JobDefinition.Job == JobTypes.MinDaten)
			{
				Export2Excel();
			}
            else if (JobDefinition.Job == JobTypes.ExcelVorlage)
            {
                ExportWithVorlage();
            }
            else if (JobDefinition.Job == JobTypes.Online)
			{
				ExportOnline();
			}
            else if (JobDefinition.Job == JobTypes.XML)
            {
                ExportXML();
            }
        }

		protected override void OnTerminated()
		{
			Helper.TraceInfo(ReportsOPCodes.Common, "TextExportWorkItem: OnTerminated");
			base.OnTerminated();
		}

		/// <summary>
		/// Holt die ListBinding
		/// ListBinding kann auch auf ein Object zeigen
		/// </summary>
		/// <param name="name">Der Name des Binding</param>
		private ListBinding GetDOL(string name)
		{
			// The list is resolved against the definition's own XML node and the work item's
			// State, using the context kept in the job variables under "Context". Callers check
			// the result for null before using it.
			IContext ctx = JobDefinition.Variablen["Context"] as IContext;
			return ListBinding.GetListFromBinding(JobDefinition.Node.CreateNavigator(), name, base.State, ctx);
		}

		/// <summary>
		/// Exportier Daten in Excel oder Mindaten
		/// </summary>
		private void Export2Excel()
		{
			Helper.TraceInfo(ReportsOPCodes.Common, "TextExportWorkItem: RunTextExport");

            IExtendedGridExporter exporter = null;
            if (m_ExtendedGridExportService == null)
            {
                m_ExtendedGridExportService = Services.Get<IExtendedGridExportService>();
            }

            if (m_ExtendedGridExportService != null)
            {
                exporter = m_ExtendedGridExportService.CreateExporter();
            }

            XPathNavigator nav = JobDefinition.Node.CreateNavigator();

            // JobType holds a comma-separated list, so a comma is appended before the contains
            // test. For job Excel, "ExcelVorlage,Online" becomes "ExcelVorlage,Online," and does
            // not contain "Excel,", while "Online,Excel" becomes "Online,Excel," and matches.
            XPathNavigator top = nav.SelectSingleNode("Engines/Engine[contains(concat(@JobType,','),'" + JobDefinition.Job.ToString() + ",')]/Layout/Export");
            XPathNavigator file = top.SelectSingleNode("@FileNameRunTime");
            // The exporter's target file name; it is null when the Export element has no
            // FileNameRunTime attribute.
            string xlsName = file != null ? file.Value : null;


            // The exporter's input is an XML sheet. Sheet holds Bands/Band with one Column per
            // output column, filled by CreateDefinition, and Rows with one Row of Cell elements
            // per output line, filled by CreateSheetDoc and by the Rows and Header blocks.
            XmlDocument xmlSchema = new XmlDocument();

            XPathNavigator outdef = top.SelectSingleNode("OutputDefintions");

            //XmlSchema
            XmlNode ndSheet = xmlSchema.AppendChild(xmlSchema.CreateElement("Sheet"));
            XmlNode ndBands = ndSheet.AppendChild(xmlSchema.CreateElement("Bands"));
            // ndBands now points at the Band element, so CreateDefinition appends its Column
            // elements inside Band rather than Bands.
            ndBands = ndBands.AppendChild(xmlSchema.CreateElement("Band"));
            ndBands.Attributes.Append(xmlSchema.CreateAttribute("bandIndex")).Value = "0";
            // Band headers are switched off; column titles reach the sheet only as an ordinary
            // first Row, which CreateSheetDoc writes unless SuppressHeader is set.
            ndBands.Attributes.Append(xmlSchema.CreateAttribute("headersVisible")).Value = (false).ToString().ToLower();


            XmlNode ndRows = ndSheet.AppendChild(xmlSchema.CreateElement("Rows"));
            ndRows.Attributes.Append(xmlSchema.CreateAttribute("bandIndex")).Value = "0";


            bool bSuppressHeader = false;
            List<SheetInfo> sheets = new List<SheetInfo>();
            // A single sheet, named after the job node's Name attribute and at index 0, wraps the
            // document. The list holds the same XmlDocument object, so everything appended below
            // is part of what the exporter receives.
            sheets.Add(new SheetInfo(JobDefinition.Node.CreateNavigator().SelectSingleNode("@Name").Value, 0, new List<XmlDocument>() { xmlSchema }));

            ListBinding dol = null;
            if (outdef != null)
            {
                // Child elements are handled in document order, so the order of Header, Rows and
                // Spalten blocks decides where their rows land in the sheet.
                foreach (XPathNavigator child in outdef.SelectChildren(XPathNodeType.Element))
                {
                    switch (child.Name)
                    {
                        case "Spalten":
                            XPathNavigator spaltenavi = child.CreateNavigator();
                            string outputBinding = spaltenavi.GetAttribute("OutputBinding", "");

                            // A missing or unparsable SuppressHeader leaves bSuppressHeader false,
                            // since TryParse sets its out value to false on failure.
                            bool.TryParse(spaltenavi.GetAttribute("SuppressHeader", ""), out bSuppressHeader);

                            dol = GetDOL(outputBinding);
                            Guard.MemberNotNull(dol, "no List");
                            // Columns are defined before sorting and row writing because
                            // CreateSheetDoc takes the cells of each row from m_Spalten.
                            CreateDefinition(spaltenavi, dol, xmlSchema, ndBands);

                            string sort = spaltenavi.GetAttribute("Sort", "");
                            if (!String.IsNullOrEmpty(sort))
                            {
                                dol.Sort(sort);
                            }

                            CreateSheetDoc(dol, ndRows, bSuppressHeader, false);
                            break;
                        case "Rows":
                            XPathNavigator rows = child.CreateNavigator();
                            if (rows != null)
                            {
                                // Copies the literal Row markup of a Rows block after the rows
                                // written so far. Assigning InnerXml re-parses the whole Rows
                                // content, so the copied markup has to be well-formed XML.
                                ndRows.InnerXml += rows.InnerXml;
                            }
                            break;
                        case "Header":
                            XPathNavigator add = child.CreateNavigator();
                            if (add != null)
                            {
                                // A Header block yields a one-cell row holding the element's text,
                                // left aligned and with MergeCount 12, followed by an empty Row as
                                // a spacer.
                                XmlNode rowAdd = ndRows.AppendChild(ndBands.OwnerDocument.CreateElement("Row"));
                                XmlElement cellAdd = rowAdd.AppendChild(ndBands.OwnerDocument.CreateElement("Cell")) as XmlElement;
                                cellAdd.InnerText = add.Value;
                                cellAdd.Attributes.Append(cellAdd.OwnerDocument.CreateAttribute("format")).Value = "#";
                                cellAdd.Attributes.Append(cellAdd.OwnerDocument.CreateAttribute("MergeCount")).Value = "12";
                                cellAdd.Attributes.Append(cellAdd.OwnerDocument.CreateAttribute("horizontalAlign")).Value = "Left";

                                ndRows.AppendChild(ndBands.OwnerDocument.CreateElement("Row"));
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Without OutputDefintions only the first Binding's name is used. CreateDefinition
                // gets no Spalte list, so every browsable property becomes a column, and the sheet
                // also gets a report caption.
                XPathNavigator na = JobDefinition.Node.CreateNavigator().SelectSingleNode("./Bindings/Binding/@Name");
                if (na != null)
                {
                    string outputBinding = na.Value;
                    dol = GetDOL(outputBinding);
                    CreateDefinition(null, dol, xmlSchema, ndBands);
                    CreateSheetDoc(dol, ndRows, false, true);
                }
            }

            // The third argument is true for Excel and false for MinDaten.
            exporter.Export(sheets, xlsName, JobDefinition.Job != JobTypes.MinDaten);
        }

        /// <summary>
        /// For each output column, appends one Column element under node and one Spalten entry.
        /// Spalte children of spaltenavi are used first; if m_Spalten is still empty afterwards,
        /// every browsable property of the list becomes a column with defaults chosen by its type.
        /// </summary>
        private void CreateDefinition(XPathNavigator spaltenavi, ListBinding dol, XmlDocument doc, XmlNode node)
		{
			PropertyDescriptorCollection pdc = dol.GetPropertyDescCollection();

			if (spaltenavi != null)
			{
				//Spalten werden beim Aufruf mit übergeben
				foreach (XPathNavigator childAvi in spaltenavi.SelectChildren("Spalte", ""))
				{
					string bVisible = childAvi.GetAttribute("Visible", "");
					// Compared case-insensitively: only the value "false" hides a column, and a
					// missing Visible attribute shows it.
					if (bVisible.ToLower() == "false")
						continue;

					string bName = childAvi.GetAttribute("Name", "");
					string bBezeichnung = childAvi.GetAttribute("Bezeichnung", "");
					string bAusrichtung = childAvi.GetAttribute("Ausrichtung", "");
					string bFormat = childAvi.GetAttribute("Format", "");
					// Presence is checked separately because GetAttribute returns an empty string
					// both for a missing and for an empty attribute. Presence decides whether
					// FormatString is set and whether NullText is kept at all.
					bool hasFormatAttribut = childAvi.CreateNavigator().MoveToAttribute("Format", "");
					string bDataType = childAvi.GetAttribute("DataType", "");
					string bNullText = childAvi.GetAttribute("NullText", "");
					bool hasNullTextAttribut = childAvi.CreateNavigator().MoveToAttribute("NullText", "");
					if (!hasNullTextAttribut)
						bNullText = null;


					// The name lookup ignores case. When no property matches, Bezeichnung and
					// DataType stay as written, possibly empty, and the column yields empty cells.
					PropertyDescriptor pd = pdc.Find(bName, true);
					if (pd != null)
					{
						if (string.IsNullOrEmpty(bBezeichnung))
						{
							// A display name containing "\n\r" is normalized to "\r\n" for the
							// title cell.
							bBezeichnung = pd.DisplayName.Replace("\n\r", "\r\n");
						}
						if (string.IsNullOrEmpty(bDataType))
						{
							bDataType = pd.PropertyType.ToString();
						}
					}

					// Only the type name "System.String" gets "#"; any other type name, even an
					// empty one, gets "###,###,#0.00". With Format="" present, this default also
					// becomes FormatString, because hasFormatAttribut is true.
					if (string.IsNullOrEmpty(bFormat))
					{
						if (bDataType == "System.String")
						{
							bFormat = "#";
						}
						else
						{
							bFormat = "###,###,#0.00";
						}
					}

					// Without Ausrichtung, strings are left aligned and all other types right
					// aligned.
					if (string.IsNullOrEmpty(bAusrichtung))
					{
						if (bDataType == "System.String")
						{
							bAusrichtung = "Left";
						}
						else
						{
							bAusrichtung = "Right";
						}
					}
					else
					{
						// "links" and "rechts" are mapped to Left and Right in any letter case;
						// any other value reaches the sheet unchanged.
						switch (bAusrichtung.ToLower())
						{
							case "links":
								bAusrichtung = "Left";
								break;
							case "rechts":
								bAusrichtung = "Right";
								break;
							default:
								break;
						}

					}

					XmlNode ndColumn = node.AppendChild(doc.CreateElement("Column"));

					XmlNode ndHeader = ndColumn.AppendChild(doc.CreateElement("Header"));
					// The Header element receives the property name, not the Bezeichnung; the
					// visible title comes from the first row written by CreateSheetDoc.
					ndHeader.InnerText = bName;
					ndHeader = ndColumn.AppendChild(doc.CreateElement("DataType"));
					ndHeader.InnerText = bDataType;
					ndHeader = ndColumn.AppendChild(doc.CreateElement("Width"));
					ndHeader.InnerText = "100";
					ndHeader = ndColumn.AppendChild(doc.CreateElement("Format"));
					ndHeader.InnerText = bFormat;
					ndHeader = ndColumn.AppendChild(doc.CreateElement("CellAppearance"));
					ndHeader = ndHeader.Attributes.Append(doc.CreateAttribute("horizontalAlign"));
					ndHeader.Value = bAusrichtung;

					if (!string.IsNullOrEmpty(bNullText))
					{
						ndHeader = ndColumn.AppendChild(doc.CreateElement("NullText"));
						ndHeader.InnerText = bNullText;
					}

					Spalten spalte = new Spalten()
					{
						Nr = 1,
						Name = bName,
						Bezeichnung = bBezeichnung,
						PropertyDesc = pd,
						FormatString = hasFormatAttribut ? bFormat : null,
						NullText = bNullText,
						UseTypeConverter = true,
						DataType = Type.GetType(bDataType)
					};
					m_Spalten.Add(spalte);
				}
			}

			// Runs while m_Spalten is still empty, which also covers a Spalten block whose Spalte
			// entries were all hidden. Columns from an earlier call keep this from running.
			if (m_Spalten.Count == 0)
			{
				//Alle Spalten einer DataObjectSet.DataObjectList
				foreach (PropertyDescriptor pd in pdc)
				{
					// Non-browsable properties are left out here, and CreateSheetDoc also skips
					// them in every row.
					if (!pd.IsBrowsable)
						continue;

					string bName = pd.Name;
					string bBezeichnung = pd.DisplayName.Replace("\n\r", "\r\n");
					string bAusrichtung = null;
					string bFormat = null;
					string bDataType = pd.PropertyType.ToString();
					string bNullText = null;

					if (string.IsNullOrEmpty(bFormat))
					{
						// Int16 and Int32 get "###########", Double and Decimal get
						// "###,###,#0.00", and anything else falls to "#", for example a
						// System.Int64 or System.DateTime property.
						switch (bDataType)
						{
							case "System.Int8":
							case "System.Int16":
							case "System.Int32":
								bFormat = "###########";
								break;
							case "System.Float":
							case "System.Double":
							case "System.Decimal":
								bFormat = "###,###,#0.00";
								break;
							default:
								bFormat = "#";
								break;
						}
					}

					// bAusrichtung is still null here, so strings go Left and everything else goes
					// Right.
					if (string.IsNullOrEmpty(bAusrichtung))
					{
						if (bDataType == "System.String")
						{
							bAusrichtung = "Left";
						}
						else
						{
							bAusrichtung = "Right";
						}
					}
					else
					{
						switch (bAusrichtung.ToLower())
						{
							case "links":
								bAusrichtung = "Left";
								break;
							case "rechts":
								bAusrichtung = "Right";
								break;
							default:
								bAusrichtung = "Center";
								break;
						}

					}

					XmlNode ndColumn = node.AppendChild(doc.CreateElement("Column"));

					XmlNode ndHeader = ndColumn.AppendChild(doc.CreateElement("Header"));
					ndHeader.InnerText = bName;
					ndHeader = ndColumn.AppendChild(doc.CreateElement("DataType"));
					ndHeader.InnerText = bDataType;
					ndHeader = ndColumn.AppendChild(doc.CreateElement("Width"));
					ndHeader.InnerText = "100";
					ndHeader = ndColumn.AppendChild(doc.CreateElement("Format"));
					ndHeader.InnerText = bFormat;
					ndHeader = ndColumn.AppendChild(doc.CreateElement("CellAppearance"));
					ndHeader = ndHeader.Attributes.Append(doc.CreateAttribute("horizontalAlign"));
					ndHeader.Value = bAusrichtung;

					if (!string.IsNullOrEmpty(bNullText))
					{
						ndHeader = ndColumn.AppendChild(doc.CreateElement("NullText"));
						ndHeader.InnerText = bNullText;
					}

					// FormatString stays null, so every value of these columns is formatted by
					// ListBinding.FormatValue in CreateSheetDoc.
					Spalten spalte = new Spalten()
					{
						Nr = 1,
						Name = bName,
						Bezeichnung = bBezeichnung,
						PropertyDesc = pd,
						NullText = bNullText,
						FormatString = null,
						UseTypeConverter = true,
						DataType = Type.GetType(bDataType)
					};
					m_Spalten.Add(spalte);
				}
			}
		}

		/// <summary>
		/// Appends Row elements under node for one list. It can add a caption attribute on the
		/// Sheet root and a title row, then writes one row per list item with one cell per
		/// m_Spalten entry. It must run after CreateDefinition, and a null list writes nothing.
		/// </summary>
		private void CreateSheetDoc(ListBinding dol, XmlNode node, bool suppressHeader, bool createReportHeader)
		{
			if (dol != null)
			{
				XmlNode row;

				if (createReportHeader == true)
				{
					// The caption is built as "ProductName ComponentProductVersion
					// BerNr/MandNr/Wirtschaftsjahr/Name - [details]" from the job variables.
					// String.Format writes a null argument as an empty string.
					XmlAttribute captionAttr = node.OwnerDocument.SelectSingleNode("/Sheet").Attributes.Append(node.OwnerDocument.CreateAttribute("caption"));
					IVariablen variables = m_JobDefinition.Variablen;

					string detailsName = "";
					XPathNavigator detailsNav = m_JobDefinition.Node.CreateNavigator().SelectSingleNode("@DetailsOnline");
					// DetailsOnline takes precedence over DetailsName; with neither attribute the
					// brackets stay empty.
					if (detailsNav != null)
						detailsName = detailsNav.Value;
					else
					{
						detailsNav = m_JobDefinition.Node.CreateNavigator().SelectSingleNode("@DetailsName");
						if (detailsNav != null)
							detailsName = detailsNav.Value;
					}

					captionAttr.InnerText = String.Format(@"{0} {1} {2}/{3}/{4}/{5} - [{6}]", JobDefinition.Variablen["ProductName"], JobDefinition.Variablen["ComponentProductVersion"],
						variables["BerNr"], variables["MandNr"], variables["Wirtschaftsjahr"], variables["Name"], detailsName);
				}

				if (suppressHeader == false)
				{
					// The title row has one cell per m_Spalten entry, in list order, holding the
					// Bezeichnung padded with one space on each side, centered, with format "#".
					row = node.AppendChild(node.OwnerDocument.CreateElement("Row"));
					foreach (Spalten sp in m_Spalten)
					{
						XmlElement cell = row.AppendChild(node.OwnerDocument.CreateElement("Cell")) as XmlElement;
						cell.InnerText = " " + sp.Bezeichnung + " ";
						cell.Attributes.Append(cell.OwnerDocument.CreateAttribute("format")).Value = "#";
						cell.Attributes.Append(cell.OwnerDocument.CreateAttribute("horizontalAlign")).Value = "Center";
					}
				}

				PropertyDescriptorCollection pdc = dol.GetPropertyDescCollection();
				foreach (object o in dol)
				{
					row = node.AppendChild(node.OwnerDocument.CreateElement("Row"));
					foreach (Spalten sp in m_Spalten)
					{
						PropertyDescriptor pd = sp.PropertyDesc;
						if (pd == null)
						{
							//DummySpalte ohne Inhalt
							row.AppendChild(node.OwnerDocument.CreateElement("Cell"));
							continue;
						}

						// A non-browsable property gets no Cell at all, so that row has fewer
						// cells than there are Column elements in Band.
						if (!pd.IsBrowsable)
							continue;

						XmlElement cell = row.AppendChild(node.OwnerDocument.CreateElement("Cell")) as XmlElement;

						// The value is fetched through the list binding, converted towards the
						// column's DataType.
						object value = dol.GetValue(o, pd, sp.DataType, true);

						if (value != null)
						{
							string formatedText;
							// With an explicit format, the cell carries that format for the
							// exporter, and its text is the invariant-culture string of the raw
							// value, so 1234.5 becomes "1234.5". An empty text or exactly "0" is
							// replaced by NullText when one is set.
							if (!String.IsNullOrEmpty(sp.FormatString))
							{
								cell.Attributes.Append(cell.OwnerDocument.CreateAttribute("format")).Value = sp.FormatString;
								formatedText = String.Format(CultureInfo.InvariantCulture, "{0}", value);
								if ((String.IsNullOrEmpty(formatedText) || formatedText == "0") && sp.NullText != null)
									formatedText = sp.NullText;
							}
							else
							{
								// Without a format, ListBinding.FormatValue produces the text and
								// is given NullText itself.
								formatedText = dol.FormatValue(value, o, pd, sp.NullText);
							}
							// Wenn der Text Leer ist, dann folgendes setzen oder lassen
							if (!String.IsNullOrEmpty(formatedText))
								cell.InnerText = formatedText;

						}
						else
						{
							// A null value leaves the cell empty unless NullText is set, even if
							// it is set to an empty string.
							if (sp.NullText != null)
								cell.InnerText = sp.NullText;
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a text file by running each TextFormat of the engine's Layout in order. A
		/// TextFormat's text is a composite format string, written once per row of its Source list
		/// with that row's values as arguments, or once as literal text when Source is empty. For
		/// example, "{0};{1}" with row values 7 and x writes "7;x". File.CreateText replaces an
		/// existing file and writes UTF-8.
		/// </summary>
		private void Export()
		{
			State state = State;
			if (state != null)
			{
				IJobDefinition JobDefinition = State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition;

				XPathNodeIterator outyDefys = JobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");

				// Here the engine is found by plain substring, so the first Engine whose JobType
				// contains the job name anywhere is used.
				XPathNavigator nav = JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + JobDefinition.Job + "')]");

				XPathNodeIterator formats = nav.Select("Layout/TextFormats/TextFormat");
				XPathNavigator export = nav.SelectSingleNode("Layout/Export");
				string outputFileName = export.SelectSingleNode("@FileNameRunTime").Value;

				using (StreamWriter w = File.CreateText(outputFileName))
				{
					foreach (XPathNavigator format in formats)
					{
						string columnSource = format.GetAttribute("Source", "");

						//Write left Column
						string formatText = format.SelectSingleNode("text()").Value;

						string columnsDo = format.GetAttribute("Columns", "");
						if (!string.IsNullOrEmpty(columnSource))
						{
							// The list is resolved with the work item's Context, then filtered and
							// sorted by the TextFormat's Filter and Sort attributes before any row
							// is written.
							ListBinding dol = ListBinding.GetListFromBinding(JobDefinition.Node.CreateNavigator(), columnSource, base.State, (IContext)Context);
							Guard.ArgumentNotNull(dol, "invalid Binding" + columnSource);

							dol.Select(format.GetAttribute("Filter", ""), format.GetAttribute("Sort", ""));

							PropertyDescriptorCollection pdc;
							// With a Columns attribute, the descriptor set is requested for those
							// columns; otherwise the list's full set is used. GetRow builds the
							// format arguments from that set.
							if (string.IsNullOrEmpty(columnsDo))
							{
								pdc = dol.GetPropertyDescCollection();
							}
							else
							{
								pdc = dol.GetPropertyDescCollection(columnsDo);
							}
							Guard.ArgumentNotNull(pdc, "invalid Columns" + columnsDo);

							foreach (object o in dol)
							{
								List<object> colList = dol.GetRow(o, pdc);
								// Placeholders index into the row's values, so a placeholder
								// number at or beyond the value count makes WriteLine throw a
								// FormatException.
								w.WriteLine(formatText, colList.ToArray());
							}
						}
						else
						{
							// WriteLine with a single string writes it as is, so braces in a line
							// without Source are not treated as placeholders.
							w.WriteLine(formatText);
						}
					}
				}
			}
		}


        /// <summary>
        /// Sends the list stored in state under "BwaBrowse" to the grid exporter, together with a
        /// template file from the configuration folder and a caption that contains the state's
        /// "BwaExportTitle".
        /// </summary>
        private void ExportWithVorlage()
        {
            DataObjectList bva = null;
            // A DataObjectSet in "BwaBrowse" gives its first list to the template.
            string OutputPath = "0";
            object o = null;

            State state = State;
            if (state != null)
            {
                IJobDefinition JobDefinition = State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition;
 

                IExtendedGridExporter exporter = null;
                if (m_ExtendedGridExportService == null)
                {
                    m_ExtendedGridExportService = Services.Get<IExtendedGridExportService>();
                }

                if (m_ExtendedGridExportService != null)
                {
                    exporter = m_ExtendedGridExportService.CreateExporter();
                }

                XPathNavigator nav = JobDefinition.Node.CreateNavigator();

                DataObjectSet dods = state["BwaBrowse"] as DataObjectSet;
                if (dods != null)
                {
                    bool alleZiffern = true;
                    // Every character must be a digit; for "0" the loop passes, so listeNr becomes
                    // 0.
                    for (int i = 0; i < OutputPath.Length; i++)
                    {
                        alleZiffern = Char.IsNumber(OutputPath, i);
                        if (alleZiffern == false)
                            break;
                    }

                    if (alleZiffern)
                    {
                        int listeNr = Convert.ToInt32(OutputPath);
                        bva = dods.DataObjectLists[listeNr] as DataObjectList;
                    }
                    else
                    {
                        bva = dods.DataObjectLists[OutputPath] as DataObjectList;
                    }
                    o = bva;
                }
                else
                {
                    //object
                    o = state["BwaBrowse"];
                    if (o == null)
                    {
                        Helper.TraceInfo(ReportsOPCodes.Common, "State 'BwaBrowse' ist null oder nicht vorhanden");
                    }
                }
                // A hard cast: a non-null entry of any type other than DataObjectList throws
                // InvalidCastException here, while null passes through.
                bva = (DataObjectList)o;

                // The title is wrapped in square brackets before being handed to the helper. The
                // "BwaExportTitle" entry must be present, since ToString is called on it.
                string caption = GridHelper.GetClipboardCaptionKrwPro((IContext)Context, EnvServ, "[" + state["BwaExportTitle"].ToString() + "]");

                if (exporter != null)
                {
                    // The template path is ConfigPath plus "\Fibu\Reports", combined with the Name
                    // attribute of the engine's Export/Schema element. For example, ConfigPath
                    // "C:\Cfg" and Name "Bwa.xlt" give "C:\Cfg\Fibu\Reports\Bwa.xlt".
                    string dstPath = Path.Combine((m_JobDefinition.Variablen["ConfigPath"] as string) + "\\Fibu\\Reports", nav.SelectSingleNode("Engines/Engine[contains(@JobType,'" + JobDefinition.Job + "')]/Layout/Export/Schema/@Name").Value);

                    // Runs only when an exporter could be created; otherwise the method ends
                    // without writing anything.
                    exporter.Export(o as IEnumerable, dstPath, null, false, 2.2m, caption);

                }
            }
        }


        /// <summary>
        /// Writes a semicolon-separated text file in code page 1252. For each Binding of the job
        /// node, the matching column definition chosen below is used, and bindings without one are
        /// skipped. Rows come from OutputStringFromProperties when only Spalten definitions exist,
        /// otherwise from BuildOuputFormat applied to each item's ToString text.
        /// </summary>
        private void ExportOnline()
		{
			ListBinding dol = null;
			bool exportBO = false;

			State state = State;
			if (state != null)
			{
				IJobDefinition JobDefinition = state["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition;

				XPathNodeIterator outyDefys = JobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");

				XPathNavigator nav = JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + JobDefinition.Job + "')]/Layout/Export");
				string outputFileName = nav.SelectSingleNode("@FileNameRunTime").Value;

				XPathNodeIterator outyDefysSpalten = null;

				// AnzahlSpalten is the target number of separators, used to pad header lines and
				// by BuildOuputFormat to pad data lines.
				int AnzSpalten = nav.SelectSingleNode("OutputDefintions/@AnzahlSpalten").ValueAsInt;

				outyDefysSpalten = nav.Select("OutputDefintions/SpaltenSatzArt");
				// SpaltenSatzArt definitions take precedence; only when there are none are the
				// Spalten definitions used and property-based output switched on.
				if (outyDefysSpalten.Count == 0)
				{
					outyDefysSpalten = nav.Select("OutputDefintions/Spalten");
					bReadProperties = true;
				}

				XPathNavigator suppressHeader = null;
				suppressHeader = nav.SelectSingleNode("OutputDefintions/Spalten/@SuppressHeader");
				bool bSuppressHeader = false;
				if (suppressHeader != null)
					bSuppressHeader = suppressHeader.ValueAsBoolean == true ? false : true;

				// The second argument false makes the writer replace an existing file rather than
				// append to it.
				using (StreamWriter w = new StreamWriter(outputFileName, false, Encoding.GetEncoding(1252)))
				{
					foreach (XPathNavigator outy in outyDefys)
					{
						string outputBinding = outy.GetAttribute("Name", "");

						XPathNavigator outyDefSpalten = null;
						// The first definition whose OutputBinding equals the binding's name is
						// used.
						foreach (XPathNavigator spalten in outyDefysSpalten)
						{
							if (outputBinding == spalten.GetAttribute("OutputBinding", ""))
							{
								outyDefSpalten = spalten;
								break;
							}
						}
						if (outyDefSpalten != null)
						{
							dol = GetDOL(outyDefSpalten.GetAttribute("OutputBinding", ""));
							if (dol != null)
							{
								// Lists whose items implement ICustomProperties get the standard
								// list extensions attached, using the context from the job
								// variables, before any property is read.
								ICustomProperties ics = dol.Liste as ICustomProperties;
								if (ics != null)
								{
									StandardListManager.AttachStandardListExtensions(ics, JobDefinition.Variablen["Context"] as IContext);
								}

								List<PropertyDescriptor> properties = GetPropertyDescriptors(dol);

                                if (bSuppressHeader)
                                {
                                    List<PropertyDescriptor> propertiesHeader = GetPropertyDescriptorsDisplayNames(dol);
                                    // Writes one line for each line of the tallest multi-line
                                    // display name. Carriage returns are removed from each line
                                    // and it is padded to AnzSpalten separators.
                                    string[] headerNew = OutputHeaderArrayFromProperties(outyDefSpalten, propertiesHeader, dol);
                                    for (int i = 0; i <= headerNew.GetUpperBound(0); i++)
                                    {
                                        string outPaddedString = headerNew[i].Replace("\r", string.Empty);
                                        outPaddedString = PaddingWithSemicoln(outPaddedString, AnzSpalten);
                                        w.WriteLine(outPaddedString);
                                    }
                                }

								if (exportBO)
								{
									string str = (dol.Liste as DataObjectList).SaveToXmlString();
									w.WriteLine(str);
								}
								else
								{
                                    ListBinding dolTemp = dol;

                                    string s;                                     
                                    foreach (object o in dolTemp)
                                    {
                                        // The same flag governs every binding of the run.
                                        if(bReadProperties)
                                            s = OutputStringFromProperties(outyDefSpalten, dolTemp, o);
                                        else
                                            s = BuildOuputFormat(o.ToString(), AnzSpalten, outyDefSpalten);

                                        w.WriteLine(s);
                                    }
                                }
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Baut aus den Übergebenenen Werten mit den übergebenen Informationen (NAV) einen OutPutString
        /// </summary>
        /// <param name="strInput">Der Original Zeilenstring (hier als Array von 'Spalten') mit ';' getrennt</param>
        /// <param name="AnzSpalten">(NAV-Attribut) Die Anzahl der Spalten, die der Input haben soll</param>
        /// <param name="nav">Navigator vom OutputDefinition, der veraltete Spalten, Sortierung, Spalteneinfügung enthält</param>
        /// <returns>string im Anweissungsprotokoll Format</returns>
        private string BuildOuputFormat(string strInput, int AnzSpalten, XPathNavigator nav)
        {
            Guard.ArgumentNotNullOrEmptyString(strInput, "Eingabestring Online");
            Guard.ArgumentNotNull(nav, "XPathNavigator OutputDefinitions");

            string OutputString = "";
            List<string> Parameter = new List<string>();
            if (strInput.Length > 0)
            {
                // Turns the item's quoted, comma-separated text into semicolon-separated fields.
                // 'A', 'B', (null) becomes "A";"B"; which splits into the fields "A", "B" and an
                // empty last field. Empty quotes vanish, so a null value leaves an empty field.
                strInput = strInput.Replace("(null)", "''");
                strInput = strInput.Replace("', ", "\";");
                strInput = strInput.Replace("'", "\"");
                strInput = strInput.Replace("\"\"", "");
                strInput = strInput.Replace("; \"", ";\"");
                string[] strSpalten = strInput.Split(new Char[] { ';' });

                // DeleteSpalten lists 1-based field numbers to drop, counted on the split input;
                // "2" applied to a, b, c keeps a and c.
                List<int> lstDelSpalten = GetListeForAttribute(nav, "DeleteSpalten", "");
                if (lstDelSpalten != null)
                {
                    int n = 1;
                    foreach (string sp in strSpalten)
                    {
                        if (!lstDelSpalten.Contains(n))
                        {
                            Parameter.Add(sp);
                        }
                        n++;
                    }
                }
                else
                {
                    //Alle Spaleten in Liste übernehmen
                    foreach (string sp in strSpalten)
                    {
                        Parameter.Add(sp);
                    }
                }

                //Sortierung
                SortedList<int, string> lstSortParam = new SortedList<int, string>();

                // Each listed 1-based field i is stored under key i-1, each unlisted field j under
                // the first free key from j upward, and the SortedList emits values in ascending
                // key order. "3,1" on a, b, c stores c at 2, a at 0 and then b at 1, giving a;b;c.
                // A repeated or too large number throws.
                List<int> lstSortSpalten = GetListeForAttribute(nav, "SortorderSpalten", "");
                if (lstSortSpalten != null)
                {
                    //Erst die Spalten Laut Attribut SortOrderSpalten aufbauen
                    foreach (int i in lstSortSpalten)
                    {
                        lstSortParam.Add(i - 1, Parameter[i - 1]);
                    }

                    //Die restlichen Spalten hinzufügen
                    for (int j = 0; j < Parameter.Count; j++)
                    {
                        if (!lstSortSpalten.Contains(j + 1))
                        {
                            int k = j;
                            while (lstSortParam.ContainsKey(k))
                            {
                                //Schlüssel belegt
                                k++;
                            }
                            lstSortParam.Add(k, Parameter[j]);
                        }
                    }
                }
                else
                {
                    //Keine Sortierung vorhanden, wird Original Reihenfolge wieder zurückgeschrieben
                    for (int m = 0; m < Parameter.Count; m++)
                    {
                        lstSortParam.Add(m, Parameter[m]);
                    }
                }

                // Every field, including an empty last one, gets a trailing ";", so "A","B",""
                // becomes "A";"B";; with two closing separators.
                foreach (KeyValuePair<int, string> kvp in lstSortParam)
                {
                    OutputString += kvp.Value + ";";
                }

                // The field count is taken from the cleaned input before deletions, not from
                // OutputString.
                int AnzSpEingang = (strInput.Split(new Char[] { ';' })).GetLength(0);

                //Einfügen von ';' an einer bestimmten Stelle
                if (AnzSpEingang < AnzSpalten)
                {
                    // InsertSpalten lists 1-based output positions that receive an extra empty
                    // field. "a;b;" splits into a, b and an empty piece; with "2", a is written at
                    // 1, position 2 adds ";", b goes to 3 and the empty piece to 4. That gives
                    // "a;;b;;" with i at 5, and AnzSpalten 7 then pads two more ";".
                    string[] attr = nav.GetAttribute("InsertSpalten", "").Split(new Char[] { ',' });

                    string[] s = OutputString.Split(new Char[] { ';' });
                    OutputString = "";
                    int i = 1;
                    foreach (string sx in s)
                    {
                        if (Array.Find<string>(attr, x => x.Equals(i.ToString())) != null)
                        {
                            OutputString += ";";
                            i += 1;
                        }
                        OutputString += sx + ";";
                        i += 1;
                    }
                    if (i < AnzSpalten)
                    {
                        //Nach Einfügen muss die Anzahl der ';' auch wieder hergestellt werden
                        OutputString = OutputString.PadRight(OutputString.Length + AnzSpalten - i, ';');
                    }
                }

                // GetAttribute yields an empty string for a missing Typ, so nothing is then
                // prefixed; otherwise the Typ text precedes the first field.
                if (nav.GetAttribute("Typ", "") != null)
                    OutputString = nav.GetAttribute("Typ", "") + OutputString;
            }
            return OutputString;
        }

        /// <summary>
        /// Ermittelt aus einem Attribut die Liste der vorhandenen Spalten/Attribute
        /// Falls das Attribut leer ist wird null zurückgegeben
        /// </summary>
        /// <param name="nav">XPathNavigator</param>
        /// <param name="attribut">Attributes der AnalyseNavigator</param>
        /// <param name="nameSpace">Der zu benutzende Namespace im AnalyseNavigator -> vorerst immmer ""</param>
        /// <returns>Liste der geforderten Spalten</returns>
        private List<int> GetListeForAttribute(XPathNavigator nav, string attribut, string nameSpace)
        {
            // "1,,3" yields 1 and 3, because empty entries are skipped. A missing attribute splits
            // into one empty entry and so returns null. A non-numeric entry makes Convert.ToInt32
            // throw a FormatException.
            Guard.ArgumentNotNullOrEmptyString(attribut, "Attribut");
            Guard.ArgumentNotNull(nav, "XPathNavigator OutputDefinitions");

            List<int> lstRet = null;
            string[] attrSl = nav.GetAttribute(attribut, nameSpace).Split(new Char[] { ',' });

            // For this one-dimensional array, Rank - 1 is 0, so the test reads its length, which
            // Split always makes at least 1.
            if (attrSl.GetLength(attrSl.Rank - 1) > 0)
            {
                foreach (string sp in attrSl)
                {
                    if (sp.Length > 0)
                    {
                        if (lstRet == null)
                            lstRet = new List<int>();


                        lstRet.Add(Convert.ToInt32(sp));
                    }
                }
            }
            return lstRet;
        }

        #region OutPut Helper ONLINE Prozedure
        /// <summary>
        /// Retreives the property descriptors for the provided DataObjectSetList.
        /// </summary>
        /// <param name="dol">Business Object.</param>
        /// <returns>List of PropertyDescriptors.</returns>
        private List<PropertyDescriptor> GetPropertyDescriptors(ListBinding dol)
        {
            return GetPropertyDescriptorsDisplayNames(dol);
        }

        /// <summary>
        /// Retreives the property descriptors for the provided DataObjectSetList.
        /// </summary>
        /// <param name="dol">Business Object.</param>
        /// <returns>List of PropertyDescriptors.</returns>
        private List<PropertyDescriptor> GetPropertyDescriptorsDisplayNames(ListBinding dol)
        {
            PropertyDescriptorCollection properties = dol.GetPropertyDescCollection();
            List<PropertyDescriptor> listProderty = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor p in properties)
            {
                // A property is kept when it carries no BrowsableAttribute or one with Browsable
                // set to true.
                BrowsableAttribute browsableAttribute = (BrowsableAttribute)p.Attributes[typeof(BrowsableAttribute)];
                if (browsableAttribute == null || browsableAttribute.Browsable == true)
                {
                    listProderty.Add(p);
                }
            }

            return listProderty;
        }

        /// <summary>
        /// Takes the passed in property descriptors and creates the outputstring for the online export 
        /// </summary>
        /// <param name="nav">Binding XPathNodelist.</param>
        /// <param name="dol">List binding holding the values.</param>
        /// <param name="o">Row object to output.</param>
        /// <returns>Outputstring</returns>
        private string OutputStringFromProperties(XPathNavigator nav, ListBinding dol, object o)
        {
            // Builds one data line from the visible Spalte definitions of nav. Each produces one
            // field ending in ";", and the line gets the Typ attribute as a prefix.
            Guard.ArgumentNotNull(nav, "XPathNodeIterator");
            Guard.ArgumentNotNull(dol, "ListBinding");

            string outString = "";
            string spalte = "";
            string value = "";

            // NoHochKommata="true", in any letter case, turns off the quotes around converter text
            // and around AsStringOutput columns.
            bool noHochKommata = ((nav.GetAttribute("NoHochKommata", "").ToLower() == "true") ? true : false);

            PropertyDescriptorCollection pdc = dol.GetPropertyDescCollection();

            // Only Spalte elements with Visible exactly 'true' produce output. A nameless, unknown
            // or null-valued column still yields an empty field, so field positions follow the
            // Spalte list.
            XPathNodeIterator spaltenIterator = nav.Select("Spalte[@Visible='true']");
            foreach (XPathNavigator spaltenNav in spaltenIterator)
            {
                spalte = spaltenNav.GetAttribute("Name", "");
                if (spalte.Length > 0)
                {
                    // Binding get value of the columns
                    PropertyDescriptor pd = pdc.Find(spalte, true);
                    string format = spaltenNav.GetAttribute("Format", "");
                    if (pd != null)
                    {
                        object result = dol.GetValue(o, pd, null, false);
                        if (result != null)
                        {
                            // A Special value replaces the result before formatting. Both special
                            // cases read fixed properties of the row, whatever the column's own
                            // name.
                            string special = spaltenNav.GetAttribute("Special", "");
                            if (special.Length > 0)
                            {
                                switch (special)
                                {
                                    case "AddZeilenNr":
                                        // The value of WNW_KtoNr goes through
                                        // KontonummerConverter.ConvertFromMax with the context's
                                        // LaengeSachKtoNr, and WNW_ZlNr is added to it as a
                                        // double.
                                        short laenge = (JobDefinition.Variablen["Context"] as IContext).LaengeSachKtoNr;
                                        //WNW_KtoNr + WNW_ZlNr
                                        result = (Convert.ToDouble(KontonummerConverter.ConvertFromMax(Convert.ToInt32(dol.GetValue(o, pdc.Find("WNW_KtoNr", true), null, false)), laenge)) + Convert.ToDouble(dol.GetValue(o, pdc.Find("WNW_ZlNr", true), null, false)));
                                        break;
                                    case "RemoveCrLf":
                                        // The Text property is read as a string, and every CR and
                                        // every LF becomes one space.
                                        string txt = dol.GetValue(o, pdc.Find("Text", true), typeof(String), true).ToString();
                                        txt = txt.Replace("\r", " ");
                                        txt = txt.Replace("\n", " ");
                                        result = txt;
                                        break;
                                    default:
                                        break;
                                }
                                pd = pdc.Find(spalte, true);
                            }

                            ITypeDescriptorContext myConverter = null;
                            string temp;

                            // Dates use the column's Format, or else the property's converter with
                            // invariant culture, or else an empty field.
                            if (result is DateTime)
                            {
                                if (format.Length > 0)
                                {
                                    temp = ((DateTime)result).ToString(format);
                                }
                                else
                                {
                                    if (pd.Converter != null)
                                    {
                                        temp = pd.Converter.ConvertToString(myConverter, System.Globalization.CultureInfo.InvariantCulture, result);
                                    }
                                    else
                                    {
                                        temp = "";
                                    }
                                }
                            }
                            else
                            {
                                decimal d;
                                // A value whose text parses as a number in the current culture is
                                // written unquoted, through the column's format when one is given.
                                // 1234.5 with Format "0.00" is formatted as "{0:0.00}" and gives
                                // 1234.50.
                                if (decimal.TryParse(result.ToString(), System.Globalization.NumberStyles.Number, null, out d))
                                {
                                    temp = result.ToString();

                                    if (format.Length > 0)
                                    {
                                        temp = String.Format("{0:" + format + "}", result);
                                    }
                                }
                                else
                                {
                                    // Any other value goes through the converter with invariant
                                    // culture. Embedded double quotes are doubled and the text is
                                    // wrapped in quotes unless NoHochKommata is set, so ab"c
                                    // becomes "ab""c".
                                    if (pd.Converter != null)
                                    {
                                        string temp2 = pd.Converter.ConvertToString(myConverter, System.Globalization.CultureInfo.InvariantCulture, result);
                                        temp2 = temp2.Replace("\"", "\"\"");

                                        if (noHochKommata == false)
                                        {
                                            temp = "\"" + temp2 + "\"";
                                        }
                                        else
                                        {
                                            temp = temp2;
                                        }
                                    }
                                    else
                                    {
                                        temp = "";
                                    }
                                }
                            }

                            // AsStringOutput="true" adds an outer pair of quotes around whatever
                            // temp holds, unless NoHochKommata is set.
                            if (spaltenNav.GetAttribute("AsStringOutput", "") == "true" && noHochKommata == false)
                            {
                                outString += "\"" + temp + "\";";
                            }
                            else
                            {
                                outString = outString + temp + ";";
                            }
                        }
                        else
                        {
                            outString += ";";
                        }
                    }
                    else
                    {
                        outString += ";";
                    }
                }
                else if (spalte.Length == 0)
                {
                    outString += ";";
                }
            }

            // Same prefix rule as in BuildOuputFormat: a missing Typ adds nothing.
            if (nav.GetAttribute("Typ", "") != null)
                outString = nav.GetAttribute("Typ", "") + outString;

            return outString;
        }

        /// <summary>
        /// Takes the passed in property descriptors and creates the outputheader for the online export 
        /// </summary>
        /// <param name="nav">Binding XPathNodelist.</param>
        /// <param name="properties">Properties to output.</param>
        /// <param name="businessObject">Any kind of Business Object.</param>
        /// <returns>Outputstring</returns>
        private string OutputHeaderFromProperties(XPathNavigator nav, List<PropertyDescriptor> properties, ListBinding businessObject)
        {
            // Builds a single header line from the visible Spalte definitions. Each named column
            // gets its property's display name in quotes, a nameless column gets a bare ";", and
            // the HeaderTyp text is prefixed.
            Guard.ArgumentNotNull(nav, "XPathNodeIterator");
            Guard.ArgumentNotNull(properties, "PropertyDescriptor");
            Guard.ArgumentNotNull(businessObject, "DataObjectSetList");

            string outString = "";
            string spalte = "";
            string propertyName = "";

            XPathNodeIterator spaltenIterator = nav.Select("Spalte[@Visible='true']");
            foreach (XPathNavigator spaltenNav in spaltenIterator)
            {
                spalte = spaltenNav.GetAttribute("Name", "");
                if (spalte.Length > 0)
                {
                    foreach (PropertyDescriptor prop in properties)
                    {
                        if (prop.Name == spalte)
                        {
                            propertyName = "\"" + prop.DisplayName + "\"";
                            break;
                        }
                    }

                    outString = outString + propertyName + ";";
                }
                else if (spalte.Length == 0)
                {
                    outString += ";";
                }
            }


            if (nav.GetAttribute("HeaderTyp", "") != null)
                outString = nav.GetAttribute("HeaderTyp", "") + outString;

            return outString;
        }


        /// <summary>
        /// Takes the passed in property descriptors and creates the outputheader for the online export 
        /// </summary>
        /// <param name="nav">Binding XPathNodelist.</param>
        /// <param name="properties">Properties to output.</param>
        /// <param name="businessObject">Any kind of Business Object.</param>
        /// <returns>Array of Outputstrings, one per header line</returns>
        private string[] OutputHeaderArrayFromProperties(XPathNavigator nav, List<PropertyDescriptor> properties, ListBinding businessObject)
        {
            // Builds header lines from the visible Spalte definitions, one line per line of the
            // longest display name. Each column contributes its matching display line in quotes,
            // or a bare ";" when it has no such line.
            Guard.ArgumentNotNull(nav, "XPathNodeIterator");
            Guard.ArgumentNotNull(properties, "PropertyDescriptor");
            Guard.ArgumentNotNull(businessObject, "DataObjectSetList");

            string[] output = null;

            //Zuerst alle Ausgaben zwischenspeichern
            List<string[]> allOutputs = new List<string[]>();
            int maxRows = 1;
            string outString = "";
            string spalte = "";
            string propertyName = "";

            //Zuerst Mal alle einzelne relevanten Spalten und Header raussuchen
            XPathNodeIterator spaltenIterator = nav.Select("Spalte[@Visible='true']");
            foreach (XPathNavigator spaltenNav in spaltenIterator)
            {
                spalte = spaltenNav.GetAttribute("Name", "");
                if (spalte.Length > 0)
                {
                    foreach (PropertyDescriptor prop in properties)
                    {
                        if (prop.Name == spalte)
                        {
                            // Each display name is split at '\n' into header lines; a "\r\n"
                            // leaves "\r" at the line ends, which ExportOnline strips. A named
                            // Spalte without a matching property adds no entry and so takes no
                            // header field.
                            string[] toAdd = prop.DisplayName.Split(new char[] { '\n' });
                            allOutputs.Add(toAdd);

                            if (toAdd.GetLength(0) > maxRows)
                                maxRows = toAdd.GetLength(0);

                            break;
                        }
                    }
                }
                else if (spalte.Length == 0)
                {
                    // A nameless column is held as the one-line placeholder ";", which below
                    // becomes a bare separator instead of a quoted field.
                    allOutputs.Add(new string[] { ";" });
                }
            }


            //Jetzt aufbauen des Puffers
            output = new string[maxRows];

            // Line i takes the i-th part of each column. Display names "Line1\nLine2" and "Text"
            // give "Line1";"Text"; and "Line2";; as the two lines.
            for (int i = 1; i <= maxRows; i++)
            {
                outString = "";

                //Spalten durchgehen
                foreach (string[] sp in allOutputs)
                {
                    propertyName = "";
                    if (sp.GetUpperBound(0) >= (i - 1))
                    {
                        if (sp[i - 1].Length > 0)
                        {
                            propertyName = "\"" + sp[i - 1] + "\"";
                        }

                        if (propertyName == "\";\"")
                        {
                            outString += ";";
                        }
                        else
                        {
                            outString = outString + propertyName + ";";
                        }
                    }
                    else
                    {
                        outString += ";";
                    }
                }
                if (nav.GetAttribute("HeaderTyp", "") != null)
                {
                    string attrVal = nav.GetAttribute("HeaderTyp", "");
                    // HeaderTyp "4", ignoring surrounding spaces, prefixes only the first line and
                    // indents later lines by one space. Any other value prefixes every line, and a
                    // missing attribute adds nothing.
                    if (attrVal.Trim().Equals("4"))
                    {
                        if (i <= 1)
                            outString = attrVal + outString;
                        else
                            outString = " " + outString;
                    }
                    else
                        outString = nav.GetAttribute("HeaderTyp", "") + outString;
                }
                output[i - 1] = outString;
            }
            return output;
        }


        /// <summary>
        /// Bereitet den Ausgabestring für den Export so auf, dass die Anzahl der enthaltenen  ';' genau mit der gewünschten Spaltenanzahl stimmt
        /// </summary>
        /// <param name="strInput">Der Eingabestring, der gepaddet werden muss.</param>
        /// <param name="anzahlSpalten">Die gewünschte Anzahl der vorhandenen ';'.</param>
        /// <returns>Gepaddeter OutputString</returns>
        private string PaddingWithSemicoln(string strInput, int anzahlSpalten)
        {
            // Counts separators as split pieces minus one and appends the missing ones, so "a;b"
            // with 4 becomes "a;b;;;". A string that already has at least anzahlSpalten separators
            // is returned unchanged.
            Guard.ArgumentNotNullOrEmptyString(strInput, "strInput");
            Guard.ArgumentNotNull(anzahlSpalten, "anzahlSpalten");

            string strRet = strInput;
            int AnzZeichenOhneSem = strInput.Split(new Char[] { ';' }).GetLength(0) - 1;
            if (AnzZeichenOhneSem < anzahlSpalten)
            {
                strRet = strRet + new string(';', anzahlSpalten - AnzZeichenOhneSem);
            }
            return strRet;
        }
        #endregion
        /// <summary>
        /// Applies the AddZeilenNr and RemoveCrLf transformations known from
        /// OutputStringFromProperties, but writes the results back into the object through its
        /// IBaseObject indexer. The combined number replaces WNW_KtoNr, and the cleaned text
        /// replaces Text.
        /// </summary>
        private void SpecialFormat(ref object businessObject, TypeConverter tc, string spezTodo)
        {
            Guard.ArgumentNotNull(businessObject, "DataObjectSetList");
            Guard.ArgumentNotNullOrEmptyString(spezTodo, "WhatToDo");

            switch (spezTodo)
            {
                case "AddZeilenNr":
                    //WNW_KtoNr + WNW_ZlNr
                    short laenge = (JobDefinition.Variablen["Context"] as IContext).LaengeSachKtoNr;
                    ((IBaseObject)businessObject)["WNW_KtoNr"] = (Convert.ToDouble(KontonummerConverter.ConvertFromMax(Convert.ToInt32(((IBaseObject)businessObject)["WNW_KtoNr"]), laenge))
                        + Convert.ToDouble(((IBaseObject)businessObject)["WNW_ZlNr"]));

                    break;
                case "RemoveCrLf":
                    string txt = ((IBaseObject)businessObject)["Text"].ToString();
                    txt = txt.Replace("\r", " ");
                    txt = txt.Replace("\n", " ");
                    ((IBaseObject)businessObject)["Text"] = txt;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes an indented XML file with root XmlData and one child per Binding, named after the
        /// binding's Name. A binding that resolves to a list gives one row element per item, with
        /// one child per property holding its text, null written as empty. Otherwise, the state
        /// entry named by Source is written as a single element of its public properties.
        /// </summary>
        private void ExportXML()
        {
            State state = State;
            if (state != null)
            {
                IJobDefinition JobDefinition = State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition;

                XPathNodeIterator bindingNodes = JobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");

                XPathNavigator nav = JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + JobDefinition.Job + "')]");

                XPathNavigator export = nav.SelectSingleNode("Layout/Export");
                string outputFileName = export.SelectSingleNode("@FileNameRunTime").Value;
                
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.CloseOutput = true;

                using (XmlWriter writer = XmlWriter.Create(outputFileName,settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("XmlData");

                    foreach (XPathNavigator outputBindingNode in bindingNodes)
                    {
                        string outputBindingName = outputBindingNode.GetAttribute("Name", "");
                        // The list is resolved from the field's definition node with the work
                        // item's Context; each binding name also becomes an element name, so it
                        // must be a valid XML name or XmlWriter throws.
                        ListBinding dol = ListBinding.GetListFromBinding(m_JobDefinition.Node.CreateNavigator(), outputBindingName, base.State, (IContext)Context);
                        writer.WriteStartElement(outputBindingName);
                        if (dol != null)
                        {
                            dol.AddRownumberColumn = true; 
                            var pdc = dol.GetPropertyDescCollection();
                            foreach (var entry in dol)
                            {
                                writer.WriteStartElement("row");
                                dol.GetRow(entry, pdc);
                                foreach (PropertyDescriptor prop in pdc)
                                {
                                    object currentValue = dol.GetValue(entry, prop, typeof(String), true);
                                    if (currentValue == null)
                                        currentValue = "";
                                    writer.WriteElementString(prop.Name, currentValue.ToString());
                                }
                                writer.WriteEndElement();
                                
                            }
                        }
                        else
                        {
                            string attribute = outputBindingNode.GetAttribute("Source", "");
                            // Colons are trimmed from both ends, so ":Foo:" looks up the state
                            // entry "Foo".
                            attribute = attribute.Trim(':');
                            var result = base.State[attribute];
                            var list = result as System.Collections.IEnumerable;
                            if (list == null && result != null)
                            {
                                // Only a non-null, non-enumerable entry is written, as one element
                                // named after its type. Missing or enumerable entries leave the
                                // binding element empty.
                                writer.WriteStartElement(result.GetType().Name);
                                foreach (var prop in result.GetType().GetProperties())
                                {
                                    var value = prop.GetValue(result, new object[0]);
                                    writer.WriteElementString(prop.Name, (value == null ? "" : value).ToString());
                                }
                                writer.WriteEndElement();
                            
                            }
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
        }
    }


}
