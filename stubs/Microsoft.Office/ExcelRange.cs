// Stands in for Microsoft.Office.Interop.Excel's Range (the Excel automation library): a rectangle of cells of a
// worksheet whose values and formats are set and read cell by cell in the worksheet model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>A rectangle of cells.</summary>
    public class Range : IEnumerable
    {
        internal Range(_Worksheet worksheet, int row, int column, int rowCount, int columnCount)
        {
            this.Worksheet = worksheet;
            this.Row = row;
            this.Column = column;
            this.RowCount = rowCount;
            this.ColumnCount = columnCount;
        }

        /// <summary>The sheet.</summary>
        public _Worksheet Worksheet { get; private set; }

        /// <summary>The application.</summary>
        public Application Application
        {
            get { return this.Worksheet.Application; }
        }

        /// <summary>The first row, 1-based.</summary>
        public int Row { get; private set; }

        /// <summary>The first column, 1-based.</summary>
        public int Column { get; private set; }

        internal int RowCount { get; private set; }

        internal int ColumnCount { get; private set; }

        /// <summary>The number of cells.</summary>
        public int Count
        {
            get { return this.RowCount * this.ColumnCount; }
        }

        /// <summary>The cell at the 1-based row and column relative to this range.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(this.Worksheet, this.Row + Convert.ToInt32(RowIndex, CultureInfo.InvariantCulture) - 1, this.Column + Convert.ToInt32(ColumnIndex, CultureInfo.InvariantCulture) - 1, 1, 1); }
        }

        /// <summary>The rows of the range (the range itself, taken row-wise).</summary>
        public Range Rows
        {
            get { return this; }
        }

        /// <summary>The columns of the range (the range itself, taken column-wise).</summary>
        public Range Columns
        {
            get { return this; }
        }

        /// <summary>The whole columns of the range.</summary>
        public Range EntireColumn
        {
            get { return new Range(this.Worksheet, 1, this.Column, 1048576, this.ColumnCount); }
        }

        /// <summary>The whole rows of the range.</summary>
        public Range EntireRow
        {
            get { return new Range(this.Worksheet, this.Row, 1, this.RowCount, 16384); }
        }

        /// <summary>The range of the given size with the same top left cell: Resize[rows, columns].</summary>
        public ResizeIndexer Resize
        {
            get { return new ResizeIndexer(this); }
        }

        /// <summary>Indexes a range by a new size.</summary>
        public sealed class ResizeIndexer
        {
            private readonly Range range;

            internal ResizeIndexer(Range range)
            {
                this.range = range;
            }

            /// <summary>The resized range.</summary>
            public object this[object RowSize, object ColumnSize]
            {
                get { return this.range.get_Resize(RowSize, ColumnSize); }
            }
        }

        /// <summary>The range of the given size with the same top left cell.</summary>
        public Range get_Resize(object RowSize, object ColumnSize)
        {
            return new Range(this.Worksheet, this.Row, this.Column, RowSize == null || RowSize == Type.Missing ? this.RowCount : Convert.ToInt32(RowSize, CultureInfo.InvariantCulture), ColumnSize == null || ColumnSize == Type.Missing ? this.ColumnCount : Convert.ToInt32(ColumnSize, CultureInfo.InvariantCulture));
        }

        /// <summary>The value of a single cell, or an array [rows, columns] (1-based) of the values; setting a scalar fills every cell, setting an array fills cell by cell.</summary>
        public object Value
        {
            get { return this.GetValues(); }
            set { this.SetValues(value); }
        }

        /// <summary>Sets the value, as <see cref="Value" />; the data type argument is not used.</summary>
        public void set_Value(object RangeValueDataType, object value)
        {
            this.SetValues(value);
        }

        /// <summary>The value, as <see cref="Value" />.</summary>
        public object Value2
        {
            get { return this.GetValues(); }
            set { this.SetValues(value); }
        }

        /// <summary>The shown text of the first cell.</summary>
        public object Text
        {
            get
            {
                CellData cell = this.Worksheet.Cell(this.Row, this.Column, false);
                return cell == null || cell.Value == null ? string.Empty : Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>The formula of the cells.</summary>
        public object Formula
        {
            get
            {
                CellData cell = this.Worksheet.Cell(this.Row, this.Column, false);
                return cell == null ? string.Empty : cell.Formula ?? Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
            }
            set { this.ForEachCell(c => c.Formula = value as string); }
        }

        /// <summary>The formula in R1C1 notation; stored as given.</summary>
        public object FormulaR1C1
        {
            get { return this.Formula; }
            set { this.Formula = value; }
        }

        /// <summary>The name of the range.</summary>
        public object Name { get; set; }

        /// <summary>The left edge in points (columns of 48 points unless widened).</summary>
        public object Left
        {
            get { return Enumerable.Range(1, this.Column - 1).Sum(c => this.Width(c)); }
        }

        /// <summary>The top edge in points (rows of 12.75 points unless set).</summary>
        public object Top
        {
            get { return Enumerable.Range(1, this.Row - 1).Sum(r => this.Height(r)); }
        }

        /// <summary>The address, e.g. $A$1:$B$2 or R1C1:R2C2, with the sheet name when external.</summary>
        public string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External = null, object RelativeTo = null)
        {
            Func<int, int, string> cell = (r, c) => ReferenceStyle == XlReferenceStyle.xlR1C1 ? "R" + r + "C" + c : "$" + ColumnName(c) + "$" + r;
            string address = cell(this.Row, this.Column);
            if (this.RowCount > 1 || this.ColumnCount > 1)
            {
                address += ":" + cell(this.Row + this.RowCount - 1, this.Column + this.ColumnCount - 1);
            }

            return External is bool && (bool)External ? "'" + this.Worksheet.Name + "'!" + address : address;
        }

        private static string ColumnName(int column)
        {
            string name = string.Empty;
            while (column > 0)
            {
                int rest = (column - 1) % 26;
                name = (char)('A' + rest) + name;
                column = (column - 1) / 26;
            }

            return name;
        }

        private double Width(int column)
        {
            double width;
            return this.Worksheet.ColumnWidths.TryGetValue(column, out width) ? width * 5.25 : 48;
        }

        private double Height(int row)
        {
            double height;
            return this.Worksheet.RowHeights.TryGetValue(row, out height) ? height : 12.75;
        }

        /// <summary>The number format of the cells.</summary>
        public object NumberFormat
        {
            get { return this.First(c => c.NumberFormat); }
            set { this.ForEachCell(c => c.NumberFormat = value as string); }
        }

        /// <summary>The horizontal alignment of the cells.</summary>
        public object HorizontalAlignment
        {
            get { return this.First(c => c.HorizontalAlignment); }
            set { this.ForEachCell(c => c.HorizontalAlignment = value); }
        }

        /// <summary>The vertical alignment of the cells.</summary>
        public object VerticalAlignment
        {
            get { return this.First(c => c.VerticalAlignment); }
            set { this.ForEachCell(c => c.VerticalAlignment = value); }
        }

        /// <summary>Whether text wraps in the cells.</summary>
        public object WrapText
        {
            get { return this.First(c => (object)c.WrapText); }
            set { this.ForEachCell(c => c.WrapText = Convert.ToBoolean(value, CultureInfo.InvariantCulture)); }
        }

        /// <summary>The text orientation in degrees.</summary>
        public object Orientation
        {
            get { return this.First(c => (object)c.Orientation); }
            set { this.ForEachCell(c => c.Orientation = value is XlOrientation ? ((XlOrientation)value == XlOrientation.xlUpward ? 90 : (XlOrientation)value == XlOrientation.xlDownward ? -90 : 0) : Convert.ToInt32(value, CultureInfo.InvariantCulture)); }
        }

        /// <summary>The width of the columns in characters.</summary>
        public object ColumnWidth
        {
            get
            {
                double width;
                return this.Worksheet.ColumnWidths.TryGetValue(this.Column, out width) ? width : 10.71;
            }
            set
            {
                for (int column = this.Column; column < this.Column + Math.Min(this.ColumnCount, 16384); column++)
                {
                    this.Worksheet.ColumnWidths[column] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>The height of the rows in points.</summary>
        public object RowHeight
        {
            get
            {
                double height;
                return this.Worksheet.RowHeights.TryGetValue(this.Row, out height) ? height : 12.75;
            }
            set
            {
                for (int row = this.Row; row < this.Row + Math.Min(this.RowCount, 1048576) && row - this.Row < 100000; row++)
                {
                    this.Worksheet.RowHeights[row] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>Whether the cells are merged.</summary>
        public object MergeCells
        {
            get { return this.Worksheet.MergedAreas.Any(m => m.Row == this.Row && m.Column == this.Column); }
            set
            {
                this.Worksheet.MergedAreas.RemoveAll(m => m.Row == this.Row && m.Column == this.Column);
                if (Convert.ToBoolean(value, CultureInfo.InvariantCulture))
                {
                    this.Worksheet.MergedAreas.Add(this);
                }
            }
        }

        /// <summary>The font of the cells.</summary>
        public Font Font
        {
            get { return new Font { Targets = change => this.ForEachCell(c => change(c.Font)) }; }
        }

        /// <summary>The fill of the cells.</summary>
        public Interior Interior
        {
            get { return new Interior { Targets = change => this.ForEachCell(c => change(c.Interior)) }; }
        }

        /// <summary>The borders of the range.</summary>
        public Borders Borders
        {
            get { return new Borders(this); }
        }

        /// <summary>A part of the first cell's text.</summary>
        public Characters get_Characters(object Start, object Length)
        {
            return new Characters { Text = Convert.ToString(this.Text, CultureInfo.CurrentCulture) };
        }

        /// <summary>Fits column widths to the longest text, or row heights to the most lines.</summary>
        public object AutoFit()
        {
            bool columns = this.RowCount >= 1048576;
            if (columns)
            {
                for (int column = this.Column; column < this.Column + this.ColumnCount; column++)
                {
                    int longest = this.Worksheet.CellMap.Where(p => (int)(p.Key & 0xFFFF) == column && p.Value.Value != null).Select(p => Convert.ToString(p.Value.Value, CultureInfo.CurrentCulture).Split('\n').Max(l => l.Length)).DefaultIfEmpty(8).Max();
                    this.Worksheet.ColumnWidths[column] = Math.Min(255, longest + 2);
                }
            }
            else
            {
                for (int row = this.Row; row < this.Row + this.RowCount; row++)
                {
                    int lines = this.Worksheet.CellMap.Where(p => (int)(p.Key >> 16) == row && p.Value.Value != null).Select(p => Convert.ToString(p.Value.Value, CultureInfo.CurrentCulture).Split('\n').Length).DefaultIfEmpty(1).Max();
                    this.Worksheet.RowHeights[row] = 12.75 * lines;
                }
            }

            return true;
        }

        /// <summary>Puts the rows one outline level deeper.</summary>
        public object Group(object Start = null, object End = null, object By = null, object Periods = null)
        {
            for (int row = this.Row; row < this.Row + this.RowCount; row++)
            {
                int level;
                this.Worksheet.RowLevels.TryGetValue(row, out level);
                this.Worksheet.RowLevels[row] = level + 1;
            }

            return true;
        }

        /// <summary>Selects the range.</summary>
        public object Select()
        {
            this.Worksheet.Activate();
            return true;
        }

        /// <summary>Activates the range's sheet.</summary>
        public object Activate()
        {
            this.Worksheet.Activate();
            return true;
        }

        /// <summary>Clears values and formats.</summary>
        public object Clear()
        {
            foreach (long key in this.Keys().ToList())
            {
                this.Worksheet.CellMap.Remove(key);
            }

            return true;
        }

        /// <summary>Deletes the cells; the cells below move up.</summary>
        public object Delete(object Shift)
        {
            this.Clear();
            var moved = this.Worksheet.CellMap.Where(p => (int)(p.Key >> 16) >= this.Row + this.RowCount && (int)(p.Key & 0xFFFF) >= this.Column && (int)(p.Key & 0xFFFF) < this.Column + this.ColumnCount).ToList();
            foreach (KeyValuePair<long, CellData> pair in moved)
            {
                this.Worksheet.CellMap.Remove(pair.Key);
            }

            foreach (KeyValuePair<long, CellData> pair in moved)
            {
                this.Worksheet.CellMap[pair.Key - ((long)this.RowCount << 16)] = pair.Value;
            }

            return true;
        }

        /// <summary>Enumerates the cells row by row.</summary>
        public IEnumerator GetEnumerator()
        {
            foreach (Tuple<int, int> position in this.Positions())
            {
                yield return new Range(this.Worksheet, position.Item1, position.Item2, 1, 1);
            }
        }

        internal IEnumerable<Tuple<int, int>> Positions()
        {
            int rows = Math.Min(this.RowCount, 1048576);
            int columns = Math.Min(this.ColumnCount, 16384);
            if ((long)rows * columns > 5000000)
            {
                foreach (long key in this.Keys().ToList())
                {
                    yield return Tuple.Create((int)(key >> 16), (int)(key & 0xFFFF));
                }

                yield break;
            }

            for (int row = this.Row; row < this.Row + rows; row++)
            {
                for (int column = this.Column; column < this.Column + columns; column++)
                {
                    yield return Tuple.Create(row, column);
                }
            }
        }

        internal IEnumerable<CellData> CellsData()
        {
            return this.Positions().Select(p => this.Worksheet.Cell(p.Item1, p.Item2, true));
        }

        private IEnumerable<long> Keys()
        {
            return this.Worksheet.CellMap.Keys.Where(k => (int)(k >> 16) >= this.Row && (int)(k >> 16) < this.Row + this.RowCount && (int)(k & 0xFFFF) >= this.Column && (int)(k & 0xFFFF) < this.Column + this.ColumnCount);
        }

        private void ForEachCell(Action<CellData> change)
        {
            foreach (CellData cell in this.CellsData())
            {
                change(cell);
            }
        }

        private object First(Func<CellData, object> read)
        {
            CellData cell = this.Worksheet.Cell(this.Row, this.Column, false);
            return cell == null ? null : read(cell);
        }

        private object GetValues()
        {
            if (this.RowCount == 1 && this.ColumnCount == 1)
            {
                CellData cell = this.Worksheet.Cell(this.Row, this.Column, false);
                return cell == null ? null : cell.Value;
            }

            var values = (object[,])Array.CreateInstance(typeof(object), new[] { this.RowCount, this.ColumnCount }, new[] { 1, 1 });
            for (int row = 0; row < this.RowCount; row++)
            {
                for (int column = 0; column < this.ColumnCount; column++)
                {
                    CellData cell = this.Worksheet.Cell(this.Row + row, this.Column + column, false);
                    values[row + 1, column + 1] = cell == null ? null : cell.Value;
                }
            }

            return values;
        }

        private void SetValues(object value)
        {
            var array = value as Array;
            if (array != null && array.Rank == 2)
            {
                int rowBase = array.GetLowerBound(0);
                int columnBase = array.GetLowerBound(1);
                for (int row = 0; row < Math.Min(this.RowCount, array.GetLength(0)); row++)
                {
                    for (int column = 0; column < Math.Min(this.ColumnCount, array.GetLength(1)); column++)
                    {
                        object item = array.GetValue(rowBase + row, columnBase + column);
                        if (item != null)
                        {
                            this.Worksheet.Cell(this.Row + row, this.Column + column, true).Value = item;
                        }
                    }
                }

                return;
            }

            this.ForEachCell(c => c.Value = Entered(c.NumberFormat, value));
        }

        /// <summary>What a cell keeps of a value entered: a text that reads as a number in the current culture becomes
        /// the number, unless the cell is formatted as text.</summary>
        private static object Entered(string numberFormat, object value)
        {
            double number;
            string text = value as string;
            return text != null && numberFormat != "@" && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number) ? number : value;
        }
    }
}
