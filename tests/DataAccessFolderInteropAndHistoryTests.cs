/*
 * Runs the DataAccessHost example against the Irw database through SqlStandIn.Shared for the jobs
 * datenpfad, fremdzugriff, anweisungen and versionen, then looks for lines in its text output.
 * Before each run, Mandant seeds a client of its own under consultant 36 with a distinct MdtId, so
 * tests in the shared DatabaseMode collection read only their own rows. Some tests add cases to
 * u_tm_Verwaltung before the run. The host is given the job, the consultant, the client number and
 * the fiscal year start, and finds the seeded client by these.
 */
using System.Globalization;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The data layer's purposes joined to the data access example (examples/DataAccessHost): databases of a folder,
    /// access permits through the COM interop, APPLY and data elements, the history of a value, on clients of their own (consultant 36) in the Irw database of the
    /// SQL Server stand-in (<see cref="SqlStandIn"/>).
    /// </summary>
    [Collection("DatabaseMode")]
    public class DataAccessFolderInteropAndHistoryTests
    {
        [Fact]
        public void ADatabaseWithItsFilesInAFolderIsDetachedAttachedAgainAndDeletedWithTheFolder()
        {
            Mandant(361, 1);
            // Consultant 36 and client 1 match the row Mandant(361, 1) wrote, so the database
            // names end in 36_1. A name with an extra x deletes nothing and leaves the real
            // database on the server.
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
            // The lock names the MdtId 362 rather than the pair 36/2, so the interop resolves the
            // consultant and client number through the seeded u_dzs_MdtIdTab row.
            Assert.Contains("gesperrt: IRW.MDT.362.WJ.20260101 (DataAccessHost.DatenWorkItem)", output);
            // A bare four-digit year start is turned down with a nonzero result and a message, not
            // with an exception.
            Assert.Contains("AccessManagerInterop.GetNewAccessPermit(36/2, 2026): 0x80004005 wjBeginn must be JJJJMMTT", output);
        }

        [Fact]
        public void EachCaseIsAppliedToTheCaseBeforeItAndADataElementNamesItsValue()
        {
            Mandant(363, 3);
            // The cases are LfdNr 1, 2 and 4. With 3 missing, a predecessor is the next lower
            // existing number, so CROSS pairs 2 with 1 and 4 with 2, and OUTER also keeps 1 with
            // no predecessor.
            SqlStandIn.Shared.Execute("Irw", "INSERT INTO TORDEREL.u_tm_Verwaltung (MdtId, WJ, InsVersion, DelVersion, LfdNr, Dateiname, Betrag, Erstellung, Bearbeitet)"
                + " VALUES (363, 20260101, 1, 2147483647, 1, 'UStVA-01.eor', 50, '2026-02-10', '2026-02-10'), (363, 20260101, 1, 2147483647, 2, 'UStVA-02.eor', 500, '2026-03-10', '2026-03-10'),"
                + " (363, 20260101, 1, 2147483647, 4, 'UStVA-04.eor', 5000, '2026-05-10', '2026-05-10')");
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "anweisungen", "36", "3", "20260101");

            Assert.Contains("CreateApply CROSS (Vorgänger): 2<-1, 4<-2", output);
            Assert.Contains("CreateApply ohne angewandte Quelle: abgelehnt (applySource)", output);
            Assert.Contains("CreateApply OUTER (Vorgänger): 1<-, 2<-1, 4<-2", output);
            Assert.Contains("GetDataelementSingleValue(4101, 1): Berichtigte Anmeldung, (4101, 7): kein Wert", output);
        }

        [Fact]
        public void TheHistoryOfANameMergesItsPeriodsNewestFirst()
        {
            Mandant(364, 4);
            // The single case starts with InsVersion 0. The expected history of Dateiname lists
            // the later name first, with periods that follow on without a gap, while DatumVon,
            // which has no change, yields none.
            SqlStandIn.Shared.Execute("Irw", "INSERT INTO TORDEREL.u_tm_Verwaltung (MdtId, WJ, InsVersion, DelVersion, LfdNr, Dateiname, Betrag, Erstellung, Bearbeitet)"
                + " VALUES (364, 20260101, 0, 2147483647, 1, 'UStVA-01.eor', 50, '2026-02-10', '2026-02-10')");
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "versionen", "36", "4", "20260101");

            Assert.Contains("ValidHistoryService.Get(Namensstände, Dateiname): Version-2.eor 20260701-20261231, Version-1.eor 20260101-20260630", output);
            Assert.Contains("ValidHistoryService.Get(Namensstände, DatumVon): keine Historie", output);
        }

        /// <summary>A client of the accounting program (consultant 36) with the fiscal year 2026.</summary>
        private static void Mandant(int mdtId, int mandant)
        {
            // InvariantCulture keeps the formatted numbers free of culture marks. Index {1} is
            // both the client number and part of the name, and the client gets one fiscal year
            // row.
            SqlStandIn.Shared.Execute("Irw", string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES ({0}, 36, {1}, 0, N'Mandant {1}');"
                + " INSERT INTO TORDEREL.u_dzs_MdtWJ (MdtId, WJ, WjBeg, WjEnd) VALUES ({0}, 20260101, 20260101, 20261231);", mdtId, mandant));
        }
    }
}
