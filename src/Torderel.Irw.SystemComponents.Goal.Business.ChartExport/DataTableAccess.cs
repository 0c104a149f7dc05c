/*
 * Maps a chart's series and data-point indexes onto the worksheet cells of a data table and reads
 * their values. The table is described by one value row number per series, kept in series order,
 * and by its first and last value columns. The header row is the row just above the first value
 * row, and series names sit one column left of the first value column. Optional text and subtext
 * rows below the last value row extend the table's end. Cells are fetched through GetCell, and the
 * caller must release the range it returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Excel = Microsoft.Office.Interop.Excel;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
    internal class DataTableAccess
    {
        #region Fields

        /// <summary>
        /// Worksheet row of each series' values, indexed by series. It must hold at least one
        /// entry, or HeaderRow and LastDataTableRow throw.
        /// </summary>
        private List<int> m_ValueRows;

        private int m_StartValueColumn;

        private int m_EndValueColumn;

        private bool m_HasTextRows;

        private bool m_HasSubtextRows;

        private bool m_IsNumericTimeSeries;

        private Excel._Worksheet m_Worksheet;

        #endregion

        internal DataTableAccess(Excel._Worksheet worksheet, List<int> valueRows, int startValueColumn, int endValueColumn, bool hasTextRows, bool hasSubtextRows, bool isNumericTimeSeries)
        {
            this.m_Worksheet = worksheet;
            this.m_ValueRows = valueRows;
            this.m_StartValueColumn = startValueColumn;
            this.m_EndValueColumn = endValueColumn;
            this.m_HasTextRows = hasTextRows;
            this.m_HasSubtextRows = hasSubtextRows;
            this.m_IsNumericTimeSeries = isNumericTimeSeries;
        }

        internal bool IsNumericTimeSeries
        {
            get
            {
                return this.m_IsNumericTimeSeries;
            }
        }

        internal int ValueRowCount
        {
            get
            {
                return this.m_ValueRows.Count;
            }
        }

        internal int HeaderRow
        {
            get
            {
                // Row just above the first series; a first value row of 5 gives header row 4.
                return this.m_ValueRows[0] - 1;
            }
        }

        internal int SeriesNameColumn
        {
            get
            {
                return this.m_StartValueColumn - 1;
            }
        }

        internal int StartValueColumn
        {
            get
            {
                return this.m_StartValueColumn;
            }
        }

        internal int EndValueColumn
        {
            get { return this.m_EndValueColumn; }
        }

        internal bool HasTextRows
        {
            get { return this.m_HasTextRows; }
        }

        internal bool HasSubtextRows
        {
            get { return this.m_HasSubtextRows; }
        }

        internal int LastDataTableRow
        {
            get
            {
                // The last value row plus one row for each optional row that is enabled. A last
                // value row of 10 with both text and subtext rows gives 12.
                int lastRow = this.GetValueRow(this.ValueRowCount - 1);
                if (this.m_HasSubtextRows)
                {
                    lastRow++;
                }
                if (this.m_HasTextRows)
                {
                    lastRow++;
                }

                return lastRow;
            }
        }

        internal int GetValueRow(int seriesIndex)
        {
            return this.m_ValueRows[seriesIndex];
        }

        internal int GetValueColumn(int dataPointIndex)
        {
            // Data point indexes are zero-based offsets from the first value column: start column
            // 3 and index 2 give column 5.
            return this.m_StartValueColumn + dataPointIndex;
        }

        /// <summary>
        /// Returns the value of the DataTable at the specified position.
        /// </summary>
        /// <param name="seriesIndex">serie index</param>
        /// <param name="dataPointIndex">data point index</param>
        /// <returns></returns>
        internal double GetValue(int seriesIndex, int dataPointIndex)
        {
            using (var synchronisationContext = new ComObjectReleaser())
            {
                Excel.Range cell = GetCell(GetValueRow(seriesIndex), GetValueColumn(dataPointIndex));
                // The cell is handed to the releaser, which is disposed when the block ends, after
                // the value has been read.
                synchronisationContext.Add(cell);
                return Convert.ToDouble(cell.Value2, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Get cell of the data table worksheet.
        /// </summary>
        internal Excel.Range GetCell(int row, int column)
        {
            // Only the intermediate Cells collection is released here. The release sits in
            // finally, so it runs even if indexing fails; the returned single-cell range belongs
            // to the caller.
            Excel.Range range = this.m_Worksheet.Cells;
            try
            {
                return (Excel.Range)range[row, column];
            }
            finally
            {
                Marshal.FinalReleaseComObject(range);
            }
        }
    }
}
