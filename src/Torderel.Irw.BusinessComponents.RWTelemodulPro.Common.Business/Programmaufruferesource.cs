namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
  /// <summary>
  /// A method matching this signature receives the job to run and returns nothing, so any outcome
  /// has to travel through the AsyncJob instance or an exception.
  /// </summary>
  public delegate void AsyncJobRunner(AsyncJob asyncJob);

  /// <summary>
	/// Konstanten für die Programmaufrufe der angebundenen Anwendungen.
	/// </summary>
	public static class Programmaufruferesource
  {
    #region const

    /// <summary>
    /// Parameter für den Start von LEXinform
    /// </summary>
    public const string StrLexinformParams = " InstDialog, Steuern-Recht RZ | Steuern-Recht DVD | Wirtschaft RZ | Wirtschaft DVD, 44, rewe";

    /// <summary>
    /// Registry-Wert für RegistryKey
    /// </summary>
    public const string StrLexinformRegistry = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Lexcon.exe";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameLexinform = "LEXinform";

    /// <summary>
    /// Parameter
    /// </summary>
    public const string StrElektronischesWissenParams = " InstDialog, El. Wissen Rechnungswesen";

    /// <summary>
    /// Parameter
    /// </summary>
    public const string StrElektronischesWissenAbcParams = " InstDialog, El. Wissen Buchungs-ABC";

    /// <summary>
    /// Parameter
    /// </summary>
    public const string StrElektronischesWissenCompactAbcParams = " InstDialog, El. Wissen Buchungs-ABC f. compact";

    /// <summary>
    /// Parameter mit Suchbegriff
    /// </summary>
    public const string StrElektronischesWissenWithWordParams = " NoDialog, El. Wissen Rechnungswesen,33,Volltext|{0}|Rechtsgebiet|Rechnungslegung";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameElwi = "Elektronisches Wissen-Rechnungswesen";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrExpertiseEGKomponentenIdentitaetsnummer = "R0000028";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrExpertiseVereinKomponentenIdentitaetsnummer = "T0000069";

    /// <summary>
    /// Parameter für Startinfo
    /// </summary>
    public const string StrExpertiseEGStartinfo = "Umsatzsteuer";

    /// <summary>
    /// Parameter für Startinfo
    /// </summary>
    public const string StrExpertiseVereinStartinfo = "Vereinsbesteuerung";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameExpertiseEG = "Umsatzsteuer-Expertisen";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameExpertiseVerein = "VereinsbesteuerungExpertisen";

    /// <summary>
    /// Programm-ID zur Pegnitz.
    /// </summary>
    public const string StrPegnitzProgrammId = "Torderel.Pegnitz.ProgramLinkServer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameDaly = "Daten-Analyse-System";

    /// <summary>
    /// Meldung
    /// </summary>
    public const string StrAutragsinfo3109 = "Für den aktuellen Mandanten ist kein Auftrag in der Auftragsinfo/Bearbeitungsstände erfasst.";

    /// <summary>
    /// Meldung
    /// </summary>
    public const string StrAutragsinfo3108 = "Dem aktuellen Mandanten ist keine ZMSD-Nummer zugeordnet.\n\nDie Auftragsinfo/Bearbeitungsstände wurden nicht geöffnet.";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameAutragsinfo = "Auftragsinfo";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameProcheck = "ProCheck";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameServicekontakt = "Servicekontakt";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameTelefonie = "TORDEREL-Telefonie";

    /// <summary>
    /// komponentenidentitätsnummer
    /// </summary>
    public const string StrTorderelTelefonieKomponentenIdentitaetsnummer = "B0000029";

    /// <summary>
    /// komponentenidentitätsnummer
    /// </summary>
    public const string StrTorderelTelefonieInterfaceKomponentenIdentitaetsnummer = "B0000143";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameTelefonieInterface = "TORDEREL-Telefonie Interface";

    /// <summary>
    /// Programm-ID zur KSt-Anwendung.
    /// </summary>
    public const string StrKStProgramId = "TORDEREL.KSt.CIDvDiStrtServer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameKSt = "Koerperschaftsteuer";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrKStComponentId = "S0000002";

    /// <summary>
    /// Programm-ID zur Gewerbesteueranwendung.
    /// </summary>
    public const string StrGStProgramId = "TORDEREL.GewSt.CIDvDiStrtServer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameGSt = "Gewerbesteuer";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrGStComponentId = "S0000003";

    /// <summary>
    /// Programm-ID zur Umsatzsteueranwendung.
    /// </summary>
    public const string StrUStProgramId = "TORDEREL.UStE.CIDvDiStrtServer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameUSt = "Umsatzsteuer";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrUStComponentId = "S0000004";

    /// <summary>
    /// Programm-ID zur Einkommensteueranwendung.
    /// </summary>
    public const string StrEStProgramId = "TORDEREL.ESt.CIDvDiStrtServer";

    /// <summary>
    /// Programm-ID zur Gesonderten und einheitlichen Feststellung.
    /// </summary>
    public const string StrGuEProgramId = "TORDEREL.GuE.CIDvDiStrtServer";

    /// <summary>
    /// Programm-ID zur  beschränkten Steuerpflicht.
    /// </summary>
    public const string StrBEStProgramId = "TORDEREL.BESt.CIDvDiStrtServer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameESt = "Einkommensteuer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameGuE = "Gesonderte und einheitliche Feststellung";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameBESt = "Beschränkte Steuerpflicht";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrEStComponentId = "S0000001";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrGuEComponentId = "S0000005";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrBEStComponentId = "S0000013";

    /// <summary>
    /// Programm-ID zur BuB - Anwendung.
    /// </summary>
    public const string StrErbStProgramId = "TORDEREL.BetrBew.CIDvDiStrtServer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameErbSt = "Betriebs- und Anteilsbewertung";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrErbStComponentId = "S0000860";

    /// <summary>
    /// Programm-ID zur Nummernzusammenhang.
    /// </summary>
    public const string StrNumzusProgramId = "TORDEREL_Numzus.DvDiStrtServer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameNumzus = "Nummernzusammenhang";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrNumzusComponentId = "K0000004";

    /// <summary>
    /// Programm-ID zur Wirtschaftsprüfung-Anwendung.
    /// </summary>
    public const string StrWiproBasisProgramId = "TORDEREL.WiProWbsh.CIDvDiStrtServer";

    /// <summary>
    /// Applicationname.
    /// </summary>
    public const string StrApplicationameBilanzanalyse = "Bilanzanalyse";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrBilanzanalyseComponentId = "W0000025";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameEhug = "Offenlegung Bundesanzeiger";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrEhugKomponentenIdentitaetsnummer = "R0000301";

    /// <summary>
    /// Programm-ID zur Ehug-Anwendung.
    /// </summary>
    public const string StrEhugProgrammId = "TORDEREL.ReweEHUG.DvDiStrtServer";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameRatSys = "TORDEREL-Rating-System";

    /// <summary>
    /// Programm-ID
    /// </summary>
    public const string StrApplicationameKrw = "TORDERELKarewe.DvDiStrtServer";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrRewersKomponentenIdentitaetsnummer = "R0000033";

    /// <summary>
    /// Start des Rewers-Programms
    /// </summary>
    public const string StrRewersStartProgrammName = @"\Rewers.exe";

    /// <summary>
    /// Parameter für den Start des Rewers-Programms
    /// </summary>
    public const string StrRewersStartProgrammParams = " /v 200 /c ";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameRewers = "RZ-Protokolle rückübertragen";

    /// <summary>
    /// Start-Exe
    /// </summary>
    public const string StrStartExe = @"Torderel.Lernen.Anwendungsrahmen.exe";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationameCompanyCheck = "TORDEREL Company-Check";

    /// <summary>
    /// Applicationname
    /// </summary>
    public const string StrApplicationLatenteSteuern = "Latente Steuern";

    /// <summary>
    /// Komponentenidentitaetsnummer
    /// </summary>
    public const string StrLatenteSteuernKomponentenIdentitaetsnummer = "R0000310";

    #endregion const
  }
}
