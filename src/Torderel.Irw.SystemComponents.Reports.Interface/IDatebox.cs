namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Windows.Forms;

	
	#region IDatebox
	/// <summary>
	/// Für die Darstellung und Funktionalität der Datebox verantwortlich
	/// </summary>
	public interface IDatebox
	{
		/// <summary>
		/// Gibt den Datumstyp aus der Enumliste aus
		/// </summary>
		DateTyp DatumsTyp{set;get;}
	}
	#endregion
}
