using System;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Which columns the grid copies to the clipboard.
    /// </summary>
    [Flags]
    public enum ClipboardColumnOption
    {
        /// <summary>OnlyVisibleColumns.</summary>
        OnlyVisibleColumns = 0x1,
        /// <summary>ColumnNames.</summary>
        ColumnNames = 0x2
    }
}
