using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The reports' output managers (PrintManagerEmail, PrintManagerDocOrg, PrintManagerAusgabekorb,
    /// PrintManagerBelegverwaltung) run through the print example (examples/PrintHost) as its user runs a job, each
    /// handing the exported invoice to the stand-in of its outside program, which keeps it under the run's HOME.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintOutputTests
    {
        /// <summary>E-mail: the mail program's stand-in writes the mail to the job's address with the PDF attached.</summary>
        [Fact]
        public void EmailSendsTheInvoiceToTheJobsAddress()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");

                Tuple<int, string> run = host.Run("report", "Druck/Rechnung", data, "PassTo_EMail", Path.Combine(host.Directory, "out"),
                    "Email=kunde@example.org", "Subject=Rechnung", "AgsWait=true");

                Assert.True(run.Item1 == 0, run.Item2);
                string mail = File.ReadAllText(Directory.GetFiles(Path.Combine(host.Directory, "home", "Postausgang"), "*.eml").Single());
                Assert.StartsWith("To: kunde@example.org", mail);
                Assert.Contains("filename=\"Druck_Rechnung_0_0_0.pdf\"", mail);
            }
        }

        /// <summary>Document management (DMS): the archive's stand-in keeps the PDF under a new id with its index data.</summary>
        [Fact]
        public void DocOrgFilesTheInvoiceInTheArchive()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");

                Tuple<int, string> run = host.Run("report", "Druck/Rechnung", data, "PassTo_DocOrg", Path.Combine(host.Directory, "out"), "SilentJob=true");

                Assert.True(run.Item1 == 0, run.Item2);
                string archive = Path.Combine(host.Directory, "home", "Dokumentenarchiv");
                Assert.StartsWith("%PDF", File.ReadAllText(Directory.GetFiles(archive, "*.pdf").Single()));
                string index = File.ReadAllText(Directory.GetFiles(archive, "*.xml").Single());
                Assert.Contains("<Dokumentbeschreibung>Rechnung</Dokumentbeschreibung>", index);
                Assert.Contains("<Auftrag>Buchungen</Auftrag>", index);
            }
        }

        /// <summary>
        /// Output basket, without its window: the PDF goes into the container used last (the user's own). With its window
        /// (AusgabekorbView in the framework's window workspace), Abbrechen (Escape: the window's cancel button) closes
        /// it and the job ends without putting the PDF into the basket.
        /// </summary>
        [Fact]
        public void AusgabekorbPutsTheInvoiceIntoTheBasket()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");

                Tuple<int, string> run = host.Run("report", "Druck/Rechnung", data, "Export_Ausgabekorb", Path.Combine(host.Directory, "out"), "Silent=1");

                Assert.True(run.Item1 == 0, run.Item2);
                string container = Path.Combine(host.Directory, "home", "Ausgabekorb", "Torderel.DocumentOutputContainer.UserDocumentContainer");
                string pdf = Path.Combine(container, "Druck_Rechnung_0_0_0.pdf");
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));
                Assert.Contains("ClientId", File.ReadAllText(Path.Combine(container, "Druck_Rechnung_0_0_0.xml")));

                File.Delete(pdf);
                string script = host.Write("abbrechen.sh",
                    "mono \"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe")) +
                    "\" -S report Druck/Rechnung \"" + data + "\" Export_Ausgabekorb \"" + Path.Combine(host.Directory, "out") + "\" &",
                    "P=$!",
                    "for i in $(seq 300); do V=$W; W=$(xdotool search --onlyvisible --name 'Ausgabekorb' | head -1); [ -n \"$W\" ] && [ \"$W\" = \"$V\" ] && break; sleep 1; done",
                    "xdotool key --window $W Escape",
                    "for i in $(seq 60); do kill -0 $P 2>/dev/null || break; sleep 1; done",
                    "kill -0 $P 2>/dev/null && echo 'Ausgabekorb offen' && kill $P",
                    "wait $P");
                string output = host.RunScript(script, 400000);

                Assert.Contains("Export_Ausgabekorb Druck/Rechnung:", output);
                Assert.DoesNotContain("Ausgabekorb offen", output);
                Assert.False(File.Exists(pdf));
            }
        }

        /// <summary>
        /// Document management (Belegverwaltung): its dialog asks for the address (answered with Enter, as a user
        /// confirms the address given), then the transfer program's stand-in files the PDF with the transfer file.
        /// </summary>
        [Fact]
        public void BelegverwaltungHandsTheInvoiceToTheTransferProgram()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");
                string program = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe"));
                string script = "mono \"" + program + "\" -S report Druck/Rechnung \"" + data + "\" PassTo_Belegverwaltung \"" + Path.Combine(host.Directory, "out") +
                    "\" Email=beleg@example.org & until W=$(xdotool search --name 'Benachrichtigung versenden'); do sleep 1; done; xdotool key --window $W Return; wait $!";
                var info = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1280x1024x24\" sh -c \"" + script.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                info.EnvironmentVariables["HOME"] = Path.Combine(host.Directory, "home");
                using (Process run = Process.Start(info))
                {
                    var output = run.StandardOutput.ReadToEndAsync();
                    var error = run.StandardError.ReadToEndAsync();
                    Assert.True(run.WaitForExit(180000), "the print host did not end");
                    Assert.True(run.ExitCode == 0, output.Result + error.Result);
                }

                string folder = Path.Combine(host.Directory, "home", "Belegverwaltung", "0_0", "Auswertungen", "Druck", "Druck");
                Assert.StartsWith("%PDF", File.ReadAllText(Directory.GetFiles(folder, "*.pdf").Single()));
                Assert.Contains("email=\"beleg@example.org\"", File.ReadAllText(Directory.GetFiles(folder, "*.xml").Single()));
            }
        }
    }
}
