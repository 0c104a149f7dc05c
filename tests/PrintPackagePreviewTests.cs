using System;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The preview of a package of more than one report (PrintHelperWorkItem.CreatePreviewer): the reports'
    /// collective preview (ReportPreviewerView) holds the previews of all its reports, run through the print example
    /// (examples/PrintHost) as its user runs it.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintPackagePreviewTests
    {
        /// <summary>
        /// report Fibu/Monatsauswertung with Preview shows the collective preview ("Sammeldruckvorschau") with the
        /// previews of both reports; the preview's Exportieren menu "Auswertungspakete online" needs the PDF tool
        /// (PrintWorkItem.OnActionStatus4PassTo), which the stand-in finds not installed: it opens no dialog and provides
        /// nothing.
        /// </summary>
        [Fact]
        public void PackagePreviewShowsItsReportsAndOffersPdfOnlineOnlyWithThePdfTool()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Zahnraeder;4;12.40", "Ketten;2;48.00");
                string views = Path.Combine(host.Directory, "views.txt");
                string online = Path.Combine(host.Directory, "online.txt");
                string script = host.Write("klick.sh",
                    "mono \"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe")) +
                    "\" -S report Fibu/Monatsauswertung \"" + data + "\" Preview \"" + Path.Combine(host.Directory, "out") + "\" > /dev/null 2>&1 & P=$!",
                    "for i in $(seq 300); do xdotool search --onlyvisible --name '^Sammeldruckvorschau$' > /dev/null && break; sleep 1; done",
                    "S=$(xdotool search --onlyvisible --name 'PrintHost' | head -1)",
                    "until [ \"$G\" = \"$(xdotool getwindowgeometry $S)\" ]; do G=$(xdotool getwindowgeometry $S); sleep 1; done; eval $(xdotool getwindowgeometry --shell $S)",
                    "for i in $(seq 120); do [ $(xdotool search --name '^IrwDruckView$' | wc -l) -ge 2 ] && break; sleep 1; done",
                    "xdotool search --name '^IrwDruckView$' > \"" + views + "\"",
                    // The preview's Exportieren drop-down, then its item "Auswertungspakete online".
                    "xdotool mousemove $((X+265)) $((Y+78)) mousedown 1; sleep 0.15; xdotool mouseup 1; sleep 2",
                    "xdotool mousemove $((X+378)) $((Y+237)) mousedown 1; sleep 0.15; xdotool mouseup 1",
                    "for i in $(seq 10); do xdotool search --onlyvisible --name 'online bereitstellen' > \"" + online + "\" && break; sleep 1; done",
                    "kill $P; wait");
                host.RunScript(script, 600000);

                Assert.Equal(2, File.ReadAllLines(views).Length);
                Assert.Equal(string.Empty, File.ReadAllText(online).Trim());
                Assert.False(Directory.Exists(Path.Combine(host.Directory, "home", "Auswertungspakete_online")));
            }
        }
    }
}
