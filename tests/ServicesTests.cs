/*
 * Covers three areas inside the test process. The loader tests register this assembly as the
 * in-process client in the local machine registry. They check that the in-process factories load
 * it, pass it its location and keep it after the registration is removed, and that the
 * out-of-process factory fails and names its client. The direct-start test connects an in-process
 * program link server to a simple client and captures the start values from the action handler's
 * event. The export tests write a grid and a chart description to spreadsheet XML files and read
 * the cells back. ClientFactory, at the end, is the class the loader finds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Framework.EventModel;
using Torderel.Irw.Kernel.ProgramLink;
using Microsoft.Win32;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.SimpleDirectStart;
using Torderel.Irw.SystemComponents.Goal.Business;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Torderel.Irw.SystemComponents.ServiceProvider.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Service provider loader, direct start and Goal export: the loader finds the client assembly through its
    /// registration, loads it once and starts and stops only what it started; a direct-start client hands the
    /// server its start values under the program link's data ids; a grid goes to a real workbook file as shown.
    /// </summary>
    public class ServicesTests
    {
        #region Service provider loader

        [Fact]
        public void LoaderFindsTheClientThroughItsRegistrationLoadsItOnceAndStopsOnlyWhatItStarted()
        {
            // The prog id key's CLSID default value points at the class key below. That key's
            // InprocServer32 CodeBase names this test assembly as a file URI, and together they
            // let the loader find it.
            string progKey = @"Software\Classes\" + Constant.ClientNameInProc;
            // A new braced, upper-case class id each run cannot meet a registration left behind by
            // another run.
            string classId = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
            string classKey = @"Software\Classes\CLSID\" + classId;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(progKey + @"\CLSID"))
            {
                key.SetValue(string.Empty, classId);
            }

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(classKey + @"\InprocServer32"))
            {
                key.SetValue("CodeBase", new Uri(typeof(ServicesTests).Assembly.Location).AbsoluteUri);
            }

            try
            {
                // The text before the bar comes from ClientFactory.GetObject. "started 0 stopped
                // 0" means neither Start overload nor Stop has reached the client.
                Assert.Equal("IServiceMain started 0 stopped 0", ServiceProviderFactoryInProc2.GetObject(typeof(IServiceMain)).ToString().Split('|')[0]);
                // After the bar comes ClientLocation, which the loader set to this assembly's
                // path.
                Assert.Equal(typeof(ServicesTests).Assembly.Location, ServiceProviderFactoryInProc.GetObject(typeof(IServiceMain)).ToString().Split('|')[1]);

                // Loaded once: the registration is gone, the loaded client still answers.
                Registry.LocalMachine.DeleteSubKeyTree(progKey);
                // Stopping and starting the factory leaves the client's counters at zero, and the
                // client still answers without its registration.
                ServiceProviderFactoryInProc2.Stop();
                ServiceProviderFactoryInProc2.Start();
                Assert.Equal("IServiceMain started 0 stopped 0", ServiceProviderFactoryInProc2.GetObject(typeof(IServiceMain)).ToString().Split('|')[0]);

                // The out-of-process client has no registration at all, so its lookup throws with
                // that client's name in the message.
                Exception missing = Assert.Throws<Exception>(() => ServiceProviderFactory.GetObject(typeof(IServiceMain)));
                Assert.Contains(Constant.ClientNameOutProc, missing.Message);
            }
            finally
            {
                // With false, a key that is already gone raises no error.
                Registry.LocalMachine.DeleteSubKeyTree(progKey, false);
                Registry.LocalMachine.DeleteSubKeyTree(classKey, false);
            }
        }

        #endregion

        #region Direct start

        [Fact]
        public void AClientMadeAsTheLauncherMakesItStartsTheProgramLinkServerWithItsConsultantClientYearAndDataPath()
        {
            // Where COM would create the server through the program's class factory, the test creates it in-process.
            string profile = ApplicationInstance.Profile;
            // The configuration pairs the profile key with the server's class id and prog id
            // constants.
            var server = new InProcessProgramLinkServer(new Torderel.Irw.Kernel.ProgramLink.DirectStartConfigurationElement(
                "RWTelemodulPro", new Guid(ProgramLinkConstants.ProgramLinkServerClsId), ProgramLinkConstants.ProgramLinkServerProgId));
            var client = new SimpleClient(4711, 10203, 2026, "/daten/kanzlei") { ActionId = "User.Open" };
            // defined starts as Undefined and is passed by ref, so SetOBBSTR can write back
            // through it. The profile is stored under the program link's application profile id.
            short defined = ProgramLinkConstants.Undefined;
            client.SetOBBSTR(ProgramLinkConstants.ApplicationProfile, "RWTelemodulPro", ref defined);
            ProgramLinkStartEventArgs started = null;
            // The handler keeps the event's data. It is removed in finally because the action
            // handler is a static instance shared with other tests.
            EventHandler<DataEventArgs<ProgramLinkStartEventArgs>> handler = (sender, e) => started = e.Data;
            ProgramLinkActionHandler.TheProgramLinkActionHandler.ProgramLinkStart += handler;
            try
            {
                server.CreateConnection(client, 0, "T" + Guid.NewGuid().ToString("N").Substring(0, 7), string.Empty, string.Empty);
            }
            finally
            {
                ProgramLinkActionHandler.TheProgramLinkActionHandler.ProgramLinkStart -= handler;
                // ApplicationInstance.Profile is static, so it is restored to the value read
                // before the connection.
                ApplicationInstance.Profile = profile;
            }

            Assert.True(server.IsConnected);
            // All six start values are checked in one assertion. If the event never fired, started
            // is still null and this line throws.
            Assert.Equal(
                new object[] { 4711, 10203, 2026, "/daten/kanzlei", "User.Open", "RWTelemodulPro" },
                new object[] { started.Consultant, started.Client, started.Year, started.DataPath, started.ActionId, started.ApplicationProfileKey });
        }

        #endregion

        #region Goal export

        [Fact]
        public void GridsGoToAWorkbookFileAsShownOneSheetEach()
        {
            string file = Path.Combine(Path.GetTempPath(), "goal-" + Guid.NewGuid().ToString("N") + ".xml");
            var grid = new ExtendedGrid();
            // The form gives the grid a BindingContext, and CreateControl creates the handles, so
            // that assigning DataSource below binds the rows.
            var form = new Form { BindingContext = new BindingContext() };
            form.Controls.Add(grid);
            form.CreateControl();
            var service = new ExtendedGridExportService();
            // The exception dialog flag is static. It is switched on so an error cannot leave the
            // run waiting on a modal dialog, and the old value is restored in finally.
            bool suppressed = UnhandledExceptionHandler.SupressExceptionDialog;
            UnhandledExceptionHandler.SupressExceptionDialog = true;
            try
            {
                grid.DataSource = new BindingList<Posten>
                {
                    new Posten { Id = 1, Name = "Miete", Betrag = 1234.5m },
                    new Posten { Id = 2, Name = "Strom", Betrag = 80m },
                };
                // Because Id is hidden and Name renamed, the first sheet must show only the
                // columns Bezeichnung and Betrag.
                grid.GetColumn(0, "Id").Visible = false;
                grid.GetColumn(0, "Name").Caption = "Bezeichnung";

                IExtendedGridExporter exporter = service.CreateExporter();
                var done = new ManualResetEvent(false);
                // Export completes through the Finished callback, and the event turns that into a
                // wait of at most 30 s.
                exporter.Finished = () => done.Set();
                // The first sheet takes the grid as shown. The second holds one section, Summen,
                // that lists only the Betrag column.
                exporter.Export(
                    new[]
                    {
                        new SheetInfo("Alle", grid),
                        new SheetInfo("Betraege", 0, new[] { new ExtendedGridInfo("Summen", grid, new[] { new ColumnInfo(0, "Betrag") }) }),
                    },
                    file,
                    true);
                Assert.True(done.WaitOne(30000));

                XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
                List<XElement> sheets = XDocument.Load(file).Root.Elements(ss + "Worksheet").ToList();
                // Each Row maps to the texts of its cells that have a Data element, so cells
                // without data drop out.
                Func<XElement, string[][]> rows = sheet => sheet.Descendants(ss + "Row")
                    .Select(r => r.Elements(ss + "Cell").Select(c => (string)c.Element(ss + "Data")).Where(t => t != null).ToArray()).ToArray();

                Assert.Equal(new[] { "Alle", "Betraege" }, sheets.Select(s => (string)s.Attribute(ss + "Name")));
                // The amounts come back in invariant form without trailing zeros: 1234.5m becomes
                // 1234.5 and 80m becomes 80.
                Assert.Equal(new[] { new[] { "Bezeichnung", "Betrag" }, new[] { "Miete", "1234.5" }, new[] { "Strom", "80" } }, rows(sheets[0]));
                // The second sheet holds the section title row, then the column caption, then one
                // value per item.
                Assert.Equal(new[] { new[] { "Summen" }, new[] { "Betrag" }, new[] { "1234.5" }, new[] { "80" } }, rows(sheets[1]));
            }
            finally
            {
                UnhandledExceptionHandler.SupressExceptionDialog = suppressed;
                service.Dispose();
                form.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void ChartGoesToAWorkbookFileAsItsDataTableAndAPieChart()
        {
            string file = Path.Combine(Path.GetTempPath(), "goal-chart-" + Guid.NewGuid().ToString("N") + ".xml");
            // The description defines a pie chart with one numeric series of two points.
            const string Description =
                "<Chart type=\"PieChart\" valueFormat=\"#,##0.00\" titleText=\"Kosten\" messageText=\"\" width=\"400\" height=\"300\">" +
                "<CommonAppearance><TitleColor>#000000</TitleColor><MessageColor>#000000</MessageColor></CommonAppearance>" +
                "<PieChartAppearance><HideValueLabels>true</HideValueLabels></PieChartAppearance>" +
                "<Series type=\"Numeric\" name=\"Kosten\">" +
                "<DataPoint index=\"0\" text=\"Miete\" highlighted=\"true\">1200</DataPoint><DataPoint index=\"1\" text=\"Strom\">300</DataPoint>" +
                "</Series></Chart>";
            try
            {
                IExtendedChartExporter exporter = new ExtendedChartExportService().CreateExporter();
                // Export returns true on success. The last argument is expected as the first Data
                // text of the workbook.
                Assert.True(exporter.Export(Description, file, true, "Kostenverteilung"));

                XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
                // The Data texts are kept in document order, which the title check below relies
                // on.
                string[] texts = XDocument.Load(file).Descendants(ss + "Data").Select(d => d.Value).ToArray();
                Assert.Equal("Kostenverteilung", texts[0]);
                Assert.Contains("Miete", texts);
                Assert.Contains("1200", texts);
                Assert.Contains("Strom", texts);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The program's server; its client here is in this process, no COM object for it to release at shutdown.
        /// </summary>
        public class InProcessProgramLinkServer : ProgramLinkServer
        {
            /// <summary>Initializes a new instance.</summary>
            public InProcessProgramLinkServer(Torderel.Irw.Kernel.ProgramLink.DirectStartConfigurationElement serverInfo)
                : base(serverInfo)
            {
            }

            /// <inheritdoc/>
            protected override void ApplicationInstanceShutdownExecuting(object sender, EventArgs e)
            {
            }
        }

        /// <summary>A row of the exported list.</summary>
        public class Posten
        {
            /// <summary>Gets or sets the id (hidden in the grid).</summary>
            public int Id { get; set; }

            /// <summary>Gets or sets the name.</summary>
            public string Name { get; set; }

            /// <summary>Gets or sets the amount.</summary>
            public decimal Betrag { get; set; }
        }

        #endregion
    }
}

namespace Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc
{
    using System;
    using Torderel.Irw.SystemComponents.ServiceProvider.Interface;

    /// <summary>
    /// The client factory the loader finds through the registration: it answers with the service type, its start
    /// and stop counts and the location the loader gave it.
    /// </summary>
    public class ClientFactory : IServiceProviderFactory2
    {
        /// <summary>
        /// These counters belong to one instance. Either Start overload increments started and Stop
        /// increments stopped, and the loader test reads both through GetObject.
        /// </summary>
        private int started;
        private int stopped;

        /// <inheritdoc/>
        public string ClientLocation { get; set; }

        /// <inheritdoc/>
        public object GetObject(Type type)
        {
            // The bar separates the status from ClientLocation so that the test can split them.
            // Before any call for IServiceMain the result is "IServiceMain started 0 stopped 0|"
            // followed by the location.
            return type.Name + " started " + this.started + " stopped " + this.stopped + "|" + this.ClientLocation;
        }

        /// <inheritdoc/>
        public void Start()
        {
            this.started++;
        }

        /// <inheritdoc/>
        public void Start(object rootWorkItem)
        {
            // The root work item is ignored, and this overload counts the same way as the plain
            // Start.
            this.started++;
        }

        /// <inheritdoc/>
        public void Stop()
        {
            // Stop never resets started, so the two counts grow independently.
            this.stopped++;
        }
    }
}
