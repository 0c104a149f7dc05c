using System;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	/// <summary>
	/// Members have implicit values 0 to 39 in this order. Inserting or reordering members changes
	/// any stored or passed values.
	/// </summary>
	public enum JobTypes
	{
		None,
		Print,
		Preview,
		Export_RTF,
		Export_DOC,
		Export_XLS,
		Export_PDF,
		Export_TXT,
		Export_XML,
		PassTo_Word,
		PassTo_Excel,
		PassTo_ExcelVorlage,
		PassTo_DocOrg,
		PassTo_Belegverwaltung,
		PassTo_Writer,
		PassTo_Calc,
		PassTo_EMail,
		Browse,
		RZ,
		RZ_Daten,
		Email,
		Image,
		TiffPrint,
		TelemodulAttachments,
		Pdf,
		Binary,
		Rtf,
		RtfNative,
		Archive,
		Crystal,
		BinaryAttachments,
		Olap,
		Uebermittlung,
		UebermittlungXRechnungEinzel,
		Vorschau,
		Vordruckkatalog,
		Lodas,
		BGLodas,
		LogPrint,
		erLogFile
	}
	/// <summary>
	/// Values are powers of two, so they combine freely.
	/// </summary>
	[Flags]
	public enum JobSubTypes
	{
		None = 0,
		noOutput = 1,
		Einzeljob = 2,
		SteuerDaten = 4,
		IsImport = 8,
		WithCompleteValidation = 16,
		ExternalJob = 32,
		WithDatenQualitaetWindow = 64,
		WithHelpWindow = 128,
		WithClose = 256,
		WithProperties = 512,
		WithAusgabesteuerung = 1024,
		KeepRunning = 2048,
		SaveSettings = 4096,
		HideCloseInToolWindows = 8192,
		NoWaitDialog = 16384,
		DatenFuerBMD = 32768
	}
}
