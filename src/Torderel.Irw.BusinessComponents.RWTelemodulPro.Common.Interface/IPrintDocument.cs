/*
 * Represents one printable document. It holds page layout as short values (margins, orientation,
 * paper size and binding gutter), answers printer and duplex queries, and reads extended
 * attributes by name. Output for a given IJobDefinition can go to print, preview or export as PDF,
 * Word or Writer, with RTF-specific variants.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IPrintDocument
	{
		void AusgebenExport(IJobDefinition jobdefinition);
		void AusgebenPrint(IJobDefinition jobdefinition);
		short Bundsteg
		{
			get;
			set;
		}
		string DataSources
		{
			get;
			set;
		}
		int DocumentDuplexSettings
		{
			get;
		}
		int DuplexSettingCurrentReport
		{
			get;
		}
		string DocumentPrinterName
		{
			get;
		}
		void ExportRtfToPdf(IJobDefinition jobdefinition);
		void ExportRtfToWord(IJobDefinition jobdefinition);
		void ExportRtfToWriter(IJobDefinition jobdefinition);
		short FootMargin
		{
			get;
			set;
		}
		string GeneralPrinterName
		{
			get;
		}
		string GetAllExtAttributes();
		string GetDefaultPrinter();
		/// <summary>
		/// All five parameters are ref, so the callee can read them and overwrite them. Callers
		/// must pass assignable variables for the printer name, driver, port, print-to-file flag
		/// and device mode.
		/// </summary>
		void GetPSPrinterData(ref string printerName, ref string driver, ref string port, ref bool printToFile, ref object devMode);
		string GetExtAttributeText(string AttributeName);
		/// <summary>
		/// The same attribute name can be read as an int here or as a string through
		/// GetExtAttributeText.
		/// </summary>
		int GetExtAttributeVal(string AttributeName);
		/// <summary>
		/// Returns a plain object, so callers must cast it to the reporting-tool type they expect.
		/// </summary>
		object GetToolInterfaceCrystalReport();
		short HeadMargin
		{
			get;
			set;
		}
		bool IsGeneralPrinterActivated();
		short MarginBottom
		{
			get;
			set;
		}
		short MarginLeft
		{
			get;
			set;
		}
		short MarginRight
		{
			get;
			set;
		}
		short MarginTop
		{
			get;
			set;
		}
		short Orientation
		{
			get;
			set;
		}
		short PaperSize
		{
			get;
			set;
		}
		string GetPdfDataSources();
		/// <summary>
		/// PDF data sources are set by a method that also receives the job, not through a property
		/// setter like DataSources.
		/// </summary>
		void SetPdfDataSources(string value, IJobDefinition JobDefinition);
		int PrinterDuplexSettings
		{
			get;
		}
		int GeneralPrinterDuplexSettings
		{
			get;
		}
		void PrintRtf(IJobDefinition jobdefinition);
		string RealPrinterName
		{
			get;
		}
		void RtfDoctypeUndefined(bool FormatBeibehalten);
		void SetExecutionToolExportRtf();
		void SetOptionsCrystal(IJobDefinition jobdefinition);
		void SetToolFile(string fullReportPathName);
		void WriteDocumentFields();
		void PreviewRtf(object parentobject, IJobDefinition jobdefinition);
		void ResizePreviewWindow(int lType, int cx, int cy);
		void SetOutputInformation(int nextPageNumberSimplex, int nextPageNumberDuplex);
		int GetPrintState();
	}
}
