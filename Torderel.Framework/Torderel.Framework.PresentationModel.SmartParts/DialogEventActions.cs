namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// What a list browser does on a grid event (a double click or the Enter key on a row or cell).
    /// </summary>
    public enum DialogEventActions
    {
        /// <summary>Nothing beyond the grid's own handling.</summary>
        None,

        /// <summary>Closes the dialog window the list browser runs in with OK.</summary>
        CloseWindowWithOk,

        /// <summary>Leaves the event to the work item, which opens the row's page (its DoubleClickSelectedRow handler).</summary>
        OpenTabPage,
    }

    /// <summary>
    /// The actions a list browser takes on its grid's events.
    /// </summary>
    public class GridDialogEventActionMappings
    {
        /// <summary>Gets or sets the action on a double click on a row.</summary>
        public DialogEventActions RowDoubleClickAction { get; set; }

        /// <summary>Gets or sets the action on a double click on a cell.</summary>
        public DialogEventActions CellDoubleClickAction { get; set; }

        /// <summary>Gets or sets the action on the Enter key on a row.</summary>
        public DialogEventActions RowKeyCodeEnterAction { get; set; }

        /// <summary>Gets or sets the action on the Enter key in a cell.</summary>
        public DialogEventActions CellKeyCodeEnterAction { get; set; }
    }
}
