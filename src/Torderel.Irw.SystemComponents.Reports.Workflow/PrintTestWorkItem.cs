/*
 * Runs a print test on start: it reads the "Bilanz" report from the report server, saves it back
 * and reloads it, lists every application/report pair, fills default variables, starts a print
 * manager if none exists, and shows a print-test smart part in the default workspace. After that
 * it reacts to events: a selection change loads the chosen report, links it with the variables and
 * opens a property work item in "TabWorkspaceProperties", and the OK event starts a print work
 * item in this item's workspace and context. The IJobDefinition members Application, Job and Name
 * read from the smart part's platform object, so they work only after RunPrintTest has created it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.XPath;

using Torderel.Framework;
using Torderel.Framework.Data;
using Torderel.Framework.Messages;
using Torderel.Framework.MicroParts;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.StateModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Goal.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
	/// <summary>
	/// Usage examples for the IPrintManager service
	/// </summary>
	[WorkItem("Torderel.Irw.SystemComponents.Reports.PrintTestWorkItem")]
    public class PrintTestWorkItem : WorkItemBase, IJobDefinition
	{		

        /// <summary>
        /// Injected service that fills m_Variablen in RunPrintTest and is called again with
        /// all-null arguments during termination.
        /// </summary>
        private IDefaultVariablenService m_VariablenService;
        [ServiceDependency(Type = typeof(IDefaultVariablenService))]
        public IDefaultVariablenService DefaultVariablenService
        {
            set { this.m_VariablenService = value; }
            get { return m_VariablenService; }
        }

        /// <summary>
        /// Injected report server used by RunPrintTest; SelectionChanged resolves its own m_Server
        /// from Services instead.
        /// </summary>
        private IReportServer m_ReportServer;
        [ServiceDependency(Type = typeof(IReportServer))]
        public IReportServer ReportServer
        {
            set { this.m_ReportServer = value; }
            get { return m_ReportServer; }
        }

        private IPrintManagerFactory m_PrintManagerFactory;
        [ServiceDependency(Type = typeof(IPrintManagerFactory))]
        public IPrintManagerFactory PrintManagerFactory
        {
            set
            {
                // A null value is only traced, not rejected, so a missing factory first fails when
                // RunPrintTest calls Create.
                if (value == null) { Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceInfo(ReportsOPCodes.Common, "PSManager.Set: Null injected."); }
                this.m_PrintManagerFactory = value;
            }
            get { return this.m_PrintManagerFactory; }
        }

        #region Workspace, SmartPart

        /// <summary>
        /// Set in RunPrintTest; the smart part's platform object supplies Application, Job and Name
        /// for the IJobDefinition members.
        /// </summary>
        IWorkspace workspace = null;
        ISmartPart printTestSmartPart = null;
		#endregion

		#region Services

		private IWorkItemManager workItemManager;
		/// <summary>
		/// Gets the work item manager.
		/// </summary>
		/// <value>The work item manager.</value>
		[ServiceDependency(Type = typeof(IWorkItemManager))]
		public IWorkItemManager WorkItemManager
		{
			set 
            {
                // A null value is only traced; Show and MyEventOkButton call through this field
                // without a check.
                if (value == null) { Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceInfo(ReportsOPCodes.Common, "PrintTestWorkItem.WorkItemManager.Set: Null injected."); }
				this.workItemManager = value;
			}
			get { return this.workItemManager; }
		}
		#endregion


        /// <summary>
        /// Read-only; RunPrintTest assigns it only while it is still null.
        /// </summary>
        public IPrintManager PrintManager
        {
            get { return this.m_PrintManager; }
        }
        private  IPrintManager m_PrintManager;

        /// <summary>
        /// The property work item currently shown; Show terminates and replaces it each time it
        /// runs, so at most one exists at a time.
        /// </summary>
        private WorkItemBase m_PropertyWorkItem;

        #region DefaultConstructor
        /// <summary>
        /// The default constructor.
        /// </summary>
        [InjectionConstructor]
        public PrintTestWorkItem()
        {
        }
        #endregion DefaultConstructor

        #region OnStart
		/// <summary>
		/// Called when [run started].
		/// </summary>
		protected override void OnRunStarted()
		{
		    base.OnRunStarted();
            RunPrintTest();
            }
        #endregion OnStart

        private void RunPrintTest()
        {
            Helper.TraceInfo(ReportsOPCodes.Common, "PrintTestWorkItem.RunPrintTest");

            // Takes the "Report" child of the Bilanz document and saves it straight back, so the
            // following load reads what was just written for BestandsContext.All.
            XPathNavigator navigable = ReportServer.GetReportNavigable("Bilanz", "Bilanz").CreateNavigator();
            navigable = navigable.SelectSingleNode("./Report");
            ReportServer.SaveReports(this.Context, "Bilanz", "Bilanz", ( IXPathNavigable )navigable, BestandsContext.All);
            ReportServer.LoadReports(this.Context, "Bilanz", "Bilanz", BestandsContext.All);

            // One row per application/report pair, e.g. application A with reports R1 and R2 gives
            // rows (A,R1) and (A,R2).
            DataTable tabelle = new DataTable();
            tabelle.Columns.Add("Application");
            tabelle.Columns.Add("Report");

            foreach (string item in ReportServer.GetApplications())
            {
                foreach (string item2 in ReportServer.GetReports(item))
                {
                    tabelle.Rows.Add( new object[] {item , item2} );
                }
            }

            // This write comes before the StateChanged subscription at the end of the method, so
            // it does not call Show; later writes of "PropertyMode" do.
            State["PropertyMode"] = PropertyMode.PrintNewReport;

            // Must stay a BaseVariablen, because SelectionChanged casts Variablen back to that
            // type to attach the selected node.
            m_Variablen = new BaseVariablen(null);
            DefaultVariablenService.Get(Context, m_Variablen, this);			

			// The manager is created only on the first run; Guard throws if the factory returns
			// null, so StartManager never runs on a null manager.
			if (this.PrintManager == null)
			{
                m_PrintManager = PrintManagerFactory.Create(PrintManagerType.IrwHost,this);
				Guard.ArgumentNotNull(m_PrintManager, "PrintManager");
				m_PrintManager.StartManager();
			}

            #region DefaultWorkspace

			// An empty key and a key with no matching workspace each throw before any smart part
			// is created.
			if (DefaultWorkspaceKey.Length == 0)
				throw new DefaultWorkspaceKeyEmptyException("RunPrintTestWorkItem");

			// Get Workspace
            workspace = Workspaces.Get(DefaultWorkspaceKey);
            if (workspace == null) { throw new DefaultWorkspaceKeyNotExistsException(); }
            #endregion DefaultWorkspace

            #region DefaultSmartpart

            //PrintTest SmartPart erzeugen und anzeigen
            printTestSmartPart = (ISmartPart)SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.Reports.Interface.PrintTestSmartPart", this);
            RegisterTerminatingResponsibleItems(workspace, printTestSmartPart);

            //zeige als SmartPart im Workspace an
            workspace.Show(printTestSmartPart);

            #endregion


            ((StateElement)this.State).StateChanged += new EventHandler<StateChangedEventArgs>(State_StateChanged);


            
        }
        
        #region Event Handling

        /// <summary>
        /// Only "PropertyMode" changes rebuild the property view; other keys, such as the
        /// job-definition entry SelectionChanged writes, are ignored.
        /// </summary>
        void State_StateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.Key == "PropertyMode")
            {
                Show();
            }
        }

        /// <summary>
        /// Terminates the old property work item first; with no selected report it opens nothing
        /// new, so the properties tab goes empty.
        /// </summary>
        private void Show()
        {
            if (m_PropertyWorkItem != null)
            {
                m_PropertyWorkItem.Terminate();
                m_PropertyWorkItem = null;
            }
            if (m_Node != null)
            {
                // Mode and CurrentReport are assigned after Run, and the active smart part of
                // "TabWorkspaceProperties" is then shown as a Control.
                m_PropertyWorkItem = (WorkItemBase)this.workItemManager.GetWorkItem(this, ("Torderel.Irw.SystemComponents.Reports.PropertyWorkItem"));
                m_PropertyWorkItem.DefaultWorkspaceKey = "TabWorkspaceProperties";
                m_PropertyWorkItem.Run();

                (m_PropertyWorkItem as IPropertyWorkItem).Mode = (PropertyMode)State["PropertyMode"];
                (m_PropertyWorkItem as IPropertyWorkItem).CurrentReport = m_Node.CreateNavigator();


                (Workspaces["TabWorkspaceProperties"].ActiveSmartPart as Control).Show();
            }
        }

        /// <summary>
        /// With nothing selected the OK event does nothing; otherwise the print work item receives
        /// this workspace key and context before Run, so it prints in the same place.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.Reports.PrintTestOkButton")]
        public void MyEventOkButton(object sender, EventArgs e)
        {
            if (m_Node != null)
            {
                WorkItemBase b = (WorkItemBase)this.workItemManager.GetWorkItem(this, ("Torderel.Irw.SystemComponents.Reports.PrintWorkItem"));
                if (b != null)
                {
                    b.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
                    b.Context = this.Context;

                    b.Run();

                }
            }
        }

        /// <summary>
        /// Runs on the UI thread; m_Server is resolved from Services on the first selection and
        /// reused after that.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.Reports.PrintTestSelectionChanged", ThreadOption.UserInterface)]
        public void SelectionChanged(Object sender, EventArgs e)
        {
            if (m_Server == null)
            {
                m_Server = this.Services.Get(typeof(IReportServer)) as IReportServer;
            }

            // Publishes this object as the job definition, loads the report for the smart part's
            // current Application and Name, links node and variables both ways, then calls Show
            // directly because PropertyMode does not change on this path.
            State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = this;
            m_Node = Server.GetReportNavigable(Application, Name).CreateNavigator() ;
            ((BaseVariablen)Variablen).Node = Node;
            ((XPathNavigatorEx)m_Node).DocEx.Variablen = Variablen;
            Show();
        }
        #endregion Event Handling





        #region IJobDefinition Members

        /// <summary>
        /// Reads from the smart part, so it fails if RunPrintTest has not run yet; Name and Job
        /// work the same way.
        /// </summary>
        public string Application
        {
            get { return ((printTestSmartPart.PlatformObject as IJobDefinition).Application); }
        }

        public JobTypes Job
        {
            get
            {
                return (printTestSmartPart.PlatformObject as IJobDefinition).Job ;
            }
            // Assignments are ignored; the value always comes from the smart part.
            set
            {
            }
            
        }
        /// <summary>
        /// Always None; assignments are ignored.
        /// </summary>
        public JobSubTypes JobSub
        {
            get
            {
                return JobSubTypes.None  ; 
            }
            set
            {
            }
        }
        public string Name
        {
            get
            {
                return (printTestSmartPart.PlatformObject as IJobDefinition).Name;
            }
        }
        private IXPathNavigable m_Node;
        public IXPathNavigable Node
        {
            get
            {
                return m_Node;
            }
        }
        private IReportServer m_Server;
        public IReportServer Server
        {
            get
            {
                return m_Server;
            }
        }
        private IVariablen m_Variablen = null;
        public IVariablen Variablen
        {
            get
            {
                return m_Variablen;
            }
        }
        /// <summary>
        /// Fixed at test data mode for this work item.
        /// </summary>
        public DataModes DataMode
        {
            get
            {
                return DataModes.DataModeTest;
            }
        }
        IMessageManager IJobDefinition.MessageManager
        {
            get
            {
                return this.MessageManager;
            }
        }

        /// <summary>
        /// Always null; callers get no message collection from this job.
        /// </summary>
        public IMessageCollection MessageCollection
        {
            get
            {
                return null;
            }
        }
        #endregion IJobDefinition Members

        /// <summary>
        /// Uses an empty format, so both overloads go through JobDefinition.ToString.
        /// </summary>
        public override string ToString()
        {
            return ToString("");
        }
        public string ToString(string format)
        {
            return JobDefinition.ToString(this, format);
        }
        #region OnTerminated
        /// <summary>
        /// Called when [terminated].
        /// </summary>
        protected override void OnTerminated()
        {

            (m_Variablen as IDisposable).Dispose();
            // Variables are disposed and the service is called with nulls before the references
            // are cleared, and all of this happens before base.OnTerminated.
            m_Variablen = null;
            m_VariablenService.Get(null, null, null);

            this.m_VariablenService = null ;
            this.m_Server = null ;
            this.m_ReportServer = null ;
            this.m_PropertyWorkItem = null ;
            this.m_PrintManagerFactory = null ;
            this.m_PrintManager = null ;
            this.m_Node = null ;

            base.OnTerminated();

        }
        #endregion OnTerminated
    }
}
