/*
 * A navigation bar control: first, previous, next and last buttons around a grid combo box that
 * lists the controller's ItemList, plus an optional picker button. On control creation, InitView
 * picks which parts to show from Controller.Controls and subscribes to the controller's
 * PropertyChanged. InitComboBox then binds the list once through a BindingSource and applies the
 * ComboBoxParams column, search, sort and add-new settings. Buttons and controller changes set the
 * combo's SelectedItem. The combo's SelectedItemChanged handler asks listeners through a
 * navigating broadcast, rolls back if they cancel, and otherwise records the item and broadcasts
 * navigated. RefreshButtons enables the buttons from the selected row's visible index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using InternalShares = Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation.UniversalNavigator
{
    /// <summary>
    /// This views is a shell for the <see cref="UniversalNavigatorController"/> class.
    /// Use it for the representation of a <see cref="SmartPartAttribute"/> or as a UserControl.
    /// </summary>
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.UniversalNavigatorView")]
    [TypeOptimizer]
    public partial class UniversalNavigatorView : UserControlBase
    {
        /// <summary>
        /// Backing field for Controller. The setter only ever replaces it with a non-null value.
        /// </summary>
        private UniversalNavigatorController controller;
        /// <summary>
        /// Last item that listeners accepted. It is sent as the "from" item of the next navigating
        /// event and restored into the combo when a listener cancels. It stays null until the first
        /// accepted change.
        /// </summary>
        private object selectedItem;
        /// <summary>
        /// Created on the first InitComboBox call, and its being non-null keeps the one-time
        /// binding and event setup from running again. Later ItemList changes assign the combo's
        /// DataSource directly in ControllerPropertyChanged rather than through this source.
        /// </summary>
        private BindingSource bs;

        /// <summary>
        /// Owned by this view and used only for the picker button's tooltip. Dispose releases it
        /// and sets it to null.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// Initializes a new instance of the <see cref="UniversalNavigatorView"/> class.
        /// </summary>
        public UniversalNavigatorView()
        {
            // Builds the child controls and their table layout; every later member touches these
            // controls, so this must come first.
            InitializeComponent();

            toolTip = new ToolTip();
        }

        /// <summary>
        /// Gets or sets the Resource Data Manager
        /// </summary>
        /// <value>
        /// The Resource Data Manager.
        /// </value>
        [ServiceDependency]
        public IResourceDataManager ResourceManager { get; set; }

        /// <summary>
        /// Gets or sets the controller.
        /// </summary>
        /// <value>
        /// The controller.
        /// </value>
        [CreateNew]
        public UniversalNavigatorController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                // A null assignment is ignored and the previous controller stays, so once set the
                // view cannot be detached from its controller through this property.
                if (value != null)
                {
                    this.controller = value;
                }
            }
        }

        #region Overrided members of Form

        /// <summary>
        /// Raises the <see cref="Control.CreateControl"/> event.
        /// </summary>
        protected override void OnCreateControl()
        {
            // Lets the base class finish creation before the children are configured.
            base.OnCreateControl();

            // Hooked before InitComboBox assigns the data source, so the handler is in place for
            // any layout initialization that the binding triggers.
            this.gridComboBox1.DropDownControl.InitializeLayout += this.DropDownControlInitializeLayout;

            // InitView must run first: it reads Controller.Controls without a null check and
            // subscribes to PropertyChanged, so the controller has to be set before the control is
            // created.
            this.InitView();
            this.InitComboBox();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="UniversalNavigatorView"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose(true) call from repeating the
            // unsubscriptions.
            if (disposing && !this.IsDisposed)
            {
                // The controller's event holds a reference to this view, so detaching here stops
                // the controller from keeping a disposed view reachable and calling into it.
                this.controller.PropertyChanged -= this.ControllerPropertyChanged;
                if (this.gridComboBox1 != null)
                {
                    if (this.gridComboBox1.DropDownControl != null)
                    {
                        this.gridComboBox1.DropDownControl.InitializeLayout -= this.DropDownControlInitializeLayout;
                    }

                    this.gridComboBox1.AddNewClicked -= this.GridComboBox1AddNewClicked;
                }

                if (this.toolTip != null)
                {
                    this.toolTip.Dispose();
                    // Cleared so that a later pass through this block skips the already disposed
                    // tooltip.
                    this.toolTip = null;
                }
            }

            // Designer container for components; it stays null unless the designer adds any.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Overrided members of Form

        #region EVENT HANDLING

        /// <summary>
        /// Handles the SelectedItemChanged event of the XGridComboBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void XGridComboBoxSelectedItemChanged(object sender, EventArgs e)
        {
            // Compares the last accepted item with the combo's new selection. SendEvent may put
            // the old item back if a listener cancels.
            this.SendEvent(this.selectedItem, this.gridComboBox1.SelectedItem);
            (this.gridComboBox1.DropDownControl as ISimpleSearchProvider).ResetFilter();
            this.RefreshButtons();
        }

        /// <summary>
        /// Handles the Click event of the LastButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LastButtonClick(object sender, EventArgs e)
        {
            // Checking the count first avoids asking for a negative index on an empty list.
            if (this.Controller.ItemList != null && this.Controller.ItemList.Count > 0)
            {
                // The last row's visible index is Count - 1. With 5 items that is index 4, which
                // assumes the visible rows line up with ItemList.
                var row = this.gridComboBox1.DropDownControl.GetRowAtVisibleIndex(this.Controller.ItemList.Count - 1);
                if (row != null)
                {
                    // Selecting the row's bound object, not the row, is what the combo's
                    // SelectedItem expects and what raises its selection change.
                    this.gridComboBox1.SelectedItem = row.ResolvedBindedObject;
                }
            }

            // Runs even when nothing was selected, so the button states follow the current
            // selection.
            this.RefreshButtons();
        }

        /// <summary>
        /// Handles the Click event of the NextButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void NextButtonClick(object sender, EventArgs e)
        {
            GridRow row = null;
            if (this.gridComboBox1.SelectedRow != null)
            {
                var currentIndex = this.gridComboBox1.SelectedRow.VisibleIndex;
                // Moves forward only below the last index: with Count 5, index 3 goes to 4, while
                // at index 4 row stays null and nothing changes.
                if (currentIndex < this.Controller.ItemList.Count - 1)
                {
                    row = this.gridComboBox1.DropDownControl.GetRowAtVisibleIndex(currentIndex + 1);
                }
            }
            else
            {
                // With no current selection, Next starts at the first row instead of doing
                // nothing.
                if (this.Controller.ItemList != null && this.Controller.ItemList.Count > 0)
                {
                    row = this.gridComboBox1.DropDownControl.GetRowAtVisibleIndex(0);
                }
            }

            if (row != null)
            {
                this.gridComboBox1.SelectedItem = row.ResolvedBindedObject;
            }

            this.RefreshButtons();
        }

        /// <summary>
        /// Handles the Click event of the PrevButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PreviousButtonClick(object sender, EventArgs e)
        {
            if (this.gridComboBox1.SelectedRow != null)
            {
                var currentIndex = this.gridComboBox1.SelectedRow.VisibleIndex;

                // Index 0 has no previous row, so Previous does nothing at the top of the list.
                if (currentIndex > 0 && this.gridComboBox1.SelectedRow != null)
                {
                    var row = this.gridComboBox1.DropDownControl.GetRowAtVisibleIndex(currentIndex - 1);
                    if (row != null)
                    {
                        this.gridComboBox1.SelectedItem = row.ResolvedBindedObject;
                    }
                }
            }

            this.RefreshButtons();
        }

        /// <summary>
        /// Handles the Click event of the FirstButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FirstButtonClick(object sender, EventArgs e)
        {
            // Same guard as LastButtonClick; an empty or null list leaves the selection untouched.
            if (this.Controller.ItemList != null && this.Controller.ItemList.Count > 0)
            {
                var row = this.gridComboBox1.DropDownControl.GetRowAtVisibleIndex(0);
                if (row != null)
                {
                    this.gridComboBox1.SelectedItem = row.ResolvedBindedObject;
                }
            }

            this.RefreshButtons();
        }

        /// <summary>
        /// Handles the Click event of the Picker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BtnPickerClick(object sender, EventArgs e)
        {
            // Clicks are ignored when no picker parameters are configured.
            if (this.Controller.ButtonPickerParams != null)
            {
                this.Controller.ButtonPickerParams.OnClick();
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the <see cref="Controller" /> control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void ControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new list is bound directly and InitComboBox runs again. Because bs already exists,
            // only the column order, visibility, autosize and caption settings are applied again,
            // now to the new grid columns.
            if (e.PropertyName == "ItemList")
            {
                this.gridComboBox1.DataSource = this.Controller.ItemList;
                this.InitComboBox();
            }

            if (e.PropertyName == "SelectedItem")
            {
                // Pushes the controller's selection into the combo, which then goes through the
                // usual navigating and navigated events.
                this.gridComboBox1.SelectedItem = this.Controller.SelectedItem;
            }

            // Runs after any property change, including ones this handler otherwise ignores.
            this.RefreshButtons();
        }

        /// <summary>
        /// Gets called when the control gets validated
        /// Raising a OutOfRange event when the entered value is not part of the bounded XGridComboBbox's DataSource
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void GridComboBox1Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This handler is only attached when ComboBoxParams exists and AllowOutofRange is
            // true; the flag is read again when validation runs.
            if (this.Controller.ComboBoxParams.AllowOutofRange)
            {
                // A null SelectedItem here means the typed text matched no item in the list.
                if (this.gridComboBox1.SelectedItem == null)
                {
                    // LastText holds the typed text, and it is sent to listeners in place of an
                    // item.
                    var text = this.gridComboBox1.LastText;

                    var outofrangeEventArgs = new UniNavigatingOutofRangeEventArgs(text);
                    this.Controller.BroadCastNavigating(outofrangeEventArgs);

                    // On cancel, the last accepted item is put back and the navigated event is
                    // skipped.
                    if (outofrangeEventArgs.Cancel)
                    {
                        this.gridComboBox1.SelectedItem = this.selectedItem;
                        return;
                    }

                    // A listener may replace the text shown in the combo; a null OutofRangeText
                    // keeps what the user typed.
                    if (outofrangeEventArgs.OutofRangeText != null)
                    {
                        this.gridComboBox1.Text = outofrangeEventArgs.OutofRangeText;
                    }

                    // The navigated event carries the raw text; selectedItem is not changed, so a
                    // later cancel rolls back to the last real item.
                    var eventArgs = new UniNavigatedEventArgs(text);
                    this.Controller.BroadCastNavigation(eventArgs);
                }
            }
        }

        #endregion EVENT HANDLING

        /// <summary>
        /// Initializes the view.
        /// </summary>
        private void InitView()
        {
            this.BackColor = Color.Transparent;

            // All navigation parts start hidden and only those listed in Controller.Controls are
            // shown. btnPicker is handled separately further down.
            this.btnFirst.Visible = false;
            this.btnPrev.Visible = false;
            this.gridComboBox1.Visible = false;
            this.btnNext.Visible = false;
            this.btnLast.Visible = false;

            // With no Controls list, every part stays hidden and no PropertyChanged subscription
            // is made, so later controller changes never reach this view.
            if (this.Controller.Controls != null)
            {
                // Dispose detaches this handler from the controller whenever it disposes the view.
                this.controller.PropertyChanged += this.ControllerPropertyChanged;

                // Each entry is cast to the enum. Values without a case leave the view unchanged.
                foreach (InternalShares.UniversalNavigatorControl currentControl in this.Controller.Controls)
                {
                    switch ((InternalShares.UniversalNavigatorControl)currentControl)
                    {
                        case InternalShares.UniversalNavigatorControl.First:
                            this.btnFirst.Visible = true;
                            // Button images come from the injected ResourceManager by key, so that
                            // service must be set before creation.
                            this.btnFirst.Image = this.ResourceManager.Get<Image>("Navigator.First_Image");
                            // Click handlers are attached only for buttons that are shown, so
                            // hidden buttons never navigate.
                            this.btnFirst.Click += this.FirstButtonClick;
                            // ZeroMargin drops the designer's per-button margins so the parts sit
                            // flush.
                            if (this.Controller.ZeroMargin)
                            {
                                this.btnFirst.Margin = new Padding(0);
                            }

                            break;
                        case InternalShares.UniversalNavigatorControl.Previous:
                            this.btnPrev.Visible = true;
                            this.btnPrev.Image = this.ResourceManager.Get<Image>("Navigator.Previous_Image");
                            this.btnPrev.Click += this.PreviousButtonClick;
                            if (this.Controller.ZeroMargin)
                            {
                                this.btnPrev.Margin = new Padding(0);
                            }

                            break;
                        case InternalShares.UniversalNavigatorControl.Combo:
                            // Only visibility is set here; binding and the combo's events are set
                            // up in InitComboBox.
                            this.gridComboBox1.Visible = true;
                            break;
                        case InternalShares.UniversalNavigatorControl.Next:
                            this.btnNext.Visible = true;
                            this.btnNext.Image = this.ResourceManager.Get<Image>("Navigator.Next_Image");
                            this.btnNext.Click += this.NextButtonClick;
                            if (this.Controller.ZeroMargin)
                            {
                                this.btnNext.Margin = new Padding(0);
                            }

                            break;
                        case InternalShares.UniversalNavigatorControl.Last:
                            this.btnLast.Visible = true;
                            this.btnLast.Image = this.ResourceManager.Get<Image>("Navigator.Last_Image");
                            this.btnLast.Click += this.LastButtonClick;
                            if (this.Controller.ZeroMargin)
                            {
                                this.btnLast.Margin = new Padding(0);
                            }

                            break;
                    }
                }

                // Zeroes the outer panel and combo margins too, so the whole bar is flush.
                if (this.Controller.ZeroMargin)
                {
                    this.tableLayoutPanel1.Margin = new Padding(0);
                    this.gridComboBox1.Margin = new Padding(0);
                }

                // The picker's visibility always comes from ButtonPickerParams.Visible, whatever
                // the Controls list holds.
                this.btnPicker.Visible = this.Controller.ButtonPickerParams.Visible;
                if (this.Controller.ButtonPickerParams.Visible)
                {
                    // The picker uses a fixed image from the assembly resources rather than the
                    // ResourceManager.
                    this.btnPicker.Image = Resources.FI_Auswahldialog_16x16;
                    this.toolTip.SetToolTip(this.btnPicker, this.Controller.ButtonPickerParams.ToolTip);
                    if (this.Controller.ZeroMargin)
                    {
                        this.btnPicker.Margin = new Padding(0);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the combo box.
        /// </summary>
        private void InitComboBox()
        {
            // The binding, the SelectedItemChanged hookup and the ComboBoxParams setup below run
            // only on the first call.
            if (this.bs == null)
            {
                bs = new BindingSource();
                bs.DataSource = this.Controller.ItemList;

                this.gridComboBox1.DataSource = bs;

                // Removing before adding keeps the handler attached exactly once.
                this.gridComboBox1.SelectedItemChanged -= this.XGridComboBoxSelectedItemChanged;
                this.gridComboBox1.SelectedItemChanged += this.XGridComboBoxSelectedItemChanged;

                if (this.Controller.ComboBoxParams != null)
                {
                    // The search, display, prompt, drop-down style and initial selection settings
                    // below apply only when out-of-range text is allowed. Otherwise the combo
                    // keeps its default behaviour.
                    if (this.Controller.ComboBoxParams.AllowOutofRange)
                    {
                        this.gridComboBox1.Validating -= this.GridComboBox1Validating;
                        this.gridComboBox1.Validating += this.GridComboBox1Validating;

                        var xgridComboBox = this.gridComboBox1;
                        // Search starts from all display members; an explicit SearchColumns list
                        // is then handed to the combo.
                        xgridComboBox.SearchColumnsOption = SearchColumnsOption.UseAllDisplayMembers;

                        if (this.Controller.ComboBoxParams.SearchColumns != null)
                        {
                            // The collection is copied into an array sized to its count, because
                            // SetSearchColumns takes an array.
                            string[] columns = new string[this.Controller.ComboBoxParams.SearchColumns.Count];
                            this.Controller.ComboBoxParams.SearchColumns.CopyTo(columns, 0);
                            xgridComboBox.SetSearchColumns(columns);
                        }

                        xgridComboBox.ColumnHeadersVisible = true;

                        if (this.Controller.ComboBoxParams.DisplayColumns != null)
                        {
                            string[] displayMembers = new string[this.Controller.ComboBoxParams.DisplayColumns.Count];
                            this.Controller.ComboBoxParams.DisplayColumns.CopyTo(displayMembers, 0);
                            // Several display columns are joined with DisplayMembersSeparator in
                            // the combo's text.
                            xgridComboBox.SetDisplayMembers(displayMembers, this.Controller.ComboBoxParams.DisplayMembersSeparator);
                        }

                        xgridComboBox.InputPrompt = this.Controller.ComboBoxParams.SearchPrompt;
                        // Starts the combo with empty text.
                        xgridComboBox.Text = string.Empty;
                        xgridComboBox.DropDownControl.SimpleSearchProvider = this.Controller.ComboBoxParams.SearchProvider;

                        // A one-shot handler: it detaches itself at its end, so it runs only
                        // before the first drop-down.
                        xgridComboBox.BeforeShowDropDown += this.XGridComboBoxBeforeShowDropDown;

                        // ReadOnly gives a list-only combo; otherwise typing is allowed and
                        // Validating checks the typed text.
                        xgridComboBox.DropDownStyle = this.Controller.ComboBoxParams.ReadOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;

                        // The controller's initial selection is applied here only in the
                        // out-of-range branch.
                        if (this.Controller.SelectedItem != null)
                        {
                            this.gridComboBox1.SelectedItem = this.Controller.SelectedItem;
                        }
                    }

                    if (this.Controller.ComboBoxParams.SortColumns != null &&
                        this.Controller.ComboBoxParams.SortColumns.Count > 0)
                    {
                        // Sort indicators show in the headers, and band 0 of the drop-down grid is
                        // sorted by the given columns.
                        this.gridComboBox1.DropDownControl.SortedColumnsEffect = SortedColumnsEffect.Header | SortedColumnsEffect.ColumnSort;
                        this.gridComboBox1.DropDownControl.AddSortedColumns(0, this.Controller.ComboBoxParams.SortColumns.ToArray());
                    }

                    // The add-new row needs both a prompt and a callback; if either is missing it
                    // stays off.
                    if (!string.IsNullOrEmpty(this.Controller.ComboBoxParams.AddNewRowPromt) &&
                        this.Controller.ComboBoxParams.AddNewRowClicked != null)
                    {
                        this.gridComboBox1.AddNewRow = true;
                        this.gridComboBox1.AddNewRowPrompt = this.Controller.ComboBoxParams.AddNewRowPromt;
                        this.gridComboBox1.AddNewClicked += this.GridComboBox1AddNewClicked;
                    }
                }
            }

            // Unlike the block above, these column settings run on every call, including after
            // each ItemList change.
            if (this.Controller.ComboBoxParams != null)
            {
                if (this.Controller.ComboBoxParams.GridColumnDisplayOrder != null)
                {
                    var columns = this.gridComboBox1.DropDownControl.GetColumns(0);

                    var displayIndex = 0;
                    // Each listed key that exists in band 0 gets the next display index. Keys that
                    // are not found are skipped without using up an index. Example: order
                    // ["B","X","A"] over columns A, B, C gives B 0 and A 1, and C keeps its index.
                    foreach (var columnKey in this.Controller.ComboBoxParams.GridColumnDisplayOrder)
                    {
                        foreach (var column in columns)
                        {
                            if (column.Key == columnKey)
                            {
                                column.DisplayIndex = displayIndex;
                                displayIndex++;
                                break;
                            }
                        }
                    }
                }

                if (this.Controller.ComboBoxParams.GridVisibleColumns != null)
                {
                    var columns = this.gridComboBox1.DropDownControl.GetColumns(0);

                    foreach (var column in columns)
                    {
                        // Columns missing from GridVisibleColumns are hidden; columns already
                        // hidden are never made visible again.
                        if (column.Visible && !this.Controller.ComboBoxParams.GridVisibleColumns.Contains(column.Key))
                        {
                            column.Visible = false;
                        }

                        // Autosize runs on every band-0 column, hidden ones included, and only
                        // when a GridVisibleColumns list exists.
                        if (this.Controller.ComboBoxParams.ColumnAutoSizeBehavior != null &&
                            this.Controller.ComboBoxParams.ColumnAutoSizeBehavior.IsActive)
                        {
                            column.PerformAutoSize(
                                    this.Controller.ComboBoxParams.ColumnAutoSizeBehavior.PerformAutoSizeType,
                                    this.Controller.ComboBoxParams.ColumnAutoSizeBehavior.IncludeHeaders
                                );
                        }
                    }
                }

                if (this.Controller.ComboBoxParams.GridColumnAlternativeCaptions != null)
                {
                    foreach (var col in this.Controller.ComboBoxParams.GridColumnAlternativeCaptions)
                    {
                        // Captions are looked up by column key; keys with no matching column are
                        // ignored.
                        var column = this.gridComboBox1.DropDownControl.GetColumn(0, col.Key);
                        if (column != null)
                        {
                            column.Caption = col.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the GridComboBox1AddNewClicked event of the GridComboBox1 control.
        /// Gets called when the User has clicked the AddNewRow and provides an additional method to the user
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void GridComboBox1AddNewClicked(object sender, EventArgs e)
        {
            // The delegate is read into a local once, so the null check and the call use the same
            // value.
            var addNewRowClicked = this.Controller.ComboBoxParams.AddNewRowClicked;
            if (addNewRowClicked != null)
            {
                addNewRowClicked();
            }
        }

        /// <summary>
        /// Handles the InitializeLayout event of the GridComboBox
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void DropDownControlInitializeLayout(object sender, EventArgs e)
        {
            // Layout from any sender that is not an ExtendedGrid is ignored.
            var extendedGrid = sender as ExtendedGrid;

            if (extendedGrid != null && this.Controller.ComboBoxParams != null)
            {
                // A value of 1 leaves the header line count as the grid has it; any other value is
                // set on every band-0 column.
                if (this.Controller.ComboBoxParams.GridColHeaderLines != 1)
                {
                    var columns = extendedGrid.GetColumns(0);

                    foreach (var column in columns)
                    {
                        column.ColHeaderLines = this.Controller.ComboBoxParams.GridColHeaderLines;
                    }
                }

                if (this.Controller.ComboBoxParams.DataValueAligmentColumnList != null && this.Controller.ComboBoxParams.DataValueAligmentColumnList.Count > 0)
                {
                    foreach (string columnname in this.Controller.ComboBoxParams.DataValueAligmentColumnList)
                    {
                        GridColumn gridColumnWithinDataValueAlignment = extendedGrid.GetColumn(0, columnname);

                        if (gridColumnWithinDataValueAlignment != null)
                        {
                            // The condition tests the column's cell value by its absolute formula
                            // name, so only cells that hold numbers are right-aligned.
                            IGridCondition gridCondition = new FormulaCondition("IsNumber([" + gridColumnWithinDataValueAlignment.FormulaAbsoluteName + "])");
                            GridFormattingObject gridformattingObject = new GridFormattingObject { DataAlignment = Alignment.Right };

                            extendedGrid.AddColumnCondition(new GridColumnCondition(gridColumnWithinDataValueAlignment, gridCondition, gridformattingObject));
                            // Users cannot override the alignment on these columns.
                            gridColumnWithinDataValueAlignment.AllowAlignmentByUser = false;
                        }
                    }
                }
            }
        }

        private void XGridComboBoxBeforeShowDropDown(object sender, CancelEventArgs e)
        {
            // With no list or an empty one, no columns are hidden before the drop-down opens.
            if (this.Controller.ComboBoxParams.GridVisibleColumns != null && this.Controller.ComboBoxParams.GridVisibleColumns.Count > 0)
            {
                var columns = this.gridComboBox1.DropDownControl.GetColumns(0);

                // The set difference of all band-0 keys minus the visible keys. Each result comes
                // from GetColumns, so GetColumn finds it.
                var colsForInvisible = columns.Select(column => column.Key).Except(this.Controller.ComboBoxParams.GridVisibleColumns.Select(visibleCol => visibleCol));
                foreach (var col in colsForInvisible)
                {
                    this.gridComboBox1.DropDownControl.GetColumn(0, col).Visible = false;
                }
            }

            // Detached whether or not any columns were hidden, so this handler runs at most once
            // per subscription.
            this.gridComboBox1.BeforeShowDropDown -= this.XGridComboBoxBeforeShowDropDown;
        }

        /// <summary>
        /// Sends the event.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="nextItem">The next item.</param>
        private void SendEvent(object item, object nextItem)
        {
            var eventArgs = new UniNavigatingCancelEventArgs(item, nextItem);
            // Listeners can cancel through the navigating event before the new selection counts as
            // accepted.
            this.Controller.BroadCastNavigating(eventArgs);

            if (eventArgs.Cancel)
            {
                // The handler is detached while the old item is restored, so the rollback does not
                // start a second navigating round. The finally block attaches it again even if the
                // setter throws.
                this.gridComboBox1.SelectedItemChanged -= this.XGridComboBoxSelectedItemChanged;
                try
                {
                    this.gridComboBox1.SelectedItem = this.selectedItem;
                }
                finally
                {
                    this.gridComboBox1.SelectedItemChanged += this.XGridComboBoxSelectedItemChanged;
                }

                return;
            }

            // The accepted item becomes the base for the next navigation and for rollbacks.
            this.selectedItem = this.gridComboBox1.SelectedItem;

            var navigatedEventArgs = new UniNavigatedEventArgs(this.selectedItem);
            this.Controller.BroadCastNavigation(navigatedEventArgs);
        }

        private void RefreshButtons()
        {
            // With no selection or no list, the buttons keep their current enabled states.
            if (this.gridComboBox1.SelectedItem == null || this.Controller.ItemList == null)
            {
                return;
            }

            var currentIndex = this.gridComboBox1.SelectedRow.VisibleIndex;

            // Example: with 5 items, index 0 disables First and Previous and enables Next and
            // Last; index 4 does the reverse. A single item disables all four buttons.
            this.btnFirst.Enabled = currentIndex > 0 && this.Controller.ItemList.Count > 1;
            this.btnPrev.Enabled = currentIndex > 0 && this.Controller.ItemList.Count > 1;
            this.btnNext.Enabled = currentIndex < (this.Controller.ItemList.Count - 1) && this.Controller.ItemList.Count > 1;
            this.btnLast.Enabled = currentIndex < (this.Controller.ItemList.Count - 1) && this.Controller.ItemList.Count > 1;
        }
    }
}
