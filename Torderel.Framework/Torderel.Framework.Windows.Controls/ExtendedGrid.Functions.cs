using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Filter, search, clipboard, prompts and printing of the grid.
    /// </summary>
    public partial class ExtendedGrid : ISimpleSearchProvider
    {
        #region Fields

        private readonly List<ColumnFilter> filters = new List<ColumnFilter>();
        private Label promptLabel;
        private int calcSuspendCount;
        private int rowSynchronizationSuspendCount;

        #endregion

        #region Events

        /// <summary>Raised before the grid prints; setting Cancel stops printing.</summary>
        public event EventHandler<GridPrintEventArgs> Printing;

        #endregion

        #region Filter and search

        /// <summary>Gets the column filters in force.</summary>
        /// <returns>The filters.</returns>
        public IList<ColumnFilter> GetFilter()
        {
            return new List<ColumnFilter>(this.filters);
        }

        /// <summary>Adds column filters and hides the rows they reject.</summary>
        /// <param name="columnFilters">The filters.</param>
        public void AddFilter(IList<ColumnFilter> columnFilters)
        {
            if (columnFilters == null)
            {
                return;
            }

            foreach (ColumnFilter filter in columnFilters)
            {
                this.filters.RemoveAll(f => string.Equals(f.ColumnKey, filter.ColumnKey, StringComparison.OrdinalIgnoreCase));
                this.filters.Add(filter);
            }

            this.ApplyFilter(row => this.filters.All(f => CellContains(row, this.GetColumn(0, f.ColumnKey), f.FilterText)));
            this.OnFilterChanged();
        }

        /// <summary>
        ///     Shows only the rows whose text in one of the given columns (all visible columns when none are given)
        ///     contains the search text; a search provider, when set, searches instead.
        /// </summary>
        /// <param name="filterText">The search text; empty shows every row.</param>
        /// <param name="columnKeys">The keys of the searched columns.</param>
        public void SimpleSearch(string filterText, string[] columnKeys)
        {
            if (this.SimpleSearchProvider != null && this.SimpleSearchProvider != this)
            {
                this.SimpleSearchProvider.SimpleSearch(filterText, columnKeys);
                return;
            }

            if (string.IsNullOrEmpty(filterText))
            {
                this.ResetFilter();
                return;
            }

            List<GridColumn> columns = columnKeys == null || columnKeys.Length == 0
                ? this.GetColumns(0).Where(c => c.Visible).ToList()
                : columnKeys.Select(k => this.GetColumn(0, k)).Where(c => c != null).ToList();
            this.ApplyFilter(row => columns.Any(c => CellContains(row, c, filterText)));
            this.OnFilterChanged();
        }

        /// <summary>Removes every filter and search and shows all rows.</summary>
        public void ResetFilter()
        {
            if (this.SimpleSearchProvider != null && this.SimpleSearchProvider != this)
            {
                this.SimpleSearchProvider.ResetFilter();
                return;
            }

            this.filters.Clear();
            this.ApplyFilter(row => true);
            this.OnFilterChanged();
        }

        private static bool CellContains(GridRow row, GridColumn column, string text)
        {
            if (column == null || string.IsNullOrEmpty(text))
            {
                return column != null;
            }

            string cellText = row.GridCells[column.Index].Text;
            return cellText.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private void ApplyFilter(Func<GridRow, bool> predicate)
        {
            CurrencyManager manager = this.grid.DataSource == null ? null : this.BindingContext[this.grid.DataSource, this.grid.DataMember] as CurrencyManager;
            IList<GridRow> rows = this.GetRows();
            List<bool> shown = rows.Select(predicate).ToList();

            // The row at the currency manager's position can not be hidden: the position first moves to a row that
            // stays visible (with none, the row at the position stays).
            int staying = shown.IndexOf(true);
            if (manager != null && staying >= 0 && manager.Position >= 0 && manager.Position < rows.Count && !shown[manager.Position])
            {
                manager.Position = rows[staying].Index;
            }

            if (manager != null)
            {
                manager.SuspendBinding();
            }

            try
            {
                this.grid.CurrentCell = null;
                for (int i = 0; i < rows.Count; i++)
                {
                    rows[i].Visible = shown[i] || (staying < 0 && manager != null && manager.Position == rows[i].Index);
                }
            }
            finally
            {
                if (manager != null)
                {
                    manager.ResumeBinding();
                }
            }
        }

        #endregion

        #region Goto

        private string gotoText = string.Empty;
        private DateTime lastGotoKey;

        /// <summary>
        ///     Activates the first visible row whose cell in the column matches the search text, by the comparer the
        ///     column's comparer factory hands out (by default: the text starts with the search text).
        /// </summary>
        /// <param name="column">The column searched.</param>
        /// <param name="searchText">The search text.</param>
        /// <returns>The row found, or null.</returns>
        private GridRow GotoRow(GridColumn column, string searchText)
        {
            if (column == null || string.IsNullOrEmpty(searchText))
            {
                return null;
            }

            IGridCellTextComparer comparer = DefaultGridCellTextComparerFactory.Instance.CreateGridCellTextComparer(column);
            foreach (GridRow row in this.GetVisibleRows(column.BandIndex))
            {
                if (comparer.Compare(row.GridCells[column.Index], searchText).IsMatch)
                {
                    this.ClearSelection();
                    row.Selected = true;
                    row.Activate();
                    this.ScrollGridRowIntoView(row);
                    return row;
                }
            }

            return null;
        }

        private void OnGridKeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar) || this.grid.IsCurrentCellInEditMode || this.grid.CurrentCell == null || !this.readOnly)
            {
                return;
            }

            // Keys typed in quick succession extend the search text; a pause starts a new one.
            DateTime now = DateTime.Now;
            this.gotoText = (now - this.lastGotoKey).TotalMilliseconds > 1000 ? e.KeyChar.ToString() : this.gotoText + e.KeyChar;
            this.lastGotoKey = now;
            this.GotoRow(this.GetGridColumn(this.grid.Columns[this.grid.CurrentCell.ColumnIndex]), this.gotoText);
            e.Handled = true;
        }

        #endregion

        #region Clipboard

        /// <summary>Copies rows to the clipboard as tab-separated text.</summary>
        /// <param name="operators">Which rows are copied.</param>
        public void Copy(ClipboardOperators operators)
        {
            this.Copy(operators, true);
        }

        /// <summary>Copies rows to the clipboard as tab-separated text.</summary>
        /// <param name="operators">Which rows are copied.</param>
        /// <param name="withColumnNames">Whether the column captions come first.</param>
        public void Copy(ClipboardOperators operators, bool withColumnNames)
        {
            this.Copy(0, operators, withColumnNames, false, true, ClipboardColumnOption.OnlyVisibleColumns, false);
        }

        /// <summary>Copies rows of a band to the clipboard as tab-separated text.</summary>
        public void Copy(int bandIndex, ClipboardOperators operators, bool withColumnNames, bool withCaption, bool onlyVisibleRows, ClipboardColumnOption columnOption)
        {
            this.Copy(bandIndex, operators, withColumnNames, withCaption, onlyVisibleRows, columnOption, false);
        }

        /// <summary>Copies rows of a band to the clipboard as tab-separated text.</summary>
        /// <param name="bandIndex">The band.</param>
        /// <param name="operators">Which rows are copied.</param>
        /// <param name="withColumnNames">Whether the column captions come first.</param>
        /// <param name="withCaption">Whether <see cref="ClipboardCaption"/> comes first.</param>
        /// <param name="onlyVisibleRows">Whether hidden rows are left out.</param>
        /// <param name="columnOption">Which columns are copied.</param>
        /// <param name="append">Whether the text is appended to the clipboard's text.</param>
        public void Copy(int bandIndex, ClipboardOperators operators, bool withColumnNames, bool withCaption, bool onlyVisibleRows, ClipboardColumnOption columnOption, bool append)
        {
            string text = this.GetClipboardText(bandIndex, operators, withColumnNames, withCaption, onlyVisibleRows);
            if (append && Clipboard.ContainsText())
            {
                text = Clipboard.GetText() + System.Environment.NewLine + text;
            }

            if (text.Length > 0)
            {
                Clipboard.SetText(text);
            }
        }

        /// <summary>Builds the tab-separated text of the rows chosen by the operators.</summary>
        internal string GetClipboardText(int bandIndex, ClipboardOperators operators, bool withColumnNames, bool withCaption, bool onlyVisibleRows)
        {
            IList<GridRow> rows;
            if ((operators & (ClipboardOperators.All | ClipboardOperators.CopyAll)) != 0)
            {
                rows = this.GetRows();
            }
            else if ((operators & ClipboardOperators.BelowFirstSelectedRow) != 0)
            {
                GridRow first = this.Selection.Rows.FirstOrDefault();
                rows = first == null ? new List<GridRow>() : this.GetRows().Where(r => r.Index >= first.Index).ToList();
            }
            else
            {
                rows = this.Selection.Rows;
            }

            bool trim = (operators & ClipboardOperators.TrimAfterClipboardConversion) != 0;
            List<GridColumn> columns = this.GetColumns(bandIndex).Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var text = new StringBuilder();
            if (withCaption && !string.IsNullOrEmpty(this.ClipboardCaption))
            {
                text.AppendLine(this.ClipboardCaption);
            }

            if (withColumnNames)
            {
                text.AppendLine(string.Join("\t", columns.Select(c => c.Caption)));
            }

            foreach (GridRow row in rows.Where(r => !onlyVisibleRows || r.Visible))
            {
                text.AppendLine(string.Join("\t", columns.Select(c => trim ? row.GridCells[c.Index].Text.Trim() : row.GridCells[c.Index].Text)));
            }

            return text.ToString().TrimEnd('\r', '\n');
        }

        #endregion

        #region Prompts

        /// <summary>Shows a message over the grid (for example while it works).</summary>
        /// <param name="promptType">The kind of message.</param>
        /// <param name="message">The message.</param>
        public void ShowPrompt(PromptTypes promptType, string message)
        {
            if (this.promptLabel == null)
            {
                this.promptLabel = new Label
                {
                    AutoSize = false,
                    Dock = DockStyle.Top,
                    Height = 24,
                    TextAlign = ContentAlignment.MiddleCenter,
                    BackColor = SystemColors.Info,
                    ForeColor = SystemColors.InfoText
                };
                // Added after the grid, so the grid stays the first child and the label docks above it.
                this.Controls.Add(this.promptLabel);
            }

            this.promptLabel.Text = message;
            this.promptLabel.Visible = true;
        }

        /// <summary>Hides the message shown by <see cref="ShowPrompt"/>.</summary>
        public void HidePrompt()
        {
            if (this.promptLabel != null)
            {
                this.promptLabel.Visible = false;
            }
        }

        /// <summary>Shows <see cref="NoDataPrompt"/> when the grid is empty and the prompt is wanted, else hides it.</summary>
        public void RefreshNoDataPrompt()
        {
            if (this.ShowNoDataPrompt && this.VisibleDataRowCount == 0 && !string.IsNullOrEmpty(this.NoDataPrompt))
            {
                this.ShowPrompt(PromptTypes.NoData, this.NoDataPrompt);
            }
            else
            {
                this.HidePrompt();
            }
        }

        #endregion

        #region Calculation and synchronisation

        /// <summary>Suspends summary calculation until <see cref="ResumeCalc"/>.</summary>
        public void SuspendCalc()
        {
            this.calcSuspendCount++;
        }

        /// <summary>Resumes summary calculation and repaints.</summary>
        public void ResumeCalc()
        {
            if (this.calcSuspendCount > 0 && --this.calcSuspendCount == 0)
            {
                this.grid.Invalidate();
            }
        }

        /// <summary>Stops the grid following changes of the data source until <see cref="ResumeRowSynchronization"/>.</summary>
        public void SuspendRowSynchronization()
        {
            if (this.rowSynchronizationSuspendCount++ == 0 && this.grid.DataSource != null)
            {
                var manager = this.BindingContext[this.grid.DataSource, this.grid.DataMember] as CurrencyManager;
                if (manager != null)
                {
                    manager.SuspendBinding();
                }
            }
        }

        /// <summary>Makes the grid follow its data source again and refreshes the rows.</summary>
        public void ResumeRowSynchronization()
        {
            if (this.rowSynchronizationSuspendCount > 0 && --this.rowSynchronizationSuspendCount == 0 && this.grid.DataSource != null)
            {
                var manager = this.BindingContext[this.grid.DataSource, this.grid.DataMember] as CurrencyManager;
                if (manager != null)
                {
                    manager.ResumeBinding();
                    manager.Refresh();
                }
            }
        }

        #endregion

        #region Printing

        /// <summary>Prints the visible rows and columns, or shows their preview.</summary>
        /// <param name="header">The page header, or null.</param>
        /// <param name="footer">The page footer, or null.</param>
        /// <param name="preview">True to show a preview first.</param>
        public void Print(PrintPageHeaderFooter header, PrintPageHeaderFooter footer, bool preview)
        {
            this.Print(header, footer, preview ? GridPrintMode.WYSIWYG : GridPrintMode.Print);
        }

        /// <summary>Prints the visible rows and columns, or shows their preview.</summary>
        /// <param name="header">The page header, or null.</param>
        /// <param name="footer">The page footer, or null.</param>
        /// <param name="mode">Print at once, or preview first.</param>
        public void Print(PrintPageHeaderFooter header, PrintPageHeaderFooter footer, GridPrintMode mode)
        {
            var args = new GridPrintEventArgs(header, footer, mode);
            EventHandler<GridPrintEventArgs> handler = this.Printing;
            if (handler != null)
            {
                handler(this, args);
                if (args.Cancel)
                {
                    return;
                }
            }

            using (PrintDocument document = new GridPrintDocument(this, args.Header, args.Footer))
            {
                if (args.GridPrintMode == GridPrintMode.Print)
                {
                    document.Print();
                }
                else
                {
                    using (var dialog = new PrintPreviewDialog { Document = document })
                    {
                        // Mono's preview has a tool bar whose print button (the first) does not print, and it leaves its
                        // own preview controller on the document: the button prints here, to the printer.
                        foreach (ToolBar bar in dialog.Controls.OfType<ToolBar>())
                        {
                            bar.ButtonClick += (sender, e) =>
                            {
                                if (bar.Buttons.IndexOf(e.Button) == 0)
                                {
                                    document.PrintController = new StandardPrintController();
                                    document.Print();
                                }
                            };
                        }

                        dialog.ShowDialog(this.FindForm());
                    }
                }
            }
        }

        /// <summary>Gets the columns that are printed.</summary>
        internal IList<GridColumn> GetPrintColumns()
        {
            return this.GetColumns(0)
                .Where(c => c.Visible && (this.ColumnKeysToPrint == null || this.ColumnKeysToPrint.Contains(c.Key)))
                .OrderBy(c => c.DisplayIndex)
                .ToList();
        }

        #endregion
    }
}
