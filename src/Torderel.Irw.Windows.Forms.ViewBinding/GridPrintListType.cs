namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// die Druckarten der ListenMVCs
    /// </summary>
    public enum GridPrintListType
    {
        /// <summary>
        /// Druck im Standardbeat
        /// </summary>
        Default,

        /// <summary>
        /// Infragistics outputdevice.
        /// Druck mit Infragistics
        /// </summary>
        Infragistics,

        /// <summary>
        /// BusinessView with RDL
        /// Druck mit Reporting Services RDL 2005 XML
        /// </summary>
        Rdl
    }
}
