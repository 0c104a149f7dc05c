namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;
    using Torderel.Framework.FilterModel;

    /// <summary>
    /// Where the filter select button places its entries in a command bar: the host and the
    /// templates the entries go under and after.
    /// </summary>
    [Serializable]
    public class FilterCommandBarHostSettings
    {
        /// <summary>
        /// Gets or sets the key of the command bar host.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Gets or sets the key of the template the filter entries are added to.
        /// </summary>
        public string ParentCommandBarTemplate { get; set; }

        /// <summary>
        /// Gets or sets the key of the template after which the filter entries are added.
        /// </summary>
        public string SiblingCommandBarTemplate { get; set; }
    }

    /// <summary>
    /// What the filter select button is run with: the filter context, where its filters are stored
    /// in the settings, the temporary and the preselected filter, and where it shows itself.
    /// </summary>
    public class FilterSelectButtonParams : ICloneable
    {
        /// <summary>
        /// Gets or sets the context the filters are made in.
        /// </summary>
        public IFilterContext FilterContext { get; set; }

        /// <summary>
        /// Gets or sets the settings context under which the filters are stored.
        /// </summary>
        public string SettingsConstants { get; set; }

        /// <summary>
        /// Gets or sets the key of the evaluation the filters are stored for.
        /// </summary>
        public string SettingsKey { get; set; }

        /// <summary>
        /// Gets or sets the filter that is offered without being stored, or null.
        /// </summary>
        public IFilter TempFilter { get; set; }

        /// <summary>
        /// Gets or sets the name of the filter chosen at the start, or null.
        /// </summary>
        public string SelectedFilterName { get; set; }

        /// <summary>
        /// Gets or sets the text shown when no filter is chosen.
        /// </summary>
        public string EmptyFilterText { get; set; }

        /// <summary>
        /// Gets or sets whether the filters may not be added to or managed.
        /// </summary>
        public bool CannotEditFilterCollection { get; set; }

        /// <summary>
        /// Gets or sets whether several values may be chosen for a field.
        /// </summary>
        public bool MultiChoice { get; set; }

        /// <summary>
        /// Gets or sets the number of conditions the filter editor shows.
        /// </summary>
        public int NRShowConditions { get; set; }

        /// <summary>
        /// Gets or sets whether choosing a filter shows the additional dialog.
        /// </summary>
        public bool ShowAdditionalDialog { get; set; }

        /// <summary>
        /// Gets or sets the key of the workspace the button is shown in.
        /// </summary>
        public string WorkspaceKey { get; set; }

        /// <summary>
        /// Gets or sets where the filter entries are placed in a command bar.
        /// </summary>
        public FilterCommandBarHostSettings CommandBar { get; set; }

        /// <summary>
        /// Makes a copy of the parameters; the filters and settings objects are shared.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
