using System;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The preview of a package of more than one report (031 PrintHelperWorkItem.CreatePreviewer): the reports'
    /// collective preview (030 ReportPreviewerView) holds the previews of all its reports, run through the print example
    /// (examples/PrintHost) as its user runs it.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintPackagePreviewTests
    {
        /// <summary>
        /// report Fibu/Monatsauswertung with Preview shows the package's previews; the preview's Exportieren menu
        /// "Auswertungspakete online" opens the PDF online dialog, whose "Nur bereitstellen" hands the PDFs of both
        /// reports to the online provision's stand-in, and the dialog does not open again.
        /// </summary>
        [Fact]
        public void PackagePreviewRunsThePdfOnlineJob()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Zahnraeder;4;12.40", "Ketten;2;48.00");
                string log = Path.Combine(host.Directory, "host.log");
                string paket = Path.Combine(host.Directory, "home", "Auswertungspakete_online", "0_0", "Fibu", "Monatsauswertung");
                string again = Path.Combine(host.Directory, "again.txt");
                string script = host.Write("klick.sh",
                    "mono \"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe")) +
                    "\" -S report Fibu/Monatsauswertung \"" + data + "\" Preview \"" + Path.Combine(host.Directory, "out") + "\" > \"" + log + "\" 2>&1 & P=$!",
                    "for i in $(seq 300); do grep -q 'Preview Fibu/Monatsauswertung' \"" + log + "\" && break; sleep 1; done; sleep 2",
                    "S=$(xdotool search --onlyvisible --name 'PrintHost' | head -1); eval $(xdotool getwindowgeometry --shell $S)",
                    // The preview's Exportieren drop-down, then its item "Auswertungspakete online".
                    "xdotool mousemove $((X+265)) $((Y+78)) mousedown 1; sleep 0.15; xdotool mouseup 1; sleep 2",
                    "xdotool mousemove $((X+378)) $((Y+237)) mousedown 1; sleep 0.15; xdotool mouseup 1",
                    "for i in $(seq 300); do V=$W; W=$(xdotool search --onlyvisible --name 'online bereitstellen' | head -1); [ -n \"$W\" ] && [ \"$W\" = \"$V\" ] && break; sleep 1; done",
                    "xdotool windowraise $W; sleep 1; eval $(xdotool getwindowgeometry --shell $W)",
                    "xdotool mousemove --window $W $((WIDTH-186)) $((HEIGHT-27)) mousedown 1; sleep 0.15; xdotool mouseup 1",
                    "for i in $(seq 300); do [ -f \"" + Path.Combine(paket, "PDFOnlineMail.xml") + "\" ] && break; sleep 1; done",
                    // The action runs one target: the dialog, closed before the provision, does not open again.
                    "for i in $(seq 10); do xdotool search --onlyvisible --name 'online bereitstellen' > \"" + again + "\" && break; sleep 1; done",
                    "kill $P; wait");
                host.RunScript(script, 600000);

                Assert.Contains("(Zahnraeder)", File.ReadAllText(Path.Combine(paket, "Rechnungsausgang.pdf")));
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(paket, "Lieferungen.pdf")));
                Assert.Contains("<Aktion>noMail</Aktion>", File.ReadAllText(Path.Combine(paket, "PDFOnlineMail.xml")));
                Assert.Equal(string.Empty, File.ReadAllText(again).Trim());
            }
        }
    }
}
