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
		Execute_Job				= 0x4000
	}
}
