namespace Torderel.RWTelemodulPro.Application.GlobalShares
{
    /// <summary>
    /// Constants for the message areas.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MessageEditor.Launcher", "4.0.0.0")]
    public static class RWTMessages
    {
        /// <summary>
        /// [RWT_00001_ELSTER_NO_SIG]
        /// No Signature available. Proceed ?
        /// </summary>
        public const string RWT_00001_ELSTER_NO_SIG = "Torderel.RWTelemodulPro.Application.GlobalShares.00001";
        
        /// <summary>
        /// [RWT_00002_TM_NEULAND]
        /// Your Telemodul seems to be used by somebody {0}.
        /// This could be an error from the time of setup.
        /// Do you want to take over this user to your installation?
        /// </summary>
        public const string RWT_00002_TM_NEULAND = "Torderel.RWTelemodulPro.Application.GlobalShares.00002";
        
        /// <summary>
        /// [RWT_00003_PDF_PATH_NOT_AVAILABLE]
        /// The default path for PDF files is not available.
        /// </summary>
        public const string RWT_00003_PDF_PATH_NOT_AVAILABLE = "Torderel.RWTelemodulPro.Application.GlobalShares.00003";
        
        /// <summary>
        /// [RWT_00004_TM_ACHTUNG_NUKO]
        /// It seems that your account is not activated yet.
        /// Please go to "Mein Torderel" and check your email address.
        /// Until this you can use RWT.
        /// </summary>
        public const string RWT_00004_TM_ACHTUNG_NUKO = "Torderel.RWTelemodulPro.Application.GlobalShares.00004";
        
        /// <summary>
        /// [RWT_00005_SENDEKOMPONENTE_NICHT_INSTALLIERT]
        /// The communication module (SendeKomponente) seems not to be installed yet.
        /// Please install it first.
        /// RWT will not work without!
        /// </summary>
        public const string RWT_00005_SENDEKOMPONENTE_NICHT_INSTALLIERT = "Torderel.RWTelemodulPro.Application.GlobalShares.00005";
        
        /// <summary>
        /// [RWT_00006_NO_AUTH_SERVER_610101271]
        /// No connection to ELSTER due to firewall settings or other network problems.
        /// Please check your network.
        /// (ERiC-Error: 610101271)
        /// </summary>
        public const string RWT_00006_NO_AUTH_SERVER_610101271 = "Torderel.RWTelemodulPro.Application.GlobalShares.00006";
        
        /// <summary>
        /// [RWT_00007_NO_INTERNET_CONNECTION_610101276]
        /// No connection to server possible - now ELSTER connection configured.
        /// Please correct your network settings or your firewall settings.
        /// (ERiC-Error: 610101276)
        /// </summary>
        public const string RWT_00007_NO_INTERNET_CONNECTION_610101276 = "Torderel.RWTelemodulPro.Application.GlobalShares.00007";
        
        /// <summary>
        /// [RWT_00008_NO_AUTHSERVER_610101278]
        /// Connection to ELSTER not possible due to configured proxy settings.
        /// Please check your network settings or your firewall settings.
        /// (ERiC-Error: 610101278)
        /// </summary>
        public const string RWT_00008_NO_AUTHSERVER_610101278 = "Torderel.RWTelemodulPro.Application.GlobalShares.00008";
        
        /// <summary>
        /// [RWT_00009_NO_SW_ZERTIFIKAT_610201112]
        /// Not a security certificate, please check directory.
        /// (ERiC-Error: 610201112)
        /// </summary>
        public const string RWT_00009_NO_SW_ZERTIFIKAT_610201112 = "Torderel.RWTelemodulPro.Application.GlobalShares.00009";
        
        /// <summary>
        /// [RWT_00010_NO_ZERTIFIKAT_610001028]
        /// Vom Telemodulkonto aus das TORDEREL-Installationspaket bzw. den Datensatz des aktuellen Sicherheitszertifikates herunterladen.
        /// (ERiC-Error 610001028)
        /// </summary>
        public const string RWT_00010_NO_ZERTIFIKAT_610001028 = "Torderel.RWTelemodulPro.Application.GlobalShares.00010";
        
        /// <summary>
        /// [RWT_00011_NO_ZERTIFIKAT_610001221]
        /// Within the TORDEREL-Installationpackage or the sent date of certificate no portal certificate found
        /// (ERiC-Error 610001221)
        /// </summary>
        public const string RWT_00011_NO_ZERTIFIKAT_610001221 = "Torderel.RWTelemodulPro.Application.GlobalShares.00011";
        
        /// <summary>
        /// [RWT_00012_OPTION_SIGNATURKARTE_610201126]
        /// No signature card reader available
        /// </summary>
        public const string RWT_00012_OPTION_SIGNATURKARTE_610201126 = "Torderel.RWTelemodulPro.Application.GlobalShares.00012";
        
        /// <summary>
        /// [RWT_00013_PIN_INCORRECT_610001214]
        /// PIN is incorrect.
        /// </summary>
        public const string RWT_00013_PIN_INCORRECT_610001214 = "Torderel.RWTelemodulPro.Application.GlobalShares.00013";
        
        /// <summary>
        /// [RWT_00014_OLD_TM_610001022]
        /// </summary>
        public const string RWT_00014_OLD_TM_610001022 = "Torderel.RWTelemodulPro.Application.GlobalShares.00014";
        
        /// <summary>
        /// [RWT_00015_OLD_TM_610001021]
        /// Please switch to "current data".
        /// </summary>
        public const string RWT_00015_OLD_TM_610001021 = "Torderel.RWTelemodulPro.Application.GlobalShares.00015";
        
        /// <summary>
        /// [RWT_00016_ZERIFIKAT_NOT_READABLE_610101210]
        /// Inside the TORDEREL-Installationpackage / sent date of certificate the access point certificate not readable. Please contact TORDEREL in case of problems.
        /// (ERiC-Error 610101210)
        /// </summary>
        public const string RWT_00016_ZERIFIKAT_NOT_READABLE_610101210 = "Torderel.RWTelemodulPro.Application.GlobalShares.00016";
        
        /// <summary>
        /// [RWT_00017_ZERIFIKAT_PROBLEM_610201105]
        /// The certificate (key) is damaged, the supported certificate is missing or personal key has been used "(Chipkarte)". Please check "Eric" folder and contact TORDEREL in case of problems.
        /// (ERiC-Error 610201109)
        /// </summary>
        public const string RWT_00017_ZERIFIKAT_PROBLEM_610201105 = "Torderel.RWTelemodulPro.Application.GlobalShares.00017";
        
        /// <summary>
        /// [RWT_00018_ZERIFIKAT_PROBLEM_610201105]
        /// The certificate (key) is damaged, the supported certificate is missing or personal key has been used "(Chipkarte)". Please check "Eric" folder and contact TORDEREL in case of problems.
        /// (ERiC-Error 610201110)
        /// </summary>
        public const string RWT_00018_ZERIFIKAT_PROBLEM_610201105 = "Torderel.RWTelemodulPro.Application.GlobalShares.00018";
        
        /// <summary>
        /// [RWT_00019_ZERIFIKAT_UNREADABLE_610201101]
        /// Programma internal error - certificate handle not available (ERiC-Error 610201101)
        /// </summary>
        public const string RWT_00019_ZERIFIKAT_UNREADABLE_610201101 = "Torderel.RWTelemodulPro.Application.GlobalShares.00019";
        
        /// <summary>
        /// [RWT_00020_AKTUALISIERUNGS_SERVER]
        /// Updateerver not reachable
        /// </summary>
        public const string RWT_00020_AKTUALISIERUNGS_SERVER = "Torderel.RWTelemodulPro.Application.GlobalShares.00020";
        
        /// <summary>
        /// [RWT_00021_ACCENT_PROBLEM_610001002]
        /// Nach dem "ERiC"-Standard sind neben Buchstaben und Ziffern auch die folgenden Sonderzeichen erlaubt " ?,.'()*+:%-/? ". Weitere Zeichen müssen konvertiert werden!
        /// Verwendungsbeispiele: Straßenbezeichnung Hauptstraße->Hauptstraße. Umlaute dürfen nicht in Umschreibung angegeben werden, wie Müllerstraße->Muellerstraße.
        /// (ERiC-Error 610001002)
        /// </summary>
        public const string RWT_00021_ACCENT_PROBLEM_610001002 = "Torderel.RWTelemodulPro.Application.GlobalShares.00021";
        
        /// <summary>
        /// [RWT_00022_UNBEKANNTE_DATENARTVERSION_610001042]
        /// Artic according to formal queries no longer valid.
        /// Please inform TORDEREL about this error.
        /// (ERiC-Error 610001042)
        /// </summary>
        public const string RWT_00022_UNBEKANNTE_DATENARTVERSION_610001042 = "Torderel.RWTelemodulPro.Application.GlobalShares.00022";
        
        /// <summary>
        /// [RWT_00024_UNGUELTIGE_FINANZAMTSNUMMER_STEUERNUMMER_610001038]
        /// Currently used certificate not accepted for your Tax records.
        /// Please check your certificate or certificate settings. (ERiC-Error 610001038)
        /// </summary>
        public const string RWT_00024_UNGUELTIGE_FINANZAMTSNUMMER_STEUERNUMMER_610001038 = "Torderel.RWTelemodulPro.Application.GlobalShares.00024";
        
        /// <summary>
        /// [RWT_00025_WRONG_KONFIGURATION_900000000]
        /// Something is wrong in your configuration
        /// </summary>
        public const string RWT_00025_WRONG_KONFIGURATION_900000000 = "Torderel.RWTelemodulPro.Application.GlobalShares.00025";
        
        /// <summary>
        /// [RWT_00026_CERTIFICATE_EXPIRES]
        /// Your certificate will expire on {0}. Please update your portal certificate.
        /// </summary>
        public const string RWT_00026_CERTIFICATE_EXPIRES = "Torderel.RWTelemodulPro.Application.GlobalShares.00026";
        
        /// <summary>
        /// [RWT_00027_DATENSCHUTZHINWEIS]
        /// Wir sind gemäß § 10 Absatz 5 Satz 1 Datenschutzgesetz dazu verpflichtet, den mit Datenverarbeitung beschäftigten Personen das Datengeheimnis (DSGVO) zu geben.
        /// Die Verpflichtung besteht entsprechend auch für Administratoren.
        /// Bei Anwendern wird bei der Verarbeitung ohne entsprechende Rechte kein Mandantenbezug hergestellt.
        /// </summary>
        public const string RWT_00027_DATENSCHUTZHINWEIS = "Torderel.RWTelemodulPro.Application.GlobalShares.00027";
    }
}
