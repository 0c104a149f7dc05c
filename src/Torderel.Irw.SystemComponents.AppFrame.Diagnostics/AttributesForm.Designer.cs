using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	partial class AttributesForm
	{
		private IContainer components;
		private SplitContainer splitContainer1;
		private Button buttonClose;
		private ExtendedGrid extendedGridAttributes;
		private Button buttonProperties;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(AttributesForm));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.extendedGridAttributes = new Torderel.Framework.Windows.Controls.ExtendedGrid();
			this.buttonProperties = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.extendedGridAttributes);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.buttonProperties);
			this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
			this.splitContainer1.Size = new System.Drawing.Size(629, 521);
			this.splitContainer1.SplitterDistance = 480;
			this.splitContainer1.TabIndex = 0;
			// 
			// extendedGridAttributes
			// 
			this.extendedGridAttributes.BodyContextMenuKey = null;
			this.extendedGridAttributes.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.extendedGridAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.extendedGridAttributes.FilterVisible = true;
			this.extendedGridAttributes.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.Reload;
			this.extendedGridAttributes.GridLinesColor = System.Drawing.SystemColors.ControlLight;
			this.extendedGridAttributes.GroupByRowContextMenuKey = null;
			this.extendedGridAttributes.HeaderContextMenuKey = null;
			this.extendedGridAttributes.HeadersBackColor = System.Drawing.SystemColors.Window;
			this.extendedGridAttributes.HeadersForeColor = System.Drawing.SystemColors.ControlText;
			this.extendedGridAttributes.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Fixed;
			this.extendedGridAttributes.Key = null;
			this.extendedGridAttributes.Location = new System.Drawing.Point(0, 0);
			this.extendedGridAttributes.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.BuiltIn;
			this.extendedGridAttributes.MouseHoverEffectRows = true;
			this.extendedGridAttributes.Name = "extendedGridAttributes";
			this.extendedGridAttributes.NoDataPrompt = "null";
			this.extendedGridAttributes.OwnerWorkItem = null;
			this.extendedGridAttributes.PrintTorderelIcon = false;
			this.extendedGridAttributes.PrintFooter = false;
			this.extendedGridAttributes.PrintHeader = false;
			this.extendedGridAttributes.PrintOrientationLandscape = false;
			this.extendedGridAttributes.RowAlternateBackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.extendedGridAttributes.RowBackColor = System.Drawing.SystemColors.Window;
			this.extendedGridAttributes.SelectedValue = null;
			this.extendedGridAttributes.SelectionBackColor = System.Drawing.Color.FromArgb(((int) (((byte) (252)))), ((int) (((byte) (236)))), ((int) (((byte) (188)))));
			this.extendedGridAttributes.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.extendedGridAttributes.SingleBand = true;
			this.extendedGridAttributes.Size = new System.Drawing.Size(629, 480);
			this.extendedGridAttributes.TabIndex = 3;
			this.extendedGridAttributes.UseDefaultColors = true;
			this.extendedGridAttributes.ValueMember = null;
			this.extendedGridAttributes.DoubleClickSelectedRow += new System.EventHandler<Torderel.Framework.Windows.Controls.DoubleClickEventArgs>(this.ExtendedGridAttributesDoubleClickSelectedRow);
			// 
			// buttonProperties
			// 
			this.buttonProperties.BackColor = System.Drawing.SystemColors.Control;
			this.buttonProperties.Location = new System.Drawing.Point(103, 7);
			this.buttonProperties.Name = "buttonProperties";
			this.buttonProperties.Size = new System.Drawing.Size(102, 23);
			this.buttonProperties.TabIndex = 8;
			this.buttonProperties.Text = "View Properties";
			this.buttonProperties.UseVisualStyleBackColor = false;
			this.buttonProperties.Click += new System.EventHandler(this.ButtonPropertiesClick);
			// 
			// buttonClose
			// 
			this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
			this.buttonClose.Location = new System.Drawing.Point(11, 7);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = false;
			this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
			// 
			// AttributesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (216)))), ((int) (((byte) (231)))), ((int) (((byte) (190)))));
			this.ClientSize = new System.Drawing.Size(629, 521);
			this.Controls.Add(this.splitContainer1);
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.Name = "AttributesForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Diagnostics - Attributes";
			this.Load += new System.EventHandler(this.AttributesFormLoad);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
