using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
   /// <summary>
   /// The UseCaseLauncherManager is a service base class for arrangements
   /// which start work items or use cases according to a passed action param or a work item key.
   /// </summary>
   [Service(typeof (IUseCaseLauncherManager), AddOnDemand = true)]
   public class UseCaseLauncherManager : ServiceBase, IUseCaseLauncherManager
   {
      #region traceScopeInfoList filter constant

      // for writing into TraceFile
      private const int MaxIdleTraceCount = 4;

      #endregion

      #region type filed declarations

      /// <summary>
      /// The action manager object of type <see cref="IActionManager"/>.
      /// </summary>
      private IActionManager actionManager;
      /// <summary>
      /// The shell work item object of type <see cref="IShellWorkItem"/>.
      /// </summary>
      private IShellWorkItem shellWorkItem;
      /// <summary>
      /// The stop watch manager object of type <see cref="IStopWatchManager"/>.
      /// </summary>
      private IStopWatchManager stopWatchManager;
      /// <summary>
      /// The WorkItemManager object of type <see cref="IWorkItemManager"/>
      /// </summary>
      private IWorkItemManager workItemManager;

      private ILicenseManagerService licenseManagerServiceFld;

      /// <summary>
      /// The traceScopeInfoList object of type List representing a collection of TraceScopeInfo items.
      /// </summary>
      private readonly List<TraceScopeInfo> traceScopeInfoList = new List<TraceScopeInfo>();
      /// <summary>
      /// The traceScopeInfoRemoveList object of type List representing a collection of TraceScopeInfo items.
      /// </summary>
      private readonly List<TraceScopeInfo> traceScopeInfoRemoveList = new List<TraceScopeInfo>();

      #endregion

      #region Events

      /// <summary>
      /// UseCaseLaunching - wird ausgelöst bevor ein Workitem/Use Case gestartet wird.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.SystemComponents.AppFrame.UseCaseLaunching", PublicationScope.Global)]
      public event EventHandler<DataEventArgs<UseCaseLaunchingEventArgs>> UseCaseLaunching;

      /// <summary>
      /// RequestLicenseCheck - wird ausgelöst wenn ein Workitem/Use Case gestartet wird.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.SystemComponents.AppFrame.RequestLicenseCheck", PublicationScope.Global)]
      public event EventHandler<DataEventArgs<RequestLicenseCheckEventArgs>> RequestLicenseCheck;

      /// <summary>
      /// UseCaseLaunched - wird ausgelöst nachdem ein Workitem/Use Case gestartet wurde.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.SystemComponents.AppFrame.UseCaseLaunched", PublicationScope.Global)]
      public event EventHandler<DataEventArgs<UseCaseLaunchedEventArgs>> UseCaseLaunched;

      #endregion

      #region IUseCaseLauncherManager Properties

      /// <summary>
      /// Gets or sets UIWorkItem.
      /// </summary>
      /// <value>
      /// UIWorkItem representing the uiWorkItem value.
      /// </value>
      [ServiceDependency(Type = typeof(UIWorkItem))]
      public UIWorkItem WorkItem { get; set; }

      /// <summary>
      /// Gets/Sets the <see cref="IWorkItemManager"/>.
      /// </summary>
      [ServiceDependency(Type = typeof(IWorkItemManager))]
      public IWorkItemManager WorkItemManager
      {
         get { return workItemManager; }
         set { workItemManager = value; }
      }

      /// <summary>
      /// Gets/Sets the <see cref="IActionManager"/>.
      /// </summary>
      [ServiceDependency(Type = typeof(IActionManager))]
      public IActionManager ActionManager
      {
         get { return actionManager; }
         set { actionManager = value; }
      }

      /// <summary>
      /// Gets or sets workspaceManager.
      /// </summary>
      /// <value>
      /// IWorkspaceManager representing the workspaceManager value.
      /// </value>
      [ServiceDependency(Type = typeof(IWorkspaceManager))]
      public IWorkspaceManager WorkspaceManager { get; set; }

      /// <summary>
      /// Gets/Sets the <see cref="IShellWorkItem"/>.
      /// </summary>
      [ServiceDependency(Type = typeof(IShellWorkItem))]
      public IShellWorkItem ShellWorkItem
      {
         get { return shellWorkItem; }
         set { shellWorkItem = value; }
      }

      /// <summary>
      /// Gets/Sets the <see cref="IMainContextManager"/>.
      /// </summary>
      [ServiceDependency(Type = typeof(IMainContextManager))]
      public IMainContextManager MainContextManager { get; set; }

      /// <summary>
      /// Gets/Sets the <see cref="IShellManager"/>.
      /// </summary>
      [ServiceDependency(Type = typeof(IShellManager))]
      public IShellManager ShellManager { get; set; }

      /// <summary>
      /// Gets/Sets the <see cref="IMessageManager"/>.
      /// </summary>
      [ServiceDependency(Type = typeof(IMessageManager))]
      public IMessageManager MessageManager { get; set; }

      /// <summary>
      /// Property StopWatchManager
      /// gets or sets value of stopWatchManager
      /// </summary>
      [ServiceDependency(Type = typeof(IStopWatchManager))]
      public IStopWatchManager StopWatchManager
      {
         get { return stopWatchManager; }
         set { stopWatchManager = value; }
      }

      #endregion

      #region IUseCaseLauncherManager other Members

      /// <summary>
      /// Looked up lazily and cached after the first successful lookup. It stays null when no
      /// LicenseManagerService is registered, and no lookup is made once the UI work item has
      /// terminated.
      /// </summary>
      private ILicenseManagerService LicenseManagerService
      {
         get
         {
            // The LicenseManager does not exists in TaxPlus and Demo mode. 
            if (licenseManagerServiceFld == null && WorkItem != null)
            {
               if (WorkItem.Status != WorkItemStatus.Terminated)
               {
                  licenseManagerServiceFld =
                     WorkItem.Services.Get<ILicenseManagerService>();
               }
            }
            return licenseManagerServiceFld;
         }
      }

      /// <summary>
      /// Trägt alle für das Use Case Starten notwendigen Daten anhand des ActionParams in den WorkItemBase ein.
      /// </summary>
      /// <param name="workItemBase">Der WorkItemBase in den zu schreibenden Daten gespeichert werden.<br/>Der WorkItemBase darf nicht null sein!</param>
      /// <param name="actionParam">Der ActionParam aus dem die zu schreibenden Daten entnommmen werden.<br/>Der ActionParam darf nicht null sein!</param>
      public void ApplyActionParam(WorkItemBase workItemBase, IWorkItemBaseActionParam actionParam)
      {
         Guard.ArgumentNotNull(workItemBase, "workItemBase");
         Guard.ArgumentNotNull(actionParam, "actionParam");
         Tracer.Information(TraceCategories.Default, string.Format(CultureInfo.InvariantCulture, "WorkItemLauncherService: ApplyActionParam({0}, {1})", workItemBase.GetType(), actionParam));

         // Context, ActionKey and ActionExecuter overwrite the work item only when set. OpenMode
         // and both lock flags are always copied.
         if (actionParam.Context != null)
            workItemBase.Context = actionParam.Context;

         workItemBase.OpenMode = actionParam.OpenMode;

         // DefaultWorkspaceKey is read via Length, so the parameter must supply a non-null key. An
         // empty key keeps the work item's current one.
         if (actionParam.DefaultWorkspaceKey.Length > 0)
            workItemBase.DefaultWorkspaceKey = actionParam.DefaultWorkspaceKey;

         if (!String.IsNullOrEmpty(actionParam.ActionKey))
            workItemBase.ActionKey = actionParam.ActionKey;

         // Injected state is added onto the work item's existing entries, not replaced.
         foreach (KeyValuePair<string, object> keyValuePair in actionParam.InjectedState)
            workItemBase.InjectedState.Add(keyValuePair.Key, keyValuePair.Value);

         if (actionParam.ActionExecuter != null)
            workItemBase.ActionExecuter = actionParam.ActionExecuter;

         workItemBase.IgnoreContextLocks = actionParam.IgnoreContextLocks;
         workItemBase.IgnoreWorkItemLocks = actionParam.IgnoreWorkItemLocks;
      }


      /// <summary>
      /// Trägt alle für das Use Case Starten notwendigen Daten anhand des ActionParams in den WorkItemBase ein.
      /// </summary>
      /// <param name="workItemBase">Der WorkItemBase in den zu schreibenden Daten gespeichert werden.<br/>Der WorkItemBase darf nicht null sein!</param>
      /// <param name="supportedActionParam">Der Supporter aus dem der ActionParam entnommmen wird.<br/>Der Supporter darf nicht null sein!</param>
      public void ApplyActionParam(WorkItemBase workItemBase, ISupportWorkItemBaseActionParam supportedActionParam)
      {
         Guard.ArgumentNotNull(workItemBase, "workItemBase");
         Guard.ArgumentNotNull(supportedActionParam, "supportedActionParam");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: ApplyActionParam(WorkItemBase workItemBase, ISupportWorkItemBaseActionParam supportedActionParam)");

         ApplyActionParam(workItemBase, supportedActionParam.WorkItemBaseActionParam);
      }

      /// <summary>
      /// Trägt alle für das Use Case Starten notwendigen Daten anhand des ActionParams in den WorkItemBase ein.
      /// Der ActionParam wird anhand des actionParamKeys aus dem ActionManager geholt.
      /// </summary>
      /// <param name="workItemBase">Der WorkItemBase in den zu schreibenden Daten gespeichert werden.</param>
      /// <param name="actionParamKey">Der Schlüssel für den ActionParam im ActionManager.</param>
      public void ApplyActionParam(WorkItemBase workItemBase, string actionParamKey)
      {
         Guard.ArgumentNotNull(workItemBase, "workItemBase");
         Guard.ArgumentNotNullOrEmptyString(actionParamKey, "actionParamKey");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: ApplyActionParam(WorkItemBase workItemBase, string actionParamKey)");

         IWorkItemBaseActionParam actionParam = GetWorkItemBaseActionParam(actionParamKey);

         ApplyActionParam(workItemBase, actionParam);
      }


      /// <summary>
      /// Weist dem WorkItem einen DefaultWorkspace anhand des ActionParams zu.
      /// </summary>
      /// <param name="workItemBase">Der WorkItemBase in den der DefaultWorkspace gespeichert wird.<br/>Der WorkItemBas darf nicht null sein!</param>
      /// <param name="actionParam">Der ActionParam in dem der OpenMode für eine evtl. neuen SDI-Workspace gesetzt wird.<br/>Der ActionParam darf nicht null sein!</param>
      public void AssignWorkspaceDependingOnOpenMode(WorkItemBase workItemBase, IWorkItemBaseActionParam actionParam)
      {
         Guard.ArgumentNotNull(workItemBase, "workItemBase");
         Guard.ArgumentNotNull(actionParam, "actionParam");
         Tracer.Information(TraceCategories.Default, string.Format(CultureInfo.InvariantCulture, "WorkItemLauncherService: AssignWorkspaceDependingOnOpenMode({0}, {1})", workItemBase.GetType(), actionParam));

         switch(actionParam.OpenMode)
         {
            // Only NewSdiView gets a freshly created SDI workspace. Every other mode opens in the
            // shell.
            case WorkItemOpenMode.NewSdiView:
               workItemBase.DefaultWorkspaceKey = workItemBase.CreateSdiWorkspace().Key;
               break;
            default:
               workItemBase.DefaultWorkspaceKey = shellWorkItem.Shell.Key;
               break;
         }
      }

      /// <summary>
      /// Weist dem WorkItem einen DefaultWorkspace anhand des ActionParams zu.
      /// </summary>
      /// <param name="workItemBase">Der WorkItemBase in den der DefaultWorkspace gespeichert wird.<br/>Der WorkItemBas darf nicht null sein!</param>
      /// <param name="supportedActionParam">Der Supporter aus dem der ActionParam entnommmen wird.<br/>Der Supporter darf nicht null sein!</param>
      public void AssignWorkspaceDependingOnOpenMode(WorkItemBase workItemBase, ISupportWorkItemBaseActionParam supportedActionParam)
      {
         Guard.ArgumentNotNull(workItemBase, "workItemBase");
         Guard.ArgumentNotNull(supportedActionParam, "supportedActionParam");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: AssignWorkspaceDependingOnOpenMode(WorkItemBase workItemBase, ISupportWorkItemBaseActionParam supportedActionParam)");

         AssignWorkspaceDependingOnOpenMode(workItemBase, supportedActionParam.WorkItemBaseActionParam);
      }

      /// <summary>
      /// Weist dem WorkItem einen DefaultWorkspace anhand des ActionParams zu.
      /// Der ActionParam wird anhand des actionParamKeys aus dem ActionManager geholt.
      /// </summary>
      /// <param name="workItemBase">Der WorkItemBase in den der DefaultWorkspace gespeichert wird.</param>
      /// <param name="actionParamKey">Der Schlüssel für den ActionParam im ActionManager.</param>
      public void AssignWorkspaceDependingOnOpenMode(WorkItemBase workItemBase, string actionParamKey)
      {
         Guard.ArgumentNotNull(workItemBase, "workItemBase");
         Guard.ArgumentNotNullOrEmptyString(actionParamKey, "actionParamKey");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: AssignWorkspaceDependingOnOpenMode(WorkItemBase workItemBase, string actionParamKey)");

         IWorkItemBaseActionParam actionParam = GetWorkItemBaseActionParam(actionParamKey);

         AssignWorkspaceDependingOnOpenMode(workItemBase, actionParam);
      }

      /// <summary>
      /// Starts a use case used by action parameter key.
      /// </summary>
      /// <param name="workItemKey">The work item key.</param>
      /// <param name="parentWorkItem">The parent work item.</param>
      /// <param name="actionParamKey">The action parameter key.</param>
      public void Run(string workItemKey, WorkItem parentWorkItem, string actionParamKey)
      {
         Guard.ArgumentNotNullOrEmptyString(workItemKey, "workItemKey");
         Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
         Guard.ArgumentNotNullOrEmptyString(actionParamKey, "actionParamKey");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: Run(string workItemKey, WorkItem parentWorkItem, string actionParamKey)");

         IWorkItemBaseActionParam actionParam = GetWorkItemBaseActionParam(actionParamKey);

         // The licence check event is published only when UseCaseLaunching was not cancelled. If
         // either event cancels, the stored action parameter is removed so it does not stay in the
         // action manager.
         if (!PublishUseCaseLaunchingEvent(actionParamKey, workItemKey, actionParam) &&
            !PublishRequestLicenseCheckEvent(actionParamKey, workItemKey, actionParam))
         {
            // The cast requires the work item manager to return a WorkItemBase; any other type
            // throws InvalidCastException.
            WorkItemBase workItem = (WorkItemBase) workItemManager.GetWorkItem(parentWorkItem, workItemKey);

            // Without a stored parameter the key is still put on the work item, so RunWorkItem can
            // trace it and remove the parameter by it.
            if (actionParam == null)
               workItem.ActionKey = actionParamKey;

            RunWorkItem(workItem, actionParam);
         }
         else
            RemoveWorkItemBaseActionParam(actionParamKey);
      }

      public void Run(string workItemKey, WorkItem parentWorkItem, IWorkItemBaseActionParam actionParam)
      {
         Guard.ArgumentNotNullOrEmptyString(workItemKey, "workItemKey");
         Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
         Guard.ArgumentNotNull(actionParam, "actionParam");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: Run(string workItemKey, WorkItem parentWorkItem, IWorkItemBaseActionParam actionParam)");

         // The key used for the events and for clean-up is the parameter's own ActionKey, which
         // may be empty. In that case nothing is removed.
         if (!PublishUseCaseLaunchingEvent(actionParam.ActionKey, workItemKey, actionParam) &&
            !PublishRequestLicenseCheckEvent(actionParam.ActionKey, workItemKey, actionParam))
         {
            WorkItemBase workItem = (WorkItemBase) workItemManager.GetWorkItem(parentWorkItem, workItemKey);

            RunWorkItem(workItem, actionParam);
         }
         else if (!string.IsNullOrEmpty(actionParam.ActionKey))
            RemoveWorkItemBaseActionParam(actionParam.ActionKey);
      }

      public void Run(string workItemKey, WorkItem parentWorkItem, ISupportWorkItemBaseActionParam supportedActionParam)
      {
         Guard.ArgumentNotNullOrEmptyString(workItemKey, "workItemKey");
         Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
         Guard.ArgumentNotNull(supportedActionParam, "supportedActionParam");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: Run(string workItemKey, WorkItem parentWorkItem, ISupportWorkItemBaseActionParam supportedActionParam)");

         IWorkItemBaseActionParam actionParam = supportedActionParam.WorkItemBaseActionParam;

         if (!PublishUseCaseLaunchingEvent(actionParam.ActionKey, workItemKey, actionParam) &&
            !PublishRequestLicenseCheckEvent(actionParam.ActionKey, workItemKey, actionParam))
         {
            WorkItemBase workItem = (WorkItemBase) workItemManager.GetWorkItem(parentWorkItem, workItemKey);

            RunWorkItem(workItem, actionParam);
         }
         else if (!string.IsNullOrEmpty(actionParam.ActionKey))
            RemoveWorkItemBaseActionParam(actionParam.ActionKey);
      }

      /// <summary>
      /// Starts the given <paramref name="workItemToRun"/> using the given activationParameter key.
      /// </summary>
      /// <param name="workItemToRun">The work item to be run.</param>
      /// <param name="actionParamKey">The key in ActionManager that should be used.</param>
      public void Run(WorkItemBase workItemToRun, string actionParamKey)
      {
         Guard.ArgumentNotNull(workItemToRun, "workItemToRun");
         Guard.ArgumentNotNullOrEmptyString(actionParamKey, "actionParamKey");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: Run(WorkItemBase workItemToRun, string actionParamKey)");

         // The key is set before the lookup, so the events and RunWorkItem see it even when no
         // parameter is stored.
         workItemToRun.ActionKey = actionParamKey;

         IWorkItemBaseActionParam actionParam = GetWorkItemBaseActionParam(actionParamKey);
         if (actionParam == null)
            workItemToRun.ActionKey = actionParamKey;

         if (!PublishUseCaseLaunchingEvent(actionParamKey, workItemToRun.WorkItemAttributeKey, actionParam) &&
            !PublishRequestLicenseCheckEvent(actionParamKey, workItemToRun.WorkItemAttributeKey, actionParam))
            RunWorkItem(workItemToRun, actionParam);
         else
            RemoveWorkItemBaseActionParam(actionParamKey);
      }

      public void Run(WorkItemBase workItemToRun, IWorkItemBaseActionParam actionParam)
      {
         Guard.ArgumentNotNull(workItemToRun, "workItemToRun");
         Guard.ArgumentNotNull(actionParam, "actionParam");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: Run(WorkItemBase workItemToRun, IWorkItemBaseActionParam actionParam)");

         // The parameter's key wins, and the work item's existing key is the fallback. The chosen
         // key is used for both events and for clean-up on cancel.
         string actionKey = actionParam.ActionKey;
         if (string.IsNullOrEmpty(actionKey))
            actionKey = workItemToRun.ActionKey;

         if (!PublishUseCaseLaunchingEvent(actionKey, workItemToRun.WorkItemAttributeKey, actionParam) &&
            !PublishRequestLicenseCheckEvent(actionKey, workItemToRun.WorkItemAttributeKey, actionParam))
            RunWorkItem(workItemToRun, actionParam);
         else
         {
            // some applications starts a use-case and prepare the action parameter in action manager without a knowledge about the pieces
            // so we have to clean up the action manager otherwise there will be a memory leak (also ProSteuer4 and EwZM)
            if (!string.IsNullOrEmpty(actionKey))
               RemoveWorkItemBaseActionParam(actionKey);
         }
      }

      /// <summary>
      /// Startet das übergebene workItemToRun Objekt anhand des supporteActionParams.
      /// </summary>
      /// <param name="workItemToRun">Das zu startende WorkItem.</param>
      /// <param name="supportedActionParam">Der zum Starten benötigte ISupportWorkItemBaseActionParam.</param>
      public void Run(WorkItemBase workItemToRun, ISupportWorkItemBaseActionParam supportedActionParam)
      {
         Guard.ArgumentNotNull(workItemToRun, "workItemToRun");
         Guard.ArgumentNotNull(supportedActionParam, "supportedActionParam");
         Tracer.Information(TraceCategories.Default, "WorkItemLauncherService: Run(WorkItemBase workItemToRun, ISupportWorkItemBaseActionParam supportedActionParam)");

         IWorkItemBaseActionParam actionParam = supportedActionParam.WorkItemBaseActionParam;
         string actionKey = actionParam.ActionKey;
         if (string.IsNullOrEmpty(actionKey))
            actionKey = workItemToRun.ActionKey;
         
         if (!PublishUseCaseLaunchingEvent(actionKey, workItemToRun.WorkItemAttributeKey, actionParam) &&
            !PublishRequestLicenseCheckEvent(actionKey, workItemToRun.WorkItemAttributeKey, actionParam))
            RunWorkItem(workItemToRun, actionParam);
         else
         {
            // some applications starts a use-case and prepare the action parameter in action manager without a knowledge about the pieces
            // so we have to clean up the action manager otherwise there will be a memory leak (also ProSteuer4 and EwZM)
            if (!string.IsNullOrEmpty(actionKey))
               RemoveWorkItemBaseActionParam(actionKey);
         }
      }

      #endregion

      #region IUseCaseLauncherManager events handler

      /// <summary>
      /// Called on shell initialization completed.
      /// </summary>
      /// <param name="sender">
      /// The source of the event.
      /// </param>
      /// <param name="e">
      /// An <see cref="System.EventArgs" /> instance containing the event data.
      /// </param>
      [EventSubscription("topic://Torderel.Irw.Kernel.ShellInitCompleted", ThreadOption.UserInterface)]
      public void OnShellInitCompleted(object sender, EventArgs e)
      {
         CheckLicense();
      }

      /// <summary>
      /// Called when a shell workspace was closed.
      /// </summary>
      /// <param name="sender">The command.</param>
      /// <param name="e">The <see cref="Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs"/> instance containing the event data.</param>
      [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closed", ThreadOption.UserInterface)]
      public void OnShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
      {
         IShellWorkspace shellWorkspace = sender as IShellWorkspace;
         if (shellWorkspace != null && shellWorkspace.Key == "Torderel.Irw.ShellWorkspace")
         {
            try
            {
               // Abort only while the check is still running. Join waits at most 200 ms so closing
               // the shell is not held up.
               if (!licenseCheckFinished && checkLicenseThread != null && checkLicenseThread.IsAlive)
               {
                  checkLicenseThread.Abort();
                  checkLicenseThread.Join(200);
               }
            }
            catch (Exception exc)
            {
               Tracer.Error(TraceCategories.Default, exc);
            }
         }
      }

      #endregion

      // check parallel licenses
      private readonly List<string> licenceManagerComponentList = new List<string>();

      /// <summary>
      /// Duplicate ids are ignored. Only components registered before ShellInitCompleted fires are
      /// checked, because CheckLicense walks this list just once.
      /// </summary>
      public void RegisterComponentForLicenseCheck(string componentId)
      {
         if (!licenceManagerComponentList.Contains(componentId))
            licenceManagerComponentList.Add(componentId);
      }

      #region CheckLicense

      private void CheckLicense()
      {
         if (licenceManagerComponentList.Count > 0)
         {
            if (LicenseManagerService != null)
            {
               // This runs on the UI thread (the subscription uses ThreadOption.UserInterface), so
               // the captured context is the UI context. The background thread posts its result
               // back through it.
               syncContextUI = SynchronizationContext.Current;
               checkLicenseThread = new Thread(CheckLicenseAsync) {Name = "CheckLicense", IsBackground = true};
               // The thread is STA because the callback it marshals shows UI.
               checkLicenseThread.SetApartmentState(ApartmentState.STA);
               checkLicenseThread.Start();
            }
            else
            {
               // Marking the check finished here means closing the shell workspace has no thread
               // to abort.
               licenseCheckFinished = true;
            }
         }
         else
         {
            licenseCheckFinished = true;
         }
      }


      private Thread checkLicenseThread;
      private bool licenseCheckFinished;
      private SynchronizationContext syncContextUI;

      /// <summary>
      /// Runs on the background thread. An aborted run swallows ThreadAbortException and leaves
      /// licenseCheckFinished false.
      /// </summary>
      private void CheckLicenseAsync()
      {
         try
         {
            {
               IMessageCollection messageCollectionLicense = MessageManager.CreateMessageCollection();
               LicenseTestResult license;
               foreach (string licenseModule in licenceManagerComponentList)
               {
                  {
                     license = LicenseManagerService.LicenseTest(licenseModule);
                  }
                  // A null test result counts as no failure. Only results with Result == false
                  // produce a message.
                  if (license != null && !license.Result)
                  {
                     string versionMain = string.Empty;
                     string productInfoName = string.Empty;

                     // ProductInfoVersion is used only when it is longer than 3 characters. For
                     // example, "2.1" falls back to MainVersion, while "2.1.0" is kept.
                     if (!string.IsNullOrEmpty(license.ProductInfoVersion) && license.ProductInfoVersion.Length > 3)
                     {
                        versionMain = license.ProductInfoVersion;
                     }
                     else if (!string.IsNullOrEmpty(license.MainVersion))
                     {
                        versionMain = license.MainVersion;
                     }

                     if (!string.IsNullOrEmpty(license.ProductInfoName))
                     {
                        productInfoName = license.ProductInfoName;
                     }
                     else if (!string.IsNullOrEmpty(license.ComponentId))
                     {
                        productInfoName = license.ComponentId;
                     }
                     IMessageObject messageLicense = MessageManager.GetMessageObject("Torderel.Irw.Basis.10086");
                     if (messageLicense != null)
                     {
                        // An error message from the licence test takes precedence over the "name
                        // version" text.
                        if (license.ErrorInfo != null)
                        {
                           messageLicense.SetTextParams(new object[] { license.ErrorInfo.Message});   
                        }
                        else
                        {
                           messageLicense.SetTextParams(new object[] {productInfoName + " " + versionMain});
                        }
                        messageCollectionLicense.Add(messageLicense);
                     }
                  }
               }
               // Nothing is shown, and no shutdown happens, when all licences passed or no
               // synchronization context was captured on the UI thread.
               if (messageCollectionLicense.Count > 0 && syncContextUI != null)
               {
                  SendOrPostCallback licenseMessageDelegate = param0 =>
                                                              {
                                                                 // show message
                                                                 MessageManager.Show(messageCollectionLicense,
                                                                                     "ModalListMessageListener");
                                                                 IMdiSheetManager mdiSheetMgr =
                                                                     WorkItem.Services.Get<IMdiSheetManager>();
                                                                 IShellManager shellMgr =
                                                                     WorkItem.Services.Get<IShellManager>();
                                                                 if (mdiSheetMgr != null &&
                                                                     shellMgr != null &&
                                                                     shellMgr.StandardShellWorkspaceAsMdiWorkspace !=
                                                                     null)
                                                                    mdiSheetMgr.CloseAllMdiChilds(
                                                                        shellMgr.StandardShellWorkspaceAsMdiWorkspace);
                                                                 // tell application to shut down
                                                                 ApplicationInstance.Shutdown();
                                                              };
                  // Send blocks this thread until the UI has shown the messages, closed the MDI
                  // children and requested shutdown.
                  syncContextUI.Send(licenseMessageDelegate, null);
               }
            }
            // Reached only when the loop completed without an abort.
            licenseCheckFinished = true;
         }
         catch (ThreadAbortException) {}
      }

      #endregion

      /// <summary>
      /// Checks the parent work item is entry point.
      /// </summary>
      /// <param name="parentWorkItem">The parent work item.</param>
      private static void CheckParentWorkItemIsEntryPoint(WorkItem parentWorkItem)
      {
         if (parentWorkItem != null)
         {

#pragma warning disable 168
            EntryPointWorkItemAttribute entryPointAttribute =
               parentWorkItem.GetType().GetCustomAttribute(typeof(EntryPointWorkItemAttribute), true) as
               EntryPointWorkItemAttribute;
#pragma warning restore 168
            /* Achtung Hack: bis zum Ende des Aufrufes von OnLaunch() kann das entryPointAttribute noch nicht ermittelt werden, da zu diesen Zeitpunkt
             * noch das ProxyObject beim Parent ist. Das ProxyObject hat die Attribute noch nicht übernommen, da das Createn ja noch nicht beendet ist.
             * Wenn wir in "Usecase-Classname" UseCaseLauncher.Run() starten ist also das ParentWorkItem noch das "ProxyObject".
            */
            if (entryPointAttribute == null)
            {
               // A parent without EntryPointWorkItemAttribute is accepted only if it is the root
               // work item. Any other parent throws.
               if (!parentWorkItem.Equals(parentWorkItem.RootWorkItem))
                  throw new UseCaseLauncherException("The use of UseCaseLauncherManager is only valid in an entry point work item!");
               }
            }
         }

      /// <summary>
      /// Order matters here: entry point check, trace registration, apply parameters, choose
      /// workspace, remove the stored parameter, run, then publish Launched.
      /// </summary>
      private void RunWorkItem(WorkItemBase workItemBase, IWorkItemBaseActionParam actionParam)
      {
         Guard.ArgumentNotNull(workItemBase, "workItemBase");

         CheckParentWorkItemIsEntryPoint(workItemBase.Parent);

         // This stays DateTime.MinValue when the stop watch is disabled. The later elapsed-time
         // writes happen only when it is enabled.
         DateTime dtNow = DateTime.MinValue;
         if (stopWatchManager.Enabled)
         {
            dtNow = stopWatchManager.CaptureTime(false);
         }

         string actionParamAsString = string.Empty;
         if (actionParam != null)
            actionParamAsString = actionParam.ToString();

         string actionKey = string.Empty;
         // The work item's own ActionKey wins over the parameter's key for tracing.
         if (string.IsNullOrEmpty(workItemBase.ActionKey))
         {
            if (actionParam != null)
            {
               actionKey = actionParam.ActionKey;
            }
         }
         else
         {
            actionKey = workItemBase.ActionKey;
         }
         string actionNameAndText = string.Format(CultureInfo.InvariantCulture, "Action:{0} WorkItem:{1}", actionKey,
                                                  workItemBase.WorkItemAttributeKey);

         TraceScope ts = new TraceScope(TracingOpcodes.Run, ObjectId.None, actionNameAndText + " Params: " + actionParamAsString);

         TraceScopeInfo traceScopeInfo = new TraceScopeInfo(ts, dtNow, actionNameAndText);
         // The first pending entry subscribes the idle handler, and the handler unsubscribes
         // itself when the list is empty. This keeps a single subscription however many runs
         // overlap.
         traceScopeInfoList.Add(traceScopeInfo);
         if (traceScopeInfoList.Count == 1)
         {
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
         }

         Tracer.Information(TraceCategories.Default,
                            string.Format(CultureInfo.InvariantCulture, "RunUseCase: WorkItem({0}, {1})", workItemBase.GetType(), actionParamAsString));

         if (actionParam != null)
         {
            // Applying first, then assigning the workspace, means the open mode overrides any
            // DefaultWorkspaceKey copied by ApplyActionParam.
            ApplyActionParam(workItemBase, actionParam);

            AssignWorkspaceDependingOnOpenMode(workItemBase, actionParam);
         }

         // The stored parameter is consumed before Run, so it is removed whether the run succeeds
         // or fails. An empty key removes nothing.
         RemoveWorkItemBaseActionParam(workItemBase.ActionKey);

         try
         {
            try
            {
               workItemBase.Run();
            }
            catch (Exception exception)
            {
               TraceEvent.TraceException(exception);
               Tracer.Critical(TraceCategories.Default, exception);

               // The failure is reported as non-fatal, wrapped with the action key. The work item
               // is then terminated so it is not left half started.
               var ex = CreateLaunchException(workItemBase.ActionKey, exception);

               UnhandledExceptionHandler.HandleException(ex, false);

               // A failure while terminating is reported separately so it does not replace the
               // original exception.
               try
               {
                  if (workItemBase.Status != WorkItemStatus.Terminated)
                     workItemBase.Terminate();
               }
               catch (Exception exc)
               {
                  TraceEvent.TraceException(exc);
                  Tracer.Critical(TraceCategories.Default, exc);
                  UnhandledExceptionHandler.HandleException(exc, false);
               }
            }
         }
         finally
         {
            // Launched is published only for a work item that is not terminated. A failed run that
            // was terminated publishes nothing.
            if (workItemBase.Status != WorkItemStatus.Terminated)
               PublishUseCaseLaunchedEvent(workItemBase);
         }
         ts.ExtraTrace("Run finshed: " + actionNameAndText);
         // for stop watch - write last trace
         traceScopeInfo.RunFinished = true;
         if (stopWatchManager.Enabled)
         {
            stopWatchManager.WriteElapsedTimeToFile(dtNow, "Run finshed: " + actionNameAndText);
         }
      }

      private static UseCaseLauncherException CreateLaunchException(string actionKey, Exception innerException)
      {
         string serviceContactName = "Unbekannt";
         // A readable name exists only for the service contact key; every other key reports
         // "Unbekannt".
         if (actionKey == ApplicationInstance.ServiceContactKey)
            serviceContactName = ApplicationInstance.ServiceContactName;

         UseCaseLauncherException exception =
            new UseCaseLauncherException(
               string.Format(CultureInfo.InvariantCulture,
                  "Während der Ausführung der Funktion \"{0}\" ({1}) ist ein Fehler aufgetreten.",
                  serviceContactName, actionKey), ExceptionMessagePriority.Low, innerException);

         return exception;
      }

      /// <summary>
      /// Trace all "runs" for a given number of idle cycles
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void OnApplicationIdle(object sender, EventArgs e)
      {
         if (WorkItem != null && WorkItem.Status != WorkItemStatus.Terminated)
         {
            string traceText = string.Empty;
            foreach (var actualTraceScopeInfo in traceScopeInfoList)
            {
               if (actualTraceScopeInfo.RunFinished)
               {
                  actualTraceScopeInfo.IdleCounter++;
                  // Each finished run is traced on its first 4 idle cycles. On the 4th it is
                  // queued for removal. For example, counter values 1, 2, 3 and 4 are traced, and
                  // at 4 the entry leaves the list.
                  if (actualTraceScopeInfo.IdleCounter <= MaxIdleTraceCount)
                  {
                     traceText = "RunUseCase Idle " + actualTraceScopeInfo.IdleCounter + ": " + actualTraceScopeInfo.InfoText;
                     actualTraceScopeInfo.TraceScope.ExtraTrace(traceText);
                     if (stopWatchManager.Enabled)
                     {
                        stopWatchManager.WriteElapsedTimeToFile(actualTraceScopeInfo.StartDateTime, traceText);
                     }
                  }

                  if (actualTraceScopeInfo.IdleCounter == MaxIdleTraceCount)
                  {
                     traceScopeInfoRemoveList.Add(actualTraceScopeInfo);
                  }
               }
            }

            // Removal happens after the loop because changing traceScopeInfoList while enumerating
            // it would throw.
            foreach (var actualTraceScopeInfo in traceScopeInfoRemoveList)
            {
               traceScopeInfoList.Remove(actualTraceScopeInfo);
               actualTraceScopeInfo.Dispose();
               // traceText holds the last text built in the loop above. It may be empty or belong
               // to another entry.
               stopWatchManager.DisplayElapsedTime(actualTraceScopeInfo.StartDateTime, traceText);
            }
            traceScopeInfoRemoveList.Clear();
         }
         if (traceScopeInfoList.Count == 0)
         {
            // no more "runs" to trace
            System.Windows.Forms.Application.Idle -= OnApplicationIdle;
         }
      }

      /// <summary>
      /// Gibt den ActionParam des übergebenen Keys.
      /// </summary>
      /// <param name="actionParamKey">Der Key für den gesuchten ActionParam.</param>
      /// <returns>WorkItemBaseAktionParam - Zum übergebenen Key, null wenn nichts gefunden wurde.</returns>
      private IWorkItemBaseActionParam GetWorkItemBaseActionParam(string actionParamKey)
      {
         // The stored data may be the parameter itself or a supporter wrapping it. Any other data
         // type yields null.
         Guard.ArgumentNotNull(actionParamKey, "actionParamKey");
         ActionParameter parameter = actionManager.GetActionParameter(actionParamKey);
         if (parameter != null && parameter.Data != null)
         {
            if (parameter.Data is IWorkItemBaseActionParam)
               return parameter.Data as IWorkItemBaseActionParam;
            if (parameter.Data is ISupportWorkItemBaseActionParam)
               return ((ISupportWorkItemBaseActionParam) parameter.Data).WorkItemBaseActionParam;
         }

         return null;
      }

      private void RemoveWorkItemBaseActionParam(string actionKey)
      {
         if (!string.IsNullOrEmpty(actionKey))
         {
            var act = actionManager.GetActionParameter(actionKey);
            if (act != null)
               actionManager.RemoveActionParameter(act);
         }
      }

      /// <summary>
      /// Publishes the use case launching event.
      /// </summary>
      /// <param name="actionKey">The action key.</param>
      /// <param name="workItemKey">The work item key.</param>
      /// <param name="actionParam">The action param.</param>
      /// <returns><c>true</c> if cancelled otherwise false.</returns>
      private bool PublishUseCaseLaunchingEvent(string actionKey, string workItemKey, IWorkItemBaseActionParam actionParam)
      {
         // With no subscribers the launch counts as not cancelled.
         if (UseCaseLaunching != null)
         {
            UseCaseLaunchingEventArgs args = actionParam != null
                           ? new UseCaseLaunchingEventArgs(actionKey, workItemKey, actionParam)
                           : new UseCaseLaunchingEventArgs(actionKey, workItemKey);

            UseCaseLaunching(this, new DataEventArgs<UseCaseLaunchingEventArgs>(args));

            if (args.Cancel)
               TraceEvent.Trace(TracingOpcodes.Run, "UseCaseLaunching " + actionKey + " cancelled!");

            return args.Cancel;
         }

         return false;
      }

      private bool PublishRequestLicenseCheckEvent(string actionKey, string workItemKey, IWorkItemBaseActionParam actionParam)
      {
         // Subscribers cancel to signal a failed licence check; no subscribers means the launch
         // goes ahead.
         if (RequestLicenseCheck != null)
         {
            RequestLicenseCheckEventArgs args = actionParam != null
                           ? new RequestLicenseCheckEventArgs(actionKey, workItemKey, actionParam)
                           : new RequestLicenseCheckEventArgs(actionKey, workItemKey);

            RequestLicenseCheck(this, new DataEventArgs<RequestLicenseCheckEventArgs>(args));

            if (args.Cancel)
               TraceEvent.Trace(TracingOpcodes.Run, "RequestLicenseCheck " + actionKey + " failed!");

            return args.Cancel;
         }

         return false;
      }

      /// <summary>
      /// Publishes the use case launched event.
      /// </summary>
      /// <param name="launchedWorkItem">The launched work item.</param>
      private void PublishUseCaseLaunchedEvent(WorkItemBase launchedWorkItem)
      {
         // This is skipped when there are no subscribers.
         if (launchedWorkItem != null && UseCaseLaunched != null)
            UseCaseLaunched(this, new DataEventArgs<UseCaseLaunchedEventArgs>(new UseCaseLaunchedEventArgs(launchedWorkItem)));
      }
   }
}
