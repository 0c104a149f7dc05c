using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The dunning text blocks on the SQL Server stand-in, as the print example (examples/PrintHost) keeps them for a
    /// client's year: IrwDruck's block service (RdlBausteinService) creates, writes and reads them in
    /// u_irw_ReportBausteine; a second block of the same name is refused. The block editor then opens on them (on an X
    /// server of its own, driven with xdotool): a block's text changed and Abbrechen ask whether to save (the question's
    /// caption and text are the names of the resources of "Torderel.Irw.Basis"), and Yes saves the changed text.
    /// </summary>
    [Collection("DatabaseMode")]
    public class DunningTextBlockTests
    {
        [Fact]
        public void DunningTextBlocksOfAClientAreWrittenReadAndNotDoubled()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            string script = "mono PrintHost.exe -S bausteine Mahn 12 346 20260101 'Erinnerung=Bitte begleichen Sie den offenen Betrag.' "
                + "'Letzte=Letzte Mahnung vor dem Inkasso.' Erinnerung=Doppelt & P=$!; trap 'kill $P' EXIT; trap 'exit 1' TERM; "
                + "until W=$(xdotool search --name '^Bausteine verwalten$'); do sleep 1; done; "
                + "until xdotool search --name '^deckWorkspaceEditBaustein$'; do xdotool mousemove --window $W 75 89 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1 sleep 1; done; "
                + "xdotool mousemove --window $W 436 146 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1 sleep 0.5 type ' Danke.'; "
                + "until xdotool search --name '^Yes$'; do kill -0 $P || exit 1; xdotool mousemove --window $W 870 570 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1 sleep 1; done; "
                + "echo \"Frage: $(xdotool search --name 'Presentation.Save$' getwindowname)\"; "
                + "while kill -0 $P; do xdotool mousemove --window $W 505 470 sleep 0.3 mousedown 1 sleep 0.15 mouseup 1 sleep 1; done; wait $P";
            Tuple<int, string> run = PrintTemplateDialogTests.RunScript(script, Path.Combine(standIn.Directory, "Bausteine-" + Guid.NewGuid().ToString("N")), null);
            Assert.True(run.Item1 == 0, run.Item2);
            string output = run.Item2;

            Assert.Contains("Baustein Erinnerung: Baustein existiert bereits. Baustein nicht möglich", output);
            Assert.Contains("  Baustein Mahn/Letzte (de-DE): Letzte Mahnung vor dem Inkasso.", output);
            Assert.Contains("Frage: Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation.Save" + Environment.NewLine, output);
            List<object[]> rows = standIn.Query("Irw", "SELECT MdtId, Herkunft, NameIntern, Rdl FROM TORDEREL.u_irw_ReportBausteine"
                + " WHERE Anwendung = 'Mahn' AND WJ = 20260101 ORDER BY NameIntern");
            Assert.Equal(2, rows.Count);
            Assert.Equal(new object[] { 3, "I", "Erinnerung" }, rows[0].Take(3));
            Assert.Equal("Letzte", rows[1][2]);

            // The first block of the tree got the changed text.
            Assert.Single(rows, r => ((string)r[3]).EndsWith(" Danke."));
            Assert.Equal(new[] { "Bitte begleichen Sie den offenen Betrag.", "Letzte Mahnung vor dem Inkasso." }, rows.Select(r => ((string)r[3]).Replace(" Danke.", "")));
        }
    }
}
