/*
 * Provides a search bar that swaps a plain text box for a grid combo box listing menu actions.
 * Typing into the text box copies the text into the combo box and shows it instead. Making the
 * combo box visible has the owning work item rescan the menu, and the shared binding source is
 * rebound to the list it stores in work item state. Enter in the drop-down or a completed
 * selection change runs the row's action and resets the bar, while Escape or emptying the combo
 * text switches back to the text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.PresentationModel;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{

    /// <summary>
    /// Registered under the smart part key that SearchBarWorkItem passes when it creates this view.
    /// </summary>
    [SmartPart("Torderel.Irw.Application.DiagnosticsSearchSmartPart")]
    public class SearchBarView : UserControlBase
    {
        /// <summary>
        /// Bound to the combo box once on load; afterwards only its DataSource changes, to null
        /// while the combo box is hidden and to the menu list while it is shown.
        /// </summary>
        private readonly BindingSource bindingSource;
        private IContainer components;
        private ExtendedTextBox textBox;
        private ExtendedGridComboBox comboBox;

        public SearchBarView() : base()
        {
            this.InitializeComponent();
            this.bindingSource = new BindingSource();
        }

        #region EventHandlers
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.ConfigureComboBox();
            this.ConfigureTextBox();
        }
        #endregion

        #region Methods
        private void ConfigureComboBox()
        {
            // The combo box starts hidden; textBox_TextChanged reveals it, and that visibility
            // change triggers the data load.
            this.comboBox.Visible = false;
            this.comboBox.ColumnHeadersVisible = false;
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBox.InputPrompt = string.Empty;
            this.comboBox.AutoComplete = false;
            this.comboBox.NavigatorMode = true;

            this.comboBox.KeyDown += this.comboBox_KeyDown;
            this.comboBox.KeyUp += this.comboBox_KeyUp;
            this.comboBox.VisibleChanged += this.comboBox_VisibleChanged;
            this.comboBox.SelectedItemChanged += this.comboBox_SelectedItemChanged;
            this.comboBox.DropDownControl.KeyDown += this.DropDownControl_KeyDown;
            this.comboBox.DropDownControl.SelectionChanging += this.DropDownControl_SelectionChanging;
            this.comboBox.DropDownControl.SelectionChanged += this.DropDownControl_SelectionChanged;

            this.comboBox.DataSource = this.bindingSource;
        }

        private void ConfigureTextBox()
        {
            this.textBox.Visible = true;
            this.textBox.TextChanged += this.textBox_TextChanged;
        }

        /// <summary>
        /// Clearing DataSource first unbinds the old list before the work item rescans and replaces
        /// the state entry. Each row then gets its full menu path as tooltip, on the row and on its
        /// second cell, so every row needs at least two cells.
        /// </summary>
        private void UpdateData()
        {
            this.bindingSource.DataSource = null;
            ((SearchBarWorkItem)this.WorkItem).ScanMenuStructureAndSetToState();
            this.bindingSource.DataSource = this.MenuActionObjectList;
            this.comboBox.DisplayMember = "Name";

            ExtendedGrid dropDownGrid = this.comboBox.DropDownControl;

            IList<GridRow> rows = dropDownGrid.GetRows();
            for(int i = 0; i < rows.Count; i++)
            {
                string toolTip = ((MenuActionObject)rows[i].BindedObject).FullMenuPath;
                rows[i].ToolTipText = toolTip;
                rows[i].GridCells[1].ToolTipText = toolTip;
            }

            this.ModifyGridColumms();
        }

        /// <summary>
        /// Fixes the column returned for "Image" at 15 pixels by setting width, minimum and
        /// maximum; a null lookup leaves the grid as it is.
        /// </summary>
        private void ModifyGridColumms()
        {
            GridColumn imageColumn = this.comboBox.DropDownControl.GetColumn(0, "Image");

            if (imageColumn == null)
            {
                return;
            }

            imageColumn.Width = 15;
            imageColumn.MaxWidth = 15;
            imageColumn.MinWidth = 15;
        }

        /// <summary>
        /// With no active row, or a row not bound to a MenuActionObject, nothing runs and the bar
        /// is not reset.
        /// </summary>
        private void ExecuteSelectedAction()
        {
            GridRow gridRow = this.comboBox.DropDownControl.ActiveRow;

            if (gridRow == null)
            {
                return;
            }

            MenuActionObject menuActionObject = gridRow.BindedObject as MenuActionObject;

            if (menuActionObject != null)
            {
                menuActionObject.Action.Execute();
                this.ClearCombobox();
            }
        }

        /// <summary>
        /// Emptying the text box does not reopen the combo box because textBox_TextChanged ignores
        /// empty text; hiding the combo box unbinds its data through comboBox_VisibleChanged.
        /// </summary>
        private void ClearCombobox()
        {
            this.comboBox.ClearSelection();
            this.textBox.Text = string.Empty;
            this.SetVisibillityStatus(false);
        }

        private void SetVisibillityStatus(bool comboBoxVisible)
        {
            this.comboBox.Visible = comboBoxVisible;
            this.textBox.Visible = !comboBoxVisible;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns null when the state key is absent; an entry of another type makes the cast
        /// throw, which comboBox_VisibleChanged catches.
        /// </summary>
        private IList<MenuActionObject> MenuActionObjectList
        {
            get
            {
                object menuActionObjectList = ((WorkItem)this.WorkItem).State["Search_MenuStructure"];
                if (menuActionObjectList == null)
                {
                    return null;
                }

                return (IList<MenuActionObject>)menuActionObjectList;
            }
        }
        #endregion

        #region EventHandlers
        private void comboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (string.IsNullOrEmpty(this.comboBox.Text))
            {
                this.textBox.Text = string.Empty;
                this.SetVisibillityStatus(false);
                this.textBox.Focus();
            }
        }

        /// <summary>
        /// Only non-empty text hands over to the combo box; the caret goes after the copied text so
        /// typing continues there.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.textBox.Text))
            {
                this.comboBox.Text = this.textBox.Text;
                this.SetVisibillityStatus(true);
                this.comboBox.Focus();
                this.comboBox.SelectText(this.comboBox.Text.Length, 0);
            }
        }

        private void comboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.ClearCombobox();
            }
        }

        private void DropDownControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ExecuteSelectedAction();
            }
        }

        /// <summary>
        /// Any exception during the refresh leaves the combo box unbound rather than escaping the
        /// event.
        /// </summary>
        private void comboBox_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.comboBox.Visible)
                {
                    this.UpdateData();
                }
                else
                {
                    this.bindingSource.DataSource = null;
                }
            }
            catch (Exception)
            {
                this.bindingSource.DataSource = null;
            }
        }

        private void comboBox_SelectedItemChanged(object sender, EventArgs e)
        {
            this.ClearCombobox();
        }

        private void DropDownControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ExecuteSelectedAction();
        }

        /// <summary>
        /// While the combo box holds text, row selection changes are cancelled, so
        /// DropDownControl_SelectionChanged does not run an action then.
        /// </summary>
        private void DropDownControl_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.comboBox.Text))
            {
                e.Cancel = true;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both controls dock at the top at the same width; SetVisibillityStatus keeps only one
        /// visible at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox = new ExtendedTextBox();
            this.comboBox = new ExtendedGridComboBox();
            this.SuspendLayout();
            //
            // textBox
            //
            this.textBox.Caption = "";
            this.textBox.CaptionAlign = default(CaptionAlignment);
            this.textBox.Dock = DockStyle.Top;
            this.textBox.Location = new Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new Size(327, 22);
            this.textBox.TabIndex = 1;
            //
            // comboBox
            //
            this.comboBox.DisplayMember = null;
            this.comboBox.Dock = DockStyle.Top;
            this.comboBox.Location = new Point(0, 22);
            this.comboBox.MinimumSize = new Size(50, 21);
            this.comboBox.Name = "comboBox";
            this.comboBox.OwnerWorkItem = null;
            this.comboBox.SelectedItem = null;
            this.comboBox.SelectedRow = null;
            this.comboBox.SelectedValue = null;
            this.comboBox.Size = new Size(327, 21);
            this.comboBox.TabIndex = 3;
            this.comboBox.ValueMember = null;
            //
            // SearchView
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.comboBox);
            this.Controls.Add(this.textBox);
            this.Name = "SearchView";
            this.Size = new Size(327, 26);
            this.ResumeLayout(false);
        }
    }
}
