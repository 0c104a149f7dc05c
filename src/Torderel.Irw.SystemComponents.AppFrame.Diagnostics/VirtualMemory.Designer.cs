namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics {
partial class VirtualMemory {
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;
	
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing) {
		if (disposing && !this.IsDisposed) {
			FreeEatenMemory();
		}
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generierter Code

	/// <summary>
	/// Erforderliche Methode für die Designerunterstützung.
	/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
	/// </summary>
	private void InitializeComponent() {
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.Free = new System.Windows.Forms.Button();
			this.labelMemoryEatenStatus = new System.Windows.Forms.Label();
			this.textBoxEatMemory = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.buttonCheckVirtualMemory = new System.Windows.Forms.Button();
			this.textBoxMemFailPointTestBytes = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonMemFailpointTest = new System.Windows.Forms.Button();
			this.labelInfo = new System.Windows.Forms.Label();
			this.extendedGridVirtualMemory = new Torderel.Framework.Windows.Controls.ExtendedGrid();
			this.buttonGarbageCollection = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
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
			this.splitContainer1.Panel1.Controls.Add(this.buttonGarbageCollection);
			this.splitContainer1.Panel1.Controls.Add(this.Free);
			this.splitContainer1.Panel1.Controls.Add(this.labelMemoryEatenStatus);
			this.splitContainer1.Panel1.Controls.Add(this.textBoxEatMemory);
			this.splitContainer1.Panel1.Controls.Add(this.label2);
			this.splitContainer1.Panel1.Controls.Add(this.button1);
			this.splitContainer1.Panel1.Controls.Add(this.buttonCheckVirtualMemory);
			this.splitContainer1.Panel1.Controls.Add(this.textBoxMemFailPointTestBytes);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			this.splitContainer1.Panel1.Controls.Add(this.buttonMemFailpointTest);
			this.splitContainer1.Panel1.Controls.Add(this.labelInfo);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.extendedGridVirtualMemory);
			this.splitContainer1.Size = new System.Drawing.Size(652, 277);
			this.splitContainer1.SplitterDistance = 77;
			this.splitContainer1.TabIndex = 0;
			// 
			// Free
			// 
			this.Free.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Free.Location = new System.Drawing.Point(438, 41);
			this.Free.Name = "Free";
			this.Free.Size = new System.Drawing.Size(36, 23);
			this.Free.TabIndex = 9;
			this.Free.Text = "Free";
			this.Free.UseVisualStyleBackColor = true;
			this.Free.Click += new System.EventHandler(this.FreeMemoryClick);
			// 
			// labelMemoryEatenStatus
			// 
			this.labelMemoryEatenStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelMemoryEatenStatus.AutoSize = true;
			this.labelMemoryEatenStatus.Location = new System.Drawing.Point(517, 46);
			this.labelMemoryEatenStatus.Name = "labelMemoryEatenStatus";
			this.labelMemoryEatenStatus.Size = new System.Drawing.Size(102, 13);
			this.labelMemoryEatenStatus.TabIndex = 8;
			this.labelMemoryEatenStatus.Text = "0 MB already eaten.";
			// 
			// textBoxEatMemory
			// 
			this.textBoxEatMemory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxEatMemory.Location = new System.Drawing.Point(298, 43);
			this.textBoxEatMemory.Name = "textBoxEatMemory";
			this.textBoxEatMemory.Size = new System.Drawing.Size(28, 20);
			this.textBoxEatMemory.TabIndex = 7;
			this.textBoxEatMemory.Text = "100";
			this.textBoxEatMemory.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(327, 46);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(23, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "MB";
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.Location = new System.Drawing.Point(352, 41);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(81, 23);
			this.button1.TabIndex = 5;
			this.button1.Text = "Eat Memory";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.EatMemoryClick);
			// 
			// buttonCheckVirtualMemory
			// 
			this.buttonCheckVirtualMemory.Location = new System.Drawing.Point(16, 41);
			this.buttonCheckVirtualMemory.Name = "buttonCheckVirtualMemory";
			this.buttonCheckVirtualMemory.Size = new System.Drawing.Size(168, 23);
			this.buttonCheckVirtualMemory.TabIndex = 4;
			this.buttonCheckVirtualMemory.Text = "Check VirtualMemory / Refresh";
			this.buttonCheckVirtualMemory.UseVisualStyleBackColor = true;
			this.buttonCheckVirtualMemory.Click += new System.EventHandler(this.CheckVirtualMemoryClick);
			// 
			// textBoxMemFailPointTestBytes
			// 
			this.textBoxMemFailPointTestBytes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxMemFailPointTestBytes.Location = new System.Drawing.Point(470, 13);
			this.textBoxMemFailPointTestBytes.Name = "textBoxMemFailPointTestBytes";
			this.textBoxMemFailPointTestBytes.Size = new System.Drawing.Size(32, 20);
			this.textBoxMemFailPointTestBytes.TabIndex = 3;
			this.textBoxMemFailPointTestBytes.Text = "50";
			this.textBoxMemFailPointTestBytes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(504, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(23, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "MB";
			// 
			// buttonMemFailpointTest
			// 
			this.buttonMemFailpointTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonMemFailpointTest.Location = new System.Drawing.Point(533, 11);
			this.buttonMemFailpointTest.Name = "buttonMemFailpointTest";
			this.buttonMemFailpointTest.Size = new System.Drawing.Size(106, 23);
			this.buttonMemFailpointTest.TabIndex = 1;
			this.buttonMemFailpointTest.Text = "MemFailPoint-Test";
			this.buttonMemFailpointTest.UseVisualStyleBackColor = true;
			this.buttonMemFailpointTest.Click += new System.EventHandler(this.ButtonMemFailpointTestClick);
			// 
			// labelInfo
			// 
			this.labelInfo.AutoSize = true;
			this.labelInfo.Location = new System.Drawing.Point(13, 17);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(42, 13);
			this.labelInfo.TabIndex = 0;
			this.labelInfo.Text = "Infotext";
			// 
			// extendedGridVirtualMemory
			// 
			this.extendedGridVirtualMemory.ActiveCell = null;
			this.extendedGridVirtualMemory.ActiveRow = null;
			this.extendedGridVirtualMemory.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.LegacyOrdinal;
			this.extendedGridVirtualMemory.BodyContextMenuKey = null;
			this.extendedGridVirtualMemory.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Normal;
			this.extendedGridVirtualMemory.CommandBarHost = null;
			this.extendedGridVirtualMemory.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.OnlyResetGridSettings;
			this.extendedGridVirtualMemory.DefaultSettingsContextKey = null;
			this.extendedGridVirtualMemory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.extendedGridVirtualMemory.FilterVisible = true;
			this.extendedGridVirtualMemory.GotoSearchStrategy = null;
			this.extendedGridVirtualMemory.GridSettingsChanged = true;
			this.extendedGridVirtualMemory.GroupByRowContextMenuKey = null;
			this.extendedGridVirtualMemory.HeaderContextMenuKey = null;
			this.extendedGridVirtualMemory.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Default;
			this.extendedGridVirtualMemory.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
			this.extendedGridVirtualMemory.Key = null;
			this.extendedGridVirtualMemory.Location = new System.Drawing.Point(0, 0);
			this.extendedGridVirtualMemory.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.DefaultMenues;
			this.extendedGridVirtualMemory.MouseHoverEffectRows = true;
			this.extendedGridVirtualMemory.Name = "extendedGridVirtualMemory";
			this.extendedGridVirtualMemory.NoDataPrompt = "null";
			this.extendedGridVirtualMemory.OwnerWorkItem = null;
			this.extendedGridVirtualMemory.PrintTorderelIcon = false;
			this.extendedGridVirtualMemory.PrintFooter = false;
			this.extendedGridVirtualMemory.PrintHeader = false;
			this.extendedGridVirtualMemory.PrintOrientationLandscape = false;
			this.extendedGridVirtualMemory.ResetColumnCaption = true;
			this.extendedGridVirtualMemory.SelectedValue = null;
			this.extendedGridVirtualMemory.SimpleSearchProvider = null;
			this.extendedGridVirtualMemory.SingleBand = true;
			this.extendedGridVirtualMemory.Size = new System.Drawing.Size(652, 196);
			this.extendedGridVirtualMemory.TabIndex = 4;
			this.extendedGridVirtualMemory.UseCalcManager = false;
			this.extendedGridVirtualMemory.UseDefaultColors = true;
			this.extendedGridVirtualMemory.ValueMember = null;
			this.extendedGridVirtualMemory.InitializeLayout += new System.EventHandler<System.EventArgs>(this.ExtendedGridVirtualMemoryInitializeLayout);
			// 
			// buttonGarbageCollection
			// 
			this.buttonGarbageCollection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGarbageCollection.Location = new System.Drawing.Point(480, 41);
			this.buttonGarbageCollection.Name = "buttonGarbageCollection";
			this.buttonGarbageCollection.Size = new System.Drawing.Size(36, 23);
			this.buttonGarbageCollection.TabIndex = 10;
			this.buttonGarbageCollection.Text = "GC";
			this.buttonGarbageCollection.UseVisualStyleBackColor = true;
			this.buttonGarbageCollection.Click += new System.EventHandler(this.ButtonGarbageCollectionClick);
			// 
			// VirtualMemory
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "VirtualMemory";
			this.Size = new System.Drawing.Size(652, 277);
			this.Load += new System.EventHandler(this.VirtualMemoryLoad);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.TextBox textBoxMemFailPointTestBytes;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonMemFailpointTest;
		private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridVirtualMemory;
		private System.Windows.Forms.Button buttonCheckVirtualMemory;
		private System.Windows.Forms.Button button1;
		private readonly System.Collections.Generic.List<System.Collections.Generic.List<byte>> eatenByteList = new System.Collections.Generic.List<System.Collections.Generic.List<byte>>();
		private System.Windows.Forms.TextBox textBoxEatMemory;
		private System.Windows.Forms.Label label2;
		private long numberOfEatenMegaBytes;
		private System.Windows.Forms.Label labelMemoryEatenStatus;
		private System.Windows.Forms.Button Free;
		private System.Windows.Forms.Button buttonGarbageCollection;
	}
}
