using System;
using System.Collections.Generic;
using Torderel.Framework.SettingsModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The stored layout of an <see cref="ExtendedGrid"/>: its columns' order, widths, visibility and sort.
    /// </summary>
    [Serializable]
    public class GridSettings : ISettings
    {
        /// <summary>
        ///     Creates empty settings.
        /// </summary>
        public GridSettings()
        {
            this.Columns = new List<GridColumnSettings>();
        }

        /// <summary>Gets or sets the key of the grid the settings belong to.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets whether the filter row is shown.</summary>
        public bool FilterVisible { get; set; }

        /// <summary>Gets or sets whether the settings were changed since they were stored.</summary>
        public bool IsDirty { get; set; }

        /// <summary>Gets or sets the column layouts.</summary>
        public List<GridColumnSettings> Columns { get; set; }

        /// <summary>Nothing to prepare: the settings hold only plain values.</summary>
        public void PrepareSaving()
        {
        }
    }

    /// <summary>
    ///     The stored layout of one grid column.
    /// </summary>
    [Serializable]
    public class GridColumnSettings
    {
        /// <summary>
        ///     Creates column settings that sort nothing.
        /// </summary>
        public GridColumnSettings()
        {
            this.SortIndex = -1;
            this.DisplayIndex = -1;
        }

        /// <summary>Gets or sets the column's key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the column's caption.</summary>
        public string Caption { get; set; }

        /// <summary>Gets or sets the column's width in pixels.</summary>
        public int Width { get; set; }

        /// <summary>Gets or sets whether the column is shown.</summary>
        public bool Visible { get; set; }

        /// <summary>Gets or sets the column's display position.</summary>
        public int DisplayIndex { get; set; }

        /// <summary>Gets or sets the column's position in the sort order, -1 when it does not sort.</summary>
        public int SortIndex { get; set; }

        /// <summary>Gets or sets whether the column sorts descending.</summary>
        public bool SortDescending { get; set; }
    }
}
