/*
 * Hosts application-wide actions in one globally shared work item. Four targets hand a work item
 * name to the use-case launcher, one closes the shell, and one exports the grid that currently
 * holds keyboard focus. The launcher, locking and main-context managers come in through the
 * constructor and never change. The grid exporter is created on first use and then cached. Status
 * queries for all six action names go to OnAppFrameActionStatus, which passes them to the locking
 * manager together with the current main context.
 */
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Container class for global action targets
    /// </summary>
    [EntryPointWorkItem()]
    [ActionContext("Application")]
    [WorkItem("Torderel.Irw.AppFrame.AppFrameEntryPointWorkItem", GlobalSingleton = true)]
    public sealed class AppFrameEntryPointWorkItem : WorkItemBase
    {
        /// <summary>
        /// Supplies MainContext, which both the status check and the export lock check hand to the
        /// locking manager.
        /// </summary>
        private readonly IMainContextManager mainContextManager;
        private readonly IUseCaseLauncherManager useCaseLauncherManager;
        /// <summary>
        /// Decides command availability and whether a lock blocks the grid export; both places that
        /// use it test it for null first.
        /// </summary>
        private readonly IUseCaseLockingManager useCaseLockingManager;
        /// <summary>
        /// Filled by the first successful GetGridExporter call and reused afterwards; stays null
        /// while the work item has not started running.
        /// </summary>
        private IExtendedGridExporter gridExporter;

        /// <summary>
        /// The object builder picks this constructor and fills each parameter from registered
        /// services; none of them is checked for null here.
        /// </summary>
        [InjectionConstructor()]
        public AppFrameEntryPointWorkItem(
            [ServiceDependency] IUseCaseLauncherManager useCaseLauncherManager,
            [ServiceDependency] IUseCaseLockingManager useCaseLockingManager,
            [ServiceDependency] IMainContextManager mainContextManager)
        {
            // Resolve needed services 
            this.useCaseLauncherManager = useCaseLauncherManager;
            this.useCaseLockingManager = useCaseLockingManager;
            this.mainContextManager = mainContextManager;
        }

        #region AppFrame - ActionTargets

        /// <summary>
        /// Entry point for Helbek Anzeigen.
        /// </summary>
        [ActionTarget("Torderel.Irw.SystemComponents.Common.DataAccessDependent.DisplayAccessLocks")]
        public void RunDisplayAccessLocksWorkItem()
        {
            // Passes the work item name to start, this work item, and the triggering action name;
            // the other launcher targets below follow the same pattern.
            useCaseLauncherManager.Run("Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.DisplayAccessLocksWorkItem",
                this, "Torderel.Irw.SystemComponents.Common.DataAccessDependent.DisplayAccessLocks");
        }

        /// <summary>
        /// Entry point for Helbek Freigabe.
        /// </summary>
        [ActionTarget("Torderel.Irw.SystemComponents.Common.DataAccessDependent.UnlockAccessLocks")]
        public void RunUnlockAccessLocksWorkItem()
        {
            useCaseLauncherManager.Run("Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.UnlockAccessLocksWorkItem",
                this, "Torderel.Irw.SystemComponents.Common.DataAccessDependent.UnlockAccessLocks");
        }

        /// <summary>
        /// Starten eines taschenrechners
        /// </summary>
        [ActionTarget("Others.Calculator")]
        public void RunCalculator()
        {
            // The name matches the WorkItem attribute of CalculatorWorkItem, which on each run
            // remembers the focused control and later pastes results into it.
            useCaseLauncherManager.Run("Torderel.Irw.AppFrame.CalculatorWorkItem", this, "Others.Calculator");
        }

        /// <summary>
        /// Starten eines serviceantrages aus dem Torderel Framework
        /// </summary>
        [ActionTarget("Help.Service")]
        public void RunServiceContact()
        {
            // The name matches the WorkItem attribute of ServiceContactWorkItem, which creates the
            // contact in its OnRunStarted.
            useCaseLauncherManager.Run("Torderel.Irw.AppFrame.ServiceContactWorkItem", this, "Help.Service");
        }

        /// <summary>
        /// Entry point for the applicationstop.
        /// </summary>
        [ActionTarget("Torderel.Irw.Fibu.Bestand.Beenden")]
        public void OnCloseApplication()
        {
            // If the workspace under this name is not an IShellWorkspace, the cast gives null and
            // the close request is skipped without a trace.
            var shellWorkspace = Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;

            if (shellWorkspace != null)
            {
                // The presentation manager is looked up on each call instead of being injected;
                // without it the shell stays open.
                var presentationManager = Services.Get<IPresentationManager>();

                if (presentationManager != null)
                {
                    presentationManager.CloseShell(shellWorkspace);
                }
            }
        }

        /// <summary>
        /// Export the active grid to excel.
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.GridPassToExcel")]
        public void OnGridPassToExcel()
        {
            // Each failed step of the lookup chain below only writes a warning trace and returns,
            // so the action never throws for a missing form, control or grid.
            var activeForm = Form.ActiveForm;

            if (activeForm != null)
            {
                var focussedControl = UserControlBase.FindFocusedControl(activeForm);

                if (focussedControl != null)
                {
                    // The focused control may be the grid itself or a direct child of it; only the
                    // immediate parent is checked, so deeper nesting is not found.
                    var extendedGrid = focussedControl as ExtendedGrid;

                    if (extendedGrid == null)
                    {
                        // find parent grid    
                        extendedGrid = focussedControl.Parent as ExtendedGrid;
                    }

                    if (extendedGrid != null)
                    {
                        // Returns null until this work item's run has started, which leads to the
                        // "could not get" warning below.
                        var extendedGridExporter = GetGridExporter();

                        if (extendedGridExporter != null)
                        {
                            // Export runs only when all three hold: the exporter can export, a
                            // locking manager exists, and VerifyIAMLock reports no lock for this
                            // action in the main context. If any of them fails, the else branch
                            // runs.
                            if (extendedGridExporter.CanExport() == true && useCaseLockingManager != null && useCaseLockingManager.VerifyIAMLock("Torderel.Irw.Common.GridPassToExcel", mainContextManager.MainContext) == false)
                            {
                                Tracer.Information(TraceCategories.Default, "GridPassToExcel: Export to Excel executed...");
                                extendedGridExporter.Export(extendedGrid, null, false);
                            }
                            else
                            {
                                Tracer.Warning(TraceCategories.Default, "GridPassToExcel: extended grid exporter does not support export (CanExport = false)!");
                            }
                        }
                        else
                        {
                            Tracer.Warning(TraceCategories.Default, "GridPassToExcel: Could not get the extended grid exporter!");
                        }
                    }
                    else
                    {
                        Tracer.Warning(TraceCategories.Default, "GridPassToExcel: Focused control no extended grid!");
                    }
                }
                else
                {
                    Tracer.Warning(TraceCategories.Default, "GridPassToExcel: No focused control!");
                }
            }
            else
            {
                Tracer.Warning(TraceCategories.Default, "GridPassToExcel: No active form!");
            }
        }
        
        #endregion       

        #region status commands

        /// <summary> 
        /// Event handler for IAM Lock Status commands defined in the app.config.
        /// Check availability of commands by calling useCaseLockingManager.VerfiyLock(string, megaContext, ActionStatusQueryResult)
        ///  </summary>
        [ActionStatus("Torderel.Irw.Fibu.Bestand.Beenden")]
        [ActionStatus("Others.Calculator")]
        [ActionStatus("Help.Service")]
        [ActionStatus("Torderel.Irw.SystemComponents.Common.DataAccessDependent.DisplayAccessLocks")]
        [ActionStatus("Torderel.Irw.Common.GridPassToExcel")]
        [ActionStatus("Torderel.Irw.SystemComponents.Common.DataAccessDependent.UnlockAccessLocks")]
        public void OnAppFrameActionStatus(CommandStatusQueryResult actionStatus)
        {           
            // Without a locking manager or a query result, the status is left untouched.
            if (actionStatus != null && useCaseLockingManager != null)
            {
                // The result object is passed in so the locking manager can read CommandName and
                // set the availability on that same object.
                useCaseLockingManager.VerfiyLock(actionStatus.CommandName, mainContextManager.MainContext, actionStatus);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns the cached exporter if there is one. Otherwise, but only once the run has
        /// started, it asks the export service for a new exporter and caches it. A call before
        /// start, or a missing service, returns null and leaves the cache empty, so the next call
        /// tries again.
        /// </summary>
        private IExtendedGridExporter GetGridExporter()
        {
            if(gridExporter != null)
            {
                return gridExporter;
            }

            if (IsRunStarted == true)
            {
                var gridExporterService = Services.Get<IExtendedGridExportService>();

                if (gridExporterService != null)
                {
                    gridExporter = gridExporterService.CreateExporter();

                    return gridExporter;
                }
            }

            return null;
        }
        #endregion
    }
}
