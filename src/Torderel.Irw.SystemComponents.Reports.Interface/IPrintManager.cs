namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.WorkItemModel;
	using System.Xml.XPath;

	using Torderel.Irw.SystemComponents.Reports.InternalShares;
	using Torderel.Irw.SystemComponents.Reports.Kernel;

	using Torderel.Framework.Messages;


	#region Enums
    /// <summary>
    /// The kind of print manager the factory creates.
    /// </summary>
    public enum PrintManagerType
	{
		/// <summary>
		/// Normale Ausgabe am PC
		/// </summary>
		PC,

		/// <summary>
		/// Ausgabe im Rechenzentrum
		/// </summary>
		RZ,


		/// <summary>
		/// Output targets besides PC and data centre.
		/// </summary>
		DocOrg,

		Belegverwaltung,

		Email,

		PDFOnline,

		Ausgabekorb,

        Fax,

		/// <summary>
		/// The manager the workflow asks for when nothing special is wanted: the PC manager. The
		/// catalog key is built from the value's name on both sides (registration and Create),
		/// so the alias finds the PC manager's entry.
		/// </summary>
		Default = PC,

		/// <summary>
		/// Irw print (diagnostics packages) and the Irw host (print test): normal output at the PC.
		/// </summary>
		IrwPrint = PC,
		IrwHost = PC
	}

	
	#endregion

	/// <summary>
	/// The print managers are disposable and follow the nesting Manager, Job, Package, Report. Each
	/// Start call is paired with its End call.
	/// </summary>
	public interface IPrintManager : IDisposable
	{
		/// <summary>
		/// Underlying manager that this manager can build on.
		/// </summary>
		IPrintManager ManagerBase {get; set;}

		/// <summary>
		/// The Start* methods return false when the step could not begin.
		/// </summary>
		bool StartManager();
		void EndManager();
		bool StartJob(IJobDefinition jobDefinition);
		void EndJob(IJobDefinition jobDefinition);
		/// <summary>
		/// count is the number of the original or duplicate being written.
		/// </summary>
		bool StartOriginalDuplicate(IJobDefinition jobDefinition, int count);
		void EndOriginalDuplicate(IJobDefinition jobDefinition, int count);
		bool StartPackage(IJobDefinition jobDefinition);
		void EndPackage(IJobDefinition jobDefinition);
		bool StartReport(IJobDefinition jobDefinition);
		/// <summary>
		/// EndReport returns a bool, unlike the other End calls.
		/// </summary>
		bool EndReport(IJobDefinition jobDefinition);
		/// <summary>
		/// Aborts the running job.
		/// </summary>
		void Abort(IJobDefinition jobDefinition);
		/// <summary>
		/// Records an output file and its printer for the job.
		/// </summary>
		void AddFileOutputUnit(IJobDefinition jobDefinition, string fullFileName, string printerName);

		[Obsolete("please do not use anymore, use the properties")]
		void SetExportFileDialogShow(bool showFileDialog, IWin32Window activWindow);

		/// <summary>
		/// permanent is passed through to the properties dialog.
		/// </summary>
		bool ShowProperties(bool permanent);
		object AddDoc(XPathNavigator navReport);
		/// <summary>
		/// Moves a document by offSet positions.
		/// </summary>
		void MoveDoc(XPathNavigator navReport, int offSet);
		void AddDoc(string reportName, string DocTypeDruckService);
		object RefreshDoc(XPathNavigator navReport);
		IPrintDocument GetDocInformation(XPathNavigator navReport);
		/// <summary>
		/// Same as GetDocInformation, but the result is a clone.
		/// </summary>
		IPrintDocument GetDocInformationAndClone(XPathNavigator navReport);
		string GetAllExtAttributes(XPathNavigator navReport);

		[Obsolete]
		bool IsToolInstalled(JobTypes jobTyp);

		void RemoveDoc(XPathNavigator navReport);
		void RemoveAllDocs();

		object CurrentPrinter {get;}
		string CurrentPrinterName {get;}

		[Obsolete]
		bool PdfInstalled();

		[Obsolete]
		string PdfParamSetName {get;}

		/// <summary>
		/// Owner window for the export file dialog.
		/// </summary>
		IWin32Window ActivWindowForExportFileDialog {get; set;}
		PrintManagerSettings Settings {get;}

		/// <summary>
		/// Loop mode collects messages into MessageCollectionLoop and CommonMessageCollectionLoop
		/// between StartLoop and EndLoop.
		/// </summary>
		void StartLoop(IJobDefinition jobDefinition);
		void EndLoop(IJobDefinition jobDefinition);

		IMessageCollection MessageCollectionLoop {get; set;}
		IMessageCollection CommonMessageCollectionLoop {get; set;}
		bool IsLoopModus {get; set;}
	}
}
