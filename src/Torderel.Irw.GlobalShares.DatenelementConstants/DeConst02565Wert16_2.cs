namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Wert 16.2.
    /// (DEF!)
    /// </summary>
    /// <remarks>
    /// Wie PICTURE.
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
    /// (8.23)
    /// Länge: 16
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst02565Wert16_2
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 2565;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 16;

        //Private ctor to avoid explicit constructors.
        private DeConst02565Wert16_2()
        {
        }
    }
}
