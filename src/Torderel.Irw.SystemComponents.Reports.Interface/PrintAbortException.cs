namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;

	/// <summary>
	/// Thrown by a print manager when the user cancels an output run (e.g. the dialog that
	/// completes the PDF security settings); the print work items catch it and end the run as
	/// cancelled without logging an error.
	/// </summary>
	[Serializable]
	public class PrintAbortException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PrintAbortException"/> class.
		/// </summary>
		public PrintAbortException()
			: base("Die Ausgabe wurde vom Anwender abgebrochen.")
		{
		}
	}
}
