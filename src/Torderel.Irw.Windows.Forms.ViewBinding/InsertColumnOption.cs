namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Legt für ein Grid fest wie neue Spalten eingefügt werden. Vor oder nach der aktuell gefocussten Spalte.
    /// </summary>
    public enum InsertColumnOption
    {
        /// <summary>
        /// Vor der gefocussten Spalte.
        /// </summary>
        Before,
        /// <summary>
        /// Nach der gefocussten Spalte.
        /// </summary>
        After
    }
}
