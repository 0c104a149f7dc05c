/*
 * Renders the selected XML node as HTML in a WebBrowser by running it through an XSLT style sheet
 * embedded in the assembly. The "with variables" toggle decides whether the document keeps its
 * ResolveMode during the transform or is switched to None. Both the view and the Save XML button
 * restore the previous mode afterwards. If the browser is still loading when a result is ready,
 * the HTML waits in m_SaveStream until DocumentCompleted. Clearing and each navigator refresh
 * uncheck the toggle without starting a reload.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

using Torderel.Irw.SystemComponents.Reports.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public partial class XmlViewPanel : AuswertungenViewPanel
    {
        /// <summary>
        /// Set while the toggle is unchecked from code, so that its CheckedChanged handler does not
        /// start a second transform.
        /// </summary>
        private bool m_PrevendcheckedUpdate = false;
        /// <summary>
        /// Transformed HTML waiting for the browser to finish loading. DocumentCompleted uses it
        /// and resets it to null.
        /// </summary>
        private MemoryStream m_SaveStream;

        #region Construction

        public XmlViewPanel()
        {
            InitializeComponent();
        }

        #endregion Construction

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The browser is stopped before it is disposed, and the field is nulled so a second
            // Dispose skips it.
            if (m_WebBrowser != null)
            {
                m_WebBrowser.Stop();
                m_WebBrowser.Dispose();
                m_WebBrowser = null;
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Initization

        protected override void OnInit()
        {
            // Turns navigation on, overriding the designer setting, so that later DocumentText and
            // DocumentStream assignments can load. The empty text starts the first load.
            m_WebBrowser.AllowNavigation = true;
            m_WebBrowser.DocumentText = "";
        }

        protected override void OnClear()
        {
            this.UncheckWithVariablen();
            m_WebBrowser.DocumentText = "";
        }

        private void UncheckWithVariablen()
        {
            try
            {
                // The flag is reset in finally, so an exception cannot leave the toggle ignored
                // for good.
                m_PrevendcheckedUpdate = true;
                if (m_ToolStripButtonWithVariablen.Checked)
                {
                    m_ToolStripButtonWithVariablen.Checked = false;
                }
            }
            finally
            {
                m_PrevendcheckedUpdate = false;
            }
        }

        // Navigation
        protected override void OnRefresh(XPathNavigatorEx navi)
        {
            this.UncheckWithVariablen();
            SetDocumentXml(navi);
        }

        // File
        protected override void OnRefresh(FileInfo fileinfo)
        {
            // A file has nothing to transform, so the view is only cleared.
            this.OnClear();
        }

        #endregion Initization

        #region Event-Handler

        private void m_ToolStripButtonWithVariablen_CheckedChanged(object sender, EventArgs e)
        {
            if (m_PrevendcheckedUpdate)
                return;
            // If the selection is not an XPathNavigatorEx, navi is null and SetDocumentXml's catch
            // traces the resulting exception.
            this.SetDocumentXml(this.DiagnosticsWorkItem.CurrentSelection as XPathNavigatorEx);
        }

        public void SetDocumentXml(XPathNavigatorEx navi)
        {
            try
            {
                System.Reflection.Assembly assembly = this.GetType().Assembly;
                // The resource name is built from this type's namespace, so the style sheet has to
                // be embedded under that namespace plus Resources.
                Stream stream = assembly.GetManifestResourceStream(GetType().Namespace + @".Resources.XML2HTML.xslt");
                XmlReader rader = XmlReader.Create(stream);

                // Load the style sheet.
                XslCompiledTransform transform = new XslCompiledTransform();
                transform.Load(rader);

                MemoryStream fileStream = new MemoryStream();
                XmlWriter writer = XmlWriter.Create(fileStream);

                // Transform the file.
                XmlDocumentEx.ResolveModes oldResolveMode = navi.DocEx.ResolveMode; 
                // The mode is lowered only when the toggle is unchecked. The finally restores it
                // even if the transform throws, so the shared document never keeps the temporary
                // setting.
                try
                {
                    if (!m_ToolStripButtonWithVariablen.Checked)
                    {
                        navi.DocEx.ResolveMode = XmlDocumentEx.ResolveModes.None;
                    }
                    transform.Transform(navi.ReadSubtree(), writer);
                }
                finally
                {
                  navi.DocEx.ResolveMode = oldResolveMode; 
                }

                // Rewound so the browser reads the HTML from its start.
                fileStream.Position = 0;
                // While the browser is loading, the stream is held back and applied on
                // DocumentCompleted. A newer result replaces one that is still waiting.
                if (m_WebBrowser.ReadyState == WebBrowserReadyState.Complete)
                {
                    m_WebBrowser.DocumentStream = fileStream;
                }
                else
                {
                    m_SaveStream = fileStream;
                }
            }
            catch (Exception ex)
            {
                Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
            }
        }

        private void m_WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The waiting result is applied once, and clearing the field stops it from being
            // loaded again when that load completes.
            if (m_SaveStream != null)
            {
                m_WebBrowser.DocumentStream = m_SaveStream;
                m_SaveStream = null;
            }
        }

        private void m_WebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
        }

        private void m_ToolStripButtonSaveXML_Click(object sender, EventArgs e)
        {
            if (!(this.DiagnosticsWorkItem.CurrentSelection is XPathNavigatorEx))
                return;
            using (System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog())
            {
                dlg.CheckPathExists = true;
                dlg.CreatePrompt = true;
                dlg.DefaultExt = "xml";
                dlg.FileName = "Reports";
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
                            XPathNavigatorEx nav = this.DiagnosticsWorkItem.CurrentSelection as XPathNavigatorEx;
                            // Uses the same temporary ResolveMode switch as the view, so the saved
                            // OuterXml matches what the toggle shows.
                            XmlDocumentEx.ResolveModes oldResolveMode = nav.DocEx.ResolveMode;
                            try
                            {
                                if (!m_ToolStripButtonWithVariablen.Checked)
                                {
                                    nav.DocEx.ResolveMode = XmlDocumentEx.ResolveModes.None;
                                }
                                writer.Write(nav.OuterXml);
                            }
                            finally
                            {
                                nav.DocEx.ResolveMode = oldResolveMode; 
                            }
                        }
                    }
                }
      
            }
        }
        #endregion Event-Handler

    }
}
