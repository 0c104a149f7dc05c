using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// How rows are selected in a list browser.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>One row at a time.</summary>
        Single,
        /// <summary>Several rows (Ctrl/Shift).</summary>
        ExtendedSelect,
        /// <summary>A click selects one row; Ctrl/Shift extend the selection to several.</summary>
        InitialMultiSelect,
    }

    /// <summary>
    /// How a list browser presents its data.
    /// </summary>
    public enum ListBrowserViewStyle
    {
        /// <summary>In the grid, a row per data object.</summary>
        Grid,
    }

    /// <summary>
    /// A smart part that lists data in a grid, with a search bar above it and an "add new" link.
    /// </summary>
    public interface IListBrowserSmartPart : ISmartPart, IExtendedFocus
    {
        /// <summary>Gets what the list browser does on a double click or the Enter key in its grid.</summary>
        GridDialogEventActionMappings GridDialogEventActionMappings { get; }

        /// <summary>Raised when the user clicks the "add new" link.</summary>
        event EventHandler AddNew;

        /// <summary>Gets the grid (an <see cref="ExtendedGrid"/>).</summary>
        object PlatformGrid { get; }

        /// <summary>Gets or sets the listed data.</summary>
        object DataSource { get; set; }

        /// <summary>Gets or sets the title.</summary>
        string Title { get; set; }

        /// <summary>Gets or sets whether the search bar is shown.</summary>
        bool IsSearchVisible { get; set; }

        /// <summary>Gets or sets whether the search may combine columns.</summary>
        bool AllowComplexSearch { get; set; }

        /// <summary>Gets or sets the prompt of the search bar.</summary>
        string FormattedSearchPrompt { get; set; }

        /// <summary>Gets or sets whether rows can be grouped.</summary>
        bool AllowGroupBy { get; set; }

        /// <summary>Gets or sets whether several rows can be selected.</summary>
        bool MultiSelect { get; set; }

        /// <summary>Gets or sets how rows are selected.</summary>
        SelectionMode SelectionMode { get; set; }

        /// <summary>Gets or sets how the data is presented; the grid shows only in <see cref="ListBrowserViewStyle.Grid"/>.</summary>
        ListBrowserViewStyle ViewStyle { get; set; }

        /// <summary>Gets or sets whether a check box column is shown.</summary>
        bool ShowCheckBoxColumn { get; set; }

        /// <summary>Gets or sets the caption of the "add new" link.</summary>
        string AddNewLinkCaption { get; set; }

        /// <summary>Gets or sets whether the "add new" link is shown.</summary>
        bool AddNewLinkEnabled { get; set; }

        /// <summary>Gets the command bar host of the grid's context menus.</summary>
        ICommandBarHost GridCommandBarHost { get; }

        /// <summary>Gets the search bar.</summary>
        IGridSearchSmartPart GridSearchSmartPart { get; }

        /// <summary>Sets the columns the search bar searches.</summary>
        void SetSearchColumnKeys(string[] columnKeys);

        /// <summary>Registers the list browser's actions with the action manager (and activates them).</summary>
        void UpdateActionTargetAndStatusRoutes();
    }

    /// <summary>
    /// The list browser: a search box and an <see cref="ExtendedGrid"/>; typing in the search box filters the
    /// grid on the search columns.
    /// </summary>
    [SmartPart("Torderel.Framework.PresentationModel.SmartParts.ListBrowserSmartPart")]
    public class ListBrowserSmartPart : UserControl, IListBrowserSmartPart
    {
        private readonly ExtendedGrid grid = new ExtendedGrid { Dock = DockStyle.Fill };
        private readonly Panel searchBar = new Panel { Dock = DockStyle.Top, Height = 26 };
        private readonly TextBox searchBox = new TextBox { Dock = DockStyle.Fill };
        private readonly Label searchPrompt = new Label { Dock = DockStyle.Left, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly LinkLabel addNewLink = new LinkLabel { Dock = DockStyle.Bottom, Visible = false };
        private string[] searchColumnKeys = new string[0];
        private SelectionMode selectionMode;
        private ListBrowserViewStyle viewStyle;
        private GridSearchBar gridSearchBar;
        private readonly GridDialogEventActionMappings gridDialogEventActionMappings = new GridDialogEventActionMappings();

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ListBrowserSmartPart()
        {
            this.searchBar.Controls.Add(this.searchBox);
            this.searchBar.Controls.Add(this.searchPrompt);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.searchBar);
            this.Controls.Add(this.addNewLink);
            this.searchBox.TextChanged += (sender, e) => this.grid.SimpleSearch(this.searchBox.Text, this.searchColumnKeys);
            this.grid.DoubleClickSelectedRow += (sender, e) => this.RunDialogEventAction(this.gridDialogEventActionMappings.RowDoubleClickAction);
            this.grid.KeyCodeEnterSelectedRow += (sender, e) => this.RunDialogEventAction(this.gridDialogEventActionMappings.RowKeyCodeEnterAction);
            this.grid.KeyCodeEnterSelectedCell += (sender, e) => this.RunDialogEventAction(this.gridDialogEventActionMappings.CellKeyCodeEnterAction);
            this.addNewLink.LinkClicked += (sender, e) =>
            {
                var handler = this.AddNew;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            };
        }

        /// <inheritdoc />
        public event EventHandler AddNew;

        /// <summary>Gets or sets the action manager the routes are registered with.</summary>
        [ServiceDependency(Required = false)]
        public IActionManager ActionManager { get; set; }

        /// <inheritdoc />
        public string Key
        {
            get { return this.Name; }
        }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this; }
        }

        /// <inheritdoc />
        public bool IsAdapter
        {
            get { return false; }
        }

        /// <inheritdoc />
        public object PlatformGrid
        {
            get { return this.grid; }
        }

        /// <inheritdoc />
        public object DataSource
        {
            get { return this.grid.DataSource; }
            set { this.grid.DataSource = value; }
        }

        /// <inheritdoc />
        public string Title { get; set; }

        /// <inheritdoc />
        public bool IsSearchVisible
        {
            get { return this.searchBar.Visible; }
            set { this.searchBar.Visible = value; }
        }

        /// <inheritdoc />
        public bool AllowComplexSearch { get; set; }

        /// <inheritdoc />
        public string FormattedSearchPrompt
        {
            get { return this.searchPrompt.Text; }
            set { this.searchPrompt.Text = value; }
        }

        /// <inheritdoc />
        public bool AllowGroupBy
        {
            get { return this.grid.AllowGroupBy; }
            set { this.grid.AllowGroupBy = value; }
        }

        /// <inheritdoc />
        public bool MultiSelect
        {
            get { return this.grid.MultiSelect; }
            set { this.grid.MultiSelect = value; }
        }

        /// <inheritdoc />
        public SelectionMode SelectionMode
        {
            get
            {
                return this.selectionMode;
            }

            set
            {
                this.selectionMode = value;
                this.grid.MultiSelect = value != SelectionMode.Single;
            }
        }

        /// <inheritdoc />
        public ListBrowserViewStyle ViewStyle
        {
            get
            {
                return this.viewStyle;
            }

            set
            {
                this.viewStyle = value;
                this.grid.Visible = value == ListBrowserViewStyle.Grid;
            }
        }

        /// <inheritdoc />
        public bool ShowCheckBoxColumn { get; set; }

        /// <inheritdoc />
        public string AddNewLinkCaption
        {
            get { return this.addNewLink.Text; }
            set { this.addNewLink.Text = value; }
        }

        /// <inheritdoc />
        public bool AddNewLinkEnabled
        {
            get { return this.addNewLink.Visible; }
            set { this.addNewLink.Visible = value; }
        }

        /// <inheritdoc />
        public ICommandBarHost GridCommandBarHost
        {
            get { return this.grid.CommandBarHost; }
        }

        /// <inheritdoc />
        public IGridSearchSmartPart GridSearchSmartPart
        {
            get { return this.gridSearchBar ?? (this.gridSearchBar = new GridSearchBar(this.searchBox, this.searchPrompt, () => this.searchColumnKeys)); }
        }

        /// <inheritdoc />
        public GridDialogEventActionMappings GridDialogEventActionMappings
        {
            get { return this.gridDialogEventActionMappings; }
        }

        /// <inheritdoc />
        public int GetFocusedControl()
        {
            if (this.searchBox.Focused)
            {
                return ListBrowserFocusableControls.SearchBar;
            }

            return this.addNewLink.Focused ? ListBrowserFocusableControls.AddNewLink : 0;
        }

        /// <inheritdoc />
        public bool HasFocus(int focusControl)
        {
            return this.GetFocusedControl() == focusControl;
        }

        /// <inheritdoc />
        public bool CanFocusChange(int focusControl)
        {
            switch (focusControl)
            {
                case ListBrowserFocusableControls.SearchBar:
                    return this.searchBar.Visible && this.searchBox.Enabled;
                case ListBrowserFocusableControls.AddNewLink:
                    return this.addNewLink.Visible && this.addNewLink.Enabled;
                default:
                    return false;
            }
        }

        /// <summary>Moves the focus to the part; to the grid when the part cannot take it.</summary>
        public void ChangeFocusControl(int focusControl, ControlFocusStatus focusStatus)
        {
            if (!this.CanFocusChange(focusControl))
            {
                this.grid.Focus();
            }
            else if (focusControl == ListBrowserFocusableControls.SearchBar)
            {
                this.searchBox.Focus();
            }
            else
            {
                this.addNewLink.Focus();
            }
        }

        /// <inheritdoc />
        public void SetSearchColumnKeys(string[] columnKeys)
        {
            this.searchColumnKeys = columnKeys ?? new string[0];
        }

        private void RunDialogEventAction(DialogEventActions action)
        {
            // Only a dialog window is closed, not a sheet of the main window that shows the list.
            Form form = this.FindForm();
            if (action != DialogEventActions.CloseWindowWithOk || form == null || form.IsMdiChild)
            {
                return;
            }

            form.DialogResult = DialogResult.OK;
            if (!form.Modal)
            {
                form.Close();
            }
        }

        /// <inheritdoc />
        public void UpdateActionTargetAndStatusRoutes()
        {
            if (this.ActionManager != null)
            {
                this.ActionManager.UpdateActionTargetRoutes(this);
                this.ActionManager.UpdateActionStatusRoutes(this);
            }
        }
    }
}
