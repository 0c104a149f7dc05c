namespace Torderel.Irw.SystemComponents.Reports.Kernel.Auswertungsverwaltung
{
	/// <summary>
	/// Interface für die Auswertungsverwaltung
	/// </summary>
	public interface IAuswertung
	{
		/// <summary>
		/// Gibt an ob die Auswertung selektiert ist
		/// </summary>
		Stati Status { get; set; }
	}
}
