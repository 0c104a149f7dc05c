namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     What a double-click on a grid row does besides raising the grid's double-click event.
    /// </summary>
    public enum DoubleClickRowAction
    {
        /// <summary>Nothing more.</summary>
        None,
        /// <summary>The row is the choice of the modal dialog holding the grid: the dialog closes as accepted.</summary>
        AcceptDialog,
        /// <summary>The row's child rows are shown or hidden.</summary>
        ExpandOrCollapseRow
    }
}
