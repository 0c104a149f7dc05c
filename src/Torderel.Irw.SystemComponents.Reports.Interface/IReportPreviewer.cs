namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Interface für die Datenweitergabe an die ReportPreviewer.
	/// </summary>
	public interface IReportPreviewer
	{
		/// <summary>
		/// gibt den WorkspaceKey an, in dem alles drin ist.
		/// </summary>
		string GetViewerWorkspaceKey();

		/// <summary>
		/// wenn gesetzt, gibt es im WindowCaption keinen Schließen Button mehr
		/// </summary>
		bool NoClosebutton
		{
			// Set to true to hide the close button in the window caption.
			get;
			set;
		}
	}
}
