/*
 * Builds print managers for the reporting system and records which output tools are installed.
 * Managers are resolved from the type catalog by a key made of the PrintManagerType full name and
 * value, and each new manager is chained through ManagerBase to the one a job already holds. Job
 * types are mapped to manager types both when creating and when testing whether a new manager is
 * needed, and manager chains are written to and read back from nested PrintManager XML elements.
 * Tool detection fills a static flag set shared by all instances, while the constructor starts a
 * background ODBC warm-up that waits for the injected ReportServer.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Threading;
using System.Xml.XPath;
using System.Data.Odbc;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Collections;
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel.Misc;

namespace Torderel.Irw.SystemComponents.Reports.PrintManager
{
    /// <summary>
    /// Implementation of IPrintManagerFactory
    /// </summary>
    [Service(typeof(IPrintManagerFactory), AddOnDemand = true)]
    public class PrintManagerFactory : ServiceBase, IPrintManagerFactory
    {
        /// <summary>
        /// Type catalog that resolves the Trafo object and every print manager by registration key;
        /// Create uses it without a null check, so it must be injected before Create is called.
        /// </summary>
        IExtendedTypeCatalogService m_TypeCatalog;
        /// <summary>
        /// Source of program paths and component checks for tool detection; doGetTools skips
        /// detection while it is still null.
        /// </summary>
        ISpecificEnvironmentService m_EnvironmentService;
        /// <summary>
        /// Polled by the background worker started in the constructor, and required by doGetTools
        /// along with the environment service.
        /// </summary>
        IReportServer m_ReportServer;
        /// <summary>
        /// Static flag that Create checks and sets before queuing the temp cleanup, so after the
        /// first Create of any instance has set it, later calls skip the cleanup.
        /// </summary>
        static bool m_bDeleteCrystaldone = false;

        #region ODBC Settings

        /// <summary>
        /// wenn ODBC einen langen Datei-Connection+Bundle benötigt scheitert der erste start von Excel mit SehrSehrSehrLangen connection-strings
        /// durch Aufruf dieser Funktion wird schon im vorhinein ein kleines temp mdb file als connection-string verwendet.
        /// Siehe auch http://support.microsoft.com/?scid=kb%3ben-us%3b281678&x=11&y=19
        /// </summary>
        public static void MakeODBCMem()
        {
            // Path.GetTempFileName already creates an empty file, which is then overwritten with
            // the embedded empty Access database so the driver has a real file to open.
            string TempFile = Path.GetTempFileName();
            try
            {
                Assembly a = Assembly.GetExecutingAssembly();
                // The manifest resource name must match the embedded file exactly; both streams
                // are disposed as soon as copying ends.
                using (Stream s = a.GetManifestResourceStream("Torderel.Irw.SystemComponents.Reports.Kernel.PrintManager.empty.mdb"))
                {
                    using (Stream w = File.Create(TempFile))
                    {
                        Helper.CopyStream(s, w);
                    }
                }
                using (OdbcConnection conn = new OdbcConnection())
                {
                    // The doubled braces are string.Format escapes, so the driver name reaches
                    // ODBC inside single braces; the short temp path is the only variable part.
                    conn.ConnectionString = string.Format("Driver={{Microsoft Access Driver (*.mdb)}};dbq={0};uid=admin", TempFile);
                    // Opening and immediately closing the connection is all the method needs; no
                    // query is run.
                    conn.Open();
                    conn.Close();
                }
            }
            finally
            {
                // Runs even when copying or opening fails, so no temp file is left behind; the
                // exception still propagates, which on the background path ends in bw_DoWork.
                File.Delete(TempFile);
            }
        }

        #endregion

        //Konstruktor
        public PrintManagerFactory()
        {
            // The injected properties are still null here, so the warm-up cannot run inline and is
            // handed to a BackgroundWorker that polls for them.
            try
            {
                //m_ReportServer und m_EnvironmentService wird erst nach konstruktor aufruf gesetzt
                //BackgroundWorker starten, wartet selbst bis m_ReportServer und m_EnvironmentService vorhanden sind
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += bw_DoWork;
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
            }
        }

        /// <summary>
        /// Sleeps in 100 ms steps for as long as ReportServer is null, with no upper limit, then
        /// runs the ODBC warm-up unless the DS64MbNoPreAlloc configuration value is true. Any
        /// failure, including one from MakeODBCMem, is only traced.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //warten bis parameter gesetzt sind
                while (ReportServer == null)
                {
                    Thread.Sleep(100);
                }
                if (ReportServer.GetConfigValue<bool>("DS64MbNoPreAlloc"))
                {
                    return;
                }
                else
                    MakeODBCMem();
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
            }
        }


        /// <summary>
        /// Gets and Sets the IExtendedTypeCatalogService
        /// </summary>
        [ServiceDependency(Type = typeof(IExtendedTypeCatalogService))]
        public IExtendedTypeCatalogService TypeCatalog
        {
            get { return m_TypeCatalog; }
            set { m_TypeCatalog = value; }
        }

        /// <summary>
        /// Gets and Sets the ISpecificEnvironmentService
        /// </summary>
        [ServiceDependency(Type = typeof(ISpecificEnvironmentService))]
        public ISpecificEnvironmentService EnvironmentService
        {
            get { return m_EnvironmentService; }
            set { m_EnvironmentService = value; }
        }

        /// <summary>
        /// Its configuration values decide whether the warm-up runs, and its becoming non-null is
        /// what ends the background worker's wait.
        /// </summary>
        [ServiceDependency(Type = typeof(IReportServer))]
        public IReportServer ReportServer
        {
            get { return m_ReportServer; }
            set { m_ReportServer = value; }
        }
        /// <summary>
        /// Bit flags for detected output tools; nix (zero) means nothing has been detected yet, and
        /// each other member has its own bit so several can be combined with |.
        /// </summary>
        [Flags]
        enum Tools
        {
            nix = 0,
            Printer = 1,
            PDF = 2,
            Word = 4,
            Excel = 8,
            Writer = 0x10,
            Calc = 0x20,
            DocOrg = 0x40,
            Crystal = 0x80,
            EMail = 0x100,
            Belegverwaltung = 0x200,
            Ausgabekorb = 0x400,
            Error = 0x8000,
        }

        /// <summary>
        /// Detection result shared by every instance; once it holds any flag, doGetTools and
        /// GetTools treat tools as determined and do not probe again for the rest of the process.
        /// </summary>
        static Tools m_Tools;
        /// <summary>
        /// Runs detection only when both injected services are present and m_Tools is still nix
        /// (the &lt;= 0 test is true only for zero, as no flag is negative). DisableAllActiveForms
        /// is held for the whole probe.
        /// </summary>
        private void doGetTools()
        {
            if ((m_EnvironmentService != null) && (m_ReportServer != null) && (m_Tools <= 0))
            {
                using (new DisableAllActiveForms())
                {
                    GetTools();
                }
            }
        }

        /// <summary>
        /// Returns the catalog object registered for typ, linked to the job's previous manager;
        /// before that it runs the Trafo step, queues the temp cleanup and makes sure tools are
        /// detected.
        /// </summary>
        public IPrintManager Create(PrintManagerType typ, IJobDefinition jobdefinition)
        {
            //Trafo Object anlegen und Execute rufen
            try
            {
                // A missing or failing Trafo object does not stop creation: null is skipped and
                // exceptions are only traced.
                ITrafo trafo = TypeCatalog.GetObjectAndInjectDependencies("Torderel.Irw.SystemComponents.Reports.Specific.Trafo") as ITrafo;
                if (trafo != null)
                    trafo.Execute();
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
            }
            //SF103562 - Crystal License Files in Temp löschen
            if (!m_bDeleteCrystaldone)
            {
                m_bDeleteCrystaldone = true;
                // Deletion runs on the thread pool so Create does not wait for the temp directory
                // scan.
                ThreadPool.QueueUserWorkItem(DeleteTempPathCrystalFiles);
            }
            doGetTools();
            IPrintManager imngr = null;
            object objmngr = null;
            // For example PrintManagerType.Fax gives the enum's full type name followed by ".Fax";
            // IsCreateNecessary and Serialize strip this same prefix when reading a manager's
            // registration key.
            string RegistryKeyFilter = typ.GetType().FullName + "." + typ.ToString();
            objmngr = TypeCatalog.GetObjectAndInjectDependencies(RegistryKeyFilter);
            imngr = objmngr as IPrintManager;
            // An unknown key or an object that is not an IPrintManager is reported through Guard
            // rather than returned as null quietly.
            Guard.ArgumentNotNull(imngr, "no manager or problems with manager for " + RegistryKeyFilter);
            if (imngr != null)
            {
                // Direct call, so unlike doGetTools it neither checks the injected services nor
                // disables forms; it returns at once when tools are already known.
                GetTools();
                //wenn kein PC PM dann PM direkt angeben der letzten von vorher PM angelegt worden ist
                if ((jobdefinition != null) && (jobdefinition.PrintManager != null))
                {
                    // A PC manager held by the job becomes the base itself; for any other manager
                    // its own base is taken over, so the new manager is not stacked on a non-PC
                    // one. Example: the job holds an Email manager whose base is a PC manager, so
                    // the new manager gets that PC manager.
                    if (jobdefinition.PrintManager is PrintManagerPC)
                        imngr.ManagerBase = jobdefinition.PrintManager;
                    else
                        imngr.ManagerBase = jobdefinition.PrintManager.ManagerBase;
                }
            }
            return imngr;
        }

        /// <summary>
        /// Maps the job type to a manager type (RZ and RZ_Daten share one, every unlisted job type
        /// gets PC), creates it, then stores it in the job definition so the next creation can
        /// chain to it.
        /// </summary>
        public IPrintManager Create(JobTypes job, IJobDefinition jobdefinition)
        {
            // jobdefinition must be a non-null JobDefinition: the cast after creation throws
            // otherwise, even though the manager has already been created by then.
            IPrintManager pm = null;
            //fest zuordnung der Job-Typen auf die PrintManager
            if (job == JobTypes.PassTo_DocOrg)
                pm = Create(PrintManagerType.DocOrg, jobdefinition);
            else
                if (job == JobTypes.PassTo_Belegverwaltung)
                    pm = Create(PrintManagerType.Belegverwaltung, jobdefinition);
                else
                    if (job == JobTypes.PassTo_PDFOnline)
                        pm = Create(PrintManagerType.PDFOnline, jobdefinition);
                    else
                        if (job == JobTypes.PassTo_EMail)
                            pm = Create(PrintManagerType.Email, jobdefinition);
                        else
                            if (job == JobTypes.Export_Ausgabekorb)
                                pm = Create(PrintManagerType.Ausgabekorb, jobdefinition);
                            else
                                if ((job == JobTypes.RZ) || (job == JobTypes.RZ_Daten))
                                    pm = Create(PrintManagerType.RZ, jobdefinition);
                                else
                                    if (job == JobTypes.Fax)
                                        pm = Create(PrintManagerType.Fax, jobdefinition);
                                    else
                                        pm = Create(PrintManagerType.PC, jobdefinition);
            ((JobDefinition)jobdefinition).PrintManager = pm;
            return pm;
        }

        /// <summary>
        /// Tells whether pm is the wrong type for job. For jobs mapped to a dedicated manager the
        /// result is true when the types differ; for all other jobs it is false whatever pm is.
        /// </summary>
        public bool IsCreateNecessary(JobTypes job, IPrintManager pm)
        {
            PrintManagerType pmType = PrintManagerType.PC;
            try
            {
                // Only attributes declared on pm's own type are read. Any failure, such as a null
                // pm, no attribute or a key naming no enum member, is swallowed and leaves pmType
                // as PC.
                string RegistryKeyFilter = ((TypeCatalogEntryAttribute)(((IrwTypeCatalogEntryAttribute[])pm.GetType().GetCustomAttributes(typeof(IrwTypeCatalogEntryAttribute), false)))[0]).RegistrationKey;
                // Case-insensitive parse of what remains after removing the exact prefix, e.g. the
                // key ending in "PrintManagerType.Fax" leaves "Fax".
                pmType = (PrintManagerType)Enum.Parse(typeof(PrintManagerType), RegistryKeyFilter.Replace("Torderel.Irw.SystemComponents.Reports.Interface.PrintManagerType.", ""), true);
            }
            catch
            { }
            // Example: job Fax with a Fax manager gives false; with a PC manager, or one whose
            // type could not be read, it gives true.
            if (job == JobTypes.PassTo_DocOrg)
                return pmType != PrintManagerType.DocOrg;
            else
                if (job == JobTypes.PassTo_Belegverwaltung)
                    return pmType != PrintManagerType.Belegverwaltung;
                else
                    if (job == JobTypes.PassTo_PDFOnline)
                    {
                        return pmType != PrintManagerType.PDFOnline;
                    }
                    else
                        if (job == JobTypes.PassTo_EMail)
                            return pmType != PrintManagerType.Email;
                        else
                            if (job == JobTypes.Export_Ausgabekorb)
                                return pmType != PrintManagerType.Ausgabekorb;
                            else
                                if ((job == JobTypes.RZ) || (job == JobTypes.RZ_Daten))
                                    return pmType != PrintManagerType.RZ;
                                else
                                    if (job == JobTypes.Fax)
                                        return pmType != PrintManagerType.Fax;

            // Reached by the job types not listed above, which Create(JobTypes, ...) maps to PC.
            return false;
        }


        /// <summary>
        /// erzeugt einen neuen Printmanager mit den Werten aus dem IXPathNavigable, mit serialize die den Werten in ein neues xml.
        /// </summary>
        /// <param name="navigable"></param>
        /// <returns></returns>
        public IPrintManager Create(IXPathNavigable navigable)
        {
            // Expects the navigator on a PrintManager element as written by Serialize; a nested
            // PrintManager child describes the base and is built first by a recursive call, so a
            // chain is rebuilt from the innermost manager outward.
            XPathNavigator nav = navigable.CreateNavigator();
            Guard.ArgumentMatchesCondition(nav.Name == "PrintManager", "no PrintManager node");
            XPathNavigator managerNav = nav.SelectSingleNode("PrintManager");
            IPrintManager pmbase = null;
            if (managerNav != null)
                pmbase = Create(managerNav);
            PrintManagerType typ;
            // Enum.TryParse is case-sensitive here, matching the ToString output that Serialize
            // writes.
            Guard.ArgumentMatchesCondition(Enum.TryParse(nav.GetAttribute("Type", string.Empty), out typ), "wrong PrintManagerType");
            // Passing no job definition means Create does no chaining; the base from the XML is
            // attached right after.
            IPrintManager retval = Create(typ, null);
            Guard.ArgumentNotNull(retval, "PrintManager Create failed");
            retval.ManagerBase = pmbase;
            // ManagerBase is set before StartManager, so the manager starts with its base already
            // in place.
            retval.StartManager();
            System.Xml.Serialization.IXmlSerializable xmlser = retval as System.Xml.Serialization.IXmlSerializable;
            if (xmlser != null)
            {
                // Reading a subtree keeps the serializer from running past this element; the start
                // and end tags are consumed here and only the content goes to ReadXml.
                System.Xml.XmlReader reader = nav.ReadSubtree();
                reader.ReadStartElement("PrintManager");
                xmlser.ReadXml(reader);
                reader.ReadEndElement();
            }
            return retval;
        }

        /// <summary>
        /// serialize this PrintManager in den XmlWriter
        /// </summary>
        /// <param name="manager">this</param>
        /// <param name="writer">Writer</param>
        public static void Serialize(IPrintManager manager, System.Xml.XmlWriter writer)
        {
            // Layout: a PrintManager element with a Type attribute, then the manager's own XML,
            // then its base as a nested PrintManager element, so a manager A with base B with base
            // C becomes three nested elements.
            writer.WriteStartElement("PrintManager");
            // Inherited attributes count here, and exactly one must be found; none or several
            // leave typ empty and fail the Guard below.
            object[] Attributes = manager.GetType().GetCustomAttributes(typeof(IrwTypeCatalogEntryAttribute), true);
            PrintManagerType? typ = null;
            if (Attributes != null && Attributes.Length == 1)
            {
                string regKey = ((IrwTypeCatalogEntryAttribute)Attributes[0]).RegistrationKey;
                // Example: a key ending in "PrintManagerType.Email" loses the enum's full name,
                // and Trim then drops the leading dot, leaving "Email".
                regKey = regKey.Replace(typeof(PrintManagerType).FullName, "");
                regKey = regKey.Trim(new char[] { '.', ' ' });
                PrintManagerType helptyp;

                if (Enum.TryParse(regKey, out helptyp))
                    typ = helptyp;
            }
            Guard.ArgumentMatchesCondition(typ.HasValue, "no valid Printmanager");
            writer.WriteAttributeString("Type", typ.Value.ToString());
            System.Xml.Serialization.IXmlSerializable xmlser = manager as System.Xml.Serialization.IXmlSerializable;
            if (xmlser != null)
            {
                xmlser.WriteXml(writer);
            }
            // The recursion ends at the first manager without a base.
            if (manager.ManagerBase != null)
                Serialize(manager.ManagerBase, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Deletes files in the current user's temp directory that match "~cxd{*.tmp". The first
        /// file that cannot be deleted ends the loop and leaves the rest; the error is only traced.
        /// </summary>
        static void DeleteTempPathCrystalFiles(object stateInfo)
        {
            string sPath = Path.GetTempPath();
            try
            {
                string[] ret = Directory.GetFiles(sPath, "~cxd{*.tmp");
                foreach (string item in ret)
                {
                    File.Delete(item);
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
            }
        }

        /// <summary>
        /// Answers from the cached m_Tools only and never starts detection itself, so detection has
        /// to happen first through DetermineInstalledTools or Create.
        /// </summary>
        public bool IsToolInstalled(JobTypes jobTyp)
        {
            if (m_Tools == Tools.nix)
                return true; //das tool hat das ermitteln vergessen
            if (m_Tools == Tools.Error)
                return false; //zumindest irgendetwas stimmt mit dem Tool nicht!
            // Jobs that only need the core component return true whatever flags are set.
            switch (jobTyp)
            {
                case JobTypes.Print:
                    return (m_Tools & Tools.Printer) == Tools.Printer;
                case JobTypes.Preview:
                case JobTypes.Export_RTF:
                case JobTypes.Export_DOC:
                case JobTypes.Export_XLS: //auch hier kommt es nur darauf an, ob die Kernkomponente vorhanden ist
                case JobTypes.Export_TXT: //auch hier kommt es nur darauf an, ob die Kernkomponente vorhanden ist
                case JobTypes.Export_XML: //auch hier kommt es nur darauf an, ob die Kernkomponente vorhanden ist
                case JobTypes.Browse:
                case JobTypes.RZ: //auch hier kommt es nur darauf an, ob die Kernkomponente vorhanden ist
                case JobTypes.RZ_Daten://auch hier kommt es nur darauf an, ob die Kernkomponente vorhanden ist
                    return true;
                case JobTypes.PassTo_EMail:
                    return (m_Tools & Tools.EMail) == Tools.EMail;
                case JobTypes.PassTo_Belegverwaltung:
                    return (m_Tools & Tools.Belegverwaltung) == Tools.Belegverwaltung;
                case JobTypes.PassTo_PDFOnline:
                case JobTypes.Export_PDF:
                    return (m_Tools & Tools.PDF) == Tools.PDF;
                case JobTypes.PassTo_Calc:
                    return (m_Tools & Tools.Writer) == Tools.Writer;
                case JobTypes.PassTo_DocOrg:
                    return (m_Tools & Tools.DocOrg) == Tools.DocOrg;
                case JobTypes.PassTo_Excel:
                    return (m_Tools & Tools.Word) == Tools.Word;
                case JobTypes.PassTo_Word:
                    return (m_Tools & Tools.Word) == Tools.Word;
                case JobTypes.PassTo_Writer:
                    return (m_Tools & Tools.Writer) == Tools.Writer;
                case JobTypes.Export_Ausgabekorb:
                    return (m_Tools & Tools.Ausgabekorb) == Tools.Ausgabekorb;
            }
            // A job type not handled above is reported through Guard.
            Guard.ArgumentMatchesCondition(false, "jobTyp not in IsToolInstalled");
            return false;
        }


        /// <summary>
        /// Public trigger for detection; does nothing while either injected service is missing or
        /// once tools are already known.
        /// </summary>
        public void DetermineInstalledTools()
        {
            doGetTools();
        }

        /// <summary>
        /// Probes each tool in its own try block, so one missing or failing component does not hide
        /// the others; failures are only traced and results are OR-ed into the static m_Tools.
        /// </summary>
        private void GetTools()
        {
            // The detection body sets the Printer flag before anything that can fail, so after any
            // run this check returns early for the rest of the process.
            if (m_Tools > 0)
            {
                return;
            }
            using (TimerHelper th = new TimerHelper("GetDSTools"))
            {
                try
                {
                    //immer Drucker
                    m_Tools |= Tools.Printer;
                    //DruckService Services
                    TORDEREL.DruckService.Interop.DVBSPrintSrv.OlePrintService olePrint = new TORDEREL.DruckService.Interop.DVBSPrintSrv.OlePrintServiceClass();
                    // Each of the four queried categories returns tool infos that AddTools maps to
                    // flags; if a call returns something that is not an Array, the foreach throws
                    // and the later categories in this block are skipped.
                    Array arr = olePrint.GetInstalledToolObjects(1) as Array;
                    foreach (TORDEREL.DruckService.Interop.DVBSPrintSrv.PSOleStructToolInfo info in arr)
                        m_Tools |= AddTools(info);
                    arr = olePrint.GetInstalledToolObjects(3) as Array;
                    foreach (TORDEREL.DruckService.Interop.DVBSPrintSrv.PSOleStructToolInfo info in arr)
                        m_Tools |= AddTools(info);
                    arr = olePrint.GetInstalledToolObjects(4) as Array;
                    foreach (TORDEREL.DruckService.Interop.DVBSPrintSrv.PSOleStructToolInfo info in arr)
                        m_Tools |= AddTools(info);
                    arr = olePrint.GetInstalledToolObjects(5) as Array;
                    foreach (TORDEREL.DruckService.Interop.DVBSPrintSrv.PSOleStructToolInfo info in arr)
                        m_Tools |= AddTools(info);
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                }

                //DocOrg
                try
                {
                    TORDEREL.DMS.Interop.DVBSTDDDMA001.IDvDMS dvDMS = new TORDEREL.DMS.Interop.DVBSTDDDMA001.DvDMSClass();
                    // DocOrg counts only when SupportThisVersionOfDDMA reports 1.
                    if ((dvDMS != null) && dvDMS.SupportThisVersionOfDDMA() == 1)
                        m_Tools |= Tools.DocOrg;
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                }


                try
                {
                    TORDEREL.PDFIntegration.Interop.PDFDirectorBase.PDFToolInfoClass ToolInfo = new TORDEREL.PDFIntegration.Interop.PDFDirectorBase.PDFToolInfoClass();
                    // Any positive count from GetTools sets the PDF flag.
                    if ((ToolInfo != null) && (ToolInfo.GetTools() > 0))
                        m_Tools |= Tools.PDF;
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                }

                //***** Mail ******
                try
                {
                    string pathTmp;
                    // EMail counts when the environment service returns a non-empty program path
                    // for this key and that directory exists.
                    pathTmp = m_EnvironmentService.GetProgPath("B0002010");
                    if (!string.IsNullOrEmpty(pathTmp))
                    {
                        if (!string.IsNullOrEmpty(pathTmp) && Directory.Exists(pathTmp))
                        {
                            m_Tools |= Tools.EMail;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                }

                //Belegverwaltung
                try
                {
                    string pathTmp;
                    pathTmp = m_EnvironmentService.GetProgPath("K0000183");
                    if (!string.IsNullOrEmpty(pathTmp))
                    {
                        // Belegverwaltung needs the FileTransfer executable inside the program
                        // directory, not just the path.
                        pathTmp = Path.Combine(pathTmp, "TORDEREL.BEDI.FileTransfer.exe");
                        if (File.Exists(pathTmp))
                        {
                            m_Tools |= Tools.Belegverwaltung;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                }

                //Ausgabekorb
                try
                {
                    // Ausgabekorb depends only on the environment service's component check.
                    if (m_EnvironmentService.IsComponentInstalled("B0001593"))
                    {
                        m_Tools |= Tools.Ausgabekorb;
                    }
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                }
            }
        }
        /// <summary>
        /// Maps one tool ID reported by the print service to a flag: IDs 1 to 8 and 31 give Word,
        /// 21 gives Writer, 41 to 45 give Crystal.
        /// </summary>
        static Tools AddTools(TORDEREL.DruckService.Interop.DVBSPrintSrv.PSOleStructToolInfo toolInfo)
        {
            switch (toolInfo.ToolID)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 31:
                    return Tools.Word;

                case 21:
                    return Tools.Writer;

                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                    return Tools.Crystal;
                // Unknown IDs are traced with the tool's name and yield nix, which leaves m_Tools
                // unchanged when OR-ed in.
                default:
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, toolInfo.strTool + " not supported");
                    break;
            }

            return Tools.nix;
        }
    }
}
