using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Workflow;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// More parts of the reports that the print example (examples/PrintHost) reaches by the report definitions it ships,
    /// each run through the example as its user runs it, and the text export's template export, which it ships none for.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintReportComponentsTests
    {
        /// <summary>
        /// report Druck/Export with Export_XLS runs the reports' text export (TextExportWorkItem) that the report's
        /// engine names: the caption and the columns of its OutputDefintions, with the rows of the file.
        /// </summary>
        [Fact]
        public void TextExportWritesTheColumnsTheReportNames()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50", "Muttern;20;8.00");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Export", data, "Export_XLS", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                string sheet = File.ReadAllText(Path.Combine(folder, "Export.xls"));
                Assert.Contains(">Buchungen<", sheet);
                Assert.Contains(" Betrag <", sheet);
                Assert.Contains(">Muttern<", sheet);
                Assert.DoesNotContain(" Menge <", sheet);
            }
        }

        /// <summary>
        /// The text export's template export (ExcelVorlage) of a data object set in the state hands the set's list to the
        /// template.
        /// </summary>
        [Fact]
        public void TemplateExportTakesTheListOfADataObjectSet()
        {
            var root = new WorkItem();
            var exporter = new TemplateExporter();
            root.Services.Add<IExtendedGridExportService>(exporter);
            root.Services.Add<IGridHelper>(exporter);
            root.Services.Add<ISpecificEnvironmentService>(new HostEnvironment(new Torderel.ConfigDB.ConfigDBManager()));
            root.Services.AddNew<ActionManager, IActionManager>();
            var report = new XmlDocument();
            report.LoadXml("<Report Name=\"Bwa\"><Engines><Engine JobType=\"PassTo_ExcelVorlage,\"><Layout><Export><Schema Name=\"Bwa.xlt\" /></Export></Layout></Engine></Engines></Report>");
            var job = new JobDefinition { Job = JobTypes.ExcelVorlage, Node = report.DocumentElement, Variablen = new BaseVariablen(null) };
            var set = new DataObjectSet(null);
            set.DataObjectLists.Add(new DataObjectList("Bwa", null, true));
            var export = root.WorkItems.AddNew<TextExportWorkItem>();
            export.JobDefinition = job;
            export.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = job;
            export.State["BwaBrowse"] = set;
            export.State["BwaExportTitle"] = "BWA";

            export.Run();

            Assert.Same(set.DataObjectLists[0], exporter.Exported);
        }

        private sealed class TemplateExporter : IExtendedGridExportService, IExtendedGridExporter, IGridHelper
        {
            public IEnumerable Exported { get; private set; }
            public Action Finished { get; set; }
            public IExtendedGridExporter CreateExporter() { return this; }
            public void Export(IEnumerable businessObjects, string vorlagefile, string fileName, bool silentExport, decimal StartPosData, string ContextHeader) { Exported = businessObjects; }
            public string GetClipboardCaptionKrwPro(IContext context, ISpecificEnvironmentService envService, string auswertungsTitle) { return auswertungsTitle; }
            public void Export(ExtendedGrid extendedGrid, string fileName, bool silentExport) { throw new NotSupportedException(); }
            public void Export(IEnumerable businessObjects, string fileName, bool silentExport) { throw new NotSupportedException(); }
            public void Export(IEnumerable<SheetInfo> sheetInfos, string vorlagefile, string fileName, bool silentExport, decimal StartPosData, string ContextHeader) { throw new NotSupportedException(); }
            public void Export(IEnumerable<SheetInfo> sheetInfos, string fileName, bool silentExport) { throw new NotSupportedException(); }
            public bool CanExport() { return true; }
            public XmlDocument GetDescriptionFromGrid(string caption, ExtendedGrid extendedGrid) { throw new NotSupportedException(); }
            public XmlDocument GetDescriptionFromBusinessObjects(string caption, IEnumerable businessObjects, IEnumerable<System.ComponentModel.PropertyDescriptor> propertyDescriptors) { throw new NotSupportedException(); }
            public string GetDefaultFileExtension() { return ".xls"; }
            public void PrintList(ExtendedGrid grid, IContext context, string title) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// report Druck/Offen runs its data component (CalcWorkItem), which calls the host's bookings service named
        /// by its binding: only the bookings of 10.00 and more reach the text export.
        /// </summary>
        [Fact]
        public void CalcComponentHandsItsResultToTheEngine()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50", "Muttern;20;8.00");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Offen", data, "Export_XLS", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                string sheet = File.ReadAllText(Path.Combine(folder, "Offen.xls"));
                Assert.Contains(">Schrauben<", sheet);
                Assert.DoesNotContain(">Muttern<", sheet);
            }
        }

        /// <summary>
        /// report Druck/Lieferschein runs IrwDruck's RDL generation (IrwDruckGenerateRdlService), which the
        /// preprocess of its RDL names, before the PDF export of the report.
        /// </summary>
        [Fact]
        public void RdlPreprocessRunsBeforeTheExport()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Lieferschein", data, "Export_PDF", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(folder, "Druck_Lieferschein_0_0_0.pdf")));
            }
        }

        /// <summary>
        /// report Druck/Protokoll, a package, runs its data component (CalcXmlWorkItem): the settings of its
        /// single-select descriptions reach the text export, the one suppressed from the protocol does not.
        /// </summary>
        [Fact]
        public void CalcXmlComponentListsTheSelection()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Protokoll", data, "Export_XLS", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                string sheet = File.ReadAllText(Path.Combine(folder, "Protokoll.xls"));
                Assert.Contains(">1000-1999<", sheet);
                Assert.DoesNotContain(">Intern<", sheet);
            }
        }
    }
}
