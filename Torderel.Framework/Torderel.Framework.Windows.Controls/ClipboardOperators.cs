using System;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     What the grid copies to the clipboard.
    /// </summary>
    [Flags]
    public enum ClipboardOperators
    {
        /// <summary>All.</summary>
        All = 0x1,
        /// <summary>CopyAll.</summary>
        CopyAll = 0x2,
        /// <summary>CopySelected.</summary>
        CopySelected = 0x4,
        /// <summary>Selection.</summary>
        Selection = 0x8,
        /// <summary>SelectedData.</summary>
        SelectedData = 0x10,
        /// <summary>The selected data rows.</summary>
        DataRows = 0x20,
        /// <summary>BelowFirstSelectedRow.</summary>
        BelowFirstSelectedRow = 0x40,
        /// <summary>TrimAfterClipboardConversion.</summary>
        TrimAfterClipboardConversion = 0x80
    }
}
