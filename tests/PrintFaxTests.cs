/*
 * Runs the print example's fax path end to end against a CUPS scheduler private to the test. The
 * test writes the scheduler's configuration, a client.conf that sends the example's home to that
 * scheduler's socket, and user settings that name the fax software and its driver. It then starts
 * cupsd and adds a fax queue and a default office queue. It runs the invoice report in fax mode
 * and checks two things: only the fax queue received PostScript, and the number and debtor reached
 * the example's Mono registry. Cups and Wait drive the scheduler's client tools and poll until the
 * expected state appears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The reports' fax manager (PrintManagerFax) run through the print example (examples/PrintHost) as its user
    /// runs a fax job: the user's fax settings name the fax software, whose printer is a queue of a CUPS scheduler of
    /// the test's own (the machine's stays untouched), beside a default printer the fax must not take.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintFaxTests
    {
        /// <summary>Fax: the invoice is printed on the fax software's printer and the recipient handed to FRITZ!fax in the registry.</summary>
        [Fact]
        public void FaxPrintsOnTheFaxPrinterAndHandsTheNumberToTheFaxProgram()
        {
            using (var host = new PrintHostRun())
            {
                // Everything lives under host.Directory, so the spool, logs and printed files
                // belong to this run alone.
                string cups = Directory.CreateDirectory(Path.Combine(host.Directory, "cups")).FullName;
                // The scheduler listens only on this Unix socket, so it uses no network port and
                // leaves the machine's own queues untouched.
                string socket = Path.Combine(cups, "cups.sock");
                Directory.CreateDirectory(Path.Combine(cups, "tmp"));
                // Browsing and the web interface are off and no authentication is required, so
                // lpadmin over the socket can add queues without credentials.
                File.WriteAllText(Path.Combine(cups, "cupsd.conf"), "Listen " + socket + "\nBrowsing No\nWebInterface No\nDefaultAuthType None\n");
                File.WriteAllText(Path.Combine(cups, "cups-files.conf"), string.Join("\n", "ServerRoot " + cups, "RequestRoot " + cups,
                    "CacheDir " + cups, "StateDir " + cups, "TempDir " + Path.Combine(cups, "tmp"), "ErrorLog " + Path.Combine(cups, "error_log"),
                    "AccessLog " + Path.Combine(cups, "access_log"), "PageLog " + Path.Combine(cups, "page_log"), "Printcap " + Path.Combine(cups, "printcap"), "FileDevice Yes\n"));
                Directory.CreateDirectory(Path.Combine(host.Directory, "home", ".cups"));
                // This client.conf in the example's home sends its CUPS client calls to the test's
                // socket instead of the machine's scheduler.
                File.WriteAllText(Path.Combine(host.Directory, "home", ".cups", "client.conf"), "ServerName " + socket + "\n");
                // File.WriteAllText creates no folders, so the Settings directory must already
                // exist under host.Directory. The telefax setting supplies the fax software and
                // driver names.
                File.WriteAllText(Path.Combine(host.Directory, "home", ".config", "TORDEREL", "Settings", "User.config"),
                    "<Settings context=\"User\"><Setting key=\"Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingExport\" " +
                    "type=\"Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface.OptionenExportAuswertungenUserSettings\">" +
                    "<OptionenExportAuswertungenUserSettings><CheckDialogSpeichernUnterAnzeigen>true</CheckDialogSpeichernUnterAnzeigen>" +
                    "</OptionenExportAuswertungenUserSettings></Setting><Setting key=\"Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingTelefax\" " +
                    "type=\"Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface.OptionenTelefaxUserSettings\"><OptionenTelefaxUserSettings>" +
                    "<AktuellNameFaxSoftware>FRITZfax</AktuellNameFaxSoftware><AktuellNameFaxTreiber>FRITZfax Druckertreiber</AktuellNameFaxTreiber>" +
                    "</OptionenTelefaxUserSettings></Setting></Settings>");

                // -f keeps cupsd in the foreground, so this Process is the scheduler itself and
                // Kill in finally stops it. -c and -s load the two files written above.
                using (Process cupsd = Process.Start(new ProcessStartInfo("/usr/sbin/cupsd", "-f -c " + Path.Combine(cups, "cupsd.conf") + " -s " + Path.Combine(cups, "cups-files.conf")) { UseShellExecute = false }))
                {
                    try
                    {
                        // lpadmin cannot reach the scheduler until it has opened its socket, so
                        // lpstat -r is polled until it reports that the scheduler is running.
                        Wait(() => Cups("/usr/bin/lpstat", socket, "-r").Contains("scheduler is running"), "the test's cupsd did not start");
                        string ppd = "-P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd";
                        Cups("/usr/sbin/lpadmin", socket, "-p FRITZfax_Drucker -E -v file://" + Path.Combine(cups, "fax.ps") + " " + ppd);
                        Cups("/usr/sbin/lpadmin", socket, "-p Buero -E -v file://" + Path.Combine(cups, "buero.ps") + " " + ppd);
                        // Buero becomes the scheduler's default, so output in buero.ps would mean
                        // the fax fell back to the default printer.
                        Cups("/usr/sbin/lpadmin", socket, "-d Buero");
                        string data = host.Write("Kunde4711.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");

                        // The report runs in Fax mode. The two name=value arguments carry the
                        // recipient number and the debtor, which the test later finds in the
                        // registry.
                        Tuple<int, string> run = host.Run("report", "Druck/Rechnung", data, "Fax", Path.Combine(host.Directory, "out"),
                            "Faxnr=030/1234567", "FaxDebitor=Kunde4711");

                        // The example's output is the failure message, so a non-zero exit shows
                        // what it printed.
                        Assert.True(run.Item1 == 0, run.Item2);
                        // Both conditions are needed: a completed fax job alone could still leave
                        // jobs pending, and an empty queue alone could mean nothing was sent.
                        Wait(() => Cups("/usr/bin/lpstat", socket, "-W completed -o").Contains("FRITZfax_Drucker-") && Cups("/usr/bin/lpstat", socket, "-o").Trim().Length == 0,
                            "the fax printer completed no job");
                        // %!PS shows that the fax queue's device received a PostScript job and not
                        // an empty file.
                        Assert.StartsWith("%!PS", File.ReadAllText(Path.Combine(cups, "fax.ps")));
                        // No file for the default queue means no job reached it.
                        Assert.False(File.Exists(Path.Combine(cups, "buero.ps")));
                        // Mono keeps the registry as folders holding values.xml files under
                        // ~/.mono/registry, so the fax program's registry key is read here as a
                        // path. Its key names appear in lower case.
                        string fritz = Path.Combine(host.Directory, "home", ".mono", "registry", "CurrentUser", "software", "vb and vba program settings", "fritz!fax");
                        string nummer = File.ReadAllText(Path.Combine(fritz, "print", "values.xml"));
                        // The debtor is matched as a quoted value and the number as element text.
                        // On failure the whole file is shown.
                        Assert.True(nummer.Contains("\"Kunde4711\"") && nummer.Contains(">030/1234567<"), nummer);
                        Assert.Contains("\"Kunde4711\"", File.ReadAllText(Path.Combine(fritz, "serienbrief", "values.xml")));
                    }
                    finally
                    {
                        // This runs even when an assertion fails, so no scheduler outlives the
                        // test. WaitForExit makes sure it has ended before the folder is disposed.
                        cupsd.Kill();
                        cupsd.WaitForExit();
                    }
                }
            }
        }

        /// <summary>Runs a CUPS client program on the test's scheduler; returns what it printed.</summary>
        private static string Cups(string program, string socket, string arguments)
        {
            // -h with the socket path sends the client program to the test's scheduler and not the
            // default one.
            var info = new ProcessStartInfo(program, "-h " + socket + " " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(info))
            {
                // Reading stderr asynchronously while stdout is read to its end keeps either pipe
                // from filling up and blocking the child.
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Output and errors are joined, so a search for text such as "scheduler is
                // running" also sees messages printed as errors.
                return output + error.Result;
            }
        }

        /// <summary>Waits (up to two minutes) until the condition holds.</summary>
        private static void Wait(Func<bool> condition, string failure)
        {
            // The deadline is fixed on entry. For example, a condition that first holds after 3 s
            // returns after about 15 polls of 200 ms.
            DateTime end = DateTime.Now.AddMinutes(2);
            while (!condition())
            {
                // This is checked before each sleep, so the test fails with the given message once
                // two minutes pass and the condition is still false.
                Assert.True(DateTime.Now < end, failure);
                Thread.Sleep(200);
            }
        }
    }
}
