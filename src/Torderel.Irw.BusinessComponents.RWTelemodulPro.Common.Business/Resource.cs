namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// The strings this namespace reads: settings file sections and messages (Resource.resx beside this file).
    /// </summary>
    internal static class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The resource manager of Resource.resx.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The culture used for the lookups; null means the current UI culture.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up "Fehler beim Schreiben der Datei".
        /// </summary>
        internal static string IniFile_Save_Fehler_beim_Schreiben_der_Datei_
        {
            get { return ResourceManager.GetString("IniFile_Save_Fehler_beim_Schreiben_der_Datei_", Culture); }
        }

        /// <summary>
        /// Looks up "PDF-Dokument oder Passwort fehlerhaft:".
        /// </summary>
        internal static string PrintDocumentPC_PDFAusgebenPrint_
        {
            get { return ResourceManager.GetString("PrintDocumentPC_PDFAusgebenPrint_", Culture); }
        }

        /// <summary>
        /// Looks up "Authentisierung".
        /// </summary>
        internal static string ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung
        {
            get { return ResourceManager.GetString("ProgrammEinstellungenService_TrafoEorEinstellungen_Authentisierung", Culture); }
        }

        /// <summary>
        /// Looks up "Berater".
        /// </summary>
        internal static string ProgrammEinstellungenService_TrafoEorEinstellungen_Berater
        {
            get { return ResourceManager.GetString("ProgrammEinstellungenService_TrafoEorEinstellungen_Berater", Culture); }
        }

        /// <summary>
        /// Looks up "Datenlieferer".
        /// </summary>
        internal static string ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer
        {
            get { return ResourceManager.GetString("ProgrammEinstellungenService_TrafoEorEinstellungen_Datenlieferer", Culture); }
        }

        /// <summary>
        /// Looks up "Datenpfad".
        /// </summary>
        internal static string ProgrammEinstellungenService_TrafoEorEinstellungen_Datenpfad
        {
            get { return ResourceManager.GetString("ProgrammEinstellungenService_TrafoEorEinstellungen_Datenpfad", Culture); }
        }

        /// <summary>
        /// Looks up "Drucken".
        /// </summary>
        internal static string ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken
        {
            get { return ResourceManager.GetString("ProgrammEinstellungenService_TrafoEorEinstellungen_Drucken", Culture); }
        }

        /// <summary>
        /// Looks up "Proxy".
        /// </summary>
        internal static string ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy
        {
            get { return ResourceManager.GetString("ProgrammEinstellungenService_TrafoEorEinstellungen_Proxy", Culture); }
        }

        /// <summary>
        /// Looks up "Meldungen".
        /// </summary>
        internal static string ProgrammEinstellungenService_TrafoIniEinstellungen_Meldungen
        {
            get { return ResourceManager.GetString("ProgrammEinstellungenService_TrafoIniEinstellungen_Meldungen", Culture); }
        }

        /// <summary>
        /// Looks up "Port".
        /// </summary>
        internal static string ProgrammEinstellungenService_TrafoIniEinstellungen_Port
        {
            get { return ResourceManager.GetString("ProgrammEinstellungenService_TrafoIniEinstellungen_Port", Culture); }
        }

        /// <summary>
        /// Looks up "Connection zur Datenbank &#x27;{0}&#x27; kann nicht aufgebaut werden.".
        /// </summary>
        internal static string TmVerwaltungBusinessObject_Connect2Database_Connection_zur_Datenbank___0___kann_nicht_aufgebaut_werden_
        {
            get { return ResourceManager.GetString("TmVerwaltungBusinessObject_Connect2Database_Connection_zur_Datenbank___0___kann_nicht_aufgebaut_werden_", Culture); }
        }
    }
}
