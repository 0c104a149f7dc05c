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
		None					= 0x0000,
		Print					= 0x0001,
		Preview					= 0x0002,
		Export_RTF				= 0x0003,
		Export_DOC				= 0x0004,
		Export_XLS				= 0x0005,
		Export_PDF				= 0x0006,
		Export_TXT				= 0x0007,
		Export_XML				= 0x0008,
		PassTo_Word				= 0x0009,
		PassTo_Excel			= 0x000a,
		PassTo_ExcelVorlage		= 0x000b,
		PassTo_DocOrg			= 0x000c,
		PassTo_Belegverwaltung	= 0x000d,
		PassTo_Writer			= 0x000e,
		PassTo_Calc				= 0x000f,
		PassTo_EMail			= 0x0010,
		Browse					= 0x0011,
		PassTo_PDFOnline		= 0x0012,
		RZ						= 0x0013,
		RZ_Daten				= 0x0014,
		Export_Ausgabekorb		= 0x0015,
		Fax						= 0x0016,
		/// <summary>
		/// High bit that can be combined with a job type.
		/// </summary>
		Export_Job				= 0x8000,
		Execute_Job				= 0x4000,

		#region Names the callers use for the values above
		// The workflow, diagnostics and IrwDruck code set a job under one of these names and the
		// print managers read it under the name above (e.g. the ExportPDF action sets PDF, the print
		// manager tests Export_PDF), so each is the same value, not a job of its own.
		// Order matters: under Mono, Enum.ToString gives the last of a value's names after sorting
		// the declarations by value (Array.Sort, not stable). In this order every value above keeps
		// its own name in ToString, which the engine lookup contains(@JobType, job) and the job
		// files rely on; check with ReportsTests before moving a line.
		/// <summary>Last of the pass-on jobs: "weitergegeben".</summary>
		Image                   = PassTo_Calc,
		XLS                     = Export_XLS,
		ExportTxt               = Export_TXT,
		Word                    = Export_DOC,
		/// <summary>First of the pass-on jobs (PassTo_Word to PassTo_Calc): "weitergegeben".</summary>
		SmartDocument           = PassTo_Word,
		PrintPreview            = Preview,
		JobEmail                = PassTo_EMail,
		RTF                     = Export_RTF,
		Excel                   = Export_XLS,
		JobExportRTF            = Export_RTF,
		JobExportExcel          = Export_XLS,
		PassToSw                = PassTo_Writer,
		JobPrint                = Print,
		JobExportExcelFile      = PassTo_Excel,
		TryPrintToScreen        = Preview,
		JobExportBelegverwaltung    = PassTo_Belegverwaltung,
		PRINT                   = Print,
		/// <summary>First of the file exports (Export_RTF to Export_XML): "exportiert".</summary>
		Winword                 = Export_RTF,
		WordMain                = PassTo_Word,
		JobPreview              = Preview,
		ExcelDLL                = Export_XLS,
		PassToExcel             = PassTo_Excel,
		JobExportWord           = PassTo_Word,
		JobExportStarWriter     = PassTo_Writer,
		ExportPDF               = Export_PDF,
		Ausgabekorb             = Export_Ausgabekorb,
		ExcelMain               = PassTo_Excel,
		PassToWord              = PassTo_Word,
		Email                   = PassTo_EMail,
		ExportRTF               = Export_RTF,
		ExportAusgabekorb       = Export_Ausgabekorb,
		ExportBelegverwaltung   = PassTo_Belegverwaltung,
		ExportPDFOnline         = PassTo_PDFOnline,
		JobExportTxt            = Export_TXT,
		ExportEmail             = PassTo_EMail,
		PassToStarWriter        = PassTo_Writer,
		ExcelVorlage            = PassTo_ExcelVorlage,
		ExportDokOrg            = PassTo_DocOrg,
		ExecuteZusatz           = Execute_Job,
		PDF                     = Export_PDF,
		TXT                     = Export_TXT,
		ExportMail              = PassTo_EMail,
		XML                     = Export_XML,
		JobExportDokOrg         = PassTo_DocOrg,
		JobExportPDFOnline      = PassTo_PDFOnline,
		JobExportAusgabekorb    = Export_Ausgabekorb,
		/// <summary>Last of the file exports: "exportiert".</summary>
		Xml                     = Export_XML,
		JobExportPDF            = Export_PDF,
		PassToMail              = PassTo_EMail,
		#endregion

		#region Jobs of their own
		// Counted on after Fax (0x17 to 0x2c) and compared as whole values, the mask DataOutput of
		// the counted values, and single bits (Header, Main, ReportLayoutAndPrinterManagement,
		// Standard). Declared in the order that keeps ToString as noted above.
		Header                  = 0x0100,
		/// <summary>
		/// Set while a job must not be started again (e.g. during the pre-processing of a
		/// re-parameterised print). It is not None: a second zero name would make the flags
		/// formatting of every job value list it under Mono.
		/// </summary>
		JobNothing              = 0x002c,
		SaveExportFile          = 0x001d,
		ExportFromRepositoryJob = 0x001f,
		Delete                  = 0x001a,
		Main                    = 0x0200,
		PrintSetup              = ShowPrintSetup,
		View                    = 0x001c,
		ShowPrintSetup          = 0x001e,
		/// <summary>
		/// Single bit that a job file never keeps: it is cleared when a job is written and read.
		/// </summary>
		Standard                = 0x1000,
		Jahn_Streaming          = 0x0029,
		Jahn_PDF                = 0x0028,
		DirectPrint             = 0x0027,
		Jahn_FremdAdressierung  = 0x002a,
		PpPDF                   = 0x0021,
		MinDaten                = 0x0018,
		ExcelMainDLL            = 0x0024,
		ExportFile              = SaveExportFile,
		/// <summary>
		/// The text export of the online data (TextExportWorkItem), not the PDF online package.
		/// </summary>
		Online                  = 0x002b,
		/// <summary>
		/// Single bit: report layout and printer management, tested alone or together with Print.
		/// </summary>
		ReportLayoutAndPrinterManagement = 0x0400,
		Editor                  = 0x001b,
		Archive                 = 0x0019,
		Graphic                 = 0x0017,
		PrintExportTextOnly     = 0x0020,
		WordMainDLL             = 0x0023,
		/// <summary>
		/// Mask of the counted job values, without the single bits.
		/// </summary>
		DataOutput              = 0x00ff,
		WordDLL                 = 0x0022,
		PQ_PDFEXPORT            = 0x0025,
		PrintOrPreview          = 0x0026
		#endregion
	}
}
