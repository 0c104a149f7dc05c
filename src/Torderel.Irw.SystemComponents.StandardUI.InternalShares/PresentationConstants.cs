/*
 * String keys for the presentations of explorer panels, tool windows, context-link arrows, detail
 * and property views, filter running and a template wizard page text.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	public static class PresentationConstants
	{
		/// <summary>
		/// The values come in two forms, short View.*Panel names and fully qualified dotted names.
		/// The text need not echo the constant: ValidHistoryExplorer is View.HistoryPanel and
		/// HelpExplorer is View.KnowledgeNavigatorPanel.
		/// </summary>
		public const string ValidHistoryExplorer = "View.HistoryPanel";

		public const string NoticeExplorer = "View.NotePanel";

		public const string DataQualityExplorer = "View.DataQualityPanel";

		public const string SimpleToolWindow = "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindow";

		public const string HelpExplorer = "View.KnowledgeNavigatorPanel";

		public const string ContextLinks = "View.ContextualLinksPanel";

		/// <summary>
		/// The two arrow keys differ only in their LinkActive and LinkInactive endings.
		/// </summary>
		public const string ContextLinksArrowActive = "Torderel.Irw.SystemComponents.StandardUI.LinkActive";

		public const string ContextLinksArrowInactive = "Torderel.Irw.SystemComponents.StandardUI.LinkInactive";

		public const string NukoLock = "Torderel.Irw.SystemComponents.StandardUI.ContextLinksExplorer.NukoLock";

		public const string Details = "View.DetailsPanel";

		public const string StammdatenDetails = "Torderel.Irw.Common.DetailsStammdaten";

		public const string Eigenschaften = "View.PropertiesPanel";

	    public const string RunFilter = "Torderel.Irw.SystemComponents.StandardUI.FilterSelection.RunFilter";

        public const string TemplateWizardAutoConfigPageText = "Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.TemplateWizardAutoConfigPageText";
    }
}
