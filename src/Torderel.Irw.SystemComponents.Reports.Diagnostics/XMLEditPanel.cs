/*
 * Shows a report's XML as editable plain text, loaded either from a file or from the file that a
 * navigator's href resolves to. The navigator overload resolves the path, passes it to the file
 * overload and then keeps the href in m_href. The Save button hands that href and the edited text
 * to DiagnosticsWorkItem.PutIntoArchiv, while Save As writes the text to a file the user picks.
 * The other toolbar buttons work directly on the text box: cut, copy, paste, a well-formedness
 * check, and inserting text from a ServicesAsXML dialog.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

#endregion Using Directives

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public partial class XMLEditPanel : AuswertungenViewPanel
    {
        /// <summary>
        /// Key that Save passes to PutIntoArchiv. It holds the full path after a file refresh and
        /// the href after a navigator refresh.
        /// </summary>
        private string m_href;

        #region Construction

        public XMLEditPanel()
        {
            InitializeComponent();
        }

        #endregion Construction

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Initization

        protected override void OnInit()
        {
        }

        protected override void OnClear()
        {
            m_XmlTextBox.Text = "";
        }

        /// <summary>
        /// If reading fails, the error is traced and the text box keeps its previous text, though
        /// m_href already holds the new path.
        /// </summary>
        protected override void OnRefresh(FileInfo fi)
        {
            try
            {
                m_XmlTextBox.Enabled = true;
                m_href = fi.FullName;
                using (StreamReader sr = fi.OpenText())
                {
                    m_XmlTextBox.Text = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
            }
        }

        protected override void OnRefresh(Kernel.XPathNavigatorEx navi)
        {
            try
            {
                m_XmlTextBox.Enabled = true;

                // The node's own href attribute comes first, and the work item's current href is
                // the fallback. If both are empty, nothing is loaded.
                string href = navi.GetAttribute("href", "");
                if (string.IsNullOrEmpty(href))
                    href = DiagnosticsWorkItem.CurrentHRef;

                if (!string.IsNullOrEmpty(href))
                {
                    string path = ReportServer.GetReportFile(href);
                    OnRefresh(new FileInfo(path));
                    // This is set after the file overload runs, so a later save passes the href
                    // rather than the resolved full path.
                    m_href = href;
                }
            }
            catch (Exception ex)
            {
                Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
            }
        }

        #endregion Initization

        #region Event-Handler

        private void XmlTextBox_TextChanged(object sender, EventArgs e)
        {
            // Flags the sending control as modified in its Tag, which the context menu reads to
            // enable its save item.
            Control c = sender as Control;
            if (c == null)
                return;
            c.Tag = true;
            ToolbarStatus();
        }

        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            if (sender == null)
                return;

            // Only items whose text is "save" in any casing are changed. A Tag that was never set
            // counts as unmodified.
            foreach (ToolStripItem tsi in cms.Items)
            {
                if (tsi.Text.ToLower() == "save")
                    tsi.Enabled = (bool)(m_XmlTextBox.Tag ?? false);
            }
        }

        private void OuterXML_CheckedChanged(object sender, EventArgs e)
        {
            DoRefresh(DiagnosticsWorkItem.CurrentSelection);
        }

        #endregion Event-Handler

        private void ToolbarStatus()
        {
            // Save, Save As and Paste start disabled and stay that way while the text box is
            // disabled.
            saveToolStripButton.Enabled = false;
            m_SaveAstoolStripButton.Enabled = false;
            pasteToolStripButton.Enabled = false;
            if (!m_XmlTextBox.Enabled)
                return;

            IDataObject iData = Clipboard.GetDataObject();
            pasteToolStripButton.Enabled = false;
            // Paste is enabled if the box can paste at least one clipboard format; the OR keeps
            // any earlier match.
            foreach (string format in iData.GetFormats())
            {
                pasteToolStripButton.Enabled |= m_XmlTextBox.CanPaste(DataFormats.GetFormat(format));
            }
            saveToolStripButton.Enabled = true;
            m_SaveAstoolStripButton.Enabled = true;
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
           DiagnosticsWorkItem.PutIntoArchiv(m_href, m_XmlTextBox.Text);
        }

        private void m_SaveAstoolStripButton_Click(object sender, EventArgs e)
        {
            using (System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog())
            {
                // The file need not exist but its folder must, and the user is asked before a file
                // is created or overwritten.
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.CreatePrompt = true;
                dlg.DefaultExt = "xml";
                dlg.FileName = "geri";
                dlg.Filter = "XML-Datei (*.xml)|*.xml|Txt-Datei (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
                dlg.OverwritePrompt = true;
                dlg.RestoreDirectory = true;
                dlg.Title = "Speichern der XML-Datei";

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    using (System.IO.Stream fileStream = dlg.OpenFile())
                    {
                        using (TextWriter writer = new StreamWriter(fileStream))
                        {
                            writer.Write(m_XmlTextBox.Text);
                        }
                    }
                }
      
            }
        }


        private void cutToolStripButton_Click(object sender, EventArgs e)
        {
            m_XmlTextBox.Cut();
        }

        private void pasteToolStripButton_Click(object sender, EventArgs e)
        {
            m_XmlTextBox.Paste();
        }

        private void copyToolStripButton_Click(object sender, EventArgs e)
        {
            m_XmlTextBox.Copy();
        }

        private void m_CheckXMLToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Parsing into an XPathDocument only tests whether the XML is well-formed; the
                // document itself is thrown away.
                XPathDocument doc = new XPathDocument(new System.IO.StringReader(m_XmlTextBox.Text));
                MessageBox.Show(this, "Alles Ok", "Kein Fehler in XML",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (XmlException xe)
            {
                MessageBox.Show(this, xe.Message, "Fehler in XML",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Any failure while moving to the error position is ignored, since the message has
                // already been shown.
                try
                {
                    m_XmlTextBox.Select(
                        m_XmlTextBox.GetFirstCharIndexFromLine(xe.LineNumber - 1)
                        + xe.LinePosition - 1, 1);
                    m_XmlTextBox.ScrollToCaret();
                }
                catch { };
            }
        }

        private void m_toolStripButtonServiceasXML_Click(object sender, EventArgs e)
        {
            ServicesAsXML dlg = new ServicesAsXML();
            dlg.Workitem = DiagnosticsWorkItem;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog's text replaces the current selection, or is inserted at the caret
                // when nothing is selected.
                m_XmlTextBox.SelectedText = dlg.SerialInfo;
            }
        }
    }
}
