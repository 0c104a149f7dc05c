/*
 * Drives the framework's grid, combo box and item explorer as real WinForms controls. Host puts
 * each control on a form with its own BindingContext and creates it, so binding works as it would
 * in a view, and the using block then disposes the form with the control. The tests bind the
 * entries from Entries, or a DataView over the table ToTable makes of them, and check rows, cell
 * texts, selection, formatting or saved settings through the framework's API. They reach the
 * underlying DataGridView only where formatting must be read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The framework's controls: the grid bound to a list (rows, selection and row-initialize events,
    /// saved and restored column layout, column value lists) and the grid combo box (its value list of
    /// entries: value, item and text kept together), the column conditions that format the cells, and the item explorer's ordering of its items.
    /// </summary>
    public class FrameworkControlsTests
    {
        /// <summary>A bound entry.</summary>
        public class Entry
        {
            public int Id { get; set; }

            public string Name { get; set; }

            /// <summary>
            /// A single character that value lists map to texts, with 'J' and 'X' used in the data.
            /// </summary>
            public char Status { get; set; }
        }

        /// <summary>
        /// Builds a fresh list on every call so no test sees another's changes; BindingList also
        /// raises the list-change events a bound control follows.
        /// </summary>
        private static BindingList<Entry> Entries()
        {
            return new BindingList<Entry>
            {
                new Entry { Id = 1, Name = "Umsatzsteuer", Status = 'J' },
                new Entry { Id = 2, Name = "Lohnsteuer", Status = 'X' },
                new Entry { Id = 3, Name = "Bilanz", Status = 'J' }
            };
        }

        /// <summary>Puts the control on a form with a binding context, as a view would.</summary>
        private static Form Host(Control control)
        {
            var form = new Form { BindingContext = new BindingContext() };
            form.Controls.Add(control);
            // CreateControl creates the handles before the test binds any data.
            form.CreateControl();
            return form;
        }

        [Fact]
        public void GridBoundToAListShowsARowPerEntryAndReportsTheSelectedEntries()
        {
            var grid = new ExtendedGrid();
            using (Host(grid))
            {
                var initialized = new List<object>();
                var selected = new List<GridSelection>();
                // RowInitialize fires per row as rows are built, so it must be attached before
                // DataSource is set.
                grid.RowInitialize += (s, e) => initialized.Add(e.CurrentRow.BindedObject);
                grid.SelectionChanged += (s, e) => selected.Add(e.Selection);

                BindingList<Entry> entries = Entries();
                grid.DataSource = entries;

                IList<GridRow> rows = grid.GetRows();
                Assert.Equal(3, rows.Count);
                // Rows keep the list's order and refer to the same entry objects.
                Assert.Equal(entries.Cast<object>(), rows.Select(r => r.BindedObject));
                Assert.Equal(entries.Cast<object>(), initialized);
                // The cell is found by the column's Index, not by a fixed position.
                Assert.Equal("Lohnsteuer", rows[1].GridCells[grid.GetColumn(0, "Name").Index].Text);

                // Clearing first means only events caused by this selection are checked.
                selected.Clear();
                grid.ClearSelection();
                rows[1].Selected = true;
                Assert.NotEmpty(selected);
                Assert.Same(entries[1], selected.Last().Rows.Single().BindedObject);
                Assert.Same(entries[1], grid.Selection.Rows.Single().BindedObject);

                // With ValueMember set to Id, activating the third row makes SelectedValue its Id,
                // 3.
                grid.ValueMember = "Id";
                rows[2].Activate();
                Assert.Equal(3, grid.SelectedValue);
            }
        }

        [Fact]
        public void ColumnConditionFormatsOnlyTheCellsWhoseRowMeetsItsFormula()
        {
            var grid = new ExtendedGrid();
            using (Host(grid))
            {
                grid.DataSource = Entries();
                GridColumn name = grid.GetColumn(0, "Name");
                // Traced: Id 1 fails "[Id] > 1" while Ids 2 and 3 pass, so only rows 1 and 2
                // should be right-aligned.
                grid.AddColumnCondition(new GridColumnCondition(name, new FormulaCondition("[Id] > 1"), new GridFormattingObject { DataAlignment = Alignment.Right }));

                // The applied cell style can only be observed through the DataGridView's
                // CellFormatting event.
                var view = (DataGridView)grid.PlatformObject;
                var alignments = new Dictionary<int, DataGridViewContentAlignment>();
                view.CellFormatting += (s, e) => alignments[e.RowIndex] = e.CellStyle.Alignment;
                foreach (DataGridViewRow row in view.Rows)
                {
                    // Reading FormattedValue raises CellFormatting for that cell; the value itself
                    // is not needed.
                    object unused = row.Cells[name.Index].FormattedValue;
                }

                Assert.NotEqual(DataGridViewContentAlignment.MiddleRight, alignments[0]);
                Assert.Equal(DataGridViewContentAlignment.MiddleRight, alignments[1]);
                Assert.Equal(DataGridViewContentAlignment.MiddleRight, alignments[2]);
                // The formula is checked on construction, and an aggregate such as Sum is rejected
                // with ArgumentException.
                Assert.Throws<ArgumentException>(() => new FormulaCondition("Sum([Id])"));
            }
        }

        [Fact]
        public void ItemExplorerMovesTheSelectedItemOneStepAsTheCustomizingCallsIt()
        {
            var explorer = new Torderel.Framework.MicroParts.ItemExplorer.ItemExplorerWorkItem();
            Torderel.Framework.Collections.HierarchicalCollection items = explorer.DataItem.DataProvider.ExplorerItems;
            for (int i = 0; i < 3; i++)
            {
                // Each item is created with the collection as its owner and then added; Data 0, 1
                // and 2 mark the original positions.
                items.Add(new Torderel.Framework.Collections.HierarchicalCollectionItem(items) { Data = i });
            }

            items[0].Selected = true;
            // The first item cannot move up but can move down.
            Assert.False(explorer.ControlData.MoveItemUpPossible);
            Assert.True(explorer.ControlData.MoveItemDownPossible);

            // The customizing work items find the non-public step by reflection.
            explorer.GetType().GetMethod("MoveItemsOneStep", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(explorer, new object[] { false });
            // Passing false moved the selected item down, [0, 1, 2] becoming [1, 0, 2], and the
            // selection followed it to position 1.
            Assert.Equal(new object[] { 1, 0, 2 }, items.Select(i => i.Data));
            Assert.Same(items[1], explorer.SelectedItems.Single());

            explorer.RemoveItem(items[1]);
            Assert.Equal(new object[] { 1, 2 }, items.Select(i => i.Data));
        }

        [Fact]
        public void GridSettingsRestoreWidthsVisibilityAndSortOfTheColumns()
        {
            var grid = new ExtendedGrid();
            using (Host(grid))
            {
                // A DataView over a table holding only Id and Name, so the grid can apply the
                // sort.
                grid.DataSource = new System.Data.DataView(ToTable(Entries()));
                grid.GetColumn(0, "Name").Width = 171;
                grid.GetColumn(0, "Id").Visible = false;
                grid.AddSortedColumns(0, new ColumnSort("Name"));
                // The grid is passed as the target of its own settings, and the result is cast to
                // GridSettings for reuse.
                var settings = (GridSettings)grid.SaveSettings(grid);

                var other = new ExtendedGrid();
                using (Host(other))
                {
                    other.DataSource = new System.Data.DataView(ToTable(Entries()));
                    // The second grid is bound to fresh, identical data, so the width, hidden Id
                    // column and sort can only come from the settings.
                    other.LoadSettings(other, settings);

                    Assert.Equal(171, other.GetColumn(0, "Name").Width);
                    Assert.False(other.GetColumn(0, "Id").Visible);
                    // Ascending by Name yields the alphabetical order asserted.
                    Assert.Equal(new[] { "Bilanz", "Lohnsteuer", "Umsatzsteuer" }, other.GetRows().Select(r => r.GridCells[other.GetColumn(0, "Name").Index].Text));
                    Assert.Equal("Name", other.SortedColumns(0).Single().ColumnKey);
                }
            }
        }

        [Fact]
        public void ColumnValueListReplacesCellValuesByItsTexts()
        {
            var grid = new ExtendedGrid();
            using (Host(grid))
            {
                grid.DataSource = Entries();
                GridColumn status = grid.GetColumn(0, "Status");
                // The value list maps 'J' and 'X' to texts: cell Text shows the mapped text while
                // Value keeps the char.
                status.SetValueList(new[] { new ValueListItem('J', "gesendet"), new ValueListItem('X', "Fehler") });

                IList<GridRow> rows = grid.GetRows();
                Assert.Equal("gesendet", rows[0].GridCells[status.Index].Text);
                Assert.Equal("Fehler", rows[1].GridCells[status.Index].Text);
                Assert.Equal('X', rows[1].GridCells[status.Index].Value);
            }
        }

        [Fact]
        public void GridComboBoxKeepsValueItemAndTextOfItsValueListTogether()
        {
            var combo = new XGridComboBox();
            using (Host(combo))
            {
                BindingList<Entry> entries = Entries();
                combo.DataSource = entries;
                combo.ValueMember = "Id";
                combo.SetDisplayMembers(new[] { "Id", "Name" }, ", ");
                int valueChanges = 0;
                // Counting starts after the setup, so changes made while binding are not counted.
                combo.SelectedValueChanged += (s, e) => valueChanges++;

                combo.SelectedValue = 2;
                Assert.Same(entries[1], combo.SelectedItem);
                // The display members are joined with ", ", so entry 2 reads "2, Lohnsteuer".
                Assert.Equal("2, Lohnsteuer", combo.Text);
                Assert.Equal(1, valueChanges);

                combo.SelectedItem = entries[2];
                // Setting the item updates the value to its Id, 3, and raises exactly one more
                // change.
                Assert.Equal(3, combo.SelectedValue);
                Assert.Equal(2, valueChanges);

                // A value with no matching entry clears both the selected item and the text.
                combo.SelectedValue = 99;
                Assert.Null(combo.SelectedItem);
                Assert.Equal(string.Empty, combo.Text);
            }
        }

        /// <summary>
        /// Copies only Id and Name into the table, so Status is absent from the grid bound to it.
        /// </summary>
        private static System.Data.DataTable ToTable(IEnumerable<Entry> entries)
        {
            var table = new System.Data.DataTable("Entries");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            foreach (Entry entry in entries)
            {
                table.Rows.Add(entry.Id, entry.Name);
            }

            return table;
        }
    }
}
