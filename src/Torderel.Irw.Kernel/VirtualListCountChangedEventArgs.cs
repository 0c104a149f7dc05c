using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// How the number of rows of a (virtual) list changed.
    /// </summary>
    public enum VirtualListCountChangedAction
    {
        /// <summary>Not known.</summary>
        Undefined,

        /// <summary>Not known.</summary>
        Unknown,

        /// <summary>Rows were added.</summary>
        Add,

        /// <summary>Rows were added.</summary>
        Added,

        /// <summary>Rows were inserted.</summary>
        Inserted,

        /// <summary>Rows were removed.</summary>
        Remove,

        /// <summary>Rows were removed.</summary>
        Removed,

        /// <summary>The list was filled anew.</summary>
        Reset,

        /// <summary>The rows were counted anew.</summary>
        ReCount,

        /// <summary>The count changed.</summary>
        CountChanged,

        /// <summary>The estimated count became the final count.</summary>
        CountIsFinalized,

        /// <summary>An incompletely read list was read completely.</summary>
        IncompleteBecameComplete
    }

    /// <summary>
    /// Tells that the number of rows of a list changed: from which index, how many rows, and how.
    /// </summary>
    public class VirtualListCountChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the event arguments.
        /// </summary>
        /// <param name="startIndex">Index of the first row concerned.</param>
        /// <param name="rowCount">Number of rows concerned.</param>
        /// <param name="action">How the count changed.</param>
        public VirtualListCountChangedEventArgs(int startIndex, int rowCount, VirtualListCountChangedAction action)
        {
            this.StartIndex = startIndex;
            this.RowCount = rowCount;
            this.Action = action;
        }

        /// <summary>Index of the first row concerned.</summary>
        public int StartIndex { get; private set; }

        /// <summary>Number of rows concerned.</summary>
        public int RowCount { get; private set; }

        /// <summary>How the count changed.</summary>
        public VirtualListCountChangedAction Action { get; private set; }
    }
}
