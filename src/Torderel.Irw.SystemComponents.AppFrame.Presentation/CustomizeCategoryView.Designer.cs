namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Framework.Windows.Forms.Binding;
    using Torderel.Irw.Windows.Forms.ViewBinding;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using BorderStyle = System.Windows.Forms.BorderStyle;

    public partial class CustomizeCategoryView
    {
        private IContainer components;
        private HelpButton helpButton1;
        private SmartPartInfo smartPartInfo1;
        private SmartPartInfoProvider infoProvider;
        private WindowSmartPartInfo windowSmartPartInfo1;
        private TableLayoutPanel tableLayoutPanel1;
        private TabWorkspace tabWorkspace1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnLeft;
        private Button btnRight;
        private Button btnUp;
        private Button btnDown;
        private ExtendedTextBox txtSearch;
        private ExtendedTree extendedTree1;
        private TabPage tabPage3;
        private TableLayoutPanel tableLayoutPanel2;
        private ExtendedTree extendedTree2;
        private DeckWorkspace deckWorkspaceItemExplorerOverview;
        private TableLayoutPanel tableLayoutPanel3;
        private ExtendedTextBox txtSearch2;
        private FlowLayoutPanel flowLayoutPanel2;
        private Button btnCancel;
        private Button btnOK;
        private ExtendedLabel extendedLabel1;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel3;
        private ExtendedLabel extendedLabel2;
        private ExtendedLabel extendedLabel3;

        protected override void OnCreateControl()
        {
            this.bsTree = new BindingSource();
            this.bsTree.DataSource = this.Controller;
            this.extendedLabel1.DataBindings.Add("Text", this.Controller, "Category");
            this.explorerTreeBindingTree = new ExtendedTreeViewBinding("Nodes", this.bsTree, "DataSourceTree");
            this.explorerTreeBindingTree.InitialRefreshOnly = false;
            this.explorerTreeBindingTree.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
            this.extendedTree1.DataBindings.Add(this.explorerTreeBindingTree);
            this.bsMainMenu = new BindingSource();
            this.bsMainMenu.DataSource = this.Controller;
            this.explorerTreeBindingMainMenu = new ExtendedTreeViewBinding("Nodes", this.bsMainMenu, "DataSourceMainMenu");
            this.explorerTreeBindingMainMenu.InitialRefreshOnly = false;
            this.explorerTreeBindingMainMenu.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
            this.extendedTree2.DataBindings.Add(this.explorerTreeBindingMainMenu);

            Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedPresentationManager manager = this.Controller.WorkItem.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedPresentationManager>();
            this.btnUp.Image = manager.GetPresentation("CopyCut.RemoveVertical", "Torderel.Framework.Resources.CommonResources", this.Controller.WorkItem).Image;
            this.btnDown.Image = manager.GetPresentation("CopyCut.SelectVertical", "Torderel.Framework.Resources.CommonResources", this.Controller.WorkItem).Image;
            this.btnRight.Image = manager.GetPresentation("CopyCut.SelectHorizontal", "Torderel.Framework.Resources.CommonResources", this.Controller.WorkItem).Image;
            this.btnLeft.Image = manager.GetPresentation("CopyCut.RemoveHorizontal", "Torderel.Framework.Resources.CommonResources", this.Controller.WorkItem).Image;

            base.OnCreateControl();
        }
    
        [CreateNew]
        public CustomizeCategoryController Controller { get; set; }

        public CustomizeCategoryView()
        {
            Torderel.Framework.Diagnostics.Tracer.Information(TraceCategories.Default, "CustomizeCategoryView: ctor", new object[0]);

            this.InitializeComponent();
            this.deckWorkspaceItemExplorerOverview.Name = "Torderel.Irw.AppFrame.InternalShares.CustomizeCategoryItemExplorerWorkspace";
            this.extendedTree1.LocalUpdateActionRoutes = true;
            this.extendedTree2.LocalUpdateActionRoutes = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                if (this.explorerTreeBindingMainMenu != null)
                {
                    this.explorerTreeBindingMainMenu.Dispose();
                    this.explorerTreeBindingMainMenu = null;
                }
                if (this.explorerTreeBindingTree != null)
                {
                    this.explorerTreeBindingTree.Dispose();
                    this.explorerTreeBindingTree = null;
                }

                if (this.actionSourceMoveUp != null)
                {
                    this.actionSourceMoveUp.RemoveActionTargetBinding(this.actionTargetBindingMoveUp);
                    this.actionSourceMoveUp.RemoveActionStatusBinding(this.actionStatusBindingMoveUp);
                    DisposeObject(this.actionTargetBindingMoveUp as IDisposable);
                    DisposeObject(this.actionStatusBindingMoveUp as IDisposable);
                    this.actionSourceMoveUp = null;
                }
                if (this.actionSourceMoveDown != null)
                {
                    this.actionSourceMoveDown.RemoveActionTargetBinding(this.actionTargetBindingMoveDown);
                    this.actionSourceMoveDown.RemoveActionStatusBinding(this.actionStatusBindingMoveDown);
                    DisposeObject(this.actionTargetBindingMoveDown as IDisposable);
                    DisposeObject(this.actionStatusBindingMoveDown as IDisposable);
                    this.actionSourceMoveDown = null;
                }
                if (this.actionSourceDelete != null)
                {
                    this.actionSourceDelete.RemoveActionTargetBinding(this.actionTargetBindingDelete);
                    this.actionSourceDelete.RemoveActionStatusBinding(this.actionStatusBindingDelete);
                    DisposeObject(this.actionTargetBindingDelete as IDisposable);
                    DisposeObject(this.actionStatusBindingDelete as IDisposable);
                    this.actionSourceDelete = null;
                }
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static void DisposeObject(IDisposable disposableObject)
        {
            if (disposableObject != null)
            {
                disposableObject.Dispose();
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomizeCategoryView));
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.windowSmartPartInfo1 = new WindowSmartPartInfo();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tabWorkspace1 = new TabWorkspace();
            this.tabPage3 = new TabPage();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.extendedLabel3 = new ExtendedLabel();
            this.txtSearch = new ExtendedTextBox();
            this.extendedTree2 = new ExtendedTree();
            this.tabPage2 = new TabPage();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.extendedLabel2 = new ExtendedLabel();
            this.txtSearch2 = new ExtendedTextBox();
            this.extendedTree1 = new ExtendedTree();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnRight = new Button();
            this.btnLeft = new Button();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.helpButton1 = new HelpButton();
            this.panel3 = new Panel();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.extendedLabel1 = new ExtendedLabel();
            this.deckWorkspaceItemExplorerOverview = new DeckWorkspace();
            this.tabPage1 = new TabPage();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabWorkspace1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            base.SuspendLayout();
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "CustomizeCategoryView";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            this.windowSmartPartInfo1.AcceptButton = this.btnOK;
            this.windowSmartPartInfo1.CancelButton = this.btnCancel;
            this.windowSmartPartInfo1.Description = "";
            this.windowSmartPartInfo1.MaximizeBox = false;
            this.windowSmartPartInfo1.MinimizeBox = false;
            this.windowSmartPartInfo1.MinimumSize = new Size(450, 450);
            this.windowSmartPartInfo1.Modal = true;
            this.windowSmartPartInfo1.ShowIcon = false;
            this.windowSmartPartInfo1.ShowInTaskbar = false;
            this.windowSmartPartInfo1.StartPosition = FormStartPosition.CenterParent;
            this.windowSmartPartInfo1.Title = "Einstellungen Übersicht";
            this.infoProvider.Items.Add(this.windowSmartPartInfo1);
            this.btnOK.Location = new Point(0x81, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(0x4c, 0x17);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.BtnOkClick);
            this.btnCancel.Location = new Point(0xd3, 3);
            this.btnCancel.Margin = new Padding(3, 3, 0, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.Controls.Add(this.tabWorkspace1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.helpButton1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 2, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 16f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel1.Size = new Size(0x22e, 0x1b5);
            this.tableLayoutPanel1.TabIndex = 0;
            this.tabWorkspace1.Controls.Add(this.tabPage3);
            this.tabWorkspace1.Controls.Add(this.tabPage2);
            this.tabWorkspace1.Dock = DockStyle.Fill;
            this.tabWorkspace1.Location = new Point(15, 15);
            this.tabWorkspace1.Margin = new Padding(15, 0, 0, 0);
            this.tabWorkspace1.Name = "tabWorkspace1";
            this.tableLayoutPanel1.SetRowSpan(this.tabWorkspace1, 3);
            this.tabWorkspace1.SelectedIndex = 0;
            this.tabWorkspace1.Size = new Size(0xef, 0x184);
            this.tabWorkspace1.TabIndex = 0;
            this.tabWorkspace1.TabStop = false;
            this.tabWorkspace1.WorkItem = null;
            this.tabWorkspace1.WorkspaceManager = null;
            this.tabWorkspace1.Selected += new TabControlEventHandler(this.TabWorkspace1Selected);
            this.tabPage3.Controls.Add(this.tableLayoutPanel2);
            this.tabPage3.Location = new Point(4, 0x16);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(0xe7, 0x16a);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Menü";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel2.Controls.Add(this.extendedLabel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtSearch, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.extendedTree2, 0, 1);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel2.Size = new Size(0xe1, 0x164);
            this.tableLayoutPanel2.TabIndex = 0;
            this.extendedLabel3.Location = new Point(3, 3);
            this.extendedLabel3.Name = "extendedLabel3";
            this.extendedLabel3.Size = new Size(0x4b, 0x16);
            this.extendedLabel3.TabIndex = 3;
            this.extendedLabel3.Text = "Schnellsuche:";
            this.extendedLabel3.VerticalAlign = VerticalAlignment.Middle;
            this.txtSearch.CaptionAlign = CaptionAlignment.Left;
            this.txtSearch.Dock = DockStyle.Fill;
            this.txtSearch.Location = new Point(0x54, 3);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(0x8a, 0x16);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TextChanged += new EventHandler(this.TxtSearchTextChanged);
            this.tableLayoutPanel2.SetColumnSpan(this.extendedTree2, 2);
            this.extendedTree2.CommandBarHost = null;
            this.extendedTree2.DeleteQuestionMessage = null;
            this.extendedTree2.Dock = DockStyle.Fill;
            this.extendedTree2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.extendedTree2.LocalUpdateActionRoutes = true;
            this.extendedTree2.Location = new Point(3, 0x1f);
            this.extendedTree2.Name = "extendedTree2";
            this.extendedTree2.Size = new Size(0xdb, 0x142);
            this.extendedTree2.TabIndex = 2;
            this.extendedTree2.TreeContextMenuKey = "Torderel.Framework.Windows.Controls.TreeContextMenu";
            this.extendedTree2.TreeNodeContextMenuKey = "Torderel.Framework.Windows.Controls.TreeNodeContextMenu";
            this.tabPage2.Controls.Add(this.tableLayoutPanel3);
            this.tabPage2.Location = new Point(4, 0x16);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(0xe7, 0x16a);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Übersicht";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel3.Controls.Add(this.extendedLabel2, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.txtSearch2, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.extendedTree1, 0, 1);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(3, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel3.Size = new Size(0xe1, 0x164);
            this.tableLayoutPanel3.TabIndex = 0;
            this.extendedLabel2.Location = new Point(3, 3);
            this.extendedLabel2.Name = "extendedLabel2";
            this.extendedLabel2.Size = new Size(0x4b, 0x16);
            this.extendedLabel2.TabIndex = 2;
            this.extendedLabel2.Text = "Schnellsuche:";
            this.extendedLabel2.VerticalAlign = VerticalAlignment.Middle;
            this.txtSearch2.CaptionAlign = CaptionAlignment.Left;
            this.txtSearch2.Dock = DockStyle.Fill;
            this.txtSearch2.Location = new Point(0x54, 3);
            this.txtSearch2.Name = "txtSearch2";
            this.txtSearch2.Size = new Size(0x8a, 0x16);
            this.txtSearch2.TabIndex = 0;
            this.txtSearch2.TextChanged += new EventHandler(this.TxtSearch2TextChanged);
            this.tableLayoutPanel3.SetColumnSpan(this.extendedTree1, 2);
            this.extendedTree1.CommandBarHost = null;
            this.extendedTree1.DeleteQuestionMessage = null;
            this.extendedTree1.Dock = DockStyle.Fill;
            this.extendedTree1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.extendedTree1.LocalUpdateActionRoutes = true;
            this.extendedTree1.Location = new Point(3, 0x1f);
            this.extendedTree1.Name = "extendedTree1";
            this.extendedTree1.Size = new Size(0xdb, 0x142);
            this.extendedTree1.TabIndex = 1;
            this.extendedTree1.TreeContextMenuKey = "Torderel.Framework.Windows.Controls.TreeContextMenu";
            this.extendedTree1.TreeNodeContextMenuKey = "Torderel.Framework.Windows.Controls.TreeNodeContextMenu";
            this.extendedTree1.Paint += new PaintEventHandler(this.ExtendedTree1Paint);
            this.flowLayoutPanel1.Controls.Add(this.btnRight);
            this.flowLayoutPanel1.Controls.Add(this.btnLeft);
            this.flowLayoutPanel1.Controls.Add(this.btnUp);
            this.flowLayoutPanel1.Controls.Add(this.btnDown);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new Point(0x101, 0x48);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(0x2c, 0x148);
            this.flowLayoutPanel1.TabIndex = 1;
            this.btnRight.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnRight.Location = new Point(3, 3);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new Size(0x29, 0x17);
            this.btnRight.TabIndex = 0;
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.Click += new EventHandler(this.BtnLeftClick);
            this.btnLeft.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnLeft.Location = new Point(3, 0x20);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new Size(0x29, 0x17);
            this.btnLeft.TabIndex = 1;
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnUp.Location = new Point(3, 0x3d);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(0x29, 0x17);
            this.btnUp.TabIndex = 2;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnDown.Location = new Point(3, 90);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(0x29, 0x16);
            this.btnDown.TabIndex = 3;
            this.btnDown.UseVisualStyleBackColor = true;
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel2, 2);
            this.flowLayoutPanel2.Controls.Add(this.btnCancel);
            this.flowLayoutPanel2.Controls.Add(this.btnOK);
            this.flowLayoutPanel2.Dock = DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new Point(0x101, 0x196);
            this.flowLayoutPanel2.Margin = new Padding(3, 3, 15, 3);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new Size(0x11e, 0x1c);
            this.flowLayoutPanel2.TabIndex = 4;
            this.helpButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.helpButton1.HelpManager = null;
            this.helpButton1.Image = ((Image) resources.GetObject("helpButton1.Image"));
            this.helpButton1.Location = new Point(15, 0x19b);
            this.helpButton1.Margin = new Padding(15, 3, 3, 3);
            this.helpButton1.Name = "helpButton1";
            this.helpButton1.Size = new Size(0x18, 0x17);
            this.helpButton1.TabIndex = 3;
            this.helpButton1.WorkItem = null;
            this.panel3.BorderStyle = BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.tableLayoutPanel4);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(0x133, 0x22);
            this.panel3.Margin = new Padding(3, 3, 15, 3);
            this.panel3.Name = "panel3";
            this.tableLayoutPanel1.SetRowSpan(this.panel3, 2);
            this.panel3.Size = new Size(0xec, 0x16e);
            this.panel3.TabIndex = 2;
            this.tableLayoutPanel4.BackColor = SystemColors.Window;
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel4.Controls.Add(this.extendedLabel1, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.deckWorkspaceItemExplorerOverview, 0, 1);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel4.Size = new Size(0xea, 0x16c);
            this.tableLayoutPanel4.TabIndex = 8;
            this.extendedLabel1.BackColor = Color.Transparent;
            this.extendedLabel1.Dock = DockStyle.Fill;
            this.extendedLabel1.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.extendedLabel1.Location = new Point(0, 0);
            this.extendedLabel1.Margin = new Padding(0);
            this.extendedLabel1.Name = "extendedLabel1";
            this.extendedLabel1.Size = new Size(0xea, 30);
            this.extendedLabel1.TabIndex = 0;
            this.extendedLabel1.Text = "Buchführung";
            this.extendedLabel1.VerticalAlign = VerticalAlignment.Middle;
            this.deckWorkspaceItemExplorerOverview.Dock = DockStyle.Fill;
            this.deckWorkspaceItemExplorerOverview.Location = new Point(3, 0x21);
            this.deckWorkspaceItemExplorerOverview.Name = "deckWorkspaceItemExplorerOverview";
            this.deckWorkspaceItemExplorerOverview.Size = new Size(0xe4, 0x148);
            this.deckWorkspaceItemExplorerOverview.TabIndex = 1;
            this.deckWorkspaceItemExplorerOverview.TabStop = false;
            this.deckWorkspaceItemExplorerOverview.Text = "deckWorkspace1";
            this.deckWorkspaceItemExplorerOverview.WorkItem = null;
            this.deckWorkspaceItemExplorerOverview.WorkspaceManager = null;
            this.tabPage1.Location = new Point(4, 0x16);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(0xed, 0x16a);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Hauptmenü";
            this.tabPage1.UseVisualStyleBackColor = true;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.tableLayoutPanel1);
            base.Name = "CustomizeCategoryView";
            base.Size = new Size(0x22e, 0x1b5);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tabWorkspace1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
