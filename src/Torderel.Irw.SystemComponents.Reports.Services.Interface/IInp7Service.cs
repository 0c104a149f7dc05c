namespace Torderel.Irw.SystemComponents.Reports.Services.Interface
{
	using Torderel.Irw.Kernel;

	/// <summary>
	/// Schnittstelle für die INP7 Services.
	/// </summary>
	public interface IInp7Service
	{
		/// <summary>
		/// Liest einen Wert aus der INP7-Schnittstelle.
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="param">Struktur mit den INP7-Input-Stichproben</param>
		/// <returns>Ergebnis (rückgabe value)</returns>
		object Get(Context context, INP7Params param);

        /// <summary>
        /// Datenbank-Prozeßnummer
        /// </summary>
        uint MappenID { get; }

        /// <summary>
        /// Öffnet die INP7 Mappe
        /// </summary>
        void OeffneMappe();

        /// <summary>
        /// Schließt die INP7 Mappe
        /// </summary>
        /// <param name="fehler">gibt an, ob bei der Erstellung der Auswertung ein Fehler aufgetreten ist (True = Fehler)</param>
        void SchliesseMappe(bool fehler);
	};
}
