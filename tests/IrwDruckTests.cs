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
    /// IrwDruck (025-027): a report definition (RDL) is loaded into the model, upgraded from the 2008 format,
    /// given the empty data set, laid out on its page and extended by a table built from a data set; a text block
    /// is turned into an RDL definition through the Aspose.Words stand-in; a load of something that is not a report
    /// yields null or fails.
    /// </summary>
    public class IrwDruckTests
    {
        private const string Rdl2008 =
            "<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition\">" +
            "<Body><ReportItems><Textbox Name=\"Anrede\"><Paragraphs><Paragraph><TextRuns><TextRun><Value>Sehr geehrte Damen und Herren</Value></TextRun></TextRuns></Paragraph></Paragraphs>" +
            "<Top>1cm</Top><Left>2cm</Left><Height>1cm</Height><Width>5cm</Width></Textbox></ReportItems><Height>5cm</Height></Body>" +
            "<Width>17cm</Width>" +
            "<Page><PageHeight>297mm</PageHeight><PageWidth>210mm</PageWidth><LeftMargin>20mm</LeftMargin><RightMargin>20mm</RightMargin>" +
            "<TopMargin>10mm</TopMargin><BottomMargin>10mm</BottomMargin></Page></Report>";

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
            Report report = Load(Rdl2008);

            // The 2008 definition is moved into one report section of the 2010 format.
            Assert.Equal(ReportBase.nsRDL2010, report.XEle.Name.Namespace);
            Assert.Single(report.ReportSections);
            Assert.Equal("Anrede", report.Body.ReportItems.Single().Name);

            // The printable area is the page less its margins, in millimetres.
            Assert.Equal(new RectangleF(20, 10, 170, 277), report.Page.GetRect());

            // Every loaded definition gets the empty data set and data source, once only.
            DataSet empty = report.DataSets.Single();
            Assert.Equal("EmptyDataSet", empty.Name);
            Assert.Equal("EmptyDataSource", report.DataSources.Single().Name);
            ReportCreator.AddEmptyDS(report);
            Assert.Single(report.DataSets);

            // A table from the data set: a header and a detail row, one column per field.
            Tablix table = TablixCreator.CreateTable(empty);
            Assert.Equal("EmptyDataSet", table.DataSetName);
            Assert.Equal(empty.Fields.Count, table.TablixBody.TablixColumns.Count);
            Assert.Equal(2, table.TablixBody.TablixRows.Count);
            string cells = table.XEle.ToString();
            Assert.Contains("=Fields!Report.Value", cells);
        }

        [Fact]
        public void TextBlockBecomesAnRdlDefinitionThroughTheDocumentLibrary()
        {
            // ConverterBase.StringToRdl takes this path, after applying the vendor licence (not in the first commit).
            string rdl = new WordConverter("Sehr geehrte Damen und Herren").ConvertToRdl();

            Report report = (Report)XElement.Parse(rdl);
            Assert.NotNull(report);
            Assert.Contains("Sehr geehrte Damen und Herren", report.Body.XEle.ToString());
        }

        [Fact]
        public void TextRunIsMeasuredAndDrawnOnThePage()
        {
            using (var page = new Bitmap(600, 100))
            using (Graphics graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                var renderer = new Renderer(graphics);
                var shortRun = new RendererRun { Text = "Sehr", SizeInPoint = 12 };
                var longRun = new RendererRun { Text = "Sehr geehrte Damen und Herren", SizeInPoint = 12 };
                var baseline = new PointF(10, 60);
                var room = new SizeF(580, 40);
                using (renderer.Using("IrwDruckTests"))
                {
                    shortRun.Prepare(renderer, baseline, room);
                    longRun.Prepare(renderer, baseline, room);
                    longRun.Draw(renderer, baseline, room);
                }

                // The run's size grows with its text; its font rises above the base line by the ascent.
                Assert.True(shortRun.Size.Width > 0);
                Assert.True(longRun.Size.Width > 4 * shortRun.Size.Width);
                Assert.True(longRun.Ascent > 0 && longRun.Ascent < longRun.Height);

                // The text is inked inside the run's box above the base line, and nowhere beyond it.
                var box = Rectangle.Round(new RectangleF(baseline.X, baseline.Y - longRun.Ascent, longRun.Size.Width, longRun.Height));
                box.Inflate(2, 2);
                int inside = 0, outside = 0;
                for (int x = 0; x < page.Width; x++)
                {
                    for (int y = 0; y < page.Height; y++)
                    {
                        if (page.GetPixel(x, y).GetBrightness() < 0.5f)
                        {
                            if (box.Contains(x, y)) inside++; else outside++;
                        }
                    }
                }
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
        public void PrintJobRunsEachPreprocessOfTheRdlOnceAndLeavesAnRdlWithoutOne()
        {
            var rdl = new XmlDocument();
            rdl.LoadXml("<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:dr=\"urn:irwdruck\">" +
                "<dr:Preprocessors><dr:Preprocess><dr:Service>Mahn.Texte</dr:Service></dr:Preprocess>" +
                "<dr:Preprocess><dr:Service>Mahn.Summen</dr:Service></dr:Preprocess></dr:Preprocessors><Body /></Report>");

            // The loop of the print work item: take the next unhandled call, mark its Preprocess handled.
            var doc = new Torderel.Irw.SystemComponents.IrwDruck.RDL.RDLDocument(rdl);
            XmlElement preprocessors = doc.SelectPreprocessors();
            var calls = new System.Collections.Generic.List<string>();
            XmlNode service;
            while (calls.Count < 3 && (service = doc.GetUnHandledServiceCalls(preprocessors)) != null)
            {
                calls.Add(service.InnerText);
                doc.SetHandled(service.SelectSingleNode("ancestor::dr:Preprocess", doc.NamespaceManager));
            }
            Assert.Equal(new[] { "Mahn.Texte", "Mahn.Summen" }, calls);

            // Without a Preprocessors element the print job keeps the RDL as it is.
            var plain = new XmlDocument();
            plain.LoadXml(Rdl2008);
            Assert.Null(new Torderel.Irw.SystemComponents.IrwDruck.RDL.RDLDocument(plain).SelectPreprocessors());
        }

        [Fact]
        public void HtmlTextIsAppendedAsOneRenderTreeToTheTextBoxContainer()
        {
            // TextBox.ParseTexteditBuffer parses into its vertical container this way.
            var container = new RendererVertical();
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.TexteditBufferHtml.Create("<div><h1>Mahnung</h1><h2>Sehr geehrte Damen und Herren</h2></div>").Parse(new Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.Textedit2Renderer { Base = container });

            RendererObject root = Assert.Single(container);
            Assert.Same(container, root.Parent);
            Assert.Equal(2, Assert.IsType<RendererVertical>(root).Count);
        }
    }
}
