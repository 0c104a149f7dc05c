namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	using System.Drawing;
	using System.Windows.Forms;
	using Torderel.Framework.Windows.Controls;
	
	/// <summary>
	/// dialog for showing runtime relevant property values of an object
	/// </summary>
	partial class ContextLocksObjectsForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Label labelWelcome;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private ExtendedGrid extendedGridContextObjects;
		private System.Windows.Forms.PropertyGrid propertyGridContextObject;

		private System.Windows.Forms.Button buttonMakeAllPropertiesBrowsable;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripPropertyGrid;
		private ToolStripMenuItem viewPropertyToolStripMenuItem;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new
				System.ComponentModel.ComponentResourceManager(typeof(ContextLocksObjectsForm));

			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.labelWelcome = new System.Windows.Forms.Label();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.extendedGridContextObjects = new ExtendedGrid();
			this.propertyGridContextObject = new System.Windows.Forms.PropertyGrid();
			this.buttonMakeAllPropertiesBrowsable = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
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
			this.splitContainer1.Panel1.Controls.Add(this.labelWelcome);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(656, 344);
			this.splitContainer1.SplitterDistance = 35;
			this.splitContainer1.TabIndex = 0;
			// 
			// labelWelcome
			// 
			this.labelWelcome.AutoSize = true;
			this.labelWelcome.Location = new System.Drawing.Point(12, 12);
			this.labelWelcome.Name = "labelWelcome";
			this.labelWelcome.Size = new System.Drawing.Size(74, 13);
			this.labelWelcome.TabIndex = 0;
			this.labelWelcome.Text = "labelWelcome";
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
			this.splitContainer2.Panel2.Controls.Add(this.buttonMakeAllPropertiesBrowsable);
			this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
			this.splitContainer2.Size = new System.Drawing.Size(656, 305);
			this.splitContainer2.SplitterDistance = 260;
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
			this.splitContainer3.Panel1.Controls.Add(this.extendedGridContextObjects);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.propertyGridContextObject);
			this.splitContainer3.Size = new System.Drawing.Size(656, 260);
			this.splitContainer3.SplitterDistance = 293;
			this.splitContainer3.TabIndex = 0;
			// 
			// extendedGridContextObjects
			// 
			this.extendedGridContextObjects.BodyContextMenuKey = null;
			this.extendedGridContextObjects.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.None;
			this.extendedGridContextObjects.CommandBarHost = null;
			this.extendedGridContextObjects.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.AddColumns;
			this.extendedGridContextObjects.DefaultSettingsContextKey = null;
			this.extendedGridContextObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.extendedGridContextObjects.FilterVisible = true;
			this.extendedGridContextObjects.GridSettingsChanged = true;
			this.extendedGridContextObjects.GroupByRowContextMenuKey = null;
			this.extendedGridContextObjects.HeaderContextMenuKey = null;
			this.extendedGridContextObjects.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Standard;
			this.extendedGridContextObjects.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
			this.extendedGridContextObjects.Key = null;
			this.extendedGridContextObjects.Location = new System.Drawing.Point(0, 0);
			this.extendedGridContextObjects.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Standard;
			this.extendedGridContextObjects.MouseHoverEffectRows = true;
			this.extendedGridContextObjects.Name = "extendedGridContextObjects";
			this.extendedGridContextObjects.NoDataPrompt = "null";
			this.extendedGridContextObjects.OwnerWorkItem = null;
			this.extendedGridContextObjects.PrintTorderelIcon = false;
			this.extendedGridContextObjects.PrintFooter = false;
			this.extendedGridContextObjects.PrintHeader = false;
			this.extendedGridContextObjects.PrintOrientationLandscape = false;
			this.extendedGridContextObjects.ResetColumnCaption = true;
			this.extendedGridContextObjects.SelectedValue = null;
			this.extendedGridContextObjects.SimpleSearchProvider = null;
			this.extendedGridContextObjects.SingleBand = true;
			this.extendedGridContextObjects.Size = new System.Drawing.Size(293, 260);
			this.extendedGridContextObjects.TabIndex = 3;
			this.extendedGridContextObjects.UseDefaultColors = true;
			this.extendedGridContextObjects.ValueMember = null;
			this.extendedGridContextObjects.SelectionChanged +=
				this.ExtendedGridContextObjectSelectionChanged;
			// 
			// propertyGridContextObject
			// 
			this.propertyGridContextObject.ContextMenuStrip = this.contextMenuStripPropertyGrid;
			this.propertyGridContextObject.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGridContextObject.HelpVisible = false;
			this.propertyGridContextObject.LineColor =
				System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))),
					((int)(((byte)(130)))));
			this.propertyGridContextObject.Location = new System.Drawing.Point(0, 0);
			this.propertyGridContextObject.Name = "propertyGridContextObject";
			this.propertyGridContextObject.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGridContextObject.Size = new System.Drawing.Size(359, 260);
			this.propertyGridContextObject.TabIndex = 7;
			this.propertyGridContextObject.ToolbarVisible = false;
			// 
			// buttonMakeAllPropertiesBrowsable
			// 
			this.buttonMakeAllPropertiesBrowsable.Anchor =
				((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top |
													  System.Windows.Forms.AnchorStyles.Right)));
			this.buttonMakeAllPropertiesBrowsable.BackColor = System.Drawing.SystemColors.Control;
			this.buttonMakeAllPropertiesBrowsable.Location = new System.Drawing.Point(491, 8);
			this.buttonMakeAllPropertiesBrowsable.Name = "buttonMakeAllPropertiesBrowsable";
			this.buttonMakeAllPropertiesBrowsable.Size = new System.Drawing.Size(153, 23);
			this.buttonMakeAllPropertiesBrowsable.TabIndex = 4;
			this.buttonMakeAllPropertiesBrowsable.Text = "Set all properties browsable";
			this.buttonMakeAllPropertiesBrowsable.UseVisualStyleBackColor = false;
			this.buttonMakeAllPropertiesBrowsable.Click +=
				this.ButtonMakeAllPropertiesBrowsableClick;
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
			this.buttonClose.Click += this.ButtonCloseClick;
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
			this.viewPropertyToolStripMenuItem.Image =
				((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
			this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
			this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.viewPropertyToolStripMenuItem.Text = "View Property";
			this.viewPropertyToolStripMenuItem.Click +=
				this.ViewPropertyToolStripMenuItemClick;
			// 
			// ContextLocksObjectsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(216, 231, 190);
			this.ClientSize = new System.Drawing.Size(656, 344);
			this.Controls.Add(this.splitContainer1);
			this.Icon =
				((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ContextLocksObjectsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text =
				"Diagnostics - ContextLocks - Registered Objects (UseCaseLockingManager)";
			this.Load += this.ContextLocksObjectsFormLoad;
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			this.splitContainer3.ResumeLayout(false);
			this.contextMenuStripPropertyGrid.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
