/*
 * Checks how the report list built by XMLReportsList over an XML document appears in an
 * ExtendedGrid and on the IRWAllPage. The first test binds a three-level report tree to a grid and
 * compares each row's Name attribute and band index. The second reads the root row's Childs
 * property many times and checks that most of those lists can be collected while the document is
 * still alive. The third builds a WorkItem with the services the diagnostics code uses, shows the
 * page, writes a new list through the work item's non-public PutIntoArchiv, and checks that the
 * page shows it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.XPath;
using Torderel.Framework.ActionModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Diagnostics;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The diagnostics window's "Alle Auswertungen" (IRWAllPage): its grid binds the report list's root as the
    /// page does, and shows the applications, packages and reports below it as rows of the next bands.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintDiagnosticsPackageTests
    {
        [Fact]
        public void AllReportsGridShowsThePackagesAndReportsBelowTheRoot()
        {
            var doc = new XmlDocumentEx(null);
            // Three levels of Reports lie above the reports, and "Ohne" is the only Report without
            // a GUID.
            doc.LoadXml("<Reports Name=\"IrwAll\"><Reports Name=\"Fibu\"><Reports Name=\"Monatsauswertung\">" +
                "<Report Name=\"Rechnungsausgang\" GUID=\"a\"/><Report Name=\"Lieferungen\" GUID=\"b\"/><Report Name=\"Ohne\"/>" +
                "</Reports></Reports></Reports>");
            using (var form = new Form())
            {
                var grid = new ExtendedGrid { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                // The form is shown before binding, and DoEvents lets queued window messages run
                // so that the rows exist when they are read.
                form.Show();
                grid.DataSource = new XMLReportsList(doc.CreateNavigator().Select("/Reports"));
                Application.DoEvents();

                var rows = grid.GetRows().Select(r => ((XPathNavigator)r.BindedObject).GetAttribute("Name", "") + "@" + r.BandIndex).ToList();
                // The band index is the nesting depth, from 0 to 3, which gives five rows; "Ohne"
                // has no GUID and is not expected among them.
                Assert.Equal(new[] { "IrwAll@0", "Fibu@1", "Monatsauswertung@2", "Rechnungsausgang@3", "Lieferungen@3" }, rows);
            }
        }

        /// <summary>
        /// The child lists the grid reads on every binding are let go with the binding: the document does not keep them.
        /// </summary>
        [Fact]
        public void ChildListsTheGridDropsAreNotKeptByTheDocument()
        {
            var doc = new XmlDocumentEx(null);
            doc.LoadXml("<Reports Name=\"IrwAll\"><Reports Name=\"Fibu\"><Report Name=\"Rechnungsausgang\" GUID=\"a\"/></Reports></Reports>");
            var root = new XMLReportsList(doc.CreateNavigator().Select("/Reports"));

            // Fifty reads give fifty weak references, none of which holds a child list alive.
            WeakReference[] childLists = ReadChildLists(root, 50);
            // The second Collect also frees objects that become unreachable only after their
            // finalizers have run.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // With 50 lists, the test passes only while 24 or fewer are alive (50 / 2 is 25, and
            // the check is strictly less).
            Assert.True(childLists.Count(r => r.IsAlive) < childLists.Length / 2, childLists.Count(r => r.IsAlive) + " of " + childLists.Length + " alive");
            // Keeps the document reachable up to this point, so any list that is freed was let go
            // while the document still lived.
            GC.KeepAlive(doc);
        }

        /// <summary>
        /// Kept out of line so that no strong reference to a child list stays in the test's own
        /// frame when the collection runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static WeakReference[] ReadChildLists(XMLReportsList root, int count)
        {
            // As the grid reads them on each binding: the root's Childs column, per row.
            var childs = root.GetItemProperties(null).Find("Childs", false);
            return Enumerable.Range(0, count).Select(i => new WeakReference(childs.GetValue(root[0]))).ToArray();
        }

        /// <summary>
        /// The report list changed in the archive (as Edit-XML's save does) shows on the page, not the list it showed before.
        /// </summary>
        [Fact]
        public void AllReportsGridShowsTheReportListAfterAnArchiveChange()
        {
            DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "IrwAll" + Guid.NewGuid().ToString("N")));
            // Saved so that the finally block can put the process's environment back as it was.
            string previous = Environment.GetEnvironmentVariable("TORDEREL_CONFIGDB");
            try
            {
                string configDb = Path.Combine(folder.FullName, "ConfigDB.xml");
                File.WriteAllText(configDb, "<ConfigDB><Package Id=\"PAKTEST\" ComponentId=\"IRWTEST\" Installed=\"true\" />" +
                    "<Component Id=\"IRWTEST\" ProgPath=\".\" ConfigPath=\"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    "../../../../examples/PrintHost/bin/Debug/net48/Konfig")) + "\" Installed=\"true\" /></ConfigDB>");
                // Set before the ConfigDBManager below is created.
                Environment.SetEnvironmentVariable("TORDEREL_CONFIGDB", configDb);
                var root = new WorkItem();
                root.Services.Add<IReportServer>(new ReportServer(new HostEnvironment(new Torderel.ConfigDB.ConfigDBManager()), null, null, null, null));
                root.Services.Add<IDefaultVariablenService>(new NoDefaultVariablen());
                root.Services.Add<IWorkItemManager>(new WorkItemManager());
                root.Services.Add<ISettingsManager>(new SettingsManager(folder.FullName));
                // All services are in place before the DiagnosticsWorkItem is added to the root.
                root.Services.AddNew<ActionManager, IActionManager>();
                var diagnostics = root.WorkItems.AddNew<DiagnosticsWorkItem>();
                using (var form = new Form())
                {
                    var page = new IRWAllPage { DiagnosticsWorkItem = diagnostics };
                    form.Controls.Add(page);
                    form.Show();
                    Application.DoEvents();

                    // GetMethod returns null if no non-public instance method with this (string,
                    // string) signature exists, and the Invoke that follows then throws.
                    typeof(DiagnosticsWorkItem).GetMethod("PutIntoArchiv", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string), typeof(string) }, null)
                        .Invoke(diagnostics, new object[] { "Common/IrwAll", "<Reports Name=\"IrwAll\"><Reports Name=\"Neu\" /></Reports>" });
                    Application.DoEvents();

                    var rows = page.Controls.OfType<ExtendedGrid>().Single().GetRows().Select(r => ((XPathNavigator)r.BindedObject).GetAttribute("Name", "")).ToList();
                    // Taken out before the window goes, as the diagnostics window's close leaves its pages undisposed.
                    form.Controls.Remove(page);
                    Assert.Equal(new[] { "IrwAll", "Neu" }, rows);
                }
            }
            finally
            {
                // Passing null, when the variable was not set before, removes it again.
                Environment.SetEnvironmentVariable("TORDEREL_CONFIGDB", previous);
                folder.Delete(true);
            }
        }

        /// <summary>
        /// Its Get adds nothing, so the tests run without default variables.
        /// </summary>
        private sealed class NoDefaultVariablen : IDefaultVariablenService
        {
            public void Get(IContext context, IVariablen variablen, object workitem)
            {
            }
        }
    }
}
