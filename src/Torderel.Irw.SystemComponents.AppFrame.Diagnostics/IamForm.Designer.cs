using System;
using System.Windows.Forms;

using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    partial class IamForm : Form
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IamForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelIdentity = new System.Windows.Forms.Label();
            this.comboBoxAuthorizations = new System.Windows.Forms.ComboBox();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.extendedGridAuthorizations = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.richTextBoxAuthorizationEntry = new System.Windows.Forms.RichTextBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonViewSecurityManager = new System.Windows.Forms.Button();
            this.buttonViewPrincipal = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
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
            this.splitContainer1.Panel1.Controls.Add(this.labelIdentity);
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxAuthorizations);
            this.splitContainer1.Panel1.Controls.Add(this.labelWelcome);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(792, 453);
            this.splitContainer1.SplitterDistance = 57;
            this.splitContainer1.TabIndex = 0;
            // 
            // labelIdentity
            // 
            this.labelIdentity.AutoSize = true;
            this.labelIdentity.Location = new System.Drawing.Point(12, 35);
            this.labelIdentity.Name = "labelIdentity";
            this.labelIdentity.Size = new System.Drawing.Size(63, 13);
            this.labelIdentity.TabIndex = 2;
            this.labelIdentity.Text = "labelIdentity";
            // 
            // comboBoxAuthorizations
            // 
            this.comboBoxAuthorizations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAuthorizations.FormattingEnabled = true;
            this.comboBoxAuthorizations.Location = new System.Drawing.Point(12, 6);
            this.comboBoxAuthorizations.Name = "comboBoxAuthorizations";
            this.comboBoxAuthorizations.Size = new System.Drawing.Size(151, 21);
            this.comboBoxAuthorizations.TabIndex = 1;
            this.comboBoxAuthorizations.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAuthorizationsSelectedIndexChanged);
            // 
            // labelWelcome
            // 
            this.labelWelcome.AutoSize = true;
            this.labelWelcome.Location = new System.Drawing.Point(179, 9);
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
            this.splitContainer2.Panel2.Controls.Add(this.buttonViewPrincipal);
            this.splitContainer2.Panel2.Controls.Add(this.buttonViewSecurityManager);
            this.splitContainer2.Panel2.Controls.Add(this.buttonRefresh);
            this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer2.Size = new System.Drawing.Size(792, 392);
            this.splitContainer2.SplitterDistance = 347;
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
            this.splitContainer3.Panel1.Controls.Add(this.extendedGridAuthorizations);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.richTextBoxAuthorizationEntry);
            this.splitContainer3.Size = new System.Drawing.Size(792, 347);
            this.splitContainer3.SplitterDistance = 407;
            this.splitContainer3.TabIndex = 0;
            // 
            // extendedGridAuthorizations
            // 
            this.extendedGridAuthorizations.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.None;
            this.extendedGridAuthorizations.BodyContextMenuKey = null;
            this.extendedGridAuthorizations.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Manual;
            this.extendedGridAuthorizations.ColumnKeysToPrint = ((System.Collections.Generic.IList<string>)(resources.GetObject("extendedGridAuthorizations.ColumnKeysToPrint")));
            this.extendedGridAuthorizations.CommandBarHost = null;
            this.extendedGridAuthorizations.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.AppendDataSet;
            this.extendedGridAuthorizations.DefaultSettingsContextKey = null;
            this.extendedGridAuthorizations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridAuthorizations.FilterVisible = true;
            this.extendedGridAuthorizations.GridSettingsChanged = true;
            this.extendedGridAuthorizations.GroupByBoxVisible = true;
            this.extendedGridAuthorizations.GroupByRowContextMenuKey = null;
            this.extendedGridAuthorizations.HeaderContextMenuKey = null;
            this.extendedGridAuthorizations.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.ColumnsAndGroups;
            this.extendedGridAuthorizations.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridAuthorizations.Key = null;
            this.extendedGridAuthorizations.Location = new System.Drawing.Point(0, 0);
            this.extendedGridAuthorizations.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.UIOptions;
            this.extendedGridAuthorizations.MouseHoverEffectRows = true;
            this.extendedGridAuthorizations.Name = "extendedGridAuthorizations";
            this.extendedGridAuthorizations.NameOfIdentifier = null;
            this.extendedGridAuthorizations.NameOfProgram = null;
            this.extendedGridAuthorizations.NameOfResult = null;
            this.extendedGridAuthorizations.NoDataPrompt = "null";
            this.extendedGridAuthorizations.OwnerWorkItem = null;
            this.extendedGridAuthorizations.PrintTorderelIcon = false;
            this.extendedGridAuthorizations.PrintFooter = false;
            this.extendedGridAuthorizations.PrintHeader = false;
            this.extendedGridAuthorizations.PrintOrientationLandscape = false;
            this.extendedGridAuthorizations.ResetColumnCaption = true;
            this.extendedGridAuthorizations.SelectedValue = null;
            this.extendedGridAuthorizations.SimpleSearchProvider = null;
            this.extendedGridAuthorizations.SingleBand = true;
            this.extendedGridAuthorizations.Size = new System.Drawing.Size(407, 347);
            this.extendedGridAuthorizations.TabIndex = 3;
            this.extendedGridAuthorizations.UseDefaultColors = true;
            this.extendedGridAuthorizations.ValueMember = null;
            this.extendedGridAuthorizations.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridAuthorizationsSelectionChanged);
            // 
            // richTextBoxAuthorizationEntry
            // 
            this.richTextBoxAuthorizationEntry.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.richTextBoxAuthorizationEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxAuthorizationEntry.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxAuthorizationEntry.Name = "richTextBoxAuthorizationEntry";
            this.richTextBoxAuthorizationEntry.Size = new System.Drawing.Size(381, 347);
            this.richTextBoxAuthorizationEntry.TabIndex = 0;
            this.richTextBoxAuthorizationEntry.Text = "";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.Location = new System.Drawing.Point(108, 8);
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
            // buttonViewSecurityManager
            // 
            this.buttonViewSecurityManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonViewSecurityManager.BackColor = System.Drawing.SystemColors.Control;
            this.buttonViewSecurityManager.Location = new System.Drawing.Point(596, 9);
            this.buttonViewSecurityManager.Name = "buttonViewSecurityManager";
            this.buttonViewSecurityManager.Size = new System.Drawing.Size(90, 23);
            this.buttonViewSecurityManager.TabIndex = 4;
            this.buttonViewSecurityManager.Text = "SecManager";
            this.buttonViewSecurityManager.UseVisualStyleBackColor = false;
            this.buttonViewSecurityManager.Click += new System.EventHandler(this.ButtonViewSecurityManagerClick);
            // 
            // buttonViewPrincipal
            // 
            this.buttonViewPrincipal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonViewPrincipal.BackColor = System.Drawing.SystemColors.Control;
            this.buttonViewPrincipal.Location = new System.Drawing.Point(692, 9);
            this.buttonViewPrincipal.Name = "buttonViewPrincipal";
            this.buttonViewPrincipal.Size = new System.Drawing.Size(88, 23);
            this.buttonViewPrincipal.TabIndex = 5;
            this.buttonViewPrincipal.Text = "CurPrincipal";
            this.buttonViewPrincipal.UseVisualStyleBackColor = false;
            this.buttonViewPrincipal.Click += new System.EventHandler(this.ButtonViewPrincipalClick);
            // 
            // IamForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.ClientSize = new System.Drawing.Size(792, 453);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "IamForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - IAM Locks";
            this.Load += new System.EventHandler(this.IamFormLoad);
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
            this.ResumeLayout(false);
        }

        #region InstanceField
        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Button buttonClose;
        private Button buttonRefresh;
        private Label labelWelcome;
        private SplitContainer splitContainer3;
        private ExtendedGrid extendedGridAuthorizations;
        private ComboBox comboBoxAuthorizations;
        private RichTextBox richTextBoxAuthorizationEntry;
        private Label labelIdentity;
        private Button buttonViewPrincipal;
        private Button buttonViewSecurityManager;
        #endregion
    }
}
