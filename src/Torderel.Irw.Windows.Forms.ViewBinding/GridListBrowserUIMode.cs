namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Festlegung der Ansichtsmodi der GridList.
    /// </summary>
    public enum GridListBrowserUIMode
    {
        /// <summary>
        /// alle Aktionen sollen berücksichtigt werden
        /// </summary>
        All,
        /// <summary>
        /// es soll wegen großen Datenmengen die Unterstützung teilweise abgeschaltet werden
        /// </summary>
        LargeAmountOfData
    }
}
