// The print service's PDF parameter manager (OlePrintService.GetPDFParamManager): the PDF parameter sets a PDF output
// of the service is made with, each with its display (name, owner), its security settings and its page settings. Its
// callers cast it and its sets to interfaces they declare themselves (IPDFParamManager, IPDFParamset, IPDFParamDisplay
// of the program's PDFDirectorInterop.cs), so they are handed out as dispatch objects (see DispatchProxy in Printer.cs). The manager keeps its sets
// for the process: a set asked for by its ID is made with the plain values (not protected, 300 dpi) the first time and
// kept, SetParamSet writes a changed set back. The service writes its PDFs with its own PDF tool (DvbsPrintSrv.cs), no
// PDF printer driver is installed: PDFTool is none, as PDFToolInfoClass finds no tool.
using System;
using System.Collections.Generic;
using System.Globalization;
using TORDEREL.PDFIntegration.Interop.PDFDirectorBase;

namespace TORDEREL.DruckService.Interop.DVBSPrintSrv
{
    /// <summary>The PDF parameter manager of the print service (one for the process).</summary>
    public class PdfParamManager
    {
        private static readonly PdfParamManager s_Instance = new PdfParamManager();

        private readonly Dictionary<int, PdfParamSet> m_Sets = new Dictionary<int, PdfParamSet>();

        private string m_Owner = "torderel";

        /// <summary>The manager as the print service hands it out: a dispatch object.</summary>
        internal static object Dispatch
        {
            get { return DispatchProxy.Create(s_Instance); }
        }

        /// <summary>The PDF tool the sets are made for: none (the service's own PDF output needs no tool).</summary>
        public int PDFTool { get; set; }

        /// <summary>Opens the parameter sets of an owner: sets made from now on belong to it.</summary>
        public void Init(string owner, string path)
        {
            lock (m_Sets)
            {
                m_Owner = string.IsNullOrEmpty(owner) ? m_Owner : owner;
            }
        }

        /// <summary>The display (name and owner) of the set with the ID.</summary>
        public object GetParamDisplayFromID(int paramSetId)
        {
            return DispatchProxy.Create(this.Set(paramSetId).Display);
        }

        /// <summary>The set with the ID (a copy: changes count after SetParamSet).</summary>
        public object GetParamSetFromID(int paramSetId)
        {
            return DispatchProxy.Create(this.Set(paramSetId).Copy());
        }

        /// <summary>Writes a changed set back.</summary>
        public void SetParamSet(object paramSet)
        {
            var set = (PdfParamSet)DispatchProxy.TargetOf(paramSet);
            lock (m_Sets)
            {
                m_Sets[set.ID] = set.Copy();
            }
        }

        private PdfParamSet Set(int paramSetId)
        {
            lock (m_Sets)
            {
                PdfParamSet set;
                if (!m_Sets.TryGetValue(paramSetId, out set))
                {
                    set = new PdfParamSet(paramSetId, m_Owner);
                    m_Sets.Add(paramSetId, set);
                }

                return set;
            }
        }
    }

    /// <summary>A PDF parameter set: its ID, display, security and page settings.</summary>
    public class PdfParamSet
    {
        internal PdfParamSet(int id, string owner)
        {
            this.ID = id;
            this.Display = new PdfParamDisplay { DisplayName = string.Format(CultureInfo.CurrentCulture, "PDF-Parametersatz {0}", id), OwnerName = owner };
            this.SecuritySettings = new PDFSecuritySettings();
            this.CompressOptionSettings = new PdfPageSettings { Resolution = 300 };
        }

        /// <summary>The ID of the set.</summary>
        public int ID { get; private set; }

        internal PdfParamDisplay Display { get; private set; }

        /// <summary>The security settings (an IPDFSecuritySettings).</summary>
        public object SecuritySettings { get; private set; }

        /// <summary>The page settings (an IPDFPageSettingSettings).</summary>
        public object CompressOptionSettings { get; private set; }

        internal PdfParamSet Copy()
        {
            var security = new PDFSecuritySettings { Enabled = ((PDFSecuritySettings)this.SecuritySettings).Enabled };
            var page = new PdfPageSettings { Resolution = ((PdfPageSettings)this.CompressOptionSettings).Resolution };
            return new PdfParamSet(this.ID, this.Display.OwnerName) { Display = this.Display, SecuritySettings = security, CompressOptionSettings = page };
        }
    }

    /// <summary>The display of a PDF parameter set: its name and owner.</summary>
    public class PdfParamDisplay
    {
        public string DisplayName { get; set; }

        public string OwnerName { get; set; }
    }

    /// <summary>The page settings of a PDF parameter set: the resolution in dpi.</summary>
    public class PdfPageSettings : IPDFPageSettingSettings
    {
        public int Resolution { get; set; }
    }
}
