namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Layoutoptionen
    /// </summary>
    public enum StartPageLayout
    {
        /// <summary>
        /// Layout 0 k.A.
        /// </summary>
        LayoutEmpty = 0,
        /// <summary>
        /// Layout 1 3 Spalten
        /// </summary>
        Layout1 = 1,
        /// <summary>
        /// Layout 2 2 Spalten
        /// </summary>
        Layout2 = 2,
        /// <summary>
        /// Eine Inhaltsspalte: die Panels untereinander (die Tabelle von Layout 1); nur mit diesem
        /// Layout startet die Startseite ihre Info-WorkItems in den Panels.
        /// </summary>
        OneColumn = Layout1,
    }
}
