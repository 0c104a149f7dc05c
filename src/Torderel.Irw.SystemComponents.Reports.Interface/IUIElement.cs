namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Drawing;

	/// <summary>
	/// Viewmodel-interface for ui-controls
	/// </summary>
	public interface IUIElement
	{
		/// <summary>
		/// Size of the control in pixels, as a System.Drawing.Size.
		/// </summary>
		Size Size{get;set;}
		/// <summary>
		/// Minimum-Wert bzw. Fibukonto-Validierung
		/// </summary>
		object MinValue{get;set;}

		/// <summary>
		/// Maximum-Wert
		/// </summary>
		object MaxValue{get;set;}

		/// <summary>
		/// Wert
		/// </summary>
		object Value{get;set;}

		/// <summary>
		/// Anzeige des Controls
		/// </summary>
		bool Visible{get;set;}

		/// <summary>
		/// Aktivierung des Controls
		/// </summary>
		bool Enabled{get;set;}

		/// <summary>
		/// Eigentlich von DataElementBase , das mittels viewbinding gesetzt wird, die daten kommen fast alle old aus business
		/// </summary>
		long DEID{get;set;}

		/// <summary>
		/// Setzen des Defaultwertes
		/// </summary>
		object Default{set;}
	}
}
