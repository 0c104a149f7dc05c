using Torderel.Framework.Windows.Controls;
using Infragistics.Win.UltraWinDock;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal partial class ResourcesForm
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonRefresh;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridResources;
        private System.Windows.Forms.Label labelWelcome;

        #endregion Fields

        #region Methods

        /// <summary>
        /// 	Designer-Methode
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourcesForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.extendedGridResources = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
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
            this.splitContainer2.Panel1.Controls.Add(this.extendedGridResources);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.buttonRefresh);
            this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer2.Size = new System.Drawing.Size(792, 414);
            this.splitContainer2.SplitterDistance = 369;
            this.splitContainer2.TabIndex = 0;
            // 
            // extendedGridResources
            // 
            this.extendedGridResources.BodyContextMenuKey = null;
            this.extendedGridResources.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.extendedGridResources.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridResources.FilterVisible = true;
            this.extendedGridResources.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.ResetColumns;
            this.extendedGridResources.GridLinesColor = System.Drawing.SystemColors.ControlLight;
            this.extendedGridResources.GroupByBoxVisible = true;
            this.extendedGridResources.GroupByRowContextMenuKey = null;
            this.extendedGridResources.HeaderContextMenuKey = null;
            this.extendedGridResources.HeadersBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridResources.HeadersForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridResources.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Classic;
            this.extendedGridResources.Key = null;
            this.extendedGridResources.Location = new System.Drawing.Point(0, 0);
            this.extendedGridResources.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Pixmap;
            this.extendedGridResources.MouseHoverEffectRows = true;
            this.extendedGridResources.Name = "extendedGridResources";
            this.extendedGridResources.NoDataPrompt = "null";
            this.extendedGridResources.OwnerWorkItem = null;
            this.extendedGridResources.PrintTorderelIcon = false;
            this.extendedGridResources.PrintFooter = false;
            this.extendedGridResources.PrintHeader = false;
            this.extendedGridResources.PrintOrientationLandscape = false;
            this.extendedGridResources.RowAlternateBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.extendedGridResources.RowBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridResources.SelectedValue = null;
            this.extendedGridResources.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(236)))), ((int)(((byte)(188)))));
            this.extendedGridResources.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridResources.Size = new System.Drawing.Size(792, 369);
            this.extendedGridResources.TabIndex = 2;
            this.extendedGridResources.UseDefaultColors = true;
            this.extendedGridResources.ValueMember = null;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.Location = new System.Drawing.Point(104, 8);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(80, 23);
            this.buttonRefresh.TabIndex = 3;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefreshClick);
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
            // ResourcesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.ClientSize = new System.Drawing.Size(792, 453);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ResourcesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - Resources";
            this.Load += new System.EventHandler(this.ResourcesFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Methods
    }
}
