using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The e-mail output of the reports (PrintManagerEmail) where it went wrong by use: the direct print's "PDF per
    /// E-Mail" (TabDirektDruckWorkItem, PrintHost <c>tabelle</c>) and the end of a job after an invalid address. Each
    /// runs the print example with a shell script that does the user's part with xdotool on the run's own X server.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintEmailFaultTests
    {
        /// <summary>Presses the left button over the middle of window $W (Mono ignores a click without a pause).</summary>
        private const string ClickW = "X=$(xwininfo -id $W | sed -n 's/.*Absolute upper-left X: *//p'); Y=$(xwininfo -id $W | sed -n 's/.*Absolute upper-left Y: *//p'); " +
            "xdotool mousemove $((X + DX)) $((Y + 8)) mousedown 1; sleep 0.15; xdotool mouseup 1; ";

        /// <summary>
        /// The dialog's "PDF per E-Mail" (the last export, chosen in the list left of Exportieren): the mail program's
        /// stand-in writes the mail to the job's address with the exported list attached.
        /// </summary>
        [Fact]
        public void TabelleMailsTheListAsPdf()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Liste.csv", "Artikel;Menge;Betrag", "Muttern;5;3.20", "Bolzen;2;40.00");
                Tuple<int, string> run = Run(host, "tabelle \"" + data + "\" \"" + Path.Combine(host.Directory, "out") + "\" Email=liste@example.org AgsWait=true",
                    "W=$(timeout 150 xdotool search --sync --onlyvisible --name '^Exportieren$'); " + ClickW.Replace("DX", "-40") + "xdotool key End Return; " + ClickW.Replace("DX", "20"));

                Assert.True(run.Item1 == 0, run.Item2);
                Assert.Contains("Tabelle PassTo_EMail", run.Item2);
                string mail = File.ReadAllText(Directory.GetFiles(Path.Combine(host.Directory, "home", "Postausgang"), "*.eml").Single());
                Assert.StartsWith("To: liste@example.org", mail);
                Assert.Contains("filename=\"TabellenDirektDruck.pdf\"", mail);
            }
        }

        /// <summary>
        /// An invalid address: the manager says so at the report's end and again where it would write the mail; the user
        /// clicks OK on each message as it shows, and the job ends without a mail (the wait dialog's close must not
        /// raise the shell over the second message).
        /// </summary>
        [Fact]
        public void InvalidAddressEndsTheJobAfterItsMessages()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");
                Tuple<int, string> run = Run(host, "report Druck/Rechnung \"" + data + "\" PassTo_EMail \"" + Path.Combine(host.Directory, "out") + "\" Email=not-an-address",
                    "while kill -0 $P 2>/dev/null; do for W in $(xdotool search --onlyvisible --name '^OK$'); do " + ClickW.Replace("DX", "43") + "echo OK geklickt; done; sleep 1; done");

                Assert.True(run.Item1 == 0, run.Item2);
                Assert.Contains("OK geklickt", run.Item2);
                Assert.Contains("PassTo_EMail Druck/Rechnung", run.Item2);
                Assert.False(Directory.Exists(Path.Combine(host.Directory, "home", "Postausgang")), run.Item2);
            }
        }

        /// <summary>
        /// Starts the example with the arguments on an X server of its own, runs the user's part (the script; $P is the
        /// host's process) beside it and waits for the host, which ends after 150 s at the latest (exit code 124); returns
        /// its exit code and what both printed.
        /// </summary>
        private static Tuple<int, string> Run(PrintHostRun host, string arguments, string user)
        {
            string program = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe"));
            string script = "timeout 150 mono \"" + program + "\" -S " + arguments + " & P=$!; " + user.TrimEnd(' ', ';') + "; wait $P";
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
                if (!run.WaitForExit(180000))
                {
                    run.Kill();
                    Assert.True(false, "the print host did not end");
                }

                return Tuple.Create(run.ExitCode, output.Result + error.Result);
            }
        }
    }
}
