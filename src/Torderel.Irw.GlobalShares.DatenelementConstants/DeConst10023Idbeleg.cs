namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// ID Beleg.
    /// </summary>
    /// <remarks>
    /// ID Beleg, max. 9 Stellen.
    /// (1.0)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst10023Idbeleg
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 10023;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 9;

        //Private ctor to avoid explicit constructors.
        private DeConst10023Idbeleg()
        {
        }
    }
}
