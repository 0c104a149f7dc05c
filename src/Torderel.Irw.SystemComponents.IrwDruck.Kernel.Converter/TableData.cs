/*
 * Builds a row-by-column grid of Aspose.Words table cells that lines up with the columns of an RDL
 * Tablix, so that grid position [row, column] matches TablixRows[row].TablixCells[column]. Init
 * takes the distinct cell X offsets as column positions. It then walks each Tablix row and, for
 * each column, picks the Word cell starting at that offset, padding with nulls for columns covered
 * by a ColSpan. Rows and AllCells are derived from that grid. The copy constructor and Clone cut
 * out rectangular sub-grids, and RemoveAt drops one row.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Aspose.Words.Tables;

    using Converter;
    using Interface;
	using Reports.Kernel;
	using IrwDruck.RDL.Model;

    internal class TableData
    {
        #region Constructors with table init from tablix

        internal TableData(Table tableIn, Tablix tablixIn, Dictionary<Aspose.Words.Node, TorderelEntity> enumerator)
        {
            this.Init(tableIn,tablixIn, enumerator);
        }

        private void Init(Table table, Tablix tablix, Dictionary<Aspose.Words.Node, TorderelEntity> enumerator)
        {
            try
            {
                // Flattens all cells of all rows into one sorted list of distinct X offsets; for
                // example, cells starting at 0, 50 and 120 in different rows give [0, 50, 120],
                // and x[l] is then read as the start of column l.
                var x = table.Rows.Cast<Row>().Select(r => r.Cells.Cast<Cell>()).SelectMany(c => c).Select(c => c.X(enumerator)).Distinct().OrderBy(v => v).ToList();
                //In RDL muss nach der letzten Spalte noch eine Spalte "hängen"
                x.Add((decimal)(float)enumerator[table.FirstRow].Rectangle.Width);

                
                Cells = new List<List<Cell>>();
                for (var k = 0; k < table.Rows.Count; k++)
                {
                    Cells.Add(new List<Cell>());
                    // The column count comes from the Tablix column members, not the Word cells,
                    // so x must hold at least that many entries or x[l] throws.
                    for (var l = 0; l < tablix.TablixColumnHierarchy.TablixMembers.Count; l++)
                    {
                        var x1 = x[l];
                        // Null when no cell in this row starts at the column's offset; the null is
                        // still stored so column indexes stay aligned.
                        var cell = table.Rows[k].Cells.Cast<Cell>().FirstOrDefault(c => c.X(enumerator) == x1);
                        this.Cells[k].Add(cell);
                        var cellContents = tablix.TablixBody.TablixRows[k].TablixCells[l].CellContents;
                        // A null CellContents counts as span 1. With ColSpan 3 at l = 1, nulls go
                        // into columns 2 and 3, l ends at 3, and the outer loop resumes at 4.
                        for (var i = 1; i < ((cellContents == null) ? 1 : cellContents.ColSpan); i++)
                        {
                            this.Cells[k].Add(null);
                            l++;
                        }
                    }
                }
                // Only rows owning at least one matched cell appear, in grid order and without
                // duplicates, so Rows can be shorter than Cells.
                Rows = Cells.Select(r => r.Where(c => c!=null))
                    .SelectMany(r => r)
                    .Select(c => c.ParentRow)
                    .Distinct().ToList();
                AllCells = Cells.SelectMany(c2 => c2).ToList();
            }
            catch (Exception ex)
            {
                // The exception is traced and swallowed; properties not yet assigned stay null.
                Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
            }
        }

        /// <summary>
        /// All bounds are inclusive: startrow 1 and enderow 2 copy two rows. Cells are shared with
        /// tableIn, not copied.
        /// </summary>
        internal TableData(TableData tableIn, int startrow, int startcell, int enderow, int endecell)
        {
            this.Rows = new List<Row>();
            this.Cells = new List<List<Cell>>();
            // Selects Rows by position in tableIn.Rows, which follows the same index range as the
            // Cells rows only when both lists line up.
            this.Rows.AddRange(tableIn.Rows.Where((r, index) => index >= startrow && index <= enderow));
            for (var k = startrow; k < enderow + 1; k++)
            {
                this.Cells.Add(new List<Cell>());
                for (var l = startcell; l < endecell + 1; l++)
                {
                    this.Cells[k - startrow].Add(tableIn[k, l]);
                }
            }
            AllCells = Cells.SelectMany(c => c).ToList();
        }
        #endregion

        #region Properties
        public Cell this[int zeile, int spalte]
        {
            get
            {
                return Cells[zeile][spalte];
            }
        }

        public Row this[int zeile]
        {
            get
            {
                return Rows[zeile];
            }
        }

        public List<Row> Rows
        {
            get;
            private set;
        }

        public List<Cell> AllCells
        {
            get;
            private set;
        }

        public List<List<Cell>> Cells
        {
            get;
            private set;
        }
        #endregion

        #region API
        internal TableData Clone()
        {
            // The column range is taken from the first grid row, so every row is assumed to hold
            // that many entries.
            var result = new TableData(this, 0, 0, this.Rows.Count - 1, this.Cells[0].Count - 1);
            return result;
        }

        internal void RemoveAt(int index)
        {
            // Rows and Cells are removed at the same index, which assumes the two lists are
            // aligned row for row.
            Rows.RemoveAt(index);
            Cells.RemoveAt(index);
            AllCells = Cells.SelectMany(c => c).ToList();
        }
        #endregion
    }
}
