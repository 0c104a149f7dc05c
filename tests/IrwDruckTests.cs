/*
 * Loads, edits, lays out and renders report definitions through IrwDruck's model, renderer,
 * converters and designer pieces, then checks the XML, files or pixels they produce. Most tests
 * start from one of two string constants: Rdl2008, often with extra elements spliced in by
 * string.Replace, or the invoice Rechnung. Internal types and members are reached through
 * reflection by their full names, so renaming them breaks these tests at run time rather than at
 * compile time. Temporary files are deleted in finally blocks, and no test depends on state left
 * by another. Membership in the PrintHostRun collection makes xUnit run these tests one after
 * another with the other tests in that collection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Rectangle = System.Drawing.Rectangle;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// IrwDruck: a report definition (RDL) is loaded into the model, upgraded from the 2008 format,
    /// given the empty data set, laid out on its page and extended by a table built from a data set; a report with
    /// its rows and parameter is rendered; the converters stay behind the document library's licence; a
    /// load of something that is not a report yields null or fails; examples/PrintHost exports the invoice as PDF.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class IrwDruckTests
    {
        /// <summary>
        /// A minimal 2008-format definition: one textbox in a 5cm body on a 210mm x 297mm page with
        /// 20mm side margins and 10mm top and bottom margins. Tests splice into it with Replace on
        /// "&lt;/Value&gt;&lt;/TextRun&gt;", "&lt;Top&gt;" and "&lt;Page&gt;", each of which occurs
        /// once here; if one of those substrings changes, the splice silently does nothing.
        /// </summary>
        private const string Rdl2008 =
            "<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition\">" +
            "<Body><ReportItems><Textbox Name=\"Anrede\"><Paragraphs><Paragraph><TextRuns><TextRun><Value>Sehr geehrte Damen und Herren</Value></TextRun></TextRuns></Paragraph></Paragraphs>" +
            "<Top>1cm</Top><Left>2cm</Left><Height>1cm</Height><Width>5cm</Width></Textbox></ReportItems><Height>5cm</Height></Body>" +
            "<Width>17cm</Width>" +
            "<Page><PageHeight>297mm</PageHeight><PageWidth>210mm</PageWidth><LeftMargin>20mm</LeftMargin><RightMargin>20mm</RightMargin>" +
            "<TopMargin>10mm</TopMargin><BottomMargin>10mm</BottomMargin></Page></Report>";

        /// <summary>
        /// Encodes the XML as UTF-8 and hands it to Report.Load as a stream; the stream is disposed
        /// when Load returns, so Load has to read all it needs before then.
        /// </summary>
        private static Report Load(string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                return Report.Load(stream);
            }
        }

        [Fact]
        public void RdlDefinitionIsUpgradedLaidOutAndGetsATableFromItsDataSet()
        {
            // Loading upgrades the definition and adds the empty data set. For the printable area:
            // 210mm less 20mm on each side gives a width of 170, 297mm less 10mm at top and bottom
            // gives a height of 277, and the origin sits at the margins, (20, 10).
            Report report = Load(Rdl2008);

            // The 2008 definition is moved into one report section of the 2010 format.
            Assert.Equal(ReportBase.nsRDL2010, report.XEle.Name.Namespace);
            // One section shows that the 2008 body and page were moved into ReportSections.
            Assert.Single(report.ReportSections);
            // The textbox keeps its name through the upgrade.
            Assert.Equal("Anrede", report.Body.ReportItems.Single().Name);

            // The printable area is the page less its margins, in millimetres.
            Assert.Equal(new RectangleF(20, 10, 170, 277), report.Page.GetRect());

            // Every loaded definition gets the empty data set and data source, once only.
            DataSet empty = report.DataSets.Single();
            Assert.Equal("EmptyDataSet", empty.Name);
            Assert.Equal("EmptyDataSource", report.DataSources.Single().Name);
            // A second call on an already loaded report must not add another EmptyDataSet; the
            // Single check after it proves this.
            ReportCreator.AddEmptyDS(report);
            Assert.Single(report.DataSets);

            // A table from the data set: a header and a detail row, one column per field.
            Tablix table = TablixCreator.CreateTable(empty);
            // The table is tied to its data set by name.
            Assert.Equal("EmptyDataSet", table.DataSetName);
            // One column for each field of the empty data set, whatever that count is.
            Assert.Equal(empty.Fields.Count, table.TablixBody.TablixColumns.Count);
            // The header row and the detail row.
            Assert.Equal(2, table.TablixBody.TablixRows.Count);
            string cells = table.XEle.ToString();
            // The check is on the serialized XML, so it holds however the cells are nested; the
            // detail cell refers to the empty data set's field Report.
            Assert.Contains("=Fields!Report.Value", cells);
        }

        [Fact]
        public void TheConvertersStayBehindTheDocumentLibrarysLicence()
        {
            // The converters are reached through ConverterBase, which applies the library's licence first: the
            // licence of the sources is a placeholder, and the library refuses any licence it is given.
            Assert.ThrowsAny<Exception>(() => new ConverterBase(null));
            // SetLicense on the library itself throws InvalidOperationException; ConverterBase
            // only has to fail with some exception, which is why ThrowsAny is used above.
            Assert.Throws<InvalidOperationException>(() => new Aspose.Words.License().SetLicense(new MemoryStream(new byte[16])));
        }

        [Fact]
        public void APartOfTheDocumentThatTheConverterCannotPairIsKeptAsAnImage()
        {
            // A paragraph that starts with a page number field: the field's code is laid out where the converter
            // expects the field's separator, so that part comes into the report as an image of it.
            var doc = new Aspose.Words.Document();
            // Start, separator and end all get the same field type, so they form one PAGE field.
            var page = Aspose.Words.Fields.FieldType.FieldPage;
            var paragraph = new Aspose.Words.Paragraph(doc);
            // Nodes are appended in document order: the field start, the code run, the separator,
            // the result run, the field end, and then plain text after the field.
            foreach (Aspose.Words.Node node in new Aspose.Words.Node[] { new Aspose.Words.Fields.FieldStart(doc, page), new Aspose.Words.Run(doc, "PAGE"),
                new Aspose.Words.Fields.FieldSeparator(doc, page), new Aspose.Words.Run(doc, "1"), new Aspose.Words.Fields.FieldEnd(doc, page), new Aspose.Words.Run(doc, " Ende") })
            {
                paragraph.AppendChild(node);
            }

            // A paragraph created with doc is owned by the document but not placed in it;
            // appending it to the body puts it where the converter sees it.
            doc.FirstSection.Body.AppendChild(paragraph);
            // GetTempFileName creates an empty file, which Save overwrites; finally removes it
            // whether or not the assertion passes.
            string rdl = Path.GetTempFileName();
            try
            {
                // The converter writes RDL text in the EditLayout format, and that text is then
                // searched for an Image element.
                new DocConverter(doc).Save(rdl, ReportFormat.EditLayout);
                Assert.Contains("<Image ", File.ReadAllText(rdl));
            }
            finally
            {
                File.Delete(rdl);
            }
        }

        /// <summary>
        /// An invoice definition already in the 2010 format: a data set Positionen with fields
        /// Artikel and Betrag, a string parameter Kunde, a textbox that shows it, a one-row tablix
        /// repeated for each row of Positionen, and a textbox that sums Betrag over that data set.
        /// After XML parsing, each &amp;amp; becomes &amp; in the expressions.
        /// </summary>
        private const string Rechnung =
            "<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\">" +
            "<DataSets><DataSet Name=\"Positionen\"><Fields><Field Name=\"Artikel\"><DataField>Artikel</DataField></Field>" +
            "<Field Name=\"Betrag\"><DataField>Betrag</DataField></Field></Fields></DataSet></DataSets>" +
            "<ReportParameters><ReportParameter Name=\"Kunde\"><DataType>String</DataType></ReportParameter></ReportParameters>" +
            "<ReportSections><ReportSection><Body><ReportItems>" +
            "<Textbox Name=\"Kunde\"><Paragraphs><Paragraph><TextRuns><TextRun><Value>=\"Kunde: \" &amp; Parameters!Kunde.Value</Value></TextRun></TextRuns></Paragraph></Paragraphs><Top>0cm</Top><Left>0cm</Left></Textbox>" +
            "<Tablix Name=\"Tabelle\"><TablixBody><TablixColumns><TablixColumn><Width>6cm</Width></TablixColumn><TablixColumn><Width>3cm</Width></TablixColumn></TablixColumns><TablixRows>" +
            "<TablixRow><Height>0.6cm</Height><TablixCells><TablixCell><CellContents><Textbox Name=\"A\"><Paragraphs><Paragraph><TextRuns><TextRun><Value>=Fields!Artikel.Value</Value></TextRun></TextRuns></Paragraph></Paragraphs></Textbox></CellContents></TablixCell>" +
            "<TablixCell><CellContents><Textbox Name=\"B\"><Paragraphs><Paragraph><TextRuns><TextRun><Value>=Fields!Betrag.Value</Value></TextRun></TextRuns></Paragraph></Paragraphs></Textbox></CellContents></TablixCell></TablixCells></TablixRow>" +
            "</TablixRows></TablixBody><DataSetName>Positionen</DataSetName><Top>1cm</Top><Left>0cm</Left><Height>0.6cm</Height></Tablix>" +
            "<Textbox Name=\"Summe\"><Paragraphs><Paragraph><TextRuns><TextRun><Value>=\"Summe: \" &amp; Sum(Fields!Betrag.Value, \"Positionen\")</Value></TextRun></TextRuns></Paragraph></Paragraphs><Top>2cm</Top><Left>6cm</Left></Textbox>" +
            "</ReportItems></Body><Page><PageHeight>29.7cm</PageHeight><PageWidth>21cm</PageWidth></Page></ReportSection></ReportSections></Report>";

        /// <summary>Collects the texts a page's records draw.</summary>
        private sealed class TextTarget : Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter.ITarget
        {
            /// <summary>
            /// Filled in the order the string Draw is called, so a check on this list also checks
            /// the drawing order.
            /// </summary>
            public readonly System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();

            /// <summary>
            /// This member and every other member except the string Draw are empty, so shapes,
            /// lines, images and page start and end are ignored.
            /// </summary>
            public void Record(System.Drawing.Imaging.EmfPlusRecordType record_type, int flags, int data_size, IntPtr data) { }

            public void Draw(System.Collections.Generic.IEnumerable<System.Drawing.RectangleF> rects, System.Drawing.Pen pen, System.Drawing.Brush brush) { }

            public void Draw(System.Collections.Generic.IEnumerable<System.Drawing.PointF> lines, System.Drawing.Pen pen, System.Drawing.Brush brush) { }

            public void Draw(string s, System.Drawing.Font font, System.Drawing.RectangleF rc, System.Drawing.Color textColor, System.Drawing.StringFormat format)
            {
                this.Texts.Add(s);
            }

            public void Draw(System.Drawing.Image image, System.Collections.Generic.IEnumerable<System.Drawing.PointF> pnts) { }

            public void Start(System.Drawing.SizeF deviceSizePixel, System.Drawing.SizeF deviceSizeMM, System.Drawing.RectangleF rcBoundsPixel, System.Drawing.RectangleF rcBoundsmm) { }

            public void End() { }
        }

        [Fact]
        public void ReportWithItsRowsAndParameterIsRenderedAsPdfPagesAndWorkbook()
        {
            // Two rows whose amounts add up to 300 + 1250.5 = 1550.5, the value the Summe textbox
            // has to show.
            var rows = new System.Data.DataTable();
            rows.Columns.Add("Artikel", typeof(string));
            rows.Columns.Add("Betrag", typeof(decimal));
            rows.Rows.Add("Beratung", 300m);
            rows.Rows.Add("Jahresabschluss", 1250.5m);
            var navigable = new XmlDocument();
            navigable.LoadXml(Rechnung);
            // Both paths name existing empty files that the PDF render and the Excel export
            // overwrite; finally deletes both.
            string pdf = Path.GetTempFileName(), xls = Path.GetTempFileName();
            try
            {
                // As IrwDruck's print work item loads a report: its data sets and parameters, then the output.
                var report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Report.Create(navigable);
                // The key has to match the DataSet name in Rechnung; the DataView supplies the
                // rows.
                report.SetDataSources(new System.Collections.Generic.Dictionary<string, object> { { "Positionen", rows.DefaultView } });
                // The key matches the ReportParameter name, whose value the Kunde textbox shows.
                report.AddParameter(new System.Collections.Generic.Dictionary<string, object> { { "Kunde", "Muster GmbH" } });

                // RenderSync writes its output to Filename.
                report.Filename = pdf;
                report.RenderSync(Torderel.Irw.SystemComponents.IrwDruck.RDL.Report.ImageType.PDF);
                // The PDF is read with a single-byte code page, so each byte becomes one character
                // and the literal operands of the Tj text operators can be found as plain strings.
                string text = File.ReadAllText(pdf, Encoding.GetEncoding(28591));
                Assert.StartsWith("%PDF", text);
                Assert.Contains("(Kunde: Muster GmbH) Tj", text);
                Assert.Contains("(Jahresabschluss) Tj", text);
                // The expected text formats 1550.5 through string concatenation, which uses the
                // current culture.
                Assert.Contains("(Summe: " + 1550.5m + ") Tj", text);

                // The pages as the previews take them up: EMF records that draw the same texts.
                var target = new TextTarget();
                var converter = new Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter.EmfConverter { Target = target };
                // Render2Pict yields one stream per page; the EMF converter reads each one and
                // passes its text drawing to the target.
                foreach (var page in report.Render2Pict(Torderel.Irw.SystemComponents.IrwDruck.RDL.Report.ImageType.EMF))
                {
                    converter.Convert(new BinaryReader(page));
                }

                // Order matters: the customer line, then each row's article and amount, then the
                // sum. The amounts use current-culture formatting, as in the PDF check.
                Assert.Equal(new[] { "Kunde: Muster GmbH", "Beratung", 300m.ToString(), "Jahresabschluss", 1250.5m.ToString(), "Summe: " + 1550.5m }, target.Texts);

                // The Excel export runs on the same report object after both renders; its output
                // is checked for a SpreadsheetML string cell holding a row's article.
                new Torderel.Irw.SystemComponents.IrwDruck.Workflow.RDLDruck(report).Excel(xls);
                Assert.Contains("<ss:Data ss:Type=\"String\">Beratung</ss:Data>", File.ReadAllText(xls));
            }
            finally
            {
                File.Delete(pdf);
                File.Delete(xls);
            }
        }

        [Fact]
        public void TextRunIsMeasuredAndDrawnOnThePage()
        {
            // A white 600 x 100 bitmap, so dark pixels can only come from the drawn text.
            using (var page = new Bitmap(600, 100))
            using (Graphics graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                var renderer = new Renderer(graphics);
                var shortRun = new RendererRun { Text = "Sehr", SizeInPoint = 12 };
                var longRun = new RendererRun { Text = "Sehr geehrte Damen und Herren", SizeInPoint = 12 };
                // A baseline at y = 60 leaves 60 pixels above it for the ascent and 40 below,
                // inside the 100-pixel page.
                var baseline = new PointF(10, 60);
                var room = new SizeF(580, 40);
                // Measuring and drawing take place inside the renderer's Using scope.
                using (renderer.Using("IrwDruckTests"))
                {
                    // Both runs are measured so their sizes can be compared; only the long run is
                    // drawn.
                    shortRun.Prepare(renderer, baseline, room);
                    longRun.Prepare(renderer, baseline, room);
                    longRun.Draw(renderer, baseline, room);
                }

                // The run's size grows with its text; its font rises above the base line by the ascent.
                Assert.True(shortRun.Size.Width > 0);
                // The long text has 29 characters against 4, so more than four times the width is
                // a loose bound.
                Assert.True(longRun.Size.Width > 4 * shortRun.Size.Width);
                Assert.True(longRun.Ascent > 0 && longRun.Ascent < longRun.Height);

                // The text is inked inside the run's box above the base line, and nowhere beyond it.
                var box = Rectangle.Round(new RectangleF(baseline.X, baseline.Y - longRun.Ascent, longRun.Size.Width, longRun.Height));
                // Grows the box by two pixels on every side to allow for edge pixels of the
                // glyphs.
                box.Inflate(2, 2);
                int inside = 0, outside = 0;
                for (int x = 0; x < page.Width; x++)
                {
                    for (int y = 0; y < page.Height; y++)
                    {
                        // A pixel counts as ink when its brightness is below one half; on the
                        // cleared page only the text can produce such pixels.
                        if (page.GetPixel(x, y).GetBrightness() < 0.5f)
                        {
                            if (box.Contains(x, y)) inside++; else outside++;
                        }
                    }
                }
                // More than 50 inked pixels proves something was drawn; none outside proves that
                // the box built from Ascent and Height covers the glyphs.
                Assert.True(inside > 50);
                Assert.Equal(0, outside);
            }
        }

        [Fact]
        public void LoadOfSomethingElseThanAReportYieldsNullOrFails()
        {
            // A foreign root in the current format: no report, and no empty data set is added.
            Assert.Null(Load("<Liste xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" />"));

            // A foreign root in the 2008 format is refused by the upgrade.
            Assert.Throws<ArgumentException>(() => Load("<Liste xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition\" />"));
        }

        [Fact]
        public void AnImportedLayoutWithACommentBeforeItsReportKeepsTheReport()
        {
            // The template dialog's import (RdlFileWorkItem) stores a layout file's text without its declaration.
            Type type = typeof(Torderel.Irw.SystemComponents.IrwDruck.Workflow.RdlFileWorkItem);
            // GetUninitializedObject creates the work item without running its constructor, so no
            // dialog or services are needed; the test relies on RemoveXmlDeclaration needing no
            // state that construction would set.
            object dialog = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            var remove = type.GetMethod("RemoveXmlDeclaration", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            // The input is the declaration, CRLF, a comment, CRLF and then the report. The result
            // has to equal Rdl2008 exactly, so the declaration and the comment are removed
            // together with their line breaks, and the report is left whole.
            string stored = (string)remove.Invoke(dialog, new object[] { "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<!-- Vorlage Mahnung -->\r\n" + Rdl2008 });
            Assert.Equal(Rdl2008, stored);
        }

        [Fact]
        public void TheSimpleLayoutSelectionWithAShellViewGetsAWindowOfItsOwn()
        {
            // A root work item with a builder and the action, smart part and workspace services
            // that the selection work item is built against.
            var root = new Torderel.Framework.PresentationModel.UIWorkItem();
            root.InitializeRootWorkItem(new Torderel.Framework.ObjectBuilder.Builder());
            root.Services.Add<Torderel.Framework.ActionModel.IActionManager>(new Torderel.Framework.ActionModel.ActionManager());
            root.Services.Add<Torderel.Framework.PresentationModel.SmartParts.ISmartPartManager>(new Torderel.Framework.PresentationModel.SmartParts.SmartPartManager());
            root.Services.Add<Torderel.Framework.PresentationModel.Workspaces.IWorkspaceManager>(new Torderel.Framework.PresentationModel.Workspaces.WorkspaceManager());
            // Adds a locator entry keyed by the string type with a null id, holding the full name
            // of UserControl, for the work item's dependency resolution to find.
            root.Locator.Add(new Torderel.Framework.ObjectBuilder.DependencyResolutionLocatorKey(typeof(string), null), typeof(System.Windows.Forms.UserControl).FullName);

            // AddNew builds the selection work item as a child of the root.
            var selection = root.WorkItems.AddNew<Torderel.Irw.SystemComponents.IrwDruck.Workflow.RdlFileSimpleSelectionWorkItem>();
            // Exactly one of its workspaces has to be a shell workspace.
            Assert.Single(selection.Workspaces, w => w.Value is Torderel.Framework.PresentationModel.Workspaces.IShellWorkspace);
        }

        [Fact]
        public void PrintJobRunsEachPreprocessOfTheRdlOnceAndLeavesAnRdlWithoutOne()
        {
            var rdl = new XmlDocument();
            // The dr prefix binds the custom namespace; there are two Preprocess elements, each
            // naming one service.
            rdl.LoadXml("<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:dr=\"urn:irwdruck\">" +
                "<dr:Preprocessors><dr:Preprocess><dr:Service>Mahn.Texte</dr:Service></dr:Preprocess>" +
                "<dr:Preprocess><dr:Service>Mahn.Summen</dr:Service></dr:Preprocess></dr:Preprocessors><Body /></Report>");

            // The loop of the print work item: take the next unhandled call, mark its Preprocess handled.
            var doc = new Torderel.Irw.SystemComponents.IrwDruck.RDL.RDLDocument(rdl);
            XmlElement preprocessors = doc.SelectPreprocessors();
            var calls = new System.Collections.Generic.List<string>();
            XmlNode service;
            // Capping the loop at three calls ends it even if one call kept being returned; the
            // list would then show the repeat instead of the test hanging. With both calls
            // handled, the loop ends on null.
            while (calls.Count < 3 && (service = doc.GetUnHandledServiceCalls(preprocessors)) != null)
            {
                calls.Add(service.InnerText);
                // The marked node is the service's Preprocess ancestor, not the service element;
                // the document's namespace manager resolves the dr prefix in the XPath.
                doc.SetHandled(service.SelectSingleNode("ancestor::dr:Preprocess", doc.NamespaceManager));
            }
            Assert.Equal(new[] { "Mahn.Texte", "Mahn.Summen" }, calls);

            // Without a Preprocessors element the print job keeps the RDL as it is.
            var plain = new XmlDocument();
            plain.LoadXml(Rdl2008);
            // Rdl2008 has no dr:Preprocessors element, so nothing is selected.
            Assert.Null(new Torderel.Irw.SystemComponents.IrwDruck.RDL.RDLDocument(plain).SelectPreprocessors());
        }

        [Fact]
        public void HtmlTextIsAppendedAsOneRenderTreeToTheTextBoxContainer()
        {
            // TextBox.ParseTexteditBuffer parses into its vertical container this way.
            var container = new RendererVertical();
            // Textedit2Renderer appends what it parses to Base; the HTML is one div that holds two
            // headings.
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.TexteditBufferHtml.Create("<div><h1>Mahnung</h1><h2>Sehr geehrte Damen und Herren</h2></div>").Parse(new Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.Textedit2Renderer { Base = container });

            // A single root object, for the div.
            RendererObject root = Assert.Single(container);
            // The root's Parent is set to the container it was appended to.
            Assert.Same(container, root.Parent);
            // The root is itself a vertical container, and its two children are the two headings.
            Assert.Equal(2, Assert.IsType<RendererVertical>(root).Count);
        }

        [Fact]
        public void AVariableWhoseDisplayTextHoldsAnAmpersandStaysOneVariableInTheBlockText()
        {
            // The block editor (IrwDruckBausteinView) loads a block's text this way.
            var variable = new Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.TexteditBox.Variablen4TextboxInt { DisplayText = "Straße & Hausnummer", Name = "[Anschrift]" };
            // The bracketed name [Anschrift] in the text matches the variable's Name and is turned
            // into the variable's HTML form.
            string html = Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.TexteditBox.Variablen2HTML("Sehr geehrte [Anschrift]", new[] { variable });

            var buffer = Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.TexteditBufferHtmlTagSoup.Create(html);
            // Reading from 0 to int.MaxValue takes the whole text. The variable shows as its
            // display text in braces, and a single brace pair proves it stayed one variable.
            Assert.Equal("Sehr geehrte {Straße & Hausnummer}", new string(buffer.GetPureTextFromWithAlternativeText(0, int.MaxValue).ToArray()));
        }

        [Fact]
        public void SettingTheNegativeColourKeepsTheTextBoxsPlainColourAsThePositiveOne()
        {
            // The designer's property grid (ReportMakroNegValPropertyDescriptor) on a text box coloured blue.
            Report report = Load(Rdl2008.Replace("</Value></TextRun>", "</Value><Style><Color>Blue</Color></Style></TextRun>"));
            var textbox = (Textbox)report.Body.ReportItems.Single();
            // The descriptor type is non-public, so it is created by reflection with the arguments
            // its constructor takes: true and an empty attribute array.
            var negative = (System.ComponentModel.PropertyDescriptor)Activator.CreateInstance(
                typeof(Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.PGRDLColorConverter).Assembly
                    .GetType("Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.ReportMakroNegValPropertyDescriptor"),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { true, new Attribute[0] }, null);

            negative.SetValue(textbox, "Red");

            // The run's Color becomes an expression that calls Code.NegValColor on the item's
            // value, with Red as the negative colour and the former Blue as the positive one.
            Assert.Equal("=Code.NegValColor(ME.Value,\"Red\",\"Blue\")", textbox.Descendants<TextRun>().Single().Style.GetProperty("Color"));
        }

        [Fact]
        public void BorderWidthsShownAsOneTextAndSetBackStayOnTheirBorders()
        {
            // The designer's property grid shows the widths of a text box's borders as one text (Rahmenbreite) and
            // sets them from it; the general border has none, the left and right ones have theirs.
            Report report = Load(Rdl2008.Replace("<Top>", "<Style><LeftBorder><Width>1pt</Width></LeftBorder><RightBorder><Width>2pt</Width></RightBorder></Style><Top>"));
            var textbox = (Textbox)report.Body.ReportItems.Single();
            // The group's value is a clone of its template for the text box's style, as its descriptor makes it.
            Type descriptorType = typeof(Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.ReportTypeDescriptor);
            // The descriptor's static template for the Rahmenbreite group, read from a private
            // field.
            object template = descriptorType.GetField("g_ReportRahmenbreiteProp", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            Style style = textbox.GetProperty<Style>("Style");
            // The group value: a new descriptor built from that template and the text box's Style.
            object value = Activator.CreateInstance(descriptorType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { template, style }, null);
            var converter = ((System.ComponentModel.ICustomTypeDescriptor)value).GetConverter();

            string text = converter.ConvertToString(value);
            // Round trip: the text that was shown is set back unchanged through ConvertFrom, with
            // a context whose instance is the group value.
            converter.ConvertFrom(new Torderel.Framework.Dataelements.DataelementValueTypeDescriptorContext(null, value, null), null, text);

            // The round trip creates no general Border width, and the left and right borders keep
            // 1pt and 2pt.
            Assert.Null(style.GetProperties(new[] { "Border", "Width" }));
            Assert.Equal("1pt", ((ReportBase)style.GetProperties(new[] { "LeftBorder", "Width" })).XEle.Value);
            Assert.Equal("2pt", ((ReportBase)style.GetProperties(new[] { "RightBorder", "Width" })).XEle.Value);
        }

        [Fact]
        public void TheFontFromATextBoxsContextMenuIsSetOnTheWholeText()
        {
            // The designer's context menu of a text box (ReportItemAdornerContextMenuText), item Schriftart..., on a
            // text of two runs, the first in 10pt Arial; the font dialog is confirmed as it opens.
            Report report = Load(Rdl2008.Replace("</Value></TextRun>",
                "</Value><Style><FontFamily>Arial</FontFamily><FontSize>10pt</FontSize></Style></TextRun><TextRun><Value> und Kollegen</Value></TextRun>"));
            var textbox = (Textbox)report.Body.ReportItems.Single();
            // The design view is disposed only after the assertion inside the block.
            using (var view = new Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.DesignView { Report = report })
            {
                Type menuType = view.GetType().Assembly.GetType("Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ReportItemAdornerContextMenuText");
                // The context menu type is non-public; it is created for this view and this
                // textbox.
                object menu = Activator.CreateInstance(menuType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { view, textbox }, null);
                // Clicks the accept button of every open modal form, which confirms the font
                // dialog as soon as it shows; a form without an accept button is skipped.
                EventHandler confirm = (s, e) =>
                {
                    foreach (System.Windows.Forms.Form dialog in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList())
                    {
                        dialog.AcceptButton?.PerformClick();
                    }
                };
                // Idle fires on the modal dialog's message loop, so the handler runs while
                // cm_ItemClicked is still waiting on the dialog.
                System.Windows.Forms.Application.Idle += confirm;
                try
                {
                    // Calls the click handler with a menu item whose text is Schriftart..., which
                    // selects the font entry.
                    menuType.GetMethod("cm_ItemClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(menu, new object[] { null, new System.Windows.Forms.ToolStripItemClickedEventArgs(new System.Windows.Forms.ToolStripMenuItem("Schriftart...")) });
                }
                finally
                {
                    // Removed in finally so that the handler does not outlive the test.
                    System.Windows.Forms.Application.Idle -= confirm;
                }

                // Both runs now carry 10pt, the second as well, even though it had no style
                // before.
                Assert.All(textbox.Descendants<TextRun>(), run => Assert.Equal("10pt", run.Style.GetProperty("FontSize")));
            }
        }

        [Fact]
        public void TheTextEditorKeepsTheTextboxWhenItIsParsedAndJoinsTwoParagraphsWhenTheParagraphEndIsDeleted()
        {
            // The designer's text editor parses an RDL textbox on every repaint; the textbox stays as it is.
            var report = Load(Rdl2008);
            var textbox = report.Descendants<Textbox>().First();
            TextRun run = textbox.Descendants<TextRun>().First();
            // Two trailing line breaks are the content whose survival is checked.
            run.Text = "Sehr geehrte Damen und Herren\n\n";
            var buffer = Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.TexteditBufferRDL.Create(textbox);
            buffer.Parse(new Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.Textedit2Renderer { Base = new RendererVertical() });
            // Parsed twice into fresh containers, as on two repaints; the run's text has to be the
            // same after both.
            buffer.Parse(new Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.Textedit2Renderer { Base = new RendererVertical() });
            Assert.Equal("Sehr geehrte Damen und Herren\n\n", run.Text);

            // The block editor: deleting the end of the first paragraph joins it with the next one.
            var html = Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.TexteditBufferHtmlTagSoup.Create("<p>Sehr</p><p>geehrte</p>");
            // In "<p>Sehr</p><p>geehrte</p>", offset 4 is just after Sehr, at the end of the first
            // paragraph.
            int length = html.GetTextLength();
            // Deleting one character at that offset removes the paragraph end.
            html.Delete(4, 1);
            // The length drops by exactly that one character.
            Assert.Equal(length - 1, html.GetTextLength());
            // The two words now run together, with nothing between them.
            Assert.StartsWith("Sehrgeehrte", new string(html.GetPureText().ToArray()));
        }

        [Fact]
        public void TwoTextboxesAddedToAReportGetDifferentNames()
        {
            // The designer's tool panel creates each new item this way and adds it to the report.
            var report = Load(Rdl2008);
            // Creates an item for the tool Textfeld; the first item is added to the body before
            // the second is created, so naming the second can take the first into account.
            ReportItem first = ReportCreator.CreateElement(report, "Textfeld");
            report.Body.ReportItems.Add(first);
            ReportItem second = ReportCreator.CreateElement(report, "Textfeld");
            Assert.NotEqual(first.Name, second.Name);
        }

        [Fact]
        public void APageHeaderWithoutItemsAllowsAFunction()
        {
            // The page header has only a height and no ReportItems.
            Report report = Load(Rdl2008.Replace("<Page>", "<Page><PageHeader><Height>1cm</Height></PageHeader>"));
            // Asks whether the header permits Delete, one of the functions the model can disallow.
            Assert.True(report.Page.PageHeader.IsFunctionAllowed(ReportBase.CustomPropertieNotAllowedFunctions.Delete));
        }

        [Fact]
        public void AParagraphNarrowerThanOneCharacterIsLaidOutOneCharacterALine()
        {
            using (var page = new Bitmap(100, 100))
            using (Graphics graphics = Graphics.FromImage(page))
            {
                var renderer = new Renderer(graphics);
                var paragraph = new RendererParagraph();
                paragraph.Add(new RendererRun { Text = "Mahnung", SizeInPoint = 12 });
                // The layout runs on a worker task, so a layout that never ends is caught by the
                // 20-second wait instead of blocking the test run.
                var layout = System.Threading.Tasks.Task.Run(() =>
                {
                    using (renderer.Using("IrwDruckTests"))
                    {
                        // A width of 0.5 is narrower than any character of Mahnung.
                        paragraph.Prepare(renderer, new PointF(0, 0), new SizeF(0.5f, 100));
                    }
                });
                Assert.True(layout.Wait(TimeSpan.FromSeconds(20)), "the layout of the paragraph does not end");
                // A positive height shows that lines were laid out despite the narrow width.
                Assert.True(paragraph.Size.Height > 0);
            }
        }

        [Fact]
        public void TheSecondCellOfAVerticalMergeFindsTheCellThatStartsIt()
        {
            // The converter's table helpers (AsposeExtension) on a column of two cells merged vertically, laid out at one offset.
            Type extension = typeof(DocConverter).Assembly.GetType("Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.AsposeExtension");
            // The entity type is internal, so the map from nodes to entities is built by
            // reflection as a Dictionary of those two types.
            Type entity = typeof(DocConverter).Assembly.GetType("Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.TorderelEntity");
            var layout = (System.Collections.IDictionary)Activator.CreateInstance(typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(typeof(Aspose.Words.Node), entity));
            var doc = new Aspose.Words.Document();
            var table = new Aspose.Words.Tables.Table(doc);
            // Each merge state produces one row with one cell: First starts the vertical merge and
            // Previous continues it.
            Aspose.Words.Tables.Cell[] cells = new[] { Aspose.Words.Tables.CellMerge.First, Aspose.Words.Tables.CellMerge.Previous }.Select(merge =>
            {
                var row = new Aspose.Words.Tables.Row(doc);
                var cell = new Aspose.Words.Tables.Cell(doc);
                cell.CellFormat.VerticalMerge = merge;
                row.AppendChild(cell);
                table.AppendChild(row);
                // Every row and cell gets an entity created with its non-public default
                // constructor, and that entity is the layout the helpers read.
                layout[row] = Activator.CreateInstance(entity, true);
                layout[cell] = Activator.CreateInstance(entity, true);
                return cell;
            }).ToArray();

            // CellOver, given the continuing cell, returns the very cell that starts the merge.
            Assert.Same(cells[0], extension.GetMethod("CellOver").Invoke(null, new object[] { cells[1], layout }));
        }

        [Fact]
        public void AColourHeldAsAnExpressionKeepsItWhenShownAndSerialized()
        {
            // The designer shows an RDL colour through its type converter and serializes it through the InstanceDescriptor.
            var color = new RDLColor("=Fields!Farbe.Value");
            System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(color);

            // The expression is shown as it is, not read as a colour name.
            Assert.Equal("=Fields!Farbe.Value", converter.ConvertToString(color));
            var descriptor = (System.ComponentModel.Design.Serialization.InstanceDescriptor)converter.ConvertTo(color, typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor));
            // Invoking the descriptor builds a colour equal to the original, so serialization
            // keeps the expression.
            Assert.Equal(color, descriptor.Invoke());
        }

        [Fact]
        public void ATableRowSetLowerThanItsContentShrinks()
        {
            // The table is built from the definition's only data set, the empty one.
            Tablix table = TablixCreator.CreateTable(Load(Rdl2008).DataSets.Single());
            // The table is prepared before any height is set, and the heights are read from the
            // prepared table.
            table.Prepare(true);

            // Row index 1, the detail row, is set to a height of 3.
            table.SetRowHeight(1, 3);

            // Rounded to two places, the header row keeps 6 and the detail row shrinks to 3, below
            // its content.
            Assert.Equal(new[] { 6f, 3f }, table.GetRowHeights().Select(h => (float)Math.Round(h, 2)));
        }

        [Fact]
        public void ATextBlocksLanguageIsNotSetEmpty()
        {
            // The block (RdlBaustein) as its service reads it: the language its master data is shown in.
            Type type = typeof(Torderel.Irw.SystemComponents.IrwDruck.Interface.RdlBaustein);
            // Created without running a constructor; mbIsValid is set to true by reflection before
            // the setter is used.
            var baustein = (Torderel.Irw.SystemComponents.IrwDruck.Interface.RdlBaustein)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            type.GetField("mbIsValid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(baustein, true);
            baustein.AutoSprachId = "de-DE";

            // An empty language is refused with an ArgumentException or a subclass of it, and the
            // earlier value stays in place.
            Assert.ThrowsAny<ArgumentException>(() => baustein.AutoSprachId = "");
            Assert.Equal("de-DE", baustein.AutoSprachId);
        }

        [Fact]
        public void PrintHostExportsTheInvoiceAsPdfThroughThePrintHelperAndIrwDrucksPrintWorkItem()
        {
            // From examples/PrintHost's start: the report Druck/Rechnung, whose RDL engine (IrwDruckWorkItem)
            // the reports' print helper runs with the rows of the file and the customer (the file's name).
            using (var host = new PrintHostRun())
            {
                // Write returns the path of the semicolon-separated file: a header line and then
                // two rows.
                string data = host.Write("Muster.csv", "Artikel;Menge;Betrag", "Beratung;2;300.00", "Jahresabschluss;1;1250.50");
                string folder = Path.Combine(host.Directory, "Ausgabe");

                // Runs the host with the verb report, the report name, the data file, the export
                // action and the output folder; the result pairs an exit code with text.
                Tuple<int, string> run = host.Run("report", "Druck/Rechnung", data, "Export_PDF", folder);

                // Item2 serves as the failure message, so a non-zero exit shows the host's output.
                Assert.True(run.Item1 == 0, run.Item2);
                string pdf = File.ReadAllText(Path.Combine(folder, "Druck_Rechnung_0_0_0.pdf"), Encoding.GetEncoding(28591));
                Assert.StartsWith("%PDF", pdf);
                // Here the expected amounts keep the two decimals from the file: 300.00 + 1250.50
                // = 1550.50.
                foreach (string text in new[] { "Kunde: Muster", "Beratung", "300.00", "Jahresabschluss", "1250.50", "Summe: 1550.50" })
                {
                    Assert.Contains("(" + text + ") Tj", pdf);
                }
            }
        }
    }
}
