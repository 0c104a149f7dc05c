using System.IO;
using System.Xml;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Job 21 (reports): the print manager's output settings as the print manager persists them
    /// (its own PrintManagerSettings element around the settings' values) and as the decorating
    /// managers save and restore them, and the e-mail address rule the e-mail output checks.
    /// </summary>
    public class ReportsTests
    {
        private static string Write(PrintManagerSettings settings)
        {
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("PrintManagerSettings");
                settings.WriteXml(writer);
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        private static PrintManagerSettings Read(string xml)
        {
            PrintManagerSettings settings = new PrintManagerSettings();
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();
                reader.ReadStartElement("PrintManagerSettings");
                settings.ReadXml(reader);
                reader.ReadEndElement();
            }
            return settings;
        }

        [Fact]
        public void PrintManagerSettingsSurviveThePrintManagersXmlAndTheSaveRestoreOfTheDecorators()
        {
            PrintManagerSettings settings = new PrintManagerSettings
            {
                AnzahlDruck = 3,
                DruckAuftraegeZusammmenhalten = true,
                PDFExportGesamtDoku = (int)PDFExportGesamtDokuType.Val2_GesamtDokument,
                PdfParamSetID = 7,
                BuildLogicExportFilename = true,
                ZoomLevelSeitenansicht = 1,
                GeneralPrinterName = "Fax",
                ExportPaketStringarray = new[] { "/tmp/export", "", "Tag", "", "concat(@Name)" },
            };

            PrintManagerSettings read = Read(Write(settings));
            Assert.Equal(3, read.AnzahlDruck);
            Assert.True(read.DruckAuftraegeZusammmenhalten);
            Assert.Equal(2, read.PDFExportGesamtDoku);
            Assert.Equal(7, read.PdfParamSetID);
            Assert.Equal("Fax", read.GeneralPrinterName);
            Assert.Equal(settings.ExportPaketStringarray, read.ExportPaketStringarray);
            // What was not set stays unset, so the export falls back to the item naming.
            Assert.Null(read.ExportItemStringarray);
            Assert.Null(Read(Write(new PrintManagerSettings())).GeneralPrinterName);

            // A decorator saves a copy, changes the settings for its run and restores them.
            PrintManagerSettings saved = settings.Clone() as PrintManagerSettings;
            settings.PDFExportGesamtDoku = 0;
            settings.GeneralPrinterName = "Other";
            settings.CopyFrom(saved);
            Assert.Equal(2, settings.PDFExportGesamtDoku);
            Assert.Equal("Fax", settings.GeneralPrinterName);
            settings.CopyFrom(null);
            Assert.Equal(3, settings.AnzahlDruck);
        }

        [Theory]
        [InlineData("max@example.de", true)]
        [InlineData("max@example.de; eva.m@firma.com", true)]
        [InlineData("max@example", false)]
        [InlineData("max example.de", false)]
        [InlineData("", false)]
        public void EmailAddressListRule(string addresses, bool valid)
        {
            Assert.Equal(valid, Helper.CheckEmailSyntax(addresses));
        }

        [Fact]
        public void SingleEmailAddressRuleRejectsAList()
        {
            Assert.True(Helper.CheckEmailSyntax1Adresse("max@example.de"));
            Assert.False(Helper.CheckEmailSyntax1Adresse("max@example.de;eva@firma.com"));
        }
    }
}
