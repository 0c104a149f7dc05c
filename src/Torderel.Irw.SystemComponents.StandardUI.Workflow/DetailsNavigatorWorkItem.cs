/*
 * A work item that keeps named pages of details, each with its own navigator smart part, and shows
 * a detail's smart part in that page's details workspace when the detail is selected. Callers
 * register details through AddDetail or AddDetailToPage, which create pages on demand and add the
 * detail smart parts to the work item's collection. Selection requests go out as a
 * work-item-scoped publication, while OnDetailSelected handles a separate topic: it records the
 * choice, shows the smart part and raises DetailSelected. Running needs a default workspace key
 * set beforehand. Termination removes the detail smart parts and then releases the page
 * dictionary.
 */
using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
  [WorkItem("Torderel.Irw.SystemComponents.StandardUI.DetailsNavigatorWorkItem")]
  [TypeOptimizer]
  public sealed class DetailsNavigatorWorkItem : WorkItemBase, IDetailsNavigatorWorkItem
  {
    #region Members
    /// <summary>
    /// Created in RunDetailsNavigator, so it stays null before the run and ShowNoDataDetail and
    /// HideNoDataDetail do nothing until then.
    /// </summary>
    private ISmartPart noDataSmartPart;

    #region navigation
    //Workspace
    private IWorkspace workspace;
    #endregion
    #endregion Members

    #region Events
    /// <summary>
    /// Raised by OnDetailSelected with the received event args after a selection is recorded, and
    /// cleared in OnTerminated.
    /// </summary>
    public event EventHandler<DetailsNavigatorSelectedDetailEventArgs> DetailSelected;

    /// <summary>
    /// Fired by SelectDetailOfPage; this class itself handles only the DetailSelected topic, not
    /// this one.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectDetail", PublicationScope.WorkItem)]
    public event EventHandler<DetailsNavigatorSelectedDetailEventArgs> SelectDetailsEventHandler;
    #endregion

    #region fields

    // DetailsNavigatorPageItem
    private Dictionary<string, DetailsNavigatorPageItem> pageDictionary = new Dictionary<string, DetailsNavigatorPageItem>();

    #endregion

    #region Constructor
    /// <summary>
    /// Does no setup of its own; pages, workspace and smart parts are built later, on run or on
    /// first use.
    /// </summary>
    [InjectionConstructor]
    public DetailsNavigatorWorkItem()
    {
    }

    #endregion
    #region Methods
    #region WorkItemMembers
    /// <summary>
    /// The base run logic runs first, then the navigator is built.
    /// </summary>
    protected override void OnRunStarted()
    {
      base.OnRunStarted();

      RunDetailsNavigator();
    }

    /// <summary>
    /// Detail smart parts are removed before the base termination, while pageDictionary still holds
    /// their keys.
    /// </summary>
    protected override void OnTerminating(CancelEventArgs args)
    {
      this.RemoveSmartPartsFromSmartPartCollection();

      base.OnTerminating(args);
    }

    /// <summary>
    /// After this, pageDictionary is null, so any later call that reads it throws; OnDetailSelected
    /// checks Status first to avoid that.
    /// </summary>
    protected override void OnTerminated()
    {
      workspace = null;
      pageDictionary.Clear();
      pageDictionary = null;
      DetailSelected = null;
      base.OnTerminated();
    }

    void IDetailsNavigatorWorkItem.Run()
    {
      base.Run();
    }
    #endregion

    #region DetailsNavigator
    private void RunDetailsNavigator()
    {
      Tracer.Information(TraceCategories.Default, "DetailsNavigatorWorkItem: RunDetailsNavigator");

      // DefaultWorkspaceKey must be set to a non-empty key before the run; a null key throws
      // NullReferenceException on Length instead.
      if (DefaultWorkspaceKey.Length == 0)
      {
        throw new DefaultWorkspaceKeyEmptyException("RunDetailsNavigatorWorkItem");
      }

      workspace = Workspaces.Get(DefaultWorkspaceKey);

      // A key that resolves to no workspace gets its own exception, distinct from an empty key.
      if (workspace == null)
      {
        throw new DefaultWorkspaceKeyNotExistsException();
      }

      // The no-data smart part gets a fresh GUID key on every run.
      noDataSmartPart = SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.NoDataSmartPart", this);

      // The break makes this show only the page enumerated first; with no pages registered yet,
      // nothing is shown.
      foreach (var keyValue in this.pageDictionary)
      {
        this.ShowPage(keyValue.Key);
        break;
      }
    }
    #endregion

    #region Public Methods

    #region DetailsNavigator

    /// <summary>
    /// Key of the Default DetailsNavigatorPage
    /// </summary>
    public string DefaultPageKey
    {
      // Fixed key used by every overload that takes no page key.
      get { return "DefaultDetailsNavigatorPage"; }
    }

    /// <summary>
    /// SelectedDetailPresentationKey des DefaultPage
    /// </summary>
    public string SelectedDetailPresentationKey
    {
      get
      {
        // Returns an empty string when the default page has not been created yet.
        string result = "";
        if (this.pageDictionary.ContainsKey(this.DefaultPageKey))
        {
          result = this.pageDictionary[this.DefaultPageKey].SelectedDetail;
        }

        return result;
      }
    }

    public void AddDetail(string detailPresentationKey, string resourceDataHandlerKey, ISmartPart detailSmartPart)
    {
      Guard.ArgumentNotNullOrEmptyString(detailPresentationKey, "detailPresentationKey");
      Guard.ArgumentNotNullOrEmptyString(resourceDataHandlerKey, "resourceDataHandlerKey");
      Guard.ArgumentNotNull(detailSmartPart, "detailSmartPart");

      this.AddDetailToPage(DefaultPageKey, detailPresentationKey, resourceDataHandlerKey, detailSmartPart);
    }

    public void AddDetailToPage(string pageKey, string detailPresentationKey, string resourceDataHandlerKey, ISmartPart detailSmartPart)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNullOrEmptyString(detailPresentationKey, "detailPresentationKey");
      Guard.ArgumentNotNullOrEmptyString(resourceDataHandlerKey, "resourceDataHandlerKey");
      Guard.ArgumentNotNull(detailSmartPart, "detailSmartPart");

      // Looking up an unknown page key creates the page and its navigator smart part, so adding a
      // detail can also create a page.
      DetailsNavigatorPageItem page = this.GetDetailsPageItem(pageKey);
      
      // A duplicate presentation key replaces the stored entry, resource handler key and smart
      // part key included, rather than throwing.
      if (page.DetailsPresentationDictionary.ContainsKey(detailPresentationKey))
      {
        //update SmartPart
        page.DetailsPresentationDictionary[detailPresentationKey] = new DetailsChoiceItem(detailPresentationKey,
                                                                          resourceDataHandlerKey,
                                                                          detailSmartPart.Key);
        //update WorkItem SmartPart
        if (!this.SmartParts.Contains(detailSmartPart.Key))
        {
          // Adding is keyed only by smart part key; if a smart part with the same key is already
          // present, the new instance is not added.
          this.SmartParts.Add(detailSmartPart, detailSmartPart.Key);
        }
      }
      else
      {
        page.DetailsPresentationDictionary.Add(detailPresentationKey,
                                                                  new DetailsChoiceItem(detailPresentationKey,
                                                                                             resourceDataHandlerKey,
                                                                                             detailSmartPart.Key)
                                                                  );

        if (!this.SmartParts.Contains(detailSmartPart.Key))
        {
          this.SmartParts.Add(detailSmartPart, detailSmartPart.Key);
        }
      }
    }

    public void SelectDetailOfPage(string pageKey, string detailPresentationKey)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNullOrEmptyString(detailPresentationKey, "detailPresentationKey");

      // Nothing is recorded here; with no subscribers the call has no effect, and the selection is
      // stored only when OnDetailSelected receives it.
      if (this.SelectDetailsEventHandler != null)
      {
        this.SelectDetailsEventHandler(this,
                                       new DetailsNavigatorSelectedDetailEventArgs(pageKey,
                                                                                   detailPresentationKey));
      }
    }

    public void SelectDetail(string detailPresentationKey)
    {
      Guard.ArgumentNotNullOrEmptyString(detailPresentationKey, "detailPresentationKey");

      // Targets the page under DefaultPageKey.
      SelectDetailOfPage(DefaultPageKey, detailPresentationKey);
    }

    public void ShowPage(string pageKey)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");

      // An unknown page key creates an empty page; calling before the run fails because workspace
      // is still null.
      DetailsNavigatorPageItem page = this.GetDetailsPageItem(pageKey);

      workspace.Show(this.SmartParts.Get(page.DetailsNavigatorSmartPartKey));
    }

    public ISmartPart GetDetailsSmartPart()
    {
      return GetDetailsSmartPart(DefaultPageKey);
    }

    public ISmartPart GetDetailsSmartPart(string pageKey)
    {
      // Only null is rejected here, so an empty string is accepted and becomes a page key of its
      // own.
      Guard.ArgumentNotNull(pageKey, "pageKey");

      DetailsNavigatorPageItem page = this.GetDetailsPageItem(pageKey);

      if (page != null)
      {
        return SmartParts.Get(page.DetailsNavigatorSmartPartKey);
      }
      return null;
    }
    #endregion

    #region Anzeigetyp

    public void SetDisplayType(DisplayType displayType)
    {
      Guard.ArgumentNotNull(displayType, "displayType");

      this.SetDisplayType(DefaultPageKey, displayType);
    }

    public void SetDisplayType(string pageKey, DisplayType displayType)
    {
      Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
      Guard.ArgumentNotNull(displayType, "displayType");

      DetailsNavigatorPageItem page = this.GetDetailsPageItem(pageKey);

      if (page != null)
      {
        // Only the stored value changes; nothing is redrawn here.
        page.DisplayType = displayType;
      }
    }

    public void SetDisplayTypeOfAllPages(DisplayType displayType)
    {
      Guard.ArgumentNotNull(displayType, "displayType");

      // Affects only pages that already exist; pages created afterwards keep their own initial
      // display type.
      foreach (var page in this.pageDictionary)
      {
        page.Value.DisplayType = displayType;
      }
    }

    #endregion
    #region keine Daten

    public void ShowNoDataDetail()
    {
      try
      {
        // If the default page has not been created, the dictionary indexer throws
        // KeyNotFoundException, which the catch below turns into a logged no-op.
        IWorkspace workspaceDetails = this.Workspaces[this.pageDictionary[this.DefaultPageKey].DetailsWorkspaceKey];

        if (workspaceDetails != null && this.noDataSmartPart != null)
        {
          Control workspaceControl = workspaceDetails as Control;
          // A workspace that is not a Control, or is already disposed, is left untouched.
          if (workspaceControl != null && !workspaceControl.IsDisposed)
          {
            // Shows the no-data part unless it is already the active smart part, so repeated calls
            // do not re-show it.
            if (workspaceDetails.ActiveSmartPart == null ||
                (workspaceDetails.ActiveSmartPart != null &&
                 workspaceDetails.ActiveSmartPart != noDataSmartPart.PlatformObject))
            {
              workspaceDetails.Show(this.noDataSmartPart);
            }
          }

        }
      }
      catch (Exception ex)
      {
        // Every failure is dumped to the real-time trace and swallowed; the caller never sees an
        // exception.
        RealTimeTraceHelpers.DumpException(ex, ObjectId.New(), ObjectId.New(), null, null, this, false);
      }
    }

    public void HideNoDataDetail()
    {
      try
      {
        IWorkspace workspaceDetails = this.Workspaces[this.pageDictionary[this.DefaultPageKey].DetailsWorkspaceKey];

        if (workspaceDetails != null)
        {
          Control workspaceControl = workspaceDetails as Control;
          // Hides only when the details workspace actually contains the no-data part, avoiding a
          // Hide on a part it never showed.
          if (workspaceControl != null && !workspaceControl.IsDisposed && this.noDataSmartPart != null &&
              (workspaceDetails.SmartParts != null &&
               workspaceDetails.SmartParts.Contains(this.noDataSmartPart.PlatformObject)))
          {
            // Skips hiding when another smart part is active, so a shown detail is not disturbed.
            if (workspaceDetails.ActiveSmartPart == null ||
                (workspaceDetails.ActiveSmartPart != null &&
                 workspaceDetails.ActiveSmartPart == noDataSmartPart.PlatformObject))
            {
              workspaceDetails.Hide(this.noDataSmartPart);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Same as ShowNoDataDetail: failures are traced and swallowed.
        RealTimeTraceHelpers.DumpException(ex, ObjectId.New(), ObjectId.New(), null, null, this, false);
      }
    }
    #endregion

    /// <summary>
    /// Every page key passed to the public methods goes through here, so a page and its navigator
    /// smart part come into being the first time any key is used.
    /// </summary>
    private DetailsNavigatorPageItem GetDetailsPageItem(string pageKey)
    {
      if (!this.pageDictionary.ContainsKey(pageKey))
      {
        DetailsNavigatorPageItem newPage = new DetailsNavigatorPageItem();
        this.pageDictionary.Add(pageKey, newPage);
        // State is written before the navigator smart part is created, so at that moment it holds
        // the whole dictionary and the key of the page just created.
        this.State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorPageDictionary"] = this.pageDictionary;
        this.State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorPageKey"] = pageKey;

        //Workitem Smartpart für den Page anlegen
        newPage.DetailsNavigatorSmartPartKey = Guid.NewGuid().ToString();
        // Each page's navigator smart part gets a GUID key that is kept on the page and later used
        // by ShowPage and GetDetailsSmartPart.
        this.SmartPartManager.AddNewSmartPart(newPage.DetailsNavigatorSmartPartKey, "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorSmartPart", this);

        return newPage;
      }

      return this.pageDictionary[pageKey];
    }

    private void RemoveSmartPartsFromSmartPartCollection()
    {
      if (this.SmartParts != null)
      {
        foreach (var page in this.pageDictionary)
        {
          foreach (var details in page.Value.DetailsPresentationDictionary)
          {
            // Only detail smart parts are removed here; the page navigator smart parts and the
            // no-data smart part are not touched.
            ISmartPart smartPartToRemove = this.SmartParts.Get(details.Value.SmartPartKey);
            if (smartPartToRemove != null)
            {
              this.SmartParts.Remove(smartPartToRemove);
            }
          }
        }
      }
    }
    #endregion

    #endregion

    #region events consumption

    /// <summary>
    /// Reagiert auf Event von DetailsNavigatorSmartPart
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    [EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailSelected", ThreadOption.UserInterface)]
    public void OnDetailSelected(object sender, DetailsNavigatorSelectedDetailEventArgs eventArgs)
    {
      // Events for a terminated work item, an unknown page or an unknown detail are ignored
      // silently, with nothing recorded or raised.
      if (this.Status != WorkItemStatus.Terminated &&
          eventArgs != null &&
          this.pageDictionary.ContainsKey(eventArgs.PageKey) &&
          this.pageDictionary[eventArgs.PageKey].DetailsPresentationDictionary.ContainsKey(eventArgs.DetailPresentationKey))
      {
        //merke Selected
        this.pageDictionary[eventArgs.PageKey].SelectedDetail = eventArgs.DetailPresentationKey;

        // The details workspace is looked up by the page's key; a missing one is handled below
        // rather than thrown.
        IWorkspace currentWorkspace = this.Workspaces[this.pageDictionary[eventArgs.PageKey].DetailsWorkspaceKey];

        //neues SmartPart
        ISmartPart currentSmartPart = this.SmartParts.Get(this.pageDictionary[eventArgs.PageKey].DetailsPresentationDictionary[eventArgs.DetailPresentationKey].SmartPartKey);
        // If either the smart part or the workspace is missing, nothing is shown and a critical
        // trace is written, but the selection stays recorded.
        if (currentSmartPart != null && currentWorkspace != null)
        {
          currentWorkspace.Show(currentSmartPart);
        }
        else
        {
          if (currentSmartPart == null)
          {
            Tracer.Critical(TraceCategories.Default, "DetailsSmartPart null {0}", this.pageDictionary[eventArgs.PageKey].DetailsPresentationDictionary[eventArgs.DetailPresentationKey].SmartPartKey);
          }
          if (currentWorkspace == null)
          {
            Tracer.Critical(TraceCategories.Default, "DetailsWorkspace null {0}", this.pageDictionary[eventArgs.PageKey].DetailsWorkspaceKey);
          }
        }

        // Raised even when the detail could not be shown, with the same event args that arrived.
        if (this.DetailSelected != null)
        {
          this.DetailSelected(this, eventArgs);
        }
      }
    }
    #endregion
  }
}
