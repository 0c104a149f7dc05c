using System;
using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.MicroParts;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Workitem class for the help explorer functionality.
    /// </summary>
    [WorkItem( "Torderel.Irw.SystemComponents.StandardUI.HelpExplorerWorkItem" )]
    [ActionContext( "WorkItem" )]
    [TypeOptimizer]
    public sealed class HelpExplorerWorkItem : ToolWindowExplorerWorkItemBase, IHelpExplorerWorkItem
    {
        /// <summary> Extended ActionManager. </summary>
        private readonly IExtendedActionManager extendedActionManager;

        /// <summary> Current help explorer smart part. </summary>
        private ISmartPart helpExplorerSmartPart;

        /// <summary> Help manager. </summary>
        private IHelpManager helpManager;

        /// <summary> Registered smart part. </summary>
        private ISmartPart registeredSmartPart;

        /// <summary> Parent user control. </summary>
        private UserControl parentUserControl;

        /// <summary>Determines if the help explorer panel should respond to view actions.</summary>
        private bool reactToVisibleAction = true;

        /// <summary>
        /// HelpExplorerWorkItem --Constructor.
        /// </summary>
        /// <param name="extendedActionManager"> The Extended ActionManager.</param>
        /// <param name="helpManager"> Help system manager service object.</param>
        [InjectionConstructor]
        public HelpExplorerWorkItem( [ServiceDependency] IExtendedActionManager extendedActionManager,
                                     [ServiceDependency] IHelpManager helpManager )
        {
            // The help panel docks in the right-bottom tool window group; the keys below give its
            // title and icon resources.
            this.toolWindowGroupStyle = ToolWindowGroupStyle.RightBottom;
            this.DefaultPresentationKey = "Torderel.Irw.SystemComponents.StandardUI.HelpExplorer.Help";
            this.DefaultPresentationKeyResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";
            this.DefaultPresentationKeyIconResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";
            this.extendedActionManager = extendedActionManager;
            this.helpManager = helpManager;
            this.ShowIcon = true;
        }

        #region Propertys

        /// <summary>
        /// Gets the HelpExplorerView.
        /// </summary>
        public IHelpExplorerView HelpExplorerView
        {
            // Set only in RunHelpExplorer and cleared in OnTerminated, so it is null before the
            // run starts and after it ends.
            get; private set;
        }

        /// <summary>
        /// Gets or sets if the help explorer panel should respond to view actions.
        /// </summary>
        public bool ReactToVisibleAction
        {
            get
            {
                return this.reactToVisibleAction;
            }
            set
            {
                this.reactToVisibleAction = value;
            }
        }
        #endregion

        #region Workitem methods

        /// <summary>
        /// Work item start process.
        /// </summary>
        protected override void OnRunStarted()
        {
            // The base start runs first so the SmartPartManager, ToolWindowWorkspace and parent
            // smart part can be used by RunHelpExplorer.
            base.OnRunStarted();

            this.RunHelpExplorer();
        }

        /// <summary>
        /// Overrides the OnTerminated method to release the HelpExplorerView, HelpExplorer and HelpProvider objects
        /// so that the objects can be terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            // The Load handler is removed before the view reference is dropped, so a late Load
            // event cannot call back into a terminated work item.
            UserControl helpExplorerView = this.HelpExplorerView as UserControl;

            if ( helpExplorerView != null )
            {
                helpExplorerView.Load -= OnHelpExplorerViewLoad;
            }

            // The references are released before the base terminates, so the view, help manager
            // and smart parts are not kept alive by this work item.
            this.helpManager = null;
            this.HelpExplorerView = null;
            this.helpExplorerSmartPart = null;
            this.registeredSmartPart = null;

            base.OnTerminated();
        }

        /// <summary>
        /// Called when this WorkItem has recieved the focus.
        /// </summary>
        protected override void OnUseCaseActivated()
        {
            base.OnUseCaseActivated();
        }

        /// <summary>
        /// Called when this WorkItem renounces the focus.
        /// </summary>
        public override void OnUseCaseDeactivated()
        {
            base.OnUseCaseDeactivated();
        }
        #endregion

        #region Help Explorer Methods

        /// <summary>
        /// Execution of the help explorer work item.
        /// </summary>
        private void RunHelpExplorer()
        {
            Tracer.Information( TraceCategories.Default, "HelpExplorerWorkItem: RunHelpExplorer" );

            // A new GUID is used as the key, so each run adds its own view instead of reusing an
            // earlier one.
            this.helpExplorerSmartPart = this.SmartPartManager.AddNewSmartPart<IHelpExplorerView>( Guid.NewGuid().ToString(), this );
            this.parentUserControl = null;
            // An adapter smart part wraps the real control, so the view is taken from
            // PlatformObject in that case; the cast may yield null.
            this.HelpExplorerView = ( this.helpExplorerSmartPart.IsAdapter ? this.helpExplorerSmartPart.PlatformObject as IHelpExplorerView : this.helpExplorerSmartPart as IHelpExplorerView );

            if ( this.HelpExplorerView != null )
            {
                // A smart part registered through RegisterSmartPartForHelp takes precedence over
                // the parent smart part as the help root, but only when it is registered before
                // the run starts.
                if ( this.registeredSmartPart != null )
                {
                    this.parentUserControl = ( this.registeredSmartPart.IsAdapter ? this.registeredSmartPart.PlatformObject as UserControl : this.registeredSmartPart as UserControl );
                    this.HelpExplorerView.RootControl = ( this.registeredSmartPart.IsAdapter ? this.registeredSmartPart.PlatformObject : this.registeredSmartPart );
                }
                else
                {
                    this.parentUserControl = ( this.ParentSmartPart.IsAdapter ? this.ParentSmartPart.PlatformObject as UserControl : this.ParentSmartPart as UserControl );
                    // If the parent sits inside a deck workspace, the deck view becomes the help
                    // root, so help covers the whole deck rather than one card.
                    IDeckWorkspaceView parentSmartPart = UserControlBase.GetParentSmartPart( this.parentUserControl ) as IDeckWorkspaceView;

                    if ( parentSmartPart != null )
                    {
                        this.parentUserControl = parentSmartPart as UserControl;
                    }

                    this.HelpExplorerView.RootControl = this.parentUserControl;
                }
            }
            else
            {
                Tracer.Error( TraceCategories.Default, "helpExploererView as IHelpExplorerView == null" );
            }

            // When the panel must not react to view actions, it is unhooked from both menu
            // actions, and their handlers also return early.
            if ( !this.ReactToVisibleAction )
            {
                this.extendedActionManager.RemoveActionTarget( "WorkItem", "View.KnowledgeNavigatorPanel", this );
                this.extendedActionManager.RemoveActionStatus( "WorkItem", "View.KnowledgeNavigatorPanel", this );
                this.extendedActionManager.RemoveActionTarget( "WorkItem", "Torderel.Irw.View.ShowOrHideHelpPanel", this );
                this.extendedActionManager.RemoveActionStatus( "WorkItem", "Torderel.Irw.View.ShowOrHideHelpPanel", this );
            }

            // The tool window exists only after the smart part is shown, so the flyout width check
            // below must come after Show.
            this.ToolWindowWorkspace.Show( this.helpExplorerSmartPart );

            if ( this.ToolWindow.FlyoutWidth < 10 )
            {
                // erfordert weil der Help Explorer in OnRunStarted gestartet wird. Das FlyOutWidth wird so zurueckgesetzt.
                this.ToolWindow.FlyoutWidth = 200;
            }

            // The parent may not have a form yet at this point; the Load handler repeats the
            // refresh once the view is loaded.
            this.RefreshHelpExplorerView();

            UserControl helpExplorerView = this.HelpExplorerView as UserControl;

            if ( helpExplorerView != null )
            {
                // The handler removes itself on the first Load, so the extra refresh happens only
                // once per run.
                helpExplorerView.Load += new EventHandler( OnHelpExplorerViewLoad );
            }
        }

        /// <summary>
        ///  Called each time the user control is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnHelpExplorerViewLoad( object sender, EventArgs e )
        {
            UserControl helpExplorerView = sender as UserControl;

            if ( helpExplorerView != null )
            {
                helpExplorerView.Load -= OnHelpExplorerViewLoad;
            }

            this.RefreshHelpExplorerView();
        }

        /// <summary>
        /// Updates the HelpExplorer.
        /// </summary>
        private void RefreshHelpExplorerView()
        {
            // Without a parent form there is nothing to activate help for, so the refresh does
            // nothing until the control is on a form.
            if ( this.parentUserControl != null && this.parentUserControl.ParentForm != null )
            {
                IDeckWorkspaceView parentSmartPart = UserControlBase.GetParentSmartPart( this.parentUserControl ) as IDeckWorkspaceView;

                if ( parentSmartPart != null )
                {
                    // The parent is re-resolved here because the deck workspace may only be
                    // reachable once the control is placed on its form.
                    this.parentUserControl = ( UserControl )parentSmartPart;
                    this.HelpExplorerView.RootControl = this.parentUserControl;
                }

                IHelpObjectAdapter helpObjectAdapter = this.helpManager.GetHelpObjectAdapter( this.parentUserControl );

                if ( helpObjectAdapter != null )
                {
                    // The activate event is sent for the parent form, so the help content follows
                    // the form that contains the panel.
                    helpObjectAdapter.SendObjectActivateEvent( this.parentUserControl.ParentForm );
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Registeres a smart part to recieve help.
        /// </summary>
        /// <param name="smartPart"> The smart part which should recieve help.</param>
        public void RegisterSmartPartForHelp( ISmartPart smartPart )
        {
            // Only the last registered smart part is kept; a null argument is rejected.
            Guard.ArgumentNotNull( smartPart, "smartPart" );

            this.registeredSmartPart = smartPart;
        }

        #endregion

        #region Public Actions

        /// <summary>
        /// Action for showing the help explorer windows.
        /// </summary>
        public void OnShowHelp()
        {
            // The panel is shown or activated first, then context help is requested for the active
            // smart part, falling back to the main window when no smart part is active.
            this.OnShowHelpToolWindow();
            if ( this.helpManager != null )
                this.helpManager.HelpProvider.ActivateContextHelp(
                    this.ShellWorkItem.Shell.ActiveSmartPart ?? (Object)this.ShellWorkItem.Shell.MainWindow.PlatformObject);
        }

        /// <summary>
        /// Action for switching between active or inactive the help explorer tool window.
        /// </summary>
        [ActionTarget( "View.KnowledgeNavigatorPanel" )]
        public void OnShowHelpToolWindow()
        {
            // While view actions are ignored, this also does nothing when reached through
            // OnShowHelp.
            if ( !this.reactToVisibleAction )
                return;

            if ( ( this.Status != WorkItemStatus.Terminating ) &&
                 ( this.ToolWindow != null ) )
            {
                // Theater mode is left first; otherwise the panel could be shown without being
                // visible.
                this.FireRequestUntoggleTheaterMode( this.ToolWindowHost );
                // A panel that is already visible is only activated, never hidden, unlike
                // OnShowOrHideHelp.
                if ( this.ToolWindow.Visible )
                {
                    ( this.ToolWindow.PlatformObject as Infragistics.Win.UltraWinDock.DockableControlPane ).Activate();
                }
                else
                {
                    this.ToolWindow.Show();
                }
                // Queried again so the menu state follows the new visibility.
                this.ActionManager.QueryStatus( this );
            }
        }

        /// <summary>
        /// Action for switching between active or inactive the help explorer tool window.
        /// </summary>
        [ActionTarget( "Torderel.Irw.View.ShowOrHideHelpPanel" )]
        public void OnShowOrHideHelp()
        {
            if ( !ReactToVisibleAction )
                return;

            if ( ( Status != WorkItemStatus.Terminating ) &&
                 ( ToolWindow != null ) )
            {
                this.FireRequestUntoggleTheaterMode( this.ToolWindowHost );
                if ( !this.ToolWindow.Visible )
                {
                    this.ToolWindow.Show();
                }
                else
                {
                    // Hiding sets Visible directly; the panel stays in place for the next Show.
                    this.ToolWindow.Visible = false;
                }
                ActionManager.QueryStatus( this );
            }
        }

        #endregion

        #region ActionStatus

        /// <summary>
        /// Action Status Method <see cref="IExtendedActionManager"/> for updating the state of help explorer.
        /// </summary>
        /// <param name="status">Action Status</param>
        [ActionStatus( "View.KnowledgeNavigatorPanel" )]
        public void OnActionStatusHelp( CommandStatusQueryResult status )
        {
            if( status == null )
                    return;

            // Both actions are enabled only while this use case and its parent smart part are
            // active.
            if ( ( this.IsUseCaseActive ) &&
                 ( this.IsParentSmartPartActive ) )
            {
                ActionStatusDefault.SetActive( status );
                return;
            }

            ActionStatusDefault.SetInactive( status );
        }

        /// <summary>
        /// Action Status Method <see cref="IExtendedActionManager"/> for updating the state of hide or show help explorer panel.
        /// </summary>
        /// <param name="status"> Action Status </param>
        [ActionStatus( "Torderel.Irw.View.ShowOrHideHelpPanel" )]
        public void OnActionStatusShowOrHideHelpPanel( CommandStatusQueryResult status )
        {
            if ( status == null )
                return;

            if ( ( IsUseCaseActive ) &&
                 ( IsParentSmartPartActive ) )
            {
                ActionStatusDefault.SetActive( status );
                // The checked state mirrors the panel visibility, so the menu entry works as a
                // toggle.
                status.IsChecked= IsToolWindowVisible;
                return;
            }

            ActionStatusDefault.SetInactive( status );
        }
        #endregion
    }
}
