/*
 * Drives the application's standard status bar. When the run starts, it fetches a standard status
 * bar work item, configures it from the setup entry that matches the application profile, and runs
 * it in the shell workspace. After that, event subscriptions on the UI thread forward wait-symbol,
 * progress, business-info and use-case-info changes to it, and most handlers act only after the
 * run has started and while this item is not terminated. Shared fields record which work item or
 * sender owns the wait symbol, the background wait symbol, the progress bar and the business info
 * text. Events from other senders are ignored until that owner stops or terminates. Use-case info
 * texts are kept per top-level work item and re-applied when the shell workspace or its active
 * view changes.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  using System;
  using Torderel.Framework.ActionModel;
  using Torderel.Framework.ConfigurationModel;
  using Torderel.Framework.EventModel;
  using Torderel.Framework.ObjectBuilder;
  using Torderel.Framework.ServiceModel;
  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Kernel;
  using Torderel.Irw.Kernel.Presentation;
  using Torderel.Irw.SystemComponents.StandardUI.Interface;
  using Torderel.Framework.Diagnostics;
  using System.Collections.Generic;
  using Torderel.Irw.Windows.Forms.ViewBinding;
  
  /// <summary>
  /// Statusleistenkomponente
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.StatusBarWorkItem", GlobalSingleton=true)]
  [ActionContext("Application")]
  public sealed class StatusBarWorkItem : ApplicationWorkItemBase, AppFrame.Interface.IStatusBarWorkItem
  {
    #region Private data members

    private readonly IMainContextManager mainContextManager;
    private readonly IWorkItemManager workItemManager;
    /// <summary>
    /// Work item that owns the business info text. While it is null, the next non-terminated
    /// WorkItem sender may claim the text.
    /// </summary>
    private WorkItem businessInfoTextWorkItem;
    /// <summary>
    /// Parent work item handed over with the current progress bar. Its Terminated event releases
    /// the progress ownership.
    /// </summary>
    private Torderel.Framework.PresentationModel.UIWorkItem progressParentWorkItem;
    /// <summary>
    /// Sender of the show-progress event that owns the progress bar. Update and stop events are
    /// acted on only when their sender equals this object.
    /// </summary>
    private object progressSender;
    private StatusBarWorkItemSetup setup;
    private IStandardStatusBarWorkItem standardStatusBar;
    /// <summary>
    /// Starts as a default StatusBarSetup, so CreateStatusBar has values to read even when no
    /// configuration is injected through Setup.
    /// </summary>
    private StatusBarSetup statusBarSetup = new StatusBarSetup();
    /// <summary>
    /// Owner of the background wait symbol. A Terminated handler is attached to it so the symbol
    /// ends with its owner.
    /// </summary>
    private WorkItemBase waitSymbolForBackgroundProcessWorkItem;
    /// <summary>
    /// Owner of the foreground wait symbol. It is released by a hide event or by
    /// CheckResetWaitSymbol, because no Terminated handler is attached to it.
    /// </summary>
    private WorkItemBase waitSymbolWorkItem;
    /// <summary>
    /// Last use-case info text for each top-level work item. An entry is removed when its work item
    /// raises Terminated.
    /// </summary>
    private readonly Dictionary<WorkItemBase, string> useCaseInfoDictionary = new Dictionary<WorkItemBase, string>();
    /// <summary>
    /// Starts true and becomes false only when the stored shell workspace is deactivated. While it
    /// is false, SetUseCaseInfoText writes nothing.
    /// </summary>
    private bool shellWorkspaceActive = true;
  	/// <summary>
  	/// Resolved in CreateStatusBar. It is compared with event senders and is used to find the
  	/// active view.
  	/// </summary>
  	private Torderel.Framework.PresentationModel.Workspaces.IShellWorkspace shellWorkspace;

    #endregion

    #region Constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="workItemManager">Persistenzobjekt/Workitem-Manager</param>
    /// <param name="mainContextManager">Massgeblicher Kontext</param>
    [InjectionConstructor]
    public StatusBarWorkItem([ServiceDependency] IWorkItemManager workItemManager, [ServiceDependency] IMainContextManager mainContextManager)
    {
      this.workItemManager = workItemManager;
      this.mainContextManager = mainContextManager;
    }

    #endregion

    /// <summary>
    /// Aktuellen Setup für Statusbar-Komponente
    /// </summary>
    [ConfigurationDependency(typeof(StatusBarWorkItemSetup), NotPresentBehavior=NotPresentBehavior.Ignore)]
    public StatusBarWorkItemSetup Setup
    {
      get
      {
        return setup;
      }

      set
      {
        setup = value;
        // CreateStatusBar reads statusBarSetup only when the run starts, so a Setup assigned after
        // that does not reconfigure a status bar that is already running.
        statusBarSetup = GetApplicationProfileDependentStatusBar(setup);
      }
    }

    /// <summary>
    /// Returns the first StatusBarSetups entry whose ApplicationProfile equals
    /// ApplicationInstance.Profile, ignoring case. For example, with entries "Admin" then "ADMIN"
    /// and profile "admin", the first entry wins. Entries with an empty profile never match.
    /// </summary>
    private static StatusBarSetup GetApplicationProfileDependentStatusBar(StatusBarWorkItemSetup statusBarWorkItemSetup)
    {
      StatusBarSetup setupItem = null;
      if (statusBarWorkItemSetup != null)
      {
        foreach (StatusBarSetup statusBarSetupItem in statusBarWorkItemSetup.StatusBarSetups)
        {
          if (!string.IsNullOrEmpty(statusBarSetupItem.ApplicationProfile) &&
              (statusBarSetupItem.ApplicationProfile.Equals(ApplicationInstance.Profile, StringComparison.OrdinalIgnoreCase)))
          {
            setupItem = statusBarSetupItem;
            break;
          }
        }
      }

      // A null setup, or one with no matching entry, falls back to a default StatusBarSetup, so
      // the caller never receives null.
      if (setupItem == null)
      {
        setupItem = new StatusBarSetup();
      }

      return setupItem;
    }

    /// <summary>
    /// RunStarted
    /// </summary>
    protected override void OnRunStarted()
    {
      base.OnRunStarted();

      // Runs after the base start has finished, so the Workspaces lookup inside CreateStatusBar
      // happens on a started work item.
      CreateStatusBar();
    }

    #region IStandardStatusBarWorkItem member

    public WorkItemBase WaitSymbolWorkItem
    {
      get
      {
        return waitSymbolWorkItem;
      }
    }

    public WorkItemBase WaitSymbolForBackgroundProcessWorkItem
    {
      get
      {
        return waitSymbolForBackgroundProcessWorkItem;
      }
    }

    public object ProgressSender
    {
      get
      {
        return progressSender;
      }
    }

    public Torderel.Framework.PresentationModel.UIWorkItem ProgressParentWorkItem
    {
      get
      {
        return progressParentWorkItem;
      }
    }

    #endregion

    /// <summary>
    /// Erstellen der StatusBar
    /// </summary>
    private void CreateStatusBar()
    {
      // Reuses a status bar fetched earlier. If the fetched work item does not implement
      // IStandardStatusBarWorkItem, the cast yields null and the configuration below is skipped.
      if (standardStatusBar == null)
      {
        standardStatusBar = this.workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBarWorkItem") as IStandardStatusBarWorkItem;
      }

      if (standardStatusBar != null)
      {
        // The cast yields null if the workspace under this key is not a shell workspace. The
        // use-case handlers then never match it, and ReactivateUseCaseInfo does nothing.
        shellWorkspace = Workspaces["Torderel.Irw.ShellWorkspace"] as Torderel.Framework.PresentationModel.Workspaces.IShellWorkspace;     
        
        standardStatusBar.StatusBarHostKey = "Torderel.Irw.StandardStatusBarHost";
        standardStatusBar.StatusBarKey = "Torderel.Irw.StandardStatusBar";
        standardStatusBar.ShowCurrencyInfo = statusBarSetup.ShowCurrencyInfo;
        standardStatusBar.ShowBusinessInfo = statusBarSetup.ShowBusinessInfo;
        standardStatusBar.ShowDataPath = statusBarSetup.ShowDataPath;
        standardStatusBar.ShowProgressBarPossible = statusBarSetup.ShowProgressBarPossible;
        standardStatusBar.ShowUseCaseInfo = statusBarSetup.ShowUseCaseInfo;
        standardStatusBar.ShowUserInfo = statusBarSetup.ShowUserInfo;
        standardStatusBar.ShowWaitSymbolForBackgroundProcessPossible = statusBarSetup.ShowWaitSymbolForBackgroundProcessPossible;
        standardStatusBar.ShowWaitSymbolPossible = statusBarSetup.ShowWaitSymbolPossible;
        // These flags are turned off. The wait-symbol, progress and use-case events are instead
        // handled by this class, which applies its ownership checks before forwarding them.
        standardStatusBar.SubscribeToChangeUseCaseInfoEvent = false;
        standardStatusBar.SubscribeToProgressEvents = false;
        standardStatusBar.SubscribeToChangeWaitSymbolEvent = false;
        standardStatusBar.SubscribeToChangeWaitSymbolForBackgroundProcessEvent = false;
        standardStatusBar.Context = mainContextManager.MainContext;
        // Run is called only after every property above has been assigned, so the status bar
        // starts with the final configuration and context.
        standardStatusBar.Run(shellWorkspace);

        if (ApplicationInstance.IsServiceMode && standardStatusBar.ShowUserInfo)
        {
          // The suffix is appended only when user info is shown, and only once per creation of the
          // status bar.
          standardStatusBar.UserInfo += "_ServiceModus";
        }

        // Shows a wait symbol with this item as sender from the moment the bar exists.
        // OnShellInitCompleted hides it again.
        standardStatusBar.ChangeWaitSymbol(this, new WaitSymbolEventArgs(true, "Bitte warten..."));
        standardStatusBar.StatusBar.Visible = true;
      }
    }

    /// <summary>
    /// ShellInitCompleted subscription. Die WaitSymbol wird beendet.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs-Parameter</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.ShellInitCompleted", ThreadOption = ThreadOption.UserInterface)]
    public void OnShellInitCompleted(object sender, EventArgs e)
    {
      // The hide is sent with this item as sender, which matches the show issued in
      // CreateStatusBar.
      if (Status != WorkItemStatus.Terminated && IsRunStarted && standardStatusBar != null)
      {
        standardStatusBar.ChangeWaitSymbol(this, new WaitSymbolEventArgs(false));
      }
    }

    /// <summary>
    /// MdiShell-ChangesOccured subscription. Erneute Setzung der UseCaseInfo.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs-Parameter</param>
    [EventSubscription("topic://Torderel.Framework.PresentationModel/StandardShellMdiTabChangesOccured", ThreadOption=ThreadOption.UserInterface)]
    public void OnStandardShellMdiTabChangesOccured(object sender, EventArgs e)
    {
      // Reacts only to tab changes of its own shell workspace. Tab events from other shells are
      // ignored.
      if (sender == this.shellWorkspace)
      {
        if (standardStatusBar != null)
        {
          ReactivateUseCaseInfo();
        }
      }
    }

    /// <summary>
    /// ShellWorspace wurde aktiviert. Erneute Setzung der UseCaseInfo.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs-Parameter</param>
    [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated", ThreadOption=ThreadOption.UserInterface)]
    public void OnShellWorkspaceActivated(object sender, Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs e)
    {
      // The active flag is set only for the stored shell workspace, but the use-case text is
      // re-evaluated for any shell workspace that becomes active.
      Torderel.Framework.PresentationModel.Workspaces.IShellWorkspace workspace = sender as Torderel.Framework.PresentationModel.Workspaces.IShellWorkspace;
      if (workspace != null)
      {
        if (workspace == this.shellWorkspace)
        {
          this.shellWorkspaceActive = true;
        }
        ReactivateUseCaseInfo();
      }
    }
    
    /// <summary>
    /// ShellWorkspace wurde deaktiviert.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs-Parameter</param>
    [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Deativated", ThreadOption=ThreadOption.UserInterface)]
    public void OnShellWorkspaceDeactivated(object sender, Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs e)
    {
      Torderel.Framework.PresentationModel.Workspaces.IShellWorkspace workspace = sender as Torderel.Framework.PresentationModel.Workspaces.IShellWorkspace;
      if (workspace != null)
      {
        // Deactivating any other shell workspace leaves the flag unchanged.
        if (workspace == this.shellWorkspace)
        {
          this.shellWorkspaceActive = false;
        }
      }
    }       

    /// <summary>
    /// MainContext changed subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChanged", ThreadOption=ThreadOption.UserInterface)]
    public void OnMainContextChanged(object sender, DataEventArgs<MainContextChangedEventArgs> e)
    {
      // A null event argument throws. A null Data is silently ignored.
      Guard.ArgumentNotNull(e, "e");
      
      if (IsRunStarted && (Status != WorkItemStatus.Terminated) && e.Data != null)
      {
        // Passes only the new context on to the inherited child refresh.
        RefreshChildWorkItemsBecauseOfContextChanged(e.Data.NewContext);
      }
    }    

    /// <summary>
    /// ChangeShellStatusBarUseCaseInfoText subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.ChangeShellStatusBarUseCaseInfoText", ThreadOption=ThreadOption.UserInterface)]
    public void OnChangeShellStatusBarUseCaseInfoText(object sender, DataEventArgs<string> e)
    {
      Guard.ArgumentNotNull(e, "e");
      
      if (IsRunStarted && (Status != WorkItemStatus.Terminated) && standardStatusBar != null)
      {
        string useCaseInfoText = e.Data;
        if (useCaseInfoText != null)
        {
          // The text is stored under the sender's top-level work item, so it can be restored when
          // that use case is activated again. If no work item can be derived from the sender, the
          // text is shown directly and not stored.
          WorkItemBase topWorkItem = GetTopLevelWorkItemFromObject(sender);
          if (topWorkItem != null)
          {
            this.RegisterTopLevelWorkItemForUseCaseInfo(topWorkItem, useCaseInfoText);
            // This write happens only while the shell workspace is active. Otherwise the text is
            // merely stored for later re-activation.
            this.SetUseCaseInfoText(topWorkItem);
          }
          else
          {
            this.SetUseCaseInfoText(useCaseInfoText);
          }
        }
      }
    }

    /// <summary>
    /// ChangeShellStatusBarBusinessInfoText subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>   
    [EventSubscription("topic://Torderel.Irw.Kernel.ChangeShellStatusBarBusinessInfoText", ThreadOption=ThreadOption.UserInterface)]
    public void OnChangeShellStatusBarBusinessInfoText(object sender, DataEventArgs<string> e)
    {
      Guard.ArgumentNotNull(e, "e");

      if (IsRunStarted && (Status != WorkItemStatus.Terminated) && standardStatusBar != null)
      {
        string businessInfoText = e.Data;
        if (businessInfoText != null)
        {
          // Only a non-terminated WorkItem may set the text. For example, if A sets "x" and then B
          // sends "y", B is ignored until A terminates, which clears the text and lets B claim it.
          WorkItem businessInfoWorkItem = sender as WorkItem;
          if ((businessInfoWorkItem != null) && (businessInfoWorkItem.Status != WorkItemStatus.Terminated))
          {
            if ((businessInfoTextWorkItem == null) || businessInfoWorkItem.Equals(businessInfoTextWorkItem))
            {              
              // When the owner sends again, the handler is detached and re-attached, so the owner
              // stays subscribed exactly once.
              RegisterBusinessInfoTextWorkITem(businessInfoWorkItem);
              standardStatusBar.BusinessInfo = businessInfoText;
            }
          }
        }
      }
    }

    /// <summary>
    /// UseCaseActivated subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.UseCaseActivated", ThreadOption=ThreadOption.UserInterface)]
    public void OnUseCaseActivated(object sender, EventArgs e)
    {
      WorkItemBase useCaseWorkItem = sender as WorkItemBase;
      if (useCaseWorkItem != null && standardStatusBar != null)
      {
        // A use case with no stored text clears the field, so the previous use case's text does
        // not remain visible.
        if (!useCaseInfoDictionary.ContainsKey(useCaseWorkItem))
        {
          SetUseCaseInfoText(string.Empty);
        }
        else
        {
          SetUseCaseInfoText(useCaseInfoDictionary[useCaseWorkItem]);
        }
      }
    }

    /// <summary>
    /// ChangeShellStatusBarWaitSymbol subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.ChangeShellStatusBarWaitSymbol", ThreadOption=ThreadOption.UserInterface)]
    public void OnChangeStatusBarWaitSymbol(object sender, DataEventArgs<WaitSymbolEventArgs> e)
    {
      Guard.ArgumentNotNull(e, "e");

      if (IsRunStarted && (Status != WorkItemStatus.Terminated) && standardStatusBar != null && sender != null)
      {
        WaitSymbolEventArgs waitSymbolArgs = e.Data;
        if (waitSymbolArgs != null)
        {
          // While an owner exists, a sender that resolves to a different work item is dropped. A
          // sender that resolves to no work item at all still passes through.
          if (waitSymbolWorkItem != null)
          {
            WorkItemBase syncWorkItem = GetWorkItemFromObject(sender);
            if (syncWorkItem!=null && !syncWorkItem.Equals(waitSymbolWorkItem))
            {
              // bereits eine WaitSymbol aktiv...
              return;
            }
          }

          // A show request while an owner already exists changes nothing. Only the first show
          // claims the symbol.
          if (waitSymbolArgs.Show)
          {
            if (waitSymbolWorkItem == null)
            {
              // The sender's direct work item becomes the owner. The symbol is keyed to that work
              // item when it is running, and to the raw sender otherwise.
              waitSymbolWorkItem = GetWorkItemFromObject(sender);
              if (waitSymbolWorkItem!=null && waitSymbolWorkItem.Status != WorkItemStatus.Terminated)
              {
                // WorkItem hat eine ID. Daher können wir den Item abbrechen...
                standardStatusBar.ChangeWaitSymbol(waitSymbolWorkItem, waitSymbolArgs);
              }
              else
              {
                standardStatusBar.ChangeWaitSymbol(sender, waitSymbolArgs);
              }
            }
          }
          else
          {
            // Hiding releases the ownership, so the next show from any sender can claim the
            // symbol.
            if (waitSymbolWorkItem != null)
            {
              // WorkItem hat eine ID. Daher können wir den Item abbrechen...
              standardStatusBar.ChangeWaitSymbol(waitSymbolWorkItem, waitSymbolArgs);
              waitSymbolWorkItem = null;
            }
            else
            {
              standardStatusBar.ChangeWaitSymbol(sender, waitSymbolArgs);
            }
          }
        }
      }
    }   

    /// <summary>
    /// ChangeShellStatusBarWaitSymbolForBackgroundProcess subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.ChangeShellStatusBarWaitSymbolForBackgroundProcess", ThreadOption=ThreadOption.UserInterface)]
    public void OnChangeStatusBarWaitSymbolForBackgroundProcess(object sender, DataEventArgs<WaitSymbolEventArgs> e)
    {
      Guard.ArgumentNotNull(e, "e");

      if (IsRunStarted && (Status != WorkItemStatus.Terminated) && standardStatusBar != null && sender != null)
      {
        WaitSymbolEventArgs waitSymbolArgs = e.Data;
        if (waitSymbolArgs != null)
        {
          // Same ownership check as for the foreground wait symbol, but against the background
          // owner.
          if (waitSymbolForBackgroundProcessWorkItem != null)
          {
            WorkItemBase syncWorkItem = GetWorkItemFromObject(sender);
            if (syncWorkItem!=null && !syncWorkItem.Equals(waitSymbolForBackgroundProcessWorkItem))
            {
              // bereits eine WaitSymbol aktiv...
              return;
            }
          }

          if (waitSymbolArgs.Show)
          {
            if (waitSymbolForBackgroundProcessWorkItem == null)
            {
              // Works like the foreground symbol. In addition, the owner's Terminated event is
              // subscribed, so the symbol is hidden if the owner ends without sending a hide.
              waitSymbolForBackgroundProcessWorkItem = GetWorkItemFromObject(sender);
              if ((waitSymbolForBackgroundProcessWorkItem!=null)&&(waitSymbolForBackgroundProcessWorkItem.Status != WorkItemStatus.Terminated))
              {
                // WorkItem hat eine ID. Daher können wir den Item abbrechen...
                waitSymbolForBackgroundProcessWorkItem.Terminated += OnWaitSymbolForBackgroundProcessWorkItemTerminated;
                standardStatusBar.ChangeWaitSymbolForBackgroundProcess(waitSymbolForBackgroundProcessWorkItem, waitSymbolArgs);
              }
              else
              {
                standardStatusBar.ChangeWaitSymbolForBackgroundProcess(sender, waitSymbolArgs);
              }
            }
          }
          else
          {
            // Only the ownership field is cleared here. The Terminated handler stays attached, and
            // OnWaitSymbolForBackgroundProcessWorkItemTerminated ignores it later because the
            // owner no longer matches.
            if (waitSymbolForBackgroundProcessWorkItem != null)
            {
              // WorkItem hat eine ID. Daher können wir den Item abbrechen...
              standardStatusBar.ChangeWaitSymbolForBackgroundProcess(waitSymbolForBackgroundProcessWorkItem, waitSymbolArgs);
              waitSymbolForBackgroundProcessWorkItem = null;
            }
            else
            {
              standardStatusBar.ChangeWaitSymbolForBackgroundProcess(sender, waitSymbolArgs);
            }
          }
        }
      }
    }

    /// <summary>
    /// OnWaitSymbolForBackgroundProcessWorkItemTerminated
    /// </summary>
    /// <param name="sender">Sender (WorkItem)</param>
    /// <param name="e">Eventargs</param>
    private void OnWaitSymbolForBackgroundProcessWorkItemTerminated(object sender, EventArgs e)
    {
      // Terminations of anything other than the current background owner are ignored.
      WorkItemBase syncWorkItem = sender as WorkItemBase;
      if ((syncWorkItem != null) &&(syncWorkItem.Equals(waitSymbolForBackgroundProcessWorkItem)))
      {
        // Beende WaitSymbol und lösche Verlinkung auf WorkItem
        standardStatusBar.ChangeWaitSymbolForBackgroundProcess(waitSymbolForBackgroundProcessWorkItem, new WaitSymbolEventArgs(false, string.Empty));
        // The handler is detached before the field is cleared, so this owner cannot trigger the
        // handler again.
        waitSymbolForBackgroundProcessWorkItem.Terminated -= OnWaitSymbolForBackgroundProcessWorkItemTerminated;
        waitSymbolForBackgroundProcessWorkItem = null;
      }
    }     

    /// <summary>
    /// Hides the foreground wait symbol when the deactivated or terminated work item is, or
    /// contains, the owner. This stops a symbol started by a child of a closing use case from
    /// staying visible.
    /// </summary>
    private void CheckResetWaitSymbol(object sender)
    {
      WorkItemBase useCaseWorkItem = sender as WorkItemBase;
      if ((useCaseWorkItem != null) && 
          (WorkItemBase.IsOrContainsItem(useCaseWorkItem, waitSymbolWorkItem)) &&
          (standardStatusBar != null) &&
          ((Status != WorkItemStatus.Terminated)))
      {
        // aktualisiere WaitSymbol
        standardStatusBar.ChangeWaitSymbol(waitSymbolWorkItem, new WaitSymbolEventArgs(false, string.Empty));
        // Clearing the owner lets the next show request from any sender claim the symbol.
        waitSymbolWorkItem = null;
      }
    }
    
    /// <summary>
    /// UseCaseDeactivated subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.UseCaseDeactivated", ThreadOption=ThreadOption.UserInterface)]
    public void OnUseCaseDeactivated(object sender, EventArgs e)
    {
      // Deactivation uses the same release rule as termination.
      CheckResetWaitSymbol(sender);
    } 
    
    /// <summary>
    /// WorkItem-Terminated subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.TopLevelWorkItemTerminated", ThreadOption=ThreadOption.UserInterface)]
    public void OnTopLevelWorkItemTerminated(object sender, EventArgs e)
    {
      CheckResetWaitSymbol(sender);
    }    

    /// <summary>
    /// ShowShellStatusBarProgress subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.ShowShellStatusBarProgress", ThreadOption=ThreadOption.UserInterface)]    
    public void OnShowStatusBarProgress(object sender, DataEventArgs<StatusBarProgressShowArgs> e)
    {
      Guard.ArgumentNotNull(sender, "sender");
      Guard.ArgumentNotNull(e, "e");

      if (IsRunStarted && (Status != WorkItemStatus.Terminated) && standardStatusBar != null)
      {
        // The first sender claims the progress bar. Later shows are accepted only from that same
        // sender. For example, when sender S owns the bar, a show from T is ignored until S stops
        // it or the parent terminates.
        if (progressSender == null || sender.Equals(progressSender))
        {
          progressSender = sender;
          StatusBarProgressShowArgs showProgressArgs = e.Data;
          if (showProgressArgs != null)
          {
            progressParentWorkItem = showProgressArgs.ParentWorkItem;
            // The parent's termination releases the progress ownership even if no stop event
            // arrives.
            progressParentWorkItem.Terminated += OnProgressParentWorkItemTerminated;
            standardStatusBar.ShowProgressBar(showProgressArgs);
          }
        }
      }
    }

    /// <summary>
    /// OnProgressParentWorkItemTerminated
    /// </summary>
    /// <param name="sender">Sender (WorkItem)</param>
    /// <param name="e">Eventargs</param>
    private void OnProgressParentWorkItemTerminated(object sender, EventArgs e)
    {
      if (this.progressParentWorkItem != null)
      {
        this.progressParentWorkItem.Terminated -= this.OnProgressParentWorkItemTerminated;
        this.progressParentWorkItem = null;
      }
      
      // Only the ownership is released here. The progress bar is not stopped, and a later show
      // from any sender can take it over.
      this.progressSender = null;
    }

    /// <summary>
    /// UpdateShellStatusBarProgress subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.UpdateShellStatusBarProgress", ThreadOption=ThreadOption.UserInterface)]    
    public void OnUpdateStatusBarProgress(object sender, DataEventArgs<StatusBarProgressUpdateArgs> e)
    {
      Guard.ArgumentNotNull(sender, "sender");
      Guard.ArgumentNotNull(e, "e");

      if (IsRunStarted && (Status != WorkItemStatus.Terminated) && standardStatusBar != null)
      {
        // Updates from any sender other than the current owner are dropped.
        if (sender.Equals(progressSender))
        {
          StatusBarProgressUpdateArgs updateProgressArgs = e.Data;
          if (updateProgressArgs != null)
          {
            standardStatusBar.UpdateProgressBar(updateProgressArgs);
          }
        }
      }
    }

    /// <summary>
    /// StopShellStatusBarProgress subscription
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.StopShellStatusBarProgress", ThreadOption=ThreadOption.UserInterface)]    
    public void OnStopStatusBarProgress(object sender, EventArgs e)
    {
      Guard.ArgumentNotNull(sender, "sender");
      Guard.ArgumentNotNull(e, "e");

      if (IsRunStarted && (Status != WorkItemStatus.Terminated) && standardStatusBar != null)
      {
        if (sender.Equals(progressSender))
        {          
          // The stored parent's handler is detached before it is dropped, so its later termination
          // cannot affect a new progress owner.
          if (this.progressParentWorkItem != null)
          {
            this.progressParentWorkItem.Terminated -= this.OnProgressParentWorkItemTerminated;
          }
          this.progressParentWorkItem = null;
          // The bar is stopped before the ownership is released, so the next show from any sender
          // starts from a stopped bar.
          standardStatusBar.StopProgressBar();
          progressSender = null;
        }
      }
    }

    /// <summary>
    /// Reaktiviert die UseCaseInfo falls in der Statusleiste konfiguriert.
    /// </summary>
    private void ReactivateUseCaseInfo()
    {
      // Finds the top-level work item behind the shell's active view and shows its stored text
      // only while that use case is active. Otherwise the text is cleared. With no active view and
      // no smart parts, the text is cleared too. An active part that is not a UserControlBase
      // leaves the text unchanged.
      if (shellWorkspace != null && standardStatusBar != null)
      {
        UserControlBase activeView = this.shellWorkspace.ActiveSmartPart as UserControlBase;
        if (activeView != null)
        {
          WorkItemBase viewWorkItem = activeView.WorkItem as WorkItemBase;
          if (viewWorkItem != null)
          {
            WorkItemBase useCaseWorkItem = WorkItemBase.GetTopLevelWorkItem(viewWorkItem) as WorkItemBase;
            if (useCaseWorkItem != null)
            {
              if (useCaseInfoDictionary.ContainsKey(useCaseWorkItem) && useCaseWorkItem.IsUseCaseActive)
              {
                // Unlike SetUseCaseInfoText, this write is not gated by shellWorkspaceActive.
                standardStatusBar.UseCaseInfo = useCaseInfoDictionary[useCaseWorkItem];
              }
              else
              {
                standardStatusBar.UseCaseInfo = string.Empty;
              }
            }
          }
        }
        else if (shellWorkspace.SmartParts.Count == 0)
        {
          standardStatusBar.UseCaseInfo = string.Empty;
        }        
      }
    }

    /// <summary>
    /// Registriert einen Workitem als Use-Case
    /// </summary> 
    /// <param name="workItem">WorkItem</param>
    /// <param name="useCaseInfo">UseCase Statusbar Info</param>
    private void RegisterTopLevelWorkItemForUseCaseInfo(WorkItemBase workItem, string useCaseInfo)
    {
      // Updating an existing entry keeps the single Terminated subscription made when the entry
      // was added.
      if (useCaseInfoDictionary.ContainsKey(workItem))
      {
         useCaseInfoDictionary[workItem] = useCaseInfo;
      }
      else
      {      
        // The Terminated subscription is made only on first registration, which ties the entry's
        // lifetime to the work item.
        useCaseInfoDictionary.Add(workItem, useCaseInfo);
        workItem.Terminated += OnUseCaseInfoWorkItemTerminated;           
      }
    }

    /// <summary>
    /// Deregistriert einen Workitem als Use-Case
    /// </summary>
    /// <param name="workItem">WorkItem</param>
    private void UnregisterTopLevelWorkItemFromUseCaseInfo(WorkItemBase workItem)
    {
      // Detaches the handler together with the removal, so a removed item no longer calls back
      // into this class.
      if (useCaseInfoDictionary.ContainsKey(workItem))
      {
        this.useCaseInfoDictionary.Remove(workItem);
        workItem.Terminated -= OnUseCaseInfoWorkItemTerminated;
      }
    }

    /// <summary>
    /// OnUseCaseInfoWorkItemTerminated
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    private void OnUseCaseInfoWorkItemTerminated(object sender, EventArgs e)
    {
        WorkItemBase useCaseWorkItem = sender as WorkItemBase;
        // Termination of a registered top-level work item drops its stored text.
        this.UnregisterTopLevelWorkItemFromUseCaseInfo(useCaseWorkItem);
    }

    /// <summary>
    /// Setzt die UseCaseInfo-Information neu wenn das Item registriert ist
    /// und der ShellWorkspace aktiv ist.
    /// </summary>
    /// <param name="registeredWorkItem">WorkItem</param>
    private void SetUseCaseInfoText(WorkItemBase registeredWorkItem)
    {
      // Writes nothing unless the item is registered and the shell workspace is active.
      if ((registeredWorkItem != null) &&
          (useCaseInfoDictionary.ContainsKey(registeredWorkItem)) && 
          this.shellWorkspaceActive)
      {
          this.SetUseCaseInfoText(useCaseInfoDictionary[registeredWorkItem]);
      }
    }


    private void SetUseCaseInfoText(string useCaseInfoText)
    {
      if (this.shellWorkspaceActive)
      {
        // Every caller has already checked standardStatusBar for null.
        this.standardStatusBar.UseCaseInfo = useCaseInfoText;
      }
    }
    
    /// <summary>
    /// Bestimmt den TopLevelWorkItem anhand eines
    /// WorkItems, einer MaskenUserControl oder eines Controllers
    /// </summary>
    /// <param name="obj">Objekte, von dem das WorkItem lokalisiert werden soll</param>
    /// <returns>Ein WorkItem oder null, falls das WorkItem nicht aus dem
    /// Objekt ermittelt werden konnte.</returns>
    private static WorkItemBase GetTopLevelWorkItemFromObject(object obj)
    {
      // Tries WorkItemBase, UserControlBase and ControllerBase in that order and returns the
      // top-level work item of the first match. Any other sender type yields null.
      if (obj != null)
      {
        WorkItemBase workItem = obj as WorkItemBase;
        if (workItem != null)
        {
          return WorkItemBase.GetTopLevelWorkItem(workItem) as WorkItemBase;
        }

        UserControlBase userControl = obj as UserControlBase;
        if (userControl != null)
        {
          return WorkItemBase.GetTopLevelWorkItem(userControl.WorkItem) as WorkItemBase;
        }

        ControllerBase ctrl = obj as ControllerBase;
        if (ctrl != null)
        {
          return WorkItemBase.GetTopLevelWorkItem(ctrl.WorkItem) as WorkItemBase;
        }          
      }

      return null;
    }     

    /// <summary>
    /// Bestimmt das WorkItem anhand eines
    /// WorkItems, einer MaskenUserControl oder eines Controllers
    /// </summary>
    /// <param name="obj">Objekte, von dem das WorkItem lokalisiert werden soll</param>
    /// <returns>Ein WorkItem oder null, falls das WorkItem nicht aus dem
    /// Objekt ermittelt werden konnte.</returns>
    private static WorkItemBase GetWorkItemFromObject(object obj)
    {
      // Same type checks as GetTopLevelWorkItemFromObject, but returns the direct work item. The
      // wait-symbol ownership checks use it, so a nested work item does not count as its parent.
      if (obj != null)
      {
        WorkItemBase workItem = obj as WorkItemBase;
        if (workItem != null)
        {
          return workItem;
        }

        UserControlBase userControl = obj as UserControlBase;
        if (userControl != null)
        {
          return userControl.WorkItem as WorkItemBase;
        }

        ControllerBase ctrl = obj as ControllerBase;
        if (ctrl != null)
        {
          return ctrl.WorkItemBase;
        }          
      }

      return null;
    }     

    /// <summary>
    /// Registriert einen Workitem als Businessinfo-Text Setzer
    /// </summary> 
    /// <param name="wi">WorkItem</param>
    private void RegisterBusinessInfoTextWorkITem(WorkItem wi)
    {
      // A null work item is ignored. The previous owner's handler is detached before the owner is
      // replaced, so at most one owner is subscribed.
      if (wi != null)
      {
        if (businessInfoTextWorkItem != null)
        {
          businessInfoTextWorkItem.Terminated -= OnRegisteredBusinessInfoTextWorkItemTerminated;
          businessInfoTextWorkItem = null;
        }

        businessInfoTextWorkItem = wi;
        businessInfoTextWorkItem.Terminated += OnRegisteredBusinessInfoTextWorkItemTerminated;
      }
    }    

    /// <summary>
    /// OnRegisteredBusinessInfoTextWorkItemTerminated
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Eventargs</param>
    private void OnRegisteredBusinessInfoTextWorkItemTerminated(object sender, EventArgs e)
    {
      // The owner reference is cleared here, so another item may set the business info text
      // afterwards.
      if (businessInfoTextWorkItem != null)
      {
        // The handler is detached first, so the terminated owner is released only once.
        businessInfoTextWorkItem.Terminated -= OnRegisteredBusinessInfoTextWorkItemTerminated;
        businessInfoTextWorkItem = null;
      }
      // The text is cleared only while this item is still running and the bar exists.
      if (Status != WorkItemStatus.Terminated && standardStatusBar != null)
      {
        standardStatusBar.BusinessInfo = string.Empty;
      }
    }   

    /// <summary>
    /// OnActionTargetStandardStatusbar
    /// </summary>
    [ActionTarget("View.Statusbar")]
    public void OnActionTargetStandardStatusbar()
    {
      if ((standardStatusBar != null) && (standardStatusBar.StatusBar != null))
      {
        // Toggles the bar's visibility. The action does nothing while no status bar exists.
        standardStatusBar.StatusBar.Visible = !standardStatusBar.StatusBar.Visible;
      }
    }

    /// <summary>
    /// OnActionStatusStandardStatusbar
    /// </summary>
    /// <param name="status">Status des Actions</param>
    [ActionStatus("View.Statusbar")]
    public void OnActionStatusStandardStatusbar(CommandStatusQueryResult status)
    {
      if (status != null)
      {
        // The action is enabled and checked according to the bar's current visibility. It is
        // disabled while no status bar exists.
        if (standardStatusBar != null && standardStatusBar.StatusBar != null)
        {
          ActionStatusDefault.SetActive(status);
          status.IsChecked = standardStatusBar.StatusBar.Visible;
        }
        else
        {
          ActionStatusDefault.SetInactive(status);
        }
      }
    }

  }
}
