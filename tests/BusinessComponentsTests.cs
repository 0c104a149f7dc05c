/*
 * Checks the tax-filing business components through their public types. A case document is written
 * to an encrypted file and read back, and is turned into an ELSTER transfer document. Settings are
 * loaded, merged and saved through an in-memory settings service that records its writes in order.
 * The environment service is a remoting proxy that answers only the data-path queries, so any
 * other call fails the test. Each test instance gets its own temporary directory, created in the
 * constructor and deleted with its contents in Dispose. Further tests cover the old INI reader,
 * the proxy password round trip, job threads and cloned job variables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.XPath;
using Torderel.Framework.SettingsModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Business components of RWTelemodulPro (Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.*): a case is stored as an encrypted
    /// «.eor» file and read back (import/export, encrypt/decrypt); a case becomes the ELSTER
    /// filing that is sent through ERiC; the settings are saved per
    /// level and merged from the office and the user level, file or database mode included; the
    /// proxy password is kept encrypted; the old INI settings are read for the migration; jobs run
    /// on the job manager's threads.
    /// </summary>
    public class BusinessComponentsTests : IDisposable
    {
        /// <summary>
        /// Settings keys for the office level (Eor) and the user level (Prg); {0} takes a group
        /// name such as Verfahren.
        /// </summary>
        private const string EorKey = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.Optionen{0}UserSettings.Eor";
        private const string PrgKey = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.Optionen{0}UserSettings.Prg";

        /// <summary>
        /// Declares ISO-8859-1 and holds umlauts and an escaped ampersand, so a round trip tests
        /// both encoding and entity handling.
        /// </summary>
        private const string Case =
            "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" +
            "<ERKLAERUNGS_UEBERMITTLUNG><INFO_DATEN><ANMELDUNGSTYP>Umsatzsteuer-Voranmeldung</ANMELDUNGSTYP>" +
            "<KUNDENINFO>Müller &amp; Söhne</KUNDENINFO></INFO_DATEN></ERKLAERUNGS_UEBERMITTLUNG>";

        /// <summary>
        /// xUnit creates a new class instance for each test, so each test works in its own unique
        /// directory.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "BusinessComponentsTests-" + Guid.NewGuid().ToString("N"));

        public BusinessComponentsTests()
        {
            Directory.CreateDirectory(this.directory);
        }

        public void Dispose()
        {
            // The recursive delete removes whatever a test left behind, including a directory
            // created in place of an INI file.
            Directory.Delete(this.directory, true);
        }

        #region Cases as encrypted files

        [Fact]
        public void CaseWrittenAsEorFileIsEncryptedAndReadsBackUnchanged()
        {
            TmTaxDataService service = new TmTaxDataService();
            XmlDocument document = new XmlDocument();
            document.LoadXml(Case);
            string eor = Path.Combine(this.directory, "Fall.eor");

            service.WriteTmXmlTaxDataTorderel(null, eor, document);
            XmlDocument read = service.GetTmXmlTaxDataTorderel(null, eor) as XmlDocument;

            // The raw bytes are decoded as ISO-8859-1 so that a plaintext element name or umlaut
            // in the file would be found.
            string stored = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(eor));
            Assert.DoesNotContain("ERKLAERUNGS_UEBERMITTLUNG", stored);
            Assert.DoesNotContain("Müller", stored);
            Assert.NotNull(read);
            // Compares the root element's markup, leaving the XML declaration out of the
            // comparison.
            Assert.Equal(document.DocumentElement.OuterXml, read.DocumentElement.OuterXml);
            // The escaped ampersand comes back as a plain character in the text.
            Assert.Equal("Müller & Söhne", read.SelectSingleNode("//KUNDENINFO").InnerText);
        }

        [Fact]
        public void PlainXmlFileIsNotTakenForAnEncryptedCase()
        {
            string plain = Path.Combine(this.directory, "Fall.xml");
            // Written in its declared encoding, so the file is valid plain XML that the reader
            // must still reject.
            File.WriteAllText(plain, Case, Encoding.GetEncoding("iso-8859-1"));

            // ThrowsAny also accepts subclasses of CryptographicException.
            Assert.ThrowsAny<CryptographicException>(() => new TmTaxDataService().GetTmXmlTaxDataTorderel(null, plain));
        }

        #endregion

        #region Filing for the tax office

        [Theory]
        [InlineData("Umsatzsteuer-Voranmeldung", "UStVA", "Umsatzsteuervoranmeldung")]
        [InlineData("Anmeldung der Lohnsteuer", "LStA", "Lohnsteueranmeldung")]
        public void FilingSentThroughEricNamesTheKindOfReturnAndCarriesItsFigures(string anmeldungstyp, string datenArt, string steuerfall)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(
                "<ERKLAERUNGS_UEBERMITTLUNG><INFO_DATEN><ANMELDUNGSTYP>" + anmeldungstyp + "</ANMELDUNGSTYP></INFO_DATEN>" +
                "<DATENSATZSTAT><VA_ZEITRAUM><JAHR>23</JAHR><ZEITRAUM>01</ZEITRAUM></VA_ZEITRAUM></DATENSATZSTAT>" +
                "<DATENSATZVAR><KZ081>1000</KZ081></DATENSATZVAR>" +
                "<ABSENDER><NAME>Kanzlei</NAME><STRASSE>Weg 1</STRASSE><PLZ>90402</PLZ><ORT>Nürnberg</ORT></ABSENDER></ERKLAERUNGS_UEBERMITTLUNG>");
            OptionenAlle optionen = new OptionenAlle(new SettingsStore());
            // Selects direct transfer, the mode under which the test expects an authenticated send
            // operation in the header.
            optionen.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu = (int)OptionenAlle.OptionenVerfahrenRadioUebermittlungsVerfahren.DirektUebermittlung;

            // The case goes in wrapped in TmXmlTaxData; the result is cast to XmlDocument.
            XmlDocument elster = (XmlDocument)new TmTaxDataService().GetTmXmlTaxDataElster(new TmXmlTaxData { XmlDocumentTorderel = document }, optionen);

            XmlNamespaceManager ns = new XmlNamespaceManager(elster.NameTable);
            // The output's nodes sit in the ELSTER namespace, so every XPath step needs the
            // prefix.
            ns.AddNamespace("e", "http://www.elster.de/2002/XMLSchema");
            // The kind of return in ANMELDUNGSTYP decides the data type; for example,
            // Umsatzsteuer-Voranmeldung gives UStVA.
            Assert.Equal(datenArt, elster.SelectSingleNode("/e:Elster/e:TransferHeader/e:DatenArt", ns).InnerText);
            Assert.Equal("send-Auth", elster.SelectSingleNode("/e:Elster/e:TransferHeader/e:Vorgang", ns).InnerText);
            XmlNode steuern = elster.SelectSingleNode("//e:Nutzdaten/e:Anmeldungssteuern", ns);
            Assert.Equal(datenArt, steuern.Attributes["art"].Value);
            Assert.Equal("202301", steuern.Attributes["version"].Value);
            // Year 23 from the case appears as 2023, and field KZ081 as Kz81, under the element
            // named for the kind of return.
            Assert.Equal("2023", steuern.SelectSingleNode("e:Steuerfall/e:" + steuerfall + "/e:Jahr", ns).InnerText);
            Assert.Equal("1000", steuern.SelectSingleNode("e:Steuerfall/e:" + steuerfall + "/e:Kz81", ns).InnerText);
        }

        #endregion

        #region Settings

        [Fact]
        public void OfficeSettingsAreSavedAsEorGroupsAndUserSettingsUnderTheirPrgKeys()
        {
            SettingsStore store = new SettingsStore();
            OptionenAlle optionen = new OptionenAlle(store);
            // Loading first supplies the data path; the Verfahren group is then replaced with
            // known values.
            optionen.LoadPrgEinstellungen(EnvironmentWithDataPath(this.directory));
            optionen.OptionenVerfahren = new OptionenVerfahrenUserSettings { RadioUebermittlungsVerfahrenNeu = 2, StrTestmerker = "700000004" };

            // Both saves run with an empty tab collection; the store records each write.
            optionen.SaveEorEinstellungen(new Collection<IRegisterkarte>());
            optionen.SavePrgEinstellungen(new Collection<IRegisterkarte>());

            string[] groups = { "Allgemein", "Verfahren", "Pfade", "Proxy", "Ausgabe", "Berater", "Uebermittler" };
            // Seven office keys, then seven user keys, each in the group order above.
            Assert.Equal(groups.Select(g => string.Format(EorKey, g)).Concat(groups.Select(g => string.Format(PrgKey, g))), store.Written.Select(w => w.Key));
            Assert.All(store.Written.Take(7), w => Assert.Equal("KanzleiRWT", w.Level));
            // The office level is written as separate Eor settings objects built from the
            // user-level ones.
            Assert.All(store.Written.Take(7), w => Assert.EndsWith("EorSettings", w.Settings.GetType().Name));
            Assert.All(store.Written.Skip(7), w => Assert.Equal("UserRWT", w.Level));
            // Index 1 is the office Verfahren group; it carries both values set on the user
            // object.
            OptionenVerfahrenEorSettings office = Assert.IsType<OptionenVerfahrenEorSettings>(store.Written[1].Settings);
            Assert.Equal(2, office.RadioUebermittlungsVerfahrenNeu);
            Assert.Equal("700000004", office.StrTestmerker);
            // Index 8 (7 + 1) is the user Verfahren group, written as the very object that
            // OptionenAlle holds.
            Assert.Same(optionen.OptionenVerfahren, store.Written[8].Settings);
        }

        [Fact]
        public void MergedSettingsTakeTheTransferModeFromTheOfficeAndOfficeValuesWhereTheUserLeftThemOpen()
        {
            SettingsStore store = new SettingsStore();
            // The office selects file transfer, while the user selects database transfer.
            store.Put(string.Format(EorKey, "Allgemein"), new OptionenAllgemeinEorSettings { CheckDatenuebergabeDatei = true });
            store.Put(string.Format(PrgKey, "Allgemein"), new OptionenAllgemeinUserSettings { CheckDatenuebergabeDatenbank = true });
            store.Put(string.Format(EorKey, "Ausgabe"), new OptionenAusgabeEorSettings { RadioElsterProtokoll = 1, RadioTorderelProtokoll = 2 });
            store.Put(string.Format(PrgKey, "Ausgabe"), new OptionenAusgabeUserSettings { RadioElsterProtokoll = 3, RadioTorderelProtokoll = 1 });
            store.Put(string.Format(EorKey, "Verfahren"), new OptionenVerfahrenEorSettings { RadioUebermittlungsVerfahrenNeu = 2, RadioAuthentifizierungsart = 1, StrAuthentifizierungsartSmartcard = "Karte A" });
            store.Put(string.Format(PrgKey, "Verfahren"), new OptionenVerfahrenUserSettings { RadioAuthentifizierungsart = 0 });
            OptionenAlle optionen = new OptionenAlle(store);

            optionen.LoadMixEinstellungen(EnvironmentWithDataPath(this.directory));

            // The transfer mode follows the office: file on and database off, although the user
            // chose database.
            Assert.True(optionen.OptionenAllgemein.CheckDatenuebergabeDatei);
            Assert.False(optionen.OptionenAllgemein.CheckDatenuebergabeDatenbank);
            // Ausgabe: office (1, 2) and user (3, 1) merge to (1, 1), so the ELSTER protocol comes
            // from the office and the other value from the user.
            Assert.Equal(1, optionen.OptionenAusgabe.RadioElsterProtokoll);
            Assert.Equal(1, optionen.OptionenAusgabe.RadioTorderelProtokoll);
            // The office's mode 2 comes through, which the test equates with direct transfer.
            Assert.Equal((int)OptionenAlle.OptionenVerfahrenRadioUebermittlungsVerfahren.DirektUebermittlung, optionen.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu);
            // The user's 0 gives way to the office's 1, and the smartcard name the user never set
            // comes from the office.
            Assert.Equal(1, optionen.OptionenVerfahren.RadioAuthentifizierungsart);
            Assert.Equal("Karte A", optionen.OptionenVerfahren.StrAuthentifizierungsartSmartcard);
        }

        [Fact]
        public void WithoutAStoredTransferModeAnIrwDataPathSelectsDatabaseModeAndNoneSelectsFileMode()
        {
            // Fresh stores hold no keys, so every read returns default settings and no transfer
            // mode is stored.
            OptionenAlle withIrw = new OptionenAlle(new SettingsStore());
            OptionenAlle withoutIrw = new OptionenAlle(new SettingsStore());

            withIrw.LoadEorEinstellungen(EnvironmentWithDataPath(this.directory));
            // An empty data path counts as no IRW data path.
            withoutIrw.LoadEorEinstellungen(EnvironmentWithDataPath(string.Empty));

            Assert.True(withIrw.OptionenAllgemein.CheckDatenuebergabeDatenbank);
            Assert.False(withIrw.OptionenAllgemein.CheckDatenuebergabeDatei);
            Assert.True(withoutIrw.OptionenAllgemein.CheckDatenuebergabeDatei);
            Assert.False(withoutIrw.OptionenAllgemein.CheckDatenuebergabeDatenbank);
        }

        [Fact]
        public void ProxyPasswordIsKeptEncryptedAndReadBackAfterSaving()
        {
            OptionenProxyUserSettings settings = new OptionenProxyUserSettings();

            // Returns the encrypted bytes to be kept in StrProxyPasswort.
            byte[] stored = settings.WriteProxyPasswort("Geheim#1");
            // A separate instance decrypts, so only the bytes carry over.
            OptionenProxyUserSettings loaded = new OptionenProxyUserSettings { StrProxyPasswort = stored };

            // The stored bytes must differ from the plain UTF-8 bytes.
            Assert.NotEqual(Encoding.UTF8.GetBytes("Geheim#1"), stored);
            Assert.Equal("Geheim#1", loaded.ReadProxyPasswort());
        }

        [Fact]
        public void OldIniSettingsAreReadBySectionAndHexEntriesOnlyWithAMatchingChecksum()
        {
            string ini = Path.Combine(this.directory, "Telemod.ini");
            // [Proxy] holds a set entry, an empty one and two hex entries; Kopien lives in another
            // section.
            File.WriteAllLines(ini, new[] { "[Proxy]", "HttpProxy=1", "PortProxy=", "Passwort=12F002", "Falsch=12F003", "[Drucken]", "Kopien=2" });
            IniFile file = new IniFile(ini);
            // Zeroed buffers show whether a rejected entry leaves them untouched.
            byte[] good = new byte[2];
            byte[] bad = new byte[2];

            // Section names match regardless of case.
            Assert.Equal("1", file.GetString("proxy", "HttpProxy", "0", false));
            // An empty value falls back to the default.
            Assert.Equal("8080", file.GetString("Proxy", "PortProxy", "8080", false));
            // A key from another section is not found, so the default comes back.
            Assert.Equal("0", file.GetString("Proxy", "Kopien", "0", false));
            // Reads two bytes from hex, so 12F0 gives 0x12 and 0xF0; the two entries differ only
            // in their last pair, and only Passwort is accepted.
            Assert.True(file.GetStruct("Proxy", "Passwort", good, 2));
            Assert.Equal(new byte[] { 0x12, 0xF0 }, good);
            Assert.False(file.GetStruct("Proxy", "Falsch", bad, 2));
            // The rejected read leaves the buffer all zero.
            Assert.Equal(new byte[2], bad);
        }

        [Fact]
        public void OldIniSettingsReadTheirOwnKeyAndNotALongerKeyThatBeginsWithIt()
        {
            string ini = Path.Combine(this.directory, "Telemod.ini");
            // PDFPfad comes before Pdf and begins with it regardless of case; Authentisierung2
            // begins with Authentisierung.
            File.WriteAllLines(ini, new[] { "[Drucken]", "PDFPfad=/daten/pdf", "Pdf=1", "[Authentisierung]", "Authentisierung2=3" });
            IniFile file = new IniFile(ini);

            // The exact key Pdf is found, not PDFPfad.
            Assert.Equal("1", file.GetString("Drucken", "Pdf", "2", false));
            // Only the longer key exists, so the default 4 is returned.
            Assert.Equal("4", file.GetString("Authentisierung", "Authentisierung", "4", false));
        }

        [Fact]
        public void OldIniSettingsExportToXmlKeepsAValueWithAnAmpersandAndAngleBracketsAsItsText()
        {
            string ini = Path.Combine(this.directory, "Telemod.ini");
            // A value with characters that XML must escape.
            File.WriteAllLines(ini, new[] { "[Kanzlei]", "Name=Schmidt & Partner <Steuerberater>" });
            IniFile file = new IniFile(ini);

            // exportToXml nests sections under a Telemod root, with one element per key.
            XPathNavigator name = file.exportToXml().CreateNavigator().SelectSingleNode("/Telemod/Kanzlei/Name");

            // The text read through XPath equals the INI value, so the escaping is undone on
            // reading.
            Assert.Equal(file.getValue("Kanzlei", "Name", false), name.Value);
        }

        [Fact]
        public void IniFileThatCannotBeWrittenNamesTheFileInItsMessage()
        {
            string ini = Path.Combine(this.directory, "Telemod.ini");
            File.WriteAllLines(ini, new[] { "[Proxy]", "HttpProxy=1" });
            IniFile file = new IniFile(ini);
            // Replacing the file with a directory of the same name makes the write fail.
            File.Delete(ini);
            Directory.CreateDirectory(ini);

            IOException error = Assert.Throws<IOException>(() => file.Save());

            // The message names the path that could not be written.
            Assert.Equal("Fehler beim Schreiben der Datei " + ini, error.Message);
        }

        #endregion

        #region Jobs

        [Fact]
        public void JobThatThrowsEndsCancelledWithoutAResultAndFreesItsThreadForTheNextJob()
        {
            // One worker thread, so the second job can run only if the failing one releases it.
            using (AsyncJobManager manager = new AsyncJobManager(1))
            {
                AsyncJob failing = new AsyncJob("Fehler", job => { throw new InvalidOperationException(); }, null, false);
                AsyncJob next = new AsyncJob("Weiter", job => job.Result = 2, null, false);
                manager.SetJob(failing);
                manager.SetJob(next);

                // Waits on a separate task with a 30-second limit, so a job that never finishes
                // fails the test instead of hanging it.
                Assert.True(Task.Run(() => { failing.WaitForFinish(); next.WaitForFinish(); }).Wait(TimeSpan.FromSeconds(30)));
                // The exception ends the job as cancelled.
                Assert.True(failing.IsCanceled);
                Assert.Null(manager.GetJobResult("Fehler"));
                // GetJobResult returns the finished job itself, looked up by name; the computed
                // value is in its Result.
                Assert.Same(next, manager.GetJobResult("Weiter"));
                Assert.Equal(2, next.Result);
            }
        }

        /// <summary>A copied job works on a child scope of the job's variables; ending the copy's scope leaves the job's own to it and its other copies.</summary>
        [Fact]
        public void EndingACopiedJobsVariablesLeavesTheOriginalsVariablesInUse()
        {
            // Root variables with no parent scope.
            JobDefinition job = new JobDefinition { Variablen = new BaseVariablen(null) };
            job.Variablen["Kunde"] = "Müller";
            // Each clone works on a child scope of the job's variables.
            JobDefinition druck = (JobDefinition)job.Clone();
            JobDefinition vorschau = (JobDefinition)job.Clone();

            ((IDisposable)druck.Variablen).Dispose();

            // After one copy's scope is disposed, the other copy and the original still read the
            // value.
            Assert.Equal("Müller", vorschau.Variablen["Kunde"]);
            Assert.Equal("Müller", job.Variablen["Kunde"]);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The environment service as the settings use it: only the IRW and the TM data path.
        /// </summary>
        private static ITmEnvironmentService EnvironmentWithDataPath(string irwDataPath)
        {
            // GetTransparentProxy returns an object implementing the interface whose calls all
            // arrive at Invoke.
            return (ITmEnvironmentService)new EnvironmentProxy(irwDataPath).GetTransparentProxy();
        }

        private sealed class EnvironmentProxy : RealProxy
        {
            private readonly string irwDataPath;

            public EnvironmentProxy(string irwDataPath)
                : base(typeof(ITmEnvironmentService))
            {
                this.irwDataPath = irwDataPath;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                switch (call.MethodName)
                {
                    case "GetCurrentIrwDataPath":
                    case "GetCurrentDataPathTM":
                        // Both path queries return the same value, with no out arguments.
                        return new ReturnMessage(this.irwDataPath, null, 0, call.LogicalCallContext, call);
                    default:
                        // Any other call fails the test, which shows that the settings code here
                        // needs only the two paths.
                        throw new NotSupportedException(call.MethodName);
                }
            }
        }

        /// <summary>
        /// The settings service as OptionenAlle uses it: settings kept by key, written in order.
        /// </summary>
        private sealed class SettingsStore : ITmProgrammEinstellungenService
        {
            /// <summary>
            /// Settings by key for reads, filled only through Put.
            /// </summary>
            private readonly Dictionary<string, ISettings> stored = new Dictionary<string, ISettings>();

            /// <summary>
            /// Every write in call order, with its key, level and settings object; reads never see
            /// these.
            /// </summary>
            public List<(string Key, string Level, ISettings Settings)> Written { get; } = new List<(string, string, ISettings)>();

            public void Put(string key, ISettings settings)
            {
                this.stored[key] = settings;
            }

            public TSettings GetUserSettings<TSettings>(Collection<IRegisterkarte> collectionOptions, string settingsKey, string userSettingsConstant, bool runAsService) where TSettings : ISettings
            {
                ISettings settings;
                // A missing key yields a new default instance, which is how a test gets an empty
                // store.
                return this.stored.TryGetValue(settingsKey, out settings) ? (TSettings)settings : Activator.CreateInstance<TSettings>();
            }

            public void PutUserSettings(ISettings settingsToWrite, Collection<IRegisterkarte> collectionOptions, string settingsKey, string userSettingsConstant)
            {
                // Writes are recorded but not stored, so a later read sees only what Put added.
                this.Written.Add((settingsKey, userSettingsConstant, settingsToWrite));
            }

            /// <summary>
            /// The remaining members throw, so a test fails if the code under test reaches any of
            /// them.
            /// </summary>
            public TSettings GetUserSettings<TSettings>(string settingsKey, string userSettingsConstant) where TSettings : ISettings => throw new NotSupportedException();
            public void PutUserSettings(ISettings settingsToWrite, string settingsKey, string userSettingsConstant) => throw new NotSupportedException();
            public void PutUserSettings(ISettings settingsToWrite, string settingsKey, bool bIgnoreNuko, string userSettingsConstant) => throw new NotSupportedException();
            public void GetDokorgSettings(int nDmssystem, int nAuswertungsidAlt, string strGuid, string[] strpDokorgSetting) => throw new NotSupportedException();
            public Collection<string> GetDokorgSettings(int nDmssystem, int nAuswertungsidAlt, string strGuid) => throw new NotSupportedException();
            public bool ReadKareDefaultDokorgProperties(int nDmssystem, int nAuswertungsidAlt, string[] strDokorgSettings) => throw new NotSupportedException();
            public void ReadExportDefaultProperties() => throw new NotSupportedException();
            public bool ReadExportDefaultItem(int nExportAuswertungsid, string[] strExportSetting) => throw new NotSupportedException();
            public bool GetExportItem(int nExportAuswertungsid, string[] strExportSetting) => throw new NotSupportedException();
            public void GetStandardKanzleiDatenpfade(string strTelemodul, string strZMOnline) => throw new NotSupportedException();
            public void TrafoEorEinstellungen() => throw new NotSupportedException();
            public void TrafoIniEinstellungen() => throw new NotSupportedException();
        }

        #endregion
    }
}
