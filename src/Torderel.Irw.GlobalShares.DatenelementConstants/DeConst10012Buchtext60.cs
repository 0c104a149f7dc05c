namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Buchungstext 60.
    /// </summary>
    /// <remarks>
    /// Max. 60 stelliger Text, der fuer jede Buchung angeben werden kann.
    /// Als Sonderzeichen sind ausschließlich erlaubt:
    /// - und + und %
    /// (1.0)
    /// (52.9 - Sonderzeichen wieder rausgenommen wegen einer Testhilfe in den Testfaellen der F2)
    /// Länge: 60
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst10012Buchtext60
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 10012;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 60;

        //Private ctor to avoid explicit constructors.
        private DeConst10012Buchtext60()
        {
        }
    }
}
