/*
 * Toggles the application-area navigation bar tool window for the View.ToggleOverview action and
 * reports whether that action is hidden, inactive or active. On run start the work item copies the
 * current profile's desktop-context flag and creates a toggle helper from the type registered in
 * the type catalog. It hands the helper the tool window and the selected object-explorer page it
 * finds. A page-selected event keeps the helper's last page current, and an MDI tab event triggers
 * a new status query so the action's state follows the open sheets. Every member that uses the
 * helper checks it for null, since no type may be registered.
 */
using System;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.MicroParts.ToggleOverview;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.ObjectExplorer;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Dieses ist die WorkItem-Klasse für die Anwendungskomponente Desktop
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.ToggleOverviewWorkItem", GlobalSingleton = true)]
    [ActionContext("Application")]
    public sealed class ToggleOverviewWorkItem : ApplicationWorkItemBase
    {
        private readonly IApplicationProfileManager applicationProfileManager;
        private readonly IMainContextManager mainContextManager;
        private readonly IObjectExplorerManager objectExplorerManager;
        private readonly IShellManager shellManager;
        private readonly IToolWindowManager toolWindowManager;
        private readonly IMdiSheetManager mdiSheetManager;
        private readonly ITypeCatalog typeCatalog;
        /// <summary>
        /// Copied from the profile's CreateDesktopContext. When true, the action is hidden while
        /// the main context is null or empty; it stays false when no profile is found.
        /// </summary>
        private bool needValidContext;
        /// <summary>
        /// Null until OnRunStarted finds a registered type and AddNew yields an
        /// IToggleOverviewUIHelper.
        /// </summary>
        private IToggleOverviewUIHelper toggleOverviewUIHelper;

        /// <summary>
        /// Dependencies are stored as given, without null checks.
        /// </summary>
        [InjectionConstructor]
        public ToggleOverviewWorkItem([ServiceDependency] IShellManager shellManager,
                                      [ServiceDependency] IMainContextManager mainContextManager,
                                      [ServiceDependency] IApplicationProfileManager applicationProfileManager,
                                      [ServiceDependency] IToolWindowManager toolWindowManager,
                                      [ServiceDependency] IObjectExplorerManager objectExplorerManager,
                                      [ServiceDependency] IMdiSheetManager mdiSheetManager,
                                      [ServiceDependency] ITypeCatalog typeCatalog)
        {
            this.shellManager = shellManager;
            this.mainContextManager = mainContextManager;
            this.applicationProfileManager = applicationProfileManager;
            this.toolWindowManager = toolWindowManager;
            this.objectExplorerManager = objectExplorerManager;
            this.mdiSheetManager = mdiSheetManager;
            this.typeCatalog = typeCatalog;
        }

        #region Protected Methods

        protected override void OnRunStarted()
        {
            // Looks up the profile named by the application instance; a missing profile leaves
            // needValidContext false.
            IApplicationProfile ap = applicationProfileManager.GetApplicationProfile(ApplicationInstance.Profile);
            if (ap != null)
            {
                needValidContext = ap.CreateDesktopContext;
            }

            // The helper is created before the base run-start logic.
            AddNewToggleOverviewHelper();

            base.OnRunStarted();
        }

        #endregion

        /// <summary>
        /// Arrives on a background thread. A status query is triggered only for changes in the
        /// standard shell workspace, after the run has started and before termination, so
        /// OnActionStatusToggleExplorer re-evaluates the active state against the MDI child count.
        /// </summary>
        [EventSubscription("topic://Torderel.Framework.PresentationModel/StandardShellMdiTabChangesOccured",
                            ThreadOption.BackgroundThread)]
        public void OnStandardShellMdiTabChangesOccured(object sender, EventArgs e)
        {
            if (Status != WorkItemStatus.Terminated
                && IsRunStarted
                && (sender == shellManager.StandardShellWorkspace)
               )
            {
                // Dann muss auf dem ActionManager noch ein Statuscheck durchgefuehrt werden.
                ActionManager.QueryStatus(this);
            }
        }

        [EventSubscription("topic://PresentationModel/ObjectExplorer/PageSelected",
                           ThreadOption.BackgroundThread)]
        public void OnObjectExplorerPageSelected(object sender, DataEventArgs<IObjectExplorerHostPage> e)
        {
            // The event arguments must not be null. Only pages whose host has the internal-shares
            // object explorer key are remembered, and only once the helper exists.
            Guard.ArgumentNotNull(e, nameof(e));

            if (sender != null
                && toggleOverviewUIHelper != null
                && ((IKeyedObject)e.Data.Host).Key == "Torderel.Irw.AppFrame.InternalShares.ObjectExplorerHost")
            {
                toggleOverviewUIHelper.LastSelectedNavigationBarPage = e.Data;
            }
        }

        #region Action Definitionen

        #region View.ToggleOverview

        /// <summary>
        /// Toggled die ApplicationAreaExplorerMenu.
        /// </summary>
        [ActionTarget("View.ToggleOverview")]
        public void OnActionTargetToggleExplorer()
        {
            // Does nothing after termination or before the helper and its tool window exist.
            if (Status != WorkItemStatus.Terminated
                && toggleOverviewUIHelper != null
                && toggleOverviewUIHelper.NavigationBarToolWindow != null
               )
            {
               // When the helper cannot toggle, the current application area is broadcast for
               // selection again. A missing area manager makes this step do nothing.
               if (toggleOverviewUIHelper.CanToggle)
               {
                   toggleOverviewUIHelper.Toggle();
               }
               else
               {
                    // it's fine because after minimizing it is again possible to maximize it  
                   var areaManager = Services.Get<IApplicationAreaManager>();
                   areaManager?.BroadcastSelectApplicationArea(areaManager.CurrentApplicationArea);
               }
            }
        }

        /// <summary>
        /// Prueft den Status der Action View.ToggleOverview
        /// </summary>
        /// <param name="result">Zielobjekt für Ergebnisse der Statusabfrage</param>
        [ActionStatus("View.ToggleOverview")]
        public void OnActionStatusToggleExplorer(CommandStatusQueryResult result)
        {
            try
            {
                // Without a result, helper or tool window, the status is left unchanged.
                if (result != null
                    && Status != WorkItemStatus.Terminated
                    && toggleOverviewUIHelper != null
                    && toggleOverviewUIHelper.NavigationBarToolWindow != null
                   )
                {
                    // A missing context hides the action when one is required. Otherwise the
                    // action is active only with a visible navigation bar and at least one MDI
                    // child; in every other case it is inactive.
                    if (needValidContext && (mainContextManager.MainContext == null || mainContextManager.MainContext.IsEmpty()))
                    {
                        ActionStatusDefault.SetInvisible(result);
                    }
                    else
                    {
                        // #45542: In Objektübersicht kann es zu einer Exception führen
                        if (!toggleOverviewUIHelper.NavigationBarToolWindow.Visible)
                        {
                            ActionStatusDefault.SetInactive(result);
                        }
                        else if (shellManager.StandardShellWorkspaceAsMdiWorkspace != null &&
                            mdiSheetManager.GetNumberOfMdiChilds(shellManager.StandardShellWorkspaceAsMdiWorkspace) > 0)
                        {
                            ActionStatusDefault.SetActive(result);
                        }
                        else
                        {
                            ActionStatusDefault.SetInactive(result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only traced, and the result keeps whatever state was set before
                // the throw.
                Tracer.Error(TraceCategories.Default, ex);
            }
        }
       #endregion

        #region Helping Methods

        #region GetApplicationAreaExplorerToolWindow
        /// <summary>
        /// Only the first host with the standard key is searched. Its FindToolWindow result is
        /// returned even if it is null, and null comes back when no host matches.
        /// </summary>
        private IToolWindow GetApplicationAreaExplorerToolWindow()
        {
            foreach (IToolWindowHost twh in toolWindowManager.Hosts)
            {
                if (twh.Key == "Torderel.Irw.StandardToolWindowHost")
                {
                    return twh.FindToolWindow(iTw => iTw.Key == "Torderel.Irw.AppFrame.InternalShares.ApplicationAreaExplorerWorkspace");
                }
            }
            return null;
        } 
        #endregion

        #region GetObjectExplorerHost

        /// <summary>
        /// Returns the first host with the internal-shares key, or null when none matches.
        /// </summary>
        private IObjectExplorerHost GetObjectExplorerHost()
        {
            foreach (IObjectExplorerHost host in objectExplorerManager.Hosts)
            {
                if (host.Key == "Torderel.Irw.AppFrame.InternalShares.ObjectExplorerHost")
                {
                    return host;
                }
            }
            return null;
        } 
        #endregion

        #region GetSelectedObjectExplorerHostPage

        /// <summary>
        /// Returns the selected page, otherwise the first page. It returns null for a null host or
        /// an empty page list.
        /// </summary>
        private static IObjectExplorerHostPage GetSelectedObjectExplorerHostPage(IObjectExplorerHost objectExplorerHost)
        {
            if (objectExplorerHost != null)
            {
                foreach (IObjectExplorerHostPage page in objectExplorerHost.Pages)
                {
                    if (page != null && page.Selected)
                    {
                        return page;
                    }
                }
                if (objectExplorerHost.Pages.Count > 0)
                {
                    return objectExplorerHost.Pages[0];
                }
            }
            return null;
        } 
        #endregion

        /// <summary>
        /// Prueft ob bereits ein IToggleOverviewUIHelper Item im WorkItem registriert ist.
        /// Wenn nicht wird ein neues <see cref="IToggleOverviewUIHelper"/> erstellt
        /// und im WorkItem registriert.
        /// </summary>
        private void AddNewToggleOverviewHelper() 
        {
            // Schaue ob im TypeCatalog ein IToggleOverviewUIHelper hinterlegt wurde. 
            Type type = typeCatalog.GetRegisteredType(typeof(IToggleOverviewUIHelper));

            // Without a registered type the helper stays null and the toggle action does nothing.
            if (type != null)
            {
                toggleOverviewUIHelper = Services.AddNew(type, typeof(IToggleOverviewUIHelper)) as IToggleOverviewUIHelper;
                if (toggleOverviewUIHelper != null)
                {
                    // The tool window may be null here, which keeps the toggle action idle; the
                    // page is set only when the host exists.
                    toggleOverviewUIHelper.NavigationBarToolWindow = GetApplicationAreaExplorerToolWindow();
                    IObjectExplorerHost oeh = GetObjectExplorerHost();
                    if (oeh != null)
                    {
                        toggleOverviewUIHelper.LastSelectedNavigationBarPage = GetSelectedObjectExplorerHostPage(oeh);
                    }
                }
            }
        } 
        #endregion

        #endregion
    }

    /// <summary>
    /// Trace-Kategorien.
    /// </summary>
    internal class TraceCategories
    {
        /// <summary>
        /// The trace category is the namespace name of this class; it is a public static field that
        /// can be reassigned.
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;

    }
}
