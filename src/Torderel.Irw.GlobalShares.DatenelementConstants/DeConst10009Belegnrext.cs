namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Belegnummer (externe Verwendung).
    /// </summary>
    /// <remarks>
    /// Belegnummer zur externen Verwendung. Zahl oder Belegnummerkreisname, max. 12-stellig.
    /// (1.0)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst10009Belegnrext
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 10009;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 12;

        //Private ctor to avoid explicit constructors.
        private DeConst10009Belegnrext()
        {
        }
    }
}
