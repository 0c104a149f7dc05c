using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The rest of the data layer's purposes joined to the data access example (examples/DataAccessHost), on clients of
    /// their own (consultant 35) in the Irw database of the SQL Server stand-in (<see cref="SqlStandIn"/>).
    /// </summary>
    [Collection("DatabaseMode")]
    public class DataAccessJoin2Tests
    {
        [Fact]
        public void TheLockScreensUnlockButtonOpensTheUnlockScreenOfTheSelectedConnection()
        {
            Mandant(351, 1);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "freigeben", "35", "1", "20260101");

            Assert.Contains("Entsperren gedrückt", output);
            Assert.Matches(new Regex("Freigabe geöffnet: [0-9a-f]{8}-[0-9a-f-]{27}, Benutzer: "), output);
            Assert.Contains("Freigabe geschlossen", output);
            Assert.Contains("Zugriffsrecht freigegeben", output);
        }

        /// <summary>A client of the accounting program (consultant 35) with the fiscal year 2026.</summary>
        private static void Mandant(int mdtId, int mandant)
        {
            SqlStandIn.Shared.Execute("Irw", string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES ({0}, 35, {1}, 0, N'Mandant {1}');"
                + " INSERT INTO TORDEREL.u_dzs_MdtWJ (MdtId, WJ, WjBeg, WjEnd) VALUES ({0}, 20260101, 20260101, 20261231);", mdtId, mandant));
        }
    }
}
