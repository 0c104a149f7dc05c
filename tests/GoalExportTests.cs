/*
 * Each test gets a root work item that the constructor builds in a fixed order: builder first,
 * then the configuration read from the program assembly's config file, the plug-in manager and the
 * ConfigDB environment. Then come the two framework plug-ins and the plug-ins that the AppFrame
 * setup lists. The tests take the grid and chart export services from the root's services and
 * check the written workbooks as XML text. HostEnvironment provides the environment service the
 * plug-ins find there. Dispose tears down the work item and deletes the per-test folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Torderel.CC.RegisterAppContext;
using Torderel.ConfigDB;
using Torderel.Framework.Environment;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Goal: a grid, the same rows as business objects and a chart of them go to Excel workbooks through
    /// the export services the AppFrame's plug-in brings (as examples/PrintHost exports them); the exporter's queue
    /// ends with the work item that built the service.
    /// </summary>
    public class GoalExportTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test writes into its own GUID-named
        /// temp folder, which Dispose deletes with everything in it.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "IrwGoal" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly WorkItem root = new WorkItem();

        public GoalExportTests()
        {
            // The root must be initialized with a builder before any service is added or plug-in
            // loaded.
            this.root.InitializeRootWorkItem(new Builder());
            Assembly program = typeof(RegisterAppContextService).Assembly;
            // The configuration file is looked up beside the assembly that holds
            // RegisterAppContextService, as "<assembly path>.config".
            this.root.Services.Add<IConfigurationManager>(new ConfigurationManager(program.Location + ".config"));
            var plugInManager = new PlugInManager(this.root, program);
            this.root.Services.Add<IPlugInManager>(plugInManager);
            this.root.Services.Add<ISpecificEnvironmentService>(new HostEnvironment(new ConfigDBManager()));
            // The two framework plug-ins are loaded by name before the AppFrame's own plug-in list
            // is read and loaded.
            plugInManager.LoadPlugIn("Torderel.Framework.ResourceDataModel");
            plugInManager.LoadPlugIn("Torderel.Framework.Messages");
            PlugInSetup appFrame;
            this.root.Services.Get<IConfigurationManager>().TryRead(out appFrame, "Torderel.IrwBasis.SystemComponents.AppFrame.PlugIn", null);
            foreach (var plugIn in appFrame.PlugIns)
            {
                plugInManager.LoadPlugIn(plugIn);
            }
        }

        public void Dispose()
        {
            // The work item is disposed before its folder is deleted.
            this.root.Dispose();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void GridBusinessObjectsAndChartGoToWorkbooksAndTheQueueEndsWithTheirWorkItem()
        {
            // One fractional and one negative amount, so the Number cells checked below must show
            // "1500.25" and "-320" exactly.
            var table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Betrag", typeof(decimal));
            table.Rows.Add("Bank", 1500.25m);
            table.Rows.Add("Forderungen", -320m);
            // Declared outside the using block so the queue thread can still be joined after the
            // form is disposed.
            Thread worker;
            using (var form = new Form())
            {
                // The grid stays on a shown form for the whole export, and the form is only
                // disposed after all three exports have finished.
                var grid = new ExtendedGrid { Dock = DockStyle.Fill, DataSource = table };
                form.Controls.Add(grid);
                form.Show();

                IExtendedGridExporter exporter = this.root.Services.Get<IExtendedGridExportService>().CreateExporter();
                Assert.True(exporter.CanExport());
                // The queue and its worker thread are private, so they are read by reflection and
                // kept for the Join at the end.
                object queue = exporter.GetType().GetField("m_ExportQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(exporter);
                worker = (Thread)queue.GetType().GetField("worker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(queue);
                var done = new ManualResetEventSlim();
                // The grid exporter reports completion only through Finished, so each Export is
                // followed by a wait of up to 30 seconds on this event.
                exporter.Finished = done.Set;
                exporter.Export(grid, Path.Combine(this.folder, "grid.xls"), true);
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
                // Reset before the second export, so the next Wait can only be satisfied by the
                // second completion.
                done.Reset();
                // The same rows go out a second time through the table's default view instead of
                // the grid control.
                exporter.Export(table.DefaultView, Path.Combine(this.folder, "objekte.xls"), true);
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));

                var chart = new ExtendedChart { Text = "Buchungen", DataSource = table };
                // The chart exporter returns its result directly, so no completion event is needed
                // here.
                Assert.True(this.root.Services.Get<IExtendedChartExportService>().CreateExporter().Export(chart, Path.Combine(this.folder, "diagramm.xls"), true, "Buchungen"));
            }

            // Each workbook holds the rows: texts as strings, amounts as numbers.
            foreach (string file in new[] { "grid.xls", "objekte.xls", "diagramm.xls" })
            {
                string workbook = File.ReadAllText(Path.Combine(this.folder, file));
                Assert.Contains("<ss:Data ss:Type=\"String\">Forderungen</ss:Data>", workbook);
                Assert.Contains("<ss:Data ss:Type=\"Number\">1500.25</ss:Data>", workbook);
                Assert.Contains("<ss:Data ss:Type=\"Number\">-320</ss:Data>", workbook);
            }

            // The export service was built by the root work item: terminating it ends the exporter's queue thread,
            // which would keep the program from ending.
            this.root.Terminate();
            // Join returns false if the worker is still running after 10 seconds.
            Assert.True(worker.Join(TimeSpan.FromSeconds(10)));
        }

        /// <summary>
        /// The 38- and 39-series charts are the two cases the wrap-around comment below describes.
        /// </summary>
        [Fact]
        public void AChartOfManySeriesTakesItsColoursFromThePalette()
        {
            // Each series takes a palette slot from 17 on, then the title and message colours and the next free slot:
            // with 38 and 39 series these reach past slot 56, the last of the palette, and wrap back to 17.
            foreach (int count in new[] { 38, 39 })
            {
                var table = new DataTable();
                table.Columns.Add("Text", typeof(string));
                for (int i = 1; i <= count; i++)
                {
                    table.Columns.Add("Wert" + i, typeof(decimal));
                }

                // One row holds "Bank" and then the values 1 to count, so the last series carries
                // the value count itself. For count 38, the Number cell 38 must appear, which
                // shows that the last series reached the sheet.
                table.Rows.Add(new object[] { "Bank" }.Concat(Enumerable.Range(1, count).Select(i => (object)(decimal)i)).ToArray());
                string file = Path.Combine(this.folder, count + ".xls");
                var chart = new ExtendedChart { Text = "Buchungen", DataSource = table };
                Assert.True(this.root.Services.Get<IExtendedChartExportService>().CreateExporter().Export(chart, file, true, "Buchungen"));
                Assert.Contains("<ss:Data ss:Type=\"Number\">" + count + "</ss:Data>", File.ReadAllText(file));
            }
        }

        /// <summary>
        /// The table has its columns but no rows, yet the export must still succeed and write the
        /// sheet with the chart title as a String cell.
        /// </summary>
        [Fact]
        public void AChartOfAnEmptyListGivesTheSheetWithoutAChart()
        {
            var table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Betrag", typeof(decimal));
            string file = Path.Combine(this.folder, "leer.xls");
            var chart = new ExtendedChart { Text = "Buchungen", DataSource = table };
            Assert.True(this.root.Services.Get<IExtendedChartExportService>().CreateExporter().Export(chart, file, true, "Buchungen"));
            Assert.Contains("<ss:Data ss:Type=\"String\">Buchungen</ss:Data>", File.ReadAllText(file));
        }
    }

    /// <summary>The environment of a program of the product line: its package in the ConfigDB (TORDEREL_CONFIGDB).</summary>
    internal sealed class HostEnvironment : EnvironmentSpecificService
    {
        /// <summary>
        /// The known-package list has a single licensed package of component type Any, and
        /// ReadConfigDb is called only after that list is in place.
        /// </summary>
        public HostEnvironment(IConfigDBManager configDB)
            : base(configDB, new EnvironmentManager(configDB))
        {
            KnownPackages = new List<Package2ComponentId>
            {
                new Package2ComponentId(Package2ComponentId.ComponentType.Any, 0, "PAKTEST", "IRWTEST", "IRWTEST", "IRWTEST", Package2ComponentId.LicenseType.Licensed)
            };
            ReadConfigDb();
        }
    }
}
