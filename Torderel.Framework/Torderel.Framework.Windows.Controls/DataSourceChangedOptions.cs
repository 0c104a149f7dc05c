using System;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     What the grid keeps or redoes when its data source changes.
    /// </summary>
    [Flags]
    public enum DataSourceChangedOptions
    {
        /// <summary>AddColumns.</summary>
        AddColumns = 0x1,
        /// <summary>AddExistingColumns.</summary>
        AddExistingColumns = 0x2,
        /// <summary>AddSortedColumns.</summary>
        AddSortedColumns = 0x4,
        /// <summary>AdjustFilterConditions.</summary>
        AdjustFilterConditions = 0x8,
        /// <summary>AppendDataSet.</summary>
        AppendDataSet = 0x10,
        /// <summary>Append Columns.</summary>
        Append_Columns = 0x20,
        /// <summary>ApplyLayoutAndSortAndFilterAndViews.</summary>
        ApplyLayoutAndSortAndFilterAndViews = 0x40,
        /// <summary>AutoSelectionAndFocus.</summary>
        AutoSelectionAndFocus = 0x80,
        /// <summary>ClearSelection.</summary>
        ClearSelection = 0x100,
        /// <summary>ConnectDataSourceExternal.</summary>
        ConnectDataSourceExternal = 0x200,
        /// <summary>DefaultSorting.</summary>
        DefaultSorting = 0x400,
        /// <summary>DoNotRefreshPageField.</summary>
        DoNotRefreshPageField = 0x800,
        /// <summary>GridSettings.</summary>
        GridSettings = 0x1000,
        /// <summary>KeepFilterAndSortedColumns.</summary>
        KeepFilterAndSortedColumns = 0x2000,
        /// <summary>KeepLayout.</summary>
        KeepLayout = 0x4000,
        /// <summary>KeepSelection.</summary>
        KeepSelection = 0x8000,
        /// <summary>KeepSettings.</summary>
        KeepSettings = 0x10000,
        /// <summary>OnlyResetGridSettings.</summary>
        OnlyResetGridSettings = 0x20000,
        /// <summary>Rebind.</summary>
        Rebind = 0x40000,
        /// <summary>RebuildGrid.</summary>
        RebuildGrid = 0x80000,
        /// <summary>Reload.</summary>
        Reload = 0x100000,
        /// <summary>RenderDisplayedBand.</summary>
        RenderDisplayedBand = 0x200000,
        /// <summary>ResetColumns.</summary>
        ResetColumns = 0x400000,
        /// <summary>ResetLayout.</summary>
        ResetLayout = 0x800000,
        /// <summary>RetainLayout.</summary>
        RetainLayout = 0x1000000,
        /// <summary>RowsChanged.</summary>
        RowsChanged = 0x2000000,
        /// <summary>SetDataBindingsEnabled.</summary>
        SetDataBindingsEnabled = 0x4000000,
        /// <summary>ShowAllColumns.</summary>
        ShowAllColumns = 0x8000000,
        /// <summary>Totals.</summary>
        Totals = 0x10000000,
        /// <summary>UpdateAndSort.</summary>
        UpdateAndSort = 0x20000000
    }
}
