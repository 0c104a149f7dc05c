namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// GUID.
    /// </summary>
    /// <remarks>
    /// 36 Zeichen.
    /// 
    /// (57.2)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst02358Guid
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 2358;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 36;

        //Private ctor to avoid explicit constructors.
        private DeConst02358Guid()
        {
        }
    }
}
