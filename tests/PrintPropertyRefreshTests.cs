using System;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The Übernehmen of the report's properties window (GroupWorkspace) without UebernehmenSpezial: it runs the
    /// action View.Refresh, which the print job (PrintNowWorkItem.OnActionRefreshList) takes for a job with
    /// BereichsRefresh, run through the print example (examples/PrintHost) as its user runs it.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintPropertyRefreshTests
    {
        /// <summary>
        /// report Druck/Auswahl as a preview with UKU,BereichsRefresh: "Betrag ab" 100 and Übernehmen refresh the preview,
        /// whose data component asks the host's bookings service again, now for the bookings of 100.00 and more.
        /// </summary>
        [Fact]
        public void UebernehmenThroughViewRefreshRefreshesThePreview()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;5.50", "Bohrer;1;120.00", "Hammer;2;45.00", "Saege;1;250.00");
                string log = Path.Combine(host.Directory, "host.log");

                // Once the preview has its bookings (ab 10), the amount is typed into the field (top right of the window)
                // and Übernehmen (bottom right) clicked, again every few seconds until the host was asked for ab 100.
                string script = host.Write("uebernehmen.sh",
                    "mono \"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe")) +
                    "\" -S report Druck/Auswahl \"" + data + "\" Preview \"" + Path.Combine(host.Directory, "out") + "\" UKU,BereichsRefresh > \"" + log + "\" 2>&1 &",
                    "P=$!",
                    "for i in $(seq 60); do",
                    "  grep -q 'Buchungen ab 100:' \"" + log + "\" && break",
                    "  W=$(xdotool search --onlyvisible --name 'ApplicationProfile' | head -1)",
                    "  if [ -n \"$W\" ] && grep -q 'Buchungen ab 10:' \"" + log + "\"; then",
                    "    eval $(xdotool getwindowgeometry --shell $W)",
                    "    xdotool mousemove --window $W $((WIDTH-166)) 144 mousedown 1; sleep 0.15; xdotool mouseup 1",
                    "    xdotool key ctrl+a BackSpace BackSpace BackSpace BackSpace; xdotool type 100",
                    "    xdotool mousemove --window $W $((WIDTH-141)) $((HEIGHT-28)) mousedown 1; sleep 0.15; xdotool mouseup 1",
                    "  fi",
                    "  sleep 5",
                    "done",
                    "kill $P",
                    "cat \"" + log + "\"");
                string output = host.RunScript(script, 400000);

                Assert.Contains("Buchungen ab 10: 3", output);
                Assert.True(output.Contains("Buchungen ab 100: 2"), output);
            }
        }
    }
}
