using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Reports.Diagnostics;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The diagnostics window's "Alle Auswertungen" (IRWAllPage): its grid binds the report list's root as the
    /// page does, and shows the applications, packages and reports below it as rows of the next bands.
    /// </summary>
    public class PrintDiagnosticsPackageTests
    {
        [Fact]
        public void AllReportsGridShowsThePackagesAndReportsBelowTheRoot()
        {
            var doc = new XmlDocumentEx(null);
            doc.LoadXml("<Reports Name=\"IrwAll\"><Reports Name=\"Fibu\"><Reports Name=\"Monatsauswertung\">" +
                "<Report Name=\"Rechnungsausgang\" GUID=\"a\"/><Report Name=\"Lieferungen\" GUID=\"b\"/><Report Name=\"Ohne\"/>" +
                "</Reports></Reports></Reports>");
            using (var form = new Form())
            {
                var grid = new ExtendedGrid { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                form.Show();
                grid.DataSource = new XMLReportsList(doc.CreateNavigator().Select("/Reports"));
                Application.DoEvents();

                var rows = grid.GetRows().Select(r => ((XPathNavigator)r.BindedObject).GetAttribute("Name", "") + "@" + r.BandIndex).ToList();
                Assert.Equal(new[] { "IrwAll@0", "Fibu@1", "Monatsauswertung@2", "Rechnungsausgang@3", "Lieferungen@3" }, rows);
            }
        }
    }
}
