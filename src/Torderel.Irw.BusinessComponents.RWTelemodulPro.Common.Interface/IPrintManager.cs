/*
 * Prints, previews, exports and deletes job documents, and collects them through AddDoc and
 * AddFileOutputUnit. Because it extends IDisposable, whoever creates an instance must dispose it.
 * Most methods return a bool and pass back a Meldung text by ref, and ManagerBase allows one
 * manager to refer to another.
 */
using System;
using System.Windows.Forms;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IPrintManager : IDisposable
	{
		/// <summary>
		/// Meldung is ref, so callers pass a variable that the method can replace with message
		/// text.
		/// </summary>
		bool PreviewDoc(int iAnmeldungstyp, string szSendName, bool bisNoMessageBoxes, ref string Meldung, IntPtr handle, IJobDefinition myJobDefinition);
		bool PrintDoc(int iAnmeldungstyp, string szSendName, string szPDFSendName, bool bisNoMessageBoxes, int iCopies, int pdfParamSetID, ref string Meldung);
		bool PrintPdf(string szSendName, string szPDFSendName, bool bisNoMessageBoxes, int iCopies, int pdfParamSetID, ref string Meldung);
		/// <summary>
		/// Unlike the methods above, Meldung is passed here by value and a string comes back as the
		/// result.
		/// </summary>
		string DeleteFile(string szSendName, bool bisNoMessageBoxes, string Meldung);
		IPrintManager ManagerBase
		{
			get;
			set;
		}
		bool StartManager();
		void EndManager();
		void ClearPrintername();
		/// <summary>
		/// Obsolete members still compile but raise a warning; the ActivWindowForExportFileDialog
		/// property covers the window argument.
		/// </summary>
		[Obsolete("please do not use anymore, use the properties")]
		void SetExportFileDialogShow(bool showFileDialog, IWin32Window activWindow);
		void AddDoc(string reportName, string DocTypeDruckService, IJobDefinition myJobDefinition);
		void RemoveAllDocs();
		object CurrentPrinter
		{
			get;
		}
		string CurrentPrinterName
		{
			get;
		}
		/// <summary>
		/// Marked Obsolete, so each call to it produces a compiler warning.
		/// </summary>
		[Obsolete]
		bool PdfInstalled();
		[Obsolete]
		string PdfParamSetName
		{
			get;
		}
		void AddFileOutputUnit(IJobDefinition jobDefinition, string fullFileName, string printerName);
		IPrintDocument GetDocInformation(IJobDefinition jobDefinition);
		IWin32Window ActivWindowForExportFileDialog
		{
			get;
			set;
		}
		PrintManagerSettings Settings
		{
			get;
		}
	}
}
