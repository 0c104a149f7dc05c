using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.Collections;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The data of <see cref="ExtendedGrid.SelectionChanged"/>: the selected rows, or the collection item whose selection changed.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="selection">The selected rows.</param>
        /// <param name="source">The collection item whose selection changed; null for a grid.</param>
        public SelectionChangedEventArgs(GridSelection selection, HierarchicalCollectionItem source)
        {
            this.Selection = selection;
            this.Source = source;
        }

        /// <summary>Gets the selected rows.</summary>
        public GridSelection Selection { get; private set; }

        /// <summary>Gets the collection item whose selection changed; null for a grid.</summary>
        public HierarchicalCollectionItem Source { get; private set; }
    }

    /// <summary>
    ///     The data of <see cref="ExtendedGrid.SelectionChanging"/>; Cancel keeps <see cref="ExtendedGrid.SelectionChanged"/> from being raised.
    /// </summary>
    public class SelectionChangingEventArgs : CancelEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="selection">The new selection.</param>
        public SelectionChangingEventArgs(GridSelection selection)
        {
            this.Selection = selection;
        }

        /// <summary>Gets the new selection.</summary>
        public GridSelection Selection { get; private set; }
    }

    /// <summary>
    ///     The data of an event about one grid row.
    /// </summary>
    public class RowEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="currentRow">The row.</param>
        public RowEventArgs(GridRow currentRow)
        {
            this.CurrentRow = currentRow;
        }

        /// <summary>Gets the row.</summary>
        public GridRow CurrentRow { get; private set; }
    }

    /// <summary>
    ///     The data of <see cref="ExtendedGrid.DoubleClickSelectedRow"/>: the double-clicked row.
    /// </summary>
    public class DoubleClickEventArgs : RowEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="currentRow">The double-clicked row.</param>
        public DoubleClickEventArgs(GridRow currentRow)
            : base(currentRow)
        {
        }
    }

    /// <summary>
    ///     The data of the Enter key events of <see cref="ExtendedGrid"/>: the active row.
    /// </summary>
    public class KeyCodeEnterEventArgs : RowEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="currentRow">The active row.</param>
        public KeyCodeEnterEventArgs(GridRow currentRow)
            : base(currentRow)
        {
        }
    }

    /// <summary>
    ///     The data of <see cref="ExtendedGrid.RowInitialize"/>: a row the grid shows.
    /// </summary>
    public class RowInitializeEventArgs : RowEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="currentRow">The row.</param>
        public RowInitializeEventArgs(GridRow currentRow)
            : base(currentRow)
        {
        }
    }

    /// <summary>
    ///     The data of an event about one grid cell.
    /// </summary>
    public class CellEventArgs : RowEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="cell">The cell.</param>
        public CellEventArgs(GridCell cell)
            : base(cell.GridRow)
        {
            this.Cell = cell;
        }

        /// <summary>Gets the cell.</summary>
        public GridCell Cell { get; private set; }
    }

    /// <summary>
    ///     The data of a cancelable event about one grid row.
    /// </summary>
    public class RowCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="currentRow">The row.</param>
        public RowCancelEventArgs(GridRow currentRow)
        {
            this.CurrentRow = currentRow;
        }

        /// <summary>Gets the row.</summary>
        public GridRow CurrentRow { get; private set; }
    }

    /// <summary>
    ///     The data of <see cref="ExtendedGrid.BeforeExitEditMode"/>; Cancel keeps the cell in edit mode.
    /// </summary>
    public class BeforeExitEditModeEventArgs : RowCancelEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="cell">The cell being edited.</param>
        public BeforeExitEditModeEventArgs(GridCell cell)
            : base(cell.GridRow)
        {
            this.Cell = cell;
        }

        /// <summary>Gets the cell being edited.</summary>
        public GridCell Cell { get; private set; }
    }

    /// <summary>
    ///     The data of <see cref="ExtendedGrid.CellUpdate"/>: the cell whose value was written.
    /// </summary>
    public class CellUpdateEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="cell">The updated cell.</param>
        public CellUpdateEventArgs(GridCell cell)
        {
            this.UpdatedCell = new GridElement(cell);
        }

        /// <summary>Gets the updated element; its bound object is the <see cref="GridCell"/>.</summary>
        public GridElement UpdatedCell { get; private set; }
    }

    /// <summary>
    ///     An element of a grid (a cell or a row) and the framework object bound to it.
    /// </summary>
    public class GridElement
    {
        /// <summary>
        ///     Creates the element.
        /// </summary>
        /// <param name="bindedObject">The framework object of the element.</param>
        public GridElement(object bindedObject)
        {
            this.BindedObject = bindedObject;
        }

        /// <summary>Gets the framework object of the element.</summary>
        public object BindedObject { get; private set; }
    }

    /// <summary>
    ///     The data of <see cref="ExtendedGrid.SortChanged"/>: the new sort order.
    /// </summary>
    public class SortChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="sortedColumns">The sort order.</param>
        public SortChangedEventArgs(IList<ColumnSort> sortedColumns)
        {
            this.SortedColumns = sortedColumns;
        }

        /// <summary>Gets the sort order.</summary>
        public IList<ColumnSort> SortedColumns { get; private set; }
    }

    /// <summary>
    ///     The data of <see cref="ExtendedGrid.EditorInitialization"/>: the editor control of the cell.
    /// </summary>
    public class EditorInitializationEventArgs : RowEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="currentRow">The row of the edited cell.</param>
        /// <param name="editor">The editor control.</param>
        public EditorInitializationEventArgs(GridRow currentRow, Control editor)
            : base(currentRow)
        {
            this.Editor = editor;
        }

        /// <summary>Gets the editor control.</summary>
        public Control Editor { get; private set; }

        /// <summary>Gets the editor as a fast entry editor whose selected text can be copied, or null.</summary>
        public IDynamicControl DynamicEditor
        {
            get { return this.Editor as IDynamicControl; }
        }
    }
}
