namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Nummer SG Kostenstelle.
    /// </summary>
    /// <remarks>
    /// Max. achtstellige (7 Stellen plus 1 Pruefziffer) Kostenstellensaetze-Nummer.
    /// (42.308.0)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst01277Koststnr
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 1277;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 8;

        //Private ctor to avoid explicit constructors.
        private DeConst01277Koststnr()
        {
        }
    }
}
