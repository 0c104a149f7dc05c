#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.Reports.Interface;
#endregion

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
	[ActionContext("WorkItem")]
	[WorkItem("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsingWorkItem")]
	public sealed class StandardBrowsingWorkItem : WorkItemBase, IStandardBrowsingWorkItem, ISupportContextRefresh, ISupportBestandRefresh
	{
		#region Members
		/// <summary>
		/// The deck workspace view key
		/// </summary>
		private readonly Guid deckWorkspaceViewKey = new Guid("10DE60AB-F146-4090-B58A-133EC7A51BCA");

		/// <summary>
		/// Indicates whether the parametrized Run method was called.
		/// </summary>
		private bool parametrizedRunCalled;

		private bool isOnFirstUseCaseActivatedDelayedFinished;

		/// <summary>
		/// SmartPart of the Listbrowser
		/// </summary>
		private ISmartPart smartPart;

		/// <summary>
		/// CurrentFilter
		/// </summary>
		private IFilter currentFilter;
				
		/// <summary>
		/// SettingsManager
		/// </summary>
		private ISettingsManager settingsManagerFld;

		/// <summary>
		/// WorkItemManager
		/// </summary>
		private IWorkItemManager workItemManagerFld;

		/// <summary>
		/// ContextLinkManager
		/// </summary>
		private IContextLinkManager contextLinkManagerFld;

		/// <summary>
		/// FilterParam
		/// </summary>
		private FilterSelectButtonParams parm;

		/// <summary>
		/// The Workspace
		/// </summary>
		private IWorkspace workspace;

		/// <summary>
		/// UserSettings
		/// </summary>
		private StandardBrowsingSettings userSettings;

		/// <summary>
		/// ContextLinks ToolWindow
		/// </summary>
		private IToolWindow contextLinksToolWindow;

		private object currentItem;

		/// <summary>
		/// The read data delegate
		/// </summary>
		private ProccessReadData readDataDelegate;

		/// <summary>
		/// The delete data delegate
		/// </summary>
		private ProccessDeleteData deleteDataDelegate;

		/// <summary>
		/// The write data delegate
		/// </summary>
		private ProccessWriteData writeDataDelegate;

		/// <summary>
		/// The create new data delegate
		/// </summary>
		private ProccessCreateNewData createNewDataDelegate;

		private ProccessMessageWithTargetOccurs messageOccursDelegate;

		private ProcessCustomContextLinksInitialization customContextLinksInitializationDelegate;

		/// <summary>
		/// ActionStatusDelegates
		/// </summary>
		private StandardBrowsingActionStatusDelegateDefinition _actionStatusDelegates = new StandardBrowsingActionStatusDelegateDefinition();
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="StandardBrowsingWorkItem"/> class.
		/// </summary>
		[InjectionConstructor]
		public StandardBrowsingWorkItem()
		{
			// The dictionary starts empty, so deletes go straight to the handler until a Delete
			// message definition is added.
			MessageKeyDictionary = new Dictionary<MessageReason, MessageDefinition>();
			ReadReason = ReadReason.None;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the set object of the parameters for working with List Browser Workitem.
		/// </summary>
		internal StandardBrowsingSetup Setup { get; set; }

		/// <summary>
		/// Gets the work item manager.
		/// </summary>
		/// <value>The work item manager.</value>
		private IWorkItemManager WorkItemManager
		{
			get { return workItemManagerFld ?? (workItemManagerFld = Services.Get<IWorkItemManager>(true)); }
		}

		/// <summary>
		/// Gets the settings manager.
		/// </summary>
		/// <value>The settings manager.</value>
		private ISettingsManager SettingsManager
		{
			get { return settingsManagerFld ?? (settingsManagerFld = Services.Get<ISettingsManager>(true)); }
		}

		/// <summary>
		/// Gets the context link manager.
		/// </summary>
		/// <value>The context link manager.</value>
		private IContextLinkManager ContextLinkManager
		{
			get
			{
				if (contextLinkManagerFld == null)
				{
					// If the type catalog knows a concrete implementation, it is registered as a
					// service first. Get with true then requires the service to exist.
					var typeCatalog = Services.Get<ITypeCatalog>();
					Type type = typeCatalog.GetRegisteredType(typeof (IContextLinkManager));
					if (type != null)
					{
						Services.AddNew(type, typeof (IContextLinkManager));
					}
					contextLinkManagerFld = Services.Get<IContextLinkManager>(true);
				}
				return contextLinkManagerFld;
			}
		}

		/// <summary>
		/// Gets the default FilerContext <see cref="IFilterContext"/>.
		/// </summary>
		/// <value>The FilterContext.</value>
		public IFilterContext FilterContext
		{
			get { return Setup.SetupIncludings.FilterContext; }
		}

		/// <summary>
		/// Gets or sets the Filter that is currently selected
		/// </summary>
		/// <value>
		/// The current filter.
		/// </value>
		public IFilter CurrentFilter
		{
			get { return currentFilter; }
			set { currentFilter = value; }
		}

		/// <summary>
		/// The SmartPart that decides wich SmartPart to use as the parent of the WindowParts
		/// </summary>
		/// <value>
		/// The toolwindow attach SmartPart.
		/// </value>
		private ISmartPart ToolWindowAttachSmartpart
		{
			get
			{
				// Explorer tool windows attach to the caller-supplied smart part when one is set,
				// otherwise to the browsing smart part. That is why the explorers are loaded only
				// after smartPart is created.
				if (Setup.ToolWindowsAttachSmartPart != null)
				{
					return Setup.ToolWindowsAttachSmartPart;
				}

				return smartPart;
			}
		}

		/// <summary>
		/// Gets the deck workspace view.
		/// </summary>
		public IDeckWorkspaceView DeckworkspaceView { get; private set; }

		#endregion

		#region Run-Method

		/// <summary>
		/// Called when [run started].
		/// </summary>
		protected override void OnRunStarted()
		{
			// Only the parametrized Run sets this flag, so starting the work item any other way
			// fails here before the UI is built.
			Guard.OperationIsValid(parametrizedRunCalled);
			base.OnRunStarted();
			RunStandardBrowsingWorkItem();
		}
		#endregion

		#region Termination & Disposing
		/// <summary>
		/// Called when [terminated].
		/// </summary>
		protected override void OnTerminated()
		{
			// Settings can be saved
			SaveSettings();
			base.OnTerminated();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Called when [first use case activated delayed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnFirstUseCaseActivatedDelayed(object sender, EventArgs e)
		{
			base.OnFirstUseCaseActivatedDelayed(sender, e);
			// Matches the immediate load in RunStandardBrowsingWorkItem. This setting decides
			// which of the two places performs the load.
			if (Setup.LoadExplorersAndDataInFirstUseCaseActivateDelayed)
			{
				// Load the needed explorers
				LoadExplorersAndData();
			}
			// Set even when nothing was loaded here. From now on, filter selections trigger a
			// reload.
			isOnFirstUseCaseActivatedDelayedFinished = true;
		}

		/// <summary>
		/// Loads the explorers and data.
		/// </summary>
		private void LoadExplorersAndData()
		{
			// Context links are loaded first, so the link group exists before the explorer page
			// references it.
			if (Setup.SetupIncludings.IncludeContextLinks)
			{
				LoadContextLinksExplorer();
			}
			if (Setup.SetupIncludings.IncludeFilter)
			{
				LoadFilterSelectButtonWorkItem();
			}
			if (Setup.SetupIncludings.IncludeDetailsExplorer)
			{
				LoadDetailsExplorerWorkitem();
			}
			if (Setup.SetupIncludings.IncludePropertyExplorer)
			{
				LoadPropertyExplorerWorkItem();
			}
			if (Setup.SetupIncludings.IncludeDataQualityExplorer)
			{
				LoadDataQualityExplorerWorkItem();
			}
			if (Setup.SetupIncludings.IncludeHelpExplorer)
			{
				LoadHelpExplorer();
			}
			if (Setup.SetupIncludings.IncludePrinting)
			{
				LoadPrintHelperWorkItem();
			}
			// The initial read uses the UseCaseActivated reason, after all panels and the filter,
			// so the current filter is known to the read handler.
			LoadData(ReadReason.UseCaseActivated);

			isOnFirstUseCaseActivatedDelayedFinished = true;
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
            // Drops references to the caller-supplied status handlers, only once and only on
            // explicit dispose.
            if (disposing && !IsDisposed && ActionStatusDelegates != null)
            {
                ActionStatusDelegates.Delete = null;
                ActionStatusDelegates.DeleteAllRows = null;
                ActionStatusDelegates.DeleteSelectedRows = null;
                ActionStatusDelegates.Modify = null;
                ActionStatusDelegates.CreateNew = null;
            }
            base.Dispose(disposing);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Run-Method of the WorkItem
		/// </summary>
		private void RunStandardBrowsingWorkItem()
		{
			// The workspace key comes from Run. An empty key cannot resolve a workspace.
			if (DefaultWorkspaceKey.Length == 0)
			{
				throw new DefaultWorkspaceKeyEmptyException("RunStandardBrowsingWorkItem");
			}

			if (workspace == null)
			{
				workspace = Workspaces.Get(DefaultWorkspaceKey);
			}
			if (workspace == null)
			{
				throw new DefaultWorkspaceKeyNotExistsException();
			}

			// The deck view is created once. A repeated run reuses it and its name extension.
			if (DeckworkspaceView == null)
			{
				DeckworkspaceView = SmartPartManager.AddNewSmartPart<IDeckWorkspaceView>(deckWorkspaceViewKey.ToString(), this);
				if (!string.IsNullOrEmpty(Setup.SetupSettings.DeckWorkspaceViewNameExtension))
				{
					DeckworkspaceView.ExtendName(Setup.SetupSettings.DeckWorkspaceViewNameExtension);
				}
			}
			
			// Settings must be loaded before the filter button is loaded, because it reads
			// userSettings.FilterKey.
			LoadSettings();

			// The setup and action status delegates are put into State before the browsing smart
			// part is created, so the smart part can read them when it is built.
			State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSetup"] = Setup;

		    State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingActionStatusDelegates"] = ActionStatusDelegates;

			smartPart = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSmartPart", "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSmartPart", this);
			DeckworkspaceView.SmartPartInfoProvider = smartPart as ISmartPartInfoProvider;

			// The user smart part is only added when it is both enabled and has a key. The loaded
			// callback fires before the part is shown in its workspace.
			if (Setup.SetupIncludings.IncludeUserSmartPart && !string.IsNullOrEmpty(Setup.SetupPresentations.UserSmartPartKey))
			{
				ISmartPart userSmartPart = SmartPartManager.AddNewSmartPart(Setup.SetupPresentations.UserSmartPartKey, Setup.SetupPresentations.UserSmartPartKey, this);
				if (OnUserSmartPartLoaded != null)
				{
					OnUserSmartPartLoaded(this);
				}
				IWorkspace userWorkspace = WorkspaceManager.GetWorkspace("Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForUserInStandardBrowsing", this);
				if (userSmartPart != null)
				{
					userWorkspace.Show(userSmartPart);
				}
			}

			if (Setup.SetupIncludings.IncludeUserBottomSmartPart && !string.IsNullOrEmpty(Setup.SetupPresentations.UserBottomSmartPartKey))
			{				
				ISmartPart userBottomSmartPart = SmartPartManager.AddNewSmartPart(Setup.SetupPresentations.UserBottomSmartPartKey, Setup.SetupPresentations.UserBottomSmartPartKey, this);
				if (OnUserBottomSmartPartLoaded != null)
				{
					OnUserBottomSmartPartLoaded(this);
				}
				IWorkspace userBottomWorkspace = WorkspaceManager.GetWorkspace("Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForUserBottomInStandardBrowsing", this);
				if (userBottomSmartPart != null)
				{
					userBottomWorkspace.Show(userBottomSmartPart);
				}
			}

			if (Setup.RegisterTerminatingResponsibleItem)
			{
				// Lets the top-level work item treat this deck view as a part responsible for
				// termination of the workspace.
				TopLevelWorkItem.RegisterTerminatingResponsibleItems(this.workspace, (ISmartPart)DeckworkspaceView);
			}

			RegisterSettingsResponsibleSmartPart(smartPart, "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSmartPart");

            // The deck view must be shown in the outer workspace before the browsing smart part is
            // shown in the deck view's own workspace. Refreshing the smart part info afterwards
            // lets the deck view pick up the caption from the new smart part.
            workspace.Show(DeckworkspaceView);
			DeckworkspaceView.Workspace.Show(smartPart);

            DeckworkspaceView.FireRefreshSmartPartInfo();

            // The list browser smart part is looked up only after the browsing smart part has been
            // shown.
            ListbrowserSmartPart = SmartPartManager.GetSmartPart(KeyConstants.ListBrowserKey.ToString(), this);

			// Explorers and data load either here, at once, or later in
			// OnFirstUseCaseActivatedDelayed, depending on the setup. They are never loaded in
			// both places.
			if (!Setup.LoadExplorersAndDataInFirstUseCaseActivateDelayed)
			{
				LoadExplorersAndData();
			}
		}

		/// <summary>
		/// Initializes the context links.
		/// </summary>
		private void InitializeContextLinks()
		{
			if (ContextLinkManager != null)
			{
				// Links and the group are added only once per context link manager, so running the
				// work item again does not duplicate them.
				if (!ContextLinkManager.ContainsContextLink("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem"))
				{
					ContextLinkManager.AddLink("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem", "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem", Setup.SetupListBrowserConfiguration.AddNewLinkText, "Torderel.Irw.Basis.SystemComponents.StandardUI");
				}

				if (!ContextLinkManager.ContainsContextLink("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected"))
				{
					ContextLinkManager.AddLink("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected", "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected", "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected", "Torderel.Irw.Basis.SystemComponents.StandardUI");
				}

				if (!ContextLinkManager.ContainsContextLinkGroup("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroup"))
				{
					IContextLinkGroup group = ContextLinkManager.AddLinkGroup("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroup", ContextLinkGroupStyle.DropDown, "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroupName", "Torderel.Irw.Basis.SystemComponents.StandardUI");
					group.AddContextLink("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem");
					group.AddContextLink("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected");
				}
			}
		}

		/// <summary>
		/// Loads the filter select button work item
		/// </summary>
		private void LoadFilterSelectButtonWorkItem()
		{
			FilterSelectButton = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.Interface.Workflow.FilterSelectButtonWorkItem") as IFilterSelectButtonWorkItem;

            // The context and workspace key are applied before the null check. The as-cast gives
            // null when the work item is not a WorkItemBase.
            WorkItemBase workItem = FilterSelectButton as WorkItemBase;
		    if (workItem != null)
		    {
                workItem.Context = Context;
                workItem.DefaultWorkspaceKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForFilterInStandardBrowsing";
		    }

            if (FilterSelectButton == null)
			{
				return;
			}

            parm = new FilterSelectButtonParams()
                {
                    FilterContext = FilterContext,
                    SettingsKey = Setup.SetupSettings.UseCaseSettingsKey,
                    EmptyFilterText = Setup.SetupPresentations.NoFilterCaption,
                    SettingsConstants = "BeraterMandant"
                };

            // Preselects the filter the user had when the use case was last closed.
            if (!string.IsNullOrEmpty(userSettings.FilterKey))
			{
				parm.SelectedFilterName = userSettings.FilterKey;
			}

            FilterSelectButton.OnFilterSelected += FilterExplorerWorkItemOnFilterSelected;
            FilterSelectButton.OnFilterCreated += FilterExplorerWorkItemOnFilterCreated;
			// Run may already raise OnFilterSelected, so the handlers are attached before it.
			FilterSelectButton.Run(parm);
			
			// Restores the filter saved in the user settings. If the saved name is no longer in
			// the filter list, TryGetValue yields null and no filter is current.
			if (!string.IsNullOrEmpty(userSettings.FilterKey))
			{
				FilterSelectButton.FilterListCopy.TryGetValue(userSettings.FilterKey, out var f);
				CurrentFilter = f;
			}
        }

		/// <summary>
		/// Load the print helper work item
		/// </summary>
		private void LoadPrintHelperWorkItem()
		{
			PrintHelperWorkItem = (WorkItemBase)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintHelperWorkItem");

			if (PrintHelperWorkItem == null)
			{
				return;
			}

			// Printing output is placed in the deck view's workspace. An empty property workspace
			// is passed.
			PrintHelperWorkItem.DefaultWorkspaceKey = DeckworkspaceView.WorkspaceKey;
            ((IPrintHelperWorkItem)PrintHelperWorkItem).PropertyWorkspace = string.Empty;

			PrintHelperWorkItem.Context = Context;

			PrintHelperWorkItem.Run();
		}

		/// <summary>
		/// Load the context link explorer work item
        /// </summary>
		private void LoadContextLinksExplorer()
		{			
			InitializeContextLinks();

			ContextLinkExplorer = (IContextLinkExplorerWorkItem)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.ContextLinkExplorerWorkItem");

			if (ContextLinkExplorer == null)
			{
				return;
			}

		    // A fresh GUID key gives each browsing instance its own page.
		    IContextLinkPage page = ContextLinkExplorer.AddPage(Guid.NewGuid().ToString());

            page.AddContextLinkGroup("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroup");

			// The caller can add its own links to the page after the standard group is added.
			if(CustomContextLinksInitializationDelegate != null)
			{
				CustomContextLinksInitializationDelegate(this, ContextLinkManager , page);
			}

            ((IToolWindowExplorerWorkItem)ContextLinkExplorer).IsToolWindowInitialPinned = Setup.SetupPresentations.IsContextLinkExplorerInitialPinned;
            // The pinning state must be set before the tool window is created. The window
            // reference is kept so that visibility and pinning events can be matched to it.
            ContextLinkExplorer.CreateToolWindow(ToolWindowAttachSmartpart);
			contextLinksToolWindow = ((IToolWindowExplorerWorkItem)ContextLinkExplorer).ToolWindow;

			ContextLinkExplorer.ShowPage(page);
			
		}

		/// <summary>
		/// Load the help explorer work item
        /// </summary>
		private void LoadHelpExplorer()
		{
			HelpExplorer = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.HelpExplorerWorkItem") as IHelpExplorerWorkItem;

			if (HelpExplorer == null)
			{
				return;
			}

			((IToolWindowExplorerWorkItem)HelpExplorer).CreateToolWindow(this.ToolWindowAttachSmartpart);
		}
		
		/// <summary>
		/// Load the details explorer work item
        /// </summary>
		private void LoadDetailsExplorerWorkitem()
		{
			DetailsExplorer = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.DetailsExplorerWorkItem") as IDetailsExplorerWorkItem;

			if (DetailsExplorer != null)
			{
                ((IToolWindowExplorerWorkItem)DetailsExplorer).IsToolWindowInitialPinned = Setup.SetupPresentations.IsDetailsExplorerInitialPinned;
				((IToolWindowExplorerWorkItem) DetailsExplorer).CreateToolWindow(this.ToolWindowAttachSmartpart);
			}
		}

		/// <summary>
		/// Load the property explorer work item
		/// </summary>
		private void LoadPropertyExplorerWorkItem()
		{
			PropertyExplorer = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.PropertyExplorerWorkItem") as IPropertyExplorerWorkItem;
			
			if (PropertyExplorer != null)
			{
				((IToolWindowExplorerWorkItem) PropertyExplorer).CreateToolWindow(this.ToolWindowAttachSmartpart);
			}
        }

		/// <summary>
		/// Load the data quality explorer work item
        /// </summary>
		private void LoadDataQualityExplorerWorkItem()
		{
			DataQualityExplorer = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.DataQualityExplorerWorkItem") as IDataQualityExplorerWorkItem;

			if (DataQualityExplorer != null)
			{
				((IToolWindowExplorerWorkItem) DataQualityExplorer).CreateToolWindow(this.ToolWindowAttachSmartpart);
			}
		}

		/// <summary>
		/// Uses the ReadMaster delegate to read dynamic data
		/// </summary>
		private void LoadData(ReadReason reason)
		{
			// Without a read handler nothing is loaded and ReadReason stays unchanged.
			if (ReadDataDelegate == null)
			{
                return;
			}
			// ReadReason tells the read handler why it is being called. It is only meaningful
			// during the handler call and is reset to None afterwards.
			ReadReason = reason;
			object bindableData = ReadDataDelegate(this);
			// A null result keeps the previously bound list in State rather than clearing it.
			if (bindableData != null)
			{
				// The browsing smart part binds the grid to this State entry. ModifySelectedItem
				// also reads it as the edit navigation list.
				State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingList"] = bindableData;
			}
			ReadReason = ReadReason.None;
		}

		/// <summary>
		/// Loads the settings.
		/// </summary>
		private void LoadSettings()
		{
			// Defaults to fresh settings. A missing settings context, an empty key or a read error
			// falls back to new settings that seed the filter key from any current filter.
			userSettings = new StandardBrowsingSettings();

			string useCaseSettingsKey = Setup.SetupSettings.UseCaseSettingsKey;

			try
			{
				if (SettingsManager.ActiveSettingsContextKey != null && !string.IsNullOrEmpty(useCaseSettingsKey))
				{
					userSettings = SettingsManager.ReadSettings<StandardBrowsingSettings>("UserBeraterMandant", useCaseSettingsKey, false, NotPresentBehavior.Default);
				}
				else
				{
					userSettings = null;
				}
			}
			catch (Exception ex)
			{
				Tracer.Error(TraceCategories.Default, $"No settings could be read {ex.Message}");
				userSettings = null;
			}
			if (userSettings == null)
			{
				userSettings = new StandardBrowsingSettings();
				if (CurrentFilter != null)
				{
					userSettings.FilterKey = CurrentFilter.Name;
				}
			}
		}

		/// <summary>
		/// Saves the settings.
		/// </summary>
		private void SaveSettings()
		{
			if (userSettings == null)
			{
				userSettings = new StandardBrowsingSettings();
			}
			// The last selected filter is persisted under its name so it can be restored on the
			// next run.
			if (currentFilter != null)
			{
				userSettings.FilterKey = currentFilter.Name;
			}

			string useCaseSettingsKey = Setup.SetupSettings.UseCaseSettingsKey;
			try
			{
				// Length requires a non-null key. Nothing is written without an active settings
				// context.
				if (useCaseSettingsKey.Length > 0 && !string.IsNullOrEmpty(SettingsManager.ActiveSettingsContextKey))
				{
					SettingsManager.WriteSettings("UserBeraterMandant", userSettings, useCaseSettingsKey);
				}
			}
			catch (Exception ex)
			{
				Tracer.Error(TraceCategories.Default, $"No settings could be written {ex.Message}");
				userSettings = null;
			}
		}

		/// <summary>
		/// Creates the standard edit work item.
		/// </summary>
		/// <returns></returns>
		private IStandardEditWorkItem CreateStandardEditWorkItem()
		{
            return WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.StandardEditWorkItem") as IStandardEditWorkItem;
		}

		/// <summary>
		/// Called when [filter created].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{KeyValuePair{String, IFilter}}"/> instance containing the event data.</param>
		private void FilterExplorerWorkItemOnFilterCreated(object sender, DataEventArgs<KeyValuePair<string, IFilter>> e)
		{

		}

		/// <summary>
		/// Called when [filter selected].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{IFilter}"/> instance containing the event data.</param>
		private void FilterExplorerWorkItemOnFilterSelected(object sender, DataEventArgs<IFilter> e)
		{
			CurrentFilter = e.Data;
			// Selections raised while the filter button is still starting only record the filter.
			// The initial data load happens in LoadExplorersAndData, so loading here would read
			// twice.
			if (isOnFirstUseCaseActivatedDelayedFinished)
			{
				LoadData(ReadReason.ApplyClicked);
			}
		}
		#endregion

		#region EventSubscription

		/// <summary>
		/// Called when [tool window visible changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Framework.PresentationModel.ToolWindows/VisibleChanged", ThreadOption.UserInterface)]
        public void OnToolWindowVisibleChanged(object sender, EventArgs e)
        {
            // Only the context links tool window affects command status. The work item requeries
            // its actions when that window is shown, hidden, pinned or unpinned.
            if (contextLinksToolWindow != null && sender == contextLinksToolWindow)
            {
                ActionManager.QueryStatus(this);
                return;
            }            
        }

		/// <summary>
		/// Called when [tool window pinning changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Framework.PresentationModel.ToolWindows/PinningChanged", ThreadOption.UserInterface)]
        public void OnToolWindowPinningChanged(object sender, EventArgs e)
        {
            if (contextLinksToolWindow != null && sender == contextLinksToolWindow)
            {
                ActionManager.QueryStatus(this);
                return;
            }
        }
		
		/// <summary>
		/// Called when [selected row double clicked].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{System.Object}"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectedRowDoubleClicked", ThreadOption.UserInterface)]
		public void OnSelectedRowDoubleClicked(object sender, DataEventArgs<object> e)
		{
			if (this != sender || e == null)  
			{
				return;
			}

			// A caller action replaces the standard modify behaviour on double-click.
			if (OnSelectedRowDoubleClickedUserAction != null)
			{
				OnSelectedRowDoubleClickedUserAction(this, e.Data);
			}
			else
			{
				ModifySelectedItem();					
			}			
		}

        /// <summary>
        /// ModifySelectedItem
        /// </summary>
        private void ModifySelectedItem()
        {
            if (WriteDataDelegate != null)
            {
                // With an edit setup, the edit work item is created and handed to the write
                // handler before it runs. Without one, the handler receives null and must do the
                // editing itself.
                if (Setup.StandardEditSetup != null)
                {
                    IStandardEditWorkItem item = CreateStandardEditWorkItem();
                    WriteDataDelegate(item);
                    if (item != null)
                    {
                        ((WorkItemBase)item).ActionExecuter = this;
                        // The edit work item navigates over the currently bound list.
                        Setup.StandardEditSetup.SetupNavigatorBehaviour.NavigationList = State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingList"] as ICollection;
                        item.Run(Context, Setup.StandardEditSetup);
                    }
                }
                else
                {
                    WriteDataDelegate(null);
                }
                // The list is always reloaded after the write handler returns, whether or not
                // anything changed.
                ReadReason = ReadReason.Writed;
                LoadData(ReadReason.Writed);
            }
        }

		/// <summary>
		/// Called when [refresh clicked].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.RefreshClicked", ThreadOption.UserInterface)]
		public void OnRefreshClicked(object sender, EventArgs e)
		{
			if (this != sender)  
			{
				return;
			}

			LoadData(ReadReason.RefreshClicked);
		}

		/// <summary>
		/// Called when [delete clicked].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{System.Object}"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.DeleteClicked", ThreadOption.UserInterface)]
		public void OnDeleteClicked(object sender, DataEventArgs<object> e)
		{

			// Topics are shared across browsing instances, so only events this work item published
			// are handled. A missing payload means nothing to delete.
			if (this != sender || e == null || e.Data == null)
			{
				return;
			}

			if (DeleteDataDelegate != null)
			{
				bool deleted = false;

				IList<object> tempListOfDeletedObjects = new List<object>();

                IList<object> selectedList = e.Data as IList<object>;

				if(MessageKeyDictionary.ContainsKey(MessageReason.Delete))
				{
					MessageDefinition messageDefinition = MessageKeyDictionary[MessageReason.Delete];

					IMessageObject messageObject = MessageManager.GetMessageObject(messageDefinition.MessageKey);

					if(messageObject != null)
					{
                        // With a single selected row, the "to all" answers have no meaning, so
                        // they are removed from the message before it is shown.
                        if (selectedList != null && selectedList.Count == 1)
						{
							if(messageObject.Answers.Contains(MessageResult.YesToAll.ToString()))
							{
								messageObject.Answers.Remove(MessageResult.YesToAll.ToString());
							}

							if(messageObject.Answers.Contains(MessageResult.NoToAll.ToString()))
							{
								messageObject.Answers.Remove(MessageResult.NoToAll.ToString());
							}
						}

                        // When a delete confirmation is configured, only an IList<object> payload
                        // is processed. Any other payload type deletes nothing.
                        if (selectedList != null)
						{
							bool noToAllorYesToAllCalled = false;

                            // Walks the selection one row at a time. After Yes-to-all or Ok, the
                            // loop stops prompting and collects every remaining row, and the whole
                            // batch is deleted in one call after the loop. Yes deletes just this
                            // row at once. No skips it. No-to-all, Cancel and Abort discard the
                            // pending batch and end the loop.
                            foreach (object rowToBeRemoved in selectedList)
							{
								if(!noToAllorYesToAllCalled)
								{		
									// Lets the caller tailor the message to the row about to be
									// confirmed before it is shown.
									if(messageDefinition.MessageKind == MessageKind.WithTarget && MessageWithTargetOccursDelegate != null)
									{
										MessageWithTargetOccursDelegate(this, messageObject, rowToBeRemoved);												
									}

									ReadOnlyCollection<object> temp = MessageManager.Show (this, messageObject);

									// Ok is treated like Yes-to-all: this row starts the batch and
									// the rest are added without asking.
									if(temp.Contains(MessageResult.YesToAll) || temp.Contains(MessageResult.Ok))
									{
										noToAllorYesToAllCalled = true;

										tempListOfDeletedObjects.Clear();
										tempListOfDeletedObjects.Add(rowToBeRemoved);
									}
									else if(temp.Contains(MessageResult.NoToAll))
									{
										tempListOfDeletedObjects.Clear();
										break;
									}
									else if(temp.Contains(MessageResult.Yes))
									{
										tempListOfDeletedObjects.Clear();
										tempListOfDeletedObjects.Add(rowToBeRemoved);

										deleted = DeleteDataDelegate(this, tempListOfDeletedObjects);

										tempListOfDeletedObjects.Clear();
									}
									else if(temp.Contains(MessageResult.No))
									{
										tempListOfDeletedObjects.Clear();
									}
									else if(temp.Contains(MessageResult.Cancel) || temp.Contains(MessageResult.Abort))
									{
										tempListOfDeletedObjects.Clear();
										break;
									}
								}
								else
								{
									tempListOfDeletedObjects.Add(rowToBeRemoved);
								}
							}

							// Deletes the rows gathered after Yes-to-all or Ok in a single call.
							if(tempListOfDeletedObjects.Count > 0)
							{
								deleted = DeleteDataDelegate(this, tempListOfDeletedObjects);
							}
						}
					}
				}
				else
				{
					// With no delete message configured, the raw selection is passed to the delete
					// handler without any confirmation.
					deleted = DeleteDataDelegate(this, e.Data);
				}

				// The list is reloaded only when the delete handler reports success.
				if (deleted)
				{
					LoadData(ReadReason.Deleted);
				}
			}
		}

		/// <summary>
		/// Called when [selection changing].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Irw.SystemComponents.StandardUI.Interface.SelectionChangingCancelEventArgs"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectionChanging", ThreadOption.UserInterface)]
		public void OnSelectionChanging(object sender, SelectionChangingCancelEventArgs e)
		{
			if (this != sender)
			{
				return;
			}

			InvokeSelectedObjectChanging(e);
		}

		/// <summary>
		/// Called when [add new clicked].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{System.Object}"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.AddNewClicked", ThreadOption.UserInterface)]
		public void OnAddNewClicked(object sender, DataEventArgs<object> e)
		{
			if (this != sender)
			{
				return;
			}

			if (CreateNewDataDelegate != null)
			{
				// Follows the same pattern as modify: the handler prepares the edit work item, or
				// receives null when there is no edit setup.
				if (Setup.StandardEditSetup != null)
				{
					IStandardEditWorkItem item = CreateStandardEditWorkItem();
					CreateNewDataDelegate(item);

					if (item != null)
					{
						((WorkItemBase)item).ActionExecuter = this;
						item.Run(Context, Setup.StandardEditSetup);
					}
				}
				else
				{
					CreateNewDataDelegate(null);
				}		
				LoadData(ReadReason.Added);
			}			
		}

		/// <summary>
		/// Called when [selection changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{System.Object}"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectionChanged", ThreadOption.UserInterface)]
		public void OnSelectionChanged(object sender, DataEventArgs<object> e)
		{
			if (this != sender)
			{
				return;
			}

			// The remembered selection drives the Modify and CreateNew command states, so the
			// status is requeried right after it changes.
			currentItem = e.Data;
			ActionManager.QueryStatus(this);
			InvokeSelectedObjectChanged(e);
		}

		/// <summary>
		/// Called when [clear selection].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ClearSelection", ThreadOption.UserInterface)]
		public void OnClearSelection(object sender, EventArgs e)
		{
			if (this != sender)
			{
				return;
			}

			currentItem = null;
			ActionManager.QueryStatus(this);
			InvokeSelectionCleared(EventArgs.Empty);
		}

		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.InitializeLayout", ThreadOption.UserInterface)]
		public void OnInitializeLayout(object sender, EventArgs e)
		{
			if (this != sender)
			{
				return;
			}

			InvokeInitializeLayout(e);
		}

		/// <summary>
		/// Called when [grid created].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{System.Object}"/> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GridCreated", ThreadOption.UserInterface)]
		public void OnGridCreated(object sender, DataEventArgs<object> e)
		{
			if (this != sender || e == null)
			{
				return;
			}

			InvokeGridCreated(e.Data);
		}

		/// <summary>
		/// Called when [context menu created].
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextMenuCreated", ThreadOption.UserInterface)]
		public void OnContextMenuCreated( object sender, DataEventArgs<object[]> e )
		{
			if ( this != sender || e == null )
			{
				return;
			}

			// Expects the payload to hold the menu template at index 0 and the action source host
			// at index 1.
			InvokeContextMenuCreated( e.Data[ 0 ] as ICommandBarControlTemplate, e.Data[ 1 ] as IActionSourceHost );
		}

		/// <summary>
		/// Called when [load and bind data completed].
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.LoadAndBindDataCompleted", ThreadOption.UserInterface)]
		public void OnLoadAndBindDataCompleted(object sender, EventArgs e)
		{
			if (this != sender)
			{
				return;
			}

			if(OnLoadDataAndBindedToGridCompleted != null)
			{
				OnLoadDataAndBindedToGridCompleted(this);
			}
		}

		#region Commands

		/// <summary>
		/// Called when [create new item action status].
		/// </summary>
		/// <param name="result">The result.</param>
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem")]
		public void OnCreateNewItemActionStatus(CommandStatusQueryResult result)
		{
			// A caller-supplied status handler overrides the default rule: visible and active only
			// when not read-only and adding is allowed.
			if (ActionStatusDelegates != null && ActionStatusDelegates.CreateNew != null)
			{
				ActionStatusDelegates.CreateNew(result);
			}
			else
			{
				if (!this.UseCaseReadOnly)
				{
					if (Setup != null && Setup.AddNewAllowed)
					{
						ActionStatusDefault.SetActive(result);
					}
					else
					{
						ActionStatusDefault.SetInvisible(result);
					}
				}
				else
				{
					ActionStatusDefault.SetInvisible(result);
				}
			}
		}

		/// <summary>
		/// Called when [modify selected action status].
		/// </summary>
		/// <param name="result">The result.</param>
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected")]
		public void OnModifySelectedActionStatus(CommandStatusQueryResult result)
		{
			// By default, Modify is active only with a selected item and a writable use case.
			if (ActionStatusDelegates != null && ActionStatusDelegates.Modify != null)
			{
				ActionStatusDelegates.Modify(result);
			}
			else
			{
				if (!this.UseCaseReadOnly)
				{
					if (currentItem != null)
					{
						ActionStatusDefault.SetActive(result);

					}
					else
					{
						ActionStatusDefault.SetInvisible(result);
					}
				}
				else
				{
					ActionStatusDefault.SetInvisible(result);
				}
			}
		}

		/// <summary>
		/// Called when [modify selected].
		/// </summary>
		[ActionTarget("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected")]
		public void OnModifySelected()
		{
			if (currentItem != null)
			{
                ModifySelectedItem();
			}
		}

		/// <summary>
		/// Called when [create new item].
		/// </summary>
		[ActionTarget("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem")]
		public void OnCreateNewItem()
		{
			if (currentItem == null)
			{
				// Without a selection, DBNull.Value is passed instead of null, so handlers can
				// tell "no selection" from a missing payload.
				OnAddNewClicked(this, new DataEventArgs<object>(DBNull.Value));
			}
			else
			{
				OnAddNewClicked(this, new DataEventArgs<object>(currentItem));
			}
		}
	
		#endregion
		#endregion

		#region public definitions

		/// <summary>
		/// Gets the read reason.
		/// </summary>
		/// <value>
		/// The read reason.
		/// </value>
		public ReadReason ReadReason
		{
			get;
			private set;
		}

		public ProccessReadData ReadDataDelegate
		{
			get
			{
				return readDataDelegate;
			}
			set
			{
				readDataDelegate = value;
			}
		}

		public ProccessDeleteData DeleteDataDelegate
		{
			get
			{
				return deleteDataDelegate;
			}
			set
			{
				deleteDataDelegate = value;
			}
		}

		public ProccessWriteData WriteDataDelegate
		{
			get
			{
				return writeDataDelegate;
			}

			set
			{
				writeDataDelegate = value;
			}
		}

		public ProccessCreateNewData CreateNewDataDelegate
		{
			get
			{
				return createNewDataDelegate;
			}

			set
			{
				createNewDataDelegate = value;
			}
		}

		public ProccessMessageWithTargetOccurs MessageWithTargetOccursDelegate
		{
			get
			{
				return messageOccursDelegate;
			}
			set
			{
				messageOccursDelegate = value;
			}
		}

		public ProcessCustomContextLinksInitialization CustomContextLinksInitializationDelegate 
		{
			get
			{
				return customContextLinksInitializationDelegate;
			}
			set
			{
				customContextLinksInitializationDelegate = value;
			}
		}
        /// <summary>
        /// Gets or sets the action that is invoked when the user smartpart has been loaded and shown.
        /// </summary>
        /// <value>
        /// The on user smart part loaded.
        /// </value>
        public Action<IStandardBrowsingWorkItem> OnUserSmartPartLoaded
        {
            get;
            set;
        }

	    /// <summary>
	    /// Gets or sets the on user bottom smart part loaded.
	    /// </summary>
	    /// <value>
	    /// The on user bottom smart part loaded.
	    /// </value>
	    public Action<IStandardBrowsingWorkItem> OnUserBottomSmartPartLoaded
	    {
	        get;
	        set;
	    }

	    /// <summary>
        /// Gets or sets the on selected row double clicked user action that is invoked insted of the standard modify dialog.
	    /// </summary>
	    /// <value>
	    /// The on selected row double clicked user action.
	    /// </value>
        public Action<IStandardBrowsingWorkItem, object> OnSelectedRowDoubleClickedUserAction
	    {
	        get;
	        set;
	    }

	    /// <summary>
	    /// Gets or sets the on load data and bound grid action that is invoked after LoadData is called.
	    /// </summary>
	    /// <value>
	    /// The on load data and bound to grid completed.
	    /// </value>
        public Action<IStandardBrowsingWorkItem> OnLoadDataAndBindedToGridCompleted
	    {
	        get;
	        set;
        }


		/// <summary>
		/// Gets the context link explorer.
		/// </summary>
		/// <value>
		/// The context link explorer.
		/// </value>
		public IContextLinkExplorerWorkItem ContextLinkExplorer
        {
            get;
			private set;
        }

		public IFilterSelectButtonWorkItem FilterSelectButton
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the help explorer.
		/// </summary>
		/// <value>
		/// The help explorer.
		/// </value>
		public IHelpExplorerWorkItem HelpExplorer 
		{
            get;
			private set;
        }

		/// <summary>
		/// Gets the details explorer.
		/// </summary>
		/// <value>
		/// The details explorer.
		/// </value>
		public IDetailsExplorerWorkItem DetailsExplorer
		{
            get;
			private set;
        }

		/// <summary>
		/// Gets the property explorer.
		/// </summary>
		/// <value>
		/// The property explorer.
		/// </value>
		public IPropertyExplorerWorkItem PropertyExplorer
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the data quality explorer.
		/// </summary>
		/// <value>
		/// The data quality explorer.
		/// </value>
		public IDataQualityExplorerWorkItem DataQualityExplorer
		{
			get;
			private set;
		}

		public ISmartPart ListbrowserSmartPart
		{
            get;
			private set;
        }

		/// <summary>
		/// Gets the print helper work item.
		/// </summary>
		/// <value>
		/// The print helper work item.
		/// </value>
		public WorkItemBase PrintHelperWorkItem
		{
			get;
			private set;
		}

	    /// <summary>
	    /// The message box messageKeys and Messagetypes for data delete
	    /// </summary>
	    public IDictionary<MessageReason, MessageDefinition> MessageKeyDictionary
	    {
	        get;
	        private set;
	    }

		/// <summary>
		/// Runs the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="workspaceKey"></param>
		/// <param name="setup"></param>
		public void Run(Context context, string workspaceKey, StandardBrowsingSetup setup)
		{
			Guard.ArgumentNotNull(context, "context: null not allowed");
			Guard.ArgumentNotNull(workspaceKey, "workspaceKey: null not allowed");
			Guard.ArgumentNotNull(setup, "setup: null not allowed");

			// The flag must be set before OnRunStarted, whose guard checks it.
			parametrizedRunCalled = true;
			DefaultWorkspaceKey = workspaceKey;
			Context = context;
			Setup = setup;

			// A read-only context always forces the setup to read-only, whatever the caller
			// passed.
			if (Context.ReadOnly)
			{
				Setup.ReadOnly = true;
			}

            OnRunStarted();
		}

		public bool UseCaseReadOnly 
		{
			get
			{
				return this.Setup.ReadOnly;
			}
			set
			{
				// Read-only can only be switched on here. Once the setup is read-only, assigning
				// false is ignored.
				if (!this.Setup.ReadOnly)
				{
					this.Setup.ReadOnly = value;
				}
			}
		}

        /// <summary>
        /// ActionStatusDelegates
        /// </summary>
	    public StandardBrowsingActionStatusDelegateDefinition ActionStatusDelegates
	    {
            get
            {
                return _actionStatusDelegates;
            }
	    }

        #region event SelectedObjectChanged
		/// <summary>
		/// Occurs when [selected object changed].
		/// </summary>
		public event EventHandler<DataEventArgs<object>> SelectedObjectChanged;

		/// <summary>
		/// Invokes the selected object changed.
		/// </summary>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{System.Object}"/> instance containing the event data.</param>
		public void InvokeSelectedObjectChanged(DataEventArgs<object> e)
		{
			var handler = SelectedObjectChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion        

        #region event SelectedObjectChanging
		/// <summary>
		/// Occurs when [selected object changing].
		/// </summary>
		public event EventHandler<SelectionChangingCancelEventArgs> SelectedObjectChanging;

		/// <summary>
		/// Invokes the selected object changing.
		/// </summary>
		/// <param name="e">The <see cref="Torderel.Irw.SystemComponents.StandardUI.Interface.SelectionChangingCancelEventArgs"/> instance containing the event data.</param>
		public void InvokeSelectedObjectChanging(SelectionChangingCancelEventArgs e)
		{
			var handler = SelectedObjectChanging;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		#region event SelectionCleared
		/// <summary>
		/// Occurs when [selection cleared].
		/// </summary>
		public event EventHandler<EventArgs> SelectionCleared;

		/// <summary>
		/// Invokes the selection cleared.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		public void InvokeSelectionCleared(EventArgs e)
		{
			var handler = SelectionCleared;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		#region event InitializeLayout

		/// <summary>
		/// The event for work item initialize layout.
		/// </summary>
		public	event	EventHandler	InitializeLayout;

		/// <summary>
		/// Invokes the work item initialize object.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public	void	InvokeInitializeLayout( EventArgs	e )
		{
			var initializeLayout	=	InitializeLayout;

			if( initializeLayout != null )
			{
				initializeLayout( this , e );
			}
		}
		#endregion

		#region Events GridCreated

		public event EventHandler<DataEventArgs<object>> GridCreated;

		public void InvokeGridCreated(object grid)
		{
			var gridCreated = GridCreated;

			if (gridCreated != null)
			{
				gridCreated(this, new DataEventArgs<object>(grid));
			}
		}

		#endregion

		#region event ContextMenuCreated

		/// <summary>
		/// The xcontext menu created
		/// </summary>
		public	event	EventHandler<DataEventArgs<Tuple<ICommandBarControlTemplate, IActionSourceHost>>>		ContextMenuCreated;

		/// <summary>
		/// Invoke the ContextMenuCreated event
		/// </summary>
		/// <param name="contextMenu"></param>
		/// <param name="actionSourceHost"></param>
		public void InvokeContextMenuCreated( ICommandBarControlTemplate contextMenu , IActionSourceHost	actionSourceHost )
		{
			var contextMenuCreated	=	ContextMenuCreated;

			if( contextMenuCreated != null )
			{
				contextMenuCreated( this , new DataEventArgs<Tuple<ICommandBarControlTemplate, IActionSourceHost>>( new Tuple<ICommandBarControlTemplate, IActionSourceHost>( contextMenu, actionSourceHost ) ) );
			}
		}
		#endregion

		public string ShowMessageObject(string messageId)
		{
			IMessageObject message = MessageManager.GetMessageObject(messageId);

			// The caller can adapt the message before it is shown. No target row exists here, so
			// null is passed.
			if (MessageWithTargetOccursDelegate != null)
			{
				MessageWithTargetOccursDelegate(this, message, null);
			}
			return ShowMessageObject(message);
		}

		public string ShowMessageObject(IMessageObject message)
		{
			// Returns the first answer's text, or an empty string when the message manager returns
			// no answers.
			ReadOnlyCollection<object> result = MessageManager.Show(this, message);
			if (result.Count > 0)
			{
				return result[0].ToString();
			}
			return string.Empty;
		}

        public ICollection<object> GetSelectedObjects()
        {
            ICollection<object> returnValue = OnGetSelection();

            return returnValue;
        }

		#region event GetSelection
		/// <summary>
		/// The event for get selection fired by the work item.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GetSelection", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<ICollection<object>>> GetSelection;

		/// <summary>
		/// Raises the GetSelection event and returns the collected selection.
		/// </summary>
		public ICollection<object> OnGetSelection()
		{
			// Subscribers fill the supplied collection. With no subscriber, the result is empty
			// and never null.
			ICollection<object> collection = new Collection<object>();
			var handler = this.GetSelection;
        
			if (handler != null)
			{
				handler(this, new DataEventArgs<ICollection<object>>(collection));
			}
			return collection;
		}
		#endregion

		/// <summary>
		/// RefreshBecauseOfContextChanged
		/// </summary>
		/// <param name="contextChangeInfo"></param>
		public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
		{
            // Child work items are refreshed with the new context before the list is reread.
            RefreshChildWorkItemsBecauseOfContextChanged(Context);
			LoadData(ReadReason.ContextChanged);
		}

		/// <summary>
		/// Refreshes the because of bestand changed.
		/// </summary>
		/// <param name="refreshInfo">The refresh information.</param>
		public void RefreshBecauseOfBestandChanged(RefreshInfo refreshInfo)
		{
			LoadData(ReadReason.BestandChanged);
		}
		#endregion
	}
}
