namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Settings of a property dialog: file, open mode, back button, package and data-store scope.
	/// </summary>
	public interface IUIProperties
	{
		string File{get;set;}
		/// <summary>
		/// Open mode as text.
		/// </summary>
		string OpenMode{get;set;}
		/// <summary>
		/// Text for the back button.
		/// </summary>
		string ZurueckZuButton{get;set;}
		string PackageName{get;set;}
		/// <summary>
		/// Scope the package is read from, as BestandsContext flags.
		/// </summary>
		BestandsContext BestandsContext{get;set;}
		
		/// <summary>
		/// Bedingungen im Ruleset für einzelne UIElements auswerten?
		/// </summary>
		/// <remarks>Werden zunächst per pauschal für alle UIElements im JobParam ausgewertet.</remarks>
		bool UseConditions {get;set;}
		
		/// <summary>
		/// Kennzeichen, ob die zuvor (h)ausgewählten Auswertungen zuerst angezeigt werden sollen,
		/// da ansonsten die im Paket gespeicherte Reihenfolge bzw. die im Betraeter/ReportGallery
		/// definierte Reihenfolge zur Anzeige kommt.
		/// </summary>
		bool ShowFormerlySelectedReports{get; set;}
	}
}
