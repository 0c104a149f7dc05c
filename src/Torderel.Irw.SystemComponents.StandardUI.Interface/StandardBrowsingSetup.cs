namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;
    using System.Collections.Generic;
    using Torderel.Framework.FilterModel;
    using Torderel.Framework.PresentationModel.SmartParts;

    /// <summary>
    /// What a list browser (<see cref="IStandardBrowsingWorkItem"/>) is run with: what the user may do, which explorers
    /// and views it includes, what it shows, where it keeps its settings, its list and the edit form it opens.
    /// </summary>
    public class StandardBrowsingSetup
    {
        /// <summary>
        /// Initializes a new instance with every part present; adding, changing and deleting are allowed.
        /// </summary>
        public StandardBrowsingSetup()
        {
            this.AddNewAllowed = true;
            this.ModifyAllowed = true;
            this.DeleteAllowed = true;
            this.SetupIncludings = new StandardBrowsingIncludings();
            this.SetupPresentations = new StandardBrowsingPresentations();
            this.SetupSettings = new StandardBrowsingSetupSettings();
            this.SetupListBrowserConfiguration = new StandardBrowsingListBrowserConfiguration();
        }

        /// <summary>Gets or sets whether the list only shows the data.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Gets or sets whether new objects may be added.</summary>
        public bool AddNewAllowed { get; set; }

        /// <summary>Gets or sets whether objects may be changed.</summary>
        public bool ModifyAllowed { get; set; }

        /// <summary>Gets or sets whether objects may be deleted.</summary>
        public bool DeleteAllowed { get; set; }

        /// <summary>Gets or sets whether the list runs in a dialog (not in the shell's use-case area).</summary>
        public bool RunsInDialog { get; set; }

        /// <summary>Gets or sets whether the explorers and the data are loaded only when the use case is first activated.</summary>
        public bool LoadExplorersAndDataInFirstUseCaseActivateDelayed { get; set; }

        /// <summary>Gets or sets whether the work item registers as the one responsible for terminating.</summary>
        public bool RegisterTerminatingResponsibleItem { get; set; }

        /// <summary>Gets or sets the type of the list the grid is bound to when no data is given, or null.</summary>
        public Type ConcretListType { get; set; }

        /// <summary>Gets or sets the smart part the explorer tool windows attach to; null means the list.</summary>
        public ISmartPart ToolWindowsAttachSmartPart { get; set; }

        /// <summary>Gets or sets the setup of the edit form opened for an object, or null.</summary>
        public StandardEditSetup StandardEditSetup { get; set; }

        /// <summary>Gets which explorers and views are included.</summary>
        public StandardBrowsingIncludings SetupIncludings { get; private set; }

        /// <summary>Gets what the list shows.</summary>
        public StandardBrowsingPresentations SetupPresentations { get; private set; }

        /// <summary>Gets where the settings are kept.</summary>
        public StandardBrowsingSetupSettings SetupSettings { get; private set; }

        /// <summary>Gets the configuration of the list browser.</summary>
        public StandardBrowsingListBrowserConfiguration SetupListBrowserConfiguration { get; private set; }
    }

    /// <summary>
    /// Which explorers and views a list browser includes.
    /// </summary>
    public class StandardBrowsingIncludings
    {
        /// <summary>Gets or sets the context the filters are made in.</summary>
        public IFilterContext FilterContext { get; set; }

        /// <summary>Gets or sets whether the filter is included.</summary>
        public bool IncludeFilter { get; set; }

        /// <summary>Gets or sets whether the context links are included.</summary>
        public bool IncludeContextLinks { get; set; }

        /// <summary>Gets or sets whether the details explorer is included.</summary>
        public bool IncludeDetailsExplorer { get; set; }

        /// <summary>Gets or sets whether the property explorer is included.</summary>
        public bool IncludePropertyExplorer { get; set; }

        /// <summary>Gets or sets whether the data quality explorer is included.</summary>
        public bool IncludeDataQualityExplorer { get; set; }

        /// <summary>Gets or sets whether the help explorer is included.</summary>
        public bool IncludeHelpExplorer { get; set; }

        /// <summary>Gets or sets whether printing is included.</summary>
        public bool IncludePrinting { get; set; }

        /// <summary>Gets or sets whether the user's smart part above the list is included.</summary>
        public bool IncludeUserSmartPart { get; set; }

        /// <summary>Gets or sets whether the user's smart part below the list is included.</summary>
        public bool IncludeUserBottomSmartPart { get; set; }
    }

    /// <summary>
    /// What a list browser shows.
    /// </summary>
    public class StandardBrowsingPresentations
    {
        /// <summary>Gets or sets the title of the list.</summary>
        public ISmartPartInfo SmartPartInfo { get; set; }

        /// <summary>Gets or sets the caption of the filter button when no filter is chosen.</summary>
        public string NoFilterCaption { get; set; }

        /// <summary>Gets or sets the smart part type key of the user's view above the list.</summary>
        public string UserSmartPartKey { get; set; }

        /// <summary>Gets or sets the smart part type key of the user's view below the list.</summary>
        public string UserBottomSmartPartKey { get; set; }

        /// <summary>Gets or sets whether the context link explorer starts pinned.</summary>
        public bool IsContextLinkExplorerInitialPinned { get; set; }

        /// <summary>Gets or sets whether the details explorer starts pinned.</summary>
        public bool IsDetailsExplorerInitialPinned { get; set; }
    }

    /// <summary>
    /// Where a list browser keeps its settings and how its views are named.
    /// </summary>
    public class StandardBrowsingSetupSettings
    {
        /// <summary>Gets or sets the key the use case's settings (the chosen filter) are stored under.</summary>
        public string UseCaseSettingsKey { get; set; }

        /// <summary>Gets or sets the key the grid's settings are stored under (required).</summary>
        public string StandardSettingsKey { get; set; }

        /// <summary>Gets or sets the suffix of the list view's name.</summary>
        public string ViewNameExtension { get; set; }

        /// <summary>Gets or sets the suffix of the deck workspace view's name.</summary>
        public string DeckWorkspaceViewNameExtension { get; set; }
    }

    /// <summary>
    /// The configuration of the list browser of a list.
    /// </summary>
    public class StandardBrowsingListBrowserConfiguration
    {
        /// <summary>Gets or sets the column that identifies a row.</summary>
        public string PrimaryKeyColumnName { get; set; }

        /// <summary>Gets or sets the columns the search bar searches.</summary>
        public ICollection<string> SearchColumnKeys { get; set; }

        /// <summary>Gets or sets the caption of the search bar.</summary>
        public string SearchPromptText { get; set; }

        /// <summary>Gets or sets whether the "add new" link is included.</summary>
        public bool IncludeAddNewLink { get; set; }

        /// <summary>Gets or sets the caption of the "add new" link.</summary>
        public string AddNewLinkText { get; set; }

        /// <summary>Gets or sets whether the complex search is offered.</summary>
        public bool AllowComplexSearch { get; set; }

        /// <summary>Gets or sets whether rows can be grouped.</summary>
        public bool AllowGroupBy { get; set; }

        /// <summary>Gets or sets whether rows may be deleted in the grid.</summary>
        public bool AllowDeleteRow { get; set; }

        /// <summary>Gets or sets whether several rows can be selected.</summary>
        public bool MultiSelect { get; set; }

        /// <summary>Gets or sets whether the alternative print list is printed instead of the grid.</summary>
        public bool AlternativePrintList { get; set; }
    }
}
