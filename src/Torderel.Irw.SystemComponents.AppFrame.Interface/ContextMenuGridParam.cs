using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.Windows.Controls;

#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Klasse, welche u.a. dazu dient, ein dynamisches Kontext-Menü auf einem beliebigen Control zu erzeugen.
    ///   Zu beachten: separate Zuweisung des Kontext-Menüs auf dem eigenen Control für die automatische Statusprüfung!
    /// Category: Constructor
    /// </summary>
    public sealed class ContextMenuGridParam
    {
        /// <summary> Constructor. </summary>
        /// <param name="targetWorkItem">Die Zielinstanz.</param>
        /// <param name="actionSourceHost">Der Host für die Aktionen.</param>
        /// <param name="commandBarHost">Der Host für die Command Bars.</param>
        /// <param name="extendedGrid">Das extended Grid.</param>
        public ContextMenuGridParam(
            UIWorkItem targetWorkItem,
            IActionSourceHost actionSourceHost,
            ICommandBarHost commandBarHost,
            ExtendedGrid extendedGrid)
        {
            // Every argument is checked before the defaults are set, because the MultiSelect and
            // ShowCheckBoxColumn checks below read the grid and need it to be present.
            Guard.ArgumentNotNull(targetWorkItem, "targetWorkItem");
            Guard.ArgumentNotNull(actionSourceHost, "actionSourceHost");
            Guard.ArgumentNotNull(commandBarHost, "commandBarHost");
            Guard.ArgumentNotNull(extendedGrid, "extendedGrid");

            #region set the default values for the context menu

            // Every entry is switched on first, and the grid-dependent rules below then switch
            // some off; reversing this order would overwrite those rules with true.
            this.IncludeHelp = true;
            this.IncludeUncheckAll = true;
            this.IncludeCheckAll = true;
            this.IncludeSelectAll = true;
            this.IncludeKnowledgeNavigator = true;
            this.IncludeViewAusgabesteuerung = true;
            this.IncludeNote = true;
            this.IncludeHistory = true;
            this.IncludeDataQuality = true;
            this.IncludeDetailsStammdaten = true;
            this.IncludeDetails = true;
            this.IncludeContextLinks = true;
            this.IncludeProperties = true;
            this.IncludeConfigure = true;
            this.IncludeEditNote = true;
            this.IncludeGotoNext = true;
            this.IncludeGoto = true;
            this.IncludeRefreshList = true;
            // Both print texts start empty rather than null, so readers of these properties do not
            // have to handle null by default.
            this.PrintListText = string.Empty;
            this.PrintTableText = string.Empty;
            this.IncludePrintList = true;
            // Print table is the only entry that starts switched off; the caller has to enable it
            // explicitly.
            this.IncludePrintTable = false;
            this.IncludePassToExcel = true;
            this.IncludeDeleteRow = true;
            this.IncludeCopyRow = true;
            this.IncludeDeleteSelectedRows = true;
            this.IncludeDeleteAllRows = true;
            this.IncludePaste = true;
            this.IncludeCopySelectedRows = true;
            this.IncludeCopyAllRows = true;
            this.IncludeGroupCollapse = true;
            this.IncludeGroupExpand = true;
            this.RegisterCommandBarHostForAutoStating = true;

            #endregion

            this.TargetWorkItem = targetWorkItem;
            this.ActionSourceHost = actionSourceHost;
            this.CommandBarHost = commandBarHost;
            this.ExtendedGrid = extendedGrid;

            // A multi-select grid offers only the selected-rows and all-rows variants; a
            // single-select grid offers only the current-row variants and no "select all". For
            // example, MultiSelect true leaves IncludeCopySelectedRows true and IncludeCopyRow
            // false.
            if (this.ExtendedGrid.MultiSelect)
            {
                this.IncludeCopyRow = false;
                this.IncludeDeleteRow = false;
            }
            else
            {
                this.IncludeCopyAllRows = false;
                this.IncludeDeleteAllRows = false;
                this.IncludeCopySelectedRows = false;
                this.IncludeDeleteSelectedRows = false;
                this.IncludeSelectAll = false;
            }

            // "Check all" and "uncheck all" need the check box column, so without it they are
            // removed whatever the selection mode.
            if (!this.ExtendedGrid.ShowCheckBoxColumn)
            {
                this.IncludeCheckAll = false;
                this.IncludeUncheckAll = false;
            }
        }

        /// <summary>
        /// Liefert oder setzt die Host-Instanz für den UseCase.
        /// </summary>
        public IActionSourceHost ActionSourceHost { get; set; }

        /// <summary>
        /// Liefert oder setzt den Host für die verwendeten Command Bars.
        /// </summary>
        public ICommandBarHost CommandBarHost { get; set; }

        /// <summary>
        /// Wenn 'true' wird der CommandBarHost am Control registriert,
        /// andernfalls wird der Kontext davon ausgegangen, dass die Registrierung
        /// von außerhalb erfolgt, oder gar nicht geschehen soll.
        /// Defaultmässig wird 'true' verwendet.
        /// </summary>
        public bool RegisterCommandBarHostForAutoStating { get; set; }

        /// <summary>
        /// Liefert oder setzt das Zielschnittstellenobjekt.
        /// </summary>
        public UIWorkItem TargetWorkItem { get; set; }

        #region extended grid members

        /// <summary>
        /// Liefert oder setzt das extended Grid.
        /// </summary>
        public ExtendedGrid ExtendedGrid { get; set; }

        #endregion

        #region grid helper commands

        /// <summary>
        /// Kontext-Menü-Element "Gruppenliste aufklappen" wird generiert.
        /// </summary>
        public bool IncludeGroupExpand { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Gruppenliste zuklappen" wird generiert.
        /// </summary>
        public bool IncludeGroupCollapse { get; set; }

        #endregion

        #region grid edit commands

        /// <summary>
        /// Kontext-Menü-Element "Alle Zeilen kopieren" wird generiert.
        /// </summary>
        public bool IncludeCopyAllRows { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Markierte Zeilen kopieren" wird generiert.
        /// </summary>
        public bool IncludeCopySelectedRows { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Einfügen" wird generiert.
        /// </summary>
        public bool IncludePaste { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Alle Zeilen löschen" wird generiert.
        /// </summary>
        public bool IncludeDeleteAllRows { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Markierte Zeilen löschen" wird generiert.
        /// </summary>
        public bool IncludeDeleteSelectedRows { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "aktuelle Zeile kopieren" wird generiert.
        /// </summary>
        public bool IncludeCopyRow { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "aktuelle Zeile löschen" wird generiert.
        /// </summary>
        public bool IncludeDeleteRow { get; set; }

        #endregion

        #region print commands

        /// <summary>
        /// Kontext-Menü-Element "Liste drucken" wird generiert.
        /// </summary>
        public bool IncludePrintList { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Tabelle drucken" wird generiert.
        /// </summary>
        public bool IncludePrintTable { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "an Excel weitergeben" wird generiert.
        /// </summary>
        public bool IncludePassToExcel { get; set; }

        /// <summary>
        /// Liefert oder setzt den Text für das Drucken der Liste.
        /// </summary>
        public string PrintListText { get; set; }

        /// <summary>
        /// Liefert oder setzt den Text für das Drucken der Tabelle.
        /// </summary>
        public string PrintTableText { get; set; }

        #endregion drucken

        #region überarbeitung 2005

        #region Sonderkommandos

        /// <summary>
        /// Kontext-Menü-Element "Aktualisierung der Liste" wird generiert.
        /// </summary>
        public bool IncludeRefreshList { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Goto" wird generiert.
        /// </summary>
        public bool IncludeGoto { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "nächster Termin" wird generiert.
        /// </summary>
        public bool IncludeGotoNext { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Notiz editieren" wird generiert.
        /// </summary>
        public bool IncludeEditNote { get; set; }

        #endregion

        #region 1. Eintrag

        /// <summary>
        /// Kontext-Menü-Element "Konfigurieren" wird generiert.
        /// </summary>
        public bool IncludeConfigure { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Eigenschaften" wird generiert.
        /// </summary>
        public bool IncludeProperties { get; set; }

        #endregion

        #region 2. Eintrag

        /// <summary>
        /// Kontext-Menü-Element "Kontext-Links" wird generiert.
        /// </summary>
        public bool IncludeContextLinks { get; set; }

        #endregion

        #region 3. Eintrag

        /// <summary>
        /// Kontext-Menü-Element "Details" wird generiert.
        /// </summary>
        public bool IncludeDetails { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Details Stammdaten" wird generiert.
        /// </summary>
        public bool IncludeDetailsStammdaten { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Datenqualität" wird generiert.
        /// </summary>
        public bool IncludeDataQuality { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Historie" wird generiert.
        /// </summary>
        public bool IncludeHistory { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Notiz" wird generiert.
        /// </summary>
        public bool IncludeNote { get; set; }

        #endregion

        #region 4. Eintrag

        /// <summary>
        /// Kontext-Menü-Element "Knowledge-Navigator" wird generiert.
        /// </summary>
        public bool IncludeKnowledgeNavigator { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Ansicht Ausgabesteuerung" wird generiert.
        /// </summary>
        public bool IncludeViewAusgabesteuerung { get; set; }

        #endregion

        #region 5. Eintrag

        /// <summary>
        /// Kontext-Menü-Element "Alle Markieren" wird generiert.
        /// </summary>
        public bool IncludeSelectAll { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Alle aktivieren" wird generiert.
        /// </summary>
        public bool IncludeCheckAll { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Alle deaktivieren" wird generiert.
        /// </summary>
        public bool IncludeUncheckAll { get; set; }

        #endregion

        #region 6. Eintrag

        /// <summary>
        /// Kontext-Menü-Element "Hilfe" wird generiert.
        /// </summary>
        public bool IncludeHelp { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Methode zum Deaktivieren aller vorhandenen Kontext-Menü-Elemente.
        /// </summary>
        public void UncheckAllIncludes()
        {
            // IncludeViewAusgabesteuerung is not in this list, so it keeps its current value after
            // this call. RegisterCommandBarHostForAutoStating and the print texts are also left
            // unchanged.
            this.IncludeCheckAll = false;
            this.IncludeConfigure = false;
            this.IncludeContextLinks = false;
            this.IncludeCopyAllRows = false;
            this.IncludeCopyRow = false;
            this.IncludeCopySelectedRows = false;
            this.IncludeDataQuality = false;
            this.IncludeDeleteAllRows = false;
            this.IncludeDeleteRow = false;
            this.IncludeDeleteSelectedRows = false;
            this.IncludeDetails = false;
            this.IncludeDetailsStammdaten = false;
            this.IncludeEditNote = false;
            this.IncludeGoto = false;
            this.IncludeGotoNext = false;
            this.IncludeGroupCollapse = false;
            this.IncludeGroupExpand = false;
            this.IncludeHelp = false;
            this.IncludeHistory = false;
            this.IncludeKnowledgeNavigator = false;
            this.IncludeNote = false;
            this.IncludePaste = false;
            this.IncludePrintList = false;
            this.IncludePrintTable = false;
            this.IncludePassToExcel = false;
            this.IncludeProperties = false;
            this.IncludeRefreshList = false;
            this.IncludeSelectAll = false;
            this.IncludeUncheckAll = false;
        }
    }
}
