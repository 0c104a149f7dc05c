namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System.Collections;
    using System.Collections.Generic;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.SmartParts;

    /// <summary>
    /// What an edit form (<see cref="IStandardEditWorkItem"/>) is run with: whether it may change data, its dialog,
    /// its navigator and its presentation.
    /// </summary>
    public class StandardEditSetup
    {
        /// <summary>
        /// Initializes a new instance with every part present.
        /// </summary>
        public StandardEditSetup()
        {
            this.SetupEditDialogSettings = new StandardEditDialogSettings();
            this.SetupNavigatorBehaviour = new StandardEditNavigatorBehaviour();
            this.SetupPresentationBehaviour = new StandardEditPresentationBehaviour();
        }

        /// <summary>Gets or sets whether the form only shows the data (its fields are disabled).</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Gets the settings of the dialog window.</summary>
        public StandardEditDialogSettings SetupEditDialogSettings { get; private set; }

        /// <summary>Gets how the navigator over the list behaves.</summary>
        public StandardEditNavigatorBehaviour SetupNavigatorBehaviour { get; private set; }

        /// <summary>Gets what the form shows.</summary>
        public StandardEditPresentationBehaviour SetupPresentationBehaviour { get; private set; }
    }

    /// <summary>
    /// The settings of the edit form's dialog window.
    /// </summary>
    public class StandardEditDialogSettings
    {
        /// <summary>Gets or sets the suffix of the dialog's workspace key (its size and place are stored under it).</summary>
        public string DialogSettingsKey { get; set; }

        /// <summary>Gets or sets whether the dialog takes the size of the detail view instead of a fixed one.</summary>
        public bool IsDynamicSize { get; set; }

        /// <summary>Gets or sets the suffix of the view's name.</summary>
        public string ViewNameExtension { get; set; }
    }

    /// <summary>
    /// How the navigator of the edit form behaves.
    /// </summary>
    public class StandardEditNavigatorBehaviour
    {
        /// <summary>Gets or sets whether the navigator is shown.</summary>
        public bool NavigatorVisible { get; set; }

        /// <summary>Gets or sets the list the navigator steps through (an <see cref="IList"/>).</summary>
        public ICollection NavigationList { get; set; }

        /// <summary>Gets or sets the columns shown and searched in the navigator's box.</summary>
        public ICollection<string> SearchColumnKeys { get; set; }

        /// <summary>Gets or sets the columns visible in the navigator's grid.</summary>
        public ICollection<string> GridVisibleColumns { get; set; }

        /// <summary>Gets or sets the property whose value identifies the selected object.</summary>
        public string SelectedValuePropertyName { get; set; }
    }

    /// <summary>
    /// What the edit form shows.
    /// </summary>
    public class StandardEditPresentationBehaviour
    {
        /// <summary>Gets or sets the title of the form.</summary>
        public ISmartPartInfo SmartPartInfo { get; set; }

        /// <summary>Gets or sets the smart part type key of the detail view, or null for none.</summary>
        public string DetailSmartPartKey { get; set; }

        /// <summary>Gets or sets the work item the detail view is created in; null means the edit work item.</summary>
        public UIWorkItem DetailSmartPartCreationResponsible { get; set; }

        /// <summary>Gets or sets the caption of the navigator's search box.</summary>
        public string SearchPrompt { get; set; }
    }
}
