using System;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.Events.Messages;
    using Torderel.Framework.Messages;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.SettingsModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.Workflow.Properties;
    using Infragistics.Win.UltraWinDock;

    /// <summary>
    /// Provides a data quality explorer.
    /// </summary>
    [TypeOptimizer]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.DataQualityExplorerWorkItem")]
    [ActionContext("WorkItem")]
    public sealed class DataQualityExplorerWorkItem : ToolWindowExplorerWorkItemBase, IDataQualityExplorerWorkItem
    {
        #region private fields

        private const string TorderelIrwDataQualityGridSettingsKey = "Torderel.Irw.DataQuality_Grid";
        private const string ListMessageListener = "Torderel.Framework.Messages.ListMessageListener";
        private const string UserResettableSettingsContextName = "UserResettable";

        private IExtendedActionManager extendedActionManager;
        private IExtendedPresentationManager extendedPresentationManager;
        private ISettingsManager settingsManager;

        private IMessageCategory category;
        private ISmartPart dataQualitySmartPart;
        private ISmartPart emptySmartPart;
        private ExtendedGrid grid;
        private string initialCaption;
        private IMessageListView listview;
        private List<IPresentation> loadedPresentations;

        private bool isAttachedToIdle;
        private bool reactToVisibleAction = true;
        private bool showToolWindowOnError = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataQualityExplorerWorkItem"/> class.
        /// </summary>
        [InjectionConstructor]
        public DataQualityExplorerWorkItem()
        {
            this.DefaultPresentationKey = "View.DataQualityPanel";
            this.DefaultPresentationKeyResourceDataHandler = "Torderel.Framework.Resources.CommonResources";
            this.DefaultPresentationKeyIconResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";

            this.InitialToolWindowZoneLocation = ToolWindowZoneLocation.BottomRight;
            this.IsToolWindowInitialPinned = true;

            this.ShowIcon = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the extended action manager.
        /// </summary>
        /// <value>The extended action manager.</value>
        private IExtendedActionManager ExtendedActionManager
        {
            get { return this.extendedActionManager ?? (this.extendedActionManager = this.Services.Get<IExtendedActionManager>(true)); }
        }

        /// <summary>
        /// Gets the extended presentation manager.
        /// </summary>
        /// <value>The extended presentation manager.</value>
        private IExtendedPresentationManager ExtendedPresentationManager
        {
            get { return this.extendedPresentationManager ?? (this.extendedPresentationManager = this.Services.Get<IExtendedPresentationManager>(true)); }
        }

        /// <summary>
        /// Gets the settings manager.
        /// </summary>
        /// <value>The settings manager.</value>
        private ISettingsManager SettingsManager
        {
            get { return this.settingsManager ?? (this.settingsManager = this.Services.Get<ISettingsManager>(true)); }
        }

        /// <summary>
        /// Gets the loaded presentations.
        /// </summary>
        /// <value>The loaded presentations.</value>
        private List<IPresentation> LoadedPresentations
        {
            get { return this.loadedPresentations ?? (this.loadedPresentations = new List<IPresentation>()); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [react to visible action].
        /// </summary>
        /// <value><c>true</c> if [react to visible action]; otherwise, <c>false</c>.</value>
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

        /// <summary>
        /// Gets or sets a value indicating whether [show tool window on error].
        /// </summary>
        /// <value><c>true</c> if [show tool window on error]; otherwise, <c>false</c>.</value>
        public bool ShowToolWindowOnError
        {
            get
            {
                return this.showToolWindowOnError;
            }

            set
            {
                this.showToolWindowOnError = value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Runs the data quality explorer.
        /// </summary>
        private void RunDataQualityExplorer()
        {
            Tracer.Information(TraceCategories.Default, "DataQualityExplorerWorkItem: RunDetailsExplorer");

            if (this.dataQualitySmartPart != null)
            {
                // On a repeated run only the caption baseline is refreshed; listener, category and
                // smart part already exist and must not be created twice.
                this.initialCaption = this.ToolWindow.Text;
                return;
            }

            // When the work item must not react to the view commands, their targets and status
            // handlers are removed so the commands do not stay bound to this instance.
            if (!this.ReactToVisibleAction)
            {
                // remove irrelevant OpenDataQualityExplorer command
                this.ExtendedActionManager.RemoveActionTarget("WorkItem", "View.DataQualityPanel", this);
                this.ExtendedActionManager.RemoveActionStatus("WorkItem", "View.DataQualityPanel", this);
                this.ExtendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.View.ShowOrHideDataQualityPanel", this);
                this.ExtendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.View.ShowOrHideDataQualityPanel", this);
            }

            if (this.MessageManager != null)
            {
                IDictionary<string, object> arguments = new Dictionary<string, object> { { "workspaceKeyRef", this.ToolWindowWorkspaceKey } };

                // The listener key includes this work item's ID, so each instance registers its
                // own listener with the message manager.
                this.MessageListener = this.MessageManager.AddNewMessageListener("DataQualityExplorerMessageListener" + this.ID, ListMessageListener, this, arguments) as IListMessageListener;
                if (this.MessageListener != null)
                {
                    var printRichList = this.MessageListener as IListMessageListenerPrint;
                    if (printRichList != null && this.Context != null)
                    {
                        var contextIdent = new StringBuilder();
                        contextIdent.Append(this.Context.Consult.ToString(CultureInfo.CurrentCulture));
                        contextIdent.Append("/");
                        contextIdent.Append(this.Context.Client.ToString(CultureInfo.CurrentCulture));
                        contextIdent.Append("/");
                        contextIdent.Append(this.Context.CalendarYearOfWjBegin.ToString(CultureInfo.CurrentCulture));
                        contextIdent.Append("\r\n");
                        if (this.Context.ClientName != null)
                        {
                            contextIdent.Append(this.Context.ClientName);
                        }

                        // Sets or replaces the print header entry, so a repeated run never throws
                        // on a duplicate key.
                        if (!printRichList.AdditionalPrintItems.ContainsKey("Message.PrintNameOfIdentifier"))
                        {
                            printRichList.AdditionalPrintItems.Add("Message.PrintNameOfIdentifier", contextIdent.ToString());
                        }
                        else
                        {
                            printRichList.AdditionalPrintItems["Message.PrintNameOfIdentifier"] = contextIdent.ToString();
                        }
                    }

                    // Events are only subscribed when a message list exists;
                    // CleanupMessageCategoriesAndListeners checks the same condition before
                    // unsubscribing.
                    if (this.MessageListener.Messages != null)
                    {
                        this.MessageListener.Messages.ListChanged += this.OnMessagesListChanged;
                        this.MessageListener.MessagesAdded += this.OnMessagesAdded;
                    }

                    this.category = this.MessageManager.AddNewMessageCategory(this.GetMessageCategoryKey("DataQuality"), new List<string> { this.MessageListener.Key });
                }
            }

            this.InitializeDataQualitySmartPart();

            // The caption is captured after the smart part is set up and before any error suffix
            // is added, so it serves as the unchanged base text.
            this.initialCaption = this.ToolWindow.Text;
        }

        /// <summary>
        /// Initializes the data quality smart part.
        /// </summary>
        private void InitializeDataQualitySmartPart()
        {
            if (this.dataQualitySmartPart != null)
            {
                return;
            }

            this.dataQualitySmartPart = this.GetDataQualitySmartPart();
            if (this.dataQualitySmartPart != null && this.MessageListener != null)
            {
                // set private field "settingsDecidingKey" of the message listener
                FieldInfo field = this.MessageListener.GetType().GetField("settingsDecidingKey", BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null)
                {
                    field.SetValue(this.MessageListener, TorderelIrwDataQualityGridSettingsKey);
                }
            }
        }

        /// <summary>
        /// Gets and adjusts the data quality smart part.
        /// </summary>
        /// <returns>The active smart part of the tool window workspace.</returns>
        private ISmartPart GetDataQualitySmartPart()
        {
            // Termination of the top-level work item must be handled to persist possible changes in grid settings.
            if (TopLevelWorkItem != null)
            {
                // Grid settings are written while the top-level work item terminates, the point
                // when user changes to the layout must be persisted.
                TopLevelWorkItem.Terminating += this.OnTopLeveWorkItemTerminating;
            }

            ISmartPart result = this.ToolWindowWorkspace.ActiveSmartPart as ISmartPart;

            if (result != null)
            {
                // get platform specific object, that is used to display the detail view
                this.grid = result.PlatformObject as ExtendedGrid;
                if (this.grid != null)
                {
                    // An empty no-data prompt leaves an empty list blank.
                    this.grid.NoDataPrompt = string.Empty;

                    // render the DisplayedBand at DataSourceChanged only - rendering at SourceData(Added, Removed) may cause massive flickering
                    this.grid.DataSourceChangedOption = DataSourceChangedOptions.RenderDisplayedBand;

                    // register event only in case of configured UserResettableSettingsContext
                    if (this.IsUserResettableSettingsContextConfigured())
                    {
                        // Handle event to implement user specific layout persistence.
                        this.grid.InitializeLayout += (source, e) =>
                            {
                                // get persisted settings in settings BAG with key "TorderelIrwDataQualityGridSettingsKey"
                                GridSettings settings = this.SettingsManager.ReadSettings<GridSettings>(
                                    UserResettableSettingsContextName,
                                    TorderelIrwDataQualityGridSettingsKey,
                                    false,
                                    NotPresentBehavior.ReturnNull,
                                    true);
                                // With NotPresentBehavior.ReturnNull a user who has no saved
                                // layout gets null, and the default layout stays.
                                if (settings != null)
                                {
                                    this.grid.LoadSettings(this.grid, settings);
                                }
                            };
                    }

                    // set ExtendedGrid to dock style fill
                    this.grid.Dock = DockStyle.Fill;
                }
            }

            return result;
        }

        /// <summary>
        /// Check, if a user resettable settings context is configured.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if a user resettable settings context is configured; otherwise, <c>false</c>.
        /// </returns>
        private bool IsUserResettableSettingsContextConfigured()
        {
            if (this.SettingsManager.SettingsContexts == null)
            {
                return false;
            }

            // Layout loading and saving both depend on this context existing; without it no
            // settings are read or written.
            return
                this.SettingsManager.SettingsContexts.Any(
                    item => item.Key == UserResettableSettingsContextName);
        }

        /// <summary>
        /// Removes all created message categories and listeners.
        /// </summary>
        private void CleanupMessageCategoriesAndListeners()
        {
            // Failures while removing the category or listener are only traced, so termination
            // continues.
            try
            {
                if (this.category != null)
                {
                    this.MessageManager.RemoveMessageCategory(this.category.Key);
                    this.category = null;
                }

                if (this.MessageListener != null)
                {
                    if (this.MessageListener.Messages != null)
                    {
                        this.MessageListener.Messages.ListChanged -= this.OnMessagesListChanged;
                        this.MessageListener.MessagesAdded -= this.OnMessagesAdded;
                    }

                    this.MessageManager.RemoveMessageListener(this.MessageListener.Key);
                    this.MessageListener = null;
                }

                if (this.listview != null)
                {
                    this.listview.MessageEvent -= this.OnMessageEventOccured;
                }
            }
            catch (Exception exception)
            {
                Tracer.ErrorException(TraceCategories.Default, exception);
            }
        }

        /// <summary>
        /// Sets the data quality image.
        /// </summary>
        private void SetDataQualityImage()
        {
            var messageListView = this.dataQualitySmartPart as IMessageListView;
            if (messageListView == null)
            {
                return;
            }

            ICommandBarHost commandBarHost = null;

            if (this.ParentShellWorkspace != null)
            {
                if (this.ParentShellWorkspace.CommandbarHost != null)
                {
                    commandBarHost = this.ParentShellWorkspace.CommandbarHost;
                }
                else if (this.ParentShellWorkspace.MainWindow != null)
                {
                    var commandBarManager = this.Services.Get<ICommandBarManager>();
                    // If several command bar hosts belong to the main window, the last match wins.
                    foreach (var cmbHost in commandBarManager.CommandBarHosts.Where(cmbHost => cmbHost.HostingContainer != null && cmbHost.HostingContainer.Equals(this.ParentShellWorkspace.MainWindow)))
                    {
                        commandBarHost = cmbHost;
                    }
                }
            }

            if (commandBarHost == null)
            {
                // Falls back to the shell's command bar host when the parent workspace gives none.
                commandBarHost = this.ShellWorkItem.Shell.CommandbarHost;
            }

            if (commandBarHost == null)
            {
                return;
            }

            var toolWindow = this.ToolWindow;
            if (toolWindow == null)
            {
                return;
            }

            // gets the data quality image with entries, if messages exist
            IPresentation presentation = null;
            // The "with entries" image is only used when at least one message exists; otherwise
            // presentation stays null and the tool window icon is cleared.
            if (messageListView.MessageListener != null && messageListView.MessageListener.Messages != null && messageListView.MessageListener.Messages.Count > 0)
            {
                presentation = this.ExtendedPresentationManager.GetPresentation("View.DataQualityPanelWithEntries", "Torderel.Framework.Resources.CommonResources", this);
            }

            if (presentation != null)
            {
                // Each call with messages adds another presentation; the list is only cleared on
                // termination.
                this.LoadedPresentations.Add(presentation);
            }

            if (this.ShowIcon)
            {
                toolWindow.Image = presentation != null ? presentation.Image : null;
            }

            var dataQualityButton = commandBarHost.GetControlTemplate("View.DataQualityPanel");
            if (dataQualityButton == null)
            {
                return;
            }

            // The toolbar button mirrors the tool window image, including null when there are no
            // messages.
            dataQualityButton.Image = toolWindow.Image;
            // Ampersands mark mnemonics in the button text and are dropped from the tooltip.
            var normalizedText = dataQualityButton.Text != null ? dataQualityButton.Text.Replace("&", string.Empty) : string.Empty;

            if (messageListView.MessageListener != null && messageListView.MessageListener.SummaryErrorWarningInfo != null)
            {
                dataQualityButton.ToolTipText = normalizedText + " " + messageListView.MessageListener.SummaryErrorWarningInfo;
            }
            else
            {
                // if no summary exists simply output the plain text without any message counters etc.
                dataQualityButton.ToolTipText = normalizedText;
            }
        }

        /// <summary>
        /// calls recursive the messages to identify "Error" severities, if Errors.Count [or Messages.Where(x => x.Severity == "Error").Count()] is not available.
        /// </summary>
        /// <param name="iMessageCollection">collection of messages</param>
        /// <returns>returns true, if any error is inside the messages or nested messages.</returns>
        private static bool ContainsErrors(IEnumerable<IMessageObject> iMessageCollection)
        {
            var containsError = false;
            if (iMessageCollection != null)
            {
                foreach (var message in iMessageCollection)
                {
                    // A message with children is judged only by its children; its own severity is
                    // not checked. The first error found ends the search.
                    if (message.Messages.Count > 0)
                    {
                        if (ContainsErrors(message.Messages))
                        {
                            containsError = true;
                            break;
                        }
                    }
                    else
                    {
                        // Matching is exact and case-sensitive: "error" would not count.
                        if (message.Severity.Equals("Error"))
                        {
                            containsError = true;
                            break;
                        }
                    }
                }
            }

            return containsError;
        }

        #endregion

        #region Interface implementation

        #region IDataQualityExplorerWorkItem

        /// <summary>
        /// Occurs when a go-to link within the message list detais area has been clicked.
        /// </summary>
        public event EventHandler<DataEventArgs<IMessageObject>> MessageListGoToLinkClicked;

        /// <summary>
        /// Occurs when a message was added.
        /// </summary>
        public event EventHandler<EventArgs> MessageAdded;

        /// <summary>
        /// Occurs when a message string was added.
        /// </summary>
        public event EventHandler<DataEventArgs<string>> NewMessageString;

        /// <summary>
        /// Gets the message listener.
        /// </summary>
        /// <value>The message listener.</value>
        public IListMessageListener MessageListener { get; private set; }

        /// <summary>
        /// Shows the data quality smart part.
        /// </summary>
        /// <returns>SmartPart instance representing data quality table.</returns>
        public ISmartPart ShowDataQualitySmartPart()
        {
            // Show data quality smart part in the given tool window workspace
            if (this.dataQualitySmartPart != null)
            {
                this.ToolWindowWorkspace.Show(this.dataQualitySmartPart);
            }

            // set data quality image
            this.SetDataQualityImage();

            return this.dataQualitySmartPart;
        }

        /// <summary>
        /// Shows the empty smart part.
        /// </summary>
        public void ShowEmptySmartPart()
        {
            if (this.emptySmartPart == null)
            {
                this.emptySmartPart = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart", this);
            }

            this.ToolWindowWorkspace.Show(this.emptySmartPart);
        }

        /// <summary>
        /// Resets the data quality messages.
        /// </summary>
        public void ResetDataQualityMessages()
        {
            var emptyMessages = this.MessageManager.CreateMessageCollection();
            // Showing an empty collection in this work item's category clears the displayed
            // messages; this needs the category created in RunDataQualityExplorer, otherwise
            // category is null.
            this.MessageManager.Show(emptyMessages, this.category.Key, false);
            this.SetDataQualityImage();
        }

        #endregion

        #region UIWorkItem

        /// <summary>
        /// Shows the tool window.
        /// </summary>
        private void ShowToolWindow()
        {
            if (this.ToolWindow == null)
            {
                return;
            }

            // Several steps follow because setting Visible does not always make the window appear;
            // each step runs only if the window is still hidden.
            if (!this.ToolWindow.Visible)
            {
                this.ToolWindow.Visible = true;
            }

            // Fallback solution for visibility bug...
            if (!this.ToolWindow.Visible)
            {
                this.ToolWindow.Show();
            }

            // Fallback solution for visibility bug with infragistics control...
            if (!this.ToolWindow.Visible)
            {
                // As a last resort the underlying Infragistics pane is reopened if closed, then
                // activated.
                var donepane = ((IWindow)this.ToolWindow).PlatformObject as DockableControlPane;
                if (donepane != null)
                {
                    if (donepane.Closed)
                    {
                        donepane.Show();
                    }

                    donepane.Activate();
                }
            }

            // Called unconditionally, so the window is also brought forward when it was already
            // visible.
            this.ToolWindow.Show();
        }

        #endregion

        #endregion

        #region Event observation

        /// <summary>
        /// Called, when new messages were added to the MessageListener
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnMessagesAdded(object sender, EventArgs e)
        {
            var messageAdded = this.MessageAdded;
            // Only raised while the list holds at least one message.
            if (messageAdded != null && this.MessageListener.Messages.Count > 0)
            {
                messageAdded(this, e);
            }

            if (!this.isAttachedToIdle)
            {
                this.isAttachedToIdle = true;
                Application.Idle += this.OnApplicationIdle;
            }
        }

        /// <summary>
        /// Forwards a link execute request of the message listener.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        [OnLinkExecuteRequest]
        public void MessageLink(object sender, LinkExecuteRequestEventArgs e)
        {
            // Only link requests from this work item's own listener are forwarded.
            if (sender == this.MessageListener)
            {
                this.OnMessageEventOccured(sender, new MessageEventArgs<object>(e.LinkId, e.MessageObject));
            }
        }

        /// <summary>
        /// Raises <see cref="MessageListGoToLinkClicked"/> for the message of the event.
        /// </summary>
        /// <param name="sender">sender of this event</param>
        /// <param name="args">Arguments for the event</param>
        private void OnMessageEventOccured(object sender, MessageEventArgs<object> args)
        {
            var messageObjekt = args.Data as IMessageObject;
            if (messageObjekt == null)
            {
                return;
            }

            if (this.MessageListGoToLinkClicked != null)
            {
                this.MessageListGoToLinkClicked(this, new DataEventArgs<IMessageObject>(messageObjekt));
            }
        }

        /// <summary>
        /// Called, when MessageListener.Messages changed
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnMessagesListChanged(object sender, ListChangedEventArgs e)
        {
            if (this.MessageListener == null || this.MessageListener.Messages == null)
            {
                return;
            }

            // Only errors open the window; warnings and infos alone leave it as it is. Every list
            // change searches the whole message tree.
            if (this.ShowToolWindowOnError && ContainsErrors(this.MessageListener.Messages))
            {
                this.ShowToolWindow();
            }
        }

        /// <summary>
        /// Called, when the application goes idle
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // Detach first so this handler runs once per burst of added messages; OnMessagesAdded
            // attaches it again only while isAttachedToIdle is false, so many additions in one
            // pass cause one refresh.
            Application.Idle -= this.OnApplicationIdle;
            this.isAttachedToIdle = false;

            // The idle event can fire after termination, when the listener and smart part have
            // already been released.
            if (this.Status == WorkItemStatus.Terminated)
            {
                return;
            }

            try
            {
                var dataQualitySmartPartMessageListView = this.dataQualitySmartPart as IMessageListView;

                if (this.NewMessageString != null && dataQualitySmartPartMessageListView != null)
                {
                    this.NewMessageString(this, new DataEventArgs<string>(dataQualitySmartPartMessageListView.MessageListener.SummaryErrorWarningInfo));
                }

                if (dataQualitySmartPartMessageListView != null && this.ToolWindow != null)
                {
                    // The caption is rebuilt from initialCaption, not from the current text, so
                    // the error suffix never stacks up across refreshes; with zero errors the
                    // plain caption comes back.
                    this.ToolWindow.Text = dataQualitySmartPartMessageListView.MessageListener.Errors > 0 ? string.Format(CultureInfo.CurrentCulture, Resources.DataQualityErrorFormat, this.initialCaption, dataQualitySmartPartMessageListView.MessageListener.Errors.ToString(CultureInfo.InvariantCulture)) : this.initialCaption;
                }

                this.SetDataQualityImage();

                this.ActionManager.QueryStatus(this);

                // Presentations collected by SetDataQualityImage are updated here so their images
                // follow the current state.
                foreach (var presentation in this.LoadedPresentations)
                {
                    presentation.Update();
                }
            }
            catch (Exception)
            {
                // do nothing
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Opens the data quality view
        /// </summary>
        [ActionTarget("View.DataQualityPanel")]
        public void OnShowDataQuality()
        {
            if (!this.ReactToVisibleAction || this.Status == WorkItemStatus.Terminated || this.ToolWindow == null)
            {
                return;
            }

            // Theater mode is left first, otherwise the tool window could not be shown.
            this.FireRequestUntoggleTheaterMode(this.ToolWindowHost);
            this.ShowToolWindow();

            this.ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// Shows or hides the data quality view
        /// </summary>
        [ActionTarget("Torderel.Irw.View.ShowOrHideDataQualityPanel")]
        public void OnShowOrHideDataQualityPanel()
        {
            if (!this.ReactToVisibleAction || this.Status == WorkItemStatus.Terminated || this.ToolWindow == null)
            {
                return;
            }

            this.FireRequestUntoggleTheaterMode(this.ToolWindowHost);

            if (!this.ToolWindow.Visible)
            {
                this.ShowToolWindow();
            }
            else
            {
                // Hiding only sets Visible; the pane is not closed.
                this.ToolWindow.Visible = false;
            }

            // Refreshes command states so the checked state of the toggle follows the visibility.
            this.ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// action status check for data quality action target
        /// </summary>
        /// <param name="status">ActionStatus for link</param>
        [ActionStatus("View.DataQualityPanel")]
        public void OnActionStatusDataQuality(CommandStatusQueryResult status)
        {
            if (status == null)
            {
                return;
            }

            if (this.IsUseCaseActive)
            {
                ActionStatusDefault.SetActive(status);
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }

        /// <summary>
        /// action status check for data quality action target
        /// </summary>
        /// <param name="status">ActionStatus for link</param>
        [ActionStatus("Torderel.Irw.View.ShowOrHideDataQualityPanel")]
        public void OnActionStatusShowOrHideDataQualityPanel(CommandStatusQueryResult status)
        {
            if (status == null)
            {
                return;
            }

            if (this.IsUseCaseActive && this.IsParentSmartPartActive)
            {
                ActionStatusDefault.SetActive(status);
                // The toggle shows as checked while the tool window is visible.
                status.IsChecked = this.IsToolWindowVisible;
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }

        /// <summary>
        /// Determines if "GoTo Dialog" will be enabled or disabled
        /// GoTo Dialog is stored into the commandbar but shows always disabled
        /// </summary>
        /// <param name="status">ActionStatus for link</param>
        [ActionStatus("GotoSmartPart.GotoDialog")]
        public void OnActionStatusGotoDialog(CommandStatusQueryResult status)
        {
            if (status == null)
            {
                return;
            }

            // The goto dialog command stays in the command bar but is always hidden and not
            // executable here.
            status.Visible = false;
            status.Executable = false;
        }

        #endregion

        #region command handlers

        /// <summary>
        /// occurs on terminate the workitem.
        /// </summary>
        protected override void OnTerminated()
        {
            // remove message category
            this.CleanupMessageCategoriesAndListeners();

            // clear the list of loaded presentations
            this.LoadedPresentations.Clear();

            // cleanup smart parts
            this.dataQualitySmartPart = null;
            this.emptySmartPart = null;

            this.listview = null;

            // Listeners are released before the base termination runs, while the message manager
            // is still usable.
            base.OnTerminated();
        }

        /// <summary>
        /// Runs Data Quality Explorer
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            this.RunDataQualityExplorer();
        }

        /// <summary>
        /// Called, when the top-level work item terminated
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnTopLeveWorkItemTerminating(object sender, CancelEventArgs e)
        {
            if (this.grid == null || this.grid.IsDisposed)
            {
                return;
            }

            if (!this.IsUserResettableSettingsContextConfigured())
            {
                return;
            }

            // Nothing is written when the grid is gone or disposed, when no user-resettable
            // context exists, or when the result is not ISettings.
            var gridSettings = this.grid.SaveSettings(this.grid) as ISettings;
            if (gridSettings != null)
            {
                // save view settings to given settings BAG with given key
                this.SettingsManager.WriteSettings(UserResettableSettingsContextName, gridSettings, TorderelIrwDataQualityGridSettingsKey);
            }
        }
        #endregion
    }
}
