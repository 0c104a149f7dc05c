namespace Torderel.Irw.SystemComponents.Reports.Kernel.Auswertungsverwaltung
{
	using System;

	/// <summary>
	/// Auswahl der Printmanager
	/// </summary>
	[Flags]
	public enum OutputType
	{
		/// <summary>
		/// PC-Druck
		/// </summary>
		PC = 1,

		/// <summary>
		/// Rechenzentrum-Druck
		/// </summary>
		RZ = 2,

		/// <summary>
		/// Online-Druck
		/// </summary>
		Online = 3
	}
}
