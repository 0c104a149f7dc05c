/*
 * Runs a report job described by an XML job node held in the JobDefinition. The job either goes to
 * a separately started program process, or it is prepared and computed and then sent through a
 * print manager to an output engine. Prepare, RunPrintJob, RunReportsAufbereitung and
 * RunReportsOutput call one another across a tree of PrintWorkItem instances: containers create
 * one child per report or package, and each leaf computes its data through configured components
 * before its output runs. The instances share State entries, and each has an m_StopProccessing
 * flag that makes every later stage return early after an error or cancel. Messages gathered per
 * report are rolled up by GetCollection and shown as one summary by ShowSammelMeldung. The action
 * handlers at the end enable, hide or run menu commands, starting each new job through a fresh
 * PrintNowWorkItem behind re-entry guards.
 */
namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.XPath;
    using Torderel.Framework;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.Interop.WinApi.WindowsMgt;
    using Torderel.Framework.Messages;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.SettingsModel;
    using Torderel.Framework.StateModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.Kernel.Misc;
    using Torderel.Irw.Kernel.Streaming;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.Reports.Interface;
    using Torderel.Irw.SystemComponents.Reports.Kernel;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <exclude/>
    [WorkItem("Torderel.Irw.SystemComponents.Reports.PrintWorkItem")]
    [ActionContext("WorkItem")]
    public class PrintWorkItem : WorkItemBase,
        IPrintWorkItem,
        IPrintActionTarget,
        ISupportBestandRefresh,
        ISupportContextRefresh
    {
        #region Members

        /// <summary>
        /// Set only while OnRunStarted runs its guarded block, and reset to null in its finally.
        /// UpdateStatus walks up the chain of PrintWorkItem parents to the first non-null instance,
        /// so nested children report progress through the dialog of the ancestor that created it.
        /// </summary>
        private ComplexWaiting m_ComplexWaiting;
        private IWorkItemManager m_WorkItemManager;
        private IHelpExplorerWorkItem m_HelpExplorer;
        private IDefaultVariablenService m_VariablenService;
        /// <summary>
        /// Filled lazily by the UseCaseLockingManager getter from the service container. The action
        /// handlers treat a null value as "no lock checks" or, in StartDoJob, as a reason to do
        /// nothing.
        /// </summary>
        private IUseCaseLockingManager m_UseCaseLockingManager;
        private IPrintManagerFactory m_PrintManagerFactory;
        private IMessageManager m_MessageManager;
        /// <summary>
        /// Smart part of the current output engine, or of the error view built in RunPrintJob.
        /// DestroyViews closes, removes and disposes it and sets it back to null together with
        /// m_PrintEngine.
        /// </summary>
        private ISmartPart m_PrintSmartPart;
        /// <summary>
        /// Whatever CreateComponent built from the Engine/Component node: a smart part, a work item
        /// or a service. GetPrintObject falls back to the first smart part of this object when it
        /// is a work item, and DestroyViews terminates it when it is a work item.
        /// </summary>
        private object m_PrintEngine;
        /// <summary>
        /// Resolved from DefaultWorkspaceKey in Prepare and kept from then on. Every call that
        /// shows the deck container or the output smart part goes through it.
        /// </summary>
        private IWorkspace m_Workspace;
        /// <summary>
        /// Private instance made by the JobDefinition setter and filled by Copy. It is set to null
        /// in OnTerminated, after which the members that read it fail.
        /// </summary>
        private JobDefinition m_JobDefinition;
        private bool m_ShowAllMessagesModal;
        /// <summary>
        /// Raised by an error message, a cancel from a component, a failed StartReport or
        /// EndReport, or a print-service exception. Each stage checks it first and returns, so once
        /// it is true nothing more is computed or output for this instance until Prepare resets it.
        /// </summary>
        private bool m_StopProccessing;
        /// <summary>
        /// Set by ReportRepeat once a repeat delegate has produced at least one child.
        /// RunReportsAufbereitung then returns without processing its own node, and
        /// RunReportsOutput outputs those children instead of itself.
        /// </summary>
        private bool m_ReportcontainsSubReports;
        /// <summary>
        /// Calculation work items created with destroyexisting true whose State holds no streamed
        /// list. TerminateCalcs terminates and removes them after output, on a stop or on a Break.
        /// </summary>
        private List<Torderel.Framework.WorkItemModel.WorkItem> m_CalcWIToDestroy = new List<Torderel.Framework.WorkItemModel.WorkItem>();
        /// <summary>
        /// Calculation work items whose State contained an IStreamedList. TerminateCalcs leaves
        /// them alone; only OnTerminated ends them.
        /// </summary>
        private List<Torderel.Framework.WorkItemModel.WorkItem> m_CalcWIToDestroyonTerminate = new List<Torderel.Framework.WorkItemModel.WorkItem>();
        private Thread m_DataThread;
        /// <summary>
        /// True once AddDoc has registered this node with the print manager. Later computations of
        /// the same instance call RefreshDoc instead, and OnTerminated calls RemoveDoc only while
        /// it is true.
        /// </summary>
        private bool m_PrintDocAdded;
        /// <summary>
        /// Most recent child built by ExecuteNew. RunReportsAufbereitung repeats a Report node
        /// while this child reports Wiederhole, and in add mode RunPrintJob outputs only this
        /// child. RunPrintJob clears it at the end.
        /// </summary>
        private PrintWorkItem m_LastNewWPrintWorkItem;
        /// <summary>
        /// Container view that hosts the output smart part and the tool windows. When it exists,
        /// output smart parts are shown inside it, and the container itself is shown once in
        /// m_Workspace.
        /// </summary>
        private IDeckWorkspaceView m_Deckworkspace;
        /// <summary>
        /// Own tool window host, created in LoadToolWindow only when GetIRWToolWindowHost finds no
        /// surrounding explorer host. LoadRotationModeWorkItem depends on it.
        /// </summary>
        private IToolWindowHost m_ToolWindowHost;
        private IToolWindow m_ToolEigenschaftenWindow;
        private IToolWindow m_OutputPropertyToolWindow;
        private WorkItemBase m_PropertyWorkItem;
        private WorkItemBase m_OutputPropertyWorkItem;
        private IDataQualityExplorerWorkItem m_DataQualityExplorerWorkitem;
        /// <summary>
        /// Re-entry guard for OnActionStatusPrint, which forwards the same status query to other
        /// PrintWorkItem instances. It is reset in a finally block.
        /// </summary>
        private bool PrevendDoubleExec = false;
        /// <summary>
        /// Static, so it is shared by all instances. While one StartDoJob call is inside its try
        /// block, any other StartDoJob call on any instance returns at once.
        /// </summary>
        internal static bool PreventDoJobDoubleExec = false;
        private IRotationModeWorkItem m_RotationModeWorkItem;
        #endregion

        const string strtoolProps = "<?xml version=\"1.0\" encoding=\"utf-8\"?><root><Descriptions><Description Name=\"Layout_Druck\" Categorie=\"/Einstellungen/Layout und Drucker\" Text=\"Layout und Drucker\" DisplayName=\"\" Size=\"150,00\" AutoSize=\"true\" SingleSelect=\"true\" ControlType=\"Button\" Event=\"Click:topic://Torderel.Irw.SystemComponents.Reports.ShowLayoutUndDrucker\" /></Descriptions></root>";

        #region Properties

        [ServiceDependency(Type = typeof(IWorkItemManager))]
        public IWorkItemManager WorkItemManager
        {
            get { return this.m_WorkItemManager; }
            set
            {
                // A null injection is only traced, not rejected. The calls to GetWorkItem through
                // m_WorkItemManager would then throw NullReferenceException.
                if (value == null)
                {
                    Helper.TraceInfo(ReportsOPCodes.Workflow, "PrintTestWorkItem.WorkItemManager.Set: Null injected.");
                }

                this.m_WorkItemManager = value;
            }
        }

        [ServiceDependency(Type = typeof(IDefaultVariablenService))]
        public IDefaultVariablenService DefaultVariablenService
        {
            get { return this.m_VariablenService; }
            set { this.m_VariablenService = value; }
        }

        public IUseCaseLockingManager UseCaseLockingManager
        {
            get
            {
                // Resolved on first use rather than injected, and cached until OnTerminated sets
                // the field back to null.
                if (this.m_UseCaseLockingManager == null)
                {
                    this.m_UseCaseLockingManager = this.Services.Get<IUseCaseLockingManager>();
                }

                return this.m_UseCaseLockingManager;
            }
        }

        [ServiceDependency(Type = typeof(IPrintManagerFactory))]
        public IPrintManagerFactory PrintManagerFactory
        {
            get
            {
                return this.m_PrintManagerFactory;
            }

            set
            {
                if (value == null)
                {
                    Helper.TraceInfo(ReportsOPCodes.Common, "PrintManagerFactory.Set: Null injected.");
                }

                this.m_PrintManagerFactory = value;
            }
        }

        public IMessageManager MessageManager
        {
            get
            {
                if (this.m_MessageManager == null)
                {
                    // Prefers the manager that CreateMessageManager returns and falls back to the
                    // service container. The result is cached, so the choice is made once per
                    // instance.
                    this.m_MessageManager = this.CreateMessageManager();

                    if (this.m_MessageManager == null)
                    {
                        this.m_MessageManager = this.Services.Get<IMessageManager>();
                    }
                }

                return this.m_MessageManager;
            }
        }

        [State("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
        public IJobDefinition JobDefinition
        {
            get { return this.m_JobDefinition; }
            set
            {
                // A null assignment is ignored and keeps the previous definition. A non-null value
                // is not stored as given: a new JobDefinition is created and filled through Copy,
                // so this property never returns the caller's instance.
                if (value != null)
                {
                    this.m_JobDefinition = new JobDefinition();
                    this.m_JobDefinition.Copy(value);
                }
            }
        }

        public IReportServer ReportServer
        {
            get { return JobDefinition.Server; }
        }

        private IXPathNavigable Node
        {
            get { return JobDefinition.Node; }
        }

        public bool ShowAllMessagesModal
        {
            get { return this.m_ShowAllMessagesModal; }
            set { this.m_ShowAllMessagesModal = value; }
        }

        public bool StopProccessing
        {
            get { return this.m_StopProccessing; }
            set { this.m_StopProccessing = value; }
        }

        #endregion

        #region Events

        [EventPublication("topic://Torderel.Irw.Kernel.ChangeShellStatusBarUseCaseInfoText", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> ChangeShellStatusBarUseCaseInfoText;

        [EventPublication("topic://Torderel.Irw.SystemComponents.Reports.PrintStatusChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> ChangeReportStatusText;

        #endregion

        public PrintWorkItem()
            : base()
        {
        }

        #region Abläufe

        protected override void OnRunStarted()
        {
            // Passes whether the job is exactly a preview to the form-disabling scope, which spans
            // the whole run and is disposed even when an exception leaves the block.
            using (DisableAllActiveForms disableAllActiveForms = new DisableAllActiveForms(m_JobDefinition.Job == JobTypes.Preview))
            {
                base.OnRunStarted();

                // ExecuteZusatz is a flag bit. When the server configuration value
                // IgnoreExecute_Job is true, the bit is cleared, so the local path below runs
                // instead. For example, Job = Print | ExecuteZusatz with the value true becomes
                // Print.
                if (((m_JobDefinition.Job & JobTypes.ExecuteZusatz) == JobTypes.ExecuteZusatz) && ReportServer.GetConfigValue<bool>("IgnoreExecute_Job"))
                {
                    m_JobDefinition.Job = m_JobDefinition.Job & ~(JobTypes.ExecuteZusatz);
                }

                // External path: all settings are written first, then a job file is created from
                // context, definition and the optional PrintJobFilename variable, and a program
                // instance is started from the base program path with that file.
                if ((m_JobDefinition.Job & JobTypes.ExecuteZusatz) == JobTypes.ExecuteZusatz)
                {
                    try
                    {
                        // Einstellungen sichern
                        ISettingsManager tmp = this.Services.Get<ISettingsManager>();
                        Guard.ArgumentNotNull(tmp, "ISettingsManager");
                        tmp.WriteAllSettings();

                        // Jobfile für den Start der u.U. andere Produktversion erstellen
                        string filename = PrintJobWorkItem.CreateReportJobFile(this.Context, this.m_JobDefinition, (string)(this.m_JobDefinition.Variablen["PrintJobFilename"] ?? ""));
                        // An empty or whitespace file name throws. The catch below only shows an
                        // error dialog, so OnRunStarted still returns normally and no process is
                        // stored.
                        if (string.IsNullOrWhiteSpace(filename)) { throw new Exception("CreateReportJobFile failed"); }

                        // den gewünschten Prozess starten
                        ISpecificEnvironmentService spservices = this.Services.Get<ISpecificEnvironmentService>();
                        string irwpath = spservices.GetProgPathBasis();
                        Process p = PrintJobWorkItem.StartReportJob(irwpath, filename, true);

                        // als State mitteilen, was gestartet wurde
                        base.State["Torderel.Irw.SystemComponents.Reports.RunIrwProcess"] = p;
                    }
                    catch (Exception ex)
                    {
                        ExceptionInfoDialog.Show(Helper.GetActiveTopWindow(m_Workspace), "Fehler bei der CreateReportJobFile", null, ex);
                    }
                }
                else
                {
                    try
                    {
                        // Listeners receive "Start" before preparation. The finally block always
                        // sends "Ende", even when Prepare or RunPrintJob throws.
                        if (this.ChangeReportStatusText != null)
                        {
                            this.ChangeReportStatusText(this, new DataEventArgs<string>("Start"));
                        }

                        if (this.ChangeShellStatusBarUseCaseInfoText != null)
                        {
                            this.ChangeShellStatusBarUseCaseInfoText(this, new DataEventArgs<string>(""));
                        }

                        // When a global wait dialog already exists, or the job is a Preparing
                        // sub-job, no new dialog is created and progress goes to any ancestor's
                        // m_ComplexWaiting. Otherwise a ComplexWaiting wraps preparation and
                        // output; UpdateStatus later moves it through positions 1 (Berechnung), 2
                        // (Ausgabe) and 3 (Abschließen), and the final call clears the text.
                        if ((ComplexWaiting.g_IWaitDialog != null)
                            || ((m_JobDefinition.JobSub & JobSubTypes.Preparing) == JobSubTypes.Preparing))
                        {
                            this.Prepare();
                            this.RunPrintJob(null, false);
                        }
                        else
                        {
                            // An IWaitDialog that a caller put into State under WaitUserControl is
                            // handed to the new ComplexWaiting; a missing entry gives null.
                            IWaitDialog wD = this.State["WaitUserControl"] as IWaitDialog;

                            using (this.m_ComplexWaiting = new ComplexWaiting(this, ComplexWaiting.WaitType.CalcTime, 3, wD))
                            {
                                this.Prepare();
                                this.RunPrintJob(null, false);
                                this.UpdateStatus(string.Empty, 0);
                            }
                        }

                        // Turns a stop raised during preparation, computation or output into a
                        // Cancel result for whoever runs this work item.
                        if (this.m_StopProccessing)
                        {
                            this.WorkItemResult = WorkItemResult.Cancel;
                        }
                    }
                    finally
                    {
                        // Cleared so that later UpdateStatus calls from this instance or its
                        // children no longer reach the disposed dialog.
                        this.m_ComplexWaiting = null;

                        if (this.ChangeReportStatusText != null)
                        {
                            this.ChangeReportStatusText(this, new DataEventArgs<string>("Ende"));
                        }
                    }
                }
            }
        }

        public void RunAdditional(XPathNavigator reportsnavi)
        {
            // Add mode: the given node is turned into one new child, and only that child's output
            // runs. Computation of the node happens in RunReportsAufbereitung.
            this.RunPrintJob(reportsnavi, true);
        }

        private void Prepare()
        {
            // A work item started without its own context receives a clone of the main context.
            if (this.Context == null)
            {
                this.Context = (Context)this.Services.Get<IMainContextManager>().MainContext.Clone();
            }

            // Resets the stop flag, result and sub-report marker, so the same instance can be
            // prepared again, as ReportRepeat and ExecuteNew do for each new child.
            this.m_StopProccessing = false;
            this.WorkItemResult = WorkItemResult.Continue;

            this.m_ReportcontainsSubReports = false;

            Guard.ArgumentNotNull(m_JobDefinition, "No Job Definition specified");

            // Second fallback to the service container, because the MessageManager property can
            // still return null.
            if (this.m_JobDefinition.MessageManager == null)
            {
                this.m_JobDefinition.MessageManager = this.MessageManager;

                if (this.m_JobDefinition.MessageManager == null)
                {
                    this.m_JobDefinition.MessageManager = this.Services.Get<IMessageManager>();
                }
            }

            if (this.m_JobDefinition.MessageManager != null)
            {
                // Creates an empty collection so that later stages can add messages without null
                // checks, but only when a manager exists.
                if (this.m_JobDefinition.MessageCollection == null)
                {
                    this.m_JobDefinition.MessageCollection = this.m_JobDefinition.MessageManager.CreateMessageCollection();
                }
            }

            // Publishes the own definition in State. ExecuteNew and CreateComponentFromNode copy
            // every State key into the work items they create.
            base.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = this.m_JobDefinition;

            // A definition without a node has nothing to compute, so preparation ends before the
            // workspace is needed.
            if (this.JobDefinition.Node == null)
            {
                return;
            }

            if (this.DefaultWorkspaceKey.Length == 0)
            {
                throw new DefaultWorkspaceKeyEmptyException("RunPrintWorkItem");
            }

            // The workspace is looked up only once. A key that resolves to nothing throws, so no
            // view can be shown into a missing workspace.
            if (this.m_Workspace == null)
            {
                this.m_Workspace = this.Workspaces.Get(this.DefaultWorkspaceKey);

                if (this.m_Workspace == null)
                {
                    throw new DefaultWorkspaceKeyNotExistsException();
                }
            }

            // Fills the job variables from the default-variable service for this context before
            // the navigator below is bound to them.
            this.DefaultVariablenService.Get(this.Context, this.JobDefinition.Variablen, this);

            // Attaches the variable set to the XML document behind the node, so XPath evaluations
            // made on the node can read the job variables.
            XPathNavigatorEx reportsnavi = (XPathNavigatorEx)this.JobDefinition.Node.CreateNavigator();
            reportsnavi.DocEx.Variablen = this.JobDefinition.Variablen;
            this.RemoveMyActions();
            // RemoveMyActions never changes the stop flag, so this block always runs here. It
            // checks for errors that were already recorded before any computation starts.
            if (!this.m_StopProccessing)
            {
                // Per-report message collections live in the top-level work item's State, keyed by
                // the node's RuntimeGUID attribute. An error message in that report's collection,
                // or in the job's own collection, stops processing. Nodes without a RuntimeGUID
                // are not checked.
                Hashtable MessageCollectionForOneReport = GetTopLevelWorkItem(this).State["Torderel.Irw.SystemComponents.Reports.MessageCollectionForOneReport"] as Hashtable;

                if (MessageCollectionForOneReport != null)
                {
                    string id = this.JobDefinition.Node.CreateNavigator().GetAttribute("RuntimeGUID", "");

                    if (!string.IsNullOrEmpty(id))
                    {
                        IMessageCollection thisCollection = MessageCollectionForOneReport[id] as IMessageCollection;

                        if (thisCollection != null)
                        {
                            m_StopProccessing |= thisCollection.ContainsSeverity("Error", true);
                        }

                        if (!m_StopProccessing && (this.JobDefinition.MessageCollection != null))
                        {
                            m_StopProccessing |= m_JobDefinition.MessageCollection.ContainsSeverity("Error", true);
                        }
                    }
                }
            }

            // For print jobs a copy count of 0 is normalised to 1. If the first
            // Report/Settings/Anzahl_Paket text parses as an integer and no TextZeile has
            // non-empty text, it becomes the copy count. For example, "3" with no text lines gives
            // 3 copies; with text lines the count stays as it was.
            if (m_JobDefinition.Job == JobTypes.Print)
            {
                int AnzahlPaket = 1;
                if (m_JobDefinition.Node != null)
                {
                    if (m_JobDefinition.PrintManager.Settings.AnzahlDruck == 0)
                    {
                        m_JobDefinition.PrintManager.Settings.AnzahlDruck = 1;
                    }

                    XPathNavigator tmpnavi2 = this.m_JobDefinition.Node.CreateNavigator();
                    XPathNavigator thisnode = tmpnavi2.SelectSingleNode("Report/Settings/Anzahl_Paket/text()");
                    if (thisnode != null
                        && (!string.IsNullOrWhiteSpace(thisnode.Value))
                        && (int.TryParse(thisnode.Value, out AnzahlPaket)))
                    {
                        XPathNodeIterator textnodes = tmpnavi2.Select("Report/Settings/TextZeilen/TextZeile/Text[string-length(text())>0]");
                        if (textnodes.Count == 0)
                        {
                            m_JobDefinition.PrintManager.Settings.AnzahlDruck = AnzahlPaket;
                        }
                    }
                }
            }
        }

        private void RemoveMyActions()
        {
            WorkItem w = GetTopLevelWorkItem(this);
            // Only applies when the top-level work item's type name contains
            // ReportSelectionWorkItem. In all other hierarchies the action bindings stay
            // untouched.
            if (w != null && w.GetType().Name.Contains("ReportSelectionWorkItem"))
            {
                IActionContextLevel contLevel = this.ActionManager.GetActionContextLevel("WorkItem");

                if (contLevel != null)
                {
                    // Removes every action status and action target in the WorkItem context level
                    // that is bound to this instance, except View.PropertiesPanel, and then
                    // rebuilds the action routes.
                    foreach (IActionContext actionContext in contLevel.ActionContexts)
                    {
                        foreach (IActionStatus status in actionContext.ActionStatuses)
                        {
                            if (this.Equals(status.Target))
                            {
                                if (status.ActionKey != "View.PropertiesPanel")
                                {
                                    actionContext.RemoveActionStatus(status);
                                }
                            }
                        }

                        foreach (IActionTarget target in actionContext.ActionTargets)
                        {
                            if (this.Equals(target.BoundTarget))
                            {
                                if (target.ActionKey != "View.PropertiesPanel")
                                {
                                    actionContext.RemoveActionTarget(target);
                                }
                            }
                        }
                    }
                }

                this.OnUpdateActionTargetAndActionStatusRoutes();
            }
        }

        private void RunPrintJob(XPathNavigator reportsnavi, bool addandrunonlylast)
        {
            // Without a print manager neither computation nor output runs, and the result stays as
            // Prepare set it.
            if (m_JobDefinition.PrintManager == null)
            {
                return;
            }

            // Evaluated once, before computation, because it decides both whether the summary is
            // shown before output and whether it is shown after output.
            bool isKOSTPro = this.CheckIsKostPro();
            using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "RunPrintJob"))
            {
                if (m_JobDefinition != null && m_JobDefinition.Node != null)
                {
                    // Computes the whole tree first (children, repetitions, data components).
                    // Output starts only after the summary below.
                    this.RunReportsAufbereitung(reportsnavi, addandrunonlylast);
                }

                // RunReportsAufbereitung increments PackageNumber once per Reports child. It is
                // reset to 0 here, after computation and before output.
                m_JobDefinition.Variablen["PackageNumber"] = 0;
                IPrintManager pm = m_JobDefinition.PrintManager;
                // The summary is shown before output when every message must be modal or the print
                // manager runs in loop mode, except for the kost application. A true result from
                // ShowSammelMeldung sets Cancel, which turns the output below into an abort.
                if (ShowAllMessagesModal || (pm != null && pm.IsLoopModus))
                {
                    if (!isKOSTPro)
                    {
                        if (ShowSammelMeldung(false))
                        {
                            this.WorkItemResult = WorkItemResult.Cancel;
                        }
                    }
                }

                try
                {
                    // On a stop or cancel the print manager aborts the job. Browse and preview
                    // jobs then replace their views with an error smart part inside a deck
                    // container. Calculation items are terminated in every case, and the method
                    // returns without output.
                    if (m_StopProccessing || this.WorkItemResult == WorkItemResult.Cancel)
                    {
                        m_JobDefinition.PrintManager.Abort(this.m_JobDefinition);

                        if (m_JobDefinition.Job == JobTypes.Browse || m_JobDefinition.Job == JobTypes.Preview)
                        {
                            this.DestroyViews(true);

                            if (m_Deckworkspace == null)
                            {
                                // The deck container's control name gets a space and the report's
                                // Name attribute appended. For example, a control named "Deck" for
                                // report "Bilanz" becomes "Deck Bilanz".
                                m_Deckworkspace = this.SmartPartManager.AddNewSmartPart<IDeckWorkspaceView>(System.Guid.NewGuid().ToString(), this);
                                Control ctrl = ((IWindow)this.m_Deckworkspace).PlatformObject as Control;
                                ctrl.Name = ctrl.Name + " " + m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
                            }

                            this.m_PrintSmartPart = this.SmartPartManager.AddNewSmartPart(System.Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.Reports.AuswertungsFehlerSmartPart", this);

                            if (this.m_PrintSmartPart != null)
                            {
                                // Title and description come from the node's Name attribute and
                                // fall back to the job name when that attribute is empty.
                                ISmartPartInfo si = (((IWindow)this.m_PrintSmartPart).PlatformObject as ISmartPartInfoProvider).GetSmartPartInfo(typeof(SmartPartInfo));
                                if (si != null)
                                {
                                    si.Description = m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
                                    if (string.IsNullOrEmpty(si.Description))
                                    {
                                        si.Description = m_JobDefinition.Name;
                                    }

                                    si.Title = si.Description;
                                }

                                ((IWindow)this.m_PrintSmartPart).PlatformObject.GetType().InvokeMember("ShowLabel", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, ((IWindow)this.m_PrintSmartPart).PlatformObject, null);

                                this.LoadToolWindow();

                                this.m_Deckworkspace.Workspace.Show(this.m_PrintSmartPart);
                            }

                            // The deck container is shown in the workspace only once; later runs
                            // reuse the instance already shown.
                            if (!this.m_Workspace.SmartParts.Contains(this.m_Deckworkspace))
                            {
                                this.m_Workspace.Show(this.m_Deckworkspace);
                            }
                            // Data-quality messages are sent to the explorer only if
                            // LoadToolWindow created one for a browse or ValidationLog job.
                            if (m_DataQualityExplorerWorkitem != null)
                            {
                                this.MessageManager.Show(this, m_JobDefinition.MessageCollection, this.GetMessageCategoryKey("DataQuality"));
                            }
                        }

                        this.TerminateCalcs();
                        return;
                    }

                    // In add mode only the child created last is output, so earlier children are
                    // not output again. Otherwise a Break result only ends the calculation items,
                    // and any other result runs full output.
                    if (addandrunonlylast)
                    {
                        if (this.m_LastNewWPrintWorkItem != null)
                        {
                            this.m_LastNewWPrintWorkItem.RunReportsOutput();
                        }
                    }
                    else
                    {
                        if (this.WorkItemResult == WorkItemResult.Break)
                        {
                            this.TerminateCalcs();
                        }
                        else
                        {
                            this.RunReportsOutput();
                        }
                    }

                    // For the kost application the summary is shown after output, with
                    // messageAfter true.
                    if (isKOSTPro)
                    {
                        // im KOST gehts beim Beenden erst richtig los
                        ShowSammelMeldung(isKOSTPro);
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    Helper.TraceError(ReportsOPCodes.Workflow, ex);

                    // Out of memory gets a fixed message from the job's message manager instead of
                    // the generic dialog, and then a Cancel result.
                    IMessageObject messageObjDruck = this.m_JobDefinition.MessageManager.GetMessageObject("Torderel.Irw.Basis.44054", MessageNotFoundBehaviour.NotFoundException);
                    this.MessageManager.Show<MessageResult>(this, messageObjDruck);

                    this.WorkItemResult = WorkItemResult.Cancel;
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.Workflow, ex);
                    // The dialog is skipped for a work item that is already terminated. The
                    // appendix lists application, job name, numeric job type, status and the
                    // current stack; any failure while building it is appended instead.
                    if (this.Status != WorkItemStatus.Terminated)
                    {
                        string appendix = "";
                        try
                        {
                            if (m_JobDefinition != null)
                            {
                                appendix += m_JobDefinition.Application + Environment.NewLine;
                                appendix += m_JobDefinition.Name + Environment.NewLine;
                                appendix += ((int)m_JobDefinition.Job).ToString() + Environment.NewLine;
                            }

                            appendix += this.Status + Environment.NewLine;
                            appendix += "Called by: " + Environment.StackTrace;
                        }
                        catch (Exception ex2)
                        {
                            appendix += ex2;
                        }

                        // Messages that begin with "#PS" come from the print service and go
                        // through ExeptionFromPrintService. That method also sets the stop flag.
                        if (ex.Message.StartsWith("#PS"))
                        {
                            this.ExeptionFromPrintService(ex, appendix);
                        }
                        else
                        {
                            ExceptionInfoDialog.Show(Helper.GetActiveTopWindow(m_Workspace), "Fehler bei der Ausgabe", null, this, appendix, ex);
                        }
                    }

                    this.WorkItemResult = WorkItemResult.Cancel;
                }

                // Cleared so that a later RunAdditional cannot output an old child again.
                this.m_LastNewWPrintWorkItem = null;

                traceScope.Done();
            }
        }

        private void ExeptionFromPrintService(Exception ex, string appendix)
        {
            // Every print-service error stops further processing of this instance, whichever
            // branch handles it.
            this.m_StopProccessing = true;

            // For code PS00036 the message text is split: characters 1 to 7 become the
            // identification and the rest from index 9 becomes the text. For example, "#PS00036
            // Zugriff verweigert" gives "PS00036" and "Zugriff verweigert". Messages shorter than
            // 9 characters keep the whole text as identification.
            if (ex.Message.StartsWith("#PS00036"))
            {
                using (ComplexWaitingHider waitingHider = new ComplexWaitingHider())
                {
                    IMessageObject mo = this.MessageManager.CreateMessageObject("PrintService");
                    mo.Title = "Fehler";

                    if (ex.Message.Length < 9)
                    {
                        mo.Identification = ex.Message;
                        mo.Text = " " + Environment.NewLine + Environment.NewLine;
                    }
                    else
                    {
                        mo.Identification = ex.Message.Substring(1, 7);
                        mo.Text = ex.Message.Substring(9) + Environment.NewLine + Environment.NewLine;
                    }

                    mo.Text += "Es kam eventuell zu Zugriffsproblemen im Netz. Weitere Informationen finden Sie im Info-DB-Dokument" + Environment.NewLine;
                    mo.Text += "{link(LEXinform.Neu, Zugriffsprobleme im Netz (Dok.-Nr. 1080133))}." + Environment.NewLine;
                    mo.Text += Environment.NewLine + "Die Auswertung kann nicht ausgegeben werden.";

                    mo.Category = "System";
                    mo.Severity = MessageSeverity.Error.ToString();
                    mo.SetAnswers(MessageAnswerSet.Abort);

                    // The message is shown modally and then also added to the job's collection, so
                    // it appears again in the summary.
                    this.MessageManager.Show<MessageResult>(this, mo);

                    this.JobDefinition.MessageCollection.Add(mo);
                }
            }
            else
            {
                try
                {
                    // Other print-service codes are wrapped in an IrwException that uses
                    // characters 1 to 7 as its code. The exception is thrown and caught at once so
                    // that it carries a stack trace before it is shown, and an error message
                    // naming the report is added.
                    throw new IrwException(ex.Message.Substring(1, 7), ex.Message, ex);
                }
                catch (Exception ex2)
                {
                    ExceptionInfoDialog.Show(Helper.GetActiveTopWindow(m_Workspace), "Fehler Druckservice", null, this, appendix, ex2);

                    IMessageObject messageerror = this.JobDefinition.MessageManager.CreateMessageObject(string.Empty);
                    messageerror.Text = string.Format("Die Auswertung {0} kann nicht ausgegeben werden.\n\r\n\r Details:{1}", m_JobDefinition.Name, ex.ToString());
                    messageerror.Severity = "Error";
                    this.JobDefinition.MessageCollection.Add(messageerror);
                }
            }
        }

        private bool CheckIsKostPro()
        {
            // True when the application starts with "kost", ignoring case. It is also true when
            // the application starts with "rzonline" and the first Report under a Reports child
            // has Auswertungsinfos/Anwendung equal to "KOST".
            bool result = false;
            if (m_JobDefinition.Application.ToLower().StartsWith("kost"))
            {
                result = true;
            }
            else if (m_JobDefinition.Application.ToLower().StartsWith("rzonline"))
            {
                if (m_JobDefinition.Node != null)
                {
                    XPathNavigator reports = m_JobDefinition.Node.CreateNavigator();
                    if (reports != null)
                    {
                        XPathNavigator app = reports.SelectSingleNode("./Reports/Report[1]/Auswertungsinfos/Anwendung");
                        if (app != null)
                        {
                            if (app.Value == "KOST")
                            {
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        private void RunReportsAufbereitung(XPathNavigator reportsnavi, bool add)
        {
            // Children created by ExecuteNew or ReportRepeat are never Run, so the base start
            // logic is done here once.
            if (!this.IsRunStarted)
            {
                base.OnRunStarted();
            }

            (this.JobDefinition.Variablen as BaseVariablen).Node = this.Node;

            // A null navigator means the own node.
            if (reportsnavi == null)
            {
                reportsnavi = m_JobDefinition.Node.CreateNavigator();
            }

            // ReportRepeat may create repeated children from a delegate. When it did, this
            // instance only hosts them and does no processing of its own.
            this.ReportRepeat(reportsnavi);
            if (m_ReportcontainsSubReports)
            {
                return;
            }

            // Containers (any node not named Report) and add mode create children. In add mode a
            // single Report becomes one child. In a container each Report child is re-created
            // while the latest child returns Wiederhole, and each Reports child first increments
            // PackageNumber, giving 1, 2, … for the packages in order.
            if ((reportsnavi.Name != "Report") || add)
            {
                if (reportsnavi.Name == "Report")
                {
                    this.ExecuteNew(reportsnavi);
                }
                else
                {
                    XPathNodeIterator iter = reportsnavi.SelectChildren(XPathNodeType.Element);
                    while (iter.MoveNext())
                    {
                        if (iter.Current.Name == "Report")
                        {
                            // Re-runs ExecuteNew on the same node as long as the latest child
                            // reports Wiederhole. Each pass creates another child, and OutputLoop
                            // later brackets those children in one print manager loop.
                            do
                            {
                                this.ExecuteNew(iter.Current);

                                if (this.m_LastNewWPrintWorkItem == null)
                                {
                                    // Report wurde aus irgend einem Grund ausgelassen
                                    break;
                                }
                            }
                            while (this.m_LastNewWPrintWorkItem.WorkItemResult == WorkItemResult.Wiederhole);
                        }
                        else if (iter.Current.Name == "Reports")
                        {
                            m_JobDefinition.Variablen["PackageNumber"] = (int)(m_JobDefinition.Variablen["PackageNumber"] ?? 0) + 1;
                            this.ExecuteNew(iter.Current);
                        }
                    }
                }

                return;
            }

            // A leaf report is skipped when processing is already stopped or when its Skip
            // attribute is true.
            bool skipped = m_StopProccessing;
            if (!skipped)
            {
                XPathNavigator attrNav = reportsnavi.Clone();
                if (attrNav.MoveToAttribute("Skip", ""))
                {
                    skipped = attrNav.ValueAsBoolean;
                }
            }

            if (!skipped)
            {
                // The first computation registers the document with AddDoc. A repeated computation
                // of the same instance calls RefreshDoc, and RemoveDoc happens only in
                // OnTerminated.
                if (this.m_PrintDocAdded)
                {
                    this.TriggerDestroyEvent = false;
                    this.m_JobDefinition.PrintManager.RefreshDoc(reportsnavi);

                    this.TriggerDestroyEvent = true;
                }
                else
                {
                    this.m_PrintDocAdded = true;
                    this.m_JobDefinition.PrintManager.AddDoc(reportsnavi);
                }

                this.RunData();

                // Writes the stop flag as True/False and the numeric result as the Error and
                // WorkItemResult attributes onto the report node, where later readers of the XML
                // can see each report's outcome.
                reportsnavi.CreateAttribute(string.Empty, "Error", string.Empty, this.m_StopProccessing.ToString());
                reportsnavi.CreateAttribute(string.Empty, "WorkItemResult", string.Empty, ((int)this.WorkItemResult).ToString());
            }
        }

        private void ExecuteNew(XPathNavigator reportsnavi)
        {
            XPathNavigator attrNav = reportsnavi.Clone();
            // A skipped node creates no child and leaves m_LastNewWPrintWorkItem as it was.
            bool skipped = ((XPathNavigatorEx)attrNav).GetAttribute<bool>("Skip");
            if (!skipped)
            {
                string helperguid = attrNav.GetAttribute("PrintHelperGUID", "");
                // Nodes that carry a PrintHelperGUID are only prepared here, because their output
                // runs through a helper work item in RunReportsOutput. All other nodes are also
                // computed right away.
                if (!string.IsNullOrEmpty(helperguid))
                {
                    WorkItemBase WI = (WorkItemBase)this.m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintWorkItem");
                    if (WI != null)
                    {
                        // The child gets the same workspace key, a cloned context and every State
                        // entry of this instance. Its node is then replaced by a clone of the
                        // navigator before Prepare, so the child works on the one report only.
                        WI.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
                        WI.Context = this.Context.Clone() as Context;
                        foreach (string key in this.State)
                        {
                            WI.State[key] = this.State[key];
                        }

                        PrintWorkItem PW = WI as PrintWorkItem;

                        // den richigen navigator für node setzen  
                        PW.m_JobDefinition.Node = reportsnavi.Clone() as IXPathNavigable;

                        PW.Prepare();

                        this.m_LastNewWPrintWorkItem = PW;
                    }
                }
                else
                {
                    WorkItemBase WI = (WorkItemBase)this.m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintWorkItem");
                    if (WI != null)
                    {
                        WI.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
                        WI.Context = this.Context.Clone() as Context;
                        foreach (string key in this.State)
                        {
                            WI.State[key] = this.State[key];
                        }

                        PrintWorkItem PW = WI as PrintWorkItem;
                        PW.m_JobDefinition.Node = reportsnavi.Clone() as IXPathNavigable;
                        PW.Prepare();
                        PW.RunReportsAufbereitung(null, false);
                        this.m_LastNewWPrintWorkItem = PW;
                    }
                }
            }
        }

        private void ReportRepeat(XPathNavigator reportsnavi)
        {
            try
            {
                if (this.Parent != null)
                {
                    // The delegate comes from the parent's State under RepeatReportDelegate, or
                    // else under Konsolidierung. Preview jobs never repeat.
                    RepeatReport repeaterD = this.Parent.State["Torderel.Irw.SystemComponents.Reports.RepeatReportDelegate"] as RepeatReport;
                    if (repeaterD == null)
                    {
                        repeaterD = this.Parent.State["Konsolidierung"] as RepeatReport;
                    }

                    if (repeaterD != null && m_JobDefinition.Job != JobTypes.Preview)
                    {
                        // Each pass creates a fresh child with its own cloned node and lets the
                        // delegate fill it. A false return ends the loop, terminates that unused
                        // child and reloads this instance's default variables. A true return
                        // prepares and computes the child.
                        while (true)
                        {
                            WorkItemBase destWI = (WorkItemBase)this.m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintWorkItem");
                            destWI.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
                            destWI.Context = this.Context.Clone() as Context;

                            PrintWorkItem PW = destWI as PrintWorkItem;
                            PW.m_JobDefinition.Node = reportsnavi.Clone() as IXPathNavigable;

                            if (!repeaterD(this, destWI, PW.JobDefinition))
                            {
                                destWI.Terminate();

                                this.DefaultVariablenService.Get(this.Context, this.JobDefinition.Variablen, this);
                                return;
                            }

                            // Sets this instance's own Konsolidierung entry to null after each
                            // accepted repetition. The delegate itself is still read from the
                            // parent.
                            this.State["Konsolidierung"] = null;

                            PW.Prepare();
                            PW.RunReportsAufbereitung(null, false);

                            this.m_ReportcontainsSubReports = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is only traced. The caller then goes on according to whatever
                // m_ReportcontainsSubReports says.
                Helper.TraceError(ReportsOPCodes.Workflow, ex);
            }
        }

        private void RunData()
        {
            using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "RunData"))
            {
                try
                {
                    if (this.m_StopProccessing)
                    {
                        return;
                    }

                    if (m_JobDefinition != null) { 
                        // ReportNumber is the 1-based position among the node's siblings. For
                        // example, the third element below its parent gives
                        // count(preceding-sibling::*) = 2, plus 1, which is 3.
                        m_JobDefinition.Variablen["ReportNumber"] = Convert.ToInt32(m_JobDefinition.Node.CreateNavigator().Evaluate("count(preceding-sibling::*)+1"));
                    }
                    this.UpdateStatus("Berechnung", 1);

                    // With DataMode Empty the data components run directly, without engine lookup
                    // or validation.
                    if ((m_JobDefinition != null) && ((m_JobDefinition.DataMode & DataModes.Empty) == DataModes.Empty))
                    {
                        this.CreateData();
                        return;
                    }

                    XPathNavigator Navi = this.m_JobDefinition.Node.CreateNavigator();
                    Guard.ArgumentNotNull(Navi, "no m_JobDefinition.Node available");
                    // contains() is an XPath substring test, so an Engine matches when its JobType
                    // text includes the job's enum name anywhere. For example, JobType "PDF,RTF"
                    // matches both PDF and RTF jobs.
                    XPathNavigator enginenode = Navi.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job.ToString() + "')]");

                    // When no engine exists for the job type, message 30001 is filled with the
                    // report name and a readable job name, if the message is found, and processing
                    // stops. Job types not listed in the switch leave that name empty.
                    if (enginenode == null)
                    {
                        IMessageObject messbedingung = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.30001", MessageNotFoundBehaviour.DefaultValue);

                        if (messbedingung != null)
                        {
                            string jobname = "";

                            switch (m_JobDefinition.Job)
                            {
                                case JobTypes.PDF:
                                    jobname = "Portable Document Format (*.pdf)";
                                    break;
                                case JobTypes.RTF:
                                    jobname = "Rich Text Format (*.rtf)";
                                    break;
                                case JobTypes.TXT:
                                    jobname = "Text Format";
                                    break;
                                case JobTypes.XML:
                                    jobname = "XML Format";
                                    break;
                                case JobTypes.XLS:
                                    jobname = "XLS Format";
                                    break;
                                case JobTypes.Preview:
                                    jobname = "Seitenansicht";
                                    break;
                                case JobTypes.Print:
                                    jobname = "Druck";
                                    break;
                                case JobTypes.PassToExcel:
                                    jobname = "Weitergeben nach Excel";
                                    break;
                                case JobTypes.PassToWord:
                                    jobname = "Weitergeben nach Word";
                                    break;
                                case JobTypes.PassToSw:
                                    jobname = "Weitergeben nach StarWriter";
                                    break;
                                case JobTypes.ExportPDFOnline:
                                    jobname = "Auswertungspakete Online";
                                    break;
                            }

                            string reportname = Navi.GetAttribute("Name", "");
                            messbedingung.SetTextParams(reportname, jobname);
                            m_JobDefinition.MessageCollection.Add(messbedingung);
                        }

                        m_StopProccessing = true;
                    }

                    if (m_StopProccessing)
                    {
                        return;
                    }

                    // A Validieren sub-job runs the validation work item on the node and copies
                    // all its messages into the job collection. Any error stops before data is
                    // computed.
                    if ((m_JobDefinition.JobSub & JobSubTypes.Validieren) == JobSubTypes.Validieren)
                    {
                        IValidationWorkItem valiWI = this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.ValidationWorkItem") as IValidationWorkItem;
                        (valiWI as WorkItem).Run();

                        IMessageCollection MessCollection = valiWI.Validate(Navi);
                        foreach (IMessageObject mo in MessCollection)
                        {
                            m_JobDefinition.MessageCollection.Add(mo);
                        }

                        m_StopProccessing = MessCollection.ContainsSeverity("Error", true);
                        if (m_StopProccessing)
                        {
                            return;
                        }
                    }

                    this.CreateData();
                }
                catch (Exception ex)
                {
                    string appendix = "";

                    // Print-service exceptions set the stop flag through ExeptionFromPrintService.
                    // Any other exception shows a dialog and adds an error message but leaves
                    // m_StopProccessing as it was.
                    if (ex.Message.StartsWith("#PS"))
                    {
                        this.ExeptionFromPrintService(ex, appendix);
                    }
                    else
                    {
                        Helper.TraceError(ReportsOPCodes.Workflow, ex);
                        ExceptionInfoDialog.Show(Helper.GetActiveTopWindow(m_Workspace), "Fehler bei der Aufbereitung", null, ex);

                        IMessageObject messageerror = this.JobDefinition.MessageManager.CreateMessageObject(string.Empty);
                        messageerror.Text = string.Format("Die Auswertung {0} kann nicht berechnet werden.\n\r\n\r Details:{1}", m_JobDefinition.Name, ex.ToString());
                        messageerror.Severity = "Error";
                        this.JobDefinition.MessageCollection.Add(messageerror);
                    }
                }

                traceScope.Done();
            }
        }

        public void RunReportsOutput()
        {
            if (!this.IsRunStarted)
            {
                base.OnRunStarted();
            }

            // The guards throw when the definition, its variables or its node is null. Only then
            // is a missing print manager treated as "nothing to output".
            Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition");
            Guard.ArgumentNotNull(this.JobDefinition.Variablen, "JobDefinition.Variablen");
            Guard.ArgumentNotNull(m_JobDefinition.Node, "m_JobDefinition.Node");

            if (this.m_JobDefinition.PrintManager == null)
            {
                return;
            }

            using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "RunReportsOutput"))
            {
                if (this.m_DataThread != null)
                {
                    if (this.m_DataThread.IsAlive)
                    {
                        if (!this.m_DataThread.Join(10000))
                        {
                            this.m_DataThread.Abort();
                        }
                    }

                    this.m_DataThread = null;
                }
                (this.JobDefinition.Variablen as BaseVariablen).Node = this.Node;

                // Nothing is output for DataMode Empty. Otherwise the node name decides the path:
                // SelectedReports runs OutputLoop without package start/stop; Reports runs it with
                // start/stop unless a separator-sheet or cover-sheet sub-job is set; any other
                // node outputs itself.
                if ((m_JobDefinition.DataMode & DataModes.Empty) != DataModes.Empty)
                {
                    string ren = m_JobDefinition.Node.CreateNavigator().Name;
                    if (ren == "SelectedReports")
                    {
                        this.OutputLoop(false);
                    }
                    else if (ren == "Reports")
                    {
                        // For example, a JobSub containing StartDeckblatt gives withStartStop
                        // false, so no package start/end calls reach the print manager.
                        bool trennblatt = (m_JobDefinition.JobSub & JobSubTypes.StartTrennblatt) == JobSubTypes.StartTrennblatt;
                        bool deckblatt = (m_JobDefinition.JobSub & JobSubTypes.StartDeckblatt) == JobSubTypes.StartDeckblatt;
                        this.OutputLoop(!trennblatt & !deckblatt);
                    }
                    else if (!m_StopProccessing)
                    {
                        // Children from ReportRepeat each restart page numbering at 1. Output
                        // stops at the first child that is or becomes Cancel, and Break children
                        // are skipped.
                        if (this.m_ReportcontainsSubReports)
                        {
                            foreach (KeyValuePair<string, WorkItem> item in this.WorkItems)
                            {
                                IPrintWorkItem PW = item.Value as IPrintWorkItem;
                                if (PW != null)
                                {
                                    PW.JobDefinition.Variablen["PageNumber"] = 1;
                                    if (((WorkItemBase)PW).WorkItemResult == WorkItemResult.Cancel)
                                    {
                                        break;
                                    }
                                    else if (((WorkItemBase)PW).WorkItemResult != WorkItemResult.Break)
                                    {
                                        PW.RunReportsOutput();
                                    }

                                    if (((WorkItemBase)PW).WorkItemResult == WorkItemResult.Cancel)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            XPathNavigator PaketNavi2 = m_JobDefinition.Node.CreateNavigator();
                            if (PaketNavi2.Name == "Report")
                            {
                                // A report with Skip true produces no output, but it still
                                // terminates its calculation items and sets its result below.
                                bool skipped = ((XPathNavigatorEx)PaketNavi2).GetAttribute<bool>("Skip");
                                if (!skipped)
                                {
                                    PaketNavi2 = m_JobDefinition.Node.CreateNavigator();
                                    // A report bound to a helper work item hands its output to the
                                    // PrintHelperWorkItem stored in the top-level State under
                                    // PrintHelperWIs, keyed by the GUID. That path returns at
                                    // once, so TerminateCalcs and the result update below do not
                                    // run for it.
                                    if (PaketNavi2.MoveToAttribute("PrintHelperGUID", ""))
                                    {
                                        string id = PaketNavi2.Value;

                                        object Wsp = GetTopLevelWorkItem(this).State["PrintHelperWIs"];
                                        Dictionary<string, WorkItem> helperdict = Wsp as Dictionary<string, WorkItem>;
                                        if (helperdict != null)
                                        {
                                            WorkItem targetworkitem;
                                            helperdict.TryGetValue(id, out targetworkitem);
                                            PrintHelperWorkItem helperworkitem = targetworkitem as PrintHelperWorkItem;
                                            if (helperworkitem != null)
                                            {
                                                helperworkitem.DoExternalJob(this, m_JobDefinition, this.DefaultWorkspaceKey);

                                                // den FileNameRunTime je Filetype beim Helper-WorkItem nachlesen und in den eigenen Navigator eintragen für das Dateinamemuster des Reports  
                                                try
                                                {
                                                    XPathNavigatorEx generatedreportnav = ReportNaviUtil.GetFirstExportNode((XPathNavigatorEx)helperworkitem.JobDefinition.Node.CreateNavigator(), m_JobDefinition.Job);
                                                    XPathNavigatorEx ownnode = PaketNavi2.SelectSingleNode("../Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job + "')]/Layout/Export") as XPathNavigatorEx;
                                                    ownnode.CreateAttribute("", "FileNameRunTime", "", generatedreportnav.GetAttribute("FileNameRunTime", ""));
                                                }
                                                catch
                                                { }

                                                // den FileDescriptionRunTime je Filetype beim Helper-WorkItem nachlesen und in den eigenen Navigator eintragen für den Titel des Reports    
                                                try
                                                {
                                                    XPathNavigatorEx generatedreportnav2 = ReportNaviUtil.GetFirstExportNode((XPathNavigatorEx)helperworkitem.JobDefinition.Node.CreateNavigator(), m_JobDefinition.Job);
                                                    XPathNavigatorEx ownnode2 = PaketNavi2.SelectSingleNode("../Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job + "')]/Layout/Export") as XPathNavigatorEx;
                                                    ownnode2.CreateAttribute("", "FileDescriptionRunTime", "", generatedreportnav2.GetAttribute("FileDescriptionRunTime", ""));
                                                }
                                                catch
                                                { }
                                            }
                                        }

                                        return;
                                    }

                                    this.DoOutput();
                                }

                                // Ends the calculation items and sets Cancel on a stop or Continue
                                // otherwise, replacing any earlier result such as Wiederhole.
                                this.TerminateCalcs();
                                this.WorkItemResult = m_StopProccessing ? WorkItemResult.Cancel : WorkItemResult.Continue;
                            }
                        }
                    }
                }

                traceScope.Done();
            }
        }

        private void OutputLoop(bool withStartStop)
        {
            // anzahlPakete is how often the whole package is output, and AnzPaket is the current
            // pass, starting at 0.
            int anzahlPakete = 1;
            int AnzPaket = 0;
            Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition");
            Guard.ArgumentNotNull(m_JobDefinition.Node, "m_JobDefinition.Node");
            Guard.ArgumentNotNull(m_JobDefinition.PrintManager, "m_JobDefinition.PrintManager");
            XPathNavigatorEx navipaket = (XPathNavigatorEx)m_JobDefinition.Node.CreateNavigator();
            Guard.ArgumentNotNull(navipaket, "navipaket");

            // True when the container has direct Report children. Only then are the
            // original/duplicate start and end calls made around each pass.
            bool singleExport = navipaket.SelectChildren("Report", "").Count > 0;

            // For print jobs the first Report's Anzahl_Paket value becomes the print manager's
            // copy count when no text lines exist, and the package runs once. With text lines the
            // copy count is 1 and the package runs that many times. For example, Anzahl_Paket 2
            // with one TextZeile gives passes 0 and 1.
            if (m_JobDefinition.Job == JobTypes.Print)
            {
                if (m_JobDefinition.PrintManager.Settings.AnzahlDruck == 0)
                {
                    m_JobDefinition.PrintManager.Settings.AnzahlDruck = 1;
                }

                XPathNavigator tmpnavi = navipaket.SelectSingleNode("Report/Settings/Anzahl_Paket/text()");
                if (
                    tmpnavi != null
                    && (!string.IsNullOrWhiteSpace(tmpnavi.Value))
                    && (int.TryParse(tmpnavi.Value, out anzahlPakete)))
                {
                    XPathNodeIterator textnodes = navipaket.Select("Report/Settings/TextZeilen/TextZeile/Text[string-length(text())>0]");

                    if (textnodes.Count == 0)
                    {
                        m_JobDefinition.PrintManager.Settings.AnzahlDruck = anzahlPakete;

                        anzahlPakete = 1;
                    }
                    else
                    {
                        m_JobDefinition.PrintManager.Settings.AnzahlDruck = 1;
                    }
                }
            }

            while (AnzPaket < anzahlPakete)
            {
                if (withStartStop)
                {
                    if (singleExport)
                    {
                        m_JobDefinition.PrintManager.StartOriginalDuplicate(m_JobDefinition, AnzPaket);
                    }
                }

                // The owner window for export file dialogs is set once to the active top window of
                // the workspace.
                if (m_JobDefinition.PrintManager.ActivWindowForExportFileDialog == null)
                {
                    IWin32Window win = Helper.GetActiveTopWindow(m_Workspace);
                    m_JobDefinition.PrintManager.ActivWindowForExportFileDialog = win;
                }

                // With start/stop, a false StartPackage cancels this pass (else branch below) and
                // no child output runs.
                if (!withStartStop || m_JobDefinition.PrintManager.StartPackage(this.JobDefinition))
                {
                    IPrintManager pm = null;

                    int i = 0;
                    // With more than 30 children a forced generation-2 collection runs every 20
                    // children. i starts at 1, counts up per child and resets at 20, so
                    // collections happen at the 20th, 40th, … child.
                    if (this.WorkItems.Count > 30)
                    {
                        i = 1;
                    }

                    foreach (KeyValuePair<string, WorkItem> item in this.WorkItems)
                    {
                        IPrintWorkItem PW = item.Value as IPrintWorkItem;
                        if (PW != null)
                        {
                            // Consecutive children with result Wiederhole are bracketed in one
                            // print manager loop: StartLoop at the first of them and EndLoop at
                            // the next child with another result. A PrintAbortException while
                            // starting the loop cancels the package.
                            if (((WorkItemBase)PW).WorkItemResult == WorkItemResult.Wiederhole)
                            {
                                if (pm == null)
                                {
                                    try
                                    {
                                        pm = m_JobDefinition.PrintManager;
                                        if (pm != null)
                                        {
                                            pm.StartLoop(m_JobDefinition);
                                        }
                                    }
                                    catch (PrintAbortException)
                                    {
                                        this.WorkItemResult = WorkItemResult.Cancel;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                if (pm != null)
                                {
                                    pm.EndLoop(m_JobDefinition);
                                    pm = null;
                                }
                            }

                            // A child that is already Cancel ends the loop, Break children are
                            // skipped, and a child that becomes Cancel during its output cancels
                            // this instance too.
                            if (((WorkItemBase)PW).WorkItemResult == WorkItemResult.Cancel)
                            {
                                break;
                            }
                            else if (((WorkItemBase)PW).WorkItemResult != WorkItemResult.Break)
                            {
                                PW.RunReportsOutput();
                            }

                            if (((WorkItemBase)PW).WorkItemResult == WorkItemResult.Cancel)
                            {
                                this.WorkItemResult = WorkItemResult.Cancel;
                                break;
                            }
                        }
                        
                        if (i > 0)
                        {
                            if (i == 20)
                            {
                                System.GC.Collect(2, GCCollectionMode.Forced);
                                i = 1;
                            }
                            else
                            {
                                i++;
                            }
                        }
                    }

                    // A loop still open after the last child first shows the loop messages
                    // gathered by ShowSammelMeldung as one summary and then ends the loop.
                    if (pm != null)
                    {
                        ShowSammelMeldungLoopManager(this, this.MessageManager, pm.MessageCollectionLoop, pm.CommonMessageCollectionLoop, "ModalListMessageListener");
                        pm.EndLoop(m_JobDefinition);
                    }
                    pm = null;

                    this.UpdateStatus("Abschließen der Ausgabe", 3);

                    // Package end comes before the original/duplicate end, mirroring the start
                    // order above.
                    if (withStartStop)
                    {
                        m_JobDefinition.PrintManager.EndPackage(this.JobDefinition);
                    }

                    if (withStartStop)
                    {
                        if (singleExport)
                        {
                            m_JobDefinition.PrintManager.EndOriginalDuplicate(m_JobDefinition, AnzPaket);
                        }
                    }
                }
                else
                {
                    this.WorkItemResult = WorkItemResult.Cancel;
                }

                AnzPaket++;
            }
        }

        private void TerminateCalcs()
        {
            // Null only after OnTerminated. Items already terminated are skipped, and the list is
            // emptied, so a second call does nothing.
            if (this.m_CalcWIToDestroy == null)
            {
                return;
            }

            foreach (WorkItem wi in this.m_CalcWIToDestroy)
            {
                if ((wi != null) && (wi.Status != WorkItemStatus.Terminated))
                {
                    wi.Terminate();
                }
            }

            this.m_CalcWIToDestroy.Clear();
        }

        private void DoOutput()
        {
            using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "DoOutput"))
            {
                if (m_StopProccessing)
                {
                    return;
                }

                if (m_JobDefinition != null) { 
                    // Same 1-based sibling position as in RunData, set again because output can
                    // run later than computation.
                    m_JobDefinition.Variablen["ReportNumber"] = Convert.ToInt32(m_JobDefinition.Node.CreateNavigator().Evaluate("count(preceding-sibling::*)+1"));
                }

                this.UpdateStatus("Ausgabe", 2);

                if (this.JobDefinition.PrintManager.ActivWindowForExportFileDialog == null)
                {
                    IWin32Window win = Helper.GetActiveTopWindow(m_Workspace);
                    this.JobDefinition.PrintManager.ActivWindowForExportFileDialog = win;
                }

                if (this.m_StopProccessing)
                {
                    return;
                }

                // A false StartReport stops this instance before any view is touched.
                bool pStart = this.m_JobDefinition.PrintManager.StartReport(this.JobDefinition);

                if (!pStart)
                {
                    this.m_StopProccessing = true;
                }

                if (this.m_StopProccessing)
                {
                    return;
                }

                // Removes the smart part and engine of an earlier run, including those of
                // PrintWorkItem children. Deck container and tool windows stay because justoutput
                // is true.
                this.DestroyViews(true);

                // Store_View or UKU sub-jobs need the deck container. It and its tool windows are
                // built once, with the report name appended to the control name.
                if ((m_JobDefinition.JobSub & JobSubTypes.Store_View) == JobSubTypes.Store_View ||
                    (m_JobDefinition.JobSub & JobSubTypes.UKU) == JobSubTypes.UKU)
                {
                    if (m_Deckworkspace == null)
                    {
                        m_Deckworkspace = this.SmartPartManager.AddNewSmartPart<IDeckWorkspaceView>(System.Guid.NewGuid().ToString(), this);
                        Control ctrl = ((IWindow)this.m_Deckworkspace).PlatformObject as Control;
                        ctrl.Name = ctrl.Name + " " + m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
                        LoadToolWindow();
                    }

                    this.TriggerDestroyEvent = true;
                }

                // Builds the engine for this job type. m_PrintSmartPart is set only when the
                // engine is a smart part; other engines leave it null and skip the display block
                // below.
                this.CreateOutputComponent();

                if ((int)Helper.TraceLevel >= 2)
                {
                    Helper.TraceVerbose(ReportsOPCodes.Common, m_JobDefinition.ToString("E"));
                }

                if (this.m_PrintSmartPart != null)
                {
                    // Without a deck container the workspace and smart part are registered through
                    // RegisterTerminatingResponsibleItems.
                    if (this.m_Deckworkspace == null)
                    {
                        this.RegisterTerminatingResponsibleItems(this.m_Workspace, this.m_PrintSmartPart);
                    }

                    // Output is started through IOutput.Execute when the platform object
                    // implements it.
                    IOutput output = ((IWindow)this.m_PrintSmartPart).PlatformObject as IOutput;

                    if (output != null)
                    {
                        output.Execute();
                    }

                    // With a deck container the smart part is shown unless StatistikOnly is set,
                    // and data-quality messages are shown only with ValidationLog. Without one,
                    // only preview and browse jobs show it directly, and only when JobSub is not
                    // exactly StatistikOnly.
                    if (m_Deckworkspace != null) {
                        if ((m_JobDefinition.JobSub & JobSubTypes.StatistikOnly) != JobSubTypes.StatistikOnly)
                        {
                            m_Deckworkspace.Workspace.Show(this.m_PrintSmartPart);
                            // einziger Fall, in dem bei der Protokollausgabe die Datengütemeldungen mit angezeigt werden
                            if ((m_JobDefinition.JobSub & JobSubTypes.ValidationLog) == JobSubTypes.ValidationLog)
                            {
                                this.MessageManager.Show(this, m_JobDefinition.MessageCollection, this.GetMessageCategoryKey("DataQuality"));
                            }
                        }
                    }
                    else
                    if (m_JobDefinition.Job == JobTypes.Preview || m_JobDefinition.Job == JobTypes.Browse)
                    {
                        if (m_JobDefinition.JobSub != JobSubTypes.StatistikOnly)
                        {
                            this.m_Workspace.Show(this.m_PrintSmartPart);
                        }
                    }
                }

                // The deck container is added to the workspace only once and gets focus when this
                // use case is active.
                if (this.m_Deckworkspace != null)
                {
                    if (!this.m_Workspace.SmartParts.Contains(this.m_Deckworkspace))
                    {
                        this.m_Workspace.Show(this.m_Deckworkspace);

                        if (this.IsUseCaseActive)
                        {
                            ((Control)((IWindow)this.m_Deckworkspace).PlatformObject).Focus();
                        }
                    }
                }

                // A false EndReport also stops this instance; an earlier stop stays set whatever
                // EndReport returns.
                this.m_StopProccessing |= !this.m_JobDefinition.PrintManager.EndReport(this.JobDefinition);

                if (m_JobDefinition.Job == JobTypes.Print)
                {
                    XPathNavigator navi = m_JobDefinition.Node.CreateNavigator();
                    if (navi.MoveToAttribute("NumberOfPages", ""))
                    {
                        int anzahl = navi.ValueAsInt;
                        // PageNumber counts from 1, so the pages output are one less. For example,
                        // PageNumber 13 after output gives 12; the status text shows this x.
                        int x = (int)(m_JobDefinition.Variablen["PageNumber"] ?? 0) - 1; // -1, da Start der Nummerierung 1 ist

                        string text = string.Format("ausgegebene Seiten: {1}", anzahl, x);

                        if (this.ChangeShellStatusBarUseCaseInfoText != null)
                        {
                            this.ChangeShellStatusBarUseCaseInfoText(this, new DataEventArgs<string>(text));
                        }
                    }
                }

                traceScope.Done();
            }
        }
        #endregion

        #region Zusatzobjekte


        public object GetPrintObject()
        {
            // Order of precedence: deck container, then output smart part, then the first smart
            // part of an engine work item. The result is null when none exists.
            if (this.m_Deckworkspace != null)
            {
                return this.m_Deckworkspace;
            }

            if (this.m_PrintSmartPart != null)
            {
                return this.m_PrintSmartPart;
            }

            WorkItemBase PrWi = m_PrintEngine as WorkItemBase;
            if (PrWi != null)
            {
                IEnumerator<KeyValuePair<string, ISmartPart>> iterator = PrWi.SmartParts.GetEnumerator();
                if ((iterator != null))
                {
                    if (iterator.MoveNext())
                    {
                        ISmartPart ss = iterator.Current.Value;
                        if (ss != null)
                        {
                            return ss;
                        }
                    }
                }
            }
            return null;
        }

        internal void RegisterTerminatingResponsibleItems(WorkItemBase wi)
        {
            // Registers this instance's workspace with the deck container, or else with the output
            // smart part, on the given work item. Nothing is registered without a workspace.
            if (this.m_Workspace != null)
            {
                if (this.m_Deckworkspace != null)
                {
                    wi.RegisterTerminatingResponsibleItems(this.m_Workspace, this.m_Deckworkspace);
                }
                else
                {
                    if (this.m_PrintSmartPart != null)
                    {
                        wi.RegisterTerminatingResponsibleItems(this.m_Workspace, this.m_PrintSmartPart);
                    }
                }
            }
        }

        internal void UnregisterTerminatingResponsibleItems(WorkItemBase wi)
        {
            // Mirror of the registration above: unregisters the deck container, or else the smart
            // part, from the given work item.
            if (this.m_Workspace != null)
            {
                if (this.m_Deckworkspace != null)
                {
                    wi.UnregisterTerminatingResponsibleItems(this.m_Deckworkspace);
                }
                else
                {
                    if (this.m_PrintSmartPart != null)
                    {
                        wi.UnregisterTerminatingResponsibleItems(this.m_PrintSmartPart);
                    }
                }
            }
        }

        public bool TriggerDestroyEvent
        {
            set
            {
                // no operation
            }
        }

        internal void DestroyViews(bool justoutput)
        {
            try
            {
                // Child PrintWorkItem instances are cleared first, with the same justoutput value.
                ICollection<WorkItem> items = this.WorkItems.FindByType(typeof(PrintWorkItem));
                foreach (PrintWorkItem item in items)
                {
                    item.DestroyViews(justoutput);
                }

                if (this.m_PrintSmartPart != null)
                {
                    this.TriggerDestroyEvent = false;

                    try
                    {
                        // The smart part can sit in the deck container or directly in the
                        // workspace, where it is found by platform object or by itself. Each place
                        // is closed, and any error while closing is ignored.
                        if (this.m_Deckworkspace != null && m_Deckworkspace.Workspace != null && m_Deckworkspace.Workspace.SmartParts != null && m_Deckworkspace.Workspace.SmartParts.IndexOf(((IWindow)this.m_PrintSmartPart).PlatformObject) >= 0)
                        {
                            this.m_Deckworkspace.Workspace.Close(this.m_PrintSmartPart);
                        }

                        if (this.m_Workspace != null && this.m_Workspace.SmartParts != null && this.m_Workspace.SmartParts.IndexOf(((IWindow)this.m_PrintSmartPart).PlatformObject) >= 0)
                        {
                            this.m_Workspace.Close(this.m_PrintSmartPart);
                        }

                        if (this.m_Workspace != null && this.m_Workspace.SmartParts.IndexOf(this.m_PrintSmartPart) >= 0)
                        {
                            this.m_Workspace.Close(this.m_PrintSmartPart);
                        }
                    }
                    catch
                    {
                    }

                    // After it is closed, the smart part is removed from the manager and disposed,
                    // either directly or through its platform object.
                    this.SmartPartManager.RemoveSmartPart(this.m_PrintSmartPart, this);

                    IDisposable disp = this.m_PrintSmartPart as IDisposable;
                    if (disp != null)
                    {
                        disp.Dispose();
                    }
                    else
                    {
                        disp = ((IWindow)this.m_PrintSmartPart).PlatformObject as IDisposable;
                        if (disp != null)
                        {
                            disp.Dispose();
                        }
                    }

                    this.m_PrintSmartPart = null;
                    // The engine is cleared together with the smart part because, for smart-part
                    // engines, both fields hold the same object.
                    this.m_PrintEngine = null;
                }


                // An engine that is a work item and was not a smart part is terminated here.
                if (this.m_PrintEngine != null)
                {
                    WorkItem wi = this.m_PrintEngine as WorkItem;
                    if (wi != null)
                    {
                        wi.Terminate();
                    }

                    this.m_PrintEngine = null;
                }

                // A full teardown (justoutput false) also removes the tool window host, deck
                // container, property and output-property work items, and the data-quality link
                // subscription.
                if (!justoutput)
                {
                    this.m_RotationModeWorkItem = null;

                    if (this.m_ToolWindowHost != null)
                    {
                        this.m_ToolWindowHost.Detach();
                        this.m_ToolWindowHost = null;
                    }

                    if (this.m_Deckworkspace != null)
                    {
                        try
                        {
                            if (this.m_Workspace != null && this.m_Workspace.SmartParts != null && this.m_Workspace.SmartParts.Contains(this.m_Deckworkspace))
                            {
                                this.m_Workspace.Close(this.m_Deckworkspace);
                            }
                        }
                        catch
                        {
                            // If closing the deck container throws, the workspace reference is
                            // dropped, so later steps skip their workspace calls.
                            this.m_Workspace = null;
                        }

                        this.m_Deckworkspace = null;
                    }

                    this.m_ToolEigenschaftenWindow = null;

                    if (this.m_PropertyWorkItem != null)
                    {
                        if (this.m_PropertyWorkItem.Status != WorkItemStatus.Terminated)
                        {
                            this.m_PropertyWorkItem.Terminate();
                        }

                        this.m_PropertyWorkItem = null;
                    }

                    if (this.m_DataQualityExplorerWorkitem != null)
                    {
                        this.m_DataQualityExplorerWorkitem.MessageListGoToLinkClicked -= this.DataQualityExplorer_MessageListGoToLinkClicked;

                        this.m_DataQualityExplorerWorkitem = null;
                    }

                    if (this.m_OutputPropertyWorkItem != null)
                    {
                        if (this.m_OutputPropertyWorkItem.Status != WorkItemStatus.Terminated)
                        {
                            this.m_OutputPropertyWorkItem.Terminate();
                        }

                        this.m_OutputPropertyWorkItem = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, ex);
            }
        }
        #endregion

        public Torderel.Irw.Kernel.WorkItemBase PropertyWorkItem
        {
            get
            {
                return this.m_PropertyWorkItem;
            }

            set
            {
                this.m_PropertyWorkItem = value;
            }
        }

        #region Toolfenster/Properties

        private static bool compareToolWindowZone(IToolWindowZone g)
        {
            // Selects the right-hand zone of the explorer host, identified by its key containing
            // ToolWindowHostForExplorerWorkItem.
            if (((IKeyedObject)g).Key.Contains("Torderel.Irw.Kernel.ToolWindowHostForExplorerWorkItem") &&
                g.Location == ToolWindowZoneLocation.Right)
            {
                return true;
            }

            return false;
        }

        private IToolWindowHost GetIRWToolWindowHost()
        {
            // Returns null, so that LoadToolWindow builds its own host, when the work item sits
            // two or three levels below a PrintHelperWorkItem or a TabDirektDruckWorkItem, or when
            // the workspace is single-document.
            if (this.Parent != null && this.Parent.Parent is PrintHelperWorkItem)
            {
                return null;
            }
            if (this.Parent.Parent != null && this.Parent.Parent.Parent is PrintHelperWorkItem)
            {
                return null;
            }
            if (this.Parent != null && this.Parent.Parent.GetType().Name.Contains("TabDirektDruckWorkItem"))
            {
                return null;
            }
            if (this.Parent.Parent != null && this.Parent.Parent.Parent.GetType().Name.Contains("TabDirektDruckWorkItem"))
            {
                return null;
            }
            if (this.m_Workspace is ISdiWorkspace)
            {
                return null;
            }

            IToolWindowManager toolWindowManager = this.Services.Get<IToolWindowManager>();
            WorkItem TopWI = WorkItemBase.GetTopLevelWorkItem(this);
            // Otherwise the host key comes from the top-level work item's State. An empty key also
            // gives null.
            string ExplorerHostKey = TopWI.State["Torderel.Irw.Kernel.ToolWindowExplorerHostKey"] as string;
            IToolWindowHost irwhost = null;

            if (!string.IsNullOrEmpty(ExplorerHostKey))
            {
                irwhost = toolWindowManager.GetHost(ExplorerHostKey, TopWI as UIWorkItem);
            }

            return irwhost;
        }

        private void LoadToolWindow()
        {
            // When a property work item already exists, it is only switched to UKU|ReadOnly and
            // pointed at the current report. This returns early, before the PrintNow and action
            // steps at the end.
            if (m_PropertyWorkItem != null)
            {
                XPathNavigatorEx navi = (XPathNavigatorEx)m_JobDefinition.Node.CreateNavigator();
                (m_PropertyWorkItem as IPropertyWorkItem).Mode = PropertyMode.UKU | PropertyMode.ReadOnly;
                (m_PropertyWorkItem as IPropertyWorkItem).CurrentReport = navi;
                return;
            }
            else
            {
                // Sub-job flags decide which windows appear: UKU gives properties, ValidationLog
                // gives data quality, Store_View gives output control, and Help gives the help
                // window.
                bool eigenschaften = (m_JobDefinition.JobSub & JobSubTypes.UKU) == JobSubTypes.UKU;
                bool showDataQuality = (m_JobDefinition.JobSub & JobSubTypes.ValidationLog) == JobSubTypes.ValidationLog;
                bool ausgabesteuerung = (m_JobDefinition.JobSub & JobSubTypes.Store_View) == JobSubTypes.Store_View;
                bool showHelp = (m_JobDefinition.JobSub & JobSubTypes.Help) == JobSubTypes.Help;

                if (showHelp)
                {
                    this.LoadHelpToolWindow();
                }

                // Browse jobs always get the data-quality window, other jobs only with
                // ValidationLog.
                if ((m_JobDefinition.Job == JobTypes.Browse) || (showDataQuality))
                {
                    this.LoaddataQualityWindow();
                }

                if (ausgabesteuerung || eigenschaften || showHelp)
                {
                    var tmbg = this.Services.Get<IToolWindowManager>();
                    XPathNavigatorEx navi = (XPathNavigatorEx)m_JobDefinition.Node.CreateNavigator();
                    // Own host key = application + report name + "PrintPropertyToolWindow". For
                    // example, application "fibu" with report "Bilanz" gives
                    // "fibuBilanzPrintPropertyToolWindow".
                    string hostname = m_JobDefinition.Application + navi.GetAttribute("Name", "");
                    string keyint = "";

                    Torderel.Framework.PresentationModel.ToolWindows.IToolWindowGroup irwgroup = null;

                    IToolWindowHost irwhost = GetIRWToolWindowHost();

                    IToolWindowZone irwzone = null;
                    // With an explorer host, its matching right zone is used, or a zone keyed from
                    // the host key is found or added. The group key is the zone key +
                    // "PrintPropertyGroup".
                    if (irwhost != null)
                    {
                        irwzone = irwhost.FindToolWindowZone(compareToolWindowZone);
                        if (irwzone == null)
                        {
                            keyint = ((IKeyedObject)irwhost).Key + "PrintPropertyZone";
                            irwzone = irwhost.GetZone(keyint) ?? irwhost.AddNewZone(keyint, keyint, ToolWindowZoneLocation.Right);
                        }

                        keyint = ((IKeyedObject)irwzone).Key + "PrintPropertyGroup";

                        Torderel.Framework.PresentationModel.Workspaces.IWorkspace wsp = this.Workspaces.Get(keyint);
                        if (wsp != null)
                        {
                            // A workspace under the group key that already has smart parts means
                            // the windows exist, so the method returns before adding anything.
                            if (wsp.SmartParts.Count > 0)
                            {
                                // wir sind schon da
                                return;
                            }
                        }

                        // direkt vom IrwHost            
                        irwgroup = irwzone.GetGroup(keyint);

                        if (irwgroup == null)
                        {
                            irwgroup = irwzone.AddNewGroup(keyint, keyint, ToolWindowGroupStyle.Tabbed);
                        }
                    }
                    else
                    {
                        // Without an explorer host, an own host is found or added and attached to
                        // the deck container, followed by its zone and a tabbed group.
                        this.m_ToolWindowHost = tmbg.GetHost(hostname + "PrintPropertyToolWindow", this) ?? tmbg.AddNewHost(hostname + "PrintPropertyToolWindow", this);
                        this.m_ToolWindowHost.Attach(this.m_Deckworkspace);
                        keyint = ((IKeyedObject)this.m_ToolWindowHost).Key + "PrintPropertyZone";
                        irwzone = this.m_ToolWindowHost.GetZone(keyint) ?? this.m_ToolWindowHost.AddNewZone(keyint, keyint, ToolWindowZoneLocation.Right);
                        keyint = ((IKeyedObject)irwzone).Key + "PrintPropertyGroup";
                        irwgroup = irwzone.GetGroup(keyint) ?? irwzone.AddNewGroup(keyint, keyint, ToolWindowGroupStyle.Tabbed);
                    }

                    if (irwgroup != null)
                    {
                        if (eigenschaften)
                        {
                            // The properties window can only be docked as a tab. Its close command
                            // is enabled unless NoCloseCmd is set, and a zone width of exactly 200
                            // is widened to 230.
                            this.m_ToolEigenschaftenWindow = irwgroup.AddNewWindow(keyint, "Eigenschaften");
                            this.m_ToolEigenschaftenWindow.AllowDragging = false;
                            this.m_ToolEigenschaftenWindow.AllowDockBottom = false;
                            this.m_ToolEigenschaftenWindow.AllowDockTop = false;
                            this.m_ToolEigenschaftenWindow.AllowDockAsTab = true;

                            this.m_ToolEigenschaftenWindow.EnableCloseCmd = (m_JobDefinition.JobSub & JobSubTypes.NoCloseCmd) == 0;

                            if (irwzone.Width == 200)
                            {
                                irwzone.Width = 230;
                            }
                        }

                        if (ausgabesteuerung)
                        {
                            // The output-control window is added once as an unpinned, non-floating
                            // flyout; a flyout width below 3 is raised to 200.
                            if (this.m_OutputPropertyToolWindow == null)
                            {
                                this.m_OutputPropertyToolWindow = irwgroup.AddNewWindow(keyint + "OutputProperty", "Ausgabesteuerung");

                                this.m_OutputPropertyToolWindow.AllowFloating = false;
                                this.m_OutputPropertyToolWindow.Pinned = false;

                                if (this.m_OutputPropertyToolWindow.FlyoutWidth < 3)
                                {
                                    this.m_OutputPropertyToolWindow.FlyoutWidth = 200;
                                }
                            }
                        }
                    }

                    if (this.m_OutputPropertyWorkItem == null)
                    {
                        // The output-property work item is created only if a workspace with the
                        // key group key + "OutputProperty" is registered. It runs in that
                        // workspace.
                        if (this.Workspaces[keyint + "OutputProperty"] != null)
                        {
                            this.m_OutputPropertyWorkItem = (this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintPropertyWorkItem")) as WorkItemBase;
                            this.m_OutputPropertyWorkItem.DefaultWorkspaceKey = keyint + "OutputProperty";
                            (this.m_OutputPropertyWorkItem as WorkItem).Run();
                        }
                    }

                    if (eigenschaften)
                    {
                        // Created once. It takes over the Übernehmen flag and starts with delayed
                        // display; afterwards its mode is always set to UKU|ReadOnly.
                        if (m_PropertyWorkItem == null)
                        {
                            m_PropertyWorkItem = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PropertyWorkItem");
                            (m_PropertyWorkItem as IPropertyWorkItem).UebernehmenSpezial = ((m_JobDefinition.JobSub & JobSubTypes.Übernehmen) == JobSubTypes.Übernehmen);
                            m_PropertyWorkItem.DefaultWorkspaceKey = keyint;
                            (m_PropertyWorkItem as IPropertyWorkItem).Mode = PropertyMode.ReadOnly & PropertyMode.DelayedShow;
                            (m_PropertyWorkItem as IPropertyWorkItem).DelayedShow = true;
                            (m_PropertyWorkItem as WorkItem).Run();
                        }

                        (m_PropertyWorkItem as IPropertyWorkItem).Mode = PropertyMode.UKU | PropertyMode.ReadOnly;
                        // The application "anlag", in any letter case, also gets the Default
                        // property mode.
                        if (string.Compare(m_JobDefinition.Application, "anlag", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            (m_PropertyWorkItem as IPropertyWorkItem).Mode = PropertyMode.UKU | PropertyMode.Default | PropertyMode.ReadOnly;
                        }
                        (m_PropertyWorkItem as IPropertyWorkItem).CurrentReport = navi;
                    }

                    if (eigenschaften || showHelp || showDataQuality)
                    {
                        // LoadRotationModeWorkItem acts only when this instance has its own tool
                        // window host.
                        this.LoadRotationModeWorkItem();
                    }
                }
            }

            // Under a PrintNowWorkItem parent, the parent's PropertyChanged subscription is
            // removed. A top-level parent also gets a coloured area strip, started by reflection
            // through a Run(Context, ISmartPart) method with the deck container.
            if (this.ParentAsWorkItemBase != null && this.ParentAsWorkItemBase is PrintNowWorkItem)
            {
                this.ParentAsWorkItemBase.EventTopics["Torderel.Irw.Common.Report.PropertyChanged"].RemoveSubscription(this.ParentAsWorkItemBase, "PropertyChanged");

                // farblichen Bereichsstatusbalken darstellen
                try
                {
                    if (this.ParentAsWorkItemBase.IsTopLevelWorkItem)
                    {
                        WorkItemBase col = this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.BusinessComponents.Common.StandardUI.BereichColorStripWorkItem") as WorkItemBase;

                        if (col != null)
                        {
                            MethodInfo runmethod = col.GetType().GetMethod("Run", new Type[] { typeof(Context), typeof(ISmartPart) });
                            runmethod.Invoke(col, new object[] { this.Context, this.m_Deckworkspace });
                        }
                    }
                }
                catch (Exception exgen)
                {
                    Helper.TraceError(ReportsOPCodes.Workflow, exgen);
                }
            }

            // Without a closeable properties window, the View.PropertiesPanel status and target of
            // this instance are removed from the WorkItem context.
            if ((m_ToolEigenschaftenWindow == null) || !m_ToolEigenschaftenWindow.EnableCloseCmd)
            {
                var ext = Services.Get<IExtendedActionManager>();

                ext.RemoveActionStatus("WorkItem", "View.PropertiesPanel", this);
                ext.RemoveActionTarget("WorkItem", "View.PropertiesPanel", this);
            }
        }

        private void LoaddataQualityWindow()
        {
            try
            {
                // Created at most once, and only while the message manager has no category for
                // this instance's DataQuality key.
                if (this.m_DataQualityExplorerWorkitem == null)
                {
                    string messageCategory = this.GetMessageCategoryKey("DataQuality");

                    if (this.JobDefinition.MessageManager.GetMessageCategory(messageCategory) == null)
                    {
                        this.m_DataQualityExplorerWorkitem = (IDataQualityExplorerWorkItem)this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.DataQualityExplorerWorkItem");

                        // ToolWindow zur Datengüte in das Deckworkspace anzeigen                          
                        this.m_DataQualityExplorerWorkitem.IsToolWindowInitialPinned = false;
                        // The tool window opens unpinned in the deck container. The link event is
                        // unsubscribed again in DestroyViews.
                        this.m_DataQualityExplorerWorkitem.CreateToolWindow(this.m_Deckworkspace);
                        this.m_DataQualityExplorerWorkitem.MessageListGoToLinkClicked += this.DataQualityExplorer_MessageListGoToLinkClicked;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, ex);
            }
        }

        private void DataQualityExplorer_MessageListGoToLinkClicked(object sender, DataEventArgs<IMessageObject> e)
        {
        }

        private void LoadHelpToolWindow()
        {
            try
            {
                if (this.m_Deckworkspace != null)
                {
                    // Only possible with a deck container. The help work item gets this instance's
                    // context object itself, not a clone.
                    this.m_HelpExplorer = this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.HelpExplorerWorkItem") as IHelpExplorerWorkItem;

                    if (this.m_HelpExplorer != null)
                    {
                        (this.m_HelpExplorer as WorkItemBase).Context = this.Context;
                        this.m_HelpExplorer.CreateToolWindow(this.m_Deckworkspace);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, ex);
            }
        }

        private object CreateComponent(XPathNavigator componentparentnode)
        {
            // Only the first Component child counts. None gives null. The component is created
            // with this instance as parent and is not tracked for destruction.
            XPathNavigator componentnode = componentparentnode.SelectSingleNode("./Component");
            if (componentnode == null)
            {
                return null;
            }
            return this.CreateComponentFromNode(componentnode, UseParentSelector.This, false);
        }

        /// <summary>
        /// Chooses which work item becomes the parent of a component of type WorkItem.
        /// </summary>
        private enum UseParentSelector
        {
            This,
            Parent, TopLevel
        }       

        private object CreateComponentFromNode(XPathNavigator component, UseParentSelector whichparent, bool destroyexisting)
        {
            using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "CreateComponentFromNode"))
            {
                Guard.ArgumentNotNull(component, "component");
                Guard.ArgumentNotNull(this.SmartPartManager, "SmartPartManager");
                Guard.ArgumentNotNull(this.m_WorkItemManager, "m_WorkItemManager");

                // Name is required. Type selects the kind: SmartPart and WorkItem are handled
                // explicitly, and every other value, including Service, is resolved as a service.
                string compName = component.GetAttribute("Name", "");
                Guard.ArgumentNotNullOrEmptyString(compName, "no Component-Name available");
                string compType = component.GetAttribute("Type", "");
                object retVal = null;
                Helper.TraceInfo(ReportsOPCodes.CallExternal, component.OuterXml);

                switch (compType)
                {
                    case "SmartPart":
                        // The smart part is added under a new GUID key with this instance as
                        // owner.
                        retVal = this.SmartPartManager.AddNewSmartPart(System.Guid.NewGuid().ToString(), compName, this);
                        break;

                    case "WorkItem":
                        WorkItem parentitem = this;
                        switch (whichparent)
                        {
                            case UseParentSelector.Parent:
                                parentitem = this.Parent;
                                break;
                            case UseParentSelector.TopLevel:
                                parentitem = WorkItemBase.GetTopLevelWorkItem(this);
                                break;
                        }

                        // The work item opens in the deck container when one exists and shares
                        // this instance's context. It receives the JobDefinition by reflection
                        // when it has such a property, plus every State entry.
                        WorkItemBase word = (WorkItemBase)m_WorkItemManager.GetWorkItem(parentitem, compName);
                        if (word != null)
                        {
                            word.DefaultWorkspaceKey = (m_Deckworkspace == null) ? this.DefaultWorkspaceKey : m_Deckworkspace.WorkspaceKey;
                            word.Context = Context;
                            PropertyInfo prop = word.GetType().GetProperty("JobDefinition");
                            if (prop != null)
                            {
                                prop.SetValue(word, this.m_JobDefinition, null);
                            }

                            foreach (string key in this.State)
                            {
                                word.State[key] = this.State[key];
                            }

                            // After Run, every State entry of the component is copied back, so
                            // data it produced becomes visible to this instance and to later
                            // components.
                            word.Run();                         

                            // Destruction tracking: with destroyexisting, an IStreamedList in the
                            // component's State moves it to the list ended only in OnTerminated;
                            // otherwise it goes to the list ended by TerminateCalcs. Singleton and
                            // GlobalSingleton work items are never tracked.
                            bool tmde = destroyexisting;
                            bool tmde2 = false;
                            if (word.State != null)
                            {
                                foreach (string key in word.State)
                                {
                                    object value = word.State[key];
                                    if (tmde && (value is IStreamedList))
                                    {
                                        tmde2 = true;
                                        tmde = false;
                                    }

                                    this.State[key] = value;
                                }
                            }

                            if (tmde || tmde2)
                            {
                                try
                                {
                                    WorkItemAttribute[] atri = (WorkItemAttribute[])word.GetType().GetCustomAttributes(typeof(WorkItemAttribute), false);
                                    if (atri != null && atri.Length > 0)
                                    {
                                        WorkItemAttribute a = atri[0];
                                        bool issingleton = a.Singleton || a.GlobalSingleton;
                                        tmde &= !issingleton;
                                        tmde2 &= !issingleton;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Helper.TraceError(ReportsOPCodes.Workflow, ex);
                                }
                            }

                            if (tmde2)
                            {
                                this.m_CalcWIToDestroyonTerminate.Add(word);
                            }

                            if (tmde)
                            {
                                this.m_CalcWIToDestroy.Add(word);
                            }

                            // A component that returns Cancel stops processing. The own result
                            // becomes the larger numeric value of both results. Without a cancel,
                            // an error message in the job collection also stops.
                            this.m_StopProccessing = word.WorkItemResult == WorkItemResult.Cancel;
                            this.WorkItemResult = (WorkItemResult)Math.Max((int)this.WorkItemResult, (int)word.WorkItemResult);
                            if (!this.m_StopProccessing)
                            {
                                if (this.m_JobDefinition != null)
                                {
                                    Guard.ArgumentNotNull(this.m_JobDefinition.MessageCollection, "m_JobDefinition.MessageCollection");
                                    this.m_StopProccessing = this.m_JobDefinition.MessageCollection.ContainsSeverity("Error", true);
                                }
                                else
                                {
                                    // Without a job definition the component's result cannot be
                                    // checked, so processing stops.
                                    Helper.TraceError(ReportsOPCodes.Workflow, "CreateComponentFromNode(m_JobDefinition==null) wurde abgebrochen??");
                                    this.m_StopProccessing = true;
                                }
                            }

                            retVal = word;
                        }
                        break;

                    case "Service":
                    default:
                        // Resolves the registered type by name, takes that type's interface of the
                        // same name, and returns the service registered for that interface. Each
                        // guard throws when a step yields null.
                        ITypeCatalog typ = this.Services.Get<ITypeCatalog>();
                        Guard.ArgumentNotNull(typ, "can't get TypeCatalog");
                        Type reqtype = typ.GetRegisteredType(compName);
                        Guard.ArgumentNotNull(reqtype, "did't get realtype");
                        Type iret = reqtype.GetInterface(compName);
                        Guard.ArgumentNotNull(iret, "did't get interfacetype");
                        retVal = this.Services.Get(iret);
                        break;
                }                

                traceScope.Done();

                return retVal;
            }
        }

        private void CreateData()
        {
            using (new TimerHelper("CreateData"))
            {
                XPathNavigator BindingsNode = this.Node.CreateNavigator().SelectSingleNode("./Bindings");     

                XPathNavigator DataComponentsNode = this.Node.CreateNavigator().SelectSingleNode("./DataComponents");
                if (DataComponentsNode != null)
                {
                    // Each DataComponents/Component runs in document order. A missing DataMode
                    // attribute counts as DataWithReport; Enum.Parse ignores case and accepts
                    // comma lists; an unknown name throws, and RunData handles that.
                    foreach (XPathNavigator compOrg in DataComponentsNode.Select("./Component")) 
                    {
                        // im Component kann das Setzen des DataMode-Attributs vergessen worden sein, deswegen Default setzen 
                        string dataMode = compOrg.GetAttribute("DataMode", "");
                        DataModes dataModeThis = DataModes.DataWithReport;
                        if (!string.IsNullOrEmpty(dataMode))
                        {
                            dataModeThis = (DataModes)Enum.Parse(typeof(DataModes), dataMode, true);
                        }

                        // The parent is the top-level work item by default, this instance with
                        // ThisWI, or the parent with ParentWI; ParentWI wins when both are given.
                        UseParentSelector whichparent = UseParentSelector.TopLevel;

                        if ((dataModeThis & DataModes.ThisWI) == DataModes.ThisWI)
                        {
                            whichparent = UseParentSelector.This;
                        }

                        if ((dataModeThis & DataModes.ParentWI) == DataModes.ParentWI)
                        {
                            whichparent = UseParentSelector.Parent;
                        }

                        // The selector bits are removed before the comparison. For example,
                        // "DataWithReport, ThisWI" runs with this instance as parent whenever the
                        // job's DataMode includes DataWithReport.
                        dataModeThis = dataModeThis & ~(DataModes.ThisWI | DataModes.ParentWI);

                        if ((int)(m_JobDefinition.DataMode & dataModeThis) > 0)
                        {
                            this.CreateComponentFromNode(compOrg, whichparent,true);
                        }

                        // A stop or Break after any component ends the loop and terminates the
                        // tracked calculation items, so later components do not run.
                        if (this.m_StopProccessing || this.WorkItemResult == WorkItemResult.Break)
                        {
                            this.TerminateCalcs();
                            return;
                        }
                    } 
                }
            }
        }

        private void CreateOutputComponent()
        {
            // Uses the same substring match on JobType as RunData. Without a matching Engine, no
            // engine and no smart part are set.
            XPathNavigator EngineNode = this.Node.CreateNavigator().SelectSingleNode("./Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job.ToString() + "')]");
            if (EngineNode != null)
            {
                this.m_PrintEngine = this.CreateComponent(EngineNode);

                this.m_PrintSmartPart = this.m_PrintEngine as ISmartPart;
            }
        }

        private void ExecuteService()
        {
            XPathNavigator EngineNode = this.Node.CreateNavigator().SelectSingleNode("./Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job.ToString() + "')]");
            if (EngineNode != null)
            {
                object EngineNodeComponent = this.CreateComponent(EngineNode);

                XPathNavigator ComponentNode = EngineNode.SelectSingleNode("./Component");
                if (ComponentNode == null)
                {
                    return;
                }

                string method = ComponentNode.GetAttribute("Method", "");
                EngineNodeComponent.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, EngineNodeComponent, new object[] { });
            }
        }

        protected override void OnTerminated()
        {
            // Work items kept for the whole lifetime are terminated first, and the list is set to
            // null.
            if (this.m_CalcWIToDestroyonTerminate != null)
            {
                foreach (WorkItem wi in this.m_CalcWIToDestroyonTerminate)
                {
                    wi.Terminate();
                }

                this.m_CalcWIToDestroyonTerminate.Clear();
                this.m_CalcWIToDestroyonTerminate = null;
            }

            TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "OnTerminated");
            try
            {
                // Full teardown, including tool windows and deck container.
                this.DestroyViews(false);

                if (this.m_JobDefinition != null && this.m_JobDefinition.Node != null)
                {
                    try
                    {
                        XPathNavigator NodeForKill = this.m_JobDefinition.Node.CreateNavigator();
                        try
                        {
                            if (this.m_Workspace != null && this.m_PrintSmartPart != null && this.m_Workspace.SmartParts != null && this.m_Workspace.SmartParts.Contains(this.m_PrintSmartPart))
                            {
                                this.m_Workspace.Hide(this.m_PrintSmartPart);
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.TraceError(ReportsOPCodes.Workflow, ex);
                        }

                        // einzige Stelle aus der RemoveDoc gerufen wird   
                        if ((this.m_JobDefinition.PrintManager != null) && this.m_PrintDocAdded) 
                        {
                            this.m_PrintDocAdded = false;
                            this.m_JobDefinition.PrintManager.RemoveDoc(NodeForKill);
                        }
                    }
                    catch
                    {
                        // das Dokument gab es anscheinend schon nicht mehr,
                        // aber das hatte wohl keine weiteren Konsequenzen
                    }

                    // Dropping the definition makes later use of members that dereference it
                    // throw.
                    this.m_JobDefinition = null;
                }

                base.OnTerminated();

                this.m_PrintSmartPart = null;
                this.m_Deckworkspace = null;
                this.m_ToolEigenschaftenWindow = null;
                this.m_OutputPropertyToolWindow = null;
                this.m_WorkItemManager = null;
                this.m_DataQualityExplorerWorkitem = null;

                this.m_Workspace = null;

                if (this.m_CalcWIToDestroy != null)
                {
                    this.m_CalcWIToDestroy.Clear();
                }

                this.m_CalcWIToDestroy = null;
                this.m_DataQualityExplorerWorkitem = null; 
                this.m_DataThread = null;
                this.m_HelpExplorer = null;
                this.m_LastNewWPrintWorkItem = null;
                this.m_OutputPropertyWorkItem = null;
                this.m_PrintEngine = null;
                this.m_PrintManagerFactory = null;
                this.m_PrintSmartPart = null;
                this.m_PropertyWorkItem = null;
                this.m_ToolEigenschaftenWindow = null;
                this.m_ToolWindowHost = null;
                this.m_UseCaseLockingManager = null;
                this.m_VariablenService = null;
                this.m_WorkItemManager = null;
                this.m_Workspace = null;
                this.m_MessageManager = null;

                traceScope.Done();
            }
            finally
            {
                traceScope.Dispose();
            }
        }
        #endregion
        #region Meldungen

        public void GetCollection(IMessageCollection collection, IMessageCollection commonCollection, ref int countAusw, ref int countWithMess, ref int countWithError, ref int countWithInfo, bool messageAfter)
        {
            if (this.JobDefinition.MessageCollection != null)
            {
                // A Reports node becomes one group message (PaketID as id, Name as text) holding
                // its children's groups. The group is added only when it is not empty, and the
                // method returns without the generic child loop at the end.
                if (this.JobDefinition.Node.CreateNavigator().Name == "Reports")
                {
                    XPathNavigator reps = this.JobDefinition.Node.CreateNavigator();

                    IMessageObject mo = this.MessageManager.CreateMessageObject(reps.GetAttribute("PaketID", ""));
                    mo.Text = reps.GetAttribute("Name", "");

                    foreach (KeyValuePair<string, WorkItem> item in this.WorkItems)
                    {
                        PrintWorkItem PW = item.Value as PrintWorkItem;
                        if (PW != null)
                        {
                            // With messageAfter, children with Continue, Wiederhole, Cancel or
                            // Break all contribute. Without it, Cancel children are left out.
                            if (messageAfter)
                            {
                                if (PW.WorkItemResult == WorkItemResult.Continue ||
                                    PW.WorkItemResult == WorkItemResult.Wiederhole ||
                                    PW.WorkItemResult == WorkItemResult.Cancel)
                                {
                                    PW.GetCollection(mo.Messages, commonCollection, ref countAusw, ref countWithMess, ref countWithError, ref countWithInfo, messageAfter);
                                    continue;
                                }
                            }

                            if (PW.WorkItemResult == WorkItemResult.Continue ||
                                PW.WorkItemResult == WorkItemResult.Wiederhole ||
                                PW.WorkItemResult == WorkItemResult.Break)
                            {
                                PW.GetCollection(mo.Messages, commonCollection, ref countAusw, ref countWithMess, ref countWithError, ref countWithInfo, messageAfter);
                            }
                        }
                    }

                    if (mo.Messages.Count > 0)
                    {
                        collection.Add(mo);
                    }

                    return;
                }
                else if (this.JobDefinition.Node.CreateNavigator().Name == "Report")
                {
                    // A Report node counts as one report and collects the messages of its job
                    // collection plus the top-level per-report collection under its RuntimeGUID.
                    XPathNavigator rep = this.JobDefinition.Node.CreateNavigator();
                    string helperguid = rep.GetAttribute("RuntimeGUID", "");
                    string name = rep.GetAttribute("Name", "");
                    countAusw++;

                    Hashtable MessageCollectionForOneReport = GetTopLevelWorkItem(this).State["Torderel.Irw.SystemComponents.Reports.MessageCollectionForOneReport"] as Hashtable;
                    IMessageObject mo = this.MessageManager.CreateMessageObject(helperguid);

                    mo.Text = name;

                    foreach (IMessageObject mob in this.JobDefinition.MessageCollection)
                    {
                        this.AddMessageObject(mo.Messages, commonCollection, mob);
                    }

                    if (MessageCollectionForOneReport != null && MessageCollectionForOneReport.Count > 0)
                    {
                        IMessageCollection thisCollection = MessageCollectionForOneReport[helperguid] as IMessageCollection;
                        if (thisCollection != null)
                        {
                            foreach (IMessageObject mob in thisCollection)
                            {
                                this.AddMessageObject(mo.Messages, commonCollection, mob);
                            }
                        }
                    }

                    // Classification per report: any error counts under countWithError. Otherwise
                    // a warning counts under countWithMess, and otherwise the report counts under
                    // both countWithInfo and countWithMess. For example, a report with only info
                    // messages raises both counters by 1.
                    if (mo.Messages.Count > 0)
                    {
                        if (mo.Messages.ContainsSeverity("Error", true))
                        {
                            countWithError++;
                        }
                        else if (mo.Messages.ContainsSeverity("Warning", true))
                        {
                            countWithMess++;
                        }
                        else
                        {
                            countWithInfo++;
                            countWithMess++;
                        }

                        collection.Add(mo);
                    }
                }
            }

            // Reached for Report nodes, for other node names and for a null message collection; it
            // recurses into every PrintWorkItem child with the same collections.
            foreach (KeyValuePair<string, WorkItem> item in this.WorkItems)
            {
                PrintWorkItem PW = item.Value as PrintWorkItem;
                if (PW != null)
                {
                    PW.GetCollection(collection, commonCollection, ref countAusw, ref countWithMess, ref countWithError, ref countWithInfo, messageAfter);
                }
            }
        }

        /// <summary>
        /// Ein Common und/oder normalen Meldungen zusammenstellen   
        /// </summary>
        /// <param name="groupCollection"></param>
        /// <param name="commonCollection"></param>
        /// <param name="messageObject"></param>
        private void AddMessageObject(IMessageCollection groupCollection, IMessageCollection commonCollection, IMessageObject messageObject)
        {
            // Switched-off messages are dropped completely and their text is not touched.
            if (messageObject.IsTurnedOff)
            {
                return;
            }

            // Messages marked HideDuplicates go only into the common collection, once for each
            // pair of MessageId and trimmed text. They are dropped when no common collection is
            // given.
            if (messageObject.HideDuplicates)
            {
                if (commonCollection != null)
                {
                    IMessageObject existingCommonObject = null;
                    foreach (IMessageObject tmpCommonObject in commonCollection)
                    {
                        if (tmpCommonObject.MessageId == messageObject.MessageId)
                        {
                            if (tmpCommonObject.TextWithReplacedParameters.Trim() == messageObject.TextWithReplacedParameters.Trim())
                            {
                                existingCommonObject = tmpCommonObject;
                                break;
                            }
                        }
                    }

                    if (existingCommonObject == null)
                    {
                        commonCollection.Add(messageObject);
                    }
                }
            }
            else
            {
                groupCollection.Add(messageObject);
            }

            // The text is replaced by its trimmed, parameter-filled form, also for duplicates that
            // were not added.
            string trani = messageObject.TextWithReplacedParameters.Trim();
            messageObject.Text = trani;
        }

        /// <summary>
        /// Sammelmeldung auslösen  
        /// </summary>
        /// <param name="messageAfter"></param>
        /// <returns></returns>
        private bool ShowSammelMeldung(bool messageAfter)
        {
            using (ComplexWaitingHider waitingHider = new ComplexWaitingHider())
            {
                try
                {
                    IMessageObject messageThis = this.MessageManager.CreateMessageObject(string.Empty);
                    IMessageCollection commonCollection = this.MessageManager.CreateMessageCollection();

                    int countAusw = 0, countAuswWithMess = 0, countAuswWithError = 0, countAuswWithInfo = 0;

                    // die Protokolleinträge der WI's zusammensammeln  
                    this.GetCollection(commonCollection, messageThis.Messages, ref countAusw, ref countAuswWithMess, ref countAuswWithError, ref countAuswWithInfo, messageAfter);

                    // im Schleifenmodus die Meldungen beim PrintManager sammeln
                    IPrintManager pm = this.m_JobDefinition.PrintManager;
                    if (pm != null)
                    {
                        // In loop mode with messageAfter, messages are only added to the print
                        // manager's loop collections. OutputLoop shows them once at the loop end,
                        // and this returns false without a dialog.
                        if (pm.IsLoopModus)
                        {
                            if (messageAfter)
                            {
                                if (pm.MessageCollectionLoop == null)
                                {
                                    pm.MessageCollectionLoop = this.MessageManager.CreateMessageCollection();
                                }

                                if (pm.CommonMessageCollectionLoop == null)
                                {
                                    pm.CommonMessageCollectionLoop = this.MessageManager.CreateMessageCollection();
                                }

                                if (pm.MessageCollectionLoop != null)
                                {
                                    foreach (IMessageObject mo in commonCollection)
                                    {
                                        pm.MessageCollectionLoop.Add(mo);
                                    }
                                }

                                if (pm.CommonMessageCollectionLoop != null)
                                {
                                    foreach (IMessageObject mo in messageThis.Messages)
                                    {
                                        pm.CommonMessageCollectionLoop.Add(mo);
                                    }
                                }

                                return false;
                            }
                        }
                    }

                    // Summary choice: messageAfter gives 30005 (code 4); errors in every report
                    // give 30002 (1); errors in some reports give 30003 with counts (3); otherwise
                    // 30003 (2). With only common messages, countAusw is 0 and 0 >= 0 gives code
                    // 1.
                    if (commonCollection.Count > 0 || messageThis.Messages.Count > 0)
                    {
                        int intres = 0;
                        IMessageObject messageSummary;

                        messageThis.Text = "Allgemeine Meldungen";

                        if (messageAfter)
                        {
                            intres = 4;
                            messageSummary = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.30005", MessageNotFoundBehaviour.DefaultValue);
                        }
                        else if (countAuswWithError >= countAusw)
                        {
                            intres = 1;
                            messageSummary = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.30002", MessageNotFoundBehaviour.DefaultValue);
                        }
                        else if (countAuswWithError > 0)
                        {
                            intres = 3;
                            messageSummary = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.30003", MessageNotFoundBehaviour.DefaultValue);
                            messageSummary.SetTextParams(countAuswWithError, countAusw, countAuswWithInfo);
                        }
                        else
                        {
                            intres = 2;
                            messageSummary = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.30003", MessageNotFoundBehaviour.DefaultValue);
                            messageSummary.SetTextParams(countAuswWithError, countAusw, countAuswWithInfo);
                        }

                        // The common messages come first as a group titled "Allgemeine Meldungen",
                        // followed by the report groups.
                        if (messageThis.Messages.Count > 0)
                        {
                            IResourceDataManager mana = this.RootWorkItem.Services.Get<IResourceDataManager>();
                            messageSummary.Messages.Add(messageThis);
                        }

                        // auf jeden Fall  
                        foreach (IMessageObject mess in commonCollection)
                        {
                            messageSummary.Messages.Add(mess);
                        }

                        IMessageCollection thesemessages;

                        thesemessages = this.MessageManager.CreateMessageCollection();
                        thesemessages.Add(messageSummary);

                        // When a Reports child has both Topic and Workflow attributes and the
                        // connector plug-in is not yet active, the plug-in is loaded and the
                        // messages are logged through the workflow manager instead of a dialog.
                        if (m_JobDefinition != null && m_JobDefinition.Node != null)
                        {
                            XPathNavigator containernavigator = m_JobDefinition.Node.CreateNavigator().SelectSingleNode("./Reports");
                            if (containernavigator != null)
                            {
                                string topicname = containernavigator.GetAttribute("Topic", "");
                                if (!string.IsNullOrEmpty(topicname))
                                {
                                    string a4malname = containernavigator.GetAttribute("Workflow", "");
                                    if (!string.IsNullOrEmpty(a4malname))
                                    {
                                        IPlugInManager pilotmanager = this.Services.Get<IPlugInManager>(true);
                                        if (!pilotmanager.IsPlugInActive("Torderel.Irw.Workflow.Connector"))
                                        {
                                            pilotmanager.LoadPlugIn("Torderel.Irw.Workflow.Connector");
                                            pilotmanager.ActivatePlugIns();

                                            IWorkflowManager lwoflow = this.Services.Get<IWorkflowManager>();
                                            if (lwoflow != null)
                                            {
                                                lwoflow.Log(a4malname, topicname, messageSummary.Messages);

                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Aktivierung des IRW-Formulars
                        try
                        {
                            // Brings the active top window forward before the modal list; failures
                            // are ignored.
                            Torderel.Framework.Interop.WinApi.WindowsMgt.Windowing.BringWindowToTop(Helper.GetActiveTopWindow(m_Workspace).Handle);
                        }
                        catch
                        { }

                        MessageResult res = this.MessageManager.Show<MessageResult>(this, thesemessages, this.GetMessageCategoryKey("ModalListMessageListener"));

                        // Codes 1 and 4 return true. Codes 2 and 3 return false when the list was
                        // closed with Cancel and true otherwise.
                        switch (intres)
                        {
                            case 1:
                                return true;
                            case 2:
                            case 3:
                                if (res == MessageResult.Cancel)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            case 4:
                                return true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    Helper.TraceError(ReportsOPCodes.Workflow, exc);
                }
            }

            // No messages, or an exception while building the summary, gives false.
            return false;
        }

        public static bool ShowSammelMeldungLoopManager(UIWorkItem wItem, IMessageManager messageManager, IMessageCollection messageCollection, IMessageCollection commonMessageCollection, string messageCategory)
        {
            using (ComplexWaitingHider waitingHider = new ComplexWaitingHider())
            {
                try
                {
                    // The common loop messages form an "Allgemeine Meldungen" group, and all
                    // report messages follow under summary 30005. The method returns true only
                    // when a dialog was shown.
                    IMessageObject messageThis = messageManager.CreateMessageObject(string.Empty);

                    if (messageCollection.Count > 0 || commonMessageCollection.Count > 0)
                    {
                        messageThis.Text = "Allgemeine Meldungen";

                        IMessageObject messageSummary = messageManager.GetMessageObject("Torderel.Irw.Basis.30005", MessageNotFoundBehaviour.DefaultValue);

                        if (commonMessageCollection.Count > 0)
                        {
                            foreach (IMessageObject commonMess in commonMessageCollection)
                            {
                                messageThis.Messages.Add(commonMess);
                            }

                            messageSummary.Messages.Add(messageThis);
                        }

                        // auf jeden Fall  
                        foreach (IMessageObject mess in messageCollection)
                        {
                            messageSummary.Messages.Add(mess);
                        }

                        IMessageCollection thesemessages = messageManager.CreateMessageCollection();
                        thesemessages.Add(messageSummary);

                        messageManager.Show<MessageResult>(wItem, thesemessages, messageCategory);

                        return true;
                    }
                }
                catch (Exception exc)
                {
                    Helper.TraceError(ReportsOPCodes.Workflow, exc);
                }
            }

            return false;
        }

        public static IEnumerable<WorkItemBase> GetAllChildWorkitems(WorkItem parent)
        {
            // Lazy depth-first traversal: each child comes before its own descendants. Every child
            // must derive from WorkItemBase, or the cast throws during enumeration.
            foreach (KeyValuePair<string, WorkItem> item in parent.WorkItems)
            {
                if (item.Value != null)
                {
                    WorkItemBase PW = (WorkItemBase)item.Value;
                    yield return PW;

                    foreach (WorkItemBase pl in GetAllChildWorkitems(item.Value))
                    {
                        yield return pl;
                    }
                }
            }
        }
        #endregion

        public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
        {
            // Passes the own context to the children and does not use the given change info.
            this.RefreshChildWorkItemsBecauseOfContextChanged(this.Context);
        }

        public void RefreshBecauseOfBestandChanged(RefreshInfo refreshInfo)
        {
            this.RefreshChildWorkItemsBecauseOfBestandChanged(refreshInfo);
        }
        #region Actionbehandlung

        /// <summary>
        /// Aktualisiert den Status der IWorkItem.Eigenschaften Action
        /// </summary>
        /// <param name="status"></param>
        [ActionStatusAttribute("View.PropertiesPanel")]
        public void OnActionStatusEigenschaften(CommandStatusQueryResult status)
        {
            if (this.Status == WorkItemStatus.Terminated)
            {
                return;
            }

            // Active only with a properties window or a preview job, while the use case is active
            // and a property work item exists.
            if (this.canDoActions && (status != null))
            {
                if (this.IsUseCaseActive && (m_PropertyWorkItem != null))
                {
                    ActionStatusDefault.SetActive(status);
                    return;
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                    return;
                }
            }
        }

        /// <summary>
        /// Zeigt das Eigenschaftentoolwindow.
        /// </summary>
        [ActionTargetAttribute("View.PropertiesPanel")]
        public void OnShowEigenschaften()
        {
            if (!this.IsUseCaseActive)
            {
                return;
            }

            // Reassigns CurrentReport to its own value, which runs that property's setter again on
            // the shown window.
            if (this.Status != WorkItemStatus.Terminated && m_PropertyWorkItem != null && this.m_ToolEigenschaftenWindow != null)
            {
                this.m_ToolEigenschaftenWindow.Visible = true;
                (m_PropertyWorkItem as IPropertyWorkItem).CurrentReport = (m_PropertyWorkItem as IPropertyWorkItem).CurrentReport;
            }
        }

        private bool canDoActions
        {
            get
            {
                // Actions work when a properties window exists or the job is a preview.
                return (m_ToolEigenschaftenWindow != null) || ((m_JobDefinition != null) && (m_JobDefinition.Job == JobTypes.Preview));
            }
        }

        [ActionTargetAttribute("File.WindowContentExport")]
        public void OnActionMenuPopUpWindowContentExport()
        {
            this.BeforePopup();
        }

        [ActionTargetAttribute("File.WindowContent")]
        public void OnActionMenuPopUpWindowContent()
        {
            this.BeforePopup();
        }

        [ActionTargetAttribute("File.PassOn")]
        public void OnActionMenuPopUpPassOn()
        {
            this.BeforePopup();
        }

        private void BeforePopup()
        {
            // Re-detects the installed tools before a submenu opens, then re-queries all statuses
            // so that OnActionStatus4PassTo sees the current state.
            this.PrintManagerFactory.DetermineInstalledTools();
            this.ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// Aktualisiert den Status der IWorkItem.Eigenschaften Action
        /// </summary>
        /// <param name="status"></param>
        [ActionStatusAttribute("Torderel.Irw.View.AusgabesteuerungPanel")]
        public void OnActionStatusProperties(CommandStatusQueryResult status)
        {
            if (this.Status == WorkItemStatus.Terminated || this.Context == null)
            {
                return;
            }

            if (this.UseCaseLockingManager != null)
            {
                // The lock check may change the status before the active/inactive decision below.
                this.UseCaseLockingManager.VerifyIAMLock(status.CommandName, this.Context, status);
            }

            if (this.m_OutputPropertyToolWindow != null)
            {
                ActionStatusDefault.SetActive(status);
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }

        /// <summary>
        /// Zeigt das Eigenschaftentoolwindow.
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.View.AusgabesteuerungPanel")]
        public void OnShowProperties()
        {
            if (this.Status == WorkItemStatus.Terminated || this.Context == null)
            {
                return;
            }

            if (!this.IsUseCaseActive)
            {
                return;
            }

            // The variant with exception throws when the use case is locked for this command, so
            // the window is not shown.
            this.UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.View.AusgabesteuerungPanel", this.Context);

            if (this.Status != WorkItemStatus.Terminated && this.m_OutputPropertyToolWindow != null)
            {
                this.m_OutputPropertyToolWindow.Show();
            }
        }

        /// <summary>
        /// Aktualisiert den Status des AusgabesteuerungPanel.anzeigen/ausblenden.
        /// </summary>
        /// <param name="status"></param>
        [ActionStatusAttribute("Torderel.Irw.View.ShowOrHideAusgabesteuerungPanel")]
        public void OnShowOrHideAusgabesteuerungPanel(CommandStatusQueryResult status)
        {
            if (this.Status == WorkItemStatus.Terminated || this.Context == null)
            {
                return;
            }

            if (this.UseCaseLockingManager != null)
            {
                this.UseCaseLockingManager.VerifyIAMLock(status.CommandName, this.Context, status);
            }

            if (this.m_OutputPropertyToolWindow != null)
            {
                ActionStatusDefault.SetActive(status);
                status.IsChecked = this.m_OutputPropertyToolWindow.Visible;
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }

        /// <summary>
        /// Blendet die Ausgabesteuerungs Fremdeigenschaften Toolwindow ein/aus.
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.View.ShowOrHideAusgabesteuerungPanel")]
        public void OnShowOrHideAusgabesteuerungPanel()
        {
            if (this.Status == WorkItemStatus.Terminated || this.Context == null)
            {
                return;
            }

            if (!this.IsUseCaseActive)
            {
                return;
            }

            this.UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.View.ShowOrHideAusgabesteuerungPanel", this.Context);

            if (this.Status != WorkItemStatus.Terminated && this.m_OutputPropertyToolWindow != null)
            {
                // Toggles visibility; showing the window also pins it.
                if (this.m_OutputPropertyToolWindow.Visible)
                {
                    this.m_OutputPropertyToolWindow.Visible = false;
                }
                else
                {
                    this.m_OutputPropertyToolWindow.Show();
                    this.m_OutputPropertyToolWindow.Pinned = true;
                }
            }
        }

        /// <summary>
        /// Aktualisiert den Status des PropertyPanel.anzeigen/ausblenden.
        /// </summary>
        /// <param name="status"></param>
        [ActionStatusAttribute("Torderel.Irw.View.ShowOrHidePropertyPanel")]
        public void OnActionStatusShowOrHidePropertyPanel(CommandStatusQueryResult status)
        {
            if (this.Status == WorkItemStatus.Terminated || this.Context == null)
            {
                return;
            }

            if (this.UseCaseLockingManager != null)
            {
                this.UseCaseLockingManager.VerifyIAMLock(status.CommandName, this.Context, status);
            }

            if (this.m_ToolEigenschaftenWindow != null)
            {
                ActionStatusDefault.SetActive(status);
                status.IsChecked = this.m_ToolEigenschaftenWindow.Visible;
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }

        /// <summary>
        /// Blendet die Eigenschaftentoolwindow ein/aus.
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.View.ShowOrHidePropertyPanel")]
        public void OnShowOrHidePropertyPanel()
        {
            if (this.Status == WorkItemStatus.Terminated || this.Context == null)
            {
                return;
            }

            if (!this.IsUseCaseActive)
            {
                return;
            }

            this.UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.View.ShowOrHidePropertyPanel", this.Context);

            if (this.Status != WorkItemStatus.Terminated && this.m_ToolEigenschaftenWindow != null)
            {
                if (this.m_ToolEigenschaftenWindow.Visible)
                {
                    this.m_ToolEigenschaftenWindow.Visible = false;
                }
                else
                {
                    this.m_ToolEigenschaftenWindow.Show();
                    this.m_ToolEigenschaftenWindow.Pinned = true;
                }

                // Re-queries all statuses so the checked state of the menu entry follows the
                // window.
                this.ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// Aktualisiert den Status der File.Print IAction.
        /// </summary>
        /// <param name="result"></param>
        [ActionStatusAttribute("Torderel.Irw.Common.Report.ReportPassToStarWriter")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToWord")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportPDFOnline")]
        [ActionStatusAttribute("File.Preview")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.ExportPDF")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.ExportRTF")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.ExportDokOrg")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.PassToStarWriter")]
        [ActionStatusAttribute("File.Print")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.ExportBelegverwaltung")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.ExportTxt")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.Email")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.ExportExcel")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.PassToExcel")]
        [ActionStatusAttribute("Torderel.Irw.Common.Report.ExportAusgabekorb")]
        public void OnActionStatusPrint(CommandStatusQueryResult result)
        {
            if ((this.Status == WorkItemStatus.Terminated) || (this.Context == null))
            {
                return;
            }

            // Forwarded calls can reach this instance again, and this flag stops such a second
            // entry.
            if (this.PrevendDoubleExec)
            {
                return;
            }

            this.PrevendDoubleExec = true;

            try
            {
                if (this.canDoActions)
                {
                    ActionStatusDefault.SetActive(result);

                    if (this.UseCaseLockingManager != null)
                    {
                        this.UseCaseLockingManager.VerifyIAMLock(result.CommandName, this.Context, result);
                    }

                    Guard.ArgumentNotNull(result, "result is null");

                    // The query goes to the active print work item found below this one, or else
                    // to every PrintWorkItem child. Only an instance without such children applies
                    // its own rules.
                    PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(this);
                    if (pwi != null)
                    {
                        pwi.OnActionStatusPrint(result);
                    }
                    else
                    {
                        ICollection<WorkItem> foundWIs = this.WorkItems.FindByType(typeof(PrintWorkItem));
                        foreach (PrintWorkItem pwi2 in foundWIs)
                        {
                            pwi2.OnActionStatusPrint(result);
                        }

                        if (foundWIs.Count == 0)
                        {
                            // During a preview, File.Preview is disabled once an engine is active.
                            if (m_JobDefinition.Job == JobTypes.Preview &&
                               result.CommandName == "File.Preview")
                            {
                                if (IsEngineActive)
                                    ActionStatusDefault.SetInactive(result);
                            }

                            WorkItem ParentWI = GetTopLevelWorkItem(this);
                            // Under a top-level PrintNowWorkItem, a command is disabled when the
                            // report has no engine for its output format.
                            if (this.JobDefinition.Node != null && ParentWI != null && ParentWI is PrintNowWorkItem)
                            {
                                if (!CheckActionPossible(JobDefinition.Node.CreateNavigator(), result.CommandName))
                                {
                                    ActionStatusDefault.SetInactive(result);
                                }
                            }

                            OnActionStatus4PassTo(PrintManagerFactory, result);

                            if (result.CommandName == "Torderel.Irw.Common.Report.ExportPDF" && this.m_JobDefinition != null && m_JobDefinition.PrintManager != null)
                            {
                                string pdfparamsetname = this.m_JobDefinition.PrintManager.PdfParamSetName;
                                IPresentation p = this.PresentationManager.GetPresentation("Torderel.Irw.Common.Report.ExportPDF", this.RootWorkItem);

                                // Appends an ellipsis unless the name already ends with a dot. For
                                // example, "Standard" becomes "Standard...", and the menu text
                                // changes only when it differs.
                                if (!pdfparamsetname.EndsWith(".")) pdfparamsetname += "...";

                                if (p != null && !string.IsNullOrWhiteSpace(pdfparamsetname) && p.Text != pdfparamsetname)
                                {
                                    p.Text = pdfparamsetname;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (this.m_JobDefinition != null && m_JobDefinition.Job == JobTypes.Preview &&
                        result.CommandName == "File.Preview")
                    {
                        ActionStatusDefault.SetInactive(result);
                    }
                }

                // For fibu and kost, the receipt-management export is visible exactly when it is
                // configured as active, and PDF-online exactly when it is not. Every other
                // application hides PDF-online.
                if (this.m_JobDefinition != null && !String.IsNullOrWhiteSpace(this.m_JobDefinition.Application)
                    && (this.m_JobDefinition.Application.ToLower() == "fibu" || this.m_JobDefinition.Application.ToLower() == "kost"))
                {
                    bool isBelVeActive = ReportServer.GetConfigValue<bool>("isBelegverwaltungActive");
                    if (result.CommandName == "Torderel.Irw.Common.Report.ExportBelegverwaltung")
                    {
                        result.Visible = isBelVeActive;
                    }
                    else if (result.CommandName == "Torderel.Irw.Common.Report.ExportPDFOnline")
                    {
                        result.Visible = !isBelVeActive;
                    }
                }
                else
                {
                    if (result.CommandName == "Torderel.Irw.Common.Report.ExportPDFOnline")
                        result.Visible = (false);
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, ex);
            }
            finally
            {
                this.PrevendDoubleExec = false;
            }
        }

        /// <summary>
        /// Deaktivert die Buttonaktion fürs Passto nicht vorhandene Office Produkte   
        /// </summary>
        /// <param name="pmf"></param>
        /// <param name="result"></param>
        internal static void OnActionStatus4PassTo(IPrintManagerFactory pmf, CommandStatusQueryResult result)
        {
            // An uninstalled pass-to target is hidden, and any other uninstalled tool only
            // disabled. Unknown commands map to Print.
            JobTypes jt = PrintWorkItem.GetJobFromAction(result.CommandName);
            if (pmf.IsToolInstalled(jt) == false)
            {
                if (jt == JobTypes.PassToExcel || jt == JobTypes.PassToWord || jt == JobTypes.PassToSw ||
                    jt == JobTypes.PassToMail)
                {
                    ActionStatusDefault.SetInvisible(result);
                }
                else
                {
                    ActionStatusDefault.SetInactive(result);
                }
            }
        }

        internal static bool CheckActionPossible(XPathNavigator report, string action)
        {
            // Print is always possible. Other actions need an Engine whose JobType contains the
            // engine type name; for example, PassToWord needs an RTF engine.
            JobTypes jt = PrintWorkItem.GetJobEngineFromAction(action);
            if (jt == JobTypes.Print)
            {
                return true;
            }

            XPathNavigator engine = report.SelectSingleNode("Engines/Engine[contains(@JobType,'" + jt.ToString() + "')]");
            return !(engine == null);
        }

        /// <summary>
        /// Liefert den Auswertungsunter-/Job-Typ zu einer Action.
        /// </summary>
        /// <param name="action">Referenziert die Action.</param>
        /// <returns>Liefert den Auswertungsunter-/Job-Typ.</returns>
        public static JobTypes GetJobFromAction(string action)
        {
            // Jobtyp ist initial immer der Print, da sich die einzelnen Actions diesen teilen.

            JobTypes jobtype = JobTypes.Print;

            // Maps a command name to the job type that is run. Unknown names keep Print.
            switch (action)
            {
                case "Torderel.Irw.Common.Report.ExportPDF":
                    jobtype = JobTypes.PDF;
                    break;

                case "Torderel.Irw.Common.Report.Email":
                    jobtype = JobTypes.ExportEmail;
                    break;

                case "Torderel.Irw.Common.Report.ExportBelegverwaltung":
                    jobtype = JobTypes.ExportBelegverwaltung;
                    break;

                case "Torderel.Irw.Common.Report.ExportDokOrg":
                    jobtype = JobTypes.ExportDokOrg;
                    break;

                case "Torderel.Irw.Common.Report.ExportExcel":
                    jobtype = JobTypes.XLS;
                    break;

                case "Torderel.Irw.Common.Report.PassToExcel":
                    jobtype = JobTypes.PassToExcel;
                    break;

                case "Torderel.Irw.Common.Report.Browse":
                    jobtype = JobTypes.Browse;
                    break;

                case "Torderel.Irw.Common.Report.ExportRTF":
                    jobtype = JobTypes.PDF;
                    break;

                case "Torderel.Irw.Common.Report.PassToWord":
                    jobtype = JobTypes.PassToWord;
                    break;

                case "Torderel.Irw.Common.Report.ExportTxt":
                    jobtype = JobTypes.TXT;
                    break;

                case "Torderel.Irw.Common.Report.ReportPassToStarWriter":
                case "Torderel.Irw.Common.Report.PassToStarWriter":
                    jobtype = JobTypes.PassToSw;
                    break;

                case "Torderel.Irw.Common.Report.ExportPDFOnline":
                    jobtype = JobTypes.ExportPDFOnline;
                    break;

                case "Torderel.Irw.Common.Report.ExportAusgabekorb":
                    jobtype = JobTypes.ExportAusgabekorb;
                    break;
            }

            return jobtype;
        }

        public static JobTypes GetJobEngineFromAction(string action)
        {
            // Jobtyp ist initial immer der Print, da sich die einzelnen Actions diesen teilen.

            JobTypes jobtype = JobTypes.Print;

            // Maps a command name to the engine format it needs, so several exports share the PDF
            // engine and pass-to actions share the XLS or RTF engine. Unknown names keep Print.
            switch (action)
            {
                case "Torderel.Irw.Common.Report.ExportPDF":
                case "Torderel.Irw.Common.Report.Email":
                case "Torderel.Irw.Common.Report.ExportBelegverwaltung":
                case "Torderel.Irw.Common.Report.ExportDokOrg":
                case "Torderel.Irw.Common.Report.ExportAusgabekorb":
                    jobtype = JobTypes.PDF;
                    break;

                case "Torderel.Irw.Common.Report.ExportExcel":
                case "Torderel.Irw.Common.Report.PassToExcel":
                    jobtype = JobTypes.XLS;
                    break;

                case "Torderel.Irw.Common.Report.Browse":
                    jobtype = JobTypes.Browse;
                    break;

                case "Torderel.Irw.Common.Report.ExportRTF":
                case "Torderel.Irw.Common.Report.PassToWord":
                    jobtype = JobTypes.RTF;
                    break;

                case "Torderel.Irw.Common.Report.ExportTxt":
                    jobtype = JobTypes.TXT;
                    break;

                case "Torderel.Irw.Common.Report.ReportPassToStarWriter":
                    jobtype = JobTypes.PassToSw;
                    break;

                case "Torderel.Irw.Common.Report.ExportPDFOnline":
                    jobtype = JobTypes.ExportPDFOnline;
                    break;
            }

            return jobtype;
        }

        public void StartDoJob(JobTypes typ)
        {
            // Passes no action name, so no lock check runs.
            this.StartDoJob(null, typ);
        }

        private void StartDoJob(string action, JobTypes typ)
        {
            if (PrintWorkItem.PreventDoJobDoubleExec)
            {
                return;
            }

            PrintWorkItem.PreventDoJobDoubleExec = true;

            try
            {
                // A terminated instance, a missing context or a missing locking manager does
                // nothing; the finally block still resets the guard.
                if (this.Status == WorkItemStatus.Terminated || this.Context == null || this.UseCaseLockingManager == null)
                {
                    return;
                }

                if (!string.IsNullOrWhiteSpace(action))
                {
                    this.UseCaseLockingManager.VerifyIAMLockWithException(action, this.Context);
                }

                // When actions work, an inactive use case does nothing. Otherwise the request goes
                // to the active print work item found below this one or, if there is none, to
                // DoJob.
                if (this.canDoActions)
                {
                    if (!this.IsUseCaseActive)
                    {
                        return;
                    }

                    PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(this);
                    if (pwi != null)
                    {
                        pwi.StartDoJob(action, typ);
                    }
                    else
                    {
                        this.DoJob(typ);
                    }
                }
                else
                {
                    this.DoJob(typ);
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and shown in a dialog, so they never leave the action handler.
                Helper.TraceException(ReportsOPCodes.Workflow, ex);
                ExceptionInfoDialog.Show("Fehler", null, ex);
            }
            finally
            {
                PrintWorkItem.PreventDoJobDoubleExec = false;
            }
        }

        #region Actionbehandlung - Senden Methoden
        /// <summary>
        /// Methode für die Actionbehanlung von File.Preview
        /// </summary>
        [ActionTargetAttribute("File.Preview")]
        public void DoPreview()
        {
            this.StartDoJob("File.Preview", JobTypes.Preview);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von File.Print
        /// </summary>
        [ActionTargetAttribute("File.Print")]
        public void DoPrint()
        {
            this.StartDoJob("File.Print", JobTypes.Print);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.ExportPDF
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.ExportPDF")]
        public void DoExportPDF()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.ExportPDF", JobTypes.PDF);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.ExportDokOrg
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.ExportDokOrg")]
        public void DoExportDokOrg()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.ExportDokOrg", JobTypes.ExportDokOrg);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.ExportBelegverwaltung
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.ExportBelegverwaltung")]
        public void DoExportBelegverwaltung()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.ExportBelegverwaltung", JobTypes.ExportBelegverwaltung);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.PassToWord
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.PassToWord")]
        public void DoPassToWord()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.PassToWord", JobTypes.PassToWord);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.PassToExcel
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.PassToExcel")]
        public void DoPassToExcel()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.PassToExcel", JobTypes.PassToExcel);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.ExportExcel
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.ExportExcel")]
        public void DoExportExcel()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.ExportExcel", JobTypes.XLS);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.PassToStarWriter
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.PassToStarWriter")]
        public void DoPassToStarWriter()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.PassToStarWriter", JobTypes.PassToSw);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.ExportRTF
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.ExportRTF")]
        public void DoExportRTF()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.ExportRTF", JobTypes.RTF);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.ExportTxt
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.ExportTxt")]
        public void DoExportTxt()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.ExportTxt", JobTypes.TXT);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.Email
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.Email")]
        public void DoExportEmail()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.Email", JobTypes.ExportEmail);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.ExportPDFOnline
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.ExportPDFOnline")]
        public void DoPasstoPDFOnline()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.ExportPDFOnline", JobTypes.ExportPDFOnline);
        }

        /// <summary>
        /// Methode für die Actionbehanlung von Torderel.Irw.Common.Report.ExportAusgabekorb
        /// </summary>
        [ActionTargetAttribute("Torderel.Irw.Common.Report.ExportAusgabekorb")]
        public void DoExportAusgabekorb()
        {
            this.StartDoJob("Torderel.Irw.Common.Report.ExportAusgabekorb", JobTypes.ExportAusgabekorb);
        }

        #endregion
        private void DoJob(JobTypes jobtype)
        {
            // A browse job with a WertekontrolleWorkItem child hands the request to the first such
            // child.
            if (m_JobDefinition.Job == JobTypes.Browse)
            {
                var tmpchildwis = this.WorkItems.FindByType(typeof(WertekontrolleWorkItem));
                var enumerator = tmpchildwis.GetEnumerator();
                enumerator.Reset();
                if (enumerator.MoveNext())
                {
                    (enumerator.Current as WertekontrolleWorkItem).DoJob(jobtype);
                    return;
                }
            }

            // The new job is a copy with a changed job type. A preview from browse drops
            // Store_View, UKU and Help; every preview gets Preview and loses UKU; all other jobs
            // clear JobSub.
            JobDefinition tmpdef = new JobDefinition();
            tmpdef.Copy(this.JobDefinition);
            tmpdef.Job = jobtype;

            if (jobtype == JobTypes.Preview)
            {
                if (this.JobDefinition.Job == JobTypes.Browse)
                {
                    tmpdef.JobSub &= ~(JobSubTypes.Store_View | JobSubTypes.UKU | JobSubTypes.Help);
                }
                tmpdef.JobSub |= JobSubTypes.Preview;
                tmpdef.JobSub &= ~JobSubTypes.UKU;
            }
            else
            {
                tmpdef.JobSub = 0;
            }

            PrintNowWorkItem wi = (PrintNowWorkItem)m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");
            if (wi != null)
            {
                wi.Context = this.Context;

                // With a deck container the new job opens there. The exception is
                // browse-to-preview under a top-level PrintNowWorkItem, which opens in this
                // instance's own workspace.
                if (m_Deckworkspace != null)
                {
                    // wenn der Umschaltknopf gedrückt wird und man in der Bereichsübersicht hängt, führt kein Weg in die Vorschau zurück
                    WorkItem parent = GetTopLevelWorkItem(this);
                    if (this.JobDefinition.Job == JobTypes.Browse && jobtype == JobTypes.Preview && parent is PrintNowWorkItem)

                    {
                        wi.DefaultWorkspaceKey = ((IKeyedObject)this.m_Workspace).Key;
                    }
                    else
                    {
                        wi.DefaultWorkspaceKey = m_Deckworkspace.WorkspaceKey;
                    }
                }
                else
                {
                    wi.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
                }

                // Export and pass-to jobs (by enum name) show message 22023 for every application
                // except "kommunal". ExportPDFOnline is never affected, because its name contains
                // PDF and it is excluded in the second test.
                if (jobtype.ToString().StartsWith("Export") || jobtype.ToString().StartsWith("PassTo"))
                {
                    IPrintManagerBase prbase = tmpdef.PrintManager as IPrintManagerBase;

                    if (!this.JobDefinition.Application.Equals("kommunal", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (!jobtype.ToString().Contains("PDF") || (prbase != null && !prbase.PDFSecurityEnabled && (jobtype != JobTypes.ExportPDFOnline)))
                        {
                            IMessageCollection collc = this.MessageManager.CreateMessageCollection();

                            IMessageObject newmob = this.MessageManager.GetMessageObject("22023");
                            collc.Add(newmob);

                            this.MessageManager.Show(collc);
                        }
                    }
                }

                wi.SetJobDefinition(tmpdef);
                wi.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = tmpdef;
                wi.Run();
                // Every job except preview is terminated right after Run. A preview stays open,
                // and the statuses are re-queried.
                if (jobtype != JobTypes.Preview && wi.Status != WorkItemStatus.Terminated)
                {
                    wi.Terminate();
                }
                else
                {
                    this.ActionManager.QueryStatus(this);
                }
            }
        }

        /// <summary>
        /// Den Statusbalken des MDI-Fensters und evtl. des Aktionspanels bewegen
        /// </summary>
        /// <param name="p"></param>
        /// <param name="pos"></param>
        private void UpdateStatus(string p, int pos)
        {
            ComplexWaiting complexWaiting = null;
            PrintWorkItem workItem = this;

            // Uses the dialog of the nearest PrintWorkItem up the parent chain that has one. If
            // none is found, only the event below is raised.
            while (workItem != null)
            {
                complexWaiting = (workItem).m_ComplexWaiting;
                if (complexWaiting != null)
                {
                    break;
                }

                workItem = workItem.Parent as PrintWorkItem;
            }

            string text = string.Empty;
            // An empty step clears the status text. For example, ("Ausgabe", 2) on Report "Bilanz"
            // gives "Ausgabe der Auswertung: Bilanz"; a package without a name shows only the
            // step, and an ExportZusatz variable is appended.
            if (!string.IsNullOrEmpty(p))
            {
                XPathNavigator navi = m_JobDefinition.Node.CreateNavigator();
                if (navi.Name == "Report")
                {
                    text = string.Format("{0} der Auswertung: {1}", p, navi.GetAttribute("Name", ""));
                }
                else if (navi.Name == "Reports")
                {
                    if (string.IsNullOrWhiteSpace(navi.GetAttribute("Name", "")))
                    {
                        text = p;
                    }
                    else
                    {
                        text = string.Format("{0} des Pakets: {1}", p, navi.GetAttribute("Name", ""));
                    }
                }
                if (this.JobDefinition.Variablen["ExportZusatz"] != null)
                {
                    text = String.Concat(new Object[] { text, this.JobDefinition.Variablen["ExportZusatz"] });
                }
            }

            if (complexWaiting != null)
            {
                complexWaiting.UpdateStatus(text, pos);
            }

            if (this.ChangeReportStatusText != null)
            {
                this.ChangeReportStatusText(this, new DataEventArgs<string>(text));
            }
        }

        internal static PrintWorkItem FindActivePrintworkItem(WorkItem parent)
        {
            // Path: the first WertekontrolleWorkItem child of parent (or parent itself), then its
            // first PrintNowWorkItem child unless it already is one, then that item's first
            // PrintWorkItem child. A missing child collection gives null.
            WorkItem current = parent;
            if (current != null)
            {
                if (current.WorkItems == null)
                {
                    return null;
                }

                current = current.WorkItems.Find(wi => wi is WertekontrolleWorkItem) ?? parent;
                if (!(current is PrintNowWorkItem))
                {
                    if (current.WorkItems == null)
                    {
                        return null;
                    }

                    current = current.WorkItems.Find(wi => wi is PrintNowWorkItem);
                }

                if (current != null)
                {
                    if (current.WorkItems == null)
                    {
                        return null;
                    }

                    current = current.WorkItems.Find(wi => wi is PrintWorkItem);
                }
            }

            return current as PrintWorkItem;
        }

        /// <summary>
        /// Liefert den darüberliegenden PrintNow-Workitem zurück, falls vorhanden
        /// </summary>
        /// <returns></returns>
        internal PrintNowWorkItem FindPrintNow()
        {
            WorkItem wi = this;
            // Walks up the parents, this instance included, and stops at the first terminated work
            // item.
            while (wi != null && wi.Status != WorkItemStatus.Terminated)
            {
                PrintNowWorkItem pnw = wi as PrintNowWorkItem;
                if (pnw != null)
                {
                    return pnw;
                }

                wi = wi.Parent;
            }

            return null;
        }

        public bool IsEngineActive
        {
            get
            {
                // True while either an engine object or an output smart part exists; both are
                // cleared by DestroyViews.
                return m_PrintEngine != null || m_PrintSmartPart != null;
            }
        }
        #endregion

        #region RotationModeWorkItem

        private void LoadRotationModeWorkItem()
        {
            // Created once, and only for an own tool window host, which it receives when it runs.
            if (this.m_ToolWindowHost != null && this.m_RotationModeWorkItem == null)
            {
                this.m_RotationModeWorkItem = this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.RotationModeWorkItem") as IRotationModeWorkItem;
                if (this.m_RotationModeWorkItem != null)
                {
                    this.m_RotationModeWorkItem.Run(this.m_ToolWindowHost);
                }
            }
        }
        #endregion
    }
}
