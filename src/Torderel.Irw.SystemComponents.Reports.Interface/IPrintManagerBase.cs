/*
 * Read-only view of print manager base data: the PDF parameter manager and set owner name, the
 * DPI, whether PDF security is enabled, and the printer list.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Collections.Generic;
	using Torderel.Irw.SystemComponents.Reports.Kernel;

	public interface IPrintManagerBase
	{
		object PDFParamManager {get; }
		string PdfParamSetOwnerName {get; }
		int PdfParamSetDPI {get; }
		bool PDFSecurityEnabled {get; }
		List<Printer> PrinterList { get; }
	}

} 
