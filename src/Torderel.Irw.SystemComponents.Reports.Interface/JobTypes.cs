namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;

	/// <summary>
	/// The values from 0x1 to 0x16 are counted up and share bits, so they must be compared as whole
	/// values, not tested bit by bit. Only Export_Job and Execute_Job are single high bits that can
	/// be added to one of them.
	/// </summary>
	[Flags]
	public enum JobTypes
	{
		// Declared in the order of their values, each value's other names (those the workflow, diagnostics and
		// IrwDruck code set a job under, e.g. the ExportPDF action sets PDF) before the print managers' own name
		// (e.g. Export_PDF, which they test). Mono keeps names declared by value in that order (it sorts them, not
		// stably, only when they are not), and Enum.ToString gives the last of a value's names: the print managers'
		// one, which the engine lookup contains(@JobType, job) and the job files rely on. The values after Fax are
		// jobs of their own, compared as whole values, and single bits (Header, Main, Standard) with the mask
		// DataOutput of the counted values. Check with ReportsTests before moving a line.
		None                    = 0x0000,
		JobPrint                = Print,
		PRINT                   = Print,
		Print                   = 0x0001,
		PrintPreview            = Preview,
		TryPrintToScreen        = Preview,
		JobPreview              = Preview,
		/// <summary>The direct print of a grid: its preview, from which it is printed.</summary>
		PrintOrPreview          = Preview,
		/// <summary>IrwDruck's preview of a report: the preview job of the print helper.</summary>
		View                    = Preview,
		/// <summary>
		/// The preview with the report's layout and printer management (the print helper's preview
		/// with its output settings), tested alone or together with Print.
		/// </summary>
		ReportLayoutAndPrinterManagement = Preview,
		Preview                 = 0x0002,
		RTF                     = Export_RTF,
		JobExportRTF            = Export_RTF,
		/// <summary>First of the file exports (Export_RTF to Export_XML): "exportiert".</summary>
		Winword                 = Export_RTF,
		ExportRTF               = Export_RTF,
		Export_RTF              = 0x0003,
		Word                    = Export_DOC,
		Export_DOC              = 0x0004,
		XLS                     = Export_XLS,
		Excel                   = Export_XLS,
		JobExportExcel          = Export_XLS,
		ExcelDLL                = Export_XLS,
		Export_XLS              = 0x0005,
		ExportPDF               = Export_PDF,
		PDF                     = Export_PDF,
		JobExportPDF            = Export_PDF,
		Export_PDF              = 0x0006,
		ExportTxt               = Export_TXT,
		JobExportTxt            = Export_TXT,
		TXT                     = Export_TXT,
		Export_TXT              = 0x0007,
		XML                     = Export_XML,
		/// <summary>Last of the file exports: "exportiert".</summary>
		Xml                     = Export_XML,
		Export_XML              = 0x0008,
		/// <summary>First of the pass-on jobs (PassTo_Word to PassTo_Calc): "weitergegeben".</summary>
		SmartDocument           = PassTo_Word,
		WordMain                = PassTo_Word,
		JobExportWord           = PassTo_Word,
		PassToWord              = PassTo_Word,
		PassTo_Word             = 0x0009,
		JobExportExcelFile      = PassTo_Excel,
		PassToExcel             = PassTo_Excel,
		ExcelMain               = PassTo_Excel,
		PassTo_Excel            = 0x000a,
		ExcelVorlage            = PassTo_ExcelVorlage,
		PassTo_ExcelVorlage     = 0x000b,
		ExportDokOrg            = PassTo_DocOrg,
		JobExportDokOrg         = PassTo_DocOrg,
		PassTo_DocOrg           = 0x000c,
		JobExportBelegverwaltung = PassTo_Belegverwaltung,
		ExportBelegverwaltung   = PassTo_Belegverwaltung,
		PassTo_Belegverwaltung  = 0x000d,
		PassToSw                = PassTo_Writer,
		JobExportStarWriter     = PassTo_Writer,
		PassToStarWriter        = PassTo_Writer,
		PassTo_Writer           = 0x000e,
		/// <summary>Last of the pass-on jobs: "weitergegeben".</summary>
		Image                   = PassTo_Calc,
		PassTo_Calc             = 0x000f,
		JobEmail                = PassTo_EMail,
		Email                   = PassTo_EMail,
		ExportEmail             = PassTo_EMail,
		ExportMail              = PassTo_EMail,
		PassToMail              = PassTo_EMail,
		PassTo_EMail            = 0x0010,
		Browse                  = 0x0011,
		ExportPDFOnline         = PassTo_PDFOnline,
		JobExportPDFOnline      = PassTo_PDFOnline,
		PassTo_PDFOnline        = 0x0012,
		RZ                      = 0x0013,
		RZ_Daten                = 0x0014,
		Ausgabekorb             = Export_Ausgabekorb,
		ExportAusgabekorb       = Export_Ausgabekorb,
		JobExportAusgabekorb    = Export_Ausgabekorb,
		Export_Ausgabekorb      = 0x0015,
		Fax                     = 0x0016,
		Graphic                 = 0x0017,
		MinDaten                = 0x0018,
		Archive                 = 0x0019,
		Delete                  = 0x001a,
		Editor                  = 0x001b,
		ExportFile              = SaveExportFile,
		SaveExportFile          = 0x001d,
		ShowPrintSetup          = 0x001e,
		PrintSetup              = ShowPrintSetup,
		ExportFromRepositoryJob = 0x001f,
		PrintExportTextOnly     = 0x0020,
		PpPDF                   = 0x0021,
		WordDLL                 = 0x0022,
		WordMainDLL             = 0x0023,
		ExcelMainDLL            = 0x0024,
		PQ_PDFEXPORT            = 0x0025,
		DirectPrint             = 0x0027,
		Jahn_PDF                = 0x0028,
		Jahn_Streaming          = 0x0029,
		Jahn_FremdAdressierung  = 0x002a,
		/// <summary>
		/// The text export of the online data (TextExportWorkItem), not the PDF online package.
		/// </summary>
		Online                  = 0x002b,
		/// <summary>
		/// Set while a job must not be started again (e.g. during the pre-processing of a
		/// re-parameterised print). It is not None: a second zero name would make the flags
		/// formatting of every job value list it under Mono.
		/// </summary>
		JobNothing              = 0x002c,
		/// <summary>
		/// Mask of the counted job values, without the single bits.
		/// </summary>
		DataOutput              = 0x00ff,
		Header                  = 0x0100,
		Main                    = 0x0200,
		/// <summary>
		/// Single bit that a job file never keeps: it is cleared when a job is written and read.
		/// </summary>
		Standard                = 0x1000,
		ExecuteZusatz           = Execute_Job,
		Execute_Job             = 0x4000,
		/// <summary>
		/// High bit that can be combined with a job type.
		/// </summary>
		Export_Job              = 0x8000
	}
}
