using System;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.StatementManager;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The data layer's purposes (Torderel.Irw.SystemComponents.Common.*, .Data.*) joined to the data access example (examples/DataAccessHost), a job per group,
    /// on clients of their own (consultant 34) in the Irw database of the SQL Server stand-in (<see cref="SqlStandIn"/>).
    /// </summary>
    [Collection("DatabaseMode")]
    public class DataAccessJoinTests
    {
        [Fact]
        public void ReadsAndWritesCountEnumerateInsertChangeAndBulkUpdateTheCases()
        {
            // MdtId 341 with client number 1 matches the "34", "1" passed to the host; every test
            // uses a different MdtId so their rows never meet.
            Mandant(341, 1);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "schreiben", "34", "1", "20260101");

            Assert.Contains("Count: 3, ReadAll: 3", output);
            // The sum is the three seeded amounts: 80 + 250.50 + 1300 = 1630.50.
            Assert.Contains("ForEach: 3 Fälle, Summe 1630.50", output);
            Assert.Contains("ReadStP p_tm_Verwaltung_Aktuell(1, 2, 3): 3 Fälle, Parameter @MdtId, @WJ", output);
            Assert.Contains("CreateIdentifierAsync (2 Nummern): 4", output);
            Assert.Contains("WriteList (Betrag + 100): 2", output);
            // LfdNr 4 and 5 follow the seeded 1 to 3, so these are rows the host itself inserted
            // and then changed.
            Assert.Contains("danach: LfdNr 4: Neu-4.eor, 142.10, /; LfdNr 5: Neu-5.eor, 157.90, /", output);
            Assert.Contains("UpdateDataBulk: 2", output);
            // The bulk update with a callback is expected to be refused, while the plain one above
            // reports 2 rows.
            Assert.Contains("UpdateDataBulk mit Rückruf: abgelehnt", output);
            Assert.Contains("danach: 4 Sammelaenderung; 5 Sammelaenderung", output);
        }

        [Fact]
        public void VirtualListsArePortionedByDateTextAndAmountAndReadAroundARow()
        {
            Mandant(342, 2);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "virtuell", "34", "2", "20260101");

            // The seeded rows rise in creation date (2026-11-10, 2026-12-10, 2027-01-10), file
            // name (UStVA-10 to -12) and amount (80, 250.50, 1300) alike, so each descending order
            // gives 3, 2, 1.
            Assert.Contains("Virtuell nach Erstellung absteigend: 3, 2, 1", output);
            Assert.Contains("Virtuell nach Dateiname absteigend: 3, 2, 1", output);
            Assert.Contains("Virtuell nach Betrag absteigend: 3, 2, 1", output);
            Assert.Contains("ReadWithStartingRow ab LfdNr 2: 2, 3", output);
            Assert.Contains("ReadDataSurroundingRow um LfdNr 2: 1, 2, 3", output);
            Assert.Contains("ReadBelegKeyRow LfdNr 2: 2", output);
            Assert.Contains("CreateVirtualListExt (FallListe): 3 Fälle, erster LfdNr 1", output);
            Assert.Contains("CreateEmptyVirtualList: 0 Fälle", output);
            // UStVA-10.eor is row 1's seeded file name, so the rename hit row 1 and left the count
            // at 3.
            Assert.Contains("vorher UStVA-10.eor, danach Umbenannt-1.eor (3 Fälle)", output);
            Assert.Contains("Sortierfelder neben der Anweisung: abgelehnt", output);
        }

        [Fact]
        public void AVirtualListByAmountKeepsARefundOfWholeThousands()
        {
            Mandant(340, 10);
            // With row 2 set to -3000 the amounts are 80, -3000 and 1300, so descending by amount
            // gives 3 (1300), 1 (80), 2 (-3000).
            SqlStandIn.Shared.Execute("Irw", "UPDATE TORDEREL.u_tm_Verwaltung SET Betrag = -3000 WHERE MdtId = 340 AND LfdNr = 2");
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "virtuell", "34", "10", "20260101");

            Assert.Contains("Virtuell nach Betrag absteigend: 3, 1, 2", output);
        }

        /// <summary>A list's own portion size and count are its own: the configured setup keeps them for the lists after it.</summary>
        [Fact]
        public void AVirtualListsOwnPortionSizeLeavesTheConfiguredSetupAsItIs()
        {
            // Runs in-process against a fresh VirtualReaderSetup; no database rows are involved.
            var special = new SpecialDataAccessService(new WorkItem()) { Setup = new VirtualReaderSetup() };
            var parameter = new VirtualListParams
            {
                Statement = new ExtendedSqlStatementService(null, new SqlStatementService()).CreateExtendedSelectStatement(),
                CustomPortionSize = 2,
                CustomPortionCount = 3
            };
            // The parameters ask for portions of 2 rows and 3 portions, which must stay local to
            // this list.
            special.CreateVirtualList<ITmVerwaltungList, ITmVerwaltung>(new Context("Sql"), parameter, null);

            // The setup must still report 1000 and 10 after the call, not the 2 and 3 from the
            // parameters.
            Assert.Equal(1000, special.Setup.PortionInfo.PortionSize);
            Assert.Equal(10, special.Setup.PortionInfo.PortionCount);
        }

        [Fact]
        public void AUsersFilterBecomesConditionsOfReadsStatementsAndVirtualLists()
        {
            Mandant(343, 3);
            // The arguments after the fiscal year form the filter: field, operator and value, then
            // "oder" joining a second field, operator and value.
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "filtern", "34", "3", "20260101", "Betrag", "Less", "100", "oder", "Dateiname", "EndsWith", "12.eor");

            // The operator given as "Less" is printed as "Smaller" in the filter text.
            Assert.Contains("Filter: ((TmVerwaltung.Betrag Smaller 100) Or (TmVerwaltung.Dateiname EndsWith 12.eor))", output);
            // Amount below 100 matches row 1 (80) and a name ending in 12.eor matches row 3, hence
            // 1, 3.
            Assert.Contains("Convert: 1, 3", output);
            Assert.Contains("MergeFilterToStatement: 1, 3", output);
            Assert.Contains("Virtuelle Liste aus dem Filter: 1, 3", output);
            // The service's own condition keeps amounts of at least 100: 250.50 and 1300, rows 2
            // and 3.
            Assert.Contains("Virtuelle Liste des Dienstes (Betrag >= 100): 2, 3", output);
        }

        [Fact]
        public void OlderVersionsOfARenamedCaseAreRead()
        {
            Mandant(344, 4);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "versionen", "34", "4", "20260101");

            // Takes the first output line starting with "Umbenannt in Transaktion" and splits it
            // at spaces; the fourth token is parsed as an integer, so a missing line or a
            // non-number fails the test here.
            string[] stand = output.Split('\n').First(l => l.StartsWith("Umbenannt in Transaktion", StringComparison.Ordinal)).Split(' ');
            int erste = int.Parse(stand[3], CultureInfo.InvariantCulture);
            // Version 0 is the seeded InsVersion, so it still shows the seeded file name.
            Assert.Contains("ReadOlderVersion (Stand 0): UStVA-10.eor", output);
            Assert.Contains("ReadOlderVersion (Stand " + erste + "): Version-1.eor", output);
            Assert.Contains("Aktuell: Version-2.eor", output);
            // The sixth token is trimmed because splitting at '\n' leaves a trailing '\r' on lines
            // ended by "\r\n".
            Assert.Contains("Versiondat (Tabelle 0): in der Transaktion " + stand[5].Trim() + ", danach " + stand[5].Trim(), output);
            // Only the start of the refusal message is checked.
            Assert.Contains("Delta ohne Stand der Liste: abgelehnt (VersionOfList is null.", output);
        }

        [Fact]
        public void CachesKeepTheCasesUntilANewerDataVersionReadsThem()
        {
            Mandant(345, 5);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "zwischenspeichern", "34", "5", "20260101");

            Assert.Contains("DataCacheManager.GetCache(Faelle): 3 Fälle, derselbe Speicher True, enthalten True", output);
            Assert.Contains("entfernt: enthalten False", output);
            Assert.Contains("MemoryCacheService: MemoryCacheService, 20 MB, 2 %, alle 00:00:30", output);
            Assert.Contains("Sitzung ohne Anweisung: 3 Fälle, mit Filter (Betrag >= 100): 2", output);
            // After the host adds case 103, the cached sets still report 3 and 2 cases.
            Assert.Contains("nach neuem Fall 103: zwischengespeichert 3 und 2", output);
            // The "): 3" must appear after the marker "neu gelesen (mit Filter"; if the marker is
            // missing, IndexOf gives -1 and Substring throws, failing the test.
            Assert.Contains("): 3", output.Substring(output.IndexOf("neu gelesen (mit Filter", StringComparison.Ordinal)));
        }

        [Fact]
        public void AsynchronousReadsAndABackgroundWorkersCallbackReturnTheCases()
        {
            Mandant(346, 6);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "asynchron", "34", "6", "20260101");

            // MAX over 80, 250.50 and 1300 is 1300.00, and amounts of at least 100 are rows 2 and
            // 3.
            Assert.Contains("CountAsync: 3, ReadAsync (Betrag >= 100): 2, 3, ExecuteScalarAsync MAX(Betrag): 1300.00", output);
            Assert.Contains("AsyncSqlDataAccessService: ExecuteReaderAsync 3 Zeilen, ExecuteStoredProcedureDTAsync 3 Zeilen, ReadStPAsync 1, 2, 3", output);
            Assert.Contains("ExecuteStoredProcedureAsync mit Rückruf: Nummer 1, Fehler keiner, im Thread der Shell True", output);
            // A cancelled read is expected to end in a TaskCanceledException.
            Assert.Contains("ReadAsync nach Abbruch: TaskCanceledException", output);
        }

        [Fact]
        public void ExtendedStatementsAndTheMetadataReadTheCases()
        {
            Mandant(347, 7);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "anweisungen", "34", "7", "20260101");

            // Below 100 matches row 1 and above 1000 matches row 3; the union returns both.
            Assert.Contains("CreateExtendedUnion (Betrag < 100 oder > 1000): 1, 3", output);
            Assert.Contains("CreateExtendedCaseWhenThen: 1=erster, 2=weiterer, 3=weiterer", output);
            // Excluding rows 1 and 3 leaves only row 2.
            Assert.Contains("BuildNotInCondition (1, 3) mit OPTION: 2 (OPTION (FAST 1) gesendet)", output);
            Assert.Contains("CreateUnsorted: 3 Fälle, ORDER BY keins", output);
            Assert.Contains("Sortierfeld in unsortierter Anweisung: abgelehnt", output);
            Assert.Contains("SynchronizeSelectFieldsWithMetadata: 36 Felder", output);
            // The primary key is built from four columns out of the 36.
            Assert.Contains("CreateTableColumnsUsingMetaData: 36 Spalten, SetPrimaryKey: 4 (MdtId, WJ, LfdNr, InsVersion)", output);
        }

        [Fact]
        public void AnAccessPermitIsTakenByDataPathAsAProgramWithoutAContextTakesIt()
        {
            Mandant(348, 8);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "fremdzugriff", "34", "8", "20260101");

            Assert.Contains("GetNewAccessPermit(Datenpfad, DataAccessHost, DataAccessHost.Datenpfad, Import): Verbindung", output);
            Assert.Contains("gesperrt: IRW.DATEN.Import (DataAccessHost.Datenpfad)", output);
            // A permit that names a client is expected to be refused with an ArgumentException
            // when taken through the data path.
            Assert.Contains("Recht mit Mandant über den Datenpfad: abgelehnt (ArgumentException)", output);
        }

        [Fact]
        public void TheDataPathAndItsDatabasePassTheirChecks()
        {
            Mandant(349, 9);
            string output = SqlStandIn.Shared.Run("DataAccessHost", "-S", "datenpfad", "34", "9", "20260101");

            // Only the end of the line after the data path is checked.
            Assert.Contains("/Daten): True, ClearConnectionPools: True", output);
            Assert.Contains("CheckDatapathExists: True, CheckDatabaseVersion: True, CheckSnapshotIsolation: True, CheckBroker: True", output);
            // A data path that does not exist reports False.
            Assert.Contains("/Daten/fehlt): False", output);
        }

        /// <summary>
        /// A value shown by the raw format apart from the null value is shown as itself, not as the null text: 0.3 with the
        /// null value 0 and two decimals is "0.30"; a value that shows as the null value gets the null text.
        /// </summary>
        [Fact]
        public void AValueTheRawFormatShowsApartFromTheNullValueIsNotShownAsTheNullText()
        {
            // The invariant culture gives "." as the decimal separator, so the expected texts hold
            // on any machine.
            var converter = new KrwValueConverter(null, "{0:0.00}", null) { NullValue = 0, NullText = "-", Culture = CultureInfo.InvariantCulture };

            Assert.Equal("0.30", converter.ConvertTo(null, CultureInfo.InvariantCulture, 0.3, typeof(string)));
            Assert.Equal("-", converter.ConvertTo(null, CultureInfo.InvariantCulture, 0.0, typeof(string)));
        }

        /// <summary>A client of the accounting program (consultant 34) with the fiscal year 2026 and three cases (80.00, 250.50, 1300.00).</summary>
        private static void Mandant(int mdtId, int mandant)
        {
            // Each client gets one fiscal year and three cases with LfdNr 1 to 3, all with
            // InsVersion 0 and DelVersion int.MaxValue; {0} is the MdtId and {1} the client
            // number, which also goes into the name.
            string sql = string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES ({0}, 34, {1}, 0, N'Mandant {1}');"
                + " INSERT INTO TORDEREL.u_dzs_MdtWJ (MdtId, WJ, WjBeg, WjEnd) VALUES ({0}, 20260101, 20260101, 20261231);"
                + " INSERT INTO TORDEREL.u_tm_Verwaltung (MdtId, WJ, InsVersion, DelVersion, LfdNr, Dateiname, Betrag, Erstellung, Bearbeitet)"
                + " VALUES ({0}, 20260101, 0, 2147483647, 1, 'UStVA-10.eor', 80, '2026-11-10', '2026-11-10'), ({0}, 20260101, 0, 2147483647, 2, 'UStVA-11.eor', 250.50, '2026-12-10', '2026-12-10'),"
                + " ({0}, 20260101, 0, 2147483647, 3, 'UStVA-12.eor', 1300, '2027-01-10', '2027-01-10')", mdtId, mandant);
            // Nothing is removed afterwards, so a MdtId can be seeded only once per database.
            SqlStandIn.Shared.Execute("Irw", sql);
        }
    }
}
