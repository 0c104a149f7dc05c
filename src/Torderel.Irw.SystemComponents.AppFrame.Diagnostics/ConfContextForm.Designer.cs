using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Torderel.Framework;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    partial class ConfContextForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelWelcome;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridConfigContexts;
        private System.Windows.Forms.PropertyGrid propertyGridConfigContext;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfContextForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.extendedGridConfigContexts = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.propertyGridConfigContext = new System.Windows.Forms.PropertyGrid();
            this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonMakeAllPropertiesBrowsable = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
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
            this.splitContainer1.Size = new System.Drawing.Size(792, 453);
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
            this.splitContainer2.Size = new System.Drawing.Size(792, 414);
            this.splitContainer2.SplitterDistance = 369;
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
            this.splitContainer3.Panel1.Controls.Add(this.extendedGridConfigContexts);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.propertyGridConfigContext);
            this.splitContainer3.Size = new System.Drawing.Size(792, 369);
            this.splitContainer3.SplitterDistance = 365;
            this.splitContainer3.TabIndex = 0;
            // 
            // extendedGridConfigContexts
            // 
            this.extendedGridConfigContexts.BodyContextMenuKey = null;
            this.extendedGridConfigContexts.CommandBarHost = null;
            this.extendedGridConfigContexts.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.DoNotRefreshPageField;
            this.extendedGridConfigContexts.DefaultSettingsContextKey = null;
            this.extendedGridConfigContexts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridConfigContexts.FilterVisible = true;
            this.extendedGridConfigContexts.GridSettingsChanged = true;
            this.extendedGridConfigContexts.GroupByRowContextMenuKey = null;
            this.extendedGridConfigContexts.HeaderContextMenuKey = null;
            this.extendedGridConfigContexts.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Windows;
            this.extendedGridConfigContexts.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridConfigContexts.Key = null;
            this.extendedGridConfigContexts.Location = new System.Drawing.Point(0, 0);
            this.extendedGridConfigContexts.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Ribbon;
            this.extendedGridConfigContexts.MouseHoverEffectRows = true;
            this.extendedGridConfigContexts.Name = "extendedGridConfigContexts";
            this.extendedGridConfigContexts.NoDataPrompt = "No configuration contexts found...";
            this.extendedGridConfigContexts.OwnerWorkItem = null;
            this.extendedGridConfigContexts.PrintTorderelIcon = false;
            this.extendedGridConfigContexts.PrintFooter = false;
            this.extendedGridConfigContexts.PrintHeader = false;
            this.extendedGridConfigContexts.PrintOrientationLandscape = false;
            this.extendedGridConfigContexts.ResetColumnCaption = true;
            this.extendedGridConfigContexts.SelectedValue = null;
            this.extendedGridConfigContexts.SimpleSearchProvider = null;
            this.extendedGridConfigContexts.SingleBand = true;
            this.extendedGridConfigContexts.Size = new System.Drawing.Size(365, 369);
            this.extendedGridConfigContexts.TabIndex = 3;
            this.extendedGridConfigContexts.UseDefaultColors = true;
            this.extendedGridConfigContexts.ValueMember = null;
            this.extendedGridConfigContexts.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridConfigContextsSelectionChanged);
            // 
            // propertyGridConfigContext
            // 
            this.propertyGridConfigContext.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGridConfigContext.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridConfigContext.HelpVisible = false;
            this.propertyGridConfigContext.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
            this.propertyGridConfigContext.Location = new System.Drawing.Point(0, 0);
            this.propertyGridConfigContext.Name = "propertyGridConfigContext";
            this.propertyGridConfigContext.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridConfigContext.Size = new System.Drawing.Size(423, 369);
            this.propertyGridConfigContext.TabIndex = 5;
            this.propertyGridConfigContext.ToolbarVisible = false;
            // 
            // contextMenuStripPropertyGrid
            // 
            this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
            this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
            this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(148, 26);
            // 
            // viewPropertyToolStripMenuItem
            // 
            this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
            this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
            this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.viewPropertyToolStripMenuItem.Text = "View Property";
            this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
            // 
            // buttonMakeAllPropertiesBrowsable
            // 
            this.buttonMakeAllPropertiesBrowsable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMakeAllPropertiesBrowsable.BackColor = System.Drawing.SystemColors.Control;
            this.buttonMakeAllPropertiesBrowsable.Location = new System.Drawing.Point(627, 8);
            this.buttonMakeAllPropertiesBrowsable.Name = "buttonMakeAllPropertiesBrowsable";
            this.buttonMakeAllPropertiesBrowsable.Size = new System.Drawing.Size(153, 23);
            this.buttonMakeAllPropertiesBrowsable.TabIndex = 3;
            this.buttonMakeAllPropertiesBrowsable.Text = "Set all properties browsable";
            this.buttonMakeAllPropertiesBrowsable.UseVisualStyleBackColor = false;
            this.buttonMakeAllPropertiesBrowsable.Click += new System.EventHandler(this.ButtonMakeAllPropertiesBrowsableClick);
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
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // ConfContextForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.ClientSize = new System.Drawing.Size(792, 453);
            this.Controls.Add(this.splitContainer1);
            this.Name = "ConfContextForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - ConfigurationContexts";
            this.Load += new System.EventHandler(this.FormLoad);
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
        private ContextMenuStrip contextMenuStripPropertyGrid;
        private ToolStripMenuItem viewPropertyToolStripMenuItem;
        private Button buttonMakeAllPropertiesBrowsable;
        #endregion
    }
}
