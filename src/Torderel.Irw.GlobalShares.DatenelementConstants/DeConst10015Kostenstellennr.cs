namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Kostenstellennummer.
    /// </summary>
    /// <remarks>
    /// Max. achtstellige (7+1) Kostenstellensaetze-Nummer.
    /// (43.0)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst10015Kostenstellennr
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 10015;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 8;

        //Private ctor to avoid explicit constructors.
        private DeConst10015Kostenstellennr()
        {
        }
    }
}
