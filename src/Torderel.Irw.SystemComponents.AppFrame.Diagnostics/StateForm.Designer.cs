namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal partial class StateForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StateForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.checkBoxMakePropertiesBrowsable = new System.Windows.Forms.CheckBox();
            this.labelDataObjectSet = new System.Windows.Forms.Label();
            this.comboBoxDataObjectSet = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.extendedGridStateEntries = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.extendedGridStateObject = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.propertyGridStateObject = new System.Windows.Forms.PropertyGrid();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.bindingSourcePropertyGrid = new System.Windows.Forms.BindingSource(this.components);
            this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcePropertyGrid)).BeginInit();
            this.contextMenuStripPropertyGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.checkBoxMakePropertiesBrowsable);
            this.splitContainer1.Panel1.Controls.Add(this.labelDataObjectSet);
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxDataObjectSet);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(792, 453);
            this.splitContainer1.SplitterDistance = 56;
            this.splitContainer1.TabIndex = 0;
            // 
            // checkBoxMakePropertiesBrowsable
            // 
            this.checkBoxMakePropertiesBrowsable.AutoSize = true;
            this.checkBoxMakePropertiesBrowsable.Checked = true;
            this.checkBoxMakePropertiesBrowsable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMakePropertiesBrowsable.Location = new System.Drawing.Point(12, 30);
            this.checkBoxMakePropertiesBrowsable.Name = "checkBoxMakePropertiesBrowsable";
            this.checkBoxMakePropertiesBrowsable.Size = new System.Drawing.Size(325, 17);
            this.checkBoxMakePropertiesBrowsable.TabIndex = 3;
            this.checkBoxMakePropertiesBrowsable.Text = "Make properties of displayed object browsable (on double click)";
            this.checkBoxMakePropertiesBrowsable.UseVisualStyleBackColor = true;
            // 
            // labelDataObjectSet
            // 
            this.labelDataObjectSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDataObjectSet.AutoSize = true;
            this.labelDataObjectSet.Location = new System.Drawing.Point(552, 10);
            this.labelDataObjectSet.Name = "labelDataObjectSet";
            this.labelDataObjectSet.Size = new System.Drawing.Size(80, 13);
            this.labelDataObjectSet.TabIndex = 2;
            this.labelDataObjectSet.Text = "DataObjectList:";
            // 
            // comboBoxDataObjectSet
            // 
            this.comboBoxDataObjectSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDataObjectSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataObjectSet.FormattingEnabled = true;
            this.comboBoxDataObjectSet.Location = new System.Drawing.Point(638, 7);
            this.comboBoxDataObjectSet.Name = "comboBoxDataObjectSet";
            this.comboBoxDataObjectSet.Size = new System.Drawing.Size(142, 21);
            this.comboBoxDataObjectSet.TabIndex = 1;
            this.comboBoxDataObjectSet.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDataObjectSetSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.buttonRefresh);
            this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer2.Size = new System.Drawing.Size(792, 393);
            this.splitContainer2.SplitterDistance = 348;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.extendedGridStateEntries);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer3.Size = new System.Drawing.Size(792, 348);
            this.splitContainer3.SplitterDistance = 393;
            this.splitContainer3.TabIndex = 0;
            // 
            // extendedGridStateEntries
            // 
            this.extendedGridStateEntries.ActiveCell = null;
            this.extendedGridStateEntries.ActiveRow = null;
            this.extendedGridStateEntries.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.Default;
            this.extendedGridStateEntries.BodyContextMenuKey = null;
            this.extendedGridStateEntries.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Asynchronous;
            this.extendedGridStateEntries.CommandBarHost = null;
            this.extendedGridStateEntries.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.KeepLayout;
            this.extendedGridStateEntries.DefaultSettingsContextKey = null;
            this.extendedGridStateEntries.DeferredCalculationsEnabled = false;
            this.extendedGridStateEntries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridStateEntries.FilterVisible = true;
            this.extendedGridStateEntries.GotoSearchStrategy = null;
            this.extendedGridStateEntries.GridSettingsChanged = true;
            this.extendedGridStateEntries.GroupByRowContextMenuKey = null;
            this.extendedGridStateEntries.HeaderContextMenuKey = null;
            this.extendedGridStateEntries.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Standard;
            this.extendedGridStateEntries.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridStateEntries.Key = null;
            this.extendedGridStateEntries.Location = new System.Drawing.Point(0, 0);
            this.extendedGridStateEntries.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Default;
            this.extendedGridStateEntries.MouseHoverEffectRows = true;
            this.extendedGridStateEntries.Name = "extendedGridStateEntries";
            this.extendedGridStateEntries.NoDataPrompt = "null";
            this.extendedGridStateEntries.OwnerWorkItem = null;
            this.extendedGridStateEntries.PrintTorderelIcon = false;
            this.extendedGridStateEntries.PrintFooter = false;
            this.extendedGridStateEntries.PrintHeader = false;
            this.extendedGridStateEntries.PrintOrientationLandscape = false;
            this.extendedGridStateEntries.ResetColumnCaption = true;
            this.extendedGridStateEntries.SelectedValue = null;
            this.extendedGridStateEntries.SimpleSearchProvider = null;
            this.extendedGridStateEntries.SingleBand = true;
            this.extendedGridStateEntries.Size = new System.Drawing.Size(393, 348);
            this.extendedGridStateEntries.TabIndex = 3;
            this.extendedGridStateEntries.UniversalLayoutGridSettings = null;
            this.extendedGridStateEntries.UniversalLayoutGridSettingsContext = null;
            this.extendedGridStateEntries.UseCalcManager = false;
            this.extendedGridStateEntries.UseDefaultColors = true;
            this.extendedGridStateEntries.ValueMember = null;
            this.extendedGridStateEntries.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridStateEntriesSelectionChanged);
            this.extendedGridStateEntries.DoubleClickSelectedRow += new System.EventHandler<Torderel.Framework.Windows.Controls.DoubleClickEventArgs>(this.ExtendedGridStateEntriesDoubleClickSelectedRow);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.extendedGridStateObject);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.propertyGridStateObject);
            this.splitContainer4.Size = new System.Drawing.Size(395, 348);
            this.splitContainer4.SplitterDistance = 202;
            this.splitContainer4.TabIndex = 0;
            // 
            // extendedGridStateObject
            // 
            this.extendedGridStateObject.ActiveCell = null;
            this.extendedGridStateObject.ActiveRow = null;
            this.extendedGridStateObject.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.Default;
            this.extendedGridStateObject.BodyContextMenuKey = null;
            this.extendedGridStateObject.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Asynchronous;
            this.extendedGridStateObject.CommandBarHost = null;
            this.extendedGridStateObject.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.KeepLayout;
            this.extendedGridStateObject.DefaultSettingsContextKey = null;
            this.extendedGridStateObject.DeferredCalculationsEnabled = false;
            this.extendedGridStateObject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridStateObject.FilterVisible = true;
            this.extendedGridStateObject.GotoSearchStrategy = null;
            this.extendedGridStateObject.GridSettingsChanged = true;
            this.extendedGridStateObject.GroupByBoxVisible = true;
            this.extendedGridStateObject.GroupByRowContextMenuKey = null;
            this.extendedGridStateObject.HeaderContextMenuKey = null;
            this.extendedGridStateObject.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Standard;
            this.extendedGridStateObject.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridStateObject.Key = null;
            this.extendedGridStateObject.Location = new System.Drawing.Point(0, 0);
            this.extendedGridStateObject.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Default;
            this.extendedGridStateObject.MouseHoverEffectRows = true;
            this.extendedGridStateObject.Name = "extendedGridStateObject";
            this.extendedGridStateObject.NoDataPrompt = "null";
            this.extendedGridStateObject.OwnerWorkItem = null;
            this.extendedGridStateObject.PrintTorderelIcon = false;
            this.extendedGridStateObject.PrintFooter = false;
            this.extendedGridStateObject.PrintHeader = false;
            this.extendedGridStateObject.PrintOrientationLandscape = false;
            this.extendedGridStateObject.ResetColumnCaption = true;
            this.extendedGridStateObject.SelectedValue = null;
            this.extendedGridStateObject.SimpleSearchProvider = null;
            this.extendedGridStateObject.SingleBand = true;
            this.extendedGridStateObject.Size = new System.Drawing.Size(395, 202);
            this.extendedGridStateObject.TabIndex = 3;
            this.extendedGridStateObject.UniversalLayoutGridSettings = null;
            this.extendedGridStateObject.UniversalLayoutGridSettingsContext = null;
            this.extendedGridStateObject.UseCalcManager = false;
            this.extendedGridStateObject.UseDefaultColors = true;
            this.extendedGridStateObject.ValueMember = null;
            this.extendedGridStateObject.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridStateObjectSelectionChanged);
            this.extendedGridStateObject.DoubleClickSelectedRow += new System.EventHandler<Torderel.Framework.Windows.Controls.DoubleClickEventArgs>(this.ExtendedGridStateObjectDoubleClickSelectedRow);
            // 
            // propertyGridStateObject
            // 
            this.propertyGridStateObject.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGridStateObject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridStateObject.HelpVisible = false;
            this.propertyGridStateObject.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
            this.propertyGridStateObject.Location = new System.Drawing.Point(0, 0);
            this.propertyGridStateObject.Name = "propertyGridStateObject";
            this.propertyGridStateObject.Size = new System.Drawing.Size(395, 142);
            this.propertyGridStateObject.TabIndex = 0;
            this.propertyGridStateObject.ToolbarVisible = false;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.RefreshDocViewHS;
            this.buttonRefresh.Location = new System.Drawing.Point(108, 8);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(80, 23);
            this.buttonRefresh.TabIndex = 3;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefreshClick);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.Location = new System.Drawing.Point(12, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // contextMenuStripPropertyGrid
            // 
            this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
            this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
            this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(153, 48);
            // 
            // viewPropertyToolStripMenuItem
            // 
            this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
            this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
            this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.viewPropertyToolStripMenuItem.Text = "View Property";
            this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
            // 
            // StateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.ClientSize = new System.Drawing.Size(792, 453);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "StateForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - WorkItem State";
            this.Load += new System.EventHandler(this.StateFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcePropertyGrid)).EndInit();
            this.contextMenuStripPropertyGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridStateEntries;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridStateObject;
        private System.Windows.Forms.PropertyGrid propertyGridStateObject;
        private System.Windows.Forms.Label labelDataObjectSet;
        private System.Windows.Forms.ComboBox comboBoxDataObjectSet;
        private System.Windows.Forms.BindingSource bindingSourcePropertyGrid;
        private System.Windows.Forms.CheckBox checkBoxMakePropertiesBrowsable;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPropertyGrid;
        private System.Windows.Forms.ToolStripMenuItem viewPropertyToolStripMenuItem;
    }
}
