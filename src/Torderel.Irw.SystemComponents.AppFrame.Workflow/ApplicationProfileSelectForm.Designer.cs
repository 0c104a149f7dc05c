namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	partial class ApplicationProfileSelectForm
	{
	    private System.ComponentModel.IContainer components;

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing && components != null)
	        {
	            components.Dispose();
	        }
	        base.Dispose(disposing);
	    }

	    /// <summary>
	    /// Designer-Unterstützung - Auslassen!
	    /// </summary>
	    void InitializeComponent()
	    {
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationProfileSelectForm));
	        this.splitContainer1 = new System.Windows.Forms.SplitContainer();
	        this.splitContainer2 = new System.Windows.Forms.SplitContainer();
	        this.listViewApplicationProfiles = new System.Windows.Forms.ListView();
	        this.textBoxDetails = new System.Windows.Forms.TextBox();
	        this.buttonCancel = new System.Windows.Forms.Button();
	        this.buttonOK = new System.Windows.Forms.Button();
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
	        this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
	        this.splitContainer1.IsSplitterFixed = true;
	        this.splitContainer1.Location = new System.Drawing.Point(0, 0);
	        this.splitContainer1.Name = "splitContainer1";
	        this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
	        // 
	        // splitContainer1.Panel1
	        // 
	        this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
	        // 
	        // splitContainer1.Panel2
	        // 
	        this.splitContainer1.Panel2.Controls.Add(this.buttonCancel);
	        this.splitContainer1.Panel2.Controls.Add(this.buttonOK);
	        this.splitContainer1.Size = new System.Drawing.Size(927, 381);
	        this.splitContainer1.SplitterDistance = 350;
	        this.splitContainer1.SplitterWidth = 1;
	        this.splitContainer1.TabIndex = 0;
	        // 
	        // splitContainer2
	        // 
	        this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.splitContainer2.Location = new System.Drawing.Point(0, 0);
	        this.splitContainer2.Name = "splitContainer2";
	        // 
	        // splitContainer2.Panel1
	        // 
	        this.splitContainer2.Panel1.Controls.Add(this.listViewApplicationProfiles);
	        // 
	        // splitContainer2.Panel2
	        // 
	        this.splitContainer2.Panel2.Controls.Add(this.textBoxDetails);
	        this.splitContainer2.Size = new System.Drawing.Size(927, 350);
	        this.splitContainer2.SplitterDistance = 695;
	        this.splitContainer2.TabIndex = 0;
	        // 
	        // listViewApplicationProfiles
	        // 
	        this.listViewApplicationProfiles.AllowColumnReorder = true;
	        this.listViewApplicationProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.listViewApplicationProfiles.FullRowSelect = true;
	        this.listViewApplicationProfiles.HideSelection = false;
	        this.listViewApplicationProfiles.Location = new System.Drawing.Point(0, 0);
	        this.listViewApplicationProfiles.MultiSelect = false;
	        this.listViewApplicationProfiles.Name = "listViewApplicationProfiles";
	        this.listViewApplicationProfiles.ShowItemToolTips = true;
	        this.listViewApplicationProfiles.Size = new System.Drawing.Size(695, 350);
	        this.listViewApplicationProfiles.TabIndex = 1;
	        this.listViewApplicationProfiles.UseCompatibleStateImageBehavior = false;
	        this.listViewApplicationProfiles.View = System.Windows.Forms.View.Details;
	        this.listViewApplicationProfiles.DoubleClick += new System.EventHandler(this.ListViewApplicationProfilesDoubleClick);
	        this.listViewApplicationProfiles.SelectedIndexChanged += new System.EventHandler(this.ListViewApplicationProfilesSelectedIndexChanged);
	        // 
	        // textBoxDetails
	        // 
	        this.textBoxDetails.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.textBoxDetails.Location = new System.Drawing.Point(0, 0);
	        this.textBoxDetails.Multiline = true;
	        this.textBoxDetails.Name = "textBoxDetails";
	        this.textBoxDetails.ReadOnly = true;
	        this.textBoxDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
	        this.textBoxDetails.Size = new System.Drawing.Size(228, 350);
	        this.textBoxDetails.TabIndex = 0;
	        // 
	        // buttonCancel
	        // 
	        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	        this.buttonCancel.Location = new System.Drawing.Point(93, 5);
	        this.buttonCancel.Name = "buttonCancel";
	        this.buttonCancel.Size = new System.Drawing.Size(75, 23);
	        this.buttonCancel.TabIndex = 1;
	        this.buttonCancel.Text = "Abbrechen";
	        this.buttonCancel.UseVisualStyleBackColor = false;
	        this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
	        // 
	        // buttonOK
	        // 
	        this.buttonOK.Location = new System.Drawing.Point(12, 5);
	        this.buttonOK.Name = "buttonOK";
	        this.buttonOK.Size = new System.Drawing.Size(75, 23);
	        this.buttonOK.TabIndex = 0;
	        this.buttonOK.Text = "OK";
	        this.buttonOK.UseVisualStyleBackColor = false;
	        this.buttonOK.Click += new System.EventHandler(this.ButtonOkClick);
	        // 
	        // ApplicationProfileSelectForm
	        // 
	        this.AcceptButton = this.buttonOK;
	        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        this.CancelButton = this.buttonCancel;
	        this.ClientSize = new System.Drawing.Size(927, 381);
	        this.Controls.Add(this.splitContainer1);
	        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
	        this.MaximizeBox = false;
	        this.MinimizeBox = false;
	        this.Name = "ApplicationProfileSelectForm";
	        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
	        this.Text = "IRW Application Profiles";
	        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ApplicationProfileSelectFormFormClosing);
	        this.Load += new System.EventHandler(this.ApplicationProfileSelectFormLoad);
	        this.splitContainer1.Panel1.ResumeLayout(false);
	        this.splitContainer1.Panel2.ResumeLayout(false);
	        this.splitContainer1.ResumeLayout(false);
	        this.splitContainer2.Panel1.ResumeLayout(false);
	        this.splitContainer2.Panel2.ResumeLayout(false);
	        this.splitContainer2.Panel2.PerformLayout();
	        this.splitContainer2.ResumeLayout(false);
	        this.ResumeLayout(false);
	    }
	    private System.Windows.Forms.SplitContainer splitContainer1;
	    private System.Windows.Forms.Button buttonOK;
	    private System.Windows.Forms.SplitContainer splitContainer2;
	    private System.Windows.Forms.ListView listViewApplicationProfiles;
	    private System.Windows.Forms.TextBox textBoxDetails;
	    private System.Windows.Forms.Button buttonCancel;
	}
}
