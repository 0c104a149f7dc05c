using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A combo box whose drop-down is an <see cref="ExtendedGrid"/> listing its data source: the chosen row
    ///     gives the selected item, the selected value (its <see cref="ValueMember"/>) and the text (its display
    ///     members).
    /// </summary>
    public partial class ExtendedGridComboBox : UserControl
    {
        #region Fields

        private readonly TextBox textBox;
        private readonly Button dropDownButton;
        private readonly ExtendedGrid dropDownControl;
        private readonly ToolStripDropDown dropDown;
        private readonly LinkLabel addNewLink;
        private string[] displayMembers;
        private string displaySeparator = ", ";
        private GridRow selectedRow;
        private bool settingText;
        private ComboBoxStyle dropDownStyle = ComboBoxStyle.DropDown;

        #endregion

        #region Constructor

        /// <summary>
        ///     Creates the combo box with its text box, drop-down button and drop-down grid.
        /// </summary>
        public ExtendedGridComboBox()
        {
            this.textBox = new TextBox { Dock = DockStyle.Fill, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            this.dropDownButton = new Button { Dock = DockStyle.Right, Width = 18, Text = "\u25BE", FlatStyle = FlatStyle.Flat, TabStop = false };
            this.dropDownButton.Click += (sender, e) => this.ShowDropDown();
            this.textBox.KeyDown += this.OnTextBoxKeyDown;
            this.textBox.TextChanged += this.OnTextBoxTextChanged;
            this.textBox.KeyUp += (sender, e) => this.OnKeyUp(e);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.dropDownButton);
            this.Height = this.textBox.PreferredHeight;

            this.dropDownControl = new ExtendedGrid { MultiSelect = false, ReadOnly = true, Dock = DockStyle.Fill };
            this.dropDownControl.DoubleClickSelectedRow += (sender, e) => this.ConfirmRow(e.CurrentRow);
            this.dropDownControl.KeyCodeEnterSelectedRow += (sender, e) => this.ConfirmRow(e.CurrentRow);
            this.dropDownControl.SelectionChanged += this.OnDropDownSelectionChanged;
            this.addNewLink = new LinkLabel { Dock = DockStyle.Bottom, Height = 20, Visible = false };
            this.addNewLink.LinkClicked += this.OnAddNewLinkClicked;

            var panel = new Panel { Size = new Size(300, 200) };
            panel.Controls.Add(this.dropDownControl);
            panel.Controls.Add(this.addNewLink);
            this.dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
            this.dropDown.Items.Add(new ToolStripControlHost(panel) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = panel.Size });
        }

        #endregion

        #region Events

        /// <summary>Raised when the selected item changes.</summary>
        public event EventHandler SelectedItemChanged;

        /// <summary>Raised when the selected value changes.</summary>
        public event EventHandler SelectedValueChanged;

        /// <summary>Raised when the user confirms a row of the drop-down.</summary>
        public event EventHandler SelectionConfirmed;

        /// <summary>Raised before the drop-down opens; setting Cancel keeps it closed.</summary>
        public event CancelEventHandler BeforeShowDropDown;

        /// <summary>Raised after the drop-down opened.</summary>
        public event EventHandler AfterShowDropDown;

        /// <summary>Raised when the user clicks the add-new entry of the drop-down.</summary>
        public event EventHandler AddNewClicked;

        #endregion

        #region Properties

        /// <summary>Gets the grid of the drop-down.</summary>
        [Browsable(false)]
        public ExtendedGrid DropDownControl
        {
            get { return this.dropDownControl; }
        }

        /// <summary>Gets or sets the list whose entries the drop-down offers.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get
            {
                return this.dropDownControl.DataSource;
            }

            set
            {
                object previous = this.SelectedItem;
                this.dropDownControl.DataSource = value;
                this.SelectedItem = previous;
            }
        }

        /// <summary>Gets or sets the table or list of the data source that is offered.</summary>
        [DefaultValue(null)]
        public string DataMember
        {
            get { return this.dropDownControl.DataMember; }
            set { this.dropDownControl.DataMember = value; }
        }

        /// <summary>Gets or sets the property shown as the text of the selected item.</summary>
        [DefaultValue(null)]
        public string DisplayMember
        {
            get { return this.displayMembers == null ? null : string.Join(this.displaySeparator, this.displayMembers); }
            set { this.SetDisplayMembers(string.IsNullOrEmpty(value) ? null : new[] { value }, this.displaySeparator); }
        }

        /// <summary>Gets or sets the property whose value <see cref="SelectedValue"/> holds.</summary>
        [DefaultValue(null)]
        public string ValueMember
        {
            get { return this.dropDownControl.ValueMember; }
            set { this.dropDownControl.ValueMember = value; }
        }

        /// <summary>Gets or sets the chosen row of the drop-down.</summary>
        [Browsable(false)]
        public GridRow SelectedRow
        {
            get { return this.selectedRow; }
            set { this.SelectRow(value, false); }
        }

        /// <summary>Gets or sets the object of the chosen row.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public object SelectedItem
        {
            get
            {
                return this.selectedRow == null ? null : this.selectedRow.BindedObject;
            }

            set
            {
                GridRow row = value == null
                    ? null
                    : this.dropDownControl.GetRows().FirstOrDefault(r => Equals(r.BindedObject, value) || Equals(r.ResolvedBindedObject, value));
                this.SelectRow(row, false);
            }
        }

        /// <summary>Gets or sets the <see cref="ValueMember"/> value of the chosen row.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public object SelectedValue
        {
            get
            {
                return this.selectedRow == null ? null : this.GetValue(this.selectedRow);
            }

            set
            {
                GridRow row = value == null ? null : this.dropDownControl.GetRows().FirstOrDefault(r => Equals(this.GetValue(r), value));
                this.SelectRow(row, false);
            }
        }

        /// <summary>Gets or sets whether the text can be typed (DropDown) or only chosen (DropDownList).</summary>
        public ComboBoxStyle DropDownStyle
        {
            get
            {
                return this.dropDownStyle;
            }

            set
            {
                this.dropDownStyle = value;
                this.textBox.ReadOnly = value == ComboBoxStyle.DropDownList;
            }
        }

        /// <summary>Gets or sets whether the drop-down grid shows column headers.</summary>
        [DefaultValue(true)]
        public bool ColumnHeadersVisible
        {
            get { return this.dropDownControl.PlatformGrid.ColumnHeadersVisible; }
            set { this.dropDownControl.SetAllColumnHeadersVisible(value); }
        }

        /// <summary>Gets or sets the hint shown while nothing is chosen.</summary>
        [DefaultValue(null)]
        public string InputPrompt { get; set; }

        /// <summary>Gets or sets whether the drop-down offers an entry for adding a new item.</summary>
        public bool AddNewRow
        {
            get { return this.addNewLink.Visible; }
            set { this.addNewLink.Visible = value; }
        }

        /// <summary>Gets or sets the text of the add-new entry.</summary>
        [DefaultValue(null)]
        public string AddNewRowPrompt
        {
            get { return this.addNewLink.Text; }
            set { this.addNewLink.Text = value; }
        }

        /// <summary>Gets or sets whether the focus stays away from the text box when the drop-down closes.</summary>
        public bool DontSetFocusIntoTextBox { get; set; }

        /// <summary>Gets or sets whether typing selects the first row whose text starts with the typed text.</summary>
        public bool AutoComplete { get; set; }

        /// <summary>Gets or sets whether moving through the drop-down selects the rows at once (a search bar).</summary>
        public bool NavigatorMode { get; set; }

        /// <summary>Gets the text shown before the last selection.</summary>
        [Browsable(false)]
        public string LastText { get; private set; }

        /// <summary>Gets or sets the shown text.</summary>
        [Browsable(true)]
        public override string Text
        {
            get { return this.textBox.Text; }
            set { this.textBox.Text = value; }
        }

        #endregion

        #region Methods

        /// <summary>Shows the text of the chosen row as the given members joined by the separator.</summary>
        /// <param name="members">The property names.</param>
        /// <param name="separator">The separator.</param>
        public void SetDisplayMembers(string[] members, string separator)
        {
            this.displayMembers = members;
            this.displaySeparator = separator ?? string.Empty;
            this.textBox.Text = this.GetDisplayText(this.selectedRow);
        }

        /// <summary>
        /// A typed text that is not the chosen row's text chooses the row it names; a text that names none is out of the
        /// range of the rows: nothing is chosen then, the text stays (and <see cref="LastText"/> holds it); then the
        /// control's validation runs.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            string typed = this.textBox.Text;
            if (this.dropDownStyle != ComboBoxStyle.DropDownList && typed != this.GetDisplayText(this.selectedRow))
            {
                GridRow named = this.dropDownControl.GetRows().FirstOrDefault(r => r.IsDataRow && this.GetDisplayText(r) == typed);
                if (named != null)
                {
                    this.SelectRow(named, true);
                }
                else
                {
                    this.LastText = typed;
                    this.selectedRow = null;
                }
            }

            base.OnValidating(e);
        }

        /// <summary>Clears the choice and the text.</summary>
        public void ClearSelection()
        {
            this.SelectRow(null, false);
        }

        /// <summary>Selects part of the text.</summary>
        /// <param name="start">The first selected character.</param>
        /// <param name="length">The number of selected characters.</param>
        public void SelectText(int start, int length)
        {
            this.textBox.Select(Math.Min(start, this.textBox.TextLength), length);
        }

        /// <summary>Opens the drop-down under the text box, unless a handler cancels it.</summary>
        public void ShowDropDown()
        {
            var args = new CancelEventArgs();
            CancelEventHandler before = this.BeforeShowDropDown;
            if (before != null)
            {
                before(this, args);
            }

            if (args.Cancel)
            {
                return;
            }

            if (this.selectedRow != null)
            {
                this.dropDownControl.ClearSelection();
                this.selectedRow.Selected = true;
                this.selectedRow.Activate();
            }

            this.dropDown.Items[0].Width = Math.Max(this.Width, 300);
            this.dropDown.Show(this, new Point(0, this.Height));
            EventHandler after = this.AfterShowDropDown;
            if (after != null)
            {
                after(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private

        private object GetValue(GridRow row)
        {
            object item = row.BindedObject;
            if (item == null || string.IsNullOrEmpty(this.ValueMember))
            {
                return item;
            }

            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(item).Find(this.ValueMember, true);
            return descriptor == null ? null : descriptor.GetValue(item);
        }

        private string GetDisplayText(GridRow row)
        {
            if (row == null)
            {
                return string.Empty;
            }

            object item = row.BindedObject;
            if (item == null)
            {
                return string.Empty;
            }

            if (this.displayMembers == null || this.displayMembers.Length == 0)
            {
                return Convert.ToString(item);
            }

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
            return string.Join(
                this.displaySeparator,
                this.displayMembers.Select(m => properties.Find(m, true)).Where(p => p != null).Select(p => Convert.ToString(p.GetValue(item))));
        }

        private void SelectRow(GridRow row, bool confirmed)
        {
            bool changed = !ReferenceEquals(row, this.selectedRow);
            object previousValue = this.SelectedValue;
            this.LastText = this.textBox.Text;
            this.selectedRow = row;
            this.settingText = true;
            try
            {
                this.textBox.Text = this.GetDisplayText(row);
            }
            finally
            {
                this.settingText = false;
            }

            if (changed)
            {
                EventHandler itemHandler = this.SelectedItemChanged;
                if (itemHandler != null)
                {
                    itemHandler(this, EventArgs.Empty);
                }
            }

            if (!Equals(previousValue, this.SelectedValue))
            {
                EventHandler valueHandler = this.SelectedValueChanged;
                if (valueHandler != null)
                {
                    valueHandler(this, EventArgs.Empty);
                }
            }

            if (confirmed)
            {
                EventHandler confirmedHandler = this.SelectionConfirmed;
                if (confirmedHandler != null)
                {
                    confirmedHandler(this, EventArgs.Empty);
                }
            }
        }

        private void ConfirmRow(GridRow row)
        {
            if (row == null || !row.IsDataRow)
            {
                return;
            }

            this.dropDown.Close();
            this.SelectRow(row, true);
            if (!this.DontSetFocusIntoTextBox)
            {
                this.textBox.Focus();
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            if (e.KeyCode == Keys.Down && e.Alt || e.KeyCode == Keys.F4)
            {
                this.ShowDropDown();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Enter && this.AutoComplete && this.dropDownStyle != ComboBoxStyle.DropDownList)
            {
                string typed = this.textBox.Text;
                GridRow match = this.dropDownControl.GetRows().FirstOrDefault(r => this.GetDisplayText(r).StartsWith(typed, StringComparison.CurrentCultureIgnoreCase));
                if (match != null)
                {
                    this.SelectRow(match, true);
                    e.Handled = true;
                }
            }
        }

        /// <summary>Gets the property names the text of the chosen row is made of, or null.</summary>
        protected string[] DisplayMembers
        {
            get { return this.displayMembers; }
        }

        /// <summary>Gets the keys of the columns that typing searches; null for all visible columns.</summary>
        /// <returns>The column keys.</returns>
        protected virtual string[] GetSearchColumns()
        {
            return null;
        }

        private void OnTextBoxTextChanged(object sender, EventArgs e)
        {
            if (this.settingText || this.dropDownStyle == ComboBoxStyle.DropDownList || !this.textBox.Focused)
            {
                return;
            }

            // Typed text narrows the drop-down to the rows containing it.
            this.dropDownControl.SimpleSearch(this.textBox.Text, this.GetSearchColumns());
            if (!this.dropDown.Visible && this.textBox.TextLength > 0)
            {
                this.ShowDropDown();
                this.textBox.Focus();
            }
        }

        private void OnDropDownSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.NavigatorMode && this.dropDown.Visible && e.Selection.Rows.Count > 0)
            {
                this.SelectRow(e.Selection.Rows[0], false);
            }
        }

        private void OnAddNewLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.dropDown.Close();
            EventHandler handler = this.AddNewClicked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
