/*
 * Modal dialog that lets the user pick one help link: a drop-down lists the keys of the help
 * manager's data handlers, and choosing one fills a grid with that handler's links, each row
 * carrying the link object in a hidden column. On Load the combo box is filled first, which fires
 * the selection-changed handler that binds the grid, and only then are saved window and grid
 * settings applied. On FormClosed the link in the first selected row is copied into
 * SelectedHelpLink and the window and grid settings are saved. HelpDataIssues and
 * InitialHelpDataHandlerKey must be set before the form is shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal class HelpLinkSelectionForm : Form
    {
        #region Private fields

        /// <summary>
        /// Source of the help manager whose handlers and links are listed; the parameterless
        /// constructor leaves it null, so it must be assigned before Load.
        /// </summary>
        private HelpDataIssues helpDataIssues;

        /// <summary>
        /// Handler key to preselect; when null or empty the first handler is chosen instead.
        /// </summary>
        private string initialHelpDataHandlerKey;

        /// <summary>
        /// The selected help link.
        /// </summary>
        private IHelpLink selectedHelpLink;

        private IContainer components;

        private SplitContainer splitContainer1;

        private SplitContainer splitContainer2;

        private Button buttonCancel;

        private Button buttonOK;

        private Label label1;

        private ExtendedGrid extendedGridHelpLinks;

        private ComboBox comboBoxHelpDataHandlers;

        #endregion Private fields

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpLinkSelectionForm"/> class.
        /// </summary>
        /// <param name="helpDataIssues">The help data issues.</param>
        public HelpLinkSelectionForm(HelpDataIssues helpDataIssues)
            : this()
        {
            this.helpDataIssues = helpDataIssues;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpLinkSelectionForm"/> class.
        /// </summary>
        public HelpLinkSelectionForm()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the localized texts and grid colours set here
            // replace the designer's values, such as UseDefaultColors = true.
            this.InitConstructor();
        }

        private void InitConstructor()
        {
            this.buttonCancel.Text = Resources.CancelButton;
            this.buttonOK.Text = Resources.OkButton;
            this.Text = Resources.RtdSelectHelpLink;
            this.label1.Text = Resources.HelpDataHandler;
            this.extendedGridHelpLinks.NoDataPrompt = Resources.NoHelpLinksAvailable;

            // Default colours are switched off before the custom alternate-row and selection
            // colours are set; the alternate colour is the same green as the combo box background.
            this.extendedGridHelpLinks.UseDefaultColors = false;
            this.extendedGridHelpLinks.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.extendedGridHelpLinks.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);
        }

        #endregion Construction

        /// <summary>
        /// Gets or sets the help data issues.
        /// </summary>
        /// <value>The help data issues.</value>
        public HelpDataIssues HelpDataIssues
        {
            get { return this.helpDataIssues; }
            set { this.helpDataIssues = value; }
        }

        /// <summary>
        /// Gets the selected help link.
        /// </summary>
        /// <value>The selected help link.</value>
        public IHelpLink SelectedHelpLink
        {
            get { return this.selectedHelpLink; }
            set { this.selectedHelpLink = value; }
        }

        /// <summary>
        /// Gets or sets the help key handler.
        /// </summary>
        /// <value> The initial help key handler's key. </value>
        public string InitialHelpDataHandlerKey
        {
            get { return this.initialHelpDataHandlerKey; }
            set { this.initialHelpDataHandlerKey = value; }
        }

        /// <summary>
        /// Releases the used resources.
        /// </summary>
        /// <param name="disposing">true to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Private methods

        private void HelpLinkSelectionFormLoad(object sender, EventArgs e)
        {
            // Filling the combo box binds the grid through SelectedIndexChanged, so the grid is
            // already bound when LoadSettings applies the saved grid settings.
            this.InitHelpDataHandlerComboBox();
            this.LoadSettings();
        }

        private void HelpLinkSelectionFormFormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs whatever the DialogResult, so SelectedHelpLink is also updated on Cancel or
            // when the window is closed; callers should check DialogResult.
            this.SetSelectedHelpLink();
            this.SaveSettings();
        }

        private void ExtendedGridHelpLinksDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
        {
            // Double-clicking a row accepts the dialog in the same way as OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ComboBoxHelpDataHandlersSelectedIndexChanged(object sender, EventArgs e)
        {
            // Each change of handler rebuilds the grid from scratch for the newly selected key.
            this.InitExtendedGridHelpLinks();
        }

        #region Dialog Initialization

        private void InitHelpDataHandlerComboBox()
        {
            // Only the keys are shown; InitExtendedGridHelpLinks looks the handler up again by the
            // selected key.
            foreach (var helpDataHandler in this.helpDataIssues.HelpManager.HelpDataHandlers)
            {
                this.comboBoxHelpDataHandlers.Items.Add(helpDataHandler.Key);
            }

            if (string.IsNullOrEmpty(this.initialHelpDataHandlerKey))
            {
                // Needs at least one handler, since index 0 must exist; setting the index raises
                // SelectedIndexChanged and so fills the grid.
                this.comboBoxHelpDataHandlers.SelectedIndex = 0;
            }
            else
            {
                foreach (var item in this.comboBoxHelpDataHandlers.Items)
                {
                    if (item.ToString() == this.initialHelpDataHandlerKey)
                    {
                        // With a DropDownList combo, setting Text selects the item with that text,
                        // which raises SelectedIndexChanged; if no item matches, nothing is
                        // selected and the grid stays unbound.
                        this.comboBoxHelpDataHandlers.Text = this.initialHelpDataHandlerKey;
                    }
                }
            }
        }

        private void InitExtendedGridHelpLinks()
        {
            // Updates are suspended while the data source is replaced and the first row selected;
            // EndUpdate runs whether or not the handler was found.
            this.extendedGridHelpLinks.BeginUpdate();

            string key = this.comboBoxHelpDataHandlers.SelectedItem.ToString();
            IHelpDataHandler helpDataHandler = this.helpDataIssues.HelpManager.GetHelpDataHandler(key);

            // Cleared first so that an unknown key leaves an empty grid rather than the previous
            // handler's links.
            this.extendedGridHelpLinks.DataSource = null;

            if (helpDataHandler != null)
            {
                DataSet ds = new DataSet() { Locale = CultureInfo.InvariantCulture };
                DataTable dataTable = new DataTable() { Locale = CultureInfo.InvariantCulture };

                dataTable.Columns.Add(Resources.Text);
                dataTable.Columns.Add(Resources.Key);
                dataTable.Columns.Add(Resources.Type);
                // The fourth column holds the IHelpLink itself as an object; it is hidden below
                // and read back by SetSelectedHelpLink.
                dataTable.Columns.Add(Resources.HelpLinkObject, typeof(object));

                foreach (var helpLink in helpDataHandler.HelpLinks)
                {
                    // One row per link, in column order: display text, key, link type name, then
                    // the link object.
                    dataTable.Rows.Add(helpLink.Value.PresentationRef, helpLink.Value.Key, helpLink.Value.HelpLinkType.ToString(), helpLink.Value);
                }

                ds.Tables.Add(dataTable);
                this.extendedGridHelpLinks.DataSource = ds;

                // Sorts band 0 by the Text column.
                this.extendedGridHelpLinks.AddSortedColumns(0, Resources.Text);

                this.extendedGridHelpLinks.GetColumn(0, Resources.HelpLinkObject).Visible = false;

                var rows = this.extendedGridHelpLinks.GetRows();
                if (rows.Count > 0)
                {
                    // Preselecting the first row means pressing OK without clicking a row still
                    // yields a link.
                    rows[0].Selected = true;
                    rows[0].Activate();
                    this.extendedGridHelpLinks.ScrollGridRowIntoView(rows[0]);
                }
            }
            this.extendedGridHelpLinks.EndUpdate();
        }
        #endregion

        private void SetSelectedHelpLink()
        {
            // With no data source or no selected row, selectedHelpLink keeps its previous value,
            // which may be null.
            if (this.extendedGridHelpLinks.DataSource != null && this.extendedGridHelpLinks.Selection.Rows.Count > 0)
            {
                // Unwraps the bound DataRowView to its DataRow and casts the hidden link column
                // back to IHelpLink; only the first selected row is used.
                this.selectedHelpLink = (IHelpLink)((DataRowView)this.extendedGridHelpLinks.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkObject];
            }
        }

        /// <summary>
        /// Loads the dialog settings.
        /// </summary>
        private void LoadSettings()
        {
            HelpLinkSelectionFormSettings settings = new HelpLinkSelectionFormSettings();

            settings.Load();

            // A Revision of 0 after Load is taken as no saved settings, so the designer's
            // CenterParent placement is kept; otherwise the saved location is applied with a
            // manual start position.
            if (settings.Revision != 0)
            {
                this.Location = settings.Location;
                this.StartPosition = FormStartPosition.Manual;
                this.WindowState = settings.WindowState;
            }

            // Size is applied whether or not Revision is 0.
            this.Size = settings.Size;

            this.extendedGridHelpLinks.LoadSettings(this.extendedGridHelpLinks, settings.GridHelpLinks);
        }

        /// <summary>
        /// Saves the dialog settings.
        /// </summary>
        private void SaveSettings()
        {
            // The grid settings are cast with as, so GridHelpLinks is null if the grid returns
            // another settings type.
            HelpLinkSelectionFormSettings settings = new HelpLinkSelectionFormSettings
                {
                    Location = this.Location,
                    Size = this.Size,
                    WindowState = this.WindowState,
                    GridHelpLinks =
                        this.extendedGridHelpLinks.SaveSettings(this.extendedGridHelpLinks) as GridSettings
                };

            settings.Save();
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HelpLinkSelectionForm));
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.comboBoxHelpDataHandlers = new ComboBox();
            this.label1 = new Label();
            this.extendedGridHelpLinks = new ExtendedGrid();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.buttonCancel);
            this.splitContainer1.Panel2.Controls.Add(this.buttonOK);
            this.splitContainer1.Size = new Size(484, 365);
            this.splitContainer1.SplitterDistance = 322;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.FixedPanel = FixedPanel.Panel1;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.comboBoxHelpDataHandlers);
            this.splitContainer2.Panel1.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.extendedGridHelpLinks);
            this.splitContainer2.Size = new Size(484, 322);
            this.splitContainer2.SplitterDistance = 31;
            this.splitContainer2.TabIndex = 0;
            // 
            // comboBoxHelpDataHandlers
            // 
            this.comboBoxHelpDataHandlers.BackColor = Color.FromArgb(216, 231, 190);
            this.comboBoxHelpDataHandlers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxHelpDataHandlers.FormattingEnabled = true;
            this.comboBoxHelpDataHandlers.Location = new Point(107, 5);
            this.comboBoxHelpDataHandlers.Name = "comboBoxHelpDataHandlers";
            this.comboBoxHelpDataHandlers.Size = new Size(164, 21);
            this.comboBoxHelpDataHandlers.TabIndex = 3;
            this.comboBoxHelpDataHandlers.SelectedIndexChanged += new EventHandler(this.ComboBoxHelpDataHandlersSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(95, 13);
            this.label1.TabIndex = 0;
            // 
            // extendedGridHelpLinks
            // 
            this.extendedGridHelpLinks.BodyContextMenuKey = null;
            this.extendedGridHelpLinks.CommandBarHost = null;
            this.extendedGridHelpLinks.DataSourceChangedOption = DataSourceChangedOptions.KeepSettings;
            this.extendedGridHelpLinks.DefaultSettingsContextKey = null;
            this.extendedGridHelpLinks.Dock = DockStyle.Fill;
            this.extendedGridHelpLinks.FilterVisible = true;
            this.extendedGridHelpLinks.GridSettingsChanged = true;
            this.extendedGridHelpLinks.GroupByBoxVisible = true;
            this.extendedGridHelpLinks.GroupByRowContextMenuKey = null;
            this.extendedGridHelpLinks.HeaderContextMenuKey = null;
            this.extendedGridHelpLinks.HeadersStyle = GridHeadersStyle.Standard;
            this.extendedGridHelpLinks.Key = null;
            this.extendedGridHelpLinks.Location = new Point(0, 0);
            this.extendedGridHelpLinks.MenuStyle = MenuStyle.Default;
            this.extendedGridHelpLinks.MouseHoverEffectRows = true;
            this.extendedGridHelpLinks.Name = "extendedGridHelpLinks";
            this.extendedGridHelpLinks.OwnerWorkItem = null;
            this.extendedGridHelpLinks.PrintTorderelIcon = false;
            this.extendedGridHelpLinks.PrintFooter = false;
            this.extendedGridHelpLinks.PrintHeader = false;
            this.extendedGridHelpLinks.PrintOrientationLandscape = false;
            this.extendedGridHelpLinks.ResetColumnCaption = true;
            this.extendedGridHelpLinks.SelectedValue = null;
            this.extendedGridHelpLinks.ShowGroupByColumns = true;
            this.extendedGridHelpLinks.SingleBand = true;
            this.extendedGridHelpLinks.Size = new Size(484, 287);
            this.extendedGridHelpLinks.TabIndex = 7;
            this.extendedGridHelpLinks.UseDefaultColors = true;
            this.extendedGridHelpLinks.ValueMember = null;
            this.extendedGridHelpLinks.DoubleClickSelectedRow += new EventHandler<DoubleClickEventArgs>(this.ExtendedGridHelpLinksDoubleClickSelectedRow);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = SystemColors.Control;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(99, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancelClick);
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = SystemColors.Control;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(11, 8);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new EventHandler(this.ButtonOkClick);
            // 
            // HelpLinkSelectionForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(484, 365);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(500, 400);
            this.Name = "HelpLinkSelectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.HelpLinkSelectionFormLoad);
            this.FormClosed += new FormClosedEventHandler(this.HelpLinkSelectionFormFormClosed);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
