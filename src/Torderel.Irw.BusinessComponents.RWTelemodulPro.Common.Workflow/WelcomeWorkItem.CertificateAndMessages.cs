/*
 * Opens the signing certificate for a data transfer and handles the messages shown to the user
 * along the way. GetZertifikat is the entry point. It picks a path by authentication type, opens
 * the certificate through OnEricGetHandleToCertificate, asks for a PIN through OnPinEingabe, and
 * may start an HTTP keep-alive thread guarded by hKeepAliveSemaphore. Error codes go through the
 * eric_ShowMsgBox variants. Each variant first tries a configured friendly message
 * (GebeHuebscheMeldungAus) and falls back to a WinForms MessageBox. Shared results such as the
 * certificate expiry text, the temp directory and progress values are written into this.State
 * under fixed keys.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Interop.ERiCCom;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    public partial class WelcomeWorkItem : Torderel.Irw.Kernel.WorkItemBase
    {
        /// <summary>
        /// Fills verschluesselung with the certificate handle and PIN and returns 0 on success or
        /// an error code, with rMeldung set to a formatted message when the code is nonzero. When
        /// the transfer procedure is not 2, no certificate is used and 0 is returned with rMeldung
        /// untouched. Successful handles are also recorded in m_ZertifikatArray.
        /// </summary>
        private long GetZertifikat(
          ref tm_verschluesselungs_parameter_t verschluesselung,
          ref OptionenAlle optionenAlle,
          ref string rMeldung)
        {
            // A new keep-alive thread is started only when the 100 ms semaphore wait returns this
            // value, so only when the wait succeeds.
            bool waitForFirstDone = true;
            int eric_ret = 0;
            string errTxt = string.Empty;
            bool pinDialogAbort = false;
            string pPin = "";
            int closeResult = 0;
            // The value -1 marks "no handle". It is also the free-slot marker in m_ZertifikatArray
            // and the value written when no certificate is used.
            nint hToken = (nint)(-1);
            int iInfo_Pin_Required = 0;
            // This outer check reads the instance field myOptionenAlle, while every branch inside
            // reads the optionenAlle parameter.
            if (this.myOptionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 2)
            {
                // Authentication types 0 and 1 open the certificate and then ask for a PIN. Type 2
                // below opens it without a PIN prompt.
                if (optionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 0 || optionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 1)
                {
                    nint PhToken_or_phKeyStore = (nint)(-1);
                    bool pinEntered = false;
                    try
                    {
                        // A thrown exception here sets eric_ret to 900000000, so the open is
                        // treated as failed.
                        eric_ret = this.OnEricGetHandleToCertificate(this.m_PIN, ref hToken, ref iInfo_Pin_Required, ref optionenAlle);
                    }
                    catch (Exception)
                    {
                        string text = "Die notwendigen Voraussetzungen für eine authentifizierte Übermittlung sind nicht erfüllt.\r\nBitte prüfen Sie unter Extras | übergreifende oder individuelle Einstellungen | Verfahren für die hinterlegte Authentifizierungsart folgende Einstellungen:\r\n\r\n•\tIst für das Softwarezertifikat die aktuelle Datei eingestellt und verfügbar?\r\n•\tSind der richtige ELSTER-Stick ausgewählt und die aktuellste Treiberdatei installiert?\r\n•\tIst die bei der Finanzverwaltung registrierte Signaturkarte ausgewählt?\r\nAusführliche Informationen zu den Authentifizierungsverfahren finden Sie\r\nin der Info-Datenbank im Dokument 1020909 Authentifizierungsverfahren bei der Elektronischen Datenübermittlung";
                        this.eric_ShowMsgBoxForced(900000000L, text, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                        eric_ret = 900000000;
                    }
                    if (eric_ret == 0)
                    {
                        // Scans for the first slot still holding -1 and stores the new handle
                        // there, so earlier handles are kept.
                        int index = 0;
                        while (this.m_ZertifikatArray[index] != (nint)(-1) && index < 1000)
                            ++index;
                        this.m_ZertifikatArray[index] = hToken;
                        verschluesselung.zertfikatHandle = hToken;
                        verschluesselung.pin = pPin;
                    }
                    if (eric_ret != 0)
                    {
                        int pTextcapacity = 1000;
                        this.myERiCClassClass.EricHoleFehlerText(eric_ret, ref errTxt, ref pTextcapacity);
                    }
                    else
                    {
                        int pinAttempts = 0;
                        bool semaphoreTaken = true;
                        // eric_ret is always 0 whenever this loop is entered, so the loop
                        // condition ends it after one pass whatever the PIN dialog returns.
                        do
                        {
                            ++pinAttempts;
                            pinEntered = this.OnPinEingabe(iInfo_Pin_Required, ref pPin);
                            // The semaphore is held by the keep-alive worker while it runs. A 100
                            // ms wait that succeeds means no worker currently holds it, so a new
                            // one is started and handed the same semaphore.
                            semaphoreTaken = this.hKeepAliveSemaphore.WaitOne(100);
                            if (semaphoreTaken == waitForFirstDone)
                            {
                                WorkerHttpKeepAlive httpKeepAliveWorker = new WorkerHttpKeepAlive();
                                httpKeepAliveWorker.KeepAliveSemaphore = this.hKeepAliveSemaphore;
                                httpKeepAliveWorker.MyOptionenAlle = optionenAlle;
                                ThreadStart start = new ThreadStart(httpKeepAliveWorker.DoWork);
                                Thread keepAliveThread = new Thread(start);
                                keepAliveThread.Name = "KeepAliveXml";
                                keepAliveThread.Start();
                            }
                            // With a confirmed PIN the method returns 0 directly. This skips the
                            // handle close, the error text lookup and the semaphore release
                            // further down.
                            if (pinEntered)
                            {
                                try
                                {
                                    verschluesselung.zertfikatHandle = hToken;
                                    verschluesselung.pin = pPin;
                                }
                                catch (Exception)
                                {
                                    if (semaphoreTaken)
                                        semaphoreTaken = this.hKeepAliveSemaphore.Release() == 1;
                                    this.eric_ShowMsgBox(0L, Resource.WelcomeWorkItem_GetZertifikat_Fehler_in_der_Verarbeitung__vermutlich_falsche_PIN__Die_Anwendung_wird_aus_Sicherheitsgründen_geschlossen_, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                                    this.m_ReturnValue = "Fehler in der Verarbeitung, vermutlich falsche PIN";
                                    return (int)ElsterCheckReturncodes.ERIC_CRYPT_E_PIN_WRONG;
                                }
                                return 0;
                            }
                            else
                            {
                                // A declined or cancelled PIN dialog sets pinDialogCancel.
                                // OnPinEingabe then stops showing the dialog on later calls, and
                                // the abort becomes error 101 below.
                                pinDialogAbort = true;
                                this.pinDialogCancel = true;
                                if (eric_ret == (int)ElsterCheckReturncodes.ERIC_CRYPT_E_PIN_WRONG && semaphoreTaken)
                                {
                                    try
                                    {
                                        semaphoreTaken = this.hKeepAliveSemaphore.Release() == 1;
                                    }
                                    catch (Exception ex)
                                    {
                                        semaphoreTaken = false;
                                        Console.WriteLine(Resource.WelcomeWorkItem_GetZertifikat_Thread_A___0_, ex.Message);
                                    }
                                }
                                if (eric_ret == (int)ElsterCheckReturncodes.ERIC_CRYPT_E_PIN_WRONG)
                                {
                                    this.m_PinSchleppen = false;
                                    this.eric_ShowMsgBox(0L, Resource.WelcomeWorkItem_GetZertifikat_Fehler_in_der_Verarbeitung__vermutlich_falsche_PIN__Die_Anwendung_wird_aus_Sicherheitsgründen_geschlossen_, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                                }
                            }
                        }
                        while (eric_ret != 0 && eric_ret == (int)ElsterCheckReturncodes.ERIC_CRYPT_E_PIN_WRONG && (pinAttempts < 3 && pinEntered));
                    }
                    if (optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 2)
                        closeResult = this.myERiCClassClass.EricCloseHandleToCertificate(PhToken_or_phKeyStore);
                    if (eric_ret != 0 && string.IsNullOrEmpty(errTxt))
                    {
                        int pTextcapacity = 1000;
                        this.myERiCClassClass.EricHoleFehlerText(eric_ret, ref errTxt, ref pTextcapacity);
                    }
                    // When the open succeeded but closing failed, the error text is still
                    // requested for eric_ret, which is 0 here, not for closeResult.
                    if (eric_ret == 0 && closeResult != 0 && string.IsNullOrEmpty(errTxt))
                    {
                        int pTextcapacity = 1000;
                        this.myERiCClassClass.EricHoleFehlerText(eric_ret, ref errTxt, ref pTextcapacity);
                    }
                    // Releasing a semaphore that is already at its maximum count throws, which is
                    // why the release is wrapped and failures are only written to the console.
                    if (this.hKeepAliveSemaphore != null)
                    {
                        try
                        {
                            this.hKeepAliveSemaphore.Release();
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(Resource.WelcomeWorkItem_GetZertifikat_Thread_A___0_, ex.Message);
                        }
                    }
                }
                else if (optionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 2)
                {
                    // Type 2 opens the certificate without a PIN prompt, so the stored PIN is the
                    // empty pPin. Any other authentication type gets the -1 handle.
                    eric_ret = this.OnEricGetHandleToCertificate(this.m_PIN, ref hToken, ref iInfo_Pin_Required, ref optionenAlle);
                    if (eric_ret == 0)
                    {
                        int index = 0;
                        while (this.m_ZertifikatArray[index] != (nint)(-1) && index < 1000)
                            ++index;
                        this.m_ZertifikatArray[index] = hToken;
                        verschluesselung.zertfikatHandle = hToken;
                        verschluesselung.pin = pPin;
                    }
                    if (eric_ret != 0)
                    {
                        int pTextcapacity = 1000;
                        this.myERiCClassClass.EricHoleFehlerText(eric_ret, ref errTxt, ref pTextcapacity);
                    }
                }
                else
                    verschluesselung.zertfikatHandle = (nint)(-1);
                // A cancelled PIN dialog overrides any earlier result with code 101 and its own
                // message text.
                if (pinDialogAbort)
                {
                    eric_ret = 101;
                    errTxt = "Der PIN-Eingabe-Dialog wurde abgebrochen";
                    this.pinDialogCancel = true;
                }
            }
            else
            {
                // Without procedure 2, no certificate handle and an empty PIN are passed on.
                verschluesselung.zertfikatHandle = (nint)(-1);
                verschluesselung.pin = string.Empty;
            }
            if (eric_ret != 0)
            {
                // For example, eric_ret 101 gives "Fehlercode: 101 Meldung: Der PIN-Eingabe-Dialog
                // wurde abgebrochen".
                string str = string.Format("Fehlercode: {0:d} Meldung: {1}", eric_ret, errTxt);
                rMeldung = str;
            }
            return eric_ret;
        }

        /// <summary>
        /// Returns whether message boxes may be shown. A single direct transfer (einzelUebertragung
        /// true) uses one option and a transfer of stored data uses the other.
        /// </summary>
        private bool MeldungenAusgeben(ref OptionenAlle optionenAlle)
        {
            return optionenAlle.OptionenAllgemein.CheckMeldungenAusgebenDirektUebertragung && this.einzelUebertragung || optionenAlle.OptionenAllgemein.CheckMeldungenAusgebenGespeicherteDaten && !this.einzelUebertragung;
        }

        /// <summary>
        /// Builds the library or key store path for the chosen authentication type and opens the
        /// certificate through the interop class. On success with a non-empty PIN and type 0 or 1,
        /// it also reads the certificate's expiry, stores it in State and may show a warning.
        /// Returns the interop result code unchanged.
        /// </summary>
        private int OnEricGetHandleToCertificate(
          string pPIN,
          ref nint hToken,
          ref int iInfo_Pin_Required,
          ref OptionenAlle optionenAlle)
        {
            string path = string.Empty;
            string szLibFile = string.Empty;
            switch (optionenAlle.OptionenVerfahren.RadioAuthentifizierungsart)
            {
                // Type 0 uses the configured key store file. When a certificate ini file is
                // loaded, a customer-specific entry may replace it.
                case 0:
                    string authentifizierungsartDatei = optionenAlle.OptionenVerfahren.StrAuthentifizierungsartDatei;
                    if (this.iniZertifikatsFile != null)
                    {
                        TmXmlTaxData tmXmlTaxData = (TmXmlTaxData)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
                        string kundenInfo = tmXmlTaxData.GetKundenInfo();
                        authentifizierungsartDatei = this.GetPathToKeyStore(kundenInfo, authentifizierungsartDatei);
                    }
                    path = authentifizierungsartDatei;
                    break;
                case 1:
                    // Type 1 resolves a stick library. Only the two library names checked below
                    // set a path; any other name leaves path empty.
                    this.getStickDll(ref optionenAlle, ref szLibFile);
                    if (szLibFile == "aetpkss1.dll")
                    {
                        path = Environment.SystemDirectory;
                        path = path + "\\" + szLibFile;
                    }
                    if (szLibFile == "starsignpkcs11_w32.dll")
                    {
                        string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                        string str = folderPath + "\\SECUNET\\GuDStarSignUSBTokenFuerELSTER\\";
                        path = str + szLibFile;
                        if (!File.Exists(path))
                        {
                            // Fallback to the installer's last-used source in HKCU. The value
                            // loses its first 4 and last 12 characters. A missing value (null) or
                            // one shorter than 16 characters is skipped.
                            string registry = this.ReadRegistry("Software\\Microsoft\\Installer\\Products\\9F319939431FE9E48B97EB76556B9925\\SourceList", "LastUsedSource");
                            if (registry != null && registry.Length >= 16)
                            {
                                // Worked example: a 30-character value keeps its characters 4
                                // through 17 (14 characters). A value of exactly 16 characters
                                // leaves an empty prefix, so the path is just the library name.
                                str = registry;
                                str = str.Substring(4, str.Length - 4);
                                str = str.Substring(0, str.Length - 12);
                                path = str + szLibFile;
                            }
                        }
                        // The last fallback reads the library folder from an ini file in the
                        // program directory and appends the library name.
                        if (!File.Exists(path))
                        {
                            string filePath = this.GetProgDir();
                            string path2 = filePath + "\\GuDStarSignUSBTokenFuerELSTER.ini";
                            IniFile iniFile = new IniFile(path2);
                            string value = iniFile.getValue(Resource.WelcomeWorkItem_OnEricGetHandleToCertificate_GuDStarSignUSBTokenFuerELSTER, Resource.WelcomeWorkItem_OnEricGetHandleToCertificate_DllPfad, false);
                            str = value;
                            str += "\\";
                            path = str + szLibFile;
                        }
                    }
                    break;
                case 2:
                    // Type 2 always looks for the smart card library in the Windows system
                    // directory.
                    this.getSmartCardDll(ref optionenAlle, ref szLibFile);
                    path = Environment.SystemDirectory;
                    path += "\\";
                    path += szLibFile;
                    break;
            }

            int num = this.myERiCClassClass.EricGetHandleToCertificate(path, ref iInfo_Pin_Required, ref hToken);
            // The expiry check runs only when a PIN is already held. On the first call from
            // GetZertifikat, m_PIN may still be empty, so no expiry is read then.
            if (num == 0 && !string.IsNullOrEmpty(pPIN) && (optionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 0 || optionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 1))
            {
                tm_verschluesselungs_parameter_t zertifikatParas;
                zertifikatParas.zertfikatHandle = hToken;
                zertifikatParas.pin = pPIN;
                string pXmlEigenschaften = string.Empty;
                this.myERiCClassClass.EricHoleZertifikatEigenschaften(ref zertifikatParas, ref pXmlEigenschaften);
                CultureInfo invariantCulture = CultureInfo.InvariantCulture;
                CultureInfo cultureInfo = new CultureInfo("de-DE");
                if (!string.IsNullOrEmpty(pXmlEigenschaften))
                {
                    string result1 = string.Empty;
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(pXmlEigenschaften);
                    XmlNode xmlNode = xmlDocument.SelectSingleNode("//*[local-name() = 'Signaturzertifikateigenschaften']");
                    if (xmlNode != null)
                    {
                        // The "//" path searches the whole document, not only below the properties
                        // node, and the first GueltigBis found is used.
                        XmlNodeList xmlNodeList = xmlNode.SelectNodes("//*[local-name() = 'GueltigBis']");
                        if (xmlNodeList.Count > 0)
                            result1 = xmlNodeList.Item(0).InnerText;
                    }
                    DateTime result2;
                    // If GueltigBis is missing or does not match the format, result2 stays
                    // DateTime.MinValue. The expiry then lies far in the past and the warning
                    // below is shown.
                    DateTime.TryParseExact(result1, "yyyyMMddHHmmss'Z'", (IFormatProvider)invariantCulture, DateTimeStyles.None, out result2);
                    // Windows names the zones by their standard names, other systems by the IANA names.
                    bool windowsZones = Environment.OSVersion.Platform == PlatformID.Win32NT;
                    TimeZoneInfo timeZoneInfo1 = TimeZoneInfo.FindSystemTimeZoneById(windowsZones ? "GMT Standard Time" : "Europe/London");
                    TimeZoneInfo timeZoneInfo2 = TimeZoneInfo.FindSystemTimeZoneById(windowsZones ? "Central European Standard Time" : "Europe/Berlin");
                    // The parsed value is treated as UK time and converted to German time before
                    // it is formatted as "dd.MM.yyyy HH:mm:ss" for State.
                    DateTime dateTime = TimeZoneInfo.ConvertTime(result2, timeZoneInfo1, timeZoneInfo2);
                    string str = dateTime.ToString("dd.MM.yyyy HH:mm:ss", (IFormatProvider)cultureInfo);
                    this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.ZertifikatsGueltigkeit"] = (object)str;
                    // Days counts whole days only, so 39 days and 23 hours gives 39 and warns. An
                    // already expired certificate gives a negative value and warns too.
                    if ((dateTime - DateTime.Now).Days < 40)
                    {
                        string key = "Torderel.RWTelemodulPro.Application.GlobalShares.00026";
                        if (!string.IsNullOrEmpty(key))
                        {
                            IMessageObject messageObject = this.messageManager.GetMessageObject(key);
                            if (messageObject != null)
                                this.messageManager.Show((UIWorkItem)this, messageObject);
                        }
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Walks every section of the certificate ini file. The last section whose Beraternummer
        /// matches and whose PfxPfad exists wins. Without a match, the passed path is returned
        /// unchanged.
        /// </summary>
        private string GetPathToKeyStore(string strKundenInfo, string strPathToKeyStore)
        {
            string pathToKeyStore = strPathToKeyStore;
            foreach (string caption in this.iniZertifikatsFile.getAllCaptions())
            {
                string beraternummer = this.iniZertifikatsFile.getValue(caption, "Beraternummer", false);
                string pfxPfad = this.iniZertifikatsFile.getValue(caption, "PfxPfad", false);
                if (beraternummer == strKundenInfo && File.Exists(pfxPfad))
                    pathToKeyStore = pfxPfad;
            }
            return pathToKeyStore;
        }

        /// <summary>
        /// Caches the path from the environment service. If the service returns null or an empty
        /// string, it is asked again on every call. The next three getters work the same way.
        /// </summary>
        private string GetProgDir()
        {
            if (string.IsNullOrEmpty(this.progDir))
                this.progDir = this.tmEnvironmentService.GetProgPath();
            return this.progDir;
        }

        private string GetKonfigDir()
        {
            if (string.IsNullOrEmpty(this.konfigDir))
                this.konfigDir = this.tmEnvironmentService.GetConfigPath();
            return this.konfigDir;
        }

        private string GetDataDir()
        {
            if (string.IsNullOrEmpty(this.dataDir))
                this.dataDir = this.tmEnvironmentService.GetCurrentDataPathTM();
            return this.dataDir;
        }

        /// <summary>
        /// Creates the temp directory when it is missing and records it in State. An existing
        /// directory is returned without being written to State.
        /// </summary>
        private string GetTempDir()
        {
            if (string.IsNullOrEmpty(this.tempDir))
            {
                this.tempDir = this.tmEnvironmentService.GetTempDir();
                if (!Directory.Exists(this.tempDir))
                {
                    try
                    {
                        Directory.CreateDirectory(this.tempDir);
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TempDir"] = this.tempDir;
                    }
                    catch (IOException ex)
                    {
                        // Only an IOException is caught here. tempDir stays cached even when
                        // creation failed, so later calls do not try again.
                        string text = Resource.WelcomeWorkItem_GetTempDir_Fehler_beim_Anlegen_des_Arbeitsverzeichnisses_ + ex.Message;
                        if (this.MeldungenAusgeben(ref this.myOptionenAlle))
                            this.eric_ShowMsgBox(0L, text, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                    }
                }
            }
            return this.tempDir;
        }

        /// <summary>
        /// Reads a string value from HKEY_CURRENT_USER, with the value name upper-cased. Returns
        /// null for a missing key or value, or a null name. A value that is not a string fails the
        /// cast, shows a message box and also returns null.
        /// </summary>
        public string ReadRegistry(string subKey, string KeyName)
        {
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey openedSubKey = registryKey.OpenSubKey(subKey);
            // When KeyName is null, the method continues past this check and returns null from the
            // try block.
            if (openedSubKey == null && KeyName != null)
                return null;
            try
            {
                return KeyName != null ? (string)openedSubKey.GetValue(KeyName.ToUpper()) : null;
            }
            catch (Exception ex)
            {
                string text = ex.Message + Resource.WelcomeWorkItem_ReadRegistry_beim_Registry_lesen + KeyName.ToUpper();
                this.eric_ShowMsgBox(0L, text, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                return null;
            }
        }

        /// <summary>
        /// Returns true when a PIN is available in pPin. Once a PIN was confirmed (m_PinSchleppen)
        /// or the dialog was cancelled (pinDialogCancel), no dialog is shown and the stored m_PIN
        /// is returned with true. After a cancel, that stored PIN is the empty string.
        /// </summary>
        private bool OnPinEingabe(int iInfo_Pin_Required, ref string pPin)
        {
            bool pinConfirmed = false;
            // Only the low three bits matter. A value of 0 needs no PIN; any of 1 to 7 needs one.
            switch (iInfo_Pin_Required & 7)
            {
                case 0:
                    this.m_PIN = "";
                    pPin = "";
                    pinConfirmed = true;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    // Shows the PIN dialog smart part in a new SDI workspace under fresh GUID
                    // keys. Afterwards the part is removed and the default workspace is restored.
                    if (!this.m_PinSchleppen && !this.pinDialogCancel)
                    {
                        this.pinDialogSmartPart = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmPinDialogSmartPart", (UIWorkItem)this);
                        string workspaceKey = Guid.NewGuid().ToString();
                        this.WorkspaceManager.AddNewWorkspace(workspaceKey, "Torderel.Framework.PresentationModel.Workspaces.SdiWorkspace", (UIWorkItem)this);
                        this.workspace = this.Workspaces.Get(workspaceKey);
                        this.workspace.Show((object)this.pinDialogSmartPart);
                        this.SmartPartManager.RemoveSmartPart(this.pinDialogSmartPart, (UIWorkItem)this);
                        this.workspace = this.Workspaces.Get(this.DefaultWorkspaceKey);
                        // pinDialogOk is read after the dialog is shown. When it is set, m_PIN
                        // holds the entered PIN and is kept for later calls.
                        if (this.pinDialogOk)
                        {
                            pPin = this.m_PIN;
                            pinConfirmed = true;
                            this.m_PinSchleppen = true;
                            break;
                        }
                        this.m_PIN = "";
                        pPin = "";
                        pinConfirmed = false;
                        this.m_PinSchleppen = false;
                        break;
                    }
                    pPin = this.m_PIN;
                    pinConfirmed = true;
                    break;
            }
            return pinConfirmed;
        }

        /// <summary>
        /// Builds a send-mode bit set. Procedure 1 or 2 sets 4 and protocol 1 adds 32, so procedure
        /// 2 with protocol 1 gives 36. Null options give 0.
        /// </summary>
        public static int BestimmeSendeart(ref OptionenAlle optionenAlle)
        {
            int sendeart = 0;
            if (optionenAlle != null && optionenAlle.OptionenVerfahren != null)
            {
                switch (optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu)
                {
                    case 1:
                    case 2:
                        sendeart = 4;
                        break;
                }
            }

            if (optionenAlle != null && optionenAlle.OptionenVerfahren != null && optionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu == 1)
                sendeart |= 32;
            return sendeart;
        }

        /// <summary>
        /// Takes the error code from the first run of digits in the text. For "Fehlercode:
        /// 610101271 Meldung: …" that is 610101271. A friendly message found for that code replaces
        /// the box.
        /// </summary>
        private int eric_ShowMsgBox(string text, string caption, int type)
        {
            MessageBoxIcon messageBoxIcon = MessageBoxIcon.None;
            MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
            // Later checks overwrite earlier ones. Type 48 also contains bits 32 and 16, so it
            // ends with the Hand icon, and type 3 ends with YesNoCancel. Type 16 gives Hand with
            // OK.
            if ((type & 48L) == 48L)
                messageBoxIcon = MessageBoxIcon.Exclamation;
            if ((type & 64L) == 64L)
                messageBoxIcon = MessageBoxIcon.Asterisk;
            if ((type & 32L) == 32L)
                messageBoxIcon = MessageBoxIcon.Question;
            if ((type & 16L) == 16L)
                messageBoxIcon = MessageBoxIcon.Hand;
            if ((type & 16L) == 16L)
                messageBoxIcon = MessageBoxIcon.Hand;
            if ((type & 2L) == 2L)
                messageBoxButtons = MessageBoxButtons.AbortRetryIgnore;
            if ((type & 6L) == 6L)
                messageBoxButtons = MessageBoxButtons.RetryCancel;
            if ((type & 16384L) == 16384L)
                messageBoxButtons = MessageBoxButtons.OK;
            if ((type & 1L) == 1L)
                messageBoxButtons = MessageBoxButtons.OKCancel;
            if ((type & 5L) == 5L)
                messageBoxButtons = MessageBoxButtons.RetryCancel;
            if ((type & 4L) == 4L)
                messageBoxButtons = MessageBoxButtons.YesNo;
            if ((type & 3L) == 3L)
                messageBoxButtons = MessageBoxButtons.YesNoCancel;
            string errorCode = System.Text.RegularExpressions.Regex.Match(text, "\\d+").Value;
            int num = 0;
            bool messageShown = false;
            if (!string.IsNullOrEmpty(errorCode))
            {
                long lReturn = long.Parse(errorCode, CultureInfo.InvariantCulture);
                messageShown = this.GebeHuebscheMeldungAus(lReturn);
            }
            // Returns 0 when messages are switched off or a friendly message was shown. Otherwise
            // it returns the DialogResult of the box as an int.
            return !this.MeldungenAusgeben(ref myOptionenAlle) || messageShown ? num : (int)MessageBox.Show(text, caption, messageBoxButtons, messageBoxIcon);
        }

        /// <summary>
        /// Same flag mapping as the text overload, but the code is passed directly and the box is
        /// shown topmost. It still honours MeldungenAusgeben.
        /// </summary>
        private int eric_ShowMsgBox(long lReturn, string text, string caption, int type)
        {
            MessageBoxIcon messageBoxIcon = MessageBoxIcon.None;
            MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
            if ((type & 48L) == 48L)
                messageBoxIcon = MessageBoxIcon.Exclamation;
            if ((type & 64L) == 64L)
                messageBoxIcon = MessageBoxIcon.Asterisk;
            if ((type & 32L) == 32L)
                messageBoxIcon = MessageBoxIcon.Question;
            if ((type & 16L) == 16L)
                messageBoxIcon = MessageBoxIcon.Hand;
            if ((type & 16L) == 16L)
                messageBoxIcon = MessageBoxIcon.Hand;
            if ((type & 2L) == 2L)
                messageBoxButtons = MessageBoxButtons.AbortRetryIgnore;
            if ((type & 6L) == 6L)
                messageBoxButtons = MessageBoxButtons.RetryCancel;
            if ((type & 16384L) == 16384L)
                messageBoxButtons = MessageBoxButtons.OK;
            if ((type & 1L) == 1L)
                messageBoxButtons = MessageBoxButtons.OKCancel;
            if ((type & 5L) == 5L)
                messageBoxButtons = MessageBoxButtons.RetryCancel;
            if ((type & 4L) == 4L)
                messageBoxButtons = MessageBoxButtons.YesNo;
            if ((type & 3L) == 3L)
                messageBoxButtons = MessageBoxButtons.YesNoCancel;
            bool messageShown = this.GebeHuebscheMeldungAus(lReturn);
            // MB_TOPMOST
            return !this.MeldungenAusgeben(ref myOptionenAlle) || messageShown ? 0 : (int)MessageBox.Show(text, caption, messageBoxButtons, messageBoxIcon, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0x40000);
        }

        /// <summary>
        /// Maps the listed return codes to message keys and shows the configured message. Returns
        /// true only when the message manager has an object for that key. Unlisted codes return
        /// false, so the caller shows its own box.
        /// </summary>
        private bool GebeHuebscheMeldungAus(long lReturn)
        {
            bool messageShown = false;
            string key = string.Empty;
            switch (lReturn)
            {
                case 610101271L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00006";
                    break;
                case 610101276L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00007";
                    break;
                case 610101278L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00008";
                    break;
                case 610201112L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00009";
                    break;
                case 610001028L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00010";
                    break;
                case 610001221L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00011";
                    break;
                case 610201126L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00012";
                    break;
                case 610001214L:
                case 610201106L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00013";
                    break;
                case 610001022L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00014";
                    break;
                case 610001021L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00015";
                    break;
                case 610101210L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00016";
                    break;
                case 610201105L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00017";
                    break;
                case 610201101L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00019";
                    break;
                case 610001042L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00022";
                    break;
                case 610001038L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00024";
                    break;
                case 900000000L:
                    key = "Torderel.RWTelemodulPro.Application.GlobalShares.00025";
                    break;
            }
            if (!string.IsNullOrEmpty(key))
            {
                IMessageObject messageObject = this.messageManager.GetMessageObject(key);
                if (messageObject != null)
                {
                    this.messageManager.Show((UIWorkItem)this, messageObject);
                    messageShown = true;
                }
            }
            return messageShown;
        }

        /// <summary>
        /// Unlike eric_ShowMsgBox, this ignores MeldungenAusgeben, so a box or friendly message
        /// always appears.
        /// </summary>
        private int eric_ShowMsgBoxForced(
          long lReturn,
          string text,
          string caption,
          int type)
        {
            MessageBoxIcon messageBoxIcon = MessageBoxIcon.None;
            MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
            if ((type & 48L) == 48L)
                messageBoxIcon = MessageBoxIcon.Exclamation;
            if ((type & 64L) == 64L)
                messageBoxIcon = MessageBoxIcon.Asterisk;
            if ((type & 32L) == 32L)
                messageBoxIcon = MessageBoxIcon.Question;
            if ((type & 16L) == 16L)
                messageBoxIcon = MessageBoxIcon.Hand;
            if ((type & 16L) == 16L)
                messageBoxIcon = MessageBoxIcon.Hand;
            if ((type & 2L) == 2L)
                messageBoxButtons = MessageBoxButtons.AbortRetryIgnore;
            if ((type & 6L) == 6L)
                messageBoxButtons = MessageBoxButtons.RetryCancel;
            if ((type & 16384L) == 16384L)
                messageBoxButtons = MessageBoxButtons.OK;
            if ((type & 1L) == 1L)
                messageBoxButtons = MessageBoxButtons.OKCancel;
            if ((type & 5L) == 5L)
                messageBoxButtons = MessageBoxButtons.RetryCancel;
            if ((type & 4L) == 4L)
                messageBoxButtons = MessageBoxButtons.YesNo;
            if ((type & 3L) == 3L)
                messageBoxButtons = MessageBoxButtons.YesNoCancel;
            bool messageShown = this.GebeHuebscheMeldungAus(lReturn);
            // MB_TOPMOST
            return messageShown ? 0 : (int)MessageBox.Show(text, caption, messageBoxButtons, messageBoxIcon, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0x40000);
        }

        /// <summary>
        /// Publishes the status label, position and maximum in State and always returns 1. The
        /// other label and value arguments are not read.
        /// </summary>
        private int eric_EricInitProgressDialog(
          string label1,
          string value1,
          string label2,
          string value2,
          string label3,
          string value3,
          string label4,
          string value4,
          string labelStatus,
          string valueStatus,
          short pos,
          short max)
        {
            this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.EricTransferStatus"] = labelStatus;
            this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogPos"] = pos;
            this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogMax"] = max;
            // On the first call the flag is missing, so it is set to true and then flipped to
            // false. Every later call flips it again, which signals each progress update through
            // State.
            object obj = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];
            if (obj == null)
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = true;
            this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !(bool)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];
            return 1;
        }
    }
}
