namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Datum.
    /// </summary>
    /// <remarks>
    /// Intern wird ein vollständiges Datum als Agenda Datum gespeichert 
    /// (z.B. 20100116). Die Eingabe erfolgt je nach Mandantenparameter in 
    /// einem 6-stelligen TORDEREL Datum (260999) bzw. 8-stellig (01.06.1999).
    /// (8.0)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst00012Dat
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 12;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 8;

        //Private ctor to avoid explicit constructors.
        private DeConst00012Dat()
        {
        }
    }
}
