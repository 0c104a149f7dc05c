namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	partial class AuswertungenPage
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl m_TabControl;
		private System.Windows.Forms.TabPage m_TabPageEditXML;
		private System.Windows.Forms.TabPage m_TabPageEigenschaften;
		private System.Windows.Forms.TabPage m_TabPageJobControl;
		private System.Windows.Forms.TabPage m_TabPageXML;
		private System.Windows.Forms.TabPage m_TabPageRtf;
		private System.Windows.Forms.TabPage m_TabPageState;
		private System.Windows.Forms.TabPage m_TabPagePreview;
		private System.Windows.Forms.TabPage m_TabPagePreviewState;

		private void InitializeComponent()
		{
			this.m_TabControl = new System.Windows.Forms.TabControl();
			this.m_TabPageEditXML = new System.Windows.Forms.TabPage();
			this.m_TabPageEigenschaften = new System.Windows.Forms.TabPage();
			this.m_TabPageJobControl = new System.Windows.Forms.TabPage();
			this.m_TabPageXML = new System.Windows.Forms.TabPage();
			this.m_TabPageRtf = new System.Windows.Forms.TabPage();
			this.m_TabPageState = new System.Windows.Forms.TabPage();
			this.m_TabPagePreview = new System.Windows.Forms.TabPage();
			this.m_TabPagePreviewState = new System.Windows.Forms.TabPage();
			this.m_TabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_TabControl
			// 
			this.m_TabControl.Controls.Add(this.m_TabPageXML);
			this.m_TabControl.Controls.Add(this.m_TabPageEditXML);
			this.m_TabControl.Controls.Add(this.m_TabPageEigenschaften);
			this.m_TabControl.Controls.Add(this.m_TabPageJobControl);
			this.m_TabControl.Controls.Add(this.m_TabPageState);
			this.m_TabControl.Controls.Add(this.m_TabPageRtf);
			this.m_TabControl.Controls.Add(this.m_TabPagePreview);
			this.m_TabControl.Controls.Add(this.m_TabPagePreviewState);
			this.m_TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TabControl.Location = new System.Drawing.Point(0, 0);
			this.m_TabControl.Name = "m_TabControl";
			this.m_TabControl.SelectedIndex = 0;
			this.m_TabControl.Size = new System.Drawing.Size(554, 539);
			this.m_TabControl.TabIndex = 0;
			this.m_TabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.m_TabControl_Selected);
			this.m_TabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.m_TabControl_Deselected);
			// 
			// m_TabPageEditXML
			// 
			this.m_TabPageEditXML.Location = new System.Drawing.Point(4, 22);
			this.m_TabPageEditXML.Name = "m_TabPageEditXML";
			this.m_TabPageEditXML.Padding = new System.Windows.Forms.Padding(3);
			this.m_TabPageEditXML.Size = new System.Drawing.Size(546, 513);
			this.m_TabPageEditXML.TabIndex = 1;
			this.m_TabPageEditXML.Text = "Edit-XML";
			this.m_TabPageEditXML.UseVisualStyleBackColor = true;
			// 
			// m_TabPageEigenschaften
			// 
			this.m_TabPageEigenschaften.Location = new System.Drawing.Point(4, 22);
			this.m_TabPageEigenschaften.Name = "m_TabPageEigenschaften";
			this.m_TabPageEigenschaften.Padding = new System.Windows.Forms.Padding(3);
			this.m_TabPageEigenschaften.Size = new System.Drawing.Size(546, 513);
			this.m_TabPageEigenschaften.TabIndex = 2;
			this.m_TabPageEigenschaften.Text = "Eigenschaften";
			this.m_TabPageEigenschaften.UseVisualStyleBackColor = true;
			// 
			// m_TabPageJobControl
			// 
			this.m_TabPageJobControl.Location = new System.Drawing.Point(4, 22);
			this.m_TabPageJobControl.Name = "m_TabPageJobControl";
			this.m_TabPageJobControl.Padding = new System.Windows.Forms.Padding(3);
			this.m_TabPageJobControl.Size = new System.Drawing.Size(546, 513);
			this.m_TabPageJobControl.TabIndex = 3;
			this.m_TabPageJobControl.Text = "JobControl";
			this.m_TabPageJobControl.UseVisualStyleBackColor = true;
			// 
			// m_TabPageXML
			// 
			this.m_TabPageXML.Location = new System.Drawing.Point(4, 22);
			this.m_TabPageXML.Name = "m_TabPageXML";
			this.m_TabPageXML.Padding = new System.Windows.Forms.Padding(3);
			this.m_TabPageXML.Size = new System.Drawing.Size(546, 513);
			this.m_TabPageXML.TabIndex = 0;
			this.m_TabPageXML.Text = "XML";
			this.m_TabPageXML.UseVisualStyleBackColor = true;
			// 
			// m_TabPageRtf
			// 
			this.m_TabPageRtf.Location = new System.Drawing.Point(4, 22);
			this.m_TabPageRtf.Name = "m_TabPageRtf";
			this.m_TabPageRtf.Padding = new System.Windows.Forms.Padding(3);
			this.m_TabPageRtf.Size = new System.Drawing.Size(546, 513);
			this.m_TabPageRtf.TabIndex = 0;
			this.m_TabPageRtf.Text = "Rtf";
			this.m_TabPageRtf.UseVisualStyleBackColor = true;
			// 
			// m_TabPageState
			// 
			this.m_TabPageState.Location = new System.Drawing.Point(4, 22);
			this.m_TabPageState.Name = "m_TabPageState";
			this.m_TabPageState.Padding = new System.Windows.Forms.Padding(3);
			this.m_TabPageState.Size = new System.Drawing.Size(546, 513);
			this.m_TabPageState.TabIndex = 4;
			this.m_TabPageState.Text = "State";
			this.m_TabPageState.UseVisualStyleBackColor = true;
			// 
			// m_TabPagePreview
			// 
			this.m_TabPagePreview.Location = new System.Drawing.Point(4, 22);
			this.m_TabPagePreview.Name = "m_TabPagePreview";
			this.m_TabPagePreview.Padding = new System.Windows.Forms.Padding(3);
			this.m_TabPagePreview.Size = new System.Drawing.Size(546, 513);
			this.m_TabPagePreview.TabIndex = 5;
			this.m_TabPagePreview.Text = "Preview";
			this.m_TabPagePreview.UseVisualStyleBackColor = true;
			// 
			// m_TabPagePreviewState
			// 
			this.m_TabPagePreviewState.Location = new System.Drawing.Point(4, 22);
			this.m_TabPagePreviewState.Name = "m_TabPagePreviewState";
			this.m_TabPagePreviewState.Padding = new System.Windows.Forms.Padding(3);
			this.m_TabPagePreviewState.Size = new System.Drawing.Size(546, 513);
			this.m_TabPagePreviewState.TabIndex = 6;
			this.m_TabPagePreviewState.Text = "PreviewState";
			this.m_TabPagePreviewState.UseVisualStyleBackColor = true;
			// 
			// AuswertungenPage
			// 
			this.Controls.Add(this.m_TabControl);
			this.Name = "AuswertungenPage";
			this.Size = new System.Drawing.Size(554, 539);
			this.m_TabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
