namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// WERT 10.2
    /// (DEF!)
    /// </summary>
    /// <remarks>
    /// Wie PICTURE.
    /// (1.0)
    /// 
    /// Hinweise :
    /// 1. Das erste Zeichen ist das Vorzeichen : '-' bzw. '+' (falsches Vorzeichen 
    /// wird abgewiesen, fehlendes Vorzeichen uminterpretatiert).
    /// 2. Der Default wird der betreffenden 'Skell-Machete' entnommen.
    /// 3. Die Ziffern und das Vorzeichen sind rechtsbuendig mit fuehrenden 
    /// Blanks aufzufuellen.
    /// 4. Im Datenelementsteckbrief wird die Feldbreite ohne das Vorzeichen
    /// angegeben.
    /// 5. Abgespeicherte Negativwerte werden im Zeichenstring rechts gezeigt.
    /// (Verstaendlicher im Vergleich zur WORDDruck())
    /// (8.22)
    /// Länge: 10
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst00856Wert10_2
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 856;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 10;

        //Private ctor to avoid explicit constructors.
        private DeConst00856Wert10_2()
        {
        }
    }
}
