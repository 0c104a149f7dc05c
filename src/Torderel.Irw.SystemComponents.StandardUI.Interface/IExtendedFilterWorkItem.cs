using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Settings for the extended filter view; the documented defaults belong to the control, and
    /// set values take effect when Run is called.
    /// </summary>
    public interface IExtendedFilterWorkItem
    {
        /// <summary>
        /// Gibt an bzw. legt fest, ob ein automatisches Konvertieren des aktuellen Filters in einen FilterContext durchgeführt werden soll.
        /// Gibt den default-Wert vom ExtendedFilter an.
        /// </summary>
        IFilter CurrentFilter { get; set; }

        /// <summary>
        /// Stellt die FilterTemplates dar.
        /// Wird in der FilterSelectButtonWorkItem gesetzt.
        /// </summary>
        IFilterContext FilterContext { get; set; }

        /// <summary>
        /// Gibt an bzw. legt fest, ob ein automatisches Konvertieren des aktuellen Filters in einen FilterContext durchgeführt werden soll.
        /// Gibt den default-Wert vom ExtendedFilter an.
        /// </summary>
        bool TryFilterToFilterContext { get; set; }

        /// <summary>
        /// Gibt an, wie viele Bedingungen gleichzeitig angezeigt werden.
        /// ShowEntries = NRShowConditions
        /// Gibt den default-Wert vom ExtendedFilter an.
        /// </summary>
        int NRShowConditions { get; set; }

        /// <summary>
        /// Gibt die Höhe der FilterZeilenGruppe im ExtendedFilter an.
        /// Gibt den default-Wert vom ExtendedFilter an.
        /// </summary>
        int ControlHeight { get; set; }
        
        /// <summary>
        /// Gibt die Breite der FilterZeilenGruppe im ExtendedFilter an.
        /// Gibt den default-Wert vom ExtendedFilter an.
        /// </summary>
        int ControlWidth { get; set; }

        /// <summary>
        /// Gibt die Anzahl der aktivierten Bedingungen an.
        /// Gibt den default-Wert vom ExtendedFilter an.
        /// </summary>
        int NRUsedFilterConditions { get; set; }

        /// <summary>
        /// Gibt an ob die Headerinformationen bzw FilterTemplates angezeigt werden sollen.
        /// </summary>
        bool ShowColumnHeaders { get; set; }

        /// <summary>
        /// Gibt die AdditionalInformation an
        /// </summary>
        string AdditionalInfo { get; set; }

        /// <summary>
        /// Legt fest ob die FilterRows editierbar sind oder nur angezeigt werden.
        /// </summary>
        bool FilterFieldReadOnly { get; set; }

        /// <summary>
        /// Aktiviert oder deaktiviert die AdditionalInput CheckBox des ExtendedFilters
        /// </summary>
        bool AdditionalInput { get; set; }

        /// <summary>
        /// Setzt den aktuellen Filter zurück.
        /// HeaderFilter werden gelöscht, StandardFilter auf default gesetzt.
        /// </summary>
        void ResetFilter();

        /// <summary>
        /// Switches the filter rows between editable and disabled.
        /// </summary>
        void EnableFilterRows(bool enable);

        /// <summary>
        /// Setzt den Fokus auf das erste Filterfeld (FilterRow) im Extended Filter wenn WorkItem run wurde.
        /// </summary>
        void SetFocus();

        /// <summary>
        /// Run without parameters uses the current property values; the overload takes its settings
        /// from ExtendedFilterParams.
        /// </summary>
        void Run();
        /// <summary>
        /// Uses the settings passed in the parameter object.
        /// </summary>
        void Run(ExtendedFilterParams param);
    }
}
