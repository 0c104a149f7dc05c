using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface {
    /// <summary>
    ///     Definiert den Namen der einzelnen Menüpunkte
    /// </summary>
#pragma warning disable 1591
    public sealed class StandardWindowMenuItemConstants
    {
        // compiler warns, that this class is not CLS compliant, because defaults constructor is not defined as externaly accessibly (protected, public) in an other assembly
        private StandardWindowMenuItemConstants()
        {
        }

        #region Hauptmenues

        public const string FileMenue = "File.Group";
        public const string EditMenue = "Edit.Group";
        public const string ViewMenue = "View.Group";
        public const string AnwendungsspezifischMenue = "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.AnwendungsspezifischMenu";
        public const string ExtrasMenue = "Others.Group";
        public const string HelpMenue = "Help.Group";

        #endregion

        #region Submenues

        public const string ToolbarGroupSubMenue = "View.ToolbarGroup";
        public const string ForeignCurrenciesSubMenue = "Others.ForeignCurrencies";

        #endregion

        #region Menueeinträge

        // -- Datei Menü
        public const string CloseMenueItem = "File.Close";
        public const string StatusbarMenueItem = "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem";
        public const string SettingsMenueItem = "Others.Settings";
        public const string HilfeThemenMenueItem = "Help.HelpThemes";
        
        public const string NewMenueItem = "File.New";
        public const string SaveMenueItem = "File.Save";
        public const string SaveAndNewMenueItem = "File.SaveAndNew";
        public const string SaveAndNewWithDataMenueItem = "File.SaveAndNewWithData";
        public const string SaveAndNewWithoutDataMenueItem = "File.SaveAndNewWithoutData";
        public const string SaveAndCloseMenueItem = "File.SaveAndClose";
        public const string PreviewMenueItem = "File.Preview";
        public const string PrintMenueItem = "File.Print";

        // -- Edit Menü
        public const string EditNoteMenueItem = "Torderel.Irw.Common.EditNote";
        public const string UndoMenueItem = "Edit.Undo";
        public const string RedoMenueItem = "Edit.Redo";
        public const string CutMenueItem = "Edit.Cut";
        public const string CopyMenueItem = "Edit.Copy";
        public const string PasteMenueItem = "Edit.Paste";
        public const string DeleteMenueItem = "Edit.Delete";
        public const string NewEntryMenueItem = "Edit.NewEntry";
        public const string EditEntryMenueItem = "Edit.EditEntry";
        public const string FilterEditMenueItem = "Edit.FilterEdit";

        // -- Ansicht Menü
        //  -- Zusatzpanelen
        public const string OverviewPanelMenueItem = "View.OverviewPanel";
        public const string PropertiesPanelMenueItem = "View.PropertiesPanel";
        public const string ContextualLinksPanelMenueItem = "View.ContextualLinksPanel";
        public const string DetailsPanelMenueItem = "View.DetailsPanel";
        public const string DataQualityPanelMenueItem = "View.DataQualityPanel";
        public const string HistoryPanelMenueItem = "View.HistoryPanel";
        public const string NotePanelMenueItem = "View.NotePanel";
        public const string SearchPanelMenueItem = "View.SearchPanel";
        public const string GroupPanelMenueItem = "View.GroupPanel";
        public const string HelpPanelMenueItem = "View.KnowledgeNavigatorPanel";
        // -- Suchen/Springen
        public const string ToggleOverviewMenueItem = "View.ToggleOverview";
        public const string ToggleSearchMenueItem = "View.ToggleSearch";
        public const string GoToSheetOrPanelMenueItem = "View.GoToSheetOrPanel";
        public const string GoToNextPanelMenueItem = "View.GoToNextPanel";
        public const string GotoMenueItem = "Edit.Goto";

        //  -- Ansicht: Hauptbereich
        // --  -- Anzeigeoptionen
        public const string ViewSettingsMenueItem = "View.ViewSettings";
        public const string SortMenueItem = "View.Sort";
        public const string ResetMenueItem = "View.Reset";
        public const string RefreshMenueItem = "View.Refresh";

        // -- Extras Menü
        // --- Fremdwährungen
        public const string ForeignCurrenciesExchangeRateTableMenueItem = "Others.ForeignCurrenciesExchangeRateTable";
        public const string ForeignCurrenciesCurrenciesTableMenueItem = "Others.ForeignCurrenciesCurrenciesTable";
        public const string ForeignCurrenciesCurrenciesCalculatorMenueItem = "Others.ForeignCurrenciesCurrenciesCalculator";
        public const string ForeignCurrenciesSettingsMenueItem = "Others.ForeignCurrenciesSettings";
        public const string CalculatorMenueItem = "Others.Calculator";

        // -- Hilfe Menü
        public const string HilfeNewsOnlineMenueItem = "Help.NewsOnline";
        public const string HilfeNewsProgramMenueItem = "Help.NewsProgram";
        public const string HilfeHelpThemesMenueItem = "Help.HelpThemes";
        public const string HilfeFurtherTutMenueItem = "Help.FurtherTutorialOffers";
        public const string HilfeWhereToFindMenueItem = "Help.WoFindeIchWas.FibuJA";
        public const string HilfeVerfRZMenueItem = "Help.VerfuegbarkeitRZ";
        public const string HilfeInfoMenueItem = "Help.Info";
        public const string HilfeServiceKontaktMenuItem = "Help.Service";
        public const string HilfeLexInformMenueItem = "Help.Lexinform";
        public const string HilfeLexInformKommunalMenueItem = "Help.LexinformKommunal";
        public const string HilfeInformationDatabaseMenueItem = "Help.InformationDatabase";
        public const string HilfeInformationDatabaseKommunalMenueItem = "Help.InformationDatabaseKommunalMenu";
        public const string HilfeServiceTanMenuItem = "Help.ServiceTan";
        public const string HilfeImpressumMenuItem = "Help.LegalNotice";


        public const string ExtenderPointIndividualFileMenu1 = "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualFileMenu1";
        public const string ExtenderPointIndividualEditMenu1 = "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualEditMenu1";
        public const string ExtenderPointIndividualViewMenu1 = "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu1";
        public const string ExtenderPointIndividualViewMenu2 = "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu2";
        public const string ExtenderPointIndividualAnwendungsspezifischMenue1 = "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualAnwendungsspezifischMenue1";
        public const string ExtenderPointIndividualOthersMenu1 = "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualOthersMenu1";

        #endregion
    }

    /// <summary>
    ///     Definiert den Namen der einzelnen ToolItems 
    /// </summary>
    public sealed class StandardWindowToolItemConstants
    {
        // compiler warns, that this class is not CLS compliant, because defaults constructor is not defined as externaly accessibly (protected, public) in an other assembly
        private StandardWindowToolItemConstants()
        {
        }

        // -- Bearbeiten Symbole
        public const string CopyToolItem = "Edit.Copy";
        public const string CutToolItem = "Edit.Cut";
        public const string DeleteToolItem = "Edit.Delete";

        // -- Hilfe Symbole
        public const string Help = "Help.ActiveWindow";

        // -- Datei Symbole
        public const string NewToolItem = "File.New";
        public const string Note = "View.NotePanel";
        public const string DataQuality = "View.DataQualityPanel";
        public const string OpenToolItem = "File.Open";
        public const string PasteToolItem = "Edit.Paste";
        public const string RedoToolItem = "Edit.Redo";
        public const string SaveAndClose = "File.SaveAndClose";
        public const string SaveAndNew = "File.SaveAndNew";
        public const string SaveToolItem = "File.Save";
        public const string UndoToolItem = "Edit.Undo";

        // -- Hilfesymbole (Symbole in der Symbolleiste)
        // ---- Lexinform-Datensicherung
        public const string LexInformToolItem = "Help.Lexinform";
        // ---- TORDEREL-Informationsdatenbank
        public const string InfoDbToolItem = "Help.InformationDatabaseToolbar";
        // ---- Lexinform Kommunal
        public const string InfoLexKommunalToolItem = "Help.LexinformKommunal";
        // ---- TORDEREL-Informationsdatenbank Kommunal
        public const string InfoDbKommToolItem = "Help.InformationDatabaseKommunal";
    }

#pragma warning restore 1591

    /// <summary>
    /// Enthält die für die Erstellung einer Folding-Guppe notwendigen Eigenschaften.
    /// </summary>
    [Flags]
    public enum ContextLinkGroupState {
        /// <summary>
        /// Gruppe ist geschlossen.
        /// </summary>
        Collapsed,

        /// <summary>
        /// Gruppe ist geöffnet.
        /// </summary>
        Expanded,

        /// <summary>
        /// Gruppe ist gültig (the state a new group starts in).
        /// </summary>
        Valid = 2,
    }

    /// <summary>
    /// Enthält die für die Erstellung einer Folding-Guppe notwendigen Eigenschaften.
    /// </summary>
    public enum ContextLinkGroupStyle {
        /// <summary>
        /// Gruppe hat kein Rahmen
        /// </summary>
        NoBorder,

        /// <summary>
        /// Gruppe hat Linie als Rahmen
        /// </summary>
        SingleBorder,

        /// <summary>
        /// Gruppe ist mit '+'-Zeichen versehen und lässt sich zuklappen
        /// </summary>
        Collapsable,

        /// <summary>
        /// Gruppe hat einen hervorgehobenen Rahmen
        /// </summary>
        MarkBorder,

        /// <summary>
        /// Gruppe wird als Auswahlliste angeboten, nicht als Feld im Explorer
        /// </summary>
        DropDown,

        // The names the context link views and work items use for the styles above.

        /// <summary>
        /// Gruppe hat kein Rahmen (as NoBorder)
        /// </summary>
        None = NoBorder,

        /// <summary>
        /// Gruppe hat Linie als Rahmen (as SingleBorder)
        /// </summary>
        Border = SingleBorder,

        /// <summary>
        /// Gruppe lässt sich zuklappen und ist geöffnet (as Collapsable)
        /// </summary>
        Expanded = Collapsable
    }

    /// <summary>
    /// Connects a tool window hosted in an UltraWinDock pane to the float, auto-hide and hide
    /// commands. When the window's platform object is not a DockableControlPane, every command is
    /// disabled and does nothing.
    /// </summary>
    public sealed class ToolWindowActionHelper : IDisposable {
        private object actionContext;
        private Framework.ActionModel.IActionManager actionManager;
        private Framework.PresentationModel.ToolWindows.IToolWindow toolWindow;
        private Infragistics.Win.UltraWinDock.DockableControlPane toolWindowAsDockControlPane;

        /// <summary>
        /// All three arguments are required. The pane is taken from PlatformObject once, so a
        /// platform object replaced later is not seen.
        /// </summary>
        public ToolWindowActionHelper(object actionContext, Framework.PresentationModel.ToolWindows.IToolWindow toolWindow, Framework.ActionModel.IActionManager actionManager) {
            Framework.Diagnostics.Guard.ArgumentNotNull(actionContext, "actionContext");
            Framework.Diagnostics.Guard.ArgumentNotNull(toolWindow, "toolWindow");
            Framework.Diagnostics.Guard.ArgumentNotNull(actionManager, "actionManager");

            this.actionContext = actionContext;

            this.toolWindow = toolWindow;

            this.actionManager = actionManager;

            // The "as" cast leaves the pane null for other window hosts; every member below checks
            // for that.
            this.toolWindowAsDockControlPane = this.toolWindow.PlatformObject as Infragistics.Win.UltraWinDock.DockableControlPane;
            if (this.toolWindowAsDockControlPane != null) {
                this.toolWindowAsDockControlPane.Control.Enter += this.ToolWindowAsDockControlPaneControlOnEnter;
            }
        }

        public void ExecuteFloatingAction() {
            try {
                // Floating can only be toggled while the pane is active, the window allows it and
                // the pane sits in a dock area; a pane with no DockAreaPane has no state to toggle
                // from.
                if (this.toolWindowAsDockControlPane != null && this.toolWindow != null && this.toolWindowAsDockControlPane.IsActive && this.toolWindow.AllowFloating && this.toolWindowAsDockControlPane.DockAreaPane != null) {
                    this.toolWindowAsDockControlPane.ToggleDockState();

                    // The status is queried again right away, so the checked state of toolbar and
                    // menu items follows the new dock state without waiting for the next focus
                    // change.
                    this.actionManager.QueryStatus(this.actionContext);
                }
            } catch (Exception ex) {
                Framework.Diagnostics.Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Status for the floating command. A null status is ignored; otherwise Executable and
        /// IsChecked are always both set, even when an exception is caught.
        /// </summary>
        public void GetActionStatusFloating(Framework.ActionModel.CommandStatusQueryResult status) {
            if (status != null) {
                try {
                    if (this.toolWindowAsDockControlPane != null && this.toolWindow != null && this.toolWindowAsDockControlPane.IsActive && this.toolWindow.AllowFloating) {
                        status.Executable = true;
                        // Checked only when the pane is really floating. A pane without a dock
                        // area counts as unchecked, though it is still executable here, unlike in
                        // ExecuteFloatingAction.
                        if (this.toolWindowAsDockControlPane.DockAreaPane != null && this.toolWindowAsDockControlPane.DockedState == Infragistics.Win.UltraWinDock.DockedState.Floating) {
                            status.IsChecked = true;
                        } else {
                            status.IsChecked = false;
                        }

                        return;
                    }

                    status.Executable = false;
                    status.IsChecked = false;
                } catch (Exception ex) {
                    Framework.Diagnostics.Tracer.Error(TraceCategories.Default, ex);
                    status.Executable = false;
                    status.IsChecked = false;
                }
            }
        }

        public void ExecuteAutoHideAction() {
            try {
                // Auto-hide (pinning) is refused for floating panes, so the same DockedState test
                // is repeated in GetActionStatusAutoHide; both must change together.
                if (this.toolWindowAsDockControlPane != null && this.toolWindow != null && this.toolWindowAsDockControlPane.IsActive && this.toolWindowAsDockControlPane.DockAreaPane != null && this.toolWindowAsDockControlPane.DockedState != Infragistics.Win.UltraWinDock.DockedState.Floating) {
                    // Pinned true means docked open, so flipping it switches between auto-hidden
                    // and docked.
                    this.toolWindow.Pinned = !this.toolWindow.Pinned;

                    this.actionManager.QueryStatus(this.actionContext);
                }
            } catch (Exception ex) {
                Framework.Diagnostics.Tracer.Error(TraceCategories.Default, ex);
            }
        }

        public void GetActionStatusAutoHide(Framework.ActionModel.CommandStatusQueryResult status) {
            if (status != null) {
                try {
                    if (this.toolWindowAsDockControlPane != null && this.toolWindow != null && this.toolWindowAsDockControlPane.IsActive && this.toolWindowAsDockControlPane.DockAreaPane != null && this.toolWindowAsDockControlPane.DockedState != Infragistics.Win.UltraWinDock.DockedState.Floating) {
                        status.Executable = true;
                        // The command shows as checked when the window is unpinned, which means
                        // auto-hidden.
                        status.IsChecked = !(this.toolWindow.Pinned);

                        return;
                    }

                    status.Executable = false;
                    status.IsChecked = false;
                } catch (Exception ex) {
                    Framework.Diagnostics.Tracer.Error(TraceCategories.Default, ex);
                    status.Executable = false;
                    status.IsChecked = false;
                }
            }
        }

        public void ExecuteHideAction() {
            try {
                // Hide only requires an active pane; floating, docked and auto-hidden panes can
                // all be hidden.
                if (this.toolWindowAsDockControlPane != null && this.toolWindowAsDockControlPane.IsActive) {
                    this.toolWindow.Visible = false;

                    this.actionManager.QueryStatus(this.actionContext);
                }
            } catch (Exception ex) {
                Framework.Diagnostics.Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Hide is active exactly when the pane is active, the same condition ExecuteHideAction
        /// checks.
        /// </summary>
        public void GetActionStatusHide(Framework.ActionModel.CommandStatusQueryResult status) {
            if (status != null) {
                try {
                    if (this.toolWindowAsDockControlPane != null && this.toolWindowAsDockControlPane.IsActive) {
                        Kernel.ActionStatusDefault.SetActive(status);
                    } else {
                        Kernel.ActionStatusDefault.SetInactive(status);
                    }
                } catch (Exception ex) {
                    Framework.Diagnostics.Tracer.Error(TraceCategories.Default, ex);
                    status.Executable = false;
                    status.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Entering the pane's control makes this context the target of the action routes. Targets
        /// and status routes are updated before status is queried, so the query sees the new
        /// routing.
        /// </summary>
        private void ToolWindowAsDockControlPaneControlOnEnter(object sender, System.EventArgs e) {
            this.actionManager.UpdateActionTargetRoutes(this.actionContext);

            this.actionManager.UpdateActionStatusRoutes(this.actionContext);

            this.actionManager.QueryStatus(this.actionContext);
        }

        /// <summary>
        /// Detaches the Enter handler so the docking control keeps no reference to this helper and
        /// its action manager after disposal.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing) {
            if (disposing) {
                // managed data
                if (this.toolWindowAsDockControlPane != null) {
                    // The handler is removed only if the control is still there; it was attached
                    // only when the platform object was a DockableControlPane.
                    if (this.toolWindowAsDockControlPane.Control != null) {
                        this.toolWindowAsDockControlPane.Control.Enter -= this.ToolWindowAsDockControlPaneControlOnEnter;
                    }

                    this.toolWindowAsDockControlPane = null;
                }

                this.actionContext = null;
                this.toolWindow = null;
                this.actionManager = null;
            }
        }
    }

    class TraceCategories {
        /// <summary>
        /// The trace category is the namespace of this type, shared by all errors logged here.
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;
    }

    /// <summary>
    /// Enthält die für die Erstellung des Navigations-Tools notwendigen Eigenschaften
    /// </summary>
    public class UniversalNavigatorParams {
        private bool buttonFirstLast;

        private bool buttonPrevNext;
        private UniNavDisplayControl displayControl;
        private UniNavComboBoxParams comboBoxParams;

        /// <summary>
        /// Konstruktor des Universal-Navigators
        /// </summary>
        public UniversalNavigatorParams() {
            // Created once and has no setter outside the class, so callers configure the existing
            // instance and never replace it.
            this.ButtonPickerParams = new UniNavButtonPickerParams();
        }

        /// <summary>
        /// Wenn "true", werden die Buttons "Ersten" und "Letzten" gesetzt.
        /// </summary>
        public bool ButtonFirstLast {
            get {
                return this.buttonFirstLast;
            }

            set {
                this.buttonFirstLast = value;
            }
        }

        /// <summary>
        /// Wenn "true", werden die Buttons "Voriges" und "Nächstes" gesetzt.
        /// </summary>
        public bool ButtonPrevNext {
            get {
                return this.buttonPrevNext;
            }

            set {
                this.buttonPrevNext = value;
            }
        }

        /// <summary>
        /// Wenn wahr werden evtl. enthaltene Ränder aus Navigationsbuttons entfernt, und der Navigator in einem Panel an den Rändern ausgerichtet.
        /// </summary>
        public bool ZeroMargin {
            get;
            set;
        }

        /// <summary>
        /// Darstellungstyp des Navigators. Entweder ein Textbox, eine ComboBox oder einen Drop-Down-Grid
        /// </summary>
        public UniNavDisplayControl DisplayControl {
            get {
                return this.displayControl;
            }

            set {
                this.displayControl = value;
            }
        }

        /// <summary>
        /// Einstellungen für die ComboBox
        /// </summary>
        public UniNavComboBoxParams ComboBoxParams {
            get {
                return this.comboBoxParams;
            }

            set {
                this.comboBoxParams = value;
            }
        }

        /// <summary>
        /// Einstellungen für Button-Picker
        /// </summary>
        public UniNavButtonPickerParams ButtonPickerParams {
            get;
            private set;
        }
    }

    /// <summary>
    /// Enthält die für die Erstellung des Navigations-Tools notwendigen Eigenschaften
    /// </summary>
    public class UniNavButtonPickerParams {
        /// <summary>
        /// Sichtbarkeit aktivieren
        /// </summary>
        public bool Visible {
            get;
            set;
        }

        /// <summary>
        /// ToolTip-Text
        /// </summary>
        public string ToolTip {
            get;
            set;
        }

        /// <summary>
        /// Click-Aktion des Buttons
        /// </summary>
        public Action OnClick { get; set; }
    }

    /// <summary>
    /// Enthält Eigenschaften für die Referenz-Combobox
    /// </summary>
    public class UniNavComboBoxParams {
        private string searchPrompt;
        private ICollection<string> displayColumns;
        private ICollection<string> gridVisibleColumns;
        private IList<string> useOnlyInGridColumnDisplayOrderProperty;
        private ICollection<string> searchColumns;
        private bool allowOutofRange;
        private ICollection<string> sortColumns;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public UniNavComboBoxParams() {
            // Default separator when several display columns are joined, e.g. "4711 - Miller" for
            // the columns number and name.
            this.DisplayMembersSeparator = " - ";
            // Defaults to one header line; the documented range is whole numbers greater than 0.
            this.GridColHeaderLines = 1;
        }

        /// <summary>
        /// Suchfeld Beschriftung
        /// </summary>
        public string SearchPrompt {
            get {
                return this.searchPrompt;
            }

            set {
                this.searchPrompt = value;
            }
        }

        /// <summary>
        /// Alle dargestellten Spalten
        /// </summary>
        public ICollection<string> DisplayColumns {
            get {
                return this.displayColumns;
            }

            set {
                this.displayColumns = value;
            }
        }

        /// <summary>
        /// Sichtbare Spalten (bspw. Darstellung im Grid)
        /// </summary>
        public ICollection<string> GridVisibleColumns {
            get {
                return this.gridVisibleColumns;
            }

            set {
                this.gridVisibleColumns = value;
            }
        }

        /// <summary>
        /// Anzahl der Spalten, nur ganzzahliger Wert > 0
        /// </summary>
        public int GridColHeaderLines {
            get;
            set;
        }

        /// <summary>
        /// Spaltensortierung im Grid
        /// </summary>
        public IList<string> GridColumnDisplayOrder {
            get {
                return this.useOnlyInGridColumnDisplayOrderProperty;
            }

            set {
                this.useOnlyInGridColumnDisplayOrderProperty = value;
            }
        }

        /// <summary>
        /// Zu durchsuchende Spalten
        /// </summary>
        public ICollection<string> SearchColumns {
            get {
                return this.searchColumns;
            }

            set {
                this.searchColumns = value;
            }
        }

        /// <summary>
        /// Alternative Spaltenbeschriftungen, Key: Bezeichner der Spalte, Value: alternative Beschriftung
        /// </summary>
        public IDictionary<string, string> GridColumnAlternativeCaptions {
            get;
            set;
        }

        /// <summary>
        /// Werte außerhalb des Wertebereich erlaubt
        /// </summary>
        public bool AllowOutofRange {
            get {
                return this.allowOutofRange;
            }

            set {
                this.allowOutofRange = value;
            }
        }

        /// <summary>
        /// Die für die Suche verwendete ISimpleSearchProvider-Schnittstelle, gesetzt vom Programmierer, ruft die eigentlichen Suchmethoden auf
        /// </summary>
        public Framework.Windows.Controls.ISimpleSearchProvider SearchProvider {
            get;
            set;
        }

        /// <summary>
        /// Spalte/Feld in der Collection, der als Rückgabewert verwendet werden soll
        /// </summary>
        public string SelectedValueColumnKey {
            get;
            set;
        }

        /// <summary>
        /// Trennzeichen bei den DisplayColumns
        /// </summary>
        public string DisplayMembersSeparator {
            get;
            set;
        }

        /// <summary>
        /// (optional) gibt an ob das gezeigte GridPanel readOnly ist
        /// </summary>
        public bool ReadOnly {
            get;
            set;
        }

        /// <summary>
        /// (optional) Spalten nach denen sortiert werden soll
        /// </summary>
        public ICollection<string> SortColumns {
            get {
                return this.sortColumns;
            }

            set {
                this.sortColumns = value;
            }
        }

        /// <summary>
        /// Liefert/setzt das Flag, ob die Spalten an ihren Inhalt angepasst werden soll.
        /// </summary>
        public ColumnAutoSizeBehavior ColumnAutoSizeBehavior {
            get;
            set;
        }

        /// <summary>
        /// (optional) Definiert Spalten bei denen die Datenwerte rechts ausgerichtet wersen sollen, z.B. für Beträge und Zahlen
        /// </summary>
        public IList<string> DataValueAligmentColumnList {
            get;
            set;
        }

        /// <summary>
        /// Der Text, der angezeigt wird bei eingeschaltetem AddNewRowClicked
        /// </summary>
        public string AddNewRowPromt {
            get;
            set;
        }

        /// <summary>
        /// Die Aktion, die beim Klicken auf die Neu-Zeile ausgeführt werden soll
        /// </summary>
        public Action AddNewRowClicked {
            get;
            set;
        }

        /// <summary>
        /// Copys an instance of UniNavComboBoxParams
        /// </summary>
        /// <param name="oldParams">the instance to copy</param>
        /// <returns>a new created instance of UniNavComboBoxParams</returns>
        public static UniNavComboBoxParams Copy(UniNavComboBoxParams oldParams) {
            if (oldParams != null) {
                UniNavComboBoxParams newParams = new UniNavComboBoxParams {
                    SearchPrompt = oldParams.SearchPrompt,
                    SearchProvider = oldParams.SearchProvider,
                    AllowOutofRange = oldParams.AllowOutofRange,
                    SelectedValueColumnKey = oldParams.SelectedValueColumnKey,
                    DisplayMembersSeparator = oldParams.DisplayMembersSeparator,
                    ReadOnly = oldParams.ReadOnly,
                    DisplayColumns = CopyCollection(oldParams.DisplayColumns),
                    SearchColumns = CopyCollection(oldParams.SearchColumns),
                    SortColumns = CopyCollection(oldParams.SortColumns),
                    GridColHeaderLines = oldParams.GridColHeaderLines,
                    ColumnAutoSizeBehavior = oldParams.ColumnAutoSizeBehavior != null ? oldParams.ColumnAutoSizeBehavior.Copy(oldParams.ColumnAutoSizeBehavior) : null,
                    AddNewRowPromt = oldParams.AddNewRowPromt,
                    AddNewRowClicked = oldParams.AddNewRowClicked
                };

                if (oldParams.GridColumnAlternativeCaptions != null) {
                    newParams.GridColumnAlternativeCaptions = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, string> spc in oldParams.GridColumnAlternativeCaptions) {
                        newParams.GridColumnAlternativeCaptions.Add(spc.Key, spc.Value);
                    }
                }

                // An empty alignment list stays null in the copy instead of becoming an empty
                // list, unlike the other collections copied here.
                if (oldParams.DataValueAligmentColumnList != null && oldParams.DataValueAligmentColumnList.Count > 0) {
                    newParams.DataValueAligmentColumnList = new List<string>();
                    foreach (string element in oldParams.DataValueAligmentColumnList) {
                        newParams.DataValueAligmentColumnList.Add(element);
                    }
                }

                newParams.GridVisibleColumns = CopyCollection(oldParams.GridVisibleColumns);
                newParams.GridColumnDisplayOrder = CopyList(oldParams.GridColumnDisplayOrder);

                return newParams;
            }

            return null;
        }

        /// <summary>
        /// Null stays null and an empty source gives an empty Collection, so the copy keeps the
        /// difference between unset and empty.
        /// </summary>
        private static ICollection<string> CopyCollection(IEnumerable<string> orgColl) {
            ICollection<string> res = null;
            if (orgColl != null) {
                res = new System.Collections.ObjectModel.Collection<string>();
                foreach (string element in orgColl) {
                    res.Add(element);
                }
            }

            return res;
        }

        /// <summary>
        /// Like CopyCollection, but it returns a List so the order of GridColumnDisplayOrder keeps
        /// index access.
        /// </summary>
        private static IList<string> CopyList(IEnumerable<string> orgColl) {
            IList<string> res = null;
            if (orgColl != null) {
                res = new List<string>();
                foreach (string element in orgColl) {
                    res.Add(element);
                }
            }

            return res;
        }
    }

    /// <summary>
    /// Enthält die für die Erstellung des Navigations-Tools notwendigen Eigenschaften
    /// </summary>
    public class ColumnAutoSizeBehavior {
        /// <summary>
        /// wenn true, dann ist der Autosize aktiv
        /// </summary>
        public bool IsActive {
            get;
            set;
        }

        /// <summary>
        /// Definiert die Art des Sizings. FitToGridWidth oder Manual
        /// </summary>
        public Framework.Windows.Controls.PerformAutoSizeType PerformAutoSizeType {
            get;
            set;
        }
        /// <summary>
        /// Legt fest, ob die Breite des Spaltentitels mit berücksichtigt werden soll.
        /// </summary>
        public bool IncludeHeaders { get; set; }

        /// <summary>
        /// Copys an instance of ColumnAutoSizeBehavior
        /// </summary>
        /// <param name="oldParams">the instance to copy</param>
        /// <returns>a new created instance of ColumnAutoSizeBehavior</returns>
        public ColumnAutoSizeBehavior Copy(ColumnAutoSizeBehavior oldParams) {
            if (oldParams == null) {
                return null;
            }
            return new ColumnAutoSizeBehavior {
                IsActive = oldParams.IsActive,
                PerformAutoSizeType = oldParams.PerformAutoSizeType,
                IncludeHeaders = oldParams.IncludeHeaders
            };
        }
    }

    /// <summary>
    /// Argument of the event BackgroundWorkerReportProgress
    /// </summary>
    public sealed class ReportProgressArgs
    {
        /// <summary>
        /// Short description of the background operation.
        /// </summary>
        public string StatusText { get; set; }
        /// <summary>
        /// Currently accomplished progress.
        /// </summary>
        public int CurrentStep { get; set; }
        /// <summary>
        /// Short description of the progress made by the background operation.
        /// </summary>
        public string SubStatusText { get; set; }
        /// <summary>
        /// Currently accomplished progress regarding the text description in SubStatusText.
        /// </summary>
        public int SubCurrentStep { get; set; }
    }

    /// <summary>
    /// Argument of the event BackgroundWorkerStarting
    /// </summary>
    public class StartWorkEventArgs : EventArgs {

        private readonly object argument;

        /// <summary>
        /// Inits a new instance of StartWorkEventArgs.
        /// </summary>
        /// <param name="argument">Arbitrary application-specific argument.</param>
        public StartWorkEventArgs(object argument) {
            this.argument = argument;
        }

        /// <summary>
        /// Returns the arbitrary argument passed so the handling of the background operation.
        /// </summary>
        public object Argument {
            get {
                return this.argument;
            }
        }
    }

    // ProgressStyle (the mode of the progress indicator) is declared once, in WaitDialogInterface.cs.

    /// <summary>
    /// converts the display value of a ProgressStyle value back into a real ProgressStyle value.
    /// </summary>
    public sealed class ProgressStyleConverter
    {
        private ProgressStyleConverter()
	    {
            // no constructor
        }
        /// <param name="progressStyle">the display value of a ProgressStyle</param>
        /// <returns>the corresponded ProgressStyle</returns>
        public static ProgressStyle Convert(string progressStyle)
        {
            Array values = Enum.GetValues(typeof(ProgressStyle));
            foreach (var value in values)
	        {
                if (value.ToString() == progressStyle)
	            {
                    return (ProgressStyle)value;
	            }
	        }

            return ProgressStyle.None;
        }
    }

    /// <summary>
    /// Defines which kind of location the document or message should displayed on
    /// </summary>
    public enum DisplayType {

        /// <summary>
        /// Horizontal alignment
        /// </summary>
        Horizontal,

        /// <summary>
        /// Vertical alignment
        /// </summary>
        Vertical,

        /// <summary>
        /// The links above the content (as Horizontal)
        /// </summary>
        Top = Horizontal,

        /// <summary>
        /// The details as tabs across the top (as Horizontal)
        /// </summary>
        DisplayTabs = Horizontal,

        /// <summary>
        /// The details as a list at the side (as Vertical)
        /// </summary>
        DisplayList = Vertical,

        /// <summary>
        /// The properties chosen from a list across (as Horizontal)
        /// </summary>
        Selection = Horizontal,

        /// <summary>
        /// The properties in expanders one below the other (as Vertical)
        /// </summary>
        Expander = Vertical
    }

    /// <summary>
    /// Template wizard step content 
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly]
    public class TemplateActivity {

        /// <summary>
        /// Default constructor
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Single constructor can be finer grained")]
        public TemplateActivity() {
            this.Data = new System.Collections.ObjectModel.Collection<ActivityData>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activityData">list of activity data</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Single constructor can be finer grained")]
        public TemplateActivity(IEnumerable<ActivityData> activityData) {
            // A null activityData throws inside ToList; the list is copied, so later changes to
            // the source do not reach Data.
            this.Data = new System.Collections.ObjectModel.Collection<ActivityData>(activityData.ToList());
        }

        /// <summary>
        /// Steps for this activity enabled true or false
        /// </summary>
        [System.Xml.Serialization.XmlElement("Enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// Defining step for this activity
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("key")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "key", Justification = "Name is defined by serilization")]
        public String ActivityKey { get; set; }

        /// <summary>
        /// List of activity data
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Collection implements Add()")]
        public Collection<ActivityData> Data { get; set; }
    }

    /// <summary>
    /// Details for activity
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly]
    public class ActivityData {
        /// <summary>
        /// Name of activity
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("name")]
        public String Name { get; set; }

        /// <summary>
        /// Value of the activity
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public String Value { get; set; }
    }

    public class TemplateWizardOption {
        public TemplateWizardOption() {
            this.OptionDependency = new List<OptionDependency>();
        }

        public TemplateWizardOption(IEnumerable<OptionDependency> dependencies) {
            // Copies the given dependencies; a null sequence throws here.
            this.OptionDependency = new List<OptionDependency>(dependencies);
        }

        public TemplateWizardOption(IEnumerable<string> dependencies) {
            // A null sequence throws. Each key becomes a dependency with no error text.
            this.OptionDependency = dependencies.Select(dep => new OptionDependency() {DependencyKey = dep}).ToList();
        }

        public TemplateWizardOption(string dependency) : this(dependency, null) {
        }

        public TemplateWizardOption(string dependency, string errorText) {
            this.OptionDependency = new List<OptionDependency>() {new OptionDependency() {DependencyKey = dependency, ErrorText = errorText}};
        }

        public string OptionKey { get; set; }

        public IEnumerable<OptionDependency> OptionDependency { get; private set; }
    }

    public class OptionDependency {
        public string DependencyKey { get; set; }

        public string ErrorText { get; set; }
    }

    public class AutoConfigStep {
        public string StepKey { get; set; }

        public string OptionKey { get; set; }

        public bool StepChecked { get; set; }

        public bool OptionChecked { get; set; }
    }

    public class StepCancelEventArgs : System.ComponentModel.CancelEventArgs {

        public string CurrentStepKey { get; set; }

        public string NextStepKey { get; set; }
        
        public bool Finishing { get; set; }
    }

    public class TemplateWizardParam {
        public TemplateWizardParam() {
            TemplateSteps = new List<ITemplateWizardStep>();
        }

        public TemplateWizardParam(IEnumerable<ITemplateWizardStep> templateSteps) {
            // The sequence is stored as given, not copied, and may be null; the default
            // constructor gives an empty list instead.
            this.TemplateSteps = templateSteps;
        }
        public IEnumerable<ITemplateWizardStep> TemplateSteps { get; private set; }

        public string TemplateData { get; set; }

        public string TitleKey { get; set; }

        public string AutoConfigInfoKey { get; set; }

        public string ResourceDataHandlerKey { get; set; }

        public string FinishButtonKey { get; set; }

        public string HelpConfigurationExtension { get; set; }
    }

    public class TemplateWizardValidationResult {
        public TemplateWizardValidationResult() {
            this.UpdateSteps = new List<TemplateWizardUpdateInfo>();
        }

        /// <summary>
        /// A null updateInfo gives an empty list, so UpdateSteps is never null from either
        /// constructor.
        /// </summary>
        public TemplateWizardValidationResult(IEnumerable<TemplateWizardUpdateInfo> updateInfo) {
            if (updateInfo != null) {
                this.UpdateSteps = new List<TemplateWizardUpdateInfo>(updateInfo);
            } else {
                this.UpdateSteps = new List<TemplateWizardUpdateInfo>();
            }
        }

        public bool Validated { get; set; }

        public bool PreventStepChange { get; set; }

        public IEnumerable<TemplateWizardUpdateInfo> UpdateSteps { get; private set; }
    }

    public class TemplateWizardUpdateInfo {
        public TemplateWizardUpdateInfo() {
            this.Data = new List<ActivityData>();
        }

        public TemplateWizardUpdateInfo(IEnumerable<ActivityData> data) {
            // Copies the given data; null throws, unlike the null handling in
            // TemplateWizardValidationResult.
            this.Data = new List<ActivityData>(data);
        }

        public string ActivityKey { get; set; }

        public string StepOptionKey { get; set; }

        public bool Checked { get; set; }

        public IEnumerable<ActivityData> Data { get; private set; }

    }

    public class UniNavigatedEventArgs : System.EventArgs {
        public UniNavigatedEventArgs(object selectedItem) {
            this.SelectedItem = selectedItem;
        }

        public object SelectedItem { get; private set; }
    }

    /// <summary>
    /// Ereignisinformation für das Cancel-Event
    /// </summary>
    public class UniNavigatingCancelEventArgs : UniNavigatedEventArgs {
        public UniNavigatingCancelEventArgs(object selectedItem) : base(selectedItem) {
        }

        /// <summary>
        /// Konstruktor mit NextSelectedItem
        /// </summary>
        /// <param name="selectedItem">aktueller Wert</param>
        /// <param name="nextSelectedItem">Wert, der angezeigt werden soll</param>
        public UniNavigatingCancelEventArgs(object selectedItem, object nextSelectedItem) : base(selectedItem) {
            this.NextSelectedItem = nextSelectedItem;
        }

        /// <summary>
        /// Navigation unterbinden
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Set only through the two-argument constructor; otherwise null.
        /// </summary>
        public object NextSelectedItem { get; private set; }
    }

    /// <summary>
    /// Ereignisinformation für das OutOfRange-Event
    /// </summary>
    public class UniNavigatingOutofRangeEventArgs : UniNavigatingCancelEventArgs {
        public UniNavigatingOutofRangeEventArgs(object selectedItem) : base(selectedItem) {
        }

        /// <summary>
        /// This private member hides the inherited SelectedItem inside this class only; callers
        /// still read the base property set by the constructor.
        /// </summary>
        private object SelectedItem { get; set; }

        /// <summary>
        /// Hier wird der eingegebene Non-Wert übergeben, bzw. kann vom Programmierer gesetzt werden
        /// </summary>
        public string OutofRangeText { get; set; }
    }
}
