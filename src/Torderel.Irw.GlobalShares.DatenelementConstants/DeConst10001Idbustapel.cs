namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// ID Buchungsstapel.
    /// </summary>
    /// <remarks>
    /// ID Buchungstapel (max 9 Stellen).
    /// (1.0)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst10001Idbustapel
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 10001;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 9;

        //Private ctor to avoid explicit constructors.
        private DeConst10001Idbustapel()
        {
        }
    }
}
