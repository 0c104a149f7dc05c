using System;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// I/O Schnittstelle des WorkItem Helpers für TabDirektdruck.dll.
    /// </summary>
    public interface ITabDirektDruckWorkItem
    {
        /// <summary>
        /// Das extendedGird über IrwUtils.Instanz.GetDatalineListExtGrid geholt.
        /// Das Grid und das Druck-Layout wie in Druckmuster.schema muss an die Veresion von RDL2005 angepasst werden!
        /// IrwUtils.Instanz.GetDatalineListExtGrid(gridSchema);
        /// GridWidthAdapater.AppendNewColumn("Summen",Infragistics.Win.UltraWinGrid.ColumnStyle.Label, typeof(string), "Torderel210");
        /// </summary><param name="extendedGrid">das entsprechende Grid</param>
        void SetExtendedGrid(object extendedGrid);

        /// <summary>
        /// Hier muss der Mechanismus eingebaut werden, damit die Wertzuweisung erfolgt.
        /// Die Namen Titel/Subtitle sind bereits vom LST so belegt.
        /// Es stehen TabDirektDruckConstants.PageHeaderExtraRow1Left1 bis
        /// TabDirektDruckConstants.PageHeaderExtraRow5Right2 für 5 mögliche Zeilen zu Verfügung
        /// </summary>
        /// <param name="name">der Name des RDLs Headers/Footers/Details</param>
        /// <param name="value">die Wertzuweisung</param>
        void SetValue(string name, object value);

        /// <summary>
        /// Workaround wg. Bug#2245: Diese Methode rufe ich im CancelClicked auf und erwarte auch, dass die Einstellung
        /// tatsächlich hinterher wieder korrekt vorgefunden wird.
        /// </summary>
        void ResetPageHeaderExtra();

        /// <summary>
        /// Ermöglicht es Bilder an das RDL anzuhängen. Der Name wird im RDL wie folgt gebildet:
        /// Torderel.Irw.SystemComponents.IrwDruck.WorkItem.Extra.Bild_0
        /// Reihenfolge der Bilddaten ist wie der Aufruf.
        /// </summary>
        /// <param name="fileName">Name der Datei</param>
        /// <param name="height">Höhe in Pixel, Bild wird angepasst</param>
        /// <param name="width">Breite in Pixel, Bild wird auf Blattbreite angepasst</param>
        void AddImage(string fileName, float height, float width = 0.0f);

        /// <summary>
        /// Leert die Bilderliste im TabDirektDruck.dll
        /// </summary>
        void ClearImageList();

        /// <summary>
        /// Erzwingt synchrones vorgehen, wird benötigt wenn die optionalen Changed-Events an den Controls, die in
        /// einem Grid liegen, direkt ablaufen sollen.
        /// </summary>
        Boolean ForceSync { get; set; }

        /// <summary>
        /// Schaltet im Vorschaufenster die Buttons "Drucken" und "Schließen" ab
        /// </summary>
        Boolean PreviewHideClose { get; set; }

        /// <summary>
        /// Zeigt die Preview in SDI statt modalem Fenster
        /// </summary>
        Boolean ShowPreviewInSDI { get; set; }

        /// <summary>
        /// WaitDialog wird ausggeblendet
        /// </summary>
        Boolean NoWaitDialog { get; set; }

        /// <summary>
        /// Ausgabeziele: Nur Drucken erlauben, keine Auswahl zwischen Drucken und Vorschau
        /// </summary>
        Boolean PreviewAlleAusgabeZiele { get; set; }

        /// <summary>
        /// Setzt die Header aller Seiten im Ausdruck bei jeder Seite auf die gleichen Werte
        /// </summary>
        Boolean DoGridRepeat { get; set; }

        /// <summary>
        /// Im Report werden alle negativen Zahlenwerte in roter Schreibweise dargestellt.
        /// Hierbei wird davon ausgegangen, dass Zahlenwerte vom Typ System.Decimal sind.
        /// </summary>
        Boolean AllNegativValuesInRed { get; set; }

        /// <summary>
        /// Blendet die Datenzeilen aus
        /// </summary>
        Boolean HideDataRows { get; set; }

        /// <summary>
        /// Gruppierung im FinancialReporting
        /// </summary>
        List<List<string>> MergeGroupList { set; }

        /// <summary>
        /// Blendet die Gesamtzeile am Schluß aus
        /// </summary>
        Boolean HideTotalRow { get; set; }

        /// <summary>
        /// Sagt dem LST welche Spalten normalerweise im Ausdruck stehen, aber ab- oder eingeschaltet werden können
        /// </summary>
        string ReportApplicationOnlyIfNotIRW { get; set; }
        
        /// <summary>
        /// Die Einstellungen von SpecificColumnSettings müssen zwingend bei irgendeiner Berechnung einfließen,
        /// damit das WorkItem Speicherstellenabhängige Daten verwalten kann.
        /// Anhand der übergebenen SpecificColumnSettings können die Inhalte der Spalten an die Konstellation angepasst werden.
        /// Der Aufruf sollte daher vor SetExtendedGrid() erfolgen.
        /// Siehe auch TabwahlWorkItem.PerformCalculation.
        /// </summary>
        SpecificColumnSettings SpecificColumnSettings { get; }

        /// <summary>
        /// Die, vom TabDirektDruck übergebenen und von der Anwendung veränderten Files, liegen gewöhnlich in RecentlyUsedFiles.
        /// In einigen Fällen sind sie aber im Box-Layer gefangen und können vom TabDirektDruck nicht zurückgegeben werden.
        /// Bevor die Datei gelesen werden kann, muss über diese Änderung informiert werden.
        /// </summary>
        string DefaultSettingsContextKey { get; set; }

        /// <summary>
        /// Maskiert die Buttons für die Exporttypen (PDF, Excel,...)
        /// </summary>
        EnumTabDirektDruckExportType ExportTypes { get; set; }
        
        /// <summary>
        /// Delegate der im PageEnd-ReportElement von TabDirektDruck gecallt wird wenn nicht im Vorschaumodus.
        /// Befehle in dieser Methode setzen sich vor z.B. eingestellte PreSetValue's bei der Seitengeneration
        /// Setzt man diesen Delegate, so hat man das Handling der Seitengeneration ggf. vollständig selbst in der Hand.
        /// </summary>
        BeforePrintDelegate BeforePrint { get; set; }
        
        /// <summary>
        /// Delegate der im PageEnd-ReportElement von TabDirektDruck gecallt wird wenn nicht im Vorschaumodus.
        /// Befehle in dieser Methode sind die letzten Anweisungen vor der Seitengenerierung.
        /// Man hat das Handling der Seitengeneration ggf. vollständig selbst in der Hand.
        /// </summary>
        BeforePrintNowDelegate BeforePrintNow { get; set; }

        /// <summary>
        /// Wird nach der Seitengeneration aufgerufen. Im Zusammenhang mit einer Wartefunktion und WaitDialog
        /// </summary>
        FinishedPrintNowDelegate FinishedPrintNow { get; set; }

        /// <summary>
        /// Im Zusammenhang mit zeilenbasierten Listen (z.B. Konten-/Unternehmenauswertung) wird der Delegate vor
        /// einer Status-Änderung des Grids gerufen. Das WorkItem überprüft ob eigene Status-Änderungen
        /// (z.B. für Header-/Footer-Setzung) initiiert wurden.
        /// Wenn dies zutrifft, so ist true zurückzugeben. In diesem Fall wird die Seitengenerierung/Zeilenausgabe durch TabDirektDruck explizit initiiert
        /// </summary>
        RepeatGridDelegate RepeatGrid { get; set; }

        /// <summary>
        /// Im Zusammenhang mit zeilenbasierten Listen (z.B. Konten-/Unternehmenauswertung) wird der Delegate gerufen,
        /// wenn eine Zeile im Grid markiert ist. Der Delegate ruft dann ggf. Infodialog über markierte Positionen auf
        /// Wenn anschließend auf die Grid-Ebene gewechselt wird, so ist true zurückzugeben, dann wird die Seitengeneration
        /// durch TabDirektDruck explizit initiert (Export).
        /// Ansonsten die Anwendung den Vorgang beenden.
        /// </summary>
        ShowSelectionDelegate ShowSelection { get; set; }
    }

    /// <summary>
    /// Delegate wird in PageEnd im RDL gerufen, ob in der Anwendung eine zusätzliche Zeile ausgegeben werden soll
    /// </summary>
    /// <returns>true wenn, Zeile ausgegeben werden soll, false wenn nicht</returns>
    public delegate bool RepeatGridDelegate();

    /// <summary>
    /// Delegate wird in PageEnd im RDL explizit gerufen wenn eine Zeile im Grid ausgewählt wird
    /// (z.B. wg. Infodialog im Unternehmensauswertung)
    /// </summary>
    /// <returns>true wenn zur normalen Seitengeneration zurückzukehren ist
    /// false wenn der Report beendet werden soll.</returns>
    public delegate bool ShowSelectionDelegate();
}
