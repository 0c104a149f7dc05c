/*
 * Adds list actions and a status bar text to an ExtendedGrid, which it reaches either directly or
 * through a list browser smart part. The constructor hooks grid events at once. The action context
 * is built only after UserControlBase.GetParentSmartPart finds a view, and ParentChanged triggers
 * a retry when no view is found yet. Grid, selection, filter, search and stream events only record
 * in statusRefreshType how much of the status text is stale; on Application.Idle that part is
 * rebuilt and published through ChangeShellStatusBarUseCaseInfoText. Further public helpers build
 * print headers, footers and export captions from the work item context, switch grid modes, and
 * rewrite column value lists and formats. Dispose detaches the handlers and removes the registered
 * copy, print, export and panel targets and statuses from the context.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;


using Torderel.Framework.ActionModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.SettingsModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.EventModel;
using Torderel.Irw.Kernel.Streaming;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Messages;
using Torderel.Framework.Data;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{

    /// <summary>
    /// Kapselt die Aktionen und Datenquellen für Grids, die auf Bindungen basieren
    /// und aus einer UserControl<see cref="SmartPart"/> benutzt werden und fügt Status und Targets
    /// in die angegebene <see cref="Torderel.Framework.Windows.Controls.ExtendedGrid"/> hinzu.
    ///</summary> 
    public class GridListBrowserExtensions : IDisposable
    {
        #region Constants
        /// <summary>
        /// Presentation key that AddBelegLinkImageColumn passes to env.GetPresentation together
        /// with Common; the returned image marks rows whose link column holds a value above zero.
        /// </summary>
        internal const string DigiBeleglink = "Torderel.Irw.Common.DigiBeleg.Beleglink";
        public const string Common = "Irw.ApplicationComponents.Common.ResourceData";
        /// <summary>
        /// Passed unchanged to env.VerifyNukoLock in CanCustomDefaultGridSettings; the result
        /// decides whether the custom default settings action is visible.
        /// </summary>
        private const string Nukoid = "0703";
        #endregion Constants

        #region Fields
        /// <summary>
        /// Created by InitializeActionSubSystem on the view's action context level. It holds this
        /// object's action targets and statuses, and Dispose deactivates it and removes it from
        /// that level.
        /// </summary>
        private IActionContext actionContext;
        private IActionContextLevel actionContextLevel;
        private IActionManager actionManager;
        private IActionSourceHost actionSourceHost;
        /// <summary>
        /// Row count from the last All or RowsCount refresh. It is kept so that a SelectedRowsCount
        /// or AdditionalStatusInfo refresh can rebuild the text without recounting. A negative
        /// value makes SendStatusbarText send an empty text.
        /// </summary>
        private int countAllRowsStatus;
        /// <summary>
        /// Selected row count from the last All or SelectedRowsCount refresh; it is reused
        /// unchanged by the other refresh kinds.
        /// </summary>
        private int countSelectedRowsStatus;
        /// <summary>
        /// Set when UpdateStatusbarText becomes true while no view is known;
        /// InitializeActionContext performs the registration once it finds a view.
        /// </summary>
        private bool delayedRegisterToUpdateStatusbarText;
        private ExtendedGrid extendedGrid;
        private object gridExporter;
        /// <summary>
        /// Set only at the end of a successful InitializeActionContext, so any later ParentChanged
        /// call returns at once.
        /// </summary>
        private bool isActionContextInitialized;
        /// <summary>
        /// Set first thing in Dispose; IsViewDisposed includes it, so the action handlers stop as
        /// soon as disposal starts.
        /// </summary>
        private bool isDisposed;
        private IListBrowserSmartPart listBrowser;
        /// <summary>
        /// Search smart part whose SimpleSearchTextChanged is observed. It is assigned only when
        /// the view's work item holds exactly one such part, and IsFiltered reads its text.
        /// </summary>
        private IGridSearchSmartPart searchSmartPart;
        /// <summary>
        /// Pending status bar work, merged by the event handlers and consumed in OnApplicationIdle.
        /// As an enum field it starts at All, the member with value 0, so the first idle pass after
        /// registration sends a full text.
        /// </summary>
        private StatusRefreshType statusRefreshType;
        private GridListBrowserUIMode uiMode;
        private bool updateStatusbarText;
        private UserControlBase view;
        /// <summary>
        /// Dynamic editor from the latest EditorInitialization event. Copy uses its selected text
        /// in FastEntry mode, and it is cleared when the editor control is disposed.
        /// </summary>
        private IDynamicControl fastEntryEditor;
        /// <summary>
        /// Null until CanCustomDefaultGridSettings first asks the environment; the answer is then
        /// cached for the lifetime of this object.
        /// </summary>
        private bool? isNukoId0703Allowed;
        /// <summary>
        /// Stream behind the current data source, if there is one. OnExtendedgridInitializeLayout
        /// subscribes to its count changes and ReleaseStreamedList unsubscribes from them.
        /// </summary>
        private IStreamedList streamedList;
        private GridPrintListType printListType;
        private string additionalStatusInfo;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Wraps the grid of a list browser smart part. Only this constructor sets listBrowser,
        /// which the search panel actions, the Enter/Leave route updates, the UI mode search
        /// settings and the parent-change retry on the smart part's control depend on.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0" ) ]
        public GridListBrowserExtensions(IListBrowserSmartPart listBrowserSmartPart)
        {
            Guard.ArgumentNotNull(listBrowserSmartPart, "listBrowserSmartPart");

            listBrowser = listBrowserSmartPart;
            Initialize(listBrowser.PlatformGrid as ExtendedGrid);
        }

        /// <summary>
        /// Wraps a bare grid. Without a list browser the search panel actions report inactive, and
        /// a missing parent is watched on the grid itself.
        /// </summary>
        public GridListBrowserExtensions(ExtendedGrid extendedGridControl)
        {
            Initialize(extendedGridControl);
        }

        /// <summary>
        /// Grid events are attached before the action context is attempted, so keyboard, print and
        /// editor handling work even while the action context still waits for a parent view.
        /// </summary>
        private void Initialize(ExtendedGrid extendedGridControl)
        {
            extendedGrid = extendedGridControl;
            AttachExtendedGridEvents();
            InitializeActionContext(false);
            // Defaults to true, so GetPrintHeader asks the application-specific service for header
            // text unless a caller turns this off.
            PrintBereichInfo = true;
            extendedGrid.PromptInterval = 300;
        }

        /// <summary>
        /// onParentChanged is false for the call made during construction, which checks whether a
        /// parent exists yet. It is true when the call comes from OnParentChanged, which skips
        /// those checks and looks up the view directly.
        /// </summary>
        private void InitializeActionContext(bool onParentChanged)
        {
            if (isActionContextInitialized)
            {
                return;
            }

            // Normalerweise ist der Parent bereits initialisiert - falls doch nicht, dann warten, bis es soweit ist.
            // Es könnte natürlich aber auch sein, dass der Parent das evtl. nie mehr wird.
            if (!onParentChanged)
            {
                // With a list browser whose control has no parent, this subscribes to
                // ParentChanged but still tries the view lookup below. A bare parentless grid
                // instead subscribes and returns, so it waits for the event.
                if (listBrowser != null)
                {
                    UserControl platformObject = listBrowser.PlatformObject as UserControl;
                    if (platformObject != null && platformObject.Parent == null)
                    {
                        platformObject.ParentChanged += OnParentChanged;
                    }
                }
                else if (extendedGrid != null && extendedGrid.Parent == null)
                {
                    extendedGrid.ParentChanged += OnParentChanged;
                    return;
                }
            }
            // When no view is found, isActionContextInitialized stays false, and a later
            // ParentChanged event runs this method again.
            view = UserControlBase.GetParentSmartPart(extendedGrid);

            if (view == null)
            {
                // Parent ist keine View.
                return;
            }
            // The order of these steps matters. The view events come first. The action subsystem
            // needs view.WorkItem. The handlers need actionSourceHost, actionManager and
            // actionContext. The postponed status bar registration needs the view for
            // EventInspector.
            AttachViewEvents();
            InitializeActionSubSystem();
            AddActionHandlers();
            if (delayedRegisterToUpdateStatusbarText)
            {
                RegisterToUpdateStatusbarText();
            }

            isActionContextInitialized = true;
        }

        /// <summary>
        /// Chooses the action context level, fetches the action manager and source host from the
        /// view's work item services, and opens a new context on that level for this object.
        /// </summary>
        private void InitializeActionSubSystem()
        {
            string actionContextLevelKey = "View";
            AttributeCollection attributes = TypeDescriptor.GetAttributes(view);
            // Only the first ActionContextAttribute on the view counts, because the loop breaks
            // after it. Without such an attribute the level key stays "View".
            foreach (ActionContextAttribute actionContextKeyAttribute in attributes.OfType<ActionContextAttribute>())
            {
                actionContextLevelKey = actionContextKeyAttribute.ActionContextLevelKey;
                break;
            }
            actionManager = view.WorkItem.Services.Get<IActionManager>();
            actionSourceHost = view.WorkItem.Services.Get<IActionSourceHost>();
            actionContextLevel = actionManager.GetActionContextLevel(actionContextLevelKey);
            actionContext = actionContextLevel.AddNewActionContext();
        }
        #endregion Constructor

        #region Add Handlers
        /// <summary>
        /// Registers the copy, print, export, group panel, search and custom default settings
        /// actions. Each group below follows one pattern, so a new action can be added by copying a
        /// block and adding its removal to Dispose.
        /// </summary>
        private void AddActionHandlers()
        {
            AddCopyActionHandlers();

            AddPrintActionHandlers();

            AddExcelExportActionHandlers();

            AddGroupByBoxActionHandlers();

            AddSearchAreaActionHandlers();

            AddCustomDefaultGridSettingsActionHandler();
        }

        /// <summary>
        /// For each key the action source and the action are created only if the host or manager
        /// lacks them. The target and status are then added to this context with this object as
        /// owner. A command or status query is attached only when none exists yet, so a repeated
        /// registration does not stack handlers.
        /// </summary>
        private void AddCopyActionHandlers()
        {
            // CopyAllRows
            if (actionSourceHost.GetActionSource("Torderel.Irw.Common.CopyAllRows") == null)
            {
                actionSourceHost.AddNewActionSource("Torderel.Irw.Common.CopyAllRows");
            }

            if (actionManager.GetAction("Torderel.Irw.Common.CopyAllRows") == null)
            {
                actionManager.AddNewAction("Torderel.Irw.Common.CopyAllRows");
            }

            IActionTarget actionTarget = actionContext.AddNewActionTarget("Torderel.Irw.Common.CopyAllRows", "Torderel.Irw.Common.CopyAllRows", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnCopyAll));
            }

            IActionStatus actionStatus = actionContext.AddNewActionStatus("Torderel.Irw.Common.CopyAllRows", "Torderel.Irw.Common.CopyAllRows", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanCopyAll));
            }

            // CopySelectedRows
            if (actionSourceHost.GetActionSource("Torderel.Irw.Common.CopySelectedRows") == null)
            {
                actionSourceHost.AddNewActionSource("Torderel.Irw.Common.CopySelectedRows");
            }

            if (actionManager.GetAction("Torderel.Irw.Common.CopySelectedRows") == null)
            {
                actionManager.AddNewAction("Torderel.Irw.Common.CopySelectedRows");
            }

            actionTarget = actionContext.AddNewActionTarget("Torderel.Irw.Common.CopySelectedRows", "Torderel.Irw.Common.CopySelectedRows", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnCopySelection));
            }

            actionStatus = actionContext.AddNewActionStatus("Torderel.Irw.Common.CopySelectedRows", "Torderel.Irw.Common.CopySelectedRows", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanCopySelection));
            }

            // CopyRow
            if (actionSourceHost.GetActionSource("Torderel.Irw.Common.CopyRow") == null)
            {
                actionSourceHost.AddNewActionSource("Torderel.Irw.Common.CopyRow");
            }

            if (actionManager.GetAction("Torderel.Irw.Common.CopyRow") == null)
            {
                actionManager.AddNewAction("Torderel.Irw.Common.CopyRow");
            }

            // CopyRow copies the selected rows as CopySelectedRows does, under its own action key.
            actionTarget = actionContext.AddNewActionTarget("Torderel.Irw.Common.CopyRow", "Torderel.Irw.Common.CopySelectedRows", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnCopyRow));
            }

            actionStatus = actionContext.AddNewActionStatus("Torderel.Irw.Common.CopyRow", "Torderel.Irw.Common.CopySelectedRows", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanCopyRow));
            }
        }

        /// <summary>
        /// Registers PrintList. Its status query CanPrintList also requires the File.Print lock to
        /// pass.
        /// </summary>
        private void AddPrintActionHandlers()
        {
            // PrintList
            if (actionSourceHost.GetActionSource("Torderel.Irw.Common.PrintList") == null)
            {
                actionSourceHost.AddNewActionSource("Torderel.Irw.Common.PrintList");
            }

            if (actionManager.GetAction("Torderel.Irw.Common.PrintList") == null)
            {
                actionManager.AddNewAction("Torderel.Irw.Common.PrintList");
            }

            IActionTarget actionTarget = actionContext.AddNewActionTarget("Torderel.Irw.Common.PrintList", "Torderel.Irw.Common.PrintList", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnPrintList));
            }

            IActionStatus actionStatus = actionContext.AddNewActionStatus("Torderel.Irw.Common.PrintList", "Torderel.Irw.Common.PrintList", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanPrintList));
            }
        }

        /// <summary>
        /// Registers the export action. The command checks CanExportToExcel again before it exports
        /// anything.
        /// </summary>
        private void AddExcelExportActionHandlers()
        {
            // ExportToExcel
            if (actionSourceHost.GetActionSource("Torderel.Irw.Common.GridPassToExcel") == null)
            {
                actionSourceHost.AddNewActionSource("Torderel.Irw.Common.GridPassToExcel");
            }

            if (actionManager.GetAction("Torderel.Irw.Common.GridPassToExcel") == null)
            {
                actionManager.AddNewAction("Torderel.Irw.Common.GridPassToExcel");
            }

            IActionTarget actionTarget = actionContext.AddNewActionTarget("Torderel.Irw.Common.GridPassToExcel", "Torderel.Irw.Common.GridPassToExcel", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnExportToExcel));
            }

            IActionStatus actionStatus = actionContext.AddNewActionStatus("Torderel.Irw.Common.GridPassToExcel", "Torderel.Irw.Common.GridPassToExcel", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanExportToExcel));
            }
        }

        /// <summary>
        /// Registers the group panel toggle. Its status reports the grid's GroupByBoxVisible as the
        /// checked state.
        /// </summary>
        private void AddGroupByBoxActionHandlers()
        {
            // GroupByBox
            if (actionSourceHost.GetActionSource("View.GroupPanel") == null)
            {
                actionSourceHost.AddNewActionSource("View.GroupPanel");
            }

            if (actionManager.GetAction("View.GroupPanel") == null)
            {
                actionManager.AddNewAction("View.GroupPanel");
            }

            IActionTarget actionTarget = actionContext.AddNewActionTarget("View.GroupPanel", "View.GroupPanel", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnGroupByBox));
            }

            IActionStatus actionStatus = actionContext.AddNewActionStatus("View.GroupPanel", "View.GroupPanel", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanGroupByBox));
            }
        }

        /// <summary>
        /// Registers two keys, View.SearchPanel and the SuchenToolItem key. Both bind OnSearchArea
        /// and CanSearchArea, so they toggle and report the same listBrowser.IsSearchVisible.
        /// </summary>
        private void AddSearchAreaActionHandlers()
        {
            // SearchBox
            if (actionSourceHost.GetActionSource("View.SearchPanel") == null)
            {
                actionSourceHost.AddNewActionSource("View.SearchPanel");
            }

            if (actionManager.GetAction("View.SearchPanel") == null)
            {
                actionManager.AddNewAction("View.SearchPanel");
            }

            IActionTarget actionTarget = actionContext.AddNewActionTarget("View.SearchPanel", "View.SearchPanel", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnSearchArea));
            }

            IActionStatus actionStatus = actionContext.AddNewActionStatus("View.SearchPanel", "View.SearchPanel", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanSearchArea));
            }

            // SearchButton
            if (actionSourceHost.GetActionSource("Torderel.Irw.Common.Bearbeiten.SuchenToolItem") == null)
            {
                actionSourceHost.AddNewActionSource("Torderel.Irw.Common.Bearbeiten.SuchenToolItem");
            }

            if (actionManager.GetAction("Torderel.Irw.Common.Bearbeiten.SuchenToolItem") == null)
            {
                actionManager.AddNewAction("Torderel.Irw.Common.Bearbeiten.SuchenToolItem");
            }

            actionTarget = actionContext.AddNewActionTarget("Torderel.Irw.Common.Bearbeiten.SuchenToolItem", "Torderel.Irw.Common.Bearbeiten.SuchenToolItem", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnSearchArea));
            }

            actionStatus = actionContext.AddNewActionStatus("Torderel.Irw.Common.Bearbeiten.SuchenToolItem", "Torderel.Irw.Common.Bearbeiten.SuchenToolItem", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanSearchArea));
            }
        }

        /// <summary>
        /// Registers the custom default settings action. Its visibility comes from
        /// CanCustomDefaultGridSettings, not from VerifyActionStatus.
        /// </summary>
        private void AddCustomDefaultGridSettingsActionHandler()
        {
            // CustomDefaultGridSettings
            if (actionSourceHost.GetActionSource("Torderel.Irw.Common.CustomDefaultGridSettings") == null)
            {
                actionSourceHost.AddNewActionSource("Torderel.Irw.Common.CustomDefaultGridSettings");
            }

            if (actionManager.GetAction("Torderel.Irw.Common.CustomDefaultGridSettings") == null)
            {
                actionManager.AddNewAction("Torderel.Irw.Common.CustomDefaultGridSettings");
            }

            IActionTarget actionTarget = actionContext.AddNewActionTarget("Torderel.Irw.Common.CustomDefaultGridSettings", "Torderel.Irw.Common.CustomDefaultGridSettings", this);
            if (actionTarget.Commands.Count == 0)
            {
                actionTarget.AddNewCommand(new CommandExecuter(OnCustomDefaultGridSettings));
            }

            IActionStatus actionStatus = actionContext.AddNewActionStatus("Torderel.Irw.Common.CustomDefaultGridSettings", "Torderel.Irw.Common.CustomDefaultGridSettings", this);
            if (actionStatus.CommandStatuses.Count == 0)
            {
                actionStatus.AddNewCommandStatus(new CommandStatusQueryExecuter(CanCustomDefaultGridSettings));
            }
        }
        #endregion Add Handlers

        #region Action-Methods
        /// <summary>
        /// Passes true so the parent checks are skipped. If the view still cannot be found, the
        /// method returns again without setting the initialized flag.
        /// </summary>
        private void OnParentChanged(object sender, EventArgs e)
        {
            InitializeActionContext(true);
        }

        /// <summary>
        /// Raised by the view when it rebuilds routes. Routes are updated with this object as
        /// owner, and then the status is queried so enabled and checked states follow. Nothing
        /// happens while no context was created.
        /// </summary>
        private void OnUserControlBaseUpdatingActionStatusAndActionTargetRoutes(object sender, EventArgs e)
        {
            if (actionContext == null)
            {
                return;
            }
            actionManager.UpdateActionStatusRoutes(this);
            actionManager.UpdateActionTargetRoutes(this);
            actionManager.QueryStatus(this);
        }

        /// <summary>
        /// Removes the context from its level when the view asks for it. The fields keep their
        /// references, and Dispose checks them again later.
        /// </summary>
        private void OnUserControlBaseRemoveActionContext(object sender, EventArgs e)
        {
            if (actionContext == null || actionContextLevel == null)
            {
                return;
            }
            actionContextLevel.RemoveActionContext(actionContext);
        }

        /// <summary>
        /// Deactivates without removing; the context stays registered in its level.
        /// </summary>
        private void OnUserControlBaseDeactivateActionContext(object sender, EventArgs e)
        {
            if (actionContext == null)
            {
                return;
            }
            actionContext.Deactivate();
        }

        /// <summary>
        /// The view announces its disposal, and this object detaches from the grid and the view
        /// through Dispose.
        /// </summary>
        private void OnUserControlBaseIsDisposing(object sender, EventArgs e)
        {
            Dispose();
        }
        #endregion Action-Methods

        #region Public Methods

        /// <summary>
        /// Stellt den Bediengrad der Liste ein.
        /// Wird dieser hochgestellt, dann wird die Gruppierung deaktiviert und ein Hilfsstatustext gezeigt <see cref=" ExtendedGrid.ShowPromptLargeAmountOfData"/>.
        ///</summary> 
        public GridListBrowserUIMode UIMode
        {
            // The setter goes through UIModeChanged, which reapplies the grid and search settings
            // only when the mode actually changes.
            get { return uiMode; }
            set
            {
                UIModeChanged(value);
            }
        }

        /// <summary>
        /// Steuert, ob die Liste nach Datenänderungen Informationen über Anzahl, Filterung und Selektion der Zeilen in der Statusleiste anzeigt.
        /// </summary> 
        public bool UpdateStatusbarText
        {
            get { return updateStatusbarText; }
            set
            {
                if (updateStatusbarText == value)
                {
                    return;
                }
                updateStatusbarText = value;

                // Without a grid only the flag is stored; no events are attached or detached.
                if (extendedGrid != null)
                {
                    // Without a view, the registration is postponed and InitializeActionContext
                    // completes it. Setting false detaches the status bar events and cancels a
                    // postponed registration.
                    if ((view == null) && (value == true))
                    {
                        delayedRegisterToUpdateStatusbarText = true;
                        return;
                    }
                    if (value)
                    {
                        RegisterToUpdateStatusbarText();
                    }
                    else
                    {
                        delayedRegisterToUpdateStatusbarText = false;
                        DetachStatusbarEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Counts as filtered when the single observed search part holds text that is neither empty
        /// nor equal to its Prompt value. Otherwise it is filtered only when the grid's filter
        /// collection is not empty.
        /// </summary>
        private bool IsFiltered
        {
            get
            {
                if (searchSmartPart != null && !string.IsNullOrEmpty(searchSmartPart.SearchText) &&
                    !string.Equals(searchSmartPart.SearchText, searchSmartPart.Prompt))
                {
                    return true;
                }
                else
                {
                    return extendedGrid.GetFilter().Count > 0;
                }
            }
        }
        /// <summary>
        /// Enthält den Zusatztext für die Statusleiste.
        /// Der Zusatztext wird an den Statustext angehängt.
        /// </summary> 
        public string AdditionalStatusInfo
        {
            get { return additionalStatusInfo; }
            set
            {
                if (additionalStatusInfo == value)
                {
                    return;
                }
                additionalStatusInfo = value;
                // Only a pending None is raised to AdditionalStatusInfo. Every other pending kind
                // already rebuilds a text that includes AdditionalStatusInfo, and lowering it
                // would drop the recount it asked for.
                if (statusRefreshType == StatusRefreshType.None)
                {
                    statusRefreshType = StatusRefreshType.AdditionalStatusInfo;
                }
            }
        }

        /// <summary>
        /// Clears the postponed flag first, so InitializeActionContext does not register a second
        /// time.
        /// </summary>
        private void RegisterToUpdateStatusbarText()
        {
            delayedRegisterToUpdateStatusbarText = false;
            AttachStatusbarEvents();
        }

        /// <summary>
        /// A new layout asks for a full refresh. The old stream hook is dropped before the new data
        /// source is examined.
        /// </summary>
        private void OnExtendedgridInitializeLayout(object sender, EventArgs e)
        {
            statusRefreshType = StatusRefreshType.All;
            ReleaseStreamedList();
            //Bei einer streamedList auf Änderungen der Zeilenanzahl reagieren.
            if (extendedGrid.DataSource != null)
            {
                // A stream is found only through the chain BindingSource, then ExtendedDataSource,
                // then VirtualList as IStreamedList. Any other source leaves streamedList null,
                // and the row count then comes from VisibleDataRowCount.
                BindingSource ds = extendedGrid.DataSource as BindingSource;
                if (ds != null)
                {
                    ExtendedDataSource eds = ds.DataSource as ExtendedDataSource;
                    if (eds != null)
                    {
                        streamedList = eds.VirtualList as Torderel.Irw.Kernel.Streaming.IStreamedList;
                        if (streamedList != null)
                        {
                            streamedList.AddCountChangedEventHandler(OnStreamedListCountChanged);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites whatever is pending with RowsCount, so the next idle pass recounts all rows.
        /// </summary>
        private void OnStreamedListCountChanged(object sender, VirtualListCountChangedEventArgs e)
        {
            statusRefreshType = StatusRefreshType.RowsCount;
        }

        private void OnExtendedGridDataSourceChanged(object sender, EventArgs e)
        {
            statusRefreshType = StatusRefreshType.All;
        }

        /// <summary>
        /// The filtered marker depends on the search text, so a pending SelectedRowsCount,
        /// AdditionalStatusInfo or None becomes All. All stays All, and a pending RowsCount is left
        /// as it is.
        /// </summary>
        private void OnSimpleSearchTextChanged(object sender, DataEventArgs<string> e)
        {
            switch (statusRefreshType)
            {
                case StatusRefreshType.All:
                    return;
                case StatusRefreshType.SelectedRowsCount:
                case StatusRefreshType.AdditionalStatusInfo:
                case StatusRefreshType.None:
                    statusRefreshType = StatusRefreshType.All;
                    return;
            }
        }

        /// <summary>
        /// Merges the selection change into the pending work. For example, None becomes
        /// SelectedRowsCount, while a pending RowsCount becomes All because both counts are now
        /// stale.
        /// </summary>
        private void OnExtendedSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (statusRefreshType)
            {
                case StatusRefreshType.All:
                    return;
                case StatusRefreshType.AdditionalStatusInfo:
                case StatusRefreshType.None:
                    statusRefreshType = StatusRefreshType.SelectedRowsCount;
                    return;
                case StatusRefreshType.RowsCount:
                    statusRefreshType = StatusRefreshType.All;
                    return;
                case StatusRefreshType.SelectedRowsCount:
                    return;
            }
        }

        /// <summary>
        /// Grid filter changes alter both the visible count and the filtered marker, so a full
        /// refresh is requested.
        /// </summary>
        private void OnExtendedGridFilterChanged(object sender, EventArgs e)
        {
            statusRefreshType = StatusRefreshType.All;
        }

        /// <summary>
        /// Published under this topic with global scope. SendStatusbarText raises it with
        /// view.WorkItem as the sender.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.ChangeShellStatusBarUseCaseInfoText", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> ChangeShellStatusBarUseCaseInfoText;


        /// <summary>
        /// Runs on every WinForms idle pass while the status bar events are attached; with nothing
        /// pending it returns immediately.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (statusRefreshType == StatusRefreshType.None)
            {
                return;
            }

            // Kept as a snapshot. If an event raised during SendStatusbarText records new pending
            // work, the flag differs afterwards and is left in place for the next idle pass
            // instead of being reset.
            StatusRefreshType statusRefreshTypeIn = statusRefreshType;

            SendStatusbarText(statusRefreshType);

            // Wenn sich der Status in SendStatusbarText nicht geändert hat, dann reset
            if (statusRefreshTypeIn == statusRefreshType)
            {
                //Reset
                statusRefreshType = StatusRefreshType.None;
            }
        }

        /// <summary>
        /// Rebuilds only what refreshType asks for, then publishes the text. It stops when nothing
        /// is pending, when the grid has no owner work item, or when the view or this object is
        /// disposed.
        /// </summary>
        private void SendStatusbarText(StatusRefreshType refreshType)
        {
            if (refreshType == StatusRefreshType.None || IsGridDestroyed || IsViewDisposed)
            {
                return;
            }


            // Grid ist in einem UseCase, also Infos posten.
            WorkItemBase workItem = extendedGrid.OwnerWorkItem as WorkItemBase;

            // An owner that is not a WorkItemBase does not stop the update; only a WorkItemBase
            // whose use case is inactive suppresses it.
            if (workItem != null && (!workItem.IsUseCaseActive))
            {
                return;
            }

            string statusText = string.Empty;

            // In LargeAmountOfData mode a fixed resource text replaces the count text, and a full
            // refresh then skips both recounts.
            if (this.UIMode == GridListBrowserUIMode.LargeAmountOfData)
            {
                statusText = Properties.LocalizableResources.GLBExtensions_StatusText_LargeAmountOfData;
            }

            // Example: with an empty statusText, All recounts both values. RowsCount recounts only
            // the rows, whatever statusText holds. SelectedRowsCount recounts only the selection,
            // in the block below. AdditionalStatusInfo recounts nothing and reuses the cached
            // counts.
            if ((string.IsNullOrEmpty(statusText) && refreshType == StatusRefreshType.All) || refreshType == StatusRefreshType.RowsCount)
            {
                if (streamedList != null)
                {
                    // A streamed list reports its own Count, which can differ from the rows the
                    // grid currently shows.
                    countAllRowsStatus = streamedList.Count;
                }
                else
                {
                    countAllRowsStatus = extendedGrid.VisibleDataRowCount;
                }
            }
            if ((string.IsNullOrEmpty(statusText) && refreshType == StatusRefreshType.All) || refreshType == StatusRefreshType.SelectedRowsCount)
            {
                countSelectedRowsStatus = 0;
                if (extendedGrid.Selection != null && extendedGrid.Selection.Rows != null)
                {
                    countSelectedRowsStatus = extendedGrid.Selection.Rows.Count;
                }
            }

            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler<DataEventArgs<string>> changeShellStatusBarUseCaseInfoText = ChangeShellStatusBarUseCaseInfoText;
            if (changeShellStatusBarUseCaseInfoText != null)
            {
                string statusBarText;
                if (!string.IsNullOrEmpty(statusText))
                {
                    // The fixed text and AdditionalStatusInfo are joined by a single space; a null
                    // AdditionalStatusInfo formats as empty.
                    statusBarText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", statusText, AdditionalStatusInfo);
                }
                else
                {
                    if (countAllRowsStatus < 0)
                    {
                        statusBarText = string.Empty;
                    }
                    else
                    {
                        string filtered = IsFiltered ? Properties.LocalizableResources.GLBExtensions_StatusText_IsFiltered : string.Empty;
                        // The resource format gets the total count, the filtered marker or an
                        // empty string, the selected count and AdditionalStatusInfo, in that order
                        // of placeholders.
                        statusBarText = string.Format(CultureInfo.CurrentCulture, Properties.LocalizableResources.GLBExtensions_StatusText_Default,
                                                        countAllRowsStatus, filtered, countSelectedRowsStatus, AdditionalStatusInfo
                                                        );
                    }
                }
                // WinForms treats a single ampersand in display text as a mnemonic marker, so each
                // one is doubled; for example "A&B" becomes "A&&B" and shows as "A&B".
                if (statusBarText.Contains("&"))
                {
                    statusBarText = statusBarText.Replace("&", "&&");
                }
                changeShellStatusBarUseCaseInfoText(view.WorkItem, new DataEventArgs<string>(statusBarText));
            }
        }
        #endregion Public Methods

        #region UseCase-Methods
        /// <summary>
        /// Saves GridMode, HeaderClickAction and SimpleSearchProvider into a GridModeStore for
        /// ResetToStore, then sets GridMode.Loaded and single-column sorting. The provider is
        /// replaced only when one is given; null keeps the current one.
        /// </summary>
        public GridModeStore SwitchToVirtualMode(ISimpleSearchProvider simpleSearchProvider)
        {
            GridModeStore gridModeStore = new GridModeStore();
            gridModeStore.GridMode = extendedGrid.GridMode;
            gridModeStore.HeaderClickAction = extendedGrid.HeaderClickAction;
            gridModeStore.SimpleSearchProvider = extendedGrid.SimpleSearchProvider;

            extendedGrid.GridMode = GridMode.Loaded;
            extendedGrid.HeaderClickAction = GridHeaderClickAction.SortSingle;
            if (simpleSearchProvider != null)
            {
                extendedGrid.SimpleSearchProvider = simpleSearchProvider;
            }
            return gridModeStore;
        }

        /// <summary>
        /// Saves the same three settings, then sets GridMode.Default, sort-and-move on header
        /// click, and no simple search provider.
        /// </summary>
        public GridModeStore SwitchToDefaultMode()
        {
            GridModeStore gridModeStore = new GridModeStore();
            gridModeStore.GridMode = extendedGrid.GridMode;
            gridModeStore.HeaderClickAction = extendedGrid.HeaderClickAction;
            gridModeStore.SimpleSearchProvider = extendedGrid.SimpleSearchProvider;

            extendedGrid.GridMode = GridMode.Default;
            extendedGrid.HeaderClickAction = GridHeaderClickAction.SortSingleAndMove;
            extendedGrid.SimpleSearchProvider = null;
            return gridModeStore;
        }

        /// <summary>
        /// A null store is ignored; otherwise the three saved settings are written back in the
        /// order they were saved.
        /// </summary>
        public void ResetToStore(GridModeStore gridModeStore)
        {
            if (gridModeStore==null)
            {
                return;   
            }
            extendedGrid.GridMode = gridModeStore.GridMode;
            extendedGrid.HeaderClickAction = gridModeStore.HeaderClickAction;
            extendedGrid.SimpleSearchProvider = gridModeStore.SimpleSearchProvider;
        }

        /// <summary>
        /// Überträgt eine Änderung der Zeilenanzahl der virtuellen Liste auf die Datenquelle.
        /// </summary>
        public static void ActivateEventArgs(ExtendedDataSource extendedDataSource, VirtualListCountChangedEventArgs args)
        {
            // Carries a change in the virtual list's row count over to the data source. Null
            // arguments are ignored. Undefined and unknown actions throw before the cached values
            // are reset.
            if (extendedDataSource == null || args == null)
            {
                return;
            }

            switch (args.Action)
            {
                case VirtualListCountChangedAction.Add:
                    // Inserts one row for each index from StartIndex up to StartIndex + RowCount -
                    // 1. For example, StartIndex 10 and RowCount 3 insert at 10, 11 and 12.
                    for (int newRow = args.StartIndex; newRow < args.StartIndex + args.RowCount; ++newRow)
                    {
                        try
                        {
                            extendedDataSource.Insert(newRow);
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            // If Insert rejects the index with ArgumentOutOfRangeException, the
                            // row count is first set to that index, and the insert is then retried
                            // once. A second failure is not caught.
                            extendedDataSource.SetRowCount(newRow);
                            extendedDataSource.Insert(newRow);
                        }
                    }
                    break;
                case VirtualListCountChangedAction.Reset:
                    // Reset does not insert rows; it only sets the row count to RowCount.
                    extendedDataSource.SetRowCount(args.RowCount);
                    break;
                case VirtualListCountChangedAction.Remove:
                    // Removes RowCount rows, always at StartIndex. For example, StartIndex 4 and
                    // RowCount 2 call RemoveDataRowAt(4) twice.
                    for (int i = 0; i < args.RowCount; ++i)
                    {
                        extendedDataSource.RemoveDataRowAt(args.StartIndex);
                    }
                    break;
                case VirtualListCountChangedAction.Undefined:
                    throw new InvalidOperationException("Undefined is not supported");
                default:
                    throw new InvalidOperationException("Unknown Action " + args.Action);
            }
            // Runs after each supported action so the source does not keep cached values from the
            // old row layout.
            extendedDataSource.ResetCachedValues();
        }

        /// <summary>
        /// Reads the current row count, sets it to 0, and then sets it back, for example 50, then
        /// 0, then 50. A null source is ignored.
        /// </summary>
        public static void PerformRequestRows(ExtendedDataSource extendedDataSource)
        {
            if (extendedDataSource == null)
            {
                return;
            }
            int rowCount = extendedDataSource.GetRowCount();
            extendedDataSource.SetRowCount(0);
            extendedDataSource.SetRowCount(rowCount);
        }

        /// <summary>
        /// Settings neu laden, wenn die Grids erweitert/verändert wurde.
        /// Die Settings werden aus dem Settingsmanager geholt und transformiert.
        /// </summary>
        /// <param name="currentKey">SettingsKey</param>
        /// <param name="obsoleteVersions">Sammlung alter SettingsVersions</param>
        public void LoadSettings(string currentKey, SettingsVersionCollection obsoleteVersions)
        {
            // Wraps the plain key in a SettingsVersion and uses the versioned overload.
            SettingsVersion currentVersion = new SettingsVersion(currentKey);
            LoadSettings(currentVersion, obsoleteVersions);
        }

        /// <summary>
        /// Settings neu laden, wenn die Grids erweitert/verändert wurde.
        /// Die Settings werden aus dem Settingsmanager geholt und transformiert.
        /// </summary>
        /// <param name="currentVersion">Aktueller SettingsVersion</param>
        /// <param name="obsoleteVersions">Sammlung alter SettingsVersions</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Message")]
        public void LoadSettings(SettingsVersion currentVersion, SettingsVersionCollection obsoleteVersions)
        {
            // Without a grid or an owner work item nothing is loaded, not even the universal
            // layout settings.
            if (extendedGrid == null || extendedGrid.OwnerWorkItem == null)
            {
                return;
            }
            ISettingsManager settingsManager = extendedGrid.OwnerWorkItem.Services.Get<ISettingsManager>();
            // UniversalLayoutGridSettings laden
            UniversalLayoutGridSettings universalLayoutGridSettings = SettingsControl.LoadUniversalLayoutGridSettings(settingsManager);
            extendedGrid.UniversalLayoutGridSettings = universalLayoutGridSettings;
            try
            {
                GridSettings gridSettings;

                // Old settings versions are transformed into the current one under the grid's
                // DefaultSettingsContextKey; a null result leaves the grid's settings untouched.
                gridSettings = GridSettingsTrafo.GetTransformedGridSettings(settingsManager, extendedGrid.DefaultSettingsContextKey,
                                                                            currentVersion, obsoleteVersions);
                if (gridSettings != null)
                {
                    extendedGrid.LoadSettings(extendedGrid, gridSettings);
                }
            }
            catch (Exception)
            {
                // Any exception during transformation or loading falls back to the stored default
                // settings, which are created when they are not present. The message key is then
                // shown to the user.
                LoadDefaultGridSettings(currentVersion, settingsManager);
                IMessageManager messageManager = extendedGrid.OwnerWorkItem.Services.Get<IMessageManager>();
                messageManager.Show(extendedGrid.OwnerWorkItem, "Torderel.Irw.Basis.60000");
            }
        }

        /// <summary>
        /// Builds a collection holding one GridSettingsVersion for the old key, with each column
        /// change added in array order. The guards reject an empty key and a null array.
        /// </summary>
        public static SettingsVersionCollection CreateSettingsVersionCollection(string oldKeySettingsKey,
                                                                                  params ColumnSettingsChangeInformation[] columns)
        {
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNullOrEmptyString(oldKeySettingsKey, "Settings key missing.");
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(columns, "Column settings missing.");
            GridSettingsVersion gridSettingsVersion = new GridSettingsVersion(oldKeySettingsKey);

            columns.ForEach(gridSettingsVersion.AddColumnSettingsChangeInformation);
            return new SettingsVersionCollection { gridSettingsVersion };
        }

        /// <summary>
        /// Stellt ein wie ausgegeben werden soll. 
        /// Bei GridPrintListType.Grid wird direkt ausgedruckt. Bei GridPrintListType.Rdl wird die entsprechende Gridansicht/Aktion gestartet.
        /// </summary>
        public GridPrintListType GridPrintListType
        {
            get { return printListType; }
            set { printListType = value; }
        }
        ///<summary>
        /// Gibt den Titel in der Überschrift des Ausdrucks an.
        ///</summary> 
        public string PrintTitle { get; set; }
        ///<summary>
        /// Enthält die zusätzlichen Informationen in der Fußzeile des Ausdrucks.
        ///</summary> 
        public string PrintAdditionalFooterInfo { get; set; }
        /// <summary>
        /// Zeigt, ob der Bereich des geöffneten Mandanten im Druck angezeigt wird.
        /// </summary>
        public bool PrintBereichInfo { get; set; }
        /// <summary>
        /// Steuert, ob der erweiterte Mandantenname gedruckt wird.
        /// Ist dieser leer, wird der Mandantenname gedruckt.
        /// </summary>
        public bool PrintClientNameExtended { get; set; } 
        /// <summary>
        /// Druckt die Liste mit dem angegebenen Titel.
        /// </summary>
        /// <param name="title">
        /// Titel, der gedruckt wird.
        /// </param>
        public void PrintList(string title)
        {
            // Prints with an empty additional footer text.
            PrintList(title, String.Empty);
        }

        /// <summary>
        /// Druckt die Liste mit dem angegebenen Titel und der angegebenen Fußzeile.
        /// </summary>
        /// <param name="title">
        /// Titel, der gedruckt wird.
        /// </param>
        public void PrintList(string title, string additionalFooterInfoText)
        {
            // GetPrintHeader also runs InitializePrintList, which writes the program, identifier
            // and result names onto the grid before Print is called.
            PrintPageHeaderFooter header = GetPrintHeader(title);

            PrintPageHeaderFooter footer = GetPrintFooter(additionalFooterInfoText);

            extendedGrid.Print(header, footer, GridPrintMode.WYSIWYG);
        }

        ///<summary>
        /// Bereitet die Überschrift auf Basis der angegebenen Werte vor.
        ///</summary> 
        /// <param name="title">Titel</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Torderel.Framework.Windows.Controls.PrintPageHeaderFooter.#ctor(System.String)")]
        public PrintPageHeaderFooter GetPrintHeader(string title)
        {
            // Without an owner work item the header text is a single space; the normal path starts
            // from that same text.
            if (extendedGrid == null || extendedGrid.OwnerWorkItem == null)
            {
                return new PrintPageHeaderFooter(" ");
            }
            PrintPageHeaderFooter result = new PrintPageHeaderFooter(" ");

            InitializePrintList(title);
            // The service gets the top-level work item's context, not the context of the grid's
            // own work item. The text stays a single space when the owner is not a WorkItemBase or
            // the service is missing.
            if (this.PrintBereichInfo)
            {
                WorkItemBase workItem = extendedGrid.OwnerWorkItem as WorkItemBase;
                if (workItem != null)
                {
                    IAppSpecificGridListBrowserExtensionsService serv = workItem.Services.Get<IAppSpecificGridListBrowserExtensionsService>();
                    if (serv != null)
                    {
                        result.Text = serv.GetPrintListHeaderAdditionalInfo(workItem.TopLevelWorkItem.Context);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Bereitet die Liste zum Print anhand des übergebenen Titels vor.
        /// </summary>
        /// <param name="title">Titel f. Ausdruck und Export</param>
        public void InitializePrintList(string title)
        {
            // Sets the grid's NameOfProgram, NameOfIdentifier and NameOfResult for printing and
            // export. When the environment or the work item is missing it returns without changing
            // them, so earlier values remain.
            if (extendedGrid == null || extendedGrid.OwnerWorkItem == null)
            {
                return;
            }
            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();

            if (env == null)
            {
                return;
            }

            WorkItemBase workItem = extendedGrid.OwnerWorkItem as WorkItemBase;
            if (workItem == null)
            {
                return;
            }

            // NameOfProgram becomes the product name and the product version, joined by one space.
            StringBuilder nameOfProgram = new StringBuilder(env.GetProductName());
            nameOfProgram.Append(" ");
            nameOfProgram.Append(env.GetProductVersion());

            extendedGrid.NameOfProgram = nameOfProgram.ToString();
            StringBuilder nameOfIdentifier = new StringBuilder();
            // The identifier is Consult/Client/CalendarYearOfWjBegin, formatted with the invariant
            // culture, followed by a CR LF line break and then the client name when there is one.
            nameOfIdentifier.Append(workItem.Context.Consult.ToString(CultureInfo.InvariantCulture));
            nameOfIdentifier.Append("/");
            nameOfIdentifier.Append(workItem.Context.Client.ToString(CultureInfo.InvariantCulture));
            nameOfIdentifier.Append("/");
            nameOfIdentifier.Append(workItem.Context.CalendarYearOfWjBegin.ToString(CultureInfo.InvariantCulture));           
            nameOfIdentifier.Append("\r\n");
            // ClientNameExtended is used only when PrintClientNameExtended is true and it is not
            // empty; otherwise ClientName is used.
            string clientName = this.PrintClientNameExtended && !string.IsNullOrEmpty(workItem.Context.ClientNameExtended) ? workItem.Context.ClientNameExtended : workItem.Context.ClientName;
            if (!string.IsNullOrEmpty(clientName))
            {
                nameOfIdentifier.Append(clientName);
            }
            extendedGrid.NameOfIdentifier = nameOfIdentifier.ToString();
            extendedGrid.NameOfResult = title;
        }

        /// <summary>
        /// Gibt den für die Liste relevanten Druckfooter zurück.
        /// </summary>
        public PrintPageHeaderFooter GetPrintFooter()
        {
            return GetPrintFooter(String.Empty);
        }

        /// <summary>
        /// Gibt den für die Liste relevanten Druckfooter mit dem angegebenen zusätzlichen Infotext zurück.
        /// </summary>
        public PrintPageHeaderFooter GetPrintFooter(string additionalInfoText)
        {
            // The footer text is right-aligned. Without an environment or a WorkItemBase owner the
            // text is empty.
            string footerText = GetPrintFooterText(additionalInfoText);
            PrintPageHeaderFooter footer = new PrintPageHeaderFooter(footerText);
            footer.TextAlignment = Alignment.Right;
            return footer;
        }

        private string GetPrintFooterText(string additionalInfoText)
        {
            if (extendedGrid == null || extendedGrid.OwnerWorkItem == null)
            {
                return string.Empty;
            }

            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();

            if (env == null)
            {
                return string.Empty;
            }

            WorkItemBase workItem = extendedGrid.OwnerWorkItem as WorkItemBase;

            if (workItem == null)
            {
                return string.Empty;
            }

            StringBuilder footerText = new StringBuilder();
            // The currency label comes from the environment's resource lookup. It is written only
            // when the context holds a Basiswaehrung, as the label, a space and that value.
            string currencyText = env.GetResource("Torderel.Irw.SystemComponents.StandardUI.GridHelper.Waehrung_Text", "Torderel.Irw.Basis.SystemComponents.StandardUI");

            if (!string.IsNullOrEmpty(workItem.Context.Basiswaehrung))
            {
                footerText.Append(currencyText);
                footerText.Append(" ");
                footerText.Append(workItem.Context.Basiswaehrung);
            }

            if (!string.IsNullOrEmpty(additionalInfoText))
            {
                // The additional info always starts on a new line, even when no currency line
                // precedes it. Trimming turns " (Info) " into "Info".
                footerText.Append("\r\n");
                //führende und abschließende Leerzeichen und Klammern entfernen
                string info = additionalInfoText.TrimStart(new[] { ' ', '(' });
                info = info.TrimEnd(new[] { ' ', ')' });
                footerText.Append(info);
            }
            return footerText.ToString();
        }
        /// <summary>
        /// Backing field for ListTitle; OnPrintList and OnExtendedGridPrinting fall back to it when
        /// PrintTitle is empty.
        /// </summary>
        private string listTitle;

        /// <summary>
        /// setzt bzw. gibt den Listentitel an die eigentliche ExtendedGrid mit CreateExportCaption weiter
        /// </summary>
        public string ListTitle
        {
            get { return listTitle; }
            set
            {
                // Setting the title also rebuilds the grid's clipboard caption right away.
                listTitle = value;
                CreateExportCaption(listTitle);
            }
        }

        /// <summary>
        /// Formatiert den Caption des ExtendedGrid
        /// </summary>
        public void CreateExportCaption(string title)
        {
            // The caption lands in ClipboardCaption; it is empty when GetExportCaption lacks its
            // owner, environment or WorkItemBase.
            extendedGrid.ClipboardCaption = GetExportCaption(title);
        }

        /// <summary>
        /// Uses ListTitle as the title.
        /// </summary>
        public string GetExportCaption()
        {
            return GetExportCaption(ListTitle);
        }

        /// <summary>
        /// Gibt die Überschrift für den Export mit dem angegebenen Titel zurück.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
        public string GetExportCaption(string title)
        {
            if (extendedGrid == null || extendedGrid.OwnerWorkItem == null)
            {
                return string.Empty;
            }

            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();

            if (env == null)
            {
                return string.Empty;
            }

            WorkItemBase workItem = extendedGrid.OwnerWorkItem as WorkItemBase;

            if (workItem == null)
            {
                return string.Empty;
            }

            StringBuilder headerText = new StringBuilder();

            // The format is product name, " - RW - ", Consult/Client/CalendarYearOfWjBegin, " / "
            // and the client name, then " - ", the title and a line break.
            headerText.Append(env.GetProductName());
            headerText.Append(" - ");
            headerText.Append("RW"); 
            headerText.Append(" - ");
            headerText.Append(workItem.Context.Consult.ToString(CultureInfo.InvariantCulture));
            headerText.Append("/");
            headerText.Append(workItem.Context.Client.ToString(CultureInfo.InvariantCulture));
            headerText.Append("/");
            headerText.Append(workItem.Context.CalendarYearOfWjBegin.ToString(CultureInfo.InvariantCulture));
            // Unlike InitializePrintList, this prefers ClientNameExtended whenever it is not
            // empty, regardless of PrintClientNameExtended.
            string clientName = string.IsNullOrEmpty(workItem.Context.ClientNameExtended) ? workItem.Context.ClientName : workItem.Context.ClientNameExtended;
            if (clientName != null)
            {
                headerText.Append(" / ");
                headerText.Append(clientName);
            }

            headerText.Append(" - ");
            headerText.Append(title);
            headerText.Append(Environment.NewLine);
            return headerText.ToString();
        }
        #endregion UseCase-Methods

        #region Copy Methods
        /// <summary>
        /// Copies with ClipboardOperators.All; this path never uses the fast entry editor's
        /// selection.
        /// </summary>
        public void Copy()
        {
            Copy(ClipboardOperators.All);
        }

        /// <summary>
        /// Copies the data rows. In FastEntry mode, selected editor text takes precedence over the
        /// rows.
        /// </summary>
        public void CopySelection()
        {
            Copy(ClipboardOperators.DataRows);
        }

        private void Copy(ClipboardOperators operators)
        {
            // Only a DataRows copy in FastEntry mode, with a live editor holding selected text,
            // puts that plain text on the clipboard instead of the grid rows.
            if (extendedGrid.GridMode == GridMode.FastEntry && fastEntryEditor != null &&
                (!string.IsNullOrEmpty(fastEntryEditor.SelectedText)) && (operators == ClipboardOperators.DataRows))
            {
                Clipboard.SetText(fastEntryEditor.SelectedText);
                return;
            }
            try
            {
                extendedGrid.Copy(0, operators, true, true, true, ClipboardColumnOption.ColumnNames, false);
            }
            catch (Exception exception)
            {
                // Copy failures are passed to UnhandledExceptionHandler instead of propagating to
                // the action command.
                UnhandledExceptionHandler.HandleException(exception, false);
            }
        }
        #endregion Copy Methods

        #region Export Methods
        /// <summary>
        /// Returns false for a destroyed grid, a disposed view or a missing environment. Otherwise
        /// it creates the exporter once and lets the environment decide.
        /// </summary>
        public bool CanExportToExcel()
        {
            if (IsGridDestroyed || IsViewDisposed)
            {
                return false;
            }

            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();
            if (env == null)
            {
                return false;
            }

            CreateGridExporter();

            return env.CanExportToExcel(gridExporter);
        }

        public void ExportToExcel(object sheetInfos, string fileName, bool silentExport)
        {
            // Only the grid is checked here; the view's state does not stop the export.
            if (IsGridDestroyed)
            {
                return;
            }

            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();
            if (env == null)
            {
                return;
            }

            CreateGridExporter();

            env.ExportToExcel(gridExporter, sheetInfos, fileName, silentExport);
        }

        /// <summary>
        /// Passes the grid itself in the position where the other overload passes sheetInfos.
        /// </summary>
        public void ExportToExcel(string fileName, bool silentExport)
        {
            if (IsGridDestroyed)
            {
                return;
            }

            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();
            if (env == null)
            {
                return;
            }

            CreateGridExporter();

            env.ExportToExcel(gridExporter, extendedGrid, fileName, silentExport);
        }

        /// <summary>
        /// The exporter is created once and cached until Dispose clears it. When no environment
        /// exists it stays null.
        /// </summary>
        private void CreateGridExporter()
        {
            if (gridExporter != null)
            {
                return;
            }

            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();
            if (env == null)
            {
                return;
            }

            gridExporter = env.CreateGridExporter();
        }
        #endregion Export Methods

        #region Grid-Methods
        /// <summary>
        /// Substituiert Datenbankwerte in den angegebenen Spalten durch Bilder.
        /// </summary>
        /// <param name="bandIndex">Index des Bandes des Grids, in dem die Spalte liegt.</param>
        /// <param name="replacementValues">Ist eine Dictionaryliste der Zellwerte, die ersetzt werden sollen. Als Ersatz wird dann das Bild verwendet, das als Wert der Listenzeile angegeben ist.</param>
        /// <param name="columnNames"> Das sind die Spalten, in denen die Ersetzung vorgenommen werden soll</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public void ReplaceValuesByImageInColumn(int bandIndex, Dictionary<string, Image> replacementValues, string[] columnNames)
        {
            // Gives each listed column a value list in which every dictionary key shows as a
            // single space carrying its image, centered. A null image leaves that key with the
            // space and no picture.
            Guard.ArgumentNotNull(replacementValues, "replacementValues");
            Guard.ArgumentNotNull(columnNames, "columnNames");

            foreach (string columnName in columnNames)
            {
                GridColumn column = extendedGrid.GetColumn(bandIndex, columnName);
                // Columns are processed in array order, so if the guard rejects a missing column,
                // the earlier columns have already been changed.
                Guard.ArgumentNotNull(column, "The specified grid does not contain column " + columnName);

                int replacementValuesCount = replacementValues.Count;
                int cnt = 0;
                // A new array is built for each column, so the columns do not share value list
                // items.
                ValueListItem[] values = new ValueListItem[replacementValuesCount];

                foreach (KeyValuePair<string, Image> pair in replacementValues)
                {
                    values[cnt] = new ValueListItem(pair.Key, " ");
                    if (pair.Value != null)
                    {
                        values[cnt].Image = pair.Value;
                    }
                    ++cnt;
                }

                column.SetValueList(values);
                column.ImageAlignment = Alignment.Center;
            }
        }

        /// <summary>
        /// Substituiert Datenbankwerte in den angegebenen Spalten durch Bilder.
        /// </summary>
        /// <param name="bandIndex">Index des Bandes des Grids, in dem die Spalte liegt.</param>
        /// <param name="replacementValues">Ist eine Dictionaryliste der Zellwerte, die ersetzt werden sollen. Als Ersatz wird dann das Bild verwendet, das als Wert der Listenzeile angegeben ist.</param>
        /// <param name="columnNames"> Das sind die Spalten, in denen die Ersetzung vorgenommen werden soll</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public void ReplaceValuesByImageInColumn(int bandIndex, Dictionary<object, Image> replacementValues, string[] columnNames)
        {
            // Same as the string-keyed overload, but the keys are matched as objects, so
            // non-string cell values can be replaced.
            Guard.ArgumentNotNull(replacementValues, "replacementValues");
            Guard.ArgumentNotNull(columnNames, "columnNames");

            foreach (string columnName in columnNames)
            {
                GridColumn column = extendedGrid.GetColumn(bandIndex, columnName);
                Guard.ArgumentNotNull(column, "The specified grid does not contain column " + columnName);

                int replacementValuesCount = replacementValues.Count;
                int cnt = 0;
                ValueListItem[] values = new ValueListItem[replacementValuesCount];

                foreach (KeyValuePair<object, Image> pair in replacementValues)
                {
                    values[cnt] = new ValueListItem(pair.Key, " ");
                    if (pair.Value != null)
                    {
                        values[cnt].Image = pair.Value;
                    }
                    ++cnt;
                }

                column.SetValueList(values);
                column.ImageAlignment = Alignment.Center;
            }
        }

        /// <summary>
        /// Ersetzen von Datenbankwerte in den angegebenen Spalten
        /// </summary>
        /// <param name="bandIndex">Index des Bandes des Grids, in dem die Spalte liegt.</param>
        /// <param name="replacementValues">Ist eine Dictionaryliste der Zellwerte, die ersetzt werden sollen. Als Ersatz wird der Text verwendet, der als Wert der Listenzeile angegeben ist.</param>
        /// <param name="columnNames"> Das sind die Spalten, in denen die Ersetzung vorgenommen werden soll</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public void ReplaceValuesInColumn(int bandIndex, Dictionary<string, string> replacementValues, string[] columnNames)
        {
            // Each key is displayed as its dictionary value. A later call on the same column
            // replaces its value list, as the image overloads do.
            Guard.ArgumentNotNull(replacementValues, "replacementValues");
            Guard.ArgumentNotNull(columnNames, "columnNames");

            foreach (string columnName in columnNames)
            {
                GridColumn column = extendedGrid.GetColumn(bandIndex, columnName);
                Guard.ArgumentNotNull(column, "The specified grid does not contain column " + columnName);

                int replacementValuesCount = replacementValues.Count;
                int cnt = 0;
                ValueListItem[] values = new ValueListItem[replacementValuesCount];

                foreach (KeyValuePair<string, string> pair in replacementValues)
                {
                    values[cnt] = new ValueListItem(pair.Key, pair.Value);
                    ++cnt;
                }

                column.SetValueList(values);
            }
        }

        /// <summary>
        /// Unterdrückt die Anzeige der angegebenen Werte. 
        /// </summary>
        /// <param name="bandIndex">Index des Bandes des Grids, in dem die Spalte liegt.</param>
        /// <param name="valuesToSuppress">Sind die in der Column unterdrückten Werte</param>
        /// <param name="columnNames">Spaltenamen der Columns, die zu unterdrückende Werte haben.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2" ) ]
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1" ) ]
        public void SuppressValuesInColumn(int bandIndex, Object[] valuesToSuppress, string[] columnNames)
        {
            // Each suppressed value maps to a single space, so matching cells look blank; every
            // listed column gets the same values.
            Guard.ArgumentNotNull(valuesToSuppress, "valuesToSuppress");
            Guard.ArgumentNotNull(columnNames, "columnNames");

            foreach (string columnName in columnNames)
            {
                GridColumn column = extendedGrid.GetColumn(bandIndex, columnName);
                Guard.ArgumentNotNull(column, "The specified grid does not contain column " + columnName);

                int valuesCount = valuesToSuppress.Length;
                ValueListItem[] values = new ValueListItem[valuesCount];
                for (int i = 0; i < valuesCount; i++)
                {
                    values[i] = new ValueListItem(valuesToSuppress[i], " ");
                }

                column.SetValueList(values);
            }
        }

        /// <summary>
        /// Unterdrückt die Anzeige der angegebenen Werte je Spalte. 
        /// </summary>
        /// <param name="bandIndex">Index des Bandes des Grids, in dem die Spalte liegt.</param>
        /// <param name="columnValues">Dictionary, dass die Columns mit den zu unterdrückenden Wert(en)  enthält.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1" ) ]
        public void SuppressValuesInColumn(int bandIndex, Dictionary<string, Object[]> columnValues)
        {
            // Applies a different set of suppressed values to each column key; a null value array
            // for a key is not checked before its Length is read.
            Guard.ArgumentNotNull(columnValues, "columnValues");

            foreach (KeyValuePair<string, Object[]> columnCondition in columnValues)
            {
                GridColumn column = extendedGrid.GetColumn(bandIndex, columnCondition.Key);
                Guard.ArgumentNotNull(column, "The specified grid does not contain column " + columnCondition.Key);

                int valuesCount = columnCondition.Value.Length;
                ValueListItem[] values = new ValueListItem[valuesCount];
                for (int i = 0; i < valuesCount; i++)
                {
                    values[i] = new ValueListItem(columnCondition.Value[i], " ");
                }

                column.SetValueList(values);
            }
        }

        /// <summary>
        /// Konditionierte Formatierung. Richtet die Spalte links aus und rechts, wenn der Wert
        /// in der Prüfspalte numerisch ist.
        /// </summary>
        /// <param name="band">Index des Bandes des Grids, in dem die Spalte liegt.</param>
        /// <param name="formattingColumnName">Spaltenname der Spalte, die konditionierte formatiert werden soll.</param>
        /// <param name="validatingColumnName">Spaltenname in der wird geprüft, ob die Formel wahr ist.</param>
        public void ConditionalFormattingDataAlignment(int band, string formattingColumnName, string validatingColumnName)
        {
            // A missing formatting column is ignored silently, unlike the value list methods.
            GridColumn column = extendedGrid.GetColumn(band, formattingColumnName);
            if (column == null)
            {
                return;
            }
            column.DataAlignment = Alignment.Left;

            StringBuilder formula = new StringBuilder();
            // Builds a formula such as IsNumber([Amount]) for a column named Amount; when it
            // holds, the condition right-aligns the left-aligned column.
            formula.Append("IsNumber([");
            formula.Append(validatingColumnName);
            formula.Append("])");
            IGridCondition condition = new FormulaCondition(formula.ToString());
            GridFormattingObject formattingObject = new GridFormattingObject();

            formattingObject.DataAlignment = Alignment.Right;

            GridColumnCondition columnCondition = new GridColumnCondition(column, condition, formattingObject);
            extendedGrid.AddColumnCondition(columnCondition);
        }

        /// <summary>
        /// Diese Methode fügt eine Bildspalte für Belege bzw. Anlagen hinzu.
        /// </summary>
        /// <param name="bandIndex">Index des Bandes des Grids, in dem die Spalte liegt.</param>
        /// <param name="belegLinkImageColumnKey">Die Punkt- und Büroklammerspalte</param>
        /// <param name="belegLinkColumnKey">Spalte mit der BelegIndoRef oder der AnlageIndoRef</param>
        /// <param name="belegLinkColumnVisible">Mit diesem Wert wird die neue Spalte eingeblendet</param>
        public void AddBelegLinkImageColumn(int bandIndex, string belegLinkImageColumnKey, string belegLinkColumnKey, bool belegLinkColumnVisible)
        {
            // Returns without change when the grid, owner work item or environment is missing, or
            // when the image column already exists.
            if (extendedGrid == null || extendedGrid.OwnerWorkItem == null)
            {
                return;
            }
            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();

            if (env == null)
            {
                return;
            }

            // Wenn die Spalte bereits existiert gibt es nix mehr zu tun.
            if (extendedGrid.GetColumn(bandIndex, belegLinkImageColumnKey) != null)
            {
                return;
            }

            // The new column is added before the link column is looked up. If the link column is
            // missing, the new column remains with center alignment only.
            GridColumn gridColumn = extendedGrid.AddNewGridColumn(bandIndex, belegLinkImageColumnKey);
            if (gridColumn == null)
            {
                return;
            }
            gridColumn.DataAlignment = Alignment.Center;
            // Spalte, in der der der BelegIndoRef (oder AnlageIndoRef) hat.
            GridColumn belegLinkColumn = extendedGrid.GetColumn(bandIndex, belegLinkColumnKey);
            if (belegLinkColumn == null)
            {
                return;
            }
            // Caption, width and tooltip are copied from the link column, so the image column
            // looks like that column. Visibility comes from the parameter.
            gridColumn.Caption = belegLinkColumn.Caption;
            gridColumn.Width = belegLinkColumn.Width;
            gridColumn.ToolTipText = belegLinkColumn.ToolTipText;
            gridColumn.Visible = belegLinkColumnVisible;
            IPresentation presentation = env.GetPresentation(DigiBeleglink , Common, extendedGrid.OwnerWorkItem);
            StringBuilder formula = new StringBuilder();
            // The condition is "[key] > 0", so only rows whose link column holds a value above
            // zero show the presentation image.
            formula.Append("[");
            formula.Append(belegLinkColumnKey);
            formula.Append("] > 0");
            IGridCondition condition = new FormulaCondition(formula.ToString());
            GridFormattingObject formattingObject = new GridFormattingObject()
                                                    {
                                                        Image = presentation.Image,
                                                        ImageAlignment = Alignment.Center
                                                    };
            GridColumnCondition columnCondition = new GridColumnCondition(gridColumn, condition, formattingObject);
            extendedGrid.AddColumnCondition(columnCondition);
        }

        /// <summary>
        /// Takes LaengeSachKtoNr from the owner's WorkItemBase context; any other owner type leaves
        /// the column unchanged.
        /// </summary>
        public void SetKontonummerFormat(int bandIndex, string columnKey)
        {
            WorkItemBase item = extendedGrid.OwnerWorkItem as WorkItemBase;
            if (item == null)
            {
                return;
            }
            SetKontonummerFormat(item.Context.LaengeSachKtoNr, bandIndex, columnKey);
        }

        /// <summary>
        /// The format string comes from KontonummerConverter for the given length; a missing column
        /// is ignored.
        /// </summary>
        public void SetKontonummerFormat(short laengeSachKtoNr, int bandIndex, string columnKey)
        {
            GridColumn column = extendedGrid.GetColumn(bandIndex, columnKey);
            if (column == null)
            {
                return;
            }
            string format = KontonummerConverter.GetFormatString(laengeSachKtoNr);
            column.Format = format;
        }

        /// <summary>
        /// Same as the length overload, but KontonummerConverter derives the format from the given
        /// context.
        /// </summary>
        public void SetKontonummerFormat(IContext context, int bandIndex, string columnKey)
        {
            GridColumn column = extendedGrid.GetColumn(bandIndex, columnKey);
            if (column == null)
            {
                return;
            }
            string format = KontonummerConverter.GetFormatString(context);
            column.Format = format;  
        }
        #endregion Grid-Methods

        #region Action-Implementation
        /// <summary>
        /// The status for CopyAllRows comes from the environment's lock check; a null query result
        /// is ignored.
        /// </summary>
        public void CanCopyAll(CommandStatusQueryResult queryResult)
        {
            if (queryResult == null)
            {
                return;
            }
            VerifyActionStatus("Torderel.Irw.Common.CopyAllRows", queryResult);
        }

        /// <summary>
        /// Stops when the view or this object is disposed, otherwise copies all rows inside a trace
        /// scope tied to the view's ObjectId.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope.#ctor(Torderel.Framework.Diagnostics.RealTimeTracing.OPCode,Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId,System.String,System.Int32[])")]
        private void OnCopyAll()
        {
            if (IsViewDisposed)
            {
                return;
            }
            using (TraceScope traceScope = new TraceScope(TracingOpcodes.GlbExtensionsCopyAllRows, view.ObjectId, "GridListBrowserExtensions: OnCopyAll"))
            {
                Copy(ClipboardOperators.All);
                traceScope.Done();
            }
        }

        public void CanCopySelection(CommandStatusQueryResult queryResult)
        {
            if (queryResult == null)
            {
                return;
            }
            VerifyActionStatus("Torderel.Irw.Common.CopySelectedRows", queryResult);
        }

        /// <summary>
        /// Copies only the data rows, or the fast entry editor's selected text, inside a trace
        /// scope.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope.#ctor(Torderel.Framework.Diagnostics.RealTimeTracing.OPCode,Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId,System.String,System.Int32[])")]
        private void OnCopySelection()
        {
            if (IsViewDisposed)
            {
                return;
            }
            using (TraceScope traceScope = new TraceScope(TracingOpcodes.GlbExtensionsCopySelectedRows, view.ObjectId, "GridListBrowserExtensions: OnCopySelection"))
            {
                Copy(ClipboardOperators.DataRows);
                traceScope.Done();
            }
        }

        public void CanCopyRow(CommandStatusQueryResult queryResult)
        {
            if (queryResult == null)
            {
                return;
            }
            VerifyActionStatus("Torderel.Irw.Common.CopyRow", queryResult);
        }

        /// <summary>
        /// Uses the same copy and the same trace opcode as OnCopySelection; only the trace text
        /// differs.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope.#ctor(Torderel.Framework.Diagnostics.RealTimeTracing.OPCode,Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId,System.String,System.Int32[])")]
        private void OnCopyRow()
        {
            if (IsViewDisposed)
            {
                return;
            }
            using (TraceScope traceScope = new TraceScope(TracingOpcodes.GlbExtensionsCopySelectedRows, view.ObjectId, "GridListBrowserExtensions: OnCopyRow"))
            {
                Copy(ClipboardOperators.DataRows);
                traceScope.Done();
            }
        }
        #endregion Action-Implementation

        /// <summary>
        /// Both locks must pass. The PrintList lock is asked only while File.Print still leaves the
        /// result executable.
        /// </summary>
        private void CanPrintList(CommandStatusQueryResult queryResult)
        {
            if (queryResult == null)
            {
                return;
            }

            VerifyActionStatus("File.Print", queryResult);
            if (queryResult.Executable)
            {
                VerifyActionStatus("Torderel.Irw.Common.PrintList", queryResult);
            }
        }

        /// <summary>
        /// Uses PrintTitle, or ListTitle when PrintTitle is empty. In Rdl mode printing is handed
        /// over to the PrintTable action; otherwise the grid prints directly.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope.#ctor(Torderel.Framework.Diagnostics.RealTimeTracing.OPCode,Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId,System.String,System.Int32[])")]
        private void OnPrintList()
        {
            if (IsViewDisposed)
            {
                return;
            }
            using (TraceScope traceScope = new TraceScope(TracingOpcodes.GlbExtensionsPrintList, view.ObjectId, "GridListBrowserExtensions: OnPrintList"))
            { 
                string szTitle = String.IsNullOrEmpty(PrintTitle) ? ListTitle : PrintTitle;
                if (GridPrintListType == GridPrintListType.Rdl)
                {
                    // Hier wird die PrintTable-Aktion ausgeführt, die den Druck übernimmt.

                    IAction action = actionManager.GetAction("Torderel.Irw.Common.PrintTable");
                    if (action != null)
                    {
                        // Runs only when the manager knows the PrintTable action; otherwise Rdl
                        // mode prints nothing.
                        actionManager.GetAction("Torderel.Irw.Common.PrintTable").Execute();
                    }
                }
                else
                {
                    PrintList(szTitle, PrintAdditionalFooterInfo);
                }
                traceScope.Done();
            }
        }

        /// <summary>
        /// Handles the grid's own Printing event by filling in the header, the footer and WYSIWYG
        /// mode from this object's print settings.
        /// </summary>
        private void OnExtendedGridPrinting(object sender, GridPrintEventArgs e)
        {
            // ListTitel, PrintList und DruckFooter setzen
            string szTitle = String.IsNullOrEmpty(PrintTitle) ? ListTitle : PrintTitle;
            e.Header = GetPrintHeader(szTitle);
            e.Footer = GetPrintFooter(PrintAdditionalFooterInfo);
            e.GridPrintMode = GridPrintMode.WYSIWYG;

            // In Rdl mode the PrintTable action is started and the grid's own print is cancelled.
            if (GridPrintListType == GridPrintListType.Rdl)
            {
                // Druck auf Grid endet hier.
                OnPrintList();

                e.Cancel = true;

            }
        }

        /// <summary>
        /// Only the environment's lock check for the export key decides the status here.
        /// </summary>
        private void CanExportToExcel(CommandStatusQueryResult queryResult)
        {
            if (queryResult == null)
            {
                return;
            }
            VerifyActionStatus("Torderel.Irw.Common.GridPassToExcel", queryResult);
        }

        /// <summary>
        /// Checks CanExportToExcel again before exporting, so a stale enabled state cannot start an
        /// export with no environment or exporter decision.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope.#ctor(Torderel.Framework.Diagnostics.RealTimeTracing.OPCode,Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId,System.String,System.Int32[])")]
        private void OnExportToExcel()
        {
            if (IsViewDisposed)
            {
                return;
            }
            if (CanExportToExcel())
            {
                using (TraceScope traceScope = new TraceScope(TracingOpcodes.GlbExtensionsExportToExcel, view.ObjectId, "GridListBrowserExtensions: OnExportToExcel"))
                {
                    ExportToExcel(null, false);
                    traceScope.Done();
                }
            }
        }

        /// <summary>
        /// Inactive without a grid or with a disposed view. Otherwise it is active and checked
        /// while the group-by box is shown.
        /// </summary>
        private void CanGroupByBox(CommandStatusQueryResult queryResult)
        {
            if (extendedGrid == null || IsViewDisposed)
            {
                ActionStatusDefault.SetInactive(queryResult);
                return;
            }
            ActionStatusDefault.SetActive(queryResult);
            queryResult.IsChecked = extendedGrid.GroupByBoxVisible;
        }

        /// <summary>
        /// Toggles the box and queries the status again, so the checked state follows at once.
        /// </summary>
        private void OnGroupByBox()
        {
            extendedGrid.GroupByBoxVisible = !extendedGrid.GroupByBoxVisible;
            actionManager.QueryStatus(this);
        }

        /// <summary>
        /// Requires a list browser; a grid wrapped without one always reports this action inactive.
        /// </summary>
        private void CanSearchArea(CommandStatusQueryResult queryResult)
        {
            if (listBrowser == null || IsViewDisposed)
            {
                ActionStatusDefault.SetInactive(queryResult);
                return;
            }
            ActionStatusDefault.SetActive(queryResult);
            queryResult.IsChecked = listBrowser.IsSearchVisible;
        }

        /// <summary>
        /// Shared by both search keys. It toggles the search panel and then queries the status
        /// again so both keys show the new state.
        /// </summary>
        private void OnSearchArea()
        {
            if (listBrowser == null || IsViewDisposed)
            {
                return;
            }

            listBrowser.IsSearchVisible = !listBrowser.IsSearchVisible;
            actionManager.QueryStatus(this);
        }

        /// <summary>
        /// A missing environment hides the action. Otherwise the lock result, asked once and then
        /// cached, sets Visible.
        /// </summary>
        public void CanCustomDefaultGridSettings(CommandStatusQueryResult queryResult)
        {
            if (queryResult == null)
            {
                return;
            }

            if (IsGridDestroyed || IsViewDisposed)
            {
                ActionStatusDefault.SetInactive(queryResult);
                return;
            }

            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();
            if (env == null)
            {
                queryResult.Visible = false;
                return;
            }

            // A non-WorkItemBase owner passes a null context to the lock check.
            Context context = null;
            WorkItemBase workItem = extendedGrid.OwnerWorkItem as WorkItemBase;
            if (workItem != null)
            {
                context = workItem.Context;
            }

            // After the first query the cached answer is reused, even if the context changes
            // later.
            if (isNukoId0703Allowed == null)
            {
                isNukoId0703Allowed = env.VerifyNukoLock(Nukoid, context);
            }
            queryResult.Visible = (bool)isNukoId0703Allowed;
        }

        private void OnCustomDefaultGridSettings()
        {
            SetCustomDefaultGridSettings();
        }

        /// <summary>
        /// After the user answers Yes to the message, the grid's current settings are saved and
        /// written through the environment under the "Kanzlei" scope and the grid's Key.
        /// </summary>
        public void SetCustomDefaultGridSettings()
        {
            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();

            if (env == null)
            {
                return;
            }
            MessageResult result = env.ShowMessage("Torderel.Irw.Basis.44042");

            if (result == MessageResult.Yes)
            {

                GridSettings gridSettings = (GridSettings)extendedGrid.SaveSettings(extendedGrid);
                if (gridSettings != null)
                {
                    ISettingsManager sm =
                        extendedGrid.OwnerWorkItem.Services.Get<ISettingsManager>();
                    if (sm != null)
                    {
                        sm.ReadSettings<GridSettings>("Kanzlei", extendedGrid.Key, false, NotPresentBehavior.CreateNew, true);
                    }
                    // Marked dirty before writing, so WriteSettings receives the settings as
                    // changed.
                    gridSettings.IsDirty = true;
                    env.WriteSettings("Kanzlei", gridSettings, extendedGrid.Key);
                }
            }
        }

        /// <summary>
        /// Inactive when the grid, owner or environment is missing. Otherwise env.VerifyLock sets
        /// the result for the key, with a null context when the owner is not a WorkItemBase.
        /// </summary>
        private void VerifyActionStatus(string actionKey, CommandStatusQueryResult queryResult)
        {
            if (extendedGrid == null || extendedGrid.OwnerWorkItem == null)
            {
                ActionStatusDefault.SetInactive(queryResult);
                return;
            }

            IGridListBrowserEnvironment env = extendedGrid.OwnerWorkItem.Services.Get<IGridListBrowserEnvironment>();
            if (env == null)
            {
                ActionStatusDefault.SetInactive(queryResult);
                return;
            }

            WorkItemBase workItem = extendedGrid.OwnerWorkItem as WorkItemBase;
            Context context = workItem != null ? workItem.Context : null;
            env.VerifyLock(actionKey, context, queryResult);
        }

        /// <summary>
        /// Reads the settings for the current version key under the grid's settings context key,
        /// creating them when absent, and loads them when the read returns a value.
        /// </summary>
        private void LoadDefaultGridSettings(SettingsVersion currentVersion, ISettingsManager settingsManager)
        {
            GridSettings gridSettings = settingsManager.ReadSettings<GridSettings>(SettingsControl.GetGridSettingsContextKey(extendedGrid.DefaultSettingsContextKey),
                                                                                   currentVersion.SettingsKey, false, NotPresentBehavior.CreateNew, false);
            if (gridSettings != null)
            {
                extendedGrid.LoadSettings(extendedGrid, gridSettings);
            }
        }

        /// <summary>
        /// True after Dispose, which clears extendedGrid, and whenever the grid has no owner work
        /// item.
        /// </summary>
        private bool IsGridDestroyed
        {
            get
            {
                return extendedGrid == null || extendedGrid.OwnerWorkItem==null;
            }
        }

        /// <summary>
        /// True before a view is found, after the view is disposed, and once Dispose has started on
        /// this object.
        /// </summary>
        private bool IsViewDisposed
        {
            get
            {
                return view==null || view.IsDisposed || isDisposed;
            }
        }

        private void UIModeChanged(GridListBrowserUIMode newUIMode)
        {
            if (uiMode == newUIMode)
            {
                return;
            }
            uiMode = newUIMode;
            InitializeUIMode(uiMode);
        }

        /// <summary>
        /// Switches search behavior, grouping and the large-data prompt. ShowNoDataPrompt is held
        /// at false during the switch and restored in finally, even if a setter throws.
        /// </summary>
        private void InitializeUIMode(GridListBrowserUIMode gridListBrowserUIMode)
        {
            bool showNoDataPrompt = extendedGrid.ShowNoDataPrompt;
            try
            {
                extendedGrid.ShowNoDataPrompt = false;
                if (gridListBrowserUIMode == GridListBrowserUIMode.All)
                {
                    // The search settings are changed only when a list browser exists; a bare grid
                    // only gets the grid settings.
                    if (listBrowser != null)
                    {
                        listBrowser.AllowComplexSearch = true;
                        if (listBrowser.GridSearchSmartPart != null)
                        {
                            listBrowser.GridSearchSmartPart.SearchBehavior = SearchBehavior.Complex;
                        }
                    }

                    extendedGrid.AllowGroupBy = true;

                    extendedGrid.ShowPromptLargeAmountOfData = false;
                }
                else
                {
                    if (listBrowser != null)
                    {
                        listBrowser.AllowComplexSearch = false;
                        if (listBrowser.GridSearchSmartPart != null)
                        {
                            listBrowser.GridSearchSmartPart.SearchBehavior = SearchBehavior.Simple;
                        }
                    }

                    extendedGrid.AllowGroupBy = false;

                    // Hiding the filter row raises PropertyChanged for FilterVisible, which
                    // OnExtendedGridPropertyChanged turns into a full status refresh.
                    extendedGrid.FilterVisible = false;

                    extendedGrid.ShowPromptLargeAmountOfData = true;
                }
            }
            finally
            {
                extendedGrid.ShowNoDataPrompt = showNoDataPrompt;
            }
        }

        /// <summary>
        /// Detaches exactly the handlers that AttachExtendedGridEvents adds; Dispose calls it
        /// before it clears extendedGrid.
        /// </summary>
        private void DetachExtendedGridEvents()
        {
            extendedGrid.KeyDown -= OnExtendedgridKeyDown;
            extendedGrid.Enter -= OnExtendedGridEnter;
            extendedGrid.Leave -= OnExtendedGridLeave;
            extendedGrid.Printing -= OnExtendedGridPrinting; // PrintList
            extendedGrid.PropertyChanged -= OnExtendedGridPropertyChanged; // FilterVisible
            extendedGrid.EditorInitialization -= OnExtendedGridEditorInitialization; // WechselFastEntry
        }

        /// <summary>
        /// Each handler is removed before it is added. Removing a handler that is not subscribed
        /// does nothing, so repeated calls leave one subscription per handler.
        /// </summary>
        private void AttachExtendedGridEvents()
        {
            extendedGrid.KeyDown -= OnExtendedgridKeyDown;
            extendedGrid.Enter -= OnExtendedGridEnter;
            extendedGrid.Leave -= OnExtendedGridLeave;
            extendedGrid.Printing -= OnExtendedGridPrinting; // PrintList
            extendedGrid.PropertyChanged -= OnExtendedGridPropertyChanged; // FilterVisible
            extendedGrid.EditorInitialization -= OnExtendedGridEditorInitialization; // WechselFastEntry

            extendedGrid.KeyDown += OnExtendedgridKeyDown;
            extendedGrid.Enter += OnExtendedGridEnter;
            extendedGrid.Leave += OnExtendedGridLeave;
            extendedGrid.Printing += OnExtendedGridPrinting; // PrintList
            extendedGrid.PropertyChanged += OnExtendedGridPropertyChanged; // FilterVisible
            extendedGrid.EditorInitialization += OnExtendedGridEditorInitialization; // WechselFastEntry
        }

        /// <summary>
        /// Remembers the dynamic editor for fast entry copying, and watches the editor control's
        /// disposal without subscribing twice.
        /// </summary>
        private void OnExtendedGridEditorInitialization(object sender, EditorInitializationEventArgs e)
        {
            fastEntryEditor = e.DynamicEditor;
            e.Editor.Disposed -= OnFastEntryEditorDisposed;
            e.Editor.Disposed += OnFastEntryEditorDisposed;
        }

        /// <summary>
        /// Casts the remembered editor to Control to unsubscribe, then forgets it, so Copy no
        /// longer reads text from a disposed editor.
        /// </summary>
        private void OnFastEntryEditorDisposed(object sender, EventArgs e)
        {
            if (fastEntryEditor != null)
            {
                ((Control)fastEntryEditor).Disposed -= OnFastEntryEditorDisposed;
            }
            fastEntryEditor = null;
        }

        /// <summary>
        /// Detaches first so that every handler ends up subscribed once. Without a view it stops
        /// after the detach.
        /// </summary>
        private void AttachStatusbarEvents()
        {
            DetachStatusbarEvents();
            if (view == null)
            {
                return;
            }

            // Registers with EventInspector for the view's work item; DetachStatusbarEvents
            // unregisters it.
            EventInspector.Register(this, view.WorkItem);
            ICollection<IGridSearchSmartPart> searchSmartParts = view.WorkItem.SmartParts.FindByType<IGridSearchSmartPart>();
            // The search text is watched only when the work item holds exactly one grid search
            // part; otherwise searchSmartPart stays null and IsFiltered uses only the grid filter.
            if (searchSmartParts != null && searchSmartParts.Count == 1)
            {
                foreach (IGridSearchSmartPart searchSmartPart in searchSmartParts)
                {
                    this.searchSmartPart = searchSmartPart;
                    break;
                }
                if (this.searchSmartPart != null)
                {
                    this.searchSmartPart.SimpleSearchTextChanged += OnSimpleSearchTextChanged;
                }
            }
            // Application.Idle is a static event, so it holds this object until
            // DetachStatusbarEvents removes the handler.
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
            extendedGrid.InitializeLayout += OnExtendedgridInitializeLayout;
            extendedGrid.DataSourceChanged += OnExtendedGridDataSourceChanged;
            extendedGrid.SelectionChanged += OnExtendedSelectionChanged;
            extendedGrid.FilterChanged += OnExtendedGridFilterChanged;
        }

        /// <summary>
        /// Removes the status bar hooks and forgets the search part. It dereferences extendedGrid,
        /// so it must run while the grid reference is still set.
        /// </summary>
        private void DetachStatusbarEvents()
        {
            if (view != null)
            {
                EventInspector.Unregister(this, view.WorkItem);
            }

            if (searchSmartPart != null)
            {
                searchSmartPart.SimpleSearchTextChanged -= OnSimpleSearchTextChanged;
                searchSmartPart = null;
            }
            extendedGrid.InitializeLayout -= OnExtendedgridInitializeLayout;
            extendedGrid.DataSourceChanged -= OnExtendedGridDataSourceChanged;
            extendedGrid.SelectionChanged -= OnExtendedSelectionChanged;
            extendedGrid.FilterChanged -= OnExtendedGridFilterChanged;
            System.Windows.Forms.Application.Idle -= OnApplicationIdle;
        }

        /// <summary>
        /// Hooks the view's route update, deactivate, remove and disposing notifications to the
        /// matching handlers in this class.
        /// </summary>
        private void AttachViewEvents()
        {
            if (view == null)
            {
                return;
            }
            view.UpdatingActionStatusAndActionTargetRoutes += OnUserControlBaseUpdatingActionStatusAndActionTargetRoutes;
            view.DeactivateActionContext += OnUserControlBaseDeactivateActionContext;
            view.RemoveActionContext += OnUserControlBaseRemoveActionContext;
            view.IsDisposing += OnUserControlBaseIsDisposing;
        }

        private void DetachViewEvents()
        {
            if (view == null)
            {
                return;
            }
            view.UpdatingActionStatusAndActionTargetRoutes -= OnUserControlBaseUpdatingActionStatusAndActionTargetRoutes;
            view.DeactivateActionContext -= OnUserControlBaseDeactivateActionContext;
            view.RemoveActionContext -= OnUserControlBaseRemoveActionContext;
            view.IsDisposing -= OnUserControlBaseIsDisposing;
        }


        /// <summary>
        /// Unsubscribes from the stream's count changes and forgets the stream; it is called on
        /// each new layout and in Dispose.
        /// </summary>
        private void ReleaseStreamedList()
        {
            if (streamedList != null)
            {
                streamedList.RemoveCountChangedEventHandler(OnStreamedListCountChanged);
                streamedList = null;
            }
        }

        private void OnExtendedgridKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.I) && (uiMode == GridListBrowserUIMode.LargeAmountOfData))
            {
                e.Handled = true;
                return;
            }

            // Bei ESC im Filtercell putzen wir den Statusbereich
            if (e.KeyCode == Keys.Escape)
            {
                // Escape in a filter row cell asks for a full refresh, since the filter text in
                // that cell may change.
                if (extendedGrid.ActiveCell != null && extendedGrid.ActiveCell.IsFilterRowCell)
                {
                    statusRefreshType = StatusRefreshType.All;
                }
            }
        }

        /// <summary>
        /// On leaving the grid, the view's status is queried and the list browser rebuilds its
        /// routes; a bare grid or a missing manager skips both.
        /// </summary>
        private void OnExtendedGridLeave(object sender, EventArgs e)
        {
            if ((listBrowser == null) || (actionManager == null))
            {
                return;
            }

            actionManager.QueryStatus(view);
            listBrowser.UpdateActionTargetAndStatusRoutes();
        }

        /// <summary>
        /// Does the same as leaving, so the routes and states follow focus into the grid.
        /// </summary>
        private void OnExtendedGridEnter(object sender, EventArgs e)
        {
            if ((listBrowser == null) || (actionManager == null))
            {
                return;
            }

            actionManager.QueryStatus(view);
            listBrowser.UpdateActionTargetAndStatusRoutes();
        }

        /// <summary>
        /// Only FilterVisible turning false is handled; it requests a full refresh so the counts
        /// and the filtered marker are rebuilt.
        /// </summary>
        private void OnExtendedGridPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (extendedGrid == null)
            {
                return;
            }

            if (e.PropertyName != "FilterVisible")
            {
                return;
            }

            if (!extendedGrid.FilterVisible)
            {
                statusRefreshType = StatusRefreshType.All;
            }
        }

        #region IDisposable Member
        /// <summary>
        /// Suppresses finalization after the managed cleanup. A second call finds the references
        /// cleared and skips those steps.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            // Set first, so any action handler reached during the cleanup already sees
            // IsViewDisposed as true.
            isDisposed = true;
            if (view != null)
            {
                DetachViewEvents();
                // The status bar detach runs while both view and extendedGrid are still set, since
                // it uses the view's work item and the grid's events.
                DetachStatusbarEvents();
                view = null;
            }
            if (extendedGrid != null)
            {
                DetachExtendedGridEvents();
                extendedGrid = null;
            }
            if (listBrowser != null)
            {
                // Removes the ParentChanged hook from the smart part's control; a hook on a bare
                // grid is not removed here.
                UserControl uc = listBrowser.PlatformObject as UserControl;
                if (uc != null)
                {
                    uc.ParentChanged -= OnParentChanged;
                }
            }
            ReleaseStreamedList();
            listBrowser = null;
            gridExporter = null;
            fastEntryEditor = null;

            // Removes the statuses and then the targets registered for the copy, print, export,
            // group panel and two search keys; a key that is not found is skipped.
            if (actionContext != null)
            {
                IActionStatus actionStatus = actionContext.GetActionStatus("Torderel.Irw.Common.CopyAllRows");
                if (actionStatus != null)
                {
                    actionContext.RemoveActionStatus(actionStatus);
                }
                actionStatus = actionContext.GetActionStatus("Torderel.Irw.Common.CopySelectedRows");
                if (actionStatus != null)
                {
                    actionContext.RemoveActionStatus(actionStatus);
                }
                actionStatus = actionContext.GetActionStatus("Torderel.Irw.Common.CopyRow");
                if (actionStatus != null)
                {
                    actionContext.RemoveActionStatus(actionStatus);
                }

                actionStatus = actionContext.GetActionStatus("Torderel.Irw.Common.PrintList");
                if (actionStatus != null)
                {
                    actionContext.RemoveActionStatus(actionStatus);
                }

                actionStatus = actionContext.GetActionStatus("Torderel.Irw.Common.GridPassToExcel");
                if (actionStatus != null)
                {
                    actionContext.RemoveActionStatus(actionStatus);
                }

                actionStatus = actionContext.GetActionStatus("View.GroupPanel");
                if (actionStatus != null)
                {
                    actionContext.RemoveActionStatus(actionStatus);
                }

                actionStatus = actionContext.GetActionStatus("View.SearchPanel");
                if (actionStatus != null)
                {
                    actionContext.RemoveActionStatus(actionStatus);
                }

                actionStatus = actionContext.GetActionStatus("Torderel.Irw.Common.Bearbeiten.SuchenToolItem");
                if (actionStatus != null)
                {
                    actionContext.RemoveActionStatus(actionStatus);
                }

                IActionTarget actionTarget = actionContext.GetActionTarget("Torderel.Irw.Common.CopyAllRows");
                if (actionTarget != null)
                {
                    actionContext.RemoveActionTarget(actionTarget);
                }

                actionTarget = actionContext.GetActionTarget("Torderel.Irw.Common.CopySelectedRows");
                if (actionTarget != null)
                {
                    actionContext.RemoveActionTarget(actionTarget);
                }

                actionTarget = actionContext.GetActionTarget("Torderel.Irw.Common.CopyRow");
                if (actionTarget != null)
                {
                    actionContext.RemoveActionTarget(actionTarget);
                }

                actionTarget = actionContext.GetActionTarget("Torderel.Irw.Common.PrintList");
                if (actionTarget != null)
                {
                    actionContext.RemoveActionTarget(actionTarget);
                }

                actionTarget = actionContext.GetActionTarget("Torderel.Irw.Common.GridPassToExcel");
                if (actionTarget != null)
                {
                    actionContext.RemoveActionTarget(actionTarget);
                }

                actionTarget = actionContext.GetActionTarget("View.GroupPanel");
                if (actionTarget != null)
                {
                    actionContext.RemoveActionTarget(actionTarget);
                }

                actionTarget = actionContext.GetActionTarget("View.SearchPanel");
                if (actionTarget != null)
                {
                    actionContext.RemoveActionTarget(actionTarget);
                }

                actionTarget = actionContext.GetActionTarget("Torderel.Irw.Common.Bearbeiten.SuchenToolItem");
                if (actionTarget != null)
                {
                    actionContext.RemoveActionTarget(actionTarget);
                }
            }
            // The context is deactivated before it is removed from its level, and then the action
            // references are cleared.
            if (actionContextLevel != null && actionContext != null)
            {
                actionContext.Deactivate();
                actionContextLevel.RemoveActionContext(actionContext);
            }
            actionContext = null;
            actionContextLevel = null;
            actionManager = null;
            actionSourceHost = null;

        }
        #endregion

        #region Nested Type: StatusRefreshType
        /// <summary>
        /// Pending status bar work, from a full rebuild down to nothing pending. All is the default
        /// value, and the event handlers merge new requests into the pending one.
        /// </summary>
        private enum StatusRefreshType
        {
            All,
            RowsCount,
            SelectedRowsCount,
            AdditionalStatusInfo,
            None
        }
        #endregion Nested Type: StatusRefreshType
    }
}
