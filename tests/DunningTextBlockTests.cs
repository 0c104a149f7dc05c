using System.Collections.Generic;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Job 20's dunning text blocks on the SQL Server stand-in, as the print example (examples/PrintHost) keeps them for a
    /// client's year: IrwDruck's block service (025 RdlBausteinService) creates, writes and reads them in
    /// u_irw_ReportBausteine; a second block of the same name is refused.
    /// </summary>
    [Collection("DatabaseMode")]
    public class DunningTextBlockTests
    {
        [Fact]
        public void DunningTextBlocksOfAClientAreWrittenReadAndNotDoubled()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            string output = standIn.RunUntil("PrintHost", "Baustein-Editor", "-S", "bausteine", "Mahn", "12", "346", "20260101",
                "Erinnerung=Bitte begleichen Sie den offenen Betrag.", "Letzte=Letzte Mahnung vor dem Inkasso.", "Erinnerung=Doppelt");

            Assert.Contains("Baustein Erinnerung: Baustein existiert bereits. Baustein nicht möglich", output);
            Assert.Contains("  Baustein Mahn/Letzte (de-DE): Letzte Mahnung vor dem Inkasso.", output);
            List<object[]> rows = standIn.Query("Irw", "SELECT MdtId, Herkunft, NameIntern, Rdl FROM TORDEREL.u_irw_ReportBausteine"
                + " WHERE Anwendung = 'Mahn' AND WJ = 20260101 ORDER BY NameIntern");
            Assert.Equal(2, rows.Count);
            Assert.Equal(new object[] { 3, "I", "Erinnerung", "Bitte begleichen Sie den offenen Betrag." }, rows[0]);
            Assert.Equal("Letzte", rows[1][2]);
        }
    }
}
