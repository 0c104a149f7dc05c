/*
 * Holds print and export options as plain properties and offers two ways to duplicate them: Clone
 * builds a new instance, while CopyFrom overwrites an existing one in place.
 */
using System;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    public class PrintManagerSettings : ICloneable 
    {
        public object Clone()
        {
            // Copies all eight properties, but the two string arrays are reference types, so the
            // clone shares the same array instances with the original and a changed element shows
            // up in both.
            return new PrintManagerSettings()
            {
                DruckAuftraegeZusammmenhalten = DruckAuftraegeZusammmenhalten,                
                PDFExportGesamtDoku = PDFExportGesamtDoku,                
                AnzahlDruck = AnzahlDruck,                
                PdfParamSetID = PdfParamSetID,
                ExportItemStringarray = ExportItemStringarray,
                ExportPaketStringarray = ExportPaketStringarray,
                BuildLogicExportFilename = BuildLogicExportFilename,
                ShowCrystalToolbarExport = ShowCrystalToolbarExport
            };
        }

        public void CopyFrom(PrintManagerSettings source)
        {
            // A null source leaves every property unchanged rather than resetting it, and the
            // arrays are again shared, not duplicated.
            if (source != null)
            {
                DruckAuftraegeZusammmenhalten = source.DruckAuftraegeZusammmenhalten;
                PDFExportGesamtDoku = source.PDFExportGesamtDoku;
                AnzahlDruck = source.AnzahlDruck;
                PdfParamSetID = source.PdfParamSetID;
                ExportItemStringarray = source.ExportItemStringarray;
                ExportPaketStringarray = source.ExportPaketStringarray;
                BuildLogicExportFilename = source.BuildLogicExportFilename;
                ShowCrystalToolbarExport = source.ShowCrystalToolbarExport;
            }
        }

        public int AnzahlDruck { get; set; }

        public bool DruckAuftraegeZusammmenhalten { get; set; }

        public bool PDFExportGesamtDoku { get; set; }
        
        public int PdfParamSetID { get; set; }

        public string[] ExportItemStringarray { get; set; }

        public string[] ExportPaketStringarray { get; set; }

        public bool BuildLogicExportFilename { get; set; }

        public int ShowCrystalToolbarExport { get; set; }
    }

}
