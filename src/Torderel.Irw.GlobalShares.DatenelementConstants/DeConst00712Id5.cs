namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Textbausteingruppe.
    /// </summary>
    /// <remarks>
    /// Die ersten beiden Ziffern liefern den Mandantennamen, die 
    /// nachfolgenden Ziffern den Gruppennamen.
    /// (4.52)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst00712Id5
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 712;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 5;

        //Private ctor to avoid explicit constructors.
        private DeConst00712Id5()
        {
        }
    }
}
