using System;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
	partial class IrwDruckBSVBausteinView
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#region Designer generated code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IrwDruckBSVBausteinView));
			this.smartPartInfo = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
			this.panMain = new System.Windows.Forms.Panel();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnHelp = new Torderel.Framework.Windows.Controls.HelpButton();
			this.btnStandard = new System.Windows.Forms.Button();
			this.deckWorkspaceEditBaustein = new Torderel.Framework.Windows.Forms.DeckWorkspace();
			this.bindingSourceBausteinView = new System.Windows.Forms.BindingSource(this.components);
			this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceBausteinView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.SuspendLayout();
			// 
			// smartPartInfo
			// 
			this.smartPartInfo.Description = "";
			this.smartPartInfo.Title = "Bausteine verwalten";
			this.infoProvider.Items.Add(this.smartPartInfo);
			// 
			// panMain
			// 
			this.panMain.Controls.Add(this.btnSave);
			this.panMain.Controls.Add(this.btnCancel);
			this.panMain.Controls.Add(this.btnOk);
			this.panMain.Controls.Add(this.btnHelp);
			this.panMain.Controls.Add(this.btnStandard);
			this.panMain.Controls.Add(this.deckWorkspaceEditBaustein);
			this.panMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panMain.Location = new System.Drawing.Point(0, 0);
			this.panMain.Name = "panMain";
			this.panMain.Size = new System.Drawing.Size(449, 170);
			this.panMain.TabIndex = 0;
			// 
			// btnSave
			// 
			this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnSave.Location = new System.Drawing.Point(258, 140);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(89, 25);
			this.btnSave.TabIndex = 10;
			this.btnSave.Text = "Übernehmen";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOk.Location = new System.Drawing.Point(163, 140);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(89, 25);
			this.btnOk.TabIndex = 9;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnHelp.HelpManager = null;
			this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
			this.btnHelp.Location = new System.Drawing.Point(5, 142);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(24, 23);
			this.btnHelp.TabIndex = 0;
			// 
			// btnStandard
			// 
			this.btnStandard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnStandard.Location = new System.Drawing.Point(35, 140);
			this.btnStandard.Name = "btnStandard";
			this.btnStandard.Size = new System.Drawing.Size(101, 25);
			this.btnStandard.TabIndex = 5;
			this.btnStandard.Text = "Standardtexte...";
			this.btnStandard.UseVisualStyleBackColor = true;
			this.btnStandard.Click += new System.EventHandler(this.btnStandard_Click);
			// 
			// deckWorkspaceEditBaustein
			// 
			this.deckWorkspaceEditBaustein.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.deckWorkspaceEditBaustein.Location = new System.Drawing.Point(0, 0);
			this.deckWorkspaceEditBaustein.Name = "deckWorkspaceEditBaustein";
			this.deckWorkspaceEditBaustein.Size = new System.Drawing.Size(449, 136);
			this.deckWorkspaceEditBaustein.TabIndex = 1;
			this.deckWorkspaceEditBaustein.TabStop = false;
			this.deckWorkspaceEditBaustein.Text = "deckWorkspaceEditBaustein";
			this.deckWorkspaceEditBaustein.WorkItem = null;
			this.deckWorkspaceEditBaustein.WorkspaceManager = null;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(353, 140);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(89, 25);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// IrwDruckBSVBausteinView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panMain);
			this.Name = "IrwDruckBSVBausteinView";
			this.Size = new System.Drawing.Size(449, 170);
			this.panMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceBausteinView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo;
		private System.Windows.Forms.Panel panMain;
		private Torderel.Framework.Windows.Controls.HelpButton btnHelp;
		private System.Windows.Forms.BindingSource bindingSourceBausteinView;
		private System.Windows.Forms.BindingSource bindingSource1;
		private Torderel.Framework.Windows.Forms.DeckWorkspace deckWorkspaceEditBaustein;
		private System.Windows.Forms.Button btnStandard;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnOk;
		private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;
		private System.Windows.Forms.Button btnCancel;

    }
}
