using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Runs alone: it starts the program in this process and points the process at its SQL server.
    /// </summary>
    [CollectionDefinition("DatabaseMode", DisableParallelization = true)]
    public class DatabaseModeCollection
    {
    }

    /// <summary>
    /// The Telemodul in database mode (the office's settings choose the database) against the SQL
    /// Server stand-in (stubs/SqlServer), which the fixture starts on a free port with the program's
    /// schema; the accounting program's client 12/345 has the fiscal year 2026. The accounting
    /// program's part is played through the COM starter, as in <see cref="ComStarterTests"/>.
    /// </summary>
    [Collection("DatabaseMode")]
    public class DatabaseModeTests : IClassFixture<DatabaseModeTests.StartedInDatabaseMode>
    {
        private const string Case =
            "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><ERKLAERUNGS_UEBERMITTLUNG><VORSATZ><DATUM_ERSTELLUNG>2026-12-01</DATUM_ERSTELLUNG>"
            + "<UHRZEIT_ERSTELLUNG>10:15:00</UHRZEIT_ERSTELLUNG></VORSATZ><INFO_DATEN><ANMELDUNGSTYP>Umsatzsteuer-Voranmeldung</ANMELDUNGSTYP>"
            + "<KUNDENINFO>12/345/2026</KUNDENINFO><BETRAG>{0}</BETRAG></INFO_DATEN><DATENSATZSTAT><VA_ZEITRAUM><JAHR>26</JAHR>"
            + "<ZEITRAUM>11</ZEITRAUM></VA_ZEITRAUM></DATENSATZSTAT></ERKLAERUNGS_UEBERMITTLUNG>";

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
            Assert.Null(this.started.Failure);
            string xml = Path.Combine(this.started.Directory, "UStVA-11.xml");

            int written = this.started.Telemodul.WriteDom2File(xml, string.Format(Case, "1234"));
            object read = null;
            int readResult = this.started.Telemodul.ReadDomFromFile(xml, ref read);

            Assert.Equal(0, written);
            object[] row = Assert.Single(this.started.Query("SELECT MdtId, WJ, DelVersion, Berater, Mandant, LfdNr FROM TORDEREL.u_tm_Verwaltung WHERE Dateiname = 'UStVA-11.eor'"));
            Assert.Equal(new object[] { 2, 20260101, int.MaxValue, 12, 345 }, row.Take(5));
            Assert.Equal(row[5], this.started.Query("SELECT [Top] FROM TORDEREL.u_dzs_SeqNum WHERE MdtId = 2 AND WJ = 20260101").Single()[0]);
            Assert.Equal(1, readResult);
            XmlDocument actual = new XmlDocument();
            actual.LoadXml(Assert.IsType<string>(read));
            Assert.Equal("12/345/2026", actual.SelectSingleNode("//KUNDENINFO").InnerText);
            Assert.Equal(1, this.started.Telemodul.IsDatenbankModusAktiv());
        }

        /// <summary>
        /// Handing over a stored case again closes its current version with the number of the
        /// delete's transaction and inserts the new version under a later transaction; both
        /// transactions are finished as committed.
        /// </summary>
        [Fact]
        public void ACaseHandedOverAgainClosesTheStoredVersionUnderItsTransactionNumber()
        {
            Assert.Null(this.started.Failure);
            string xml = Path.Combine(this.started.Directory, "UStVA-Korrektur.xml");

            Assert.Equal(0, this.started.Telemodul.WriteDom2File(xml, string.Format(Case, "10")));
            Assert.Equal(0, this.started.Telemodul.WriteDom2File(xml, string.Format(Case, "20")));

            List<object[]> versions = this.started.Query(
                "SELECT v.LfdNr, v.InsVersion, v.DelVersion, v.Betrag, t.Status FROM TORDEREL.u_tm_Verwaltung v"
                + " JOIN TORDEREL.u_irw_Transactions t ON t.TransNo = v.InsVersion WHERE v.Dateiname = 'UStVA-Korrektur.eor' ORDER BY v.InsVersion");
            Assert.Equal(2, versions.Count);
            Assert.Equal(versions[0][0], versions[1][0]);
            Assert.Equal(10m, versions[0][3]);
            Assert.Equal(20m, versions[1][3]);
            Assert.Equal(int.MaxValue, versions[1][2]);
            int closedBy = (int)versions[0][2];
            Assert.InRange(closedBy, (int)versions[0][1] + 1, (int)versions[1][1] - 1);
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
            var provider = new SqlMetadataProvider(ConnectionManager.BuildConnectionString("Irw.mdf", null, null), new[] { "u_" });

            IDbObjectMetadata table;
            Assert.True(provider.GetMetadata().TryGetValue("TmVerwaltung", out table));

            Assert.Equal("u_tm_Verwaltung", table.Name);
            Assert.True(table.HasVersion && table.HasMdtId && table.HasWJ);
            Assert.Equal(new[] { "LfdNr" }, table.PrimaryKeyFields.Select(f => f.Name).Where(n => n == "LfdNr"));
            Func<string, IColumnMetadata> column = name => table.SortedColumns.Single(c => c.ColumnName == name);
            Assert.Equal("tinyint", column("Berichtigungskennzeichen").SqlType);
            Assert.Equal(1, column("Festschreibestatus").CharLength);
            Assert.Equal(2, column("Betrag").NumericScale);
            Assert.False(column("LfdNr").IsNullable);
        }

        /// <summary>
        /// The program in database mode with the stand-in, started once for the tests of the class.
        /// </summary>
        public sealed class StartedInDatabaseMode : IDisposable
        {
            private readonly Process server;
            private readonly Thread program;
            private readonly Dictionary<string, string> environment = new Dictionary<string, string>();

            public StartedInDatabaseMode()
            {
                this.Directory = Path.Combine(Path.GetTempPath(), "DatabaseModeTests-" + Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(this.Directory);
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                this.server = Process.Start(new ProcessStartInfo("dotnet")
                {
                    Arguments = string.Format("\"{0}\" --data \"{1}\" --port 0 --schema \"{2}\" --stop-on-eof",
                        Path.GetFullPath(Path.Combine(baseDirectory, "../../../../stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll")),
                        Path.Combine(this.Directory, "server"), Path.Combine(baseDirectory, "Datenbank")),
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                });
                string listening = this.server.StandardOutput.ReadLine() ?? string.Empty;
                Assert.StartsWith("listening on ", listening);
                this.SetEnvironment("TORDEREL_SQLSERVER", "tcp:" + listening.Substring("listening on ".Length));
                if (Environment.GetEnvironmentVariable("NTLM_USER_FILE") == null)
                {
                    // Windows authentication (the program passes no password) through gss-ntlmssp.
                    File.WriteAllText(Path.Combine(this.Directory, "ntlm"), "TORDEREL:" + Environment.UserName + ":standin\n");
                    this.SetEnvironment("NTLM_USER_FILE", Path.Combine(this.Directory, "ntlm"));
                }

                this.Query("INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES (2, 12, 345, 0, N'Bäckerei Huber');"
                    + " INSERT INTO TORDEREL.u_dzs_MdtWJ (MdtId, WJ, WjBeg, WjEnd) VALUES (2, 20260101, 20260101, 20261231)");

                string configurationFile = this.WriteConfiguration(baseDirectory);
                ManualResetEvent created = new ManualResetEvent(false);
                ManualResetEvent startFinished = new ManualResetEvent(false);
                EventHandler onStarted = (sender, e) => startFinished.Set();
                Events.StartAppFinished += onStarted;
                this.program = new Thread(() =>
                {
                    try
                    {
                        ProgramThread.MarshalToThisThread();
                        this.Telemodul = new RWTelemodulServer();
                        created.Set();
                        RWTelemodulProLauncher.ApplicationMain(new[] { "-Embedding" }, new ComStarterTests.HostedLauncher(configurationFile));
                    }
                    catch (Exception ex)
                    {
                        this.Failure = ex;
                    }
                    finally
                    {
                        created.Set();
                    }
                });
                this.program.SetApartmentState(ApartmentState.STA);
                this.program.IsBackground = true;
                this.program.Start();
                created.WaitOne();
                this.Started = startFinished.WaitOne(TimeSpan.FromMinutes(2));
                Events.StartAppFinished -= onStarted;
                if (!this.Started && this.Failure == null)
                {
                    this.Failure = new TimeoutException("the welcome screen did not report the start");
                }
            }

            public bool Started { get; private set; }

            public IRWTelemodul Telemodul { get; private set; }

            public Exception Failure { get; private set; }

            public string Directory { get; private set; }

            /// <summary>The rows of a statement on the database Irw, as the program would read them.</summary>
            public List<object[]> Query(string sql)
            {
                var rows = new List<object[]>();
                using (var connection = new SqlConnection(ConnectionManager.BuildConnectionString("Irw.mdf", null, null)))
                using (var command = new SqlCommand(sql, connection))
                {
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
                if (this.Started && this.program.IsAlive)
                {
                    this.Telemodul.CloseTM();
                    this.program.Join(TimeSpan.FromMinutes(1));
                }

                SqlConnection.ClearAllPools();
                this.server.StandardInput.Close();
                this.server.WaitForExit(60000);
                foreach (KeyValuePair<string, string> variable in this.environment)
                {
                    Environment.SetEnvironmentVariable(variable.Key, variable.Value);
                }

                System.IO.Directory.Delete(this.Directory, true);
            }

            private void SetEnvironment(string name, string value)
            {
                this.environment[name] = Environment.GetEnvironmentVariable(name);
                Environment.SetEnvironmentVariable(name, value);
            }

            /// <summary>
            /// The program's configuration with the files it names taken from the program's folder,
            /// the office's settings (KanzleiRWT) in a file of the test that chooses the database.
            /// </summary>
            private string WriteConfiguration(string baseDirectory)
            {
                XDocument configuration = XDocument.Load(Path.Combine(baseDirectory, "RWTelemodulPro.exe.config"));
                foreach (XElement parameter in configuration.Descendants("param"))
                {
                    parameter.SetAttributeValue("value", Path.Combine(baseDirectory, (string)parameter.Attribute("value")));
                }

                string settings = Path.Combine(this.Directory, "KanzleiRWT.config");
                const string Allgemein = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemein";
                new XDocument(new XElement("Settings", new XAttribute("context", "KanzleiRWT"),
                    new XElement("Setting", new XAttribute("key", Allgemein + "UserSettings.Eor"), new XAttribute("type", Allgemein + "EorSettings"),
                        new XElement("OptionenAllgemeinEorSettings", new XElement("CheckDatenuebergabeDatenbank", "true"))))).Save(settings);
                configuration.Descendants("SettingsContext").Single(c => (string)c.Attribute("Key") == "KanzleiRWT")
                    .Add(new XElement("Parameter", new XAttribute("Name", "location"), new XAttribute("Value", settings)));

                string configurationFile = Path.Combine(this.Directory, "RWTelemodulPro.exe.config");
                configuration.Save(configurationFile);
                return configurationFile;
            }
        }
    }
}
