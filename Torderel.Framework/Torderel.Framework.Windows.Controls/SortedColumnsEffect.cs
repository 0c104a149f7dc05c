using System;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How sorted columns are marked.
    /// </summary>
    [Flags]
    public enum SortedColumnsEffect
    {
        /// <summary>Header.</summary>
        Header = 0x1,
        /// <summary>ColumnSort.</summary>
        ColumnSort = 0x2,
        /// <summary>Merged.</summary>
        Merged = 0x4
    }
}
