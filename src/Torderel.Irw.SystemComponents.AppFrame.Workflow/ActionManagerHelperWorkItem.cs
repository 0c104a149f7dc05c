/*
 * A single global work item that keeps the action manager's action source hosts in step with
 * whichever shell workspace is active. It also asks the shell manager for fresh action status, and
 * pauses use-case action updates while an MDI tab switch is in progress. OnRunStarted hooks the
 * MDI tab events, and the message-bus subscriptions supply the workspace lifecycle and shell-init
 * events. BeforeShellInitCompleted sets the flag that unlocks activation handling, suspends the
 * delayed status adapters and activates the main workspace; AfterShellInitCompleted resumes the
 * adapters. The shared fields carry state between handlers: the last activated workspace key, the
 * first-activation flag and the work item suspended between tab Selecting and Selected.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Torderel.Framework;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    /// <summary>
    /// Implements the logic for ActionManager Updates.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.ActionManagerHelperWorkItem", GlobalSingleton = true)]
    public sealed class ActionManagerHelperWorkItem : Torderel.Irw.Kernel.ApplicationWorkItemBase
    {
        /// <summary>
        ///  ShellManagerInstance.
        /// </summary>
        private readonly IShellManager shellManager;
        /// <summary>
        /// Holds the injected shell manager when it also implements IExtendedShellManager, and is
        /// null otherwise; ReactivateUseCase then skips the extended reactivation and only queries
        /// status.
        /// </summary>
        private readonly IExtendedShellManager extendedShellManager;

        /// <summary>
        /// LastActivatedShellWorkspaceKey
        /// </summary>
        private string lastActivatedShellWorkspaceKey;

        /// <summary>
        /// Set only in OnBeforeShellInitCompleted. Until then, HandleShellWorkspaceActivated and
        /// OnMainContextChanged do nothing.
        /// </summary>
        private bool shellInitCompleted;
        /// <summary>
        /// Resolved in OnRunStarted from the workspace collection. It is null if that key is
        /// missing or its entry is not an IShellWorkspace, which HandleShellWorkspaceActivated
        /// tolerates.
        /// </summary>
        private IShellWorkspace shellWorkspace;
        /// <summary>
        /// One-shot flag: the first handled activation of the main shell workspace runs
        /// UpdateFirstTimeActions, and every later activation goes through ReactivateUseCase.
        /// </summary>
        private bool shellWorkspaceActivated;
        private DelayedCommandBarStatusAdapterUpdater commandBarStatusAdapterUpdater;
        private DelayedCommandBarStatusAdapterUpdater CommandBarStatusAdapterUpdater
        {
            get
            {
                // Lazy lookup cached in the field. It first takes an updater already registered in
                // the root work item's services; only when that yields null does it add a new one
                // there, so the instance is shared through the root services.
                DelayedCommandBarStatusAdapterUpdater? result = this.commandBarStatusAdapterUpdater;
                if (result == null)
                {
                    DelayedCommandBarStatusAdapterUpdater existing = this.commandBarStatusAdapterUpdater = this.RootWorkItem.Services.Get<DelayedCommandBarStatusAdapterUpdater>(false);
                    result = existing ?? (this.commandBarStatusAdapterUpdater = this.RootWorkItem.Services.AddNew<DelayedCommandBarStatusAdapterUpdater>());
                }
                return result;
            }
        }

        /// <summary>
        /// Init for mdi selection.
        /// </summary>
        private WorkItemBase? mdiSelectTopLevelWorkItem;
        /// <summary>
        /// Set together with mdiSelectTopLevelWorkItem in OnMdiTabSelecting so that
        /// OnMdiTabSelected can resume both.
        /// </summary>
        private UserControlBase? mdiSelectUserControlBase;

        /// <summary>
        /// Initializes a new instance of the ActionManagerHelperWorkItem class.
        /// </summary>
        /// <param name="shellManager">An instance of the IShellManager.</param>
        [InjectionConstructor]
        public ActionManagerHelperWorkItem([ServiceDependency] IShellManager shellManager)
        {
            this.shellManager = shellManager;
            this.extendedShellManager = shellManager as IExtendedShellManager;
        }

        /// <summary>
        /// Perform post-construction initialization. This is called by the
        /// WorkItem infrastructure after building up.
        /// </summary>
        protected override void OnRunStarted()
        {
            // Kept so that OnBeforeShellInitCompleted can activate the main workspace once init is
            // flagged complete.
            this.shellWorkspace = this.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;

            // Both tab events are hooked together because Selecting suspends the work item that
            // Selected later resumes.
            this.shellManager.MdiTabSelecting += this.OnMdiTabSelecting;
            this.shellManager.MdiTabSelected += this.OnMdiTabSelected;

            base.OnRunStarted();
        }

        /// <summary>
        /// Called when Topic://Torderel.Irw.Kernel.BeforeShellInitCompleted.
        /// </summary>
        /// <param name="sender">sender is from type ShellManager</param>
        /// <param name="e">EventArgs not used</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.BeforeShellInitCompleted", ThreadOption.Main)]
        public void OnBeforeShellInitCompleted(object? sender, EventArgs e)
        {
            // The flag must be set first, because HandleShellWorkspaceActivated returns early
            // while it is false. Suspending the delayed adapters before activation defers their
            // updates until OnAfterShellInitCompleted resumes them.
            this.shellInitCompleted = true;
            this.SuspendDelayedActionStatusAdapterUpdate();
            this.HandleShellWorkspaceActivated(this.shellWorkspace);
        }

        /// <summary>
        /// Called when Topic://Torderel.Irw.Kernel.AfterShellInitCompleted.
        /// </summary>
        /// <param name="sender">sender is from type ShellManager</param>
        /// <param name="e">EventArgs not used</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.AfterShellInitCompleted", ThreadOption.Main)]
        public void OnAfterShellInitCompleted(object? sender, EventArgs e)
        {
            // Releases the delayed adapter updates suspended in OnBeforeShellInitCompleted.
            this.ResumeDelayedActionStatusAdapterUpdate();
        }

        /// <summary>
        /// Is called when a new IShellWorkspace is created.
        /// </summary>
        /// <param name="sender">sender is from type IShellWorkspace</param>
        /// <param name="e">EventArgs not used</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Created", ThreadOption.Main)]
        public void OnShellWorkspaceCreated(object? sender, WorkspaceEventArgs e)
        {
            Guard.ArgumentNotNull(e, nameof(e));

            // Senders that are not shell workspaces are ignored, here and in the other workspace
            // handlers.
            if (sender is IShellWorkspace shellWS)
            {
                string TrcStr = shellWS.Key + " " + GetCaption(shellWS);
                TraceEvent.Trace(TracingOpcodes.ShellWSCreated, ObjectId.None, TrcStr);
                Tracer.Verbose(TraceCategories.Default, String.Format(CultureInfo.InvariantCulture, "ShellWorkspace created {0}", TrcStr));

                // A newly created workspace starts with its action source host deactivated, so the
                // host only becomes active through activation handling.
                this.DeactivateActionSourceHost(shellWS);
            }
        }

        /// <summary>
        /// Is called when a IShellWorkspace is activated.
        /// </summary>
        /// <param name="sender">sender is from type IShellWorkspace</param>
        /// <param name="e">EventArgs not used</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated", ThreadOption.Main)]
        public void OnShellWorkspaceActivated(object? sender, WorkspaceEventArgs e)
        {
            if (sender is IShellWorkspace shellWS)
            {
                string TrcStr = shellWS.Key + " " + GetCaption(shellWS);
                TraceEvent.Trace(TracingOpcodes.ShellWSActivated, ObjectId.None, TrcStr);
                RealTimeTraceHelpers.TracePerformanceSnapshot("ShellWorkspaceActivated");
                Tracer.Verbose(TraceCategories.Default, String.Format(CultureInfo.InvariantCulture, "ShellWorkspace activated {0}", TrcStr));
                // The handler runs before the key is updated, so ReactivateUseCase still compares
                // against the previously activated workspace. Example: switching from workspace A
                // to B finds "A" != "B", which triggers use-case reactivation, and the key then
                // becomes "B".
                this.HandleShellWorkspaceActivated(shellWS);
                this.lastActivatedShellWorkspaceKey = shellWS.Key;
            }
        }

        /// <summary>
        /// Is called when a ShellWorkspace is shown.
        /// </summary>
        /// <param name="sender">sender is from type IShellWorkspace</param>
        /// <param name="e">EventArgs not used</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Shown", ThreadOption.Main)]
        public void OnShellWorkspaceShown(object? sender, WorkspaceEventArgs e)
        {
            Guard.ArgumentNotNull(e, nameof(e));

            if (sender is IShellWorkspace shellWS)
            {
                string TrcStr = shellWS.Key + " " + GetCaption(shellWS);
                TraceEvent.Trace(TracingOpcodes.ShellWSShown, ObjectId.None, TrcStr);
                Tracer.Verbose(TraceCategories.Default, String.Format(CultureInfo.InvariantCulture, "ShellWorkspaceShown {0}", TrcStr));

                // Shown is treated as an activation only for the workspace activated last. In that
                // case ReactivateUseCase finds equal keys and just re-queries status without
                // reactivating the use case.
                if (this.lastActivatedShellWorkspaceKey == shellWS.Key)
                {
                    this.HandleShellWorkspaceActivated(shellWS);
                }
            }
        }

        /// <summary>
        /// Is called when a ShellWorkspace is deativated.
        /// </summary>
        /// <param name="sender">sender is from type IShellWorkspace</param>
        /// <param name="e">EventArgs not used</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Deativated", ThreadOption.Main)]
        public void OnShellWorkspaceDeactivated(object? sender, WorkspaceEventArgs e)
        {
            Guard.ArgumentNotNull(e, nameof(e));

            if (sender is IShellWorkspace shellWS)
            {
                string TrcStr = shellWS.Key + " " + GetCaption(shellWS);
                TraceEvent.Trace(TracingOpcodes.ShellWSDeactivated, ObjectId.None, TrcStr);
                Tracer.Verbose(TraceCategories.Default, String.Format(CultureInfo.InvariantCulture, "ShellWorkspace deactivated {0}", TrcStr));
                // Turns off this workspace's host if it is currently active, leaving all other
                // hosts untouched.
                this.DeactivateActionSourceHost(shellWS);
            }
        }

        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closing", ThreadOption.Main)]
        public void OnShellWorkspaceClosing(object? sender, WorkspaceCancelEventArgs e)
        {
            Guard.ArgumentNotNull(e, nameof(e));

            // Closing is only traced; e.Cancel is read for the trace but never changed.
            if (sender is IShellWorkspace shellWS)
            {
                string TrcStr = shellWS.Key + " " + GetCaption(shellWS) + " Cancel:" + e.Cancel;
                TraceEvent.Trace(TracingOpcodes.ShellWSClosing, ObjectId.None, TrcStr);
                Tracer.Verbose(TraceCategories.Default, String.Format(CultureInfo.InvariantCulture, "ShellWorkspace closing {0}", TrcStr));
            }
        }

        /// <summary>
        /// Update Actions if Main context is changed.
        /// </summary>
        /// <param name="sender">sender is from type ShellManager</param>
        /// <param name="e">EventArgs not used</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChanged", ThreadOption.Main)]
        public void OnMainContextChanged(object? sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            Guard.ArgumentNotNull(e, nameof(e));

            // Ignores context changes that carry no data or arrive before shell init has been
            // flagged complete.
            if (e.Data is not null && this.shellInitCompleted)
            {
                this.shellManager.QueryStatus();
            }
        }
        /// <summary>
        /// An WorkItem for each ShellWorkspace activated is created and
        /// the Details of the ActionSourceHost to the configureBuilder Parameter.
        /// </summary>
        /// <param name="actionSourceHostWorkspace">Current IShellWorkspace</param>
        /// <param name="ts">Trace Scope</param>
        private void ActivateActionSourceHost(IShellWorkspace actionSourceHostWorkspace, TraceScope ts)
        {
            // Nothing happens when the workspace's own host already reports active.
            if (actionSourceHostWorkspace.ActionSourceHost is not null)
            {
                if (!actionSourceHostWorkspace.ActionSourceHost.IsActive)
                {
                    string TrcStr;
                    // Every host whose key matches is switched on (and traced if it was off), and
                    // every other host is switched off. Example: with hosts A (active) and B,
                    // activating B's workspace leaves A inactive and B active.
                    foreach (IActionSourceHost ash in this.ActionManager.ActionSourceHosts)
                    {
                        if (ash.Key == actionSourceHostWorkspace.ActionSourceHost.Key)
                        {
                            if (!ash.IsActive)
                            {
                                TrcStr = String.Format(CultureInfo.CurrentCulture, "ActivateActionSourceHost sourceHost:{0} shellWorkspace:{1} - {2}", actionSourceHostWorkspace.ActionSourceHost.Key, actionSourceHostWorkspace.Key, GetCaption(actionSourceHostWorkspace));
                                ts.ExtraTrace(TrcStr);
                                ash.IsActive = true;
                                TraceEvent.Trace(TracingOpcodes.ActionSourceHostActivated, ObjectId.None, ObjectId.None, TrcStr, null);
                            }
                        }
                        else
                        {
                            ash.IsActive = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An WorkItem for each ShellWorkspace deactivated is created and
        /// the Details of the ActionSourceHost to the configureBuilder Parameter.
        /// </summary>
        /// <param name="actionSourceHostWorkspace">Current IShellWorkspace</param>
        private void DeactivateActionSourceHost(IShellWorkspace actionSourceHostWorkspace)
        {
            // Deactivation affects only active hosts whose key matches this workspace's host.
            if (actionSourceHostWorkspace.ActionSourceHost is not null)
            {
                foreach (IActionSourceHost ash in this.ActionManager.ActionSourceHosts)
                {
                    if (ash.Key == actionSourceHostWorkspace.ActionSourceHost.Key && ash.IsActive)
                    {
                        string TrcStr = String.Format(CultureInfo.CurrentCulture, "DectivateActionSourceHost sourceHost:{0} shellWorkspace:{1} - {2}", actionSourceHostWorkspace.ActionSourceHost.Key, actionSourceHostWorkspace.Key, GetCaption(actionSourceHostWorkspace));
                        TraceEvent.Trace(TracingOpcodes.ActionSourceHostDeactivated, ObjectId.None, ObjectId.None, TrcStr, null);
                        ash.IsActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Update ActionStatus and ActionTarget.
        /// </summary>
        private void UpdateFirstTimeActions()
        {
            // Routes are rebuilt before the status query so that the query runs against current
            // status and target routes.
            this.ActionManager.UpdateActionStatusRoutes();
            this.ActionManager.UpdateActionTargetRoutes();
            this.shellManager.QueryStatus();
        }

        private void OnMdiTabSelecting(object? sender, MdiTabSelectingEventArg e)
        {
            // Suspends use-case action updates only when the top-level work item's use case is
            // inactive and its updates are not already suspended; otherwise the stored fields are
            // left unchanged.
            if (e.TopLevelWorkItem is not null)
            {
                if (!e.TopLevelWorkItem.IsUseCaseActive)
                {
                    if (!e.TopLevelWorkItem.IsSuspendUseCaseActionsActive())
                    {
                        this.mdiSelectTopLevelWorkItem = e.TopLevelWorkItem;
                        this.mdiSelectTopLevelWorkItem.SuspendUpdateUseCaseActions();

                        // The smart part is recorded whenever it is a UserControlBase, but it is
                        // suspended only if its updates are not already suspended.
                        this.mdiSelectUserControlBase = e.SmartPart as UserControlBase;
                        if (this.mdiSelectUserControlBase is not null)
                        {
                            if (!this.mdiSelectUserControlBase.IsSuspendUseCaseActionsActive())
                            {
                                this.mdiSelectUserControlBase.SuspendUpdateUseCaseActions();
                            }
                        }
                    }
                }
            }
        }

        private void OnMdiTabSelected(object? sender, MdiTabSelectedEventArgs e)
        {
            // Only a work item recorded by OnMdiTabSelecting is resumed; a terminated one is
            // skipped, and the field keeps its value.
            if (this.mdiSelectTopLevelWorkItem is not null)
            {
                if (this.mdiSelectTopLevelWorkItem.Status != WorkItemStatus.Terminated)
                {
                    // Resumes immediately only if the use case became active during the tab
                    // switch. If it is still inactive with its suspension active, as
                    // OnMdiTabSelecting left it, both resumes are passed false.
                    bool resumeImmediate = true;
                    if (!this.mdiSelectTopLevelWorkItem.IsUseCaseActive)
                    {
                        if (this.mdiSelectTopLevelWorkItem.IsSuspendUseCaseActionsActive())
                        {
                            // Zusätzlich aufpassen, dass wir auch nicht aus der SuspendUseCaseAtionsAktivierung wieder rauskommen
                            resumeImmediate = false;
                        }
                    }

                    this.mdiSelectTopLevelWorkItem.ResumeUpdateUseCaseActions(resumeImmediate);
                    if (this.mdiSelectUserControlBase is not null)
                    {
                        this.mdiSelectUserControlBase.ResumeUpdateUseCaseActions(resumeImmediate);
                    }

                    // Clearing the field makes a Selected event without a preceding suspending
                    // Selecting do nothing.
                    this.mdiSelectTopLevelWorkItem = null;
                }
            }
        }

        /// <summary>
        /// Handle if the shell workspace will be activated again
        /// </summary>
        private void HandleShellWorkspaceActivated(IShellWorkspace? senderShellWorkspace)
        {
            // Does nothing before shell init is flagged complete or when no workspace is given, as
            // happens when the main workspace could not be resolved.
            if (this.shellInitCompleted && senderShellWorkspace is not null)
            {
                string displayText = string.Empty;
                // Same lookup as GetCaption; the text only labels the trace scope.
                if (senderShellWorkspace.MainWindow is not null && senderShellWorkspace.MainWindow.PlatformObject is not null)
                {
                    if (senderShellWorkspace.MainWindow.PlatformObject is Form form)
                    {
                        displayText = form.Text;
                    }
                }
                using TraceScope ts = new TraceScope(TracingOpcodes.HandleActivated, ObjectId.None, senderShellWorkspace.Key + " " + displayText);
                // Hosts are switched first, so the status queries that follow run with the correct
                // host active.
                this.ActivateActionSourceHost(senderShellWorkspace, ts);
                ts.ExtraTrace("After ActivateActionSourceHost");

                // Example: the first activation with key "Torderel.Irw.ShellWorkspace" takes the
                // first-time path; every later activation, of it or any other workspace, takes
                // ReactivateUseCase.
                if (senderShellWorkspace.Key == "Torderel.Irw.ShellWorkspace" && !this.shellWorkspaceActivated)
                {
                    this.shellWorkspaceActivated = true; // must be done before SmartPartActivated
                    this.UpdateFirstTimeActions();
                    ts.ExtraTrace("After UpdateFirstTimeActions");
                }
                else
                {
                    this.ReactivateUseCase(senderShellWorkspace, ts);
                }

                // Marks the scope as finished before the using declaration disposes it.
                ts.Done();
            }
        }

        private void ReactivateUseCase(IShellWorkspace sws, TraceScope ts)
        {
            // While the shell manager suspends use-case activation, only a trace note is written
            // and no status is queried.
            if (!this.shellManager.SuspendUseCaseActivation)
            {
                // Reactivation depends on lastActivatedShellWorkspaceKey still holding the
                // previous workspace, so repeated activations of the same workspace skip it.
                if (this.lastActivatedShellWorkspaceKey != sws.Key)
                {
                    this.extendedShellManager?.ReactivateUseCase(sws);
                }

                // Status is re-queried for this workspace's host even when no reactivation
                // happened.
                this.shellManager.QueryStatus(sws.ActionSourceHost);
            }
            else
            {
                ts.ExtraTrace("SuspendUseCaseActivationActive!");
            }
        }

        private void SuspendDelayedActionStatusAdapterUpdate()
        {
            // Each delayed updater is suspended only if its configuration flag enables delayed
            // updating. The command bar updater comes from the root services, while the tree
            // updater is used statically.
            if (KonfigurationsManagerSetup.StatusAdapterSetup.UpdateCommandBarDelayedEnabled)
            {
                this.CommandBarStatusAdapterUpdater.SuspendUpdate();
            }

            if (KonfigurationsManagerSetup.StatusAdapterSetup.UpdateTreeDelayedEnabled)
            {
                DelayedTreeStatusAdapterUpdater.SuspendUpdate();
            }
        }

        private void ResumeDelayedActionStatusAdapterUpdate()
        {
            // Resume checks each updater's suspension state rather than the configuration flags,
            // so it resumes whatever is suspended, passing true in both cases. Reading the
            // property here creates and registers the command bar updater if it does not exist
            // yet.
            if (this.CommandBarStatusAdapterUpdater.IsSuspendUpdateActive)
            {
                this.CommandBarStatusAdapterUpdater.ResumeUpdate(true);
            }

            if (DelayedTreeStatusAdapterUpdater.IsSuspendUpdateActive)
            {
                DelayedTreeStatusAdapterUpdater.ResumeUpdate(true);
            }
        }

        /// <summary>
        /// Returns the Form's Text when the workspace's main window wraps a Form, and an empty
        /// string for a null workspace, a missing window or a non-Form platform object.
        /// </summary>
        private static string GetCaption(IShellWorkspace sws)
        {
            if (sws is not null && sws.MainWindow is not null && sws.MainWindow.PlatformObject is not null)
            {
                if (sws.MainWindow.PlatformObject is Form form)
                {
                    return form.Text;
                }
            }
            return string.Empty;
        }
    }
}
