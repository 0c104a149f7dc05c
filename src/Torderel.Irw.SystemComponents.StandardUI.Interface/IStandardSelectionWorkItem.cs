namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Selection dialog; the result may be null when no dialog is shown, so callers must check for
    /// null.
    /// </summary>
    public interface IStandardSelectionWorkItem
    {
        /// <summary>
        /// Zeigt den SingleSelection-SmartPart als Dialog an und liefert das SmartPart als Ergebnis zurück.
        /// </summary>
        /// <param name="setup">Ein Objekt zum Setup der Anzeige</param>
        /// <returns>Der Selektionsdialog, oder null, wenn kein Dialog angezeigt wird</returns>
        StandardSelectionDialogResult ShowSingleSelectionDialog(StandardSelectionDialogSetup setup);
    }
}
