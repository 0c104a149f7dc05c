namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Wird für den SettingsManager genutzt.
	/// </summary>
	public enum StarndardConfigs
	{
		/// <summary>
		/// Ausgeben am PC
		/// </summary>
		Ausgeben_PC,

		/// <summary>
		/// "Ausgeben im Rechenzentrum
		/// </summary>
		Ausgeben_RZ,

		/// <summary>
		/// "Ausgeben" im Jahresabschluss
		/// </summary>
		Ausgeben_JA,

		/// <summary>
		/// der Configordner für die Pakete
		/// </summary>
		Pakete
	}
}
