/*
 * Builds a standard menu bar and toolbar on a new command bar host, then attaches that host to a
 * shell workspace's main window or to a smart part's platform object. Callers first queue keys
 * with IncludeMenuBarItem and IncludeToolBarItem, or set the include-all and create flags, and
 * then call one of the Run overloads, which store the targets and go straight into OnRunStarted.
 * From there RunStandardWindowMenu creates the host and runs CreateMenu and CreateToolbar inside
 * an update batch. It then attaches the host and asks the action manager for initial states.
 * CreateMenu and CreateToolbar walk fixed blocks in screen order, and most blocks remove their key
 * from the pending lists and fill one shared parameter object, while GetParentMenuItem supplies
 * every parent key and throws for unmapped ones. The host stays reachable through CommandBarHost,
 * backs the toolbar show/hide action, and is detached and removed on termination when a host key
 * was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Erstellt ein Standardwindow (Menuebar, Toolbar, Statusbar) für ein SmartPart bzw. einen Workspace!
    /// </summary>
    [ActionContext("WorkItem")]
    [TypeOptimizer]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenuWorkItem")]
    public class StandardWindowMenuWorkItem : WorkItemBase, IStandardWindowMenuWorkItem
    {
        #region Variablen

        /// <summary>
        /// Creates the command bar host in RunStandardWindowMenu. On termination it looks that host
        /// up again by key and removes it.
        /// </summary>
        private readonly ICommandBarManager commandBarManager;
        /// <summary>
        /// Every menu bar, toolbar, menu item and tool item in this class is added through this
        /// manager. It also registers each new host for popup menu auto-stating.
        /// </summary>
        private readonly IKonfigurationsManager konfigurationsManager;
        /// <summary>
        /// Used only once, to fetch the default status work item by its fixed id before the host is
        /// created.
        /// </summary>
        private readonly IWorkItemManager workItemManager;
        /// <summary>
        /// Fetched from the services in OnRunStarted and copied into each MenuItemParam and
        /// ToolItemParam, so it has to be set before CreateMenu or CreateToolbar runs.
        /// </summary>
        private IActionSourceHost actionSourceHost;
        /// <summary>
        /// Set by both Run overloads. Its PlatformObject becomes the attach target whenever the
        /// workspace is not an IShellWorkspace.
        /// </summary>
        private ISmartPart attachingSmartPart;
        /// <summary>
        /// Null until RunStandardWindowMenu runs. CreateMenu, CreateToolbar and the toolbar action
        /// all read it, and the CommandBarHost property returns this same reference.
        /// </summary>
        private ICommandBarHost commandbarHost;
        /// <summary>
        /// Stays null unless the three-argument Run sets it. The same value names the host in
        /// AddNewHost and decides in OnTerminating whether teardown happens at all.
        /// </summary>
        private string commandBarHostKey;
        /// <summary>
        /// Starts false and is only ever set to true, by GetParentMenuItem when it resolves the
        /// application-specific menu key. Near the end of CreateMenu it gates that menu's extender
        /// entry.
        /// </summary>
        private bool createAnwendungsspezifischMenu;
        /// <summary>
        /// Both build flags default to true, so an item whose flags are never touched creates the
        /// menu bar and the toolbar.
        /// </summary>
        private bool createMenuBar = true;
        private bool createToolBar = true;
        /// <summary>
        /// Pending menu keys. IncludeMenuBarItem fills it before the run, CreateMenu adds
        /// group-related keys while it runs, and most blocks remove their key once built. The order
        /// inside the list has no effect; CreateMenu's block order alone decides the order on
        /// screen.
        /// </summary>
        private readonly List<string> menuItemList = new List<string>();
        /// <summary>
        /// Set by Run. Only its runtime type is inspected, to choose between the shell main window
        /// and the smart part as attach target.
        /// </summary>
        private IWorkspace myWorkspace;
        /// <summary>
        /// Pending toolbar keys, filled by IncludeToolBarItem and emptied entry by entry as
        /// CreateToolbar builds them. Unlike the menu list, nothing adds keys to it during the
        /// build.
        /// </summary>
        private readonly List<string> toolItemList = new List<string>();
        /// <summary>
        /// Holds the status work item fetched in RunStandardWindowMenu. It stays null when the
        /// manager returns nothing or an object that is not a WorkItemBase, and then no status work
        /// item is run.
        /// </summary>
        private WorkItemBase standardWindowMenuDefaultStatusWorkItem;

        #endregion Variablen

        #region Konstruktoren

        /// <summary>
        /// All three services come from injection and are kept for the lifetime of the item. The
        /// host and the targets are only set later, through Run.
        /// </summary>
        [InjectionConstructor]
        public StandardWindowMenuWorkItem([ServiceDependency]IKonfigurationsManager konfigurationsManager, [ServiceDependency]IWorkItemManager workItemManager, [ServiceDependency]ICommandBarManager commandBarManager)
        {
            // The services go into readonly fields, so the same instances serve every later run
            // and the teardown in OnTerminating.
            this.konfigurationsManager = konfigurationsManager;
            this.workItemManager = workItemManager;
            this.commandBarManager = commandBarManager;
        }

        #endregion Konstruktoren

        #region WorkItem Überschreibungen

        /// <summary>
        /// Starts the work item, notifying of its state change.
        /// </summary>
        protected override void OnRunStarted()
        {
            // The base call comes first, before the action source host is fetched or any bar is
            // built.
            base.OnRunStarted();
            // The action source host is fetched before building, because every MenuItemParam and
            // ToolItemParam passes it on.
            this.actionSourceHost = this.Services.Get<IActionSourceHost>();
            // Both targets are only set through Run. If the item is started any other way, nothing
            // is built and only an error is traced.
            if (this.myWorkspace != null && this.attachingSmartPart != null)
            {
                // Building is synchronous: when Run returns, the host exists, both bars are filled
                // and attached, and the initial states have been queried.
                this.RunStandardWindowMenu();
            }
            else
            {
                // In this branch commandbarHost stays null, so CommandBarHost returns null and the
                // toolbar show/hide action does nothing.
                Tracer.Error(
                    TraceCategories.Default,
                    "No smartPart to Attach - Use Interface to supply attaching smartpart");
            }
        }

        /// <summary>
        /// See <see cref="WorkItem.OnTerminating(CancelEventArgs)"/> for details.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnTerminating(CancelEventArgs args)
        {
            // The cancel flag is read only after the base call, so a cancel set during that call
            // also skips the teardown below.
            base.OnTerminating(args);
            // Teardown only happens when a host key was supplied through the three-argument Run.
            // The host is detached from its window before it is removed from the manager.
            if(!args.Cancel && this.commandBarHostKey != null)
            {
                // The host is looked up again by key rather than through the commandbarHost field.
                ICommandBarHost commandBarHost = this.commandBarManager.GetHost(this.commandBarHostKey, this);
                // When GetHost returns null, nothing is detached or removed and termination
                // carries on without an error.
                if(commandBarHost != null)
                {
                    commandBarHost.Detach();
                    // RemoveHost receives the host's own Key property and the parent cast to
                    // UIWorkItem. That cast gives null when the parent is not a UIWorkItem, and
                    // the same cast was used when AddNewHost created the host.
                    this.commandBarManager.RemoveHost(commandBarHost.Key, this.Parent as UIWorkItem);
                }
            }
        }


        /// <summary>
        /// See <see cref="WorkItem.OnActivating(CancelEventArgs)"/> for details.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnActivating(CancelEventArgs args)
        {
            // Guard throws for a null argument before the cancel flag is written, so a null never
            // reaches the base implementation.
            Guard.ArgumentNotNull(args, "args");

            // Activation of this work item is always cancelled, and the flag is set before the
            // base call so the base sees it. The item only builds and owns bars; it never becomes
            // the active work item itself.
            args.Cancel = true;

            base.OnActivating(args);
        }

        #endregion WorkItem Überschreibungen

        /// <summary>
        /// Runs only from OnRunStarted, after Run has stored the workspace and the smart part.
        /// Order matters: the host must exist before any bar is added, and both bars are filled
        /// before the host is attached.
        /// </summary>
        private void RunStandardWindowMenu()
        {
            Tracer.Information(TraceCategories.Default, "CreateStandardWorkItem: RunCreateStandard");
            // The manager is given this item and a fixed id. The result stays in a field, so the
            // status work item remains referenced by this item after the build.
            standardWindowMenuDefaultStatusWorkItem = this.workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenuDefaultStatusWorkItem") as WorkItemBase;
            if (standardWindowMenuDefaultStatusWorkItem != null)
            {
                // The status work item is started before the host exists, so it has already run
                // even if a later step of the build throws.
                standardWindowMenuDefaultStatusWorkItem.Run();
            }
            // A new host is created on every run under commandBarHostKey. The two-argument Run
            // leaves that key unset, so OnTerminating then skips the detach and removal.
            this.commandbarHost = this.commandBarManager.AddNewHost(this.commandBarHostKey, this.Parent as UIWorkItem);
            // Registration follows creation at once, before BeginUpdate and before any bar or
            // entry is added to the host.
            this.konfigurationsManager.RegisterForPopupMenuAutoStating(this.commandbarHost, true);
            // Starts false so that a host already inside an update batch is neither begun nor
            // ended by this method.
            bool blnStarted = false;
            // Update mode is only entered when nobody else has already begun it. blnStarted makes
            // sure EndUpdate is called only by the code that called BeginUpdate, so an outer batch
            // is never ended early.
            if (!this.commandbarHost.IsUpdating)
            {
                blnStarted = true;
                this.commandbarHost.BeginUpdate();
            }
            // CreateMenu must run before CreateToolbar. CreateMenu builds View.Group and
            // View.ToolbarGroup, and CreateToolbar hangs its show/hide entry under
            // View.ToolbarGroup.
            if (this.createMenuBar)
            {
                // Create menu bar
                this.CreateMenu();
            }
            // The toolbar flag is tested on its own, independent of the menu bar flag.
            if (this.createToolBar)
            {
                // Create tool bar
                this.CreateToolbar();
            }
            // A shell workspace attaches the bars to its main window. Any other workspace attaches
            // them to the smart part's own platform object.
            if (this.myWorkspace != null && this.myWorkspace is IShellWorkspace)
            {
                // The cast cannot fail here, because the is test on the same line has just checked
                // the type.
                this.commandbarHost.Attach(((IShellWorkspace)this.myWorkspace).MainWindow);
            }
            else
            {
                // attachingSmartPart is non-null here, because OnRunStarted only calls this method
                // when both targets are set.
                this.commandbarHost.Attach(this.attachingSmartPart.PlatformObject);
            }
            if (blnStarted)
            {
                this.commandbarHost.EndUpdate();
            }
            // Enabled and checked states are queried only after the bars are attached and the
            // update is closed, so every new entry gets its initial state at once.
            this.ActionManager.QueryStatus(this.actionSourceHost);
        }

        #region IStandardWindowMenuWorkItem Member

        /// <summary>
        /// Setzt fest, ob alle Menüs inklusive enthalten sein sollen.
        /// True, wenn alle Menüs enthalten sein sollen, sonst false.
        /// </summary>
        public bool IncludeAllMenuBarItems { get; set; }

        /// <summary>
        /// Setzt fest, ob alle Werkzeugleisten inklusive enthalten sein sollen.
        /// True, wenn alle Toolbar-Menüs enthalten sein sollen, sonst false.
        /// </summary>
        public bool IncludeAllToolBarItems { get; set; }

        /// <summary>
        /// Schließt einen Eintrag in die Menüleiste ein.
        /// Steht dieser Eintrag in keiner Beziehung zu den medhtodeninternen
        /// Menüs des Hauptfensters (bzw.des Aufrufers), wird dieser ignoriert.
        /// Steht er im Zusammenahng mit den globalen Menüs (Windowmenu), wird
        /// er eingetragen, soweit die Bedingungen erfüllt sind.
        /// </summary>
        /// <param name="menuBarItemKey">Key of the Menuitem for Include</param>
        public void IncludeMenuBarItem(string menuBarItemKey)
        {
            // Null and empty keys throw here, before either list is touched.
            Guard.ArgumentNotNullOrEmptyString(menuBarItemKey, "menuBarItemKey");
            // Duplicate keys are ignored. The parent key is queued before the child. An unknown
            // key throws from GetParentMenuItem, so it never reaches the list.
            if (!this.menuItemList.Contains(menuBarItemKey))
            {
                // Example: "File.SaveAndNewWithData" queues "File.SaveAndNew" first and then
                // itself. "File.Save" queues "File.Group" and then itself. A group key queues the
                // menu bar key, which no block in CreateMenu consumes.
                string parentKey = this.GetParentMenuItem(menuBarItemKey);
                // The parent check keeps a shared parent single. Example: including File.Save and
                // then File.Print leaves File.Group, File.Save, File.Print in the list, with
                // File.Group queued once.
                if (!this.menuItemList.Contains(parentKey))
                {
                    this.menuItemList.Add(parentKey);
                }
                // The child goes in after its parent. Neither position matters to CreateMenu,
                // which only tests whether a key is in the list.
                this.menuItemList.Add(menuBarItemKey);
            }
        }

        /// <summary>
        /// Schließt einen Eintrag in die Werkzeugeiste ein.
        /// Steht dieser Eintrag in keiner Beziehung zu den medhtodeninternen
        /// Menüs des Hauptfensters (bzw.des Aufrufers), wird dieser ignoriert.
        /// Steht er im Zusammenahng mit den globalen Toolbars (Windowmenu), wird
        /// er eingetragen, soweit die Bedingungen erfüllt sind.
        /// </summary>
        /// <param name="toolBarItemKey">Key of the Toolbaritem for Include</param>
        public void IncludeToolBarItem(string toolBarItemKey)
        {
            Guard.ArgumentNotNullOrEmptyString(toolBarItemKey, "toolBarItemKey");
            // Tool items are not checked against GetParentMenuItem, so any non-empty key is
            // accepted. Only the keys that CreateToolbar tests have an effect.
            if (!this.toolItemList.Contains(toolBarItemKey))
            {
                // A repeated key is stored once. CreateToolbar removes each key as it builds it,
                // so each tool item appears at most once.
                this.toolItemList.Add(toolBarItemKey);
            }
        }

        /// <summary>
        /// Starts Work
        /// </summary>
        /// <param name="workspace">Workspace of the SmartPart</param>
        /// <param name="smartPart">SmartPart wich the Windows Standardbar should be atached</param>
        public void Run(IWorkspace workspace, ISmartPart smartPart)
        {
            // Both overloads store the targets and then start the run directly. OnRunStarted logs
            // an error instead of building if either target is missing.
            Guard.ArgumentNotNull(workspace, "workspace");
            // Both guards run before any field is written, so a rejected call leaves the targets
            // of any earlier call as they were.
            Guard.ArgumentNotNull(smartPart, "smartPart");
            this.myWorkspace = workspace;
            this.attachingSmartPart = smartPart;
            // OnRunStarted is called directly here, so this method itself triggers the whole
            // build.
            this.OnRunStarted();
        }

        /// <summary>
        /// Starts Work with supplied commandbarhostkey
        /// </summary>
        /// <param name="workspace">Workspace of the SmartPart</param>
        /// <param name="smartPart">SmartPart wich the Windows Standardbar should be atached</param>
        /// <param name="commandbarHostKey">Key of the commandbar host on which to ad the menu items</param>
        public void Run(IWorkspace workspace, ISmartPart smartPart, string commandbarHostKey)
        {
            Guard.ArgumentNotNull(workspace, "workspace");
            Guard.ArgumentNotNull(smartPart, "smartPart");
            // Only null is rejected here. An empty key reaches AddNewHost unchanged.
            Guard.ArgumentNotNull(commandbarHostKey, "commandbarHostkey");
            // The targets and the key are all stored before OnRunStarted reads them.
            this.myWorkspace = workspace;
            this.attachingSmartPart = smartPart;
            // Setting the key is what later lets OnTerminating find the host again and remove it.
            this.commandBarHostKey = commandbarHostKey;
            this.OnRunStarted();
        }

        /// <summary>
        /// Returns the commandbarhost of the StandardWindowMenu
        /// </summary>
        public ICommandBarHost CommandBarHost
        {
            get
            {
                // Returns null before a successful run. After one it returns the host that both
                // bars were attached to.
                return this.commandbarHost;
            }
        }

        /// <summary>
        /// Gibt an, ob Standardmenüs erstellt werden.
        /// </summary>
        public bool CreateMenuBar
        {
            get
            {
                return this.createMenuBar;
            }
            set
            {
                // Only read while RunStandardWindowMenu runs, so a change after Run leaves the
                // bars already built as they are.
                this.createMenuBar = value;
            }
        }

        /// <summary>
        /// Gibt an, ob Standardwerkzeugeiste erstellt wird.
        /// </summary>
        public bool CreateToolBar
        {
            get
            {
                return this.createToolBar;
            }
            set
            {
                // Also read inside CreateMenu, where it forces the View menu in. Setting it false
                // therefore drops both the toolbar and that forced View menu, unless the caller
                // included View.Group.
                this.createToolBar = value;
            }
        }

        #endregion IStandardWindowMenuWorkItem Member

        #region StandardmenuItems

        /// <summary>
        /// Declared const so it can act as a case label in GetParentMenuItem as well as a menu key
        /// in CreateMenu. Being internal, other code in the same assembly can use the same key.
        /// </summary>
        internal const string HilfeDatenErfassenMenueItem = "Torderel.Irw.Questionmark.HilfedatenErfassen";

        #endregion StandardmenuItems

        #region CreateStandardMenu

        /// <summary>
        /// Erstellt das Standardmenu
        /// </summary>
        private void CreateMenu()
        {
            //Menüleiste hinzufügen
            this.konfigurationsManager.AddMenuBar(this.commandbarHost, "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardMenueBarWindow");

            // The bar is read back by the same key that AddMenuBar was given. The two strings must
            // stay identical.
            ICommandBar commandBar = this.commandbarHost.GetCommandBar("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardMenueBarWindow");
            // The bar's display name comes from the presentation resources of the StandardUI
            // resource handler.
            commandBar.Name = this.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardMenueBarWindow", "Torderel.Irw.Basis.SystemComponents.StandardUI").Text;
            // The menu bar is made visible before any entry is added to it.
            commandBar.Visible = true;

            // A toolbar needs View.Group as a parent for its show/hide entry, so the View menu is
            // forced in whenever the toolbar is created, even if the caller did not include it.
            if (this.createToolBar)
            {
                // Add does not check for duplicates, so if the caller also included View.Group it
                // is queued twice. The View block runs once and removes one copy, and the other
                // copy is left behind because no later block tests for it.
                this.menuItemList.Add("View.Group");
            }

            // One parameter object is reused for every entry. Each block sets the properties it
            // depends on, and whatever it does not set is carried over from the block before.
            // ShowImage, for example, stays true after the first help entry sets it.
            MenuItemParam menuItemParam = new MenuItemParam(this)
                                              {
                                                  CommandBarHost = this.commandbarHost,
                                                  ActionSourceHost = this.actionSourceHost,
                                                  ResourceDataHandlerRef = "Torderel.Irw.Basis.SystemComponents.StandardUI",
                                                  CommandBarKey =
                                                      "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardMenueBarWindow"
                                              };


            #region Menu für File (StandardFile...)

            // Group menus are built before any of their entries so every entry finds its parent.
            // The order of the blocks below is the order of the entries on screen.
            if (this.menuItemList.Contains("File.Group") || IncludeAllMenuBarItems)
            {
                // No separator goes before a top-level menu; every group block sets BeginGroup
                // false.
                menuItemParam.BeginGroup = false;
                // PopupMenu is the style given to the group and submenu keys that other entries
                // name as their parent.
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                menuItemParam.MenuItemKey = "File.Group";
                // Resolves to the menu bar key, the same key set as CommandBarKey on the shared
                // object, so the group hangs directly on the bar.
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.Group");
                // The control template returned here is not kept. Only the toolbar show/hide entry
                // in CreateToolbar keeps its template.
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                // Handled keys are removed from the list. Opening a group queues its extender
                // point, so the extender entry is added only for groups that were actually built
                // or when IncludeAllMenuBarItems is set.
                this.menuItemList.Remove("File.Group");
                // The queued extender key is picked up by the File extender block after
                // File.Print, which places that slot between the print entries and File.Close.
                this.menuItemList.Add("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualFileMenu1");
            }

            #endregion Menu für File

            #region Edit-Menü (StandardEdit...), Stand: 21.10.04

            if (this.menuItemList.Contains("Edit.Group") || IncludeAllMenuBarItems)
            {
                // Same pattern as the File group: build the popup, remove its key, queue its
                // extender point.
                menuItemParam.MenuItemKey = "Edit.Group";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.Group");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.Group");
                // This extender point is built after Edit.EditEntry and before the separator that
                // opens at Edit.Cut.
                this.menuItemList.Add("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualEditMenu1");
            }

            #endregion Edit-Menü (StandardEdit...)

            #region View-Menü

            if (this.menuItemList.Contains("View.Group") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.Group";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                // Resolves to the menu bar key like the other top-level groups.
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.Group");

                this.konfigurationsManager.AddMenuItem(menuItemParam);
                // The key is removed before the follow-up keys are queued, so the list holds the
                // View children but no longer the View group itself.
                this.menuItemList.Remove("View.Group");

                // Opening the View menu always queues the toolbar submenu and both View extender
                // points, whether or not the caller asked for them.
                this.menuItemList.Add("View.ToolbarGroup");
                // The two View extender points land in different places: ViewMenu1 after
                // KnowledgeNavigatorPanel, ViewMenu2 after GoToNextPanel.
                this.menuItemList.Add("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu1");
                this.menuItemList.Add("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu2");

            }

            #endregion View-Menü

            #region Anwendungsspezifisch-Menü

            // This menu is only built when its key was included or everything is included.
            // Building it also sets createAnwendungsspezifischMenu through GetParentMenuItem.
            if (this.menuItemList.Contains("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.AnwendungsspezifischMenu") || IncludeAllMenuBarItems)
            {
                // Menü fuer anwendungsspezifische Menüs
                menuItemParam.MenuItemKey = "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.AnwendungsspezifischMenu";

                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                // This call turns on createAnwendungsspezifischMenu even when the menu is built
                // only because IncludeAllMenuBarItems is set and the key was never included.
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.AnwendungsspezifischMenu");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                // Removing the key does not reset the flag, and the later extender block reads the
                // flag rather than the list.
                this.menuItemList.Remove("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.AnwendungsspezifischMenu");
                this.menuItemList.Add("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualAnwendungsspezifischMenue1");
            }

            #endregion Anwendungsspezifisch-Menü

            #region Sonstiges-Menü

            // By block order the Others menu comes after the application-specific menu and before
            // Help on the bar.
            if (this.menuItemList.Contains("Others.Group") || IncludeAllMenuBarItems)
            {
                // Menü Sonstiges
                menuItemParam.MenuItemKey = "Others.Group";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Others.Group");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Others.Group");

                // Eintrag um Aufhebung der Sichtbarkeit der Menüleiste einzubinden
                this.menuItemList.Add("StandardWindowMenu_Special_Hidden_Entry");
                // Both keys queued by this block are built at the start of the Others entries: the
                // hidden entry first, then this extender point, both ahead of Calculator.
                this.menuItemList.Add("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualOthersMenu1");
            }

            #endregion Sonstiges-Menü

            #region Hilfe-Menü

            // Auhfuehren, egal welche Einschaltungen. Ist somit immer drin
            menuItemParam.MenuItemKey = "Help.Group";
            menuItemParam.BeginGroup = false;
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
            // Help.Group is the last top-level menu added, so by block order it is the last group
            // on the bar.
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.Group");
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            // The key is removed only if a caller included it; the Help menu itself is built
            // either way.
            if (this.menuItemList.Contains("Help.Group"))
            {
                this.menuItemList.Remove("Help.Group");
            }

            #endregion Hilfe-Menü

            #region File-Menüitems

            // File-Menüitems
            if (this.menuItemList.Contains("File.New") || IncludeAllMenuBarItems)
            {
                // File.New is the first File entry. When it came in through IncludeMenuBarItem,
                // File.Group was queued with it and has already been built above.
                menuItemParam.MenuItemKey = "File.New";
                menuItemParam.BeginGroup = false;

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                // ShortCut is cleared explicitly wherever there is no key. Otherwise the shortcut
                // set for the previous entry would carry over to this one.
                menuItemParam.ShortCut = string.Empty;
                // Resolves to File.Group; the same holds for every File entry here except the two
                // SaveAndNew variants.
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.New");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.New");
            }

            // File.Save gets the first shortcut of the File menu; the shortcut is set after the
            // parent here, but both are on the shared object before AddMenuItem reads it.
            if (this.menuItemList.Contains("File.Save") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "File.Save";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.Save");
                // The shortcut is passed as the name of the WinForms Shortcut enum member, such as
                // "CtrlS", not as a key code.
                menuItemParam.ShortCut = Shortcut.CtrlS.ToString();
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.Save");
            }

            // SaveAndNew has to be built before its two variants, which name it as their parent
            // and follow in the next two blocks.
            if (this.menuItemList.Contains("File.SaveAndNew") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "File.SaveAndNew";
                menuItemParam.BeginGroup = false;
                // SaveAndNew becomes a submenu only when one of its two variants was requested.
                // Otherwise it is a plain entry. Both variants are mapped to this key as their
                // parent.
                if (this.menuItemList.Contains("File.SaveAndNewWithData") ||
                    this.menuItemList.Contains("File.SaveAndNewWithoutData"))
                {
                    // Example: including File.SaveAndNewWithData queues File.SaveAndNew as its
                    // parent, so this check finds the variant and SaveAndNew is built as a
                    // submenu.
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                }
                else
                {
                    // With no requested variant in the list, the same key becomes a plain command.
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                }
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.SaveAndNew");
                // Ctrl+N is bound to SaveAndNew, and File.New has no shortcut.
                menuItemParam.ShortCut = Shortcut.CtrlN.ToString();
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.SaveAndNew");
            }

            // Resolves to File.SaveAndNew, so this entry appears inside that submenu and not
            // directly under File.
            if (this.menuItemList.Contains("File.SaveAndNewWithData") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "File.SaveAndNewWithData";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.SaveAndNewWithData");
                // Example of the carry-over rule: SaveAndNew just put Ctrl+N on the shared object,
                // and this line clears it before the variant is added.
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.SaveAndNewWithData");
            }

            if (this.menuItemList.Contains("File.SaveAndNewWithoutData") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "File.SaveAndNewWithoutData";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.SaveAndNewWithoutData");
                // Cleared again, since the WithData block may have been skipped and left Ctrl+N
                // from SaveAndNew on the shared object.
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.SaveAndNewWithoutData");
            }

            if (this.menuItemList.Contains("File.SaveAndClose") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "File.SaveAndClose";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.SaveAndClose");
                // Ctrl+H is passed for SaveAndClose as the name of its Shortcut member.
                menuItemParam.ShortCut = Shortcut.CtrlH.ToString();
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.SaveAndClose");
            }

            if (this.menuItemList.Contains("File.Preview") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "File.Preview";
                // BeginGroup true puts a separator before Preview, splitting the save entries from
                // the print entries.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.Preview");
                // Cleared so that Ctrl+H from SaveAndClose does not carry over to Preview.
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.Preview");
            }

            if (this.menuItemList.Contains("File.Print") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "File.Print";
                // Print joins Preview in the same separator group, so BeginGroup goes back to
                // false.
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.Print");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.Print");
            }

            // Extender points stay in the list after they are built, unlike the regular entries.
            if (this.menuItemList.Contains("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualFileMenu1") || IncludeAllMenuBarItems)
            {
                // The extender point is an ordinary PopupMenuEntry under File.Group, read from the
                // list where the File group block queued it.
                menuItemParam.MenuItemKey =
                    "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualFileMenu1";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey =
                    this.GetParentMenuItem("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualFileMenu1");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
            }


            if (this.menuItemList.Contains("File.Close") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "File.Close";
                // A separator sets File.Close apart from the print entries and the extender point
                // above it.
                menuItemParam.BeginGroup = true;

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                // Alt+F4 is given to File.Close as its menu shortcut.
                menuItemParam.ShortCut = Shortcut.AltF4.ToString();
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("File.Close");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("File.Close");
            }

            #endregion File-Menüitems

            #region Edit-Menüitems

            // Edit
            if (this.menuItemList.Contains("Edit.Undo") || IncludeAllMenuBarItems)
            {
                // Undo and Redo open the Edit menu without a separator and carry no shortcut.
                menuItemParam.MenuItemKey = "Edit.Undo";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.Undo");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.Undo");
            }

            if (this.menuItemList.Contains("Edit.Redo") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.Redo";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.Redo");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.Redo");
            }

            if (this.menuItemList.Contains("Edit.NewEntry") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.NewEntry";
                // A separator opens the entry commands, NewEntry and EditEntry.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.NewEntry");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.NewEntry");
            }

            if (this.menuItemList.Contains("Edit.EditEntry") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.EditEntry";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.EditEntry");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.EditEntry");
            }


            // Extender slot between EditEntry and the clipboard group.
            if (this.menuItemList.Contains("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualEditMenu1") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey =
                    "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualEditMenu1";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey =
                    this.GetParentMenuItem("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualEditMenu1");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
            }

            if (this.menuItemList.Contains("Edit.Cut") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.Cut";
                // A separator opens the clipboard group. Cut, Copy, Paste and Delete carry Ctrl+X,
                // Ctrl+C, Ctrl+V and Del in that order.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ShortCut = Shortcut.CtrlX.ToString();
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.Cut");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.Cut");
            }

            if (this.menuItemList.Contains("Edit.Copy") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.Copy";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ShortCut = Shortcut.CtrlC.ToString();
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.Copy");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.Copy");
            }

            if (this.menuItemList.Contains("Edit.Paste") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.Paste";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ShortCut = Shortcut.CtrlV.ToString();
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.Paste");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.Paste");
            }

            if (this.menuItemList.Contains("Edit.Delete") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.Delete";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                // Del is a single-key member of the Shortcut enum, passed by name like the Ctrl
                // combinations.
                menuItemParam.ShortCut = Shortcut.Del.ToString();
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.Delete");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.Delete");
            }

            if (this.menuItemList.Contains("Edit.Goto") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.Goto";
                // Goto, EditNote and FilterEdit each start their own separator group.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.Goto");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.Goto");
            }
            if (this.menuItemList.Contains("Torderel.Irw.Common.EditNote") || IncludeAllMenuBarItems)
            {
                // This key is outside the Edit prefix, yet GetParentMenuItem maps it to
                // Edit.Group, so it still appears in the Edit menu.
                menuItemParam.MenuItemKey = "Torderel.Irw.Common.EditNote";
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Torderel.Irw.Common.EditNote");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Torderel.Irw.Common.EditNote");
            }
            if (this.menuItemList.Contains("Edit.FilterEdit") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Edit.FilterEdit";
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Edit.FilterEdit");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Edit.FilterEdit");
            }

            #endregion Edit-Menüitems

            #region View-Menüitems

            // This submenu is the parent of the toolbar's show/hide entry that CreateToolbar adds.
            // It is queued automatically whenever View.Group is opened.
            if (this.menuItemList.Contains("View.ToolbarGroup") || IncludeAllMenuBarItems)
            {
                // Built first among the View entries, so the toolbar submenu heads the View menu.
                menuItemParam.MenuItemKey = "View.ToolbarGroup";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.ToolbarGroup");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.ToolbarGroup");
            }

            // Statusbar-Funktion
            if (this.menuItemList.Contains("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem") || IncludeAllMenuBarItems)
            {
                // The status bar entry follows the toolbar submenu without a separator.
                menuItemParam.MenuItemKey =
                    "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem";
                menuItemParam.BeginGroup = false;

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem(
                    "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem");
            }

            if (this.menuItemList.Contains("View.OverviewPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.OverviewPanel";
                // A separator opens the panel entries, from OverviewPanel down to
                // KnowledgeNavigatorPanel.
                menuItemParam.BeginGroup = true;

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.OverviewPanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.OverviewPanel");
            }

            if (this.menuItemList.Contains("View.PropertiesPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.PropertiesPanel";
                // PropertiesPanel and the next panel entries share OverviewPanel's group, so
                // BeginGroup is false for each of them.
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.PropertiesPanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.PropertiesPanel");
            }

            if (this.menuItemList.Contains("View.ContextualLinksPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.ContextualLinksPanel";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.ContextualLinksPanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.ContextualLinksPanel");
            }

            if (this.menuItemList.Contains("View.DetailsPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.DetailsPanel";
                menuItemParam.BeginGroup = false;

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.DetailsPanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.DetailsPanel");
            }


            if (this.menuItemList.Contains("View.DataQualityPanel") || IncludeAllMenuBarItems)
            {
                // DataQualityPanel is also a tool item; the menu entry and the toolbar button are
                // built in separate methods from separate lists.
                menuItemParam.MenuItemKey = "View.DataQualityPanel";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.DataQualityPanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.DataQualityPanel");
            }

            if (this.menuItemList.Contains("View.HistoryPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.HistoryPanel";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.HistoryPanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.HistoryPanel");
            }

            if (this.menuItemList.Contains("View.NotePanel") || IncludeAllMenuBarItems)
            {
                // NotePanel is the other panel that has a toolbar button as well as this menu
                // entry.
                menuItemParam.MenuItemKey = "View.NotePanel";
                menuItemParam.BeginGroup = false;

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.NotePanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.NotePanel");
            }

            if (this.menuItemList.Contains("View.KnowledgeNavigatorPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.KnowledgeNavigatorPanel";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.KnowledgeNavigatorPanel");
                // F1 is bound to the KnowledgeNavigator panel here. The help menu entries have no
                // F1 binding.
                menuItemParam.ShortCut = Shortcut.F1.ToString();
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.KnowledgeNavigatorPanel");
            }

            if (this.menuItemList.Contains("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu1") || IncludeAllMenuBarItems)
            {
                // The ViewMenu1 extender point follows the panel entries and comes before the
                // separator that opens at SearchPanel.
                menuItemParam.MenuItemKey =
                    "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu1";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey =
                    this.GetParentMenuItem("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu1");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
            }
            if (this.menuItemList.Contains("View.SearchPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.SearchPanel";
                // SearchPanel opens a new group that also holds GroupPanel and the four navigation
                // entries.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.SearchPanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.SearchPanel");
            }

            if (this.menuItemList.Contains("View.GroupPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.GroupPanel";
                menuItemParam.BeginGroup = false;

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.GroupPanel");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.GroupPanel");
            }

            if (this.menuItemList.Contains("View.ToggleOverview") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.ToggleOverview";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.ToggleOverview");
                // F12, Shift+F6, F11 and F6 are assigned to the four panel navigation entries in
                // this order.
                menuItemParam.ShortCut = Shortcut.F12.ToString();
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.ToggleOverview");
            }

            if (this.menuItemList.Contains("View.ToggleSearch") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.ToggleSearch";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.ToggleSearch");
                // ShiftF6 is the Shortcut member name passed for Shift+F6.
                menuItemParam.ShortCut = Shortcut.ShiftF6.ToString();
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.ToggleSearch");
            }

            if (this.menuItemList.Contains("View.GoToSheetOrPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.GoToSheetOrPanel";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.GoToSheetOrPanel");
                // F11 goes to GoToSheetOrPanel as a Shortcut member name.
                menuItemParam.ShortCut = Shortcut.F11.ToString();
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.GoToSheetOrPanel");
            }

            if (this.menuItemList.Contains("View.GoToNextPanel") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.GoToNextPanel";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.GoToNextPanel");
                // F6 goes to GoToNextPanel; ToggleSearch uses the shifted form of the same key.
                menuItemParam.ShortCut = Shortcut.F6.ToString();
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.GoToNextPanel");
            }

            if (this.menuItemList.Contains("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu2") || IncludeAllMenuBarItems)
            {
                // The ViewMenu2 extender point follows GoToNextPanel and comes before the
                // ViewSettings separator.
                menuItemParam.MenuItemKey =
                    "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu2";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey =
                    this.GetParentMenuItem("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu2");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
            }

            // Submenü Ansicht
            if (this.menuItemList.Contains("View.ViewSettings") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.ViewSettings";
                // ViewSettings, Sort and Reset form one group; Refresh starts another.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.ViewSettings");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.ViewSettings");
            }

            if (this.menuItemList.Contains("View.Sort") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.Sort";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.Sort");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.Sort");
            }

            if (this.menuItemList.Contains("View.Reset") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.Reset";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;

                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.Reset");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.Reset");
            }

            if (this.menuItemList.Contains("View.Refresh") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "View.Refresh";
                // Refresh is the last View entry and sits in its own separator group.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("View.Refresh");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("View.Refresh");
            }
            #endregion View-Menüitems

            #region Ausgebelendeter Menü-Eintrag

            if (this.menuItemList.Contains("StandardWindowMenu_Special_Hidden_Entry") || IncludeAllMenuBarItems)
            {
                // Under Others.Group this is the first child built, ahead of the Others extender
                // point.
                menuItemParam.MenuItemKey = "StandardWindowMenu_Special_Hidden_Entry";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey =
                    this.GetParentMenuItem("StandardWindowMenu_Special_Hidden_Entry");
                menuItemParam.ShortCut = string.Empty;
                // The key is not removed from the list, in the same way as the extender points.
                this.konfigurationsManager.AddMenuItem(menuItemParam);
            }

            #endregion Ausgebelendeter Menü-Eintrag

            #region Others-Menüitems

            if (this.menuItemList.Contains("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualOthersMenu1") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey =
                    "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualOthersMenu1";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey =
                    this.GetParentMenuItem("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualOthersMenu1");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
            }

            if (this.menuItemList.Contains("Others.Calculator") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Others.Calculator";
                // A separator sets Calculator apart from the hidden entry and the extender point
                // above it.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Others.Calculator");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Others.Calculator");
            }

            if (this.menuItemList.Contains("Others.ForeignCurrencies") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Others.ForeignCurrencies";
                menuItemParam.BeginGroup = false;
                // ForeignCurrencies is a submenu, and the next four entries are its children, as
                // mapped in GetParentMenuItem.
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                // Resolves to Others.Group, while the four children below resolve to this key.
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Others.ForeignCurrencies");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Others.ForeignCurrencies");
            }

            if (this.menuItemList.Contains("Others.ForeignCurrenciesExchangeRateTable") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Others.ForeignCurrenciesExchangeRateTable";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                // Resolves to Others.ForeignCurrencies, which the previous block has just built.
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Others.ForeignCurrenciesExchangeRateTable");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Others.ForeignCurrenciesExchangeRateTable");
            }

            if (this.menuItemList.Contains("Others.ForeignCurrenciesCurrenciesTable") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Others.ForeignCurrenciesCurrenciesTable";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Others.ForeignCurrenciesCurrenciesTable");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Others.ForeignCurrenciesCurrenciesTable");
            }

            if (this.menuItemList.Contains("Others.ForeignCurrenciesCurrenciesCalculator") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Others.ForeignCurrenciesCurrenciesCalculator";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Others.ForeignCurrenciesCurrenciesCalculator");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Others.ForeignCurrenciesCurrenciesCalculator");
            }

            if (this.menuItemList.Contains("Others.ForeignCurrenciesSettings") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Others.ForeignCurrenciesSettings";
                // Inside the foreign currency submenu, its Settings entry starts its own group.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Others.ForeignCurrenciesSettings");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Others.ForeignCurrenciesSettings");
            }

            if (this.menuItemList.Contains("Others.Settings") || IncludeAllMenuBarItems)
            {
                menuItemParam.MenuItemKey = "Others.Settings";
                // The general Others.Settings entry follows the submenu behind a separator, one
                // level up under Others.Group.
                menuItemParam.BeginGroup = true;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Others.Settings");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                this.menuItemList.Remove("Others.Settings");
            }

            #endregion Others-Menüitems

            #region Anwendungsspezifisch-Menüitems

            // This block is gated by the flag, not by the list. The flag is set as a side effect
            // when the application-specific menu's parent is resolved, and it is never reset.
            if (this.createAnwendungsspezifischMenu || IncludeAllMenuBarItems)
            {
                // Resolves to the application-specific menu. When the flag is set, the menu block
                // earlier in this method has already built that menu.
                menuItemParam.MenuItemKey =
                   "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualAnwendungsspezifischMenue1";
                menuItemParam.BeginGroup = false;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem(
                    "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualAnwendungsspezifischMenue1");
                menuItemParam.ShortCut = string.Empty;
                this.konfigurationsManager.AddMenuItem(menuItemParam);
            }

            #endregion Anwendungsspezifisch-Menüitems

            #region Hilfe-Menüitems

            // Hilfe
            menuItemParam.MenuItemKey = "Help.HelpThemes";
            // The Help entries run without a condition, so neither the list nor
            // IncludeAllMenuBarItems affects which of them appear.
            menuItemParam.BeginGroup = false;
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.HelpThemes");
            // Cleared because the last conditional block may have left a shortcut on the shared
            // object.
            menuItemParam.ShortCut = string.Empty;
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            if (this.menuItemList.Contains("Help.HelpThemes"))
            {
                this.menuItemList.Remove("Help.HelpThemes");
            }

            // NewsProgram directly follows HelpThemes without a separator.
            menuItemParam.MenuItemKey = "Help.NewsProgram";
            menuItemParam.BeginGroup = false;
            // ShowImage is set once here and stays true for every later entry that reuses this
            // parameter object.
            menuItemParam.ShowImage = true;
            menuItemParam.ShortCut = string.Empty;
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.NewsProgram");
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            if (this.menuItemList.Contains("Help.NewsProgram"))
            {
                this.menuItemList.Remove("Help.NewsProgram");
            }

            // The service is requested as required, so a missing service fails here instead of
            // returning null. The derivat decides between the standard and the Kommunal help
            // entries.
            ISpecificEnvironmentService specificEnvironmentService =
                    this.Services.Get<ISpecificEnvironmentService>(true);
            // GetInstalledDerivat returns an int that both CreateMenu and CreateToolbar compare
            // with 24.
            int derivat = specificEnvironmentService.GetInstalledDerivat();

            // FurtherTutorialOffers is added before the derivat is evaluated, so it appears in
            // both variants.
            menuItemParam.MenuItemKey = "Help.FurtherTutorialOffers";
            menuItemParam.BeginGroup = false;
            menuItemParam.ShowImage = true;
            menuItemParam.ShortCut = string.Empty;
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.FurtherTutorialOffers");
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            if (this.menuItemList.Contains("Help.FurtherTutorialOffers"))
            {
                this.menuItemList.Remove("Help.FurtherTutorialOffers");
            }

            // Starts false; only case 24 sets it, and it then selects the Kommunal keys in the two
            // pairs below.
            bool blWasInvoced = false;
            // Only derivat 24 selects the Kommunal variants. Every other value, including unknown
            // ones, gets the standard entries.
            switch (derivat)
            {
                case 24:
                    blWasInvoced = true;
                    break;
                default:
                    break;
            }
            #region Kommunal
            // Exactly one entry of each pair is added, so the Kommunal and standard variants never
            // appear side by side.
            if (!blWasInvoced)
            {
                menuItemParam.MenuItemKey = "Help.InformationDatabase";
                // A separator opens the database entry, and the Lexinform entry below joins that
                // group.
                menuItemParam.BeginGroup = true;
                menuItemParam.ShowImage = true;
                menuItemParam.ShortCut = string.Empty;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.InformationDatabase");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                if (this.menuItemList.Contains("Help.InformationDatabase"))
                {
                    this.menuItemList.Remove("Help.InformationDatabase");
                }
            }
            else
            {
                // The Kommunal key takes the same place, separator and image setting as the
                // standard key.
                menuItemParam.MenuItemKey = "Help.InformationDatabaseKommunalMenu";
                menuItemParam.BeginGroup = true;
                menuItemParam.ShowImage = true;
                menuItemParam.ShortCut = string.Empty;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.InformationDatabaseKommunalMenu");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                if (this.menuItemList.Contains("Help.InformationDatabaseKommunalMenu"))
                {
                    this.menuItemList.Remove("Help.InformationDatabaseKommunalMenu");
                }
            }

            if (!blWasInvoced)
            {
                menuItemParam.MenuItemKey = "Help.Lexinform";
                // BeginGroup false keeps Lexinform in the database entry's group.
                menuItemParam.BeginGroup = false;
                menuItemParam.ShowImage = true;
                menuItemParam.ShortCut = string.Empty;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.Lexinform");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                if (this.menuItemList.Contains("Help.Lexinform"))
                {
                    this.menuItemList.Remove("Help.Lexinform");
                }
            }
            else
            {
                menuItemParam.MenuItemKey = "Help.LexinformKommunal";
                // Same place and settings as Help.Lexinform, under the Kommunal key.
                menuItemParam.BeginGroup = false;
                menuItemParam.ShowImage = true;
                menuItemParam.ShortCut = string.Empty;
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.LexinformKommunal");
                this.konfigurationsManager.AddMenuItem(menuItemParam);
                if (this.menuItemList.Contains("Help.LexinformKommunal"))
                {
                    this.menuItemList.Remove("Help.LexinformKommunal");
                }
            }

            #endregion

            menuItemParam.MenuItemKey = "Help.VerfuegbarkeitRZ";
            // VerfuegbarkeitRZ opens a group that Service and ServiceTan join, after the
            // derivat-dependent pair.
            menuItemParam.BeginGroup = true;
            menuItemParam.ShortCut = string.Empty;
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.VerfuegbarkeitRZ");
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            if (this.menuItemList.Contains("Help.VerfuegbarkeitRZ"))
            {
                this.menuItemList.Remove("Help.VerfuegbarkeitRZ");
            }

            menuItemParam.MenuItemKey = "Help.Service";
            // Service stays in the VerfuegbarkeitRZ group and has no shortcut.
            menuItemParam.BeginGroup = false;
            menuItemParam.ShortCut = string.Empty;
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.Service");
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            if (this.menuItemList.Contains("Help.Service"))
            {
                this.menuItemList.Remove("Help.Service");
            }

            menuItemParam.MenuItemKey = "Help.ServiceTan";
            menuItemParam.BeginGroup = false;
            // This shortcut is the name of a single Keys member, such as "E", not a Shortcut
            // combination like the other entries.
            menuItemParam.ShortCut = Keys.E.ToString();
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.ServiceTan");
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            if (this.menuItemList.Contains("Help.ServiceTan"))
            {
                this.menuItemList.Remove("Help.ServiceTan");
            }

            menuItemParam.MenuItemKey = "Help.LegalNotice";
            menuItemParam.BeginGroup = true;
            // LegalNotice also gets a single Keys name, M, and starts its own group.
            menuItemParam.ShortCut = Keys.M.ToString();
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.LegalNotice");
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            if (this.menuItemList.Contains("Help.LegalNotice"))
            {
                this.menuItemList.Remove("Help.LegalNotice");
            }

            menuItemParam.MenuItemKey = "Help.Info";
            // Info starts the last group of the Help menu, which HilfeDatenErfassen shares.
            menuItemParam.BeginGroup = true;
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem("Help.Info");
            // Cleared because LegalNotice set M on the shared object.
            menuItemParam.ShortCut = string.Empty;
            this.konfigurationsManager.AddMenuItem(menuItemParam);
            if (this.menuItemList.Contains("Help.Info"))
            {
                this.menuItemList.Remove("Help.Info");
            }

            // The last help entry does not remove itself from the list.
            menuItemParam.MenuItemKey = HilfeDatenErfassenMenueItem;
            menuItemParam.BeginGroup = false;
            menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
            // The constant key resolves to Help.Group through its own case label.
            menuItemParam.ParentMenuItemKey = this.GetParentMenuItem(HilfeDatenErfassenMenueItem);
            menuItemParam.ShortCut = string.Empty;
            this.konfigurationsManager.AddMenuItem(menuItemParam);

            #endregion Hilfe-Menüitems
        }

        #endregion CreateStandardmenu

        #region GetParentKeys for Menuitems

        /// <summary>
        /// Ermittelt den Parent-Menüitem eines Menuitems.
        /// </summary>
        /// <param name="menuItem">Key des Menüitems</param>
        /// <returns></returns>
        private string GetParentMenuItem(string menuItem)
        {
            // Fixed map from item key to parent key. It is also the whitelist: any key not listed
            // throws ArgumentOutOfRangeException. A new entry needs a case here before it can be
            // included or created.
            switch (menuItem)
            {
                #region Menüitems der Menüleiste

                // The five fixed groups hang directly on the menu bar key, which matches the
                // CommandBarKey on the shared parameter object.
                case "File.Group":
                case "Edit.Group":
                case "View.Group":
                case "Others.Group":
                case "Help.Group":
                    return "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardMenueBarWindow";
                case "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.AnwendungsspezifischMenu":
                    // Side effect: asking for this menu's parent turns on the flag that later adds
                    // its extender entry. This happens both from IncludeMenuBarItem and when
                    // CreateMenu builds the menu.
                    this.createAnwendungsspezifischMenu = true;
                    return "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardMenueBarWindow";

                #endregion

                #region File-Menu
                // Every direct File child, including the File extender point, resolves to
                // File.Group.
                case "File.New":
                case "File.Save":
                case "File.SaveAndNew":
                case "File.SaveAndClose":
                case "File.Preview":
                case "File.Print":
                case "File.Close":
                case "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualFileMenu1":
                    return "File.Group";
                // The two variants are the only File entries one level deeper, under the
                // SaveAndNew submenu.
                case "File.SaveAndNewWithData":
                case "File.SaveAndNewWithoutData":
                    return "File.SaveAndNew";
                #endregion

                #region Edit-Menu
                // All Edit commands sit directly under Edit.Group, including the EditNote key from
                // another namespace.
                case "Edit.Undo":
                case "Edit.Redo":
                case "Edit.Cut":
                case "Edit.Copy":
                case "Edit.Paste":
                case "Edit.Delete":
                case "Edit.NewEntry":
                case "Edit.EditEntry":
                case "Edit.FilterEdit":
                case "Edit.Goto":
                case "Torderel.Irw.Common.EditNote":
                case "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualEditMenu1":
                    return "Edit.Group";
                #endregion

                #region View-Menu
                // View.ToolbarGroup is itself a View child, which makes it the middle level of the
                // toolbar show/hide entry's path.
                case "View.ToolbarGroup":
                case "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem":
                case "View.OverviewPanel":
                case "View.PropertiesPanel":
                case "View.ContextualLinksPanel":
                case "View.DetailsPanel":
                case "View.DataQualityPanel":
                case "View.HistoryPanel":
                case "View.NotePanel":
                case "View.SearchPanel":
                case "View.GroupPanel":
                case "View.KnowledgeNavigatorPanel":
                case "View.ToggleOverview":
                case "View.ToggleSearch":
                case "View.GoToSheetOrPanel":
                case "View.GoToNextPanel":
                case "View.ViewSettings":
                case "View.Sort":
                case "View.Reset":
                case "View.Refresh":
                case "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu1":
                case "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu2":
                    return "View.Group";
                #endregion

                #region ToolBar
                // The toolbar's show/hide entry is the only key mapped to View.ToolbarGroup,
                // giving the path menu bar, View, toolbar submenu, entry.
                case "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow":
                    return "View.ToolbarGroup";
                #endregion

                #region Anwendungsspezifisch-Menu
                // The application-specific extender point is the only child of that menu;
                // resolving it does not set the flag, only resolving the menu key does.
                case "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualAnwendungsspezifischMenue1":
                    return "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.AnwendungsspezifischMenu";
                #endregion

                #region Others-Menu
                case "Others.Calculator":
                case "Others.ForeignCurrencies":
                case "Others.Settings":
                case "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualOthersMenu1":
                // The hidden entry is placed under Others.Group like an ordinary command.
                case "StandardWindowMenu_Special_Hidden_Entry":
                    return "Others.Group";
                // The foreign currency children go one level deeper, under
                // Others.ForeignCurrencies.
                case "Others.ForeignCurrenciesExchangeRateTable":
                case "Others.ForeignCurrenciesCurrenciesTable":
                case "Others.ForeignCurrenciesCurrenciesCalculator":
                case "Others.ForeignCurrenciesSettings":
                    return "Others.ForeignCurrencies";
                #endregion

                #region Hilfe-Menu
                // All Help keys, including both Kommunal variants, resolve to Help.Group.
                case "Help.HelpThemes":
                case "Help.NewsOnline":
                case "Help.NewsProgram":
                case "Help.WoFindeIchWas.FibuJA":
                case "Help.FurtherTutorialOffers":
                case "Help.InformationDatabase":
                case "Help.InformationDatabaseKommunalMenu":
                case "Help.Lexinform":
                case "Help.LexinformKommunal":
                case "Help.VerfuegbarkeitRZ":
                case "Help.Service":
                case "Help.ServiceTan":
                case "Help.LegalNotice":
                case "Help.Info":
                case StandardWindowMenuWorkItem.HilfeDatenErfassenMenueItem:
                    return "Help.Group";
                #endregion
                default:
                    // Every key that CreateMenu and CreateToolbar pass has a case above. From
                    // IncludeMenuBarItem the exception reaches the caller before anything is
                    // queued.
                    throw new ArgumentOutOfRangeException("menuItem");
                
            }
        }
        #endregion

        #region Toolbar

        /// <summary>
        /// Erstellt die Standardwerkzeugeiste
        /// </summary>
        private void CreateToolbar()
        {
            // The toolbar is registered on the same host as the menu bar. It is read back and
            // named with the same key.
            this.konfigurationsManager.AddToolBar(
                this.commandbarHost, "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow");

            // GetCommandBar is given the key just passed to AddToolBar, and the result is used
            // without a null check.
            ICommandBar commandBar = this.commandbarHost.GetCommandBar(
                "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow");
            // The display name comes from the StandardUI presentation resources, under the same
            // key as the bar.
            commandBar.Name = this.GetPresentation(
                "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow", 
                "Torderel.Irw.Basis.SystemComponents.StandardUI").Text;
            commandBar.Visible = true;

            // Menü im Menü
            MenuItemParam menuItemParam = new MenuItemParam(this)
            {
                CommandBarHost = this.commandbarHost,
                ActionSourceHost = this.actionSourceHost,
                CommandBarKey=
                    "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardMenueBarWindow",
                MenuItemKey =
                    "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow",
                BeginGroup = false,
                CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuStateEntry,
                ResourceDataHandlerRef = "Torderel.Irw.Basis.SystemComponents.StandardUI",
                ParentMenuItemKey =this.GetParentMenuItem(
                    "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow")
            };

            // The show/hide entry goes into the menu bar, not the toolbar: CommandBarKey is the
            // menu bar key and the parent resolves to View.ToolbarGroup. Its template is the only
            // one this class keeps, which is what allows the check mark to be set.
            ICommandBarControlTemplate controlTemplate = this.konfigurationsManager.AddMenuItem(menuItemParam);
            // The entry starts checked because the toolbar was just made visible. After that, the
            // handler flips the bar's visibility but does not touch this check mark.
            controlTemplate.IsChecked = true;

            // Tool items default to icon only. TargetWorkItem routes their actions to this work
            // item.
            ToolItemParam toolItemParam = new ToolItemParam(this)
                                              {
                                                  CommandBarHost = this.commandbarHost,
                                                  ActionSourceHost = this.actionSourceHost,
                                                  CommandBarKey = "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow",
                                                  ResourceDataHandlerRef = "Torderel.Irw.Basis.SystemComponents.StandardUI",
                                                  TargetWorkItem = this,
                                                  ShowImage = true,
                                                  ShowText = false
                                              };

            #region File-Toolbaritems

            // Tool items need no parent lookup. Each block only tests the list or
            // IncludeAllToolBarItems, then removes its key.
            if (this.toolItemList.Contains("File.New") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "File.New";
                toolItemParam.BeginGroup = false;

                // Tool items use the same PopupMenuEntry style as the menu commands.
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("File.New");
            }

            // File.Open exists only on the toolbar; CreateMenu has no File.Open entry.
            if (this.toolItemList.Contains("File.Open") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "File.Open";
                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("File.Open");
            }

            if (this.toolItemList.Contains("File.Save") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "File.Save";
                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("File.Save");
            }

            if (this.toolItemList.Contains("File.SaveAndNew") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "File.SaveAndNew";
                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                // These two lines set the values the initializer already gave, so SaveAndNew is
                // icon only.
                toolItemParam.ShowImage = true;
                toolItemParam.ShowText = false;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("File.SaveAndNew");
            }

            if (this.toolItemList.Contains("File.SaveAndClose") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "File.SaveAndClose";
                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                toolItemParam.ShowImage = true;
                // SaveAndClose is the only tool item that shows text. ShowText and ShowImage are
                // set again before the Edit items so they go back to icon only.
                toolItemParam.ShowText = true;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("File.SaveAndClose");
            }

            #endregion File-Toolbaritems

            #region Edit-Toolbaritems

            toolItemParam.ShowImage = true;
            toolItemParam.ShowText = false;
            // Undo and Redo follow the File buttons without a separator.
            if (this.toolItemList.Contains("Edit.Undo") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "Edit.Undo";
                toolItemParam.BeginGroup = false;

                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Edit.Undo");
            }

            if (this.toolItemList.Contains("Edit.Redo") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "Edit.Redo";
                toolItemParam.BeginGroup = false;

                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Edit.Redo");
            }

            // Cut, Copy and Paste continue the same group; none of the Edit buttons starts a
            // separator.
            if (this.toolItemList.Contains("Edit.Cut") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "Edit.Cut";

                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Edit.Cut");
            }

            if (this.toolItemList.Contains("Edit.Copy") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "Edit.Copy";

                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Edit.Copy");
            }

            if (this.toolItemList.Contains("Edit.Paste") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "Edit.Paste";

                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Edit.Paste");
            }

            #endregion Edit-Toolbaritems

            #region View-Toolbarpanel

            // Tracks whether DataQualityPanel already opened the panel group, so that NotePanel
            // does not add a second separator.
            bool gruppenserStarter = false;

            if (this.toolItemList.Contains("View.DataQualityPanel") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "View.DataQualityPanel";
                // DataQualityPanel opens the panel group with a separator and records that it did
                // so.
                toolItemParam.BeginGroup = true;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("View.DataQualityPanel");
                gruppenserStarter = true;
            }

            if (this.toolItemList.Contains("View.NotePanel") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "View.NotePanel";

                // damit die Gruppe nicht erneut begonnen wird, wenn sie schon begonnen wurde
                if (gruppenserStarter)
                {
                    toolItemParam.BeginGroup = false;
                }
                else
                {
                    // When DataQualityPanel was not built, NotePanel opens the group itself.
                    // Example: with only View.NotePanel included, NotePanel is preceded by a
                    // separator.
                    toolItemParam.BeginGroup = true;
                }
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("View.NotePanel");
            }

            #endregion View-Toolbaritems

            #region Help-Toolbaritems

            // Toolbaritem Hilfe
            if (this.toolItemList.Contains("Help.ActiveWindow") || IncludeAllToolBarItems)
            {
                toolItemParam.ToolItemKey = "Help.ActiveWindow";
                // A separator sets the help buttons apart from the panel group.
                toolItemParam.BeginGroup = true;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                // Priority and, further down, ResourceDataHandlerRef are set here and stay on the
                // shared parameter object for all later tool items.
                toolItemParam.Priority = 1;

                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Help.ActiveWindow");
            }

            // This repeats the derivat lookup from CreateMenu, so the toolbar and the menu pick
            // the same variant.
            ISpecificEnvironmentService specificEnvironmentService =
                        this.Services.Get<ISpecificEnvironmentService>(true);
            // Same service call as in CreateMenu, requested as required, so both methods read the
            // derivat from the same service.
            int derivat = specificEnvironmentService.GetInstalledDerivat();

            // Same rule as in CreateMenu: only derivat 24 selects the Kommunal button keys.
            bool blWasInvoced = false;
            switch (derivat)
            {
                case 24:
                    blWasInvoced = true;
                    break;
                default:
                    break;
            }
            #region Kommunalmandant
            // The InformationDatabase and Lexinform buttons are added whatever the list holds or
            // whatever IncludeAllToolBarItems says. Only their variant depends on the derivat.
            if (!blWasInvoced)
            {
                toolItemParam.ToolItemKey = "Help.InformationDatabaseToolbar";
                // A separator opens the database button, and the Lexinform button joins its group.
                toolItemParam.BeginGroup = true;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                toolItemParam.Priority = 1;
                // These help buttons take their texts and images from the AppFrame resources
                // instead of the StandardUI ones.
                toolItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                this.konfigurationsManager.AddToolItem(toolItemParam);
                // The key is removed if a caller included it; List.Remove returns false otherwise,
                // and the button was added either way.
                this.toolItemList.Remove("Help.InformationDatabaseToolbar");
            }
            else
            {
                toolItemParam.ToolItemKey = "Help.InformationDatabaseKommunal";
                // The Kommunal key takes the same place, priority and resources as the standard
                // button.
                toolItemParam.BeginGroup = true;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                toolItemParam.Priority = 1;
                toolItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Help.InformationDatabaseKommunal");
            }

            if (!blWasInvoced)
            {
                toolItemParam.ToolItemKey = "Help.Lexinform";
                // BeginGroup false keeps Lexinform in the database button's group.
                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                toolItemParam.Priority = 1;
                toolItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Help.Lexinform");
            }
            else
            {
                // Same settings as the standard Lexinform button, under the Kommunal key.
                toolItemParam.ToolItemKey = "Help.LexinformKommunal";
                toolItemParam.BeginGroup = false;
                toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenuEntry;
                toolItemParam.Priority = 1;
                toolItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                this.konfigurationsManager.AddToolItem(toolItemParam);
                this.toolItemList.Remove("Help.LexinformKommunal");
            }
            #endregion
            #endregion Help-Toolbaritems
        }

        #endregion Toolbar

        #region Actiontargets

        /// <summary>
        /// Blendet die Standard-Toolbar ein oder aus
        /// </summary>
        [ActionTarget("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow")]
        public void HandleStandardToolBarMenuItemAction()
        {
            // The host is null until RunStandardWindowMenu has run, and the bar is missing if
            // CreateToolBar was false. In either case the action does nothing.
            if (this.commandbarHost != null)
            {
                // The bar is looked up by key on every call rather than cached, so the action acts
                // on whatever bar the host currently holds under that key.
                ICommandBar commandBar = this.commandbarHost.GetCommandBar(
                    "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow");
                if (commandBar != null)
                {
                    // The bar's visibility is inverted on each call, so two calls return it to its
                    // previous state.
                    commandBar.Visible = !commandBar.Visible;
                }
            }
        }

        #endregion Actiontargets
    }
}
