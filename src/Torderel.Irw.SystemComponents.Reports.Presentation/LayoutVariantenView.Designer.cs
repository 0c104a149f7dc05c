namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    #region using...
    using System.Windows.Forms;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.Windows.Forms;
    #endregion using...

    #region LayoutVariantenView
	partial class LayoutVariantenView
	{
		#region private System.ComponentModel.IContainer components
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion private System.ComponentModel.IContainer components
		private SmartPartInfo smartPartInfo1;
		private Button Close;
		private DeckWorkspace deckWorkspaceLayoutVarianten;
		private Button Eigenschaften;
		private SmartPartInfoProvider infoProvider;

		#region private void InitializeComponent()
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
			this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
			this.Close = new System.Windows.Forms.Button();
			this.deckWorkspaceLayoutVarianten = new Torderel.Framework.Windows.Forms.DeckWorkspace();
			this.Eigenschaften = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// smartPartInfo1
			// 
			this.smartPartInfo1.Description = "";
			this.smartPartInfo1.Title = "LayoutVariantenView";
			// 
			// infoProvider
			// 
			this.infoProvider.Items.Add(this.smartPartInfo1);
			// 
			// Close
			// 
			this.Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.Close.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close.Location = new System.Drawing.Point(14, 393);
			this.Close.Name = "Close";
			this.Close.Size = new System.Drawing.Size(75, 23);
			this.Close.TabIndex = 2;
			this.Close.Text = "Schließen";
			this.Close.UseVisualStyleBackColor = true;
			this.Close.Click += new System.EventHandler(this.CLOSE_Click);
			// 
			// deckWorkspaceLayoutVarianten
			// 
			this.deckWorkspaceLayoutVarianten.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.deckWorkspaceLayoutVarianten.Location = new System.Drawing.Point(4, 4);
			this.deckWorkspaceLayoutVarianten.Name = "deckWorkspaceLayoutVarianten";
			this.deckWorkspaceLayoutVarianten.Size = new System.Drawing.Size(563, 371);
			this.deckWorkspaceLayoutVarianten.TabIndex = 3;
			this.deckWorkspaceLayoutVarianten.TabStop = false;
			this.deckWorkspaceLayoutVarianten.Text = "deckWorkspaceLayoutVarianten";
			this.deckWorkspaceLayoutVarianten.WorkItem = null;
			this.deckWorkspaceLayoutVarianten.WorkspaceManager = null;
			// 
			// Eigenschaften
			// 
			this.Eigenschaften.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Eigenschaften.Location = new System.Drawing.Point(440, 393);
			this.Eigenschaften.Name = "Eigenschaften";
			this.Eigenschaften.Size = new System.Drawing.Size(88, 23);
			this.Eigenschaften.TabIndex = 4;
			this.Eigenschaften.Text = "Eigenschaften";
			this.Eigenschaften.UseVisualStyleBackColor = true;
			this.Eigenschaften.Click += new System.EventHandler(this.Eigenschaften_Click);
			// 
			// LayoutVariantenView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.Eigenschaften);
			this.Controls.Add(this.deckWorkspaceLayoutVarianten);
			this.Controls.Add(this.Close);
			this.Name = "LayoutVariantenView";
			this.Size = new System.Drawing.Size(570, 419);
			this.ResumeLayout(false);
		}
		#endregion private void InitializeComponent()
	}
	#endregion LayoutVariantenView
}
