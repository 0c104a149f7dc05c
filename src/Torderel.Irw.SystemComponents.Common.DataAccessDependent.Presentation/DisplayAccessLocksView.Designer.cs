namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation
{
    partial class DisplayAccessLocksView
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
            if (disposing && (!IsDisposed))
            {
                if (accessLocksBindingSource != null)
                {
                    accessLocksBindingSource.Dispose();
                    accessLocksBindingSource = null;
                }
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayAccessLocksView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.transparentLabelRefreshTime = new Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel();
            this.transparentLabel3 = new Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel();
            this.transparentLabelDataPath = new Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel();
            this.transparentLabel2 = new Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel();
            this.transparentLabel1 = new Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.extendedGridAccessLocks = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.buttonUnlock = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.windowSmartPartInfo = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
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
            this.splitContainer1.Panel1.Controls.Add(this.transparentLabelRefreshTime);
            this.splitContainer1.Panel1.Controls.Add(this.transparentLabel3);
            this.splitContainer1.Panel1.Controls.Add(this.transparentLabelDataPath);
            this.splitContainer1.Panel1.Controls.Add(this.transparentLabel2);
            this.splitContainer1.Panel1.Controls.Add(this.transparentLabel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(792, 453);
            this.splitContainer1.SplitterDistance = 48;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // transparentLabelRefreshTime
            // 
            this.transparentLabelRefreshTime.AutoSize = true;
            this.transparentLabelRefreshTime.BackColor = System.Drawing.Color.Transparent;
            this.transparentLabelRefreshTime.Location = new System.Drawing.Point(342, 28);
            this.transparentLabelRefreshTime.Name = "transparentLabelRefreshTime";
            this.transparentLabelRefreshTime.RenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.transparentLabelRefreshTime.Size = new System.Drawing.Size(0, 13);
            this.transparentLabelRefreshTime.TabIndex = 5;
            // 
            // transparentLabel3
            // 
            this.transparentLabel3.AutoSize = true;
            this.transparentLabel3.BackColor = System.Drawing.Color.Transparent;
            this.transparentLabel3.Location = new System.Drawing.Point(241, 28);
            this.transparentLabel3.Name = "transparentLabel3";
            this.transparentLabel3.RenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.transparentLabel3.Size = new System.Drawing.Size(95, 13);
            this.transparentLabel3.TabIndex = 4;
            this.transparentLabel3.Text = "Zuletzt aktualisiert:";
            // 
            // transparentLabelDataPath
            // 
            this.transparentLabelDataPath.AutoSize = true;
            this.transparentLabelDataPath.BackColor = System.Drawing.Color.Transparent;
            this.transparentLabelDataPath.Location = new System.Drawing.Point(342, 9);
            this.transparentLabelDataPath.Name = "transparentLabelDataPath";
            this.transparentLabelDataPath.RenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.transparentLabelDataPath.Size = new System.Drawing.Size(0, 13);
            this.transparentLabelDataPath.TabIndex = 3;
            // 
            // transparentLabel2
            // 
            this.transparentLabel2.AutoSize = true;
            this.transparentLabel2.BackColor = System.Drawing.Color.Transparent;
            this.transparentLabel2.Location = new System.Drawing.Point(241, 9);
            this.transparentLabel2.Name = "transparentLabel2";
            this.transparentLabel2.RenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.transparentLabel2.Size = new System.Drawing.Size(60, 13);
            this.transparentLabel2.TabIndex = 2;
            this.transparentLabel2.Text = "Datenpfad:";
            // 
            // transparentLabel1
            // 
            this.transparentLabel1.AutoSize = true;
            this.transparentLabel1.BackColor = System.Drawing.Color.Transparent;
            this.transparentLabel1.Location = new System.Drawing.Point(12, 9);
            this.transparentLabel1.Name = "transparentLabel1";
            this.transparentLabel1.RenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.transparentLabel1.Size = new System.Drawing.Size(194, 13);
            this.transparentLabel1.TabIndex = 1;
            this.transparentLabel1.Text = "Aktuelle Sperren in der Sperrverwaltung";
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
            this.splitContainer2.Panel1.Controls.Add(this.extendedGridAccessLocks);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.buttonUnlock);
            this.splitContainer2.Panel2.Controls.Add(this.buttonRefresh);
            this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer2.Size = new System.Drawing.Size(792, 404);
            this.splitContainer2.SplitterDistance = 366;
            this.splitContainer2.SplitterWidth = 1;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.TabStop = false;
            // 
            // extendedGridAccessLocks
            // 
            this.extendedGridAccessLocks.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.Normal;
            this.extendedGridAccessLocks.BodyContextMenuKey = null;
            this.extendedGridAccessLocks.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Sequential;
            this.extendedGridAccessLocks.ColumnKeysToPrint = ((System.Collections.Generic.IList<string>)(resources.GetObject("extendedGridAccessLocks.ColumnKeysToPrint")));
            this.extendedGridAccessLocks.CommandBarHost = null;
            this.extendedGridAccessLocks.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.RebuildGrid;
            this.extendedGridAccessLocks.DefaultSettingsContextKey = null;
            this.extendedGridAccessLocks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridAccessLocks.GridSettingsChanged = true;
            this.extendedGridAccessLocks.GroupByRowContextMenuKey = null;
            this.extendedGridAccessLocks.HeaderContextMenuKey = null;
            this.extendedGridAccessLocks.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridAccessLocks.Key = null;
            this.extendedGridAccessLocks.Location = new System.Drawing.Point(0, 0);
            this.extendedGridAccessLocks.Name = "extendedGridAccessLocks";
            this.extendedGridAccessLocks.NameOfIdentifier = null;
            this.extendedGridAccessLocks.NameOfProgram = null;
            this.extendedGridAccessLocks.NameOfResult = null;
            this.extendedGridAccessLocks.NoDataPrompt = "Keine Sperreinträge vorhanden...";
            this.extendedGridAccessLocks.OwnerWorkItem = null;
            this.extendedGridAccessLocks.PrintTorderelIcon = false;
            this.extendedGridAccessLocks.PrintFooter = false;
            this.extendedGridAccessLocks.PrintHeader = false;
            this.extendedGridAccessLocks.PrintOrientationLandscape = false;
            this.extendedGridAccessLocks.ResetColumnCaption = true;
            this.extendedGridAccessLocks.SelectedValue = null;
            this.extendedGridAccessLocks.SimpleSearchProvider = null;
            this.extendedGridAccessLocks.Size = new System.Drawing.Size(792, 366);
            this.extendedGridAccessLocks.TabIndex = 0;
            this.extendedGridAccessLocks.UseDefaultColors = true;
            this.extendedGridAccessLocks.ValueMember = null;
            this.extendedGridAccessLocks.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.extendedGridAccessLocks_SelectionChanged);
            // 
            // buttonUnlock
            // 
            this.buttonUnlock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUnlock.BackColor = System.Drawing.SystemColors.Control;
            this.buttonUnlock.Location = new System.Drawing.Point(547, 7);
            this.buttonUnlock.Name = "buttonUnlock";
            this.buttonUnlock.Size = new System.Drawing.Size(75, 23);
            this.buttonUnlock.TabIndex = 1;
            this.buttonUnlock.Text = "Entsperren";
            this.buttonUnlock.UseVisualStyleBackColor = false;
            this.buttonUnlock.Click += new System.EventHandler(this.buttonUnlock_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Location = new System.Drawing.Point(628, 7);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(80, 23);
            this.buttonRefresh.TabIndex = 2;
            this.buttonRefresh.Text = "Aktualisieren";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.Location = new System.Drawing.Point(714, 7);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "Schließen";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // windowSmartPartInfo
            // 
            this.windowSmartPartInfo.AcceptButton = null;
            this.windowSmartPartInfo.CancelButton = null;
            this.windowSmartPartInfo.Description = "Sperren";
            this.windowSmartPartInfo.Icon = ((System.Drawing.Icon)(resources.GetObject("windowSmartPartInfo.Icon")));
            this.windowSmartPartInfo.Modal = true;
            this.windowSmartPartInfo.ShowIcon = false;
            this.windowSmartPartInfo.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.windowSmartPartInfo.Title = "Sperreinträge anzeigen";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.AddRange(new Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo[] {
            this.windowSmartPartInfo,
            this.smartPartInfo1});
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "Sperreinträge anzeigen";
            // 
            // DisplayAccessLocksView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Name = "DisplayAccessLocksView";
            this.Size = new System.Drawing.Size(792, 453);
            this.Load += new System.EventHandler(this.AccessLocksView_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonRefresh;
        private Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel transparentLabel1;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridAccessLocks;
        private Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel transparentLabelRefreshTime;
        private Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel transparentLabel3;
        private Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel transparentLabelDataPath;
        private Torderel.Framework.Windows.Forms.Visualizers.TransparentLabel transparentLabel2;
        private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private System.Windows.Forms.Button buttonUnlock;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

    }
}
