using System;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The preview of the diagnostics window's "Auswertungen" page (AuswertungenPage: PreviewPanel), which
    /// follows the report chosen on "Alle Auswertungen", run through the print example's
    /// `diagnose` (examples/PrintHost) as its user runs it.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintDiagnosticsPreviewTests
    {
        /// <summary>
        /// Rechnung chosen, Auswertungen > Preview shows its preview in the reports' collective preview.
        /// </summary>
        [Fact]
        public void PreviewTabsShowTheChosenReport()
        {
            using (var host = new PrintHostRun())
            {
                string preview = Path.Combine(host.Directory, "preview.txt");
                string script = host.Write("klick.sh",
                    "mono \"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe")) +
                    "\" -S diagnose > /dev/null 2>&1 & P=$!",
                    "klick() { xdotool mousemove $((X+$1)) $((Y+$2)) mousedown 1; sleep 0.15; xdotool mouseup 1; }",
                    "warte() { for i in $(seq 120); do xdotool search --onlyvisible --name \"$1\" > \"$2\" && break; sleep 1; done; }",
                    // A tab's click is repeated after ten seconds while the window it opens is not there.
                    "bis() { for n in 1 2 3 4 5 6; do klick $1 $2; for i in $(seq 10); do xdotool search --onlyvisible --name \"$3\" > \"$4\" && return; sleep 1; done; done; }",
                    "warte '^Anwendungen$' /dev/null; D=$(xdotool search --onlyvisible --name '^Diagnose$' | head -1); xdotool windowraise $D",
                    "until [ \"$S\" = \"$(xdotool getwindowgeometry $D)\" ]; do S=$(xdotool getwindowgeometry $D); sleep 1; done; eval $(xdotool getwindowgeometry --shell $D)",
                    // "Alle Auswertungen", the row Rechnung, then "Auswertungen" > Preview.
                    // (The list's rows, which have no window of their own, come some seconds after their page on a busy machine.)
                    "bis 205 10 '^Alle Auswertungen$' /dev/null; sleep 10; klick 36 76; sleep 1",
                    "bis 312 10 '^XML$' /dev/null; sleep 1",
                    "bis 384 31 '^Sammeldruckvorschau$' \"" + preview + "\"",
                    "kill $P; wait");
                host.RunScript(script, 600000);

                Assert.NotEqual(string.Empty, File.ReadAllText(preview).Trim());
            }
        }
    }
}
