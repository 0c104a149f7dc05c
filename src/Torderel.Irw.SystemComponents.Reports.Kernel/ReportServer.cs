/*
 * Serves report definitions as XPath documents from a report archive under the configuration path,
 * falling back to a per-application Reports folder, and saves, loads and deletes report packages
 * as rows of the ReportPackage table. Reads parse an href, ask the archive, fall back to a
 * path-keyed cache, and copy the result into an editable XmlDocumentEx stamped with the href.
 * Table access first narrows the caller's context with CloneContext according to the
 * BestandsContext flags, then builds filtered selects and writes the modified package list back.
 * The injected services and the parsed config document are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Torderel.Framework;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Validation;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using System.Xml;
using System.Xml.XPath;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// Provides report definitions out of the archive and stores report packages in the ReportPackage-Table.
    /// </summary>
    [Torderel.Framework.PlugInModel.Service(typeof(IReportServer), AddOnDemand = true)]
    public class ReportServer :  Torderel.Irw.Kernel.ServiceBase, IReportServer, IDisposable
    {
        #region static members
        /// <summary>
        /// These services are static and are overwritten by every injection constructor call, so
        /// all instances, and the static LoadRow and LoadLikeRow queries, use the services passed
        /// most recently. An instance made by the private constructor sees null here until an
        /// injected instance exists, and GetConfigPath then returns an empty string.
        /// </summary>
        static private Torderel.Irw.SystemComponents.AppFrame.Interface.ISpecificEnvironmentService m_EnvironmentService = null;
        /// <summary>
        /// Held per instance, unlike the static services: the implementation manager resolves the
        /// metadata service in GetDataObjectsContext, and the validation manager is handed to every
        /// load result.
        /// </summary>
        private ISpecificImplementationManager m_specificImplementationManager;
        static private IDataAccessService m_DataAccessService;
        static private IExtendedSqlStatementService m_StatementService;
        private Torderel.Framework.Validation.IValidationManager m_ValidationManager;
        #endregion
        #region variables
        /// <summary>
        /// Arbeitsspeicher für importierte Dokumente. Schlüssel ist der Dokumentenpfad
        /// </summary>
        private Dictionary<string, XPathDocument> m_Cache = new Dictionary<string, XPathDocument>();
        /// <summary>
        /// Archiv-Management- Verantwortlich für das Einlesen als ein Archiv
        /// </summary>
        private ReportArchiveDictionary m_Archive = new ReportArchiveDictionary();
        /// <summary>
        /// Config-Datei (Speicherung der Config-Values)
        /// </summary>
        static XPathNavigator m_Configdoc = null;
        #endregion
        #region constructor
        /// <summary>
        /// Private Constructor.
        /// </summary>
        private ReportServer() { }
        /// <summary>
        /// Constructor which is called from by the Ojbect builder
        /// </summary>
        [InjectionConstructor]
        public ReportServer([ServiceDependency] Torderel.Irw.SystemComponents.AppFrame.Interface.ISpecificEnvironmentService environmentService,
                            [ServiceDependency] IDataAccessService dataAccessService,
                            [ServiceDependency] IExtendedSqlStatementService statementService,
                            [ServiceDependency] Torderel.Framework.Validation.IValidationManager validationManager,
                            [ServiceDependency] Torderel.Irw.SystemComponents.AppFrame.Interface.ISpecificImplementationManager specificImplementationManager)
            : this()
        {
            // Hier können die jeweils notwendigen Dienste definiert werden
            m_EnvironmentService = environmentService;
            // The environment service is stored before the archive root path is set at the end of
            // this constructor, because GetConfigPath reads it; with a null environment service
            // the root becomes the relative path Reports.
            m_specificImplementationManager = specificImplementationManager;
            m_DataAccessService = dataAccessService;
            m_StatementService = statementService;
            m_ValidationManager = validationManager;

            // set root path
            m_Archive.RootPath = Path.Combine(GetConfigPath(), "Reports");
        }

        /// <summary>
        /// cleaning up
        /// </summary>
        public void Dispose()
        {
            // Cleanup is delegated to ReportTempFiles only; the document cache, the archive and
            // the static services are left as they are.
            ReportTempFiles.CleanUp();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Returns an empty string instead of throwing when no environment service is set, so paths
        /// combined from it become relative, such as Reports.
        /// </summary>
        private string GetConfigPath()
        {
            if (m_EnvironmentService == null)
                return "";
            return m_EnvironmentService.GetConfigPathBasis();
        }
        #endregion

        #region public statics
        /// <summary>
        /// makes a href out of application and name
        /// </summary>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string MakeHRef(string application, string name)
        {
            // Inverse of MakeApplicationNameFromHRef except that no extension is added:
            // MakeHRef("Kost", "Liste") gives "Kost/Liste", which parses back to application
            // "Kost" and name "Liste.XML".
            return application + "/" + name;
        }
        /// <summary>
        /// place application and name out of the href
        /// </summary>
        /// <param name="href"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        public static void MakeApplicationNameFromHRef(string href, out string application, out string name)
        {
            // RemoveEmptyEntries makes leading, trailing and doubled slashes harmless, so
            // "/Kost//Liste/" still yields the two parts "Kost" and "Liste". Any other count, such
            // as "Kost/Sub/Liste" or a bare "Liste", fails the guard below.
            string[] parts = href.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            Guard.ArgumentMatchesCondition(parts.Length == 2, "href has to be 'appname/reportname'");
            application = parts[0];
            name = parts[1];
            // A name without extension gets ".XML" appended, so "Kost/Liste" and "Kost/Liste.XML"
            // address the same entry; a name that already has any extension, such as "Liste.xsl",
            // is kept unchanged.
            if (Path.GetExtension(name).Length == 0)
                name += ".XML";
        }
        #endregion

        #region public methods
        /// <summary>
        /// get a path of report usually called from IReportManager.
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        public string GetReportFile(string href)
        {
            // When parsing or the archive lookup raises an ArgumentException, it is traced and
            // href itself is returned if it names an existing file, so callers may also pass a
            // plain file path; otherwise the exception is rethrown.
            try
            {
                string app, name;
                MakeApplicationNameFromHRef(href, out app, out name);
                // The flag is false here and true in GetDoc; the archive result is cast to
                // FileInfo here and to XPathDocument there, and anything else becomes null through
                // the as cast and is rejected by the guard that follows.
                FileInfo fi = m_Archive.GetFromArchiv(app, name, this, false) as FileInfo;
                Guard.ArgumentNotNull(fi, href + " konnte nicht im Archiv gefunden werden (fi==null)");

                return fi.FullName;
            }
            catch (System.ArgumentException ae)
            {
                Helper.TraceError(ReportsOPCodes.ReportServer, ae);
                // Vormittlung des Dateinames damit alle kompatibel
                if (System.IO.File.Exists(href))
                    return href;
                else
                    throw;
            }

        }
        /// <summary>
        /// funktion returning a doc from the old system
        /// is in use during the migration process
        /// </summary>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private XPathDocument Getoldversionxpathdoc(string application, string name)
        {
            // Fallback layout: config path, then the application folder, then Reports, then the
            // file name, so application "Kost" and name "Liste.XML" give
            // <config>\Kost\Reports\Liste.XML. This combined path is also the cache key.
            name = Path.Combine(Path.Combine(Path.Combine(GetConfigPath(), application), "Reports"), name);
            XPathDocument doc = null;
            // A cached document is returned without checking the file again, so later edits to the
            // file are not seen by this instance. A missing file is never cached, so it is probed
            // again on every call and null is returned.
            if (m_Cache.TryGetValue(name, out doc))
                return doc;

            if (File.Exists(name))
            {
                doc = new XPathDocument(name);
                m_Cache.Add(name, doc);
            }
            return doc;
        }

        /// <summary>
        /// Datastream to XPathNavigatable
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        internal XPathDocument GetDoc(string href)
        {
            string app, name;
            MakeApplicationNameFromHRef(href, out app, out name);
            // The archive is asked first; only when it yields no XPathDocument is the older
            // per-application folder tried, and the guard turns a miss in both into an exception
            // instead of a null result.
            XPathDocument doc = m_Archive.GetFromArchiv(app, name, this, true) as XPathDocument;
            if (doc == null)
                doc = Getoldversionxpathdoc(app, name);

            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(doc, "xpathdoc darf nicht null sein");
            return doc;
        }



        /// <summary>
        /// map to GetReportNavigable
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        public IXPathNavigable this[string href]
        {
            get
            {
                // The indexer and both GetReportNavigable overloads all end in the href-based
                // overload, so each call returns a fresh editable copy.
                return GetReportNavigable(href);
            }
        }
        /// <summary>
        /// load the archiv in navigatable
        /// </summary>
        /// <param name="href">Client first</param>
        /// <returns></returns>
        public IXPathNavigable GetReportNavigable(string href)
        {
            // The archive document is read-only, so its content is streamed into a new
            // XmlDocumentEx, bound to this server and an empty variable set, before the href
            // attribute is written. Every call builds a separate copy, so changes a caller makes
            // never reach the cached or archived document.
            using (TraceScope ts = new TraceScope(ReportsOPCodes.ReportServer, "Load " + href))
            {
                // Konvertierung von xpathdoc zu Navigable
                IXPathNavigable navableOrg = this.GetDoc(href);
                XmlDocumentEx xmldoc = new XmlDocumentEx(this, new BaseVariablen(null)); // !Progress Konform!
                xmldoc.HRef = href;


                // in den Navigator laden
                xmldoc.Load(navableOrg.CreateNavigator().ReadSubtree());
                // href ins Dokument: WICHTIG für InDesignauswertungen
                XPathNavigator nav = xmldoc.CreateNavigator();
                // The href attribute goes on a root element named Reports or, failing that,
                // Report; a document with any other root element is returned without it.
                if (nav.MoveToChild("Reports", ""))
                    nav.CreateAttribute("", "href", "", href);
                else if (nav.MoveToChild("Report", ""))
                    nav.CreateAttribute("", "href", "", href);
                // Done is reached only when loading succeeded; an exception thrown earlier leaves
                // the trace scope without this mark when the using block disposes it.
                ts.Done();
                return xmldoc;
            }
        }
        /// <summary>
        /// get a navigatable for a specific report
        /// </summary>
        /// <param name="application"></param>
        /// <param name="reportfilename"></param>
        /// <returns></returns>
        public IXPathNavigable GetReportNavigable(string application, string reportfilename)
        {
            // Joined with a slash like MakeHRef, so reportfilename must not contain a slash
            // itself, or the two-part check in MakeApplicationNameFromHRef fails.
            return GetReportNavigable(application + "/" + reportfilename);
        }

        /// <summary>
        /// clearing the cache for one single application
        /// </summary>
        /// <param name="application"></param>
        public void ClearCache(string application)
        {
            // Only the archive's cache is cleared; documents held in m_Cache from the older folder
            // layout stay cached.
            m_Archive.ClearArchivCache(application);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>collection of Applikationsnamen</returns>
        public IEnumerable<string> GetApplications()
        {
            // Only GetApplications passes the config path; GetReports and GetFiles pass just the
            // application name and rely on the archive's own root path.
            return m_Archive.GetApplications(GetConfigPath());
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="application"></param>
        /// <returns>collection of Reportsnamen</returns>
        public IEnumerable<string> GetReports(string application)
        {
            return m_Archive.GetReports(application);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="application"></param>
        /// <returns>collection of Reportsnamen</returns>
        public IEnumerable<string> GetFiles(string application)
        {
            return m_Archive.GetFiles(application);
        }

        /// <summary>
        /// Unittest-Methode zugriff auf den Archivmanager
        /// </summary>
        public ReportArchiveDictionary Archive
        {
            get
            {
                // Hands out the live archive object, so setting RootPath or loading through it
                // changes what this server serves.
                return m_Archive;
            }
        }

        /// <summary>
        /// creates an directory with all xml files.
        /// </summary>
        /// <param name="strdir"></param>
        /// <param name="archivrootpath"></param>
        public static void CreateArchiv(string strdir, string archivrootpath)
        {
            // The private constructor is used, so no services are injected and the archive root is
            // set explicitly rather than derived from the environment service. The archive is
            // built from the directory strdir and then saved under archivrootpath.
            ReportServer server = new ReportServer();
            server.Archive.RootPath = archivrootpath;
            server.Archive.CreateArchiv(strdir);
            server.Archive.SaveArchiv();

        }
        /// <summary>
        /// provides all files as on single artefact
        /// </summary>
        /// <param name="files"></param>
        /// <param name="archivfile"></param>
        public static void CreateArchiv(string[] files, string archivfile)
        {
            ReportServer server = new ReportServer();
            server.Archive.RootPath = Path.GetDirectoryName(archivfile);
            // The archive name is the file name with ".rbin" removed, e.g. out\Kost.rbin gives
            // root directory out and archive name Kost; Replace removes every occurrence of
            // ".rbin" in the name, not only a trailing one.
            server.Archive.CreateArchiv(files, Path.GetFileName(archivfile).Replace(".rbin", ""));
            server.Archive.SaveArchiv();
        }


        #endregion

        #region IReportServer Member
        /// <summary>
        /// converts the BestandsContext to Kernel.IContext
        /// </summary>
        /// <param name="contextorg"></param>
        /// <param name="bestand"></param>
        /// <returns></returns>
        IContext CloneContext(IContext contextorg, BestandsContext bestand)
        {
            // Narrows a clone of the caller's context to the scope named by bestand and resolves
            // the matching MdtId. Berater keeps only the consultant number, Mandant keeps
            // consultant and client, and without either flag both become 0. Without Jahr the
            // WjBegin becomes 0, and without KostSystem both cost-system ids become 0. Example:
            // bestand Mandant alone keeps consultant and client but sets WjBegin, KostSystemId and
            // KostSystemUi to 0.
            IContext context = contextorg.Clone() as IContext;
            int consult = 0;
            int client = 0;

            if ((bestand & BestandsContext.Berater) == BestandsContext.Berater)
                consult = context.Consult;
            if ((bestand & BestandsContext.Mandant) == BestandsContext.Mandant)
            {
                consult = context.Consult;
                client = context.Client;
            }
            if ((bestand & BestandsContext.Jahr) != BestandsContext.Jahr)
                context.WjBegin = 0;
            if ((bestand & BestandsContext.KostSystem) != BestandsContext.KostSystem)
            {
                context.KostSystemId = 0;
                context.KostSystemUi = 0;
            }
            // GetMdtId receives the narrowed numbers, so a Berater-only scope resolves with client
            // 0 and a scope with neither Berater nor Mandant resolves with consultant 0 and client
            // 0; the fourth argument is always 0.
            context.MdtId = m_DataAccessService.GetMdtId(context.DatabaseInfo, consult, client, 0);
            return context;
        }

        /// <summary>
        /// Loads the data of the ReportPackage Table
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        static IReportPackageList LoadRow(IContext context, string application, string name)
        {
            // Looser query used by the profile overload of SaveReports and by LoadReports with
            // temporal rows included: unlike the four-argument overload it has no MdtId, WJ,
            // DelVersion or Username condition. An empty name or application drops that condition,
            // and only Version 0 rows are read.
            IExtendedSelectStatement sel = m_StatementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, "ReportPackage");
            IExtendedField fld = null;
            if (!string.IsNullOrEmpty(name))
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Name");
                sel.Where.And.Add(fld.Compare(name, CompareType.FieldIsEqualToValue));
            }
            if (!string.IsNullOrEmpty(application))
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Application");
                sel.Where.And.Add(fld.Compare(application, CompareType.FieldIsEqualToValue));
            }
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Version");
            sel.Where.And.Add(fld.Compare(0, CompareType.FieldIsEqualToValue));
            // nun der OR-Block
            IFilter orfilt = m_StatementService.CreateFilter();
            // The OR group keeps rows of the context's cost system plus rows stored with
            // KostSystemNr 0, e.g. KostSystemId 7 reads rows with 7 or 0; when the context's id is
            // already 0 both terms select the same rows. The group as a whole is ANDed with the
            // other conditions.
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "KostSystemNr");
            orfilt.Add(fld.Compare(context.KostSystemId, CompareType.FieldIsEqualToValue));
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "KostSystemNr");
            orfilt.Or.Add(fld.Compare(0, CompareType.FieldIsEqualToValue));
            sel.Where.And.Add(orfilt);

            IReportPackageList packages = m_DataAccessService.Read<IReportPackageList>(context, sel);
            return (packages);
        }
        /// <summary>
        /// Loads the data of the ReportPackage Table
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        static IReportPackageList LoadRow(IContext context, string application, string name, string User)
        {
            // MdtId and WJ must match the context exactly, so a context whose WjBegin was set to 0
            // by CloneContext reads only rows saved with WJ 0, and DelVersion must equal
            // int.MaxValue. Name, application, user, Version 0 and the cost-system OR group follow
            // as in the three-argument overload.
            IExtendedSelectStatement sel = m_StatementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, "ReportPackage");
            sel.Where.And.Compare(context.DatabaseInfo, "ReportPackage", "MdtId", context.MdtId, CompareType.FieldIsEqualToValue);
            sel.Where.And.Compare(context.DatabaseInfo, "ReportPackage", "WJ", context.WjBegin, CompareType.FieldIsEqualToValue);
            sel.Where.And.Compare(context.DatabaseInfo, "ReportPackage", "DelVersion", int.MaxValue, CompareType.FieldIsEqualToValue);

            // check for name is not empty
            IExtendedField fld = null;
            if (!string.IsNullOrEmpty(name))
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Name");
                sel.Where.And.Add(fld.Compare(name, CompareType.FieldIsEqualToValue));
            }

            if (!string.IsNullOrEmpty(application))
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Application");
                sel.Where.And.Add(fld.Compare(application, CompareType.FieldIsEqualToValue));
            }
            // A non-empty User selects only rows saved by that user. An empty User selects only
            // rows with an empty Username.
            if (!string.IsNullOrEmpty(User))
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Username");
                sel.Where.And.Add(fld.Compare(User, CompareType.FieldIsEqualToValue));
            }
            else
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Username");
                sel.Where.And.Add(fld.Compare(string.Empty, CompareType.FieldIsEqualToValue));
            }
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Version");
            sel.Where.And.Add(fld.Compare(0, CompareType.FieldIsEqualToValue));
            // nun der OR-Block
            IFilter orfilt = m_StatementService.CreateFilter();
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "KostSystemNr");
            orfilt.Add(fld.Compare(context.KostSystemId, CompareType.FieldIsEqualToValue));
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "KostSystemNr");
            orfilt.Or.Add(fld.Compare(0, CompareType.FieldIsEqualToValue));
            sel.Where.And.Add(orfilt);

            IReportPackageList packages = m_DataAccessService.Read<IReportPackageList>(context, sel);
            return (packages);
        }
        /// <summary>
        /// Same scoping as the four-argument LoadRow, except that the name is matched with LIKE, so
        /// "Filter%" matches every name beginning with Filter. A non-empty User only requires a
        /// non-empty Username, whichever user saved the row, while an empty User still selects rows
        /// with an empty Username. The Version condition comes after the OR group, which does not
        /// change the AND-combined result.
        /// </summary>
        static IReportPackageList LoadLikeRow(IContext context, string application, string name, string User)
        {
            IExtendedSelectStatement sel = m_StatementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, "ReportPackage");
            sel.Where.And.Compare(context.DatabaseInfo, "ReportPackage", "MdtId", context.MdtId, CompareType.FieldIsEqualToValue);
            sel.Where.And.Compare(context.DatabaseInfo, "ReportPackage", "WJ", context.WjBegin, CompareType.FieldIsEqualToValue);
            sel.Where.And.Compare(context.DatabaseInfo, "ReportPackage", "DelVersion", int.MaxValue, CompareType.FieldIsEqualToValue);

            // check for name is not empty
            IExtendedField fld = null;
            if (!string.IsNullOrEmpty(name))
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Name");
                sel.Where.And.Add(fld.Compare(name, CompareType.FieldIsLikeValue));
            }

            if (!string.IsNullOrEmpty(application))
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Application");
                sel.Where.And.Add(fld.Compare(application, CompareType.FieldIsEqualToValue));
            }
            if (!string.IsNullOrEmpty(User))
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Username");
                sel.Where.And.Add(fld.Compare(string.Empty, CompareType.FieldIsNotEqualToValue));
            }
            else
            {
                fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Username");
                sel.Where.And.Add(fld.Compare(string.Empty, CompareType.FieldIsEqualToValue));
            }
            // nun der OR-Block
            IFilter orfilt = m_StatementService.CreateFilter();
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "KostSystemNr");
            orfilt.Add(fld.Compare(context.KostSystemId, CompareType.FieldIsEqualToValue));
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "KostSystemNr");
            orfilt.Or.Add(fld.Compare(0, CompareType.FieldIsEqualToValue));
            sel.Where.And.Add(orfilt);
            fld = m_StatementService.CreateExtendedField(context.DatabaseInfo, "ReportPackage", "Version");
            sel.Where.And.Add(fld.Compare(0, CompareType.FieldIsEqualToValue));
            IReportPackageList packages = m_DataAccessService.Read<IReportPackageList>(context, sel);
            return (packages);
        }
        
        /// <summary>
        /// Removes all temporary packages from the list
        /// </summary>
        /// <returns>info text</returns>
        IReportPackageList RemoveTempFromListe(IReportPackageList reportliste)
        {
            // Works on the list it receives, so the caller's list is changed as well. A package
            // counts as temporary when WJ is not 0 and Username is not empty. Indices are
            // collected during the foreach, because removing there would alter the collection
            // being enumerated, and are then removed from highest to lowest so earlier indices
            // stay valid, e.g. indices 1 and 3 are removed as 3, then 1.
            IReportPackageList packages = reportliste;
            List<int> deleteIndexList = new List<int>();

            if (packages.Count > 0)
            {
                foreach (IReportPackage package in packages)
                {
                    // temporary package, WJ !=0 und benutzername != ""
                    if (package.WJ != 0 && package.Username.Length != 0)
                            deleteIndexList.Add(packages.IndexOf(package));
                }
                for (int i = deleteIndexList.Count - 1; i >= 0; i--)
                    packages.RemoveAt(deleteIndexList[i]);
            }

            string traceinhalt = deleteIndexList.Count.ToString() + " 'temp'-Pakete gelöscht";
            Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);

            return packages;
        }

        /// <summary>
        /// Generiert einen DataObjectsContext (je nach SpecificComponente)
        /// </summary>
        /// <param name="databaseInfo"></param>
        /// <returns></returns>
        Torderel.Framework.Data.DataObjects.IDataObjectsContext GetDataObjectsContext(Torderel.Irw.Kernel.DatabaseInfo databaseInfo)
        {
            // The metadata service is resolved by the component name stored in the database info;
            // if no implementation is registered, or it is not an IMetaDataSpecificService, null
            // is returned and the ReportPackageList built from it receives null.
            Torderel.Irw.SystemComponents.Data.MetaData.Interface.IMetaDataSpecificService metaDataSpecificService = this.m_specificImplementationManager.GetInstance(new Torderel.Irw.SystemComponents.AppFrame.Interface.SpecificImplementationIdentifier(databaseInfo.SpecificServiceComponentName, typeof(Torderel.Irw.SystemComponents.Data.MetaData.Interface.IMetaDataSpecificService))) as Torderel.Irw.SystemComponents.Data.MetaData.Interface.IMetaDataSpecificService;
            if (metaDataSpecificService == null)
                return null;
            return metaDataSpecificService.DataObjectsContext;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <param name="navigable"></param>
        /// <param name="bestand"></param>
        /// <returns></returns>
        public Torderel.Irw.Kernel.ServiceResultValueRefreshInfoBase<int> SaveReports(Torderel.Irw.Kernel.IContext context, string application, string name, IXPathNavigable navigable, BestandsContext bestand)
        {
            // Saves, updates or deletes the package row for application and name in the scope that
            // CloneContext derives from bestand. With the Benutzer flag the lookup and any new row
            // use the current operating system user name; without it the Username is empty. A null
            // navigable deletes an existing row and a non-null one replaces its data. A
            // SystemException from the write is traced and null is returned.
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNullOrEmptyString(application, "application");
            Guard.ArgumentNotNullOrEmptyString(application, "name");
            Guard.OperationIsValid(m_DataAccessService != null);
            // save, update, delete the context values
            context = this.CloneContext(context, bestand);
            // create data rows for modification
            IReportPackageList packages = LoadRow(context, application, name, (bestand & BestandsContext.Benutzer) == BestandsContext.Benutzer ? System.Environment.UserName : "");

            string traceinhalt = (navigable != null ? ("ReportServer.SaveReports-> Application: " + application + "/ Name: " + name + "/ Navigable: " + navigable.ToString() + "/ Context: " + bestand.ToString() + " --> FoundLists: " + packages.Count.ToString()) : ("ReportServer.SaveReports-> Application: " + application + "/ Name: " + name + "/ Navigable: Null / Context: " + bestand.ToString() + " --> FoundLists: " + packages.Count.ToString()));
            Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);

            IReportPackage package = packages.NewReportPackage();
            Guard.OperationIsValid(packages != null);

            // existing package is updated or deleted
            if (packages.Count == 1)
            {
                // A null navigable means delete: the row is removed from the list so that the
                // Write below deletes it, and package becomes null so no XML is built.
                if (navigable == null)
                {
                    package = null;
                    packages.RemoveAt(0);
                }
                else
                {
                    package = packages[0];
                }
            }
            else // a new package is inserted
            {
                // Reached with zero matches and also with several; in both cases a new row is
                // added beside any loaded ones, so a null navigable throws here instead of
                // deleting.
                Guard.ArgumentNotNull(navigable, "navigable");
                package = packages.NewReportPackage();
                packages.Add(package);
                package.Application = application;
                package.Name = name;
                package.KostSystemNr = context.KostSystemId;
                // Setze Application nochmal neu
                package.Application = application;
                // set an the Username only if the dataset is saved for benutzer
                if ((bestand & BestandsContext.Benutzer) == BestandsContext.Benutzer)
                    package.Username = System.Environment.UserName;
                else
                    package.Username = "";
                package.Version = 0;
                package.Guid = PackageGUID;
            }
            if (package != null)
            {
                package.DateChanged = System.DateTime.Now;
                // Umkopieren
                XmlDocumentEx xmldoc = new XmlDocumentEx(this);
                xmldoc.Variablen = new BaseVariablen(null);
                XPathNavigatorEx nav = xmldoc.CreateNavigator() as XPathNavigatorEx;

                // The stored XML is a new Reports envelope carrying the name, the save time in
                // local XML date format, the BestandsContext flags and an OriginalContext
                // attribute; it is then passed with the source to ShrinkPackage, and Data takes
                // the envelope element's OuterXml.
                nav = nav.AppendChilds("/Reports") as XPathNavigatorEx;
                nav.CreateAttribute("", "Name", "", name);
                nav.CreateAttribute("", "Date", "", System.Xml.XmlConvert.ToString(System.DateTime.Now, System.Xml.XmlDateTimeSerializationMode.Local));
                // BestandsContext holds the numeric enum value, whereas OriginalContext holds the
                // enum's name text, e.g. the integer of Mandant here but the text "Mandant" there.
                nav.CreateAttribute("", "BestandsContext", "", ((int)bestand).ToString());
                // Original-Context-Attributwert zusätzlich merken und wenn vorhanden, wieder im zieldoc übernehmen
                XPathNavigator sourcenav = navigable.CreateNavigator();
                this.SetOriginalBestandContext(sourcenav, nav, bestand);

                ReportMerge.ShrinkPackage(sourcenav, nav, false);
                package.Data = nav.OuterXml;
            }

            // Abschicken an den Service
            context.TransactionDescription = "Torderel.Irw.SystemComponents.Reports.Kernel.ReportServer" + System.DateTime.Now.ToLongTimeString();
            try
            {
                // Deleted, updated and newly added rows all reach the database through this one
                // Write of the whole list.
                return m_DataAccessService.Write<IReportPackageList>(context, packages);
            }
            catch (System.SystemException e)
            {
                Helper.TraceError(ReportsOPCodes.ReportServer, e);
                return null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="icontext"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <param name="navigable"></param>
        /// <param name="bestand"></param>
        /// <param name="profile"></param>
        /// <returns></returns>
        public Torderel.Irw.Kernel.ServiceResultValueRefreshInfoBase<int> SaveReports(Torderel.Irw.Kernel.IContext icontext, string application, string name, IXPathNavigable navigable, BestandsContext bestand, RZ_Profiles profile)
        {
            // The context is cloned but not passed through CloneContext, so MdtId, consultant,
            // client and WjBegin stay as given and only the cost-system ids are cleared when
            // KostSystem is absent. The three-argument LoadRow ignores MdtId, WJ, DelVersion and
            // Username, so an existing row is matched by application, name, Version 0 and cost
            // system alone.
            Guard.ArgumentNotNull(icontext, "context");
            Guard.ArgumentNotNullOrEmptyString(application, "application");
            Guard.ArgumentNotNullOrEmptyString(application, "name");
            Guard.OperationIsValid(m_DataAccessService != null);
            Torderel.Irw.Kernel.IContext context = icontext.Clone() as Torderel.Irw.Kernel.IContext;
            // save, update, delete the context values
            // als Kost-Angabe
            if ((bestand & BestandsContext.KostSystem) != BestandsContext.KostSystem)
            {
                context.KostSystemId = 0;
                context.KostSystemUi = 0;
            }
            // create data rows for modification
            IReportPackageList packages = LoadRow(context, application, name);

            string traceinhalt = (navigable != null ? ("ReportServer.SaveReports-> Application: " + application + "/ Name: " + name + "/ Context: " + bestand.ToString() + "/ Profile: " + profile.ToString() + "/ Navigable: " + navigable.ToString() + " --> FoundLists: " + packages.Count.ToString()) : ("ReportServer.SaveReports-> Application: " + application + "/ Name: " + name + "/ Context: " + bestand.ToString() + "/ Profile: " + profile.ToString() + "/ Navigable: Null --> FoundLists: " + packages.Count.ToString()));
            Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);

            IReportPackage package = packages.NewReportPackage();
            Guard.OperationIsValid(packages != null);

            // existing package is updated or deleted
            if (packages.Count == 1)
            {
                if (navigable == null)
                {
                    package = null;
                    packages.RemoveAt(0);
                }
                else
                {
                    package = packages[0];
                }
            }
            else // a new package is inserted
            {
                Guard.ArgumentNotNull(navigable, "navigable");
                package = packages.NewReportPackage();
                packages.Add(package);
                package.Application = application;
                package.Name = name;
                package.KostSystemNr = context.KostSystemId;
                // Setze Application nochmal neu
                package.Application = application;
                // set an the Username only if the dataset is saved for benutzer
                if ((bestand & BestandsContext.Benutzer) == BestandsContext.Benutzer)
                    package.Username = System.Environment.UserName;
                else
                    package.Username = "";
                package.Version = 0;
                package.Guid = PackageGUID;
            }
            if (package != null)
            {
                package.DateChanged = System.DateTime.Now;
                // Umkopieren
                XmlDocumentEx xmldoc = new XmlDocumentEx(this);
                xmldoc.Variablen = new BaseVariablen(null);
                XPathNavigatorEx nav = xmldoc.CreateNavigator() as XPathNavigatorEx;

                nav = nav.AppendChilds("/Reports") as XPathNavigatorEx;
                nav.CreateAttribute("", "Name", "", name);
                // With_Postfix stamps the current time; any other profile copies the Date
                // attribute of the source's /Reports element, so a re-saved package keeps the date
                // it already carried.
                if (profile == RZ_Profiles.With_Postfix)
                    nav.CreateAttribute("", "Date", "", System.Xml.XmlConvert.ToString(System.DateTime.Now, System.Xml.XmlDateTimeSerializationMode.Local));
                else
                {
                    if (navigable != null)
                        nav.CreateAttribute("", "Date", "", navigable.CreateNavigator().SelectSingleNode("/Reports").GetAttribute("Date", ""));
                    else
                        nav.CreateAttribute("", "Date", "", System.Xml.XmlConvert.ToString(System.DateTime.Now, System.Xml.XmlDateTimeSerializationMode.Local));
                }
                nav.CreateAttribute("", "BestandsContext", "", ((int)bestand).ToString());
                XPathNavigator sourcenav = navigable.CreateNavigator();
                this.SetOriginalBestandContext(sourcenav, nav, bestand);

                // Unlike the first SaveReports, ShrinkPackage receives true, and Data takes the
                // whole document's OuterXml rather than only the envelope element's.
                ReportMerge.ShrinkPackage(sourcenav, nav, true);
                package.Data = xmldoc.OuterXml;
            }

            // Abschicken an den Service
            context.TransactionDescription = "Torderel.Irw.SystemComponents.Reports.Kernel.ReportServer" + System.DateTime.Now.ToLongTimeString();
            try
            {
                return m_DataAccessService.Write<IReportPackageList>(context, packages);
            }
            catch (System.SystemException e)
            {
                Helper.TraceError(ReportsOPCodes.ReportServer, e);
                return null;
            }
        }
        /// <summary>
        /// Syncronisiert den Context-Attribut-Wert zwischen den Dokumenten
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destreportsnavigator"></param>
        /// <param name="bestand"></param>
        /// <returns></returns>
        XPathNavigator SetOriginalBestandContext(XPathNavigator source, XPathNavigator destreportsnavigator, BestandsContext bestand)
        {
            // Select("Reports") works relative to source, so a document navigator finds its root
            // Reports element, while a navigator already on a Reports element falls to the else
            // branch. For each match: no OriginalContext in the source but one on the destination
            // overwrites it with bestand's name; none on either creates it with bestand's name;
            // one in the source is copied across. The source navigator is returned unchanged.
            XPathNodeIterator Rnodeiter = source.Select("Reports");
            if (Rnodeiter != null)
            {
                if (Rnodeiter.Count > 0)
                {
                    while (Rnodeiter.MoveNext())
                    {
                        XPathNavigator doc = Rnodeiter.Current;
                        XPathNavigator attrnav = doc.SelectSingleNode("./@OriginalContext");
                        XPathNavigator dastrgetnav = destreportsnavigator.SelectSingleNode("./@OriginalContext");
                        if (attrnav == null && dastrgetnav != null)
                            dastrgetnav.SetValue(bestand.ToString());
                        else if (attrnav == null && dastrgetnav == null)
                            destreportsnavigator.CreateAttribute("", "OriginalContext", "", bestand.ToString());
                        else if (attrnav != null)
                            destreportsnavigator.CreateAttribute("", "OriginalContext", "", attrnav.Value.ToString());

                    }
                }
                else
                {
                    if (source.Name == "Reports")
                    {
                        XPathNavigator attrnav = source.SelectSingleNode("./@OriginalContext");
                        XPathNavigator dastrgetnav = destreportsnavigator.SelectSingleNode("./@OriginalContext");
                        if (attrnav == null && dastrgetnav != null)
                            dastrgetnav.SetValue(bestand.ToString());
                        else if (attrnav == null && dastrgetnav == null)
                            destreportsnavigator.CreateAttribute("", "OriginalContext", "", bestand.ToString());
                        else if (attrnav != null)
                            destreportsnavigator.CreateAttribute("", "OriginalContext", "", attrnav.Value.ToString());
                    }
                }
            }
            return source;

        }
        /// <summary>
        /// PEUR XMl speichern ohne reportsmasseinstellungen (/irw2004_kostpro/reports/filter_template_refdokumente_neu.xml)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <param name="navigable"></param>
        /// <param name="bestand"></param>
        /// <returns></returns>
        public Torderel.Irw.Kernel.ServiceResultValueRefreshInfoBase<int> SavePureXML(Torderel.Irw.Kernel.IContext context, string application, string name, IXPathNavigable navigable, BestandsContext bestand)
        {
            // Stores the caller's XML as it is, with no Reports envelope, OriginalContext or
            // ShrinkPackage step. Scoping follows CloneContext, except that WjBegin is restored
            // from the caller afterwards, so the row keeps the caller's WjBegin even without the
            // Jahr flag. Matching, deletion on a null navigable and insertion follow the first
            // SaveReports overload.
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNullOrEmptyString(application, "application");
            Guard.ArgumentNotNullOrEmptyString(application, "name");
            Guard.OperationIsValid(m_DataAccessService != null);
            int wj = context.WjBegin;
            // save, update, delete the context values
            context = CloneContext(context, bestand);
            context.WjBegin = wj;
            // create data rows for modification
            IReportPackageList packages = LoadRow(context, application, name, (bestand & BestandsContext.Benutzer) == BestandsContext.Benutzer ? System.Environment.UserName : "");

            string traceinhalt = (navigable != null ? ("ReportServer.SaveReports-> Application: " + application + "/ Name: " + name + "/ Navigable: " + navigable.ToString() + "/ Context: " + bestand.ToString() + " --> FoundLists: " + packages.Count.ToString()) : ("ReportServer.SaveReports-> Application: " + application + "/ Name: " + name + "/ Navigable: Null / Context: " + bestand.ToString() + " --> FoundLists: " + packages.Count.ToString()));
            Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);

            IReportPackage package = packages.NewReportPackage();
            Guard.OperationIsValid(packages != null);

            // existing package is updated or deleted
            if (packages.Count == 1)
            {
                if (navigable == null)
                {
                    package = null;
                    packages.RemoveAt(0);
                }
                else
                {
                    package = packages[0];
                }
            }
            else // a new package is inserted
            {
                Guard.ArgumentNotNull(navigable, "navigable");
                package = packages.NewReportPackage();
                packages.Add(package);
                package.Application = application;
                package.Name = name;
                package.KostSystemNr = context.KostSystemId;
                // Setze Application nochmal neu
                package.Application = application;
                // set an the Username only if the dataset is saved for benutzer
                if ((bestand & BestandsContext.Benutzer) == BestandsContext.Benutzer)
                    package.Username = System.Environment.UserName;
                else
                    package.Username = "";
                package.Version = 0;
                package.Guid = PackageGUID;
            }
            if (package != null)
            {
                package.DateChanged = System.DateTime.Now;
                // Umkopieren
                new XmlDocumentEx(this) { Variablen = new BaseVariablen(null) }.CreateNavigator();
                // Data is the navigable's OuterXml from its starting position, so a document
                // navigator stores the whole document.
                XPathNavigator nav = navigable.CreateNavigator();
                package.Data = nav.OuterXml;
            }

            // Abschicken an den Service
            context.TransactionDescription = "Torderel.Irw.SystemComponents.Reports.Kernel.ReportServer" + System.DateTime.Now.ToLongTimeString();
            try
            {
                return m_DataAccessService.Write<IReportPackageList>(context, packages);
            }
            catch (System.SystemException e)
            {
                Helper.TraceError(ReportsOPCodes.ReportServer, e);
                return null;
            }
        }

        /// <summary>
        /// PURE xml laden inklusive like-Namenssuche
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <param name="bestand"></param>
        /// <returns></returns>
        public Torderel.Irw.Kernel.ServiceResultValueErrorContainerBase<IReportPackageList> LoadPureXML(Torderel.Irw.Kernel.IContext context, string application, string name, BestandsContext bestand)
        {
            // Counterpart of SavePureXML: WjBegin is kept from the caller after CloneContext, and
            // rows are returned with Data as stored. A name containing both "like:" and "%"
            // switches to LoadLikeRow, e.g. "like:Filter%" becomes the pattern "Filter%"; a name
            // containing only one of them is matched exactly as given.
            Guard.OperationIsValid(m_DataAccessService != null);
            Guard.ArgumentNotNull(context, "context");

            IReportPackageList packages = new ReportPackageList(GetDataObjectsContext(context.DatabaseInfo));
            int wj = context.WjBegin;
            // save, update, delete the context values
            context = CloneContext(context, bestand);
            context.WjBegin = wj;

            // wenn like: im Namen steht
            int posSF = name.ToLower().IndexOf("like:");
            int posP = name.ToLower().IndexOf("%");
            if (posSF != -1 && posP != -1)
            {
                name = name.Replace("like:", "");
                if ((bestand & BestandsContext.Benutzer) == BestandsContext.Benutzer)
                    packages = LoadLikeRow(context, application, name, System.Environment.UserName);
                else
                    packages = LoadLikeRow(context, application, name, "");
            }
            else
            {
                if ((bestand & BestandsContext.Benutzer) == BestandsContext.Benutzer)
                    packages = LoadRow(context, application, name, System.Environment.UserName);
                else
                    packages = LoadRow(context, application, name, "");
            }
            string traceinhalt = "ReportServer.LoadReports-> Pakete '" + application + "/" + name + "' mit Context: " + bestand.ToString() + " gelesen: " + packages.Count.ToString() + " gefunden.";
            Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);

            Torderel.Irw.Kernel.ServiceResultValueErrorContainerBase<IReportPackageList> result = new Torderel.Irw.Kernel.ServiceResultValueErrorContainerBase<IReportPackageList>(m_ValidationManager, packages);
            return (result);
        }

        #region IReportServer. Member


        /// <summary>
        /// 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <param name="bestand"></param>
        /// <returns></returns>
        public Torderel.Irw.Kernel.ServiceResultValueErrorContainerBase<IReportPackageList> LoadReports(Torderel.Irw.Kernel.IContext context, string application, string name, BestandsContext bestand)
        {
            return LoadReports(context, application, name, bestand, false);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <param name="bestand"></param>
        /// <returns></returns>
        public Torderel.Irw.Kernel.ServiceResultValueErrorContainerBase<IReportPackageList> LoadReports(Torderel.Irw.Kernel.IContext context, string application, string name, BestandsContext bestand, bool bIncludeTemporal)
        {
            // Rows are read in the scope CloneContext derives from bestand. With Benutzer only the
            // current user's rows are read; otherwise bIncludeTemporal true selects the
            // three-argument LoadRow, which ignores MdtId, WJ, DelVersion and Username, while
            // false reads only rows with an empty Username and the exact MdtId and WJ. The list is
            // wrapped with the validation manager.
            Guard.OperationIsValid(m_DataAccessService != null);
            Guard.ArgumentNotNull(context, "context");

            IReportPackageList packages = new ReportPackageList(GetDataObjectsContext(context.DatabaseInfo));
            // save, update, delete the context values
            context = CloneContext(context, bestand);
            // Benutzer loads only rows saved by the current user.
            if ((bestand & BestandsContext.Benutzer) == BestandsContext.Benutzer)
                packages = LoadRow(context, application, name, System.Environment.UserName);
            else
            {

                if (bIncludeTemporal)
                    packages = LoadRow(context, application, name);
                else
                    packages = LoadRow(context, application, name, "");
            }
            // die Berater-Datensätze müssen auch als Berater in der Import-XML-Hüllle liegen, ist auch für Mandaten-Pakete
            if (bestand == BestandsContext.Berater || bestand == BestandsContext.Mandant)
            {
                // The equality tests mean only a bestand of exactly Berater or exactly Mandant
                // rewrites the packages; combinations with other flags skip this. Each package's
                // Data is reparsed and its Reports element gets OriginalContext set to bestand's
                // name, replacing any value stored at save time.
                if (packages != null && packages.Count > 0)
                {
                    for (int i = 0; i < packages.Count; i++)
                    {
                        XmlDocument xd = new XmlDocument();
                        xd.LoadXml(packages[i].Data);
                        XPathNavigator nav = xd.CreateNavigator();
                        if (nav.MoveToChild("Reports", ""))
                        {
                            XPathNavigator attrnav = nav.SelectSingleNode("./@OriginalContext");
                            if (attrnav != null)
                                attrnav.SetValue(bestand.ToString());
                            else
                                nav.CreateAttribute("", "OriginalContext", "", bestand.ToString());

                        }
                        // If the root element is not Reports, nav stays on the document node and
                        // Data is rewritten from the whole document.
                        packages[i].Data = nav.OuterXml;
                    }
                }

            }
            string traceinhalt = "ReportServer.LoadReports-> Pakete '" + application + "/" + name + "' mit Context: " + bestand.ToString() + "," + bIncludeTemporal.ToString() + " gelesen: " + packages.Count.ToString() + " gefunden.";
            Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);

            Torderel.Irw.Kernel.ServiceResultValueErrorContainerBase<IReportPackageList> result = new Torderel.Irw.Kernel.ServiceResultValueErrorContainerBase<IReportPackageList>(m_ValidationManager, packages);
            return (result);
        }

        /// <summary>
        /// delete all temporal packages
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        /// <param name="bestand"></param>
        public void DeleteTemporalPackages(Torderel.Irw.Kernel.IContext context, string application, BestandsContext bestand)
        {
            // With an empty name filter this loads every Version 0 row of the application in the
            // narrowed scope with an empty Username and WJ 0. Applications whose name contains
            // "_KostPro" are narrowed with KostSystem, keeping the cost-system ids; others with
            // Benutzer, clearing them. Neither keeps consultant, client or WjBegin, so MdtId
            // resolves for consultant 0 and client 0. The bestand argument appears only in traces.
            Guard.OperationIsValid(m_DataAccessService != null);
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNullOrEmptyString(application, "application");

            IContext tempcontext = CloneContext(context, application.Contains("_KostPro") ? BestandsContext.KostSystem : BestandsContext.Benutzer);
            // create data rows for deletion
            IReportPackageList packages = LoadRow(tempcontext, application, "", "");

            string traceinhalt = "ReportServer.DeleteTemporalPackages->DLD-Pakete werden gelöscht - Application: " + application + ", Context: " + bestand.ToString() + ", Sätze: " + packages.Count.ToString();
            Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);

            if (packages.Count > 0)
            {
                // alle löschen, welche in der rows-collection im Datenbankpackage liegen
                foreach (System.Data.DataRow row in packages.DataContainer.Rows)
                {
                    // temp-packages must never be deleted here
                    if (System.Convert.ToInt32(row["WJ"]) != 0 && row["UserName"].ToString().Length != 0)
                    {
                        traceinhalt = "ReportServer.DeleteTemporalPackages->Temp-Pakete dürfen nicht gelöscht werden!!! - Context: " + bestand.ToString() + " /Name: " + row["Name"].ToString() + " /User: " + row["UserName"].ToString();
                        Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);
                        throw new System.Exception("Temp-Pakete dürfen nicht gelöscht werden - bitte BestandContext prüfen");
                    }

                    traceinhalt = "ReportServer.DeleteTemporalPackages->DLD-Pakete werden gelöscht - Context: " + bestand.ToString() + " /Name: " + row["Name"].ToString() + " /User: " + row["UserName"].ToString();
                    Helper.TraceInfo(ReportsOPCodes.Common, traceinhalt);
                    // Delete only marks the row in the DataTable; the database changes only with
                    // the Write below, and a SystemException there is traced and not rethrown, so
                    // the caller gets no sign of the failure.
                    row.Delete();
                }

                try
                {
                    tempcontext.TransactionDescription = "ReportServer DeleteTemporalPackages";
                    m_DataAccessService.Write<IReportPackageList>(tempcontext, packages);
                }
                catch (System.SystemException e)
                {
                    Helper.TraceError(ReportsOPCodes.ReportServer, e);
                }
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="navigable"></param>
        public void SaveReports(IContext context, IXPathNavigable navigable)
        {
            // This overload and the obsolete members below throw NotImplementedException on every
            // call.
            throw new NotImplementedException("SaveReports");
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="application"></param>
        /// <param name="reportname"></param>
        /// <returns></returns>
        [Obsolete("please do not use anymore, use IXPathNavigable this[string href]")]
        public System.Xml.XmlReader this[string application, string reportname]
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="application"></param>
        /// <param name="reportfilename"></param>
        /// <returns></returns>
        [Obsolete("use class GetReportFile")]
        public string GetReport(string application, string reportfilename)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// important -> geht nicht wegen the navigateable has different navigablekind -> document
        /// und XmlReader haben reader Kind. Zu geringe Abstraktion der XmlUtilities Klassen
        /// </summary>
        /// <param name="application"></param>
        /// <param name="reportname"></param>
        /// <returns></returns>
        [Obsolete("please do not use anymore, use GetReportNavigable")]
        public System.Xml.XmlReader GetReportXML(string application, string reportname)
        {
            throw new NotImplementedException();
        }
        #endregion
        /// <summary>
        /// Lädt die Basis-Config werte
        /// </summary>
        /// <returns></returns>
        bool CheckConfigDoc()
        {
            // The config document is loaded once and shared by all instances through the static
            // field. A missing file leaves an empty XmlDocument, and a load failure is traced and
            // replaced by a single empty element; in both cases /Config lookups find nothing.
            // Because m_Configdoc is set on every path, the method returns true on every call.
            if (m_Configdoc == null)
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    // from config path
                    string file = Path.Combine(GetConfigPath(), @"Reports\ReportsConfig.xml");
                    if (File.Exists(file))
                        doc.Load(file);

                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.ReportServer, ex);
                    doc.LoadXml("<nix/>");
                }

                m_Configdoc = doc.CreateNavigator();
            }
            return m_Configdoc != null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        public T GetConfigValue<T>(string name)
        {
            if (this.CheckConfigDoc())
            {
                // name goes into the XPath as written, so a nested path such as "A/B" selects
                // /Config/A/B. A missing element gives default(T), e.g. 0 for int or null for
                // string; the text of a found element is converted by
                // XmlDocumentEx.ConvertFromString.
                XPathNavigator nav = m_Configdoc.SelectSingleNode("/Config/" + name);
                if (nav != null)
                    return (T)XmlDocumentEx.ConvertFromString(nav.Value, typeof(T));
            }
            return default(T);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="val"></param>
        public void SetConfigValue(string name, string val)
        {
            if (this.CheckConfigDoc())
            {
                // Changes only the cached static document, so the value is visible to all
                // instances and nothing here writes it back to the file. A missing element is
                // appended under /Config; if the document has no Config root, the call changes
                // nothing.
                XPathNavigator nav = m_Configdoc.SelectSingleNode("/Config/" + name);
                if (nav == null)
                {
                    nav = m_Configdoc.SelectSingleNode("/Config");
                    if (nav != null)
                        nav.AppendChildElement("", name, "", val);
                }
                else
                    nav.SetValue(val);
            }
        }

        /// <summary>
        /// unittest method which can be seen from Outside
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetTestMethod(int typeofint, string t_string, bool t_bool,
            short t_short, long t_long, float t_float, double t_double, decimal t_decimal, DateTime t_DateTime1, byte t_byte, byte t_sbyte, UInt16 t_ushort, UInt32 t_uint, UInt64 t_ulong, DateTime t_DateTime2, DateTime t_DateTime3)
        {
            // Ignores every argument and returns 0.
            return 0;
        }
        /// <summary>
        /// unittest method which can be seen from Outside
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetTestMethodNull(int? typeofint, string t_string, bool? t_bool, short? t_short,
                                    long? t_long, float? t_float, double? t_double, decimal? t_decimal, DateTime? t_DateTime1, byte? t_byte, byte? t_sbyte, UInt16? t_ushort, UInt32? t_uint, UInt64? t_ulong, DateTime? t_DateTime2, DateTime? t_DateTime3)
        {
            // Nullable variant of GetTestMethod; it also ignores every argument and returns 0.
            return 0;
        }
        #endregion
        #region IReportServer Member

        /// <summary>
        /// Every row inserted by SaveReports or SavePureXML gets this same fixed Guid, so the Guid
        /// column does not tell packages apart.
        /// </summary>
        private static Guid PackageGUID = new Guid("{4673951B-C3A5-40bb-A39C-52C502A4A6C5}");
        #endregion
    }
}
