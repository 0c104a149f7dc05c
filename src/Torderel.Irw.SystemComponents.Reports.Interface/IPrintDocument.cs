/*
 * Contract for one printable report document as a print manager hands it out per report node
 * through GetDocInformation. It outputs a job by print or export and converts RTF output to PDF,
 * Word or Writer. It also previews RTF and exposes page setup, printer names, duplex settings and
 * extended attributes. Methods that act on a job receive the IJobDefinition carrying its type and
 * settings.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Windows.Forms;
	using Torderel.Framework.Diagnostics;
	using System.Drawing.Printing;
	using System.Drawing.Imaging;

	using Torderel.Framework.WorkItemModel;
	using Torderel.Framework.PresentationModel;
	using System.Xml.XPath;

	using Torderel.Framework.Data;
	
	using Torderel.Irw.Kernel;

	public interface IPrintDocument
	{
		/// <summary>
		/// sync defaults to true. The default is bound at the call site from this declaration
		/// whenever the caller uses the interface type, so changing it here changes callers only
		/// after they are recompiled.
		/// </summary>
		void AusgebenExport(IJobDefinition jobdefinition, bool sync = true);
		void AusgebenPrint(IJobDefinition jobdefinition, bool sync = true);
		void ExportRtfToPdf(IJobDefinition jobdefinition);
		void ExportRtfToWord(IJobDefinition jobdefinition);
		void ExportRtfToWriter(IJobDefinition jobdefinition);
		string GetAllExtAttributes();
		string GetDefaultPrinter();
		/// <summary>
		/// An extended attribute is read by name either as text or as an int; GetAllExtAttributes
		/// returns them all as one string.
		/// </summary>
		string GetExtAttributeText(string AttributeName);
		int GetExtAttributeVal(string AttributeName);
		object GetToolInterfaceCrystalReport();
		bool IsGeneralPrinterActivated();
		void PrintRtf( IJobDefinition jobdefinition);
		void RtfDoctypeUndefined(bool FormatBeibehalten);
		void SetExecutionToolExportRtf();
		void SetOptionsCrystal(IJobDefinition jobdefinition);
		void SetToolFile(string fullReportPathName);
		void WriteDocumentFields();
		void PreviewRtf(object parentobject, IJobDefinition jobdefinition);
		void ResizePreviewWindow(int lType, int cx, int cy);
		void SetOutputInformation(int nextPageNumberSimplex, int nextPageNumberDuplex);
		int GetPrintState();
		void SetExecutionToolEmf(JobTypes job);

		/// <summary>
		/// Page-setup values such as margins, orientation and paper size are short, so a value
		/// above 32767 does not fit.
		/// </summary>
		short Bundsteg {get; set;}
		string DataSources {get; set;}
		/// <summary>
		/// All four duplex values are read-only ints, so through this interface duplex can be read
		/// but not set.
		/// </summary>
		int DocumentDuplexSettings {get; }
		int DuplexSettingCurrentReport{get; }
		string DocumentPrinterName {get; }
		short FootMargin {get; set;}
		string GeneralPrinterName {get; }
		string GetPdfDataSources();
		/// <summary>
		/// Both printer queries return their results through ref parameters, so callers must pass
		/// definitely assigned variables. devMode comes back as an untyped object.
		/// </summary>
		void GetPSPrinterData(ref string printerName,ref string driver,ref string port, ref bool printToFile, ref object devMode);
		void GetPDFPrinterData(ref int paramId, ref string printerName, ref string driver, ref string port, ref object devMode, ref int type);
		short HeadMargin {get; set;}
		short MarginBottom {get; set;}
		short MarginLeft {get; set;}
		short MarginRight {get; set;}
		short MarginTop {get; set;}
		short Orientation {get; set;}
		short PaperSize {get; set;}
		int PrinterDuplexSettings {get; }
		int  GeneralPrinterDuplexSettings {get; }
		string RealPrinterName {get; }
		void SetPdfDataSources(string value, IJobDefinition JobDefinition);
		/// <summary>
		/// GetDuplicateData and SetDuplicateData move the same three values: the number of
		/// originals, the number of duplicates and an untyped text array.
		/// </summary>
		void GetDuplicateData(ref short numberOfOriginals, ref short numberOfDuplicates, ref object[] duplicateTextList);
		void SetDuplicateData(short numberOfOriginals, short numberOfDuplicates, object[] duplicateTextList);
	}
}
