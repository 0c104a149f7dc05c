namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
	public partial class EorEinstellungenView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
		private Torderel.Framework.Windows.Forms.DeckWorkspace deckWorkspaceEorEinstellungen;
		private System.Windows.Forms.ListBox listBoxOptionCategories;
		private System.Windows.Forms.Button ButtonAbbrechen;
		private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo1;
		private Torderel.Framework.Windows.Controls.HelpButton helpButtonOption;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelEinstellungen;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EorEinstellungenView));
			this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
			this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
			this.windowSmartPartInfo1 = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonAbbrechen = new System.Windows.Forms.Button();
			this.deckWorkspaceEorEinstellungen = new Torderel.Framework.Windows.Forms.DeckWorkspace();
			this.listBoxOptionCategories = new System.Windows.Forms.ListBox();
			this.helpButtonOption = new Torderel.Framework.Windows.Controls.HelpButton();
			this.tableLayoutPanelEinstellungen = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelEinstellungen.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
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
			this.windowSmartPartInfo1.Title = "Übergreifende Einstellungen";
			this.infoProvider.Items.Add(this.windowSmartPartInfo1);
			//
			// ButtonOK
			//
			this.ButtonOK.AllowDrop = true;
			this.ButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.ButtonOK.Location = new System.Drawing.Point(760, 707);
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.Size = new System.Drawing.Size(80, 23);
			this.ButtonOK.TabIndex = 0;
			this.ButtonOK.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.EorEinstellungenView_OK;
			this.ButtonOK.Click += new System.EventHandler(this.extendedButton1_Click_1);
			//
			// ButtonAbbrechen
			//
			this.ButtonAbbrechen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.ButtonAbbrechen.CausesValidation = false;
			this.ButtonAbbrechen.Location = new System.Drawing.Point(863, 706);
			this.ButtonAbbrechen.Name = "ButtonAbbrechen";
			this.ButtonAbbrechen.Size = new System.Drawing.Size(80, 24);
			this.ButtonAbbrechen.TabIndex = 1;
			this.ButtonAbbrechen.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.EorEinstellungenView_Abbrechen;
			this.ButtonAbbrechen.UseVisualStyleBackColor = true;
			this.ButtonAbbrechen.Click += new System.EventHandler(this.btnAbbrechen_Click);
			//
			// deckWorkspaceEorEinstellungen
			//
			this.deckWorkspaceEorEinstellungen.Dock = System.Windows.Forms.DockStyle.Fill;
			this.deckWorkspaceEorEinstellungen.Location = new System.Drawing.Point(163, 3);
			this.deckWorkspaceEorEinstellungen.MinimumSize = new System.Drawing.Size(584, 545);
			this.deckWorkspaceEorEinstellungen.Name = "deckWorkspaceEorEinstellungen";
			this.deckWorkspaceEorEinstellungen.Size = new System.Drawing.Size(773, 666);
			this.deckWorkspaceEorEinstellungen.TabIndex = 0;
			this.deckWorkspaceEorEinstellungen.TabStop = false;
			this.deckWorkspaceEorEinstellungen.Text = "deckWorkspace1";
			this.deckWorkspaceEorEinstellungen.WorkItem = null;
			this.deckWorkspaceEorEinstellungen.WorkspaceManager = null;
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
			this.listBoxOptionCategories.Size = new System.Drawing.Size(160, 672);
			this.listBoxOptionCategories.TabIndex = 0;
			this.listBoxOptionCategories.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			this.listBoxOptionCategories.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxOptionCategories_DrawItem);
			//
			// helpButtonOption
			//
			this.helpButtonOption.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.helpButtonOption.HelpManager = null;
			this.helpButtonOption.Image = (System.Drawing.Image)resources.GetObject("helpButtonOption.Image");
			this.helpButtonOption.Location = new System.Drawing.Point(23, 706);
			this.helpButtonOption.Name = "helpButtonOption";
			this.helpButtonOption.Size = new System.Drawing.Size(24, 24);
			this.helpButtonOption.TabIndex = 2;
			//
			// tableLayoutPanelEinstellungen
			//
			this.tableLayoutPanelEinstellungen.ColumnCount = 7;
			this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 707F));
			this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 17F));
			this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelEinstellungen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelEinstellungen.Controls.Add(this.helpButtonOption, 1, 2);
			this.tableLayoutPanelEinstellungen.Controls.Add(this.ButtonOK, 3, 2);
			this.tableLayoutPanelEinstellungen.Controls.Add(this.ButtonAbbrechen, 5, 2);
			this.tableLayoutPanelEinstellungen.Controls.Add(this.tableLayoutPanel2, 1, 0);
			this.tableLayoutPanelEinstellungen.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelEinstellungen.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelEinstellungen.MinimumSize = new System.Drawing.Size(610, 585);
			this.tableLayoutPanelEinstellungen.Name = "tableLayoutPanelEinstellungen";
			this.tableLayoutPanelEinstellungen.RowCount = 4;
			this.tableLayoutPanelEinstellungen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelEinstellungen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.tableLayoutPanelEinstellungen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelEinstellungen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelEinstellungen.Size = new System.Drawing.Size(967, 753);
			this.tableLayoutPanelEinstellungen.TabIndex = 15;
			//
			// tableLayoutPanel2
			//
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanelEinstellungen.SetColumnSpan(this.tableLayoutPanel2, 5);
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.listBoxOptionCategories, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.deckWorkspaceEorEinstellungen, 1, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(23, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 2;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(920, 692);
			this.tableLayoutPanel2.TabIndex = 13;
			//
			// EorEinstellungenView
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.tableLayoutPanelEinstellungen);
			this.Name = "EorEinstellungenView";
			this.Size = new System.Drawing.Size(967, 753);
			this.Load += new System.EventHandler(this.EorEinstellungenView_Load);
			this.tableLayoutPanelEinstellungen.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
