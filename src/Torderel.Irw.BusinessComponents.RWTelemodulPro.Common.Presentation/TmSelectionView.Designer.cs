namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    using System.Drawing;
    using System.Windows.Forms;
    using Torderel.Framework.PresentationModel.Help;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties;

    public partial class TmSelectionView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private HelpButton helpButtonOption;
        private SmartPartInfo smartPartInfo1;
        private WindowSmartPartInfo windowSmartPartInfo1;
        private Button ButtonOK;
        private Button ButtonAbbrechen;
        private SmartPartInfoProvider smartPartInfoProvider1;
        private TabWorkspace tabWorkspace1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private DeckWorkspace deckWorkspaceNichtGesendeteFaelle;
        private DeckWorkspace deckWorkspaceGesendeteFaelle;
        private ExtendedGrid nichtGesendeteFaelle;
        private ExtendedGrid gesendeteFaelle;
        private TableLayoutPanel tableLayoutPanel1;
        private ExtendedLabel extendedLabelHiddenfiles;
        private PictureBox pictureBoxHiddenfiles;

        private SmartPartInfoProvider infoProvider;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (!this.IsDisposed))
            {
                if (this.ParentForm != null)
                {
                    this.ParentForm.FormClosed -= this.OnParentFormClosed;
                }

                this.Controller.PropertyChanged -= this.OnControllerPropertyChanged;
                this.Load -= this.TmSelectionView_Load;
                this.CreateControlComplete -= this.TmSelectionView_CreateControlComplete;
                this.nichtGesendeteFaelle.DoubleClickSelectedRow -= this.deckWorkspaceNichtGesendeteFaelle_DoubleClick;
                this.gesendeteFaelle.DoubleClickSelectedRow -= this.deckWorkspaceGesendeteFaelle_DoubleClick;
                this.ButtonOK.Click -= this.ButtonOK_Click;
                this.ButtonAbbrechen.Click -= this.ButtonAbbrechen_Click;
                this.tabWorkspace1.Selecting -= this.tabWorkspace1_Selecting;
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TmSelectionView));
            this.infoProvider = new SmartPartInfoProvider();
            this.smartPartInfo1 = new SmartPartInfo();
            this.windowSmartPartInfo1 = new WindowSmartPartInfo();
            this.ButtonOK = new Button();
            this.ButtonAbbrechen = new Button();
            this.helpButtonOption = new HelpButton();
            this.smartPartInfoProvider1 = new SmartPartInfoProvider();
            this.tabWorkspace1 = new TabWorkspace();
            this.tabPage1 = new TabPage();
            this.deckWorkspaceNichtGesendeteFaelle = new DeckWorkspace();
            this.tabPage2 = new TabPage();
            this.deckWorkspaceGesendeteFaelle = new DeckWorkspace();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.extendedLabelHiddenfiles = new ExtendedLabel();
            this.pictureBoxHiddenfiles = new PictureBox();
            this.tabWorkspace1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHiddenfiles)).BeginInit();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // windowSmartPartInfo1
            // 
            this.windowSmartPartInfo1.AcceptButton = this.ButtonOK;
            this.windowSmartPartInfo1.CancelButton = this.ButtonAbbrechen;
            this.windowSmartPartInfo1.Description = "";
            this.windowSmartPartInfo1.MaximizeBox = false;
            this.windowSmartPartInfo1.MinimizeBox = false;
            this.windowSmartPartInfo1.MinimumSize = new System.Drawing.Size(909, 689);
            this.windowSmartPartInfo1.Modal = true;
            this.windowSmartPartInfo1.ShowIcon = false;
            this.windowSmartPartInfo1.ShowInTaskbar = false;
            this.windowSmartPartInfo1.Size = new System.Drawing.Size(909, 689);
            this.windowSmartPartInfo1.Title = "Öffnen";
            this.infoProvider.Items.Add(this.windowSmartPartInfo1);
            // 
            // ButtonOK
            // 
            this.ButtonOK.AllowDrop = true;
            this.ButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonOK.Location = new System.Drawing.Point(744, 665);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(75, 23);
            this.ButtonOK.TabIndex = 13;
            this.ButtonOK.Text = Resources.TmSelectionView_InitializeComponent_OK;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ButtonAbbrechen
            // 
            this.ButtonAbbrechen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonAbbrechen.Location = new System.Drawing.Point(825, 665);
            this.ButtonAbbrechen.Name = "ButtonAbbrechen";
            this.ButtonAbbrechen.Size = new System.Drawing.Size(75, 23);
            this.ButtonAbbrechen.TabIndex = 14;
            this.ButtonAbbrechen.Text = Resources.TmSelectionView_InitializeComponent_Abbrechen;
            this.ButtonAbbrechen.UseVisualStyleBackColor = true;
            this.ButtonAbbrechen.Click += new System.EventHandler(this.ButtonAbbrechen_Click);
            // 
            // helpButtonOption
            // 
            this.helpButtonOption.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.helpButtonOption.HelpManager = null;
            this.helpButtonOption.Image = ((Image)(resources.GetObject("helpButtonOption.Image")));
            this.helpButtonOption.Location = new System.Drawing.Point(23, 665);
            this.helpButtonOption.Name = "helpButtonOption";
            this.helpButtonOption.TabIndex = 15;
            // 
            // tabWorkspace1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.tabWorkspace1, 5);
            this.tabWorkspace1.Controls.Add(this.tabPage1);
            this.tabWorkspace1.Controls.Add(this.tabPage2);
            this.tabWorkspace1.Dock = DockStyle.Fill;
            this.tabWorkspace1.Location = new System.Drawing.Point(23, 23);
            this.tabWorkspace1.Name = "tabWorkspace1";
            this.tabWorkspace1.SelectedIndex = 0;
            this.tabWorkspace1.Size = new System.Drawing.Size(877, 589);
            this.tabWorkspace1.TabIndex = 16;
            this.tabWorkspace1.WorkItem = null;
            this.tabWorkspace1.WorkspaceManager = null;
            this.tabWorkspace1.Selecting += this.tabWorkspace1_Selecting;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.deckWorkspaceNichtGesendeteFaelle);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(869, 563);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = Resources.TmSelectionView_InitializeComponent_nicht_gesendet;
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // deckWorkspaceNichtGesendeteFaelle
            // 
            this.deckWorkspaceNichtGesendeteFaelle.Dock = DockStyle.Fill;
            this.deckWorkspaceNichtGesendeteFaelle.Location = new System.Drawing.Point(3, 3);
            this.deckWorkspaceNichtGesendeteFaelle.Name = "deckWorkspaceNichtGesendeteFaelle";
            this.deckWorkspaceNichtGesendeteFaelle.Size = new System.Drawing.Size(863, 557);
            this.deckWorkspaceNichtGesendeteFaelle.TabIndex = 0;
            this.deckWorkspaceNichtGesendeteFaelle.TabStop = false;
            this.deckWorkspaceNichtGesendeteFaelle.Text = "deckWorkspaceNichtGesendeteFaelle";
            this.deckWorkspaceNichtGesendeteFaelle.WorkItem = null;
            this.deckWorkspaceNichtGesendeteFaelle.WorkspaceManager = null;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.deckWorkspaceGesendeteFaelle);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(869, 563);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = Resources.TmSelectionView_InitializeComponent_gesendet;
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // deckWorkspaceGesendeteFaelle
            // 
            this.deckWorkspaceGesendeteFaelle.Dock = DockStyle.Fill;
            this.deckWorkspaceGesendeteFaelle.Location = new System.Drawing.Point(3, 3);
            this.deckWorkspaceGesendeteFaelle.Name = "deckWorkspaceGesendeteFaelle";
            this.deckWorkspaceGesendeteFaelle.Size = new System.Drawing.Size(863, 557);
            this.deckWorkspaceGesendeteFaelle.TabIndex = 0;
            this.deckWorkspaceGesendeteFaelle.TabStop = false;
            this.deckWorkspaceGesendeteFaelle.Text = "deckWorkspaceGesendeteFaelle";
            this.deckWorkspaceGesendeteFaelle.WorkItem = null;
            this.deckWorkspaceGesendeteFaelle.WorkspaceManager = null;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.extendedLabelHiddenfiles, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.tabWorkspace1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.helpButtonOption, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.ButtonOK, 4, 3);
            this.tableLayoutPanel1.Controls.Add(this.ButtonAbbrechen, 5, 3);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxHiddenfiles, 2, 3);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(923, 711);
            this.tableLayoutPanel1.TabIndex = 17;
            // 
            // extendedLabelHiddenfiles
            // 
            this.extendedLabelHiddenfiles.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.extendedLabelHiddenfiles.ForeColor = System.Drawing.Color.FromArgb(15, 15, 15);
            this.extendedLabelHiddenfiles.Location = new System.Drawing.Point(93, 628);
            this.extendedLabelHiddenfiles.Name = "extendedLabelHiddenfiles";
            this.extendedLabelHiddenfiles.Size = new System.Drawing.Size(645, 60);
            this.extendedLabelHiddenfiles.TabIndex = 17;
            this.extendedLabelHiddenfiles.Text = resources.GetString("extendedLabelHiddenfiles.Text");
            // 
            // pictureBoxHiddenfiles
            // 
            this.pictureBoxHiddenfiles.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureBoxHiddenfiles.ErrorImage = null;
            this.pictureBoxHiddenfiles.Image = global::Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.FI_Warnung_16x16;
            this.pictureBoxHiddenfiles.Location = new System.Drawing.Point(70, 628);
            this.pictureBoxHiddenfiles.Name = "pictureBoxHiddenfiles";
            this.pictureBoxHiddenfiles.Size = new System.Drawing.Size(17, 17);
            this.pictureBoxHiddenfiles.TabIndex = 18;
            this.pictureBoxHiddenfiles.TabStop = false;
            // 
            // TmSelectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new Padding(0);
            this.Name = "TmSelectionView";
            this.Size = new System.Drawing.Size(923, 711);
            this.CreateControlComplete += new System.EventHandler(this.TmSelectionView_CreateControlComplete);
            this.Load += new System.EventHandler(this.TmSelectionView_Load);
            this.tabWorkspace1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHiddenfiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
