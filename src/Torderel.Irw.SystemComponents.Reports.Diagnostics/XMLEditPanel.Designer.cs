namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    partial class XMLEditPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XMLEditPanel));
            this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_SaveAstoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.pasteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_CheckXMLToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_XmlTextBox = new System.Windows.Forms.RichTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_toolStripButtonServiceasXML = new System.Windows.Forms.ToolStripButton();
            this.m_ToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.saveToolStripButton,
            this.m_SaveAstoolStripButton,
            this.toolStripSeparator,
            this.cutToolStripButton,
            this.copyToolStripButton,
            this.pasteToolStripButton,
            this.toolStripSeparator1,
            this.m_CheckXMLToolStripButton,
            this.toolStripSeparator2,
            this.m_toolStripButtonServiceasXML});
            this.m_ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_ToolStrip.Name = "m_ToolStrip";
            this.m_ToolStrip.Size = new System.Drawing.Size(554, 25);
            this.m_ToolStrip.TabIndex = 0;
            this.m_ToolStrip.Text = "toolStrip1";
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newToolStripButton.Enabled = false;
            this.newToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripButton.Image")));
            this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.newToolStripButton.Text = "&New";
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveToolStripButton.Text = "&Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // m_SaveAstoolStripButton
            // 
            this.m_SaveAstoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_SaveAstoolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_SaveAstoolStripButton.Image")));
            this.m_SaveAstoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_SaveAstoolStripButton.Name = "m_SaveAstoolStripButton";
            this.m_SaveAstoolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_SaveAstoolStripButton.Text = "Save As...";
            this.m_SaveAstoolStripButton.Click += new System.EventHandler(this.m_SaveAstoolStripButton_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // cutToolStripButton
            // 
            this.cutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cutToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripButton.Image")));
            this.cutToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cutToolStripButton.Name = "cutToolStripButton";
            this.cutToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.cutToolStripButton.Text = "C&ut";
            this.cutToolStripButton.Click += new System.EventHandler(this.cutToolStripButton_Click);
            // 
            // copyToolStripButton
            // 
            this.copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripButton.Image")));
            this.copyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.copyToolStripButton.Text = "&Copy";
            this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripButton_Click);
            // 
            // pasteToolStripButton
            // 
            this.pasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pasteToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripButton.Image")));
            this.pasteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteToolStripButton.Name = "pasteToolStripButton";
            this.pasteToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.pasteToolStripButton.Text = "&Paste";
            this.pasteToolStripButton.Click += new System.EventHandler(this.pasteToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_CheckXMLToolStripButton
            // 
            this.m_CheckXMLToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_CheckXMLToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_CheckXMLToolStripButton.Image")));
            this.m_CheckXMLToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_CheckXMLToolStripButton.Name = "m_CheckXMLToolStripButton";
            this.m_CheckXMLToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_CheckXMLToolStripButton.Text = "Check XML";
            this.m_CheckXMLToolStripButton.ToolTipText = "XML-Datei überprüfen";
            this.m_CheckXMLToolStripButton.Click += new System.EventHandler(this.m_CheckXMLToolStripButton_Click);
            // 
            // m_XmlTextBox
            // 
            this.m_XmlTextBox.AcceptsTab = true;
            this.m_XmlTextBox.AutoWordSelection = true;
            this.m_XmlTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_XmlTextBox.EnableAutoDragDrop = true;
            this.m_XmlTextBox.HideSelection = false;
            this.m_XmlTextBox.Location = new System.Drawing.Point(0, 25);
            this.m_XmlTextBox.Name = "m_XmlTextBox";
            this.m_XmlTextBox.Size = new System.Drawing.Size(554, 514);
            this.m_XmlTextBox.TabIndex = 1;
            this.m_XmlTextBox.Text = "";
            this.m_XmlTextBox.WordWrap = false;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_toolStripButtonServiceasXML
            // 
            this.m_toolStripButtonServiceasXML.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolStripButtonServiceasXML.Image = ((System.Drawing.Image)(resources.GetObject("m_toolStripButtonServiceasXML.Image")));
            this.m_toolStripButtonServiceasXML.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_toolStripButtonServiceasXML.Name = "m_toolStripButtonServiceasXML";
            this.m_toolStripButtonServiceasXML.Size = new System.Drawing.Size(23, 22);
            this.m_toolStripButtonServiceasXML.Text = "Service als XML";
            this.m_toolStripButtonServiceasXML.ToolTipText = "Daten-Service als XML einfügen";
            this.m_toolStripButtonServiceasXML.Click += new System.EventHandler(this.m_toolStripButtonServiceasXML_Click);
            // 
            // XMLEditPanel
            // 
            this.Controls.Add(this.m_XmlTextBox);
            this.Controls.Add(this.m_ToolStrip);
            this.Name = "XMLEditPanel";
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip m_ToolStrip;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripButton cutToolStripButton;
        private System.Windows.Forms.ToolStripButton copyToolStripButton;
        private System.Windows.Forms.ToolStripButton pasteToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.RichTextBox m_XmlTextBox;
        private System.Windows.Forms.ToolStripButton m_SaveAstoolStripButton;
        private System.Windows.Forms.ToolStripButton m_CheckXMLToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonServiceasXML;
    }
}
