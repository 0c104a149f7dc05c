namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    partial class XmlViewPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XmlViewPanel));
            this.m_WebBrowser = new System.Windows.Forms.WebBrowser();
            this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_ToolStripButtonWithVariablen = new System.Windows.Forms.ToolStripButton();
            this.m_ToolStripButtonSaveXML = new System.Windows.Forms.ToolStripButton();
            this.m_ToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WebBrowser
            // 
            this.m_WebBrowser.AllowNavigation = false;
            this.m_WebBrowser.AllowWebBrowserDrop = false;
            this.m_WebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_WebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.m_WebBrowser.Location = new System.Drawing.Point(0, 25);
            this.m_WebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.m_WebBrowser.Name = "m_WebBrowser";
            this.m_WebBrowser.ScriptErrorsSuppressed = true;
            this.m_WebBrowser.Size = new System.Drawing.Size(554, 514);
            this.m_WebBrowser.TabIndex = 0;
            this.m_WebBrowser.WebBrowserShortcutsEnabled = false;
            this.m_WebBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.m_WebBrowser_DocumentCompleted);
            this.m_WebBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.m_WebBrowser_Navigated);
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripButtonWithVariablen,
            this.m_ToolStripButtonSaveXML});
            this.m_ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_ToolStrip.Name = "m_ToolStrip";
            this.m_ToolStrip.Size = new System.Drawing.Size(554, 25);
            this.m_ToolStrip.TabIndex = 1;
            this.m_ToolStrip.Text = "toolStrip1";
            // 
            // m_ToolStripButtonWithVariablen
            // 
            this.m_ToolStripButtonWithVariablen.CheckOnClick = true;
            this.m_ToolStripButtonWithVariablen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonWithVariablen.Image = ((System.Drawing.Image)(resources.GetObject("m_ToolStripButtonWithVariablen.Image")));
            this.m_ToolStripButtonWithVariablen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ToolStripButtonWithVariablen.Name = "m_ToolStripButtonWithVariablen";
            this.m_ToolStripButtonWithVariablen.Size = new System.Drawing.Size(23, 22);
            this.m_ToolStripButtonWithVariablen.Text = "Mit Variablenauflösung";
            this.m_ToolStripButtonWithVariablen.ToolTipText = "Mit Variablenauflösung";
            this.m_ToolStripButtonWithVariablen.CheckedChanged += new System.EventHandler(this.m_ToolStripButtonWithVariablen_CheckedChanged);
            // 
            // m_ToolStripButtonSaveXML
            // 
            this.m_ToolStripButtonSaveXML.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonSaveXML.Image = global::Torderel.Irw.SystemComponents.Reports.Diagnostics.Properties.Resources.save_1_;
            this.m_ToolStripButtonSaveXML.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ToolStripButtonSaveXML.Name = "m_ToolStripButtonSaveXML";
            this.m_ToolStripButtonSaveXML.Size = new System.Drawing.Size(23, 22);
            this.m_ToolStripButtonSaveXML.Text = "Save XML";
            this.m_ToolStripButtonSaveXML.Click += new System.EventHandler(this.m_ToolStripButtonSaveXML_Click);
            // 
            // XmlViewPanel
            // 
            this.Controls.Add(this.m_WebBrowser);
            this.Controls.Add(this.m_ToolStrip);
            this.Name = "XmlViewPanel";
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.WebBrowser m_WebBrowser;
        private System.Windows.Forms.ToolStrip m_ToolStrip;
        private System.Windows.Forms.ToolStripButton m_ToolStripButtonWithVariablen;
        private System.Windows.Forms.ToolStripButton m_ToolStripButtonSaveXML;
    }
}
