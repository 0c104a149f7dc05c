namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	partial class IntegrationContextForm
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Label labelWelcome;
		private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridIntegrationContext;
		private System.Windows.Forms.Button buttonRefresh;

		/// <summary>
		/// Bereinigung aller verwendeten Ressourcen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntegrationContextForm));
			splitContainer1 = new System.Windows.Forms.SplitContainer();
			labelWelcome = new System.Windows.Forms.Label();
			splitContainer2 = new System.Windows.Forms.SplitContainer();
			buttonRefresh = new System.Windows.Forms.Button();
			buttonClose = new System.Windows.Forms.Button();
			extendedGridIntegrationContext = new Torderel.Framework.Windows.Controls.ExtendedGrid();
			((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(splitContainer2)).BeginInit();
			splitContainer2.Panel1.SuspendLayout();
			splitContainer2.Panel2.SuspendLayout();
			splitContainer2.SuspendLayout();
			SuspendLayout();
			// 
			// splitContainer1
			// 
			splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			splitContainer1.IsSplitterFixed = true;
			splitContainer1.Location = new System.Drawing.Point(0, 0);
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			splitContainer1.Panel1.Controls.Add(labelWelcome);
			// 
			// splitContainer1.Panel2
			// 
			splitContainer1.Panel2.Controls.Add(splitContainer2);
			splitContainer1.Size = new System.Drawing.Size(792, 453);
			splitContainer1.SplitterDistance = 35;
			splitContainer1.TabIndex = 0;
			splitContainer1.TabStop = false;
			// 
			// labelWelcome
			// 
			labelWelcome.AutoSize = true;
			labelWelcome.Location = new System.Drawing.Point(12, 12);
			labelWelcome.Name = "labelWelcome";
			labelWelcome.Size = new System.Drawing.Size(74, 13);
			labelWelcome.TabIndex = 0;
			labelWelcome.Text = "labelWelcome";
			// 
			// splitContainer2
			// 
			splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			splitContainer2.IsSplitterFixed = true;
			splitContainer2.Location = new System.Drawing.Point(0, 0);
			splitContainer2.Name = "splitContainer2";
			splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			splitContainer2.Panel1.Controls.Add(extendedGridIntegrationContext);
			// 
			// splitContainer2.Panel2
			// 
			splitContainer2.Panel2.Controls.Add(buttonRefresh);
			splitContainer2.Panel2.Controls.Add(buttonClose);
			splitContainer2.Size = new System.Drawing.Size(792, 414);
			splitContainer2.SplitterDistance = 369;
			splitContainer2.TabIndex = 0;
			splitContainer2.TabStop = false;
			// 
			// buttonRefresh
			// 
			buttonRefresh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
			buttonRefresh.Image = Properties.Resources.RefreshDocViewHS;
			buttonRefresh.Location = new System.Drawing.Point(700, 8);
			buttonRefresh.Name = "buttonRefresh";
			buttonRefresh.Size = new System.Drawing.Size(80, 23);
			buttonRefresh.TabIndex = 3;
			buttonRefresh.Text = "Refresh";
			buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			buttonRefresh.UseVisualStyleBackColor = false;
			buttonRefresh.Click += ButtonRefreshClick;
			// 
			// buttonClose
			// 
			buttonClose.BackColor = System.Drawing.SystemColors.Control;
			buttonClose.Location = new System.Drawing.Point(12, 8);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new System.Drawing.Size(75, 23);
			buttonClose.TabIndex = 0;
			buttonClose.Text = "Close";
			buttonClose.UseVisualStyleBackColor = false;
			buttonClose.Click += ButtonCloseClick;
			// 
			// extendedGridIntegrationContext
			// 
			extendedGridIntegrationContext.ActiveCell = null;
			extendedGridIntegrationContext.ActiveRow = null;
			extendedGridIntegrationContext.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.Alphabetical;
			extendedGridIntegrationContext.BodyContextMenuKey = null;
			extendedGridIntegrationContext.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.None;
			extendedGridIntegrationContext.CommandBarHost = null;
			extendedGridIntegrationContext.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.AdjustFilterConditions;
			extendedGridIntegrationContext.DefaultSettingsContextKey = null;
			extendedGridIntegrationContext.DeferredCalculationsEnabled = false;
			extendedGridIntegrationContext.Dock = System.Windows.Forms.DockStyle.Fill;
			extendedGridIntegrationContext.GotoSearchStrategy = null;
			extendedGridIntegrationContext.GridSettingsChanged = true;
			extendedGridIntegrationContext.GroupByRowContextMenuKey = null;
			extendedGridIntegrationContext.HeaderContextMenuKey = null;
			extendedGridIntegrationContext.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.PlainHtml;
			extendedGridIntegrationContext.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
			extendedGridIntegrationContext.Key = null;
			extendedGridIntegrationContext.Location = new System.Drawing.Point(0, 0);
			extendedGridIntegrationContext.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.WinForms;
			extendedGridIntegrationContext.MouseHoverEffectRows = true;
			extendedGridIntegrationContext.Name = "extendedGridIntegrationContext";
			extendedGridIntegrationContext.NoDataPrompt = "No integration context values found...";
			extendedGridIntegrationContext.OwnerWorkItem = null;
			extendedGridIntegrationContext.PrintTorderelIcon = false;
			extendedGridIntegrationContext.PrintFooter = false;
			extendedGridIntegrationContext.PrintHeader = false;
			extendedGridIntegrationContext.PrintOrientationLandscape = false;
			extendedGridIntegrationContext.ResetColumnCaption = true;
			extendedGridIntegrationContext.SelectedValue = null;
			extendedGridIntegrationContext.SimpleSearchProvider = null;
			extendedGridIntegrationContext.SingleBand = true;
			extendedGridIntegrationContext.Size = new System.Drawing.Size(792, 369);
			extendedGridIntegrationContext.TabIndex = 5;
			extendedGridIntegrationContext.UniversalLayoutGridSettings = null;
			extendedGridIntegrationContext.UniversalLayoutGridSettingsContext = null;
			extendedGridIntegrationContext.UseCalcManager = false;
			extendedGridIntegrationContext.UseDefaultColors = true;
			extendedGridIntegrationContext.ValueMember = null;
			// 
			// IntegrationContextForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
			ClientSize = new System.Drawing.Size(792, 453);
			Controls.Add(splitContainer1);
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			Name = "IntegrationContextForm";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Diagnostics - IntegrationContext";
			Load += FormLoad;
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel1.PerformLayout();
			splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
			splitContainer1.ResumeLayout(false);
			splitContainer2.Panel1.ResumeLayout(false);
			splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(splitContainer2)).EndInit();
			splitContainer2.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
