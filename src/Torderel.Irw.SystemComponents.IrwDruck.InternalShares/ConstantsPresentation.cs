/*
 * Holds the string keys that connect the print designer's parts: event topic names, smart part and
 * workspace identifiers, and keys for stored state. Every member is a compile-time const, so its
 * value is copied into each place that uses it and can also serve as an attribute argument.
 * Nothing here runs; the only contract is that both sides use exactly the same string. The values
 * look like dotted namespaces, but they are plain text and do not change when the classes they
 * mention are renamed or moved.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.InternalShares
{
    internal static class EventConstants
    {
        // Publisher: TabDirektDruckView
        // Subscriber: RdlFileSmartpart, IrwDruckForm
        internal const string ComboboxSimpleSelectionReportChanged = "topic://Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ComboboxSimpleSelectionReportChanged";
        internal const string ComboboxSimpleSelectionReportNew = "topic://Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ComboboxSimpleSelectionReportNew";
        // Publisher: RdlFileSmartpart
        // Subscriber: IrwDruckDesignerView
        internal const string DoEdit = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.DoEdit";
        // Publisher: MMDeviceSettingsDialog
        // Subscriber: TabDirektDruckPage, RdlFileSmartpart
        internal const string PreviewRefresh = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.PreviewRefresh";
        // Publisher: IrwDruckDesignerView
        // Subscriber: RdlFileSmartpart
        internal const string ReportChanged = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ReportChanged";
        // Publisher: RdlFileSmartpart
        // Subscriber: IrwDruckDesignerView
        internal const string ActionEdit = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ActionEdit";
        /// <summary>
        /// This value names a member of IrwDruckDesignerView rather than the EventTopics path. It
        /// is a separate key from ReportChanged.
        /// </summary>
        internal const string DesignerControl_ReportChangedEvent = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DesignerControl_ReportChangedEvent";
        /// <summary>
        /// Also named after an IrwDruckDesignerView member, and a separate string from ActionEdit
        /// and DoEdit.
        /// </summary>
        internal const string dlg_OnAction = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.dlg_OnAction";
        /// <summary>
        /// This value and the next three sit under the DesignerControl path. The text is only a
        /// label and stays fixed if that class is renamed.
        /// </summary>
        internal const string SelectedReportElementsChanged = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.SelectedReportElementsChanged";
        internal const string ReportElementHovered = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.ReportElementHovered";
        /// <summary>
        /// The deepest path in the class. Copy the value exactly, since every character is part of
        /// the key.
        /// </summary>
        internal const string ComboBoxReportElemente_SelectedValueChanged = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.PropertieToolWin.ComboBoxReportElemente_SelectedValueChanged";
        /// <summary>
        /// An event key that is separate from StateConstants.ModelReport, which names stored state
        /// rather than a notification.
        /// </summary>
        internal const string ReportModelChanged = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.ReportModelChanged";
        /// <summary>
        /// Lives under the TabDirektDruck path, unlike the designer topics above.
        /// </summary>
        internal const string ShowSelection = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.TabDirektDruck.ShowSelection";
        internal const string GiveOut = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.GiveOut";
        /// <summary>
        /// Its path names ConfigTool instead of EventTopics. SmartPartConstants.ConfigToolView is a
        /// separate identifier with another value.
        /// </summary>
        internal const string ToApply = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ConfigTool.ToApply";
        /// <summary>
        /// Uses the EventTopics path again. The BSV keys below use a short IRWDruck.BSV prefix, so
        /// the prefix is not a reliable way to group topics.
        /// </summary>
        internal const string ImportWordOkClick = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ImportWordOkClick";

        /// <summary>
        /// Wird vor der Änderung des Bausteins gesetzt 
        /// </summary>
        internal const string BSVBeforeSelectedBausteinChanged = "IRWDruck.BSV.BeforeSelectedBausteinChanged";

        /// <summary>
        /// Wird nach der Änderung des Bausteins gesetzt 
        /// </summary>
        internal const string BSVSelectedBausteinChanged = "IRWDruck.BSV.SelectedBausteinChanged";

        /// <summary>
        /// Wird immer dann gefeuert, wenn ein Standard-Element ausgewählt wird (neue Elemente ausgewählt bzw. alte nochmals aufgerufen)
        /// </summary>
        internal const string BSVSelectedStandardBausteinChanged = "IRWDruck.BSV.SelectedStandardBausteinChanged";

        /// <summary>
        /// Wird gesetzt, um die Standarddaten abzuspeichern. Werden benutzt, sobald auf OK geklickt wird
        /// </summary>
        internal const string BSVSaveStandardData = "IRWDruck.BSV.SaveStandardData";

        /// <summary>
        /// Schreibt die aktuellen Daten des Bausteins in den entsprechenden State. Wird z.B. gebraucht, wenn zwischen Bausteinen gewechselt wird, die jeweils eine andere Position haben. Dann muss die Positionsinformation des alten Bausteins erstmal gespeichert werden, bevor eine neue Standardberechnung anfängt. ECGSC: 92,617
        /// </summary>
        internal const string BSVWriteBausteinChangesIntoState = "IRWDruck.BSV.WriteBausteinChangesIntoState";

        /// <summary>
        /// Dialog für Standardbausteine anzeigen
        /// </summary>
        internal const string BSVShowStandardDialog = "IRWDruck.BSV.ShowStandardDialog";
        /// <summary>
        /// Bausteine speichern
        /// </summary>
        internal const string BSVSaveBausteine = "IRWDruck.BSV.SaveBausteine";
        /// <summary>
        /// Dialog "eigene Bausteine bearbeiten" schließen
        /// </summary>
        internal const string BSVCloseBaustein = "IRWDruck.BSV.BausteinClose";
        /// <summary>
        /// Dialog "Standardbausteine bearbeiten" schließen
        /// </summary>
        internal const string BSVCloseStandardDialog = "IRWDruck.BSV.StandardClose";
    }


    /// <summary>
    /// Smart part identifiers. Most values are the InternalShares namespace followed by the field
    /// name. A lookup compares the string, not the field name, so copy values exactly when adding
    /// one.
    /// </summary>
    internal static class SmartPartConstants
    {
        /// <summary>
        /// The designer's own control, tool windows and preview follow further down as separate
        /// IDs.
        /// </summary>
        internal const string IrwDruckDesignerSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart";
        /// <summary>
        /// This ID and the next four form the TabDirektDruck group. Each is a distinct string, so
        /// no two tabs share an ID.
        /// </summary>
        internal const string TabDirektDruckSettingSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckSettingSmartPart";
        internal const string TabDirektDruckSeiteEinrichtenSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckSeiteEinrichtenSmartPart";
        internal const string TabDirektDruckAusgabesteuerungSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckAusgabesteuerungSmartPart";
        internal const string TabDirektDruckSpaltenEinrichtenSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckSpaltenEinrichtenSmartPart";
        internal const string TabDirektDruckKopfFussEinrichtenSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckKopfFussEinrichtenSmartPart";
        /// <summary>
        /// RdlFileSmartPart and RdlFileSimpleSelectionSmartPart below are separate IDs from this
        /// one.
        /// </summary>
        internal const string IrwDruckSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckSmartPart";
        internal const string RdlFileSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.RdlFileSmartPart";
        internal const string RdlFileSimpleSelectionSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.RdlFileSimpleSelectionSmartPart";
        internal const string AusdruckEditorSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.AusdruckEditorSmartPart";
        /// <summary>
        /// PageSetupSmartPart and ImageSetupSmartPart are independent IDs despite their similar
        /// form.
        /// </summary>
        internal const string PageSetupSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.PageSetupSmartPart";
        internal const string ImageSetupSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ImageSetupSmartPart";
        /// <summary>
        /// The designer control and its property, variable, preview and element windows each get
        /// their own ID.
        /// </summary>
        internal const string DesignerControlSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlSmartPart";
        internal const string DesignerControlPropertieToolSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlPropertieToolVSmartPart";
        internal const string DesignerControlVarToolSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlVarToolSmartPart";
        internal const string DesignerControlPreviewSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlPreviewSmartPart";
        internal const string DesignerToolWndElementsSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsSmartPart";
        internal const string DesignerToolWndElementsContainsEle = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsContainsEle";
        /// <summary>
        /// A separate string from EventConstants.ImportWordOkClick, even though the two share a
        /// stem.
        /// </summary>
        internal const string ImportWordRtfSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ImportWordRtfSmartPart";
        /// <summary>
        /// Ends in View rather than SmartPart. The key is still the full string.
        /// </summary>
        internal const string ConfigToolView = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ConfigToolView";

        /// <summary>
        /// Start of the BSV group. Every field from here to the end of the class carries the
        /// IrwDruckBSV prefix except IrwDruckBausteinSmartPart.
        /// </summary>
        internal const string IrwDruckBSVMainSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVMainSmartPart";
        internal const string IrwDruckBSVVerwaltungSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVVerwaltungSmartPart";
        internal const string IrwDruckBSVMenueSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVMenueSmartPart";
        internal const string IrwDruckBSVBausteinSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVBausteinSmartPart";
        internal const string IrwDruckBSVStandardDatenSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVStandardDatenSmartPart";
        /// <summary>
        /// Close in name to IrwDruckBSVBausteinSmartPart above, but a different ID.
        /// </summary>
        internal const string IrwDruckBausteinSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBausteinSmartPart";
        internal const string IrwDruckBSVVariablesSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVVariablesSmartPart";
        internal const string IrwDruckBSVToolwindowsSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVToolwindowsSmartPart ";
        internal const string IrwDruckBSVBausteinLayoutSmartPart = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVBausteinLayoutSmartPart ";

    }

    // Zustände
    internal static class StateConstants
    {
        /// <summary>
        /// Keys under which state values are stored and read back. A value written under one key is
        /// seen only by code that uses the identical string, so writers and readers should both
        /// refer to these constants. Values here use several prefixes, including
        /// InternalShares.State, the IrwDruckDesignerView path, ReportObjekteDBAccess and BSV.
        /// </summary>
        internal const string RDL_FileVersion = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.RDL_FileVersion";
        internal const string Report = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report";
        internal const string RDLEditHide = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.RDLEditHide";
        /// <summary>
        /// Keys from here to DialogResult use the IrwDruckDesignerView path, except the two
        /// ReportObjekteDBAccess parameters.
        /// </summary>
        internal const string Application = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Application";
        internal const string BasisName = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.BasisName";
        internal const string ReportName = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.ReportName";
        internal const string oldCurrentNavi = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.CurrentNavi";
        internal const string Modal = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Modal";
        internal const string WithLinkbar = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.WithLinkbar";
        /// <summary>
        /// Has the same field name as EventConstants.ReportChanged but a different string. Inside
        /// this namespace, qualify it with the class name: this one is state and the other is an
        /// event topic.
        /// </summary>
        internal const string ReportChanged = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.ReportChanged";
        internal const string CustompropVariablenTableInfo = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.CustompropVariablenTableInfo";
        internal const string RdlFileDilaogParam = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam";
        internal const string RdlFileComboboxParam = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam";
        /// <summary>
        /// The related key PageBackgroundImageCount below uses the short IrwDruck prefix instead of
        /// the full path.
        /// </summary>
        internal const string PageBackgroundImage = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.PageBackgroundImage";
        internal const string SelectionReportElementsChanged = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.SelectionReportElementsChanged";
        internal const string HoveredReportElement = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.HoveredReportElement";
        /// <summary>
        /// Its name resembles EventConstants.ReportModelChanged, but the two are unrelated strings.
        /// The key is this full value, independent of the field name.
        /// </summary>
        internal const string ModelReport = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.m_ModelReport";
        internal const string DialogResult = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DialogResult";

        /// <summary>
        /// Hier wird die Anzahl der in Designer eingebundenen Bilder hinterlassen um das globale Verschieben zu ermitteln (s.a. SID 08176.)
        /// </summary>
        internal const string PageBackgroundImageCount = "IrwDruck.PageBackgroundImageCount";

        // BSV-Konstanten
        internal const string BSVSprache = "Torderel.Irw.SystemComponents.IRWDruck.BSV.Sprache";
        /// <summary>
        /// These two BSV keys use the Presentation path, unlike the BSV keys after them.
        /// </summary>
        internal const string BSVCheckSafe = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSVCheckSafe";
        internal const string BSVCancelTerminating = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSVCancelTerminating";
        /// <summary>
        /// BSVAllBausteine and BSVSelectedBausteine are separate entries, and the selected node is
        /// kept under yet another key.
        /// </summary>
        internal const string BSVAllBausteine = "Torderel.Irw.SystemComponents.IrwDruck.BSV.Bausteine";
        internal const string BSVSelectedBausteine = "Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine";
        internal const string BSVSelectedBausteinNode = "Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteinNode";
        // Wird gesetzt, wenn alle Verweise auf den Musterdaten im Baustein gesetzt sind; dient dem deaktivieren des Button Standard
        internal const string BSVResetToStandardEnabled = "Torderel.Irw.SystemComponents.IrwDruck.BSV.ResetToStandardEnabled";
        /// <summary>
        /// Standard entries keep their own keys, separate from the selected ones above.
        /// </summary>
        internal const string BSVStandardBausteine = "Torderel.Irw.SystemComponents.IrwDruck.BSV.StandardBausteine";
        internal const string BSVStandardNode = "Torderel.Irw.SystemComponents.IrwDruck.BSV.StandardNode";
        internal const string BSVBausteinViewSettings = "Torderel.Irw.SystemComponents.IrwDruck.BSV.BausteinViewSettings";
        /// <summary>
        /// The value ends in TreeNodeCollection while the field is BSVNodeCollection. Lookups
        /// depend only on the value.
        /// </summary>
        internal const string BSVNodeCollection = "Torderel.Irw.SystemComponents.IrwDruck.BSV.TreeNodeCollection";
        internal const string BSVOwnDialogCaption = "Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVOwnDialogCaption";
        internal const string BSVVariables = "Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVVariables";

        // IrwDruckDesignerView
        internal const string EditBackgroundImage = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.EditBackgroundImage";
    }

    /// <summary>
    /// Workspace names. The members are declared public, but the class is internal, so they are
    /// reachable only where the class itself is.
    /// </summary>
    internal static class WorkspaceConstants
    {
        /// <summary>
        /// Shares the TabDirektDruck stem with the tab smart part IDs, but it is a workspace name,
        /// a separate kind of key.
        /// </summary>
        public const string TabDirektDruckWorkspace = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckWorkspace";
        public const string TabDirektDruckAusgabesteuerungWorkspace = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckAusgabesteuerungWorkspace";
    }
}
