using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The template dialog and preview as the print example's user drives them (examples/PrintHost on an X server
    /// of its own, with xdotool): the list print of the template dialog (RdlFileWorkItem, "Listendruck" of the
    /// list's context menu) on a printer of a cupsd of the test's own, and the preview's "Öffnen mit" > Excel, which
    /// has the desktop open the exported workbook with the program the user's environment names for Excel files.
    /// </summary>
    [Collection("DatabaseMode")]
    public class PrintTemplateDialogTests
    {
        /// <summary>The list's context menu opens, its Listendruck previews the list and the preview prints it.</summary>
        [Fact]
        public void TheTemplateListIsPrintedFromItsContextMenu()
        {
            // A short folder: the path of cupsd's socket must stay within the 107 characters of a socket address.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "IrwLp" + Guid.NewGuid().ToString("N").Substring(0, 8))).FullName;
            string cups = Path.Combine(folder, "cups");
            foreach (string sub in new[] { "spool", "tmp", "cache", "state", "out" })
            {
                Directory.CreateDirectory(Path.Combine(cups, sub));
            }

            File.WriteAllText(Path.Combine(cups, "cupsd.conf"), "Listen " + cups + "/cups.sock\nWebInterface No\nBrowsing No\nDefaultAuthType None\n"
                + "<Location />\n  Order allow,deny\n  Allow all\n</Location>\n<Location /admin>\n  Order allow,deny\n  Allow all\n</Location>\n"
                + "<Policy default>\n  <Limit All>\n    Order deny,allow\n  </Limit>\n</Policy>\n");
            File.WriteAllText(Path.Combine(cups, "cups-files.conf"), string.Format("ServerRoot {0}\nRequestRoot {0}/spool\nTempDir {0}/tmp\n"
                + "CacheDir {0}/cache\nStateDir {0}/state\nErrorLog {0}/error_log\nAccessLog {0}/access_log\nPageLog {0}/page_log\n"
                + "Printcap {0}/printcap\nFileDevice Yes\nSandboxing Relaxed\n", cups));
            Run("chmod", "777 \"" + cups + "/out\" \"" + cups + "/tmp\"", null);
            Process cupsd = Process.Start(new ProcessStartInfo("/usr/sbin/cupsd", "-f -c \"" + cups + "/cupsd.conf\" -s \"" + cups + "/cups-files.conf\"") { UseShellExecute = false });
            try
            {
                string socket = Path.Combine(cups, "cups.sock");
                for (DateTime deadline = DateTime.Now.AddMinutes(1); !File.Exists(socket); System.Threading.Thread.Sleep(200))
                {
                    Assert.True(DateTime.Now < deadline, "cupsd did not start");
                }

                // A PDF printer whose queue writes into a file, the default printer of the run.
                Run("lpadmin", "-p Datei -E -v file://" + cups + "/out/liste.pdf -m lsb/usr/cupsfilters/Generic-PDF_Printer-PDF.ppd", socket);
                Run("lpadmin", "-d Datei", socket);

                // Once the list's window keeps its place: right click on the list, Listendruck (the menu's last item), then the
                // preview's print button (left of its Close button); the print is done when the queue holds no job.
                string script = "mono PrintHost.exe -S vorlagen Bilanz/Liste 12 345 0 Konfig/Druck/Reports/Rechnung.rdl Listendruck Kopie1 Neu1 & P=$!; "
                    + "trap 'kill $P' EXIT; trap 'exit 1' TERM; until G=$(xdotool search --onlyvisible --name '^deckWorkspace1$'); do sleep 1; done; "
                    + "until [ \"$S\" = \"$(xdotool getwindowgeometry $G)\" ]; do S=$(xdotool getwindowgeometry $G); sleep 1; done; "
                    + "xdotool mousemove --window $G 240 30 sleep 0.5 mousedown 3 sleep 0.15 mouseup 3 "
                    + "sleep 1 mousemove_relative 80 85 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1; "
                    + "until C=$(xdotool search --name '^Close$'); do sleep 1; done; sleep 2; eval $(xdotool getwindowgeometry --shell $C); "
                    + "xdotool mousemove $((X-378)) $((Y+8)) sleep 0.3 mousedown 1 sleep 0.15 mouseup 1; "
                    + "until [ -s '" + cups + "/out/liste.pdf' ] && [ -z \"$(lpstat -o)\" ]; do sleep 1; done; "
                    + "gs -q -sDEVICE=txtwrite -o - '" + cups + "/out/liste.pdf'";
                Tuple<int, string> run = RunScript(script, Path.Combine(folder, "home"), socket);
                Assert.True(run.Item1 == 0, run.Item2);
                Assert.Contains("Listbild verwalten", run.Item2);
                Assert.Matches(@"I\s+Listendruck\s+\d+ KB", run.Item2);
            }
            finally
            {
                cupsd.Kill();
                cupsd.WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The second button renames the chosen template in the list (new name typed, Enter): the database keeps the new
        /// name, and the third button (Exportieren) writes the renamed template's RDL to the file its save dialog names.
        /// </summary>
        [Fact]
        public void ARenamedTemplateIsStoredUnderItsNewNameAndExported()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            string folder = Directory.CreateDirectory(Path.Combine(standIn.Directory, "Umbenennen-" + Guid.NewGuid().ToString("N"))).FullName;
            string export = Path.Combine(folder, "Export.rdl");

            // The job's own application keeps its one template in the list (chosen); the buttons lie right of the list. Once
            // the list's window keeps its place, the second is clicked (again after ten seconds) until the edit field (a
            // window named after the old name) opens; a click into it gives it the keys. The save dialog's file name field
            // (a window named after the template) is clicked as well before typing.
            string script = "mono PrintHost.exe -S vorlagen Opos/Liste 12 346 0 Konfig/Druck/Reports/Rechnung.rdl Alt Kopie Neu & P=$!; "
                + "trap 'kill $P' EXIT; trap 'exit 1' TERM; until G=$(xdotool search --onlyvisible --name '^deckWorkspace1$'); do sleep 1; done; "
                + "until [ \"$S\" = \"$(xdotool getwindowgeometry $G)\" ]; do S=$(xdotool getwindowgeometry $G); sleep 1; done; "
                + "until A=$(xdotool search --onlyvisible --name '^Alt$'); do xdotool mousemove --window $G 604 271 sleep 0.5 mousedown 1 sleep 0.15 mouseup 1; "
                + "for i in $(seq 10); do xdotool search --onlyvisible --name '^Alt$' > /dev/null && break; sleep 1; done; done; "
                + "xdotool mousemove --window $A 10 5 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1 key ctrl+a type --delay 80 Umbenannt; xdotool key Return; "
                + "xdotool mousemove --window $G 604 302 sleep 0.5 mousedown 1 sleep 0.15 mouseup 1; "
                + "until D=$(xdotool search --onlyvisible --name '^Exportieren nach$') && xdotool search --onlyvisible --name '^Umbenannt$'; do sleep 1; done; "
                + "xdotool mousemove --window $D 300 350 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1 key ctrl+a type --delay 50 '" + export + "'; "
                + "xdotool key Return; until [ -s '" + export + "' ]; do sleep 1; done";
            Assert.True(RunScript(script, Path.Combine(folder, "home"), null).Item1 == 0, "the renamed template was not exported");

            Assert.Equal(new object[] { "Umbenannt" }, Assert.Single(standIn.Query("Irw", "SELECT Name FROM TORDEREL.u_irw_ReportObjekte"
                + " WHERE MdtId = 3 AND Anwendung = 'Opos' AND DelVersion = 2147483647")));
            Assert.Contains("<Report ", File.ReadAllText(export));
        }

        /// <summary>
        /// Runs a shell script in the print example's folder on an X server of its own (for at most 170 s), with the HOME
        /// given, the SQL Server stand-in and the cupsd given (none: null), as the tests of the example's dialogs drive it;
        /// returns its exit code and what it printed.
        /// </summary>
        internal static Tuple<int, string> RunScript(string script, string home, string cupsServer)
        {
            var info = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1280x1024x24\" timeout 170 sh -c \"" + script.Replace("\"", "\\\"") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
                WorkingDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48"))
            };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["TORDEREL_SQLSERVER"] = SqlStandIn.Shared.Server;
            info.EnvironmentVariables["NTLM_USER_FILE"] = SqlStandIn.Shared.NtlmUserFile;
            if (cupsServer != null)
            {
                info.EnvironmentVariables["CUPS_SERVER"] = cupsServer;
            }

            using (Process run = Process.Start(info))
            {
                string output = run.StandardOutput.ReadToEnd();
                Assert.True(run.WaitForExit(180000), "the print host did not end");
                return Tuple.Create(run.ExitCode, output);
            }
        }

        private static void Run(string program, string arguments, string cupsServer)
        {
            var info = new ProcessStartInfo(program, arguments) { UseShellExecute = false };
            if (cupsServer != null)
            {
                info.EnvironmentVariables["CUPS_SERVER"] = cupsServer;
            }

            using (Process process = Process.Start(info))
            {
                Assert.True(process.WaitForExit(60000), program + " did not end");
            }
        }
    }

    /// <summary>The preview's "Öffnen mit" > Excel hands the invoice's workbook to the program the desktop names for it.</summary>
    [Collection(PrintHostRun.Collection)]
    public class PreviewOpenWithExcelTests
    {
        [Fact]
        public void OpenWithExcelHandsTheWorkbookToTheUsersExcel()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Schrauben.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");
                string home = Path.Combine(host.Directory, "home");
                string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48"));

                // The user's environment names the Excel stand-in as the program for Excel files (xdg-open reads it).
                Directory.CreateDirectory(Path.Combine(home, ".local", "share", "applications"));
                File.WriteAllText(Path.Combine(home, ".local", "share", "applications", "excel.desktop"), "[Desktop Entry]\nType=Application\nName=Excel\n"
                    + "Exec=mono " + Path.Combine(bin, "Excel", "EXCEL.exe") + " %f\nMimeType=application/vnd.ms-excel;\n");
                File.WriteAllText(Path.Combine(home, ".config", "mimeapps.list"), "[Default Applications]\napplication/vnd.ms-excel=excel.desktop\n");

                // The preview's "Öffnen mit" drop-down, its item Excel; tried again until the workbook arrives.
                string workbook = Path.Combine(home, "Excel", "Rechnung.xls");
                string script = "mono '" + Path.Combine(bin, "PrintHost.exe") + "' -S report Druck/Rechnung '" + data + "' Preview '" + Path.Combine(host.Directory, "out") + "' > '"
                    + host.Directory + "/out.txt' & P=$!; trap 'kill $P' EXIT; trap 'exit 1' TERM; until grep -q 'Preview Druck/Rechnung' '" + host.Directory + "/out.txt'; do sleep 1; done; "
                    + "W=$(xdotool search --name 'ApplicationProfile: PrintHost'); until grep -q 'EXCEL:' '" + host.Directory + "/out.txt'; do "
                    + "xdotool mousemove --window $W 294 57 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1 sleep 1 mousemove --window $W 329 106 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1; "
                    + "for i in 1 2 3 4 5 6 7 8 9 10; do grep -q 'EXCEL:' '" + host.Directory + "/out.txt' || sleep 1; done; done; cat '" + host.Directory + "/out.txt'";
                var info = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1280x1024x24\" timeout 170 sh -c \"" + script.Replace("\"", "\\\"") + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                info.EnvironmentVariables["HOME"] = home;
                using (Process run = Process.Start(info))
                {
                    string output = run.StandardOutput.ReadToEnd();
                    Assert.True(run.WaitForExit(180000), "the print host did not end");
                    Assert.True(run.ExitCode == 0, output);
                    Assert.Contains("EXCEL: " + workbook, output);
                    Assert.Contains("<ss:Data ss:Type=\"String\">Schrauben</ss:Data>", File.ReadAllText(workbook));
                }
            }
        }
    }
}
