/*
 * Converts a document loaded through Aspose.Words into an RDL report definition, and can render
 * such a definition to PDF. Each constructor loads or takes the source document and then runs
 * BuildLayoutInfo. That method deep-clones the source into a working copy, creates fresh
 * per-conversion dictionaries, maps document fields to report variables and runs the remaining
 * preparation steps. Save then builds a report from the working copy in image or edit layout,
 * rewrites namespace text in the serialized XML and writes it out. The source document itself is
 * rendered page by page when an error page is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Aspose.Words.Saving;
using Aspose.Words.Fields;
using System.Linq;
using Aspose.Words;
using Microsoft.Reporting.WinForms;
using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
using Image = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Image;
using Border = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Border;
using LoadOptions = Aspose.Words.LoadOptions;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
	public partial class DocConverter
	{
		#region Fields

		private Dictionary<int, Rectangle> pages;
		/// <summary>
		/// The document as loaded or passed in; CreateErrorPage uses it for the page count and for
		/// the PNG page images.
		/// </summary>
		protected readonly Document DocOriginal;
		/// <summary>
		/// Deep clone of DocOriginal made in CloneDocument; Save builds its report from this copy.
		/// </summary>
		protected Document DocAspose;
		protected Report Report;
		private Report errorReport;
		/// <summary>
		/// Set to zero by every constructor.
		/// </summary>
		private int counter;
		protected ReportFormat ReportFormat;
		private Dictionary<int, Textbox> textHeader;
		private Dictionary<int, Textbox> textFooter;
		private Dictionary<int, Textbox> textBody;
		private Dictionary<int, Textbox> textCell;
		private Dictionary<int, Textbox> textShape;
		private Dictionary<int, int> maxindex;
		private Dictionary<int, int> maxZindex;
		private Dictionary<int, Dictionary<Textbox, RDLSize>> textboxes;
		private Dictionary<int, List<Rectangle>> rectangles;
		/// <summary>
		/// Its ErrorMapping and ErrorMappingNode collections decide in CreateEditPage whether an
		/// error page is built, and supply that page's outlined boxes.
		/// </summary>
		private DLayoutEnumerator wordObjectsDLayoutEnum;
		private Dictionary<int, List<Node>> done;
		/// <summary>
		/// Filled by ModifyVariables with one entry for each field start whose variable name was
		/// not used yet and whose field result is non-empty.
		/// </summary>
		private Dictionary<FieldStart, Variable> variableMapping;
		/// <summary>
		/// Names already placed in variableMapping, so each name is mapped at most once.
		/// </summary>
		private List<string> variableMappingDone;
		private readonly Dictionary<string, object> items = new Dictionary<string, object>();
		private readonly Dictionary<Node, Rectangle> cellReportitem = new Dictionary<Node, Rectangle>();
		private readonly Dictionary<Aspose.Words.Tables.Cell, Tablix> matrix = new Dictionary<Aspose.Words.Tables.Cell, Tablix>();
		private Dictionary<Tablix, TableData> data = new Dictionary<Tablix, TableData>();
		#endregion Fields 

		#region Constructors

		public DocConverter(string rtfString)
		{
			counter = 0;

			// ASCIIEncoding turns each character outside ASCII into '?', so the string must
			// already be plain ASCII markup; the format is then detected from the bytes.
			ASCIIEncoding ascii = new ASCIIEncoding();
			byte[] byteArray = ascii.GetBytes(rtfString);
			MemoryStream memoryStream = new MemoryStream(byteArray);
			LoadOptions loadD = new LoadOptions { LoadFormat = LoadFormat.Auto };
			DocOriginal = new Document(memoryStream, loadD);
			BuildLayoutInfo();
		}

		public DocConverter(string docPath, LoadOptions loadOptions)
		{
			counter = 0;
			DocOriginal = new Document(docPath, loadOptions);
			BuildLayoutInfo();
		}

		/// <summary>
		/// Keeps the caller's instance as the original; conversion works on a deep clone made in
		/// BuildLayoutInfo.
		/// </summary>
		public DocConverter(Document doc)
		{
			counter = 0;
			DocOriginal = doc;
			BuildLayoutInfo();
		}

		public DocConverter(Stream docStream, LoadOptions loadOptions)
		{
			counter = 0;
			DocOriginal = new Document(docStream, loadOptions);
			BuildLayoutInfo();
		}
		#endregion Constructors 

		#region Methods

		public static void Save(Document doc, string reportPath)
		{
			var rep = Helper.CreateReport(doc);
			WordConverter.CreateImagePage(doc, rep, GraphicFormat.emf, 600, new PaddingF { Top = 0, Left = 0 });
			using (XmlWriter wr = XmlWriter.Create(reportPath))
			{
				string xmlContent = rep.XEle.ToString();
				string content = Helper.TextReplaceAll(xmlContent);
				// Removes the default namespace declaration, turns the x1-prefixed declaration
				// into the default one, and renames "reportdefinition1" to "reportdefinition", so
				// 'xmlns:x1="…"' becomes 'xmlns="…"'.
				rep.XEle = XElement.Parse(content.Replace(@"xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""", "").Replace(@"xmlns:x1=", @"xmlns=").Replace("reportdefinition1", "reportdefinition"));
				rep.XEle.WriteTo(wr);
				wr.Close();
			}
		}

		public void Save(string reportPath, ReportFormat reportFormat)
		{
			// Report is rebuilt from DocAspose on every call, so a second Save starts from a fresh
			// report.
			Report = Helper.CreateReport(DocAspose);
			ReportFormat = reportFormat;
            switch (reportFormat)
			{
				case ReportFormat.ImageLayout:
					WordConverter.CreateImagePage(DocAspose, Report, GraphicFormat.emf, 600, new PaddingF { Top = 0, Left = 0 });
					break;
				case ReportFormat.EditLayout:
					CreateEditPage();
					break;
				default:
					// Only ImageLayout and EditLayout are accepted; any other value throws before
					// a file is created.
					throw new ArgumentOutOfRangeException("reportFormat");
			}

            using (XmlWriter wr = XmlWriter.Create(reportPath))
			{
				string xmlContent = Report.XEle.ToString();
				string content = Helper.TextReplaceAll(xmlContent);

                try
                {
                    Report.XEle = XElement.Parse(content.Replace(@"xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""", "").Replace(@"xmlns:x1=", @"xmlns=").Replace("reportdefinition1", "reportdefinition"));
                    Report.XEle.WriteTo(wr);
					wr.Close();
				}
                catch (Exception)
                {
                    // When the rewritten XML cannot be parsed, the unparsed text is saved instead,
                    // with every "rdl" in the path changed to "xml", so "rdlout/a.rdl" becomes
                    // "xmlout/a.xml".
                    File.WriteAllText(reportPath.Replace("rdl","xml"), content);
                }
			}
		}

		private void CreateErrorPage()
		{
			errorReport = Helper.CreateReport(DocAspose);
			var options = new ImageSaveOptions(Aspose.Words.SaveFormat.Png) { PageCount = 1 };

			if (errorReport.EmbeddedImages == null)
				errorReport.CreateEmbeddedImages();

			// Builds one PNG per source page, 593 by 840 points, stacked vertically with tops 842
			// points apart, each embedded under the name pageN.
			for (int i = 0; i < DocOriginal.PageCount; i++)
			{

				MemoryStream stream = new MemoryStream();
				// With PageCount 1, each iteration renders only page i into its own stream.
				options.PageIndex = i;
				DocOriginal.Save(stream, options);
				Image image = errorReport.CreateImage();
				image.Height = new RDLSize(840, RDLSize.UnitType.point);
				image.Width = new RDLSize(593, RDLSize.UnitType.point);
				image.Top = new RDLSize(842 * i, RDLSize.UnitType.point);
				image.Left = new RDLSize(1, RDLSize.UnitType.point);
				image.Source = Image.SourceEnum.Embedded;
				image.Name = string.Format("page{0}", i + 1);
				image.Value = image.Name;
				EmbeddedImage embeddedImage = errorReport.CreateEmbeddedImage();
				embeddedImage.Name =image.Name;
				embeddedImage.ImageData = Convert.ToBase64String(stream.GetBuffer());
				embeddedImage.MIMEType = "image/gif";
				errorReport.EmbeddedImages.Add(embeddedImage);
				errorReport.Body.ReportItems.Add(image);
			}
			// Numbering restarts for each error collection, giving names such as Page02_C001 in
			// both loops.
			int count = 1;
			foreach (var item in wordObjectsDLayoutEnum.ErrorMapping)
			{
				var box = errorReport.CreateRectangle(item.Value.Rectangle);
				box.Name = string.Format("Page{0:D2}_C{1:D3}dictTorderelEntitiesNodes", item.Value.PageIndex, count);
                // Moves the box down by 842 points per page after the first, so PageIndex 2 with a
                // top of 100 ends at 942; the result is clamped at 0.
                box.Top = new RDLSize(Math.Max(box.Top.ToPoints() + 842 * (item.Value.PageIndex - 1), 0), RDLSize.UnitType.point);
                
				box.Style.Border = errorReport.CreateBorder();
                box.Style.Border.Color = Helper.GetColorFromFontColor(System.Drawing.Color.Blue);
                // ZIndex 1000 draws the outline above the page images; ErrorMapping boxes are blue
                // and ErrorMappingNode boxes are red.
                box.ZIndex = 1000;
				box.Style.Border.Style = Border.StyleEnum.Solid;
                
				errorReport.Body.ReportItems.Add(box);
				count++;
			}
			count = 1;
			foreach (var item in wordObjectsDLayoutEnum.ErrorMappingNode)
			{
				var box = errorReport.CreateRectangle(item.Value.Rectangle);
				box.Name = string.Format("Page{0:D2}_C{1:D3}dictTorderelEntities", item.Value.PageIndex, count);
                
                box.Top = new RDLSize(Math.Max(box.Top.ToPoints() + 842 * (item.Value.PageIndex - 1), 0), RDLSize.UnitType.point);
				box.Style.Border = errorReport.CreateBorder();
                box.Style.Border.Color = Helper.GetColorFromFontColor(System.Drawing.Color.Red);
				box.Style.Border.Style = Border.StyleEnum.Solid;
                
                box.ZIndex = 1000;
				errorReport.Body.ReportItems.Add(box);
				count++;
			}

		}

		public void CreatePdf(string rdlfile, string filepath)
		{
			try
			{
				using (var report = new ReportViewer())
				{
					report.LocalReport.ReportPath = rdlfile;

					Warning[] warnings;
					string[] streamids;
					string mimeType;
					string encoding;
					string filenameExtension;

					// On any rendering or file failure the report path is written to the console
					// and the exception is passed on to the caller.
					byte[] bytes = report.LocalReport.Render("PDF", null, out mimeType, out encoding, out filenameExtension, out streamids, out warnings);
					// FileMode.Create overwrites an existing file at filepath.
					var fs = new FileStream(filepath, FileMode.Create);
					fs.Write(bytes, 0, bytes.Length);
					fs.Close();
				}
			}
			catch (Exception)
			{
				Console.WriteLine(rdlfile);
				throw;
			}
		}

		protected void CreateEditPage()
		{
            this.ReportFormat = ReportFormat.EditLayout;
			// Page rectangles from any earlier call are discarded before report items are
			// processed again.
			pages.Clear();
			ProcessReportItems();
            // The error page goes into errorReport, which is separate from Report, and is built
            // only when either error collection has entries.
            if (wordObjectsDLayoutEnum.ErrorMapping.Count > 0 || wordObjectsDLayoutEnum.ErrorMappingNode.Count>0)
			    CreateErrorPage();
		}

		private void BuildLayoutInfo()
		{
			// The order matters: the clone must exist before the steps that read DocAspose, and
			// the dictionaries must exist before ModifyVariables adds to variableMapping.
			CloneDocument();
			InitializeDictionary();
			ModifyVariables();
			ModifyDocument();
			PrepareMapping();
		}

		private void CloneDocument()
		{
			DocAspose = (Document)DocOriginal.Clone(true);
		}
		private void InitializeDictionary()
		{
			variableMapping = new Dictionary<FieldStart, Variable>();
			variableMappingDone = new List<string>();
			textboxes = new Dictionary<int, Dictionary<Textbox, RDLSize>>();
			rectangles = new Dictionary<int, List<Rectangle>>();
			textHeader = new Dictionary<int, Textbox>();
			textFooter = new Dictionary<int, Textbox>();
			textBody = new Dictionary<int, Textbox>();
			textCell = new Dictionary<int, Textbox>();
			textShape = new Dictionary<int, Textbox>();
			maxindex = new Dictionary<int, int>();
			maxZindex = new Dictionary<int, int>();
			pages = new Dictionary<int, Rectangle>();
			done = new Dictionary<int, List<Node>>();
		}

		private void ModifyVariables()
		{
			List<FieldStart> fields = ((CompositeNode)DocAspose)
					.SelectNodes("//FieldStart").Cast<FieldStart>().ToList();
			// cnt counts every field whose type is not FieldNone, date fields included, so
			// placeholder numbers can skip; for fields [Date, MergeField] the names are Datum and
			// Platzhalter2.
			int cnt = 1;
			int dateCnt = 1;
			foreach (var fieldChar in fields)
			{
				var field = fieldChar.GetField();
				if (fieldChar.FieldType != FieldType.FieldNone)
				{
					var variable = Report.CreateVariable();
					string retName;
					if (fieldChar.FieldType == FieldType.FieldDate || fieldChar.FieldType == FieldType.FieldEditTime ||
						fieldChar.FieldType == FieldType.FieldTime || fieldChar.FieldType == FieldType.FieldCreateDate ||
						fieldChar.FieldType == FieldType.FieldPrintDate || fieldChar.FieldType == FieldType.FieldSaveDate)
					{
						// Date-like fields are named Datum, Datum1, Datum2 in order, and their
						// value is an expression that formats today's date.
						retName = "Datum";
						if (dateCnt > 1)
							retName = retName + (dateCnt - 1);
						variable.Value = " =String.Format(\"{0:dd/M/yyyy}\", DateTime.Today)";
						dateCnt++;
					}
					else
					{
						retName = "Platzhalter" + cnt;
						// Other fields take their current result, text-replaced, or a single space
						// when the result is empty.
						variable.Value = string.IsNullOrEmpty(field.Result) ? " " : Helper.TextReplaceAll(field.Result);
					}
					
					// A field with an empty result, or a name already taken, is left out of the
					// mapping, but both counters still advance.
					if (!variableMappingDone.Contains(retName) && !string.IsNullOrEmpty(field.Result))
					{
						variable.Name = retName;
						variableMapping.Add(fieldChar, variable);
						variableMappingDone.Add(retName);
					}
					cnt++;
				}
			}
		}

        #endregion Methods 
	}
}
