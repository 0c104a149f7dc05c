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
    }
}
