using Torderel.Framework.ActionModel;


namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Framework.PresentationModel;

	using Torderel.Irw.Kernel;
	using System.Windows.Forms;

	/// <summary>
	/// Schnittstelle für nicht Dialogfenster die eines drucken müssen
	/// </summary>
	public interface IPrintActionTarget
	{
		/// <summary>
		/// Ist der der Printinterface aktiv
		/// </summary>
		bool IsEngineActive { get; }

		/// <summary>
		/// den Status beim Print / Engine zurückmelden.
		/// </summary>
		/// <param name="result">den value wird der Print actionManagerField gesetzt</param>
		void OnActionStatusPrint(Torderel.Framework.ActionModel.CommandStatusQueryResult result);

		/// <summary>
		/// Printpreview starten
		/// </summary>
		void DoPreview ();

		/// <summary>
		/// Drucken
		/// </summary>
		void DoPrint ();

		/// <summary>
		/// Aus dem Außenbereich (nicht aus der Printsteuerung, diese sendet
		///  Nachrichten über die ActionManager) soll ein Report erstellt werden.
		/// z.B. die Ausgabesteuerung.
		/// </summary>
		/// <param name="typ">Die Zielausgabesteuerung</param>
		void StartDoJob(JobTypes typ);
	}
}
