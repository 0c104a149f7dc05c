// Stands in for the ERiC transmission library of the tax administration (reached through this part's COM interop
// Torderel.Interop.ERiCCom): the ERiC class with the calls the program makes, and in place of the tax office's
// server a checker that tests the Elster XML it is given against the rules below and answers with a real receipt
// (transfer ticket, receipt time, server answer) or with the list of rule violations. Settings, certificates (soft
// tokens: an RSA key pair whose private key the PIN protects), public key and error texts behave as the library's do;
// the Finanzamt directory holds a few real tax offices (number and name) per federal state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Torderel.Interop.ERiCCom
{
    /// <summary>
    /// Implements the ERiC library's calls in-process. ERiCClassClass keeps settings and open
    /// certificate handles per instance, checks tax numbers against the Land prefixes, wraps data
    /// in a TransferHeader and processes Elster documents. EricBearbeiteVorgang runs every document
    /// through Regelpruefung first, and only a document without violations is printed and, with the
    /// send flag, answered by a receipt built from its own header values. Certificates are XML
    /// files holding an RSA private key that is AES-encrypted with a key derived from the PIN.
    /// EricCreateKey writes them, a handle maps to the file, and Oeffne decrypts it whenever
    /// properties are read or a document is sent.
    /// </summary>
    public delegate int _IERiCEvents_ShowMsgBoxEventHandler(string a_szMsg, string a_szTitle, int a_pbButton);

    public delegate int _IERiCEvents_EricInitProgressDialogEventHandler(string bsPartnerName, string bsSoftwareHouseName, string bsProductName, string bsProductVersion, string bsVendorName, string bsMsgBoxTitle, string bsDialogTitle, string bsMsg, string bsOperation, string bsEricApi, short nSessionState, short nProcessStep);

    public delegate int _IERiCEvents_EricUpdateProgressDialogEventHandler(string bsEricProgress, string bsEricNutzdaten, string bsEricResult, string bsEricStellennummer, string bsEricReferenzNr, string bsEricAntragsnummer, string bsEricIdsToSign, string bsEricDatenartversion, string bsXmlDokumentDatenartversion, string bsEricApiFunktion, short nEricFuncReturn, short nBytesSent);

    public delegate int _IERiCEvents_EricGlobalProgressCallEventHandler(string bsMessage, int nCurrentValue, int nMaxRange);

    public delegate int _IERiCEvents_EricProgressCallEventHandler(string bsProgress, int nCurrentValue, int nMaxRange);

    /// <summary>The callbacks the library makes into its host.</summary>
    public interface _IERiCEvents
    {
        int ShowMsgBox(string a_szMsg, string a_szTitle, int a_pbButton);

        int EricInitProgressDialog(string bsPartnerName, string bsSoftwareHouseName, string bsProductName, string bsProductVersion, string bsVendorName, string bsMsgBoxTitle, string bsDialogTitle, string bsMsg, string bsOperation, string bsEricApi, short nSessionState, short nProcessStep);

        int EricUpdateProgressDialog(string bsEricProgress, string bsEricNutzdaten, string bsEricResult, string bsEricStellennummer, string bsEricReferenzNr, string bsEricAntragsnummer, string bsEricIdsToSign, string bsEricDatenartversion, string bsXmlDokumentDatenartversion, string bsEricApiFunktion, short nEricFuncReturn, short nBytesSent);

        int EricCloseProgressDialog();

        int EricGlobalProgressCall(string bsMessage, int nCurrentValue, int nMaxRange);

        int EricProgressCall(string bsProgress, int nCurrentValue, int nMaxRange);
    }

    /// <summary>The events of the library, as the event provider adds and removes their handlers.</summary>
    public interface _IERiCEvents_Event
    {
        void add_ShowMsgBox(_IERiCEvents_ShowMsgBoxEventHandler handler);

        void remove_ShowMsgBox(_IERiCEvents_ShowMsgBoxEventHandler handler);

        void add_EricInitProgressDialog(_IERiCEvents_EricInitProgressDialogEventHandler handler);

        void remove_EricInitProgressDialog(_IERiCEvents_EricInitProgressDialogEventHandler handler);

        void add_EricUpdateProgressDialog(_IERiCEvents_EricUpdateProgressDialogEventHandler handler);

        void remove_EricUpdateProgressDialog(_IERiCEvents_EricUpdateProgressDialogEventHandler handler);

        void add_EricCloseProgressDialog(_IERiCEvents_EricCloseProgressDialogEventHandler handler);

        void remove_EricCloseProgressDialog(_IERiCEvents_EricCloseProgressDialogEventHandler handler);

        void add_EricGlobalProgressCall(_IERiCEvents_EricGlobalProgressCallEventHandler handler);

        void remove_EricGlobalProgressCall(_IERiCEvents_EricGlobalProgressCallEventHandler handler);

        void add_EricProgressCall(_IERiCEvents_EricProgressCallEventHandler handler);

        void remove_EricProgressCall(_IERiCEvents_EricProgressCallEventHandler handler);
    }

    /// <summary>The ERiC library's calls.</summary>
    public interface ERiCClass
    {
        int EricEinstellungSetzen(string name, string wert);

        int EricEinstellungAlleZuruecksetzen();

        int EricSystemCheck();

        /// <summary>
        /// Both ref parameters are read and written: pufferLaenge caps the text on the way in and
        /// returns the length actually placed in rueckgabePuffer.
        /// </summary>
        int EricHoleFehlerText(int fehlerkode, ref string rueckgabePuffer, ref int pufferLaenge);

        int EricPruefeSteuernummer(string steuernummer);

        int EricCreateTH(string xml, string verfahren, string datenArt, string vorgang, string testmerker, string herstellerId, string datenLieferant, string versionClient, string publicKey, ref string meldung, ref string elsterXml);

        /// <summary>
        /// The three structs are passed by ref so the call can report its result code through
        /// fehler as well as through the return value.
        /// </summary>
        int EricBearbeiteVorgang(string xml, string datenartVersion, int bearbeitungsFlags, ref string rueckgabe, ref tm_druck_parameter_t druckParameter, ref tm_verschluesselungs_parameter_t cryptoParameter, ref tm_fehler_t fehler);

        int EricCreateKey(string pin, string pfad, ref tm_zertifikat_parameter_t zertifikatParameter);

        /// <summary>
        /// On success handle identifies the certificate file for later calls that take a
        /// tm_verschluesselungs_parameter_t carrying it together with the PIN.
        /// </summary>
        int EricGetHandleToCertificate(string pfad, ref int pinRequired, ref IntPtr handle);

        int EricCloseHandleToCertificate(IntPtr handle);

        int EricHoleZertifikatEigenschaften(ref tm_verschluesselungs_parameter_t cryptoParameter, ref string xmlEigenschaften);

        int EricGetPublicKey(ref tm_verschluesselungs_parameter_t cryptoParameter, ref string publicKey);

        int EricGetFinanzamt(string land, ref string xml);

        int EricFinanzamtsdatenLesen(string bufaNr, ref TMFinanzamtsdatenstruktur_V2 finanzamtsdaten);
    }

    /// <summary>The ERiC co-class: the library with the checking server stand-in behind it.</summary>
    public class ERiCClassClass : ERiCClass
    {
        /// <summary>Success.</summary>
        public const int Ok = 0;

        /// <summary>The data broke one or more rules; the answer lists them.</summary>
        public const int PruefFehler = 610001002;

        /// <summary>The XML is not well formed or not an Elster document.</summary>
        public const int XmlFehler = 610001003;

        /// <summary>A tax number is not valid.</summary>
        public const int SteuernummerUngueltig = 610001034;

        /// <summary>An argument is missing or wrong.</summary>
        public const int ParameterFehler = 610001013;

        /// <summary>The requested data is not available.</summary>
        public const int KeineDaten = 610001037;

        /// <summary>The certificate file was not found (the program's ERIC_CRYPT_E_PSE_PATH).</summary>
        public const int ZertifikatNichtGefunden = 610201105;

        /// <summary>The PIN does not open the certificate (the program's ERIC_CRYPT_E_PIN_WRONG).</summary>
        public const int PinFalsch = 610201106;

        /// <summary>Processing flag: check the data.</summary>
        public const int FlagValidiere = 2;

        /// <summary>Processing flag: send the data.</summary>
        public const int FlagSende = 4;

        /// <summary>Processing flag: print the data to PDF.</summary>
        public const int FlagDrucke = 32;

        /// <summary>
        /// Maps each result code to its message. EricHoleFehlerText falls back to a generic text
        /// for codes missing here. The send path of EricBearbeiteVorgang indexes this table
        /// directly, so every code Oeffne can return must be a key.
        /// </summary>
        private static readonly Dictionary<int, string> Texte = new Dictionary<int, string>
        {
            { Ok, "Verarbeitung fehlerfrei." },
            { PruefFehler, "Die übergebenen Daten verletzen Prüfregeln. Die Fehler sind in der Rückgabe aufgeführt." },
            { XmlFehler, "Die übergebenen Daten sind kein gültiges Elster-XML." },
            { SteuernummerUngueltig, "Die Steuernummer ist ungültig." },
            { ParameterFehler, "Ein Parameter fehlt oder ist ungültig." },
            { KeineDaten, "Die angeforderten Daten sind nicht vorhanden." },
            { ZertifikatNichtGefunden, "Das Zertifikat wurde nicht gefunden." },
            { PinFalsch, "Die PIN ist falsch." }
        };

        /// <summary>
        /// Created once per process and shared by all instances, so every instance hands out the
        /// same transport key until the process ends.
        /// </summary>
        private static readonly RSA ServerKey = RSA.Create();

        /// <summary>
        /// Settings of this instance by name; setting a name again overwrites it, and
        /// EricEinstellungAlleZuruecksetzen empties the whole table.
        /// </summary>
        private readonly Dictionary<string, string> einstellungen = new Dictionary<string, string>();
        /// <summary>
        /// Open certificate handles mapped to the file path they were opened with; Oeffne reads the
        /// file again on each use.
        /// </summary>
        private readonly Dictionary<IntPtr, string> zertifikate = new Dictionary<IntPtr, string>();
        /// <summary>
        /// Next handle value to hand out. It starts at 1 and only grows, so a closed handle is
        /// never handed out again.
        /// </summary>
        private int naechsterHandle = 1;

        /// <inheritdoc />
        public int EricEinstellungSetzen(string name, string wert)
        {
            // A missing name is rejected before anything is stored, so the table never holds an
            // empty key.
            if (string.IsNullOrEmpty(name))
            {
                return ParameterFehler;
            }

            // A null value is stored as an empty string, which EricSystemCheck treats as not set.
            this.einstellungen[name] = wert ?? string.Empty;
            return Ok;
        }

        /// <inheritdoc />
        public int EricEinstellungAlleZuruecksetzen()
        {
            this.einstellungen.Clear();
            return Ok;
        }

        /// <summary>Checks that the set directories exist.</summary>
        public int EricSystemCheck()
        {
            // Only these three settings are checked. A setting that is absent or empty is skipped,
            // so a fresh instance passes.
            foreach (string key in new[] { "basis.home_dir", "basis.log_dir", "basis.data_dir" })
            {
                string dir;
                // The first named directory that does not exist ends the check. For example,
                // basis.log_dir set to a deleted folder returns ParameterFehler even when the
                // other two exist.
                if (this.einstellungen.TryGetValue(key, out dir) && !string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    return ParameterFehler;
                }
            }

            return Ok;
        }

        /// <inheritdoc />
        public int EricHoleFehlerText(int fehlerkode, ref string rueckgabePuffer, ref int pufferLaenge)
        {
            string text;
            if (!Texte.TryGetValue(fehlerkode, out text))
            {
                // Unknown codes still succeed with a generic text, so callers always get a message
                // and an Ok return.
                text = string.Format(CultureInfo.InvariantCulture, "Unbekannter Fehlercode {0}.", fehlerkode);
            }

            // The text is cut only when the given length is positive and shorter than the text.
            // For example, PinFalsch's 19-character text with pufferLaenge 10 comes back as "Die
            // PIN is" with pufferLaenge 10, while a length of 0 returns all 19 characters.
            rueckgabePuffer = pufferLaenge > 0 && text.Length > pufferLaenge ? text.Substring(0, pufferLaenge) : text;
            pufferLaenge = rueckgabePuffer.Length;
            return Ok;
        }

        /// <summary>
        /// A tax number in the nationwide format: 13 digits, the first two a Land's tax office prefix, the fifth a 0.
        /// </summary>
        public int EricPruefeSteuernummer(string steuernummer)
        {
            // Example: "2893081508152" has 13 digits, a 0 at index 4 and the Land prefix 28, so it
            // returns Ok. Changing its fifth digit to 1 gives SteuernummerUngueltig.
            return IsSteuernummer(steuernummer) ? Ok : SteuernummerUngueltig;
        }

        /// <summary>Wraps the data in an Elster document with the transfer header of the given procedure.</summary>
        public int EricCreateTH(string xml, string verfahren, string datenArt, string vorgang, string testmerker, string herstellerId, string datenLieferant, string versionClient, string publicKey, ref string meldung, ref string elsterXml)
        {
            XDocument daten;
            try
            {
                // A null xml is parsed as an empty string, which throws an XmlException and so
                // ends as XmlFehler with the parser's message in meldung.
                daten = XDocument.Parse(xml ?? string.Empty);
            }
            catch (System.Xml.XmlException ex)
            {
                meldung = ex.Message;
                return XmlFehler;
            }

            XElement root = daten.Root;
            XNamespace ns = root.Name.Namespace;
            // A document that already has an Elster root keeps only its DatenTeil, and its old
            // TransferHeader is dropped. Any other root is wrapped in a new DatenTeil in the
            // root's namespace. If an Elster root has no DatenTeil, the result holds the header
            // alone, because null content is ignored.
            XElement datenTeil = root.Name.LocalName == "Elster" ? root.Elements().FirstOrDefault(e => e.Name.LocalName == "DatenTeil") : new XElement(ns + "DatenTeil", root);
            // All header elements use the namespace of the incoming root, so a namespaced document
            // keeps one namespace throughout. A null or empty testmerker leaves out the Testmerker
            // element, since XElement skips null content.
            var header = new XElement(
                ns + "TransferHeader",
                new XAttribute("version", "11"),
                new XElement(ns + "Verfahren", verfahren),
                new XElement(ns + "DatenArt", datenArt),
                new XElement(ns + "Vorgang", vorgang),
                string.IsNullOrEmpty(testmerker) ? null : new XElement(ns + "Testmerker", testmerker),
                new XElement(ns + "HerstellerID", herstellerId),
                new XElement(ns + "DatenLieferant", datenLieferant),
                new XElement(ns + "Datei", new XElement(ns + "Verschluesselung", "PKCS#7v1.5"), new XElement(ns + "Kompression", "GZIP"), new XElement(ns + "TransportSchluessel", publicKey ?? string.Empty)),
                new XElement(ns + "VersionClient", versionClient));
            // The document is written without formatting, so whitespace inside text values is not
            // changed by indentation.
            elsterXml = new XDocument(new XElement(ns + "Elster", header, datenTeil)).ToString(SaveOptions.DisableFormatting);
            meldung = string.Empty;
            return Ok;
        }

        /// <summary>
        /// Checks the Elster document (flag 2), prints it to the PDF the print parameters name (flag 32), and sends it
        /// (flag 4): the answer is the rule violations, or for a send the server's receipt.
        /// </summary>
        public int EricBearbeiteVorgang(string xml, string datenartVersion, int bearbeitungsFlags, ref string rueckgabe, ref tm_druck_parameter_t druckParameter, ref tm_verschluesselungs_parameter_t cryptoParameter, ref tm_fehler_t fehler)
        {
            XDocument document;
            try
            {
                // Parsing comes first, so malformed XML is reported as a single Wohlgeformtheit
                // violation before any rule runs.
                document = XDocument.Parse(xml ?? string.Empty);
            }
            catch (System.Xml.XmlException ex)
            {
                rueckgabe = Fehlerliste(new[] { new Verstoss("XML", "Wohlgeformtheit", ex.Message) });
                return this.Ende(ref fehler, XmlFehler);
            }

            // The rule check runs whatever the flags are. Any violation stops processing with
            // PruefFehler, so nothing is printed or sent for faulty data.
            List<Verstoss> verstoesse = Regelpruefung.Pruefe(document, datenartVersion);
            if (verstoesse.Count > 0)
            {
                rueckgabe = Fehlerliste(verstoesse);
                return this.Ende(ref fehler, PruefFehler);
            }

            // Printing happens before sending, so the PDF is written even if the certificate later
            // fails to open. Without a pdfName the print flag does nothing. Example: flags 38 (2 |
            // 4 | 32) check, print and send, while flags 2 only check.
            if ((bearbeitungsFlags & FlagDrucke) != 0 && !string.IsNullOrEmpty(druckParameter.pdfName))
            {
                SimplePdf.Write(druckParameter.pdfName, Protokoll(document, datenartVersion, druckParameter.fussText));
            }

            if ((bearbeitungsFlags & FlagSende) != 0)
            {
                XElement token;
                // A handle of -1 sends without opening any certificate. Any other handle must be
                // open and its PIN must decrypt the key; otherwise the send is refused.
                int signatur = cryptoParameter.zertfikatHandle == (IntPtr)(-1) ? Ok : this.Oeffne(cryptoParameter, out token);
                if (signatur != Ok)
                {
                    // Oeffne only returns Ok, ZertifikatNichtGefunden or PinFalsch, so this lookup
                    // in Texte always finds a text.
                    rueckgabe = Fehlerliste(new[] { new Verstoss("Zertifikat", "Signatur", Texte[signatur]) });
                    return this.Ende(ref fehler, signatur);
                }

                rueckgabe = Quittung(document);
                return this.Ende(ref fehler, Ok);
            }

            // Without the send flag a checked document is answered with an Erfolg element naming
            // the given datenartVersion.
            rueckgabe = new XElement("EricBearbeiteVorgang", new XElement("Erfolg", new XElement("Datenart", datenartVersion))).ToString(SaveOptions.DisableFormatting);
            return this.Ende(ref fehler, Ok);
        }

        /// <summary>
        /// Creates a software certificate at the path (or eric.pfx in the directory): an RSA key pair with the holder's
        /// name and a validity of three years, the private key encrypted with a key derived from the PIN.
        /// </summary>
        public int EricCreateKey(string pin, string pfad, ref tm_zertifikat_parameter_t zertifikatParameter)
        {
            // Both values are needed: the PIN derives the encryption key and the path chooses the
            // file.
            if (string.IsNullOrEmpty(pin) || string.IsNullOrEmpty(pfad))
            {
                return ParameterFehler;
            }

            // An existing directory receives a file named eric.pfx; any other path is used as the
            // file name itself. The file written is XML despite that extension, and an existing
            // file is overwritten.
            string file = Directory.Exists(pfad) ? Path.Combine(pfad, "eric.pfx") : pfad;
            byte[] salt = new byte[16];
            // A fresh random salt per certificate means the same PIN gives a different AES key for
            // each file. The salt is stored in the file so Oeffne can derive the same key again.
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            using (var key = new RSACryptoServiceProvider(2048))
            using (var aes = Aes.Create())
            using (var derive = new Rfc2898DeriveBytes(pin, salt, 10000))
            {
                // Key and IV are taken one after the other from the same PBKDF2 stream, 32 bytes
                // then 16. Oeffne must read them in this same order to reproduce them.
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
                // The full private key in RSA XML form is what gets encrypted; only the public
                // half is stored readable.
                byte[] plain = Encoding.UTF8.GetBytes(key.ToXmlString(true));
                byte[] secret;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    secret = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }

                // The element names written here are the ones Oeffne and
                // EricHoleZertifikatEigenschaften read back, so renaming one breaks opening or the
                // properties call.
                new XElement(
                    "SoftwareZertifikat",
                    new XElement("Inhaber", "CN=" + (string.IsNullOrEmpty(zertifikatParameter.name) ? "ERiC Software-Zertifikat" : zertifikatParameter.name) + (string.IsNullOrEmpty(zertifikatParameter.land) ? string.Empty : ", C=" + zertifikatParameter.land)),
                    new XElement("AusgestelltAm", DateTime.UtcNow.ToString("yyyyMMddHHmmss'Z'", CultureInfo.InvariantCulture)),
                    new XElement("GueltigBis", DateTime.UtcNow.AddYears(3).ToString("yyyyMMddHHmmss'Z'", CultureInfo.InvariantCulture)),
                    new XElement("Seriennummer", Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant()),
                    new XElement("OeffentlicherSchluessel", key.ToXmlString(false)),
                    new XElement("Salz", Convert.ToBase64String(salt)),
                    new XElement("PrivaterSchluessel", Convert.ToBase64String(secret))).Save(file);
            }

            return Ok;
        }

        /// <summary>Opens a software certificate (the file, or the eric.pfx in a directory); a PIN is then required.</summary>
        public int EricGetHandleToCertificate(string pfad, ref int pinRequired, ref IntPtr handle)
        {
            // A directory resolves to its eric.pfx, as in EricCreateKey, so the same path opens
            // what was created.
            string file = !string.IsNullOrEmpty(pfad) && Directory.Exists(pfad) ? Path.Combine(pfad, "eric.pfx") : pfad;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return ZertifikatNichtGefunden;
            }

            // Opening only records the path; the PIN is not checked until Oeffne runs. Opening the
            // same file twice yields two separate handles.
            handle = (IntPtr)this.naechsterHandle++;
            this.zertifikate[handle] = file;
            // Every certificate of this kind is PIN-protected, so the flag is always set on
            // success.
            pinRequired = 1;
            return Ok;
        }

        /// <inheritdoc />
        public int EricCloseHandleToCertificate(IntPtr handle)
        {
            // Closing an unknown or already closed handle returns ParameterFehler and changes
            // nothing.
            return this.zertifikate.Remove(handle) ? Ok : ParameterFehler;
        }

        /// <summary>The properties of the opened certificate, read with the PIN.</summary>
        public int EricHoleZertifikatEigenschaften(ref tm_verschluesselungs_parameter_t cryptoParameter, ref string xmlEigenschaften)
        {
            XElement token;
            // The properties can only be read with the right PIN, because they come from the token
            // that Oeffne returns after decrypting the key.
            int kode = this.Oeffne(cryptoParameter, out token);
            if (kode == Ok)
            {
                // xmlEigenschaften is written only on success; on an error code it keeps the
                // caller's value.
                xmlEigenschaften = new XElement(
                    "EricHoleZertifikatEigenschaften",
                    new XElement(
                        "Signaturzertifikateigenschaften",
                        new XElement("AusgestelltAm", (string)token.Element("AusgestelltAm")),
                        new XElement("GueltigBis", (string)token.Element("GueltigBis")),
                        new XElement("Inhaber", (string)token.Element("Inhaber")),
                        new XElement("Seriennummer", (string)token.Element("Seriennummer")))).ToString(SaveOptions.DisableFormatting);
            }

            return kode;
        }

        /// <summary>Opens the private key of the certificate behind the handle with the PIN.</summary>
        private int Oeffne(tm_verschluesselungs_parameter_t cryptoParameter, out XElement token)
        {
            token = null;
            string file;
            // A handle that was never opened, or has been closed, gives ZertifikatNichtGefunden
            // without touching any file.
            if (!this.zertifikate.TryGetValue(cryptoParameter.zertfikatHandle, out file))
            {
                return ZertifikatNichtGefunden;
            }

            try
            {
                token = XDocument.Load(file).Root;
                byte[] salt = Convert.FromBase64String((string)token.Element("Salz"));
                byte[] secret = Convert.FromBase64String((string)token.Element("PrivaterSchluessel"));
                // The key is derived exactly as in EricCreateKey, from the stored salt with 10000
                // iterations and Key before IV, so only the PIN used at creation reproduces it. A
                // null PIN is tried as an empty string.
                using (var aes = Aes.Create())
                using (var derive = new Rfc2898DeriveBytes(cryptoParameter.pin ?? string.Empty, salt, 10000))
                using (var key = new RSACryptoServiceProvider())
                {
                    aes.Key = derive.GetBytes(32);
                    aes.IV = derive.GetBytes(16);
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        // The decrypted key is loaded only to prove that the PIN was right and is
                        // then discarded. A wrong PIN usually fails the padding check; if it
                        // passes, the garbled text fails when parsed as a key.
                        key.FromXmlString(Encoding.UTF8.GetString(decryptor.TransformFinalBlock(secret, 0, secret.Length)));
                    }
                }
            }
            catch (System.Xml.XmlException) when (token == null)
            {
                return ZertifikatNichtGefunden;
            }
            catch (Exception ex) when (ex is CryptographicException || ex is System.Xml.XmlException)
            {
                return PinFalsch;
            }

            return Ok;
        }

        /// <summary>The server's public transport key, base64.</summary>
        public int EricGetPublicKey(ref tm_verschluesselungs_parameter_t cryptoParameter, ref string publicKey)
        {
            RSAParameters parameters = ServerKey.ExportParameters(false);
            // Modulus and exponent are each base64-encoded and joined with a dot, which the caller
            // can pass as publicKey to EricCreateTH.
            publicKey = Convert.ToBase64String(parameters.Modulus) + "." + Convert.ToBase64String(parameters.Exponent);
            return Ok;
        }

        /// <summary>
        /// The Länder with the numbers that begin their tax offices' numbers ("L"), or the tax offices of a Land.
        /// </summary>
        public int EricGetFinanzamt(string land, ref string xml)
        {
            // The literal "L" asks for the list of Länder rather than the offices of one Land.
            if (land == "L")
            {
                xml = new XElement("EricHoleFinanzamtLandNummern", Laender.Select(l => new XElement("FinanzamtLand", new XElement("FinanzamtLandNummer", l.Key), new XElement("Name", l.Value)))).ToString(SaveOptions.DisableFormatting);
                return Ok;
            }

            // The Land must be an exact key of Laender, and the offices are those whose number
            // starts with it. "51" gives 5103, 5105 and 5106. "5", an unknown number or null gives
            // KeineDaten, and xml is left unchanged.
            var aemter = Finanzaemter.Where(f => land != null && Laender.ContainsKey(land) && f.Key.StartsWith(land, StringComparison.Ordinal)).ToList();
            if (aemter.Count == 0)
            {
                return KeineDaten;
            }

            xml = new XElement("EricHoleFinanzaemter", aemter.Select(f => new XElement("Finanzamt", new XElement("BuFaNummer", f.Key), new XElement("Name", "Finanzamt " + f.Value)))).ToString(SaveOptions.DisableFormatting);
            return Ok;
        }

        /// <summary>The number and name of a tax office of the directory.</summary>
        public int EricFinanzamtsdatenLesen(string bufaNr, ref TMFinanzamtsdatenstruktur_V2 finanzamtsdaten)
        {
            string name;
            // An empty number is a parameter error, while a well-formed but unlisted number means
            // no data. For example, "2607" returns "Finanzamt Darmstadt".
            if (string.IsNullOrEmpty(bufaNr) || !Finanzaemter.TryGetValue(bufaNr, out name))
            {
                return string.IsNullOrEmpty(bufaNr) ? ParameterFehler : KeineDaten;
            }

            finanzamtsdaten.BUFA_NR = bufaNr;
            finanzamtsdaten.Finanzamtsname = "Finanzamt " + name;
            return Ok;
        }

        /// <summary>The Länder as ERiC numbers them (Bavaria and North Rhine-Westphalia by their regions).</summary>
        internal static readonly Dictionary<string, string> Laender = new Dictionary<string, string>
        {
            { "28", "Baden-Württemberg" }, { "91", "Bayern (Zuständigkeit LfSt - München)" }, { "92", "Bayern (Zuständigkeit LfSt - Nürnberg)" },
            { "11", "Berlin" }, { "30", "Brandenburg" }, { "24", "Bremen" }, { "22", "Hamburg" }, { "26", "Hessen" }, { "40", "Mecklenburg-Vorpommern" },
            { "23", "Niedersachsen" }, { "51", "Nordrhein-Westfalen (Zuständigkeit Düsseldorf)" }, { "52", "Nordrhein-Westfalen (Zuständigkeit Köln)" },
            { "53", "Nordrhein-Westfalen (Zuständigkeit Münster)" }, { "27", "Rheinland-Pfalz" }, { "10", "Saarland" }, { "32", "Sachsen" },
            { "31", "Sachsen-Anhalt" }, { "21", "Schleswig-Holstein" }, { "41", "Thüringen" }
        };

        /// <summary>A few tax offices of each Land: the public four-digit number and the name.</summary>
        internal static readonly Dictionary<string, string> Finanzaemter = new Dictionary<string, string>
        {
            { "2832", "Heidelberg" }, { "2835", "Karlsruhe-Stadt" }, { "2838", "Mannheim-Stadt" },
            { "9103", "Augsburg-Stadt" }, { "9124", "Ingolstadt" },
            { "9238", "Nürnberg-Nord" }, { "9241", "Nürnberg-Zentral" }, { "9244", "Regensburg" },
            { "1113", "Charlottenburg" },
            { "3046", "Potsdam" }, { "3056", "Cottbus" }, { "3061", "Frankfurt (Oder)" },
            { "2457", "Bremen" }, { "2475", "Bremerhaven" },
            { "2241", "Hamburg-Altona" }, { "2251", "Hamburg-Wandsbek" },
            { "2607", "Darmstadt" },
            { "4079", "Rostock" },
            { "2313", "Braunschweig-Altewiekring" }, { "2314", "Braunschweig-Wilhelmstraße" },
            { "5103", "Düsseldorf-Altstadt" }, { "5105", "Düsseldorf-Nord" }, { "5106", "Düsseldorf-Süd" },
            { "5205", "Bonn-Innenstadt" }, { "5214", "Köln-Altstadt" }, { "5215", "Köln-Mitte" },
            { "5336", "Münster-Außenstadt" }, { "5337", "Münster-Innenstadt" },
            { "2722", "Koblenz" }, { "2741", "Trier" },
            { "1010", "Saarbrücken Am Stadtgraben" }, { "1020", "Homburg" },
            { "3202", "Dresden-Nord" }, { "3203", "Dresden-Süd" }, { "3231", "Leipzig I" },
            { "3110", "Halle (Saale)" },
            { "2116", "Flensburg" },
            { "4151", "Erfurt" }
        };

        /// <summary>
        /// Because all Laender keys are two digits, the prefix test compares only the first two
        /// characters of the 13.
        /// </summary>
        internal static bool IsSteuernummer(string steuernummer)
        {
            return steuernummer != null && Regex.IsMatch(steuernummer, "^[0-9]{13}$") && steuernummer[4] == '0' && Laender.Keys.Any(k => steuernummer.StartsWith(k, StringComparison.Ordinal));
        }

        private static string Fehlerliste(IEnumerable<Verstoss> verstoesse)
        {
            // Each violation becomes one FehlerRegelpruefung with field, rule and text, all under
            // a single EricBearbeiteVorgang root.
            return new XElement("EricBearbeiteVorgang", verstoesse.Select(v => new XElement("FehlerRegelpruefung", new XElement("Feldidentifikator", v.Feld), new XElement("RegelName", v.Regel), new XElement("Text", v.Text)))).ToString(SaveOptions.DisableFormatting);
        }

        private static string Quittung(XDocument document)
        {
            XNamespace ns = document.Root.Name.Namespace;
            // The transfer ticket is 20 hex digits of a new GUID, so every send gets its own
            // ticket.
            string ticket = Guid.NewGuid().ToString("N").Substring(0, 20);
            // The receipt time is local time without a zone suffix, unlike the UTC times in
            // certificates.
            string eingang = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            string steuernummer = Regelpruefung.Wert(document, "Steuernummer");
            // Procedure, data type and process are copied from the sent document, so the receipt
            // echoes its header. A missing NutzdatenTicket is answered as "1", and a missing tax
            // number leaves an empty gap in the text.
            return new XElement(
                ns + "Elster",
                new XElement(
                    ns + "TransferHeader",
                    new XAttribute("version", "11"),
                    new XElement(ns + "Verfahren", Regelpruefung.Wert(document, "Verfahren")),
                    new XElement(ns + "DatenArt", Regelpruefung.Wert(document, "DatenArt")),
                    new XElement(ns + "Vorgang", Regelpruefung.Wert(document, "Vorgang")),
                    new XElement(ns + "TransferTicket", ticket),
                    new XElement(ns + "Eingangsdatum", eingang),
                    new XElement(ns + "RC", new XElement(ns + "Rueckgabe", new XElement(ns + "Code", "0"), new XElement(ns + "Text", "Daten wurden erfolgreich angenommen.")))),
                new XElement(
                    ns + "DatenTeil",
                    new XElement(
                        ns + "Nutzdatenblock",
                        new XElement(ns + "NutzdatenHeader", new XAttribute("version", "11"), new XElement(ns + "NutzdatenTicket", Regelpruefung.Wert(document, "NutzdatenTicket") ?? "1"), new XElement(ns + "RC", new XElement(ns + "Rueckgabe", new XElement(ns + "Code", "0"), new XElement(ns + "Text", "Steuernummer " + steuernummer + ": Daten angenommen."))))))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// The lines are produced lazily, only as the caller enumerates them.
        /// </summary>
        private static IEnumerable<string> Protokoll(XDocument document, string datenartVersion, string fussText)
        {
            yield return "Übermittlungsprotokoll " + datenartVersion;
            yield return string.Empty;
            // Only leaf elements with visible text become lines. For example,
            // <Steuernummer>2893081508152</Steuernummer> yields "Steuernummer: 2893081508152",
            // while the elements that contain it yield nothing.
            foreach (XElement element in document.Descendants().Where(e => !e.HasElements && !string.IsNullOrWhiteSpace(e.Value)))
            {
                yield return element.Name.LocalName + ": " + element.Value.Trim();
            }

            // The footer is added after a blank line only when there is footer text, so an empty
            // fussText leaves no trailing blank line.
            if (!string.IsNullOrEmpty(fussText))
            {
                yield return string.Empty;
                yield return fussText;
            }
        }

        /// <summary>
        /// Every exit of EricBearbeiteVorgang goes through here, so fehler.kode always equals the
        /// value returned.
        /// </summary>
        private int Ende(ref tm_fehler_t fehler, int kode)
        {
            fehler.kode = kode;
            return kode;
        }
    }
}
