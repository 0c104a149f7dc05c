using System;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The job of the PDF online action (JobTypes.PassTo_PDFOnline, PrintManagerPdfOnline), run through the print
    /// example (examples/PrintHost) as its user runs it.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintPdfOnlineJobTests
    {
        /// <summary>
        /// report Fibu/Monatsauswertung with PassTo_PDFOnline exports each report of the package as PDF and opens the PDF
        /// online dialog on the package and the job's address; "Nur bereitstellen" (the second button from the right, at
        /// the bottom) hands the PDFs and the dialog's data to the online provision's stand-in, which keeps them in the
        /// client's folder of the department. The dialog is clicked once its window keeps its place, again while it stays
        /// open (a busy machine).
        /// </summary>
        [Fact]
        public void PdfOnlineJobProvidesThePackagesPdfs()
        {
            using (var host = new PrintHostRun())
            {
                string output = RunJob(host, "Email=mandant@example.org");
                Assert.Contains("PassTo_PDFOnline Fibu/Monatsauswertung", output);

                string paket = Path.Combine(host.Directory, "home", "Auswertungspakete_online", "0_0", "Fibu", "Monatsauswertung");
                Assert.Contains("(Schrauben)", File.ReadAllText(Path.Combine(paket, "Rechnungsausgang.pdf")));
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(paket, "Lieferungen.pdf")));
                string mail = File.ReadAllText(Path.Combine(paket, "PDFOnlineMail.xml"));
                Assert.Contains("<Paketname>Monatsauswertung</Paketname><emailTo>mandant@example.org</emailTo>", mail);
                Assert.Contains("<Aktion>noMail</Aktion>", mail);
                Assert.False(File.Exists(Path.Combine(paket, "Benachrichtigung.eml")));
            }
        }

        /// <summary>
        /// An address with an ampersand (allowed in an address) goes into the dialog's data escaped, so the provision
        /// reads it back as given.
        /// </summary>
        [Fact]
        public void PdfOnlineJobKeepsAnAddressWithAnAmpersand()
        {
            using (var host = new PrintHostRun())
            {
                string output = RunJob(host, "'Email=buero&partner@example.org'");

                string paket = Path.Combine(host.Directory, "home", "Auswertungspakete_online", "0_0", "Fibu", "Monatsauswertung");
                Assert.True(File.Exists(Path.Combine(paket, "PDFOnlineMail.xml")), output);
                Assert.Contains("<emailTo>buero&amp;partner@example.org</emailTo>", File.ReadAllText(Path.Combine(paket, "PDFOnlineMail.xml")));
            }
        }

        /// <summary>
        /// Runs the job on one booking with the address argument given (quoted for the shell where needed) and clicks "Nur
        /// bereitstellen"; returns the example's output.
        /// </summary>
        private static string RunJob(PrintHostRun host, string email)
        {
            string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;5.50");
            string script = host.Write("klick.sh",
                "mono \"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe")) +
                "\" -S report Fibu/Monatsauswertung \"" + data + "\" PassTo_PDFOnline \"" + Path.Combine(host.Directory, "out") + "\" " + email + " &",
                "for i in $(seq 300); do V=$G; W=$(xdotool search --onlyvisible --name 'online bereitstellen' | head -1); G=\"$W $(xdotool getwindowgeometry $W)\"; [ -n \"$W\" ] && [ \"$G\" = \"$V\" ] && break; sleep 1; done",
                "xdotool windowraise $W; sleep 1; eval $(xdotool getwindowgeometry --shell $W)",
                "for n in 1 2 3; do xdotool mousemove --window $W $((WIDTH-186)) $((HEIGHT-27)) mousedown 1; sleep 0.15; xdotool mouseup 1; "
                + "for i in $(seq 10); do xdotool search --onlyvisible --name 'online bereitstellen' > /dev/null || break 2; sleep 1; done; done",
                "wait");
            return host.RunScript(script, 300000);
        }
    }
}
