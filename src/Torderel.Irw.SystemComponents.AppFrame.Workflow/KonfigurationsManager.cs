/*
 * Turns a loaded component configuration into the shell's menu bar, standard toolbar,
 * object-explorer categories and standard grid or control context menus, and binds every created
 * item to an action. Assigning Setup runs LoadSetup, which puts the component list into
 * componentInfos; through LoadFunctionsInfo each component's function file then either registers
 * action ids (type "Component") or adds FunctionInfo entries. The Build methods walk
 * componentInfos in load order and keep only the leaf functions that CheckActionKey accepts. They
 * create templates through CreateMenuItem or AddToolItem, which also add action sources and
 * bindings. Components must be loaded first, because every Build method returns early on an empty
 * list.
 */
#region using...

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.AppFrame.InternalShares;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Infragistics.Win.UltraWinToolbars;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    [Service(typeof (IKonfigurationsManager), AddOnDemand = true)]
    public sealed partial class KonfigurationsManager : IKonfigurationsManager, IKonfigurationsManagerInternal
    {
        #region Constants and Fields

        /// <summary>
        /// Prefix of the key of every standard control context menu.
        /// CreateStandardControlContextMenu appends a new GUID, so each call yields a separate
        /// template, and it passes the bare prefix as the template's text.
        /// </summary>
        private const string StandardContextMenuControlKeyStart = "Torderel.Irw.Common.StandardContextMenuControl_";
        /// <summary>
        /// Same scheme for grid context menus: CreateStandardGridContextMenu builds the key from
        /// this prefix plus a new GUID and uses the prefix alone as the text.
        /// </summary>
        private const string StandardContextMenuGridKeyStart = "Torderel.Irw.Common.StandardContextMenuGrid_";

        #region Fields

        /// <summary>
        /// Used to look up or add actions by key, to query their status during auto-stating and to
        /// resolve the shell action source host in the constructor.
        /// </summary>
        private readonly IActionManager actionManager;
        /// <summary>
        /// Maps an action id to its ActionInfo (IAM id and license id). Only LoadFunctionsInfo adds
        /// entries, and only for functions of components typed "Component"; the first entry for an
        /// id wins. CheckActionKey, GetIAMId, GetLicenseId and the IAM lock check in
        /// CheckCommandBarControlTemplateForVisibleItem all rely on membership here.
        /// </summary>
        private readonly Dictionary<string, ActionInfo> actionKeyDictionary = new Dictionary<string, ActionInfo>();
        private readonly ICommandBarManager commandBarManager;
        /// <summary>
        /// Usage count per command bar key. AddMenuBar and AddToolBar add one for every call with a
        /// non-empty key, and RemoveCommandBar subtracts one, removing the bar only when the count
        /// falls below 1. Example: two AddToolBar calls for "X" give 2; the first RemoveCommandBar
        /// leaves the bar at 1, and the second removes it.
        /// </summary>
        private readonly Dictionary<string, int> cmdBarDict = new Dictionary<string, int>();
        /// <summary>
        /// Components in load order: those from the setup come first, then any added by
        /// LoadPlugInFunctionsInfo. The Build methods iterate this list, so a parent item has to be
        /// created before its children to be found by key.
        /// </summary>
        private readonly List<IComponentInfo> componentInfos = new List<IComponentInfo>();
        /// <summary>
        /// Keys that CheckActionKey rejected, each stored once; exposed as the live list through
        /// ExcludedActions.
        /// </summary>
        private readonly List<string> excludedActions = new List<string>();
        private readonly ISpecificEnvironmentService environmentService;
        private readonly IPresentationManager presentationManager;
        private readonly IResourceDataManager resourceDataManager;
        /// <summary>
        /// Shell-wide action source host, fetched with the default key for the UI work item. Every
        /// item built from the configuration registers its action source and bindings on it.
        /// </summary>
        private readonly IActionSourceHost shellActionSourceHost;
        /// <summary>
        /// Actions marked tree-customizable in a "Component" function file, keyed by id.
        /// LoadFunctionsInfo creates the entries; when a menu, toolbar or tree function with the
        /// same id is built later, its OpenModes are copied into the entry.
        /// </summary>
        private readonly Dictionary<string, CustomizeItem> treeCustomizableActions = new Dictionary<string, CustomizeItem>();
        private readonly UIWorkItem workItem;
        /// <summary>
        /// Standard command bar host, resolved by key on the first BuildMenuTemplate or
        /// BuildToolbarTemplate call and reused afterwards.
        /// </summary>
        private ICommandBarHost commandBarHost;
        /// <summary>
        /// Default Executable and Visible state that CreateMenuItem and
        /// AddNewToolItemCommandBarControlTemplate give to newly created non-popup templates. It is
        /// assigned in the Setup setter, so Setup has to be assigned before items are created.
        /// </summary>
        private CommandStatusQueryResultDefaults defaultStatusCommandBar;
        /// <summary>
        /// Lazily cached by the MainContextManager property.
        /// </summary>
        private IMainContextManager mainContextManagerFld;
        /// <summary>
        /// True only while BuildMenuTemplate runs between its flag assignments. GetPresentation
        /// reads this flag together with the toolbar and tree flags, and skips Update on the
        /// presentations it creates while any of them is set.
        /// </summary>
        private bool menuBuildingUp;
        /// <summary>
        /// Lock image handed to every CommandBarStatusAdapter. EnsureNukoLockImage loads it once
        /// and leaves it null if loading throws.
        /// </summary>
        private Image nukoLockImage;
        /// <summary>
        /// Created on first use by SetStandardContextMenuText and reused for all later lookups.
        /// </summary>
        private ResourceManager standardContextMenuResourceManager;
        /// <summary>
        /// Current setup. LoadSetup may replace it either with the configuration it reads or with
        /// the instance passed to the Setup setter.
        /// </summary>
        private KonfigurationsManagerSetup setup = new KonfigurationsManagerSetup();
        /// <summary>
        /// Set while BuildToolbarTemplate runs; works the same way as menuBuildingUp.
        /// </summary>
        private bool toolbarBuildingUp;
        /// <summary>
        /// Set while BuildTreeTemplate runs; works the same way as menuBuildingUp.
        /// </summary>
        private bool treeBuildingUp;
        /// <summary>
        /// Lazily cached by the UseCaseLockingManager property.
        /// </summary>
        private IUseCaseLockingManager useCaseLockingManagerFld;

        #endregion

        #region CAB specific Fields

        #region AutoStating specific Field

        /// <summary>
        /// Dictionary to save <see cref="AutoStatingInfo"/> objects and its assigned <see cref="T:ICommandBarHost"/>.
        /// </summary>
        private readonly Dictionary<ICommandBarHost, AutoStatingInfo> autoStatingDictionary = new Dictionary<ICommandBarHost, AutoStatingInfo>();

        #endregion

        #region CommandBarStatusAdapter specific Field

        /// <summary>
        /// Backing field of CommandBarStatusAdapterUpdater, filled on first access.
        /// </summary>
        private DelayedCommandBarStatusAdapterUpdater commandBarStatusAdapterUpdater;

        #endregion

        #endregion

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// ctor.
        /// </summary>
        /// <param name="workItem">The UI workItem.</param>
        /// <param name="actionManager">The action manager.</param>
        /// <param name="commandBarManager">The command bar manager.</param>
        /// <param name="resourceDataManager">The resource data manager.</param>
        /// <param name="environmentService">The environment service.</param>
        /// <param name="presentationManager">The presentation manager.</param>
        /// <param name="shellManager">The shell manager.</param>
        [InjectionConstructor]
        public KonfigurationsManager(
            [ServiceDependency] UIWorkItem workItem,
            [ServiceDependency] IActionManager actionManager,
            [ServiceDependency] ICommandBarManager commandBarManager,
            [ServiceDependency] IResourceDataManager resourceDataManager,
            [ServiceDependency] ISpecificEnvironmentService environmentService,
            [ServiceDependency] IPresentationManager presentationManager,
            [ServiceDependency] IShellManager shellManager)
        {
            // Only actionManager is checked, because it is dereferenced right away to fetch the
            // shell action source host; the other services are stored as given.
            Guard.ArgumentNotNull(actionManager, "actionManager");

            this.workItem = workItem;
            this.actionManager = actionManager;
            // The shell host is resolved once here, with the default key for this work item, and
            // reused by every menu, toolbar and tree build.
            shellActionSourceHost = actionManager.GetActionSourceHost("defaultActionSourceHostKey", workItem);
            this.commandBarManager = commandBarManager;
            this.resourceDataManager = resourceDataManager;
            this.environmentService = environmentService;
            this.presentationManager = presentationManager;
        }

        #endregion

        #region Properties

        private IUseCaseLockingManager UseCaseLockingManager
        {
            // The first access asks the work item's services and caches the result. Because of ??
            // a null result is not cached, so the lookup repeats on the next access.
            get { return useCaseLockingManagerFld ?? (useCaseLockingManagerFld = workItem.Services.Get<IUseCaseLockingManager>()); }
        }

        private IMainContextManager MainContextManager
        {
            // Same lazy lookup as UseCaseLockingManager; it supplies the main context passed to
            // the IAM lock check.
            get { return mainContextManagerFld ?? (mainContextManagerFld = workItem.Services.Get<IMainContextManager>()); }
        }

        /// <summary>
        /// Returns the loaded component info objects.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<IComponentInfo> ComponentInfos
        {
            // A read-only wrapper over the live list, so components added later also show up
            // through a collection obtained earlier.
            get { return componentInfos.AsReadOnly(); }
        }

        private DelayedCommandBarStatusAdapterUpdater CommandBarStatusAdapterUpdater
        {
            get
            {
                // One updater is shared through the root work item's services. An existing one is
                // taken, otherwise a new one is added there, and the result is cached in the
                // field.
                return commandBarStatusAdapterUpdater ??
                       (commandBarStatusAdapterUpdater = workItem.RootWorkItem.Services.Get<DelayedCommandBarStatusAdapterUpdater>(false) ??
                                                         workItem.RootWorkItem.Services.AddNew<DelayedCommandBarStatusAdapterUpdater>());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the IAM id for a specific <paramref name="actionId"/>.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <returns>Returns the <see cref="String"/> value of the desired IAM id, otherwise an empty <see cref="String"/>.</returns>
        public string GetIAMId(string actionId)
        {
            // Guard throws for a null or empty id. For a known id the method returns what
            // LoadFunctionsInfo stored, which is null when the function's setup had no IAM id; an
            // id that was never loaded gives an empty string.
            Guard.ArgumentNotNullOrEmptyString(actionId, "actionId");

            if (actionKeyDictionary.ContainsKey(actionId))
            {
                return actionKeyDictionary[actionId].IamId;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the list of the excluded actions.
        /// </summary>
        public List<string> ExcludedActions
        {
            // The live list is returned. CheckActionKey only appends to it, and reads it only to
            // avoid duplicates, never to decide acceptance.
            get { return excludedActions; }
        }

        public Dictionary<string, CustomizeItem> TreeCustomizableActions
        {
            // Live dictionary, filled by LoadFunctionsInfo and updated with OpenModes during the
            // builds.
            get { return treeCustomizableActions; }
        }

        /// <summary>
        /// Returns the license id for a specific <paramref name="actionId"/>.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <returns>Returns the <see cref="String"/> value of the desired license id, otherwise an empty <see cref="String"/>.</returns>
        public string GetLicenseId(string actionId)
        {
            // Works like GetIAMId: Guard rejects null or empty, an unknown id gives an empty
            // string, and a known id returns the stored LicenseId, which stays null when no
            // license applied.
            Guard.ArgumentNotNullOrEmptyString(actionId, "actionId");

            if (actionKeyDictionary.ContainsKey(actionId))
            {
                return actionKeyDictionary[actionId].LicenseId;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the action id for a specific <paramref name="iamId"/>.
        /// </summary>
        /// <param name="iamId">The IAM id.</param>
        /// <returns> Returns the <see cref="String"/> value of the desired action id, otherwise an empty <see cref="String"/>.</returns>
        public string GetActionId(string iamId)
        {
            // Only null is rejected here; an empty iamId can still match an empty segment of a
            // stored list.
            Guard.ArgumentNotNull(iamId, "iamId");

            // Linear search over all actions. The first match in dictionary enumeration order is
            // returned, or an empty string when nothing matches.
            foreach (KeyValuePair<string, ActionInfo> item in actionKeyDictionary)
            {
                if ((item.Value != null) && (!string.IsNullOrEmpty(item.Value.IamId)))
                {
                    // Stored IAM ids can be semicolon lists, and each segment is compared exactly.
                    // Example: an action stored with IamId "P7;D1" is returned for iamId "P7" and
                    // also for "D1".
                    string[] arrIam = item.Value.IamId.Split(new[] {';'});
                    foreach (string arrIamId in arrIam)
                    {
                        if (iamId == arrIamId)
                        {
                            return item.Key;
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks if the action is defined in the case of a specific CIC.
        /// </summary>
        /// <param name="actionKey">The action key.</param>
        /// <returns>Returns true if the action is defined in the case of a specific <see cref="ICIContainer"/>, otherwise false.</returns>
        public bool CheckActionKey(string actionKey)
        {
            // Guard rejects null; an empty key is allowed and is simply not found.
            Guard.ArgumentNotNull(actionKey, "actionKey");

            // An action counts as defined when LoadFunctionsInfo registered it for the current
            // derivat, so this test is what filters menu, toolbar and tree leaves.
            if (actionKeyDictionary.ContainsKey(actionKey))
            {
                return true;
            }
            // Side effect of a failed check: the key is remembered once in excludedActions.
            if (!excludedActions.Contains(actionKey))
            {
                excludedActions.Add(actionKey);
            }
            return false;
        }

        /// <summary>
        /// Only updates an existing CustomizeItem. Functions whose id was not registered as
        /// tree-customizable are ignored, and so are null infos and empty ids.
        /// </summary>
        private void AddFurtherCustomizeInformation(FunctionInfo functionInfo)
        {
            if (functionInfo != null && !string.IsNullOrEmpty(functionInfo.Id))
            {
                if (treeCustomizableActions.ContainsKey(functionInfo.Id))
                {
                    treeCustomizableActions[functionInfo.Id].OpenModes = functionInfo.OpenModes;
                }
            }
        }

        #region Help procedures

        /// <summary>
        /// Detaches every action target binding of the action source for the given key in
        /// actionSourceHost. cmdBarHost is only checked for null. Exceptions are traced and
        /// swallowed, so bindings already handled stay removed.
        /// </summary>
        public void RemoveActionTargetBindings(IActionSourceHost actionSourceHost, ICommandBarHost cmdBarHost, string actionKey)
        {
            Guard.ArgumentNotNull(actionSourceHost, "actionSourceHost");
            Guard.ArgumentNotNull(cmdBarHost, "cmdBarHost");
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");

            try
            {
                IActionSource actionSource = actionSourceHost.GetActionSource(actionKey);
                if ((actionSource != null) && (actionSource.ActionTargetBindings.Count > 0))
                {
                    // The bindings are copied to an array first, because the loop removes them
                    // from the same collection it would otherwise be enumerating.
                    IActionTargetBinding[] bindings = new IActionTargetBinding[actionSource.ActionTargetBindings.Count];
                    actionSource.ActionTargetBindings.CopyTo(bindings, 0);

                    foreach (IActionTargetBinding actionTargetBinding in bindings)
                    {
                        // Each binding is unbound before it is taken out of the source.
                        actionTargetBinding.Unbind();
                        actionSource.RemoveActionTargetBinding(actionTargetBinding);
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged at error level and not rethrown, so the caller continues
                // even when removal stopped midway.
                Tracer.Error(TraceCategories.Default, exc);
            }
        }

        /// <summary>
        /// Counterpart for status bindings: the same checks, the same copy-then-remove loop and the
        /// same error handling, but the bindings are removed without an Unbind call.
        /// </summary>
        public void RemoveActionStatusBindings(IActionSourceHost actionSourceHost, ICommandBarHost cmdBarHost, string actionKey)
        {
            Guard.ArgumentNotNull(actionSourceHost, "actionSourceHost");
            Guard.ArgumentNotNull(cmdBarHost, "cmdBarHost");
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");

            try
            {
                IActionSource actionSource = actionSourceHost.GetActionSource(actionKey);
                if ((actionSource != null) && (actionSource.ActionStatusBindings.Count > 0))
                {
                    // Copied into an array for the same reason as in RemoveActionTargetBindings:
                    // the loop changes the collection.
                    IActionStatusBinding[] bindings = new IActionStatusBinding[actionSource.ActionStatusBindings.Count];
                    actionSource.ActionStatusBindings.CopyTo(bindings, 0);

                    foreach (IActionStatusBinding actionStatusBinding in bindings)
                    {
                        actionSource.RemoveActionStatusBinding(actionStatusBinding);
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.Error(TraceCategories.Default, exc);
            }
        }

        #endregion

        #region CreateMenuItem

        /// <summary>
        /// Creates or reuses the control template menuEventKey on cmdBarHost and places it under
        /// the template menuEventParent. A new template gets its text from presentation (or from
        /// the key), the default state, image and toolbar handling for push buttons, and an
        /// optional position next to pred. It is put on the command bar when the parent key equals
        /// commandBarKey, and gets an action source, an action and target and status bindings. An
        /// existing template is only re-added to its parent and returned, without new bindings.
        /// </summary>
        private ICommandBarControlTemplate CreateMenuItem(
            IActionSourceHost actionSourceHost,
            ICommandBarHost cmdBarHost,
            string commandBarKey,
            string menuEventKey,
            IPresentation presentation,
            string menuEventStyle,
            string menuEventParent,
            string pred,
            bool beginGroup,
            bool toolItem,
            WorkItemOpenMode openMode,
            bool forceImage,
            ItemInsertMode insertMode
            )
        {
            Guard.ArgumentNotNull(cmdBarHost, "commandBarHost");

            // The host's action connect switch is turned off while the template is built, and
            // turned back on before the bindings are added and on both return paths. The flag
            // records whether this call changed the switch, so a switch that was already off stays
            // off.
            bool actionConnectSwitchOff = false;
            if (GetActionConnect(cmdBarHost))
            {
                SetActionConnect(cmdBarHost, false);
                actionConnectSwitchOff = true;
            }

            // Null when no template has the parent key. A new item is then put on the command bar
            // only if the parent key equals commandBarKey.
            ICommandBarControlTemplate parentMenu = cmdBarHost.GetControlTemplate(menuEventParent);

            // A template with this key on this host is reused, and only the else branch further
            // down runs for it.
            ICommandBarControlTemplate item = cmdBarHost.GetControlTemplate(menuEventKey);
            if (item == null)
            {
                // Unknown style strings become PushButton; see GetControlTemplateStyle.
                CommandBarControlTemplateStyle controlTemplateStyle = GetControlTemplateStyle(menuEventStyle);

                // Without a presentation the key itself becomes the item's text.
                if (presentation != null)
                {
                    item = cmdBarHost.AddNewControlTemplate(menuEventKey, presentation.Text, controlTemplateStyle);
                }
                else
                {
                    item = cmdBarHost.AddNewControlTemplate(menuEventKey, menuEventKey, controlTemplateStyle);
                }
                // Popup menus keep their own state here. DoTheAutoStating later sets their
                // visibility and enabled state from their children.
                if (item.Style != CommandBarControlTemplateStyle.PopupMenu)
                {
                    item.Enabled = defaultStatusCommandBar.Executable;
                    item.Visible = defaultStatusCommandBar.Visible;
                }
                // For new templates BeginGroup is set exactly as passed. For existing ones, in the
                // branch further down, it can only be raised to true.
                item.BeginGroup = beginGroup;
                if (item.Style == CommandBarControlTemplateStyle.PushButton)
                {
                    // If there is an image, but any shall not be displayed, delete it.
                    if (item.ShowImage && !forceImage)
                    {
                        item.ShowImage = false;
                    }
                        // If it is wished to display image, but now there is one, assign one.
                    else if (item.Image == null && presentation != null && presentation.Image != null)
                    {
                        item.Image = presentation.Image;
                    }
                    // Push buttons in menus always show text, whatever the template had before.
                    if (!item.ShowText)
                    {
                        item.ShowText = true;
                    }
                    // With toolItem the same template also gets a control on the standard toolbar,
                    // so the menu entry and the toolbar button share one template.
                    if (toolItem)
                    {
                        cmdBarHost.GetCommandBar("Torderel.Irw.StandardToolBar").AddNewControl(cmdBarHost.GetControlTemplate(menuEventKey));
                    }
                }

                // With a predecessor key, the item is inserted relative to it. Only
                // ItemInsertMode.BeforePredecessor inserts in front; every other mode, including Append,
                // inserts after. parentMenu and the predecessor are looked up by key and are
                // expected to exist when pred is given.
                if (!string.IsNullOrEmpty(pred))
                {
                    // The predecessor is looked up by key on the same host. BuildMenuTemplate
                    // always passes an empty pred, so only AddMenuItem callers reach this path.
                    ICommandBarControlTemplate predecessor = cmdBarHost.GetControlTemplate(pred);

                    if (insertMode == ItemInsertMode.BeforePredecessor)
                    {
                        parentMenu.AddControlTemplateBefore(item, predecessor);
                    }
                    else
                    {
                        // default if empty or no valid value
                        parentMenu.AddControlTemplateAfter(item, predecessor);
                    }
                }
                else if (parentMenu != null)
                {
                    // default if empty or no valid value
                    parentMenu.AddControlTemplate(item);
                }
            }
            else
            {
                // Reuse path: the template is added to the parent again when a parent was found.
                // Its BeginGroup is switched on when requested but never switched off.
                if (parentMenu != null)
                {
                    if (beginGroup)
                    {
                        if (!item.BeginGroup)
                        {
                            item.BeginGroup = true;
                        }
                    }
                    parentMenu.AddControlTemplate(item);
                }
                // Restores the switch turned off above before returning the reused template. No
                // action complements or bindings are added on this path.
                if (actionConnectSwitchOff)
                {
                    SetActionConnect(cmdBarHost, true);
                }
                return item;
            }

            // Top-level items: for root popups BuildMenuTemplate passes the standard menu bar key
            // as both parent and command bar key, so they land directly on that bar.
            if (menuEventParent == commandBarKey)
            {
                ICommandBar commandBar = cmdBarHost.GetCommandBar(commandBarKey);
                if (commandBar != null)
                {
                    commandBar.AddNewControl(item);
                }
            }

            // Makes sure an action source and an action exist for the key, because
            // AddActionTargetAndActionStatusBinding only binds when GetActionSource finds one.
            AddActionComplements(actionSourceHost, menuEventKey);
            if (actionConnectSwitchOff)
            {
                SetActionConnect(cmdBarHost, true);
            }

            // Bindings are created only for newly created templates, so reusing a key never adds a
            // second pair of adapters.
            AddActionTargetAndActionStatusBinding(menuEventKey, item, openMode, presentation, actionSourceHost);


            return item;
        }

        #endregion

        /// <summary>
        /// Maps a configured style name to a template style. Example: "StateButton" and
        /// "StateButtonWithImageAndText" both give StateButtonWithImageAndText, while null, an
        /// empty string or any unknown name gives PushButton.
        /// </summary>
        private static CommandBarControlTemplateStyle GetControlTemplateStyle(string style)
        {
            switch (style)
            {
                case "PopupMenu":
                    return CommandBarControlTemplateStyle.PopupMenu;
                case "StateButton":
                case "StateButtonWithImageAndText":
                    return CommandBarControlTemplateStyle.StateButtonWithImageAndText;
                case "MdiWindowList":
                    return CommandBarControlTemplateStyle.MdiWindowList;
                default:
                    return CommandBarControlTemplateStyle.PushButton;
            }
        }

        /// <summary>
        /// Connects a template to the action of the same key on actionSourceHost. The target
        /// adapter maps the template's "Click" event to executing the action, with a parameter
        /// provider that carries the key and openMode. The status adapter shows the action's status
        /// on the template, using the default state and the lock image.
        /// </summary>
        private void AddActionTargetAndActionStatusBinding(
            string actionKey,
            ICommandBarControlTemplate item,
            WorkItemOpenMode openMode,
            IPresentation presentation,
            IActionSourceHost actionSourceHost)
        {
            IActionTargetAdapter actionTargetAdapter =
                new CommandBarActionTargetAdapterWithEventMapping(workItem, null, actionManager, actionSourceHost, actionKey, item,
                                                                  new MenuCommandBarActionParameterProvider(actionKey, openMode), "Click");

            IActionStatusAdapter statusAdapter = new CommandBarStatusAdapter
                (workItem, actionManager, actionSourceHost, item, actionKey, presentation, defaultStatusCommandBar, nukoLockImage);

            IActionSource actionSource = actionSourceHost.GetActionSource(actionKey);
            // If the host has no action source for the key, the adapters are created but bound to
            // nothing; callers run AddActionComplements first to avoid that.
            if (actionSource != null)
            {
                // Forces every status change of this source to be pushed to its bindings.
                actionSource.AlwaysForceActionStatusBindingsUpdate = true;
                actionSource.AddNewActionTargetBinding(actionTargetAdapter);
                actionSource.AddNewActionStatusBinding(statusAdapter);
            }
        }

        /// <summary>
        /// Stops loading once an image has been loaded. An exception leaves the field null, so the
        /// next build tries again.
        /// </summary>
        private void EnsureNukoLockImage()
        {
            if (nukoLockImage == null)
            {
                try
                {
                    nukoLockImage =
                        resourceDataManager.Get<Image>(
                            "Torderel.Irw.SystemComponents.StandardUI.ContextLinksExplorer.NukoLock_Image",
                            "Torderel.Irw.Basis.SystemComponents.StandardUI");
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds up the standard menu template.
        /// Remark: Because of this method has to be invoked when the command bar host has no adapter,
        ///         some methods can't invoked.
        /// </summary>
        public void BuildMenuTemplate()
        {
            Tracer.Information(TraceCategories.Default, "BuidMenuTemplate START");

            using (TraceScope ts = new TraceScope(TracingOpcodes.BuildMenuTemplate, ObjectId.None, ObjectId.None, string.Empty))
            {
                // Without components there is nothing to build, and the method returns before any
                // flag, host or command bar is touched.
                if (componentInfos.Count == 0)
                {
                    Tracer.Critical(TraceCategories.Default, "No ComponentInfo in setup found!");
                    ts.ExtraTrace("No ComponentInfo in setup found!");

                    return;
                }

                // From here on, GetPresentation creates presentations without calling Update on
                // them.
                menuBuildingUp = true;

                EnsureNukoLockImage();

                // The host is looked up once by its standard key and then kept in the field for
                // later builds.
                if (commandBarHost == null)
                {
                    commandBarHost = commandBarManager.GetHost("Torderel.Irw.StandardCommandBarHost", workItem);
                }

                // The standard grid context menu presentations are preloaded only when this
                // manager belongs to the root work item.
                if (ReferenceEquals(workItem, workItem.RootWorkItem))
                {
                    PreloadStandardGridContextMenuPresentations();
                }

                // The host is registered with query-status on, so before each popup display all
                // child actions are queried and then the popup's own state is computed.
                RegisterForPopupMenuAutoStating(commandBarHost, true);

                // Create and/or show StandardMenuBar
                ICommandBar commandBarMenu = commandBarHost.GetCommandBar("Torderel.Irw.StandardMenuBar") ??
                                             commandBarHost.AddNewCommandBar("Torderel.Irw.StandardMenuBar", CommandBarStyle.MenuBar);
                // The menu bar is docked at row 0, column 0 and the standard toolbar at row 1,
                // column 0. This happens on every build, even when the bar already existed.
                commandBarMenu.DockedRow = 0;
                commandBarMenu.DockedColumn = 0;

                // Create and/or show StandardToolBar
                ICommandBar commandBarToolbar = commandBarHost.GetCommandBar("Torderel.Irw.StandardToolBar") ??
                                                commandBarHost.AddNewCommandBar("Torderel.Irw.StandardToolBar", CommandBarStyle.ToolBar);
                commandBarToolbar.DockedRow = 1;
                commandBarToolbar.DockedColumn = 0;

                // BeginUpdate is only called if the host is attached and no update is running yet.
                // The flag makes sure EndUpdate below closes only an update this method opened.
                bool isAttachedAndNotUpdating = false;
                if (commandBarHost.IsAttached && !commandBarHost.IsUpdating)
                {
                    isAttachedAndNotUpdating = true;
                    commandBarHost.BeginUpdate();
                }
                #region reviewed

                // Only components typed "FrameTemplateMenu", and within them functions with NavTyp
                // "menu", contribute here; everything else is left to the toolbar and tree builds.
                foreach (ComponentInfo componentInfo in componentInfos)
                {
                    if (componentInfo.ComponentType == "FrameTemplateMenu")
                    {
                        foreach (FunctionInfo functionInfo in componentInfo.FunctionInfos)
                        {
                            if (functionInfo.NavTyp == "menu")
                            {
                                // The open mode comes from the first character of OpenModes.
                                // Example: "nonshared" or "n" give NonSharedNew, while "shared" or
                                // an empty string give New; any value starting with a lowercase n
                                // counts.
                                WorkItemOpenMode openMode = WorkItemOpenMode.New;

                                if (functionInfo.OpenModes.StartsWith("n", StringComparison.Ordinal))
                                {
                                    openMode = WorkItemOpenMode.NonSharedNew;
                                }

                                // Nodes become popup menus and are created without an action key
                                // check, so a node appears even if none of its leaves is allowed.
                                if (functionInfo.ItemType == "Node")
                                {
                                    IPresentation presentation = GetPresentation(
                                        workItem,
                                        functionInfo.Id,
                                        functionInfo.ItemName,
                                        functionInfo.ResourceDataHandlerRef);

                                    ICommandBarControlTemplate controlTemplateResult;

                                    // An empty ParentItem makes the node a root popup on the
                                    // standard menu bar. Otherwise it is placed under the template
                                    // with the ParentItem key, which must have been created
                                    // earlier.
                                    if (string.IsNullOrEmpty(functionInfo.ParentItem))
                                    {
                                        controlTemplateResult = CreateMenuItem(
                                            shellActionSourceHost,
                                            commandBarHost,
                                            "Torderel.Irw.StandardMenuBar",
                                            functionInfo.Id,
                                            presentation,
                                            "PopupMenu",
                                            "Torderel.Irw.StandardMenuBar",
                                            string.Empty,
                                            functionInfo.BeginGroup == "true",
                                            false,
                                            openMode,
                                            functionInfo.ForceImage,
                                            ItemInsertMode.None);
                                    }
                                    else
                                    {
                                        controlTemplateResult = CreateMenuItem(
                                            shellActionSourceHost,
                                            commandBarHost,
                                            "Torderel.Irw.StandardMenuBar",
                                            functionInfo.Id,
                                            presentation,
                                            "PopupMenu",
                                            functionInfo.ParentItem,
                                            string.Empty,
                                            functionInfo.BeginGroup == "true",
                                            false,
                                            openMode,
                                            functionInfo.ForceImage,
                                            ItemInsertMode.None);
                                    }
                                    // Nodes are marked "true" and leaves "false" in the function
                                    // info, and the created template is stored on it.
                                    functionInfo.Visible = "true";
                                    functionInfo.MenuItem = controlTemplateResult;
                                }
                                else
                                {
                                    // Leaves are built only when their id is a loaded action.
                                    // Rejected ids are recorded in excludedActions and skipped.
                                    if (CheckActionKey(functionInfo.Id))
                                    {
                                        AddFurtherCustomizeInformation(functionInfo);

                                        IPresentation presentation = GetPresentation(
                                            workItem,
                                            functionInfo.Id,
                                            functionInfo.ItemName,
                                            functionInfo.ResourceDataHandlerRef);

                                        // Only the three recognised item types are passed on as
                                        // style names; every other leaf type is built as a push
                                        // button.
                                        string itemStyle = "PushButton";
                                        if ((functionInfo.ItemType == "StateButton") ||
                                            (functionInfo.ItemType == "StateButtonWithImageAndText") ||
                                            (functionInfo.ItemType == "MdiWindowList"))
                                        {
                                            // For backward compatibility: If no of the defined image options is defined an push-button is used.
                                            itemStyle = functionInfo.ItemType;
                                        }

                                        ICommandBarControlTemplate controlTemplateResult = CreateMenuItem(
                                            shellActionSourceHost,
                                            commandBarHost,
                                            "Torderel.Irw.StandardMenuBar",
                                            functionInfo.Id,
                                            presentation,
                                            itemStyle,
                                            functionInfo.ParentItem,
                                            string.Empty,
                                            functionInfo.BeginGroup == "true",
                                            functionInfo.ToolItem == "true",
                                            openMode,
                                            functionInfo.ForceImage,
                                            ItemInsertMode.None);

                                        // Leaves start disabled, which overrides the default state
                                        // that CreateMenuItem applied.
                                        controlTemplateResult.Enabled = false;

                                        functionInfo.Visible = "false";
                                        // A shortcut from the configuration is copied unchanged;
                                        // without one the template keeps its current shortcut.
                                        if (functionInfo.Shortcut != null)
                                        {
                                            controlTemplateResult.Shortcut = functionInfo.Shortcut;
                                        }
                                        functionInfo.MenuItem = controlTemplateResult;
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

                // Ends only the update this method began; see isAttachedAndNotUpdating.
                if (commandBarHost.IsAttached)
                {
                    if (isAttachedAndNotUpdating)
                    {
                        commandBarHost.EndUpdate(false);
                    }
                }
                // From here on, GetPresentation updates newly created presentations immediately
                // again, unless another build flag is still set.
                menuBuildingUp = false;

                ts.Done();
            }
            Tracer.Information(TraceCategories.Default, "BuidMenuTemplate END");
        }

        /// <summary>
        /// Fetches or creates the presentations of all standard grid context menu keys for this
        /// work item, each with its resource handler, so they exist before any grid menu is built.
        /// It runs while menuBuildingUp is set, so newly created presentations are not updated
        /// here.
        /// </summary>
        private void PreloadStandardGridContextMenuPresentations()
        {
            // This first key uses the base resource handler; all the others use the AppFrame
            // handler.
            GetPresentation(workItem, "Torderel.Irw.Common.FirstEditExtenderPointIndividualPositionOne", string.Empty, "Torderel.Irw.Basis");
            GetPresentation(workItem, "Torderel.Irw.Common.CopyPopup", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.CopyRow", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.CopySelectedRows", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.CopyAllRows", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.PasteRowOrRows", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.DeletePopup", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.DeleteAllRows", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.DeleteSelectedRows", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.DeleteRow", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.PrintList", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.GridPassToExcel", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.RefreshList", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.CustomDefaultGridSettings", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Irw.Common.FurtherWindowsPopup", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Framework.Windows.Controls.SelectAll", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Framework.Windows.Controls.CheckAll", string.Empty, "Torderel.Irw.Basis.AppFrame");
            GetPresentation(workItem, "Torderel.Framework.Windows.Controls.UncheckAll", string.Empty, "Torderel.Irw.Basis.AppFrame");
        }

        #region Window/CommandBar manipulation procedures

        /// <summary>
        /// Gets the specified <see cref="ICommandBarHost"/>, or adds new one if not existing.
        /// </summary>
        /// <param name="hostkey">The host key.</param>
        /// <param name="targetWorkitem">The target workitem.</param>
        /// <param name="window">The window object - can be null if desired.</param>
        /// <returns>Returns an instance of <see cref="ICommandBarHost"/>.</returns>
        public ICommandBarHost AttachCommandbarHost(string hostkey, UIWorkItem targetWorkitem, object window)
        {
            // Reuses the host with the given key in targetWorkitem, or creates one. Example: key
            // "Details" with no existing host adds a host under that key, while an empty or null
            // key always adds a new unkeyed host.
            ICommandBarHost host = null;
            if (!string.IsNullOrEmpty(hostkey))
            {
                host = commandBarManager.GetHost(hostkey, targetWorkitem);
            }

            if (host == null)
            {
                host = string.IsNullOrEmpty(hostkey)
                           ? commandBarManager.AddNewHost(targetWorkitem)
                           : commandBarManager.AddNewHost(hostkey, targetWorkitem);
            }

            // Attach runs in both cases, also for a host that was already found, with the window
            // passed now, which may be null.
            host.Attach(window);
            return host;
        }

        /// <summary>
        ///  Removes the desired command bar from screen.
        /// </summary>
        /// <param name="hostkey">The host key.</param>
        /// <param name="targetWorkItem">The target work item.</param>
        /// <param name="commandbarkey">The command bar key.</param>
        public void RemoveCommandBar(string hostkey, UIWorkItem targetWorkItem, string commandbarkey)
        {
            // Decrements the usage count of commandbarkey and removes the bar only when no user is
            // left. The key must have been counted before by AddMenuBar or AddToolBar; otherwise
            // the dictionary indexer throws KeyNotFoundException. Nothing changes when the host is
            // not found.
            ICommandBarHost host = null;
            host = commandBarManager.GetHost(hostkey, targetWorkItem);
            if (host != null)
            {
                // The count can reach zero or go below it; the bar is removed whenever the count
                // is under 1.
                cmdBarDict[commandbarkey] = cmdBarDict[commandbarkey] - 1;
                if (cmdBarDict[commandbarkey] < 1)
                {
                    host.RemoveCommandBar(commandbarkey);
                }
            }
        }

        /// <summary>
        /// Gets the specified <see cref="ICommandBar"/>, or adds new one if not existing.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="menubarkey">The command bar key.</param>
        /// <returns>Returns an instance of <see cref="ICommandBar"/>.</returns>
        public ICommandBar AddMenuBar(ICommandBarHost host, string menubarkey)
        {
            // Returns the menu bar with the key, creating it if needed, and counts the call for
            // RemoveCommandBar.
            Guard.ArgumentNotNull(host, "host");

            ICommandBar commandBar = null;
            // With an empty key no lookup is done, so every call adds a new menu bar, and that bar
            // is not counted.
            if (!string.IsNullOrEmpty(menubarkey))
            {
                commandBar = host.GetCommandBar(menubarkey);
            }

            if (commandBar == null)
            {
                commandBar = host.AddNewCommandBar(menubarkey, CommandBarStyle.MenuBar);
            }

            // Every call with a key adds one to the count, including calls that found an existing
            // bar.
            if (!string.IsNullOrEmpty(menubarkey))
            {
                if (cmdBarDict.ContainsKey(menubarkey))
                {
                    cmdBarDict[menubarkey] = cmdBarDict[menubarkey] + 1;
                }
                else
                {
                    cmdBarDict[menubarkey] = 1;
                }
            }

            return commandBar;
        }

        /// <summary>
        /// Builds up the menu items. 
        /// </summary>
        /// <param name="menuItemParam">The menu item parameter.</param>
        /// <returns>Returns a <see cref="ICommandBarControlTemplate"/> object.</returns>
        public ICommandBarControlTemplate AddMenuItem(MenuItemParam menuItemParam)
        {
            // Validates the parameter, resolves the command bar host and builds the item through
            // CreateMenuItem, then applies the shortcut and the image flag. Either
            // CommandBarHostKey or CommandBarHost must be set; when both are set, the key wins and
            // the host is looked up in TargetWorkItem.
            Guard.ArgumentNotNull(menuItemParam, "menuItemParam");
            Guard.ArgumentNotNull(menuItemParam.ActionSourceHost, "menuItemParam.ActionSourceHost");
            if (string.IsNullOrEmpty(menuItemParam.CommandBarHostKey))
            {
                Guard.ArgumentNotNull(menuItemParam.CommandBarHost, "menuItemParam.CommandBarHost");
            }
            if (menuItemParam.CommandBarHost == null)
            {
                Guard.ArgumentNotNullOrEmptyString(menuItemParam.CommandBarHostKey, "menuItemParam.CommandBarHostKey");
            }
            Guard.ArgumentNotNull(menuItemParam.CommandBarControlTemplateStyle, "menuItemParam.CommandBarControlTemplateStyle");
            Guard.ArgumentNotNullOrEmptyString(menuItemParam.MenuItemKey, "menuItemParam.MenuItemKey");

            // A key that names no host in TargetWorkItem yields null; the method then returns null
            // without creating anything.
            var cmdBarHost = !string.IsNullOrEmpty(menuItemParam.CommandBarHostKey)
                                 ? commandBarManager.GetHost(menuItemParam.CommandBarHostKey, menuItemParam.TargetWorkItem)
                                 : menuItemParam.CommandBarHost;

            ICommandBarControlTemplate commandBarControlTemplateToReturn = null;

            if (cmdBarHost != null)
            {
                IPresentation presentation = null;
                // The presentation is resolved only for a key that has no template yet. For an
                // existing template CreateMenuItem receives null and just re-adds the template to
                // its parent.
                if (cmdBarHost.GetControlTemplate(menuItemParam.MenuItemKey) == null)
                {
                    presentation = GetPresentation(
                        menuItemParam.TargetWorkItem,
                        menuItemParam.MenuItemKey,
                        menuItemParam.MenuItemName,
                        menuItemParam.ResourceDataHandlerRef);

                    // An empty presentation text falls back to the key, so an item created on this
                    // path has non-empty text.
                    if (string.IsNullOrEmpty(presentation.Text))
                    {
                        presentation.Text = menuItemParam.MenuItemKey;
                    }
                }

                // The style enum is passed as its name, for example "PopupMenu", and
                // GetControlTemplateStyle maps it back. Styles without a case there, such as
                // SplitPopupMenu or Label, become PushButton.
                commandBarControlTemplateToReturn = CreateMenuItem(
                    menuItemParam.ActionSourceHost,
                    cmdBarHost,
                    menuItemParam.CommandBarKey,
                    menuItemParam.MenuItemKey,
                    presentation,
                    menuItemParam.CommandBarControlTemplateStyle.ToString(),
                    menuItemParam.ParentMenuItemKey,
                    menuItemParam.PredecessorMenuItemKey,
                    menuItemParam.BeginGroup,
                    menuItemParam.AddAsShellToolItem,
                    menuItemParam.OpenMode,
                    menuItemParam.ForceImage,
                    menuItemParam.InsertMode);
            }

            // A shortcut is applied only if it has more than one character. Example: "CtrlS" is
            // set, "S" is ignored, and null or "" leave the template unchanged.
            if (menuItemParam.ShortCut != null)
            {
                if ((menuItemParam.ShortCut.Length > 1) && (commandBarControlTemplateToReturn != null))
                {
                    commandBarControlTemplateToReturn.Shortcut = menuItemParam.ShortCut;
                }
            }

            // ShowImage can only be switched on here; false leaves the template's current setting.
            if (menuItemParam.ShowImage)
            {
                if (null != commandBarControlTemplateToReturn)
                {
                    commandBarControlTemplateToReturn.ShowImage = true;
                }
            }

            return commandBarControlTemplateToReturn;
        }

        /// <summary>
        /// Builds up the standard toolbar template.
        /// </summary>
        public void BuildToolbarTemplate()
        {
            Tracer.Information(TraceCategories.Default, "BuildToolbarTemplate START");
            using (TraceScope ts = new TraceScope(TracingOpcodes.BuildToolbarTemplate, ObjectId.None, ObjectId.None, string.Empty))
            {
                // As in BuildMenuTemplate, nothing happens without loaded components.
                if (componentInfos.Count == 0)
                {
                    Tracer.Critical(TraceCategories.Default, "No ComponentInfo in setup found!");
                    ts.ExtraTrace("No ComponentInfo in setup found!");
                    return;
                }
                // While this flag is set, GetPresentation creates presentations without updating
                // them.
                toolbarBuildingUp = true;

                EnsureNukoLockImage();

                if (commandBarHost == null)
                {
                    commandBarHost = commandBarManager.GetHost("Torderel.Irw.StandardCommandBarHost", workItem);
                }

                // Uses/create StandardToolBar
                ICommandBar commandBarToolbar = commandBarHost.GetCommandBar("Torderel.Irw.StandardToolBar");
                // The toolbar is positioned only when it is created here. Unlike in
                // BuildMenuTemplate, an existing toolbar keeps its place.
                if (commandBarToolbar == null)
                {
                    commandBarToolbar = commandBarHost.AddNewCommandBar("Torderel.Irw.StandardToolBar", CommandBarStyle.ToolBar);
                    commandBarToolbar.DockedRow = 1;
                    commandBarToolbar.DockedColumn = 0;
                }

                // Same update bracketing as in BuildMenuTemplate: only an update begun here is
                // ended.
                bool isAttachedAndNotUpdating = false;
                if (commandBarHost.IsAttached && !commandBarHost.IsUpdating)
                {
                    isAttachedAndNotUpdating = true;
                    commandBarHost.BeginUpdate();
                }

                // One parameter object serves all items. Every field the loop relies on is
                // reassigned per item, so nothing carries over from the previous function.
                ToolItemParam toolItemParam = new ToolItemParam(workItem)
                                                  {
                                                      ActionSourceHost = shellActionSourceHost,
                                                      CommandBarHost = commandBarHost,
                                                      CommandBarKey = "Torderel.Irw.StandardToolBar",
                                                  };

                // Only components typed "FrameTemplateToolbar" and functions with NavTyp "toolbar"
                // are used, and leaves only when CheckActionKey accepts their id.
                foreach (ComponentInfo componentInfo in componentInfos)
                {
                    if (componentInfo.ComponentType == "FrameTemplateToolbar")
                    {
                        foreach (FunctionInfo functionInfo in componentInfo.FunctionInfos)
                        {
                            if (functionInfo.NavTyp == "toolbar")
                            {
                                if (CheckActionKey(functionInfo.Id))
                                {
                                    AddFurtherCustomizeInformation(functionInfo);

                                    // get set presentation
                                    IPresentation presentation = GetPresentation(
                                        workItem,
                                        functionInfo.Id,
                                        functionInfo.ItemName,
                                        functionInfo.ResourceDataHandlerRef);

                                    // Each item starts without image and text, and the item type
                                    // then decides. Example: "ButtonWithImageAndText" keeps
                                    // PushButton and shows both, "PopupMenu" shows only the image,
                                    // "Label" and "Workspace" show neither, and any other type
                                    // becomes a push button with image only.
                                    toolItemParam.ShowImage = false;
                                    toolItemParam.ShowText = false;
                                    toolItemParam.ToolItemKey = functionInfo.Id;
                                    toolItemParam.ToolItemName = presentation.Text;
                                    toolItemParam.ParentToolItemKey = functionInfo.ParentItem;
                                    toolItemParam.BeginGroup = functionInfo.BeginGroup == "true";
                                    // Same open mode rule as in BuildMenuTemplate: OpenModes
                                    // starting with "n" means NonSharedNew.
                                    toolItemParam.OpenMode = WorkItemOpenMode.New;
                                    if (functionInfo.OpenModes.StartsWith("n", StringComparison.Ordinal))
                                    {
                                        toolItemParam.OpenMode = WorkItemOpenMode.NonSharedNew;
                                    }

                                    // The item types are compared one after another. At most one
                                    // of them can match, and unlisted types stay PushButton.
                                    toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;

                                    if (functionInfo.ItemType == "Label")
                                    {
                                        toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.Label;
                                    }

                                    // Workspace =  ToolStripContainer
                                    if (functionInfo.ItemType == "Workspace")
                                    {
                                        toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.Workspace;
                                    }

                                    // PopupMenu = PopOver (only Image)
                                    if (functionInfo.ItemType == "PopupMenu")
                                    {
                                        toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                                        toolItemParam.ShowImage = true;
                                        toolItemParam.ShowText = false;
                                    }

                                    // PopupMenu = PopOver mit internem Split (nur Image)
                                    if (functionInfo.ItemType == "PopupMenuSegmented")
                                    {
                                        toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.SplitPopupMenu;
                                        toolItemParam.ShowImage = true;
                                        toolItemParam.ShowText = false;
                                    }

                                    // StateButton (bold bei Aktivierung) = StateButton (nur Image)
                                    if (functionInfo.ItemType == "StateButton")
                                    {
                                        toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.StateButtonWithImageAndText;
                                        toolItemParam.ShowImage = true;
                                        toolItemParam.ShowText = false;
                                    }

                                    // ButtonWithImageAndText = kompletten Button anzeigen
                                    if (functionInfo.ItemType == "ButtonWithImageAndText")
                                    {
                                        toolItemParam.ShowImage = true;
                                        toolItemParam.ShowText = true;
                                    }

                                    // StateButtonWithImageAndText = StateButton (bold bei Aktivierung) mit kompletten Button anzeigen
                                    if (functionInfo.ItemType == "StateButtonWithImageAndText")
                                    {
                                        toolItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.StateButtonWithImageAndText;
                                        toolItemParam.ShowImage = true;
                                        toolItemParam.ShowText = true;
                                    }

                                    // Push buttons always get the image flag, including
                                    // "ButtonWithImageAndText", which had already set it.
                                    if (toolItemParam.CommandBarControlTemplateStyle == CommandBarControlTemplateStyle.PushButton)
                                    {
                                        toolItemParam.ShowImage = true;
                                    }

                                    // Resource handler and priority come from the function info;
                                    // ApplyToolItemParamsToTemplate writes the priority to the
                                    // template.
                                    toolItemParam.ResourceDataHandlerRef = functionInfo.ResourceDataHandlerRef;
                                    toolItemParam.Priority = functionInfo.Prio;

                                    // Insert-ggf. update-CommandBarControlTemplate
                                    ICommandBarControlTemplate item = AddToolItem(toolItemParam);
                                    // Configured toolbar items start hidden, whatever default
                                    // state was applied.
                                    item.Visible = false;
                                    // For workspace items the platform tool is a control
                                    // container, and its hosted control is taken out of the tab
                                    // order.
                                    if (item.Style == CommandBarControlTemplateStyle.Workspace)
                                    {
                                        Infragistics.Win.UltraWinToolbars.ControlContainerTool controlContainerTool =
                                            item.PlatformObject as Infragistics.Win.UltraWinToolbars.ControlContainerTool;
                                        if (controlContainerTool != null)
                                        {
                                            if (controlContainerTool.Control != null)
                                            {
                                                controlContainerTool.Control.TabStop = false;
                                            }
                                        }
                                    }
                                    // Marked "false" like menu leaves, and the template is stored
                                    // on the function info.
                                    functionInfo.Visible = "false";
                                    if (functionInfo.Shortcut != null)
                                    {
                                        item.Shortcut = functionInfo.Shortcut;
                                    }
                                    functionInfo.MenuItem = item;
                                }
                            }
                        }
                    }
                }
                if (commandBarHost.IsAttached)
                {
                    if (isAttachedAndNotUpdating)
                    {
                        commandBarHost.EndUpdate(false);
                    }
                }
                toolbarBuildingUp = false;

                ts.Done();
            }
            Tracer.Information(TraceCategories.Default, "BuidToolbarTemplate END");
        }

        /// <summary>
        /// Resolves the host by key in targetWorkItem; when no host is found, the overload's Guard
        /// throws.
        /// </summary>
        public ICommandBar AddToolBar(string commandBarHostKey, UIWorkItem targetWorkItem, string commandbarkey)
        {
            ICommandBarHost host = commandBarManager.GetHost(commandBarHostKey, targetWorkItem);
            return AddToolBar(host, commandbarkey);
        }

        /// <summary>
        /// Gets the specified <see cref="ICommandBar"/>, or adds new one if not existing.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="commandbarkey">The command bar key.</param>
        /// <returns>Returns an instance of <see cref="ICommandBar"/>.</returns>
        public ICommandBar AddToolBar(ICommandBarHost host, string commandbarkey)
        {
            // Returns the toolbar with the key, creating and positioning it if needed, and counts
            // the call the way AddMenuBar does. An empty key skips the lookup, adds a new bar on
            // every call and is not counted.
            Guard.ArgumentNotNull(host, "host");

            ICommandBar commandBar = null;
            if (!string.IsNullOrEmpty(commandbarkey))
            {
                commandBar = host.GetCommandBar(commandbarkey);
            }

            if (commandBar == null)
            {
                // If the hosting container is a WinForms control, its layout is suspended while
                // the bar is added and resumed in the finally block, also after an exception.
                Control parentControl = null;
                if (host.HostingContainer != null)
                {
                    parentControl = host.HostingContainer.PlatformObject as Control;
                }

                if (parentControl != null)
                {
                    parentControl.SuspendLayout();
                }

                try
                {
                    // Exceptions while adding or positioning are discarded. commandBar then keeps
                    // whatever value it had, possibly null, and that value is still returned.
                    try
                    {
                        commandBar = host.AddNewCommandBar(commandbarkey, CommandBarStyle.ToolBar);

                        // The name is set to a placeholder and then to the key, so the final
                        // assignment replaces a different value unless the key itself is
                        // "TempName".
                        commandBar.Name = "TempName";
                        commandBar.Name = commandbarkey;

                        // A new bar docked at row 2, column 0, position 0 and without a floating
                        // position is moved to row 1, column 2. Row 1 is the row BuildMenuTemplate
                        // uses for the standard toolbar.
                        if ((commandBar.Position == CommandBarPosition.Docked) &&
                            (commandBar.DockedRow == 2) &&
                            (commandBar.PositionInRow == 0) &&
                            (commandBar.DockedColumn == 0))
                        {
                            if (commandBar.FloatingPosition.IsEmpty)
                            {
                                commandBar.DockedRow = 1;
                                commandBar.DockedColumn = 2;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                finally
                {
                    if (parentControl != null)
                    {
                        parentControl.ResumeLayout();
                    }
                }
            }

            // Counted on every call with a key, whether the bar was found or created.
            if (!string.IsNullOrEmpty(commandbarkey))
            {
                if (cmdBarDict.ContainsKey(commandbarkey))
                {
                    cmdBarDict[commandbarkey] = cmdBarDict[commandbarkey] + 1;
                }
                else
                {
                    cmdBarDict[commandbarkey] = 1;
                }
            }

            return commandBar;
        }

        /// <summary>
        /// Builds up the toolbar items.
        /// </summary>
        /// <param name="toolItemParam">The tool item parameter.</param>
        /// <returns>Returns a <see cref="ICommandBarControlTemplate"/> object.</returns>
        public ICommandBarControlTemplate AddToolItem(ToolItemParam toolItemParam)
        {
            // Validates the parameter, resolves the host and reuses or creates the template for
            // ToolItemKey, then applies the parameter to it and puts a control on the command bar
            // if one is missing. It then ensures the action source and action exist, and binds
            // action target and status only for newly created templates of button-like styles.
            Guard.ArgumentNotNull(toolItemParam, "toolItemParam");
            Guard.ArgumentNotNull(toolItemParam.ActionSourceHost, "toolItemParam.ActionSourceHost");
            if (string.IsNullOrEmpty(toolItemParam.CommandBarHostKey))
            {
                Guard.ArgumentNotNull(toolItemParam.CommandBarHost, "toolItemParam.CommandBarHost");
            }
            if (toolItemParam.CommandBarHost == null)
            {
                Guard.ArgumentNotNullOrEmptyString(toolItemParam.CommandBarHostKey, "toolItemParam.CommandBarHostKey");
            }
            Guard.ArgumentNotNull(toolItemParam.CommandBarControlTemplateStyle, "toolItemParam.CommandBarControlTemplateStyle");
            Guard.ArgumentNotNullOrEmptyString(toolItemParam.ToolItemKey, "toolItemParam.ToolItemKey");
            // Unlike AddMenuItem, a command bar key is required here, because the item is always
            // placed on that bar.
            Guard.ArgumentNotNullOrEmptyString(toolItemParam.CommandBarKey, "toolItemParam.CommandBarKey");

            var cmdBarHost = !string.IsNullOrEmpty(toolItemParam.CommandBarHostKey)
                                 ? commandBarManager.GetHost(toolItemParam.CommandBarHostKey, toolItemParam.TargetWorkItem)
                                 : toolItemParam.CommandBarHost;

            bool actionConnectSwitchOff = false;
            // As in CreateMenuItem, action connect is off while templates and controls change and
            // is restored before the bindings are added.
            if (GetActionConnect(cmdBarHost))
            {
                SetActionConnect(cmdBarHost, false);
                actionConnectSwitchOff = true;
            }

            ICommandBarControlTemplate commandBarControlTemplateToReturn = null;
            IPresentation presentation = null;
            bool actionStatusBindingNecessary = false;

            if (cmdBarHost != null)
            {
                ICommandBar commandBar = cmdBarHost.GetCommandBar(toolItemParam.CommandBarKey);
                // The named command bar must already exist on the host, for example added by
                // AddToolBar; otherwise Guard throws.
                Guard.ArgumentNotNull(commandBar, "commandBar");

                // The presentation is resolved here for existing templates as well, because its
                // text, image and hint feed ApplyToolItemParamsToTemplate.
                presentation = GetPresentation(
                    toolItemParam.TargetWorkItem,
                    toolItemParam.ToolItemKey,
                    toolItemParam.ToolItemName,
                    toolItemParam.ResourceDataHandlerRef);

                // Because of each template has to be added only once.
                commandBarControlTemplateToReturn = cmdBarHost.GetControlTemplate(toolItemParam.ToolItemKey);
                // Only a newly created template gets bindings later, so repeated calls for the
                // same key add no more adapters.
                if (commandBarControlTemplateToReturn == null)
                {
                    commandBarControlTemplateToReturn = AddNewToolItemCommandBarControlTemplate(toolItemParam, cmdBarHost);
                    actionStatusBindingNecessary = true;
                }
                else
                {
                    // For an existing template shown with text, every '&' is removed from both its
                    // text and the presentation text. Example: "&Save" becomes "Save".
                    if (toolItemParam.ShowText)
                    {
                        commandBarControlTemplateToReturn.Text = commandBarControlTemplateToReturn.Text.Replace("&", string.Empty);
                        presentation.Text = presentation.Text.Replace("&", string.Empty);
                    }
                }

                // Text, image and tooltip are filled only where they are empty; ShowText,
                // ShowImage, BeginGroup and Priority are overwritten by this call.
                ApplyToolItemParamsToTemplate(commandBarControlTemplateToReturn, toolItemParam, presentation);

                // The control lookup is per command bar, so one template can get one control on
                // each of several bars.
                ICommandBarControl commandBarControl = commandBar.GetControl(toolItemParam.ToolItemKey);
                if (commandBarControl == null)
                {
                    AddNewToolItemCommandBarControl(toolItemParam, cmdBarHost, commandBar, commandBarControlTemplateToReturn);
                }
            }

            // Runs even when the host was null, so the action source and action are added either
            // way.
            AddActionComplements(toolItemParam.ActionSourceHost, toolItemParam.ToolItemKey);
            if (actionConnectSwitchOff)
            {
                SetActionConnect(cmdBarHost, true);
            }

            // Labels, workspaces and plain popup menus get no bindings; push buttons, state
            // buttons and split popup menus do.
            if (actionStatusBindingNecessary)
            {
                if ((toolItemParam.CommandBarControlTemplateStyle == CommandBarControlTemplateStyle.PushButton) ||
                    (toolItemParam.CommandBarControlTemplateStyle == CommandBarControlTemplateStyle.StateButtonWithImageAndText) ||
                    (toolItemParam.CommandBarControlTemplateStyle == CommandBarControlTemplateStyle.SplitPopupMenu))
                {
                    AddActionTargetAndActionStatusBinding(
                        toolItemParam.ToolItemKey,
                        commandBarControlTemplateToReturn,
                        toolItemParam.OpenMode,
                        presentation,
                        toolItemParam.ActionSourceHost);
                }
            }

            return commandBarControlTemplateToReturn;
        }

        /// <summary>
        /// Creates the template with ToolItemName as its text. Popup and split popup menus skip the
        /// default state, so DoTheAutoStating decides their visibility and enabled state.
        /// </summary>
        private ICommandBarControlTemplate AddNewToolItemCommandBarControlTemplate(ToolItemParam toolItemParam, ICommandBarHost cbh)
        {
            ICommandBarControlTemplate commandBarControlTemplateToReturn = cbh.AddNewControlTemplate(
                toolItemParam.ToolItemKey,
                toolItemParam.ToolItemName,
                toolItemParam.CommandBarControlTemplateStyle);

            if (commandBarControlTemplateToReturn.Style != CommandBarControlTemplateStyle.PopupMenu
                && commandBarControlTemplateToReturn.Style != CommandBarControlTemplateStyle.SplitPopupMenu)
            {
                commandBarControlTemplateToReturn.Enabled = defaultStatusCommandBar.Executable;
                commandBarControlTemplateToReturn.Visible = defaultStatusCommandBar.Visible;
            }

            return commandBarControlTemplateToReturn;
        }

        /// <summary>
        /// For image, text and tooltip the template's own values win, and the presentation only
        /// fills gaps. Example: a template text "Print" stays even if the presentation text is
        /// "Print list".
        /// </summary>
        private static void ApplyToolItemParamsToTemplate(ICommandBarControlTemplate commandBarControlTemplate, ToolItemParam param, IPresentation presentation)
        {
            if (commandBarControlTemplate.Image == null && presentation.Image != null)
            {
                commandBarControlTemplate.Image = presentation.Image;
            }

            if (string.IsNullOrEmpty(commandBarControlTemplate.Text) && !string.IsNullOrEmpty(presentation.Text))
            {
                commandBarControlTemplate.Text = presentation.Text;
            }

            if (string.IsNullOrEmpty(commandBarControlTemplate.ToolTipText) && !string.IsNullOrEmpty(presentation.Hint))
            {
                commandBarControlTemplate.ToolTipText = presentation.Hint;
            }

            // These four settings are taken from the parameter on every call, so the last caller's
            // values win.
            commandBarControlTemplate.ShowText = param.ShowText;
            commandBarControlTemplate.ShowImage = param.ShowImage;
            commandBarControlTemplate.BeginGroup = param.BeginGroup;
            commandBarControlTemplate.Priority = param.Priority;
        }

        /// <summary>
        /// Removes the dynamic application area with this key from the explorer work item. An empty
        /// key, or an explorer that is missing or terminated, leaves everything as it is.
        /// </summary>
        public void TeardownTreeTemplate(string dynamicKey)
        {
            if (!string.IsNullOrEmpty(dynamicKey))
            {
                ApplicationAreaExplorerWorkItem shellObjectExpl =
                    (ApplicationAreaExplorerWorkItem)workItem.Services.Get<IWorkItemManager>().GetWorkItem(
                        workItem,
                        "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem");

                if ((shellObjectExpl != null) && (shellObjectExpl.Status != WorkItemStatus.Terminated))
                {
                    shellObjectExpl.RemoveDynamicApplicationArea(dynamicKey);
                }
            }
        }

        /// <summary>
        /// Builds only the categories of components without a dynamic key.
        /// </summary>
        public void BuildTreeTemplate()
        {
            BuildTreeTemplate(string.Empty);
        }

        /// <summary>
        /// Builds up the tree template.
        /// </summary>
        /// <param name="dynamicKey">The dynamic key.</param>
        public void BuildTreeTemplate(string dynamicKey)
        {
            // Adds an object-explorer category for each "FrameTemplateTree" component relevant to
            // the current derivat and fills it with tree items. With an empty dynamicKey only
            // components without a dynamic key are used. With a key, only components with that
            // dynamic key are built, and existing categories of other components can supply the
            // parent key.
            Tracer.Information(TraceCategories.Default, "BuidTreeTemplate START");
            using (TraceScope ts = new TraceScope(TracingOpcodes.BuildTreeTemplate, ObjectId.None, ObjectId.None, dynamicKey))
            {
                if (componentInfos.Count == 0)
                {
                    Tracer.Critical(TraceCategories.Default, "No ComponentInfo in setup found!");
                    ts.ExtraTrace("No ComponentInfo in setup found!");
                    return;
                }

                // Flag for GetPresentation, as in the other builds.
                treeBuildingUp = true;


                // OK. Get current shell object explorer work item.
                ApplicationAreaExplorerWorkItem shellObjectExpl =
                    (ApplicationAreaExplorerWorkItem)workItem.Services.Get<IWorkItemManager>().GetWorkItem(
                        workItem,
                        "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem");

                // The current derivat, compared below against the component and customize derivat
                // lists.
                string currentDerivat = environmentService.GetComponentIdDerivat();

                // Key passed to AddCategory as its second argument. It starts empty and is then
                // set to the key of each added category, so each category receives the previous
                // one's key. In dynamic mode, an existing category of a non-matching component
                // sets it to that component's Id.
                string curParentKey = string.Empty;

                foreach (ComponentInfo componentInfo in componentInfos)
                {
                    if (componentInfo.ComponentType == "FrameTemplateTree")
                    {
                        // Components restricted to other derivats are skipped entirely; see
                        // IsDerivatRelevant.
                        if (!(IsDerivatRelevant(componentInfo.Derivate, currentDerivat)))
                        {
                            continue;
                        }

                        ts.ExtraTrace(componentInfo.Key);

                        if (!string.IsNullOrEmpty(dynamicKey))
                        {
                            ts.ExtraTrace(componentInfo.DynamicKey);
                            // Components of other dynamic keys are never built here. If their
                            // category already exists in the explorer, its Id becomes the key
                            // passed with the next added category.
                            if (componentInfo.DynamicKey != dynamicKey)
                            {
                                if (shellObjectExpl.CategoryExists(componentInfo.Id) == false)
                                {
                                    continue;
                                }
                                else
                                {
                                    curParentKey = componentInfo.Id;
                                    continue;
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(componentInfo.DynamicKey))
                        {
                            // Without a dynamic key, components that have one are left for a later
                            // call with that key.
                            continue;
                        }

                        // Each category gets its own item collection and its own node lookup.
                        HierarchicalCollection hierarchicalCollection = new HierarchicalCollection();
                        var nodes = new Dictionary<string, HierarchicalCollectionItem>();

                        CustomizeMode customizeMode = componentInfo.CustomizeMode;
                        // Customizing is switched off when the component restricts it to derivats
                        // that do not include the current one. Example: CustomizeDerivate "D1;D2"
                        // with current "D3" gives None, while an empty current derivat keeps the
                        // configured mode.
                        if ((customizeMode != CustomizeMode.None) && !IsDerivatRelevant(componentInfo.CustomizeDerivate, currentDerivat))
                        {
                            customizeMode = CustomizeMode.None;
                        }

                        // The category key is the component Id, or its name when the Id is null.
                        // The image comes from GetObjectExplorerNodeImage.
                        ApplicationAreaCategory category = shellObjectExpl.AddCategory(
                            componentInfo.Id ?? componentInfo.ComponentName,
                            curParentKey,
                            dynamicKey,
                            customizeMode,
                            componentInfo.ComponentName,
                            GetObjectExplorerNodeImage(componentInfo),
                            hierarchicalCollection);

                        curParentKey = category.Key;

                        //Damit wird eine Status-Update ausgelöst!
                        if (!String.IsNullOrEmpty(componentInfo.Id))
                        {
                            // When the component has an Id, an action source and an action with
                            // that Id are ensured on the shell host. A status adapter then links
                            // the action to the category's host page and is forced to update on
                            // every status change.
                            var actionSource = shellActionSourceHost.GetActionSource(componentInfo.Id) ??
                                               shellActionSourceHost.AddNewActionSource(componentInfo.Id);
                            var action = actionManager.GetAction(componentInfo.Id) ?? actionManager.AddNewAction(componentInfo.Id);

                            actionSource.AlwaysForceActionStatusBindingsUpdate = true;
                            actionSource.AddNewActionStatusBinding(new ActionStatusAdapterObjectExplorerKategorie(category.ObjectExplorerHostPage, action));
                        }

                        // Fills the collection from the component's "tree" functions; childless
                        // nodes are pruned right afterwards.
                        BuildTreeTemplateFunctionInfo(componentInfo, hierarchicalCollection, nodes, category, currentDerivat);

                        // Remove all items which does not have children
                        RemoveChildlessNodes(hierarchicalCollection, nodes);
                    }
                }
                treeBuildingUp = false;

                ts.Done();
            }
            Tracer.Information(TraceCategories.Default, "BuidTreeTemplate END");
        }

        /// <summary>
        /// Turns each "tree" function into a collection item. Nodes are always taken, leaves only
        /// when CheckActionKey accepts their id. A function with a ParentItem is added only when
        /// that parent node was added earlier in the same component; otherwise it is skipped.
        /// </summary>
        private void BuildTreeTemplateFunctionInfo(
            ComponentInfo componentInfo,
            HierarchicalCollection hierarchicalCollection,
            Dictionary<string, HierarchicalCollectionItem> nodes,
            ApplicationAreaCategory category,
            string currentDerivat)
        {
            foreach (FunctionInfo functionInfo in componentInfo.FunctionInfos)
            {
                if (functionInfo.NavTyp == "tree")
                {
                    if ((functionInfo.ItemType == "Node") ||
                        ((functionInfo.ItemType == "Leaf") &&
                         (CheckActionKey(functionInfo.Id))))
                    {
                        HierarchicalCollectionItem item = null;

                        // add item to tree
                        if (string.IsNullOrEmpty(functionInfo.ParentItem))
                        {
                            // Items without a ParentItem go to the top level of the category's
                            // collection.
                            item = new HierarchicalCollectionItem(hierarchicalCollection);
                            hierarchicalCollection.Add(item);
                        }
                        else if (nodes.ContainsKey(functionInfo.ParentItem))
                        {
                            // The parent's children collection is passed to the constructor, and
                            // the item is added to it.
                            item = new HierarchicalCollectionItem(nodes[functionInfo.ParentItem].Children);
                            nodes[functionInfo.ParentItem].Children.Add(item);
                        }

                        if (item != null)
                        {
                            IPresentation presentation = GetPresentation(
                                workItem,
                                functionInfo.Id,
                                functionInfo.ItemName,
                                functionInfo.ResourceDataHandlerRef);


                            // Only the exact string "true" marks a folder.
                            item.IsFolder = (functionInfo.HasChild == "true");
                            // The item info combines id, item, presentation, category and image
                            // flag, and serves as both the data and the presentation of the item.
                            var hierarchicalItemInfo = new HierarchicalItemInfo(functionInfo.Id, item, presentation, category, functionInfo.ForceImage);
                            hierarchicalItemInfo.OpenModes = functionInfo.OpenModes;


                            // Tree functions update tree-customizable entries the same way
                            // AddFurtherCustomizeInformation does for menus and toolbars.
                            if ((treeCustomizableActions != null) && treeCustomizableActions.ContainsKey(functionInfo.Id))
                            {
                                treeCustomizableActions[functionInfo.Id].OpenModes = functionInfo.OpenModes;
                            }

                            item.Data = hierarchicalItemInfo;
                            item.Presentation = hierarchicalItemInfo;

                            // keep track of item which may be a parent of another item
                            if (functionInfo.ItemType == "Node")
                            {
                                // Only nodes can be parents. A second node with the same id in one
                                // component makes Dictionary.Add throw ArgumentException.
                                nodes.Add(functionInfo.Id, item);
                            }

                            // Whether the item starts expanded follows CheckExpanded for the
                            // current derivat.
                            if (CheckExpanded(functionInfo.Expanded, currentDerivat))
                            {
                                item.Expanded = true;
                            }

                            // In dynamic categories, folders are also executable.
                            if ((!string.IsNullOrEmpty(componentInfo.DynamicKey)) && (item.IsFolder))
                            {
                                item.Executable = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a tree item starts expanded. Examples with current derivat "D2": "true"
        /// or "TRUE" gives true, "true;D1;D2" gives true, "false;D2" gives false and "true;D1"
        /// gives false. "D1;D2" gives false because its first segment is not a boolean, and null or
        /// empty gives false.
        /// </summary>
        private static bool CheckExpanded(string functionInfoExpanded, string curDerivat)
        {
            if (!string.IsNullOrEmpty(functionInfoExpanded))
            {
                if (functionInfoExpanded.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                // The list form needs at least two segments with "true" or "false" first; the
                // remaining segments name the derivats it applies to.
                if (functionInfoExpanded.Contains(";"))
                {
                    string[] derivates = functionInfoExpanded.Split(new[] {';'});
                    if (derivates.Length > 1)
                    {
                        if ((derivates[0].Equals("true", StringComparison.OrdinalIgnoreCase)) ||
                            (derivates[0].Equals("false", StringComparison.OrdinalIgnoreCase)))
                        {
                            // The loop also compares the first segment, the boolean itself, with
                            // the current derivat.
                            foreach (string derivat in derivates)
                            {
                                if (curDerivat.Equals(derivat, StringComparison.OrdinalIgnoreCase))
                                {
                                    // The result is the first segment parsed as a boolean, not the
                                    // segment that matched.
                                    return Convert.ToBoolean(derivates[0], CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether a semicolon-separated derivat restriction includes the current derivat.
        /// Without a current derivat everything is relevant, and so is an empty restriction;
        /// otherwise one segment must equal the current derivat, ignoring case. Example: "D1;D2" is
        /// relevant for "d2" but not for "D3". Segments are not trimmed, so "D1; D2" does not match
        /// "D2".
        /// </summary>
        private static bool IsDerivatRelevant(string derivateAttribute, string curDerivat)
        {
            if (!string.IsNullOrEmpty(curDerivat))
            {
                if (string.IsNullOrEmpty(derivateAttribute))
                {
                    return true;
                }

                var derivates = derivateAttribute.Split(new[] {';'});

                foreach (string derivat in derivates)
                {
                    if (curDerivat.Equals(derivat, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes every node without children to Remove on the given collection, which is the
        /// category's top-level collection. Leaves are never in folderItems, so they are not
        /// touched here. The dictionary itself is only read, so removing items while enumerating it
        /// is allowed.
        /// </summary>
        private static void RemoveChildlessNodes(
            ICollection<HierarchicalCollectionItem> hierarchicalCollection,
            Dictionary<string, HierarchicalCollectionItem> folderItems)
        {
            foreach (var nodeItem in folderItems)
            {
                if (nodeItem.Value.Children.Count == 0)
                {
                    hierarchicalCollection.Remove(nodeItem.Value);
                }
            }
        }

        /// <summary>
        /// Builds the resource key from the component Id, or from its name when the Id is empty,
        /// plus "_Image", and loads it with the component's resource handler key. Example: Id
        /// "Sales" gives "Sales_Image". A null component gives null.
        /// </summary>
        private Image GetObjectExplorerNodeImage(ComponentInfo componentInfo)
        {
            if (componentInfo != null)
            {
                string resourceDataKey;
                if (!String.IsNullOrEmpty(componentInfo.Id))
                {
                    resourceDataKey = componentInfo.Id + "_Image";
                }
                else
                {
                    resourceDataKey = componentInfo.ComponentName + "_Image";
                }
                return resourceDataManager.Get<Image>(resourceDataKey, componentInfo.ResourceDataHandlerKey);
            }
            return null;
        }

        /// <summary>
        /// Sets the private field by name through reflection. Type.GetField with NonPublic and
        /// Instance does not return private fields declared on base classes, so if the concrete
        /// host type does not declare the field itself, nothing is set.
        /// </summary>
        private static void SetActionConnect(ICommandBarHost cbh, bool enabled)
        {
            // @hack: There is no possibility no disconnect the action and statusadapters for all commandbarhosts until now
            // without change the framework to get access to the belonging properties.
            if (cbh != null)
            {
                FieldInfo propertyInfo = cbh.GetType().GetField(
                    "actionsConnectEnabled",
                    BindingFlags.Instance | BindingFlags.NonPublic);

                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(cbh, enabled);
                }
            }
        }

        /// <summary>
        /// Reads the same field. When the host is null or the field is not found, it returns true,
        /// so callers then call SetActionConnect, which does nothing in that case.
        /// </summary>
        private static bool GetActionConnect(ICommandBarHost cbh)
        {
            // @hack: There is no possibility no disconnect the action and statusadapters for all commandbarhosts until now
            // without change the framework to get access to the belonging properties.
            if (cbh != null)
            {
                FieldInfo propertyInfo = cbh.GetType().GetField(
                    "actionsConnectEnabled",
                    BindingFlags.Instance | BindingFlags.NonPublic);

                if (propertyInfo != null)
                {
                    return (bool)propertyInfo.GetValue(cbh);
                }
            }
            return true;
        }

        /// <summary>
        /// Registers cbh for auto-stating of its popup menus with the given query option. A first
        /// registration subscribes to the host event and, for an UltraToolbarsManager platform
        /// object, to its Disposed event. A repeated registration only replaces the stored info, so
        /// handlers are never subscribed twice.
        /// </summary>
        public void RegisterForPopupMenuAutoStating(ICommandBarHost cbh, bool performQueryStatus)
        {
            Guard.ArgumentNotNull(cbh, "cbh");

            // Created on each call and kept only in the dictionary.
            AutoStatingInfo autoStatingInfo = new AutoStatingInfo(performQueryStatus);

            if (!autoStatingDictionary.ContainsKey(cbh))
            {
                // get UltraToolbarsManager of current CommandBar
                var utm = cbh.PlatformObject as UltraToolbarsManager;

                if (utm != null)
                {
                    // subscribe on Dispose event
                    utm.Disposed += OnAutoStatingCommandBarHostAsUltraToolbarsManagerDisposed;
                }

                autoStatingDictionary.Add(cbh, autoStatingInfo);
                cbh.CommandBarHostEvent += OnAutoStatingCommandBarHostEvent;
            }
            else
            {
                // Remove followed by Add replaces the entry of an already registered host.
                autoStatingDictionary.Remove(cbh);
                autoStatingDictionary.Add(cbh, autoStatingInfo);
            }
        }

        /// <summary>
        /// Undoes RegisterForPopupMenuAutoStating by removing the entry and both subscriptions. A
        /// host that is not registered is ignored.
        /// </summary>
        public void UnregisterFromPopupMenuAutoStating(ICommandBarHost cbh)
        {
            Guard.ArgumentNotNull(cbh, "cbh");

            if (autoStatingDictionary.ContainsKey(cbh))
            {
                var utm = cbh.PlatformObject as UltraToolbarsManager;
                if (utm != null)
                {
                    utm.Disposed -= OnAutoStatingCommandBarHostAsUltraToolbarsManagerDisposed;
                }

                autoStatingDictionary.Remove(cbh);
                cbh.CommandBarHostEvent -= OnAutoStatingCommandBarHostEvent;
            }
        }


        /// <summary>
        /// Returns true when the template has at least one non-popup descendant whose platform tool
        /// is visible. It returns false for a popup without children, and for a template whose key
        /// is an action with an IAM id that is locked in the main context. Sub-templates with
        /// children are checked recursively first, so the lock rule applies at every popup level.
        /// </summary>
        public bool CheckCommandBarControlTemplateForVisibleItem(ICommandBarControlTemplate commandBarControlTemplate)
        {
            Guard.ArgumentNotNull(commandBarControlTemplate, "commandBarControlTemplate");

            bool resulterror = false;
            if ((commandBarControlTemplate.Style == CommandBarControlTemplateStyle.PopupMenu)
                || (commandBarControlTemplate.Style == CommandBarControlTemplateStyle.SplitPopupMenu))
            {
                if (commandBarControlTemplate.ControlTemplates.Count == 0)
                {
                    return false;
                }
            }


            // The lock is checked only for keys in actionKeyDictionary that have a non-empty IAM
            // id.
            if (actionKeyDictionary.ContainsKey(commandBarControlTemplate.Key))
            {
                if (!string.IsNullOrEmpty(actionKeyDictionary[commandBarControlTemplate.Key].IamId))
                {
                    bool blocked = UseCaseLockingManager.VerifyIAMLock(commandBarControlTemplate.Key, MainContextManager.MainContext);
                    if (blocked)
                    {
                        return false;
                    }
                }
            }

            resulterror = false;

            // resulterror turns true at the first visible item and stops the loop. Example: for
            // children [popup S whose only button is hidden, button a visible], S gives false and
            // is skipped as a popup, and a gives true.
            foreach (ICommandBarControlTemplate itemCBCT in commandBarControlTemplate.ControlTemplates)
            {
                if (itemCBCT.ControlTemplates.Count > 0)
                {
                    // recursive
                    resulterror = CheckCommandBarControlTemplateForVisibleItem(itemCBCT);
                }

                if (resulterror)
                {
                    break;
                }

                // Visibility is read from the platform tool's shared properties; children whose
                // platform object is not a ToolBase count as not visible.
                var toolBase = itemCBCT.PlatformObject as ToolBase;

                if ((toolBase != null) &&
                    (itemCBCT.Style != CommandBarControlTemplateStyle.PopupMenu)
                    && (itemCBCT.Style != CommandBarControlTemplateStyle.SplitPopupMenu)
                    && toolBase.SharedProps.Visible)
                {
                    resulterror = true;
                    break;
                }
            }

            return resulterror;
        }

        /// <summary>
        /// Same walk as the visible check, but it looks at SharedProps.Enabled and has neither the
        /// empty-popup rule nor the IAM lock check.
        /// </summary>
        public bool CheckCommandBarControlTemplateForEnabledItem(ICommandBarControlTemplate commandBarControlTemplate)
        {
            Guard.ArgumentNotNull(commandBarControlTemplate, "commandBarControlTemplate");

            bool resulterror = false;

            foreach (ICommandBarControlTemplate itemCmdBarCtrlTemplate in commandBarControlTemplate.ControlTemplates)
            {
                if (itemCmdBarCtrlTemplate.ControlTemplates.Count > 0)
                {
                    // recursive
                    resulterror = CheckCommandBarControlTemplateForEnabledItem(itemCmdBarCtrlTemplate);
                }

                if (resulterror)
                {
                    break;
                }

                var toolBase = itemCmdBarCtrlTemplate.PlatformObject as ToolBase;

                if ((toolBase != null) &&
                    (itemCmdBarCtrlTemplate.Style != CommandBarControlTemplateStyle.PopupMenu)
                    && (itemCmdBarCtrlTemplate.Style != CommandBarControlTemplateStyle.SplitPopupMenu)
                    && toolBase.SharedProps.Enabled)
                {
                    resulterror = true;
                    break;
                }
            }


            return resulterror;
        }

        /// <summary>
        /// Called when [application action host as ultra toolbars manager disposed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnAutoStatingCommandBarHostAsUltraToolbarsManagerDisposed(object sender, EventArgs e)
        {
            // Finds the registered host whose platform object is the disposed manager and
            // unregisters it, so the dictionary no longer holds that host. The handler is detached
            // from the manager first.
            var manager = sender as UltraToolbarsManager;

            if (manager != null)
            {
                manager.Disposed -= OnAutoStatingCommandBarHostAsUltraToolbarsManagerDisposed;

                ICommandBarHost hostToUnregister = null;
                // Only the first host with this platform object is unregistered.
                foreach (var commandBarHostToAutoStatingInfoKeyValuePair in autoStatingDictionary)
                {
                    if (commandBarHostToAutoStatingInfoKeyValuePair.Key.PlatformObject == manager)
                    {
                        hostToUnregister = commandBarHostToAutoStatingInfoKeyValuePair.Key;
                        break;
                    }
                }

                UnregisterFromPopupMenuAutoStating(hostToUnregister);
            }
        }

        /// <summary>
        /// For registered hosts, recomputes popup states whenever the host raises an event. After a
        /// popup display ends, the hosting form is activated if it does not contain the focus.
        /// </summary>
        private void OnAutoStatingCommandBarHostEvent(object sender, CommandBarHostEventArgs e)
        {
            ICommandBarHost cbh = sender as ICommandBarHost;

            if (cbh == null)
            {
                return;
            }

            if (autoStatingDictionary.ContainsKey(cbh))
            {
                // When the delayed updater is enabled, pending updates are applied first with
                // Update. The updater is then disabled while DoTheAutoStating runs and enabled
                // again in the finally block, also after an exception.
                if (CommandBarStatusAdapterUpdater.Enabled)
                {
                    CommandBarStatusAdapterUpdater.Update();

                    try
                    {
                        CommandBarStatusAdapterUpdater.Enabled = false;
                        DoTheAutoStating(e.ControlTemplate, autoStatingDictionary[cbh]);
                    }
                    finally
                    {
                        CommandBarStatusAdapterUpdater.Enabled = true;
                    }
                }
                else
                {
                    // With the updater disabled, auto-stating runs directly.
                    DoTheAutoStating(e.ControlTemplate, autoStatingDictionary[cbh]);
                }
            }

            // Runs for every sender that is a command bar host, registered or not.
            if ((e.EventType == CommandBarHostEventType.DisplayPopupMenuEnded)
                && (cbh.HostingContainer != null)
                && (cbh.HostingContainer.PlatformObject != null))
            {
                var form = cbh.HostingContainer.PlatformObject as Form;

                if (form != null)
                {
                    if (!form.ContainsFocus)
                    {
                        form.Activate();
                    }
                }
            }
        }

        #region Subscription for events

        /// <summary>
        /// Handles the context-menu-showing topic on the UI thread. For a registered host and
        /// non-null arguments it runs the same flush-and-auto-state sequence as
        /// OnAutoStatingCommandBarHostEvent, for the menu in e.Data.
        /// </summary>
        [EventSubscription("topic://Torderel.Framework.PresentationModel/CommandBars/BeforeContextMenuShowing", ThreadOption.UserInterface)]
        public void OnBeforeContextMenuShowing(object sender, DataEventArgs<ICommandBarControlTemplate> e)
        {
            var cbh = sender as ICommandBarHost;

            if (cbh != null)
            {
                if ((autoStatingDictionary.ContainsKey(cbh)) && (e != null))
                {
                    if (CommandBarStatusAdapterUpdater.Enabled)
                    {
                        CommandBarStatusAdapterUpdater.Update();

                        try
                        {
                            CommandBarStatusAdapterUpdater.Enabled = false;
                            DoTheAutoStating(e.Data, autoStatingDictionary[cbh]);
                        }
                        finally
                        {
                            CommandBarStatusAdapterUpdater.Enabled = true;
                        }
                    }
                    else
                    {
                        DoTheAutoStating(e.Data, autoStatingDictionary[cbh]);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Optionally queries the status of all descendant actions, then sets Visible and Enabled
        /// of each direct child popup or split popup from its descendants. A null template does
        /// nothing.
        /// </summary>
        internal void DoTheAutoStating(ICommandBarControlTemplate commandBarControlTemplate, AutoStatingInfo autoStatingInfo)
        {
            if (commandBarControlTemplate != null)
            {
                // The query runs before the checks, so the checks read item state after the
                // actions' status queries.
                if (autoStatingInfo.PerformQueryStatus)
                {
                    QueryStatusCommandBarControlTemplate(commandBarControlTemplate);
                }

                // Only direct children are adjusted here. Deeper popups are looked at by the
                // recursion inside the two checks, but their own state is not set.
                foreach (ICommandBarControlTemplate template in commandBarControlTemplate.ControlTemplates)
                {
                    if ((template.Style == CommandBarControlTemplateStyle.PopupMenu)
                        || (template.Style == CommandBarControlTemplateStyle.SplitPopupMenu))
                    {
                        var existingItemVisible = CheckCommandBarControlTemplateForVisibleItem(template);
                        var existingItemEnabled = CheckCommandBarControlTemplateForEnabledItem(template);

                        // ReSharper disable CSharpWarnings::CS0618
                        if (!existingItemVisible)
                        {
                            template.Visible = false;
                        }
                        else
                        {
                            template.Visible = true;
                        }

                        // Visible follows the visible check, and an enabled descendant makes the
                        // popup visible again. Example: with no visible but one enabled
                        // descendant, Visible is set false, then true, and Enabled true; with
                        // neither, Visible and Enabled end up false.
                        if (!existingItemEnabled)
                        {
                            template.Enabled = false;
                        }
                        else
                        {
                            template.Visible = true;
                            template.Enabled = true;
                        }
                        // ReSharper restore CSharpWarnings::CS0618
                    }
                }
            }
        }

        /// <summary>
        /// Walks all descendants of the template depth-first, but not the template itself. Each key
        /// that names an existing action gets a status query; keys without an action are passed
        /// over.
        /// </summary>
        private void QueryStatusCommandBarControlTemplate(ICommandBarControlTemplate commandBarControlTemplate)
        {
            foreach (ICommandBarControlTemplate template in commandBarControlTemplate.ControlTemplates)
            {
                IAction action = actionManager.GetAction(template.Key);
                if (action != null)
                {
                    actionManager.QueryStatus(action);
                }

                if (template.ControlTemplates.Count > 0)
                {
                    QueryStatusCommandBarControlTemplate(template);
                }
            }
        }

        #endregion

        #region Create Context Menus

        /// <summary>
        /// Creates the standard grid context menu.
        /// </summary>
        /// <param name="param">The <see cref="ContextMenuGridParam"/>.</param>
        /// <returns>The created <see cref="ICommandBarControlTemplate"/>.</returns>
        public ICommandBarControlTemplate CreateStandardGridContextMenu(ContextMenuGridParam param)
        {
            // Builds a new popup template with a unique key on param.CommandBarHost and adds the
            // standard grid entries chosen by the Include flags through AddMenuItem, localising
            // their texts with SetStandardContextMenuText. It then attaches the host to the grid
            // if needed and makes the popup the grid's body context menu.
            Guard.ArgumentNotNull(param, "param");

            // Overwrites the caller's flag, so this method never adds the knowledge navigator
            // entry.
            param.IncludeKnowledgeNavigator = false;

            ICommandBarControlTemplate contextMenu = param.CommandBarHost.AddNewControlTemplate(
                StandardContextMenuGridKeyStart + Guid.NewGuid(),
                StandardContextMenuGridKeyStart,
                CommandBarControlTemplateStyle.PopupMenu);

            if (contextMenu != null)
            {
                // One parameter object is reused for all entries, so any setting not reassigned
                // before an entry, such as BeginGroup, carries over from the previous one. Both
                // host and host key are set, so AddMenuItem resolves the host by key in
                // TargetWorkItem.
                MenuItemParam menuItemParam = new MenuItemParam(param.TargetWorkItem)
                                                  {
                                                      ActionSourceHost = param.ActionSourceHost,
                                                      CommandBarHost = param.CommandBarHost,
                                                      CommandBarHostKey = param.CommandBarHost.Key,
                                                      ShowImage = true
                                                  };

                ICommandBarControlTemplate tempMenu;

                #region Add First Menu

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                menuItemParam.MenuItemKey = "Torderel.Irw.Common.FirstEditExtenderPointIndividualPositionOne";
                menuItemParam.ParentMenuItemKey = contextMenu.Key;
                menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis";
                tempMenu = AddMenuItem(menuItemParam);
                // The two leading entries are added hidden.
                tempMenu.Visible = false;

                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                menuItemParam.MenuItemKey = "Torderel.Irw.Common.FirstEditExtenderPointIndividual";
                menuItemParam.ParentMenuItemKey = contextMenu.Key;
                menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                tempMenu = AddMenuItem(menuItemParam);
                tempMenu.Visible = false;

                #endregion

                // Expand and collapse form the first visible group; collapse starts a group only
                // when expand is absent.
                if (param.IncludeGroupExpand)
                {
                    menuItemParam.BeginGroup = true;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Framework.Windows.Controls.ExpandAll";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeGroupCollapse)
                {
                    if (param.IncludeGroupExpand)
                    {
                        menuItemParam.BeginGroup = false;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = true;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Framework.Windows.Controls.CollapseAll";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                // While firstMenu is false, the next entry of the copy, paste and delete section
                // begins a group; it starts true when neither expand nor collapse was added.
                // Example: with expand, copy row and paste included, CopyRow begins a group and
                // Paste does not; without expand and collapse, CopyRow does not begin one.
                bool firstMenu = false;
                if (!param.IncludeGroupCollapse && !param.IncludeGroupExpand)
                {
                    firstMenu = true;
                }

                if (param.IncludeCopyAllRows || param.IncludeCopySelectedRows)
                {
                    if (!firstMenu)
                    {
                        menuItemParam.BeginGroup = true;
                        firstMenu = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.CopyPopup";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);

                    // Children of the copy popup name the popup key as their parent and never
                    // begin a group.
                    if (param.IncludeCopyAllRows)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "Torderel.Irw.Common.CopyAllRows";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.CopyPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }

                    if (param.IncludeCopySelectedRows)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "Torderel.Irw.Common.CopySelectedRows";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.CopyPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }
                }

                if (param.IncludeCopyRow)
                {
                    if (!firstMenu)
                    {
                        menuItemParam.BeginGroup = true;
                        firstMenu = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.CopyRow";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludePaste)
                {
                    if (!firstMenu)
                    {
                        menuItemParam.BeginGroup = true;
                        firstMenu = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.PasteRowOrRows";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeDeleteRow)
                {
                    if (!firstMenu)
                    {
                        menuItemParam.BeginGroup = true;
                        firstMenu = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.DeleteRow";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    // The shortcut is written directly on the template as the enum name, here
                    // "Del", so AddMenuItem's length rule does not apply.
                    tempMenu.Shortcut = Shortcut.Del.ToString();
                    SetStandardContextMenuText(tempMenu);
                }

                // The delete popup begins a group under the same rule but does not update
                // firstMenu; no later entry reads it.
                if (param.IncludeDeleteAllRows || param.IncludeDeleteSelectedRows)
                {
                    if (!firstMenu)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.DeletePopup";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);

                    if (param.IncludeDeleteAllRows)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "Torderel.Irw.Common.DeleteAllRows";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.DeletePopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }

                    if (param.IncludeDeleteSelectedRows)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "Torderel.Irw.Common.DeleteSelectedRows";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.DeletePopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                        tempMenu = AddMenuItem(menuItemParam);
                        tempMenu.Shortcut = Shortcut.Del.ToString();
                        SetStandardContextMenuText(tempMenu);
                    }
                }

                // Print list always begins a new group, and pass-to-Excel joins that group when
                // present.
                if (param.IncludePrintList)
                {
                    menuItemParam.BeginGroup = true;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.PrintList";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);

                    // A custom text is written to the presentation of the print list key in the
                    // target work item. This happens after SetStandardContextMenuText has run for
                    // the template.
                    if (!string.IsNullOrEmpty(param.PrintListText))
                    {
                        IPresentation presentationBuild = presentationManager.GetPresentation(
                            "Torderel.Irw.Common.PrintList", param.TargetWorkItem);
                        if (presentationBuild != null)
                        {
                            presentationBuild.Text = param.PrintListText;
                        }
                    }
                }

                if (param.IncludePassToExcel)
                {
                    if (!param.IncludePrintList)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.GridPassToExcel";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                // Refresh, go to, go to next and the note entries form one group, begun by the
                // first of them that is included.
                if (param.IncludeRefreshList)
                {
                    menuItemParam.BeginGroup = true;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.RefreshList";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    tempMenu.Shortcut = Shortcut.F5.ToString();
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeGoto)
                {
                    if (!param.IncludeRefreshList)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "GotoSmartPart.GotoDialog";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    tempMenu.Shortcut = Shortcut.CtrlG.ToString();
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeGotoNext)
                {
                    if (!param.IncludeRefreshList && !param.IncludeGoto)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "GotoSmartPart.Next";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    tempMenu.Shortcut = Shortcut.F3.ToString();
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeEditNote)
                {
                    if (!param.IncludeGoto && !param.IncludeGotoNext && !param.IncludeRefreshList)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.NewNote";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);

                    // BeginGroup is not reassigned for the edit note entry, so it gets the same
                    // value as the new note entry before it.
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.EditNote";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                // The three settings entries form a group begun by the first of them.
                if (param.IncludeConfigure)
                {
                    menuItemParam.BeginGroup = true;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Framework.Windows.Controls.GridSettings";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);

                    menuItemParam.BeginGroup = false;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.CustomDefaultGridSettings";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);

                    menuItemParam.BeginGroup = false;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Framework.Windows.Controls.DefaultGridSettings";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                // Properties begins its own group, and the further windows popup joins it when
                // properties is present.
                if (param.IncludeProperties)
                {
                    menuItemParam.BeginGroup = true;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "View.PropertiesPanel";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                // The popup is created only for these flags. IncludeDetailsStammdaten alone does
                // not create it, and its entry is added only when one of these flags is set.
                if (param.IncludeContextLinks
                    || param.IncludeDetails
                    || param.IncludeDataQuality
                    || param.IncludeHistory
                    || param.IncludeNote
                    || param.IncludeViewAusgabesteuerung
                    || param.IncludeKnowledgeNavigator)
                {
                    if (!param.IncludeProperties)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PopupMenu;
                    menuItemParam.MenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);

                    if (param.IncludeContextLinks)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "View.ContextualLinksPanel";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }

                    if (param.IncludeDetails)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "View.DetailsPanel";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }

                    if (param.IncludeDetailsStammdaten)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "Torderel.Irw.Common.DetailsStammdaten";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }

                    if (param.IncludeDataQuality)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "View.DataQualityPanel";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }

                    if (param.IncludeHistory)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "View.HistoryPanel";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }

                    if (param.IncludeNote)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "View.NotePanel";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                    }

                    if (param.IncludeViewAusgabesteuerung)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "Torderel.Irw.View.AusgabesteuerungPanel";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                        // ForceImage is set only for this entry and reset right after, so the
                        // following entries do not inherit it.
                        menuItemParam.ForceImage = true;
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                        menuItemParam.ForceImage = false;
                    }

                    if (param.IncludeKnowledgeNavigator)
                    {
                        menuItemParam.BeginGroup = false;
                        menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                        menuItemParam.MenuItemKey = "View.KnowledgeNavigatorPanel";
                        menuItemParam.ParentMenuItemKey = "Torderel.Irw.Common.FurtherWindowsPopup";
                        menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                        menuItemParam.ForceImage = true;
                        tempMenu = AddMenuItem(menuItemParam);
                        SetStandardContextMenuText(tempMenu);
                        menuItemParam.ForceImage = false;
                    }
                }

                #region Second Menu

                // The trailing hidden entry keeps the BeginGroup value left by the last entry
                // added before it.
                menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                menuItemParam.MenuItemKey = "Torderel.Irw.Common.SecondEditExtenderPointIndividual";
                menuItemParam.ParentMenuItemKey = contextMenu.Key;
                menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                tempMenu = AddMenuItem(menuItemParam);
                tempMenu.Visible = false;

                #endregion

                // Select all, check all, uncheck all and help form the last group, begun by the
                // first of them present.
                if (param.IncludeSelectAll)
                {
                    menuItemParam.BeginGroup = true;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Framework.Windows.Controls.SelectAll";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    tempMenu.Shortcut = Shortcut.CtrlA.ToString();
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeCheckAll)
                {
                    if (!param.IncludeSelectAll)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Framework.Windows.Controls.CheckAll";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeUncheckAll)
                {
                    if (!param.IncludeSelectAll && !param.IncludeCheckAll)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Torderel.Framework.Windows.Controls.UncheckAll";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeHelp)
                {
                    if (!param.IncludeSelectAll && !param.IncludeCheckAll && !param.IncludeUncheckAll)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Help.ActiveWindow";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }


                // A host that is not yet attached is attached to the grid itself.
                if (!param.CommandBarHost.IsAttached)
                {
                    param.CommandBarHost.Attach(param.ExtendedGrid);
                }

                // The grid shows this popup as its body context menu from now on.
                param.ExtendedGrid.BodyContextMenuKey = contextMenu.Key;

                // Auto-stating is registered with query-status on, so child action states are
                // queried before each display.
                if (param.RegisterCommandBarHostForAutoStating)
                {
                    RegisterForPopupMenuAutoStating(param.CommandBarHost, true);
                }
            }

            return contextMenu;
        }

        /// <summary>
        /// Creates the standard control context menu.
        /// </summary>
        /// <param name="param">The <see cref="ContextMenuControlParam"/>.</param>
        /// <returns>The created <see cref="ICommandBarControlTemplate"/>.</returns>
        public ICommandBarControlTemplate CreateStandardControlContextMenu(ContextMenuControlParam param)
        {
            // Same scheme as the grid menu, for a single control: copy, paste and delete form a
            // group, help forms its own, and the popup is attached as the control's context menu.
            Guard.ArgumentNotNull(param, "param");

            ICommandBarControlTemplate contextMenu = param.CommandBarHost.AddNewControlTemplate(
                StandardContextMenuControlKeyStart + Guid.NewGuid(),
                StandardContextMenuControlKeyStart,
                CommandBarControlTemplateStyle.PopupMenu);

            if (contextMenu != null)
            {
                ICommandBarControlTemplate tempMenu;

                // Only the host object is set, not its key, so AddMenuItem uses this host
                // directly.
                MenuItemParam menuItemParam = new MenuItemParam(param.TargetWorkItem)
                                                  {
                                                      ActionSourceHost = param.ActionSourceHost,
                                                      CommandBarHost = param.CommandBarHost,
                                                      ShowImage = true
                                                  };

                if (param.IncludeCopy)
                {
                    menuItemParam.BeginGroup = true;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Edit.Copy";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                    tempMenu = AddMenuItem(menuItemParam);
                    tempMenu.Shortcut = Shortcut.CtrlC.ToString();
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludePaste)
                {
                    if (!param.IncludeCopy)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Edit.Paste";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                    tempMenu = AddMenuItem(menuItemParam);
                    tempMenu.Shortcut = Shortcut.CtrlV.ToString();
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeDelete)
                {
                    if (!param.IncludeCopy && !param.IncludePaste)
                    {
                        menuItemParam.BeginGroup = true;
                    }
                    else
                    {
                        menuItemParam.BeginGroup = false;
                    }

                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Edit.Delete";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                    tempMenu = AddMenuItem(menuItemParam);
                    tempMenu.Shortcut = Shortcut.Del.ToString();
                    SetStandardContextMenuText(tempMenu);
                }

                if (param.IncludeHelp)
                {
                    menuItemParam.BeginGroup = true;
                    menuItemParam.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.PushButton;
                    menuItemParam.MenuItemKey = "Help.ActiveWindow";
                    menuItemParam.ParentMenuItemKey = contextMenu.Key;
                    menuItemParam.ResourceDataHandlerRef = "Torderel.Framework.Resources.CommonResources";
                    tempMenu = AddMenuItem(menuItemParam);
                    SetStandardContextMenuText(tempMenu);
                }

                // A host that is not yet attached is attached to the control's parent smart part;
                // when none is found, the host stays unattached.
                if (!param.CommandBarHost.IsAttached)
                {
                    UserControlBase parentSmartPart = UserControlBase.GetParentSmartPart(param.Control);
                    if (parentSmartPart != null)
                    {
                        param.CommandBarHost.Attach(parentSmartPart);
                    }
                }

                // The context menu is attached to the control by the popup's key.
                param.CommandBarHost.AttachContextMenu(param.Control, contextMenu.Key);

                if (param.RegisterCommandBarHostForAutoStating)
                {
                    RegisterForPopupMenuAutoStating(param.CommandBarHost, true);
                }
            }
            return contextMenu;
        }

        /// <summary>
        /// Replaces a template's text with the string stored under its key in the embedded standard
        /// context menu resources, looked up for the current culture. Null templates, empty keys
        /// and keys without a resource string keep their text.
        /// </summary>
        private void SetStandardContextMenuText(ICommandBarControlTemplate template)
        {
            if ((template != null) && !string.IsNullOrEmpty(template.Key))
            {
                if (standardContextMenuResourceManager == null)
                {
                    standardContextMenuResourceManager = new ResourceManager(
                        "Torderel.Irw.SystemComponents.AppFrame.Workflow.Properties.StandardContextMenuResources", Assembly.GetExecutingAssembly());
                }

                // GetString returns null for a missing key, which the check below treats like an
                // empty string.
                string replacementText = standardContextMenuResourceManager.GetString(template.Key, CultureInfo.CurrentCulture);
                if (!string.IsNullOrEmpty(replacementText))
                {
                    // The text is assigned only when it differs.
                    if (!template.Text.Equals(replacementText))
                    {
                        template.Text = replacementText;
                    }
                }
            }
        }

        #endregion

        #region IKonfigurationsManager

        /// <summary>
        /// Returns null when the host has no template with this key.
        /// </summary>
        public ICommandBarControlTemplate GetCommandBarItem(ICommandBarHost cmdBarHost, string itemkey)
        {
            Guard.ArgumentNotNull(cmdBarHost, "cmdBarHost");

            return cmdBarHost.GetControlTemplate(itemkey);
        }

        #endregion

        #region Local Auxiliary Functions

        /// <summary>
        /// Adds the complements for existing actions.
        /// </summary>
        /// <param name="actionSourceHost">The action source host.</param>
        /// <param name="itemkey">The itemkey.</param>
        private void AddActionComplements(IActionSourceHost actionSourceHost, string itemkey)
        {
            // Idempotent: existing action sources and actions are left as they are.
            if (actionSourceHost.GetActionSource(itemkey) == null)
            {
                actionSourceHost.AddNewActionSource(itemkey);
            }

            if (actionManager.GetAction(itemkey) == null)
            {
                actionManager.AddNewAction(itemkey);
            }
        }

        /// <summary>
        /// Returns the presentation of id in targetWorkItem, creating it if needed. A new
        /// presentation gets the resource handler when one is given, and is updated immediately
        /// unless a build is running. For new and existing presentations alike, an empty Text is
        /// replaced by itemname.
        /// </summary>
        private IPresentation GetPresentation(UIWorkItem targetWorkItem, string id, string itemname, string resourceDataHandlerRef)
        {
            IPresentation presentation = presentationManager.GetPresentation(id, targetWorkItem);
            if (presentation == null)
            {
                presentation = presentationManager.AddNewPresentation(id, targetWorkItem);

                if (!string.IsNullOrEmpty(resourceDataHandlerRef))
                {
                    presentation.ResourceDataHandlerRef = resourceDataHandlerRef;
                }

                // During the builds, new presentations are not updated here.
                if (!menuBuildingUp && !toolbarBuildingUp && !treeBuildingUp)
                {
                    presentation.Update();
                }
            }

            if (string.IsNullOrEmpty(presentation.Text))
            {
                presentation.Text = itemname;
            }

            return presentation;
        }

        #endregion

        [ConfigurationDependency(typeof (KonfigurationsManagerSetup), NotPresentBehavior = NotPresentBehavior.CreateNew)]
        public KonfigurationsManagerSetup Setup
        {
            get { return setup; }
            set
            {
                Tracer.Information(TraceCategories.Default, "KonfigurationManager LoadSetup START");
                // The assigned value is not stored directly. LoadSetup decides whether the
                // configuration read from storage or the value becomes the setup, and it appends
                // the components it loads to componentInfos, so a second assignment adds them
                // again.
                LoadSetup(value);

                // The default item state and the updater settings are read from static members of
                // KonfigurationsManagerSetup, not from the assigned instance.
                defaultStatusCommandBar = KonfigurationsManagerSetup.DefaultStatusCommandBar;

                // Without status adapter settings, both delayed updaters keep their current
                // values.
                if (KonfigurationsManagerSetup.StatusAdapterSetup != null)
                {
                    CommandBarStatusAdapterUpdater.Enabled = KonfigurationsManagerSetup.StatusAdapterSetup.UpdateCommandBarDelayedEnabled;
                    CommandBarStatusAdapterUpdater.UpdateCounter = KonfigurationsManagerSetup.StatusAdapterSetup.UpdateCommandDelayedBarCounter;

                    DelayedTreeStatusAdapterUpdater.Enabled = KonfigurationsManagerSetup.StatusAdapterSetup.UpdateTreeDelayedEnabled;
                    DelayedTreeStatusAdapterUpdater.UpdateCounter = KonfigurationsManagerSetup.StatusAdapterSetup.UpdateTreeDelayedCounter;
                }
                Tracer.Information(TraceCategories.Default, "KonfigurationManager LoadSetup END");
            }
        }

        /// <summary>
        /// Loads one function file for a plug-in component. For a "Component" the functions only
        /// extend the action dictionary and the component itself is not kept; any other type is
        /// appended to componentInfos and is used by the next build.
        /// </summary>
        public void LoadPlugInFunctionsInfo(string componentName, string componentType, string functionsConfigPath)
        {
            using (TraceScope ts = new TraceScope(TracingOpcodes.LoadConfig, ObjectId.None, ObjectId.None, "LoadPlugInFunctionsInfo"))
            {
                ts.ExtraTrace(functionsConfigPath);
                ComponentInfo compInfo = new ComponentInfo(componentName, componentType, functionsConfigPath);
                LoadFunctionsInfo(compInfo, functionsConfigPath);
                if (componentType != "Component")
                {
                    componentInfos.Add(compInfo);
                }

                ts.Done();
            }
        }

        /// <summary>
        /// Returns the first component with this name, or null when none matches. Plug-ins loaded
        /// with type "Component" are not in the list; setup components of any type are.
        /// </summary>
        public IComponentInfo GetComponentInfo(string componentName)
        {
            return componentInfos.Find(componentInfo => componentInfo.ComponentName == componentName);
        }

        /// <summary>
        /// Reads the function file through the shared "FunctionInfoXmlStorage" provider. For a
        /// "Component" it registers actions with IAM and license ids for the current derivat; for
        /// any other type it appends each function to the component as a FunctionInfo. Components
        /// not relevant to the derivat load nothing.
        /// </summary>
        private void LoadFunctionsInfo(ComponentInfo componentInfo, string functionsConfPath)
        {
            Tracer.Information(
                TraceCategories.Default,
                string.Format(
                    CultureInfo.InvariantCulture,
                    "KonfigurationManager LoadFunctionsInfo START {0} {1}",
                    componentInfo,
                    functionsConfPath));
            IConfigurationManager configurationManager = workItem.RootWorkItem.Services.Get<IConfigurationManager>();

            string patternComponentIdDerivat = environmentService.GetComponentIdDerivat();
            // Without an SWS component id, the derivat is used to select the license.
            string swsComponentId = environmentService.GetSwsComponentId();
            if (string.IsNullOrEmpty(swsComponentId))
            {
                swsComponentId = patternComponentIdDerivat;
            }

            if (componentInfo != null && IsDerivatRelevant(componentInfo.Derivate, patternComponentIdDerivat))
            {
                IStorageProviderSetup functionInfoXmlStorageProviderSetup =
                    configurationManager.GetStorageProviders(null)["FunctionInfoXmlStorage"];

                // The provider's file name is redirected before each read, so the following Read
                // returns this file's content.
                functionInfoXmlStorageProviderSetup.CustomParameters["FileName"] = functionsConfPath;

                FunctionStructSetup actFunctionStructSetup = configurationManager.Read<FunctionStructSetup>();

                if (componentInfo.ComponentType == "Component")
                {
                    foreach (FunctionInfoSetup functionInfoSetup in actFunctionStructSetup.FunctionInfoSetups)
                    {
                        if (!string.IsNullOrEmpty(functionInfoSetup.Id))
                        {
                            // An id already registered, from this file or an earlier one, is
                            // skipped completely, including its tree-customizing flag.
                            if (!actionKeyDictionary.ContainsKey(functionInfoSetup.Id))
                            {
                                // The tree-customizable registration happens even if the derivat
                                // filter below then drops the action.
                                if (functionInfoSetup.TreeCustomizable)
                                {
                                    if (!treeCustomizableActions.ContainsKey(functionInfoSetup.Id))
                                    {
                                        treeCustomizableActions.Add(functionInfoSetup.Id, new CustomizeItem(functionInfoSetup.Id, functionInfoSetup.TreeCustomizeName));
                                    }
                                }

                                ActionInfo actionInfo = new ActionInfo();

                                // A single license is taken as it is. From a list, only the SWS
                                // component id is taken, and only when the list contains it.
                                // Example with SWS id "L2": "L1;L2" gives "L2", "L1;L3" leaves no
                                // license, and "L1" gives "L1".
                                if (!string.IsNullOrEmpty(functionInfoSetup.License))
                                {
                                    var arrLicense = functionInfoSetup.License.Split(new[] {';'});
                                    if (arrLicense.Length > 1)
                                    {
                                        foreach (String str in arrLicense)
                                        {
                                            if (str == swsComponentId)
                                            {
                                                actionInfo.LicenseId = swsComponentId;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        actionInfo.LicenseId = functionInfoSetup.License;
                                    }
                                }

                                // With a Derivate list, the action is registered only if one
                                // segment equals the current derivat exactly, case-sensitively
                                // unlike IsDerivatRelevant. Without a list, the action is always
                                // registered.
                                if (functionInfoSetup.Derivate != null)
                                {
                                    var arrDerivat = functionInfoSetup.Derivate.Split(new[] {';'});

                                    foreach (String str in arrDerivat)
                                    {
                                        if (str == patternComponentIdDerivat)
                                        {
                                            if (functionInfoSetup.IAMId != null)
                                            {
                                                // The IAM id is rebuilt from its first segment, the
                                                // derivat and its third segment if there is one.
                                                // Example with derivat "D1": "P1;X;Z" gives
                                                // "P1;D1;Z", and "P1" gives "P1;D1".
                                                var arrIam = functionInfoSetup.IAMId.Split(new[] {';'});
                                                var strIamDerivat = arrIam[0] + ';' + patternComponentIdDerivat;
                                                if (arrIam.Length > 2)
                                                {
                                                    strIamDerivat = strIamDerivat + ';' + arrIam[2];
                                                }

                                                actionInfo.IamId = strIamDerivat;
                                                actionKeyDictionary.Add(functionInfoSetup.Id, actionInfo);
                                                break;
                                            }

                                            // Without an IAM id, the null value is stored as it
                                            // is.
                                            actionInfo.IamId = functionInfoSetup.IAMId;
                                            actionKeyDictionary.Add(functionInfoSetup.Id, actionInfo);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    actionInfo.IamId = functionInfoSetup.IAMId;
                                    actionKeyDictionary.Add(functionInfoSetup.Id, actionInfo);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Non-"Component" types keep every function unfiltered; filtering happens
                    // later, in the builds.
                    foreach (FunctionInfoSetup functionInfoSetup in actFunctionStructSetup.FunctionInfoSetups)
                    {
                        componentInfo.Add(new FunctionInfo(functionInfoSetup));
                    }
                }
                Tracer.Information(TraceCategories.Default, "KonfigurationManager LoadFunctionsInfo END");
            }
        }

        /// <summary>
        /// Chooses the setup and loads its components. For the three known profiles it points the
        /// "ComponentInfoXmlStorage" provider at the profile's component file in the derivat config
        /// path and reads it, with the given setup as fallback. It then loads the function file of
        /// every derivat-relevant component, resolved against the base config path, and appends the
        /// component.
        /// </summary>
        private void LoadSetup(KonfigurationsManagerSetup setupToLoad)
        {
            using (TraceScope ts = new TraceScope(TracingOpcodes.LoadConfig, ObjectId.None, ObjectId.None, "LoadSetup"))
            {
                if ((Kernel.ApplicationInstance.Profile == "IRW")
                    || (Kernel.ApplicationInstance.Profile == "Basisdienste")
                    || (Kernel.ApplicationInstance.Profile == "KRManager"))
                {
                    var configPath = environmentService.GetConfigPathDerivat();
                    var configurationManager = workItem.RootWorkItem.Services.Get<IConfigurationManager>();
                    IKeyedObjectCollection<IStorageProviderSetup> storageProviders = configurationManager.GetStorageProviders(null);

                    // If that provider is missing, these profiles keep the current setup field
                    // unchanged.
                    if (storageProviders.Contains("ComponentInfoXmlStorage"))
                    {
                        IStorageProviderSetup componentInfoXmlStorageProviderSetup = storageProviders["ComponentInfoXmlStorage"];
                        switch (Kernel.ApplicationInstance.Profile)
                        {
                            case "IRW":
                                componentInfoXmlStorageProviderSetup.CustomParameters["FileName"] = Path.Combine(configPath, "ComponentInfo.config");
                                break;
                            case "Basisdienste":
                                componentInfoXmlStorageProviderSetup.CustomParameters["FileName"] = Path.Combine(configPath, "BasisdiensteComponentInfo.config");
                                break;
                            case "KRManager":
                                componentInfoXmlStorageProviderSetup.CustomParameters["FileName"] =
                                    Path.Combine(configPath, "KRManagerComponentInfo.config");
                                break;
                        }
                        ts.ExtraTrace((string)componentInfoXmlStorageProviderSetup.CustomParameters["FileName"]);
                        // test, if component functionsetup exists
                        configurationManager.TryRead(ref setup);
                        // If TryRead leaves the field null, the setup passed to the setter is used
                        // instead.
                        if (setup == null)
                        {
                            // use simple config instead...
                            setup = setupToLoad;
                        }
                    }
                }
                else
                {
                    // Other profiles use the assigned setup directly.
                    setup = setupToLoad;
                }

                if (setup != null)
                {
                    var patternComponentIdDerivat = environmentService.GetComponentIdDerivat();
                    var infopath = environmentService.GetConfigPathBasis();

                    foreach (var componentInfoSetup in setup.ComponentInfoSetups)
                    {
                        var componentInfo = new ComponentInfo(componentInfoSetup);

                        if (IsDerivatRelevant(componentInfo.Derivate, patternComponentIdDerivat))
                        {
                            // Path.Combine returns ComponentPath unchanged when it is rooted;
                            // otherwise the path is placed under the base config path.
                            var componentInfoFile = Path.Combine(infopath, componentInfoSetup.ComponentPath);
                            ts.ExtraTrace(componentInfoFile);
                            LoadFunctionsInfo(componentInfo, componentInfoFile);
                            // Components are appended, so the list order follows the setup's
                            // order.
                            componentInfos.Add(componentInfo);
                        }
                    }
                }
                ts.Done();
            }
        }

        #endregion
    }
}
