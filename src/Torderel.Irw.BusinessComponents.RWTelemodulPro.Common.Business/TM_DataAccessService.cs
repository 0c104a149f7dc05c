/*
 * Registers three on-demand services: a data-access checker whose database checks report success
 * without reading their inputs, an environment service that works out the installed package and
 * its paths from the configuration database, and a metadata service that binds a fixed identifier
 * and shares its data-objects context. The environment service's constructor builds the
 * known-package list first and then reads the configuration database. That read picks a package
 * from the list and fills the base versions and paths. Its path getters keep results in properties
 * and look them up again while the stored value is empty. The update check parses update metadata
 * XML and ranks versions with TmCompareCompVersions, which splits each version into a main number,
 * component digits and a trailing product state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Torderel.ConfigDB;
using Torderel.Framework.Data;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Environment;
using Torderel.Framework.Interop;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Validation;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.PDFIntegration.PDFPrintmanager;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// Registered for ITmDataAccessService. Both checks ignore their arguments and return a result
    /// holding true, built with the injected ValidationManager.
    /// </summary>
    [Service(typeof(ITmDataAccessService), AddOnDemand = true)]
    public class TmDataAccessService : ITmDataAccessService
    {
        /// <summary>
        /// Injected by the service framework and passed unchanged into every result container this
        /// class returns.
        /// </summary>
        [ServiceDependency]
        public IValidationManager ValidationManager { get; set; }

        /// <summary>
        /// Reports the database version as acceptable for any dbInfo and connection, null included,
        /// because neither is read.
        /// </summary>
        public ServiceResultValueErrorContainerBase<bool> CheckDatabaseVersion(DatabaseInfo dbInfo, ITorderelSqlConnection connection)
        {
            return new ServiceResultValueErrorContainerBase<bool>(ValidationManager, true);
        }

        /// <summary>
        /// Gives the same constant outcome as CheckDatabaseVersion: the data path is reported as
        /// existing without looking at dbInfo.
        /// </summary>
        public ServiceResultValueErrorContainerBase<bool> CheckDatapathExists(DatabaseInfo dbInfo)
        {
            return new ServiceResultValueErrorContainerBase<bool>(ValidationManager, true);
        }
    }

    /// <summary>
    /// Environment service exposed under two interfaces. It fixes the data component id, the
    /// print-layout database name and version, and its list of known packages, and gets paths
    /// through the base class.
    /// </summary>
    [Service(typeof(ITmEnvironmentService), AddOnDemand = true)]
    [Service(typeof(ISpecificEnvironmentService), AddOnDemand = true)]
    public sealed class EnvironmentSpecificTmService : EnvironmentSpecificService, ITmEnvironmentService
    {
        [InjectionConstructor]
        public EnvironmentSpecificTmService([ServiceDependency] IConfigDBManager configDBManager,
            [ServiceDependency] IEnvironmentManager environmentManager)
            : base(configDBManager, environmentManager)
        {
            // KnownPackages must be filled before ReadConfigDb runs, because that method scans the
            // list and falls back to its first entry. Swapping the two calls would leave it with
            // no list to read.
            FillStructureForKnownPackages();
            PrintServiceMdbName = "TelemodulLayout.mdb";
            PrintServiceMdbVersion = "1.0";

            // This runs inside the constructor, so the installed package and base paths are
            // already settled when the service is first handed out. GetCurrentDataPath is also
            // evaluated here for tracing, which stores its value.
            ReadConfigDb();
        }

        /// <summary>
        /// Replaces KnownPackages with a new list of four licensed entries. Order matters:
        /// ReadConfigDb uses index 0 as the default, and a later installed entry overrides an
        /// earlier one only through the derivat check.
        /// </summary>
        public void FillStructureForKnownPackages()
        {
            KnownPackages = new List<Package2ComponentId>();
            // RW TELEMODUL PRO (IRW2) - neu ab Winterkampagne2016
            KnownPackages.Add(new Package2ComponentId(Package2ComponentId.ComponentType.Any, 0,
                "PAK07700", "IRW00135", "IRW00135", "IRW00134",
                Package2ComponentId.LicenseType.Licensed));
            KnownPackages.Add(new Package2ComponentId(Package2ComponentId.ComponentType.Any, 0,
                "PAK07700", "IRW00136", "IRW00136", "IRW00136",
                Package2ComponentId.LicenseType.Licensed));
            // RW TELEMODUL PRO (RWT1)
            KnownPackages.Add(new Package2ComponentId(Package2ComponentId.ComponentType.Any, 0,
                "PAK00700", "R0000135", "R0000135", "R0000135",
                Package2ComponentId.LicenseType.Licensed));
            // RW TELEMODUL PRO LOHN+GEHALT (IRW1) - keine Installation, aber bereits vergeben
            KnownPackages.Add(new Package2ComponentId(Package2ComponentId.ComponentType.Any, 0,
                "PAK07700", "IRW00134", "IRW00134", "IRW00134",
                Package2ComponentId.LicenseType.Licensed));
        }

        public string GetTempDir()
        {
            // Builds a folder path in the user temp directory without creating it. Two calls from
            // the same process within the same second return the same path.
            string temp = System.IO.Path.GetTempPath();
            DateTime dt = DateTime.Now;
            // The invariant culture makes the 14-digit timestamp use the Gregorian calendar and
            // fixed digits whatever the user's regional settings.
            string time_sub = dt.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            // GetTempPath ends with a directory separator, so plain concatenation yields a direct
            // child of the temp folder: TM, the timestamp, an underscore and the process id.
            string tempDirPath = temp + "TM" + time_sub + "_" + currentProcess.Id.ToString();
            return tempDirPath;
        }

        public string GetEricDir()
        {
            string path = null;

            // Returns the program path of component IRW00136. The result is null when the
            // component is not found or when reading ProgPath throws; that exception is dropped.
            IConfigComponent configComp = this.ReadConfigDbComponent("IRW00136");

            try
            {
                path = (configComp != null) ? configComp.ProgPath : null;
            }
            catch (Exception)
            {

            }

            return path;
        }

        /// <summary>
        /// Returns the inner text of the first node matched by the XPath searchString, with
        /// formatting characters trimmed. It returns an empty string when the document is null or
        /// nothing matches. The document is passed by ref but never reassigned.
        /// </summary>
        public string GetNodeFromXML(ref XmlDocument xmlDocumentTorderel, string searchString)
        {
            string strNode = string.Empty;

            if (xmlDocumentTorderel != null)
            {
                // SelectNodes throws for a malformed XPath expression, and that exception is not
                // caught here.
                XmlNodeList nodeList = xmlDocumentTorderel.SelectNodes(searchString);

                if (nodeList.Count > 0)
                {
                    strNode = TrimFormatingChar(nodeList.Item(0).InnerText);
                }
            }

            return strNode;
        }

        /// <summary>
        /// Strips only tab, line feed and carriage return from both ends. Spaces and inner line
        /// breaks stay, so a line feed, space, 1.2, space, carriage return comes back as space,
        /// 1.2, space. A null input gives an empty string, so callers can pass InnerText directly.
        /// </summary>
        public string TrimFormatingChar(string rawString)
        {
            char[] splitingChars = new Char[3] { '\t', '\n', '\r' };

            String trimmedString = String.Empty;
            if (rawString != null)
            {
                trimmedString = rawString.TrimStart(splitingChars);
                trimmedString = trimmedString.TrimEnd(splitingChars);
            }

            return trimmedString;
        }

        //
        //		Funktion:		GetMatchingUpdate()
        //		----------------------------------
        //		
        //		Prüft Verfügbarkeit passender (Teil-)Updates anhand der aktuellen Version der Anwendung, 
        //		Pfad der zum Updatedownload und der kompletten Dateigröße.
        //		
        //		Parameter:		strLocalVersion : String ( akt. Version in der Datenbank )
        //						returnXml : IXPathNavigable ( Rückgabe der Webseite )
        //						**updateInfo : TMUpdateInfo ( Datenstruktur für Updateinformationen)
        //		
        //		Returnwert:		enTmStartCheckUpdates ( Ergebnis des Aufrufs der Funktion )
        //
        //

        public int GetMatchingUpdate(string strLocalVersion, IXPathNavigable returnXml, ref TMUpdateInfo updateInfo)
        {
            // A navigator that is not an XmlDocument gives null here. GetNodeFromXML then reads
            // both versions as empty, the version check below cannot be positive, and the method
            // returns 0.
            XmlDocument doc = returnXml as XmlDocument;
            string strMinVersion = string.Empty;

            strMinVersion = GetNodeFromXML(ref doc, "/UPDATE_METADATA/MINIMUM_VERSION");

            // install minimustVersion
            string strCurrentVersion = string.Empty;

            strCurrentVersion = GetNodeFromXML(ref doc, "/UPDATE_METADATA/CURRENT_VERSION");

            // updateInfo is optional. When it is null only the return code carries the outcome,
            // and every later write to it is guarded the same way.
            if (updateInfo != null)
            {
                updateInfo.MinimumVersion = strMinVersion;
                updateInfo.CurrentVersion = strCurrentVersion;
            }

            string strCurDotNetVersion = strCurrentVersion;

            XmlNode nQualifyUpdate = null;
            XmlNode nNextVersion = null;

            // The catalog is searched only when the published current version is newer than the
            // local one. An equal or older current version leads straight to the return of 0.
            if (TmCompareCompVersions(strCurDotNetVersion, strLocalVersion) > 0)
            {
                // Alle zur Verfügung stehenden Updates aus dem Updatekatalog holen und prüfen
                XmlNodeList nodeListUpdates = doc.SelectNodes("/UPDATE_METADATA/UPDATE");
                // Example: for local 5.1 with bases 5.0, 5.1 and 5.2, 5.0 compares -1 and is
                // skipped, 5.1 compares 0 and becomes the candidate, and 5.2 compares higher than
                // 5.1 and replaces it.
                for (int i = 0; i < nodeListUpdates.Count; i++)
                {
                    XmlNode ndUpdate = nodeListUpdates.Item(i);
                    // Each UPDATE element carries its version in a base attribute. The element
                    // qualifies when that base is equal to or newer than the local version.
                    XmlNode baseNode = ndUpdate.Attributes.GetNamedItem("base");

                    string strVersion = string.Empty;
                    strVersion += TrimFormatingChar(baseNode.InnerText);

                    // das aktuellste der passenden Updates suchen
                    if (TmCompareCompVersions(strVersion, strLocalVersion) >= 0)
                    {
                        if (nQualifyUpdate == null)
                            nQualifyUpdate = ndUpdate;
                        else
                        {
                            string strQualifyVersion = string.Empty;

                            // Keeps the qualifying update with the highest base. The candidate is
                            // replaced only when its base compares lower than the new one, so on
                            // equal bases the earlier element wins.
                            nNextVersion = nQualifyUpdate.Attributes.GetNamedItem("base");
                            strQualifyVersion += TrimFormatingChar(nNextVersion.InnerText);

                            // Nur das aktuellste Update ist in Frage zu kommen
                            if (TmCompareCompVersions(strQualifyVersion, strVersion) < 0)
                            {
                                nQualifyUpdate = ndUpdate;
                            }
                        }
                    }

                }

                if (nQualifyUpdate == null)
                {
                    // With no qualifying UPDATE element the FULL_VERSION element is used instead,
                    // so a newer current version still yields an update unless that element is
                    // also absent.
                    nQualifyUpdate = doc.SelectSingleNode("/UPDATE_METADATA/FULL_VERSION");
                }
            }

            if (nQualifyUpdate != null)
            {
                int nRet;
                // MINIMUM_VERSION decides the kind of update: newer than the local version gives
                // 2, otherwise 1. Example: with local 5.1, minimum 5.0 gives 1 and minimum 6.0
                // gives 2.
                XmlNode searchNode = doc.SelectSingleNode("/UPDATE_METADATA/MINIMUM_VERSION");
                string strMinimumVersion = string.Empty;
                strMinimumVersion += TrimFormatingChar(searchNode.InnerText);

                if (TmCompareCompVersions(strMinimumVersion, strLocalVersion) > 0)
                {
                    nRet = 2;		// Komplettupdate!
                }
                else
                {
                    nRet = 1;		// Normales Up'date.
                }

                // get size for update.
                searchNode = nQualifyUpdate.SelectSingleNode("SIZE");

                uint size;
                // A SIZE text that is not a valid unsigned integer leaves size at 0, because the
                // TryParse result is ignored.
                uint.TryParse(TrimFormatingChar(searchNode.InnerText), out size); //set size for update

                if (updateInfo != null) { updateInfo.ISize = size; }

                // URL für Installationsdateien retour liefern.
                searchNode = nQualifyUpdate.SelectSingleNode("URL");
                // URL is read from the same chosen element as SIZE, so the size and download
                // address describe one update.
                if (updateInfo != null)
                {
                    updateInfo.StrUrl = TrimFormatingChar(searchNode.InnerText);
                }

                return nRet;
            }
            else
            {
                // Kein passendes Update vorhanden.
                return 0;
            }
        }


        /// <summary>
        /// Returns 0 for equal versions and 1 or -1 from the ordered comparison. It returns 2 or -2
        /// only when exactly one input is null or empty. Strings equal ignoring case return 0
        /// without parsing. Otherwise each string splits at its first dot into a main part, then
        /// component digits up to the first non-numeric character, then the rest as the product
        /// state.
        /// </summary>
        public int TmCompareCompVersions(string version1, string version2)
        {
            if (!string.IsNullOrEmpty(version1) && string.IsNullOrEmpty(version2))
                return 2;
            if (string.IsNullOrEmpty(version1) && !string.IsNullOrEmpty(version2))
                return -2;

            if (string.Compare(version1, version2, StringComparison.OrdinalIgnoreCase) != 0)
            {
                string sMainVersion1 = null,
                       sCompVersion1 = null,
                       sProductState1 = null,
                       sMainVersion2 = null,
                       sCompVersion2 = null,
                       sProductState2 = null;

                // Example: 3.2beta splits into main 3, component 2 and product state beta. 3.2 has
                // no product state, and 7 has only a main part.
                int i = version1.IndexOf('.');

                int nMainVersion1 = 0,
                       nCompVersion1 = 0,
                       nMainVersion2 = 0,
                       nCompVersion2 = 0;

                // Die Hauptversion wird auf jedem Fall gesetzt, Comp und ProdState nicht unbedingt
                if (i >= 0)
                {
                    sMainVersion1 = version1.Substring(0, i);
                    for (int j = i + 1; j < version1.Length; j++)
                    {
                        if (!Char.IsNumber(version1, j))
                        {
                            sCompVersion1 = version1.Substring(i + 1, j - i - 1);
                            sProductState1 = version1.Substring(j);
                            break;
                        }
                    }

                    if (sProductState1 == null)
                        sCompVersion1 = version1.Substring(i + 1);
                }
                else
                {
                    sMainVersion1 = version1;
                }


                i = version2.IndexOf('.');
                // Die Hauptversion wird auf jedem Fall gesetzt, Comp und ProdState nicht unbedingt
                if (i >= 0)
                {
                    sMainVersion2 = version2.Substring(0, i);
                    for (int j = i + 1; j < version2.Length; j++)
                    {
                        if (!Char.IsNumber(version2, j))
                        {
                            sCompVersion2 = version2.Substring(i + 1, j - i - 1);
                            sProductState2 = version2.Substring(j);
                            break;
                        }
                    }

                    if (sProductState2 == null)
                        sCompVersion2 = version2.Substring(i + 1);
                }
                else
                {
                    sMainVersion2 = version2;
                }

                // A main part that does not parse as an integer, such as the empty one from .5,
                // counts as 0.
                if (!Int32.TryParse(sMainVersion1, out nMainVersion1))
                    nMainVersion1 = 0;

                if (!Int32.TryParse(sMainVersion2, out nMainVersion2))
                    nMainVersion2 = 0;

                int nMainResult = nMainVersion1 - nMainVersion2;

                int nCompResult = 0;
                // m and n point at the next character of each component string. Each loop pass
                // takes one digit from every side that still has one.
                int m = 0, n = 0;

                // Wenn eine Version keine Comp hat und die andere schon
                // wird sie kleiner ausgegeben
                if (!string.IsNullOrEmpty(sCompVersion1) && string.IsNullOrEmpty(sCompVersion2))
                    nCompResult = 2;
                else if (string.IsNullOrEmpty(sCompVersion1) && !string.IsNullOrEmpty(sCompVersion2))
                    nCompResult = -2;
                else
                {
                    sCompVersion1 = sCompVersion1 ?? string.Empty;
                    sCompVersion2 = sCompVersion2 ?? string.Empty;

                    // The digits are read as if both were padded with trailing zeros to the same
                    // length: when one side runs out, its value is multiplied by ten while the
                    // other gains a digit. So 10 against 9 becomes 10 against 90, and x.10 ranks
                    // below x.9. 5 against 50 becomes 50 against 50, a tie.
                    while (true)
                    {
                        char c1 = sCompVersion1.Length > m && Char.IsDigit(sCompVersion1, m) ? sCompVersion1[m] : '\0';
                        char c2 = sCompVersion2.Length > n && Char.IsDigit(sCompVersion2, n) ? sCompVersion2[n] : '\0';

                        if (c1 == 0 && c2 == 0)
                            break;

                        if (c1 != 0)
                        {
                            m++;
                            // Subtracting 48 turns the ASCII digit character into its numeric
                            // value.
                            nCompVersion1 = nCompVersion1 * 10 + (c1 - 48);
                            if (c2 == 0)
                                nCompVersion2 *= 10;
                        }

                        if (c2 != 0)
                        {
                            n++;
                            nCompVersion2 = nCompVersion2 * 10 + (c2 - 48);
                            if (c1 == 0)
                                nCompVersion1 *= 10;
                        }
                    }

                    nCompResult = nCompVersion1 - nCompVersion2;
                }

                int nProdStateResult = 0;

                // A product state makes a version rank below the same version without one. Two
                // states compare as case-insensitive ordinal strings, and both absent count as
                // equal.
                if (!string.IsNullOrEmpty(sProductState1) && string.IsNullOrEmpty(sProductState2))
                    nProdStateResult = -2;
                else if (string.IsNullOrEmpty(sProductState1) && !string.IsNullOrEmpty(sProductState2))
                    nProdStateResult = 2;
                else
                    nProdStateResult = string.Compare(sProductState1, sProductState2, StringComparison.OrdinalIgnoreCase);

                if (nMainResult == 0 && nCompResult == 0 && nProdStateResult == 0)
                    return 0;

                // The main number decides first, then the component, then the product state. Only
                // the sign of each difference is used, so the result collapses to 1 or -1.
                if (nMainResult > 0 || (nMainResult == 0 && nCompResult > 0) || (nMainResult == 0 && nCompResult == 0 && nProdStateResult > 0))
                    return 1;
                else
                    return -1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Not stored between calls: GetCurrentIrwDataPath overwrites it on every call.
        /// </summary>
        string CurrentIrwDataPath { get; set; }

        public string GetCurrentIrwDataPath()
        {
            // Looks up the data-category path of component IRW10000 each time, unlike the TM
            // getters below, which keep the first non-empty result.
            CurrentIrwDataPath = GetDataPath("IRW10000",
                GetDataCategory(EnvironmentBaseConstants.DataCategory.Data));
            return CurrentIrwDataPath;
        }

        /// <summary>
        /// Stores the TM data and settings paths. An empty value counts as unset, so an unresolved
        /// path is looked up again on the next call.
        /// </summary>
        string CurrentDataPathTM { get; set; }
        string CurrentSettingsPathTM { get; set; }

        public string GetCurrentDataPathTM()
        {
            if (string.IsNullOrEmpty(CurrentDataPathTM))
            {
                // Goes through GetDataPathTM, which passes false as the third argument to
                // GetDataPath. The settings and print paths use the two-argument form.
                CurrentDataPathTM = GetDataPathTM("IRW00134",
                    GetDataCategory(EnvironmentBaseConstants.DataCategory.Data));
            }
            return CurrentDataPathTM;
        }

        public override string GetPrintServicePath()
        {
            if (string.IsNullOrEmpty(this.CurrentPrintServicePath))
            {
                // Print components are in a fixed category under component IRW00134. The value is
                // stored in the base's CurrentPrintServicePath.
                this.CurrentPrintServicePath = this.GetDataPath("IRW00134", "Druckkomponenten");
            }

            return this.CurrentPrintServicePath;
        }

        public string GetDataPathTM(string componentId, string category)
        {
            string result = string.Empty;

            // result is still empty at this point, so this branch runs on every call.
            if (string.IsNullOrEmpty(result))
                result = GetDataPath(componentId, category, false);

            return result;
        }
        /// <summary>
        /// Returns the component's product name with version, or an empty string if getting the
        /// component or reading the property throws. The failure is logged as critical with a fixed
        /// message.
        /// </summary>
        public string GetStringProductNameWithVersion(string componentId)
        {
            // fuer den Lost & Found Report Dialog
            string result = string.Empty;
            try
            {
                IConfigComponent component = ConfigDB.GetComponent(componentId);
                result = component.ProductNameWithVersion;
            }
            catch
            {
                Tracer.Critical(TraceCategories.Default, "ReadConfigDB: no DataBasePath");
            }

            return result;
        }
        public override string GetSettingsPath()
        {
            if (string.IsNullOrEmpty(CurrentSettingsPathTM))
            {
                // Uses the settings category of the component from GetComponentIdData and stores
                // it in CurrentSettingsPathTM rather than a base field.
                CurrentSettingsPathTM = GetDataPath(GetComponentIdData(),
                    GetDataCategory(EnvironmentBaseConstants.DataCategory.Settings));
            }
            return CurrentSettingsPathTM;
        }

        public override string GetCurrentDataPath()
        {
            if (string.IsNullOrEmpty(CurrentDataPath))
            {
                // Stored in the base's CurrentDataPath. ReadConfigDb's tracing calls this method,
                // so the value is normally set during construction.
                CurrentDataPath = GetDataPath(GetComponentIdData(), GetDataCategory(EnvironmentBaseConstants.DataCategory.Data));
            }
            return CurrentDataPath;
        }

        public override string GetComponentIdData()
        {
            // The same component id that GetCurrentDataPathTM and GetPrintServicePath use
            // directly. Changing it moves the settings and data paths but not those two.
            return "IRW00134";
        }

        protected override bool CheckDerivatSimulation()
        {
            // Always returns true for this service; what that value enables is decided in the base
            // class.
            return true;
        }

        /// <summary>
        /// Picks the installed package, copies the basis component's versions and paths, and then
        /// fills any program, config or log path that is still empty with a default. Exceptions
        /// during the package scan are swallowed, so the default package and the path setup are
        /// still reached.
        /// </summary>
        protected override void ReadConfigDb()
        {
            using (TraceScope trace = SystemComponentsTracingTasks.ReadConfigDB())
            {
                if (ConfigDB != null)
                {
                    try
                    {
                        // Aktuelle Environment-Einstellungen vorbereiten
                        string commandLine = Environment.CommandLine;

                        // Both the full command line and the derivat id from ApplicationInstance
                        // are searched for each package's DerivatId.
                        string derivatIdFromExe = ApplicationInstance.DerivatComponentId;
                        trace.ExtraTrace(commandLine);
                        trace.ExtraTrace(derivatIdFromExe);

                        // KnownPackages durchgehen
                        Package2ComponentId foundPackageId = null;
                        foreach (Package2ComponentId package in KnownPackages)
                        {
                            // Nur Pakete mit dem Wert ApplicaionInstances.All deriefen
                            if (package.Modul == -1)
                            {
                                // Only entries whose Modul is -1 are looked up; other entries are
                                // skipped without a ConfigDB query.
                                using (TraceScope pkgTrace = SystemComponentsTracingTasks.ReadPackage(package.PackageId))
                                {
                                    IConfigPackage pkg = ConfigDB.GetPackage(package.PackageId);
                                    // PackageId mit PROGRAM_ID aus der ConfigDB vergleichen
                                    if (pkg != null && pkg.IsSuccessfullyInstalled())
                                    {
                                        pkgTrace.SetText("Package installed!");
                                        // The first installed package is taken unconditionally. A
                                        // later installed one replaces it only when its DerivatId
                                        // appears, ignoring case, in the command line or the
                                        // derivat id, so the last such match wins.
                                        if (foundPackageId == null ||
                                            // ersetzen, falls der PackageID installiertes Derifat in seiner Id enthält
                                            // erster Vergleich: Der exe-Name sollte den Teil des Paket-Namens enthalten
                                            // zweiter Vergleich: Falls die exe-Datei anders heißen sollte, 
                                            // hilft uns eine Consolenstart-Eingabe mit relevanten Parametern
                                            (!String.IsNullOrEmpty(commandLine) &&
                                            commandLine.IndexOf(package.DerivatId, StringComparison.OrdinalIgnoreCase) >= 0) ||
                                            (!String.IsNullOrEmpty(derivatIdFromExe) &&
                                            derivatIdFromExe.IndexOf(package.DerivatId, StringComparison.OrdinalIgnoreCase) >= 0))
                                        {
                                            pkgTrace.SetText("Package found!");
                                            foundPackageId = package;
                                        }
                                    }
                                    pkgTrace.Done();
                                }
                            }
                        }

                        if (foundPackageId != null)
                        {
                            InstalledPackage = foundPackageId;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    //install default package
                    if (InstalledPackage == null)
                        InstalledPackage = KnownPackages[0];

                    // Unless ConfigDB is null, InstalledPackage is set by now, because
                    // KnownPackages[0] fills it when no package matched.
                    IConfigComponent componentBasis = ReadConfigDbComponent(GetComponentIdBasis());
                    if (componentBasis != null)
                    {
                        this.MainVersionBasis = componentBasis.MainVersion;
                        this.BuildNumberBasis = componentBasis.BuildNumber;
                        this.CompVersionBasis = componentBasis.CompVersion;
                        this.ProductNameDerivat = componentBasis.ProductName;
                        this.ProductVersionBasis = componentBasis.ProductVersion;
                        this.ProgPathBasis = componentBasis.ProgPath;
                        this.ConfigPathBasis = componentBasis.ConfigPath;
                        try
                        {
                            // LogPath is read in its own try block. If reading it throws, the temp
                            // directory is used and the basis fields already copied are kept.
                            this.LogPathBasis = componentBasis.LogPath;
                        }
                        catch (Exception)
                        {
                            this.LogPathBasis = System.IO.Path.GetTempPath();
                        }
                    }
                }
                else
                {
                    Tracer.Critical(TraceCategories.Default, "ReadConfigDB: configDB == null");
                }
                // These defaults also apply when ConfigDB is null or the basis component is
                // missing. GetFullPath resolves them against the process's current working
                // directory, not the executable's folder.
                if (String.IsNullOrEmpty(this.ProgPathBasis))
                {
                    this.ProgPathBasis = System.IO.Path.GetFullPath(".");
                }
                if (String.IsNullOrEmpty(this.ConfigPathBasis))
                {
                    this.ConfigPathBasis = System.IO.Path.GetFullPath("..\\TORDEREL\\KONFIG\\");
                }
                if (String.IsNullOrEmpty(this.LogPathBasis))
                {
                    this.LogPathBasis = System.IO.Path.GetFullPath("..\\TORDEREL\\LOG\\RWApplic");
                }

                trace.ExtraTrace(this.ProgPathBasis);
                trace.ExtraTrace(this.ConfigPathBasis);
                trace.ExtraTrace(this.LogPathBasis);
                trace.ExtraTrace(this.ProgPathDerivat);
                trace.ExtraTrace(this.ConfigPathDerivat);
                // Calling GetCurrentDataPath here stores CurrentDataPath as a side effect of
                // tracing.
                trace.ExtraTrace(GetCurrentDataPath());
                trace.Done();
            }
        }

        public string GetLexinformExeWithPath()
        {
            string lexDir = string.Empty;
            IConfigComponent configComp = this.ReadConfigDbComponent("D0000086");
            if (configComp != null)
            {
                // Joins the component's ProgPath, a backslash and a fixed executable name. An
                // empty string means component D0000086 was not found.
                lexDir = configComp.ProgPath + "\\Torderel.Lexinform.LexConPro.exe";
            }
            return lexDir;
        }

    }


    /// <summary>
    /// Metadata service exposed under two interfaces. The base receives the work item and a fixed
    /// identifier string.
    /// </summary>
    [Service(typeof(ITmMetaDataService), AddOnDemand = true)]
    [Service(typeof(IMetaDataSpecificService), AddOnDemand = true)]
    public class TmMetaDataService : MetaDataServiceBase, ITmMetaDataService
    {
        [InjectionConstructor]
        public TmMetaDataService(
            [ServiceDependency] WorkItem workItem)
            : base(workItem, "(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}")
        {
            // A null workItem skips self-registration. Any exception from adding this instance as
            // IMetaDataSpecificService is discarded, so construction does not fail here.
            if (workItem != null)
            {
                try
                {
                    workItem.Services.Add<IMetaDataSpecificService>(this);
                }
                catch
                {
                }
            }
        }

        #region MetaDataServiceBase Members

        protected override void CreateDataObjectsContext(string connectionKey)
        {
            base.CreateDataObjectsContext(connectionKey);
            // Copies the context to TmMetaDataDataObjects2Workaround after the base call, so code
            // reading it there gets the value the base call left for connectionKey.
            TmMetaDataDataObjects2Workaround.DataObjectsContext = DataObjectsContext;
        }

        #endregion
    }
}
