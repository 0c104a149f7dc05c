namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    partial class MessagesForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.Windows.Forms.ContextMenuStrip contextMenuStripPropertyGrid;
        private System.Windows.Forms.ToolStripMenuItem viewPropertyToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageProviders;
        private System.Windows.Forms.TabPage tabPageCategories;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonInfoProviders;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxProviders;
        private System.Windows.Forms.Label labelWelcomeProviders;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridMessages;
        private System.Windows.Forms.TabPage tabPageListeners;
        private System.Windows.Forms.Button buttonMakeAllPropertiesBrowsable;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.PropertyGrid propertyGridMessage;
        private System.Windows.Forms.Button buttonMessageManager;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItemTestMessage;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripMessages;
        private System.Windows.Forms.ToolStripMenuItem testMessageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testMessageToolStripMenuItem1;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.Label labelWelcomeCategories;
        private System.Windows.Forms.SplitContainer splitContainer6;
        private System.Windows.Forms.SplitContainer splitContainer7;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridCategories;
        private System.Windows.Forms.PropertyGrid propertyGridCategories;
        private System.Windows.Forms.SplitContainer splitContainer8;
        private System.Windows.Forms.Label labelWelcomeListeners;
        private System.Windows.Forms.SplitContainer splitContainer9;
        private System.Windows.Forms.SplitContainer splitContainer10;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridListeners;
        private System.Windows.Forms.PropertyGrid propertyGridListeners;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPropertiesCategory;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPropertiesListener;
        private System.Windows.Forms.ToolStripMenuItem viewPropertyToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem viewPropertyToolStripMenuItem2;
        private System.Windows.Forms.TextBox textBoxShowMessage;
        private System.Windows.Forms.Button buttonShowMessage;
        private System.Windows.Forms.Button buttonTestMessage;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessagesForm));
            this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageProviders = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.buttonInfoProviders = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxProviders = new System.Windows.Forms.ComboBox();
            this.labelWelcomeProviders = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.extendedGridMessages = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.contextMenuStripMessages = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.testMessageToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyGridMessage = new System.Windows.Forms.PropertyGrid();
            this.tabPageCategories = new System.Windows.Forms.TabPage();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.labelWelcomeCategories = new System.Windows.Forms.Label();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.splitContainer7 = new System.Windows.Forms.SplitContainer();
            this.extendedGridCategories = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.propertyGridCategories = new System.Windows.Forms.PropertyGrid();
            this.contextMenuStripPropertiesCategory = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPageListeners = new System.Windows.Forms.TabPage();
            this.splitContainer8 = new System.Windows.Forms.SplitContainer();
            this.labelWelcomeListeners = new System.Windows.Forms.Label();
            this.splitContainer9 = new System.Windows.Forms.SplitContainer();
            this.splitContainer10 = new System.Windows.Forms.SplitContainer();
            this.extendedGridListeners = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.propertyGridListeners = new System.Windows.Forms.PropertyGrid();
            this.contextMenuStripPropertiesListener = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.textBoxShowMessage = new System.Windows.Forms.TextBox();
            this.buttonShowMessage = new System.Windows.Forms.Button();
            this.buttonMessageManager = new System.Windows.Forms.Button();
            this.buttonMakeAllPropertiesBrowsable = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testToolStripMenuItemTestMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.testMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonTestMessage = new System.Windows.Forms.Button();
            this.contextMenuStripPropertyGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageProviders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.contextMenuStripMessages.SuspendLayout();
            this.tabPageCategories.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).BeginInit();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer7)).BeginInit();
            this.splitContainer7.Panel1.SuspendLayout();
            this.splitContainer7.Panel2.SuspendLayout();
            this.splitContainer7.SuspendLayout();
            this.contextMenuStripPropertiesCategory.SuspendLayout();
            this.tabPageListeners.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer8)).BeginInit();
            this.splitContainer8.Panel1.SuspendLayout();
            this.splitContainer8.Panel2.SuspendLayout();
            this.splitContainer8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer9)).BeginInit();
            this.splitContainer9.Panel1.SuspendLayout();
            this.splitContainer9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer10)).BeginInit();
            this.splitContainer10.Panel1.SuspendLayout();
            this.splitContainer10.Panel2.SuspendLayout();
            this.splitContainer10.SuspendLayout();
            this.contextMenuStripPropertiesListener.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripPropertyGrid
            // 
            this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
            this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
            this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(148, 26);
            // 
            // viewPropertyToolStripMenuItem
            // 
            this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
            this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
            this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.viewPropertyToolStripMenuItem.Text = "View Property";
            this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer4.IsSplitterFixed = true;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.buttonTestMessage);
            this.splitContainer4.Panel2.Controls.Add(this.textBoxShowMessage);
            this.splitContainer4.Panel2.Controls.Add(this.buttonShowMessage);
            this.splitContainer4.Panel2.Controls.Add(this.buttonMessageManager);
            this.splitContainer4.Panel2.Controls.Add(this.buttonMakeAllPropertiesBrowsable);
            this.splitContainer4.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer4.Size = new System.Drawing.Size(792, 453);
            this.splitContainer4.SplitterDistance = 412;
            this.splitContainer4.TabIndex = 1;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageProviders);
            this.tabControl1.Controls.Add(this.tabPageCategories);
            this.tabControl1.Controls.Add(this.tabPageListeners);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(792, 412);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.TabControl1SelectedIndexChanged);
            // 
            // tabPageProviders
            // 
            this.tabPageProviders.Controls.Add(this.splitContainer1);
            this.tabPageProviders.Location = new System.Drawing.Point(4, 22);
            this.tabPageProviders.Name = "tabPageProviders";
            this.tabPageProviders.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageProviders.Size = new System.Drawing.Size(784, 386);
            this.tabPageProviders.TabIndex = 0;
            this.tabPageProviders.Text = "Providers";
            this.tabPageProviders.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.buttonInfoProviders);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxProviders);
            this.splitContainer1.Panel1.Controls.Add(this.labelWelcomeProviders);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(778, 380);
            this.splitContainer1.SplitterDistance = 35;
            this.splitContainer1.TabIndex = 1;
            // 
            // buttonInfoProviders
            // 
            this.buttonInfoProviders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonInfoProviders.Location = new System.Drawing.Point(726, 6);
            this.buttonInfoProviders.Name = "buttonInfoProviders";
            this.buttonInfoProviders.Size = new System.Drawing.Size(47, 23);
            this.buttonInfoProviders.TabIndex = 4;
            this.buttonInfoProviders.Text = "Info";
            this.buttonInfoProviders.UseVisualStyleBackColor = true;
            this.buttonInfoProviders.Click += new System.EventHandler(this.ButtonInfoClick);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(358, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Providers:";
            // 
            // comboBoxProviders
            // 
            this.comboBoxProviders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxProviders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProviders.FormattingEnabled = true;
            this.comboBoxProviders.Location = new System.Drawing.Point(418, 7);
            this.comboBoxProviders.Name = "comboBoxProviders";
            this.comboBoxProviders.Size = new System.Drawing.Size(302, 21);
            this.comboBoxProviders.TabIndex = 2;
            this.comboBoxProviders.SelectedIndexChanged += new System.EventHandler(this.ComboBoxProvidersSelectedIndexChanged);
            // 
            // labelWelcomeProviders
            // 
            this.labelWelcomeProviders.AutoSize = true;
            this.labelWelcomeProviders.Location = new System.Drawing.Point(12, 12);
            this.labelWelcomeProviders.Name = "labelWelcomeProviders";
            this.labelWelcomeProviders.Size = new System.Drawing.Size(74, 13);
            this.labelWelcomeProviders.TabIndex = 0;
            this.labelWelcomeProviders.Text = "labelWelcome";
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
            this.splitContainer2.Panel2Collapsed = true;
            this.splitContainer2.Size = new System.Drawing.Size(778, 341);
            this.splitContainer2.SplitterDistance = 296;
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
            this.splitContainer3.Panel1.Controls.Add(this.extendedGridMessages);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.propertyGridMessage);
            this.splitContainer3.Size = new System.Drawing.Size(778, 341);
            this.splitContainer3.SplitterDistance = 357;
            this.splitContainer3.TabIndex = 0;
            // 
            // extendedGridMessages
            // 
            this.extendedGridMessages.ActiveCell = null;
            this.extendedGridMessages.ActiveRow = null;
            this.extendedGridMessages.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.NoNF;
            this.extendedGridMessages.BodyContextMenuKey = null;
            this.extendedGridMessages.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Before;
            this.extendedGridMessages.CommandBarHost = null;
            this.extendedGridMessages.ContextMenuStrip = this.contextMenuStripMessages;
            this.extendedGridMessages.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.AddSortedColumns;
            this.extendedGridMessages.DefaultSettingsContextKey = null;
            this.extendedGridMessages.DeferredCalculationsEnabled = false;
            this.extendedGridMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridMessages.FilterVisible = true;
            this.extendedGridMessages.GotoSearchStrategy = null;
            this.extendedGridMessages.GridSettingsChanged = true;
            this.extendedGridMessages.GroupByRowContextMenuKey = null;
            this.extendedGridMessages.HeaderContextMenuKey = null;
            this.extendedGridMessages.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Base;
            this.extendedGridMessages.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridMessages.Key = null;
            this.extendedGridMessages.Location = new System.Drawing.Point(0, 0);
            this.extendedGridMessages.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Standard;
            this.extendedGridMessages.MouseHoverEffectRows = true;
            this.extendedGridMessages.Name = "extendedGridMessages";
            this.extendedGridMessages.NoDataPrompt = "No Messages found...";
            this.extendedGridMessages.OwnerWorkItem = null;
            this.extendedGridMessages.PrintTorderelIcon = false;
            this.extendedGridMessages.PrintFooter = false;
            this.extendedGridMessages.PrintHeader = false;
            this.extendedGridMessages.PrintOrientationLandscape = false;
            this.extendedGridMessages.ResetColumnCaption = true;
            this.extendedGridMessages.SelectedValue = null;
            this.extendedGridMessages.SimpleSearchProvider = null;
            this.extendedGridMessages.SingleBand = true;
            this.extendedGridMessages.Size = new System.Drawing.Size(357, 341);
            this.extendedGridMessages.TabIndex = 3;
            this.extendedGridMessages.UniversalLayoutGridSettings = null;
            this.extendedGridMessages.UniversalLayoutGridSettingsContext = null;
            this.extendedGridMessages.UseCalcManager = false;
            this.extendedGridMessages.UseDefaultColors = true;
            this.extendedGridMessages.ValueMember = null;
            this.extendedGridMessages.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridMessagesSelectionChanged);
            // 
            // contextMenuStripMessages
            // 
            this.contextMenuStripMessages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testMessageToolStripMenuItem1});
            this.contextMenuStripMessages.Name = "contextMenuStripMessages";
            this.contextMenuStripMessages.Size = new System.Drawing.Size(146, 26);
            // 
            // testMessageToolStripMenuItem1
            // 
            this.testMessageToolStripMenuItem1.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Message_Information_ALLG_32x32;
            this.testMessageToolStripMenuItem1.Name = "testMessageToolStripMenuItem1";
            this.testMessageToolStripMenuItem1.Size = new System.Drawing.Size(145, 22);
            this.testMessageToolStripMenuItem1.Text = "Test Message";
            this.testMessageToolStripMenuItem1.Click += new System.EventHandler(this.TestMessageToolStripMenuItemClick);
            // 
            // propertyGridMessage
            // 
            this.propertyGridMessage.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGridMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridMessage.HelpVisible = false;
            this.propertyGridMessage.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
            this.propertyGridMessage.Location = new System.Drawing.Point(0, 0);
            this.propertyGridMessage.Name = "propertyGridMessage";
            this.propertyGridMessage.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridMessage.Size = new System.Drawing.Size(417, 341);
            this.propertyGridMessage.TabIndex = 6;
            this.propertyGridMessage.ToolbarVisible = false;
            // 
            // tabPageCategories
            // 
            this.tabPageCategories.Controls.Add(this.splitContainer5);
            this.tabPageCategories.Location = new System.Drawing.Point(4, 22);
            this.tabPageCategories.Name = "tabPageCategories";
            this.tabPageCategories.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCategories.Size = new System.Drawing.Size(784, 386);
            this.tabPageCategories.TabIndex = 1;
            this.tabPageCategories.Text = "Categories";
            this.tabPageCategories.UseVisualStyleBackColor = true;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer5.IsSplitterFixed = true;
            this.splitContainer5.Location = new System.Drawing.Point(3, 3);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.labelWelcomeCategories);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.splitContainer6);
            this.splitContainer5.Size = new System.Drawing.Size(778, 380);
            this.splitContainer5.SplitterDistance = 35;
            this.splitContainer5.TabIndex = 2;
            // 
            // labelWelcomeCategories
            // 
            this.labelWelcomeCategories.AutoSize = true;
            this.labelWelcomeCategories.Location = new System.Drawing.Point(12, 12);
            this.labelWelcomeCategories.Name = "labelWelcomeCategories";
            this.labelWelcomeCategories.Size = new System.Drawing.Size(74, 13);
            this.labelWelcomeCategories.TabIndex = 0;
            this.labelWelcomeCategories.Text = "labelWelcome";
            // 
            // splitContainer6
            // 
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer6.IsSplitterFixed = true;
            this.splitContainer6.Location = new System.Drawing.Point(0, 0);
            this.splitContainer6.Name = "splitContainer6";
            this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer6.Panel1
            // 
            this.splitContainer6.Panel1.Controls.Add(this.splitContainer7);
            // 
            // splitContainer6.Panel2
            // 
            this.splitContainer6.Panel2Collapsed = true;
            this.splitContainer6.Size = new System.Drawing.Size(778, 341);
            this.splitContainer6.SplitterDistance = 296;
            this.splitContainer6.TabIndex = 0;
            // 
            // splitContainer7
            // 
            this.splitContainer7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer7.Location = new System.Drawing.Point(0, 0);
            this.splitContainer7.Name = "splitContainer7";
            // 
            // splitContainer7.Panel1
            // 
            this.splitContainer7.Panel1.Controls.Add(this.extendedGridCategories);
            // 
            // splitContainer7.Panel2
            // 
            this.splitContainer7.Panel2.Controls.Add(this.propertyGridCategories);
            this.splitContainer7.Size = new System.Drawing.Size(778, 341);
            this.splitContainer7.SplitterDistance = 357;
            this.splitContainer7.TabIndex = 0;
            // 
            // extendedGridCategories
            // 
            this.extendedGridCategories.ActiveCell = null;
            this.extendedGridCategories.ActiveRow = null;
            this.extendedGridCategories.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.NoNF;
            this.extendedGridCategories.BodyContextMenuKey = null;
            this.extendedGridCategories.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Before;
            this.extendedGridCategories.CommandBarHost = null;
            this.extendedGridCategories.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.AddSortedColumns;
            this.extendedGridCategories.DefaultSettingsContextKey = null;
            this.extendedGridCategories.DeferredCalculationsEnabled = false;
            this.extendedGridCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridCategories.FilterVisible = true;
            this.extendedGridCategories.GotoSearchStrategy = null;
            this.extendedGridCategories.GridSettingsChanged = true;
            this.extendedGridCategories.GroupByRowContextMenuKey = null;
            this.extendedGridCategories.HeaderContextMenuKey = null;
            this.extendedGridCategories.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Base;
            this.extendedGridCategories.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridCategories.Key = null;
            this.extendedGridCategories.Location = new System.Drawing.Point(0, 0);
            this.extendedGridCategories.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Standard;
            this.extendedGridCategories.MouseHoverEffectRows = true;
            this.extendedGridCategories.Name = "extendedGridCategories";
            this.extendedGridCategories.NoDataPrompt = "No messages categories found...";
            this.extendedGridCategories.OwnerWorkItem = null;
            this.extendedGridCategories.PrintTorderelIcon = false;
            this.extendedGridCategories.PrintFooter = false;
            this.extendedGridCategories.PrintHeader = false;
            this.extendedGridCategories.PrintOrientationLandscape = false;
            this.extendedGridCategories.ResetColumnCaption = true;
            this.extendedGridCategories.SelectedValue = null;
            this.extendedGridCategories.SimpleSearchProvider = null;
            this.extendedGridCategories.SingleBand = true;
            this.extendedGridCategories.Size = new System.Drawing.Size(357, 341);
            this.extendedGridCategories.TabIndex = 3;
            this.extendedGridCategories.UniversalLayoutGridSettings = null;
            this.extendedGridCategories.UniversalLayoutGridSettingsContext = null;
            this.extendedGridCategories.UseCalcManager = false;
            this.extendedGridCategories.UseDefaultColors = true;
            this.extendedGridCategories.ValueMember = null;
            this.extendedGridCategories.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridCategoriesSelectionChanged);
            // 
            // propertyGridCategories
            // 
            this.propertyGridCategories.ContextMenuStrip = this.contextMenuStripPropertiesCategory;
            this.propertyGridCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridCategories.HelpVisible = false;
            this.propertyGridCategories.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
            this.propertyGridCategories.Location = new System.Drawing.Point(0, 0);
            this.propertyGridCategories.Name = "propertyGridCategories";
            this.propertyGridCategories.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridCategories.Size = new System.Drawing.Size(417, 341);
            this.propertyGridCategories.TabIndex = 6;
            this.propertyGridCategories.ToolbarVisible = false;
            // 
            // contextMenuStripPropertiesCategory
            // 
            this.contextMenuStripPropertiesCategory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem1});
            this.contextMenuStripPropertiesCategory.Name = "contextMenuStripPropertiesCategory";
            this.contextMenuStripPropertiesCategory.Size = new System.Drawing.Size(148, 26);
            // 
            // viewPropertyToolStripMenuItem1
            // 
            this.viewPropertyToolStripMenuItem1.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ViewProperties;
            this.viewPropertyToolStripMenuItem1.Name = "viewPropertyToolStripMenuItem1";
            this.viewPropertyToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.viewPropertyToolStripMenuItem1.Text = "View Property";
            this.viewPropertyToolStripMenuItem1.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItem1Click);
            // 
            // tabPageListeners
            // 
            this.tabPageListeners.Controls.Add(this.splitContainer8);
            this.tabPageListeners.Location = new System.Drawing.Point(4, 22);
            this.tabPageListeners.Name = "tabPageListeners";
            this.tabPageListeners.Size = new System.Drawing.Size(784, 386);
            this.tabPageListeners.TabIndex = 2;
            this.tabPageListeners.Text = "Listeners";
            this.tabPageListeners.UseVisualStyleBackColor = true;
            // 
            // splitContainer8
            // 
            this.splitContainer8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer8.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer8.IsSplitterFixed = true;
            this.splitContainer8.Location = new System.Drawing.Point(0, 0);
            this.splitContainer8.Name = "splitContainer8";
            this.splitContainer8.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer8.Panel1
            // 
            this.splitContainer8.Panel1.Controls.Add(this.labelWelcomeListeners);
            // 
            // splitContainer8.Panel2
            // 
            this.splitContainer8.Panel2.Controls.Add(this.splitContainer9);
            this.splitContainer8.Size = new System.Drawing.Size(784, 386);
            this.splitContainer8.SplitterDistance = 35;
            this.splitContainer8.TabIndex = 2;
            // 
            // labelWelcomeListeners
            // 
            this.labelWelcomeListeners.AutoSize = true;
            this.labelWelcomeListeners.Location = new System.Drawing.Point(12, 12);
            this.labelWelcomeListeners.Name = "labelWelcomeListeners";
            this.labelWelcomeListeners.Size = new System.Drawing.Size(74, 13);
            this.labelWelcomeListeners.TabIndex = 0;
            this.labelWelcomeListeners.Text = "labelWelcome";
            // 
            // splitContainer9
            // 
            this.splitContainer9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer9.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer9.IsSplitterFixed = true;
            this.splitContainer9.Location = new System.Drawing.Point(0, 0);
            this.splitContainer9.Name = "splitContainer9";
            this.splitContainer9.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer9.Panel1
            // 
            this.splitContainer9.Panel1.Controls.Add(this.splitContainer10);
            // 
            // splitContainer9.Panel2
            // 
            this.splitContainer9.Panel2Collapsed = true;
            this.splitContainer9.Size = new System.Drawing.Size(784, 347);
            this.splitContainer9.SplitterDistance = 296;
            this.splitContainer9.TabIndex = 0;
            // 
            // splitContainer10
            // 
            this.splitContainer10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer10.Location = new System.Drawing.Point(0, 0);
            this.splitContainer10.Name = "splitContainer10";
            // 
            // splitContainer10.Panel1
            // 
            this.splitContainer10.Panel1.Controls.Add(this.extendedGridListeners);
            // 
            // splitContainer10.Panel2
            // 
            this.splitContainer10.Panel2.Controls.Add(this.propertyGridListeners);
            this.splitContainer10.Size = new System.Drawing.Size(784, 347);
            this.splitContainer10.SplitterDistance = 359;
            this.splitContainer10.TabIndex = 0;
            // 
            // extendedGridListeners
            // 
            this.extendedGridListeners.ActiveCell = null;
            this.extendedGridListeners.ActiveRow = null;
            this.extendedGridListeners.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.NoNF;
            this.extendedGridListeners.BodyContextMenuKey = null;
            this.extendedGridListeners.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Before;
            this.extendedGridListeners.CommandBarHost = null;
            this.extendedGridListeners.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.AddSortedColumns;
            this.extendedGridListeners.DefaultSettingsContextKey = null;
            this.extendedGridListeners.DeferredCalculationsEnabled = false;
            this.extendedGridListeners.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridListeners.FilterVisible = true;
            this.extendedGridListeners.GotoSearchStrategy = null;
            this.extendedGridListeners.GridSettingsChanged = true;
            this.extendedGridListeners.GroupByRowContextMenuKey = null;
            this.extendedGridListeners.HeaderContextMenuKey = null;
            this.extendedGridListeners.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Base;
            this.extendedGridListeners.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridListeners.Key = null;
            this.extendedGridListeners.Location = new System.Drawing.Point(0, 0);
            this.extendedGridListeners.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Standard;
            this.extendedGridListeners.MouseHoverEffectRows = true;
            this.extendedGridListeners.Name = "extendedGridListeners";
            this.extendedGridListeners.NoDataPrompt = "No messages listeners found...";
            this.extendedGridListeners.OwnerWorkItem = null;
            this.extendedGridListeners.PrintTorderelIcon = false;
            this.extendedGridListeners.PrintFooter = false;
            this.extendedGridListeners.PrintHeader = false;
            this.extendedGridListeners.PrintOrientationLandscape = false;
            this.extendedGridListeners.ResetColumnCaption = true;
            this.extendedGridListeners.SelectedValue = null;
            this.extendedGridListeners.SimpleSearchProvider = null;
            this.extendedGridListeners.SingleBand = true;
            this.extendedGridListeners.Size = new System.Drawing.Size(359, 347);
            this.extendedGridListeners.TabIndex = 3;
            this.extendedGridListeners.UniversalLayoutGridSettings = null;
            this.extendedGridListeners.UniversalLayoutGridSettingsContext = null;
            this.extendedGridListeners.UseCalcManager = false;
            this.extendedGridListeners.UseDefaultColors = true;
            this.extendedGridListeners.ValueMember = null;
            this.extendedGridListeners.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridListenersSelectionChanged);
            // 
            // propertyGridListeners
            // 
            this.propertyGridListeners.ContextMenuStrip = this.contextMenuStripPropertiesListener;
            this.propertyGridListeners.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridListeners.HelpVisible = false;
            this.propertyGridListeners.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
            this.propertyGridListeners.Location = new System.Drawing.Point(0, 0);
            this.propertyGridListeners.Name = "propertyGridListeners";
            this.propertyGridListeners.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridListeners.Size = new System.Drawing.Size(421, 347);
            this.propertyGridListeners.TabIndex = 6;
            this.propertyGridListeners.ToolbarVisible = false;
            // 
            // contextMenuStripPropertiesListener
            // 
            this.contextMenuStripPropertiesListener.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem2});
            this.contextMenuStripPropertiesListener.Name = "contextMenuStripPropertiesListener";
            this.contextMenuStripPropertiesListener.Size = new System.Drawing.Size(148, 26);
            // 
            // viewPropertyToolStripMenuItem2
            // 
            this.viewPropertyToolStripMenuItem2.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ViewProperties;
            this.viewPropertyToolStripMenuItem2.Name = "viewPropertyToolStripMenuItem2";
            this.viewPropertyToolStripMenuItem2.Size = new System.Drawing.Size(147, 22);
            this.viewPropertyToolStripMenuItem2.Text = "View Property";
            this.viewPropertyToolStripMenuItem2.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItem2Click);
            // 
            // textBoxShowMessage
            // 
            this.textBoxShowMessage.Location = new System.Drawing.Point(191, 9);
            this.textBoxShowMessage.Name = "textBoxShowMessage";
            this.textBoxShowMessage.Size = new System.Drawing.Size(173, 20);
            this.textBoxShowMessage.TabIndex = 8;
            this.textBoxShowMessage.TextChanged += new System.EventHandler(this.TextBoxShowMessageTextChanged);
            // 
            // buttonShowMessage
            // 
            this.buttonShowMessage.Location = new System.Drawing.Point(85, 7);
            this.buttonShowMessage.Name = "buttonShowMessage";
            this.buttonShowMessage.Size = new System.Drawing.Size(100, 23);
            this.buttonShowMessage.TabIndex = 7;
            this.buttonShowMessage.Text = "Show Message:";
            this.buttonShowMessage.UseVisualStyleBackColor = true;
            this.buttonShowMessage.Click += new System.EventHandler(this.ButtonShowMessageClick);
            // 
            // buttonMessageManager
            // 
            this.buttonMessageManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMessageManager.Location = new System.Drawing.Point(513, 7);
            this.buttonMessageManager.Name = "buttonMessageManager";
            this.buttonMessageManager.Size = new System.Drawing.Size(116, 23);
            this.buttonMessageManager.TabIndex = 6;
            this.buttonMessageManager.Text = "MessageManager";
            this.buttonMessageManager.UseVisualStyleBackColor = true;
            this.buttonMessageManager.Click += new System.EventHandler(this.ButtonMessageManagerClick);
            // 
            // buttonMakeAllPropertiesBrowsable
            // 
            this.buttonMakeAllPropertiesBrowsable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMakeAllPropertiesBrowsable.BackColor = System.Drawing.SystemColors.Control;
            this.buttonMakeAllPropertiesBrowsable.Location = new System.Drawing.Point(635, 7);
            this.buttonMakeAllPropertiesBrowsable.Name = "buttonMakeAllPropertiesBrowsable";
            this.buttonMakeAllPropertiesBrowsable.Size = new System.Drawing.Size(153, 23);
            this.buttonMakeAllPropertiesBrowsable.TabIndex = 5;
            this.buttonMakeAllPropertiesBrowsable.Text = "Set all properties browsable";
            this.buttonMakeAllPropertiesBrowsable.UseVisualStyleBackColor = false;
            this.buttonMakeAllPropertiesBrowsable.Click += new System.EventHandler(this.ButtonMakeAllPropertiesBrowsableClick);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.Location = new System.Drawing.Point(4, 7);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            this.testToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.testToolStripMenuItem.Text = "Test";
            // 
            // testToolStripMenuItemTestMessage
            // 
            this.testToolStripMenuItemTestMessage.Name = "testToolStripMenuItemTestMessage";
            this.testToolStripMenuItemTestMessage.Size = new System.Drawing.Size(152, 22);
            this.testToolStripMenuItemTestMessage.Text = "Test";
            // 
            // testMessageToolStripMenuItem
            // 
            this.testMessageToolStripMenuItem.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Message_Information_ALLG_32x321;
            this.testMessageToolStripMenuItem.Name = "testMessageToolStripMenuItem";
            this.testMessageToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.testMessageToolStripMenuItem.Text = "Test Message";
            this.testMessageToolStripMenuItem.Click += new System.EventHandler(this.TestMessageToolStripMenuItemClick);
            // 
            // buttonTestMessage
            // 
            this.buttonTestMessage.Location = new System.Drawing.Point(368, 9);
            this.buttonTestMessage.Name = "buttonTestMessage";
            this.buttonTestMessage.Size = new System.Drawing.Size(75, 23);
            this.buttonTestMessage.TabIndex = 9;
            this.buttonTestMessage.Text = "Test";
            this.buttonTestMessage.UseVisualStyleBackColor = true;
            this.buttonTestMessage.Click += new System.EventHandler(this.ButtonTestMessageClick);
            // 
            // MessagesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.ClientSize = new System.Drawing.Size(792, 453);
            this.Controls.Add(this.splitContainer4);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MessagesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - Messages";
            this.Load += new System.EventHandler(this.FormLoad);
            this.contextMenuStripPropertyGrid.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageProviders.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.contextMenuStripMessages.ResumeLayout(false);
            this.tabPageCategories.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            this.splitContainer6.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).EndInit();
            this.splitContainer6.ResumeLayout(false);
            this.splitContainer7.Panel1.ResumeLayout(false);
            this.splitContainer7.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer7)).EndInit();
            this.splitContainer7.ResumeLayout(false);
            this.contextMenuStripPropertiesCategory.ResumeLayout(false);
            this.tabPageListeners.ResumeLayout(false);
            this.splitContainer8.Panel1.ResumeLayout(false);
            this.splitContainer8.Panel1.PerformLayout();
            this.splitContainer8.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer8)).EndInit();
            this.splitContainer8.ResumeLayout(false);
            this.splitContainer9.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer9)).EndInit();
            this.splitContainer9.ResumeLayout(false);
            this.splitContainer10.Panel1.ResumeLayout(false);
            this.splitContainer10.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer10)).EndInit();
            this.splitContainer10.ResumeLayout(false);
            this.contextMenuStripPropertiesListener.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
