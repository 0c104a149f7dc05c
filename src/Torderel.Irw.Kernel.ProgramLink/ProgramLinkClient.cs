using System;
using DvDiStrtLib;
using System.Runtime.InteropServices;
using System.Globalization;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// COM class identity for the host. The Guid must stay fixed, or hosts that create this client
    /// by CLSID can no longer find it. With ClassInterfaceType.None only IDvDiStrtClient is
    /// exposed, so added public members are not visible over COM.
    /// </summary>
    [Guid("C07DE864-A06E-4396-B88E-85936D8796BA")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProgramLinkClient : IDvDiStrtClient
    {
        /// <summary>
        /// Every interface method delegates to this handler without a null check. With the
        /// parameterless constructor it stays null until ClientHandler is set, and any COM call
        /// before that throws a NullReferenceException.
        /// </summary>
        private IClientHandler clientHandler;

        /// <summary>
        /// Needed so COM can create the class. A handler must then be assigned through
        /// ClientHandler before the host calls in.
        /// </summary>
        public ProgramLinkClient()
        {
        }

        /// <summary>
        /// Uses a caller-supplied handler as is; nothing is wrapped or validated.
        /// </summary>
        public ProgramLinkClient(IClientHandler clientHandler)
        {
            this.clientHandler = clientHandler;
        }

        /// <summary>
        /// Builds a DefaultClientHandler around the data provider. The closed callback is
        /// subscribed only when given, so a null serverClosed leaves the event without handlers.
        /// </summary>
        public ProgramLinkClient(IDataProvider dataProvider, EventHandler serverClosed)
        {
            DefaultClientHandler dch = new DefaultClientHandler();
            if (serverClosed != null)
            {
                dch.ProgramLinkServerClosed += serverClosed;
            }

            // The handler is assigned before its providers are set, because DataProvider and
            // ExtendedDataProvider are set through the interface on the field.
            clientHandler = dch;
            clientHandler.DataProvider = dataProvider;
            // The extended provider is the same object, cast with "as". It becomes null when
            // dataProvider does not implement IExtendeddataProvider.
            clientHandler.ExtendedDataProvider = dataProvider as IExtendeddataProvider;
        }

        /// <summary>
        /// Chains with a null closed callback, so no server-closed subscription exists here. The
        /// inform handler is set only after the base constructor has created the handler.
        /// </summary>
        public ProgramLinkClient(IDataProvider dataProvider, IInformClientHandler informClientHandler)
            : this(dataProvider, (EventHandler)null)
        {
            this.clientHandler.InformClientHandler = informClientHandler;
        }

        /// <summary>
        /// Replacing the handler at runtime redirects all later COM calls. No state moves from the
        /// old handler to the new one.
        /// </summary>
        public IClientHandler ClientHandler
        {
            get { return this.clientHandler; }
            set { this.clientHandler = value; }
        }

        /// <summary>
        ///	Die Servermethode muss diese Funktion aufrufen, wenn sie den Client
        ///	über Aktionen auf dem Server oder Statusänderungen informieren will
        /// </summary>
        /// <param name="lFunctionID">
        /// An InformClient-Funktion zu übermittelnde Funktions-Code (muss eine der in azubas.h als CID_... deklarierten Konstanten sein)
        /// </param>
        /// <returns>
        /// 1 im Erfolgsfall
        /// </returns>
        public short InformClient(int lFunctionID)
        {
            return this.clientHandler.InformClient(lFunctionID);
        }

        /// <summary>
        ///	Die Clientmethode oder ein anderer KomponentenServer muss diesen Funktion aufrufen, um an den definierenden KomponentenServer einen Funktionsaufruf zu übermitteln
        /// </summary>
        /// <param name="lFunctionID">
        /// An CtrlApp-Funktion zu übermittelnde Funktions-Code (muss eine der in azubas.h
        /// als AID_..., HID_..., KID_..., gefwww.ID_... deklarierten Konstanten sein)
        /// </param>
        /// <param name="lAppID">
        /// ID, die beim Aufruf der Clientmethode über GetOBLONG/CtrlApp/
        /// CtrlAppStart tt2001Db bzw. tt2001WithDvsDb zugewiesen wurde.
        /// In den Funktionen CtrlAppStart tt2001Db bzw. tt2001WithDvsDb muss die lAppID NULL angegeben werden!
        /// </param>
        /// <returns>1 im Erfolgsfall</returns>
        public short CtrlApp(int lFunctionID, int lAppID)
        {
            return this.clientHandler.CtrlApp(lFunctionID, lAppID);
        }

        /// <summary>
        /// Diese Funktion muss von dem Clientserver aufgerufen werden, wenn er bei freigegebenem
        /// IAppServer den definierenden Komponentenserver aufrufen will.
        /// </summary>
        /// <param name="bstrLogName">
        /// Logischer Applikationsname
        /// </param>
        /// <param name="sArgMode">1, wenn der Client von unserem Programmlink-Server aufgerufen wurde bzw. 0 bei Aufruf über Servicemanager</param>
        /// <param name="plAppID">ID, die beim Client zur Rückmeldung über ctrlApp verwendet
        /// werden kann. Der Clientserver muss die Methoden ctrlApp, checkAppState bzw. ctrlAppState
        /// durch ihren Rückmelde-Code unterstützen. </param>
        public short CtrlAppStart(string bstrLogName, short sArgMode, out int plAppID)
        {
            return this.clientHandler.CtrlAppStart(bstrLogName, sArgMode, out plAppID);
        }

        /// <summary>
        /// Diese Funktion muss von dem Clientserver aufgerufen werden, wenn er bei freigegebenem
        /// IAppServer den definierenden Komponentenserver aufrufen will.
        /// </summary>
        /// <param name="bstrKompID">ID für die Komponente (siehe auch AZU_KOMPID in azubas.h)</param>
        /// <param name="bstrVersion">Versionsnummer der Applikation</param>
        /// <param name="bstrLogName">Logischer Applikationsname</param>
        /// <param name="sArgMode">1, wenn der Client von unserem Programmlink-Server aufgerufen wurde bzw. 0 bei Aufruf über Servicemanager</param>
        /// <param name="plAppID">ID, die beim Client zur Rückmeldung über ctrlApp verwendet
        /// werden kann. Der Clientserver muss die Methoden ctrlApp, checkAppState bzw. ctrlAppState
        /// durch ihren Rückmelde-Code unterstützen. </param>
        public short CtrlAppStartWDVS(string bstrKompID, string bstrVersion, string bstrLogName, short sArgMode, out int plAppID)
        {
            return this.clientHandler.CtrlAppStartWDVS(bstrKompID, bstrVersion, bstrLogName, sArgMode, out plAppID);
        }

        /// <summary>
        /// Die Funktion stellt eine einfache Variante dar, um Basisinformation zur Applikation zu erhalten.
        /// </summary>
        /// <param name="pvaEnvironment">Im Feld pvaEnvironment muss für die unten beschriebenen Strings ein SafeArray vom Typ VT_BSTR bereitgestellt werden.</param>
        public short GetEnvironment(out Object pvaEnvironment)
        {
            return this.clientHandler.GetEnvironment(out pvaEnvironment);
        }

        /// <summary>
        /// Mit dieser Funktion kann der Info-String gelesen werden.
        /// </summary>
        public short GetInfo(int lDataID, out string pbstrInfo)
        {
            return this.clientHandler.GetInfo(lDataID, out pbstrInfo);
        }

        /// <summary>
        /// Ueber diese Funktion kann eine Referenz auf ein zusätzliches Infoobjekt erfragt werden.
        /// Dieses wird vom Client im Startprozess an den Server übertragen. Der Komponentenserver
        /// kann dabei anhand der ClassFactory auf eine Instanz eines Kernel-Infoobjekts zurückgreifen.
        /// Aus den bereitgestellten Schnittstellen der Instanz können dann die zusätzlichen Daten
        /// ausgelesen werden.
        /// </summary>
        /// <param name="lObjectID">Wert OBJID_KERNELINFO</param>
        public object GetNextObject(int lObjectID)
        {
            return this.clientHandler.GetNextObject(lObjectID);
        }

        /// <summary>
        /// Liest ein Objekt vom Typ HSTRING
        /// </summary>
        /// <param name="lDataID">Datenkennung</param>
        /// <param name="pbstrData">Ergebnis</param>
        public short GetOBBSTR(int lDataID, out string pbstrData)
        {
            return this.clientHandler.GetOBBSTR(lDataID, out pbstrData);
        }

        /// <summary>
        /// Liest ein Objekt vom Typ HLONG
        /// </summary>
        /// <param name="lDataID">Datenkennung</param>
        /// <param name="plData">Ergebnis</param>
        /// <returns>TRUE, wenn Objekt gefunden und aus OB gelesen wurde.</returns>
        public short GetOBLONG(int lDataID, out int plData)
        {
            return this.clientHandler.GetOBLONG(lDataID, out plData);
        }

        /// <summary>
        /// Liest ein Objekt vom Typ HSHORT
        /// </summary>
        /// <param name="lDataID">Datenkennung</param>
        /// <param name="psData">Ergebnis</param>
        public short GetOBSHORT(int lDataID, out short psData)
        {
            return this.clientHandler.GetOBSHORT(lDataID, out psData);
        }

        /// <summary>
        /// Mit dieser Funktion kann festgestellt werden, dass ein Choice-Objekt empfangen wird.
        /// Das Objekt muss zuvor per GetOBLONG bzw. Objektdurchsuchung gelesen werden.
        /// Mit der Auswertung dieses Objektes kann anhand des OBTyp entschieden
        /// werden ob es sich bei dem Objekt um ein Dateneinheits- oder Folderobjekt handelt.
        /// Je nachdem kann dann auf die jeweiligen Funktionen zum Auswerten von Dateneinheits-
        /// bzw. Foldereinheiten zurückgegriffen werden.
        /// </summary>
        /// <param name="psOBTyp">Ein OBTyp-Objekt wird im HSHORT-Format geliefert. Aktuell sind folgende Werte definiert: OBTYP_DATEINHEIT, OBTYP_FOLDER</param>
        public short GetOBTyp(out short psOBTyp)
        {
            return this.clientHandler.GetOBTyp(out psOBTyp);
        }

        /// <summary>
        /// Berechnung des zur Auslese erforderlichen SDV-DATA               
        /// DATA            = Mandanten-Nr.                                  
        /// EXT             = WJ-Bg.      (Bit 31 nur bei var. WJ)           
        ///                 Bit 30 Auflösungsstand: 1 = hoch (YYYYMMDD)      
        ///                                         0 = niedrig (YYMMDD)     
        ///                 Bit 29 Jahresformat:    1 = VJJ                  
        ///                                         0 = VJ                   
        /// </summary>
        /// <param name="client">The client.</param>
        /// <returns>WJ-Beginn.</returns>
        public static int GetWjBegFromClient(IDvDiStrtClient client)
        {
            // Fails fast on a null client, before any COM call is made.
            Guard.ArgumentNotNull(client, "client");

            // Data id of the fiscal-year start, used for both the numeric and the string read.
            const int obidWjBeg = 67;
            int wjBeg;
            // The numeric read is tried first. A return of 1 means success; any other value falls
            // through to the string form.
            short result = client.GetOBLONG(obidWjBeg, out wjBeg);
            if (result != 1)
            {
                string wjBegString;
                // Only if the numeric read fails is the same id read as a string. If both reads
                // fail, wjBeg keeps whatever the failed GetOBLONG wrote to its out parameter and
                // that value is returned.
                result = client.GetOBBSTR(obidWjBeg, out wjBegString);
                if (result == 1)
                {
                    // Parsed with the invariant culture so the host's regional settings do not
                    // change how the date string is read. An unparsable string throws a
                    // FormatException, which is not caught here.
                    DateTime tmpWjBeg = Convert.ToDateTime(wjBegString, CultureInfo.InvariantCulture);
                    // Packs the date as YYYYMMDD, e.g. 1 April 2023 gives 2023*10000 + 4*100 + 1 =
                    // 20230401. The time of day is dropped.
                    wjBeg = tmpWjBeg.Year * 10000 + tmpWjBeg.Month * 100 + tmpWjBeg.Day;
                }
            }

            return wjBeg;
        }

        /// <summary>
        /// Die Funktion merkt sich die Parameter eines Programmstarts für nachfolgende Informationsaufrufe.
        /// </summary>
        /// <param name="lDataID">
        /// Wert für die gewünschte Daten-Kennung. Mögliche Werte für Programmlink-Aufrufe versorgt aus Programm-Werten:
        /// OBID_START, OBID_CONSULTANT, OBID_CLIENT, OBID_CLIENT_NAME, OBID_YEAR, OBID_KENNUNG und OBID_PASSWORD.
        /// Zusätzlich noch die Werteobids OBID_LOG_NAME, OBID_RUN_NUM, OBID_LAST_START und OBID_BEST_START, die aktuell von uns nicht belegt werden (übergeben OBID_START).
        /// Beim Starten von Fremdprodukten durch den Servicemanager werden dagegen folgende Werte übergeben:
        /// OBID_MANDANT_NUM, OBID_MANDANT_NAME client id, OBID_WJ_BEG, OBID_ARBEITSGEBIET, OBID_BENUTZER, OBID_PASSWORD und OBID_START (als Dateiname).
        /// </param>
        /// <param name="pvaData">
        /// Im Array pvaData muss der zugeordnete Wert übergeben werden. Je nach gewünschtem Typ wird für eine GetOBxyz-Funktion die abweichende Datenkonvertierung aufgerufen.
        /// </param>
        /// <returns>Rückmelde-Code</returns>
        public short GetStartParam(int lDataID, out object pvaData)
        {
            return this.clientHandler.GetStartParam(lDataID, out pvaData);
        }

        /// <summary>
        /// Liest einen beliebigen Wert am Server aus.
        /// </summary>
        /// <param name="lDataID">
        /// Datenkennung: mögliche Werte für Programmlink-Aufrufe versorgt am Server:
        /// OBID_USERNAME, OBID_INITIAL, OBID_CHARSET, OBID_EMR_NR, OBID_FIRMA_VORNAME, 
        /// OBID_FIRMA_NAME, OBID_KANZLEI_NAME, OBID_KANZLEI_ORT, OBID_DB_ENGINE
        /// </param>
        /// <param name="pvaData">Ergebnis</param>
        public short GetSystemData(int lDataID, out object pvaData)
        {
            return this.clientHandler.GetSystemData(lDataID, out pvaData);
        }

        /// <summary>
        /// Liest einen beliebigen Wert vom Typ BSTR am Server aus.
        /// </summary>
        /// <param name="lDataID">
        /// Datenkennung: mögliche Werte für Programmlink-Aufrufe versorgt am Server:
        /// OBID_USERNAME, OBID_INITIAL, OBID_CHARSET, OBID_EMR_NR, OBID_FIRMA_VORNAME, 
        /// OBID_FIRMA_NAME, OBID_KANZLEI_NAME, OBID_KANZLEI_ORT, OBID_DB_ENGINE
        /// </param>
        /// <param name="pbstrData">Ergebnis</param>
        public short GetSystemDataBSTR(int lDataID, out string pbstrData)
        {
            return this.clientHandler.GetSystemDataBSTR(lDataID, out pbstrData);
        }

        /// <summary>
        /// Liest einen beliebigen Wert vom Typ LONG am Server aus.
        /// </summary>
        /// <param name="lDataID">
        /// Datenkennung: mögliche Werte für Programmlink-Aufrufe versorgt am Server:
        /// OBID_USERNAME, OBID_INITIAL, OBID_CHARSET, OBID_EMR_NR, OBID_FIRMA_VORNAME, 
        /// OBID_FIRMA_NAME, OBID_KANZLEI_NAME, OBID_KANZLEI_ORT, OBID_DB_ENGINE
        /// </param>
        /// <param name="plData">Ergebnis</param>
        public short GetSystemDataLONG(int lDataID, out int plData)
        {
            return this.clientHandler.GetSystemDataLONG(lDataID, out plData);
        }

        /// <summary>
        /// Die Funktion gibt bekannt, ob die aktuelle Informationen-Aktualisierung über den transparenten Programmlink erfolgt.
        /// </summary>
        /// <returns>1 im Erfolgsfall</returns>
        public short ProgramList(int lFunctionID)
        {
            return this.clientHandler.ProgramList(lFunctionID);
        }

        /// <summary>
        /// Ersetzung des Info-Strings (Information über aktuelle Aktivitäten im Kernel)
        /// </summary>
        public void SetInfo(int lDataID, string bstrInfo, ref short psDefined)
        {
            this.clientHandler.SetInfo(lDataID, bstrInfo, ref psDefined);
        }

        /// <summary>
        /// Setzt ein Objekt vom Typ HSTRING
        /// </summary>
        /// <param name="lDataID">
        /// ID für gewünschte Daten-Kennung. Mögliche Werte für Programmlink-Aufrufe versorgt aus Programm-Werten:
        /// OBID_KENNUNG, OBID_PASSWORD und OBID_DATA_FLD_MIT_FSTATE.
        /// </param>
        /// <param name="bstrData">
        /// Im Feld vaData muss der zugeordnete Wert übergeben werden. Je nach gewünschtem Typ wird für eine SetOBxyz-Funktion oder eine GetStartParam-Funktion die abweichende Datenkonvertierung aufgerufen.
        /// </param>
        public void SetOBBSTR(int lDataID, string bstrData, ref short psDefined)
        {
            this.clientHandler.SetOBBSTR(lDataID, bstrData, ref psDefined);
        }

        /// <summary>
        /// Setzt ein Objekt vom Typ HLONG
        /// </summary>
        /// <param name="lDataID">Datenkennung</param>
        /// <param name="lData">Daten</param>
        public void SetOBLONG(int lDataID, int lData, ref short psDefined)
        {
            this.clientHandler.SetOBLONG(lDataID, lData, ref psDefined);
        }

        /// <summary>
        /// Setzt ein Objekt vom Typ HSHORT
        /// </summary>
        /// <param name="lDataID">Datenkennung</param>
        /// <param name="sData">Daten</param>
        public void SetOBSHORT(int lDataID, short sData, ref short psDefined)
        {
            this.clientHandler.SetOBSHORT(lDataID, sData, ref psDefined);
        }

        /// <summary>
        /// Mit dieser Funktion wird der Daten- bzw. Foldereinheits-Parameter der Optionen automatisch festgelegt.
        /// Mit Auswertung dieses Parameters muss auf die jeweiligen Funktionen (siehe unten)
        ///	zur Bearbeitung der Optionen zurückgegriffen werden.
        /// SetOBTyp sollte in der Regel nicht von der Komponente benutzt werden. Wenn die Komponente
        /// nur Dateneinheiten (OBTYP_DATEINHEIT) versteht, sollte sie einen Wert größer als 0 zurueckliefern,
        /// wenn das vom Verbund übergebene OBTyp ungleich OBTYP_DATEINHEIT ist. Der Kernel
        /// gibt daraufhin ein Meldungsfenster und beendet den Programmstart. Wird ein Wert ungleich
        /// DV_RET_NOT_DEFINED zurückgegeben wird das von der Komponente erzeugte Choice-Objekt als OBID_KERNELINFO
        /// an den Server weitergeleitet. Damit kann der Server erkennen, dass eine Basiskomponente
        /// den Client aus dem genutzten Folder gestartet hat. Die Clientverwaltung in Form einer klassischen
        /// Nutzung der Engine-Klassen (siehe Programmlink-Beispiel von domdv_server.DLL ) kann weggelassen
        /// werden.
        ///	c_domdv_server::SetOBTyp() setzt Wert wahlweise OBTYP_DATEINHEIT oder OBTYP_FOLDER. Sonst ruft
        /// sie die GetOBTyp-Funktion der HKOMP1 auf.
        /// </summary>
        public void SetOBTyp(short sOBTyp, ref short psDefined)
        {
            this.clientHandler.SetOBTyp(sOBTyp, ref psDefined);
        }

        /// <summary>
        ///	Die Funktion signalisiert einen Start des Clients aufgrund des transparenten Programmlinks (pvaData = 0)
        ///     bzw. aufgrund eines Config-Starts.
        /// </summary>
        /// <param name="vaData">Übergabewert 0 für Aufruf aufgrund des transparenten Programmlinks.</param>
        /// <param name="psDefined">RückgabeTRUE im Erfolgsfall</param>
        public void SetStartParam(int lDataID, object vaData, ref short psDefined)
        {
            this.clientHandler.SetStartParam(lDataID, vaData, ref psDefined);
        }
    }
}
