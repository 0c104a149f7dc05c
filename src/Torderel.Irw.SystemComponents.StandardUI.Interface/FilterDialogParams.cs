namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System.Collections.Generic;

    /// <summary>
    /// What the filter dialog is run with: its title and buttons, the names of the filters that
    /// exist already, and how the filter may be edited.
    /// </summary>
    public class FilterDialogParams
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="readOnly">Whether the filter is only shown, not changed.</param>
        /// <param name="modalTitle">The title of the dialog.</param>
        /// <param name="buttons">The buttons the dialog shows.</param>
        public FilterDialogParams(bool readOnly, string modalTitle, FilterDialogButtons buttons)
        {
            this.ReadOnly = readOnly;
            this.ModalTitle = modalTitle;
            this.Buttons = buttons;
            this.ExistingFilter = new List<string>();
        }

        /// <summary>
        /// Gets or sets whether the filter is only shown, not changed.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the title of the dialog.
        /// </summary>
        public string ModalTitle { get; set; }

        /// <summary>
        /// Gets or sets the buttons the dialog shows.
        /// </summary>
        public FilterDialogButtons Buttons { get; set; }

        /// <summary>
        /// Gets or sets the names of the filters that exist already (a new name must differ).
        /// </summary>
        public IList<string> ExistingFilter { get; set; }

        /// <summary>
        /// Gets or sets whether a new filter is made (true) or an existing one edited (false).
        /// </summary>
        public bool SetNewFilter { get; set; }

        /// <summary>
        /// Gets or sets the value of the additional input check box.
        /// </summary>
        public bool AdditionalInput { get; set; }

        /// <summary>
        /// Gets or sets whether the additional input check box is shown.
        /// </summary>
        public bool ShowAdditionalInput { get; set; }

        /// <summary>
        /// Gets or sets whether several values may be chosen for a field.
        /// </summary>
        public bool MultiChoice { get; set; }

        /// <summary>
        /// Gets or sets the field types to replace: field name to the name of the replacing type.
        /// </summary>
        public IDictionary<string, string> FieldTypeReplacements { get; set; }
    }
}
