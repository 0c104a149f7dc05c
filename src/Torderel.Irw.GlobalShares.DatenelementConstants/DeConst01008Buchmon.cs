namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Buchungsmonat.
    /// </summary>
    /// <remarks>
    /// Buchungsmonat, zweistellig.
    /// 
    /// Sachlicher Hinweis:
    /// Migration Legacy -&gt; CD (2.500.000+)
    /// (4.50)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst01008Buchmon
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 1008;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 2;

        //Private ctor to avoid explicit constructors.
        private DeConst01008Buchmon()
        {
        }
    }
}
