using System.Globalization;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The data layer's purposes joined to the data access example (examples/DataAccessHost) last: databases of a folder
    /// and access permits through the COM interop, on clients of their own (consultant 36) in the Irw database of the
    /// SQL Server stand-in (<see cref="SqlStandIn"/>).
    /// </summary>
    [Collection("DatabaseMode")]
    public class DataAccessJoin3Tests
    {
        [Fact]
        public void ADatabaseWithItsFilesInAFolderIsDetachedAttachedAgainAndDeletedWithTheFolder()
        {
            Mandant(361, 1);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "datenpfad", "36", "1", "20260101");

            Assert.Contains("Altbestand36_1 angelegt: Altbestand36_1.mdf, Altbestand36_1_log.ldf", output);
            Assert.Contains("DetachDatabases(Altbestand36_1): True, auf dem Server: False, Dateien: 2", output);
            Assert.Contains("wieder angehängt: True, Zeilen: 1", output);
            Assert.Contains("DeleteAllDBInPath(Altbestand36_1x): False, auf dem Server: True", output);
            Assert.Contains("DeleteAllDBInPath(Altbestand36_1): True, auf dem Server: False, Ordner: False", output);
        }

        [Fact]
        public void AProgramOutsideDotNetTakesAPermitThroughTheComInteropsOwnServiceProvider()
        {
            Mandant(362, 2);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "fremdzugriff", "36", "2", "20260101");

            Assert.Contains("AccessManagerInterop.GetNewAccessPermit(36/2, 20260101): 0x00000000", output);
            Assert.Contains("gesperrt: IRW.MDT.362.WJ.20260101 (DataAccessHost.DatenWorkItem)", output);
            Assert.Contains("AccessManagerInterop.GetNewAccessPermit(36/2, 2026): 0x80004005 wjBeginn must be JJJJMMTT", output);
        }

        /// <summary>A client of the accounting program (consultant 36) with the fiscal year 2026.</summary>
        private static void Mandant(int mdtId, int mandant)
        {
            SqlStandIn.Shared.Execute("Irw", string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES ({0}, 36, {1}, 0, N'Mandant {1}');"
                + " INSERT INTO TORDEREL.u_dzs_MdtWJ (MdtId, WJ, WjBeg, WjEnd) VALUES ({0}, 20260101, 20260101, 20261231);", mdtId, mandant));
        }
    }
}
