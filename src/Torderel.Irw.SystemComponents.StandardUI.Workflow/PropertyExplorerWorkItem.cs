#region Using

using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

#endregion
namespace Torderel.Irw.SystemComponents.StandardUI.Workflow 
{
  /// <summary>
  /// The workitem that explores properties.
  /// It implements the logic of the PropertyExplorer.
  /// </summary>
  [ActionContext("WorkItem")]
  [WorkItem("Torderel.Irw.SystemComponents.StandardUI.PropertyExplorerWorkItem")]
  [TypeOptimizer]
  public sealed class PropertyExplorerWorkItem : ToolWindowExplorerWorkItemBase, IPropertyExplorerWorkItem
  {
    #region Private Members

    private readonly IExtendedActionManager extendedActionManager;

    private ISmartPart emptySmartPart;
    private IPropertyNavigatorWorkItem propertyNavigatorWorkItem;
    private bool reactToVisibleAction = true;
    private bool useArrowLinkImages = true;

    #endregion

    #region Events

    /// <summary>
    /// Event for property selection.
    /// </summary>
    public event EventHandler<PropertyExplorerSelectedPropertyEventArgs> PropertySelected;

    #endregion

    #region Public Members

    /// <summary>
    /// <para>true: React on a visible properties ToolCommand. Default value.</para>
    /// <para>false: Does not react on a visible properties ToolCommand.</para>
    /// </summary>
    public bool ReactToVisibleAction
    {
      get => reactToVisibleAction;
      set => reactToVisibleAction = value;
    }

    /// <summary>
    /// <para>true: Use arrow link images. Default value. </para>
    /// <para>false: Don't use arrow link images.</para>
    /// </summary>
    public bool UseArrowLinkImages
    {
      get => useArrowLinkImages;
      set
      {
        useArrowLinkImages = value;

        // Before the navigator exists, the value is only stored; RunPropertyExplorer pushes it to
        // the navigator later. After termination the navigator must not be touched.
        if (propertyNavigatorWorkItem != null && Status != WorkItemStatus.Terminated)
        {
          ((IPropertyNavigator)propertyNavigatorWorkItem).UseArrowLinkImages = value;
        }
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    [InjectionConstructor]
    public PropertyExplorerWorkItem([ServiceDependency] IExtendedActionManager extendedActionManager)
    {
      // The presentation key equals the action name handled by OnShowProperties, which ties the
      // panel to that command.
      DefaultPresentationKey = "View.PropertiesPanel";
      DefaultPresentationKeyResourceDataHandler = "Torderel.Framework.Resources.CommonResources";
      DefaultPresentationKeyIconResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";
      this.extendedActionManager = extendedActionManager;
      // The tool window starts pinned, not auto-hidden.
      IsToolWindowInitialPinned = true;
    }

    #endregion

    #region Protected Event Handling

    /// <summary>
    /// New Task was started: Displays the PropertyExplorer.
    /// </summary>
    protected override void OnRunStarted()
    {
      base.OnRunStarted();
      // Runs after the base start logic, so the tool window and its workspace key already exist.
      RunPropertyExplorer();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Adds a property to the property navigator work item.
    /// Adds the property to a default page.
    /// </summary>
    /// <param name="propertyPresentationKey">PresentationKey of the property in the ActionManager.</param>
    /// <param name="propertyResourceDataHandlerKey">Resources ResourceKey for the property.</param>
    /// <param name="propertySmartPart">Smart part of the property.</param>
    public void AddProperty(string propertyPresentationKey, string propertyResourceDataHandlerKey, ISmartPart propertySmartPart)
    {
      // All public members forward to the navigator and require that it has been resolved through
      // WorkItemsAdded; before that, or after termination, the cast target is null.
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");
      Guard.ArgumentNotNullOrEmptyString(propertyResourceDataHandlerKey, "propertyResourceDataHandlerKey");
      Guard.ArgumentNotNull(propertySmartPart, "propertySmartPart");

      ((IPropertyNavigator)propertyNavigatorWorkItem).AddPropertyToPage(DefaultPageKey, propertyPresentationKey, propertyResourceDataHandlerKey, propertySmartPart);
    }

    /// <summary>
    /// Adds a property to the property navigator work item.
    /// </summary>
    /// <param name="pageKey">Page key.</param>
    /// <param name="propertyPresentationKey">PresentationKey of the property in the ActionManager.</param>
    /// <param name="propertyResourceDataHandlerKey">Resources ResourceKey for the property.</param>
    /// <param name="propertySmartPart">Smart part of the property.</param>
    public void AddPropertyToPage(string pageKey, string propertyPresentationKey, string propertyResourceDataHandlerKey, ISmartPart propertySmartPart)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");
      Guard.ArgumentNotNullOrEmptyString(propertyResourceDataHandlerKey, "propertyResourceDataHandlerKey");
      Guard.ArgumentNotNull(propertySmartPart, "propertySmartPart");

      ((IPropertyNavigator)propertyNavigatorWorkItem).AddPropertyToPage(pageKey, propertyPresentationKey, propertyResourceDataHandlerKey, propertySmartPart);
    }

    /// <summary>
    /// Adds a property to the property navigator work item.
    /// Adds the property to a default page.
    /// </summary>
    /// <param name="propertyPresentationKey">PresentationKey of the property.</param>
    /// <param name="propertyResourceDataHandlerKey">Resources ResourceKey for the property.</param>
    /// <param name="propertyIconPresentationKey">PresentationKey of the property icon.</param>
    /// <param name="propertyIconResourceDataHandlerKey">Resources ResourceKey for the property icon.</param>
    /// <param name="propertySmartPart">Smart part of the property.</param>
    public void AddProperty(string propertyPresentationKey, string propertyResourceDataHandlerKey, string propertyIconPresentationKey, string propertyIconResourceDataHandlerKey, ISmartPart propertySmartPart)
    {
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");
      Guard.ArgumentNotNullOrEmptyString(propertyResourceDataHandlerKey, "propertyResourceDataHandlerKey");
      Guard.ArgumentNotNullOrEmptyString(propertyIconPresentationKey, "propertyIconPresentationKey");
      Guard.ArgumentNotNullOrEmptyString(propertyIconResourceDataHandlerKey, "propertyIconResourceDataHandlerKey");
      Guard.ArgumentNotNull(propertySmartPart, "propertySmartPart");

      ((IPropertyNavigator)propertyNavigatorWorkItem).AddPropertyToPage(DefaultPageKey, propertyPresentationKey, propertyResourceDataHandlerKey, propertyIconPresentationKey, propertyIconResourceDataHandlerKey, propertySmartPart);
    }

    /// <summary>
    /// Adds a property to the property navigator work item.
    /// </summary>
    /// <param name="pageKey">Page key.</param>
    /// <param name="propertyPresentationKey">PresentationKey of the property.</param>
    /// <param name="propertyResourceDataHandlerKey">Resources ResourceKey for the property.</param>
    /// <param name="propertyIconPresentationKey">PresentationKey of the property icon.</param>
    /// <param name="propertyIconResourceDataHandlerKey">Resources ResourceKey for the property icon.</param>
    /// <param name="propertySmartPart">Smart part of the property.</param>
    public void AddPropertyToPage(string pageKey, string propertyPresentationKey, string propertyResourceDataHandlerKey, string propertyIconPresentationKey, string propertyIconResourceDataHandlerKey, ISmartPart propertySmartPart)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");
      Guard.ArgumentNotNullOrEmptyString(propertyResourceDataHandlerKey, "propertyResourceDataHandlerKey");
      Guard.ArgumentNotNullOrEmptyString(propertyIconPresentationKey, "propertyIconPresentationKey");
      Guard.ArgumentNotNullOrEmptyString(propertyIconResourceDataHandlerKey, "propertyIconResourceDataHandlerKey");
      Guard.ArgumentNotNull(propertySmartPart, "propertySmartPart");

      ((IPropertyNavigator)propertyNavigatorWorkItem).AddPropertyToPage(pageKey, propertyPresentationKey, propertyResourceDataHandlerKey, propertyIconPresentationKey, propertyIconResourceDataHandlerKey, propertySmartPart);
    }

    /// <summary>
    /// Selects a property.
    /// </summary>
    /// <param name="propertyPresentationKey">Property presentation key.</param>
    public void SelectProperty(string propertyPresentationKey)
    {
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

      ((IPropertyNavigator)propertyNavigatorWorkItem).SelectPropertyOfPage(DefaultPageKey, propertyPresentationKey);
    }

    /// <summary>
    /// Selects a property of a specific page.
    /// </summary>
    /// <param name="pageKey">Page key.</param>
    /// <param name="propertyPresentationKey">Property presentation key.</param>
    public void SelectPropertyOfPage(string pageKey, string propertyPresentationKey)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

      ((IPropertyNavigator)propertyNavigatorWorkItem).SelectPropertyOfPage(pageKey, propertyPresentationKey);
    }

    /// <summary>
    /// Shows a page.
    /// </summary>
    /// <param name="pageKey">Page key.</param>
    public void ShowPage(string pageKey)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");

      ((IPropertyNavigator)propertyNavigatorWorkItem).ShowPage(pageKey);
    }

    /// <summary>
    /// Shows an empty page.
    /// </summary>
    public void ShowEmptyPage()
    {
      if (emptySmartPart == null)
      {
        // Created lazily, once per work item, under a unique GUID name so that it never collides
        // with another smart part. It is then reused until termination.
        emptySmartPart = SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart", this);
      }

      ToolWindowWorkspace.Show(emptySmartPart);
    }

    /// <summary>
    /// Sets the display type of the navigation tree (selection or expander mode).
    /// </summary>
    /// <param name="displayType"></param>
    public void SetDisplayType(DisplayType displayType)
    {
      // DisplayType is passed by value, so this check does not reject any value.
      Guard.ArgumentNotNull(displayType, "displayType");
      ((IPropertyNavigator)propertyNavigatorWorkItem).SetDisplayType(displayType);
    }

    /// <summary>
    /// Sets the display type of the navigation trees of all pages (selection or expander mode).
    /// </summary>
    /// <param name="displayType"></param>
    public void SetDisplayTypeOfAllPages(DisplayType displayType)
    {
      Guard.ArgumentNotNull(displayType, "displayType");
      ((IPropertyNavigator)propertyNavigatorWorkItem).SetDisplayTypeOfAllPages(displayType);
    }

    /// <summary>
    /// Sets the display type of the navigation tree of a specific page (selection or expander mode).
    /// </summary>
    /// <param name="displayType"></param>
    public void SetDisplayType(string pageKey, DisplayType displayType)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNull(displayType, "displayType");
      ((IPropertyNavigator)propertyNavigatorWorkItem).SetDisplayType(pageKey, displayType);
    }

    /// <summary>
    /// Shows the SmartParts of a selected property.
    /// </summary>
    /// <param name="smartPart">Displayed SmartPart.</param>
    public void Show(ISmartPart smartPart)
    {
      Guard.ArgumentNotNull(smartPart, "smartPart");

      ToolWindowWorkspace.Show(smartPart);
    }

    /// <summary>
    /// Sets a property visible in the dialog context.
    /// </summary>
    /// <param name="propertyPresentationKey">Property presentation key.</param>
    public void SetPropertyVisible(string propertyPresentationKey)
    {
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

      ((IPropertyNavigator)propertyNavigatorWorkItem).SetPropertyVisible(propertyPresentationKey);
    }

    /// <summary>
    /// Sets a property visible in the dialog context of a specific page.
    /// </summary>
    /// <param name="pageKey">Page key.</param>
    /// <param name="propertyPresentationKey">Property presentation key.</param>
    public void SetPropertyVisible(string pageKey, string propertyPresentationKey)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

      ((IPropertyNavigator)propertyNavigatorWorkItem).SetPropertyVisible(pageKey, propertyPresentationKey);
    }

    /// <summary>
    /// Sets a property invisible in the dialog context.
    /// </summary>
    /// <param name="propertyPresentationKey">Property presentation key.</param>
    public void SetPropertyInvisible(string propertyPresentationKey)
    {
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

      ((IPropertyNavigator)propertyNavigatorWorkItem).SetPropertyInvisible(propertyPresentationKey);
    }

    /// <summary>
    /// Sets a property invisible in the dialog context of a specific page.
    /// </summary>
    /// <param name="pageKey">Page key.</param>
    /// <param name="propertyPresentationKey">Property presentation key.</param>
    public void SetPropertyInvisible(string pageKey, string propertyPresentationKey)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

      ((IPropertyNavigator)propertyNavigatorWorkItem).SetPropertyInvisible(pageKey, propertyPresentationKey);
    }

    /// <summary>
    /// Gets the key of the default page.
    /// </summary>
    public string DefaultPageKey => ((IPropertyNavigator)propertyNavigatorWorkItem).DefaultPageKey;

    #endregion

    #region Work item Titel

    /// <summary>
    /// Set SetDisplayTypeOfAllPages
    /// </summary>
    private void SetDisplayTypeOfAllPages()
    {
      // Docking can change before the navigator is resolved or after termination has cleared it,
      // so the null check is required here.
      if (propertyNavigatorWorkItem != null)
      {
        // Docked at the bottom or in the centre, the trees use selection mode. Docked left, right
        // or floating, they use expander mode. This is reapplied whenever the dock location
        // changes.
        if (ToolWindowZoneLocation == ToolWindowZoneLocation.Bottom || ToolWindowZoneLocation == ToolWindowZoneLocation.Central)
        {
          ((IPropertyNavigator)propertyNavigatorWorkItem).SetDisplayTypeOfAllPages(DisplayType.Selection);
        }
        else
        {
          ((IPropertyNavigator)propertyNavigatorWorkItem).SetDisplayTypeOfAllPages(DisplayType.Expander);
        }
      }
    }

    #endregion

    #region Explorer Actions

    /// <summary>
    /// Raises the requestshow properties event.
    /// </summary>
    [ActionTarget("View.PropertiesPanel")]
    public void OnShowProperties()
    {
      if (!reactToVisibleAction)
      {
        return;
      }

      if (Status != WorkItemStatus.Terminated && ToolWindow != null)
      {
        // Theater mode is left first, otherwise the panel might be shown while it stays hidden.
        FireRequestUntoggleTheaterMode(ToolWindowHost);

        // A pane that is already visible is only activated, which brings it to the front. A hidden
        // pane is shown instead.
        if (ToolWindow.Visible)
        {
          var w = ToolWindow.PlatformObject as Infragistics.Win.UltraWinDock.DockableControlPane;
          w.Activate();
        }
        else
        {
          ToolWindow.Show();
        }

        // Refreshes command status, for example the checked state of the show-or-hide command,
        // after visibility has changed.
        ActionManager.QueryStatus(this);
      }
    }

    /// <summary>
    /// Raises the event OnShowOrHidePropertyPanel.
    /// </summary>
    [ActionTarget("Torderel.Irw.View.ShowOrHidePropertyPanel")]
    public void OnShowOrHidePropertyPanel()
    {
      if (!ReactToVisibleAction)
      {
        return;
      }

      if (Status != WorkItemStatus.Terminated && ToolWindow != null)
      {
        FireRequestUntoggleTheaterMode(ToolWindowHost);

        // Toggles visibility; hiding sets Visible to false rather than closing the pane.
        if (!ToolWindow.Visible)
        {
          ToolWindow.Show();
        }
        else
        {
          ToolWindow.Visible = false;
        }
        ActionManager.QueryStatus(this);
      }
    }

    /// <summary>
    /// Raises the queryshow properties event.
    /// </summary>
    [ActionStatus("View.PropertiesPanel")]
    public void OnActionStatusProperties(CommandStatusQueryResult status)
    {
      if (status == null)
      {
        return;
      }

      // Both commands are enabled only while the use case and the parent smart part are active.
      if (IsUseCaseActive && IsParentSmartPartActive)
      {
        ActionStatusDefault.SetActive(status);
      }
      else
      {
        ActionStatusDefault.SetInactive(status);
      }
    }

    /// <summary>
    /// Implementation of the status query handler.
    /// </summary>
    /// <param name="status">Status object.</param>
    [ActionStatus("Torderel.Irw.View.ShowOrHidePropertyPanel")]
    public void OnActionStatusShowOrHidePropertyPanel(CommandStatusQueryResult status)
    {
      if (status == null)
      {
        return;
      }

      if (IsUseCaseActive && IsParentSmartPartActive)
      {
        ActionStatusDefault.SetActive(status);
        // The menu check mark reflects the current visibility of the panel.
        status.IsChecked = IsToolWindowVisible;
      }
      else
      {
        ActionStatusDefault.SetInactive(status);
      }
    }

    #endregion

    #region Event Handling

    /// <summary>
    /// OnBuiltUp Event.
    /// </summary>
    /// <param name="id">Id of the workitem.</param>
    public override void OnBuiltUp(string id)
    {
      // The subscription must exist before base.OnBuiltUp runs, so that the Added event for this
      // work item is not missed.
      Parent.WorkItems.Added += WorkItemsAdded;
      base.OnBuiltUp(id);
    }

    private void WorkItemsAdded(object sender, DataEventArgs<WorkItem> e)
    {
      if (e.Data.Equals(this))
      {
        Parent.WorkItems.Added -= WorkItemsAdded;
        // The navigator is looked up only once this work item is itself in the parent's
        // collection. The handler unsubscribes first so that later additions to the parent do not
        // trigger the lookup again. If the lookup fails, the failure is only traced, and later
        // calls that use the navigator will throw.
        propertyNavigatorWorkItem = Services.Get<IWorkItemManager>().GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.PropertyNavigatorWorkItem") as IPropertyNavigatorWorkItem;
        if (propertyNavigatorWorkItem == null)
        {
          Tracer.Critical(TraceCategories.Default, "PropertyNavigatorWorkItem == null!!");
        }
      }
    }

    /// <summary>
    /// Terminated event.
    /// </summary>
    protected override void OnTerminated()
    {
      propertyNavigatorWorkItem = null;
      // Dropping the navigator makes every later public call that casts it fail, so no caller may
      // use this work item after termination. Clearing PropertySelected releases subscribers
      // before the base class tears the work item down.
      emptySmartPart = null;
      PropertySelected = null;
      base.OnTerminated();
    }

    /// <summary>
    /// Zone changed event.
    /// </summary>
    protected override void OnToolWindowDockedLocationChanged()
    {
      // Updates the tree layout before the base class handles the zone change.
      SetDisplayTypeOfAllPages();
      base.OnToolWindowDockedLocationChanged();
    }

    /// <summary>
    /// Proeprty Selected Event.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">PropertyExplorerSelectedPropertyEventArgs</param>
    private void PropertyNavigatorWorkItemPropertySelected(object sender, PropertyNavigatorSelectedPropertyEventArgs e)
    {
      // The navigator's event is re-raised with this work item as the sender and the same page and
      // property keys.
      PropertySelected?.Invoke(this, new PropertyExplorerSelectedPropertyEventArgs(e.PageKey, e.PropertyPresentationKey));
    }

    #endregion

    #region Private Utility Code

    /// <summary>
    /// Runs the PropertyExplorer.
    /// </summary>
    private void RunPropertyExplorer()
    {
      Tracer.Information(TraceCategories.Default, "PropertyExplorerWorkItem: RunPropertyExplorer");
      // Applies the dock-dependent display type before the navigator runs. This relies on
      // WorkItemsAdded having already set propertyNavigatorWorkItem; the call itself is skipped
      // while it is null, but the lines after it would throw.
      SetDisplayTypeOfAllPages();
      // The navigator shows its smart parts in this panel's tool window workspace, so the
      // workspace key must be set before Run.
      propertyNavigatorWorkItem.DefaultWorkspaceKey = ToolWindowWorkspaceKey;
      propertyNavigatorWorkItem.PropertySelected += PropertyNavigatorWorkItemPropertySelected;
      ((IPropertyNavigator)propertyNavigatorWorkItem).UseArrowLinkImages = UseArrowLinkImages;

      propertyNavigatorWorkItem.Run();

      // When visible actions are turned off before the run, the menu handlers are unregistered as
      // well. Setting ReactToVisibleAction afterwards does not re-register them; the early returns
      // in the handlers only cover the case where the flag changes later.
      if (!ReactToVisibleAction)
      {
        extendedActionManager.RemoveActionTarget("WorkItem", "View.PropertiesPanel", this);
        extendedActionManager.RemoveActionStatus("WorkItem", "View.PropertiesPanel", this);
        extendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.View.ShowOrHidePropertyPanel", this);
        extendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.View.ShowOrHidePropertyPanel", this);
      }
    }

    #endregion
  }
}
