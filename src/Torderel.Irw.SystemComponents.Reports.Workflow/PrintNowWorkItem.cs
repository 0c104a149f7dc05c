/*
 * Runs one report job and hands the printing to a child PrintWorkItem. OnRunStarted calls
 * RunPrintNow, which calls CreateJobDefinition to complete the JobDefinition. That step loads the
 * report XML from the report server unless a node was supplied, and it creates and starts a print
 * manager. RunPrintNow then may swap in a job-specific manager, register the report document and
 * call Refresh, which creates, feeds and runs the child printer. The work item State entry
 * "Torderel.Irw.SystemComponents.Reports.JobDefinition" marks a built job, and clearing it through
 * CleanJob sends the next Refresh back through RunPrintNow. Data changes, context changes, UI
 * actions and event subscriptions all lead back into Refresh. The m_PrevendDoubleExec flag keeps
 * Refresh from running inside itself, and CleanUp tears everything down on termination.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
	/// <summary>
	/// Registered as a work item under its full type name. The refresh interfaces let data and
	/// context change notifications reach this item.
	/// </summary>
	[ActionContext("WorkItem")]
	[WorkItem("Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem")]
	public class PrintNowWorkItem : WorkItemBase, IPrintNowWorkItem, ISupportBestandRefresh, ISupportContextRefresh
	{
		/// <summary>
		/// Queues the refreshes requested by RefreshBecauseOfBestandChanged. CleanJob empties it,
		/// CleanUp disposes it and sets it to null, and SetJobDefinition creates a new one.
		/// </summary>
		private PostJob m_Jobber = new PostJob();

		/// <summary>
		/// Starts as an empty print-mode definition, so the property setters can fill it before the
		/// run. CleanUp sets it to null, so SetJobDefinition must supply a new one before the item
		/// is used again.
		/// </summary>
		private JobDefinition m_JobDefinition = new JobDefinition();

		private IReportServer m_ReportServer;

		private IPrintManagerFactory m_PrintManagerFactory;

		private IDefaultVariablenService m_VariablenService;

		private IWorkItemManager m_WorkItemManager;

		private IWorkspace m_Workspace;

		/// <summary>
		/// Created only for a top-level layout-and-printer-management job. When set, its workspace
		/// key becomes the child printer's DefaultWorkspaceKey.
		/// </summary>
		private IDeckWorkspaceView m_Deckworkspace;

		/// <summary>
		/// Copied onto each PrintWorkItem that Refresh creates.
		/// </summary>
		private bool m_ShowAllMessagesModal;

		/// <summary>
		/// Holds the manager the job had before RunPrintNow swapped in a job-type-specific one.
		/// CleanJob puts it back into the job definition and then clears it.
		/// </summary>
		private IPrintManager m_SaveManager;

		/// <summary>
		/// Child PrintWorkItem that does the printing; null means none has been created yet (see
		/// IsNew). Refresh drops it once it is terminated, so the next pass creates a new one.
		/// </summary>
		private WorkItemBase m_Printer;

		/// <summary>
		/// Re-entrance flag shared by both Refresh overloads. Each overload resets it in a finally
		/// block.
		/// </summary>
		private bool m_PrevendDoubleExec;

		/// <summary>
		/// When set, Refresh copies this item's State, rather than the parent's, into the child
		/// printer. The property setter ignores null.
		/// </summary>
		private WorkItemBase m_WorkItem;

		/// <summary>
		/// True after SetNode. It tells CreateJobDefinition to keep the supplied node instead of
		/// loading the report from the server. CleanJob resets it.
		/// </summary>
		private bool m_bSetNode;

		/// <summary>
		/// Set by BereichChanged. The next View.Refresh action then saves the reports and replaces
		/// the child printer before refreshing.
		/// </summary>
		private bool m_RefreshBereich;

		/// <summary>
		/// Navigator on the "Reports" root element that AddReport builds; each added report is
		/// appended under it.
		/// </summary>
		private XPathNavigatorEx m_Reports;

		public PrintNowWorkItem()
		{
			// Print is the default data mode until a caller sets another one.
			this.m_JobDefinition.DataMode = DataModes.Print;
		}

		[InjectionMethod]
		public void SetWorkItemManager([ServiceDependency]IWorkItemManager wiManager)
		{
			this.m_WorkItemManager = wiManager;
		}

		[ServiceDependency(Type = typeof (IReportServer))]
		public IReportServer ReportServer
		{
			get
			{
				return this.m_ReportServer;
			}
			set
			{
				this.m_ReportServer = value;
			}
		}

		/// <summary>
		/// Resolved from the service container on first use and cached until OnTerminated clears
		/// it.
		/// </summary>
		public IPrintManagerFactory PrintManagerFactory
		{
			get
			{
				if (this.m_PrintManagerFactory == null)
				{
					this.m_PrintManagerFactory = base.Services.Get<IPrintManagerFactory>();
				}
				return this.m_PrintManagerFactory;
			}
		}

		[ServiceDependency(Type = typeof (IDefaultVariablenService))]
		public IDefaultVariablenService DefaultVariablenService
		{
			get
			{
				return this.m_VariablenService;
			}
			set
			{
				this.m_VariablenService = value;
			}
		}

		public bool ShowAllMessagesModal
		{
			get
			{
				return this.m_ShowAllMessagesModal;
			}
			set
			{
				this.m_ShowAllMessagesModal = value;
			}
		}

		#region Overrides

		/// <summary>
		/// Runs the whole job as soon as the work item starts. Context is set first because
		/// CreateJobDefinition and Refresh both read it.
		/// </summary>
		protected override void OnRunStarted()
		{
			using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "PrintNowWorkItem.OnRunStarted", new int[0]))
			{
				base.OnRunStarted();
				// A caller may have set Context already; only when none was set is the main
				// context's clone used.
				if (this.Context == null)
					this.Context = (Context)base.Services.Get<IMainContextManager>().MainContext.Clone();
				this.RunPrintNow();
				traceScope.Done();
			}
		}
		
		protected override void OnTerminated()
		{
			using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "PrintNowWorkItem.OnTerminated", new int[0]))
			{
				// Must run before CleanUp, which sets m_JobDefinition to null and with it the
				// application name this call needs.
				if (this.m_ReportServer != null && this.m_JobDefinition != null && !String.IsNullOrWhiteSpace(this.m_JobDefinition.Application))
					this.m_ReportServer.ClearCache(m_JobDefinition.Application);
				// Everything is torn down before the service references are dropped, because
				// CleanUp still uses the print manager and the job objects.
				this.CleanUp();
				this.m_PrintManagerFactory = (IPrintManagerFactory)null;
				this.m_ReportServer = (IReportServer)null;
				this.m_VariablenService = (IDefaultVariablenService)null;
				this.m_WorkItemManager = (IWorkItemManager)null;
				this.m_Workspace = (IWorkspace)null;
				this.m_Deckworkspace = (IDeckWorkspaceView)null;
				base.OnTerminated();
				traceScope.Done();
			}
		}

		#endregion Overrides
	
		#region Cleaning

		/// <summary>
		/// Raised application-wide by CleanJob after the job's document has been removed from its
		/// print manager.
		/// </summary>
		[EventPublication("Torderel.Irw.SystemComponents.Reports.PrintWorkItem.CleanJob", PublicationScope.Application)]
		public event EventHandler<DataEventArgs<JobDefinition>> CleanJobNotify;

		/// <summary>
		/// Resets per-job state but keeps the definition itself. It removes queued refreshes,
		/// clears the State entry so the next Refresh rebuilds the job, and terminates the child
		/// printer. It then removes the document, notifies subscribers, ends the job and restores
		/// the saved manager. Errors are traced, not rethrown.
		/// </summary>
		internal void CleanJob()
		{
			try
			{
				m_bSetNode = false;
				if (m_Jobber != null)
					m_Jobber.RemoveAllJobs();
				// With this entry cleared, Refresh takes the RunPrintNow path and
				// CreateJobDefinition runs its full build branch again.
				State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = null;
				if (this.m_Printer != null && this.m_Printer.Status != WorkItemStatus.Terminated)
					this.m_Printer.Terminate();
				this.m_Printer = null;
				if (this.m_JobDefinition != null && this.m_JobDefinition.Node != null)
				{
					// Failures while removing the document or inside event subscribers are
					// swallowed, so EndJob and the manager restore below still run.
					try
					{
						if (this.m_JobDefinition.PrintManager != null)
							this.m_JobDefinition.PrintManager.RemoveDoc(((XPathNavigator)m_JobDefinition.Node.CreateNavigator()));
						if (this.CleanJobNotify != null)
							this.CleanJobNotify(this, new DataEventArgs<JobDefinition>(this.m_JobDefinition));
					}
					catch { }
				}
				// EndJob goes to the manager currently in the job, which may be the job-specific
				// one from RunPrintNow, before the saved manager is put back.
				if (this.m_JobDefinition.PrintManager != null)
					this.m_JobDefinition.PrintManager.EndJob(this.m_JobDefinition);
				if (this.m_SaveManager != null)
					this.m_JobDefinition.PrintManager = this.m_SaveManager;
				this.m_SaveManager = null;
			}
			catch (Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Workflow, ex);
			}
		}

		/// <summary>
		/// Full teardown, used on termination and by SetJobDefinition. CleanJob runs first, while
		/// the job's manager and node are still attached.
		/// </summary>
		private void CleanUp()
		{
			try
			{
				this.CleanJob();
				if (this.m_Jobber != null)
				{
					this.m_Jobber.Dispose();
					this.m_Jobber = null;
				}
				if (this.m_JobDefinition != null)
				{
					// Only a top-level item ends the print manager and disposes the variables and
					// the node's document. A nested item only drops its references below.
					if (this.IsTopLevelWorkItem)
					{
						if (this.m_JobDefinition.PrintManager != null)
							this.m_JobDefinition.PrintManager.EndManager();
						IDisposable disposable = this.m_JobDefinition.Variablen as IDisposable;
						if (disposable != null)
							disposable.Dispose();
						if (this.m_JobDefinition.Node != null)
						{
							XPathNavigatorEx navigatorEx = this.m_JobDefinition.Node.CreateNavigator() as XPathNavigatorEx;
							if (navigatorEx != null)
								navigatorEx.DocEx.Dispose();
						}
					}
					// Detaches every reference from the definition, so anything still holding the
					// object cannot reach the disposed parts through it.
					this.m_JobDefinition.MessageCollection = (IMessageCollection) null;
					this.m_JobDefinition.MessageManager = (IMessageManager) null;
					this.m_JobDefinition.PrintManager = (IPrintManager) null;
					this.m_JobDefinition.Server = (IReportServer) null;
					this.m_JobDefinition.Variablen = (IVariablen) null;
					this.m_JobDefinition.Node = (IXPathNavigable) null;
				}
				this.m_JobDefinition = (JobDefinition) null;
				this.m_Printer = (WorkItemBase) null;
				this.m_WorkItem = (WorkItemBase) null;
			}
			catch (Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Workflow, ex);
			}
		}

		#endregion Cleaning

		#region Manage JobDefinition

		/// <summary>
		/// The previous job is torn down completely before the new definition is adopted. The
		/// jobber is created again because CleanUp disposed it and set it to null.
		/// </summary>
		internal void SetJobDefinition(JobDefinition jobdefinition)
		{
			this.CleanUp();
			if (this.m_Jobber == null)
				this.m_Jobber = new PostJob();
			this.m_JobDefinition = jobdefinition;
		}

		#endregion Manage JobDefinition

		#region Print and print preview

		/// <summary>
		/// Wraps CreateJobDefinition and traces which parts of the definition were present when it
		/// failed. If there was no definition, an empty one is put in place so later property
		/// access still has an object.
		/// </summary>
		private void CreateJobDefinitionSave()
		{
			try
			{
				this.CreateJobDefinition();
			}
			catch (Exception ex)
			{
				Helper.TraceException(ReportsOPCodes.Workflow, ex);
				Helper.TraceError(ReportsOPCodes.Workflow, "Status:" + this.Status);
				Helper.TraceError(ReportsOPCodes.Workflow, "Jobdef:" + (object)(this.m_JobDefinition != null));
				if (this.m_JobDefinition == null)
					this.m_JobDefinition = new JobDefinition();
				else
				{
					Helper.TraceError(ReportsOPCodes.Workflow, "Jobdef.PrintManager:" + (object)(this.m_JobDefinition.PrintManager != null));
					Helper.TraceError(ReportsOPCodes.Workflow, "Jobdef.Server:" + (object)(this.m_JobDefinition.Server != null));
					Helper.TraceError(ReportsOPCodes.Workflow, "Jobdef.Variablen:" + (object)(this.m_JobDefinition.Variablen != null));
					Helper.TraceError(ReportsOPCodes.Workflow, "Jobdef.Node:" + (object)(this.m_JobDefinition.Node != null));
				}
			}
		}

		/// <summary>
		/// Builds or completes m_JobDefinition, with the State entry choosing among three branches.
		/// With no entry, it sets the node (supplied or loaded by Application/Name), creates the
		/// print manager, defaults JobSub and stores the definition in State. With an entry and a
		/// definition that has no application and no name, the stored definition is adopted.
		/// Otherwise only a missing manager is added.
		/// </summary>
		private void CreateJobDefinition()
		{
			if (Status == WorkItemStatus.Terminated)
				return;

			using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "PrintNowWorkItem.CreateJobDefinition", new int[0]))
			{

				Guard.ArgumentNotNull(this.PrintManagerFactory, "PrintManagerFactory");
				Guard.ArgumentNotNull(this.Services, "this.Services");
				Guard.ArgumentNotNull(this.ReportServer, "this.ReportServer");

				// This block runs on every call, including each read of the JobDefinition
				// property, so DefaultVariablenService.Get runs each time as well.
				if (this.m_JobDefinition != null)
				{
					if (this.m_JobDefinition.Variablen == null)
						this.m_JobDefinition.Variablen = (IVariablen)new BaseVariablen(this.m_JobDefinition.Node);

					if (this.Context == null)
						this.Context = (Context)base.Services.Get<IMainContextManager>().MainContext.Clone();
					Guard.ArgumentNotNull(this.Context, "Context");
					Guard.ArgumentNotNull(this.DefaultVariablenService, "DefaultVariablenService");
					Guard.ArgumentNotNull(this.m_JobDefinition.Variablen, "Variablen");
					DefaultVariablenService.Get(Context, this.m_JobDefinition.Variablen, this);

					// Links the node's document to the variables and server only where they are
					// not set yet. An invalid cast is absorbed by the catch.
					if (this.m_JobDefinition.Node != null)
					{
						try
						{
							XmlDocumentEx ownerDocument = ((XPathNavigatorEx)(this.m_JobDefinition.Node)).DocEx;
							if (ownerDocument != null)
							{
								if (ownerDocument.Variablen == null)
									ownerDocument.Variablen = (IVariablen)this.m_JobDefinition.Variablen;
								if (ownerDocument.ReportServer == null)
									ownerDocument.ReportServer = this.ReportServer;
							}
						}
						catch { }
					}

					Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 1a");
					if (this.m_JobDefinition.Server == null)
						this.m_JobDefinition.Server = this.ReportServer;

					Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 1b");
					Guard.ArgumentNotNull(this.m_JobDefinition.Server, "m_JobDefinition.Server");

					try
					{
						// A "Silent" flag in State becomes the "SilentJob" variable. A non-bool
						// value is absorbed by the catch.
						if (this.State != null && this.State["Silent"] != null && (bool)this.State["Silent"])
							this.m_JobDefinition.Variablen["SilentJob"] = (object)true;
					}
					catch { }
					Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 1c");
				}

				Guard.ArgumentNotNull(this.State, "State 1");

				if (this.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] == null)
				{
					// Node set through SetNode or AddReport. Here the document's variables and
					// server are overwritten without first checking for existing values.
					if (this.m_JobDefinition != null && m_bSetNode && this.m_JobDefinition.Node != null)
					{
						Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 2a");
						Guard.ArgumentNotNull(this.m_JobDefinition.Node, "m_JobDefinition.Node");
						XmlDocumentEx ownerDocument = ((XPathNavigatorEx)this.m_JobDefinition.Node).DocEx;
						ownerDocument.Variablen = this.m_JobDefinition.Variablen;
						ownerDocument.ReportServer = ReportServer;
						Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 2b");
						this.m_JobDefinition.Server = this.ReportServer;
					}
					else
					{
						Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 3a");
						Guard.ArgumentNotNullOrEmptyString(m_JobDefinition.Name, "no ReportName specified");
						Guard.ArgumentNotNullOrEmptyString(m_JobDefinition.Application, "no ReportApplication specified");
						m_JobDefinition.Server = this.ReportServer;
						// Both Name and Application are required to load the report XML. The root
						// is "Report" when present, otherwise "Reports".
						XmlDocumentEx xmlDocument = (this.ReportServer.GetReportNavigable(this.m_JobDefinition.Application, this.m_JobDefinition.Name)) as XmlDocumentEx;
						Guard.ArgumentNotNull(xmlDocument, "no Report.xml found");
						XPathNavigatorEx xpathNavigator = xmlDocument.CreateNavigator() as XPathNavigatorEx;
						Guard.ArgumentNotNull(xpathNavigator, "could create navi");
						Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 3b");
						this.m_JobDefinition.Node = xpathNavigator.SelectSingleNode("Report");
						if (this.m_JobDefinition.Node == null)
							this.m_JobDefinition.Node = xpathNavigator.SelectSingleNode("Reports");

						if (xmlDocument != null)
							xmlDocument.Variablen = this.m_JobDefinition.Variablen;

						Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 3c");
					}

					Guard.ArgumentNotNull(this.PrintManagerFactory, "PrintManagerFactory 1");
					if (this.m_JobDefinition.PrintManager == null)
					{
						IPrintManager printManager_lcl = this.PrintManagerFactory.Create(PrintManagerType.Default, m_JobDefinition);
						Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 4a");
						m_JobDefinition.PrintManager = printManager_lcl;
						Guard.ArgumentNotNull(this.m_JobDefinition.PrintManager, "m_JobDefinition.PrintManager 1");
						if (this.m_JobDefinition.PrintManager != null)
							this.m_JobDefinition.PrintManager.StartManager();
						Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 4b");
					}
					Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 5");
					// Example: a Print job with JobSub None gets BestandsRefresh. A job that
					// already has BereichsRefresh, or a job that is not Print, is left as it is.
					if ((this.m_JobDefinition.JobSub & (JobSubTypes.BereichsRefresh | JobSubTypes.BestandsRefresh)) == JobSubTypes.None && this.m_JobDefinition.Job == JobTypes.Print)
						this.m_JobDefinition.JobSub |= JobSubTypes.BestandsRefresh;

					Guard.ArgumentNotNull(this.State, "State 2");
					// From now on, calls take the other branches, and Refresh prints instead of
					// calling RunPrintNow.
					this.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = this.m_JobDefinition;
				}
				else if (String.IsNullOrEmpty(this.m_JobDefinition.Application) && String.IsNullOrEmpty(this.m_JobDefinition.Name))
				{
					Guard.ArgumentNotNull(this.State, "State 3");
					this.m_JobDefinition = this.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as JobDefinition;
					Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 6a");
					Guard.ArgumentNotNull(this.PrintManagerFactory, "PrintManagerFactory 2");
					if (this.m_JobDefinition.PrintManager == null)
					{
						IPrintManager printManager_lcl;
						if (m_JobDefinition.Job == JobTypes.ExportFile || m_JobDefinition.Job == JobTypes.ExportMail)
						{
							printManager_lcl = this.PrintManagerFactory.Create(PrintManagerType.Default, m_JobDefinition);
						}
						else
						{
							printManager_lcl = this.PrintManagerFactory.Create(PrintManagerType.Default, m_JobDefinition);
						}
						Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 6b");
						this.m_JobDefinition.PrintManager = printManager_lcl;
						Guard.ArgumentNotNull(this.m_JobDefinition.PrintManager, "m_JobDefinition.PrintManager 2");
						if (this.m_JobDefinition.PrintManager != null)
							this.m_JobDefinition.PrintManager.StartManager();
						Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 6c");
					}
					Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 6d");
					if (this.m_JobDefinition.Variablen == null)
						this.m_JobDefinition.Variablen = (IVariablen)new BaseVariablen(this.m_JobDefinition.Node);
				}
				else
				{
					Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 7a");
					if (m_JobDefinition.PrintManager == null)
					{
						Guard.ArgumentNotNull(this.PrintManagerFactory, "PrintManagerFactory 3");
						IPrintManager printManager_lcl = this.PrintManagerFactory.Create(PrintManagerType.Default, m_JobDefinition);
						Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 7b");
						m_JobDefinition.PrintManager = printManager_lcl;
						if (m_JobDefinition.PrintManager != null)
							m_JobDefinition.PrintManager.StartManager();
						Guard.ArgumentNotNull(m_JobDefinition.PrintManager, "m_JobDefinition.PrintManager 3");

						((XPathNavigatorEx)m_JobDefinition.Node.CreateNavigator()).DocEx.Variablen = m_JobDefinition.Variablen;
						m_JobDefinition.Server = Services.Get(typeof(IReportServer)) as IReportServer;
						Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 7c");
					}
				}
				Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 8");
				traceScope.Done();
			}
		}

		/// <summary>
		/// Needs DefaultWorkspaceKey to name an existing workspace. If the built job has no print
		/// manager, it returns quietly. Unless the parent is a PrintJobWorkItem, the factory may
		/// supply a job-type-specific manager. The job is then started, a deck workspace opened for
		/// top-level layout jobs, and the document registered before Refresh runs.
		/// </summary>
		private void RunPrintNow()
		{
			Guard.ArgumentNotNullOrEmptyString(this.DefaultWorkspaceKey, "DefaultWorkspaceKey");
			if (this.DefaultWorkspaceKey.Length == 0)
				throw new DefaultWorkspaceKeyEmptyException("RunPrintNowWorkItem");
			Guard.ArgumentNotNull(this.Workspaces, "this.Workspaces");
			this.m_Workspace = this.Workspaces.Get(this.DefaultWorkspaceKey);
			if (this.m_Workspace == null)
				throw new DefaultWorkspaceKeyNotExistsException();
			if (this.Status == WorkItemStatus.Terminated)
				return;
			this.CreateJobDefinition();
			if (this.Status == WorkItemStatus.Terminated || this.m_JobDefinition.PrintManager == null)
				return;

			// Captured before any deck workspace is shown, and later handed to the manager for
			// export file dialogs.
			IWin32Window activTopWindow = Helper.GetActiveTopWindow(m_Workspace);
			m_SaveManager = null;

			if (this.Parent == null || !(this.Parent is PrintJobWorkItem))
			{
				Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 0");
				Guard.ArgumentNotNull(m_JobDefinition.PrintManager, "m_JobDefinition.PrintManager 0");
				this.m_SaveManager = m_JobDefinition.PrintManager;

				// When no new manager is needed, m_SaveManager is cleared so CleanJob does not
				// swap managers.
				if (this.PrintManagerFactory.IsCreateNecessary(this.m_JobDefinition.Job, this.m_SaveManager))
				{
					this.m_JobDefinition.PrintManager = this.PrintManagerFactory.Create(this.m_JobDefinition.Job, m_JobDefinition);
					if (this.m_JobDefinition.PrintManager != null)
						this.m_JobDefinition.PrintManager.StartManager();
				}
				else
					this.m_SaveManager = null;
			}

			Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 1");
			Guard.ArgumentNotNull(m_JobDefinition.PrintManager, "m_JobDefinition.PrintManager 1");
			this.m_JobDefinition.PrintManager.ActivWindowForExportFileDialog = activTopWindow;
			this.m_JobDefinition.PrintManager.StartJob(m_JobDefinition);

			WorkItem topLevel = WorkItemBase.GetTopLevelWorkItem(this);
			// Applies whenever the top of the work item tree is a PrintNowWorkItem, whether that
			// is this item or an ancestor.
			if (topLevel is PrintNowWorkItem)
			{
				this.m_JobDefinition.PrintManager.Settings.PDFExportGesamtDoku = 0;
			}
			// Only a top-level layout-and-printer-management job gets its own deck workspace, and
			// Refresh later points the child printer at it.
			if (topLevel == this && this.m_JobDefinition.Job == JobTypes.ReportLayoutAndPrinterManagement)
			{
				this.m_Deckworkspace = this.SmartPartManager.AddNewSmartPart<IDeckWorkspaceView>(Guid.NewGuid().ToString(), this);
				ISmartPartInfo smartPartInfo = ((ISmartPartInfoProvider)((IWindow) this.m_Deckworkspace).PlatformObject).GetSmartPartInfo(typeof (SmartPartInfo));
				Guard.ArgumentNotNull(this.m_JobDefinition, "m_JobDefinition 4");
				Guard.ArgumentNotNull(this.m_JobDefinition.Node, "m_JobDefinition.Node");
				if (smartPartInfo != null)
				{
					// Title comes from the report's Name attribute, falling back to the job name
					// when the attribute is empty.
					smartPartInfo.Description = this.m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
					if (String.IsNullOrEmpty(smartPartInfo.Description))
						smartPartInfo.Description = this.m_JobDefinition.Name;
					smartPartInfo.Title = smartPartInfo.Description;
				}
				Control control = (Control) ((IWindow) this.m_Deckworkspace).PlatformObject;
				control.Name = control.Name + " " + this.m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
				this.m_Workspace.Show(m_Deckworkspace);
				RegisterTerminatingResponsibleItems(m_Workspace, m_Deckworkspace);
			}

			Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 2");
			Guard.ArgumentNotNull(m_JobDefinition.PrintManager, "m_JobDefinition.PrintManager 2");
			// The document is added before Refresh so the manager already holds it when the child
			// printer runs.
			this.m_JobDefinition.PrintManager.AddDoc(((XPathNavigator)(m_JobDefinition.Node.CreateNavigator())));
			
			this.Refresh();

			Guard.ArgumentNotNull(m_JobDefinition, "m_JobDefinition 3");
			// Example: an ExportFile job without the InfoWindow flag terminates right after
			// Refresh returns. Print and layout-management jobs stay open.
			if ((m_JobDefinition.JobSub & JobSubTypes.InfoWindow) != JobSubTypes.InfoWindow && m_JobDefinition.Job != JobTypes.Print && m_JobDefinition.Job != JobTypes.ReportLayoutAndPrinterManagement)
			{
				Terminate();
			}

			// For a parent outside the Reports.Workflow namespace, action states are queried again
			// and the shell is asked to update the main popup.
			if (this.Parent != null && !this.Parent.GetType().FullName.StartsWith("Torderel.Irw.SystemComponents.Reports.Workflow"))
			{
				Guard.ArgumentNotNull(this.Services, "this.Services");
				IShellManager shellManager_lcl = this.Services.Get<IShellManager>();
				Guard.ArgumentNotNull(this.ActionManager, "this.ActionManager");
				if (shellManager_lcl != null)
				{
					base.ActionManager.QueryStatus(this);
					shellManager_lcl.PublishRequestUpdateMainPopUpEvent();
				}
				if (shellManager_lcl != null)
				{
					base.ActionManager.QueryStatus(this);
					shellManager_lcl.PublishRequestUpdateMainPopUpEvent();
				}
			}
		}
		
		/// <summary>
		/// Called with the job definition at the start of each Refresh pass. It is called with null
		/// in the finally block, which also runs after the early returns inside the try, so a null
		/// call can come without a preceding call.
		/// </summary>
		public RefreshDelegate RefreshCallback { get; set; }

		/// <summary>
		/// Main printing pass. For area-visible jobs, it first rebuilds or saves the report
		/// document and applies the area settings. If the job is not built, it goes back through
		/// RunPrintNow; otherwise it prepares the child printer and runs it. Exceptions are traced,
		/// not rethrown.
		/// </summary>
		public void Refresh()
		{
			using (TraceScope traceScope = new TraceScope(ReportsOPCodes.Workflow, "PrintNowWorkItem.Refresh", new int[0]))
			{
				// This return comes before the try, so a nested call leaves the outer call's flag
				// untouched.
				if (m_PrevendDoubleExec)
					return;
				try
				{
					m_PrevendDoubleExec = true;
					if (this.Status == WorkItemStatus.Terminated)
						return;
					if (this.m_JobDefinition.PrintManager == null)
						return;

					if (m_Printer != null && m_Printer.Status == WorkItemStatus.Terminated)
						m_Printer = null;

					if (RefreshCallback != null)
						RefreshCallback(m_JobDefinition);

					// The test "> 0" passes when either job bit is set. With no child printer yet,
					// the document is rebuilt; otherwise the current reports are saved to the
					// server.
					if ((this.m_JobDefinition.Job & (JobTypes.ReportLayoutAndPrinterManagement | JobTypes.Print)) > 0 && (this.m_JobDefinition.JobSub & JobSubTypes.BereichssichtbarRL) == JobSubTypes.BereichssichtbarRL)
					{
						if (this.m_Printer == null)
						{
							this.m_JobDefinition.Variablen["JobType"] = this.m_JobDefinition.Job;
							XmlDocumentEx xmlDoc_lcl = (m_JobDefinition.Node.CreateNavigator() as XPathNavigatorEx).DocEx;
							// The node's subtree is copied under a new "Reports" element, which
							// replaces the old document element. The result is Reports/<node>,
							// which the save branch below relies on.
							XmlNode result_lcl = xmlDoc_lcl.CreateElement("Reports");

							result_lcl.CreateNavigator().AppendChild(m_JobDefinition.Node.CreateNavigator().ReadSubtree());
							xmlDoc_lcl.RemoveChild(xmlDoc_lcl.DocumentElement);
							result_lcl = xmlDoc_lcl.AppendChild(result_lcl);

							var retVal_lcl = ReportServer.LoadReports(Context, m_JobDefinition.Application, m_JobDefinition.Name, BestandsContext.Editiert, false);
							
							string doc_lcl = "";

							// Holding Shift or Ctrl skips the stored edited report, so the loaded
							// report is used without merging.
							Keys keys_lcl = (Control.ModifierKeys & (Keys.Shift | Keys.Control));

							if (keys_lcl == Keys.None &&  retVal_lcl.Value.Count > 0)
							{
								doc_lcl = retVal_lcl.Value[0].Data;

								XmlDocumentFragment fragment_lcl = xmlDoc_lcl.CreateDocumentFragment();
								fragment_lcl.InnerXml = doc_lcl;

								// The first stored report's /Reports/Report is merged into the
								// copied report under the new root.
								ReportMerge.ExtendReport(fragment_lcl.SelectSingleNode("/Reports/Report").CreateNavigator(), result_lcl.FirstChild.CreateNavigator(), false);
							}

							// Node is repointed to the copy under the new root, and the manager is
							// told to refresh the document.
							m_JobDefinition.Node = result_lcl.FirstChild.CreateNavigator();
							this.m_JobDefinition.PrintManager.RefreshDoc(((XPathNavigator)(m_JobDefinition.Node.CreateNavigator())));
						}
						else
						{
							XPathNavigator nav = m_JobDefinition.Node.CreateNavigator();
							nav.MoveToParent();
							// Holds once the rebuild branch above has wrapped the node in a
							// "Reports" root.
							Guard.ArgumentMatchesCondition(nav.Name == "Reports", "no reports navigator");
							ReportServer.SaveReports(Context, m_JobDefinition.Application, m_JobDefinition.Name, nav, BestandsContext.Editiert);
						}
					}
					if (base.Status == WorkItemStatus.Terminated)
						return;
					// All three flags are needed. The BereichsauswahlRL setting sets the context's
					// Rechnungslegungszweck; a negative value falls back to the "Bereich"
					// variable.
					if (this.m_JobDefinition != null && (this.m_JobDefinition.JobSub & (JobSubTypes.BereichssichtbarRL | JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh)) == (JobSubTypes.BereichssichtbarRL | JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh))
					{
						try
						{
							XPathNavigator sel_lcl = this.m_JobDefinition.Node.CreateNavigator().SelectSingleNode("Settings/BereichsauswahlRL/text()");
							if (sel_lcl != null)
							{
								// Non-numeric text makes Convert.ToInt16 throw, which the catch
								// below traces.
								short num = Convert.ToInt16(sel_lcl.Value);
								if (num < 0)
									num = Convert.ToInt16(this.m_JobDefinition.Variablen["Bereich"]);

								this.Context.Rechnungslegungszweck = num;

								List<string> hints_lcl = (List<string>)m_JobDefinition.Variablen["vorhandeneBereiche"];

								// Example: with num 2 and an entry "a;7;2", the entry contains
								// ";2" and splits into a, 7 and 2, so BereichsId becomes 7. The
								// first matching entry in list order wins.
								string containsString_lcl = String.Format(";{0}", Context.Rechnungslegungszweck);

								foreach (string hint_lcl in hints_lcl)
								{
									if (hint_lcl.Contains(containsString_lcl))
									{
										string[] strList = hint_lcl.Split(new char[] { ';' });
										this.Context.BereichsId = Convert.ToInt16(strList[1]);
										break;
									}
								}
							}
						}
						catch (Exception ex_lcl)
						{
							Helper.TraceError(ReportsOPCodes.Workflow, ex_lcl);
						}
					}
					// The entry is cleared, for instance by CleanJob after ReportName changed.
					// This call still holds the flag, so the Refresh inside RunPrintNow returns at
					// once, and this pass only rebuilds the job.
					if (this.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] == null)
					{
						this.RunPrintNow();
						return;
					}
					else
					{
						if (this.m_Printer == null)
						{
							// Created through the work item manager as a child of this item, and
							// reused on later passes until it terminates.
							this.m_Printer = (WorkItemBase)this.m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintWorkItem");
							(this.m_Printer as PrintWorkItem).ShowAllMessagesModal = m_ShowAllMessagesModal;
						}

						if (this.m_Deckworkspace != null)
							this.m_Printer.DefaultWorkspaceKey = this.m_Deckworkspace.WorkspaceKey;
						else
							this.m_Printer.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
						this.m_Printer.Context = this.Context;

						// Source State (m_WorkItem's, else the parent's) is copied first and this
						// item's own State second, so own values win for the same key. Null values
						// are skipped. Parent must exist when m_WorkItem is null.
						State stateCollection = this.m_WorkItem == null ? this.Parent.State : this.m_WorkItem.State;
						foreach (string key in (NameObjectCollectionBase)stateCollection)
						{
							if (stateCollection[key] != null)
								this.m_Printer.State[key] = stateCollection[key];
						}
						foreach (string key in (NameObjectCollectionBase)this.State)
						{
							if (this.State[key] != null)
								this.m_Printer.State[key] = this.State[key];
						}

						(this.m_Printer as PrintWorkItem).JobDefinition = this.m_JobDefinition;

						this.m_JobDefinition.Variablen["JobType"] = this.m_JobDefinition.Job;
						// The item returned by FindActivePrintworkItem is preferred; the new child
						// printer is used when none is returned.
						PrintWorkItem printer = PrintWorkItem.FindActivePrintworkItem(this.m_Printer);
						if (printer == null)
							printer = this.m_Printer as PrintWorkItem;

						printer.Context = this.Context;

						bool packageNotStarted = false;

						String nodeName_lcl = m_JobDefinition.Node.CreateNavigator().Name;

						// A node named "Reports" or "SelectedReports" runs without a package. Any
						// other node name is wrapped in StartPackage and EndPackage, and if
						// StartPackage returns false the printer is not run.
						bool notFromReports_lcl = nodeName_lcl == "Reports" ? false : nodeName_lcl == "SelectedReports" ? false : true;
						if (notFromReports_lcl)
							packageNotStarted = !this.m_JobDefinition.PrintManager.StartPackage(this.m_JobDefinition);
						if (!packageNotStarted)
						{
							printer.Run();
							if (notFromReports_lcl)
								this.m_JobDefinition.PrintManager.EndPackage(this.m_JobDefinition);
						}
						// Copied even when the printer did not run.
						this.WorkItemResult = printer.WorkItemResult;
						PrintWorkItem parentPrintWorkItem = PrintWorkItem.FindActivePrintworkItem(this);
						if (parentPrintWorkItem != null)
							parentPrintWorkItem.RegisterTerminatingResponsibleItems(this);
					}
				}
				catch (Exception ex)
				{
					Helper.TraceException(ReportsOPCodes.Workflow, ex);
				}
				finally
				{
					m_PrevendDoubleExec = false;
					if (RefreshCallback != null)
						RefreshCallback(null);
				}
				traceScope.Done();
			}
		}
		#endregion Print and print preview

		#region Public Properties

		/// <summary>
		/// Job reads m_JobDefinition directly. JobSub and DataMode read through the JobDefinition
		/// property, so reading them runs CreateJobDefinition and can load the report and start a
		/// manager.
		/// </summary>
		public JobTypes Job
		{
			get
			{
				return this.m_JobDefinition.Job;
			}
			set
			{
				this.m_JobDefinition.Job = value;
			}
		}

		public JobSubTypes JobSub
		{
			get
			{
				return this.JobDefinition.JobSub;
			}
			set
			{
				this.m_JobDefinition.JobSub = value;
			}
		}

		public DataModes DataMode
		{
			get
			{
				return this.JobDefinition.DataMode;
			}
			set
			{
				this.m_JobDefinition.DataMode = value;
			}
		}

		/// <summary>
		/// Setting a different name runs CleanJob, so the next Refresh rebuilds the job; setting
		/// the same value does nothing. ReportApplication has no such cleanup.
		/// </summary>
		public string ReportName
		{
			get
			{
				return this.m_JobDefinition.Name;
			}
			set
			{
				if (!(this.m_JobDefinition.Name != value))
					return;
				this.m_JobDefinition.Name = value;
				this.CleanJob();
			}
		}

		public string ReportApplication
		{
			get
			{
				return this.m_JobDefinition.Application;
			}
			set
			{
				this.m_JobDefinition.Application = value;
			}
		}

		/// <summary>
		/// Null is ignored, so once set, this reference can only be replaced, not cleared, through
		/// the property.
		/// </summary>
		public WorkItemBase WorkItem
		{
			get
			{
				return this.m_WorkItem;
			}
			set
			{
				if (value == null)
					return;
				this.m_WorkItem = value;
			}
		}

		/// <summary>
		/// Each read runs CreateJobDefinition, which completes the job first.
		/// </summary>
		public IJobDefinition JobDefinition
		{
			get
			{
				this.CreateJobDefinition();
				return this.m_JobDefinition;
			}
		}

		/// <summary>
		/// Writes a child element of the report's Settings element, which must already exist. Each
		/// JobDefinition access here runs CreateJobDefinition again.
		/// </summary>
		public void SetSetting(string name, object val)
		{
			Guard.ArgumentNotNullOrEmptyString(name, "name");
			Guard.ArgumentNotNull(val, "value");
			Guard.MemberNotNull(this.JobDefinition, "JobDefinition");
			Guard.MemberNotNull(this.JobDefinition.Node, "Node");
			XPathNavigatorEx node = this.JobDefinition.Node.CreateNavigator().SelectSingleNode("Settings") as XPathNavigatorEx;
			Guard.ArgumentMatchesCondition(!(node == null), "no Settings " + name);
			node.SetChildElement(name, "", val);
		}

		/// <summary>
		/// Returns the text of Settings/&lt;name&gt;, or null when absent. The name goes into the
		/// XPath unchanged, so it must be a valid element path.
		/// </summary>
		public string GetSetting(string name)
		{
			Guard.ArgumentNotNullOrEmptyString(name, "name");
			Guard.MemberNotNull(this.JobDefinition, "JobDefinition");
			Guard.MemberNotNull(this.JobDefinition.Node, "Node");
			XPathNavigatorEx node = this.JobDefinition.Node.CreateNavigator().SelectSingleNode("Settings/" + name + "/text()") as XPathNavigatorEx;
			if (node == null)
				return null;
			else
				return node.Value;
		}

		/// <summary>
		/// Nothing happens until a child printer exists. Otherwise a new PrintNowWorkItem is run on
		/// a copy of that printer's job with the given job type, JobSub None and DataMode Unknown.
		/// Because the State entry is preset, CreateJobDefinition skips the build branch and its
		/// BestandsRefresh default. Example: ExportFile has no InfoWindow flag, so the new item
		/// terminates after its Refresh.
		/// </summary>
		public void Refresh(JobTypes job)
		{
			if (m_PrevendDoubleExec)
				return;
			if (this.Status == WorkItemStatus.Terminated)
				return;
			try
			{
				m_PrevendDoubleExec = true;
				if (this.m_Printer != null)
				{
					JobDefinition jobDefinition = new JobDefinition();
					jobDefinition.Copy((m_Printer as PrintWorkItem).JobDefinition);
					jobDefinition.Job = job;
					jobDefinition.JobSub = JobSubTypes.None;
					jobDefinition.DataMode = DataModes.Unknown;
					WorkItemBase workItem = (WorkItemBase)m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");

					workItem.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
					(workItem as PrintNowWorkItem).WorkItem = this.m_Printer;
					(workItem as PrintNowWorkItem).m_JobDefinition = jobDefinition;

					workItem.Context = Context;
					workItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = (object)jobDefinition;
					workItem.Run();
				}
			}
			finally
			{
				m_PrevendDoubleExec = false;
			}
		}

		/// <summary>
		/// Child work items are refreshed first. This item queues a Refresh only when it is
		/// top-level and has a refresh flag. For application "anlag" (case-insensitive), it skips
		/// changes with no Stammdaten and no Anlag entries.
		/// </summary>
		public void RefreshBecauseOfBestandChanged(Torderel.Irw.Kernel.RefreshInfo refreshInfo)
		{
			if (this.Status == WorkItemStatus.Terminated)
				return;

			this.RefreshChildWorkItemsBecauseOfBestandChanged(refreshInfo);

			if (this.IsTopLevelWorkItem && m_JobDefinition != null && (m_JobDefinition.JobSub & (JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh)) != 0)
			{
				if (String.Compare(m_JobDefinition.Application, "anlag", StringComparison.OrdinalIgnoreCase) == 0)
					if (refreshInfo.Stammdaten.Count == 0 && refreshInfo.Anlag.Count == 0)
						return;

				if (m_Jobber != null)
					m_Jobber.Add(new PostJob.DelegateNoParam(this.Refresh), true);
			}
		}

		/// <summary>
		/// Terminates at most once; errors are traced instead of thrown.
		/// </summary>
		private void TerminateMe()
		{
			try
			{
				if (base.Status == WorkItemStatus.Terminated)
					return;
				base.Terminate();
			}
			catch (Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Workflow, ex);
			}
		}

		public bool IsNew
		{
			get
			{
				return this.m_Printer == null;
			}
		}

		/// <summary>
		/// m_JobDefinition must exist. The flag makes CreateJobDefinition use this node instead of
		/// loading the report by name.
		/// </summary>
		internal void SetNode(IXPathNavigable report)
		{
			m_bSetNode = true;
			m_JobDefinition.Node = report.CreateNavigator();
		}

		#endregion Public Properties

		/// <summary>
		/// Only child work items are refreshed; this item's own Context is left as it is.
		/// </summary>
		public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
		{
			this.RefreshChildWorkItemsBecauseOfContextChanged(this.Context);
		}

		#region Layout/Drucker

		/// <summary>
		/// Refreshes only when both withrefresh and ShowProperties return true. Example:
		/// withrefresh true with ShowProperties returning false means no refresh.
		/// </summary>
		internal void ShowLayoutUndDrucker(bool withrefresh)
		{
			if (this.m_JobDefinition != null && this.m_JobDefinition.PrintManager != null)
			{
				withrefresh &= this.m_JobDefinition.PrintManager.ShowProperties(false);
				if (withrefresh)
					this.Refresh();
			}
		}

		/// <summary>
		/// Arrives on a background thread and acts only when the use case is active and the run has
		/// started.
		/// </summary>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.Reports.ShowLayoutUndDrucker", ThreadOption.BackgroundThread)]
		public void ShowLayoutUndDruckerEvent(object sender, EventArgs e)
		{
			if (!this.IsUseCaseActive)
				return;
			if (!this.IsRunStarted)
				return;
			this.ShowLayoutUndDrucker(true);
		}
		[EventSubscription("Torderel.Irw.Common.Report.PropertyChanged", ThreadOption.BackgroundThread)]
		public void PropertyChanged(object sender, EventArgs e)
		{
			if (!this.IsUseCaseActive)
				return;
			if (!this.IsRunStarted)
				return;

			// Refreshes only when both BestandsRefresh and BereichsRefresh are set; either one
			// alone is not enough.
			if (this.m_JobDefinition != null && (this.m_JobDefinition.JobSub & (JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh)) == (JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh))
				this.Refresh();
		}
		/// <summary>
		/// Sender must be an IUIElement whose value holds the area number. The value is compared to
		/// the current Rechnungslegungszweck before a negative value is replaced by the "Bereich"
		/// variable. The context and BereichsId are updated as in Refresh, and m_RefreshBereich
		/// defers the actual refresh to View.Refresh.
		/// </summary>
		[EventSubscription("Torderel.Irw.Common.Report.BereichChanged", ThreadOption.BackgroundThread)]
		public void BereichChanged(object sender, EventArgs e)
		{
			if (!this.IsUseCaseActive)
				return;
			if (!this.IsRunStarted)
				return;
			if (this.m_JobDefinition != null && (this.m_JobDefinition.JobSub & (JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh)) == (JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh))
			{
				IUIElement uiElement = sender as IUIElement;
				short int16_1 = Convert.ToInt16(uiElement.Value);
				if ((int)int16_1 != (int)this.Context.Rechnungslegungszweck)
				{
					if ((int)int16_1 < 0)
						int16_1 = Convert.ToInt16(this.m_JobDefinition.Variablen["Bereich"]);
					this.Context.Rechnungslegungszweck = int16_1;
					List<string> vorhandeneBereiche = (List<string>) this.m_JobDefinition.Variablen["vorhandeneBereiche"];
					string str = string.Format(";{0}", this.Context.Rechnungslegungszweck);
					foreach (string index in vorhandeneBereiche)
					{
						if (index.Contains(str))
						{
							string[] strArray = index.Split(new char[1]
							{
								';'
							});
							this.Context.BereichsId = Convert.ToInt16(strArray[1]);
							break;
						}
					}
					this.m_RefreshBereich = true;
				}
			}
		}

		[ActionTarget("Torderel.Irw.SystemComponents.Reports.ShowLayoutUndDrucker")]
		public void ShowLayoutUndDruckerAction()
		{
			if (!this.IsUseCaseActive)
				return;
			this.ShowLayoutUndDrucker(true);
		}

		/// <summary>
		/// The "&lt;= None" test passes when neither refresh flag is set. The child printer's
		/// destroy event is switched off only while the document refreshes.
		/// </summary>
		[ActionTarget("Torderel.Irw.Reports.Selection.Jahresabschluss.Listbild")]
		public void SwitchListbild()
		{
			if ((this.m_JobDefinition.JobSub & (JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh)) <= JobSubTypes.None)
				return;
			if (!this.IsUseCaseActive)
				return;
			(this.m_Printer as PrintWorkItem).TriggerDestroyEvent = false;
			this.m_JobDefinition.PrintManager.RefreshDoc(((XPathNavigator)this.m_JobDefinition.Node.CreateNavigator()));
			(this.m_Printer as PrintWorkItem).TriggerDestroyEvent = true;
		}
		#endregion Layout/Drucker
	
		#region Action Refresh

		/// <summary>
		/// Acts only when BereichsRefresh is set. After an area change, the reports are saved if
		/// the node sits under "Reports", and the child printer is dropped so Refresh creates a new
		/// one with the updated context.
		/// </summary>
		[ActionTarget("View.Refresh")]
		public void OnActionRefreshList()
		{
			if (!this.IsUseCaseActive)
				return;
			if ((this.m_JobDefinition.JobSub & JobSubTypes.BereichsRefresh) != JobSubTypes.BereichsRefresh)
				return;
			if (this.m_RefreshBereich)
			{
				m_RefreshBereich = false;
				if (this.m_JobDefinition != null && (this.m_JobDefinition.JobSub & (JobSubTypes.BereichssichtbarRL | JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh)) == (JobSubTypes.BereichssichtbarRL | JobSubTypes.BestandsRefresh | JobSubTypes.BereichsRefresh))
				{
					try
					{
						XPathNavigator parentNav = this.m_JobDefinition.Node.CreateNavigator();
						parentNav.MoveToParent();
						if (parentNav.Name == "Reports")
						{
							ReportServer.SaveReports(Context, m_JobDefinition.Application, m_JobDefinition.Name, parentNav, BestandsContext.Editiert);
						}
					}
					catch (Exception ex)
					{
						Helper.TraceError(ReportsOPCodes.Workflow, ex);
					}
				}
				if (this.m_Printer != null)
				{
					(this.m_Printer as PrintWorkItem).UnregisterTerminatingResponsibleItems(this);
					this.m_Printer.Terminate();
					this.m_Printer = (WorkItemBase)null;
				}
			}
			this.Refresh();
		}

		/// <summary>
		/// Layout-and-printer-management jobs are marked not executable;
		/// ActionStatusDefault.SetActive is applied to the result in every case.
		/// </summary>
		[ActionStatus("View.Refresh")]
		[ActionStatus("Torderel.Irw.Common.RefreshList")]
		public void OnActionStatusPrint(CommandStatusQueryResult result)
		{
			Guard.ArgumentNotNull(result, "result is null");
			if (this.m_JobDefinition.Job == JobTypes.ReportLayoutAndPrinterManagement)
				result.Executable = false;
			ActionStatusDefault.SetActive(result);
		}
		#endregion Action Refresh

		#region Close Preview
		/// <summary>
		/// A PrintHelperWorkItem parent handles the close itself. For a layout job, the first live
		/// PrintNowWorkItem under a child PrintWorkItem is terminated and the search stops. A Print
		/// job with every SilentAll bit set terminates itself; other jobs stay open.
		/// </summary>
		[ActionTarget("Torderel.Irw.Common.Report.ClosePreview")]
		public void OnClosePreview()
		{
			if (!this.IsUseCaseActive)
				return;
			PrintHelperWorkItem printHelper = this.Parent as PrintHelperWorkItem;
			if (printHelper != null)
			{
				printHelper.OnClosePreview();
			}
			else
			{
				if (this.Status == WorkItemStatus.Terminated)
					return;
				if (this.JobDefinition.Job == JobTypes.ReportLayoutAndPrinterManagement)
				{
					foreach (KeyValuePair<string, WorkItem> workItem in this.WorkItems)
					{
						PrintWorkItem printWorkItem = workItem.Value as PrintWorkItem;
						if (printWorkItem != null)
						{
							foreach (KeyValuePair<string, WorkItem> keyValuePair in printWorkItem.WorkItems)
							{
								PrintNowWorkItem printNowWorkItem = keyValuePair.Value as PrintNowWorkItem;
								if (printNowWorkItem != null && printNowWorkItem.Status != WorkItemStatus.Terminated)
								{
									printNowWorkItem.Terminate();
									return;
								}
							}
						}
					}
				}
				else if (this.JobDefinition.Job == JobTypes.Print && (this.JobDefinition.JobSub & JobSubTypes.SilentAll) == JobSubTypes.SilentAll)
				{
					this.Terminate();
				}
			}
		}
		#endregion Close Preview

		/// <summary>
		/// The first call creates a document with a "Reports" root and makes it the job's node
		/// through SetNode; later calls only append. Since the root is "Reports", Refresh runs such
		/// jobs without a package.
		/// </summary>
		public void AddReport(IXPathNavigable report)
		{
			if (this.m_Reports == null)
			{
				XmlDocumentEx xmlDoc = new XmlDocumentEx((IReportServer)this.ReportServer, (IVariablen)null);
				XmlNode xmlNode = (XmlNode)xmlDoc.AppendChild((XmlNode)((XmlDocument)xmlDoc).CreateElement("Reports", ""));
				this.m_Reports = xmlNode.CreateNavigator() as XPathNavigatorEx;
				SetNode((IXPathNavigable) this.m_Reports);
			}
			((XPathNavigator)(this.m_Reports)).AppendChild(report.CreateNavigator());
		}
		public void AddReport(string application, string name)
		{
			XmlDocumentEx xmlDocument = this.ReportServer.GetReportNavigable(application, name) as XmlDocumentEx;
			// ResolveOnWrite is set on the loaded document before its Report element is appended
			// to the collected reports.
			xmlDocument.ResolveMode = XmlDocumentEx.ResolveModes.ResolveOnWrite;
			Guard.ArgumentNotNull(xmlDocument, "no Report.xml found");
			XPathNavigatorEx naviReport = xmlDocument.CreateNavigator() as XPathNavigatorEx;
			AddReport(naviReport.SelectSingleNode("Report"));
		}

		/// <summary>
		/// Besides CleanJob, the collected reports are dropped, so the next AddReport starts a new
		/// "Reports" root.
		/// </summary>
		public void ResetJob()
		{
			this.CleanJob();
			if (this.m_Reports != null)
				this.m_Reports = null;
		}
	}
}
