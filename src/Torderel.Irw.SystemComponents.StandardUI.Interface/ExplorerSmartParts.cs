namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// The smart part the notice explorer shows the notepad of the current object in; the explorer
    /// shows its print button and hides its save-and-close button.
    /// </summary>
    public interface INoticeSmartPart
    {
        /// <summary>
        /// Gets or sets whether the print button is shown.
        /// </summary>
        bool PrintButtonVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the save-and-close button is shown.
        /// </summary>
        bool SaveAndCloseButtonVisible { get; set; }
    }

    /// <summary>
    /// The smart part the valid history explorer shows the history list of the current object in.
    /// </summary>
    public interface IHistoryListView
    {
    }
}
