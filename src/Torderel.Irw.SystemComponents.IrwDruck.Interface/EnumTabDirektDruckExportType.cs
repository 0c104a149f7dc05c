/*
 * Export and output targets for direct table printing, stored as bits that can be combined; the
 * German-named members alias some of them and add two more.
 */
using System;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    [Flags]
    public enum EnumTabDirektDruckExportType
    {
        ExportRtf = 1,
        ExportExcel = 2,
        ExportPdf = 4,
        ExportDokOrg = 8,
        ExportAusgabekorb = 16,
        ExportEmail = 32,
        /// <summary>
        /// 63 is 1+2+4+8+16+32, so ExportAll holds the six Export members but not Drucken (64) or
        /// TextDatei (128).
        /// </summary>
        ExportAll = 63,
        /// <summary>keine Ausgabe</summary>
        None = 0,
        /// <summary>Tabelle als Word-Dokument</summary>
        WordTabelle = ExportRtf,
        /// <summary>Tabelle als Excel-Mappe</summary>
        ExcelTabelle = ExportExcel,
        /// <summary>PDF-Datei</summary>
        PdfDatei = ExportPdf,
        /// <summary>PDF per E-Mail</summary>
        PdfEmail = ExportEmail,
        /// <summary>Drucken</summary>
        Drucken = 64,
        /// <summary>Textdatei</summary>
        TextDatei = 128
    }
}
