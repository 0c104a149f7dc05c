namespace Torderel.Irw.SystemComponents.Reports.Kernel.Auswertungsverwaltung
{
	using System;

	/// <summary>
	/// Selektions-Stati
	/// </summary>
	[Flags]
	public enum Stati
	{
		/// <summary>
		/// Auswertung ist selektiert
		/// </summary>
		Selected = 1,

		/// <summary>
		/// Auswertung ist Deselektiert
		/// </summary>
		notSelected = 2
	}
}
