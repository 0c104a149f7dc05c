using System;
using System.Collections.Generic;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Drop-down of named filters with a current selection; selection changes and filter manager
    /// actions are reported through the events.
    /// </summary>
    public interface IFilterSelectButtonWorkItem
    {
        /// <summary>
        /// Starten der FilterSelectButtonWorkItem.
        /// </summary>
        /// <param name="param">Die Parameter für die FilterSelectButton.</param>
        void Run(FilterSelectButtonParams param);

        #region Methods
		/// <summary>
		/// Ändert die Events für Filter- und FilterManager-Callbacks.
		/// </summary>
		/// <param name="param">Die Parameter für die FilterSelectButton.</param>
		void ChangeParams(FilterSelectButtonParams param);

		/// <summary>
		/// Ändert einen als Parameter übergebenen Filter.
		/// Der aktuelle Filter wird aus der FilterListe gelöscht und neuerstellt.
		/// </summary>
		/// <param name="tempFilter">Der neuen Filter.</param>
		void ChangeTempFilter(IFilter tempFilter);
        #endregion

        /// <summary>
        /// These two properties can only be written: they are text suffixes for the
        /// individual-filter entry and the no-filter entry.
        /// </summary>
        string IndivFilterTextExtension { set; }

        string NoFilterTextExtension { set; }

        /// <summary>
        /// The list of filters keyed by name; the property is settable, so the list can be replaced
        /// as a whole.
        /// </summary>
        IDictionary<string, IFilter> FilterListCopy { get; set; }

        /// <summary>
        /// Sorgt dafür, dass die übergebenen aktuellen Filter der Filterliste hinzugefügt und ausgewählt wird. Überträgt Änderungsdatum und Änderungszeit aus dem aktullen Filteraus der Liste in den zurückgelieferten Filter.
        /// </summary>
        /// <param name="specialOposFilter">aktueller Filter</param>
        void SpecialOposMergeTempFilter(IFilter specialOposFilter);


        /// <summary>
        /// Fügt eines Dictonary von Filtern als weitere Standardfilter hinzu.
        /// </summary>
        /// <param name="filtersToAppend">Filter, die an die Filter-Dropdown-Liste angehängt werden sollen.</param>
        void AppendFilterList(IDictionary<string, IFilter> filtersToAppend);

        /// <summary>
        /// Selektiert den Filter, der als Parameter übergeben wurde in der Filterliste.
        /// </summary>
        /// <param name="filterName">Name des zu selektierenden Filters.</param>
        bool SelectFilterByName(string filterName);

        /// <summary>
        /// Internes Property, liefert den Aktuellen Filter.
        /// </summary>
        /// <returns>den Aktuellen Filter.</returns>
        IFilter CurrentFilter { get; }

        /// <summary>
        /// Festlegen eines Ersatz-FieldType.
        /// </summary>
        /// <example>
        /// Fall der Dokumentverwaltung ("DolFileTypeEnumeration" -> "DolFileType")
        /// </example>
        /// <code>
        /// Dictionary<string, string> replacements = new Dictionary<string, string>();
        /// replacements.Add("DolFileTypeEnumeration", "DolFileType");
        /// filterSelectWI.FieldTypeReplacements = replacements;
        /// </code>
        Dictionary<string, string> FieldTypeReplacements { get; set;}

        #region Events

        /// <summary>
        /// Event with <see cref="DataEventArgs{IFilter}"/> which is raised when a filter is selected.
        /// </summary>
        event EventHandler<DataEventArgs<IFilter>> OnFilterSelected;

        /// <summary>
        /// Event with <see cref="DataEventArgs{IFilter}"/> which is raised when a Extended filter dialog is opened.
        /// </summary>
        event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnExtendedFilterSelected;

        /// <summary>
        /// Event with <see cref="DataEventArgs{IFilter}"/> which is raised when the user creates a filter in the Extended filter dialog.
        /// </summary>
        event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnFilterCreated;

        /// <summary>
        /// Event with <see cref="DataEventArgs{IFilter}"/> which is raised when the user confirms the Filter Manager dialog.
        /// </summary>
        event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnFilterManagerOk;

        /// <summary>
        /// Event with <see cref="DataEventArgs{IFilter}"/> which is raised when the user edits a filter.
        /// </summary>
        event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnFilterEdit;

        /// <summary>
        /// Event with <see cref="DataEventArgs{IFilter}"/> fired when a filter is deleted
        /// </summary>
        event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnFilterDeleted;
        #endregion
    }
}
