namespace Torderel.Irw.SystemComponents.Reports.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface;

    /// <summary>
    /// Output settings of a print manager: copies, PDF export mode and parameter set, export file
    /// naming, zoom of the preview and the printer for general (fax) output. The print manager
    /// fills them from the user's output options; the decorating managers (Ausgabekorb, DocOrg,
    /// Belegverwaltung, Fax) save a copy with <see cref="Clone"/> and restore it with
    /// <see cref="CopyFrom"/>.
    /// </summary>
    public class PrintManagerSettings : ICloneable
    {
        #region Properties

        /// <summary>
        /// Number of copies; more than one keeps the print jobs together.
        /// </summary>
        public int AnzahlDruck { get; set; }

        /// <summary>
        /// Print all documents of a run as one print job.
        /// </summary>
        public bool DruckAuftraegeZusammmenhalten { get; set; }

        /// <summary>
        /// PDF export mode as a <see cref="PDFExportGesamtDokuType"/> value: 0 a document per
        /// report, 1 a document per package, 2 one document for everything.
        /// </summary>
        public int PDFExportGesamtDoku { get; set; }

        /// <summary>
        /// Id of the PDF parameter set used for PDF output.
        /// </summary>
        public int PdfParamSetID { get; set; }

        /// <summary>
        /// Export file naming of a single report (folder at 0, name expression at 4).
        /// </summary>
        public string[] ExportItemStringarray { get; set; }

        /// <summary>
        /// Export file naming of a package (folder at 0, name expression at 4).
        /// </summary>
        public string[] ExportPaketStringarray { get; set; }

        /// <summary>
        /// The program builds the export file name; off when a fixed full file name is given.
        /// </summary>
        public bool BuildLogicExportFilename { get; set; }

        /// <summary>
        /// 1 shows the export functions of the Crystal toolbar, 0 hides them.
        /// </summary>
        public int ShowCrystalToolbarExport { get; set; }

        /// <summary>
        /// Loop documents (e.g. per cost centre) are exported as separate documents.
        /// </summary>
        public bool SeparateLoopDocs { get; set; }

        /// <summary>
        /// Zoom level of the preview (1 = 100 %).
        /// </summary>
        public int ZoomLevelSeitenansicht { get; set; }

        /// <summary>
        /// Printer for general output (fax software); empty for none.
        /// </summary>
        public string GeneralPrinterName { get; set; }

        /// <summary>
        /// The user's export options for reports.
        /// </summary>
        public OptionenExportAuswertungenUserSettings ExportAuswertungenUserSettings { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Shallow copy: the string arrays and the export options stay shared with the source.
        /// </summary>
        public object Clone()
        {
            PrintManagerSettings copy = new PrintManagerSettings();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Takes over all values of <paramref name="source"/>; a null source leaves all values
        /// unchanged.
        /// </summary>
        public void CopyFrom(PrintManagerSettings source)
        {
            if (source == null)
            {
                return;
            }

            AnzahlDruck = source.AnzahlDruck;
            DruckAuftraegeZusammmenhalten = source.DruckAuftraegeZusammmenhalten;
            PDFExportGesamtDoku = source.PDFExportGesamtDoku;
            PdfParamSetID = source.PdfParamSetID;
            ExportItemStringarray = source.ExportItemStringarray;
            ExportPaketStringarray = source.ExportPaketStringarray;
            BuildLogicExportFilename = source.BuildLogicExportFilename;
            ShowCrystalToolbarExport = source.ShowCrystalToolbarExport;
            SeparateLoopDocs = source.SeparateLoopDocs;
            ZoomLevelSeitenansicht = source.ZoomLevelSeitenansicht;
            GeneralPrinterName = source.GeneralPrinterName;
            ExportAuswertungenUserSettings = source.ExportAuswertungenUserSettings;
        }

        /// <summary>
        /// Writes the values as child elements of the current element, in the order
        /// <see cref="ReadXml"/> reads them. The export options are not written; they come from
        /// the user's settings on every run.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("AnzahlDruck", XmlConvert.ToString(AnzahlDruck));
            writer.WriteElementString("DruckAuftraegeZusammmenhalten", XmlConvert.ToString(DruckAuftraegeZusammmenhalten));
            writer.WriteElementString("PDFExportGesamtDoku", XmlConvert.ToString(PDFExportGesamtDoku));
            writer.WriteElementString("PdfParamSetID", XmlConvert.ToString(PdfParamSetID));
            writer.WriteElementString("BuildLogicExportFilename", XmlConvert.ToString(BuildLogicExportFilename));
            writer.WriteElementString("ShowCrystalToolbarExport", XmlConvert.ToString(ShowCrystalToolbarExport));
            writer.WriteElementString("SeparateLoopDocs", XmlConvert.ToString(SeparateLoopDocs));
            writer.WriteElementString("ZoomLevelSeitenansicht", XmlConvert.ToString(ZoomLevelSeitenansicht));
            writer.WriteElementString("GeneralPrinterName", GeneralPrinterName ?? string.Empty);
            WriteArray(writer, "ExportItemStringarray", ExportItemStringarray);
            WriteArray(writer, "ExportPaketStringarray", ExportPaketStringarray);
        }

        /// <summary>
        /// Reads the child elements written by <see cref="WriteXml"/>; the reader stands on the
        /// first of them and is left behind the last.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            AnzahlDruck = XmlConvert.ToInt32(ReadValue(reader, "AnzahlDruck"));
            DruckAuftraegeZusammmenhalten = XmlConvert.ToBoolean(ReadValue(reader, "DruckAuftraegeZusammmenhalten"));
            PDFExportGesamtDoku = XmlConvert.ToInt32(ReadValue(reader, "PDFExportGesamtDoku"));
            PdfParamSetID = XmlConvert.ToInt32(ReadValue(reader, "PdfParamSetID"));
            BuildLogicExportFilename = XmlConvert.ToBoolean(ReadValue(reader, "BuildLogicExportFilename"));
            ShowCrystalToolbarExport = XmlConvert.ToInt32(ReadValue(reader, "ShowCrystalToolbarExport"));
            SeparateLoopDocs = XmlConvert.ToBoolean(ReadValue(reader, "SeparateLoopDocs"));
            ZoomLevelSeitenansicht = XmlConvert.ToInt32(ReadValue(reader, "ZoomLevelSeitenansicht"));
            string printer = ReadValue(reader, "GeneralPrinterName");
            GeneralPrinterName = printer.Length == 0 ? null : printer;
            ExportItemStringarray = ReadArray(reader, "ExportItemStringarray");
            ExportPaketStringarray = ReadArray(reader, "ExportPaketStringarray");
        }

        /// <summary>
        /// Reads the text of the next element, which must have the given name; whitespace before
        /// it (indented XML) is skipped.
        /// </summary>
        private static string ReadValue(XmlReader reader, string name)
        {
            reader.MoveToContent();
            return reader.ReadElementContentAsString(name, string.Empty);
        }

        /// <summary>
        /// A null array is written as an empty element, every entry as a Value element.
        /// </summary>
        private static void WriteArray(XmlWriter writer, string name, string[] values)
        {
            writer.WriteStartElement(name);
            if (values != null)
            {
                foreach (string value in values)
                {
                    writer.WriteElementString("Value", value ?? string.Empty);
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// An element without Value children reads as null.
        /// </summary>
        private static string[] ReadArray(XmlReader reader, string name)
        {
            reader.MoveToContent();
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement(name);
            if (empty)
            {
                return null;
            }

            List<string> values = new List<string>();
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                values.Add(ReadValue(reader, "Value"));
            }
            reader.ReadEndElement();
            return values.Count == 0 ? null : values.ToArray();
        }

        #endregion
    }
}
