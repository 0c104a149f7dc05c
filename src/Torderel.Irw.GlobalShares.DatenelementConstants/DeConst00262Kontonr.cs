namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Kontonummer.
    /// </summary>
    /// <remarks>
    /// 9 stellige Kontonummer (max. 999999999) ohne Trennzeichen und Vorzeichen.
    /// (1.0)
    /// Länge: 9
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst00262Kontonr
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 262;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 9;


        //Private ctor to avoid explicit constructors.
        private DeConst00262Kontonr()
        {
        }
    }
}
