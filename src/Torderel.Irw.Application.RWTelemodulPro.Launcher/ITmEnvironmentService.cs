using System.Xml.XPath;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    /// <summary>
    /// telemodul-spezifischer EnvironmentService
    /// </summary>
    public interface ITmEnvironmentService : ISpecificEnvironmentService, IBasisEnvironmentService, IExtendedEnvironmentService
    {
        /// <summary>
        /// Liefert den Pfad zum Application-Temp-Verzeichnis.
        /// </summary>
        string GetTempDir();

        /// <summary>
        /// GetEricDir liefert den Pfad zum Verzeichnis in dem ERiC-aktuelle liegt.
        /// </summary>
        string GetEricDir();

        /// <summary>
        /// Prueft, welches eine der bisher installierten Updates bzw. Kumulatives Update auf die aktuelle TM- bzw. ERIC-Version passt.
        /// </summary>
        /// <param name="strLocalVersion">Zu pruefende Version.</param>
        /// <param name="returnXml">XML-Element, das die VersionInfos des passenden Updates enthaelt.</param>
        /// <param name="updateInfo">Da das Update RWINST-only sein kann und es RWINST-Einstellungen gibt, die sich
        /// unter Umständen bei der Versionsinstallation ändern, liefern wir diese enum Version um auf RWINST Dateien
        /// bei der Segment-Installation reagieren zu können</param>
        /// <returns>State des letztinstallierten passenden Updates</returns>
        int GetMatchingUpdate(string strLocalVersion, IXPathNavigable returnXml, ref TMUpdateInfo updateInfo);

        /// <summary>
        /// GetCurrentDataPathTM goes to this extension but calls method in the mother class to give back current datapath.
        /// </summary>
        new string GetCurrentDataPathTM();

        /// <summary>
        /// Gets the current IRW data path. Only used for telemodul and not for RWProfessional (for the irw kernel)
        /// </summary>
        string GetCurrentIrwDataPath();

        /// <summary>
        /// liefert den Produktnamen mit Versionsinfo einer Komponente mittels der Komponenten ID
        /// </summary>
        string GetStringProductNameWithVersion(string componentId);

        /// <summary>
        /// Get Torderel.mg.Lexinform.exe including it's path where we found it.
        /// </summary>
        string GetLexinformExeWithPath();

        /// <summary>
        /// Liefert die Komponentenversion der Basis (mit der das Update geprueft wird).
        /// </summary>
        string GetCompVersionBasis();

        /// <summary>
        /// Liefert den Konfigurationspfad der Basis.
        /// </summary>
        string GetConfigPath();

        /// <summary>
        /// Liefert den Datenpfad einer Komponente in einer Datenkategorie (null, wenn es keinen gibt).
        /// </summary>
        string GetDataPath(string componentId, string category);

        /// <summary>
        /// Liefert den Namen einer Datenkategorie (null fuer eine nicht bekannte Kategorie).
        /// </summary>
        string GetDataCategory(EnvironmentBaseConstants.DataCategory category);
    }
}
