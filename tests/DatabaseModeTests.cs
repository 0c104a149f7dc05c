/*
 * End-to-end tests of the Telemodul's database mode. A class fixture starts a SQL server process
 * on a free port with the program's schema, seeds client 12/345 with its fiscal year, and writes
 * office settings that turn on database handover. It also sets environment variables so this
 * process and every host process it starts reach that server. Each test hands a case over by
 * running the COM host in its own mono process, then either checks rows through the fixture's
 * Query or drives the welcome work item through reflection to open, send, reprint, preview or
 * delete the case. Dispose restores the variables and stops the server.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Framework.Data;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Runs alone: it points the process (and the programs it starts) at its SQL server.
    /// </summary>
    [CollectionDefinition("DatabaseMode", DisableParallelization = true)]
    public class DatabaseModeCollection
    {
    }

    /// <summary>
    /// The Telemodul in database mode (the office's settings choose the database) against the SQL
    /// Server stand-in (stubs/SqlServer), which the fixture starts on a free port with the program's
    /// schema; the accounting program's client 12/345 has the fiscal year 2026. The accounting
    /// program's part is played by the COM example (examples/TelemodulHost) in a process of its own.
    /// </summary>
    [Collection("DatabaseMode")]
    public class DatabaseModeTests : IClassFixture<DatabaseModeTests.StartedInDatabaseMode>
    {
        /// <summary>
        /// Template of a handed-over case. {0} is the amount, so string.Format(Case, "1234") yields
        /// &lt;BETRAG&gt;1234&lt;/BETRAG&gt;. KUNDENINFO 12/345/2026 selects client 12/345 and year
        /// 2026, and JAHR 26 with ZEITRAUM 11 gives the period. Tests that need another client or
        /// period change the formatted text with Replace. The template has no literal braces, so
        /// string.Format accepts it.
        /// </summary>
        private const string Case =
            "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><ERKLAERUNGS_UEBERMITTLUNG><VORSATZ><DATUM_ERSTELLUNG>2026-12-01</DATUM_ERSTELLUNG>"
            + "<UHRZEIT_ERSTELLUNG>10:15:00</UHRZEIT_ERSTELLUNG></VORSATZ><INFO_DATEN><ANMELDUNGSTYP>Umsatzsteuer-Voranmeldung</ANMELDUNGSTYP>"
            + "<KUNDENINFO>12/345/2026</KUNDENINFO><BETRAG>{0}</BETRAG></INFO_DATEN><DATENSATZSTAT><ORDNUNGSNUMMER><FINANZAMTSNUMMER>9181</FINANZAMTSNUMMER>"
            + "<BEZIRKSNUMMER>0815</BEZIRKSNUMMER><UNTERSCHEIDUNGSNUMMER>0815</UNTERSCHEIDUNGSNUMMER><PRUEFZIFFER>5</PRUEFZIFFER></ORDNUNGSNUMMER><VA_ZEITRAUM><JAHR>26</JAHR>"
            + "<ZEITRAUM>11</ZEITRAUM></VA_ZEITRAUM></DATENSATZSTAT></ERKLAERUNGS_UEBERMITTLUNG>";

        /// <summary>
        /// Shared by all tests of the class, so rows written by one test stay for the next. Each
        /// test therefore uses its own file name and selects its rows by Dateiname.
        /// </summary>
        private readonly StartedInDatabaseMode started;

        public DatabaseModeTests(StartedInDatabaseMode started)
        {
            this.started = started;
        }

        /// <summary>
        /// The case is stored as a row of its client and fiscal year (drawn from the accounting
        /// program's clients) with the next number of the pool, and read back from the database.
        /// </summary>
        [Fact]
        public void ACaseHandedOverIsStoredAsARowOfItsClientAndReadBack()
        {
            // Writes UStVA-11.xml with amount 1234 into the fixture's directory and runs the host
            // on it.
            string output = this.started.RunHost("UStVA-11.xml", "1234");

            // The host prints each call with its result. The handover of this file must report 0,
            // and the database-mode query and the read of the file must report 1.
            Assert.Contains("UStVA-11.xml) = 0", output);
            Assert.Contains("IsDatenbankModusAktiv() = 1", output);
            Assert.Contains("ReadDomFromFile(" + Path.Combine(this.started.Directory, "UStVA-11.xml") + ") = 1", output);
            Assert.Contains("<KUNDENINFO>12/345/2026</KUNDENINFO>", output);
            // The stored row carries the .eor name instead of the .xml one. Single fails if the
            // handover stored no row or more than one.
            object[] row = Assert.Single(this.started.Query("SELECT MdtId, WJ, DelVersion, Berater, Mandant, LfdNr FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-11.eor'"));
            // MdtId 2 and WJ 20260101 are the client and fiscal year seeded by the fixture.
            // DelVersion int.MaxValue marks the current version, as the later tests also assume.
            Assert.Equal(new object[] { 2, 20260101, int.MaxValue, 12, 345 }, row.Take(5));
            // LfdNr must equal the pool's Top for client 2 and year 20260101, so the case number
            // is the last one drawn from that pool.
            Assert.Equal(row[5], this.started.Query("SELECT [Top] FROM TORDEREL.u_dzs_SeqNum WHERE MdtId = 2 AND WJ = 20260101").Single()[0]);
        }

        /// <summary>
        /// A client whose first fiscal year starts late in a month (30 January): its case of February is
        /// stored as a row of that fiscal year.
        /// </summary>
        [Fact]
        public void ACaseOfAFiscalYearStartingLateInAMonthIsStoredInThatYear()
        {
            // Seeds client 3 (12/346), whose only fiscal year runs from 30 January to 31 December
            // and is keyed 20260130.
            this.started.Query("INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES (3, 12, 346, 0, N'Neugründung GmbH');"
                + " INSERT INTO TORDEREL.u_dzs_MdtWJ (MdtId, WJ, WjBeg, WjEnd) VALUES (3, 20260130, 20260130, 20261231)");
            // Amount 850, client 12/346 and period 02. February 2026 lies within
            // 20260130–20261231, so the case belongs to that fiscal year.
            string text = string.Format(Case, "850").Replace("12/345/2026", "12/346/2026").Replace("<ZEITRAUM>11</ZEITRAUM>", "<ZEITRAUM>02</ZEITRAUM>");

            // The text is given directly, so the amount argument is null and unused.
            Assert.Contains("UStVA-02.xml) = 0", this.started.RunHost("UStVA-02.xml", null, text));

            // WJ must be 20260130, the key of the year that starts late, not a calendar start such
            // as 20260101.
            Assert.Equal(new object[] { 3, 20260130 }, Assert.Single(this.started.Query("SELECT MdtId, WJ FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-02.eor'")));
        }

        /// <summary>
        /// Handing over a stored case again closes its current version with the number of the
        /// delete's transaction and inserts the new version under a later transaction; both
        /// transactions are finished as committed.
        /// </summary>
        [Fact]
        public void ACaseHandedOverAgainClosesTheStoredVersionUnderItsTransactionNumber()
        {
            // The same file is handed over twice, first with amount 10 and then with 20, so the
            // second run meets a stored version.
            Assert.Contains("UStVA-Korrektur.xml) = 0", this.started.RunHost("UStVA-Korrektur.xml", "10"));
            Assert.Contains("UStVA-Korrektur.xml) = 0", this.started.RunHost("UStVA-Korrektur.xml", "20"));

            // Joins each version to the transaction that inserted it. Ordering by InsVersion puts
            // the closed, older version first.
            List<object[]> versions = this.started.Query(
                "SELECT v.LfdNr, v.InsVersion, v.DelVersion, v.Betrag, t.Status FROM TORDEREL.u_tm_Verwaltung v"
                + " JOIN TORDEREL.u_irw_Transactions t ON t.TransNo = v.InsVersion WHERE v.Dateiname = 'UStVA-Korrektur.eor' ORDER BY v.InsVersion");
            Assert.Equal(2, versions.Count);
            // Both versions share one LfdNr, so the second handover versioned the same case
            // instead of creating a new one.
            Assert.Equal(versions[0][0], versions[1][0]);
            Assert.Equal(10m, versions[0][3]);
            Assert.Equal(20m, versions[1][3]);
            // Only the newer version stays open.
            Assert.Equal(int.MaxValue, versions[1][2]);
            int closedBy = (int)versions[0][2];
            // The closing number lies strictly between the two inserts. For example, inserts 5 and
            // 7 require a close at 6.
            Assert.InRange(closedBy, (int)versions[0][1] + 1, (int)versions[1][1] - 1);
            // Both inserting transactions must have status 1. The next line checks the same for
            // the closing transaction, which is not part of the join.
            Assert.All(versions, v => Assert.Equal(1, v[4]));
            Assert.Equal(1, this.started.Query("SELECT Status FROM TORDEREL.u_irw_Transactions WHERE TransNo = " + closedBy).Single()[0]);
        }

        /// <summary>
        /// The metadata of the tables comes from the server's catalog views: alias, key, types
        /// (tinyint, a one-character nchar, the decimal's scale) and the version columns.
        /// </summary>
        [Fact]
        public void TheMetadataOfATableIsReadFromTheCatalogUnderItsAlias()
        {
            // Uses the same connection string as Query and keeps only tables whose names begin
            // with "u_". Metadata is keyed by alias, so u_tm_Verwaltung is found as TmVerwaltung.
            var provider = new SqlMetadataProvider(ConnectionManager.BuildConnectionString("Irw.mdf", null, null), new[] { "u_" });

            IDbObjectMetadata table;
            Assert.True(provider.GetMetadata().TryGetValue("TmVerwaltung", out table));

            Assert.Equal("u_tm_Verwaltung", table.Name);
            Assert.True(table.HasVersion && table.HasMdtId && table.HasWJ);
            // The Where keeps only LfdNr, so the check only requires LfdNr to be among the key
            // fields, whatever others the key has.
            Assert.Equal(new[] { "LfdNr" }, table.PrimaryKeyFields.Select(f => f.Name).Where(n => n == "LfdNr"));
            // Single throws if a column is missing or listed twice, so each lookup below also
            // checks that the column exists once.
            Func<string, IColumnMetadata> column = name => table.SortedColumns.Single(c => c.ColumnName == name);
            Assert.Equal("tinyint", column("Berichtigungskennzeichen").SqlType);
            Assert.Equal(1, column("Festschreibestatus").CharLength);
            Assert.Equal(2, column("Betrag").NumericScale);
            Assert.False(column("LfdNr").IsNullable);
        }

        /// <summary>
        /// Datei > Öffnen: a case of the database's list (handed over as the list's OK builds it from the row) is
        /// loaded from its row when it is chosen in the welcome screen's list.
        /// </summary>
        [Fact]
        public void ACaseChosenInTheOpenListIsLoadedFromItsRow()
        {
            // Stores the case with amount 40. The row read next supplies the list entry's fields.
            this.started.RunHost("UStVA-Laden.xml", "40");
            object[] row = this.started.Query("SELECT LfdNr, MdtId, WJ, Berater, Mandant, Jahr FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-Laden.eor'").Single();
            // TelemodulJobsTests provides the program's services and root work item; disposing it
            // tears them down after the test.
            using (var jobs = new TelemodulJobsTests())
            {
                WelcomeWorkItem welcome = NewWelcomeInDatabaseMode(jobs);
                WelcomeView view = welcome.Items.Select(i => i.Value).OfType<WelcomeView>().Single();

                // A one-entry list built from the row's columns in the order of the SELECT, as the
                // open list's OK would build it.
                view.Controller.TmCaseList = new BindingList<TMCase> { new TMCase { Fall = "UStVA-Laden.eor", Id = (int)row[0], MdtId = (int)row[1], WjBegin = (int)row[2], Berater = (int)row[3], Mandant = (int)row[4], Jahr = (int)row[5] } };
                // Calls the grid's protected OnCellDoubleClick for row 0, column 0 through
                // reflection. This acts like a double-click on the only entry without a mouse.
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.Controls.OfType<DataGridView>().Single(), new object[] { new DataGridViewCellEventArgs(0, 0) });

                // The chosen file name and the loaded data are read back from the work item's
                // state under their keys.
                Assert.Equal("UStVA-Laden.eor", welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"]);
                var loaded = (TmXmlTaxData)welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
                // The amount 40 that was handed over comes back from the row.
                Assert.Equal("40", loaded.GetBetrag());
            }
        }

        /// <summary>
        /// Übertragen of a case loaded from its row, with the ELSTER protocol kept as PDF (transfer method 2, protocol 1,
        /// the certificate and its PIN): the row is stored again as a new version with the ticket, the date, the traffic
        /// light and the PDF protocol, byte for byte.
        /// </summary>
        [Fact]
        public void ACaseLoadedFromItsRowIsSentAndStoredAsANewVersionWithTicketAndPdfProtocol()
        {
            // The example case sits four directory levels above the test output directory.
            string example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/TelemodulHost/UStVA-2026-11.xml");
            // Read as ISO-8859-1 so umlauts survive. The text is passed directly, so the amount is
            // null.
            this.started.RunHost("UStVA-Senden.xml", null, File.ReadAllText(example, System.Text.Encoding.GetEncoding("iso-8859-1")));
            object[] row = this.started.Query("SELECT LfdNr, MdtId, WJ, Berater, Mandant, Jahr FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-Senden.eor'").Single();
            string certificate = Path.Combine(this.started.Directory, "zertifikat.pfx");
            var holder = new Torderel.Interop.ERiCCom.tm_zertifikat_parameter_t { name = "Kanzlei" };
            // Creates a certificate file in the fixture directory through the ERiC COM interop
            // with PIN 1234. Transfer later authenticates with this file and PIN.
            new Torderel.Interop.ERiCCom.ERiCClassClass().EricCreateKey("1234", certificate, ref holder);
            using (var jobs = new TelemodulJobsTests())
            {
                WelcomeWorkItem welcome = NewWelcomeInDatabaseMode(jobs);
                var settings = welcome.Services.Get<ITmProgrammEinstellungenService>();
                const string Key = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.";
                // Office settings (context KanzleiRWT) keep database handover on and turn off the
                // update search before each transfer.
                settings.PutUserSettings(new OptionenAllgemeinEorSettings { CheckDatenuebergabeDatenbank = true, CheckBeiJederUebermittlungNachUpdatesSuchen = false }, Key + "OptionenAllgemeinUserSettings.Eor", "KanzleiRWT");
                // User settings (context UserRWT): transfer method 2, protocol 1, authentication
                // through the certificate file created above.
                settings.PutUserSettings(new OptionenVerfahrenUserSettings { RadioUebermittlungsVerfahrenNeu = 2, RadioUebermittlungsProtokollNeu = 1, StrAuthentifizierungsartDatei = certificate }, Key + "OptionenVerfahrenUserSettings.Prg", "UserRWT");
                settings.PutUserSettings(new OptionenAusgabeUserSettings { RadioElsterProtokoll = 1 }, Key + "OptionenAusgabeUserSettings.Prg", "UserRWT");
                WelcomeView view = welcome.Items.Select(i => i.Value).OfType<WelcomeView>().Single();
                // Here the list is set in the work item's state under TmCaseList rather than
                // through the controller's property. The double-click then loads the case from its
                // row.
                welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] = new BindingList<TMCase> { new TMCase { Fall = "UStVA-Senden.eor", Id = (int)row[0], MdtId = (int)row[1], WjBegin = (int)row[2], Berater = (int)row[3], Mandant = (int)row[4], Jahr = (int)row[5] } };
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.Controls.OfType<DataGridView>().Single(), new object[] { new DataGridViewCellEventArgs(0, 0) });

                // AnswerWhile runs the transfer, fills each dialog with the PIN 1234 and returns
                // what the user was told. An empty string means no message came up.
                Assert.Equal(string.Empty, TelemodulJobsTests.AnswerWhile(v => TelemodulJobsTests.Fill(v, "1234"), () => welcome.Services.Get<Torderel.Framework.ActionModel.IActionManager>().GetAction("Torderel.Irw.RWTelemodulPro.User.Transfer").Execute()));
            }

            // Joins the current version to its blob on LfdNr, MdtId and DelVersion, so the PDF
            // must belong to the new version.
            object[] sent = this.started.Query("SELECT v.VersandstatusAmpel, v.Versandstatus, v.Uebermittelt, b.PdfBlob FROM TORDEREL.u_tm_Verwaltung v JOIN TORDEREL.u_tm_Verwaltung_Blob b ON b.LfdNr = v.LfdNr AND b.MdtId = v.MdtId AND b.DelVersion = v.DelVersion"
                + " WHERE v.Dateiname = 'UStVA-Senden.eor' AND v.DelVersion = " + int.MaxValue).Single();
            // Convert.ToInt32 accepts whichever integer type the column yields; the traffic light
            // must be 1.
            Assert.Equal(1, Convert.ToInt32(sent[0]));
            // The status text holds a ticket of 20 lowercase hexadecimal characters.
            Assert.Matches("Transferticket: [0-9a-f]{20}", (string)sent[1]);
            Assert.IsType<DateTime>(sent[2]);
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString((byte[])sent[3]));
            // Decoded with code page 1252 so that the Ü of the protocol's heading matches.
            Assert.Contains("(Übermittlungsprotokoll", System.Text.Encoding.GetEncoding(1252).GetString((byte[])sent[3]));
        }

        /// <summary>
        /// Übertragen of a case loaded from its row, when writing its new version fails as the data layer fails on a
        /// concurrency violation: the user is told that the case could not be written.
        /// </summary>
        [Fact]
        public void ACaseSentWhoseNewVersionCannotBeWrittenSaysSo()
        {
            // Same start as the sending test, under the file name UStVA-Konflikt.xml.
            this.started.RunHost("UStVA-Konflikt.xml", null, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/TelemodulHost/UStVA-2026-11.xml"), System.Text.Encoding.GetEncoding("iso-8859-1")));
            object[] row = this.started.Query("SELECT LfdNr, MdtId, WJ, Berater, Mandant, Jahr FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-Konflikt.eor'").Single();
            string certificate = Path.Combine(this.started.Directory, "zertifikat.pfx");
            var holder = new Torderel.Interop.ERiCCom.tm_zertifikat_parameter_t { name = "Kanzlei" };
            new Torderel.Interop.ERiCCom.ERiCClassClass().EricCreateKey("1234", certificate, ref holder);
            using (var jobs = new TelemodulJobsTests())
            {
                WelcomeWorkItem welcome = NewWelcomeInDatabaseMode(jobs);
                var settings = welcome.Services.Get<ITmProgrammEinstellungenService>();
                const string Key = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.";
                settings.PutUserSettings(new OptionenAllgemeinEorSettings { CheckDatenuebergabeDatenbank = true, CheckBeiJederUebermittlungNachUpdatesSuchen = false }, Key + "OptionenAllgemeinUserSettings.Eor", "KanzleiRWT");
                settings.PutUserSettings(new OptionenVerfahrenUserSettings { RadioUebermittlungsVerfahrenNeu = 2, RadioUebermittlungsProtokollNeu = 1, StrAuthentifizierungsartDatei = certificate }, Key + "OptionenVerfahrenUserSettings.Prg", "UserRWT");
                settings.PutUserSettings(new OptionenAusgabeUserSettings { RadioElsterProtokoll = 1 }, Key + "OptionenAusgabeUserSettings.Prg", "UserRWT");
                // The case service is a private field of the welcome work item. It is replaced
                // after the work item is built and before the case is loaded and sent.
                FieldInfo service = typeof(WelcomeWorkItem).GetField("tmVerwaltungService", BindingFlags.Instance | BindingFlags.NonPublic);
                // The transparent proxy implements ITmVerwaltungService. Write fails, and every
                // other call reaches the original service.
                service.SetValue(welcome, new WriteFailing((ITmVerwaltungService)service.GetValue(welcome)).GetTransparentProxy());
                WelcomeView view = welcome.Items.Select(i => i.Value).OfType<WelcomeView>().Single();
                welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] = new BindingList<TMCase> { new TMCase { Fall = "UStVA-Konflikt.eor", Id = (int)row[0], MdtId = (int)row[1], WjBegin = (int)row[2], Berater = (int)row[3], Mandant = (int)row[4], Jahr = (int)row[5] } };
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.Controls.OfType<DataGridView>().Single(), new object[] { new DataGridViewCellEventArgs(0, 0) });

                // The transfer runs as in the sending test, and what the user is told is kept for
                // the check.
                string said = TelemodulJobsTests.AnswerWhile(v => TelemodulJobsTests.Fill(v, "1234"), () => welcome.Services.Get<Torderel.Framework.ActionModel.IActionManager>().GetAction("Torderel.Irw.RWTelemodulPro.User.Transfer").Execute());

                // The message must begin with this sentence; further detail may follow the space.
                Assert.StartsWith("Fall konnte nicht geschrieben werden. ", said);
            }
        }

        /// <summary>
        /// Erneut drucken of a sent case (its PDF and RTF protocols printed to no copies): the protocols stored in its row
        /// are written to the temp folder byte for byte, those the code page 1252 has no character for as well.
        /// </summary>
        [Fact]
        public void ASentCaseReprintedWritesTheProtocolsOfItsRowByteForByte()
        {
            // Stores the case with amount 70, which is then marked as sent.
            this.started.RunHost("UStVA-Drucken.xml", "70");
            object[] row = this.started.Query("SELECT LfdNr, MdtId, WJ FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-Drucken.eor'").Single();
            // A PDF header followed by every byte from 0x80 to 0xFF, which is 128 bytes from
            // Enumerable.Range(0x80, 0x80). Any re-encoding would change at least one of them.
            byte[] pdf = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n%").Concat(Enumerable.Range(0x80, 0x80).Select(b => (byte)b)).ToArray();
            // The RTF includes 0x81, which code page 1252 leaves undefined, so a round trip
            // through text would not return it unchanged.
            byte[] rtf = System.Text.Encoding.ASCII.GetBytes("{\\rtf1 ").Concat(new byte[] { 0x80, 0x81, 0x84, 0x93, 0xE4 }).Concat(new[] { (byte)'}' }).ToArray();
            // One batch sets the traffic light to 1 and stores both protocols through parameters.
            // Query returns an empty list for statements that read nothing.
            this.started.Query("UPDATE TORDEREL.u_tm_Verwaltung SET VersandstatusAmpel = 1 WHERE LfdNr = " + row[0] + ";"
                + " UPDATE TORDEREL.u_tm_Verwaltung_Blob SET PdfBlob = @pdf, RtfBlob = @rtf WHERE LfdNr = " + row[0], new SqlParameter("@pdf", pdf), new SqlParameter("@rtf", rtf));
            using (var jobs = new TelemodulJobsTests())
            {
                WelcomeWorkItem welcome = NewWelcomeInDatabaseMode(jobs);
                // RadioTorderelProtokoll 1 for the reprint, with no copies printed, as the summary
                // says.
                welcome.Services.Get<ITmProgrammEinstellungenService>().PutUserSettings(new OptionenAusgabeUserSettings { RadioTorderelProtokoll = 1 }, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg", "UserRWT");
                var selection = welcome.WorkItems.AddNew<TmSelectionWorkitem>();
                // The selection work item reaches the welcome work item through this property,
                // which must be set before it is used.
                selection.WelcomeWorkitem = welcome;
                // Calls the selection's private LoadMixEinstellungen through reflection before the
                // reprint is triggered.
                typeof(TmSelectionWorkitem).GetMethod("LoadMixEinstellungen", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(selection, null);

                // The reprint gets only Id, MdtId and WjBegin of the case. No dialog may say
                // anything.
                Assert.Equal(string.Empty, TelemodulJobsTests.AnswerWhile(v => { }, () => selection.OnRePrintClicked(selection, new DataEventArgs<ICollection<TMCase>>(new[] { new TMCase { Id = (int)row[0], MdtId = (int)row[1], WjBegin = (int)row[2] } }))));

                // The protocols are written to the welcome's temp folder under the case's name
                // with .pdf and .rtf.
                string temp = (string)welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TempDir"];
                Assert.Equal(pdf, File.ReadAllBytes(Path.Combine(temp, "UStVA-Drucken.pdf")));
                Assert.Equal(rtf, File.ReadAllBytes(Path.Combine(temp, "UStVA-Drucken.rtf")));
            }
        }

        /// <summary>
        /// Vorschau of a case loaded from its row that holds its sent protocols: the RTF view (protocol 2) and the PDF view
        /// (protocol 1) open the protocols of the row, written byte for byte.
        /// </summary>
        [Fact]
        public void ASentCasePreviewedWritesTheProtocolsOfItsRowByteForByte()
        {
            string example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/TelemodulHost/UStVA-2026-11.xml");
            this.started.RunHost("UStVA-Vorschau.xml", null, File.ReadAllText(example, System.Text.Encoding.GetEncoding("iso-8859-1")));
            object[] row = this.started.Query("SELECT LfdNr, MdtId, WJ, Berater, Mandant, Jahr FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-Vorschau.eor'").Single();
            // The same PDF bytes as in the reprint test.
            byte[] pdf = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n%").Concat(Enumerable.Range(0x80, 0x80).Select(b => (byte)b)).ToArray();
            // Unlike the reprint test, this RTF does not include 0x81.
            byte[] rtf = System.Text.Encoding.ASCII.GetBytes("{\\rtf1 ").Concat(new byte[] { 0x80, 0x84, 0x93, 0xE4 }).Concat(new[] { (byte)'}' }).ToArray();
            // Only the blobs are replaced; the traffic light of the row stays as it was.
            this.started.Query("UPDATE TORDEREL.u_tm_Verwaltung_Blob SET PdfBlob = @pdf, RtfBlob = @rtf WHERE LfdNr = " + row[0], new SqlParameter("@pdf", pdf), new SqlParameter("@rtf", rtf));
            using (var jobs = new TelemodulJobsTests())
            {
                WelcomeWorkItem welcome = NewWelcomeInDatabaseMode(jobs);
                var settings = welcome.Services.Get<ITmProgrammEinstellungenService>();
                const string Key = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg";
                // Protocol 2 makes the preview open the RTF view.
                settings.PutUserSettings(new OptionenVerfahrenUserSettings { RadioUebermittlungsVerfahrenNeu = 2, RadioUebermittlungsProtokollNeu = 2 }, Key, "UserRWT");
                WelcomeView view = welcome.Items.Select(i => i.Value).OfType<WelcomeView>().Single();
                welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] = new BindingList<TMCase> { new TMCase { Fall = "UStVA-Vorschau.eor", Id = (int)row[0], MdtId = (int)row[1], WjBegin = (int)row[2], Berater = (int)row[3], Mandant = (int)row[4], Jahr = (int)row[5] } };
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.Controls.OfType<DataGridView>().Single(), new object[] { new DataGridViewCellEventArgs(0, 0) });
                var preview = welcome.Services.Get<Torderel.Framework.ActionModel.IActionManager>().GetAction("Torderel.Irw.RWTelemodulPro.User.Preview");

                // First preview (RTF). An empty string means no message came up.
                Assert.Equal(string.Empty, TelemodulJobsTests.AnswerWhile(v => { }, () => preview.Execute()));
                // Protocol 1 switches the next preview to the PDF view.
                settings.PutUserSettings(new OptionenVerfahrenUserSettings { RadioUebermittlungsVerfahrenNeu = 2, RadioUebermittlungsProtokollNeu = 1 }, Key, "UserRWT");
                Assert.Equal(string.Empty, TelemodulJobsTests.AnswerWhile(v => { }, () => preview.Execute()));

                string temp = (string)welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TempDir"];
                // Sent protocols get the suffix _gesendet. The PDF lands in the temp folder.
                Assert.Equal(pdf, File.ReadAllBytes(Path.Combine(temp, "UStVA-Vorschau_gesendet.pdf")));
                // The RTF is read from the current working directory, so it is deleted there
                // afterwards.
                Assert.Equal(rtf, File.ReadAllBytes("UStVA-Vorschau_gesendet.rtf"));
                File.Delete("UStVA-Vorschau_gesendet.rtf");
            }
        }

        /// <summary>
        /// Deleting a case in Datei > Öffnen's list deletes it through the data layer: its stored version is closed
        /// under a committed transaction, its blob goes with it, and the list is read again without it.
        /// </summary>
        [Fact]
        public void ACaseDeletedInTheOpenListIsClosedUnderACommittedTransaction()
        {
            // Stores the case with amount 50 before deleting it.
            this.started.RunHost("UStVA-Loeschen.xml", "50");
            object[] row = this.started.Query("SELECT LfdNr, MdtId, WJ FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-Loeschen.eor'").Single();
            using (var jobs = new TelemodulJobsTests())
            {
                var selection = NewWelcomeInDatabaseMode(jobs).WorkItems.AddNew<TmSelectionWorkitem>();
                // AddNew on the welcome's WorkItems makes the welcome the parent, so the cast
                // holds.
                selection.WelcomeWorkitem = (WelcomeWorkItem)selection.Parent;

                // Deletes the one case identified by Id, MdtId and WjBegin.
                selection.OnLoeschenClicked(selection, new DataEventArgs<ICollection<TMCase>>(new[] { new TMCase { Id = (int)row[0], MdtId = (int)row[1], WjBegin = (int)row[2] } }));

                // The list read again after the delete, taken from the selection's state.
                var listed = (IEnumerable<ITmVerwaltung>)selection.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.NichtGesendetList"];
                Assert.DoesNotContain(listed, c => c.Dateiname == "UStVA-Loeschen.eor");
            }

            // Joins on DelVersion, so the transaction found is the one that closed the version.
            // Single requires one row, so no new version was inserted.
            object[] closed = this.started.Query("SELECT v.DelVersion, t.Status FROM TORDEREL.u_tm_Verwaltung v JOIN TORDEREL.u_irw_Transactions t ON t.TransNo = v.DelVersion WHERE v.Dateiname = 'UStVA-Loeschen.eor'").Single();
            Assert.Equal(1, closed[1]);
            // No blob row with the open DelVersion remains for the case.
            Assert.Empty(this.started.Query("SELECT 1 FROM TORDEREL.u_tm_Verwaltung_Blob WHERE LfdNr = " + row[0] + " AND MdtId = " + row[1] + " AND DelVersion = " + int.MaxValue));
        }

        /// <summary>
        /// The welcome work item of the program's services (those of <see cref="TelemodulJobsTests"/>), run in the
        /// shell's window, in the database of the accounting program as its start leaves it.
        /// </summary>
        private static WelcomeWorkItem NewWelcomeInDatabaseMode(TelemodulJobsTests jobs)
        {
            // The root work item is a private field of TelemodulJobsTests and is read through
            // reflection.
            var root = (UIWorkItem)typeof(TelemodulJobsTests).GetField("root", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(jobs);
            WelcomeWorkItem welcome = jobs.NewWelcome();
            // The program's main work item registers them once per process; here once per root.
            Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.IrwSpecificImplementationManager.IsAlreadyRegistered = false;
            // Registration runs again against this root's services only because the flag was reset
            // on the line before.
            root.Services.Get<IIrwSpecificImplementationManager>().RegisterInstances();
            // The database info combines the program's current data path with a fixed identifier
            // string.
            welcome.Context.DatabaseInfo = new DatabaseInfo(root.Services.Get<ITmEnvironmentService>().GetCurrentIrwDataPath(), "(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}");
            // Loads the metadata of the three case tables by alias.
            root.Services.Get<ITmMetaDataService>().InitNow(welcome.Context.DatabaseInfo, true, new[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" });
            return welcome;
        }

        /// <summary>
        /// The program's case service, whose Write fails as the data layer fails when the server wrote none of the rows.
        /// </summary>
        private sealed class WriteFailing : System.Runtime.Remoting.Proxies.RealProxy
        {
            /// <summary>
            /// The service that receives every call except Write.
            /// </summary>
            private readonly ITmVerwaltungService service;

            /// <summary>
            /// Passing the interface type makes the proxy's transparent proxy castable to
            /// ITmVerwaltungService.
            /// </summary>
            public WriteFailing(ITmVerwaltungService service)
                : base(typeof(ITmVerwaltungService))
            {
                this.service = service;
            }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                // Matched only by name, so every overload of Write fails.
                if (call.MethodName == "Write")
                {
                    // Returns the exception instead of a result. It wraps a DBConcurrencyException
                    // whose message has the form ADO.NET gives when an update affects no row.
                    return new System.Runtime.Remoting.Messaging.ReturnMessage(new UpdateDataIrwException("Fehler beim Schreiben.", new System.Data.DBConcurrencyException("Concurrency violation: the UpdateCommand affected 0 of the expected 1 records.")), call);
                }

                object[] args = call.Args;
                // Other calls are invoked on the wrapped service through reflection.
                object result = call.MethodBase.Invoke(this.service, args);
                // The arguments are passed back so that any out or ref values reach the caller.
                return new System.Runtime.Remoting.Messaging.ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The stand-in with the program's schema and the client 12/345, and the office's settings
        /// (KanzleiRWT in the HOME of the host runs) choosing the database.
        /// </summary>
        public sealed class StartedInDatabaseMode : IDisposable
        {
            /// <summary>
            /// The server process. Its standard input stays open while the fixture lives, because
            /// closing it stops the server (--stop-on-eof).
            /// </summary>
            private readonly Process server;
            /// <summary>
            /// For each variable this fixture set, the value it had before, null if it was unset;
            /// Dispose restores these values.
            /// </summary>
            private readonly Dictionary<string, string> environment = new Dictionary<string, string>();

            public StartedInDatabaseMode()
            {
                // A fresh directory for each fixture, so runs do not share files or server data.
                this.Directory = Path.Combine(Path.GetTempPath(), "DatabaseModeTests-" + Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(this.Directory);
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Port 0 lets the server choose a free port. Data goes under the fixture's
                // directory and the schema comes from the Datenbank folder of the output.
                this.server = Process.Start(new ProcessStartInfo("dotnet")
                {
                    Arguments = string.Format("\"{0}\" --data \"{1}\" --port 0 --schema \"{2}\" --stop-on-eof",
                        Path.GetFullPath(Path.Combine(baseDirectory, "../../../../stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll")),
                        Path.Combine(this.Directory, "server"), Path.Combine(baseDirectory, "Datenbank")),
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                });
                // The first output line announces the address. The ?? keeps the check below
                // failing with a message, not a NullReferenceException, if the server ends without
                // output.
                string listening = this.server.StandardOutput.ReadLine() ?? string.Empty;
                Assert.StartsWith("listening on ", listening);
                // Set on this process, so the host processes started later inherit it along with
                // Query's own connections.
                this.SetEnvironment("TORDEREL_SQLSERVER", "tcp:" + listening.Substring("listening on ".Length));
                // An NTLM user file that is already configured is kept; otherwise one is written
                // for this user.
                if (Environment.GetEnvironmentVariable("NTLM_USER_FILE") == null)
                {
                    // Windows authentication (the program passes no password) through gss-ntlmssp.
                    File.WriteAllText(Path.Combine(this.Directory, "ntlm"), "TORDEREL:" + Environment.UserName + ":standin\n");
                    this.SetEnvironment("NTLM_USER_FILE", Path.Combine(this.Directory, "ntlm"));
                }

                // Client 2 (12/345) with the fiscal year 20260101–20261231 that the tests expect.
                this.Query("INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES (2, 12, 345, 0, N'Bäckerei Huber');"
                    + " INSERT INTO TORDEREL.u_dzs_MdtWJ (MdtId, WJ, WjBeg, WjEnd) VALUES (2, 20260101, 20260101, 20261231)");

                // RunHost sets HOME to the fixture's home, so the host looks for its settings
                // below this path.
                string settings = Path.Combine(this.Directory, "home", ".config", "TORDEREL", "Settings");
                System.IO.Directory.CreateDirectory(settings);
                const string Allgemein = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemein";
                // The office context KanzleiRWT with CheckDatenuebergabeDatenbank set to true,
                // which puts the program into database mode.
                new XDocument(new XElement("Settings", new XAttribute("context", "KanzleiRWT"),
                    new XElement("Setting", new XAttribute("key", Allgemein + "UserSettings.Eor"), new XAttribute("type", Allgemein + "EorSettings"),
                        new XElement("OptionenAllgemeinEorSettings", new XElement("CheckDatenuebergabeDatenbank", "true"))))).Save(Path.Combine(settings, "KanzleiRWT.config"));
            }

            /// <summary>
            /// Root of the fixture's files: handed-over cases, certificate, NTLM file, server data
            /// and home.
            /// </summary>
            public string Directory { get; private set; }

            /// <summary>
            /// Runs the COM example (examples/TelemodulHost), which starts the program as the
            /// accounting program does and hands it the case; returns what it printed.
            /// </summary>
            public string RunHost(string name, string amount, string text = null)
            {
                // The case is written into the fixture's directory under the given name.
                string xml = Path.Combine(this.Directory, name);
                // Written as ISO-8859-1 to match the encoding its XML declaration names. A given
                // text wins over the amount.
                File.WriteAllText(xml, text ?? string.Format(Case, amount), System.Text.Encoding.GetEncoding("iso-8859-1"));
                // The host is a net48 program and runs under mono with the case file as its only
                // argument.
                var info = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    "../../../../examples/TelemodulHost/bin/Debug/net48/TelemodulHost.exe")) + "\" \"" + xml + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                // Only HOME is overridden; the child inherits all other variables, the server's
                // address among them.
                info.EnvironmentVariables["HOME"] = Path.Combine(this.Directory, "home");
                using (Process host = Process.Start(info))
                {
                    // Reading all output before waiting keeps the host from blocking on a full
                    // pipe.
                    string output = host.StandardOutput.ReadToEnd();
                    // Waits up to three minutes for the host to end.
                    Assert.True(host.WaitForExit(180000), "the host did not end");
                    // A non-zero exit fails the test with the host's output as the message.
                    Assert.True(host.ExitCode == 0, output);
                    return output;
                }
            }

            /// <summary>The rows of a statement on the database Irw, as the program would read them.</summary>
            public List<object[]> Query(string sql, params SqlParameter[] parameters)
            {
                // Each row is copied into its own array. Null columns arrive as DBNull.Value, and
                // statements that read nothing return an empty list.
                var rows = new List<object[]>();
                using (var connection = new SqlConnection(ConnectionManager.BuildConnectionString("Irw.mdf", null, null)))
                using (var command = new SqlCommand(sql, connection))
                {
                    // Parameters let binary values such as the protocol blobs be stored without
                    // building them into the SQL text.
                    command.Parameters.AddRange(parameters);
                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    }
                }

                return rows;
            }

            public void Dispose()
            {
                // Pooled connections are closed first so the server can stop without open
                // sessions.
                SqlConnection.ClearAllPools();
                // Closing standard input stops the server.
                this.server.StandardInput.Close();
                // Waits up to one minute for the server to stop.
                this.server.WaitForExit(60000);
                foreach (KeyValuePair<string, string> variable in this.environment)
                {
                    // Restores each variable. A null value removes a variable that did not exist
                    // before.
                    Environment.SetEnvironmentVariable(variable.Key, variable.Value);
                }

                // Removes the whole directory, server data included.
                System.IO.Directory.Delete(this.Directory, true);
            }

            private void SetEnvironment(string name, string value)
            {
                // The previous value is recorded before the new one is set, so Dispose can put it
                // back.
                this.environment[name] = Environment.GetEnvironmentVariable(name);
                Environment.SetEnvironmentVariable(name, value);
            }
        }
    }
}
