namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Framework.PresentationModel.ObjectExplorer;
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.Kernel;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinTabbedMdi;
    using Infragistics.Win.UltraWinTree;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using Torderel.Irw.Windows.Forms.ViewBinding;
    using System.Threading;

    /// <summary>
    /// IShellManager-Implementierung.
    /// </summary>
    [Service(typeof(IShellManager), AddOnDemand = true)]
    public class ShellManager : ServiceBase, IShellManager, IShellManagerUpdate, IExtendedShellManager
    {
        #region member attributes

        private readonly List<WorkItemBase> runningTopLevelWorkItems = new List<WorkItemBase>();
        private readonly IActionManager actionManager = null;
        private readonly IApplicationProfileManager applicationProfileManager = null;
        private readonly IKonfigurationsManager konfigurationManager = null;
        private readonly IShellWorkItem shellWorkItem = null;
        private readonly WorkItem workItem = null;

        private ApplicationAreaExplorerWorkItem applicationAreaExplorerWorkItemFld;
        private IApplicationAreaManager applicationAreaManagerFld;
        private bool initialized = false;
        private IShellWorkspace lastActivatedShellWorkspace = null;

        private Nullable<TraceScope> mdiSelectTraceScope = null;

        private int shellBuildNumber = -1;
        private string shellTitle = string.Empty;
        private string shellVersion = string.Empty;

        private bool shellInitCompleted = false;

        private ICommandBarHost standardCommandBarHost = null;

        private DelayedCommandBarStatusAdapterUpdater commandBarStatusAdapterUpdater = null;

        #endregion

        #region KritischeArbeitsregion
        /*
         * As a result of the work done in release 3.9 (objectvisibility) we changed the behaviour of the shell.
         * From old behaviour we changed the call of ultratree.EndUpdate() to ultratree.EndUpdate(source=ungegebene aktion)
         * and called GUI queryStatus after each action performed for each action in shellactionhost.
         * All this caused huge amount of time spending rereading all contacts.
         * We changed complete behaviour so that shell performs gui-querystatus only after all actions have been put into actionhost (new shell action target/status updater)
         * and external gui-querystatus are called after external operations.
         */
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShellManager"/> class.
        /// </summary>
        /// <param name="workItem">The work item.</param>
        /// <param name="actionManager">The action manager.</param>
        /// <param name="applicationProfileManager">The application profile manager.</param>
        /// <param name="shellWorkItem">The shell work item.</param>
        /// <param name="konfigurationsManager">The konfigurations manager.</param>
        [InjectionConstructor]
        public ShellManager([ServiceDependency] WorkItem workItem,
                            [ServiceDependency] IActionManager actionManager,
                            [ServiceDependency] IApplicationProfileManager applicationProfileManager,
                            [ServiceDependency] IShellWorkItem shellWorkItem,
                            [ServiceDependency] IKonfigurationsManager konfigurationsManager)
            : base()
        {
            this.workItem = workItem;
            this.actionManager = actionManager;
            this.applicationProfileManager = applicationProfileManager;
            this.shellWorkItem = shellWorkItem;
            this.konfigurationManager = konfigurationsManager;

            Initialize();
        }
        #endregion

        #region IShellManager Members

        /// <summary>
        /// Occures before a mdi tab gets selected.
        /// </summary>
        public event EventHandler<MdiTabSelectingEventArg> MdiTabSelecting;

        /// <summary>
        /// Occures when a mdi tab got selected.
        /// </summary>
        public event EventHandler<MdiTabSelectedEventArgs> MdiTabSelected;

        /// <summary>
        /// Fordert die Aktualisierung des Status der PopUp-Menüs an.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.RequestUpdateMainPopUpStatis")]
        public event EventHandler RequestUpdateMainPopUpStatis;

        /// <summary>
        /// The updater is resolved lazily from the root work item's services. An existing instance
        /// is reused, otherwise one is added, so every shell part shares one instance.
        /// </summary>
        private DelayedCommandBarStatusAdapterUpdater CommandBarStatusAdapterUpdater
        {
            get
            {
                DelayedCommandBarStatusAdapterUpdater currCommandBarStatusAdapterUpdater = commandBarStatusAdapterUpdater;
                if (currCommandBarStatusAdapterUpdater == null)
                {
                    // CommandBarStatusAdapter
                    commandBarStatusAdapterUpdater = workItem.RootWorkItem.Services.Get<DelayedCommandBarStatusAdapterUpdater>(false);
                    if (null == commandBarStatusAdapterUpdater)
                    {
                        commandBarStatusAdapterUpdater = (DelayedCommandBarStatusAdapterUpdater)workItem.RootWorkItem.Services.AddNew<DelayedCommandBarStatusAdapterUpdater>();
                    }

                    currCommandBarStatusAdapterUpdater = commandBarStatusAdapterUpdater;
                }

                return currCommandBarStatusAdapterUpdater;
            }
        }

        /// <summary>
        /// Both fields are static, so the update batch state is shared by all instances of this
        /// class.
        /// </summary>
        private static bool standardCommandBarHostNeedEndUpdate = false;
        private static int updatingRefCounter = 0;
        private Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager shellUltraTabbedMdiManager = null;

        /// <summary>
        /// Gibt die Anzahl der aktuell laufenden TopLevel-WorkItems zurück.
        /// </summary>
        /// <value>The number of running top level work items.</value>
        public int NumberOfRunningTopLevelWorkItems
        {
            get
            {
                // The list is readonly and created with the object, so this null check never fails
                // in this class.
                if (runningTopLevelWorkItems != null)
                {
                    return runningTopLevelWorkItems.Count;
                }

                return 0;
            }
        }

        private ApplicationAreaExplorerWorkItem ApplicationAreaExplorerWorkItem
        {
            get
            {
                // The explorer work item is looked up once and then cached, but never while the
                // owning work item is terminated. In that case the cached value, which may be
                // null, is returned.
                if (workItem != null && workItem.Status != WorkItemStatus.Terminated && applicationAreaExplorerWorkItemFld == null)
                {
                    IWorkItemManager manager = (IWorkItemManager)workItem.Services.Get<IWorkItemManager>();
                    applicationAreaExplorerWorkItemFld = (ApplicationAreaExplorerWorkItem)manager.GetWorkItem(workItem, "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem");
                }

                return applicationAreaExplorerWorkItemFld;
            }
        }

        private IApplicationAreaManager ApplicationAreaManager
        {
            get
            {
                // The service is fetched again on every access while the work item is alive. After
                // termination the last fetched value is returned.
                if (workItem != null && workItem.Status != WorkItemStatus.Terminated)
                {
                    applicationAreaManagerFld = (IApplicationAreaManager)workItem.Services.Get<IApplicationAreaManager>();
                }

                return applicationAreaManagerFld;
            }
        }

        /// <summary>
        /// Gibt zurück, ob die Oberfläche aktuell geupdatet wird.
        /// </summary>
        /// <value>
        /// 	<c>true</c> wenn IsUpdatingGlobalUI gleich <c>true</c> ist; sonst <c>false</c>.
        /// </value>
        public bool IsUpdatingGlobalUI
        {
            get
            {
                if (updatingRefCounter > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gibt den Titel der Shell zurück.
        /// </summary>
        /// <value>The shell title.</value>
        public string ShellTitle
        {
            get { return shellTitle; }
        }

        /// <summary>
        /// Gibt die Version der Shell zurück.
        /// </summary>
        /// <value>The shell version.</value>
        public string ShellVersion
        {
            get { return shellVersion; }
        }

        /// <summary>
        /// Gibt die BuildNummer der Shell zurück.
        /// </summary>
        /// <value>The shell build number.</value>
        public int ShellBuildNumber
        {
            get { return shellBuildNumber; }
        }

        /// <summary>
        /// Gibt das Bild der Shell zurück.
        /// </summary>
        /// <value>The shell image.</value>
        public System.Drawing.Image ShellImage
        {
            get; private set;
        }

        /// <summary>
        /// Gibt das ico der Shell zurück.
        /// </summary>
        /// <value>The shell image.</value>
        public System.Drawing.Icon ShellIcon
        {
            get; private set;
        }

        /// <summary>
        /// Gibt den bzw. legt den StandardShellWorkspace fest.
        /// </summary>
        /// <value>The standard shell workspace.</value>
        public IShellWorkspace StandardShellWorkspace
        {
            get; private set;
        }

        /// <summary>
        /// Gibt den bzw. legt den StandardShellWorkspace fest, wenn es ein MDI-Worspace ist.
        /// </summary>
        /// <value>The standard shell workspace.</value>
        public IMdiWorkspace StandardShellWorkspaceAsMdiWorkspace
        {
            get; private set;
        }

        /// <summary>
        /// Legt den ToolWindowHost des StandardShell fest bzw. gibt diesen zurück.
        /// </summary>
        /// <value>The shell tool window host.</value>
        public IToolWindowHost ShellToolWindowHost
        {
            get; set;
        }

        /// <summary>
        /// Gibt das ShellManager den Auftrag, Use Cases nach der Aktivierung zu reaktivieren.
        /// </summary>
        public bool SuspendUseCaseActivation
        {
            get; private set;
        }

        /// <summary>
        /// Gibt die CommandBarHost zurück.
        /// </summary>
        /// <returns>CommandBarHost</returns>
        public ICommandBarHost GetStandartCommandBarHost()
        {
            // The host is found by its key and cached. If no host has that key, the result is null
            // and the search runs again on the next call.
            if (null == standardCommandBarHost && null != workItem && workItem.Status != WorkItemStatus.Terminated)
            {
                ICommandBarManager cbManager = workItem.Services.Get<ICommandBarManager>();
                foreach (ICommandBarHost item in cbManager.CommandBarHosts)
                {
                    if (((ICommandBarHost)item).Key == "Torderel.Irw.StandardCommandBarHost")
                    {
                        standardCommandBarHost = item;
                        return item;
                    }
                }
            }

            return standardCommandBarHost;
        }

        /// <summary>
        /// Gibt das oberste WorkItem des aktiven UseCase zurück.
        /// </summary>
        /// <returns></returns>
        public WorkItemBase GetTopLevelWorkItemOfActiveUseCase()
        {
            foreach (WorkItemBase item in runningTopLevelWorkItems)
            {
                if (item.IsUseCaseActive)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Überprüft, ob ein TopLevelWorkItem mit dem ActionKey gestartet ist.
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        public bool CheckTopLevelWorkItemRunningByActionKey(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            foreach (WorkItemBase item in runningTopLevelWorkItems)
            {
                if (item.ActionKey == actionKey)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Überprüft, ob ein TopLevelWorkItem mit dem WorkItemAttributeKey gestartet ist.
        /// </summary>
        /// <param name="workItemAttributeKey"></param>
        /// <returns></returns>
        public bool CheckTopLevelWorkItemRunningByWorkItemKey(string workItemAttributeKey)
        {
            Guard.ArgumentNotNullOrEmptyString(workItemAttributeKey, "workItemAttributeKey");
            foreach (WorkItemBase item in runningTopLevelWorkItems)
            {
                if (item.WorkItemAttributeKey == workItemAttributeKey)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gibt eine Liste von allen laufenden TopLevelWorkItems für einen ActionKey zurück.
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns>Liste oder NULL, falls keine Anwendung mit dem ActionKey in der Runningtoplevelworkitemliste vorhanden ist.</returns>
        public List<WorkItemBase> GetRunningTopLevelWorkItemsByActionKey(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            // Returns null instead of an empty list when nothing matches. Callers must check for
            // null.
            List<WorkItemBase> list = null;
            foreach (WorkItemBase item in runningTopLevelWorkItems)
            {
                if (item.ActionKey == actionKey)
                {
                    if (list == null)
                    {
                        list = new List<WorkItemBase>();
                    }

                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Gibt eine Liste von allen laufenden TopLevelWorkItems für einen WorkItemAttributeKey zurück.
        /// </summary>
        /// <param name="workItemAttributeKey"></param>
        /// <returns>Liste oder NULL, falls keine Anwendung mit dem WorkItemAttributeKey in der Runningtoplevelworkitemliste vorhanden ist.</returns>
        public List<WorkItemBase> GetRunningTopLevelWorkItemsByWorkItemKey(string workItemAttributeKey)
        {
            Guard.ArgumentNotNullOrEmptyString(workItemAttributeKey, "workItemAttributeKey");
            List<WorkItemBase> list = null;
            foreach (WorkItemBase item in runningTopLevelWorkItems)
            {
                if (item.WorkItemAttributeKey == workItemAttributeKey)
                {
                    if (list == null)
                    {
                        list = new List<WorkItemBase>();
                    }

                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Gibt eine Liste von allen sichtbaren TopLevelWorkItems zurück.
        /// </summary>
        public List<WorkItemBase> GetVisibleMdiShellWorkspaceTopLevelWorkItems()
        {
            // Unlike the key lookups, this method always returns a list, which is empty when there
            // is no MDI workspace or no tab group.
            List<WorkItemBase> workItemList = new List<WorkItemBase>();

            if (StandardShellWorkspaceAsMdiWorkspace != null)
            {
                if (shellUltraTabbedMdiManager == null)
                {
                    shellUltraTabbedMdiManager = GetUltraTabbedMdiManagerFromMdiWorkspace(StandardShellWorkspaceAsMdiWorkspace);
                }

                if (shellUltraTabbedMdiManager != null && shellUltraTabbedMdiManager.HasTabGroups)
                {
                    FindVisibleMdiShellWorkspaceTopLevelWorkItems(shellUltraTabbedMdiManager.TabGroups, workItemList);
                }
            }

            return workItemList;
        }

        /// <summary>
        /// Gibt den sichtbaren Form-Inhalt eines Mdi-Fensters zurück.
        /// </summary>
        /// <returns></returns>
        public Form GetActiveMdiTabForm()
        {
            if (StandardShellWorkspaceAsMdiWorkspace != null)
            {
                if (shellUltraTabbedMdiManager == null)
                {
                    shellUltraTabbedMdiManager = GetUltraTabbedMdiManagerFromMdiWorkspace(StandardShellWorkspaceAsMdiWorkspace);
                }

                if (shellUltraTabbedMdiManager != null && shellUltraTabbedMdiManager.ActiveTab != null)
                {
                    if (shellUltraTabbedMdiManager.ActiveTab.Form != null)
                    {
                        return shellUltraTabbedMdiManager.ActiveTab.Form;
                    }
                }
            }

            return null;
        }

        private void FindVisibleMdiShellWorkspaceTopLevelWorkItems(MdiTabGroupsCollection tabGroups, ICollection<WorkItemBase> workItemList)
        {
            if (tabGroups != null && workItemList != null)
            {
                foreach (MdiTabGroup tabGroup in tabGroups)
                {
                    if (tabGroup.SelectedTab != null && tabGroup.SelectedTab.Form != null)
                    {
                        // Only the first smart part on the selected form counts. The loop stops
                        // after it whether or not a top-level work item was found for it.
                        foreach (Control control in tabGroup.SelectedTab.Form.Controls)
                        {
                            UserControlBase smartPart = control as UserControlBase;
                            if (smartPart != null && smartPart.WorkItem != null && smartPart.WorkItem is WorkItemBase)
                            {
                                WorkItemBase workItemBelongingToTabGroup = WorkItemBase.GetTopLevelWorkItem(smartPart.WorkItem) as WorkItemBase;
                                if (workItemBelongingToTabGroup == null)
                                {
                                    break;
                                }

                                workItemList.Add(workItemBelongingToTabGroup);
                                break;
                            }
                        }
                    }

                    // Tab groups can be nested, so each group's child groups are searched
                    // recursively and every group adds at most one work item.
                    if (tabGroup.HasTabGroups)
                    {
                        FindVisibleMdiShellWorkspaceTopLevelWorkItems(tabGroup.TabGroups, workItemList);
                    }
                }
            }
        }

        private static UltraTabbedMdiManager GetUltraTabbedMdiManagerFromMdiWorkspace(IMdiWorkspace mdiWorkspace)
        {
            UltraTabbedMdiManager ultraTabbedMdiManager = null;

            if (mdiWorkspace != null)
            {
                // Reads the workspace's private field named "ultraTabbedMdiManager" by reflection.
                // If the field is missing or has another type, the result is null.
                FieldInfo mdiManagerField = ((Object)mdiWorkspace).GetType().GetField("ultraTabbedMdiManager", BindingFlags.NonPublic | BindingFlags.Instance);

                if (mdiManagerField != null)
                {
                    ultraTabbedMdiManager = mdiManagerField.GetValue(mdiWorkspace) as UltraTabbedMdiManager;
                }
            }

            return ultraTabbedMdiManager;
        }

        private IObjectExplorerHost GetStandardObjectExplorerHost()
        {
            IObjectExplorerHost objectExplorerHost = null;

            if (workItem != null && workItem.Status != WorkItemStatus.Terminated)
            {
                IObjectExplorerManager objectExplorerManager = workItem.Services.Get<IObjectExplorerManager>();
                if (objectExplorerManager != null && this.ApplicationAreaExplorerWorkItem != null)
                {
                    objectExplorerHost = objectExplorerManager.GetHost("Torderel.Irw.AppFrame.InternalShares.ObjectExplorerHost", this.ApplicationAreaExplorerWorkItem);
                }
            }

            return objectExplorerHost;
        }

        /// <summary>
        /// Gibt zurück, ob ein MdiTab gerade selectiert wird.
        /// </summary>
        /// <value><c>true</c> wenn IsMdiTabSelecting gleich <c>true</c> ist; sonst <c>false</c>.</value>
        public bool IsMdiTabSelecting
        {
            get; private set;
        }

        /// <summary>
        /// Gibt das aktuell aktive TopLevel WorkItem einer Anwendung (sofern es eins gibt) an den ShellManager weiter.<br />
        /// <br />
        /// ShellManager verwaltet alle aktuell aktiven TopLevelWorkItems, die über meinen ActionInvocator aufgerufen werden.<br />
        /// <br />
        /// Hinweis: Der ShellManager hört auf Ereignisse anderer PlugIns, die der Shell nicht bekannt sein müssen, da sie in eine relativ entkoppelte Kommunikation untereinander stehen.
        /// </summary>
        /// <param name="sender">Sender ist ein Objekt vom Typ TopLevelWorkItem.</param>
        /// <param name="e">EventArgs e.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.WorkItemRunStarted", ThreadOption.UserInterface)]
        public void OnWorkItemRunStarted(object sender, EventArgs e)
        {
            // Aktuell aktiver TopLevelWorkItems wird in die Liste eingesteckt.
            // Jede Anwendungen muss nur einmal den Status "aktiv" beim ShellManager eintragen lassen!
            WorkItemBase aktWorkItem = sender as WorkItemBase;
            // A work item is added only once, only when it is top-level and only while it is not
            // terminated. The Contains check keeps a second start event from subscribing the
            // handler twice.
            if (null != aktWorkItem && !runningTopLevelWorkItems.Contains(aktWorkItem) && aktWorkItem.IsTopLevelWorkItem && aktWorkItem.Status != WorkItemStatus.Terminated)
            {
                // Falls nicht drin, wird es in die Liste übernommen.
                runningTopLevelWorkItems.Add(aktWorkItem);
                aktWorkItem.Terminated += new EventHandler(OnRunningTopLevelWorkItemTerminated);
            }
        }

        private void OnRunningTopLevelWorkItemTerminated(object sender, EventArgs e)
        {
            WorkItemBase lastWorkItem = sender as WorkItemBase;
            if (null != lastWorkItem && runningTopLevelWorkItems.Contains(lastWorkItem))
            {
                runningTopLevelWorkItems.Remove(lastWorkItem);
                // The handler is detached when the item is removed, so this service no longer
                // keeps the terminated work item referenced.
                lastWorkItem.Terminated -= new EventHandler(OnRunningTopLevelWorkItemTerminated);
            }
        }

        /// <summary>
        /// Subscribe on changes of active tab of ultratabbedmdimanager.<br />
        /// Published on "topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated".<br />
        /// The sender have to be a ShellWorkspace (in other case nothing occures).
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs"/> instance containing the event data.</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated", ThreadOption.UserInterface)]
        public void OnShellWorkspaceActivated(object sender, WorkspaceEventArgs e)
        {
            // UltraTabbedMdiManager: Mdi tab selecting then selected
            lastActivatedShellWorkspace = sender as IShellWorkspace;
            // Only the first activation of the workspace keyed "Torderel.Irw.ShellWorkspace"
            // becomes the standard workspace. lastActivatedShellWorkspace is still updated for
            // every sender, even one that is not a shell workspace, in which case it becomes null.
            if (lastActivatedShellWorkspace != null && ((IWorkspace)lastActivatedShellWorkspace).Key == "Torderel.Irw.ShellWorkspace" && StandardShellWorkspace == null)
            {
                StandardShellWorkspace = lastActivatedShellWorkspace;
                StandardShellWorkspaceAsMdiWorkspace = lastActivatedShellWorkspace as IMdiWorkspace;

                if (shellUltraTabbedMdiManager == null && StandardShellWorkspaceAsMdiWorkspace != null)
                {
                    shellUltraTabbedMdiManager = GetUltraTabbedMdiManagerFromMdiWorkspace(StandardShellWorkspaceAsMdiWorkspace);
                    // The tab handlers are attached only here, and only once, because the manager
                    // field is set in the same step. This call dereferences the result without a
                    // null check.
                    shellUltraTabbedMdiManager.TabSelecting += new CancelableMdiTabEventHandler(OnUltraTabbedMdiManagerTabSelecting);
                    shellUltraTabbedMdiManager.TabSelected += new MdiTabEventHandler(OnUltraTabbedMdiManagerTabSelected);
                    shellUltraTabbedMdiManager.TabClosed += new MdiTabEventHandler(OnUltraTabbedMdiManagerTabClosed);
                }
            }
        }

        private void OnUltraTabbedMdiManagerTabClosed(object sender, MdiTabEventArgs e)
        {
            //Wenn der letzte Tab geschlossen wird, muss der aktuelle Mainpopup initialisiert werden
            if (shellUltraTabbedMdiManager != null && shellUltraTabbedMdiManager.TabGroups != null && shellUltraTabbedMdiManager.TabGroups.Count == 0
                && ApplicationAreaManager != null && !String.IsNullOrEmpty(ApplicationAreaManager.CurrentApplicationArea))
            {
                ApplicationAreaManager.BroadcastSelectApplicationArea(ApplicationAreaManager.CurrentApplicationArea);
            }
        }

        private void OnUltraTabbedMdiManagerTabSelecting(object sender, CancelableMdiTabEventArgs e)
        {
            // The flag is set even when nobody subscribes to MdiTabSelecting, and TabSelected
            // clears it again.
            IsMdiTabSelecting = true;

            if (MdiTabSelecting != null)
            {
                WorkItemBase tlw;
                UserControlBase smartPart;
                GetTopLevelWorkItemFromTab(e.Tab, out tlw, out smartPart);

                // Only one trace scope is open at a time. A second selecting event before the
                // selected event reuses the open scope instead of starting a new one.
                if (!this.mdiSelectTraceScope.HasValue)
                {
                    string actionKey = string.Empty;
                    if (tlw != null && !string.IsNullOrEmpty(tlw.ActionKey))
                    {
                        actionKey = tlw.ActionKey;
                    }

                    this.mdiSelectTraceScope = new Nullable<TraceScope>(new TraceScope(TracingOpcodes.MdiTabActivating, ObjectId.None, actionKey));
                }

                MdiTabSelecting(this, new MdiTabSelectingEventArg(tlw, e.Tab.Form, smartPart));
            }
        }

        private void OnUltraTabbedMdiManagerTabSelected(object sender, MdiTabEventArgs e)
        {
            IsMdiTabSelecting = false;

            WorkItemBase tlw;
            UserControlBase smartPart;

            if (MdiTabSelected != null && GetTopLevelWorkItemFromTab(e.Tab, out tlw, out smartPart))
            {
                MdiTabSelected(this, new MdiTabSelectedEventArgs(tlw, e.Tab.Form, smartPart));
            }

            // The scope is closed in TabSelected whether or not MdiTabSelected was raised, so each
            // selecting and selected pair produces one trace scope.
            if (this.mdiSelectTraceScope.HasValue)
            {
                TraceScope mdiSelectScope = this.mdiSelectTraceScope.Value;
                mdiSelectScope.Done();

                this.mdiSelectTraceScope.Value.Dispose();

                this.mdiSelectTraceScope = null;
            }
        }

        private static bool GetTopLevelWorkItemFromTab(MdiTab tab, out WorkItemBase tlw, out UserControlBase smartPart)
        {
            tlw = null;
            smartPart = null;

            if (tab.Form != null)
            {
                UserControlBase ucb = UserControlBase.FindFirstSmartPart(tab.Form);

                if (ucb != null)
                {
                    WorkItemBase wi = ucb.WorkItem as WorkItemBase;

                    if (wi != null)
                    {
                        tlw = wi.TopLevelWorkItem;
                        smartPart = ucb;

                        // A smart part without a top-level work item counts as no match.
                        // TabSelected then raises no event, although the out parameters may
                        // already be set.
                        return tlw != null;
                    }
                }
            }

            return false;
        }

        static bool shellActionSourceHostActiveBeginUpdate = false;

        /// <summary>
        /// Sperrt den Update der OUF, damit mehrfache Updates vermieden werden.
        ///
        /// CommandBarStatusAdapter, TreeStatusAdapter werden auf Enabled gesetzt.<br />
        /// Hinweis: Bei bereits aktivierten Status-Adaptern bleibt die Einstellung auf InctiveAfterUpdate, da sonst von aufgerufenen Methoden mehrfache Statusupdates stattfinden würden, da deren Systemaktionen bereits in den ActionPool gestellt werden.
        ///          Dieser DefaultActionSourceHost kommt von Contacts u.a. und löst nach QueryStatus jeder Aktion ein Statusupdate aus, das durch obig beschriebene Funktionsweise irrwitzig lange braucht.
        ///
        /// Der Aufruf von BeginUpdateGlobalUI und EndUpdateGlobalUI ist bis auf wenige Ausnahmen IMMER KORREKT paarweise zu nutzen!<br />
        /// </summary>
        public void BeginUpdateGlobalUI()
        {
            // Only the outermost BeginUpdateGlobalUI call suspends the UI. Nested calls just raise
            // the counter, so the command bar and the trees are suspended once per batch and not
            // once per caller.
            if (updatingRefCounter == 0)
            {
                // This flag is reset on every outermost call and read again by the matching
                // outermost EndUpdateGlobalUI. Both sides have to see the same decision about
                // whether anything was suspended.
                shellActionSourceHostActiveBeginUpdate = false;
                // Update: Nur wenn der Standard-DefaultActionSourceHostKey aktiv ist, soll der Update der OUF gesperrt werden!
                IActionSourceHost ash = GetActiveActionSourceHost();
                if (null != ash && ((IActionSourceHost)ash).Key == "defaultActionSourceHostKey")
                {
                    shellActionSourceHostActiveBeginUpdate = true;
                }

                // The batch suspends nothing unless the shell's default action source host is the
                // active one. For any other host the counter still counts, but the calls do
                // nothing else.
                if (shellActionSourceHostActiveBeginUpdate)
                {
                    // Standardaktionen: Aktiv setzen
                    standardCommandBarHostNeedEndUpdate = false;
                    // StandardCommandbars: Aktiv setzen, wenn nicht bereits ein AdapterUpdater vorhanden ist
                    if (!CommandBarStatusAdapterUpdater.Enabled)
                    {
                        ICommandBarHost cbh = GetStandartCommandBarHost();
                        // A host that is already updating is left alone. Ending it later would end
                        // an update that somebody else opened.
                        if (null != cbh && !cbh.IsUpdating)
                        {
                            cbh.BeginUpdate();
                            standardCommandBarHostNeedEndUpdate = true;
                        }
                    }

                    // OUF: Aktiv setzen
                    if (!DelayedTreeStatusAdapterUpdater.Enabled)
                    {
                        IObjectExplorerHost oeh = GetStandardObjectExplorerHost();
                        if (null != oeh)
                        {
                            foreach (IObjectExplorerHostPage item in oeh.Pages)
                            {
                                UltraTree ultraTree = GetUltraTreeFromObjectExplorerHostPage(item);

                                // Only trees that are not yet updating are suspended, and only
                                // those are recorded, for the same reason as with the command bar
                                // host.
                                if (ultraTree != null && !ultraTree.IsUpdating)
                                {
                                    ultraTree.BeginUpdate();
                                    if (!endUpdateTreeList.Contains(ultraTree))
                                    {
                                        endUpdateTreeList.Add(ultraTree);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The counter is static, so every instance of this class shares one nesting depth. An
            // unmatched Begin leaves IsUpdatingGlobalUI true for good.
            updatingRefCounter++;
        }

        /// <summary>
        /// Collects only the trees that this class itself switched into update mode, so the
        /// outermost EndUpdateGlobalUI ends exactly those and no tree another caller had already
        /// put into update mode.
        /// </summary>
        readonly List<UltraTree> endUpdateTreeList = new List<UltraTree>();

        /// <summary>
        /// Hebt der Update der OUF auf, damit Pläne für Updates vorhanden sind.
        ///
        /// Der Aufruf von BeginUpdateGlobalUI und EndUpdateGlobalUI ist bis auf wenige Ausnahmen IMMER KORREKT paarweise zu nutzen!<br />
        /// </summary>
        public void EndUpdateGlobalUI()
        {
            // The counter never goes below zero. An extra EndUpdateGlobalUI therefore does no
            // harm, and it runs the end-of-batch work again only if the counter is already zero.
            if (updatingRefCounter > 0)
            {
                updatingRefCounter--;
            }

            // Only the outermost EndUpdateGlobalUI releases the command bar and the trees. Inner
            // calls just lower the counter.
            if (updatingRefCounter == 0)
            {
                if (shellActionSourceHostActiveBeginUpdate)
                {
                    // Standardaktionen: Inaktiv setzen
                    if (standardCommandBarHostNeedEndUpdate)
                    {
                        ICommandBarHost cbh = GetStandartCommandBarHost();
                        if (null != cbh)
                        {
                            cbh.EndUpdate();
                            standardCommandBarHostNeedEndUpdate = false;
                        }
                    }

                    // OUF: Inaktiv setzen
                    foreach (var item in endUpdateTreeList)
                    {
                        // This is needed because it might be that the owner form is no longer visible but this
                        // is not always recognized by the control.
                        bool isOwnerFormVisible = true;
                        var formParent = item.FindForm();
                        // A tree that is hidden or no longer sits on a form is ended with false.
                        // That value is passed to UltraTree.EndUpdate, so for such trees the call
                        // does not assume an owner form that is still visible.
                        if (!item.Visible || formParent == null)
                            isOwnerFormVisible = false;

                        item.EndUpdate(isOwnerFormVisible);
                    }

                    // The list is cleared after each batch, so the next batch starts empty and
                    // never ends a tree twice.
                    endUpdateTreeList.Clear();
                }
            }
        }

        /// <summary>
        /// Gibt den aktuellen RootShellActionSourceHost an, bei dem der QueryStatus ausgeführt werden soll.
        /// </summary>
        /// <remarks>
        /// Der Aufruf von BeginUpdateGlobalUI und EndUpdateGlobalUI ist bis auf wenige Ausnahmen IMMER KORREKT paarweise zu nutzen!<br />
        /// </remarks>
        public void QueryStatus()
        {
            QueryStatus(GetActiveActionSourceHost());
        }

        /// <summary>
        /// Löst einen Querystatus für die Oberflächenelemente eines ActionSourceHost aus.
        /// </summary>
        /// <param name="ash">Der betroffene ShellActionSourceHost</param>
        public void QueryStatus(IActionSourceHost ash)
        {
            bool needToEndUpdates = false;

            try
            {
                // A null argument falls back to the first host that is both active and attached.
                // If there is none, nothing happens.
                if (ash == null)
                    ash = GetActiveActionSourceHost();

                // Wenn die SmartPart nicht aktiv ist oder sie gerade beendet wird, müssen alle Statusängerungen unterdrückt werden.
                // In beiden Fällen sind keine Ziele mehr zu erwarten und außerdem kollidieren die Statusaktionen im StatusWatcher oftmals
                // mit dem Beenden einzelner Threads/Zwischenkomponenten.
                if (ash == null || ash.IsActive == false || ash.IsAttached == false) return;

                // Wraps the status query in its own Begin/EndUpdateGlobalUI pair only for the
                // default host, only when no delayed updater is enabled and only when no batch is
                // already open. This keeps each action's status update from refreshing the UI
                // separately.
                if (((IActionSourceHost)ash).Key == "defaultActionSourceHostKey" &&
                    !CommandBarStatusAdapterUpdater.Enabled && !DelayedTreeStatusAdapterUpdater.Enabled &&
                    !IsUpdatingGlobalUI)
                {
                    BeginUpdateGlobalUI();
                    needToEndUpdates = true;
                }

                actionManager.QueryStatus(ash);

                // Performance:
                // ShellManager: Hier werden die PopUpMenus nicht updated. Das war vorher auch so, ist jetzt aber
                // durch die besser Saubertkeit einfacher zu sehen:
                // In der DefaultActionSourceHostAction (Shell in Shared) wird nach den Updates das RequestUpdateMainPopUpStatus
                // losgeschickt. An dieser Stelle (von BasisTbx aus) wird das aber auch losgeschickt. Somit wird der Status um einiges
                // früher als vorher ereignet, aber auch berechnet.
                if (((IActionSourceHost)ash).Key == "defaultActionSourceHostKey" &&
                    !CommandBarStatusAdapterUpdater.Enabled) // Wenn Menüs gleich mit behandelt werden, brauchen wir den Event nicht senden, weil im EndUpdate(Global) sowieso einer kommt.
                {
                    PublishRequestUpdateMainPopUpEvent();
                }
            }
            finally
            {
                // The finally block ends only a batch that this call opened itself. An exception
                // in QueryStatus therefore never leaves the static counter raised.
                if (needToEndUpdates)
                {
                    EndUpdateGlobalUI();
                }
            }
        }

        /// <summary>
        /// Löst einen Querystatus für die Oberflächenelemente eines ActionSourceHost aus.
        /// </summary>
        /// <param name="beginAndEndUpdate">Angabe, ob vor dem QueryStatus ein Begin/EndUpdate ausgeführt werden soll, damit sowohl die ToolWindows, als auch CommandBars-Items vor der Darstellung schon ein aktuelles Status besitzen.</param>
        /// <param name="requestUpdateMainPopUps">True, wenn die Popus auch aktualisiert werden sollen.</param>
        [System.Obsolete("This method is obsolete, use QueryStatus-Method instead")]
        public void QueryStatus(bool beginAndEndUpdate, bool requestUpdateMainPopUps)
        {
            QueryStatus();
        }

        /// <summary>
        /// Publiziert den Event der PopUp-Menüs.
        /// </summary>
        public void PublishRequestUpdateMainPopUpEvent()
        {
            EventHandler eh = RequestUpdateMainPopUpStatis;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fordert das aktuell aktive SmartPart auf, seine Property ControlsEnabled bzw. ActionEnabled neu auszuwerten. Dieser Vorgang wird dann nicht für das eignetliche Enabled-Status des SmartPart verwendet, sondern für die Controls (in der Toolbar, im SmartPart und in der ObjectExplorer) und für die Menüeinträge (lokale und StandardCommandbars, StandardObjectExplorers).
        /// </summary>
        [System.Obsolete("This method is obsolete, use UpdateUseCaseActions instead")]
        public void PublishRequestUpdateUseCaseActions()
        {
            UpdateUseCaseActions();
        }

        /// <summary>
        /// Fordert das aktuell aktive SmartPart auf, die Hierarchie zu den Kindern hinunter ,die gerade aktiv sind, ihren ObjectExplorerHost zu aktualisieren.
        /// </summary>
        public void UpdateSmartPartActionHierarchy()
        {
            using (TraceScope ts = new TraceScope(TracingOpcodes.UpdateSmartPartActionHierarchy, ObjectId.None, ObjectId.None, string.Empty))
            {
                UserControlBase activeTopLevelSmartPart = this.DetermineActiveTopLevelSmartPart();

                if (activeTopLevelSmartPart != null)
                {
                    ts.ExtraTrace("SP: " + activeTopLevelSmartPart.ObjectId.ToInt32());
                    activeTopLevelSmartPart.ActivateActionContextHierarchy();
                }
            }
        }

        /// <summary>
        /// Fordert das aktuell aktive SmartPart auf, seine Property ControlsEnabled bzw. ActionEnabled neu auszuwerten. Dieser Vorgang wird dann nicht für das eignetliche Enabled-Status des SmartPart verwendet, sondern für die Controls (in der Toolbar, im SmartPart und in der ObjectExplorer) und für die Menüeinträge (lokale und StandardCommandbars, StandardObjectExplorers).
        /// </summary>
        public void UpdateUseCaseActions()
        {
            using (TraceScope ts = new TraceScope(TracingOpcodes.UpdateUseCaseActions, ObjectId.None, ObjectId.None, string.Empty))
            {
                UserControlBase activeSmartPart = DetermineActiveTopLevelSmartPart();

                if (activeSmartPart != null)
                {
                    ts.ExtraTrace("SP: " + activeSmartPart.ObjectId.ToInt32());

                    // Reactivation happens only when the smart part with focus belongs to the
                    // active top-level work item. ActivateActionContextHierarchy runs in any case.
                    if (WorkItemBase.ActiveTopLevelWorkItem != null)
                    {
                        WorkItemBase wi = activeSmartPart.WorkItem as WorkItemBase;

                        if (wi != null && wi.TopLevelWorkItem != null && wi.TopLevelWorkItem.Equals(WorkItemBase.ActiveTopLevelWorkItem))
                        {
                            ts.ExtraTrace("Activate " + wi.WorkItemAttributeKey + " / " + wi.ObjectId.ToInt32());
                            if (wi.LastActiveUseCaseWorkItem != null)
                            {
                                // Work items that are terminating or terminated are never
                                // activated again. In that case the last active use case is
                                // skipped, and the owner is not used in its place.
                                if (wi.LastActiveUseCaseWorkItem.Status != WorkItemStatus.Terminating && wi.LastActiveUseCaseWorkItem.Status != WorkItemStatus.Terminated)
                                {
                                    ts.ExtraTrace("Activate LastActiveUseCaseWorkItem " + wi.LastActiveUseCaseWorkItem.WorkItemAttributeKey + " / " + wi.LastActiveUseCaseWorkItem.ObjectId.ToInt32());
                                    wi.LastActiveUseCaseWorkItem.Activate();
                                }
                            }
                            else
                            {
                                if (wi.Status != WorkItemStatus.Terminating && wi.Status != WorkItemStatus.Terminated)
                                {
                                    ts.ExtraTrace("Activate OwnerWorkItem " + wi.WorkItemAttributeKey + " / " + wi.ObjectId.ToInt32());
                                    wi.Activate();
                                }
                            }
                            ts.ExtraTrace("WI: " + wi.TopLevelWorkItem.WorkItemAttributeKey + " / " + wi.ObjectId.ToInt32());
                            wi.TopLevelWorkItem.UpdateUseCaseActionTargetAndStatusRoutes();
                        }
                    }
                    else
                    {
                        ts.ExtraTrace("No active top level work item");
                    }

                    ts.ExtraTrace("ActivateActionContexHierarchy of SmartPart " + activeSmartPart.ObjectId.ToInt32());
                    activeSmartPart.ActivateActionContextHierarchy();
                }
                else
                {
                    ts.ExtraTrace("No active smart part");
                }
                ts.Done();
            }
        }

        private IActionSourceHost GetActiveActionSourceHost()
        {
            foreach (IActionSourceHost item in actionManager.ActionSourceHosts)
            {
                if (item.IsActive && item.IsAttached)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Reaktiviert die UseCase in einem ShellWorkspace.
        /// </summary>
        /// <param name="sws">Der betroffene ShellWorkspace</param>
        public void ReactivateUseCase(IShellWorkspace sws)
        {
            if ((null == sws) || ((IWorkspace)sws).ActiveSmartPart == null)
            {
                return;
            }

            UserControlBase activeSmartPart = ((IWorkspace)sws).ActiveSmartPart as UserControlBase;
            if (activeSmartPart != null)
            {
                WorkItemBase wi = activeSmartPart.WorkItem as WorkItemBase;
                if (wi == null || wi.TopLevelWorkItem == null)
                {
                    return;
                }

                // An inactive use case gets its last sub use case, or else its owner, activated
                // along with its controls. An active one only activates a last use case that is
                // still in its initial state.
                if (!wi.TopLevelWorkItem.IsUseCaseActive)
                {
                    ReactivateInactiveUseCase(wi, activeSmartPart);
                    return;
                }

                ReactivateActiveUseCase(wi);
            }
        }

        private static void ReactivateInactiveUseCase(WorkItemBase wi, UserControlBase activeSmartPart)
        {
            Guard.ArgumentNotNull(wi, "wi");
            Guard.ArgumentNotNull(activeSmartPart, "activeSmartPart");
            Guard.MemberNotNull(wi.ActionKey, "wi.ActionKey");
            using (TraceScope ts = new TraceScope(TracingOpcodes.ReactivateUseCase, ObjectId.None, ObjectId.None, wi.ActionKey))
            {
                // Unlike UpdateUseCaseActions, this only excludes Terminated, so a work item that
                // is still terminating can be activated here.
                if (wi.LastActiveUseCaseWorkItem != null && wi.LastActiveUseCaseWorkItem.Status != WorkItemStatus.Terminated)
                {
                    wi.LastActiveUseCaseWorkItem.Activate();
                    Guard.MemberNotNull(wi.LastActiveUseCaseWorkItem.WorkItemAttributeKey, "wi.LastActiveUseCaseWorkItem.WorkItemAttributeKey");
                    ts.ExtraTrace("LastActive: " + wi.LastActiveUseCaseWorkItem.WorkItemAttributeKey);
                }
                else if (wi.Status != WorkItemStatus.Terminated)
                {
                    wi.Activate();
                    Guard.MemberNotNull(wi.WorkItemAttributeKey, "wi.WorkItemAttributeKey");
                    ts.ExtraTrace("Active: " + wi.WorkItemAttributeKey);
                }

                // Damit Controls de- bzw. aktiviert werden
                Guard.MemberNotNull(activeSmartPart, "activeSmartPart");
                Guard.MemberNotNull(activeSmartPart.Name, "activeSmartPart.Name");
                activeSmartPart.ActivateActionContextHierarchy();

                ts.ExtraTrace("After ActivateActionContextHierarchy: " + activeSmartPart.Name);
                ts.Done();
            }
        }

        private static void ReactivateActiveUseCase(WorkItemBase wi)
        {
            Guard.ArgumentNotNull(wi, "wi");
            if (wi.LastActiveUseCaseWorkItem != null && wi.LastActiveUseCaseWorkItem.Status != WorkItemStatus.Terminated)
            {
                if (wi.LastActiveUseCaseWorkItem.Status == WorkItemStatus.Initial)
                {
                    wi.LastActiveUseCaseWorkItem.Activate();
                }
            }

        }

        /// <summary>
        /// Suspends the use case reactivation on the shell activate event.
        /// Used by ShellPlugIn to avoid a conflict command execution/build by the DDMABlock.
        /// </summary>
        public void SuspendUseCaseActivationOnShellActivated()
        {
            SuspendUseCaseActivation = true;
            TraceEvent.Trace(TracingOpcodes.ReactivateUseCase, ObjectId.None, ObjectId.None, "SuspendUseCaseActivation true!");
        }

        /// <summary>
        /// Resumes the use case activation on the shell activate event.
        /// Used by the ShellPlugIn to avoid a conflict command execution/build by the DDMABlock.
        /// </summary>
        public void ResumeUseCaseActivationOnShellActivated(bool update)
        {
            try
            {
                TraceEvent.Trace(TracingOpcodes.ReactivateUseCase, ObjectId.None, ObjectId.None, "ResumeUseCaseActivation update=" + update);
                // The suspend flag is cleared in finally, so an exception during reactivation does
                // not leave use case activation suspended.
                if (update && lastActivatedShellWorkspace != null)
                {
                    ReactivateUseCase(lastActivatedShellWorkspace);
                }
            }
            finally
            {
                TraceEvent.Trace(TracingOpcodes.ReactivateUseCase, ObjectId.None, ObjectId.None, "ResumeUseCaseActivation Suspend = false");
                SuspendUseCaseActivation = false;
            }
        }

        #endregion

        #region private methods

        private UltraTree GetUltraTreeFromObjectExplorerHostPage(IObjectExplorerHostPage hostPage)
        {
            if (null != hostPage && this.ApplicationAreaExplorerWorkItem != null)
            {
                ExtendedTree extendedTree = this.ApplicationAreaExplorerWorkItem.GetExtendedTreeFromObjectExplorerHostPage(hostPage);
                if (null != extendedTree)
                {
                    return extendedTree.NativeObject as UltraTree;
                }
            }

            return null;
        }

        private UserControlBase DetermineActiveTopLevelSmartPart()
        {
            Form activeForm = Form.ActiveForm;
            // Form.ActiveForm must only be used from the UI thread. Off that thread the main
            // window of the last activated workspace is used instead.
            if (activeForm != null && activeForm.InvokeRequired)
            { // Form ActiveForm can be executed only in the UI-Thread
                activeForm = null;
                if (lastActivatedShellWorkspace != null && lastActivatedShellWorkspace.MainWindow != null && lastActivatedShellWorkspace.MainWindow.PlatformObject != null)
                {
                    activeForm = lastActivatedShellWorkspace.MainWindow.PlatformObject as Form;
                }
            }

            if (activeForm != null && !activeForm.IsDisposed)
            {
                Control focusedControl = UserControlBase.FindFocusedControl(activeForm);
                if (focusedControl != null)
                {
                    return UserControlBase.GetTopLevelSmartPart(focusedControl);
                }
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Wird einmalig ausgelöst (maximal pro Anwendung einmal), wenn die Shell initialisiert wurde.
        ///
        /// Hinweis zum Ablauf:<br />
        /// BeforeShellInitCompleted -&gt; AppFramePlugIn setzt die lokale Update-Methode auf aktiv<br />
        /// ShellInitCompleted -&gt; AppFramePlugIn setzt die lokale Update-Methode auf inaktiv<br />
        /// AfterShellInitCompleted<br />
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.BeforeShellInitCompleted")]
        public event EventHandler BeforeShellInitCompleted;
        /// <summary>
        /// <see cref="BeforeShellInitCompleted"/>
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.ShellInitCompleted")]
        public event EventHandler ShellInitCompleted;
        /// <summary>
        /// <see cref="BeforeShellInitCompleted"/>
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.AfterShellInitCompleted")]
        public event EventHandler AfterShellInitCompleted;

        /// <summary>
        /// Publiziert den Event ShellInitCompleted
        /// </summary>
        public void PublishShellInitCompleted()
        {
            // Each of the three events fires in the order Before, main, After and at most once per
            // instance. The flag is set only after all of them, so a handler that throws lets a
            // later call fire them again.
            if (!shellInitCompleted)
            {
                EventHandler eh = BeforeShellInitCompleted;
                if (eh != null)
                {
                    eh(this, EventArgs.Empty);
                }

                eh = ShellInitCompleted;
                if (eh != null)
                {
                    eh(this, EventArgs.Empty);
                }

                eh = AfterShellInitCompleted;
                if (eh != null)
                {
                    eh(this, EventArgs.Empty);
                }

                shellInitCompleted = true;
            }
        }

        /// <summary>
        /// Initialisiert ShellManager einmalig.
        /// </summary>
        private void Initialize()
        {
            // Title, image, icon, version and build number are read once from the profile of the
            // current application. Until then the build number stays at -1 and the strings stay
            // empty.
            if (!initialized)
            {
                IPresentation presentation = applicationProfileManager.GetApplicationPresentation(shellWorkItem as UIWorkItem, ApplicationInstance.Profile);
                shellTitle = presentation.Text;
                ShellImage = presentation.Image;
                ShellIcon = applicationProfileManager.GetApplicationIcon(ApplicationInstance.Profile);
                shellVersion = applicationProfileManager.GetApplicationVersion(ApplicationInstance.Profile);
                shellBuildNumber = applicationProfileManager.GetApplicationVersionBuildNumber(ApplicationInstance.Profile);
                initialized = true;
            }
        }

    }
}
