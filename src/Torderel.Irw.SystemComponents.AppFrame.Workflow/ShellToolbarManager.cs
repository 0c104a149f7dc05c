/*
 * Manages the toolbars that work items place in the shell's command bar host. Each toolbar is
 * registered under the caller's top-level work item. A toolbar is shared by its key, or by its
 * name when the key is empty, so several work items can use one toolbar. Each new toolbar gets a
 * checkbox entry in the View toolbar group of the main menu to toggle it. A toolbar leaves the
 * host and the menu only when no work item lists it any longer; a work item's Terminated event
 * removes all of its toolbars. Toolbars registered with managed visibility are hidden while their
 * work item's use case is inactive and shown again when it becomes active. Use case events and
 * every add or remove re-check this state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    [Service(typeof(IShellToolbarManager), AddOnDemand = true)]
    public class ShellToolbarManager : IShellToolbarManager
    {
        #region Fields (6) 

        /// <summary>
        /// Key of the View menu group that receives one checkbox entry per toolbar.
        /// </summary>
        private const string AnchorPopUpTemplateKey = "View.ToolbarGroup";

        private readonly ICommandBarHost shellCommandBarHost;
        private readonly IMdiSheetManager mdiSheetManager;
        private readonly Form shellForm;
        private readonly IShellManager shellManager;
        /// <summary>
        /// Keys of toolbars that ManageVisibility hid because their use case was inactive. Only
        /// these are made visible again, so a toolbar the user hid stays hidden.
        /// </summary>
        private readonly List<string> formerVisibleToolbars = new List<string>();
        /// <summary>
        /// Maps each managed toolbar to the work item whose IsUseCaseActive decides its visibility.
        /// Only the first registering work item is kept.
        /// </summary>
        private readonly Dictionary<ICommandBar, WorkItemBase> manageVisibiltyDictionary = new Dictionary<ICommandBar, WorkItemBase>();
        /// <summary>
        /// Maps a top-level work item to the toolbars it uses; one toolbar can appear in several
        /// lists. An entry exists only while its list is non-empty, and only then is the manager
        /// subscribed to that work item's Terminated event.
        /// </summary>
        private readonly Dictionary<WorkItemBase, IList<ICommandBar>> toolBarDictionary = new Dictionary<WorkItemBase, IList<ICommandBar>>();
        private ShellToolbarManagerSetup setup;

        #endregion Fields 

        #region Constructors (1) 

        [InjectionConstructor]
        public ShellToolbarManager([ServiceDependency] IShellManager shellManager, [ServiceDependency] IMdiSheetManager mdiSheetManager)
        {
            Guard.ArgumentNotNull(shellManager, "shellManager");
            // The host may be null. In that case every public method does nothing, and AddToolbar
            // returns null.
            shellCommandBarHost = shellManager.GetStandartCommandBarHost();
            this.shellManager = shellManager;
            this.mdiSheetManager = mdiSheetManager;
            // Null when the main window is not a Form. The event handlers compare this value with
            // Form.ActiveForm.
            shellForm = shellManager.StandardShellWorkspace.MainWindow.PlatformObject as Form;
        }

        #endregion Constructors 

        #region Properties (1) 
        /// <summary>
        /// Taken from configuration, or created new when none is present. The getter also creates a
        /// default on first access.
        /// </summary>
        [ConfigurationDependency(typeof(ShellToolbarManagerSetup), NotPresentBehavior = NotPresentBehavior.CreateNew)]     
        public ShellToolbarManagerSetup Setup
        {
            get { return setup ?? (setup = new ShellToolbarManagerSetup()); }
            set { setup = value; }
        }
        #endregion Properties 

        #region Methods (14) 

        #region Public Methods (7) 

        public ICommandBar AddToolbar(WorkItemBase parentWorkItem, string toolbarKey, string toolbarName)
        {
            // Passes the configured ManageVisibility setting as the default for this overload.
            return AddToolbar(parentWorkItem, toolbarKey, toolbarName, setup.ManageVisibility);
        }
        public ICommandBar AddToolbar(WorkItemBase parentWorkItem, string toolbarKey, string toolbarName, bool manageVisibility)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            Guard.ArgumentNotNullOrEmptyString(toolbarName, "toolbarName");

            ICommandBar commandBar = null;
            // Toolbars belong to the top-level work item, so nested work items of one use case
            // share the same registration.
            var topLevelWorkItem = WorkItemBase.GetTopLevelWorkItem(parentWorkItem) as WorkItemBase;
            if (!(shellCommandBarHost == null) && !(topLevelWorkItem == null))
            {
                //CommandBars Container suspend
                bool beginEndUpdate = false;
                // The host update is begun only if none is already running. The flag lets the
                // finally block end only the update that this call started.
                if (!shellCommandBarHost.IsUpdating)
                {
                    beginEndUpdate = true;
                    shellCommandBarHost.BeginUpdate();
                }

                Control commandBarsContainer = shellCommandBarHost.HostingContainer.PlatformObject as Control;
                if (commandBarsContainer != null)
                {
                    commandBarsContainer.SuspendLayout();
                }

                try
                {
                    // search commandbar in dictionary
                    commandBar = FindExistingToolbar(toolbarKey, toolbarName);

                    // A toolbar already registered by any work item is reused. It gets no second
                    // host entry and no second menu entry; it is only registered for this work
                    // item as well.
                    if (commandBar == null)
                    {
                        // add new commandbar 
                        commandBar = shellCommandBarHost.AddNewCommandBar(toolbarKey, CommandBarStyle.MenuBar);

                        commandBar.Name = toolbarName;

                        //fix for bug in Framework control - see Bug#13977 for details
                        try
                        {
                            // A newly created bar that reports itself as floating at docked row 2,
                            // column 0, position 0, with no floating position, is given docked row
                            // 1, column 2 explicitly.
                            if (commandBar.Position == CommandBarPosition.Floating && commandBar.DockedRow == 2 && commandBar.PositionInRow == 0 && commandBar.DockedColumn == 0)
                            {
                                //Vorsicht!! das funktioniert nur wenn die toolbar an einer nicht default - Position neu angelegt wurde, wo der Infra Framework davon ausging, dass zugewiesene Positionswerte ignoriert werden!!!!!
                                //hier muss man selber an der Position kümmern
                                if (commandBar.FloatingPosition.IsEmpty)
                                {
                                    commandBar.DockedRow = 1;
                                    commandBar.DockedColumn = 2;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure while adjusting the position is only traced. The bar is
                            // still shown and added to the menu.
                            Tracer.Error(TraceCategories.Default, e);
                        }

                        //Anzeige erzwingen falls - evtl. noch die Prören
                        if (Setup.ManageVisibility && !commandBar.Visible && !formerVisibleToolbars.Contains(commandBar.Key))
                        {
                            commandBar.Visible = true;
                        }

                        // Only new bars get a menu entry; reused bars already have one.
                        AddToolbarEntryToMainMenu(commandBar);
                    }

                    // Runs for both new and reused bars. Adding the same bar twice to the same
                    // work item is ignored.
                    AddToolbarToDictionary(topLevelWorkItem, commandBar, manageVisibility);

                    // Re-checks every managed bar, so a bar added for an inactive use case is
                    // hidden at once.
                    ManageVisibilities();
                }
                finally
                {
                    //resume commandbar container layout
                    if (beginEndUpdate)
                    {
                        // Runs in finally, so the host update and the container layout are resumed
                        // even if creating the bar throws.
                        shellCommandBarHost.EndUpdate();
                    }

                    if (commandBarsContainer != null)
                    {
                        commandBarsContainer.ResumeLayout();
                    }
                }
            }

            // Null when the host or the top-level work item is missing.
            return commandBar;
        }

        public void RemoveToolbar(WorkItemBase parentWorkItem, ICommandBar toolbar)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            Guard.ArgumentNotNull(toolbar, "toolbar");

            var topLevelWorkItem = WorkItemBase.GetTopLevelWorkItem(parentWorkItem) as WorkItemBase;
            if (!(shellCommandBarHost == null) && !(topLevelWorkItem == null))
            {
                // Like AddToolbar, this unregisters under the top-level work item.
                RemoveToolbarFromDictionary(topLevelWorkItem, toolbar);
                //falls Toolbar aus anderen Use Cases noch referenziert wird -> da kann nichts entfernt werden!
                if (!IsToolbarReferenced(toolbar))
                {
                    // Both the host bar and its menu entry are removed only when the bar is now
                    // absent from every work item's list.
                    shellCommandBarHost.RemoveCommandBar(toolbar);
                    RemoveToolbarEntryFromMainMenu(toolbar);
                }

                // Runs even when the bar stays, because its managed-visibility entry has just been
                // dropped.
                ManageVisibilities();
            }
        }

        public void RemoveAllToolbars(WorkItemBase parentWorkItem)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");

            var topLevelWorkItem = WorkItemBase.GetTopLevelWorkItem(parentWorkItem) as WorkItemBase;
            if (!(shellCommandBarHost == null) && !(topLevelWorkItem == null) && toolBarDictionary.ContainsKey(topLevelWorkItem))
            {
                // Iterates over a copy because RemoveToolbarFromDictionary changes this list, and
                // may remove the whole entry, during the loop. A top-level work item without
                // toolbars has no entry and leaves everything as it is.
                ICommandBar[] commandBarArray = new ICommandBar[toolBarDictionary[topLevelWorkItem].Count];
                toolBarDictionary[topLevelWorkItem].CopyTo(commandBarArray, 0);
                foreach (ICommandBar commandBar in commandBarArray)
                {
                    RemoveToolbarFromDictionary(topLevelWorkItem, commandBar);
                    //falls Toolbar aus anderen Use Cases noch referenziert wird -> da kann nichts entfernt werden!
                    if (!IsToolbarReferenced(commandBar))
                    {
                        // The host entry is removed only if the host still contains the bar.
                        if (shellCommandBarHost.CommandBars.Contains(commandBar))
                        {
                            shellCommandBarHost.RemoveCommandBar(commandBar);
                        }
                        RemoveToolbarEntryFromMainMenu(commandBar);
                        var template = GetCommandBarControlTemplateFromToolbar(commandBar);
                        if (template != null)
                        {
                            shellCommandBarHost.RemoveControlTemplate(template);
                        }
                    }
                }

                // Re-checks the bars still managed after the removals.
                ManageVisibilities();
            }
        }

        public ICommandBarHost GetCommandBarHost()
        {
            return shellCommandBarHost;
        }

        #endregion Public Methods 

        #region Private Methods (7) 

        #region Event subscriptions (3) 

        /// <summary>
        /// Runs on the UI thread. It acts only when managed bars exist and when the shell form or
        /// no form is active, so activation while another form has focus leaves the toolbars as
        /// they are.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.Kernel.UseCaseActivated", ThreadOption.UserInterface)]
	    public void OnUseCaseActivated(object sender, EventArgs e)
	    {
	        if (sender != null && manageVisibiltyDictionary.Count > 0)
	        {
	            var traceText = new StringBuilder("--ShellToolBarManager OnUseCaseActivated ActiveForm ");
	            if (Form.ActiveForm != null)
	            {
	                traceText.Append((!string.IsNullOrEmpty(Form.ActiveForm.Text))
	                    ? Form.ActiveForm.Text
	                    : Form.ActiveForm.GetType().ToString());
	            }
	            else
	            {
	                traceText.Append("null");
	            }

	            if (Form.ActiveForm == shellForm || Form.ActiveForm == null)
	            {
	                // The sender must be a work item; any other sender changes nothing.
	                var workItem = sender as WorkItemBase;
	                if (workItem != null)
	                {
	                    ManageVisibilities();
	                }
	            }
	        }
	    }

	    [EventSubscription("topic://Torderel.Irw.Kernel.UseCaseDeactivated", ThreadOption.UserInterface)]
        public void OnUseCaseDeactivated(object sender, EventArgs e)
        {
            // Does nothing unless managed visibility is configured.
            if (Setup.ManageVisibility)
            {
                var traceText = new StringBuilder("--ShellToolBarManager OnUseCaseDeactivated ActiveForm ");
                if (Form.ActiveForm != null)
                {
                    traceText.Append((!string.IsNullOrEmpty(Form.ActiveForm.Text))
                        ? Form.ActiveForm.Text
                        : Form.ActiveForm.GetType().ToString());
                }
                else
                {
                    traceText.Append("null");
                }

                if (Form.ActiveForm == shellForm || Form.ActiveForm == null)
                {
                    // Re-checks only when no MDI child is left open in the shell workspace.
                    if (mdiSheetManager.GetNumberOfMdiChilds(shellManager.StandardShellWorkspaceAsMdiWorkspace) == 0)
                    {
                        ManageVisibilities();
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed in AddToolbarToDictionary for each top-level work item that has toolbars.
        /// Removing its last toolbar also unsubscribes it.
        /// </summary>
        void OnWorkItemTerminated(object sender, EventArgs e)
        {
            var workItem = sender as WorkItemBase;
            if (workItem != null)
            {
                RemoveAllToolbars(workItem);
            }
        }

        #endregion Event subscriptions 

        /// <summary>
        /// Searches the lists of all work items in turn and returns the first match. With key
        /// "Edit", any bar whose Key is "Edit" matches whatever its name. With an empty key, the
        /// Name is compared instead.
        /// </summary>
        private ICommandBar FindExistingToolbar(string toolbarKey, string toolbarName)
        {
            foreach (KeyValuePair<WorkItemBase, IList<ICommandBar>> toolbarPair in toolBarDictionary)
            {
                var list = toolbarPair.Value;
                if (list != null && list.Count > 0)
                {
                    foreach (var tb in list)
                    {
                        if (string.IsNullOrEmpty(toolbarKey))
                        {
                            if (tb.Name == toolbarName)
                                return tb;
                        }
                        else
                        {
                            if (tb.Key == toolbarKey)
                                return tb;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The first toolbar registered for a work item creates its list and subscribes to its
        /// Terminated event. RemoveToolbarFromDictionary undoes both when the list becomes empty.
        /// </summary>
        private void AddToolbarToDictionary(WorkItemBase parentWorkItem, ICommandBar commandBar, bool manageVisibility)
        {
            if ((parentWorkItem != null) && (commandBar != null))
            {
                //Dictionary aktualisieren
                if (!toolBarDictionary.ContainsKey(parentWorkItem))
                {
                    toolBarDictionary.Add(parentWorkItem, new List<ICommandBar>());
                    parentWorkItem.Terminated += OnWorkItemTerminated;
                }
                if (!toolBarDictionary[parentWorkItem].Contains(commandBar))
                {
                    toolBarDictionary[parentWorkItem].Add(commandBar);
                }
                // Recorded only when managing is requested and the bar is not yet managed, so the
                // first registering work item keeps control of its visibility.
                if (manageVisibility && !manageVisibiltyDictionary.ContainsKey(commandBar))
                {
                    manageVisibiltyDictionary.Add(commandBar, parentWorkItem);
                }
            }
        }

        private void RemoveToolbarFromDictionary(WorkItemBase parentWorkItem, ICommandBar commandBar)
        {
            if ((parentWorkItem != null) && (commandBar != null))
            {
                //Dictionary aktualisieren
                if (toolBarDictionary.ContainsKey(parentWorkItem) &&
                    toolBarDictionary[parentWorkItem].Contains(commandBar))
                {
                    toolBarDictionary[parentWorkItem].Remove(commandBar);
                    if (toolBarDictionary[parentWorkItem].Count == 0)
                    {
                        // Unsubscribes before the entry is removed, so a work item with no
                        // toolbars no longer triggers RemoveAllToolbars.
                        parentWorkItem.Terminated -= OnWorkItemTerminated;
                        toolBarDictionary.Remove(parentWorkItem);
                    }
                }

                // The managed entry is dropped even if other work items still list the bar. After
                // that the bar is neither hidden nor restored by use case state.
                if (manageVisibiltyDictionary.ContainsKey(commandBar))
                {
                    manageVisibiltyDictionary.Remove(commandBar);
                }
            }
        }

        /// <summary>
        /// True if any work item's list still holds the bar. This decides whether it may leave the
        /// host and the menu.
        /// </summary>
        private bool IsToolbarReferenced(ICommandBar commandBar)
        {
            foreach (KeyValuePair<WorkItemBase, IList<ICommandBar>> pair in toolBarDictionary)
            {
                if (pair.Value.Contains(commandBar))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts only other work items whose use case is active. If A is inactive and B is active
        /// and both list the bar, hiding it for A is skipped.
        /// </summary>
        private bool IsToolbarReferencedFromOtherActiveUseCase(WorkItemBase currentWorkItem, ICommandBar commandBar)
        {
            foreach (KeyValuePair<WorkItemBase, IList<ICommandBar>> pair in toolBarDictionary)
            {
                if (!pair.Key.Equals(currentWorkItem) && pair.Key.IsUseCaseActive)
                {
                    if (pair.Value.Contains(commandBar))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the checkbox entry only when both the standard menu bar and the View group
        /// template exist; otherwise the toolbar has no menu entry.
        /// </summary>
        private void AddToolbarEntryToMainMenu(ICommandBar commandBar)
        {
            if (shellCommandBarHost != null)
            {
                var mainMenu = shellCommandBarHost.GetCommandBar("Torderel.Irw.StandardMenuBar");
                if (mainMenu != null)
                {
                    var viewMenu =
                        shellCommandBarHost.GetControlTemplate(AnchorPopUpTemplateKey);
                    if (viewMenu != null)
                    {
                        // The menu key is "Torderel.Irw.Toolbar." plus the toolbar key.
                        // GetCommandBarFromMenuBarEntryKey strips this prefix again. For example,
                        // key "Edit" gives "Torderel.Irw.Toolbar.Edit".
                        var newMenuPoint = shellCommandBarHost.AddNewControlTemplate(
                            CreateMenuBarEntryKey(commandBar),
                            commandBar.Name,
                            CommandBarControlTemplateStyle.Checkbox);

                        // The initial check state matches the bar's current visibility.
                        if (commandBar.Visible)
                        {
                            newMenuPoint.IsChecked = true;
                        }

                        viewMenu.AddControlTemplate(newMenuPoint);

                        //attach OnClick event if not otherwise attached
                        EventInfo clickEvent = newMenuPoint.GetType().GetEvent("Click");
                        // The Click event is looked up by reflection on the template's runtime
                        // type, and OnShowToolbarClick is bound to it by name. If the type has no
                        // Click event, the entry is added but toggles nothing.
                        if (clickEvent != null)
                        {
                            Delegate del = Delegate.CreateDelegate(clickEvent.EventHandlerType, this, "OnShowToolbarClick");
                            clickEvent.AddEventHandler(newMenuPoint, del);
                        }
                    }
                }
            }
        }

        private void RemoveToolbarEntryFromMainMenu(ICommandBar commandBar)
        {
            if (shellCommandBarHost != null)
            {
                // The entry is found by the same prefixed key under which
                // AddToolbarEntryToMainMenu created it.
                var menuEntryToRemove = GetCommandBarControlTemplateFromToolbar(commandBar);
                if (menuEntryToRemove != null)
                {
                    shellCommandBarHost.RemoveControlTemplate(menuEntryToRemove);

                    //detach OnClick event
                    EventInfo clickEvent = menuEntryToRemove.GetType().GetEvent("Click");
                    if (clickEvent != null)
                    {
                        // A delegate made for the same target and method compares equal, so this
                        // detaches the handler attached when the entry was created.
                        Delegate del = Delegate.CreateDelegate(clickEvent.EventHandlerType, this, "OnShowToolbarClick");
                        clickEvent.RemoveEventHandler(menuEntryToRemove, del);
                    }
                }
            }
        }

        /// <summary>
        /// For a null bar, the empty string makes callers skip the template lookup.
        /// </summary>
        private static string CreateMenuBarEntryKey(ICommandBar commandBar)
        {
            if (commandBar != null)
            {
                return "Torderel.Irw.Toolbar." + commandBar.Key;

            }
            else
            {
                return string.Empty;
            }
        }

        private ICommandBar GetCommandBarFromMenuBarEntryKey(string menuBarEntryKey)
        {
            if (!string.IsNullOrEmpty(menuBarEntryKey))
            {
                // Keys without the prefix, or keys that are only the prefix, leave an empty
                // toolbar key, so the method returns null.
                var toolbarKey = menuBarEntryKey.StartsWith("Torderel.Irw.Toolbar.", StringComparison.Ordinal)
                    ? menuBarEntryKey.Remove(0, "Torderel.Irw.Toolbar.".Length)
                    : string.Empty;

                if (!string.IsNullOrEmpty(toolbarKey) && shellCommandBarHost != null)
                {
                    return shellCommandBarHost.GetCommandBar(toolbarKey);
                }
            }

            return null;

        }

        /// <summary>
        /// Returns null when the host or the bar is missing, or when no template has the derived
        /// key.
        /// </summary>
        private ICommandBarControlTemplate GetCommandBarControlTemplateFromToolbar(ICommandBar commandBar)
        {
            if (commandBar != null && shellCommandBarHost != null)
            {
                string menuEntryKey = CreateMenuBarEntryKey(commandBar);
                if (!string.IsNullOrEmpty(menuEntryKey))
                {
                    return shellCommandBarHost.GetControlTemplate(menuEntryKey);
                }
            }
            return null;
        }

        /// <summary>
        /// Toggles the bar behind a menu entry and keeps the check mark in step. These manual
        /// toggles are not recorded in formerVisibleToolbars.
        /// </summary>
        private void OnShowToolbarClick(object sender, EventArgs e)
        {
            var clickedTemplate = sender as ICommandBarControlTemplate;
            if (clickedTemplate != null)
            {
                var commandBar = GetCommandBarFromMenuBarEntryKey(clickedTemplate.Key);
                if (commandBar != null)
                {
                    if (commandBar.Visible)
                    {
                        commandBar.Visible = false;
                        clickedTemplate.IsChecked = false;
                    }
                    else
                    {
                        commandBar.Visible = true;
                        clickedTemplate.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no bars are managed. Otherwise it wraps all changes in one global UI
        /// update, unless one is already running, and ends only an update it started.
        /// </summary>
        private void ManageVisibilities()
        {
            if (manageVisibiltyDictionary.Count > 0)
            {
                bool beginEndUpdate = false;

                try
                {
                    if (!shellManager.IsUpdatingGlobalUI)
                    {
                        shellManager.BeginUpdateGlobalUI();
                        beginEndUpdate = true;
                    }

                    foreach (var manageVisibilityPair in manageVisibiltyDictionary)
                    {
                        // Each managed bar is judged by the IsUseCaseActive of the work item it
                        // was registered with.
                        ManageVisibility(manageVisibilityPair.Value, manageVisibilityPair.Key, manageVisibilityPair.Value.IsUseCaseActive);
                    }
                }
                finally
                {
                    if (beginEndUpdate)
                    {
                        shellManager.EndUpdateGlobalUI();
                    }
                }
            }
        }

        /// <summary>
        /// For an active use case, only a bar that this method hid earlier is shown again. Its menu
        /// entry is made visible, and its check mark follows Visible. For an inactive use case, the
        /// bar is hidden and its key recorded, unless another active use case lists it. Example:
        /// bar "Edit" of A is visible; A becomes inactive, so "Edit" is hidden and recorded; A
        /// becomes active again, so "Edit" is shown and its key removed.
        /// </summary>
        private void ManageVisibility(WorkItemBase currentWorkItem, ICommandBar commandBar, bool visible)
        {
            if (commandBar != null)
            {
                //Sichtbarkeiten managen
                if (visible)
                {
                    if (!commandBar.Visible)
                    {
                        if (formerVisibleToolbars.Contains(commandBar.Key))
                        {
                            commandBar.Visible = true;
                            formerVisibleToolbars.Remove(commandBar.Key);
                        }

                        // A bar the user hid stays hidden here, but its menu entry becomes visible
                        // and unchecked. A bar that is already visible leaves its entry untouched.
                        var template = GetCommandBarControlTemplateFromToolbar(commandBar);
                        if (template != null)
                        {
                            template.Visible = true;
                            template.IsChecked = commandBar.Visible;
                        }
                    }
                }
                else
                {
                    var isToolbarReferencedFromOtherActiveUseCase =
                        IsToolbarReferencedFromOtherActiveUseCase(
                            currentWorkItem, commandBar);

                    if (commandBar.Visible && !isToolbarReferencedFromOtherActiveUseCase)
                    {
                        commandBar.Visible = false;
                        formerVisibleToolbars.Add(commandBar.Key);
                    }

                    // The menu entry is hidden even when the bar was already invisible, as long as
                    // no other active use case uses the bar.
                    if (!isToolbarReferencedFromOtherActiveUseCase)
                    {
                        var template = GetCommandBarControlTemplateFromToolbar(commandBar);
                        if (template != null)
                        {
                            template.Visible = false;
                            template.IsChecked = commandBar.Visible;
                        }
                    }
                }
            }
        }

        #endregion Private Methods 

        #endregion Methods 
    }
}
