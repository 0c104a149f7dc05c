/*
 * Renders an RTF document stored as XML in a rich text box. On a navigator refresh, XmlToRtf
 * reparses the inner XML of the work item's CurrentSelection and reads the upper-case flag from
 * the first DokInfo element. It then walks each RTF element recursively and appends output to the
 * shared _sRtfCode buffer, which SetDocumentXml assigns to the box's Rtf property. The element
 * name chooses the output: IF gives line break characters, T escaped text, K or NAME raw or
 * hex-encoded field data, and G a braced group. File refreshes only clear the box.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public class RtfViewPanel : AuswertungenViewPanel
    {
        /// <summary>
        /// Output buffer shared by every recursive call; XmlToRtf empties it before each
        /// conversion.
        /// </summary>
        private StringBuilder _sRtfCode = new StringBuilder();
        /// <summary>
        /// Reset per conversion and set only when the first DokInfo has GrossSchreibung="1";
        /// KonvertierSonderzeichen then upper-cases text.
        /// </summary>
        private bool _bGrossSchreibung = false;
        private IContainer components;
        private ToolStrip m_ToolStrip;
        private ToolStripButton m_ToolStripButtonSaveXML;
        private ExtendedRichTextBox m_RtfBrowser;

        public RtfViewPanel()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (m_RtfBrowser != null)
            {
                m_RtfBrowser.Dispose();
                m_RtfBrowser = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnInit()
        {
            // The base OnCreateControl calls this and then, if a work item is set, DoRefresh,
            // whose OnClear empties the text again, so the placeholder stays only without a work
            // item.
            m_RtfBrowser.Text = "InitText";
        }

        protected override void OnClear()
        {
            m_RtfBrowser.Text = "";
        }

        protected override void OnRefresh(XPathNavigatorEx navi)
        {
            // Daten aus der Navigation holen und anzeigen
            SetDocumentXml(navi);
        }

        protected override void OnRefresh(System.IO.FileInfo fileinfo)
        {
            OnClear();
        }

        /// <summary>
        /// The navi argument is not read: XmlToRtf casts DiagnosticsWorkItem.CurrentSelection to
        /// XPathNavigatorEx, so a missing work item or another selection type throws.
        /// </summary>
        public void SetDocumentXml(XPathNavigatorEx navi)
        {
            XmlToRtf();
            // Assigning Rtf parses the built string; text the rich text box cannot parse as RTF
            // throws ArgumentException, which DoRefresh traces.
            m_RtfBrowser.Rtf = _sRtfCode.ToString();
        }

        private void m_ToolStripButtonSaveXML_Click(object sender, EventArgs e)
        {
            TestAsposeKonvertierung();
        }

        private void TestAsposeKonvertierung()
        {
        }

        // XML-Rtf, in das RichTextBox-Kontrol konvertieren.
        private void XmlToRtf()
        {
            XmlDocument spXmlDoc = new XmlDocument();
            spXmlDoc.LoadXml(((XPathNavigatorEx)DiagnosticsWorkItem.CurrentSelection).InnerXml);

            // Initialize
            _sRtfCode.Clear();
            _bGrossSchreibung = false;

            // The search covers the whole document, and the XmlNodeList indexer returns null for
            // an empty list, so only the first DokInfo counts and its absence leaves the flag
            // false.
            XmlNodeList navDokInfoNodes = spXmlDoc.GetElementsByTagName("DokInfo");

            if (navDokInfoNodes[0] != null)
            {
                XmlAttributeCollection atr = navDokInfoNodes[0].Attributes;
                if (atr != null && atr["GrossSchreibung"] != null && atr["GrossSchreibung"].Value == "1")
                {
                    _bGrossSchreibung = true;
                }
            }

            var iter = spXmlDoc.GetElementsByTagName("RTF");

            foreach (XmlNode spXmlNode in iter)
            {
                XmlChildsAufloesen(spXmlNode);
            }


        }

        /// <summary>
        /// Rekusive Abarbeitung im DOM
        /// </summary>
        /// <param name="spXmlNode">Aktueller Knoten im DOM</param>
        private void XmlChildsAufloesen(XmlNode spXmlNode)
        {
            // Merker ob } in den Hauptcode geschrieben werden soll.
            bool bKlammerZu = false;

            // Only G and RTF elements are descended into; for every other element only the value
            // of its first child is used.
            try
            {
                string sWriteText = "";
                // If the first child is an element rather than text, its Value is null; a T node
                // then throws in KonvertierSonderzeichen and the catch below reports it.
                if (spXmlNode.FirstChild != null)
                {
                    sWriteText = spXmlNode.FirstChild.Value;
                }

                // IF
                if (spXmlNode.Name == "IF")
                {
                    // "t" also appends a line feed; any value not listed appends nothing.
                    if (sWriteText == "r")
                    {
                        // Einfacher return
                        _sRtfCode.Append('\r');
                    }
                    else if (sWriteText == "n")
                    {
                        // Einfacher return
                        _sRtfCode.Append('\n');
                    }
                    else if (sWriteText == "t")
                    {
                        _sRtfCode.Append('\n');
                    }
                    else if (sWriteText == "rn")
                    {
                        // Zeilenumbruch, ohne diesen wird das erste LF gefressen
                        _sRtfCode.Append("\r\n");
                    }
                }
                // T
                else if (spXmlNode.Name == "T")
                {
                    // Umlaute konvertieren
                    sWriteText = KonvertierSonderzeichen(sWriteText);

                    // An empty text still contributes one space to the output.
                    if (sWriteText == "")
                        sWriteText = " ";

                    foreach (char cNewValue in sWriteText)
                    {
                        _sRtfCode.Append(cNewValue);
                    }
                }
                // K und NAME (NAME für alte Vorlagen)
                else if ((spXmlNode.Name == "NAME") || (spXmlNode.Name == "K"))
                {
                    // Conversion wegen RTF-Issue
                    if ((spXmlNode.Attributes != null) && (spXmlNode.Attributes["Typ"] != null) && (spXmlNode.Attributes["Typ"].Value == "Fielddata"))
                    {
                        // Field data becomes two hex digits per character, e.g. "Ab" gives
                        // 'A'=65=0x41 and 'b'=98=0x62, so "4162".
                        String hexString = ChangeAsciiToHex(sWriteText);
                        foreach (char c in hexString)
                            _sRtfCode.Append(c);
                    }
                    else
                    {
                        foreach (char c in sWriteText)
                            _sRtfCode.Append(c);
                    }
                }
                // Gruppierung
                else if (spXmlNode.Name == "G")
                {
                    // The matching brace is appended after the children, even if one of them
                    // failed, because each child catches its own exceptions.
                    _sRtfCode.Append("{");
                    bKlammerZu = true;
                }

                if ((spXmlNode.Name == "G") || (spXmlNode.Name == "RTF"))
                {
                    // Childnodes abarbeiten
                    foreach (XmlNode child in spXmlNode.ChildNodes)
                    {
                        XmlChildsAufloesen(child);
                    }
                }
                if (bKlammerZu)
                {
                    _sRtfCode.Append("}");
                }
            }
            catch (Exception ex)
            {
                // Errors are shown per node and the walk goes on with the siblings, so a partly
                // built RTF string can still be displayed.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Line control characters become RTF control words with a trailing space as delimiter. In
        /// upper-case mode ß is replaced before ToUpper, and the control words are lowered again
        /// afterwards because ToUpper also caught them: "a\tb" becomes "a\tab b", then "A\TAB B",
        /// then "A\tab B".
        /// </summary>
        private string KonvertierSonderzeichen(string strInString)
        {

            char[] arChars = strInString.ToCharArray();

            string sWriteText = strInString;

            sWriteText = sWriteText.Replace("\t", "\\tab ");
            sWriteText = sWriteText.Replace("\n", "\\par ");
            sWriteText = sWriteText.Replace("\x0B", "\\line ");        // LB oder auch VT

            if (_bGrossSchreibung)
            {
                sWriteText = sWriteText.Replace("ß", "SS");
                sWriteText = sWriteText.Replace("\\'DF", "SS");
                sWriteText = sWriteText.ToUpper();
                sWriteText = sWriteText.Replace("\\PAR", "\\par");
                sWriteText = sWriteText.Replace("\\TAB", "\\tab");
                sWriteText = sWriteText.Replace("\\LINE", "\\line");
            }

            // ä,ü,ö  ÄÜÖ
            sWriteText = sWriteText.Replace("Ã„", "\\'c4");
            sWriteText = sWriteText.Replace("Ã¤", "\\'e4");
            sWriteText = sWriteText.Replace("Ã–", "\\'d6");
            sWriteText = sWriteText.Replace("Ã¶", "\\'f6");
            sWriteText = sWriteText.Replace("Ã\u009C", "\\'dc");
            sWriteText = sWriteText.Replace("Ã¼", "\\'fc");
            sWriteText = sWriteText.Replace("Ã\u009F", "\\'df");
            sWriteText = sWriteText.Replace("Â§", "\\'a7");

            return sWriteText;
        }

        /// <summary>
        /// Only the low byte of each character is encoded, so a character above 0xFF loses its high
        /// bits, e.g. U+20AC gives "AC". An empty input returns "".
        /// </summary>
        private string ChangeAsciiToHex(string asciiData)
        {

            string hexData = "";

            foreach (char letter in asciiData)
            {

                // Get the integer value of the character.
                int value = Convert.ToInt32(letter);

                int firstValue = (value & 0xF0) / 16;

                string hex1 = String.Format("{0:X}", firstValue);

                int secondValue = value & 0xF;

                string hex2 = String.Format("{0:X}", secondValue);

                hexData += hex1[0];

                hexData += hex2[0];

            }

            return hexData;

        }

        /// <summary>
        /// The text box is added before the tool strip, so the tool strip, last in the control
        /// collection, is docked first at the top and the Fill text box takes the remaining area.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_ToolStripButtonSaveXML = new System.Windows.Forms.ToolStripButton();
            this.m_RtfBrowser = new Torderel.Framework.Windows.Controls.ExtendedRichTextBox();
            this.m_ToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripButtonSaveXML});
            this.m_ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_ToolStrip.Name = "m_ToolStrip";
            this.m_ToolStrip.Size = new System.Drawing.Size(554, 25);
            this.m_ToolStrip.TabIndex = 1;
            this.m_ToolStrip.Text = "toolStrip1";
            // 
            // m_ToolStripButtonSaveXML
            // 
            this.m_ToolStripButtonSaveXML.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonSaveXML.Image = global::Torderel.Irw.SystemComponents.Reports.Diagnostics.Properties.Resources.save_1_;
            this.m_ToolStripButtonSaveXML.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ToolStripButtonSaveXML.Name = "m_ToolStripButtonSaveXML";
            this.m_ToolStripButtonSaveXML.Size = new System.Drawing.Size(23, 22);
            this.m_ToolStripButtonSaveXML.Text = "Save Rtf";
            this.m_ToolStripButtonSaveXML.Click += new System.EventHandler(this.m_ToolStripButtonSaveXML_Click);
            // 
            // m_RtfBrowser
            // 
            this.m_RtfBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RtfBrowser.Location = new System.Drawing.Point(0, 25);
            this.m_RtfBrowser.Name = "m_RtfBrowser";
            this.m_RtfBrowser.Size = new System.Drawing.Size(554, 514);
            this.m_RtfBrowser.TabIndex = 2;
            this.m_RtfBrowser.Text = "";
            // 
            // RtfViewPanel
            // 
            this.Controls.Add(this.m_RtfBrowser);
            this.Controls.Add(this.m_ToolStrip);
            this.Name = "RtfViewPanel";
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
