namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    partial class PrgEinstellungenView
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrgEinstellungenView));
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.windowSmartPartInfo1 = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonAbbrechen = new System.Windows.Forms.Button();
            this.listBoxOptionCategories = new System.Windows.Forms.ListBox();
            this.deckWorkspacePrgEinstellungen = new Torderel.Framework.Windows.Forms.DeckWorkspace();
            this.helpButtonOption = new Torderel.Framework.Windows.Controls.HelpButton();
            this.tableLayoutPanelEinstellungen = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelEinstellungen.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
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
            this.windowSmartPartInfo1.MinimumSize = new System.Drawing.Size(950, 720);
            this.windowSmartPartInfo1.Modal = true;
            this.windowSmartPartInfo1.ShowIcon = false;
            this.windowSmartPartInfo1.ShowInTaskbar = false;
            this.windowSmartPartInfo1.Size = new System.Drawing.Size(724, 631);
            this.windowSmartPartInfo1.Title = "Individuelle Einstellungen";
            this.infoProvider.Items.Add(this.windowSmartPartInfo1);
            // 
            // ButtonOK
            // 
            this.ButtonOK.AllowDrop = true;
            this.ButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOK.Location = new System.Drawing.Point(749, 706);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(73, 24);
            this.ButtonOK.TabIndex = 0;
            this.ButtonOK.Text = Properties.Resources.PrgEinstellungenView_InitializeComponent_OK;
            this.ButtonOK.Click += new System.EventHandler(this.extendedButton1_Click_1);
            // 
            // ButtonAbbrechen
            // 
            this.ButtonAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonAbbrechen.CausesValidation = false;
            this.ButtonAbbrechen.Location = new System.Drawing.Point(845, 706);
            this.ButtonAbbrechen.Name = "ButtonAbbrechen";
            this.ButtonAbbrechen.Size = new System.Drawing.Size(80, 24);
            this.ButtonAbbrechen.TabIndex = 1;
            this.ButtonAbbrechen.Text = Properties.Resources.PrgEinstellungenView_InitializeComponent_Abbrechen;
            this.ButtonAbbrechen.UseVisualStyleBackColor = true;
            this.ButtonAbbrechen.Click += new System.EventHandler(this.btnAbbrechen_Click);
            // 
            // listBoxOptionCategories
            // 
            this.listBoxOptionCategories.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxOptionCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxOptionCategories.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBoxOptionCategories.FormattingEnabled = true;
            this.listBoxOptionCategories.ItemHeight = 18;
            this.listBoxOptionCategories.Location = new System.Drawing.Point(0, 0);
            this.listBoxOptionCategories.Margin = new System.Windows.Forms.Padding(0);
            this.listBoxOptionCategories.MinimumSize = new System.Drawing.Size(125, 545);
            this.listBoxOptionCategories.Name = "listBoxOptionCategories";
            this.listBoxOptionCategories.Size = new System.Drawing.Size(160, 692);
            this.listBoxOptionCategories.TabIndex = 0;
            this.listBoxOptionCategories.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            this.listBoxOptionCategories.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxOptionCategories_DrawItem);
            // 
            // deckWorkspacePrgEinstellungen
            // 
            this.deckWorkspacePrgEinstellungen.Location = new System.Drawing.Point(163, 3);
            this.deckWorkspacePrgEinstellungen.MinimumSize = new System.Drawing.Size(584, 545);
            this.deckWorkspacePrgEinstellungen.Name = "deckWorkspacePrgEinstellungen";
            this.deckWorkspacePrgEinstellungen.Size = new System.Drawing.Size(773, 686);
            this.deckWorkspacePrgEinstellungen.TabIndex = 0;
            this.deckWorkspacePrgEinstellungen.TabStop = false;
            this.deckWorkspacePrgEinstellungen.Text = "deckWorkspace1";
            this.deckWorkspacePrgEinstellungen.WorkItem = null;
            this.deckWorkspacePrgEinstellungen.WorkspaceManager = null;
            // 
            // helpButtonOption
            // 
            this.helpButtonOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpButtonOption.HelpManager = null;
            this.helpButtonOption.Image = ((System.Drawing.Image)(resources.GetObject("helpButtonOption.Image")));
            this.helpButtonOption.Location = new System.Drawing.Point(23, 706);
            this.helpButtonOption.Name = "helpButtonOption";
            this.helpButtonOption.Size = new System.Drawing.Size(23, 24);
            this.helpButtonOption.TabIndex = 2;
            // 
            // tableLayoutPanelEinstellungen
            // 
            this.tableLayoutPanelEinstellungen.ColumnCount = 7;
            this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 696F));
            this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelEinstellungen.Controls.Add(this.helpButtonOption, 1, 2);
            this.tableLayoutPanelEinstellungen.Controls.Add(this.ButtonOK, 3, 2);
            this.tableLayoutPanelEinstellungen.Controls.Add(this.ButtonAbbrechen, 5, 2);
            this.tableLayoutPanelEinstellungen.Controls.Add(this.tableLayoutPanel1, 1, 0);
            this.tableLayoutPanelEinstellungen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelEinstellungen.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelEinstellungen.MinimumSize = new System.Drawing.Size(610, 585);
            this.tableLayoutPanelEinstellungen.Name = "tableLayoutPanelEinstellungen";
            this.tableLayoutPanelEinstellungen.RowCount = 4;
            this.tableLayoutPanelEinstellungen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelEinstellungen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanelEinstellungen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelEinstellungen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelEinstellungen.Size = new System.Drawing.Size(962, 753);
            this.tableLayoutPanelEinstellungen.TabIndex = 13;
            this.tableLayoutPanelEinstellungen.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanelEinstellungen_Paint);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanelEinstellungen.SetColumnSpan(this.tableLayoutPanel1, 5);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.listBoxOptionCategories, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.deckWorkspacePrgEinstellungen, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(23, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(913, 692);
            this.tableLayoutPanel1.TabIndex = 13;
            // 
            // PrgEinstellungenView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tableLayoutPanelEinstellungen);
            this.Name = "PrgEinstellungenView";
            this.Size = new System.Drawing.Size(962, 753);
            this.Load += new System.EventHandler(this.PrgEinstellungenView_Load);
            this.tableLayoutPanelEinstellungen.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonAbbrechen;
        private System.Windows.Forms.ListBox listBoxOptionCategories;
        private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo1;
        private Torderel.Framework.Windows.Forms.DeckWorkspace deckWorkspacePrgEinstellungen;
        private Torderel.Framework.Windows.Controls.HelpButton helpButtonOption;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelEinstellungen;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;
    }
}
