/*
 * Pairs a caption with an ExtendedGrid to export and an optional ColumnInfo list of exported
 * columns. The two-argument constructor leaves ExportedColumns null, and every property is
 * read-only after construction.
 */
using System.Collections.Generic;
using Torderel.Framework.Windows.Controls;


namespace Torderel.Irw.SystemComponents.Goal.Interface
{
    public class ExtendedGridInfo
    {
        public ExtendedGridInfo(string caption, ExtendedGrid grid)
        {
            Caption = caption;
            Grid = grid;
        }
        public ExtendedGridInfo(string caption, ExtendedGrid grid, IList<ColumnInfo> exportedColumns)
        {
            Caption = caption;
            Grid = grid;
            ExportedColumns = exportedColumns;
        }
        public string Caption { get; private set; }

        public ExtendedGrid Grid { get; private set; }
        public IList<ColumnInfo> ExportedColumns { get; private set; }
    }
}
