using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The data layer's unlock screen and database migration joined to the data access example (examples/DataAccessHost), on clients of
    /// their own (consultant 35) in the Irw database of the SQL Server stand-in (<see cref="SqlStandIn"/>).
    /// </summary>
    [Collection("DatabaseMode")]
    public class DataAccessUnlockAndMigrationTests
    {
        [Fact]
        public void TheLockScreensUnlockButtonOpensTheUnlockScreenOfTheSelectedConnection()
        {
            Mandant(351, 1);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "freigeben", "35", "1", "20260101");

            Assert.Contains("Entsperren gedrückt", output);
            // The pattern matches a GUID-shaped id: 8 hex digits, a dash, then 27 hex digits or
            // dashes, 36 characters in all.
            Assert.Matches(new Regex("Freigabe geöffnet: [0-9a-f]{8}-[0-9a-f-]{27}, Benutzer: "), output);
            Assert.Contains("Freigabe geschlossen", output);
            Assert.Contains("Zugriffsrecht freigegeben", output);
        }

        [Fact]
        public void AnOlderDatabaseVersionIsMigratedThroughDimitraUnlessATransformationLockForbidsIt()
        {
            Mandant(352, 2);
            // Replaces the host's row in u_irw_DbVersion with version 20090416 and 2, so the host
            // finds an older database version than it expects.
            SqlStandIn.Shared.Execute("Irw", "DELETE FROM TORDEREL.u_irw_DbVersion WHERE Projekt = 'DataAccessHost'; INSERT INTO TORDEREL.u_irw_DbVersion VALUES ('DataAccessHost', '20090416', '2', 'DataAccessHost')");
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "migrieren", "35", "2", "20260101");

            Assert.Contains("DetachDatabasesOnRemovableMedia: True", output);
            Assert.Contains("ExecuteDimitra(dpsetupdata.xml): False", output);
            // The check against 20090416/3 is expected to fail in the migration itself.
            Assert.Contains("CheckDatabaseVersion DataAccessHost 20090416/3: abgelehnt (DimitraTrafoException: DataAccess/Versioning: Problems with DIMITRA-Trafo!)", output);
            Assert.Contains("mit IrwTrafoSperre.lck: abgelehnt (DimitraTrafoException: DataAccess/Versioning: Datenbank darf nicht trafiert werden (IrwTrafoSperre.lck)!)", output);
        }

        /// <summary>A client of the accounting program (consultant 35) with the fiscal year 2026.</summary>
        private static void Mandant(int mdtId, int mandant)
        {
            // Seeds only the client and its fiscal year; these tests need no cases.
            SqlStandIn.Shared.Execute("Irw", string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES ({0}, 35, {1}, 0, N'Mandant {1}');"
                + " INSERT INTO TORDEREL.u_dzs_MdtWJ (MdtId, WJ, WjBeg, WjEnd) VALUES ({0}, 20260101, 20260101, 20261231);", mdtId, mandant));
        }
    }
}
