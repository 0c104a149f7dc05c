// Stands in for Torderel.PDFIntegration.TorderelPDFViewer (the maker's PDF viewer control) and
// TORDEREL.PDFIntegration.AxInterop.PDFParamMan (the ActiveX PDF parameter set chooser): plain stand-ins. The viewer
// checks the file and counts its pages and shows that, without drawing the pages (no PDF rasteriser is here); the
// chooser keeps the default parameter set, as no parameter set list is here to choose from.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Torderel.PDFIntegration.TorderelPDFViewer
{
    /// <summary>Shows a PDF file.</summary>
    public class TorderelPDFViewer : UserControl
    {
        private readonly Label info = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        /// <summary>Makes the viewer.</summary>
        public TorderelPDFViewer()
        {
            this.Controls.Add(this.info);
        }

        /// <summary>The number of pages of the open file, 0 when none is open.</summary>
        public int PDFPageCount { get; private set; }

        /// <summary>The error of the last open, 0 if there was none.</summary>
        public int ErrorCode { get; set; }

        /// <summary>Whether the main toolbar is shown.</summary>
        public bool ToolbarMain { get; set; }

        /// <summary>Whether the edit toolbar is shown.</summary>
        public bool ToolbarEdit { get; set; }

        /// <summary>Whether the page toolbar is shown.</summary>
        public bool ToolbarPage { get; set; }

        /// <summary>Whether the search toolbar is shown.</summary>
        public bool ToolbarSearch { get; set; }

        /// <summary>Whether the zoom toolbar is shown.</summary>
        public bool ToolbarZoom { get; set; }

        /// <summary>Opens the file; false with a message when it is missing or no PDF.</summary>
        public bool OpenPdfFile(string fileName, ref string message, bool show)
        {
            this.Close();
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                this.ErrorCode = 2;
                message = "Die Datei wurde nicht gefunden: " + fileName;
                return false;
            }

            string content = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(fileName));
            if (!content.StartsWith("%PDF", StringComparison.Ordinal))
            {
                this.ErrorCode = 3;
                message = "Die Datei ist kein PDF-Dokument: " + fileName;
                return false;
            }

            this.PDFPageCount = Math.Max(1, Regex.Matches(content, @"/Type\s*/Page(?![a-zA-Z])").Count);
            this.ErrorCode = 0;
            message = string.Empty;
            this.info.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}\n{1} Seite(n)\n(Die Seitenansicht ist hier nicht verfügbar.)", Path.GetFileName(fileName), this.PDFPageCount);
            this.info.Visible = show;
            return true;
        }

        /// <summary>Closes the open file.</summary>
        public void Close()
        {
            this.PDFPageCount = 0;
            this.info.Text = string.Empty;
        }
    }
}

namespace TORDEREL.PDFIntegration.AxInterop.PDFParamMan
{
    /// <summary>Lets the user choose a PDF parameter set.</summary>
    public class AxPDFParamMan : Control
    {
        private int selectedParamId;

        /// <summary>The parameter manager the sets come from.</summary>
        public void SetPDFParamManager(object paramManager)
        {
            this.ParamManager = paramManager;
        }

        internal object ParamManager { get; private set; }

        /// <summary>The set selected when the dialog opens.</summary>
        public void SetDefaultParamID(int paramId)
        {
            this.selectedParamId = paramId;
        }

        /// <summary>The selected set.</summary>
        public void GetSelectedParamID(out int paramId)
        {
            paramId = this.selectedParamId;
        }

        /// <summary>Shows the choice; with no parameter set list here the default stays selected.</summary>
        public void DisplayDialog(ref short displayFlags)
        {
            MessageBox.Show("Es sind keine PDF-Profile verfügbar; das voreingestellte Profil bleibt ausgewählt.", "PDF-Profil", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
