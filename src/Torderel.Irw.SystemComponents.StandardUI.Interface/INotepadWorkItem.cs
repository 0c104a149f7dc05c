namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Öffnet einen Windows-Editor.
    /// </summary>
    public interface INotepadWorkItem
    {
        /// <summary>
        /// Opens the given file in the editor; poll NotepadHasExited to find out when it has
        /// closed.
        /// </summary>
        void Run(string filePath);

        /// <summary>
        /// Meldet ob der Notepad beendet wurde
        /// </summary>
        bool NotepadHasExited();
    }
}
