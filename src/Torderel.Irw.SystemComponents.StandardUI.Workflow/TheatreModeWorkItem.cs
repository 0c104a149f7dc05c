/*
 * Switches one tool window host between normal MDI display and theatre mode through a content area
 * optimizer service. Run stores the host and then starts the work item. On run start the service
 * is created from the type catalog, and the action manager re-queries action status. The
 * "Window.HidePanel" action both performs the toggle and reports its status. An untoggle event
 * leaves theatre mode only when it names this work item's host.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
  using System;
  using System.ComponentModel.Design;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Forms;

  using Torderel.Framework;
  using Torderel.Framework.ActionModel;
  using Torderel.Framework.Diagnostics;
  using Torderel.Framework.EventModel;
  using Torderel.Framework.ObjectBuilder;
  using Torderel.Framework.Windows.Controls.Interface;
  using Torderel.Framework.ServiceModel;
  using Torderel.Framework.WorkItemModel;

  using Torderel.Framework.Collections;
  using Torderel.Irw.Kernel;
  using Torderel.Irw.Kernel.Misc;
  using Torderel.Irw.SystemComponents.StandardUI.Interface;
  using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
  using Torderel.Framework.PresentationModel.ToolWindows;
  using Torderel.Framework.MicroParts.ContentAreaOptimizer;

  /// <summary>
  /// Diese Workspace ermmglicht das Umschalten zwischen Desktop-Modus (normale MDI-Anzeige) und Theatermodus (Anzeige des aktiven Kindfenster im exklusiven MDI-Fenster). 
  /// </summary>
  [WorkItem("Torderel.Irw.SystemComponents.StandardUI.TheatreModeWorkItem")]
  [ActionContext("WorkItem")]
  [TypeOptimizer]
  public sealed class TheatreModeWorkItem: WorkItemBase, ITheatreModeWorkItem
  {
    #region Fields
    private readonly ITypeCatalog typeCatalog;
    /// <summary>
    /// Stays null when the type catalog has no registered optimizer type, so every caller checks it
    /// before use.
    /// </summary>
    private IContentAreaOptimizerService contentAreaOptimizerService;
    /// <summary>
    /// Set by Run before base.Run, so the host is already present when the status query in
    /// OnRunStarted runs.
    /// </summary>
    private IToolWindowHost toolWindowHost;

    #endregion

    [InjectionConstructor]
    public TheatreModeWorkItem( [ServiceDependency] ITypeCatalog typeCatalog )
    {
      this.typeCatalog = typeCatalog;
    }

    public void Run( IToolWindowHost twh )
    {
      Guard.ArgumentNotNull( twh, "twh" );
      this.toolWindowHost = twh;
      // Called after the host is stored, because the run-start handling reads the host.
      base.Run();
    }

    /// <summary>
    /// OnRunStarted
    /// </summary>
    protected override void OnRunStarted()
    {
      base.OnRunStarted();
      this.AddNewContentAreaOptimizer();
      // Runs after the service exists, so the reported status of "Window.HidePanel" reflects the
      // new service.
      base.ActionManager.QueryStatus( this );
    }

    [ActionTarget( "Window.HidePanel" )]
    public void OnToggleTheatreMode()
    {
      if( base.Status != WorkItemStatus.Terminated && (this.contentAreaOptimizerService != null) && (this.toolWindowHost != null) )
      {
        ToggleTheatreMode();
      }
    }

    [ActionStatus( "Window.HidePanel" )]
    public void ToggleTheatreModeActionStatus( CommandStatusQueryResult status )
    {
      if( base.Status != WorkItemStatus.Terminated )
      {
        // Resets the status to inactive first, so the action stays disabled when the service or
        // host is missing.
        ActionStatusDefault.SetInactive( status );
       
        if( (this.contentAreaOptimizerService != null) && (this.toolWindowHost != null) )
        {
          status.Executable = this.contentAreaOptimizerService.CanToggleTheaterMode( this.toolWindowHost );
          if( this.contentAreaOptimizerService.IsTheaterMode )
          {
            status.IsChecked = true;
          }
          else
          {
            status.IsChecked = false;
          }
        }
      }
    }

    [EventSubscription( "topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode", ThreadOption.UserInterface )]
    public void OnRequestUntoggleTheaterMode( object sender, DataEventArgs< RequestUntoggleTheaterModeEventArgs > eventArgs )
    {
      if( (base.Status != WorkItemStatus.Terminated) && (eventArgs != null) && (eventArgs.Data != null) )
      {
        // Requests for other hosts are ignored; only the host passed to Run matches.
        if( (this.toolWindowHost != null) && (this.contentAreaOptimizerService != null) && this.toolWindowHost.Equals( eventArgs.Data.ToolWindowHost ) )
          {
          // Only leaves theatre mode; this request never switches theatre mode on.
          if( this.contentAreaOptimizerService.IsTheaterMode )
            {
            this.ToggleTheatreMode();
            }
          }
        }
    }
      
    private void AddNewContentAreaOptimizer()
    {
      // A null result leaves the service unset, and the toggle action then stays inactive.
      Type registeredType = this.typeCatalog.GetRegisteredType( typeof( IContentAreaOptimizerService ) );
      if( registeredType != null )
      {
        this.contentAreaOptimizerService = base.Services.AddNew( registeredType, typeof( IContentAreaOptimizerService ) ) as IContentAreaOptimizerService;
      }
    }

    private void ToggleTheatreMode()
    {
      if( this.toolWindowHost != null )
      {
        // If the hosting container is not a WinForms Control, the toggle still runs but without
        // suppressing redraw.
        var ctrl = this.toolWindowHost.HostingContainer as System.Windows.Forms.Control;
        try
        {
          if( ctrl != null )
          {
            // Locks window painting and defers layout while the service rearranges windows, so
            // intermediate states are not drawn.
            NativeHelpers.LockWindowUpdate( ctrl.Handle );
            ctrl.SuspendLayout();
          }
          this.contentAreaOptimizerService.ToggleTheaterMode( this.toolWindowHost );
        }
        finally
        {
          if( ctrl != null )
          {
            // Runs in finally, so painting is unlocked and layout resumed even if the toggle
            // throws.
            NativeHelpers.LockWindowUpdate( IntPtr.Zero );
            ctrl.ResumeLayout();
          }
        }
      }
    }
  }
}
